/*
 * Lets the user pick the chart type whose drawing sequence to change, then shows the sequence list
 * for that type. Each option is enabled only when at least one chart of that type is open. The
 * first enabled option is preselected, and Okay stays disabled when none is open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Asks which chart type's drawing sequence to change and opens the sequence list for it.
    /// Types with no open chart cannot be chosen.
    /// </summary>
    public class FormChartDisplaySequenceType : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private RadioButton radioENC;
        private RadioButton radioMCG;
        private RadioButton radioRNC;
        private RadioButton radioIMG;
        private Button buttonOkay;
        private Button buttonCancel;

        /// <summary>
        /// Created once with this dialog and released in Dispose.
        /// </summary>
        private readonly FormChartDisplaySequence formSequence = new FormChartDisplaySequence();

        public FormChartDisplaySequenceType()
        {
            InitializeComponent();
            foreach (RadioButton radio in new RadioButton[] { radioENC, radioMCG, radioRNC, radioIMG })
            {
                // Each radio button's text is the chart type name passed in, so the text must stay
                // one of ENC, MCG, RNC or IMG.
                int count = formSequence.GetOpenCount(radio.Text);
                radio.Enabled = count > 0;
                toolTip.SetToolTip(radio, string.Format("{0} open {1} charts", count, radio.Text));
                // The Okay button's own state marks whether an option has already been checked, so
                // only the first enabled type is selected.
                if (radio.Enabled && !buttonOkay.Enabled)
                {
                    radio.Checked = true;
                    buttonOkay.Enabled = true;
                }
            }
        }

        private void Button_Okay(object sender, EventArgs e)
        {
            // IMG is the fallback when none of the other three is checked.
            string type = radioENC.Checked ? "ENC" : radioMCG.Checked ? "MCG" : radioRNC.Checked ? "RNC" : "IMG";
            formSequence.ListCharts(type);
            // The sequence list is modal. This dialog closes with OK only after the list is
            // closed.
            formSequence.ShowDialog(this);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                formSequence.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            radioENC = new RadioButton();
            radioMCG = new RadioButton();
            radioRNC = new RadioButton();
            radioIMG = new RadioButton();
            buttonOkay = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // radio buttons; the text is the chart type
            // 
            RadioButton[] radios = { radioENC, radioMCG, radioRNC, radioIMG };
            for (int i = 0; i < radios.Length; i++)
            {
                radios[i].AutoSize = true;
                radios[i].Location = new Point(10, 10 + 22 * i);
                radios[i].Text = new string[] { "ENC", "MCG", "RNC", "IMG" }[i];
                radios[i].Name = "radio" + radios[i].Text;
                radios[i].TabIndex = i;
            }
            // 
            // buttonOkay
            // 
            buttonOkay.Enabled = false;
            buttonOkay.Location = new Point(80, 8);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 4;
            buttonOkay.Text = "Okay";
            toolTip.SetToolTip(buttonOkay, "Change the sequence of the charts of this type");
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(80, 37);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the dialog");
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormChartDisplaySequenceType
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(164, 100);
            Controls.AddRange(radios);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormChartDisplaySequenceType";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Chart Sequence";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
