/*
 * Draws the map's tile overlays and drives the Display menu of the main plot form.
 * GetCenterTileOrigin turns the window centre into the pixel origin of the 256-pixel tile under
 * it; the grid, highlight and selected-tile drawers step from that origin across the window.
 * Overlay drawers paint onto a clone from ClassBitmaps.GetOverlayClone and push it with SetImage.
 * Long loops call DoPendingEvents so the UI keeps responding, and they stop when bTerminate is
 * set. Most Display_ handlers push the current view first, then set a centre and a plot scale
 * taken from formAutoScaling or from a fitted rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Printing;

namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form
	{
		public Point GetCenterTileOrigin()
		{
			// The scale is cut to a whole level and written back, so the map and every tile grid
			// below work on the same integer level.
			int scale = (int)MP.GetScale();
			MP.SetScale(scale);

			double Xorigin = W / 2.0;
			double Yorigin = H / 2.0;

			double lat = GetLatFromY(Yorigin);
			double lon = GetLonFromX(Xorigin);

			// The centre is recomputed from the window midpoint and stored before the tile
			// position is taken, so the origin matches what is on screen.
			MP.SetCenter(lat, lon);

			ClassTilePosition TPos = ClassTiles.WorldToTilePos(lat, lon, scale, false);

			// Only the fractional part of the tile position moves the origin. Example: centre X
			// 400 with tile X 10.25 gives 400 - 0.25 * 256 = 336, the left edge of tile 10.
			Xorigin -= 256.0 * (TPos.X - (int)TPos.X);
			Yorigin -= 256.0 * (TPos.Y - (int)TPos.Y);

			return new Point((int)Xorigin, (int)Yorigin);
		}

		public void DrawTileLocationHighlight(int x, int y)
		{
			Point Torigin = GetCenterTileOrigin();

			// Step the origin back whole tiles until it is at or left of and above the window
			// edge, so the loops below cover every tile that is partly visible.
			while (Torigin.X > 0)
			{
				Torigin.X -= 256;
			}

			while (Torigin.Y > 0)
			{
				Torigin.Y -= 256;
			}

			for (float Tx = Torigin.X; Tx < W; Tx += 256)
			{
				// A column is skipped unless x lies within it; both edges count, so a point on a
				// shared border matches the first column tested.
				if ((x < Tx) || (Tx + 256 < x))
				{
					continue;
				}

				for (float Ty = Torigin.Y; Ty < H; Ty += 256)
				{
					if ((y < Ty) || (Ty + 256 < y))
					{
						continue;
					}

					// The same tile as the last highlight returns early, so moving the mouse
					// inside one tile does not redraw the overlay.
					if ((Tx == priortileLocationCx) && (Ty == priortileLocationCy))
					{

						return;  // No change
					}

					Bitmap bitmapOverlay = ClassBitmaps.GetOverlayClone();

					using (Graphics g = ClassDisplay.GetGraphics(bitmapOverlay))
					{
						using (Pen pen = new Pen(Color.Orange, 3f))
						{
							// The rectangle is drawn 2 pixels outside the tile on each side so the
							// orange border does not cover the grid line.
							g.DrawRectangle(pen, Tx - 2, Ty - 2, 256 + 4, 256 + 4);
						}

						// The stored corner is what the early return above compares against on the
						// next call.
						priortileLocationCx = Tx;
						priortileLocationCy = Ty;
					}

					SetImage(bitmapOverlay, false);

					return;
				}
			}
		}

		public void DrawSelectedTileLocations(Graphics g, bool bClip = false)
		{
			// The busy flag set here is what makes the other overload return at once while this
			// draw is under way, since DoPendingEvents below can re-enter the UI.
			drawSelectedTileLocationsBusy = true;

			UseWaitCursor = true;

			using (Pen penRed5 = new Pen(Color.Red, 5f))
			{
				Point Torigin = GetCenterTileOrigin();

				// The plain grid with tile numbers is drawn first, so the red selections lie on
				// top of it.
				DrawBasicTileLocations(g);

				foreach (string key in ClassTiles.SelectedTileLocations.Keys)
				{
					DoPendingEvents();

					if (bTerminate)
					{
						break;
					}

					ClassTileLocation TL = ClassTiles.SelectedTileLocations[key];

					// Only selections at the current whole level are drawn; those at other levels
					// are skipped.
					if (TL.Z != (int)MP.GetScale())
					{
						continue;
					}

					float Left = 0;
					float Top = 0;

					if (ClassTiles.GetTileDrawPoint(Torigin, TL, ref Left, ref Top) == false)
					{
						continue;
					}

					// With clipping on, a tile that is not wholly inside the window is skipped;
					// without it, only tiles wholly off screen are skipped by the checks that
					// follow.
					if (bClip)
					{
						if (Left < 0)
						{
							continue;
						}

						if (Top < 0)
						{
							continue;
						}

						if (Left + 256 >= W)
						{
							continue;
						}

						if (Top + 256 >= H)
						{
							continue;
						}
					}

					if (Left <= -256)
					{
						continue;
					}

					if (Top <= -256)
					{
						continue;
					}

					if (Left >= W)
					{
						continue;
					}

					if (Top >= H)
					{
						continue;
					}

					g.DrawRectangle(penRed5, Left, Top, 256, 256);
				}

				drawSelectedTileLocationsBusy = false;

				UseWaitCursor = false;
			}
		}

		/// <summary>
		/// Draws the selected tiles onto a fresh overlay clone. With force false, it draws them
		/// only while the tile cache form is selecting locations and its level equals the current
		/// scale.
		/// </summary>
		public void DrawSelectedTileLocations(bool force = false, bool bClip = false)
		{
			// No need to update the map while it is being redrawn.
			if (drawSelectedTileLocationsBusy)
			{
				return;  // If the system is busy, then try the next increment
			}

			drawSelectedTileLocationsBusy = true;

			Bitmap bitmap = ClassBitmaps.GetOverlayClone();

			using (Graphics g = ClassDisplay.GetGraphics(bitmap))
			{
				// With no selections nothing is drawn or shown; otherwise the clone is shown even
				// when neither draw branch ran, which leaves an overlay without the red marks.
				if (ClassTiles.SelectedTileLocations.Count > 0)
				{
					if( force == true)
					{
						DrawSelectedTileLocations(g, bClip);
					}
					else if ( ClassForms.formNciTileCache.SelectTileLocations() && ( (int)ClassForms.formNciTileCache.numericLevel.Value == (int)MP.GetScale() ) )
					{
						DrawSelectedTileLocations(g, bClip);
					}

					SetImage(bitmap, false);
				}
			}

			drawSelectedTileLocationsBusy = false;
		}

		/// <summary>
		/// Draws one grid cell per 256-pixel tile over the whole window, each labelled with its
		/// tile column and row in the colour from tileMatrixColorDialog.
		/// </summary>
		private void DrawBasicTileLocations(Graphics g)
		{
			Point Torigin = GetCenterTileOrigin();

			while (Torigin.X > 0)
			{
				Torigin.X -= 256;
			}

			while (Torigin.Y > 0)
			{
				Torigin.Y -= 256;
			}

			int scale = (int)MP.GetScale();

			for (float Tx = Torigin.X; Tx < W; Tx += 256)
			{
				// The tile number is taken at the cell centre (+128), away from its edges, so
				// rounding at a border cannot give the neighbour's number.
				double lon = GetLonFromX(Tx + 128);

				for (float Ty = Torigin.Y; Ty < H; Ty += 256)
				{
					ClassTilePosition TPos = ClassTiles.WorldToTilePos(GetLatFromY(Ty + 128), lon, scale, false);

					string Text = $"{(int)TPos.X},{(int)TPos.Y}";

					using (Brush brush = new SolidBrush(tileMatrixColorDialog.Color))
					{
						using (Font font = new Font(FontFamily.GenericSerif, 10f))
						{
							g.DrawString(Text, font, brush, Tx + 1, Ty + 1);
						}

						using (Pen pen2 = new Pen(tileMatrixColorDialog.Color))
						{
							g.DrawRectangle(pen2, Tx, Ty, 256, 256);
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws every scanned tile location as a translucent red square sized to its level,
		/// showing progress by level and refreshing the screen as it goes.
		/// </summary>
		private void DrawScannedTileLocations(Graphics g, Bitmap bmp)
		{
			ShowWait(true, "Preparing to draw tile locations . . . please wait", false, false);

			uint count = 0;

			int scale = (int)MP.GetScale();

			int prevz = -1;

			List<int> Lz = new List<int>();

			// First pass only collects the distinct levels, which sets the pen's transparency
			// before anything is drawn.
			foreach (string key in ClassTiles.ScannedTileLocationList.Keys)
			{
				ClassTileLocation TL = ClassTiles.ScannedTileLocationList[key];

				if (!Lz.Contains(TL.Z))
				{
					Lz.Add(TL.Z);
				}
			}

			if (Lz.Count == 0)
			{
				MessageBox.Show(this, "No levels selected.", "Could not scan for tiles.");

				return;
			}

			// Alpha is 255 split over the levels, so overlapping levels build up colour. Example:
			// 2 levels give alpha 127, 4 give 63; 5 or more use a fixed 52.
			if (Lz.Count < 5)
			{
				penRed4 = new Pen(Color.FromArgb(255 / Lz.Count, Color.Red));
			}
			else
			{
				penRed4 = new Pen(Color.FromArgb(052, Color.Red));
			}
			
			ProgressBarSetMaximum(21); // Could be zero to 20 based on scale

			foreach (string key in ClassTiles.ScannedTileLocationList.Keys)
			{
				DoPendingEvents();

				if (bTerminate)
				{
					break;
				}
				
				ClassTileLocation TL = ClassTiles.ScannedTileLocationList[key];

				// The wait text and progress bar change only when the level differs from the
				// previous entry; the bar's value is the level number itself.
				if (prevz != TL.Z)
				{
					ShowWait(true, $"Drawing level {TL.Z} tile locations . . . please wait", true, true);

					ProgressBarSetValue(prevz = TL.Z);
				}

				ClassCoordinate c = ClassTiles.TileToWorldPos(TL.X, TL.Y, TL.Z);

				float Lx = GetXfromLon(c.lon);

				float Ty = GetYfromLat(c.lat);

				int cpixels = 256;

				// On screen a tile is 256 pixels halved for each level deeper than the current
				// one. Example: tile level 14 at scale 12 gives 64 pixels. A tile at a coarser
				// level is doubled for each level coarser than the current one instead.
				int dz = TL.Z - scale;
				// For a coarser tile the shift goes the other way, e.g. level 10 at scale 12 gives
				// 256 << 2 = 1024 pixels.
				cpixels = (dz >= 0) ? (cpixels >> dz) : (cpixels << -dz);

				// Very deep levels would shrink to zero pixels, so the size is held at 1 to keep
				// each location visible.
				if (cpixels < 1)
				{
					cpixels = 1;
				}

				if (Lx + cpixels < 0)
				{
					continue;
				}

				if (Lx > W)
				{
					continue;
				}

				if (Ty + cpixels < 0)
				{
					continue;
				}

				if (Ty > H)
				{
					continue;
				}

				g.DrawRectangle(penRed4, Lx, Ty, cpixels, cpixels);

				// Every 200 drawn squares the bitmap is shown, so the user sees progress on large
				// scans.
				if (((++count) % 200) == 0)
				{
					SetImage(bmp, true);
				}

			}

			ShowWait(false, "", true, true);
		}

		/// <summary>
		/// Outlines the tile cache selection rectangle in orange; nothing is drawn while no
		/// selection exists.
		/// </summary>
		private void DrawScannedTileLocationRectangle(Graphics g)
		{
			if (TileCacheSelectionRectangle != null)
			{
				float Left = GetXfromLon(TileCacheSelectionRectangle.West);
				float Top = GetYfromLat(TileCacheSelectionRectangle.North);
				float Right = GetXfromLon(TileCacheSelectionRectangle.East);
				float Bottom = GetYfromLat(TileCacheSelectionRectangle.South); ;

				// Screen Y grows downward, so Bottom - Top is positive when North lies above
				// South.
				g.DrawRectangle(Pens.Orange, Left, Top, Right - Left, Bottom - Top);
			}
		}

		/// <summary>
		/// Draws the coastline with a thin red pen, or a 3-pixel red pen when highlighted; an
		/// exception is logged through ClassErrors rather than passed on.
		/// </summary>
		private void DrawCoastlineCoordinates(Graphics g, bool highlight = false)
		{
			try
			{
				if (highlight)
				{
					using (Pen pen = new Pen(Color.Red, 3f))
					{
						DrawCoastline(g, pen);
					}
				}
				else
				{
					DrawCoastline(g, Pens.Red);
				}
			}
			catch (Exception exception)
			{
				ClassErrors.Write("Error0365", "FormMarinePlotter", $".DrawCoastlineSegments ... {exception.Message}\r\n{exception.StackTrace}");
			}
		}

		/// <summary>
		/// Plots each coastline coordinate as a 1-pixel square, skipping points outside the window.
		/// </summary>
		private void DrawCoastline(Graphics g, Pen pen)
		{
			
			List<ClassCoordinate> c = ClassCoastline.Coordinates;

			if (c.Count == 0)
			{
				return;
			}

			int k = 0;
			int numit = 0;

			foreach (ClassCoordinate XY in c)
			{
				// Every 10000 points the UI message queue is run and bTerminate checked, so a long
				// coastline can be cancelled.
				if (++k > 9999)
				{
					numit += k;

					Application.DoEvents();

					if (bTerminate)
					{
						return;  // Emergency exit
					}

					k = 0;
				}

				// Longitude is tested first, so points off screen to the side skip the latitude
				// conversion.
				float X = GetXfromLon(XY.lon);

				if (X < 0)
				{
					continue;
				}

				if (X > W)
				{
					continue;
				}

				float Y = GetYfromLat(XY.lat);

				if (Y < 0)
				{
					continue;
				}

				if (Y > H)
				{
					continue;
				}

				g.DrawRectangle(pen, X, Y, 1, 1);  // Coastline line or point
			}
		}

		/// <summary>
		/// The view is pushed before the centre and scale change, so the saved view is the one the
		/// user was looking at.
		/// </summary>
		public void DisplayLocation(double lat, double lon, int scale)
		{
			PushCurrentView();

			SetCenter(lat, lon, true);

			SetPlotScale(scale, true);
		}

		public void ChartControlScriptEnabled(bool value)
		{
			menuChartControlScript.Checked = value;
		}

		public void SetNameLocationsMenu(bool enabled)
		{
			ClearMouseModal();

			if (enabled)
			{
				ClassForms.formNamedLocation.buttonAdd.Checked = true;

				plot.ContextMenuStrip = contextNamedLocations;

				plotButtonX.Enabled = true;

				ShouldDrawNewOverlay();
			}
		}

		/// <summary>
		/// Returns the selected tile type name when it contains "GoogleMaps" and automatic tile
		/// download is checked, else an empty string; passing false instead turns automatic
		/// download off.
		/// </summary>
		public string DownloadGoogleMapsSatelliteImagesAutomatically(bool value)
		{
			// Calls from another thread are re-run on the UI thread through Invoke, because the
			// menu controls read here belong to that thread.
			if (contextMenuStrip.InvokeRequired)
			{
				DownloadGoogleMapsSatelliteImagesAutomaticallyDelegate d = new DownloadGoogleMapsSatelliteImagesAutomaticallyDelegate(DownloadGoogleMapsSatelliteImagesAutomatically);

				return (string)Invoke(d, new object[] { value });
			}
			else
			{
				if (value)
				{
					string tileType = (string)menuSelectDownloadTileType2.SelectedItem;

					if (tileType.Contains("GoogleMaps") && tileDownloadAutomatically.Checked)
					{
						return tileType;
					}
					else
					{
						return "";
					}
				}
				else
				{
					DownloadTilesAutomatically(false);

					return "";
				}
			}
		}

		/// <summary>
		/// Stores the rectangle to fill and asks for a new overlay; the rectangle is drawn by the
		/// overlay code, not here.
		/// </summary>
		public void FillChartRectangle(ClassRectangleLatLon R)
		{
			fillChartRectangle = R;

			ShouldDrawNewOverlay();
		}

		public bool IsMouseInPlotWindow()
		{
			return bMouseInPlotWindow;
		}

		public bool ViewCoastline
		{
			set
			{
				viewCoastline.Checked = value;
			}
			get
			{
				return viewCoastline.Checked;
			}
		}

		public bool NcoEnabled
		{
			get
			{
				return tilesNcoDraw.Checked;
			}
		}

		/// <summary>
		/// Asks to save only when the NCO data was modified; with exporting true, the question is
		/// prefixed with a note about saving before export.
		/// </summary>
		public void NcoShouldSave(bool exporting = false)
		{
			if (NCO.Modified)
			{
				string extra = "";

				if (exporting)
				{
					extra = "Save changes before exporting.\r\n\r\n";
				}

				if ( MessageBox.Show(this, $"{extra}Do you want to save the NCO changes?", "The NCO data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					NCO_Save(null, null);
				}
			}
		}

		/// <summary>
		/// Turns on rectangle selection mode and blocks the caller in a message loop until the
		/// selection ends, which the loop detects when plotButtonX is disabled, or until bTerminate
		/// is set.
		/// </summary>
		public void SelectRectangle()
		{
			ClearMouseModal();

			plotButtonX.Enabled = true;
			plotButtonZR.Checked = true;
			plotButtonZR.Image = bitmapImageZrOn;

			Activate();

			// The terminate flag is cleared first so a stale request does not end the loop at
			// once.
			ShouldTerminate(false);

			while (bTerminate == false)
			{
				if( plotButtonX.Enabled == false)
				{
					break;
				}

				DoPendingEvents();

				// Sleep(0) gives up the rest of the time slice so the loop does not hold the
				// thread between event batches.
				Thread.Sleep(0);
			}

			ShowWait(false, "", true, true);
		}

		/**
		 ** \brief Request MarinePlotter to exit and not start up.
		 **/
		public void ExitMarinePlotter()
		{
			bLoadFailureExit = true;  // Request to exit.

			Application.Exit();

			Close();
		}

		/// <summary>
		/// Checks the rectangle menu item of the given chart type and unchecks those of the other
		/// three; only that type's by-purpose item is set to selected.
		/// </summary>
		public void SetPurposeType(ChartType chartType, bool selected)
		{
			menuEncDrawRectangles.Checked = false;
			menuMcgDrawRectangles.Checked = false;
			menuRncDrawRectangles.Checked = false;
			menuImgDrawRectangles.Checked = false;

			if (chartType == ChartType.ENC)
			{
				menuEncDrawRectanglesByPurpose.Checked = selected;

				menuEncDrawRectangles.Checked = true;
			}
			else if (chartType == ChartType.MCG)
			{
				menuMcgDrawRectanglesByPurpose.Checked = selected;

				menuMcgDrawRectangles.Checked = true;
			}
			else if (chartType == ChartType.RNC)
			{
				menuRncDrawRectanglesByPurpose.Checked = selected;

				menuRncDrawRectangles.Checked = true;
			}
			else if (chartType == ChartType.IMG)
			{
				menuImgDrawRectanglesByPurpose.Checked = selected;

				menuImgDrawRectangles.Checked = true;
			}

			// Turning the type off also drops the displayed chart rectangles, their data and the
			// selected rectangle, so nothing stale stays on the overlay.
			if (selected == false)
			{
				ChartDisplayRectangleList.Clear();

				selectedChartRectangle = null;

				ChartDisplayDataList.Clear();
			}

			ShouldDrawNewOverlay();
		}

		/// <summary>
		/// Refreshes the Display menu each time it opens, enabling each item only when the data it
		/// shows exists.
		/// </summary>
		private void Display_DropDownOpening(object sender, EventArgs e)
		{
			if (ClassRoute.IsTracer)
			{
				//  Tracer or Route of ships

				menuDisplayRoute.Text = "&Tracer";
			}
			else
			{
				menuDisplayRoute.Text = "&Route";
			}

			menuDisplayCurrentAlarm.Enabled = AlarmExists();

			if (menuDisplayCurrentAlarm.Enabled)
			{
				menuDisplayCurrentAlarm.BackColor = Color.Yellow;
			}
			else
			{
				menuDisplayCurrentAlarm.BackColor = SystemColors.Control;
			}

			menuDisplayAnchorage.Enabled = ClassForms.formAlarmAnchor.IsEnabled();

			menuDisplayWaypoint.Enabled = (ClassWaypoints.SelectedWaypoint != null);

			menuDisplayWaypoints.Enabled = (menuViewWaypoints.Checked == true) && (ClassWaypoints.points.Count > 0);

			menuDisplayGoto.Enabled = (ClassWaypoints.NextWaypoint != null);

			menuDisplayRoute.Enabled = ClassRoute.points.Count > 0;

			menuDisplayTrack.Enabled = ClassRoute.IsTracer && (ClassTrack.currentTrack.segments.Count > 0);

			// Following and viewing the vessel need GPS enabled with a valid fix; the follow
			// button on the plot is tied to the same state.
			menuDisplayVessel.Enabled = ClassGPS.BEnabled && ClassGPS.IsValidFix();

			menuDisplayFollowingVessel.Enabled = menuDisplayVessel.Enabled;

			menuDisplayFollowing.Enabled = menuDisplayVessel.Enabled;

			plotButtonFV.Enabled = menuDisplayVessel.Enabled;

			// Without a usable fix both follow checks are cleared; otherwise the menu item mirrors
			// the enabled setting.
			if (!menuDisplayFollowingVessel.Enabled)
			{
				menuDisplayFollowingVesselEnabled.Checked = false;
				menuDisplayFollowingVessel.Checked = false;
			} else
			{
				menuDisplayFollowingVessel.Checked = menuDisplayFollowingVesselEnabled.Checked;
			}
		}

		/// <summary>
		/// True when any alarm flag is set, any CPA or proximity alarm list has entries, or an
		/// enabled GPS or AIS has lost its fix or signal.
		/// </summary>
		public bool AlarmExists()
		{
			if (bAlarmDepth)
			{
				return true;
			}

			if (bAlarmAnchor)
			{
				return true;
			}

			if (bAlarmArrival)
			{
				return true;
			}

			if (bAlarmProximity)
			{
				return true;
			}

			if (bAlarmDeparture)
			{
				return true;
			}

			if (bAlarmCrossTrack)
			{
				return true;
			}

			if (ClassCPA.alarms.Count > 0)
			{
				return true;
			}

			if (proximityAisAlarmDataList.Count > 0)
			{
				return true;
			}

			if (proximityEncAlarmDataList.Count > 0)
			{
				return true;
			}

			if ( ClassGPS.BEnabled && ClassGPS.BLostFix)
			{
				return true;
			}

			if (ClassAIS.BEnabled && ClassAIS.bLostSignal )
			{
				return true;
			}

			return false;
		}

		

		private void Display_ChartControlScript(object sender, EventArgs e)
		{
			ClassForms.formChartControlScript.Activate();

			ClassForms.formChartControlScript.Show();

			if( ClassForms.formChartControlScript.WindowState == FormWindowState.Minimized)
			{
				ClassForms.formChartControlScript.WindowState = FormWindowState.Normal;
			}
		}

		private void Display_AutoScaleSettings(object sender, EventArgs e)
		{
			ClassForms.formAutoScaling.Show();

			ClassForms.formAutoScaling.Activate();

			if (ClassForms.formAutoScaling.WindowState == FormWindowState.Minimized)
			{
				ClassForms.formAutoScaling.WindowState = FormWindowState.Normal;
			}
		}

		private void Display_VesselSettings(object sender, EventArgs e)
		{
			ClassForms.formVesselSettings.Show();

			ClassForms.formVesselSettings.Activate();

			if (ClassForms.formVesselSettings.WindowState == FormWindowState.Minimized)
			{
				ClassForms.formVesselSettings.WindowState = FormWindowState.Normal;
			}
		}

		private void Display_RangeRingSettings(object sender, EventArgs e)
		{
			ClassForms.formRangeRing.Show(); 
		}

		/// <summary>
		/// Toggles vessel following. Turning it off re-enables the automatic tile download
		/// controls; turning it on with automatic download active calls UseAutomaticTileDownload.
		/// </summary>
		private void Display_FollowVesselEnabled(object sender, EventArgs e)
		{
			menuDisplayFollowingVesselEnabled.Checked = !menuDisplayFollowingVesselEnabled.Checked;

			if (menuDisplayFollowingVesselEnabled.Checked)
			{
				if (ClassTiles.bAutomaticDownload)
				{
					UseAutomaticTileDownload();
				}
			}
			else
			{
				plotButtonDownloadTilesAutomatically.Enabled = true;

				tileDownloadAutomatically.Enabled = true;
			}

			// Notify is false here, so a change from the menu does not open the not-following
			// form.
			SetFollowing(menuDisplayFollowingVesselEnabled.Checked, false);

			ShouldTerminate(false);

			ShouldRedraw();
		}

		private void Display_FollowVesselProgress(object sender, EventArgs e)
		{
			DoPendingEvents();

			// Progress and centered follow modes are kept opposite to each other by each handler.
			menuDisplayFollowingVesselProgress.Checked = !menuDisplayFollowingVesselProgress.Checked;


			menuDisplayFollowingVesselCentered.Checked = !menuDisplayFollowingVesselProgress.Checked;

			if (menuDisplayFollowingVesselProgress.Checked)
			{
				SetPaintMode(PaintMode.StartRedraw);

				SetFollowing(true, false);
			}
		}

		private void Display_FollowVesselCentered(object sender, EventArgs e)
		{
			DoPendingEvents();

			menuDisplayFollowingVesselCentered.Checked = !menuDisplayFollowingVesselCentered.Checked;


			menuDisplayFollowingVesselProgress.Checked = !menuDisplayFollowingVesselCentered.Checked;


			// Centered following turns automatic download off when following is enabled.
			if (menuDisplayFollowingVesselEnabled.Checked)
			{
				EnableAutomaticDownload(false);
			}

			if (menuDisplayFollowingVesselCentered.Checked)
			{
				SetFollowing(true, false);

				// The vessel's fix becomes the map centre, and its pixel position is stored as the
				// prior follow point that later moves are measured from.
				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				SetCenter(lat, lon, false);

				int x = (int)GetXfromLon(lon);
				int y = (int)GetYfromLat(lat);

				priorFollowVesselPoint.X = x;
				priorFollowVesselPoint.Y = y;

				SetPaintMode(PaintMode.StartRedraw);
			}
		}

		/// <summary>
		/// Sets the follow flag and plot button image. Starting to follow disables the anchor
		/// alarm; stopping shows the not-following form only when notify is true, GPS is enabled
		/// and following was on before.
		/// </summary>
		public void SetFollowing(bool following, bool notify = true)
		{
			// The old state is read before the overwrite, since the notice is only for a change
			// from following to not following.
			bool wasFollowing = menuDisplayFollowingVesselEnabled.Checked;

			menuDisplayFollowingVesselEnabled.Checked = following;

			if (following)
			{
				ClassForms.formAlarmAnchor.DisableAlarm();

				plotButtonFV.Image = bitmapImageFSOn;

				plotButtonFV.Checked = true;
			}
			else
			{
				plotButtonFV.Image = bitmapImageFSOff;

				plotButtonFV.Checked = false;

				if ((notify && ClassGPS.BEnabled) && !following && wasFollowing)
				{
					ClassForms.formNotFollowing.FollowDisabled();
				}
			}
		}

		private void Display_NamedLocations(object sender, EventArgs e)
		{
			ClassForms.formNamedLocation.Activate();

			ClassForms.formNamedLocation.Show();

			if (ClassForms.formNamedLocation.WindowState == FormWindowState.Minimized)
			{
				ClassForms.formNamedLocation.WindowState = FormWindowState.Normal;
			}
		}

		private void Display_CurrentAlarm(object sender, EventArgs e)
		{
			DisplayCurrentAlarm();
		}

		private void Display_Anchorage(object sender, EventArgs e)
		{
			if (ClassForms.formAlarmAnchor == null)
			{
				return;
			}

			if (ClassForms.formAlarmAnchor.IsEnabled())
			{
				PushCurrentView();

				SetFollowing(false);

				double lat = ClassForms.formAlarmAnchor.lat;
				double lon = ClassForms.formAlarmAnchor.lon;

				float scale = ClassForms.formAutoScaling.scaleAnchorage;

				// The anchor position is centred and shown at the anchorage scale from the
				// auto-scaling settings.
				SetCenter(lat, lon, true);

				SetPlotScale(scale, true);
			}
			else
			{
				MessageBox.Show(this, "The anchorage alarm is not enabled.", "Could not view the anchorage."); ;
			}
		}

		private void Display_Following(object sender, EventArgs e)
		{
			if (ClassGPS.BEnabled == false)
			{
				MessageBox.Show(this, "The GPS is not enabled.", "Could display the following view."); ;

				return;
			}

			PushCurrentView();

			float scale = ClassForms.formAutoScaling.scaleFollowing;

			if (ClassGPS.BEnabled)
			{
				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				// ShouldFollow tells SetCenter whether the fix lies outside the dead zone around
				// the window centre.
				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Waypoints(object sender, EventArgs e)
		{
			if (ClassWaypoints.points.Count == 0)
			{
				MessageBox.Show(this, "There are no waypoints.", "Could not display the waypoints."); ;

				return;
			}

			ClassRectangleLatLon R = ClassWaypoints.GetBoundingRectangle();

			if (ClassRectangles.IsValidRectangle(R, "ChkPnt25") == false)
			{
				return;
			}

			FitToView(R);
		}

		private void Display_Waypoint(object sender, EventArgs e)
		{
			if (ClassWaypoints.SelectedWaypoint == null)
			{
				MessageBox.Show(this, "There is no current waypoint.", "Could not view the waypoint."); ;

				return;
			}

			DisplayWaypoint(ClassWaypoints.SelectedWaypoint);
		}

		private void Display_Overview(object sender, EventArgs e)
		{
			float scale = ClassForms.formAutoScaling.scaleOverview;

			// Without GPS the view is neither pushed nor moved, and only the overview scale is
			// applied at the current centre.
			if (ClassGPS.BEnabled)
			{
				PushCurrentView();

				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_General(object sender, EventArgs e)
		{
			float scale = ClassForms.formAutoScaling.scaleGeneral;

			if (ClassGPS.BEnabled)
			{
				PushCurrentView();

				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Coastline(object sender, EventArgs e)
		{
			float scale = ClassForms.formAutoScaling.scaleCoastline;

			if (ClassGPS.BEnabled)
			{
				PushCurrentView();

				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Approach(object sender, EventArgs e)
		{
			// Unlike the overview, general and coastline handlers, the view is pushed even when
			// GPS is off.
			float scale = ClassForms.formAutoScaling.scaleApproach;

			PushCurrentView();

			if (ClassGPS.BEnabled)
			{
				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Harbour(object sender, EventArgs e)
		{
			float scale = ClassForms.formAutoScaling.scaleHarbour;

			PushCurrentView();

			if (ClassGPS.BEnabled)
			{
				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Berthing(object sender, EventArgs e)
		{
			float scale = ClassForms.formAutoScaling.scaleBerthing;

			PushCurrentView();

			if (ClassGPS.BEnabled)
			{
				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);
			}

			SetPlotScale(scale, true);
		}

		private void Display_Vessel(object sender, EventArgs e)
		{
			if (ClassGPS.BEnabled)
			{
				PushCurrentView();

				double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;

				float scale = ClassForms.formAutoScaling.scaleVessel;

				bool following = ShouldFollow(lat, lon);

				SetCenter(lat, lon, following);

				SetPlotScale(scale, true);
			}
			else
			{
				MessageBox.Show(this, "The GPS is not enabled.", "Could not view the vessel."); ;
			}
		}

		private void Display_Track(object sender, EventArgs e)
		{
			ClassRectangleLatLon R = ClassTrack.GetRectangle();

			FitChartToView(R);
		}

		private void Display_Route(object sender, EventArgs e)
		{
			if (ClassRoute.points.Count == 0)
			{
				MessageBox.Show(this, "There is no current route or the route does not contain any turn points." + 
								" Use the \"Route\" menu \"File Open\" command.", "Could not view the route."); ;

				return;
			}

			ShouldTerminate(false);

			DisplayRoute();
		}

		/// <summary>
		/// Fits the view to the bounding box of all route points; an empty route does nothing.
		/// </summary>
		private void DisplayRoute()
		{
			if (ClassRoute.points.Count == 0)
			{
				return;
			}

			PushCurrentView();

			// Start values are chosen so the first point sets all four edges. Example: points (10,
			// 20) and (12, 18) give north 12, south 10, west 18, east 20.
			double north = Double.MinValue;
			double west = Double.MaxValue;
			double south = Double.MaxValue;
			double east = Double.MinValue;

			foreach (ClassRoutePoint P in ClassRoute.points)
			{
				if (north < P.lat)
				{
					north = P.lat;
				}

				if (west > P.lon)
				{
					west = P.lon;
				}

				if (south > P.lat)
				{
					south = P.lat;
				}

				if (east < P.lon)
				{
					east = P.lon;
				}
			}

			ClassRectangleLatLon R = new ClassRectangleLatLon(north, west, south, east, "");

			if (ClassRectangles.IsValidRectangle(R, "ChkPnt26") == false)
			{
				return;
			}

			FitToView(R);
		}

		private void Display_Goto(object sender, EventArgs e)
		{
			if (ClassWaypoints.NextWaypoint == null)
			{
				MessageBox.Show(this, "The next waypoint is undefined.", "Could not view the \"Goto\".");

				return;
			}

			DisplayGoto();
		}

		/// <summary>
		/// True when the point is more than a dead zone of pixels from the window centre on either
		/// axis.
		/// </summary>
		public bool ShouldFollow(double lat, double lon)
		{
			int Xp = W / 2;

			int Yp = H / 2;

			int x = (int)GetXfromLon(lon);

			int y = (int)GetYfromLat(lat);

			// The dead zone grows with scale: scale 12 gives 1 + 4 = 5 pixels, so with W 800 an x
			// from 395 to 405 counts as centred.
			int deadzone = 1 + ((int)MP.GetScale() / 3);

			if ((x < (Xp - deadzone)) || ((Xp + deadzone) < x))
			{
				return true;
			}

			if ((y < (Yp - deadzone)) || ((Yp + deadzone) < y))
			{
				return true;
			}

			return false;
		}

		private void Display_AisClosestObject(object sender, EventArgs e)
		{
			if (ClassGPS.BEnabled == false)
			{
				MessageBox.Show(this, "The GPS is not enabled.", "Could not find the closest AIS object."); ;

				return;
			}

			if (ClassAIS.BEnabled == false)
			{
				MessageBox.Show(this, "The AIS is not enabled.", "Could not find the closest AIS object."); ;

				return;
			}

			// Each precondition is checked in turn with its own message, before the view is
			// pushed.
			if (ClassAIS.GetVesselCount() == 0)
			{
				MessageBox.Show(this, "Could not find any AIS objects.", "Could not display the closest AIS object"); ;

				return;
			}

			if (!ClassGPS.IsValidFix())
			{
				MessageBox.Show(this, "Your vessel's GPS position is undefined or invalid.", "Could not display the closest AIS object"); ;

				return;
			}

			PushCurrentView();

			double lat1 = ClassGPS.latFix, lon1 = ClassGPS.lonFix;

			ClassAisVesselData AisData = ClassAIS.GetClosest(lat1, lon1);

			if (AisData == null)
			{
				MessageBox.Show(this, "The program could not determine the distance to any AIS objects.", "Could not find the closest AIS target"); ;

				return;
			}

			// The box is built from the vessel and target so north, west, south and east are
			// correct whichever way they lie from each other.
			FitAisTargets(Math.Max(lat1, AisData.lat), Math.Min(lon1, AisData.lon), Math.Min(lat1, AisData.lat), Math.Max(lon1, AisData.lon));

			// Zooming out one level keeps both points away from the window edges after the fit.
			float scale = MP.GetScale() - 1;  // Zoom out one level

			SetPlotScale(scale, true);

			RB1 = Point.Empty;

			// Pixel positions are taken after the scale change; taken before it they would point
			// at the old view.
			RB1.Y = (int)GetYfromLat(lat1);
			RB1.X = (int)GetXfromLon(lon1);

			RB2 = Point.Empty;

			RB2.Y = (int)GetYfromLat(AisData.lat);
			RB2.X = (int)GetXfromLon(AisData.lon);

			SetRangeAndBearing(true);

			DrawRB(RB1, RB2);
			
			// The range and bearing line stays up to 500 x 10 ms, about 5 seconds, with events
			// pumped, unless bTerminate ends it early.
			for (int k = 0; (k < 500) && (bTerminate == false); ++k)
			{
				DoPendingEvents();
				
				Thread.Sleep(10);
			}

			SetRangeAndBearing(false);
		}

		private void Display_AisAllObjects(object sender, EventArgs e)
		{
			int count = ClassAIS.GetVesselCount();

			if (count == 0)
			{
				MessageBox.Show(this, "Could not find any AIS objects.", "Could not display all AIS objects"); ;

				return;
			}

			// Start bounds are set so that south is north of north and west is east of east,
			// before they are passed by reference to GetBounds.
			double north = -90.0;
			double west = +179.999999;
			double south = +90;
			double east = -180;

			// A single vessel seeds a box of 0.00005 degrees on each side of its position.
			if (count == 1)
			{
				string mmsi = "";

				ClassAisVesselData Ad = null;

				foreach (string m in ClassAIS.ListMMSI())
				{
					Ad = ClassAIS.GetVesselData(mmsi = m);

					north = Ad.lat + 0.00005;
					south = Ad.lat - 0.00005;
					west = Ad.lon - 0.00005;
					east = Ad.lon + 0.00005;

					break;
				}

				if (Ad == null)
				{
					MessageBox.Show(this, "Could not display the AIS object '" + mmsi + "'.", "Could not display all AIS objects");

					return;
				}
			}

			PushCurrentView();

			// The view is fitted only when GetBounds returns true.
			if (ClassAIS.GetBounds(ref north, ref west, ref south, ref east))
			{
				FitAisTargets(north, west, south, east);
			}
		}

		private void FitAisTargets(double north, double west, double south, double east)
		{
			ClassRectangleLatLon R = new ClassRectangleLatLon(north, west, south, east, "");

			if (ClassRectangles.IsValidRectangle(R, "ChkPnt28") == false)
			{
				return;
			}

			PushCurrentView();

			// A box under 0.005 degrees wide or high is padded 0.005 on each side so the fit never
			// gets a zero size. Example: a 0.0001-wide box becomes 0.0101 wide.
			if ((R.Width < 0.005) || (Math.Abs(R.Height) < 0.005)) // Cannot let them go to zero
			{
				R = new ClassRectangleLatLon(north + 0.005, west - 0.005, south - 0.005, east + 0.005, "");
			}

			if (ClassRectangles.IsValidRectangle(R, "ChkPnt29") == false)
			{
				return;
			}

			FitToView(R);
		}

		private void Display_GoogleMaps(object sender, EventArgs e)
		{
			// Nothing happens until the attribution links form exists.
			if (ClassForms.formAttributionLinks != null)
			{
				ClassForms.formAttributionLinks.GotoGoogleMaps();
			}
		}
	}
}
