/*
 * Builds a table of the information files that objects in the open ENC and MCG charts name in
 * three attributes, and shows the selected file below the table as text or as a picture. Each time
 * the window becomes visible, UpdateTable refills the rows from the chart lists and
 * SelectCurrentObject selects the rows of the object chosen in the chart objects window. Each row
 * keeps the path FindFile resolved in a hidden column. Selecting a row passes that path to
 * ShowFile. Closing only hides the window, so the same instance and its saved layout are reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lists the information files the objects of the open ENC and MCG charts refer to through
    /// their TXTDSC, NTXTDS (text) and PICREP (picture) attributes, and shows the selected file.
    /// The files are looked for in the chart's folder and the folders above it. When the window
    /// opens, the rows of the object selected in the chart objects window are selected.
    /// </summary>
    public class FormObjectInformationFiles : Form
    {
        /// <summary>
        /// Per-user window layout, read by LoadFormSettings and written by SaveFormSettings.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("520, 440")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("180")]
            public int SplitterDistance
            {
                get { return (int)this["SplitterDistance"]; }
                set { this["SplitterDistance"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private SplitContainer splitContainer;
        private DataGridView dataGridView;
        private TextBox textBox;
        private PictureBox pictureBox;
        private DataGridViewTextBoxColumn ColumnChart;
        private DataGridViewTextBoxColumn ColumnId;
        private DataGridViewTextBoxColumn ColumnObject;
        private DataGridViewTextBoxColumn ColumnAttribute;
        private DataGridViewTextBoxColumn ColumnFile;
        private DataGridViewTextBoxColumn ColumnPath;

        /// <summary>
        /// Holds the stored layout; LoadFormSettings must Reload it before the properties are read.
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// All entries are lower case because ShowFile lowers the extension before looking it up;
        /// any other extension is read as text.
        /// </summary>
        private static readonly string[] pictureExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };

        public FormObjectInformationFiles()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Rebuilds the list from the open charts.
        /// </summary>
        private void UpdateTable()
        {
            // Clearing the rows fires SelectionChanged with nothing selected, which leaves the
            // lower pane as it is.
            UseWaitCursor = true;
            dataGridView.Rows.Clear();
            ushort[] codes =
            {
                (ushort)ClassAttributes.GetCode("TXTDSC"),
                (ushort)ClassAttributes.GetCode("NTXTDS"),
                (ushort)ClassAttributes.GetCode("PICREP")
            };
            foreach (ClassEncData enc in ClassENC.EncList)
            {
                string chart = enc.GetChartName();
                foreach (ClassFRID frid in enc.s57Data.FRIDlist)
                {
                    foreach (ClassATTF attf in frid.ATTFlist)
                    {
                        // Only the three looked-up attribute codes are kept, and a blank value
                        // adds no row. An object with both a text and a picture attribute gives
                        // two rows with the same chart and id.
                        if (Array.IndexOf(codes, (ushort)attf.attl) < 0 || string.IsNullOrWhiteSpace(attf.atvl)) continue;
                        ClassObject obj = ClassObjects.FindObject(frid.objl);
                        // When the object class is unknown, the numeric class code is shown
                        // instead of an acronym.
                        AddRow(chart, frid.rcid, obj == null ? frid.objl.ToString() : obj.acronym, attf.attl, attf.atvl, enc.pathname);
                    }
                }
            }
            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                // Points, lines and areas are collected; soundings are not searched for
                // information files.
                List<ClassMcgFeature> features = new List<ClassMcgFeature>();
                features.AddRange(mcg.Points.list);
                features.AddRange(mcg.Lines.list);
                features.AddRange(mcg.Areas.list);
                foreach (ClassMcgFeature f in features)
                {
                    // Looping over the codes keeps each feature's rows in the order text, second
                    // text, picture.
                    foreach (ushort code in codes)
                    {
                        if (!f.attributes.ContainsKey(code) || string.IsNullOrWhiteSpace(f.attributes[code].value)) continue;
                        AddRow(mcg.GetChartName(), f.fid, f.acronym, code, f.attributes[code].value, mcg.pathname);
                    }
                }
            }
            UseWaitCursor = false;
        }

        private void AddRow(string chart, uint id, string acronym, uint code, string file, string chartPath)
        {
            // The value is trimmed once for both the File column and the lookup, so padding in the
            // attribute does not stop the file from being found.
            dataGridView.Rows.Add(chart, id, acronym, ClassAttributes.GetAcronym(code), file.Trim(), FindFile(chartPath, file.Trim()));
        }

        /// <summary>
        /// The full path of the file in the chart's folder or one of the two folders above it, or
        /// "" when it is in none of them.
        /// </summary>
        private static string FindFile(string chartPath, string file)
        {
            string folder = chartPath;
            // Each pass cuts the last path segment. For a chart path C:\Charts\Set\A.000 it tries
            // C:\Charts\Set, then C:\Charts, then C:, and it stops early when no separator is
            // left.
            for (int level = 0; level < 3; level++)
            {
                int x = folder.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                if (x < 0) break;
                folder = folder.Substring(0, x);
                string path = folder + "\\" + file;
                if (File.Exists(path)) return path;
            }
            return "";
        }

        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Only the first selected row is shown; with no selection the pane keeps its content.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ShowFile((string)row.Cells["ColumnFile"].Value, (string)row.Cells["ColumnPath"].Value);
                return;
            }
        }

        private void ShowFile(string file, string path)
        {
            // The previous picture is disposed before anything else so it is released even when
            // the new file is text or fails to load.
            if (pictureBox.Image != null)
            {
                pictureBox.Image.Dispose();
                pictureBox.Image = null;
            }
            if (string.IsNullOrWhiteSpace(path))
            {
                textBox.Text = string.Format("Could not find the file '{0}' in the chart folder.", file);
                textBox.BringToFront();
                return;
            }
            try
            {
                if (Array.IndexOf(pictureExtensions, Path.GetExtension(path).ToLower()) >= 0)
                {
                    // The bitmap is copied and the loaded image disposed at once, so the file is
                    // not held open while it is displayed.
                    using (Image image = Image.FromFile(path))
                        pictureBox.Image = new Bitmap(image);
                    // The text box and the picture box both fill the same panel, so BringToFront
                    // decides which one is seen.
                    pictureBox.BringToFront();
                }
                else
                {
                    // Read with the system's default code page.
                    textBox.Text = File.ReadAllText(path, System.Text.Encoding.Default);
                    textBox.BringToFront();
                }
            }
            catch (Exception ex)
            {
                // A file that cannot be read or decoded shows the error and the path instead of
                // throwing.
                textBox.Text = ex.Message + "\r\n" + path;
                textBox.BringToFront();
            }
        }

        /// <summary>
        /// Selects the rows of the object chosen in the chart objects window.
        /// </summary>
        private void SelectCurrentObject()
        {
            dataGridView.ClearSelection();
            textBox.Text = "";
            // With no row selected in the chart objects window, the table stays unselected.
            if (!ClassForms.formObjects.GetSelectedObject(out string chart, out uint id)) return;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Every row of the object is selected, so the table scrolls to the last of them.
                if ((string)row.Cells["ColumnChart"].Value != chart || (uint)row.Cells["ColumnId"].Value != id) continue;
                row.Selected = true;
                dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            }
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            // Painting the window first lets it appear before the possibly long scan of all
            // charts.
            Refresh();
            ClassForms.formMarinePlotter.DoPendingEvents();
            UpdateTable();
            // Must follow UpdateTable, because it searches the rows that call has just built.
            SelectCurrentObject();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // The stored location is validated, and the size may be adjusted through the ref
            // argument.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            splitContainer.SplitterDistance = formSettings.SplitterDistance;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // The window is set to normal first so the stored bounds are the restored ones, not
            // those of a minimized or maximized window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.SplitterDistance = splitContainer.SplitterDistance;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Cancelling and hiding keeps the window and its rows alive for the next time it is
            // shown.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            // The layout is saved before Close.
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
        /// ColumnId is typed uint because SelectCurrentObject casts its cells to uint. ColumnPath
        /// is hidden and holds the resolved path for ShowFile.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            splitContainer = new SplitContainer();
            dataGridView = new DataGridView();
            textBox = new TextBox();
            pictureBox = new PictureBox();
            ColumnChart = new DataGridViewTextBoxColumn();
            ColumnId = new DataGridViewTextBoxColumn();
            ColumnObject = new DataGridViewTextBoxColumn();
            ColumnAttribute = new DataGridViewTextBoxColumn();
            ColumnFile = new DataGridViewTextBoxColumn();
            ColumnPath = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            ((ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(dataGridView);
            splitContainer.Panel2.Controls.Add(pictureBox);
            splitContainer.Panel2.Controls.Add(textBox);
            splitContainer.Size = new Size(516, 436);
            splitContainer.SplitterDistance = 180;
            splitContainer.TabIndex = 0;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnChart, ColumnId, ColumnObject, ColumnAttribute, ColumnFile, ColumnPath });
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.TabIndex = 0;
            dataGridView.SelectionChanged += DataGridView_SelectionChanged;
            // 
            // columns
            // 
            ColumnChart.HeaderText = "Chart";
            ColumnChart.Name = "ColumnChart";
            ColumnId.HeaderText = "Id";
            ColumnId.Name = "ColumnId";
            ColumnId.ValueType = typeof(uint);
            ColumnId.Width = 60;
            ColumnObject.HeaderText = "Object";
            ColumnObject.Name = "ColumnObject";
            ColumnObject.Width = 60;
            ColumnAttribute.HeaderText = "Attribute";
            ColumnAttribute.Name = "ColumnAttribute";
            ColumnAttribute.Width = 60;
            ColumnFile.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnFile.HeaderText = "File";
            ColumnFile.Name = "ColumnFile";
            ColumnPath.Name = "ColumnPath";
            ColumnPath.Visible = false;
            // 
            // textBox
            // 
            textBox.Dock = DockStyle.Fill;
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.TabIndex = 0;
            // 
            // pictureBox
            // 
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.Name = "pictureBox";
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.TabIndex = 1;
            pictureBox.TabStop = false;
            // 
            // FormObjectInformationFiles
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(520, 440);
            Controls.Add(splitContainer);
            MinimumSize = new Size(300, 200);
            Name = "FormObjectInformationFiles";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Object Information Files";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            VisibleChanged += Form_VisibleChanged;
            HelpRequested += Help_Requested;
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)dataGridView).EndInit();
            ((ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
