/*
 * Holds the latest GPS state as static text fields that callers fill, and turns them into a
 * numeric fix, a rolling average position, a rate of turn and validation results. SetPosition
 * converts LAT/LON and their NS/EW letters into signed decimal degrees, stores latFix/lonFix,
 * feeds the track and pushes position, course and speed to the chart form. Status text, enable
 * state and simulation mode are sent out to the open forms through ClassForms. All state is
 * shared, so Clear, SetSimulating and SetPosition act on the same fields, and latFix/lonFix of
 * 91/181 mean no fix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MarinePlotter
{
    public static class ClassGPS
    {
        /// <summary>
        /// While true, SetStatus prefixes every status message with a simulation marker.
        /// </summary>
        public static bool bSimulating = false;
        public static bool bUpdateLog = false;
        /// <summary>
        /// Raised by SetModified and lowered by Clear.
        /// </summary>
        public static bool bModified = false;
        /// <summary>
        /// While true, SetPosition returns at once and UpdateAveragePosition adds no samples.
        /// </summary>
        public static bool BLostFix = false;
        public static bool BEnabled = false;

        /// <summary>
        /// Last text passed to SetStatus, including any simulation prefix.
        /// </summary>
        public static string currentStatus = "";

        /// <summary>
        /// Time of the previous ComputeROT call; the rate of turn is taken over the interval since
        /// then.
        /// </summary>
        private static DateTime priorDateTime = DateTime.UtcNow;
        /// <summary>
        /// Reference course for the next rate of turn, moved only when the course actually changed.
        /// </summary>
        private static float priorCOG = 0;

        /// <summary>
        /// 91 and 181 lie outside valid latitude and longitude, so IsValidFix stays false until
        /// SetPosition stores a real fix.
        /// </summary>
        public static double latFix = 91;
        public static double lonFix = 181;

        /// <summary>
        /// Point where the magnetic variation was last recomputed; these start values make the
        /// first fix trigger a recompute unless it lies within 0.1 degrees of both.
        /// </summary>
        private static double vLat = 90;
        private static double vLon = -180;

        const double PI2 = 6.283185307179586;

        /// <summary>
        /// Starting clears alarm indicators, disables the anchor alarm and shows the stop button.
        /// Stopping also halts and hides the simulator, clears CPA alarms and all fields, restores
        /// the 91/181 no-fix values so any later real fix counts as changed, and requests an
        /// overlay redraw.
        /// </summary>
        public static void SetSimulating( bool simulating)
        {
            bSimulating = simulating;
            // SetEnabled also calls ClearGPS on the GPS form, so its display is reset in both
            // branches.
            SetEnabled( simulating);
            if (simulating)
            {
                ClassForms.formMarinePlotter.ClearAlarmIndicators();
                ClassForms.formGPS.ShowStopSimulationButton(true);
                ClassForms.formAlarmAnchor.DisableAlarm();
                SetStatus("enabled");
                ClassForms.formGPS.SimulatingChanged();
            }
            else
            {
                ClassForms.formMarinePlotter.ClearAlarmIndicators();
                ClassForms.formGPS.ShowStopSimulationButton(false);
                ClassForms.formGpsSimulator.Stop();
                ClassForms.formGpsSimulator.Hide();
                ClassCPA.ClearAlarms();
                Clear();
                lonFix = 181;
                latFix = 91;
                if (ClassForms.formGPS != null)
                    ClassForms.formGPS.SimulatingChanged();
                SetStatus("Simulation stopped");
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
        }
        /// <summary>
        /// Besides the flag, updates the chart and route report forms; UpdateAveragePosition adds
        /// no samples while it is false.
        /// </summary>
        public static void SetEnabled(bool enabled)
        {
            BEnabled = enabled;
            ClassForms.formMarinePlotter.SetGpsEnabled(enabled);
            ClassForms.formRouteReport.SetGpsEnabled(enabled);
            ClassForms.formGPS.ClearGPS();
        }

        /// <summary>
        /// Twelve per-satellite slots; Clear resets only the slots that are non-null.
        /// </summary>
        public static ClassGpsSignalData[] signalValues = new ClassGpsSignalData[12];

        public static string selectionMode = "";
        public static string fixMode = "";

        public static string nsv = "";
        public static string csn = "";
        public static string nos = "";
        public static string VDOP = "";
        public static string HDOP = "";
        public static string PDOP = "";
        public static string PRN = "";
        public static string fixQuality = "";
        public static string fixDate = "";
        public static string fixTime = "";
        public static string LAT = "";
        public static string NS = "";
        public static string LON = "";
        public static string EW = "";
        public static string tracked = "";
        public static string fixHDOP = "";
        public static string altitude = "";

        public static string variation = "";

        public static string status = "";

        public static string height = "";
        public static string timeDGPS = "";
        public static string idDGPS = "";
        public static string rmsSpeed = "";
        public static string rmsAngle = "";

        public static string waypoint = "";    // VTG
        public static string dtg = "";         // APB nm
        public static string cts = "";         // APB degrees
        public static string timeRemaining = "";
        public static string arrivalTime = "";

        public static string sog = "";         // VTG speed over ground
        public static string cog = "";         // VTG course over ground
        /// <summary>
        /// Rate of turn from ComputeROT, forced to 0 by SetCOG when the ROT checkbox is off.
        /// </summary>
        public static int rot = 0;

        public static string nswe = "";

        public static string aMF = "";
        public static string hMF = "";
        /// <summary>
        /// The prefix is added before storing, so currentStatus and every form show the same text;
        /// only the GPS form is null-checked here.
        /// </summary>
        public static void SetStatus(string status)
        {
            if (bSimulating)
                status = "Simulation . . . " + status;

            currentStatus = status;

            ClassForms.formGpsFixData.SetStatus(status);
            ClassForms.formGpsSignalData.SetStatus(status);
            ClassForms.formGpsClock.SetStatus(status);

            ClassForms.formGpsLog.SetStatus(status);

            if (ClassForms.formGPS != null)
                ClassForms.formGPS.SetStatus(status);
        }

        /// <summary>
        /// Runs from the text fields to the chart: records an average sample, skips repeated or
        /// unparsable text, converts to signed degrees, and only when the result differs from
        /// latFix/lonFix updates the fix, the track, the chart and the variation.
        /// </summary>
        public static void SetPosition()
        {
            if (BLostFix)
                return;

            // Runs before latFix/lonFix change below, so the sample recorded is the fix from the
            // previous call, not the one parsed now.
            UpdateAveragePosition();

            // The hemisphere letter is part of the key, so "N"+"4916.45" and "S"+"4916.45" count
            // as different positions.
            if (priorLAT == NS + LAT && priorLON == EW + LON)
                return;

            // Stored before parsing, so text that fails to parse is not retried until it changes.
            priorLAT = NS + LAT;
            priorLON = EW + LON;

            double lat = ConvertToDouble(LAT);
            // NaN signals malformed text; Equals is used because NaN == NaN is false while
            // NaN.Equals(NaN) is true.
            if (lat.Equals(Double.NaN))
            {
                return;
            }

            // Any NS other than "S" counts as north, and below any EW other than "W" counts as
            // east.
            if (NS == "S")
                lat = -lat;

            double lon = ConvertToDouble(LON);
            if (lon.Equals(Double.NaN))
            {
                return;
            }

            if (EW == "W")
                lon = -lon;

            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);

            // Compared after SetPrecision, so differences that SetPrecision removes do not reach
            // the track or the chart.
            if (lat == latFix && lon == lonFix)
            {
                return;
            }

            latFix = lat;
            lonFix = lon;

            // Track points are appended only for changed fixes and only while tracking is enabled.
            if (ClassTrack.BEnabled)
                ClassTrack.Append(lat, lon);

            // Update marine chart GPS position
            ClassForms.formMarinePlotter.SetGpsLat(lat);
            ClassForms.formMarinePlotter.SetGpsLon(lon);
            ClassForms.formMarinePlotter.SetCOG(cog);
            ClassForms.formMarinePlotter.SetSOG(sog);

            // Set current magnetic variation but it will be out of date
            if (!String.IsNullOrWhiteSpace(variation) && !String.IsNullOrWhiteSpace(nswe))
            {
                ClassForms.formGpsFixData.SetRmcVariation(variation, nswe);
            }

            // For example moving from latitude 49.20 to 49.35 gives dLat 0.15, which exceeds 0.1
            // and triggers a recompute at the new point.
            double dLat = Math.Abs(vLat - lat);
            double dLon = Math.Abs(vLon - lon);

            if (dLat > 0.1 || dLon > 0.1)
            {
                ClassForms.formGpsFixData.ComputeVariation();
                vLat = lat;
                vLon = lon;
            }
        }

        public static void SetModified()
        {
            bModified = true;
        }
        /// <summary>
        /// Checks raw fields before conversion: letters must be N/S and E/W, and the ddmm and dddmm
        /// numbers must parse with the invariant culture and lie in 0..9000 and 0..18000, i.e. at
        /// most 90 and 180 degrees with zero minutes; "9000.5" is rejected.
        /// </summary>
        public static bool IsValidPosition(string ns, string lat, string ew, string lon)
        {
            if ((ns != "N" && ns != "S") || (ew != "W" && ew != "E"))
                return false;

            double value;
            try
            {
                value = double.Parse(lat, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return false;
            }

            if (value < 0 || value > 9000)
                return false;

            try
            {
                value = double.Parse(lon, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return false;
            }

            if (value < 0 || value > 18000)
                return false;

            return true;
        }

        /// <summary>
        /// Accepts only ddmmyy text matching today's UTC day, month and year, reading the two-digit
        /// year as 2000 plus its value; short text or non-numeric parts return false after logging.
        /// </summary>
        public static bool IsValidDate(string date)
        {
            if (date.Length < 6)
            {
                Console.WriteLine("ClassGPS.IsValidDate ... invalid date [{0}]", date);
                return false;
            }

            int day;
            try
            {
                day = Convert.ToUInt16(date.Substring(0, 2));
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidDate day [{0}] {1}", date, e.Message);
                return false;
            }
            // Checked against the clock at call time, so text stamped just before UTC midnight
            // fails when checked after it.
            if (day != DateTime.UtcNow.Day)
            {
                Console.WriteLine("ClassGPS.IsValidDate ... invalid '{0}' of '{1}' is not today", day, date);
                return false;
            }

            int month;
            try
            {
                month = Convert.ToUInt16(date.Substring(2, 2));
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidDate month [{0}] {1}", date, e.Message);
                return false;
            }
            if (month != DateTime.UtcNow.Month)
            {
                Console.WriteLine("ClassGPS.IsValidDate ... invalid '{0}' of '{1}' is not today's month", month, date);
                return false;
            }

            int year;
            try
            {
                year = (ushort)(Convert.ToUInt16(date.Substring(4, 2)) + 2000);
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidDate year [{0}] {1}", date, e.Message);
                return false;
            }
            if (year != DateTime.UtcNow.Year)
            {
                Console.WriteLine("ClassGPS.IsValidDate ... invalid '{0}' of '{1}' is not today's year", year, date);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts hhmmss with an optional fraction such as "123519.00": length 6 to 10 is checked
        /// on the full text, the fraction is cut at the last '.', the rest must be digits, then
        /// hours 0 to 24 and minutes and seconds 0 to 59 are checked.
        /// </summary>
        public static bool IsValidTime(string time)
        {
            if (time.Length < 6 || 10 < time.Length)
            {
                Console.WriteLine("ClassGPS.IsValidTime ... invalid time [{0}]", time);
                return false;
            }

            int hour, minute, second;

            // Truncate decimal fractions for checking
            int p = time.LastIndexOf('.');
            if (p > -1)
                time = time.Substring(0, p);

            for (p = 0; p < time.Length; p++)
            {
                if (!char.IsDigit(time[p]))
                {
                    Console.WriteLine("ClassGPS.IsValidTime ... invalid time [{0}]", time);
                    return false;
                }
            }

            // Cutting can leave fewer than six characters, e.g. "12.3456" becomes "12"; Substring
            // then throws and the catch returns false.
            try
            {
                hour = Convert.ToUInt16(time.Substring(0, 2));
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidTime hour [{0}] {1}", time, e.Message);
                return false;
            }
            if (hour < 0 || hour > 24)
            {
                Console.WriteLine("ClassGPS.IsValidTime ... invalid '{0}' of '{1}'", hour, time);
                return false;
            }

            try
            {
                minute = Convert.ToUInt16(time.Substring(2, 2));
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidTime minute [{0}] {1}", time, e.Message);
                return false;
            }
            if (minute < 0 || minute > 59)
            {
                Console.WriteLine("ClassGPS.IsValidTime ... invalid '{0}' of '{1}'", minute, time);
                return false;
            }

            try
            {
                second = Convert.ToUInt16(time.Substring(4, 2));
            }

            catch (Exception e)
            {
                Console.WriteLine("ClassGPS.IsValidTime second [{0}] {1}", time, e.Message);
                return false;
            }
            if (second < 0 || second > 59)
            {
                Console.WriteLine("ClassGPS.IsValidTime ... invalid '{0}' of '{1}'", second, time);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Latitude must lie strictly inside ±90 while longitude may reach ±180; the 91/181 no-fix
        /// values fail.
        /// </summary>
        public static bool IsValidFix()
        {
            if (-90 < latFix && latFix < 90 && -180 <= lonFix && lonFix <= 180)
                return true;

            return false;
        }

        /// <summary>
        /// Recomputes rate of turn only when the ROT checkbox is on; otherwise rot is set to 0.
        /// </summary>
        public static void SetCOG(string value)
        {
            cog = value;

            if (ClassForms.formVesselSettings.checkBoxCROT.Checked)
                rot = ComputeROT();
            else
                rot = 0;
        }

        /// <summary>
        /// Returns 360 for empty or unparsable course text, logging parse errors.
        /// </summary>
        public static float GetCOG()
        {
            if (!String.IsNullOrWhiteSpace(cog))
            {
                try
                {
                    return float.Parse(cog, CultureInfo.InvariantCulture);
                }

                catch (Exception e)
                {
                    Console.WriteLine("ERROR: ClassGPS.GetCOG [{0}] {1}", cog, e.Message);
                }
            }

            return 360;
        }

        /// <summary>
        /// Returns 0 for empty or unparsable speed text, so missing speed reads as stationary.
        /// </summary>
        public static float GetSOG()
        {
            if (!String.IsNullOrWhiteSpace(sog))
            {
                try
                {
                    return float.Parse(sog, CultureInfo.InvariantCulture);
                }

                catch (Exception e)
                {
                    Console.WriteLine("ERROR: ClassGPS.GetSOG [{0}] {1}", sog, e.Message);
                }
            }

            return 0;
        }
        /// <summary>
        /// Derives rate of turn from the course change since the previous call. The timestamp moves
        /// on every call that passes the checkbox test, even when the course is missing, so the
        /// next interval starts there.
        /// </summary>
        public static int ComputeROT()
        {
            if (!ClassForms.formVesselSettings.checkBoxCROT.Checked)
                return 0;
            TimeSpan span = DateTime.UtcNow - priorDateTime;
            float intervalMinutes = (float)span.TotalMinutes;
            priorDateTime = DateTime.UtcNow;

            // A zero interval, or an empty or unparsable course, keeps the previous rot instead of
            // dividing.
            if (intervalMinutes == 0)
                return rot;

            if (String.IsNullOrWhiteSpace(cog))
                return rot;

            float currentCOG;
            try
            {
                currentCOG = float.Parse(cog, CultureInfo.InvariantCulture);
            }

            catch (Exception)
            {
                return rot;
            }

            float deltaCOG = currentCOG - priorCOG;
            // An unchanged course yields 0 and leaves priorCOG as it is.
            if (deltaCOG == 0)
                return 0;

            // Wraps across north to the shorter turn: 350 to 10 gives -340, becoming +20; 10 to
            // 350 gives 340, becoming -20.
            if (Math.Abs(deltaCOG) > 180)
            {
                if (deltaCOG < 0)
                    deltaCOG = 360 + deltaCOG;
                else
                    deltaCOG = deltaCOG - 360;
            }

            // The change is scaled by PI2, divided by elapsed minutes and truncated toward zero by
            // the int cast.
            deltaCOG = (float)(deltaCOG * PI2);
            float deltaROT = deltaCOG / intervalMinutes;
            priorCOG = currentCOG;
            return (int)(deltaROT);
        }
        /// <summary>
        /// Samples for GetAveragePosition, oldest first.
        /// </summary>
        private static readonly List<ClassCoordinate> gpsCoordinateList = new List<ClassCoordinate>();

        /// <summary>
        /// Hemisphere plus text of the last position seen by SetPosition, used to skip repeated
        /// input.
        /// </summary>
        private static string priorLAT = "";
        private static string priorLON = "";

        /// <summary>
        /// Drops all samples and asks the chart to redraw its overlay.
        /// </summary>
        public static void ResetAveragePosition()
        {
            gpsCoordinateList.Clear();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Averages the current fix with every stored sample: latFix 10 with samples 11 and 12
        /// gives (10+11+12)/3 = 11. With no samples the current fix is returned as is, 91/181
        /// included.
        /// </summary>
        public static ClassCoordinate GetAveragePosition()
        {
            // Start with current fix as seed value
            double lat = latFix;
            double lon = lonFix;

            if (gpsCoordinateList.Count == 0)
            {
                return new ClassCoordinate(lat, lon);
            }

            // Sum all coordinates in the list
            foreach (ClassCoordinate c in gpsCoordinateList)
            {
                lat += c.lat;
                lon += c.lon;
            }

            // Count includes the seed value (+1)
            int n = gpsCoordinateList.Count + 1;
            lat /= n;
            lon /= n;

            return new ClassCoordinate(lat, lon);
        }

        private static void UpdateAveragePosition()
        {
            // Skipped while disabled, after fix loss, or while the fix holds no-fix values, so
            // 91/181 never enter the average.
            if (!BEnabled || BLostFix || !IsValidFix())
            {
                return;
            }

            // Maintain rolling list of the last 1000 samples
            if (gpsCoordinateList.Count > 1000)
            {
                gpsCoordinateList.RemoveAt(0);
            }

            gpsCoordinateList.Add(new ClassCoordinate(latFix, lonFix));
            ClassForms.formGpsFixData.SetPointCount(gpsCoordinateList.Count);
        }

        /// <summary>
        /// Resets the text fields, the repeat-check strings and the satellite slots, but leaves
        /// latFix/lonFix and the average samples untouched; SetSimulating restores the no-fix
        /// values itself.
        /// </summary>
        public static void Clear()
        {
            bModified = false;
            fixQuality = "";
            fixDate = "";
            fixTime = "";
            fixMode = "";
            status = "";
            LAT = ""; NS = "";
            LON = ""; EW = "";
            priorLAT = "";
            priorLON = "";

            sog = "";
            // Through SetCOG, rot becomes 0 if the ROT checkbox is off; otherwise it keeps its
            // value and the ROT timer restarts.
            SetCOG("");
            variation = ""; nswe = "";
            selectionMode = "";
            PRN = "";
            PDOP = ""; HDOP = ""; VDOP = "";
            nos = ""; csn = ""; nsv = "";
            tracked = ""; fixHDOP = ""; altitude = "";
            aMF = ""; height = "";
            hMF = ""; timeDGPS = ""; idDGPS = "";
            for (int i = 0; i < 12; i++)
            {
                if (signalValues[i] != null)
                {
                    signalValues[i].hit = DateTime.UtcNow;
                    signalValues[i].prn = "";
                    signalValues[i].elv = "";
                    signalValues[i].azm = "";
                    signalValues[i].snr = "";
                }
            }
        }

        /// <summary>
        /// Converts degrees-and-minutes text: the two digits before '.' and the fraction are
        /// minutes, everything earlier is degrees. "4916.45" splits into "49" and "16.45", giving
        /// 49 + 16.45/60 = 49.274167; "12311.12" gives 123.185333.
        /// </summary>
        private static double ConvertToDouble(string text)
        {
            int p = text.IndexOf('.');
            // A missing '.' (p = -1) or one before index 3 leaves no room for degrees plus two
            // minute digits, so NaN is returned.
            if (p < 3)
            {
                Console.WriteLine("ConvertToDouble, invalid format [{0}]", text);
                return Double.NaN;
            }

            string dblText = text.Substring(0, p - 2);
            string decText = text.Substring(p - 2);

            double deg, dec;
            try
            {
                deg = double.Parse(dblText, CultureInfo.InvariantCulture);
            }

            catch (Exception e)
            {
                Console.WriteLine("ConvertToDouble ds [{0}] {1}", dblText, e.Message);
                return Double.NaN;
            }

            try
            {
                dec = double.Parse(decText, CultureInfo.InvariantCulture);
            }

            catch (Exception e)
            {
                Console.WriteLine("ConvertToDouble ms [{0}] {1}", decText, e.Message);
                return Double.NaN;
            }

            deg = deg + (dec / 60);

            return deg;
        }
    }

    /// <summary>
    /// One satellite's readings kept as text; hit is a timestamp that Clear also refreshes.
    /// </summary>
    public class ClassGpsSignalData
    {
        public DateTime hit = DateTime.UtcNow;
        public string prn = "";
        public string elv = "";
        public string azm = "";
        public string snr = "";
    }
}
