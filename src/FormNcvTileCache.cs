/*
 * Drives tile-cache building from a small dialog. The user picks a chart type (ENC or MCG) and
 * gathers input files from file dialogs or from the charts already open, which are then turned
 * into bin-files. Bin-files or xyz-sounding files are then made into tiles for a chosen level
 * range. The heavy work runs in ClassForms.formMarinePlotter: each run here collects paths and
 * levels, asks for confirmation, shows the status label and Stop button around one blocking call,
 * then reports. selectedInputFiles and SelectedFileType carry the selection between handlers, and
 * bTerminate is reset per run and set by Stop. Chosen paths persist through formSettings and
 * ClassRegistry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormNcvTileCache : Form
    {
        /// <summary>
        /// Re-entrancy guard for the two level handlers. When one handler writes the other
        /// control's Value, that write raises the other ValueChanged event, and the guard makes it
        /// return at once instead of adjusting back.
        /// </summary>
        private bool numericBusy;
        /// <summary>
        /// Reset to false at the start of each run and set by Button_Stop or ShouldTerminate. The
        /// bin-file makers read it after their blocking call returns to pick the "Terminated" or
        /// "Completed" message title.
        /// </summary>
        private bool bTerminate;
        /// <summary>
        /// Vectorize window opened by FormNcvTileAreaVectorizeOpen. FormNcvTileAreaVectorizeClose
        /// sets it back to null, so null means no window is tracked.
        /// </summary>
        public FormNcvTileAreaVectorize formTileBitmap;
        /// <summary>
        /// Input chart pathnames for MakeBinFiles. Each filler (InputFromOpenedFiles,
        /// SelectEncBinInputFiles, SelectMcgBinInputFiles) clears it first, so it holds only the
        /// latest selection. A cancelled or failed selection leaves the previous contents
        /// untouched.
        /// </summary>
        private readonly List<string> selectedInputFiles = new List<string>();
        /// <summary>
        /// Holds "ENC", "MCG" or an empty string, set by the chart-type menu handlers and restored
        /// from settings. Every make and draw path compares against these exact strings, so any
        /// other value falls into their "not defined" branches.
        /// </summary>
        private string SelectedFileType = "";
        /// <summary>
        /// Shared with FormNcvScript, which edits it in place. When IsEmpty is false, confirmation
        /// texts mention the script and test-bitmap mode is refused.
        /// </summary>
        public ClassNcvScript ncvScript = new ClassNcvScript();
        /// <summary>
        /// Holds the test bitmap path only while test-bitmap mode is on with an existing file; it
        /// is reset to an empty string whenever that mode is turned off.
        /// </summary>
        public string TestBitmapPathname = "";
        /// <summary>
        /// Wait-cursor state captured when the pointer enters the Stop button, so that leaving the
        /// button restores it.
        /// </summary>
        private bool priorWaitCursor;

        /// <summary>
        /// User-scoped settings store. LoadFormSettings reloads it; SaveFormSettings and
        /// FormSettingsUpgrade write it. The dialog helpers update its path fields as the user
        /// picks files, and those changes persist only once Save is called.
        /// </summary>
        protected FormNcvTileCache.Settings formSettings = new FormNcvTileCache.Settings();



        /// <summary>
        /// InitializeComponent must come before LoadFormSettings, because loading writes Location,
        /// Size, the chart-type menu checks and labelUsing.
        /// </summary>
        public FormNcvTileCache()
        {
            InitializeComponent();
            // Owner is the main form, which Form_Closing reactivates after hiding this one.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }



        /// <summary>
        /// Upgrade and Save are called only when ThisIsHost returns true. Every instance then
        /// reloads, so the form reflects whatever the stored values now are.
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
        /// Keeps Begin ≤ End when Begin moves. Example: both at 3, the user raises Begin to 4; End
        /// is below its maximum of 20, so End is set to 4. The End write raises
        /// NCV_LevelMaxChanged, which returns at once because numericBusy is set.
        /// </summary>
        private void NCV_LevelMinChanged(object sender, EventArgs e)
        {
            if (numericBusy)
            {
                return;
            }
            // Set before either control is written, and cleared only after the adjustment, so the
            // nested ValueChanged call does nothing.
            numericBusy = true;
            if (levelMin.Value > levelMax.Value)
            {
                if (levelMax.Value < levelMax.Maximum)
                {
                    levelMax.Value = levelMin.Value;
                }
                else
                {
                    levelMin.Value = levelMax.Value;
                }
            }
            numericBusy = false;
        }

        /// <summary>
        /// Mirror of NCV_LevelMinChanged for the End control. Example: both at 4, the user lowers
        /// End to 3; Begin is above its minimum of 0, so Begin is set to 3. End therefore drags
        /// Begin down instead of being pushed back up.
        /// </summary>
        private void NCV_LevelMaxChanged(object sender, EventArgs e)
        {
            if (numericBusy)
            {
                return;
            }
            numericBusy = true;
            if (levelMax.Value < levelMin.Value)
            {
                if (levelMin.Value > levelMin.Minimum)
                {
                    levelMin.Value = levelMax.Value;
                }
                else
                {
                    levelMax.Value = levelMin.Value;
                }
            }
            numericBusy = false;
        }
        private void NCV_DropDownOpening(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Replaces selectedInputFiles with the pathnames of the charts already open for the
        /// selected type and returns true. It shows a message and returns false when none are open,
        /// for XYZ, or when no type is set. Any other non-empty type returns false without a
        /// message.
        /// </summary>
        private bool InputFromOpenedFiles()
        {
            string text = SelectedFileType;
            if (text == "ENC")
            {
                if (ClassENC.EncList.Count == 0)
                {
                    MessageBox.Show(this, "No ENC files are open.", "Could not process the ENC files");
                    return false;
                }
                // The list is cleared only after the open-chart count is known to be non-zero, so
                // a failed call keeps the previous selection.
                selectedInputFiles.Clear();
                foreach (ClassEncData encData in ClassENC.EncList)
                {
                    selectedInputFiles.Add(encData.pathname);
                }
                return true;
            }
            else if (text == "MCG")
            {
                if (ClassMCG.McgList.Count == 0)
                {
                    MessageBox.Show(this, "No MCG files are open.", "Could not process the MCG files");
                    return false;
                }
                selectedInputFiles.Clear();
                foreach (ClassMcgData mcgData in ClassMCG.McgList)
                {
                    selectedInputFiles.Add(mcgData.pathname);
                }
                return true;
            }
            else
            {
                if (text == "XYZ")
                {
                    MessageBox.Show(this, "Not implemented yet.", "Could not process the XYZ files");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(text))
                {
                    MessageBox.Show(this, "The input file type (ENC, MCG, XYZ) is not defined.", "Could not select the input files");
                    return false;
                }
                return false;
            }
        }

        /// <summary>
        /// Asks the user to confirm before showing the multi-select dialog for the chosen type.
        /// Answering No, an empty type, XYZ or an unknown type all return false, and MakeBinFiles
        /// is then not reached.
        /// </summary>
        private bool InputFromSelectedType()
        {
            string text = SelectedFileType;
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(this, "The input file type (ENC, MCG, XYZ) is not defined.", "Could not select the input files");
                return false;
            }
            if (MessageBox.Show(this, string.Format("Select all {0} files you want to use to create the {1} bin-files.\r\n\r\n", text, text) + "Try to select the files that are valid for a narrow plot scale range of about 3 to 5 levels.\r\n\r\n" + string.Format("Do you want to select the {0} files now?", text), string.Format("Select {0} files for input to {0} bin-files", text), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return false;
            }
            if (text == "ENC")
            {
                return SelectEncBinInputFiles();
            }
            if (text == "MCG")
            {
                return SelectMcgBinInputFiles();
            }
            if (text == "XYZ")
            {
                MessageBox.Show(this, "Not implemented yet.", "Could not process the XYZ files");
                return false;
            }
            return false;
        }

        /// <summary>
        /// The initial directory is seeded from the charts folder only while it is still empty, so
        /// later calls reopen wherever this dialog instance was last. FileName is preset from the
        /// remembered value. On OK, every selected path replaces selectedInputFiles; on Cancel,
        /// nothing changes.
        /// </summary>
        private bool SelectEncBinInputFiles()
        {
            if (string.IsNullOrWhiteSpace(openEncFileDialog.InitialDirectory))
            {
                string encAreaFolder = ClassRegistry.GetMarinePlotterChartsFolder();
                if (Directory.Exists(encAreaFolder))
                {
                    openEncFileDialog.InitialDirectory = encAreaFolder;
                }
            }
            if (!string.IsNullOrWhiteSpace(formSettings.EncAreaFolder))
            {
                openEncFileDialog.FileName = formSettings.EncAreaFolder;
            }
            if (openEncFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }
            // The dialog's FileName, which is a file path (with multi-select, the first selected
            // file), is stored here and fed back as FileName on the next call.
            formSettings.EncAreaFolder = openEncFileDialog.FileName;
            selectedInputFiles.Clear();
            foreach (string pathname in openEncFileDialog.FileNames)
            {
                selectedInputFiles.Add(pathname);
            }
            return true;
        }

        /// <summary>
        /// Same flow as SelectEncBinInputFiles, but uses the MCG dialog and stores the choice in
        /// formSettings.McgAreaFolder.
        /// </summary>
        private bool SelectMcgBinInputFiles()
        {
            if (string.IsNullOrWhiteSpace(openMcgFileDialog.InitialDirectory))
            {
                string mcgAreaFolder = ClassRegistry.GetMarinePlotterChartsFolder();
                if (Directory.Exists(mcgAreaFolder))
                {
                    openMcgFileDialog.InitialDirectory = mcgAreaFolder;
                }
            }
            if (!string.IsNullOrWhiteSpace(formSettings.McgAreaFolder))
            {
                openMcgFileDialog.FileName = formSettings.McgAreaFolder;
            }
            if (openMcgFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return false;
            }
            formSettings.McgAreaFolder = openMcgFileDialog.FileName;
            selectedInputFiles.Clear();
            foreach (string pathname in openMcgFileDialog.FileNames)
            {
                selectedInputFiles.Add(pathname);
            }
            return true;
        }

        /// <summary>
        /// Toggles ENC: a click on a checked item unchecks it and clears the type. MCG is always
        /// unchecked here, so at most one type is checked. LoadFormSettings calls this with null
        /// arguments; the item starts unchecked after InitializeComponent, so that call turns ENC
        /// on.
        /// </summary>
        private void NCV_SelectENC(object sender, EventArgs e)
        {
            menuSelectChartDataAsENC.Checked = !menuSelectChartDataAsENC.Checked;
            menuSelectChartDataAsMCG.Checked = false;
            if (menuSelectChartDataAsENC.Checked)
            {
                labelUsing.Text = "Using ENC bin-files";
                labelUsing.BackColor = Color.Yellow;
                SelectedFileType = "ENC";
                return;
            }
            labelUsing.BackColor = SystemColors.ControlLightLight;
            labelUsing.Text = "";
            SelectedFileType = "";
        }

        /// <summary>
        /// Mirror of NCV_SelectENC for MCG: it toggles MCG, clears the ENC check, and sets or
        /// clears SelectedFileType and labelUsing.
        /// </summary>
        private void NCV_SelectMCG(object sender, EventArgs e)
        {
            menuSelectChartDataAsMCG.Checked = !menuSelectChartDataAsMCG.Checked;
            menuSelectChartDataAsENC.Checked = false;
            if (menuSelectChartDataAsMCG.Checked)
            {
                labelUsing.Text = "Using MCG bin-files";
                labelUsing.BackColor = Color.Yellow;
                SelectedFileType = "MCG";
                return;
            }
            labelUsing.BackColor = SystemColors.ControlLightLight;
            labelUsing.Text = "";
            SelectedFileType = "";
        }

        /// <summary>
        /// Runs only if InputFromSelectedType confirmed a type and filled the file list.
        /// </summary>
        private void NCV_MakeBinFilesFromSelectedFiles(object sender, EventArgs e)
        {
            if (!InputFromSelectedType())
            {
                return;
            }
            // The tile-cache folder label is hidden while bin-files are made and shown again once
            // MakeBinFiles returns.
            labelTileCacheFolder.Visible = false;
            MakeBinFiles();
            labelTileCacheFolder.Visible = true;
        }

        private void NCV_MakeBinFilesFromOpenedFiles(object sender, EventArgs e)
        {
            if (!InputFromOpenedFiles())
            {
                return;
            }
            labelTileCacheFolder.Visible = false;
            MakeBinFiles();
            labelTileCacheFolder.Visible = true;
        }

        /// <summary>
        /// The empty-list check comes before the type check, so with no input files the "No input
        /// files selected." message wins even when the type is unset.
        /// </summary>
        private void MakeBinFiles()
        {
            if (selectedInputFiles.Count > 0)
            {
                if (SelectedFileType == "ENC")
                {
                    MakeEncBinFiles();
                    return;
                }
                if (SelectedFileType == "MCG")
                {
                    MakeMcgBinFiles();
                    return;
                }
                MessageBox.Show(this, "Please select the chart type (ENC or MCG)", "Could not make the bin-files");
                return;
            }
            MessageBox.Show(this, "No input files selected.", "Could not make the bin-files");
        }

        /// <summary>
        /// Order: check input, ask for the output folder, confirm, reset bTerminate, call ClearETR,
        /// show status, disable tools, then run the blocking conversion. Afterwards it re-enables
        /// tools, clears the wait state, and reports. A cancelled folder dialog returns an empty
        /// string and ends here without a message.
        /// </summary>
        private void MakeEncBinFiles()
        {
            if (selectedInputFiles.Count == 0)
            {
                MessageBox.Show(this, "No input files selected.", "Could not make the \"encBin\" files");
                return;
            }
            string folderOut = GetEncBinFilesFolder("output");
            if (string.IsNullOrWhiteSpace(folderOut))
            {
                return;
            }
            if (MessageBox.Show(this, string.Format("You have selected {0} {1} input files to process.\r\n\r\n", selectedInputFiles.Count, SelectedFileType) + "Do you want to create the chart \"encBin\" files now?", "Verify: Make ENC bin-files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            bTerminate = false;
            ClassNcvTiles.ClearETR();
            labelStatus.Text = string.Format("Processing {0} files . . . please wait", SelectedFileType);
            labelStatus.Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
            UseWaitCursor = true;
            ClassForms.formMarinePlotter.EnableTools(false);
            // Blocking call: this method returns only after all selected files are processed or
            // the run stops.
            ClassForms.formMarinePlotter.NcvMakeEncBinFiles(selectedInputFiles, folderOut);
            ClassForms.formMarinePlotter.EnableTools(true);
            UseWaitCursor = false;
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            labelStatus.Hide();
            string message = string.Format("Processed {0} files.", SelectedFileType);
            if (bTerminate)
            {
                MessageBox.Show(this, message, "Terminated making \"encBin\" files");
                return;
            }
            MessageBox.Show(this, message, "Completed making \"encBin\" files");
        }

        /// <summary>
        /// Same flow as MakeEncBinFiles for MCG, except that tools are disabled before the status
        /// label is shown and re-enabled after ShowWait.
        /// </summary>
        private void MakeMcgBinFiles()
        {
            if (selectedInputFiles.Count == 0)
            {
                MessageBox.Show(this, "No input files selected.", "Could not make the bin-files");
                return;
            }
            string folderOut = GetMcgBinFilesFolder("output");
            if (string.IsNullOrWhiteSpace(folderOut))
            {
                return;
            }
            if (MessageBox.Show(this, string.Format("You have selected {0} {1} input files to process.\r\n\r\n", selectedInputFiles.Count, SelectedFileType) + "Do you want to create the chart bin-files now?", "Verify: Make MCG bin-files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            bTerminate = false;
            ClassNcvTiles.ClearETR();
            ClassForms.formMarinePlotter.EnableTools(false);
            labelStatus.Text = string.Format("Processing {0} files . . . please wait", SelectedFileType);
            labelStatus.Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
            UseWaitCursor = true;
            ClassForms.formMarinePlotter.NcvMakeMcgBinFiles(selectedInputFiles, folderOut);
            UseWaitCursor = false;
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            ClassForms.formMarinePlotter.EnableTools(true);
            labelStatus.Hide();
            string message = string.Format("Processed {0} files.", SelectedFileType);
            if (bTerminate)
            {
                MessageBox.Show(this, message, "Terminated making bin-files");
                return;
            }
            MessageBox.Show(this, message, "Completed making bin-files");
        }

        /// <summary>
        /// Public entry used by the script handler. It picks the input folder by type, checks the
        /// folder layout, asks for the tile cache folder, confirms, then runs one blocking build
        /// for levels Begin to End. NcvTileCreateStart and NcvTileCreateFinish bracket the call, as
        /// do EnableTools(false)/EnableTools(true) and the wait display.
        /// </summary>
        public void NcvMakeTilesFromAllBinFiles()
        {
            bTerminate = false;
            string folderIn = "";
            if (SelectedFileType == "ENC")
            {
                folderIn = GetEncBinFilesFolder("input");
            }
            else if (SelectedFileType == "MCG")
            {
                folderIn = GetMcgBinFilesFolder("input");
            }
            // An unset type leaves folderIn empty, so this message also covers no type selected
            // and a cancelled folder dialog.
            if (string.IsNullOrWhiteSpace(folderIn))
            {
                MessageBox.Show(this, "No ENC or MCG bin Folder selected.", "Could not process the bin-files");
                return;
            }
            // Collects the names of the sub-folders that exist, only to test for emptiness.
            // Example: a folder with Areas and Soundings gives "Areas, Soundings, ", which passes;
            // a folder with none gives "" and is rejected.
            string folder = "";
            if (Directory.Exists(folderIn + "\\Areas"))
            {
                folder += "Areas, ";
            }
            if (Directory.Exists(folderIn + "\\Lines"))
            {
                folder += "Lines, ";
            }
            if (Directory.Exists(folderIn + "\\Points"))
            {
                folder += "Points, ";
            }
            if (Directory.Exists(folderIn + "\\Soundings"))
            {
                folder += "Soundings, ";
            }
            if (string.IsNullOrWhiteSpace(folder))
            {
                MessageBox.Show(this, "The selected bin-file folder is not valid.\r\n\r\nExpected the folder to contain at least one of the sub-folders: Areas, Lines, Points, or Soundings.\r\n\r\nFor more information, please refer to the Help topics pertaining to NCV tile creation.", "Could not create the NCV tiles");
                return;
            }
            string selectNoteScript = "";
            if (!ncvScript.IsEmpty())
            {
                selectNoteScript = "Using your selected NCV Script\r\n\r\n";
            }
            string tileFolder;
            // SelectTileCacheFolder writes the chosen path into labelTileCacheFolder and the
            // registry; the trimmed label text is then used as the output folder.
            if (SelectTileCacheFolder())
            {
                tileFolder = labelTileCacheFolder.Text.Trim();
            }
            else
            {
                return;
            }
            if (MessageBox.Show(this, selectNoteScript + string.Format("Making tiles for levels {0} to {1}.\r\n\r\n", levelMin.Value, levelMax.Value) + string.Format("Input bin-file folder:\r\n\r\n{0}\r\n\r\n", folderIn) + string.Format("Output tile folder:\r\n\r\n{0}\r\n\r\n", tileFolder) + "Do you want to process the input files now?", "Verify: Make NCV tiles", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            // The format string has no placeholders, so the text is used as written.
            labelStatus.Text = string.Format("Making tiles from all bin-files . . . please wait", Array.Empty<object>());
            labelStatus.Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
            buttonStop.Show();
            ClassForms.formMarinePlotter.EnableTools(false);
            ClassForms.formMarinePlotter.ShowWait(true, labelStatus.Text, true, true);
            ClassForms.formMarinePlotter.DoPendingEvents();
            ClassForms.formMarinePlotter.NcvTileCreateStart(true);
            // Levels are passed as int; the NumericUpDown controls keep whole values from 0 to 20.
            ClassForms.formMarinePlotter.NcvMakeTilesFromAllBinFiles(tileFolder, folderIn, SelectedFileType, (int)levelMin.Value, (int)levelMax.Value, true);
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            ClassForms.formMarinePlotter.DoPendingEvents();
            ClassForms.formMarinePlotter.NcvTileCreateFinish();
            ClassForms.formMarinePlotter.EnableTools(true);
            ClassForms.formMarinePlotter.ShouldRedraw();
            labelStatus.Hide();
            buttonStop.Hide();
            Activate();
            MessageBox.Show(this, string.Format("The program finished processing ALL {0} bin-files.", SelectedFileType), string.Format("Process ALL {0} bin-files", SelectedFileType));
        }

        /// <summary>
        /// Confirms first and checks the type second, so an unset type is reported only after the
        /// user answers Yes.
        /// </summary>
        private void NCV_MakeTilesFromSelectedBinFiles(object sender, EventArgs e)
        {
            string selectNoteScript = "";
            if (!ncvScript.IsEmpty())
            {
                selectNoteScript = "Using the selected NCV Script.\r\n\r\n";
            }
            if (MessageBox.Show(this, selectNoteScript + "This method requires that you select\r\n - the individual bin-files for the selected tile level range; and,\r\n - the output folder for the generated NCV tiles.\r\n\r\nDo you want to select the bin-folder now?", "Make NCV tiles from selected chart objects", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }
            if (SelectedFileType == "ENC" || SelectedFileType == "MCG")
            {
                NcvMakeTilesFromSelectedBinFiles();
                return;
            }
            MessageBox.Show(this, "ENC or MCG input not defined.", "Could not process the AREA files");
        }

        /// <summary>
        /// Uses the folder-and-mode overloads, which return null on cancel, hence the null check
        /// alongside the empty check. The status label is visible only while the file dialogs are
        /// open.
        /// </summary>
        private void NcvMakeTilesFromSelectedBinFiles()
        {
            bTerminate = false;
            string[] binFiles = null;
            labelStatus.Text = "Getting the bin-file list.";
            labelStatus.Show();
            if (SelectedFileType == "ENC")
            {
                binFiles = GetEncBinFiles(formSettings.EncBinFileFolder, "input");
            }
            else if (SelectedFileType == "MCG")
            {
                binFiles = GetMcgBinFiles(formSettings.McgBinFileFolder, "input");
            }
            labelStatus.Hide();
            if (binFiles == null || binFiles.Length == 0)
            {
                MessageBox.Show(this, "No files selected.", "Could not process the bin-files");
                return;
            }
            if (!SelectTileCacheFolder())
            {
                return;
            }
            string selectNoteScript = "";
            // The output path is the label text that SelectTileCacheFolder has just set.
            string tilePathname = labelTileCacheFolder.Text;
            if (!ncvScript.IsEmpty())
            {
                selectNoteScript = "Using the selected NCV Script.\r\n\r\n";
            }
            if (MessageBox.Show(this, selectNoteScript + string.Format("Making tiles for levels {0} to {1}.\r\n\r\n", levelMin.Value, levelMax.Value) + string.Format("Selected Input bin-files: {0}\r\n\r\n", binFiles.Length) + string.Format("Output tile folder:\r\n\r\n{0}\r\n\r\n", tilePathname) + "Do you want to process the input files now?", "Verify: Make selected tile files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            labelStatus.Text = string.Format("Making tiles from {0} selected bin-files . . . please wait", binFiles.Length);
            labelStatus.Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
            buttonStop.Show();
            ClassForms.formMarinePlotter.NcvTileCreateStart(true);
            // The last argument is true only for more than one file. Example: 1 file gives false,
            // 3 files give true. The returned flag chooses between the finished and FAILED
            // messages.
            bool ok = ClassForms.formMarinePlotter.NcvMakeTilesFromSelectedBinFiles(tilePathname, binFiles, (int)levelMin.Value, (int)levelMax.Value, binFiles.Length > 1);
            ClassForms.formMarinePlotter.NcvTileCreateFinish();
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            ClassForms.formMarinePlotter.ShouldRedraw();
            labelStatus.Hide();
            buttonStop.Hide();
            Activate();
            if (ok)
            {
                MessageBox.Show(this, string.Format("The program finished processing the SELECTED {0} bin-files.", SelectedFileType), string.Format("Process SELECTED {0} bin-files", SelectedFileType));
                return;
            }
            MessageBox.Show(this, string.Format("The program FAILED to finish processing the SELECTED {0} bin-files.", SelectedFileType), string.Format("Process SELECTED {0} bin-files", SelectedFileType));
        }

        /// <summary>
        /// Files are chosen from the remembered soundings folder. SelectTileCacheFolder stores the
        /// output folder in the registry and the label; the maker call itself receives only the
        /// files and the level range.
        /// </summary>
        private void NCV_MakeTilesFromXyzSoundingFiles(object sender, EventArgs e)
        {
            bTerminate = false;
            labelStatus.Text = "Getting the xyz-soundings file list.";
            labelStatus.Show();
            string[] xyzFiles = GetXyzSoundingsFiles(formSettings.XyzSoundingsFileFolder); labelStatus.Hide();
            if (xyzFiles == null || xyzFiles.Length == 0)
            {
                MessageBox.Show(this, "No xyz-files selected.", "Could not process the xyz-files");
                return;
            }
            if (!SelectTileCacheFolder())
            {
                return;
            }
            string tilePathname = labelTileCacheFolder.Text;
            if (MessageBox.Show(this, string.Format("Making tiles for levels {0} to {1}.\r\n\r\n", levelMin.Value, levelMax.Value) + string.Format("Selected Input xyz-sounding files: {0}\r\n\r\n", xyzFiles.Length) + string.Format("Output tile folder:\r\n\r\n{0}\r\n\r\n", tilePathname) + "Do you want to process the input files now?", "Verify: Make selected tile files", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            labelStatus.Text = string.Format("Making tiles from {0} selected XYZ-Sounding files . . . please wait", xyzFiles.Length);
            labelStatus.Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
            buttonStop.Show();
            ClassForms.formMarinePlotter.NcvTileCreateStart(true);
            bool ok = ClassForms.formMarinePlotter.NcvMakeTilesFromXyzSoundingFiles(xyzFiles, (int)levelMin.Value, (int)levelMax.Value, xyzFiles.Length > 1);
            ClassForms.formMarinePlotter.NcvTileCreateFinish();
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            ClassForms.formMarinePlotter.ShouldRedraw();
            labelStatus.Hide();
            buttonStop.Hide();
            Activate();
            if (ok)
            {
                MessageBox.Show(this, "The program finished processing the SELECTED XYZ-Soundings files.", "Process SELECTED XYZ-Soundings files");
                return;
            }
            MessageBox.Show(this, "The program FAILED to finish processing the SELECTED XYZ-Soundings files.", "Process SELECTED XYZ-Soundings files");
        }

        /// <summary>
        /// The script form is disposed when this method exits, which is after any tile run it
        /// started has finished. A run starts only on OK with a non-empty script.
        /// </summary>
        private void NCV_MakeTilesFromScript(object sender, EventArgs e)
        {
            using FormNcvScript ncvScriptForm = new FormNcvScript(ncvScript);
            if (ncvScriptForm.ShowDialog(this) == DialogResult.OK && !ncvScript.IsEmpty())
            {
                labelStatus.Text = "Processing the NCV Script . . . please wait";
                NcvMakeTilesFromAllBinFiles();
            }
        }

        /// <summary>
        /// Refused while a script is set. Otherwise it toggles test-bitmap mode. Turning it on
        /// prompts for a bitmap; if the chosen file exists, the vectorize window opens and the path
        /// is kept. A cancelled prompt or missing file falls through to closing the window and
        /// clearing the path.
        /// </summary>
        private void NCV_MakeTilesFromTestBitmap(object sender, EventArgs e)
        {
            if (!ncvScript.IsEmpty())
            {
                MessageBox.Show(this, "The progam cannot process the test bitmap with the NCV Script enabled.", "Could not use the test bitmap file");
                return;
            }
            menuMakeTilesFromTestBitmap.Checked = !menuMakeTilesFromTestBitmap.Checked;
            toolsShowBitmap.Checked = menuMakeTilesFromTestBitmap.Checked;
            if (toolsShowBitmap.Checked)
            {
                string pathname = GetTestBitmapPathname();
                if (!string.IsNullOrWhiteSpace(pathname) && File.Exists(pathname))
                {
                    FormNcvTileAreaVectorizeOpen();
                    TestBitmapPathname = pathname;
                    return;
                }
            }
            FormNcvTileAreaVectorizeClose(true);
            TestBitmapPathname = "";
        }

        /// <summary>
        /// Dispatches by type. An empty type gets the "not selected" message; any other value gets
        /// "not implemented".
        /// </summary>
        private void NCV_DrawBinFiles(object sender, EventArgs e)
        {
            if (SelectedFileType == "ENC")
            {
                DrawEncBinFiles();
                return;
            }
            if (SelectedFileType == "MCG")
            {
                DrawMcgBinFiles();
                return;
            }
            if (string.IsNullOrWhiteSpace(SelectedFileType))
            {
                MessageBox.Show(this, "File type (ENC, MCG, XYZ) not selected.", "Could not draw the bin-files");
                return;
            }
            MessageBox.Show(this, string.Format("The drawing method is not implemented yet for {0} bin-files.", SelectedFileType), "Could not draw the bin-files");
        }

        /// <summary>
        /// The single-argument GetEncBinFiles returns an empty array, never null, on cancel, so a
        /// length check is enough.
        /// </summary>
        private void DrawEncBinFiles()
        {
            string[] encObjectFiles = GetEncBinFiles("input");
            if (encObjectFiles.Length == 0)
            {
                return;
            }
            ClassForms.formMarinePlotter.NcvDrawEncBinFiles(encObjectFiles);
        }

        private void DrawMcgBinFiles()
        {
            string[] mcgObjectFiles = GetMcgBinFiles("input");
            if (mcgObjectFiles.Length == 0)
            {
                return;
            }
            ClassForms.formMarinePlotter.NcvDrawMcgBinFiles(mcgObjectFiles);
        }

        /// <summary>
        /// These three handlers only flip their check marks. The state is exposed through the
        /// public menu fields.
        /// </summary>
        private void NCV_WatchAreas(object sender, EventArgs e)
        {
            menuWatchAreas.Checked = !menuWatchAreas.Checked;
        }

        private void NCV_WatchEdges(object sender, EventArgs e)
        {
            menuWatchEdges.Checked = !menuWatchEdges.Checked;
        }

        private void NCV_WatchLines(object sender, EventArgs e)
        {
            menuWatchLines.Checked = !menuWatchLines.Checked;
        }

        /// <summary>
        /// Recursive removal. Each sub-folder is handled first, and an exception it throws is
        /// logged and skipped. Any file still left anywhere below is then listed with
        /// AllDirectories and deleted, stopping at the first failure with a message. Last, the
        /// now-empty folder is removed. A failed sub-folder still exists, so the parent's
        /// non-recursive Directory.Delete then throws and the method returns false.
        /// </summary>
        private bool DeleteNcvTmpFolder(string folder)
        {
            // This top-level GetDirectories is outside any try, so an exception from it reaches
            // the caller. In nested calls, the parent's catch handles it.
            foreach (string subFolder in Directory.GetDirectories(folder, "*"))
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    DeleteNcvTmpFolder(subFolder);
                }
                catch (Exception ex)
                {
                    ClassNcvLog.Write(string.Format("FormNcvTileCache.DeleteNcvTmpFolder ... {0}", ex.Message));
                }
            }
            string[] files;
            try
            {
                files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {
                ClassNcvLog.Write(string.Format("FormNcvTileCache.DeleteNcvTmpFolder ... GetFiles: {0}", ex.Message));
                return false;
            }
            string[] array = files;
            foreach (string pathname in array)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    File.Delete(pathname);
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(this, string.Format("Could not delete the file:\r\n\r\n{0}\r\n\r\n{1}", pathname, ex2.Message), "Could not delete the build folder");
                    return false;
                }
            }
            try
            {
                Directory.Delete(folder);
            }
            catch (Exception ex3)
            {
                MessageBox.Show(this, ex3.Message, "Could not delete the build temporary folder");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts from the saved folder. If that folder is missing, it falls back to a path under
        /// the program charts folder, and returns an empty string when even that folder is missing.
        /// The browser's SelectedPath is seeded only while empty, so later calls start at the last
        /// choice. On OK, the choice is saved to settings and shown in labelBinFileFolder.
        /// </summary>
        private string GetEncBinFilesFolder(string mode)
        {
            string binFileFolder = formSettings.EncBinFileFolder;
            if (!Directory.Exists(binFileFolder))
            {
                string mplFolder = ClassRegistry.GetMarinePlotterChartsFolder();
                if (!Directory.Exists(mplFolder))
                {
                    MessageBox.Show(this, string.Format("Could not find the program chart folder:\r\n\r\n\"{0}\".", mplFolder), "Could not start the object process");
                    return "";
                }
                // The fallback is composed from a fixed name under the charts folder; it is not
                // checked for existence here.
                binFileFolder = string.Format("{0}\\NcvTiles \"*.ncvBin\" files", mplFolder);
            }
            if (string.IsNullOrWhiteSpace(encBinFileFolderBrowserDialog.SelectedPath))
            {
                encBinFileFolderBrowserDialog.SelectedPath = binFileFolder;
            }
            encBinFileFolderBrowserDialog.Description = string.Format("Select the ENC {0} bin-file folder . . . \r\n\r\n{1}", mode, encBinFileFolderBrowserDialog.SelectedPath);
            if (encBinFileFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }
            binFileFolder = encBinFileFolderBrowserDialog.SelectedPath;
            formSettings.EncBinFileFolder = binFileFolder;
            labelBinFileFolder.Text = binFileFolder;
            return binFileFolder;
        }

        /// <summary>
        /// MCG counterpart of GetEncBinFilesFolder, with its own dialog, settings field and
        /// fallback name.
        /// </summary>
        private string GetMcgBinFilesFolder(string mode)
        {
            string binFileFolder = formSettings.McgBinFileFolder;
            if (!Directory.Exists(binFileFolder))
            {
                string mplFolder = ClassRegistry.GetMarinePlotterChartsFolder();
                if (!Directory.Exists(mplFolder))
                {
                    MessageBox.Show(this, string.Format("Could not find the program chart folder:\r\n\r\n\"{0}\".", mplFolder), "Could not start the object process");
                    return "";
                }
                binFileFolder = string.Format("{0}\\NcvTiles object files", mplFolder);
            }
            mcgBinFileFolderBrowserDialog.Description = string.Format("Select the MCG {0} bin-file folder . . . \r\n\r\n{1}", mode, mcgBinFileFolderBrowserDialog.SelectedPath);
            if (string.IsNullOrWhiteSpace(mcgBinFileFolderBrowserDialog.SelectedPath))
            {
                mcgBinFileFolderBrowserDialog.SelectedPath = binFileFolder;
            }
            if (mcgBinFileFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }
            binFileFolder = mcgBinFileFolderBrowserDialog.SelectedPath;
            formSettings.McgBinFileFolder = binFileFolder;
            labelBinFileFolder.Text = binFileFolder;
            return binFileFolder;
        }

        /// <summary>
        /// No existence check: the saved folder only seeds the browser while its SelectedPath is
        /// empty. On OK, the choice is saved and also written to labelBinFileFolder, so that label
        /// then shows the soundings folder.
        /// </summary>
        public string GetXyzSoundingsFileFolder()
        {
            string soundingsFolder = formSettings.XyzSoundingsFileFolder;
            xyzSoundingsFolderBrowserDialog.Description = string.Format("Select the XYZ Soundings file folder . . . \r\n\r\n{0}", xyzSoundingsFolderBrowserDialog.SelectedPath);
            if (string.IsNullOrWhiteSpace(xyzSoundingsFolderBrowserDialog.SelectedPath))
            {
                xyzSoundingsFolderBrowserDialog.SelectedPath = soundingsFolder;
            }
            if (xyzSoundingsFolderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }
            soundingsFolder = xyzSoundingsFolderBrowserDialog.SelectedPath;
            formSettings.XyzSoundingsFileFolder = soundingsFolder;
            labelBinFileFolder.Text = soundingsFolder;
            return soundingsFolder;
        }

        /// <summary>
        /// InitialDirectory is overwritten on each call with the folder result, which is an empty
        /// string if the folder dialog was cancelled. The file dialog is shown either way, and
        /// Cancel gives an empty array.
        /// </summary>
        public string[] GetEncBinFiles(string mode)
        {
            encBinFileOpenDialog.InitialDirectory = GetEncBinFilesFolder(mode);
            if (encBinFileOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                return encBinFileOpenDialog.FileNames;
            }
            return new string[0];
        }

        public string[] GetMcgBinFiles(string mode)
        {
            mcgBinFileOpenDialog.InitialDirectory = GetMcgBinFilesFolder(mode);
            if (mcgBinFileOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                return mcgBinFileOpenDialog.FileNames;
            }
            return new string[0];
        }

        /// <summary>
        /// Unlike the one-argument overload, this returns null on cancel. A placeholder file name
        /// inside the given folder is preset only while FileName is empty. The folder browser is
        /// shown only while InitialDirectory is still empty.
        /// </summary>
        public string[] GetEncBinFiles(string folder, string mode)
        {
            if (string.IsNullOrWhiteSpace(encBinFileOpenDialog.FileName))
            {
                if (!string.IsNullOrWhiteSpace(folder))
                {
                    encBinFileOpenDialog.FileName = folder + "\\unknown.ncvBin";
                }
            }
            if (string.IsNullOrWhiteSpace(encBinFileOpenDialog.InitialDirectory))
            {
                encBinFileOpenDialog.InitialDirectory = GetEncBinFilesFolder(mode);
            }
            if (encBinFileOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (string.IsNullOrWhiteSpace(encBinFileOpenDialog.FileName) && mcgBinFileOpenDialog.FileNames.Length != 0)
                {
                    encBinFileOpenDialog.FileName = encBinFileOpenDialog.FileNames[0];
                }
                else
                {
                    formSettings.McgAreaFolder = encBinFileOpenDialog.FileName;
                }
                return encBinFileOpenDialog.FileNames;
            }
            return null;
        }

        /// <summary>
        /// MCG counterpart with the same null-on-cancel contract and one-time seeding of FileName
        /// and InitialDirectory.
        /// </summary>
        public string[] GetMcgBinFiles(string folder, string mode)
        {
            if (string.IsNullOrWhiteSpace(mcgBinFileOpenDialog.FileName) && !string.IsNullOrWhiteSpace(folder))
            {
                mcgBinFileOpenDialog.FileName = folder + "\\unknown.ncvBin";
            }
            if (string.IsNullOrWhiteSpace(mcgBinFileOpenDialog.InitialDirectory))
            {
                mcgBinFileOpenDialog.InitialDirectory = GetMcgBinFilesFolder(mode);
            }
            if (mcgBinFileOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (string.IsNullOrWhiteSpace(mcgBinFileOpenDialog.FileName) && mcgBinFileOpenDialog.FileNames.Length != 0)
                {
                    mcgBinFileOpenDialog.FileName = mcgBinFileOpenDialog.FileNames[0];
                }
                else
                {
                    formSettings.McgAreaFolder = mcgBinFileOpenDialog.FileName;
                }
                return mcgBinFileOpenDialog.FileNames;
            }
            return null;
        }

        /// <summary>
        /// A non-empty folder argument always sets the start folder. Otherwise the folder browser
        /// is shown only while InitialDirectory is still empty. Multiselect is on only for this
        /// call and is switched back off on both paths; the singular title is restored on cancel.
        /// It returns null on cancel.
        /// </summary>
        public string[] GetXyzSoundingsFiles(string folder)
        {
            if (!string.IsNullOrWhiteSpace(folder))
            {
                openXyzSoundingsFileDialog.InitialDirectory = folder;
            }
            else if (string.IsNullOrWhiteSpace(openXyzSoundingsFileDialog.InitialDirectory))
            {
                openXyzSoundingsFileDialog.InitialDirectory = GetXyzSoundingsFileFolder();
            }
            openXyzSoundingsFileDialog.Title = "Select the xyz-soundings files . . .";
            openXyzSoundingsFileDialog.Multiselect = true;
            if (openXyzSoundingsFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                openXyzSoundingsFileDialog.Multiselect = false;
                return openXyzSoundingsFileDialog.FileNames;
            }
            openXyzSoundingsFileDialog.Title = "Select the xyz-soundings file . . .";
            openXyzSoundingsFileDialog.Multiselect = false;
            return null;
        }

        /// <summary>
        /// The remembered path is preset only while FileName is empty. It returns an empty string
        /// on cancel; on OK, it saves the new path to settings.
        /// </summary>
        public string GetNodeListSavePathName()
        {
            if (string.IsNullOrWhiteSpace(saveNodeListFileDialog.FileName))
            {
                saveNodeListFileDialog.FileName = formSettings.NodeListPathname;
            }
            if (saveNodeListFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return "";
            }
            string pathname = saveNodeListFileDialog.FileName;
            formSettings.NodeListPathname = pathname;
            return pathname;
        }

        /// <summary>
        /// Each call creates a new window owned by this form, so it stays above this form.
        /// </summary>
        private void FormNcvTileAreaVectorizeOpen()
        {
            formTileBitmap = new FormNcvTileAreaVectorize
            {
                Owner = this
            };
            formTileBitmap.Activate();
            formTileBitmap.Show();
        }

        /// <summary>
        /// Lets other code request termination. Unlike Button_Stop, it only hides Stop and sets
        /// bTerminate, without calling NcvCreateTilesStop.
        /// </summary>
        public void ShouldTerminate()
        {
            buttonStop.Hide();
            bTerminate = true;
        }

        /// <summary>
        /// Always starts from the registry value, not the label, so an edited label has no effect.
        /// On OK, both the registry and labelTileCacheFolder take the new path; on Cancel, both
        /// stay unchanged.
        /// </summary>
        public bool SelectTileCacheFolder()
        {
            tileFolderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            tileFolderBrowserDialog.SelectedPath = ClassRegistry.GetNcvTileCacheFolder();
            tileFolderBrowserDialog.Description = string.Format("Select the NCV Local tile cache folder . . . \r\n\r\n{0}", tileFolderBrowserDialog.SelectedPath);
            if (tileFolderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                string tilePathname = tileFolderBrowserDialog.SelectedPath;
                ClassRegistry.SetNcvTileCacheFolder(tilePathname);
                labelTileCacheFolder.Text = tilePathname;
                return true;
            }
            return false;
        }

        /// <summary>
        /// InitialDirectory and FileName are seeded only while empty. It returns an empty string on
        /// cancel; on OK, it remembers the chosen path in settings.
        /// </summary>
        public string GetTestBitmapPathname()
        {
            if (string.IsNullOrWhiteSpace(testBitmapOpenFileDialog.InitialDirectory))
            {
                testBitmapOpenFileDialog.InitialDirectory = ClassRegistry.GetMarinePlotterDataFolder();
            }
            if (string.IsNullOrWhiteSpace(testBitmapOpenFileDialog.FileName))
            {
                testBitmapOpenFileDialog.FileName = formSettings.TestBitmapPathname;
            }
            if (testBitmapOpenFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string pathname = testBitmapOpenFileDialog.FileName;
                formSettings.TestBitmapPathname = pathname;
                return pathname;
            }
            return "";
        }

        /// <summary>
        /// With force, the window is closed; without it, only the reference is dropped and the
        /// window is left as it is. The Show bitmap check is cleared in every case, even when no
        /// window is tracked.
        /// </summary>
        public void FormNcvTileAreaVectorizeClose(bool force = false)
        {
            if (formTileBitmap != null)
            {
                if (force)
                {
                    formTileBitmap.Close();
                }
                formTileBitmap = null;
            }
            toolsShowBitmap.Checked = false;
        }

        /// <summary>
        /// The wait cursor is switched off while the pointer is over Stop, so the button shows the
        /// normal cursor during a run.
        /// </summary>
        private void Button_StopMouseEnter(object sender, EventArgs e)
        {
            priorWaitCursor = UseWaitCursor;
            UseWaitCursor = false;
        }

        private void Button_StopMouseLeave(object sender, EventArgs e)
        {
            if (priorWaitCursor)
            {
                UseWaitCursor = true;
                return;
            }
            UseWaitCursor = false;
        }

        /// <summary>
        /// Hides Stop so it cannot be clicked twice, marks this form's run as terminated, and asks
        /// the main form to stop building tiles.
        /// </summary>
        private void Button_Stop(object sender, EventArgs e)
        {
            buttonStop.Hide();
            bTerminate = true;
            ClassForms.formMarinePlotter.NcvCreateTilesStop();
        }

        /// <summary>
        /// Toggles only the vectorize window. Unlike the test-bitmap item, it neither prompts for a
        /// bitmap nor sets TestBitmapPathname.
        /// </summary>
        private void Tools_ShowBitmap(object sender, EventArgs e)
        {
            toolsShowBitmap.Checked = !toolsShowBitmap.Checked;
            if (toolsShowBitmap.Checked)
            {
                FormNcvTileAreaVectorizeOpen();
                return;
            }
            FormNcvTileAreaVectorizeClose(true);
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }



        /// <summary>
        /// Reload discards unsaved changes before reading. GetValidFormLocation may adjust the size
        /// through ref, so Size is set from the possibly changed copy. The chart type is applied by
        /// calling the toggle handlers. The level values are applied later, in Form_Load.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;
            SelectedFileType = formSettings.SelectedFileType;
            if (formSettings.SelectedFileType == "ENC")
            {
                NCV_SelectENC(null, null);
                return;
            }
            if (formSettings.SelectedFileType == "MCG")
            {
                NCV_SelectMCG(null, null);
            }
        }

        /// <summary>
        /// Client instances save nothing. WindowState is set to Normal first, so the saved Location
        /// and Size are the normal bounds rather than minimized or maximized ones.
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
            formSettings.SelectedFileType = SelectedFileType;
            formSettings.LevelMin = levelMin.Value;
            formSettings.LevelMax = levelMax.Value;
            formSettings.Save();
        }

        /// <summary>
        /// Min is set before Max, so the level handlers clamp as they go. Example: saved 5 and 3.
        /// Min becomes 5 while Max is still 20; then Max 3 is below 5, so Min is pulled to 3.
        /// Stored values outside 0 to 20 make NumericUpDown throw.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            labelTileCacheFolder.Text = ClassRegistry.GetNcvTileCacheFolder();
            levelMin.Value = formSettings.LevelMin;
            levelMax.Value = formSettings.LevelMax;
            ClassForms.formMarinePlotter.CheckTileScale(true);
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// While tiles are being built, answering No cancels the close and leaves the form open;
        /// answering Yes stops the build. In every other case the close is cancelled and the form
        /// is hidden, so the instance and its state survive for the next Show.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            if (ClassForms.formMarinePlotter.NcvCreatingTiles())
            {
                if (MessageBox.Show(this, "The program is creating NCV tiles.\r\n\r\nDo you want to stop creating tiles?", "Could not close the form", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                ClassForms.formMarinePlotter.NcvCreateTilesStop();
            }
            ClassHelp.Close(this, "");
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
                return;
            }
            Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        /// <summary>
        /// Saves settings first, then requests Close, which runs through Form_Closing.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }
    }
}
