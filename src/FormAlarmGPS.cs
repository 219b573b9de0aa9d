/*
 * Gives an audible warning when the GPS fix is lost: a WAV file from the common sounds folder
 * followed by a spoken phrase, each switched by a check box and kept as per-user settings.
 * AnnounceLostFix starts a worker thread that plays, speaks, then holds for ten seconds, and it
 * ignores further requests until that thread ends, so repeated calls give one announcement per
 * window. The Test button runs the same path, and the worker disables it through TestEnabled while
 * an announcement is under way. Closing only hides the form; FormFinalClose saves the check boxes,
 * and LoadFormSettings or FormSettingsUpgrade reads them back.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lost GPS fix alarm: sound and voice when the receiver stops giving valid positions.
    /// </summary>
    public class FormAlarmGPS : Form
    {
        /// <summary>
        /// Three per-user flags, all defaulting to True, mapped one-to-one onto the Enable, Voice
        /// and Sound check boxes.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("True")]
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
        };
        /// <summary>
        /// Null only if the SoundPlayer constructor throws; ThreadAnnounceAlarm checks for that
        /// before playing.
        /// </summary>
        private readonly SoundPlayer player;
        /// <summary>
        /// The running announcement, if any; AnnounceLostFix starts a new one only when this is
        /// null or no longer alive.
        /// </summary>
        private Thread thread;
        private delegate void TestEnabledDelegate(bool enabled);
        private IContainer components = null;
        private ToolTip toolTip;
        private CheckBox checkBoxSound;
        private CheckBox checkBoxVoice;
        private CheckBox checkBoxEnabled;
        private Button buttonTest;
        private Button buttonClose;

        protected Settings formSettings = new Settings();
        public FormAlarmGPS()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;

            string file = ClassFolders.GetCommonSoundsFolder() + "\\" + "Alarm GPS.wav";
            // A missing file is only logged; the player is still built from the path, and a later
            // failure to play is caught and logged in ThreadAnnounceAlarm.
            if (!File.Exists(file))
            {
                ClassErrors.Write("Error2607", "FormAlarmGPS",
                    string.Format(".FormAlarmGPS.c_tor ... The alarm sound file not found:\r\n{0}", file));
            }

            try { player = new SoundPlayer(file); }
            catch (Exception ide) { ClassErrors.Write("Error2608", "FormAlarmGPS",
                string.Format(".FormAlarmGPS.c_tor ... Could not create the alarm sound player\r\n{0}", ide.Message)); }

            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host migrates and saves the stored values; every instance then reloads them
            // into the check boxes.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        public void AnnounceLostFix()
        {
            // Clients never announce the alarm.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            // Calls that arrive while an announcement runs, including its ten-second hold, are
            // dropped rather than queued.
            if (thread == null || !thread.IsAlive)
            {
                thread = new Thread(ThreadAnnounceAlarm);
                thread.Start();
            }
        }

        public bool IsEnabled()
        {
            return (checkBoxEnabled.Checked);
        }
        private void TestEnabled(bool enabled)
        {
            // The worker thread calls this, so the change is posted to the UI thread with
            // BeginInvoke, where this method runs again and takes the else branch; a failure to
            // post is logged and the button keeps its state.
            if (buttonTest.InvokeRequired)
            {
                TestEnabledDelegate d = new TestEnabledDelegate(TestEnabled);
                try { this.BeginInvoke(d, new object[] { enabled }); }
                catch (Exception ide) { ClassErrors.Write("Error2609", "FormAlarmGPS", string.Format(".TestEnabled: Invoke failed ... {0}", ide.Message)); }
            }
            else
            {
                buttonTest.Enabled = enabled;
            }
        }
        /// <summary>
        /// Runs on the worker thread. Sound needs the main form's alarmSounds switch as well as the
        /// Sound box, and PlaySync blocks until the WAV ends, so the speech follows it instead of
        /// overlapping.
        /// </summary>
        private void ThreadAnnounceAlarm()
        {
            if (!checkBoxEnabled.Checked) return;

            TestEnabled(false);
            if (ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && player != null)
            {
                try { player.PlaySync(); }
                catch (Exception ide) { ClassErrors.Write("Error2610", "FormAlarmGPS",
                    string.Format(".ThreadAnnounceAlarm ... Play sound failed\r\n{0}", ide.Message)); }
            }
            if (checkBoxVoice.Checked) ClassSpeech.Speak("Lost the GPS fix");
            // Keeps the thread alive for ten seconds, so AnnounceLostFix ignores new requests and
            // the Test button stays disabled for that time.
            Thread.Sleep(10000);
            TestEnabled(true);
            thread = null;
        }

        private void Button_Test(object sender, EventArgs e)
        {
            AnnounceLostFix();
        }

        private void LoadFormSettings() // called from c_tor
        {
            formSettings.Reload();

            checkBoxEnabled.Checked = formSettings.BEnabled;
            checkBoxVoice.Checked = formSettings.BVoice;
            checkBoxSound.Checked = formSettings.BSound;
        }
        private void SaveFormSettings()
        {
            // Clients keep the settings as loaded and never write them.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;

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
            this.SuspendLayout();
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnabled.Location = new System.Drawing.Point(12, 12);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(59, 17);
            this.checkBoxEnabled.TabIndex = 0;
            this.checkBoxEnabled.Text = "&Enable";
            this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the lost fix audio alarms");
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
            this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the lost fix alarm sound");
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
            this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce a lost fix");
            this.checkBoxVoice.UseVisualStyleBackColor = true;
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(122, 8);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(58, 23);
            this.buttonTest.TabIndex = 3;
            this.buttonTest.Text = "&Test";
            this.toolTip.SetToolTip(this.buttonTest, "Click to test the lost fix alarm");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.Button_Test);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(122, 37);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(58, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // FormAlarmGPS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(191, 86);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.checkBoxVoice);
            this.Controls.Add(this.checkBoxSound);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlarmGPS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " GPS Lost Fix Alarm";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
