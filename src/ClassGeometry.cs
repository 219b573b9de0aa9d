using System;

namespace MarinePlotter
{
    /// <summary>
    /// Line crossing tests in a flat lat/lon plane: lon acts as x and lat as y, with no correction
    /// for the earth's curvature.
    /// </summary>
    public class ClassGeometry
    {
        /// <summary>
        /// Conceptually, a LineSegment is just a pair of CC points.
        /// </summary>
        public class LineSegment
        {
            public ClassCoordinate c1, c2;

            public LineSegment(ClassCoordinate c1, ClassCoordinate c2)
            {
                this.c1 = c1;
                this.c2 = c2;
            }

            /// <summary>
            /// Get the bounding box for the LineSegment. The return value is guaranteed to be a new array with exactly two elements,
            /// the top-left and bottom-right corners of the bounding box.
            /// </summary>
            /// <returns></returns>
            public ClassCoordinate[] GetBoundingBox()
            {
                //returns a set of two points to pass to CC.IntersectBoundingBoxes.
                ClassCoordinate[] bb = new ClassCoordinate[2];

                //Create new CCs, thus ensuring that the array will be exactly two points and we never mutate or return one of the input points.
                bb[0] = new ClassCoordinate(c1.lat, c1.lon);
                // Copies are made, so the swaps below never change the segment's own points.
                bb[1] = new ClassCoordinate(c2.lat, c2.lon);

                ClassCoordinate temp;
                double t;

                //If the horizontal axis is flipped, then align it non-flipped.
                if (bb[0].lon > bb[1].lon)
                {
                    // Swaps only the lon values between the two copies. bb[0] then holds the
                    // smaller lon.
                    temp = bb[1];
                    ClassCoordinate temp2 = bb[0];

                    t = bb[0].lon;
                    double t2 = bb[1].lon;

                    temp.lon = t;
                    temp2.lon = t2;
                }

                //If the vertical axis is flipped, then flip it non-flipped
                if (bb[0].lat < bb[1].lat)
                {
                    // Swaps only the lat values. bb[0] then holds the larger lat, so bb[0] is the
                    // top-left corner and bb[1] the bottom-right.
                    temp = bb[1];
                    ClassCoordinate temp2 = bb[0];

                    t = bb[0].lat;
                    double t2 = bb[1].lat;

                    temp.lat = t;
                    temp2.lat = t2;
                }

                return bb;
            }
        }

        /// <summary>
        /// The tolerance is absolute, in squared coordinate units, so it does not scale with
        /// segment length.
        /// </summary>
        public static double EPSILON = 1e-6;

        /// <summary>
        /// Returns true if the line segments AB and CD intersect.
        /// Intersection is defined as sharing one or more points,
        /// including endpoints of the segments.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public bool DoLinesIntersect(LineSegment a, LineSegment b)
        {
            //The segments intersect if and only if 
            //the bounding boxes overlap,
            //and each segment touches or crosses the line going through the other segment.
            ClassCoordinate[] am = a.GetBoundingBox();
            // The box test runs first, and both one-sided line tests must pass.
            ClassCoordinate[] bm = b.GetBoundingBox();

            return IntersectBoundingBoxes(am, bm) &&
                    LineSegmentTouchesOrCrossesLine(a, b) &&
                    LineSegmentTouchesOrCrossesLine(b, a);
        }

        public static double CrossProduct(ClassCoordinate a, ClassCoordinate b)
        {
            // The z part of the 2D cross product with lon as x. For a=(lon 1, lat 0) and b=(lon 0,
            // lat 1) the result is 1. A positive value puts b to the left of a, a negative value
            // to the right.
            return a.lon * b.lat - b.lon * a.lat;
        }

