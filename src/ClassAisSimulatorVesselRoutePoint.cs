using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// A point of an AIS simulator target's route, as opposed to a point of the own route.
    /// </summary>
    public class ClassAisSimulatorVesselRoutePoint : ClassRoutePoint
    {
        public ClassAisSimulatorVesselRoutePoint(double lat, double lon) : base(lat, lon)
        {
        }
    }

    /// <summary>
    /// The route an AIS simulator target follows: it starts at startPoint and steers for each of
    /// points in turn; NextPoint is the one it is heading for and DTG its distance in km, kept by
    /// FormAisSimulator while the target closes on it.
    /// </summary>
    public class ClassAisSimulatorVesselRoute
    {
        public List<ClassRoutePoint> points = new List<ClassRoutePoint>();
        /// <summary>
        /// Position and speed the target had when the route was initialized; a reset returns it
        /// there.
        /// </summary>
        public ClassRoutePoint startPoint = null;
        public ClassRoutePoint NextPoint { get; private set; } = null;
        /// <summary>
        /// double.MaxValue means no distance to NextPoint measured yet.
        /// </summary>
        public double DTG = double.MaxValue;
        private int next = -1;

        /// <summary>
        /// Starts the route from the first point: without reset the target's present position and
        /// speed become the start, with reset the target is put back at the start. The course is
        /// set towards the first point.
        /// </summary>
        public void Initialize(ClassAisVesselData data, bool reset)
        {
            if (reset && startPoint != null)
            {
                data.lat = startPoint.lat;
                data.lon = startPoint.lon;
                data.sog = startPoint.speed;
            }
            else
            {
                startPoint = new ClassRoutePoint(data.lat, data.lon) { speed = data.sog };
            }

            next = -1;
            NextPoint = null;
            GetNextPoint();
            DTG = double.MaxValue;
            if (NextPoint != null)
            {
                data.cog = (float)ClassMercatorProjection.GetBearing(data.lat, data.lon, NextPoint.lat, NextPoint.lon);
            }
        }

        /// <summary>
        /// Moves on to the point after NextPoint; null once the last point is passed.
        /// </summary>
        public ClassRoutePoint GetNextPoint()
        {
            // Points may have been inserted or removed since, so the position of NextPoint is
            // looked up again.
            int index = points.IndexOf(NextPoint);
            next = (index >= 0 ? index : next) + 1;
            if (next > points.Count)
            {
                next = points.Count;
            }
            NextPoint = next < points.Count ? points[next] : null;
            return NextPoint;
        }
    }
}
