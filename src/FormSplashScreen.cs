/*
 * Splash window shown during start-up: a fixed-size, always-on-top box centred on the screen, with
 * no control box or taskbar button, showing the program title, the product version and a wait
 * message. It has no input of its own; the caller can only retitle it through SetTitle.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shown by the main form's constructor while the program starts. It stays on top, so the
    /// main form hides it before its own modal dialogs, and closes it once its window is shown.
    /// </summary>
    public class FormSplashScreen : Form
    {
        public FormSplashScreen()
        {
            InitializeComponent();

            // The version comes from the assembly's product version, so it follows the build
            // rather than a fixed text.
            labelVersion.Text = "Version " + Application.ProductVersion;
        }

        /// <summary>
        /// A process started as the COPY names itself so, as the COPY's main window does.
        /// </summary>
        public void SetTitle(bool copy)
        {
            labelTitle.Text = copy ? "MarinePlotter COPY" : "MarinePlotter";
            Text = labelTitle.Text;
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
            labelTitle = new Label();
            labelVersion = new Label();
            labelStarting = new Label();
            SuspendLayout();
            //
            // labelTitle
            //
            labelTitle.Font = new Font("Microsoft Sans Serif", 20F, FontStyle.Bold);
            labelTitle.ForeColor = Color.Navy;
            labelTitle.Location = new Point(10, 20);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new Size(340, 40);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "MarinePlotter";
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            //
            // labelVersion
            //
            labelVersion.Location = new Point(10, 65);
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size(340, 20);
            labelVersion.TabIndex = 1;
            labelVersion.TextAlign = ContentAlignment.MiddleCenter;
            //
            // labelStarting
            //
            labelStarting.Location = new Point(10, 110);
            labelStarting.Name = "labelStarting";
            labelStarting.Size = new Size(340, 20);
            labelStarting.TabIndex = 2;
            labelStarting.Text = "Starting . . . please wait";
            labelStarting.TextAlign = ContentAlignment.MiddleCenter;
            //
            // FormSplashScreen
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(360, 150);
            ControlBox = false;
            Controls.Add(labelStarting);
            Controls.Add(labelVersion);
            Controls.Add(labelTitle);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSplashScreen";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "MarinePlotter";
            TopMost = true;
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Label labelTitle;
        private Label labelVersion;
        private Label labelStarting;
    }
}
