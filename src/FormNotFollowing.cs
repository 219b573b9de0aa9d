/*
 * Shows a small top-most notice when following the vessel is switched off, and offers to follow
 * again or to stop showing the notice. FollowDisabled may be called from any thread and queues
 * itself onto the UI thread before showing the window. The show flag and the window position are
 * stored in user settings. Only the host upgrades them, clients never save them, and every
 * instance reloads them. Closing is cancelled and becomes a hide, so one instance serves every
 * later call. FormFinalClose saves the settings before it closes.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Notice shown when the plot stops following the vessel, with a button to follow it again.
    /// The notice can be switched off; closing only hides it.
    /// </summary>
    public class FormNotFollowing : Form
    {
        /// <summary>
        /// Each property reads and writes the user setting of the same name through the base
        /// indexer, and the default is used when nothing is stored.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("True")]
            public bool BShowNotice
            {
                get { return (bool)this["BShowNotice"]; }
                set { this["BShowNotice"] = value; }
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
        private Label labelNotice;
        private Button buttonFollow;
        private Button buttonClose;
        private CheckBox checkBoxShow;

        protected Settings formSettings = new Settings();

        public FormNotFollowing()
        {
            InitializeComponent();
            // Owner is set before the settings load, so the notice stays above the main form and
            // Form_Closing has a window to reactivate.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host writes the upgraded settings. Every instance then reloads them into
            // the controls.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        private delegate void FollowDisabledDelegate();

        /// <summary>
        /// Called when following the vessel has just been switched off. Shows the notice unless
        /// the user asked not to see it again.
        /// </summary>
        public void FollowDisabled()
        {
            // Off the UI thread the call is queued with BeginInvoke and returns at once. If
            // queuing fails, the error is logged and no notice appears.
            if (InvokeRequired)
            {
                try { BeginInvoke(new FollowDisabledDelegate(FollowDisabled)); }
                catch (Exception e) { ClassErrors.Write("Error3701", "FormNotFollowing", $".FollowDisabled: Invoke failed ... {e.Message}"); }
                return;
            }
            // The check box mirrors BShowNotice, so once it is unchecked, later calls show
            // nothing.
            if (!checkBoxShow.Checked) return;
            Show();
            // Show does not restore a minimized window, so the state is reset here.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
        }

        private void Button_Follow(object sender, EventArgs e)
        {
            // The form is hidden rather than closed, so the same instance can be shown by the next
            // FollowDisabled call.
            Hide();
            ClassForms.formMarinePlotter.FollowVessel();
        }

        private void CheckBox_ShowChanged(object sender, EventArgs e)
        {
            // Changes only the in-memory setting. It is written to storage in SaveFormSettings.
            formSettings.BShowNotice = checkBoxShow.Checked;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            checkBoxShow.Checked = formSettings.BShowNotice;
        }

        private void SaveFormSettings()
        {
            // Clients return before touching anything, so only the host persists the position and
            // the flag.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // The window is put back to normal first, so the stored Location is the restored
            // position and not that of a minimized window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.BShowNotice = checkBoxShow.Checked;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // The Close button goes through Close, so Form_Closing turns it into a hide.
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Cancelling keeps the form and its controls alive for reuse.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            // The settings are written before the final Close is requested.
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers Follow and Escape triggers Close. StartPosition is Manual because
        /// LoadFormSettings sets the location.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            labelNotice = new Label();
            buttonFollow = new Button();
            buttonClose = new Button();
            checkBoxShow = new CheckBox();
            SuspendLayout();
            // 
            // labelNotice
            // 
            labelNotice.Location = new Point(8, 8);
            labelNotice.Name = "labelNotice";
            labelNotice.Size = new Size(200, 30);
            labelNotice.TabIndex = 0;
            labelNotice.Text = "The chart no longer follows the vessel.";
            // 
            // buttonFollow
            // 
            buttonFollow.Location = new Point(214, 6);
            buttonFollow.Name = "buttonFollow";
            buttonFollow.Size = new Size(75, 23);
            buttonFollow.TabIndex = 1;
            buttonFollow.Text = "&Follow";
            toolTip.SetToolTip(buttonFollow, "Follow the vessel again");
            buttonFollow.UseVisualStyleBackColor = true;
            buttonFollow.Click += Button_Follow;
            // 
            // buttonClose
            // 
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(214, 35);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 2;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the notice");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // checkBoxShow
            // 
            checkBoxShow.AutoSize = true;
            checkBoxShow.Checked = true;
            checkBoxShow.CheckState = CheckState.Checked;
            checkBoxShow.Location = new Point(8, 39);
            checkBoxShow.Name = "checkBoxShow";
            checkBoxShow.TabIndex = 3;
            checkBoxShow.Text = "&Show this notice";
            toolTip.SetToolTip(checkBoxShow, "If unchecked, the notice is not shown again");
            checkBoxShow.UseVisualStyleBackColor = true;
            checkBoxShow.CheckedChanged += CheckBox_ShowChanged;
            // 
            // FormNotFollowing
            // 
            AcceptButton = buttonFollow;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(297, 66);
            Controls.Add(labelNotice);
            Controls.Add(buttonFollow);
            Controls.Add(buttonClose);
            Controls.Add(checkBoxShow);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNotFollowing";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Not Following the Vessel";
            TopMost = true;
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
