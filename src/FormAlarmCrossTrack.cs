/*
 * A hidden-on-close dialog that holds the cross-track alarm options and announces a cross-track
 * error as a sound, speech, or both. AnnounceAlarm checks host mode and rounds the error to the
 * chosen interval into crossTrackErrorText. It then starts one background thread,
 * ThreadAnnounceAlarm, which plays the wav and speaks the chosen wording. The Test button feeds a
 * random nonzero error through the same path. Options are loaded from user-scoped settings in the
 * constructor and written back only by FormFinalClose, which is also the only path that lets the
 * form really close.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormAlarmCrossTrack : Form
    {
        /// <summary>
        /// Signature used by TestEnabled to marshal itself onto the UI thread through BeginInvoke.
        /// </summary>
        private delegate void TestEnabledDelegate(bool enabled);

        /// <summary>
        /// User-scoped persisted options; each property reads and writes the indexer under a key
        /// equal to its own name, so renaming one needs the key string changed with it.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BEnabled
            {
                get
                {
                    return ((bool)this["BEnabled"]);
                }
                set
                {
                    this["BEnabled"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BSteer
            {
                get
                {
                    return ((bool)this["BSteer"]);
                }
                set
                {
                    this["BSteer"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BVoice
            {
                get
                {
                    return ((bool)this["BVoice"]);
                }
                set
                {
                    this["BVoice"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BSound
            {
                get
                {
                    return ((bool)this["BSound"]);
                }
                set
                {
                    this["BSound"] = value;
                }
            }

            /// <summary>
            /// Stored as the Wording enum; the default "1" is eOffCourseAlarm.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("1")]
            public Wording OptionalWording
            {
                get
                {
                    return ((Wording)this["OptionalWording"]);
                }
                set
                {
                    this["OptionalWording"] = value;
                }
            }

            /// <summary>
            /// Kept as a string so it can be assigned straight to comboBoxCourseError.SelectedItem;
            /// the default "10" matches one of the list items.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("10")]
            public string Interval
            {
                get
                {
                    return ((string)this["Interval"]);
                }
                set
                {
                    this["Interval"] = value;
                }
            }
        }

        /// <summary>
        /// Which phrase ThreadAnnounceAlarm speaks; the numeric values are what the settings
        /// persist.
        /// </summary>
        public enum Wording
        {
            eCrossTrackAlarm = 0,
            eOffCourseAlarm = 1,
            eOffCourse = 2,
        }

        /// <summary>
        /// Stays null if the SoundPlayer constructor throws; ThreadAnnounceAlarm checks for that
        /// before playing.
        /// </summary>
        private readonly SoundPlayer player;
        /// <summary>
        /// The running announcement thread; AnnounceAlarm starts a new one only when this is null
        /// or no longer alive.
        /// </summary>
        private Thread thread = null;
        /// <summary>
        /// Set only by FormFinalClose; while false, Form_Closing cancels the close and hides the
        /// form.
        /// </summary>
        private bool finalClose = false;
        private IContainer components;
        private ToolTip toolTip;
        private CheckBox checkBoxSound;
        private CheckBox checkBoxVoice;
        private CheckBox checkBoxEnabled;
        private Button buttonTest;
        /// <summary>
        /// Suffix appended to the spoken phrase, e.g. " ... 25 meters", or empty when no interval
        /// is applied.
        /// </summary>
        private String crossTrackErrorText = "";
        private GroupBox groupBox1;
        private Button buttonClose;
        private RadioButton radioButtonOffCourse;
        private RadioButton radioButtonOffCourseAlarm;
        private RadioButton radioButtonCrossTrackAlarm;
        private ComboBox comboBoxCourseError;
        private CheckBox checkBoxInterval;
        protected Settings formSettings = new Settings();
        private GroupBox groupBox2;
        private Label label1;
        public CheckBox checkBoxSteer;
        private GroupBox groupBox3;

        public FormAlarmCrossTrack()
        {
            InitializeComponent();
            // LoadFormSettings runs later in the constructor because it writes to the controls
            // that InitializeComponent creates here.
            Owner = ClassForms.formMarinePlotter;
            // Populate the sound player
            String sNameWav = ClassFolders.GetCommonSoundsFolder() + @"\Alarm Cross Track.wav";
            // A missing wav is only logged; the player is still created, and any failure shows up
            // when it plays.
            if (!System.IO.File.Exists(sNameWav))
            {
                ClassErrors.Write("Error0870", "FormAlarmCrossTrack", String.Format(@".FormAlarmCrossTrack.c_tor ... The alarm sound file not found:" + "\r\n" + "{0}", sNameWav));
            }
            try
            {
                player = new SoundPlayer(sNameWav);
            }
            catch (Exception exception)
            {
                ClassErrors.Write("Error0871", "FormAlarmCrossTrack", String.Format(@".FormCrossTrackAnchor.c_tor ... Could not create the alarm sound player" + "\r\n" + "{0}", exception.Message));
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Upgrade old program settings
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the settings, but every instance reloads them into
            // the controls.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        public void AnnounceAlarm(int crossTrackError)
        {
            // Clients never announce; the host is the one that sounds the alarm.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            if (crossTrackError == 0)
            {
                return;
            }
            // Rounds toward zero to a multiple of the interval. For example, with interval 25, an
            // error of 37 gives 37/25=1, then 1*25=25, and the text " ... 25 meters". An error of
            // -37 gives " ... -25 meters". An error of 20 becomes 0 and is not announced at all.
            if (checkBoxInterval.Checked)
            {
                crossTrackErrorText = "";
                int error = 10;
                bool bError = false;
                try
                {
                    error = Convert.ToInt32((String)comboBoxCourseError.SelectedItem);
                }
                catch (Exception exception)
                {
                    // If the interval can't be parsed, the alarm still sounds but without a
                    // distance.
                    Console.WriteLine("ERROR: FormAlarmCrossTrack.AnnounceAlarm ... {0}", exception.Message);
                    crossTrackErrorText = "";
                    bError = true;
                }
                if (!bError)
                {
                    crossTrackError /= error;
                    crossTrackError *= error;
                    if (crossTrackError == 0)
                    {
                        return;
                    }
                    crossTrackErrorText = String.Format(" ... {0} meters", crossTrackError);
                }
            }
            else
            {
                crossTrackErrorText = "";
            }
            // While an announcement, including its 15-second hold, is still running, further calls
            // are dropped rather than queued.
            if ((thread == null) || !thread.IsAlive)
            {
                thread = new Thread(ThreadAnnounceAlarm);
                thread.Start();
            }
        }

        public bool AudioEnabled()
        {
            // Either voice alone, or sound together with Enabled, counts as audio being on.
            return (checkBoxEnabled.Checked && checkBoxSound.Checked) || checkBoxVoice.Checked;
        }

        public bool IsEnabled()
        {
            return checkBoxEnabled.Checked;
        }

        private void TestEnabled(bool enabled)
        {
            // Called from the announcement thread, so it posts back to the UI thread instead of
            // touching the button directly.
            if (buttonTest.InvokeRequired)
            {
                TestEnabledDelegate del = new TestEnabledDelegate(TestEnabled);
                try
                {
                    BeginInvoke(del, new Object[] { enabled });
                }
                catch (Exception exception)
                {
                    ClassErrors.Write("Error0872", "FormAlarmCrossTrack", String.Format(@".TestEnabled: Invoke failed ... {0}", exception.Message));
                }
            }
            else
            {
                buttonTest.Enabled = enabled;
            }
        }

        private void ThreadAnnounceAlarm()
        {
            // Returns before disabling the Test button, so a disabled alarm leaves the button
            // untouched.
            if (!checkBoxEnabled.Checked)
            {
                return;
            }
            TestEnabled(false);
            // The main form's global alarm-sounds switch must also be on. PlaySync blocks until
            // the wav ends, so speech follows the sound rather than overlapping it.
            if (ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && (player != null))
            {
                try
                {
                    player.PlaySync();
                }
                catch (Exception exception)
                {
                    ClassErrors.Write("Error0873", "FormAlarmCrossTrack", String.Format(@".FormAlarmCrossTrack.ThreadAnnounceAlarm ... {0}", exception.Message));
                }
            }
            if (checkBoxVoice.Checked)
            {
                // Any state other than the two off-course buttons falls through to the cross-track
                // phrase.
                if (radioButtonOffCourse.Checked)
                {
                    ClassSpeech.Speak("Off course" + crossTrackErrorText);
                }
                else if (radioButtonOffCourseAlarm.Checked)
                {
                    ClassSpeech.Speak("Off course error" + crossTrackErrorText);
                }
                else
                {
                    ClassSpeech.Speak("Cross track error" + crossTrackErrorText);
                }
            }
            // Keeps the thread alive for 15 seconds, which makes AnnounceAlarm ignore new errors
            // and keeps Test disabled for that hold period.
            Thread.Sleep(15000);
            TestEnabled(true);
            thread = null;
        }

        private void Button_CrossTrackAlarm(object sender, EventArgs e)
        {
            // Changes only the in-memory setting; it is persisted when SaveFormSettings runs.
            formSettings.OptionalWording = Wording.eCrossTrackAlarm;
        }

        private void Button_Test(object sender, EventArgs e)
        {
            Random r = new Random();
            int error = 10;
            try
            {
                error = Convert.ToInt32((String) comboBoxCourseError.SelectedItem);
            }
            catch (Exception exception)
            {
                Console.WriteLine("ERROR: FormAlarmCrossTrack.AnnounceAlarm ... {0}", exception.Message);
                crossTrackErrorText = "";
            }
            // Truncates 500 down to a multiple of the interval. Each listed interval (1, 5, 10,
            // 25, 50, 100) divides 500, so max is 500 and the random error falls in -500..499.
            int max = 500 / error;
            max *= error;
            int aCrossTrackError = r.Next(-max, max);
            // Redraws on zero because AnnounceAlarm ignores a zero error.
            while( aCrossTrackError == 0)
            {
                aCrossTrackError = r.Next(-max, max);
            }           
            AnnounceAlarm(aCrossTrackError);
        }

        private void Help_Requested(Object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            // Reload discards unsaved in-memory changes before the controls are filled.
            formSettings.Reload();
            checkBoxEnabled.Checked = formSettings.BEnabled;
            checkBoxVoice.Checked = formSettings.BVoice;
            checkBoxSound.Checked = formSettings.BSound;
            checkBoxSteer.Checked = formSettings.BSteer;
            // Any stored value other than eOffCourseAlarm or eOffCourse selects the cross-track
            // button.
            if (formSettings.OptionalWording == Wording.eOffCourseAlarm)
            {
                radioButtonOffCourseAlarm.Checked = true;
            }
            else if (formSettings.OptionalWording == Wording.eOffCourse)
            {
                radioButtonOffCourse.Checked = true;
            }
            else
            {
                radioButtonCrossTrackAlarm.Checked = true;
            }
            comboBoxCourseError.SelectedItem = formSettings.Interval;
        }

        /// <summary>
        /// Save the form settings
        /// </summary>
        private void SaveFormSettings()
        {
            // The client must not overwrite the host's saved options.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {   // Do not save on the VNC client
                return;
            }
            // Always save in 'Normal' mode
            WindowState = FormWindowState.Normal;
            // Mirrors the mapping in LoadFormSettings, so a save followed by a load restores the
            // same radio button.
            if (radioButtonCrossTrackAlarm.Checked)
            {
                formSettings.OptionalWording = Wording.eCrossTrackAlarm;
            }
            else if (radioButtonOffCourseAlarm.Checked)
            {
                formSettings.OptionalWording = Wording.eOffCourseAlarm;
            }
            else
            {
                formSettings.OptionalWording = Wording.eOffCourse;
            }
            formSettings.Interval = (string)comboBoxCourseError.SelectedItem;
            formSettings.BEnabled = checkBoxEnabled.Checked;
            formSettings.BVoice = checkBoxVoice.Checked;
            formSettings.BSound = checkBoxSound.Checked;
            formSettings.BSteer = checkBoxSteer.Checked;
            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Form close
        /// </summary>
        private void Form_Closing(Object sender, FormClosingEventArgs e)
        {
            // Help is closed even when the close is then cancelled and the form only hidden.
            ClassHelp.Close(this, "");
            if (finalClose)
            {
                return;
            }
            // Cancelling keeps the form and its controls alive, because AnnounceAlarm and
            // IsEnabled still read them while the dialog is hidden.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
            else
            {
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }

        private void Form_Close(Object sender, EventArgs e)
        {
            // Goes through Form_Closing, so this button only hides the dialog.
            Close();
        }

        /// <summary> 
        /// Real close
        /// </summary>
        public void FormFinalClose()
        {
            // Settings are saved before Close, and the flag lets Form_Closing allow this close.
            SaveFormSettings();
            finalClose = true;
            Close();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the tooltip container; the controls themselves go with the base Form
            // disposal.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.radioButtonOffCourse = new System.Windows.Forms.RadioButton();
            this.radioButtonOffCourseAlarm = new System.Windows.Forms.RadioButton();
            this.radioButtonCrossTrackAlarm = new System.Windows.Forms.RadioButton();
            this.comboBoxCourseError = new System.Windows.Forms.ComboBox();
            this.checkBoxInterval = new System.Windows.Forms.CheckBox();
            this.checkBoxSteer = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxSound
            // 
            this.checkBoxSound.AutoSize = true;
            this.checkBoxSound.Checked = true;
            this.checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSound.Location = new System.Drawing.Point(15, 54);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new System.Drawing.Size(57, 17);
            this.checkBoxSound.TabIndex = 1;
            this.checkBoxSound.Text = "&Sound";
            this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the cross track alarm sound");
            this.checkBoxSound.UseVisualStyleBackColor = true;
            // 
            // checkBoxVoice
            // 
            this.checkBoxVoice.AutoSize = true;
            this.checkBoxVoice.Checked = true;
            this.checkBoxVoice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVoice.Location = new System.Drawing.Point(15, 77);
            this.checkBoxVoice.Name = "checkBoxVoice";
            this.checkBoxVoice.Size = new System.Drawing.Size(53, 17);
            this.checkBoxVoice.TabIndex = 2;
            this.checkBoxVoice.Text = "&Voice";
            this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce an anchor alarm");
            this.checkBoxVoice.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnabled.Location = new System.Drawing.Point(15, 31);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
            this.checkBoxEnabled.TabIndex = 0;
            this.checkBoxEnabled.Text = "&Enabled";
            this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the waypoint arrival alarm");
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            // 
            // buttonTest
            // 
            this.buttonTest.Location = new System.Drawing.Point(179, 177);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(57, 23);
            this.buttonTest.TabIndex = 2;
            this.buttonTest.Text = "&Test";
            this.toolTip.SetToolTip(this.buttonTest, "Click to test the anchor alarm");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.Button_Test);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(251, 177);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(58, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // radioButtonOffCourse
            // 
            this.radioButtonOffCourse.AutoSize = true;
            this.radioButtonOffCourse.Location = new System.Drawing.Point(16, 74);
            this.radioButtonOffCourse.Name = "radioButtonOffCourse";
            this.radioButtonOffCourse.Size = new System.Drawing.Size(84, 17);
            this.radioButtonOffCourse.TabIndex = 2;
            this.radioButtonOffCourse.Text = "&3 Off Course";
            this.toolTip.SetToolTip(this.radioButtonOffCourse, "Check to enable");
            this.radioButtonOffCourse.UseVisualStyleBackColor = true;
            // 
            // radioButtonOffCourseAlarm
            // 
            this.radioButtonOffCourseAlarm.AutoSize = true;
            this.radioButtonOffCourseAlarm.Checked = true;
            this.radioButtonOffCourseAlarm.Location = new System.Drawing.Point(16, 51);
            this.radioButtonOffCourseAlarm.Name = "radioButtonOffCourseAlarm";
            this.radioButtonOffCourseAlarm.Size = new System.Drawing.Size(109, 17);
            this.radioButtonOffCourseAlarm.TabIndex = 1;
            this.radioButtonOffCourseAlarm.TabStop = true;
            this.radioButtonOffCourseAlarm.Text = "&2 Off Course Error";
            this.toolTip.SetToolTip(this.radioButtonOffCourseAlarm, "Check to enable");
            this.radioButtonOffCourseAlarm.UseVisualStyleBackColor = true;
            // 
            // radioButtonCrossTrackAlarm
            // 
            this.radioButtonCrossTrackAlarm.AutoSize = true;
            this.radioButtonCrossTrackAlarm.Location = new System.Drawing.Point(16, 28);
            this.radioButtonCrossTrackAlarm.Name = "radioButtonCrossTrackAlarm";
            this.radioButtonCrossTrackAlarm.Size = new System.Drawing.Size(116, 17);
            this.radioButtonCrossTrackAlarm.TabIndex = 0;
            this.radioButtonCrossTrackAlarm.Text = "&1 Cross Track Error";
            this.toolTip.SetToolTip(this.radioButtonCrossTrackAlarm, "Check to enable");
            this.radioButtonCrossTrackAlarm.UseVisualStyleBackColor = true;
            this.radioButtonCrossTrackAlarm.Click += new System.EventHandler(this.Button_CrossTrackAlarm);
            // 
            // comboBoxCourseError
            // 
            this.comboBoxCourseError.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCourseError.FormattingEnabled = true;
            this.comboBoxCourseError.Items.AddRange(new object[] {
            "1",
            "5",
            "10",
            "25",
            "50",
            "100"});
            this.comboBoxCourseError.Location = new System.Drawing.Point(83, 130);
            this.comboBoxCourseError.Name = "comboBoxCourseError";
            this.comboBoxCourseError.Size = new System.Drawing.Size(44, 21);
            this.comboBoxCourseError.TabIndex = 5;
            this.toolTip.SetToolTip(this.comboBoxCourseError, "Announce cross track error \r\nto nearest interval");
            // 
            // checkBoxInterval
            // 
            this.checkBoxInterval.AutoSize = true;
            this.checkBoxInterval.Location = new System.Drawing.Point(16, 132);
            this.checkBoxInterval.Name = "checkBoxInterval";
            this.checkBoxInterval.Size = new System.Drawing.Size(61, 17);
            this.checkBoxInterval.TabIndex = 4;
            this.checkBoxInterval.Text = "&Interval";
            this.toolTip.SetToolTip(this.checkBoxInterval, "If checked, \r\nthe cross track error is reported \r\nin meters to the nearest interv" +
        "al");
            this.checkBoxInterval.UseVisualStyleBackColor = true;
            // 
            // checkBoxSteer
            // 
            this.checkBoxSteer.AutoSize = true;
            this.checkBoxSteer.Checked = true;
            this.checkBoxSteer.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSteer.Location = new System.Drawing.Point(10, 19);
            this.checkBoxSteer.Name = "checkBoxSteer";
            this.checkBoxSteer.Size = new System.Drawing.Size(86, 17);
            this.checkBoxSteer.TabIndex = 5;
            this.checkBoxSteer.Text = "Steer &course";
            this.toolTip.SetToolTip(this.checkBoxSteer, "If checked, \r\nShow the direction \r\nto steer message box.");
            this.checkBoxSteer.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxEnabled);
            this.groupBox1.Controls.Add(this.checkBoxSound);
            this.groupBox1.Controls.Add(this.checkBoxVoice);
            this.groupBox1.Location = new System.Drawing.Point(179, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(130, 107);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "&Audio alarms";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.checkBoxInterval);
            this.groupBox2.Controls.Add(this.comboBoxCourseError);
            this.groupBox2.Controls.Add(this.radioButtonCrossTrackAlarm);
            this.groupBox2.Controls.Add(this.radioButtonOffCourseAlarm);
            this.groupBox2.Controls.Add(this.radioButtonOffCourse);
            this.groupBox2.Location = new System.Drawing.Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(152, 159);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "&Optional wording";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(108, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Report error in meters";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxSteer);
            this.groupBox3.Location = new System.Drawing.Point(179, 125);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(130, 46);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "&Message box";
            // 
            // FormAlarmCrossTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(321, 212);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.buttonTest);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlarmCrossTrack";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Cross Track Alarm";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
