/*
 * Draws chart-coverage rectangles, MCG line work, AIS vessels and selected chart objects onto the
 * plot, and converts between plot pixels and latitude/longitude. Most drawing methods take a clone
 * of the overlay bitmap from ClassBitmaps, draw on it through ClassDisplay.GetGraphics and pass it
 * to SetImage; the public DrawCM93Coverage instead draws straight onto plot.Image and calls
 * Refresh. Every pixel/geographic conversion goes through MP with the form's W and H, so pick
 * windows, visibility tests and fit-to-view all share one projection. SelectObject routes a picked
 * object to the ENC, MCG or NCV drawer by its runtime type, stopping at the first family that
 * claims it. Long loops over CM93 cells call DoPendingEvents and stop once bTerminate is set.
 */
using ShapefileLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Has the same signature as GetNciTileTransparency, so the method can re-invoke itself on
        /// the UI thread through Invoke.
        /// </summary>
        public delegate float GetNciTileTransparencyDelegate();
        public float GetNciTileTransparency()
        {
            // Off the UI thread the call is marshalled through Invoke; if Invoke throws, the error
            // is logged and execution falls through to read the menu on the calling thread.
            if (menuStrip.InvokeRequired == true)
            {
                var d = new GetNciTileTransparencyDelegate(GetNciTileTransparency);
                try { return (float)Invoke(d); }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0359", "FormMarinePlotter", string.Format(".GetNciTileTransparency: Invoke failed ... {0}", ex.Message));
                }
            }

            // With nothing selected, 1.0f is returned and the menu is left as it is.
            if (menuNciTileTransparency.SelectedItem == null) { return 1.0f; }

            try
            {
                // The unboxing cast succeeds only when the selected item is a boxed float; any
                // other item type throws and lands in the catch, which also returns 1.0f.
                return (float)menuNciTileTransparency.SelectedItem;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0360", "FormMarinePlotter", string
                    .Format(".GetNciTileTransparency ... failed '{0}'\r\n{1}", menuNciTileTransparency.SelectedItem, ex.Message));
                return 1.0f;
            }
        }

        /// <summary>
        /// Same structure as GetNciTileTransparency, but it reads the NCV tile menu.
        /// </summary>
        public delegate float GetNcvTileTransparencyDelegate();
        public float GetNcvTileTransparency()
        {
            if (menuStrip.InvokeRequired == true)
            {
                var d = new GetNcvTileTransparencyDelegate(GetNcvTileTransparency);
                try { return (float)Invoke(d); }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0361", "FormMarinePlotter", string.Format(".GetNcvTileTransparency: Invoke failed ... {0}", ex.Message));
                }
            }

            // Unlike the NCI variant, an empty selection is replaced by the first item, which
            // changes the menu state so the next line reads that item.
            if (menuNcvTileTransparency.SelectedItem == null) { menuNcvTileTransparency.SelectedIndex = 0; }

            try
            {
                return (float)menuNcvTileTransparency.SelectedItem;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0362", "FormMarinePlotter", string
                    .Format(".GetNcvTileTransparency ... failed '{0}'\r\n{1}", menuNcvTileTransparency.SelectedItem, ex.Message));
                return 1.0f;
            }
        }

        /// <summary>
        /// Sets both the settings flag and the menu check, so the two stay in step.
        /// </summary>
        public void DisplayWaypoints()
        {
            formSettings.BDrawWaypoints = true;
            menuViewWaypoints.Checked = true;
        }

        /// <summary>
        /// Turns on basic tile display in both the menu and the settings, then calls CheckTileScale
        /// with false.
        /// </summary>
        public void DisplayTiles()
        {
            menuTilesDisplayBasic.Checked = true;
            formSettings.BDrawTiles = true;
            CheckTileScale(false);
        }

        /// <summary>
        /// Draws one AIS vessel and its vector on a clone of the overlay, optionally recentering on
        /// it first, then shows its info label beside it.
        /// </summary>
        public void DrawAisVessel(ClassAisVesselData data, bool centerAndMagnify = false)
        {
            // When CanDraw is false nothing changes, not even the info label.
            if (!CanDraw()) { return; }

            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                if (centerAndMagnify == true)
                {
                    // Saves the current view with PushCurrentView before the center and scale
                    // change.
                    PushCurrentView();

                    //  center vessel on the plot window and keep the same alarm size.
                    int alarmSize = ClassForms.formAutoScaling.scaleAlarm;
                    SetCenter(data.lat, data.lon, true);
                    SetPlotScale(alarmSize, true);
                }

                // The vessel and its vector are drawn whether or not its info text turns out
                // blank.
                ClassAIS.DrawVessel(data, g);
                DrawAisVector(g, data);

                // The label text also serves as the test for whether the vessel has any info;
                // blank text skips the label placement and the filter and tail selection.
                labelData.Text = ClassAIS.GetVesselInfo(data);
                if (string.IsNullOrWhiteSpace(labelData.Text) == false)
                {
                    // The pixel position is computed after any recentering, so it reflects the new
                    // view rather than the old one.
                    int x = (int)GetXfromLon(data.lon);
                    int y = (int)GetYfromLat(data.lat);
                    ClassForms.formAisFilter.Select(data);
                    ClassForms.formAisTail.Selected(data);

                    Point p = new Point(x, y);
                    MakeVisible(labelData, p);
                }
            }

            // The bitmap goes to SetImage only after the Graphics is disposed.
            SetImage(bitmap, false);
        }

        /// <summary>
        /// Turns following on through SetFollowing, then asks for a fresh overlay.
        /// </summary>
        public void FollowVessel()
        {
            SetFollowing(true, true);
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Following counts only when the enable item is checked and at least one of the centered
        /// or progress modes is checked; enabled with neither mode returns false.
        /// </summary>
        public bool IsFollowingVessel()
        {
            return menuDisplayFollowingVesselEnabled.Checked == true &&
                (menuDisplayFollowingVesselCentered.Checked == true ||
                menuDisplayFollowingVesselProgress.Checked == true);
        }

        /// <summary>
        /// Outlines every CM93 cell that overlaps the current view, showing the bitmap on screen
        /// after every 200 drawn cells so progress appears during long loops.
        /// </summary>
        private void DrawCM93Coverages(Graphics g, Bitmap bitmap, bool drawlines = false)
        {
            int count = 0;

            // south holds the latitude of pixel row 0 and north that of row H; west and east come
            // from columns 0 and W, and the four tests below compare each cell edge against them.
            double south = GetLatFromY(0);
            double north = GetLatFromY(H);
            double west = GetLonFromX(0);
            double east = GetLonFromX(W);
            foreach (string key in ClassCM93.CoverageList.Keys)
            {
                // Pending events are processed before each cell, so a terminate request breaks the
                // loop before the next cell is drawn.
                DoPendingEvents();
                if (bTerminate == true) { break; }
                ClassCM93Coverage data = ClassCM93.CoverageList[key];
                // A cell is skipped when it lies wholly on one side of the view: north edge at or
                // beyond the row-H latitude, south edge at or beyond the row-0 latitude, or
                // entirely past the west or east column; an edge exactly on a border counts as
                // outside.
                if (data.coverage.North <= north) { continue; }
                if (data.coverage.South >= south) { continue; }
                if (data.coverage.West >= east) { continue; }
                if (data.coverage.East <= west) { continue; }

                DrawCM93Coverage(g, data, false, drawlines);
                count++;
                // After 200 drawn cells the partial image is shown and the counter resets; for
                // example, 450 visible cells refresh after 200 and 400, and the last 50 are shown
                // by the check after the loop.
                if (count == 200)
                {
                    SetImage(bitmap, true);
                    count = 0;
                }
            }

            // Shows whatever was drawn after the last full batch; a count of zero, including a
            // break right after a refresh, makes no extra SetImage call.
            if (0 < count) { SetImage(bitmap, true); }
        }

        /// <summary>
        /// True when any part of the MCG coverage falls inside the plot; false only when the whole
        /// rectangle is above, below, left or right of the pixel area, with an edge landing exactly
        /// on the border counted as outside.
        /// </summary>
        public bool IsMcgVisible(ClassMcgData data)
        {
            if (GetYfromLat(data.coverage.North) >= H) { return false; }
            if (GetYfromLat(data.coverage.South) <= 0) { return false; }
            if (GetXfromLon(data.coverage.West) >= W) { return false; }
            if (GetXfromLon(data.coverage.East) <= 0) { return false; }

            return true;
        }

        /// <summary>
        /// Stricter than IsMcgVisible: every edge must project within 0..W and 0..H, so a cell
        /// partly outside the view returns false, while an edge exactly on the border still passes.
        /// </summary>
        public bool IsCM93CellVisible(ClassCM93Coverage c)
        {
            if (GetYfromLat(c.coverage.North) < 0) { return false; }
            if (GetYfromLat(c.coverage.South) > H) { return false; }
            if (GetXfromLon(c.coverage.West) < 0) { return false; }
            if (GetXfromLon(c.coverage.East) > W) { return false; }

            return true;
        }

        /// <summary>
        /// Widens the view to take in the parts of selected CM93 cells that reach past the plot
        /// edges, then fits the chart to the resulting rectangle.
        /// </summary>
        public void FitCM93SelectedCells()
        {
            // Each limit starts at the opposite extreme, so the first qualifying cell always
            // replaces it; a limit still at its start value after the loop means no selected cell
            // crossed that side.
            double northLimit = -90.0;
            double southLimit = 90.0;
            double westLimit = 180.0;
            double eastLimit = -180.0;

            foreach (string key in ClassCM93.CoverageList.Keys)
            {
                DoPendingEvents();
                if (bTerminate == true) { break; }
                ClassCM93Coverage data = ClassCM93.CoverageList[key];

                if (data.selected == false) { continue; }

                int north = (int)GetYfromLat(data.coverage.North);
                int south = (int)GetYfromLat(data.coverage.South);
                int west = (int)GetXfromLon(data.coverage.West);
                int east = (int)GetXfromLon(data.coverage.East);

                // A side's limit is updated only by cells whose edge projects beyond that side;
                // cells fully inside leave the limits alone, so those sides fall back to the
                // current view.
                if (north < 0)
                {
                    if (northLimit < data.coverage.North)
                    {
                        northLimit = data.coverage.North;
                    }
                }

                if (south > H)
                {
                    if (southLimit > data.coverage.South)
                    {
                        southLimit = data.coverage.South;
                    }
                }

                if (west < 0)
                {
                    if (westLimit > data.coverage.West)
                    {
                        westLimit = data.coverage.West;
                    }
                }

                if (east > W)
                {
                    if (eastLimit < data.coverage.East)
                    {
                        eastLimit = data.coverage.East;
                    }
                }
            }

            // Example: one selected cell with North 45 that projects above row 0, with its other
            // edges inside, gives northLimit 45, and the other three limits come from the current
            // view corners. A cell edge exactly equal to a start value, such as North -90, looks
            // the same as no update.
            if (northLimit == -90.0) { northLimit = GetLatFromY(0); }
            if (southLimit == 90.0) { southLimit = GetLatFromY(H); }
            if (westLimit == 180.0) { westLimit = GetLonFromX(0); }
            if (eastLimit == -180.0) { eastLimit = GetLonFromX(W); }

            ClassRectangleLatLon r = new ClassRectangleLatLon(northLimit, westLimit, southLimit, eastLimit, "");
            FitChartToView(r);
        }

        /// <summary>
        /// Draws one CM93 cell, choosing the style in this order: converting, then select, then
        /// converted, then selected; a red outline follows for every path except converting and
        /// select-with-CellSelected, which return early.
        /// </summary>
        private void DrawCM93Coverage(Graphics g, ClassCM93Coverage c, bool select = false, bool drawlines = false)
        {
            // Any cell drawn is added to CoverageList under its pathname if that key is absent; an
            // existing entry with the same pathname stays in place.
            if (ClassCM93.CoverageList.ContainsKey(c.pathname) == false) { ClassCM93.CoverageList.Add(c.pathname, c); }
            ClassRectangleLatLon r = c.coverage;
            float left = GetXfromLon(r.West);
            float top = GetYfromLat(r.North);
            float right = GetXfromLon(r.East);
            float bottom = GetYfromLat(r.South);
            // Width and height use Math.Abs, but the origin stays at the projected West and North,
            // so rectangles are anchored at the west/north corner.
            float width = Math.Abs(right - left);
            float height = Math.Abs(bottom - top);

            // Crosshair lines through the cell centre span the whole plot; they are drawn on
            // request and always for a converting cell.
            if ((drawlines == true) || (c.converting == true))
            {
                float centerX = (left + right) / 2.0f;
                float centerY = (top + bottom) / 2.0f;
                g.DrawLine(Pens.Orange, centerX, 0, centerX, H);
                g.DrawLine(Pens.Orange, 0, centerY, W, centerY);
            }

            if (c.converting == true)
            {
                using (Pen p = new Pen(Color.Orange, 3f))
                {
                    // A cell under 5 pixels in either dimension gets a fixed 5x5 marker around its
                    // top-left corner so it stays visible; for example, a 3x40 cell draws a 5x5
                    // box at (left-2, top-2).
                    if (Math.Abs(width) < 5 || Math.Abs(height) < 5)
                    {
                        g.DrawRectangle(p, left - 2, top - 2, 5, 5);
                    }
                    else
                    {
                        // The fill runs from left-1 to right+2, slightly larger than the cell, so
                        // it reaches under the 3-pixel outline drawn next.
                        g.FillRectangle(Brushes.Orange, left - 1, top - 1, width + 3, height + 3);
                        g.DrawRectangle(p, left, top, width, height);
                    }
                };
                // A converting cell returns here, so it gets neither a selection fill nor the red
                // outline.
                return;
            }

            if (select == true)
            {
                // When the conversion form reports a selected cell, the shared penRed field, also
                // used by DrawMcgLineSegments, is widened to 3 for this outline and set back to 1;
                // the return skips the thin red outline below.
                if (ClassForms.formCM93toMCG.CellSelected() == true)
                {
                    this.penRed.Width = 3f;
                    if (Math.Abs(width) < 5 || Math.Abs(height) < 5)
                    {
                        g.DrawRectangle(this.penRed, left - 2, top - 2, 5, 5);
                    }
                    else
                    {
                        g.DrawRectangle(this.penRed, left, top, width, height);
                    }
                    this.penRed.Width = 1f;
                    return;
                }
                else
                {
                    // Otherwise the selected cell gets the brushA100Yellow fill and still gets the
                    // red outline below.
                    g.FillRectangle(brushA100Yellow, left, top, width, height);
                }
            }
            else if (c.converted == true)
            {
                // A converted cell gets the same green fill whether or not it is selected.
                if (c.selected == true)
                {
                    g.FillRectangle(brushA100Green, left, top, width, height);
                }
                else
                {
                    g.FillRectangle(brushA100Green, left, top, width, height);
                }
            }
            else if (c.selected == true)
            {
                g.FillRectangle(Brushes.Yellow, left, top, width, height);
            }

            // Common red outline, with the same 5-pixel minimum marker as above.
            if (Math.Abs(width) < 5 || Math.Abs(height) < 5)
            {
                g.DrawRectangle(Pens.Red, left - 2, top - 2, 5, 5);
            }
            else
            {
                g.DrawRectangle(Pens.Red, left, top, width, height);
            }
        }

        /// <summary>
        /// Draws onto the displayed plot image itself rather than an overlay clone, then repaints
        /// with Refresh; returns false without drawing when terminating or when the cell is null.
        /// </summary>
        public bool DrawCM93Coverage(ClassCM93Coverage c, bool select = false, bool drawlines = false)
        {
            if (bTerminate == true) { return false; }
            if (c == null) { return false; }
            using (Graphics g = ClassDisplay.GetGraphics((Bitmap)plot.Image))
            {
                DrawCM93Coverage(g, c, select, drawlines);
                Refresh();
            }
            return true;
        }

        /// <summary>
        /// Draws an MCG coverage rectangle on an overlay clone, always filled with brushA100Red;
        /// highlight switches the outline from a 1-pixel red pen to a 5-pixel orange one.
        /// </summary>
        public void DrawMcgCoverage(ClassMcgData mcg, bool highlight = false, bool drawlines = false)
        {
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                float left = GetXfromLon(mcg.coverage.West);
                float top = GetYfromLat(mcg.coverage.North);
                float right = GetXfromLon(mcg.coverage.East);
                float bottom = GetYfromLat(mcg.coverage.South);
                float width = Math.Abs(right - left);
                float height = Math.Abs(bottom - top);

                // The red crosshair runs through the rectangle centre across the full plot.
                if (drawlines == true)
                {
                    g.DrawLine(Pens.Red, 0, top + height / 2.0f, W, top + height / 2.0f);
                    g.DrawLine(Pens.Red, left + width / 2.0f, 0, left + width / 2.0f, H);
                }

                if (highlight == true)
                {
                    using (Pen p = new Pen(Color.Orange, 5f))
                    {
                        if (Math.Abs(width) < 5 || Math.Abs(height) < 5)
                        {
                            g.DrawRectangle(p, left - 2, top - 2, 5, 5);
                        }
                        else
                        {
                            g.FillRectangle(brushA100Red, left, top, width, height);
                            g.DrawRectangle(p, left, top, width, height);
                        }
                    };
                }
                else
                {
                    using (Pen p = new Pen(Color.Red))
                    {
                        if (Math.Abs(width) < 5 || Math.Abs(height) < 5)
                        {
                            g.DrawRectangle(p, left - 2, top - 2, 5, 5);
                        }
                        else
                        {
                            g.FillRectangle(brushA100Red, left, top, width, height);
                            g.DrawRectangle(p, left, top, width, height);
                        }
                    };
                }
                SetImage(bitmap, false);
            }
        }

        /// <summary>
        /// Draws a rectangle outline with an orange crosshair through its centre; nothing is drawn
        /// while the form is minimized.
        /// </summary>
        public void DrawMcgCoverage(ClassRectangleLatLon R)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                float left = GetXfromLon(R.West);
                float top = GetYfromLat(R.North);
                float right = GetXfromLon(R.East);
                float bottom = GetYfromLat(R.South);
                float width = Math.Abs(right - left);
                float height = Math.Abs(bottom - top);

                g.DrawLine(Pens.Orange, left + width / 2.0f, 0, left + width / 2.0f, H);
                g.DrawLine(Pens.Orange, 0, top + height / 2.0f, W, top + height / 2.0f);

                // Each dimension under 1 pixel is clamped to 1; for example, width 0.3 and height
                // 20 give a 1x20 outline, so even a degenerate rectangle shows.
                if (width < 1)
                {
                    if (height < 1)
                    {
                        g.DrawRectangle(Pens.Red, left, top, 1, 1);
                    }
                    else
                    {
                        g.DrawRectangle(Pens.Red, left, top, 1, height);
                    }
                }
                else
                {
                    if (height < 1)
                    {
                        g.DrawRectangle(Pens.Red, left, top, width, 1);
                    }
                    else
                    {
                        g.DrawRectangle(Pens.Red, left, top, width, height);
                    }
                }
                SetImage(bitmap, false);
            }
        }

        /// <summary>
        /// Records the cell as ClassCM93.selectedCM93Cell before drawing it with select set, which
        /// sends it through the drawer's select branch.
        /// </summary>
        public void DrawCM93SelectedCell(ClassCM93Coverage c)
        {
            ClassCM93.selectedCM93Cell = c;
            DrawCM93Coverage(c, true);
        }

        /// <summary>
        /// Draws the nodes as a connected polyline with penRed3; an empty list returns before any
        /// bitmap is cloned, so the image is unchanged.
        /// </summary>
        public void DrawMcgNodeList(List<ClassMcgNode> nodes)
        {
            if (nodes.Count == 0) { return; }

            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                float Xi = GetXfromLon(nodes[0].lon);
                float Yi = GetYfromLat(nodes[0].lat);
                // A single node has no segment, so a one-pixel diagonal stroke marks its position.
                if (nodes.Count == 1)
                {
                    g.DrawLine(this.penRed3, Xi, Yi, Xi + 1, Yi + 1);
                }
                else
                {
                    // Each pass draws from the previous point to node s and then moves the start
                    // point forward, so n nodes give n-1 segments.
                    for (int s = 1; s < nodes.Count; s++)
                    {
                        float Xj = GetXfromLon(nodes[s].lon);
                        float Yj = GetYfromLat(nodes[s].lat);
                        g.DrawLine(this.penRed3, Xi, Yi, Xj, Yj);
                        Xi = Xj;
                        Yi = Yj;
                    }
                }
                SetImage(bitmap, false);
            }
        }

        /// <summary>
        /// Draws one segment in the given colour with a 3-pixel pen and adds a small square at the
        /// start point (lat0, lon0).
        /// </summary>
        public void DrawMcgLineSegment(double lat0, double lon0, double lat1, double lon1, Color color)
        {
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                float X0 = GetXfromLon(lon0);
                float X1 = GetXfromLon(lon1);
                float Y0 = GetYfromLat(lat0);
                float Y1 = GetYfromLat(lat1);
                using (Pen p = new Pen(color, 3))
                {
                    g.DrawLine(p, X0, Y0, X1, Y1);
                    g.DrawRectangle(p, X0 - 1, Y0 - 1, 3, 3);
                }
                SetImage(bitmap, false);
            }
        }


        /// <summary>
        /// Like DrawMcgNodeList, but the loop starts at node 0, so its first pass draws from the
        /// first node to itself before the real segments begin.
        /// </summary>
        public void DrawMcgLineSegments(List<ClassMcgNode> nodes, ClassMcgNode nextNode = null)
        {
            if (nodes.Count == 0) { return; }

            float Xi = GetXfromLon(nodes[0].lon);
            float Yi = GetYfromLat(nodes[0].lat);
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                foreach (ClassMcgNode node in nodes)
                {
                    float Xj = GetXfromLon(node.lon);
                    float Yj = GetYfromLat(node.lat);
                    g.DrawLine(this.penRed3, Xi, Yi, Xj, Yj);
                    Xi = Xj;
                    Yi = Yj;
                }
                // The optional next node is marked with a 4-pixel circle and is not joined to the
                // line.
                if (nextNode != null)
                {
                    Xi = GetXfromLon(nextNode.lon);
                    Yi = GetYfromLat(nextNode.lat);
                    g.DrawEllipse(this.penRed, Xi - 2, Yi - 2, 4, 4);
                }
                SetImage(bitmap, false);
            }
        }


        /// <summary>
        /// Searches the loaded MCG charts in list order for feature fid, mapping t values "p", "l"
        /// and "a" to SelectFID kinds 1, 2 and 3; the first non-null hit is returned. Any other t
        /// leaves o null for every chart, so the result is null.
        /// </summary>
        public object McgSelectObject(string t, UInt32 fid)
        {
            foreach (ClassMcgData data in ClassMCG.McgList)
            {
                object o = null;
                switch (t)
                {
                    case "p":
                        o = SelectFID(data, fid, 1);
                        break;
                    case "l":
                        o = SelectFID(data, fid, 2);
                        break;
                    case "a":
                        o = SelectFID(data, fid, 3);
                        break;
                }
                if (o != null) { return o; }
            }
            return null;
        }

        /// <summary>
        /// Order matters: ENC types are tried first, then MCG, then NCV, and the first handler that
        /// returns true ends the chain. tpx and tpy reach only the NCV point and sounding drawers;
        /// an object no handler recognises does nothing.
        /// </summary>
        public void SelectObject(object o, int tpx = -1, int tpy = -1)
        {
            if (SelectEncObject(o) == true) { return; }
            if (SelectMcgObject(o) == true) { return; }
            if (SelectNcvObject(o, tpx, tpy) == true) { return; }
        }

        private bool SelectEncObject(object o)
        {
            if (o is ClassPointData)
            {
                ClassPointData point = (ClassPointData)o;
                DrawSelectedEncPoint(point);
                return true;
            }

            if (o is ClassLineData)
            {
                ClassLineData line = (ClassLineData)o;
                DrawSelectedEncLine(line);
                return true;
            }

            if (o is ClassAreaData)
            {
                ClassAreaData area = (ClassAreaData)o;
                DrawSelectedEncArea(area);
                return true;
            }

            return false;
        }

        private bool SelectMcgObject(object o)
        {
            // Nodes, chains and feature boundaries are claimed here without drawing anything,
            // which still stops SelectObject before the NCV handler.
            if (o is ClassMcgNode) { return true; }
            if (o is ClassMcgChain) { return true; }
            if (o is ClassMcgFeatureBoundary) { return true; }

            if (o is ClassMcgSounding)
            {
                ClassMcgSounding sounding = (ClassMcgSounding)o;
                DrawSelectedMcgSounding(sounding);

                return true;
            }

            if (o is ClassMcgPoint)
            {
                ClassMcgPoint point = (ClassMcgPoint)o;
                DrawSelectedMcgPoint(point);

                return true;
            }

            if (o is ClassMcgArea)
            {
                ClassMcgArea area = (ClassMcgArea)o;
                DrawSelectedMcgArea(area);

                return true;
            }

            if (o is ClassMcgLine)
            {
                ClassMcgLine line = (ClassMcgLine)o;
                DrawSelectedMcgLine(line);

                return true;
            }

            return false;
        }

        private bool SelectNcvObject(object o, int tpx, int tpy)
        {
            // ClassNcvNode is claimed without drawing, the same way as the MCG node types.
            if (o is ClassNcvNode) { return true; }

            if (o is ClassNcvSounding)
            {
                ClassNcvSounding sounding = (ClassNcvSounding)o;
                // The form's W and H are passed down explicitly; the NCV drawers take them as
                // parameters that hide the fields of the same name.
                DrawSelectedNcvSounding(sounding, tpx, tpy, W, H);
                return true;
            }

            if (o is ClassNcvPoint)
            {
                ClassNcvPoint point = (ClassNcvPoint)o;
                DrawSelectedNcvPoint(point, tpx, tpy, W, H);

                return true;
            }

            if (o is ClassNcvLine)
            {
                ClassNcvLine line = (ClassNcvLine)o;
                DrawSelectedNcvLine(line, W, H);

                return true;
            }

            if (o is ClassNcvArea)
            {
                ClassNcvArea area = (ClassNcvArea)o;
                DrawSelectedNcvArea(area, W, H);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Each ENC drawer lets the object render itself with the "UINFO" argument on an overlay
        /// clone; the area drawer also passes true. All of them are skipped while minimized.
        /// </summary>
        private void DrawSelectedEncArea(ClassAreaData area)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                area.Draw(g, "UINFO", true);
            }
            SetImage(bitmap, false);
        }

        private void DrawSelectedEncLine(ClassLineData line)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                line.Draw(g, "UINFO");
            }
            SetImage(bitmap, false);
        }

        private void DrawSelectedEncPoint(ClassPointData point)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                point.Draw(g, "UINFO");
            }
            SetImage(bitmap, false);
        }

        private void DrawSelectedMcgArea(ClassMcgArea area)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                area.Draw(g, "UINFO");
            }
            SetImage(bitmap, false);
        }

        /// <summary>
        /// Unlike the other selected-object drawers, the MCG line's Draw is called without the
        /// "UINFO" argument.
        /// </summary>
        private void DrawSelectedMcgLine(ClassMcgLine line)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                line.Draw(g);
            }
            SetImage(bitmap, false);
        }

        private void DrawSelectedMcgPoint(ClassMcgPoint point)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                point.Draw(g, "UINFO");
            }
            SetImage(bitmap, false);
        }

        /// <summary>
        /// Unlike its siblings, this drawer wraps the work in try/catch and logs rather than
        /// throws, returns early on a null Graphics, holds the bitmap in a using block and calls
        /// SetImage with true.
        /// </summary>
        private void DrawSelectedMcgSounding(ClassMcgSounding sounding)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            try
            {
                using (Bitmap bitmap = ClassBitmaps.GetOverlayClone())
                {
                    using (Graphics g = ClassDisplay.GetGraphics(bitmap))
                    {
                        if (g == null)
                        {
                            ClassErrors.Write("Error0363", "FormMarinePlotter", ".DrawSelectedEncPoint ... ClassDisplay.GetGraphics(bitmap) failed");
                            return;
                        }
                        sounding.Draw(g, "UINFO");
                    }

                    SetImage(bitmap, true);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0364", "FormMarinePlotter", string.Format(".DrawLine[7]\r\n{0}", ex));
            }
        }

        /// <summary>
        /// Every loaded NCV tile is searched, so an area whose acronym and fid match in several
        /// tiles is drawn in each.
        /// </summary>
        private void DrawSelectedNcvArea(ClassNcvArea area, int W, int H)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                foreach (string tilekey in ClassNcvTiles.NcvTiles.Keys)
                {
                    ClassNcvTile tile = ClassNcvTiles.NcvTiles[tilekey];
                    // Each tile's origin is converted from tile x, y and zoom to a world position
                    // and then to plot pixels; matching areas draw relative to that point.
                    ClassCoordinate pos = ClassTiles.TileToWorldPos(tile.GetTileX(), tile.GetTileY(), tile.GetTileZ());
                    int x = (int)GetXfromLon(pos.lon);
                    int y = (int)GetYfromLat(pos.lat);
                    foreach (ClassNcvArea a in tile.Areas)
                    {
                        // The form is activated and pending events are processed once for every
                        // area examined, not only for matches.
                        this.Activate();
                        DoPendingEvents();

                        if (a.acronym == area.acronym && a.fid == area.fid)
                        {
                            a.Draw(g, x, y, W, H, "UINFO");
                            // Each match is shown at once with SetImage(bitmap, true); the final
                            // SetImage after the loops passes false.
                            SetImage(bitmap, true);
                        }
                    }
                }
            }
            SetImage(bitmap, false);
        }

        /// <summary>
        /// Uses the same tile scan as DrawSelectedNcvArea, but processes no events per item and
        /// calls SetImage only once at the end.
        /// </summary>
        private void DrawSelectedNcvLine(ClassNcvLine line, int W, int H)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                foreach (string tilekey in ClassNcvTiles.NcvTiles.Keys)
                {
                    ClassNcvTile tile = ClassNcvTiles.NcvTiles[tilekey];
                    ClassCoordinate pos = ClassTiles.TileToWorldPos(tile.GetTileX(), tile.GetTileY(), tile.GetTileZ());
                    int x = (int)GetXfromLon(pos.lon);
                    int y = (int)GetYfromLat(pos.lat);

                    foreach (ClassNcvLine l in tile.Lines)
                    {
                        if (l.acronym == line.acronym && l.fid == line.fid)
                        {
                            l.Draw(g, x, y, W, H, "UINFO");
                        }
                    }
                }
            }
            SetImage(bitmap, false);
        }

        /// <summary>
        /// x and y are the tpx and tpy given to SelectObject, -1 each by default, and go to Mark
        /// without conversion.
        /// </summary>
        private void DrawSelectedNcvPoint(ClassNcvPoint point, int x, int y, int W, int H)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                point.Mark(g, x, y, W, H);
            }
            SetImage(bitmap, false);
        }

        private void DrawSelectedNcvSounding(ClassNcvSounding sounding, int x, int y, int W, int H)
        {
            if (WindowState == FormWindowState.Minimized) { return; }
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                sounding.Draw(g, x, y, W, H, "UINFO");
            }
            SetImage(bitmap, false);
        }

        /// <summary>
        /// The three mouse variants differ only in which stored mouse position feeds GetPickWindow:
        /// plotMouseBU, plotMouseBD or plotMouse.
        /// </summary>
        public bool GetMouseMoveLatLonPickWindow(ref double north, ref double west, ref double south, ref double east)
        {
            return GetPickWindow(plotMouseBU.X, plotMouseBU.Y, ref north, ref west, ref south, ref east);
        }
        public bool GetMouseDownLatLonPickWindow(ref double north, ref double west, ref double south, ref double east)
        {
            return GetPickWindow(plotMouseBD.X, plotMouseBD.Y, ref north, ref west, ref south, ref east);
        }

        public bool GetMouseUpLatLonPickWindow(ref double north, ref double west, ref double south, ref double east)
        {
            return GetPickWindow(this.plotMouse.X, this.plotMouse.Y, ref north, ref west, ref south, ref east);
        }

        /// <summary>
        /// Builds a geographic box 4 pixels each side of (x, y); for example, x=100, y=50 spans
        /// columns 96..104 and rows 46..54. It returns false if either corner fails ValidLatLon,
        /// though the ref values have already been written.
        /// </summary>
        public bool GetPickWindow(int x, int y, ref double north, ref double west, ref double south, ref double east)
        {
            north = GetLatFromY(y - 4);
            south = GetLatFromY(y + 4);
            west = GetLonFromX(x - 4);
            east = GetLonFromX(x + 4);

            if (ValidLatLon(north, west) == false) { return false; }
            if (ValidLatLon(south, east) == false) { return false; }

            return true;
        }

        /// <summary>
        /// The two-point form widens the window by 4 pixels horizontally on each side. The vertical
        /// terms are -4 at p1.Y and +4 at p2.Y.
        /// </summary>
        public bool GetPickWindow(Point p1, Point p2, ref double north, ref double west, ref double south, ref double east)
        {
            // No swapping is done here, so which values end up northern and western follows the
            // order of p1 and p2.
            north = GetLatFromY(p1.Y - 4);
            south = GetLatFromY(p2.Y + 4);
            west = GetLonFromX(p1.X - 4);
            east = GetLonFromX(p2.X + 4);

            if (ValidLatLon(north, west) == false) { return false; }
            if (ValidLatLon(south, east) == false) { return false; }

            return true;
        }

        /// <summary>
        /// Unpadded box between two points given in any order: the values are swapped so that west
        /// &lt;= east and north &gt;= south, so points (200,150) and (100,50) give the same box in
        /// either order.
        /// </summary>
        public bool GetWindow(Point p1, Point p2, ref double north, ref double west, ref double south, ref double east)
        {
            north = GetLatFromY(p1.Y);
            south = GetLatFromY(p2.Y);
            west = GetLonFromX(p1.X);
            east = GetLonFromX(p2.X);

            double temp;
            if (east < west)
            {
                temp = west;
                west = east;
                east = temp;
            }

            if (north < south)
            {
                temp = north;
                north = south;
                south = temp;
            }

            if (ValidLatLon(north, west) == false) { return false; }
            if (ValidLatLon(south, east) == false) { return false; }

            return true;
        }

        /// <summary>
        /// Created on first request through CreatePlotRectangle, then returned from the cached
        /// field.
        /// </summary>
        public ClassRectangleLatLon GetPlotRectangle()
        {
            if (plotRectangle != null) { return plotRectangle; }
            CreatePlotRectangle();

            return plotRectangle;
        }

        /// <summary>
        /// Same projection as GetXfromLon, returned as a double.
        /// </summary>
        public double GetTileXfromLon(double lon)
        {
            return MP.GetXfromLon(lon, W);
        }

        public double GetTileYfromLat(double lat)
        {
            return MP.GetYfromLat(lat, H);
        }

        /// <summary>
        /// Every conversion passes the form's current W or H to MP, so results depend on the plot
        /// size at the time of the call.
        /// </summary>
        public float GetXfromLon(double lon)
        {
            return MP.GetXfromLon(lon, W);
        }

        public float GetYfromLat(double lat)
        {
            return MP.GetYfromLat(lat, H);
        }

        /// <summary>
        /// The double, float and int overloads each forward to the same MP call with W or H.
        /// </summary>
        public double GetLonFromX(double x)
        {
            return MP.GetLonFromX(x, W);
        }

        public double GetLatFromY(double y)
        {
            return MP.GetLatFromY(y, H);
        }

        public double GetLonFromX(float x)
        {
            return MP.GetLonFromX(x, W);
        }

        public double GetLatFromY(float y)
        {
            return MP.GetLatFromY(y, H);
        }

        public double GetLonFromX(int x)
        {
            return MP.GetLonFromX(x, W);
        }

        public double GetLatFromY(int y)
        {
            return MP.GetLatFromY(y, H);
        }

        /// <summary>
        /// Sums the pixel space taken to the left of and above the plot. Example: menu 24, button
        /// bar docked top at 30, hidden info bar, wait label 20 and plot top margin 3 give a height
        /// margin of 77.
        /// </summary>
        public Point GetPlotMargins()
        {
            int widthMargin = 0;
            int heightMargin = menuStrip.Height;

            // For an undocked bar, orientation picks the axis: a vertical bar adds width only when
            // anchored left, a horizontal one adds height only when anchored top; a bar docked
            // right or bottom adds nothing.
            if (plotButtons.Dock == DockStyle.None)
            {
                if (plotButtons.Orientation == Orientation.Vertical)
                {
                    if (plotButtons.Anchor.HasFlag(AnchorStyles.Left) == true)
                    {
                        widthMargin += plotButtons.Width;
                    }
                }
                else
                {
                    if (plotButtons.Anchor.HasFlag(AnchorStyles.Top) == true)
                    {
                        heightMargin += plotButtons.Height;
                    }
                }
            }
            else if (plotButtons.Dock == DockStyle.Left)
            {
                widthMargin += plotButtons.Width;
            }
            else if (plotButtons.Dock == DockStyle.Top)
            {
                heightMargin += plotButtons.Height;
            }

            // The info bar counts only while visible, whereas the button bar is counted whatever
            // its visibility.
            if (plotInfoBar.Visible == true)
            {
                if (plotInfoBar.Dock == DockStyle.None)
                {
                    if (plotInfoBar.Orientation == Orientation.Vertical)
                    {
                        if (plotInfoBar.Anchor.HasFlag(AnchorStyles.Left) == true)
                        {
                            widthMargin += plotInfoBar.Width;
                        }
                    }
                    else
                    {
                        if (plotInfoBar.Anchor.HasFlag(AnchorStyles.Top) == true)
                        {
                            heightMargin += plotInfoBar.Height;
                        }
                    }
                }
                else if (plotInfoBar.Dock == DockStyle.Top)
                {
                    heightMargin += plotInfoBar.Height;
                }
                else if (plotInfoBar.Dock == DockStyle.Left)
                {
                    widthMargin += plotInfoBar.Width;
                }
            }

            // The wait label height is always added, visible or not.
            heightMargin += labelWait.Height;
            heightMargin += plot.Margin.Top;

            widthMargin += plot.Margin.Left;

            return new Point(widthMargin, heightMargin);
        }

        /// <summary>
        /// Only clears the current mouse mode through ClearMouseModal.
        /// </summary>
        public void SetOffsetMode()
        {
            ClearMouseModal();
        }

        /// <summary>
        /// Fits the view to the first chart of the given type whose name matches: IMG and RNC use
        /// the boundary field, ENC uses GetChartRectangle and MCG uses GetCoverage. An unknown type
        /// or a name with no match leaves the view unchanged.
        /// </summary>
        public void FitChartToView(string name, string type)
        {
            ClassRectangleLatLon r;
            if (type == "IMG")
            {
                foreach (ClassImgData data in ClassIMG.ImgList)
                {
                    if (name == data.GetChartName())
                    {
                        r = data.boundary;
                        FitChartToView(r);
                        return;
                    }
                }
                return;
            }

            if (type == "RNC")
            {
                foreach (ClassRncData data in ClassRNC.RncList)
                {
                    if (name == data.GetChartName())
                    {
                        r = data.boundary;
                        FitChartToView(r);
                        return;
                    }
                }
                return;
            }

            if (type == "ENC")
            {
                foreach (ClassEncData data in ClassENC.EncList)
                {
                    if (name == data.GetChartName())
                    {
                        r = data.GetChartRectangle();
                        FitChartToView(r);
                        return;
                    }
                }
                return;
            }

            if (type == "MCG")
            {
                foreach (ClassMcgData data in ClassMCG.McgList)
                {
                    if (name == data.GetChartName())
                    {
                        r = data.GetCoverage();
                        FitChartToView(r);
                        return;
                    }
                }
                return;
            }
        }

        public ClassTilePosition GetCenterTilePosition()
        {
            // The scale is truncated to an int and written back to MP, so a fractional scale such
            // as 12.7 becomes 12 for the whole plot before the tile lookup.
            int scale = (int)MP.GetScale();
            MP.SetScale(scale);
            // The centre is computed in doubles, so an odd size lands on a half pixel; for
            // example, W=801 gives 400.5.
            double centerX = W / 2.0;
            double centerY = H / 2.0;

            double lat = GetLatFromY(centerY);
            double lon = GetLonFromX(centerX);

            return ClassTiles.WorldToTilePos(lat, lon, scale, false);
        }
    }
}
