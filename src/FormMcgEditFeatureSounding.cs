/*
 * Feature editor specialised for soundings. The object list is fixed to a single SOUNDG row, a
 * depth button is shown, and the base form's acronym and attributes fields point at the sounding's
 * own data. Set, Reset and Edit keep each other consistent: with an acronym defined, Reset and
 * Edit are enabled and Set is disabled, and the reverse when it is not. Depth edits go through
 * FormDepth and are parsed again on return before being stored. Attribute edits go through
 * FormMcgEditAttributesSounding, after which the attribute grid is rebuilt from the sounding's
 * dictionary.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormMcgEditFeatureSounding : FormMcgEditFeatureBase
    {
        #region Variables

        /// <summary>
        /// Stays null when the constructor receives null, in which case the form is not populated.
        /// </summary>
        private readonly ClassMcgSounding sounding;

        #endregion Variables

        #region Constructors

        public FormMcgEditFeatureSounding(ClassMcgSounding sounding)
        {
            // The symbol button is hidden even when no sounding is given.
            buttonViewSymbol.Hide();

            if (sounding == null)
            {
                return;
            }
            this.sounding = sounding;

            buttonDepth.Visible = true;
            // "NEWOBJ" counts as undefined, just as a blank acronym does.
            bAcronymDefined = !string.IsNullOrWhiteSpace(sounding.acronym) && sounding.acronym != "NEWOBJ";

            attributes = sounding.attributes;
            acronym = sounding.acronym;
            this.sounding = sounding;
            labelType.Text = "SOUNDING";

            // No selection here. SOUNDING code is fixed at "SOUNDG".
            dataGridViewObjects.Rows.Add(new object[] { "SOUNDG", "" });

            GetSoundingDescription(sounding.depth);

            // A defined acronym locks the object grid and allows only Reset and Edit; otherwise
            // only Set is enabled.
            dataGridViewObjects.ReadOnly = bAcronymDefined;
            buttonReset.Enabled = bAcronymDefined;
            buttonEdit.Enabled = bAcronymDefined;
            buttonSet.Enabled = !bAcronymDefined;
            SelectObject();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The attribute dialog works on sounding.attributes directly. On OK the grid is rebuilt
        /// with one row per key, holding the acronym and its title, and the title stays blank when
        /// the lookup fails. On cancel the grid is left unchanged.
        /// </summary>
        private void EditAttributes()
        {
            using FormMcgEditAttributesSounding form = new FormMcgEditAttributesSounding(sounding);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                dataGridViewAttributes.Rows.Clear();
                foreach (ushort code in sounding.attributes.Keys)
                {
                    ClassAttribute attribute = sounding.attributes[code];
                    string title = "";
                    ClassAttribute attrib = ClassAttributes.FindAttribute(attribute.acronym);
                    if (attrib != null)
                    {
                        title = attrib.title;
                    }
                    dataGridViewAttributes.Rows.Add(new object[] { attribute.acronym, title });
                }
            }
        }

        /// <summary>
        /// Because the only row is SOUNDG, a match happens only when the acronym is "SOUNDG". That
        /// marks the label yellow as an edit, while e.g. "NEWOBJ" falls through to "Set object".
        /// </summary>
        private void SelectObject()
        {
            if (string.IsNullOrWhiteSpace(sounding.acronym))
            {
                return;
            }

            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                if (sounding.acronym == (string)row.Cells["ColumnAcronym"].Value)
                {
                    dataGridViewObjects.FirstDisplayedScrollingRowIndex = row.Index;
                    labelType.Text = "SOUNDING: Edit";
                    labelType.BackColor = Color.Yellow;
                    row.Selected = true;
                    return;
                }
            }
            // if we get here, have a bogus acronym (not a SOUNDING)
            labelType.BackColor = SystemColors.Control;
            labelType.Text = "SOUNDING: Set object";
        }

        #region Button Handlers

        /// <summary>
        /// The box is prefilled with one decimal, e.g. 12.34 shows "12.3". SetValue is not called,
        /// so the lower bound stays at -10.0. The depth is stored only after it parses, and the
        /// description is updated first.
        /// </summary>
        public override void Button_Depth(object sender, EventArgs e)
        {
            using FormDepth form = new FormDepth();
            form.textBoxValue.Text = sounding.depth.ToString("F1", CultureInfo.InvariantCulture);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            string value = form.textBoxValue.Text;
            if (string.IsNullOrWhiteSpace(value))
            {
                MessageBox.Show(this, "Depth value not valid.", "Could not set the depth");
                return;
            }

            float depth;
            try
            {
                depth = float.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // A parse failure shows the exception message and leaves the stored depth
                // unchanged.
                MessageBox.Show(this, ex.Message, "Could not set the depth");
                return;
            }
            GetSoundingDescription(depth);
            sounding.depth = depth;
        }

        public override void Button_Set(object sender, EventArgs e)
        {
            // The assignment stores the base form's acronym choice in the acronym field before the
            // blank check.
            if (string.IsNullOrWhiteSpace(acronym = GetAcronym()))
            {
                return;
            }

            if (sounding == null)
            {
                return;
            }

            // An already defined acronym is not overwritten; the buttons are switched to the
            // defined state instead.
            if (!string.IsNullOrWhiteSpace(sounding.acronym) && sounding.acronym != "NEWOBJ")
            {
                _ = MessageBox.Show(this, $"The object type is already defined as \"{sounding.acronym}\"", "Could not set the object type");
                buttonReset.Enabled = true;
                buttonSet.Enabled = false;
                bAcronymDefined = true;
                return;
            }

            // Force proper row to be selected.
            if (selectedRow == null)
            {
                _ = MessageBox.Show(this, "Please select the SOUNDING object category.", "Could not set the object type");
                return;
            }

            dataGridViewAttributes.Rows.Clear();
            labelType.Text = "SOUNDING";
            buttonReset.Enabled = true;
            buttonEdit.Enabled = true;
            buttonSet.Enabled = false;
            // Old attributes are cleared before the new acronym is set, and the attribute editor
            // opens at once so they can be chosen.
            sounding.attributes.Clear();
            sounding.acronym = acronym;
            bAcronymDefined = true;
            attributes = sounding.attributes;

            EditAttributes();
        }

        public override void Button_Edit(object sender, EventArgs e)
        {
            EditAttributes();
        }

        /// <summary>
        /// Returns to the undefined state; clearing selectedRow makes Set require a new row
        /// selection.
        /// </summary>
        public override void Button_Reset(object sender, EventArgs e)
        {
            dataGridViewAttributes.Rows.Clear();
            sounding.attributes.Clear();
            sounding.acronym = "";
            attributes = sounding.attributes;
            acronym = "";
            buttonReset.Enabled = false;
            buttonEdit.Enabled = false;
            buttonSet.Enabled = true;
            selectedRow = null;
            bAcronymDefined = false;
            dataGridViewObjects.ClearSelection();
        }

        #endregion Button Handlers

        #region Form Events

        public override void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        #endregion Form Events

        #endregion Methods
    }
}
