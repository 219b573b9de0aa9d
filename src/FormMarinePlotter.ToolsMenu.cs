/*
 * Tools-menu and plot context-menu handlers for the main plotter form. A damaged plot image is
 * probed by ImageError; on failure FixImageError calls RecoverFromRedX, which swaps in a new
 * PictureBox at the same z-order, rewires its handlers and asks for a redraw. The settings backup
 * and restore handlers record a file name, set the bBackupSettings and bRestartProgram flags, and
 * close the form. XYZ soundings are read from a "lon lat depth" text file into
 * ClassSoundings.XyzSoundings, or copied to trimmed files, keeping only depths from -120 to 0. The
 * rest start or clear a GPS simulation from a right-clicked position and switch the plot between
 * North-Up and Course-Up.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Xml.Serialization;
using MarinePlotter;
using MarinePlotter.Properties;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;



namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
        // The error: It throws a System.ArgumentException when accessing image.PhysicalDimension
        private void RecoverFromRedX()
        {
            // Any failure while rebuilding the control is treated as fatal: it is logged, shown to
            // the user, and the application exits.
            try
            {
                // The child index is read before removal so the replacement goes back into the
                // same z-order slot; with DockStyle.Fill, WinForms lays out docked controls by
                // z-order, so a different slot would change how the plot shares space with its
                // siblings.
                int icontrol = toolStripContainer.ContentPanel.Controls.GetChildIndex(plot);
                // A failed Remove is only written to the console; recovery still goes on to
                // replace the control.
                try { toolStripContainer.ContentPanel.Controls.Remove(plot); }
                catch (Exception e) { Console.WriteLine($"RecoverFromRedX at toolStripContainer.ContentPanel.Controls.Remove(plot);  {e.Message}"); }
                if (plot != null)
                {
                    // The image is disposed before its control, and GC.Collect forces a collection
                    // after each, so the damaged bitmap's resources are released before a new
                    // control is built.
                    if (plot.Image != null) { plot.Image.Dispose(); GC.Collect(); }
                    plot.Dispose(); GC.Collect();
                }

                // Event subscriptions belonged to the disposed instance, so every handler is
                // attached again below. A handler added to plot anywhere else must also be added
                // here, or it is lost after a recovery.
                plot = new PictureBox();
                toolStripContainer.ContentPanel.Controls.Add(plot);
                // SetChildIndex must follow Add, because the index is only meaningful once the
                // control is in the collection.
                toolStripContainer.ContentPanel.Controls.SetChildIndex(plot, icontrol);
                // plot
                plot.BackColor = Color.Gray;
                plot.ContextMenuStrip = contextMenuStrip;
                plot.Cursor = Cursors.Hand;
                plot.Dock = DockStyle.Fill;
                plot.Location = new Point(0, 0);
                plot.Name = "plot";
                // The initial size comes from W and H, but DockStyle.Fill resizes the control to
                // the content panel during layout.
                plot.Size = new Size(W, H);
                plot.TabIndex = 3;
                plot.TabStop = false;
                plot.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(Plot_LoadCompleted);
                plot.Paint += new PaintEventHandler(Plot_Paint);
                plot.DoubleClick += new EventHandler(Plot_DoubleClick);
                plot.MouseDown += new MouseEventHandler(Plot_MouseDown);
                plot.MouseEnter += new EventHandler(Plot_MouseEnter);
                plot.MouseLeave += new EventHandler(Plot_MouseLeave);
                plot.MouseMove += new MouseEventHandler(Plot_MouseMove);
                plot.MouseUp += new MouseEventHandler(Plot_MouseUp);
                plot.MouseWheel += new MouseEventHandler(Plot_MouseWheel);
                plot.Validating += new System.ComponentModel.CancelEventHandler(Plot_Validating);
                plot.Validated += new EventHandler(Plot_Validated);
                // The new control starts empty, so a full redraw is requested to repaint the chart
                // into it.
                SetPaintMode(PaintMode.StartRedraw);
            }

            catch (Exception ex)
            {
                ClassErrors.Write("Error0385", $"FormMarinePlotter", $".Application Exit ... Could not recover from the Big Red-X error: {ex.Message}");
                MessageBox.Show(this, $"The application needs to exit.\r\n\r\n{ex.Message}", "Could not recover from Big Red-X error.");
                Application.Exit();
            }
        }

        /// <summary>
        /// Returns false on every path. A damaged image is not reported to the caller; it is
        /// handled inside by calling FixImageError.
        /// </summary>
        private bool ImageError()
        {
            if (plot.Image != null)
            {
                try
                {
                    // Reading PhysicalDimension is only a probe; the value is discarded, and the
                    // exception is what marks the image as damaged.
                    SizeF s = plot.Image.PhysicalDimension;
                }
                catch (ArgumentException)
                {
                    FixImageError();
                }
                catch (Exception)
                {
                    // Any other exception from the probe is handled the same way as
                    // ArgumentException.
                    FixImageError();
                }
            }
            return false;
        }

        private void FixImageError()
        {
            // Chart testing is stopped before the modal message and the rebuild, so it is not
            // running while the plot control is replaced.
            TestAllChartsStop();
            MessageBox.Show(this, "The program will attempt to recover from the Big Red-X error.", "An un-expected plot error occurred.");
            ClassErrors.Write("Error0386", "FormMarinePlotter", $".ImageError ... RecoverFromRedX attempted.");
            try { RecoverFromRedX(); }
            catch (Exception e) { ClassErrors.Write("Error0387", "FormMarinePlotter", $".ImageError ... RecoverFromRedX: {e.Message}"); return; }
            // Reached only when RecoverFromRedX returns normally; it asks for the chart to be
            // drawn into the new control.
            ShouldRedraw();
        }

        private void Tools_CM93toMCG(object sender, System.EventArgs e)
        {
            // Activate, then Show, then restore from minimized: the tool window comes forward
            // whether it was hidden, behind or minimized.
            ClassForms.formCM93toMCG.Activate();
            ClassForms.formCM93toMCG.Show();
            if (ClassForms.formCM93toMCG.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formCM93toMCG.WindowState = FormWindowState.Normal;
            }
        }

        private void Tools_McgValidate(object sender, System.EventArgs e)
        {
            // Same show-and-restore sequence as the CM93 tool, applied to the validation form.
            ClassForms.formMcgValidate.Activate();
            ClassForms.formMcgValidate.Show();
            if (ClassForms.formMcgValidate.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formMcgValidate.WindowState = FormWindowState.Normal;
            }
        }

        private void Tools_SettingsBackup(object sender, System.EventArgs e)
        {
            try
            {
                // Both flags are cleared first, so a Cancel return below leaves neither a pending
                // backup nor a restart.
                bBackupSettings = false;
                bRestartProgram = false;
                // When a backup already exists, Yes picks a new name through the save dialog, No
                // keeps the current name, and Cancel returns before anything is set.
                if (ClassForms.BackupExists())
                {
                    DialogResult answer = MessageBox.Show(this,
                        $"Current settings:\r\n{ClassForms.GetConfigurationFile()}\r\n\r\n" +
                        $"Backup settings:\r\n{ClassRegistry.GetSettingsBackupFileName()}\r\n\r\n" +
                        "To create a new backup, the program will save the current settings.\r\n\r\n Cancel - to do nothing (backup not created.)\r\n Yes - to save to a new file name.\r\n No - to save to the current file.\r\n",
                        "A configuration file backup copy already exists",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (answer == DialogResult.Cancel) { return; }
                    else if (answer == DialogResult.Yes)
                    {
                        // The initial folder is set only when the dialog has none yet.
                        if (string.IsNullOrWhiteSpace(saveSettingsBackupFileDialog.InitialDirectory)) { saveSettingsBackupFileDialog.InitialDirectory = ClassRegistry.GetSettingsBackupFolder(); }
                        // A cancelled save dialog leaves the stored name unchanged, and the flow
                        // still continues to the restart prompt below.
                        if (saveSettingsBackupFileDialog.ShowDialog(this) == DialogResult.OK)
                        {
                            // In this branch the full path returned by the dialog is what gets
                            // stored.
                            ClassRegistry.SetSettingsBackupFileName(saveSettingsBackupFileDialog.FileName);
                        }
                    }
                }
                else
                {
                    // No backup exists yet. Yes must end with a file directly inside the settings
                    // backup folder; No keeps the current name.
                    DialogResult answer = MessageBox.Show(this,
                    "To create a new backup, the program will save the current settings.\r\n\r\n Cancel - to do nothing (backup is not created.)\r\n Yes - to save to a new file name.\r\n No - to save to the current file.\r\n",
                    "Make a program configuration settings backup file",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                    if (answer == DialogResult.Cancel) { return; }
                    else if (answer == DialogResult.Yes)
                    {
                        if (string.IsNullOrWhiteSpace(saveSettingsBackupFileDialog.InitialDirectory)) { saveSettingsBackupFileDialog.InitialDirectory = ClassRegistry.GetSettingsBackupFolder(); }
                        string fileName;
                        // The loop repeats until a file in the backup folder is chosen; cancelling
                        // the dialog leaves the method with no flags set.
                        while (true)
                        {
                            // The initial folder is forced back to the backup folder on every
                            // pass, so each retry opens there.
                            if (saveSettingsBackupFileDialog.InitialDirectory != ClassRegistry.GetSettingsBackupFolder()) { saveSettingsBackupFileDialog.InitialDirectory = ClassRegistry.GetSettingsBackupFolder(); }
                            if (saveSettingsBackupFileDialog.ShowDialog(this) != DialogResult.OK) { return; }
                            fileName = saveSettingsBackupFileDialog.FileName;
                            // The split is on the last separator. On Windows both characters in
                            // the array are the backslash.
                            int i = fileName.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                            // A name with no folder is taken as it is.
                            if (i > -1)
                            {
                                var folderName = fileName.Substring(0, i);
                                fileName = fileName.Substring(i + 1);
                                // Example: "...\Settings backup\my.xml" gives folderName equal to
                                // the backup folder, so the loop ends with fileName "my.xml". A
                                // path in a sub-folder shows the message and loops back to the
                                // dialog.
                                if (folderName == ClassRegistry.GetSettingsBackupFolder()) { break; }
                                MessageBox.Show(this, $"You need to save the backup settings file in the\r\nprogram \"Settings backup\" folder with no\r\nsub-folder in the file path.\r\n\r\nDo you want to specify the file name again.", "Invalid MarinePlotter settings backup folder");
                            }
                            else { break; }
                        }
                        // Only the bare file name is stored in this branch, never the folder.
                        ClassRegistry.SetSettingsBackupFileName(fileName);
                    }
                }
                bBackupSettings = true;
                DialogResult restart = MessageBox.Show(this,
                    $"The program is ready to create the settings backup.\r\n\r\n- Cancel, create backup when I close the program.\r\n- Yes, create backup, close and restart the program.\r\n- No, create backup and close the program.",
                    "Program setting backup",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (restart == DialogResult.Cancel) { return; }
                // Yes also requests a restart; both Yes and No fall through to Close below.
                if (restart == DialogResult.Yes) { bRestartProgram = true; }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and execution still reaches Close, so an error here also
                // closes the form.
                ClassErrors.Write("Error0388", "FormMarinePlotter.Tools_SettingsBackup", ex.Message);
            }
            Close();
        }

        /// <summary>
        /// Restore the program settings registry file: 'MarinePlotter xml'
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_SettingsRestore(object sender, System.EventArgs e)
        {
            RestoreBackupSettings();
        }

        /// <summary>
        /// Picks a backup file, stores its name, restores it, and on success sets the close,
        /// restart and backup flags before closing the form. Every failure path returns without
        /// closing.
        /// </summary>
        private void RestoreBackupSettings()
        {
            try
            {
                if (string.IsNullOrWhiteSpace(openSettingsBackupFileDialog.InitialDirectory)) { openSettingsBackupFileDialog.InitialDirectory = ClassRegistry.GetSettingsBackupFolder(); }
                // The braces that follow are a plain block; they run only when the dialog returned
                // OK.
                if (openSettingsBackupFileDialog.ShowDialog(this) != DialogResult.OK) { return; }
                {
                    var fileName = openSettingsBackupFileDialog.FileName;
                    // Only the part after the last backslash is kept. A name with no backslash is
                    // not stored, and the previously stored name stays in effect.
                    int i = fileName.LastIndexOf("\\");
                    if (i > -1)
                    {
                        fileName = fileName.Substring(i + 1);
                        ClassRegistry.SetSettingsBackupFileName(fileName);
                    }
                    // The full path is read back after the name is stored, so the messages below
                    // show the file that will be checked.
                    string settingsFile = ClassRegistry.GetSettingsBackupPathName();
                    // If BackupExists reports no backup, a warning is shown and the method returns
                    // without closing. DefaultDesktopOnly shows the box with no owner window.
                    if (!ClassForms.BackupExists())
                    {
                        MessageBox.Show(
                            $"Could not find the your backup settings file:\r\n{settingsFile}",
                            "Could not restore the your settings configuration file.",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        return;
                    }
                    // A false result and an exception both warn and return, so the form stays open
                    // and none of the flags are set.
                    try { if (ClassForms.RestoreSettings() == false) { MessageBox.Show($"This backup settings is incompatible, bad, or missing.\r\n\r\n{settingsFile}", "Could not restore the your settings configuration file.", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly); return; } }
                    catch (Exception e) { MessageBox.Show($"{settingsFile}\r\n\r\n{e.Message}", "Could not restore your backup settings file", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly); return; }
                    // Success marks the form as closed and sets the restart and backup flags
                    // before Close runs below.
                    MarinePlotterClosed = true;
                    bRestartProgram = true;
                    bBackupSettings = true;
                }
            }
            catch (Exception e)
            {
                // Any other error is logged and still falls through to Close.
                ClassErrors.Write("Error0389", "FormMarinePlotter.RestoreBackupSettings", e.Message);
            }
            Close();
        }
        /// <summary>
        /// display the xyz-sounding commands along with the XyzSoundingsFile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void Tools_XyzSoundingsDropDownOpening(object sender, EventArgs e)
        {
            // Menu state is recalculated each time the drop-down opens. Clear needs at least one
            // loaded sounding, and Refresh needs a current file name.
            toolsXyzSoundingsClear.Enabled = (ClassSoundings.XyzSoundings.Count > 0);
            toolsXyzSoundingsAutoOpen.Checked = formSettings.BLoadXyzSoundings;
            toolsXyzSoundingsRefresh.Enabled = (!string.IsNullOrWhiteSpace(xyzSoundingsFile));
        }

        private void Tools_TestAllCharts(object sender, EventArgs e)
        {
            ClassForms.formTestAllCharts.Show();
            ClassForms.formTestAllCharts.Activate();
            if (ClassForms.formTestAllCharts.WindowState == FormWindowState.Minimized)
                ClassForms.formTestAllCharts.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Auto open the xyz sounding
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingAutoOpen(object sender, EventArgs e)
        {
            // Toggles the auto-open setting and mirrors it in the menu check mark.
            formSettings.BLoadXyzSoundings = !formSettings.BLoadXyzSoundings;
            toolsXyzSoundingsAutoOpen.Checked = formSettings.BLoadXyzSoundings;
            // Turning the setting on with an existing stored file runs the open dialog. If no file
            // name results, the setting is switched off again.
            if (formSettings.BLoadXyzSoundings && System.IO.File.Exists(formSettings.XyzSoundingsFile)) { Tools_XyzSoundingsOpen(sender, e); if (string.IsNullOrWhiteSpace(xyzSoundingsFile)) { toolsXyzSoundingsAutoOpen.Checked = false; formSettings.BLoadXyzSoundings = false; } }
        }

        /// <summary>
        /// Open a new xyz sounding file and process it
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingsOpen(object sender, EventArgs e)
        {
            // A new dialog starts with empty InitialDirectory and FileName, so the defaults below
            // are applied on every call.
            OpenFileDialog dlg = new OpenFileDialog();
            if (string.IsNullOrWhiteSpace(dlg.InitialDirectory))
            {
                if (string.IsNullOrWhiteSpace(formSettings.XyzSoundingsFolder))
                {
                    // With no saved folder, the default is the "XYZ Soundings" sub-folder of the
                    // charts folder.
                    dlg.InitialDirectory = ClassRegistry.GetMarinePlotterChartsFolder() + "\\XYZ Soundings";
                }
                else { dlg.InitialDirectory = formSettings.XyzSoundingsFolder; }
            }
            if (string.IsNullOrWhiteSpace(dlg.FileName))
            {
                dlg.FileName = formSettings.XyzSoundingsFile;
            }
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                xyzSoundingsFile = dlg.FileName;
                formSettings.XyzSoundingsFile = xyzSoundingsFile;
                // This stores the folder the dialog was opened in, as set above, not a folder
                // taken from the chosen FileName.
                formSettings.XyzSoundingsFolder = dlg.InitialDirectory;
                // Refresh does the reading and parsing of the chosen file.
                Tools_XyzSoundingsRefresh(sender, e);
            }
            else
            {
                // Cancelling turns auto-open off and clears the current file, which also disables
                // the Refresh menu item.
                toolsXyzSoundingsAutoOpen.Checked = false;
                formSettings.BLoadXyzSoundings = false;
                xyzSoundingsFile = "";
            }
        }

        /// <summary>
        /// Opens the soundings in the XyzSoundingsFile
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingsRefresh(object sender, EventArgs e)
        {
            // The three guards (drawing enabled, scale at least 11, file exists) all return before
            // the list is cleared, so soundings already loaded are kept.
            if (!ClassDisplay.bDrawSoundings)
            {
                MessageBox.Show(this,
                    $"XYZ Soundings is enabled.\r\n\r\n" +
                    $"To draw depth soundings, enable the soundings option in the Chart Display Filter form.\r\n\r\n"+
                    $"To open the filter form, click the button under the MarinePlotter's File menu. The button might be labeled \"Standard Display\" or \"Mariner's Display\".",
                    "Could not draw the XYZ depth soundings");
                return;
            }
            if (MP.GetScale() < 11.0f)
            {
                MessageBox.Show(this,
                    $"XYZ Soundings is enabled.\r\n\r\n" +
                    $"To minimize plot clutter, the program will draw xyz-soundings only for zoom-levels 11 or greater.",
                    "Could not draw the soundings for current plot level");
                return;
            }
            if (!System.IO.File.Exists(xyzSoundingsFile)) { MessageBox.Show(this, "File not found.\r\n\r\n" + xyzSoundingsFile, "Could not open the xyz-file"); return; }
            DoPendingEvents();

            // The values start as NaN and 9999. Every line that reaches Add has parsed all three,
            // and 9999 is outside the accepted depth range.
            double lat = double.NaN, lon = double.NaN;
            string text; int i; string field;
            float depth = 9999.0f;

            // The list is emptied before reading. After a cancel, a No answer or an error, it
            // holds only the soundings read up to that point.
            ClassSoundings.XyzSoundings.Clear();
            FileInfo fileInfo = new FileInfo(xyzSoundingsFile);
            string fileName = xyzSoundingsFile;
            if ((i = fileName.LastIndexOf('\\')) > -1) { fileName = fileName.Substring(i + 1); }
            progressBar.Value = 0;
            // The bar's maximum is estimated as file bytes / 4 + 1, because each line adds its
            // trimmed length / 4. Example: a 4000-byte file gives a maximum of 1001, and a
            // 40-character line adds 10.
            progressBar.Maximum = 1 + (int)(fileInfo.Length / 4);
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Show();

            ShowWait(true, $"Processing xyz-file {fileName}", true, true);
            DateTime processStart = DateTime.UtcNow;
            // Clears the terminate request so an earlier cancel does not stop this run; bTerminate
            // is checked in the loop condition.
            ShouldTerminate(false);
            ClearETR();
            try
            {
                using (StreamReader sr = System.IO.File.OpenText(xyzSoundingsFile))
                {
                    while ((text = sr.ReadLine() ) != null && !bTerminate)
                    {
                        DoPendingEvents();
                        
                        text = text.Trim();
                        int iProgress = text.Length / 4;
                        // Blank or very short lines still advance the bar by 1.
                        if (iProgress == 0) { iProgress = 1; }
                        if (progressBar.Value + iProgress < progressBar.Maximum)
                        {
                            progressBar.Value += iProgress;
                        }
                        else
                        {
                            // When the next step would reach the maximum, the maximum grows first,
                            // so Value never goes past it. Example: Maximum 1001, Value 995, step
                            // 10 gives Maximum 2007 and Value 1005.
                            progressBar.Maximum += progressBar.Value + iProgress + 1;
                            progressBar.Value += iProgress;
                        }
                        // The time estimate refreshes only when Value lands exactly on a multiple
                        // of 20000. Steps vary in size, so some intervals can pass with no update.
                        if (0 == progressBar.Value % 20000)
                        {
                            TimeSpan ts = DateTime.UtcNow - processStart;
                            string ETR = GetETR(ts.TotalSeconds, 20000, progressBar.Maximum - progressBar.Value);
                            if (ETR == "ETR 0") { ShowWait(true, $"Processing xyz-file ... please wait", true, true); }
                            else { ShowWait(true, $"Processing xyz-file ... {ETR}", true, true); }
                            DoPendingEvents();
                            // The timer restarts after each estimate, so the next one measures
                            // only the following interval.
                            processStart = DateTime.UtcNow;
                        }
                        // Expected line form: "lon lat depth", separated by spaces. Trim after
                        // each Substring absorbs runs of spaces, as in "-70.5  41.2  -12.3". Lines
                        // with fewer than two spaces are skipped without a message.
                        if ((i = text.IndexOf(' ')) >= 0)
                        {
                            field = text.Substring(0, i).Trim();
                            // The invariant culture makes '.' the decimal separator whatever the
                            // user's locale.
                            try { lon = Double.Parse(field, CultureInfo.InvariantCulture); }
                            catch (Exception ex)
                            {
                                if (MessageBox.Show(this,
                                    $"Line:  {text}\r\n\r\n{ex.Message}\r\n\r\nDo you want to continue?",
                                    "Could not parse the input line LON",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { goto exit; }
                                // On Yes the bad line is skipped; a No answer jumps to exit
                                // instead.
                                continue;
                            }
                            text = text.Substring(i + 1).Trim();

                            if ((i = text.IndexOf(' ')) >= 0)
                            {
                                field = text.Substring(0, i).Trim();
                                try { lat = Double.Parse(field, CultureInfo.InvariantCulture); }
                                catch (Exception ex)
                                {
                                    if (MessageBox.Show(this,
                                        $"Line:  {text}\r\n\r\n{ex.Message}\r\n\r\nDo you want to continue?",
                                        "Could not parse the input line LAT",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { goto exit; }
                                    continue;
                                }
                                text = text.Substring(i + 1).Trim();
                                try { depth = float.Parse(text, CultureInfo.InvariantCulture); }
                                catch (Exception ex)
                                {
                                    if (MessageBox.Show(this,
                                        $"Line:  {text}\r\n\r\n{ex.Message}\r\n\r\nDo you want to continue?",
                                        "Could not parse the input line DEPTH",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { goto exit; }
                                    continue;
                                }
                                // Only depths from -120 to 0 inclusive are kept, so positive
                                // values and anything deeper than 120 are dropped. The stored
                                // value is negated, so -12.3 becomes 12.3.
                                if (0.0f < depth || depth < -120.0f) { continue; }

                                ClassSG3D sg3d = new ClassSG3D()
                                {
                                    lat = lat,
                                    lon = lon,
                                    depth = -depth
                                };
                                ClassSoundings.XyzSoundings.Add(sg3d);
                            }
                        }
                    }
                    // If nothing was kept, the user is told and the method leaves through exit.
                    if (ClassSoundings.XyzSoundings.Count == 0)
                    {
                        MessageBox.Show(this,
                            "No soundings found in the plot window.",
                            "Completed processing the xyz-file");
                        goto exit;
                    }
                    // Requests an overlay redraw so the new soundings appear.
                    if (ClassSoundings.XyzSoundings.Count > 0) { ShouldDrawNewOverlay(); }
                    ShowWait(false, "", true, true);
                    // The count message is shown only when auto-open is off.
                    if (!formSettings.BLoadXyzSoundings)
                    {
                        MessageBox.Show(this,
                            $"Soundings drawn {ClassSoundings.XyzSoundings.Count}",
                            "Completed processing the xyz-file");
                    }
                    // Return skips the exit label; the wait display was already hidden above.
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not draw the ClassSoundings.XyzSoundings");
            }
            // Shared end for No answers, an empty result and caught exceptions; it hides the wait
            // display.
            exit:
            ShowWait(false, "", true, true);
        }

        /// <summary>
        /// Clears a previous xyz-file plot
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingsClear(object sender, EventArgs e)
        {
            ClassSoundings.XyzSoundings.Clear();
            // An overlay redraw removes the cleared soundings from the plot.
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Creates trimmed copies of the selected xyz-sounding files with depths from 0 to 120 meters
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingsTrim(object sender, EventArgs e)
        {
            if (MessageBox.Show(this,
                "The program will prompt for the XYZ Soundings folder and the xyz-files you want to process.\r\n\r\n" +
                "The program will create new XYZ Soundings files from the selected input files. The new xyz-soundings file will contain depths from 0-to-120 meters from the mean sea level. The new file names will use the source file names plus a \" 0-120\" suffix.\r\n\r\nDo you want to create the trimmed sounding xyz-files now?",
                "Trim XYZ Soundings", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { return; }
            // The folder and the file list both come from the tile cache form; an empty folder
            // name ends the command quietly.
            var folderName = ClassForms.formNcvTileCache.GetXyzSoundingsFileFolder();
            if (string.IsNullOrWhiteSpace(folderName)) { return; }
            var selectedFiles = ClassForms.formNcvTileCache.GetXyzSoundingsFiles(folderName);
            if (selectedFiles == null || selectedFiles.Length == 0) { MessageBox.Show(this, $"No xys-files found in the folder:\r\n\r\n{folderName}", "Could not trim the XYZ Soundings files"); return; }
            int count = 0;
            ShowWait(true, $"Creating a trimmed xyz-soundings files . . . please wait", true, true);
            // Clears any earlier terminate request; it is checked before each file and after each
            // line.
            ShouldTerminate(false);

            foreach (var xyzFile in selectedFiles)
            {
                DoPendingEvents();
                if (bTerminate) { break; }
                if (System.IO.File.Exists(xyzFile))
                {
                    var newXyzFile = xyzFile;
                    // Files whose name does not contain ".xyz" (a case-sensitive match) are
                    // skipped. Example: "Bay.xyz" becomes "Bay 0-120.xyz".
                    int i = (newXyzFile).LastIndexOf(".xyz");
                    if (i >= 0)
                    {
                        newXyzFile = newXyzFile.Substring(0, i) + " 0-120" + newXyzFile.Substring(i);
                        if (System.IO.File.Exists(newXyzFile))
                        {
                            // No skips this input file. Yes deletes the old output; if that fails,
                            // a message is shown and the StreamWriter below overwrites the file
                            // anyway.
                            switch (MessageBox.Show(this, $"The file already exists:\r\n\r\n{newXyzFile}\r\n\r\nDo you want to replace this file now?", "Could not create the new xyz-sounds file", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                case DialogResult.No: continue;
                                case DialogResult.Cancel: goto exit;
                                default:
                                    try { System.IO.File.Delete(newXyzFile); }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(this, $"{newXyzFile}\r\n\r\n{ex.Message}", "Could not delete the old 0-120 xyz-file");
                                    }
                                    break;
                            }
                        }
                        // The status shows the output name without its extension when a folder and
                        // a '.' can be found, and a plain counter otherwise; count goes up once
                        // per file started.
                        if ((i = newXyzFile.LastIndexOf('\\')) < 0) { ShowWait(true, $"Creating {++count} of {selectedFiles.Length} xyz-soundings files . . . please wait", true, true); }
                        else
                        {
                            var fileName = newXyzFile.Substring(i + 1);
                            if ((i = fileName.LastIndexOf('.')) < 0)
                            {
                                ShowWait(true, $"Creating {++count} of {selectedFiles.Length} xyz-soundings files . . . please wait", true, true);
                            }
                            else
                            {
                                fileName = fileName.Substring(0, i);
                                ShowWait(true, $"Creating {fileName}, {++count} of {selectedFiles.Length} files . . . please wait", true, true);
                            }
                        }
                        // The output is opened before the input. Leaving through goto exit
                        // disposes both streams and leaves a partial output file.
                        using (StreamWriter sw = new StreamWriter(newXyzFile))
                        {
                            FileInfo fileInfo = new FileInfo(xyzFile);
                            // The bar is scaled to the input size in bytes, and position is
                            // estimated as line length plus one per line. When the estimate
                            // reaches the maximum, it wraps back to 0.
                            ProgressBarSetMaximum((int)fileInfo.Length);
                            using (StreamReader sr = System.IO.File.OpenText(xyzFile))
                            {
                                int filePosition = 0;
                                while (!sr.EndOfStream)
                                {
                                    DoPendingEvents();
                                    if (bTerminate) { goto exit; }
                                    var xyz = sr.ReadLine();
                                    filePosition += xyz.Length + 1;
                                    if (filePosition < progressBar.Maximum)
                                    {
                                        ProgressBarSetValue(filePosition);
                                    }
                                    else
                                    {
                                        ProgressBarSetValue(filePosition = 0);
                                    }
                                    if (string.IsNullOrWhiteSpace(xyz)) { continue; }
                                    // The depth is the last space-separated field. Lines with no
                                    // space, or with an unparsable depth, are skipped; parse
                                    // errors are logged and do not stop the run.
                                    if ((i = xyz.LastIndexOf(' ')) < 0) { continue; }
                                    var field = xyz.Substring(i + 1);
                                    float depth;
                                    try { depth = Single.Parse(field, CultureInfo.InvariantCulture); }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Log("Error0390", "FormMarinePlotter", $".Tools_XyzSoundingsTrim ... Invalid depth '{field}' in line '{xyz}'\r\nFile: {xyzFile}\r\n{ex.Message}");
                                        continue;
                                    }
                                    // The same inclusive -120 to 0 range as the reader above. The
                                    // original line is copied unchanged, sign included, and ended
                                    // with CRLF.
                                    if (-120.0f <= depth && depth <= 0.0f)
                                    { 
                                        try { sw.Write(xyz + "\r\n"); }
                                        catch (Exception ex) { ClassErrors.Log("Error0391", "FormMarinePlotter", $".Tools_XyzSoundingsTrim ... write failed line '{xyz}'\r\nFile: {newXyzFile}\r\n{ex.Message}"); }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            exit:
            ShowWait(false, "", true, true);
            // Shown on every path, including a cancel and a Cancel answer.
            MessageBox.Show(this, "Processing ended.", "Trim XYZ Soundings");
        }

        /// <summary>
        /// Displays the xyz-sounding soundings menu help
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tools_XyzSoundingsHelp(object sender, EventArgs e)
        {
            // Opens the Tools menu help topic with this form as owner.
            ClassHelp.ShowHelp(this, "menuTools.htm");
        }

        /// <summary>
        /// Review the error reporting      
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Xtools_ReviseErrorReporting(object sender, EventArgs e)
        {
            // The command only shows this notice; it takes no other action.
            MessageBox.Show(this,
                "This command is reserved for program development and is not available to the general MarinePlotter user.",
                "Revise the error reporting methods");
            return;
        }
        
        /// <summary>
        /// Shows the attribution links form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Link_ShowAttributionLinks(object sender, EventArgs e)
        {
            // Show(this) runs only when the form is hidden, so it is not shown a second time and
            // it is owned by the main form.
            ClassForms.formAttributionLinks.Activate();
            if (!ClassForms.formAttributionLinks.Visible)
            {
                ClassForms.formAttributionLinks.Show(this);
            }
        }

        /// <summary>
        /// Enables the gps simulation clear command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_GpsSimulationDropDownOpening(object sender, EventArgs e)
        {
            // Clear is enabled when a prior waypoint exists or the GPS is not enabled.
            gpsSimulationClear.Enabled = ClassWaypoints.PriorWaypoint != null || !ClassGPS.BEnabled;
        }

        private void Menu_GpsSimulationSetVesselPosition(object sender, EventArgs e)
        {
            // Start point: Use the rite mouse down value to determine the simulation start location to start
            // plotMouseBU holds the mouse position from the right-click that opened the context
            // menu; it is read before closing the port hides the nav bar and widens the plot, so
            // the vessel starts where the user clicked.
            double lat = GetLatFromY(plotMouseBU.Y);
            double lon = GetLonFromX(plotMouseBU.X);
            // With an open GPS port the user must agree to close it. Answering No returns before
            // any track, alarm or position state is changed.
            if (ClassForms.formGPS.PortOpened())
            {
                if (MessageBox.Show(this,
                    $"To run a GPS simulation, you need to close the GPS serial port.\r\n\r\nDo you want to close the GPS serial port now?",
                    "The GPS is connect to an open serial port",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) { return; }
                ClassForms.formGPS.PortClose();
            }
            // Tracks and proximity alarms are cleared and the live GPS disabled before the
            // simulated fix is set, so the simulation starts with no earlier data.
            ClassTrack.Clear(all: true);
            ClearProximityAlarms();
            ClassForms.formGPS.DisableGPS();
            // The distance is reset to double.MaxValue as the starting value for the new run.
            priorDistance = double.MaxValue;
            ClassGPS.latFix = lat;
            ClassGPS.lonFix = lon;
            ClassWaypoint priorWaypoint = ClassWaypoints.PriorWaypoint;
            // With no prior waypoint, a "sim" start waypoint is created. It gets the "waypoint"
            // icon only if that key exists in the symbol dictionary.
            if (priorWaypoint == null)
            {
                ClassWaypoints.PriorWaypoint = priorWaypoint = new ClassWaypoint(lat, lon);
                if (ClassWaypoints.WaypointSymbolDictionary.ContainsKey("waypoint"))
                {
                    priorWaypoint.icon = ClassWaypoints.WaypointSymbolDictionary["waypoint"];
                }
                priorWaypoint.desc = "simulated start point";
                priorWaypoint.name = "sim";
            }
            // An existing prior waypoint is moved to the clicked position instead of being
            // replaced.
            priorWaypoint.lat = lat;
            priorWaypoint.lon = lon;
            ClassForms.formGpsSimulator.Activate();
            ClassForms.formGpsSimulator.Show();

            if (ClassForms.formGpsSimulator.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formGpsSimulator.WindowState = FormWindowState.Normal;
            }
            // DrawVessel is set only when no paint mode is pending, so a pending redraw is not
            // overwritten.
            if (paintMode == PaintMode.None) { SetPaintMode(PaintMode.DrawVessel); }
            // Simulation is switched on last, after the fix, the waypoint and the simulator form
            // are ready.
            ClassGPS.SetSimulating(true);
        }

        /// <summary>
        /// Clears the GPS simulation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Menu_GpsSimulationClear(object sender, EventArgs e)
        {
            // Teardown order: stop simulating, stop the simulator form, drop goto state and both
            // waypoints, notify and recompute course, stop route following if one is running,
            // clear the simulated position, redraw.
            GpsSimulatorStop();
            ClassForms.formGpsSimulator.Stop();
            ClassWaypoints.IsGotoStarted = false;
            ClassWaypoints.PriorWaypoint = null;
            ClassWaypoints.NextWaypoint = null;
            NextWaypointChanged();
            SetCourse();
            if (ClassRoute.IsStarted) { NavBarRouteData(false); timerRouteData.Stop(); StopFollowingRoute(); }
            ClassForms.formGpsSimulator.SimulationPositionClear();
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Stop and process the final GPS simulation position
        /// </summary>
        public void GpsSimulatorStop()
        {
            // Does nothing unless a simulation is running, so a second call has no effect.
            if (ClassGPS.bSimulating)
            {
                ClassGPS.SetSimulating(false);
                DisableFollowingVessel();
                ClearAlarmIndicators();
                ClearProximityAlarms();
                ShouldDrawNewOverlay();
            }
        }
        
        // Mouse Right-Button-Down plot context menu handlers see Plot_MouseDown:
        // Gives the user the option to change the plot orientation same as NCV
        private void Plot_DropDownOpening(object sender, EventArgs e)
        {
            // While following the vessel with progress checked, both orientation items are
            // disabled.
            if (menuDisplayFollowingVesselEnabled.Checked && menuDisplayFollowingVesselProgress.Checked)
            {
                courseUpToolStripMenuItem.Enabled = false;
                headingUpToolStripMenuItem.Enabled = false;
                return;
            }
            // Course-Up is enabled only when ThisIsHost() returns true; Heading-Up is always
            // enabled here.
            courseUpToolStripMenuItem.Enabled = ThisIsHost();
            headingUpToolStripMenuItem.Enabled = true;
        }
        /// <summary>
        /// Undoes Course-Up: hides the heading button and north arrow, re-enables tile downloads,
        /// shows the bars and menu again, and sets orientation 0.
        /// </summary>
        private void Plot_Orientation_North_Up(object sender, System.EventArgs e)
        {
            buttonHeading.Hide();
            northArrowPicture.Hide();
            plotButtonDownloadTilesAutomatically.Enabled = true;
            menuDownloadTiles.Enabled = true;
            tileDownload.Enabled = true;
            plotOrientations.BackColor = System.Drawing.SystemColors.Control;
            plotOrientations.Text = "&North-Up";
            selectedPlotOrientation = 0;
            PlotEnabled(true);
            plotInfoBar.Show();
            plotButtons.Show();
            menuStrip.Show();
            // FormResize runs after the bars and menu are shown again, so the layout accounts for
            // the space they take.
            FormResize();
        }
        private void Plot_Orientation_Course_Up(object sender, System.EventArgs e)
        {
            // CanChangePlotOrientation(1) must allow the change; otherwise nothing is altered.
            if (!CanChangePlotOrientation(1)) { return; }
            buttonHeading.Text = "Course-Up";
            buttonHeading.Show();
            // Course-Up turns off automatic tile download and disables both download commands;
            // North-Up enables them again.
            EnableAutomaticDownload(false);
            menuDownloadTiles.Enabled = false;
            tileDownload.Enabled = false;
            plotOrientations.BackColor = System.Drawing.Color.Yellow;
            plotOrientations.Text = "&Course-Up";
            selectedPlotOrientation = 1;
            plotInfoBar.Hide();
            plotButtons.Hide();
            menuStrip.Hide();
            // The info bar, plot buttons and menu strip are hidden before FormResize, so the
            // layout uses the freed space.
            FormResize();
        }

    }
}
