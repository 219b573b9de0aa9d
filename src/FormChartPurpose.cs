/*
 * Shows one set of radio buttons for navigational purposes, one button per PURPOSE value. The
 * chosen purpose is kept as a ClassChartPurpose and stored under a settings key built from the
 * chart type, so each type remembers its own choice and window place. Choosing a different purpose
 * saves it (host only) and asks the main form to redraw the overlay. The window hides when the
 * user closes it and stores its place when hidden.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Picks the navigational purpose whose charts are outlined when the catalogue rectangles of
    /// one chart type are drawn by purpose. Each chart type keeps its own choice.
    /// </summary>
    public class FormChartPurpose : Form
    {
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// The key keeps the stored values separate for each chart type.
            /// </summary>
            public Settings(string settingsKey) : base(settingsKey) { }

            [UserScopedSetting, DefaultSettingValue("All")]
            public PURPOSE Purpose
            {
                get { return (PURPOSE)this["Purpose"]; }
                set { this["Purpose"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private GroupBox groupBox;
        private RadioButton[] radioButtons;

        protected Settings formSettings;

        private ClassChartPurpose chartPurpose;

        public FormChartPurpose(ChartType chartType)
        {
            InitializeComponent();
            // The settings must exist before the title is set and before they are reloaded.
            // Setting ChartPurpose then checks the matching button.
            formSettings = new Settings("FormChartPurpose" + chartType);
            SetTitle(chartType);
            formSettings.Reload();
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            ChartPurpose = new ClassChartPurpose(formSettings.Purpose);
        }

        public ClassChartPurpose ChartPurpose
        {
            get { return chartPurpose; }
            set
            {
                // Null falls back to All. The button is found by the enum's integer value, so the
                // buttons must be in PURPOSE order.
                chartPurpose = value ?? new ClassChartPurpose(PURPOSE.All);
                // chartPurpose is set before the button is checked. The CheckedChanged handler
                // then sees the same purpose and returns without saving or redrawing.
                radioButtons[(int)chartPurpose.Purpose].Checked = true;
            }
        }

        public void SetTitle(ChartType chartType)
        {
            Text = string.Format(" {0} Charts by Purpose", chartType);
        }

        private void Radio_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton radio = (RadioButton)sender;
            // Unchecking also raises this event, so only the newly checked button acts.
            if (!radio.Checked) return;
            PURPOSE purpose = (PURPOSE)radio.Tag;
            if (chartPurpose != null && chartPurpose.Purpose == purpose) return;
            chartPurpose = new ClassChartPurpose(purpose);
            formSettings.Purpose = purpose;
            if (!ClassForms.formMarinePlotter.ThisIsClient()) formSettings.Save();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // The window is hidden, never closed, so its place is kept each time it goes.
            if (Visible || ClassForms.formMarinePlotter.ThisIsClient()) return;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Closes for reasons other than the user, such as the application exiting, are allowed
            // to go through.
            if (e.CloseReason != CloseReason.UserClosing) return;
            e.Cancel = true;
            Hide();
            if (Owner != null) Owner.Activate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            groupBox = new GroupBox();
            groupBox.SuspendLayout();
            SuspendLayout();
            // 
            // radioButtons, one per PURPOSE value in enum order
            // 
            string[] texts = { "&All", "&Overview", "&General", "&Coastal", "A&pproach", "&Harbour", "&Berthing" };
            string[] tips = { "Every chart", "Smaller than 1:1,500,000", "1:350,000 to 1:1,500,000", "1:90,000 to 1:350,000", "1:22,000 to 1:90,000", "1:4,000 to 1:22,000", "1:4,000 and larger" };
            radioButtons = new RadioButton[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                radioButtons[i] = new RadioButton();
                radioButtons[i].AutoSize = true;
                radioButtons[i].Location = new Point(10, 18 + 22 * i);
                radioButtons[i].Name = "radio" + (PURPOSE)i;
                radioButtons[i].TabIndex = i;
                radioButtons[i].Tag = (PURPOSE)i;
                radioButtons[i].Text = texts[i];
                toolTip.SetToolTip(radioButtons[i], tips[i]);
                radioButtons[i].CheckedChanged += Radio_CheckedChanged;
                groupBox.Controls.Add(radioButtons[i]);
            }
            // 
            // groupBox
            // 
            groupBox.Dock = DockStyle.Fill;
            groupBox.Name = "groupBox";
            groupBox.TabIndex = 0;
            groupBox.TabStop = false;
            groupBox.Text = "Navigational purpose";
            // 
            // FormChartPurpose
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(180, 180);
            Controls.Add(groupBox);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormChartPurpose";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            VisibleChanged += Form_VisibleChanged;
            HelpRequested += Help_Requested;
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ResumeLayout(false);
        }
    }
}
