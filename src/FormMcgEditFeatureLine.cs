/*
 * Specialises the shared object-type dialog for line chart objects. The type grid lists only the
 * types that ClassObjects.LineObject accepts, and the Set, Edit and Reset buttons write the chosen
 * acronym, colour token, attributes and symbol back into the ClassMcgLine passed in. On a new line
 * Set must come before Edit, because Edit stays disabled until an acronym is assigned; Reset
 * clears the assignment and unlocks the type grid.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Display MCGEdit line type object types
    /// </summary>
    public class FormMcgEditFeatureLine : FormMcgEditFeatureBase
    {
        /// <summary>
        /// Holds the edited line; it stays null when the constructor gets null, and Set then does
        /// nothing.
        /// </summary>
        private readonly ClassMcgLine line;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="line">MCG Chart Object</param>
        public FormMcgEditFeatureLine(ClassMcgLine line)
        {
            // With no line, the form keeps the designer state: Set, Edit and Reset are all
            // disabled and the type grid is empty.
            if (line == null)
                return;

            buttonViewSymbol.Enabled = false;

            // An empty, blank or NEWOBJ acronym counts as unassigned; for example, NEWOBJ leaves
            // Set enabled and both Edit and Reset disabled.
            bAcronymDefined = !string.IsNullOrWhiteSpace(line.acronym) && line.acronym != "NEWOBJ";

            buttonEdit.Enabled = bAcronymDefined;
            buttonSet.Enabled = !bAcronymDefined;
            buttonReset.Enabled = bAcronymDefined;
            this.line = line;
            // The attributes field refers to the line's own dictionary, so GetRowData lists what
            // the line holds.
            attributes = line.attributes;
            acronym = line.acronym;

            foreach (var key in ClassObjects.aDictionary.Keys)
            {
                var cObject = ClassObjects.aDictionary[key];
                if (ClassObjects.LineObject(cObject.acronym))
                    dataGridViewObjects.Rows.Add(cObject.acronym, cObject.title);
            }
            // Called again after the rows are added, although the base constructor already called
            // it once.
            LoadFormSettings();
        }

        /// <summary>
        /// Edit an object's attributes
        /// </summary>
        private void EditAttributes()
        {
            // The modal dialog edits the line directly, and the grid is rebuilt only when it
            // returns OK.
            using var form = new FormMcgEditAttributesLine(line);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                dataGridViewAttributes.Rows.Clear();
                foreach (var key in line.attributes.Keys)
                {
                    var attribute = line.attributes[key];
                    var attributeTitle = "";
                    var cAttribute = ClassAttributes.FindAttribute(attribute.acronym);
                    // An attribute with no catalogue entry is listed with an empty title.
                    if (cAttribute != null)
                        attributeTitle = cAttribute.title;
                    dataGridViewAttributes.Rows.Add(attribute.acronym, attributeTitle);
                }
            }
        }

        /// <summary>
        /// Set the selected object type
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public override void Button_Set(object sender, EventArgs e)
        {
            // The assignment stores the selected acronym in the field before any check, and it
            // stays there even when a later check returns.
            if (string.IsNullOrWhiteSpace(acronym = GetAcronym()))
                return;

            if (line == null)
                return;

            // A line that already has a real type is not retyped; the form is locked instead, and
            // Reset must be used first.
            if (!string.IsNullOrWhiteSpace(line.acronym) && line.acronym != "NEWOBJ")
            {
                MessageBox.Show(this, $"The object type is already defined as \"{line.acronym}\"",
                    "Could not set the object type");
                buttonReset.Enabled = true;
                buttonSet.Enabled = false;
                bAcronymDefined = true;
                return;
            }

            if (selectedRow == null)
            {
                MessageBox.Show(this, "Please select the POINT object category.", "Could not set the object type");
                return;
            }

            dataGridViewAttributes.Rows.Clear();
            labelType.Text = "LINE " + acronym;
            buttonReset.Enabled = true;
            buttonEdit.Enabled = true;
            buttonSet.Enabled = false;
            // The colour token is taken before the attributes are cleared and the acronym is
            // replaced, so the attribute dialog starts from an empty dictionary.
            line.colorToken = line.GetColorToken(true);
            line.attributes.Clear();
            line.acronym = acronym;
            attributes = line.attributes;
            EditAttributes();
            // The lock is set only after the attribute dialog closes, whatever its result.
            bAcronymDefined = true;
        }

        /// <summary>
        /// Button was pressed to edit the object's attributes
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public override void Button_Edit(object sender, EventArgs e)
        {
            EditAttributes();
        }

        /// <summary>
        /// Remove the object assignment
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public override void Button_Reset(object sender, EventArgs e)
        {
            // Reset gives the line a fresh symbol and a blank acronym but keeps its attributes;
            // clearing selectedRow and the flag lets the next click pick a new type.
            line.symbol = ClassSymbols.GetNewObject();
            line.acronym = "";
            acronym = "";
            buttonReset.Enabled = false;
            buttonEdit.Enabled = false;
            buttonSet.Enabled = true;
            selectedRow = null;
            bAcronymDefined = false;
            dataGridViewObjects.ClearSelection();
        }

        /// <summary>
        /// Show help
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="hlpevent">Event</param>
        public override void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
    }
}
