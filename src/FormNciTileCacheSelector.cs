/*
 * Lets the user pick, manage and rename tile sources kept in named groups in
 * ClassNciGroup.groupData, where each grid row shows a source name, its tile cache folder and its
 * attribution file path. Choosing a group in the tool strip combo box rebuilds the grid from that
 * group's items, and selecting a Source cell copies that row into the cached selectedSource,
 * selectedFolder and selectedAttribution fields, the saved settings and the main plotter form.
 * Add, rename and delete actions change the shared group data, mark it modified and rebuild the
 * grid; ClassNciGroup.FileSave writes it out when the user agrees, or at once after a rename. The
 * busySelectingSource flag stops SelectionChanged events raised while rows are rebuilt or selected
 * in code from running the selection logic again. A user close only hides the form so it can be
 * shown again, and FormFinalClose is the call that really closes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// One instance is owned by the main plotter form and reused: create it, call Initialize to
    /// load the group file and fill the combo box, then read the selection through the GetSelected
    /// methods.
    /// </summary>
    public class FormNciTileCacheSelector : Form
    {
        /// <summary>
        /// Set by RenameSource just before it starts editing a Source cell, and checked by
        /// DataGridView_EndEditSource, so only edits started through Rename are treated as renames;
        /// it is cleared when a rename fails a check or completes.
        /// </summary>
        private bool renameSource = false;
        /// <summary>
        /// Re-entrance guard for DataGridView_SourceSelectionChanged. It is raised while the group
        /// handler clears and refills rows and while the selection handler runs, so the
        /// SelectionChanged events those steps cause return at once; every path that sets it must
        /// clear it again or all later grid selections are ignored.
        /// </summary>
        private bool busySelectingSource = false;
        private bool finalClose = false; // Set by FormFinalClose, so the close goes through
        private IContainer components = null;
        private Button buttonClose;

        private ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private DataGridView dataGridView;
        private ToolStripButton buttonGroupAdd;
        private ToolStripButton buttonGroupDelete;
        private FolderBrowserDialog tileCacheFolderBrowserDialog;
        private OpenFileDialog attributionFileOpenFileDialog;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripComboBox comboBoxGroup;
        private ToolStripLabel toolStripLabel;
        private Button buttonDeleteSource;
        private Label labelSource;
        private Button buttonAddSource;
        private DataGridViewTextBoxColumn ColumnSource;
        private DataGridViewButtonColumn ColumnFolder;
        private DataGridViewButtonColumn ColumnAttribution;
        private Button buttonRenameSource;
        private ToolStripEx toolStrip;

        /// <summary>
        /// Cached values of the selected row; an empty string means not known yet, and the getters
        /// then refill them from the grid through GetSelectedData.
        /// </summary>
        private string selectedSource = "";
        private string selectedFolder = "";
        private string selectedAttribution = "";

        /// <summary>
        /// User-scoped settings that persist the selected group and source and the window bounds;
        /// SelectedSource is also the name GetSelectedData and UpdateTable look for when choosing a
        /// row.
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// The source name captured by RenameSource before the edit, used by
        /// DataGridView_EndEditSource both to find the group item and to put back into the cell
        /// when the rename is refused.
        /// </summary>
        private string oldSource = "";

        /// <summary>
        /// InitializeComponent must run first because LoadFormSettings writes Location and Size on
        /// the created form; the modified flag is cleared so nothing done during construction
        /// prompts a save, and the group data is not loaded until Initialize is called.
        /// </summary>
        public FormNciTileCacheSelector()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
            ClassNciGroup.SetModified(false);
        }

        /// <summary>
        /// Only the host process upgrades and saves the settings from an earlier settings store;
        /// every process then reloads them so the window bounds are applied again.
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
        /// The combo box is filled through UpdateGroups, whose SelectedItem assignment raises the
        /// group change handler that builds the grid; afterwards the first row whose Source matches
        /// the saved source is selected, which runs the selection handler. If no row matches,
        /// nothing is selected.
        /// </summary>
        public void Initialize()
        {
            // Initial NciGroup create
            ClassNciGroup.FileOpen();
            UpdateGroups();
            // See if a tile cache has been setup for this device.
            string source = GetSelectedSource();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (source == (string)row.Cells["ColumnSource"].Value)
                {
                    row.Cells["ColumnSource"].Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null when no group is selected, because SelectedItem is null then and the cast
        /// keeps it.
        /// </summary>
        public string GetSelectedGroup()
        {
            return (string)comboBoxGroup.SelectedItem;
        }

        /// <summary>
        /// Lazy read: only when the cache is empty does GetSelectedData search the grid for
        /// formSettings.SelectedSource, and if no row holds that name the cache stays empty and ""
        /// is returned.
        /// </summary>
        public string GetSelectedSource()
        {
            if ((string.IsNullOrWhiteSpace(selectedSource)))
            {
                GetSelectedData();
            }
            return selectedSource;
        }

        // The tile cache shares the selected source folder.
        public string GetSelectedFolder()
        {
            // Refilled only when empty, so a folder cached by an earlier selection is returned
            // until ClearSelectedData or another selection replaces it.
            if ((string.IsNullOrWhiteSpace(selectedFolder)))
            {
                GetSelectedData();
            }
            return selectedFolder;
        }

        // The attribution is not folder dependent. 
        public string GetSelectedAttribution()
        {
            // Unlike the other two getters this always searches the grid again, so it returns ""
            // when the saved source has no row in the current group.
            GetSelectedData();
            return selectedAttribution;
        }

        /// <summary>
        /// Checks the attribution file found by naming convention, the attribution folder plus the
        /// source name plus ".attribution", not the path stored on the group item. It returns false
        /// when that file is missing or when any line holds an empty cmd attribute, and true
        /// otherwise.
        /// </summary>
        public bool CanDownloadSelection()
        {
            string source = GetSelectedSource();
            string attributionFolder = ClassFolders.GetAttributionFolder();
            // For a source named Harbor this gives the path <attribution
            // folder>\Harbor.attribution.
            string filename = string.Format("{0}\\{1}.attribution", attributionFolder, source);
            if (!File.Exists(filename)) { return false; }
            using (var reader = new System.IO.StreamReader(filename))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // An empty cmd="" means the attribution has no download command, so the whole
                    // selection is reported as not downloadable at the first such line.
                    if (line.Contains("cmd=\"\""))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Find the source attribution string
        public string GetAttribution(string source)
        {
            // Find the group for the source
            foreach (string group in ClassNciGroup.groupData.Keys)
            {
                // Searches every group and returns the attribution of the first item whose source
                // field matches, in dictionary enumeration order; "" when no group holds that
                // source.
                ClassNciGroupData groupData = ClassNciGroup.groupData[group];
                foreach (string grpSource in groupData.groupItems.Keys)
                {
                    ClassNciGroupItem groupItem = groupData.groupItems[grpSource];
                    if (source == groupItem.source)
                    {
                        return groupItem.attribution;
                    }
                }
            }
            return "";
        }

        // Find the source folder
        public string GetFolder(string source)
        {
            // Find the group for the source
            foreach (string group in ClassNciGroup.groupData.Keys)
            {
                // Same search as GetAttribution, returning the first matching item's tile folder,
                // or "" when the source is in no group.
                ClassNciGroupData groupData = ClassNciGroup.groupData[group];
                foreach (string grpSource in groupData.groupItems.Keys)
                {
                    ClassNciGroupItem groupItem = groupData.groupItems[grpSource];
                    if (source == groupItem.source)
                    {
                        return groupItem.folder;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Setting SelectedItem raises the group change handler, which rebuilds the grid; the
        /// result reports whether the combo box accepted the name. A name missing from groupData
        /// returns false without touching the combo box or the settings.
        /// </summary>
        public bool SelectGroup(string group)
        {
            if (ClassNciGroup.groupData.ContainsKey(group))
            {
                comboBoxGroup.SelectedItem = group;
                formSettings.SelectedGroup = group;
                return group == (string)comboBoxGroup.SelectedItem;
            }
            return false;
        }

        // Find the source item in the combo box list and select it
        public bool SelectSource(string source)
        {
            // Finds the first group holding the source, switches the combo box to it if needed,
            // then selects the matching row and stores the row's folder and name in the cache and
            // settings. It returns true only when a row was selected; any exception is shown to
            // the user, logged, and gives false.
            try
            {
                foreach (string group in ClassNciGroup.groupData.Keys)
                {
                    ClassNciGroupData groupData = ClassNciGroup.groupData[group];
                    foreach (string grpSource in groupData.groupItems.Keys)
                    {
                        ClassNciGroupItem groupItem = groupData.groupItems[grpSource];
                        if (source == groupItem.source)
                        {
                            // Select the group for the combo box
                            if (group != (string)comboBoxGroup.SelectedItem)
                            {
                                // Changing SelectedItem rebuilds the rows through
                                // ComboBox_GroupSelectionIndexChanged, so the row search below
                                // sees this group's sources.
                                comboBoxGroup.SelectedItem = group;
                            }

                            // Refresh, which resets the source selection
                            dataGridView.Refresh();

                            // Now select the source on the datagrid
                            foreach (DataGridViewRow row in dataGridView.Rows)
                            {
                                if (source == (string)row.Cells["ColumnSource"].Value )
                                {
                                    // This selects the source cell and triggers "cellselected" which
                                    // updates the selected values ... and
                                    // this causes a redraw
                                    row.Cells["ColumnSource"].Selected = true;

                                    // Update the folder
                                    selectedFolder = (string)row.Cells["ColumnFolder"].Value;
                                    // Set here as well because the selection handler fills the
                                    // cache only when the row's folder exists on disk and returns
                                    // early while busySelectingSource is set.
                                    selectedSource = (string)row.Cells["ColumnSource"].Value;

                                    // Save the setting
                                    formSettings.SelectedSource = selectedSource;
                                    formSettings.SelectedGroup = group;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The message carries the source name, the exception text and the stack trace; the
                // same detail is written to the error log.
                string msg = string.Format("FormNciTileCacheSelector.SelectSource ... '{0}' {1}\r\n{2}", source, ex.Message, ex.StackTrace);
                MessageBox.Show(this, msg, "An unexpected error");
                ClassErrors.Log("Error1731", string.Format("FormNciTileCacheSelector.SelectSource '{0}' {1}\r\n{2}", source, ex.Message, ex.StackTrace));
            }
            return false;
        }

        // Find the source item for this group and set its ChartTileFolder field
        public bool SetChartTileFolder(string group, string source, string tileFolder)
        {
            // Selects the group, then looks for the item and its grid row; the folder is stored
            // only when the attribution path shown in that row exists as a file. Returns true only
            // after the cell is written, and false when the group, item or row is missing, the
            // file is missing, or an exception occurs.
            if (ClassNciGroup.groupData.ContainsKey(group))
            {
                // Select the group for the combo box
                comboBoxGroup.SelectedItem = group;
                // The update causes a DGTABLE build, so check that the combo box is set to the group
                if (group == (string)comboBoxGroup.SelectedItem)
                {
                    try
                    {
                        ClassNciGroupData groupData = ClassNciGroup.groupData[group];
                        foreach (string grpSource in groupData.groupItems.Keys)
                        {
                            ClassNciGroupItem groupItem = groupData.groupItems[grpSource];
                            if (source == groupItem.source)
                            {
                                // Select the group for the combo box
                                if (group != (string)comboBoxGroup.SelectedItem)
                                {
                                    comboBoxGroup.SelectedItem = group;
                                }
                                // Refresh, which resets the source selection
                                dataGridView.Refresh();

                                // Now select the source on the datagrid
                                foreach (DataGridViewRow row in dataGridView.Rows)
                                {
                                    if (source == (string)row.Cells["ColumnSource"].Value )
                                    {
                                        #region set the dgvrow folder field
                                        // The path is read from the grid cell, which holds the
                                        // item's attribution as of the last grid rebuild.
                                        if (!File.Exists((string)row.Cells["ColumnAttribution"].Value))
                                        {
                                            ClassErrors.Write("Error1732", "FormNciTileCacheSelector", 
                                                string.Format(".SetChartTileFolder ... could not find the attribution file for group {0} source {1}.\r\nCoud not set the folder to {2}", group, source, tileFolder));
                                            return false;
                                        }
                                        // Only the grid cell is written here; no ClassNciGroup
                                        // item or modified flag is changed by this method.
                                        row.Cells["ColumnFolder"].Value = tileFolder;
                                        return true;
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = string.Format("FormNciTileCacheSelector.SelectSource ... {0}\r\n{1}", ex.Message, ex.StackTrace);
                        MessageBox.Show(this, msg, "An unexpected error occurred");
                        ClassErrors.Log("Error1733", msg);
                    }
                }
            }
            return false;
        }

        // Add a new entry
        public bool Add(string group, string source, string chart, string chartsFolder, string attribution)
        {
            // A group and chart are required; the group is created if it doesn't exist and is
            // selected before the source is checked, so an empty or already used source returns
            // false but still leaves the group created and selected.
            if (string.IsNullOrWhiteSpace(group)) { return false; }
            if (string.IsNullOrWhiteSpace(chart)) { return false; }

            // Ensure the group has been added
            if (!ClassNciGroup.Exists(group))
            {
                if (!ClassNciGroup.Add(group))
                {
                    MessageBox.Show(this, "Check the error log.", "Could not add the group");
                    return false;
                }
            }

            // Insert the text may re-sort the combo list, but we keep our new item selected
            if (comboBoxGroup.FindStringExact(group) < 0)
            {
                comboBoxGroup.Items.Add(group);
            }
            // Clearing the selection first makes the next assignment raise SelectedIndexChanged
            // even when the group was already selected, so the grid is always rebuilt for it.
            comboBoxGroup.SelectedItem = null;
            comboBoxGroup.SelectedItem = group;
            formSettings.SelectedGroup = group;

            ClassNciGroupData groupData;
            if (ClassNciGroup.groupData.ContainsKey(group))
            {
                groupData = ClassNciGroup.groupData[group];
            }
            else
            {
                return false;
            }

            // Build the chart path
            string chartPath = string.Format("{0}\\{1}", chartsFolder, chart);

            if (string.IsNullOrWhiteSpace(source)) { return false; }
            // A source already in the group is refused with false and nothing is changed.
            if (groupData.groupItems.ContainsKey(source))
            {
                return false;
            }
            try
            {
                // An exception from Add is only logged; the method still rebuilds the grid and
                // returns true.
                groupData.Add(source, chartPath, attribution);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1734", "FormNciTileCacheSelector", 
                    string.Format(".Add {0}", ex.Message));
            }
            // UpdateTable rebuilds the rows and selects the one whose source matches
            // formSettings.SelectedSource.
            UpdateTable();
            return true;
        }

        /// <summary>
        /// Runs on every grid selection change. Only the first selected cell in the Source column
        /// with a value is handled: its row's error marks are cleared, the group item is looked up,
        /// a missing attribution file marks the Attribution cell, and an existing folder makes the
        /// row the current selection and tells the main form to redraw; otherwise the Folder cell
        /// is marked. The attribution links form and tile cache form are then told about the
        /// change.
        /// </summary>
        private void DataGridView_SourceSelectionChanged(object sender, EventArgs e)
        {
            //// When the selection is changed in the data grid, update the current source
            //// To avoid infinite recursion, save and check busySelectingSource

            Refresh();
            // The form repaint above still happens, but while busySelectingSource is set the
            // selection logic is skipped.
            if (busySelectingSource) { return; }
            if (dataGridView.Rows.Count == 0) { return; }
            // Raised before any work so selection changes triggered while this runs return early;
            // it is cleared on each way out below.
            busySelectingSource = true;

            foreach (DataGridViewCell cell in dataGridView.SelectedCells)
            {
                if (cell.ColumnIndex == ColumnSource.Index)
                {
                    DataGridViewCell atttributionCell = dataGridView.Rows[cell.RowIndex].Cells["ColumnAttribution"];
                    DataGridViewCell folderCell = dataGridView.Rows[cell.RowIndex].Cells["ColumnFolder"];

                    atttributionCell.ErrorText = "";
                    folderCell.ErrorText = "";

                    // A Source cell without a value, such as the empty new row, is skipped and the
                    // loop moves to the next selected cell.
                    if (cell.Value != null)
                    {
                        string group = (string)comboBoxGroup.SelectedItem;
                        if (string.IsNullOrWhiteSpace(group))
                        {
                            // Falls back to the combo box text when no item is selected, such as
                            // while a name is being typed.
                            group = comboBoxGroup.Text;
                            if (string.IsNullOrWhiteSpace(group))
                            {
                                // Must be cleared on this early return, otherwise every later
                                // selection would be ignored.
                                busySelectingSource = false;
                                return;
                            }
                        }
                        if (ClassNciGroup.groupData.ContainsKey(group))
                        {
                            ClassNciGroupData groupData = ClassNciGroup.groupData[group];

                            // Update the selected data
                            string source = (string)cell.Value;
                            if (groupData.groupItems.ContainsKey(source))
                            {
                                ClassNciGroupItem groupItem = groupData.groupItems[source];
                                if (!File.Exists(groupItem.attribution))
                                {
                                    atttributionCell.ErrorText = "error";
                                }
                                // Only a row whose tile folder exists becomes the cached selection
                                // and is pushed to the settings and the main form.
                                if (Directory.Exists(groupItem.folder))
                                {
                                    selectedSource = source;
                                    selectedFolder = groupItem.folder;
                                    formSettings.SelectedSource = source;
                                    ClassForms.formMarinePlotter.textBoxNciTilesToView.Text = source;
                                    ClassForms.formMarinePlotter.ShouldRedraw();
                                }
                                else
                                {
                                    folderCell.ErrorText = "error";
                                }
                                if (ClassForms.formAttributionLinks != null)
                                {
                                    ClassForms.formAttributionLinks.UpdateAttributions();
                                }
                            }
                        }
                        // Runs after any group lookup, even a failed one; selectedFolder keeps its
                        // earlier value, or "", when this row's folder doesn't exist.
                        if (ClassForms.formNciTileCache != null)
                        {
                            ClassForms.formNciTileCache.SetNciTileCacheFolder(selectedFolder);
                        }
                        // The grid has MultiSelect off, so at most one cell is selected; the break
                        // also stops after the first Source cell that was handled.
                        break;
                    }
                }
            }
            busySelectingSource = false;
        }

        // Cell was clicked, browse for a folder, file
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report an index of -1 and are ignored.
            if (e.RowIndex < 0) { return; }
            if (e.ColumnIndex < 0) { return; }

            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            DataGridViewCell cell = row.Cells[e.ColumnIndex];
            // A click anywhere in the Attribution column opens the attribution browser; the source
            // that gets added or updated comes from the chosen file's name, not from the clicked
            // row.
            if (cell.OwningColumn == ColumnAttribution)
            {
                BrowseAttributions();
                return;
            }

            // Button in the folder column 
            if (cell.OwningColumn == ColumnFolder)
            {
                // Rows without a source name, such as the empty new row, get no folder dialog.
                string source = (string)dataGridView.Rows[e.RowIndex].Cells["ColumnSource"].Value;
                if (string.IsNullOrWhiteSpace(source)) { return; }
                tileCacheFolderBrowserDialog.Description = "Create or select the NCI Local tile cache folder . . .";
                tileCacheFolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer; ;
                // The dialog opens on the tile cache folder stored in the registry, not on the
                // row's current folder.
                tileCacheFolderBrowserDialog.SelectedPath = ClassRegistry.GetNciTileCacheFolder();
                if (tileCacheFolderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    string ProjectFolder = tileCacheFolderBrowserDialog.SelectedPath;
                    // The group is taken from the combo box text, so the lookup uses whatever name
                    // is shown.
                    string group2 = comboBoxGroup.Text;
                    ClassNciGroupData groupData2;
                    if (ClassNciGroup.groupData.ContainsKey(group2))
                    {
                        groupData2 = ClassNciGroup.groupData[group2];
                    }
                    else
                    {
                        ClassErrors.Write("Error1735", "FormNciTileCacheSelector", 
                            string.Format(".DataGridView_CellClick ... group {0} not found.", group2));
                        return;
                    }
                    if (!groupData2.groupItems.ContainsKey(source))
                    {
                        ClassErrors.Write("Error1736", "FormNciTileCacheSelector",
                            string.Format(".DataGridView_CellClick ... group {0} source {1} not found.", group2, source));
                        return;
                    }
                    ClassNciGroupItem groupItem = groupData2.groupItems[source];
                    try
                    {
                        // The folder is written on the shared group item itself; Modified flags
                        // the data for saving and UpdateTable rebuilds the rows so the new folder
                        // appears.
                        groupItem.folder = ProjectFolder;
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1737", "FormNciTileCacheSelector", 
                            string.Format(".DataGridView_CellClick ... {0}", ex.Message));
                    }
                    ClassNciGroup.Modified();
                    UpdateTable();
                }
                return;
            }

            // If it's a source, then change it
            if (cell.OwningColumn == ColumnSource)
            {
                // A Source cell click records the source as the group's selectedItem and in the
                // settings, and marks the data modified even when the same row is clicked again;
                // the cache fields are left to the selection handler.
                if (row.Cells["ColumnSource"].Value == null) { return; }
                string source = (string)row.Cells["ColumnSource"].Value;

                // If the group and source exist, update them with the current values
                DataGridViewCell atttributionCell = dataGridView.Rows[cell.RowIndex].Cells["ColumnAttribution"];
                DataGridViewCell folderCell = dataGridView.Rows[cell.RowIndex].Cells["ColumnFolder"];

                atttributionCell.ErrorText = "";
                folderCell.ErrorText = "";

                string group = (string)comboBoxGroup.SelectedItem;
                // groupData.selectedItem is what the group change handler uses to scroll to and
                // reselect this row when the group is shown again.
                if (ClassNciGroup.groupData.ContainsKey(group))
                {
                    ClassNciGroupData groupData = ClassNciGroup.groupData[group];
                    formSettings.SelectedSource = source;
                    groupData.selectedItem = source;
                    ClassNciGroup.Modified();
                    if (groupData.groupItems.ContainsKey(source))
                    {
                        ClassNciGroupItem groupItem = groupData.groupItems[source];
                        if (!File.Exists(groupItem.attribution))
                        {
                            atttributionCell.ErrorText = "error";
                        }
                        if (Directory.Exists(groupItem.folder))
                        {
                            ClassForms.formMarinePlotter.ShouldRedraw();
                        }
                        else
                        {
                            folderCell.ErrorText = "error";
                        }
                    }
                }
                return;
            }
        }

        /// <summary>
        /// Finishes a rename started by RenameSource. The new name must be non-empty, differ from
        /// the old one, and not already be used in the group, while the group and old item must
        /// exist; a failed check puts the old name back and clears renameSource. On success the
        /// attribution file is rewritten under a new name, and the item is moved to its new
        /// dictionary key and saved at once.
        /// </summary>
        private void DataGridView_EndEditSource(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0) { return; }
            if (e.RowIndex < 0) { return; }
            if (!renameSource) { return; }
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // A null cell value becomes "" and surrounding spaces are trimmed, so " Harbor " is
            // compared as "Harbor".
            string source = ((string)cell.Value ?? "").Trim();
            if (string.IsNullOrWhiteSpace(source)) { return; }
            // An empty or unchanged name returns without any change to the data or the file.
            if (source == oldSource) { return; }

            string group = GetSelectedGroup();

            // Get the data
            if (!ClassNciGroup.groupData.ContainsKey(group))
            {
                renameSource = false;
                cell.Value = oldSource;
                MessageBox.Show(this, string.Format("Could not find the group '{0}' data.", group), "Could not rename the source");
                return;
            }
            ClassNciGroupData groupData = ClassNciGroup.groupData[group];
            if (!groupData.groupItems.ContainsKey(oldSource))
            {
                renameSource = false;
                cell.Value = oldSource;
                MessageBox.Show(this, string.Format("Could not find the group '{0}' source '{1}' data.", group, oldSource), 
                    "Could not rename the source");
                return;
            }
            if (groupData.groupItems.ContainsKey(source))
            {
                renameSource = false;
                cell.Value = oldSource;
                MessageBox.Show(this, string.Format("The group '{0}' already has a source '{1}'.", group, source), "Could not rename the source");
                return;
            }
            ClassNciGroupItem groupItem = groupData.groupItems[oldSource];

            // Read in the attribution file and change the source def"
            string attributionData = "";
            string newAttribution;
            using (var reader = new System.IO.StreamReader(groupItem.attribution))
            {
                attributionData = reader.ReadToEnd();
                // With old name A and new name B, each "<source>A</source>" in the file text
                // becomes "<source>B</source>"; other text is not changed.
                string old = string.Format("<source>{0}</source>", oldSource);
                string newSource = string.Format("<source>{0}</source>", source);
                attributionData = attributionData.Replace(old, newSource);
            }

            // Create the new attribution folder/name
            newAttribution = groupItem.attribution.Replace(oldSource, source);

            // Write the attributions file
            using (var writer = new StreamWriter(newAttribution))
            {
                writer.WriteLine(attributionData);
            }

            // The in-memory attribution entry keyed by the old name gets its source field changed;
            // its dictionary key stays the old name.
            foreach (string key in ClassTiles.attributions.Keys)
            {
                if (oldSource == key)
                {
                    ClassTiles.attributions[key].source = source;
                    break;
                }
            }

            formSettings.SelectedSource = source;
            // Set the internal data
            selectedAttribution = newAttribution;
            selectedSource = source;
            groupItem.attribution = newAttribution;
            groupItem.source = source;
            groupData.selectedItem = source;

            // A dictionary key can't be changed, so the same item object is removed and added
            // again under the new name.
            groupData.groupItems.Remove(oldSource);
            groupData.groupItems.Add(source, groupItem);

            cell.Value = source;
            ClassNciGroup.Modified();
            // A rename is saved to the group file immediately instead of waiting for the close
            // prompt.
            ClassNciGroup.FileSave();
            renameSource = false;
        }

        /// <summary>
        /// The Delete key on the grid runs the same confirmed delete as the Delete button.
        /// </summary>
        private void Key_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteSource();
            }
        }

        /// <summary>
        /// Rebuilds the grid for the newly selected group. Source actions are disabled and the rows
        /// cleared while busySelectingSource is set, so the selection events raised by Rows.Clear
        /// and Rows.Add are ignored, and the cached selection is cleared. The rows are added in the
        /// order of the group's items, and the group's last selected source is then scrolled to and
        /// selected.
        /// </summary>
        private void ComboBox_GroupSelectionIndexChanged(object sender, EventArgs e)
        {
            Refresh();
            // Create the data grid view for this group
            EnableSource(false);
            string groupName = (string)comboBoxGroup.SelectedItem;
            // Copies the selected name into the editable text; a null selection, such as during
            // Button_AddGroup's reset, gives empty text and an early return below.
            comboBoxGroup.Text = groupName;
            busySelectingSource = true;
            dataGridView.Rows.Clear();
            dataGridView.Refresh();
            ClearSelectedData();
            if (string.IsNullOrWhiteSpace(groupName)) 
            {
                busySelectingSource = false;
                return; 
            }
            // No ContainsKey check here: the combo items must match groupData keys, as
            // UpdateGroups and Button_AddGroup keep them.
            ClassNciGroupData groupData = ClassNciGroup.groupData[groupName];
            foreach (string source in groupData.groupItems.Keys)
            {
                ClassNciGroupItem groupItem = groupData.groupItems[source];
                dataGridView.Rows.Add(new object[] 
                    { 
                        groupItem.source,
                        groupItem.folder, 
                        groupItem.attribution 
                    });
            }
            dataGridView.Refresh();
            // Pending messages are handled while the flag is still set, so queued selection events
            // from the rebuild are ignored too.
            ClassForms.formMarinePlotter.DoPendingEvents();
            busySelectingSource = false;
            EnableSource(true);

            // Ensure that the group's last selected record is visible and highlighted
            if (! string.IsNullOrWhiteSpace(groupData.selectedItem))
            {
                // Find this source
                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    if (groupData.selectedItem == (string)row.Cells["ColumnSource"].Value)
                    {
                        if (groupData.groupItems.ContainsKey(groupData.selectedItem))
                        {
                            ClassNciGroupItem groupItem = groupData.groupItems[groupData.selectedItem];
                            // The cache is filled from the group item directly, so it is set even
                            // when the folder is missing, unlike the selection handler.
                            selectedAttribution = groupItem.attribution;
                            selectedFolder = groupItem.folder;
                            selectedSource = groupItem.source;
                            try
                            {
                                // Any exception from scrolling is ignored so that the row is still
                                // selected below.
                                dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                            }
                            catch (Exception) { }
                            try
                            {
                                // The flag is already cleared, so this selection runs the full
                                // selection handler and updates the main form.
                                row.Cells["ColumnSource"].Selected = true;
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1738", "FormNciTileCacheSelector", 
                                    string.Format(".ComboBox_SelectionIndexChanged ... at select row {0}, item {1}, {2}",
                                    row.Index, groupData.selectedItem, ex.Message));
                            }
                        }
                        dataGridView.Refresh();
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Typing in the combo box disables source actions and both group buttons; a name that
        /// matches an existing item selects it and enables Delete, while any other non-empty text
        /// enables Add.
        /// </summary>
        private void ComboBox_GroupTextChanged(object sender, EventArgs e)
        {
            // These set table actions until a group selection
            EnableSource(false);
            buttonGroupAdd.Enabled = false;
            buttonGroupDelete.Enabled = false;
            string groupName = comboBoxGroup.Text.Trim();
            if (string.IsNullOrWhiteSpace(groupName))
            {
                return;
            }
            // This supports a copy of a selected paste
            if (comboBoxGroup.FindStringExact(groupName) > -1)
            {
                // This is the text copied from the selected item
                comboBoxGroup.SelectedItem = groupName;
                buttonGroupDelete.Enabled = true;
                return;
            }
            buttonGroupAdd.Enabled = true;
        }

        /// <summary>
        /// Looks for the row whose source equals formSettings.SelectedSource and fills all three
        /// cache fields from it. When no row matches, folder and attribution are cleared but
        /// selectedSource is left as it was.
        /// </summary>
        private void GetSelectedData()
        {
            // This local hides the field of the same name; the field is written through this.
            // below.
            string selectedSource = formSettings.SelectedSource;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (selectedSource == (string)row.Cells["ColumnSource"].Value)
                {
                    this.selectedSource = selectedSource;
                    this.selectedFolder = (string)row.Cells["ColumnFolder"].Value;
                    this.selectedAttribution = (string)row.Cells["ColumnAttribution"].Value;
                    return;
                }
            }
            selectedAttribution = "";
            selectedFolder = "";
            return;
        }

        private void ClearSelectedData()
        {
            // Resets the three cached fields; the getters will then search the grid again on their
            // next call.
            selectedSource = "";
            selectedFolder = "";
            selectedAttribution = "";
        }

        /// <summary>
        /// Starts a rename of the selected source: the group and source must both exist, then the
        /// matching Source cell is selected, made editable and put into edit mode. oldSource and
        /// renameSource are set so that DataGridView_EndEditSource completes the rename when
        /// editing ends.
        /// </summary>
        private void RenameSource()
        {
            string group = GetSelectedGroup();
            string source = GetSelectedSource();
            if (!ClassNciGroup.groupData.ContainsKey(group))
            {
                MessageBox.Show(this, "FormNciTileCacheSelector.RenameSource ... The group is undefined.", "Could not rename the source");
                return;
            }
            if (!ClassNciGroup.groupData[group].groupItems.ContainsKey(source))
            {
                MessageBox.Show(this, "The group source is undefined.", "Could not rename the source");
                return;
            }
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (source == (string)row.Cells["ColumnSource"].Value)
                {
                    DataGridViewCell cell = row.Cells["ColumnSource"];
                    oldSource = (string)cell.Value;
                    cell.Selected = true;
                    // The Source column is read-only by default; this opens only the one cell for
                    // editing.
                    cell.ReadOnly = false;
                    dataGridView.BeginEdit(false);
                    renameSource = true;
                    return;
                }
            }
            MessageBox.Show(this, string.Format("Could not find the '{0}' group '{1}' source data.", group, source), 
                "Could not rename the source");
        }

        // Delete the selected row / group source
        private void DeleteSource()
        {
            // Deletes the source in the first selected cell, which must be in the Source column,
            // after a Yes/No confirmation. The source is first removed from the group and the grid
            // rebuilt; the user is then offered deletion of the tile cache folder and of the
            // attribution file. Returns inside the loop skip the cache clearing at the end, which
            // runs only after a completed delete or a caught exception.
            try
            {
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    if (cell.OwningColumn != ColumnSource)
                    {
                        MessageBox.Show(this, "Please select the source column.", "Could not delete the row");
                        return;
                    }
                    DataGridViewRow selectedRow = dataGridView.Rows[cell.RowIndex];
                    string source = (string)selectedRow.Cells["ColumnSource"].Value;
                    if (string.IsNullOrWhiteSpace(source))
                    {
                        // A row without a source name only has its other two cells emptied.
                        selectedRow.Cells["ColumnAttribution"].Value = "";
                        selectedRow.Cells["ColumnFolder"].Value = "";
                        return;
                    }
                    string folder = (string)selectedRow.Cells["ColumnFolder"].Value;
                    string group = (string)comboBoxGroup.SelectedItem;
                    DialogResult result = MessageBox.Show(this, string.Format("Group '{0}' Source '{1}'\r\n\r\n", group, source) +
                        "Do you really want to delete this source?",
                        "Verify: Delete selected group source", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No) { return; }
                    if (ClassNciGroup.groupData.ContainsKey(group))
                    {
                        // The group entry is removed before the folder question, so choosing
                        // Cancel later doesn't bring it back.
                        ClassNciGroup.groupData[group].Delete(source);
                        UpdateTable();
                    }
                    if (Directory.Exists(folder))
                    {
                        result = MessageBox.Show(this, string.Format("Option: Delete {0} tile cache\r\n\r\nFolder: {1}\r\n\r\n", source, folder) +
                            "Do you also want to delete the tile cache folder and all tiles?", "Delete source from NCI Tile Cache Selector",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                        // Cancel stops here, before the attribution file is offered for deletion.
                        if (result == DialogResult.Cancel) { return; }
                        if (result == DialogResult.Yes)
                        {
                            this.UseWaitCursor = true;
                            ClassForms.formMarinePlotter.ProgressBarSetMaximum(0);
                            ClassForms.formMarinePlotter.ShowWait(true, string.Format("Getting tile cache file list for: {0} ... please wait", source), true, true);
                            ClassForms.formMarinePlotter.ShowStopButton(false);
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            // Every file is listed first so the progress bar maximum is known;
                            // with 1200 files it is set to 1200 and the status runs "Deleting 1 of
                            // 1200" through "Deleting 1200 of 1200".
                            string[] files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
                            ClassForms.formMarinePlotter.ShowWait(true, string.Format("Deleting tile cache files for: {0} ... please wait", source), true, true);
                            ClassForms.formMarinePlotter.ProgressBarSetMaximum(files.Length);
                            ClassForms.formMarinePlotter.ShowStopButton(false);
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            int k = 0;
                            foreach (string file in files)
                            {
                                ClassForms.formMarinePlotter.ShowWait(true, string.Format("Deleting {0} of {1}", ++k, files.Length), true, true);
                                ClassForms.formMarinePlotter.DoPendingEvents();
                                try
                                {
                                    // The first file that can't be deleted ends the whole
                                    // operation with a message; the files already deleted stay
                                    // deleted.
                                    File.Delete(file);
                                }
                                catch (Exception ex)
                                {
                                    this.UseWaitCursor = false;
                                    ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                                    MessageBox.Show(this, ex.Message, "Error deleting the tile cache files");
                                    return;
                                }
                                ClassForms.formMarinePlotter.ProgressBarIncrement();
                            }
                            ClassForms.formMarinePlotter.ProgressBarSetMaximum(0);
                            ClassForms.formMarinePlotter.ShowWait(true, string.Format("Deleting tile cache folders for: {0} ... please wait", source), true, true);
                            ClassForms.formMarinePlotter.ShowStopButton(false);
                            try
                            {
                                // The recursive delete removes the emptied subfolders and the
                                // folder itself.
                                Directory.Delete(folder, true);
                            }
                            catch (Exception ex)
                            {
                                this.UseWaitCursor = false;
                                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                                MessageBox.Show(this, ex.Message, "Error deleting the tile cache folders");
                                return;
                            }
                            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                            this.UseWaitCursor = false;
                        }
                    }
                    string attributionFolder = ClassFolders.GetAttributionFolder();
                    // The file is found by naming convention, as in CanDownloadSelection; for a
                    // source Harbor it is <attribution folder>\Harbor.attribution.
                    string attributionFilename = string.Format("{0}\\{1}.attribution", attributionFolder, source);
                    if (File.Exists(attributionFilename))
                    {
                        result = MessageBox.Show(this, string.Format("Option: Delete the {0}.attribution file\r\n\r\n", source) +
                        "Do you also want to delete the attribution file?", "Delete source from NCI Tile Cache Selector",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (result == DialogResult.Yes)
                        {
                            this.UseWaitCursor = true;
                            try
                            {
                                // The in-memory attribution entry is removed before the file is
                                // deleted.
                                ClassTiles.AttributionRemove(source);
                                File.Delete(attributionFilename);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, ex.Message, "Error deleting the attribution file");
                                return;
                            }
                            this.UseWaitCursor = false;
                        }
                    }
                    // Only the first selected cell is processed.
                    break;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2209", "ClassNciTileCacheSelector", ".DeleteSource: " + ex.Message + "\r\n" + ex.StackTrace);
            }
            // Clears the cached source and folder so the getters search the grid again on their
            // next call.
            selectedSource = "";
            selectedFolder = "";
        }

        // Set the combobox group
        private void UpdateGroups()
        {
            // Clears the cache and grid and refills the combo box from groupData keys; the combo
            // box is sorted, so names appear alphabetically. Selecting the saved group raises the
            // group change handler, which builds that group's rows.
            ClearSelectedData();
            // Clear the dgtables view
            dataGridView.Rows.Clear();
            // Reset the list of groups
            comboBoxGroup.Items.Clear();
            foreach (string groupName in ClassNciGroup.groupData.Keys)
            {
                comboBoxGroup.Items.Add(groupName);
            }
            comboBoxGroup.SelectedItem = formSettings.SelectedGroup;
        }

        // Update the dgtable view to the selected NCI group record
        // Called by button_AddGroup, Button_DeleteGroup
        private void UpdateTable()
        {
            // Rebuilds the rows for the selected group, or for the typed group name when none is
            // selected, and selects the row matching formSettings.SelectedSource.
            // busySelectingSource is not set here, so that selection runs the selection handler,
            // which refills the cache when the row's folder exists.
            ClearSelectedData();
            dataGridView.Rows.Clear();
            string group = (string)comboBoxGroup.SelectedItem;
            string source = formSettings.SelectedSource;
            if (string.IsNullOrWhiteSpace(group))
            {
                group = comboBoxGroup.Text;
                if (string.IsNullOrWhiteSpace(group))
                {
                    // An empty group is only logged; the grid is left cleared.
                    ClassErrors.Log("Error1739", "FormNciTileCacheSelector", ".UpdateTable ... The group is undefined.");
                    return;
                }
            }
            ClassNciGroupData groupData = null;
            if (ClassNciGroup.groupData.ContainsKey(group))
            {
                groupData = ClassNciGroup.groupData[group];
            }
            if (groupData == null) { return; }

            foreach (string srcSource in groupData.groupItems.Keys)
            {
                ClassNciGroupItem groupItem = groupData.groupItems[srcSource];
                int i = dataGridView.Rows.Add(new object[] 
                    { 
                        groupItem.source, 
                        groupItem.folder, 
                        groupItem.attribution 
                    });
                if (groupItem.source == source)
                {
                    dataGridView.Rows[i].Cells["ColumnSource"].Selected = true;
                }
            }
        }

        // Save the settings
        private void ShouldSave()
        {

            // A client process never saves. When the group data is modified the user is asked; No
            // clears the modified flag so the second call from SaveFormSettings during closing
            // doesn't ask again, and Yes writes the group file.
            if (ClassForms.formMarinePlotter.ThisIsClient("FormNciTileCacheSelector.ShouldSave")) { return; }

            if (ClassNciGroup.IsModified())
            {
                DialogResult result;

                result = MessageBox.Show(this, "Do you want to save the changes?", "The NCI tile cache select data has changed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No)
                {
                    ClassNciGroup.SetModified(false);
                    return;
                }
                ClassNciGroup.FileSave();
            }
        }

        /// <summary>
        /// Disabling also clears the grid rows; enabling turns the three source buttons and the
        /// grid back on.
        /// </summary>
        private void EnableSource(bool enabled)
        {
            buttonAddSource.Enabled = enabled;
            buttonRenameSource.Enabled = enabled;
            buttonDeleteSource.Enabled = enabled;
            dataGridView.Enabled = enabled;
            if (enabled) {
                buttonAddSource.Enabled = true;
                buttonRenameSource.Enabled = true;
                buttonDeleteSource.Enabled = true;
            } else {
                dataGridView.Rows.Clear();
            }
        }

        /// <summary>
        /// Adds or updates a source from a chosen attribution file, in the group named by the combo
        /// box text. The source name is the file name without extension, so Harbor.attribution
        /// gives Harbor. The file's cmd value is checked against the attribution files of every
        /// other item in every group, and a match needs the user's consent before it is used. The
        /// item is then added with the folder of an existing entry for the same source and file, or
        /// with an empty folder.
        /// </summary>
        private void BrowseAttributions()
        {
            attributionFileOpenFileDialog.Title = "Select the attribution file . . .";
            attributionFileOpenFileDialog.InitialDirectory = ClassFolders.GetAttributionFolder();
            if (attributionFileOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Update our GroupData if the selected source has been updated
                // Get the selected group
                string group = comboBoxGroup.Text;
                ClassNciGroupData groupData;
                if (ClassNciGroup.groupData.ContainsKey(group))
                {
                    groupData = ClassNciGroup.groupData[group];
                }
                else { return; }
                int pos;
                string selFolder = "";
                string selectedFilename = attributionFileOpenFileDialog.FileName;
                string selectedSource = Path.GetFileNameWithoutExtension(selectedFilename);
                string text;
                string srcCmd = "";
                // Get the source download command
                if (File.Exists(selectedFilename))
                {
                    text = File.ReadAllText(selectedFilename);
                    // Skip to cmd="
                    if ((pos = text.IndexOf("cmd=\"")) > -1)
                    {
                        // Five is the length of cmd=" so the text now starts at the command; for
                        // cmd="abc" the next quote ends it and srcCmd becomes abc.
                        text = text.Substring(pos + 5);
                        if ((pos = text.IndexOf('\"')) > -1)
                        {
                            srcCmd = text.Substring(0, pos);
                        }
                    }
                }
                // A file with no cmd attribute or an empty one skips the uniqueness check.
                if (srcCmd != "")
                {
                    bool duplicateAccepted = false;
                    // Validate that the cmd is unique
                    foreach (string cachekey in ClassNciGroup.groupData.Keys)
                    {
                        ClassNciGroupData cacheGroupData = ClassNciGroup.groupData[cachekey];
                        foreach (string cmdSource in cacheGroupData.groupItems.Keys)
                        {
                            ClassNciGroupItem groupItem = cacheGroupData.groupItems[cmdSource];
                            // The same source and the same file means an existing entry is being
                            // chosen again, so its folder is kept.
                            if ((selectedSource == groupItem.source) && (selectedFilename == groupItem.attribution))
                            {
                                // Duplicate group, save the folder
                                selFolder = groupItem.folder;
                            }
                            else if (File.Exists(groupItem.attribution))
                            {
                                text = File.ReadAllText(groupItem.attribution);
                                // Contains matches the command text anywhere in the other file,
                                // not only inside its cmd attribute.
                                if (text.Contains(srcCmd))
                                {
                                    if (MessageBox.Show(this, "The attribution \"cmd\" is already assigned as:\r\n\r\ncmd=\"" + srcCmd +
                                        "\".\r\n\r\nin group: '" + cachekey + "'\r\nin source: '" + groupItem.source + "'\r\nin file: " + groupItem.attribution +
                                        "\r\n\r\nTo prevent erroneous downloads, in each attribution file,\r\nthe 'source' download 'cmd' should be unique.\r\n\r\n"
                                        + "Do you still want to use this attribution?",
                                        "Could not assign the attribution file", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                    {
                                        return;
                                    }
                                    // Once the user accepts one duplicate, the remaining groups
                                    // are not checked.
                                    duplicateAccepted = true;
                                    break;
                                }
                            }
                        }
                        if (duplicateAccepted) { break; }
                    }
                }
                // Add/Update
                try
                {
                    // What Add does with a source already in the group is left to
                    // ClassNciGroupData; any exception is only logged.
                    groupData.Add(selectedSource, selFolder, selectedFilename);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1740", "FormNciTileCacheSelector", ".BrowseAttributions: " + ex.Message);
                }
                // Saving the name first makes UpdateTable select the new row.
                formSettings.SelectedSource = selectedSource;
                UpdateTable();
            }
        }

        /// <summary>
        /// Adds the trimmed name typed in the combo box as a new group; an empty name, an existing
        /// group or a failed ClassNciGroup.Add shows a message and stops. The new name is added to
        /// the combo list if needed and selected, then the grid is rebuilt for it.
        /// </summary>
        private void Button_AddGroup(object sender, EventArgs e)
        {
            string group = comboBoxGroup.Text;
            group = group.Trim();
            if (string.IsNullOrWhiteSpace(group))
            {
                MessageBox.Show(this, "The group is not defined.", "Could not add the group");
                return;
            }
            if (ClassNciGroup.Exists(group))
            {
                MessageBox.Show(this, "The group already exists.", "Could not add the group");
                return;
            }
            if (!ClassNciGroup.Add(group))
            {
                MessageBox.Show(this, "Check the error log.", "Could not add the group");
                return;
            }
            // Insert the text may re-sort the combo list, but we keep our new item selected
            if (comboBoxGroup.FindStringExact(group) < 0)
            {
                comboBoxGroup.Items.Add(group);
            }
            // Clearing first makes the next assignment raise SelectedIndexChanged, so the new
            // group's grid is built.
            comboBoxGroup.SelectedItem = null;
            comboBoxGroup.SelectedItem = group;
            formSettings.SelectedGroup = group;
            // Clear the DataGridView
            UpdateTable();
        }

        private void Button_DeleteGroup(object sender, EventArgs e)
        {
            string group = (string)comboBoxGroup.SelectedItem;
            DialogResult result;
            // Only the group table entries are removed; tile folders and attribution files stay on
            // disk.
            result = MessageBox.Show(this, string.Format("Delete tile group: {0}\r\n\r\n", group) + 
                "This operation deletes only the table entries\r\nand will not delete the tile files.\r\n\r\n"+
                "Do you really want to delete the tile group.",
                "Verify: Delete NCI tile group", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No) { return; }
            ClassNciGroup.Delete(group);
            comboBoxGroup.Items.Remove(group);
            comboBoxGroup.SelectedIndex = -1;
            // Emptying the text raises the text handler, which disables both group buttons until a
            // name is typed or chosen again.
            comboBoxGroup.Text = "";
            // Clear the source table and
            EnableSource(false);
            // With no group selected and empty text, UpdateTable logs that the group is undefined
            // and leaves the grid empty.
            UpdateTable();
        }

        private void Button_AddSource(object sender, EventArgs e)
        {
            // Adding a source is done by choosing its attribution file.
            BrowseAttributions();
        }

        private void Button_RenameSource(object sender, EventArgs e)
        {
            RenameSource();
        }

        private void Button_DeleteSource(object sender, EventArgs e)
        {
            DeleteSource();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            // F1 opens the help viewer for this form.
            ClassHelp.ShowHelp(this, "");
        }

        // Get the saved settings from the last time a project was opened
        private void LoadFormSettings()
        {
            // The saved location and size are checked together; GetValidFormLocation may change
            // the size through the ref argument before it is applied, starting from the defaults
            // of -1,-1 and 460 by 175.
            formSettings.Reload();
            Size savedSize = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref savedSize, true);
            Size = savedSize;
        }

        // Save the settings
        private void SaveFormSettings()
        {
            // Clients never write settings. Pending group changes are offered for saving first,
            // then the selected group, cached source and window bounds are stored.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            ShouldSave();

            // Save the selected source name
            this.WindowState = FormWindowState.Normal;
            if (comboBoxGroup.SelectedItem != null)
            {
                formSettings.SelectedGroup = (string)comboBoxGroup.SelectedItem;
            }
            // The cached source is saved as it is, so "" is stored after a delete or a group
            // change that left nothing selected.
            formSettings.SelectedSource = this.selectedSource;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        /// <summary>
        /// Kept empty; set-up happens in the constructor and Initialize.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
        }

        // Called by the close button
        private void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, where a user close is turned into hiding the form.
            this.Close();
        }

        // Always to return here to properly close the program
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The host saves on every close attempt, including those that only hide the form.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                ShouldSave();
                SaveFormSettings();
            }
            ClassHelp.Close(this, "");
            // Closes from FormFinalClose, or for any reason other than the user closing the
            // window, are let through; only a user close is cancelled below.
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
                return;
            // Don't leave the window
            e.Cancel = true;
            this.Hide();
            if (this.Owner != null)
            {
                // A user's close is cancelled and the form is hidden, so the same instance and its
                // grid state are reused next time it is shown.
                this.Owner.Activate();
            }
            else
            {
                // Without an owner there is no form to return focus to, so only a console message
                // is written.
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }

        // Used when closing was initiated from the parent form
        public void FormFinalClose()
        {
            // Settings are saved first because Form_Closing saves only on the host.
            SaveFormSettings();
            // Must be set before Close so Form_Closing lets this close through instead of hiding
            // the form.
            finalClose = true;
            Close();
        }

        /// <summary>
        /// components holds the tool tip, so disposing it releases that too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls and wires their events: grid clicks, end of edit, selection changes
        /// and Delete key; combo selection and text changes; and the add, rename, delete and close
        /// buttons. The Source column is read-only, and the source buttons and grid start disabled
        /// until a group is loaded. The grid allows a single selected cell at a time.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNciTileCacheSelector));
            buttonClose = new System.Windows.Forms.Button();
            toolTip = new System.Windows.Forms.ToolTip(components);
            buttonDeleteSource = new System.Windows.Forms.Button();
            buttonAddSource = new System.Windows.Forms.Button();
            buttonRenameSource = new System.Windows.Forms.Button();
            helpViewerProcess = new System.Diagnostics.Process();
            dataGridView = new System.Windows.Forms.DataGridView();
            ColumnSource = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnFolder = new System.Windows.Forms.DataGridViewButtonColumn();
            ColumnAttribution = new System.Windows.Forms.DataGridViewButtonColumn();
            toolStrip = new ToolStripEx();
            toolStripLabel = new System.Windows.Forms.ToolStripLabel();
            comboBoxGroup = new System.Windows.Forms.ToolStripComboBox();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            buttonGroupAdd = new System.Windows.Forms.ToolStripButton();
            buttonGroupDelete = new System.Windows.Forms.ToolStripButton();
            tileCacheFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            attributionFileOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            labelSource = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            toolStrip.SuspendLayout();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            buttonClose.AutoSize = true;
            buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonClose.Location = new System.Drawing.Point(392, 2);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(51, 23);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // buttonDeleteSource
            // 
            buttonDeleteSource.AutoSize = true;
            buttonDeleteSource.Enabled = false;
            buttonDeleteSource.Location = new System.Drawing.Point(181, 30);
            buttonDeleteSource.Name = "buttonDeleteSource";
            buttonDeleteSource.Size = new System.Drawing.Size(58, 23);
            buttonDeleteSource.TabIndex = 6;
            buttonDeleteSource.Text = "Delete...";
            toolTip.SetToolTip(buttonDeleteSource, "Delete the selected source;\r\nand, optionally, delete the \r\ntile cache folder and/or \r\nthe attribution file.");
            buttonDeleteSource.UseVisualStyleBackColor = true;
            buttonDeleteSource.Click += Button_DeleteSource;
            // 
            // buttonAddSource
            // 
            buttonAddSource.AutoSize = true;
            buttonAddSource.Enabled = false;
            buttonAddSource.Location = new System.Drawing.Point(51, 30);
            buttonAddSource.Name = "buttonAddSource";
            buttonAddSource.Size = new System.Drawing.Size(51, 23);
            buttonAddSource.TabIndex = 4;
            buttonAddSource.Text = "Add...";
            toolTip.SetToolTip(buttonAddSource, "Add a new source. \r\nOpens the attribution browser.");
            buttonAddSource.UseVisualStyleBackColor = true;
            buttonAddSource.Click += Button_AddSource;
            // 
            // buttonRenameSource
            // 
            buttonRenameSource.AutoSize = true;
            buttonRenameSource.Enabled = false;
            buttonRenameSource.Location = new System.Drawing.Point(108, 30);
            buttonRenameSource.Name = "buttonRenameSource";
            buttonRenameSource.Size = new System.Drawing.Size(67, 23);
            buttonRenameSource.TabIndex = 5;
            buttonRenameSource.Text = "Rename...";
            toolTip.SetToolTip(buttonRenameSource, "Click to rename the source \r\nand the attribution file.");
            buttonRenameSource.UseVisualStyleBackColor = true;
            buttonRenameSource.Click += Button_RenameSource;
            // 
            // helpViewerProcess
            // 
            helpViewerProcess.StartInfo.Domain = "";
            helpViewerProcess.StartInfo.LoadUserProfile = false;
            helpViewerProcess.StartInfo.Password = null;
            helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            helpViewerProcess.StartInfo.UserName = "";
            helpViewerProcess.SynchronizingObject = this;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { ColumnSource, ColumnFolder, ColumnAttribution });
            dataGridView.Enabled = false;
            dataGridView.Location = new System.Drawing.Point(3, 59);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.RowHeadersWidth = 20;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridView.RowsDefaultCellStyle = dataGridViewCellStyle1;
            dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            dataGridView.Size = new System.Drawing.Size(436, 90);
            dataGridView.TabIndex = 3;
            dataGridView.CellClick += DataGridView_CellClick;
            dataGridView.CellEndEdit += DataGridView_EndEditSource;
            dataGridView.SelectionChanged += DataGridView_SourceSelectionChanged;
            dataGridView.KeyDown += Key_KeyDown;
            // 
            // ColumnSource
            // 
            ColumnSource.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            ColumnSource.FillWeight = 200F;
            ColumnSource.HeaderText = "Source";
            ColumnSource.MaxInputLength = 256;
            ColumnSource.MinimumWidth = 200;
            ColumnSource.Name = "ColumnSource";
            ColumnSource.ReadOnly = true;
            ColumnSource.ToolTipText = "Source name.";
            ColumnSource.Width = 200;
            // 
            // ColumnFolder
            // 
            ColumnFolder.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnFolder.FillWeight = 80F;
            ColumnFolder.HeaderText = "Folder...";
            ColumnFolder.MinimumWidth = 80;
            ColumnFolder.Name = "ColumnFolder";
            ColumnFolder.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            ColumnFolder.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            ColumnFolder.ToolTipText = "Source tile cache folder.";
            // 
            // ColumnAttribution
            // 
            ColumnAttribution.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnAttribution.FillWeight = 80F;
            ColumnAttribution.HeaderText = "Attribution...";
            ColumnAttribution.MinimumWidth = 80;
            ColumnAttribution.Name = "ColumnAttribution";
            ColumnAttribution.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            ColumnAttribution.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            ColumnAttribution.ToolTipText = "Source attribution file.";
            // 
            // toolStrip
            // 
            toolStrip.ClickThrough = true;
            toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripLabel, comboBoxGroup, toolStripSeparator1, buttonGroupAdd, buttonGroupDelete });
            toolStrip.Location = new System.Drawing.Point(2, 2);
            toolStrip.Name = "toolStrip";
            toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            toolStrip.Size = new System.Drawing.Size(440, 25);
            toolStrip.Stretch = true;
            toolStrip.TabIndex = 1;
            toolStrip.Text = "toolStrip";
            // 
            // toolStripLabel
            // 
            toolStripLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            toolStripLabel.Name = "toolStripLabel";
            toolStripLabel.Size = new System.Drawing.Size(42, 22);
            toolStripLabel.Text = "&Group";
            toolStripLabel.ToolTipText = "Select the source \r\ntable listing group.";
            // 
            // comboBoxGroup
            // 
            comboBoxGroup.AutoSize = false;
            comboBoxGroup.MaxDropDownItems = 10;
            comboBoxGroup.Name = "comboBoxGroup";
            comboBoxGroup.Size = new System.Drawing.Size(250, 23);
            comboBoxGroup.Sorted = true;
            comboBoxGroup.ToolTipText = "Country code or  \nregion identifier \r\nand view range.";
            comboBoxGroup.SelectedIndexChanged += ComboBox_GroupSelectionIndexChanged;
            comboBoxGroup.TextChanged += ComboBox_GroupTextChanged;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // buttonGroupAdd
            // 
            buttonGroupAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            buttonGroupAdd.Image = (System.Drawing.Image)resources.GetObject("buttonGroupAdd.Image");
            buttonGroupAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonGroupAdd.Name = "buttonGroupAdd";
            buttonGroupAdd.Size = new System.Drawing.Size(33, 22);
            buttonGroupAdd.Text = "&Add";
            buttonGroupAdd.ToolTipText = "Add a new \r\ngroup name. \r\nClears the table.";
            buttonGroupAdd.Click += Button_AddGroup;
            // 
            // buttonGroupDelete
            // 
            buttonGroupDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            buttonGroupDelete.Image = (System.Drawing.Image)resources.GetObject("buttonGroupDelete.Image");
            buttonGroupDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            buttonGroupDelete.Name = "buttonGroupDelete";
            buttonGroupDelete.Size = new System.Drawing.Size(44, 22);
            buttonGroupDelete.Text = "&Delete";
            buttonGroupDelete.ToolTipText = "Delete the \r\nselected group.\r\nClears the table.";
            buttonGroupDelete.Click += Button_DeleteGroup;
            // 
            // tileCacheFolderBrowserDialog
            // 
            tileCacheFolderBrowserDialog.Description = "Create or select the NCI Tile Cache Folder . . .";
            // 
            // attributionFileOpenFileDialog
            // 
            attributionFileOpenFileDialog.DefaultExt = "attibution";
            attributionFileOpenFileDialog.Filter = "Attributions (*.attribution)|*.attribution|All Files (*.*)|*.*";
            attributionFileOpenFileDialog.Multiselect = true;
            // 
            // labelSource
            // 
            labelSource.AutoSize = true;
            labelSource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelSource.Location = new System.Drawing.Point(0, 34);
            labelSource.Name = "labelSource";
            labelSource.Size = new System.Drawing.Size(47, 13);
            labelSource.TabIndex = 2;
            labelSource.Text = "&Source";
            // 
            // FormNciTileCacheSelector
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(444, 154);
            Controls.Add(buttonRenameSource);
            Controls.Add(buttonAddSource);
            Controls.Add(labelSource);
            Controls.Add(buttonDeleteSource);
            Controls.Add(buttonClose);
            Controls.Add(toolStrip);
            Controls.Add(dataGridView);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(460, 175);
            Name = "FormNciTileCacheSelector";
            Padding = new System.Windows.Forms.Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "NCI Tile Cache Selector";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>Property settings.</summary>
        sealed protected class Settings : ClassSettings
        {
            /// <summary>
            /// The last selected group name, restored by UpdateGroups; it defaults to "", which
            /// selects no group.
            /// </summary>
            [UserScopedSettingAttribute()]
            [DefaultSettingValueAttribute("")]
            public string SelectedGroup
            {
                get
                {
                    return ((string)(this["SelectedGroup"]));
                }
                set
                {
                    this["SelectedGroup"] = value;
                }
            }

            /// <summary>
            /// The last selected source name, used by GetSelectedData and UpdateTable to pick the
            /// grid row; it defaults to "".
            /// </summary>
            [UserScopedSettingAttribute()]
            [DefaultSettingValueAttribute("")]
            public string SelectedSource
            {
                get
                {
                    return ((string)(this["SelectedSource"]));
                }
                set
                {
                    this["SelectedSource"] = value;
                }
            }

            /// <summary>
            /// The default of -1,-1 is passed to ClassForms.GetValidFormLocation, which returns the
            /// location actually used.
            /// </summary>
            [UserScopedSettingAttribute()]
            [DefaultSettingValueAttribute("-1, -1")]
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
            /// The default of 460 by 175 equals the form's MinimumSize.
            /// </summary>
            [UserScopedSettingAttribute()]
            [DefaultSettingValueAttribute("460, 175")]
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

        #endregion
    }
}
