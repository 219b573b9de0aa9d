/*
 * Fits the chart view to a latitude/longitude rectangle, picks map objects under the mouse, and
 * runs the proximity-alarm cycle. CheckProximityChartObjects scans the charts for objects near the
 * GPS fix; the scan functions it calls fill the proximity lists and coordinate maps.
 * ProximityAlarmFlasher then takes the nearest alarming entry from each list, builds a message,
 * raises the alarm, and draws zones, pointers and a bounding rectangle. Both share the form fields
 * alarmRectangle, proximityEncAlarmDataList, proximityAisAlarmDataList and
 * proximityLineCoordinates. ClearProximityAlarms empties these collections and resets the menu
 * indicator colours.
 */
using Microsoft.VisualBasic.Devices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;


namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Returns false while the form is terminating or resizing, when the redraw timer is
        /// stopped, or when IsBusy reports work in progress. Drawing may go ahead only when none of
        /// these holds.
        /// </summary>
        private bool CanDraw()
        {
            if (bTerminate)
                return false;

            if (bResizing)
                return false;

            if (!timerShouldRedraw.Enabled)
                return false;

            if (IsBusy())
                return false;

            return true;
        }

        /// <summary>
        /// Checks the rectangle first so that an invalid one returns false without touching the
        /// view. Otherwise the result is the one from FitToView.
        /// </summary>
        private bool FitChartToView(ClassRectangleLatLon R)
        {
            if (!ClassRectangles.IsValidRectangle(R, "ChkPnt17"))
                return false;

            return FitToView(R);
        }

        /// <summary>
        /// Clears the zoom state, then fits the view to the bounding rectangle of the loaded
        /// charts. The view is left as it is when that rectangle fails validation.
        /// </summary>
        public void FitChartsToView()
        {
            ZoomClear(false);

            ClassRectangleLatLon R = GetBoundingRectangle();
            if (!ClassRectangles.IsValidRectangle(R, "ChkPnt18"))
                return;

            FitToView(R);
        }

        /// <summary>
        /// Resets the terminate flag so that the wait loop below can run.
        /// </summary>
        public void FitWorldToView()
        {
            ShouldTerminate(false);
            ZoomClear(false);

            // Covers the whole globe, with the east edge just short of 180 degrees.
            ClassRectangleLatLon R = new ClassRectangleLatLon(90, -180, -90, 179.999999, "");

            if (ClassRectangles.IsValidRectangle(R, "ChkPnt19"))
            {
                FitToView(R);

                // Pumps events for up to about one second (100 passes of 10 ms) so the redraw at
                // the new scale can run. It stops early if termination is requested.
                for (int i = 0; i < 100 && !bTerminate; i++)
                {
                    DoPendingEvents();
                    Thread.Sleep(10);
                }
            }
        }

        /// <summary>
        /// Chooses the largest plot scale at which the rectangle fits inside the plot with a
        /// 10-pixel margin, and centres the view on it. Returns false, with the old view restored,
        /// when no scale fits.
        /// </summary>
        public bool FitToView(ClassRectangleLatLon R)
        {
            if (!ClassRectangles.IsValidRectangle(R, "ChkPnt20"))
                return false;

            int plotW = plot.ClientRectangle.Width;
            int plotH = plot.ClientRectangle.Height;

            // Saves the current centre and scale so they can be restored, because the search below
            // changes MP's scale as it goes.
            double tmpLat = MP.GetCenterLat();
            double tmpLon = MP.GetCenterLon();
            float tmpScale = MP.GetScale();

            double lat0 = R.North;
            double lat1 = R.South;
            double lon0 = R.West;
            double lon1 = R.East;

            // The corners are projected at the current scale, and the centre is found as the
            // midpoint in screen space, then converted back. With Mercator, the new centre
            // latitude is therefore the projected midpoint, not the plain average of North and
            // South.
            float x0 = GetXfromLon(lon0);
            float x1 = GetXfromLon(lon1);
            float y0 = GetYfromLat(lat0);
            float y1 = GetYfromLat(lat1);

            float midx = (x0 + x1) / 2;
            float midy = (y0 + y1) / 2;

            double newLat = GetLatFromY(midy);
            double newLon = GetLonFromX(midx);

            // In the tile display modes only whole-number scales are tried, stepping by 1 from one
            // above the maximum. Otherwise scales are tried in steps of 0.1.
            if (menuTilesDisplayBasic.Checked || menuTilesDisplayNCI.Checked || menuTilesDisplayNCV.Checked)
            {
                for (float tile_scale = MP.GetMaxScale() + 1; tile_scale >= 0; tile_scale--)
                {
                    // Truncates the scale to one decimal place each time round, so the loop
                    // variable stays on tenths. For example, 18.1 stays 18.1, and 19.0 stays 19.0.
                    tile_scale = ((int)(10 * tile_scale)) / 10.0f;
                    MP.SetScale(tile_scale);
                    RectangleF B = GetViewRectangle(R);
                    // The first scale, counting down from the top, whose view rectangle fits
                    // within width-10 by height-10 pixels is kept. Larger scales are skipped.
                    if (B.Width > plotW - 10 || B.Height > plotH - 10)
                        continue;

                    SetCenter(newLat, newLon, true);
                    SetPlotScale(tile_scale);
                    return true;
                }
            }
            else
            {
                // Starts 0.1 above the maximum and steps down by tenths to 0, using the same fit
                // test as the tile branch.
                for (float tile_scale = MP.GetMaxScale() + 0.1f; tile_scale >= 0; tile_scale -= 0.1f)
                {
                    tile_scale = ((int)(10 * tile_scale)) / 10.0f;
                    MP.SetScale(tile_scale);
                    RectangleF B = GetViewRectangle(R);
                    if (B.Width > plotW - 10 || B.Height > plotH - 10)
                        continue;

                    SetCenter(newLat, newLon, true);
                    SetPlotScale(tile_scale);
                    return true;
                }
            }

            // The ranges checked here are ±90 for latitude and ±270 for longitude. A note is added
            // to the log text only for values outside them.
            string desc = "";
            if (lat0 < -90 || lat0 > 90 || lat1 < -90 || lat1 > 90)
                desc += "\r\nThe latitude is invalid.";
            if (lon0 < -270 || lon0 > 270 || lon1 < -270 || lon1 > 270)
                desc += "\r\nThe longitude is invalid.";

            ClassErrors.Write("Error0183", "FormMarinePlotter", ".FitToView ... could not set the plot scale.\r\n" +
                                                              string.Format("Center: ({0:F6},{1:F6}) ", tmpLat, tmpLon) +
                                                              string.Format("Scale: {0:F1}\r\n", tmpScale) +
                                                              "Rectangle: " +
                                                              string.Format(" NW: ({0:F6},{1:F6})", lat0, lon0) +
                                                              string.Format(" SE: ({0:F6},{1:F6}) {2}\r\n{3}", lat1, lon1, desc, Environment.StackTrace));

            // Restores the saved centre and scale, undoing the SetScale calls made during the
            // search.
            SetCenter(tmpLat, tmpLon, true);
            SetPlotScale(tmpScale);
            return false;
        }

        /// <summary>
        /// Returns true when R overlaps the W by H drawing area. A rectangle that only touches an
        /// edge still counts as viewable.
        /// </summary>
        private bool ChartViewable(RectangleF R)
        {
            if (R.Bottom < 0)
                return false;

            if (R.Right < 0)
                return false;

            if (R.X > W)
                return false;

            if (R.Y > H)
                return false;

            return true;
        }

        /// <summary>
        /// Empty or whitespace text hides the label and also turns off the proximity alarm ring.
        /// Otherwise the label is shown near (x, y) and kept on the plot.
        /// </summary>
        public void SetLabelData(string text = "", int x = 0, int y = 0)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    ClassForms.formAlarmProximity.bDrawProximityAlarmRing = false;
                    labelData.Hide();
                    return;
                }

                Point loc = labelData.Location;
                loc.X = 0;
                loc.Y = 0;

                labelData.Text = text;
                // Flips the label to the left of the cursor when it would run past the right edge.
                // For example, with plot width 800, label width 120 and x 750, x becomes 630.
                if (x + labelData.Width > plot.Width)
                    x -= labelData.Width;

                // Places the label 30 px below the point. If that would cross the bottom edge, it
                // goes above the point instead, shifted up by its height plus 2.
                if (y + labelData.Height + 30 > plot.Height)
                    y -= labelData.Height + 2;
                else
                    y += 30;

                loc.X = x;
                loc.Y = y;
                // Clamps the position to the top-left corner after flipping, since flipping can
                // push it negative.
                if (loc.X < 0)
                    loc.X = 0;
                if (loc.Y < 0)
                    loc.Y = 0;


                labelData.Location = loc;
                labelData.Show();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2196", "FormMarinePlotter", ".SetLabelData: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns null when waypoints are hidden, when none are loaded, or when no pick window can
        /// be formed. Otherwise it selects within the lat/lon box around the mouse, which also
        /// changes the current selection, and returns the selected waypoint.
        /// </summary>
        private ClassWaypoint GetWaypoint(int eX, int eY)
        {
            if (!menuViewWaypoints.Checked)
                return null;

            if (ClassWaypoints.points == null)
                return null;

            double plat0 = 0; double plon0 = 0; double plat1 = 0; double plon1 = 0;
            // Converts the mouse position into a small lat/lon pick box, returned through the four
            // ref values.
            if (!GetPickWindow(eX, eY, ref plat0, ref plon0, ref plat1, ref plon1))
                return null;

            ClassWaypoints.Select(plat0, plon0, plat1, plon1);
            return ClassWaypoints.SelectedWaypoint;
        }

        /// <summary>
        /// Works like GetWaypoint but for route points, and does not check any view menu. The route
        /// selection is updated as a side effect.
        /// </summary>
        private ClassRoutePoint GetRoutePoint(int eX, int eY)
        {
            if (ClassRoute.points == null)
                return null;

            double plat0 = 0; double plon0 = 0; double plat1 = 0; double plon1 = 0;
            if (!GetPickWindow(eX, eY, ref plat0, ref plon0, ref plat1, ref plon1))
                return null;

            ClassRoute.Select(plat0, plon0, plat1, plon1);
            return ClassRoute.SelectedPoint;
        }

        /// <summary>
        /// Selects any waypoint inside the pick box around the mouse. Unlike GetWaypoint, it
        /// ignores the waypoint view setting and returns nothing.
        /// </summary>
        private void SelectWaypoint(int eX, int eY)
        {
            if (ClassWaypoints.points == null)
                return;

            double plat0 = 0; double plon0 = 0; double plat1 = 0; double plon1 = 0;
            if (!GetPickWindow(eX, eY, ref plat0, ref plon0, ref plat1, ref plon1))
                return;

            ClassWaypoints.Select(plat0, plon0, plat1, plon1);
        }

        /// <summary>
        /// Returns whatever ClassRoute.Select reports for the pick box around the mouse. It returns
        /// false when there are no route points or no pick window.
        /// </summary>
        private bool SelectRoutePoint(int eX, int eY)
        {
            if (ClassRoute.points == null)
                return false;

            double plat0 = 0; double plon0 = 0; double plat1 = 0; double plon1 = 0;
            if (!GetPickWindow(eX, eY, ref plat0, ref plon0, ref plat1, ref plon1))
                return false;

            return ClassRoute.Select(plat0, plon0, plat1, plon1);
        }

        /// <summary>
        /// Maps the plot scale to a display offset through the displayScale table. Fractional
        /// scales are interpolated between the entries for the two whole scales around them.
        /// </summary>
        private void SetDisplayScale()
        {
            uint val = (uint)MP.GetScale();
            try
            {
                // If an entry is missing, the method returns without changing the display scale.
                if (!displayScale.ContainsKey(val))
                    return;

                uint offs = displayScale[val];

                float scaleL = MP.GetScale();
                scaleL -= (int)scaleL;
                if (scaleL > 0)
                {
                    if (!displayScale.ContainsKey(val + 1))
                        return;

                    uint offs0 = displayScale[val + 1];

                    // Linear interpolation toward the next entry. For example, at scale 12.25 with
                    // entries of 4000 for 12 and 2000 for 13, offs0 is 0.25*2000 = 500, so offs
                    // becomes 3500.
                    offs0 = (uint)(scaleL * (offs - offs0));
                    offs -= offs0;
                }

                ClassDisplay.SetDisplayScale(offs);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0184", "FormMarinePlotter", string.Format(".SetDisplayScale ... dislayScale[{0}] ... {1}", val, ex.Message));
            }
        }

        /// <summary>
        /// Resets the alarm menu colour after the alarms are cleared or silenced. Calls from other
        /// threads are passed to the UI thread with Invoke, and a failed Invoke is logged.
        /// </summary>
        public void ClearAlarmIndicators()
        {
            if (menuStrip.InvokeRequired)
            {
                ClearAlarmIndicatorsDelegate d = new ClearAlarmIndicatorsDelegate(ClearAlarmIndicators);
                try
                {
                    Invoke(d);
                }
                catch (Exception ex)
                {
                    ClassErrors.InvokeFailed(ex);
                }
                return;
            }

            // Turns silencing off before the colour is chosen.
            AlarmSilence(false);

            if (AlarmEnabled())
            {
                // Shows lime when an alarm is enabled and a data source is active: GPS enabled,
                // GPS or AIS simulating, or a GPS or AIS port open. It shows the CHYLW colour when
                // alarms are enabled but nothing feeds them.
                if (ClassGPS.BEnabled || ClassGPS.bSimulating || ClassAIS.bSimulating || (ClassForms.formAIS != null && ClassForms.formAIS.PortOpened()) || (ClassForms.formGPS != null && ClassForms.formGPS.PortOpened()))
                {
                    menuAlarms.BackColor = Color.Lime;
                }
                else
                {
                    menuAlarms.BackColor = ClassColors.Colors.GetColor("CHYLW");
                }
            }
            else
            {
                menuAlarms.BackColor = SystemColors.Control;
            }

            menuStrip.Refresh();
        }

        /// <summary>
        /// Called repeatedly to flash the alarm menu. Each call swaps it between red and yellow.
        /// Unlike ClearAlarmIndicators, an exception from Invoke is not caught here.
        /// </summary>
        private void UpdateAlarmIndicators()
        {
            if (menuStrip.InvokeRequired)
            {
                UpdateAlarmIndicatorsDelegate d = new UpdateAlarmIndicatorsDelegate(UpdateAlarmIndicators);
                Invoke(d);
                return;
            }

            if (menuAlarms.BackColor != Color.Red)
            {
                menuAlarms.BackColor = Color.Red;
            }
            else
            {
                menuAlarms.BackColor = Color.Yellow;
            }

            // When silenced, pink replaces the flash colour and the silence button is left
            // unchanged. Because pink is not red, the next call sets red again.
            if (AlarmsSilenced())
            {
                menuAlarms.BackColor = Color.LightPink;
                menuStrip.Refresh();
                return;
            }

            alarmSilence.BackColor = Color.Yellow;

            menuStrip.Refresh();
        }

        /// <summary>
        /// True if any of the eight alarm forms exists and reports itself enabled. A form that has
        /// not been created counts as disabled.
        /// </summary>
        private bool AlarmEnabled()
        {
            if (ClassForms.formAlarmGPS != null && ClassForms.formAlarmGPS.IsEnabled())
                return true;

            if (ClassForms.formAlarmCrossTrack != null && ClassForms.formAlarmCrossTrack.IsEnabled())
                return true;

            if (ClassForms.formAlarmDeparture != null && ClassForms.formAlarmDeparture.IsEnabled())
                return true;

            if (ClassForms.formAlarmWaypoint != null && ClassForms.formAlarmWaypoint.IsEnabled())
                return true;

            if (ClassForms.formAlarmAnchor != null && ClassForms.formAlarmAnchor.IsEnabled())
                return true;

            if (ClassForms.formAlarmDepth != null && ClassForms.formAlarmDepth.IsEnabled())
                return true;

            if (ClassForms.formAlarmCPA != null && ClassForms.formAlarmCPA.IsEnabled())
                return true;

            if (ClassForms.formAlarmProximity != null && ClassForms.formAlarmProximity.IsEnabled())
                return true;

            return false;
        }

        /// <summary>
        /// Finds a key in proximityLineCoordinates with exactly the same lat and lon as given, by a
        /// linear scan with exact double comparison. Returns the first match, or null.
        /// </summary>
        private ClassCoordinate FindInProximityLineCoordinates(double lat, double lon)
        {
            foreach (ClassCoordinate cc in proximityLineCoordinates.Keys)
            {
                if (cc.lat == lat && cc.lon == lon)
                    return cc;
            }

            return null;
        }

        /// <summary>
        /// Classifies an object acronym as standing above water. Any acronym containing BCN or BOY
        /// matches, and so do the exact names in the three lists below.
        /// </summary>
        private bool IsAboveWater(string acronym)
        {
            if (acronym.Contains("BCN") ||
                acronym.Contains("BOY") ||
                acronym == "CRANES" ||
                acronym == "HULKES" ||
                acronym == "LITFLT" ||
                acronym == "LITVES" ||
                acronym == "MORFAC" ||
                acronym == "OBSTRN" ||
                acronym == "OFSPLF" ||
                acronym == "OILBAR" ||
                acronym == "OBSTRN" ||
                acronym == "PILPNT" ||
                acronym == "PILBOP" ||
                acronym == "PONTON" ||
                acronym == "PYLONS" ||
                acronym == "RADRFL" ||
                acronym == "WEDKLP")
            {
                return true;
            }

            if (acronym == "BRIDGE" ||
                acronym == "CBLOHD" ||
                acronym == "COALNE" ||
                acronym == "CONVYR" ||
                acronym == "FLODOC" ||
                acronym == "MORFAC" ||
                acronym == "OILBAR" ||
                acronym == "PIPOHD" ||
                acronym == "PONTON" ||
                acronym == "SLCONS")
            {
                return true;
            }

            if (acronym == "LNDARE" ||
                acronym == "DRYDOC" ||
                acronym == "UNSARE")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only for the exact acronyms listed. Anything else, including acronyms that
        /// IsAboveWater accepts, gives false.
        /// </summary>
        private bool IsBelowWater(string acronym)
        {
            if (acronym == "CBLSUB" ||
                acronym == "DEPARE" ||
                acronym == "DEPCNT" ||
                acronym == "DMPGRD" ||
                acronym == "DRGARE" ||
                acronym == "SOUNDG" ||
                acronym == "SWPARE" ||
                acronym == "UWTROC" ||
                acronym == "WRECKS")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Empties both alarm lists and every proximity coordinate and object collection. It then
        /// resets the menu colour through ClearAlarmIndicators, which marshals to the UI thread if
        /// needed.
        /// </summary>
        public void ClearProximityAlarms()
        {
            proximityEncAlarmDataList.Clear();
            proximityAisAlarmDataList.Clear();

            proximityLineCoordinates.Clear();
            proximityAreaCoordinates.Clear();
            proximityNcoPoints.Clear();
            proximityNcoLines.Clear();
            proximityPoints.Clear();

            ClearAlarmIndicators();
        }

        /// <summary>
        /// Runs during painting. It draws the CPA alarms, then flashes the AIS and chart proximity
        /// lists. The point (x, y) is where every proximity pointer line starts.
        /// </summary>
        private void ProximityAlarmFlasher(Graphics g, float x, float y)
        {
            // draw the cpa alarms
            if (ClassCPA.alarms.Count > 0 && ClassForms.formAlarmCPA.IsEnabled())
            {
                try
                {
                    DrawCpaAlarms(g);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0185", "FormMarinePlotter", string.Format(".ProximityAlarmFlasher ... {0}", ex.Message));
                }
            }

            // While the proximity alarm is off, each listed entry gets its alarm type reset to
            // None before the lists are emptied. This stops stale alarm types from lingering on
            // shared vessel data.
            if (!ClassForms.formAlarmProximity.IsEnabled())
            {
                foreach (ClassAisVesselData AisData1 in proximityAisAlarmDataList)
                    AisData1.alarmType = ClassAIS.AlarmType.None;
                foreach (ClassAisVesselData AisData1 in proximityEncAlarmDataList)
                    AisData1.alarmType = ClassAIS.AlarmType.None;

                proximityAisAlarmDataList.Clear();
                proximityEncAlarmDataList.Clear();

                return;
            }

            if (proximityAisAlarmDataList.Count > 0)
            {
                try
                {
                    // When both lists are filled, this call's alarm rectangle and alarm message
                    // are replaced by the chart-object call that follows. Each call starts a fresh
                    // rectangle and activates its own alarm.
                    ProximityAlarmFlasher(g, x, y, proximityAisAlarmDataList);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0186", "FormMarinePlotter", string.Format(".ProximityAlarmFlasher ... {0}", ex.Message));
                }
            }

            if (proximityEncAlarmDataList.Count > 0)
            {
                try
                {
                    ProximityAlarmFlasher(g, x, y, proximityEncAlarmDataList);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0187", "FormMarinePlotter", string.Format(".ProximityAlarmFlasher ... {0}", ex.Message));
                }
            }

            ClearProximityChartObjects();
        }

        /// <summary>
        /// Finds the nearest entry that is alarming and within range, raises one alarm for it, then
        /// draws a zone and pointer for every active entry. An empty list, or one with no
        /// qualifying entry, clears alarmRectangle and draws nothing.
        /// </summary>
        private void ProximityAlarmFlasher(Graphics g, float x, float y, List<ClassAisVesselData> proximityAlarmDataList)
        {
            if (proximityAlarmDataList.Count == 0)
            {
                alarmRectangle = null;
                return;
            }

            float minSeparation = float.MaxValue;
            uint radius = ClassForms.formAlarmProximity.Radius;
            ClassAisVesselData minData = null;
            for (int k = 0; k < proximityAlarmDataList.Count; k++)
            {
                if (bTerminate)
                    return;

                ClassAisVesselData AisData = proximityAlarmDataList[k];

                if (AisData.alarmType == ClassAIS.AlarmType.Skip ||
                    AisData.alarmType == ClassAIS.AlarmType.None)
                    continue;

                // The trigger distance is the larger of the filter's minimum separation and the
                // alarm radius. For example, with radius 500 and filter 300 the limit is 500: an
                // entry 450 m away qualifies, and one 600 m away is skipped.
                float separation = ClassForms.formAisFilter.GetMinimumSeparation(AisData);
                if (separation < radius)
                    separation = radius;

                if (separation < AisData.separation)
                    continue;

                if (minSeparation > AisData.separation)
                {
                    minSeparation = AisData.separation;
                    minData = AisData;
                }
            }

            if (minData == null)
            {
                alarmRectangle = null;
                return;
            }

            // Separations are kept in meters; from here minSeparation is in kilometers for the
            // message text.
            minSeparation /= 1000; // change to kilometers

            alarmRectangle = null;
            float minDepth = float.MaxValue;
            float minVerticalClearance = float.MaxValue;
            // Only the nearest entry's depth or vertical clearance is used. The other limit stays
            // at float.MaxValue.
            if (minData.alarmType == ClassAIS.AlarmType.Depth && minDepth > minData.depth)
                minDepth = minData.depth;
            else if (minData.alarmType == ClassAIS.AlarmType.VerticalClearance && minVerticalClearance > minData.verclr)
                minVerticalClearance = minData.verclr;

            // Any land-area entry in the chart-object list takes precedence, even when the AIS
            // list is being processed. Distance and depth become 0, so the messages below leave
            // out the distance line.
            foreach (ClassAisVesselData AisData0 in proximityEncAlarmDataList)
            {
                ClassAreaData od = AisData0.featureData as ClassAreaData;
                if (od == null)
                    continue;

                if (od.item == null)
                    continue;

                if (od.item.acronym != "LNDARE")
                    continue;

                minSeparation = 0;
                minData = AisData0;
                minDepth = 0;
                break;
            }

            string message;
            // The message wording depends on the alarm type. Depth and clearance messages include
            // their value in meters, and unknown object titles fall back to "object".
            if (minData.alarmType == ClassAIS.AlarmType.AIS)
            {
                message = string.Format("Alarm: A I S Proximity\r\ndistance {0}", GetDistanceText(minSeparation));
            }
            else if (minData.alarmType == ClassAIS.AlarmType.Depth)
            {
                string objType = GetAlarmDescription(minData);
                if (minSeparation == 0)
                    message = string.Format("Alarm: {0}\r\ndepth {1:F1} meters", objType, minDepth);
                else
                    message = string.Format("Alarm: {0}\r\ndepth {1:F1} meters\r\ndistance {2}", objType, minDepth, GetDistanceText(minSeparation));
            }
            else if (minData.alarmType == ClassAIS.AlarmType.VerticalClearance)
            {
                string objType = GetAlarmDescription(minData);
                if (minSeparation == 0)
                    message = string.Format("Alarm: {0}\r\nclearance {1:F1} meters", objType, minVerticalClearance);
                else
                    message = string.Format("Alarm: {0}\r\nclearance {1:F1} meters\r\ndistance {2}", objType, minVerticalClearance, GetDistanceText(minSeparation));
            }
            else
            {
                string objType = GetAlarmDescription(minData);
                if (objType == "")
                    objType = "object";
                message = string.Format("Alarm: {0}\r\ndistance {1}", objType, GetDistanceText(minSeparation));
            }

            ActivateProximityAlarm(message, minData);

            foreach (ClassAisVesselData AisData in proximityAlarmDataList)
            {
                if (bTerminate)
                    return;

                if (AisData.alarmType == ClassAIS.AlarmType.Skip ||
                    AisData.alarmType == ClassAIS.AlarmType.None)
                    continue;

                float px = GetXfromLon(AisData.lon);
                float py = GetYfromLat(AisData.lat);
                // Chart-object alarms draw the zone around (x, y). AIS targets whose own minimum
                // separation is larger than the alarm radius get a zone of that size around the
                // target's screen point instead.
                if (AisData.alarmType == ClassAIS.AlarmType.ENC)
                {
                    ClassForms.formAlarmProximity.DrawAlarmZone(g, x, y, W, H, true, true);
                    UpdateAlarmRectangle(ClassGPS.latFix, ClassGPS.lonFix, AisData.lat, AisData.lon);
                    DrawProximityPointer(g, x, y, px, py);
                }
                else
                {
                    uint minSep = AisData.minimumSeparation;
                    if (ClassForms.formAlarmProximity.Radius < minSep)
                        ClassForms.formAlarmProximity.DrawAlarmZone(g, minSep, px, py, W, H, true, true);
                    else
                        ClassForms.formAlarmProximity.DrawAlarmZone(g, x, y, W, H, true, true);

                    // Extends the alarm rectangle to cover both the GPS fix and this target.
                    UpdateAlarmRectangle(ClassGPS.latFix, ClassGPS.lonFix, AisData.lat, AisData.lon);
                    DrawProximityPointer(g, x, y, px, py);
                }
            }

            DrawAlarmRectangle(g);
        }

        /// <summary>
        /// Gets an acronym from the feature object by testing its type in turn, with NCO soundings
        /// fixed to SOUNDG. It returns the matching title from ClassObjects.aDictionary, or an
        /// empty string when the dictionary has no entry.
        /// </summary>
        private string GetAlarmDescription(ClassAisVesselData minData)
        {
            string acronym = "";

            if (minData.featureData != null)
            {
                if (minData.featureData is ClassNcoSounding)
                {
                    acronym = "SOUNDG";
                }
                else
                {
                    ClassNcoPoint point = minData.featureData as ClassNcoPoint;
                    if (point != null)
                    {
                        acronym = point.acronym;
                    }
                    else
                    {
                        ClassNcoLine line = minData.featureData as ClassNcoLine;
                        if (line != null)
                        {
                            acronym = line.acronym;
                        }
                        else
                        {
                            ClassAreaData area = minData.featureData as ClassAreaData;
                            if (area != null)
                            {
                                if (area.item != null)
                                    acronym = area.item.acronym;
                            }
                            else
                            {
                                ClassLineData line1 = minData.featureData as ClassLineData;
                                if (line1 != null)
                                {
                                    if (line1.item != null)
                                        acronym = line1.item.acronym;
                                }
                                else
                                {
                                    ClassPointData point1 = minData.featureData as ClassPointData;
                                    if (point1 != null)
                                    {
                                        if (point1.item != null)
                                            acronym = point1.item.acronym;
                                    }
                                    else
                                    {
                                        ClassMcgArea area1 = minData.featureData as ClassMcgArea;
                                        if (area1 != null)
                                        {
                                            acronym = area1.acronym;

                                        }
                                        else
                                        {
                                            ClassMcgLine line2 = minData.featureData as ClassMcgLine;
                                            if (line2 != null)
                                            {
                                                acronym = line2.acronym;
                                            }
                                            else
                                            {
                                                ClassMcgPoint point2 = minData.featureData as ClassMcgPoint;
                                                if (point2 != null)
                                                {
                                                    acronym = point2.acronym;
                                                }
                                                else
                                                {
                                                    ClassMcgSounding area2 = minData.featureData as ClassMcgSounding;
                                                    if (area2 != null)
                                                    {
                                                        acronym = area2.acronym;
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
            }

            if (ClassObjects.aDictionary.ContainsKey(acronym))
            {
                return ClassObjects.aDictionary[acronym].title;
            }

            return "";
        }

        /// <summary>
        /// Draws alarmRectangle as a red outline in screen coordinates. Min and Abs are used
        /// because screen y grows downward while latitude grows upward.
        /// </summary>
        private void DrawAlarmRectangle(Graphics g)
        {
            if (alarmRectangle == null)
                return;

            try
            {
                float x0 = GetXfromLon(alarmRectangle.West);
                float y0 = GetYfromLat(alarmRectangle.North);

                float x1 = GetXfromLon(alarmRectangle.East);
                float y1 = GetYfromLat(alarmRectangle.South);

                float x = Math.Min(x0, x1);
                float y = Math.Min(y0, y1);

                float w = Math.Abs(x1 - x0);
                float h = Math.Abs(y1 - y0);

                g.DrawRectangle(Pens.Red, x, y, w, h);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0188", "FormMarinePlotter", string.Format(".DrawAlarmRectangle ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Draws a thick CHRED line from (x, y) to the target, with an arrowhead at the target end.
        /// The pen is created and disposed on each call.
        /// </summary>
        private void DrawProximityPointer(Graphics g, float x, float y, float px, float py)
        {
            using (Pen penProximity = new Pen(ClassColors.Colors.GetColor("CHRED"), 3.0f))
            {
                penProximity.EndCap = LineCap.ArrowAnchor;
                g.DrawLine(penProximity, x, y, px, py);
            }
        }

        /// <summary>
        /// On the first call it creates the bounding box of the two points. Later calls widen the
        /// existing box to take in both points. If neither point widens it, alarmRectangle is set
        /// to null instead of being kept, so repeating the same points clears it.
        /// </summary>
        private void UpdateAlarmRectangle(double lat0, double lon0, double lat1, double lon1)
        {
            try
            {
                bool bChanged = false;
                double north, south, east, west;

                if (alarmRectangle == null)
                {
                    north = Math.Max(lat0, lat1);
                    south = Math.Min(lat0, lat1);
                    west = Math.Min(lon0, lon1);
                    east = Math.Max(lon0, lon1);
                    bChanged = true;
                }
                else
                {
                    north = alarmRectangle.North;
                    west = alarmRectangle.West;
                    south = alarmRectangle.South;
                    east = alarmRectangle.East;

                    if (north < lat0)
                    {
                        north = lat0;
                        bChanged = true;
                    }
                    if (north < lat1)
                    {
                        north = lat1;
                        bChanged = true;
                    }
                    if (south > lat0)
                    {
                        south = lat0;
                        bChanged = true;
                    }
                    if (south > lat1)
                    {
                        south = lat1;
                        bChanged = true;
                    }
                    if (west > lon0)
                    {
                        west = lon0;
                        bChanged = true;
                    }
                    if (west > lon1)
                    {
                        west = lon1;
                        bChanged = true;
                    }
                    if (east < lon0)
                    {
                        east = lon0;
                        bChanged = true;
                    }
                    if (east < lon1)
                    {
                        east = lon1;
                        bChanged = true;
                    }
                }

                if (bChanged)
                    alarmRectangle = new ClassRectangleLatLon(north, west, south, east, "");
                else
                    alarmRectangle = null;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0189", "FormMarinePlotter", string.Format(".UpdateAlarmRectangle ... {0}\r\n{1}", ex.Message, ex.StackTrace));

                alarmRectangle = null;
            }
        }

        /// <summary>
        /// Tidies the proximity data before a scan in four stages, each in its own try block; a
        /// failure in the first three skips the later stages. Keys are first copied into cList
        /// because the dictionary is changed while they are examined.
        /// </summary>
        private void PreventAlarmTrails()
        {
            List<ClassCoordinate> cList = new List<ClassCoordinate>();
            try
            {
                foreach (ClassCoordinate c in proximityLineCoordinates.Keys)
                {
                    cList.Add(c);
                }
            }
            catch (Exception ex2)
            {
                ClassErrors.Write("Error0190", "FormMarinePlotter", string.Format(".PreventAlarmTrails ... {0}\r\n{1}", ex2.Message, ex2.StackTrace));
                return;
            }

            try
            {
                // Compares every pair of keys. When two distinct keys have identical coordinates,
                // the earlier one's entry is removed from the chart-object alarm list and from the
                // dictionary.
                for (int k0 = 0; k0 < cList.Count - 1; k0++)
                {
                    ClassCoordinate c0 = cList[k0];

                    for (int k1 = k0 + 1; k1 < cList.Count; k1++)
                    {
                        ClassCoordinate c1 = cList[k1];

                        if (c0.lat != c1.lat || c0.lon != c1.lon)
                            continue;

                        if (!proximityLineCoordinates.ContainsKey(c0))
                            continue;

                        ClassAisVesselData AisData = proximityLineCoordinates[c0];
                        proximityEncAlarmDataList.Remove(AisData);
                        proximityLineCoordinates.Remove(c0);
                    }
                }
            }
            catch (Exception ex1)
            {
                ClassErrors.Write("Error0191", "FormMarinePlotter", string.Format(".PreventAlarmTrails ... {0}\r\n{1}", ex1.Message, ex1.StackTrace));
                return;
            }

            try
            {
                cList.Clear();
                foreach (ClassCoordinate c0 in proximityLineCoordinates.Keys)
                {
                    cList.Add(c0);
                }

                foreach (ClassCoordinate c0 in cList)
                {
                    // GetDistance is scaled by 1000 to meters, the same unit as the stored
                    // separation. An entry is marked Skip when the ship is now closer to its
                    // coordinate than the separation recorded for it.
                    double sep0 = 1000 * ClassMercatorProjection.GetDistance(ClassGPS.latFix, ClassGPS.lonFix, c0.lat, c0.lon);
                    if (!proximityLineCoordinates.ContainsKey(c0))
                        continue;

                    ClassAisVesselData AisData = proximityLineCoordinates[c0];
                    if (sep0 < AisData.separation)
                        AisData.alarmType = ClassAIS.AlarmType.Skip;
                }
            }
            catch (Exception ex1)
            {
                ClassErrors.Write("Error0192", "FormMarinePlotter", string.Format(".PreventAlarmTrails ... {0}\r\n{1}", ex1.Message, ex1.StackTrace));
                return;
            }

            // remove trailing "LNDARE" "DEPARE" "SWPARE" "DRGARE" "DMPGRD" objects
            try
            {
                bool bChanged = false;
                // Each removal breaks out of the foreach, because changing a list during
                // enumeration throws. The scan restarts until a full pass removes nothing.
                do
                {
                    bChanged = false;
                    foreach (ClassAisVesselData AisData in proximityEncAlarmDataList)
                    {
                        if (AisData.featureData is ClassAreaData)
                        {
                            ClassAreaData typ = (ClassAreaData)AisData.featureData;
                            if (typ.item != null)
                            {
                                if (typ.item.acronym == "LNDARE" ||
                                    typ.item.acronym == "DEPARE" ||
                                    typ.item.acronym == "DRGARE" ||
                                    typ.item.acronym == "DMPGRD" ||
                                    typ.item.acronym == "SWPARE")
                                {
                                    proximityEncAlarmDataList.Remove(AisData);
                                    bChanged = true;
                                    break;
                                }
                            }
                        }
                        if (AisData.featureData is ClassMcgArea)
                        {
                            ClassMcgArea typ = (ClassMcgArea)AisData.featureData;
                            if (typ.acronym == "LNDARE" ||
                                typ.acronym == "DEPARE" ||
                                typ.acronym == "DRGARE" ||
                                typ.acronym == "DMPGRD" ||
                                typ.acronym == "SWPARE")
                            {
                                proximityEncAlarmDataList.Remove(AisData);
                                bChanged = true;
                                break;
                            }
                        }
                    }
                }
                while (bChanged) ;
            }
            catch (Exception ex1)
            {
                ClassErrors.Write("Error0193", "FormMarinePlotter", string.Format(".PreventAlarmTrails ... {0}\r\n{1}", ex1.Message, ex1.StackTrace));
            }
        }

        /// <summary>
        /// Scans NCO, ENC and MCG chart objects for proximity to the GPS fix. It runs only while
        /// the proximity alarm is enabled, no file-open thread exists and GPS is enabled.
        /// </summary>
        private void CheckProximityChartObjects()
        {
            // A C# lock lets the same thread enter again, and DoPendingEvents below can cause this
            // method to be called again on the UI thread. The checkProximityBusy flag is what
            // blocks that second entry.
            lock (proximityEncAlarmDataList)
            {
                if (checkProximityBusy)
                    return;

                if (!ClassForms.formAlarmProximity.IsEnabled())
                    return;

                checkProximityBusy = true;
                if (threadFileOpen == null && ClassGPS.BEnabled)
                {
                    uint radius = ClassForms.formAlarmProximity.Radius;
                    // The radius and safety depth are read once, so the whole scan uses the same
                    // limits.
                    float safetyDepth = (float)ClassForms.formAlarmDepth.numericMinSafe.Value;

                    try
                    {
                        try
                        {
                            PreventAlarmTrails();
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0194", "FormMarinePlotter", string.Format(".PreventAlarmTrails ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                        }

                        if (tilesNcoDraw.Checked)
                        {
                            ClassCoordinate cMin = null;
                            float separation = float.MaxValue;
                            double lat = ClassGPS.latFix;
                            double lon = ClassGPS.lonFix;
                            // The scale is truncated to an integer. Objects are considered only
                            // when it falls inside their min..max range.
                            int scale = (int)MP.GetScale();
                            object minObj = null;
                            if (tilesNcoDrawSoundings.Checked)
                            {
                                // Only the single nearest visible sounding is passed on for
                                // checking.
                                foreach (ClassNcoSounding npt in NCO.SoundingList)
                                {
                                    if (scale < npt.min || npt.max < scale)
                                        continue;

                                    float separation_ = (float)(1000 * ClassMercatorProjection.GetDistance(lat, lon, npt.lat, npt.lon));
                                    if (separation_ < separation)
                                    {
                                        minObj = npt;
                                        separation = separation_;
                                    }
                                }
                                if (minObj != null)
                                    CheckProximityNcoSounding(radius, safetyDepth, (ClassNcoSounding)minObj, separation);
                            }

                            // find the closest NCO point to the ship
                            minObj = null;
                            separation = float.MaxValue;
                            // Likewise, only the nearest point that CanCauseAlarm allows is
                            // checked.
                            foreach (ClassNcoPoint npt in NCO.PointList)
                            {
                                if (scale < npt.min || npt.max < scale)
                                    continue;

                                if (!npt.CanCauseAlarm())
                                    continue;

                                float separation_ = (float)(1000 * ClassMercatorProjection.GetDistance(lat, lon, npt.PdLat, npt.PdLon));
                                if (separation > separation_)
                                {
                                    minObj = npt;
                                    separation = separation_;
                                }
                            }

                            if (minObj != null)
                                CheckProximityNcoPoint(radius, safetyDepth, (ClassNcoPoint)minObj, separation);

                            // find the closest NCO line to the ship
                            minObj = null;
                            // Unlike points, each qualifying line is checked on its own, with
                            // separation reset for each line. The line's nearest place is found
                            // from its vertices and the perpendicular feet on its segments.
                            foreach (ClassNcoLine nln in NCO.LineList)
                            {
                                if (scale < nln.min || nln.max < scale)
                                    continue;

                                if (!nln.CanCauseAlarm())
                                    continue;

                                ClassCoordinate c0 = nln.Coordinates[0];
                                ClassCoordinate c1 = new ClassCoordinate();
                                separation = float.MaxValue;
                                for (int jj = 1; jj < nln.Coordinates.Count; jj++)
                                {
                                    ClassCoordinate b0 = c0;
                                    // c1 is set to NaN before each segment so that no projection
                                    // left from an earlier segment carries over.
                                    c1.lat = double.NaN;
                                    c1.lon = double.NaN;
                                    c0 = nln.Coordinates[jj];

                                    float separation_ = 1000 * (float)ClassMercatorProjection.GetDistance(lat, lon, b0.lat, b0.lon);
                                    if (separation_ < separation)
                                    {
                                        cMin = b0;
                                        minObj = nln;
                                        separation = separation_;
                                        // Projects the fix onto segment b0 to c0. This happens
                                        // only when vertex b0 has improved the best distance, and
                                        // the foot replaces b0 only if it is closer still.
                                        if (ClassMercatorProjection.PointToSegmentIntercept(lon, lat, b0.lon, b0.lat, c0.lon, c0.lat, ref c1.lon, ref c1.lat))
                                        {
                                            separation_ = 1000 * (float)ClassMercatorProjection.GetDistance(lat, lon, c1.lat, c1.lon);
                                            if (separation > separation_)
                                            {
                                                cMin = new ClassCoordinate(c1.lat, c1.lon);
                                                minObj = nln;
                                                separation = separation_;
                                            }
                                        }
                                    }
                                }

                                if (minObj != null && cMin != null)
                                    CheckProximityNcoLine(radius, safetyDepth, (ClassNcoLine)minObj, separation, cMin);
                            }
                        }

                        // Events are pumped before each chart so the UI stays responsive, and the
                        // scan stops when termination is requested. Each chart's points and lines
                        // are checked, then its areas in ten passes with k from 0 to 9.
                        for (int jj = 0; jj < ClassENC.EncList.Count; jj++)
                        {
                            ClassEncData encData = ClassENC.EncList[jj];
                            DoPendingEvents();
                            if (bTerminate)
                                break;

                            CheckProximityEncPoint(radius, safetyDepth, encData);
                            CheckProximityEncLine(radius, safetyDepth, encData);
                            for (int k = 0; k < 10; k++)
                                CheckProximityEncArea(radius, safetyDepth, encData, k);
                        }

                        // MCG charts are scanned the same way: soundings, points, lines, then
                        // areas.
                        for (int jj = 0; !bTerminate && jj < ClassMCG.McgList.Count; jj++)
                        {
                            ClassMcgData encData = ClassMCG.McgList[jj];
                            DoPendingEvents();
                            if (bTerminate)
                                break;

                            CheckProximityMcgSounding(radius, safetyDepth, encData);
                            CheckProximityMcgPoint(radius, safetyDepth, encData);
                            CheckProximityMcgLine(radius, safetyDepth, encData);
                            CheckProximityMcgArea(radius, safetyDepth, encData);
                        }
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0195", "FormMarinePlotter", string.Format(".CheckProximityChartObjects ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                    }
                }

                // The busy flag is cleared inside the lock, once the whole scan has finished or
                // its error has been logged.
                checkProximityBusy = false;
            }
        }
    }
}
