/*
 * Keeps the proximity alarm's options and does two jobs for the chart: it draws a circle of the
 * alarm radius around a screen point, and it announces an alarm by sound and voice. The options
 * live in per-user settings that LoadFormSettings copies into the controls and SaveFormSettings
 * copies back; the radius is exposed as Radius, and the SOG, zone and clearance controls are
 * public fields. AnnounceAlarm runs the same one-at-a-time worker as the GPS alarm, except that
 * the caller supplies the spoken text. DrawAlarmZone turns the radius from meters into pixels
 * through the main form's Mercator projection and alternates red and green while alarming.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Proximity alarm: chart objects and AIS targets that come within the alarm radius of own
    /// ship. The periodic check in the main form finds them; this form keeps the radius and the
    /// options, draws the alarm zone and announces the alarm.
    /// </summary>
    public class FormAlarmProximity : Form
    {
        /// <summary>
        /// Defaults: alarm off, sound and voice on, zone not drawn, radius 500 m, minimum SOG 0.5
        /// knots, clearance check off at 20 m. LoadFormSettings assigns the numbers to
        /// NumericUpDown controls, whose Value setter throws for a value outside the control's
        /// range (radius 10 to 20000, SOG 0 to 50, clearance 0 to 100).
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BEnabled
            {
                get { return ((bool)this["BEnabled"]); }
                set { this["BEnabled"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BVoice
            {
                get { return ((bool)this["BVoice"]); }
                set { this["BVoice"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BSound
            {
                get { return ((bool)this["BSound"]); }
                set { this["BSound"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BZone
            {
                get { return ((bool)this["BZone"]); }
                set { this["BZone"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("500")]
            public decimal Radius
            {
                get { return ((decimal)this["Radius"]); }
                set { this["Radius"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("0.5")]
            public decimal MinimumSOG
            {
                get { return ((decimal)this["MinimumSOG"]); }
                set { this["MinimumSOG"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BVerticalClearance
            {
                get { return ((bool)this["BVerticalClearance"]); }
                set { this["BVerticalClearance"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("20")]
            public decimal SafeVerticalClearance
            {
                get { return ((decimal)this["SafeVerticalClearance"]); }
                set { this["SafeVerticalClearance"] = value; }
            }
        };
        /// <summary>
        /// Null only if the SoundPlayer constructor throws; ThreadAnnounceAlarm checks for that
        /// before playing.
        /// </summary>
        private readonly SoundPlayer player;
        /// <summary>
        /// The running announcement, if any; a new one starts only when this is null or no longer
        /// alive.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Written by AnnounceAlarm only when it starts a thread, so a running thread always speaks
        /// the text it was started with.
        /// </summary>
        private string text = "";
        /// <summary>
        /// Flips on every alarm redraw; the zone is red while it is set and green otherwise.
        /// </summary>
        private bool blink = false;
        private delegate void TestEnabledDelegate(bool enabled);
        /// <summary>
        /// Semi-transparent fills, so the chart shows through the zone; the form owns them and
        /// disposes of them in Dispose.
        /// </summary>
        private readonly Brush brushTransparentRed = new SolidBrush(Color.FromArgb(80, 255, 0, 0));
        private readonly Brush brushTransparentGreen = new SolidBrush(Color.FromArgb(40, 0, 255, 0));

        /// <summary>
        /// Set while the mouse rests on own ship, so the zone is shown even when it is not drawn
        /// all the time; cleared when the label goes.
        /// </summary>
        public bool bDrawProximityAlarmRing = false;

        private IContainer components = null;
        private ToolTip toolTip;
        private CheckBox checkBoxSound;
        private CheckBox checkBoxVoice;
        private CheckBox checkBoxEnabled;
        private Button buttonTest;
        private Button buttonClose;
        private Label labelRadius;
        private NumericUpDown numericRadius;
        private Label labelMinimumSOG;
        /// <summary>
        /// These four controls are public, unlike the rest, and are loaded and saved with the other
        /// options.
        /// </summary>
        public NumericUpDown numericMinimumSOG;
        public CheckBox checkBoxZone;
        public CheckBox checkBoxVerticalClearance;
        public NumericUpDown SafeVerticalClearance;

        protected Settings formSettings = new Settings();
        public FormAlarmProximity()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;

            string file = ClassFolders.GetCommonSoundsFolder() + "\\" + "Alarm Proximity.wav";
            // A missing file is only logged; the player is still built from the path, and a later
            // failure to play is caught and logged in ThreadAnnounceAlarm.
            if (!File.Exists(file))
            {
                ClassErrors.Write("Error2615", "FormAlarmProximity",
                    string.Format(".FormAlarmProximity.c_tor ... The alarm sound file not found:\r\n{0}", file));
            }

            try { player = new SoundPlayer(file); }
            catch (Exception ide) { ClassErrors.Write("Error2616", "FormAlarmProximity",
                string.Format(".FormAlarmProximity.c_tor ... Could not create the alarm sound player\r\n{0}", ide.Message)); }

            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host migrates and saves the stored values; every instance then reloads them
            // into the controls.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Alarm radius in meters.
        /// </summary>
        public uint Radius
        {
            // The control holds whole numbers from 10 to 20000, so the cast loses nothing and
            // never sees a negative; 500 stays 500.
            get { return (uint)numericRadius.Value; }
        }

        public void AnnounceAlarm(string text)
        {
            // Clients never announce the alarm.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            // An alarm raised while another is playing or in its ten-second hold is dropped
            // together with its text.
            if (thread == null || !thread.IsAlive)
            {
                this.text = text;
                thread = new Thread(ThreadAnnounceAlarm);
                thread.Start();
            }
        }

        public bool IsEnabled()
        {
            return (checkBoxEnabled.Checked);
        }

        /// <summary>
        /// Draws the alarm radius around the screen point x, y.
        /// </summary>
        public void DrawAlarmZone(Graphics g, float x, float y, int W, int H, bool alarm, bool always)
        {
            // Uses the radius currently in the control, which may not be saved yet.
            DrawAlarmZone(g, Radius, x, y, W, H, alarm, always);
        }

        /// <summary>
        /// Draws a zone of radius meters around the screen point x, y: always while alarming,
        /// otherwise only when the zone is to be drawn or the mouse rests on own ship. An alarm
        /// zone flashes red and green from one redraw to the next.
        /// </summary>
        public void DrawAlarmZone(Graphics g, uint radius, float x, float y, int W, int H, bool alarm, bool always)
        {
            // A disabled alarm draws nothing, even while alarming or with always set.
            if (!IsEnabled()) return;
            // Any one of always, the zone check box or the mouse resting on own ship allows
            // drawing.
            if (!always && !checkBoxZone.Checked && !bDrawProximityAlarmRing) return;

            ClassMercatorProjection MP = ClassForms.formMarinePlotter.MP;
            try
            {
                // 1852 m per minute of latitude; the diameter is measured along the meridian, where
                // Mercator keeps the circle round.
                double lat = MP.GetLatFromY(y, H);
                // For the default 500 m: 500 / 1852 = 0.270 minutes, and / 60 = 0.0045 degrees of
                // latitude.
                double dlat = radius / 1852.0 / 60.0;
                // The pixel gap between the point's latitude and dlat further north is the radius
                // on screen, doubled for the diameter; it is measured at the point's own latitude,
                // so the local Mercator stretch is included.
                int diameter = (int)(2 * Math.Abs(MP.GetYfromLat(lat, H) - MP.GetYfromLat(lat + dlat, H)));
                // A circle 14 pixels or less across is skipped.
                if (diameter <= 14) return;

                // The bounding box is centered on x, y; with a diameter of 41, x = 100 gives x1 =
                // 100 - 20 = 80.
                int x1 = (int)x - diameter / 2;
                int y1 = (int)y - diameter / 2;
                Brush brush = brushTransparentGreen;
                Pen pen = Pens.Green;
                if (alarm)
                {
                    // blink starts false and is flipped after it is read, so the first alarm
                    // redraw is green, the next red, and so on.
                    if (blink)
                    {
                        brush = brushTransparentRed;
                        pen = Pens.Red;
                    }
                    blink = !blink;
                }
                // The fill comes first so that the solid outline lies over the tinted area.
                g.FillEllipse(brush, x1, y1, diameter, diameter);
                g.DrawEllipse(pen, x1, y1, diameter, diameter);
            }
            catch (Exception e)
            {
                // A projection or drawing error is logged and not passed on to the caller.
                ClassErrors.Write("Error2617", "FormAlarmProximity", string.Format(".DrawAlarmZone ... {0}", e.Message));
            }
        }

        private void TestEnabled(bool enabled)
        {
            // The worker thread calls this, so the change is posted to the UI thread with
            // BeginInvoke, where this method runs again and takes the else branch; a failure to
            // post is logged.
            if (buttonTest.InvokeRequired)
            {
                TestEnabledDelegate d = new TestEnabledDelegate(TestEnabled);
                try { this.BeginInvoke(d, new object[] { enabled }); }
                catch (Exception ide) { ClassErrors.Write("Error2618", "FormAlarmProximity", string.Format(".TestEnabled: Invoke failed ... {0}", ide.Message)); }
            }
            else
            {
                buttonTest.Enabled = enabled;
            }
        }
        private void ThreadAnnounceAlarm()
        {
            // Runs on the worker thread; the sound needs the main form's alarmSounds switch too,
            // and PlaySync blocks, so the speech follows the sound.
            if (!checkBoxEnabled.Checked) return;

            TestEnabled(false);
            if (ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && player != null)
            {
                try { player.PlaySync(); }
                catch (Exception ide) { ClassErrors.Write("Error2619", "FormAlarmProximity",
                    string.Format(".ThreadAnnounceAlarm ... Play sound failed\r\n{0}", ide.Message)); }
            }
            if (checkBoxVoice.Checked) ClassSpeech.Speak(text);
            // Keeps the thread alive for ten seconds, which blocks new announcements and keeps the
            // Test button disabled.
            Thread.Sleep(10000);
            TestEnabled(true);
            thread = null;
        }

        private void Button_Test(object sender, EventArgs e)
        {
            // The spoken test text carries the current radius; at 500 it ends "distance 500
            // meters".
            AnnounceAlarm("Alarm: A I S Proximity, distance " + numericRadius.Value.ToString() + " meters");
        }

        /// <summary>
        /// A new radius or zone choice shows at once on the chart.
        /// </summary>
        private void Zone_Changed(object sender, EventArgs e)
        {
            // Redraws only while this form is shown and the alarm is on, so the change events
            // fired when the constructor loads the settings cause no redraw.
            if (Visible && IsEnabled())
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void LoadFormSettings() // called from c_tor
        {
            formSettings.Reload();

            numericRadius.Value = formSettings.Radius;
            numericMinimumSOG.Value = formSettings.MinimumSOG;
            SafeVerticalClearance.Value = formSettings.SafeVerticalClearance;
            checkBoxVerticalClearance.Checked = formSettings.BVerticalClearance;
            checkBoxZone.Checked = formSettings.BZone;
            checkBoxEnabled.Checked = formSettings.BEnabled;
            checkBoxVoice.Checked = formSettings.BVoice;
            checkBoxSound.Checked = formSettings.BSound;
        }
        private void SaveFormSettings()
        {
            // Clients keep the settings as loaded and never write them.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;

            formSettings.Radius = numericRadius.Value;
            formSettings.MinimumSOG = numericMinimumSOG.Value;
            formSettings.SafeVerticalClearance = SafeVerticalClearance.Value;
            formSettings.BVerticalClearance = checkBoxVerticalClearance.Checked;
            formSettings.BZone = checkBoxZone.Checked;
            formSettings.BEnabled = checkBoxEnabled.Checked;
            formSettings.BVoice = checkBoxVoice.Checked;
            formSettings.BSound = checkBoxSound.Checked;

            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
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
            // Settings are written before the Close request, which still passes through
            // Form_Closing.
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
                // The brushes are released only on an explicit Dispose, together with the designer
                // components.
                brushTransparentRed.Dispose();
                brushTransparentGreen.Dispose();
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Padding = new System.Windows.Forms.Padding(2);
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.checkBoxSound = new System.Windows.Forms.CheckBox();
            this.checkBoxVoice = new System.Windows.Forms.CheckBox();
            this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelRadius = new System.Windows.Forms.Label();
            this.numericRadius = new System.Windows.Forms.NumericUpDown();
            this.labelMinimumSOG = new System.Windows.Forms.Label();
            this.numericMinimumSOG = new System.Windows.Forms.NumericUpDown();
            this.checkBoxZone = new System.Windows.Forms.CheckBox();
            this.checkBoxVerticalClearance = new System.Windows.Forms.CheckBox();
            this.SafeVerticalClearance = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimumSOG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SafeVerticalClearance)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new System.Drawing.Point(12, 12);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(59, 17);
            this.checkBoxEnabled.TabIndex = 0;
            this.checkBoxEnabled.Text = "&Enable";
            this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the proximity alarms");
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            // 
            // checkBoxSound
            // 
            this.checkBoxSound.AutoSize = true;
            this.checkBoxSound.Checked = true;
            this.checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSound.Location = new System.Drawing.Point(12, 35);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new System.Drawing.Size(57, 17);
            this.checkBoxSound.TabIndex = 1;
            this.checkBoxSound.Text = "&Sound";
            this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the proximity alarm sound");
            this.checkBoxSound.UseVisualStyleBackColor = true;
            // 
            // checkBoxVoice
            // 
            this.checkBoxVoice.AutoSize = true;
            this.checkBoxVoice.Checked = true;
            this.checkBoxVoice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVoice.Location = new System.Drawing.Point(12, 58);
            this.checkBoxVoice.Name = "checkBoxVoice";
            this.checkBoxVoice.Size = new System.Drawing.Size(53, 17);
            this.checkBoxVoice.TabIndex = 2;
            this.checkBoxVoice.Text = "&Voice";
            this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce a proximity alarm");
            this.checkBoxVoice.UseVisualStyleBackColor = true;
            // 
            // labelRadius
            // 
            this.labelRadius.AutoSize = true;
            this.labelRadius.Location = new System.Drawing.Point(9, 86);
            this.labelRadius.Name = "labelRadius";
            this.labelRadius.Size = new System.Drawing.Size(90, 13);
            this.labelRadius.TabIndex = 3;
            this.labelRadius.Text = "Alarm &radius (m)";
            // 
            // numericRadius
            // 
            this.numericRadius.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericRadius.Location = new System.Drawing.Point(150, 84);
            this.numericRadius.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            this.numericRadius.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericRadius.Name = "numericRadius";
            this.numericRadius.Size = new System.Drawing.Size(65, 20);
            this.numericRadius.TabIndex = 4;
            this.toolTip.SetToolTip(this.numericRadius, "Chart objects and AIS targets closer than this raise the alarm");
            this.numericRadius.Value = new decimal(new int[] { 500, 0, 0, 0 });
            this.numericRadius.ValueChanged += new System.EventHandler(this.Zone_Changed);
            // 
            // labelMinimumSOG
            // 
            this.labelMinimumSOG.AutoSize = true;
            this.labelMinimumSOG.Location = new System.Drawing.Point(9, 112);
            this.labelMinimumSOG.Name = "labelMinimumSOG";
            this.labelMinimumSOG.Size = new System.Drawing.Size(130, 13);
            this.labelMinimumSOG.TabIndex = 5;
            this.labelMinimumSOG.Text = "AIS &minimum SOG (knots)";
            // 
            // numericMinimumSOG
            // 
            this.numericMinimumSOG.DecimalPlaces = 1;
            this.numericMinimumSOG.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numericMinimumSOG.Location = new System.Drawing.Point(150, 110);
            this.numericMinimumSOG.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericMinimumSOG.Name = "numericMinimumSOG";
            this.numericMinimumSOG.Size = new System.Drawing.Size(65, 20);
            this.numericMinimumSOG.TabIndex = 6;
            this.toolTip.SetToolTip(this.numericMinimumSOG, "AIS targets slower than this do not raise the alarm");
            // 
            // checkBoxVerticalClearance
            // 
            this.checkBoxVerticalClearance.AutoSize = true;
            this.checkBoxVerticalClearance.Location = new System.Drawing.Point(12, 138);
            this.checkBoxVerticalClearance.Name = "checkBoxVerticalClearance";
            this.checkBoxVerticalClearance.Size = new System.Drawing.Size(135, 17);
            this.checkBoxVerticalClearance.TabIndex = 7;
            this.checkBoxVerticalClearance.Text = "Vertical &clearance (m)";
            this.toolTip.SetToolTip(this.checkBoxVerticalClearance, "Check to alarm only for bridges, cables and other overhead\r\nobjects lower than the safe clearance");
            this.checkBoxVerticalClearance.UseVisualStyleBackColor = true;
            // 
            // SafeVerticalClearance
            // 
            this.SafeVerticalClearance.DecimalPlaces = 1;
            this.SafeVerticalClearance.Location = new System.Drawing.Point(150, 136);
            this.SafeVerticalClearance.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.SafeVerticalClearance.Name = "SafeVerticalClearance";
            this.SafeVerticalClearance.Size = new System.Drawing.Size(65, 20);
            this.SafeVerticalClearance.TabIndex = 8;
            this.toolTip.SetToolTip(this.SafeVerticalClearance, "Own ship's height above the water plus a margin");
            this.SafeVerticalClearance.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // checkBoxZone
            // 
            this.checkBoxZone.AutoSize = true;
            this.checkBoxZone.Location = new System.Drawing.Point(12, 164);
            this.checkBoxZone.Name = "checkBoxZone";
            this.checkBoxZone.Size = new System.Drawing.Size(140, 17);
            this.checkBoxZone.TabIndex = 9;
            this.checkBoxZone.Text = "&Draw the alarm zone";
            this.toolTip.SetToolTip(this.checkBoxZone, "Check to draw the alarm radius around own ship at all times;\r\notherwise it shows while the mouse rests on own ship");
            this.checkBoxZone.UseVisualStyleBackColor = true;
            this.checkBoxZone.CheckedChanged += new System.EventHandler(this.Zone_Changed);
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(157, 8);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(58, 23);
            this.buttonTest.TabIndex = 10;
            this.buttonTest.Text = "&Test";
            this.toolTip.SetToolTip(this.buttonTest, "Click to test the proximity alarm");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.Button_Test);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(157, 37);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(58, 23);
            this.buttonClose.TabIndex = 11;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // FormAlarmProximity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(227, 192);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.checkBoxZone);
            this.Controls.Add(this.SafeVerticalClearance);
            this.Controls.Add(this.checkBoxVerticalClearance);
            this.Controls.Add(this.numericMinimumSOG);
            this.Controls.Add(this.labelMinimumSOG);
            this.Controls.Add(this.numericRadius);
            this.Controls.Add(this.labelRadius);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.checkBoxVoice);
            this.Controls.Add(this.checkBoxSound);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlarmProximity";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Proximity Alarm";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.numericRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinimumSOG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SafeVerticalClearance)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
