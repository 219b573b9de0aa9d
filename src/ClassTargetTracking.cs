/*
 * Keeps a shared list of tracked objects and draws a line from a given screen point to each one.
 * Each line is labelled with the range and bearing from the current GPS fix. The public Draw works
 * out each object's position from its runtime type and passes the latitude and longitude to the
 * private Draw. Objects of any other type are skipped. Waypoints whose name contains "MOB" are
 * drawn thicker and in a different colour.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MarinePlotter
{
    public static class ClassTargetTracking
    {
        public static bool bShowLabels = true;
        public static List<object> trackingList = new List<object>();

        /// <summary>
        /// Reports whether the list is below four entries. Track applies the same limit only to
        /// objects that are not waypoints.
        /// </summary>
        public static bool CanAdd() { return (trackingList.Count < 4); }

        /// <summary>
        /// Waypoints never reach the count check: a MOB waypoint is added at once, and any other
        /// falls through to the add below. For example, with four vessels tracked, Track(vessel)
        /// returns false, but Track on a waypoint named "MOB 1" adds it as a fifth entry. Objects
        /// already in the list return true without being added twice.
        /// </summary>
        public static bool Track(object o)
        {
            ClassWaypoint waypoint = o as ClassWaypoint;
            if (o as ClassWaypoint != null)
            {
                if (trackingList.Contains(o)) return true;
                if (waypoint.name.Contains("MOB")) { trackingList.Add(o); return true; }
            }
            else if (trackingList.Count == 4)
                return false;

            if (trackingList.Contains(o))
                return true;

            trackingList.Add(o);
            return true;
        }

        public static void Remove(object o)
        {
            if (trackingList.Contains(o))
                trackingList.Remove(o);
        }

        public static void Clear()
        {
            trackingList.Clear();
        }

        public static void Draw(Graphics g, float x, float y)
        {
            foreach (object o in trackingList)
            {
                if (o is ClassAisVesselData)
                {
                    ClassAisVesselData vessel = (ClassAisVesselData)o;
                    Draw(g, x, y, vessel.lat, vessel.lon);
                    continue;
                }
                else if (o is ClassRoutePoint)
                {
                    ClassRoutePoint routePoint = (ClassRoutePoint)o;
                    Draw(g, x, y, routePoint.lat, routePoint.lon);
                    continue;
                }
                else if (o is ClassWaypoint)
                {
                    ClassWaypoint waypoint = (ClassWaypoint)o;
                    Draw(g, x, y, waypoint.lat, waypoint.lon, waypoint.name.Contains("MOB"));
                    continue;
                }
                else if (o is ClassCoordinate)
                {
                    ClassCoordinate coordinate = (ClassCoordinate)o;
                    Draw(g, x, y, coordinate.lat, coordinate.lon);
                    continue;
                }
            }
        }

        /// <summary>
        /// Range and bearing run from the GPS fix to the target. Nothing is drawn when
        /// GetRangeAndBearing returns false.
        /// </summary>
        private static void Draw(Graphics g, float x0, float y0, double lat1, double lon1, bool MOB = false)
        {
            double lat0 = ClassGPS.latFix;
            double lon0 = ClassGPS.lonFix;
            double dist = 0.0;
            double bearing = 0.0;
            if (ClassMercatorProjection.GetRangeAndBearing(lat0, lon0, lat1, lon1, ref dist, ref bearing))
            {
                float x1 = ClassForms.formMarinePlotter.GetXfromLon(lon1);
                float y1 = ClassForms.formMarinePlotter.GetYfromLat(lat1);

                Color color;
                if (MOB)
                    color = ClassColors.Colors.GetColor("CHRED");
                else
                    color = ClassColors.Colors.GetColor("NINFO");
                using (Pen pen = new Pen(color, 2))
                {
                    pen.EndCap = LineCap.Round;
                    if (MOB)
                        pen.Width = 3;
                    g.DrawLine(pen, x0, y0, x1, y1);
                }

                if (bShowLabels)
                {
                    using (Font font = new Font(FontFamily.GenericSerif, 10))
                    {
                        string s = ClassForms.formMarinePlotter.GetDistanceText(dist, false, false);
                        // The bearing is shown to one decimal place, e.g. 45.26 becomes "45.3 ºT"
                        // under the distance text.
                        string label = string.Format("{0}\r\n{1:F1} ºT", s, bearing);
                        SizeF size = g.MeasureString(label, font);

                        // When the target lies north of the fix, the label is lifted above it by
                        // its height plus 4 px. Otherwise it sits 4 px below.
                        if (lat0 < lat1)
                            y1 -= size.Height + 4;
                        else
                            y1 += 4;
                        x1 += 4;

                        // The label is clamped so it stays inside the plot. For example, with a
                        // plot 800 wide, a label 60 wide and x1 = 790, x1 becomes 740.
                        if (x1 + size.Width > ClassForms.formMarinePlotter.plot.Width) { x1 = ClassForms.formMarinePlotter.plot.Width - size.Width; }
                        else if (x1 < 0) { x1 = 0; }
                        if (y1 + size.Height > ClassForms.formMarinePlotter.plot.Height) { y1 = ClassForms.formMarinePlotter.plot.Height - size.Height; }
                        else if (y1 < 0) { y1 = 0; }

                        g.FillRectangle(Brushes.Yellow, x1, y1, size.Width, size.Height);
                        g.DrawString(label, font, Brushes.Black, x1 + 1, y1 + 1);
                    }
                }
            }
        }

    }
}
