/*
 * Lets the user choose and prepare the folders the plotter works from: a data folder holding
 * Filters, Routes and Waypoints, a charts folder holding Coastline, ENC_ROOT, IMG_ROOT, MCG_ROOT,
 * RNC_ROOT and TileCache, and the individual chart roots. Picker loops reopen the folder dialog
 * until a path passes the shape and location checks and the user confirms it. A Configure method
 * then lists absent subfolders, asks before filling them, and copies them from folders beside the
 * executable through the recursive CopyFolder. Chosen paths are written through ClassRegistry,
 * which the chart-root handlers also read to seed the dialog, and most copy failures are logged
 * through ClassErrors instead of stopping the flow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
        #region Folder Menu Methods

        /// <summary>
        /// Delegates validation and subfolder setup to SelectMarinePlotterDataFolder, which returns
        /// a path only after ConfigureMarinePlotterDataFolder has accepted it.
        /// </summary>
        private void Folder_SelectMarinePlotterDataFolder(object sender, EventArgs e)
        {
            // The picker is offered whether or not a folder is set; a cancelled pick keeps the
            // stored folder.
            string docFolder = SelectMarinePlotterDataFolder();
            if (!string.IsNullOrWhiteSpace(docFolder))
            {
                ClassRegistry.SetMarinePlotterDataFolder(docFolder);
            }
        }

        /// <summary>
        /// Repeats the charts dialog until ConfigureMarinePlotterChartsFolder accepts the pick; the
        /// only other way out is cancelling the dialog. Unlike SelectMarinePlotterChartsFolder,
        /// this handler applies no path-shape or protected-location checks.
        /// </summary>
        private void Folder_SelectMarinePlotterChartsFolder(object sender, EventArgs e)
        {
            chartFolderBrowserDialog.Description = "Select the your 'MarinePlotterCharts' folder . . .";
            chartFolderBrowserDialog.ShowNewFolderButton = true;

            string initialPath = ClassRegistry.GetMarinePlotterChartsFolder();
            while (true)
            {
                // The stored charts folder seeds the dialog only while SelectedPath is blank, so
                // on a repeat pass the dialog reopens at the previous pick.
                if (string.IsNullOrWhiteSpace(chartFolderBrowserDialog.SelectedPath))
                {
                    chartFolderBrowserDialog.SelectedPath = initialPath;
                }
                if (chartFolderBrowserDialog.ShowDialog(this) != DialogResult.OK) { return; }

                string chartsFolder = chartFolderBrowserDialog.SelectedPath;
                // The pick is stored before configuration runs, so it stays in the registry even
                // when the user answers No to the missing-subfolder prompt and then cancels the
                // reopened dialog.
                ClassRegistry.SetMarinePlotterChartsFolder(chartsFolder);
                try
                {
                    // A false result, meaning the user answered No to copying missing subfolders,
                    // and an exception logged below both lead back to the dialog.
                    if (ConfigureMarinePlotterChartsFolder(chartsFolder))
                    {
                        break;
                    }
                }
                catch(Exception xx)
                {
                    ClassErrors.Write("Error0366", "FormMarinePlotter", string.Format(".Folder_SelectMarinePlotterChartsFolder {0}\r\n{1}",(xx.Message), xx.StackTrace));
                }
            }
        }

        #endregion
        #region Document Folder Methods

        /// <summary>
        /// Loops the folder dialog until a pick passes the checks below and is confirmed, then
        /// returns that path. It returns an empty string when the dialog or the confirmation is
        /// cancelled. When no folder is stored yet, the quoted name 'MarinePlotterData' is the
        /// initial selection, and the same name is restored before most retries.
        /// </summary>
        private string SelectMarinePlotterDataFolder()
        {
            folderBrowserDialog.Description = "Create / Select your 'MarinePlotterData' folder . . .";
            string docFolder = ClassRegistry.GetMarinePlotterDataFolder();
            if (string.IsNullOrWhiteSpace(docFolder))
            {
                docFolder = "'MarinePlotterData'";
            }
            while (true)
            {
                // RootFolder is set to MyComputer on every pass; the same folderBrowserDialog is
                // also used by SelectMarinePlotterChartsFolder and the chart-root handlers, which
                // do not set RootFolder.
                folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
                folderBrowserDialog.ShowNewFolderButton = true;

                folderBrowserDialog.SelectedPath = docFolder;
                // Brings the main form forward before the modal dialog is shown over it.
                Activate();
                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK) { return ""; }
                // The pick is trimmed before the separator checks, so a trailing space after the
                // folder name does not count as a non-blank last segment.
                docFolder = folderBrowserDialog.SelectedPath.Trim();
                // A path with no separator cannot be a folder under a drive, so the picker
                // reopens.
                int pos = docFolder.LastIndexOf(Path.DirectorySeparatorChar);
                if (pos < 0)
                {
                    docFolder = "'MarinePlotterData'";
                    continue;
                }
                // A trailing separator, as on a drive root like "C:\", leaves an empty last
                // segment and is refused with the help message.
                if (string.IsNullOrWhiteSpace(docFolder.Substring(pos + 1)))
                {
                    MessageBox.Show(this, "Please select or create and select a 'MarinePlotterData' folder.\r\n\r\n" +
                        "This folder will contain your program usage settings and data.\r\n\r" +
                        "Create the folder in a suitable storage device and in a suitable folder, The folder is typically placed in your \"Documents\" folder. Name the folder as desired. The folder name does not have to be 'MarinePlotterData'.\r\n\r\n" +
                        "Example of possible 'MarinePlotterData' directory paths follow as:\r\n" +
                        "  C:\\'MarinePlotterData'\r\n" +
                        "  D:\\'MarinePlotterData'\r\n" +
                        "  C:\\QUARITRO mivorio Software\\'MarinePlotterData'\r\n" +
                        "  D:\\QUARITRO mivorio Software\\'MarinePlotterData'\r\n" +
                        "  C:\\User\\...\\Documents\\QUARITRO-Mivorio-Software\\'MarinePlotterData'",
                        "The 'MarineplotterData' folder name is undefined.");
                    docFolder = "'MarinePlotterData'";
                    continue;
                }
                // A second separator before the last one is required, so the folder must sit at
                // least one level below a drive root.
                int pos2 = docFolder.LastIndexOf(Path.DirectorySeparatorChar, pos);
                if (pos2 < 0)
                {
                    docFolder = "'MarinePlotterData'";
                    continue;
                }
                // The location test is a case-sensitive substring match. "C:\Program Files\X" is
                // refused, and so is "D:\WindowsBackup\Data" because it contains "\Windows". After
                // the warning, the loop reopens with the refused path still preselected.
                if (docFolder.Contains(@"\ProgramData") || docFolder.Contains(@"\Program Files") || docFolder.Contains(@"\Windows"))
                {
                    string warning = string.Format("The program has detected a possibly invalid 'MarinePlotterData' folder path\r\n\r\n\"{0}\"\r\n\r\n", docFolder);
                    MessageBox.Show(this, warning +
                        "If the selected folder is your 'MarinePlotterData' folder, then, please move the folder to your \"Documents\" folder" +
                        " or to your preferred \"Data\" storage location.\r\n\r\n" +
                        "The 'MarinePlotterData' folder must not be in a protected Windows folder path or contain the following words:\r\n\r\n" +
                        "  \"\\Program Files\", or\r\n" +
                        "  \"\\ProgramData\"," + "\r\n" +
                        "  \"\\Windows\"."
                        , "Warning: Invalid 'MarinePlotterData' Folder Location", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    continue;
                }
                // Yes is the default button, so pressing Enter accepts the shown path.
                DialogResult dr = MessageBox.Show(this, "The 'MarinePlotterData' folder location is\r\n\r\n" +
                    string.Format("{0}\r\n\r\n", docFolder) +
                    "Select:\r\n" +
                    " - No, to re-select the folder.\r\n" +
                    " - Yes, to use the selected folder.\r\n" +
                    " - Cancel, to abort the folder selection.", 
                    "Verify your 'MarinePlotterData' folder location",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Cancel) { return ""; }

                // dr == DialogResult.No

                if (dr == DialogResult.No)
                {
                    // No clears the preselection, so the dialog reopens with an empty
                    // SelectedPath.
                    docFolder = "";
                    continue;
                }

                // dr == DialogResult.Yes

                if (ConfigureMarinePlotterDataFolder(docFolder)) { return docFolder; }
                // Reached when ConfigureMarinePlotterDataFolder returned false, that is, the user
                // refused to have missing subfolders copied; the pick is dropped and the dialog
                // reopens.
                docFolder = "'MarinePlotterData'";
                continue;
            }
        }

        /// <summary>
        /// Charts-folder counterpart of SelectMarinePlotterDataFolder, with the same loop and
        /// return contract, seeded from the stored charts folder. Unlike the data version, it does
        /// not trim the pick or set RootFolder, and it catches exceptions thrown during
        /// configuration.
        /// </summary>
        private string SelectMarinePlotterChartsFolder()
        {
            folderBrowserDialog.Description = "Create / Select your 'MarinePlotterCharts' folder . . .";
            string chartsFolder = ClassRegistry.GetMarinePlotterChartsFolder();
            while (true)
            {
                folderBrowserDialog.ShowNewFolderButton = true;

                folderBrowserDialog.SelectedPath = chartsFolder;
                if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK) { return ""; }
                chartsFolder = folderBrowserDialog.SelectedPath;
                // Example: "C:\Users\Public\Charts" gives pos 15 and a non-blank last segment
                // "Charts", so it moves on; "D:\" leaves an empty last segment and shows the help
                // message.
                int pos = chartsFolder.LastIndexOf(Path.DirectorySeparatorChar);
                if (pos < 0)
                {
                    chartsFolder = "'MarinePlotterCharts'";
                    continue;
                }
                if (string.IsNullOrWhiteSpace(chartsFolder.Substring(pos + 1)))
                {
                    MessageBox.Show(this, "Please select or create and select a 'MarinePlotterCharts' folder.\r\n\r\n" +
                        "This folder will contain your nautical charts and data.\r\n\r" +
                        "Create the folder in a suitable storage device and in a suitable folder, The folder is typically placed in your \"..\\Users\\Public\" folder.\r\n\r\n" +
                        "You can name the folder as desired. The folder name does not have to be 'MarinePlotterData'. For example, the folder can be \"Charts\", \"Nautical Charts\", etc.\r\n\r\n" +
                        "Example of possible 'MarinePlotterData' directory paths follow as:\r\n\r\n" +
                        "  C:\\Charts\r\n" +
                        "  C:\\'MarinePlotterCharts'\r\n" +
                        "  C:\\User\\Public\\Nautical Charts\r\n" +
                        "  C:\\QUARITRO mivorio Software\\'MarinePlotterCharts'\r\n" +
                        "  C:\\User\\Public\\Documents\\QUARITRO-Mivorio-Software\\Charts\r\n\r\n" +
                        "  or on a \"Data\" storage device, as:\r\n\r\n" +
                        "  D:\\Charts\r\n" +
                        "  D:\\'MarinePlotterCharts'\r\n" +
                        "  D:\\QUARITRO Mivorio Software\\'MarinePlotterCharts'",
                        "The 'MarineplotterData' folder name is undefined.");
                    chartsFolder = "'MarinePlotterCharts'";
                    continue;
                }
                int pos2 = chartsFolder.LastIndexOf(Path.DirectorySeparatorChar, pos);
                if (pos2 < 0)
                {
                    chartsFolder = "'MarinePlotterCharts'";
                    continue;
                }
                // The refused words here are "\ProgramCharts", "\Program Files" and "\Windows",
                // matched case-sensitively anywhere in the path; after the warning the dialog
                // reopens at the same path.
                if (chartsFolder.Contains("\\ProgramCharts") || chartsFolder.Contains("\\Program Files") || chartsFolder.Contains("\\Windows"))
                {
                    string warning = string.Format("The program has detected a possibly invalid 'MarinePlotterCharts' folder path\r\n\r\n\"{0}\"\r\n\r\n", chartsFolder);
                    MessageBox.Show(this, warning +
                        "If the selected folder is your 'MarinePlotterCharts' folder, then, please move the folder to your \"Documents\" folder" +
                        " or to your preferred \"Charts\" storage location.\r\n\r\n" +
                        "The 'MarinePlotterCharts' folder must not be in a protected Windows folder path or contain the following words:\r\n\r\n" +
                        "  \"\\Program Files\", or\r\n" +
                        "  \"\\ProgramCharts\"," + "\r\n" +
                        "  \"\\Windows\"."
                        , "Warning: Invalid 'MarinePlotterCharts' Folder Location", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    continue;
                }
                DialogResult dr = MessageBox.Show(this, "The 'MarinePlotterCharts' folder location is\r\n\r\n" +
                    string.Format("{0}\r\n\r\n", chartsFolder) +
                    "Select:\r\n" +
                    " - No, to re-select the folder.\r\n" +
                    " - Yes, to use the selected folder.\r\n" +
                    " - Cancel, to abort the folder selection.",
                    "Verify your 'MarinePlotterCharts' folder location",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (dr == DialogResult.Cancel) { return ""; }

                // No restores the quoted default name as the preselection, where the data version
                // clears it instead.
                if (dr == DialogResult.No)
                {
                    chartsFolder = "'MarinePlotterCharts'";
                    continue;
                }

                if (dr == DialogResult.Yes)
                {
                    try
                    {
                        // An exception from configuration is logged and the dialog reopens with
                        // the failed pick still preselected; a false result resets the
                        // preselection to the default name.
                        if (ConfigureMarinePlotterChartsFolder(chartsFolder))
                        {
                            return chartsFolder;
                        }
                    }
                    catch (Exception xx)
                    {
                        ClassErrors.Write("Error0367", "FormMarinePlotter", string.Format(".SelectMarinePlotterChartsFolder {0}\r\n{1}",xx.Message,xx.StackTrace));
                        continue;
                    }
                    chartsFolder = "'MarinePlotterCharts'";
                    continue;
                }
            }
        }

        /// <summary>
        /// Checks docFolder for the three subfolders Filters, Routes and Waypoints. If none is
        /// missing, it returns true without prompting. Otherwise it lists the missing ones and asks
        /// whether this is the right folder, returning false on No. On Yes, each still-missing
        /// subfolder is copied from the installation's MarinePlotterData folder; a failed copy is
        /// logged and the method still returns true.
        /// </summary>
        private bool ConfigureMarinePlotterDataFolder(string docFolder)
        {
            List<string> missingFolders = new List<string>();
            List<string> acceptableFolders = new List<string>() { "Filters", "Routes", "Waypoints" };
            foreach (string folder in acceptableFolders)
            {
                if (!Directory.Exists(docFolder + "\\" + folder))
                {
                    missingFolders.Add(folder);
                }
            }
            string missingFolderMessage = "";
            // Wording depends on the count: a single missing name is shown on its own, while two
            // or more are shown as a list such as " - Routes" and " - Waypoints".
            if (missingFolders.Count == 1)
            {
                missingFolderMessage = string.Format("a 'MarinePlotterData' sub-folder is missing:\r\n\r\n{0}\r\n\r\n", missingFolders[0]);
            }
            else if (missingFolders.Count > 1)
            {
                missingFolderMessage = "Some 'MarinePlotterData' sub-folders are missing:\r\n\r\n";
                foreach (string folder in missingFolders)
                {
                    missingFolderMessage += " - " + folder + "\r\n";
                }
                missingFolderMessage += "\r\n";
            }
            if (missingFolders.Count > 0)
            {
                DialogResult dr = MessageBox.Show(this,
                    missingFolderMessage +
                    string.Format("The program will copy the missing folders from the installation package to \r\n\r\n{0}.\r\n\r\n", docFolder) +
                    "Is this a valid 'MarinePlotterData' folder?",
                    "Verify this is the correct 'MarinePlotterData' folder",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dr == DialogResult.No) { return false; }
            }
            // Existence is tested again instead of reusing missingFolders, so a subfolder that
            // appeared since the first check is not copied into.
            foreach (string folder in acceptableFolders)
            {
                if (!Directory.Exists(docFolder + "\\" + folder))
                {
                    try
                    {
                        CopyInstallationDataFolder(folder, docFolder);
                    }
                    catch (Exception xx)
                    {
                        string m = string.Format(".CopyInstallationDataFolder[ENC] '{0}' to '{1}' {2}", folder, docFolder, xx.Message);
                        ClassErrors.Write("Error2070", "FormMarinePlotter", m);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks the charts folder for six subfolders and asks before filling any that are
        /// missing. It then works in two passes: one copies the missing subfolders from the
        /// installation's MarinePlotterCharts folder, and one records every subfolder that exists
        /// in the registry. Returns false only when the user answers No; copy and creation failures
        /// are logged or ignored and the result is still true.
        /// </summary>
        private bool ConfigureMarinePlotterChartsFolder(string charts)
        {
            // Names are later compared through ToUpper, so the switch labels below are the
            // upper-case forms of these entries, e.g. "TileCache" matches "TILECACHE".
            List<string> acceptableFolders = new List<string>() { "Coastline", "ENC_ROOT", "IMG_ROOT", "MCG_ROOT", "RNC_ROOT", "TileCache" };
            List<string> missingFolders;

            { // build missing folder list
                missingFolders = new List<string>();
                foreach (string folder in acceptableFolders)
                {
                    string path = charts + "\\" + folder;
                    if (!Directory.Exists(path))
                    {
                        missingFolders.Add(folder);
                    }
                }
            }
            {// verify copy of missing folders
                string missingFolderMessage = "";
                if (missingFolders.Count == 1)
                {
                    missingFolderMessage = string.Format("a 'MarinePlotterCharts' sub-folder is missing:\r\n\r\n{0}\r\n\r\n", missingFolders[0]);
                }
                else if (missingFolders.Count > 1)
                {
                    missingFolderMessage = "Some 'MarinePlotterCharts' sub-folders are missing:\r\n\r\n";
                    foreach (string folder in missingFolders)
                    {
                        missingFolderMessage += " " + folder + "\r\n";
                    }
                    missingFolderMessage += "\r\n\r\n";
                }
                // The prompt lists every absent subfolder, including ones whose configuration flag
                // is off and which the copy pass below therefore skips.
                if (missingFolders.Count > 0)
                {

                    DialogResult dr = MessageBox.Show(this,
                        missingFolderMessage +
                        string.Format("The program will copy the missing folders from the installation package to \r\n\r\n{0}.\r\n\r\n", charts) +
                        "Is this a valid 'MarinePlotterCharts' folder?",
                        "Verify this is the correct 'MarinePlotterCharts' folder",
    MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dr == DialogResult.No) { return false; }
                }
            }
            {  // build the folders
                foreach (string folder in acceptableFolders)
                {
                    string path = charts + "\\" + folder;
                    bool missing = !Directory.Exists(path);
                    // First pass: copies only what is missing, gating each case by its
                    // configuration flag except Coastline, and stores the path right after a
                    // successful copy; a copy exception skips that registry write.
                    switch (folder.ToUpper())
                    {
                        case "COASTLINE":
                            if (!missing) { break; }
                            try
                            {
                                CopyInstallationChartFolder(folder, charts);
                                ClassRegistry.SetCoastlineFolder(path);
                            }
                            catch (Exception xx)
                            {
                                string m = string.Format(".CopyInstallationChartFolder[CL] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                ClassErrors.Write("Error2071", "FormMarinePlotter", m);
                            }
                            break;

                        case "ENC_ROOT":
                            if (!ClassConfiguration.bENC || !missing) { break; }
                            try
                            {
                                CopyInstallationChartFolder(folder, charts);
                                ClassRegistry.SetEncRootFolder(path);
                            }
                            catch (Exception xx)
                            {
                                string m = string.Format(".CopyInstallationChartFolder[ENC] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                ClassErrors.Write("Error2072", "FormMarinePlotter", m);
                            }
                            break;


                        case "IMG_ROOT":
                            if (!ClassConfiguration.bIMG || !missing) { break; }
                            try
                            {
                                CopyInstallationChartFolder(folder, charts);
                                ClassRegistry.SetImgRootFolder(path);
                            }
                            catch (Exception xx)
                            {
                                string m = string.Format(".CopyInstallationChartFolder[IMG] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                ClassErrors.Write("Error2073", "FormMarinePlotter", m);
                            }
                            break;

                        case "MCG_ROOT":
                            if (!ClassConfiguration.bMCG || !missing) { break; }
                            try
                            {
                                CopyInstallationChartFolder(folder, charts);
                                ClassRegistry.SetMcgRootFolder(path);
                            }
                            catch (Exception xx)
                            {
                                string m = string.Format(".CopyInstallationChartFolder[MCG] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                ClassErrors.Write("Error2074", "FormMarinePlotter", m);
                            }
                            break;

                        case "RNC_ROOT":
                            if (!ClassConfiguration.bRNC || !missing) { break; }
                            try
                            {
                                CopyInstallationChartFolder(folder, charts);
                                ClassRegistry.SetRncRootFolder(path);
                            }
                            catch (Exception xx)
                            {
                                string m = string.Format(".CopyInstallationChartFolder[RNC] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                ClassErrors.Write("Error2075", "FormMarinePlotter", m);
                            }
                            break;

                        case "TILECACHE":
                            // TileCache: when bTiles and bTilesBasic are both set, a missing cache
                            // is copied and its GoogleMaps\Satellite subfolder is registered.
                            // Then, whenever the cache folder exists, NciTiles and NcvTiles are
                            // handled according to their own flags.
                            if (ClassConfiguration.bTiles)
                            {
                                if (ClassConfiguration.bTilesBasic)
                                {
                                    if (missing)
                                        try
                                        {
                                            CopyInstallationChartFolder(folder, charts);
                                            ClassRegistry.SetTileCacheFolder("GoogleMaps", path + "\\GoogleMaps\\Satellite");
                                        }
                                        catch (Exception xx)
                                        {
                                            string m = string.Format(".CopyInstallationChartFolder[TC] '{0}' to '{1}'\r\n{2}", folder, charts, xx.Message);
                                            ClassErrors.Write("Error2076", "FormMarinePlotter", m);
                                        }
                                }
                                if (Directory.Exists(path))
                                {
                                    if (ClassConfiguration.bTilesNCI)
                                    {
                                        string nci = path + "\\NciTiles";
                                        if (Directory.Exists(nci))
                                        {
                                            // An existing NciTiles folder is registered only if no
                                            // NCI cache folder is stored yet; a missing one is
                                            // created and registered, and a creation failure is
                                            // silently ignored, as it is for NcvTiles below.
                                            if (string.IsNullOrWhiteSpace(ClassRegistry.GetNciTileCacheFolder()))
                                            {
                                                ClassRegistry.SetNciTileCacheFolder(nci);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                Directory.CreateDirectory(nci);
                                                ClassRegistry.SetNciTileCacheFolder(nci);
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    if (ClassConfiguration.bTilesNCV)
                                    {
                                        string ncv = path + "\\NcvTiles";
                                        if (Directory.Exists(ncv))
                                        {
                                            if (string.IsNullOrWhiteSpace(ClassRegistry.GetNcvTileCacheFolder()))
                                            {
                                                ClassRegistry.SetNcvTileCacheFolder(ncv);
                                            }
                                        }
                                        else
                                        {
                                            try
                                            {
                                                Directory.CreateDirectory(ncv);
                                                ClassRegistry.SetNcvTileCacheFolder(ncv);
                                            }
                                            catch (Exception) { }
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // Second pass: registers every subfolder that now exists, whether copied or
                // already present, overwriting any stored value. The same configuration flags
                // apply, and for TileCache the NciTiles and NcvTiles paths are set whenever those
                // folders exist.
                foreach (string folder in acceptableFolders)
                {
                    string path = charts + "\\" + folder;
                    bool exists = Directory.Exists(path);
                    switch (folder.ToUpper())
                    {
                        case "COASTLINE":
                            if (!exists) { break; }
                            ClassRegistry.SetCoastlineFolder(path);
                            break;

                        case "ENC_ROOT":
                            if (!ClassConfiguration.bENC || !exists) { break; }
                            ClassRegistry.SetEncRootFolder(path);
                            break;

                        case "IMG_ROOT":
                            if (!ClassConfiguration.bIMG || !exists) { break; }
                            ClassRegistry.SetImgRootFolder(path);
                            break;

                        case "MCG_ROOT":
                            if (!ClassConfiguration.bMCG || !exists) { break; }
                            ClassRegistry.SetMcgRootFolder(path);
                            break;

                        case "RNC_ROOT":
                            if (!ClassConfiguration.bRNC || !exists) { break; }
                            ClassRegistry.SetRncRootFolder(path);
                            break;

                        case "TILECACHE":
                            if (ClassConfiguration.bTiles)
                            {
                                if (ClassConfiguration.bTilesBasic)
                                {
                                    if (exists)
                                        ClassRegistry.SetTileCacheFolder("GoogleMaps", path + "\\GoogleMaps\\Satellite");
                                }
                                if (Directory.Exists(path))
                                {
                                    if (ClassConfiguration.bTilesNCI)
                                    {
                                        string nci = path + "\\NciTiles";
                                        if (Directory.Exists(nci))
                                        {
                                            ClassRegistry.SetNciTileCacheFolder(nci);
                                        }
                                    }
                                    if (ClassConfiguration.bTilesNCV)
                                    {
                                        string ncv = path + "\\NcvTiles";
                                        if (Directory.Exists(ncv))
                                        {
                                            ClassRegistry.SetNcvTileCacheFolder(ncv);
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies a subfolder of the MarinePlotterData folder beside the executable into dstFolder;
        /// e.g. srcFolder "Routes" copies MarinePlotterData\Routes into dstFolder\Routes.
        /// Exceptions are rethrown with both paths added to the message.
        /// </summary>
        private void CopyInstallationDataFolder(string srcFolder, string dstFolder)
        {
            string srcPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\MarinePlotterData\\" + srcFolder;
            try
            {
                CopyFolder(srcPath, dstFolder + "\\" + srcFolder);
            }
            catch (Exception xx)
            {
                throw new Exception("CopyFolder '" + srcPath + "' to '" + dstFolder + "\\" + srcFolder + "' " + xx.Message);
            }
        }

        /// <summary>
        /// Same as CopyInstallationDataFolder, except that the source sits under
        /// MarinePlotterCharts beside the executable.
        /// </summary>
        private void CopyInstallationChartFolder(string srcFolder, string dstFolder)
        {
            string srcPath = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            string src = string.Format("{0}\\MarinePlotterCharts\\{1}", srcPath, srcFolder);
            try
            {
                CopyFolder(src, dstFolder + "\\" + srcFolder);
            }
            catch (Exception xx)
            {
                throw new Exception("CopyFolder '" + src + "' to '" + dstFolder + "\\" + srcFolder + "' " + xx.Message);
            }
        }

        /// <summary>
        /// Recursively copies srcFolder into dstFolder. The destination is created first, then
        /// subfolders are copied depth-first, then the files. Destination files that already exist
        /// are never overwritten.
        /// </summary>
        private void CopyFolder(string srcFolder, string dstFolder)
        {
            if (!Directory.Exists(dstFolder))
            {
                try
                {
                    Directory.CreateDirectory(dstFolder);
                }
                catch (Exception xx)
                {
                    ClassErrors.Write("Error2228", "FormMarinePlotter", "CopyFolder Directory.CreateDirectory: " + xx.Message + "\r\n" + dstFolder);
                    // If the destination cannot be created, the error is logged and nothing
                    // beneath it is copied; the caller sees no exception.
                    return;
                }
            }

            // A missing source is not treated as an error; only the empty destination folder is
            // left behind.
            if (Directory.Exists(srcFolder))
            {
                string[] folders = Directory.GetDirectories(srcFolder);
                if (folders != null && folders.Length > 0)
                {
                    foreach (string folder in folders)
                    {
                        // Destination paths come from text replacement of the source prefix. For
                        // example, srcFolder "X\MarinePlotterCharts\TileCache" with dstFolder
                        // "D:\Charts\TileCache" turns its subfolder
                        // "X\MarinePlotterCharts\TileCache\NciTiles" into
                        // "D:\Charts\TileCache\NciTiles".
                        string dst = folder.Replace(srcFolder, dstFolder);
                        try
                        {
                            CopyFolder(folder, dst);
                        }
                        catch (Exception xx)
                        {
                            // A failure in a subfolder is rethrown with the folder pair added, so
                            // it propagates through every recursion level up to the
                            // CopyInstallation caller.
                            throw new Exception("CopyFolder '" + folder + "' to '" + dst + "\r\n" + xx.Message);
                        }
                    }
                }
                string[] files = Directory.GetFiles(srcFolder);
                if (files != null && files.Length > 0)
                {
                    foreach (string file in files)
                    {
                        string dst = file.Replace(srcFolder, dstFolder);
                        // Files already at the destination are skipped, and a failed File.Copy is
                        // logged so the remaining files are still copied.
                        if (!File.Exists(dst))
                        {
                            try
                            {
                                File.Copy(file, dst);
                            }
                            catch (Exception xx)
                            {
                                ClassErrors.Write("Error2229", "FormMarinePlotter", "CopyFolder File.Copy: " + xx.Message + "\r\nsrc: " + file + "\r\ndst: " + dst);
                            }
                        }
                    }
                }
            }
        }

        #endregion
        #region Charting Menu Methods

        /// <summary>
        /// The choice of tile cache folder is handed entirely to the tile cache manager form.
        /// </summary>
        private void Folders_TileCache(object sender, EventArgs e)
        {
            ClassForms.formTileCacheManager.SelectTileCacheFolder();
        }

        /// <summary>
        /// The dialog opens at the stored IMG_ROOT, or at the charts folder when none is stored. On
        /// OK, the new root is stored, the chart test form is hidden and its limit set to 0,
        /// scanFiles is cleared and a redraw is requested; Cancel changes nothing. The RNC, ENC and
        /// MCG handlers below follow the same steps.
        /// </summary>
        public void Folders_ImgRoot(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the IMG_ROOT folder . . .";

            string folder = ClassRegistry.GetImgRootFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = ClassRegistry.GetMarinePlotterChartsFolder();
            }
            folderBrowserDialog.SelectedPath = folder;

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formTestAllCharts.Hide();
                ClassRegistry.SetImgRootFolder(folderBrowserDialog.SelectedPath);
                ClassForms.formTestAllCharts.SetLimit(0);
                scanFiles = null;
                ShouldRedraw();
            }
        }

        public void Folders_RncRoot(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the RNC_ROOT folder . . .";

            string folder = ClassRegistry.GetRncRootFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = ClassRegistry.GetMarinePlotterChartsFolder();
            }
            folderBrowserDialog.SelectedPath = folder;

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassRegistry.SetRncRootFolder(folderBrowserDialog.SelectedPath);
                ClassForms.formTestAllCharts.SetLimit(0);
                ClassForms.formTestAllCharts.Hide();
                scanFiles = null;
                ShouldRedraw();
            }
        }

        public void Folders_EncRoot(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the ENC_ROOT folder . . .";

            string folder = ClassRegistry.GetEncRootFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = ClassRegistry.GetMarinePlotterChartsFolder();
            }
            folderBrowserDialog.SelectedPath = folder;

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formTestAllCharts.Hide();
                // The ENC update form receives the new root before the registry is written.
                ClassForms.formEncUpdateMethodXML.SetEncRootFolder(folderBrowserDialog.SelectedPath);
                ClassRegistry.SetEncRootFolder(folderBrowserDialog.SelectedPath);
                ClassForms.formTestAllCharts.SetLimit(0);
                scanFiles = null;
                ShouldRedraw();
            }
        }

        public void Folders_McgRoot(object sender, EventArgs e)
        {
            folderBrowserDialog.Description = "Select the MCG_ROOT folder . . .";

            string mcgRootFolder = ClassRegistry.GetMcgRootFolder();
            if (string.IsNullOrWhiteSpace(mcgRootFolder))
            {
                mcgRootFolder = ClassRegistry.GetMarinePlotterChartsFolder();
            }
            folderBrowserDialog.SelectedPath = mcgRootFolder;

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formTestAllCharts.Hide();
				ClassRegistry.SetMcgRootFolder(folderBrowserDialog.SelectedPath);
				ClassForms.formTestAllCharts.SetLimit(0);
				scanFiles = null;
				ShouldRedraw();
            }
        }

        /// <summary>
        /// Unlike the chart-root handlers, this returns whether a folder was chosen; on OK the
        /// coastline path is stored and the coastline selector reloads its file list.
        /// </summary>
        public bool GetCoastlineFolder()
        {
            folderBrowserDialog.Description = "Select the Coastline data folder . . .";

            string folder = ClassRegistry.GetCoastlineFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = ClassRegistry.GetMarinePlotterChartsFolder();
            }
            folderBrowserDialog.SelectedPath = folder;

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassRegistry.SetCoastlineFolder(folderBrowserDialog.SelectedPath);
                ClassForms.formCoastlineSelector.LoadFileList();
                return true;
            }

            return false;
        }
        #endregion
    }
}
