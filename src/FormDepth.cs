/*
 * A small fixed-size dialog for entering a depth as text. Each edit is checked live: the box turns
 * pink unless the text parses as a number between minValue and 9999.9 with at most one decimal
 * digit. Callers either call SetValue or write textBoxValue directly, then read textBoxValue.Text
 * after ShowDialog returns OK. The Okay button closes with OK whatever the tint, so callers must
 * parse the text again. Closing returns activation to the owner form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormDepth : Form
    {
        #region Variables

        private IContainer components;
        private ToolTip toolTip;
        private Button buttonCancel;
        private Button buttonOkay;
        private Label labelValue;
        public TextBox textBoxValue;
        private Label labelRange;
        /// <summary>
        /// Lower bound for valid input; this default matches the initial range label text, and
        /// SetValue replaces both.
        /// </summary>
        private double minValue = -10.0;

        #endregion Variables

        #region Constructors

        public FormDepth()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// minValue is assigned before the text, because assigning Text raises TextChanged and the
        /// check must run against the new bound; the range label always shows one decimal, e.g. -5
        /// becomes "-5.0 to 9999.9".
        /// </summary>
        public void SetValue(double minValue, string value)
        {
            this.minValue = minValue;
            labelRange.Text = $"{minValue:F1} to 9999.9";
            textBoxValue.Text = value;
        }

        #region Events

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            string text = textBoxValue.Text.Trim();
            // Blank or whitespace-only input counts as invalid, not as zero.
            if (string.IsNullOrWhiteSpace(text))
            {
                textBoxValue.BackColor = Color.LightPink;
                return;
            }
            double value;
            try
            {
                // Invariant culture makes '.' the decimal separator regardless of the user's
                // locale, matching how callers format and parse the value.
                value = double.Parse(text, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                textBoxValue.BackColor = Color.LightPink;
                return;
            }

            if (value < minValue)
            {
                textBoxValue.BackColor = Color.LightPink;
                return;
            }

            if (value > 9999.9)
            {
                textBoxValue.BackColor = Color.LightPink;
                return;
            }
            // The parsed value is reformatted instead of the raw text being used, so trailing
            // zeros drop out: "12.50" becomes "12.5" (one digit, valid), "12" has no '.' (valid),
            // and "12.55" keeps two digits (pink).
            text = value.ToString(CultureInfo.InvariantCulture);
            int i = text.IndexOf('.');
            if (i > -1)
            {
                text = text.Substring(i + 1);
                if (text.Length != 1)
                {
                    textBoxValue.BackColor = Color.LightPink;
                    return;
                }
            }
            // White marks the text as acceptable; every rejecting branch above returns before
            // reaching here.
            textBoxValue.BackColor = Color.White;
        }

        #endregion Events

        #region Form Events

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Help is closed before activation passes back to the owner; when there is no owner, the
        /// method only writes a console message.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            if (Owner != null)
            {
                Owner.Activate();
                return;
            }
            Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            labelValue = new Label();
            textBoxValue = new TextBox();
            buttonOkay = new Button();
            buttonCancel = new Button();
            labelRange = new Label();
            SuspendLayout();
            // 
            // labelValue
            // 
            labelValue.AutoSize = true;
            labelValue.Location = new Point(12, 17);
            labelValue.Name = "labelValue";
            labelValue.Size = new Size(34, 13);
            labelValue.TabIndex = 0;
            labelValue.Text = "Value";
            // 
            // textBoxValue
            // 
            textBoxValue.Location = new Point(52, 14);
            textBoxValue.Name = "textBoxValue";
            textBoxValue.Size = new Size(49, 20);
            textBoxValue.TabIndex = 1;
            textBoxValue.TextChanged += TextBox_TextChanged;
            // 
            // buttonOkay
            // 
            buttonOkay.DialogResult = DialogResult.OK;
            buttonOkay.Location = new Point(108, 12);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 2;
            buttonOkay.Text = "Okay";
            buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(108, 41);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // labelRange
            // 
            labelRange.AutoSize = true;
            labelRange.Location = new Point(12, 46);
            labelRange.Name = "labelRange";
            labelRange.Size = new Size(79, 13);
            labelRange.TabIndex = 4;
            labelRange.Text = "-10.0 to 9999.9";
            // 
            // FormDepth
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = buttonCancel;
            ClientSize = new Size(195, 76);
            Controls.Add(labelRange);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOkay);
            Controls.Add(textBoxValue);
            Controls.Add(labelValue);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDepth";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = " Depth (meters)";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Stuff
    }
}
