/*
 * Lets the user give a point feature an object type from a grid of point-capable object classes,
 * fill in its attributes through a child dialog and see the filled values in a second grid, or
 * reset the point to an untyped state. The constructor fills the object grid, sets the buttons
 * from whether the point already has a real acronym, then updates the symbol button and highlights
 * the matching row. Button_Set writes the chosen acronym into the point and opens the attribute
 * dialog, and Button_Reset undoes it. The handlers keep the point, the acronym and attributes
 * fields and bAcronymDefined in step.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormMcgEditFeaturePoint : FormMcgEditFeatureBase
    {
        private readonly ClassMcgPoint point;

        public FormMcgEditFeaturePoint(ClassMcgPoint point)
        {
            // A null point skips all grid filling and button setup.
            if (point == null) return;
            this.point = point;
            // "NEWOBJ" counts as untyped, so a placeholder point can still be given a type; a
            // point with "BOYLAT" locks the grid, enables Reset and Edit, and disables Set.
            bAcronymDefined = (!string.IsNullOrWhiteSpace(point.acronym)) && point.acronym != "NEWOBJ";
            attributes = point.attributes;
            acronym = point.acronym;
            this.point = point;
            dataGridViewAttributes.Rows.Clear();
            foreach (string key in ClassObjects.aDictionary.Keys)
            {
                ClassObject o = ClassObjects.aDictionary[key];
                // Only object classes accepted by ClassObjects.PointObject become rows, with
                // acronym and title columns.
                if (ClassObjects.PointObject(o.acronym)) dataGridViewObjects.Rows.Add(o.acronym, o.title);
            }
            dataGridViewObjects.ReadOnly = bAcronymDefined;
            buttonReset.Enabled = bAcronymDefined;
            buttonEdit.Enabled = bAcronymDefined;
            buttonSet.Enabled = !bAcronymDefined;
            // SymbolEnabled reads the acronym field, so it must run after that field is assigned
            // above.
            SymbolEnabled();
            SelectObject();
        }

        /// <summary>
        /// The grid is rebuilt from point.attributes only when the dialog returns OK. Each row
        /// shows the acronym, the title found by acronym (blank if none) and the value. Attributes
        /// with blank values are left out.
        /// </summary>
        private void EditAttributes()
        {
            using FormMcgEditAttributesPoint f1 = new FormMcgEditAttributesPoint(point);
            if (f1.ShowDialog(this) == DialogResult.OK)
            {
                dataGridViewAttributes.Rows.Clear();
                foreach (ushort key in point.attributes.Keys)
                {
                    ClassAttribute a = point.attributes[key];
                    string s = "";
                    ClassAttribute attribute = ClassAttributes.FindAttribute(a.acronym);
                    if (attribute != null) s = attribute.title;
                    if (!string.IsNullOrWhiteSpace(a.value))
                        dataGridViewAttributes.Rows.Add(a.acronym, s, a.value);
                }
            }
        }

        private void SelectObject()
        {
            // With an empty acronym the label keeps its current text and colour.
            if (string.IsNullOrWhiteSpace(point.acronym)) return;
            foreach (DataGridViewRow r in dataGridViewObjects.Rows)
            {
                if (point.acronym == (string) r.Cells["ColumnAcronym"].Value)
                {
                    dataGridViewObjects.FirstDisplayedScrollingRowIndex = r.Index;
                    labelType.Text = $"POINT {point.acronym}";
                    labelType.BackColor = System.Drawing.Color.Yellow;
                    r.Selected = true;
                    return;
                }
            }
            // No row matched, so the label goes back to the control colour and asks for a type.
            labelType.BackColor = System.Drawing.SystemColors.Control;
            labelType.Text = "POINT: Set object";
        }

        private void SymbolEnabled()
        {
            // For the listed acronyms the button is enabled only if at least one "SYM" symbol
            // exists. For example, "LIGHTS" with no symbols leaves it disabled even though the
            // type is defined. Any other acronym, including an empty one, uses bAcronymDefined
            // instead.
            switch (acronym)
            {
                case "ACHARE":
                case "ACHBRT":
                case "AIRARE":
                case "BCNCAR":
                case "BCNISD":
                case "BCNLAT":
                case "BCNSAW":
                case "BERTHS":
                case "BCNSPP":
                case "BOYCAR":
                case "BOYINB":
                case "BOYISD":
                case "BOYLAT":
                case "BOYSAW":
                case "BOYSPP":
                case "BRIDGE":
                case "BUISGL":
                case "CBLOHD":
                case "CHKPNT":
                case "CONVYR":
                case "CRANES":
                case "CTRPNT":
                case "DAYMAR":
                case "FAIRWY":
                case "FOGSIG":
                case "GATCON":
                case "HRBFAC":
                case "HULKES":
                case "LIGHTS":
                case "LITFLT":
                case "LITVES":
                case "LNDELV":
                case "LNDMRK":
                case "MORFAC":
                case "NEWOBJ":
                case "OBSTRN":
                case "OFSPLF":
                case "PILBOP":
                case "PILPNT":
                case "PIPOHD":
                case "PRDARE":
                case "PYLONS":
                case "RADRFL":
                case "RDOSTA":
                case "RETRFL":
                case "RSCSTA":
                case "RTPBCN":
                case "SILTNK":
                case "SISTAT":
                case "SLOTOP":
                case "SMCFAC":
                case "SNDWAV":
                case "SPRING":
                case "TOPMAR":
                case "UWTROC":
                case "VEGATN":
                case "WATTUR":
                case "WEDKLP":
                case "WRECKS":
                    List<ClassSymbol> symbols = ClassSymbols.GetSymbols(acronym, "SYM");
                    buttonViewSymbol.Enabled = symbols.Count > 0;
                    return;
            }
            buttonViewSymbol.Enabled = bAcronymDefined;
        }

        #region Events

        public override void Button_Set(object sender, EventArgs e)
        {
            // The acronym field is overwritten here before the checks below, so a refused attempt
            // still changes it.
            if (string.IsNullOrWhiteSpace(acronym = GetAcronym())) return;
            if (point == null) return;
            // A point that already has a real type is refused, and the buttons are brought back in
            // line with that state.
            if (!string.IsNullOrWhiteSpace(point.acronym) && point.acronym != "NEWOBJ")
            {
                MessageBox.Show(
                    this,
                    $"The object type is already defined as \"{point.acronym}\"", @"Could not set the object type");
                buttonReset.Enabled = true;
                buttonSet.Enabled = false;
                bAcronymDefined = true;
                return;
            }
            if (selectedRow == null)
            {
                MessageBox.Show(this, @"Please select the POINT object category.", @"Could not set the object type");
                return;
            }
            dataGridViewAttributes.Rows.Clear();
            labelType.Text = $"POINT {acronym}";
            buttonReset.Enabled = true;
            buttonEdit.Enabled = true;
            buttonSet.Enabled = false;
            // The attributes are cleared before the new acronym is stored, so values from an
            // earlier type do not carry over.
            point.attributes.Clear();
            point.acronym = acronym;
            SymbolEnabled();
            bAcronymDefined = true;
            attributes = point.attributes;
            // The attribute dialog opens at once, so the user fills in the new type right away.
            EditAttributes();
        }

        public override void Button_Edit(object sender, EventArgs e)
        {
            // Reopens the attribute dialog for the type already set.
            EditAttributes();
        }

        public override void Button_Reset(object sender, EventArgs e)
        {
            dataGridViewAttributes.Rows.Clear();
            // The point gets a fresh symbol from ClassSymbols.GetNewObject along with an empty
            // type and attributes.
            point.symbol = ClassSymbols.GetNewObject();
            point.attributes.Clear();
            point.acronym = "";
            attributes = point.attributes;
            acronym = "";
            buttonViewSymbol.Enabled = true;
            buttonReset.Enabled = false;
            buttonEdit.Enabled = false;
            buttonSet.Enabled = true;
            selectedRow = null;
            bAcronymDefined = false;
            // With the selection and selectedRow both cleared, Button_Set needs a new row to be
            // picked before it accepts a type.
            dataGridViewObjects.ClearSelection();
        }

        public override void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        #endregion
    }
}
