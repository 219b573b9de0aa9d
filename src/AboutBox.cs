using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Help > About: the product, version, company, copyright and description recorded in the
    /// program's assembly.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            InitializeComponent();

            Assembly assembly = Assembly.GetExecutingAssembly();
            Text = "About " + Application.ProductName;
            labelProductName.Text = Application.ProductName;
            labelVersion.Text = "Version " + Application.ProductVersion;
            labelCompanyName.Text = Application.CompanyName;
            // An assembly without the attribute makes GetCustomAttribute give null, so ?. yields
            // null and ?? puts an empty string in the label rather than null text.
            labelCopyright.Text = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute)) as AssemblyCopyrightAttribute)?.Copyright ?? "";
            textBoxDescription.Text = (Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute)) as AssemblyDescriptionAttribute)?.Description ?? "";
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container together with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            labelProductName = new Label();
            labelVersion = new Label();
            labelCompanyName = new Label();
            labelCopyright = new Label();
            textBoxDescription = new TextBox();
            okButton = new Button();
            SuspendLayout();
            //
            // labelProductName
            //
            labelProductName.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            labelProductName.Location = new Point(10, 10);
            labelProductName.Name = "labelProductName";
            labelProductName.Size = new Size(340, 22);
            labelProductName.TabIndex = 0;
            //
            // labelVersion
            //
            labelVersion.Location = new Point(10, 36);
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size(340, 18);
            labelVersion.TabIndex = 1;
            //
            // labelCompanyName
            //
            labelCompanyName.Location = new Point(10, 56);
            labelCompanyName.Name = "labelCompanyName";
            labelCompanyName.Size = new Size(340, 18);
            labelCompanyName.TabIndex = 2;
            //
            // labelCopyright
            //
            labelCopyright.Location = new Point(10, 76);
            labelCopyright.Name = "labelCopyright";
            labelCopyright.Size = new Size(340, 18);
            labelCopyright.TabIndex = 3;
            //
            // textBoxDescription
            //
            textBoxDescription.Location = new Point(10, 100);
            textBoxDescription.Multiline = true;
            textBoxDescription.Name = "textBoxDescription";
            textBoxDescription.ReadOnly = true;
            textBoxDescription.ScrollBars = ScrollBars.Vertical;
            textBoxDescription.Size = new Size(340, 80);
            textBoxDescription.TabIndex = 4;
            textBoxDescription.TabStop = false;
            //
            // okButton
            //
            okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.Cancel;
            okButton.Location = new Point(275, 188);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 23);
            okButton.TabIndex = 5;
            okButton.Text = "&OK";
            okButton.UseVisualStyleBackColor = true;
            //
            // AboutBox
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new Size(360, 220);
            Controls.Add(okButton);
            Controls.Add(textBoxDescription);
            Controls.Add(labelCopyright);
            Controls.Add(labelCompanyName);
            Controls.Add(labelVersion);
            Controls.Add(labelProductName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            Padding = new Padding(9);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About";
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private Label labelProductName;
        private Label labelVersion;
        private Label labelCompanyName;
        private Label labelCopyright;
        private TextBox textBoxDescription;
        private Button okButton;
    }
}
