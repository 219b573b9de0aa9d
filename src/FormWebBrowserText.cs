using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows a text the web browser hands it, such as the HTML of the page, in a read-only box
    /// that can be selected and copied.
    /// </summary>
    public class FormWebBrowserText : Form
    {
        public FormWebBrowserText()
        {
            InitializeComponent();
        }

        private void Button_Close(object sender, EventArgs e)
        {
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
            textBox = new TextBox();
            buttonClose = new Button();
            SuspendLayout();
            //
            // textBox
            //
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.BackColor = SystemColors.Window;
            textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            textBox.Location = new Point(5, 5);
            textBox.MaxLength = 0;
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Size = new Size(630, 411);
            textBox.TabIndex = 0;
            textBox.WordWrap = false;
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(560, 422);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Button_Close;
            //
            // FormWebBrowserText
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(640, 450);
            Controls.Add(buttonClose);
            Controls.Add(textBox);
            MinimumSize = new Size(300, 200);
            Name = "FormWebBrowserText";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Web page text";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        public TextBox textBox;
        private Button buttonClose;
    }
}
