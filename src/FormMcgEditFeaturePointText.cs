/*
 * Dialog for editing an attribute's text value, with a live preview drawn in labelSample using the
 * chosen size, colour and bold setting. The constructor copies attribute.value into the text box,
 * restores the saved window geometry and draws the first preview. Okay writes the trimmed text
 * back to attribute.value only when it is not blank, then closes with OK. Cancel leaves the
 * attribute alone. Size, colour and bold only affect the preview and are never written to the
 * attribute. Closing saves the window geometry, unless the main form reports being a client, and
 * reactivates the owner.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormMcgEditFeaturePointText : Form
    {
        #region Variables

        private IContainer components;
        /// <summary>
        /// Okay writes the edited text into this object's value; Form_Load closes the dialog as
        /// cancelled when it is null.
        /// </summary>
        public ClassAttribute attribute;
        /// <summary>
        /// Persisted per-user location and size of this form, reloaded on construction and saved on
        /// closing.
        /// </summary>
        protected Settings formSettings = new Settings();

        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private Label labelSample;
        private Label label;
        private Button buttonOK;
        private NumericUpDown numericSize;
        private Label labelSize;
        private TextBox textBox;
        private Label labelText;
        private CheckBox makeBold;
        private ComboBox chosenColor;
        private Label labelColor;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before the controls are touched; setting textBox.Text
        /// already raises TextChanged, and the explicit UpdateSample call covers the case where the
        /// text does not change.
        /// </summary>
        public FormMcgEditFeaturePointText(ref ClassAttribute attribute)
        {
            InitializeComponent();
            this.attribute = attribute;
            textBox.Text = attribute.value;
            LoadFormSettings();
            UpdateSample();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Shared handler for text, size, colour and bold changes, so any of them redraws the
        /// preview.
        /// </summary>
        private void Sample_Update(object sender, EventArgs e)
        {
            UpdateSample();
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// A new font is built on every call, with its size taken from numericSize, which is
        /// limited to 8 to 24 points.
        /// </summary>
        private void UpdateSample()
        {
            string text = textBox.Text.Trim();
            float size = (float)numericSize.Value;
            Font font;
            if (makeBold.Checked)
            {
                font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold);
            }
            else
            {
                font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Regular);
            }
            // The old font is disposed only when the label has its own font; while it still uses
            // the form's Font, disposing it would break the form's font.
            if (labelSample.Font != Font) labelSample.Font?.Dispose();
            labelSample.ForeColor = GetColor();
            labelSample.Font = font;
            labelSample.Text = text;
        }

        /// <summary>
        /// "Black", or no selection at all, falls through to the CHBLK palette colour. Brown, Gray
        /// and Magenta use fixed system colours, and Orange, Red and White come from the palette.
        /// </summary>
        private Color GetColor()
        {
            Color color = ClassColors.Colors.GetColor("CHBLK");
            switch ((string)chosenColor.SelectedItem)
            {
                case "Brown":
                    color = Color.Brown;
                    break;

                case "Gray":
                    color = Color.Gray;
                    break;

                case "Magenta":
                    color = Color.Magenta;
                    break;

                case "Orange":
                    color = ClassColors.Colors.GetColor("UINFO");
                    break;

                case "Red":
                    color = ClassColors.Colors.GetColor("CHRED");
                    break;

                case "White":
                    color = ClassColors.Colors.GetColor("CHWHT");
                    break;
            }
            return color;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        #region Form Events

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // Size is passed by ref so the helper can adjust it along with the location;
            // StartPosition is Manual, so the returned location is honoured.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        /// <summary>
        /// Nothing is saved when the main form reports it is a client. Otherwise the window is
        /// restored to normal first, so a maximized or minimized state is not stored as its
        /// geometry.
        /// </summary>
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

        /// <summary>
        /// Loading a form with a null attribute reports the error and closes it as cancelled.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            if (attribute == null)
            {
                MessageBox.Show(this, "Program ERROR: The object text attribute is undefined.", "Cannot use this form");
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }
        }

        /// <summary>
        /// Bound to the Cancel button, whose DialogResult is already Cancel.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            SaveFormSettings();
            if (Owner != null)
            {
                Owner.Activate();
                return;
            }
            Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
        }

        /// <summary>
        /// buttonOK has DialogResult None, so a blank text keeps the form open; the result is set
        /// to OK only after the attribute is updated.
        /// </summary>
        private void Form_Okay(object sender, EventArgs e)
        {
            string text = textBox.Text.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(this, "The text is undefined.", "Could not close the form");
                return;
            }
            attribute.value = text;
            DialogResult = DialogResult.OK;
            Close();
        }

        #endregion Form Events

        #endregion Methods

        #region Windows Stuff

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            components = new Container();
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            numericSize = new NumericUpDown();
            buttonOK = new Button();
            makeBold = new CheckBox();
            chosenColor = new ComboBox();
            helpViewerProcess = new Process();
            labelText = new Label();
            textBox = new TextBox();
            labelSize = new Label();
            label = new Label();
            labelSample = new Label();
            labelColor = new Label();
            ((System.ComponentModel.ISupportInitialize)numericSize).BeginInit();
            SuspendLayout();
            //
            // buttonClose
            //
            buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(284, 43);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(51, 23);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Cancel";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // numericSize
            //
            numericSize.Location = new Point(46, 46);
            numericSize.Maximum = new decimal(new int[] { 24, 0, 0, 0 });
            numericSize.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            numericSize.Name = "numericSize";
            numericSize.Size = new Size(37, 20);
            numericSize.TabIndex = 4;
            toolTip.SetToolTip(numericSize, "Select \r\nfont size");
            numericSize.Value = new decimal(new int[] { 8, 0, 0, 0 });
            numericSize.ValueChanged += Sample_Update;
            //
            // buttonOK
            //
            buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            buttonOK.DialogResult = DialogResult.None;
            buttonOK.Location = new Point(284, 13);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(51, 23);
            buttonOK.TabIndex = 10;
            buttonOK.Text = "Okay";
            toolTip.SetToolTip(buttonOK, "Accept and \r\nclose form");
            buttonOK.UseVisualStyleBackColor = true;
            buttonOK.Click += Form_Okay;
            //
            // makeBold
            //
            makeBold.AutoSize = true;
            makeBold.Location = new Point(209, 48);
            makeBold.Name = "makeBold";
            makeBold.Size = new Size(47, 17);
            makeBold.TabIndex = 7;
            makeBold.Text = "&Bold";
            toolTip.SetToolTip(makeBold, "If checked, \r\nmake text bold");
            makeBold.UseVisualStyleBackColor = true;
            makeBold.CheckedChanged += Sample_Update;
            //
            // chosenColor
            //
            chosenColor.DisplayMember = "Black";
            chosenColor.FormattingEnabled = true;
            chosenColor.Items.AddRange(new object[] {
            "Black",
            "Brown",
            "Gray",
            "Magenta",
            "Orange",
            "Red",
            "White"});
            chosenColor.Location = new Point(126, 45);
            chosenColor.Name = "chosenColor";
            chosenColor.Size = new Size(77, 21);
            chosenColor.TabIndex = 6;
            toolTip.SetToolTip(chosenColor, "Choose \r\ntext color");
            chosenColor.ValueMember = "Black";
            chosenColor.SelectedIndexChanged += Sample_Update;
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
            // labelText
            //
            labelText.AutoSize = true;
            labelText.Location = new Point(12, 18);
            labelText.Name = "labelText";
            labelText.Size = new Size(28, 13);
            labelText.TabIndex = 1;
            labelText.Text = "&Text";
            //
            // textBox
            //
            textBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            textBox.Location = new Point(46, 15);
            textBox.Name = "textBox";
            textBox.Size = new Size(232, 20);
            textBox.TabIndex = 2;
            textBox.TextChanged += Sample_Update;
            //
            // labelSize
            //
            labelSize.AutoSize = true;
            labelSize.Location = new Point(13, 49);
            labelSize.Name = "labelSize";
            labelSize.Size = new Size(27, 13);
            labelSize.TabIndex = 3;
            labelSize.Text = "&Size";
            //
            // label
            //
            label.AutoSize = true;
            label.Location = new Point(12, 74);
            label.Name = "label";
            label.Size = new Size(42, 13);
            label.TabIndex = 8;
            label.Text = "&Sample";
            //
            // labelSample
            //
            labelSample.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            labelSample.BorderStyle = BorderStyle.Fixed3D;
            labelSample.Location = new Point(12, 89);
            labelSample.Name = "labelSample";
            labelSample.Size = new Size(323, 57);
            labelSample.TabIndex = 9;
            labelSample.Text = "sample";
            labelSample.TextAlign = ContentAlignment.MiddleCenter;
            //
            // labelColor
            //
            labelColor.AutoSize = true;
            labelColor.Location = new Point(89, 49);
            labelColor.Name = "labelColor";
            labelColor.Size = new Size(31, 13);
            labelColor.TabIndex = 5;
            labelColor.Text = "&Color";
            //
            // FormMcgEditFeaturePointText
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(347, 151);
            Controls.Add(chosenColor);
            Controls.Add(labelColor);
            Controls.Add(makeBold);
            Controls.Add(labelSample);
            Controls.Add(label);
            Controls.Add(buttonOK);
            Controls.Add(numericSize);
            Controls.Add(labelSize);
            Controls.Add(textBox);
            Controls.Add(labelText);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MaximumSize = new Size(1024, 190);
            MinimizeBox = false;
            MinimumSize = new Size(355, 190);
            Name = "FormMcgEditFeaturePointText";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = " MCG Feature Point Text";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)numericSize).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// For storing form size and location between uses.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// The location of the upper left corner of the form.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                // The indexer key must equal the property name for the settings store; the default
                // "-1, -1" is passed to GetValidFormLocation on first use.
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            /// <summary>
            /// The width and height of the form.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("288, 156")]
            public Size FormSize
            {
                // Same key rule as FormLocation; the default is 288 by 156.
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        #endregion Windows Stuff
    }
}
