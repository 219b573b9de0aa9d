/*
 * Lists MCG chart files in a grid, pairing each row with an entry in a ClassCatalogues object, and
 * lets the user open, outline, select, retitle and re-scale them through the main MarinePlotter
 * form. The grid is filled in one of two ways: LoadMcgCatalogue scans a root folder for *.mcg
 * files and feeds each one through LoadCatalogueCallback, or Catalogue_Open and
 * Button_SelectFolder read an MCG.catalogue file and LoadTable copies its items into the grid. The
 * long loops run on the UI thread and pump messages with Application.DoEvents, and they stop when
 * bTerminate is set by the Stop button or by ShouldTerminate. The busyDrawing and selecting flags
 * keep SelectionChanged from running again while rectangles are drawn or a group is being
 * selected. Closing only hides the form; showing it again raises VisibleChanged, which reloads the
 * catalogue, and form size, location and folder are kept in the nested Settings class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    using Ionic.Zip;

    /// <summary>
    /// MCG Catalogue dialog.
    /// ///
    /// Revisions:
    /// 3.3.23  Correct Button_ChartSelect ... textBoxSelect not disposed.
    /// </summary>
    public class FormMcgCatalogue : Form
    {
        #region Delegates

        /// <summary>
        /// Load MCG catalogue indirect delegate.
        /// </summary>
        public delegate void LoadCatalogueCallbackDelegate(string name, string title, uint scale, uint area,
                double latN, double lonW, double latS, double lonE, string chartPath, string zipFile);

        /// <summary>
        /// Clear rows delegate.
        /// </summary>
        private delegate void DataGridViewRowClearDelegate();

        /// <summary>
        /// Indirect sort ascending delegate.
        /// </summary>
        private delegate void DataGridViewRowSortAssendingDelegate(DataGridViewColumn column);

        /// <summary>
        /// Enable open button delegate.
        /// </summary>
        /// <param name="value"></param>
        private delegate void EnableOpenButtonDelegate(bool value);

        /// <summary>
        /// Indirect set opening status delegate.
        /// </summary>
        /// <param name="pathname"></param>
        /// <param name="status"></param>
        private delegate void SetChartOpeningStatusDelegate(string pathname, string status);

        /// <summary>
        /// Set first displayed row delegate.
        /// </summary>
        private delegate void SetFirstDisplayedRowIndexDelegate(DataGridViewRow row);

        /// <summary>
        /// Indirect set catalogue label delegate.
        /// </summary>
        private delegate void SetLabelChartsDelegate(int count, int maxCount);

        /// <summary>
        /// Indirect set status delegate.
        /// </summary>
        /// <param name="value"></param>
        private delegate void SetStatusDelegate(string value);

        /// <summary>
        /// Indirect set form title.
        /// </summary>
        private delegate void SetTitleDelegate();

        /// <summary>
        /// Indirect set toolstrip label catalogues delegate.
        /// </summary>
        /// <param name="color"></param>
        private delegate void SetToolStripLabelCataloguesDelegate(Color color);

        /// <summary>
        /// These two delegates let ShowStopLoading and ShowWait post themselves back to the UI
        /// thread through BeginInvoke when they are called from another thread.
        /// </summary>
        private delegate void ShowStopLoadingDelegate(bool state);
        private delegate void ShowWaitDelegate(bool state);

        /// <summary>
        /// Names already added by LoadCatalogueCallback, checked there so a repeated name adds no
        /// second row. Only DataGridViewRowClear empties this list; the other places that clear the
        /// grid call Rows.Clear directly and leave the list as it was.
        /// </summary>
        private readonly List<string> rowFileNames = new List<string>();

        /// <summary>
        /// Chart file pathname definitons.
        /// </summary>
        private readonly List<string> pathnames = new List<string>();

        /// <summary>
        /// Catalogue definition.
        /// </summary>
        private ClassCatalogues catalogue;

        /// <summary>
        /// File and folder paths.
        /// </summary>
        private string cataloguePath = "";

        /// <summary>
        /// Root folder of the MCG files. GetCataloguePath builds the MCG.catalogue path from it and
        /// SetTitle shows its last segment. An empty value means the folder is undefined, and then
        /// both the path and the title fall back to their blank or "[undefined]" forms. It is
        /// filled from the saved settings, from the registry in Catalogue_Open, or from the folder
        /// dialog.
        /// </summary>
        private string chartFolder = "";

        /// <summary>
        /// ClassLib cancels long loops.
        /// </summary>
        private bool bTerminate;

        /// <summary>
        /// Selection select active flag.
        /// </summary>
        private bool selecting;

        /// <summary>
        /// Catalogue modified flag.
        /// </summary>
        private bool modified;

        /// <summary>
        /// Selection index.
        /// </summary>
        private int selectIndex;

        /// <summary>
        /// Currenly busy drawing.
        /// </summary>
        private bool busyDrawing;

        /// <summary>
        /// Form's application specific result.
        /// </summary>
        public DialogResult specialResult;

        /// <summary>
        /// Form's persistent application data.
        /// </summary>
        protected Settings formSettings = new Settings();

        #endregion Delegates



        /// <summary>
        /// Owns the tooltip and the context menu created in InitializeComponent, and Dispose
        /// releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.Label labelCharts;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.TextBox textBoxSelect;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonStopLoading;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuCloseChart;
        private System.Windows.Forms.ToolStripButton toolStripFolder;
        private System.Windows.Forms.ToolStripDropDownButton menuCatalogue;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueCreate;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueDelete;
        private System.Windows.Forms.ToolStripButton buttonOpen;
        private System.Windows.Forms.FolderBrowserDialog zipFolderBrowserDialog;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonClose;
        private ToolStripEx toolStrip;
        /// <summary>
        /// LoadCatalogueCallback and LoadTable call Rows.Add with twelve values by position, so the
        /// column order set in InitializeComponent (check, group, name, title, scale, area, north,
        /// west, south, east, path, zip file) must match those calls exactly.
        /// </summary>
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnGroup;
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
        private ToolStripMenuItem menuUnselect;
        private ToolStripLabel labelSelected;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuClearSelection;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem selectToolStripMenuItem;
        private ToolStripMenuItem menuGroupZ;
        private ToolStripMenuItem menuGroupA;
        private ToolStripMenuItem menuGroupB;
        private ToolStripMenuItem menuGroupC;
        private ToolStripMenuItem menuGroupD;
        private ToolStripMenuItem menuGroupE;
        private ToolStripMenuItem menuGroupF;
        private ToolStripMenuItem menuGroupG;
        private ToolStripMenuItem menuCatalogueOpen;
        private ToolStripMenuItem menuCatalogueUnZip;
        private ToolStripMenuItem menuCatalogueCM93Scales;
        /// <summary>
        /// MCG Catalogue dialog.
        /// </summary>
        public FormMcgCatalogue()
        {
            // InitializeComponent has to run first, because LoadFormSettings writes into
            // textBoxSelect and sets Location and Size on the controls it creates.
            this.InitializeComponent();

            // Make MarinePlotter our parent Form.
            Owner = ClassForms.formMarinePlotter;

            // Load initial form settings.
            LoadFormSettings();
        }

        #region Methods

        /// <summary>
        /// Make FormsSettings persistent.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Only the host instance upgrades and writes the settings store. A client only reloads
            // what the host saved, through LoadFormSettings.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                // Save current settings.
                formSettings.Upgrade();
                formSettings.Save();
            }

            // Load user settings.
            LoadFormSettings();
        }

        /// <summary>
        /// Indirectly loads catalogue entries.
        ///  ///
        /// Revisions:
        /// 3.3.23 Remove labelCharts..Text = name.Substring(iDash + 1).Replace(FileLib.FileExtension(name), ""); ... loadCatalogueCallback() called by other programs
        /// </summary>
        public void LoadCatalogueCallback(string name, string title, uint scale, uint area, double latN, double lonW,
            double latS, double lonE, string chartPath, string zipFile)
        {
            // When called from another thread, the method posts itself to the UI thread with
            // BeginInvoke and returns at once, so the row appears later and in posting order. A
            // failed post is logged and that entry is lost.
            if (dataGridView.InvokeRequired)
            {
                LoadCatalogueCallbackDelegate d = LoadCatalogueCallback;
                try
                {
                    BeginInvoke(d, name, title, scale, area, latN, lonW, latS, lonE, chartPath, zipFile);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1450", "FormMcgCatalogue",
                        string.Format(".LoadCatalogueCallback: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            // Duplicate names are dropped here, before catalogue.Add, so a repeated file neither
            // reaches the catalogue nor gets a second row.
            if (rowFileNames.Contains(name))
            {
                // Already loaded entry.
                return;
            }

            // Check for objects not fully created.
            var h = dataGridView.Handle;

            // Write entry to grid.
            var section = "";

            // The group is the text after the last dash, with ".mcg" removed. For example
            // "X12-D.mcg" gives "D". A name with no dash gets an empty group. Replace is
            // case-sensitive, so "X12-D.MCG" gives "D.MCG", and that value matches no group letter
            // in SelectGroup or Catalogue_SetCM93Scales.
            int iDash = name.LastIndexOf('-');

            if (iDash > -1)
            {
                section = name.Substring(iDash + 1);

                section = section.Replace(".mcg", "");
            }

            // The extension test lower-cases the name, so ".MCG" passes here even though the group
            // code above kept it. Names with no ".mcg" anywhere are rejected before anything is
            // stored.
            if (!name.ToLower().Contains(".mcg"))
            {
                return;
            }

            // The check column shows whether the chart file exists on disk at this moment, not
            // whether the chart is open.
            var isLoaded = File.Exists(chartPath);

            // A box wider than 180 degrees is narrowed before it is stored. For example lonW -179
            // and lonE 179 give a width of 358, so lonW becomes 179 and lonE 180. Both the
            // catalogue rectangle and the grid row get the narrowed values.
            if (lonE - lonW > 180)
            {
                System.Console.WriteLine("MCG SPANS east to west?");
                lonW = lonE;
                lonE = 180;
            }

            var rect = new ClassRectangleLatLon(latN, lonW, latS, lonE, "");

            // The catalogue must already exist, created by LoadMcgCatalogue or handed in by
            // SetCatalogue. When Add refuses the entry, no row is added and the name is not
            // recorded, so the same name can be offered again.
            if (!catalogue.Add(
                new ClassCatalogueData(
                    rect,
                    scale,
                    area,
                    title,
                    chartPath,
                    zipFile)))
            {
                return;
            }

            // A failed Rows.Add is only written to the console. The label still counts the rows
            // and the name is still recorded, so that entry cannot be retried.
            try
            {
                dataGridView.Rows.Add(
                    isLoaded,
                    section, // chartGroup
                    name,
                    title,
                    scale,
                    area,
                    latN,
                    lonW,
                    latS,
                    lonE,
                    chartPath,
                    zipFile
                    );
            }
            catch (Exception e)
            {
                System.Console.WriteLine("loadCatalogueCallback[2] ... {0}", e);
            }

            // The name is recorded only after every earlier check has passed, so rejected entries
            // do not block a later retry.
            SetLabelCharts(dataGridView.Rows.Count);

            rowFileNames.Add(name);
        }

        /// <summary>
        /// Wait on sort.
        /// </summary>
        private void DataGridView_Sorted(object sender, EventArgs e)
        {
            // Hides the wait label that DataGridView_SortCompare shows, once the whole sort has
            // finished.
            labelWait.Hide();
            Application.DoEvents();
        }

        /// <summary>
        /// Sorted for name, title, latitudes and longitudes.
        /// </summary>
        /// <remarks> Scale and Area sorted by DataGrid.</remarks>
        private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)

        {
            // The grid raises this handler for every pair it compares, so the label and DoEvents
            // run many times in one sort. The pumping keeps the form responsive but lets other
            // events run in the middle of a sort.
            labelWait.Show();
            Application.DoEvents();

            // Scale and Area are compared as unsigned numbers after converting to text, so both
            // uint cells and numeric strings work. For example 600000 and 1500000 give -1, where a
            // text comparison would put "1500000" first. On a conversion failure Handled stays
            // false and the grid uses its own comparison for that pair.
            if ((e.Column.Index == ColumnScale.Index) || (e.Column.Index == ColumnArea.Index))
            {
                uint val1, val2;
                try
                {
                    val1 = Convert.ToUInt32(e.CellValue1.ToString());
                    val2 = Convert.ToUInt32(e.CellValue2.ToString());
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1451", "FormMcgCatalogue",
                        string.Format(".Sort error: Column Scale {0}", ex));
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (val1 < val2)
                {
                    e.SortResult = -1;
                    return;
                }

                if (val1 > val2)
                {
                    e.SortResult = 1;
                    return;
                }

                e.SortResult = 0;
                return;
            }

            // The coordinate cells are unboxed straight to double, which matches the doubles that
            // Rows.Add stores. Any other type throws, is logged, and leaves Handled false, so the
            // grid's default comparison applies.
            if ((e.Column.Index == ColumnLatN.Index) ||
            (e.Column.Index == ColumnLonW.Index) ||
            (e.Column.Index == ColumnLatS.Index) ||
            (e.Column.Index == ColumnLonE.Index))
            {
                double val1, val2;
                try
                {
                    val1 = (double)e.CellValue1;
                    val2 = (double)e.CellValue2;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1452", "FormMcgCatalogue",
                        string.Format(".Sort error: {0} ... {1}", e.Column.Name, ex.Message));
                    e.Handled = false;
                    return;
                }
                e.Handled = true;
                if (val1 < val2)
                {
                    e.SortResult = -1;
                    return;
                }

                if (val1 > val2)
                {
                    e.SortResult = 1;
                    return;
                }

                e.SortResult = 0;
                return;
            }

            // The check, path and zip-file columns match none of these branches, so Handled stays
            // false and the grid sorts them with its own comparison.
            if ((e.Column.Index == ColumnGroup.Index) ||
            (e.Column.Index == ColumnName.Index) ||
            (e.Column.Index == ColumnTitle.Index))
            {
                // Group, name and title are compared with string.Compare, which is
                // culture-sensitive and places null before any text.
                var val1 = (string)e.CellValue1;
                var val2 = (string)e.CellValue2;

                e.SortResult = string.Compare(val1, val2);

                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Editing: title checked.
        /// </summary>
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Row and column indexes are -1 for header cells, which have no value to validate.
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
            {
                return;
            }

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            // Only the Title column is editable, since the designer marks every other column
            // ReadOnly. When the typed text differs from the stored value, the cell's Tag is set
            // as a flag for DataGridView_CellValidated to act on once the new value is committed.
            if ((row.Cells["ColumnTitle"] == row.Cells[e.ColumnIndex])
                && ((string)e.FormattedValue != (string)row.Cells[e.ColumnIndex].Value))
            {
                row.Cells[e.ColumnIndex].Tag = "Modified";
            }
        }

        /// <summary>
        /// Editing: title validated
        /// </summary>
        private void DataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
            {
                return;
            }

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            // A non-null Tag means DataGridView_CellValidating saw a real change. The Tag is
            // cleared before the prompt so one edit asks only once, and modified is set so
            // ShouldSave will prompt on close unless the file update below succeeds.
            if ((row.Cells["ColumnTitle"] == row.Cells[e.ColumnIndex]) &&
                (row.Cells[e.ColumnIndex].Tag != null))
            {
                string v = (string)row.Cells[e.ColumnIndex].Value;

                row.Cells[e.ColumnIndex].Tag = null;

                this.modified = true;

                if (MessageBox.Show(this, string.Format("MCG title: {0}\r\n\r\n", v)
                    + "Do you want to update the MCG file?",
                    "The catalogue MCG title has changed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // The title is written back into the chart file named in the Path column, not into
                // the catalogue object. modified is cleared only when the file is saved, so a
                // declined, missing or failed update still leaves the close-time prompt pending.
                string file = (string)row.Cells["ColumnPath"].Value;
                ClassMcgData data = new ClassMcgData();
                if (!data.FileOpen(file, false, true))
                {
                    MessageBox.Show(this, string.Format("File not found:\r\n\r\n{0}", file),
                        "Could not update the MCG file",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                data.title = v;

                if (data.FileSave(file, false))
                {
                    this.modified = false;
                    return;
                }

                MessageBox.Show(this, string.Format("Could not save:\r\n\r\n{0}", file),
                    "Could not update the MCG file",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// MCG Chart opening
        /// </summary>
        private void DataGridView_CellDoubleClicked(object sender, DataGridViewCellEventArgs e)
        {
            // Clears the pink "not found" colour left by Button_ChartSelect.
            textBoxSelect.BackColor = Color.White;

            if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
            {
                return;
            }

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];

            // Passing 1 of 1 makes ChartOpen show a plain "Chart not found" message for a missing
            // file and return false, instead of asking whether to continue.
            this.pathnames.Clear();
            if (!ChartOpen(row, 1, 1))
            {
                return;
            }

            // Non-empty pathnames are handed to the main form's multi-file opener, and the wait
            // cursor is set only around that hand-off.
            if (pathnames.Count > 0)
            {
                // Started a wait cursor in MarinePlotter.FileOpen.
                this.UseWaitCursor = true;
                ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
                dataGridView.Cursor = Cursors.Default;
                this.UseWaitCursor = false;
            }
            else if (row.IsNewRow)
            {
                MessageBox.Show(this, "No selected charts available.",
                    "Could not open the charts");
            }
        }

        /// <summary>
        /// Show rectangle selected row.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex < 0) || (e.ColumnIndex < 0))
            {
                return;
            }

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            ClassRectangleLatLon rect = GetRectangle(row);

            // DrawChartRectangles takes a list, so the single bounds of the clicked row are put in
            // a list, and only if ClassRectangles accepts them as valid.
            List<ClassRectangleLatLon> rects = new List<ClassRectangleLatLon>();
            if (ClassRectangles.IsValidRectangle(rect, "ChkPnt50"))
            {
                rects.Add(rect);
            }

            if (rects.Count > 0)
            {
                while (busyDrawing)
                {
                    busyDrawing = true;
                    ClassForms.formMarinePlotter.DrawChartRectangles(rects);
                    busyDrawing = false;
                }
            }
        }

        /// <summary>
        /// Highlight selected chart rows.
        /// ///
        /// Revisions:
        /// 3.3.23 Test busy drawing ... selection can change from within loop
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Wonky grid ... this can be called from within.
            if (busyDrawing || selecting)
            {
                return;
            }

            // busyDrawing is set before any drawing, so a SelectionChanged raised while rectangles
            // are drawn returns at the guard above. It is cleared once the drawing is done. The
            // Open button is enabled on every selection change, even when nothing valid is
            // selected.
            busyDrawing = true;
            buttonOpen.Enabled = true;

            List<ClassRectangleLatLon> rects = new List<ClassRectangleLatLon>();
            // Rows for which GetRectangle returns null, or whose bounds fail validation, are left
            // out, so the label counts only drawable rows. For example, three selected rows with
            // one missing its north latitude show "selected 2".
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ClassRectangleLatLon rect = GetRectangle(row);
                if (rect != null && ClassRectangles.IsValidRectangle(rect, "ChkPnt51"))
                {
                    rects.Add(rect);
                }
            }


            labelSelected.Text = string.Format("selected {0}", rects.Count);

            // With no drawable rows the main form is asked for a new overlay instead of being
            // given an empty list of rectangles.
            if (rects.Count == 0)
            {
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
            else
            {
                ClassForms.formMarinePlotter.DrawChartRectangles(rects);
            }

            busyDrawing = false;
        }

        /// <summary>
        /// (-180&lt;=180) northWestCornerLongitude, (-90 &lt;= 90) northWestCornerLatitude,(-180 &lt;= 180) southEastCornerLongitude,
        /// (-90 &lt;= 90) southEastCornerLatitude
        /// </summary>
        private ClassRectangleLatLon GetRectangle(DataGridViewRow row)
        {
            // Returns null for a null row or the new-row placeholder; the click handler passes the
            // result to IsValidRectangle, the selection handler passes a null over.
            // Mono adds a row, and selects it, before it sets the row's values.
            if (row == null || row.IsNewRow || row.Cells["ColumnLatN"].Value == null)
            {
                return null;
            }

            // =BBOX Rectangle WGS84
            double northLat = (double)row.Cells["ColumnLatN"].Value;
            double westLon = (double)row.Cells["ColumnLonW"].Value;
            double southLat = (double)row.Cells["ColumnLatS"].Value;
            double eastLon = (double)row.Cells["ColumnLonE"].Value;
            // Each cast needs a boxed double in the cell, which LoadCatalogueCallback and
            // LoadTable store. Only the north latitude cell is checked for null above.
            var rect = new ClassRectangleLatLon(northLat, westLon, southLat, eastLon, "");

            return rect;
        }

        /// <summary>
        /// Catalogue form.
        /// </summary>
        /// <remarks>Can be called from non-catalogue context.</remarks>
        private void Catalogue_DropDownOpening(object sender, EventArgs e)
        {
            try
            {
                // Save needs a catalogue with items and unsaved changes. Delete and Open need the
                // MCG.catalogue file under chartFolder. With an empty chartFolder,
                // GetCataloguePath returns "" and File.Exists("") is false, so both of those items
                // are disabled.
                menuCatalogueSave.Enabled = (catalogue != null) && (catalogue.Items.Count > 0) && catalogue.Modified;
                menuClearSelection.Enabled = dataGridView.SelectedRows.Count > 0;
                menuCatalogueDelete.Enabled = File.Exists(GetCataloguePath());
                menuCatalogueOpen.Enabled = File.Exists(GetCataloguePath());
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1453", "FormMcgCatalogue",
                    string.Format(".Catalogue.DropDownOpening {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }
        /// <summary>
        /// Show dialog to locate a chart catalogue folder.
        /// </summary>
        private void Catalogue_Create(Object sender, EventArgs e)
        {
            // The scan reads the root folder from the registry, while Catalogue_Save writes under
            // chartFolder, which this method does not change. If the two differ, the catalogue is
            // saved in a different folder from the one scanned.
            string mcgRootFolder = ClassRegistry.GetMcgRootFolder();
            if (String.IsNullOrWhiteSpace(mcgRootFolder))
            {
                MessageBox.Show(
                    this,
                    $"The MCG chart catalogue folder is undefined.",
                    $"Could not initialize the MCG catalogue");
                return;
            }
            if (!Directory.Exists(mcgRootFolder))
            {
                MessageBox.Show(
                    this,
                    $"Could not find the MCG chart catalogue folder:\r\n{mcgRootFolder}",
                    $"Could not initialize the MCG catalogue");
                return;
            }

            // The grid is hidden while it is rebuilt so it does not repaint for every added row.
            // Rows.Clear here does not touch rowFileNames; LoadMcgCatalogue clears that list
            // itself.
            this.labelWait.Show();
            this.bTerminate = false;
            dataGridView.Hide();
            dataGridView.Rows.Clear();

            ClassForms.formMarinePlotter.ShowWait(
                true,
                $"Loading the MCG Catalogue ... please wait",
                true, true);

            // LoadMcgCatalogue returns true whenever it found at least one file, even when Stop
            // cut the loop short. That is why the prompt below also checks bTerminate: a stopped
            // scan is never offered for saving.
            bool isModified = LoadMcgCatalogue(mcgRootFolder);

            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

            WindowState = FormWindowState.Normal;
            dataGridView.ClearSelection();
            dataGridView.Show();
            labelWait.Hide();

            if (isModified && (!this.bTerminate) &&
                    MessageBox.Show(this, "Do you want to save the changes?",
                    "The MCG catalogue data has changed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                Catalogue_Save(sender, e);
            }
        }
        /// <summary>
        /// Loads previous catalogue.
        /// </summary>
        private void Catalogue_Open(Object sender, EventArgs e)
        {
            // This first check uses the current chartFolder. chartFolder is then replaced by the
            // registry root and the path is built again, so the else branch below reports when the
            // registry folder holds no catalogue.
            if (!File.Exists(GetCataloguePath()))
            {
                return;
            }
            ClassForms.formMarinePlotter.ShowWait(true, "Opening the MCG catalogue . . . please wait", false, false);

            chartFolder = ClassRegistry.GetMcgRootFolder();
            cataloguePath = GetCataloguePath();
            if (File.Exists(cataloguePath))
            {
                try
                {
                    this.labelWait.Show();
                    ShowStopLoading(true);
                    dataGridView.Rows.Clear();
                    // A new catalogue object replaces the old one. Modified is cleared after the
                    // read so the Save item stays disabled until something changes, and LoadTable
                    // fills the grid only if the read succeeded.
                    catalogue = new ClassCatalogues(ChartType.MCG);
                    if (catalogue.FileOpen(cataloguePath))
                    {
                        catalogue.Modified = false;
                        LoadTable();
                    }

                }
                catch (Exception ex)
                {
                    // Blanking both paths makes SetTitle show "[undefined]" and makes
                    // GetCataloguePath return "", which disables Open and Delete in the menu.
                    chartFolder = cataloguePath = "";

                    MessageBox.Show(
                        this,
                        ex.Message,
                        "Could not open the MCG chart catalogue");
                }
            }
            else
            {
                MessageBox.Show(this,
                   "Could not find the file:\r\n\r\n'" + cataloguePath + "'",
                   "Could not open the catalogue");
            }
            this.ShowStopLoading(false);
            this.labelWait.Hide();

            SetTitle();

            // When this runs from Form_VisibleChanged the form is already visible, so Show changes
            // nothing and does not raise VisibleChanged again.
            Show();

            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

            Activate();
        }

        /// <summary>
        /// Save current grid to the catalogue
        /// </summary>
        private void Catalogue_Save(Object sender, EventArgs e)
        {
            // Refresh repaints the form before the save blocks the UI thread. The catalogue object
            // must be non-null here, which is why Form_Closing saves the settings before it clears
            // the catalogue.
            this.Refresh();

            var cataloguePath = GetCataloguePath();
            if (String.IsNullOrWhiteSpace(cataloguePath))
            {
                MessageBox.Show(
                    this,
                    $"The MCG chart folder is undefined.",
                    $"Could not save the MCG catalogue");
                return;
            }
            catalogue.FileSave(cataloguePath);
        }
        /// <summary>
        /// Delete the catalogue file.
        /// </summary>
        private void Catalogue_Delete(Object sender, EventArgs e)
        {
            string cataloguePath = GetCataloguePath();
            if (String.IsNullOrWhiteSpace(cataloguePath))
            {
                MessageBox.Show(
                    this,
                    $"The MCG chart folder is not defined.",
                    $"Could not delete the catalogue");
                return;
            }
            // With no file on disk the confirmation is skipped and only the grid is cleared. A
            // failed delete is reported, and the grid and label are still cleared. The catalogue
            // object and rowFileNames are left as they were.
            if (File.Exists(cataloguePath))
            {
                if (MessageBox.Show(
                    this, $"{cataloguePath}\r\n\r\nDo you really want to delete the catalogue?",
                    $"Verify: Delete the MCG catalogue",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }

                try
                {
                    File.Delete(cataloguePath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        ex.Message,
                        "Could not delete the catalogue");
                }
            }
            // Clear grid and disable open button.
            dataGridView.Rows.Clear();
            SetLabelCharts(0);
        }
        /// <summary>
        /// Clear the selection
        /// </summary>
        private void Catalogue_ClearSelection(Object sender, EventArgs e)
        {
            // Clearing the selection also raises SelectionChanged, which with no rows selected
            // asks for a new overlay. The explicit call here does the same even when that handler
            // is blocked by busyDrawing.
            dataGridView.ClearSelection();       
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Set the chart scales.
        /// </summary>
        /// <remarks>The scale is not stored in the Catalogue file.</remarks>
        private void Catalogue_GetChartScales(Object sender, EventArgs e)
        {
            // bTerminate is cleared so that the Stop button or ShouldTerminate can end the row
            // loop below.
            ShowWait(true);
            bTerminate = false;
            this.UseWaitCursor = true;

            string mcgRootFolder = ClassRegistry.GetMcgRootFolder();
            if (String.IsNullOrWhiteSpace(mcgRootFolder))
            {
                MessageBox.Show(
                    this,
                    $"The MCG root folder is undefined.",
                    $"Could not get the MCG chart scales");
                return;
            }
            if (!Directory.Exists(mcgRootFolder))
            {
                MessageBox.Show(
                    this,
                    "Could not find the MCG folder\r\n\r\n" + mcgRootFolder,
                    "Could not get the MCG chart scales");
                return;
            }

            dataGridView.Hide();

            int count = 0;
            // The designer disallows user-added rows, so Rows.Count is the number of real chart
            // rows and the progress maximum matches the rows visited.
            int maxCount = dataGridView.Rows.Count;
            
            // Parameter = maximum count in progress bar.
            ClassForms.formMarinePlotter.ProgressBarSetMaximum(maxCount);
            // For each row: the label and progress bar are updated, messages are pumped, and then
            // bTerminate is checked, so Stop takes effect before the next file is read. Rows whose
            // file is missing or will not open keep their current scale.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                SetLabelCharts(++count, maxCount);

                ClassForms.formMarinePlotter.ShowWait(
                    true,
                    $"MCG Get Scale {count} of {maxCount}",
                    true, true);

                // Callback no parameters.
                ClassForms.formMarinePlotter.ProgressBarIncrement();

                Application.DoEvents();
                if (bTerminate)
                {
                    break;
                }

                string pathname = (string)row.Cells["ColumnPath"].Value;
                if (!File.Exists(pathname))
                {
                    continue;
                }
                ClassMcgData mcg = new ClassMcgData();
                if (!mcg.FileOpen(pathname, false, false))
                {
                    continue;
                }

                // Show this row.
                dataGridView.FirstDisplayedScrollingRowIndex = row.Index;

                // The first CSCALE attribute of an M_COVR area is parsed, for example "50000"
                // becomes 50000u, and written to the Scale cell as uint so that SortCompare can
                // parse it. A nonzero cscale already on the object stops the search, so later
                // areas cannot overwrite the value. A value that will not convert is logged and
                // leaves the row unchanged.
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    if (bTerminate)
                    {
                        break;
                    }

                    if (area.acronym == @"M_COVR")
                    {
                        foreach (ushort w in area.attributes.Keys)
                        {
                            ClassAttribute attribute = area.attributes[w];
                            if (attribute.acronym == "CSCALE")
                            {
                                if (mcg.cscale != 0)
                                {
                                    break;
                                }

                                try
                                {
                                    mcg.cscale = Convert.ToUInt32(attribute.value);
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error1454", "FormMcgCatalogue",
                                        $".Catalogue_GetChartScales ... value \"{attribute.value}\" {ex.Message}\r\n{pathname}");
                                    break;
                                }

                                try
                                {
                                    row.Cells["ColumnScale"].Value = mcg.cscale;
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error1455", "FormMcgCatalogue",
                                        $".Catalogue_GetChartScales ... scale [{mcg.cscale}] {ex.Message}\r\n{pathname}");
                                    break;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // The label goes back to the plain total and the grid, hidden for the loop, is shown
            // again.
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            SetLabelCharts(maxCount);
            this.UseWaitCursor = false;
            dataGridView.Show();
            ShowWait(false);
        }

        /// <summary>
        /// Set CM93 chart scales by group.
        /// </summary>
        /// <remarks>The scale is not stored in the Catalogue file.</remarks>
        private void Catalogue_SetCM93Scales(Object sender, EventArgs e)
        {
            // Fixed scales by group letter: B and C both get 150000, D and E both get 50000, and G
            // gets 1. Values are uint to match the Scale parsing in SortCompare. Rows with an
            // empty group, or a group such as "D.MCG" kept from an upper-case extension, match no
            // case and keep their scale.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                switch ((string)row.Cells["ColumnGroup"].Value)
                {
                    case "Z":
                         row.Cells["ColumnScale"].Value = 1500000u;
                        break;

                    case "A":
                        row.Cells["ColumnScale"].Value = 600000u;
                        break;

                    case "B":
                        row.Cells["ColumnScale"].Value = 150000u;
                        break;

                    case "C":
                        row.Cells["ColumnScale"].Value = 150000u;
                        break;

                    case "D":
                        row.Cells["ColumnScale"].Value = 50000u;
                        break;

                    case "E":
                        row.Cells["ColumnScale"].Value = 50000u;
                        break;

                    case "F":
                        row.Cells["ColumnScale"].Value = 15000u;
                        break;

                    case "G":
                        row.Cells["ColumnScale"].Value = 1u;
                        break;
                }
            }
        }

        /// <summary>
        /// Install updates to MCG charts.
        /// </summary>
        /// <remarks>Zip files are created with new edition.</remarks>

        private void Catalogue_UnZip(Object sender, EventArgs e)
        {
            if (this.zipFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            string updateFolder = this.zipFolderBrowserDialog.SelectedPath;
            string[] zipFiles = Directory.GetFiles(updateFolder, "*.zip", SearchOption.TopDirectoryOnly);

            // A folder with no top-level *.zip files ends here; subfolders are not searched.
            if (zipFiles == null || zipFiles.Length == 0)
            {
                this.UseWaitCursor = false;
                dataGridView.Cursor = Cursors.Default;

                MessageBox.Show(
                    this,
                    $"There are no zip-files in:\r\n\n" + updateFolder,                  
                    $"Could not install MCG files");
                return;
            }

            if (MessageBox.Show(
                this,
                $"Found {zipFiles.Length} zip-files\r\n\r\n" +
                $"Do you want to unzip and install these files now?",
                $"Verify unzip and install MCG files",              
                MessageBoxButtons.YesNo) == DialogResult.No)
            {
                return;
            }

            int iUpdated = 0;
            try
            {
                // Each archive is first opened to test it. An archive that cannot be read is
                // logged and then deleted from the chosen folder, so only readable archives are
                // left there afterwards. A failed delete is logged too, and the loop moves on
                // either way.
                foreach (string zipFile in zipFiles)
                {
                    Application.DoEvents();
                    
                    // Test read.
                    ZipFile zip;
                    try
                    {
                        zip = ZipFile.Read(zipFile);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1456", "FormMcgCatalogue",
                            $".FormMcgCatalogue.Catalogue_UnZip ... deleting: {zipFile}\r\n{ex.Message}");

                        try
                        {
                            File.Delete(zipFile);
                        }
                        catch(Exception ex2)
                        {
                            ClassErrors.Write("Error1457", "FormMcgCatalogue",
                                $".FormMcgCatalogue.Catalogue_UnZip ... delete failed\r\n{zipFile}\r\n{ex2.Message}");
                            continue;

                        }
                        continue;
                    }

                    // Base folder name.
                    int pathname = zipFile.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    // A path with no backslash (or host separator, Mono) is skipped without counting, and its ZipFile is not
                    // disposed here.
                    if (pathname >= 0)
                    {
                        string folderName = zipFile.Substring(pathname + 1);
                        folderName = folderName.Replace(".zip", "");
                        folderName = folderName.ToUpper();

                        // Files are extracted into a folder named after the archive under the
                        // registry root. FlattenFoldersOnExtract drops the folder paths stored
                        // inside the archive, so every extracted file lands directly in that
                        // folder.
                        string entryFile = ClassRegistry.GetMcgRootFolder() + "\\" + folderName;

                        // Extract entries.
                        zip.FlattenFoldersOnExtract = true;
                        bool extracted = false;

                        foreach (string name in zip.EntryFileNames)
                        {
                            // Only entries whose upper-cased name contains the folder name are
                            // extracted. With folder "ABC123", "abc123/ABC123-D.mcg" is kept and
                            // "readme.txt" is skipped. Existing files are overwritten without
                            // asking.
                            if (!name.ToUpper().Contains(folderName))
                            {
                                continue;
                            }
                            
                            try
                            {
                                zip[name].Extract(entryFile, ExtractExistingFileAction.OverwriteSilently);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1458", "FormMcgCatalogue", $".FromChartUpdateMethodXML.Catalogue_UnZip ... Zip extract failed: {name}\r\n{ex.Message}");
                                // A failed entry stops that archive and marks it not installed,
                                // even if earlier entries of it were already written. An archive
                                // with no matching entries also counts as not installed.
                                extracted = false;
                                break;
                            }

                            extracted = true;
                        }
                        zip.Dispose();
                        zip = null;

                        if (extracted)
                        {
                            iUpdated++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An unexpected error ends the whole loop, but the summary below still reports how
                // many archives were installed up to that point.
                ClassErrors.Write("Error1459", "FormMcgCatalogue", 
                    $".FormMcgCatalogue.Catalogue_UnZip ... {updateFolder}\\zipFiles.txt\r\n{ex.Message}");
            }

            this.UseWaitCursor = false;
            dataGridView.Cursor = Cursors.Default;


            // The difference between the two totals covers archives that were deleted as
            // unreadable, had no matching entries, failed to extract, or were never reached.
            MessageBox.Show(
                this,
                $"Total updates to install: {zipFiles.Length}\r\n" +
                $"Total updates installed: {iUpdated}\r\n\r\n",
                $"MCG file installation completed");
        }

        /// <summary>
        /// Select charts of one group.
        /// </summary>
        private void Catalogue_SelectGroup(Object sender, EventArgs e)
        {
            // The group letter is taken from the designer Name of the clicked menu item. Any other
            // sender, or an item with another name, selects nothing.
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;
            if (toolStripMenuItem != null)
            {
                if (toolStripMenuItem.Name == "menuGroupZ")
                {
                    SelectGroup("Z");
                }
                else if (toolStripMenuItem.Name == "menuGroupA")
                {
                    SelectGroup("A");
                }
                else if (toolStripMenuItem.Name == "menuGroupB")
                {
                    SelectGroup("B");
                }
                else if (toolStripMenuItem.Name == "menuGroupC")
                {
                    SelectGroup("C");
                }
                else if (toolStripMenuItem.Name == "menuGroupD")
                {
                    SelectGroup("D");
                }
                else if (toolStripMenuItem.Name == "menuGroupE")
                {
                    SelectGroup("E");
                }
                else if (toolStripMenuItem.Name == "menuGroupF")
                {
                    SelectGroup("F");
                }
                else if (toolStripMenuItem.Name == "menuGroupG")
                {
                    SelectGroup("G");
                }
            }
        }

        /// <summary>
        /// Display and open selected MCG chart.
        /// </summary>
        /// <remarks>
        /// ?? Updated catalogue title still not accessible to MarinePlotter.</remarks>
        private bool ChartOpen(DataGridViewRow row, int iChart, int nCharts)
        {
            // The new-row placeholder counts as success so that a caller's loop keeps going to the
            // end.
            if (row.IsNewRow)
            {
                // Declare success on final row ... to enable rendering request.
                return true;
            }

            // The row is scrolled into view and repainted so the user sees which chart is being
            // opened, and it is then deselected.
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            dataGridView.Refresh();
            row.Selected = false;

            string name = (string)row.Cells["ColumnName"].Value;
            string chartPath = (string)row.Cells["ColumnPath"].Value;

            // MCG might have been modified.
            if (ClassMCG.IsLoaded(chartPath))
            {
                // A chart that ClassMCG already reports as loaded counts as opened and is not
                // opened a second time.
                return true;
            }

            if (!File.Exists(chartPath))
            {
                // For the last chart, or a single one, a missing file gives a plain message and
                // false. Earlier charts ask whether to continue: No returns false and stops the
                // caller's loop, Yes returns true and skips this chart. For example, chart 2 of 5
                // missing asks, and chart 5 of 5 missing does not.
                if (nCharts <= iChart)
                {
                    MessageBox.Show(
                        this,
                        $"{chartPath}",
                        $"Chart not found");
                    return false;
                }

                if (MessageBox.Show(
                    this,
                    $"{chartPath}\r\n\r\n" +
                    $"Chart {iChart} of {nCharts} selected charts.\r\n\r\n" +
                    $"Do you want to continue opening charts?",
                    $"Chart not found",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)

                {
                    return false;
                }
                return true;
            }
            this.labelWait.Show();
            // The chart name is kept in SelectedChart but reaches disk only when the settings are
            // next saved. The result of FileOpenMCG is returned as is, so a failed open stops
            // Button_ChartOpen's loop.
            formSettings.SelectedChart = name;
            bool ret = ClassForms.formMarinePlotter.FileOpenMCG(chartPath);
            this.labelWait.Hide();
            return ret;
        }

        /// <summary>
        /// Scan root for mcg files and add each to the catalogue
        ///  ///
        /// Revisions:
        /// 3.3.23 Show scanning progress on small form ... otherwise invisible
        /// </summary>
        private bool LoadMcgCatalogue(string chartFolder)
        {
            // Order of steps: reset the title and flags, clear the grid and rowFileNames
            // synchronously, and start a new catalogue. Only then is the folder scanned, so every
            // file reaches LoadCatalogueCallback with an empty duplicate list.
            SetTitle();

            ShowWait(true);
            bTerminate = false;
            ShowStopLoading(true);

            // Clear row file name list.
            DataGridViewRowClear();
            catalogue = new ClassCatalogues(ChartType.MCG);

            if (!bTerminate)
            {
                ClassForms.formMarinePlotter.ShowWait(true, "Loading the MCG file list . . . please wait", false, false);            

                // Scan folder for MCG files.
                String[] pathnames;
                try
                {
                    // The search covers every subfolder. Any access error aborts the whole scan
                    // with a message and returns false, so RemakeChartCatalogues saves nothing.
                    pathnames = Directory.GetFiles(chartFolder, @"*.mcg", SearchOption.AllDirectories);
                }
                catch (Exception ex)
                {
                    this.SetStatus(@"Could not access the chart files");
                    MessageBox.Show(
                        @"ERROR: FormMcgChartCatalogue.LoadMcgCatalogue ... unexpected" 
                        + "\r\n\r\n" 
                        + ex.ToString(),
                        "Could not access the MCG files");

                    // Complete.
                    ShowWait(false);
                    this.SetStatus("");
                    ShowStopLoading(false);
                    SetLabelCharts(dataGridView.Rows.Count);
                    SetTitle();
                    return false;
                }

                // No files found gives a message and falls through to the common ending, which
                // returns false.
                if (pathnames.Length == 0)
                {
                    MessageBox.Show(
                        this,
                        $"Could not find any MCG files in the folder:\r\n\r\n'" + chartFolder + "'",
                        "Could not load the MCG catalogue");
                }
                else
                {
                    // Parameter = maximum count in progress bar.
                    ClassForms.formMarinePlotter.ProgressBarSetMaximum(pathnames.Length);
                    Application.DoEvents();

                    ShowWait(true);
                    int iFile = 0;
                    foreach (String pathname in pathnames)
                    {
                        // The root prefix is removed to give the name stored in the grid. For
                        // example, root "C:\Charts" and file "C:\Charts\US\X-D.mcg" give
                        // "US\X-D.mcg", whose group is "D". Names therefore include the subfolder,
                        // and duplicates are checked by that relative path.
                        string relativePathname = pathname.Replace(chartFolder + @"\", "");

                        // Bump progress bar.
                        ClassForms.formMarinePlotter.ProgressBarIncrement();

                        ClassForms.formMarinePlotter.ShowWait(
                            true,
                            $"Remaking MCG catalogue from {++iFile} of {pathnames.Length}: {relativePathname}",
                            true, true);
                        
                        Application.DoEvents();
                        if (bTerminate)
                        {
                            break;
                        }

                        // Files for which GetCatalogueData returns null are skipped. The area is
                        // rounded up to a whole number, for example 12.3 becomes 13. A zero scale
                        // is replaced by that area so the row still sorts, and a file whose scale
                        // and area are both zero is not added.
                        ClassImgCatalogueData data = ClassMCG.GetCatalogueData(pathname);
                        if (data != null)
                        {
                            // =BBOX Rectangle WGS84
                            var rect = new ClassRectangleLatLon(data.latN, data.lonW, data.latS, data.lonE, "");

                            // NOTE: INT mcg scale will not load in Microsoft Excel. Make scale INT OR UINT
                            data.area = (uint)Math.Ceiling(rect.GetArea());

                            if ((data.scale == 0) && (data.area > 0))
                            {
                                // Show area in scale column for sorting.
                                data.scale = data.area;
                            }

                            if (data.scale > 0)
                            {
                                try
                                {
                                    // This runs on the UI thread, so LoadCatalogueCallback adds
                                    // the row at once instead of posting it. A failure is logged
                                    // for that file only and the scan continues.
                                    LoadCatalogueCallback(
                                        relativePathname,
                                        data.title,
                                        data.scale,
                                        data.area,
                                        data.latN,
                                        data.lonW,
                                        data.latS,
                                        data.lonE,
                                        pathname,
                                        data.zipFile);
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error1460", "FormMcgCatalogue",
                                        $".LoadMcgCatalogue\r\n{pathname}\r\n{ex.Message}");
                                }
                            }
                        }

                        // Progress text is not updated while the form is minimized.
                        if (WindowState != FormWindowState.Minimized)
                        {
                            SetLabelCharts(dataGridView.Rows.Count, pathnames.Length);
                        }
                    }
                    // Complete.
                    ShowWait(false);
                    this.SetStatus("");
                    ShowStopLoading(false);
                    SetLabelCharts(dataGridView.Rows.Count);
                    SetTitle();
                    return true;
                }
            }

            // Complete.
            ShowWait(false);
            this.SetStatus("");
            ShowStopLoading(false);
            SetLabelCharts(dataGridView.Rows.Count);
            SetTitle();
            return false;
        }

        /// <summary>
        /// Returns "" for a blank folder and otherwise the fixed file name under it, for example
        /// "D:\MCG" gives "D:\MCG\MCG.catalogue". Callers treat "" as undefined.
        /// </summary>
        private string GetCataloguePath()
        {
            if (string.IsNullOrWhiteSpace(chartFolder))
            {
                return "";
            }
            return chartFolder + "\\MCG.catalogue";
        }

        /// <summary>
        /// Offer to save catalogue if modified.
        /// </summary>
        private void ShouldSave()
        {
            // modified is set only by a title edit that was not written back to its file. The flag
            // is cleared whether the user answers Yes or No, so the question is asked once.
            if (this.modified)
            {
                if (MessageBox.Show(this,
                "Do you want to save the MCG simple product catalogue?",
                "The MCG simple catalogue has changed",
                MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Catalogue_Save(null, null);
                }
                this.modified = false;
            }
        }

        /// <summary>
        /// Loads catalogue table with catalogue data.
        /// </summary>
        private void LoadTable()
        {
            // Nothing happens unless the catalogue reports it is open. Rows are rebuilt from the
            // catalogue items with the same group rule as LoadCatalogueCallback, applied to the
            // file name taken from the chart path. rowFileNames is not updated here.
            if (catalogue.IsOpened())
            {
                dataGridView.Hide();
                dataGridView.Rows.Clear();
                foreach (string entryName in catalogue.Items.Keys)
                {
                    // Add rows of entries.
                    ClassCatalogueData data = catalogue.Items[entryName];

                    bool isLoaded = File.Exists(data.ChartPath);

                    var fileName = ClassForms.formMarinePlotter.GetFileName(data.ChartPath);

                    var section = "";

                    int iDash = fileName.LastIndexOf('-');

                    if (iDash > -1)
                    {
                        section = fileName.Substring(iDash + 1);

                        section = section.Replace(".mcg", "");
                    }

                    dataGridView.Rows.Add(
                        isLoaded,
                        section, // chartGroup
                        fileName,
                        data.ChartTitle,
                        data.Scale,
                        data.Area,
                        data.LatN,
                        data.LonW,
                        data.LatS,
                        data.LonE,
                        data.ChartPath,
                        data.ZipFile
                        );
                }
                SetLabelCharts(dataGridView.Rows.Count);
                dataGridView.ClearSelection();
                dataGridView.Show();
            }
        }

        /// <summary>
        /// Indirect first displayed row.
        /// </summary>
        private void SetFirstDisplayedRowIndex(DataGridViewRow row)
        {
            // When called from another thread it posts itself and returns. On the UI thread it
            // scrolls the row to the top and adds it to the selection.
            if (dataGridView.InvokeRequired)
            {
                SetFirstDisplayedRowIndexDelegate pd = SetFirstDisplayedRowIndex;
                try
                {
                    BeginInvoke(pd, row);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1461", "FormMcgCatalogue",
                        string.Format(".SetFirstDisplayedRowIndex: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            row.Selected = true;
        }

        /// <summary>
        /// Change form title-case to displayed marine chart folder.
        /// </summary>
        private void SetTitle()
        {
            // The title shows the text after the last backslash of chartFolder, for example
            // "D:\Charts\MCG" gives "MCG". A folder with no backslash gives an index of -1, so the
            // whole string is shown.
            if (this.InvokeRequired)
            {
                SetTitleDelegate d = SetTitle;
                try
                {
                    BeginInvoke(d);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1462", "FormMcgCatalogue",
                        string.Format(".SetTitle: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            if (string.IsNullOrWhiteSpace(chartFolder))
            {
                Text = @"  MCG Chart Folder - [undefined]";
                return;
            }

            var r = chartFolder.LastIndexOf('\\');
            var s = chartFolder.Substring(r + 1);
            Text = @"  MCG Chart Folder - " + s;
        }

        /// <summary>
        /// Unlike the other helpers, this one uses synchronous Invoke, so the grid and rowFileNames
        /// are empty before LoadMcgCatalogue goes on to scan.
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

                    ClassErrors.Write("Error1463", "FormMcgCatalogue",
                        string.Format(".DataGridViewRowClear: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            dataGridView.Rows.Clear();
            dataGridView.Refresh();
            rowFileNames.Clear();
        }

        /// <summary>
        /// Indirect datagrid sort.
        /// </summary>
        /// <param name="column"></param>
        private void DataGridViewRowSortAssending(DataGridViewColumn column)
        {
            // An ascending sort raises DataGridView_SortCompare for each pair, and
            // DataGridView_Sorted once at the end.
            if (dataGridView.InvokeRequired)
            {
                DataGridViewRowSortAssendingDelegate d = DataGridViewRowSortAssending;
                try
                {
                    BeginInvoke(d, column);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1464", "FormMcgCatalogue",
                        string.Format(".DataGridViewRowSortAssending: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            dataGridView.Sort(column, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Indirectly set catalogue display.
        /// </summary>
        private void SetLabelCharts(int count, int maxCount = 0)
        {
            // With a maximum the label reads, for example, "Charts: 5 of 20"; without one it reads
            // "Charts: 5". Refresh paints the label at once, because the loops that call this keep
            // the UI thread busy.
            if (labelCharts.InvokeRequired)
            {
                SetLabelChartsDelegate d = SetLabelCharts;
                try
                {
                    BeginInvoke(d, count, maxCount);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1465", "FormMcgCatalogue",
                        string.Format(".SetLabelCharts: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            if (maxCount > 0)
            {
                labelCharts.Text = $"Charts: {count} of {maxCount}";
            }
            else
            {
                labelCharts.Text = $"Charts: { count}";
            }
            
            labelCharts.Refresh();
        }

        /// <summary>
        /// Colours the Catalogue drop-down button, posting the change to the UI thread when needed.
        /// </summary>
        private void SetToolStripLabelCatalogues(Color color)
        {
            if (toolStrip.InvokeRequired)
            {
                SetToolStripLabelCataloguesDelegate d = SetToolStripLabelCatalogues;
                try
                {
                    BeginInvoke(d, color);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1466", "FormMcgCatalogue",
                        string.Format(".SetToolStripLabelCatalogues: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            menuCatalogue.BackColor = color;
        }

        /// <summary>
        /// Indirectly show stop loading button.
        /// </summary>
        private void ShowStopLoading(bool state)
        {
            // Shows or hides the Stop button that lets the long loops be cancelled through
            // bTerminate.
            if (buttonStopLoading.InvokeRequired)
            {
                ShowStopLoadingDelegate d = ShowStopLoading;
                try
                {
                    BeginInvoke(d, state);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1467", "FormMcgCatalogue",
                        string.Format(".ShowStopLoading: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            buttonStopLoading.Visible = state;
        }

        /// <summary>
        /// Indirectly show wait.
        /// </summary>
        private void ShowWait(bool state)
        {
            // Refresh paints the wait label at once, so it shows even while a loop holds the UI
            // thread.
            if (labelWait.InvokeRequired)
            {
                ShowWaitDelegate d = ShowWait;
                try
                {
                    BeginInvoke(d, state);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1468", "FormMcgCatalogue",
                        string.Format(".ShowWait: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            labelWait.Visible = state;
            labelWait.Refresh();
        }

        /// <summary>
        /// indirectly set status.
        /// </summary>
        private void SetStatus(string value)
        {
            // Blank text, or text containing "charts selected", uses the normal background. Any
            // other text is shown in pink, for example "Selecting 3 of 10" or an access error.
            if (labelStatus.InvokeRequired)
            {
                SetStatusDelegate d = SetStatus;
                try
                {
                    BeginInvoke(d, value);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1469", "FormMcgCatalogue",
                        string.Format(".SetStatus: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            labelStatus.Text = value;

            if (string.IsNullOrWhiteSpace(value))
            {
                labelStatus.BackColor = SystemColors.Control;
            }
            else
            {
                if (value.Contains("charts selected"))
                {
                    labelStatus.BackColor = SystemColors.Control;
                }
                else
                {
                    labelStatus.BackColor = Color.LightPink;
                }
            }
        }

        /// <summary>
        /// Select MCG products of one group.
        /// </summary>
        private void SelectGroup(string name)
        {
            // The rows of the group are added to the current selection, which is not cleared
            // first. selecting is set while rows are added, so each row change returns at the
            // SelectionChanged guard. The single call after the loop then draws every selected
            // rectangle at once. If Stop ends the loop early, the rows selected so far are still
            // drawn.
            int iRow = 0;
            labelWait.Show();

            this.selecting = true;

            this.bTerminate = false;
            this.ShowStopLoading(true);

            if (dataGridView.Rows.Count > 0)
            {
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    this.SetStatus(string.Format("Selecting {0} of {1}", ++iRow, dataGridView.Rows.Count));
                    Application.DoEvents();
                    if (this.bTerminate)
                    {
                        break;
                    }

                    // The group cell must equal the letter exactly, so empty groups and groups
                    // such as "D.MCG" are never selected.
                    if (name == (string)row.Cells["ColumnGroup"].Value)
                    {
                        row.Selected = true;
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "The table does not contain any data.",
                    "Could not select the group");
            }

            this.selecting = false;
            // Draw selections.
            DataGridView_SelectionChanged(null, null);

            this.ShowStopLoading(false);
            labelWait.Hide();
            this.SetStatus("");
        }

        #endregion Methods

        #region Interface

        /// <summary>
        /// Set catalogue from MarinePlotter Catalogue.
        /// </summary>
        /// <param name="catalogue"></param>
        public void SetCatalogue(ClassCatalogues catalogue)
        {
            // Only the reference is replaced; the grid is not reloaded from the new catalogue.
            this.catalogue = catalogue;
        }

        /// <summary>
        /// Re-create chart catalogue.
        /// </summary>
        /// <param name="chartFolder">Root folder path to search or store catalogue.</param>
        public bool RemakeChartCatalogues(string chartFolder)
        {         
            // The chartFolder parameter hides the field, so the form's own folder and title path
            // are not changed here. The method returns true even when nothing was saved, and false
            // only when an exception is thrown.
            try
            {
                // The catalogue is saved only when the scan found files and ran to the end; it is
                // written to MCG.catalogue in the given folder.
                if (this.LoadMcgCatalogue(chartFolder) && !this.bTerminate)   
                {
                    this.catalogue.FileSave(chartFolder + "\\MCG.catalogue");
                }
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return true;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1470", "FormMcgCatalogue",
                    $".LoadMcgCatalogue failed for:\r\n{chartFolder}\r\n{ex.Message}");
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                return false;
            }
        }

        /// <summary>
        /// Clear selections
        /// </summary>
        public void ClearSelectedCharts()
        {
            // pathnames is cleared as well, so no earlier chart list remains for the next open.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                row.Selected = false;
            }
            pathnames.Clear();
        }
        /// <summary>
        /// Call from elsewhere.
        /// </summary>
        /// <param name="blank">Return blank if there is no catalogue title for the entry</param>
        public string GetTitle(string name, bool blank = false)
        {
            // The upper-cased name is compared with each chart name upper-cased and with ".MCG"
            // removed. For example "x12-d" matches "X12-D.mcg". Scanned names include their
            // subfolder, such as "US\X12-D.mcg", so the caller must pass that folder as well. The
            // first match wins.
            name = name.ToUpper();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (((string)row.Cells["ColumnName"].Value).ToUpper().Replace(".MCG", "") == name)
                {
                    return (string)row.Cells["ColumnTitle"].Value;
                }
            }

            if (blank)
            {
                return "";
            }

            // Without blank, a placeholder text is returned in place of a title.
            return $"<no catalogue data>";
        }

        /// <summary>
        /// GetChartScales() can take a while, allow call from other program.
        /// </summary>
        public void GetChartScales()
        {
            // Runs the same scan as the menu item. The sender and event arguments are not used
            // there.
            this.Catalogue_GetChartScales(null, null);
        }

        /// <summary>
        /// Show loading for DND Point of Interest open.
        /// </summary>
        public void ShowLoading(bool loading)
        {
            // Shows or hides the form's own wait label only.
            ShowWait(loading);
        }

        /// <summary>
        /// Indirect called when MarinePlotter is opening the file.
        /// </summary>
        /// 
        /// Revisions:
        /// 3.3.23 CreateControl() debug ... doesn't prevent form deleted while in use at line 1.2165 in this.DataGridViewRowClear.
        public void SetChartOpeningStatus(string pathname, string status)
        {
            // ?? Avoid showing the form when MarinePlotter deletes it on exit.
            try
            {
                // A hidden form is not updated. Reading Visible is wrapped in a try, and its
                // failure ignored, so a call that arrives while the form is being torn down does
                // not throw.
                if (!this.Visible)
                {
                    return;
                }
            }
            catch (Exception)
            {
                // Ignored.
            }

            try
            {
                // CreateControl makes sure a window handle exists, because InvokeRequired reports
                // false when there is no handle, even when the call comes from another thread.
                this.CreateControl();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2214", "FormMcgCatalogue",
                    $".SetChartOpeningStatus: CreateControl failed ... {ex.Message}");
            }

            if (dataGridView.InvokeRequired)
            {
                SetChartOpeningStatusDelegate d = SetChartOpeningStatus;
                try
                {
                    // Synchronous Invoke makes the caller wait until the row colour has changed.
                    Invoke(d, pathname, status);
                }
                catch (Exception e)
                {

                    ClassErrors.Write("Error1471", "FormEncCatalogue",
                        string.Format(".SetChartOpeningStatus: Invoke failed ... {0}", e.Message));
                }

                return;
            }

            if (!IsLoaded())
            {
                return;
            }

            // Paths are compared without regard to case and only the first matching row is
            // updated. The grid scrolls so that the row above the match is at the top, which keeps
            // the match from sitting on the top edge; row 0 stays at 0. An unknown status leaves
            // the colour as it is but still scrolls and deselects.
            pathname = pathname.ToLower();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string rowPathname = ((string)row.Cells["ColumnPath"].Value).ToLower();
                if (pathname == rowPathname)
                {
                    if (row.Index == 0)
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    }
                    else
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index - 1;
                    }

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
                        default:
                            break;
                    }

                    try
                    {
                        // Throws an exception when the form is disposed.
                        row.Selected = false;
                    }
                    catch (Exception)
                    {
                        // Ignored.
                    }
                    dataGridView.Refresh();
                    break;
                }
            }
        }

        /// <summary>
        /// Indirect enable open button delegate.
        /// </summary>
        /// <param name="value"></param>
        private void EnableOpenButton(bool value)
        {
            // Posts itself to the UI thread when needed, and then enables or disables the toolbar
            // Open button.
            if (toolStrip.InvokeRequired)
            {
                EnableOpenButtonDelegate d = EnableOpenButton;
                BeginInvoke(d, value);
                   return;
            }

            buttonOpen.Enabled = value;
        }

        /// <summary>
        /// Stop loading.
        /// </summary>
        public void ShouldTerminate()
        {
            // Sets the flag only. Each loop sees it at its next check, which comes after an
            // Application.DoEvents call.
            bTerminate = true;
        }

        /// <summary>
        /// Catalogue is loaded.
        /// </summary>
        public bool IsLoaded()
        {
            // Any row at all counts as loaded, whatever its check column shows.
            return dataGridView.Rows.Count > 0;
        }
        #endregion Interface

        #region Event Handlers

        /// <summary>
        /// Name select entry changed.
        /// </summary>
        private void TextBox_SelectChanged(object sender, EventArgs e)
        {
            // The Select button needs non-blank text after trimming.
            string match = textBoxSelect.Text.Trim();

            buttonSelect.Enabled = !string.IsNullOrWhiteSpace(match);
        }

        /// <summary>
        /// Select new root folder for imagery.
        /// </summary>
        private void Button_SelectFolder(Object sender, EventArgs e)
        {
            // The grid and catalogue are cleared before the dialog opens, so Cancel leaves an
            // empty grid, blank paths and an "[undefined]" title. OK stores the folder in the
            // registry and loads its MCG.catalogue if there is one. Otherwise the grid stays empty
            // until a catalogue is created.
            this.Refresh();

            SetLabelCharts(0);
            SetStatus("");
            dataGridView.Rows.Clear();
            catalogue = new ClassCatalogues(ChartType.MCG);

            chartFolder = ClassRegistry.GetMcgRootFolder();

            folderBrowserDialog.Description = @"MCG chart and catalogue folder . . .";
            folderBrowserDialog.SelectedPath = chartFolder;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Update registry.
                ClassRegistry.SetMcgRootFolder(folderBrowserDialog.SelectedPath);

                // Dialog starting folder.
                chartFolder = folderBrowserDialog.SelectedPath;

                cataloguePath = GetCataloguePath();
                if (File.Exists(cataloguePath))
                {
                    try
                    {
                        catalogue = new ClassCatalogues(ChartType.MCG);
                        if (catalogue.FileOpen(cataloguePath))
                        {
                            LoadTable();
                        }
                    }
                    catch (Exception ex)
                    {
                        chartFolder = cataloguePath = "";

                        MessageBox.Show(
                            this,
                            ex.Message,
                            @"Could not open the MCG chart catalogue");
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
        /// ?? Seems to work better when called from MarinePlotter context.
        /// </summary>
        private void Button_ChartOpen(object sender, EventArgs e)
        {
            // labelWait is shown, pathnames and bTerminate are reset, and the Open button is
            // disabled while charts are opened.
            Refresh();

            this.labelWait.Show();

            this.pathnames.Clear();
            this.bTerminate = false;
            this.buttonOpen.Enabled = false;
            this.textBoxSelect.BackColor = Color.White;

            int iChart = 0;
            // The total used in the label and progress bar is the number of rows in the grid, not
            // the number selected. With 100 rows and 3 selected, the label reads "1 of 100", then
            // "2 of 100", and so on.
            int nChart = dataGridView.Rows.Count;
            if (nChart == 0)
            {
                dataGridView.Cursor = Cursors.Default;
                MessageBox.Show(
                    this,
                    "No charts selected.",
                    $"Could not open the charts");
                return;
            }

            ClassForms.formMarinePlotter.ProgressBarSetMaximum(nChart);
            // Only selected rows are opened, in the grid's selection order. The loop stops when
            // bTerminate is set or when ChartOpen returns false, which happens when the user
            // declines to continue or an open fails.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                ++iChart;
                if (this.bTerminate)
                {
                    break;
                }

                if (row.IsNewRow)
                {
                    continue;
                }

                SetLabelCharts(iChart, nChart);
                string name = (string)row.Cells["ColumnName"].Value;
                ClassForms.formMarinePlotter.ShowWait(true, 
                    $"Selecting MCG {iChart} of {nChart}: {name}",
                    true, true);

                if (!ChartOpen(row, iChart, nChart))
                {
                    break;
                }
            }

            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

            if (nChart > 0)
            {
                // Ignored for first call ... probably not started.
                ClassForms.formMarinePlotter.ShouldRedraw();

                // ?? Appears to have started a MarinePlotter wait cursor, visually overridden by this.UseWaitCursor.
                this.UseWaitCursor = true;

                this.dataGridView.Cursor = Cursors.Default;
                this.buttonOpen.Enabled = true;
                this.UseWaitCursor = false;

                this.labelWait.Hide();
            }
            else
            {
                this.UseWaitCursor = false;
                this.buttonOpen.Enabled = true;
                this.dataGridView.Cursor = Cursors.Default;

                MessageBox.Show(
                    this,
                    "No selected charts are available.",
                    @"Could not open the charts");
            }
        }

        /// <summary>
        /// Scroll to the next chart title containing the selection text.
        /// </summary>
        private void Button_ChartSelect(object sender, EventArgs e)
        {
            // The search starts one row past the last match and goes to the end without wrapping.
            // For example, with 10 rows, the last match at row 7 and the only other match at row
            // 2, rows 8 and 9 are checked and the box turns pink. The next click wraps to 0 and
            // finds row 2.
            textBoxSelect.BackColor = Color.White;
            var match = textBoxSelect.Text.Trim().ToLower();
            var matchChartName = match.Contains("-");

            if (string.IsNullOrWhiteSpace(match))
            {
                return;
            }

            // Any earlier selection is cleared so that only the found row stays selected.
            ClearSelectedCharts();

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

                // Text containing a dash is first matched against the chart name, and the title is
                // tried for every row either way. Both comparisons are lower-case.
                if (matchChartName)
                {
                   if (((string)row.Cells["ColumnName"].Value).ToLower().Contains(match))
                    {
                        row.Selected = true;
                        dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                        return;
                    }
                }  

                // Match title.
                if (((string)row.Cells["ColumnTitle"].Value).ToLower().Contains(match))
                {
                    row.Selected = true;
                    dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
            }

            textBoxSelect.BackColor = Color.LightPink;
        }

        /// <summary>
        /// Asks every running loop to stop at its next check.
        /// </summary>
        private void Button_Stop(object sender, EventArgs e)
        {
            this.ShouldTerminate();
        }

        private void Menu_Opening(object sender, CancelEventArgs e)
        {
            // Both context-menu items need at least one selected row.
            bool enable = dataGridView.SelectedRows.Count > 0;

            menuUnselect.Enabled = enable;
            menuCloseChart.Enabled = enable;
        }

        private void Menu_CloseChart(object sender, EventArgs e)
        {
            bool bClosedChart = false;
            // Each selected row whose Name cell ClassMCG reports as loaded is closed through the
            // main form and deselected. The map is redrawn once at the end, and only if something
            // was closed.
            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                string pathname = (string)row.Cells["ColumnName"].Value;
                if (ClassMCG.IsLoaded(pathname))
                {
                    ClassForms.formMarinePlotter.FileClose(pathname, true);
                    row.Selected = false;
                    bClosedChart = true;
                }
            }

            if (bClosedChart)
            {
                ClassForms.formMarinePlotter.ShouldRedraw();
            }
        }

        private void Menu_Unselect(object sender, EventArgs e)
        {
            // Clears the grid selection only.
            dataGridView.ClearSelection();
        }

        /// <summary>
        /// Show user help file
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help with an empty topic.
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// Loads user's initial form settings.
        /// </summary>
        private void LoadFormSettings()
        {
            // Reload settings from disk.
            formSettings.Reload();

            // Reload drops any unsaved setting values first. GetValidFormLocation receives the
            // size by reference and may change it together with the location.
            var size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;

            textBoxSelect.Text = formSettings.SelectedTitle;

            chartFolder = formSettings.ChartFolder;
            cataloguePath = formSettings.ChartFile;
        }

        /// <summary>
        /// Saves user's form settings.
        /// </summary>
        private void SaveFormSettings()
        {
            // A client instance never writes settings. The window is set to Normal first so that
            // Location and Size hold the restored bounds, and ShouldSave gets its chance to save
            // before the folder paths are stored.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            // Save current dialog settings.
            // WindowState not applied at form initialization and invalidates the saved form size and location.
            this.WindowState = FormWindowState.Normal;

            ShouldSave();

            formSettings.SelectedTitle = textBoxSelect.Text;

            formSettings.ChartFolder = chartFolder;
            formSettings.ChartFile = cataloguePath;

            formSettings.FormLocation = this.Location;
            formSettings.FormSize = this.Size;

            // Save user's settings.
            formSettings.Save();
        }

        #region Form events

        /// <summary>
        /// Form loaded.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // No action taken.
        }

        /// <summary>
        /// Form close box clicked.
        /// </summary>
        private void Form_OK(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Form close box clicked.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing form ... hide form.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Save any text typed.
            formSettings.SelectedTitle = textBoxSelect.Text;

            // The result is copied before the form hides. Settings are saved before catalogue is
            // set to null, because ShouldSave may call Catalogue_Save, which needs the catalogue.
            // Cancelling the close keeps the form object alive; Hide raises VisibleChanged with
            // Visible false, so no reload happens until the form is shown again.
            this.specialResult = this.DialogResult;

            dataGridView.Rows.Clear();

            ClassHelp.Close(this, "");

            // Save user's settings.
            SaveFormSettings();

            // Cleanup.
            pathnames.Clear();
            catalogue = null;

            // Don't dispose ... it gets re-opened.
            e.Cancel = true;

            GC.Collect();
            this.Hide();

            // MarinePlotter seems to disappear unless this is here.
            if (Owner != null)
            {
                Owner.Activate();
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Indirect request to finish the form.
        /// </summary>
        public void FormFinalClose()
        {
            // bTerminate stops any running loop. Settings are saved here and again inside
            // Form_Closing, which Close raises; the second ShouldSave does not ask again because
            // the first one cleared modified.
            this.bTerminate = true;

            // Save user's settings.
            SaveFormSettings();

            Close();
        }

        /// <summary>
        /// Form shown.
        /// </summary>
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // Reopens the catalogue data when user hides and shows this form.
            try
            {
                // Each time the form becomes visible, the catalogue is read again from the
                // MCG.catalogue under the registry root, replacing the grid.
                if (this.Visible)
                {
                    Catalogue_Open(sender, e);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2187", "FormMcgCatalogue",
                    $".Form_VisibleChanged: {ex.Message}");
            }
        }
        #endregion Event Handlers

        /// <summary>
        /// This class's persistent user settings.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// Each property is stored under its own name as a user-scoped value. The defaults
            /// shown apply when nothing has been saved yet, and the default size matches the form's
            /// MinimumSize.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string ChartFile
            {
                get { return (string)this["ChartFile"]; }
                set { this["ChartFile"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string ChartFolder
            {
                get { return (string)this["ChartFolder"]; }
                set { this["ChartFolder"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string SelectedTitle
            {
                get { return (string)this["SelectedTitle"]; }
                set { this["SelectedTitle"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string SelectedChart
            {
                get { return (string)this["SelectedChart"]; }
                set { this["SelectedChart"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("CenterScreen")]
            public FormStartPosition FormStartPosition
            {
                get { return (FormStartPosition)this["FormStartPosition"]; }
                set { this["FormStartPosition"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("Normal")]
            public FormWindowState FormWindowState
            {
                get { return (FormWindowState)this["FormWindowState"]; }
                set { this["FormWindowState"] = value; }
            }
            /// <summary>
            /// Form top left corner.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            /// <summary>
            /// Form height and width
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("532, 220")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the tooltip and context menu held by components before the base form is
            // disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and wires every handler used above. The grid has no user-added row,
        /// selects whole rows and leaves only the Title column editable, which the validation
        /// handlers rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMcgCatalogue));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnGroup = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
            this.labelWait = new System.Windows.Forms.Label();
            this.labelCharts = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.zipFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolStrip = new MarinePlotter.ToolStripEx();
            this.toolStripFolder = new System.Windows.Forms.ToolStripButton();
            this.menuCatalogue = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuCatalogueCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueUnZip = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueCM93Scales = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupZ = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupA = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupB = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupD = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupE = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupF = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGroupG = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonOpen = new System.Windows.Forms.ToolStripButton();
            this.labelSelected = new System.Windows.Forms.ToolStripLabel();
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
            this.ColumnGroup,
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
            this.dataGridView.Size = new System.Drawing.Size(509, 96);
            this.dataGridView.TabIndex = 7;
            this.toolTip.SetToolTip(this.dataGridView, "Charts of selected catalogue");
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClicked);
            this.dataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValidated);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.DataGridView_CellValidating);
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
            this.ColumnX.ToolTipText = "If checked, file exists";
            this.ColumnX.Width = 25;
            // 
            // ColumnGroup
            // 
            this.ColumnGroup.FillWeight = 25F;
            this.ColumnGroup.HeaderText = "G";
            this.ColumnGroup.MinimumWidth = 25;
            this.ColumnGroup.Name = "ColumnGroup";
            this.ColumnGroup.ReadOnly = true;
            this.ColumnGroup.ToolTipText = "Group Z,A,B,C,D,E,F, or G";
            this.ColumnGroup.Width = 25;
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
            this.ColumnScale.ReadOnly = true;
            this.ColumnScale.ToolTipText = "Chart scale 1:Value";
            this.ColumnScale.Width = 60;
            // 
            // ColumnArea
            // 
            this.ColumnArea.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnArea.FillWeight = 80F;
            this.ColumnArea.HeaderText = "Area";
            this.ColumnArea.Name = "ColumnArea";
            this.ColumnArea.ReadOnly = true;
            this.ColumnArea.ToolTipText = "Chart area in nautical miles";
            // 
            // ColumnLatN
            // 
            this.ColumnLatN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatN.FillWeight = 80F;
            this.ColumnLatN.HeaderText = "North lat";
            this.ColumnLatN.Name = "ColumnLatN";
            this.ColumnLatN.ReadOnly = true;
            this.ColumnLatN.ToolTipText = "Top edge of area rectangle  +North  -South";
            this.ColumnLatN.Width = 80;
            // 
            // ColumnLonW
            // 
            this.ColumnLonW.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonW.HeaderText = "West lon";
            this.ColumnLonW.Name = "ColumnLonW";
            this.ColumnLonW.ReadOnly = true;
            this.ColumnLonW.ToolTipText = "Left edge of area rectangle  +East  -West";
            // 
            // ColumnLatS
            // 
            this.ColumnLatS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatS.HeaderText = "South lat";
            this.ColumnLatS.Name = "ColumnLatS";
            this.ColumnLatS.ReadOnly = true;
            this.ColumnLatS.ToolTipText = "Bottom edge of area rectange  +North  -South";
            // 
            // ColumnLonE
            // 
            this.ColumnLonE.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonE.HeaderText = "East lon";
            this.ColumnLonE.Name = "ColumnLonE";
            this.ColumnLonE.ReadOnly = true;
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
            this.menuCloseChart.ToolTipText = "Close chart or charts.";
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
            this.textBoxSelect.Location = new System.Drawing.Point(251, 33);
            this.textBoxSelect.Name = "textBoxSelect";
            this.textBoxSelect.Size = new System.Drawing.Size(207, 20);
            this.textBoxSelect.TabIndex = 4;
            this.toolTip.SetToolTip(this.textBoxSelect, "Enter full or partial chart name \r\nExample: san diego");
            this.textBoxSelect.TextChanged += new System.EventHandler(this.TextBox_SelectChanged);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.AutoSize = true;
            this.buttonSelect.Enabled = false;
            this.buttonSelect.Location = new System.Drawing.Point(464, 31);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(47, 23);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "&Select";
            this.toolTip.SetToolTip(this.buttonSelect, "Select the next chart \r\ncontaining the text in \r\nthe title");
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.Button_ChartSelect);
            // 
            // buttonStopLoading
            // 
            this.buttonStopLoading.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonStopLoading.AutoSize = true;
            this.buttonStopLoading.BackColor = System.Drawing.Color.Yellow;
            this.buttonStopLoading.Location = new System.Drawing.Point(220, 131);
            this.buttonStopLoading.Name = "buttonStopLoading";
            this.buttonStopLoading.Size = new System.Drawing.Size(76, 23);
            this.buttonStopLoading.TabIndex = 9;
            this.buttonStopLoading.Text = "&Stop loading";
            this.toolTip.SetToolTip(this.buttonStopLoading, "Stop loading the catalogue");
            this.buttonStopLoading.UseVisualStyleBackColor = false;
            this.buttonStopLoading.Visible = false;
            this.buttonStopLoading.Click += new System.EventHandler(this.Button_Stop);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "MCG chart and catalogue folder . . .";
            // 
            // labelWait
            // 
            this.labelWait.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.Color.Yellow;
            this.labelWait.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWait.Location = new System.Drawing.Point(171, 106);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(175, 22);
            this.labelWait.TabIndex = 8;
            this.labelWait.Text = "Busy . . . please wait";
            this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWait.Visible = false;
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
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(172, 36);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(73, 13);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "&Title contains:";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "catalogue";
            this.saveFileDialog.FileName = "MCG.catalogue";
            this.saveFileDialog.Filter = "MCG Catalogues (*.catalogue)|*.catalogue|Chart list (*.chartList)|*.chartList|All" +
    " files(*.*)|*.*";
            // 
            // zipFolderBrowserDialog
            // 
            this.zipFolderBrowserDialog.Description = "MCG zip-files folder (MCG zip-files to decompress and install) . . .";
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
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.AutoSize = true;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(464, 2);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(47, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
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
            this.toolStripFolder.ToolTipText = "Select a folder which \r\ncontains raster charts\r\nor MCG folders\r\n";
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
            this.menuCatalogueUnZip,
            this.menuCatalogueCM93Scales,
            this.toolStripMenuItem1,
            this.menuClearSelection,
            this.toolStripMenuItem2,
            this.selectToolStripMenuItem});
            this.menuCatalogue.Image = ((System.Drawing.Image)(resources.GetObject("menuCatalogue.Image")));
            this.menuCatalogue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuCatalogue.Name = "menuCatalogue";
            this.menuCatalogue.Size = new System.Drawing.Size(74, 22);
            this.menuCatalogue.Text = "&Catalogue";
            this.menuCatalogue.DropDownOpening += new System.EventHandler(this.Catalogue_DropDownOpening);
            // 
            // menuCatalogueCreate
            // 
            this.menuCatalogueCreate.Name = "menuCatalogueCreate";
            this.menuCatalogueCreate.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueCreate.Text = "&Create...";
            this.menuCatalogueCreate.ToolTipText = "Create the folder\'s MCG.catalogue.";
            this.menuCatalogueCreate.Click += new System.EventHandler(this.Catalogue_Create);
            // 
            // menuCatalogueOpen
            // 
            this.menuCatalogueOpen.Name = "menuCatalogueOpen";
            this.menuCatalogueOpen.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueOpen.Text = "&Open...";
            this.menuCatalogueOpen.ToolTipText = "Open an existing catalogue.";
            this.menuCatalogueOpen.Click += new System.EventHandler(this.Catalogue_Open);
            // 
            // menuCatalogueSave
            // 
            this.menuCatalogueSave.Name = "menuCatalogueSave";
            this.menuCatalogueSave.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueSave.Text = "&Save";
            this.menuCatalogueSave.ToolTipText = "Save the folder\'s MCG.catalogue. ";
            this.menuCatalogueSave.Click += new System.EventHandler(this.Catalogue_Save);
            // 
            // menuCatalogueDelete
            // 
            this.menuCatalogueDelete.Name = "menuCatalogueDelete";
            this.menuCatalogueDelete.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueDelete.Text = "&Delete...";
            this.menuCatalogueDelete.ToolTipText = "Delete the folder\'s MCG.catalogue.";
            this.menuCatalogueDelete.Click += new System.EventHandler(this.Catalogue_Delete);
            // 
            // menuCatalogueUnZip
            // 
            this.menuCatalogueUnZip.Name = "menuCatalogueUnZip";
            this.menuCatalogueUnZip.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueUnZip.Text = "&Install zip-files...";
            this.menuCatalogueUnZip.Click += new System.EventHandler(this.Catalogue_UnZip);
            // 
            // menuCatalogueCM93Scales
            // 
            this.menuCatalogueCM93Scales.Name = "menuCatalogueCM93Scales";
            this.menuCatalogueCM93Scales.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueCM93Scales.Text = "CM93 group scales";
            this.menuCatalogueCM93Scales.Click += new System.EventHandler(this.Catalogue_SetCM93Scales);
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
            this.menuClearSelection.Click += new System.EventHandler(this.Catalogue_ClearSelection);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGroupZ,
            this.menuGroupA,
            this.menuGroupB,
            this.menuGroupC,
            this.menuGroupD,
            this.menuGroupE,
            this.menuGroupF,
            this.menuGroupG});
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.selectToolStripMenuItem.Text = "Select CM93 &group";
            this.selectToolStripMenuItem.ToolTipText = "Select CM93 MCG goups.";
            // 
            // menuGroupZ
            // 
            this.menuGroupZ.AutoToolTip = true;
            this.menuGroupZ.Name = "menuGroupZ";
            this.menuGroupZ.Size = new System.Drawing.Size(135, 22);
            this.menuGroupZ.Text = "&Z overview";
            this.menuGroupZ.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupA
            // 
            this.menuGroupA.AutoToolTip = true;
            this.menuGroupA.Name = "menuGroupA";
            this.menuGroupA.Size = new System.Drawing.Size(135, 22);
            this.menuGroupA.Text = "&A overview";
            this.menuGroupA.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupB
            // 
            this.menuGroupB.AutoToolTip = true;
            this.menuGroupB.Name = "menuGroupB";
            this.menuGroupB.Size = new System.Drawing.Size(135, 22);
            this.menuGroupB.Text = "&B general";
            this.menuGroupB.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupC
            // 
            this.menuGroupC.AutoToolTip = true;
            this.menuGroupC.Name = "menuGroupC";
            this.menuGroupC.Size = new System.Drawing.Size(135, 22);
            this.menuGroupC.Text = "&C coastal";
            this.menuGroupC.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupD
            // 
            this.menuGroupD.AutoToolTip = true;
            this.menuGroupD.Name = "menuGroupD";
            this.menuGroupD.Size = new System.Drawing.Size(135, 22);
            this.menuGroupD.Text = "&D approach";
            this.menuGroupD.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupE
            // 
            this.menuGroupE.AutoToolTip = true;
            this.menuGroupE.Name = "menuGroupE";
            this.menuGroupE.Size = new System.Drawing.Size(135, 22);
            this.menuGroupE.Text = "&E harbour";
            this.menuGroupE.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupF
            // 
            this.menuGroupF.AutoToolTip = true;
            this.menuGroupF.Name = "menuGroupF";
            this.menuGroupF.Size = new System.Drawing.Size(135, 22);
            this.menuGroupF.Text = "&F birthing";
            this.menuGroupF.Click += new System.EventHandler(this.Catalogue_SelectGroup);
            // 
            // menuGroupG
            // 
            this.menuGroupG.AutoToolTip = true;
            this.menuGroupG.Name = "menuGroupG";
            this.menuGroupG.Size = new System.Drawing.Size(135, 22);
            this.menuGroupG.Text = "&G birthing";
            this.menuGroupG.Click += new System.EventHandler(this.Catalogue_SelectGroup);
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
            // FormMcgCatalogue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(516, 181);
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
            this.Name = "FormMcgCatalogue";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "  MCG Chart Catalogue";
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
    }
}
