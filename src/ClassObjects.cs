/*
 * Keeps a static catalogue of chart object classes. Each class is one ClassObject, reachable by
 * numeric code through cDictionary and by acronym through aDictionary, and it carries per-class
 * display state: a visible flag, per-group text flags and a feature count. Initialize must run
 * first: it creates one object per code with its title, attaches acronyms to those objects, then
 * indexes by acronym every object that received one. Before that, every lookup returns null and
 * every query answers false or zero. The setters and queries all resolve their acronym through
 * FindObject, and UpdateCounts recomputes the counts by walking the loaded ENC, MCG and NCV data.
 * The switch-based classifiers at the end answer from fixed acronym lists and never consult the
 * dictionaries.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// All state is held in static fields, so both dictionaries and every flag and count on their
    /// objects are shared by every caller in the application.
    /// </summary>
    public static class ClassObjects 
    {
        /// <summary>
        /// Index by acronym, filled only by the last pass of Initialize from objects already in
        /// cDictionary. Its values are therefore the same ClassObject instances, so a flag set
        /// through an acronym lookup is also seen through a code lookup. Being a SortedDictionary,
        /// its Keys enumerate in sorted order, which is the order UpdateCounts resets them in.
        /// </summary>
        public static SortedDictionary<string, ClassObject> aDictionary = new SortedDictionary<string, ClassObject>();
        /// <summary>
        /// Index by numeric code and the primary store: DictionaryItemTitle is the only place in
        /// this class that creates ClassObject instances, and each code maps to exactly one of
        /// them. Keys enumerate in ascending numeric order regardless of the order they were added.
        /// </summary>
        public static SortedDictionary<uint, ClassObject> cDictionary = new SortedDictionary<uint, ClassObject>();

        /// <summary>
        /// Returns the object registered under the acronym, or null when there is none, including
        /// every call made before Initialize has run. A null acronym makes
        /// SortedDictionary.ContainsKey throw ArgumentNullException instead of returning null, and
        /// every acronym-based method below that calls this inherits that behaviour.
        /// </summary>
        public static ClassObject FindObject(string acronym)
        {
            // The test-then-index pair gives the same result TryGetValue would. With an empty
            // dictionary the test fails and null comes back.
            if (aDictionary.ContainsKey(acronym) == true)
                return aDictionary[acronym];
            return null;
        }

        /// <summary>
        /// Same lookup keyed by numeric code. Every code Initialize registers lies between 1 and
        /// 504, so any other code, or any code asked for before Initialize, yields null.
        /// </summary>
        public static ClassObject FindObject(uint code)
        {
            if (cDictionary.ContainsKey(code) == true)
                return cDictionary[code];
            return null;
        }

        /// <summary>
        /// Records whether text of one named group is shown for an object class. A group entry is
        /// created on first use, so the set of groups is whatever callers have passed here, and
        /// IsTextVisible treats a group never set as hidden. An unregistered acronym is ignored
        /// without any error, so a misspelt acronym silently has no effect.
        /// </summary>
        public static void SetTextVisible(string acronym, string group, bool value)
        {
            ClassObject obj = FindObject(acronym);

            // With no object there is nowhere to store the flag, so a group set before Initialize
            // is dropped rather than kept for later.
            if (obj == null)
                return;
            // Update-or-insert on the textGroup map: it writes through the indexer when the key
            // exists and calls Add otherwise. A repeated call with the same group therefore
            // overwrites the value instead of throwing on a duplicate key.
            if (obj.textGroup.ContainsKey(group) == true)
                obj.textGroup[group] = value;
            else
                obj.textGroup.Add(group, value);
        }

        /// <summary>
        /// Sets the visible flag for an object class. For SOUNDG the new value is also pushed to
        /// the display filter form and to ClassDisplay.bDrawSoundings, so all three stay in step.
        /// The early return comes before the special case, so an unregistered acronym, SOUNDG
        /// included, changes nothing anywhere.
        /// </summary>
        public static void SetVisible(string acronym, bool value)
        {
            ClassObject obj = FindObject(acronym);

            if (obj == null)
                return;

            // This is an exact string comparison, and because of the early return above this
            // branch only runs once SOUNDG is registered (code 129 in Initialize).
            if (acronym == "SOUNDG")
            {
                // The form is told first, then the display flag and the object's own flag are set,
                // so all three end up holding the same value.
                ClassForms.formObjectDisplayFilter.DrawSoundings(value);
                ClassDisplay.bDrawSoundings = value;
            }

            obj.visible = value;
        }

        /// <summary>
        /// This variant takes the flag first and only sets the visible flag; it never notifies the
        /// display filter form or ClassDisplay, even for SOUNDG. Which behaviour a call gets
        /// depends purely on argument order. Swapping the arguments of a SOUNDG call therefore
        /// changes whether the sounding display follows the flag.
        /// </summary>
        public static void SetVisible(bool value, string acronym)
        {
            ClassObject obj = FindObject(acronym);

            if (obj == null)
                return;

            obj.visible = value;
        }

        /// <summary>
        /// Decides whether text of a group is drawn for an object class. $CHARS always answers
        /// true, before the group or any registration is looked at, and Initialize registers no
        /// $CHARS entry. For every other acronym three things must hold at once: the group entry
        /// exists, the object's visible flag is set, and the group's own flag is true. Example:
        /// after SetTextVisible("LIGHTS", "g", true) followed by SetVisible("LIGHTS", false), this
        /// returns false. Setting LIGHTS visible again makes it return true without the group being
        /// touched.
        /// </summary>
        public static bool IsTextVisible(string acronym, string group)
        {
            ClassObject obj;

            // This check runs before the group test, so $CHARS is reported visible even with a
            // null or blank group.
            if (acronym == "$CHARS")
                return true; 

            // A null, empty or whitespace-only group is never visible. Rejecting it here also
            // keeps a null key away from the textGroup lookup below.
            if (string.IsNullOrWhiteSpace(group) == true)
                return false;
            obj = FindObject(acronym);
            if (obj == null)
                return false;
            // ContainsKey is evaluated first and the && chain short-circuits, so the indexer at
            // the end only runs for an existing group and a group never set answers false instead
            // of throwing.
            return obj.textGroup.ContainsKey(group) && obj.visible && obj.textGroup[group];
        }

        /// <summary>
        /// Returns false both for an unregistered acronym and for a registered but hidden one, so
        /// callers cannot tell the two apart from this result. Initialize never writes the visible
        /// flag, so until a setter runs this reports whatever value the object was created with.
        /// </summary>
        public static bool IsVisible(string acronym)
        {
            ClassObject obj = FindObject(acronym);

            if (obj == null)
                return false;
            return obj.visible;
        }

        /// <summary>
        /// Returns the number of features last tallied by UpdateCounts, or 0 for an unregistered
        /// acronym, which looks the same as a registered class with no features. Counts do not
        /// follow data changes by themselves; they are only as current as the last UpdateCounts
        /// call.
        /// </summary>
        public static uint GetCount(string acronym)
        {
            ClassObject obj = FindObject(acronym);

            if (obj == null)
                return 0;
            return obj.count;
        }

        /// <summary>
        /// Recomputes every object's count from scratch by walking all loaded chart data. Each
        /// feature whose acronym is registered adds one to that acronym's count, and features with
        /// unregistered acronyms are skipped without error. Counting is by occurrence, so a class
        /// present in both an area list and a line list is counted in both. Example: one ENC with 2
        /// DEPARE areas and 3 DEPARE lines, plus one MCG with 1 DEPARE area, gives DEPARE a count
        /// of 6 whatever its earlier count was.
        /// </summary>
        public static void UpdateCounts()
        {
            // Reset first so the totals below replace the earlier ones instead of adding to them.
            // The indexer here only reads each object and sets its count field, so the
            // dictionary's key set is unchanged and enumerating Keys stays valid.
            foreach (string acronym in aDictionary.Keys)
                aDictionary[acronym].count = 0;
            // ENC charts contribute through their Areas, Lines and Points lists only, and the
            // acronym is read from each entry's item.
            foreach (ClassEncData enc in ClassENC.EncList)
            {
                foreach (ClassAreaData areaData in enc.Areas.List)
                {
                    string acronym = areaData.item.acronym;

                    // Acronyms not in aDictionary are skipped rather than added, so only the
                    // registered classes ever receive counts.
                    if (aDictionary.ContainsKey(acronym) == true)
                        aDictionary[acronym].count += 1;
                }
                foreach (ClassLineData lineData in enc.Lines.List)
                {
                    string acronym = lineData.item.acronym;

                    if (aDictionary.ContainsKey(acronym) == true)
                        aDictionary[acronym].count += 1;
                }
                foreach (ClassPointData pointData in enc.Points.List)
                {
                    string acronym = pointData.item.acronym;

                    if (aDictionary.ContainsKey(acronym) == true)
                        aDictionary[acronym].count += 1;
                }
            }
            // MCG data carries the acronym directly on each entry and adds a fourth list,
            // soundings, to areas, lines and points.
            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    if (aDictionary.ContainsKey(area.acronym) == true)
                        aDictionary[area.acronym].count++;
                }
                foreach (ClassMcgLine line in mcg.Lines.list)
                {
                    if (aDictionary.ContainsKey(line.acronym) == true)
                        aDictionary[line.acronym].count++;
                }
                foreach (ClassMcgPoint point in mcg.Points.list)
                {
                    if (aDictionary.ContainsKey(point.acronym) == true)
                        aDictionary[point.acronym].count++;
                }
                // MCG soundings are matched by their own acronym, so each one is counted under
                // whatever acronym it carries, or not at all if that acronym is unregistered.
                foreach (ClassMcgSounding sounding in mcg.Soundings.list)
                {
                    if (aDictionary.ContainsKey(sounding.acronym) == true)
                        aDictionary[sounding.acronym].count++;
                }
            }
            // Tiles are walked by name and then fetched by that name, which visits every tile
            // once; the order of the walk does not change the totals.
            foreach (string name in ClassNcvTiles.NcvTiles.Keys)
            {
                ClassNcvTile ncvTile = ClassNcvTiles.NcvTiles[name];

                foreach (ClassNcvArea area in ncvTile.Areas)
                {
                    if (aDictionary.ContainsKey(area.acronym) == true)
                        aDictionary[area.acronym].count++;
                }
                foreach (ClassNcvLine line in ncvTile.Lines)
                {
                    if (aDictionary.ContainsKey(line.acronym) == true)
                        aDictionary[line.acronym].count++;
                }
                foreach (ClassNcvPoint point in ncvTile.Points)
                {
                    if (aDictionary.ContainsKey(point.acronym) == true)
                        aDictionary[point.acronym].count++;
                }
                // Each NCV sounding adds one to SOUNDG without reading any field of the sounding,
                // unlike the MCG soundings above, which use their own acronym. If SOUNDG is not
                // registered, NCV soundings are not counted at all.
                foreach (ClassNcvSounding sounding in ncvTile.Soundings)
                {
                    if (aDictionary.ContainsKey("SOUNDG") == true)
                        aDictionary["SOUNDG"].count++;
                }
            }
        }

        /// <summary>
        /// Builds the catalogue in three dependent passes: create one object per code with its
        /// title, attach acronyms to existing codes, then index by acronym. The order matters
        /// because an acronym call for a code that has no object yet fails with a logged Error0599.
        /// It also matters because the index takes each acronym as it stands when the third pass
        /// runs, so a later acronym change is not re-indexed. Calling this again logs Error0598 for
        /// every code, since they already exist, and keeps the existing objects with their flags
        /// and counts.
        /// </summary>
        public static void Initialize()
        {
            // Calls are ordered by title, not by code, which does not matter because cDictionary
            // sorts by key. The codes registered are 1 to 163 without 131, then 300 to 312 without
            // 303 and 311, then 400, 401 and 500 to 504. Example: this pass creates code 129 with
            // title "Sounding", DictionaryItemAcronym(129, "SOUNDG") names it, and the final loop
            // files that same object under SOUNDG.
            DictionaryItemTitle(300, "Accuracy of data");
            DictionaryItemTitle(1, "Administration Area (Named)");
            DictionaryItemTitle(400, "Aggregation");
            DictionaryItemTitle(2, "Airport/airfield");
            DictionaryItemTitle(3, "Anchor berth");
            DictionaryItemTitle(4, "Anchorage area");
            DictionaryItemTitle(401, "Association");
            DictionaryItemTitle(5, "Beacon, cardinal");
            DictionaryItemTitle(6, "Beacon, isolated danger");
            DictionaryItemTitle(7, "Beacon, lateral");
            DictionaryItemTitle(8, "Beacon, safe water");
            DictionaryItemTitle(9, "Beacon, special purpose/general");
            DictionaryItemTitle(10, "Berth");
            DictionaryItemTitle(11, "Bridge");
            DictionaryItemTitle(12, "Building, single");
            DictionaryItemTitle(13, "Built-up area");
            DictionaryItemTitle(14, "Buoy, cardinal");
            DictionaryItemTitle(15, "Buoy, installation");
            DictionaryItemTitle(16, "Buoy, isolated danger");
            DictionaryItemTitle(17, "Buoy, lateral");
            DictionaryItemTitle(18, "Buoy, safe water");
            DictionaryItemTitle(19, "Buoy, special purpose/general");
            DictionaryItemTitle(20, "Cable area");
            DictionaryItemTitle(21, "Cable, overhead");
            DictionaryItemTitle(22, "Cable, submarine");
            DictionaryItemTitle(23, "Canal");
            DictionaryItemTitle(24, "Canal bank");
            DictionaryItemTitle(25, "Cargo transhipment area");
            DictionaryItemTitle(26, "Causeway");
            DictionaryItemTitle(27, "Caution area");
            DictionaryItemTitle(28, "Checkpoint");
            DictionaryItemTitle(29, "Coastguard station");
            DictionaryItemTitle(30, "Coastline");
            DictionaryItemTitle(301, "Compilation scale of data");
            DictionaryItemTitle(31, "Contiguous zone");
            DictionaryItemTitle(32, "Continental shelf area");
            DictionaryItemTitle(33, "Control point");
            DictionaryItemTitle(34, "Conveyor");
            DictionaryItemTitle(302, "Coverage");
            DictionaryItemTitle(35, "Crane");
            DictionaryItemTitle(36, "Current - non-gravitational");
            DictionaryItemTitle(37, "Custom zone");
            DictionaryItemTitle(38, "Dam");
            DictionaryItemTitle(39, "Daymark");
            DictionaryItemTitle(40, "Deep water route centerline");
            DictionaryItemTitle(41, "Deep water route part");
            DictionaryItemTitle(42, "Depth area");
            DictionaryItemTitle(43, "Depth contour");
            DictionaryItemTitle(44, "Distance mark");
            DictionaryItemTitle(45, "Dock area");
            DictionaryItemTitle(46, "Dredged area");
            DictionaryItemTitle(47, "Dry dock");
            DictionaryItemTitle(48, "Dumping ground");
            DictionaryItemTitle(49, "Dyke");
            DictionaryItemTitle(50, "Exclusive economic zone");
            DictionaryItemTitle(51, "Fairway");
            DictionaryItemTitle(52, "Fence/wall");
            DictionaryItemTitle(53, "Ferry route");
            DictionaryItemTitle(54, "Fishery zone");
            DictionaryItemTitle(55, "Fishing facility");
            DictionaryItemTitle(56, "Fishing ground");
            DictionaryItemTitle(57, "Floating dock");
            DictionaryItemTitle(58, "Fog signal");
            DictionaryItemTitle(59, "Fortified structure");
            DictionaryItemTitle(60, "Free port area");
            DictionaryItemTitle(61, "Gate");
            DictionaryItemTitle(62, "Gridiron");
            DictionaryItemTitle(63, "Harbour area (administrative)");
            DictionaryItemTitle(64, "Harbour facility");
            DictionaryItemTitle(304, "Horizontal datum shift parameters");
            DictionaryItemTitle(65, "Hulk");
            DictionaryItemTitle(66, "Ice area");
            DictionaryItemTitle(67, "Incineration area");
            DictionaryItemTitle(68, "Inshore traffic zone");
            DictionaryItemTitle(69, "Lake");
            DictionaryItemTitle(70, "Lake shore");
            DictionaryItemTitle(71, "Land area");
            DictionaryItemTitle(72, "Land elevation");
            DictionaryItemTitle(73, "Land region");
            DictionaryItemTitle(74, "Landmark");
            DictionaryItemTitle(75, "Light");
            DictionaryItemTitle(76, "Light float");
            DictionaryItemTitle(77, "Light vessel");
            DictionaryItemTitle(78, "Local magnetic anomaly");
            DictionaryItemTitle(79, "Lock basin");
            DictionaryItemTitle(80, "Log pond");
            DictionaryItemTitle(81, "Magnetic variation");
            DictionaryItemTitle(82, "Marine farm/culture");
            DictionaryItemTitle(83, "Military practice area");
            DictionaryItemTitle(84, "Mooring/Warping facility");
            DictionaryItemTitle(305, "Nautical publication information");
            DictionaryItemTitle(85, "Navigation line");
            DictionaryItemTitle(306, "Navigational system of marks");
            DictionaryItemTitle(86, "Obstruction");
            DictionaryItemTitle(87, "Offshore platform");
            DictionaryItemTitle(88, "Offshore production area");
            DictionaryItemTitle(89, "Oil barrier");
            DictionaryItemTitle(90, "Pile");
            DictionaryItemTitle(91, "Pilot boarding place");
            DictionaryItemTitle(92, "Pipeline area");
            DictionaryItemTitle(93, "Pipeline, overhead");
            DictionaryItemTitle(94, "Pipeline, submarine/on land");
            DictionaryItemTitle(95, "Pontoon");
            DictionaryItemTitle(96, "Precautionary area");
            DictionaryItemTitle(97, "Production/storage area");
            DictionaryItemTitle(98, "Pylon/bridge support");
            DictionaryItemTitle(308, "Quality of data");
            DictionaryItemTitle(99, "Radar line");
            DictionaryItemTitle(100, "Radar range");
            DictionaryItemTitle(101, "Radar reflector");
            DictionaryItemTitle(102, "Radar station");
            DictionaryItemTitle(103, "Radar transponder beacon");
            DictionaryItemTitle(104, "Radio calling-in point");
            DictionaryItemTitle(105, "Radio station");
            DictionaryItemTitle(106, "Railway");
            DictionaryItemTitle(107, "Rapids");
            DictionaryItemTitle(108, "Recommended route centerline");
            DictionaryItemTitle(109, "Recommended track");
            DictionaryItemTitle(110, "Recommended traffic lane part");
            DictionaryItemTitle(111, "Rescue station");
            DictionaryItemTitle(112, "Restricted area");
            DictionaryItemTitle(113, "Retro-reflector");
            DictionaryItemTitle(114, "River");
            DictionaryItemTitle(115, "River bank");
            DictionaryItemTitle(116, "Road");
            DictionaryItemTitle(117, "Runway");
            DictionaryItemTitle(118, "Sand waves");
            DictionaryItemTitle(119, "Sea area/named water area");
            DictionaryItemTitle(120, "Sea-plane landing area");
            DictionaryItemTitle(121, "Seabed area");
            DictionaryItemTitle(122, "Shoreline construction");
            DictionaryItemTitle(123, "Signal station, traffic");
            DictionaryItemTitle(124, "Signal station, warning");
            DictionaryItemTitle(125, "Silo/tank");
            DictionaryItemTitle(126, "Slope topline");
            DictionaryItemTitle(127, "Sloping ground");
            DictionaryItemTitle(128, "Small craft facility");
            DictionaryItemTitle(129, "Sounding");
            DictionaryItemTitle(309, "Sounding datum");
            DictionaryItemTitle(130, "Spring");
            DictionaryItemTitle(132, "Straight territorial sea baseline");
            DictionaryItemTitle(133, "Submarine transit lane");
            DictionaryItemTitle(310, "Survey reliability");
            DictionaryItemTitle(134, "Swept Area");
            DictionaryItemTitle(135, "Territorial sea area");
            DictionaryItemTitle(160, "Tidal stream - flood/ebb");
            DictionaryItemTitle(136, "Tidal stream - harmonic prediction");
            DictionaryItemTitle(137, "Tidal stream - non-harmonic prediction");
            DictionaryItemTitle(139, "Tidal stream - time series");
            DictionaryItemTitle(138, "Tidal stream panel data");
            DictionaryItemTitle(140, "Tide - harmonic prediction");
            DictionaryItemTitle(141, "Tide - non-harmonic prediction");
            DictionaryItemTitle(142, "Tide - time series");
            DictionaryItemTitle(143, "Tideway");
            DictionaryItemTitle(144, "Topmark");
            DictionaryItemTitle(145, "Traffic separation line");
            DictionaryItemTitle(146, "Traffic separation scheme boundary");
            DictionaryItemTitle(147, "Traffic separation scheme crossing");
            DictionaryItemTitle(148, "Traffic separation scheme lane part");
            DictionaryItemTitle(149, "Traffic separation scheme roundabout");
            DictionaryItemTitle(150, "Traffic separation zone");
            DictionaryItemTitle(151, "Tunnel");
            DictionaryItemTitle(152, "Two-way route part");
            DictionaryItemTitle(153, "Underwater/awash rock");
            DictionaryItemTitle(154, "Unsurveyed area");
            DictionaryItemTitle(155, "Vegetation");
            DictionaryItemTitle(307, "Production information");
            DictionaryItemTitle(312, "Vertical datum of data");
            DictionaryItemTitle(156, "Water turbulence");
            DictionaryItemTitle(157, "Waterfall");
            DictionaryItemTitle(158, "Weed/Kelp");
            DictionaryItemTitle(159, "Wreck");
            DictionaryItemTitle(161, "Archipelagic Sea Lane");
            DictionaryItemTitle(162, "Archipelagic Sea Lane Axis");
            DictionaryItemTitle(163, "New Object");
            DictionaryItemTitle(500, "Cartographic area");
            DictionaryItemTitle(501, "Cartographic line");
            DictionaryItemTitle(502, "Cartographic symbol");
            DictionaryItemTitle(503, "Compass");
            DictionaryItemTitle(504, "Graphical text - title, information, notice");

            // Acronym pass: each call names an object created by the title pass. A code that pass
            // never created throws inside DictionaryItemAcronym and is logged as Error0599, and
            // the remaining calls still run. If the same code were given twice, the later acronym
            // would stand, since each call is a plain assignment.
            DictionaryItemAcronym(4, "ACHARE");
            DictionaryItemAcronym(3, "ACHBRT");
            DictionaryItemAcronym(1, "ADMARE");
            DictionaryItemAcronym(2, "AIRARE");
            DictionaryItemAcronym(5, "BCNCAR");
            DictionaryItemAcronym(6, "BCNISD");
            DictionaryItemAcronym(7, "BCNLAT");
            DictionaryItemAcronym(8, "BCNSAW");
            DictionaryItemAcronym(9, "BCNSPP");
            DictionaryItemAcronym(10, "BERTHS");
            DictionaryItemAcronym(14, "BOYCAR");
            DictionaryItemAcronym(15, "BOYINB");
            DictionaryItemAcronym(16, "BOYISD");
            DictionaryItemAcronym(17, "BOYLAT");
            DictionaryItemAcronym(18, "BOYSAW");
            DictionaryItemAcronym(19, "BOYSPP");
            DictionaryItemAcronym(11, "BRIDGE");
            DictionaryItemAcronym(13, "BUAARE");
            DictionaryItemAcronym(12, "BUISGL");
            DictionaryItemAcronym(400, "C_AGGR");
            DictionaryItemAcronym(401, "C_ASSO");
            DictionaryItemAcronym(23, "CANALS");
            DictionaryItemAcronym(26, "CAUSWY");
            DictionaryItemAcronym(20, "CBLARE");
            DictionaryItemAcronym(21, "CBLOHD");
            DictionaryItemAcronym(22, "CBLSUB");
            DictionaryItemAcronym(24, "CANBNK");
            DictionaryItemAcronym(29, "CGUSTA");
            DictionaryItemAcronym(28, "CHKPNT");
            DictionaryItemAcronym(30, "COALNE");
            DictionaryItemAcronym(34, "CONVYR");
            DictionaryItemAcronym(31, "CONZNE");
            DictionaryItemAcronym(32, "COSARE");
            DictionaryItemAcronym(35, "CRANES");
            DictionaryItemAcronym(27, "CTNARE");
            DictionaryItemAcronym(33, "CTRPNT");
            DictionaryItemAcronym(25, "CTSARE");
            DictionaryItemAcronym(36, "CURENT");
            DictionaryItemAcronym(37, "CUSZNE");
            DictionaryItemAcronym(38, "DAMCON");
            DictionaryItemAcronym(39, "DAYMAR");
            DictionaryItemAcronym(42, "DEPARE");
            DictionaryItemAcronym(43, "DEPCNT");
            DictionaryItemAcronym(44, "DISMAR");
            DictionaryItemAcronym(48, "DMPGRD");
            DictionaryItemAcronym(45, "DOCARE");
            DictionaryItemAcronym(46, "DRGARE");
            DictionaryItemAcronym(47, "DRYDOC");
            DictionaryItemAcronym(40, "DWRTCL");
            DictionaryItemAcronym(41, "DWRTPT");
            DictionaryItemAcronym(49, "DYKCON");
            DictionaryItemAcronym(50, "EXEZNE");
            DictionaryItemAcronym(51, "FAIRWY");
            DictionaryItemAcronym(53, "FERYRT");
            DictionaryItemAcronym(57, "FLODOC");
            DictionaryItemAcronym(52, "FNCLNE");
            DictionaryItemAcronym(58, "FOGSIG");
            DictionaryItemAcronym(59, "FORSTC");
            DictionaryItemAcronym(60, "FRPARE");
            DictionaryItemAcronym(55, "FSHFAC");
            DictionaryItemAcronym(56, "FSHGRD");
            DictionaryItemAcronym(54, "FSHZNE");
            DictionaryItemAcronym(61, "GATCON");
            DictionaryItemAcronym(62, "GRIDRN");
            DictionaryItemAcronym(63, "HRBARE");
            DictionaryItemAcronym(64, "HRBFAC");
            DictionaryItemAcronym(65, "HULKES");
            DictionaryItemAcronym(66, "ICEARE");
            DictionaryItemAcronym(67, "ICNARE");
            DictionaryItemAcronym(68, "ISTZNE");
            DictionaryItemAcronym(69, "LAKARE");
            DictionaryItemAcronym(75, "LIGHTS");
            DictionaryItemAcronym(76, "LITFLT");
            DictionaryItemAcronym(77, "LITVES");
            DictionaryItemAcronym(70, "LAKSHR");
            DictionaryItemAcronym(71, "LNDARE");
            DictionaryItemAcronym(72, "LNDELV");
            DictionaryItemAcronym(74, "LNDMRK");
            DictionaryItemAcronym(73, "LNDRGN");
            DictionaryItemAcronym(78, "LOCMAG");
            DictionaryItemAcronym(80, "LOGPON");
            DictionaryItemAcronym(79, "LOKBSN");
            DictionaryItemAcronym(300, "M_ACCY");
            DictionaryItemAcronym(302, "M_COVR");
            DictionaryItemAcronym(301, "M_CSCL");
            DictionaryItemAcronym(304, "M_HOPA");
            DictionaryItemAcronym(305, "M_NPUB");
            DictionaryItemAcronym(306, "M_NSYS");
            DictionaryItemAcronym(308, "M_QUAL");
            DictionaryItemAcronym(309, "M_SDAT");
            DictionaryItemAcronym(310, "M_SREL");
            DictionaryItemAcronym(312, "M_VDAT");
            DictionaryItemAcronym(81, "MAGVAR");
            DictionaryItemAcronym(82, "MARCUL");
            DictionaryItemAcronym(83, "MIPARE");
            DictionaryItemAcronym(84, "MORFAC");
            DictionaryItemAcronym(85, "NAVLNE");
            DictionaryItemAcronym(86, "OBSTRN");
            DictionaryItemAcronym(87, "OFSPLF");
            DictionaryItemAcronym(89, "OILBAR");
            DictionaryItemAcronym(88, "OSPARE");
            DictionaryItemAcronym(91, "PILBOP");
            DictionaryItemAcronym(90, "PILPNT");
            DictionaryItemAcronym(92, "PIPARE");
            DictionaryItemAcronym(93, "PIPOHD");
            DictionaryItemAcronym(94, "PIPSOL");
            DictionaryItemAcronym(95, "PONTON");
            DictionaryItemAcronym(96, "PRCARE");
            DictionaryItemAcronym(97, "PRDARE");
            DictionaryItemAcronym(98, "PYLONS");
            DictionaryItemAcronym(99, "RADLNE");
            DictionaryItemAcronym(100, "RADRNG");
            DictionaryItemAcronym(101, "RADRFL");
            DictionaryItemAcronym(102, "RADSTA");
            DictionaryItemAcronym(103, "RTPBCN");
            DictionaryItemAcronym(104, "RDOCAL");
            DictionaryItemAcronym(105, "RDOSTA");
            DictionaryItemAcronym(106, "RAILWY");
            DictionaryItemAcronym(107, "RAPIDS");
            DictionaryItemAcronym(108, "RCRTCL");
            DictionaryItemAcronym(109, "RECTRC");
            DictionaryItemAcronym(110, "RCTLPT");
            DictionaryItemAcronym(112, "RESARE");
            DictionaryItemAcronym(113, "RETRFL");
            DictionaryItemAcronym(114, "RIVERS");
            DictionaryItemAcronym(115, "RIVBNK");
            DictionaryItemAcronym(116, "ROADWY");
            DictionaryItemAcronym(111, "RSCSTA");
            DictionaryItemAcronym(117, "RUNWAY");
            DictionaryItemAcronym(121, "SBDARE");
            DictionaryItemAcronym(119, "SEAARE");
            DictionaryItemAcronym(125, "SILTNK");
            DictionaryItemAcronym(123, "SISTAT");
            DictionaryItemAcronym(124, "SISTAW");
            DictionaryItemAcronym(122, "SLCONS");
            DictionaryItemAcronym(127, "SLOGRD");
            DictionaryItemAcronym(126, "SLOTOP");
            DictionaryItemAcronym(128, "SMCFAC");
            DictionaryItemAcronym(118, "SNDWAV");
            DictionaryItemAcronym(129, "SOUNDG");
            DictionaryItemAcronym(120, "SPLARE");
            DictionaryItemAcronym(130, "SPRING");
            DictionaryItemAcronym(132, "STSLNE");
            DictionaryItemAcronym(133, "SUBTLN");
            DictionaryItemAcronym(134, "SWPARE");
            DictionaryItemAcronym(140, "T_HMON");
            DictionaryItemAcronym(141, "T_NHMN");
            DictionaryItemAcronym(142, "T_TIMS");
            DictionaryItemAcronym(135, "TESARE");
            DictionaryItemAcronym(143, "TIDEWY");
            DictionaryItemAcronym(144, "TOPMAR");
            DictionaryItemAcronym(160, "TS_FEB");
            DictionaryItemAcronym(138, "TS_PAD");
            DictionaryItemAcronym(137, "TS_PNH");
            DictionaryItemAcronym(136, "TS_PRH");
            DictionaryItemAcronym(139, "TS_TIS");
            DictionaryItemAcronym(145, "TSELNE");
            DictionaryItemAcronym(150, "TSEZNE");
            DictionaryItemAcronym(146, "TSSBND");
            DictionaryItemAcronym(147, "TSSCRS");
            DictionaryItemAcronym(148, "TSSLPT");
            DictionaryItemAcronym(149, "TSSRON");
            DictionaryItemAcronym(151, "TUNNEL");
            DictionaryItemAcronym(152, "TWRTPT");
            DictionaryItemAcronym(154, "UNSARE");
            DictionaryItemAcronym(153, "UWTROC");
            DictionaryItemAcronym(155, "VEGATN");
            DictionaryItemAcronym(157, "WATFAL");
            DictionaryItemAcronym(156, "WATTUR");
            DictionaryItemAcronym(158, "WEDKLP");
            DictionaryItemAcronym(159, "WRECKS");
            DictionaryItemAcronym(161, "ARCSLN");
            DictionaryItemAcronym(162, "ASLXIS");
            DictionaryItemAcronym(163, "NEWOBJ");
            // M_PROD is registered like the other M_ acronyms, so it can be found by code 307 or
            // by acronym, although IsAllowed returns false for it.
            DictionaryItemAcronym(307, "M_PROD");
            // All five $ acronyms, codes 500 to 504, are indexed. IsAllowed returns false for
            // $AREAS, $LINES, $CSYMB and $COMPS and true only for $TEXTS.
            DictionaryItemAcronym(500, "$AREAS");
            DictionaryItemAcronym(501, "$LINES");
            DictionaryItemAcronym(502, "$CSYMB");
            DictionaryItemAcronym(503, "$COMPS");
            DictionaryItemAcronym(504, "$TEXTS");
            // Outer guard: an exception escaping the loop is logged as Error0601 and ends the
            // indexing pass early, so aDictionary then holds only the codes handled before it.
            try
            {
                ClassObject obj;

                // Walks codes 1 to 599 in ascending order, a range that contains every code
                // registered above, so every object is visited; an object at code 0 or at 600 and
                // above would stay out of aDictionary. Ascending order also settles ties: if two
                // codes shared an acronym, the lower code would be indexed. The higher one would
                // then be skipped by the ContainsKey test below without any log.
                for (uint code = 1; code < 600; code++)
                {
                    if (cDictionary.ContainsKey(code) == true)
                    {
                        obj = cDictionary[code];
                        // Compares the dictionary key with the code stored on the object. On a
                        // mismatch it prints the object's code, acronym and title to the console
                        // and still goes on to index it.
                        if (code != obj.code)
                            Console.WriteLine(string.Format("Invalid: {0} {1} {2}", obj.code, obj.acronym, obj.title));
                        // An object whose acronym is still null or blank after the acronym pass is
                        // logged as Error0600 and left out of aDictionary. It stays reachable by
                        // code only, and continue moves on to the next code.
                        if (string.IsNullOrWhiteSpace(obj.acronym) == true)
                        {
                            ClassErrors.Write("Error0600", "ClassObjects", $".Initialize ... undefined acronym for object: code='{obj.code}' title='{obj.title}'");
                            continue;
                        }


                        // Skips acronyms already indexed. This is what makes a second Initialize
                        // call leave existing entries untouched, and it lets the first code keep a
                        // shared acronym.
                        if (aDictionary.ContainsKey(obj.acronym) == false)
                        {
                            // With the ContainsKey test just above, Add meets no duplicate key
                            // here. Anything else it throws is logged as Error2248 and the loop
                            // continues with the next code.
                            try
                            {
                                aDictionary.Add(obj.acronym, obj);
                            }
                            catch (Exception e)
                            {
                                ClassErrors.Write("Error2248", "ClassObjects", $".Initialize ... {e}");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0601", "ClassObjects", $".Initialize ... {e}");
            }
        }

        /// <summary>
        /// Creates the object for a code with its title and stores it in cDictionary. A code
        /// already present makes Add throw ArgumentException, which is logged as Error0598 while
        /// the earlier object and title stay in place, so the first registration wins.
        /// </summary>
        private static void DictionaryItemTitle(uint code, string name)
        {
            try
            {
                // The new object is built from only the code and the title; its acronym is
                // attached later by DictionaryItemAcronym.
                cDictionary.Add(code, new ClassObject(code, name));
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0598", "ClassObjects", $".Initialize cDictionary ... {e}");
            }
        }

        /// <summary>
        /// Sets the acronym on the object already stored for a code, and creates nothing. A code
        /// with no object makes the indexer throw KeyNotFoundException, which is logged as
        /// Error0599. It writes only to the object, never to aDictionary, so it must run before the
        /// indexing loop in Initialize for the acronym to be findable.
        /// </summary>
        private static void DictionaryItemAcronym(uint code, string acronym)
        {
            try
            {
                // The indexer reads the stored object and its acronym field is changed in place.
                // The dictionary entry is not replaced, so any reference to the object already
                // held elsewhere sees the new acronym.
                cDictionary[code].acronym = acronym;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0599", "ClassObjects", $".Initialize cDictionary ... {e}");
            }
        }

        /// <summary>
        /// Screens acronyms: false for the ten listed, true for every other string, including
        /// unregistered acronyms and null, since a switch on a null string matches no case. It
        /// consults no dictionary, so it answers the same before and after Initialize. Of the
        /// rejected acronyms, M_PROD, $AREAS, $LINES, $CSYMB and $COMPS are registered by
        /// Initialize; SQUARE, M_HDAT, M_SSOR, M_UNIT and C_STAC are not.
        /// </summary>
        public static bool IsAllowed(string acronym)
        {
            switch (acronym)
            {
                case "SQUARE":
                    return false;
                case "M_HDAT":  // Horizontal datum
                    return false;
                case "M_PROD":  // Production information
                    return false;
                case "M_SSOR":
                    return false;
                case "M_UNIT": // Units of depth measurement and units of distance measurement
                    return false;
                case "C_STAC": // Stacked objects
                    return false;
                case "$AREAS":  // Cartographic area
                    return false;
                case "$LINES":  // Cartographic line
                    return false;
                case "$CSYMB":  // Cartographic symbol
                    return false;
                case "$COMPS": // Compass
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Answers from a fixed list whether an acronym is treated as an area. The lists in
        /// AreaObject, LineObject and PointObject overlap: BRIDGE is in all three, ACHARE is an
        /// area and a point but not a line, COALNE is only a line, SOUNDG only a point, and ARCSLN
        /// is in none. Anything not listed, null included, returns false.
        /// </summary>
        public static bool AreaObject(string acronym)
        {
            switch(acronym)
            {
                case "ACHARE": // Anchorage area
                    return true;
                case "ACHBRT": // Anchor berth
                    return true;
                case "ADMARE": // Administration area (named)
                    return true;
                case "AIRARE": // Airport/airfield
                    return true;
                case "BERTHS": // Berth
                    return true;
                case "BRIDGE": // Bridge
                    return true;
                case "BUAARE": // Built-up area
                    return true;
                case "BUISGL": // Building, single
                    return true; 
                case "CANALS": // Canal
                    return true;
                case "CAUSWY": // Causeway
                    return true;
                case "CBLARE": // Cable area
                    return true;
                case "CHKPNT": // Checkpoint
                    return true;
                case "CONVYR": // Conveyor
                    return true;
                case "CONZNE": // Contiguous zone
                    return true; 
                case "COSARE": // Continental shelf area
                    return true;
                case "CRANES": // Cranes
                    return true;
                case "CTNARE": // Caution area
                    return true;
                case "CTSARE": // Cargo transhipment area
                    return true;
                case "CUSZNE": // Custom zone
                    return true;
                case "DAMCON": // Dam
                    return true;
                case "DEPARE": // Depth area
                    return true;
                case "DOCARE": // Dock area
                    return true;
                case "DMPGRD": // Dumping ground
                    return true;
                case "DRGARE": // Dredged area
                    return true;
                case "DRYDOC": // Dry dock
                    return true;
                case "DWRTPT": // Deep water route part
                    return true;
                case "DYKCON": // Dyke
                    return true;
                case "EXEZNE": // Exclusive economic zone
                    return true;
                case "FAIRWY": // Fairway
                    return true;
                case "FERYRT": // Ferry route
                    return true;
                case "FLODOC": // Floating dock
                    return true;
                case "FORSTC": // Fortified structure
                    return true;
                case "FRPARE": // Free port area
                    return true;
                case "FSHFAC": // Fishing facility
                    return true;
                case "FSHGRD": // Fishing ground
                    return true;
                case "FSHZNE": // Fishery zone
                    return true;
                case "GATCON": // Gate
                    return true; 
                case "GRIDRN": // Gridiron
                    return true;
                case "HRBARE": // Harbour area
                    return true;
                case "HRBFAC": // Harbour facility
                    return true;
                case "HULKES": // Hulk
                    return true;
                case "ICEARE": // Ice area
                    return true;
                case "ICNARE": // Incineration area
                    return true;
                case "ISTZNE": // Inshore traffic zone
                    return true;
                case "LAKARE": // Lake
                    return true;
                case "LNDARE": // Land area
                    return true;
                case "LNDMRK": // Landmark
                    return true;
                case "LNDRGN": // Land region
                    return true;
                case "LOKBSN": // Lock basin
                    return true;
                case "LOGPON": // Log pond
                    return true;
                case "LOCMAG": // Local magnetic anomaly
                    return true;
                case "MAGVAR": // Magnetic variation
                    return true;
                case "MARCUL": // Marine farm/culture
                    return true;
                case "MIPARE": // Military practice area
                    return true;
                case "MORFAC": // Mooring/Warping facility
                    return true;
                // The M_ metadata classes are listed as areas without a comment. Of them, M_NPUB
                // also answers true in PointObject and M_SREL in LineObject.
                case "M_ACCY":
                    return true;
                case "M_COVR":
                    return true;
                case "M_CSCL":
                    return true;
                case "M_HOPA":
                    return true;
                case "M_NPUB":
                    return true;
                case "M_NSYS":
                    return true;
                case "M_QUAL":
                    return true;
                case "M_SDAT":
                    return true;
                case "M_SREL":
                    return true;
                case "M_VDAT":
                    return true;
                case "OBSTRN": // Obstruction
                    return true;
                case "OFSPLF": // Offshore platform
                    return true;
                case "OSPARE": // Offshore production area
                    return true;
                case "PILBOP": // Pilot boarding place
                    return true;
                case "PIPARE": // Pipeline area
                    return true;
                case "PONTON": // Pontoon
                    return true;
                case "PRCARE": // Precautionary area
                    return true; 
                case "PRDARE": // Production/storage area
                    return true;
                case "PYLONS": // Pylon/bridge support
                    return true;
                case "RADRNG": // Radar range
                    return true;
                case "RAPIDS": // Rapids
                    return true;
                case "RCTLPT": // Recommended traffic lane part
                    return true;
                case "RECTRC": // Recommended track
                    return true;
                case "RESARE": // Restricted area
                    return true;
                case "RIVERS": // River
                    return true;
                case "ROADWY": // Road
                    return true;
                case "RUNWAY": // Runway
                    return true;
                case "SBDARE": // Seabed area
                    return true; 
                case "SEAARE": // Sea area
                    return true;
                case "SILTNK": // Silo/tank
                    return true;
                case "SLCONS": // Shoreline construction
                    return true;
                case "SLOGRD": // Sloping ground
                    return true;
                case "SMCFAC": // Small craft facility
                    return true;
                case "SNDWAV": // Sand waves
                    return true;
                case "SUBTLN": // Submarine transit lane
                    return true;
                case "SPLARE": // Sea-plane landing area
                    return true;
                case "SWPARE": // Swept area
                    return true;
                case "T_HMON": // Tide - harmonic prediction
                    return true;
                case "T_NHMN": // Tide - non-harmonic prediction
                    return true;
                case "T_TIMS": // Tide - time series
                    return true;
                case "TESARE": // Territorial sea area
                    return true;
                case "TIDEWY": // Tideway
                    return true;
                case "TS_FEB": // Tidal stream flood ebb
                    return true;
                case "TSEZNE": // Traffic separation zone
                    return true;
                case "TSSCRS": // Traffic separation scheme crossing
                    return true;
                case "TSSLPT": // Traffic separation scheme lane part
                    return true;
                case "TSSRON": // Traffic separation scheme roundabout
                    return true;
                case "TUNNEL": // Tunnel
                    return true;
                case "TWRTPT": // Two-way route part
                    return true;
                case "UNSARE": // Unsurveyed area
                    return true;
                case "VEGATN": // Vegetation
                    return true;
                case "WATTUR": // Water turbulence
                    return true;
                case "WEDKLP": // Weed/Kelp
                    return true;
                case "WRECKS": // Wreck
                    return true;
                // All five TS_ acronyms and the three T_ acronyms return true both here and in
                // PointObject, but none of them is accepted by LineObject.
                case "TS_PAD": // Tidal stream panel data
                    return true;
                case "TS_PNH": // Tidal stream - non-harmonic prediction
                    return true;
                case "TS_PRH": // Tidal stream - harmonic prediction
                    return true;
                case "TS_TIS": // Tidal stream - time series
                    return true ;
            }
            // Reached for any acronym without a case above, including line-only classes such as
            // COALNE and DEPCNT.
            return false;
        }

        /// <summary>
        /// Fixed list of classes treated as lines, returning false for anything unlisted and for
        /// null. Several classes that AreaObject accepts also answer true here, among them DEPARE,
        /// LNDARE and SBDARE, so one acronym can be both an area and a line.
        /// </summary>
        public static bool LineObject(string acronym)
        {
            switch (acronym)
            {
                case "ASLXIS": // Archipelagic sea lane axis
                    return true; 
                case "BERTHS": // Berth
                    return true;
                case "BRIDGE": // Bridge
                    return true;
                case "CANALS": // Canal
                    return true;
                case "CAUSWY": // Causeway
                    return true;
                case "CBLOHD": // Cable, overhead
                    return true;
                case "CBLSUB": // Cable, submarine
                    return true;
                case "COALNE": // Coastline
                    return true;
                case "CONVYR": // Conveyor
                    return true;
                case "DAMCON": // Dam
                    return true;
                case "DEPARE": // Depth area
                    return true;
                case "DEPCNT": // Depth contour
                    return true;
                case "DYKCON": // Dyke
                    return true;
                case "DWRTCL": // Deep water route centerline
                    return true; 
                case "FERYRT": // Ferry route
                    return true;
                case "FLODOC": // Floating dock
                    return true;
                case "FNCLNE": // Fence/wall
                    return true;
                case "FORSTC": // Fortified structure
                    return true;
                case "FSHFAC": // Fishing facility
                    return true;
                case "GATCON": // Gate
                    return true;
                case "LNDARE": // Land area
                    return true;
                case "LNDELV": // Land elevation
                    return true;
                case "LNDMRK": // Landmark
                    return true;
                case "LOCMAG": // Local magnetic anomaly
                    return true;
                case "MAGVAR": // Magnetic variation
                    return true;
                case "MARCUL": // Marine farm/culture
                    return true;
                case "MORFAC": // Mooring/Warping facility
                    return true;
                case "NAVLNE": // Navigation line
                    return true;
                case "OBSTRN": // Obstruction
                    return true;
                case "OILBAR": // Oil barrier
                    return true;
                case "PIPOHD": // Pipeline, overhead
                    return true;
                case "PIPSOL": // Pipeline, submarine/on land
                    return true;
                case "PONTON": // Pontoon
                    return true;
                case "RADLNE": // Radar line
                    return true;
                case "RAILWY": // Railway
                    return true;
                case "RAPIDS": // Rapids
                    return true;
                case "RCRTCL": // Recommended route centerline
                    return true;
                case "RDOCAL": // Radio calling-in point
                    return true;
                case "RECTRC": // Recommended track
                    return true;
                case "RIVERS": // River
                    return true;
                case "ROADWY": // Road
                    return true;
                case "RUNWAY": // Runway
                    return true;
                case "SBDARE": // Seabed area
                    return true;
                case "SLCONS": // Shoreline construction
                    return true;
                case "SLOTOP": // Slope topline
                    return true;
                case "SNDWAV": // Sand waves
                    return true;
                case "STSLNE": // Straight territorial sea baseline
                    return true;
                case "TIDEWY": // Tideway
                    return true;
                case "TSELNE": // Traffic separation line
                    return true;
                case "TSSBND": // Traffic separation scheme boundary
                    return true;
                case "TUNNEL": // Tunnel
                    return true;
                case "VEGATN": // Vegetation
                    return true;
                case "WATFAL": // Waterfall
                    return true;
                case "WATTUR": // Water turbulence
                    return true;
                // M_SREL is the only M_ acronym this list accepts.
                case "M_SREL": // Survey reliability
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Fixed list of classes treated as points, returning false for anything unlisted and for
        /// null. Only this list accepts the beacon, buoy and light classes, SOUNDG, NEWOBJ, the C_
        /// collection acronyms and $TEXTS.
        /// </summary>
        public static bool PointObject(string acronym)
        {
            switch (acronym)
            {
                case "ACHARE": // Anchorage area
                    return true;
                case "ACHBRT": // Anchor berth
                    return true;
                case "AIRARE": // Airport/airfield
                    return true;
                case "BCNCAR": // Beacon, cardinal
                    return true;
                case "BCNISD": // Beacon, isolated danger
                    return true;
                case "BCNLAT": // Beacon, lateral
                    return true;
                case "BCNSAW": // Beacon, safe water
                    return true;
                case "BCNSPP": // Beacon, special purpose/general
                    return true;
                case "BERTHS": // Berth
                    return true;
                case "BOYCAR": // Buoy, cardinal
                    return true;
                case "BOYINB": // Buoy, installation
                    return true;
                case "BOYISD": // Buoy, isolated danger
                    return true;
                case "BOYLAT": // Buoy, lateral
                    return true;
                case "BOYSAW": // Buoy, safe water
                    return true;
                case "BOYSPP": // Buoy, special purpose/general
                    return true;
                case "BRIDGE": // Bridge
                    return true;
                case "BUAARE": // Built-up area
                    return true;
                case "BUISGL": // Building, single
                    return true;
                case "CGUSTA": // Coastguard station
                    return true;
                case "CHKPNT": // Checkpoint
                    return true;
                case "CRANES": // Cranes
                    return true;
                case "CTNARE": // Caution area
                    return true;
                case "CTRPNT": // Control point
                    return true;
                case "CTSARE": // Cargo transhipment area
                    return true;
                case "CURENT": // Current - non-gravitational
                    return true;
                case "DAMCON": // Dam
                    return true;
                case "DAYMAR": // Daymark
                    return true;
                case "DISMAR": // Distance mark
                    return true;
                case "DMPGRD": // Dumping ground
                    return true;
                case "FOGSIG": // Fog signal
                    return true;
                case "FORSTC": // Fortified structure
                    return true;
                case "FSHFAC": // Fishing facility
                    return true;
                case "GATCON": // Gate
                    return true;
                case "GRIDRN": // Gridiron
                    return true;
                case "HRBFAC": // Harbour facility
                    return true;
                case "HULKES": // Hulk
                    return true;
                case "ICNARE": // Incineration area
                    return true;
                case "LIGHTS": // Light
                    return true;
                case "LITFLT": // Light float
                    return true;
                case "LITVES": // Light vessel
                    return true;
                case "LNDARE": // Land area
                    return true;
                case "LNDELV": // Land elevation
                    return true;
                case "LNDRGN": // Land region
                    return true;
                case "LNDMRK": // Landmark
                    return true;
                case "LOCMAG": // Local magnetic anomaly
                    return true;
                case "LOGPON": // Log pond
                    return true;
                case "MAGVAR": // Magnetic variation
                    return true;
                case "MARCUL": // Marine farm/culture
                    return true;
                case "MIPARE": // Military practice area
                    return true;
                case "MORFAC": // Mooring/Warping facility
                    return true;
                // NEWOBJ answers true only here among the three classifiers, although
                // HasAreaLineStyle also lists it.
                case "NEWOBJ": // New object
                    return true;
                case "M_NPUB": // Nautical publication information
                    return true;
                case "OBSTRN": // Obstruction
                    return true;
                case "OFSPLF": // Offshore platform
                    return true;
                case "PILBOP": // Pilot boarding place
                    return true;
                case "PILPNT": // Pile
                    return true;
                case "PIPARE": // Pipeline area
                    return true;
                case "PIPSOL": // Pipeline, submarine/on land
                    return true;
                case "PRCARE": // Precautionary area
                    return true;
                case "PRDARE": // Production/storage area
                    return true;
                case "PYLONS": // Pylon/bridge support
                    return true;
                case "RADRFL": // Radar reflector
                    return true;
                case "RADSTA": // Radar station
                    return true;
                case "RAPIDS": // Rapids
                    return true;
                case "RCTLPT": // Recommended traffic lane part
                    return true;
                case "RDOCAL": // Radio calling-in point
                    return true;
                case "RDOSTA": // Radio station
                    return true;
                case "RETRFL": // Retro-reflector
                    return true;
                case "ROADWY": // Road
                    return true;
                case "RSCSTA": // Rescue station
                    return true;
                case "RTPBCN": // Radar transponder beacon
                    return true;
                case "RUNWAY": // Runway
                    return true;
                case "SBDARE": // Seabed area
                    return true;
                case "SEAARE": // Sea area
                    return true;
                case "SILTNK": // Silo/tank
                    return true;
                case "SISTAT": // Signal station, traffic
                    return true;
                case "SISTAW": // Signal station, warning
                    return true;
                case "SLCONS": // Shoreline construction
                    return true;
                case "SLOGRD": // Sloping ground
                    return true;
                case "SMCFAC": // Small craft facility
                    return true;
                case "SNDWAV": // Sand waves
                    return true;
                case "SOUNDG": // Sounding
                    return true;
                case "SPLARE": // Sea-plane landing area
                    return true;
                case "SPRING": // Spring
                    return true;
                case "TOPMAR": // Topmark
                    return true;
                case "T_HMON": // Tide - harmonic prediction
                    return true;
                case "T_NHMN": // Tide - non-harmonic prediction
                    return true;
                case "T_TIMS": // Tide - time series
                    return true;
                case "TS_FEB": // Tidal stream flood ebb
                    return true;
                case "TS_PAD": // Tidal stream panel data
                    return true;
                case "TS_PNH": // Tidal stream - non-harmonic prediction
                    return true;
                case "TS_PRH": // Tidal stream - harmonic prediction
                    return true;
                case "TS_TIS": // Tidal stream - time series
                    return true ;
                case "TUNNEL": // Tunnel
                    return true;
                case "UWTROC": // Underwater/awash rock
                    return true;
                case "VEGATN": // Vegetation
                    return true;
                case "WATFAL": // Waterfall
                    return true;
                case "WATTUR": // Water turbulence
                    return true;
                case "WEDKLP": // Weed/Kelp
                    return true;
                case "WRECKS": // Wreck
                    return true;
                // The C_ acronyms, codes 400 and 401 in Initialize, are accepted only as points,
                // and IsAllowed lets them through. C_STAC is rejected by IsAllowed and appears in
                // none of the classifiers.
                case "C_AGGR": // Aggregation
                    return true;
                case "C_ASSO": // Association
                    return true;
                // $TEXTS is the only $ acronym any classifier accepts, in line with IsAllowed,
                // which rejects the other four.
                case "$TEXTS":
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Answers from its own fixed list, not derived from AreaObject. It includes ARCSLN and
        /// NEWOBJ, for which AreaObject returns false, and leaves out some AreaObject accepts, such
        /// as FSHZNE, HRBARE and SEAARE. Like the other classifiers, it reads no dictionary and
        /// answers the same before and after Initialize.
        /// </summary>
        public static bool HasAreaLineStyle(string acronym)
        {
            switch (acronym)
            {
                // The stacked case labels all fall through to the single return true below, which
                // C# allows because none of them has statements of its own. Adding an acronym to
                // the set means adding one more label to this group.
                case "ADMARE":  // Administration area (named)
                case "ACHARE":  // Anchorage area
                case "ACHBRT":  // Anchor berth
                case "AIRARE":  // Airport/airfield
                case "ARCSLN":  // Archipelagic sea lane
                case "BRIDGE":  // Bridge
                case "BUAARE":  // Built-up area
                case "BUISGL":  // Building, single
                case "CANALS":  // Canal
                case "CAUSWY":  // Causeway
                case "CBLARE":  // Cable area
                case "CONVYR":  // Conveyor
                case "CRANES":  // Cranes
                case "CTNARE":  // Caution area
                case "CTSARE":  // Cargo transhipment area
                case "DAMCON":  // Dam
                case "DEPARE":  // Depth area
                case "DMPGRD":  // Dumping ground
                case "DOCARE":  // Dock area
                case "DRYDOC":  // Dry dock
                case "DWRTPT":  // Deep water route part
                case "DYKCON":  // Dyke
                case "FAIRWY":  // Fairway
                case "FERYRT":  // Ferry route
                case "FLODOC":  // Floating dock
                case "FORSTC":  // Fortified structure
                case "FSHFAC":  // Fishing facility
                case "FSHGRD":  // Fishing ground
                case "GATCON":  // Gate
                case "HULKES":  // Hulk
                case "ICNARE":  // Incineration area
                case "ISTZNE":  // Inshore traffic zone
                case "LAKARE":  // Lake
                case "LNDMRK":  // Landmark
                case "LOCMAG":  // Local magnetic anomaly
                case "LOGPON":  // Log pond
                case "LOKBSN":  // Lock basin
                case "M_NSYS":  // Navigation system of marks
                case "M_QUAL":  // Quality of data
                case "MARCUL":  // Marine farm/culture
                case "MIPARE":  // Military practice area
                case "MORFAC":  // Mooring/Warping facility
                case "NEWOBJ":  // New object
                case "OBSTRN":  // Obstruction
                case "OFSPLF":  // Offshore platform
                case "OSPARE":  // Offshore production area
                case "PILBOP":  // Pilot boarding place
                case "PIPARE":  // Pipeline area
                case "PONTON":  // Pontoon
                case "PRDARE":  // Production/storage area
                case "PYLONS":  // Pylon/bridge support
                case "RECTRC":  // Recommended track
                case "RESARE":  // Restricted area
                case "RIVERS":  // River
                case "ROADWY":  // Road
                case "RUNWAY":  // Runway
                case "SBDARE":  // Seabed area
                case "SILTNK":  // Silo/tank
                case "SLOGRD":  // Sloping ground
                case "SMCFAC":  // Small craft facility
                case "SNDWAV":  // Sand waves
                case "SPLARE":  // Sea-plane landing area
                case "SUBTLN":  // Submarine transit lane
                case "SWPARE":  // Swept area
                case "T_HMON":  // Tide - harmonic prediction
                case "T_NHMN":  // Tide - non-harmonic prediction
                case "T_TIMS":  // Tide - time series
                case "TS_FEB":  // Tidal stream flood ebb
                case "TS_PAD":  // Tidal stream panel data
                case "TS_PNH":  // Tidal stream - non-harmonic prediction
                case "TS_PRH":  // Tidal stream - harmonic prediction
                case "TS_TIS":  // Tidal stream - time series
                case "TUNNEL":  // Tunnel
                case "TWRTPT":  // Two-way route part
                case "UNSARE":  // Unsurveyed area
                case "VEGATN":  // Vegetation
                case "WATTUR":  // Water turbulence
                case "WEDKLP":  // Weed/Kelp
                    return true;
            }
            // Reached for every acronym outside the group, including null and strings that were
            // never registered.
            return false;
        }
    }
}
