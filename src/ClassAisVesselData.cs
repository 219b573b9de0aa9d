using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// One AIS target kept by ClassAIS under its MMSI: position report, static and voyage data,
    /// tail and, for simulator targets, the route. The proximity alarms also use it to hold a
    /// chart object (featureData) with its distance, depth and clearance.
    /// </summary>
    public class ClassAisVesselData
    {
        public string mmsi = "";
        public string name = "";
        public string callsign = "";
        /// <summary>
        /// Never null: FormAisFilterType.CanDraw and GetMinimumSeparation read it as text.
        /// </summary>
        public string type = "";
        public string destination = "";
        public string status = "";

        /// <summary>
        /// 91 and 181 are the AIS "not available" values, so a target whose first message carries
        /// no position is neither drawn nor measured.
        /// </summary>
        public double lat = 91.0;
        public double lon = 181.0;

        /// <summary>
        /// Knots; 102.3 is the AIS "not available" value.
        /// </summary>
        public float sog = 0f;
        /// <summary>
        /// Degrees true; 360 is the AIS "not available" value.
        /// </summary>
        public float cog = 360f;
        /// <summary>
        /// Previous COG and the time it was taken, for the computed rate of turn.
        /// </summary>
        public float pcog = 360f;
        public DateTime cogDateTime = DateTime.UtcNow;
        /// <summary>
        /// AIS rate of turn indicator: -128 not available, ±127 turning faster than 5°/30 s.
        /// </summary>
        public int rot = -128;
        /// <summary>
        /// Recent SOG readings, newest first, for the stationary test.
        /// </summary>
        public List<float> runningAvg = new List<float>();

        /// <summary>
        /// Metres from the position reference point to bow, stern, port and starboard.
        /// </summary>
        public uint dimBow = 0;
        public uint dimStern = 0;
        public uint dimPort = 0;
        public uint dimStarboard = 0;
        /// <summary>
        /// Metres.
        /// </summary>
        public float draft = 0f;

        public bool ATN = false;
        public bool SART = false;

        public DateTime timeCreated = DateTime.UtcNow;
        public DateTime timeModified = DateTime.UtcNow;

        public ClassAIS.AlarmType alarmType = ClassAIS.AlarmType.None;
        /// <summary>
        /// Metres; GetVesselData replaces the default with the value for the target's type.
        /// </summary>
        public uint minimumSeparation = ClassAIS.DefaultMinimumSeparation;
        /// <summary>
        /// Last measured distance in metres; the maximum means "not measured yet", so the first
        /// measurement always counts as approaching.
        /// </summary>
        public float separation = float.MaxValue;
        public bool showMinimumSeparationRing = false;
        public bool temporarilyShowProximityRing = false;

        /// <summary>
        /// Chart object alarms: the object and its depth or vertical clearance in metres.
        /// </summary>
        public object featureData = null;
        public float depth = float.MaxValue;
        public float verclr = float.MaxValue;

        public bool visible = true;
        public bool vectorSelected = false;
        public bool drawTail = true;
        public bool drawRoute = false;

        public readonly ClassAisTail Tail = new ClassAisTail();

        /// <summary>
        /// AIS simulator target: moved by FormAisSimulator along its route and never counted as
        /// lost or out of range.
        /// </summary>
        public bool simulator = false;
        public ClassAisSimulatorVesselRoute route = new ClassAisSimulatorVesselRoute();
        /// <summary>
        /// Set by the simulator editor when it changed this target and the scenario is not saved.
        /// </summary>
        public bool modified = false;
    }
}
