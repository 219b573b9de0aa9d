using System;
using System.Drawing;

namespace MarinePlotter
{
    /// <summary>
    /// The past positions of one AIS target, oldest segment and oldest point first. A lost AIS
    /// signal starts a new segment, so a gap in reception is not drawn as a straight run. The
    /// static members are the tail switches set by FormAisTail and the calls ClassAIS makes.
    /// </summary>
    public class ClassAisTail : ClassSegments
    {
        private static readonly Pen pen = new Pen(ClassColors.Colors.GetColor("ARPAT"), 2F);

        /// <summary>
        /// Tails are kept and drawn only while enabled.
        /// </summary>
        public static bool Enabled { get; set; } = false;

        /// <summary>
        /// Longest tail in points; the oldest points go first.
        /// </summary>
        public static int MaximumPoints { get; set; } = 100;

        /// <summary>
        /// Number of points in all segments.
        /// </summary>
        public int Length
        {
            get
            {
                lock (segments)
                {
                    int count = 0;
                    foreach (ClassSegment segment in segments)
                    {
                        count += segment.points.Count;
                    }
                    return count;
                }
            }
        }

        public bool Exists
        {
            get { return Length > 0; }
        }

        /// <summary>
        /// Removes the point at the far end of the tail, the oldest one, and a segment it leaves
        /// empty.
        /// </summary>
        public void RemoveLast()
        {
            lock (segments)
            {
                if (segments.Count == 0)
                {
                    return;
                }
                ClassSegment oldest = segments[0];
                if (oldest.points.Count > 0)
                {
                    oldest.points.RemoveAt(0);
                }
                if (oldest.points.Count == 0)
                {
                    segments.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// Adds the target's new position to its newest segment and trims the tail to
        /// MaximumPoints.
        /// </summary>
        public static void Update(ClassAisVesselData data)
        {
            if (!Enabled || !data.drawTail)
            {
                return;
            }

            ClassAisTail tail = data.Tail;
            lock (tail.segments)
            {
                if (tail.segments.Count == 0)
                {
                    tail.segments.Add(new ClassSegment());
                }
                tail.segments[tail.segments.Count - 1].points.Add(new ClassCoordinate(DateTime.UtcNow.ToString("u"), data.lat, data.lon));
            }

            while (tail.Length > MaximumPoints)
            {
                tail.RemoveLast();
            }
        }

        /// <summary>
        /// Closes the newest segment, so the next position starts a new one.
        /// </summary>
        public static void LostAisSignal(ClassAisVesselData data)
        {
            ClassAisTail tail = data.Tail;
            lock (tail.segments)
            {
                if (tail.segments.Count > 0 && tail.segments[tail.segments.Count - 1].points.Count > 0)
                {
                    tail.segments.Add(new ClassSegment());
                }
            }
        }

        /// <summary>
        /// Draws each segment as a line through its points. Steps that land on the same pixel are
        /// skipped.
        /// </summary>
        public static void Draw(Graphics g, ClassAisVesselData data)
        {
            ClassAisTail tail = data.Tail;
            lock (tail.segments)
            {
                pen.Color = ClassColors.Colors.GetColor("ARPAT");
                foreach (ClassSegment segment in tail.segments)
                {
                    if (segment.points.Count < 2)
                    {
                        continue;
                    }
                    PointF pt1 = ClassForms.formMarinePlotter.GetGraphicPoint(segment.points[0]);
                    for (int i = 1; i < segment.points.Count; i++)
                    {
                        PointF pt2 = ClassForms.formMarinePlotter.GetGraphicPoint(segment.points[i]);
                        if (pt1.Equals(pt2))
                        {
                            continue;
                        }
                        g.DrawLine(pen, pt1, pt2);
                        pt1 = pt2;
                    }
                }
            }
        }
    }
}
