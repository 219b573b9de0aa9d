/*
 * A dialog lists every open chart (ENC, MCG, RNC and IMG) in a grid with a display tick, and
 * writes those ticks back to the chart data when applied. UpdateViewList rebuilds the rows from
 * the four static chart lists and fills missing titles from the catalogue forms. Apply walks those
 * same lists and sets each chart's visibility from its row's tick, then asks the main plotter to
 * redraw. Public methods let the main form tick, hide, save and restore rows and marshal a rebuild
 * onto the UI thread. Closing by the user only hides the single instance; FormFinalClose saves the
 * window bounds and really closes it.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormViewOpenCharts : Form
    {
        /// <summary>
        /// Used with Invoke so that UpdateViewList and UpdateTable re-run themselves on the grid's
        /// UI thread when called from another thread.
        /// </summary>
        private delegate void UpdateViewListDelegate();
        private delegate void UpdateTableDelegate();

        private IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private Button buttonApply;
        private Button buttonAll;
        private DataGridView dataGridView;
        private Button buttonSwitch;
        private ProgressBar progressBar;
        private Button buttonRefresh;
        private Button buttonSaveAs;
        private SaveFileDialog saveFileDialog;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnTitle;
        private DataGridViewTextBoxColumn ColumnPath;
        private DataGridViewCheckBoxColumn ColumnVisible;

        /// <summary>
        /// Captured once at construction; Apply uses it for the final terminate and redraw calls,
        /// while other members go through ClassForms.formMarinePlotter each time.
        /// </summary>
        private readonly FormMarinePlotter formMarinePlotter = ClassForms.formMarinePlotter;

        /// <summary>
        /// Shared lock taken by the Apply, X all, Switch and Refresh button handlers around their
        /// whole work.
        /// </summary>
        private readonly object busyButton = new object();

        /// <summary>
        /// Set only by FormFinalClose so that Form_Closing lets the close go through instead of
        /// hiding the form.
        /// </summary>
        private bool finalClose = false;

        /// <summary>
        /// User-scoped window bounds; the string keys in the indexers must match the property names
        /// or the settings provider will not find them.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("500, 234")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        protected Settings formSettings = new Settings();

        /// <summary>
        /// The owner is the main form, so hiding this form can hand activation back to it.
        /// CreateHandle forces the window handle to exist before the form is first shown, which
        /// InvokeRequired and Invoke need when another thread calls UpdateTable early.
        /// </summary>
        public FormViewOpenCharts()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
            CreateHandle();
        }

        /// <summary>
        /// Only the host instance migrates and saves settings from an earlier store; every instance
        /// then reloads and re-applies the bounds.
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
        /// Double-clicking a row asks the main form to fit that chart into the view. A header
        /// double-click has RowIndex -1, so the row lookup throws and only a console message
        /// results.
        /// </summary>
        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewRow row = dataGridView.Rows[e.RowIndex];

                string name = (string)row.Cells["ColumnName"].Value;
                string type = (string)row.Cells["ColumnType"].Value;

                if (!string.IsNullOrWhiteSpace(name) && !string.IsNullOrWhiteSpace(type))
                {
                    ClassForms.formMarinePlotter.FitChartToView(name, type);
                }
            }
            catch (Exception ex) { Console.WriteLine("DataGridView_CellDoubleClick {0}" + ex.Message); }
        }

        /// <summary>
        /// Always clears and rebuilds the grid, so ticks not yet applied are replaced by each
        /// chart's current visible flag. Rows are added in the order ENC, MCG, RNC, IMG, and the
        /// values follow the column order X, Type, Name, Title, Path, Visible.
        /// </summary>
        private void UpdateViewList()
        {
            string name, title, path;

            if (dataGridView.InvokeRequired)
            {
                UpdateViewListDelegate d = new UpdateViewListDelegate(UpdateViewList);
                try
                {
                    Invoke(d);
                }
                catch (Exception e) { ClassErrors.InvokeFailed(e); }
                return;
            }

            // The grid has no columns until InitializeComponent has run, and adding rows to it
            // before then would fail.
            if (dataGridView.ColumnCount == 0) { return; }
            dataGridView.Rows.Clear();

            foreach (ClassEncData enc in ClassENC.EncList)
            {
                title = enc.title;
                name = enc.GetChartName();
                path = enc.pathname;
                // When the chart carries no title, the matching catalogue form is asked for one by
                // chart name.
                if (string.IsNullOrWhiteSpace(title))
                {
                    title = ClassForms.formEncCatalogue.GetTitle(name, false);
                }
                try
                {
                    dataGridView.Rows.Add(enc.visible, "ENC", name, title, path, false);
                }
                catch (Exception e) { ClassErrors.Write("Error1997", "FormViewOpenCharts", string.Format(".UpdateViewList ... ENC: {0}", e.Message)); break; }
            }

            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                title = mcg.title;
                name = mcg.GetChartName();
                path = mcg.pathname;
                if (string.IsNullOrWhiteSpace(title))
                {
                    title = ClassForms.formMcgCatalogue.GetTitle(name, false);
                }
                try
                {
                    dataGridView.Rows.Add(mcg.Visible, "MCG", name, title, path, false);
                }
                catch (Exception e) { ClassErrors.Write("Error1998", "FormViewOpenCharts", string.Format(".UpdateViewList ... MCG: {0}", e.Message)); break; }
            }

            foreach (ClassRncData rnc in ClassRNC.RncList)
            {
                title = rnc.title;
                name = rnc.GetChartName();
                path = rnc.pathname;
                if (string.IsNullOrWhiteSpace(title))
                {
                    title = ClassForms.formRncCatalogue.GetTitle(name, false);
                }
                try
                {
                    dataGridView.Rows.Add(rnc.visible, "RNC", name, title, path, false);
                }
                catch (Exception e) { ClassErrors.Write("Error1999", "FormViewOpenCharts", string.Format(".UpdateViewList ... RNC: {0}", e.Message)); break; }
            }

            foreach (ClassImgData img in ClassIMG.ImgList)
            {
                title = img.title;
                name = img.GetChartName();
                path = img.pathname;
                if (string.IsNullOrWhiteSpace(title))
                {
                    title = ClassForms.formImgCatalogue.GetTitle(name, false);
                }
                try
                {
                    dataGridView.Rows.Add(img.visible, "IMG", name, title, path, false);
                }
                catch (Exception e) { ClassErrors.Write("Error2000", "FormViewOpenCharts", string.Format(".UpdateViewList ... IMG: {0}", e.Message)); break; }
            }
            dataGridView.ClearSelection();
        }

        /// <summary>
        /// Writes a header line and then one line per ticked row as type, name and the title in
        /// double quotes; unticked rows are left out, so an empty selection gives a file holding
        /// only the header. File.CreateText replaces any file already at that path.
        /// </summary>
        private void FileSaveAs(string pathname)
        {
            using (StreamWriter writer = File.CreateText(pathname))
            {
                writer.WriteLine("Type, Name, \"Title\"");
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if ((bool)row.Cells["ColumnX"].Value)
                    {
                        string type = (string)row.Cells["ColumnType"].Value;
                        string name = (string)row.Cells["ColumnName"].Value;
                        string title = (string)row.Cells["ColumnTitle"].Value;

                        writer.WriteLine(string.Format("{0},{1},\"{2}\"", type, name, title));
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Copies every row tick into the chart data, walking RNC, IMG, MCG and ENC in turn, with
        /// the progress bar maximum set to the sum of the four list counts. Each chart finds its
        /// row by name through IsRowChecked, so a chart without a row becomes hidden. Only ENC
        /// charts also get SetChartVisible, and one redraw is requested at the end.
        /// </summary>
        private void Apply()
        {
            // Repaints the form first so it is drawn before the long loop starts.
            Refresh();
            UseWaitCursor = true;

            progressBar.Value = 0;
            progressBar.Maximum = ClassRNC.RncList.Count;
            progressBar.Maximum += ClassIMG.ImgList.Count;
            progressBar.Maximum += ClassMCG.McgList.Count;
            progressBar.Maximum += ClassENC.EncList.Count;

            foreach (ClassRncData rnc in ClassRNC.RncList)
            {
                // Pumping pending events on each item lets the progress bar and the wait cursor be
                // painted during the loop.
                ClassForms.formMarinePlotter.DoPendingEvents();
                rnc.visible = IsRowChecked(rnc.GetChartName());
                progressBar.Increment(1);
            }

            foreach (ClassImgData img in ClassIMG.ImgList)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                img.visible = IsRowChecked(img.GetChartName());
                progressBar.Increment(1);
            }

            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                mcg.Visible = IsRowChecked(mcg.GetChartName());
                progressBar.Increment(1);
            }

            foreach (ClassEncData enc in ClassENC.EncList)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                enc.visible = IsRowChecked(enc.GetChartName());

                ClassForms.formMarinePlotter.SetChartVisible(enc);

                progressBar.Increment(1);
            }

            UseWaitCursor = false;
            formMarinePlotter.ShouldTerminate(false);
            formMarinePlotter.ShouldRedraw();
            progressBar.Value = 0;
            UseWaitCursor = false;
        }

        /// <summary>
        /// Safe to call from any thread: off the UI thread it re-enters itself through Invoke and
        /// returns, and an Invoke failure is logged rather than thrown.
        /// </summary>
        public void UpdateTable()
        {
            if (dataGridView.InvokeRequired)
            {
                UpdateTableDelegate d = new UpdateTableDelegate(UpdateTable);
                try
                {
                    Invoke(d);
                }
                catch (Exception e) { ClassErrors.Write("Error2001", "FormViewOpenCharts", string.Format(".UpdateTable: Invoke failed ... {0}", e.Message)); }
                return;
            }

            UpdateViewList();

            int count = 0;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if ((bool)row.Cells["ColumnX"].Value)
                {
                    count++;
                }
            }
        }

        /// <summary>
        /// Makes sure the MCG file is loaded, opening it through the main form if needed, then
        /// ticks its row and sets its visibility. When the form is hidden the table is rebuilt
        /// first so newly opened charts have rows.
        /// </summary>
        public void ShowMcgChart(string file, bool show = true)
        {
            if (!Visible) { UpdateTable(); }
            ClassMcgData mcg = ClassMCG.GetMcgData(file);
            if (mcg == null)
            {
                //Not loaded, try to load it up.
                if (File.Exists(file))
                {
                    if (!ClassForms.formMarinePlotter.FileOpenMCG(file))
                    {
                        return;
                    }
                    mcg = ClassMCG.GetMcgData(file);
                }
            }

            // The row name is the file name with the directory and the ".mcg" text removed, for
            // example C:\charts\harbour.mcg gives harbour. This match is case-sensitive, unlike
            // IsRowChecked.
            string name = file;
            int index = name.LastIndexOf('\\');
            if (index > -1)
            {
                name = name.Substring(index + 1);
            }

            name = name.Replace(".mcg", "");

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name == (string)row.Cells["ColumnName"].Value)
                {
                    row.Cells[0].Value = true;
                    // Only this MCG chart is updated here, without running Apply over the whole
                    // table; the redraw request is skipped when show is false.
                    mcg.Visible = IsRowChecked(FormMarinePlotter.GetChartName(mcg.pathname));
                    if (show) { ClassForms.formMarinePlotter.ShouldRedraw(); }
                    return;
                }
            }

            // Reached when no row name equals the derived name, for example when the file could
            // not be loaded.
            MessageBox.Show(this, $"Could not find the file: \r\n\r\n{file}", "Could not find the MCG standard cell");
        }

        /// <summary>
        /// Unticks every row, but only MCG chart data is hidden at once; the other chart types keep
        /// their flags until Apply runs.
        /// </summary>
        public void HideAllCharts(bool show = true)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells[0].Value = false;
            }

            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                mcg.Visible = false;
            }

            if (show) { ClassForms.formMarinePlotter.ShouldRedraw(); }
        }

        /// <summary>
        /// Copies each tick into the hidden Visible column and then unticks the row, so
        /// VisibilityRestore can bring the selection back. Calling it twice in a row overwrites the
        /// saved ticks with false. Chart data is not changed here.
        /// </summary>
        public void VisibilitySaveAndHide()
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells["ColumnVisible"].Value = (bool)row.Cells["ColumnX"].Value;
                row.Cells["ColumnX"].Value = false;
            }
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        /// <summary>
        /// Puts the ticks saved by VisibilitySaveAndHide back and clears the saved copy. Without an
        /// earlier save every row becomes unticked, because UpdateViewList fills the Visible column
        /// with false.
        /// </summary>
        public void VisibilityRestore()
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells["ColumnX"].Value = (bool)row.Cells["ColumnVisible"].Value;
                row.Cells["ColumnVisible"].Value = false;
            }
        }

        /// <summary>
        /// The path is compared case-insensitively, and only the first matching row is ticked.
        /// Apply then pushes every row tick to the chart data, not only this one; when no row
        /// matches, nothing changes.
        /// </summary>
        public void SetVisible(string path, bool value)
        {
            path = path.ToLower();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (path == ((string)row.Cells["ColumnPath"].Value).ToLower())
                {
                    row.Cells["ColumnX"].Value = value;
                    Apply();
                    return;
                }
            }
        }

        private void Button_Apply(object sender, EventArgs e)
        {
            lock (busyButton)
            {
                Apply();
            }
        }

        /// <summary>
        /// Compares names case-insensitively and returns true if any row with that name is ticked,
        /// so with duplicate names one ticked row is enough; an unknown name gives false.
        /// </summary>
        private bool IsRowChecked(string name)
        {
            name = name.ToLower();

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name == ((string)row.Cells["ColumnName"].Value).ToLower())
                {
                    if ((bool)row.Cells["ColumnX"].Value)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Ticks every row unless all rows are already ticked, in which case it unticks them all.
        /// For example, 3 ticked out of 5 gives 5 ticked, and 5 out of 5 gives none. Chart data is
        /// not changed until Apply.
        /// </summary>
        private void Button_Xall(object sender, EventArgs e)
        {
            lock (busyButton)
            {
                int count = 0;

                UseWaitCursor = true;
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if ((bool)row.Cells[0].Value)
                    {
                        count++;
                    }
                }
                if (count == dataGridView.Rows.Count)
                {
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        row.Cells[0].Value = false;
                    }
                    UseWaitCursor = false;
                    return;
                }

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    row.Cells[0].Value = true;
                }
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Inverts each row's tick, for example ticked A and unticked B become unticked A and
        /// ticked B, then applies the result to the charts right away.
        /// </summary>
        private void Button_Switch(object sender, EventArgs e)
        {
            lock (busyButton)
            {
                Refresh();
                UseWaitCursor = true;

                progressBar.Value = 0;
                progressBar.Maximum = dataGridView.Rows.Count;

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    row.Cells[0].Value = !(bool)row.Cells[0].Value;
                    progressBar.Increment(1);
                }
                progressBar.Value = 0;
                Apply();
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Rebuilds the rows from the chart lists, dropping ticks that were not applied.
        /// </summary>
        private void Button_Refresh(object sender, EventArgs e)
        {
            lock (busyButton)
            {
                UpdateViewList();
            }
        }

        /// <summary>
        /// The dialog opens in the program's data folder, and nothing is written if it is
        /// cancelled.
        /// </summary>
        private void Button_SaveAs(object sender, EventArgs e)
        {
            string dataFolder = ClassRegistry.GetMarinePlotterDataFolder();
            saveFileDialog.InitialDirectory = dataFolder;
            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                FileSaveAs(saveFileDialog.FileName);
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// Each time the form is shown, the table is rebuilt from the current chart lists, after a
        /// repaint and an event pump, and focus moves to Close.
        /// </summary>
        private void Form_VisibilityChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                Refresh();
                ClassForms.formMarinePlotter.DoPendingEvents();
                UpdateTable();
                buttonClose.Focus();
            }
        }

        /// <summary>
        /// Reloads the stored bounds; GetValidFormLocation may adjust both the location and,
        /// through the ref argument, the size before they are set on the form.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        /// <summary>
        /// Client instances never write the settings. The window is first set back to Normal so the
        /// saved location and size are the normal-state bounds, not those of a minimized window.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;

            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e) { }

        private void Form_Close(object sender, EventArgs e) => this.Close();

        /// <summary>
        /// A user close is cancelled and the form is only hidden, so the single instance keeps
        /// its rows and ticks and can be shown again.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The help linked to this form is closed on every close attempt, including those that
            // only hide the form.
            ClassHelp.Close(this, "");
            // A final close and closes not started by the user, such as Windows shutdown, pass
            // through unchanged.
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            e.Cancel = true;
            this.Hide();
            //Activate the Owner form, so the user doesn't go stupid . . .
            if (Owner != null)
            {
                Owner.Activate();
            }
            else
            {
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }

        /// <summary>
        /// Settings are saved before the flag is set, and the flag must be set before Close so that
        /// Form_Closing does not cancel.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            finalClose = true;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cell index 0 used elsewhere is ColumnX because of the order in Columns.AddRange, and
        /// Rows.Add in UpdateViewList follows the same order. Enter triggers Apply and Esc triggers
        /// Close, which only hides the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.buttonClose = new Button();
            this.toolTip = new ToolTip(this.components);
            this.buttonApply = new Button();
            this.buttonAll = new Button();
            this.buttonSwitch = new Button();
            this.buttonRefresh = new Button();
            this.buttonSaveAs = new Button();
            this.helpViewerProcess = new Process();
            this.dataGridView = new DataGridView();
            this.ColumnX = new DataGridViewCheckBoxColumn();
            this.ColumnType = new DataGridViewTextBoxColumn();
            this.ColumnName = new DataGridViewTextBoxColumn();
            this.ColumnTitle = new DataGridViewTextBoxColumn();
            this.ColumnPath = new DataGridViewTextBoxColumn();
            this.ColumnVisible = new DataGridViewCheckBoxColumn();
            this.progressBar = new ProgressBar();
            this.saveFileDialog = new SaveFileDialog();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(402, 38);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(63, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new EventHandler(this.Form_Close);
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonApply.DialogResult = DialogResult.OK;
            this.buttonApply.Location = new Point(402, 9);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new Size(63, 23);
            this.buttonApply.TabIndex = 6;
            this.buttonApply.Text = "&Apply";
            this.toolTip.SetToolTip(this.buttonApply, "Apply the layer selection");
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new EventHandler(this.Button_Apply);
            // 
            // buttonAll
            // 
            this.buttonAll.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonAll.Location = new Point(402, 77);
            this.buttonAll.Name = "buttonAll";
            this.buttonAll.Size = new Size(63, 23);
            this.buttonAll.TabIndex = 3;
            this.buttonAll.Text = "&X all";
            this.toolTip.SetToolTip(this.buttonAll, "Check/Uncheck All");
            this.buttonAll.UseVisualStyleBackColor = true;
            this.buttonAll.Click += new EventHandler(this.Button_Xall);
            // 
            // buttonSwitch
            // 
            this.buttonSwitch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSwitch.Location = new Point(402, 106);
            this.buttonSwitch.Name = "buttonSwitch";
            this.buttonSwitch.Size = new Size(63, 23);
            this.buttonSwitch.TabIndex = 4;
            this.buttonSwitch.Text = "&Switch";
            this.toolTip.SetToolTip(this.buttonSwitch, "Switch the \r\ncheck states \r\nand Apply.");
            this.buttonSwitch.UseVisualStyleBackColor = true;
            this.buttonSwitch.Click += new EventHandler(this.Button_Switch);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonRefresh.Location = new Point(402, 135);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new Size(63, 23);
            this.buttonRefresh.TabIndex = 5;
            this.buttonRefresh.Text = "&Refresh";
            this.toolTip.SetToolTip(this.buttonRefresh, "Refresh or update the \r\nopened charts table.");
            this.buttonRefresh.UseVisualStyleBackColor = true;
            this.buttonRefresh.Click += new EventHandler(this.Button_Refresh);
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonSaveAs.Location = new Point(402, 164);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new Size(63, 23);
            this.buttonSaveAs.TabIndex = 7;
            this.buttonSaveAs.Text = "Save as...";
            this.toolTip.SetToolTip(this.buttonSaveAs, "Save the list as a \r\nreference text file.");
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new EventHandler(this.Button_SaveAs);
            // 
            // helpViewerProcess
            // 
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
                this.ColumnX,
                this.ColumnType,
                this.ColumnName,
                this.ColumnTitle,
                this.ColumnPath,
                this.ColumnVisible});
            this.dataGridView.Location = new Point(5, 9);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(391, 169);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = " X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.Resizable = DataGridViewTriState.True;
            this.ColumnX.ToolTipText = "If checked, chart is displayed";
            this.ColumnX.Width = 25;
            // 
            // ColumnType
            // 
            this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.ColumnType.FillWeight = 40F;
            this.ColumnType.HeaderText = "Type";
            this.ColumnType.MinimumWidth = 40;
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.Resizable = DataGridViewTriState.True;
            this.ColumnType.ToolTipText = "IMG (image), RNC (kap), ENC, MCG";
            this.ColumnType.Width = 40;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.ColumnName.FillWeight = 120F;
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.MinimumWidth = 120;
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.ToolTipText = "Chart name";
            this.ColumnName.Width = 120;
            // 
            // ColumnTitle
            // 
            this.ColumnTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnTitle.HeaderText = "Title";
            this.ColumnTitle.MinimumWidth = 512;
            this.ColumnTitle.Name = "ColumnTitle";
            this.ColumnTitle.ReadOnly = true;
            this.ColumnTitle.ToolTipText = "Chart description";
            // 
            // ColumnPath
            // 
            this.ColumnPath.HeaderText = "Path";
            this.ColumnPath.Name = "ColumnPath";
            this.ColumnPath.ReadOnly = true;
            this.ColumnPath.Visible = false;
            // 
            // ColumnVisible
            // 
            this.ColumnVisible.FillWeight = 25F;
            this.ColumnVisible.HeaderText = "Visible";
            this.ColumnVisible.Name = "ColumnVisible";
            this.ColumnVisible.ReadOnly = true;
            this.ColumnVisible.ToolTipText = "Prior state";
            this.ColumnVisible.Visible = false;
            this.ColumnVisible.Width = 25;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.Location = new Point(5, 184);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(391, 10);
            this.progressBar.Step = 1;
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 2;
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "txt";
            this.saveFileDialog.Filter = "Charts (*.txt)|*.txt|All files(*.*)|*.*";
            this.saveFileDialog.Title = "Save list as text file . . .";
            // 
            // FormViewOpenCharts
            // 
            this.AcceptButton = this.buttonApply;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(472, 195);
            this.Controls.Add(this.buttonSaveAs);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonSwitch);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonAll);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonClose);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(2048, 2048);
            this.MinimumSize = new Size(480, 234);
            this.Name = "FormViewOpenCharts";
            this.Padding = new Padding(2);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = " View Open Charts";
            this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
            this.Load += new EventHandler(this.Form_Load);
            this.VisibleChanged += new EventHandler(this.Form_VisibilityChanged);
            this.HelpRequested += new HelpEventHandler(this.Help_Requested);
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
