/*
 * Keeps a capped, scrolling list of UTC time-stamped navigation messages and, while the check box
 * is set, raw GPS lines without a stamp. LogMessage moves calls from other threads onto the form's
 * thread with BeginInvoke, adds the stamp and passes the text to AddLine, which drops the oldest
 * line once MaximumLines is reached. LogMOB formats a position through FormatAngle and then logs
 * it like any other message. The check box state goes straight to ClassGPS.bUpdateLog and is
 * stored in user settings. A user close only hides the form, so the lines survive until Clear.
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
    /// Navigation log: alarm and route events and MOB positions with their UTC time, and, while
    /// asked for, the raw NMEA sentences received from the GPS.
    /// </summary>
    public class FormGpsLog : Form
    {
        /// <summary>
        /// Holds the user-scoped flag behind the sentences check box; it defaults to false, so a
        /// first run lists no raw sentences.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BShowSentences
            {
                get { return ((bool)this["BShowSentences"]); }
                set { this["BShowSentences"] = value; }
            }
        };

        /// <summary>
        /// Oldest lines are dropped past this count so a long voyage cannot fill memory.
        /// </summary>
        private const int MaximumLines = 5000;

        /// <summary>
        /// Its signature matches LogMessage, so the same call can be queued again on the form's
        /// thread.
        /// </summary>
        private delegate void LogMessageDelegate(string message);

        private IContainer components = null;
        private ToolTip toolTip;
        private ListBox listBoxLog;
        private CheckBox checkBoxSentences;
        private Label labelStatus;
        private Button buttonClear;
        private Button buttonClose;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Settings load after InitializeComponent because LoadFormSettings writes to the check
        /// box; a stored true also fires CheckedChanged, which sets ClassGPS.bUpdateLog.
        /// </summary>
        public FormGpsLog()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings, but every instance reloads them
        /// into the check box.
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
        /// Adds a time-stamped line; callers on other threads are posted to the form's thread.
        /// </summary>
        public void LogMessage(string message)
        {
            // BeginInvoke queues the call and returns at once, so the calling thread never waits;
            // if it throws, the error goes to ClassErrors and the message is dropped.
            if (listBoxLog.InvokeRequired)
            {
                LogMessageDelegate d = new LogMessageDelegate(LogMessage);
                try { this.BeginInvoke(d, new object[] { message }); }
                catch (Exception ide) { ClassErrors.Write("Error2606", "FormGpsLog", string.Format(".LogMessage: Invoke failed ... {0}", ide.Message)); }
                return;
            }
            // The invariant culture keeps the date and time separators fixed whatever the
            // machine's locale, and HH gives 24-hour time.
            AddLine(DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture) + " UTC  " + message);
        }

        /// <summary>
        /// Logs a man overboard position in degrees and minutes.
        /// </summary>
        public void LogMOB(float lat, float lon, string text)
        {
            // Latitude degrees are padded to two digits and longitude to three, and the hemisphere
            // letter is chosen from the sign.
            LogMessage(string.Format(CultureInfo.InvariantCulture, "{0}  {1}  {2}", text, FormatAngle(lat, "N", "S", 2), FormatAngle(lon, "E", "W", 3)));
        }

        /// <summary>
        /// Shows a raw sentence as received, without a time stamp.
        /// </summary>
        public void LogSentence(string line)
        {
            // Goes straight to AddLine with no thread check, so callers must already be on the
            // form's thread.
            AddLine(line);
        }

        public void SetStatus(string status)
        {
            labelStatus.BackColor = ClassGPS.bSimulating ? Color.Yellow : SystemColors.Control;
            labelStatus.Text = status;
        }

        /// <summary>
        /// Example: -33.5 with two digits gives degrees 33 and minutes 30.0, so "33º 30.000' S";
        /// 5.25 with three digits gives "005º 15.000' E".
        /// </summary>
        private static string FormatAngle(double value, string positive, string negative, int digits)
        {
            double a = Math.Abs(value);
            int degrees = (int)a;
            double minutes = (a - degrees) * 60.0;
            return string.Format(CultureInfo.InvariantCulture, "{0}º {1:00.000}' {2}", degrees.ToString("D" + digits), minutes, value < 0 ? negative : positive);
        }

        /// <summary>
        /// Removing index 0 before the add keeps the count at most MaximumLines.
        /// </summary>
        private void AddLine(string line)
        {
            if (listBoxLog.Items.Count >= MaximumLines)
                listBoxLog.Items.RemoveAt(0);
            listBoxLog.Items.Add(line);
            // Only a visible log follows the newest line.
            if (Visible)
                listBoxLog.TopIndex = listBoxLog.Items.Count - 1;
        }

        /// <summary>
        /// This takes effect at once, but it is only written to settings when SaveFormSettings
        /// runs.
        /// </summary>
        private void CheckBox_Sentences(object sender, EventArgs e)
        {
            ClassGPS.bUpdateLog = checkBoxSentences.Checked;
        }

        private void Button_Clear(object sender, EventArgs e)
        {
            listBoxLog.Items.Clear();
        }

        /// <summary>
        /// Reload throws away unsaved values and reads the stored ones again.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            checkBoxSentences.Checked = formSettings.BShowSentences;
        }

        private void SaveFormSettings()
        {
            // Clients never write settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;
            formSettings.BShowSentences = checkBoxSentences.Checked;
            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps the form and its lines alive, so showing it again shows the same log;
        /// focus goes back to the owner.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            e.Cancel = true;    // cancel the close and hide instead
            this.Hide();
            if (Owner != null) Owner.Focus();
        }

        /// <summary>
        /// This goes through Form_Closing, so it hides the form, and as the CancelButton Escape
        /// does the same.
        /// </summary>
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

        /// <summary>
        /// The container disposes the tool tip; the base call disposes the controls.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.listBoxLog = new System.Windows.Forms.ListBox();
            this.checkBoxSentences = new System.Windows.Forms.CheckBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonClear = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxLog
            // 
            this.listBoxLog.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBoxLog.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.listBoxLog.HorizontalScrollbar = true;
            this.listBoxLog.IntegralHeight = false;
            this.listBoxLog.Location = new System.Drawing.Point(12, 12);
            this.listBoxLog.Name = "listBoxLog";
            this.listBoxLog.Size = new System.Drawing.Size(460, 250);
            this.listBoxLog.TabIndex = 0;
            // 
            // checkBoxSentences
            // 
            this.checkBoxSentences.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxSentences.AutoSize = true;
            this.checkBoxSentences.Location = new System.Drawing.Point(12, 296);
            this.checkBoxSentences.Name = "checkBoxSentences";
            this.checkBoxSentences.Size = new System.Drawing.Size(140, 17);
            this.checkBoxSentences.TabIndex = 2;
            this.checkBoxSentences.Text = "Show &NMEA sentences";
            this.toolTip.SetToolTip(this.checkBoxSentences, "Check to list every sentence received from the GPS");
            this.checkBoxSentences.UseVisualStyleBackColor = true;
            this.checkBoxSentences.CheckedChanged += new System.EventHandler(this.CheckBox_Sentences);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Location = new System.Drawing.Point(12, 268);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(460, 20);
            this.labelStatus.TabIndex = 1;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelStatus, "GPS status");
            // 
            // buttonClear
            // 
            this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClear.Location = new System.Drawing.Point(316, 292);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new System.Drawing.Size(75, 23);
            this.buttonClear.TabIndex = 3;
            this.buttonClear.Text = "C&lear";
            this.toolTip.SetToolTip(this.buttonClear, "Clear the log");
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += new System.EventHandler(this.Button_Clear);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(397, 292);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // FormGpsLog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(484, 327);
            this.Controls.Add(this.listBoxLog);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.checkBoxSentences);
            this.Controls.Add(this.buttonClear);
            this.Controls.Add(this.buttonClose);
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "FormGpsLog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " GPS Log";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
