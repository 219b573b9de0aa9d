/*
 * Holds a polyline or polygon as an ordered list of latitude/longitude coordinates and turns it
 * into screen geometry for a chart display. Coordinates come in through the Add overloads, and
 * AddHole builds a second joined point sequence for filling areas that have holes.
 * GetGraphicPoints and GetGraphicLines project coordinates through the shared plotter form and
 * drop repeated pixels, and most DrawLine and DrawArea overloads start from their arrays. The
 * overloads differ mainly in pen, brush, palette token and the fallback used for degenerate input.
 * Bounds are computed once and cached in rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

namespace MarinePlotter
{
    public class ClassVector
    {
    /// <summary>
    /// Shared default font handed to the text queue by DrawText; being static, one instance serves
    /// every vector.
    /// </summary>
    static readonly Font font = new Font(FontFamily.GenericSansSerif, 8.0f);

        /// <summary>
        /// Cached bounding box, filled by GetDataLimits on first use and then returned as is, so
        /// coordinates added afterwards do not widen it unless this field is reset to null.
        /// </summary>
        public ClassRectangleLatLon rectangle;
        /// <summary>
        /// Vertices in order; a polygon is closed by repeating its first coordinate at the end,
        /// which IsArea and the DrawArea methods test for.
        /// </summary>
        public List<ClassCoordinate> List = new List<ClassCoordinate>();
        /// <summary>
        /// Hole rings added through AddHole; the list is created on the first hole.
        /// </summary>
        public List<ClassVector> holeVectors;
        /// <summary>
        /// Outer ring plus every hole joined into one point sequence; when set, the Color-based
        /// area fills use it instead of List.
        /// </summary>
        public ClassVector areaEdgeVector = null;
        /// <summary>
        /// When true, MarkLine draws red and DrawArea(Graphics, string, byte) draws nothing.
        /// </summary>
        public bool bInterior = false;

        /// <summary>
        /// Scratch buffer reused by Add(bool, List) to reverse input.
        /// </summary>
        readonly List<ClassSG2D> vrList = new List<ClassSG2D>();
        public List<ClassVector> lineVectors = new List<ClassVector>();
        public bool bConvertFromLatLon = true;

        public ClassVector()
        {

        }

        /// <summary>
        /// Forwards to the instance method; cx and cy are written only when it returns true, which
        /// needs at least two points.
        /// </summary>
        public static bool GetAreaCenterXY(ClassVector vector, ref float cx, ref float cy)
        {
            if (!vector.GetAreaCenterXY(ref cx, ref cy))
            {    // compute the geometric center of the area
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends one point unless it equals the last stored coordinate in both latitude and
        /// longitude. The repeat check only starts once two points are stored, so a second point
        /// equal to the first is still kept. Always returns true.
        /// </summary>
        public bool Add(ClassSG2D SG2D)
        {
            if (List.Count > 1)
            {
                int end = List.Count - 1;
                if (SG2D.lat == List[end].lat)
                { 
                    if(SG2D.lon == List[end].lon)
                    { return true; }
                }
            }
            List.Add(new ClassCoordinate(SG2D.lat, SG2D.lon));
            return true;
        }

        /// <summary>
        /// Seeds the limits inverted (west 180, east -180, north -90, south 90) so the first
        /// coordinate replaces every seed. The values come from the cache if one exists, and a new
        /// rectangle is built from them. With an empty List and no cache, the inverted seeds
        /// themselves become the cached rectangle.
        /// </summary>
        public ClassRectangleLatLon GetDataLimits()
        {
            double west = 180;
            double north = -90;
            double east = -180;
            double south = 90;

            GetDataLimits(ref north, ref west, ref south, ref east);

            ClassRectangleLatLon limit = new ClassRectangleLatLon(north, west, south, east, "");
            return limit;
        }
        

        /// <summary>
        /// Records a hole and extends areaEdgeVector so one point sequence carries the outer ring
        /// and all holes. On the first hole the outer ring's coordinates are copied in. Each hole's
        /// coordinates are then appended, followed by the outer ring's first point, which returns
        /// the path to the start. With the alternate fill rule of FillPolygon, the region inside a
        /// hole ring stays unfilled. Example: outer A B C D A and hole h1 h2 h3 h1 give A B C D A
        /// h1 h2 h3 h1 A.
        /// </summary>
        public void AddHole(ClassVector holeVector)
        {
            if (this.holeVectors == null)
            {
                holeVectors = new List<ClassVector>();
            }
            holeVectors.Add(holeVector);

            if (this.areaEdgeVector == null)
            {
                this.areaEdgeVector = new ClassVector();
                foreach (ClassCoordinate coordinate in List)
                {
                    areaEdgeVector.List.Add(coordinate);
                }
            }

            // Read before the hole is appended, so it stays the outer ring's start even after
            // several holes.
            var firstPoint = areaEdgeVector.List[0];

            foreach (ClassCoordinate coordinate in holeVector.List)
            {
                areaEdgeVector.List.Add(coordinate);
            }

            areaEdgeVector.List.Add(firstPoint);
        }

        /// <summary>
        /// Appends a run of points, in reverse order when asked; unlike Add(ClassSG2D), no repeated
        /// points are skipped here.
        /// </summary>
        public void Add(bool reverse, List<ClassSG2D> SG2Dlist)
        {
            if (reverse)
            {
                // The buffer is cleared and refilled on every reversed call, and only the buffer
                // is reversed, so SG2Dlist keeps its order.
                vrList.Clear();
                foreach (ClassSG2D item in SG2Dlist)
                {
                    vrList.Add(item);
                }
                vrList.Reverse();
                foreach (ClassSG2D sg2d in vrList)
                {
                    List.Add(new ClassCoordinate(sg2d.lat, sg2d.lon));
                }
            }
            else 
            {
                foreach (ClassSG2D item in SG2Dlist)
                {
                    List.Add(new ClassCoordinate(item.lat, item.lon));
                }
            }
        }
        

        /// <summary>
        /// Hit test in the projection passed in (MP at size W by H), not the plotter form. Returns
        /// true when any vertex projects into the 3 by 3 pixel box centered on (x, y). Only
        /// vertices are tested, so a click on a segment between them gives false. Example: a vertex
        /// at pixel (100, 50) is found for clicks from (99, 49) to (101, 51).
        /// </summary>
        public bool FindObject(ClassMercatorProjection MP, int W, int H, int x, int y)
        {
            Rectangle d = new Rectangle(x - 1, y - 1, 3, 3);
            int x1;
            int y1;
            foreach (ClassCoordinate CK in List)
            {
                x1 = (int)MP.GetXfromLon(CK.lon, W);
                y1 = (int)MP.GetYfromLat(CK.lat, H);

                if (d.Contains(x1, y1))
                {
                    return true;
                }
            }
            return false;
        }

        public bool GetAreaCenterXY(ref float cx, ref float cy) // Function calculates and returns centroid
                                                                // coordinates (in terms of map pixels)
        {
            double S1 = 0.0;
            double S2 = 0.0;

            // The result is the plain average of the vertices, not the area-weighted centroid that
            // FindAreaCentroid gives; it is averaged in degrees and projected to pixels only at
            // the end.
            int count = List.Count;
            // Fewer than two points leave cx and cy untouched and report failure.
            if (count < 2) { return false; }
            // A closing vertex that is the very same object as the first is dropped so the start
            // is not counted twice; a closing point that is only equal in value is still counted.
            // Example: (0,0), (0,2), (2,2), (2,0) and the first object again give count 4 and a
            // center of (1,1) in degrees.
            if (ReferenceEquals(List[0], List[count - 1])) { count--; }

            for (int i = 0; i < count; i++) // For each vertex Vi
            {
                var cord = List[i];

                S1 += cord.lat; // sum latitudes
                S2 += cord.lon; // sum longitudes
            }

            S1 /= count;
            S2 /= count;

            cx = ClassForms.formMarinePlotter.GetXfromLon(S2);
            cy = ClassForms.formMarinePlotter.GetYfromLat(S1);

            return true;
        }

        
        /// <summary>
        /// Computes the area-weighted centroid in pixel space with the shoelace formula. cx and cy
        /// are accumulated onto whatever they hold on entry, so callers pass zero. The sums run
        /// over consecutive pairs without wrapping around, so the list must end with a repeat of
        /// its first vertex for the polygon to be closed.
        /// </summary>
        public bool FindAreaCentroid(ref float cx, ref float cy)
        {
            int count = List.Count;
            float[] X = new float[count];
            float[] Y = new float[count];
            float xi;

            for (int i = 0; i < count; i++)
            {
                X[i] = ClassForms.formMarinePlotter.GetXfromLon(List[i].lon);
                Y[i] = ClassForms.formMarinePlotter.GetYfromLat(List[i].lat);
            }

            // Reducing count makes the loop stop at the last pair, where i + 1 is the final index.
            count--;

            for (int i = 0; i < count; i++)
            {
                // xi is the cross product of two consecutive vertices, the shoelace term shared by
                // both coordinate sums.
                xi = (X[i] * Y[i + 1]) - (X[i + 1] * Y[i]);
                cx += (X[i] + X[i + 1]) * xi;
                cy += (Y[i] + Y[i + 1]) * xi;
            }

            try
            {
                // Example with the pixel square 0,0 10,0 10,10 0,10 0,0: the sums give cx = cy =
                // 3000, GetPolygonArea gives -100 and factor -600, so cx = cy = -5 before negation
                // and (5, 5) after.
                double area = GetPolygonArea(X, Y);
                double factor = 6 * area;
                cx /= (float)factor;
                cy /= (float)factor;

                // The trapezoid form of GetPolygonArea has the opposite sign to the sums above
                // for either vertex order, so the quotient is always negated.
                cx = -cx;
                cy = -cy;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1352", "ClassMcgArea", string.Format(".FindAreaCentroid @ GetPolygonArea ... {0}", e.Message));
                return false;
            }

            return true;
        }



        /// <summary>
        /// Trapezoid rule: each edge adds its x run times the mean of its two y values. There is no
        /// wrap from last to first, so a closed list is expected. The sign follows vertex order;
        /// for the square traced in FindAreaCentroid the sum is -100.
        /// </summary>
        double GetPolygonArea(float[] X, float[] Y)
        {
            var count = X.Length - 1;
            double sum = 0;

            for (int i = 0; i < count; i++)
            {
                sum += ((X[i + 1] - X[i]) * (Y[i + 1] + Y[i])) / 2;
            }

            return sum;
        }

        /// <summary>
        /// Treats the vector as a polygon only when it has at least three points and its last
        /// coordinate equals the first in value.
        /// </summary>
        public bool IsArea()
        {
            //if the first and last points are identical, then we assume this is a closed polygon
            {
                if (List.Count < 3) return false;

                int end = List.Count - 1;
                return ((List[0].lon == List[end].lon) && (List[0].lat == List[end].lat));
            }
        }

        /// <summary>
        /// On the first call, widens the passed limits by each coordinate through
        /// ClassSG2D.GetDataLimits and caches the result. Later calls overwrite the ref values with
        /// the cached rectangle and ignore what was passed in.
        /// </summary>
        public void GetDataLimits(ref double north, ref double west, ref double south, ref double east)
        {

            if (rectangle == null)
            {
                foreach (ClassCoordinate item in List)
                {
                    ClassSG2D.GetDataLimits(item, ref north, ref west, ref south, ref east);
                }

                rectangle = new ClassRectangleLatLon(north, west, south, east, "");
            }
            else
            {
                north = rectangle.North;
                west = rectangle.West;
                south = rectangle.South;
                east = rectangle.East;
            }
        }


        /// <summary>
        /// Lazily triggers the bounds computation. The inverted seeds are only passed through when
        /// no rectangle is cached yet.
        /// </summary>
        public ClassRectangleLatLon Rectangle
        {
            get 
            {
                // After this branch rectangle is non-null, because the uncached path of
                // GetDataLimits always assigns it.
                if (this.rectangle == null)
                {
                    double west = 180;
                    double north = -90;
                    double east = -180;
                    double south = 90;

                    GetDataLimits(ref north, ref west, ref south, ref east);

                }
                return rectangle;         
            }
        }


        /// <summary>
        /// Debug listing of each vertex's pixel position on the plotter form, including repeats
        /// that GetGraphicPoints would drop.
        /// </summary>
        public void DumpXY()
        {
            int i = 0;
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            foreach (ClassCoordinate coordinate in List)
            {
                int xx = (int)mp.GetXfromLon(coordinate.lon);
                int yy = (int)mp.GetYfromLat(coordinate.lat);
                Console.WriteLine("point {0,3}: {1,4}x {2,4}y", i++, xx, yy);
            }
        }

        /// <summary>
        /// Debug listing of the deduplicated drawing points; values are truncated to whole pixels
        /// before formatting.
        /// </summary>
        public void DumpPoints()
        {
            int i = 0;

            var points = GetGraphicPoints();
            if (points != null)
            {
                foreach (PointF point in points)
                {
                    Console.WriteLine("point {0,3}: {1,4:F1}X {2,4:F1}Y", i++, (int)point.X, (int)point.Y);
                }
            }
        }

        /// <summary>
        /// Debug listing of the raw coordinates with six decimals.
        /// </summary>
        public void DumpLatLon()
        {
            int i = 0;
            foreach (ClassCoordinate coordinate in List)
            {
                Console.WriteLine("point {0,3}: {1,12:F6}lat {2,12:F6}lon", i++, coordinate.lat, coordinate.lon);
            }
        }


        /// <summary>
        /// Thin blue line with no arrowhead and no start mark.
        /// </summary>
        public void DrawLine(Graphics g)
        {
            DrawLine(g, false, false, false);
        }

        /// <summary>
        /// Draws the path with a 3-pixel pen in the UINFO color; a drawing failure is logged rather
        /// than thrown.
        /// </summary>
        public void DrawError(Graphics g)
        {
            if (List.Count < 2)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            // Two or more coordinates that project onto one pixel end here, since DrawLines needs
            // at least two points.
            if (points.Length < 2)
            {
                DrawPoint(g, ClassColors.Colors.GetColor("CHBLK"));
                return;
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3))
            {
                try
                {
                    g.DrawLines(tempPen, points);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1353", "ClassVector", string.Format(".DrawLine[12]\r\n{0}", e));
                }
            }
        }


        public void DrawLine(Graphics g, bool highlight)
        {
            DrawLine(g, highlight, false, false);
        }

        public void DrawLine(Graphics g, bool highlight, bool arrows)
        {
            DrawLine(g, highlight, arrows, false);
        }

        /// <summary>
        /// Uses a thin blue pen normally and a 3-pixel UINFO pen when highlighted; arrows puts an
        /// arrowhead at the last point. With mark, the first segment is drawn again with a thick
        /// arrowed pen so the direction shows at the start. Exceptions from drawing are logged to
        /// ClassErrors.
        /// </summary>
        public void DrawLine(Graphics g, bool highlight, bool arrows, bool mark)
        {
            if (List.Count < 2)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length < 2)
            {
                DrawPoint(g, ClassColors.Colors.GetColor("CHBLK"));
                return;
            }

            try
            {
                Pen tempPen;
                if (highlight)
                {
                    tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3);
                }
                else
                {
                    tempPen = new Pen(Color.Blue, 1);
                }

                if (arrows)
                {
                    tempPen.EndCap = LineCap.ArrowAnchor;
                }
                else
                {
                    tempPen.EndCap = LineCap.NoAnchor;
                }

                g.DrawLines(tempPen, points);
                tempPen.Dispose();

                if (mark && points.Length > 1)
                {
                    tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3) { EndCap = LineCap.ArrowAnchor };
                    g.DrawLine(tempPen, points[0], points[1]);
                    tempPen.Dispose();
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1354", "ClassVector", string.Format(". DrawLine\r\n{0}", e));
            }
        }




        /// <summary>
        /// Draws each ring or run from GetGraphicLines with its own DrawLines call, so separate
        /// closed rings in one point list are not joined by extra segments. Style is matched by
        /// substring: SOLID gives a solid pen, else DASH a dashed one, else dots. A run that
        /// collapses to one pixel is drawn as a 1-pixel diagonal in the given color. Errors are
        /// logged per run and the loop goes on.
        /// </summary>
        public void DrawLineXY(string style, int width, Color color, Graphics g, bool arrows = false)
        {
            if (g == null)
            { return; }

            if (String.IsNullOrWhiteSpace(style))
            { return; }

            List<PointF[]> lines = new List<PointF[]>();
            GetGraphicLines(List, lines);

            if (lines.Count == 0)
            { return; }

            foreach (var points in lines)
            {
                if (points == null)
                { continue; }

                if (points.Length == 0)
                { continue; }

                if (points.Length == 1)
                {
                    using (Pen tempPen = new Pen(color, 1))
                    {

                        tempPen.Color = color;
                        tempPen.Width = 1;

                        try
                        {
                            g.DrawLine(tempPen, points[0].X, points[0].Y, points[0].X + 1, points[0].Y + 1);
                            continue;
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error1355", "ClassVector", string.Format(".DrawLineXY ... {0}", e.Message));
                            continue;
                        }
                    }
                }

                // The CHBLK color and width 1 given to the constructor are replaced right after by
                // color and width.
                using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1))
                {
                    if (arrows)
                    {
                        tempPen.EndCap = LineCap.ArrowAnchor;
                    }
                    else
                    {
                        tempPen.EndCap = LineCap.NoAnchor;
                    }

                    tempPen.Color = color;
                    tempPen.Width = width;

                    if (style.Contains("SOLID"))
                    { tempPen.DashStyle = DashStyle.Solid; }
                    else if (style.Contains("DASH"))
                    { tempPen.DashStyle = DashStyle.Dash; }
                    else
                    { tempPen.DashStyle = DashStyle.Dot; }

                    try
                    {
                        g.DrawLines(tempPen, points);
                        continue;
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error1356", "ClassVector", string.Format(".DrawLineXY ... {0} points: {1}", points.Length, e.Message));
                        continue;
                    }
                }
            }

        }





        /// <summary>
        /// Single-path variant of DrawLineXY in which both SOLD and SOLID select a solid pen;
        /// exceptions from DrawLines are not caught here.
        /// </summary>
        public void DrawLine(string style, int width, Color color, Graphics g)
        {
            if (String.IsNullOrWhiteSpace(style))
            { return; }

            if (List.Count == 1)
            { return; }

            var points = GetGraphicPoints();
            if (points == null)
            { return; }

            if (points.Length == 1)
            { return; }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1))
            {
                tempPen.Color = color;
                tempPen.Width = width;

                if (style.Contains("SOLD") || style.Contains("SOLID"))
                { tempPen.DashStyle = DashStyle.Solid; }
                else if (style.Contains("DASH"))
                { tempPen.DashStyle = DashStyle.Dash; }
                else
                { tempPen.DashStyle = DashStyle.Dot; }

                g.DrawLines(tempPen, points);
            }
        }

        /// <summary>
        /// Draws in the given color and width with no arrowheads. A call DrawLine(g, color, 3)
        /// binds to this overload rather than the one with optional parameters, because C# prefers
        /// a candidate that needs no default arguments; the LightPink fallbacks in the DrawArea
        /// methods reach this one.
        /// </summary>
        public void DrawLine(Graphics g, Color color, int width)
        {
            if (List.Count == 0)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length == 1)
            { return; }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1))
            {
                tempPen.Color = color;
                tempPen.Width = width;
                g.DrawLines(tempPen, points);
            }
        }
        

        /// <summary>
        /// DrawPolygon closes the outline itself, so at least three distinct pixels are needed. The
        /// pen takes its pixels from the pattern bitmap through a TextureBrush.
        /// </summary>
        public void DrawLine(Graphics g, Bitmap linePattern)
        {
            // This handles graphical depth area patterns

            if (List.Count == 1)
            { return; }
            var points = GetGraphicPoints();

            if (points == null)
            { return; }
            if (points.Length < 3)
            {
                return;
            }
            using (TextureBrush tBrush = new TextureBrush(linePattern))
            {
                using (Pen tempPen = new Pen(tBrush))
                {
                    g.DrawPolygon(tempPen, points);
                }
            }
        }

        public void DrawLine(Graphics g, string colorToken)
        {
            if (List.Count == 0)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length == 1)
            { return; }
            // The tokens DEPMD, DEPMS, DEPVS and DEPIT are all drawn in the DEPCN color.
            if (colorToken == "DEPMD" || colorToken == "DEPMS" || colorToken == "DEPVS" || colorToken == "DEPIT")
            { colorToken = "DEPCN"; }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1))

            {
                tempPen.Color = ClassColors.Colors.GetColor(colorToken);
                tempPen.Width = 1;
                g.DrawLines(tempPen, points);
            }
        }

        /// <summary>
        /// A path that collapses to one pixel is shown as a dot with three rings: the line color at
        /// radius width + 2, black at width + 3 and white at width + 4. For width 1 those are radii
        /// 3, 4 and 5 pixels. With markPoints, black and white rings mark the start and every point
        /// gets a circle of radius width + 2.
        /// </summary>
        public void DrawLine(Graphics g, Color color, int width = 1, bool markPoints = false)
        {
            if (List.Count == 1)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }

            if (points.Length == 1)
            {
                using (Pen tempPen = new Pen(color, width))
                {
                    float x = points[0].X;
                    float y = points[0].Y;
                    int r = width + 2; int d = r + r;

                    g.DrawLine(tempPen, x, y, x + 1, y + 1);
                    g.DrawEllipse(tempPen, x - r, y - r, d, d);

                    r = width + 3; d = r + r;
                    g.DrawEllipse(Pens.Black, x - r, y - r, d, d);

                    r = width + 4; d = r + r;
                    g.DrawEllipse(Pens.White, x - r, y - r, d, d);
                }
                return;
            }

            using (Pen tempPen = new Pen(color, width))
            {
                tempPen.Color = color;
                tempPen.Width = width;
                g.DrawLines(tempPen, points);

                if (markPoints)
                {
                    float x = points[0].X;
                    float y = points[0].Y;
                    int r = width + 2; int d = r + r;

                    r = width + 3; d = r + r;
                    g.DrawEllipse(Pens.Black, x - r, y - r, d, d);

                    r = width + 4; d = r + r;
                    g.DrawEllipse(Pens.White, x - r, y - r, d, d);

                    if (markPoints)
                    {
                        foreach (var point in points)
                        {
                            g.DrawLine(tempPen, point.X, point.Y, point.X + 1, point.Y + 1);
                            r = width + 2; d = r + r;
                            g.DrawEllipse(tempPen, point.X - r, point.Y - r, d, d);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Draws the path 3 pixels wide in the NINFO color and rings its first point; a single
        /// pixel gets only the rings.
        /// </summary>
        public void Highlight(Graphics g)
        {                                                                                                       
            if (List.Count == 0)
            { return; }

            var points = GetGraphicPoints();
            if (points == null)
            { return; }

            Color tempC = ClassColors.Colors.GetColor("NINFO");       
            if (points.Length == 1)
            {
                    HighlightPoint(g, points[0]);
                return;
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1))
            {
                tempPen.Color = tempC;
                tempPen.Width = 3; 
                g.DrawLines(tempPen, points);
                HighlightPoint(g, points[0]);
            }
        }

        /// <summary>
        /// Draws a 4-pixel and a 20-pixel circle around the point, then calls PointAtObject on the
        /// plotter form, so every highlight also has that effect on the form. Drawing errors go to
        /// the console.
        /// </summary>
        void HighlightPoint(Graphics g, PointF point)
        {
            int x = (int)point.X;
            int y = (int)point.Y;
            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 2))
            {

                try
                {
                    g.DrawEllipse(tempPen, x - 2, y - 2, 4, 4);
                    g.DrawEllipse(tempPen, x - 10, y - 10, 20, 20);
                }
                catch (Exception e)
                {
                    Console.WriteLine("ClassEncPoints.DrawHighlight ... {0}", e.Message);
                }
            }

            ClassForms.formMarinePlotter.PointAtObject(x, y);
        }

        /// <summary>
        /// Draws a 3 by 3 pixel square at each distinct point. With highlight, the first square
        /// uses the thick UINFO pen so the start stands out, and the rest stay thin blue.
        /// </summary>
        public void DrawPoints(Graphics g, bool highlight)
        {
            // putting marks at point locations along a line.
            if (List.Count == 0)
            { return; }

            var points = GetGraphicPoints();
            if (points == null)
            { return; }

            if (points.Length == 0)
            { return; }

            if (highlight)
            {
                using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3))
                {
                    using (Pen BluePen = new Pen(Color.Blue, 1))
                    {
                        g.DrawRectangle(tempPen, points[0].X - 1, points[0].Y - 1, 3, 3);
                        for (int i = 1; i < points.Length; i++)
                        {
                            g.DrawRectangle(BluePen, points[i].X - 1, points[i].Y - 1, 3, 3);
                        }
                    }
                }
            }
            else
            {
                using (Pen tempPen = new Pen(Color.Blue, 1))
                {
                    foreach (var point in points)
                    {
                        g.DrawRectangle(tempPen, point.X - 1, point.Y - 1, 3, 3);
                    }
                }
            }
        }

        /// <summary>
        /// Applies to single-point vectors only: draws one CHBLK pixel, skipped when it projects
        /// outside the plot's client area.
        /// </summary>
        public void DrawPoint(Graphics g)
        {
            if (List.Count != 1)
            { return; }

            FormMarinePlotter mp = ClassForms.formMarinePlotter;

            int x = (int)mp.GetXfromLon(List[0].lon);
            int y = (int)mp.GetYfromLat(List[0].lat);

            if (!mp.plot.ClientRectangle.Contains(x, y))
            { return; }

            using (Brush tempBrush = new SolidBrush(ClassColors.Colors.GetColor("CHBLK")))
            {
                g.FillRectangle(tempBrush, x, y, 1, 1);
            }
        }

        /// <summary>
        /// Uses the first coordinate whatever the count. Width 1 draws a CHBLK pixel and ignores
        /// color; a larger width draws a 1 by 1 rectangle outline with a pen that wide.
        /// </summary>
        public void DrawPoint(Graphics g, Color color, int width )
        {
            if (List.Count == 0)
            { return; }

            ClassCoordinate coordinate = List[0];
            FormMarinePlotter mp = ClassForms.formMarinePlotter;

            int x = (int)mp.GetXfromLon(coordinate.lon);
            int y = (int)mp.GetYfromLat(coordinate.lat);

            if (!mp.plot.ClientRectangle.Contains(x, y))
            {
                return;
            }

            if (width == 1)
            {
                using (Brush tempBrush = new SolidBrush(ClassColors.Colors.GetColor("CHBLK")))
                {
                    g.FillRectangle(tempBrush, x, y, 1, 1);
                }
                return; 
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1))
            {
                tempPen.Color = color;
                tempPen.Width = width;
                g.DrawRectangle(tempPen, x, y, 1, 1);
            }
        }

        /// <summary>
        /// Draws one pixel in the given color for a single-point vector; vectors with more points
        /// draw nothing here.
        /// </summary>
        public void DrawPoint(Graphics g, Color color)
        {
            if (List.Count == 0)
            { return; }

            if (List.Count > 1)
            { return; }

            // A color equal to the UINFO palette color is not drawn at all.
            if (color == ClassColors.Colors.GetColor("UINFO"))
            {
                return;
            }

            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            int x = (int)mp.GetXfromLon(List[0].lon);
            int y = (int)mp.GetYfromLat(List[0].lat);

            if (!mp.plot.ClientRectangle.Contains(x, y))
            { return; }

            using (Brush tempBrush = new SolidBrush(color))
            {
                g.FillRectangle(tempBrush, x, y, 1, 1);
            }
        }

        /// <summary>
        /// Pixel-space variant: the point is already projected and is truncated to whole pixels
        /// before the bounds test.
        /// </summary>
        public void DrawPoint(PointF p, Graphics g)
        {
            int x = (int)p.X;
            int y = (int)p.Y;

            if (!ClassForms.formMarinePlotter.plot.ClientRectangle.Contains(x, y))
            { return; }

            using (Brush tempBrush = new SolidBrush(ClassColors.Colors.GetColor("CHBLK")))
            {
                g.FillRectangle(tempBrush, x, y, 1, 1);
            }
        }


        /// <summary>
        /// Queues a label through ClassTextDrawData instead of drawing it on g at once; g is used
        /// only to measure the text. Labels whose anchor lies outside the plot's client area are
        /// dropped.
        /// </summary>
        public static void DrawText(Graphics g, string text, int x, int y, ClassSymbolTableItem item)
        {
            if (x < 0 || y < 0)
            {
                var textSize = g.MeasureString(text, font);
                if ((x + textSize.Width) < 10)
                { return; }

                if ((y + textSize.Height) < 4)
                { return; }
            }

            if (!ClassForms.formMarinePlotter.plot.ClientRectangle.Contains(x, y))
            { return; }

            PointF point = PointF.Empty;
            point.X = x; // East mark
            point.Y = y; // North Mark



            // For the $CHARS symbol, the color name after the last comma is mapped to a palette
            // token, and names not listed keep UINFO. When that comma is past index 4, the
            // character at index 1 picks bold when it is '6', and the characters at index 3 and 4
            // are read as the font size, with 10 on a parse error. Example: instructions with '6'
            // at index 1, "12" at index 3 and ending in ",red" give bold, size 12 and CHRED.
            if (item.acronym == "$CHARS")
            {
                string instructions = item.instructions;

                //e.g. CHARS,5,12,black
                FontStyle fs = FontStyle.Regular;
                float fontSize = 10;

                int k = instructions.LastIndexOf(',');
                if (k > -1)
                {
                    string colorToken = "UINFO";
                    var color = instructions.Substring(k + 1).ToLower();
                    switch (color)
                    {
                        case "black": colorToken = "CHBLK"; break;
                        case "white": colorToken = "CHWHT"; break;
                        case "red": colorToken = "CHRED"; break;
                        case "green": colorToken = "CHGRN"; break;
                        case "yellow": colorToken = "CHYLW"; break;
                        case "brown": colorToken = "CHBRN"; break;
                        case "gray": colorToken = "CHGRD"; break;
                        case "magenta": colorToken = "CHMGD"; break;
                    }

                    if (k > 4)
                    {
                        if (instructions[1] == '6')    // member 1 is style, "1" normal "6" bold
                        { fs = FontStyle.Bold; }

                        string sizeString = instructions.Substring(3, 2);  // member 3 is pixel size 
                        try
                        {
                            fontSize = float.Parse(sizeString, CultureInfo.InvariantCulture);
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error1358", "ClassVector", string.Format(".DrawText ... invalid SEWBB [{0}] font size.\r\n{1}", instructions, e.Message));
                            fontSize = 10;
                        }
                    }

                    using (Brush tempBrush = ClassColors.Colors.GetSolidBrush(colorToken))
                    {
                        using (var myFont = new Font(FontFamily.GenericSansSerif, fontSize, fs))
                        {
                            ClassTextDrawData.AddText(text, font, tempBrush, x, y);
                            return;
                        }
                    }
                }
                // A $CHARS entry with no comma queues no text at all.
                return;
            }

            // Every other symbol is queued in black with the shared font.
            ClassTextDrawData.AddText(text, font, Brushes.Black, x, y);
        }

        /// <summary>
        /// Outlines the path in red for interior vectors and in UINFO otherwise.
        /// </summary>
        public void MarkLine(Graphics g)
        {
            if (List.Count < 2)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length < 2)
            {
                DrawPoint(g, ClassColors.Colors.GetColor("CHBLK"));
                return;
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1))
            {
                if (bInterior)
                {
                    tempPen.Color = ClassColors.Colors.GetColor("CHRED");
                }
                else
                {
                    tempPen.Color = ClassColors.Colors.GetColor("UINFO");
                }

                g.DrawLines(tempPen, points);
            }
        }

        /// <summary>
        /// Fills the polygon with the pattern tiled across it. The not-closed test fires only when
        /// both the X and the Y of the first and last pixels differ; the path is then drawn as a
        /// pink line and the case is logged.
        /// </summary>
        public void DrawArea(Graphics g, Bitmap fillPattern)
        {
            if (List.Count == 1)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length < 3)
            {
                return;
            }
            if (points[0].X != points[points.Length - 1].X && points[0].Y != points[points.Length - 1].Y)
            {
                ClassErrors.Write("Error1360", "ClassVector", ".DrawArea ... vector not closed.");
                DrawLine(g, Color.LightPink, 3);
                return;
            }

            TextureBrush tBrush = new TextureBrush(fillPattern)
            {
                WrapMode = WrapMode.Tile
            };
            g.FillPolygon(tBrush, points);
            tBrush.Dispose();
        }

        /// <summary>
        /// Fills with a palette color whose alpha is scaled by the display transparency. Checks run
        /// in order: a degenerate or open path or an empty token is logged and falls back to a pink
        /// outline, and only after those do interior vectors return without drawing.
        /// </summary>
        public void DrawArea(Graphics g, string colorToken, byte alpha)
        {
            if (List.Count == 1)
            { return; }
            var points = GetGraphicPoints();
            if (points == null)
            { return; }
            if (points.Length < 3)
            {
                return;
            }
            if (points[0].X != points[points.Length - 1].X && points[0].Y != points[points.Length - 1].Y)
            {
                ClassErrors.Write("Error1362", "ClassVector", ".DrawArea ... vector not closed.");
                DrawLine(g, Color.LightPink, 3);
                return;
            }
            if (String.IsNullOrWhiteSpace(colorToken))
            {
                ClassErrors.Write("Error1363", "ClassVector", ".DrawArea ... color undefined.");
                DrawLine(g, Color.LightPink, 3);
                return;
            }

            if (bInterior)
            {
                return;
            }

            Color color = ClassColors.Colors.GetColor(colorToken);
            // encTransparency applies unless the form's DrawNcoArea flag is set, in which case
            // ncoTransparency is used.
            float alphaLevel = ClassDisplay.encTransparency;

            if (ClassForms.formMarinePlotter.DrawNcoArea)
                alphaLevel = ClassDisplay.ncoTransparency;

            // A level in 0..1 scales the passed alpha, with 25 as a floor; outside that range the
            // palette color's own alpha is kept. Example: alpha 200 at level 0.5 gives 100; at
            // level 0.1 it gives 20, which is raised to 25.
            if (0 <= alphaLevel && alphaLevel <= 1)
            {
                // translate percentage alpha level to character
                byte alphaValue = (byte)(alpha * alphaLevel);
                if (alphaValue < 25)
                { alphaValue = 25; }

                color = Color.FromArgb(alphaValue, color);
            }

            using (Brush tempBrush = new SolidBrush(color))
            {
                g.FillPolygon(tempBrush, points);
            }
        }



        /// <summary>
        /// Fills with a fixed color, using the joined outer-and-hole sequence from areaEdgeVector
        /// when holes were added, so the holes stay empty.
        /// </summary>
        public void DrawArea(Graphics g, Color color)
        {
            PointF[] points;
            if (areaEdgeVector != null)
            {
                points = GetGraphicPoints(areaEdgeVector.List);
            }
            else
            {
                points = GetGraphicPoints(List);
            }


            if (points == null)
            { return; }
            if (points.Length < 3)
            {
                return;
            }
            if(points[0].X != points[points.Length - 1].X && points[0].Y != points[points.Length - 1].Y)
            {
                ClassErrors.Write("Error1365", "ClassVector", ".DrawArea ... vector not closed.");
                DrawLine(g, Color.LightPink, 3);
                return;
            }

            float alphaLevel = ClassDisplay.encTransparency;

            // Transparency only lowers the color's alpha: a level strictly between 0 and 1 gives
            // 255 times the level, applied when that is below the current alpha. Example: level
            // 0.4 gives 102, so an opaque color becomes alpha 102 while a color at alpha 80 keeps
            // 80.
            if (0 < alphaLevel && alphaLevel < 1)
            {
                // translate percentage alpha level to character
                byte charAlpha = (byte)(255 * alphaLevel);
                if (charAlpha < color.A)
                {
                    color = Color.FromArgb(charAlpha, color);
                }
            }

            using (Brush tempBrush = new SolidBrush(color))
            {
                g.FillPolygon(tempBrush, points);
            }
        }

        /// <summary>
        /// Outlines the path 3 pixels wide in UINFO and highlights its start. When closed is false,
        /// a symbol from ClassSymbols.GetNewObject is also drawn at the first point, including for
        /// a single pixel.
        /// </summary>
        public void DrawAreaOutline(Graphics g, bool closed = false)
        {
            PointF[] points = GetGraphicPoints(List);

            if (points == null)
            { return; }

            if (points.Length == 0)
            { return; }

            if (points.Length == 1)
            {
                HighlightPoint(g, points[0]);

                if (!closed)
                {
                    ClassSymbol symbol = ClassSymbols.GetNewObject();

                    if (symbol != null)
                    {
                        symbol.Draw(g, 1, 1, points[0].X, points[0].Y);
                    }
                }
                return;
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3))
            {
                g.DrawLines(tempPen, points);

                HighlightPoint(g, points[0]);

                if (!closed)
                {
                    if (points.Length > 0)
                    {
                        ClassSymbol symbol = ClassSymbols.GetNewObject();

                        if (symbol != null)
                        {
                            symbol.Draw(g, 1, 1, points[0].X, points[0].Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as DrawAreaOutline, except that a single-pixel path gets only the highlight and
        /// never the symbol.
        /// </summary>
        public void DrawAreaOutlineXY(Graphics g, bool closed = false)
        {

            PointF[] points = GetGraphicPoints(List);

            if (points == null)
            { return; }

            if (points.Length == 0)
            { return; }

            if (points.Length == 1)
            {
                HighlightPoint(g, points[0]);
                return;
            }

            using (Pen tempPen = new Pen(ClassColors.Colors.GetColor("UINFO"), 3))
            {
                g.DrawLines(tempPen, points);
            }

            HighlightPoint(g, points[0]);

            if (!closed)
            {
                if (points.Length > 0)
                {
                    ClassSymbol symbol = ClassSymbols.GetNewObject();

                    if (symbol != null)
                    {
                        symbol.Draw(g, 1, 1, points[0].X, points[0].Y);
                    }
                }
            }
        }

        /// <summary>
        /// Same fill as DrawArea(Graphics, Color), but the color is used as given with no
        /// transparency applied.
        /// </summary>
        public void DrawAreaXY(Graphics g, Color color)
        {
            PointF[] points;
            if (areaEdgeVector != null)
            {
                points = GetGraphicPoints(areaEdgeVector.List);
            }
            else
            {
                points = GetGraphicPoints(List);
            }

            if (points == null)
            { return; }
            if (points.Length < 3)
            {
                return;
            }
            if (points[0].X != points[points.Length - 1].X && points[0].Y != points[points.Length - 1].Y)
            {
                ClassErrors.Write("Error1367", "ClassVector", ".DrawArea ... vector not closed.");
                DrawLine(g, Color.LightPink, 3);
                return;
            }

            using (Brush tempBrush = new SolidBrush(color))
            {
                g.FillPolygon(tempBrush, points);
            }
        }

        /// <summary>
        /// Returns an unprojected area in squared degrees by summing strips between each edge and
        /// the lowest latitude. Coordinates are first shifted by the minimum latitude and longitude
        /// so every value is non-negative. Each edge adds its longitude run times its lower
        /// latitude plus half its run times its rise. The sum is added when longitude grows and
        /// subtracted when it shrinks; edges with no longitude change add nothing.
        /// </summary>
        public double GetDimensionalArea()
        {
            if (List.Count < 3)
            { return 0; }

            // Seeds start at the top of each range so any real coordinate can only lower them.
            double adjustY = 90;
            double adjustX = 180;

            foreach (var point in List)
            {
                if (adjustY > point.lat)
                { adjustY = point.lat; }
                if (adjustX > point.lon)
                { adjustX = point.lon; }
            }

            ClassCoordinate[] adjusted = new ClassCoordinate[List.Count];

            for (int i = 0; i < List.Count; i++)
            {
                adjusted[i] = new ClassCoordinate();
                adjusted[i].lat = List[i].lat - adjustY;
                adjusted[i].lon = List[i].lon - adjustX;
            }

            int j = 0;
            double l1 = adjusted[j].lon;
            double d1 = adjusted[j].lat;
            double area = 0;

            // Example: the ring (0,0), (0,1), (1,1), (1,0), (0,0) as lon, lat gives +1 for the top
            // edge and 0 for the bottom edge, so the area is 1.
            for (j = 1; j < List.Count; j++)
            {
                double lon2 = adjusted[j].lon;
                double lat2 = adjusted[j].lat;
                double differenceLon = lon2 - l1;
                double differenceLat = lat2 - d1;

                double lowerLat;
                if(d1 < lat2)
                {
                    lowerLat = d1;
                }
                else
                {
                    lowerLat = lat2;
                }

                double a1 = Math.Abs(differenceLon * lowerLat);
                double a2 = (differenceLon * differenceLat) / 2;
                double a = a1 + a2;

                if (differenceLon > 0)
                {
                    area += a;
                }
                else if (differenceLon < 0)
                {
                    area -= a;
                }

                l1 = lon2;
                d1 = lat2;
            }
            return Math.Abs(area);
        }

        /// <summary>
        /// Splits a point list into separate pixel paths, one per closed ring, and adds them to
        /// lines. A ring ends at a point equal in value to the first point of the current ring, and
        /// that point is kept as the closing vertex. Within a ring, a point projecting onto the
        /// same pixel as the previous kept point is dropped. Example: A B C A D E D give the paths
        /// A B C A and D E D.
        /// </summary>
        public void GetGraphicLines(List<ClassCoordinate> pointList, List<PointF[]> lines)
        {
            #region guards
            if (pointList == null)
            {
                ClassErrors.Write("Error1368", "ClassVector", ".GetGraphicPoints ... pointList is empty");
                return;
            }

            int j = pointList.Count;
            PointF[] localpoints = new PointF[j];
            if (localpoints.Length == 0)
            {
                return;
            }
            #endregion
            int i;
            int localcount = 0;

            FormMarinePlotter mp = ClassForms.formMarinePlotter;

            double oldlat = pointList[0].lat;
            double oldlon = pointList[0].lon;

            double firstLat = oldlat;
            double firstLon = oldlon;

            int x = (int)mp.GetXfromLon(pointList[0].lon);
            int y = (int)mp.GetYfromLat(pointList[0].lat);

            localpoints[localcount].X = x;
            localpoints[localcount].Y = y;
            localcount++;

            try
            {
                for (i = 1; i < pointList.Count; i++)                                 // start after first element, we already have that one
                {
                    if (oldlat == pointList[i].lat && oldlon == pointList[i].lon)
                    { // record this point and begin a new line

                        x = (int)mp.GetXfromLon(pointList[i].lon);
                        y = (int)mp.GetYfromLat(pointList[i].lat);

                        localpoints[localcount].X = x;
                        localpoints[localcount].Y = y;
                        localcount++;

                        PointF[] newline = new PointF[localcount];
                        for (int k = 0; k < localcount; k++)
                        {
                            newline[k] = localpoints[k];
                        }
                        lines.Add(newline);

                        // j counts points not yet placed in a finished path and sizes the next
                        // buffer; when it reaches zero every point has been used.
                        j -= localcount;
                        localcount = 0;

                        if (j <= 0)
                        { break; }

                        // advance past duplicate points
                        do
                        {
                            // Steps past the closing point and then past any following points
                            // equal to the list's very first point, not merely the ring's start.
                            i++;
                        } while (i < pointList.Count &&
                           firstLat == pointList[i].lat &&
                           firstLon == pointList[i].lon);

                        // Nothing is left after the last ring.
                        if (i >= pointList.Count)
                        { break; }

                        localpoints = new PointF[j];
                        oldlat = pointList[i].lat;
                        oldlon = pointList[i].lon;

                        x = (int)mp.GetXfromLon(pointList[i].lon);
                        y = (int)mp.GetYfromLat(pointList[i].lat);

                        localpoints[localcount].X = x;
                        localpoints[localcount].Y = y;
                        localcount++;
                    }
                    else
                    {
                        x = (int)mp.GetXfromLon(pointList[i].lon);
                        y = (int)mp.GetYfromLat(pointList[i].lat);

                        if (localcount <= 0 ||
                            (localpoints[localcount - 1].X != x ||
                             localpoints[localcount - 1].Y != y))
                        {
                            localpoints[localcount].X = x;
                            localpoints[localcount].Y = y;
                            localcount++;
                        }
                    }
                }

                // A trailing run that never returns to its start is still emitted as an open path.
                if (localcount > 0)
                {
                    PointF[] newline = new PointF[localcount];
                    for (int k = 0; k < localcount; k++)
                    {
                        newline[k] = localpoints[k];
                    }
                    lines.Add(newline);
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1369", "ClassVector", string.Format(".GetGraphicLines [1] ... {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Projects every coordinate to a whole-pixel point on the plotter form and drops any point
        /// that lands on the same pixel as the one kept before it, then trims the array to the kept
        /// count. Returns null for a null or empty list or on an exception, and callers treat null
        /// as nothing to draw. Example: pixels (5,5), (5,5), (8,9) come back as (5,5), (8,9).
        /// </summary>
        public PointF[] GetGraphicPoints(List<ClassCoordinate> pointList)
        {
            #region guards

            if (pointList == null)
            {
                ClassErrors.Write("Error1370", "ClassVector", ".GetGraphicPoints ... pointList is empty");
                return null;
            }

            int j = pointList.Count;
            var points = new PointF[j];
            if (points.Length == 0)
            {
                return null;
            }
            #endregion
            int localcount = 0;

            try // massage the lat/lon points into a useful graphic format
            {
                FormMarinePlotter mp = ClassForms.formMarinePlotter;
                foreach (var coordinate in pointList)
                {
                    int x = (int)mp.GetXfromLon(coordinate.lon);
                    int y = (int)mp.GetYfromLat(coordinate.lat);

                    // duplicates are normal in the raw data, there are a lot of features
                    // sharing the same edge, they only need to be drawn once

                    if (localcount <= 0 ||
                         (points[localcount - 1].X != x ||
                          points[localcount - 1].Y != y))
                    {
                        points[localcount].X = x;
                        points[localcount].Y = y;
                        localcount++;
                    }
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1371", "ClassVector", string.Format(".GetGraphicPoints ... {0}", e));
                return null;
            }

            try
            {
                // Only a list that lost points to deduplication is copied into a shorter array.
                if (localcount < pointList.Count) // resize the local array, if necessary
                {
                    var newPoints = new PointF[localcount];
                    int end = localcount;
                    localcount = 0;
                    for (; localcount < end; localcount++)
                    {
                        newPoints[localcount] = points[localcount];
                    }
                    points = newPoints;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1372", "ClassVector", string.Format(".GetGraphicPoints ... {0}", e));
                return null;
            }
            if (points.Length == 0)
            { return null; }

            return points;
        }

        /// <summary>
        /// Drawing points for this vector's own vertices.
        /// </summary>
        public PointF[] GetGraphicPoints()
        {
            return GetGraphicPoints(List);
        }
    }
}
