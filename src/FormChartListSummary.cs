/*
 * Provides a resizable tool window that shows a read-only, multi-line summary text supplied
 * through SetText. A normal user close is turned into a hide, so one instance can be shown again
 * and again. FormFinalClose sets a flag first so that its close actually goes through. Bounds are
 * restored when the form is built and after a settings upgrade, and saved on every close attempt
 * except on a client.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MarinePlotter
{

#pragma warning disable IDE1006,CA1515  // ignore VS Style & FCA warnings
    public class FormChartListSummary : Form
    {
        public FormChartListSummary()
        {
            InitializeComponent();
            LoadFormSettings();
        }


        /// <summary>
        /// Only the host upgrades and saves the stored settings, but both host and client then
        /// reload the bounds from them.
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
        /// For example, a type of "ENC" gives the title "ENC Chart List Summary", and the text
        /// replaces the designer's "No data." placeholder.
        /// </summary>
        public void SetText(string type, string text)
        {
            Text = $"{type} Chart List Summary";
            tb.Text = text;
        }


        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }


        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }


        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }


        private void Form_Load(object sender, EventArgs e)
        {
        }


        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Closing by the user is cancelled and the form is hidden instead, so the same instance survives for
        /// reuse; FormFinalClose is the path that still runs this handler.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            SaveFormSettings();
            // Closes not started by the user, such as an application or owner shutdown, are
            // allowed to proceed as well as the final close. Their bounds are saved first.
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            e.Cancel = true;
            Hide();
            // Once the form is hidden, focus is handed back to the owner, if there is one.
            if (Owner != null)
            {
                Owner.Activate();
            }
        }



        /// <summary>
        /// `finalClose` must be set before calling Close; otherwise Form_Closing would cancel the
        /// close and only hide the form.
        /// </summary>
        public void FormFinalClose()
        {
            finalClose = true;
            SaveFormSettings();
            Close();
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
            components = new System.ComponentModel.Container();
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            helpViewerProcess = new System.Diagnostics.Process();
            tb = new TextBox();
            SuspendLayout();
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(117, 83);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(51, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // helpViewerProcess
            //
            helpViewerProcess.StartInfo.Domain = "";
            helpViewerProcess.StartInfo.LoadUserProfile = false;
            helpViewerProcess.StartInfo.Password = null;
            helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            helpViewerProcess.StartInfo.UserName = "";
            helpViewerProcess.SynchronizingObject = this;
            //
            // tb
            //
            tb.BackColor = SystemColors.Control;
            tb.BorderStyle = BorderStyle.FixedSingle;
            tb.Dock = DockStyle.Fill;
            tb.Location = new Point(2, 2);
            tb.Multiline = true;
            tb.Name = "tb";
            tb.ReadOnly = true;
            tb.ScrollBars = ScrollBars.Vertical;
            tb.Size = new Size(280, 107);
            tb.TabIndex = 2;
            tb.Text = "Chart List Summary: \r\n\r\nNo data.";
            //
            // FormChartListSummary
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            CancelButton = buttonClose;
            ClientSize = new Size(284, 111);
            Controls.Add(tb);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(300, 150);
            Name = "FormChartListSummary";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.Manual;
            Text = "Chart List Summary";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }


        protected sealed class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get => (Point)this["FormLocation"];
                set => this["FormLocation"] = value;
            }


            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("300, 150")]
            public Size FormSize
            {
                get => (Size)this["FormSize"];
                set => this["FormSize"] = value;
            }
        }

        protected Settings formSettings = new();
        /// <summary>
        /// Once set, this flag is never cleared, so every later close of this instance goes
        /// through.
        /// </summary>
        private bool finalClose;
        private System.ComponentModel.IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private TextBox tb;
    }
#pragma warning restore IDE1006,CA1515 // restore warnings
}
