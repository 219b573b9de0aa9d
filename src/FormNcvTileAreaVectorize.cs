using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows the tile bitmap an NCV area is vectorized from while the NCV tiles are made (NCV tile
    /// cache, Tools, Show bitmap). ClassNcvTile draws the traced areas and fill lines into tileImage.
    /// </summary>
    public class FormNcvTileAreaVectorize : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        public PictureBox tileImage;

        public FormNcvTileAreaVectorize()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A viewer closed on its own is forgotten by the tile cache form, which unchecks Show
        /// bitmap.
        /// </summary>
        private void Form_Closed(object sender, FormClosedEventArgs e)
        {
            if (ClassForms.formNcvTileCache != null && ClassForms.formNcvTileCache.formTileBitmap == this)
            {
                ClassForms.formNcvTileCache.FormNcvTileAreaVectorizeClose();
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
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
            tileImage = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)tileImage).BeginInit();
            SuspendLayout();
            //
            // tileImage
            //
            tileImage.BackColor = Color.White;
            tileImage.Dock = DockStyle.Fill;
            tileImage.Name = "tileImage";
            tileImage.SizeMode = PictureBoxSizeMode.Zoom;
            tileImage.TabIndex = 0;
            tileImage.TabStop = false;
            toolTip.SetToolTip(tileImage, "The tile bitmap of the area being vectorized.");
            //
            // FormNcvTileAreaVectorize
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(512, 512);
            Controls.Add(tileImage);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FormNcvTileAreaVectorize";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "NCV Area Vectorize";
            FormClosed += Form_Closed;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)tileImage).EndInit();
            ResumeLayout(false);
        }
    }
}
