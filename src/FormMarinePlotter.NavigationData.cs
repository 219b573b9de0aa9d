/*
 * Keeps the plotter form's navigation bar current and moves a route or go-to forward as the vessel
 * travels. The Set and Clear methods take course, speed, time and distance values and write them
 * into tool strip labels. Most of them return while the bar is hidden, and several use BeginInvoke
 * to pass the call to the GUI thread when the caller is on another thread. CheckProgressAlarm
 * compares each position with the next waypoint and feeds SetCTS, SetDTG and SetTTG. Through the
 * shared priorDistance field it decides on arrival, departure or StartNewRouteLeg, which moves
 * ClassWaypoints on to the following route point and announces the new course. Helpers for
 * cross-track distance, resetting mouse modes and editing MCG features follow, and they work on
 * the same form fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region SetSpeedOverGround()

        // Update the course over ground;
        // This function is allowed to be called by non-Main GUI threads therefore an Invoke must be 
        // created for Forms operations
        // This is called everytime a fix is updated.
        public void SetCOG(string text)
        {
            // The VMG form gets the course first, so it stays current even when the navigation bar
            // is hidden and the method returns on the next line.
            ClassForms.formVMG.SetCOG(text);
            if (!navBar.Visible) return;
            double cogDegrees;
            // InvokeRequired is true on a worker thread. BeginInvoke posts the same call to the
            // GUI thread and returns at once without waiting, so the label code below only runs on
            // the GUI thread. If posting fails, for instance before the form handle exists, the
            // error is logged and the update is dropped.
            if (navBar.InvokeRequired)
            {
                SetCOGDelegate d = SetCOG;
                try { BeginInvoke(d, new object[] { text }); }
                catch (Exception ex) { ClassErrors.Write("Error0214", "FormMarinePlotter", string.Format(".SetCOG: Invoke failed ... {0}", ex.Message)); }
                return;
            }
            cogDegrees = 0.0;
            // Blank input means no course is known, so the label shows a placeholder and is greyed
            // out.
            if (string.IsNullOrWhiteSpace(text))
            {
                navBarCOG.Text = "COG xxxº ?";
                navBarCOG.Enabled = false;
                return;
            }
            try
            {
                // InvariantCulture makes the decimal point a period in every locale, so "123.4"
                // parses the same way everywhere. Text that cannot be parsed gets the same greyed
                // placeholder as blank input.
                cogDegrees = Double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                navBarCOG.Text = "COG xxxº ?";
                navBarCOG.Enabled = false;
                return;
            }

            // MagneticBearing chooses which reference is shown. A magnetic value is displayed only
            // when MagneticValid also holds; otherwise the label reads NA. The 000 format pads and
            // rounds to whole degrees, so 5.4 shows as 005 and 359.6 as 360.
            if (ClassForms.formGpsFixData.MagneticBearing())
            {
                if (ClassForms.formGpsFixData.MagneticValid())
                {
                    navBarCOG.Text = string.Format("COG {0:000}º M", ClassForms.formGpsFixData.GetMagneticBearing(cogDegrees));
                    navBarCOG.Enabled = true;
                }
                else
                {
                    navBarCOG.Text = "COG NA º M";
                    navBarCOG.Enabled = false;
                }
            }
            else
            {
                navBarCOG.Text = string.Format("COG {0:000}º T", cogDegrees);
                navBarCOG.Enabled = true;
            }
        }


        // Update the speed over ground;
        // This function is allowed to be called by non-Main GUI threads therefore an Invoke must be 
        // created for Forms operations
        public void SetSOG(string text)
        {
            // Unlike SetCOG, the thread check comes before everything else, so the VMG form below
            // is only updated from the GUI thread.
            if (navBar.InvokeRequired)
            {
                SetSOGDelegate d = SetSOG;
                try { BeginInvoke(d, new object[] { text }); }
                catch (Exception ex) { ClassErrors.Write("Error0215", "FormMarinePlotter", string.Format(".SetSOG: Invoke failed ... {0}", ex.Message)); }
                return;
            }
            // Empty text returns before the VMG form is updated.
            if (string.IsNullOrWhiteSpace(text))
            {
                navBarSOG.Text = "SOG ??";
                return;
            }
            ClassForms.formVMG.SetSOG(text);
            if (!navBar.Visible) return;
            // The text is shown exactly as received. The parse that follows is only a check: a
            // non-numeric value is logged but stays on the label.
            navBarSOG.Text = string.Format("SOG {0} knots", text);
            try
            {
                Double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception ex) { ClassErrors.Write("Error0216", "FormMarinePlotter", String.Format(".TrackPlotter.SetSOG ... {0}\r\n{1}", text, ex.Message)); }
        }

        public void SetVMG(double VMG)
        {
            // The hidden-bar test comes before the thread check, so nothing is posted while the
            // bar is hidden. F2 rounds to two decimals, so 3.456 shows as VMG 3.46 knots.
            if (!navBar.Visible) return;
            if (navBar.InvokeRequired)
            {
                SetVMGDelegate d = SetVMG;
                try { BeginInvoke(d, new object[] { VMG }); }
                catch (Exception ex) { ClassErrors.Write("Error0217", "FormMarinePlotter", string.Format(".SetSOG: Invoke failed ... {0}", ex.Message)); }
                return;
            }
            navBarVMG.Text = string.Format("VMG {0:F2} knots", VMG);
        }

        /// <summary>
        /// Resets only the waypoint time-to-go label; a route label that was passed to SetTTG is
        /// left as it is.
        /// </summary>
        public void ClearTTG()
        {
            if (!navBar.Visible) return;
            if (navBar.InvokeRequired)
            {
                ClearTTGDelegate d = ClearTTG;
                try { BeginInvoke(d); }
                catch (Exception ex) { ClassErrors.Write("Error0218", "FormMarinePlotter", string.Format(".ClearTTG: Invoke failed ... {0}", ex.Message)); }
                return;
            }
            navBarWaypointTTG.Text = "- TTG -";
        }

        // Update the Time To Go;
        public void SetTTG(int days, int hours, int minutes, int seconds, ToolStripLabel routeTTG = null)
        {
            // routeTTG chooses the target label. Null writes the waypoint label, and any other
            // label receives the same text, so one formatter serves both waypoint and route times.
            // The label is included in the posted call, so the run on the GUI thread writes to the
            // same target.
            if (!navBar.Visible) return;
            if (navBar.InvokeRequired)
            {
                SetTTGDelegate d = SetTTG;
                try { BeginInvoke(d, new object[] { days, hours, minutes, seconds, routeTTG }); }
                catch (Exception ex) { ClassErrors.Write("Error0219", "FormMarinePlotter", string.Format(".SetTTG: Invoke failed ... {0}", ex.Message)); }
                return;
            }

            // A negative day count means the time is unknown, and the label is blanked.
            if (days < 0)
            {
                if (routeTTG == null) navBarWaypointTTG.Text = "";
                else routeTTG.Text = "";
            }
            else if (days == 0)
            {
                // Under one day, the largest non-zero unit is shown alone, and seconds appear only
                // when hours and minutes are zero. For example, 45 s gives TTG 45 seconds, 1 m
                // gives TTG 1 minute and 2 h 0 m gives TTG 2 hours. With both hours and minutes
                // set, 2 h 5 m gives TTG 02H 05M and the seconds are dropped. All four values zero
                // gives ---.
                if (hours == 0)
                {
                    if (minutes == 0)
                    {
                        if (seconds == 0)
                        {
                            if (routeTTG == null) navBarWaypointTTG.Text = string.Format("---");
                            else routeTTG.Text = string.Format("---");
                        }
                        else
                        {
                            if (routeTTG == null) navBarWaypointTTG.Text = string.Format("TTG {0} {1}", seconds, seconds == 1 ? "second" : "seconds");
                            else routeTTG.Text = string.Format("TTG {0} {1}", seconds, seconds == 1 ? "second" : "seconds");
                        }
                    }
                    else
                    {
                        if (routeTTG == null) navBarWaypointTTG.Text = string.Format("TTG {0} {1}", minutes, minutes == 1 ? "minute" : "minutes");
                        else routeTTG.Text = string.Format("TTG {0} {1}", minutes, minutes == 1 ? "minute" : "minutes");
                    }
                }
                else
                {
                    if (minutes == 0)
                    {
                        if (routeTTG == null) navBarWaypointTTG.Text = string.Format("TTG {0} {1}", hours, hours == 1 ? "hour" : "hours");
                        else routeTTG.Text = string.Format("TTG {0} {1}", hours, hours == 1 ? "hour" : "hours");
                    }
                    else
                    {
                        if (routeTTG == null) navBarWaypointTTG.Text = string.Format("TTG {0:00}H {1:00}M", hours, minutes);
                        else routeTTG.Text = string.Format("TTG {0:00}H {1:00}M", hours, minutes);
                    }
                }
            }
            else
            {
                // From one day upward, seconds are dropped and hours and minutes are padded, so 1
                // day 3 h 7 m gives TTG 1 03:07.
                if (routeTTG == null) navBarWaypointTTG.Text = string.Format("TTG {0} {1:00}:{2:00}", days, hours, minutes);
                else routeTTG.Text = string.Format("TTG {0} {1:00}:{2:00}", days, hours, minutes);
            }
        }

        // Update the estimated time of arrival to destination;
        private void SetETA(DateTime dt)
        {
            if (!navBar.Visible) return;
            if (navBar.InvokeRequired)
            {
                SetETADelegate d = SetETA;
                try { BeginInvoke(d, new object[] { dt }); }
                catch (Exception ex) { ClassErrors.Write("Error0220", "FormMarinePlotter", string.Format(".SetETA: Invoke failed ... {0}", ex.Message)); }
                return;
            }
            // DateTime.MaxValue marks an unknown arrival time; the time label is then blanked.
            if (dt == DateTime.MaxValue)
            {
                navBarRouteETAD.Text = "ETA unknown";
                navBarRouteETAT.Text = "";
            }
            else
            {
                // Letters that are not format specifiers, such as ETA, are copied as literal text.
                // The slash and colon are replaced by the current culture's date and time
                // separators.
                navBarRouteETAD.Text = dt.ToString("ETA yy/MM/dd");                    // Arrival date
                navBarRouteETAT.Text = dt.ToString("ETA HH:mm") + " UTC";              // Arrival ETA in Coordinated Universal Time.
            }
        }

        /// <summary>
        /// Writes the label directly, with no thread or visibility check, so it must be called on
        /// the GUI thread.
        /// </summary>
        public void ClearCTS()
        {
            navBarWaypointCTS.Text = "- CTS -";
        }

        // Set course to next waypoint;
        public void SetCTS(double bearing)
        {
            // There is no thread check here either, so callers must be on the GUI thread. With no
            // next waypoint, the label keeps its current text.
            if (!navBar.Visible) return;
            if (ClassWaypoints.NextWaypoint == null) return;

            // Uses the same reference rule as SetCOG: magnetic only when it is both selected and
            // valid, otherwise True. The bearing is treated as degrees by the 000 format.
            if (ClassForms.formGpsFixData.MagneticBearing())
            {
                if (ClassForms.formGpsFixData.MagneticValid())
                    navBarWaypointCTS.Text = string.Format("CTS {0:000}º M", ClassForms.formGpsFixData.GetMagneticBearing(bearing));
                else
                    navBarWaypointCTS.Text = "CTS NA M";
            }
            else
            {
                navBarWaypointCTS.Text = string.Format("CTS {0:000}º T", bearing);
            }
        }

        /// <summary>
        /// Like ClearCTS, this must be called on the GUI thread.
        /// </summary>
        public void ClearDTG()
        {
            navBarWaypointDTG.Text = "- DTG -";
        }

        // Update the distance to go based on kilometers;
        public void SetDTG(double distance, ToolStripLabel routeDTG = null)
        {
            if (!navBar.Visible) return;
            if (navBar.InvokeRequired)
            {
                SetDTGDelegate d = SetDTG;
                BeginInvoke(d, new object[] { distance, routeDTG });
                return;
            }
            // The waypoint test runs after the thread hop, so it is evaluated on the GUI thread.
            if (ClassWaypoints.NextWaypoint == null) return;

            if (routeDTG == null)
            {
                // distance is in kilometres. Below 0.1 km it is shown in metres; otherwise it is
                // divided by 1.852 to give nautical miles. Three decimals are used below 1 km, one
                // below 100 km, and above that the value is truncated. So 0.05 gives 50.0 meters,
                // 0.5 gives 0.270 nm, 10 gives 5.4 nm and 500 gives 269 nm.
                if (distance < 0.1) navBarWaypointDTG.Text = string.Format("DTG {0:F1} meters", (1000.0 * distance));
                else if (distance < 1.0) navBarWaypointDTG.Text = string.Format("DTG {0:F3} nm", (distance / 1.852));
                else if (distance < 100.0) navBarWaypointDTG.Text = string.Format("DTG {0:F1} nm", (distance / 1.852));
                else navBarWaypointDTG.Text = string.Format("DTG {0} nm", (int)(distance / 1.852));
            }
            else
            {
                // The route label gets the same bands as the waypoint label above.
                if (distance < 0.1) routeDTG.Text = string.Format("DTG {0:F1} meters", (1000.0 * distance));
                else if (distance < 1.0) routeDTG.Text = string.Format("DTG {0:F3} nm", (distance / 1.852));
                else if (distance < 100.0) routeDTG.Text = string.Format("DTG {0:F1} nm", (distance / 1.852));
                else routeDTG.Text = string.Format("DTG {0} nm", (int)(distance / 1.852));
            }
        }

        private void ClearETR()
        {
            // GetETR treats a zero slot as empty and fills it with its newest estimate. After a
            // clear, the first average therefore equals the first estimate instead of being pulled
            // towards zero.
            for (int i = 0; i < etaRunningAvg.Length; i++) etaRunningAvg[i] = 0f;
        }

        // Estimate the time remaining using a running average
        private string GetETR(double totalSeconds, int delta, int remaining)
        {
            // totalSeconds is the elapsed time, delta the number of observations done in it and
            // remaining the number still to do. With none done there is no rate, so the elapsed
            // time is returned as it is.
            if (delta == 0)
            {
                return String.Format("ETR {0} total seconds", totalSeconds);
            }

            // Scales the elapsed time by remaining over done. For example, 300 remaining after 100
            // done in 60 s gives 180 s.
            float ETR = (float)(remaining * totalSeconds / delta);
            float runningAvg;

            if (true)
            {
                double sum = 0.0;
                int index = 0;
                // Shifts the buffer one slot left, summing as it goes and filling empty slots with
                // the new estimate. It then puts the new estimate in the last slot and averages
                // over the whole length. With four cleared slots and an estimate of 180, every
                // slot becomes 180 and the average is 180. A later estimate of 220 then averages
                // to 190.
                for (int i = 1; i < etaRunningAvg.Length; i++)
                {
                    etaRunningAvg[index] = etaRunningAvg[i];
                    if (etaRunningAvg[index] == 0)
                        etaRunningAvg[index] = ETR;
                    sum += etaRunningAvg[index];
                    index++;
                }
                etaRunningAvg[etaRunningAvg.Length - 1] = ETR;
                sum += ETR;
                runningAvg = ETR = (float)(sum / etaRunningAvg.Length);
            }

            // The rate is in observations per second and is shown only from about one per second
            // upward; 100 in 60 s gives at 1.7 o/s.
            float rate = (float)(totalSeconds > 0.0 ? delta / totalSeconds : 0.0);                                  // observations / second
            string units;
            if (rate > 0.999f)
                units = string.Format(" at {0:F1} o/s", rate);
            else
                units = "";

            // Each assignment divides runningAvg in place, so it ends up holding days while
            // minutes, hours and days keep each step. An average of 180 s gives 3 minutes, 0.05
            // hours and about 0.002 days, and the text ETR 3.0 minutes.
            float minutes = (runningAvg /= 60f);
            float hours = (runningAvg /= 60f);
            float days = (runningAvg /= 24f);

            // runningAvg is put back to seconds only below a minute. From a minute upward, minutes
            // is at least 1, so the seconds branch below is never reached while runningAvg holds
            // days.
            if (ETR < 60f)
            {
                runningAvg = ETR;
            }

            if ((int)days > 0)
                return string.Format("ETR {0:F1} days{1}", days, units);
            else if ((int)hours > 0)
                return string.Format("ETR {0:F1} hours{1}", hours, units);
            else if ((int)minutes > 0)
                return string.Format("ETR {0:F1} minutes{1}", minutes, units);
            else if ((int)runningAvg > 0)
                return string.Format("ETR {0} seconds{1}", (int)runningAvg, units);
            // Reached when the average is under one second, and also when it is negative.
            return "ETR 0";
        }


        // Check navigation status (only called when route is active)
        private bool CheckProgressAlarm()
        {
            // Returns true only when a waypoint departure alarm is raised. priorDistance holds the
            // closest range in metres seen on this leg. A value of zero stops the check.
            // Double.MaxValue, set on a new leg or after a departure, lets the next reading become
            // the new closest.
            double rangeKm = 0.0;

            // Check if route is not started.
            if ((!ClassRoute.IsStarted) && (!ClassWaypoints.IsGotoStarted))
                return false;
            if (priorDistance == 0)
                return false;

            ClassWaypoint waypoint = ClassWaypoints.NextWaypoint;

            // With no next waypoint there is nothing to measure. The test after this treats
            // latitude 91 or longitude 181, both outside valid coordinates, as a lost position.
            if (waypoint == null) return false;

            // GPS Lost Communication Detected
            if (ClassGPS.latFix == 91.0 || ClassGPS.lonFix == 181.0) return false;

            double trueHeadingRad = 0.0;
            double arrivalAlarmRadiusMeters;
            double departureAlarmMarginMeters;

            // Calculate range and bearing to the waypoint
            if (!ClassMercatorProjection.GetRangeAndBearing(ClassGPS.latFix, ClassGPS.lonFix, waypoint.lat, waypoint.lon, ref rangeKm, ref trueHeadingRad))
            {
                Console.WriteLine("ERROR: CheckProgress .. GetRangeAndBearing failed.");
                return false;
            }

            // GetRangeAndBearing returns the range in kilometres, which is what SetDTG expects;
            // the bearing goes to SetCTS for the course label.
            SetCTS(trueHeadingRad);
            SetDTG(rangeKm);
            // Time to go: nautical miles over the VMG in knots, as for the route. With no speed
            // towards the waypoint (none yet, none, or away from it) it is unknown (-1 days).
            double hoursToGo = rangeKm / 1.852 / ClassForms.formVMG.GetVMG();
            // The test is written so that NaN, infinity and negative values all fail it; this
            // covers zero or negative VMG and times too long for int days. Example: 9.26 km is 5
            // nm, which at 4 knots takes 1.25 hours. That gives 0 days, 1 hour, 15 minutes and 0
            // seconds, shown as TTG 01H 15M.
            if (!(hoursToGo >= 0.0 && hoursToGo / 24.0 < int.MaxValue))
                SetTTG(-1, 0, 0, 0);
            else
                SetTTG((int)(hoursToGo / 24.0), (int)(hoursToGo % 24.0), (int)(hoursToGo * 60.0 % 60.0), (int)(hoursToGo * 3600.0 % 60.0));

            // Update range and ETR information
            arrivalAlarmRadiusMeters = ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius();
            // From here the range is in metres, the same unit as priorDistance and the values it
            // is compared with below.
            rangeKm *= 1000.0;

            // priorDistance only moves down here, so it tracks the closest approach on this leg.
            // Inside half the arrival radius the leg is advanced. Between half and the full
            // radius, the arrival alarm fires on every check in which the range has shrunk. With a
            // 200 m radius, the leg advances below 100 m.
            if (rangeKm < priorDistance)
            {
                priorDistance = rangeKm;

                if (rangeKm < (arrivalAlarmRadiusMeters / 2.0))
                {
                    // StartNewRouteLeg resets priorDistance, and false is returned because no
                    // departure occurred.
                    StartNewRouteLeg();
                    return false;
                }
                else if (rangeKm <= arrivalAlarmRadiusMeters)
                {
                    // Reached waypoint. save the waypoint arrival time
                    ClassForms.formRouteReport.SetArrivalTimeNow();

                    // If the alarm is enabled.
                    if (ClassForms.formAlarmWaypoint.IsEnabled())
                    {
                        // The popup is shown even when alarms are silenced; only the announcement
                        // is skipped.
                        ShowPopupAlarm("Waypoint Arrival");
                        if (!AlarmsSilenced())
                            ClassForms.formAlarmWaypoint.AnnounceWaypointArrivalAlarm();
                    }
                }
            }
            else if (rangeKm < priorDistance + 
                (departureAlarmMarginMeters = (double)(double)ClassForms.formAlarmDeparture.GetMargin()))
            {
                // Moving away by less than the departure margin raises nothing. For example, with
                // a closest approach of 500 m and a margin of 100 m, the check stays quiet until
                // just under 600 m.
                return false;
            }
            else
            {
                // Waypoint departure
                ShowPopupAlarm("Waypoint Departure");
                if (!AlarmsSilenced())
                    ClassForms.formAlarmDeparture.AnnounceAlarm();
                // The departure is logged even when alarms are silenced.
                ClassForms.formGpsLog.LogMessage("Waypoint Departure");
                // After this reset, the next reading starts a new closest approach, so the alarm
                // only fires again once the range grows by the margin beyond that new closest.
                priorDistance = Double.MaxValue;
                return true; // Return success
            }
            return false;
        }
        #endregion

        #region Navigation Functions
        // Start new route leg;
        private void StartNewRouteLeg()
        {
            // Reset first, so CheckProgressAlarm takes its next reading as the new closest
            // approach whichever path this method takes.
            priorDistance = Double.MaxValue;

            double DesiredCourse = Double.NaN;
            double bearingDeg = Double.NaN;
            double range = Double.NaN;

            string str;

            // Get the current waypoint;
            ClassWaypoint Priorwaypoint = ClassWaypoints.NextWaypoint;
            // The route supplies the point after the one just reached; null means the route has no
            // further point.
            ClassWaypoint Nextwaypoint = ClassRoute.GetNextRoutePoint(Priorwaypoint);

            // A go-to (route not started) or the end of the route counts as arrival at the
            // destination. When called from CheckProgressAlarm, Priorwaypoint is non-null here,
            // because that method returns early when there is no next waypoint.
            if (!ClassRoute.IsStarted || Nextwaypoint == null)
            {
                ShowPopupAlarm("Destination Arrival");
                ClassForms.formRouteReport.SetArrivalTimeNow();                                  // Reached waypoint. save the waypoint arrival time
                if (!AlarmsSilenced())
                    ClassForms.formAlarmWaypoint.AnnounceDestinationArrival();
                ClassForms.formGpsLog.LogMessage(string.Format("Destination arrival {0} {1}", Priorwaypoint.name, Priorwaypoint.cmt));
                // With auto-reverse ticked on the simulator, a go-to turns round: the waypoint
                // just left becomes the target and the one reached becomes the start. The code
                // below then sets up that leg.
                if (ClassWaypoints.IsGotoStarted && ClassForms.formGpsSimulator.xbAutoReverse.Checked)
                {
                    Nextwaypoint = ClassWaypoints.PriorWaypoint;
                    Priorwaypoint = ClassWaypoints.NextWaypoint;
                }
                else
                {
                    // The route or go-to ends as its own Stop item ends it, so it is arrived at
                    // once and can be started again.
                    if (ClassRoute.IsStarted) Route_StartStop(null, null);
                    else Menu_WaypointGoto(null, null);
                    // Both handlers are called as if from their menu items, with null arguments,
                    // and this method ends before any leg is set up.
                    return;
                }
            }

            // Set the new current waypoint;
            ClassWaypoints.PriorWaypoint = Priorwaypoint;
            ClassWaypoints.NextWaypoint = Nextwaypoint;
            // Updates the name label and shows the waypoint and cross-track items for the new
            // target.
            NextWaypointChanged();

            // If a destination waypoint was selected, turn the buoy overlay off, otherwise leave it on.
            ShouldDrawNewOverlay();

            // Calculate range and bearing from the vessel to the new waypoint;
            if (ClassMercatorProjection.GetRangeAndBearing(
                ClassGPS.latFix, ClassGPS.lonFix,
                Nextwaypoint.lat, Nextwaypoint.lon,
                ref range, ref DesiredCourse))
            {
                // The three digit strings default to "0", so the course that is shown and spoken
                // always has three digits.
                string heading_hundreds = "0";
                string heading_tens = "0";
                string heading_ones = "0";

                ClassForms.formRouteReport.SetArrivalTimeNow();

                // Change the course of the vessel
                ClassForms.formGpsSimulator.ChangeCourse(DesiredCourse);
                // The simulator and the VMG form get the bearing from the vessel to the new
                // waypoint, not along the leg as in SetCourse.
                ClassForms.formVMG.SetCTS(DesiredCourse);

                // The course is truncated to whole degrees here, unlike the rounding 000 format
                // used on the labels. So 45.8 becomes 45, which is split below as 0, 4, 5.
                if (ClassForms.formGpsFixData.MagneticBearing() && ClassForms.formGpsFixData.MagneticValid())
                    bearingDeg = (int)Math.Abs(ClassForms.formGpsFixData.GetMagneticBearing(DesiredCourse));
                else
                    bearingDeg = (int)Math.Abs(DesiredCourse);
                str = bearingDeg.ToString();
                int len = str.Length;
                if (len == 1)
                {
                    heading_ones = str;
                }
                else if (len == 2)
                {
                    heading_tens = str[0].ToString();
                    heading_ones = str[1].ToString();
                }
                else if (len == 3)
                {
                    heading_hundreds = str[0].ToString();
                    heading_tens = str[1].ToString();
                    heading_ones = str[2].ToString();
                }

                // The popup, log entry and spoken announcement are each issued twice, and pending
                // events are processed before each pass.
                for (int pass = 0; pass < 2; pass++)
                {
                    DoPendingEvents();
                    if (ClassForms.formGpsFixData.MagneticBearing() && ClassForms.formGpsFixData.MagneticValid())
                    {
                        if (ClassForms.formAlarmCrossTrack.checkBoxSteer.Checked)
                            ShowPopupAlarm(string.Format("Steer {0}{1}{2} degrees Magnetic", heading_hundreds, heading_tens, heading_ones));
                        ClassForms.formGpsLog.LogMessage(string.Format("New course {0}{1}{2}º Magnetic", heading_hundreds, heading_tens, heading_ones));
                    }
                    else
                    {
                        if (ClassForms.formAlarmCrossTrack.checkBoxSteer.Checked)
                            ShowPopupAlarm(string.Format("Steer {0}{1}{2} degrees True", heading_hundreds, heading_tens, heading_ones));
                        ClassForms.formGpsLog.LogMessage(string.Format("New course {0}{1}{2}º True", heading_hundreds, heading_tens, heading_ones));
                    }
                    if (ClassForms.formAlarmWaypoint.AnnounceCourseChange())
                    {
                        if (ClassForms.formAlarmWaypoint.ChangeCourseVoiceEnabled())
                        {
                            // The commas separate the three digits in the spoken text.
                            if (ClassForms.formGpsFixData.MagneticBearing())
                                str = string.Format("Steer {0}, {1}, {2}, degrees Magnetic", heading_hundreds, heading_tens, heading_ones);
                            else
                                str = string.Format("Steer {0}, {1}, {2}, degrees True", heading_hundreds, heading_tens, heading_ones);
                            ClassSpeech.Speak("Change course . . .");
                            ClassSpeech.Speak(str);
                        }
                    }
                }
            }
        }

        // New waypoint has been acquired
        private void NextWaypointChanged()
        {
            // The waypoint and cross-track items are shown only while a next waypoint exists. With
            // none, their texts are reset to dashes and every one of them is hidden, so old values
            // cannot stay on screen.
            ClassWaypoint waypoint = ClassWaypoints.NextWaypoint;

            if (waypoint == null)
            {
                navBarWaypointName.Text = "---";
                navBarWaypointCTS.Text = "CTS ---";
                navBarWaypointDTG.Text = "DTG ---";
                navBarWaypointTTG.Text = "TTG ---";
                navBarWaypointSeparator.Visible = false;
                navBarWaypointName.Visible = false;
                navBarWaypoint.Visible = false;
                navBarWaypointCTS.Visible = false;
                navBarWaypointDTG.Visible = false;
                navBarWaypointTTG.Visible = false;
                navBarCrossTrackSeparator.Visible = false;
                navBarCrossTrack.Visible = false;
                navBarSteer.Visible = false;
                navBarXTK.Visible = false;
            }
            else
            {
                navBarWaypointSeparator.Visible = true;
                navBarWaypointName.Text = waypoint.name;
                navBarWaypointName.Visible = true;
                navBarWaypoint.Visible = true;
                navBarWaypointCTS.Visible = true;
                navBarWaypointDTG.Visible = true;
                navBarWaypointTTG.Visible = true;
                navBarCrossTrackSeparator.Visible = true;
                navBarCrossTrack.Visible = true;
                navBarSteer.Visible = true;
                navBarXTK.Visible = true;
            }
        }

        // Find course to current waypoint;
        private void SetCourse()
        {
            // Sets the course along the planned leg from the prior waypoint to the next one, not
            // from the vessel. The first ref argument receives the range, as in the other calls in
            // this file, and is not used.
            double DesiredCourse = double.NaN;
            double bearingDeg = double.NaN;
            if (ClassWaypoints.PriorWaypoint == null) return;
            if (ClassWaypoints.NextWaypoint == null) return;

            double latitude1 = ClassWaypoints.PriorWaypoint.lat;
            double longitude1 = ClassWaypoints.PriorWaypoint.lon;
            double latitude2 = ClassWaypoints.NextWaypoint.lat;
            double longitude2 = ClassWaypoints.NextWaypoint.lon;

            if (ClassMercatorProjection.GetRangeAndBearing(
                latitude1, longitude1,
                latitude2, longitude2,
                ref bearingDeg, ref DesiredCourse))
            {
                // Update course simulator.
                ClassForms.formGpsSimulator.ChangeCourse(DesiredCourse);
            }
            ClassForms.formVMG.SetCTS(DesiredCourse);
            SetCTS(DesiredCourse);
            ClassGPS.SetCOG(DesiredCourse.ToString());
            ClassGPS.rot = 0;
            DoPendingEvents();
        }

        // Update the steering amount
        public void Steer(int error)
        {
            // Negative error shows Steer >> and positive shows << Steer. Under
            // GetCrossTrackDistance's convention, negative means left of the track and positive
            // means right. Whole metres are expected.
            if (!navBar.Visible) return;
            // Check for NavBar activation and lost feature
            if (!ClassGPS.BEnabled || ClassGPS.BLostFix)
            {
                navBarCrossTrack.Text = "Lost Fix";
                navBarSteer.Visible = false;
                navBarXTK.Text = "";
                return;
            }

            // If significantly off track, then indicate steering direction
            if (error < 0)
            {
                // Below 1000 m the size of the error is shown in whole metres. From 1000 m it is
                // passed as kilometres to ConvertKilometersToNauticalMiles and shown to one
                // decimal, so -1852 is passed as 1.852.
                navBarCrossTrack.Text = "Off Course";
                navBarSteer.Text = "Steer >>";
                navBarSteer.Visible = true;
                // Display XTE in both nautical miles and meters
                if (-error < 1000)
                    navBarXTK.Text = String.Format("{0} meters", -error);
                else
                    navBarXTK.Text = String.Format("{0:F1} nm", ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(-error / 1000.0));
            }
            else if (error > 0)
            {
                navBarCrossTrack.Text = "Off Course";
                navBarSteer.Text = "<< Steer";
                navBarSteer.Visible = true;
                // Display XTE in both nautical miles and meters
                if (error < 1000)
                    navBarXTK.Text = String.Format("{0} meters", error);
                else
                    navBarXTK.Text = String.Format("{0:F1} nm", ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(error / 1000.0));
            }
            else
            {
                // Zero error hides the steer hint and clears both texts.
                navBarSteer.Visible = false;
                navBarCrossTrack.Text = "";
                // Display XTE in both nautical miles and meters
                navBarXTK.Text = "";
            }
        }

        // Calculate the cross track distance in meters
        // The error is the distance in meters from the desired course line.
        // If fix is to the left, then the error is negative. If fix is to the right, then the error is positive.
        // Return NaN if the distance cannot be calculated.
        private double GetCrossTrackDistance(double lat, double lon)
        {
            // Return if desired course is not set;
            if (ClassWaypoints.PriorWaypoint == null || ClassWaypoints.NextWaypoint == null) return double.NaN;

            // Calculate cross track error;
            double RangeKm = 0, HeadingDegTrue = 0;

            // Find direction or heading true-north to destination from the prior waypoint.
            if (!ClassMercatorProjection.GetRangeAndBearing(
                        ClassWaypoints.PriorWaypoint.lat, ClassWaypoints.PriorWaypoint.lon,
                        ClassWaypoints.NextWaypoint.lat, ClassWaypoints.NextWaypoint.lon,
                        ref RangeKm, ref HeadingDegTrue))
            {
                // Unable to calculate true-north heading to next waypoint;
                return double.NaN;
            }

            // Two bearings are taken from the prior waypoint: one to the next waypoint, which
            // fixes the track, and one to the position, which also gives the range.
            double RangeKmPrior = 0;
            double HeadingDegTruePrior = 0;

            // Find range and direction or heading true-north to the fix from the prior waypoint.
            if (!ClassMercatorProjection.GetRangeAndBearing(
                    ClassWaypoints.PriorWaypoint.lat, ClassWaypoints.PriorWaypoint.lon,
                    lat, lon,
                    ref RangeKmPrior, ref HeadingDegTruePrior))
            {
                // Unable to calculate true-north heading to next waypoint;
                return double.NaN;
            }

            // Spherical Right Angle Cross-Track Distance.
            double course = Math.PI * HeadingDegTrue / 180.0;
            // The range is in kilometres; over the earth's radius (6371 km) it is the angle in radians.
            double distAD = RangeKmPrior / 6371.0;
            // The cross-track distance is R·asin(sin(d/R)·sin(θpos − θtrack)), and a position
            // clockwise of the track gives a positive result, to the right. Example: with a track
            // of 090° and the position at 100° and 10 km, d/R is 0.00157 rad and sin 10° is 0.174,
            // giving about 1736 m to the right.
            double localCourse = Math.PI * HeadingDegTruePrior / 180.0;

            // 6.371e6 is the same earth radius in metres, so the result is in metres.
            return 6.371e6 * Math.Asin(Math.Sin(distAD) * Math.Sin(localCourse - course));    // Distance in meters
        }

        // Get Cross Track Error
        private double GetCrossTrackError()
        {
            // Without a next waypoint the error is 0, the value for being on the track.
            if (ClassWaypoints.NextWaypoint == null) return 0.0;
            // The value is stored in ClassWaypoints.crossTrackError as a float before it is
            // clamped, so the stored value is unclamped. NaN fails both comparisons below and is
            // returned as NaN.
            ClassWaypoints.crossTrackError = (float)GetCrossTrackDistance(ClassGPS.latFix, ClassGPS.lonFix);
            if (ClassWaypoints.crossTrackError < -99999f) return -99999.0;
            if (ClassWaypoints.crossTrackError >  99999f) return  99999.0;
            return ClassWaypoints.crossTrackError;
        }
        #endregion

        #region Functions for the Modal Plot Form Mouse Functions

        /// <summary>
        /// Returns every modal mouse tool to its idle state. Each group of resets has its own try
        /// block, so a failure in one is logged and the later groups still run.
        /// </summary>
        public void ClearMouseModal()
        {
            // After disposal the controls can no longer be used, so nothing is reset.
            if (IsDisposed)
                return;
            try
            {
                // Radio Button Enables
                menuImgMakeRectangle.Checked = false;
                menuImgMakePolygon.Checked = false;
                // Clipping points from an unfinished rectangle or polygon are discarded.
                ClippingPointList.Clear();
                bZoomIn = false;
            }
            catch (Exception ex) { ClassErrors.Write("Error2217", "FormMarinePlotter", ex.Message ?? ""); }

            try
            {
                if (ClassForms.formNamedLocation.buttonSelectMarks.Checked) ClassForms.formNamedLocation.ClearSelectMarks();
                if (ClassForms.formNamedLocation.buttonAdd.Checked) ClassForms.formNamedLocation.buttonAdd.Checked = false;
            }
            catch (Exception ex) { ClassErrors.Write("Error2218", "FormMarinePlotter", ex.Message ?? ""); }

            try
            {
                // The CM93 context menu marks cell selection as active. Otherwise, an image picker
                // that is checked redraws the overlay.
                if (plot.ContextMenuStrip == contextCM93)
                    ClassForms.formCM93toMCG.DisableSelectCell();
                else if (plotButtonIP.Checked)
                    ShouldDrawNewOverlay();
            }
            catch (Exception ex) { ClassErrors.Write("Error2219", "FormMarinePlotter", ex.Message ?? ""); }

            try
            {
                menuNcvEdit.Checked = false;
                if (menuNciSelectAndEditTile.Checked) NCI_SelectAndEditTileOff(null, null);
                // Putting back the default context menu ends the CM93 mode tested above.
                plot.ContextMenuStrip = contextMenuStrip;
                plotMouseDown = false;
                menuWaypointMove.Checked = false;

                // Radio Button Enables
                plotButtonX.Enabled = false;
                plotButtonIP.Checked = false; plotButtonIP.Image = bitmapImagePickerOff;
                formObjectInformationPicker.Hide();

                plotButtonRR.Checked = false;
                // The range-ring buttons are unchecked, but their image and tooltip still show
                // whether the ring itself, bRR or bVRR, is on.
                if (bRR)
                {
                    plotButtonRR.Image = MarinePlotter.Properties.Resources.ImageRRg;
                    plotButtonRR.ToolTipText = "Range Ring\r\nEnabled";
                }
                else
                {
                    plotButtonRR.Image = MarinePlotter.Properties.Resources.ImageRR;
                    plotButtonRR.ToolTipText = "Range Ring\r\nEnable";
                }

                plotButtonVR.Checked = false;
                if (bVRR)
                {
                    plotButtonVR.Image = MarinePlotter.Properties.Resources.ImageVRRg;
                    plotButtonVR.ToolTipText = "Vessel RR\r\nEnabled";
                }
                else
                {
                    plotButtonVR.Image = MarinePlotter.Properties.Resources.ImageVRR;
                    plotButtonVR.ToolTipText = "Vessel RR\r\nEnable";
                }

                plotButtonTT.Image = bitmapImageTTOff;
                plotButtonRB.Checked = false; plotButtonRB.Image = bitmapImageRBOff;
                plotButtonHP.Checked = false; plotButtonHP.Image = bitmapImageHandOff;
                plotButtonZR.Checked = false; plotButtonZR.Image = bitmapImageZrOff;

                // Reset radio buttons that are parent for toolstrip menu.
                routeAppend.Checked = false;
                routeInsert.Checked = false;
                routeMove.Checked = false;

                // Reset radio buttons that are parent for toolstrip menu.
                tracerAppend.Checked = false;
                tracerInsert.Checked = false;
                tracerMove.Checked = false;

            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2220", "FormMarinePlotter", ex.Message + "\r\n" + ex.StackTrace);
            }
            try
            {
                // The query and picker forms are hidden last, each inside its own handlers.
                if (ClassForms.formObjectQuery != null)
                    ClassForms.formObjectQuery.Hide();
            }
            catch (System.NullReferenceException ex)
            {
                ClassErrors.Write("Error0221", "FormMarinePlotter", string.Format(".ClearMouseModal: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0222", "FormMarinePlotter", string.Format(".ClearMouseModal: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            try
            {
                if (formObjectInformationPicker != null)
                    formObjectInformationPicker.Hide();
            }
            catch (System.NullReferenceException ex)
            {
                ClassErrors.Write("Error2230", "FormMarinePlotter", string.Format(".ClearMouseModal: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2231", "FormMarinePlotter", string.Format(".ClearMouseModal: {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Re-enables the X plot button that ClearMouseModal disables.
        /// </summary>
        public void EnableXBox()
        {
            plotButtonX.Enabled = true;
        }

        private void CannotSelectTileLocation()
        {
            // Shows the valid latitude and longitude limits for a tile location.
            MessageBox.Show(
                this,
                "The tile location is out of bounds:\r\n\r\n" +
                "  North  90\r\n" +
                "  West -180\r\n" +
                "  South -90\r\n" +
                "  East  180",
                "Could not select the tile location");
        }
        #endregion

        #region User Functions associated with menu/mouse functions
        /// <summary>
        /// Fills the shared mcgFRID field from a feature: the class code found by acronym and the
        /// feature id. If no class matches the acronym, it returns false and leaves mcgFRID
        /// unchanged. The three overloads differ only in the feature type.
        /// </summary>
        private bool CreateMcgFRID(ClassMcgSounding f)
        {
            ClassObject o = ClassObjects.FindObject(f.acronym);
            if (o == null) return false;
            mcgFRID.objl = o.code;
            mcgFRID.rcid = f.fid;
            return true;
        }

        /// <summary>
        /// Same as the sounding overload, for point features.
        /// </summary>
        private bool CreateMcgFRID(ClassMcgPoint f)
        {
            ClassObject o = ClassObjects.FindObject(f.acronym);
            if (o == null) return false;
            mcgFRID.objl = o.code;
            mcgFRID.rcid = f.fid;
            return true;
        }

        /// <summary>
        /// Same again, for area features.
        /// </summary>
        private bool CreateMcgFRID(ClassMcgArea f)
        {
            ClassObject o = ClassObjects.FindObject(f.acronym);
            if (o == null) return false;
            mcgFRID.objl = o.code;
            mcgFRID.rcid = f.fid;
            return true;
        }


        // Used to modify an existing MCG sounding
        private void McgSoundingModify(ClassMcgSounding sounding)
        {
            // Nothing is done without a sounding or without an MCG open in the editor.
            if (sounding == null) return;
            // MCG editor must be open.
            if (ClassForms.formMcgEditor.GetMCG() == null) return;

            using FormMcgEditFeatureSounding fse = new FormMcgEditFeatureSounding(sounding);
            // On OK, the editor's sounding count label is refreshed and the MCG is marked
            // modified. The using declaration disposes the dialog when the method ends.
            if (fse.ShowDialog(this) == DialogResult.OK)
            {
                ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
                if (soundings == null) return;
                ClassForms.formMcgEditor.labelSoundings.Text = soundings.list.Count.ToString();
                ClassForms.formMcgEditor.SetModified(true);
            }
        }

        // Used to create point features from an MCG editor session.
        private void McgPointCreate(ClassMcgFeaturePoints points, double lat, double lon)
        {
            ClassMcgData mcgCurrent = ClassForms.formMcgEditor.GetMCG();
            if (mcgCurrent == null) return;
            // The new point is built at the given coordinates in the current MCG; its node is used
            // below to find other points at the same spot.
            ClassMcgPoint point = new ClassMcgPoint(mcgCurrent, lat, lon);

            // A null from the selection, meaning a cancel or no match, ends creation without
            // adding anything.
            if ((point = SelectFromMultiplePointObjects(point)) == null) return;

            using FormMcgEditFeaturePoint formMcgEditFeaturePoint = new FormMcgEditFeaturePoint(point);
            if (formMcgEditFeaturePoint.ShowDialog(this) == DialogResult.OK)
            {
                points.Add(point);
                ClassForms.formMcgEditor.labelPoints.Text = points.list.Count.ToString();
                ClassForms.formMcgEditor.SetModified(true);
                // Only draw the point primitive, so that the screen does not need to be refreshed.
                Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
                {
                    point.Draw(graphics, false, false);
                    SetImage(bitmap, false);
                }
            }
            else
            {
                // On cancel, the node is removed from the MCG unless another feature uses it.
                if (!mcgCurrent.InUse(point.node))
                    mcgCurrent.Nodes.Remove(point.node);
            }
        }

        /// <summary>
        /// Returns the given point when fewer than two points share its node id. Otherwise it lists
        /// the sharing points as "fid acronym" and returns the chosen one, or null on cancel or bad
        /// input.
        /// </summary>
        private ClassMcgPoint SelectFromMultiplePointObjects(ClassMcgPoint point)
        {
            // Check if more than one object has the same coordinate.
            uint nid = point.node.nid;
            using FormMcgEditSelectFeature formMcgEditSelectFeature = new FormMcgEditSelectFeature();
            foreach (ClassMcgPoint c in point.mcg.Points.list)
                if (nid == c.node.nid)
                    formMcgEditSelectFeature.AddChoice(string.Format("{0} {1}", c.fid, c.acronym));
            if (formMcgEditSelectFeature.GetCount() < 2) 
                return point;
            if (formMcgEditSelectFeature.ShowDialog(this) == DialogResult.OK)
            {
                string value = formMcgEditSelectFeature.GetSelectedValue();
                if (string.IsNullOrWhiteSpace(value)) return null;
                // The fid is the text before the first space, so a choice of "42 ..." gives fid
                // 42. No space, a non-numeric or out-of-range value, or no point with that fid all
                // give null.
                int index = value.IndexOf(' ');
                if (index < 0) return null;
                value = value.Substring(0, index);
                uint fid;
                try { fid = Convert.ToUInt32(value); }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0223", "FormMarinePlotter", string.Format(".SelectFromMultiplePointObjects ... [{0}] {1}", value, e.Message));
                    return null;
                }
                foreach (ClassMcgPoint f in point.mcg.Points.list)
                {
                    if (f.fid == fid)
                        return f;
                }
            }
            return null;
        }
        #endregion
    }
}
