namespace MarinePlotter
{
    /// <summary>
    /// One closest point of approach found by ClassCPA.Check: the target, the distance and time to
    /// the CPA, and the positions used to draw it.
    /// </summary>
    public class ClassCpaAlarm
    {
        public readonly ClassAisVesselData target;
        /// <summary>
        /// Metres between the two vessels at the CPA.
        /// </summary>
        public readonly double distance;
        /// <summary>
        /// Minutes until the CPA.
        /// </summary>
        public readonly float minutes;
        /// <summary>
        /// Own position now (0), own position at the CPA (1) and the target's position at the
        /// CPA (2), in degrees.
        /// </summary>
        public readonly double lat0, lon0, lat1, lon1, lat2, lon2;

        public ClassCpaAlarm(ClassAisVesselData target, double cpa, double tcpa, double lat0, double lon0, double lat1, double lon1, double lat2, double lon2)
        {
            this.target = target;
            this.distance = cpa;
            this.minutes = (float)tcpa;
            this.lat0 = lat0;
            this.lon0 = lon0;
            this.lat1 = lat1;
            this.lon1 = lon1;
            this.lat2 = lat2;
            this.lon2 = lon2;
        }
    }
}
