/*
 * Shows a single symbol in a small resizable tool window. Draw stores the symbol and invalidates
 * the picture box; PictureBox_Paint then clears to the CHWHT colour and asks the stored symbol to
 * draw itself centred in the box's client size, so every repaint, including after a resize, works
 * from that stored reference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Preview window of the symbol selected in the symbol library. The symbol is drawn centred
    /// and scaled to the window with its pivot point. Closing only hides it.
    /// </summary>
    public class FormSymbol : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private PictureBox pictureBox;
        private Label labelName;

        /// <summary>
        /// The symbol shown, kept so the preview can be redrawn when the window is resized.
        /// </summary>
        private ClassSymbol symbol;

        public FormSymbol()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Empties the preview.
        /// </summary>
        public void Clear()
        {
            symbol = null;
            labelName.Text = "";
            pictureBox.Invalidate();
        }

        /// <summary>
        /// Passing null has the same effect as Clear: no name and an empty preview; otherwise the
        /// name line reads acronym then type, separated by a space.
        /// </summary>
        public void Draw(ClassSymbol cs)
        {
            symbol = cs;
            labelName.Text = cs == null ? "" : string.Format("{0} {1}", cs.acronym, cs.type);
            pictureBox.Invalidate();
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(ClassColors.Colors.GetColor("CHWHT"));
            if (symbol == null) return;
            // Drawing errors are logged rather than thrown, so a faulty symbol leaves a blank
            // preview instead of breaking the paint.
            try
            {
                symbol.DrawCentered(e.Graphics, pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error3702", "FormSymbol", $".PictureBox_Paint {symbol.acronym} {symbol.type} ... {ex.Message}");
            }
        }

        private void PictureBox_Resize(object sender, EventArgs e)
        {
            // Repaints the whole preview because the drawing is scaled to the box size.
            pictureBox.Invalidate();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Help for this window is closed in every case; only a user close is turned into a
            // hide, so other close reasons, such as the application exiting, still close it.
            ClassHelp.Close(this, "");
            // The library window owns this preview and shows it again with itself.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            pictureBox = new PictureBox();
            labelName = new Label();
            ((ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            // 
            // labelName
            // 
            labelName.Dock = DockStyle.Top;
            labelName.Name = "labelName";
            labelName.Size = new Size(196, 16);
            labelName.TabIndex = 0;
            labelName.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // pictureBox
            // 
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.Name = "pictureBox";
            pictureBox.TabIndex = 1;
            pictureBox.TabStop = false;
            toolTip.SetToolTip(pictureBox, "Symbol preview; the circle marks the pivot point");
            pictureBox.Paint += PictureBox_Paint;
            pictureBox.Resize += PictureBox_Resize;
            // 
            // FormSymbol
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(196, 196);
            Controls.Add(pictureBox);
            Controls.Add(labelName);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(100, 100);
            Name = "FormSymbol";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Symbol";
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }
    }
}
