/*
 * Holds one drawable symbol, either a single point or a vertex list, with its own pen, and draws
 * it as a polyline, filled polygon, circle or one-pixel mark. Fill colour comes from GetBrush,
 * which applies the instance transparency first and ClassDisplay.encTransparency second. The
 * methods taking x1 and x2 skip any piece whose offset from the smaller value reaches the larger
 * one. Select tests the symbol against a rectangle, and Dispose releases the pen, so each instance
 * should be disposed after use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using static MarinePlotter.ClassColors;

namespace MarinePlotter
{
    public class ClassSymbolData : IDisposable
    {
        public PointF[] points;
        /// <summary>
        /// Each instance owns this pen; the constructors copy only colour and width from the
        /// caller's pen, so the caller keeps and disposes its own.
        /// </summary>
        public Pen pen = new Pen(Colors.GetColor("CHBLK"));
        public bool fill;
        public PointF point = PointF.Empty;
        /// <summary>
        /// Circle radius; zero selects a one-pixel mark instead.
        /// </summary>
        public float ci;
        public string ct = "";
        public string ck = "";
        public string sc = "";
        public bool bSinglePoint = true;
        public float Transparency = 1.0f;
        public float transparency = 1.0f;

        /// <summary>
        /// Copies the vertex list into points; an empty list gives an empty array, which the
        /// segment methods treat as nothing to draw.
        /// </summary>
        public ClassSymbolData(Pen pen, List<PointF> pointList)
        {
            int i = 0;
            bSinglePoint = false;
            points = new PointF[pointList.Count];
            foreach (PointF p in pointList)
            {
                points[i++] = p;
            }
            this.pen.StartCap = LineCap.Round;
            this.pen.EndCap = LineCap.Round;
            this.pen.Color = pen.Color;
            this.pen.Width = pen.Width;
        }

        /// <summary>
        /// Leaves points null, so only DrawPoint, DrawLinePoint, DrawVertex and Select apply to an
        /// instance built here.
        /// </summary>
        public ClassSymbolData(Pen pen, PointF point)
        {
            bSinglePoint = true;
            this.point.X = point.X;
            this.point.Y = point.Y;
            this.pen.StartCap = LineCap.Round;
            this.pen.EndCap = LineCap.Round;
            this.pen.Color = pen.Color;
            this.pen.Width = pen.Width;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                pen.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The ellipse's bounding square is centred on (x, y), so radius 3 at (10, 10) gives a 6 x
        /// 6 square from (7, 7); drawing errors are logged, not thrown.
        /// </summary>
        public void DrawCircle(Graphics g, float x, float y, float radius, bool fill)
        {
            try
            {
                var diameter = 2 * radius;
                var rect = RectangleF.Empty;
                rect.X = x - radius;
                rect.Y = y - radius;
                rect.Height = diameter;
                rect.Width = diameter;
                if (fill)
                {
                    using (var brush = GetBrush())
                    {
                        g.FillEllipse(brush, rect);
                    }
                }
                else
                {
                    g.DrawEllipse(pen, rect);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0650", "ClassSymbols",
                    $".DrawCircle {ex.Message}");
            }
        }

        /// <summary>
        /// The instance transparency is used when below 1, otherwise ClassDisplay.encTransparency
        /// when below 1, otherwise the pen colour stays opaque; 0.4 gives alpha 102. The caller
        /// disposes the returned brush.
        /// </summary>
        private SolidBrush GetBrush()
        {
            if (transparency < 1.0f)
            {
                var color = Color.FromArgb((byte)(255.0f * transparency), pen.Color);
                return new SolidBrush(color);
            }

            var transp = ClassDisplay.encTransparency;
            if (transp < 1.0f)
            {
                var color = Color.FromArgb((byte)(255.0f * transp), pen.Color);
                return new SolidBrush(color);
            }
            return new SolidBrush(pen.Color);
        }

        /// <summary>
        /// Returns false once any vertex after the first has the smaller of x1 and x2 plus its X
        /// reaching the larger, so x1 100 and x2 400 reject X 300 but accept 299. Equal x1 and x2
        /// pass every vertex, and fewer than two vertices return false.
        /// </summary>
        public bool CanDrawLineSegments(float x1, float x2)
        {
            if (points.Length < 2) return false;
            for (int i = 1; i < points.Length; i++)
            {
                var point = points[i];
                if (x1 < x2)
                {
                    if (x1 + point.X >= x2)
                    {
                        return false;
                    }
                }
                else
                {
                    if (x2 < x1)
                        if (x2 + point.X >= x1)
                        {
                            return false;
                        }
                }
            }
            return true;
        }

        /// <summary>
        /// Draws a segment only when its end vertex passes the same test as CanDrawLineSegments; p1
        /// still moves past a skipped vertex, so the next segment starts there and does not join
        /// across the gap. Equal x1 and x2 draw nothing.
        /// </summary>
        public void DrawLineSegments(Graphics g, float x1, float x2)
        {
            if (points.Length < 2) return;
            var p1 = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                var p2 = points[i];
                if (x1 < x2)
                {
                    if (x1 + p2.X < x2)
                    {
                        g.DrawLine(pen, p1, p2);
                    }
                    p1 = p2;
                }
                else
                {
                    if (x2 < x1)
                        if (x2 + p2.X < x1)
                        {
                            g.DrawLine(pen, p1, p2);
                        }
                    p1 = p2;
                }
            }

        }

        /// <summary>
        /// With ci 0 the one-pixel mark is always drawn; otherwise the circle is drawn only if its
        /// right edge, offset by the smaller of x1 and x2, stays below the larger one. The result
        /// is always true.
        /// </summary>
        public bool DrawLinePoint(Graphics g, float x1, float x2)
        {
            if (ci == 0f)
            {
                g.DrawRectangle(pen, point.X, point.Y, 1f, 1f);
                return true;
            }

            if (x1 < x2)
                if (x1 + point.X + ci < x2)
                {
                    DrawCircle(g, point.X, point.Y, ci, fill);
                }

            if (x2 < x1)
                if (x2 + point.X + ci < x1)
                {
                    DrawCircle(g, point.X, point.Y, ci, fill);
                }
            return true;
        }

        /// <summary>
        /// Marks each vertex with a 3 x 3 blue square whose corner sits one unit above and left of
        /// it.
        /// </summary>
        public void DrawVertices(Graphics g, float x, float y)
        {
            foreach (var point in points)
            {
                g.DrawRectangle(ClassSymbols.penBlue, point.X - 1f, point.Y - 1f, 3f, 3f);
            }
        }

        public void DrawVertex(Graphics g, float x, float y)
        {
            g.DrawRectangle(ClassSymbols.penBlue, point.X - 1f, point.Y - 1f, 3f, 3f);
        }

        /// <summary>
        /// Fill errors are logged, but an exception from DrawLines in the outline branch reaches
        /// the caller.
        /// </summary>
        public void DrawVector(Graphics g)
        {
            if (fill)
            {
                using (var brush = GetBrush())
                {
                    try
                    {
                        g.FillPolygon(brush, points);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0652", "ClassSymbols",
                            $".DrawVector\r\n{ex.Message}");
                    }
                }
                return;
            }
            else
            {
                g.DrawLines(pen, points);
            }
        }

        /// <summary>
        /// A positive ci draws a circle; otherwise a one-pixel mark is drawn at coordinates
        /// truncated to int, and an exception whose message contains "Overflow" is logged as likely
        /// over-scaled coordinates.
        /// </summary>
        public void DrawPoint(Graphics g)
        {
            if (ci > 0)
            {
                DrawCircle(g, point.X, point.Y, ci, fill);
            }
            else
            {
                var x = (int)point.X;
                var y = (int)point.Y;
                try
                {
                    g.DrawRectangle(pen, x, y, 1, 1);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Overflow"))
                    {
                        ClassErrors.Write("Error0653", "ClassSymbols",
                            $".DrawPoint at ({point.X:F1},{point.Y:F1}) ... Possibly over scaled: {ex.Message}");
                    }
                    else
                    {
                        ClassErrors.Write("Error0654", "ClassSymbols",
                            $".DrawPoint at  ({point.X:F1},{point.Y:F1}) ... {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// A single point is tested by itself; a vertex list reports its first vertex inside R.
        /// RectangleF.Contains includes the left and top edges but not the right and bottom, and
        /// SelectedPoint stays unchanged on a miss.
        /// </summary>
        public bool Select(RectangleF R, ref PointF SelectedPoint)
        {
            if (bSinglePoint)
            {
                if (R.Contains(point))
                {
                    SelectedPoint = point; // It is inside the rectangle.
                    return true;
                }

                return false; // It is outside the rectangle.
            }

            foreach (var point in points)
            {
                if (R.Contains(point))
                {
                    SelectedPoint = point; // It is inside the rectangle.
                    return true;
                }
            }

            return false; // It is outside the rectangle.
        }
    }
}
