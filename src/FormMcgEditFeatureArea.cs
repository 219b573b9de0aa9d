using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Display MCGEdit area type object types
    /// </summary>
    public class FormMcgEditFeatureArea : FormMcgEditFeatureBase
    {
        private readonly ClassMcgArea area;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="area">MCG Chart Object</param>
        public FormMcgEditFeatureArea(ClassMcgArea area)
        {
            // The Okay handler is attached before the null check so it is wired even when no area
            // is given; with a null area it simply closes the form.
            buttonOkay.Click += Button_Okay;
            if (area == null)
                return;

            buttonViewSymbol.Enabled = false;

            // "NEWOBJ" counts as undefined, so a freshly created object starts with Set enabled
            // and Edit and Reset disabled.
            bAcronymDefined = !string.IsNullOrWhiteSpace(area.acronym) && area.acronym != "NEWOBJ";

            buttonEdit.Enabled = bAcronymDefined;
            buttonSet.Enabled = !bAcronymDefined;
            buttonReset.Enabled = bAcronymDefined;
            this.area = area;
            // The form shares the area's own attribute dictionary, so edits made through it change
            // the area directly.
            attributes = area.attributes;
            acronym = area.acronym;

            // Only area categories from the shared object dictionary are listed; line and other
            // categories are filtered out.
            foreach (var key in ClassObjects.aDictionary.Keys)
            {
                var cObject = ClassObjects.aDictionary[key];
                if (ClassObjects.AreaObject(cObject.acronym))
                    dataGridViewObjects.Rows.Add(cObject.acronym, cObject.title);
            }
            // Settings were already loaded by the base constructor; loading again here applies the
            // saved size and splitter after the rows are added.
            LoadFormSettings();
        }

        /// <summary>
        /// Edit an object's attributes
        /// </summary>
        private void EditAttributes()
        {
            using var form = new FormMcgEditAttributesArea(area);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                dataGridViewAttributes.Rows.Clear();
                foreach (var key in area.attributes.Keys)
                {
                    var attribute = area.attributes[key];
                    var attributeTitle = "";
                    var cAttribute = ClassAttributes.FindAttribute(attribute.acronym);
                    if (cAttribute != null)
                        attributeTitle = cAttribute.title;
                    dataGridViewAttributes.Rows.Add(attribute.acronym, attributeTitle);
                }
            }

            // Ensures the area always has a symbol after editing, even when the attribute dialog
            // was cancelled.
            if (area.symbol == null)
                area.symbol = ClassSymbols.GetNewObject();
        }

        /// <summary>
        /// Set the selected object type
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public override void Button_Set(object sender, EventArgs e)
        {
            // The assignment stores the selected row's acronym in the field before the test; an
            // empty selection leaves the field empty and does nothing.
            if (string.IsNullOrWhiteSpace(acronym = GetAcronym()))
                return;

            if (area == null)
                return;

            // A type that is already set must be reset first; the buttons are corrected here in
            // case they were out of step with the area.
            if (!string.IsNullOrWhiteSpace(area.acronym) && area.acronym != "NEWOBJ")
            {
                MessageBox.Show(this, $"The object type is already defined as \"{area.acronym}\"",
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
            labelType.Text = "AREA " + acronym;
            buttonReset.Enabled = true;
            buttonEdit.Enabled = true;
            buttonSet.Enabled = false;
            // The colour token is recomputed before the acronym changes and the old attributes are
            // cleared, so the new category starts with no attributes.
            area.colorToken = area.GetColorToken(true);
            area.attributes.Clear();
            area.acronym = acronym;
            // Rebinds the shared dictionary reference after it was cleared, keeping the base grid
            // logic reading the area's live attributes.
            attributes = area.attributes;
            EditAttributes();
            // The flag is set only after the attribute dialog returns, so selection handlers stay
            // free while it is open.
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
            // Reset gives the area a fresh symbol and an empty acronym, which makes Okay refuse to
            // close until a type is set again.
            area.symbol = ClassSymbols.GetNewObject();
            area.acronym = "";
            acronym = "";
            buttonReset.Enabled = false;
            buttonEdit.Enabled = false;
            buttonSet.Enabled = true;
            selectedRow = null;
            bAcronymDefined = false;
            dataGridViewObjects.ClearSelection();
        }

        /// <summary>
        /// Render a bitmap of the object for quick viewing
        /// </summary>
        /// <param name="sender">Caller</param>
        /// <param name="e">Event</param>
        public override void Button_ViewSymbol(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Button 'Okay' press
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">Event</param>
        private void Button_Okay(object sender, EventArgs e)
        {
            // Okay is refused while the area has no acronym, leaving Cancel as the only way out
            // without a type.
            if (area != null && string.IsNullOrWhiteSpace(area.acronym))
            {
                MessageBox.Show(this, "Click the \"Set\" button to assign the select object type acronym or \"Cancel\" the form.", "Could not close the form");
                return;
            }

            Close();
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
