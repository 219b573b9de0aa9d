/*
 * Timer tick handlers and Tools and NCV menu handlers for the main plot form. Most timer handlers
 * first return early on the shared flags bTerminate, bProgramStarting and bNciCreateTiles. The
 * startup timer starts GPS and AIS, then arms the alarm-check timer (20 s the first time, then
 * re-armed at 1 s by its own handler) and the vessel-draw timer. The vessel-draw timer can move
 * the view centre. It uses followVesselRectangle, which FollowVesselRectangleSet computes and
 * ShouldFollowVessel also reads. Painting goes through paintQueue: the paint timer refreshes the
 * form only when the head of the queue asks for a paint. The Tools handlers open dialogs, scan
 * chart bitmap sizes, bring back off-screen windows and rebuild a broken plot window.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Placeholder handler: it does nothing unless exactly one tile is selected, and then it
        /// only shows a message.
        /// </summary>
        private void NCV_TilesEdit(object sender, EventArgs e)
        {
            // Zero or several selected tiles make this a silent no-op.
            if (ClassTiles.SelectedTileLocations.Count != 1) { return; }
            MessageBox.Show(this, "Not yet implemented.", "NCV tile edit");
        }

        /// <summary>
        /// Shows the text dump of the NCV tile under the last plot mouse position in a modal list
        /// dialog.
        /// </summary>
        private void NCV_TileList(object sender, EventArgs e)
        {
            // Exactly one tile must be selected, so the loop below runs at most once.
            if (ClassTiles.SelectedTileLocations.Count != 1) { return; }
            // The scale is truncated to an integer zoom level, which is used both to map the
            // position to a tile and to build the tile file path.
            int iZoom = (int)this.MP.GetScale();

            // The selected key is not used to find the tile; the path comes from the mouse
            // position stored in plotMouseBU.
            foreach (string sTilePos in ClassTiles.SelectedTileLocations.Keys) {

                double lat = GetLatFromY(this.plotMouseBU.Y);
                double lon = GetLonFromX(this.plotMouseBU.X);
                // Converts the mouse latitude and longitude to tile coordinates at this zoom and
                // maps them to the tile's file path.
                string path = ClassNcvTiles.GetNcvTilePath(ClassTiles.WorldToTilePos(lat, lon, iZoom, false), iZoom);

                // A missing file skips the entry; with a single selected tile that ends the
                // handler without any message.
                if (!File.Exists(path)) { continue; }

                ClassNcvTile? ncv;
                // A tile already loaded for drawing is reused from the draw dictionary, keyed by
                // its file path, instead of opening the file again.
                if (ClassTiles.tileDrawDictionaryNCV.ContainsKey(path)) {
                    ncv = ClassTiles.tileDrawDictionaryNCV[path].ncv;
                } else {
                    // Otherwise a fresh tile object is opened from disk; if opening fails the
                    // handler returns silently.
                    ncv = new ClassNcvTile();
                    if (!ncv.FileOpen(path)) { return; }
                }

                // The null check can only fail when the cached draw entry holds no tile object;
                // only then is the "could not find" message shown.
                if (ncv != null) {
                    using FormNcvTileDataList f = new() {
                        textBox = {
                            Text = ncv.GetTextRepresentation()
                        }
                    };
                    // Puts the caret at the start with no text selected, so the whole dump is not
                    // shown highlighted.
                    f.textBox.Select(0, 0);
                    // Modal dialog; the using declaration disposes it when the handler returns.
                    f.ShowDialog(this);
                    return;
                }

                MessageBox.Show(this, $"Could not find the tile:\r\n\r\n\"{path}\"", "Could not edit the tile.");
                return;
            }
        }

        /// <summary>
        /// Menu toggle: flips the checked state and passes the new state on, so the menu tick and
        /// the edit mode stay in step.
        /// </summary>
        private void NCV_Edit(object sender, EventArgs e)
        {
            this.menuNcvEdit.Checked = !this.menuNcvEdit.Checked;
            this.NcvSelectEditLocation(this.menuNcvEdit.Checked);
        }

        /// <summary>
        /// Placeholder handler that only reports that tile editing is unavailable.
        /// </summary>
        private void NCV_EditTile(object sender, EventArgs e)
        {
            MessageBox.Show(this, "The editor is not implemented yet.", "Could not edit the NCV tile");
        }

        /// <summary>
        /// Drains pending paint work by forcing a synchronous Refresh when the head of paintQueue
        /// asks for a paint. While NCI tiles are being created or tiles are downloading, queued
        /// paints are discarded rather than deferred.
        /// </summary>
        private void Timer_Paint(object? sender, EventArgs e)
        {
            // Clearing the queue means paints requested during tile creation are dropped, not
            // replayed later.
            if (this.bNciCreateTiles) {
                this.paintQueue.Clear();
                return;
            }

            // show the internet connectivity status
            if (ClassInternet.IsConnected) {
                // The connectivity icon is updated on every tick that passes the tile-creation
                // check, even when the paint itself is skipped below.
                this.plotButtonInternet.Image = this.bitmapInternetOn;
            } else {
                this.plotButtonInternet.Image = this.bitmapInternetOff;
            }

            // if downloading tiles, skip the paint
            if (ClassTiles.bDownloadNewOrMissing) {
                // While a download is in progress the queue is emptied, so no stale paint runs
                // once the download ends.
                this.paintQueue.Clear();
                return;
            }

            // skip the paint an I/O is busy
            if (this.paintBusy) {
                // A busy painter leaves the queue intact, so the same work is retried on the next
                // tick.
                return;
            }

            // lock the queue and finish the refresh
            lock (this.paintQueue) {

                // there is work to do?
                if (this.paintQueue.Count <= 0) {
                    // An empty queue means there is nothing to show.
                    return;
                }

                // skip if the first task is no paint
                if (this.paintQueue[0] == PaintMode.None) {
                    // A head entry of None blocks refreshing until something else changes the
                    // queue head.
                    return;
                }

                // skip refresh if busy
                if (this.paintBusy) {
                    // paintBusy is read again once the lock on the queue is held, because it can
                    // differ from the check made before the lock.
                    return;
                }

                // display the refreshed picture
                try {
                    // Refresh invalidates the form and paints it at once. Any exception is only
                    // written to the console, so the timer keeps running.
                    this.Refresh();
                } catch (Exception prob) {
                    Console.WriteLine("Timer_Paint Refresh failed ... {0}", prob.Message);
                }

                // delay slightly for inputs
                this.timerPaint.Interval = 250;
            }
        }

        // called once per second when GPS or AIS is enabled
        private void Timer_GpsAlarmCheck(object? sender, EventArgs e)
        {
            // No alarm work during shutdown or startup; the timer is left running in both cases.
            if (this.bTerminate) { return; }
            if (this.bProgramStarting) { return; }

            // see if any nav feature is enabled
            if ((!ClassGPS.BEnabled) && (!ClassAIS.BEnabled)) {
                // With neither GPS nor AIS enabled the alarm menu colour is reset. The timer is
                // not stopped here, so the check repeats on the next tick.
                this.menuAlarms.BackColor = SystemColors.Control;
                return;
            }

            // stop the timer
            this.timerGpsAlarmCheck.Stop();

            // get alarms locked
            lock (this.timeGpsAlarmCheckLock) {

                // show and log a popup for lost of GPS signal
                if (ClassGPS.BLostFix) {
                    // A lost fix raises an alarm only when GPS is enabled or simulating. The popup
                    // and the log entry are made even when the alarm sound is silenced.
                    if (ClassGPS.BEnabled || ClassGPS.bSimulating) {

                        // show an alarm
                        ShowPopupAlarm("Lost the GPS signal");

                        // make some noise
                        if (!AlarmsSilenced()) {
                            // Only the audible announcement depends on the silence state; popups
                            // and log entries do not.
                            ClassForms.formAlarmGPS.AnnounceLostFix();
                        }

                        // log the loss of fix
                        ClassForms.formGpsLog.LogMessage("Lost fix");
                    }
                }

                // show and log a popup for lost AIS signal
                if (!this.bTerminate) {
                    // The AIS lost-signal alarm needs both the lost flag and AIS enabled.
                    // ClassAIS.LostSignal is called last, after the popup, the sound and the log
                    // entry.
                    if (ClassAIS.bLostSignal && ClassAIS.BEnabled) {

                        // show an alarm
                        ShowPopupAlarm("Lost the A I S signal");

                        // make some noise
                        if (!AlarmsSilenced()) {
                            // Audible AIS alarm, skipped while alarms are silenced.
                            ClassForms.formAlarmAIS.AnnounceLostFix();
                        }

                        // log the loss of signal
                        ClassForms.formGpsLog.LogMessage("Lost the AIS signal");

                        // tell the AIS class
                        ClassAIS.LostSignal();
                    }

                    // check the AIS targets for CPA violations only if nav feature is enabled
                    if (!this.bTerminate) {
                        // A CPA scan needs GPS, AIS and the CPA alarm form all enabled, because
                        // closest approach needs both own-ship and target positions.
                        if (ClassGPS.BEnabled && ClassAIS.BEnabled && ClassForms.formAlarmCPA.IsEnabled()) {
                            ClassAIS.ScanForCPA();
                        }

                        // check for proximity alarms
                        try {
                            // Each proximity check has its own try block and error code, so one
                            // failing check does not block the later checks or the timer restart
                            // at the end.
                            CheckAisProximity();
                        } catch (Exception prob) {
                            // The error is recorded and the remaining checks continue.
                            ClassErrors.Write("Error0379", "FormMarinePlotter", string.Format(".Timer_GpsAlarmCheck ... CheckAisProximity: {0}", prob.Message));
                        }
                    }

                    // bTerminate is checked again before each group, so a shutdown that starts
                    // during these checks stops the remaining work.
                    if (!this.bTerminate) {
                        try {
                            // Chart-object proximity failures are logged under their own error
                            // code.
                            CheckProximityChartObjects();
                        } catch (Exception prob) {
                            ClassErrors.Write("Error0380", "FormMarinePlotter", string.Format(".Timer_GpsAlarmCheck ... CheckProximityChartObjects: {0}", prob.Message));
                        }
                    }

                    // check anchor alarm
                    if (!this.bTerminate) {

                        // show the anchor alarm if anchor alarm
                        if (CheckAnchorAlarm()) {

                            // show alarm message
                            ShowPopupAlarm("Anchor Alarm");

                            // make some noise
                            if (!AlarmsSilenced()) {
                                // The anchor alarm sound is skipped while silenced; the popup and
                                // the log entry still happen.
                                ClassForms.formAlarmAnchor.AnnounceAlarm();
                            }

                            // log an anchor alarm
                            ClassForms.formGpsLog.LogMessage("Anchor Alarm");
                        }

                        // check progress on route and waypoints
                        if (!this.bTerminate) {
                            // Route and waypoint progress is checked before the off-course alarm,
                            // and only while not terminating.
                            CheckProgressAlarm();

                            // check the off course alarm
                            if (!this.bTerminate) {

                                // check for alarm
                                if (CheckCrossTrackAlarm()) {

                                    // fire off the alarm
                                    ShowPopupAlarm("Off Course Alarm");

                                    // save off course error
                                    ClassWaypoints.crossTrackError = (float)GetCrossTrackError();

                                    // sound off a CPA alarm
                                    if (!AlarmsSilenced()) {
                                        // The cross-track error is kept as a float in
                                        // ClassWaypoints but announced truncated to an integer, so
                                        // for example 12.8 is spoken as 12.
                                        ClassForms.formAlarmCrossTrack.AnnounceAlarm((int)ClassWaypoints.crossTrackError);
                                    }

                                    // log off a CPA alarm
                                    ClassForms.formGpsLog.LogMessage("Off course alarm");
                                }

                                // look for silencable alarms
                                if (!this.alarmSilence.Enabled) {

                                    // scan the chart object alarm list for silence-able alarms
                                    foreach (ClassAisVesselData aisObCheck in this.proximityEncAlarmDataList) {
                                        // Alarm types None and Skip are not silenceable; any other
                                        // type on a chart-object entry enables the silence
                                        // control. The break stops at the first match.
                                        if ((aisObCheck.alarmType != ClassAIS.AlarmType.None) && (aisObCheck.alarmType != ClassAIS.AlarmType.Skip)) {
                                            this.alarmSilence.Enabled = true;
                                            break;
                                        }
                                    }
                                }

                                // look for silencable alarms
                                if (!this.alarmSilence.Enabled) {

                                    // scan the AIS alarm list for silence-able alarms
                                    foreach (ClassAisVesselData aisObCheck in this.proximityAisAlarmDataList) {
                                        // Same scan over the AIS proximity list; it runs only if
                                        // the chart-object scan did not already enable silencing.
                                        if ((aisObCheck.alarmType != ClassAIS.AlarmType.None) && (aisObCheck.alarmType != ClassAIS.AlarmType.Skip)) {
                                            this.alarmSilence.Enabled = true;
                                            break;
                                        }
                                    }
                                }

                                // look for CPA silencable alarm
                                if (!this.alarmSilence.Enabled && ClassCPA.alarms.Count > 0) {
                                    // Any pending CPA alarm also makes the silence control
                                    // available.
                                    this.alarmSilence.Enabled = true;
                                }

                                // reset alarms if they do not exist
                                if (!this.alarmSilence.Enabled) {
                                    // Indicators are cleared only when none of the three sources
                                    // (chart objects, AIS proximity, CPA) holds a silenceable
                                    // alarm.
                                    this.ClearAlarmIndicators();
                                }
                            }
                        }
                    }
                }

                // start the timer
                this.timerGpsAlarmCheck.Interval = 1000;
                // The timer is re-armed at one second, which also replaces the 20 s first interval
                // set at startup. It restarts even when bTerminate made the checks above stop
                // early.
                this.timerGpsAlarmCheck.Start();
                // Repaints the menu strip so colour changes from the alarm handling show at once.
                this.menuStrip.Refresh();
            }
        }

        /// <summary>
        /// One-shot timer: it stops itself and then turns alarm silencing off, so silencing lasts
        /// one timer interval.
        /// </summary>
        private void Timer_AlarmSilence(object? sender, EventArgs e)
        {
            if (this.bTerminate) { return; }
            if (this.bProgramStarting) { return; }
            // Stopping first keeps the handler from firing again before it is restarted elsewhere.
            this.timerAlarmSilence.Stop();
            AlarmSilence(false);
        }

        /// <summary>
        /// Each tick requests a vessel redraw. In simulation it can also shift the view centre so
        /// the vessel leads in its direction of travel, or blink the vessel symbol.
        /// </summary>
        private void Timer_ShouldDrawAisGps(object? sender, EventArgs e)
        {
            // trap for commonly used variables
            if (this.bTerminate) { return; }
            // These early returns happen before the timer is stopped, so it keeps ticking and
            // tries again next interval.
            if (this.bNciCreateTiles) { return; }
            if (this.bProgramStarting) { return; }
            // A paint mode already pending makes this tick wait, so vessel redraws do not pile up
            // behind other paint work.
            if (this.paintMode != PaintMode.None) { return; }
            // stop the timer
            timerShouldDrawAisGps.Stop();

            // allow tool bar use
            if (ClassBitmaps.MasterBitmapExists()) {
                // The CF and TT tool buttons are enabled exactly when GPS is enabled, and only
                // once a master bitmap exists.
                this.plotButtonCF.Enabled = ClassGPS.BEnabled;
                this.plotButtonTT.Enabled = ClassGPS.BEnabled;

                // if GPS and AIS are off, clear "busy" message
                if ((!ClassAIS.BEnabled) && (!ClassGPS.BEnabled)) {
                    // The wait label is cleared only if it shows simulation text, so other wait
                    // messages are left alone.
                    if (this.labelWait.Text.Contains("Simulating")) {
                        ShowWait(false, "", true, true);
                    }
                } else {
                    // View following and symbol blinking run only while GPS simulation is active.
                    if (ClassGPS.bSimulating) {
                        try {
                            // Displaying Centered|Progress at following vessel
                            if ((this.menuDisplayFollowingVesselEnabled.Checked) && (this.menuDisplayFollowingVesselProgress.Checked) && ShouldFollowVessel()) {
                                // adjust the center so that the vessel stays the in the better 1/4 of its display
                                // only do this if the vessel really moved

                                if (ClassGPS.GetSOG() >= 1.0f) {
                                    // get current vessel position
                                    double lat = ClassGPS.latFix;
                                    // All positions below are in plot pixels, converted from the
                                    // fix latitude and longitude.
                                    double lon = ClassGPS.lonFix;
                                    int vx = (int)GetXfromLon(lon);
                                    int vy = (int)GetYfromLat(lat);
                                    // The follow rectangle comes from FollowVesselRectangleSet;
                                    // its half and quarter sizes set how far the view centre
                                    // moves.
                                    Rectangle boundary = this.followVesselRectangle;
                                    int height = boundary.Height;
                                    int width = boundary.Width;
                                    // Integer halves; with an odd width of 881, for example,
                                    // halfWidth is 440.
                                    int halfWidth = width / 2;
                                    int halfHeight = height / 2;
                                    int quarterHeight = height / 4;
                                    int boundaryMiddleY = boundary.Top + halfHeight;
                                    // The COG is truncated to whole degrees and split into eight
                                    // 45° sectors centred on the compass points: 350° and 10° fall
                                    // in "up", 30° in "up-right". A negative COG matches no
                                    // sector, so vx and vy stay unchanged and the view centres on
                                    // the vessel.
                                    float heading = (int)ClassGPS.GetCOG();

                                    // adjust the view center
                                    if ((337.5 < heading) || ((0.0 <= heading) && (heading < 22.5))) {
                                        // up
                                        if (vy > boundary.Bottom) {
                                            // Vessel below the rectangle: with Top 50, Bottom 650,
                                            // halfHeight 300 and vy 700, vy becomes 700 − (300 −
                                            // 51) = 451. The new centre is 249 pixels above the
                                            // vessel, leaving it in the lower part of the view
                                            // with room ahead.
                                            vy = vy - (halfHeight - (1 + vy - boundary.Bottom));
                                        } else if (vy < boundary.Top) {
                                            vy = vy - (halfHeight - (1 + boundary.Top - vy));
                                        } else {
                                            // Inside the vertical bounds no recentre is needed;
                                            // the goto still requests a vessel redraw and restarts
                                            // the timer.
                                            goto resumeTimer;
                                        }
                                    } else if ((22.5 <= heading) && (heading < 67.5)) {
                                        // up-right ==> right and up
                                        if (vx > boundary.Right) {
                                            // Vessel past the right edge: with Right 950,
                                            // halfWidth 450 and vx 1000, vx becomes 1000 + (450 −
                                            // 51) = 1399, putting the new centre ahead of the
                                            // vessel.
                                            vx = vx + (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx + (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            // Inside the horizontal bounds the centre still moves
                                            // halfWidth − 1 to the right of the vessel, so the
                                            // vessel ends up near the left of the view.
                                            vx = vx + (halfWidth - 1);
                                        }
                                        // In the diagonal sectors the vertical shift is halfHeight
                                        // − 1 whenever vy is off the middle row; a vessel exactly
                                        // on the middle row skips recentring entirely.
                                        if (vy > boundaryMiddleY) {
                                            vy = vy - (halfHeight - 1);
                                        } else if (vy < boundaryMiddleY) {
                                            vy = vy - (halfHeight - 1);
                                        } else {
                                            // The goto also discards the horizontal shift already
                                            // computed for this sector.
                                            goto resumeTimer;
                                        }
                                    } else if ((67.5 <= heading) && (heading < 112.5)) {
                                        // right
                                        if (vx > boundary.Right) {
                                            // East sector: only the horizontal position is
                                            // adjusted, with the same formula as the up-right
                                            // sector.
                                            vx = vx + (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx + (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            goto resumeTimer;
                                        }
                                    } else if ((112.5 <= heading) && (heading < 157.5)) {
                                        // down-right ==> right and down
                                        if (vx > boundary.Right) {
                                            // In the down-right sector a vessel on the middle row
                                            // has no goto, so the view still recentres with only
                                            // the horizontal shift.
                                            vx = vx + (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx + (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            vx = vx + (halfWidth - 1);
                                        }
                                        // Moving down, the centre goes halfHeight − 1 below the
                                        // vessel.
                                        if (vy > boundaryMiddleY) {
                                            vy = vy + (halfHeight - 1);
                                        } else if (vy < boundaryMiddleY) {
                                            vy = vy + (halfHeight - 1);
                                        }
                                    } else if ((157.5 <= heading) && (heading < 202.5)) {
                                        // down
                                        if (vy > boundary.Bottom) {
                                            // Mirror of the "up" sector: the centre moves below
                                            // the vessel by halfHeight minus its overshoot past
                                            // the edge.
                                            vy = vy + (halfHeight - (1 + vy - boundary.Bottom));
                                        } else if (vy < boundary.Top) {
                                            vy = vy + (halfHeight - (1 + boundary.Top - vy));
                                        } else {
                                            goto resumeTimer;
                                        }
                                    } else if ((202.5 <= heading) && (heading < 247.5)) {
                                        // down-left ==> left and down
                                        if (vx > boundary.Right) {
                                            // Westward sectors subtract the horizontal shift, so
                                            // the centre lies to the left of the vessel.
                                            vx = vx - (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx - (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            // Inside the horizontal bounds the centre moves
                                            // halfWidth − 1 to the left of the vessel.
                                            vx = vx - (halfWidth - 1);
                                        }
                                        // Down-left: the centre moves halfHeight − 1 below the
                                        // vessel unless it sits exactly on the middle row, which
                                        // skips recentring.
                                        if (vy > boundaryMiddleY) {
                                            vy = vy + (halfHeight - 1);
                                        } else if (vy < boundaryMiddleY) {
                                            vy = vy + (halfHeight - 1);
                                        } else {
                                            goto resumeTimer;
                                        }
                                    } else if ((247.5 <= heading) && (heading < 292.5)) {
                                        // left
                                        if (vx > boundary.Right) {
                                            // West sector: horizontal adjustment only, mirroring
                                            // the east sector.
                                            vx = vx - (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx - (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            goto resumeTimer;
                                        }
                                    } else if ((292.5 <= heading) && (heading < 337.5)) {
                                        // up-left ==> left and up
                                        if (vx > boundary.Right) {
                                            // Up-left: the horizontal shift uses the same formula
                                            // as the other westward sectors.
                                            vx = vx - (halfWidth - (1 + vx - boundary.Right));
                                        } else if (vx < boundary.Left) {
                                            vx = vx - (halfWidth - (1 + boundary.Left - vx));
                                        } else {
                                            vx = vx - (halfWidth - 1);
                                        }
                                        if (vy > boundaryMiddleY) {
                                            // This sector moves the centre up by quarterHeight − 1
                                            // rather than halfHeight − 1, a smaller lead than the
                                            // other diagonals; the middle row gets no vertical
                                            // shift but still recentres.
                                            vy = vy - (quarterHeight - 1);
                                        } else if (vy < boundaryMiddleY) {
                                            vy = vy - (quarterHeight - 1);
                                        }
                                    }

                                    // convert the proposed new view center to Lat/Lon
                                    lat = GetLatFromY(vy);
                                    // The shifted pixel point is turned back into latitude and
                                    // longitude for the new view centre.
                                    lon = GetLonFromX(vx);
                                    // SetCenter is called with false as its third argument,
                                    // followed by an explicit redraw request.
                                    SetCenter(lat, lon, false);
                                    this.ShouldRedraw();

                                }

                            } else {
                                // The else branch runs when progress following is off or
                                // ShouldFollowVessel declines to follow. If blinking is enabled,
                                // the vessel symbol's pen colours are inverted on each tick.
                                if (this.gpsVesselSymbol != null) {
                                    if (ClassForms.formVesselSettings.checkBoxBlink.Checked) {
                                        // Every symbol element is inverted, so two ticks restore
                                        // the original colour.
                                        foreach (ClassSymbolData symData in this.gpsVesselSymbol.symbolData) {
                                            Color color = symData.pen.Color;
                                            // Each channel is subtracted from 255: (0, 128, 255)
                                            // becomes (255, 127, 0) and then back. FromArgb with
                                            // three channels always sets alpha to 255.
                                            byte red = (byte)(255 - color.R);
                                            byte grn = (byte)(255 - color.G);
                                            byte blu = (byte)(255 - color.B);
                                            symData.pen.Color = Color.FromArgb(red, grn, blu);
                                        }
                                    }

                                }
                            }
                        } catch (Exception prob) {
                            // Exceptions from following or blinking are logged; the redraw request
                            // and timer restart after the label still run.
                            ClassErrors.Log("Error0381", "FormMarinePlotter", string.Format(".Timer_ShouldDrawVessels ... {0}/r/n{1}", prob.Message, prob.StackTrace));
                        }
                    }
                }
            }

            // redraw to show a new position of the vessels
            resumeTimer:
            SetPaintMode(PaintMode.DrawVessel);

            // resume the countdown
            timerShouldDrawAisGps.Start();
        }

        /// <summary>
        /// Housekeeping tick: handles a close request from the single-instance host, keeps the
        /// sleep setting applied, runs a pending redraw and hides the object label.
        /// </summary>
        private void Timer_ShouldRedraw(object? sender, EventArgs e)
        {
            // Skipped during shutdown, startup and NCI tile creation.
            if (this.bTerminate) { return; }
            if (this.bProgramStarting) { return; }
            if (this.bNciCreateTiles) { return; }

            // check for shared memory close request
            if (ThisIsClient()) {
                // Only a client instance checks the host. Shared text of exactly "CLOSED" closes
                // this form, and the rest of the tick is skipped.
                if (this.classSingleInstanceHost.Running()) {
                    if (this.classSingleInstanceHost.Read() == "CLOSED") {
                        this.Close();
                        return;
                    }
                }
            }

            // reset the sleep delay
            if (this.formSettings.KeepDisplayOn) {
                // The sleep setting is applied again on every tick, so a change to KeepDisplayOn
                // takes effect within one interval.
                ClassNativeMethods.PreventSleep();
            } else {
                ClassNativeMethods.AllowSleep();
            }

            // check if a redraw is neeed
            if ((this.timerShouldRedraw.Tag != null)) {

                // erase the tag and redraw
                this.timerShouldRedraw.Tag = null;
                // The timer's Tag works as a one-shot redraw flag: any non-null value asks for one
                // redraw, and it is cleared before ShouldRedraw runs.
                ShouldRedraw();
            }

            // erase the object information display
            if (this.labelObject.Visible) {
                // The object information label is hidden on each tick, so it stays visible for at
                // most about one interval.
                this.labelObject.Hide();
            }

            // trap for update visibles on the redraws
            if (this.bUpdateVisibles) {
                // The flag is reset before the display filter updates, so one request gives one
                // update.
                this.bUpdateVisibles = false;
                ClassForms.formObjectDisplayFilter.UpdateVisibles();
                return;
            }
        }

        /// <summary>
        /// Polls the error store: errors go to SetHasErrors, and no errors disables the error
        /// button and resets its colour.
        /// </summary>
        private void Timer_ErrorCheck(object? sender, EventArgs e)
        {
            if (this.bTerminate) { return; }
            if (this.bProgramStarting) { return; }
            if (this.bNciCreateTiles) { return; }

            // look for any program errors
            if (ClassErrors.HasErrors()) {
                // SetHasErrors can be called from other threads and does its own marshalling.
                SetHasErrors();
            } else {
                // reset the error button if there are no errors
                if (this.plotButtonErrors.Enabled) {
                    // The reset runs only while the button is enabled, so the info bar is not
                    // repainted on every error-free tick.
                    this.plotButtonErrors.BackColor = SystemColors.Control;
                    this.plotButtonErrors.Enabled = false;
                    this.plotInfoBar.Refresh();
                }
            }
        }

        // This method is a delegate to make the call thread safe
        public void SetHasErrors()
        {
            // When called off the UI thread, it re-invokes itself on the plot thread through
            // Invoke, which waits for that call to finish.
            if (this.plotInfoBar.InvokeRequired) {
                // thread safe call
                SetHasErrorsDelegate thisDelegate = new(SetHasErrors);
                // The marshalled call does the real work, so this call returns without repeating
                // it.
                this.Invoke(thisDelegate);
                return;
            }

            // do not show while converting CM93 to MCG
            if (ClassForms.formCM93toMCG == null) {
                // No error indicator is shown until the CM93 converter form exists, nor while it
                // is converting.
                return;
            }        
            if (ClassForms.formCM93toMCG.IsConverting()) {
                return;
            }

            // enable the error button if errors
            if (!this.plotButtonErrors.Enabled) {
                // Acting only when the button is disabled means repeated calls while errors
                // persist do not change the image again.
                this.plotButtonErrors.Enabled = true;
                // The image alternates between the two error bitmaps each time the button switches
                // from disabled to enabled.
                if (this.plotButtonErrors.Image == this.bitmapDataErrors0) {
                    this.plotButtonErrors.Image = this.bitmapDataErrors1;
                } else {
                    this.plotButtonErrors.Image = this.bitmapDataErrors0;
                }
                // Yellow marks pending errors; Timer_ErrorCheck resets it to the system control
                // colour once errors are gone.
                this.plotButtonErrors.BackColor = Color.Yellow;
            }
        }

        /// <summary>
        /// Computes followVesselRectangle, the pixel area the followed vessel may move in before
        /// the view shifts. Its shape depends on plot orientation.
        /// </summary>
        private void FollowVesselRectangleSet()
        {
            try {
                // set the vessel follow rectangle 6% from the plot edge
                if (this.selectedPlotOrientation == 0) {
                    // Orientation 0 uses a 6% inset on each side with a 20-pixel minimum: W = 1000
                    // gives 60, while W = 200 gives 12, raised to 20.
                    int hBorder = (int)(0.06 * this.W);
                    if (hBorder < 20) { hBorder = 20; }

                    // The vertical inset uses the plot height H, with the same 6% rule and
                    // 20-pixel minimum.
                    int vBorder = (int)(0.06 * this.H);
                    if (vBorder < 20) { vBorder = 20; }

                    int hDouble = hBorder + hBorder;
                    int vDouble = vBorder + vBorder;
                    // For W = 1000 and H = 800 the rectangle is (60, 48, 880, 704).
                    this.followVesselRectangle = new Rectangle(hBorder, vBorder, this.W - hDouble, this.H - vDouble);
                } else {
                    // Other orientations use a square with a side of half the plot width, centred
                    // in the plot client area: a 1000 × 800 client gives side 500 at (250, 150).
                    int dimension = this.W / 2;
                    int left = (this.plot.ClientRectangle.Width - dimension) / 2;
                    int top = (this.plot.ClientRectangle.Height - dimension) / 2;
                    // The centring uses the control's client size, while the side uses W.
                    this.followVesselRectangle = new Rectangle(left, top, dimension, dimension);
                }
            } catch (Exception prob) {
                ClassErrors.Write("Error0382", "FormMarinePlotter", String.Format(".FollowVesselRectanglSet ... {0}\r\n{1}", prob.Message, prob.StackTrace));
            }
        }

        /// <summary>
        /// Returns true only in progress mode when the vessel is outside the follow rectangle. In
        /// centred mode, and near the next waypoint, it recentres the view itself and returns
        /// false.
        /// </summary>
        private bool ShouldFollowVessel()
        {

            // trap for following disabled
            if (!this.menuDisplayFollowingVesselEnabled.Checked) {
                // Following off or a minimized window means no view changes.
                return false;
            }

            // trap for minimized window
            if (this.WindowState == FormWindowState.Minimized) {
                return false;
            }

            // get current vessel position
            double lat = ClassGPS.latFix;
            // Screen coordinates of the current fix, compared with the follow rectangle and the
            // last followed point.
            double lon = ClassGPS.lonFix;
            int xx = (int)GetXfromLon(lon);
            int yy = (int)GetYfromLat(lat);

            // look for stationary vessel
            if (this.menuDisplayFollowingVesselCentered.Checked) {

                // get signed dimensions 
                int dx = this.priorFollowVesselPoint.X - xx;
                // Movement is measured against the screen point saved after the last recentre, so
                // any pixel change counts as movement.
                int dy = this.priorFollowVesselPoint.Y - yy;

                // trap for zero movement
                if ((dx == 0) && (dy == 0)) {
                    // No pixel change means no recentre and no redraw.
                    return false;
                }

                // move the center to the new vessel
                // change to center following the vessel
                SetCenter(lat, lon, false);

                // save the potential change in center
                this.priorFollowVesselPoint.X = (int)GetXfromLon(lon);
                // The vessel's pixel position is recomputed after SetCenter, so the saved point is
                // in the new view's coordinates for the next comparison.
                this.priorFollowVesselPoint.Y = (int)GetYfromLat(lat);

                // refresh the window
                this.SetPaintMode(PaintMode.StartRedraw);

                // Centred mode always returns false, since the recentre is done here and the
                // caller's progress logic is not needed.
                return false;
            }

            // follow if the vessel left the follow rectangle
            if (!this.followVesselRectangle.Contains(xx, yy)) {
                // Leaving the rectangle is the only case that returns true, which lets the caller
                // apply the heading-based shift.
                return true;
            }


            // center on the vessel if close to next waypoint
            if (ClassWaypoints.NextWaypoint != null) {

                // get waypoint data
                ClassWaypoint wp = ClassWaypoints.NextWaypoint;
                // Pixel position of the next waypoint in the current view.
                int wpx = (int)GetXfromLon(wp.lon);
                int wpy = (int)GetYfromLat(wp.lat);

                // trap for waypoint near center
                int plotCenterX = this.followVesselRectangle.X + this.followVesselRectangle.Width / 2;
                // The rectangle centre stands for the plot centre, which matters in the square
                // layout used by other orientations.
                int plotCenterY = this.followVesselRectangle.Y + this.followVesselRectangle.Height / 2;
                // A waypoint within a 200 × 200 pixel box around that centre is taken as already
                // centred, so no recentre repeats.
                if ((plotCenterX - 100 < wpx) && (wpx < plotCenterX + 100)) {
                    if ((plotCenterY - 100 < wpy) && (wpy < plotCenterY + 100)) {
                        return false;
                    }
                }

                // get distance to waypoint
                int dx = wpx - xx;
                int dy = wpy - yy;
                // Straight-line pixel distance: dx 30 and dy 40 give 50.
                int distance = (int)Math.Sqrt(dx * dx + dy * dy);

                // center if close
                if ((distance < (this.followVesselRectangle.Width / 2)) && (distance < (this.followVesselRectangle.Height / 2))) {

                    // The view centres on the waypoint when the vessel is closer to it than half
                    // the rectangle's width and half its height.
                    SetCenter(wp.lat, wp.lon, false);

                    // refresh the window
                    this.SetPaintMode(PaintMode.StartRedraw);

                    return false;
                }
            }

            // Vessel inside the rectangle and not near a waypoint: no follow.
            return false;
        }

        /// <summary>
        /// Enables or disables the fit-chart and image-picker buttons depending on whether any
        /// chart list has entries or NCV or NCO tile drawing is on, then updates the zoom controls.
        /// </summary>
        private void Timer_ToolButtonsEnable(object sender, EventArgs e)
        {

            // trap for commonly used variables
            if (this.bTerminate) { return; }
            // Skipped during startup, shutdown and NCI tile creation.
            if (this.bProgramStarting) { return; }
            if (this.bNciCreateTiles) { return; }
            // turn on buttons for image processing and scaling

            // is there anything to process or view?
            if (ClassENC.EncList.Count > 0 ||
                ClassIMG.ImgList.Count > 0 ||
                ClassRNC.RncList.Count > 0 ||
                ClassMCG.McgList.Count > 0 ||
                this.menuTilesDisplayNCV.Checked ||
                this.tilesNcoDraw.Checked
            ) {
                // Fit-chart is available whenever there is something to view.
                this.plotButtonFitChart.Enabled = true;
                // The image picker is not allowed during MCG editing or while following the
                // vessel.
                this.plotButtonIP.Enabled = !ClassForms.formMcgEditor.EditEnabled() && !this.menuDisplayFollowingVesselEnabled.Checked;
                // When the picker becomes disallowed while checked, it is unchecked and its picker
                // form hidden, without asking for an overlay redraw.
                if (!this.plotButtonIP.Enabled && this.plotButtonIP.Checked) {
                    // do not redraw the overlay
                    this.plotButtonIP.Checked = false;
                    this.plotButtonIP.Image = this.bitmapImagePickerOff;
                    if (this.formObjectInformationPicker != null) {
                        this.formObjectInformationPicker.Hide();
                    }
                }
            } else {
                // erase the overlay text
                if (this.plotButtonIP.Checked) {
                    // With nothing to view, a checked picker first requests a new overlay so its
                    // overlay text is erased.
                    this.ShouldDrawNewOverlay();
                }

                // there is nothing to process or view
                this.plotButtonFitChart.Enabled = false;
                // The picker is reset only if enabled, so repeated ticks do not rewrite its state.
                if (this.plotButtonIP.Enabled) {
                    this.plotButtonIP.Enabled = false;
                    this.plotButtonIP.Checked = false;
                    this.plotButtonIP.Image = this.bitmapImagePickerOff;
                }
                // The picker form is hidden on every tick that finds nothing to view.
                if (this.formObjectInformationPicker != null) {
                    this.formObjectInformationPicker.Hide();
                }
            }
            // Zoom control state is updated on every pass that clears the guards, whichever branch
            // ran.
            this.ZoomEnable();
        }

        // this method is called once per second to update route data
        private void Timer_RouteData(object? sender, EventArgs e)
        {
            // Skipped during shutdown and startup, and when no next waypoint is set.
            if (this.bTerminate) { return; }
            if (this.bProgramStarting) { return; }

            // get next WPT
            ClassWaypoint? wp = ClassWaypoints.NextWaypoint;
            // Without a next waypoint no route distance, time to go or ETA is computed.
            if (wp == null) { return; }

            // get distance to next WPT
            double distance = ClassMercatorProjection.GetDistance(ClassGPS.latFix, ClassGPS.lonFix, wp.lat, wp.lon);

            // get number if waypoint is displayed
            if (!this.navBarWaypointDTG.Text.Contains("DTG")) {
                try {
                    // When the waypoint DTG label holds a number instead of its "DTG" placeholder,
                    // that number replaces the computed distance. A parse failure keeps the
                    // computed value.
                    distance = double.Parse(this.navBarWaypointDTG.Text, System.Globalization.CultureInfo.InvariantCulture);
                } catch (Exception) {
                }
            }

            // add to remaining distance in route
            distance += ClassRoute.GetRemainingDistance();

            // set distance to go
            this.SetDTG(distance, this.navBarRouteDTG);

            // get speed over ground to compute time to go
            float sog;
            // While a goto or route is active the speed is VMG from the VMG form, otherwise SOG
            // from GPS.
            if (ClassWaypoints.IsGotoStarted || ClassRoute.IsStarted) {
                sog = ClassForms.formVMG.GetVMG(); // use VMG instead of SOG
            } else {
                sog = ClassGPS.GetSOG();
            }
            // A speed of zero shows TTG as unknown (-1 days) and the ETA as DateTime.MaxValue, so
            // no division by zero happens. A speed that shows as 0.0, or none (the VMG on the
            // waypoint itself is NaN), counts as zero: its time to go would overflow.
            if (float.IsNaN(sog) || Math.Abs(sog) < 0.05f) {
                this.SetTTG(-1, 0, 0, 0, this.navBarRouteTTG);
                this.SetETA(DateTime.MaxValue);
                return;
            }

            // get time to go: the distance is in km, the speed in knots
            double hours = distance / 1.852 / sog;
            // Splits fractional hours into whole days, hours, minutes and seconds by truncation:
            // 27.51 h gives 1 d, 3 h (3.51), 30 min (30.6) and 36 s.
            int days = (int)(hours / 24.0);
            double hrRemain = hours - 24 * days;
            int hr = (int)hrRemain;
            double mRemain = (hrRemain - hr) * 60;
            int m = (int)mRemain;
            double sRemain = (mRemain - m) * 60;
            // Seconds are truncated, so the TTG can be up to one second short.
            int s = (int)sRemain;

            // set the time to go
            this.SetTTG(days, hr, m, s, this.navBarRouteTTG);

            // set the estimated time of arrival
            DateTime eta = DateTime.UtcNow + new TimeSpan(days, hr, m, s);
            // The ETA is measured from UTC now, so it is a UTC time.
            this.SetETA(eta);
        }

        // this method is called from the program startup
        private void Timer_StartGpsAis(object? sender, EventArgs e)
        {
            // stop timer
            this.timerStartGpsAis.Stop();

            // start GPS if configured
            if (ClassConfiguration.bGPS) {
                // GPS start also applies the saved follow mode. Any setting other than Centered or
                // Progress leaves the follow menu items as they are.
                ClassForms.formGPS.ShouldStartGPS();
                // follow centered or progress as set in the settings
                if (this.formSettings.FollowingVessel == FormMarinePlotter.FollowingVessel.Centered) {
                    // The two follow modes exclude each other, so one is unchecked before the
                    // other is checked.
                    menuDisplayFollowingVesselProgress.Checked = false;
                    menuDisplayFollowingVesselCentered.Checked = true;
                    this.SetFollowing(true, true);

                } else if (this.formSettings.FollowingVessel == FormMarinePlotter.FollowingVessel.Progress) {
                    menuDisplayFollowingVesselCentered.Checked = false;
                    menuDisplayFollowingVesselProgress.Checked = true;
                    this.SetFollowing(true, true);
                }
                // The first alarm check waits 20 s; Timer_GpsAlarmCheck re-arms itself at 1 s
                // after each run.
                this.timerGpsAlarmCheck.Interval = 20000;  // first time 20 seconds
                this.timerGpsAlarmCheck.Start();
            }

            // start AIS if configured
            if (ClassConfiguration.bAIS) {
                // AIS starts independently of GPS.
                ClassForms.formAIS.ShouldStartAIS();
            }

            // start the GPS/AIS draw mode
            if (ClassConfiguration.bAIS || ClassConfiguration.bGPS) {
                // The vessel-draw timer starts if either source is configured.
                this.timerShouldDrawAisGps.Start();
            }
        }

        // wait for the resize to finish before elaborate redraws
        private void Timer_ResizeRedraw(object? sender, EventArgs e)
        {
            // check if resize is finished
            if (!this.bResizing) {
                // Polls until resizing ends, then stops itself and does one full redraw, so the
                // expensive redraw does not run during the drag.
                this.timerResizeRedraw.Stop();
                this.ShouldRedraw();
            }
        }

        private void Tools_DropDownOpening(object? sender, EventArgs e)
        {
            // disable the web browser while tracing
            if (Tracing()) {
                // The web browser item is only disabled here, never re-enabled; it stays disabled
                // once set.
                this.webBrowserToolStripMenuItem.Enabled = false;
            }

            // start with no error reporting revision menu item
            this.menuToolsReviseErrorReportingSeparator.Visible = false;
            // The error-reporting revision item and its separator are hidden each time the menu
            // opens.
            this.menuToolsReviseErrorReporting.Visible = false;
        }

        private void Tools_Configuration(object? sender, EventArgs e)
        {
            using FormConfiguration f = new();
            // A restart is offered only when the configuration dialog returns OK.
            if (f.ShowDialog(this) == DialogResult.OK) {
                // Declining keeps the program running with the new configuration unapplied until
                // the next start.
                DialogResult dr = MessageBox.Show(this, "Do you want to restart the program now?", "MarinePlotter configuration changed", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No) {
                    return;
                }

                // shut down MarinePlotter
                this.bRestartProgram = true;
                // bRestartProgram is set before Close, so the close path can tell a restart from a
                // normal exit.
                this.Close();
            }
        }

        private void Tools_SymbolEditor(object? sender, EventArgs e)
        {
            // Asks for a full redraw before showing the symbol editor.
            SetPaintMode(PaintMode.StartRedraw);
            ClassForms.formSymbolEditor.Show();
            ClassForms.formSymbolEditor.Activate();
            if (ClassForms.formSymbolEditor.WindowState == FormWindowState.Minimized) {
                // Show and Activate do not restore a minimized window, so it is set back to Normal
                // here.
                ClassForms.formSymbolEditor.WindowState = FormWindowState.Normal;
            }
        }

        // scan the bitmaps to evaluate need for size reductions
        private void Tools_ScanBitmapSizes(object? sender, EventArgs e)
        {
            // start fresh
            this.ShouldTerminate(false);
            // ShouldTerminate(false) resets the stop flag, so an earlier cancel does not abort
            // this scan at once; it is reset again at the end.
            this.SetPaintMode(PaintMode.StartRedraw);

            // folder should be defined
            string rootFolder = ClassRegistry.GetRncRootFolder();
            // Without an RNC root folder there is nothing to scan.
            if (string.IsNullOrWhiteSpace(rootFolder)) {
                MessageBox.Show(this, "The RNC folder is undefined.", "Could not get the bitmap size information");
                return;
            }

            //  scan for files
            string[] files = ClassRNC.GetFilesAnyCase(rootFolder, "*.kap", SearchOption.AllDirectories);
            // The user confirms after seeing how many kap files were found.
            DialogResult dr = MessageBox.Show(this, "Do you want to continue?", string.Format("Found {0} kap-files", files.Length), MessageBoxButtons.YesNo);
            if (dr == DialogResult.No) {
                return;
            }

            // init distribution counter
            uint countFiles = 0;
            // Minimum starts at uint.MaxValue, so if every header is unreadable or zero-sized the
            // report shows that value as the minimum.
            uint maxDimension = 0;
            uint minDimension = uint.MaxValue;
            double avgDimension = 0;
            // Sixteen buckets of 1000 pixels each; bucket 15 also takes every size of 15000 and
            // above.
            uint[] distribution = new uint[16];

            // scan the chart files
            this.ShowWait(true, "Scanning kap-files ... please wait", true, true);
            // One progress step per file, whether or not its header can be read.
            this.ProgressBarSetMaximum(files.Length);
            foreach (string scanFile in files) {

                // DoEvents lets the UI process messages, including a cancel, so bTerminate can
                // change between files.
                Application.DoEvents();
                if (this.bTerminate) { break; }

                // get filtered chart name
                string name = GetChartName(scanFile);

                // set RNC file and get its attribution data
                ClassRncData? rncData = ClassRNC.OpenKapHeader(scanFile);

                // show the chart name
                ShowWait(true, String.Format("Reading RNC {0}", name), true, true);
                // The progress step is taken before the null check, so unreadable files still move
                // the bar.
                this.ProgressBarIncrement();

                // compute bitmap distribution
                if (rncData != null) {
                    // The size is the square root of width × height, the side of a square of equal
                    // area: 6000 × 9600 gives about 7589 pixels.
                    uint bitmapDimension = (uint)Math.Sqrt(rncData.bmW * rncData.bmH);
                    // Integer division gives the thousand-pixel bucket: 7589 goes to bucket 7.
                    uint bitmapH = bitmapDimension / 1000;
                    // Buckets 0 to 14 are indexed directly; larger sizes are grouped in bucket 15.
                    if (bitmapH < 15) {
                        distribution[bitmapH]++;
                    } else {
                        distribution[15]++;
                    }
                    // The maximum includes zero-sized bitmaps, which cannot raise it.
                    if (maxDimension < bitmapDimension) {
                        maxDimension = bitmapDimension;
                    }
                    if (minDimension > bitmapDimension) {
                        // Zero-sized bitmaps are left out of the minimum but still counted in the
                        // average and in bucket 0.
                        if (bitmapDimension > 0) {
                            minDimension = bitmapDimension;
                        }
                    }
                    // The sum is in a double and divided by the count after the loop.
                    avgDimension += bitmapDimension;
                    countFiles++;
                }
            }

            // With no readable headers the average stays 0 instead of dividing by zero.
            if (countFiles > 0) {
                avgDimension /= countFiles;
            } else {
                avgDimension = 0;
            }

            // Hides the wait display before the report dialog appears.
            ShowWait(false, "", true, true);

            // report results
            string distString = "Distribution\r\n";
            // One line per bucket, the index padded to two characters followed by "000": bucket 7
            // with 3 files prints " 7000 : 3".
            for (uint i = 0; i < 16; i++) {
                distString += String.Format("{0,2:D}000 : {1:D}\r\n", i, distribution[i]);
            }

            string report = "";
            // The average is truncated to a whole pixel in the summary.
            report += String.Format("Summary of {0:D} bitmap sizes:\r\n\r\n", countFiles);
            report += String.Format("  - Min {0,10:D} pixels square\r\n", minDimension);
            report += String.Format("  - Avg {0,10:D} pixels square\r\n", (uint)avgDimension);
            report += String.Format("  - Max {0,10:D} pixels square\r\n\r\n", maxDimension);
            report += distString;

            // A cancelled scan still reports the files counted so far, under a different title.
            if (this.bTerminate) {
                MessageBox.Show(this, report, "Bitmap file scan aborted");
            } else {
                MessageBox.Show(this, report, "Bitmap file scan completed");
            }


            // start fresh
            this.ShouldTerminate(false);

        }

        private void Tools_WebBrowser(object sender, EventArgs e)
        {
            // Toggles the browser window: hides it if visible, otherwise builds the page address
            // and shows it.
            if (ClassForms.formWebBrowser.Visible) {
                ClassForms.formWebBrowser.Hide();
            } else {
                // The attribution links form builds the address; an empty or whitespace result
                // shows nothing.
                string address = ClassForms.formAttributionLinks.MakeGoogleMapsDisplayHTM();
                if (string.IsNullOrWhiteSpace(address)) {
                    return;
                }
                // Sets the address before Show, so the window opens on the new page.
                ClassForms.formWebBrowser.SetAddress(address, false, true);
                ClassForms.formWebBrowser.Show();
            }
        }

        // finds off-screen form
        private void Tools_FindForm(object sender, EventArgs e)
        {
            // count off screen forms
            int offScreenCounter = 0;

            // get working area rectangle
            Rectangle rectangle = SystemInformation.WorkingArea;

            // loop thru all the forms
            foreach (Form f in Application.OpenForms) {

                // check for off screen
                int left = f.Location.X;
                // Reads each open form's bounds to compare with the working area of the primary
                // screen.
                int top = f.Location.Y;
                int height = f.Size.Height;
                int width = f.Size.Width;
                // Right and bottom edges are exclusive, so an edge that only touches the working
                // area still counts as off-screen.
                int right = left + width;
                int bottom = top + height;
                // Only forms entirely outside the working area count: a form at x = −500 with
                // width 400 has right −100 ≤ 0 and is moved.
                if ((right <= rectangle.Left) || (bottom <= rectangle.Top) || (left >= rectangle.Right) || (top >= rectangle.Bottom)) {
                    // The form is moved to the top-left of the screen, activated, shown and
                    // restored if minimized.
                    f.Location = new Point(0, 0);
                    f.Activate();
                    f.Show();
                    if (f.WindowState == FormWindowState.Minimized) {
                        f.WindowState = FormWindowState.Normal;
                    }
                    offScreenCounter++;
                }
            }

            // The message appears only when no form was moved.
            if (offScreenCounter == 0) {
                MessageBox.Show(this, string.Format("Could not find any off screen forms."), "Search for off screen forms");
            }
        }

        private void Tools_FixRedX(object sender, EventArgs e)
        {
            // the program could be closing
            if (this.disposed) {
                // Once the form is disposed, no rebuild is tried; only a message is shown.
                MessageBox.Show(this, "The MarinePlotter is closing due to an unknown error that caused the RED X.", "Could not fix the RED X problem.");
                return;
            }

            // confirm the action
            DialogResult dr = MessageBox.Show(this, "At times a MarinePlotter program error might corrupt the program's plot window.\r\n\r\nWhen corrupted,\r\n - the plot background color is WHITE,\r\n - a RED rectangle outlines the plot area,\r\n - a RED X appears between the rectangle corners,\r\n - there might not be an error message, and\r\n - the program cannot display any charts.\r\n\r\nSometimes, this message can appear even if the RED X does not.\r\n\r\nTo fix the problem, the program can create a new plot window.\r\n\r\nDo you what to create a new plot window now?", "Big Red X error recovery", MessageBoxButtons.YesNo, MessageBoxIcon.Stop);
            // Rebuilding is confirmed first.
            if (dr == DialogResult.No) {
                return;
            }

            // replace the windows form
            try {
                // RecoverFromRedX replaces the plot window; any exception is shown to the user and
                // the success message is skipped.
                RecoverFromRedX();
            } catch (Exception prob) {
                // The failure message ends the handler, so the success notice is shown only after
                // a rebuild without exceptions.
                MessageBox.Show(this, prob.Message, "Could not fix the MarinePlotter 'Big Red-X'", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // notify the user
            MessageBox.Show(this, "If you received and \"out of memory\" error, try closing some charts.\r\n\r\nTo redraw the plot, click the [R] refresh button on the plot button bar.\r\n\r\nIf the program repeatedly displays the Big Red-X error, please close and restart the program.\r\n\r\nIf you can reproduce the error, please report the problem and the sequence of operations that recreated the problem.\r\n\r\nSee the \"Help\" menu \"About\" command for the contact email address.", "Fixed the Big Red-X error");
        }
    }
}
