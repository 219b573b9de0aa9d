/*
 * Keeps one shared table of AIS targets keyed by MMSI text, guarded by a lock object, and turns
 * incoming report fields into entries that the plotter, filter form, tail and CPA modules consume.
 * Every add/update method first calls GetVesselData, which returns the existing entry or creates
 * one, classifying ATN/SART by MMSI prefix and evicting one entry once the table holds more than
 * 5000. Position updates then pass IsOutOfRange, which may drop or re-add the entry, and the
 * stationary-speed averaging; only a real move feeds ClassAisTail.Update and ClassCPA.AddTarget.
 * GetAisSymbol writes the static symbol and scale fields that the very next draw call reads, so it
 * must run immediately before each vessel is painted. RemoveOldTargets ages out entries untouched
 * for 30 minutes, and IsLostFix flags those silent for more than 6.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static MarinePlotter.ClassColors;
using static System.Threading.Thread;

namespace MarinePlotter
{
    /// <summary>
    /// Static holder for the target table and its helpers; the target table and the symbol fields
    /// below are process-wide, so every form sees the same targets.
    /// </summary>
    public static class ClassAIS
    {
        /// <summary>
        /// Re-entry guard for DrawVessels: set while a pass is drawing and reset after it, so an
        /// overlapping paint returns at once instead of drawing twice.
        /// </summary>
        private static bool busyDrawingVessels = false;

        /// <summary>
        /// Monitor object taken before reading or changing vesselDictionary; C# lock is re-entrant,
        /// which lets GetVesselData call itself while already holding it.
        /// </summary>
        private static readonly object vesselDictionaryObject = new object();
        /// <summary>
        /// Keyed by the MMSI string; being sorted, enumeration, ElementAt, Find and GetVesselInfo
        /// hit-tests all follow key order.
        /// </summary>
        private static readonly SortedDictionary<string, ClassAisVesselData> vesselDictionary = new SortedDictionary<string, ClassAisVesselData>();
        /// <summary>
        /// 8-pixel pen for the 60-pixel ring DrawVessel puts around a single highlighted vessel.
        /// </summary>
        private static readonly System.Drawing.Pen highlight = new System.Drawing.Pen(ClassColors.Colors.GetColor("CHWHT"), 8.0F);
        /// <summary>
        /// 3-pixel pen for the minimum-separation ring drawn by DrawSeparationRing.
        /// </summary>
        private static readonly System.Drawing.Pen penRR = new System.Drawing.Pen(ClassColors.Colors.GetColor("UINFO"), 3);

        //AIS vessel
        private static float aisVesselScaleX = 1F;
        /// <summary>
        /// Scale factors written by GetAisSymbol and read by the DrawOriented call that follows it;
        /// reset to 1 at the start of every GetAisSymbol call, so unscaled symbols draw at natural
        /// size.
        /// </summary>
        private static float aisVesselScaleY = 1F;
        /// <summary>
        /// Last symbol chosen by GetAisSymbol (or the lost-signal symbol set in DrawVessels);
        /// shared across vessels, so its value carries from one vessel to the next.
        /// </summary>
        private static ClassSymbol symbol = null;
        /// <summary>
        /// Anchor point inside the scaled outline symbol, set from bow and port dimensions and
        /// copied into symbol.PP.
        /// </summary>
        private static System.Drawing.PointF aisVesselGPS = System.Drawing.Point.Empty;
        /// <summary>
        /// When set, SetStatus prefixes status text with the simulation marker.
        /// </summary>
        public static bool bSimulating = false;
        /// <summary>
        /// When set, DrawVessels paints a light blue disc beneath each oriented (non ATN/SART)
        /// vessel symbol.
        /// </summary>
        public static bool bHighlight = false;
        public static bool bUpdateLog = false;
        /// <summary>
        /// When set, DrawVessels paints a red cross and circle over every drawn target.
        /// </summary>
        public static bool bLostSignal = false;
        /// <summary>
        /// Gates the detection announcement in AisObjectDetected; changed through SetEnabled.
        /// </summary>
        public static bool BEnabled = false;
        /// <summary>
        /// Last status text, including any simulation prefix.
        /// </summary>
        public static string currentStatus = "";
        /// <summary>
        /// Averaged speed threshold for IsStationary; with the default 0 the test Math.Abs(avg)
        /// &lt; 0 is never true, so no vessel counts as stationary until a positive value is set.
        /// </summary>
        private static float stationarySOG = 0f;
        /// <summary>
        /// Sentinel meaning "no separation chosen yet"; GetVesselData replaces it with the per-type
        /// value from formAisFilterType when a new entry still carries it.
        /// </summary>
        public const uint DefaultMinimumSeparation = 666u; //Not zero or NaN

        /// <summary>
        /// Plain accessor for the stationary threshold used by IsStationary.
        /// </summary>
        public static float StationarySOG
        {
            get { return stationarySOG; }
            set { stationarySOG = value; }
        }

        /// <summary>
        /// One-shot flag: true means the next detection is logged and optionally spoken;
        /// AisObjectDetected clears it and re-arms it when the table empties, and SetEnabled sets
        /// it to the enabled state.
        /// </summary>
        private static bool announceAisObjectDetected = true;
        /// <summary>
        /// Alarm category stored per vessel; GetAisSymbol checks AIS and CPA to choose danger
        /// symbols.
        /// </summary>
        public enum AlarmType
        {
            None  //No alarm
            , AIS //AIS alarm moving vessle
            , ENC
            , CPA //Alarm closest point of approach
            , Depth //Would sailing take me into shallow water, drawing > depth?
            , VerticalClearance //Could vessel hit object above me
            , Skip
        };

        /// <summary>
        /// Switches AIS handling on or off and propagates the state; formAIS and formAlarmCPA are
        /// null-checked, but formMarinePlotter is called directly, so it must exist before this
        /// runs.
        /// </summary>
        public static void SetEnabled(bool enabled)
        {
            // Enabling re-arms the first-detection announcement so the next target is reported
            // again.
            announceAisObjectDetected = enabled;

            BEnabled = enabled;
            if (ClassForms.formAIS != null)
                ClassForms.formAIS.EnableAIS(enabled);

            if (ClassForms.formAlarmCPA != null)
                ClassForms.formAlarmCPA.EnableTimer();


            ClassForms.formMarinePlotter.SetAisEnabled();
        }

        /// <summary>
        /// Stores and forwards status text; the simulation prefix is added here so every caller
        /// gets it without repeating it.
        /// </summary>
        public static void SetStatus(string status)
        {
            if (bSimulating)
            {
                status = String.Concat("Simulation . . . ", status);
            }

            currentStatus = status;

            if (ClassForms.formAIS != null)
                ClassForms.formAIS.SetStatus(status);
        }

        /// <summary>
        /// Updates only the name; an identical name returns early so timeModified does not advance
        /// and the filter form is not notified again.
        /// </summary>
        public static void AddVesselData(string mmsi, string name)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            // GetVesselData creates the entry when missing, so even a first name-only message
            // creates a target; null comes back only for a blank key or a failed construction.
            ClassAisVesselData data = GetVesselData(mmsi);
            if (data != null)
            {
                if (name == data.name)
                {
                    return; //no updated data
                }
                // timeModified drives IsLostFix (over 6 minutes) and RemoveOldTargets (over 30
                // minutes), so only real changes refresh it here.
                data.timeModified = DateTime.UtcNow;
                data.name = name;
                ClassForms.formAisFilter.AddVessel(data);
            }
        }

        /// <summary>
        /// Updates callsign and type; both must equal the stored values for the call to be skipped.
        /// </summary>
        public static void AddVesselData(string mmsi, string callsign, string type)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);

            if (data != null)
            {
                if ((callsign == data.callsign) && (type == data.type))
                {
                    return; //no updated data
                }
                data.timeModified = DateTime.UtcNow;
                data.callsign = callsign;
                data.type = type;
                ClassForms.formAisFilter.AddVessel(data);
            }
        }

        /// <summary>
        /// Updates callsign, name and type together; a change in any one of the three refreshes the
        /// entry and notifies the filter form.
        /// </summary>
        public static void AddVesselData(string mmsi, string callsign, string name, string type)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);
            
            if (data != null)
            {
                if ((callsign == data.callsign) && (name == data.name) && (type == data.type))
                {
                    return; //no updated data
                }

                data.timeModified = DateTime.UtcNow;
                data.callsign = callsign;
                data.name = name;
                data.type = type;
                ClassForms.formAisFilter.AddVessel(data);
            }
        }

        /// <summary>
        /// Handles a full position report with speed, course, turn rate and status.
        /// </summary>
        public static void AddVesselData(string mmsi, double lat, double lon, float sog, float cog, int rot, string status)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            // Rejects lat above 90 or lon above 180, which covers the 91/181 values that
            // GetVesselInfo labels "Position: Not available"; negative values below range are not
            // filtered here.
            if (lat > 90 || lon > 180)
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);

            if (data != null)
            {
                // Computed before the fields are overwritten so tail and CPA are only fed when the
                // target really moved.
                bool positionChanged = (lat != data.lat) || (lon != data.lon);
                // Truncates toward zero to one decimal: 12.37 becomes 123.7, then 123, then 12.3.
                sog = (int)(10.0F * sog) / 10.0F;
                cog = (int)(10.0F * cog) / 10.0F;
                data.timeModified = DateTime.UtcNow;
                data.status = status;
                data.lat = lat;
                data.lon = lon;
                // Speed is stored before IsStationary because that method averages data.sog;
                // course is held back because the stationary branch may replace it.
                data.sog = sog;

                // IsOutOfRange may already have removed the entry from the table; the object keeps
                // the new fields but the filter, tail and CPA are not told.
                if (IsOutOfRange(data))
                {
                    return;
                }

                // IsStationary pushes this speed into the running average and may zero data.sog
                // and trim the tail.
                if (IsStationary(data))
                {
                    // A stored static course of 360 is taken to mean none, so the received course
                    // is used instead.
                    float sCOG = ClassForms.formAisFilter.GetStaticCOG(data.mmsi);
                    if (sCOG == 360F)
                    {
                        data.cog = cog;
                    }
                    else
                    {
                        data.cog = sCOG; //Stationary vessel has no COG
                    }
                    // Zero turn rate makes GetAisSymbol pick the straight, non-turning symbol.
                    data.rot = 0;
                }
                else
                {
                    data.cog = cog;
                    data.rot = rot;
                    // With computed ROT enabled on the filter form, this replaces the received rot
                    // just assigned.
                    ComputedROT(data);
                }
                ClassForms.formAisFilter.AddVessel(data);
                if (positionChanged)
                {
                    ClassAisTail.Update(data);
                    ClassCPA.AddTarget(data);
                }

                // Checks whether the first-detection announcement should fire now that a target
                // has updated.
                AisObjectDetected();
            }
        }


        /// <summary>
        /// Position report without turn rate or status; same validation, truncation and
        /// notification path as the fuller overload.
        /// </summary>
        public static void AddVesselData(string mmsi, double lat, double lon, float sog, float cog)
        {
            if (string.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            if (lat > 90 || lon > 180)
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);

            if (data != null)
            {
                bool positionChanged = (lat != data.lat) || (lon != data.lon);
                sog = (int)(10.0F * sog) / 10.0F; //Truncate
                cog = (int)(10.0F * cog) / 10.0F; //Truncate
                data.timeModified = DateTime.UtcNow;
                data.lat = lat;
                data.lon = lon;
                data.sog = sog;

                if (IsOutOfRange(data))
                {
                    return;
                }

                if (IsStationary(data))
                {
                    // A failing static-course lookup falls back to the received course.
                    try
                    {
                        data.cog = ClassForms.formAisFilter.GetStaticCOG(data.mmsi); //IsStationary could have changed sog
                    }
                    catch (Exception)
                    {
                        data.cog = cog;
                    }
                    // No stored static course (360) but a real one received: use it and store it
                    // back on the filter form with UpdateCOG.
                    if (data.cog == 360F && cog != 360F)
                    {
                        data.cog = cog;
                        ClassForms.formAisFilter.UpdateCOG(data.mmsi, cog, 0);
                    }
                }
                else
                {
                    data.cog = cog;
                }
                // Unlike the fuller overload, the computed ROT is updated whether or not the
                // vessel is stationary.
                ComputedROT(data);

                ClassForms.formAisFilter.AddVessel(data);
                if (positionChanged)
                {
                    ClassAisTail.Update(data);
                    ClassCPA.AddTarget(data);
                }
                AisObjectDetected();
            }
        }


        /// <summary>
        /// Position-only update; speed, course and the stationary averaging are left untouched.
        /// </summary>
        public static void AddVesselData(string mmsi, double lat, double lon)
        {
            if (string.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            if (lat > 90 || lon > 180)
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);

            if (data != null)
            {
                bool positionChanged = (lat != data.lat) || (lon != data.lon);

                data.timeModified = DateTime.UtcNow;
                data.lat = lat;
                data.lon = lon;

                if (IsOutOfRange(data))
                {
                    return;
                }

                ClassForms.formAisFilter.AddVessel(data);
                if (positionChanged)
                {
                    ClassAisTail.Update(data);
                    ClassCPA.AddTarget(data);
                }
                AisObjectDetected();
            }
        }

        /// <summary>
        /// Stores destination, hull dimensions and draft; the float dimensions are truncated by the
        /// uint cast (12.9 becomes 12), and there is no unchanged check, so every call refreshes
        /// timeModified.
        /// </summary>
        public static void AddVesselDestination(string mmsi, string destination, float bow, float stern, float port, float starboard, float draft)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);
            if (data != null)
            {
                data.timeModified = DateTime.UtcNow;
                data.destination = destination;
                data.dimBow = (uint)bow;
                data.dimStern = (uint)stern;
                data.dimStarboard = (uint)starboard;
                data.dimPort = (uint)port;
                data.draft = draft;
                ClassForms.formAisFilter.AddVessel(data);
            }
        }

        /// <summary>
        /// Stores an aid-to-navigation report; ATN is set here regardless of the MMSI prefix, which
        /// GetAisSymbol then uses to pick the ATN symbol.
        /// </summary>
        public static void AddAidToNavigation(string mmsi, double lat, double lon, string name, string type)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            if (lat > 90 || lon > 180)
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);
            if (data != null)
            {
                bool positionChanged = (lat != data.lat) || (lon != data.lon);

                data.timeModified = DateTime.UtcNow;
                data.name = name;
                // The type text is kept as received and shown by GetVesselInfo.
                data.type = type; //"Virtual" or "RACON" ...
                data.ATN = true;
                data.lat = lat;
                data.lon = lon;

                if (IsOutOfRange(data))
                {
                    return;
                }

                ClassForms.formAisFilter.AddVessel(data);
                if (positionChanged)
                {
                    ClassAisTail.Update(data);
                    ClassCPA.AddTarget(data);
                }
                AisObjectDetected();
                // For 00 and 99 prefixes IsStationary returns at once; for other prefixes it still
                // feeds the speed average and may zero sog and trim the tail; its result is not
                // used here.
                IsStationary(data);
            }
        }

        public static void ClearValuesCROT()
        {
        }

        /// <summary>
        /// Sets the alarm separation and course for a target; an unchanged pair returns early, and
        /// the filter form is not notified.
        /// </summary>
        public static void AddVesselDataAlarmCOG(string mmsi, uint alarm, float cog)
        {
            if (String.IsNullOrWhiteSpace(mmsi))
            {
                return;
            }

            ClassAisVesselData data = GetVesselData(mmsi);
            if (data != null)
            {
                if (alarm == data.minimumSeparation && cog == data.cog)
                {
                    return; //no updated data
                }
                data.timeModified = DateTime.UtcNow;
                data.minimumSeparation = alarm;
                data.cog = cog; //allow for speed (SOG) and over ground heading (COG) 
            }
        }

        /// <summary>
        /// Lookup-or-create under the table lock; callers rely on a non-null result for any
        /// non-blank key unless construction fails.
        /// </summary>
        public static ClassAisVesselData GetVesselData(string mmsi)
        {
            if (string.IsNullOrWhiteSpace(mmsi))
            {
                return null;
            }

            lock (vesselDictionaryObject)
            {
                // Existing entries are returned as is, so every update method edits the shared
                // object in place.
                if (vesselDictionary.ContainsKey(mmsi))
                {
                    return vesselDictionary[mmsi];
                }

                ClassAisVesselData data;

                // Construction failure is logged and reported as null, which each caller checks
                // before touching the entry.
                try
                {
                    data = new ClassAisVesselData();
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0845", "ClassAIS", String.Format(".AddVesselData MMSI {0} ... {1}", mmsi, ex.Message));
                    return null;
                }
                // The prefix tests below always read the first two characters, and the third only
                // after a two-character match, so keys need at least two characters.
                data.mmsi = mmsi;

                //RACON 99xxxx
                //Search and Rescue (AIS SART) 970xxx
                //Search and Rescue (AIS SART) 972xxx
                //Search and Rescue (AIS SART) 974xxx
                //Search and Rescue (AIS SART) 11xxxxx
                if ((mmsi[0] == '0' && mmsi[1] == '0') || (mmsi[0] == '9' && mmsi[1] == '9'))
                {
                    // Keys starting 00 or 99 are flagged ATN, which skips the stationary averaging
                    // and selects the ATN symbol.
                    data.ATN = true;
                }
                else if ((mmsi[0] == '1' && mmsi[1] == '1' && mmsi[2] == '1') || (mmsi[0] == '9' && mmsi[1] == '7' && mmsi[2] == '0') || (mmsi[0] == '9' && mmsi[1] == '7' && mmsi[2] == '2') || (mmsi[0] == '9' && mmsi[1] == '7' && mmsi[2] == '4'))
                {
                    // Keys starting 111, 970, 972 or 974 are flagged SART; being an else-if, a 99
                    // key never gets SART.
                    data.SART = true;
                }

                // Only a value still equal to the sentinel is replaced, so any separation already
                // set is kept.
                if (data.minimumSeparation == DefaultMinimumSeparation) //Use default
                {
                    data.minimumSeparation = ClassForms.formAisFilterType.GetMinimumSeparation(data);
                }

                // One entry is evicted per new addition once more than 5000 exist, so the table
                // settles at 5001: 5001 minus one, plus the new one.
                if (vesselDictionary.Count > 5000)
                {
                    ClassAisVesselData oldest = null;
                    DateTime oldestDateTime = DateTime.UtcNow;
                    // Starting below any real distance lets the first entry with a finite distance
                    // become the furthest candidate.
                    double maxDistance = float.MinValue;
                    ClassAisVesselData furthestVessel = null;

                    //Remove furthest vessel if GPS enabled (and valid fix), or Simulation
                    double latFix = ClassForms.formMarinePlotter.MP.GetCenterLat();
                    double lonFix = ClassForms.formMarinePlotter.MP.GetCenterLon();

                    // Distances are measured from the GPS fix when it is enabled and not lost, or
                    // when GPS is simulated; otherwise from the chart centre read above.
                    if (((ClassGPS.BLostFix == false) && (ClassGPS.BEnabled == true)) || ClassGPS.bSimulating == true)
                    {
                        latFix = ClassGPS.latFix;
                        lonFix = ClassGPS.lonFix;
                    }
                    
                    foreach (string mmss in vesselDictionary.Keys)
                    {
                        // The key already exists, so this re-entrant call only looks the entry up
                        // and never creates one.
                        ClassAisVesselData item = GetVesselData(mmss);
                        if (item != null)
                        {
                            double d = ClassMercatorProjection.GetDistance(latFix, lonFix, item.lat, item.lon);
                            // A NaN distance makes this comparison false, so such entries never
                            // become the furthest.
                            if (maxDistance < d)
                            {
                                furthestVessel = item;
                                maxDistance = d;
                            }
                        }

                        // Oldest by creation time is tracked as the fallback when no furthest
                        // entry was found.
                        if (vesselDictionary[mmss].timeCreated < oldestDateTime)
                        {
                            oldest = vesselDictionary[mmss];
                            oldestDateTime = oldest.timeCreated;
                        }
                    }

                    if (furthestVessel != null)
                    {
                        // The evicted target is removed from the filter form as well as from the
                        // table.
                        ClassForms.formAisFilter.RemoveVessel(furthestVessel.mmsi);
                        vesselDictionary.Remove(furthestVessel.mmsi);
                    }
                    else if (oldest != null)
                    {
                        ClassForms.formAisFilter.RemoveVessel(oldest.mmsi);
                        vesselDictionary.Remove(oldest.mmsi);
                    }
                }

                // Adding before AisObjectDetected makes Count at least 1, so the first target can
                // trigger the announcement.
                ClassForms.formAisFilter.AddVessel(data);
                vesselDictionary.Add(mmsi, data);
                AisObjectDetected();
                return data;
            }
        }

        /// <summary>
        /// Tests presence without creating an entry, unlike GetVesselData.
        /// </summary>
        public static bool Exists(string mmsi)
        {
            lock (vesselDictionaryObject)
            {
                return vesselDictionary.ContainsKey(mmsi);
            }
        }

        /// <summary>
        /// Linear scan that removes the matching key and breaks at once, so the enumerator is not
        /// advanced after the change; the filter form is not told.
        /// </summary>
        public static void Remove(string mmsi)
        {
            lock (vesselDictionaryObject)
            {
                foreach (string mmsiKey in vesselDictionary.Keys)
                {
                    if (mmsiKey == mmsi)
                    {
                        vesselDictionary.Remove(mmsiKey);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the keys under the lock so the caller can iterate the snapshot while the table
        /// keeps changing.
        /// </summary>
        public static List<string> ListMMSI()
        {
            List<string> list = new List<string>(); ;
            lock (vesselDictionaryObject)
            {
                foreach (string mmsiKey in vesselDictionary.Keys)
                {
                    list.Add(mmsiKey);
                }
            }
            return list;
        }


        /// <summary>
        /// Returns the entry nearest to the given point, skipping lat above 90 and lon above 180;
        /// because the test is !(dClosest &lt; d), a tie goes to the later entry in key order, e.g.
        /// distances 2 and 2 return the second.
        /// </summary>
        public static ClassAisVesselData GetClosest(double lat, double lon)
        {
            ClassAisVesselData data = null;
            double dClosest = double.MaxValue;

            lock (vesselDictionaryObject)
            {
                foreach (string mmssi in vesselDictionary.Keys)
                {
                    ClassAisVesselData item = vesselDictionary[mmssi];
                    if (!(item.lat > 90 || item.lon > 180))
                    {
                        double d = ClassMercatorProjection.GetDistance(lat, lon, item.lat, item.lon);
                        if (!(dClosest < d))
                        {
                            dClosest = d;
                            data = item;
                        }
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Returns the first entry in key order whose position lies inside the box, bounds
        /// inclusive, or null when none does.
        /// </summary>
        public static ClassAisVesselData Find(double north, double west, double south, double east)
        {
            lock (vesselDictionaryObject)
            {
                foreach (string mmsiKey in vesselDictionary.Keys)
                {
                    ClassAisVesselData data = vesselDictionary[mmsiKey];
                    if (north >= data.lat && data.lat >= south)
                    {
                        if (west <= data.lon && data.lon <= east)
                        {
                            return data;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get bounds of AIS vessels
        /// </summary>
        /// <param name="north">North bound</param>
        /// <param name="west">West bound</param>
        /// <param name="south">South bound</param>
        /// <param name="east">East bound</param>
        /// <returns>true: one or more; false: no vessels</returns>
        public static bool GetBounds(ref double north, ref double west, ref double south, ref double east)
        {
            // The ref bounds only ever widen, so the caller's starting values form the initial box
            // that the targets extend.
            bool returnValue = false;

            lock (vesselDictionaryObject)
            {
                double lon;
                double lat;

                foreach (string mmssi in vesselDictionary.Keys)
                {
                    ClassAisVesselData item = vesselDictionary[mmssi];

                    lon = item.lon;
                    lat = item.lat;
                    // NaN, lat outside ±90, lon below -180 or above 179.999999 are skipped by the
                    // empty branch and leave the bounds alone.
                    if (double.IsNaN(lon) || double.IsNaN(lat) || lon > 179.999999 || lat > 90 || lon < -180 || lat < -90)
                    {
                    }
                    else
                    {
                        if (north < lat)
                        {
                            north = lat;
                        }

                        if (west > lon)
                        {
                            west = lon;
                        }

                        if (south > lat)
                        {
                            south = lat;
                        }

                        if (east < lon)
                        {
                            east = lon;
                        }
                        returnValue = true;
                    }

                }

                // Even with targets found, the result is whatever ClassRectangleLatLon.Valid
                // reports for the final box.
                if (returnValue)
                {
                    ClassRectangleLatLon rectangle = new ClassRectangleLatLon(north, west, south, east, "");
                    return rectangle.Valid();
                }
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the CPA target set from the whole table; skipped while ClassCPA reports busy.
        /// </summary>
        public static void ScanForCPA()
        {
            if (ClassCPA.IsBusy()) return;
            // Alarms are cleared before targets are re-added so only current targets can raise
            // them.
            ClassCPA.ClearAlarms();

            lock (vesselDictionaryObject)
            {
                try
                {
                    foreach (string mmssi in vesselDictionary.Keys)
                    {
                        ClassCPA.AddTarget(vesselDictionary[mmssi]);
                    }
                }
                catch (Exception)
                {
                    // An enumeration failure returns without running Check.
                    return;
                }
            }

            // Check runs after the lock is released.
            ClassCPA.Check();
        }

        /// <summary>
        /// Drops every entry whose last update is over 30 minutes old; the filter form is not
        /// notified.
        /// </summary>
        public static void RemoveOldTargets()
        {
            lock (vesselDictionaryObject)
            {
                if (vesselDictionary.Count == 0)
                {
                    return;
                }
                bool bFound = true;
                // One entry is removed per pass and the foreach restarts, since removing from a
                // dictionary while enumerating it invalidates the enumerator; the loop ends on a
                // pass that finds nothing.
                while (bFound)
                {
                    bFound = false;
                    try
                    {
                        foreach (string mmssi in vesselDictionary.Keys)
                        {
                            ClassAisVesselData data = vesselDictionary[mmssi];
                            if ((DateTime.UtcNow - data.timeModified).TotalMinutes > 30)
                            {
                                vesselDictionary.Remove(mmssi);
                                bFound = true;
                                break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception is logged and leaves bFound false, ending the loop.
                        ClassErrors.Write("Error0846", "ClassAIS", String.Format(".RemoveOldTargets ... {0}", ex.Message));
                    }
                }
            }
        }

        /// <summary>
        /// Paints one target with its symbol, a 3-pixel position marker, the 60-pixel highlight
        /// ring and its separation ring; returns without drawing if the filter hides it or its
        /// pixel position is off the panel.
        /// </summary>
        public static void DrawVessel(ClassAisVesselData data, System.Drawing.Graphics g)
        {
            if (!ClassForms.formAisFilter.CanDraw(data.mmsi))
            {
                return;
            }

            // Must come before using symbol and the scale fields, which it sets for this vessel.
            GetAisSymbol(data);

            int panelWidth = ClassForms.formMarinePlotter.plot.ClientRectangle.Width;
            int panelHeight = ClassForms.formMarinePlotter.plot.ClientRectangle.Height;

            float x = ClassForms.formMarinePlotter.GetXfromLon(data.lon);
            if (x < 0 || x > panelWidth)
            {
                return;
            }

            float y = ClassForms.formMarinePlotter.GetYfromLat(data.lat);
            if (y < 0 || y > panelHeight)
            {
                return;
            }

            if (symbol == null)
            {
                // No symbol found: a 9-pixel cyan disc centred on the position.
                g.FillEllipse(System.Drawing.Brushes.Cyan, x - 5, y - 5, 9, 9);
            }
            else if (data.ATN || data.SART)
            {
                // ATN and SART symbols are drawn unscaled and unrotated.
                symbol.Draw(g, 1.0F, 1.0F, x, y);
            }
            else
            {
                //symbol width is width of vessel in meters; compute scale joined meters to graphic width
                symbol.DrawOriented(g, x, y, aisVesselScaleX, aisVesselScaleY, data.cog);
            }

            // The orange 3-pixel square marks the exact reported position over the symbol.
            g.FillRectangle(System.Drawing.Brushes.Orange, x - 1, y - 1, 3, 3);
            g.DrawEllipse(highlight, x - 30, y - 30, 60, 60);

            DrawSeparationRing(g, data, x, y);
        }

    /// <summary>
    /// Paints every visible target within W by H pixels in key order: tail, symbol, position
    /// marker, lost-fix symbol, vector, separation ring, then the lost-signal hatch.
    /// </summary>
    public static void DrawVessels(System.Drawing.Graphics g, int W, int H)
    {
        //Make sure we're ready to do this
        if (busyDrawingVessels) return;

        {
            // Set before the try and cleared after both catches, so an exception cannot leave the
            // guard stuck.
            busyDrawingVessels = true;
            try
            {
                
                //Add it to the drawing
                for (int i = 0; i < vesselDictionary.Count; i++)
                {
                    // ElementAt walks the sorted keys from the start each time, so a full pass
                    // costs on the order of n squared steps.
                    string mmssi = vesselDictionary.Keys.ElementAt(i);
                    ClassAisVesselData data = vesselDictionary[mmssi];

                    // The 91 and 181 values are skipped as positions without a fix.
                    if (data.lat == 91 || data.lon == 181)
                    {
                        continue;
                    }

                    if (data.visible == false)
                    {
                        continue;
                    }

                    if (!ClassForms.formAisFilter.CanDraw(data.mmsi))
                    {
                        continue;
                    }

                    if (!ClassForms.formAisFilterType.CanDraw(data.type))
                    {
                        continue;
                    }
                    if (data.sog > 102.2) data.sog = 0; //original signal loss error
                    // Despite the names, these hold the pixel X and Y for the target.
                    float dataLon = ClassForms.formMarinePlotter.GetXfromLon(data.lon);
                    float dataLat = ClassForms.formMarinePlotter.GetYfromLat(data.lat);
                    if (dataLon < 0 || dataLon > W)
                    {
                        continue;
                    }
                    if (dataLat < 0 || dataLat > H)
                    {
                        continue;
                    }

                    //Draw tail first so it does'n lie in front of vessel
                    if (ClassAisTail.Enabled && data.drawTail)
                    {
                        ClassAisTail.Draw(g, data);
                    }

                    // Sets symbol and scale for this vessel before any of them are read below.
                    GetAisSymbol(data);

                    if (symbol == null)
                    {
                        g.FillEllipse(System.Drawing.Brushes.Cyan, dataLon - 5, dataLat - 5, 9, 9);
                    }
                    else if (data.ATN || data.SART)
                    {
                        symbol.Draw(g, 1.0F, 1.0F, dataLon, dataLat);
                    }
                    else
                    {
                        if (bHighlight)
                        {
                            // 26-pixel disc centred on the target, under the symbol.
                            g.FillEllipse(System.Drawing.Brushes.LightBlue, dataLon - 13, dataLat - 13, 26, 26);
                        }

                        //symbol width is width of vessel in meters; compute scale joined meters to graphic width
                        symbol.DrawOriented(g, dataLon, dataLat, aisVesselScaleX, aisVesselScaleY, data.cog);
                    }

                    g.FillRectangle(System.Drawing.Brushes.Orange, dataLon - 1, dataLat - 1, 3, 3);

                    //Paint a signal loss symbol
                    if (IsLostFix(data))
                    {
                        // The lost-signal symbol is written into the shared symbol field, so the
                        // next vessel's GetAisSymbol starts from a non-null symbol; each repaint
                        // while the fix is lost also drops one tail entry.
                        if ((symbol = ClassSymbols.GetSymbol("AISLST02", "SYM")) != null)
                        {
                            symbol.Draw(g, 1.0F, 1.0F, dataLon, dataLat);
                            data.Tail.RemoveLast();
                        }
                    }

                    try
                    {
                        // Vectors are drawn for all targets or only for those marked selected; any
                        // exception here is ignored so the rest of the target still draws.
                        if (ClassForms.formAisFilter.vectorAll.Checked || (ClassForms.formAisFilter.vectorSelected.Checked && data.vectorSelected))
                        {
                            ClassForms.formMarinePlotter.DrawAisVector(g, data);
                        }
                    }
                    catch (Exception)
                    {

                    }
                    DrawSeparationRing(g, data, dataLon, dataLat);

                    // Hatch of a cross and an 18-pixel circle, drawn with a pen disposed after
                    // use.
                    if (bLostSignal)
                    {
                        //Paint a circular red hatch ... lost AIS signal during simulation
                        using (System.Drawing.Pen penLS = new System.Drawing.Pen(System.Drawing.Color.Red, 3.0F))
                        {
                            g.DrawLine(penLS, dataLon - 9, dataLat - 9, dataLon + 9, dataLat + 9);
                            g.DrawLine(penLS, dataLon - 9, dataLat + 9, dataLon + 9, dataLat - 9);
                            g.DrawEllipse(penLS, dataLon - 9, dataLat - 9, 18, 18);
                        }
                    }
                }

            }
            catch (InvalidOperationException) { } //Dictionary Changed
            catch (Exception)
            {
            }
            // Releases the guard for the next paint.
            busyDrawingVessels = false;
        }
    }

    /// <summary>
    /// Draws a simulated vessel's route as light grey segments from its start point through each
    /// route point; the editor's selected point gets a 3-pixel red ring, other points a thin red
    /// ring when mark is set.
    /// </summary>
    public static void DrawAisSimulatorVesselRoute(System.Drawing.Graphics g, ClassAisVesselData data, bool mark)
        {
            if ((data.visible == false) || (data.route == null) || (data.route.points.Count == 0) || (data.route.startPoint == null))
            {
                return;
            }

            using (System.Drawing.Pen penYellow = new System.Drawing.Pen(System.Drawing.Brushes.Red, 3.0F))
            {
                using (System.Drawing.Pen penRoute = new System.Drawing.Pen(System.Drawing.Brushes.LightGray))
                {
                    ClassRoutePoint rt = data.route.startPoint;
                    float lastLon = ClassForms.formMarinePlotter.GetXfromLon(rt.lon);
                    float lastLat = ClassForms.formMarinePlotter.GetYfromLat(rt.lat);
                    // Only the selected point is needed; the two out values are discarded.
                    ClassRoutePoint selected = ClassForms.formAisSimulator.GetEditor().GetSelectedRoutePoint(out _, out _);

                    foreach (ClassRoutePoint point in data.route.points)
                    {
                        float currentLon = ClassForms.formMarinePlotter.GetXfromLon(point.lon);
                        float currentLat = ClassForms.formMarinePlotter.GetYfromLat(point.lat);

                        if (point == selected)
                        {
                            g.DrawEllipse(penYellow, currentLon - 2, currentLat - 2, 5, 5);
                        }
                        else if (mark)
                        {
                            g.DrawEllipse(System.Drawing.Pens.Red, currentLon - 2, currentLat - 2, 5, 5);
                        }

                        // Points mapping to the same pixel draw no zero-length segment.
                        if (lastLon == currentLon && lastLat == currentLat)
                        {
                            continue;
                        }

                        g.DrawLine(penRoute, lastLon, lastLat, currentLon, currentLat);
                        lastLon = currentLon;
                        lastLat = currentLat;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the caller's list, after clearing it, with targets whose GetDistance from the
        /// given point is below range, in the same units, and reports whether any were found.
        /// </summary>
        public static bool GetAisInRange(ref List<ClassAisVesselData> list, double gpsLat, double gpsLon, float range)
        {
            list.Clear();

            lock (vesselDictionaryObject)
            {
                foreach (string ss in vesselDictionary.Keys)
                {
                    ClassAisVesselData val = vesselDictionary[ss];
                    if (ClassMercatorProjection.GetDistance(gpsLat, gpsLon, val.lat, val.lon) < range)
                    {
                        list.Add(val);
                    }
                }
            }

            return list.Count > 0;
        }


        /// <summary>
        /// Range filter applied on position updates; it acts only with GPS enabled and a valid fix,
        /// otherwise it returns false and leaves the table unchanged.
        /// </summary>
        public static bool IsOutOfRange(ClassAisVesselData data)
        {
            if (ClassGPS.BEnabled && ClassGPS.IsValidFix())
            {
                // The decimal scan radius is truncated to an int before comparing.
                int raw = (int)ClassForms.formAlarmCPA.scanRadius.Value;
                // Distance times 1000 is compared with the radius; e.g. 2.5 gives 2500, which
                // exceeds a radius of 2000, so the target is out of range.
                if (1000 * ClassMercatorProjection.GetDistance(ClassGPS.latFix, ClassGPS.lonFix, data.lat, data.lon) > raw)
                {
                    lock (vesselDictionaryObject)
                    {
                        if (vesselDictionary.ContainsKey(data.mmsi))
                        {
                            // Simulated targets stay in the table even when out of range, though
                            // true is still returned.
                            if (data.simulator == false)
                            {
                                vesselDictionary.Remove(data.mmsi);
                            }
                        }
                    }
                    return true;
                }
                lock (vesselDictionaryObject)
                {
                    if (vesselDictionary.ContainsKey(data.mmsi) == false)
                    {
                        // A target dropped earlier is re-added once it reports from inside the
                        // radius again.
                        vesselDictionary.Add(data.mmsi, data);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Find AIS vessel or ATN data
        /// </summary>
        /// <param name="x">Mouse X position</param>
        /// <param name="y">Mouse Y position</param>
        /// <param name="pickdata">Selected item</param>
        /// <returns>Update string; Use Clicks to acquire</returns>
        public static string GetVesselInfo(int x, int y, ref ClassAisVesselData pickdata)
        {
            // Hit box of 4 pixels each way around the mouse point; the first target in key order
            // inside it wins.
            float xmin = x - 4;
            float xmax = x + 4;
            float ymin = y - 4;
            float ymax = y + 4;

            lock (vesselDictionaryObject)
            {
                foreach (string mmssi in vesselDictionary.Keys)
                {
                    ClassAisVesselData data = vesselDictionary[mmssi];
                    float lon = ClassForms.formMarinePlotter.GetXfromLon(data.lon);
                    if (lon < xmin) continue;
                    if (lon > xmax) continue;

                    float lat = ClassForms.formMarinePlotter.GetYfromLat(data.lat);
                    if (lat < ymin) continue;
                    if (lat > ymax) continue;

                    pickdata = data;
                    return GetVesselInfo(data);
                }
            }

            pickdata = null;
            return "";
        }

        /// <summary>
        /// Builds the multi-line info text for one target; for 00 prefixes only the MMSI line and
        /// the update age are produced, all other details come from the non-00 branch.
        /// </summary>
        public static string GetVesselInfo(ClassAisVesselData data)
        {
            string mmssi = data.mmsi;
            string module0 = "";
            string belongsTo = "";
            string callsign = "";
            string name = "";
            string ship = "";
            string type = "";
            string speedKnotsSOG = "";
            string courseDegSOG = "";

            string lostFix = "";
            string status = "";
            string lostCourse = "";
            string depthStatus = "";
            string dataStatus;
            string destination = "";
            string dimBow = "";
            string dimStern = "";
            string dimPort = "";
            string dimStarboard = "";
            string draught = "";
            string dropped = "";

            //Add Lost Fix annotation

            if (IsLostFix(data))
            {
                lostFix = "  *** LOST FIX *** \r\n";
            }

            // Prefix tests here choose a label only; they are separate from the ATN/SART flags set
            // in GetVesselData.
            if ((mmssi[0] == '0' && mmssi[1] == '0'))
            {
                dataStatus = String.Format("MMSI: {0} {1}Coast Station\r\n", mmssi, lostFix);
            }
            else
            {
                if ((mmssi[0] == '1' && mmssi[1] == '1' && mmssi[2] == '1'))
                {
                    dataStatus = String.Format("MMSI: {0} {1}Search and Rescue Aircraft", mmssi, lostFix);
                }
                else if (mmssi[0] == '9' && mmssi[1] == '9')
                {
                    dataStatus = String.Format("MMSI: {0} {1}Aid to Navigation", mmssi, lostFix);
                }
                else if (mmssi[0] == '9' && mmssi[1] == '8')
                {
                    dataStatus = String.Format("MMSI: {0} {1}Craft associated with parent ship", mmssi, lostFix);
                }
                else if (mmssi[0] == '9' && mmssi[1] == '7' && mmssi[2] == '0')
                {
                    dataStatus = String.Format("MMSI: {0} {1}Search and Rescue Transmitter (SART)", mmssi, lostFix);
                }
                else if (mmssi[0] == '9' && mmssi[1] == '7' && mmssi[2] == '2')
                {
                    dataStatus = String.Format("MMSI: {0} {1}Man Overboard (MOB)", mmssi, lostFix);
                }
                else if (mmssi[0] == '9' && mmssi[1] == '7' && mmssi[2] == '4')
                {
                    dataStatus = String.Format("MMSI: {0} {1}EPIRB-AIS", mmssi, lostFix);
                }
                else
                {
                    dataStatus = String.Format("MMSI: {0} {1}\r\n", mmssi, lostFix);
                }

                // The first three characters are the lookup key into ClassMID.MID; a missing key
                // simply omits the country line.
                string prefix = mmssi.Substring(0, 3);
                if (ClassMID.MID.ContainsKey(prefix))
                {
                    module0 = string.Format("\r\nCountry: {0}", ClassMID.MID[prefix]);
                }

                // Distance and bearing appear only while GPS is enabled and the fix is not lost.
                if (ClassGPS.BEnabled && !ClassGPS.BLostFix)
                {
                    double dist = double.NaN;
                    double bear = double.NaN;

                    if (ClassMercatorProjection.GetRangeAndBearing(ClassGPS.latFix, ClassGPS.lonFix, data.lat, data.lon, ref dist, ref bear))
                    {
                        string sd = ClassForms.formMarinePlotter.GetDistanceText(dist, false, false);
                        // Bearing is truncated to an int and zero-padded by D3, so 7.9 degrees
                        // shows as 007.
                        belongsTo = String.Format("Distance {0:F3} and bearing {1:D3}° True from vessel.", sd, (int)bear);
                    }
                }

                if (!String.IsNullOrWhiteSpace(data.callsign))
                {
                    callsign = string.Format("\r\nCallsign: {0}", data.callsign);
                }

                if (!String.IsNullOrWhiteSpace(data.name))
                {
                    if (data.ATN)
                    {
                        name = string.Format("\r\nAid to navigation\r\nName: {0}", data.name);
                    }
                    else if ((mmssi[0] == '0' && mmssi[1] == '0'))
                    {
                        name = string.Format("\r\nStation: {0}", data.name);
                    }
                    else if (data.type == "Platform")
                    {
                        name = string.Format("\r\nPlatform: {0}", data.name);
                    }
                    else
                    {
                        name = string.Format("\r\nVessel: {0}", data.name);
                    }
                }

                if (!String.IsNullOrWhiteSpace(data.type))
                {
                    type = string.Format("\r\nType: {0}", data.type);
                }


                // Zero or above 102.2 shows no speed; above 102 up to 102.2 shows the over-102
                // text; anything else shows one decimal, e.g. 12.3 knots.
                if (data.sog == 0 || data.sog > 102.2) //signal loss error 102.2 over the air
                {
                    speedKnotsSOG = "";
                }
                else if (data.sog > 102)
                {
                    speedKnotsSOG = string.Format("\r\nSOG: greater the 102 knots.");
                }
                else
                {
                    speedKnotsSOG = string.Format("\r\nSOG: {0:F1} knots", data.sog);
                }

                // Course is hidden when stopped or when it equals 360.
                if (data.sog == 0 || data.cog == 360.0F)
                {
                    courseDegSOG = "";
                }
                else
                {
                    courseDegSOG = string.Format("\r\nCOG: {0:F1}° T", data.cog);
                }

                //ROT: vessel's change in heading
                if (data.sog == 0)
                {
                    // ROT text: -128 is shown as not available, ±127 as a turn over 720 degrees
                    // per minute, other values as the square root of their magnitude, e.g. 16
                    // shows as 4.0.
                    ship = "";
                }
                else if (data.rot == -128)
                {
                    ship = string.Format("\r\nROT: Not available");
                }
                else if (data.rot == -127)
                {
                    ship = string.Format("\r\nROT: left > {0:F1} degs/min", 720f);
                }
                else if (data.rot == 127)
                {
                    ship = string.Format("\r\nROT: right > {0:F1} degs/min", 720f);
                }
                else if (data.rot == 0)
                {
                    try
                    {
                        ship = string.Format("\r\nROT: 0 degs/sec");
                    }
                    catch (Exception)
                    {
                        ship = string.Format("\r\nROT: left {0} ... ERROR", data.rot);
                    }
                }
                else if (data.rot < 0)
                {
                    try
                    {
                        ship = string.Format("\r\nROT: left {0:F1} degs/min", Math.Sqrt(Math.Abs(data.rot)));
                    }
                    catch (Exception)
                    {
                        ship = string.Format("\r\nROT: left {0} ... ERROR", data.rot);
                    }
                }
                else
                {
                    try
                    {
                        ship = string.Format("\r\nROT: right {0:F1} degs/min", Math.Sqrt(Math.Abs(data.rot)));
                    }
                    catch (Exception)
                    {
                        ship = string.Format("\r\nROT: right {0} ... ERROR", data.rot);
                    }
                }

                if (!string.IsNullOrWhiteSpace(data.status))
                {
                    status = string.Format("\r\nStatus: {0}", data.status);
                }

                // 91/181 means no position; values outside -90..91 or -180..181 are reported off
                // chart.
                if (data.lat == 91 || data.lon == 181)
                {
                    depthStatus = "\r\nPosition: Not available";
                }
                else if (data.lat < -90 || data.lat > 91 || data.lon < -180 || data.lon > 181)
                {
                    depthStatus = "\r\nPosition: Off chart";
                }

                if (!string.IsNullOrWhiteSpace(data.destination))
                {
                    destination = string.Format("\r\nDestination: {0}", data.destination);
                }

                // Each dimension line appears only when that dimension is above zero.
                if (data.dimBow > 0)
                {
                    dimBow = string.Format("\r\nTo bow {0} meters", data.dimBow);
                }

                if (data.dimStern > 0)
                {
                    dimStern = string.Format("\r\nTo stern {0} meters", data.dimStern);
                }

                if (data.dimPort > 0)
                {
                    dimPort = string.Format("\r\nTo port {0} meters", data.dimPort);
                }

                if (data.dimStarboard > 0)
                {
                    dimStarboard = string.Format("\r\nTo starboard {0} meters", data.dimStarboard);
                }

                if (data.draft > 0)
                {
                    draught = string.Format("\r\nDraught: {0:F1} meters", data.draft);
                }
                // Tail summary appears only when the tail holds at least one segment.
                if (data.Tail.segments.Count > 0)
                {
                    dropped = string.Format("\r\nTail points {0} in {1} segments", data.Tail.Length, data.Tail.segments.Count);
                }
            }
            // Age is shown in the largest whole unit that is non-zero: 90 minutes has TotalHours
            // 1.5, giving "Updated 1.5 hours ago"; under one second gives no line.
            TimeSpan delta = (DateTime.UtcNow - data.timeModified);
            string lastSeen = "";

            if ((int)delta.TotalDays > 0)
            {
                lastSeen = String.Format("\r\nUpdated {0} days ago", delta.TotalDays.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
            }
            else if ((int)delta.TotalHours > 0)
            {
                lastSeen = String.Format("\r\nUpdated {0} hours ago", delta.TotalHours.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
            }
            else if ((int)delta.TotalMinutes > 0)
            {
                lastSeen = String.Format("\r\nUpdated {0} minutes ago", delta.TotalMinutes.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
            }
            else if ((int)delta.TotalSeconds > 0)
            {
                lastSeen = String.Format("\r\nUpdated {0} seconds ago", delta.TotalSeconds.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
            }

            // Sections are joined in display order: identity, distance, country, destination,
            // callsign, name, type, speed, course, ROT, status, position, dimensions, draught,
            // tail and age.
            return string.Format(dataStatus + belongsTo + module0 + destination + callsign + name + type + speedKnotsSOG + courseDegSOG +
                ship + status + depthStatus + dimBow + dimStern + dimPort + dimStarboard + draught + dropped + lastSeen);
        }

        /// <summary>
        /// Simulated targets never count as lost; others do once their last update is over 6
        /// minutes old.
        /// </summary>
        public static bool IsLostFix(ClassAisVesselData data)
        {
            if (data.simulator == true)
            {
                return false;
            }
            return ((DateTime.UtcNow - data.timeModified).TotalMinutes > 6);
        }

        /// <summary>
        /// Count read under the lock so it matches a consistent table state.
        /// </summary>
        public static int GetVesselCount()
        {
            lock (vesselDictionaryObject)
            {
                return vesselDictionary.Count;
            }
        }

        public static bool HasVesselData()
        {
            lock (vesselDictionaryObject)
            {
                return vesselDictionary.Count > 0;
            }
        }

        /// <summary>
        /// Turns on the separation ring for every current target; new targets keep their own
        /// default.
        /// </summary>
        public static void ShowRings()
        {
            lock (vesselDictionaryObject)
            {
                foreach (string mmssi in vesselDictionary.Keys)
                {
                    vesselDictionary[mmssi].showMinimumSeparationRing = true;
                }
            }
        }

        /// <summary>
        /// Turns off the permanent ring flag; temporarilyShowProximityRing can still show a ring
        /// until the mouse leaves.
        /// </summary>
        public static void HideRings()
        {
            lock (vesselDictionaryObject)
            {
                foreach (string mmssi in vesselDictionary.Keys)
                {
                    vesselDictionary[mmssi].showMinimumSeparationRing = false;
                }
            }
        }
        /// <summary>
        /// Clear all vessel dictionary data
        /// </summary>
        public static void Clear()
        {
            // Resets the plotter's proximity status text along with the table; the filter form is
            // not cleared here.
            ClassForms.formMarinePlotter.priorProximityStatus = "";

            lock (vesselDictionaryObject)
            {
                vesselDictionary.Clear();
            }
        }

        /// <summary>
        /// Hands each target to ClassAisTail.LostAisSignal, looked up through GetVesselData.
        /// </summary>
        public static void LostSignal()
        {
            foreach (string mmssi in vesselDictionary.Keys)
            {
                ClassAisVesselData data = GetVesselData(mmssi);
                ClassAisTail.LostAisSignal(data);
            }
        }

        /// <summary>
        /// Stopped targets with any tail segments lose their last tail entry on each call.
        /// </summary>
        public static void TrimTail()
        {
            foreach (string mmssi in vesselDictionary.Keys)
            {
                ClassAisVesselData data = GetVesselData(mmssi);
                if ((data.sog == 0) && (data.Tail.segments.Count > 0))
                {
                    data.Tail.RemoveLast();
                }
            }
        }


        #region Private Procedures

        ///<summary> Draw a ring at minimum separation</summary>
        ///<param name="g">Graphic context</param>
        ///<param name="data">AIS vessel data</param>
        ///<param name="x">Ship's X postion in graphic context</param>
        ///<param name="y">Ship's Y position in graphic context</param>
        private static void DrawSeparationRing(System.Drawing.Graphics g, ClassAisVesselData data, float x, float y)
        {
            // Runs when the ring is switched on permanently or shown temporarily.
            if (data.showMinimumSeparationRing || data.temporarilyShowProximityRing)
            {
                double minimumSeparation = data.minimumSeparation;

                try
                {
                    double latYPixel = ClassForms.formMarinePlotter.GetLatFromY((int)y);
                    // Converts metres to degrees of latitude using 1852 m per nautical mile and 60
                    // nautical miles per degree; 1852 m gives 1/60 degree.
                    double latXdeg = minimumSeparation / 1852.0 / 60.0;
                    // Pixel height between the target's latitude and that latitude plus the
                    // offset, doubled into a diameter; e.g. a 40-pixel span gives 80.
                    double height = 2.0 * Math.Abs(ClassForms.formMarinePlotter.GetYfromLat(latYPixel) - ClassForms.formMarinePlotter.GetYfromLat(latYPixel + latXdeg));
                    int high = (int)height;
                    // Any positive ring smaller than 25 pixels is enlarged to 25 so it stays
                    // visible; zero stays zero.
                    if (0 < high && high < 25)
                    {
                        high = 25;
                    }
                    // A 3-pixel margin on every side draws the ring just outside the computed
                    // diameter, e.g. 80 becomes an 86-pixel ellipse.
                    g.DrawEllipse(penRR, x - (high / 2) - 3, y - (high / 2) - 3, high + 6, high + 6);

                    if (!ClassForms.formMarinePlotter.IsMouseInPlotWindow())
                    {
                        // A temporary ring lasts only while the mouse is over the plot window.
                        data.temporarilyShowProximityRing = false; //Message mouse leaves
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0847", "ClassAIS", String.Format(".DrawSeparationRing ... {0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// Announce the first AIS object detected; re-arm when no objects remain
        /// </summary>
        private static void AisObjectDetected()
        {
            // Under the table lock so Count and the flag are read together.
            lock (vesselDictionaryObject)
            {
                // Nothing changes while AIS is disabled or its port is closed, so the flag keeps
                // its state.
                if (BEnabled && ClassForms.formAIS.PortOpened())
                {
                    if (announceAisObjectDetected)
                    {
                        if (vesselDictionary.Count > 0)
                        {
                            ClassForms.formGpsLog.LogMessage("AIS object detected");

                            if (ClassForms.formAlarmAIS.checkBoxDetectedAIS.Checked)
                            {
                                ClassForms.formAlarmAIS.AnnounceDetectedAIS();  //Say it aloud
                            }

                            announceAisObjectDetected = false;
                        }
                    }
                    else
                    {
                        if (vesselDictionary.Count == 0)
                        {
                            announceAisObjectDetected = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Defines symbol to display based on vessel type and if OwnshipParameters are entered
        /// SYM table IAW specification must be loaded and sorted
        ///   case AIS navigation aid (if so disable alarms and ring drawing)
        ///   case ship is endangered
        ///   case own ship parameters defined ... derive appropriate symbol
        ///   case default symbols
        /// </summary>
        /// <param name="data"></param>
        private static void GetAisSymbol(ClassAisVesselData data)
        {
            // Reset first so every path that does not scale draws at natural size.
            aisVesselScaleX = 1.0F;
            aisVesselScaleY = 1.0F;

            // Checked in priority order SART, ATN, Platform; each returns at once without scaling.
            if (data.SART) //SART ... Search and Rescue
            {
                symbol = ClassSymbols.GetSymbol("AISSART1", "SYM");
                return;
            }
            if (data.ATN) //ATON AIS aid to navigation
            {
                symbol = ClassSymbols.GetSymbol("AISATN02", "SYM");
                return;
            }

            if (data.type == "Platform") //Platform
            {
                symbol = ClassSymbols.GetSymbol("OFSPLF01", "SYM");
                return;
            }

            // Only reached when the shared field is still null from a previous failed lookup; a
            // symbol is chosen by alarm and turn rate and returned without trying the scaled
            // outline.
            if (symbol == null)
            {
                if (data.alarmType == AlarmType.AIS || data.alarmType == AlarmType.CPA)
                {
                    symbol = ClassSymbols.GetSymbol("AISDGR02", "SYM");
                }
                else if (data.rot == -128 || data.rot == 0)
                {
                    symbol = ClassSymbols.GetSymbol("AISVES02", "SYM");
                }
                else if (data.rot == 127)
                {
                    symbol = ClassSymbols.GetSymbol("AISVES2S", "SYM");
                }
                else if (data.rot == -127)
                {
                    symbol = ClassSymbols.GetSymbol("AISVES2P", "SYM");
                }
                else if ((0 < data.rot && data.rot < 127))
                {
                    symbol = ClassSymbols.GetSymbol("AISVES2S", "SYM");
                }
                else if ((-127 < data.rot && data.rot < 0))
                {
                    symbol = ClassSymbols.GetSymbol("AISVES2P", "SYM");
                }

                return;
            }

            //Highlight (set by hover), otherwise ...
            if (ClassForms.formMarinePlotter.menuAisAutoScale.Checked)
            {
                // Overall length and beam from the four reported dimensions; both must be positive
                // to use the scaled outline.
                double vsl = data.dimBow + data.dimStern;
                double vsw = data.dimPort + data.dimStarboard;
                if (vsl > 0 && vsw > 0)
                {
                    if (data.alarmType == AlarmType.AIS || data.alarmType == AlarmType.CPA)
                    {
                        // Turn rate picks the straight, starboard or port outline; 0 and -128 both
                        // use the straight form.
                        if (data.rot == -128 || data.rot == 0)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO02", "SYM");
                        }
                        else if (data.rot == 127)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO2S", "SYM");
                        }
                        else if (data.rot == -127)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO2P", "SYM");
                        }
                        else if ((0 < data.rot && data.rot < 127))
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO2S", "SYM");
                        }
                        else if ((-127 < data.rot && data.rot < 0))
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO2P", "SYM");
                        }
                    }
                    else
                    {
                        if (data.rot == -128 || data.rot == 0)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO01", "SYM");
                        }
                        else if (data.rot == 127)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO1S", "SYM");
                        }
                        else if (data.rot == -127)
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO1P", "SYM");
                        }
                        else if ((0 < data.rot && data.rot < 127))
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO1S", "SYM");
                        }
                        else if ((-127 < data.rot && data.rot < 0))
                        {
                            symbol = ClassSymbols.GetSymbol("AISTSO1P", "SYM");
                        }
                    }

                    if (symbol != null)
                    {
                        // Map scale as a power of two; e.g. GetScale 18 gives 262144.
                        double scale = Math.Pow(2.0, ClassForms.formMarinePlotter.MP.GetScale());
                        double factor = 0.9;

                        // With length 100, beam 20 and scale 262144: Y = 0.9*100*262144/6371E3 ≈
                        // 3.70 and X ≈ 0.74 before the aspect adjustment below.
                        aisVesselScaleY = (float)(factor * vsl * scale / 6371E3);
                        aisVesselScaleX = (float)(factor * vsw * scale / 6371E3);

                        // Anchor at the bow share of the length and port share of the beam; bow
                        // 70, stern 30 puts it 0.7 down the symbol height.
                        float yp = (float)(data.dimBow / vsl);
                        aisVesselGPS.Y = symbol.BB.Height * yp;
                        float xp = (float)((float)data.dimPort / vsw);
                        aisVesselGPS.X = symbol.BB.Width * xp;
                        symbol.PP = aisVesselGPS;

                        // Beam scale is widened by the symbol's height-to-width ratio.
                        aisVesselScaleX = aisVesselScaleX * (1f + symbol.BB.Height / symbol.BB.Width);
                        // Outlines that would not exceed natural size are dropped; e.g. scale
                        // 16384 gives Y ≈ 0.23, so the default symbol below is used.
                        if (aisVesselScaleY > 1.0)
                        {
                            return;
                        }
                        else
                        {
                            aisVesselScaleX = 1;
                            aisVesselScaleY = 1;
                        }
                    }
                }
            }

            // Default symbol choice by alarm and turn rate, identical to the null branch above.
            if (data.alarmType == AlarmType.AIS || data.alarmType == AlarmType.CPA)
            {
                symbol = ClassSymbols.GetSymbol("AISDGR02", "SYM");
            }
            else if (data.rot == -128 || data.rot == 0)
            {
                symbol = ClassSymbols.GetSymbol("AISVES02", "SYM");
            }
            else if (data.rot == 127)
            {
                symbol = ClassSymbols.GetSymbol("AISVES2S", "SYM");
            }
            else if (data.rot == -127)
            {
                symbol = ClassSymbols.GetSymbol("AISVES2P", "SYM");
            }
            else if ((0 < data.rot && data.rot < 127))
            {
                symbol = ClassSymbols.GetSymbol("AISVES2S", "SYM");
            }
            else if ((-127 < data.rot && data.rot < 0))
            {
                symbol = ClassSymbols.GetSymbol("AISVES2P", "SYM");
            }
        }


        /// <summary>
        /// Determines if the averaged vessel speed is below the stationary SOG wherein the cog (heading) is considered invalide
        /// </summary>
        /// <returns>True: averaged vessel speed below the stationary SOG</returns>
        private static bool IsStationary(ClassAisVesselData data)
        {
            // Coast stations (00) and aids (99) never count as stationary and leave the average
            // untouched.
            if ((data.mmsi[0] == '0' && data.mmsi[1] == '0')) //Coast station
            {
                return false;
            }
            if (data.mmsi[0] == '9' && data.mmsi[1] == '9') // ATON
            {
                return false;
            }

            //Keep an averaging buffer of recent readings
            while (data.runningAvg.Count > 4)
            {
                // Trims to four readings before inserting, so at most five are averaged, newest at
                // index 0.
                data.runningAvg.RemoveAt(4);
            }
            data.runningAvg.Insert(0, data.sog);

            //Average the readings in the list
            float avg = data.runningAvg[0];
            for (int k = 1;k < data.runningAvg.Count; k++)
            {
                avg = avg + data.runningAvg[k];
            }
            // E.g. readings 0.2, 0.1, 0, 0, 0 average 0.06, which is stationary with a threshold
            // of 0.1.
            avg = avg / data.runningAvg.Count;

            if (Math.Abs(avg) < stationarySOG) //was 0.1 knots
            {
                // Both the stored speed and the newest buffered reading are zeroed, so later
                // averages include the zero.
                data.runningAvg[0] = data.sog = 0.0F;
                if (data.Tail.Exists)
                {
                    // A stationary target drops its last tail entry so the tail does not grow
                    // while it lies still.
                    data.Tail.RemoveLast();
                }
                return true;
            }
            return false;
        }

        private static void ComputedROT(ClassAisVesselData data)
        {
            // Only active when computed ROT is checked on the filter form; otherwise rot, pcog and
            // cogDateTime are left alone.
            if (ClassForms.formAisFilter.checkBoxCROT.Checked)
            {
                if (data.cog != data.pcog && data.cogDateTime != DateTime.UtcNow)
                {
                    // Course change since the previous reading, turned into a per-minute rate
                    // below.
                    float dcog = data.cog - data.pcog;

                    TimeSpan ts = (DateTime.UtcNow - data.cogDateTime);
                    if (ts.TotalMinutes != 0)
                    {
                        float sign = dcog < 0 ? -1 : 1;
                        dcog = dcog / (float)ts.TotalMinutes;
                        // Squared with the sign restored: 4 degrees over one minute gives 16, and
                        // GetVesselInfo's square root shows it as 4.0.
                        dcog = dcog * dcog;
                        dcog = dcog * sign;
                        if (dcog != 0)
                        {
                            // Clamped to ±126 so a computed value never equals the ±127 or -128
                            // codes; e.g. 20 degrees in one minute gives 400, stored as 126.
                            if (dcog <= -127)
                            {
                                dcog = -126;
                            }
                            else
                            {
                                if (dcog >= 127)
                                {
                                    dcog = 126;
                                }
                            }
                        }

                        data.rot = (int)dcog;
                    }
                    else
                    {
                        data.rot = 0;
                    }
                }
                // Time and course are recorded on every call while active, so the next call
                // measures from this reading.
                data.cogDateTime = DateTime.UtcNow;
                data.pcog = data.cog;
            }
        }

        #endregion



    }
}
