/*
 * Gives a single NCI tile a pixel editor that is shown and hidden as needed rather than rebuilt
 * each time. SetTilePath loads the tile file, or starts a blank transparent tile, and takes a
 * background bitmap to show beneath it. PictureBox_Paint draws both scaled by Zoom.
 * PictureBox_Mouse maps mouse positions back to tile pixels and sets or clears them, marking the
 * tile as modified. Button_Save writes the PNG and makes the plot drop and redraw its NCI tiles.
 * Form_Closing offers to save unsaved changes, then hides the form. The pen and background colours
 * are kept in their buttons' BackColor and persist through Settings.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Edits one 256 x 256 NCI tile pixel by pixel, shown twice its size over an optional
    /// background (the plotted chart under the tile). The left button paints with the pen colour,
    /// the right button makes pixels transparent; Save writes the tile file.
    /// </summary>
    public class FormNciTileEditor : Form
    {
        /// <summary>
        /// The tile is TileSize pixels square and shown Zoom times larger. The picture box is sized
        /// to TileSize * Zoom plus 2 for its border, which gives a 512 by 512 client area.
        /// </summary>
        private const int TileSize = 256;
        private const int Zoom = 2;

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private PictureBox pictureBox;
        private Button buttonPenColor;
        private Button buttonBackGroundColor;
        private Button buttonSave;
        private Button buttonClose;
        private Label labelPath;
        private ColorDialog colorDialog;

        private string tilePath = "";
        private Bitmap tile;
        /// <summary>
        /// Shown under the tile but never saved. The editor owns it: it disposes the previous one
        /// in SetTilePath and the current one in Dispose.
        /// </summary>
        private Bitmap backGround;
        /// <summary>
        /// Set by any pixel edit. Cleared by loading, saving, or answering the closing question.
        /// </summary>
        private bool modified;

        protected Settings formSettings = new Settings();

        public FormNciTileEditor()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// The colour laid under the captured chart when a tile is edited with its background.
        /// </summary>
        public Color GetSelectedBackGroundColor()
        {
            // The button's BackColor is the only place this colour is held.
            return buttonBackGroundColor.BackColor;
        }

        /// <summary>
        /// Edits the tile file at path, or a new transparent tile when there is none. The
        /// background bitmap, or null, is shown under the tile and is not saved.
        /// </summary>
        public void SetTilePath(string path, Bitmap background)
        {
            tilePath = path;
            labelPath.Text = path;
            if (tile != null)
            {
                tile.Dispose();
            }
            // The tile is always a new 32-bit ARGB bitmap, so painted transparency survives. A
            // file that is missing leaves it fully transparent.
            tile = new Bitmap(TileSize, TileSize, PixelFormat.Format32bppArgb);
            if (File.Exists(path))
            {
                // The file is read through a stream copy so it is not kept locked.
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
                using (Image image = Image.FromStream(stream))
                using (Graphics g = Graphics.FromImage(tile))
                {
                    // Whatever its size, the file image is scaled into the full 256 by 256 tile.
                    g.DrawImage(image, new Rectangle(0, 0, TileSize, TileSize));
                }
            }
            if (backGround != null)
            {
                backGround.Dispose();
            }
            // The caller hands the bitmap over: from here on it is disposed by this form.
            backGround = background;
            modified = false;
            pictureBox.Invalidate();
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Nearest-neighbour sampling with a half-pixel offset shows each tile pixel as a sharp
            // 2 by 2 block, aligned to the grid that PictureBox_Mouse uses.
            e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
            Rectangle rectangle = new Rectangle(0, 0, TileSize * Zoom, TileSize * Zoom);
            if (backGround != null)
            {
                // The tile is drawn after the background, so its transparent pixels let the chart
                // show through.
                e.Graphics.DrawImage(backGround, rectangle);
            }
            if (tile != null)
            {
                e.Graphics.DrawImage(tile, rectangle);
            }
        }

        private void PictureBox_Mouse(object sender, MouseEventArgs e)
        {
            // The handler also serves MouseMove, so dragging with one button held paints a stroke.
            // Moves with no button, or with both buttons, do nothing.
            if (tile == null || (e.Button != MouseButtons.Left && e.Button != MouseButtons.Right))
            {
                return;
            }
            // Screen position is divided by Zoom to get the tile pixel. For example, a press at
            // (101, 51) edits pixel (50, 25).
            int x = e.X / Zoom;
            int y = e.Y / Zoom;
            // The range check drops drags past the edge. For example, e.X = 520 gives x = 260,
            // which is skipped.
            if (x < 0 || x >= TileSize || y < 0 || y >= TileSize)
            {
                return;
            }
            tile.SetPixel(x, y, e.Button == MouseButtons.Left ? buttonPenColor.BackColor : Color.Transparent);
            modified = true;
            // Only the 2 by 2 screen block of the changed pixel is repainted. In the example above
            // that is (100, 50, 2, 2).
            pictureBox.Invalidate(new Rectangle(x * Zoom, y * Zoom, Zoom, Zoom));
        }

        private void Button_PenColor(object sender, EventArgs e)
        {
            colorDialog.Color = buttonPenColor.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                buttonPenColor.BackColor = colorDialog.Color;
            }
        }

        private void Button_BackGroundColor(object sender, EventArgs e)
        {
            colorDialog.Color = buttonBackGroundColor.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                buttonBackGroundColor.BackColor = colorDialog.Color;
            }
        }

        /// <summary>
        /// Writes the tile as PNG, making its level and column folders when missing, and has the
        /// plot draw the NCI tiles again.
        /// </summary>
        private void Button_Save(object sender, EventArgs e)
        {
            if (tile == null || string.IsNullOrWhiteSpace(tilePath))
            {
                return;
            }
            try
            {
                // The folder part is taken up to the last backslash, and that folder is created if
                // it doesn't exist.
                int i = tilePath.LastIndexOf('\\');
                if (i > 0 && !Directory.Exists(tilePath.Substring(0, i)))
                {
                    Directory.CreateDirectory(tilePath.Substring(0, i));
                }
                // The file is written with backslashes replaced by the platform's separator,
                // always in PNG format.
                tile.Save(tilePath.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Png);
                modified = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", tilePath, ex.Message), "Could not save the NCI tile");
                return;
            }
            // After a successful save, the cached NCI tile drawings are dropped and the plot
            // redraws so it shows the new file. A failed save shows the error and stops here.
            ClassTiles.TileDrawDictionaryClearNCI();
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            // The colours live in the buttons' BackColor from here on.
            buttonPenColor.BackColor = formSettings.PenColor;
            buttonBackGroundColor.BackColor = formSettings.BackGroundColor;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.PenColor = buttonPenColor.BackColor;
            formSettings.BackGroundColor = buttonBackGroundColor.BackColor;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing hides the editor, which the plot keeps for the next tile; unsaved pixels may be
        /// saved first.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            if (modified)
            {
                DialogResult answer = MessageBox.Show(this, "Do you want to save the tile changes?", "The NCI tile has changed", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (answer == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (answer == DialogResult.Yes)
                {
                    Button_Save(null, null);
                }
                // The flag is cleared after either Yes or No, so hiding the form never asks twice.
                modified = false;
            }
            SaveFormSettings();
            ClassHelp.Close(this);
            // The close is cancelled and the form hidden, keeping the instance and its bitmaps for
            // the next SetTilePath.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The tile and background bitmaps are owned by this form, so they are disposed
                // along with the designer components.
                if (tile != null)
                {
                    tile.Dispose();
                }
                if (backGround != null)
                {
                    backGround.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            pictureBox = new PictureBox();
            buttonPenColor = new Button();
            buttonBackGroundColor = new Button();
            buttonSave = new Button();
            buttonClose = new Button();
            labelPath = new Label();
            colorDialog = new ColorDialog();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            //
            // pictureBox
            //
            pictureBox.BorderStyle = BorderStyle.FixedSingle;
            pictureBox.Cursor = Cursors.Cross;
            pictureBox.Location = new Point(8, 8);
            pictureBox.Name = "pictureBox";
            pictureBox.Size = new Size(TileSize * Zoom + 2, TileSize * Zoom + 2);
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            pictureBox.Paint += PictureBox_Paint;
            pictureBox.MouseDown += PictureBox_Mouse;
            pictureBox.MouseMove += PictureBox_Mouse;
            toolTip.SetToolTip(pictureBox, "Left button: paint with the pen colour.\r\nRight button: make transparent.");
            //
            // labelPath
            //
            labelPath.AutoEllipsis = true;
            labelPath.Location = new Point(8, 526);
            labelPath.Name = "labelPath";
            labelPath.Size = new Size(514, 13);
            labelPath.TabIndex = 1;
            //
            // buttonPenColor
            //
            buttonPenColor.Location = new Point(8, 546);
            buttonPenColor.Name = "buttonPenColor";
            buttonPenColor.Size = new Size(100, 23);
            buttonPenColor.TabIndex = 2;
            buttonPenColor.Text = "&Pen colour...";
            buttonPenColor.Click += Button_PenColor;
            toolTip.SetToolTip(buttonPenColor, "The colour the left button paints.");
            //
            // buttonBackGroundColor
            //
            buttonBackGroundColor.Location = new Point(114, 546);
            buttonBackGroundColor.Name = "buttonBackGroundColor";
            buttonBackGroundColor.Size = new Size(130, 23);
            buttonBackGroundColor.TabIndex = 3;
            buttonBackGroundColor.Text = "&Background colour...";
            buttonBackGroundColor.Click += Button_BackGroundColor;
            toolTip.SetToolTip(buttonBackGroundColor, "The colour under the chart when a tile\r\nis edited with its background.");
            //
            // buttonSave
            //
            buttonSave.Location = new Point(366, 546);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(75, 23);
            buttonSave.TabIndex = 4;
            buttonSave.Text = "&Save";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += Button_Save;
            //
            // buttonClose
            //
            buttonClose.Location = new Point(447, 546);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 5;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormNciTileEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(530, 577);
            Controls.Add(pictureBox);
            Controls.Add(labelPath);
            Controls.Add(buttonPenColor);
            Controls.Add(buttonBackGroundColor);
            Controls.Add(buttonSave);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNciTileEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "NCI Tile Editor";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// User-scoped settings for the window position and the two colours. Their defaults are
        /// stored as colour names.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("Black")]
            public Color PenColor
            {
                get { return (Color)this["PenColor"]; }
                set { this["PenColor"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("White")]
            public Color BackGroundColor
            {
                get { return (Color)this["BackGroundColor"]; }
                set { this["BackGroundColor"] = value; }
            }
        }
    }
}
