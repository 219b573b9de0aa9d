/*
 * Lists named chart objects in a grid, shows the selected row's value text beside it, and passes
 * each selection to the main plotter form. Callers clear the list with Initialize and fill it with
 * AddListEntry. UpdateDataGridView then shows or hides rows by the chart-type check boxes, and
 * UpdateDisplay selects the first visible row. That selection raises SelectionChanged, which
 * reaches SelectChanged. The shared bSelectBusy flag stops selection events from re-entering
 * SelectChanged. Check-box states, splitter position and window bounds persist through the nested
 * Settings class.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormObjectQuery : Form
    {
        /// <summary>
        /// Per-form user settings. The constructor and FormSettingsUpgrade load them, and
        /// FormFinalClose saves them.
        /// </summary>
        protected readonly Settings formSettings = new Settings();
        /// <summary>
        /// True while SelectChanged runs or a row is being added, so selection events raised then
        /// are ignored.
        /// </summary>
        private bool bSelectBusy = false;
        public FormObjectQuery()
        {
            InitializeComponent();
            // The form belongs to the main plotter form, which Form_Closing reactivates when this
            // form is hidden.
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the stored settings; every instance then reloads
            // them.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }
        private void SplitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Stored in memory only; it is written when SaveFormSettings calls Save.
            formSettings.SplitterDistance = splitContainer.SplitterDistance;
        }
        void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!bSelectBusy) SelectChanged();
        }
        void DataGridView_SelectChanged(object sender, EventArgs e)
        {
            if (!bSelectBusy) SelectChanged();
        }
        private void SelectChanged()
        {
            bSelectBusy = true;
	        foreach (DataGridViewRow row in dataGridView.SelectedRows)
	        {
                // Only the first selected row is used, because the loop breaks after one pass.
                // MultiSelect is off, so there is at most one.
                textBox.Text = (string)row.Cells["ColumnValue"].Value;
                object o = row.Cells["ColumnObject"].Value;
                // Rows are always added with int positions, -1 when none is given, so these casts
                // expect an int in each cell.
                int tpx = (int)row.Cells["ColumnTpx"].Value;
                int tpy = (int)row.Cells["ColumnTpy"].Value;
                ClassForms.formMarinePlotter.SelectObject(o, tpx, tpy);
                break;
            }
            bSelectBusy = false;
        }
        private void UpdateDisplay()
        {
            // When no chart type is checked, every row is hidden by UpdateDataGridView, so the
            // text box explains why instead.
            if (!buttonENC.Checked &&
                !buttonMCG.Checked &&
                !buttonNCO.Checked &&
                !buttonNCV.Checked)
            {
                textBox.Text = "No chart type checked";
                dataGridView.ClearSelection();
                return;
            }
            if (dataGridView.Rows.Count == 0)
            {
                dataGridView.ClearSelection();
                textBox.Text = "No name data";
                return;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!row.Visible) continue;
                // Selecting the first visible row raises SelectionChanged, which fills the text
                // box and selects the object on the plotter.
                row.Selected = true;
                return;
            }
            dataGridView.ClearSelection();
                // Reached when rows exist but the check boxes hide all of them.
                textBox.Text = "No visible data";
            return;
        }
        public void Initialize()
        {
            dataGridView.Rows.Clear();
            textBox.Text = "";
        }
        /// <summary>
        /// Returns false only when the row limit is reached, telling the caller to stop adding;
        /// skipped or merged entries return true.
        /// </summary>
        public bool AddListEntry(string type, string name, Object o, string value, int tpx = -1, int tpy=-1)
        {
            // Entries with no usable name are dropped, but the caller is still told to continue.
            if (string.IsNullOrWhiteSpace(name)) return true;
            // The check runs before adding, so a row is still added when the count is exactly
            // 1000, and the next call is refused.
            if (dataGridView.Rows.Count > 1000)
            {
                labelLimit.Text = "Listing stopped at 1000 entries";
                labelLimit.BackColor = Color.Yellow;
                return false; //stop list over 1,000
            }
            // Clears any earlier limit warning, for example after Initialize emptied the grid.
            labelLimit.BackColor = SystemColors.Control;
            labelLimit.Text = "";
        foreach (DataGridViewRow row in dataGridView.Rows)
        {
            // Rows are matched by name alone: a repeat name only replaces the stored value text,
            // and the first row's type, object and position are kept.
            if (name != (string)row.Cells["ColumnName"].Value) continue;
            row.Cells["ColumnValue"].Value = value;
            return true; //no need to add
            }
            // Cell order must match the designer column order: type, name, object, value, tpx,
            // tpy. tpx and tpy default to -1 when no position is given. Mono selects the first row
            // before its cells are filled, so the selection handler waits for UpdateDisplay.
            bSelectBusy = true;
            dataGridView.Rows.Add(new Object[] { type, name, o, value, tpx, tpy });
            bSelectBusy = false;
            return true;
}
        private void Button_DisplayFileInfo(object sender, EventArgs e)
        {
            // The file information form is shown and brought forward; this form stays open.
            ClassForms.formObjectInformationFiles.Activate();
            ClassForms.formObjectInformationFiles.Show();
        }
        private void Button_UpdateDataGridView(object sender, EventArgs e)
        {
            UpdateDataGridView();
        }
        private void UpdateDataGridView()
        {
            // Each row starts hidden and becomes visible if its object's class belongs to a
            // checked chart type. For example, with only MCG checked, a ClassMcgNode row shows and
            // a ClassLineData row stays hidden. Rows whose object matches no listed class are
            // always hidden.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                Object o = row.Cells["ColumnObject"].Value;
                row.Visible = false;

                if (buttonENC.Checked && o is ClassAreaData) row.Visible = true;
                if (buttonENC.Checked && o is ClassLineData) row.Visible = true;
                if (buttonENC.Checked && o is ClassPointData) row.Visible = true;

                if (buttonMCG.Checked && o is ClassMcgArea) row.Visible = true;
                if (buttonMCG.Checked && o is ClassMcgLine) row.Visible = true;
                if (buttonMCG.Checked && o is ClassMcgPoint) row.Visible = true;
                if (buttonMCG.Checked && o is ClassMcgSounding) row.Visible = true;
                if (buttonMCG.Checked && o is ClassMcgChain) row.Visible = true;
                if (buttonMCG.Checked && o is ClassMcgNode) row.Visible = true;

                if (buttonNCO.Checked && o is ClassNcoLine) row.Visible = true;
                if (buttonNCO.Checked && o is ClassNcoPoint) row.Visible = true;
                if (buttonNCO.Checked && o is ClassNcoSounding) row.Visible = true;

                if (buttonNCV.Checked && o is ClassNcvArea) row.Visible = true;
                if (buttonNCV.Checked && o is ClassNcvLine) row.Visible = true;
                if (buttonNCV.Checked && o is ClassNcvPoint) row.Visible = true;
                if (buttonNCV.Checked && o is ClassNcvSounding) row.Visible = true;
            }
            // Visibility may have hidden the selected row, so the first visible row is selected
            // again.
            UpdateDisplay();
        }
        private void LoadFormSettings()
        {
            formSettings.Reload();

            Size s = formSettings.FormSize;
            // The stored location and size are checked by ClassForms, which may change the size
            // through the ref argument before it is applied.
            this.Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref s, true);
            this.Size = s;

            // These override the designer's checked state, so a new user starts with all four
            // boxes cleared, the settings default.
            buttonENC.Checked = formSettings.BENC;
            buttonMCG.Checked = formSettings.BMCG;
            buttonNCO.Checked = formSettings.BNCO;
            buttonNCV.Checked = formSettings.BNCV;
        }
        private void SaveFormSettings()
        {
            // Only a client skips saving, so the host's stored settings are the ones kept.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restoring the normal state first makes Location and Size below the normal window
            // bounds, not the minimized or maximized ones.
            this.WindowState = FormWindowState.Normal;
            formSettings.BENC = buttonENC.Checked;
            formSettings.BMCG = buttonMCG.Checked;
            formSettings.BNCO = buttonNCO.Checked;
            formSettings.BNCV = buttonNCV.Checked;

            formSettings.FormLocation = this.Location;
            formSettings.FormSize = this.Size;

            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // The saved distance, 150 by default, replaces the designer's 136 each time the form
            // loads.
            splitContainer.SplitterDistance = formSettings.SplitterDistance;
        }
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == true)
            {
                // UpdateDataGridView ends by calling UpdateDisplay again, so the selection
                // reflects the current check boxes.
                UpdateDisplay();
                UpdateDataGridView();
            }
        }
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Closing is turned into hiding, so the same instance and its rows are reused when the
            // form is shown again.
            e.Cancel = true; //form will not be closed
            this.Hide();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            if (Owner != null) Owner.Activate();
            else Console.WriteLine(Name + ".Form_Closing: " + "Owner == null, cannot activate!");
        }
        private void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the Close button and Escape, via CancelButton, both end
            // in Form_Closing.
            this.Close();
        }
        public void FormFinalClose()
        {
            // Settings are saved first; Close then goes through Form_Closing like any other close
            // request.
            SaveFormSettings();
            this.Close();
        }

        /// <summary>
        /// Each property is stored by name in the settings base class, with the attribute value
        /// used until a user value is saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BENC
            {
                get { return (bool)this["BENC"]; }
                set { this["BENC"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BMCG
            {
                get { return (bool)this["BMCG"]; }
                set { this["BMCG"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BNCO
            {
                get { return (bool)this["BNCO"]; }
                set { this["BNCO"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BNCV
            {
                get { return (bool)this["BNCV"]; }
                set { this["BNCV"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("150")]
            public int SplitterDistance
            {
                get { return (int)this["SplitterDistance"]; }
                set { this["SplitterDistance"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("410, 200")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }
    }
}
