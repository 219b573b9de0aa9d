/*
 * Provides a dialog for the depth alarm settings and plays the alarm itself. The settings are the
 * minimum safe depth, the enable, sound and voice switches, and which chart features to warn
 * about. The constructor builds the controls, prepares a wav player and loads the persisted
 * settings into the controls and into ClassSoundings.DepthMinSafe. AnnounceAlarm starts one worker
 * thread at a time. That thread plays the sound, speaks the text and then blocks for ten seconds,
 * and TestEnabled keeps the Test button disabled for that whole time. Settings are written only by
 * FormFinalClose, and closing the window only hides it.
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
    public class FormAlarmDepth : Form
    {
        /// <summary>
        /// Persisted user-scoped values, each stored under its own property name; the attribute
        /// defaults apply until something is saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("10")]
            public decimal DepthMinSafe
            {
                get { return ((decimal)this["DepthMinSafe"]); }
                set { this["DepthMinSafe"] = value; }
            }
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
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BDEPARE
            {
                get { return ((bool)this["BDEPARE"]); }
                set { this["BDEPARE"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BDEPCNT
            {
                get { return ((bool)this["BDEPCNT"]); }
                set { this["BDEPCNT"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BSOUNDG
            {
                get { return ((bool)this["BSOUNDG"]); }
                set { this["BSOUNDG"] = value; }
            }
        };
        /// <summary>
        /// Stays null if the SoundPlayer constructor throws, which is why ThreadAnnounceAlarm
        /// checks it before playing.
        /// </summary>
        private readonly SoundPlayer player;
        /// <summary>
        /// Non-null and alive while an announcement is running, including its ten-second wait;
        /// AnnounceAlarm uses it to drop overlapping calls.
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
        private GroupBox groupBoxDepths;
        private Label label3;
        public NumericUpDown numericMinSafe;
        private Label label2;
        private Label label1;
        private Label label4;
        private Label labelVeryShallow;
        private Label labelShallow;
        private Label labelMinSafe;
        private Label labelDeep;
        private Label labelExposes;
        private Label label6;
        private Label label7;
        private Label label5;
        private Label label8;
        private Label label9;
        private GroupBox groupBoxCheck;
        public CheckBox checkBoxSOUNDG;
        public CheckBox checkBoxDEPCNT;
        public CheckBox checkBoxDEPARE;
        /// <summary>
        /// The message handed to the worker thread; AnnounceAlarm sets it before the thread starts.
        /// </summary>
        private string text = "";

        protected Settings formSettings = new Settings();
        public FormAlarmDepth()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;

            // A missing file is only logged, and construction of the player still goes ahead.
            string file = ClassFolders.GetCommonSoundsFolder() + "\\" +"Alarm Depth.wav";
            if (!File.Exists(file))
            {
                ClassErrors.Write("Error0877", "FormAlarmDepth",
                    string.Format(".FormAlarmDepth.c_tor ... The alarm sound file not found:\r\n{0}", file));
            }

            try { player = new SoundPlayer(file); }
            catch (Exception ide) { ClassErrors.Write("Error0878", "FormAlarmDepth",
                string.Format(".FormAlarmDepth.c_tor ... Could not create the alarm sound player\r\n{0}", ide.Message)); }

            // Has to run after InitializeComponent, because it writes into the controls created
            // there.
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings, but every instance reloads them
        /// into its controls.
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
        /// Clients never announce. A call made while an earlier announcement is still alive is
        /// dropped rather than queued, so it is lost.
        /// </summary>
        public void AnnounceAlarm(string text)
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            if (thread == null || !thread.IsAlive)
            {
                this.text = text;
                thread = new Thread(ThreadAnnounceAlarm);
                thread.Start();
            }
        }

        public bool AudioEnabled()
        {
            // Voice alone returns true even when Enable is off, while sound counts only together
            // with Enable.
            return (checkBoxEnabled.Checked && checkBoxSound.Checked) || checkBoxVoice.Checked;
        }
        public bool IsEnabled()
        {
            return (checkBoxEnabled.Checked);
        }
        /// <summary>
        /// Called from the worker thread, so it posts itself to the UI thread with BeginInvoke and
        /// returns before the button changes; a failed post is only logged.
        /// </summary>
        private void TestEnabled(bool enabled)
        {
            if (buttonTest.InvokeRequired)
            {
                TestEnabledDelegate d = new TestEnabledDelegate(TestEnabled);
                try { this.BeginInvoke(d, new object[] { enabled }); }
                catch (Exception ide) { ClassErrors.Write("Error0879", "FormAlarmDepth", string.Format(".TestEnabled: Invoke failed ... {0}", ide.Message)); }
            }
            else
            {
                buttonTest.Enabled = enabled;
            }
        }
        private void ThreadAnnounceAlarm()
        {
            // When disabled, the thread ends here, before the Test button is touched.
            if (!checkBoxEnabled.Checked) return;

            TestEnabled(false);
            // Sound needs the main form's alarmSounds item, the local Sound box and a player.
            // PlaySync blocks this worker until the wav ends, so the voice follows the sound
            // instead of overlapping it.
            if (ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && player != null)
            {
                try { player.PlaySync(); }
                catch (Exception ide) { ClassErrors.Write("Error0880", "FormAlarmDepth", 
                    string.Format(".FormAlarmDepth.c_tor ... Could not create the alarm sound player\r\n{0}", ide.Message)); }
            }
            if (checkBoxVoice.Checked) ClassSpeech.Speak(text);
            // Keeps the thread alive for ten seconds, so AnnounceAlarm ignores new alarms and Test
            // stays disabled during that time.
            Thread.Sleep(10000);
            TestEnabled(true);
            thread = null;
        }

        private void Button_Test(object sender, EventArgs e)
        {
            // Next(20,60) returns 20 to 59, so the spoken depth is 2.0 to 5.9; for example, 37
            // becomes 3.7.
            float depth = (float)(new Random().Next(20,60))/10;
            AnnounceAlarm("Chart depth alarm at " + depth.ToString() + " meters");
        }
        private void Depth_MinSafe(object sender, EventArgs e)
        {
            // Also runs when LoadFormSettings changes the control value, which triggers a redraw
            // with the new threshold.
            ClassSoundings.DepthMinSafe = (float)numericMinSafe.Value;
            ClassForms.formMarinePlotter.ShouldRedraw();
        }


        private void LoadFormSettings() // called from c_tor
        {
            formSettings.Reload();

            // The saved value must lie within the control's range of 2 to 29, or assigning Value
            // throws. The default of 10 fits this range.
            ClassSoundings.DepthMinSafe = (float)(numericMinSafe.Value = formSettings.DepthMinSafe);

            labelDeep.BackColor = ClassColors.Colors.GetColor("DEPDW");
            // Unlike the other swatches, this colour depends on the current minimum safe depth,
            // through the token ClassSoundings picks for it.
            labelMinSafe.BackColor = ClassColors.Colors.GetColor(ClassSoundings.GetColorToken(ClassSoundings.DepthMinSafe));
            labelShallow.BackColor = ClassColors.Colors.GetColor("DEPMS");
            labelVeryShallow.BackColor = ClassColors.Colors.GetColor("DEPVS");
            labelExposes.BackColor = ClassColors.Colors.GetColor("DEPIT");

            checkBoxEnabled.Checked = formSettings.BEnabled;
            checkBoxVoice.Checked = formSettings.BVoice;
            checkBoxSound.Checked = formSettings.BSound;

            checkBoxDEPARE.Checked = formSettings.BDEPARE;
            checkBoxDEPCNT.Checked = formSettings.BDEPCNT;
            checkBoxSOUNDG.Checked = formSettings.BSOUNDG;

        }
        private void SaveFormSettings()
        {
            // Only a non-client instance writes settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;
            // The cast truncates toward zero, so a value of 7.8 would be stored as 7.
            formSettings.DepthMinSafe = (int)ClassSoundings.DepthMinSafe;

            formSettings.BEnabled = checkBoxEnabled.Checked;
            formSettings.BVoice = checkBoxVoice.Checked;
            formSettings.BSound = checkBoxSound.Checked;

            formSettings.BDEPARE = checkBoxDEPARE.Checked;
            formSettings.BDEPCNT = checkBoxDEPCNT.Checked;
            formSettings.BSOUNDG = checkBoxSOUNDG.Checked;

            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Every close request ends here in Hide, so the instance and its control values outlive
        /// the window.
        /// </summary>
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
        /// <summary>
        /// This is the only place settings are saved, and saving happens before the close request.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            this.Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// components owns the tooltip, so disposing it releases that as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the minimum safe range to 2 through 29 with a starting value of 5, and makes Close
        /// the CancelButton so Esc reaches Form_Close. It also wires ValueChanged before
        /// LoadFormSettings assigns the saved depth.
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
            this.groupBoxDepths = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelExposes = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.labelVeryShallow = new System.Windows.Forms.Label();
            this.labelShallow = new System.Windows.Forms.Label();
            this.labelMinSafe = new System.Windows.Forms.Label();
            this.labelDeep = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numericMinSafe = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxDEPARE = new System.Windows.Forms.CheckBox();
            this.checkBoxDEPCNT = new System.Windows.Forms.CheckBox();
            this.checkBoxSOUNDG = new System.Windows.Forms.CheckBox();
            this.groupBoxCheck = new System.Windows.Forms.GroupBox();
            this.groupBoxDepths.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinSafe)).BeginInit();
            this.groupBoxCheck.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxSound
            // 
            this.checkBoxSound.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.checkBoxSound.AutoSize = true;
            this.checkBoxSound.Checked = true;
            this.checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSound.Location = new System.Drawing.Point(175, 67);
            this.checkBoxSound.Name = "checkBoxSound";
            this.checkBoxSound.Size = new System.Drawing.Size(57, 17);
            this.checkBoxSound.TabIndex = 4;
            this.checkBoxSound.Text = "&Sound";
            this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the lost fix alarm sound");
            this.checkBoxSound.UseVisualStyleBackColor = true;
            // 
            // checkBoxVoice
            // 
            this.checkBoxVoice.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.checkBoxVoice.AutoSize = true;
            this.checkBoxVoice.Checked = true;
            this.checkBoxVoice.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxVoice.Location = new System.Drawing.Point(175, 93);
            this.checkBoxVoice.Name = "checkBoxVoice";
            this.checkBoxVoice.Size = new System.Drawing.Size(53, 17);
            this.checkBoxVoice.TabIndex = 5;
            this.checkBoxVoice.Text = "&Voice";
            this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce an anchor alarm");
            this.checkBoxVoice.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnabled
            // 
            this.checkBoxEnabled.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Checked = true;
            this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEnabled.Location = new System.Drawing.Point(175, 41);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.Size = new System.Drawing.Size(59, 17);
            this.checkBoxEnabled.TabIndex = 3;
            this.checkBoxEnabled.Text = "&Enable";
            this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the lost fix audio alarms");
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            // 
            // buttonTest
            // 
            this.buttonTest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonTest.Location = new System.Drawing.Point(175, 141);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new System.Drawing.Size(58, 23);
            this.buttonTest.TabIndex = 6;
            this.buttonTest.Text = "&Test";
            this.toolTip.SetToolTip(this.buttonTest, "Click to test the anchor alarm");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.Button_Test);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(175, 12);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(58, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // groupBoxDepths
            // 
            this.groupBoxDepths.Controls.Add(this.label9);
            this.groupBoxDepths.Controls.Add(this.label8);
            this.groupBoxDepths.Controls.Add(this.label7);
            this.groupBoxDepths.Controls.Add(this.label5);
            this.groupBoxDepths.Controls.Add(this.labelExposes);
            this.groupBoxDepths.Controls.Add(this.label6);
            this.groupBoxDepths.Controls.Add(this.labelVeryShallow);
            this.groupBoxDepths.Controls.Add(this.labelShallow);
            this.groupBoxDepths.Controls.Add(this.labelMinSafe);
            this.groupBoxDepths.Controls.Add(this.labelDeep);
            this.groupBoxDepths.Controls.Add(this.label4);
            this.groupBoxDepths.Controls.Add(this.label3);
            this.groupBoxDepths.Controls.Add(this.numericMinSafe);
            this.groupBoxDepths.Controls.Add(this.label2);
            this.groupBoxDepths.Controls.Add(this.label1);
            this.groupBoxDepths.Location = new System.Drawing.Point(6, 12);
            this.groupBoxDepths.Name = "groupBoxDepths";
            this.groupBoxDepths.Size = new System.Drawing.Size(156, 163);
            this.groupBoxDepths.TabIndex = 1;
            this.groupBoxDepths.TabStop = false;
            this.groupBoxDepths.Text = "Minimum Depths (meters)";
            this.toolTip.SetToolTip(this.groupBoxDepths, "Vessel safety depths");
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label9.Location = new System.Drawing.Point(77, 80);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(42, 20);
            this.label9.TabIndex = 16;
            this.label9.Text = "2";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label9, "Depth 2 meters to \r\nless than Min-safe \r\nfor your vessel.");
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(77, 26);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 20);
            this.label8.TabIndex = 15;
            this.label8.Text = "30";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label8, "Deeper than 30 meters.\r\nDeep draft vessels.");
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label7.Location = new System.Drawing.Point(77, 132);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 20);
            this.label7.TabIndex = 13;
            this.label7.Text = "0";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label7, "Depth is less \r\nthan 0-meters.");
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label5.Location = new System.Drawing.Point(77, 106);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(42, 20);
            this.label5.TabIndex = 10;
            this.label5.Text = "0";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.label5, "Depth 0 meters to \r\nless than Shallow.");
            // 
            // labelExposes
            // 
            this.labelExposes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelExposes.Location = new System.Drawing.Point(125, 132);
            this.labelExposes.Name = "labelExposes";
            this.labelExposes.Size = new System.Drawing.Size(20, 20);
            this.labelExposes.TabIndex = 14;
            this.toolTip.SetToolTip(this.labelExposes, "depth color");
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 136);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Exposes < 0";
            // 
            // labelVeryShallow
            // 
            this.labelVeryShallow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelVeryShallow.Location = new System.Drawing.Point(125, 106);
            this.labelVeryShallow.Name = "labelVeryShallow";
            this.labelVeryShallow.Size = new System.Drawing.Size(20, 20);
            this.labelVeryShallow.TabIndex = 11;
            this.toolTip.SetToolTip(this.labelVeryShallow, "depth color");
            // 
            // labelShallow
            // 
            this.labelShallow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelShallow.Location = new System.Drawing.Point(125, 80);
            this.labelShallow.Name = "labelShallow";
            this.labelShallow.Size = new System.Drawing.Size(20, 20);
            this.labelShallow.TabIndex = 8;
            this.toolTip.SetToolTip(this.labelShallow, "depth color");
            // 
            // labelMinSafe
            // 
            this.labelMinSafe.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelMinSafe.Location = new System.Drawing.Point(125, 54);
            this.labelMinSafe.Name = "labelMinSafe";
            this.labelMinSafe.Size = new System.Drawing.Size(20, 20);
            this.labelMinSafe.TabIndex = 5;
            this.toolTip.SetToolTip(this.labelMinSafe, "depth color");
            // 
            // labelDeep
            // 
            this.labelDeep.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelDeep.Location = new System.Drawing.Point(125, 26);
            this.labelDeep.Name = "labelDeep";
            this.labelDeep.Size = new System.Drawing.Size(20, 20);
            this.labelDeep.TabIndex = 2;
            this.toolTip.SetToolTip(this.labelDeep, "depth color");
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "Very shallow";
            this.toolTip.SetToolTip(this.label4, "Less than Shallow \r\ngreater than zero.");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 30);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Deep";
            // 
            // numericMinSafe
            // 
            this.numericMinSafe.Location = new System.Drawing.Point(77, 54);
            this.numericMinSafe.Maximum = new decimal(new int[] {
            29,
            0,
            0,
            0});
            this.numericMinSafe.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numericMinSafe.Name = "numericMinSafe";
            this.numericMinSafe.Size = new System.Drawing.Size(42, 20);
            this.numericMinSafe.TabIndex = 4;
            this.toolTip.SetToolTip(this.numericMinSafe, "Own ship \r\nminimum safe \r\ndepth contour. \r\n\r\nMaximum depth < Deep \r\nMinimum depth" +
        " = value.\r\n\r\nvalue > Shallow value.");
            this.numericMinSafe.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericMinSafe.ValueChanged += new System.EventHandler(this.Depth_MinSafe);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "&Min safe";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 82);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Shal&low";
            // 
            // checkBoxDEPARE
            // 
            this.checkBoxDEPARE.AutoSize = true;
            this.checkBoxDEPARE.Location = new System.Drawing.Point(9, 19);
            this.checkBoxDEPARE.Name = "checkBoxDEPARE";
            this.checkBoxDEPARE.Size = new System.Drawing.Size(152, 17);
            this.checkBoxDEPARE.TabIndex = 0;
            this.checkBoxDEPARE.Text = "over a min-safe depth area";
            this.toolTip.SetToolTip(this.checkBoxDEPARE, "Check if vessel is over \r\na shallow depth area.");
            this.checkBoxDEPARE.UseVisualStyleBackColor = true;
            // 
            // checkBoxDEPCNT
            // 
            this.checkBoxDEPCNT.AutoSize = true;
            this.checkBoxDEPCNT.Checked = true;
            this.checkBoxDEPCNT.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDEPCNT.Location = new System.Drawing.Point(9, 42);
            this.checkBoxDEPCNT.Name = "checkBoxDEPCNT";
            this.checkBoxDEPCNT.Size = new System.Drawing.Size(167, 17);
            this.checkBoxDEPCNT.TabIndex = 1;
            this.checkBoxDEPCNT.Text = "near a min-safe depth contour";
            this.toolTip.SetToolTip(this.checkBoxDEPCNT, "Check if vessel is near a \r\nshallow depth contour.");
            this.checkBoxDEPCNT.UseVisualStyleBackColor = true;
            // 
            // checkBoxSOUNDG
            // 
            this.checkBoxSOUNDG.AutoSize = true;
            this.checkBoxSOUNDG.Checked = true;
            this.checkBoxSOUNDG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSOUNDG.Location = new System.Drawing.Point(9, 65);
            this.checkBoxSOUNDG.Name = "checkBoxSOUNDG";
            this.checkBoxSOUNDG.Size = new System.Drawing.Size(174, 17);
            this.checkBoxSOUNDG.TabIndex = 2;
            this.checkBoxSOUNDG.Text = "near a min-safe depth sounding";
            this.toolTip.SetToolTip(this.checkBoxSOUNDG, "Check if vessel is near a \r\nshallow depth sounding.");
            this.checkBoxSOUNDG.UseVisualStyleBackColor = true;
            // 
            // groupBoxCheck
            // 
            this.groupBoxCheck.Controls.Add(this.checkBoxSOUNDG);
            this.groupBoxCheck.Controls.Add(this.checkBoxDEPCNT);
            this.groupBoxCheck.Controls.Add(this.checkBoxDEPARE);
            this.groupBoxCheck.Location = new System.Drawing.Point(6, 181);
            this.groupBoxCheck.Name = "groupBoxCheck";
            this.groupBoxCheck.Size = new System.Drawing.Size(227, 88);
            this.groupBoxCheck.TabIndex = 2;
            this.groupBoxCheck.TabStop = false;
            this.groupBoxCheck.Text = "If checked, warn if vessel is";
            // 
            // FormAlarmDepth
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(240, 279);
            this.Controls.Add(this.groupBoxCheck);
            this.Controls.Add(this.groupBoxDepths);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.checkBoxVoice);
            this.Controls.Add(this.checkBoxSound);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlarmDepth";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " Depth Alarm";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.groupBoxDepths.ResumeLayout(false);
            this.groupBoxDepths.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMinSafe)).EndInit();
            this.groupBoxCheck.ResumeLayout(false);
            this.groupBoxCheck.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
