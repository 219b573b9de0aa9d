/*
 * Asks for a whole-number minimum scale and shows the current scale beside it as read-only text.
 * The text box is coloured as it changes, pink for anything that does not parse as a uint. Both
 * buttons close the dialog through their DialogResult settings, and no check runs on closing, so
 * the caller must handle text that does not parse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Minimum display scale entry for MCG soundings. The caller fills labelChartScale with the
    /// current display scale and textBoxValue with the present value, and reads textBoxValue back
    /// unless the dialog ends with No (the Cancel button). Blank means no minimum scale.
    /// </summary>
    public class FormDepthMinScale : Form
    {
        #region Variables

        private IContainer components;
        private ToolTip toolTip;
        private Button buttonCancel;
        private Button buttonOkay;
        private Label labelValue;
        private Label labelScale;
        public Label labelChartScale;
        public TextBox textBoxValue;

        #endregion Variables

        #region Constructors

        public FormDepthMinScale()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Marks text that is not a whole number of 0 or more; OK is not blocked.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            // Trim lets " 25000 " pass and blank counts as valid. A minus sign, a decimal point or
            // a number above uint.MaxValue turns the box pink.
            string text = textBoxValue.Text.Trim();
            uint value;
            textBoxValue.BackColor = (text.Length == 0 || uint.TryParse(text, out value)) ? Color.White : Color.LightPink;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            // Owner is set only when the caller provides one, for example through
            // ShowDialog(owner). Without it, a message is written to the console instead.
            if (Owner != null)
            {
                Owner.Activate();
                return;
            }
            Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
        }

        #endregion Events

        #region Windows Stuff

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
            toolTip = new ToolTip(components);
            labelScale = new Label();
            labelChartScale = new Label();
            labelValue = new Label();
            textBoxValue = new TextBox();
            buttonOkay = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // labelScale
            // 
            labelScale.AutoSize = true;
            labelScale.Location = new Point(12, 17);
            labelScale.Name = "labelScale";
            labelScale.Size = new Size(70, 13);
            labelScale.TabIndex = 0;
            labelScale.Text = "Display scale";
            // 
            // labelChartScale
            // 
            labelChartScale.BorderStyle = BorderStyle.Fixed3D;
            labelChartScale.Location = new Point(100, 14);
            labelChartScale.Name = "labelChartScale";
            labelChartScale.Size = new Size(80, 20);
            labelChartScale.TabIndex = 1;
            labelChartScale.TextAlign = ContentAlignment.MiddleLeft;
            toolTip.SetToolTip(labelChartScale, "Current plot display scale");
            // 
            // labelValue
            // 
            labelValue.AutoSize = true;
            labelValue.Location = new Point(12, 46);
            labelValue.Name = "labelValue";
            labelValue.Size = new Size(82, 13);
            labelValue.TabIndex = 2;
            labelValue.Text = "Minimum scale";
            // 
            // textBoxValue
            // 
            textBoxValue.Location = new Point(100, 43);
            textBoxValue.Name = "textBoxValue";
            textBoxValue.Size = new Size(80, 20);
            textBoxValue.TabIndex = 3;
            toolTip.SetToolTip(textBoxValue, "Soundings show only while the display \r\nscale is below this value; blank or 0 always.");
            textBoxValue.TextChanged += TextBox_TextChanged;
            // 
            // buttonOkay
            // 
            buttonOkay.DialogResult = DialogResult.OK;
            buttonOkay.Location = new Point(192, 12);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 4;
            buttonOkay.Text = "Okay";
            buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.No;
            buttonCancel.Location = new Point(192, 41);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormDepthMinScale
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(279, 76);
            Controls.Add(labelScale);
            Controls.Add(labelChartScale);
            Controls.Add(labelValue);
            Controls.Add(textBoxValue);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDepthMinScale";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Soundings minimum scale";
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Stuff
    }
}
