/*
 * Lists raster chart files in a grid, builds that list by scanning a chart folder or by reading an
 * RNC.catalogue file in the folder, and lets the user open, close, search and outline charts on
 * the main plotter form. Each scanned chart becomes both an entry in the shared ClassCatalogues
 * object and a grid row, and LoadRncCatalogue clears the grid, rowFileNames and the catalogue
 * together before it rebuilds. Long loops call Application.DoEvents and poll bTerminate, which the
 * Stop button and ShouldTerminate set. Helpers that touch controls check InvokeRequired and
 * re-post themselves to the UI thread. Closing only hides the form, and showing it again reopens
 * the catalogue file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using ShapefileLib;

namespace MarinePlotter
{
    public partial class FormRncCatalogue : Form
    {
        /// <summary>
        /// Chart records behind the grid. A new RNC instance replaces it before each folder scan or
        /// file open, and it is set to null when the form closes, so members that read Items need a
        /// new instance assigned first.
        /// </summary>
        ClassCatalogues catalogue;
        /// <summary>
        /// Stop request polled between files by the scan, scale and open loops and at the start of
        /// LoadCatalogueCallback. Each of those operations resets it to false before it starts, so
        /// an old request does not cancel the next run.
        /// </summary>
        bool bTerminate;
        /// <summary>
        /// Drives the prompt in ShouldSave, which resets it to false.
        /// </summary>
        bool modified;
        /// <summary>
        /// Row index where the last title search stopped. Button_ChartSelect advances it before
        /// searching, so repeated clicks step through the matches.
        /// </summary>
        int selectIndex;
        /// <summary>
        /// Re-entry guard for DataGridView_SelectionChanged. It stays set while rectangles are sent
        /// to the plotter, and a selection change that arrives during that pass is ignored.
        /// </summary>
        bool busyDrawing;

        /// <summary>
        /// Names already added by LoadCatalogueCallback, checked first to reject duplicates
        /// cheaply. It is cleared only in DataGridViewRowClear, together with the grid rows.
        /// </summary>
        readonly List<String> rowFileNames = new List<string>();
        /// <summary>
        /// Chart paths that ChartOpen collects for one open request. The list is cleared before
        /// each request and handed as one batch to ThreadMultiFileOpen.
        /// </summary>
        readonly List<String> pathnames = new List<string>();
        /// <summary>
        /// Root folder being catalogued. An empty value makes GetCataloguePath return an empty path
        /// and makes SetTitle show the folder as undefined.
        /// </summary>
        string chartFolder = "";
        /// <summary>
        /// Last catalogue file path opened or chosen, persisted as the ChartFile setting.
        /// </summary>
        string cataloguePath = "";
        /// <summary>
        /// Path from the last SelectChart call, kept so that a repeat call with the same path does
        /// nothing.
        /// </summary>
        string currentChartPath = "";

        public FormRncCatalogue()
        {
            // InitializeComponent must run before LoadFormSettings, because LoadFormSettings
            // writes textBoxSelect and sets Location and Size on the controls created here.
            InitializeComponent();
            // The main plotter form becomes the owner, and Form_Closing activates it after hiding
            // this form.
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }
        public void FormSettingsUpgrade()
        {
            // Only the host instance migrates settings from an earlier store and saves them. Every
            // instance then reloads, so a client picks up what the host wrote.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }
        /// <summary>
        /// User-scoped settings kept between runs. Each property reads and writes the indexer entry
        /// of its own name, and the DefaultSettingValue attribute supplies the value when nothing
        /// is stored.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string ChartFolder
            {
                get
                {
                    return ((string)(this["ChartFolder"]));
                }
                set
                {
                    this["ChartFolder"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string ChartFile
            {
                get
                {
                    return ((string)(this["ChartFile"]));
                }
                set
                {
                    this["ChartFile"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string SelectChartFolder
            {
                get
                {
                    return ((string)(this["SelectChartFolder"]));
                }
                set
                {
                    this["SelectChartFolder"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string SelectedTitle
            {
                get
                {
                    return ((string)(this["SelectedTitle"]));
                }
                set
                {
                    this["SelectedTitle"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string SelectedChart
            {
                get
                {
                    return ((string)(this["SelectedChart"]));
                }
                set
                {
                    this["SelectedChart"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public string SelectedPath
            {
                get
                {
                    return ((string)(this["SelectedPath"]));
                }
                set
                {
                    this["SelectedPath"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("CenterScreen")]
            public System.Windows.Forms.FormStartPosition FormStartPosition
            {
                get
                {
                    return ((System.Windows.Forms.FormStartPosition)(this["FormStartPosition"]));
                }
                set
                {
                    this["FormStartPosition"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("Normal")]
            public System.Windows.Forms.FormWindowState FormWindowState
            {
                get
                {
                    return ((System.Windows.Forms.FormWindowState)(this["FormWindowState"]));
                }
                set
                {
                    this["FormWindowState"] = value;
                }
            }
            /// <summary>
            /// The -1, -1 default goes through ClassForms.GetValidFormLocation in LoadFormSettings,
            /// which returns the location actually used.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("-1, -1")]
            public System.Drawing.Point FormLocation
            {
                get
                {
                    return ((System.Drawing.Point)(this["FormLocation"]));
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }
            /// <summary>
            /// The default equals the MinimumSize set on the form in InitializeComponent.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("532, 220")]
            public System.Drawing.Size FormSize
            {
                get
                {
                    return ((System.Drawing.Size)(this["FormSize"]));
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }
        /// <summary>
        /// One settings instance is shared by load, save and upgrade. LoadFormSettings calls Reload
        /// before reading, so it sees the latest stored values.
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// Has the same signature as LoadCatalogueCallback, so the callback can re-post itself
        /// through Invoke when it is called off the UI thread.
        /// </summary>
        public delegate void LoadCatalogueCallbackDelegate(
            string name,
            string title,
            uint scale,
            uint area,
            double latN,
            double lonW,
            double latS,
            double lonE,
            string chartPath,
            string zipFile);
        /// <summary>
        /// LoadCatalogueCallbackDelegate event callback to add a row to the catalogue.
        /// </summary>
        /// <param name="name"> chart file name</param>
        /// <param name="title">chart title</param>
        /// <param name="scale">chart scale</param>
        /// <param name="area">chart area</param>
        /// <param name="latN">chart area top latitude boundary</param>
        /// <param name="lonW">chart area left longitude boundary</param>
        /// <param name="latS">chart area bottom latitude boundary</param>
        /// <param name="lonE">chart area right longitude boundary</param>
        /// <param name="chartPath">path to the chart file</param>
        /// <param name="zipFile">zip file or null</param>
        public void LoadCatalogueCallback(
            string name,
            string title,
            uint scale,
            uint area,
            double latN,
            double lonW,
            double latS,
            double lonE,
            string chartPath,
            string zipFile)
        {
            // Pumps pending UI messages so that a Stop click can set bTerminate before this row is
            // handled. Once stopping has begun, every later call returns here without adding
            // anything.
            Application.DoEvents();
            if (bTerminate) return;
            // If checking the grid fails, the row is dropped, the same as when the grid is
            // disposed.
            try
            {
                if (dataGridView.IsDisposed) return;
            }
            catch (Exception)
            {
                return;
            }
            // Off the UI thread the call is sent synchronously with Invoke, so the caller waits
            // until the row is added. If Invoke fails, the failure is logged and the row is lost.
            if (dataGridView.InvokeRequired)
            {
                LoadCatalogueCallbackDelegate LoadCatalogueHandler =
                   new LoadCatalogueCallbackDelegate(LoadCatalogueCallback);
                try
                {
                    Invoke(LoadCatalogueHandler, new object[] {
                        name, title, scale, area, latN, lonW, latS, lonE, chartPath, zipFile });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1803",
                        "FormRncCatalogue",
                        String.Format(
                            ".LoadCatalogueCallback: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }

            Application.DoEvents();

            // Fast duplicate check by file name. The grid scan below repeats the check against
            // rows that are not recorded in rowFileNames, such as rows added by LoadTable.
            if (rowFileNames.Contains(name))
            {
                return;
            }
            try
            {
                if (dataGridView.IsDisposed)
                {
                    return;
                }
            }
            catch (Exception)
            {
                return;
            }
            // Reading Handle creates the grid's window handle if it does not exist yet, so rows
            // are added to a live control. If reading it throws, the row is skipped.
            try
            {
                IntPtr psh = dataGridView.Handle;

            }
            catch (Exception)
            {
                return; // handle has been destroyed
            }

            // Becomes the X column's check box. The row is still added when the file is missing.
            bool fileExists = File.Exists(chartPath);

            // Only image chart paths pass. The test is a lower-case substring match anywhere in
            // the path, so C:\Charts\a.KAP passes. A path that contains none of these extensions
            // returns without a catalogue entry or a row.
            String lower = chartPath.ToLower();
            if (!(lower.Contains(@".kap"))
                && !(lower.Contains(@".bmp"))
                && !(lower.Contains(@".gif"))
                && !(lower.Contains(@".jpg"))
                && !(lower.Contains(@".jpeg"))
                && !(lower.Contains(@".png"))
                && !(lower.Contains(@".tiff"))) return;

            // Exact, case-sensitive name comparison against every existing row.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name == (String)row.Cells["ColumnName"].Value)
                {
                    return;
                }
            }
            // For a scaled chart whose box is wider than 180 degrees, the box is cut to the strip
            // from lonE to 180. For example, lonW -179 and lonE 179 give a width of 358, so lonW
            // becomes 179 and lonE becomes 180. The changed values go into both the catalogue
            // entry and the grid row. Unscaled charts keep their bounds.
            if (scale != 0
                && (lonE - lonW) > 180.0) // crosses the 180 meridian
            {
                lonW = lonE;
                lonE = 180.0;
            }
            ClassRectangleLatLon r = new ClassRectangleLatLon(latN, lonW, latS, lonE, "");

            // The grid row is added only when catalogue.Add accepts the entry, which keeps the
            // grid and the catalogue in step.
            if (!catalogue.Add(new ClassCatalogueData(r, scale, area, title, chartPath, zipFile)))
            {
                return;
            }

            // A failure here is only written to the console. The name is still recorded below, so
            // a later call with the same name is rejected.
            try
            {
                dataGridView.Rows.Add(
                    new object[]{
                    fileExists, 
                    name,
                    title,
                    scale,
                    area,
                    latN,
                    lonW,
                    latS,
                    lonE,
                    chartPath,
                    zipFile }
                );
            }
            catch (Exception ex)
            {
                Console.WriteLine("loadCatalogueCallback[2] ... {0}", ex);
            }

            // Shows the count without a maximum. During a scan, LoadRncCatalogue replaces it with
            // an n-of-total count after each file.
            SetLabelCharts(dataGridView.Rows.Count, 0);

            rowFileNames.Add(name);
        }

        /// <summary>
        /// DataGridView Event Handler procedures.
        /// 
        /// Attached in InitializeComponents():
        ///      this.dataGridView.CellDoubleClick 
        ///      this.dataGridView.SelectionChanged
        ///      this.dataGridView.SortCompare
        ///      this.dataGridView.Sorted
        /// </summary>
        /// <see cref="InitializeComponent"/>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            // Ends the busy display that DataGridView_SortCompare shows on every comparison.
            labelWait.Hide();
            Application.DoEvents();
        }
        private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // The label is shown and messages are pumped on each comparison. DataGridView_Sorted
            // hides the label when the sort finishes.
            labelWait.Show();
            Application.DoEvents();

            //============================================================//
            // Allow user sorting of Scale and Area columns of integers   //
            //============================================================//
            if (e.Column.Index == ColumnScale.Index
            || e.Column.Index == ColumnArea.Index)
            {
                // Values are compared as unsigned integers read from their text, so 900 sorts
                // before 25000, whereas text order would put 25000 first. If either cell cannot be
                // converted, Handled stays false and the grid compares that pair in its own way.
                uint first = 0, second = 0;
                try
                {
                    first = Convert.ToUInt32(e.CellValue1.ToString());
                    second = Convert.ToUInt32(e.CellValue2.ToString());
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1804",
                        "FormMcgCatalogue",
                        String.Format(
                            ".Sort error: Column Scale {0}",
                            ex));
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (first < second)
                    e.SortResult = -1;
                else
                    if (first > second)
                    e.SortResult = 1;
                else
                    e.SortResult = 0;

                return;
            }
            //============================================================//
            // Allow user sorting of lat, lon columns of double decimals  //
            //============================================================//
            if (e.Column.Index == ColumnLatN.Index
            || e.Column.Index == ColumnLonW.Index
            || e.Column.Index == ColumnLatS.Index
            || e.Column.Index == ColumnLonE.Index
            )
            {
                // Cells added by LoadCatalogueCallback hold boxed doubles, so a direct unboxing
                // cast works. A cell of any other type throws, and the pair falls back to the
                // default comparison.
                double first = 0.0, second = 0.0;
                try
                {
                    first = (double)e.CellValue1;
                    second = (double)e.CellValue2;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                      "Error1805",
                      "FormMcgCatalogue",
                      String.Format(
                          ".Sort error: {0} ... {1}",
                          e.Column.Name, ex.Message));
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (first < second)
                    e.SortResult = -1;
                else
                    if (first > second)
                    e.SortResult = 1;
                else
                    e.SortResult = 0;

                return;
            }
            //============================================================//
            // Allow user sorting of Name and Title columns of strings    //
            //============================================================//
            if (e.Column.Index == ColumnName.Index
            || e.Column.Index == ColumnTitle.Index)
            {
                // Plain string comparison of name or title. The X, Path and ZipFile columns match
                // none of the branches, so Handled stays false and the grid uses its built-in
                // ordering.
                String first = (String)e.CellValue1;
                String second = (String)e.CellValue2;
                e.SortResult = first.CompareTo(second);
                e.Handled = true;
                return;
            }
        }
        /// <summary>
        /// Event Handler CellDoubleClick which simulates pressing the Open Button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CellDoubleClicked(object sender, DataGridViewCellEventArgs e)
        {
            // Clears any pink no-match colour left by Button_ChartSelect.
            textBoxSelect.BackColor = Color.White;

            //==========================================//
            // Ignore if on an empty or row name column //
            //==========================================//
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            // Opens only the clicked row. With iChart and nCharts both 1, a missing file gives a
            // single "Chart not found" message and ChartOpen returns false. A chart that is
            // already loaded returns true without adding a path, which leads to the no-charts
            // message below.
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            pathnames.Clear();
            if (!ChartOpen(row, 1, 1))
            {
                return;
            }
            if (pathnames.Count > 0)
            {
                // The wait cursor is shown only while the collected paths are handed to the main
                // form.
                UseWaitCursor = true;
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
            else
            {
                MessageBox.Show(this,
                    "No selected charts available.",
                     "Could not open the charts");
            }
        }
        /// <summary>
        /// Event handler to select the chart covering click point and draw area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            // Builds one rectangle from the clicked row's bounds and keeps it only if
            // ClassRectangles.IsValidRectangle accepts it.
            ClassRectangleLatLon rectangle = GetRectangle(row);
            List<ClassRectangleLatLon> selectedRectangles =
                new List<ClassRectangleLatLon>();

            if (ClassRectangles.IsValidRectangle(
                rectangle, "ChkPnt58"))
            {
                selectedRectangles.Add(rectangle);
            }
            if (selectedRectangles.Count > 0)
            {
                while (busyDrawing)
                {
                    busyDrawing = true;
                    ClassForms.formMarinePlotter.DrawChartRectangles(selectedRectangles);
                    busyDrawing = false;
                }
            }
        }
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Returns at once while a drawing pass is running, so only the outer call draws.
            if (busyDrawing)
            {
                return;
            }
            busyDrawing = true;

            // Open is enabled on any selection change, including one that leaves nothing selected.
            buttonOpen.Enabled = true;
            List<ClassRectangleLatLon> rectangles = new List<ClassRectangleLatLon>();
            // Only rows with a valid rectangle are drawn. The selected count shown is the number
            // of those rectangles, not the number of selected rows.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ClassRectangleLatLon rectangle = (GetRectangle(row));
                if (rectangle != null && ClassRectangles.IsValidRectangle(rectangle, "ChkPnt59"))
                {
                    rectangles.Add(rectangle);
                }
            }

            labelSelected.Text = String.Format("selected {0}", rectangles.Count);
            // When there is nothing to draw, the main form's ShouldDrawNewOverlay is called
            // instead of drawing an empty list.
            if (rectangles.Count == 0)
            {
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
            else
            {
                ClassForms.formMarinePlotter.DrawChartRectangles(rectangles);

            }
            busyDrawing = false;
        }
        private ClassRectangleLatLon GetRectangle(DataGridViewRow row)
        {
            // Mono adds a row, and selects it, before it sets the row's values.
            if (row == null || row.IsNewRow || row.Cells["ColumnLatN"].Value == null)
            {
                return null;
            }
            // The casts expect the latitude and longitude cells to hold doubles, as
            // LoadCatalogueCallback stores them.
            double latN = (double)row.Cells["ColumnLatN"].Value;
            double lonW = (double)row.Cells["ColumnLonW"].Value;
            double latS = (double)row.Cells["ColumnLatS"].Value;
            double lonE = (double)row.Cells["ColumnLonE"].Value;
            return new ClassRectangleLatLon(latN, lonW, latS, lonE, "");
        }
        //==============================================//
        // Event handlers for Catalogue toolstrip menus //
        //==============================================//
        /// <summary>
        /// Catalogue drop-down event handler to enable menu items "save" and "clear".
        /// </summary>
        private void Catalogue_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Save needs a catalogue with at least one item and unsaved changes. Delete and
                // Open need RNC.catalogue to exist in chartFolder. With no folder the path is
                // empty, and File.Exists returns false for it.
                menuCatalogueSave.Enabled = (catalogue != null && catalogue.Items.Count > 0 && catalogue.Modified);
                menuClearSelection.Enabled = dataGridView.SelectedRows.Count > 0;
                menuCatalogueDelete.Enabled = File.Exists(GetCataloguePath());
                menuCatalogueOpen.Enabled = File.Exists(GetCataloguePath());
            }
            catch (Exception ex)
            {
                // If computing the states fails, the failure is logged and the menu opens with
                // whatever states were already set.
                ClassErrors.Write(
                    "Error1806",
                    "FormRncCatalogue",
                    String.Format(
                        ".Catalogue.DropDownOpening {0}\r\n{1}",
                        ex.Message, ex.StackTrace
                        )
                    );
            }
        }
        /// <summary>
        /// Procedure which is called in InitializeComponents()
        /// The event is attached to the Menu Create Item.
        /// In the menu strip Create the catalogue.
        /// </summary>
        /// <see cref="InitializeComponent"/>
        private void Catalogue_Create(object sender, EventArgs e)
        {
            // Creating a catalogue needs a folder, because the save offered below writes
            // RNC.catalogue inside it.
            if (String.IsNullOrWhiteSpace(GetCataloguePath()))
            {
                MessageBox.Show(this,
                    "The RNC chart catalogue file is undefined.",
                    "Could not initialize the RNC catalogue");
                return;
            }

            // The grid stays hidden while rows stream in and is shown again after the scan.
            labelWait.Show();
            bTerminate = false;
            dataGridView.Hide();
            dataGridView.Rows.Clear();
            catalogue = new ClassCatalogues(ChartType.RNC);
            ClassForms.formMarinePlotter.ShowWait(true, "Loading the RNC Catalogue ... please wait", true, true);

            // LoadRncCatalogue clears the grid and the catalogue again and scans every image file
            // under chartFolder. It returns true when the folder could be read, so changed means
            // the list was rebuilt, not that it differs from the saved file.
            bool changed = LoadRncCatalogue(chartFolder);

            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);


            dataGridView.ClearSelection();
            dataGridView.Show();
            labelWait.Hide();

            // No save is offered after a stop, so a partial list is written only if the user picks
            // Save later.
            if (changed && !bTerminate)
            {
                if (MessageBox.Show(this,
                    "Do you want to save the changes?",
                    "The RNC catalogue data has changed",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation
                    ) == DialogResult.Yes)
                {
                    Catalogue_Save(sender, e);
                }
            }
        }
        /// <summary>
        /// Procedure which is called in InitializeComponents()
        /// The event is attached to the Menu Open Item.
        /// In the menu strip Open the catalogue.
        /// </summary>
        /// <see cref="InitializeComponent"/>
        private void Catalogue_Open(object sender, EventArgs e)
        {
            // The guard uses the current chartFolder. Below, chartFolder is replaced by the
            // registry root folder and the path is recomputed, so the file actually read is the
            // RNC.catalogue in that root.
            if (!File.Exists(GetCataloguePath()))
            {
                return;
            }

            ClassForms.formMarinePlotter.ShowWait(true, "Opening the RNC catalogue . . . please wait", false, false);

            chartFolder = ClassRegistry.GetRncRootFolder();
            cataloguePath = GetCataloguePath();
            if (File.Exists(cataloguePath))
            {
                //========================================//
                // First try to open the catalogue file //
                //========================================//
                try
                {
                    labelWait.Show();
                    ShowStopLoading(true);
                    dataGridView.Rows.Clear();
                    catalogue = new ClassCatalogues(ChartType.RNC);
                    // When FileOpen succeeds, the loaded catalogue is marked unmodified and
                    // LoadTable copies it into the grid. When FileOpen returns false, the grid
                    // stays empty.
                    if (catalogue.FileOpen(cataloguePath))
                    {
                        catalogue.Modified = false;
                        LoadTable();
                    }
                }
                catch (Exception ex)
                {
                    // On a read error the folder and the path are cleared, so SetTitle below shows
                    // the folder as undefined.
                    chartFolder = cataloguePath = "";
                    MessageBox.Show(this, ex.Message,
                        "Could not open the RNC chart catalogue");
                }
            }
            else
            {
                MessageBox.Show(this,
                    "Could not find the file:\r\n\r\n'" + cataloguePath + "'",
                    "Could not open the catalogue");
            }
            // These resets run on every path, including after an error.
            ShowStopLoading(false);
            labelWait.Hide();


            SetTitle();
            // Setting Visible to true on a form that is already visible raises no VisibleChanged,
            // so Form_VisibleChanged does not call this method again.
            this.Show();
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            this.Activate();
        }
        /// <summary>
        /// Procedure which is called in InitializeComponents()
        /// The event is attached to the Menu Save Item.
        /// In the menu strip save the catalogue.
        /// </summary>
        /// <see cref="InitializeComponent"/>
        private void Catalogue_Save(object sender, EventArgs e)
        {
            this.Refresh();
            // A local variable shadows the field, so saving does not change the field
            // cataloguePath.
            string cataloguePath = GetCataloguePath();
            if (String.IsNullOrWhiteSpace(cataloguePath))
            {
                MessageBox.Show(this,
                    "The RNC chart folder is undefined.",
                    "Could not save the RNC catalogue");
                return;
            }
            catalogue.FileSave(cataloguePath);
        }
        /// <summary>
        /// Procedure which is called in InitializeComponents()
        /// The event is attached to the Menu Delete Item.
        /// In the menu strip delete the catalogue file and clear the table.
        /// </summary>
        /// <see cref="InitializeComponent"/>
        private void Catalogue_Delete(object sender, System.EventArgs e)
        {
            string cataloguePath = GetCataloguePath();
            if (String.IsNullOrWhiteSpace(cataloguePath))
            {
                MessageBox.Show(this,
                   "The RNC chart folder is not defined.",
                   "Could not delete the catalogue");
                return;
            }
            if (File.Exists(cataloguePath))
            {
                // Deleting needs an explicit Yes. A failed delete is reported, but the table is
                // still cleared below.
                if (MessageBox.Show(this,
                        cataloguePath + "\r\n\r\n"
                        + "Do you really want to delete the catalogue?",
                        "Verify: Delete the MCG catalogue",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Exclamation)
                    == DialogResult.No)
                {
                    return;
                }
                try
                {
                    File.Delete(cataloguePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this,
                        ex.Message,
                        "Could not delete the catalogue");
                }
            }
            // The grid and the count are cleared whether or not a file existed or was deleted. The
            // catalogue object is kept.
            dataGridView.Rows.Clear();
            SetLabelCharts(0, 0);
        }
        private void Catalogue_ClearSelection(object sender, EventArgs e)
        {
            // After the selection is cleared, the main form is asked for a new overlay, so no
            // chart outline stays drawn.
            dataGridView.ClearSelection();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }
        /// <summary>
        /// Get chart scales. Procedure called from event only.
        /// </summary>
        private void Catalogue_GetChartScales(object sender, EventArgs e)
        {
            labelWait.Show();
            ClassForms.formMarinePlotter.ShowWait(true, "Getting RNC chart scales ... please wait.", true, true);
            // The progress bar covers every grid row and advances one step per row, whether or not
            // the row's file exists.
            ClassForms.formMarinePlotter.ProgressBarSetMaximum(dataGridView.Rows.Count);
            bTerminate = false;
            this.UseWaitCursor = true;
            bool scaleFound = false;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ClassForms.formMarinePlotter.ProgressBarIncrement();
                Application.DoEvents();
                if (bTerminate)
                {
                    break;
                }

                // Only the grid cell receives the header scale. The catalogue items keep their
                // stored scale.
                string path = (String)row.Cells["ColumnPath"].Value;
                if (File.Exists(path))
                {
                    ClassRncData rencData = ClassRNC.OpenKapHeader(path);
                    if (rencData != null)
                    {
                        if (bTerminate)
                        {
                            break;
                        }
                        uint scale = rencData.scale;
                        row.Cells["ColumnScale"].Value = scale;
                        // scaleFound becomes true once any header has a non-zero scale. A stop
                        // before that point also ends in the no-scale message.
                        scaleFound |= (scale != 0);
                    }
                }
            }

            if (!scaleFound)
            {
                MessageBox.Show(this,
                    "Could not find any charts with a scale value.",
                    "Could not find any chart scale values");
            }
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            this.UseWaitCursor = false;
            labelWait.Hide();
        }
        /// <summary>
        /// Catalogue update unzip RNC program.
        /// </summary>
        private void Catalogue_UnZip(object sender, EventArgs e)
        {
            if (zipFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            string folder = zipFolderBrowserDialog.SelectedPath;
            // Only zip files directly inside the chosen folder are considered. Subfolders are not
            // searched.
            string[] zipFiles = Directory.GetFiles(folder, "*.zip", SearchOption.TopDirectoryOnly);

            if (zipFiles == null || zipFiles.Length == 0)
            {
                this.UseWaitCursor = false;
                dataGridView.Cursor = Cursors.Default;
                MessageBox.Show(this,
                   "There are no zip-files in:\r\n\n" + folder,
                   "Could not install RNC files");
                return;
            }

            if (MessageBox.Show(this,
                String.Format("Found {0} zip-files\r\n\r\n", zipFiles.Length) +
                "Do you want to unzip and install these files now?",
                "Verify unzip and install RNC files",
                MessageBoxButtons.YesNo
                ) == DialogResult.No)
            {
                return;
            }
            int installedUpdatesCount = 0;
            try
            {
                foreach (string zipFile in zipFiles)
                {
                    Application.DoEvents();
                    ZipFile zip;
                    try
                    {
                        // A zip that cannot be read is logged, deleted and skipped. If the delete
                        // also fails, that failure is logged and the loop moves on in the same
                        // way.
                        zip = ZipFile.Read(zipFile);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write(
                            "Error1807",
                            "FormRncCatalogue",
                            String.Format(
                                ".FormRncCatalogue.Catalogue_UnZip ... deleting: {0}\r\n{1}",
                                zipFile,
                                ex.Message));
                        try
                        {
                            System.IO.File.Delete(zipFile);
                        }
                        catch (Exception ex2)
                        {
                            ClassErrors.Write(
                            "Error1808",
                            "FormRncCatalogue",
                            String.Format(".FormRncCatalogue.Catalogue_UnZip ... delete failed\r\n{0}\r\n{1}",
                            zipFile,
                            ex2.Message));
                            continue;
                        }
                        continue; // next zip file;
                    }
                    // The file name is taken after the last backslash (or host separator, Mono), with ".zip" removed and
                    // converted to upper case. Entries are extracted into a folder of that name
                    // under the root folder. Only entries whose upper-case name contains the file
                    // name are extracted.
                    int file_break = zipFile.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    // Example: for D:\Downloads\abc.zip the name becomes ABC, and entries go to
                    // the RNC root folder plus \ABC. The entry abc/abc_1.kap matches, because
                    // ABC/ABC_1.KAP contains ABC. The ".zip" removal is case-sensitive, so abc.ZIP
                    // yields ABC.ZIP, and only entries containing that text match.
                    if (file_break >= 0)
                    {
                        string file = zipFile.Substring(file_break + 1);
                        file = file.Replace(".zip", "");
                        file = file.ToUpper();
                        string zipPath = ClassRegistry.GetRncRootFolder() + "\\" + file;

                        // FlattenFoldersOnExtract drops the folder parts of entry names, so every
                        // match lands directly in the target folder. Files with the same name from
                        // different folders overwrite each other silently.
                        zip.FlattenFoldersOnExtract = true;
                        bool chartWasFound = false;
                        foreach (string entry in zip.EntryFileNames)
                        {
                            if (entry.ToUpper().Contains(file))
                            {
                                try
                                {
                                    zip[entry].Extract(zipPath, ExtractExistingFileAction.OverwriteSilently);
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write(
                                        "Error1809",
                                        "FormRncCatalogue",
                                        String.Format(
                                            ".FromChartUpdateMethodXML.Catalogue_UnZip ... Zip extract failed: {0}\r\n{1}",
                                            entry,
                                            ex.Message));
                                    // One failed extraction abandons the rest of this zip and
                                    // leaves it uncounted, even if earlier entries were already
                                    // written.
                                    chartWasFound = false;
                                    break;
                                }
                                chartWasFound = true;
                            }
                        }
                        // Disposing releases the archive before the next zip file is read.
                        zip.Dispose();
                        zip = null;
                        if (chartWasFound)
                        {
                            installedUpdatesCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write(
                    "Error1810",
                    "FormRncCatalogue",
                    String.Format(
                        ".FormRncCatalogue.Catalogue_UnZip ... {0}\r\n{1}",
                        folder + @"\zipFiles.txt",
                        ex.Message));
            }
            this.UseWaitCursor = false;
            dataGridView.Cursor = Cursors.Default;
            // Compares all zip files found with those that had at least one matching entry
            // extracted. Unreadable or non-matching zips count only in the first total.
            MessageBox.Show(this,
                String.Format("Total updates to install: {0}\r\n", zipFiles.Length) +
                String.Format("Total updates installed: {0}\r\n\r\n", installedUpdatesCount),
                "RNC file installation completed");

        }
        /// <summary>
        /// Algorithm to check the data grid row and open the chart
        /// </summary>
        /// <param name="row"></param>
        /// <param name="iChart"></param>
        /// <param name="nCharts"></param>
        /// <returns></returns>
        private bool ChartOpen(DataGridViewRow row, int iChart, int nCharts)
        {
            // Returning true tells the caller to keep going, and false tells it to stop its loop.
            // New rows are passed over as success.
            if (row.IsNewRow)
            {
                return true;
            }

            // Scrolls the row to the top and deselects it, so progress through a multi-row open
            // stays visible.
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            dataGridView.Refresh();
            row.Selected = false;

            String name = (String)row.Cells["ColumnName"].Value;
            String path = (String)row.Cells["ColumnPath"].Value;

            // A chart that is already loaded is passed over without adding its path.
            if (ClassRNC.IsLoaded(path))
            {
                return true;
            }

            if (!File.Exists(path))
            {
                // When this is the last or only chart, a missing file gets a plain notice and
                // ChartOpen stops. Otherwise the user chooses whether to continue. For example, a
                // missing chart 2 of 5 asks the question, and No stops the loop.
                if (nCharts <= iChart)
                {
                    MessageBox.Show(this, path, "Chart not found");
                    return false;
                }
                if (MessageBox.Show(this,
                    String.Format("{0}\r\n\r\n", path) +
                    String.Format("Chart {0} of {1} selected charts.\r\n\r\n",
                    iChart, nCharts) +
                    "Do you want to continue opening charts?",
                     "Chart not found",
                     MessageBoxButtons.YesNo,
                     MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    return false;
                }
                return true;
            }

            // The chart queued most recently is remembered in the settings as the selected chart.
            formSettings.SelectedChart = name;
            formSettings.SelectedPath = path;
            pathnames.Add(path);
            return true;
        }
        /// <summary>
        /// Remake and show a RNC catalogue.
        /// </summary>
        /// <param name="chartFolder"></param>
        /// <returns></returns>
        private bool LoadRncCatalogue(string chartFolder)
        {
            SetTitle();
            ShowWait(true);
            bTerminate = false;
            ShowStopLoading(true);
            // DataGridViewRowClear empties rowFileNames together with the rows, so the duplicate
            // checks in LoadCatalogueCallback start fresh for this scan.
            DataGridViewRowClear();
            catalogue = new ClassCatalogues(ChartType.RNC);

            bool errExists = false;
            bool accessFailed = false;
            string[] chartFiles;
            // Each pattern is searched on its own through the whole folder tree, so the progress
            // bar restarts for each extension that finds files.
            foreach (string type in new string[] { "*.kap", "*.hdr", "*.bmp", "*.gif",
                                                  "*.jpeg", "*.jpg", "*.png", "*.tiff" })
            {
                Application.DoEvents();
                if (bTerminate)
                {
                    break;
                }
                try
                {
                    // If listing files fails, the whole scan stops and is marked failed, and this
                    // method then returns false.
                    chartFiles = ClassRNC.GetFilesAnyCase(chartFolder, type, SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    SetErrorTextLabel("Could not access the chart files");
                    MessageBox.Show(this,
                        "FormRncChartCatalogue.LoadRncCatalogue ... unexpected\r\n\r\n" + ex,
                        "Could not access the RNC files");
                    accessFailed = true;
                    break;
                }
                if (chartFiles.Length > 0)
                {
                    ShowWait(true);
                    Application.DoEvents();
                    string path = "";
                    string folder = "";
                    int breakPos;
                    int fileCount = 0;
                    ClassForms.formMarinePlotter.ProgressBarSetMaximum(chartFiles.Length);

                    foreach (String chartPath in chartFiles)
                    {
                        // path first holds the file path relative to chartFolder for the progress
                        // text. Below it is replaced by the bare file name, which becomes the
                        // row's name.
                        path = chartPath.Replace(chartFolder, "");
                        ClassForms.formMarinePlotter.ProgressBarIncrement();
                        ClassForms.formMarinePlotter.ShowWait(true, String.Format("Remaking RNC catalogue from {0} of {1}: {2}",
                            ++fileCount, chartFiles.Length, path), true, true);
                        Application.DoEvents();
                        if (bTerminate)
                        {
                            break;
                        }

                        // Skips paths that contain .bsb (a case-sensitive test) and thumbnail
                        // files ending in -tn.jpg (in any case).
                        if (!chartPath.Contains(".bsb") && !chartPath.ToLower().Contains("-tn.jpg"))
                        {
                            path = chartPath;
                            // Splits the path at the last backslash and cuts the folder part to
                            // its last segment when it lies below chartFolder. For
                            // D:\Charts\Sub\abc.kap with chartFolder D:\Charts, path becomes
                            // abc.kap and folder becomes Sub.
                            breakPos = path.LastIndexOf('\\');
                            if (breakPos > -1)
                            {
                                folder = path.Substring(0, breakPos);
                                path = path.Substring(breakPos + 1).Trim();

                                if (folder.Length > chartFolder.Length)
                                {
                                    if ((breakPos = folder.LastIndexOf('\\')) > -1)
                                    {
                                        folder = folder.Substring(breakPos + 1);
                                    }
                                }

                            }

                            if (!String.IsNullOrWhiteSpace(path))
                            {
                                if (folder == chartFolder)
                                {
                                    folder = "";
                                }
                                ClassRncCatalogueData rencData = null;
                                if (File.Exists(chartPath))
                                {
                                    try
                                    {
                                        // An error reading one file is logged and flagged, and the
                                        // scan moves on to the next file.
                                        rencData = ClassRNC.GetCatalogueData(chartPath);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write(
                                            "Error1811",
                                            "FormRncCatalogue",
                                            String.Format(
                                                "{0}\r\n{1}\r\n{2}",
                                                chartPath, ex.Message, ex.StackTrace));
                                        errExists = true;
                                        continue;
                                    }
                                    if (rencData != null)
                                    {
                                        // Gathers every panel file of the same chart anywhere in
                                        // the tree, first as name_*.kap and, if there are none, as
                                        // name.kap. Their bounds are then merged into one box.
                                        string chartName = FormMarinePlotter.GetChartName(chartPath);
                                        string baseFilename = chartName + "_*.kap";
                                        string[] allFilenames = ClassRNC.GetFilesAnyCase(chartFolder, baseFilename, SearchOption.AllDirectories);
                                        if (allFilenames.Length == 0)
                                        {
                                            baseFilename = chartName + ".kap";
                                            allFilenames = ClassRNC.GetFilesAnyCase(chartFolder, baseFilename, SearchOption.AllDirectories);
                                        }
                                        if (allFilenames.Length > 0)
                                        {
                                            // Each edge starts at the opposite extreme, so the
                                            // first header sets every edge and later headers can
                                            // only widen the box. Panels N33 W-118 S32 E-117 and
                                            // N34 W-119 S33 E-118 give N34 W-119 S32 E-117. If no
                                            // header can be read, the extremes stay as they are.
                                            double latN = double.MinValue;
                                            double lonW = double.MaxValue; ;
                                            double latS = double.MaxValue;
                                            double lonE = double.MinValue;
                                            string chartTitle = "";
                                            uint chartScale = 0;
                                            foreach (string fileName in allFilenames)
                                            {
                                                Application.DoEvents();
                                                ClassRncData chartData = ClassRNC.GetHeaderData(fileName, 0, 0);
                                                if (chartData != null)
                                                {
                                                    // Each header overwrites the title and the scale, so
                                                    // the last readable file in the list supplies them.
                                                    chartTitle = chartData.title;
                                                    chartScale = chartData.scale;
                                                    if (latN < chartData.boundary.North)
                                                    {
                                                        latN = chartData.boundary.North;
                                                    }
                                                    if (lonW > chartData.boundary.West)
                                                    {
                                                        lonW = chartData.boundary.West;
                                                    };
                                                    if (latS > chartData.boundary.South)
                                                    {
                                                        latS = chartData.boundary.South;
                                                    };
                                                    if (lonE < chartData.boundary.East)
                                                    {
                                                        lonE = chartData.boundary.East;
                                                    }
                                                }
                                            }

                                            rencData.title = chartTitle;
                                            rencData.scale = chartScale;
                                            rencData.latN = latN;
                                            rencData.lonW = lonW;
                                            rencData.lonE = lonE;
                                            rencData.latS = latS;
                                            ClassRectangleLatLon rectangleLatLon = new ClassRectangleLatLon(latN, lonW, latS, lonE, "");
                                            // The area is rounded up to a whole number for the
                                            // uint column, so 12.1 becomes 13.
                                            uint area = (uint)Math.Ceiling(rectangleLatLon.GetArea());
                                            try
                                            {
                                                // The name passed is the bare file name. The
                                                // callback rejects names already added during this
                                                // scan, and any exception only skips this file.
                                                LoadCatalogueCallback(path, rencData.title,
                                                    rencData.scale,
                                                    area,
                                                    rencData.latN, rencData.lonW, rencData.latS, rencData.lonE,
                                                    chartPath, rencData.zipFile);
                                            }
                                            catch (Exception)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                // While the form is minimized the running count is not updated.
                                // The final count is set after the loop.
                                if (WindowState != FormWindowState.Minimized)
                                {
                                    SetLabelCharts(dataGridView.Rows.Count, chartFiles.Length);
                                }
                            }
                        }
                    }
                }
            }

            // A scan that could read the folder returns true, even if it was stopped or some files
            // logged errors.
            if (!accessFailed)
            {
                ShowWait(false);
                SetErrorTextLabel("");
                ShowStopLoading(false);
                SetLabelCharts(dataGridView.Rows.Count, 0);
                SetTitle();
                return true;
            }

            // Reached only after a failed folder access. It then also reports the per-file errors
            // logged before that failure.
            if (errExists)
            {
                MessageBox.Show(this,
                    "The method logged some errors.",
                    "Load RNC catalogue complete.");
            }
            ShowWait(false);
            SetErrorTextLabel("");
            ShowStopLoading(false);
            SetLabelCharts(dataGridView.Rows.Count, 0);
            SetTitle();
            return false;
        }
        private string GetCataloguePath()
        {
            // Example: chartFolder D:\Charts gives D:\Charts\RNC.catalogue. With no folder the
            // result is an empty string, which File.Exists treats as missing.
            if (String.IsNullOrWhiteSpace(chartFolder))
            {
                return "";
            }
            return chartFolder + @"\RNC.catalogue";
        }

        /// <summary>
        /// Check if the catalogue has been modified.
        /// </summary>
        private void ShouldSave()
        {
            if (modified
            && MessageBox.Show(this,
                "Do you want to save the RNC simple product catalogue?",
                "The RNC simple catalogue has changed") == DialogResult.Yes)
            {
                Catalogue_Save(null, null);
            }
            // The flag is cleared whatever the answer, so the same change is not prompted for
            // twice.
            modified = false;
        }

        private void LoadTable()
        {
            // Does nothing unless the catalogue reports that it is open, which leaves the current
            // rows in place.
            if (catalogue.IsOpened())
            {
                dataGridView.Hide();
                dataGridView.Rows.Clear();

                // Rows follow the order of Items.Keys. Names come from the stored chart path, and
                // rowFileNames is not filled here.
                foreach (String key in catalogue.Items.Keys)
                {
                    ClassCatalogueData data = catalogue.Items[key];
                    bool fileExists = File.Exists(data.ChartPath);

                    String name = ClassForms.formMarinePlotter.GetFileName(data.ChartPath);

                    dataGridView.Rows.Add(
                        new object[]{
                                    fileExists,
                                    name,
                                    data.ChartTitle,
                                    data.Scale,
                                    data.Area,
                                    data.LatN,
                                    data.LonW,
                                    data.LatS,
                                    data.LonE,
                                    data.ChartPath,
                                    data.ZipFile } );
                }
                SetLabelCharts(dataGridView.Rows.Count, 0);
                dataGridView.ClearSelection();
                dataGridView.Show();
            }
        }

        /// <summary>
        /// SetFirstDisplayedRowIndex() called from procedures to show the next row selection in the GUI.
        /// </summary>
        /// <param name="row"></param>
        delegate void SetFirstDisplayedRowIndexDelegate(DataGridViewRow row);
        private void SetFirstDisplayedRowIndex(DataGridViewRow row)
        {
            // Off the UI thread, BeginInvoke queues the call and returns at once, so the scroll
            // and the selection happen later, in the order they were posted. The other BeginInvoke
            // helpers below behave the same way.
            if (dataGridView.InvokeRequired)
            {
                SetFirstDisplayedRowIndexDelegate
                    FirstDisplayedDelegate =
                    new SetFirstDisplayedRowIndexDelegate(SetFirstDisplayedRowIndex);
                try
                {
                    BeginInvoke(FirstDisplayedDelegate, new object[] { row });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1812",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetFirstDisplayedRowIndex: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }

            this.dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            row.Selected = true;
        }
        /// <summary>
        /// SetTitle() called when catalogue has changed.
        /// </summary>
        delegate void SetTitleDelegate();
        private void SetTitle()
        {
            if (this.InvokeRequired)
            {
                SetTitleDelegate CatalogueHandler =
                        new SetTitleDelegate(SetTitle);
                try
                {
                    BeginInvoke(CatalogueHandler);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1813",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetTitle: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            if (String.IsNullOrWhiteSpace(chartFolder))
            {
                this.Text = "  RNC Chart Folder - [undefined]";
                return;
            }
            // Shows only the last folder segment, so D:\Charts\RNC gives RNC. With no backslash
            // the index is -1 and the whole text is used.
            int breakPos = chartFolder.LastIndexOf('\\');
            string tail = chartFolder.Substring(breakPos + 1);
            this.Text = "  RNC Chart Folder - " + tail;
        }

        delegate void DataGridViewRowClearDelegate();
        private void DataGridViewRowClear()
        {
            // This helper uses synchronous Invoke, so a caller off the UI thread continues only
            // after the rows and rowFileNames are empty.
            if (dataGridView.InvokeRequired)
            {
                DataGridViewRowClearDelegate
                    RowClearDelegate =
                    new DataGridViewRowClearDelegate(DataGridViewRowClear);
                try
                {
                    Invoke(RowClearDelegate);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1814",
                        "FormRncCatalogue",
                        String.Format(
                            ".DataGridViewRowClear: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }

            rowFileNames.Clear();
            dataGridView.Rows.Clear();
            dataGridView.Refresh();
        }

        delegate void DataGridViewRowSortAssendingDelegate(DataGridViewColumn column);
        private void DataGridViewRowSortAssending(DataGridViewColumn column)
        {
            if (dataGridView.InvokeRequired)
            {
                DataGridViewRowSortAssendingDelegate
                    RowSortAssendingDelegate =
                    new DataGridViewRowSortAssendingDelegate(DataGridViewRowSortAssending);
                try
                {
                    BeginInvoke(RowSortAssendingDelegate, new object[] { column });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1815",
                        "FormRncCatalogue",
                        String.Format(
                            ".DataGridViewRowSortAssending: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            // The sort goes through DataGridView_SortCompare, so the numeric columns sort by
            // value.
            dataGridView.Sort(column, ListSortDirection.Ascending);
        }

        delegate void SetLabelChartsDelegate(int count, int maxCount);
        private void SetLabelCharts(int count, int maxCount = 0)
        {
            if (labelCharts.InvokeRequired)
            {
                SetLabelChartsDelegate LabelDelegate =
                        new SetLabelChartsDelegate(SetLabelCharts);
                try
                {
                    BeginInvoke(LabelDelegate, new object[] { count, maxCount });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1816",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetLabelCharts: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            // A positive maximum shows progress, such as "Charts: 5 of 20". Zero shows the plain
            // count.
            if (maxCount > 0)
            {
                labelCharts.Text = String.Format("Charts: {0} of {1}", count, maxCount);
            }
            else
            {
                labelCharts.Text = String.Format("Charts: {0}", count);
            }
            labelCharts.Refresh();
        }


        delegate void SetToolStripLabelCataloguesDelegate(Color color);
        private void SetToolStripLabelCatalogues(Color color)
        {
            if (toolStrip.InvokeRequired)
            {
                SetToolStripLabelCataloguesDelegate Cataloguedelegate =
                        new SetToolStripLabelCataloguesDelegate(SetToolStripLabelCatalogues);
                try
                {
                    BeginInvoke(Cataloguedelegate, new object[] { color });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1817",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetToolStripLabelCatalogues: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            this.menuCatalogue.BackColor = color;
        }

        delegate void ShowStopLoadingDelegate(bool state);
        private void ShowStopLoading(bool state)
        {
            if (buttonStopLoading.InvokeRequired)
            {
                ShowStopLoadingDelegate
                    LoadingDelegate =
                        new ShowStopLoadingDelegate(ShowStopLoading);
                try
                {
                    BeginInvoke(LoadingDelegate, new object[] { state });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1818",
                        "FormRncCatalogue",
                        String.Format(
                            ".ShowStopLoading: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            // The button is shown only during loads, and pressing it takes effect when a loop next
            // polls bTerminate.
            buttonStopLoading.Visible = state;
        }

        delegate void ShowWaitDelegate(bool state);
        private void ShowWait(bool state)
        {
            if (labelWait.InvokeRequired)
            {
                ShowWaitDelegate
                    WaitDelegate =
                        new ShowWaitDelegate(ShowWait);
                try
                {
                    BeginInvoke(WaitDelegate, new object[] { state });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1819",
                        "FormRncCatalogue",
                        String.Format(
                            ".ShowWait: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            labelWait.Visible = state;
            // Refresh paints the label at once, because the loops that show it keep the UI thread
            // busy between DoEvents calls.
            labelWait.Refresh();
        }

        delegate void SetErrorTextLabelDelegate(string value);
        private void SetErrorTextLabel(string value)
        {
            if (labelStatus.InvokeRequired)
            {
                SetErrorTextLabelDelegate
                    ErrorDelegate =
                        new SetErrorTextLabelDelegate(SetErrorTextLabel);
                try
                {
                    BeginInvoke(ErrorDelegate, new object[] { value });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1820",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetErrorTextLabel: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }
            labelStatus.Text = value;

            // A blank message restores the normal background, and any text turns the status bar
            // pink.
            if (String.IsNullOrWhiteSpace(value))
            {
                labelStatus.BackColor = SystemColors.Control;
            }
            else
            {
                labelStatus.BackColor = Color.LightPink;
            }
        }
        public void SetCatalogue(ClassCatalogues catalogue)
        {
            // Replaces the catalogue without touching the grid. The rows stay as they are until
            // LoadTable or a scan runs.
            this.catalogue = catalogue;
        }

        /// <summary>
        /// Saving happens only when the folder could be read and the load was not stopped. Returns
        /// false only when an exception escapes the load or the save. The wait display is closed on
        /// both paths.
        /// </summary>
        public bool RemakeChartCatalogues(string chartFolder)
        {
            try
            {
                // Uses the parameter folder both for the scan and for the save path. The field
                // chartFolder, and so the title set by SetTitle, is left unchanged.
                if (LoadRncCatalogue(chartFolder) && !bTerminate)
                {
                    catalogue.FileSave(chartFolder + @"\RNC.catalogue");
                }
                // The main form's wait display is closed here because LoadRncCatalogue hides only
                // this form's own label.
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return true;
            }
            catch (Exception ex)
            {
                ClassErrors.Write(
                    "Error1821",
                    "FormRncCatalogue",
                    String.Format(
                        ".LoadRncCatalogue failed for:\r\n{0}\r\n{1}",
                        chartFolder, ex.Message));
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return false;
            }
        }
        public void ClearSelectedCharts()
        {
            // Deselects row by row and also empties pathnames, so any queued open list is dropped.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                row.Selected = false;
            }
            pathnames.Clear();
        }

        public string GetTitle(string name, bool blank = false)
        {
            // Matches the Chart column without regard to case, and the first matching row's title
            // wins. With no match, blank returns an empty string. Otherwise a placeholder is
            // returned, and an underscore in the name, as in ABC_1, adds the kap-file note.
            name = name.ToUpper();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                String markedName = (String)row.Cells["ColumnName"].Value;
                if (markedName.ToUpper() == name)
                {
                    return (String)row.Cells["ColumnTitle"].Value;
                }
            }
            if (blank)
            {
                return "";
            }
            if (name.Contains('_'))
            {
                return "<no catalogue data> kap-file";
            }
            return "<no catalogue data>";
        }
        public void GetChartScales()
        {
            Catalogue_GetChartScales(null, null);
        }

        public void ShowLoading(bool loading)
        {
            ShowWait(loading);
        }

        public void ShouldTerminate()
        {
            // Stops a running scan, scale or open loop at its next poll. The next run of those
            // loops resets the flag.
            this.bTerminate = true;
        }
        public ClassRectangleLatLon GetChartRectangle(double lat, double lon)
        {
            // Returns the first entry in Items.Keys order whose box contains the point, edges
            // included. For lat 33.5 and lon -118, a box N34 W-119 S33 E-117 matches. Overlapping
            // charts are not ranked by scale. Returns null when no entry contains the point.
            foreach (String key in catalogue.Items.Keys)
            {
                ClassCatalogueData data = catalogue.Items[key];
                if (lat > data.LatN) continue;
                if (lat < data.LatS) continue;
                if (lon < data.LonW) continue;
                if (lon > data.LonE) continue;
                return new ClassRectangleLatLon(data.LatN, data.LonW, data.LatS, data.LonE, "");
            }
            return null;
        }

        delegate void SetChartOpeningStatusDelegate(String pathname, String status);
        public void SetChartOpeningStatus(String pathname, String status)
        {
            try
            {   
                // A hidden form ignores status updates. If reading Visible fails, the method
                // carries on.
                if (!Visible) return;
            }
            catch (Exception)
            {
            }
            try
            {
                // CreateControl makes sure the form has a handle, so InvokeRequired below answers
                // correctly when the call comes from another thread.
                this.CreateControl();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2212", "FormRncCatalogue",
                    ".SetChartOpeningStatus: CreateControl failed ... " + ex.Message);
            }

            if (dataGridView.InvokeRequired)
            {
                SetChartOpeningStatusDelegate SetChartOpeningHandler =
                       new SetChartOpeningStatusDelegate(SetChartOpeningStatus);
                try
                {
                    // Synchronous, so the caller waits until the row colour has changed.
                    Invoke(SetChartOpeningHandler, new object[] { pathname, status });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write(
                        "Error1822",
                        "FormRncCatalogue",
                        String.Format(
                            ".SetChartOpeningStatus: Invoke failed ... {0}",
                            ex.Message));
                }
                return;
            }

            // There is nothing to colour when the grid is empty.
            if (!IsLoaded())
            {
                return;
            }

            // Paths are compared in lower case, so D:\A.KAP matches d:\a.kap.
            pathname = pathname.ToLower();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                String path = ((String)row.Cells["ColumnPath"].Value).ToLower();
                if (pathname == path)
                {
                    // Scrolls so the matched row is second from the top, keeping the row above it
                    // in view. Row 0 goes to the top, and row 7 makes row 6 the first row shown.
                    if (row.Index == 0)
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    }
                    else
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index - 1;
                    }


                    // An unknown status string leaves the colour unchanged. The row is still
                    // scrolled to, deselected and repainted.
                    switch (status)
                    {
                        case "opening":
                            row.DefaultCellStyle.BackColor = Color.Yellow;
                            break;
                        case "opened":
                            row.DefaultCellStyle.BackColor = Color.LimeGreen;
                            break;
                        case "closed":
                            row.DefaultCellStyle.BackColor = Color.White;
                            break;
                        case "failed":
                            row.DefaultCellStyle.BackColor = Color.Red;
                            break;
                    }
                    try
                    {
                        // Deselected so that the selection highlight does not cover the status
                        // colour.
                        row.Selected = false;
                    }
                    catch (Exception) { }
                    dataGridView.Refresh();
                    return;
                }
            }
        }
        delegate void EnableOpenButtonDelegate(bool value);
        private void EnableOpenButton(bool value)
        {
            if (toolStrip.InvokeRequired)
            {
                EnableOpenButtonDelegate
                    buttonDelegate =
                        new EnableOpenButtonDelegate(EnableOpenButton);
                BeginInvoke(buttonDelegate, new object[] { value });
                return;
            }
            buttonOpen.Enabled = value;
        }

        public void SelectChart(String path)
        {
            // A repeat call with the same path does nothing, even if the grid has changed since.
            if (path == currentChartPath)
            {
                return;
            }
            currentChartPath = path;
            // A blank path clears the selection and disables Open.
            if (String.IsNullOrWhiteSpace(path))
            {
                ClearSelectedCharts();
                EnableOpenButton(false);
                return;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Exact, case-sensitive path match. If no row matches, the selection and the Open
                // button stay as they were.
                if (path.CompareTo((String)row.Cells["ColumnPath"].Value) == 0)
                {
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    row.Cells[0].Selected = true;
                    EnableOpenButton(false);
                    return;
                }
            }
        }
        public bool IsLoaded()
        {
            // True only when the grid has rows. It says nothing about whether any chart file is
            // loaded.
            return dataGridView.Rows.Count > 0;
        }
        private void TextBox_SelectChanged(object sender, EventArgs e)
        {
            // Select is enabled only for non-blank text, which matches the blank check in
            // Button_ChartSelect.
            String text = textBoxSelect.Text.Trim();
            buttonSelect.Enabled = (!String.IsNullOrWhiteSpace(text));
        }

        /// <summary>
        /// Button procedures
        /// </summary>
        private void Button_SelectFolder(object sender, EventArgs e)
        {
            // The grid, counts, status and catalogue are reset before the dialog opens, so
            // cancelling still leaves an empty table and an undefined folder.
            this.Refresh();
            SetLabelCharts(0, 0);
            SetErrorTextLabel("");
            dataGridView.Rows.Clear();
            catalogue = new ClassCatalogues(ChartType.RNC);
            chartFolder = ClassRegistry.GetRncRootFolder();
            folderBrowserDialog.Description = "RNC chart and catalogue folder . . .";
            folderBrowserDialog.SelectedPath = chartFolder;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {

                // The registry root is updated before anything is read, so Catalogue_Open later
                // reopens this folder.
                ClassRegistry.SetRncRootFolder(folderBrowserDialog.SelectedPath);
                chartFolder = folderBrowserDialog.SelectedPath;
                cataloguePath = GetCataloguePath();
                // Only an existing RNC.catalogue is loaded. A folder without one stays empty until
                // Create scans it.
                if (File.Exists(cataloguePath))
                {
                    try
                    {
                        if (catalogue.FileOpen(cataloguePath))
                        {
                            LoadTable();
                        }
                    }
                    catch (Exception ex)
                    {
                        chartFolder = cataloguePath = "";
                        MessageBox.Show(this, ex.Message,
                            "Could not open the RNC chart catalogue");
                    }
                }
            }
            else
            {
                chartFolder = cataloguePath = "";
            }
            SetTitle();
        }
        private void Button_ChartOpen(object sender, EventArgs e)
        {
            this.Refresh();
            labelWait.Show();
            pathnames.Clear();
            bTerminate = false;
            buttonOpen.Enabled = false;
            textBoxSelect.BackColor = Color.White;

            int iSelected = 0;
            // nSelected is the total row count, not the number of selected rows, so the progress
            // maximum and the count shown use all rows. With 3 selected out of 40 rows, the label
            // first shows "Charts: 1 of 40".
            int nSelected = dataGridView.Rows.Count;
            if (nSelected == 0)
            {
                dataGridView.Cursor = Cursors.Default;
                MessageBox.Show(this,
                    "No charts selected.",
                    "Could not open the charts");
                return;
            }

            ClassForms.formMarinePlotter.ProgressBarSetMaximum(nSelected);
            // The loop stops when Stop is pressed or when ChartOpen returns false. New rows are
            // skipped but still counted in iSelected.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                iSelected++;
                if (bTerminate)
                {
                    break;
                }
                if (row.IsNewRow)
                {
                    continue;
                }

                SetLabelCharts(iSelected, nSelected);
                String name = (String)row.Cells["ColumnName"].Value;
                ClassForms.formMarinePlotter.ShowWait(true, String.Format("Selecting RNC {0} of {1}: {2}", iSelected, nSelected, name), true, true);
                if (!ChartOpen(row, iSelected, nSelected))
                {
                    break;
                }

            }
            // Whatever was collected before a stop is still opened.
            if (pathnames.Count > 0)
            {
                UseWaitCursor = true;
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
            else
            {
                UseWaitCursor = false;
                dataGridView.Cursor = Cursors.Default;
                MessageBox.Show(this,
                    "No selected charts available.",
                     "Could not open the charts");
            }
        }
        private void Button_ChartSelect(object sender, EventArgs e)
        {
            textBoxSelect.BackColor = Color.White;
            // Both sides are lower-cased, so the match ignores case: "san diego" finds a title
            // containing SAN DIEGO.
            String text = textBoxSelect.Text.Trim().ToLower();

            if (String.IsNullOrWhiteSpace(text))
            {
                return;
            }
            // Only one match is selected at a time.
            ClearSelectedCharts();

            // The search starts one row past the last match and runs to the end without wrapping.
            // With 10 rows and selectIndex 8, one click checks only row 9. If that fails, the box
            // turns pink and selectIndex is left at 10, so the next click wraps to 0 and searches
            // from the top. From the initial value 0, the first click starts at row 1.
            if (++selectIndex >= dataGridView.Rows.Count)
            {
                selectIndex = 0;
            }
            for (; selectIndex < dataGridView.Rows.Count; selectIndex++)
            {
                DataGridViewRow row = dataGridView.Rows[selectIndex];
                if (row.IsNewRow)
                {
                    continue;
                }
                if (((String)row.Cells["ColumnTitle"].Value).ToLower().Contains(text))
                {
                    row.Selected = true;
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
            }
            // Pink means no match between the starting row and the last row.
            textBoxSelect.BackColor = Color.LightPink;
        }
        private void Button_Stop(object sender, EventArgs e)
        {
            bTerminate = true;
        }

        /// <summary>
        /// Procedure to handle selected charts context menu
        /// </summary>
        private void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both menu items depend only on whether any row is selected.
            bool state = dataGridView.SelectedRows.Count > 0;
            menuUnselect.Enabled = state;
            menuCloseChart.Enabled = state;
        }
        private void Menu_CloseChart(object sender, EventArgs e)
        {
            bool anyUnloaded = false;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                String path = (String)row.Cells["ColumnPath"].Value;
                // A loaded chart is closed and deselected. A row whose chart is not loaded only
                // has its status colour reset to white.
                if (ClassRNC.IsLoaded(path))
                {
                    ClassForms.formMarinePlotter.FileClose(path, true);
                    row.Selected = false;
                    anyUnloaded = true;
                }
                else
                {
                    row.DefaultCellStyle.BackColor = Color.White;
                }
            }
            // The main form is redrawn once after all the closes, not once per chart.
            if (anyUnloaded)
            {
                ClassForms.formMarinePlotter.ShouldRedraw();
            }
        }
        private void Menu_Unselect(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
        }

        /// <summary>
        /// Procedures to manage help and user settings
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
        private void LoadFormSettings()
        {
            // Reload reads the stored values, so an upgrade or a save by another instance is
            // reflected.
            formSettings.Reload();

            Size size = formSettings.FormSize;
            // ClassForms.GetValidFormLocation checks the stored location together with the size,
            // which it receives by ref. The returned location and the possibly adjusted size are
            // then applied.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;

            textBoxSelect.Text = formSettings.SelectedTitle;
            // This folder can be replaced later when Catalogue_Open switches to the registry root.
            chartFolder = formSettings.ChartFolder;
            cataloguePath = formSettings.ChartFile;
        }
        private void SaveFormSettings()
        {
            // Client instances never write settings, and only the host saves them.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            // Restoring the Normal state first makes Location and Size the restored bounds, not
            // those of a minimized or maximized window.
            WindowState = FormWindowState.Normal;
            // ShouldSave runs before the settings are written.
            ShouldSave();

            formSettings.SelectedTitle = textBoxSelect.Text;
            formSettings.ChartFolder = chartFolder;
            formSettings.ChartFile = cataloguePath;

            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }
        private void Form_Load(object sender, EventArgs e)
        {
            ;
        }
        private void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, and its handler hides the form instead of closing it.
            Close();
        }
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            formSettings.SelectedTitle = textBoxSelect.Text;
            // Empties the grid and drops the catalogue so the hidden form holds no chart rows.
            // Form_VisibleChanged reloads them from the file on the next show.
            dataGridView.Rows.Clear();
            ClassHelp.Close(this, "");
            SaveFormSettings();
            pathnames.Clear();
            catalogue = null;
            // Every close is cancelled and the form is hidden, so this one instance is reused and
            // never disposed by this handler.
            e.Cancel = true;
            GC.Collect();
            this.Hide();
            // Owner is the main plotter form set in the constructor.
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        public void FormFinalClose()
        {
            // Stops any running loop first. Close then runs Form_Closing, which saves the settings
            // a second time and hides the form.
            bTerminate = true;
            SaveFormSettings();
            Close();
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Each time the form becomes visible, the catalogue is read again from the
                // RNC.catalogue in the registry root. Failures are logged rather than shown.
                if (this.Visible)
                {
                    Catalogue_Open(sender, e);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2190", "FormRncCatalogue", ".Form_VisibleChanged: " + ex.Message);
            }
        }
    }
}
