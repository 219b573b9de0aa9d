/*
 * Handles two jobs for the main plotter form: carrying user settings forward at start-up, and
 * loading queued chart files. UpdateFormSettings runs Settings.Upgrade in a retry loop. It can
 * delete a corrupted configuration and try again, or fall back to UpdateFromBackup, and then
 * clears the UpdateSettings flag so the migration does not repeat. ThreadMultiFileOpen drains
 * ChartPathNameList one path at a time and picks a loader by extension: ENC through FileOpenENC,
 * then MCG, RNC, and otherwise image. It marks progress in any visible catalogue form and refits
 * the view after each file. ThreadFileOpenStop raises the shared bTerminate flag and waits for
 * that loop to clear threadFileOpen. FileOpenENC and CompareFileOpen load a chart into the shared
 * EncChart field, and UpdateChart applies the numbered update files found by GetChartUpdates in
 * sorted order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region GUI Initialization

        /// <summary>
        /// Runs once per start. When bInitializeSettings is set it only clears the UpdateSettings
        /// flag and saves; otherwise it checks that flag and, when it is set, migrates the settings
        /// before clearing it.
        /// </summary>
        private void UpdateFormSettings()
        {
            if (bInitializeSettings) // true for the first application instance
            {
                // Clearing and saving here keeps a later start from running the migration branch
                // for these settings.
                Properties.Settings.Default.UpdateSettings = false;
                Properties.Settings.Default.Save();
            }
            else
            {
                try
                {
                    // bUpgraded is assigned on every exit from the retry loop below: true after a
                    // successful Upgrade, otherwise the result of UpdateFromBackup.
                    bool bUpgraded;
                    bool bUpdateSettings;
                    // A settings read that throws is taken as "no update needed", so a damaged
                    // value cannot stop the form from starting.
                    try
                    {
                        bUpdateSettings = Properties.Settings.Default.UpdateSettings;
                    }
                    catch
                    {
                        bUpdateSettings = false;
                    }
                    if (bUpdateSettings)
                    {
                        ShowWait(true, "Updating the version settings . . .", false, false);     // true for the first installation or after an upgrade install
                        // ProductVersion is compared as a string against the version text; the
                        // warning dialog is shown only when this holds and
                        // ClassRegistry.NotifyVersion also returns true.
                        if (Application.ProductVersion.CompareTo("8.0.0.0") >= 0)
                        {
                            if (ClassRegistry.NotifyVersion("8"))
                            {
                                MessageBox.Show(this,
                                    "The ENC, MCG, RNC and IMG chart catalogues have changed." +
                                    "\r\n\r\n" +
                                    "With version 8, the program no longer uses the cxml-files " +
                                    "and no longer uses the \"Graphical Chart Selector\" form. " +
                                    "The program uses new master chart catalogues to draw " +
                                    "chart rectangles so you can graphically open and close charts." +
                                    "\r\n\r\n" +
                                    "To create and use the new chart catalogues:" +
                                    "\r\n\r\n" +
                                    "Please refer to the \"Release history\" at:" +
                                    "\r\n" +
                                    " http://www.charts.example/MarinePlotter/" +
                                    "\r\n  MarinePlotterUpdates8.htm" +
                                    "\r\n\r\n" +
                                    "Please refer to the help topics:" +
                                    "\r\n" +
                                    " - \"File menu\"," +
                                    "\r\n" +
                                    " - \"Chart catalogues\", and " +
                                    "\r\n" +
                                    " - \"Chart Graphical Selector\"." +
                                    "\r\n\r\n",
                                    "Warning: The MarinePlotter's major version has changed",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        // Each pass calls Settings.Upgrade and leaves on success or after falling
                        // back to the backup. The only path that loops again is the one that
                        // deletes the bad configuration file, its folder and the emptied sibling
                        // folder, and so reaches the continue below.
                        while (true)
                        {
                            try
                            {
                                Properties.Settings.Default.Upgrade();
                                bUpgraded = true;
                                break;
                            }
                            catch (Exception exc)
                            {
                                // Only a Yes answer deletes anything; a No answer, or any deletion
                                // that fails, goes straight to the backup restore below.
                                if (MessageBox.Show(this,
                                    "The MarinePlotter's prior version 'user.config' file is corrupted.." +
                                    "\r\n\r\n" + exc.Message +
                                    "\r\n\r\nDo you want to roll back to a prior version?",
                                    "Could not update the configuration settings [1]",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    // ClassForms.GetConfigurationFile supplies the configuration
                                    // path; when that file does not exist nothing is deleted and
                                    // the backup restore follows.
                                    string pathname = ClassForms.GetConfigurationFile();
                                    if (File.Exists(pathname))
                                    {
                                        try
                                        {
                                            File.Delete(pathname);
                                            // The folder is the path up to the last backslash;
                                            // with no backslash the whole file path is kept, and
                                            // the Directory.Exists test below then fails because
                                            // that file was just deleted.
                                            string folder = pathname;
                                            int indx = folder.LastIndexOf('\\');
                                            if (indx > -1)
                                            {
                                                folder = folder.Substring(0, indx);
                                            }
                                            if (Directory.Exists(folder))
                                            {
                                                try
                                                {
                                                    // Directory.Delete without the recursive flag
                                                    // removes only an empty folder, so this throws if
                                                    // anything besides the deleted file remains, and the
                                                    // error is shown by the catch below.
                                                    Directory.Delete(folder);
                                                    // Steps up one more level, then empties and removes
                                                    // the last entry that Directory.GetDirectories
                                                    // returns for that parent.
                                                    if ((indx = folder.LastIndexOf('\\')) > -1)
                                                    {
                                                        folder = folder.Substring(0, indx);
                                                        string[] subDirs = Directory.GetDirectories(folder);
                                                        int k;
                                                        if (subDirs.Length > 0)
                                                        {
                                                            folder = subDirs[subDirs.Length - 1];
                                                            string[] subFiles = Directory.GetFiles(folder);
                                                            // Deletes each file; on the first failure a warning
                                                            // is shown and the remaining files are left, so the
                                                            // folder stays non-empty and is not removed.
                                                            foreach (string filename in subFiles)
                                                            {
                                                                try
                                                                {
                                                                    File.Delete(filename);
                                                                }
                                                                catch (Exception eX)
                                                                {
                                                                    MessageBox.Show(this,
                                                                        eX.Message + "\r\n\r\n" + filename,
                                                                        "Could not delete the bad configuration folder file",
                                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                    break;
                                                                }
                                                            }
                                                            // Re-counts the files rather than trusting the loop,
                                                            // so the folder is removed only when it really is
                                                            // empty.
                                                            k = Directory.GetFiles(folder).Length;
                                                            if (k == 0)
                                                            {
                                                                try
                                                                {
                                                                    Directory.Delete(folder);
                                                                    // continue restarts the outer while loop, so
                                                                    // Settings.Upgrade is tried again now that the bad
                                                                    // files are gone.
                                                                    continue;
                                                                }
                                                                catch (Exception eX)
                                                                {
                                                                    MessageBox.Show(this,
                                                                        eX.Message + "\r\n\r\n" + folder,
                                                                        "Could not delete the bad configuration folder",
                                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                catch (Exception exc2)
                                                {
                                                    MessageBox.Show(this,
                                                        exc2.Message + "\r\n\r\n" + folder,
                                                        "Could not delete the bad configuration folder",
                                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                                }
                                            }
                                        }
                                        catch (Exception exc3)
                                        {
                                            MessageBox.Show(this,
                                                exc3.Message + "\r\n\r\n" + pathname,
                                                "Could not delete the bad configuration file",
                                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                }
                                // Reached after a No answer or after any cleanup that did not
                                // restart the loop; bUpgraded then reflects whether a user backup
                                // was restored.
                                bUpgraded = UpdateFromBackup();
                                break;
                            }
                        }
                        // Form-level and ClassForms settings are upgraded only when the base
                        // settings were upgraded or restored; ClassForms.Upgrade is also skipped
                        // when formSettings.Upgrade throws.
                        if (bUpgraded)
                        {
                            try
                            {
                                formSettings.Upgrade(); // sets bUpgraded false on error
                            }
                            catch (Exception exc2)
                            {
                                MessageBox.Show(this,
                                    exc2.Message + "\r\n" + exc2.StackTrace,
                                    "FormMarinePlotter: formSettings.Upgrade failed",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                bUpgraded = false;
                            }
                            if (bUpgraded)
                            {
                                try
                                {
                                    ClassForms.Upgrade();
                                }
                                catch (Exception exc2)
                                {
                                    MessageBox.Show(this,
                                        exc2.Message + "\r\n" + exc2.StackTrace,
                                        "FormMarinePlotter: ClassForms.Upgrade failed",
                                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    bUpgraded = false;
                                }
                            }
                        }
                        // Reached whether or not the upgrades succeeded, unless an exception
                        // escaped to the catch below. Clearing the flag here keeps the migration
                        // from running again on the next start.
                        Properties.Settings.Default.UpdateSettings = false;
                        Properties.Settings.Default.Save();
                    }
                }
                catch (Exception exc)
                {
                    // Any exception not handled above lands here; the form keeps its default
                    // setting values, and the inner exception's message is added when there is
                    // one.
                    if (exc.InnerException != null)
                    {
                        MessageBox.Show(this,
                            string.Format("Using the application forms default setting values" +
                                     "\r\n\r\n{0}" +
                                     "\r\n\r\n{1}",
                                     exc.Message,
                                     exc.InnerException.Message),
                            "Could not update the application form settings.",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(this,
                            string.Format("Using the application forms default setting values" +
                                     "\r\n\r\n{0}",
                                     exc.Message),
                            "Could not update the application form settings.",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                // Closes the wait display for every start that takes this branch, including one
                // where no update was needed and ShowWait(true) was never called.
                ShowWait(false, "", true, true);
            }
        }

        /// <summary>
        /// Returns true only when ClassForms.BackupExists reports a backup and RestoreUsersBackup
        /// succeeds. The warning appears only when a backup exists but cannot be restored. With no
        /// backup it returns false silently, and the caller then skips the form-level upgrades.
        /// </summary>
        private bool UpdateFromBackup()
        {
            bool bUpgraded = false;
            if (ClassForms.BackupExists())
            {
                if (!(bUpgraded = RestoreUsersBackup()))
                {
                    MessageBox.Show(this,
                    "The program will appear as a new installation with default settings.",
                    "Could not update the program configuration settings",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            return bUpgraded;
        }

        #endregion GUI Initialization

        #region Chart Manager

        /// <summary>
        /// Loads every path queued in ChartPathNameList, removing each from the front before it is
        /// tried. bTerminate is checked between files and between extensions. threadFileOpen is set
        /// to null in the finally block, and that is what ThreadFileOpenStop waits for. The redraw,
        /// the ENC start-filter check and the catalogue resets run after the loop, each in its own
        /// try.
        /// </summary>
        public void ThreadMultiFileOpen()
        {
            try
            {
                UseWaitCursor = true;
                bool changed = false;
                ClassForms.formCoastlineSelector.SetStatus("Loading . . .");
                try
                {
                    try
                    {
                        // Clears any stop left over from an earlier run before the batch starts.
                        ShouldTerminate(false);
                        // Extensions are tested in this order by substring match on the
                        // lower-cased path. Only .000, .mcg and .kap have their own loaders; every
                        // other match goes to the image loader.
                        List<string> extlist = new List<string>
                        {
                            ".hdr",
                            ".gif",
                            ".jpeg",
                            ".jpg",
                            ".png",
                            ".tiff",
                            ".kap",
                            ".mcg",
                            ".000",
                        };
                        // The progress maximum is the queue length at the start, and
                        // ProgressBarIncrement is called once per path taken off the queue; e.g.
                        // with 5 queued paths the bar reaches 5 even when some of them fail.
                        ProgressBarSetMaximum(ChartPathNameList.Count);
                        ShowWait(true, "Loading charts", true, true);
                        // The display and information lists are emptied at the start of every
                        // batch.
                        ChartDisplayList.Clear();
                        PointInformList.Clear();
                        LineInformList.Clear();
                        AreaInformList.Clear();
                        int n = 0;
                        // maxlist keeps the starting count for the title because ChartPathNameList
                        // shrinks as the loop runs; e.g. the third of 7 paths shows "3 of 7:
                        // name".
                        int maxlist = ChartPathNameList.Count;
                        while ((!bTerminate) && (ChartPathNameList.Count > 0))
                        {
                            // n counts every path taken off the queue, failed ones included, so
                            // the title numbering never skips.
                            n++;
                            string pathname = "";
                            try
                            {
                                pathname = ChartPathNameList[0];
                                ChartPathNameList.RemoveAt(0);
                                ProgressBarIncrement();
                                DoPendingEvents();
                                if (bTerminate) break;
                                // Inside this loop, continue moves to the next extension and break
                                // stops scanning extensions for this path. A branch that does
                                // neither, for example when its catch logs an error, falls through
                                // to the later extension checks and then to the image loader.
                                foreach (string ext in extlist)
                                {
                                    DoPendingEvents();
                                    if (bTerminate) break;
                                    string pext = pathname;
                                    if (pext.ToLower().Contains(ext)) // include file extensions, exclude folders like: c:\temp.s57data
                                    {
                                        // A path that matches an extension but is not an existing
                                        // file is logged in the else branch, and the next
                                        // extension is tried.
                                        if (File.Exists(pext))
                                        {
                                            string chartname = GetChartName(pext);
                                            string title = string.Format("{0} of {1}: {2}", n, maxlist, chartname);
                                            // ENC cells are skipped with a log entry when ENC is
                                            // not configured, and skipped silently when already
                                            // loaded. Since .000 is the last entry in extlist,
                                            // that continue ends the scan for this path.
                                            if (ext == ".000")
                                            {
                                                try
                                                {
                                                    if(!ClassConfiguration.bENC)
                                                    {
                                                        ClassErrors.Write("Error0030", "FormMarinePlotter", ".ThreadMultiFileOpen[ENC] ... The \"Xtools - Configuration\" is not configured for ENC: " + pext);
                                                        continue;
                                                    }
                                                    else if (ClassENC.IsLoaded(pext)) { continue; }
                                                    else
                                                    {
                                                        string msg = "Opening ENC " + title;
                                                        ShowWait(true, msg, true, true);
                                                        // Catalogue status is set only when that catalogue
                                                        // form exists and is visible; every chart type uses
                                                        // the same "opening", "failed", "opened" sequence.
                                                        if (ClassForms.formEncCatalogue != null)
                                                        {
                                                            if (ClassForms.formEncCatalogue.Visible)
                                                                ClassForms.formEncCatalogue.SetChartOpeningStatus(pext, "opening");
                                                        }
                                                        DoPendingEvents();
                                                        // On success the chart is in ClassENC.EncList, where
                                                        // the loop below finds it by path to get its
                                                        // rectangle for the view test.
                                                        if (!FileOpenENC(pext, msg))
                                                        {
                                                            if (ClassForms.formEncCatalogue != null)
                                                            {
                                                                if (ClassForms.formEncCatalogue.Visible)
                                                                    ClassForms.formEncCatalogue.SetChartOpeningStatus(pext, "failed");
                                                            }
                                                            continue;
                                                        }
                                                        foreach (ClassEncData chart in ClassENC.EncList)
                                                        {
                                                            if (chart.pathname == pext)
                                                            {
                                                                RectangleF rect = GetViewRectangle(chart.GetChartRectangle());
                                                                changed |= ChartViewable(rect);
                                                                break;
                                                            }
                                                        }
                                                        if (ClassForms.formEncCatalogue != null)
                                                        {
                                                            if (ClassForms.formEncCatalogue.Visible)
                                                                ClassForms.formEncCatalogue.SetChartOpeningStatus(pext, "opened");
                                                        }
                                                        PlotButtonFitChartEnabled(true);
                                                        DoPendingEvents();
                                                        break;
                                                    }
                                                }
                                                catch (Exception exc2)
                                                {
                                                    string msg = string.Format(".ThreadMultiFileOpen[ENC.3]\r\n{0}\r\n{1}", pathname, exc2.Message);
                                                    ClassErrors.Write("Error0032", "FormMarinePlotter", msg);
                                                }
                                            }
                                            // For MCG files an already loaded file ends the
                                            // extension scan with break. Unlike the other types, a
                                            // failed open calls ShouldTerminate(true) before
                                            // leaving the scan.
                                            if (ext == ".mcg")
                                            {
                                                try
                                                {
                                                    if (!ClassConfiguration.bMCG)
                                                    {
                                                        ClassErrors.Write("Error0033", "FormMarinePlotter", string.Format(".ThreadMultiFileOpen[MCG] ... The \"Xtools - Configuration\" is not configured for MCG: " + pext));
                                                        continue;
                                                    }
                                                    else if (ClassMCG.IsLoaded(pext)) { break; }
                                                    else
                                                    {
                                                        ShowWait(true, "Opening MCG " + title, true, true);
                                                        if (ClassForms.formMcgCatalogue != null)
                                                        {
                                                            if (ClassForms.formMcgCatalogue.Visible)
                                                                ClassForms.formMcgCatalogue.SetChartOpeningStatus(pext, "opening");
                                                        }
                                                        DoPendingEvents();
                                                        if (!FileOpenMCG(pext))
                                                        {
                                                            if (ClassForms.formMcgCatalogue != null)
                                                            {
                                                                if (ClassForms.formMcgCatalogue.Visible)
                                                                    ClassForms.formMcgCatalogue.SetChartOpeningStatus(pext, "failed");
                                                            }
                                                            ShouldTerminate(true);
                                                            break;
                                                        }
                                                        DoPendingEvents();
                                                        ClassMcgData mcg = ClassMCG.GetMcgData(pext);
                                                        if (mcg != null)
                                                        {
                                                            RectangleF rect = GetViewRectangle(mcg.coverage);
                                                            changed |= ChartViewable(rect);
                                                        }
                                                        if (ClassForms.formMcgCatalogue != null)
                                                        {
                                                            if (ClassForms.formMcgCatalogue.Visible)
                                                                ClassForms.formMcgCatalogue.SetChartOpeningStatus(pext, "opened");
                                                        }
                                                        PlotButtonFitChartEnabled(true);
                                                        DoPendingEvents();
                                                        break;
                                                    }
                                                }
                                                catch (Exception exc2)
                                                {
                                                    string msg = string.Format(".ThreadMultiFileOpen[MCG.3]\r\n{0}\r\n{1}", pathname, exc2.Message);
                                                    ClassErrors.Write("Error0035", "FormMarinePlotter", msg);
                                                }
                                            }
                                            // OpenRNC receives bTerminate by reference and can see
                                            // a stop mid-load. An exception is logged only when no
                                            // stop was requested, so a user stop does not produce
                                            // an error entry.
                                            if (ext == ".kap")
                                            {
                                                try
                                                {
                                                    if (!ClassConfiguration.bRNC)
                                                    {
                                                        ClassErrors.Write("Error0036", "FormMarinePlotter", ".ThreadMultiFileOpen[RNC] ... The \"Xtools - Configuration\" is not configured for RNC: " + pext);
                                                        continue;
                                                    }
                                                    else if (ClassRNC.IsLoaded(pext)) { break; }
                                                    else
                                                    {
                                                        ShowWait(true, "Opening RNC " + title, true, true);
                                                        if (ClassForms.formRncCatalogue != null)
                                                        {
                                                            if (ClassForms.formRncCatalogue.Visible)
                                                                ClassForms.formRncCatalogue.SetChartOpeningStatus(pext, "opening");
                                                        }
                                                        DoPendingEvents();
                                                        try
                                                        {
                                                            ClassRNC.OpenRNC(pext, true, ref bTerminate);
                                                        }
                                                        catch (Exception exc)
                                                        {
                                                            if (!bTerminate)
                                                            {
                                                                ClassErrors.Write("Error0037", "FormMarinePlotter", string.Format(".ThreadMultiFileOpen[RNC.2] ... ClassRNC.OpenRNC\r\n{0}\r\n{1}\r\n{2}", pext, exc.Message, exc.StackTrace));
                                                            }
                                                            if (ClassForms.formRncCatalogue != null)
                                                            {
                                                                if (ClassForms.formRncCatalogue.Visible)
                                                                    ClassForms.formRncCatalogue.SetChartOpeningStatus(pext, "failed");
                                                            }
                                                            break;
                                                        }
                                                        // A stop during OpenRNC leaves the chart unmarked in
                                                        // the catalogue and skips the view test.
                                                        if (bTerminate) break;
                                                        DoPendingEvents();
                                                        ClassRncData rnc = ClassRNC.GetRncData(pext);
                                                        if (rnc != null)
                                                        {
                                                            RectangleF rect = GetViewRectangle(rnc.boundary);
                                                            changed |= ChartViewable(rect);
                                                        }
                                                        if (ClassForms.formRncCatalogue != null)
                                                        {
                                                            if (ClassForms.formRncCatalogue.Visible)
                                                                ClassForms.formRncCatalogue.SetChartOpeningStatus(pext, "opened");
                                                        }
                                                        PlotButtonFitChartEnabled(true);
                                                        DoPendingEvents();
                                                        break;
                                                    }
                                                }
                                                catch (Exception exc2)
                                                {
                                                    string msg = string.Format(".ThreadMultiFileOpen[RNC.3]\r\n{0}\r\n{1}", pathname, exc2.Message);
                                                    ClassErrors.Write("Error0038", "FormMarinePlotter", msg);
                                                }
                                            }
                                            // Reached for .hdr, .gif, .jpeg, .jpg, .png and .tiff
                                            // matches, and for any earlier branch that fell
                                            // through. An image that is already open is logged and
                                            // ends the scan; a failed ClassIMG.Open moves on to
                                            // the next extension.
                                            try
                                            {
                                                if (!ClassConfiguration.bIMG)
                                                {
                                                    ClassErrors.Write("Error0039", "FormMarinePlotter", ".ThreadMultiFileOpen[IMG] ... The \"Xtools - Configuration\" is not configured for IMG: " + pext);
                                                    continue;
                                                }
                                                else if (ClassIMG.IsLoaded(pext))
                                                {
                                                    ClassErrors.Write("Error0040", "FormMarinePlotter", string.Format(".ThreadMultiFileOpen[IMG] ... The {0} is already opened", chartname));
                                                    break;
                                                }
                                                else
                                                {
                                                    ShowWait(true, "Opening IMG " + title, true, true);
                                                    if (ClassForms.formImgCatalogue != null)
                                                    {
                                                        if (ClassForms.formImgCatalogue.Visible)
                                                            ClassForms.formImgCatalogue.SetChartOpeningStatus(pext, "opening");
                                                    }
                                                    DoPendingEvents();
                                                    if (!ClassIMG.Open(pext))
                                                    {
                                                        if (ClassForms.formImgCatalogue != null)
                                                        {
                                                            if (ClassForms.formImgCatalogue.Visible)
                                                                ClassForms.formImgCatalogue.SetChartOpeningStatus(pext, "failed");
                                                        }
                                                        continue;
                                                    }
                                                    ClassImgData imgFile = ClassIMG.GetImgData(pext);
                                                    if (imgFile != null)
                                                    {
                                                        // The newly opened image is also selected in the
                                                        // image header editor before its boundary is tested
                                                        // against the view.
                                                        ClassForms.formImgHeaderEditor.SelectImage(imgFile);
                                                        RectangleF rect = GetViewRectangle(imgFile.boundary);
                                                        changed |= ChartViewable(rect);
                                                    }
                                                    if (ClassForms.formImgCatalogue != null)
                                                    {
                                                        if (ClassForms.formImgCatalogue.Visible)
                                                            ClassForms.formImgCatalogue.SetChartOpeningStatus(pext, "opened");
                                                    }
                                                    PlotButtonFitChartEnabled(true);
                                                    DoPendingEvents();
                                                    break;
                                                }
                                            }
                                            catch (Exception exc2)
                                            {
                                                string msg = string.Format(".ThreadMultiFileOpen[IMG.3]\r\n{0}\r\n{1}", pathname, exc2.Message);
                                                ClassErrors.Write("Error0041", "FormMarinePlotter", msg);
                                            }
                                        }
                                        else
                                        {
                                            string msg = string.Format(".ThreadMultiFileOpen[IMG.4] ... could not find\r\n{0}", pext);
                                            ClassErrors.Write("Error0042", "FormMarinePlotter", msg);
                                        }
                                        DoPendingEvents();
                                    }
                                }
                                // Runs after every file, so the view follows the batch as it
                                // loads. A redraw asked for while this thread runs is skipped, so
                                // the fitted view is redrawn after the batch.
                                FitChartsToView();
                                changed = true;
                            }
                            catch (Exception exc2)
                            {
                                string msg = string.Format(".ThreadMultiFileOpen[IMG.5]\r\n{0}\r\n{1}", pathname, exc2.Message);
                                ClassErrors.Write("Error0043", "FormMarinePlotter", msg);
                            }
                        }
                        // The while loop only ends with entries left when bTerminate is set, so
                        // these paths were never attempted. The count is reported and the queue
                        // cleared so the next batch starts empty. No owner window is passed, and
                        // the box uses DefaultDesktopOnly.
                        if (ChartPathNameList.Count > 0)
                        {
                            UseWaitCursor = false;
                            MessageBox.Show(
                                (bTerminate ? "Multi-file open terminated.\r\n\r\n" : "") +
                                string.Format("Charts NOT opened: {0}", ChartPathNameList.Count),
                                "Could not open all charts",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.None,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.DefaultDesktopOnly);
                            ChartPathNameList.Clear();
                        }
                        ShowStopButton(false);
                        ShowWait(false, "", true, true);
                    }
                    catch (Exception exc2)
                    {
                        string msg = string.Format(
                            "ThreadMultiFileOpen[1] terminated='{0}', chart count='{1}', {2}", 
                            bTerminate, ChartPathNameList.Count, exc2.Message);
                        ClassErrors.Write("Error0044", "FormMarinePlotter", msg);
                    }
                }
                finally
                {
                    // Cleared in finally so ThreadFileOpenStop, which polls this field, sees the
                    // loop as finished even when an exception escapes.
                    threadFileOpen = null;
                }
                if (changed)
                {
                    try
                    {
                        // changed is set after every path whose processing did not throw, so a
                        // redraw follows any batch in which at least one path got that far.
                        ShouldRedraw();
                    }
                    catch (Exception exc2)
                    {
                        string msg = string.Format(
                            "ThreadMultiFileOpen terminated='{0}', chart count='{1}', {2}",
                            bTerminate, ChartPathNameList.Count, exc2.Message);
                        ClassErrors.Write("Error0045.1", "FormMarinePlotter", msg);
                    }
                }
                // The ENC start filter is checked only when requested and at least one ENC chart
                // is loaded.
                if (bVerifyEncStartFilter && (ClassENC.EncList.Count > 0))
                {
                    try
                    {
                        VerifyEncStartFilter();
                    }
                    catch (Exception exc2)
                    {
                        string msg = string.Format(
                            "ThreadMultiFileOpen terminated='{0}', chart count='{1}', {2}", 
                            bTerminate, ChartPathNameList.Count, exc2.Message);
                        ClassErrors.Write("Error0045.2", "FormMarinePlotter", msg);
                    }
                }
                try
                {
                    // These calls share one try, so if one of them throws, the later ones are
                    // skipped and Error0045.3 is logged.
                    ClassForms.formCoastlineSelector.SetStatus("");
                    ClassForms.formEncCatalogue.ShowLoading(false);
                    ClassForms.formMcgCatalogue.ShowLoading(false);
                    ClassForms.formRncCatalogue.ShowLoading(false);
                    ClassForms.formImgCatalogue.ShowLoading(false);
                    ClassForms.formViewOpenCharts.UpdateTable();
                }
                catch (Exception exc2)
                {
                    string msg = string.Format(
                        "ThreadMultiFileOpen terminated='{0}', chart count='{1}', {2}",
                        bTerminate, ChartPathNameList.Count, exc2.Message);
                    ClassErrors.Write("Error0045.3", "FormMarinePlotter", msg);
                }
                UseWaitCursor = false;
            }
            catch (Exception exc)
            {
                string msg = string.Format(
                    "ThreadMultiFileOpen[2] terminated='{0}', chart count='{1}', {2}", 
                    bTerminate, ChartPathNameList.Count, exc.Message);
                ClassErrors.Write("Error0045", "FormMarinePlotter", msg);
            }
        }

        /// <summary>
        /// First asks classISO8211 to end any load in progress. If the batch thread is active, it
        /// then sets the stop flag, interrupts the thread and pumps events for up to 100 waits of
        /// 100 ms, about ten seconds, until ThreadMultiFileOpen's finally clears threadFileOpen. A
        /// thread still running after that is aborted.
        /// </summary>
        private void ThreadFileOpenStop()
        {
            if (classISO8211 != null)
            {
                try
                {
                    classISO8211.LoadTerminate();
                }
                catch (Exception exc)
                {
                    ClassErrors.Write("Error2227", "FormMarinePlotter", ".ThreadFileOpenStop ... classISO8211.LoadTerminate " + exc.Message);
                }
            }
            if (threadFileOpen != null)
            {
                // The earlier stop state is saved here and restored near the end, so bTerminate
                // ends as it was before this call.
                bool bWasMultipleTerminate = bTerminate;
                ShouldTerminate(true);
                threadFileOpen.Interrupt();
                Console.WriteLine(".ThreadFileOpenStop ... Abort wait");
                for (int j = 0; (j < 100) && (threadFileOpen != null); j++)
                {
                    DoEventAndWait(100);
                }
                if (threadFileOpen != null)
                {
                    Console.WriteLine("CALLED: threadFileOpen.Abort()");
                    threadFileOpen.Abort();
                }
                Console.WriteLine(".ThreadFileOpenStop ... Aborted");
                threadFileOpen = null;
                // A half-loaded ENC held in EncChart is taken out of ClassENC.EncList and
                // released, because the stopped load cannot finish it.
                if (EncChart != null)
                {
                    ClassENC.EncList.Remove(EncChart);
                    EncChartDelete();
                }
                // The chart state is reset to None after any stop, whether or not an ENC was being
                // loaded.
                chartState = ChartState.None;
                ShouldTerminate(bWasMultipleTerminate);
                ShowWait(false, "", true, true);
            }
            DoPendingEvents();
        }
        #endregion Chart Manager

        #region File Open

        /// <summary>
        /// Loads an ENC into a fresh EncChart without adding it to ClassENC.EncList. On success
        /// ownership passes to the caller: EncChart is set to null so a later EncChartDelete does
        /// not release the returned chart. On failure the catalogue selection is cleared, the
        /// working chart is released and null is returned.
        /// </summary>
        private ClassEncData CompareFileOpen(string pathname, string waitText)
        {
            string name = GetChartName(pathname);
            chartState = ChartState.Loading;
            ProgressBarSetMaximum(0);
            ShowWait(true, waitText, true, true);
            CanShowStopButton(false);
            // Releases any chart left from an earlier load before EncChart is replaced.
            EncChartDelete();
            EncChart = new ClassEncData(pathname);
            DoPendingEvents();
            try
            {
                // comparison should not draw and does not matter about duplicates
                if (classISO8211.LoadENC(EncChart, true, false, ref bTerminate, true))
                {
                    chartState = ChartState.Loaded;
                    CanShowStopButton(true);
                    ClassEncData chart = EncChart;
                    UseWaitCursor = false;
                    EncChart = null;
                    return chart;
                }
            }
            catch (Exception exc)
            {
                // Exceptions whose message contains "abort", such as a thread abort, are not
                // logged.
                if (!exc.Message.ToLower().Contains("abort"))
                {
                    ClassErrors.Write("Error0046", "FormMarinePlotter", string.Format(".CompareFileOpen ... {0}\r\n{1}", name, exc.Message));
                }
            }
            ClassForms.formEncCatalogue.SelectChart("");
            chartState = ChartState.None;
            CanShowStopButton(true);
            UseWaitCursor = false;
            EncChartDelete();
            return null;
        }

        /// <summary>
        /// Opens one ENC cell into ClassENC.EncList and returns true when it loaded. The chart is
        /// added to the list before loading, and tools are disabled meanwhile and restored to their
        /// earlier state on each return path. After a successful load it builds the chart, applies
        /// update files when bApplyUpdates is set, sets the title and rectangle, and records the
        /// path in formSettings.
        /// </summary>
        public bool FileOpenENC(string pathname, string waitText)
        {
            if (bTerminate) return false;
            string folder = GetChartFolder(pathname);
            string name = GetChartName(pathname);
            ChartName = name;
            FileInfo fileInfo = new FileInfo(pathname);
            // The progress maximum is the file size in bytes cast to int; e.g. a 2500000-byte cell
            // gives a maximum of 2500000.
            ProgressBarSetMaximum((int)fileInfo.Length);
            bool bWasEnableTools = enableTools;
            EnableTools(false);
            chartState = ChartState.Loading;
            // bWait is also passed to LoadENC and UpdateChart; a blank waitText shows no wait
            // display or stop button.
            bool bWait = !string.IsNullOrWhiteSpace(waitText);
            if (bWait)
            {
                ShowWait(true, waitText, true, true);
                ShowStopButton(true);
            }

            EncChart = new ClassEncData(pathname);
            ClassENC.EncList.Add(EncChart);

            try
            {
                // When LoadENC returns true but a stop has been raised, the build, update and
                // rectangle steps are skipped and the method still returns true with the chart in
                // the list.
                if (classISO8211.LoadENC(EncChart, false, false, ref bTerminate, bWait))
                {
                    if (!bTerminate)
                    {
                        try
                        {
                            EncBuild(EncChart, waitText);
                        }
                        catch (Exception exc)
                        {
                            ClassErrors.Write("Error0047", "FormMarinePlotter", string.Format(".FileOpenENC ... Build failed: {0}", exc.Message));
                            // A chart whose build fails is taken back out of ClassENC.EncList
                            // before false is returned.
                            ClassENC.EncList.Remove(EncChart);
                            chartState = ChartState.None;
                            if (bWait)
                            {
                                ShowWait(false, "", true, true);
                            }
                            EnableTools(bWasEnableTools);
                            EncChart = null;
                            return false;
                        }
                        if (bApplyUpdates)
                        {
                            UpdateChart(EncChart, pathname, ref bTerminate, bWait);
                        }

                        string title = ClassForms.formEncCatalogue.GetChartTitle(folder, name);
                        EncChart.title = title;
                        ClassForms.formObjects.ChartOpened(name);
                        chartState = ChartState.Loaded;

                        // SAVE PATH LIST OF SUCCESSFULLY OPENED OnLY
                        formSettings.EncPath = pathname;
                        // Settings are written out only when classSingleInstanceHost.Exists()
                        // returns true; otherwise EncPath is only set in memory.
                        if (classSingleInstanceHost.Exists())
                        {
                            formSettings.Save();
                        }

                        // The catalogue rectangle is preferred. A missing or invalid one falls
                        // back to the rectangle read from the chart data, and if that is invalid
                        // too the open fails.
                        ClassRectangleLatLon rect = ClassForms.formEncCatalogue.GetChartRectangle(name);
                        if ((rect == null) || !ClassRectangles.IsValidRectangle(rect, "ChkPnt04 ENC catalogue data"))
                        {
                            rect = EncChart.s57Data.ChartRectangle;
                        }
                        if (ClassRectangles.IsValidRectangle(rect, "ChkPnt27 ENC chart data"))
                        {
                            EncChart.SetChartRectangle(rect);
                        }
                        else
                        {
                            ClassErrors.Write("Error0048", "FormMarinePlotter", string.Format(".FileOpenENC ... Invalid chart rectangle: {0}", pathname));
                            EnableTools(bWasEnableTools);
                            EncChart = null;
                            return false;
                        }
                    }
                    EnableTools(bWasEnableTools);
                    // EncChart is only a working reference; setting it to null on success leaves
                    // the chart in ClassENC.EncList and keeps later EncChartDelete calls from
                    // releasing it.
                    EncChart = null;
                    return true;
                }
            }
            catch (Exception exc)
            {
                if (!exc.Message.ToLower().Contains("abort"))
                {
                    string msg = string.Format("FileOpenENC.FileOpen ... {0}\r\n{1}", name, exc.Message);
                    ClassErrors.Write("Error0049", "FormMarinePlotter ", msg);
                }
            }
            // The chart is removed from the list, the state is reset and the working chart is
            // released before false is returned.
            ClassForms.formEncCatalogue.SelectChart("");
            ClassENC.EncList.Remove(EncChart);
            chartState = ChartState.None;
            EnableTools(bWasEnableTools);
            if (bWait)
            {
                ShowWait(false, "", true, true);
            }
            EncChartDelete();
            return false;
        }

        /// <summary>
        /// Finds the update files for a base cell. The base name is the path up to the last ".000",
        /// and every file named base.* in the same folder is listed. Entries containing ".000" are
        /// dropped, and only those whose text after the last dot is all digits are kept. E.g. for
        /// D:\maps\X1.000 with X1.001, X1.002 and X1.txt beside it, the result is X1.001 then
        /// X1.002. Returns null, not an empty list, when the path is malformed or nothing
        /// qualifies.
        /// </summary>
        private List<string> GetChartUpdates(string pathname)
        {
            int indx = pathname.LastIndexOf(".000");
            if (indx < 0)
            {
                string msg = string.Format(".GetChartUpdates ... invalid pathname, expect '.000'\r\n{0}", pathname);
                ClassErrors.Write("Error0050", "FormMarinePlotter", msg);
                return null;
            }
            pathname = pathname.Substring(0, indx);
            // Both a backslash and Path.DirectorySeparatorChar are accepted, so the folder split
            // still works where the platform separator is not a backslash.
            if ((indx = pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar })) < 0)
            {
                string msg = string.Format(".GetChartUpdates ... invalid pathname, expect '\\name'\r\n{0}", pathname);
                ClassErrors.Write("Error0051", "FormMarinePlotter", msg);
                return null;
            }
            string filename = pathname.Substring(indx + 1) + ".*";
            string folder = pathname.Substring(0, indx);
            string[] files = Directory.GetFiles(folder, filename, SearchOption.TopDirectoryOnly);
            if (files.Length == 0)
            {
                return null;
            }
            List<string> paths = new List<string>();
            foreach (string v in files)
            {
                // Skips the base cell itself, which also matches the base.* pattern.
                if (v.Contains(".000")) continue;
                if ((indx = v.LastIndexOf('.')) >= 0)
                {
                    string n = v.Substring(indx + 1);
                    // An extension made only of digits counts as an update number; any other
                    // character rejects the file.
                    bool bFalse = false;
                    for (int j = 0; j < n.Length; j++)
                    {
                        if (!char.IsDigit(n[j]))
                        {
                            bFalse = true;
                            break;
                        }
                    }
                    if (!bFalse)
                    {
                        paths.Add(v);
                    }
                }
            }
            if (paths.Count == 0) return null;
            // Sorting by name puts updates in ascending order when their numbers have the same
            // width, e.g. .001 before .002 before .010.
            paths.Sort();
            return paths;
        }

        /// <summary>
        /// Applies each file from GetChartUpdates to the chart in list order:
        /// classISO8211.LoadChartUpdate loads it, then chart.UpdateData applies it. bTerminate is a
        /// ref parameter passed through to the loader, so a stop raised during one update is seen
        /// before the next. A failure in one update is logged and the next update is still tried.
        /// </summary>
        private void UpdateChart(ClassEncData chart, string pathname, ref bool bTerminate, bool showProgress)
        {
            List<string> list = GetChartUpdates(pathname);
            // A stop request that arrived before the updates ends the call without applying
            // them, and the stop flag is kept.
            if (bTerminate) return;
            if (list != null)
            {
                foreach (string v in list)
                {
                    if (bTerminate)
                    {
                        return;
                    }
                    string name = "";
                    int indx;
                    // The display name is the text after the last backslash; a path without one
                    // leaves the name empty in messages.
                    if ((indx = v.LastIndexOf('\\')) > -1)
                    {
                        name = v.Substring(indx + 1);
                    }
                    if (showProgress)
                    {
                        ProgressBarSetMaximum(0);
                        ShowWait(true, "Loading update " + name, true, true);
                    }
                    try
                    {
                        // UpdateData runs only after LoadChartUpdate reports success; its own
                        // failure is logged separately from a load failure.
                        if (classISO8211.LoadChartUpdate(chart, v, ref bTerminate, showProgress))
                        {
                            try
                            {
                                chart.UpdateData();
                            }
                            catch (Exception exc2)
                            {
                                ClassErrors.Write("Error0052", "FormMarinePlotter", string.Format(".UpdateChart ... chart.Update {0}\r\n{1}", name, exc2.Message));
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ClassErrors.Write("Error0053", "FormMarinePlotter", string.Format(".UpdateChart ... classISO8211.LoadChartUpdate {0}\r\n{1}", name, exc.Message));
                    }
                }
            }
        }

        #endregion File Open
    }
}
