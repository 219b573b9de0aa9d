/*
 * Draws the plotter's chart layers: chart points, waypoints, routes with their linked alternate
 * branches, range rings, alarm zones, soundings, the own vessel and its decorations. Every
 * geographic position becomes a pixel through GetXfromLon and GetYfromLat, and many items are
 * dropped when they fall outside the W by H view or the plotNorth/South/East/West bounds. Methods
 * that take a Graphics draw onto a surface the caller owns. Most parameterless ones take a clone
 * of the overlay from ClassBitmaps.GetOverlayClone, draw on it and pass it to SetImage for
 * display. The public DrawVessel composes the whole overlay in a fixed layer order and is guarded
 * by the bDrawVessel flag. Range ring end points are stored in RR and VRR, so the rings can be
 * redrawn from geography after the view changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region plotterMethods
        /// <summary>
        /// Draws each entry of data.PointDisplayList that is visible, inside the W by H view and
        /// valid for the current scale (scamin). Points with no item get the error symbol. Points
        /// whose acronym is hidden in ClassObjects are skipped.
        /// </summary>
        private void DrawPoints(ClassEncData data, Graphics g)
        {
            try
            {
                // bTerminate is checked before each point, so a long list can stop part way
                // through when the form is closing.
                foreach (ClassPointData point in data.PointDisplayList)
                {
                    if (this.bTerminate) return;

                    // When a selection exists (SelectedFridRcid > 0), every point that passes
                    // the visibility checks is drawn through DrawHighlight on this pass.
                    if (point.visible && ((point.IsViewable(W, H) && ClassDisplay.ValidScale(point.scamin))))
                    {
                        if (point.item == null)
                        {
                            point.DrawError(g);
                        }
                        else if (ClassObjects.IsVisible(point.item.acronym))
                        {
                            if (SelectedFridRcid > 0)
                            {
                                // Each point has its own try, so one failing point is logged and
                                // the loop goes on with the rest.
                                try
                                {
                                    point.DrawHighlight(g);
                                }
                                catch (Exception error)
                                {
                                    ClassErrors.Write("Error0165", "FormMarinePlotter", string.Format(".DrawPoints point.DrawHighlight: {0}\r\n{1}", error.Message, error.StackTrace));
                                }
                                // Moves on to the next point, so every point is drawn per call
                                // while something is selected.
                                continue;
                            }
                            else
                            {
                                // Ordinary drawing when nothing is selected; a failure is logged
                                // under its own error code and the next point is drawn.
                                try
                                {
                                    point.Draw(g);
                                }
                                catch (Exception error)
                                {
                                    ClassErrors.Write("Error0166", "FormMarinePlotter", string.Format(".DrawPoints point.Draw: {0}\r\n{1}", error.Message, error.StackTrace));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                // The outer catch covers failures outside the per-point calls, such as the
                // enumeration of the list itself; drawing of the remaining points is then
                // abandoned.
                ClassErrors.Write("Error0167", "FormMarinePlotter", string.Format(".DrawPoints {0}\r\n{1}", error.Message, error.StackTrace));
            }
        }
        /// <summary>
        /// ClassWaypoints.points is a two-level map, latitude to longitude to waypoint. Latitudes
        /// are filtered against plotSouth..plotNorth before the inner map is walked, and longitudes
        /// against plotWest..plotEast, so off-chart waypoints cost no screen conversion.
        /// </summary>
        private void DrawWaypoints(Graphics g)
        {
            foreach (double lat in ClassWaypoints.points.Keys)
            {
                if ((lat <= this.plotNorth) && (lat >= this.plotSouth))
                {
                    if (ClassWaypoints.points.ContainsKey(lat))
                    {
                        foreach (double lon in ClassWaypoints.points[lat].Keys)
                        {
                            if ((lon >= this.plotWest) && (lon <= this.plotEast))
                            {
                                if (ClassWaypoints.points[lat].ContainsKey(lon))
                                {
                                    ClassWaypoint wp = ClassWaypoints.points[lat][lon];
                                    // Only waypoints whose name begins with "MOB" are drawn when
                                    // the waypoint view menu item is unchecked; all others need
                                    // that item checked.
                                    if (this.menuViewWaypoints.Checked || wp.name.IndexOf("MOB") == 0)
                                    {
                                        this.DrawWaypoint(g, wp);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Does nothing for a null waypoint, a waypoint with no icon, or a position outside the
        /// 0..W by 0..H view.
        /// </summary>
        private void DrawWaypoint(Graphics g, ClassWaypoint wp)
        {
            if (null == wp) return;
            if (null == wp.icon) return;

            float x = GetXfromLon(wp.lon);
            if ((0 > x) || (W < x)) return;

            float y = GetYfromLat(wp.lat);
            if ((0 > y) || (H < y)) return;

            try
            {
                // Offsets the icon by 8 pixels left and up, so a 16 by 16 icon sits centred on the
                // position. Drawing errors are swallowed, so a bad icon does not break the
                // overlay.
                g.DrawIcon(wp.icon, (int)(x - 8f),
                   (int)(y - 8f));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Both ends of the leg must exist: PriorWaypoint is the start (the vessel) and
        /// NextWaypoint the target. When either is missing the user gets a message box and nothing
        /// is redrawn. Otherwise ShouldDrawNewOverlay is called.
        /// </summary>
        private void DrawWaypointGoTo()
        {
            if (null == ClassWaypoints.PriorWaypoint)
            {
                MessageBox.Show(this, "The start position (your vessel) is undefined.", "Could not start the waypoint \"GoTo\"");
                return;
            }

            if (null == ClassWaypoints.NextWaypoint)
            {
                MessageBox.Show(this, "The waypoint is undefined.", "Could not start the waypoint \"GoTo\"");
                return;
            }

            ShouldDrawNewOverlay();
        }
        /// <summary>
        /// Walks ClassRoute.points in order. The first point is converted to pixels and gets a
        /// start or link marker. Each later point becomes a leg drawn by DrawRouteLeg, which moves
        /// x1 and y1 forward by ref. A corner is drawn at the last reached position when enabled.
        /// </summary>
        private void DrawRoute(Graphics g)
        {
            if (ClassRoute.points.Count == 0) return;

            float x1 = -1;
            float y1 = -1;
            bool bFirstPoint = true;
            bool drawRouteDotted = false;
            foreach (ClassRoutePoint rtp in ClassRoute.points)
            {
                if (bFirstPoint)
                {
                    // Double.Equals treats NaN as equal to NaN (unlike ==), so this test does
                    // catch an unset coordinate; a NaN anywhere stops the drawing of the rest of
                    // the route.
                    if (rtp.lat.Equals(double.NaN) || rtp.lon.Equals(double.NaN))
                    {
                        // invalidate the complete route
                        return;
                    }
                    x1 = GetXfromLon(rtp.lon);
                    y1 = (float)GetYfromLat(rtp.lat);
                    // A first point that carries a link gets the link marker instead of the start
                    // marker.
                    if (null == rtp.link)
                    {
                        ClassRoute.DrawFirst(g, x1, y1);
                    }
                    else
                    {
                        ClassRoute.DrawLink(g, x1, y1);
                    }
                    bFirstPoint = false;

                    // Branches that start at the first point are drawn dotted when the link is
                    // enabled and solid when it is not; this is the reverse of the rule
                    // DrawRouteLeg uses for later points.
                    if (rtp.link != null)
                    {
                        if (rtp.link.enabled)
                        {
                            DrawRouteAlternate(g, x1, y1, rtp, true);
                        }
                        else
                        {
                            DrawRouteAlternate(g, x1, y1, rtp, false);
                        }
                    }
                    continue;
                }

                // NaN check for a later point: legs already drawn stay, and the rest of the route,
                // including the end corner, is skipped.
                if (rtp.lat.Equals(double.NaN) || rtp.lon.Equals(double.NaN))
                {
                    // invalidate the complete route
                    return;
                }
                DrawRouteLeg(g, ref x1, ref y1, rtp, ref drawRouteDotted);
            }
            // The end corner needs a positive x1 and y1; at -1 (no point converted) or at a point
            // left of or above the view it is not drawn.
            if (ClassRoute.bDrawCorner && x1 > 0 && y1 > 0)
            {
                ClassRoute.DrawCorner(g, x1, y1, ClassRoute.style);
            }
            g.Flush();
        }
        /// <summary>
        /// Draws a linked branch starting at pixel (x1, y1). x1, y1 and drawRouteDotted are value
        /// copies here, so the branch advances only its own start point, and any switch to dotted
        /// inside it does not reach the main route. Nested links recurse through DrawRouteLeg.
        /// </summary>
        private void DrawRouteAlternate(Graphics g, float x1, float y1, ClassRoutePoint rtp, bool drawRouteDotted)
        {
            if (rtp.link.points.Count == 0)
            {
                return;
            }

            foreach (ClassRoutePoint rp in rtp.link.points)
            {
                if (rp.lat.Equals(double.NaN) || rp.lon.Equals(double.NaN))
                {
                    // invalidate the complete route
                    return;
                }
                DrawRouteLeg(g, ref x1, ref y1, rp, ref drawRouteDotted);
            }
            g.Flush();
        }

        /// <summary>
        /// Draws one leg from (x1, y1) to the point's pixel position, then makes that point the
        /// start of the next leg by writing x1 and y1 back through ref. drawRouteDotted is ref too,
        /// so an enabled link switches every later leg of the calling route to dotted.
        /// </summary>
        private void DrawRouteLeg(Graphics g, ref float x1, ref float y1, ClassRoutePoint rp, ref bool drawRouteDotted)
        {
            float x2 = GetXfromLon(rp.lon);
            float y2 = GetYfromLat(rp.lat);
            ClassRoute.Draw(g, x1, y1, x2, y2, drawRouteDotted);

            // draw an 8 pixel corner segment at the start of the leg
            if (false == drawRouteDotted && ClassRoute.bDrawCorner && ClassRoute.style.CornerType == "O>")
            {
                float deltaX = x2 - x1;
                float deltaY = y2 - y1;
                // the full line length in pixels
                float lineLen8 = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                // only when the next point is more than 20 pixels away
                if (lineLen8 > 20)
                {
                    float deltaUnitX = deltaX / lineLen8;
                    float deltaUnitY = deltaY / lineLen8;
                    deltaX = deltaUnitX * 8;
                    deltaY = deltaUnitY * 8;
                    float x8 = x1 + deltaX;
                    float y8 = y1 + deltaY;
                    ClassRoute.DrawLine(g, x1, y1, x8, y8);
                }
            }

            // A disabled link's branch is always dotted. An enabled link's branch keeps the
            // current style, and after it the main route itself turns dotted.
            if (rp.link != null)
            {
                if (rp.link.enabled)
                {
                    DrawRouteAlternate(g, x2, y2, rp, drawRouteDotted);
                }
                else
                {
                    DrawRouteAlternate(g, x2, y2, rp, true);
                }

                {
                    if (rp.link.enabled)
                    {
                        drawRouteDotted = true;
                    }
                }
                // The link marker is drawn after the branch, so it lies on top of the branch's
                // first leg.
                ClassRoute.DrawLink(g, x2, y2);
            }
            x1 = x2;
            y1 = y2;
        }
        /// <summary>
        /// Writes the distance text with a 10-point serif font in the range ring colour. It is
        /// placed d pixels right of and d pixels above (x, y). Callers pass d = 0.707·r + 10, and
        /// 0.707 is about cos 45°, so the text starts 10 pixels beyond the ring on its upper-right
        /// diagonal.
        /// </summary>
        private void DrawRRText(Graphics g, double x, double y, double d, double band, string text)
        {
            // Brush and font are created and disposed on each call.
            using (Brush textBrush = new SolidBrush(ClassForms.formRangeRing.GetColor(false)))
            using (Font plotFont = new Font(FontFamily.GenericSerif, 10))
            {
                g.DrawString(text, plotFont, textBrush, (float)(x + d), (float)(y - d));
            }
        }
        /// <summary>
        /// Draws the user's range ring centred on p1 and passing through p2, onto the caller's
        /// Graphics. The geographic end points are kept in RR, so DrawRR(Graphics) can redraw the
        /// ring after a pan or zoom.
        /// </summary>
        private void DrawRR(Graphics g, Point p1, Point p2)
        {
            if (!this.bRR) return;
            double lat1 = 0, lon1 = 0, lat2 = 0, lon2 = 0;
            // GetWindow converts both pixels to latitude and longitude; when it returns false,
            // nothing is drawn and RR keeps its previous end points.
            if (!GetWindow(p1, p2, ref lat1, ref lon1, ref lat2, ref lon2))
            {
                return;
            }
            double dist = ClassMercatorProjection.GetDistance(lat1, lon1, lat2, lon2);
            // The converted value is used here only as a NaN test that hides the range ring label
            // and abandons the ring; the text itself is built from the kilometre distance.
            double dband = ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(dist);
            if (dband.Equals(double.NaN))
            {
                this.labelRangeRing.Hide();
                return;
            }
            string text = GetDistanceText(dist, false, false);
            this.RR.lat1 = lat1;
            this.RR.lon1 = lon1;
            this.RR.lat2 = lat2;
            this.RR.lon2 = lon2;
            int deltaX = p1.X - p2.X;
            int deltaY = p1.Y - p2.Y;
            // The radius is the pixel distance from p1 to p2. For example, p1 (100,100) and p2
            // (130,140) give r = 50, a bounding square at (50,50) with side 100, and text offset
            // 0.707·50 + 10 ≈ 45 pixels.
            float r = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            float width = 2 * r;
            float textRadius = (float)(0.707 * r) + 10;
            // the y up position is the same as in the windows device context
            // so no correction uses the device unit y down position.
            float x1 = p1.X - r;
            float y1 = p1.Y - r;

            using (Pen pen = new Pen(ClassForms.formRangeRing.GetColor(false)))
            {
                pen.Width = 1;
                // A 2 by 2 one-pixel square marks the centre before the ring is drawn at its
                // configured width.
                g.DrawRectangle(pen, p1.X - 1, p1.Y - 1, 2, 2);

                pen.Width = ClassForms.formRangeRing.GetWidth(false);
                g.DrawEllipse(pen, x1, y1, width, width);
            }

            if (ClassForms.formRangeRing.IsTextEnabled(false))
            {
                DrawRRText(g, p1.X, p1.Y, textRadius, dband, text);
            }
        }
        /// <summary>
        /// Same ring as the Graphics overload, but it converts the pixels with GetLatFromY and
        /// GetLonFromX directly, with no GetWindow check. It draws on a fresh overlay clone and
        /// shows it through SetImage.
        /// </summary>
        private void DrawRR(Point p1, Point p2)
        {
            // if the range ring function is off do nothing
            if (!this.bRR) return;
            double lat1 = GetLatFromY(p1.Y);
            double lon1 = GetLonFromX(p1.X);
            double lat2 = GetLatFromY(p2.Y);
            double lon2 = GetLonFromX(p2.X);
            double dist = ClassMercatorProjection.GetDistance(lat1, lon1, lat2, lon2);
            double dband = ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(dist);
            if (dband.Equals(double.NaN))
            {
                this.labelRangeRing.Hide();
                return;
            }
            string text = GetDistanceText(dist, false, false);
            this.RR.lat1 = lat1;
            this.RR.lon1 = lon1;
            this.RR.lat2 = lat2;
            this.RR.lon2 = lon2;

            int deltaX = p1.X - p2.X;
            int deltaY = p1.Y - p2.Y;
            float r = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            float width = 2 * r;
            float textRadius = (float)(0.707 * r) + 10;
            // the y up position is the same as in the windows device context
            // so no correction uses the device unit y down position.
            float x1 = p1.X - r;
            float y1 = p1.Y - r;

            Bitmap bitmap = ClassBitmaps.GetOverlayClone();

            using (Pen pen = new Pen(ClassForms.formRangeRing.GetColor(false)))
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                // On a null Graphics the ring is logged as failed and SetImage is never called, so
                // the display keeps its previous image; RR has already been updated by then.
                if (g == null)
                {
                    ClassErrors.Write("Error0168", "FormMarinePlotter", ".DrawRR ... ClassDisplay.GetGraphics(bitmap) failed");
                    return;
                }

                pen.Width = 1;
                g.DrawRectangle(pen, p1.X - 1, p1.Y - 1, 2, 2);

                pen.Width = ClassForms.formRangeRing.GetWidth(false);
                g.DrawEllipse(pen, x1, y1, width, width);

                if (ClassForms.formRangeRing.IsTextEnabled(false))
                {
                    DrawRRText(g, p1.X, p1.Y, textRadius, dband, text);
                }
            }
            // this draws the final image plus saves it for the next time
            SetImage(bitmap, false);
        }
        /// <summary>
        /// Redraws the stored ring from RR, converting both geographic ends back to pixels at the
        /// current view, so the ring stays on the same chart positions after panning or zooming.
        /// Any NaN among the four stored coordinates skips the drawing.
        /// </summary>
        private void DrawRR(Graphics g)
        {
            // if the range ring function is off do nothing
            if ( (!this.bRR) || (this.RR.lat1.Equals(double.NaN)) || (this.RR.lon1.Equals(double.NaN)) || 
                        (this.RR.lat2.Equals(double.NaN)) || (this.RR.lon2.Equals(double.NaN))  )
            {
                return;
            }
            float mx1 = GetXfromLon(this.RR.lon1);
            float my1 = GetYfromLat(this.RR.lat1);
            float mx2 = GetXfromLon(this.RR.lon2);
            float my2 = GetYfromLat(this.RR.lat2);
            double dist = ClassMercatorProjection.GetDistance(this.RR.lat1, this.RR.lon1, this.RR.lat2, this.RR.lon2);
            // Unlike the other overloads, this one has no NaN test on the converted distance
            // before drawing.
            double dband = ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(dist);
            string text = GetDistanceText(dist, false, false);

            float deltaX = mx1 - mx2;
            float deltaY = my1 - my2;
            float r = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            float width = 2 * r;
            double textRadius = 0.707 * r + 10;
            // the y up position is the same as in the windows device context
            // so no correction uses the device unit y down position.
            float x1 = mx1 - r;
            float y1 = my1 - r;
            // x2 = x1 + r = mx1 and y2 = y1 + r = my1, so the centre mark and the text anchor are
            // at the first stored point, the ring's centre.
            float x2 = x1 + r;
            float y2 = y1 + r;

            using (Pen pen = new Pen(ClassForms.formRangeRing.GetColor(false)))
            {
                pen.Width = 1;
                g.DrawRectangle(pen, x2 - 1, y2 - 1, 2, 2);

                pen.Width = ClassForms.formRangeRing.GetWidth(false);
                g.DrawEllipse(pen, x1, y1, width, width);
            }

            if (ClassForms.formRangeRing.IsTextEnabled(false))
            {
                DrawRRText(g, x2, y2, textRadius, dband, text);
            }
        }
        /// <summary>
        /// Draws a VRR ring centred on p1 through p2 onto the caller's Graphics, using the style
        /// selected by passing true to formRangeRing (colour, width, text). Unlike DrawRR, no
        /// centre square is drawn. The end points go to VRR.
        /// </summary>
        private void DrawVRR(Graphics g, Point p1, Point p2)
        {
            if (!this.bVRR) return;
            double lat1 = 0, lon1 = 0, lat2 = 0, lon2 = 0;
            if (!GetWindow(p1, p2, ref lat1, ref lon1, ref lat2, ref lon2))
            {
                return;
            }
            double dist = ClassMercatorProjection.GetDistance(lat1, lon1, lat2, lon2);
            double dband = ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(dist);
            if (dband.Equals(double.NaN))
            {
                this.labelRangeRing.Hide();
                return;
            }
            string text = GetDistanceText(dist, false, false);
            // When DrawVessel draws several rings in a row, each call overwrites VRR, so VRR holds
            // the last, outermost ring.
            this.VRR.lat1 = lat1;
            this.VRR.lon1 = lon1;
            this.VRR.lat2 = lat2;
            this.VRR.lon2 = lon2;
            int deltaX = p1.X - p2.X;
            int deltaY = p1.Y - p2.Y;
            float r = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            float width = 2 * r;
            float textRadius = (float)(0.707 * r) + 10;
            // the y up position is the same as in the windows device context
            // so no correction uses the device unit y down position.
            float x1 = p1.X - r;
            float y1 = p1.Y -r;

            using (Pen pen = new Pen(ClassForms.formRangeRing.GetColor(true)))
            {
                pen.Width = ClassForms.formRangeRing.GetWidth(true);
                g.DrawEllipse(pen, x1, y1, width, width);
                if (ClassForms.formRangeRing.IsTextEnabled(true))
                {
                    DrawRRText(g, p1.X, p1.Y, textRadius, dband, text);
                }
            }
        }
        /// <summary>
        /// VRR counterpart of DrawRR(Point, Point): it draws on a fresh overlay clone with a centre
        /// square and shows the result through SetImage.
        /// </summary>
        private void DrawVRR(Point p1, Point p2)
        {
            // if the range ring function is off do nothing
            if (!this.bVRR) return;
            double lat1 = GetLatFromY(p1.Y);
            double lon1 = GetLonFromX(p1.X);
            double lat2 = GetLatFromY(p2.Y);
            double lon2 = GetLonFromX(p2.X);
            double dist = ClassMercatorProjection.GetDistance(lat1, lon1, lat2, lon2);
            double dband = ClassForms.formGpsFixData.ConvertKilometersToNauticalMiles(dist);
            if (dband.Equals(double.NaN))
            {
                this.labelRangeRing.Hide();
                return;
            }
            string text = GetDistanceText(dist, false, false);
            this.VRR.lat1 = lat1;
            this.VRR.lon1 = lon1;
            this.VRR.lat2 = lat2;
            this.VRR.lon2 = lon2;

            int deltaX = p1.X - p2.X;
            int deltaY = p1.Y - p2.Y;
            float r = (float)Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
            float width = 2 * r;
            float textRadius = (float)(0.707 * r) + 10;
            // the y up position is the same as in the windows device context
            // so no correction uses the device unit y down position.
            float x1 = p1.X - r;
            float y1 = p1.Y - r;

            Bitmap bitmap = ClassBitmaps.GetOverlayClone();

            using (Pen pen = new Pen(ClassForms.formRangeRing.GetColor(true)))
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                // On a null Graphics the ring is logged as failed and not shown; VRR is already
                // updated.
                if (g == null)
                {
                    ClassErrors.Write("Error0169", "FormMarinePlotter", ".DrawVRR ... ClassDisplay.GetGraphics(bitmap) failed");
                    return;
                }

                pen.Width = 1;
                g.DrawRectangle(pen, p1.X - 1, p1.Y - 1, 2, 2);

                pen.Width = ClassForms.formRangeRing.GetWidth(true);
                g.DrawEllipse(pen, x1, y1, width, width);

                if (ClassForms.formRangeRing.IsTextEnabled(true))
                {
                    DrawRRText(g, p1.X, p1.Y, textRadius, dband, text);
                }
            }
            SetImage(bitmap, false);
        }
        /// <summary>
        /// Gets the soundings from the MCG editor and returns at once when there are none. Each
        /// sounding inside the 0..W by 0..H view gets a red square on g.
        /// </summary>
        private void DrawMcgSoundings(Bitmap bitmap, Graphics g)
        {
            ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
            if (null == soundings) return;

            // A separate overlay clone is taken here and passed to SetImage after the loop.
            Bitmap drawBitmap = ClassBitmaps.GetOverlayClone();
            foreach (ClassMcgSounding sounding in soundings.list)
            {
                float x = GetXfromLon(sounding.node.lon);
                float y = GetYfromLat(sounding.node.lat);
                if ((0 > x) || (0 > y) || (W < x) || (H < y))
                {
                    continue;
                }
                // The square starts 2 pixels left of and above the position with a side of 5, so
                // it is centred on the sounding.
                g.DrawRectangle(Pens.Red, x - 2, y - 2, 5, 5);
            }
            SetImage(drawBitmap, false);
        }
        /// <summary>
        /// Draws the MCG soundings onto an overlay clone and shows it. A failed Graphics is logged
        /// and nothing is shown.
        /// </summary>
        private void DrawMcgSoundingsPoint()
        {
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();

            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                if (g == null)
                {
                    ClassErrors.Write("Error0170", "FormMarinePlotter", ".DrawSelectedRoutePoint ... ClassDisplay.GetGraphics(bitmap) failed");
                    return;
                }

                DrawMcgSoundings(bitmap, g);
                SetImage(bitmap, false);
            }
        }
        /// <summary>
        /// Draws the current route on an overlay clone and shows it at once, then calls
        /// ShouldDrawNewOverlay. The Graphics is not checked for null here.
        /// </summary>
        private void DrawSelectedRoutePointMove()
        {
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();

            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                DrawRoute(g);
                SetImage(bitmap, false);
                this.ShouldDrawNewOverlay();
            }
        }
        /// <summary>
        /// Draws only the selected waypoint on an overlay clone and shows it. DrawWaypoint returns
        /// early for a null selection, so the clone is shown unchanged.
        /// </summary>
        private void DrawSelectedWaypointMove()
        {
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();

            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                DrawWaypoint(g, ClassWaypoints.SelectedWaypoint);
                SetImage(bitmap, false);
            }
        }
        /// <summary>
        /// Shades the arrival zone of the next waypoint twice with the same 80-alpha yellow brush,
        /// at the full radius and at half of it. The inner disc is filled twice and so looks
        /// denser. With a prior waypoint it also draws the leg toward the next one.
        /// </summary>
        private void DrawWaypointAlarmZone(Graphics g)
        {
            ClassWaypoint nextWaypoint = ClassWaypoints.NextWaypoint;
            if (nextWaypoint == null) return;
            double arrivalRadiusNm = ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius();

            // highlight the alarm zone
            using (Brush zoneBrush = new SolidBrush(Color.FromArgb(80, ClassColors.Colors.GetColor("CHYLW"))))
            {
                this.DrawAlarmZone(g, nextWaypoint.lat, nextWaypoint.lon, arrivalRadiusNm, zoneBrush);
                this.DrawAlarmZone(g, nextWaypoint.lat, nextWaypoint.lon, arrivalRadiusNm / 2.0, zoneBrush);
            }

            // from this vessels current position to the waypint diiferent line with wide lines only
            ClassWaypoint priorWaypoint = ClassWaypoints.PriorWaypoint;
            // Without a prior waypoint only the zones are drawn, not the leg.
            if (priorWaypoint == null) return;

            float x1 = GetXfromLon(priorWaypoint.lon);
            float y1 = GetYfromLat(priorWaypoint.lat);
            float x2 = GetXfromLon(nextWaypoint.lon);
            float y2 = GetYfromLat(nextWaypoint.lat);

            // draw a radius markers
            double lat = nextWaypoint.lat;
            double lon = nextWaypoint.lon;
            // The radius is divided by 1852 and then by 60 to give a span in degrees; a radius of
            // 1852 gives 1/60 degree. The pixel length of that span, measured both north and east,
            // sets the width of the wide translucent line.
            double dLat = arrivalRadiusNm / 1852.0 / 60.0;
            double y = System.Math.Abs(GetYfromLat(lat) - GetYfromLat(lat + dLat));
            double x = System.Math.Abs(GetXfromLon(lon) - GetXfromLon(lon + dLat));
            int ix1 = (int)Math.Sqrt(x*x + y*y);

            // The wide line is drawn only when it would be more than 4 pixels wide. Round caps
            // make it end in half discs at both waypoints.
            if (ix1 > 4)
            {
                using (Pen wayPen = new Pen(Color.FromArgb(80, ClassColors.Colors.GetColor("CHYLW")), ix1))
                {
                    wayPen.StartCap = LineCap.Round;
                    wayPen.EndCap = LineCap.Round;
                    g.DrawLine(wayPen, x1 - 1, y1 - 1, x2 - 1, y2 - 1);
                }
            }

            // A 3-pixel solid yellow line is always drawn over the corridor. Both lines are
            // shifted one pixel up and left.
            using (Pen wayPen1 = new Pen(ClassColors.Colors.GetColor("CHYLW"), 3))
            {
                g.DrawLine(wayPen1, x1 - 1, y1 - 1, x2 - 1, y2 - 1);
            }
        }
        /// <summary>
        /// Fills a disc of the given radius around (lat, lon) and marks its centre with a 4 by 4
        /// white square. d is the diameter in pixels: twice the screen height of the latitude span,
        /// worked out as in DrawWaypointAlarmZone.
        /// </summary>
        private void DrawAlarmZone(Graphics g, double lat, double lon, double radius, Brush brush)
        {
            try
            {
                double dLat = radius / 1852.0 / 60.0;
                double d = 2 * System.Math.Abs(GetYfromLat(lat) - GetYfromLat(lat + dLat));
                int width = (int)d;
                int height = (int)d;
                // Zones 14 pixels across or less are skipped, so at small scales no disc or centre
                // mark appears. Errors go only to the console.
                if (width > 14 && height > 14)
                {
                    int xc = (int)GetXfromLon(lon);
                    int yc = (int)GetYfromLat(lat);
                    int x = xc - width / 2;
                    int y = yc - height / 2;
                    g.FillEllipse(brush, x, y, width, height);
                    // use a lite type color fill rect to simplify
                    using (Brush xBrush = ClassColors.Colors.GetSolidBrush("CHWHT"))
                    {
                        g.FillRectangle(xBrush, xc - 2, yc - 2, 4, 4);
                    }
                }
            }
            catch (Exception error)
            {
                System.Console.WriteLine("TrackPlotter.DrawAlarmZone ... {0}", error.Message);
            }
        }

        /// <summary>
        /// When the GPS is simulating, a short yellow diagonal runs from the vessel position 10
        /// pixels down and right to the text "sim".
        /// </summary>
        private void DrawSimulationLabel(Graphics g, float x, float y)
        {
            if (ClassGPS.bSimulating)
            {
                using (Font plotFont = new Font(FontFamily.GenericSerif, 10))
                {
                    g.DrawLine(Pens.Yellow, x, y, x + 10, y + 10);
                    g.DrawString("sim", plotFont, Brushes.Yellow, x + 10, y + 10);
                }
            }
        }

        /// <summary>
        /// With the GPS enabled this draws the vessel icon when no gpsVesselSymbol is set and the
        /// symbol otherwise. A lost fix adds a red cross in an 18-pixel circle. The course vector
        /// depends only on the vessel settings checkbox, so it can be drawn even with the GPS off.
        /// </summary>
        private void DrawVessel(Graphics g, float x, float y)
        {
            try
            {
                if (ClassGPS.BEnabled)
                {
                    if (null == this.gpsVesselSymbol)
                    {
                        this.DrawVesselIcon(g, x, y);
                    }
                    else
                    {
                        this.DrawVesselSymbol(g, x, y);
                    }

                    if (ClassGPS.BLostFix)
                    {
                        using (Pen LostFixPen = new Pen(Color.Red, 3))
                        {
                            g.DrawLine(LostFixPen, x - 9, y - 9, x + 9, y + 9);
                            g.DrawLine(LostFixPen, x - 9, y + 9, x + 9, y - 9);
                            g.DrawEllipse(LostFixPen, x - 9, y - 9, 18, 18);
                        }
                    }
                }

                if (ClassForms.formVesselSettings.checkBoxVectorEnabled.Checked)
                {
                    DrawVesselVector(g, x, y);
                }
            }
            catch (Exception error)
            {
                ClassErrors.Write("Error0171", "FormMarinePlotter", string.Format(".DrawVessel ... {0}\r\n{1}", error.Message, error.StackTrace));
            }
        }
        /// <summary>
        /// Builds the full live overlay on a clone of the base overlay and shows it. The layers go
        /// in order: track end, VRR rings, RR ring, CPA scan zone, alarm flashing, AIS targets,
        /// bearing, anchor zone, zoom box, target tracking, track, vessel and fix markers. The
        /// vessel is therefore drawn over the AIS targets and rings.
        /// </summary>
        public void DrawVessel()
        {
            // Returns without drawing while minimised, while the MCG editor or picker is shown,
            // while tiles are being made, during SetImage, resizing, silent mode or shutdown, or
            // while another DrawVessel is running, since bDrawVessel is set for the duration of a
            // call.
            if ((FormWindowState.Minimized == this.WindowState) || ClassForms.formMcgEditor.Visible || this.formObjectInformationPicker.Visible 
                    || bNciCreateTiles || bSetImageBusy || bDrawVessel || bDrawSilent || bTerminate || bResizing)
            {
                return;
            }

            // MCG definition mode: with no alarm the current overlay is shown unchanged and the
            // vessel is not drawn. An alarm takes priority and unchecks the picker options, so the
            // overlay is drawn normally.
            if ((!ClassForms.formMcgEditor.buttonNone.Checked) && (!this.formObjectInformationPicker.pickMcgOff.Checked))
            {
                // there is a problem if a alarm exists and the user is 
                // trying to create an MCG the device commands are ignored and you cannot turn them off
                // once in a while it does response and that response resets the device menu commands.
                 if (AlarmExists())
                {
                    // turn off mcg definer mode, show the user the vessel symbol and get on with it
                    this.formObjectInformationPicker.pickMcgOff.Checked = false;
                    this.formObjectInformationPicker.pickOff.Checked = false;
                }
                else
                {
                    // do nothing curently defining an MCG
                    Bitmap overlay = ClassBitmaps.GetOverlayClone();
                    this.SetImage(overlay, false);
                    return;
                }
            }

            this.bDrawVessel = true;
            try
            {
                float x, y;
                // When following and centred, the vessel is drawn at the middle of the view rather
                // than at its projected position.
                if (this.menuDisplayFollowingVesselEnabled.Checked && this.menuDisplayFollowingVesselCentered.Checked)
                {
                    x = this.W / 2;
                    y = this.H / 2;
                }
                else
                {
                    double latFix = ClassGPS.latFix;
                    // Out-of-range values are reduced with %, for example a latitude of 95 becomes
                    // 5 and a longitude of -190 becomes -10.
                    if (Math.Abs(latFix) > 90.0)
                    {
                        latFix %= 90.0;
                    }

                    double lonFix = ClassGPS.lonFix;
                    if (Math.Abs(lonFix) > 180.0)
                    {
                        lonFix %= 180.0;
                    }
                    x = this.GetXfromLon(lonFix);
                    y = this.GetYfromLat(latFix);
                }

                if (!ClassGPS.IsValidFix())
                {
                    ClassForms.formMarinePlotter.SetGpsMenuBackColor(Color.LightPink);
                }

                Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                if (null == bitmap)
                {
                    // bDrawVessel must be cleared on every exit, or all later calls would return
                    // at the guard.
                    this.bDrawVessel = false;
                    return;
                }
                using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
                {
                    // the segment end dot needs to be drawn on the base map, not repeatedly
                    // on the overlay since this causes the dot to flicker
                    ClassTrack.DrawSegmentEnd(graphics);
                    ClassForms.formRouteReport.GetSelectedRoutePoint();
                    if (this.bVRR)
                    {
                        float yGps = GetYfromLat(ClassGPS.latFix);
                        float xGps = GetXfromLon(ClassGPS.lonFix);
                        Point p1 = new Point((int)xGps, (int)yGps);
                        // Ring n (1, 2, 3, ...) passes through the fix offset by n times
                        // radiusVRR, so the rings are equally spaced multiples of one base radius
                        // around the GPS fix.
                        for (int i = 0; i < ClassForms.formRangeRing.GetRingCount(); i++)
                        {
                            int n = i + 1;
                            float yFix = GetYfromLat(ClassGPS.latFix + n * this.radiusVRR.lat);
                            float xFix = GetXfromLon(ClassGPS.lonFix + n * this.radiusVRR.lon);
                            Point p2 = new Point((int)xFix, (int)yFix);
                            DrawVRR(graphics, p1, p2);
                        }
                    }

                    if (this.plotButtonRR.Checked) this.DrawRR(graphics, RR1, RR2);

                    if (ClassForms.formAlarmCPA.checkBoxDraw.Checked)
                    {
                        ClassForms.formAlarmCPA.DrawScanZone(graphics, W, H);
                    }

                    if (AlarmExists())
                    {
                        // Each call with an alarm active swaps the menu colour between Lime and
                        // LightPink, so repeated redraws make the alarm menu flash.
                        if (this.menuAlarms.BackColor == Color.Lime)
                        {
                            this.menuAlarms.BackColor = Color.LightPink;
                        }
                        else
                        {

                            this.menuAlarms.BackColor = Color.Lime;
                        }
                        ProximityAlarmFlasher(graphics, x, y);
                    }
                    else if (AlarmEnabled())
                    {
                        // With no alarm but alarms enabled, Lime means a source is live
                        // (simulating or a port open), yellow means a device is enabled but
                        // nothing is connected, and the default control colour means no device is
                        // enabled.
                        if (ClassGPS.BEnabled || ClassAIS.BEnabled)
                        {
                            if (ClassGPS.bSimulating || ClassAIS.bSimulating ||
                                ClassForms.formAIS.PortOpened() || ClassForms.formGPS.PortOpened())
                            {
                                this.menuAlarms.BackColor = Color.Lime;
                            }
                            else
                            {
                                this.menuAlarms.BackColor = ClassColors.Colors.GetColor("CHYLW");
                            }
                        }
                        else 
                        {
                            this.menuAlarms.BackColor = SystemColors.Control;
                        }
                    }
                    else 
                    {
                        this.menuAlarms.BackColor = SystemColors.Control;
                    }
                    this.menuStrip.Refresh();

                    ClassAIS.DrawVessels(graphics, this.W, this.H);

                    if (plotButtonRB.Checked) this.DrawRB(graphics, RB1, RB2);

                    if (ClassForms.formAlarmAnchor.IsEnabled())
                    {
                        try
                        {
                            ClassForms.formAlarmAnchor.DrawAlarmZone(graphics, W, H, this.bAlarmAnchor);
                        }
                        catch (Exception error)
                        {
                            ClassErrors.Write("Error0172", "FormMarinePlotter", string.Format(".DrawOverlay ... formAlarmAnchor.DrawAlarmZone\r\n{0}\r\n{1}", error.Message, error.StackTrace));
                        }
                        ClassTrack.DrawLine(graphics);
                    }

                    if (this.plotButtonZR.Checked && this.plotButtonZR.Enabled && Control.MouseButtons == MouseButtons.Left)
                    {
                        this.DrawZoomRectangle(this.plotMouseBD, this.plotMouse);
                    }

                    // When latFix equals 91 or 181, the overlay built so far is shown without the
                    // vessel, the target tracking, the track segments or any later layer.
                    if (ClassGPS.latFix == 91 || ClassGPS.latFix == 181)
                    {
                        this.SetImage(bitmap, false);
                        this.bDrawVessel = false;
                        return;
                    }

                    if (this.targetTrackingEnabled.Checked)
                    {
                        DrawTargetTracking(graphics, x, y);
                    }

                    if (ClassTrack.BEnabled)
                    {
                        ClassTrack.DrawSegments(graphics);
                    }

                    this.DrawSimulationLabel(graphics, x, y);

                    this.DrawVessel(graphics, x, y);

                    ClassForms.formAlarmProximity.DrawAlarmZone(graphics, x, y, W, H, false, false);

                    if (ClassGPS.BLostFix)
                    {
                        // A lost fix also draws a 20-pixel cross with the CPA alarm pen over the
                        // vessel, on top of the red one DrawVessel(g, x, y) adds.
                        int arrowLength = 10;
                        this.penCpaAlarm.EndCap = LineCap.Round;
                        graphics.DrawLine(this.penCpaAlarm, x - arrowLength, y - arrowLength, x + arrowLength, y + arrowLength);
                        graphics.DrawLine(this.penCpaAlarm, x + arrowLength, y - arrowLength, x - arrowLength, y + arrowLength);
                        graphics.Flush();
                    }

                    // While the anchor alarm is active, a red line joins the vessel to the anchor
                    // position.
                    if (this.bAlarmAnchor)
                    {
                        float mAnchorX = GetXfromLon(ClassForms.formAlarmAnchor.lon);
                        float mAnchorY = GetYfromLat(ClassForms.formAlarmAnchor.lat);
                        graphics.DrawLine(Pens.Red, x, y, mAnchorX, mAnchorY);
                        graphics.Flush();
                    }

                    // Average-position crosshairs need the checkbox, a real (not simulated)
                    // enabled GPS and an enabled anchor alarm. Without the anchor alarm the fix
                    // data form shows its error instead. The 200-pixel cross is drawn only when
                    // the average lies strictly inside the view.
                    if (ClassForms.formGpsFixData.checkBoxAveragePosition.Checked &&
                        ClassGPS.BEnabled && !ClassGPS.bSimulating)
                    {
                        if (!ClassForms.formAlarmAnchor.IsEnabled())
                        {
                            ClassForms.formGpsFixData.ShowError(true);
                        }
                        else
                        {
                            ClassForms.formGpsFixData.ShowError(false);
                            ClassCoordinate avgPos = ClassGPS.GetAveragePosition();
                            float avgX = GetXfromLon(avgPos.lon);
                            float avgY = GetYfromLat(avgPos.lat);
                            if (0 < avgX && avgX < W && 0 < avgY && avgY < H)
                            {
                                using (Pen penAverage = new Pen(Color.Red, 2))
                                {
                                    graphics.DrawLine(penAverage, avgX - 100, avgY, avgX + 100, avgY);
                                    graphics.DrawLine(penAverage, avgX, avgY - 100, avgX, avgY + 100);
                                    graphics.Flush();
                                }
                            }
                        }
                    }
                    else
                    {
                        ClassForms.formGpsFixData.ShowError(false);
                    }

                    // In a non-zero orientation a copy of the overlay is drawn back onto it rotated
                    // by −COG about the bitmap centre, so the course points up.
                    if (0 < this.selectedPlotOrientation)
                    {
                        float courseAngle = ClassGPS.GetCOG();
                        int xm = bitmap.Width / 2;
                        int ym = bitmap.Height / 2;
                        graphics.ResetTransform();
                        graphics.TranslateTransform(xm, ym);
                        graphics.RotateTransform(-courseAngle);
                        graphics.TranslateTransform(-xm, -ym);
                        // The copy is the drawing source, so the pixels read are those from before
                        // the rotation while the same bitmap is drawn into.
                        using (Bitmap copy = new Bitmap(bitmap))
                            graphics.DrawImage(copy, new Point(0, 0));
                        graphics.Flush();
                        // The north arrow shows where north lies on the turned chart.
                        using (Graphics arrow = Graphics.FromImage(northArrowPicture.Image))
                        {
                            arrow.Clear(Color.Transparent);
                            ClassSymbols.DrawNorthArrow(arrow, northArrowPicture.Width / 2, northArrowPicture.Height / 2);
                        }
                        northArrowPicture.Show();
                        northArrowPicture.BringToFront();
                        northArrowPicture.Invalidate();
                    }
                }

                // The finished bitmap is shown only after the Graphics has been disposed at the
                // end of the using block.
                this.SetImage(bitmap, false);
            }
            catch (Exception error)
            {
                // Any failure is logged to the console and the error log, and bDrawVessel is still
                // cleared below so the next call can draw.
                string s = string.Format(".DrawVessel ... {0}", error.Message);
                System.Console.WriteLine("FormMarinePlotter{0}\r\n{1}", s, error.StackTrace);
                ClassErrors.Write("Error0173", "FormMarinePlotter", s);
            }
            this.bDrawVessel = false;
        }

        /// <summary>
        /// Draws the ship icon turned to iconShipAngle and centred on (x, y). While the anchor
        /// alarm is off and a COG text is present, the angle is first updated from the COG rounded
        /// to whole degrees, for example 44.6 becomes 45.
        /// </summary>
        private void DrawShip(Graphics g, Icon icon, int x, int y)
        {
            if (icon == null) return;

            if (!ClassForms.formAlarmAnchor.IsEnabled() && !string.IsNullOrWhiteSpace(ClassGPS.cog))
            {
                double courseAngle = ClassGPS.GetCOG();
                this.SetShipOrientation((int)(courseAngle + 0.5));
            }

            int w = icon.Width;
            int h = icon.Height;

            // draw on a canvas twice the icon size.
            // this hides a problem with the VS rotate routine that leaves
            // an "artifact" when the icon is rotated by an angle and 
            // it should have an edge that is not rotatd by the angle,
            // OTOH the DrawImage() should have this problem with a rotated image  
            using (Bitmap bitmap = new Bitmap(2 * w, 2 * h))
            {
                using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
                {
                    // rotate about jhe center
                    int angle = this.iconShipAngle % 360;
                    // With Append order, each point p maps to rotate(p − (w,h)) + (w,h), a
                    // rotation about the canvas centre (w,h), which is also the icon's centre.
                    graphics.TranslateTransform(-w, -h);
                    graphics.RotateTransform(angle, MatrixOrder.Append);
                    graphics.TranslateTransform(w, h, MatrixOrder.Append);
                    graphics.DrawIcon(icon, w / 2, h / 2);
                }
                // draw the canvas centered on the position
                g.DrawImage(bitmap, x - w, y - h);
            }
        }
        #endregion plotterMethods
    }
}
