/*
 * A modal dialog that collects a zoom level, tile column and tile row as text. The OK button
 * closes it with DialogResult.OK without any checking, so the caller must then call GetLocation,
 * which parses and range-checks the three fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Asks for a tile location as zoom level, tile column (X) and tile row (Y), the three
    /// numbers of a z/x/y tile address.
    /// </summary>
    public class FormTileLocationZXY : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelZoom;
        private Label labelX;
        private Label labelY;
        private TextBox textBoxZoom;
        private TextBox textBoxX;
        private TextBox textBoxY;

        public FormTileLocationZXY()
        {
            InitializeComponent();
        }

        /// <summary>
        /// False when a number is missing or out of range: the zoom must be 0 to 21, and X and Y
        /// 0 to 2^zoom - 1.
        /// </summary>
        public bool GetLocation(out int zoom, out int x, out int y)
        {
            // Out parameters must be assigned before an early return; zoom is assigned by
            // TryParse.
            x = 0;
            y = 0;
            // The upper bound is ClassTiles.LevelCount, not a number written here. Surrounding
            // spaces are trimmed before parsing.
            if (!int.TryParse(textBoxZoom.Text.Trim(), out zoom) || (zoom < 0) || (zoom >= ClassTiles.LevelCount))
            {
                return false;
            }
            // Each zoom level has 2^zoom tiles per side. For example, zoom 3 gives 8, so X and Y
            // must be 0 to 7.
            int tiles = 1 << zoom;
            if (!int.TryParse(textBoxX.Text.Trim(), out x) || (x < 0) || (x >= tiles))
            {
                return false;
            }
            if (!int.TryParse(textBoxY.Text.Trim(), out y) || (y < 0) || (y >= tiles))
            {
                return false;
            }
            return true;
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
            buttonOK = new Button();
            buttonCancel = new Button();
            labelZoom = new Label();
            labelX = new Label();
            labelY = new Label();
            textBoxZoom = new TextBox();
            textBoxX = new TextBox();
            textBoxY = new TextBox();
            SuspendLayout();
            //
            // labelZoom
            //
            labelZoom.AutoSize = true;
            labelZoom.Location = new Point(5, 10);
            labelZoom.Name = "labelZoom";
            labelZoom.Size = new Size(34, 13);
            labelZoom.TabIndex = 0;
            labelZoom.Text = "&Zoom";
            //
            // textBoxZoom
            //
            textBoxZoom.Location = new Point(60, 7);
            textBoxZoom.Name = "textBoxZoom";
            textBoxZoom.Size = new Size(100, 20);
            textBoxZoom.TabIndex = 1;
            toolTip.SetToolTip(textBoxZoom, "Zoom level, 0 to 21");
            //
            // labelX
            //
            labelX.AutoSize = true;
            labelX.Location = new Point(5, 36);
            labelX.Name = "labelX";
            labelX.Size = new Size(14, 13);
            labelX.TabIndex = 2;
            labelX.Text = "&X";
            //
            // textBoxX
            //
            textBoxX.Location = new Point(60, 33);
            textBoxX.Name = "textBoxX";
            textBoxX.Size = new Size(100, 20);
            textBoxX.TabIndex = 3;
            toolTip.SetToolTip(textBoxX, "Tile column, 0 to 2^zoom - 1");
            //
            // labelY
            //
            labelY.AutoSize = true;
            labelY.Location = new Point(5, 62);
            labelY.Name = "labelY";
            labelY.Size = new Size(14, 13);
            labelY.TabIndex = 4;
            labelY.Text = "&Y";
            //
            // textBoxY
            //
            textBoxY.Location = new Point(60, 59);
            textBoxY.Name = "textBoxY";
            textBoxY.Size = new Size(100, 20);
            textBoxY.TabIndex = 5;
            toolTip.SetToolTip(textBoxY, "Tile row, 0 to 2^zoom - 1, counted from the north");
            //
            // buttonOK
            //
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(172, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 6;
            buttonOK.Text = "Okay";
            buttonOK.UseVisualStyleBackColor = true;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(172, 34);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 7;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // FormTileLocationZXY
            //
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(252, 88);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(textBoxY);
            Controls.Add(labelY);
            Controls.Add(textBoxX);
            Controls.Add(labelX);
            Controls.Add(textBoxZoom);
            Controls.Add(labelZoom);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormTileLocationZXY";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Go to a Tile Location";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
