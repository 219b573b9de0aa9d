/*
 * Shows the receiver's latest fix as a text block that refreshes once a second while the window is
 * visible. It also keeps two magnetic variations: one parsed from RMC and one computed from the
 * spherical harmonic coefficients in WmmCoefficients. GetVariation picks the computed value when
 * its checkbox is on and a value exists, otherwise the received one. GetMagneticBearing and
 * MagneticValid both depend on that choice. The coefficients are parsed once into static arrays on
 * the first declination call. The three checkboxes are stored per user, only a host saves or
 * upgrades them, and closing only hides the window.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows the current fix and keeps the magnetic variation: the one the receiver sends in RMC
    /// and, when checked, one computed from the World Magnetic Model at the fix. Bearings are
    /// turned from true to magnetic here for the navigation bar and the other displays.
    /// </summary>
    public class FormGpsFixData : Form
    {
        /// <summary>
        /// Per-user checkbox states; LoadFormSettings copies them to the checkboxes and
        /// SaveFormSettings copies them back.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BComputeVariation
            {
                get { return ((bool)this["BComputeVariation"]); }
                set { this["BComputeVariation"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BAveragePosition
            {
                get { return ((bool)this["BAveragePosition"]); }
                set { this["BAveragePosition"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BMagnetic
            {
                get { return ((bool)this["BMagnetic"]); }
                set { this["BMagnetic"] = value; }
            }
        };

        /// <summary>
        /// World Magnetic Model 2025 (NOAA/NCEI, public domain), valid 2025.0 to 2030.0. Each row
        /// is degree n, order m, g, h (nT) and their yearly change (nT/year).
        /// </summary>
        private const double WmmEpoch = 2025.0;
        /// <summary>
        /// Parsed row by row by LoadCoefficients, with whitespace separating the six fields of each
        /// row.
        /// </summary>
        private const string WmmCoefficients = @"
            1   0   -29351.8  0.0      12.0   0.0
            1   1   -1410.8   4545.4   9.7    -21.5
            2   0   -2556.6   0.0      -11.6  0.0
            2   1   2951.1    -3133.6  -5.2   -27.7
            2   2   1649.3    -815.1   -8.0   -12.1
            3   0   1361.0    0.0      -1.3   0.0
            3   1   -2404.1   -56.6    -4.2   4.0
            3   2   1243.8    237.5    0.4    -0.3
            3   3   453.6     -549.5   -15.6  -4.1
            4   0   895.0     0.0      -1.6   0.0
            4   1   799.5     278.6    -2.4   -1.1
            4   2   55.7      -133.9   -6.0   4.1
            4   3   -281.1    212.0    5.6    1.6
            4   4   12.1      -375.6   -7.0   -4.4
            5   0   -233.2    0.0      0.6    0.0
            5   1   368.9     45.4     1.4    -0.5
            5   2   187.2     220.2    0.0    2.2
            5   3   -138.7    -122.9   0.6    0.4
            5   4   -142.0    43.0     2.2    1.7
            5   5   20.9      106.1    0.9    1.9
            6   0   64.4      0.0      -0.2   0.0
            6   1   63.8      -18.4    -0.4   0.3
            6   2   76.9      16.8     0.9    -1.6
            6   3   -115.7    48.8     1.2    -0.4
            6   4   -40.9     -59.8    -0.9   0.9
            6   5   14.9      10.9     0.3    0.7
            6   6   -60.7     72.7     0.9    0.9
            7   0   79.5      0.0      0.0    0.0
            7   1   -77.0     -48.9    -0.1   0.6
            7   2   -8.8      -14.4    -0.1   0.5
            7   3   59.3      -1.0     0.5    -0.8
            7   4   15.8      23.4     -0.1   0.0
            7   5   2.5       -7.4     -0.8   -1.0
            7   6   -11.1     -25.1    -0.8   0.6
            7   7   14.2      -2.3     0.8    -0.2
            8   0   23.2      0.0      -0.1   0.0
            8   1   10.8      7.1      0.2    -0.2
            8   2   -17.5     -12.6    0.0    0.5
            8   3   2.0       11.4     0.5    -0.4
            8   4   -21.7     -9.7     -0.1   0.4
            8   5   16.9      12.7     0.3    -0.5
            8   6   15.0      0.7      0.2    -0.6
            8   7   -16.8     -5.2     0.0    0.3
            8   8   0.9       3.9      0.2    0.2
            9   0   4.6       0.0      0.0    0.0
            9   1   7.8       -24.8    -0.1   -0.3
            9   2   3.0       12.2     0.1    0.3
            9   3   -0.2      8.3      0.3    -0.3
            9   4   -2.5      -3.3     -0.3   0.3
            9   5   -13.1     -5.2     0.0    0.2
            9   6   2.4       7.2      0.3    -0.1
            9   7   8.6       -0.6     -0.1   -0.2
            9   8   -8.7      0.8      0.1    0.4
            9   9   -12.9     10.0     -0.1   0.1
            10  0   -1.3      0.0      0.1    0.0
            10  1   -6.4      3.3      0.0    0.0
            10  2   0.2       0.0      0.1    0.0
            10  3   2.0       2.4      0.1    -0.2
            10  4   -1.0      5.3      0.0    0.1
            10  5   -0.6      -9.1     -0.3   -0.1
            10  6   -0.9      0.4      0.0    0.1
            10  7   1.5       -4.2     -0.1   0.0
            10  8   0.9       -3.8     -0.1   -0.1
            10  9   -2.7      0.9      0.0    0.2
            10  10  -3.9      -9.1     0.0    0.0
            11  0   2.9       0.0      0.0    0.0
            11  1   -1.5      0.0      0.0    0.0
            11  2   -2.5      2.9      0.0    0.1
            11  3   2.4       -0.6     0.0    0.0
            11  4   -0.6      0.2      0.0    0.1
            11  5   -0.1      0.5      -0.1   0.0
            11  6   -0.6      -0.3     0.0    0.0
            11  7   -0.1      -1.2     0.0    0.1
            11  8   1.1       -1.7     -0.1   0.0
            11  9   -1.0      -2.9     -0.1   0.0
            11  10  -0.2      -1.8     -0.1   0.0
            11  11  2.6       -2.3     -0.1   0.0
            12  0   -2.0      0.0      0.0    0.0
            12  1   -0.2      -1.3     0.0    0.0
            12  2   0.3       0.7      0.0    0.0
            12  3   1.2       1.0      0.0    -0.1
            12  4   -1.3      -1.4     0.0    0.1
            12  5   0.6       0.0      0.0    0.0
            12  6   0.6       0.6      0.1    0.0
            12  7   0.5       -0.1     0.0    0.0
            12  8   -0.1      0.8      0.0    0.0
            12  9   -0.4      0.1      0.0    0.0
            12  10  -0.2      -1.0     -0.1   0.0
            12  11  -1.3      0.1      0.0    0.0
            12  12  -0.7      0.2      -0.1   -0.1
";
        /// <summary>
        /// Highest degree n in the table; every coefficient and Legendre array is (WmmDegree + 1)
        /// square and indexed [n, m].
        /// </summary>
        private const int WmmDegree = 12;
        /// <summary>
        /// Shared by all instances and filled once by LoadCoefficients; a null wmmG means the table
        /// is not loaded yet.
        /// </summary>
        private static double[,] wmmG, wmmH, wmmGdot, wmmHdot;

        /// <summary>
        /// NaN until a valid RMC variation arrives or a computation runs; NaN shows as "---" and
        /// makes MagneticValid false.
        /// </summary>
        private double rmcVariation = double.NaN;
        private double computedVariation = double.NaN;

        private IContainer components = null;
        private ToolTip toolTip;
        private Label labelFix;
        public CheckBox checkBoxAveragePosition;
        private Button buttonResetAverage;
        private Label labelPoints;
        public CheckBox checkBoxComputeVariation;
        private CheckBox checkBoxMagnetic;
        private Label labelError;
        private Label labelStatus;
        private Button buttonClose;
        private System.Windows.Forms.Timer timerRefresh;

        protected Settings formSettings = new Settings();

        public FormGpsFixData()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        public void SetStatus(string status)
        {
            // A yellow background marks a simulated position.
            labelStatus.BackColor = ClassGPS.bSimulating ? Color.Yellow : SystemColors.Control;
            labelStatus.Text = status;
        }

        /// <summary>
        /// Number of positions in the running average.
        /// </summary>
        public void SetPointCount(int count)
        {
            labelPoints.Text = count.ToString(CultureInfo.InvariantCulture) + " points";
        }

        /// <summary>
        /// Shows that the average position is drawn only while the anchor alarm is enabled.
        /// </summary>
        public void ShowError(bool show)
        {
            // Compares first, so repeated calls with the same state leave the label untouched.
            if (labelError.Visible != show)
                labelError.Visible = show;
        }

        public double ConvertKilometersToNauticalMiles(double kilometers)
        {
            // One nautical mile is exactly 1.852 km, so 3.704 km gives 2 nm.
            return kilometers / 1.852;
        }

        /// <summary>
        /// Variation as sent in RMC: degrees, with W to the west of true north.
        /// </summary>
        public void SetRmcVariation(string variation, string nswe)
        {
            double value;
            // A value that fails to parse leaves the previous variation unchanged.
            if (!double.TryParse(variation, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return;
            // Only "W" makes the value negative and any other letter keeps its sign, so 3.5 W is
            // stored as -3.5.
            rmcVariation = nswe == "W" ? -value : value;
        }

        /// <summary>
        /// Computes the variation at the fix from the World Magnetic Model, when checked.
        /// </summary>
        public void ComputeVariation()
        {
            // With the box unchecked or no valid fix, the last computed value stays, and
            // GetVariation ignores it while unchecked.
            if (!checkBoxComputeVariation.Checked || !ClassGPS.IsValidFix())
                return;
            // Uses the current UTC clock, not the fix time, to move the coefficients in time.
            computedVariation = GetDeclination(ClassGPS.latFix, ClassGPS.lonFix, DateTime.UtcNow);
        }

        /// <summary>
        /// True while bearings are to be shown magnetic.
        /// </summary>
        public bool MagneticBearing()
        {
            return checkBoxMagnetic.Checked;
        }

        public void MagneticBearing(bool magnetic)
        {
            checkBoxMagnetic.Checked = magnetic;
        }

        /// <summary>
        /// True when a variation is known, computed or received.
        /// </summary>
        public bool MagneticValid()
        {
            // True whenever GetVariation is not NaN, so a received value still counts while
            // computing is checked but nothing is computed yet.
            return !double.IsNaN(GetVariation());
        }

        /// <summary>
        /// Turns a true bearing into a magnetic one: an easterly variation is subtracted.
        /// </summary>
        public double GetMagneticBearing(double bearing)
        {
            // Subtracts an east-positive variation: 10° true with 15° E gives -5, which % 360
            // leaves negative.
            double magnetic = (bearing - GetVariation()) % 360.0;
            // In C# the remainder keeps the dividend's sign, so a negative result is lifted by 360
            // and -5 becomes 355. A NaN variation gives NaN.
            return magnetic < 0 ? magnetic + 360.0 : magnetic;
        }

        /// <summary>
        /// The computed variation when computing is checked and done, otherwise the received one;
        /// east is positive, NaN when neither is known.
        /// </summary>
        private double GetVariation()
        {
            // Falls back to the received value while the computed one is still NaN, for example
            // when no valid fix has been seen since the box was checked.
            if (checkBoxComputeVariation.Checked && !double.IsNaN(computedVariation))
                return computedVariation;
            return rmcVariation;
        }

        /// <summary>
        /// Magnetic declination (east positive, degrees) at sea level from the spherical harmonic
        /// expansion of the World Magnetic Model, with Schmidt semi-normalised Legendre functions.
        /// </summary>
        private static double GetDeclination(double latitude, double longitude, DateTime utc)
        {
            // Loads the table on first use; LoadCoefficients sets wmmG last, so the other arrays
            // are ready once this test passes.
            if (wmmG == null) LoadCoefficients();

            // Decimal years since WmmEpoch, with the day of year and the time of day taken as a
            // fraction of a 365- or 366-day year. Noon of the first day of a common year adds
            // 0.5/365 to the year.
            double years = utc.Year + (utc.DayOfYear - 1 + utc.TimeOfDay.TotalDays) / (DateTime.IsLeapYear(utc.Year) ? 366.0 : 365.0) - WmmEpoch;

            // Geodetic latitude on the WGS84 ellipsoid to geocentric colatitude and radius (km).
            const double a = 6378.137, b = 6356.7523142, re = 6371.2;
            double phi = latitude * Math.PI / 180.0;
            double lambda = longitude * Math.PI / 180.0;
            double sinPhi = Math.Sin(phi), cosPhi = Math.Cos(phi);
            // rc is the radius of curvature in the prime vertical; px and pz are the point's
            // distance from the axis and from the equatorial plane, at sea level.
            double rc = a * a / Math.Sqrt(a * a * cosPhi * cosPhi + b * b * sinPhi * sinPhi);
            double px = rc * cosPhi;
            double pz = rc * b * b / (a * a) * sinPhi;
            double r = Math.Sqrt(px * px + pz * pz);
            // theta is the geocentric colatitude from the north pole: atan2 of the distance from
            // the axis over the height above the equator.
            double theta = Math.Atan2(px, pz);
            double ct = Math.Cos(theta), st = Math.Sin(theta);
            // Clamped away from zero so the division by st in the east component stays finite at
            // the poles.
            if (st < 1e-8) st = 1e-8;

            int N = WmmDegree;
            double[,] p = new double[N + 1, N + 1];
            double[,] dp = new double[N + 1, N + 1];
            // Seeds for the recursion: degrees 0 and 1 and their derivatives with respect to
            // theta.
            p[0, 0] = 1.0;
            p[1, 0] = ct;
            dp[1, 0] = -st;
            p[1, 1] = st;
            dp[1, 1] = ct;
            for (int n = 2; n <= N; n++)
            {
                // Each diagonal term p[n, n] comes from p[n-1, n-1] times the Schmidt factor
                // sqrt((2n-1)/(2n)).
                double k = Math.Sqrt((2.0 * n - 1) / (2.0 * n));
                p[n, n] = k * st * p[n - 1, n - 1];
                dp[n, n] = k * (st * dp[n - 1, n - 1] + ct * p[n - 1, n - 1]);
            }
            for (int m = 0; m <= N; m++)
            {
                // Fills the off-diagonal terms by the three-term recurrence over n for each m,
                // starting just above the diagonal. For n = m + 1, k1 is sqrt(m² - m²) = 0, so the
                // unset p[m-1, m] drops out.
                for (int n = Math.Max(m + 1, 2); n <= N; n++)
                {
                    double k1 = Math.Sqrt((n - 1.0) * (n - 1.0) - m * m);
                    double k2 = 1.0 / Math.Sqrt((double)n * n - m * m);
                    p[n, m] = ((2 * n - 1) * ct * p[n - 1, m] - k1 * p[n - 2, m]) * k2;
                    dp[n, m] = ((2 * n - 1) * (ct * dp[n - 1, m] - st * p[n - 1, m]) - k1 * dp[n - 2, m]) * k2;
                }
            }

            double br = 0, bt = 0, bp = 0;
            double ratio = re / r;
            // power starts at ratio² and gains one factor per degree, so degree n uses (re /
            // r)^(n+2).
            double power = ratio * ratio;
            for (int n = 1; n <= N; n++)
            {
                power *= ratio;
                double sr = 0, st2 = 0, sp = 0;
                for (int m = 0; m <= n; m++)
                {
                    // Each coefficient is moved linearly from the epoch by its yearly change times
                    // years.
                    double g = wmmG[n, m] + years * wmmGdot[n, m];
                    double h = wmmH[n, m] + years * wmmHdot[n, m];
                    double cm = Math.Cos(m * lambda), sm = Math.Sin(m * lambda);
                    double gh = g * cm + h * sm;
                    sr += gh * p[n, m];
                    st2 += gh * dp[n, m];
                    // sp sums the longitude derivative, m times (g sin mλ - h cos mλ).
                    sp += m * (g * sm - h * cm) * p[n, m];
                }
                // The radial sum carries the (n + 1) factor, the theta sum is negated, and the
                // east sum is divided by sin theta.
                br += (n + 1) * sr * power;
                bt -= st2 * power;
                bp += sp * power / st;
            }

            // Rotate from geocentric to geodetic north and east components.
            double psi = theta - (Math.PI / 2.0 - phi);
            // psi is the geocentric minus the geodetic colatitude; the theta and radial parts are
            // combined through it into geodetic north, while east needs no rotation.
            double north = -bt * Math.Cos(psi) - br * Math.Sin(psi);
            double east = bp;
            // atan2(east, north) gives degrees east of north, negative for west, in the range -180
            // to 180.
            return Math.Atan2(east, north) * 180.0 / Math.PI;
        }

        private static void LoadCoefficients()
        {
            int N = WmmDegree;
            double[,] g = new double[N + 1, N + 1], h = new double[N + 1, N + 1];
            double[,] gdot = new double[N + 1, N + 1], hdot = new double[N + 1, N + 1];
            // Blank lines and any row without six fields are skipped; the invariant culture makes
            // the dots decimal points on every locale.
            foreach (string row in WmmCoefficients.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] v = row.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (v.Length != 6) continue;
                int n = int.Parse(v[0], CultureInfo.InvariantCulture);
                int m = int.Parse(v[1], CultureInfo.InvariantCulture);
                g[n, m] = double.Parse(v[2], CultureInfo.InvariantCulture);
                h[n, m] = double.Parse(v[3], CultureInfo.InvariantCulture);
                gdot[n, m] = double.Parse(v[4], CultureInfo.InvariantCulture);
                hdot[n, m] = double.Parse(v[5], CultureInfo.InvariantCulture);
            }
            // The arrays are built in locals and published together, with wmmG last because
            // GetDeclination uses wmmG alone as its loaded test.
            wmmGdot = gdot;
            wmmHdot = hdot;
            wmmH = h;
            wmmG = g;
        }

        private static string FormatAngle(double value, string positive, string negative, int digits)
        {
            double a = Math.Abs(value);
            int degrees = (int)a;
            // The sign becomes the hemisphere letter and the degrees are zero-padded to digits.
            // -33.5 with digits 2 gives "S 33º 30.000'", and -5.25 with digits 3 gives "W 005º
            // 15.000'".
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}º {2:00.000}'", value < 0 ? negative : positive, degrees.ToString("D" + digits), (a - degrees) * 60.0);
        }

        private static string FormatVariation(double value)
        {
            if (double.IsNaN(value)) return "---";
            // Shows the absolute value with a hemisphere letter, so -3.5 gives "3.5º W"; zero
            // shows as E.
            return string.Format(CultureInfo.InvariantCulture, "{0:F1}º {1}", Math.Abs(value), value < 0 ? "W" : "E");
        }

        /// <summary>
        /// GGA fix quality as text.
        /// </summary>
        private static string QualityText(string quality)
        {
            switch (quality)
            {
                case "0": return "invalid";
                case "1": return "GPS";
                case "2": return "DGPS";
                case "3": return "PPS";
                case "4": return "RTK";
                case "5": return "float RTK";
                case "6": return "estimated";
                case "7": return "manual";
                case "8": return "simulation";
            }
            // Codes outside 0 to 8 are shown as received.
            return quality;
        }

        private void ShowFix()
        {
            // Without a valid fix the position lines show dashes; every other field is shown as
            // ClassGPS holds it.
            string position = ClassGPS.IsValidFix()
                ? string.Format("Latitude   {0}\r\nLongitude  {1}", FormatAngle(ClassGPS.latFix, "N", "S", 2), FormatAngle(ClassGPS.lonFix, "E", "W", 3))
                : "Latitude   ---\r\nLongitude  ---";

            // Both variations are shown side by side, whichever one GetVariation is using.
            labelFix.Text = string.Format(
                "Date {0}   Time {1} UTC\r\n{2}\r\nSOG {3} knots   COG {4}º\r\n" +
                "Quality {5}   Satellites {6}   HDOP {7}\r\nAltitude {8} {9}   Geoid {10} {11}\r\n" +
                "DGPS age {12}   station {13}\r\nVariation  received {14}   computed {15}\r\n" +
                "Waypoint {16}   DTG {17} nm   CTS {18}º   TTG {19}",
                ClassGPS.fixDate, ClassGPS.fixTime, position, ClassGPS.sog, ClassGPS.cog,
                QualityText(ClassGPS.fixQuality), ClassGPS.tracked, ClassGPS.fixHDOP,
                ClassGPS.altitude, ClassGPS.aMF, ClassGPS.height, ClassGPS.hMF,
                ClassGPS.timeDGPS, ClassGPS.idDGPS,
                FormatVariation(rmcVariation), FormatVariation(computedVariation),
                ClassGPS.waypoint, ClassGPS.dtg, ClassGPS.cts, ClassGPS.timeRemaining);
        }

        private void Timer_Refresh(object sender, EventArgs e)
        {
            ShowFix();
        }

        private void CheckBox_ComputeVariation(object sender, EventArgs e)
        {
            ComputeVariation();
            // Toggling recomputes the variation and then asks the main form to draw a new overlay.
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void CheckBox_AveragePosition(object sender, EventArgs e)
        {
            // Checking or unchecking starts the average afresh.
            ClassGPS.ResetAveragePosition();
        }

        private void Button_ResetAverage(object sender, EventArgs e)
        {
            ClassGPS.ResetAveragePosition();
            // The count label is zeroed at once rather than waiting for the next count update.
            SetPointCount(0);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            checkBoxComputeVariation.Checked = formSettings.BComputeVariation;
            checkBoxAveragePosition.Checked = formSettings.BAveragePosition;
            checkBoxMagnetic.Checked = formSettings.BMagnetic;
        }

        private void SaveFormSettings()
        {
            // A client never writes the settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;
            formSettings.BComputeVariation = checkBoxComputeVariation.Checked;
            formSettings.BAveragePosition = checkBoxAveragePosition.Checked;
            formSettings.BMagnetic = checkBoxMagnetic.Checked;
            formSettings.Save();
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // The refresh timer runs only while the window is shown, and showing it refreshes at
            // once rather than after the first tick.
            timerRefresh.Enabled = Visible;
            if (Visible) ShowFix();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            e.Cancel = true;    // cancel the close and hide instead
            this.Hide();
            // Focus returns to the owner, the main form set in the constructor.
            if (Owner != null) Owner.Focus();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            this.Close();
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            this.Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Courier New keeps the columns of the fix block aligned; the timer ticks every 1000 ms,
        /// and Close is the CancelButton, so Esc hides the window too.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelFix = new System.Windows.Forms.Label();
            this.checkBoxAveragePosition = new System.Windows.Forms.CheckBox();
            this.buttonResetAverage = new System.Windows.Forms.Button();
            this.labelPoints = new System.Windows.Forms.Label();
            this.checkBoxComputeVariation = new System.Windows.Forms.CheckBox();
            this.checkBoxMagnetic = new System.Windows.Forms.CheckBox();
            this.labelError = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelFix
            // 
            this.labelFix.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFix.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.labelFix.Location = new System.Drawing.Point(12, 12);
            this.labelFix.Name = "labelFix";
            this.labelFix.Size = new System.Drawing.Size(400, 130);
            this.labelFix.TabIndex = 0;
            this.toolTip.SetToolTip(this.labelFix, "The current fix");
            // 
            // checkBoxAveragePosition
            // 
            this.checkBoxAveragePosition.AutoSize = true;
            this.checkBoxAveragePosition.Location = new System.Drawing.Point(12, 152);
            this.checkBoxAveragePosition.Name = "checkBoxAveragePosition";
            this.checkBoxAveragePosition.Size = new System.Drawing.Size(150, 17);
            this.checkBoxAveragePosition.TabIndex = 1;
            this.checkBoxAveragePosition.Text = "Draw the &average position";
            this.toolTip.SetToolTip(this.checkBoxAveragePosition, "Check to draw the average of the last 1000 fixes\r\nwhile the anchor alarm is enabled");
            this.checkBoxAveragePosition.UseVisualStyleBackColor = true;
            this.checkBoxAveragePosition.CheckedChanged += new System.EventHandler(this.CheckBox_AveragePosition);
            // 
            // buttonResetAverage
            // 
            this.buttonResetAverage.Location = new System.Drawing.Point(250, 148);
            this.buttonResetAverage.Name = "buttonResetAverage";
            this.buttonResetAverage.Size = new System.Drawing.Size(75, 23);
            this.buttonResetAverage.TabIndex = 2;
            this.buttonResetAverage.Text = "&Reset";
            this.toolTip.SetToolTip(this.buttonResetAverage, "Start a new average");
            this.buttonResetAverage.UseVisualStyleBackColor = true;
            this.buttonResetAverage.Click += new System.EventHandler(this.Button_ResetAverage);
            // 
            // labelPoints
            // 
            this.labelPoints.Location = new System.Drawing.Point(331, 153);
            this.labelPoints.Name = "labelPoints";
            this.labelPoints.Size = new System.Drawing.Size(81, 13);
            this.labelPoints.TabIndex = 3;
            this.labelPoints.Text = "0 points";
            // 
            // checkBoxComputeVariation
            // 
            this.checkBoxComputeVariation.AutoSize = true;
            this.checkBoxComputeVariation.Location = new System.Drawing.Point(12, 176);
            this.checkBoxComputeVariation.Name = "checkBoxComputeVariation";
            this.checkBoxComputeVariation.Size = new System.Drawing.Size(200, 17);
            this.checkBoxComputeVariation.TabIndex = 4;
            this.checkBoxComputeVariation.Text = "&Compute the magnetic variation";
            this.toolTip.SetToolTip(this.checkBoxComputeVariation, "Check to compute the variation at the fix\r\nfrom the World Magnetic Model 2025");
            this.checkBoxComputeVariation.UseVisualStyleBackColor = true;
            this.checkBoxComputeVariation.CheckedChanged += new System.EventHandler(this.CheckBox_ComputeVariation);
            // 
            // checkBoxMagnetic
            // 
            this.checkBoxMagnetic.AutoSize = true;
            this.checkBoxMagnetic.Location = new System.Drawing.Point(12, 199);
            this.checkBoxMagnetic.Name = "checkBoxMagnetic";
            this.checkBoxMagnetic.Size = new System.Drawing.Size(160, 17);
            this.checkBoxMagnetic.TabIndex = 5;
            this.checkBoxMagnetic.Text = "Show bearings &magnetic";
            this.toolTip.SetToolTip(this.checkBoxMagnetic, "Check to show courses and bearings in degrees magnetic");
            this.checkBoxMagnetic.UseVisualStyleBackColor = true;
            // 
            // labelError
            // 
            this.labelError.ForeColor = System.Drawing.Color.Red;
            this.labelError.Location = new System.Drawing.Point(12, 222);
            this.labelError.Name = "labelError";
            this.labelError.Size = new System.Drawing.Size(400, 16);
            this.labelError.TabIndex = 6;
            this.labelError.Text = "The average position is drawn only while the anchor alarm is enabled.";
            this.labelError.Visible = false;
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Location = new System.Drawing.Point(12, 244);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(400, 20);
            this.labelStatus.TabIndex = 7;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelStatus, "GPS status");
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(337, 270);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 8;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // timerRefresh
            // 
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.Timer_Refresh);
            // 
            // FormGpsFixData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(424, 305);
            this.Controls.Add(this.labelFix);
            this.Controls.Add(this.checkBoxAveragePosition);
            this.Controls.Add(this.buttonResetAverage);
            this.Controls.Add(this.labelPoints);
            this.Controls.Add(this.checkBoxComputeVariation);
            this.Controls.Add(this.checkBoxMagnetic);
            this.Controls.Add(this.labelError);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGpsFixData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " GPS Fix Data";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
