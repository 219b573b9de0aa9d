using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// IMG aligner: a see-through window showing the open IMG chart where its boundary (moved by its
	/// present offset) lies on the plot. The user drags it, or nudges it with the arrow keys, until
	/// the image matches the charts below, then saves the new position as the chart's offset file.
	/// </summary>
	public class FormImgAlignWnd : Form
	{
		private ClassImgData data;
		private Point mouseDown;
		private System.ComponentModel.IContainer components;
		private PictureBox pictureBox;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuSave;
		private ToolStripMenuItem menuReset;
		private ToolStripMenuItem menuClose;
		private ToolTip toolTip;

		public FormImgAlignWnd()
		{
			InitializeComponent();
		}

		public void SetData(ClassImgData img)
		{
			data = img;
			pictureBox.Image = img.bitmap;
			Text = " IMG Aligner: " + img.GetChartName();
			PlaceOverChart();
		}

		/// <summary>
		/// Puts the window over the plot where the image boundary, moved by the offset, is drawn.
		/// </summary>
		private void PlaceOverChart()
		{
			FormMarinePlotter plotter = ClassForms.formMarinePlotter;
			ClassRectangleLatLon b = data.boundary;
			float left = plotter.GetXfromLon(b.West + data.xOffset);
			float right = plotter.GetXfromLon(b.East + data.xOffset);
			float top = plotter.GetYfromLat(b.North + data.yOffset);
			float bottom = plotter.GetYfromLat(b.South + data.yOffset);
			Point p = plotter.plot.PointToScreen(new Point((int)Math.Min(left, right), (int)Math.Min(top, bottom)));
			Bounds = new Rectangle(p, new Size((int)Math.Abs(right - left), (int)Math.Abs(bottom - top)));
		}

		/// <summary>
		/// The offset is the distance from the boundary's north-west corner to the position the
		/// window's top-left corner now covers on the plot.
		/// </summary>
		private void Menu_Save(object sender, EventArgs e)
		{
			if (data == null) return;
			FormMarinePlotter plotter = ClassForms.formMarinePlotter;
			Point p = plotter.plot.PointToClient(Location);
			double xOffset = plotter.GetLonFromX(p.X) - data.boundary.West;
			double yOffset = plotter.GetLatFromY(p.Y) - data.boundary.North;
			if (MessageBox.Show(this, string.Format("Chart: {0}\r\n\r\nLat offset: {1:F6}\r\nLon offset: {2:F6}\r\n\r\nDo you want to save the alignment?",
					data.GetChartName(), yOffset, xOffset), "IMG alignment", MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			data.xOffset = xOffset;
			data.yOffset = yOffset;
			if (ClassIMG.ChartOffsetWrite(data))
			{
				Close();
			}
		}

		private void Menu_Reset(object sender, EventArgs e)
		{
			if (data == null) return;
			ClassIMG.ChartOffsetDelete(data);
			PlaceOverChart();
		}

		private void Menu_Close(object sender, EventArgs e)
		{
			Close();
		}

		private void PictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left) mouseDown = e.Location;
		}

		private void PictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left) return;
			Location = new Point(Location.X + e.X - mouseDown.X, Location.Y + e.Y - mouseDown.Y);
		}

		/// <summary>
		/// Arrow keys move the window one pixel, ten with Shift; Escape closes it.
		/// </summary>
		private void Form_KeyDown(object sender, KeyEventArgs e)
		{
			int step = e.Shift ? 10 : 1;
			switch (e.KeyCode)
			{
				case Keys.Left: Left -= step; break;
				case Keys.Right: Left += step; break;
				case Keys.Up: Top -= step; break;
				case Keys.Down: Top += step; break;
				case Keys.Escape: Close(); break;
				default: return;
			}
			e.Handled = true;
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Hidden, not closed: the main form keeps this one instance and waits for it to hide.
			e.Cancel = true;
			Hide();
			if (Owner != null)
			{
				Owner.Activate();
			}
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
			this.components = new System.ComponentModel.Container();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuReset = new System.Windows.Forms.ToolStripMenuItem();
			this.menuClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuSave
			// 
			this.menuSave.Name = "menuSave";
			this.menuSave.Text = "&Save alignment";
			this.menuSave.Click += new System.EventHandler(this.Menu_Save);
			// 
			// menuReset
			// 
			this.menuReset.Name = "menuReset";
			this.menuReset.Text = "&Reset alignment";
			this.menuReset.Click += new System.EventHandler(this.Menu_Reset);
			// 
			// menuClose
			// 
			this.menuClose.Name = "menuClose";
			this.menuClose.Text = "&Close";
			this.menuClose.Click += new System.EventHandler(this.Menu_Close);
			// 
			// contextMenu
			// 
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuSave,
			this.menuReset,
			this.menuClose});
			this.contextMenu.Name = "contextMenu";
			// 
			// pictureBox
			// 
			this.pictureBox.ContextMenuStrip = this.contextMenu;
			this.pictureBox.Cursor = System.Windows.Forms.Cursors.SizeAll;
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.toolTip.SetToolTip(this.pictureBox, "Drag the image, or use the arrow keys, \r\nuntil it lies over the chart; \r\nright-click to save.");
			this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseDown);
			this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PictureBox_MouseMove);
			// 
			// FormImgAlignWnd
			// 
			this.ClientSize = new System.Drawing.Size(300, 300);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "FormImgAlignWnd";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " IMG Aligner";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