        /// <summary>
        /// Returns true if the bounding boxes overlap; boxes that only touch do not count.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IntersectBoundingBoxes(ClassCoordinate[] a, ClassCoordinate[] b)
        {
            // The comparisons are strict, so boxes that share only an edge or a corner do not
            // overlap. Both arrays must be in GetBoundingBox order.
            if (a[0].lon >= b[1].lon)
                return false;
            if (a[1].lon <= b[0].lon)
                return false;
            if (a[0].lat <= b[1].lat)
                return false;
            if (a[1].lat >= b[0].lat)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true if the point b lies on the line segment a, within floating-point tolerance.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsPointOnLine(LineSegment a, ClassCoordinate b)
        {
            //create a new line whose first endpoint is the origin and second point is the second - first endpoint of line segment 'a'
            LineSegment aTmp = new LineSegment(new ClassCoordinate(0,0), new ClassCoordinate(a.c2.lat - a.c1.lat, a.c2.lon - a.c1.lon));

            //create a new point which is the point 'b' minus the first endpoint of line segment 'a'
            ClassCoordinate bTmp = new ClassCoordinate(b.lat - a.c1.lat, b.lon - a.c1.lon);

            //Calculate the cross product of B's new point with A's second point which now serves as a vector
            double r = CrossProduct(aTmp.c2, bTmp);

            //return true if r is close enough to 0
            return Math.Abs(r) < EPSILON;
        }

        /// <summary>
        /// Returns true if the point b lies to the right of the line segment a, 
        /// where we imagine the segment a extends to an infinitely long line.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsPointRightOfLine(LineSegment a, ClassCoordinate b)
        {
            //create a new line whose first endpoint is the origin and second point is the second - first endpoint of line segment 'a'
            LineSegment aTmp = new LineSegment(new ClassCoordinate(0d, 0d), new ClassCoordinate(a.c2.lon - a.c1.lon, a.c2.lat - a.c1.lat));

            //create a new point which is the point 'b' minus the first endpoint of line segment 'a'
            ClassCoordinate bTmp = new ClassCoordinate(b.lon - a.c1.lon, b.lat - a.c1.lat);

            //Calculate the cross product of B's new point with A's second point which now serves as a vector
            double r = CrossProduct(aTmp.c2, bTmp);

            //return true if r is negative
            return r < 0;
        }

        /// <summary>
        /// Returns true if the line segment b touches or crosses the line defined by line segment a.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool LineSegmentTouchesOrCrossesLine(LineSegment a, LineSegment b)
        {
            //if 'a' starts where 'b' ends, return false
            if (a.c1 == b.c2)
                return false;

            //if 'a' ends where 'b' starts, return false
            if (a.c2 == b.c1)
                return false;

            //if c1 of 'b' is on the line made with 'a'
            if (IsPointOnLine(a, b.c1))
                return true;

            //if c2 of 'b' is on the line made with 'a'
            if (IsPointOnLine(a, b.c2))
                return true;

            //if one endpoint of 'b' lines to the left of a, and the other line to the right of a, they cross eachother
            if (IsPointRightOfLine(a, b.c1) ^ IsPointRightOfLine(a, b.c2))
                return true;

            //if not, they dont cross
            return false;
        }

        /// <summary>
        /// Returns true if the line segment l1c1 -> l1c2 touches or crosses the line segment l2c1 -> l2c2.
        /// In the general case, the segments cross each other at a single point. 
        /// However, if both segments lie on the same infinite line, then they might overlap at any number of points.
        /// </summary>
        /// <param name="l1c1"></param>
        /// <param name="l1c2"></param>
        /// <param name="l2c1"></param>
        /// <param name="l2c2"></param>
        /// <returns></returns>
        public static bool Intersect(ClassCoordinate l1c1, ClassCoordinate l1c2, ClassCoordinate l2c1, ClassCoordinate l2c2)
        {
            //The segments intersect if and only if 
            //the bounding boxes overlap,
            //and each segment touches or crosses the line going through the other segment.
            LineSegment l1 = new LineSegment(l1c1, l1c2);
            // A segment is built only from the given point objects. Shared endpoints are
            // recognised by reference, not by value.
            LineSegment l2 = new LineSegment(l2c1, l2c2);

            ClassCoordinate[] b1 = l1.GetBoundingBox();
            ClassCoordinate[] b2 = l2.GetBoundingBox();

            // A failed box test means the segments cannot meet, and the line tests are skipped.
            if (!IntersectBoundingBoxes(b1, b2))
                return false;
            // Fails when the two segments meet end to start at the same point object, so
            // neighbouring edges of a polygon do not count as crossing.
            if (!LineSegmentTouchesOrCrossesLine(l1, l2))
                return false;
            if (!LineSegmentTouchesOrCrossesLine(l2, l1))
                return false;
            return true;
        }
    }
}
