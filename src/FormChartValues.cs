/*
 * Lists each distinct value found in a chart catalogue with how many records carry it, and lets
 * the user check which values are drawn. SetTitle fills the grid from the catalogue and the stored
 * Unchecked list. Every later check, toggle, selection or 'Selected only' change goes through
 * Changed, which writes the unchecked values back to the settings and calls ShouldDrawNewOverlay
 * on the main form. The busy flag keeps Changed quiet while the grid is filled or toggled in bulk.
 * Derived forms supply GetValue and read ValueList and DrawValue, and the window's bounds are
 * saved each time it is hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Common part of the windows that pick the catalogue rectangles of one chart type by a value
    /// of the catalogue records: the scales (FormChartScales) or the areas (FormChartAreas). The
    /// values found in the master catalogue are listed with their chart counts; the checked values
    /// are drawn, or only the selected one when "Selected only" is checked. Each chart type keeps
    /// its own checks.
    /// </summary>
    public abstract class FormChartValues : Form
    {
        /// <summary>
        /// Per-user settings for one window; the key passed to the base decides which stored set is
        /// read and saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            public Settings(string settingsKey) : base(settingsKey) { }

            /// <summary>
            /// Comma-separated values not checked.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("")]
            public string Unchecked
            {
                get { return (string)this["Unchecked"]; }
                set { this["Unchecked"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("230, 300")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnValue;
        private DataGridViewTextBoxColumn ColumnCount;
        private CheckBox checkBoxSelected;
        private Button buttonToggle;

        protected Settings formSettings;
        /// <summary>
        /// True while code changes the grid, so the CellValueChanged events raised then do not each
        /// save the settings and request a redraw.
        /// </summary>
        private bool busy;
        /// <summary>
        /// The state the next Toggle click writes after flipping; it starts true, so the first
        /// click clears every row whatever the rows show.
        /// </summary>
        private bool toggle = true;

        protected FormChartValues(ChartType chartType, string valueName)
        {
            InitializeComponent();
            ColumnValue.HeaderText = valueName;
            // GetType().Name gives the concrete class, so a FormChartScales for ENC uses the key
            // FormChartScalesENC, and a FormChartAreas for the same chart type keeps separate
            // checks.
            formSettings = new Settings(GetType().Name + chartType);
            // Reload reads the stored values for this key before the size and location below use
            // them.
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // size is passed by ref, so GetValidFormLocation may change it as well as the
            // location, and the result is applied only after the call.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        /// <summary>
        /// The value of a catalogue record this window groups by.
        /// </summary>
        protected abstract uint GetValue(ClassCatalogueData data);

        /// <summary>
        /// A new list on each call, so callers may add to it.
        /// </summary>
        protected List<uint> ValueList
        {
            get
            {
                // Values are unboxed as uint because SetTitle adds uint values and ColumnValue's
                // ValueType is uint.
                List<uint> list = new List<uint>();
                foreach (DataGridViewRow row in dataGridView.Rows)
                    if ((bool)row.Cells["ColumnX"].Value) list.Add((uint)row.Cells["ColumnValue"].Value);
                return list;
            }
        }

        /// <summary>
        /// The selected row's value when only it is drawn, else 0.
        /// </summary>
        protected uint DrawValue
        {
            get
            {
                // Zero also comes back when 'Selected only' is checked but no row is selected, as
                // right after SetTitle clears the selection.
                if (!checkBoxSelected.Checked) return 0;
                // MultiSelect is off, so at most one row is selected and the loop returns on its
                // first pass.
                foreach (DataGridViewRow row in dataGridView.SelectedRows)
                    return (uint)row.Cells["ColumnValue"].Value;
                return 0;
            }
        }

        /// <summary>
        /// Lists the values of the catalogue, or of the owner's master catalogue of the chart
        /// type when none is given.
        /// </summary>
        public void SetTitle(FormMarinePlotter owner, ChartType chartType, ClassCatalogues catalogue)
        {
            // With chart type ENC and header Scale, the title reads " ENC Charts by Scale".
            Text = string.Format(" {0} Charts by {1}", chartType, ColumnValue.HeaderText);
            if (catalogue == null)
            {
                // Any other chart type has no master catalogue here, so the method returns after
                // setting the title and leaves the grid as it was.
                switch (chartType)
                {
                    case ChartType.ENC: catalogue = owner.MasterEncChartCatalogue; break;
                    case ChartType.MCG: catalogue = owner.MasterMcgChartCatalogue; break;
                    case ChartType.RNC: catalogue = owner.MasterRncChartCatalogue; break;
                    case ChartType.IMG: catalogue = owner.MasterImgChartCatalogue; break;
                    default: return;
                }
            }
            // SortedDictionary keeps the keys ascending. For example, record values 50000, 12000
            // and 50000 give two rows: 12000 with 1 chart, then 50000 with 2.
            SortedDictionary<uint, int> counts = new SortedDictionary<uint, int>();
            foreach (ClassCatalogueData data in catalogue.Items.Values)
            {
                uint value = GetValue(data);
                counts[value] = counts.ContainsKey(value) ? counts[value] + 1 : 1;
            }
            // The setting holds unchecked values as text, such as "12000,50000".
            // RemoveEmptyEntries turns an empty setting into an empty list, so every row starts
            // checked, as does any value not stored before.
            List<string> unchecked_ = new List<string>(formSettings.Unchecked.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            // busy stays set across Clear, Add and ClearSelection, so the events they raise do not
            // reach Changed and overwrite the stored list halfway through the fill.
            busy = true;
            dataGridView.Rows.Clear();
            foreach (uint value in counts.Keys)
                dataGridView.Rows.Add(!unchecked_.Contains(value.ToString()), value, counts[value]);
            // No row starts selected, so DrawValue returns 0 until the user picks one.
            dataGridView.ClearSelection();
            busy = false;
        }

        private void Changed()
        {
            if (busy) return;
            // Only unchecked values are stored, so values that first appear in a later catalogue
            // start checked. When every row is checked, Join gives an empty string, which SetTitle
            // reads back as an empty list.
            List<string> unchecked_ = new List<string>();
            foreach (DataGridViewRow row in dataGridView.Rows)
                if (!(bool)row.Cells["ColumnX"].Value) unchecked_.Add(row.Cells["ColumnValue"].Value.ToString());
            formSettings.Unchecked = string.Join(",", unchecked_);
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// A checkbox cell stays dirty until it loses focus; committing at once makes
        /// CellValueChanged fire on each click.
        /// </summary>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView.IsCurrentCellDirty)
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            Changed();
        }

        /// <summary>
        /// The selection only affects the drawing while 'Selected only' is checked, so otherwise no
        /// redraw is requested.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (checkBoxSelected.Checked) Changed();
        }

        private void CheckBox_SelectedChanged(object sender, EventArgs e)
        {
            Changed();
        }

        private void Button_Toggle(object sender, EventArgs e)
        {
            // The value is flipped first and then written to every row, so successive clicks
            // alternate between checking all rows and clearing them.
            toggle = !toggle;
            // busy suppresses one Changed call per row, so the single call after the loop saves
            // and redraws once.
            busy = true;
            foreach (DataGridViewRow row in dataGridView.Rows)
                row.Cells["ColumnX"].Value = toggle;
            busy = false;
            Changed();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // The window is hidden, never closed, so the settings are kept each time it goes.
            if (Visible || ClassForms.formMarinePlotter.ThisIsClient()) return;
            // These are the bounds the window had just before it was hidden.
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // A close for any other reason, such as the application exiting, goes ahead; only a
            // user close is turned into a hide.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
            // Focus goes back to the owning window once this one is hidden.
            if (Owner != null) Owner.Activate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            dataGridView = new DataGridView();
            ColumnX = new DataGridViewCheckBoxColumn();
            ColumnValue = new DataGridViewTextBoxColumn();
            ColumnCount = new DataGridViewTextBoxColumn();
            checkBoxSelected = new CheckBox();
            buttonToggle = new Button();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnX, ColumnValue, ColumnCount });
            dataGridView.Location = new Point(4, 4);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(206, 224);
            dataGridView.TabIndex = 0;
            dataGridView.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
            dataGridView.CellValueChanged += DataGridView_CellValueChanged;
            dataGridView.SelectionChanged += DataGridView_SelectionChanged;
            // 
            // ColumnX
            // 
            ColumnX.HeaderText = "X";
            ColumnX.Name = "ColumnX";
            ColumnX.ToolTipText = "If checked, these charts are outlined";
            ColumnX.Width = 25;
            // 
            // ColumnValue
            // 
            ColumnValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnValue.DefaultCellStyle = new DataGridViewCellStyle { Format = "N0" };
            ColumnValue.Name = "ColumnValue";
            ColumnValue.ReadOnly = true;
            ColumnValue.ValueType = typeof(uint);
            // 
            // ColumnCount
            // 
            ColumnCount.HeaderText = "Charts";
            ColumnCount.Name = "ColumnCount";
            ColumnCount.ReadOnly = true;
            ColumnCount.Width = 50;
            // 
            // checkBoxSelected
            // 
            checkBoxSelected.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            checkBoxSelected.AutoSize = true;
            checkBoxSelected.Location = new Point(6, 236);
            checkBoxSelected.Name = "checkBoxSelected";
            checkBoxSelected.TabIndex = 1;
            checkBoxSelected.Text = "&Selected only";
            toolTip.SetToolTip(checkBoxSelected, "If checked, only the charts of the selected row are outlined");
            checkBoxSelected.CheckedChanged += CheckBox_SelectedChanged;
            // 
            // buttonToggle
            // 
            buttonToggle.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonToggle.Location = new Point(140, 232);
            buttonToggle.Name = "buttonToggle";
            buttonToggle.Size = new Size(70, 23);
            buttonToggle.TabIndex = 2;
            buttonToggle.Text = "&X Toggle";
            toolTip.SetToolTip(buttonToggle, "Check or clear every row");
            buttonToggle.UseVisualStyleBackColor = true;
            buttonToggle.Click += Button_Toggle;
            // 
            // FormChartValues
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(214, 260);
            Controls.Add(dataGridView);
            Controls.Add(checkBoxSelected);
            Controls.Add(buttonToggle);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimumSize = new Size(180, 160);
            Name = "FormChartValues";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            VisibleChanged += Form_VisibleChanged;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
