/*
 * Holds one route as shared static state. The state is an ordered list of primary points, and any
 * point may link to a named alternate whose points can link further; most searches go down through
 * the first enabled link they meet. Select chooses SelectedPoint, and Append, Insert, Delete and
 * their alternate versions edit around it, setting IsModified. Start and GetNextRoutePoint write
 * ClassWaypoints.NextWaypoint, and GetRemainingDistance reads it back to total the legs still
 * ahead. SetStyle copies the style into the pens that Draw and DrawCorner use, and SaveUndo before
 * an edit lets Undo bring back the earlier list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MarinePlotter
{
    internal static class ClassRoute
    {
        /// <summary>
        /// Style values take effect on the pens and the corner and highlight flags only when
        /// SetStyle runs.
        /// </summary>
        public static ClassLineStyle style = new ClassLineStyle();

        /// <summary>
        /// Primary route in sailing order. SaveUndo and Undo replace this list object, so other
        /// code should not keep a reference to it across those calls.
        /// </summary>
        public static List<ClassRoutePoint> points = new List<ClassRoutePoint>();

        /// <summary>
        /// Alternates by name: AddAlternate refuses a second one with the same name, and
        /// DeleteAlternate(ClassRouteAlternate) removes from here.
        /// </summary>
        public static List<ClassRouteAlternate> alternates = new List<ClassRouteAlternate>();

        public static List<ClassRoutePoint> selectedRoute = new List<ClassRoutePoint>();

        public static DateTime startTime;

        /// <summary>
        /// The point the editing methods act on: Select sets it, Insert and InsertAlternate move
        /// it, and Delete and DeleteAlternate leave it null.
        /// </summary>
        public static ClassRoutePoint SelectedPoint { get; set; } = null;

        public static ClassRoutePoint PriorPoint { get; set; } = null;

        public static ClassRoutePoint NextPoint { get; set; } = null;

        /// <summary>
        /// When true, GetNextRoutePoint reverses the route on reaching its last point, so sailing
        /// carries on back along it.
        /// </summary>
        public static bool AutoReverse { get; set; } = false;

        public static bool IsStarted { get; set; } = false;

        /// <summary>
        /// In tracer mode Append and Insert keep to the primary list and never hand off to
        /// alternates, AppendAlternate does nothing, and Insert skips the report table refresh.
        /// </summary>
        public static bool IsTracer { get; set; } = false;

        public static bool IsNew { get; set; } = false;

        public static string FileName { get; set; } = "";

        public static bool IsModified { get; set; } = false;

        /// <summary>
        /// Each entry is a former points list object; SaveUndo pushes and Undo pops.
        /// </summary>
        private static readonly Stack<List<ClassRoutePoint>> routeUndoStack = new Stack<List<ClassRoutePoint>>();

        /// <summary>
        /// brushFix and penFix are not readonly because SetStyle disposes them and replaces them
        /// with the complementary color of the route line.
        /// </summary>
        private static Brush brushFix = new SolidBrush(Color.Brown);

        private static Pen penFix = new Pen(Color.Brown, 2);

        private static readonly Pen penFix3 = new Pen(Color.Brown, 3);

        private static readonly Pen penCorner = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1);

        private static readonly Pen penRouteLine = new Pen(Color.LimeGreen, 7);

        private static readonly Pen penRouteHighlight = new Pen(ClassColors.Colors.GetColor("CHWHT"), 3);

        private static readonly Pen penRouteAfterLink = new Pen(Color.Orange, 1);

        /// <summary>
        /// bRouteHighlight and bDrawCorner are copied from style by SetStyle and read by Draw.
        /// </summary>
        public static bool bRouteHighlight = false;
        public static bool bDrawCorner = false;

        /// <summary>
        /// Reverses the primary list in place. Alternates stay attached to the same points, so a
        /// linked point still leads into its alternate in that alternate's own order. Nothing
        /// changes with fewer than two points or while a goto is running. Failures are logged with
        /// an error code instead of being thrown.
        /// </summary>
        public static void Reverse()
        {
            try
            {
                if ((points.Count < 2) || ClassWaypoints.IsGotoStarted)
                {
                    return;
                }

                points.Reverse();

                ClassForms.formRouteReport.InitializeTable();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2191", "ClassRoute", ".Reverse: " + ex.Message);
            }
        }

        /// <summary>
        /// Sums the leg distances from the route point whose position equals
        /// ClassWaypoints.NextWaypoint to the end of the primary route, the part of the route left
        /// after the leg now sailed. Example: with points A, B, C and next waypoint A, the result is
        /// AB plus BC. If no point matches, the result is 0.
        /// </summary>
        public static double GetRemainingDistance()
        {
            int i;
            double distance = 0;

            // find the route point matching the waypoint being sailed to
            ClassRoutePoint startPoint = null;
            for (i = 0; i < points.Count; i++)
            {
                ClassRoutePoint rp = points[i];
                // Positions are compared with exact double equality, so the next waypoint has to
                // carry the same coordinates as the route point.
                if ((ClassWaypoints.NextWaypoint.lat == rp.lat) && (ClassWaypoints.NextWaypoint.lon == rp.lon))
                {
                    startPoint = rp;
                    break;
                }
            }
            if (startPoint == null)  // didn't find the next waypoint
            {
                return distance;
            }

            // compute the remaining route distance
            i++;
            // The loop starts just past the match, and each leg runs from the previous point. Only
            // the primary list is walked, so the points of linked alternates are not counted.
            for (; i < points.Count; i++)
            {
                ClassRoutePoint rpNext = points[i];
                double leg = ClassMercatorProjection.GetDistance(startPoint.lat, startPoint.lon, rpNext.lat, rpNext.lon);
                distance += leg;
                startPoint = rpNext;
            }
            return distance;
        }

        /// <summary>
        /// Carries on a running total along rp's alternate, starting at the point whose position
        /// equals ClassWaypoints.PriorWaypoint, and returns the new total. Example: distance 5,
        /// alternate points P, Q, R and prior waypoint P give 5 plus PQ plus QR. The total comes
        /// back unchanged if rp has no alternate or no point matches. rp.link.enabled is not
        /// checked here.
        /// </summary>
        public static double GetRemainingDistance(ClassRoutePoint rp, double distance)
        {
            if (rp.link == null)
            {
                return distance;
            }

            int i;
            // find the route point matching the last reached waypoint
            ClassRoutePoint startPoint = null;
            for (i = 0; i < rp.link.points.Count; i++)
            {
                ClassRoutePoint rp1 = rp.link.points[i];
                if ((ClassWaypoints.PriorWaypoint.lat == rp1.lat) && (ClassWaypoints.PriorWaypoint.lon == rp1.lon))
                {
                    startPoint = rp1;
                    break;
                }
            }

            if (startPoint == null)  // didn't find the prior waypoint
            {
                return distance;
            }

            // compute the remaining route distance
            i++;
            for (; i < rp.link.points.Count; i++)
            {
                ClassRoutePoint rpNext = rp.link.points[i];
                if (rpNext.link != null)
                {
                    // At the first later point with an enabled alternate, the count moves into
                    // that alternate and the rest of this list is not added. The recursive call
                    // looks for PriorWaypoint again, so it adds nothing unless that waypoint also
                    // lies on the nested alternate.
                    if (rpNext.link.enabled)
                    {
                        return GetRemainingDistance(rpNext, distance); // recursive
                    }
                }
                double leg = ClassMercatorProjection.GetDistance(startPoint.lat, startPoint.lon, rpNext.lat, rpNext.lon);
                distance += leg;
                startPoint = rpNext;
            }
            return distance;
        }

        /// <summary>
        /// The box is inclusive, with lat1 as north, lat2 as south, lon1 as west and lon2 as east.
        /// Example: box lat 10 to 9, lon 20 to 21 selects a point at 9.5, 20.5. The first primary
        /// point inside wins. Otherwise each linked point's alternate is searched in primary order,
        /// whether or not it is enabled.
        /// </summary>
        public static bool Select(double lat1, double lon1, double lat2, double lon2)
        {
            SelectedPoint = null;

            foreach (ClassRoutePoint rp in points)
            {
                if ((rp.lat >= lat2) && (rp.lat <= lat1) && (rp.lon >= lon1) && (rp.lon <= lon2))
                {
                    SelectedPoint = rp;
                    return true;
                }

                // not selected, is there an alternate passing through this route point?
                if (rp.link != null)
                {
                    if (SelectAlternate(rp, lat1, lon1, lat2, lon2))
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Searches depth first through rp's alternate and its nested links, enabled or not. On a
        /// miss it clears SelectedPoint, which Select has already set to null.
        /// </summary>
        public static bool SelectAlternate(ClassRoutePoint rp, double lat1, double lon1, double lat2, double lon2)
        {
            foreach (ClassRoutePoint rp2 in rp.link.points)
            {
                if ((rp2.lat >= lat2) && (rp2.lat <= lat1) && (rp2.lon >= lon1) && (rp2.lon <= lon2))
                {
                    SelectedPoint = rp2;
                    return true;
                }

                // not selected, is there an alternate passing through this route point
                if (rp2.link != null)
                {
                    if (SelectAlternate(rp2, lat1, lon1, lat2, lon2))
                    return true;
                }
            }
            SelectedPoint = null;
            return false;
        }

        /// <summary>
        /// Matches by exact double equality. The first enabled alternate met before a match ends
        /// the search: its result is returned even when null, so primary points after that linked
        /// point are not checked.
        /// </summary>
        public static ClassRoutePoint Find(double lat, double lon)
        {
            foreach (ClassRoutePoint rp in points)
            {
                if ((rp.lat == lat) && (rp.lon == lon))
                {
                    return rp;
                }

                // not found, is there an alternate passing through this route point?
                if (rp.link != null)
                {
                    if (rp.link.enabled)
                    {
                        return FindAlternate(rp, lat, lon);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same rule inside an alternate: the first enabled nested link met before a
        /// match decides the result.
        /// </summary>
        public static ClassRoutePoint FindAlternate(ClassRoutePoint rp, double lat, double lon)
        {
            foreach (ClassRoutePoint rp2 in rp.link.points)
            {
                if ((rp2.lat == lat) && (rp2.lon == lon))
                {
                    return rp2;
                }

                // not found, is there an alternate passing through this route point and is it enabled?
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        return FindAlternate(rp2, lat, lon);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses inclusive bounds on all four sides and the same first-enabled-alternate rule as the
        /// exact Find. Example: north 10, west 20, south 9, east 21 returns a point at 9.5, 20.5.
        /// </summary>
        public static ClassRoutePoint Find(double north, double west, double south, double east)
        {
            foreach (ClassRoutePoint rp in points)
            {
                if ((north >= rp.lat) &&
                    (rp.lat >= south) &&
                    (west <= rp.lon) &&
                    (rp.lon <= east))
                {
                    return rp;
                }

                // not found, is there an alternate passing through this route point
                if (rp.link != null)
                {
                    if (rp.link.enabled)
                    {
                        return FindAlternate(rp, north, west, south, east);
                    }
                }
            }
            return null;
        }

        public static ClassRoutePoint FindAlternate(ClassRoutePoint rp, double north, double west, double south, double east)
        {
            foreach (ClassRoutePoint rp2 in rp.link.points)    
            {
                if ((north >= rp2.lat) &&
                    (rp2.lat >= south) &&
                    (west <= rp2.lon) &&
                    (rp2.lon <= east))
                {
                    return rp2;
                }

                // not found, is there an alternate passing through this route point
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        return FindAlternate(rp2, north, west, south, east);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The first primary point that carries any link decides the result through the overload.
        /// If that alternate is disabled or empty, the result is null, not the primary route's last
        /// point. Example: A, B linked to an enabled alternate X, Y, then C gives Y. With no links
        /// at all, the last primary point comes back.
        /// </summary>
        public static ClassRoutePoint FindEndOfRoute()
        {
            int i;

            if (points.Count == 0)
            {
                return null;
            }

            // Loop through all the route points in the route
            foreach (ClassRoutePoint rp in points)
            {
                if (rp.link != null) // this route point has an alternate route
                {
                    return FindEndOfRoute(rp); // go down this path
                }
            }

            // no alternate paths for route points, return last point in route
            i = points.Count;

            return points[i - 1];
        }

        /// <summary>
        /// Returns the last point of rp's alternate, going down through the first nested link it
        /// finds. Returns null for a null rp, a missing or disabled link, or an empty alternate.
        /// </summary>
        public static ClassRoutePoint FindEndOfRoute(ClassRoutePoint rp)
        {
            int i;

            if (rp == null)
            {
                return null;
            }
            if (rp.link == null) // is there an alternate route?
            {
                return null;
            }
            if (!rp.link.enabled)
            {
                return null;
            }
            if (rp.link.points.Count == 0) // yes, but no points in it?
            {
                return null;
            }

            // Loop through all the route points in the alternate route
            foreach (ClassRoutePoint rp2 in rp.link.points)
            {
                if (rp2.link != null) // this route point has an alternate route
                {
                    return FindEndOfRoute(rp2); // go down this path
                }
            }

            // no alternate paths for route points in this alternate route, return last route point in alternate route
            i = rp.link.points.Count;

            return rp.link.points[i - 1];
        }

        /// <summary>
        /// Compares by position only, so Append and Insert refuse a new point that duplicates any
        /// existing position. The first enabled alternate met ends the search through
        /// ExistsAlternate.
        /// </summary>
        public static bool Exists(ClassRoutePoint point)
        {
            // find if route point exists
            foreach (ClassRoutePoint rp in points)
            {
                if ((point.lat == rp.lat) && (point.lon == rp.lon))
                    return true;

                // not found, is there an alternate passing through this route point?
                if (rp.link != null)
                {
                    if (rp.link.enabled)
                        return ExistsAlternate(rp, point);
                }
            }
            return false;
        }

        public static bool ExistsAlternate(ClassRoutePoint rp, ClassRoutePoint point)
        {
            // exists in route 1, look in alternate
            foreach (ClassRoutePoint rp2 in rp.link.points)
            {
                if ((point.lat == rp2.lat) && (point.lon == rp2.lon))
                    return true;

                // not found, is there an alternate passing through this route point?
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                        return ExistsAlternate(rp2, point);
                }
            }
            return false;
        }

        /// <summary>
        /// Appends to the end of the primary route. When not in tracer mode and linkable is true, a
        /// primary point with an enabled alternate redirects the point into that alternate through
        /// AppendAlternate. Null points and positions that already exist are ignored. Only the
        /// primary add sets IsModified here; AppendAlternate sets its own.
        /// </summary>
        public static void Append(ClassRoutePoint point, bool linkable = false)
        {
            if (point == null)
            {
                return;
            }

            if (Exists(point))
            {
                return;
            }

            if (!IsTracer)
            {
                foreach (ClassRoutePoint rp in points)
                {
                    if ((rp.link != null) && (rp.link.enabled && linkable))
                    {
                        AppendAlternate(rp, point);
                        return;
                    }
                }
            }

            points.Add(point);

            IsModified = true;
        }

        /// <summary>
        /// Clears the caller's list and fills it with new coordinates of the primary points in
        /// order. Alternate points are not included.
        /// </summary>
        public static void GetPointList(ref List<ClassCoordinate> list)
        {
            list.Clear();

            foreach (ClassRoutePoint rp in points)
            {
                list.Add(new ClassCoordinate(rp.lat, rp.lon));
            }
        }

        /// <summary>
        /// Adds the point to the end of rp's alternate. If that alternate holds a point with an
        /// enabled link, the point goes into that deeper alternate instead. Returns without change
        /// in tracer mode, for null, or for a position already present.
        /// </summary>
        public static void AppendAlternate(ClassRoutePoint rp, ClassRoutePoint point)
        {
            if (IsTracer)
            {
                return;
            }

            // if already exists exit
            if (point == null)
            {
                return;
            }

            if (Exists(point))
            {
                return;
            }

            // recursive call to find alternate route which has route point selected
            foreach (ClassRoutePoint rp2 in rp.link.points)
            {
                if (rp2.link != null && rp2.link.enabled)
                {
                    AppendAlternate(rp2, point);
                    return;
                }
            }

            rp.link.points.Add(point);
            IsModified = true;
        }

        /// <summary>
        /// Puts the new point before SelectedPoint in the primary list, and the old selection stays
        /// selected. Example: A, B, C with B selected becomes A, X, B, C with points[2], still B,
        /// selected. Outside tracer mode, an enabled alternate met before the selected point takes
        /// over, and the loop ends whatever that call does.
        /// </summary>
        public static void Insert(ClassRoutePoint point)
        {
            if (SelectedPoint == null)
            {
                return;
            }

            if (point == null)
            {
                return;
            }

            if (Exists(point))
            {
                return;
            }

            for (int i = 0; i < points.Count; i++)
            {
                ClassRoutePoint rp = points[i];
                if (SelectedPoint == rp)
                {
                    points.Insert(i, point);

                    if ((i + 1) < points.Count) // still in range of route
                    {
                        SelectedPoint = points[i + 1];
                    }
                    else
                    {
                        SelectedPoint = points[points.Count - 1];
                    }
                    IsModified = true;

                    if (!IsTracer)
                    {
                        ClassForms.formRouteReport.InitializeTable();
                    }
                    break;
                }
                // not selected, search is there an alternate passing through this route point
                if (!IsTracer)
                {
                    if (rp.link != null)
                    {
                        if (rp.link.enabled)
                        {
                            InsertAlternate(rp, point);
                            return;
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Inserts before the selected point in rp's alternate or in the first enabled nested one.
        /// Unlike Insert, it then selects the new point, and it always refreshes the report table.
        /// </summary>
        public static void InsertAlternate(ClassRoutePoint rp, ClassRoutePoint point)
        {
        if (rp.link == null)
            {
                return;
            }

            if (SelectedPoint == null)
            {
                return;
            }

            if (point == null)
            {
                return;
            }

            if (Exists(point))
            {
                return;
            }
           
            for (int j = 0; j < rp.link.points.Count; j++)
            {
                ClassRoutePoint rp2 = rp.link.points[j];
                if (SelectedPoint == rp2)
                {
                    rp.link.points.Insert(j, point);
                    SelectedPoint = point;
                    IsModified = true;
                    ClassForms.formRouteReport.InitializeTable();
                    return;
                }

                // not selected, is there an alternate passing through this route route point
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        InsertAlternate(rp2, point);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Works in two modes and ends with nothing selected. If the selected point is the unlinked
        /// last primary point, it is removed and each new last point is offered in turn. Otherwise
        /// the selected point is removed and the following unlinked points are offered one by one.
        /// Offering stops at a No answer or a linked point.
        /// </summary>
        public static void Delete()
        {
            if (SelectedPoint == null)
            {
                return;
            }

            ClassRoutePoint lastRoutePoint = points[points.Count - 1];

            // Guarding on link keeps a point that starts an alternate from being removed in this
            // end-trimming mode.
            if ((SelectedPoint == lastRoutePoint) && (lastRoutePoint.link == null)) // end of primary route
            {
                // delete down to the last linked route point
                while ((points.Count > 0)
                && (points[points.Count - 1].link == null)
                && (points[points.Count - 1] == SelectedPoint))
                {
                    points.RemoveAt(points.Count - 1);

                    IsModified = true;
                    ClassForms.formRouteReport.InitializeTable();

                    // With at least two points left, the new end is shown and offered for
                    // deletion. Otherwise SelectedPoint still holds the removed point, which no
                    // longer equals the list end, so the loop stops.
                    if (points.Count - 1 > 0)
                    {
                        SelectedPoint = points[points.Count - 1];
                        ClassRectangleLatLon rect = ClassForms.formMarinePlotter.GetPlotRectangle();
                        // A visible point needs only an overlay redraw; an off-screen one is
                        // centred first, so the user sees which point the prompt means.
                        if ((rect != null) && rect.Contains(SelectedPoint.lat, SelectedPoint.lon))
                        {
                            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                        }
                        else
                        {
                            ClassForms.formMarinePlotter.SetCenter(SelectedPoint.lat, SelectedPoint.lon, true);
                            ClassForms.formMarinePlotter.ShouldRedraw();
                        }
                        ClassForms.formMarinePlotter.Activate();
                        DialogResult drr = MessageBox.Show(ClassForms.formMarinePlotter, "Delete route point?", "Delete route end point", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (drr == DialogResult.No)
                        {
                            break; // stop deleting
                        }
                        // Selecting the end again keeps the while condition true for the next
                        // pass.
                        SelectedPoint = points[points.Count - 1];
                    }
                }
            }
            else
            {
                for (int i = 0; i < points.Count; i++)
                {
                    ClassRoutePoint rp = points[i];
                    if (SelectedPoint == rp)
                    {
                        points.RemoveAt(i); // delete route point

                        // After RemoveAt, index i holds the following point, so the same index is
                        // read again on each pass.
                        while (i < points.Count)
                        {
                            if (points[i].link == null)
                            {
                                SelectedPoint = points[i];
                                SelectedPoint.DrawHighlight();
                                ClassRectangleLatLon rect = ClassForms.formMarinePlotter.GetPlotRectangle();
                                if ((rect != null) && rect.Contains(SelectedPoint.lat, SelectedPoint.lon))
                                {
                                    ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                                }
                                else
                                {
                                    ClassForms.formMarinePlotter.SetCenter(SelectedPoint.lat, SelectedPoint.lon, true);
                                    ClassForms.formMarinePlotter.ShouldRedraw();
                                }
                                ClassForms.formMarinePlotter.Activate();
                                DialogResult drr = MessageBox.Show(ClassForms.formMarinePlotter, "Delete route point?", "Delete next route point", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                if (drr == DialogResult.No)
                                {
                                    break; // stop deleting
                                }
                                points.RemoveAt(i);
                            }
                            else
                            {
                                break;
                            }
                        }
                        IsModified = true;
                        ClassForms.formRouteReport.InitializeTable();
                        break;
                    }
                    // An enabled alternate met before the selected point takes over the delete,
                    // and the primary loop ends either way.
                    if (rp.link != null)
                    {
                        if (rp.link.enabled)
                        {
                            DeleteAlternate(rp); // not found yet
                            break;
                        }
                    }
                }
            }
                     
            SelectedPoint = null; // make sure deleted rp is no longer selected

        }

        /// <summary>
        /// Removes the selected point from rp's alternate, or from the first enabled nested
        /// alternate met before it. There are no follow-up prompts, and the selection is cleared.
        /// </summary>
        public static void DeleteAlternate(ClassRoutePoint rp)
        {
            if (SelectedPoint == null)
            {
                return;
            }

            // alternate route has route points
            for (int j = 0; j < rp.link.points.Count; j++)
            {
                ClassRoutePoint rp2 = rp.link.points[j];
                if (SelectedPoint == rp2)
                {
                    rp.link.points.RemoveAt(j);
                    SelectedPoint = null;
                    IsModified = true;
                    ClassForms.formRouteReport.InitializeTable();
                    break;
                }

                // not selected, is there an alternate passing through this route point
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        DeleteAlternate(rp2); // still not found
                        return;
                    }
                }
            }
            SelectedPoint = null;
        }

        /// <summary>
        /// Returns the list's last point, unless some point in the list has an enabled link; then
        /// it goes down into that link's points. An empty list gives null.
        /// </summary>
        private static ClassRoutePoint GetLastAlternateRoutePoint(List<ClassRoutePoint> points)
        {
            if (points.Count < 1)
            {
                return null;
            }

            ClassRoutePoint rp = points[points.Count - 1];

            foreach (ClassRoutePoint rp2 in points)
            {
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        return GetLastAlternateRoutePoint(rp2.link.points);
                    }
                }
            }

            return rp;
        }

        /// <summary>
        /// Names are compared with C# string equality, which is ordinal and case sensitive.
        /// </summary>
        public static ClassRouteAlternate GetAlternate(string name)
        {
            foreach (ClassRouteAlternate a in alternates)
            {
                if (a.name == name)
                {
                    return a;
                }
            }
            return null;
        }

        /// <summary>
        /// Ignores an alternate that is already registered or that shares a name with one, so
        /// registry names stay unique.
        /// </summary>
        public static void AddAlternate(ClassRouteAlternate alternate)
        {
            if (alternates.Contains(alternate))
            {
                return;
            }

            ClassRouteAlternate a = GetAlternate(alternate.name);
            if (a == null)
            {
                alternates.Add(alternate);
            }
        }

        /// <summary>
        /// Detaches every link, at any depth, whose alternate has this name, then drops the
        /// alternate from the registry and redraws. Matching is by name, so links to a different
        /// object with the same name are detached too.
        /// </summary>
        public static void DeleteAlternate(ClassRouteAlternate alternate)
        {
            if (alternate == null)
            {
                return;
            }

            string name = alternate.name;

            // top level route
            foreach (ClassRoutePoint rp in points)
            {
                if (rp.link != null)
                {
                    if (name == rp.link.name)
                    {
                        rp.link = null;
                    }
                    // When the link was just cleared, this call returns at once, so the points of
                    // the detached alternate are not visited.
                    DeleteAlternate(alternate.name, rp); // call recursively for lower levels alternate routes
                }
            }             

            alternates.Remove(alternate);

            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        public static void DeleteAlternate(string name, ClassRoutePoint rtp)
        {
            if (rtp == null)
            {
                return;
            }
            if (rtp.link == null)
            {
                return;
            }

            foreach (ClassRoutePoint rp in rtp.link.points)
            {
                if (rp.link != null)
                {
                    if (name == rp.link.name) // found an alternate, remove it
                    {
                        rp.link = null;
                    }
                    DeleteAlternate(name, rp); // call recursively until no more alternates found
                }
            }
        }

        /// <summary>
        /// Copies the style into the pens and flags used for drawing, and must be called after the
        /// style changes. The highlight pen is 2 × LineWidth + 1 wide so that it shows around the
        /// route line. Example: LineWidth 3 gives 7, a 2 pixel band on each side.
        /// </summary>
        public static void SetStyle()
        {
            bDrawCorner = style.bDrawCorner;
            penCorner.Color = style.LineColor;

            penRouteLine.Color = style.LineColor;
            penRouteLine.Width = style.LineWidth;
            penRouteLine.DashStyle = style.LineStyle;

            bRouteHighlight = style.bHighlight;
            penRouteHighlight.Color = style.HighlightColor;
            penRouteHighlight.Width = (2 * style.LineWidth) + 1;

            penRouteLine.StartCap = LineCap.Round;
            penRouteLine.EndCap = LineCap.Round;

            style.bArrows = true;
            if (style.bArrows)
            {
                penRouteLine.EndCap = LineCap.ArrowAnchor;
                penRouteHighlight.EndCap = LineCap.ArrowAnchor;
            }
            else
            {
                penRouteLine.EndCap = LineCap.Round;
                penRouteHighlight.EndCap = LineCap.Round;
            }

            // corner marks use the complementary color to the route line
            byte red = (byte)(255 - style.LineColor.R);
            byte green = (byte)(255 - style.LineColor.G);
            byte blue = (byte)(255 - style.LineColor.B);
            // The old brush and pen hold GDI handles, so they are disposed before being replaced.
            if (brushFix != null)
            {
                brushFix.Dispose();
            }
            if (penFix != null)
            {
                penFix.Dispose();
            }

            brushFix = new SolidBrush(Color.FromArgb(red, green, blue));
            penFix = new Pen(Color.FromArgb(red, green, blue), 1);
        }        

        /// <summary>
        /// Draws around pixel centre x, y: a 19 pixel black disc, a 15 pixel yellow disc inside it,
        /// and a small square in penCorner's color at the centre.
        /// </summary>
        public static void DrawFlash(Graphics g, float x, float y) // highlight point while setting course to route point
        {
            g.FillEllipse(Brushes.White, x - 12, y - 25, 1, 25);
            g.FillEllipse(Brushes.Black, x - 9, y - 9, 19, 19);
            g.FillEllipse(Brushes.Yellow, x - 7, y - 7, 15, 15);
            g.DrawRectangle(penCorner, x - 1, y - 1, 3, 3);            
        }

        public static void DrawFirst(Graphics g, float x, float y)
        {
            g.FillEllipse(Brushes.Yellow, x - 7, y - 7, 13, 13);
            g.DrawRectangle(penCorner, x - 3, y - 3, 5, 5);
        }

        public static void DrawLink(Graphics g, float x, float y)
        {
            g.FillEllipse(Brushes.Orange, x - 6, y - 6, 11, 11);
        }

        /// <summary>
        /// Draws one segment. Segments after a link are drawn as a thin dotted orange line.
        /// Otherwise the wider highlight is drawn first so that the route line lies on top of it,
        /// and the corner mark goes at x1, y1, the start of the segment.
        /// </summary>
        public static void Draw(Graphics g, float x1, float y1, float x2, float y2, bool drawRouteDotted = false)
        {
            if (drawRouteDotted)
            {
                penRouteAfterLink.DashStyle = DashStyle.Dot;
                g.DrawLine(penRouteAfterLink, x1, y1, x2, y2);
            }
            else
            {
                if (bRouteHighlight)
                {
                    g.DrawLine(penRouteHighlight, x1, y1, x2, y2);
                }
                g.DrawLine(penRouteLine, x1, y1, x2, y2);

                if (bDrawCorner)
                {
                    DrawCorner(g, x1, y1, style);
                }
            }
        }

        public static void DrawLine(Graphics g, float x1, float y1, float x2, float y2)
        {
            g.DrawLine(penFix3, x1, y1, x2, y2);
        }

        /// <summary>
        /// Chooses the shape by exact string match, and any other value draws the diamond. All
        /// shapes are filled with brushFix, which SetStyle set.
        /// </summary>
        public static void DrawCorner(Graphics g, float x, float y, ClassLineStyle style)
        {
            // optionally draw corner waypoints as a dot
            if (style.bDrawCorner)
            {
                if (style.CornerType == "Dot")
                {
                    g.FillEllipse(brushFix, x - 1, y - 1, 3, 3);
                }
                else if (style.CornerType == "O>")
                {
                    g.FillEllipse(brushFix, x - 3, y - 3, 7, 7);
                }
                else if (style.CornerType == "Square")
                {
                    g.FillRectangle(brushFix, x - 5, y - 5, 10, 10);
                }
                else // assume "\/"
                {
                    // The diamond has vertices 5 pixels above, right, below and left of the point,
                    // and the fifth repeats the first.
                    PointF[] pts = new PointF[5]; // diamond
                    pts[0].X = x;
                    pts[0].Y = y - 5;
                    pts[1].X = x + 5;
                    pts[1].Y = y;
                    pts[2].X = x;
                    pts[2].Y = y + 5;
                    pts[3].X = x - 5;
                    pts[3].Y = y;
                    pts[4] = (pts[0]);
                    g.FillPolygon(brushFix, pts);
                }
            }
        }

        /// <summary>
        /// Clears the points and undo history but keeps alternates and tracer mode. IsNew makes
        /// FileExists report true before any file name is set.
        /// </summary>
        public static void FileNew()
        {
            // Reset drawing, and Report GUI
            ClassForms.formRouteReport.InitializeTable(false, false);

            ClearUndo();

            // release points
            points.Clear();

            IsModified = false;

            FileName = "";

            IsNew = true;
        }

        /// <summary>
        /// Unlike FileNew, it also clears alternates, leaves tracer mode and sets IsNew to false,
        /// so FileExists then reports false.
        /// </summary>
        public static void FileClose()
        {
            ClassForms.formRouteReport.InitializeTable(false, false);

            ClearUndo();

            // release points
            points.Clear();

            // release alternate routes
            alternates.Clear();

            IsTracer = false;

            IsModified = false;

            FileName = "";

            IsNew = false;
        }

        /// <summary>
        /// A non-blank file name counts as existing; otherwise only a new, unnamed route does.
        /// </summary>
        public static bool FileExists()
        {
            if (string.IsNullOrWhiteSpace(FileName))
            {
                return IsNew;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Makes the selected primary point the next waypoint, named RP plus its index; the third
        /// point becomes RP2. An enabled alternate met before it passes the search to
        /// GetRouteStartPoint.
        /// </summary>
        public static void Start()
        {
            if (SelectedPoint == null)
            {
                return;
            }

            for (int i = 0; i < points.Count; i++)
            {
                ClassRoutePoint rp = points[i];
                if (SelectedPoint == rp)
                {
                    ClassWaypoint wp = new ClassWaypoint(SelectedPoint.lat, SelectedPoint.lon);
                    ClassWaypoints.NextWaypoint = wp;
                    wp.name = string.Format("RP{0}", i);
                    wp.cmt = "Route point";
                    IsStarted = true;
                    break;
                }
                if (rp.link != null)
                {
                    if (rp.link.enabled)
                    {
                        GetRouteStartPoint(rp);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the selected point in rp's alternate or a deeper enabled one and sets it as the
        /// next waypoint, named RP plus its index within that alternate. An alternate's last point
        /// is never used as a start: no waypoint is set and IsStarted is unchanged.
        /// </summary>
        public static void GetRouteStartPoint(ClassRoutePoint rp)
        {
            if (rp.link == null)
            {
                return;
            }

            for (int j = 0; j < rp.link.points.Count; j++)
            {
                ClassRoutePoint rp2 = rp.link.points[j];
                if (SelectedPoint == rp2)
                {
                    if (rp2 == rp.link.points[rp.link.points.Count - 1]) // special condition last point on alternate route
                    {
                        {
                            break;
                        }
                    }
                    ClassWaypoint wp = new ClassWaypoint(rp2.lat, rp2.lon);
                    ClassWaypoints.NextWaypoint = wp;
                    wp.name = string.Format("RP{0}", j);
                    wp.cmt = "Route point";
                    IsStarted = true;
                    return;
                }

                // not found, is there an alternate passing through this route point and is it enabled?
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        GetRouteStartPoint(rp2); // still not found
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the primary point at the reached waypoint's position, makes the point after it the
        /// next waypoint and returns it. Example: reaching B on A, B, C gives C, named RP2. If B
        /// links to an enabled, non-empty alternate X, Y, the result is X, named aRP1 after B's
        /// primary index. The result is null during a goto or at the route end without AutoReverse.
        /// </summary>
        public static ClassWaypoint GetNextRoutePoint(ClassWaypoint wp)
        {
            // Called upon arrivalRange reached during route navigation.

            // arrivalRange waypoint overrides route starting point
            if (ClassWaypoints.IsGotoStarted)
            {
                return null;
            }

            for (int i = 0; i < points.Count; i++)
            {
                ClassRoutePoint rp = points[i];
                if (wp.lat == rp.lat
                && wp.lon == rp.lon)
                {
                    if (rp.link != null)
                    {
                        if (rp.link.enabled && rp.link.points.Count > 0)
                        {
                            ClassRoutePoint rp2 = rp.link.points[0];
                            wp = new ClassWaypoint(rp2.lat, rp2.lon);
                            ClassWaypoints.NextWaypoint = wp;
                            wp.name = string.Format("aRP{0}", i);
                            wp.cmt = "Route point";
                            return wp;
                        }
                    }

                    // i now indexes the point after the matched one.
                    i++;
                    if (i < points.Count)
                    {
                        rp = points[i];
                        wp = new ClassWaypoint(rp.lat, rp.lon);
                        ClassWaypoints.NextWaypoint = wp;
                        wp.name = string.Format("RP{0}", i);
                        wp.cmt = "Route point";
                        return wp;
                    }
                    else // last point in the list, check the reverse option
                    {
                        if (AutoReverse && points.Count > 1)
                        {
                            // Reversal puts wp first, and the recursive call then returns the
                            // point after it. A route of fewer than two points is not reversed
                            // and ends here.
                            Reverse(); // Ah done, do it again
                            return GetNextRoutePoint(wp); // still haven't found the wp match
                        }
                        else
                        {
                            return null;
                        }
                    }
                }

                // Nope, check if it's on an alternate route
                if (rp.link != null)
                {
                    // The first enabled alternate met before a match ends the primary search, so
                    // later primary points are not examined.
                    if (rp.link.enabled)
                    {
                        // Passes wp's position with rp's alternate, so the lookup matches the
                        // reached alternate point.
                        return GetNextAlternateRoutePoint(new ClassRoutePoint(wp.lat, wp.lon) { link = rp.link });
                    }
                }
            }

            // ran out, check the reverse option
            if (AutoReverse && points.Exists(p => p.lat == wp.lat && p.lon == wp.lon))
            {
                Reverse(); // Ah done, do it again
                return GetNextRoutePoint(wp); // still haven't found the wp match
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds rp's position in rp.link and returns the following alternate point as the next
        /// waypoint, named aRP plus its index within the alternate. The alternate's last point
        /// gives null, with no step back to the primary route. An enabled nested link met first
        /// carries the search on with the same position.
        /// </summary>
        public static ClassWaypoint GetNextAlternateRoutePoint(ClassRoutePoint rp)
        {
            if (rp.link == null)
            {
                return null;
            }

            for (int i = 0; i < rp.link.points.Count; i++)
            {
                ClassRoutePoint rp2 = rp.link.points[i];
                if (rp.lat == rp2.lat
                && rp.lon == rp2.lon)
                {
                    i++;
                    if (i < rp.link.points.Count)
                    {
                        rp2 = rp.link.points[i];
                        ClassWaypoint wp = new ClassWaypoint(rp2.lat, rp2.lon);
                        ClassWaypoints.NextWaypoint = wp;
                        wp.name = string.Format("aRP{0}", i);
                        wp.cmt = "Route point";
                        return wp;
                    }
                    else // last point in the alternate list
                    {
                        return null;
                    }
                }
                if (rp2.link != null)
                {
                    if (rp2.link.enabled)
                    {
                        return GetNextAlternateRoutePoint(new ClassRoutePoint(rp.lat, rp.lon) { link = rp2.link });
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Only the flag is cleared; ClassWaypoints.NextWaypoint is left as it was.
        /// </summary>
        public static void Stop()
        {
            IsStarted = false;
        }

        /// <summary>
        /// Replaces the route with the most recently saved list. SelectedPoint and the report table
        /// are not updated here.
        /// </summary>
        public static void Undo()
        {
            if (routeUndoStack.Count == 0)
            {
                return;
            }

            points = routeUndoStack.Pop();
        }

        public static bool CanUndo()
        {
            return routeUndoStack.Count > 0;
        }

        /// <summary>
        /// Pushes the current list object and carries on with a shallow copy, so later adds,
        /// inserts and removals leave the saved list alone. Point objects are shared, so changes to
        /// a point's fields or to its alternate's points show in both.
        /// </summary>
        public static void SaveUndo()
        {
            routeUndoStack.Push(points);

            // because 'points' is destroyed on another add/insert/as-new route point
            List<ClassRoutePoint> list = new List<ClassRoutePoint>();
            foreach (ClassRoutePoint rp in points)
            {
                list.Add(rp);
            }
            points = list;
        }

        public static void ClearUndo()
        {
            if (routeUndoStack.Count > 0)
            {
                routeUndoStack.Clear();
            }
        }

        public static int UndoCount()
        {
            return routeUndoStack.Count;
        }

        /// <summary>
        /// Checks only the primary points; alternate points are not tested.
        /// </summary>
        public static bool TracerHasPoints(ClassRectangleLatLon R)
        {
            foreach (ClassRoutePoint rp in points)
            {
                if (R.Contains(rp.lat, rp.lon))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// lat and lon start as NaN, and NaN never compares equal with ==, so a point from the
    /// parameterless constructor matches nothing in Find, Exists or the waypoint lookups until its
    /// coordinates are set.
    /// </summary>
    public class ClassRoutePoint
    {
        public double lat = double.NaN, lon = double.NaN;

        public string note = "";

        public float speed = 0f;

        /// <summary>
        /// The alternate that branches from this point; searches go into it only where they check
        /// enabled, except Select and FindEndOfRoute.
        /// </summary>
        public ClassRouteAlternate link = null;

        public ClassRoutePoint()
        {
        }
        public ClassRoutePoint(double lat, double lon)
        {
            this.lat = lat;
            this.lon = lon;
        }

        /// <summary>
        /// Converts the position to screen pixels, draws the DrawFlash marker on the bitmap from
        /// GetOverlayClone and shows that bitmap; the Graphics is disposed afterwards.
        /// </summary>
        public void DrawHighlight()
        {
            float x = ClassForms.formMarinePlotter.GetXfromLon(lon);
            float y = ClassForms.formMarinePlotter.GetYfromLat(lat);
            Bitmap bmap = ClassBitmaps.GetOverlayClone();
            using (Graphics gr = ClassDisplay.GetGraphics(bmap))
            {
                ClassRoute.DrawFlash(gr, x, y); // highlight point selected
                ClassForms.formMarinePlotter.SetImage(bmap, false);
            }
        }
    }

    public class ClassRouteAlternate
    {
        /// <summary>
        /// Starts false, so a new alternate is passed over by every enabled-checking search until
        /// it is set.
        /// </summary>
        public bool enabled;
        public string name = "";
        public List<ClassRoutePoint> points = new List<ClassRoutePoint>();

        public ClassRouteAlternate(string name)
        {
            this.name = name;
        }
    }
}
