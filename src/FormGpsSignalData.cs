/*
 * Shows the satellites the GPS reports as a table rebuilt from ClassGPS.signalValues and
 * ClassGPS.PRN, with a summary line for fix mode and dilutions of precision. The refresh timer
 * runs only while the form is visible: Form_VisibleChanged enables it and draws at once, then
 * Timer_Refresh redraws every 1000 ms. Entries with no PRN, or not heard for more than
 * StaleSeconds, are left out. The window location is kept in user settings, and closing only hides
 * the form.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows the satellites in view from ClassGPS.signalValues (GSV) with those used in the fix
    /// and the dilutions of precision (GSA), refreshed once a second while visible.
    /// </summary>
    public class FormGpsSignalData : Form
    {
        /// <summary>
        /// Holds the saved window location; on load it is passed through
        /// ClassForms.GetValidFormLocation before it is used.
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

        /// <summary>
        /// A satellite not reported again within this many seconds is no longer shown.
        /// </summary>
        private const int StaleSeconds = 30;

        private IContainer components = null;
        private ToolTip toolTip;
        private ListView listViewSatellites;
        private ColumnHeader columnPRN;
        private ColumnHeader columnElevation;
        private ColumnHeader columnAzimuth;
        private ColumnHeader columnSNR;
        private ColumnHeader columnUsed;
        private Label labelSummary;
        private Label labelStatus;
        private Button buttonClose;
        private System.Windows.Forms.Timer timerRefresh;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Settings load after InitializeComponent so that Size is set for the location check;
        /// StartPosition is Manual, so the assigned Location is used.
        /// </summary>
        public FormGpsSignalData()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves; every instance then reloads and places the window
        /// again.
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

        public void SetStatus(string status)
        {
            labelStatus.BackColor = ClassGPS.bSimulating ? Color.Yellow : SystemColors.Control;
            labelStatus.Text = status;
        }

        /// <summary>
        /// BeginUpdate and EndUpdate stop the list from repainting while it is cleared and filled
        /// again.
        /// </summary>
        private void ShowSignalData()
        {
            // Splitting a trailing space leaves an empty token, but it can never mark a satellite,
            // because entries with an empty prn are skipped.
            string[] used = ClassGPS.PRN.Split(' ');
            listViewSatellites.BeginUpdate();
            listViewSatellites.Items.Clear();
            foreach (ClassGpsSignalData data in ClassGPS.signalValues)
            {
                // Example: an entry last heard 31 s ago is skipped, while one heard exactly 30 s
                // ago is still shown.
                if (data == null || data.prn == "" || (DateTime.UtcNow - data.hit).TotalSeconds > StaleSeconds)
                    continue;

                ListViewItem item = new ListViewItem(data.prn);
                item.SubItems.Add(data.elv);
                item.SubItems.Add(data.azm);
                item.SubItems.Add(data.snr);
                // This is an exact string match, so "5" and "05" do not count as the same
                // satellite.
                item.SubItems.Add(Array.IndexOf(used, data.prn) >= 0 ? "yes" : "");
                listViewSatellites.Items.Add(item);
            }
            listViewSatellites.EndUpdate();

            // GSA mode: M manual or A automatic 2D/3D selection; fix 1 none, 2 is 2D, 3 is 3D.
            string fix = ClassGPS.fixMode == "3" ? "3D" : ClassGPS.fixMode == "2" ? "2D" : ClassGPS.fixMode == "1" ? "none" : ClassGPS.fixMode;
            // Codes it does not know are shown just as they were received.
            labelSummary.Text = string.Format("In view {0}   Fix {1} {2}\r\nPDOP {3}   HDOP {4}   VDOP {5}",
                ClassGPS.nsv, fix, ClassGPS.selectionMode == "A" ? "auto" : ClassGPS.selectionMode == "M" ? "manual" : ClassGPS.selectionMode,
                ClassGPS.PDOP, ClassGPS.HDOP, ClassGPS.VDOP);
        }

        private void Timer_Refresh(object sender, EventArgs e)
        {
            ShowSignalData();
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // The current Size is passed so the location can be checked against the whole window.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            // Restoring the normal state first means the location that is saved belongs to the
            // normal window, not a minimized or maximized one.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        /// <summary>
        /// Hidden windows do no refresh work, and drawing at once avoids a blank list for the first
        /// second.
        /// </summary>
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            timerRefresh.Enabled = Visible;
            if (Visible) ShowSignalData();
        }

        /// <summary>
        /// Cancelling keeps the form alive for the next show and returns focus to the owner.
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
        /// Settings are saved before Close is called.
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
            this.listViewSatellites = new System.Windows.Forms.ListView();
            this.columnPRN = new System.Windows.Forms.ColumnHeader();
            this.columnElevation = new System.Windows.Forms.ColumnHeader();
            this.columnAzimuth = new System.Windows.Forms.ColumnHeader();
            this.columnSNR = new System.Windows.Forms.ColumnHeader();
            this.columnUsed = new System.Windows.Forms.ColumnHeader();
            this.labelSummary = new System.Windows.Forms.Label();
            this.labelStatus = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // listViewSatellites
            // 
            this.listViewSatellites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnPRN, this.columnElevation, this.columnAzimuth, this.columnSNR, this.columnUsed});
            this.listViewSatellites.FullRowSelect = true;
            this.listViewSatellites.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewSatellites.Location = new System.Drawing.Point(12, 12);
            this.listViewSatellites.Name = "listViewSatellites";
            this.listViewSatellites.Size = new System.Drawing.Size(300, 200);
            this.listViewSatellites.TabIndex = 0;
            this.listViewSatellites.UseCompatibleStateImageBehavior = false;
            this.listViewSatellites.View = System.Windows.Forms.View.Details;
            this.toolTip.SetToolTip(this.listViewSatellites, "Satellites in view");
            this.columnPRN.Text = "PRN";
            this.columnPRN.Width = 50;
            this.columnElevation.Text = "Elevation º";
            this.columnElevation.Width = 70;
            this.columnAzimuth.Text = "Azimuth º";
            this.columnAzimuth.Width = 65;
            this.columnSNR.Text = "SNR dB";
            this.columnSNR.Width = 55;
            this.columnUsed.Text = "Used";
            this.columnUsed.Width = 45;
            // 
            // labelSummary
            // 
            this.labelSummary.Location = new System.Drawing.Point(12, 218);
            this.labelSummary.Name = "labelSummary";
            this.labelSummary.Size = new System.Drawing.Size(300, 30);
            this.labelSummary.TabIndex = 1;
            this.toolTip.SetToolTip(this.labelSummary, "Satellites in view, fix mode and dilutions of precision");
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Location = new System.Drawing.Point(12, 252);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(300, 20);
            this.labelStatus.TabIndex = 2;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelStatus, "GPS status");
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(237, 278);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 3;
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
            // FormGpsSignalData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(324, 313);
            this.Controls.Add(this.listViewSatellites);
            this.Controls.Add(this.labelSummary);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGpsSignalData";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " GPS Signal Data";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
