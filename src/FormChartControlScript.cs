/*
 * Keeps a list of charts, each with a range of plot scale levels, and opens or closes them as the
 * view changes. The constructor loads the script file into a grid. After that, each call to
 * UpdateChartLists checks every row's level range and bounding box against the view. It closes
 * unwanted open charts at once and opens wanted closed ones in one batch. Edits in the grid set a
 * modified flag, which controls the Save button and the save prompt on closing. The Enabled check
 * box and the window place are stored as user settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The chart control script: a list of charts, each with the plot scale levels at which it is
    /// wanted. While the script is enabled, every change of view opens the listed charts that lie
    /// in the view at a level in their range and closes the listed charts that do not. The
    /// script is kept in "&lt;Data&gt;\Chart control.script", one tab-separated line per chart:
    /// type, chart, path, north, west, south, east, lowest level, highest level.
    /// Closing only hides the window.
    /// </summary>
    public class FormChartControlScript : Form
    {
        /// <summary>
        /// User settings for this window: the Enabled flag, location and size. Each has a default
        /// that applies until the settings are first saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("False")]
            public bool BEnabled
            {
                get { return (bool)this["BEnabled"]; }
                set { this["BEnabled"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("420, 300")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        public CheckBox checkBoxEnabled;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnChart;
        private DataGridViewTextBoxColumn ColumnMin;
        private DataGridViewTextBoxColumn ColumnMax;
        private DataGridViewTextBoxColumn ColumnPath;
        private DataGridViewTextBoxColumn ColumnNorth;
        private DataGridViewTextBoxColumn ColumnWest;
        private DataGridViewTextBoxColumn ColumnSouth;
        private DataGridViewTextBoxColumn ColumnEast;
        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonSave;
        private Button buttonClose;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Set by adding, removing or editing rows, and cleared after a load or a successful save.
        /// It decides whether closing asks to save.
        /// </summary>
        private bool modified;

        /// <summary>
        /// InitializeComponent must run first, because LoadFormSettings sets the check box and
        /// FileOpen fills the grid. Setting the check box raises CheckedChanged, which writes the
        /// same value back to the settings.
        /// </summary>
        public FormChartControlScript()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
            FileOpen();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the settings. Every instance then reloads them into
            // the window.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        private static string ScriptPath()
        {
            return ClassRegistry.GetMarinePlotterDataFolder() + "\\Chart control.script";
        }

        /// <summary>
        /// True when the script holds the chart.
        /// </summary>
        public bool Exists(string pathname)
        {
            // Paths are compared without regard to case, so the same file written in different
            // case counts as already present.
            foreach (DataGridViewRow row in dataGridView.Rows)
                if (string.Equals((string)row.Cells["ColumnPath"].Value, pathname, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// ENC, MCG, RNC or IMG, from the chart file's extension.
        /// </summary>
        public string GetChartType(string pathname)
        {
            // The comparison is on the lower-cased name. Any extension other than the three
            // listed, or no extension, gives IMG.
            string name = pathname.ToLower();
            if (name.EndsWith(".000")) return "ENC";
            if (name.EndsWith(".mcg")) return "MCG";
            if (name.EndsWith(".kap")) return "RNC";
            return "IMG";
        }

        private delegate void UpdateChartListsDelegate(float north, float west, float south, float east, int scale);

        /// <summary>
        /// Opens the script charts wanted in this view at this scale level and closes the script
        /// charts that are not.
        /// </summary>
        public void UpdateChartLists(float north, float west, float south, float east, int scale)
        {
            // Calls from another thread are queued onto the form's UI thread and this call returns
            // at once. A failure to queue is only logged, so that view change is skipped.
            if (InvokeRequired)
            {
                try { BeginInvoke(new UpdateChartListsDelegate(UpdateChartLists), new object[] { north, west, south, east, scale }); }
                catch (Exception e) { ClassErrors.Write("Error3708", "FormChartControlScript", $".UpdateChartLists: Invoke failed ... {e.Message}"); }
                return;
            }
            List<string> open = new List<string>();
            bool closed = false;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string path = (string)row.Cells["ColumnPath"].Value;
                // A row is wanted when the level lies within From..To and its box overlaps the
                // view. For example, a row with north 50 and south 48 against a view from south 49
                // to north 51 passes, because 50 >= 49 and 48 <= 51. A row with north 45 fails,
                // because 45 < 49.
                bool wanted = scale >= (int)row.Cells["ColumnMin"].Value && scale <= (int)row.Cells["ColumnMax"].Value
                    && (double)row.Cells["ColumnNorth"].Value >= south && (double)row.Cells["ColumnSouth"].Value <= north
                    && (double)row.Cells["ColumnEast"].Value >= west && (double)row.Cells["ColumnWest"].Value <= east;
                bool isOpen = IsOpen(path);
                // Wanted charts whose file no longer exists are skipped, not reported.
                if (wanted && !isOpen && File.Exists(path)) open.Add(path);
                if (!wanted && isOpen)
                {
                    // Closing happens row by row. Opening is gathered into one list and done after
                    // the loop.
                    ClassForms.formMarinePlotter.FileClose(path, false);
                    closed = true;
                }
            }
            // When the file-open thread is busy, nothing is opened now. Every row is checked again
            // on the next call, so the wanted charts are picked up then. A redraw is asked for
            // only when nothing was handed to the open thread.
            if (open.Count > 0 && !ClassForms.formMarinePlotter.ThreadFileOpenBusy())
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(open);
            else if (closed)
                ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private static bool IsOpen(string path)
        {
            // A chart counts as open when its path, in any case, is in any of the four loaded
            // chart lists.
            foreach (ClassEncData data in ClassENC.EncList)
                if (string.Equals(data.pathname, path, StringComparison.OrdinalIgnoreCase)) return true;
            foreach (ClassMcgData data in ClassMCG.McgList)
                if (string.Equals(data.pathname, path, StringComparison.OrdinalIgnoreCase)) return true;
            foreach (ClassRncData data in ClassRNC.RncList)
                if (string.Equals(data.pathname, path, StringComparison.OrdinalIgnoreCase)) return true;
            foreach (ClassImgData data in ClassIMG.ImgList)
                if (string.Equals(data.pathname, path, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        private void AddRow(string type, string chart, int min, int max, string path, double north, double west, double south, double east)
        {
            // The argument order follows the grid's column order (type, chart, min, max, path,
            // bounds), not the file's field order.
            dataGridView.Rows.Add(type, chart, min, max, path, north, west, south, east);
        }

        private void FileOpen()
        {
            // The grid is cleared first, so a missing file leaves an empty script.
            dataGridView.Rows.Clear();
            string file = ScriptPath();
            if (!File.Exists(file)) return;
            int lineNo = 0;
            try
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    lineNo++;
                    if (string.IsNullOrWhiteSpace(line)) continue;
                    // The fields are 0 type, 1 chart, 2 path, 3–6 north, west, south and east, 7
                    // and 8 the levels. Invariant culture makes the file read the same under any
                    // regional setting.
                    string[] f = line.Split('\t');
                    CultureInfo ci = CultureInfo.InvariantCulture;
                    AddRow(f[0], f[1], int.Parse(f[7], ci), int.Parse(f[8], ci), f[2],
                        double.Parse(f[3], ci), double.Parse(f[4], ci), double.Parse(f[5], ci), double.Parse(f[6], ci));
                }
            }
            catch (Exception e)
            {
                // A line with too few fields or a bad number stops the load at that line. Rows
                // read before it stay in the grid, and the line number is logged.
                ClassErrors.Write("Error3709", "FormChartControlScript", $".FileOpen line {lineNo} ... {e.Message}\r\n{file}");
            }
            modified = false;
        }

        private void FileSave()
        {
            List<string> lines = new List<string>();
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                lines.Add(string.Join("\t", (string)row.Cells["ColumnType"].Value, (string)row.Cells["ColumnChart"].Value,
                    (string)row.Cells["ColumnPath"].Value,
                    ((double)row.Cells["ColumnNorth"].Value).ToString("R", ci), ((double)row.Cells["ColumnWest"].Value).ToString("R", ci),
                    ((double)row.Cells["ColumnSouth"].Value).ToString("R", ci), ((double)row.Cells["ColumnEast"].Value).ToString("R", ci),
                    ((int)row.Cells["ColumnMin"].Value).ToString(ci), ((int)row.Cells["ColumnMax"].Value).ToString(ci)));
            }
            try
            {
                File.WriteAllLines(ScriptPath(), lines);
                modified = false;
                buttonSave.Enabled = false;
            }
            catch (Exception e)
            {
                // On failure, modified stays true and Save stays enabled, so the change can be
                // saved again or is offered again on closing.
                MessageBox.Show(this, e.Message + "\r\n\r\n" + ScriptPath(), "Could not save the chart control script");
            }
        }

        /// <summary>
        /// Adds the open charts checked in the chart selector, wanted from the present scale level
        /// up to the largest.
        /// </summary>
        private void Button_Add(object sender, EventArgs e)
        {
            using FormChartControlSelect select = new FormChartControlSelect();
            if (select.ShowDialog(this) != DialogResult.OK) return;
            // New rows are wanted from the current level up to the largest level. The From and To
            // cells can be edited afterwards.
            int min = (int)ClassForms.formMarinePlotter.MP.GetScale();
            int max = (int)ClassForms.formMarinePlotter.MP.GetMaxScale();
            foreach (DataGridViewRow row in select.dataGridView.Rows)
            {
                // Only rows ticked in the selector's ColumnX are added.
                if (!(bool)row.Cells["ColumnX"].Value) continue;
                AddRow((string)row.Cells["ColumnType"].Value, (string)row.Cells["ColumnChart"].Value, min, max, (string)row.Cells["ColumnPath"].Value,
                    (double)row.Cells["ColumnNorth"].Value, (double)row.Cells["ColumnWest"].Value,
                    (double)row.Cells["ColumnSouth"].Value, (double)row.Cells["ColumnEast"].Value);
                modified = true;
            }
            // Save is enabled only if at least one row was added, so an empty selection leaves it
            // off.
            buttonSave.Enabled = modified;
        }

        private void Button_Remove(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                dataGridView.Rows.Remove(row);
                modified = true;
            }
            // With no row selected, modified is left as it was.
            buttonSave.Enabled = modified;
        }

        private void Button_Save(object sender, EventArgs e)
        {
            FileSave();
        }

        private void CheckBox_EnabledChanged(object sender, EventArgs e)
        {
            formSettings.BEnabled = checkBoxEnabled.Checked;
        }

        /// <summary>
        /// The levels are whole numbers from the lowest to the largest plot scale level.
        /// </summary>
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            string column = dataGridView.Columns[e.ColumnIndex].Name;
            if (column != "ColumnMin" && column != "ColumnMax") return;
            int value;
            ClassMercatorProjection mp = ClassForms.formMarinePlotter.MP;
            // Text that is not a whole number, or that lies outside GetMinScale..GetMaxScale,
            // fails. Setting e.Cancel keeps the cell in edit until a valid level is entered.
            if (!int.TryParse(e.FormattedValue.ToString(), out value) || value < mp.GetMinScale() || value > mp.GetMaxScale())
            {
                dataGridView.Rows[e.RowIndex].ErrorText = string.Format("Enter a level from {0} to {1}", mp.GetMinScale(), mp.GetMaxScale());
                e.Cancel = true;
            }
        }

        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Any finished edit clears the row's error text and marks the script modified, even
            // when the value did not change.
            dataGridView.Rows[e.RowIndex].ErrorText = "";
            modified = true;
            buttonSave.Enabled = true;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // The size is passed by reference so the helper can change it. The returned size is
            // then applied along with the location.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            checkBoxEnabled.Checked = formSettings.BEnabled;
        }

        private void SaveFormSettings()
        {
            // Only the host writes settings, so a client never overwrites them.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // The window is restored first so that a minimised or maximised window does not store
            // those bounds as its place.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.BEnabled = checkBoxEnabled.Checked;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // The question is asked only when there are unsaved changes. Answering No drops them
            // from disk but keeps them in the grid.
            if (modified && MessageBox.Show(this, "Do you want to save the changes?", "The chart control script has changed", MessageBoxButtons.YesNo) == DialogResult.Yes)
                FileSave();
            // Closing is always cancelled and the window hidden, so the grid and the script stay
            // available to UpdateChartLists.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            // The window place and the Enabled flag are stored before Close is called.
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the window. Column names are the keys used for cells elsewhere. ValueType int for
        /// the levels and double for the bounds match the casts in UpdateChartLists and FileSave.
        /// Path and bounds are hidden columns. The four buttons are stacked down the right side,
        /// and Save starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            checkBoxEnabled = new CheckBox();
            dataGridView = new DataGridView();
            ColumnType = new DataGridViewTextBoxColumn();
            ColumnChart = new DataGridViewTextBoxColumn();
            ColumnMin = new DataGridViewTextBoxColumn();
            ColumnMax = new DataGridViewTextBoxColumn();
            ColumnPath = new DataGridViewTextBoxColumn();
            ColumnNorth = new DataGridViewTextBoxColumn();
            ColumnWest = new DataGridViewTextBoxColumn();
            ColumnSouth = new DataGridViewTextBoxColumn();
            ColumnEast = new DataGridViewTextBoxColumn();
            buttonAdd = new Button();
            buttonRemove = new Button();
            buttonSave = new Button();
            buttonClose = new Button();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // checkBoxEnabled
            // 
            checkBoxEnabled.AutoSize = true;
            checkBoxEnabled.Location = new Point(6, 6);
            checkBoxEnabled.Name = "checkBoxEnabled";
            checkBoxEnabled.TabIndex = 0;
            checkBoxEnabled.Text = "&Enabled";
            toolTip.SetToolTip(checkBoxEnabled, "If checked, the script opens and closes the charts as the view changes");
            checkBoxEnabled.UseVisualStyleBackColor = true;
            checkBoxEnabled.CheckedChanged += CheckBox_EnabledChanged;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnType, ColumnChart, ColumnMin, ColumnMax, ColumnPath, ColumnNorth, ColumnWest, ColumnSouth, ColumnEast });
            dataGridView.Location = new Point(4, 28);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(326, 228);
            dataGridView.TabIndex = 1;
            dataGridView.CellValidating += DataGridView_CellValidating;
            dataGridView.CellEndEdit += DataGridView_CellEndEdit;
            // 
            // columns
            // 
            ColumnType.HeaderText = "Type";
            ColumnType.Name = "ColumnType";
            ColumnType.ReadOnly = true;
            ColumnType.Width = 40;
            ColumnChart.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnChart.HeaderText = "Chart";
            ColumnChart.Name = "ColumnChart";
            ColumnChart.ReadOnly = true;
            ColumnMin.HeaderText = "From";
            ColumnMin.Name = "ColumnMin";
            ColumnMin.ToolTipText = "Lowest plot scale level at which the chart is opened";
            ColumnMin.ValueType = typeof(int);
            ColumnMin.Width = 45;
            ColumnMax.HeaderText = "To";
            ColumnMax.Name = "ColumnMax";
            ColumnMax.ToolTipText = "Highest plot scale level at which the chart is opened";
            ColumnMax.ValueType = typeof(int);
            ColumnMax.Width = 45;
            DataGridViewTextBoxColumn[] hidden = { ColumnPath, ColumnNorth, ColumnWest, ColumnSouth, ColumnEast };
            string[] names = { "ColumnPath", "ColumnNorth", "ColumnWest", "ColumnSouth", "ColumnEast" };
            for (int i = 0; i < hidden.Length; i++)
            {
                hidden[i].Name = names[i];
                hidden[i].ReadOnly = true;
                hidden[i].ValueType = i == 0 ? typeof(string) : typeof(double);
                hidden[i].Visible = false;
            }
            // 
            // buttons
            // 
            Button[] buttons = { buttonAdd, buttonRemove, buttonSave, buttonClose };
            string[] buttonNames = { "buttonAdd", "buttonRemove", "buttonSave", "buttonClose" };
            string[] texts = { "&Add...", "&Remove", "&Save", "Close" };
            string[] tips = { "Add open charts to the script", "Remove the selected charts from the script", "Save the script", "Close the form" };
            EventHandler[] clicks = { Button_Add, Button_Remove, Button_Save, Form_Close };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttons[i].Location = new Point(336, 28 + 29 * i);
                buttons[i].Name = buttonNames[i];
                buttons[i].Size = new Size(75, 23);
                buttons[i].TabIndex = i + 2;
                buttons[i].Text = texts[i];
                toolTip.SetToolTip(buttons[i], tips[i]);
                buttons[i].UseVisualStyleBackColor = true;
                buttons[i].Click += clicks[i];
            }
            buttonSave.Enabled = false;
            // 
            // FormChartControlScript
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(416, 260);
            Controls.Add(checkBoxEnabled);
            Controls.Add(dataGridView);
            Controls.AddRange(buttons);
            MinimumSize = new Size(300, 180);
            Name = "FormChartControlScript";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Chart Control Script";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
