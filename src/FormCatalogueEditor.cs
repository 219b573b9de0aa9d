/*
 * Keeps a list of the chart directories in one master catalogue, with the number of charts each
 * holds, and lets the user add, remove, save and summarise them. SetCatalogue sets the shared
 * chartType and catalogue that every handler reads, and each handler returns early while no
 * catalogue is set. UpdateTable rebuilds the grid from the catalogue after each change.
 * GetDirectory maps every chart path to its row, so the grid, Remove and Summary all group charts
 * the same way. Changes stay in memory, marked Modified, until Save writes them or the user agrees
 * to the prompt in ShouldSave, which runs before another catalogue replaces this one and when the
 * user closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Edits which chart directories a master catalogue holds. The directories are the folders
    /// under the chart type's root ("&lt;Charts&gt;\ENC_ROOT\&lt;folder&gt;"); a directory is added by
    /// merging its own catalogue file and removed by dropping its charts. Save writes the master
    /// catalogue file and Summary lists the charts. Closing only hides the window, so it can be
    /// shown again for another type.
    /// </summary>
    public class FormCatalogueEditor : Form
    {
        /// <summary>
        /// Window bounds are kept per user: Reload in the constructor loads them, and Save stores
        /// them only when the user closes the window.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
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
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn ColumnFolder;
        private DataGridViewTextBoxColumn ColumnCharts;
        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonSave;
        private Button buttonSummary;
        private Button buttonClose;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Stays Unknown until SetCatalogue; it names the root folder, each folder's catalogue file
        /// and the saved master file.
        /// </summary>
        private ChartType chartType = ChartType.Unknown;
        /// <summary>
        /// Null until SetCatalogue, and every handler returns early while it is.
        /// </summary>
        private ClassCatalogues catalogue;
        /// <summary>
        /// Created on the first Summary and reused afterwards, so repeated summaries refill one
        /// window.
        /// </summary>
        private FormChartListSummary formSummary;

        public FormCatalogueEditor()
        {
            InitializeComponent();
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // Size is read into a local because GetValidFormLocation takes it by ref, and the
            // returned size is applied after the location.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        /// <summary>
        /// Shows the directories of this master catalogue. Unsaved changes of the catalogue shown
        /// before are offered for saving first.
        /// </summary>
        public void SetCatalogue(ChartType chartType, ClassCatalogues catalogue)
        {
            // Runs before the fields change, so the prompt and any save use the previous type and
            // catalogue.
            ShouldSave();
            this.chartType = chartType;
            this.catalogue = catalogue;
            Text = string.Format(" {0} Master Catalogue Chart Directories", chartType);
            UpdateTable();
        }

        private string RootFolder()
        {
            return ClassRegistry.GetMarinePlotterChartsFolder() + "\\" + chartType + "_ROOT";
        }

        /// <summary>
        /// The top folder under the type root that holds the chart, or the chart's own folder when
        /// it lies outside the root.
        /// </summary>
        private string GetDirectory(string chartPath)
        {
            // Paths may mix '\\' with the host's separator (Mono), so both are read as the host's;
            // the indexes stay those of chartPath.
            char separator = Path.DirectorySeparatorChar;
            // The trailing separator stops a sibling folder whose name merely begins with the
            // root's name from counting as inside the root.
            string root = RootFolder().Replace('\\', separator) + separator;
            string path = chartPath.Replace('\\', separator);
            if (path.StartsWith(root, StringComparison.OrdinalIgnoreCase))
            {
                // Finds the end of the first folder below the root. For root "C:\Charts\ENC_ROOT\"
                // and "C:\Charts\ENC_ROOT\Folder1\Sub\a.000", x is the separator after "Folder1"
                // and the result is "C:\Charts\ENC_ROOT\Folder1". A chart lying directly in the
                // root gives x = -1 and falls through to its own folder, which is the root without
                // its separator.
                int x = path.IndexOf(separator, root.Length);
                if (x > 0) return chartPath.Substring(0, x);
            }
            // A path with no separator maps to the empty string, which then forms a row of its
            // own.
            int y = path.LastIndexOf(separator);
            return y < 0 ? "" : chartPath.Substring(0, y);
        }

        private void UpdateTable()
        {
            dataGridView.Rows.Clear();
            if (catalogue == null) return;
            // Case-insensitive keys merge folders that differ only in case into one row, and the
            // rows come out in sorted order.
            SortedDictionary<string, int> counts = new SortedDictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (ClassCatalogueData data in catalogue.Items.Values)
            {
                string folder = GetDirectory(data.ChartPath ?? "");
                counts[folder] = counts.ContainsKey(folder) ? counts[folder] + 1 : 1;
            }
            foreach (string folder in counts.Keys)
                dataGridView.Rows.Add(folder, counts[folder]);
            // No row is selected after a refill, so Summary covers every directory, and
            // SelectionChanged keeps Remove disabled until the user picks rows.
            dataGridView.ClearSelection();
            buttonSave.Enabled = catalogue.Modified;
        }

        private void Button_Add(object sender, EventArgs e)
        {
            if (catalogue == null) return;
            using FormCatalogueSelector form = new FormCatalogueSelector(chartType, true);
            if (form.ShowDialog(this) != DialogResult.OK) return;
            bool added = false;
            // The wait cursor covers every merge, and the table and overlay are refreshed once
            // after the loop.
            UseWaitCursor = true;
            foreach (string folder in form.FileList())
            {
                // Each folder catalogue merges into the master; FileOpen clears Modified, so it is
                // set again for the merged records.
                if (catalogue.FileOpen(folder + "\\" + chartType + ".catalogue")) added = true;
                else MessageBox.Show(this, folder, "Could not add the chart directory catalogue");
            }
            if (added) catalogue.Modified = true;
            UseWaitCursor = false;
            UpdateTable();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Button_Remove(object sender, EventArgs e)
        {
            // Folder names are read before the prompt, so the message lists exactly the
            // directories that will be removed.
            if (catalogue == null || dataGridView.SelectedRows.Count == 0) return;
            List<string> folders = new List<string>();
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
                folders.Add((string)row.Cells["ColumnFolder"].Value);
            if (MessageBox.Show(this, string.Join("\r\n", folders) + "\r\n\r\nDo you want to remove the charts of these directories from the master catalogue?",
                "Verify you want to remove the chart directories", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            // Matches are gathered first and removed afterwards, so Items is not changed while it
            // is being enumerated.
            List<ClassCatalogueData> remove = new List<ClassCatalogueData>();
            foreach (ClassCatalogueData data in catalogue.Items.Values)
                if (folders.Exists(f => string.Equals(f, GetDirectory(data.ChartPath ?? ""), StringComparison.OrdinalIgnoreCase)))
                    remove.Add(data);
            foreach (ClassCatalogueData data in remove)
                catalogue.Remove(data);
            // Remove does not mark the catalogue, so it is marked here for Save.
            catalogue.Modified = true;
            UpdateTable();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Button_Save(object sender, EventArgs e)
        {
            if (catalogue == null) return;
            // Writes under the type's name; the button then follows Modified instead of being
            // disabled outright.
            catalogue.FileSave(chartType.ToString());
            buttonSave.Enabled = catalogue.Modified;
        }

        /// <summary>
        /// Lists the charts of the selected directories, or of all, with scale and title.
        /// </summary>
        private void Button_Summary(object sender, EventArgs e)
        {
            if (catalogue == null) return;
            List<string> folders = new List<string>();
            // With no rows selected, folders stays empty and the filter below passes every chart.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
                folders.Add((string)row.Cells["ColumnFolder"].Value);
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (ClassCatalogueData data in catalogue.Items.Values)
            {
                if (folders.Count > 0 && !folders.Exists(f => string.Equals(f, GetDirectory(data.ChartPath ?? ""), StringComparison.OrdinalIgnoreCase)))
                    continue;
                // One tab-separated line per chart; with a culture whose group separator is a
                // comma, a scale of 25000 prints as "1:25,000".
                text.AppendFormat("1:{0:N0}\t{1}\t{2}\r\n", data.Scale, data.ChartTitle, data.ChartPath);
            }
            if (formSummary == null)
                formSummary = new FormChartListSummary();
            formSummary.SetText(chartType.ToString(), text.ToString());
            // Shown only when it is hidden, so a summary window that is already open is refilled
            // and brought forward rather than shown twice.
            if (!formSummary.Visible)
                formSummary.Show(this);
            formSummary.Activate();
        }

        private void ShouldSave()
        {
            // Asks only when there is an unsaved change; answering No leaves the changes in memory
            // with the catalogue still Modified.
            if (catalogue == null || !catalogue.Modified) return;
            if (MessageBox.Show(this, "Do you want to save the changed " + chartType + " master catalogue?",
                "The master catalogue has changed", MessageBoxButtons.YesNo) == DialogResult.Yes)
                catalogue.FileSave(chartType.ToString());
        }

        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Remove is usable only while at least one row is selected; UpdateTable and
            // Button_Save govern the Save button.
            buttonRemove.Enabled = dataGridView.SelectedRows.Count > 0;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Help closes for every reason, but only a close by the user prompts, stores bounds
            // and hides; any other reason lets the form close.
            if (e.CloseReason != CloseReason.UserClosing) return;
            ShouldSave();
            // Bounds are stored only when ThisIsClient is false. Setting Normal first makes
            // Location and Size the restored bounds, not those of a maximized or minimized window.
            if (!ClassForms.formMarinePlotter.ThisIsClient())
            {
                WindowState = FormWindowState.Normal;
                formSettings.FormLocation = Location;
                formSettings.FormSize = Size;
                formSettings.Save();
            }
            // The main form keeps this instance for the next time.
            e.Cancel = true;
            Hide();
            // Owner is null when the form was shown without one, so the check avoids a null
            // dereference.
            if (Owner != null) Owner.Activate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The five buttons are set up in one loop, stacked 29 pixels apart from y = 4 and anchored
        /// top right. Remove and Save start disabled until a selection or a change enables them.
        /// CancelButton maps Escape to Close, which reaches Form_Closing as a user close.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            dataGridView = new DataGridView();
            ColumnFolder = new DataGridViewTextBoxColumn();
            ColumnCharts = new DataGridViewTextBoxColumn();
            buttonAdd = new Button();
            buttonRemove = new Button();
            buttonSave = new Button();
            buttonSummary = new Button();
            buttonClose = new Button();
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
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnFolder, ColumnCharts });
            dataGridView.Location = new Point(4, 4);
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(320, 252);
            dataGridView.TabIndex = 0;
            dataGridView.SelectionChanged += DataGridView_SelectionChanged;
            // 
            // ColumnFolder
            // 
            ColumnFolder.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnFolder.HeaderText = "Chart directory";
            ColumnFolder.Name = "ColumnFolder";
            // 
            // ColumnCharts
            // 
            ColumnCharts.HeaderText = "Charts";
            ColumnCharts.Name = "ColumnCharts";
            ColumnCharts.Width = 50;
            // 
            // buttons
            // 
            Button[] buttons = { buttonAdd, buttonRemove, buttonSave, buttonSummary, buttonClose };
            string[] names = { "buttonAdd", "buttonRemove", "buttonSave", "buttonSummary", "buttonClose" };
            string[] texts = { "&Add...", "&Remove", "&Save", "S&ummary", "Close" };
            string[] tips = { "Add chart directories that have a catalogue", "Remove the charts of the selected directories", "Save the master catalogue", "List the charts of the selected directories, or of all", "Close the form" };
            EventHandler[] clicks = { Button_Add, Button_Remove, Button_Save, Button_Summary, Form_Close };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttons[i].Location = new Point(330, 4 + 29 * i);
                buttons[i].Name = names[i];
                buttons[i].Size = new Size(75, 23);
                buttons[i].TabIndex = i + 1;
                buttons[i].Text = texts[i];
                toolTip.SetToolTip(buttons[i], tips[i]);
                buttons[i].UseVisualStyleBackColor = true;
                buttons[i].Click += clicks[i];
            }
            buttonRemove.Enabled = false;
            buttonSave.Enabled = false;
            // 
            // FormCatalogueEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(410, 260);
            Controls.Add(dataGridView);
            Controls.AddRange(buttons);
            MinimumSize = new Size(300, 180);
            Name = "FormCatalogueEditor";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Master Catalogue Chart Directories";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
