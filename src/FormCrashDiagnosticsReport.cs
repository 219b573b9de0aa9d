/*
 * Collects the user's answer to a crash report. The caller puts the text in with SetReport, shows
 * the dialog and reads Permission after it closes. Each button goes through Answer, which records
 * the choice and ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows a pending crash report and asks whether it may be sent. Each answer closes the
    /// dialog with OK and leaves the answer in Permission; closing the window answers nothing.
    /// </summary>
    public class FormCrashDiagnosticsReport : Form
    {
        public enum REPORT_PERMISSION
        {
            DontSend,
            Send,
            AlwaysSend
        }

        /// <summary>
        /// Starts as DontSend, so a dialog closed without a button still reads DontSend. Only the
        /// DialogResult tells that case apart from a real Don't send.
        /// </summary>
        public REPORT_PERMISSION Permission { get; private set; } = REPORT_PERMISSION.DontSend;

        public FormCrashDiagnosticsReport()
        {
            InitializeComponent();
        }

        public void SetReport(string reportText)
        {
            textBoxReport.Text = reportText;
        }

        /// <summary>
        /// Permission is set before Close, so it is already in place when ShowDialog returns to the
        /// caller.
        /// </summary>
        private void Answer(REPORT_PERMISSION permission)
        {
            Permission = permission;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Button_Send(object sender, EventArgs e)
        {
            Answer(REPORT_PERMISSION.Send);
        }

        private void Button_AlwaysSend(object sender, EventArgs e)
        {
            Answer(REPORT_PERMISSION.AlwaysSend);
        }

        private void Button_DontSend(object sender, EventArgs e)
        {
            Answer(REPORT_PERMISSION.DontSend);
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
            labelQuestion = new Label();
            textBoxReport = new TextBox();
            buttonSend = new Button();
            buttonAlwaysSend = new Button();
            buttonDontSend = new Button();
            SuspendLayout();
            //
            // labelQuestion
            //
            labelQuestion.Location = new Point(5, 5);
            labelQuestion.Name = "labelQuestion";
            labelQuestion.Size = new Size(470, 30);
            labelQuestion.TabIndex = 0;
            labelQuestion.Text = "The MarinePlotter stopped unexpectedly last time. May this diagnostics report be sent to help fix the problem?";
            //
            // textBoxReport
            //
            textBoxReport.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBoxReport.Location = new Point(5, 38);
            textBoxReport.Multiline = true;
            textBoxReport.Name = "textBoxReport";
            textBoxReport.ReadOnly = true;
            textBoxReport.ScrollBars = ScrollBars.Both;
            textBoxReport.Size = new Size(470, 190);
            textBoxReport.TabIndex = 1;
            textBoxReport.WordWrap = false;
            //
            // buttonSend
            //
            buttonSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonSend.Location = new Point(220, 234);
            buttonSend.Name = "buttonSend";
            buttonSend.Size = new Size(80, 23);
            buttonSend.TabIndex = 2;
            buttonSend.Text = "Send";
            buttonSend.UseVisualStyleBackColor = true;
            buttonSend.Click += Button_Send;
            //
            // buttonAlwaysSend
            //
            buttonAlwaysSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAlwaysSend.Location = new Point(305, 234);
            buttonAlwaysSend.Name = "buttonAlwaysSend";
            buttonAlwaysSend.Size = new Size(85, 23);
            buttonAlwaysSend.TabIndex = 3;
            buttonAlwaysSend.Text = "Always send";
            buttonAlwaysSend.UseVisualStyleBackColor = true;
            buttonAlwaysSend.Click += Button_AlwaysSend;
            //
            // buttonDontSend
            //
            buttonDontSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonDontSend.Location = new Point(395, 234);
            buttonDontSend.Name = "buttonDontSend";
            buttonDontSend.Size = new Size(80, 23);
            buttonDontSend.TabIndex = 4;
            buttonDontSend.Text = "Don't send";
            buttonDontSend.UseVisualStyleBackColor = true;
            buttonDontSend.Click += Button_DontSend;
            //
            // FormCrashDiagnosticsReport
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 262);
            Controls.Add(buttonDontSend);
            Controls.Add(buttonAlwaysSend);
            Controls.Add(buttonSend);
            Controls.Add(textBoxReport);
            Controls.Add(labelQuestion);
            MinimizeBox = false;
            Name = "FormCrashDiagnosticsReport";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "MarinePlotter crash diagnostics report";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Label labelQuestion;
        private TextBox textBoxReport;
        private Button buttonSend;
        private Button buttonAlwaysSend;
        private Button buttonDontSend;
    }
}
