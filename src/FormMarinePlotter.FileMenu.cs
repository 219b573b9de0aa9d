/*
 * Runs the main form's File menu. Each time the menu opens, it shows or hides the chart-catalogue
 * commands according to which of the four chart kinds (ENC, MCG, RNC, IMG) the configuration
 * allows. It also enables the open and close commands from the loaded-chart count and whether a
 * file-open thread exists. The Checked state of the four fileEnableCatalogue* items decides which
 * kinds are active: the toggle handlers save it to formSettings and open or close the matching
 * master catalogue, and the missing-catalogue scan and the remake commands read it. A remake
 * deletes cxml files and catalogue files under each kind's *_ROOT subfolder of the charts folder,
 * then rebuilds them, checking bTerminate between steps. The Remake and Rebuild submenus count the
 * per-kind items' Enabled flags, which are set when the File menu opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : System.Windows.Forms.Form
    {
        /// <summary>
        /// Runs whenever the File menu drops down, so item states always reflect the current
        /// configuration and toggles. A kind's toggle and its remake and rebuild items are visible
        /// only when that kind is configured, and the remake and rebuild items are enabled only
        /// while the toggle is checked. For example, with bENC true and the ENC toggle unchecked,
        /// the ENC remake item is shown but greyed out.
        /// </summary>
        private void File_DropDownOpening(object sender, EventArgs e)
        {
            // Refreshes the open, recent and close items first; this does not depend on the
            // catalogue flags below.
            this.UpdateFileMenuItemState();
            // With none of the four kinds configured, the whole catalogue section, including its
            // separator, is hidden and the per-kind items are left untouched.
            if (!ClassConfiguration.bENC && !ClassConfiguration.bMCG && !ClassConfiguration.bRNC && !ClassConfiguration.bIMG)
            {
                this.fileListAllMissingChartCatalogues.Visible = false;
                this.fileRebuildMasterCatalogues.Visible = false;
                this.fileRemakeChartCatalogues.Visible = false;
                this.fileCataloguesSeparator.Visible = false;
                this.fileEnableCatalogues.Visible = false;
            }
            else
            {
                // At least one kind is configured, so the shared catalogue commands are shown.
                // Each kind is then handled on its own below.
                this.fileListAllMissingChartCatalogues.Visible = true;
                this.fileRebuildMasterCatalogues.Visible = true;
                this.fileRemakeChartCatalogues.Visible = true;
                this.fileCataloguesSeparator.Visible = true;
                this.fileEnableCatalogues.Visible = true;
                if (!ClassConfiguration.bENC)
                {
                    this.fileEnableCatalogueENC.Visible = false;
                    this.fileRemakeEncMasterCatalogue.Visible = false;
                    this.fileRebuildEncMasterCatalogue.Visible = false;
                }
                else
                {
                    this.fileEnableCatalogueENC.Visible = true;
                    this.fileRemakeEncMasterCatalogue.Visible = true;
                    this.fileRebuildEncMasterCatalogue.Visible = true;
                    // Ties remake and rebuild to the ENC toggle, so they can only run on a
                    // catalogue the user has enabled.
                    this.fileRemakeEncMasterCatalogue.Enabled = this.fileEnableCatalogueENC.Checked;
                    this.fileRebuildEncMasterCatalogue.Enabled = this.fileEnableCatalogueENC.Checked;
                }
                // Same pattern for MCG: hidden when not configured, otherwise visible and enabled
                // by its toggle.
                if (!ClassConfiguration.bMCG)
                {
                    this.fileEnableCatalogueMCG.Visible = false;
                    this.fileRemakeMcgMasterCatalogue.Visible = false;
                    this.fileRebuildMcgMasterCatalogue.Visible = false;
                }
                else
                {
                    this.fileEnableCatalogueMCG.Visible = true;
                    this.fileRemakeMcgMasterCatalogue.Visible = true;
                    this.fileRebuildMcgMasterCatalogue.Visible = true;
                    this.fileRemakeMcgMasterCatalogue.Enabled = this.fileEnableCatalogueMCG.Checked;
                    this.fileRebuildMcgMasterCatalogue.Enabled = this.fileEnableCatalogueMCG.Checked;
                }
                // Same pattern for RNC.
                if (!ClassConfiguration.bRNC)
                {
                    this.fileEnableCatalogueRNC.Visible = false;
                    this.fileRemakeRncMasterCatalogue.Visible = false;
                    this.fileRebuildRncMasterCatalogue.Visible = false;
                }
                else
                {
                    this.fileEnableCatalogueRNC.Visible = true;
                    this.fileRemakeRncMasterCatalogue.Visible = true;
                    this.fileRebuildRncMasterCatalogue.Visible = true;
                    this.fileRemakeRncMasterCatalogue.Enabled = this.fileEnableCatalogueRNC.Checked;
                    this.fileRebuildRncMasterCatalogue.Enabled = this.fileEnableCatalogueRNC.Checked;
                }
                // IMG is the last block, so this return only ends the method early and behaves
                // like an else branch.
                if (!ClassConfiguration.bIMG)
                {
                    this.fileEnableCatalogueIMG.Visible = false;
                    this.fileRemakeImgMasterCatalogue.Visible = false;
                    this.fileRebuildImgMasterCatalogue.Visible = false;
                    return;
                }
                this.fileEnableCatalogueIMG.Visible = true;
                this.fileRemakeImgMasterCatalogue.Visible = true;
                this.fileRebuildImgMasterCatalogue.Visible = true;
                this.fileRemakeImgMasterCatalogue.Enabled = this.fileEnableCatalogueIMG.Checked;
                this.fileRebuildImgMasterCatalogue.Enabled = this.fileEnableCatalogueIMG.Checked;
            }
        }

        /// <summary>
        /// A loaded chart is counted in any of the four chart lists. The open and recent commands
        /// need no file-open thread and a chart state other than Off. The close commands need no
        /// file-open thread and at least one loaded chart.
        /// </summary>
        private void UpdateFileMenuItemState()
        {
            // empty is true when no file-open thread is held. While a thread exists, every item
            // set below is disabled.
            bool empty = this.threadFileOpen == null;
            int count = ClassENC.EncList.Count + ClassRNC.RncList.Count + ClassMCG.McgList.Count + ClassIMG.ImgList.Count;
            bool flag = count > 0;
            bool flag1 = count > 1;
            // (!empty ? false : X) is the same as empty && X.
            this.menuEncFileOpen.Enabled = (!empty ? false : this.chartState != ChartState.Off);
            this.fileRecent.Enabled = (!empty ? false : this.chartState != ChartState.Off);
            // With a count of 0, both close commands are disabled.
            this.fileCloseAllCharts.Enabled = (!empty ? false : flag);
            this.fileCloseCharts.Enabled = (!empty ? false : flag);
            // The caption follows the count. A count of 1 gives "&Close chart", and 3 gives
            // "&Close charts...", where the ellipsis signals that a choice follows. The ampersand
            // makes C the menu access key. A count of 0 also gets the singular text, but that item
            // is disabled.
            if (!flag1)
            {
                this.fileCloseCharts.Text = "&Close chart";
                return;
            }
            ToolStripMenuItem toolStripMenuItem = this.fileCloseCharts;
            toolStripMenuItem.Text = "&Close charts...";
        }

        /// <summary>
        /// Requests a redraw, then brings up the shared recent-charts form. Activate puts it in
        /// front if it was already open, and a minimized window is restored so the user can see it.
        /// </summary>
        private void File_Recent(object sender, EventArgs e)
        {
            this.SetPaintMode(FormMarinePlotter.PaintMode.StartRedraw);
            ClassForms.formRecentCharts.Show();
            ClassForms.formRecentCharts.Activate();
            if (ClassForms.formRecentCharts.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRecentCharts.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Closes the selected charts, then requests a redraw so the removed charts vanish from the
        /// display.
        /// </summary>
        private void File_Close(object sender, EventArgs e)
        {
            this.FileCloseSelected();
            this.SetPaintMode(FormMarinePlotter.PaintMode.StartRedraw);
        }

        /// <summary>
        /// Same as File_Close, but closes every loaded chart.
        /// </summary>
        private void File_CloseAll(object sender, EventArgs e)
        {
            this.FileCloseAll();
            this.SetPaintMode(FormMarinePlotter.PaintMode.StartRedraw);
        }

        private void File_EnableCataloguesDropDownOpening(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Flips the "All" item and copies the new value to all four kind toggles and their
        /// settings, whatever their earlier states were. For example, with only ENC checked and All
        /// unchecked, one click checks All and all four kinds. The catalogues are then reopened or
        /// closed, and the overlay is redrawn.
        /// </summary>
        private void File_EnabledCataloguesALL(object sender, EventArgs e)
        {
            // The chained assignment stores the new, inverted Checked value in flag, and that
            // value is used for every kind below.
            bool flag = this.fileEnableCataloguesAll.Checked = !this.fileEnableCataloguesAll.Checked;
            this.formSettings.AllCatalogueEnabled = flag;
            this.formSettings.EncCatalogueEnabled = this.fileEnableCatalogueENC.Checked = flag;
            this.formSettings.McgCatalogueEnabled = this.fileEnableCatalogueMCG.Checked = flag;
            this.formSettings.RncCatalogueEnabled = this.fileEnableCatalogueRNC.Checked = flag;
            this.formSettings.ImgCatalogueEnabled = this.fileEnableCatalogueIMG.Checked = flag;
            this.FileOpenAllMasterCatalogues();
            this.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Flips the ENC toggle, saves it to settings, and opens or closes the ENC master catalogue
        /// to match. The "All" item is not updated here, so it can disagree with the individual
        /// kinds.
        /// </summary>
        private void File_EnabledCatalogueENC(object sender, EventArgs e)
        {
            this.fileEnableCatalogueENC.Checked = !this.fileEnableCatalogueENC.Checked;
            this.formSettings.EncCatalogueEnabled = this.fileEnableCatalogueENC.Checked;
            this.FileOpenEncMasterCatalogues();
            this.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Same steps as the ENC toggle, applied to MCG.
        /// </summary>
        private void File_EnabledCatalogueMCG(object sender, EventArgs e)
        {
            this.fileEnableCatalogueMCG.Checked = !this.fileEnableCatalogueMCG.Checked;
            this.formSettings.McgCatalogueEnabled = this.fileEnableCatalogueMCG.Checked;
            this.FileOpenMcgMasterCatalogues();
            this.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Same steps as the ENC toggle, applied to RNC.
        /// </summary>
        private void File_EnabledCatalogueRNC(object sender, EventArgs e)
        {
            this.fileEnableCatalogueRNC.Checked = !this.fileEnableCatalogueRNC.Checked;
            this.formSettings.RncCatalogueEnabled = this.fileEnableCatalogueRNC.Checked;
            this.FileOpenRncMasterCatalogues();
            this.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Same steps as the ENC toggle, applied to IMG.
        /// </summary>
        private void File_EnabledCatalogueIMG(object sender, EventArgs e)
        {
            this.fileEnableCatalogueIMG.Checked = !this.fileEnableCatalogueIMG.Checked;
            this.formSettings.ImgCatalogueEnabled = this.fileEnableCatalogueIMG.Checked;
            this.FileOpenImgMasterCatalogues();
            this.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Each call decides on its own whether to open or close its catalogue, so calling all four
        /// brings every master catalogue in line with the current toggles.
        /// </summary>
        private void FileOpenAllMasterCatalogues()
        {
            this.FileOpenEncMasterCatalogues();
            this.FileOpenImgMasterCatalogues();
            this.FileOpenMcgMasterCatalogues();
            this.FileOpenRncMasterCatalogues();
        }

        /// <summary>
        /// Opens the ENC master catalogue only when ENC is configured and its toggle is checked;
        /// otherwise it closes it, so unchecking the toggle unloads the catalogue. The
        /// non-short-circuit &amp; evaluates both operands, which makes no difference here because
        /// both are plain reads.
        /// </summary>
        private void FileOpenEncMasterCatalogues()
        {
            if (!(ClassConfiguration.bENC & this.fileEnableCatalogueENC.Checked))
            {
                this.MasterEncChartCatalogue.FileClose();
                return;
            }
            // Shows a wait message before the load, which can take a while.
            this.ShowWait(true, "Loading ENC chart catalogues . . . please wait.", false, false);
            try
            {
                this.MasterEncChartCatalogue.FileOpen("ENC");
                // Clearing Modified right after loading marks the catalogue as matching its files.
                // If FileOpen throws, this line is skipped.
                this.MasterEncChartCatalogue.Modified = false;
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                ClassErrors.Write("Error0413", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", exception.Message, exception.StackTrace));
            }
        }

        /// <summary>
        /// IMG version of the open-or-close logic above, with its own error code.
        /// </summary>
        private void FileOpenImgMasterCatalogues()
        {
            if (!(ClassConfiguration.bIMG & this.fileEnableCatalogueIMG.Checked))
            {
                this.MasterImgChartCatalogue.FileClose();
                return;
            }
            this.ShowWait(true, "Loading IMG chart catalogues . . . please wait.", false, false);
            try
            {
                this.MasterImgChartCatalogue.FileOpen("IMG");
                this.MasterImgChartCatalogue.Modified = false;
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                ClassErrors.Write("Error0414", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", exception.Message, exception.StackTrace));
            }
        }

        /// <summary>
        /// MCG version of the open-or-close logic above.
        /// </summary>
        private void FileOpenMcgMasterCatalogues()
        {
            if (!(ClassConfiguration.bMCG & this.fileEnableCatalogueMCG.Checked))
            {
                this.MasterMcgChartCatalogue.FileClose();
                return;
            }
            this.ShowWait(true, "Loading MCG chart catalogues . . . please wait.", false, false);
            try
            {
                this.MasterMcgChartCatalogue.FileOpen("MCG");
                this.MasterMcgChartCatalogue.Modified = false;
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                ClassErrors.Write("Error0415", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", exception.Message, exception.StackTrace));
            }
        }

        /// <summary>
        /// RNC version of the open-or-close logic above.
        /// </summary>
        private void FileOpenRncMasterCatalogues()
        {
            if (!(ClassConfiguration.bRNC & this.fileEnableCatalogueRNC.Checked))
            {
                this.MasterRncChartCatalogue.FileClose();
                return;
            }
            this.ShowWait(true, "Loading RNC chart catalogues . . . please wait.", false, false);
            try
            {
                this.MasterRncChartCatalogue.FileOpen("RNC");
                this.MasterRncChartCatalogue.Modified = false;
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                ClassErrors.Write("Error0416", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", exception.Message, exception.StackTrace));
            }
        }

        /// <summary>
        /// Checks that the charts folder exists and asks for confirmation. It then collects
        /// catalogue-missing folders into one list from the *_ROOT subfolder of each configured
        /// kind whose toggle is checked. If entries were found, it shows at most the first ten.
        /// </summary>
        private void File_ListAllMissingChartCatalogues(object sender, EventArgs e)
        {
            string str = ClassRegistry.GetMarinePlotterChartsFolder();
            // Without the charts folder there is nothing to scan, so the problem is logged and no
            // dialog is shown.
            if (!Directory.Exists(str))
            {
                ClassErrors.Write("Error0417", "ClassCatalogues", string.Format(".CheckForMissingCatalogues: Could not find the required folder:\r\n{0}", str));
                return;
            }
            if (MessageBox.Show(this, string.Concat("For each 'Enabled catalogue', the MarinePlotter will scan the ENC_ROOT, MCG_ROOT, RNC_ROOT, and IMG_ROOT sub-folders of ", string.Format("your \"{0}\" folder ", ClassRegistry.GetMarinePlotterChartsFolder()), "and will log the chart folders missing the catalogues.\r\n\r\nIf you want charts listed in the Master Chart Catalogues, you need to create the missing chart catalogues.\r\n\r\nTo create the missing catalogues, use the related ENC, MCG, RNC, or IMG \"Catalogue\" forms.\r\n\r\nTo create all catalogues, use the \"Remake all the chart catalogues\" command in the \"Files\" menu.\r\n\r\nDo you want to check for missing catalogues now?"), "List all missing chart catalogues", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }
            this.ShowWait(true, "Checking for missing chart catalogues . . .", false, false);
            // One list collects results from every scanned kind, so the final count covers all of
            // them.
            List<string> strs = new List<string>();
            // Processes pending window messages so the wait display can paint before the scan
            // blocks this thread.
            Application.DoEvents();
            this.UseWaitCursor = true;
            try
            {
                // flag records whether any kind was scanned at all. This is separate from whether
                // anything was found.
                bool flag = false;
                if (ClassConfiguration.bENC && this.fileEnableCatalogueENC.Checked)
                {
                    // The shared list is passed in, and results for this root are added to it.
                    ClassCatalogues.GetListOfMissingCatalogues(string.Concat(str, "\\ENC_ROOT"), strs);
                    flag = true;
                }
                if (ClassConfiguration.bMCG && this.fileEnableCatalogueMCG.Checked)
                {
                    ClassCatalogues.GetListOfMissingCatalogues(string.Concat(str, "\\MCG_ROOT"), strs);
                    flag = true;
                }
                if (ClassConfiguration.bRNC && this.fileEnableCatalogueRNC.Checked)
                {
                    ClassCatalogues.GetListOfMissingCatalogues(string.Concat(str, "\\RNC_ROOT"), strs);
                    flag = true;
                }
                if (ClassConfiguration.bIMG && this.fileEnableCatalogueIMG.Checked)
                {
                    ClassCatalogues.GetListOfMissingCatalogues(string.Concat(str, "\\IMG_ROOT"), strs);
                    flag = true;
                }
                // If no kind was scanned, the user is told to enable one. strs stays empty, so no
                // summary follows.
                if (!flag)
                {
                    MessageBox.Show(this, "Please select the 'Files' menu 'Enable catalogues' options ENC, IMG, MCG, RNC, or All and then try again.", "Could not find any missing catalogues");
                }
                // The wait cursor and wait display are cleared inside the try, so this happens
                // only when the scan finishes without an exception.
                this.UseWaitCursor = false;
                this.ShowWait(false, "", true, true);
            }
            catch (Exception exception1)
            {
                Exception exception = exception1;
                ClassErrors.Write("Error0418", "FormMarinePlotter", string.Format(".File_ListAllMissingChartCatalogues {0}\r\n{1}", exception.Message, exception.StackTrace));
                return;
            }
            // An empty result shows no message.
            if (strs.Count > 0)
            {
                string str1 = "";
                int num = 0;
                // This is the inclusive upper index, capped so the dialog lists at most ten
                // folders. With 25 entries, indices 0 to 9 are shown; with 3 entries, indices 0 to
                // 2.
                int num1 = checked(Math.Min(10, strs.Count) - 1);
                for (int i = num; i <= num1; i = checked(i + 1))
                {
                    str1 = string.Concat(str1, string.Format("{0}\r\n", strs[i]));
                }
                // A single entry gets the singular wording with strs[0]. Two or more entries get
                // the total count plus the listed entries, up to ten.
                string str2 = ((strs.Count != 1 ? !(strs.Count < 10) ? string.Format("There {0} catalogues missing:\r\n\r\n{1}\r\n\r\n", strs.Count, str1) : string.Format("There {0} catalogues missing:\r\n\r\n{1}\r\n\r\n", strs.Count, str1) : string.Format("The catalogue 1 catalogue is missing:\r\n\r\n{0}\r\n\r\n", strs[0])));
                MessageBox.Show(this, string.Concat(str2, "For a complete listing, click the red '[E]' (error-log) button.\r\n\r\nYou can create the missing catalogues with the related 'ENC', 'MCG', 'RNC', or 'IMG' menu 'Catalogues' command.\r\n\r\n"), "The check for missing catalogues completed");
            }
        }

        /// <summary>
        /// Enables "remake all" only when at least two per-kind remake items are enabled. Those
        /// Enabled values were set when the File menu opened. For example, ENC and RNC enabled give
        /// 2, so the item is enabled. Only IMG enabled gives 1, so it stays disabled.
        /// </summary>
        private void File_RemakeChartCataloguesDropDownOpening(object sender, EventArgs e)
        {
            int num = 0;
            if (this.fileRemakeEncMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRemakeMcgMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRemakeRncMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRemakeImgMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            this.fileRemakeAllMasterCatalogues.Enabled = num > 1;
        }

        /// <summary>
        /// After confirmation, it deletes cxml files and then catalogue files in all four *_ROOT
        /// folders. It then remakes only the configured kinds whose toggles are checked, and
        /// finally reports the result. Each step runs only if the previous one returned true and
        /// bTerminate is still false.
        /// </summary>
        private void File_RemakeAllCatalogues(object sender, EventArgs e)
        {
            string str = ClassRegistry.GetMarinePlotterChartsFolder();
            DialogResult dialogResult = dialogResult = MessageBox.Show(this, "The program will delete all existing catalogues in the ENC_ROOT, MCG_ROOT, RNC_ROOT, and IMG ROOT folders in " + string.Format("'{0}'\r\n\r\n", str) + "The program will then remake the 'Enabled' ENC, MCG, RNC, and IMG catalogues.\r\n\r\nDepending upon the number of charts you have, this method might take an hour or more to complete.\r\n\r\nDo you want to remake the chart master catalogues now?", "Verify you want to remake all the chart master catalogues", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (dialogResult == DialogResult.No)
            {
                return;
            }
            else
            {
                // bTerminate is cleared before the run and checked after each step, so a true
                // value set while the run is in progress stops the chain.
                this.bTerminate = false;
                this.UseWaitCursor = true;
                // str1 gathers one summary paragraph per kind that remakes successfully, and the
                // final message shows it.
                string str1 = "";
                this.ShowWait(true, "Deleting the ENC_ROOT obsolete cxml-files . . .", false, true);
                // The nested ifs chain eight deletion steps: cxml files in ENC, MCG, RNC and IMG,
                // then catalogues in the same order. The first false result or termination skips
                // every later step and goes straight to cleanup.
                if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(str, "\\ENC_ROOT")) && !this.bTerminate)
                {
                    this.ShowWait(true, "Deleting the MCG_ROOT obsolete cxml-files . . .", false, true);
                    if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(str, "\\MCG_ROOT")) && !this.bTerminate)
                    {
                        this.ShowWait(true, "Deleting the RNC_ROOT obsolete cxml-files . . .", false, true);
                        if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(str, "\\RNC_ROOT")) && !this.bTerminate)
                        {
                            this.ShowWait(true, "Deleting the IMG_ROOT obsolete cxml-files . . .", false, true);
                            if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(str, "\\IMG_ROOT")) && !this.bTerminate)
                            {
                                // The catalogue files are deleted only after all four roots have
                                // had their cxml files removed.
                                this.ShowWait(true, "Deleting the ENC_ROOT folder catalogues . . .", false, true);
                                if (ClassCatalogues.DeleteAllCatalogues(string.Concat(str, "\\ENC_ROOT")) && !this.bTerminate)
                                {
                                    this.ShowWait(true, "Deleting the MCG_ROOT folder catalogues . . .", false, true);
                                    if (ClassCatalogues.DeleteAllCatalogues(string.Concat(str, "\\MCG_ROOT")) && !this.bTerminate)
                                    {
                                        this.ShowWait(true, "Deleting the RNC_ROOT folder catalogues . . .", false, true);
                                        if (ClassCatalogues.DeleteAllCatalogues(string.Concat(str, "\\RNC_ROOT")) && !this.bTerminate)
                                        {
                                            this.ShowWait(true, "Deleting the IMG_ROOT folder catalogues . . .", false, true);
                                            // The deletion steps cover all four roots whatever the
                                            // toggles say, but the remake steps below are gated by
                                            // configuration and toggle.
                                            if (ClassCatalogues.DeleteAllCatalogues(string.Concat(str, "\\IMG_ROOT")) && !this.bTerminate)
                                            {
                                                // flag starts true so that the first enabled kind
                                                // runs. If ENC is skipped, flag stays true and RNC
                                                // can still run.
                                                bool flag = true;
                                                if (ClassConfiguration.bENC && this.fileEnableCatalogueENC.Checked)
                                                {
                                                    this.ShowWait(true, "Remaking the ENC_ROOT catalogues . . .", false, true);
                                                    // flag takes the remake result, so a failed ENC
                                                    // remake skips RNC, IMG and MCG.
                                                    flag = this.MasterEncChartCatalogue.RemakeChartCatalogues(string.Concat(str, "\\ENC_ROOT"));
                                                    if (flag)
                                                    {
                                                        str1 = str1 + this.GetRemakeSummary(string.Concat(str, "\\ENC_ROOT"));
                                                        // After a successful remake, flag turns false only
                                                        // if a stop was requested during it.
                                                        flag = !this.bTerminate;
                                                    }
                                                }
                                                // The remake order is ENC, RNC, IMG and MCG, which
                                                // differs from the deletion order.
                                                if (flag && ClassConfiguration.bRNC && this.fileEnableCatalogueRNC.Checked)
                                                {
                                                    this.ShowWait(true, "Remaking the RNC_ROOT catalogues . . .", false, true);
                                                    flag = this.MasterRncChartCatalogue.RemakeChartCatalogues(string.Concat(str, "\\RNC_ROOT"));
                                                    if (flag)
                                                    {
                                                        str1 = str1 + this.GetRemakeSummary(string.Concat(str, "\\RNC_ROOT"));
                                                        flag = !this.bTerminate;
                                                    }
                                                }
                                                if (flag && ClassConfiguration.bIMG && this.fileEnableCatalogueIMG.Checked)
                                                {
                                                    this.ShowWait(true, "Remaking the IMG_ROOT catalogues . . .", false, true);
                                                    flag = this.MasterImgChartCatalogue.RemakeChartCatalogues(string.Concat(str, "\\IMG_ROOT"));
                                                    if (flag)
                                                    {
                                                        str1 = str1 + this.GetRemakeSummary(string.Concat(str, "\\IMG_ROOT"));
                                                        flag = !this.bTerminate;
                                                    }
                                                }
                                                if (flag && ClassConfiguration.bMCG && this.fileEnableCatalogueMCG.Checked)
                                                {
                                                    this.ShowWait(true, "Remaking the MCG_ROOT catalogues . . .", false, true);
                                                    // MCG comes last, so its result only decides whether
                                                    // its summary is added; no later step depends on it.
                                                    if (this.MasterMcgChartCatalogue.RemakeChartCatalogues(string.Concat(str, "\\MCG_ROOT")))
                                                    {
                                                        str1 = str1 + this.GetRemakeSummary(string.Concat(str, "\\MCG_ROOT"));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Cleanup runs whenever the method gets past the confirmation, whether the chain
                // finished or stopped at any step.
                this.UseWaitCursor = false;
                this.ShowWait(false, "", true, true);
                this.Activate();
                // No result message is shown once the form has been disposed.
                if (!this.disposed)
                {
                    // The text depends on bTerminate alone. str1 lists only the kinds that remade
                    // successfully before the chain ended.
                    if (!this.bTerminate)
                    {
                        MessageBox.Show(this, "The remake completed.\r\n\r\n" + str1, "Finished remaking all chart master catalogues");
                    }
                    else
                    {
                        MessageBox.Show(this, "The remake terminated before completion.\r\n\r\n" + str1, "Finished remaking all chart master catalogues");
                    }
                }
            }
        }

        /// <summary>
        /// Remakes the ENC catalogues only. ShouldRemake decides whether to go ahead. The steps are
        /// the same as in the all-kinds remake: delete cxml files, delete catalogues, remake, each
        /// gated on success and on bTerminate. Configuration and toggle are not checked here; the
        /// menu item is enabled only when the ENC toggle is checked.
        /// </summary>
        private void File_RemakeEncCatalogues(object sender, EventArgs e)
        {
            string file = ClassRegistry.GetMarinePlotterChartsFolder();
            if (!this.ShouldRemake("ENC", file))
            {
                return;
            }
            this.bTerminate = false;
            string str = "";
            this.UseWaitCursor = true;
            this.ShowWait(true, "Deleting the ENC_ROOT obsolete cxml-files . . .", false, true);
            if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(file, "\\ENC_ROOT")) && !this.bTerminate)
            {
                this.ShowWait(true, "Deleting the ENC_ROOT folder catalogues . . .", false, true);
                if (ClassCatalogues.DeleteAllCatalogues(string.Concat(file, "\\ENC_ROOT")) && !this.bTerminate)
                {
                    this.ShowWait(true, "Remaking the ENC_ROOT catalogues . . .", false, true);
                    // The summary is built only after a successful remake, so a failed or skipped
                    // step leaves str empty in the final message.
                    if (this.MasterEncChartCatalogue.RemakeChartCatalogues(string.Concat(file, "\\ENC_ROOT")))
                    {
                        str = this.GetRemakeSummary(string.Concat(file, "\\ENC_ROOT"));
                    }
                }
            }
            this.UseWaitCursor = false;
            this.ShowWait(false, "", true, true);
            this.Activate();
            // The same cleanup and completed-or-terminated report as the all-kinds remake, limited
            // to ENC.
            if (!this.disposed)
            {
                if (!this.bTerminate)
                {
                    MessageBox.Show(this, "The remake completed.\r\n\r\n" + str, "Finished remaking ENC chart master catalogue");
                }
                else
                {
                    MessageBox.Show(this, "The ENC remake terminated before completion.\r\n\r\n" + str, "Finished remaking the ENC chart master catalogue");
                }
            }
        }

        /// <summary>
        /// MCG version of the single-kind remake, with the same steps and report.
        /// </summary>
        private void File_RemakeMcgCatalogues(object sender, EventArgs e)
        {
            string file = ClassRegistry.GetMarinePlotterChartsFolder();
            if (!this.ShouldRemake("MCG", file))
            {
                return;
            }
            this.bTerminate = false;
            string str = "";
            this.UseWaitCursor = true;
            this.ShowWait(true, "Deleting the MCG_ROOT obsolete cxml-files . . .", false, true);
            if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(file, "\\MCG_ROOT")) && !this.bTerminate)
            {
                this.ShowWait(true, "Deleting the MCG_ROOT folder catalogues . . .", false, true);
                if (ClassCatalogues.DeleteAllCatalogues(string.Concat(file, "\\MCG_ROOT")) && !this.bTerminate)
                {
                    this.ShowWait(true, "Remaking the MCG_ROOT catalogues . . .", false, true);
                    if (this.MasterMcgChartCatalogue.RemakeChartCatalogues(string.Concat(file, "\\MCG_ROOT")))
                    {
                        str = this.GetRemakeSummary(string.Concat(file, "\\MCG_ROOT"));
                    }
                }
            }
            this.UseWaitCursor = false;
            this.ShowWait(false, "", true, true);
            this.Activate();
            if (!this.disposed)
            {
                if (!this.bTerminate)
                {
                    MessageBox.Show(this, "The remake completed.\r\n\r\n" + str, "Finished remaking MCG chart master catalogue");
                }
                else
                {
                    MessageBox.Show(this, "The MCG remake terminated before completion.\r\n\r\n" + str, "Terminated remaking the MCG chart master catalogue");
                }
            }
        }

        /// <summary>
        /// RNC version of the single-kind remake, with the same steps and report.
        /// </summary>
        private void File_RemakeRncCatalogues(object sender, EventArgs e)
        {
            string file = ClassRegistry.GetMarinePlotterChartsFolder();
            if (!this.ShouldRemake("RNC", file))
            {
                return;
            }
            this.bTerminate = false;
            string str = "";
            this.UseWaitCursor = true;
            this.ShowWait(true, "Deleting the RNC_ROOT obsolete cxml-files . . .", false, true);
            if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(file, "\\RNC_ROOT")) && !this.bTerminate)
            {
                this.ShowWait(true, "Deleting the RNC_ROOT folder catalogues . . .", false, true);
                if (ClassCatalogues.DeleteAllCatalogues(string.Concat(file, "\\RNC_ROOT")) && !this.bTerminate)
                {
                    this.ShowWait(true, "Remaking the RNC_ROOT catalogues . . .", false, true);
                    if (this.MasterRncChartCatalogue.RemakeChartCatalogues(string.Concat(file, "\\RNC_ROOT")))
                    {
                        str = this.GetRemakeSummary(string.Concat(file, "\\RNC_ROOT"));
                    }
                }
            }
            this.UseWaitCursor = false;
            this.ShowWait(false, "", true, true);
            this.Activate();
            if (!this.disposed)
            {
                if (!this.bTerminate)
                {
                    MessageBox.Show(this, "The RNC remake completed.\r\n\r\n" + str, "Finished remaking RNC chart master catalogue");
                }
                else
                {
                    MessageBox.Show(this, "The RNC remake terminated before completion.\r\n\r\n" + str, "Finished remaking the RNC chart master catalogue");
                }
            }
        }

        /// <summary>
        /// IMG version of the single-kind remake, with the same steps and report.
        /// </summary>
        private void File_RemakeImgCatalogues(object sender, EventArgs e)
        {
            string file = ClassRegistry.GetMarinePlotterChartsFolder();
            if (!this.ShouldRemake("IMG", file))
            {
                return;
            }
            this.bTerminate = false;
            string str = "";
            this.UseWaitCursor = true;
            this.ShowWait(true, "Deleting the IMG_ROOT obsolete cxml-files . . .", false, true);
            if (ClassCatalogues.DeleteAllCxmlFiles(string.Concat(file, "\\IMG_ROOT")) && !this.bTerminate)
            {
                this.ShowWait(true, "Deleting the IMG_ROOT folder catalogues . . .", false, true);
                if (ClassCatalogues.DeleteAllCatalogues(string.Concat(file, "\\IMG_ROOT")) && !this.bTerminate)
                {
                    this.ShowWait(true, "Remaking the IMG_ROOT catalogues . . .", false, true);
                    if (this.MasterImgChartCatalogue.RemakeChartCatalogues(string.Concat(file, "\\IMG_ROOT")))
                    {
                        str = this.GetRemakeSummary(string.Concat(file, "\\IMG_ROOT"));
                    }
                }
            }
            this.UseWaitCursor = false;
            this.ShowWait(false, "", true, true);
            this.Activate();
            if (!this.disposed)
            {
                if (!this.bTerminate)
                {
                    MessageBox.Show(this, "The IMG remake completed.\r\n\r\n" + str, "Finished remaking IMG chart master catalogue");
                }
                else
                {
                    MessageBox.Show(this, "The IMG remake terminated before completion.\r\n\r\n" + str, "Finished remaking the IMG chart master catalogue");
                }
            }
        }

        /// <summary>
        /// Counts every *.catalogue file under folder, including subfolders, after a remake. The
        /// count reflects what is on disk, not what the remake call reported. Directory.GetFiles
        /// throws if the folder does not exist.
        /// </summary>
        private string GetRemakeSummary(string folder)
        {
            string[] strArray = Directory.GetFiles(folder, "*.catalogue", SearchOption.AllDirectories);
            // Exactly one file gets singular wording. Any other count, including 0, uses the count
            // form; for example, 12 files give "'12' catalogues".
            if (strArray.Length != 1)
            {
                return string.Format("Remaded '{0}' catalogues in:\r\n{1}\r\n\r\n", strArray.Length, folder);
            }
            return string.Format("Remaded '1' catalogue in:\r\n{0}\r\n\r\n", folder);
        }

        /// <summary>
        /// Counterpart of the remake submenu handler for the rebuild items. "Rebuild all" is
        /// enabled only when at least two per-kind rebuild items are enabled; for example, ENC, MCG
        /// and IMG give 3, so it is enabled.
        /// </summary>
        private void File_RebuildChartCataloguesDrwopDownOpening(object sender, EventArgs e)
        {
            int num = 0;
            if (this.fileRebuildEncMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRebuildMcgMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRebuildRncMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            if (this.fileRebuildImgMasterCatalogue.Enabled)
            {
                num = checked(num + 1);
            }
            this.fileRebuildAllMasterCatalogues.Enabled = num > 1;
        }
    }
}
