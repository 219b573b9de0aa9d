/*
 * Runs a simulated GPS receiver. Start needs a simulated start fix already held in ClassGPS. After
 * that, a one-second WinForms timer moves the fix by the speed and course in the two numeric boxes
 * over the real time elapsed. Each new position is written into ClassGPS text fields and passed on
 * through SetCOG and SetPosition. The timer and the public calls share bStarted, bPaused and
 * priorTick. Speed and the auto-reverse choice persist as user settings, and closing the form only
 * hides it.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// GPS simulation: from the start position set on the chart the simulated vessel is moved
    /// once a second along the course at the speed set here, and each position goes through
    /// ClassGPS as a received fix would.
    /// </summary>
    public class FormGpsSimulator : Form
    {
        /// <summary>
        /// User-scoped values kept through ClassSettings; until a value has been saved, Speed reads
        /// 6 and BAutoReverse reads false.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("6")]
            public decimal Speed
            {
                get { return ((decimal)this["Speed"]); }
                set { this["Speed"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BAutoReverse
            {
                get { return ((bool)this["BAutoReverse"]); }
                set { this["BAutoReverse"] = value; }
            }
        };

        /// <summary>
        /// True from Start until Stop, and it drives which of Start and Stop is enabled.
        /// </summary>
        private bool bStarted;
        private bool bPaused;
        /// <summary>
        /// Time of the last tick, reset by Start and ShouldPause so the first measured interval
        /// begins then.
        /// </summary>
        private DateTime priorTick = DateTime.UtcNow;

        private IContainer components = null;
        private ToolTip toolTip;
        private Label labelCourse;
        private NumericUpDown numericCourse;
        private Label labelSpeed;
        private NumericUpDown numericSpeed;
        public CheckBox xbAutoReverse;
        private Label labelPosition;
        private Button buttonStart;
        private Button buttonStop;
        private Button buttonClose;
        private System.Windows.Forms.Timer timerSimulator;

        protected Settings formSettings = new Settings();

        public FormGpsSimulator()
        {
            InitializeComponent();
            // Form_Closing gives focus back to this owner.
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings, but every instance reloads them
        /// into the controls.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// True while the simulated vessel is moving.
        /// </summary>
        public bool SimulationStarted()
        {
            return bStarted;
        }

        /// <summary>
        /// Steers the simulated vessel onto a new leg.
        /// </summary>
        public void ChangeCourse(double course)
        {
            SetCourse(course);
        }

        /// <summary>
        /// Sets the course in degrees true; NaN (no bearing) leaves the course as it is.
        /// </summary>
        public void SetCourse(double course)
        {
            if (double.IsNaN(course)) return;
            // The remainder keeps the sign, so -30 gives -30 and then 330, and 725 gives 5.
            course %= 360.0;
            if (course < 0) course += 360.0;
            // Rounding can give 360.0 (359.97 rounds up), which is above the box's 359.9 maximum;
            // NumericUpDown throws above Maximum, so the value is clamped.
            numericCourse.Value = Math.Min((decimal)Math.Round(course, 1), numericCourse.Maximum);
        }

        /// <summary>
        /// Holds the vessel while a long task blocks the program, so it does not jump ahead by the
        /// time the task took.
        /// </summary>
        public void ShouldPause(bool pause)
        {
            bPaused = pause;
            priorTick = DateTime.UtcNow;
        }

        /// <summary>
        /// Stops moving the vessel; the simulated fix stays where it is.
        /// </summary>
        public void Stop()
        {
            bStarted = false;
            timerSimulator.Stop();
            ShowState();
        }

        /// <summary>
        /// Removes the simulated position from the chart.
        /// </summary>
        public void SimulationPositionClear()
        {
            Stop();
            // Latitude 91 and longitude 181 lie outside the ±90 and ±180 ranges.
            ClassGPS.latFix = 91;
            ClassGPS.lonFix = 181;
            ShowState();
        }

        private void Start()
        {
            // The message tells the user how the start position is set from the chart.
            if (!ClassGPS.bSimulating || !ClassGPS.IsValidFix())
            {
                MessageBox.Show(this, "Set the start position first: right-click the chart and select GPS simulation, Set start position.",
                    "Could not start the GPS simulation");
                return;
            }
            bStarted = true;
            priorTick = DateTime.UtcNow;
            timerSimulator.Start();
            // Publishes at once so the start position appears without waiting for the first tick.
            Publish(ClassGPS.latFix, ClassGPS.lonFix);
            ShowState();
        }

        /// <summary>
        /// Moves the vessel by the real time since the last tick, so a late tick does not slow it.
        /// </summary>
        private void Timer_Simulator(object sender, EventArgs e)
        {
            DateTime now = DateTime.UtcNow;
            // priorTick advances even on paused ticks, so time spent paused is never added to a
            // later move.
            TimeSpan elapsed = now - priorTick;
            priorTick = now;
            if (bPaused || !ClassGPS.bSimulating) return;

            double lat = ClassGPS.latFix;
            double lon = ClassGPS.lonFix;
            // Distance is speed times hours, so 6 knots over one second is 6 × 1/3600 = about
            // 0.00167 nautical miles along the course.
            ClassMercatorProjection.GetNextLatLon((double)numericSpeed.Value, (double)numericCourse.Value, elapsed.TotalHours, ref lat, ref lon);
            Publish(lat, lon);
        }

        /// <summary>
        /// Writes the position, course and speed as NMEA text fields and lets ClassGPS publish
        /// them like a received fix.
        /// </summary>
        private void Publish(double lat, double lon)
        {
            DateTime now = DateTime.UtcNow;
            // Invariant culture keeps digits and the '.' separator fixed whatever the user's
            // locale.
            ClassGPS.fixDate = now.ToString("ddMMyy", CultureInfo.InvariantCulture);
            ClassGPS.fixTime = now.ToString("HHmmss.ff", CultureInfo.InvariantCulture);
            ClassGPS.fixQuality = "8";
            ClassGPS.NS = lat < 0 ? "S" : "N";
            // Hemisphere letters carry the sign, so the text fields hold the absolute value, for
            // example -33.5 gives S and 3330.0000.
            ClassGPS.LAT = ToNmea(Math.Abs(lat), 2);
            ClassGPS.EW = lon < 0 ? "W" : "E";
            ClassGPS.LON = ToNmea(Math.Abs(lon), 3);
            ClassGPS.sog = numericSpeed.Value.ToString("F1", CultureInfo.InvariantCulture);
            ClassGPS.SetCOG(numericCourse.Value.ToString("F1", CultureInfo.InvariantCulture));
            ClassGPS.SetPosition();
            ShowState();
        }

        /// <summary>
        /// Degrees as NMEA ddmm.mmmm (latitude) or dddmm.mmmm (longitude).
        /// </summary>
        private static string ToNmea(double degrees, int digits)
        {
            // For example, 8.25 with three digits gives 8 and 15.0 minutes, formatted as
            // 00815.0000.
            int d = (int)degrees;
            double minutes = (degrees - d) * 60.0;
            // Minutes this close to 60 would print as 60.0000, so they carry into the degrees. For
            // example, 12.9999999 becomes 1300.0000.
            if (minutes >= 59.99995)
            {
                d++;
                minutes = 0;
            }
            return d.ToString("D" + digits, CultureInfo.InvariantCulture) + minutes.ToString("00.0000", CultureInfo.InvariantCulture);
        }

        private void ShowState()
        {
            // Exactly one of Start and Stop is enabled at a time.
            buttonStart.Enabled = !bStarted;
            buttonStop.Enabled = bStarted;
            labelPosition.Text = ClassGPS.bSimulating && ClassGPS.IsValidFix()
                ? string.Format(CultureInfo.InvariantCulture, "{0:F5}, {1:F5}", ClassGPS.latFix, ClassGPS.lonFix)
                : "Start position not set";
        }

        private void Button_Start(object sender, EventArgs e)
        {
            Start();
        }

        private void Button_Stop(object sender, EventArgs e)
        {
            Stop();
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // A stored speed above the box's maximum of 60 would make NumericUpDown throw, so it
            // is clamped.
            numericSpeed.Value = Math.Min(formSettings.Speed, numericSpeed.Maximum);
            xbAutoReverse.Checked = formSettings.BAutoReverse;
        }

        private void SaveFormSettings()
        {
            // Only the host writes settings; a client keeps whatever the host saved.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;
            formSettings.Speed = numericSpeed.Value;
            formSettings.BAutoReverse = xbAutoReverse.Checked;
            formSettings.Save();
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes the position text and buttons each time the hidden form is shown again.
            if (Visible) ShowState();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            e.Cancel = true;    // cancel the close and hide instead
            this.Hide();
            if (Owner != null) Owner.Focus();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            this.Close();
        }

        public void FormFinalClose()
        {
            // Settings are saved and the timer stopped before Close, which Form_Closing turns into
            // a hide.
            SaveFormSettings();
            Stop();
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
        /// Course allows 0 to 359.9 and speed 0 to 60, each with one decimal. The timer ticks every
        /// 1000 ms, and the Close button is the CancelButton, so Escape also calls Form_Close.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelCourse = new System.Windows.Forms.Label();
            this.numericCourse = new System.Windows.Forms.NumericUpDown();
            this.labelSpeed = new System.Windows.Forms.Label();
            this.numericSpeed = new System.Windows.Forms.NumericUpDown();
            this.xbAutoReverse = new System.Windows.Forms.CheckBox();
            this.labelPosition = new System.Windows.Forms.Label();
            this.buttonStart = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.timerSimulator = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericCourse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpeed)).BeginInit();
            this.SuspendLayout();
            // 
            // labelCourse
            // 
            this.labelCourse.AutoSize = true;
            this.labelCourse.Location = new System.Drawing.Point(9, 14);
            this.labelCourse.Name = "labelCourse";
            this.labelCourse.Size = new System.Drawing.Size(70, 13);
            this.labelCourse.TabIndex = 0;
            this.labelCourse.Text = "&Course (º T)";
            // 
            // numericCourse
            // 
            this.numericCourse.DecimalPlaces = 1;
            this.numericCourse.Location = new System.Drawing.Point(100, 12);
            this.numericCourse.Maximum = new decimal(new int[] { 3599, 0, 0, 65536 });
            this.numericCourse.Name = "numericCourse";
            this.numericCourse.Size = new System.Drawing.Size(65, 20);
            this.numericCourse.TabIndex = 1;
            this.toolTip.SetToolTip(this.numericCourse, "Course over ground in degrees true");
            // 
            // labelSpeed
            // 
            this.labelSpeed.AutoSize = true;
            this.labelSpeed.Location = new System.Drawing.Point(9, 40);
            this.labelSpeed.Name = "labelSpeed";
            this.labelSpeed.Size = new System.Drawing.Size(80, 13);
            this.labelSpeed.TabIndex = 2;
            this.labelSpeed.Text = "&Speed (knots)";
            // 
            // numericSpeed
            // 
            this.numericSpeed.DecimalPlaces = 1;
            this.numericSpeed.Location = new System.Drawing.Point(100, 38);
            this.numericSpeed.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.numericSpeed.Name = "numericSpeed";
            this.numericSpeed.Size = new System.Drawing.Size(65, 20);
            this.numericSpeed.TabIndex = 3;
            this.toolTip.SetToolTip(this.numericSpeed, "Speed over ground in knots");
            this.numericSpeed.Value = new decimal(new int[] { 6, 0, 0, 0 });
            // 
            // xbAutoReverse
            // 
            this.xbAutoReverse.AutoSize = true;
            this.xbAutoReverse.Location = new System.Drawing.Point(12, 66);
            this.xbAutoReverse.Name = "xbAutoReverse";
            this.xbAutoReverse.Size = new System.Drawing.Size(160, 17);
            this.xbAutoReverse.TabIndex = 4;
            this.xbAutoReverse.Text = "&Reverse at the destination";
            this.toolTip.SetToolTip(this.xbAutoReverse, "Check to sail a waypoint 'go to' back and forth");
            this.xbAutoReverse.UseVisualStyleBackColor = true;
            // 
            // labelPosition
            // 
            this.labelPosition.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelPosition.Location = new System.Drawing.Point(12, 90);
            this.labelPosition.Name = "labelPosition";
            this.labelPosition.Size = new System.Drawing.Size(234, 20);
            this.labelPosition.TabIndex = 5;
            this.labelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelPosition, "Simulated position");
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(12, 118);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(70, 23);
            this.buttonStart.TabIndex = 6;
            this.buttonStart.Text = "S&tart";
            this.toolTip.SetToolTip(this.buttonStart, "Start moving the simulated vessel");
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.Button_Start);
            // 
            // buttonStop
            // 
            this.buttonStop.Location = new System.Drawing.Point(88, 118);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(70, 23);
            this.buttonStop.TabIndex = 7;
            this.buttonStop.Text = "St&op";
            this.toolTip.SetToolTip(this.buttonStop, "Stop the simulated vessel");
            this.buttonStop.UseVisualStyleBackColor = true;
            this.buttonStop.Click += new System.EventHandler(this.Button_Stop);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(176, 118);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(70, 23);
            this.buttonClose.TabIndex = 8;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // timerSimulator
            // 
            this.timerSimulator.Interval = 1000;
            this.timerSimulator.Tick += new System.EventHandler(this.Timer_Simulator);
            // 
            // FormGpsSimulator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(258, 153);
            this.Controls.Add(this.labelCourse);
            this.Controls.Add(this.numericCourse);
            this.Controls.Add(this.labelSpeed);
            this.Controls.Add(this.numericSpeed);
            this.Controls.Add(this.xbAutoReverse);
            this.Controls.Add(this.labelPosition);
            this.Controls.Add(this.buttonStart);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGpsSimulator";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " GPS Simulator";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.numericCourse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSpeed)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
