/*
 * Presents the acceptance dialog and reports the choice through DialogResult. Agreeing clears both
 * the warning flag and the watermark flag in ClassRegistry, then returns OK. Decline, Escape or
 * closing the window returns Cancel and leaves both flags as they were. F1 opens help, and closing
 * also closes that help.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The "not for navigation" warning the user must accept before the program loads (and again
    /// from Help > Warning). Agreeing returns OK and records the acceptance, so the warning is not
    /// shown at the next start; declining or closing the window returns Cancel, and the caller
    /// then exits and asks for the warning again.
    /// </summary>
    public class FormNotForNavigationWarning : Form
    {
        public FormNotForNavigationWarning()
        {
            InitializeComponent();
        }

        private void Button_Agree(object sender, EventArgs e)
        {
            // Accepting switches off the watermark as well as the warning. Both are recorded
            // before the result is set.
            ClassRegistry.ShowWarning(false);
            ClassRegistry.ShowWatermark(false);

            // The result is set before Close, so the caller reads OK when the dialog returns.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Button_Decline(object sender, EventArgs e)
        {
            // Setting Cancel explicitly matches what Escape and the window's close box produce.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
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
            labelWarning = new Label();
            buttonAgree = new Button();
            buttonDecline = new Button();
            SuspendLayout();
            //
            // labelWarning
            //
            labelWarning.Location = new Point(10, 10);
            labelWarning.Name = "labelWarning";
            labelWarning.Size = new Size(420, 150);
            labelWarning.TabIndex = 0;
            labelWarning.Text =
                "WARNING: NOT FOR NAVIGATION\r\n\r\n" +
                "The MarinePlotter is a planning and information aid. It is not a certified navigation system. " +
                "The charts, positions, depths, alarms and other data it shows may be incomplete, out of date or wrong.\r\n\r\n" +
                "Do not rely on it for navigation. Always use the official nautical charts and publications, " +
                "and keep a proper lookout.\r\n\r\n" +
                "Select \"I agree\" to accept this and use the program, or \"Decline\" to exit.";
            //
            // buttonAgree
            //
            buttonAgree.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonAgree.Location = new Point(274, 168);
            buttonAgree.Name = "buttonAgree";
            buttonAgree.Size = new Size(75, 23);
            buttonAgree.TabIndex = 1;
            buttonAgree.Text = "I agree";
            toolTip.SetToolTip(buttonAgree, "Accept the warning and use the program");
            buttonAgree.UseVisualStyleBackColor = true;
            buttonAgree.Click += Button_Agree;
            //
            // buttonDecline
            //
            buttonDecline.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonDecline.DialogResult = DialogResult.Cancel;
            buttonDecline.Location = new Point(355, 168);
            buttonDecline.Name = "buttonDecline";
            buttonDecline.Size = new Size(75, 23);
            buttonDecline.TabIndex = 2;
            buttonDecline.Text = "Decline";
            toolTip.SetToolTip(buttonDecline, "Do not accept the warning; the program exits");
            buttonDecline.UseVisualStyleBackColor = true;
            buttonDecline.Click += Button_Decline;
            //
            // FormNotForNavigationWarning
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonDecline;
            ClientSize = new Size(440, 200);
            Controls.Add(buttonDecline);
            Controls.Add(buttonAgree);
            Controls.Add(labelWarning);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNotForNavigationWarning";
            ShowIcon = false;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "MarinePlotter: Not for navigation";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelWarning;
        private Button buttonAgree;
        private Button buttonDecline;
    }
}
