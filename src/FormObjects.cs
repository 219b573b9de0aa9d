/*
 * Keeps a table of every feature in the open ENC and MCG charts in step with the charts that are
 * opened and closed, and links it both ways with the chart view. ChartOpened and ChartClosed may
 * be called from other threads; they re-post themselves onto the window's thread and replace that
 * chart's rows. When the user selects a row, its data is shown in the text box and the feature is
 * selected on the chart. SelectObject selects a row from the chart side, and bSelectBusy keeps
 * that selection from being sent back. Every row keeps its ENC record or MCG feature in its Tag,
 * and GetInformation and the selection handler read it there.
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
    /// Lists the feature objects of the open ENC and MCG charts, one row per feature. The row of
    /// the object under the information picker is selected, and a row the user selects is
    /// highlighted on the chart. Closing only hides the window.
    /// </summary>
    public class FormObjects : Form
    {
        /// <summary>
        /// Per-user window layout, read in LoadFormSettings and stored in SaveFormSettings.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("520, 420")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("260")]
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
        private Label labelCount;
        private DataGridViewTextBoxColumn ColumnChart;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnId;
        private DataGridViewTextBoxColumn ColumnPrim;
        private DataGridViewTextBoxColumn ColumnAcronym;
        private DataGridViewTextBoxColumn ColumnTitle;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Set while the program selects a row, so the selection is not drawn back on the chart.
        /// </summary>
        private bool bSelectBusy;

        public FormObjects()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings from an earlier store, but every
        /// instance reloads them afterwards.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Lets ChartOpened and ChartClosed post themselves to the window's thread through
        /// BeginInvoke.
        /// </summary>
        private delegate void ChartDelegate(string name);

        /// <summary>
        /// Adds the features of the newly opened chart. Charts are opened on a worker thread, so
        /// the call is passed to the window's thread.
        /// </summary>
        public void ChartOpened(string name)
        {
            if (InvokeRequired)
            {
                // BeginInvoke returns without waiting, so the worker thread is not blocked; a
                // failure is logged and the chart's rows are not changed.
                try { BeginInvoke(new ChartDelegate(ChartOpened), new object[] { name }); }
                catch (Exception e) { ClassErrors.Write("Error3704", "FormObjects", $".ChartOpened: Invoke failed ... {e.Message}"); }
                return;
            }
            // Removing the chart's rows first means opening the same chart again replaces its rows
            // instead of duplicating them.
            RemoveRows(name);
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            // A chart name that is not an ENC is looked for among the MCG charts; the first with
            // that name is used.
            ClassEncData enc = ClassENC.GetEncData(name);
            if (enc != null)
            {
                foreach (ClassFRID frid in enc.s57Data.FRIDlist)
                {
                    ClassObject obj = ClassObjects.FindObject(frid.objl);
                    // The acronym is worked out here in the same way as in SelectObject, so that
                    // SelectObject can match the row by its acronym.
                    rows.Add(MakeRow(name, "ENC", frid.rcid, frid.prim, obj == null ? frid.objl.ToString() : obj.acronym, obj == null ? "" : obj.title, frid));
                }
            }
            else
            {
                foreach (ClassMcgData mcg in ClassMCG.McgList)
                {
                    if (mcg.GetChartName() != name) continue;
                    foreach (ClassMcgSounding f in mcg.Soundings.list) rows.Add(MakeRow(name, "MCG", f.fid, 1, f.acronym, Title(f.acronym), f));
                    foreach (ClassMcgPoint f in mcg.Points.list) rows.Add(MakeRow(name, "MCG", f.fid, 1, f.acronym, Title(f.acronym), f));
                    foreach (ClassMcgLine f in mcg.Lines.list) rows.Add(MakeRow(name, "MCG", f.fid, 2, f.acronym, Title(f.acronym), f));
                    foreach (ClassMcgArea f in mcg.Areas.list) rows.Add(MakeRow(name, "MCG", f.fid, 3, f.acronym, Title(f.acronym), f));
                    break;
                }
            }
            // The rows are added in one call instead of one at a time.
            dataGridView.Rows.AddRange(rows.ToArray());
            labelCount.Text = dataGridView.Rows.Count + " objects";
        }

        public void ChartClosed(string name)
        {
            if (InvokeRequired)
            {
                try { BeginInvoke(new ChartDelegate(ChartClosed), new object[] { name }); }
                catch (Exception e) { ClassErrors.Write("Error3705", "FormObjects", $".ChartClosed: Invoke failed ... {e.Message}"); }
                return;
            }
            RemoveRows(name);
            labelCount.Text = dataGridView.Rows.Count + " objects";
        }

        /// <summary>
        /// Lets SelectObject post itself to the window's thread.
        /// </summary>
        private delegate void SelectObjectDelegate(string chartName, ClassFRID frid);

        /// <summary>
        /// Selects the row of the object under the information picker and shows its data. An
        /// empty chart name or no record clears the selection.
        /// </summary>
        public void SelectObject(string chartName, ClassFRID frid)
        {
            if (InvokeRequired)
            {
                try { BeginInvoke(new SelectObjectDelegate(SelectObject), new object[] { chartName, frid }); }
                catch (Exception e) { ClassErrors.Write("Error3706", "FormObjects", $".SelectObject: Invoke failed ... {e.Message}"); }
                return;
            }
            // A hidden window ignores picks, so its selection stays as it was.
            if (!Visible) return;
            // Set before ClearSelection, because clearing and selecting both fire
            // SelectionChanged, which would otherwise select the feature on the chart again.
            bSelectBusy = true;
            dataGridView.ClearSelection();
            textBox.Text = "";
            if (!string.IsNullOrWhiteSpace(chartName) && frid != null)
            {
                ClassObject obj = ClassObjects.FindObject(frid.objl);
                string acronym = obj == null ? frid.objl.ToString() : obj.acronym;
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    // A row must match on chart, record id and acronym; only the first such row is
                    // selected.
                    if ((string)row.Cells["ColumnChart"].Value != chartName) continue;
                    if ((uint)row.Cells["ColumnId"].Value != frid.rcid) continue;
                    if ((string)row.Cells["ColumnAcronym"].Value != acronym) continue;
                    row.Selected = true;
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    // The handler returns early while bSelectBusy is set, so the text is filled in
                    // here.
                    textBox.Text = GetInformation(row);
                    break;
                }
            }
            bSelectBusy = false;
        }

        /// <summary>
        /// The chart and record id of the selected row, for the information files window.
        /// </summary>
        internal bool GetSelectedObject(out string chartName, out uint id)
        {
            // With no selection it returns false with an empty name and id 0. MultiSelect is off,
            // so at most one row is read.
            chartName = "";
            id = 0;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                chartName = (string)row.Cells["ColumnChart"].Value;
                id = (uint)row.Cells["ColumnId"].Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up an MCG acronym; an unknown acronym gives an empty title.
        /// </summary>
        private static string Title(string acronym)
        {
            ClassObject obj = ClassObjects.FindObject(acronym);
            return obj == null ? "" : obj.title;
        }

        private DataGridViewRow MakeRow(string chart, string type, uint id, uint prim, string acronym, string title, object feature)
        {
            DataGridViewRow row = new DataGridViewRow();
            string primitive;
            // Maps the primitive code to the text that the selection handler switches on; 2 gives
            // "Line", and any code other than 1 to 3 gives "None".
            switch (prim)
            {
                case 1: primitive = "Point"; break;
                case 2: primitive = "Line"; break;
                case 3: primitive = "Area"; break;
                default: primitive = "None"; break;
            }
            // The values must follow the column order Chart, Type, Id, Primitive, Object, Title.
            row.CreateCells(dataGridView, chart, type, id, primitive, acronym, title);
            // The feature is kept so that GetInformation can build the text and the selection
            // handler can tell ENC rows from MCG rows.
            row.Tag = feature;
            return row;
        }

        private void RemoveRows(string name)
        {
            // Going from the end means removing a row does not move the rows still to be checked.
            for (int i = dataGridView.Rows.Count - 1; i >= 0; i--)
            {
                if ((string)dataGridView.Rows[i].Cells["ColumnChart"].Value == name)
                    dataGridView.Rows.RemoveAt(i);
            }
        }

        /// <summary>
        /// ENC records give their attribute list; MCG features list their attribute values.
        /// </summary>
        private static string GetInformation(DataGridViewRow row)
        {
            ClassFRID frid = row.Tag as ClassFRID;
            if (frid != null)
                return frid.GetFeatureInformation();
            ClassMcgFeature feature = row.Tag as ClassMcgFeature;
            if (feature == null)
                return "";
            // An MCG feature with fid 12 starts with the line "FID 12", followed by its acronym
            // and title, and then one line per attribute.
            string text = string.Format("FID {0}\r\n{1} {2}", feature.fid, feature.acronym, Title(feature.acronym));
            foreach (ClassAttribute attribute in feature.attributes.Values)
                text += string.Format("\r\n{0} {1}: {2}", ClassAttributes.GetAcronym(attribute.code), attribute.title, attribute.value);
            return text;
        }

        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Skips selections made by SelectObject, so a pick on the chart does not select the
            // feature again.
            if (bSelectBusy) return;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                textBox.Text = GetInformation(row);
                string chart = (string)row.Cells["ColumnChart"].Value;
                uint id = (uint)row.Cells["ColumnId"].Value;
                // ENC rows are selected on the chart through their ENC data, id and primitive
                // number. MCG rows use "p", "l" or "a" with the feature id. Rows with "None" only
                // show their text.
                switch ((string)row.Cells["ColumnPrim"].Value)
                {
                    case "Point":
                        if (row.Tag is ClassFRID) ClassForms.formMarinePlotter.SelectFRID(ClassENC.GetEncData(chart), id, 1);
                        else ClassForms.formMarinePlotter.McgSelectObject("p", id);
                        break;
                    case "Line":
                        if (row.Tag is ClassFRID) ClassForms.formMarinePlotter.SelectFRID(ClassENC.GetEncData(chart), id, 2);
                        else ClassForms.formMarinePlotter.McgSelectObject("l", id);
                        break;
                    case "Area":
                        if (row.Tag is ClassFRID) ClassForms.formMarinePlotter.SelectFRID(ClassENC.GetEncData(chart), id, 3);
                        else ClassForms.formMarinePlotter.McgSelectObject("a", id);
                        break;
                }
                return;
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// The stored location is validated, and the size may be adjusted through the ref argument,
        /// before both are applied.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            splitContainer.SplitterDistance = formSettings.SplitterDistance;
        }

        private void SaveFormSettings()
        {
            // A client instance never writes the settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // The window is set to normal so the stored bounds are those of the restored window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.SplitterDistance = splitContainer.SplitterDistance;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Cancelling and hiding keeps the rows, which ChartOpened keeps adding while the
            // window is hidden.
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
        /// ColumnId is typed uint for the casts in the lookups. MultiSelect is off, so
        /// GetSelectedObject reads at most one row. The count label is docked to the bottom below
        /// the split view.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            splitContainer = new SplitContainer();
            dataGridView = new DataGridView();
            textBox = new TextBox();
            labelCount = new Label();
            ColumnChart = new DataGridViewTextBoxColumn();
            ColumnType = new DataGridViewTextBoxColumn();
            ColumnId = new DataGridViewTextBoxColumn();
            ColumnPrim = new DataGridViewTextBoxColumn();
            ColumnAcronym = new DataGridViewTextBoxColumn();
            ColumnTitle = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            splitContainer.Panel1.Controls.Add(dataGridView);
            splitContainer.Panel2.Controls.Add(textBox);
            splitContainer.Size = new Size(516, 400);
            splitContainer.SplitterDistance = 260;
            splitContainer.TabIndex = 0;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnChart, ColumnType, ColumnId, ColumnPrim, ColumnAcronym, ColumnTitle });
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.MultiSelect = false;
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
            ColumnType.HeaderText = "Type";
            ColumnType.Name = "ColumnType";
            ColumnType.Width = 40;
            ColumnId.HeaderText = "Id";
            ColumnId.Name = "ColumnId";
            ColumnId.ValueType = typeof(uint);
            ColumnId.Width = 60;
            ColumnPrim.HeaderText = "Primitive";
            ColumnPrim.Name = "ColumnPrim";
            ColumnPrim.Width = 55;
            ColumnAcronym.HeaderText = "Object";
            ColumnAcronym.Name = "ColumnAcronym";
            ColumnAcronym.Width = 60;
            ColumnTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnTitle.HeaderText = "Title";
            ColumnTitle.Name = "ColumnTitle";
            // 
            // textBox
            // 
            textBox.Dock = DockStyle.Fill;
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.TabIndex = 0;
            // 
            // labelCount
            // 
            labelCount.Dock = DockStyle.Bottom;
            labelCount.Name = "labelCount";
            labelCount.Size = new Size(516, 16);
            labelCount.TabIndex = 1;
            labelCount.Text = "0 objects";
            // 
            // FormObjects
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(520, 420);
            Controls.Add(splitContainer);
            Controls.Add(labelCount);
            MinimumSize = new Size(300, 200);
            Name = "FormObjects";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Chart Objects";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}
