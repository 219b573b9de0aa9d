/*
 * Shows the latest alarm text in a yellow box with red lettering that stays on top without taking
 * the focus. Show(string) replaces the text and shows the form only when it is hidden, so a stream
 * of alarms updates one window in place. Closing only hides it, and its screen position is the one
 * setting it keeps: restored through ClassForms.GetValidFormLocation on load and saved by
 * FormFinalClose.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Pop-up that shows the latest alarm message over the chart without taking the focus.
    /// </summary>
    public class FormAlarmPopup : Form
    {
        /// <summary>
        /// One per-user point, defaulting to -1, -1, holding the pop-up's screen position.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return ((Point)this["FormLocation"]); }
                set { this["FormLocation"] = value; }
            }
        };

        private IContainer components = null;
        private ToolTip toolTip;
        private Label labelMessage;
        private Button buttonClose;

        protected Settings formSettings = new Settings();

        public FormAlarmPopup()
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

        /// <summary>
        /// The chart keeps the keyboard while the pop-up comes and goes.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Shows the message, replacing the one shown before.
        /// </summary>
        public void Show(string message)
        {
            labelMessage.Text = message;
            // Showing an already visible form is skipped, so only the label changes.
            if (!Visible)
                Show();
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // StartPosition is Manual, so the location set here is where the pop-up first appears.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            // The normal window state is restored before Location is read, so the saved point is
            // the normal-state position.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The Close button and Escape both end here, so the pop-up is hidden and the next
            // Show(message) brings it back.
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
            // Location is saved before the Close request, which still passes through Form_Closing.
            SaveFormSettings();
            this.Close();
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelMessage = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            this.labelMessage.BackColor = System.Drawing.Color.Yellow;
            this.labelMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.labelMessage.ForeColor = System.Drawing.Color.Red;
            this.labelMessage.Location = new System.Drawing.Point(8, 8);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(300, 90);
            this.labelMessage.TabIndex = 0;
            this.labelMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.labelMessage, "The latest alarm");
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(233, 104);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Hide the alarm message");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // FormAlarmPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(316, 135);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAlarmPopup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Alarm";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.ResumeLayout(false);
        }
    }
}
