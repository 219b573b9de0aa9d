/*
 * Provides a fixed dialog for entering a maximum tileset size in megabytes, kept as a user
 * setting. Each edit is checked: text that does not parse as an unsigned number, or a value under
 * 700, turns the box pink and leaves the previous value in place. A valid entry is written at once
 * to both `maxSize` and the setting, so it is stored whichever button then closes the form. Load
 * replaces any stored value under 700, including the default 0, with the largest uint. The caller
 * reads the result through MaxSize.
 */
using System;
using System.Drawing;
using System.Media;
using System.Windows.Forms;


namespace MarinePlotter
{

#pragma warning disable IDE1006,CA1515  // ignore VS Style & FCA warnings
    public class FormTilesetMaxSize : Form
    {
        public FormTilesetMaxSize()
        {
            InitializeComponent();

            // The main form becomes the owner as soon as the dialog is built.
            Owner = ClassForms.formMarinePlotter;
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



        public uint MaxSize => maxSize;


        /// <summary>
        /// For example, " 1200 " is trimmed to 1200 and stored. "650" parses but turns the box
        /// pink. An empty string or "-5" makes Convert throw, which also turns the box pink.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            tbMaxSize.BackColor = Color.White;

            string maxSizeString = tbMaxSize.Text.Trim();
            uint enteredSize;

            try
            {
                enteredSize = Convert.ToUInt32(maxSizeString);
            }
            catch (Exception)
            {
                tbMaxSize.BackColor = Color.LightPink;
                return;
            }

            // The bound is inclusive, so 700 itself is accepted.
            if (enteredSize < 700)
            {
                tbMaxSize.BackColor = Color.LightPink;
                return;
            }

            // Save the user's entry.
            formSettings.MaxSize = maxSize = enteredSize;
        }


        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }


        /// <summary>
        /// Only the MaxSize value is reloaded; the position comes from CenterParent rather than
        /// from settings.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
        }


        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            formSettings.Save();
        }


        /// <summary>
        /// Trace with the default setting of 0: it is below 700, so maxSize becomes 4294967295.
        /// Writing that into the box fires TextChanged, which accepts it and stores 4294967295 in
        /// the setting.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            maxSize = formSettings.MaxSize;
            if (maxSize < 700)
            {
                maxSize = uint.MaxValue;
            }

            tbMaxSize.Text = $"{maxSize}";
            SystemSounds.Exclamation.Play();
        }


        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The setting is saved however the form closes, including through Cancel.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            SaveFormSettings();
        }


        public void FormFinalClose()
        {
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
            toolTip = new ToolTip(components);
            helpViewerProcess = new System.Diagnostics.Process();
            buttonOK = new Button();
            buttonCancel = new Button();
            label1 = new Label();
            tbMaxSize = new TextBox();
            SuspendLayout();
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
            // buttonOK
            //
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(182, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 0;
            buttonOK.Text = "Okay";
            buttonOK.UseVisualStyleBackColor = true;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(182, 34);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(5, 10);
            label1.Name = "label1";
            label1.Size = new Size(167, 13);
            label1.TabIndex = 2;
            label1.Text = "Maximum size in magabytes > 700";
            //
            // tbMaxSize
            //
            tbMaxSize.Location = new Point(5, 36);
            tbMaxSize.Name = "tbMaxSize";
            tbMaxSize.Size = new Size(167, 20);
            tbMaxSize.TabIndex = 3;
            tbMaxSize.TextChanged += TextBox_TextChanged;
            //
            // FormTilesetMaxSize
            //
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(262, 67);
            Controls.Add(tbMaxSize);
            Controls.Add(label1);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormTilesetMaxSize";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Tileset Maximum Size in Megabytes";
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
            [System.Configuration.DefaultSettingValue("0")]
            public uint MaxSize
            {
                get => (uint)this["MaxSize"];
                set => this["MaxSize"] = value;
            }
        }

        protected Settings formSettings = new();
        /// <summary>
        /// This literal equals uint.MaxValue, the same value Form_Load substitutes for a stored
        /// size below 700.
        /// </summary>
        private uint maxSize = 4294967295;
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private Button buttonOK;
        private Button buttonCancel;
        private TextBox tbMaxSize;
        private Label label1;
    }
#pragma warning restore IDE1006,CA1515 // restore warnings
}
