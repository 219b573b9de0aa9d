/*
 * Lists geo-referenced IMG chart images as rows of a grid, each with its bounds, scale, area and
 * paths, and keeps a parallel catalogue object that can be saved to or read from IMG.catalogue in
 * the chosen chart folder. Rows come from one of two sources. A folder scan reads every .hdr
 * header through ClassIMG and passes it to LoadCatalogueCallback, which moves itself onto the UI
 * thread when needed. Otherwise LoadTable copies a saved catalogue into the grid. Selecting rows
 * draws their rectangles on the main plotter window. Opening rows collects existing header paths
 * into the shared pathnames list and hands it to the main window. Closing only hides the window
 * after saving its settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;

namespace MarinePlotter
{
    public class FormImgCatalogue : Form
    {
        public FormImgCatalogue()
        {
            InitializeComponent();

            // The main plotter form becomes the owner, so this window stays above it, and
            // Form_Closing can reactivate it after hiding.
            Owner = ClassForms.formMarinePlotter;

            // Restores size, location, search text, chart folder and catalogue path before the
            // window is first shown.
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host instance migrates stored settings from an earlier settings version and
        /// saves them. Every instance then reloads, so the form picks up the upgraded values.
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
        /// Adds one chart to both the catalogue and the grid. A name is rejected in any of these
        /// cases: it is already in rowFileNames; it is not an image header; it already appears in a
        /// grid row; or catalogue.Add refuses it. The catalogue must be non-null before the first
        /// call, so callers create it first.
        /// </summary>
        public void LoadCatalogueCallback(string name, string title, uint scale, uint area,
            double latN, double lonW, double latS, double lonE, string chartPath, string zipFile)
        {
            // may be called from a separate thread

            if (dataGridView.InvokeRequired)
            {
                // BeginInvoke re-enters this same method on the UI thread without waiting. The
                // return below keeps the worker thread from touching the grid.
                LoadCatalogueCallbackDelegate callback = LoadCatalogueCallback;
                try
                {
                    BeginInvoke(callback, new Object[] { name, title, scale, area, latN, lonW, latS, lonE, chartPath, zipFile});
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1406", "FormImgCatalogue", $".LoadCatalogueCallback: Invoke failed ... {e.Message}");
                }
                return;
            }
            // Lets pending messages run during a long scan, so the grid repaints and a Stop click
            // can set bTerminate.
            Application.DoEvents();
            // rowFileNames is a fast duplicate check by name. It is filled only here and emptied
            // only by DataGridViewRowClear.
            if (rowFileNames.Contains(name))
                return;
            // Matching uses Contains on the lower-cased name, not the ending. "Bay.PNG.hdr" passes
            // as "bay.png.hdr", while "bay.tif.hdr" is rejected because ".tif" does not contain
            // ".tiff".
            string n = name.ToLower();
            if (!(n.Contains(@".bmp") ||    // only accept IMG image files
                  n.Contains(@".gif") ||
                  n.Contains(@".jpg") ||
                  n.Contains(@".jpeg") ||
                  n.Contains(@".png") ||
                  n.Contains(@".tiff")))
                return;
            // Reading Handle makes the grid create its window before rows are added. The catch
            // rethrows, so a failure reaches the caller; LoadImgCatalogue stops its loop on it.
            IntPtr p;
            try
            {
                p = dataGridView.Handle;    // force the control to create
            }
            catch (Exception)
            {
                throw;
            }
            // The X column tells whether the image file exists, so it is tested on the path
            // without ".hdr"; the row and the catalogue keep the header path, which the loaded
            // charts are known by.
            bool fileExists = File.Exists(chartPath.Replace(@".hdr", ""));
            // Rows added by LoadTable are not recorded in rowFileNames, so this scan of the grid
            // catches duplicates of those names too.
            foreach (DataGridViewRow row in dataGridView.Rows)             // make sure there are no duplicates
                if (name == (string)row.Cells["ColumnName"].Value)
                    return;
            // For an image that crosses 180 degrees, east minus west exceeds 180. Example: lonW
            // -179.5 and lonE 179.5 give 359. The west edge then becomes 179.5 and the east edge
            // 180. The adjusted values go into both the catalogue and the grid row. A scale of 0
            // skips this test.
            double difLon = lonE - lonW;
            if (scale != 0 && difLon > 180)     // image crosses 180 deg
            {
                lonW = lonE;
                lonE = 180.0;
            }

            int iRow = -1;  
            ClassRectangleLatLon rectangle = new ClassRectangleLatLon(latN, lonW, latS, lonE);
            // When the catalogue already holds this item, no row is added and the name is not
            // recorded.
            if (!catalogue.Add( new ClassCatalogueData(rectangle, scale, area, title, chartPath, zipFile))) // adds a new item to the catalogue if it does not already exist
                return;
            try
            {
                // The value order must match the column order, ColumnX through ColumnZipFile.
                // Scale and area stay uint and the coordinates stay double, which SortCompare and
                // GetRectangle cast back.
                iRow = dataGridView.Rows.Add(new Object[] { fileExists, name, title, 
                    scale, area, latN, lonW, latS, lonE, chartPath, zipFile });     // add a new row to the datagridview
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1407", "FormImgCatalogue", $".LoadCatalogueCallback[2] ... {e}");
                return;
            }

            // The grid scrolls to the newest row only while the window is shown.
            if (Visible) dataGridView.FirstDisplayedScrollingRowIndex = iRow;
            SetLabelCharts(dataGridView.Rows.Count);
            // The name is recorded only after the row was added, so a failed add does not block
            // the same name later.
            rowFileNames.Add(name);
        }

        /// <summary>
        /// Hides the busy label that SortCompare shows once the whole sort has finished.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            labelWait.Hide();
            Application.DoEvents();
        }

        /// <summary>
        /// Supplies numeric ordering where text ordering would be wrong. Scale and area go through
        /// uint, so 900 sorts before 12000 instead of after it. The four coordinates are cast
        /// directly to double. When a conversion throws, Handled stays false and the grid falls
        /// back to its own comparison. Name and Title use string.CompareTo. Other columns are not
        /// handled here and use the grid's default.
        /// </summary>
        private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            // Runs for every compared pair. The label and DoEvents therefore repeat many times
            // during one sort.
            labelWait.Show();
            Application.DoEvents();

            if (e.Column.Index == ColumnScale.Index ||
                e.Column.Index == ColumnArea.Index)
            {
                uint v1;
                uint v2;
                try
                {
                    // Going through ToString accepts any cell type whose text parses as a uint.
                    v1 = Convert.ToUInt32(e.CellValue1.ToString());
                    v2 = Convert.ToUInt32(e.CellValue2.ToString());
                }
                catch (Exception ee)
                {
                    ClassErrors.Write("Error1408", "FormMcgCatalogue", $".Sort error: Column Scale {ee}");
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (v1 < v2)
                    e.SortResult = -1;
                else if (v1 > v2)
                    e.SortResult = 1;
                else e.SortResult = 0;
                return;
            }
            if (e.Column.Index == ColumnLatN.Index ||
                e.Column.Index == ColumnLonW.Index ||
                e.Column.Index == ColumnLatS.Index ||
                e.Column.Index == ColumnLonE.Index)
            {
                double v1;
                double v2;
                try
                {
                    // A direct unboxing cast, so it works only when the cell holds a boxed double
                    // as added by LoadCatalogueCallback or LoadTable.
                    v1 = (double)e.CellValue1;
                    v2 = (double)e.CellValue2;
                }
                catch(Exception ee)
                {
                    ClassErrors.Write("Error1409", "FormMcgCatalogue", $".Sort error: {e.Column.Name} ... {ee.Message}");
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (v1 < v2) e.SortResult = -1;
                else if (v1 > v2) e.SortResult = 1;
                else e.SortResult = 0;
                return;
            }
            if (e.Column.Index == ColumnName.Index ||
                e.Column.Index == ColumnTitle.Index)
            {
                string s1 = (string)e.CellValue1;
                string s2 = (string)e.CellValue2;
                e.SortResult = s1.CompareTo(s2);
                e.Handled = true;
                return;
            }
       }

        /// <summary>
        /// Opens just the double-clicked row. Passing 1 of 1 to ChartOpen means a missing file
        /// shows a message and ends the attempt instead of asking to continue.
        /// </summary>
        private void DataGridView_CellDoubleClicked(object sender, DataGridViewCellEventArgs e)
        {
            buttonOpen.Enabled = false;
            textBoxSelect.BackColor = Color.White;
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            // pathnames is shared with ChartOpen, so it is emptied first, and only this row's path
            // can be handed on.
            pathnames.Clear();
 
            if (!ChartOpen(row, 1, 1))
                return;

            if (pathnames.Count > 0)
            {
                UseWaitCursor = true;
                // The main window receives the shared pathnames list to open the charts on its own
                // thread.
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
            else
                MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.ColumnIndex == ColumnTitle.Index)
                return;
        }

        /// <summary>
        /// Draws only the clicked row's rectangle. busyDrawing keeps this from overlapping a draw
        /// already started by the selection handler.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            List<ClassRectangleLatLon> newRects = new List<ClassRectangleLatLon>();

            ClassRectangleLatLon rect = GetRectangle(dataGridView.Rows[e.RowIndex]);
            if (ClassRectangles.IsValidRectangle(rect, "ChkPnt43 IMG"))
                newRects.Add(rect);

            if(newRects.Count > 0)
                if(!busyDrawing)
                {
                    busyDrawing = true;
                    ClassForms.formMarinePlotter.DrawChartRectangles(newRects);
                    busyDrawing = false;
                }
        }

        /// <summary>
        /// Rebuilds the rectangle list from every selected row and redraws them. With no valid
        /// rectangles, it asks the main window for a fresh overlay instead. The Open button is
        /// enabled here even when nothing is selected.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {

            // The flag is set before drawing and cleared after, so selection changes raised during
            // a draw are ignored instead of nesting.
            if (busyDrawing) return;
            busyDrawing = true;
            buttonOpen.Enabled = true;

            List<ClassRectangleLatLon> newRects = new List<ClassRectangleLatLon>();

            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ClassRectangleLatLon rect = GetRectangle(row);
                if (rect != null && ClassRectangles.IsValidRectangle(rect, "ChkPnt44 IMG"))
                    newRects.Add(rect);
            }
            // The label counts valid rectangles, so a selected row without coordinates is not
            // counted.
            labelSelected.Text = $"selected {newRects.Count}";


            if (newRects.Count == 0)
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            else
                ClassForms.formMarinePlotter.DrawChartRectangles(newRects);

            busyDrawing = false;
        }
        /// <summary>
        /// Builds a rectangle from a row's four coordinate cells, or returns null for a missing
        /// row, the new-row placeholder, or a row whose values are not set yet. The casts require
        /// boxed doubles in the cells.
        /// </summary>
        private ClassRectangleLatLon GetRectangle(DataGridViewRow row)
        {
            // Mono adds a row, and selects it, before it sets the row's values.
            if (row == null || row.IsNewRow || row.Cells["ColumnLatN"].Value == null)
                return null;
            double latN = (double)row.Cells["ColumnLatN"].Value;
            double lonW = (double)row.Cells["ColumnLonW"].Value;
            double latS = (double)row.Cells["ColumnLatS"].Value;
            double lonE = (double)row.Cells["ColumnLonE"].Value;

            return new ClassRectangleLatLon(latN, lonW, latS, lonE);

        }
        /// <summary>
        /// Sets menu item states each time the Catalogue menu opens. Save needs a catalogue with
        /// items and unsaved changes. Open and Delete need IMG.catalogue to exist in the current
        /// chart folder; with no folder the path is "" and File.Exists returns false.
        /// </summary>
        private void Catalogue_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                menuCatalogueSave.Enabled = catalogue != null && catalogue.Items.Count > 0 && catalogue.Modified;
                menuClearSelection.Enabled = dataGridView.SelectedRows.Count > 0;
                menuCatalogueDelete.Enabled = File.Exists(GetCataloguePath());
                menuCatalogueOpen.Enabled = File.Exists(GetCataloguePath());
            }
            catch (Exception ee)
            {
                ClassErrors.Write("Error1410", "FormImgCatalogue", $".Catalogue.DropDownOpening {ee.Message}\r\n{ee.StackTrace}");
            }
        }

        /// <summary>
        /// Rebuilds the catalogue by scanning the IMG root folder from the registry. When the scan
        /// found files and was not stopped, it offers to save the result.
        /// </summary>
        private void Catalogue_Create(object sender, EventArgs e)
        {
            chartFolder = ClassRegistry.GetImgRootFolder();
            if (string.IsNullOrWhiteSpace(chartFolder))
            {
                MessageBox.Show(this, "The IMG chart catalogue folder is undefined.", "Could not initialize the IMG catalogue");
                return;
            }
            if (!Directory.Exists(chartFolder))
            {
                MessageBox.Show(this, $"Could not find IMG chart catalogue folder\r\n{chartFolder}", 
                    "Could not initialize the IMG catalogue");
                return;
            }

            labelWait.Show();
            bTerminate = false;
            // The grid is shown again only after ClearSelection, so the scan's last added row does
            // not end up selected and drawn.
            dataGridView.Hide();     // to prevent sorting and selection changed events
            dataGridView.Rows.Clear();
            catalogue = new ClassCatalogues(ChartType.IMG);

            ClassForms.formMarinePlotter.ShowWait(true, "Loading the IMG Catalogue ... please wait", true, true);
            // True when the folder was enumerated and held at least one header, even if some or
            // all rows were rejected.
            bool saveCatalogue = LoadImgCatalogue(chartFolder);
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

            dataGridView.ClearSelection();
            dataGridView.Show();
            labelWait.Hide();
            if (saveCatalogue)
            {
                // bTerminate is checked so the save question is skipped after the user pressed
                // Stop.
                if (!bTerminate && MessageBox.Show(this, "Do you want to save the changes?", "The IMG catalogue data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    Catalogue_Save(sender, e);
            }
        }
        /// <summary>
        /// Loads the saved catalogue into the grid. It runs from the menu and each time the window
        /// becomes visible. The first existence check uses the current chartFolder. After that,
        /// chartFolder is replaced by the registry value and the path is computed again, so the
        /// file opened follows the registry folder.
        /// </summary>
        private void Catalogue_Open(object sender, EventArgs e)
        {
            if (!File.Exists(GetCataloguePath()))
                return;
            ClassForms.formMarinePlotter.ShowWait(true, "Opening the IMG catalogue . . . please wait", false, false);
            chartFolder = ClassRegistry.GetImgRootFolder();
            cataloguePath = GetCataloguePath();
            if (File.Exists(cataloguePath))
                try
                {
                    labelWait.Show();
                    ShowStopLoading(true);
                    dataGridView.Rows.Clear();

                    catalogue = new ClassCatalogues(ChartType.IMG);

                    // A catalogue read from its file matches that file, so Modified is reset and
                    // Save stays disabled until something changes.
                    if (catalogue.FileOpen(cataloguePath))
                    {
                        catalogue.Modified = false;
                        LoadTable();
                    }
                }
                catch (Exception ee)
                {
                    // Blanking both paths makes the title show [undefined] and disables Open and
                    // Delete in the menu.
                    chartFolder = cataloguePath = "";
                    MessageBox.Show(this, ee.Message, "Could not open the IMG chart catalogue");
                }
            else
            {
                MessageBox.Show(this, "Could not find the file:\r\n\r\n'" + cataloguePath + "'", "Could not open the catalogue");
            }
            // These steps run on success, on failure and on a missing file alike, so the wait
            // indicators are always cleared.
            ShowStopLoading(false);
            labelWait.Hide();
            SetTitle();
            Show();
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            Activate();
        }
        /// <summary>
        /// Writes the current catalogue to IMG.catalogue in chartFolder. The catalogue object must
        /// be non-null here.
        /// </summary>
        private void Catalogue_Save(object sender, EventArgs e)
        {
            Refresh();
            string s = GetCataloguePath();
            if (string.IsNullOrWhiteSpace(s))
            {
                MessageBox.Show(this, "The IMG chart folder is undefined.", "Could not save the Image catalogue");
                return;
            }
            catalogue.FileSave(s);
        }
        /// <summary>
        /// Deletes IMG.catalogue after confirmation. Answering No returns before anything changes.
        /// Otherwise the grid and chart count are cleared whether or not a file existed or was
        /// removed. The catalogue object is left as it is.
        /// </summary>
        private void Catalogue_Delete(object sender, EventArgs e)
        {
            string s = GetCataloguePath();
            if (string.IsNullOrWhiteSpace(s))
            {
                MessageBox.Show(this, "The IMG chart folder is not defined.", "Could not delete the catalogue");
                return;
            }
            if (File.Exists(s))
            {
                if (MessageBox.Show(this, s + "\r\n\r\nDo you really want to delete the catalogue?", "Verify: Delete the MCG catalogue", MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning) == DialogResult.No)
                    return;
                try
                {
                    File.Delete(s);
                }
                catch (Exception ee)
                {
                    MessageBox.Show(this, ee.Message, "Could not delete the catalogue");
                }
            }
            dataGridView.Rows.Clear();
            SetLabelCharts(0);
        }
        /// <summary>
        /// Wired to a click on the Catalogue drop-down itself. It deselects all rows and has the
        /// main window redraw its overlay without the rectangles.
        /// </summary>
        private void Catalogue_ClearSelection(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }
        /// <summary>
        /// IMG images carry no scale to read, so this only informs the user. The public
        /// GetChartScales calls it with null arguments.
        /// </summary>
        private void Catalogue_GetChartScales(object sender, EventArgs e)
        {
            MessageBox.Show(this, "Chart scale not available in geo-referenced images.", "Could not get the chart scale.");
            return;
        }
        /// <summary>
        /// Prepares one row for opening. It returns false when the caller should stop the batch and
        /// true to go on. True covers three cases: a chart already loaded, a missing file the user
        /// chose to skip, and a path queued into pathnames. A missing file on the last or only
        /// chart (iChart &gt;= nCharts) shows a message and returns false. Example: iChart 3 of 5
        /// asks whether to continue; 5 of 5 stops.
        /// </summary>
        private bool ChartOpen(DataGridViewRow row, int iChart, int nCharts)   //  opens the current row chart
        {
            if (row.IsNewRow)
                return true;
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            dataGridView.Refresh();
            // Deselecting fires SelectionChanged, which redraws only the rows still selected.
            row.Selected = false;
            string name = (string)row.Cells["ColumnName"].Value;
            string pathname = (string)row.Cells["ColumnPath"].Value;

            // set the display row color
            UpdateRow(row);
            // The test uses ColumnPath, the header path the loaded charts are known by.
            if(ClassIMG.IsLoaded(pathname))
                return true;                    // ignore selected charts already open
            // Unlike the X column, existence is tested on the header path itself.
            if (!File.Exists(pathname))
            {
                if(nCharts <= iChart)
                {
                    MessageBox.Show(this, pathname, "Chart not found");
                    return false;
                }
                if(MessageBox.Show(this, $"{pathname}\r\n\r\n" + 
                        $"Chart {iChart} of {nCharts} selected charts.\r\n\r\nDo you want to continue opening charts?",
                    "Chart not found", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)==DialogResult.No)
                    return false;
                else
                    return true;    // skip any non-existent charts
            }
            // The last queued chart is remembered in the settings, and the settings are saved
            // later by SaveFormSettings.
            formSettings.SelectedChartPath = pathname;
            formSettings.SelectedChart = name;
            pathnames.Add(pathname);        // add the selected chart to the list

            return true;
        }


        /// <summary>
        /// Scans chartFolder and its subfolders for .hdr files and turns each readable one into a
        /// catalogue item and grid row through LoadCatalogueCallback. It returns false only when
        /// enumeration threw or found no headers. A scan stopped with Stop still returns true. A
        /// new catalogue object replaces the old one at the start.
        /// </summary>
        private bool LoadImgCatalogue(string chartFolder)
        {
            SetTitle();
            ShowWait(true);
            bTerminate = false;
            ShowStopLoading(true);
            // Clears the grid and rowFileNames together, so the duplicate check starts empty for
            // this scan.
            DataGridViewRowClear();
            catalogue = new ClassCatalogues(ChartType.IMG);

            string[] filesAll = null;
            bool done = false;
            string filename;
            int n;
            try
            {
                // Enumeration is recursive. A missing or unreadable folder throws here and is
                // logged rather than shown.
                filesAll = Directory.GetFiles(chartFolder, "*.hdr", SearchOption.AllDirectories);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1411", "FormImgCatalogue", $".LoadImgCatalogue: {chartFolder}\r\n{e}");
                done = true;
            }
            if (!done && filesAll.Length == 0)
            {
                MessageBox.Show(this, "Could not find any IMG hdr-files in the folder:\r\n\r\n'" + chartFolder + "'", "Could not load the IMG catalogue");
                done = true;
            }
            else if (!done)
            {
                n = 0;
                ShowWait(true);
                Application.DoEvents();
                ClassForms.formMarinePlotter.ProgressBarSetMaximum(filesAll.Length);
                foreach (string chartPath in filesAll)
                {
                    // This relative path only feeds the progress text. The name put in the grid
                    // comes from GetFileName below.
                    filename = chartPath.Replace(chartFolder, "");
                    ClassForms.formMarinePlotter.ProgressBarIncrement();
                    ClassForms.formMarinePlotter.ShowWait(true, $"Remaking IMG catalogue from {++n} of {filesAll.Length}: {filename}" , true, true);
                    Application.DoEvents();
                    // Checked after DoEvents, so a Stop click made during this step ends the scan
                    // before the next header is read.
                    if (bTerminate)
                        break;
                    ClassImgCatalogueData cd = ClassIMG.GetCatalogueData(chartPath);
                    filename = ClassForms.formMarinePlotter.GetFileName(chartPath);
                    if(!string.IsNullOrWhiteSpace(filename))
                    {
                        if (cd != null)
                        {
                            // An image without a scale takes its area as scale, so it can still
                            // sort and reach the 180-degree test. Example: scale 0 and area 25
                            // give scale 25. Only when both are 0 is the test skipped.
                            if(cd.scale == 0)
                            {
                                cd.scale = cd.area;
                            }
                            try
                            {
                                // Called directly, so on the UI thread it runs at once. An
                                // exception from it, such as a failed handle creation, ends the
                                // whole scan.
                                LoadCatalogueCallback(filename, cd.title, cd.scale, cd.area,
                                    cd.latN, cd.lonW, cd.latS, cd.lonE, cd.chartPath, cd.zipFile);
                            }
                            catch (Exception)
                            {
                                break;
                            }
                        }
                        // Shows rows against headers found. Rejected files make the first number
                        // lag: 12 rows from 40 headers reads "Charts: 12 of 40".
                        SetLabelCharts(dataGridView.Rows.Count, filesAll.Length);
                    }
                }
            }

            SetLabelCharts(dataGridView.Rows.Count);
            ShowStopLoading(false);
            ShowWait(false);
            SetTitle();

            return !done;
        }

        /// <summary>
        /// Returns "" when no folder is set; callers either test for blank or pass it to
        /// File.Exists, which returns false for "".
        /// </summary>
        private string GetCataloguePath()
        {
            if (string.IsNullOrWhiteSpace(chartFolder))
                return "";
            else
                return chartFolder + @"\IMG.catalogue" ;
        }

        /// <summary>
        /// Root folder whose IMG.catalogue is read and written. It is restored from settings and
        /// changed by the folder dialog and Catalogue_Open.
        /// </summary>
        private string chartFolder = "";
        /// <summary>
        /// Last catalogue file path, stored in the settings as ChartFile.
        /// </summary>
        private string cataloguePath = "";
        /// <summary>
        /// Last path given to SelectChart, so a repeated call with the same path does nothing.
        /// </summary>
        private string currentChartPath = "";

        /// <summary>
        /// Asks about saving only when the modified flag is set, then clears the flag whatever the
        /// answer, so the question comes once.
        /// </summary>
        private void ShouldSave()
        {
            if (modified)
            {
                if (MessageBox.Show(this, "Do you want to save the Image simple product catalogue?", "The Image simple catalogue has changed") == DialogResult.Yes)
                    Catalogue_Save(null, null);
                modified = false;
            }
        }
        /// <summary>
        /// Refills the grid from the catalogue's items instead of scanning files. Rows added here
        /// are not recorded in rowFileNames. Their coordinates come straight from the stored items,
        /// and each row is coloured by whether its chart is loaded.
        /// </summary>
        private void LoadTable()
        {
            if (!catalogue.IsOpened())
                return;
            // While hidden, adding rows raises no sort or selection handling that would draw
            // rectangles.
            dataGridView.Hide();     // to prevent sorting and selection changed events
            dataGridView.Rows.Clear();
            foreach (string key in catalogue.Items.Keys)
            {
                ClassCatalogueData cd = catalogue.Items[key];
                // As in LoadCatalogueCallback, the X column tests the image file, which is the
                // header path without ".hdr".
                bool fileExists = File.Exists(cd.ChartPath.Replace(@".hdr", ""));
                string name = ClassForms.formMarinePlotter.GetFileName(cd.ChartPath);
                int i = dataGridView.Rows.Add(new Object[] { fileExists, name, cd.ChartTitle, cd.Scale, cd.Area, cd.LatN, cd.LonW, cd.LatS, cd.LonE, cd.ChartPath, cd.ZipFile });
                DataGridViewRow row = dataGridView.Rows[i];
                UpdateRow(row);
            }
            SetLabelCharts(dataGridView.Rows.Count);
            dataGridView.ClearSelection();
            dataGridView.Show();
        }

        /// <summary>
        /// Colours a row green when its chart is loaded and with the palette's CHWHT colour
        /// otherwise. The Close menu item follows the last row updated; Menu_Opening sets it again
        /// before the menu shows.
        /// </summary>
        private void UpdateRow(DataGridViewRow row)
        {
            if (ClassIMG.IsLoaded((string)row.Cells["ColumnPath"].Value))
            {
                row.DefaultCellStyle.BackColor = Color.LimeGreen;
                menuCloseChart.Enabled = true;
            }
            else
            {
                row.DefaultCellStyle.BackColor = ClassColors.Colors.GetColor("CHWHT");
                menuCloseChart.Enabled = false;
            }
        }
        /// <summary>
        /// Scrolls to and selects a row, re-posting itself to the UI thread when called from
        /// another thread.
        /// </summary>
        private void SetFirstDisplayedRowIndex(DataGridViewRow row)
        {
            if(dataGridView.InvokeRequired)
            {
                SetFirstDisplayedRowIndexDelegate d = SetFirstDisplayedRowIndex;
                try
                {
                    BeginInvoke(d, new Object[] { row });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1413", "FormImgCatalogue", $".SetFirstDisplayedRowIndex: Invoke failed ... {e.Message}");
                }
                return;
            }
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            row.Selected = true;
        }
        /// <summary>
        /// Shows the last segment of the chart folder in the caption. Example: C:\Charts\Img gives
        /// "  IMG Chart Folder - Img". A folder with no backslash has LastIndexOf -1, so the whole
        /// string is shown.
        /// </summary>
        private void SetTitle()
        {
            if (InvokeRequired)
            {
                SetTitleDelegate d = SetTitle;
                try
                {
                    BeginInvoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1414", "FormImgCatalogue", $".SetTitle: Invoke failed ... {e.Message}");
                }
                return;
            }
            if(string.IsNullOrWhiteSpace(chartFolder))
            {
                Text = "  IMG Chart Folder - [undefined]";
                return;
            }
            int i = chartFolder.LastIndexOf(@"\");
            string s = chartFolder.Substring(i + 1);
            Text = "  IMG Chart Folder - " + s;
        }
        /// <summary>
        /// Uses Invoke rather than BeginInvoke. A worker-thread scan therefore waits until the rows
        /// are cleared before it adds new ones. rowFileNames is cleared with the rows to keep both
        /// in step.
        /// </summary>
        private void DataGridViewRowClear()
        {
            if (dataGridView.InvokeRequired)
            {
                DataGridViewRowClearDelegate d = DataGridViewRowClear;
                try
                {
                    Invoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1415", "FormImgCatalogue", $".DataGridViewRowClear: Invoke failed ... {e.Message}");
                }
                return;
            }
            rowFileNames.Clear();
            dataGridView.Rows.Clear();
            dataGridView.Refresh();
        }
        /// <summary>
        /// Sorts by the given column, ascending, on the UI thread. Rows are ordered through
        /// SortCompare.
        /// </summary>
        private void DataGridViewRowSortAssending(DataGridViewColumn column)
        {
            if (dataGridView.InvokeRequired)
            {
                DataGridViewRowSortAssendingDelegate d = DataGridViewRowSortAssending;
                try
                {
                    BeginInvoke(d, new Object[] { column });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1416", "FormImgCatalogue", $".DataGridViewRowSortAssending: Invoke failed ... {e.Message}");
                }
                return;
            }
            // For ColumnArea this goes through SortCompare's numeric uint comparison.
            dataGridView.Sort(column, ListSortDirection.Ascending);
        }
        /// <summary>
        /// With maxCount 0 the label shows a plain count; otherwise it shows progress. Example:
        /// (12, 40) gives "Charts: 12 of 40". Refresh paints the text at once, even inside a long
        /// loop.
        /// </summary>
        private void SetLabelCharts(int count, int maxCount=0)
        {
            if (labelCharts.InvokeRequired)
            {
                SetLabelChartsDelegate d = SetLabelCharts;
                try
                {
                    BeginInvoke(d, new Object[] { count, maxCount });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1417", "FormImgCatalogue", $".SetLabelCharts: Invoke failed ... {e.Message}");
                }
                return;
            }
            if (maxCount > 0)
                labelCharts.Text = $"Charts: {count} of {maxCount}";
            else
                labelCharts.Text = $"Charts: {count}";
            labelCharts.Refresh();
        }
        /// <summary>
        /// Recolours the Catalogue drop-down, posting to the UI thread when needed.
        /// </summary>
        private void SetToolStripLabelCatalogues(Color color)
        {
            if (toolStrip.InvokeRequired)
            {
                SetToolStripLabelCataloguesDelegate d = SetToolStripLabelCatalogues;
                try
                {
                    BeginInvoke(d, new Object[] { color});
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1418", "FormImgCatalogue", $".SetToolStripLabelCatalogues: Invoke failed ... {e.Message}");
                }
                return;
            }
            menuCatalogue.BackColor = color;
        }
        /// <summary>
        /// Shows or hides the Stop button that sets bTerminate, posting to the UI thread when
        /// needed.
        /// </summary>
        private void ShowStopLoading(bool state)
        {
            if (buttonStopLoading.InvokeRequired)
            {
                ShowStopLoadingDelegate d = ShowStopLoading;
                try
                {
                    BeginInvoke(d, new Object[] { state });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1419", "FormImgCatalogue", $".ShowStopLoading: Invoke failed ... {e.Message}");
                }
                return;
            }
            buttonStopLoading.Visible = state;
        }
        /// <summary>
        /// Shows or hides the busy label. Refresh paints it immediately, before any long work that
        /// follows.
        /// </summary>
        private void ShowWait(bool state)
        {
            if (labelWait.InvokeRequired)
            {
                ShowWaitDelegate d = ShowWait;
                try
                {
                    BeginInvoke(d, new Object[] { state });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1420", "FormImgCatalogue", $".ShowWait: Invoke failed ... {e.Message}");
                }
                return;
            }
            labelWait.Visible = state;
            labelWait.Refresh();
        }

        /// <summary>
        /// Set by a scan, an open, the folder dialog or SetCatalogue, and set to null when the
        /// window closes. Most catalogue methods dereference it without a null test.
        /// </summary>
        private ClassCatalogues catalogue;

        /// <summary>
        /// Chart names added by LoadCatalogueCallback, used for its quick duplicate check.
        /// </summary>
        private readonly List<string> rowFileNames = new List<string>();
        /// <summary>
        /// Header paths queued by ChartOpen and handed to the main window to open. Several open
        /// paths append to it, and only some clear it first.
        /// </summary>
        private readonly List<string> pathnames = new List<string>();
        /// <summary>
        /// Matches LoadCatalogueCallback exactly, so the method can post itself through
        /// BeginInvoke.
        /// </summary>
        public delegate void LoadCatalogueCallbackDelegate(string name, string title,
            uint scale, uint area, double latN, double lonW, double latS, double lonE, string chartPath, string zipFile);
        private delegate void SetFirstDisplayedRowIndexDelegate(DataGridViewRow row);
        private delegate void SetTitleDelegate();
        private delegate void DataGridViewRowClearDelegate();
        private delegate void DataGridViewRowSortAssendingDelegate(DataGridViewColumn column);
        private delegate void SetLabelChartsDelegate(int count, int maxCount);
        private delegate void SetToolStripLabelCataloguesDelegate(Color color);
        private delegate void ShowStopLoadingDelegate(bool state);
        private delegate void ShowWaitDelegate(bool state);
        private delegate void SetChartOpeningStatusDelegate(string pathname, string status);
        private delegate void SetErrorTextLabelDelegate(string value);
        /// <summary>
        /// Set by the Stop button and FormFinalClose. It is reset at the start of a scan or open
        /// and polled inside their loops.
        /// </summary>
        private bool bTerminate;
        private bool modified = false;
        /// <summary>
        /// Index of the last title match; Button_ChartSelect resumes its search after it.
        /// </summary>
        private int selectIndex = 0;
        /// <summary>
        /// True while this window asks the main window to draw rectangles, blocking nested draws.
        /// </summary>
        private bool busyDrawing = false;

        #region settings

        /// <summary>
        /// User-scoped settings for this window, read in LoadFormSettings and written in
        /// SaveFormSettings.
        /// </summary>
        protected FormImgCatalogue.Settings formSettings = new FormImgCatalogue.Settings();

        /// <summary>
        /// Each property reads and writes the settings store under its own name string. The
        /// attributes give the value used when nothing is stored yet.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting(), DefaultSettingValue("")]
            public string ChartFolder
            {
                get { return (string)this["ChartFolder"]; }
                set { this["ChartFolder"] = value; }
            }

            [UserScopedSetting(), DefaultSettingValue("")]
            public string ChartFile
            {
                get { return (string)this["ChartFile"]; }
                set { this["ChartFile"] = value; }
            }

            [UserScopedSetting(), DefaultSettingValue("")]
            public string SelectedTitle
            {
                get { return (string)this["SelectedTitle"]; }
                set { this["SelectedTitle"] = value; }
            }

            [UserScopedSetting(), DefaultSettingValue("")]
            public string SelectedChart
            {
                get { return (string)this["SelectedChart"]; }
                set { this["SelectedChart"] = value; }
            }

            [UserScopedSetting(), DefaultSettingValue("")]
            public string SelectedChartPath
            {
                get { return (string)this["SelectedChartPath"]; }
                set { this["SelectedChartPath"] = value; }
            }

            [UserScopedSetting(), DefaultSettingValue("CenterScreen")]
            public FormStartPosition FormStartPosition
            {
                get { return (FormStartPosition)this["FormStartPosition"]; }
                set { this["FormStartPosition"] = value; }
            }
            [UserScopedSetting(), DefaultSettingValue("Normal")]
            public FormWindowState FormWindowState
            {
                get { return (FormWindowState)this["FormWindowState"]; }
                set { this["FormWindowState"] = value; }
            }
            [UserScopedSetting(), DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
            [UserScopedSetting(), DefaultSettingValue("532, 220")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        /// <summary>
        /// Reload discards unsaved values first. The size is passed by reference, so
        /// GetValidFormLocation can adjust it together with the location before both are applied.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size s = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref s, true);
            Size = s;
            textBoxSelect.Text = formSettings.SelectedTitle;
            chartFolder = formSettings.ChartFolder;
            cataloguePath = formSettings.ChartFile;
        }
        /// <summary>
        /// Client instances never write settings. Resetting WindowState first makes Location and
        /// Size give the normal window bounds, not minimized or maximized ones.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            WindowState = FormWindowState.Normal;

            // May save the catalogue; it runs before the catalogue is released in Form_Closing.
            ShouldSave();
            formSettings.SelectedTitle = textBoxSelect.Text;
            formSettings.ChartFolder = chartFolder;
            formSettings.ChartFile = cataloguePath;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        #endregion


        #region Events

        /// <summary>
        /// Blank or space-only text would match every title, so Select stays disabled for it.
        /// </summary>
        private void TextBox_SelectChanged(object sender, EventArgs e)
        {
            string title = textBoxSelect.Text.Trim();
            buttonSelect.Enabled = !string.IsNullOrWhiteSpace(title);
        }

        /// <summary>
        /// Lets the user pick the chart folder, starting from the registry value. It then opens
        /// that folder's IMG.catalogue if one exists. The grid and catalogue are emptied before the
        /// dialog opens. Cancelling blanks the folder, so the title reads [undefined]. A chosen
        /// folder is also written back to the registry.
        /// </summary>
        private void Button_SelectFolder(object sender, EventArgs e)
        {
            Refresh();

            SetLabelCharts(0);

            SetErrorTextLabel("");
            dataGridView.Rows.Clear();
            catalogue = new ClassCatalogues(ChartType.IMG);

            chartFolder = ClassRegistry.GetImgRootFolder();
            folderBrowserDialog.Description = "IMG chart and catalogue folder . . .";
            folderBrowserDialog.SelectedPath = chartFolder;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassRegistry.SetImgRootFolder(folderBrowserDialog.SelectedPath);
                chartFolder = folderBrowserDialog.SelectedPath;
                cataloguePath = GetCataloguePath();
                if (File.Exists(cataloguePath))
                {
                    try
                    {
                        if(catalogue.FileOpen(cataloguePath))
                            LoadTable();
                    }
                    catch (Exception ee)
                    {
                        chartFolder = cataloguePath = "";
                        MessageBox.Show(this, ee.Message, "Could not open the IMG chart catalogue");
                    }
                }
            }
            else
            {
                chartFolder = cataloguePath = "";
            }
            SetTitle();
        }

        /// <summary>
        /// Queues every selected row through ChartOpen, then hands the paths to the main window. n
        /// is the total row count, not the selected count. With 3 of 40 rows selected, the texts
        /// read "1 of 40", and ChartOpen's last-chart branch is reached only when all rows are
        /// selected.
        /// </summary>
        private void Button_ChartOpen(object sender, EventArgs e)
        {
            Refresh();
            labelWait.Show();
            pathnames.Clear();
            bTerminate = false;
            buttonOpen.Enabled = false;
            textBoxSelect.BackColor = Color.White;
            int i = 0;
            int n = dataGridView.Rows.Count;

            if(n == 0)
            {
                dataGridView.Cursor = Cursors.Default;
                MessageBox.Show(this, "No charts selected.", "Could not open the charts");
                return;
            }
            ClassForms.formMarinePlotter.ProgressBarSetMaximum(n);
            // The loop ends early when Stop was pressed or ChartOpen returns false after a missing
            // chart.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                i++;
                if (bTerminate)
                    break;
                if (row.IsNewRow)
                    continue;

                SetLabelCharts(i, n);
                string name = (string)row.Cells["ColumnName"].Value;
                ClassForms.formMarinePlotter.ShowWait(true, $"Selecting MCG {i} of {n}: {name}", true, true);
                if (!ChartOpen(row, i, n))
                    break;
            }
            // Cursors are reset on both branches, so the wait cursor never stays on.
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
                MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
            }
        }

        /// <summary>
        /// Selects the next row whose title contains the text, ignoring case. The search starts one
        /// past the previous match and runs to the end without wrapping, turning the box pink on no
        /// match. Example: 5 rows, selectIndex 3, match only in row 1. The click searches rows 4,
        /// fails and leaves selectIndex at 5. The next click wraps to 0 and finds row 1.
        /// </summary>
        private void Button_ChartSelect(object sender, EventArgs e)
        {
            textBoxSelect.BackColor = Color.White;
            string title = textBoxSelect.Text.Trim().ToLower();
            if (string.IsNullOrWhiteSpace(title))
                return;
            ClearSelectedCharts();
            selectIndex++;
            if (selectIndex >= dataGridView.Rows.Count)
                selectIndex = 0;
            while (selectIndex < dataGridView.Rows.Count)
            {
                DataGridViewRow row = dataGridView.Rows[selectIndex];
                if (row.IsNewRow)
                {
                    selectIndex++;
                    continue;
                }
                // The title cell must hold a string; the cast and ToLower expect a non-null title.
                string tit = ((string)row.Cells["ColumnTitle"].Value).ToLower();
                if (tit.Contains(title))
                {
                    row.Selected = true;
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
                selectIndex++;
            }
            textBoxSelect.BackColor = Color.LightPink;
        }

        /// <summary>
        /// Only sets the flag; the scan and open loops stop at their next check.
        /// </summary>
        private void Button_Stop(object sender, EventArgs e)
        {
            bTerminate = true;
        }

        /// <summary>
        /// Close and Unselect are enabled only when rows are selected.
        /// </summary>
        private void Menu_Opening(object sender, CancelEventArgs e)
        {
            bool ok = dataGridView.SelectedRows.Count > 0;
            menuUnselect.Enabled = ok;
            menuCloseChart.Enabled = ok;
        }

        /// <summary>
        /// Closes each selected chart that is loaded, matching it by its header path. ".hdr" is
        /// appended to the path if it is missing. The main window redraws once after the loop
        /// rather than once per chart.
        /// </summary>
        private void Menu_CloseChart(object sender, EventArgs e)
        {
            bool changed = false;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                string pathname = (string)row.Cells["ColumnPath"].Value;
                if (!pathname.Contains(".hdr"))
                    pathname += ".hdr";
                if (ClassIMG.IsLoaded(pathname))
                {
                    ClassForms.formMarinePlotter.FileClose(pathname, true);
                    row.Selected = false;
                    changed = true;
                }
            }
            if (changed)
                ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Menu_Unselect(object sender, EventArgs e)
        {
            dataGridView.ClearSelection();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Routed through Form_Closing, which hides the window instead of closing it.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Always cancels the close and hides the window, so the same instance is reused. Settings
        /// are saved, with a possible catalogue save, before the catalogue is dropped. Clearing the
        /// rows and dropping the catalogue means the next showing reloads through
        /// Form_VisibleChanged and Catalogue_Open.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            formSettings.SelectedTitle = textBoxSelect.Text;
            dataGridView.Rows.Clear();
            ClassHelp.Close(this);
            SaveFormSettings();
            pathnames.Clear();
            catalogue = null;
            e.Cancel = true;
            GC.Collect();
            Hide();
            if (Owner != null)
                Owner.Activate();
        }

        /// <summary>
        /// Sets bTerminate so a running scan or open loop stops, then saves settings. Close still
        /// goes through Form_Closing, which saves again and hides the window.
        /// </summary>
        public void FormFinalClose()
        {
            bTerminate = true;
            SaveFormSettings();
            Close();
        }

        /// <summary>
        /// Every time the window becomes visible, the catalogue file is reopened, replacing
        /// whatever the grid held.
        /// </summary>
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible)
                {
                    Catalogue_Open(sender, e);
                }
            }
            catch(Exception ee)
            {
                ClassErrors.Write("Error2189", "FormImgCatalogue", $".Form_VisibleChanged: {ee.Message}");
            }
        }

        #endregion
        #region Windows Form Designer generated code

        /// <summary>
        /// Holds the context menu and tooltip so Dispose can release them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormImgCatalogue));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnScale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnArea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLatN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLonW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLatS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLonE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnZipFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCloseChart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnselect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxSelect = new System.Windows.Forms.TextBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonStopLoading = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelCharts = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelWait = new System.Windows.Forms.Label();
            this.toolStrip = new ToolStripEx();
            this.toolStripFolder = new System.Windows.Forms.ToolStripButton();
            this.menuCatalogue = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuCatalogueCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonOpen = new System.Windows.Forms.ToolStripButton();
            this.labelSelected = new System.Windows.Forms.ToolStripLabel();
            this.menuCatalogueOpen = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnName,
            this.ColumnTitle,
            this.ColumnScale,
            this.ColumnArea,
            this.ColumnLatN,
            this.ColumnLonW,
            this.ColumnLatS,
            this.ColumnLonE,
            this.ColumnPath,
            this.ColumnZipFile});
            this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridView.Location = new System.Drawing.Point(2, 80);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(510, 96);
            this.dataGridView.TabIndex = 7;
            this.toolTip.SetToolTip(this.dataGridView, "Charts of selected catalogue");
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClicked);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectionChanged);
            this.dataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DataGridView_SortCompare);
            this.dataGridView.Sorted += new System.EventHandler(this.DataGridView_Sorted);
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = " X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ReadOnly = true;
            this.ColumnX.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnX.ToolTipText = "If checked, image file exists";
            this.ColumnX.Width = 25;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnName.FillWeight = 70F;
            this.ColumnName.HeaderText = "Chart";
            this.ColumnName.MinimumWidth = 70;
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.ToolTipText = "Chart file name";
            this.ColumnName.Width = 70;
            // 
            // ColumnTitle
            // 
            this.ColumnTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnTitle.HeaderText = "Title";
            this.ColumnTitle.MinimumWidth = 100;
            this.ColumnTitle.Name = "ColumnTitle";
            this.ColumnTitle.ToolTipText = "Chart title";
            // 
            // ColumnScale
            // 
            this.ColumnScale.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnScale.FillWeight = 60F;
            this.ColumnScale.HeaderText = "Scale";
            this.ColumnScale.Name = "ColumnScale";
            this.ColumnScale.ToolTipText = "Chart scale 1:Value";
            this.ColumnScale.Width = 60;
            // 
            // ColumnArea
            // 
            this.ColumnArea.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnArea.FillWeight = 76F;
            this.ColumnArea.HeaderText = "Area nms";
            this.ColumnArea.Name = "ColumnArea";
            this.ColumnArea.ReadOnly = true;
            this.ColumnArea.ToolTipText = "Chart area in nautical miles";
            this.ColumnArea.Width = 76;
            // 
            // ColumnLatN
            // 
            this.ColumnLatN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatN.FillWeight = 80F;
            this.ColumnLatN.HeaderText = "North lat";
            this.ColumnLatN.Name = "ColumnLatN";
            this.ColumnLatN.ToolTipText = "Top edge of area rectangle  +North  -South";
            this.ColumnLatN.Width = 80;
            // 
            // ColumnLonW
            // 
            this.ColumnLonW.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonW.HeaderText = "West lon";
            this.ColumnLonW.Name = "ColumnLonW";
            this.ColumnLonW.ToolTipText = "Left edge of area rectangle  +East  -West";
            // 
            // ColumnLatS
            // 
            this.ColumnLatS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatS.HeaderText = "South lat";
            this.ColumnLatS.Name = "ColumnLatS";
            this.ColumnLatS.ToolTipText = "Bottom edge of area rectange  +North  -South";
            // 
            // ColumnLonE
            // 
            this.ColumnLonE.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonE.HeaderText = "East lon";
            this.ColumnLonE.Name = "ColumnLonE";
            this.ColumnLonE.ToolTipText = "Right edge of area rectangle  +East  -West";
            // 
            // ColumnPath
            // 
            this.ColumnPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnPath.HeaderText = "Path";
            this.ColumnPath.MinimumWidth = 512;
            this.ColumnPath.Name = "ColumnPath";
            this.ColumnPath.ReadOnly = true;
            this.ColumnPath.ToolTipText = "Chart file location";
            // 
            // ColumnZipFile
            // 
            this.ColumnZipFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnZipFile.HeaderText = "ZipFile";
            this.ColumnZipFile.Name = "ColumnZipFile";
            this.ColumnZipFile.ReadOnly = true;
            this.ColumnZipFile.ToolTipText = "Download file path";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCloseChart,
            this.menuUnselect});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(120, 48);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_Opening);
            // 
            // menuCloseChart
            // 
            this.menuCloseChart.Enabled = false;
            this.menuCloseChart.Name = "menuCloseChart";
            this.menuCloseChart.Size = new System.Drawing.Size(119, 22);
            this.menuCloseChart.Text = "Close";
            this.menuCloseChart.ToolTipText = "Close chart or charts";
            this.menuCloseChart.Click += new System.EventHandler(this.Menu_CloseChart);
            // 
            // menuUnselect
            // 
            this.menuUnselect.Enabled = false;
            this.menuUnselect.Name = "menuUnselect";
            this.menuUnselect.Size = new System.Drawing.Size(119, 22);
            this.menuUnselect.Text = "Unselect";
            // 
            // textBoxSelect
            // 
            this.textBoxSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelect.Location = new System.Drawing.Point(254, 33);
            this.textBoxSelect.Name = "textBoxSelect";
            this.textBoxSelect.Size = new System.Drawing.Size(207, 20);
            this.textBoxSelect.TabIndex = 4;
            this.toolTip.SetToolTip(this.textBoxSelect, "Enter full or partial chart name \r\nExample: san diego");
            this.textBoxSelect.TextChanged += new System.EventHandler(this.TextBox_SelectChanged);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.Enabled = false;
            this.buttonSelect.Location = new System.Drawing.Point(467, 31);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(45, 23);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "&Select";
            this.toolTip.SetToolTip(this.buttonSelect, "Select the next chart \r\ncontaining the text in \r\nthe title");
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.Button_ChartSelect);
            // 
            // buttonStopLoading
            // 
            this.buttonStopLoading.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.buttonStopLoading.BackColor = System.Drawing.Color.Yellow;
            this.buttonStopLoading.Location = new System.Drawing.Point(221, 129);
            this.buttonStopLoading.Name = "buttonStopLoading";
            this.buttonStopLoading.Size = new System.Drawing.Size(75, 23);
            this.buttonStopLoading.TabIndex = 9;
            this.buttonStopLoading.Text = "&Stop loading";
            this.toolTip.SetToolTip(this.buttonStopLoading, "Stop loading the catalogue");
            this.buttonStopLoading.UseVisualStyleBackColor = false;
            this.buttonStopLoading.Visible = false;
            this.buttonStopLoading.Click += new System.EventHandler(this.Button_Stop);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "IMG chart and catalogue folder . . .";
            // 
            // labelCharts
            // 
            this.labelCharts.AutoSize = true;
            this.labelCharts.Location = new System.Drawing.Point(5, 36);
            this.labelCharts.Name = "labelCharts";
            this.labelCharts.Size = new System.Drawing.Size(43, 13);
            this.labelCharts.TabIndex = 2;
            this.labelCharts.Text = "Charts: ";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(467, 2);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(45, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(175, 36);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(73, 13);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "&Title contains:";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "catalogue";
            this.saveFileDialog.FileName = "IMG.catalogue";
            this.saveFileDialog.Filter = "IMG Catalogues (*.catalogue)|*.catalogue|Chart list (*.chartList)|*.chartList|Al" +
    "l files(*.*)|*.*";
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.BackColor = System.Drawing.SystemColors.Control;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStatus.Location = new System.Drawing.Point(2, 57);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(512, 20);
            this.labelStatus.TabIndex = 6;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelWait
            // 
            this.labelWait.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top));
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.Color.Yellow;
            this.labelWait.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWait.Location = new System.Drawing.Point(171, 104);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(175, 22);
            this.labelWait.TabIndex = 8;
            this.labelWait.Text = "Busy . . . please wait";
            this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWait.Visible = false;
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFolder,
            this.menuCatalogue,
            this.buttonOpen,
            this.labelSelected});
            this.toolStrip.Location = new System.Drawing.Point(2, 2);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(512, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip";
            // 
            // toolStripFolder
            // 
            this.toolStripFolder.BackColor = System.Drawing.Color.LightGreen;
            this.toolStripFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripFolder.Image")));
            this.toolStripFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFolder.Name = "toolStripFolder";
            this.toolStripFolder.Size = new System.Drawing.Size(53, 22);
            this.toolStripFolder.Text = "&Folder...";
            this.toolStripFolder.ToolTipText = "Select a folder which \r\ncontains raster charts\r\nor Image  folders\r\n";
            this.toolStripFolder.Click += new System.EventHandler(this.Button_SelectFolder);
            // 
            // menuCatalogue
            // 
            this.menuCatalogue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuCatalogue.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCatalogueCreate,
            this.menuCatalogueOpen,
            this.menuCatalogueSave,
            this.menuCatalogueDelete,
            this.toolStripMenuItem1,
            this.menuClearSelection});
            this.menuCatalogue.Image = ((System.Drawing.Image)(resources.GetObject("menuCatalogue.Image")));
            this.menuCatalogue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuCatalogue.Name = "menuCatalogue";
            this.menuCatalogue.Size = new System.Drawing.Size(74, 22);
            this.menuCatalogue.Text = "&Catalogue";
            this.menuCatalogue.DropDownOpening += new System.EventHandler(this.Catalogue_DropDownOpening);
            this.menuCatalogue.Click += new System.EventHandler(this.Catalogue_ClearSelection);
            // 
            // menuCatalogueCreate
            // 
            this.menuCatalogueCreate.Name = "menuCatalogueCreate";
            this.menuCatalogueCreate.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueCreate.Text = "&Create...";
            this.menuCatalogueCreate.ToolTipText = "Create the folder's IMG.catalogue.";
            this.menuCatalogueCreate.Click += new System.EventHandler(this.Catalogue_Create);
            // 
            // menuCatalogueSave
            // 
            this.menuCatalogueSave.Name = "menuCatalogueSave";
            this.menuCatalogueSave.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueSave.Text = "&Save";
            this.menuCatalogueSave.ToolTipText = "Save the folder\'s IMG.catalogue.";
            this.menuCatalogueSave.Click += new System.EventHandler(this.Catalogue_Save);
            // 
            // menuCatalogueDelete
            // 
            this.menuCatalogueDelete.Name = "menuCatalogueDelete";
            this.menuCatalogueDelete.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueDelete.Text = "&Delete...";
            this.menuCatalogueDelete.ToolTipText = "Delete the folder\'s IMG.catalogue.";
            this.menuCatalogueDelete.Click += new System.EventHandler(this.Catalogue_Delete);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
            // 
            // menuClearSelection
            // 
            this.menuClearSelection.Name = "menuClearSelection";
            this.menuClearSelection.Size = new System.Drawing.Size(180, 22);
            this.menuClearSelection.Text = "Clear selection";
            // 
            // buttonOpen
            // 
            this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonOpen.Enabled = false;
            this.buttonOpen.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpen.Image")));
            this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(49, 22);
            this.buttonOpen.Text = "&Open...";
            this.buttonOpen.ToolTipText = "Open the selected chart";
            this.buttonOpen.Click += new System.EventHandler(this.Button_ChartOpen);
            // 
            // labelSelected
            // 
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new System.Drawing.Size(59, 22);
            this.labelSelected.Text = "selected 0";
            this.labelSelected.ToolTipText = "Number of items selected.";
            // 
            // menuCatalogueOpen
            // 
            this.menuCatalogueOpen.Name = "menuCatalogueOpen";
            this.menuCatalogueOpen.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueOpen.Text = "&Open...";
            this.menuCatalogueOpen.ToolTipText = "Open an existing catalogue.";
            this.menuCatalogueOpen.Click += new System.EventHandler(this.Catalogue_Open);
            // 
            // FormImgCatalogue
            // 
            this.AcceptButton = this.buttonSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(516, 181);
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.buttonStopLoading);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.textBoxSelect);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.labelCharts);
            this.Controls.Add(this.dataGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(532, 220);
            this.Name = "FormImgCatalogue";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "  IMG Chart Catalogue";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private DataGridView dataGridView;
        private ToolTip toolTip;
        private FolderBrowserDialog folderBrowserDialog;
        private Label labelCharts;
        private Button buttonClose;
        private Button buttonSelect;
        private TextBox textBoxSelect;
        private Label labelTitle;
        private Button buttonStopLoading;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuCloseChart;
        private ToolStripButton toolStripFolder;
        private ToolStripButton buttonOpen;
        private SaveFileDialog saveFileDialog;
        private Label labelStatus;
        private ToolStripEx toolStrip;
        private Label labelWait;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnTitle;
        private DataGridViewTextBoxColumn ColumnScale;
        private DataGridViewTextBoxColumn ColumnArea;
        private DataGridViewTextBoxColumn ColumnLatN;
        private DataGridViewTextBoxColumn ColumnLonW;
        private DataGridViewTextBoxColumn ColumnLatS;
        private DataGridViewTextBoxColumn ColumnLonE;
        private DataGridViewTextBoxColumn ColumnPath;
        private DataGridViewTextBoxColumn ColumnZipFile;
        private ToolStripDropDownButton menuCatalogue;
        private ToolStripMenuItem menuCatalogueCreate;
        private ToolStripMenuItem menuCatalogueSave;
        private ToolStripMenuItem menuCatalogueDelete;
        private ToolStripMenuItem menuUnselect;
        private ToolStripLabel labelSelected;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuClearSelection;
        private ToolStripMenuItem menuCatalogueOpen;
        /// <summary>
        /// Replaces the catalogue object without touching the grid; LoadTable or a scan is needed
        /// to show its items.
        /// </summary>
        public void SetCatalogue(ClassCatalogues catalogue)
        {
            this.catalogue = catalogue;
        }

        /// <summary>
        /// Rescans the folder and saves IMG.catalogue there only if the scan found files and was not
        /// stopped. Returns false only when an exception escaped.
        /// </summary>
        public bool RemakeChartCatalogues(string chartFolder)
        {
            try
            {
                // The parameter hides the chartFolder field. The file is saved in the given
                // folder, while the field, the title and GetCataloguePath stay as they were.
                // Nothing is saved after a stop or an empty folder.
                if (LoadImgCatalogue(chartFolder) && !bTerminate)
                    catalogue.FileSave(chartFolder + @"\IMG.catalogue");
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return true;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1422", "FormImgCatalogue", $".LoadImgCatalogue failed for:\r\n{chartFolder}\r\n{e.Message}");
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return false;
            }
        }
        private delegate void EnableOpenButtonDelegate(bool value);
        /// <summary>
        /// Deselects every row and empties the queued paths, so a later open starts clean.
        /// </summary>
        public void ClearSelectedCharts()
        {
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                row.Selected = false;
            }
            pathnames.Clear();
        }

        /// <summary>
        /// Looks for the first row whose path equals the argument and reports that row's selection.
        /// A path not in the grid gives false.
        /// </summary>
        public bool IsChartSelected(string path)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (path.CompareTo((string)row.Cells["ColumnPath"].Value) == 0)
                {
                    return row.Selected;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first row named exactly name and scrolls to it. It then selects or deselects
        /// its first cell according to open, and enables Open. folder matters only for the
        /// both-blank test, which clears the selection. An unmatched name shows "No chart selected"
        /// and disables Open.
        /// </summary>
        public void SetSelectedChart(bool open, string folder, string name)
        {
            if (string.IsNullOrWhiteSpace(folder) && string.IsNullOrWhiteSpace(name))
            {
                ClearSelectedCharts();
                return;
            }

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
                {
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    row.Cells[0].Selected = open;
                    buttonOpen.Enabled = true;
                    SetErrorTextLabel("");
                    return;
                }
            }
            SetErrorTextLabel("No chart selected");
            buttonOpen.Enabled = false;
        }
        /// <summary>
        /// As the overload above, except that toggle flips the cell's current selection instead of
        /// forcing it on.
        /// </summary>
        public void SetSelectedChart(string folder, string name, bool toggle = false)
        {
            if (string.IsNullOrWhiteSpace(folder) && string.IsNullOrWhiteSpace(name))
            {
                ClearSelectedCharts();
                return;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
                {
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    if (toggle)
                        row.Cells[0].Selected = !row.Cells[0].Selected;
                    else
                        row.Cells[0].Selected = true;
                    buttonOpen.Enabled = true;
                    SetErrorTextLabel("");
                    return;
                }
            }
            SetErrorTextLabel("No chart selected");
            buttonOpen.Enabled = false;
        }

        /// <summary>
        /// Compares names ignoring case and drops ".HDR" from the row name only. Example: "bay.png"
        /// matches row "bay.png.hdr", because both become "BAY.PNG". With no match, blank chooses
        /// "" over the placeholder text.
        /// </summary>
        public string GetTitle(string name, bool blank=false)
        {
            name = name.ToUpper();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string n = ((string)row.Cells["ColumnName"].Value).ToUpper().Replace(".HDR","");
                if (n == name)
                {
                    return (string)row.Cells["ColumnTitle"].Value;
                }
            }
            if (blank) return "";
            return "<no catalogue data>";
        }
        public void GetChartScales()
        {
            Catalogue_GetChartScales(null, null);
        }
        //  getters
        public int GetSelectCount()
        {
            return dataGridView.SelectedRows.Count;
        }

        //  setters
        public void ShowLoading(bool loading)
        {
            ShowWait(loading);
        }

        /// <summary>
        /// Returns the bounds of the first catalogue item containing the point, edges included, in
        /// the order of the item keys. The test assumes lonW &lt;= lonE. Example: lat 32.7, lon
        /// -117.2 lies inside N 33, W -118, S 32, E -117. Null means no item contains it.
        /// </summary>
        public ClassRectangleLatLon GetChartRectangle(double lat, double lon)
        {
            foreach (string key in catalogue.Items.Keys)
            {
                ClassCatalogueData cd = catalogue.Items[key];
                if (lat <= cd.LatN && lat >= cd.LatS &&
                    lon >= cd.LonW && lon <= cd.LonE)
                    return new ClassRectangleLatLon(cd.LatN, cd.LonW, cd.LatS, cd.LonE);
            }
            return null;   // pnt is not in this catalogue
        }
        /// <summary>
        /// Finds a row by exact name and rebuilds its rectangle. A cast failure is logged and the
        /// search moves on to later rows with the same name.
        /// </summary>
        public ClassRectangleLatLon GetChartRectangle(string chartName)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Runs once per row, keeping the window responsive while a large grid is searched.
                Application.DoEvents();
                string name = (string)row.Cells["ColumnName"].Value;
                if (chartName == name)
                    try
                    {
                        double latN = (double)row.Cells["ColumnLatN"].Value;
                        double lonW = (double)row.Cells["ColumnLonW"].Value;
                        double latS = (double)row.Cells["ColumnLatS"].Value;
                        double lonE = (double)row.Cells["ColumnLonE"].Value;
                        return new ClassRectangleLatLon(latN, lonW, latS, lonE);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error1423", "FormImgCatalogue", $".Chart.GetChartRectangle ... {e}");
                    }
            }
            return null;
        }

        /// <summary>
        /// Colours the row of a chart by its opening state. It does nothing while the window is
        /// hidden or the grid is empty. Invoke waits for the UI thread, so a colour set from a
        /// worker thread is in place when the call returns. An unknown status leaves the colour
        /// unchanged, but the row is still scrolled to and deselected.
        /// </summary>
        public void SetChartOpeningStatus(string pathname, string status)
        {
            try
            {
                if (!Visible) return;
            }
            catch (Exception) { }
            try
            {
                // Makes sure the form's handle exists, so InvokeRequired gives a meaningful answer
                // below.
                CreateControl();
            }
            catch (Exception ee)
            {
                ClassErrors.Write("Error2213", "FormImgCatalogue", ".SetChartOpeningStatus: CreateControl failed ... " + ee.Message);
            }
            if (dataGridView.InvokeRequired)
            {
                SetChartOpeningStatusDelegate d = SetChartOpeningStatus;
                try
                {
                    Invoke(d, new Object[] { pathname, status });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1424", "FormEncCatalogue", $".SetChartOpeningStatus: Invoke failed ... {e.Message}");
                }
                return;
            }
            if (!IsLoaded()) return;

            // Both paths are lower-cased, so "C:\Charts\Bay.hdr" matches "c:\charts\bay.hdr".
            pathname = pathname.ToLower();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string path = ((string)row.Cells["ColumnPath"].Value).ToLower();
                if (pathname == path)
                {
                    // Shows one row above the match for context. Example: row 7 puts row 6 at the
                    // top; row 0 has none above it.
                    if (row.Index == 0)
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    else
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index - 1;

                    switch (status)
                    {
                        case "opening": row.DefaultCellStyle.BackColor = Color.Yellow; break;
                        case "opened": row.DefaultCellStyle.BackColor = Color.LimeGreen; break;
                        case "closed": row.DefaultCellStyle.BackColor = Color.White; break;
                        case "failed": row.DefaultCellStyle.BackColor = Color.Red; break;
                    }
                    try
                    {
                        row.Selected = false;
                    }
                    catch (Exception) { };
                    dataGridView.Refresh();
                    return;
                }
            }
        }
        /// <summary>
        /// Enables or disables Open, posting to the UI thread when needed.
        /// </summary>
        private void EnableOpenButton(bool value)
        {
            if(toolStrip.InvokeRequired)
            {
                EnableOpenButtonDelegate d = EnableOpenButton;
                BeginInvoke(d, new Object[] { value });
                return;
            }
            buttonOpen.Enabled = value;
        }
        /// <summary>
        /// Fills the first same-named row's rectangle on the main window; folder takes no part in
        /// the match.
        /// </summary>
        public void HighlightChart(string folder, string name)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
                {
                    double latN = (double)row.Cells["ColumnLatN"].Value;
                    double latS = (double)row.Cells["ColumnLatS"].Value;
                    double lonW = (double)row.Cells["ColumnLonW"].Value;
                    double lonE = (double)row.Cells["ColumnLonE"].Value;
                    ClassRectangleLatLon rectangle = new ClassRectangleLatLon(latN, lonW, latS, lonE);
                    ClassForms.formMarinePlotter.FillChartRectangle(rectangle);
                    return;
                }
            }
        }
        /// <summary>
        /// Selects the row whose path equals path and disables Open; a blank path clears the
        /// selection instead. A repeated path returns at once, and a path not in the grid only
        /// updates currentChartPath.
        /// </summary>
        public void SelectChart(string path)
        {
            if (path == currentChartPath)
                return;
            currentChartPath = path;
            
            if(string.IsNullOrWhiteSpace(path))
            {
                ClearSelectedCharts();
                EnableOpenButton(false);
                return;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (path.CompareTo((string)row.Cells["ColumnPath"].Value) == 0)
                {
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    row.Cells[0].Selected = true;
                    EnableOpenButton(false);
                    return;
                }
            }
        }
        /// <summary>
        /// Writes the registry value only; chartFolder keeps its value until the folder dialog or
        /// Catalogue_Open reads the registry.
        /// </summary>
        public void SetDefaultCatalogueFolder(string folder)
        {
            ClassRegistry.SetImgRootFolder(folder);
        }
            /// <summary>
            /// Passes every row named name through ChartOpen and opens whatever pathnames then
            /// holds. The list is not emptied here, so paths queued earlier and not cleared go
            /// along. ClearSelectedCharts, double-click and the Open button are what empty it.
            /// </summary>
            public void OpenChart(string folder, string name)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
                {
                    if (!ChartOpen(row, 1, 1))
                        return;
                }
            }
            if (pathnames.Count > 0)
            {
                UseWaitCursor = true;
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
            else
                MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
        }
        /// <summary>
        /// ChartOpen's result is ignored here, so after a missing-chart message the remaining
        /// selected rows are still queued.
        /// </summary>
        public void OpenSelectedCharts()
        {
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ChartOpen(row, 1, 1);
            }
            if (pathnames.Count > 0)
            {
                UseWaitCursor = true;
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                UseWaitCursor = false;
            }
            else
                MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
        }
        /// <summary>
        /// Closes every selected row's chart by its path and deselects the row, then redraws once.
        /// With nothing selected, a message is shown.
        /// </summary>
        public void CloseSelectedCharts()
        {
            bool bSome = false;
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                if (row.Selected)
                {
                    bSome = true;
                    row.Selected = false;
                    string f = (string)row.Cells["ColumnPath"].Value;
                    ClassForms.formMarinePlotter.FileClose(f, false);
                }
            }
            if (bSome)
                ClassForms.formMarinePlotter.ShouldRedraw();
            else
                MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
        }
        /// <summary>
        /// Returns the first non-blank title among rows with this exact name, or a fixed message
        /// when there is none.
        /// </summary>
        public string GetChartDescription(string name)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (name.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
                {
                    // The chart's title is its description.
                    string d = (string)row.Cells["ColumnTitle"].Value;
                    if (!string.IsNullOrWhiteSpace(d))
                        return d;
                }
            }
            return "No chart description available.";
        }
        /// <summary>
        /// Counts all rows, loaded or not.
        /// </summary>
        public int GetChartCount()
        {
            return dataGridView.Rows.Count;
        }

        //  miscellaneous methods
        public void SortAreas()
        {
            // Sorts the grid by the area column, ascending.
            DataGridViewRowSortAssending(ColumnArea);
        }
        /// <summary>
        /// True when the grid holds any rows; it does not check whether any chart is open.
        /// </summary>
        public bool IsLoaded()
        {
            return dataGridView.Rows.Count > 0;
        }

        /// <summary>
        /// Writes the status line on the UI thread. Text turns it pink, and blank text restores the
        /// normal colour.
        /// </summary>
        private void SetErrorTextLabel(string value)
        {
            if (labelStatus.InvokeRequired)
            {
                SetErrorTextLabelDelegate d = SetErrorTextLabel;
                try
                {
                    BeginInvoke(d, new Object[] { value });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1421", "FormImgCatalogue", $".SetErrorTextLabel: Invoke failed ... {e.Message}");
                }
                return;
            }
            labelStatus.Text = value;
            if (string.IsNullOrWhiteSpace(value))
                labelStatus.BackColor = SystemColors.Control;
            else
                labelStatus.BackColor = Color.LightPink;
        }

    }

}
