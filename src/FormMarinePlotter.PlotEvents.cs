/*
 * Handles the plot picture box's mouse and paint events, and the feature selection and label
 * helpers they drive. Wheel input reaches Plot_MouseWheel either directly or through
 * PreFilterMessage, and zooms by changing the plot scale. Plot_Paint takes one mode at a time from
 * the shared paintQueue under a lock, with paintBusy guarding against re-entry, and passes it to
 * the redraw, overlay, blink or vessel routines. The Nco methods test NCO features against the
 * integer scale, the visible plot bounds and a lat/lon select box, marking hits on an overlay
 * bitmap that SetImage then shows. The label methods turn feature information into hover text
 * through SetLabelData.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form, IMessageFilter
	{
		/// <summary>
		/// Moves an MCG by an offset: xOffset is added to longitudes (West/East) and yOffset to
		/// latitudes (North/South). The coverage is checked first, so an offset that gives an
		/// invalid rectangle changes nothing. For example, an offset of (0.001, -0.002) moves North
		/// from 10.000 to 9.998 and West from 20.000 to 20.001.
		/// </summary>
		private void SetMcgOffset(double xOffset, double yOffset, ClassMcgData mcg) {
			if (mcg == null) {
				MessageBox.Show(this, "The MCG is not selected in the MCG Editor form.", "Could not align the MCG");
				return;
			}
			// The rectangle is built in N, W, S, E order, which is also the order the error text
			// reports.
			var tmp = new ClassRectangleLatLon(mcg.coverage.North + yOffset, mcg.coverage.West + xOffset, mcg.coverage.South + yOffset, mcg.coverage.East + xOffset, "");
			if (tmp.Valid()) {
				mcg.coverage = tmp;
			}
			else {
				ClassErrors.Write("Error2119", "FormMarinePlotter", $".SetMcgOffset Invalid rectangle ({tmp.North:F6},{tmp.West:F6},{tmp.South:F6},{tmp.East:F6}) (N,W,S,E) form offset ({xOffset:F6},{yOffset:F6}).");
				return;
			}
			// Nodes are shifted and gathered first because NodesByID cannot be refilled while its
			// keys are being enumerated. Changing fields of the node objects does not alter the
			// collection.
			var nodes = new List<ClassMcgNode>();
			foreach (var tmpID in mcg.Nodes.NodesByID.Keys) {
				var node = mcg.Nodes.NodesByID[tmpID];
				node.lat += yOffset;
				node.lon += xOffset;
				nodes.Add(node);
			}
			// The collection is emptied and then refilled, keyed by each node's nid.
			mcg.Nodes.NodesClear();
			foreach (var node in nodes) {
				mcg.Nodes.NodesByID.Add(node.nid, node);
			}
			// Marks the MCG as changed so the offset is treated as an edit.
			mcg.SetModified(true);
		}

		private void Plot_MouseEnter(object sender, EventArgs e)
		{
			bMouseInPlotWindow = true;
		}

		/// <summary>
		/// Leaving the plot clears the hover label, which SetLabelData("", 0, 0) does.
		/// </summary>
		private void Plot_MouseLeave(object sender, EventArgs e)
		{
			bMouseInPlotWindow = false;
			SetLabelData("", 0, 0);
		}

		/// <summary>
		/// Mono sends the wheel to the focused control only, which the plot seldom is: a wheel
		/// message while the mouse is over the plot goes to the plot's wheel handler.
		/// </summary>
		public bool PreFilterMessage(ref Message m)
		{
			// Only the wheel message named in the summary is redirected, and only while the mouse
			// is over the plot. A message already aimed at the plot's own handle is left alone, so
			// the plot does not handle it twice.
			if (m.Msg != 0x020A || !bMouseInPlotWindow || m.HWnd == plot.Handle) return false;
			// MousePosition is in screen coordinates, so it is turned into plot client coordinates
			// to match what a real wheel event would carry.
			Point p = plot.PointToClient(MousePosition);
			// The high word of WParam holds the signed wheel delta. Returning true consumes the
			// message, so the focused control does not scroll as well.
			Plot_MouseWheel(plot, new MouseEventArgs(MouseButtons, 0, p.X, p.Y, (short)((long)m.WParam >> 16)));
			return true;
		}

		private void Plot_MouseWheel(object sender, MouseEventArgs e)
		{
			// Zooms only while the middle button is held, or while plotButtonX is disabled and the
			// plot shows the main context menu.
			if (e.Button == MouseButtons.Middle || (!plotButtonX.Enabled && plot.ContextMenuStrip == contextMenuStrip))
			{
				// Points on the plot's edge or outside the W by H area are ignored.
				if (0 < e.X && e.X < W && 0 < e.Y && e.Y < H)
				{
					// Integer division by 120 turns the delta into whole wheel notches. A delta of
					// 240 gives 2, while a delta of 60 gives 0, so no zoom happens.
					mouseWheelDelta = e.Delta / 120;
					if (mouseWheelDelta != 0)
					{
						float plotScale = MP.GetScale();
						// Each notch changes the scale by 1.0 with basic tiles, or by 0.1
						// otherwise. Two notches therefore add 2.0 or 0.2.
						float delta_scale = (menuTilesDisplayBasic.Checked ? 1.0f : 0.1f) * mouseWheelDelta;
						mouseWheelDelta = 0;
						plotScale += delta_scale;
						// The view is saved before the scale changes, so the previous view can be
						// restored later.
						PushCurrentView(); // push current view before mouse wheel
						SetPlotScale(plotScale, true);
						ZoomEnable();
					}
				}
			}
		}

		/// <summary>
		/// Draws a red ring 3 px wide, 5 px across, at the given pixel on the overlay bitmap, then
		/// shows it.
		/// </summary>
		private void MarkSelectedRoutePoint(int x, int y)
		{
			var bitmap = ClassBitmaps.GetOverlayClone();
			using (var g = Graphics.FromImage(bitmap)) {
				using (var sp = new Pen(Brushes.Red, 3)) {
					g.DrawEllipse(sp, x - 2, y - 2, 5, 5);
				}
			}
			SetImage(bitmap);
		}

		/// <summary>
		/// The tile-version check runs when the warning is turned off, or when the user does not
		/// answer No. Any answer clears ShowTileVersionMessage, so the warning appears only once.
		/// </summary>
		private void Plot_GoogleMapsTileVersion(object sender, EventArgs e) {
			if (ClassInternet.IsConnected) {
				if (!formSettings.ShowTileVersionMessage || MessageBox.Show(this,
					"Note:  The Google Maps tile version number can be different for different regions of the World.\r\n" +
					"\r\n" +
					"When downloading tiles, if the Tile Cache Manager reports '400 - Bad request' errors," +
					" then the current version number might be wrong for the viewed area.\r\n" +
					"\r\n" +
					"In some cases, you might need to revert to an earlier version.\r\n" +
					"\r\n" +
					"Refer to the Web-Browser Form's help topic.\r\n" +
					"\r\n" +
					"Select:\r\n" +
					" - \"Yes\" to check for an update, or\r\n" +
					" - \"No\" to check later.",
					"Check for updated GoogleMaps tile version number", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.No)
				{
					ClassForms.formTileCacheManager.Button_CheckTileVersion(sender, e);
				}
				formSettings.ShowTileVersionMessage = false;
			}
			else {
				MessageBox.Show(this, "Could not access the Internet.", "Could not update the tile version", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		
		/// <summary>
		/// Returns true at the first sounding whose min..max range includes the current scale and
		/// that lies both inside the visible plot and inside the select box. With no match, or
		/// after an exception, it shows the "NCO SELECT Sounding." label at the mouse and returns
		/// false.
		/// </summary>
		private bool NcoSelectSounding(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				// The scale is truncated to an int before the inclusive min/max test. A scale of
				// 12.7 is compared as 12.
				int scale = (int)MP.GetScale();
				foreach (var sng in NCO.SoundingList) {
					if (scale < sng.min || scale > sng.max || sng.lat > plotNorth || sng.lat < plotSouth || sng.lon < plotWest || sng.lon > plotEast) {
						continue;
					}
					// Here, check if inside the "select box".
					if (sng.lat > north || sng.lat < south || sng.lon < west || sng.lon > east) {
						continue;
					}
					return true;
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectSounding {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0404", message);
			}
			SetLabelData("NCO SELECT Sounding.", mousePoint.X, mousePoint.Y);
			return false;
		}

		/// <summary>
		/// Uses the same rules as NcoSelectSounding, applied to the PdLat/PdLon position of each
		/// point. Only whether any candidate was found affects the result.
		/// </summary>
		private bool NcoSelectPoints(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				var candidates = new List<ClassNcoPoint>();
				int scale = (int)MP.GetScale();
				foreach (var pnt in NCO.PointList) {
					if (scale < pnt.min || scale > pnt.max || pnt.PdLat > plotNorth || pnt.PdLat < plotSouth || pnt.PdLon < plotWest || pnt.PdLon > plotEast) {
						continue;
					}
					// Here, check if inside the "select box".
					if (pnt.PdLat > north || pnt.PdLat < south || pnt.PdLon < west || pnt.PdLon > east) {
						continue;
					}
					candidates.Add(pnt);
				}
				if (candidates.Count > 0) {
					return true;
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectPoints {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0405", message);
			}
			SetLabelData("NCO SELECT Point.", mousePoint.X, mousePoint.Y);
			return false;
		}

		/// <summary>
		/// Draws a small black circle on every visible vertex of each line whose scale range
		/// includes the current scale. It returns true if any such vertex is inside the select box.
		/// The marked bitmap is shown whether or not a candidate is found.
		/// </summary>
		private bool NcoSelectLine(Point mousePoint, double north, double west, double south, double east)
		{
			var candidate = false;
			try {
				int scale = (int)MP.GetScale();
				var bitmap = ClassBitmaps.GetOverlayClone();
				using (var g = ClassDisplay.GetGraphics(bitmap)) {
					foreach (var line in NCO.LineList) {
						// The scale test is inclusive at both ends: a line with min 5 and max 10
						// is kept at scale 5 and at scale 10.
						if (scale < line.min || line.max < scale) {
							continue;
						}
						int i = -1;
						foreach (var coordinate in line.Coordinates) {
							i++;
							if (coordinate.lat > plotNorth || coordinate.lat < plotSouth || coordinate.lon < plotWest || coordinate.lon > plotEast) {
								continue;
							}
							float xplot = GetXfromLon(coordinate.lon), yplot = GetYfromLat(coordinate.lat); // in plotter display coordinates:  x = horizontal and y = vertical from top left
							using (var pen = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(pen, xplot - 2, yplot - 2, 4, 4); }
							// Here, check if inside the "select box".
							if (coordinate.lat > north || coordinate.lat < south || coordinate.lon < west || coordinate.lon > east) {
								continue;
							}
							candidate = true;
						}
					}
				}
				SetImage(bitmap);
				if (candidate) {
					return true;
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectLine {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0406", message);
			}
			SetLabelData("NCO SELECT Line.", mousePoint.X, mousePoint.Y);
			return false;
		}

		/// <summary>
		/// Works like NcoSelectLine, but over NCO.AreaList: it marks visible area vertices and
		/// reports whether any vertex falls in the select box.
		/// </summary>
		private bool NcoSelectArea(Point mousePoint, double north, double west, double south, double east)
		{
			var candidate = false;
			try {
				int scale = (int)MP.GetScale();
				var bitmap = ClassBitmaps.GetOverlayClone();
				using (var g = ClassDisplay.GetGraphics(bitmap)) {
					foreach (var area in NCO.AreaList) {
						if (scale < area.min || area.max < scale) {
							continue;
						}
						int i = -1;
						foreach (var coordinate in area.Coordinates) {
							i++;
							if (coordinate.lat > plotNorth || coordinate.lat < plotSouth || coordinate.lon < plotWest || coordinate.lon > plotEast) {
								continue;
							}
							float xplot = GetXfromLon(coordinate.lon), yplot = GetYfromLat(coordinate.lat); // in plotter display coordinates:  x = horizontal and y = vertical from top left
							using (var pen = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(pen, xplot - 2, yplot - 2, 4, 4); }
							// Here, check if inside the "select box".
							if (coordinate.lat > north || coordinate.lat < south || coordinate.lon < west || coordinate.lon > east) {
								continue;
							}
							candidate = true;
						}
					}
				}
				SetImage(bitmap);
				if (candidate) {
					return true;
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectArea {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0407", message);
			}
			SetLabelData("NCO SELECT Area.", mousePoint.X, mousePoint.Y);
			return false;
		}

		/// <summary>
		/// Stores the first sounding that passes the scale and select-box tests in
		/// ncoSelectedSounding, and highlights it with red, white and black rings of 4, 6 and 8 px.
		/// Unlike the other selection methods, this one does not test the visible plot bounds. If
		/// nothing matches, the field stays null and no label is set.
		/// </summary>
		private void NcoGetSelectedSounding(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				ncoSelectedSounding = null;
				int scale = (int)MP.GetScale();
				foreach (var sng in NCO.SoundingList) {
					if (scale < sng.min || scale > sng.max) {
						continue;
					}
					// Here, check if inside the "select box".
					if (sng.lat > north || sng.lat < south || sng.lon < west || sng.lon > east) {
						continue;
					}
					ncoSelectedSounding = sng;
					var bitmap = ClassBitmaps.GetOverlayClone();
					using (var g = ClassDisplay.GetGraphics(bitmap)) {
						float xplot = GetXfromLon(sng.lon), yplot = GetYfromLat(sng.lat);		// in plotter display coords.
						using (var spenRed = new Pen(ClassColors.Colors.GetColor("CHRED"))) { g.DrawEllipse(spenRed, xplot - 2, yplot - 2, 4, 4); }	// inner circle
						using (var spenWhite = new Pen(ClassColors.Colors.GetColor("CHWHT"))) { g.DrawEllipse(spenWhite, xplot - 3, yplot - 3, 6, 6); }	// middle circle
						using (var spenBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(spenBlack, xplot - 4, yplot - 4, 8, 8); }	// outer circle
						SetImage(bitmap);
					}
					break;
				}
				if (ncoSelectedSounding != null) {
					SetLabelData("NCO SELECTED Sounding.", mousePoint.X, mousePoint.Y);
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectSounding {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0408", message);
			}
		}

		/// <summary>
		/// Collects every matching point in ncoSelectedPoints, and the label shows the count. Only
		/// the first point in the list is highlighted. With no matches the method returns before
		/// drawing, which leaves the list empty and the image unchanged.
		/// </summary>
		private void NcoGetSelectedPoints(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				ncoSelectedPoints.Clear();
				int scale = (int)MP.GetScale();
				foreach (var pnt in NCO.PointList) {
					if (scale < pnt.min || scale > pnt.max || pnt.PdLat > plotNorth || pnt.PdLat < plotSouth || pnt.PdLon < plotWest || pnt.PdLon > plotEast) {
						continue;
					}
					// Here, check if inside the "select box".
					if (pnt.PdLat > north || pnt.PdLat < south || pnt.PdLon < west || pnt.PdLon > east) {
						continue;
					}
					ncoSelectedPoints.Add(pnt);
				}
				int count = ncoSelectedPoints.Count;
				if (count == 0) {
					return;
				}
				if (count == 1) {
					SetLabelData("NCO SELECTED Point.", mousePoint.X, mousePoint.Y);
				}
				else if (count > 1) {
					SetLabelData($"NCO SELECTED Points ({count}).", mousePoint.X, mousePoint.Y);
				}
				var bitmap = ClassBitmaps.GetOverlayClone();
				using (var g = ClassDisplay.GetGraphics(bitmap)) {
					var pnt = ncoSelectedPoints[0];
					float xplot = GetXfromLon(pnt.PdLon), yplot = GetYfromLat(pnt.PdLat);		// in plotter display coords.
					using (var spenRed = new Pen(ClassColors.Colors.GetColor("CHRED"))) { g.DrawEllipse(spenRed, xplot - 2, yplot - 2, 4, 4); }	// inner circle
					using (var spenWhite = new Pen(ClassColors.Colors.GetColor("CHWHT"))) { g.DrawEllipse(spenWhite, xplot - 3, yplot - 3, 6, 6); }	// middle circle
					using (var spenBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(spenBlack, xplot - 4, yplot - 4, 8, 8); }	// outer circle
					SetImage(bitmap);
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectPoints {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0409", message);
			}
		}

		/// <summary>
		/// Finds the first visible vertex inside the select box, across lines in scale range. It
		/// stores that vertex in ncoSelectedLinePoint and its line in ncoSelectedLine, then
		/// highlights the vertex.
		/// </summary>
		private void NcoGetSelectedLine(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				ncoSelectedLine = null;
				int scale = (int)MP.GetScale();
				foreach (var line in NCO.LineList) {
					if (scale < line.min || line.max < scale) {
						continue;
					}
					foreach (var coordinate in line.Coordinates) {
						if (coordinate.lat > plotNorth || coordinate.lat < plotSouth || coordinate.lon < plotWest || coordinate.lon > plotEast) {
							continue;
						}
						// Here, check if inside the "select box".
						if (coordinate.lat > north || coordinate.lat < south || coordinate.lon < west || coordinate.lon > east) {
							continue;
						}
						ncoSelectedLinePoint = coordinate;
						ncoSelectedLine = line;
						var bitmap = ClassBitmaps.GetOverlayClone();
						using (var g = ClassDisplay.GetGraphics(bitmap)) {
							float xplot = GetXfromLon(coordinate.lon), yplot = GetYfromLat(coordinate.lat);		// in plotter display coords.
							using (var spenRed = new Pen(ClassColors.Colors.GetColor("CHRED"))) { g.DrawEllipse(spenRed, xplot - 2, yplot - 2, 4, 4); }	// inner circle
							using (var spenWhite = new Pen(ClassColors.Colors.GetColor("CHWHT"))) { g.DrawEllipse(spenWhite, xplot - 3, yplot - 3, 6, 6); }	// middle circle
							using (var spenBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(spenBlack, xplot - 4, yplot - 4, 8, 8); }	// outer circle
							SetImage(bitmap);
						}
						// The inner break stops the vertex loop. The check below then stops the
						// line loop, so only the first hit is kept.
						break;
					}
					if (ncoSelectedLine != null) {
						break;
					}
				}
				if (ncoSelectedLine != null) {
					SetLabelData("NCO SELECTED Line.", mousePoint.X, mousePoint.Y);
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectLine {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0410", message);
			}
		}

		/// <summary>
		/// Mirrors NcoGetSelectedLine for areas: it sets ncoSelectedAreaPoint and ncoSelectedArea
		/// to the first visible area vertex inside the select box.
		/// </summary>
		private void NcoGetSelectedArea(Point mousePoint, double north, double west, double south, double east)
		{
			try {
				ncoSelectedArea = null;
				int scale = (int)MP.GetScale();
				foreach (var area in NCO.AreaList) {
					if (scale < area.min || area.max < scale) {
						continue;
					}
					foreach (var coordinate in area.Coordinates) {
						if (coordinate.lat > plotNorth || coordinate.lat < plotSouth || coordinate.lon < plotWest || coordinate.lon > plotEast) {
							continue;
						}
						// Here, check if inside the "select box".
						if (coordinate.lat > north || coordinate.lat < south || coordinate.lon < west || coordinate.lon > east) {
							continue;
						}
						ncoSelectedAreaPoint = coordinate;
						ncoSelectedArea = area;
						var bitmap = ClassBitmaps.GetOverlayClone();
						using (var g = ClassDisplay.GetGraphics(bitmap)) {
							float xplot = GetXfromLon(coordinate.lon), yplot = GetYfromLat(coordinate.lat);		// in plotter display coords.
							using (var spenRed = new Pen(ClassColors.Colors.GetColor("CHRED"))) { g.DrawEllipse(spenRed, xplot - 2, yplot - 2, 4, 4); }	// inner circle
							using (var spenWhite = new Pen(ClassColors.Colors.GetColor("CHWHT"))) { g.DrawEllipse(spenWhite, xplot - 3, yplot - 3, 6, 6); }	// middle circle
							using (var spenBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"))) { g.DrawEllipse(spenBlack, xplot - 4, yplot - 4, 8, 8); }	// outer circle
							SetImage(bitmap);
						}
						break;
					}
					if (ncoSelectedArea != null) {
						break;
					}
				}
				if (ncoSelectedArea != null) {
					SetLabelData("NCO SELECTED Area.", mousePoint.X, mousePoint.Y);
				}
			}
			catch (Exception ex) {
				var message = $"FormMarinePlotter.NcoSelectArea {ex.Message}\r\n{ex.StackTrace}";
				MessageBox.Show(this, message, "An unexpected error occurred");
				ClassErrors.Log("Error0411", message);
			}
		}

		/// <summary>
		/// Turns a pixel into a candidate line coordinate, draws the line including it, and rejects
		/// it if NCO.SelfIntersect reports a crossing. Callers get null on rejection and must check
		/// for it.
		/// </summary>
		private ClassCoordinate NcoGetLineCoordinate(int x, int y)
		{
			var lat = GetLatFromY(y);
			var lon = GetLonFromX(x);
			var c = new ClassCoordinate(lat, lon);
			NcoLineCoordinatesDraw(c);
			// Lets the preview drawing appear before the intersection test and any message box.
			Application.DoEvents();
			// Make sure that new coordinate does not create an intersection.
			var bSelfIntersect = NCO.SelfIntersect(c);
			if (bSelfIntersect) {
				ShowWait(false, "", true, true);
				MessageBox.Show(this,
					"A line cannot intersect itself.", "Could not add the line point", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				// After a rejection, the line is redrawn without the candidate, so the preview no
				// longer shows the refused point.
				ShouldRedraw();
				NcoLineCoordinatesDraw();
				return null;
			}
			return c;
		}

		/// <summary>
		/// Same flow as NcoGetLineCoordinate, but draws and redraws the area coordinates instead. A
		/// self-intersecting point is refused and null is returned.
		/// </summary>
		private ClassCoordinate NcoGetAreaCoordinate(int x, int y)
		{
			var lat = GetLatFromY(y);
			var lon = GetLonFromX(x);
			var c = new ClassCoordinate(lat, lon);
			NcoAreaCoordinatesDraw(c);
			Application.DoEvents();
			// Make sure that new coordinate does not create an intersection.
			var bSelfIntersect = NCO.SelfIntersect(c);
			if (bSelfIntersect) {
				ShowWait(false, "", true, true);
				MessageBox.Show(this,
					"A line cannot intersect itself.", "Could not add the line point", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				ShouldRedraw();
				NcoAreaCoordinatesDraw();
				return null;
			}
			return c;
		}

		/// <summary>
		/// Draws the line coordinates plus candidate c on the overlay bitmap, then shows it.
		/// </summary>
		private void NcoLineCoordinatesDraw(ClassCoordinate c)
		{
			var bitmapO = ClassBitmaps.GetOverlayClone();
			using (var g = ClassDisplay.GetGraphics(bitmapO)) {
				NCO.LineCoordinatesDraw(g, c);
			}
			SetImage(bitmapO);
		}

		/// <summary>
		/// Draws only the line coordinates already stored in NCO, with no candidate point.
		/// </summary>
		private void NcoLineCoordinatesDraw()
		{
			var bitmapO = ClassBitmaps.GetOverlayClone();
			using (var g = ClassDisplay.GetGraphics(bitmapO)) {
				NCO.LineCoordinatesDraw(g);
			}
			SetImage(bitmapO);
		}

		private void NcoAreaCoordinatesDraw(ClassCoordinate c)
		{
			var bitmapO = ClassBitmaps.GetOverlayClone();
			using (var g = ClassDisplay.GetGraphics(bitmapO)) {
				NCO.AreaCoordinatesDraw(g, c);
			}
			SetImage(bitmapO);
		}

		private void NcoAreaCoordinatesDraw()
		{
			var bitmapO = ClassBitmaps.GetOverlayClone();
			using (var g = ClassDisplay.GetGraphics(bitmapO)) {
				NCO.AreaCoordinatesDraw(g);
			}
			SetImage(bitmapO);
		}

		/// <summary>
		/// Finds the plot pixel for the tile that holds (lat, lon) at a zoom level. It counts whole
		/// 256 px tiles from the centre tile's origin. The centre tile is found by sampling 128 px
		/// into it, so the pick does not fall on a tile edge. For example, an origin of (300, 200),
		/// a reference tile x of 1025 and a centre tile x of 1024 give xPixel 556.
		/// </summary>
		private System.Drawing.Point GetTilePlotLocation(double lat, double lon, int level)
		{
			var dtile = ClassTiles.WorldToTilePos(lat, lon, level);
			int xtile_ref = (int)(dtile.X), ytile_ref = (int)(dtile.Y);
			var plotCentOrigin = GetCenterTileOrigin();
			double yrn_Lat = GetLatFromY(plotCentOrigin.Y + 128);
			double yrn_Lon = GetLonFromX(plotCentOrigin.X + 128);
			var dtileC = ClassTiles.WorldToTilePos(yrn_Lat, yrn_Lon, level);
			int xtile = (int)(dtileC.X), ytile = (int)(dtileC.Y);
			int xPixel = plotCentOrigin.X + 256 * (xtile_ref - xtile), yPixel = plotCentOrigin.Y + 256 * (ytile_ref - ytile);
			return new System.Drawing.Point(xPixel, yPixel);
		}

		/// <summary>
		/// Reports whether the GPS fix moved more than 3 px on either axis since the stored pixel
		/// position, and updates that position when it has. A move of exactly 3 px returns false
		/// and keeps the old position, so small drifts add up until they pass 3. For example,
		/// moving from (100, 50) to (104, 51) gives dX = -4 and returns true.
		/// </summary>
		private bool PositionChanged()
		{
			int x = (int)GetXfromLon(ClassGPS.lonFix), y = (int)GetYfromLat(ClassGPS.latFix);
			int dX = vesselPriorPixelPosition.X - x, dY = vesselPriorPixelPosition.Y - y;
			if (Math.Abs(dX) > 3 && vesselPriorPixelPosition.X != -x) {
				vesselPriorPixelPosition.X = x;
				vesselPriorPixelPosition.Y = y;
				return true;
			}
			else if (Math.Abs(dY) > 3 && vesselPriorPixelPosition.Y != -y) {
				vesselPriorPixelPosition.X = x;
				vesselPriorPixelPosition.Y = y;
				return true;
			}
			return false;
		}

		/// <summary>
		/// The refresh indicator is red while the redraw and vessel drawing run, then goes back to
		/// the control colour. An exception is written to the console and handed to Tools_FixRedX.
		/// </summary>
		private void PaintStartRedraw()
		{
			try {
				SetRefreshBackColor(Color.Red);
				RedrawStart();
				DrawVessel();
				SetRefreshBackColor(SystemColors.Control);
			}
			catch (Exception ex) {
				Console.WriteLine("MarinePlotter.Plot_Paint ... threadDraw wait: {0}", ex.Message);
				Tools_FixRedX(null, null);
			}
		}
		
		private void Plot_Paint(object sender, PaintEventArgs e) // Not fired by PictureBox method Update(); but fired by Invalidate().
		{
			// Skips painting during shutdown or a resize. paintBusy stops a Paint event from
			// running while another is still in progress.
			if (bTerminate || bShuttingDown || paintBusy || bResizing) {
				return;
			}
			paintBusy = true;
			try {
				lock (paintQueue) {
					if (paintQueue.Count > 0) {
						// Takes the oldest queued mode and removes every copy of it, so repeated
						// requests become one paint. A queue of [DrawVessel, StartRedraw,
						// DrawVessel] paints DrawVessel once and leaves [StartRedraw] for a later
						// Paint.
						paintMode = paintQueue[0];
						while (paintQueue.Contains(paintMode)) {
							paintQueue.Remove(paintMode);
						}
						switch (paintMode) {
							case PaintMode.DrawCoastline: {
									SetRefreshBackColor(Color.Red);
									DrawCoastline();
									SetRefreshBackColor(SystemColors.Control);
								}
								break;
							case PaintMode.DrawNewOverlay: {
									SetRefreshBackColor(Color.Red);
									DrawNewOverlay();       // Overlay is not dependent on plot image pixels so don't repaint.
									SetRefreshBackColor(SystemColors.Control);
								}
								break;
							case PaintMode.BlinkSelected: {
									BlinkSelected();
								}
								break;
							case PaintMode.None: {
								}
								break;
							case PaintMode.StartRedraw: {
									PaintStartRedraw();
								}
								break;
							case PaintMode.DrawVessel: {
									// When the vessel has moved and the view follows the vessel
									// centred, the whole plot is redrawn instead of only the
									// vessel. paintMode is set to StartRedraw to match.
									if (PositionChanged() && menuDisplayFollowingVesselEnabled.Checked && menuDisplayFollowingVesselCentered.Checked) {
										paintMode = PaintMode.StartRedraw;
										PaintStartRedraw();
									}
									else {
										DrawVessel();
									}
								}
								break;
						}
						// A missing image or the picture box's error image is passed to
						// ImageError.
						if (plot.Image == null) {
							ImageError();
						}
						else if (ReferenceEquals(plot.Image, plot.ErrorImage)) {
							ImageError();
						}
					}
				}
			}
			catch (Exception ex) {
				ClassErrors.Write("Error0412", "FormMarinePlotter", $".Plot_Paint ...  {ex.Message}");
			}
			// Draws the zoom rectangle only while the mouse is down and moving with zoom-rectangle
			// mode checked and enabled.
			if (plotButtonZR.Checked && plotButtonZR.Enabled && plotMouseDown) {
				DrawZoomRectangle(plotMouseBD, plotMouse); // Need to mouse down and moving; checking Zoom-Through because we do not want to allow Click Zoom.
			}
			if (ClassForms.formNcoEditor != null) {
				ClassForms.formNcoEditor.UpdateMode(NcoMode);
			}
			// Paint state is reset after the catch block, so a failed paint does not leave
			// paintBusy set.
			paintMode = PaintMode.None;
			paintBusy = false; // Paint method exit value.
			UseWaitCursor = false;
		}

		private void Plot_Validated(object sender, EventArgs e) {
			if (ReferenceEquals(plot.Image, plot.ErrorImage)) {
				ImageError();
			}
		}

		private void Plot_Validating(object sender, CancelEventArgs e) {
			if (ReferenceEquals(plot.Image, plot.ErrorImage)) {
				ImageError();
			}
		}

		/// <summary>
		/// Load errors from the picture box are written to the console only.
		/// </summary>
		private void Plot_LoadCompleted(object sender, AsyncCompletedEventArgs e) {
			if (e.Error != null) {
				Console.WriteLine("Plot_LoadCompleted ... {0}\r\n{1}", e.Error.Message, e.Error.StackTrace);
			}
		}

		/// <summary>
		/// Queues a full redraw and shows the object query form. It then queries at the last
		/// mouse-up point, plotMouseBU.
		/// </summary>
		private void Plot_QueryObjects(object sender, EventArgs e) {
			SetPaintMode(PaintMode.StartRedraw);
			UseWaitCursor = true;
			DoPendingEvents();
			// call the query forms method with the latitude AND longitude of the click position
			ClassForms.formObjectQuery.Initialize();
			ClassForms.formObjectQuery.Show();
			QueryPoint(plotMouseBU.X, plotMouseBU.Y);
			UseWaitCursor = false;
		}

		/// <summary>
		/// When node marking is on in the information picker, puts an orange 5 px square at the
		/// coordinate's pixel.
		/// </summary>
		private void ShowInformationPickerMarks(Graphics g, ClassCoordinate c)
		{
			if (formObjectInformationPicker.pickMarkNodes.Checked) {
				float x = GetXfromLon(c.lon);
				float y = GetYfromLat(c.lat);
				g.DrawRectangle(Pens.Orange, x - 2, y - 2, 5, 5);
			}
		}

		/// <summary>
		/// Blank text is ignored, so the current label stays in place.
		/// </summary>
		public void ShowRncLabel(string text, int x, int y)
		{
			if (!string.IsNullOrWhiteSpace(text)) {
				SetLabelData(text, x, y);
			}
		}
		/// <summary>
		/// A null line leaves the label as it is. Empty or "No Coverage" information clears the
		/// label; any other text is shown at (x, y).
		/// </summary>
		public void ShowMcgLabel(ClassMcgLine line, int x, int y)
		{
			if (line == null) {
				return;
			}
			var text = line.GetFeatureInformation(true);
			text = text.Trim();
			if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
				labelData.Text = "";
				SetLabelData("", 0, 0);
				return;
			}
			SetLabelData(text, x, y);
		}
		/// <summary>
		/// Uses the same rules as the other ShowMcgLabel overloads. The text is not trimmed here,
		/// but whitespace-only text is still caught by IsNullOrWhiteSpace.
		/// </summary>
		public void ShowMcgLabel(ClassMcgPoint point, int x, int y)
		{
			if (point == null) {
				return;
			}
			var text = point.GetFeatureInformation(true);
			if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
				labelData.Text = "";
				SetLabelData("", 0, 0);
				return;
			}
			SetLabelData(text, x, y);
		}
		public void ShowMcgLabel(ClassMcgSounding sounding, int x, int y)
		{
			if (sounding == null) {
				return;
			}
			var text = sounding.GetFeatureInformation(true);
			text = text.Trim();
			if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
				labelData.Text = "";
				SetLabelData("", 0, 0);
				return;
			}
			SetLabelData(text, x, y);
		}
		/// <summary>
		/// Adds the id of the first boundary node within a 12 px box centred on the mouse. At x =
		/// 200, the box spans the longitudes of pixels 194 to 206.
		/// </summary>
		public void ShowMcgLabel(ClassMcgFeatureBoundary boundary, int x, int y)
		{
			if (boundary == null) {
				return;
			}
			// A larger y is lower on screen, so y - 6 gives the north edge and y + 6 the south
			// edge.
			double north = GetLatFromY(y - 6);
			double south = GetLatFromY(y + 6);
			double west = GetLonFromX(x - 6);
			double east = GetLonFromX(x + 6);
			var text = boundary.GetFeatureInformation();
			foreach (var node in boundary.Nodes) {
				if (node.lat > north || node.lat < south || node.lon < west || node.lon > east) {
					continue;
				}
				text += "\r\nnode " + node.nid.ToString();
				break;
			}
			text = text.Trim();
			if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
				labelData.Text = "";
				SetLabelData("", 0, 0);
				return;
			}
			SetLabelData(text, x, y);
		}
		public void ShowMcgLabel(ClassMcgChain chain, int x, int y)
		{
			if (chain != null) {
				var text = chain.GetFeatureInformation();
				text = text.Trim();
				if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
					labelData.Text = "";
					SetLabelData("", 0, 0);
					return;
				}
				SetLabelData(text, x, y);
			}
		}
		public void ShowMcgLabel(ClassMcgNode node, int x, int y)
		{
			if (node == null) {
				return;
			}
			var text = node.GetFeatureInformation();
			text = text.Trim();
			if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
				labelData.Text = "";
				SetLabelData("", 0, 0);
				return;
			}
			SetLabelData(text, x, y);
		}
		/// <summary>
		/// Shows the feature information for frid. When more is true, it adds a hint that points to
		/// Query Objects on the right-click menu.
		/// </summary>
		public void ShowVridLabel(ClassFRID frid, int x, int y, bool more = false)
		{
			if (frid != null) {
				var text = frid.GetFeatureInformation();
				text = text.Trim();
				if (string.IsNullOrWhiteSpace(text) || text == "No Coverage") {
					labelData.Text = "";
					SetLabelData("", 0, 0);
					return;
				}
				if (more) {
					text += "\r\n\r\nFor more information,\r\nclick mouse right-button\r\nthen select Query Objects.";
				}
				SetLabelData(text, x, y);
			}
		}
	}
}
