/*
 * Handles the plotter window's waypoint context-menu commands (starting and stopping a go-to, man
 * overboard, add, move, edit and delete), keeps tool and menu states in step with the tile source
 * and plot scale, and runs the startup checks that find folders and load resources. Each public UI
 * setter tests InvokeRequired and re-enters itself on the UI thread. Some do this with
 * BeginInvoke, which posts the call and returns, and others with Invoke, which waits. The plot
 * scale is shared by MP, the plotScaleComboBox item list and the blockSetPlotLevel flag.
 * CheckTileScale rebuilds the list as whole numbers in tile modes or as tenths otherwise, and
 * SetPlotScale formats its value to match the list before selecting it. Preload runs its startup
 * steps in a fixed order and stops at the first one that fails.
 */
namespace MarinePlotter
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Timers;
    using System.Windows.Forms;
    using Microsoft.AppCenter;
    using Microsoft.AppCenter.Crashes;
    using System.Speech.Synthesis;
    using Microsoft.VisualBasic;
    using Ionic.Zip;

    public partial class FormMarinePlotter : Form
    {
        //	waypoint menu commands
        private void Menu_WaypointGoto(object sender, EventArgs e)
        {
            // Acts as a toggle: with no active leg it starts a go-to toward SelectedWaypoint, and
            // otherwise it ends the current go-to.
            if (ClassWaypoints.NextWaypoint == null)
            {
                if (ClassForms.formAlarmAnchor.IsEnabled())
                {
                    // A go-to and the anchor alarm are kept exclusive; answering No leaves both
                    // the alarm and the waypoint state unchanged.
                    if (MessageBox.Show(this,
                        "Starting a waypoint 'go to' will disable the anchor alarm.\r\n\r\nDo you want to start the waypoint 'go to' now?",
                        "Verify waypoint 'go to'", MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return;
                    }

                    ClassForms.formAlarmAnchor.DisableAlarm();
                }

                // The leg starts at the vessel's current fix, so PriorWaypoint is a new point
                // rather than a stored waypoint.
                ClassWaypoints.PriorWaypoint = new ClassWaypoint(ClassGPS.latFix, ClassGPS.lonFix);
                // If SelectedWaypoint is null, NextWaypoint stays null and the next click of this
                // command takes the start branch again.
                ClassWaypoints.NextWaypoint = ClassWaypoints.SelectedWaypoint;
                ClassWaypoints.IsGotoStarted = true;
                // The new leg's progress is measured from its own first fix, not from the last leg's closest approach.
                ClearPriorDistance();
                NextWaypointChanged();
                SetCourse();
                // While simulating, the simulator window is shown, activated and restored if it is
                // minimized.
                if (ClassGPS.bSimulating)
                {
                    ClassForms.formGpsSimulator.Show();
                    ClassForms.formGpsSimulator.Activate();

                    if (ClassForms.formGpsSimulator.WindowState == FormWindowState.Minimized)
                    {
                        ClassForms.formGpsSimulator.WindowState = FormWindowState.Normal;
                    }
                }

                ShouldDrawNewOverlay();
                return;
            }

            // Stopping clears both ends of the leg and the started flag, and calls Stop on the
            // simulator whether or not it is simulating.
            ClassForms.formGpsSimulator.Stop();
            ClassWaypoints.IsGotoStarted = false;
            ClassWaypoints.PriorWaypoint = null;
            ClassWaypoints.NextWaypoint = null;
            NextWaypointChanged();
            ShouldDrawNewOverlay();
            SetCourse();
        }
        private void Menu_MOB(object sender, EventArgs e)
        {
            // The position comes from the stored plot point plotMouseBD and is dropped if it
            // converts to an invalid latitude or longitude.
            double lat = GetLatFromY(plotMouseBD.Y);
            double lon = GetLonFromX(plotMouseBD.X);

            if (!ValidLatLon(lat, lon))
            {
                return;
            }

            // The accuracy tag "D.R." is carried into the MOB description and the log text.
            AddMOB(lat, lon, "D.R.");
        }
        private void AddMOB(double lat, double lon, string accuracy)
        {
            // Coordinates are narrowed to float for the duplicate test and for storage, so two
            // points that differ only beyond float precision count as the same spot.
            if (ClassWaypoints.Find((float)lat, (float)lon) != null)
            {
                MessageBox.Show(this, "A MOB waypoint already exists at the selected (lat,lon) coordinate.",
                    "Could not add the MOB waypoint.");
                return;
            }

            // The description stamps the current UTC time, formatted by DateTime.ToString() under
            // the current culture, followed by the accuracy tag in brackets, e.g. "[D.R.]".
            ClassWaypoint waypoint = new ClassWaypoint((float)lat, (float)lon)
            {
                name = ClassForms.formWaypointListEditor.GetNewWaypointName("MOB"),
                desc = "Man Overboard at " + DateTime.UtcNow.ToString() + " UTC [" + accuracy + "]",
                cmt = "MOB"
            };
            // sym is assigned "mob" inside the call, so the symbol name and the icon looked up for
            // it always match.
            waypoint.icon = ClassForms.formWaypointListEditor.GetSymbol(waypoint.sym = "mob");

            // If the editor gives back a blank name, the fixed name "MOB1" is used.
            if (string.IsNullOrWhiteSpace(waypoint.name))
            {
                waypoint.name = "MOB1";
            }

            // After the waypoint is stored, the grid is refreshed, the fix is logged, and target
            // tracking is switched on and pointed at the new waypoint.
            ClassWaypoints.Add(waypoint);
            ClassForms.formWaypointListEditor.UpdateDataGridViewWaypoints();
            ClassForms.formGpsLog.LogMOB((float)lat, (float)lon, waypoint.name + ": Man Overboard " + accuracy + " position UTC");
            targetTrackingEnabled.Checked = true;
            ClassTargetTracking.Track(waypoint);
            ShouldDrawNewOverlay();
        }
        private void Menu_WaypointAddAtCursor(object sender, EventArgs e)
        {
            double lat = GetLatFromY(plotMouseBD.Y);
            double lon = GetLonFromX(plotMouseBD.X);

            if (!ValidLatLon(lat, lon))
            {
                return;
            }

            AddWaypointAtLatLon(lat, lon);
            ShouldDrawNewOverlay();
        }
        private void Menu_WaypointAddVessel(object sender, EventArgs e)
        {
            AddWaypointAtLatLon(ClassGPS.latFix, ClassGPS.lonFix);
            ShouldDrawNewOverlay();
        }
        private void Menu_WaypointMove(object sender, EventArgs e)
        {
            // The check mark is flipped first and then read back, so each call toggles move mode.
            menuWaypointMove.Checked = !menuWaypointMove.Checked;
            bool state = menuWaypointMove.Checked;

            // ClearMouseModal runs whether move mode is being turned on or off.
            ClearMouseModal();

            if (state)
            {
                // Move mode needs a selected waypoint; without one the check is undone and
                // plotButtonX is not enabled.
                if (ClassWaypoints.SelectedWaypoint == null)
                {
                    menuWaypointMove.Checked = false;
                    return;
                }

                plotButtonX.Enabled = true;
                menuWaypointMove.Checked = true;
            }
        }
        private void AddWaypointAtLatLon(double lat, double lon)
        {
            // This uses the same float-based duplicate test as AddMOB.
            if (ClassWaypoints.Find((float)lat, (float)lon) != null)
            {
                MessageBox.Show(this, "A waypoint already exists at the selected (lat,lon) coordinate.",
                    "Could not add the waypoint.");
                return;
            }

            // The new waypoint is handed to EditWaypoint instead of ClassWaypoints.Add, so this
            // method does not store it itself.
            ClassWaypoint waypoint = new ClassWaypoint((float)lat, (float)lon);
            ClassForms.formWaypointListEditor.EditWaypoint(waypoint);
            ShouldDrawNewOverlay();
        }
        private void Menu_WaypointDelete(object sender, EventArgs e)
        {
            // The mouse mode is cleared before the editor acts on SelectedWaypoint, the same as in
            // the edit command below.
            ClearMouseModal();
            ClassForms.formWaypointListEditor.DeleteWaypoint(ClassWaypoints.SelectedWaypoint);
            ShouldDrawNewOverlay();
        }
        private void Menu_WaypointEdit(object sender, EventArgs e)
        {
            ClearMouseModal();
            ClassForms.formWaypointListEditor.EditWaypoint(ClassWaypoints.SelectedWaypoint);
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Its signature matches ShowNavBar, so the call can be queued through BeginInvoke.
        /// </summary>
        private delegate void ShowNavBarDelegate(bool show);

        public void ShowNavBar(bool show)
        {
            // When called off the UI thread, the request is posted with BeginInvoke and this call
            // returns at once; a failed post is only logged.
            if (navBar.InvokeRequired)
            {
                ShowNavBarDelegate d = ShowNavBar;
                try
                {
                    this.BeginInvoke(d, new object[] { show });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0015", "FormMarinePlotter",
                        String.Format(".ShowNavBar: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            // The nav bar is shown only while GPS is enabled, whatever the caller asks for.
            // Mono does not lay the container out again when its side panel changes width.
            // The plot's bitmaps are made for its size, so a bar that changes it remakes them.
            Size plotSize = plot.ClientSize;
            if (show && ClassGPS.BEnabled)
            {
                navBar.Show();
                toolStripContainer.PerformLayout();
                if (plot.ClientSize != plotSize) FormResize();
                return;
            }

            navBar.Hide();
            toolStripContainer.PerformLayout();
            if (plot.ClientSize != plotSize) FormResize();
        }

        private delegate void ShowAttributionDelegate(bool show);

        public void ShowAttribution(bool show)
        {
            // Unlike ShowNavBar, this uses Invoke, so a worker thread waits until the UI thread
            // has applied the change.
            if (buttonShowAttributionLinks.InvokeRequired)
            {
                ShowAttributionDelegate d = ShowAttribution;
                try
                {
                    this.Invoke(d, new object[] { show });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0016", "FormMarinePlotter",
                        String.Format(".ShowAttribution: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            // The download command states are refreshed first. The links button is then visible
            // only when it is asked for and the Basic or NCI tile display is on.
            TileDownloadEnable();
            buttonShowAttributionLinks.Visible = (show && (menuTilesDisplayBasic.Checked || menuTilesDisplayNCI.Checked));
        }
        public void TileDownloadAutomatic()
        {
            string source = ClassTiles.source;
            ClassAttribution attribution = ClassTiles.GetAttribution(source);
            // Starts true and is cleared by any failed condition: a missing attribution, a blank
            // cmd, or an unchecked display menu for the source's family.
            bool bAttributionCmd = true;

            if (attribution == null)
            {
                bAttributionCmd = false;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(attribution.cmd))
                {
                    bAttributionCmd = false;
                }

                // Sources whose name contains "GoogleMaps" depend on the Basic display, and every
                // other source depends on the NCI display. For example, a "GoogleMaps" source with
                // a cmd but with Basic unchecked gives false.
                if (source.Contains("GoogleMaps"))
                {
                    if (!menuTilesDisplayBasic.Checked)
                    {
                        bAttributionCmd = false;
                    }
                }
                else if (!menuTilesDisplayNCI.Checked)
                {
                    bAttributionCmd = false;
                }
            }

            // Automatic download is switched off when it is not allowed, unless Tracing() is true;
            // the three controls follow bAttributionCmd either way.
            if (!bAttributionCmd && !Tracing())
            {
                EnableAutomaticDownload(false);
            }

            plotButtonDownloadTilesAutomatically.Enabled = bAttributionCmd;
            menuTileDownloadAutomatically.Enabled = bAttributionCmd;
            tileDownloadAutomatically.Enabled = bAttributionCmd;
        }
        public void TileDownloadEnable()
        {
            // ok needs an attribution for the current source and either tile display checked.
            bool ok = false;
            ClassAttribution attribution = ClassTiles.GetAttribution(ClassTiles.source);

            if (attribution != null)
            {
                if (menuTilesDisplayBasic.Checked || menuTilesDisplayNCI.Checked)
                {
                    ok = true;
                }
            }

            // A selectedPlotOrientation above 0 turns off automatic download and both download
            // commands whatever ok is; only 0 or below lets ok decide.
            if (selectedPlotOrientation > 0)
            {
                EnableAutomaticDownload(false);
                menuDownloadTiles.Enabled = false;
                tileDownload.Enabled = false;
            }
            else
            {
                menuDownloadTiles.Enabled = ok;
                tileDownload.Enabled = ok;
            }
        }


        public void ShowWait(bool show, string text = "", bool showProgressBar = true, bool showStopButton = true)
        {
            // Returns without doing anything, not even marshalling, when the form or the label is
            // disposed or the window is minimized.
            if (IsDisposed || labelWait.IsDisposed || WindowState == FormWindowState.Minimized)
            {
                return;
            }

            if (labelWait.InvokeRequired)
            {
                // Invoke makes a worker thread wait until the label is updated on the UI thread.
                ShowWaitDelegate d = ShowWait;

                this.Invoke(d, new object[] { show, text, showProgressBar, showStopButton });
                return;
            }

            if (show)
            {
                labelWait.Text = text;
                labelWait.Visible = true;
                labelWait.Refresh();
                // The progress bar is shown only when it is requested and progressBar.Maximum is
                // above 1. With Maximum 1, for example, it stays hidden even if showProgressBar is
                // true.
                if ((showProgressBar) && (progressBar.Maximum > 1))
                {
                    ProgressBarShow(true);
                }
                else
                {
                    ProgressBarShow(false);
                }

                ShowStopButton(showStopButton);
                return;
            }

            // During shutdown or while bTestAllCharts is set, hide requests are ignored, so the
            // last wait text stays on screen.
            if (bShuttingDown || bTestAllCharts)
            {
                return;
            }
            ShowStopButton(false);
            labelWait.Text = "";
            labelWait.Visible = false;
            ProgressBarShow(false);
            // DoEvents lets the hidden label and bar repaint before the caller goes on.
            Application.DoEvents();
        }

        public void SetTitle()
        {
            // When classSingleInstanceClient.Exists() is true, the window gets the copy icon and a
            // title ending in COPY; otherwise only the title is set.
            if (classSingleInstanceClient.Exists())
            {
                Icon = MarinePlotter.Properties.Resources.MarinePlotterCopy;
                Text = "MarinePlotter 8.5.14.0 COPY";
            }
            else
            {
                Text = "MarinePlotter 8.5.14.0";
            }
        }

        private delegate void SetBrightnessDelegate(string value);

        public void SetBrightness(string value)
        {
            if (plotButtons.InvokeRequired)
            {
                SetBrightnessDelegate d = SetBrightness;

                try
                {
                    this.BeginInvoke(d, new object[] { value });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0017", "FormMarinePlotter",
                        String.Format(".SetBrightness: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            // A null or blank value falls back to "Day".
            if (string.IsNullOrWhiteSpace(value))
            {
                value = "Day";
            }

            // A full garbage collection runs and the plot is redrawn at once before the brightness
            // list changes; a failed redraw is logged and the selection still changes.
            GC.Collect();
            try
            {
                plot.Refresh();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0018", "FormMarinePlotter",
                    String.Format(".SetBrightness plot.Refresh failed ... {0}", ex.Message));
            }

            // Clearing the index first makes the next assignment a real change even when value
            // matches the current item, so SelectedIndexChanged is raised; a value that is not in
            // the list leaves the index at -1.
            plotBrightness.SelectedIndex = -1;
            plotBrightness.SelectedItem = value;
        }

        private delegate void VerifyEncStartFilterDelegate();

        private void VerifyEncStartFilter()
        {
            if (InvokeRequired)
            {
                VerifyEncStartFilterDelegate d = VerifyEncStartFilter;

                try
                {
                    this.BeginInvoke(d);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0019", "FormMarinePlotter",
                        String.Format(".VerifyEncStartFilter: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            // The request flag is cleared before any check, so each request leads to at most one
            // prompt.
            bVerifyEncStartFilter = false;
            // SelectedItem must be a boxed float; the unboxing cast throws for any other item type
            // or for a null selection.
            float transparency = (float)EncTransparencyComboBox.SelectedItem;
            string category = ClassForms.formObjectDisplayFilter.GetCategory();

            // Nothing is asked when the settings are already STANDARD with transparency 1.0.
            if ((category == "STANDARD") && (transparency == 1.0))
            {
                return;
            }

            // OTHER is reported as "STANDARD + OTHER".
            if (category == "OTHER")
            {
                category = "STANDARD + OTHER";
            }

            // The prompt lists only the settings that differ. For example, category OTHER with
            // transparency 0.5 gives two lines, showing "STANDARD + OTHER" and "0.5". Answering No
            // restores the standard filter and transparency index 0. Pending events are processed
            // in both branches after the dialog closes.
            if (MessageBox.Show(this,
                "The International Maritime Organization (IMO) regulations require that the ENC's display initially with the \"STANDARD\" display mode and without chart transparency.\r\n\r\nThe program's current ENC display uses:\r\n\r\n" +
                ((category == "STANDARD") ? "" : String.Format(" => the \"{0}\" display mode\r\n", category)) +
                ((transparency == 1.0) ? "" : String.Format(" => transparency \"{0:F1}\"\r\n", transparency)) +
                "\r\nDo you want to use the current settings?",
                "Verify the current ENC initial display settings", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) ==
                DialogResult.No)
            {
                DoPendingEvents();
                ClassForms.formObjectDisplayFilter.StandardInitialize();
                EncTransparencyComboBox.SelectedIndex = 0;
            }
            else
            {
                DoPendingEvents();
            }
        }

        private delegate void PlotButtonFitChartEnabledDelegate(bool value);

        private void PlotButtonFitChartEnabled(bool value)
        {
            // Uses Invoke, so a worker thread that calls it waits until the button is updated.
            if (plotButtons.InvokeRequired)
            {
                PlotButtonFitChartEnabledDelegate d = PlotButtonFitChartEnabled;
                this.Invoke(d, new object[] { value });
            }
            else
            {
                plotButtonFitChart.Enabled = value;
            }
        }

        private string GetChartFolder(string pathname)
        {
            // Returns the name of the folder that holds the file, e.g. "C:\Charts\Region\a.kap"
            // gives "Region". With no backslash the result is "", and with one backslash, as in
            // "C:\a.kap", it is "C:". Only a backslash counts as a separator here.
            int lastBackSlash = pathname.LastIndexOf('\\');
            if (lastBackSlash < 0)
            {
                return "";
            }

            string returnString = pathname.Substring(0, lastBackSlash);
            lastBackSlash = returnString.LastIndexOf('\\');
            if (lastBackSlash > -1)
            {
                returnString = returnString.Substring(lastBackSlash + 1);
            }

            return returnString;
        }

        public static string GetChartName(string pathname)
        {
            // The extension tests match anywhere in the lowercased path and run in the order .kap,
            // .000, .mcg; anything else is treated as an image chart.
            if (pathname.ToLower().Contains(".kap"))
            {
                return MarinePlotter.ClassRNC.GetChartName(pathname);
            }

            if (pathname.ToLower().Contains(".000"))
            {
                return MarinePlotter.ClassENC.GetChartName(pathname);
            }

            if (pathname.ToLower().Contains(".mcg"))
            {
                return MarinePlotter.ClassMCG.GetChartName(pathname);
            }

            return MarinePlotter.ClassIMG.GetChartName(pathname);
        }

        public string GetFileName(string pathname)
        {
            // Returns the text after the last backslash (or the host's separator, Mono); a bare
            // file name with no separator gives "", not the name.
            int lastBackSlash = pathname.LastIndexOfAny(new[] { '\\', System.IO.Path.DirectorySeparatorChar });
            if (lastBackSlash < 0)
            {
                return "";
            }

            // Example: "C:\Charts\a.kap" gives "a.kap".
            string returnString = pathname.Substring(lastBackSlash + 1);

            return returnString;
        }

        public void CheckTileScale(bool bTiles = false)
        {
            // Nothing happens until the scale list exists.
            if (plotScaleComboBox == null || plotScaleComboBox.Items == null)
            {
                return;
            }

            // While the list is rebuilt and reselected, blockSetPlotLevel makes any SetPlotScale
            // call return early; each normal exit below clears the flag again.
            blockSetPlotLevel = true;
            float scale = MP.GetScale();
            bool bReset = false;

            // Tile displays and tile location work use whole-number scales, so the scale is
            // truncated; 12.7, for example, becomes 12.
            if (bTiles || bNciCreateTiles || menuTilesDisplayBasic.Checked || menuTilesDisplayNCI.Checked ||
                menuTilesDisplayNCV.Checked || menuTilesDrawLocations.Checked ||
                ClassForms.formNciTileCache.SelectTileLocations())
            {
                scale = (int)scale;
                MP.SetScale(scale);

                // The list is rebuilt only when it is empty or still holds decimal items; a list
                // that already holds whole numbers keeps its current selection.
                if (plotScaleComboBox.Items.Count == 0)
                {
                    bReset = true;
                }
                else
                {
                    foreach (string text in plotScaleComboBox.Items)
                    {
                        if (text.Contains('.'))
                        {
                            bReset = true;
                            break;
                        }
                    }
                }

                if (bReset)
                {
                    plotScaleComboBox.Items.Clear();
                    // This adds 22 items, "0" through "21".
                    for (int i = 0; i < 22; i++)
                    {
                        plotScaleComboBox.Items.Add(i.ToString(""));
                    }

                    plotScaleComboBox.SelectedIndex = -1;
                    // The truncated scale is selected by its text, e.g. "12"; a scale outside 0 to
                    // 21 matches no item.
                    plotScaleComboBox.SelectedItem = scale.ToString("");
                    MP.SetScale(scale);
                }

                blockSetPlotLevel = false;
                return;
            }

            // Outside tile modes, the list is rebuilt only when no item contains a decimal point,
            // which includes an empty list; a list already in tenths is kept with its selection.
            foreach (string text in plotScaleComboBox.Items)
            {
                if (text.Contains('.'))
                {
                    bReset = true;
                    break;
                }
            }

            if (!bReset)
            {
                plotScaleComboBox.Items.Clear();
                // Items are tenths from "0.0" upward, added while the float counter stays below
                // 21.1; the F1 format with the invariant culture always uses a period.
                for (float i = (float)0.0; i < 21.1; i += (float)0.1)
                {
                    plotScaleComboBox.Items.Add(
                        i.ToString("F1", CultureInfo.InvariantCulture));
                }

                // Selection is by text; a scale of 7.5, for example, selects "7.5".
                plotScaleComboBox.SelectedItem = scale.ToString("F1", CultureInfo.InvariantCulture);
            }

            blockSetPlotLevel = false;
        }


        public void SetPlotScale(float value, bool shouldRedraw = true)
        {
            try
            {
                // An invisible form ignores scale changes; a failure while reading Visible is
                // ignored and the call goes on.
                if (!Visible)
                {
                    return;
                }
            }
            catch (Exception)
            {
            }


            try
            {
                // CreateControl makes the handle exist so that InvokeRequired below gives a
                // meaningful answer; a failure is logged and the call continues.
                CreateControl();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2215", "FormMarinePlotter",
                    ".SetPlotScale: CreateControl failed ... " + ex.Message);
            }

            // From a worker thread the call is run again on the UI thread with Invoke, and the
            // caller waits for it.
            if (plotButtons.InvokeRequired)
            {
                SetPlotLevelDelegate d = SetPlotScale;

                try
                {
                    this.Invoke(d, new object[] { value, shouldRedraw });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0020", "FormMarinePlotter",
                        String.Format(".SetPlotScale: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            try
            {
                // Calls made while the scale list is being rebuilt or reselected return here, as
                // do calls made before any item is selected.
                if (blockSetPlotLevel)
                {
                    return;
                }

                if (plotScaleComboBox == null || plotScaleComboBox.SelectedIndex < 0)
                {
                    return;
                }

                blockSetPlotLevel = true;

                string sValue;

                // The text form follows the current list. With a tenths list, 12.7 gives "12.7".
                // With a whole-number list the value itself is truncated, so 12.7 becomes 12 and
                // "12", and the truncated value is the one passed to MP.SetScale and to the CPA
                // range.
                if (((string)plotScaleComboBox.Items[0]).Contains('.'))
                {
                    sValue = value.ToString("F1", CultureInfo.InvariantCulture);
                }
                else
                {
                    value = (int)value;
                    sValue = value.ToString("F0", CultureInfo.InvariantCulture);
                }

                MP.SetScale(value);
                // CheckTileScale may swap the item list and then selects the scale itself; sValue,
                // made for the list before, is selected only if the list holds it (under Mono an
                // item not in the list clears the selection, which the return above then refuses).
                CheckTileScale();
                try
                {
                    if (plotScaleComboBox.Items.Contains(sValue))
                    {
                        plotScaleComboBox.SelectedItem = sValue;
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0021", "FormMarinePlotter",
                        String.Format(".SetPlotScale {0}: {1}", sValue, ex.Message));
                }

                try
                {
                    // The CPA alarm range follows the new scale; a failure there is logged and the
                    // rest of the update still runs.
                    ClassForms.formAlarmCPA.SetRange(value);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0022", "FormMarinePlotter",
                        String.Format(".SetPlotScale {0}: {1}", value, ex.Message));
                }


                // The later steps run in this order: display scale, vessel symbol and zoom
                // controls, then the world and plot rectangles, before plotNorth, plotWest,
                // plotSouth and plotEast are passed on to the chart script.
                ShouldTerminate(false);
                SetDisplayScale();
                SetGpsVesselSymbol();
                ZoomEnable();

                CreateWorldRectangle();
                CreatePlotRectangle();
                if (ClassForms.formChartControlScript.checkBoxEnabled.Checked)
                {
                    // This runs only when the chart control script is enabled; its lists get the
                    // four plot bounds and the scale as an int.
                    ClassForms.formChartControlScript.UpdateChartLists(
                        (float)plotNorth,
                        (float)plotWest,
                        (float)plotSouth,
                        (float)plotEast,
                        (int)MP.GetScale());
                }

                // Cached tile drawings are cleared on every scale change that gets this far.
                ClassTiles.TileDrawDictionaryClearAll();
                blockSetPlotLevel = false;
                // With shouldRedraw set, plotButtonRB is unchecked and given its off image before
                // the redraw is requested; tileCacheTileList is cleared in every case.
                if (shouldRedraw)
                {
                    plotButtonRB.Image = bitmapImageRBOff;
                    plotButtonRB.Checked = false;

                    ShouldRedraw();
                }

                tileCacheTileList = null;
            }
            catch (Exception ex)
            {
                // Any failure in the update is logged with its stack trace and is not rethrown.
                ClassErrors.Write("Error2232", "FormMarinePlotter", ".SetPlotScale " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private delegate void EnableToolsDelegate(bool value);

        public void EnableTools(bool value)
        {
            // The call is marshalled if any of the five bars or menus reports InvokeRequired, and
            // it then waits on the UI thread through Invoke.
            if (plotInfoBar.InvokeRequired || plotButtons.InvokeRequired || navBar.InvokeRequired ||
                contextMenuStrip.InvokeRequired || menuStrip.InvokeRequired)
            {
                EnableToolsDelegate d = EnableTools;

                try
                {
                    this.Invoke(d, new object[] { value });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0023", "FormMarinePlotter",
                        String.Format(".EnableTools: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            // enableTools keeps the last requested state. buttonStopActivity stays enabled
            // whatever value is, so it remains usable while the other tools are disabled.
            enableTools = value;
            plotInfoBar.Enabled = value;
            contextMenuStrip.Enabled = value;
            plotButtons.Enabled = value;
            navBar.Enabled = value;
            menuStrip.Enabled = value;
            PlotEnabled(value);
            buttonStopActivity.Enabled = true;
        }

        private bool Preload()
        {
            // Shows a startup message without a progress bar or stop button. A failure in any of
            // these steps ends startup with false, taken in this order: data folder, error log
            // path, charts folder, registry configuration.
            ShowWait(true, "MarinePlotter is starting . . .", false, false);

            if (!GetTheMarinePlotterDocumentFolder())
            {
                return false;
            }

            if (!ClassErrors.SetErrorLogPath())
            {
                return false;
            }

            if (!GetTheMarinePlotterChartsFolder())
            {
                return false;
            }

            try
            {
                ClassRegistry.GetConfiguration();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "MarinePlotter: ClassRegistry.GetConfiguration failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // The settings backup file is moved before the form settings are applied; disposal of
            // the form or a restart request during UpdateFormSettings also stops startup.
            FixSettingsBackupLocation();
            UpdateFormSettings();
            if (IsDisposed || bRestartProgram)
            {
                return false;
            }
            formObjectInformationPicker = new FormObjectInformationPicker();

            try
            {
                // The eight ShipC* icons load as one group. If any of them fails, iconShipAngle
                // and iconShipIdx are set to -1, while a ShipE* failure below sets them to -2;
                // either failure shows a desktop message and is logged.
                iconShipCB0 = MarinePlotter.Properties.Resources.ShipCB0;
                iconShipCB1 = MarinePlotter.Properties.Resources.ShipCB1;
                iconShipCB2 = MarinePlotter.Properties.Resources.ShipCB2;
                iconShipCB3 = MarinePlotter.Properties.Resources.ShipCB3;
                iconShipCW0 = MarinePlotter.Properties.Resources.ShipCW0;
                iconShipCW1 = MarinePlotter.Properties.Resources.ShipCW1;
                iconShipCW2 = MarinePlotter.Properties.Resources.ShipCW2;
                iconShipCW3 = MarinePlotter.Properties.Resources.ShipCW3;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not load the ShipC* Resource icons\r\n\r\n" + ex.Message,
                    "MarinePlotter: An unexpected error occurred",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
                ClassErrors.Write("Error0024", "FormMarinePlotter.Preload: Could not load the ShipC* Resource icons",
                    ex.
                        Message);
                iconShipAngle = -1;
                iconShipIdx = -1;
            }

            // ship's icon
            try
            {
                iconShipEB = MarinePlotter.Properties.Resources.ShipEB;
                iconShipEW = MarinePlotter.Properties.Resources.ShipEW;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Could not load the ShipE* Resource icons\r\n\r\n" + ex.Message,
                    "MarinePlotter: An unexpected error occurred",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
                ClassErrors.Write("Error0025", "FormMarinePlotter.Preload: ShipE* icon ... ", ex.Message);
                iconShipAngle = -2;
                iconShipIdx = -2;
            }

            penCpaCourse.DashStyle = DashStyle.DashDot;

            penCpaAlarm.EndCap = LineCap.ArrowAnchor;
            penRed3.EndCap = LineCap.ArrowAnchor;

            // Every transparency list starts at its first entry.
            McgTransparencyComboBox.SelectedIndex = 0;
            EncTransparencyComboBox.SelectedIndex = 0;
            RncTransparencyComboBox.SelectedIndex = 0;
            ImgTransparencyComboBox.SelectedIndex = 0;
            menuBasicTileTransparency.SelectedIndex = 0;
            menuNciTileTransparency.SelectedIndex = 0;

            InitializeDisplayScales();

            ClassSpeech.Initialize();

            return true;
        }

        private bool GetTheMarinePlotterDocumentFolder()
        {
            string path;

            do
            {
                // Loops until the registry holds a folder that exists. A blank or missing entry
                // opens the folder picker, and its result is stored even when blank. If the folder
                // is still unusable, No ends startup, while Yes loops and reads the registry
                // again.
                path = ClassRegistry.GetMarinePlotterDataFolder();
                if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                {
                    ClassRegistry.SetMarinePlotterDataFolder(path = SelectMarinePlotterDataFolder());
                }

                if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                {
                    if (MessageBox.Show(this,
                            "The MarinePlotter cannot continue without the 'MarinePlotterData' folder location.\r\n\r\nDo you want to specify the folder location now?",
                            "The MarinePlotter needs to shut down.", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return false;
                    }
                }
            } while (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path));

            return true;
        }

        private bool GetTheMarinePlotterChartsFolder()
        {
            string path;
            do
            {
                path = ClassRegistry.GetMarinePlotterChartsFolder();

                if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                {
                    // This is the same loop as for the data folder, except that the stored value
                    // is set to "" before the picker runs.
                    ClassRegistry.SetMarinePlotterChartsFolder("");
                    ClassRegistry.SetMarinePlotterChartsFolder(path = SelectMarinePlotterChartsFolder());
                }

                if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                {
                    if (MessageBox.Show(this,
                            "The MarinePlotter cannot continue without the Charts folder location.\r\n\r\nDo you want to specify the folder location now?",
                            "The MarinePlotter needs to shut down.", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation) == DialogResult.No)
                    {
                        return false;
                    }
                }
            } while (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path));

            return true;
        }

        private bool RestoreUsersBackup()
        {
            // Returns true only when a backup exists, classSingleInstanceHost.Exists() is true,
            // the user answers Yes and RestoreBackupSettings finishes without throwing; every
            // other path returns false.
            if (ClassForms.BackupExists())
            {
                if (!classSingleInstanceHost.Exists())
                {
                    return false;
                }

                if (MessageBox.Show("Reference: \"Xtools\" menu \"User settings\" command.\r\n\r\nDo you want to update from \"your\" backup settings?",
                        "Program configuration settings update", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.Yes)
                {
                    try
                    {
                        // A failed Upgrade or Save is only logged, and the restore is still tried.
                        MarinePlotter.Properties.Settings.Default.Upgrade();
                        formSettings.Save();
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Log("Error0026", "FormMarinePlotter",
                            String.Format(
                                ".UpdateFormSettings ... Properties.Settings.Default.Upgrade: {0}",
                                ex.Message));
                    }

                    try
                    {
                        RestoreBackupSettings();
                        return true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(String.Format("Could not restore form your \"user.config.backup\" settings.\r\n\r\n{0}",
                                ex.Message),
                            "Could not update the configuration settings", MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                        return false;
                    }
                }
            }

            return false;
        }

        private void FixSettingsBackupLocation()
        {
            // Moves user.config.backup from the data folder into the settings backup folder; each
            // failure is logged and ends the method without throwing.
            string path = ClassRegistry.GetMarinePlotterDataFolder();
            if (String.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                return;
            }

            string oldPath = path + "\\user.config.backup";
            if (!File.Exists(oldPath))
            {
                return;
            }

            string backupFolder = ClassRegistry.GetSettingsBackupFolder();
            // The target folder is created when it is missing; if that fails, the old file stays
            // where it is.
            if (!Directory.Exists(backupFolder))
            {
                try
                {
                    Directory.CreateDirectory(backupFolder);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0027", "FormMarinePlotter",
                        String.Format(
                            ".FixSettingsBackupLocation ... Could not create the settings backup file folder:\r\n{0}\r\n{1}",
                            backupFolder, ex.Message));
                    return;
                }
            }

            string newPath = backupFolder + "\\user.config.backup";

            // When the new location already has a backup, that copy is kept and the old file is
            // deleted instead of moved.
            if (File.Exists(newPath))
            {
                try
                {
                    File.Delete(oldPath);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0028", "FormMarinePlotter",
                        String.Format(
                            ".FixSettingsBackupLocation ... Could not delete the old settings backup file:\r\n{0}\r\n{1}",
                            oldPath, ex.Message));
                }

                return;
            }

            try
            {
                File.Move(oldPath, newPath);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0029", "FormMarinePlotter",
                    String.Format(
                        ".FixSettingsBackupLocation ... Could move the old settings backup file:\r\n{0}\r\nTo:{1}\r\n{2}",
                        oldPath, newPath, ex.Message));
            }
        }
    }
}
