/*
 * Converts CM93 chart cells into MCG files and lets the user choose which cells to convert. The
 * cell list comes from ClassCM93: LoadCells either opens the saved coverage file or scans the CM93
 * folder, and FillGrid then builds one grid row per cell with the ClassCM93Coverage in the row's
 * Tag. A cell's selection lives in its selected field and is copied into ColumnX, whether it is
 * changed here, on the chart or by group. Convert walks ClassCM93's sorted list of selected cells
 * and calls ClassCM93.Read for each one. The scanning, converting and stop flags are shared
 * between these loops and the UI events that DoPendingEvents lets run between cells.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// CM93 to MCG converter. It lists the CM93 cells (read from the cells' headers, or from the
    /// coverage list saved after the last scan), lets the user select cells here, on the chart or
    /// by group, and converts the selected cells one by one with ClassCM93 into MCG files and logs.
    /// </summary>
    public class FormCM93toMCG : Form
    {
        /// <summary>
        /// FlatLayers writes each MCG into one folder per CM93 level (Z, A to G) under the MCG
        /// folder; FolderTree repeats the CM93 folder tree there.
        /// </summary>
        public enum MAKEMODE { FolderTree, FlatLayers }

        #region Variables

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Set by InitializeCM93 and cleared by every load and every folder change, so the next
        /// Convert or load initializes ClassCM93 again for the current folders.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// Either flag makes IsBusy true, so a second load or conversion started from the UI
        /// returns at once.
        /// </summary>
        private bool scanning = false;
        private bool converting = false;
        /// <summary>
        /// Read by the scan and conversion loops between files; set by Convert(false) and
        /// ShouldTerminate, and cleared when a new run starts.
        /// </summary>
        private bool stop = false;
        /// <summary>
        /// Prefix such as "3 of 12: cell.B" that SetStatusWriting puts before each step text; empty
        /// outside a conversion.
        /// </summary>
        private string statusCell = "";

        /// <summary>
        /// Names of MCGs (without ".mcg") found faulty when read; their cells are selected and
        /// converted again with overwrite.
        /// </summary>
        private readonly SortedSet<string> remakeList = new SortedSet<string>();

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuCells;
        public ToolStripMenuItem menuSelectCell;
        private ToolStripMenuItem menuSelectGroups;
        private ToolStripMenuItem menuUnselectAll;
        private ToolStripMenuItem menuFitSelected;
        private ToolStripMenuItem menuConvert;
        private ToolStripMenuItem menuConvertStart;
        private ToolStripMenuItem menuOverwrite;
        private ToolStripMenuItem menuFlatLayers;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuDisplayCoverage;
        private ToolStripMenuItem menuViewLogs;
        private Label labelCM93;
        private Label labelCM93Folder;
        private Label labelMCG;
        private Label labelMcgFolder;
        private Button buttonCM93Folder;
        private Button buttonMcgFolder;
        private Button buttonLoad;
        private Button buttonRescan;
        private Button buttonClose;
        private Label labelStatus;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnCell;
        private DataGridViewTextBoxColumn ColumnLevel;
        private DataGridViewTextBoxColumn ColumnStatus;
        private DataGridViewTextBoxColumn ColumnMCG;
        private FolderBrowserDialog folderBrowserDialog;

        #endregion Variables

        #region Constructors

        public FormCM93toMCG()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        #endregion Constructors

        #region Public

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves settings; a client just reloads them.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            // Host and client both then apply the stored values to the form.
            LoadFormSettings();
        }

        public MAKEMODE MakeMode
        {
            // Read from the menu check each time, so a change takes effect on the next read
            // without any save.
            get { return menuFlatLayers.Checked ? MAKEMODE.FlatLayers : MAKEMODE.FolderTree; }
        }

        /// <summary>
        /// The plot draws the CM93 cell coverage while this is checked.
        /// </summary>
        public bool DisplayCoverage
        {
            get { return menuDisplayCoverage.Checked; }
        }

        public bool IsBusy()
        {
            // True during a load or scan and during a conversion; Convert and LoadCells both
            // refuse to start while it holds.
            return scanning || converting;
        }

        public bool IsConverting()
        {
            return converting;
        }

        /// <summary>
        /// True when a row of the cell list is selected (the cell under the mouse on the chart).
        /// </summary>
        public bool CellSelected()
        {
            // Reads the grid's selected row, not the ticks in ColumnX.
            return dataGridView.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Starts converting the selected cells, or with false asks a running conversion to stop.
        /// </summary>
        public async void Convert(bool start)
        {
            // Stopping only sets flags. The loop below sees stop before its next cell, and
            // ClassCM93 is asked to end the current Read; if that Read returns false, the row
            // shows "stopped" rather than "failed".
            if (!start)
            {
                stop = true;
                ClassCM93.ShouldTerminate();
                return;
            }
            if (IsBusy()) return;

            // The list is taken once at the start, so cells selected during the run are not part
            // of it.
            List<ClassCM93Coverage> list = ClassCM93.GetSortedSelectedCoverageList();
            if (list.Count == 0)
            {
                MessageBox.Show(this, "Select the CM93 cells to convert first.", "No CM93 cells are selected");
                return;
            }
            // ClassCM93 is initialized only if no earlier load or conversion has done so for the
            // current folders.
            if (!initialized && !await InitializeCM93())
            {
                return;
            }

            // From here until the end of the loop the menu item shows "Stop converting", and
            // Menu_Convert passes !converting, so a click during the run stops it.
            converting = true;
            stop = false;
            menuConvertStart.Text = "&Stop converting";
            UseWaitCursor = true;
            int count = 0;
            int failed = 0;
            foreach (ClassCM93Coverage c in list)
            {
                // Lets waiting UI events run, such as a Stop click, before each cell.
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (stop) break;
                count++;
                statusCell = string.Format("{0} of {1}: {2}", count, list.Count, Path.GetFileName(c.pathname));
                SetStatusWriting("");

                string mcgPathname = ClassCM93.GetMcgPathname(c.pathname);
                // A cell whose MCG name is in remakeList is converted with overwrite even when the
                // overwrite menu item is unchecked.
                bool remake = remakeList.Contains(Path.GetFileNameWithoutExtension(mcgPathname));
                try
                {
                    // A folder that cannot be created counts the cell as failed and skips it, and
                    // its row status is left unchanged.
                    Directory.CreateDirectory(Path.GetDirectoryName(mcgPathname));
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2263", "FormCM93toMCG", string.Format(".Convert ... {0}\r\n{1}", mcgPathname, ex.Message));
                    failed++;
                    continue;
                }

                // The cell is marked and drawn as converting on the plot before the long Read
                // begins.
                c.converting = true;
                ClassForms.formMarinePlotter.CM93SelectCell(c, true, true);
                SetRowStatus(c, "converting");
                bool okay = ClassCM93.Read(c.pathname, menuOverwrite.Checked || remake);
                c.converting = false;
                c.converted = okay;
                // A converted cell is unselected and leaves remakeList, so a later run skips it
                // unless it is selected again.
                if (okay)
                {
                    c.selected = false;
                    remakeList.Remove(Path.GetFileNameWithoutExtension(mcgPathname));
                }
                else
                {
                    failed++;
                }
                SetRowStatus(c, okay ? "converted" : (stop ? "stopped" : "failed"));
            }

            converting = false;
            UseWaitCursor = false;
            menuConvertStart.Text = "&Convert selected cells";
            statusCell = "";
            // For example, a run over 5 cells, stopped during the third cell after one earlier
            // failure, ends with count 3 and failed 2, giving "Converted 1 of 5 cells, 2 failed
            // (see the logs), stopped".
            labelStatus.Text = string.Format("Converted {0} of {1} cells{2}{3}", count - failed, list.Count,
                failed > 0 ? string.Format(", {0} failed (see the logs)", failed) : "", stop ? ", stopped" : "");
            // The plot is redrawn once at the end, so it shows the new converted and selected
            // states.
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Ends the plot's cell picking mode; this also clears the cell selection.
        /// </summary>
        public void DisableSelectCell()
        {
            // Unchecking ends the mode through Menu_SelectCell. The plot's ClearMouseModal calls
            // back here while it does; the item is then already unchecked.
            menuSelectCell.Checked = false;
            // The ticks are copied back from the cells, which the ended mode has unselected.
            UpdateCheckBoxes();
        }

        /// <summary>
        /// True when the group (a level letter Z, A to G, or "mcg" for the cells whose MCG exists)
        /// has cells and all of them are selected.
        /// </summary>
        public bool IsChecked(string group)
        {
            // True only when the group has at least one row and every one of them is selected. For
            // example, three "B" rows that are all ticked give true, and a group with no rows
            // gives false.
            bool any = false;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ClassCM93Coverage c = (ClassCM93Coverage)row.Tag;
                if (!InGroup(row, group)) continue;
                if (!c.selected) return false;
                any = true;
            }
            return any;
        }

        /// <summary>
        /// Selects or unselects every cell of a group ("All", a level letter or "mcg").
        /// </summary>
        public void ToggleCheckBoxes(string group, bool check)
        {
            // Sets each matching cell and its tick directly, without a per-cell plot update; the
            // plot is redrawn once after the loop. DoPendingEvents keeps the UI responsive on long
            // lists.
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (!InGroup(row, group)) continue;
                ((ClassCM93Coverage)row.Tag).selected = check;
                row.Cells["ColumnX"].Value = check;
            }
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        public void UnselectAllCells()
        {
            // Walks the whole coverage list, including cells that have no row in the grid, and
            // then copies the result into the ticks.
            foreach (ClassCM93Coverage c in ClassCM93.CoverageList.Values)
            {
                c.selected = false;
            }
            UpdateCheckBoxes();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Selects or unselects one cell and draws it on the plot.
        /// </summary>
        public void SelectCell(ClassCM93Coverage c, bool select)
        {
            // A null cell is ignored. A cell with no grid row still has its selection changed and
            // is still drawn on the plot.
            if (c == null) return;
            c.selected = select;
            DataGridViewRow row = FindRow(c);
            if (row != null) row.Cells["ColumnX"].Value = select;
            ClassForms.formMarinePlotter.CM93SelectCell(c, select);
        }

        /// <summary>
        /// Shows the cell's row, e.g. for the cell under the mouse.
        /// </summary>
        public void SelectRow(ClassCM93Coverage c)
        {
            // Does nothing for a cell with no row. Otherwise it selects only that row and scrolls
            // it to the top of the view.
            DataGridViewRow row = FindRow(c);
            if (row == null) return;
            dataGridView.ClearSelection();
            row.Selected = true;
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
        }

        /// <summary>
        /// Shows the conversion step of the current cell, e.g. " &lt;= Chains".
        /// </summary>
        public void SetStatusWriting(string text)
        {
            // Refresh paints the label at once, because the conversion keeps the UI thread busy
            // between DoPendingEvents calls.
            labelStatus.Text = statusCell + text;
            labelStatus.Refresh();
        }

        /// <summary>
        /// Marks the cell of a faulty MCG for conversion again.
        /// </summary>
        public void RemakeListAdd(string mcgName)
        {
            // A name already in the set is ignored. Otherwise every row whose MCG name (without
            // extension) matches is marked for remake.
            if (!remakeList.Add(mcgName)) return;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ClassCM93Coverage c = (ClassCM93Coverage)row.Tag;
                if (Path.GetFileNameWithoutExtension(ClassCM93.GetMcgName(c.pathname)) == mcgName)
                {
                    MarkRemake(row);
                }
            }
        }

        /// <summary>
        /// Opens the conversion log of the cell picked on the chart, or else of the selected row.
        /// </summary>
        public void OpenLogs()
        {
            // The cell picked on the chart comes first; the selected grid row is used only when
            // none is picked.
            ClassCM93Coverage c = GetPickedCell();
            if (c == null) return;
            // The log sits beside the MCG with the same name, for example "...\B\cell.mcg" gives
            // "...\B\cell.log".
            string log = ClassCM93.GetMcgPathname(c.pathname).Replace(".mcg", ".log");
            if (!File.Exists(log))
            {
                MessageBox.Show(this, log, "The cell has no conversion log");
                return;
            }
            try
            {
                // The path is quoted so that a path with spaces reaches Notepad as one argument; a
                // start failure is logged, not shown.
                Process.Start("NotePad.exe", string.Format("\"{0}\"", log));
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2264", "FormCM93toMCG", string.Format(".OpenLogs ... {0}\r\n{1}", log, ex.Message));
            }
        }

        /// <summary>
        /// Opens the MCG made from the cell picked on the chart, or else from the selected row.
        /// </summary>
        public void OpenSelectedMCG()
        {
            // Only an existing MCG file is opened; otherwise the expected path is shown in the
            // message.
            ClassCM93Coverage c = GetPickedCell();
            if (c == null) return;
            string mcg = ClassCM93.GetMcgPathname(c.pathname);
            if (!File.Exists(mcg))
            {
                MessageBox.Show(this, mcg, "The cell has not been converted");
                return;
            }
            ClassForms.formMarinePlotter.FileOpenMCG(mcg);
        }

        /// <summary>
        /// Stops a scan or conversion, e.g. when the program closes.
        /// </summary>
        public void ShouldTerminate()
        {
            // Asks both this form's loops and ClassCM93 to stop; it does not wait for them to
            // finish.
            stop = true;
            ClassCM93.ShouldTerminate();
        }

        #endregion Public

        #region Cells

        private string CoverageFile()
        {
            // The coverage list sits in the MCG folder shown in the label, as "<MCG folder>\CM93V2
            // coverage.xml", so changing that folder changes which list Load reads.
            return labelMcgFolder.Text + "\\CM93V2 coverage.xml";
        }

        /// <summary>
        /// Sets the folders, the decode table and the processing boundary, and loads the CM93 object
        /// and attribute dictionaries from the CM93 folder.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> InitializeCM93()
        {
            string cm93Folder = labelCM93Folder.Text;
            string mcgFolder = labelMcgFolder.Text;
            // The CM93 folder must exist, but the MCG folder only has to be non-blank; Convert
            // creates the MCG folders as it needs them.
            if (!Directory.Exists(cm93Folder) || string.IsNullOrWhiteSpace(mcgFolder))
            {
                MessageBox.Show(this, "Choose the CM93 folder and the MCG folder first.", "Could not start the CM93 conversion");
                return false;
            }
            await ClassCM93.Initialize(this, cm93Folder, mcgFolder);
            // Both dictionaries must load. The || stops at the first failure, so the attribute
            // dictionary is not read when the object dictionary fails.
            if (!ClassCM93.LoadObjectDictionary(cm93Folder + "\\CM93OBJ.DIC") ||
                !ClassCM93.LoadAttributeDictionary(cm93Folder + "\\CM93ATTR.DIC"))
            {
                MessageBox.Show(this, "The CM93 folder must hold the dictionaries CM93OBJ.DIC and CM93ATTR.DIC.", "Could not start the CM93 conversion");
                return false;
            }
            initialized = true;
            return true;
        }

        /// <summary>
        /// Lists the cells from the saved coverage list, or scans the CM93 folder when there is
        /// none or a rescan is asked for.
        /// </summary>
        private async void LoadCells(bool rescan)
        {
            // Clearing the grid and initialized at the start means a failed load leaves an empty
            // list and forces a new initialization.
            if (IsBusy()) return;
            scanning = true;
            stop = false;
            UseWaitCursor = true;
            dataGridView.Rows.Clear();
            initialized = false;

            string coverageFile = CoverageFile();
            // The saved list is used unless a rescan is asked for or the file does not exist; then
            // every cell header is read again.
            if (!rescan && File.Exists(coverageFile))
            {
                labelStatus.Text = "Loading " + coverageFile;
                // The list is opened before initialization; the grid is filled only when both
                // succeed.
                if (ClassCM93.FileOpen(coverageFile) && await InitializeCM93())
                {
                    FillGrid();
                }
            }
            else
            {
                // FileNew empties the coverage list, so the scan builds the list again from
                // nothing.
                ClassCM93.FileNew();
                if (await InitializeCM93())
                {
                    string[] files = Directory.GetFiles(labelCM93Folder.Text, "*.*", SearchOption.AllDirectories);
                    int count = 0;
                    foreach (string file in files)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        if (stop) break;
                        string level = Path.GetExtension(file).TrimStart('.');
                        // Only files with a one-letter extension from Z, A to G count as cells;
                        // for example, "cell.C" is read and "CM93OBJ.DIC" is skipped.
                        if (level.Length != 1 || !"ZABCDEFG".Contains(level)) continue;
                        labelStatus.Text = string.Format("Reading cell {0}: {1}", ++count, Path.GetFileName(file));
                        labelStatus.Refresh();
                        // Each cell is read with overwrite off and the third argument true;
                        // FillGrid then gives these cells their name and level.
                        ClassCM93.Read(file, false, true);
                    }
                    FillGrid();
                    // A stopped scan is not saved, so any coverage file from before stays as it
                    // was.
                    if (!stop) ClassCM93.FileSave(coverageFile);
                }
            }

            // The count is that of ClassCM93's coverage list, even after a failed or stopped load.
            labelStatus.Text = string.Format("{0} CM93 cells", ClassCM93.CoverageList.Count);
            UseWaitCursor = false;
            scanning = false;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Rows follow the coverage list's order. The MCG column shows "yes" when an MCG exists at
        /// the path ClassCM93 gives for the current settings.
        /// </summary>
        private void FillGrid()
        {
            dataGridView.Rows.Clear();
            foreach (ClassCM93Coverage c in ClassCM93.CoverageList.Values)
            {
                // Cells read from their headers come without name and level; the coverage list
                // file keeps only cells with a level.
                if (string.IsNullOrWhiteSpace(c.level))
                {
                    c.cellname = Path.GetFileName(c.pathname);
                    c.level = Path.GetExtension(c.pathname).TrimStart('.');
                }
                string mcg = ClassCM93.GetMcgPathname(c.pathname);
                int index = dataGridView.Rows.Add(c.selected, c.cellname, c.level,
                    c.converted ? "converted" : "", File.Exists(mcg) ? "yes" : "");
                DataGridViewRow row = dataGridView.Rows[index];
                row.Tag = c;
                if (remakeList.Contains(Path.GetFileNameWithoutExtension(mcg))) MarkRemake(row);
            }
        }

        /// <summary>
        /// Selecting the cell makes the next Convert include it, and remakeList makes that
        /// conversion overwrite the MCG.
        /// </summary>
        private void MarkRemake(DataGridViewRow row)
        {
            ((ClassCM93Coverage)row.Tag).selected = true;
            row.Cells["ColumnX"].Value = true;
            row.Cells["ColumnStatus"].Value = "remake";
        }

        /// <summary>
        /// Matches on the texts shown in the grid: "All" takes every row, "mcg" takes the MCG
        /// column's "yes", and anything else is compared with the level.
        /// </summary>
        private bool InGroup(DataGridViewRow row, string group)
        {
            if (group == "All") return true;
            if (group == "mcg") return (string)row.Cells["ColumnMCG"].Value == "yes";
            return (string)row.Cells["ColumnLevel"].Value == group;
        }

        /// <summary>
        /// Linear search comparing references to the Tag; null when the cell has no row.
        /// </summary>
        private DataGridViewRow FindRow(ClassCM93Coverage c)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.Tag == c) return row;
            }
            return null;
        }

        private void SetRowStatus(ClassCM93Coverage c, string status)
        {
            DataGridViewRow row = FindRow(c);
            if (row == null) return;
            row.Cells["ColumnStatus"].Value = status;
            // After a success the cell is unselected, so the tick clears. The MCG column only ever
            // turns to "yes" here and is never cleared. The row is then scrolled into view.
            row.Cells["ColumnX"].Value = c.selected;
            if (File.Exists(ClassCM93.GetMcgPathname(c.pathname))) row.Cells["ColumnMCG"].Value = "yes";
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
        }

        /// <summary>
        /// Copies every cell's selection into its check box.
        /// </summary>
        private void UpdateCheckBoxes()
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells["ColumnX"].Value = ((ClassCM93Coverage)row.Tag).selected;
            }
        }

        private ClassCM93Coverage GetPickedCell()
        {
            // The cell picked on the chart takes precedence over the selected grid row.
            if (ClassCM93.selectedCM93Cell != null) return ClassCM93.selectedCM93Cell;
            if (dataGridView.SelectedRows.Count > 0) return (ClassCM93Coverage)dataGridView.SelectedRows[0].Tag;
            return null;
        }

        #endregion Cells

        #region Events

        private void Button_Load(object sender, EventArgs e)
        {
            LoadCells(false);
        }

        private void Button_Rescan(object sender, EventArgs e)
        {
            LoadCells(true);
        }

        private void Button_CM93Folder(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the CM93 folder";
            folderBrowserDialog.SelectedPath = labelCM93Folder.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Only the folder and the initialized flag change; the listed cells stay until the
                // next load.
                labelCM93Folder.Text = folderBrowserDialog.SelectedPath;
                initialized = false;
            }
        }

        private void Button_McgFolder(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the folder the MCGs are written to";
            folderBrowserDialog.SelectedPath = labelMcgFolder.Text;
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                labelMcgFolder.Text = folderBrowserDialog.SelectedPath;
                initialized = false;
            }
        }

        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only clicks on the tick column of a real row count (row -1 is the header), and none
            // while converting. ColumnX is read-only, so the tick changes only through SelectCell.
            if (e.ColumnIndex != 0 || e.RowIndex < 0 || converting) return;
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            SelectCell((ClassCM93Coverage)row.Tag, !(bool)row.Cells["ColumnX"].FormattedValue);
        }

        private void Menu_SelectCell(object sender, EventArgs e)
        {
            // Runs on every change of the check, both on and off, including when DisableSelectCell
            // unchecks it.
            ClassForms.formMarinePlotter.CM93SelectCell(menuSelectCell.Checked);
        }

        private void Menu_SelectGroups(object sender, EventArgs e)
        {
            // Activate brings the group form forward even when it is already open.
            ClassForms.formCM93SelectGroup.Show();
            ClassForms.formCM93SelectGroup.Activate();
        }

        private void Menu_UnselectAll(object sender, EventArgs e)
        {
            UnselectAllCells();
        }

        private void Menu_FitSelected(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.FitCM93SelectedCells();
        }

        private void Menu_Convert(object sender, EventArgs e)
        {
            // Starts a conversion when idle and stops it while one runs.
            Convert(!converting);
        }

        private void Menu_DisplayCoverage(object sender, EventArgs e)
        {
            // The plot reads DisplayCoverage when it redraws, so a redraw is all that is needed.
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Menu_ViewLogs(object sender, EventArgs e)
        {
            OpenLogs();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            labelCM93Folder.Text = formSettings.CM93Folder;
            // A blank saved MCG folder falls back to the MCG root folder from the registry.
            labelMcgFolder.Text = string.IsNullOrWhiteSpace(formSettings.McgFolder) ? ClassRegistry.GetMcgRootFolder() : formSettings.McgFolder;
            menuFlatLayers.Checked = formSettings.FlatLayers;
            menuOverwrite.Checked = formSettings.Overwrite;
            menuDisplayCoverage.Checked = formSettings.DisplayCoverage;
        }

        private void SaveFormSettings()
        {
            // Clients never write the shared settings.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            // Returning to the normal state first means the normal window bounds are the ones
            // saved.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.CM93Folder = labelCM93Folder.Text;
            formSettings.McgFolder = labelMcgFolder.Text;
            formSettings.FlatLayers = menuFlatLayers.Checked;
            formSettings.Overwrite = menuOverwrite.Checked;
            formSettings.DisplayCoverage = menuDisplayCoverage.Checked;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Hidden, not closed: a running conversion goes on and the plot still asks this form.
            e.Cancel = true;
            // Owner is the main plot form set in the constructor; it is activated so the focus
            // returns to it.
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
            else
            {
                Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
            }
        }

        public void FormFinalClose()
        {
            // Saves the settings, then asks the form to close; Form_Closing still runs on that
            // Close.
            SaveFormSettings();
            Close();
        }

        #endregion Events

        #region Windows Stuff

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuCells = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectCell = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFitSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.menuConvert = new System.Windows.Forms.ToolStripMenuItem();
            this.menuConvertStart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOverwrite = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFlatLayers = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayCoverage = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewLogs = new System.Windows.Forms.ToolStripMenuItem();
            this.labelCM93 = new System.Windows.Forms.Label();
            this.labelCM93Folder = new System.Windows.Forms.Label();
            this.labelMCG = new System.Windows.Forms.Label();
            this.labelMcgFolder = new System.Windows.Forms.Label();
            this.buttonCM93Folder = new System.Windows.Forms.Button();
            this.buttonMcgFolder = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonRescan = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnCell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnMCG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // menuSelectCell
            // 
            this.menuSelectCell.CheckOnClick = true;
            this.menuSelectCell.Name = "menuSelectCell";
            this.menuSelectCell.Text = "&Select cells on the chart";
            this.menuSelectCell.ToolTipText = "Click on the chart to select \r\nor unselect the cells there";
            this.menuSelectCell.CheckedChanged += new System.EventHandler(this.Menu_SelectCell);
            // 
            // menuSelectGroups
            // 
            this.menuSelectGroups.Name = "menuSelectGroups";
            this.menuSelectGroups.Text = "Select &groups...";
            this.menuSelectGroups.Click += new System.EventHandler(this.Menu_SelectGroups);
            // 
            // menuUnselectAll
            // 
            this.menuUnselectAll.Name = "menuUnselectAll";
            this.menuUnselectAll.Text = "&Unselect all";
            this.menuUnselectAll.Click += new System.EventHandler(this.Menu_UnselectAll);
            // 
            // menuFitSelected
            // 
            this.menuFitSelected.Name = "menuFitSelected";
            this.menuFitSelected.Text = "&Fit the selected cells";
            this.menuFitSelected.Click += new System.EventHandler(this.Menu_FitSelected);
            // 
            // menuCells
            // 
            this.menuCells.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectCell,
            this.menuSelectGroups,
            this.menuUnselectAll,
            this.menuFitSelected});
            this.menuCells.Name = "menuCells";
            this.menuCells.Text = "C&ells";
            // 
            // menuConvertStart
            // 
            this.menuConvertStart.Name = "menuConvertStart";
            this.menuConvertStart.Text = "&Convert selected cells";
            this.menuConvertStart.Click += new System.EventHandler(this.Menu_Convert);
            // 
            // menuOverwrite
            // 
            this.menuOverwrite.CheckOnClick = true;
            this.menuOverwrite.Name = "menuOverwrite";
            this.menuOverwrite.Text = "&Overwrite existing MCGs";
            // 
            // menuFlatLayers
            // 
            this.menuFlatLayers.CheckOnClick = true;
            this.menuFlatLayers.Name = "menuFlatLayers";
            this.menuFlatLayers.Text = "&Flat layers (one folder per level)";
            this.menuFlatLayers.ToolTipText = "Unchecked, the MCGs repeat \r\nthe CM93 folder tree";
            // 
            // menuConvert
            // 
            this.menuConvert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuConvertStart,
            this.menuOverwrite,
            this.menuFlatLayers});
            this.menuConvert.Name = "menuConvert";
            this.menuConvert.Text = "&Convert";
            // 
            // menuDisplayCoverage
            // 
            this.menuDisplayCoverage.Checked = true;
            this.menuDisplayCoverage.CheckOnClick = true;
            this.menuDisplayCoverage.Name = "menuDisplayCoverage";
            this.menuDisplayCoverage.Text = "&Display the cell coverage";
            this.menuDisplayCoverage.CheckedChanged += new System.EventHandler(this.Menu_DisplayCoverage);
            // 
            // menuViewLogs
            // 
            this.menuViewLogs.Name = "menuViewLogs";
            this.menuViewLogs.Text = "View the conversion &log";
            this.menuViewLogs.Click += new System.EventHandler(this.Menu_ViewLogs);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDisplayCoverage,
            this.menuViewLogs});
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCells,
            this.menuConvert,
            this.menuView});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.ShowItemToolTips = true;
            this.menuStrip.Size = new System.Drawing.Size(484, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // labelCM93
            // 
            this.labelCM93.AutoSize = true;
            this.labelCM93.Location = new System.Drawing.Point(4, 34);
            this.labelCM93.Name = "labelCM93";
            this.labelCM93.Size = new System.Drawing.Size(36, 13);
            this.labelCM93.TabIndex = 1;
            this.labelCM93.Text = "CM93:";
            // 
            // labelCM93Folder
            // 
            this.labelCM93Folder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCM93Folder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCM93Folder.Location = new System.Drawing.Point(46, 31);
            this.labelCM93Folder.Name = "labelCM93Folder";
            this.labelCM93Folder.Size = new System.Drawing.Size(351, 20);
            this.labelCM93Folder.TabIndex = 2;
            this.labelCM93Folder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelCM93Folder, "The CM93 folder with the cells \r\nand CM93OBJ.DIC and CM93ATTR.DIC");
            // 
            // buttonCM93Folder
            // 
            this.buttonCM93Folder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCM93Folder.Location = new System.Drawing.Point(403, 29);
            this.buttonCM93Folder.Name = "buttonCM93Folder";
            this.buttonCM93Folder.Size = new System.Drawing.Size(75, 23);
            this.buttonCM93Folder.TabIndex = 3;
            this.buttonCM93Folder.Text = "C&M93...";
            this.buttonCM93Folder.UseVisualStyleBackColor = true;
            this.buttonCM93Folder.Click += new System.EventHandler(this.Button_CM93Folder);
            // 
            // labelMCG
            // 
            this.labelMCG.AutoSize = true;
            this.labelMCG.Location = new System.Drawing.Point(4, 63);
            this.labelMCG.Name = "labelMCG";
            this.labelMCG.Size = new System.Drawing.Size(34, 13);
            this.labelMCG.TabIndex = 4;
            this.labelMCG.Text = "MCG:";
            // 
            // labelMcgFolder
            // 
            this.labelMcgFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMcgFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelMcgFolder.Location = new System.Drawing.Point(46, 60);
            this.labelMcgFolder.Name = "labelMcgFolder";
            this.labelMcgFolder.Size = new System.Drawing.Size(351, 20);
            this.labelMcgFolder.TabIndex = 5;
            this.labelMcgFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelMcgFolder, "The folder the MCGs and their logs \r\nare written to");
            // 
            // buttonMcgFolder
            // 
            this.buttonMcgFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMcgFolder.Location = new System.Drawing.Point(403, 58);
            this.buttonMcgFolder.Name = "buttonMcgFolder";
            this.buttonMcgFolder.Size = new System.Drawing.Size(75, 23);
            this.buttonMcgFolder.TabIndex = 6;
            this.buttonMcgFolder.Text = "M&CG...";
            this.buttonMcgFolder.UseVisualStyleBackColor = true;
            this.buttonMcgFolder.Click += new System.EventHandler(this.Button_McgFolder);
            // 
            // buttonLoad
            // 
            this.buttonLoad.Location = new System.Drawing.Point(4, 88);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(75, 23);
            this.buttonLoad.TabIndex = 7;
            this.buttonLoad.Text = "&Load cells";
            this.toolTip.SetToolTip(this.buttonLoad, "List the CM93 cells from the saved \r\ncoverage list, or scan them");
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.Button_Load);
            // 
            // buttonRescan
            // 
            this.buttonRescan.Location = new System.Drawing.Point(85, 88);
            this.buttonRescan.Name = "buttonRescan";
            this.buttonRescan.Size = new System.Drawing.Size(75, 23);
            this.buttonRescan.TabIndex = 8;
            this.buttonRescan.Text = "&Rescan";
            this.toolTip.SetToolTip(this.buttonRescan, "Read the coverage of every CM93 cell \r\nin the plot window again");
            this.buttonRescan.UseVisualStyleBackColor = true;
            this.buttonRescan.Click += new System.EventHandler(this.Button_Rescan);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.Location = new System.Drawing.Point(166, 93);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(312, 13);
            this.labelStatus.TabIndex = 9;
            // 
            // ColumnX
            // 
            this.ColumnX.HeaderText = " X";
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ReadOnly = true;
            this.ColumnX.ToolTipText = "Check to select the cell for conversion";
            this.ColumnX.Width = 25;
            // 
            // ColumnCell
            // 
            this.ColumnCell.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnCell.HeaderText = "Cell";
            this.ColumnCell.Name = "ColumnCell";
            this.ColumnCell.ReadOnly = true;
            // 
            // ColumnLevel
            // 
            this.ColumnLevel.HeaderText = "Level";
            this.ColumnLevel.Name = "ColumnLevel";
            this.ColumnLevel.ReadOnly = true;
            this.ColumnLevel.Width = 40;
            // 
            // ColumnStatus
            // 
            this.ColumnStatus.HeaderText = "Status";
            this.ColumnStatus.Name = "ColumnStatus";
            this.ColumnStatus.ReadOnly = true;
            this.ColumnStatus.Width = 80;
            // 
            // ColumnMCG
            // 
            this.ColumnMCG.HeaderText = "MCG";
            this.ColumnMCG.Name = "ColumnMCG";
            this.ColumnMCG.ReadOnly = true;
            this.ColumnMCG.ToolTipText = "The MCG of the cell exists";
            this.ColumnMCG.Width = 40;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnCell,
            this.ColumnLevel,
            this.ColumnStatus,
            this.ColumnMCG});
            this.dataGridView.Location = new System.Drawing.Point(4, 117);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(474, 233);
            this.dataGridView.TabIndex = 10;
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(403, 356);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form; a running \r\nconversion goes on");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // FormCM93toMCG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(484, 385);
            this.Controls.Add(this.labelCM93);
            this.Controls.Add(this.labelCM93Folder);
            this.Controls.Add(this.buttonCM93Folder);
            this.Controls.Add(this.labelMCG);
            this.Controls.Add(this.labelMcgFolder);
            this.Controls.Add(this.buttonMcgFolder);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.buttonRescan);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "FormCM93toMCG";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " CM93 to MCG";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        ///     Intercept the default app settings to implement saving the form's size, location,
        ///     folders and conversion choices.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// Each key is the property's own name through nameof, so renaming a property also
            /// changes the key it is stored under.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this[nameof(FormLocation)]; }
                set { this[nameof(FormLocation)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("500, 424")]
            public Size FormSize
            {
                get { return (Size)this[nameof(FormSize)]; }
                set { this[nameof(FormSize)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string CM93Folder
            {
                get { return (string)this[nameof(CM93Folder)]; }
                set { this[nameof(CM93Folder)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string McgFolder
            {
                get { return (string)this[nameof(McgFolder)]; }
                set { this[nameof(McgFolder)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool FlatLayers
            {
                get { return (bool)this[nameof(FlatLayers)]; }
                set { this[nameof(FlatLayers)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool Overwrite
            {
                get { return (bool)this[nameof(Overwrite)]; }
                set { this[nameof(Overwrite)] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool DisplayCoverage
            {
                get { return (bool)this[nameof(DisplayCoverage)]; }
                set { this[nameof(DisplayCoverage)] = value; }
            }
        }

        #endregion Windows Stuff
    }
}
