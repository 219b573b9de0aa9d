/*
 * Recenters the plot, drives the tile download or delete trace, and draws chart coverage
 * rectangles. A trace gathers lat/lon points from one source: waypoints, tracer, coastline, ENC or
 * MCG. It keeps those that project inside the plot. It then walks every zoom level from the tile
 * cache manager's minimum to its maximum, recentering on each point through SetCenter and drawing
 * tiles so that DrawTiles fetches or deletes them. Chart rectangles are built from the master
 * catalogue chosen by the checked menu items, projected to screen space, and outlined in red. The
 * area-sorted data list and the rectangle list are shared form state that other code can read
 * after drawing.
 */
namespace MarinePlotter
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Windows.Forms;

    public partial class FormMarinePlotter : Form
    {
        #region Methods

        /// <summary>
        /// Moves the plot center to the given position and rebuilds the world and plot rectangles
        /// around it; by default it also stops following the vessel. Any exception is swallowed, so
        /// a failed recenter leaves the view as it was without any message.
        /// </summary>
        public void SetCenter(double lat, double lon, bool disableFollowing = true)
        {
            try
            {
                // A NaN coordinate becomes 0.0 instead of passing into the projection.
                if (Double.IsNaN(lat)) lat = 0.0;
                if (Double.IsNaN(lon)) lon = 0.0;
                // Longitude is folded first so that the coordinate display and MP.SetCenter both
                // receive the folded value.
                lon = FixLon(lon);

                ClassCoordinateDisplay.SetCoordinateDisplay(lat, lon);

                if (disableFollowing) DisableFollowingVessel();

                // Cached tile draws belong to the old center, so they are dropped before the new
                // center is applied.
                ClassTiles.TileDrawDictionaryClear();
                MP.SetCenter(lat, lon);
                // Both rectangles are rebuilt after the center has been passed to MP.SetCenter,
                // world first and then plot.
                CreateWorldRectangle();
                CreatePlotRectangle();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Folds a longitude into roughly -270..270 by removing whole turns and then shifting
        /// values beyond ±270 by one turn. For example, 725 becomes 5, -300 becomes 60 and 300
        /// becomes -60. Values such as 200 or -200 stay as they are.
        /// </summary>
        private double FixLon(double lon)
        {
            // get rid of 360-chunks
            lon %= 360;

            // we've got -360 .. 360 now

            // if lon is below -270 move to 0 .. +90
            if (lon < -270)
            {
                // C# remainder keeps the sign of the dividend, so -300 % 180 = -120, and adding
                // 180 gives 60, the same as -300 + 360.
                lon %= 180;
                lon += 180;
                return lon;
            }
            // if lon is above 270 move to -90 .. 0
            else if (lon > 270)
            {
                // Here 300 % 180 = 120, and subtracting 180 gives -60, the same as 300 - 360.
                lon %= 180;
                lon -= 180;
                return lon;
            }
            // Anything from -270 to 270 inclusive, including an exact -360 or 360 folded to 0
            // above, is returned unchanged.
            return lon;
        }

        /// <summary>
        /// Sets the zoom buttons from the current MP scale. plotButtonZI and plotButtonZR are
        /// enabled only while the scale is at or below MP.GetMaxScale(), and plotButtonZO only
        /// while the scale is above zero.
        /// </summary>
        private void ZoomEnable()
        {
            plotButtonZI.Enabled = (MP.GetScale() <= MP.GetMaxScale());
            plotButtonZO.Enabled = (MP.GetScale() > (float)0.0);
            plotButtonZR.Enabled = (MP.GetScale() <= MP.GetMaxScale());
            return;
        }

        /// <summary>
        /// Runs a whole tile trace in three stages: collect and filter the points, confirm with the
        /// user, then loop over every level and point. Most early exits are silent returns; the
        /// finally block always clears the point list and the label and hides the wait display.
        /// </summary>
        private void TracePointList()
        {
            tracePointList.Clear();

            // W and H must both be at least 100, matching the message's 99-pixel limit. This check
            // sits outside the try, so its return skips the finally cleanup.
            if (W < 100 || H < 100)
            {
                MessageBox.Show("The plot window size is too small." + "\r\n" +
                    "\r\n" + "The plot window must be greater then" + "\r\n" + " 99 pixels wide and 99 pixels high.",
                   "Could not start the trace",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Warning,
                   MessageBoxDefaultButton.Button1,
                   MessageBoxOptions.DefaultDesktopOnly);
                return;
            }

            // Variation computing in the GPS fix form is switched off before any tracing starts.
            ClassForms.formGpsFixData.checkBoxComputeVariation.Checked = false;

            try
            {
                // The center and scale at the start are captured here; only the coastline selector
                // branch uses them.
                double latCenter0 = MP.GetCenterLat();
                double lonCenter0 = MP.GetCenterLon();
                float scale0 = MP.GetScale();

                // The level range is inclusive at both ends. With a minimum of 10 and a maximum of
                // 12 the main loop runs three times.
                int levelMin = (int)ClassForms.formTileCacheManager.tileMinLevel.Value;
                int levelMax = (int)ClassForms.formTileCacheManager.tileMaxLevel.Value;

                int level = levelMin;

                // Holds the points that project inside the plot. In rectangle mode it is refilled
                // for each level instead.
                List<ClassCoordinate> validLatLon = new List<ClassCoordinate>();
                string action;

                // Rectangle mode collects nothing here; its tile points depend on the level and
                // are gathered inside the level loop.
                if (ClassForms.formTileCacheManager.buttonUseRectangle.Checked)
                {
                    ProgressBarSetMaximum(0);
                }
                else if (ClassForms.formTileCacheManager.buttonUseWaypoints.Checked)
                {
                    ProgressBarSetMaximum(0);
                    ShowWait(true, "Collecting waypoint tracing points . . .", true);
                    // The collectors fill tracePointList by reference; the filtering step below
                    // reads it.
                    ClassWaypoints.GetPointList(ref tracePointList);
                }
                else if (ClassForms.formTileCacheManager.buttonUseTracer.Checked)
                {
                    ProgressBarSetMaximum(0);
                    ShowWait(true, "Collecting tracer points . . .", true);
                    ClassRoute.GetPointList(ref tracePointList);
                }
                else if (ClassForms.formTileCacheManager.buttonUseCoastline.Checked)
                {
                    ProgressBarSetMaximum(0);
                    ShowWait(true, "Collecting coastline tracing points . . .", true);

                    // Coastline mode draws onto a copy of the overlay and then shows that copy.
                    // The selected coastline segments are traced only while Tracing() holds;
                    // otherwise the coastline selector form traces the coastline visible in the
                    // plot.
                    Bitmap bmapClone = ClassBitmaps.GetOverlayClone();
                    using (Graphics g = ClassDisplay.GetGraphics(bmapClone))
                    {
                        if (ClassCoastline.Exists)
                        {
                            if (Tracing())
                                TraceCoastline(ClassCoastline.Coordinates);
                        }
                        else
                        {
                            ClassForms.formCoastlineSelector.TraceCoastline(g, scale0, latCenter0, lonCenter0, W, H);
                        }
                    }

                    SetImage(bmapClone, false);
                }
                else if (ClassForms.formTileCacheManager.buttonUseENC.Checked)
                {
                    ProgressBarSetMaximum(0);
                    ShowWait(true, "Collecting ENC coastline tracing points . . .", true);
                    ClassENC.GetTracerPointList(ref tracePointList);
                }
                else if (ClassForms.formTileCacheManager.buttonUseMCG.Checked)
                {
                    ProgressBarSetMaximum(0);
                    ShowWait(true, "Collecting MCG coastline tracing points . . .", true);
                    ClassMCG.GetTracerPointList(ref tracePointList);
                }

                {
                    // For every mode except rectangle, the collected points are projected with the
                    // current view and filtered down to validLatLon.
                    if (!ClassForms.formTileCacheManager.buttonUseRectangle.Checked)
                    {
                        ProgressBarSetMaximum(0);
                        ShowWait(true, "Trace points . . .", true);

                        Bitmap bmapClone2 = ClassBitmaps.GetOverlayClone();
                        using (Graphics g2 = ClassDisplay.GetGraphics(bmapClone2))
                        {
                            foreach (ClassCoordinate p in tracePointList)
                            {
                                int x = (int)GetXfromLon(p.lon);
                                // Both bounds are inclusive, so a point at exactly x == W or y ==
                                // H is kept. The latitude is projected only for points whose x
                                // passes.
                                if (x >= 0 && x <= W)
                                {
                                    int y = (int)GetYfromLat(p.lat);
                                    if (y >= 0 && y <= H)
                                    {
                                        // Each kept point is marked with a small red square
                                        // centred on its pixel, which previews the trace coverage
                                        // on the overlay.
                                        g2.DrawRectangle(penRed, x - 1, y - 1, 3, 3);
                                        validLatLon.Add(p);
                                    }
                                }
                            }
                        }

                        SetImage(bmapClone2, false);

                        // tracePointList is emptied once its points are copied; from here on only
                        // validLatLon is used.
                        tracePointList.Clear();

                        // With no point inside the plot there is nothing to trace, so the wait
                        // display is hidden and the method returns.
                        if (validLatLon.Count == 0)
                        {
                            ShowWait(false, "");

                            MessageBox.Show(this, "Could not find any trace points in the selected window.",
                                    "Could not download the trace tiles",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                        else if (validLatLon.Count > 2000000)
                        {
                            // More than 2,000,000 kept points are refused outright.
                            ShowWait(false, "");

                            MessageBox.Show(this, string.Format("You are attempting to download {0} plot view coordinates.\r\n\r\n", validLatLon.Count) +
                                    "Please select a smaller number of trace points.",
                                    "Could not download the trace tiles",
                                     MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }

                    // Tiles are chosen from the plot size around each center, so a non-maximized
                    // window is confirmed first. Cancel tells the tile cache manager the trace
                    // ended, Yes maximizes first, and No falls through with the current size.
                    if (this.WindowState != FormWindowState.Maximized)
                    {
                        switch (MessageBox.Show(this, "Warning: The program is set to collect tiles for a non-maximized window size." + "\r\n" + "\r\n" +
                                                                  "The program uses the plot window size to determine which tiles to download around the center of the plot." + "\r\n" + "\r\n" +
                                                                  " Cancel - to stop this download method." + "\r\n" + " Yes - to maximize the plot window." + "\r\n" + " No - to use the current size.",
                                 "Tile download window size check",
                                MessageBoxButtons.YesNoCancel,
                                MessageBoxIcon.Warning))
                        {
                            case DialogResult.Cancel:
                                // cancel this download method
                                ClassForms.formTileCacheManager.TraceEnded();
                                return;
                            // The missing and delete button states are read before maximizing and
                            // set again afterwards, after the redraw has settled.
                            case DialogResult.Yes:
                                bool bChecked = ClassForms.formTileCacheManager.IsButtonMissingChecked();
                                bool bDeleteChecked = ClassForms.formTileCacheManager.IsButtonDeleteChecked();

                                this.WindowState = FormWindowState.Maximized;
                                DoPendingEvents();
                                {
                                    // Pumps UI events every 10 ms until bRedrawing clears. If
                                    // bTerminate is raised meanwhile, the method stops without
                                    // restoring the buttons.
                                    while (bRedrawing && !bTerminate)
                                    {
                                        DoPendingEvents();
                                        System.Threading.Thread.Sleep(10);
                                    }
                                    if (bTerminate) return;
                                }
                                if (bChecked)
                                {
                                    ClassForms.formTileCacheManager.SetButtonMissing(bChecked);
                                }
                                else if (bDeleteChecked)
                                {
                                    ClassForms.formTileCacheManager.SetButtonDelete(bDeleteChecked);
                                }
                                break;
                        }
                    }

                    // The operation follows the tile cache manager's buttons: missing means
                    // DOWNLOAD, delete means DELETE, and with neither checked the method quietly
                    // returns.
                    if (ClassForms.formTileCacheManager.IsButtonMissingChecked())
                    {
                        action = "DOWNLOAD";
                    }
                    else if (ClassForms.formTileCacheManager.IsButtonDeleteChecked())
                    {
                        action = "DELETE";
                    }
                    else
                    {
                        return;
                    }

                    // Any rate above 1 per second needs an explicit Yes before going on; No
                    // returns.
                    if (ClassForms.formTileCacheManager.numericRate.Value > 1)
                    {
                        if (System.Windows.Forms.MessageBox.Show(this,
                                string.Format("The tile download rate is {0} tiles per second. The recommended rate is 1-tile per second." + "\r\n" + "\r\n", ClassForms.formTileCacheManager.numericRate.Value) +
                                "GoogleMaps might deny access if the rate is too high or if the program repeatedly tries to download tiles where none exist such as at magnified areas of open deep water." + "\r\n\r\n" +
                                "Do you want to continue?",
                                "GoogleMaps tile download sanity check", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            return;
                        }
                    }

                    // The tile source is read once here, and every folder, path and attribution
                    // lookup below uses this value.
                    string source = ClassTiles.source;

                    string s0 = "";

                    // s0 builds the extra lines of the start confirmation: GPS and AIS shutdown
                    // notes, then a coastline note for coastline mode.
                    if (ClassGPS.BEnabled)
                        s0 = "The GPS will be disabled." + "\r\n" + "\r\n";

                    if (ClassAIS.BEnabled)
                        s0 = "The AIS will be disabled." + "\r\n" + "\r\n";

                    if (ClassForms.formTileCacheManager.buttonUseCoastline.Checked)
                    {
                        if (ClassCoastline.Exists)
                            s0 += "The program will download tiles along the selected coastline segments." + "\r\n" + "\r\n";

                        if (!ClassCoastline.Exists)
                            s0 += "The program will download tiles along the coastline in the plot window." + "\r\n" + "\r\n";
                    }

                    // Pending events are processed and the thread pauses half a second before the
                    // start confirmation is shown.
                    DoPendingEvents();
                    System.Threading.Thread.Sleep(500);

                    // A delete confirmation shows a warning icon and defaults to No (Button2), so
                    // pressing Enter does not start deleting tiles.
                    if (ClassForms.formTileCacheManager.IsButtonDeleteChecked())
                    {
                        if (System.Windows.Forms.MessageBox.Show(
                                string.Format("Tiles: {0}\r\n\r\n", ClassForms.formTileCacheManager.GetSelectedSource()) + s0 +
                                string.Format("Do you want to start the tile {0} now?", action),
                                 string.Format("Tile {0} ready to start", action),
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Warning,
                                 MessageBoxDefaultButton.Button2,
                                 MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A download confirmation defaults to Yes (Button1).
                        if (System.Windows.Forms.MessageBox.Show(
                                string.Format("Tiles: {0}\r\n\r\n", ClassForms.formTileCacheManager.GetSelectedSource()) + s0 +
                                string.Format("Do you want to start the tile {0} now?", action),
                                 string.Format("Tile {0} ready to start", action),
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Asterisk,
                                 MessageBoxDefaultButton.Button1,
                                 MessageBoxOptions.DefaultDesktopOnly) == DialogResult.No)
                        {
                            return;
                        }
                    }

                    // From here the trace counts as started: the tile cache manager is told, and
                    // GPS and AIS are switched off for the run.
                    ClassForms.formTileCacheManager.TraceStarted();

                    ClassGPS.SetEnabled(false);
                    ClassAIS.SetEnabled(false);

                    // A source without attribution is logged as Error0108 and the trace stops
                    // before any tile is touched.
                    if (ClassTiles.GetAttribution(source) == null)
                    {
                        ClassErrors.Write("Error0108", "FormMarinePlotter", string.Format(".TracePointList ... attribution missing for source '{0}'", source));
                        return;
                    }

                    using (Pen tracePenBlack = new Pen(Brushes.Black, 5))
                    using (Pen tracePenWhite = new Pen(Brushes.White, 3))
                    {
                        if (bTerminate) return;

                        // Tracing() and ResumeFromTracePause() are checked at many points below.
                        // When either is false the method returns, so stopping takes effect
                        // between points and not only between levels.
                        if (!Tracing() || !ResumeFromTracePause()) return;

                        {
                            // A blank tile folder for the source ends the trace with Error0109. A
                            // missing folder is created, and a failed creation ends the trace with
                            // Error0110.
                            string tileFolder = ClassTiles.GetTileFolder(source);

                            if (string.IsNullOrWhiteSpace(tileFolder))
                            {
                                ClassErrors.Write("Error0109", "FormMarinePlotter", string.Format(".DrawTiles ... The source '{0}' folder is undefined.", source));
                                return;
                            }

                            if (!Directory.Exists(tileFolder))
                            {
                                try
                                {
                                    System.IO.Directory.CreateDirectory(tileFolder);
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error0110", "FormMarinePlotter", string.Format(".DrawTiles ... Could not create the folder: {0}" + "\r\n" + "{1}", tileFolder, ex.Message));
                                    return;
                                }
                            }

                            // The missing and delete choices are taken once here and applied again
                            // to the tile cache manager before each tile draw.
                            bool bDownloadMissing = ClassForms.formTileCacheManager.IsButtonMissingChecked();
                            bool bDownloadDelete = ClassForms.formTileCacheManager.IsButtonDeleteChecked();

                            int count = validLatLon.Count;

                            // One pass per zoom level, lowest first. The same points are reused
                            // for every level except in rectangle mode.
                            for (level = levelMin; level <= levelMax; level++)
                            {
                                int level_count = 0;

                                // traceTileProcessed is cleared for each level, so duplicate
                                // skipping works only within a level; the same point still gets
                                // its tile at every other level.
                                ClassTiles.traceTileProcessed.Clear();

                                ShowWait(true, string.Format("Trace {0} level {1} of {2}", source, level, levelMax));
                                DoPendingEvents();

                                if (bTerminate)
                                    return;

                                if (!Tracing() || !ResumeFromTracePause()) return;

                                // blockSetPlotLevel is raised only while the level is applied to
                                // MP.SetScale and the scale combo box. A failed combo update is
                                // logged as Error0111 and the loop goes on, with the flag still
                                // cleared after it.
                                blockSetPlotLevel = true;
                                MP.SetScale(level);
                                try
                                {
                                    plotScaleComboBox.SelectedItem = level.ToString();
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error0111", "FormMarinePlotter", string.Format(".TracePointList ... SetScale {0}: {1}", level, ex.Message));
                                }
                                blockSetPlotLevel = false;

                                // In rectangle mode the points for this level are rebuilt from the
                                // W by H plot, and a level with no points is skipped.
                                if (ClassForms.formTileCacheManager.buttonUseRectangle.Checked)
                                {
                                    validLatLon.Clear();

                                    ProgressBarSetMaximum(0);
                                    ShowWait(true, "Collecting tile tracing points . . .", true);
                                    ClassTiles.GetTilePointList(W, H, ref validLatLon);

                                    if (validLatLon.Count == 0)
                                    {
                                        continue;
                                    }
                                }

                                // sETR holds the last estimate of time remaining; it stays blank
                                // until the first tile has been handled on this level.
                                string sETR = "";
                                DateTime dt0 = DateTime.UtcNow;

                                count = validLatLon.Count;

                                ProgressBarSetMaximum(count);

                                // For each point: update the progress, find its tile and path at
                                // this level, skip tiles already handled, then recenter and draw
                                // so that DrawTiles handles the tile.
                                foreach (var pos in validLatLon)
                                {
                                    level_count++;

                                    ProgressBarShow(true);
                                    ProgressBarSetValue(level_count);
                                    DoPendingEvents();

                                    if (bTerminate) return;

                                    if (! Tracing() || ! ResumeFromTracePause())  return;

                                    double lat = pos.lat;
                                    double lon = pos.lon;

                                    // The point's tile is found at this level, and FlipY(source)
                                    // decides the row orientation for this source.
                                    ClassTilePosition tilePos = ClassTiles.WorldToTilePos(lat, lon, level, FlipY(source));

                                    string path;

                                    // Sources whose name contains "GoogleMaps" use a path built
                                    // from the tile folder and tile position; every other source
                                    // uses the NCI tile path for the tile location at this level.
                                    if (source.Contains("GoogleMaps"))
                                    {
                                        path = ClassTiles.TileCoordinateToPath(tileFolder, tilePos);
                                    }
                                    else
                                    {
                                        path = ClassTiles.GetNciTilePath(new ClassTileLocation(tilePos, level));
                                    }

                                    // A blank path or one already handled on this level is
                                    // skipped. The status line is still updated so the point
                                    // counter keeps moving.
                                    if (string.IsNullOrWhiteSpace(path) || ClassTiles.traceTileProcessed.Contains(path))
                                    {
                                        if (string.IsNullOrWhiteSpace(sETR))
                                            ShowWait(true, string.Format("Trace {0} level {1} of {2} at {3} of {4} points", source, level, levelMax, level_count, count), true, false);
                                        else
                                            ShowWait(true, string.Format("Trace {0} level {1} of {2} at {3} of {4} points  {5}", source, level, levelMax, level_count, count, sETR), true, false);
                                        continue;
                                    }

                                    // The path is recorded before drawing, so a tile whose draw
                                    // fails is not retried on this level.
                                    ClassTiles.traceTileProcessed.Add(path);

                                    ClassCoordinateDisplay.SetCoordinateDisplay(lat, lon);
                                    // Recentering with the default argument also turns off vessel
                                    // following and clears the tile draw dictionary, so DrawTiles
                                    // starts from an empty cache for each new tile.
                                    SetCenter(lat, lon);

                                    if (!Tracing() || !ResumeFromTracePause()) return;

                                    #region Download map tile image

                                    // Mono's Graphics holds no reference to its image, so the copy is held here
                                    // until the drawing on it is done.
                                    using (Bitmap overlay = ClassBitmaps.GetOverlayClone())
                                    using (Graphics g = ClassDisplay.GetGraphics(overlay))
                                    {
                                        if (!Tracing() || !ResumeFromTracePause()) return;

                                        if (bTerminate) return;

                                        // The missing, delete or none choice captured before the
                                        // loop is applied again before every draw; with neither
                                        // checked it sets none.
                                        if (bDownloadMissing)
                                        {
                                            ClassForms.formTileCacheManager.SetButtonMissing(bDownloadMissing);
                                        }
                                        else if (bDownloadDelete)
                                        {
                                            ClassForms.formTileCacheManager.SetButtonDelete(bDownloadDelete);
                                        }
                                        else
                                        {
                                            ClassForms.formTileCacheManager.SetButtonNone(true);
                                        }

                                        try
                                        {
                                            EraseBackground(g);

                                            // Any source containing "GoogleMaps" is drawn under
                                            // the plain name "GoogleMaps"; other sources pass
                                            // through unchanged.
                                            if (source.Contains("GoogleMaps"))
                                            {
                                                DrawTiles(g, "GoogleMaps");
                                            }
                                            else
                                            {
                                                DrawTiles(g, source);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            // A draw failure is logged as Error0117 with its stack
                                            // trace, and the loop moves on to the next point.
                                            ClassErrors.Write("Error0117", "FormMarinePlotter", string.Format(".TracePointList ... {0}" + "\r\n" + "{1}", ex.Message, ex.StackTrace));
                                        }
                                    }

                                    #endregion Download map tile image

                                    // The time since the previous point is measured and the clock
                                    // reset, so each estimate rests on the latest single step.
                                    TimeSpan elapsedSpan = DateTime.UtcNow - dt0;
                                    dt0 = DateTime.UtcNow;

                                    // GetETR is given the latest step's seconds, a count of 1, and
                                    // the points still left on this level. For example, with 2
                                    // seconds for the last tile, 100 points and 40 done, 60
                                    // remain.
                                    sETR = GetETR(elapsedSpan.TotalSeconds, 1, count - level_count);

                                    // An estimate of "ETR 0" is shown as nothing.
                                    if (sETR == "ETR 0")
                                        sETR = "";

                                    ShowWait(true, string.Format("Trace {0} level {1} of {2} at {3} of {4} points  {5}", source, level, levelMax, level_count, count, sETR), true, false);

                                    // One more event pump per point keeps the UI and the stop and
                                    // pause controls responsive during long levels.
                                    System.Windows.Forms.Application.DoEvents();
                                }
                                ProgressBarShow(false);
                            }
                        }
                    }
                }
            }
            finally
            {
                // This runs on every return inside the try, whether the trace finished, was
                // refused or was stopped.
                tracePointList.Clear();

                SetLabelData("", 0, 0);

                ShowWait(false, "");
            }
        }

        /// <summary>
        /// Projects each lat/lon chart rectangle to plot pixels and keeps those that touch the
        /// view. Each kept rectangle is added to ChartDisplayRectangleList and its data to
        /// ChartDisplayDataList, in the same order. An exception stops the rest of the list and is
        /// logged with type.
        /// </summary>
        private void GetChartRectangleData(string type, List<ClassRectangleLatLon> chartRectangles)
        {
            try
            {
                foreach (ClassRectangleLatLon item in chartRectangles)
                {
                    float xWest = GetXfromLon(item.West);
                    float yNorth = GetYfromLat(item.North);

                    float xEast = GetXfromLon(item.East);
                    float ySouth = GetYfromLat(item.South);

                    float width = xEast - xWest;
                    // A rectangle thinner than one pixel is widened to 1 so it still draws; the
                    // same holds for height.
                    if (width < 1) width = 1;

                    float height = ySouth - yNorth;
                    if (height < 1) height = 1;

                    // The rectangle is dropped when it lies wholly right of W, below H, or left of
                    // or above zero. For example, with W = 800, a rectangle whose xWest is 900 is
                    // dropped.
                    if (xWest > W ||
                        xEast + width < 0 ||
                        yNorth > H ||
                        ySouth + height < 0)
                    { }
                    else
                    {
                        // Coordinates are truncated toward zero by the int cast, so 10.9 becomes
                        // 10.
                        Rectangle rectangle = new Rectangle((int)xWest, (int)yNorth, (int)width, (int)height);
                        ChartDisplayRectangleList.Add(rectangle);
                        ChartDisplayDataList.Add(item);
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0118", "FormMarinePlotter", string.Format(".GetChartRectangleData '{0}' {1}", type, ex.Message));
            }
        }

        /// <summary>
        /// Rebuilds the three shared display lists and draws the chart coverage. It builds
        /// rectangles from the selected catalogue, projects them, orders the data by area, fills
        /// the highlighted rectangle, then outlines the rectangles and paths in red.
        /// </summary>
        private void DrawChartRectangles(Graphics g)
        {
            // The shared red pen is set to 1 pixel here, since its width carries over from
            // whatever used it last.
            penRed.Width = 1;

            // All three lists are cleared first, so every early return below leaves nothing drawn
            // and nothing listed.
            ChartDisplayGraphicsPathList.Clear();
            ChartDisplayRectangleList.Clear();
            ChartDisplayDataList.Clear();
            float width;
            float height;

            List<ClassRectangleLatLon> chartRectangles = new List<ClassRectangleLatLon>();

            // && binds tighter than ||, so drawing needs at least one chart family that is both
            // configured and has its draw-rectangles menu item checked.
            if (ClassConfiguration.bENC && menuEncDrawRectangles.Checked ||
                ClassConfiguration.bMCG && menuMcgDrawRectangles.Checked ||
                ClassConfiguration.bRNC && menuRncDrawRectangles.Checked ||
                ClassConfiguration.bIMG && menuImgDrawRectangles.Checked)
            {
                RectangleType rectangleType = GetRectangleType();
                // No rectangle type or no catalogue ends drawing with the lists still empty.
                if (rectangleType == RectangleType.None) return;

                ClassCatalogues catalogue = GetMasterCatalogue();
                if (catalogue == null) return;

                ChartType chartType = GetChartType();

                List<uint> scaleList;
                List<uint> areaList;

                switch (rectangleType)
                {
                    case RectangleType.Purpose:
                        chartRectangles = catalogue.MakeChartRectanglesByPurpose(chartType);
                        break;

                    case RectangleType.Scale:
                        // A nonzero draw scale selects that one scale; zero falls back to the
                        // whole scale list, and an empty list leaves no rectangles.
                        uint chartDrawScale = GetCatalogueDrawScale(chartType);
                        if (chartDrawScale > 0)
                        {
                            scaleList = new List<uint>() { chartDrawScale };
                            chartRectangles = catalogue.MakeChartRectanglesByScale(chartType, scaleList);
                        }
                        else
                        {
                            scaleList = GetCatalogueScaleList(chartType);
                            if (scaleList.Count > 0)
                            {
                                chartRectangles = catalogue.MakeChartRectanglesByScale(chartType, scaleList);
                            }
                        }
                        break;

                    case RectangleType.Area:
                        // Area selection works the same way: a nonzero draw area selects that one
                        // area, and otherwise the area list is used when it is not empty.
                        uint chartDrawArea = GetCatalogueDrawArea(chartType);
                        if (chartDrawArea > 0)
                        {
                            areaList = new List<uint>() { chartDrawArea };
                            chartRectangles = catalogue.MakeChartRectanglesByArea(chartType, areaList);
                        }
                        else
                        {
                            areaList = GetCatalogueAreaList(chartType);
                            if (areaList.Count > 0)
                            {
                                chartRectangles = catalogue.MakeChartRectanglesByArea(chartType, areaList);
                            }
                        }
                        break;
                }

                if (chartRectangles.Count == 0) return;

                GetChartRectangleData(chartType.ToString(), chartRectangles);
            }

            // The kept chart data is reordered by its lat/lon area, smallest first; only
            // ChartDisplayDataList is reordered, not the rectangle list.
            if (ChartDisplayDataList.Count > 0)
            {
                SortedDictionary<double, List<ClassRectangleLatLon>> dictionary = new SortedDictionary<double, List<ClassRectangleLatLon>>();
                List<ClassRectangleLatLon> list;

                foreach (ClassRectangleLatLon latLon in ChartDisplayDataList)
                {
                    // The area is in degrees squared from the lat/lon rectangle, not pixels, so
                    // equal-looking rectangles at different latitudes still sort by degree size.
                    double area = latLon.Width * latLon.Height;

                    // Rectangles with exactly the same area share one bucket and keep their
                    // original order within it.
                    if (dictionary.ContainsKey(area))
                    {
                        list = dictionary[area];
                    }
                    else
                    {
                        list = new List<ClassRectangleLatLon>();
                        dictionary.Add(area, list);
                    }

                    list.Add(latLon);
                }

                // The list is refilled in ascending key order from the SortedDictionary; for
                // example, areas 4.0, 0.5 and 4.0 come back as 0.5, 4.0, 4.0.
                ChartDisplayDataList.Clear();

                foreach (double area in dictionary.Keys)
                {
                    foreach (ClassRectangleLatLon latLon in dictionary[area])
                    {
                        ChartDisplayDataList.Add(latLon);
                    }
                }

                // The highlighted rectangle is filled only when some chart data is in view, and it
                // is drawn before the outlines so they stay on top.
                if (fillChartRectangle != null)
                {
                    // An alpha of 64 out of 255 makes the red fill about a quarter opaque.
                    Brush semiTransBrush = new SolidBrush(Color.FromArgb(64, Color.Red));

                    try
                    {
                        ClassRectangleLatLon rectangle = fillChartRectangle;
                        float xWest = GetXfromLon(rectangle.West);
                        float yNorth = GetYfromLat(rectangle.North);

                        float xEast = GetXfromLon(rectangle.East);
                        float ySouth = GetYfromLat(rectangle.South);

                        // Unlike the outlines, the fill gets no one-pixel minimum, so a very small
                        // rectangle can fill almost nothing.
                        width = xEast - xWest;
                        height = ySouth - yNorth;

                        g.FillRectangle(semiTransBrush, xWest, yNorth, width, height);
                    }
                    finally
                    {
                        // The brush is disposed in the finally block, so it is released even if
                        // the projection or fill throws.
                        if (semiTransBrush != null)
                            semiTransBrush.Dispose();
                    }
                }
            }

            // Outlines are drawn in the order the rectangles were projected, not in the area order
            // of the data list.
            if (ChartDisplayRectangleList.Count > 0)
            {
                foreach (Rectangle rectangle in ChartDisplayRectangleList)
                {
                    g.DrawRectangle(penRed, rectangle);
                }
            }

            // Any GraphicsPath entries are outlined with the same red pen after the rectangles.
            if (ChartDisplayGraphicsPathList.Count > 0)
            {
                foreach (GraphicsPath path in ChartDisplayGraphicsPathList)
                {
                    g.DrawPath(penRed, path);
                }
            }
        }

        /// <summary>
        /// The first checked draw-rectangles menu item wins, in the order ENC, MCG, RNC, IMG. This
        /// is the same order GetMasterCatalogue uses, so the chart type matches the catalogue.
        /// </summary>
        private ChartType GetChartType()
        {
            if (menuEncDrawRectangles.Checked) return ChartType.ENC;
            else if (menuMcgDrawRectangles.Checked) return ChartType.MCG;
            else if (menuRncDrawRectangles.Checked) return ChartType.RNC;
            else if (menuImgDrawRectangles.Checked) return ChartType.IMG;
            else
                return ChartType.Unknown;
        }

        /// <summary>
        /// Scans all twelve by-purpose, by-scale and by-area menu items in family order, and the
        /// first checked one wins. It does not check which family GetChartType picked.
        /// </summary>
        private RectangleType GetRectangleType()
        {
            if (menuEncDrawRectanglesByPurpose.Checked) return RectangleType.Purpose;
            else if (menuEncDrawRectanglesByScale.Checked) return RectangleType.Scale;
            else if (menuEncDrawRectanglesByArea.Checked) return RectangleType.Area;
            else if (menuMcgDrawRectanglesByPurpose.Checked) return RectangleType.Purpose;
            else if (menuMcgDrawRectanglesByScale.Checked) return RectangleType.Scale;
            else if (menuMcgDrawRectanglesByArea.Checked) return RectangleType.Area;
            else if (menuRncDrawRectanglesByPurpose.Checked) return RectangleType.Purpose;
            else if (menuRncDrawRectanglesByScale.Checked) return RectangleType.Scale;
            else if (menuRncDrawRectanglesByArea.Checked) return RectangleType.Area;
            else if (menuImgDrawRectanglesByPurpose.Checked) return RectangleType.Purpose;
            else if (menuImgDrawRectanglesByScale.Checked) return RectangleType.Scale;
            else if (menuImgDrawRectanglesByArea.Checked) return RectangleType.Area;
            else
                return RectangleType.None;
        }

        /// <summary>
        /// Returns the master catalogue for the first checked family, in the same order as
        /// GetChartType.
        /// </summary>
        private ClassCatalogues GetMasterCatalogue()
        {
            if (menuEncDrawRectangles.Checked)
                return MasterEncChartCatalogue;
            else if (menuMcgDrawRectangles.Checked)
                return MasterMcgChartCatalogue;
            else if (menuRncDrawRectangles.Checked)
                return MasterRncChartCatalogue;
            else if (menuImgDrawRectangles.Checked)
                return MasterImgChartCatalogue;

            // With no family checked there is no catalogue, and DrawChartRectangles stops.
            return null;
        }

        /// <summary>
        /// Returns the scale list held by the scales form for the chart type. For Unknown it
        /// returns a new empty list, which DrawChartRectangles treats as having nothing to draw.
        /// </summary>
        private List<uint> GetCatalogueScaleList(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.ENC: return formEncScales.ScaleList;
                case ChartType.MCG: return formMcgScales.ScaleList;
                case ChartType.RNC: return formRncScales.ScaleList;
                case ChartType.IMG: return formImgScales.ScaleList;
            }

            return new List<uint>();
        }

        /// <summary>
        /// Same mapping as the scale list, but taken from each family's areas form.
        /// </summary>
        private List<uint> GetCatalogueAreaList(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.ENC: return formEncAreas.AreaList;
                case ChartType.MCG: return formMcgAreas.AreaList;
                case ChartType.RNC: return formRncAreas.AreaList;
                case ChartType.IMG: return formImgAreas.AreaList;
            }

            return new List<uint>();
        }

        /// <summary>
        /// Returns the single draw scale for the chart type, or 0 for Unknown. The caller reads 0
        /// as no single scale and falls back to the full scale list.
        /// </summary>
        private uint GetCatalogueDrawScale(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.ENC: return formEncScales.DrawScale;
                case ChartType.MCG: return formMcgScales.DrawScale;
                case ChartType.RNC: return formRncScales.DrawScale;
                case ChartType.IMG: return formImgScales.DrawScale;
            }

            return 0;
        }

        /// <summary>
        /// Returns the single draw area for the chart type, or 0 for Unknown, which the caller
        /// reads as no single area.
        /// </summary>
        private uint GetCatalogueDrawArea(ChartType chartType)
        {
            switch (chartType)
            {
                case ChartType.ENC: return formEncAreas.DrawArea;
                case ChartType.MCG: return formMcgAreas.DrawArea;
                case ChartType.RNC: return formRncAreas.DrawArea;
                case ChartType.IMG: return formImgAreas.DrawArea;
            }

            return 0;
        }

        /// <summary>
        /// Clears the whole surface with one color from the named color table. The "TRNSP" entry is
        /// used while bNciCreateTiles is set; otherwise the color follows the brightness setting. A
        /// failure is logged as Error0119 and the surface is left as it was.
        /// </summary>
        private void EraseBackground(Graphics g)
        {
            try
            {
                if (bNciCreateTiles)
                {
                    g.Clear(ClassColors.Colors.GetColor("TRNSP"));
                }
                else
                {
                    // Only "Night" and "Dusk" get their own colors; any other brightness value
                    // uses the "NODTA" entry.
                    string bright = GetBrightness();

                    if (bright == "Night")
                    {
                        g.Clear(ClassColors.Colors.GetColor("CHBLK"));
                    }
                    else if (bright == "Dusk")
                    {
                        g.Clear(ClassColors.Colors.GetColor("CHGRD"));
                    }
                    else
                    {
                        g.Clear(ClassColors.Colors.GetColor("NODTA"));
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0119", "FormMarinePlotter", string.Format(".EraseBackground ... g.FillRectangle" + "\r\n" + "{0}", ex.Message));
            }
        }

        /// <summary>
        /// Draws IMG chart data through the RNC drawing path by wrapping it in a ClassRncData. Data
        /// that is not visible draws nothing.
        /// </summary>
        private void DrawIMG(Graphics g, ClassImgData data)
        {
            if (data.visible)
            {
                ClassRncData data1 = new ClassRncData(data);

                // bIMG is true only while DrawRNC runs for this data.
                bIMG = true;
                DrawRNC(g, data1, true);
                bIMG = false;
            }
        }

        #endregion Methods
    }
}
