/*
 * Shows a chart bitmap with scroll bars and lets the user set two reference corners, C1 and C2,
 * each pairing a bitmap pixel with a latitude and longitude. The owner passes the image data in
 * through InitializeReferences, which seeds both corners from the extremes of the references
 * already in the data. The context menus open a FormImgCoordinate dialog to add or adjust one
 * corner, and the label under the path shows both corners. ValidCoordinates gates Okay,
 * save-and-redraw and WriteHeaderFile, and it also reorders the corner fields as it checks them.
 * The scroll offsets are shared by painting and by the mapping of mouse positions to pixels.
 * Closing is always cancelled: the form is hidden, and its owner is asked to redraw.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter {
	public class FormImgCoordinates : Form {
		// This form can close itself,
		// or it can be closed by the main form.

		private double rlat1, rlon1, rlat2, rlon2;
		/// <summary>
		/// Outputs of ClassIMG.Maximize, written through ref parameters in Maximize.
		/// </summary>
		private double lat1, lon1, lat2, lon2;
		/// <summary>
		/// Bitmap size captured in InitializeReferences and handed out by GetCoordinates.
		/// </summary>
		private int bmW, bmH;
		/// <summary>
		/// Bitmap pixel under the last mouse press, with scrolling added and clamped to the image.
		/// It seeds the pixel fields of the Add C1/C2 dialogs.
		/// </summary>
		private int mouseX, mouseY;
		/// <summary>
		/// Bitmap pixel positions of the two corners.
		/// </summary>
		private int rx1, ry1, rx2, ry2;  //mouse C1, C2
		/// <summary>
		/// Set when a corner gets a value from the data's references or from a dialog. Only
		/// FileClose clears them.
		/// </summary>
		private bool bC1, bC2;
		/// <summary>
		/// Null until InitializeReferences runs and null again after FileClose. Painting and most
		/// handlers check for that.
		/// </summary>
		private ClassImgData data;   //This form gets its own reference to data
		/// <summary>
		/// Set by the Add and Adjust dialogs, and cleared by InitializeReferences and by a fully
		/// successful WriteHeaderFile.
		/// </summary>
		public  bool bModified;      //Other code checks for changes
		/// <summary>
		/// Mouse position in picture-box client coordinates. Mouse_Move uses it to compute drag
		/// deltas.
		/// </summary>
		private int priorX, priorY;  //Mouse cursor prior position

		// ***********************************************************************

		// ************************
		#region  Class-Scope Variables

		#region  Form

		private System.ComponentModel.IContainer components;
		private ToolTip toolTip;
		private Button buttonClose;
		private VScrollBar vScrollBar;
		private HScrollBar hScrollBar;
		private PictureBox pictureBox;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private Label labelXY;
		private ContextMenuStrip contextMenu;
		private ToolStripMenuItem menuC1Add;
		private ToolStripMenuItem menuC2Add;
		private Label labelInfo;
		private ToolStripMenuItem menuReload;
		private Label labelText;
		public  Label labelPathname;
		private Label labelLoadingImage;
		private ToolStripMenuItem menuRefresh;
		private Label labelC1C2;
		private Button buttonOkay;
		private ToolStripMenuItem menuShowMinutes;
		private ContextMenuStrip contextMenuTweek;
		private ToolStripMenuItem menuAdjustC1;
		private ToolStripMenuItem menuAdjustC2;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem menuAdjustSave;
		private ToolStripMenuItem menuGotoC2;
		private ToolStripMenuItem menuGotoC1;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripSeparator toolStripSeparator2;

		/// <summary>
		/// imageFile is filled by WriteHeaderFile. c1Text and c2Text hold the two halves of
		/// labelC1C2 so that each corner can be updated on its own.
		/// </summary>
		private string imageFile = "", c1Text = "", c2Text = "";
		/// <summary>
		/// Reused to position the hover label.
		/// </summary>
		private Point mousePoint = Point.Empty;

		#endregion


		#endregion

		// **************************
		#region  Constructors and Destructors

		public FormImgCoordinates()
		{
			// Settings are applied after InitializeComponent, so the stored location and size
			// replace the designer's ClientSize.
			InitializeComponent();

			// Form_Closing later activates this owner and casts it back to FormImgHeaderEditor to
			// request a redraw.
			Owner = ClassForms.formImgHeaderEditor;

			LoadFormSettings();
		}

		/// <summary>
		/// Only the host instance upgrades and saves the stored settings, but every instance
		/// reloads them afterwards.
		/// </summary>
		public void FormSettingsUpgrade()
		{
			if (ClassForms.formMarinePlotter.ThisIsHost()) {
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
		}


		#endregion

		// *************************************
		#region  Event Handlers  --  APP SPECIFIC

		private void PictureBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			if (g == null) {
				ClassErrors.Write("Error1425", GetType().Name,
					".PictureBox_Paint ... ClassDisplay.GetGraphics(bitmap) failed");
				return;
			}

			ClassDisplay.SetNoSmoothing(g);
			// Clearing the whole surface on each paint removes the previous image, rectangle and
			// markers before anything new is drawn.
			g.Clear(SystemColors.Control);

			// While the loading notice is visible, only the blank background is painted.
			if (labelLoadingImage.Visible) {
				return;
			}

			if (data == null) {
				using (Font font = new Font(FontFamily.GenericMonospace,
					14.0f, FontStyle.Bold)) {
					g.DrawString("No data loaded!",
						font, Brushes.Black, 10, 10);
				} // using

				return;
			}

			if (data.bitmap == null) {
				using (Font font = new Font(FontFamily.GenericMonospace,
					14.0f, FontStyle.Bold)) {
					g.DrawString("No image data loaded!",
						font, Brushes.Black, 10, 10);
				} // using

				return;
			}

			// Draw the source rectangle from the bitmap to
			// the full size of the picture box, allow
			// scrolling using the scroll bars.

			var rectSrc = new Rectangle(hScrollBar.Value, vScrollBar.Value,
				pictureBox.ClientRectangle.Size.Width,
				pictureBox.ClientRectangle.Size.Height);

			// The source rectangle starts at the scroll offsets and matches the client size, so
			// pixels are copied 1:1. For example, offsets 300,200 and a 612x520 client copy bitmap
			// columns 300–911 and rows 200–719. A failed draw shows a message, and the markers
			// below are still drawn.
			try {
				g.DrawImage(
					data.bitmap,
					pictureBox.ClientRectangle,
					rectSrc,
					GraphicsUnit.Pixel);
			}
			catch (System.Exception ex) {
				string hint = "";
				if (ex.Message.Contains("Out of memory")) {
					hint = "\r\n\r\nTry a \"Refresh\".";
				}
				MessageBox.Show(this, ex.Message + hint, "Could not draw the image.");
			}

			// Show the references as a red rectangle.

			if (ValidCoordinates(false)) {
				// ValidCoordinates(false) runs on every paint and may swap corner fields. After it
				// passes, rx1,ry1 is the smaller pixel corner, so the rectangle extends right and
				// down from it, shifted into view coordinates by the scroll offsets.
				Rectangle r = Rectangle.Empty;
				r.Height = Math.Abs(ry2 - ry1);
				r.Width = Math.Abs(rx2 - rx1);
				r.X = rx1;
				r.Y = ry1;
				r.Offset(-hScrollBar.Value, -vScrollBar.Value);
				g.DrawRectangle(Pens.Red, r);
			}

			// Show the image text locations.

			Point[] points = ClassForms.formImgHeaderEditor.GetImageTextPoints();
			// Points come from the header editor in bitmap pixels. Each is drawn as an 11-pixel
			// cross centred on the point after the scroll offset is removed.
			if (points != null) {
				// Draw a red '+' at each image text point
				foreach (var p in points) {
					int x = p.X - hScrollBar.Value;
					int y = p.Y - vScrollBar.Value;
					// Horizontal line
					g.DrawLine(Pens.Red, x - 5, y, x + 5, y);
					// Vertical line
					g.DrawLine(Pens.Red, x, y - 5, x, y + 5);
				}
			}
		}
		#endregion

		// **************************
		#region  Methods -- APP SPECIFIC

		private bool ValidCoordinates(bool explain = true)
		{
			// Checks run in a fixed order and return false at the first failure, showing a message
			// only when explain is true. Passing also leaves the fields ordered: rx1<rx2, ry1<ry2,
			// rlat1>rlat2 and rlon1<=rlon2.
			if (data == null) {
				if (explain) {
					MessageBox.Show(this, "An un-expected error occurred:" +
						"\r\n\r\nThe header data object is undefined.",
						"Could not save the image header data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (data == null ||
					data.bitmap == null) {
				if (explain) {
					MessageBox.Show(this, "An un-expected error occurred:"
						+ "\r\n\r\nThe header bitmap object is undefined.",
						"Could not save the image header data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (!bC1 && !bC2) {
				if (explain) {
					MessageBox.Show(this, "Please specify references C1 and C2." +
						"\r\n\r\nFor Help, press F1.",
						"Note: C1 and C2 are undefined");
				}
				return false;
			}

			if (!bC1) {
				if (explain) {
					MessageBox.Show(this, "Please specify reference C1.\r\n\r\nFor Help, press F1.",
						"Note: C1 is undefined");
				}
				return false;
			}

			if (!bC2) {
				if (explain) {
					MessageBox.Show(this, "Please specify reference C2." +
						"\r\n\r\nFor Help, press F1.",
						"Note: C2 is undefined");
				}
				return false;
			}

			// Equal x values are rejected before ordering, so after the swap below C1.X is
			// strictly less than C2.X.
			if (rx1 == rx2) {
				if (explain) {
					MessageBox.Show(this, string.Format("C1.X {0} must be less than C2.X {1}.", rx1, rx2),
						"Could not save the image header data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			int tx;
			// Each axis is swapped on its own. For example, rx1=900 and rx2=100 become 100 and 900
			// while the y values stay put, so C1 ends up with the smallest x and the smallest y
			// even if they came from different corners.
			if (rx2 < rx1) {
				tx = rx1;
				rx1 = rx2;
				rx2 = tx;
			}

			if (rx1 < 0) {
				if (explain) {
					MessageBox.Show(this, string.Format("C1.X {0} must be greater than or equal to 0.", rx1),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			// Width - 1 is the last pixel index, so a 1000-pixel-wide bitmap accepts rx2 up to
			// 999.
			if (rx2 > data.bitmap.Width - 1) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C2.X {0} must be less than the bitmap width {1}.", rx2, data.bitmap.Width),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			int ty;
			if (ry1 == ry2) {
				if (explain) {
					MessageBox.Show(this, string.Format("C1.Y {0} must be greater than C2.Y {1}.", ry1, ry2),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}
			if (ry2 < ry1) {
				ty = ry1;
				ry1 = ry2;
				ry2 = ty;
			}

			if (ry1 < 0) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C1.Y {0} must be greater than or equal to 0.", ry1),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (ry2 > data.bitmap.Height - 1) {
				if (explain) {
					MessageBox.Show(this, string.Format("C2.Y {0} must be less than the bitmap height {1}.",
							ry2, data.bitmap.Height),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			double tlat;
			double tlon;

			// Equal latitudes are rejected, and the latitudes are then ordered so that C1 is the
			// northern one.
			if (rlat1 == rlat2) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C1.latitude {0} degrees North must be greater than C2.latitude {1} degrees South.",
							rlat1, rlat2),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}
			if (rlat1 < rlat2) {
				tlat = rlat1;
				rlat1 = rlat2;
				rlat2 = tlat;
			}

			// Longitudes are ordered ascending with no equality check, so two equal longitudes
			// pass.
			if (rlon2 < rlon1) {
				tlon = rlon1;
				rlon1 = rlon2;
				rlon2 = tlon;
			}

			// Longitudes must lie within -180..+180 inclusive. The latitude checks that follow
			// limit C1 to at most 85 and C2 to at least -85.
			if (rlon1 < -180.0) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C1.longitude {0} must be greater than or equal to -180 degrees West.",
							rlon1),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (rlon2 > +180.0) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C2.longitude {0} must be less than or equal to 180 degrees East.",
							rlon2),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (rlat1 > +85.0) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C1.latitude {0} must be less than or equal to 85 degrees North.",
							rlat1),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			if (rlat2 < -85.0) {
				if (explain) {
					MessageBox.Show(this, string.Format(
							"C2.latitude {0} must be greater than or equal to -85 degrees South.",
							rlat2),
						"Encountered invalid image header file data",
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return false;
			}

			return true;
		}

		/// <summary>
		/// Lets UpdateScrollBars re-run itself on the thread that owns the controls.
		/// </summary>
		private delegate void UpdateScrollBarsDelegate();
		private void UpdateScrollBars()
		{
			//
			//  A silly piece of MS logic: Setting Value = Maximum results in Value = Maximum - LargeChange - 1
			//  nBits/20 is an arbitrary margin.
			//

			try {

				// Invoke is synchronous, so a caller on another thread waits until the UI thread
				// has finished the update.
				if (pictureBox.InvokeRequired) {
					// Problem with selecting part of the map while another part loads
					//  Cross-thread operation not valid: Control 'pictureBox' accessed from a thread other than the thread it was created on.
					var d = new UpdateScrollBarsDelegate(UpdateScrollBars);
					Invoke(d);
					return;
				}

				// Without a bitmap both bars are disabled and their values are left unchanged.
				if (data == null ||
						data.bitmap == null) {
					vScrollBar.Enabled = false;
					hScrollBar.Enabled = false;
					return;
				}

				int nBitsX = data.bitmap.Width;
				int nBitsY = data.bitmap.Height;
				// Margin adds five percent to the width and height for selection on the edge
				nBitsX += nBitsX / 20;
				// Each range is padded by one twentieth so that edge pixels can be scrolled into
				// view. For example, a bitmap 2000 wide gets a horizontal Maximum of 2100.
				nBitsY += nBitsY / 20;

				//    Viewing Window                         Measurement Value          Also Known As
				//
				//    |<-----  LargeChange  ----->|
				//  0 .<-----  Current Value ----->.<--- Maximum ---->.
				//                                .<--- Value Max --->.
				//                               .<--- Adjusted Max -->.  GLITCH!

				//  Horizontal scroll bar
				hScrollBar.Value = 0;
				// Value is set to 0 first, so every call, including each form resize, returns the
				// view to the upper-left corner.
				hScrollBar.Maximum = nBitsX;
				hScrollBar.SmallChange = 1;   //Click on arrows
				// A channel click moves one hundredth of the padded range, for example 2100/100 =
				// 21 pixels.
				hScrollBar.LargeChange = nBitsX / 100;   //Click on channel
				// A bar is enabled only when the padded image is larger than the picture box in
				// that direction.
				hScrollBar.Enabled = nBitsX > pictureBox.Width;

				//  Vertical scroll bar
				vScrollBar.Value = 0;
				vScrollBar.Maximum = nBitsY;
				vScrollBar.SmallChange = 1;   //Click on arrows
				vScrollBar.LargeChange = nBitsY / 100;  //Click on channel
				vScrollBar.Enabled = nBitsY > pictureBox.Height;

				pictureBox.Refresh();
				Refresh();
			}
			catch (System.Exception ex) {
				// Failures are written to the error log, not shown to the user.
				ClassErrors.Write("Error1426", GetType().Name, string.Format(
					".UpdateScrollBars ... {0}\r\n{1}", ex.Message, ex.StackTrace));
			}
		}

		private void Maximize()
		{
			// Both corners must be defined first. The boolean result of ClassIMG.Maximize is not
			// used here.
			if (!bC1 || !bC2) {
				return;
			}

			ClassIMG.Maximize(bmW, bmH,
				rx1, ry1, rlat1, rlon1,
				rx2, ry2, rlat2, rlon2,
				ref lat1, ref lon1, ref lat2, ref lon2);
		}

		/// <summary>
		/// Lets SetC1C2 re-run itself on the thread that owns the label.
		/// </summary>
		private delegate void SetC1C2Delegate(int i, string text);
		private void SetC1C2(int i, string text)
		{
			// BeginInvoke queues the call and returns at once, unlike the Invoke in
			// UpdateScrollBars.
			if (labelC1C2.InvokeRequired) {
				// Problem with selecting part of the map while another part loads
				//  Cross-thread operation not valid: Control 'labelC1.C2' accessed from a thread other than the thread it was created on.
				var d = new SetC1C2Delegate(SetC1C2);
				BeginInvoke(d, new object[] { i, text });
				return;
			}

			// The label always shows both halves as "C1 text | C2 text". An index other than 1 or
			// 2 changes nothing.
			if (i == 1) {
				c1Text = text;
				labelC1C2.Text = string.Format("{0} | {1}", c1Text, c2Text);
			} else if (i == 2) {
				c2Text = text;
				labelC1C2.Text = string.Format("{0} | {1}", c1Text, c2Text);
			} else {
				return;
			}
		}

		private void ShowCoordinates()
		{
			// The document may not have references.

			if (bC1) {
				// Minutes mode truncates to whole degrees and shows the remainder as absolute
				// minutes. For example, 44.75 becomes 44 degrees and |60 × 0.75| = 45.000000
				// minutes.
				if (menuShowMinutes.Checked) {
					double lat, lon;
					lat = rlat1;
					int latD = (int)lat;
					lat = Math.Abs(60 * (lat - latD));
					lon = rlon1;
					int lonD = (int)lon;
					lon = Math.Abs(60 * (lon - lonD));
					SetC1C2(1, string.Format(
						"C1: {0}X,{1}Y = ({2} {3:F6},{4} {5:F6})", rx1, ry1, latD, lat, lonD, lon));
				} else {
					SetC1C2(1, string.Format(
						"C1: {0}X,{1}Y = ({2:F6},{3:F6})", rx1, ry1, rlat1, rlon1));
				}
			} else {
				// An undefined corner shows a placeholder instead of numbers.
				SetC1C2(1, "C1: X,Y = (?,?))");
			}

			if (bC2) {
				if (menuShowMinutes.Checked) {
					double lat, lon;
					lat = rlat2;
					int latD = (int)lat;
					lat = Math.Abs(60 * (lat - latD));
					lon = rlon2;
					int lonD = (int)lon;
					lon = Math.Abs(60 * (lon - lonD));
					SetC1C2(2, string.Format(
						"C2: {0}X,{1}Y = ({2} {3:F6},{4} {5:F6})", rx2, ry2, latD, lat, lonD, lon));
				} else {
					SetC1C2(2, string.Format(
						"C2: {0}X,{1}Y = ({2:F6},{3:F6})", rx2, ry2, rlat2, rlon2));
				}
			} else {
				SetC1C2(2, "C2: X,Y = (?,?))");
			}
		}

		// The main form may call this using form.InitializeReferences
		public void InitializeReferences(ref ClassImgData data)
		{
			// With no data or no bitmap the method returns here, so the previous corner values,
			// flags and label are left as they were.
			this.data = data;

			if (data == null ||
					data.bitmap == null) {
				return;
			}

			labelPathname.Text = data.pathname;
			bmW = data.bitmap.Width;
			bmH = data.bitmap.Height;
			bModified = false;

			// Each running minimum starts at the largest possible value and each maximum at the
			// smallest, so the first reference replaces all of them.
			rx1 = int.MaxValue;
			ry1 = int.MaxValue;
			rx2 = int.MinValue;
			ry2 = int.MinValue;
			rlat1 = double.MinValue;
			rlon1 = double.MaxValue;
			rlat2 = double.MaxValue;
			rlon2 = double.MinValue;

			//  References already found in the hdr file

			foreach (ClassPixelLatLonRef locRef in data.references) {
				if (rx1 > locRef.X) {
					rx1 = locRef.X;         //C1.X
				}
				if (ry1 > locRef.Y) {
					ry1 = locRef.Y;         //C1.Y
				}
				if (rx2 < locRef.X) {
					rx2 = locRef.X;         //C2.X
				}
				if (ry2 < locRef.Y) {
					ry2 = locRef.Y;         //C2.Y
				}
				if (rlat1 < locRef.lat) {
					rlat1 = locRef.lat;     //C1.Lat
				}
				if (rlon1 > locRef.lon) {
					rlon1 = locRef.lon;     //C1.Lon
				}
				if (rlat2 > locRef.lat) {
					rlat2 = locRef.lat;     //C2.Lat
				}
				if (rlon2 < locRef.lon) {
					rlon2 = locRef.lon;     //C2.Lon
				}
				// Any reference marks both corners as defined. Nothing in this method clears the
				// flags.
				bC1 = bC2 = true;
			}

			// Defaults if references were not found in the hdr file

			if (!bC1) {
				// Defaults apply only to values still holding their starting extremes: C1 becomes
				// pixel 0,0 at latitude 1 and longitude -1.
				if (rx1 == int.MaxValue) {
					rx1 = 0;
				}
				if (ry1 == int.MaxValue) {
					ry1 = 0;
				}
				if (rlat1 == double.MinValue) {
					rlat1 = 1.0;
				}
				if (rlon1 == double.MaxValue) {
					rlon1 = -1.0;
				}
			}

			if (!bC2) {
				try {
					// C2 defaults to the bitmap's width and height, with latitude -1 and longitude
					// +1.
					if (rx2 == int.MinValue) {
						rx2 = data.bitmap.Width;
					}
					if (ry2 == int.MinValue) {
						ry2 = data.bitmap.Height;
					}
				}
				catch (System.Exception ex) {
					ClassErrors.Write("Error1427", GetType().Name, string.Format(
						".InitializeReferences ... {0}", ex.Message));
				}
				if (rlat2 == double.MaxValue) {
					rlat2 = -1.0;
				}
				if (rlon2 == double.MinValue) {
					rlon2 = +1.0;
				}
			}

			// The scroll bars are reset to the upper left and the corner label is rebuilt for the
			// new data.
			UpdateScrollBars();
			ShowCoordinates();
		}

		// The main form may call this using form.GetCoordinates()
		public bool GetCoordinates(ref int bmW, ref int bmH,
			ref double lat1, ref double lon1, ref double lat2, ref double lon2)
		{
			// The current corners go to ClassIMG.Maximize without validation or a check of the
			// defined flags. Its lat/lon results land in the caller's variables, and its result is
			// returned.
			bmW = this.bmW;
			bmH = this.bmH;

			return ClassIMG.Maximize(bmW, bmH,
				rx1, ry1, rlat1, rlon1,
				rx2, ry2, rlat2, rlon2,
				ref lat1, ref lon1, ref lat2, ref lon2);
		}

		// The main form may call this using form.WriteHeaderFile
		public bool WriteHeaderFile(ClassImgData data)
		{
			// imageFile is only set further down, so this message shows the path from an earlier
			// call, or nothing.
			if (data == null) {
				MessageBox.Show(this, "The image data is not initialized.\r\n\r\n" + imageFile,
					"Could not save the image header data",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// If there were no references in the original document, then
			// there is no geo-reference. The corners of the image could
			// have be rotated, but these properties will generate the
			// same rotated box.

			if (data.references.Count == 0) {
				// With no references, the current corners are added to the data immediately,
				// before the path and validity checks, so they stay in the list even if a later
				// step fails.
				var r1 = new ClassPixelLatLonRef(rx1, ry1, rlat1, rlon1);
				var r2 = new ClassPixelLatLonRef(rx2, ry2, rlat2, rlon2);
				data.references.Add(r1);
				data.references.Add(r2);
			} else if (data.references.Count < 2) {
				MessageBox.Show(this, "The geo-references are missing.\r\n\r\n" + imageFile,
					"Could not save the image header data",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			} else {

				// Two or more references were provided.
				//  Two     - We have all that we need.
				//  More    - Refs [0] and [1] are C1 and C2, the rest are ignored.

				if ((!bC1 && !bC2) || data.references.Count == 2) {
					rx1 = data.references[0].X;
					ry1 = data.references[0].Y;
					rlat1 = data.references[0].lat;
					rlon1 = data.references[0].lon;

					rx2 = data.references[1].X;
					ry2 = data.references[1].Y;
					rlat2 = data.references[1].lat;
					rlon2 = data.references[1].lon;

				} else if (!bC1) {

					rx1 = data.references[0].X;
					ry1 = data.references[0].Y;
					rlat1 = data.references[0].lat;
					rlon1 = data.references[0].lon;

				} else if (!bC2) {

					rx2 = data.references[1].X;
					ry2 = data.references[1].Y;
					rlat2 = data.references[1].lat;
					rlon2 = data.references[1].lon;

				}
			}

			imageFile = data.pathname;

			int pos;
			// The directory is split at the last separator. A path with none is rejected.
			pos = imageFile.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
			if (pos < 0) {
				MessageBox.Show(this, "The image file pathname is invalid.\r\n\r\n" + imageFile,
					"Could not save the image header data",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// Validation may reorder the corner fields, and the reordered values are the ones
			// written below.
			if (!ValidCoordinates()) {
				MessageBox.Show(this, "The reference coordinates are undefined or are invalid.",
					"Could not save the image header data");
				return false;
			}

			string dir = imageFile.Substring(0, pos);
			// Any ".hdr" text is removed before adding one, the name's case kept (Mono paths are
			// case-sensitive). For example, "map.png" becomes "map.png.hdr".
			string file = imageFile.Substring(pos + 1).Replace(".hdr", "");
			file += ".hdr";
			// The directory and name are always rejoined with a backslash, whichever separator was
			// found.
			string pathname = dir + @"\" + file;

			StreamWriter stream;
			try {
				// File.CreateText creates the file, or overwrites an existing one, and writes
				// UTF-8 text.
				stream = File.CreateText(pathname);
			}
			catch (System.Exception ex) {
				MessageBox.Show(this, string.Format(
					"{0}\r\n\r\n{1}", pathname, ex.Message),
					"Could not create the image header file",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			//  Write the header file using the header information
			//  in the data object and the C1, C2 references.

			// For coordinates, hdr native units are C1 and C2 with latitude and longitude.

			string qsUnits = "";
			// The scale is appended only when positive. For example, 50000 adds ",SC=50000" to the
			// KNP line.
			if (data.scale > 0) {
				qsUnits = string.Format(",SC={0}", data.scale);
			}

			try {
				// Lines are written in this order: source, name with pixel size, the KNP line,
				// DTM, CPH, the two REF lines, PLY points numbered from 1, then !END.
				stream.WriteLine("!SRC={0}", data.attribution);
				stream.WriteLine("BSB/NA={0},RA={1},{2}",
					data.title, data.bmW, data.bmH);
				stream.WriteLine("KNP/GD={0},PR={1},SK={2:F6},UN={3}{4}",
					data.geoDatum, data.projection.ToUpper(), data.angle,
					data.depthUnits, qsUnits);
				stream.WriteLine("DTM/0.0,0.0");
				// ValidCoordinates has already put rlon1 <= rlon2, so this writes 0 whenever the
				// method gets this far.
				stream.WriteLine("CPH={0}", (rlon2 < rlon1) ? 180 : 0);
				stream.WriteLine("REF/1,{0},{1},{2:F6},{3:F6}",
					rx1, ry1, rlat1, rlon1);
				stream.WriteLine("REF/2,{0},{1},{2:F6},{3:F6}",
					rx2, ry2, rlat2, rlon2);
				if (data.polyList.Count > 0) {
					for (int k = 0; k < data.polyList.Count; k++) {
						double lat = data.polyList[k].lat;
						double lon = data.polyList[k].lon;
						stream.WriteLine("PLY/{0},{1:F6},{2:F6}", k + 1, lat, lon);
					}
				}

				stream.WriteLine("!END");
				// The data's modification flags are cleared only after every line has been
				// written.
				data.bClipModified = false;
				data.bDayModified = false;
				data.bDskModified = false;
				data.bNgtModified = false;
				data.bRgbModified = false;
			}
			catch (System.Exception ex) {
				MessageBox.Show(this, string.Format(
					"{0}\r\n\r\n{1}", pathname, ex.Message),
					"Could not write the image header file");
				// On a write error the stream is closed and the partly written file is left on
				// disk.
				stream.Close();
				return false;
			}

			stream.Close();
			// bModified is cleared only on full success.
			bModified = false;
			return true;
		}

		// In a few circumstances, the main form needs to close the child form
		public void FileClose()
		{
			// Corner values are kept, but with the flags cleared and no data, painting shows "No
			// data loaded!".
			bC1 = bC2 = false;
			data = null;
			Refresh();
		}

		#endregion

		// ***********
		#region  Event Handlers

		private void Scroll_VerticalValueChanged(object sender, EventArgs e)
		{
			// Any scroll change repaints the image and its markers at the new offset.
			pictureBox.Refresh();
			Refresh();
		}

		private void Scroll_HorizontalValueChanged(object sender, EventArgs e)
		{
			pictureBox.Refresh();
			Refresh();
		}

		// Mouse
		private void Mouse_Down(object sender, MouseEventArgs e)
		{
			// The client position is kept for dragging, and the bitmap pixel is the client
			// position plus the scroll offset. For example, a press at X 100 with offset 250 gives
			// pixel 350, clamped only at the high end.
			priorX = e.X;
			priorY = e.Y;
			int x, y;
			x = e.X + hScrollBar.Value;
			y = e.Y + vScrollBar.Value;
			if (data != null && data.bitmap != null) {
				if (x >= data.bitmap.Width) {
					x = data.bitmap.Width - 1;
				}
				if (y >= data.bitmap.Height) {
					y = data.bitmap.Height - 1;
				}
			}
			mouseX = x;
			mouseY = y;
		}

		private void Mouse_Move(object sender, MouseEventArgs e)
		{
			if (data == null) {
				return;
			}

			// Dragging with the left button pans the image, and any other movement updates the
			// pixel readout and the hover text.
			if (e.Button == MouseButtons.Left) {

				//  Mouse drag
				Cursor.Current = Cursors.Hand;

				//  Prevent slides too far
				if (e.X < 0 ||
						e.Y < 0 ||
						e.X > hScrollBar.Maximum ||
						e.Y > vScrollBar.Maximum) {
					// Positions left of or above the picture box, or beyond a scroll range, end
					// the drag step without moving.
					return;
				}

				//  Amount to move the lower right corner
				int dX, dY, x, y;
				// The delta is prior minus current, so a drag from 200 to 230 gives -30 and lowers
				// the scroll value by 30, moving the image with the cursor.
				dX = priorX - e.X;
				dY = priorY - e.Y;
				x = hScrollBar.Value + dX;
				y = vScrollBar.Value + dY;

				//  Slide the image
				if (x < 0) {
					hScrollBar.Value = 0;
				} else if (x >= hScrollBar.Maximum) {
					// The upper clamp is Maximum - 1.
					hScrollBar.Value = hScrollBar.Maximum - 1;
				} else {
					hScrollBar.Value = x;
				}
				if (y < 0) {
					vScrollBar.Value = 0;
				} else if (y > vScrollBar.Maximum) {
					vScrollBar.Value = vScrollBar.Maximum - 1;
				} else {
					vScrollBar.Value = y;
				}
				// Updating the prior position makes each move apply only the step since the last
				// event.
				priorX = e.X;
				priorY = e.Y;

			} else {
				// No mouse drag

				//  Find the source image pixel
				int x = e.X + hScrollBar.Value;
				int y = e.Y + vScrollBar.Value;
				// Clamped to the last pixel like Mouse_Down, so the readout never passes the image
				// edge.
				if (data.bitmap != null) {
					if (x >= data.bitmap.Width) {
						x = data.bitmap.Width - 1;
					}
					if (y >= data.bitmap.Height) {
						y = data.bitmap.Height - 1;
					}
				}
				labelXY.Text = string.Format("{0},{1}", x, y);
				labelXY.Refresh();

				//  Look for image text at the pixel
				string info = ClassForms.formImgHeaderEditor.GetImageText(x, y);
				if (!string.IsNullOrWhiteSpace(info)) {
					int labelX = e.X + 10;
					int labelY = e.Y + 10;
					if (labelX < pictureBox.Location.X) {
						labelX = pictureBox.Location.X;
					}
					if (labelY < pictureBox.Location.Y) {
						labelY = pictureBox.Location.Y;
					}
					if (labelX + labelText.Width > pictureBox.Width) {
						labelX -= labelText.Width;
					}
					if (labelY + labelText.Height > pictureBox.Height) {
						labelY -= labelText.Height;
					}
					mousePoint.X = labelX;
					mousePoint.Y = labelY;
					labelText.Location = mousePoint;
					labelText.Text = info;
					labelText.Show();
				} else {
					labelText.Hide();
				}
			}
		}
		#endregion

		// **********************
		#region  Event Handlers (Menu Items)

		private void Menu_Opening(object sender, CancelEventArgs e)
		{
			// Reload is offered only while a bitmap is loaded, which also keeps Menu_Reload from
			// running with null data.
			menuReload.Enabled = (data != null && data.bitmap != null);
		}

		private void Menu_ViewUpperLeft(object sender, EventArgs e)
		{
			vScrollBar.Value = 0;
			hScrollBar.Value = 0;
			Refresh();
		}

		private void Menu_ViewLowerRight(object sender, EventArgs e)
		{
			// The view goes to the end of each range minus the visible size, but not below
			// Minimum. For example, Maximum 2100 with a 616-wide box gives 1484.
			hScrollBar.Value = Math.Max(hScrollBar.Minimum, hScrollBar.Maximum - pictureBox.Width);
			vScrollBar.Value = Math.Max(vScrollBar.Minimum, vScrollBar.Maximum - pictureBox.Height);
			Refresh();
		}

		private void Menu_AddC1(object sender, EventArgs e)
		{
			if (data == null || data.bitmap == null) {
				return;
			}
			using var form = new FormImgCoordinate() {
				Text = " Enter the C1 coordinate:"
			};

			if (bC1) {
				// A defined corner seeds the dialog with its own degrees, and an undefined one
				// with +1/-1. The pixel always comes from the last mouse press.
				form.SetLongitude(rlon1, mouseX, data.bitmap.Width);
				form.SetLatitude(rlat1, mouseY, data.bitmap.Height);
			} else {
				form.SetLongitude(-1.0, mouseX, data.bitmap.Width);
				form.SetLatitude(+1.0, mouseY, data.bitmap.Height);
			}

			DialogResult result;
			result = form.ShowDialog(this);
			// Confirming replaces the corner, marks it defined and modified, and refreshes the
			// label and the drawing.
			if (result == DialogResult.OK) {
				bModified = true;
				rlat1 = form.GetLatitude();   // Show what the user typed
				rlon1 = form.GetLongitude();
				rx1 = form.GetX();
				ry1 = form.GetY();
				bC1 = true;
				Maximize();
				ShowCoordinates();
				Refresh();
			} else {
				return;
			}
		}

		private void Menu_AddC2(object sender, EventArgs e)
		{
			if (data == null || data.bitmap == null) {
				return;
			}
			using var form = new FormImgCoordinate() {
				Text = " Enter the C2 coordinate:"
			};

			if (bC2) {
				form.SetLongitude(rlon2, mouseX, data.bitmap.Width);
				form.SetLatitude(rlat2, mouseY, data.bitmap.Height);
			} else {
				form.SetLongitude(+1.0, mouseX, data.bitmap.Width);
				form.SetLatitude(-1.0, mouseY, data.bitmap.Height);
			}

			DialogResult result;
			result = form.ShowDialog(this);
			if (result == DialogResult.OK) {
				bModified = true;
				rlat2 = form.GetLatitude();    // Show what the user typed
				rlon2 = form.GetLongitude();
				rx2 = form.GetX();
				ry2 = form.GetY();
				bC2 = true;
				Maximize();
				ShowCoordinates();
				Refresh();
			} else {
				return;
			}
		}

		private void Menu_TweekOpening(object sender, CancelEventArgs e)
		{
			// ValidCoordinates runs here with explanations on, so opening this menu with invalid
			// corners shows a message box.
			menuAdjustSave.Enabled = bC1 && bC2 && ValidCoordinates();
		}

		private void Menu_AdjustC1(object sender, EventArgs e)
		{
			if (!bC1) {
				MessageBox.Show(this, "Please define the initial values of C1",
					"Could not start the C1 adjustment",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			using var form = new FormImgCoordinate() {
				Text = " Enter the C1 coordinate:"
			};

			// Adjusting C1 changes only its degrees: the pixel fields are disabled, and confirming
			// clears the data's polygon list.
			form.SetLongitude(rlon1, rx1, data.bitmap.Width);
			form.SetLatitude(rlat1, ry1, data.bitmap.Height);
			form.pixelX.Enabled = false;   // Prevent changes
			form.pixelY.Enabled = false;

			DialogResult result;
			result = form.ShowDialog(this);
			if (result == DialogResult.OK) {
				if (data != null) {
					data.polyList.Clear();   // Clear any existing custom polygon clip region
				}
				bModified = true;
				rlat1 = form.GetLatitude();
				rlon1 = form.GetLongitude();
				rx1 = form.GetX();
				ry1 = form.GetY();
				bC1 = true;
				Maximize();
				ShowCoordinates();
				Refresh();
			}
			form.pixelX.Enabled = false;
			form.pixelY.Enabled = false;
		}

		private void Menu_AdjustC2(object sender, EventArgs e)
		{
			if (!bC2) {
				MessageBox.Show(this, "Please define the initial values of C2",
					"Could not start the C2 adjustment",
					MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			using var form = new FormImgCoordinate() {
				Text = " Enter the C2 coordinate:"
			};

			// Unlike C1, both pixel fields stay editable here and the polygon list is kept.
			form.SetLongitude(rlon2, rx2, data.bitmap.Width);
			form.SetLatitude(rlat2, ry2, data.bitmap.Height);

			DialogResult result;
			result = form.ShowDialog(this);
			if (result == DialogResult.OK) {
				bModified = true;
				rlat2 = form.GetLatitude();
				rlon2 = form.GetLongitude();
				rx2 = form.GetX();
				ry2 = form.GetY();
				bC2 = true;
				Maximize();
				ShowCoordinates();
				Refresh();
			}
		}

		private void Menu_AdjustSaveAndRedraw(object sender, EventArgs e)
		{
			if (data == null ||
					string.IsNullOrWhiteSpace(data.pathname)) {
				return;
			}

			if (!ValidCoordinates(true)) {
				return;
			}

			string pathname = data.pathname;
			// ".hdr" is appended only when the path does not already contain it anywhere.
			if (!pathname.Contains(".hdr")) {
				pathname += ".hdr";
			}

			// Redraw will close the open hdr and open it again.
			// If you don't save changes to the hdr file, then it
			// will open on the previous unmodified file.

			if (bModified) {
				//  Save increment C1, C2
				ClassForms.formMarinePlotter.ShowWait(true, "Saving hdr-file changes . . .", true, true);
				if (!ClassForms.formImgHeaderEditor.FileSave()) {
					ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
					return;
				}
				ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			}

			// Show the shift immediately

			try {
				// All files are closed and the hdr file is reopened so that the shifted corners
				// appear at once. Failures are only logged.
				ClassForms.formMarinePlotter.FileCloseAll();
				ClassForms.formMarinePlotter.FileOpenIMG(pathname, false);
				ClassForms.formMarinePlotter.ShouldRedraw();
			} catch (System.Exception ex) {
				ClassErrors.Write("Error1428", GetType().Name, string.Format(
					".Menu_AdjustSaveAndRedraw ... {0}", ex.Message));
			}

			// Close this form
			DialogResult = DialogResult.Cancel;
			// Close runs Form_Closing, which hides the form.
			Close();
		}

		private void Menu_ShowMinutes(object sender, EventArgs e)
		{
			menuShowMinutes.Checked = !menuShowMinutes.Checked;
			// The label is rebuilt in the newly chosen format.
			ShowCoordinates();
		}

		private void Menu_Reload(object sender, EventArgs e)
		{
			// Attempt to open the image again. The picturebox might
			// have a ghost image if the image did not open. Force
			// the ghost to disappear.

			if (data.bitmap != null) {
				// The old bitmap is disposed and removed before the header editor is asked to load
				// again, so painting shows "No image data loaded!" in the meantime.
				data.bitmap.Dispose();
				data.bitmap = null;
				Refresh();
			}

			ClassForms.formImgHeaderEditor.LoadImage();
		}

		private void Menu_Refresh(object sender, EventArgs e)
		{
			// Re-calculate the active locations since the hdr header locations
			// they've probably changed during editing.

			ShowCoordinates();
			// Rebuilds the corner label from the current fields and repaints.
			Refresh();
		}
		#endregion

		// *************************
		#region  Help

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			// F1 opens the help for this form.
			ClassHelp.ShowHelp(this, "");
		}
		#endregion

		// ********************
		#region  Form Settings

		protected sealed class Settings : ClassSettings {
			/// <summary>
			/// Per-user form position. The default -1,-1 is passed to
			/// ClassForms.GetValidFormLocation like any stored value.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation {
				get {
					return (Point)this["FormLocation"];
				}
				set {
					this["FormLocation"] = value;
				}
			}

			[UserScopedSetting]
			[DefaultSettingValue("400, 400")]
			public Size FormSize {
				get {
					return (Size)this["FormSize"];
				}
				set {
					this["FormSize"] = value;
				}
			}
		} // ApplicationSettingsBase


		/// <summary>
		/// The constructor reads this instance through LoadFormSettings, and Form_Closing writes it
		/// through SaveFormSettings.
		/// </summary>
		protected FormImgCoordinates.Settings formSettings = new FormImgCoordinates.Settings();

		private void LoadFormSettings()
		{
			// We cannot restore size immediately because
			// the form is not fully initialized.

			formSettings.Reload();

			// GetValidFormLocation receives the size by ref, so any change it makes is also
			// applied as the form size.
			Size size = formSettings.FormSize;

			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);

			Size = size;
		}

		private void SaveFormSettings()
		{
			// Don't save settings if this is a client instance.
			if (ClassForms.formMarinePlotter.ThisIsClient()) {
				// Client instances never write settings, so only the host's position is kept.
				return;
			}

			// We want to save particular value if the state is normal,
			// but not when minimized or maximized.

			WindowState = FormWindowState.Normal;

			// The window state is set to Normal first, so the stored values are the normal bounds,
			// not the minimized or maximized ones.
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}
		#endregion

		// **************
		#region  Buttons

		private void Form_Load(object sender, EventArgs e)
		{
		}

		private void Form_Close(object sender, EventArgs e)
		{
			// Cancel is set before Close, which goes through Form_Closing.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void Form_Okay(object sender, EventArgs e)
		{
			if (ValidCoordinates()) {

				// References [0] and [1] are overwritten with the checked corners. A list with no
				// entries gets both added, and a list with one entry gets C2 added.
				var calcC1 = new ClassPixelLatLonRef(rx1, ry1, rlat1, rlon1);
				var calcC2 = new ClassPixelLatLonRef(rx2, ry2, rlat2, rlon2);
				if (data.references.Count == 0) {
					data.references.Add(calcC1);
					data.references.Add(calcC2);
				} else {
					data.references[0] = calcC1;
					if (data.references.Count > 1) {
						data.references[1] = calcC2;
					} else {
						data.references.Add(calcC2);
					}
				}

				// References are updated only after validation passes. Otherwise a message is
				// shown and the form stays open.
				DialogResult = DialogResult.OK;

				Close();

			} else {
				MessageBox.Show(this, "Invalid geo-reference coordinates.",
					"Could not close the form");
			}
		}

		/// <summary>
		/// e.Cancel is set unconditionally, so every Close call, FormFinalClose included, hides the
		/// form, and the instance and its fields stay available for the next use.
		/// </summary>
		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			SaveFormSettings();

			// Hide this form
			e.Cancel = true;
			Hide();

			if (Owner != null) {
				Owner.Activate();
				// The owner is asked to redraw after activation. A failure is both shown and
				// logged.
				try {
					((FormImgHeaderEditor)Owner).ShouldRedraw();
				}
				catch (System.Exception ex) {
					MessageBox.Show(this, "FormImgCoordinate.Form_Closing\r\nat ShouldRedraw\r\n\r\n" + ex.Message,
						"An unexpected error");
					ClassErrors.Log("Error1429",
			string.Format("FormImgCoordinates.Form_ClosingDrawBasicTiles {0}\r\n{1}",
						ex.Message, ex.StackTrace));
				}
			} else {
				System.Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
			}
		}

		// The main form must call this routine to close.
		public void FormFinalClose()
		{
			Close();
		}

		private void Form_Resize(Object sender, EventArgs e)
		{
			// Each resize re-derives which scroll bars are enabled and resets the view to the
			// upper left.
			UpdateScrollBars();
		}
		#endregion

		#region  Form Generated Code
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container, which holds the tooltip and both
			// context menus.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds every control, sets the designer's ClientSize and 650x650 minimum size, and wires
		/// the handlers above. The picture box's Paint, MouseDown and MouseMove do the drawing and
		/// picking.
		/// </summary>
		private void InitializeComponent() {
			Padding = new Padding(2);
			components = new System.ComponentModel.Container();
			toolTip = new ToolTip(components);
			labelXY = new Label();
			labelC1C2 = new Label();
			contextMenuTweek = new ContextMenuStrip(components);
			menuAdjustC1 = new ToolStripMenuItem();
			menuAdjustC2 = new ToolStripMenuItem();
			toolStripMenuItem2 = new ToolStripSeparator();
			menuAdjustSave = new ToolStripMenuItem();
			buttonClose = new Button();
			pictureBox = new PictureBox();
			contextMenu = new ContextMenuStrip(components);
			menuGotoC1 = new ToolStripMenuItem();
			menuGotoC2 = new ToolStripMenuItem();
			toolStripSeparator1 = new ToolStripSeparator();
			menuC1Add = new ToolStripMenuItem();
			menuC2Add = new ToolStripMenuItem();
			toolStripSeparator2 = new ToolStripSeparator();
			menuShowMinutes = new ToolStripMenuItem();
			menuReload = new ToolStripMenuItem();
			menuRefresh = new ToolStripMenuItem();
			hScrollBar = new HScrollBar();
			vScrollBar = new VScrollBar();
			labelPathname = new Label();
			openFileDialog = new OpenFileDialog();
			saveFileDialog = new SaveFileDialog();
			labelInfo = new Label();
			labelText = new Label();
			labelLoadingImage = new Label();
			buttonOkay = new Button();
			contextMenuTweek.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pictureBox)).BeginInit();
			contextMenu.SuspendLayout();
			SuspendLayout();
			// 
			// labelXY
			// 
			labelXY.BorderStyle = BorderStyle.Fixed3D;
			labelXY.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			labelXY.Location = new Point(1, 1);
			labelXY.Name = "labelXY";
			labelXY.Size = new Size(147, 23);
			labelXY.TabIndex = 1;
			labelXY.Text = "00000X, 00000Y";
			labelXY.TextAlign = ContentAlignment.MiddleCenter;
			toolTip.SetToolTip(labelXY, "Pixel (x,y)");
			// 
			// labelC1C2
			// 
			labelC1C2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelC1C2.BorderStyle = BorderStyle.Fixed3D;
			labelC1C2.ContextMenuStrip = contextMenuTweek;
			labelC1C2.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			labelC1C2.Location = new Point(1, 29);
			labelC1C2.Name = "labelC1C2";
			labelC1C2.Size = new Size(550, 23);
			labelC1C2.TabIndex = 3;
			labelC1C2.TextAlign = ContentAlignment.MiddleLeft;
			toolTip.SetToolTip(labelC1C2, "Image (x,y) | (lat,lon) \r\n\r\nTo open adjustment menu,\r\nclick mouse right-button\r\non this C1/C2 window.");
			// 
			// contextMenuTweek
			// 
			contextMenuTweek.Items.AddRange(new ToolStripItem[] { menuAdjustC1, menuAdjustC2, toolStripMenuItem2, menuAdjustSave });
			contextMenuTweek.Name = "contextMenu";
			contextMenuTweek.Size = new Size(194, 76);
			toolTip.SetToolTip(contextMenuTweek, "Save the hdr changes, \r\nre-open and display \r\nthe image.");
			contextMenuTweek.Opening += Menu_TweekOpening;
			// 
			// menuAdjustC1
			// 
			menuAdjustC1.Name = "menuAdjustC1";
			menuAdjustC1.Size = new Size(193, 22);
			menuAdjustC1.Text = "Adjust C&1 (upper left)";
			menuAdjustC1.ToolTipText = "Adjust C1";
			menuAdjustC1.Click += Menu_AdjustC1;
			// 
			// menuAdjustC2
			// 
			menuAdjustC2.Name = "menuAdjustC2";
			menuAdjustC2.Size = new Size(193, 22);
			menuAdjustC2.Text = "Adjust C&2 (lower right)";
			menuAdjustC2.ToolTipText = "Adjust C2";
			menuAdjustC2.Click += Menu_AdjustC2;
			// 
			// toolStripMenuItem2
			// 
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new Size(190, 6);
			// 
			// menuAdjustSave
			// 
			menuAdjustSave.Enabled = false;
			menuAdjustSave.Name = "menuAdjustSave";
			menuAdjustSave.Size = new Size(193, 22);
			menuAdjustSave.Text = "&Save and redraw...";
			menuAdjustSave.ToolTipText = "Save and redraw";
			menuAdjustSave.Click += Menu_AdjustSaveAndRedraw;
			// 
			// buttonClose
			// 
			buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(556, 29);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new Size(75, 23);
			buttonClose.TabIndex = 0;
			buttonClose.Text = "Cancel";
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += Form_Close;
			// 
			// pictureBox
			// 
			pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pictureBox.BorderStyle = BorderStyle.Fixed3D;
			pictureBox.ContextMenuStrip = contextMenu;
			pictureBox.Location = new Point(6, 68);
			pictureBox.Name = "pictureBox";
			pictureBox.Size = new Size(616, 524);
			pictureBox.TabIndex = 2;
			pictureBox.TabStop = false;
			pictureBox.Paint += PictureBox_Paint;
			pictureBox.MouseDown += Mouse_Down;
			pictureBox.MouseMove += Mouse_Move;
			// 
			// contextMenu
			// 
			contextMenu.Items.AddRange(new ToolStripItem[] { menuGotoC1, menuGotoC2, toolStripSeparator1, menuC1Add, menuC2Add, toolStripSeparator2, menuShowMinutes, menuReload, menuRefresh });
			contextMenu.Name = "contextMenu";
			contextMenu.Size = new Size(194, 170);
			contextMenu.Opening += Menu_Opening;
			// 
			// menuGotoC1
			// 
			menuGotoC1.Name = "menuGotoC1";
			menuGotoC1.Size = new Size(193, 22);
			menuGotoC1.Text = "&Upper-left chart view";
			menuGotoC1.ToolTipText = "Shift chart to \r\nupper-left.";
			menuGotoC1.Click += Menu_ViewUpperLeft;
			// 
			// menuGotoC2
			// 
			menuGotoC2.Name = "menuGotoC2";
			menuGotoC2.Size = new Size(193, 22);
			menuGotoC2.Text = "&Lower-right chart view";
			menuGotoC2.ToolTipText = "Shift chart to \r\nlower-right.";
			menuGotoC2.Click += Menu_ViewLowerRight;
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new Size(190, 6);
			// 
			// menuC1Add
			// 
			menuC1Add.Name = "menuC1Add";
			menuC1Add.Size = new Size(193, 22);
			menuC1Add.Text = "Add C&1 (upper-left)";
			menuC1Add.ToolTipText = "Add a reference at C1 \r\nThe (lat,lon) is for the \r\npixel where you clicked.";
			menuC1Add.Click += Menu_AddC1;
			// 
			// menuC2Add
			// 
			menuC2Add.Name = "menuC2Add";
			menuC2Add.Size = new Size(193, 22);
			menuC2Add.Text = "Add C&2 (lower-right)";
			menuC2Add.ToolTipText = "Add a reference at C2 \r\nThe (lat,lon) is for the \r\npixel where you clicked.";
			menuC2Add.Click += Menu_AddC2;
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new Size(190, 6);
			// 
			// menuShowMinutes
			// 
			menuShowMinutes.Name = "menuShowMinutes";
			menuShowMinutes.Size = new Size(193, 22);
			menuShowMinutes.Text = "&Show minutes";
			menuShowMinutes.ToolTipText = "If checked, show \r\nD M.mmmmmm \r\n\r\nIf unchecked, show \r\nD.ddddddd";
			menuShowMinutes.Click += Menu_ShowMinutes;
			// 
			// menuReload
			// 
			menuReload.Name = "menuReload";
			menuReload.Size = new Size(193, 22);
			menuReload.Text = "Re&load";
			menuReload.ToolTipText = "Reload the image \r\nof the currently \r\nopen hdr-file.";
			menuReload.Click += Menu_Reload;
			// 
			// menuRefresh
			// 
			menuRefresh.Name = "menuRefresh";
			menuRefresh.Size = new Size(193, 22);
			menuRefresh.Text = "&Refresh";
			menuRefresh.ToolTipText = "Refresh the drawing";
			menuRefresh.Click += Menu_Refresh;
			// 
			// hScrollBar
			// 
			hScrollBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			hScrollBar.Location = new Point(1, 595);
			hScrollBar.Name = "hScrollBar";
			hScrollBar.Size = new Size(616, 12);
			hScrollBar.TabIndex = 7;
			hScrollBar.ValueChanged += Scroll_HorizontalValueChanged;
			// 
			// vScrollBar
			// 
			vScrollBar.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			vScrollBar.Location = new Point(620, 68);
			vScrollBar.Name = "vScrollBar";
			vScrollBar.Size = new Size(12, 524);
			vScrollBar.TabIndex = 8;
			vScrollBar.ValueChanged += Scroll_VerticalValueChanged;
			// 
			// labelPathname
			// 
			labelPathname.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelPathname.BorderStyle = BorderStyle.Fixed3D;
			labelPathname.Location = new Point(154, 1);
			labelPathname.Name = "labelPathname";
			labelPathname.Size = new Size(397, 23);
			labelPathname.TabIndex = 2;
			labelPathname.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// openFileDialog
			// 
			openFileDialog.DefaultExt = "hdr";
			openFileDialog.Filter = "Image Header(*.hdr)|*.hdr|All Files(*.*)|*.*";
			// 
			// labelInfo
			// 
			labelInfo.AutoSize = true;
			labelInfo.Location = new Point(-2, 52);
			labelInfo.Name = "labelInfo";
			labelInfo.Size = new Size(396, 13);
			labelInfo.TabIndex = 4;
			labelInfo.Text = "Press F1 for Help.  To open menu, click mouse right button on the plot at C1 or C2.";
			// 
			// labelText
			// 
			labelText.AutoSize = true;
			labelText.BackColor = Color.Yellow;
			labelText.BorderStyle = BorderStyle.FixedSingle;
			labelText.Location = new Point(12, 95);
			labelText.Name = "labelText";
			labelText.Size = new Size(32, 28);
			labelText.TabIndex = 5;
			labelText.Text = "text\r\npoint";
			labelText.Visible = false;
			// 
			// labelLoadingImage
			// 
			labelLoadingImage.Anchor = AnchorStyles.Top;
			labelLoadingImage.AutoSize = true;
			labelLoadingImage.BackColor = Color.Yellow;
			labelLoadingImage.BorderStyle = BorderStyle.FixedSingle;
			labelLoadingImage.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, 0);
			labelLoadingImage.Location = new Point(188, 93);
			labelLoadingImage.Name = "labelLoadingImage";
			labelLoadingImage.Size = new Size(258, 22);
			labelLoadingImage.TabIndex = 6;
			labelLoadingImage.Text = "Loading image . . . please wait.";
			labelLoadingImage.Visible = false;
			// 
			// buttonOkay
			// 
			buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonOkay.DialogResult = DialogResult.OK;
			buttonOkay.Location = new Point(556, 1);
			buttonOkay.Name = "buttonOkay";
			buttonOkay.Size = new Size(75, 23);
			buttonOkay.TabIndex = 9;
			buttonOkay.Text = "Okay";
			buttonOkay.UseVisualStyleBackColor = true;
			buttonOkay.Click += Form_Okay;
			// 
			// FormImgCoordinates
			// 
			AcceptButton = buttonOkay;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new Size(634, 611);
			Controls.Add(buttonOkay);
			Controls.Add(labelC1C2);
			Controls.Add(labelLoadingImage);
			Controls.Add(labelText);
			Controls.Add(labelInfo);
			Controls.Add(vScrollBar);
			Controls.Add(labelPathname);
			Controls.Add(hScrollBar);
			Controls.Add(pictureBox);
			Controls.Add(labelXY);
			Controls.Add(buttonClose);
			MinimumSize = new Size(650, 650);
			Name = "FormImgCoordinates";
			ShowIcon = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.Manual;
			Text = " Image Reference Coordinates";
			FormClosing += Form_Closing;
			Load += Form_Load;
			HelpRequested += Help_Requested;
			Resize += Form_Resize;
			contextMenuTweek.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pictureBox)).EndInit();
			contextMenu.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
