/*
 * Builds two lookup tables for chart feature attributes and unpacks one feature record's attribute
 * values into named static strings. AInitialize fills aDictionary, which maps a numeric code to a
 * ClassAttribute holding that code, a title and an acronym. It works in three passes: add entries,
 * attach acronyms, then check them. Through VInitialize it also fills vDictionary, which maps an
 * acronym to a semicolon-separated run of value codes and labels. GetAttributeValues takes a
 * ClassFRID, blanks the a_ fields and copies each ATTF value into the field named after its
 * acronym, so the fields describe only the most recent record. FindAttribute, GetCode, GetAcronym
 * and GetTitle translate between codes, acronyms and titles, and they find nothing until
 * AInitialize has run. GetType maps an acronym or a code to a one-letter type code, and IsAllowed
 * screens acronyms against a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MarinePlotter
{
    /// <summary>
    /// Static holder for the tables and the per-record value fields. Every member is static, so the
    /// whole program shares one aDictionary, one vDictionary and one set of a_ fields. The tables
    /// are filled in place by AInitialize and then only read, while the a_ fields are rewritten on
    /// each GetAttributeValues call.
    /// </summary>
    public static class ClassAttributes
    {
        /// <summary>
        /// Builds the code table in three guarded stages. First it adds each entry with its code
        /// and title. Then it attaches each acronym by looking the entry up again by code. Last it
        /// scans keys 1 to 599 and logs any entry whose code, acronym or title is inconsistent.
        /// Each stage has its own try/catch, so a failure is logged, the stage stops there, and the
        /// next stage still runs on whatever was built. No exception leaves the method; callers
        /// learn of problems only through ClassErrors output and the contents of aDictionary.
        /// </summary>
        public static void AInitialize()
        {
            // Domains are filled before the early return below, so even a call on an already
            // populated code table gives VInitialize its chance to run. VInitialize has its own
            // count guard, so a repeated AInitialize costs two Count checks and adds nothing.
            // VInitialize is private and this is its only caller, so vDictionary is filled only
            // through AInitialize.
            VInitialize();

            // Any entry at all counts as initialized. If an earlier call stopped partway, for
            // example on a duplicate key, the table stays partial. Later calls return here without
            // retrying, and that partial table is what GetAttributeValues and the lookups then see
            // for the rest of the run.
            if (aDictionary.Count > 0)
                return;

            // LIST OF ATTRIBUTES: IEC1174_3: S-57 Appendix A: Chapter 1 Annex A

            // Acronym Code Attribute  Type Domain
            // --------------------------------------------------------------------------------

            uint i = 0;
            // Each Add assigns the code to i inside its own argument list, so i already holds the
            // code being added when the constructor or Add throws. A duplicate key makes
            // SortedDictionary.Add throw ArgumentException, which ends this block: the failing
            // code is logged and no later entry in the block is added. Codes are added out of
            // numeric order (188 follows 66, 400 follows 98, the 300s sit among the 100s); the
            // sorted dictionary orders keys itself, so only uniqueness matters. Codes 50, 89, 96,
            // 128, 129 and 189 get no entry, so every lookup for them comes back empty.
            try
            {
                // 1 AGENCY Agency responsible for production 
                aDictionary.Add(i = 1, new ClassAttribute(true, i, "Agency responsible for production"));
                // 2 BCNSHP Beacon shape 
                aDictionary.Add(i = 2, new ClassAttribute(true, i, "Beacon shape"));
                // 3 BUISHP Building shape
                aDictionary.Add(i = 3, new ClassAttribute(true, i, "Building shape"));
                // 4 BOYSHP Buoy shape 
                aDictionary.Add(i = 4, new ClassAttribute(true, i, "Buoy shape"));
                // 5 BURDEP Buried depth
                aDictionary.Add(i = 5, new ClassAttribute(true, i, "Buried depth"));
                // 6 CALSGN Call sign 
                aDictionary.Add(i = 6, new ClassAttribute(true, i, "Call sign"));
                // 7 CATAIR Category of airport/airfield
                aDictionary.Add(i = 7, new ClassAttribute(true, i, "Category of airport/airfield"));
                // 8 CATACH Category of anchorage
                aDictionary.Add(i = 8, new ClassAttribute(true, i, "Category of anchorage"));
                // 9 CATBRG Category of bridge 
                aDictionary.Add(i = 9, new ClassAttribute(true, i, "Category of bridge"));
                // 10 CATBUA Category of built-up area 
                aDictionary.Add(i = 10, new ClassAttribute(true, i, "Category of built-up area"));
                // 11 CATCBL Category of cable 
                aDictionary.Add(i = 11, new ClassAttribute(true, i, "Category of cable"));
                // 12 CATCAN Category of canal 
                aDictionary.Add(i = 12, new ClassAttribute(true, i, "Category of canal"));
                // 13 CATCAM Category of cardinal mark 
                aDictionary.Add(i = 13, new ClassAttribute(true, i, "Category of cardinal mark"));
                // 14 CATCHP Category of checkpoint
                aDictionary.Add(i = 14, new ClassAttribute(true, i, "Category of checkpoint"));
                // 15 CATCOA Category of coastline
                aDictionary.Add(i = 15, new ClassAttribute(true, i, "Category of coastline"));
                // 16 CATCTR Category of control point 
                aDictionary.Add(i = 16, new ClassAttribute(true, i, "Category of control point"));
                // 17 CATCON Category of conveyor 
                aDictionary.Add(i = 17, new ClassAttribute(true, i, "Category of conveyor"));
                // 18 CATCOV Category of coverage
                aDictionary.Add(i = 18, new ClassAttribute(true, i, "Category of coverage"));
                // 19 CATCRN Category of crane
                aDictionary.Add(i = 19, new ClassAttribute(true, i, "Category of crane"));
                // 20 CATDAM Category of dam 
                aDictionary.Add(i = 20, new ClassAttribute(true, i, "Category of dam"));
                // 21 CATDIS Category of distance mark 
                aDictionary.Add(i = 21, new ClassAttribute(true, i, "Category of distance mark"));
                // 22 CATDOC Category of dock 
                aDictionary.Add(i = 22, new ClassAttribute(true, i, "Category of dock"));
                // 23 CATDPG Category of dumping ground 
                aDictionary.Add(i = 23, new ClassAttribute(true, i, "Category of dumping ground"));
                // 24 CATFNC Category of fence/wall
                aDictionary.Add(i = 24, new ClassAttribute(true, i, "Category of fence/wall"));
                // 25 CATFRY Category of ferry
                aDictionary.Add(i = 25, new ClassAttribute(true, i, "Category of ferry"));
                // 26 CATFIF Category of fishing facility 
                aDictionary.Add(i = 26, new ClassAttribute(true, i, "Category of fishing facility"));
                // 27 CATFOG Category of fog signal
                aDictionary.Add(i = 27, new ClassAttribute(true, i, "Category of fog signal"));
                // 28 CATFOR Category of fortified structure
                aDictionary.Add(i = 28, new ClassAttribute(true, i, "Category of fortified structure"));
                // 29 CATGAT Category of gate
                aDictionary.Add(i = 29, new ClassAttribute(true, i, "Category of gate"));
                // 30 CATHAF Category of harbour facility 
                aDictionary.Add(i = 30, new ClassAttribute(true, i, "Category of harbour facility"));
                // 31 CATHLK Category of hulk 
                aDictionary.Add(i = 31, new ClassAttribute(true, i, "Category of hulk"));
                // 32 CATICE Category of ice 
                aDictionary.Add(i = 32, new ClassAttribute(true, i, "Category of ice"));
                // 33 CATINB Category of installation buoy
                aDictionary.Add(i = 33, new ClassAttribute(true, i, "Category of installation buoy"));
                // 34 CATLND Category of land region 
                aDictionary.Add(i = 34, new ClassAttribute(true, i, "Category of land region"));
                // 35 CATLMK Category of landmark
                aDictionary.Add(i = 35, new ClassAttribute(true, i, "Category of landmark"));
                // 36 CATLAM Category of lateral mark
                aDictionary.Add(i = 36, new ClassAttribute(true, i, "Category of lateral mark"));
                // 37 CATLIT Category of light
                aDictionary.Add(i = 37, new ClassAttribute(true, i, "Category of light"));
                // 38 CATMFA Category of marine farm/culture
                aDictionary.Add(i = 38, new ClassAttribute(true, i, "Category of marine farm/culture"));
                // 39 CATMPA Category of military practice area 
                aDictionary.Add(i = 39, new ClassAttribute(true, i, "Category of military practice area"));
                // 40 CATMOR Category of mooring/warping facility 
                aDictionary.Add(i = 40, new ClassAttribute(true, i, "Category of mooring/warping facility"));
                // 41 CATNAV Category of navigation line
                aDictionary.Add(i = 41, new ClassAttribute(true, i, "Category of navigation line"));
                // 42 CATOBS Category of obstruction
                aDictionary.Add(i = 42, new ClassAttribute(true, i, "Category of obstruction"));
                // 43 CATOFP Category of offshore platform 
                aDictionary.Add(i = 43, new ClassAttribute(true, i, "Category of offshore platform"));
                // 44 CATOLB Category of oil barrier 
                aDictionary.Add(i = 44, new ClassAttribute(true, i, "Category of oil barrier"));
                // 45 CATPLE Category of pile
                aDictionary.Add(i = 45, new ClassAttribute(true, i, "Category of pile"));
                // 46 CATPIL Category of pilot boarding place
                aDictionary.Add(i = 46, new ClassAttribute(true, i, "Category of pilot boarding place"));
                // 47 CATPIP Category of pipeline/pipe 
                aDictionary.Add(i = 47, new ClassAttribute(true, i, "Category of pipeline/pipe"));
                // 48 CATPRA Category of production area 
                aDictionary.Add(i = 48, new ClassAttribute(true, i, "Category of production area"));
                // 49 CATPYL Category of pylon
                aDictionary.Add(i = 49, new ClassAttribute(true, i, "Category of pylon"));
                // 51 CATRAS Category of radar station
                aDictionary.Add(i = 51, new ClassAttribute(true, i, "Category of radar station"));
                // 52 CATRTB Category of radar transponder beacon
                aDictionary.Add(i = 52, new ClassAttribute(true, i, "Category of radar transponder beacon"));
                // 53 CATROS Category of radio station 
                aDictionary.Add(i = 53, new ClassAttribute(true, i, "Category of radio station"));
                // 54 CATTRK Category of recommended track
                aDictionary.Add(i = 54, new ClassAttribute(true, i, "Category of recommended track"));
                // 55 CATRSC Category of rescue station 
                aDictionary.Add(i = 55, new ClassAttribute(true, i, "Category of rescue station"));
                // 56 CATREA Category of restricted area 
                aDictionary.Add(i = 56, new ClassAttribute(true, i, "Category of restricted area"));
                // 57 CATROD Category of road 
                aDictionary.Add(i = 57, new ClassAttribute(true, i, "Category of road"));
                // 58 CATRUN Category of runway 
                aDictionary.Add(i = 58, new ClassAttribute(true, i, "Category of runway"));
                // 59 CATSEA Category of sea area 
                aDictionary.Add(i = 59, new ClassAttribute(true, i, "Category of sea area"));
                // 60 CATSLC Category of shoreline construction 
                aDictionary.Add(i = 60, new ClassAttribute(true, i, "Category of shoreline construction"));
                // 61 CATSIT Category of signal station, traffic 
                aDictionary.Add(i = 61, new ClassAttribute(true, i, "Category of signal station, traffic"));
                // 62 CATSIW Category of signal station, warning 
                aDictionary.Add(i = 62, new ClassAttribute(true, i, "Category of signal station, warning"));
                // 63 CATSIL Category of silo/tank
                aDictionary.Add(i = 63, new ClassAttribute(true, i, "Category of silo/tank"));
                // 64 CATSLO Category of slope
                aDictionary.Add(i = 64, new ClassAttribute(true, i, "Category of slope"));
                // 65 CATSCF Category of small craft facility 
                aDictionary.Add(i = 65, new ClassAttribute(true, i, "Category of small craft facility"));
                // 66 CATSPM Category of special purpose mark
                aDictionary.Add(i = 66, new ClassAttribute(true, i, "Category of special purpose mark"));
                // 188 CAT_TS Category of Tidal Stream
                aDictionary.Add(i = 188, new ClassAttribute(true, i, "Category of Tidal Stream"));
                // 67 CATTSS Category of Traffic Separation Scheme 
                aDictionary.Add(i = 67, new ClassAttribute(true, i, "Category of Traffic Separation Scheme"));
                // 68 CATVEG Category of vegetation
                aDictionary.Add(i = 68, new ClassAttribute(true, i, "Category of vegetation"));
                // 69 CATWAT Category of water turbulence 
                aDictionary.Add(i = 69, new ClassAttribute(true, i, "Category of water turbulence"));
                // 70 CATWED Category of weed/kelp
                aDictionary.Add(i = 70, new ClassAttribute(true, i, "Category of weed/kelp"));
                // 71 CATWRK Category of wreck 
                aDictionary.Add(i = 71, new ClassAttribute(true, i, "Category of wreck"));
                // 72 CATZOC Category of zone of confidence in data 
                aDictionary.Add(i = 72, new ClassAttribute(true, i, "Category of zone of confidence in data"));
                // 73 $SPACE Character spacing 
                aDictionary.Add(i = 73, new ClassAttribute(true, i, "Character spacing"));
                // 74 $CHARS Character specification 
                aDictionary.Add(i = 74, new ClassAttribute(true, i, "Character specification"));
                // 75 COLOUR Colour 
                aDictionary.Add(i = 75, new ClassAttribute(true, i, "Colour"));
                // 76 COLPAT Colour pattern 
                aDictionary.Add(i = 76, new ClassAttribute(true, i, "Colour pattern"));
                // 77 COMCHA Communication channel 
                aDictionary.Add(i = 77, new ClassAttribute(true, i, "Communication channel"));
                // 78 $CSIZE Compass size 
                aDictionary.Add(i = 78, new ClassAttribute(true, i, "Compass size"));
                // 79 CPDATE Compilation date 
                aDictionary.Add(i = 79, new ClassAttribute(true, i, "Compilation date"));
                // 80 CSCALE Compilation scale
                aDictionary.Add(i = 80, new ClassAttribute(true, i, "Compilation scale"));
                // 81 CONDTN Condition 
                aDictionary.Add(i = 81, new ClassAttribute(true, i, "Condition"));
                // 82 CONRAD Conspicuous, radar
                aDictionary.Add(i = 82, new ClassAttribute(true, i, "Conspicuous, radar"));
                // 83 CONVIS Conspicuous, visually
                aDictionary.Add(i = 83, new ClassAttribute(true, i, "Conspicuous, visually"));
                // 84 CURVEL Current velocity
                aDictionary.Add(i = 84, new ClassAttribute(true, i, "Current velocity"));
                // 85 DATEND Date end
                aDictionary.Add(i = 85, new ClassAttribute(true, i, "Date end"));
                // 86 DATSTA Date start 
                aDictionary.Add(i = 86, new ClassAttribute(true, i, "Date start"));
                // 87 DRVAL1 Depth range value 1 
                aDictionary.Add(i = 87, new ClassAttribute(true, i, "Depth range value 1"));
                // 88 DRVAL2 Depth range value 2
                aDictionary.Add(i = 88, new ClassAttribute(true, i, "Depth range value 2"));
                // 90 ELEVAT Elevation
                aDictionary.Add(i = 90, new ClassAttribute(true, i, "Elevation"));
                // 91 ESTRNG Estimated range of transmission
                aDictionary.Add(i = 91, new ClassAttribute(true, i, "Estimated range of transmission"));
                // 92 EXCLIT Exhibition condition of light 
                aDictionary.Add(i = 92, new ClassAttribute(true, i, "Exhibition condition of light"));
                // 93 EXPSOU Exposition of sounding 
                aDictionary.Add(i = 93, new ClassAttribute(true, i, "Exposition of sounding"));
                // 94 FUNCTN Function 
                aDictionary.Add(i = 94, new ClassAttribute(true, i, "Function"));
                // 95 HEIGHT Height
                aDictionary.Add(i = 95, new ClassAttribute(true, i, "Height"));
                // 97 HORACC Horizontal accuracy 
                aDictionary.Add(i = 97, new ClassAttribute(true, i, "Horizontal accuracy"));
                // 98 HORCLR Horizontal clearance 
                aDictionary.Add(i = 98, new ClassAttribute(true, i, "Horizontal clearance"));
                // 400 HORDAT Horizontal datum
                aDictionary.Add(i = 400, new ClassAttribute(true, i, "Horizontal datum"));
                // 99 HORLEN Horizontal length
                aDictionary.Add(i = 99, new ClassAttribute(true, i, "Horizontal length"));
                // 100 HORWID Horizontal width 
                aDictionary.Add(i = 100, new ClassAttribute(true, i, "Horizontal width"));
                // 101 ICEFAC Ice factor 
                aDictionary.Add(i = 101, new ClassAttribute(true, i, "Ice factor"));
                // 102 INFORM Information
                aDictionary.Add(i = 102, new ClassAttribute(true, i, "Information"));
                // 103 JRSDTN Jurisdiction
                aDictionary.Add(i = 103, new ClassAttribute(true, i, "Jurisdiction"));
                // 300 NINFOM Information in national language
                aDictionary.Add(i = 300, new ClassAttribute(true, i, "Information in national language"));
                // 104 $JUSTH Justification - horizontal 
                aDictionary.Add(i = 104, new ClassAttribute(true, i, "Justification - horizontal"));
                // 105 $JUSTV Justification - vertical 
                aDictionary.Add(i = 105, new ClassAttribute(true, i, "Justification - vertical"));
                // 106 LIFCAP Lifting capacity 
                aDictionary.Add(i = 106, new ClassAttribute(true, i, "Lifting capacity"));
                // 107 LITCHR Light characteristic 
                aDictionary.Add(i = 107, new ClassAttribute(true, i, "Light characteristic"));
                // 108 LITVIS Light visibility 
                aDictionary.Add(i = 108, new ClassAttribute(true, i, "Light visibility"));
                // 109 MARSYS System of navigational marks 
                aDictionary.Add(i = 109, new ClassAttribute(true, i, "System of navigational marks"));
                // 110 MLTYLT Multiplicity of lights
                aDictionary.Add(i = 110, new ClassAttribute(true, i, "Multiplicity of lights"));
                // 111 NATION Nationality
                aDictionary.Add(i = 111, new ClassAttribute(true, i, "Nationality"));
                // 112 NATCON Nature of construction
                aDictionary.Add(i = 112, new ClassAttribute(true, i, "Nature of construction"));
                // 113 NATSUR Nature of surface 
                aDictionary.Add(i = 113, new ClassAttribute(true, i, "Nature of surface"));
                // 114 NATQUA Nature of surface - qualifying terms 
                aDictionary.Add(i = 114, new ClassAttribute(true, i, "Nature of surface - qualifying terms"));
                // 115 NMDATE Notice to Mariners date 
                aDictionary.Add(i = 115, new ClassAttribute(true, i, "Notice to Mariners date"));
                // 116 OBJNAM Object name
                aDictionary.Add(i = 116, new ClassAttribute(true, i, "Object name"));
                // 301 NOBJNM Object name in national language
                aDictionary.Add(i = 301, new ClassAttribute(true, i, "Object name in national language"));
                // 117 ORIENT Orientation
                aDictionary.Add(i = 117, new ClassAttribute(true, i, "Orientation"));
                // 118 PEREND Periodic date end 
                aDictionary.Add(i = 118, new ClassAttribute(true, i, "Periodic date end"));
                // 119 PERSTA Periodic date start 
                aDictionary.Add(i = 119, new ClassAttribute(true, i, "Periodic date start"));
                // 120 PICREP Pictorial representation
                aDictionary.Add(i = 120, new ClassAttribute(true, i, "Pictorial representation"));
                // 121 PILDST Pilot district
                aDictionary.Add(i = 121, new ClassAttribute(true, i, "Pilot district"));
                // 302 NPLDST Pilot district in national language
                aDictionary.Add(i = 302, new ClassAttribute(true, i, "Pilot district in national language"));
                // 401 POSACC Positional Accuracy
                aDictionary.Add(i = 401, new ClassAttribute(true, i, "Positional Accuracy"));
                // 122 PRCTRY Producing country
                aDictionary.Add(i = 122, new ClassAttribute(true, i, "Producing country"));
                // 123 PRODCT Product
                aDictionary.Add(i = 123, new ClassAttribute(true, i, "Product"));
                // 124 PUBREF Publication reference
                aDictionary.Add(i = 124, new ClassAttribute(true, i, "Publication reference"));
                // 402 QUAPOS Quality of position 
                aDictionary.Add(i = 402, new ClassAttribute(true, i, "Quality of position"));
                // 125 QUASOU Quality of sounding measurement 
                aDictionary.Add(i = 125, new ClassAttribute(true, i, "Quality of sounding measurement"));
                // 126 RADWAL Radar wave length 
                aDictionary.Add(i = 126, new ClassAttribute(true, i, "Radar wave length"));
                // 127 RADIUS Radius
                aDictionary.Add(i = 127, new ClassAttribute(true, i, "Radius"));
                // 130 RYRMGV Reference year for magnetic variation 
                aDictionary.Add(i = 130, new ClassAttribute(true, i, "Reference year for magnetic variation"));
                // 131 RESTRN Restriction
                aDictionary.Add(i = 131, new ClassAttribute(true, i, "Restriction"));
                // 132 SCAMAX Scale maximum 
                aDictionary.Add(i = 132, new ClassAttribute(true, i, "Scale maximum"));
                // 133 SCAMIN Scale minimum 
                aDictionary.Add(i = 133, new ClassAttribute(true, i, "Scale minimum"));
                // 134 SCVAL1 Scale value one 
                aDictionary.Add(i = 134, new ClassAttribute(true, i, "Scale value one"));
                // 135 SCVAL2 Scale value two 
                aDictionary.Add(i = 135, new ClassAttribute(true, i, "Scale value two"));
                // 136 SECTR1 Sector limit one
                aDictionary.Add(i = 136, new ClassAttribute(true, i, "Sector limit one"));
                // 137 SECTR2 Sector limit two
                aDictionary.Add(i = 137, new ClassAttribute(true, i, "Sector limit two"));
                // 138 SHIPAM Shift parameters 
                aDictionary.Add(i = 138, new ClassAttribute(true, i, "Shift parameters"));
                // 139 SIGFRQ Signal frequency 
                aDictionary.Add(i = 139, new ClassAttribute(true, i, "Signal frequency"));
                // 140 SIGGEN Signal generation 
                aDictionary.Add(i = 140, new ClassAttribute(true, i, "Signal generation"));
                // 141 SIGGRP Signal group 
                aDictionary.Add(i = 141, new ClassAttribute(true, i, "Signal group"));
                // 142 SIGPER Signal period 
                aDictionary.Add(i = 142, new ClassAttribute(true, i, "Signal period"));
                // 143 SIGSEQ Signal sequence 
                aDictionary.Add(i = 143, new ClassAttribute(true, i, "Signal sequence"));
                // 144 SOUACC Sounding accuracy 
                aDictionary.Add(i = 144, new ClassAttribute(true, i, "Sounding accuracy"));
                // 145 SDISMX Sounding distance - maximum 
                aDictionary.Add(i = 145, new ClassAttribute(true, i, "Sounding distance - maximum"));
                // 146 SDISMN Sounding distance - minimum 
                aDictionary.Add(i = 146, new ClassAttribute(true, i, "Sounding distance - minimum"));
                // 147 SORDAT Source date
                aDictionary.Add(i = 147, new ClassAttribute(true, i, "Source date"));
                // 148 SORIND Source indication
                aDictionary.Add(i = 148, new ClassAttribute(true, i, "Source indication"));
                // 149 STATUS Status
                aDictionary.Add(i = 149, new ClassAttribute(true, i, "Status"));
                // 150 SURATH Survey authority 
                aDictionary.Add(i = 150, new ClassAttribute(true, i, "Survey authority"));
                // 151 SUREND Survey date - end 
                aDictionary.Add(i = 151, new ClassAttribute(true, i, "Survey date - end"));
                // 152 SURSTA Survey date - start 
                aDictionary.Add(i = 152, new ClassAttribute(true, i, "Survey date - start"));
                // 153 SURTYP Survey type 
                aDictionary.Add(i = 153, new ClassAttribute(true, i, "Survey type"));
                // 154 $SCALE Symbol scaling factor
                aDictionary.Add(i = 154, new ClassAttribute(true, i, "Symbol scaling factor"));
                // 155 $SCODE Symbolization code 
                aDictionary.Add(i = 155, new ClassAttribute(true, i, "Symbolization code"));
                // 156 TECSOU Technique of sounding measurement 
                aDictionary.Add(i = 156, new ClassAttribute(true, i, "Technique of sounding measurement"));
                // 157 $TXSTR Text string
                aDictionary.Add(i = 157, new ClassAttribute(true, i, "Text string"));
                // 303 $NTXST Text string in national language 
                aDictionary.Add(i = 303, new ClassAttribute(true, i, "Text string in national language"));
                // 158 TXTDSC Textual description
                aDictionary.Add(i = 158, new ClassAttribute(true, i, "Textual description"));
                // 304 NTXTDS Textual description in national language 
                aDictionary.Add(i = 304, new ClassAttribute(true, i, "Textual description in national language"));
                // 159 TS_TSP Tidal stream - panel values
                aDictionary.Add(i = 159, new ClassAttribute(true, i, "Tidal stream - panel values"));
                // 160 TS_TSV Tidal stream, current - time series values
                aDictionary.Add(i = 160, new ClassAttribute(true, i, "Tidal stream, current - time series values"));
                // 161 T_ACWL Tide - accuracy of water level 
                aDictionary.Add(i = 161, new ClassAttribute(true, i, "Tide - accuracy of water level"));
                // 162 T_HWLW Tide - high and low water values 
                aDictionary.Add(i = 162, new ClassAttribute(true, i, "Tide - high and low water values"));
                // 163 T_MTOD Tide - method of tidal prediction 
                aDictionary.Add(i = 163, new ClassAttribute(true, i, "Tide - method of tidal prediction"));
                // 164 T_THDF Tide - time and height differences 
                aDictionary.Add(i = 164, new ClassAttribute(true, i, "Tide - time and height differences"));
                // 166 T_TSVL Tide - time series values
                aDictionary.Add(i = 166, new ClassAttribute(true, i, "Tide - time series values"));
                // 167 T_VAHC Tide - value of harmonic constituents 
                aDictionary.Add(i = 167, new ClassAttribute(true, i, "Tide - value of harmonic constituents"));
                // 165 T_TINT Tide, current - time interval of values 
                aDictionary.Add(i = 165, new ClassAttribute(true, i, "Tide, current - time interval of values"));
                // 168 TIMEND Time end
                aDictionary.Add(i = 168, new ClassAttribute(true, i, "Time end"));
                // 169 TIMSTA Time start 
                aDictionary.Add(i = 169, new ClassAttribute(true, i, "Time start"));
                // 170 $TINTS Tint
                aDictionary.Add(i = 170, new ClassAttribute(true, i, "Tint"));
                // 171 TOPSHP Topmark/daymark shape 
                aDictionary.Add(i = 171, new ClassAttribute(true, i, "Topmark/daymark shape"));
                // 172 TRAFIC Traffic flow
                aDictionary.Add(i = 172, new ClassAttribute(true, i, "Traffic flow"));
                // 173 VALACM Value of annual change in magnetic variation 
                aDictionary.Add(i = 173, new ClassAttribute(true, i, "Value of annual change in magnetic variation"));
                // 174 VALDCO Value of depth contour
                aDictionary.Add(i = 174, new ClassAttribute(true, i, "Value of depth contour"));
                // 175 VALLMA Value of local magnetic anomaly 
                aDictionary.Add(i = 175, new ClassAttribute(true, i, "Value of local magnetic anomaly"));
                // 176 VALMAG Value of magnetic variation 
                aDictionary.Add(i = 176, new ClassAttribute(true, i, "Value of magnetic variation"));
                // 177 VALMXR Value of maximum range 
                aDictionary.Add(i = 177, new ClassAttribute(true, i, "Value of maximum range"));
                // 178 VALNMR Value of nominal range
                aDictionary.Add(i = 178, new ClassAttribute(true, i, "Value of nominal range"));
                // 179 VALSOU Value of sounding
                aDictionary.Add(i = 179, new ClassAttribute(true, i, "Value of sounding"));
                // 180 VERACC Vertical accuracy 
                aDictionary.Add(i = 180, new ClassAttribute(true, i, "Vertical accuracy"));
                // 181 VERCLR Vertical clearance
                aDictionary.Add(i = 181, new ClassAttribute(true, i, "Vertical clearance"));
                // 182 VERCCL Vertical clearance, closed 
                aDictionary.Add(i = 182, new ClassAttribute(true, i, "Vertical clearance, closed"));
                // 183 VERCOP Vertical clearance, open 
                aDictionary.Add(i = 183, new ClassAttribute(true, i, "Vertical clearance, open"));
                // 184 VERCSA Vertical clearance, safe 
                aDictionary.Add(i = 184, new ClassAttribute(true, i, "Vertical clearance, safe"));
                // 185 VERDAT Vertical datum 
                aDictionary.Add(i = 185, new ClassAttribute(true, i, "Vertical datum"));
                // 186 VERLEN Vertical length
                aDictionary.Add(i = 186, new ClassAttribute(true, i, "Vertical length"));
                // 187 WATLEV Water level effect 
                aDictionary.Add(i = 187, new ClassAttribute(true, i, "Water level effect"));

                // Codes 190 to 192 continue the table past the 180s. Their acronyms CLSDEF, CLSNAM
                // and SYMINS are attached in the next stage, and GetAttributeValues has a case for
                // each of them. An ATTF with attl 190, 191 or 192 therefore fills a_clsdef,
                // a_clsnam or a_symins in the same way as a standard attribute.
                aDictionary.Add(i = 190, new ClassAttribute(true, i, "Object Class Definition"));
                // A throw on any Add leaves every code added after it in this block out of the
                // table. The acronym stage then stops with KeyNotFoundException at the first such
                // code it reaches, so one bad entry can produce a second log line, Error0473,
                // naming a different code from the one in Error0472.
                aDictionary.Add(i = 191, new ClassAttribute(true, i, "Object Class Name"));
                // These internal codes behave like ordinary keys in the lookups. For example,
                // GetAcronym(192) gives "SYMINS" once the next stage has run. However,
                // GetType(192) returns the null character, because neither GetType switch has a
                // case for the three internal acronyms.
                aDictionary.Add(i = 192, new ClassAttribute(true, i, "Symbol Instructions"));
            }
            catch (Exception ex)
            {
                // The message carries the last value assigned to i, which identifies the Add that
                // failed, followed by the exception's own message. A duplicate therefore shows up
                // as the repeated code plus the dictionary's wording about an existing key.
                ClassErrors.Write("Error0472", "ClassAttributes", String.Format(
                      ".Initialize i={0} ... {1}", i, ex.Message));
            }

            // LIST OF ATTRIBUTES: IEC1174_3: S-57 Appendix A: Chapter 1 Annex A

            // Acronym Code Attribute  Type Domain
            // --------------------------------------------------------------------------------

            try
            {
                // The SortedDictionary indexer getter throws KeyNotFoundException when a key is
                // absent, so this stage depends on the first stage having added each code.
                // Assigning i inside the index again lets the catch report which code was absent.
                // The acronym is written to the stored object itself, so the entry is updated
                // without being re-inserted.
                aDictionary[i = 1].acronym = "AGENCY"; // 1 AGENCY Agency responsible for production 
                aDictionary[i = 2].acronym = "BCNSHP"; // 2 BCNSHP Beacon shape 
                // Entries are set roughly in acronym order rather than code order, which is why
                // BOYSHP (4) comes before BUISHP (3). Order is harmless here because each line
                // touches a different entry; a failure still skips everything after it in this
                // block.
                aDictionary[i = 4].acronym = "BOYSHP"; // 4 BOYSHP Buoy shape 
                // Each acronym set here is the link used everywhere else. GetAttributeValues
                // switches on it, FindAttribute compares it with ==, GetType(uint) switches on it
                // through GetAcronym, and vDictionary uses the same text as its key. Changing an
                // acronym here without changing those places makes the lookups return empty
                // results instead of failing loudly.
                aDictionary[i = 3].acronym = "BUISHP"; // 3 BUISHP Building shape
                aDictionary[i = 5].acronym = "BURDEP"; // 5 BURDEP Buried depth
                aDictionary[i = 6].acronym = "CALSGN"; // 6 CALSGN Call sign 
                // CAT_TS has code 188, far from the other category codes, yet it is set here among
                // them by acronym. FindAttribute("CAT_TS") returns this entry, GetType gives 'E'
                // for it, and vDictionary holds its domain under the same key.
                aDictionary[i = 188].acronym = "CAT_TS"; // 188 CAT_TS Category of Tidal Stream
                aDictionary[i = 8].acronym = "CATACH"; // 8 CATACH Category of anchorage
                aDictionary[i = 7].acronym = "CATAIR"; // 7 CATAIR Category of airport/airfield
                aDictionary[i = 9].acronym = "CATBRG"; // 9 CATBRG Category of bridge 
                aDictionary[i = 10].acronym = "CATBUA"; // 10 CATBUA Category of built-up area 
                aDictionary[i = 13].acronym = "CATCAM"; // 13 CATCAM Category of cardinal mark 
                aDictionary[i = 12].acronym = "CATCAN"; // 12 CATCAN Category of canal 
                // CATCBL (11) is set after CATCAM (13) and CATCAN (12), again following acronym
                // order. A maintainer adding a code should place it by acronym here, but only the
                // key value matters for correctness.
                aDictionary[i = 11].acronym = "CATCBL"; // 11 CATCBL Category of cable 
                aDictionary[i = 14].acronym = "CATCHP"; // 14 CATCHP Category of checkpoint
                aDictionary[i = 15].acronym = "CATCOA"; // 15 CATCOA Category of coastline
                aDictionary[i = 16].acronym = "CATCTR"; // 16 CATCTR Category of control point 
                aDictionary[i = 17].acronym = "CATCON"; // 17 CATCON Category of conveyor 
                aDictionary[i = 18].acronym = "CATCOV"; // 18 CATCOV Category of coverage
                aDictionary[i = 19].acronym = "CATCRN"; // 19 CATCRN Category of crane
                aDictionary[i = 20].acronym = "CATDAM"; // 20 CATDAM Category of dam 
                aDictionary[i = 21].acronym = "CATDIS"; // 21 CATDIS Category of distance mark 
                aDictionary[i = 22].acronym = "CATDOC"; // 22 CATDOC Category of dock 
                aDictionary[i = 23].acronym = "CATDPG"; // 23 CATDPG Category of dumping ground 
                aDictionary[i = 26].acronym = "CATFIF"; // 26 CATFIF Category of fishing facility 
                aDictionary[i = 24].acronym = "CATFNC"; // 24 CATFNC Category of fence/wall
                aDictionary[i = 27].acronym = "CATFOG"; // 27 CATFOG Category of fog signal
                aDictionary[i = 28].acronym = "CATFOR"; // 28 CATFOR Category of fortified structure
                // CATFRY (25) is set after CATFOR (28) for the same reason. Each of these lines
                // writes only its own entry, so reordering them changes nothing except which
                // entries are skipped if one throws.
                aDictionary[i = 25].acronym = "CATFRY"; // 25 CATFRY Category of ferry
                aDictionary[i = 29].acronym = "CATGAT"; // 29 CATGAT Category of gate
                aDictionary[i = 30].acronym = "CATHAF"; // 30 CATHAF Category of harbour facility 
                aDictionary[i = 31].acronym = "CATHLK"; // 31 CATHLK Category of hulk 
                aDictionary[i = 32].acronym = "CATICE"; // 32 CATICE Category of ice 
                aDictionary[i = 33].acronym = "CATINB"; // 33 CATINB Category of installation buoy
                aDictionary[i = 36].acronym = "CATLAM"; // 36 CATLAM Category of lateral mark
                aDictionary[i = 37].acronym = "CATLIT"; // 37 CATLIT Category of light
                aDictionary[i = 35].acronym = "CATLMK"; // 35 CATLMK Category of landmark
                aDictionary[i = 34].acronym = "CATLND"; // 34 CATLND Category of land region 
                aDictionary[i = 38].acronym = "CATMFA"; // 38 CATMFA Category of marine farm/culture
                aDictionary[i = 40].acronym = "CATMOR"; // 40 CATMOR Category of mooring/warping facility 
                aDictionary[i = 39].acronym = "CATMPA"; // 39 CATMPA Category of military practice area 
                aDictionary[i = 41].acronym = "CATNAV"; // 41 CATNAV Category of navigation line
                aDictionary[i = 42].acronym = "CATOBS"; // 42 CATOBS Category of obstruction
                aDictionary[i = 43].acronym = "CATOFP"; // 43 CATOFP Category of offshore platform 
                aDictionary[i = 44].acronym = "CATOLB"; // 44 CATOLB Category of oil barrier 
                aDictionary[i = 45].acronym = "CATPLE"; // 45 CATPLE Category of pile
                aDictionary[i = 46].acronym = "CATPIL"; // 46 CATPIL Category of pilot boarding place
                aDictionary[i = 47].acronym = "CATPIP"; // 47 CATPIP Category of pipeline/pipe 
                aDictionary[i = 48].acronym = "CATPRA"; // 48 CATPRA Category of production area 
                aDictionary[i = 49].acronym = "CATPYL"; // 49 CATPYL Category of pylon
                // CATRAS is code 51; no code 50 was added in the first stage. Because nothing in
                // this stage refers to 50, the gap causes no exception here, and GetAcronym(50)
                // returns an empty string.
                aDictionary[i = 51].acronym = "CATRAS"; // 51 CATRAS Category of radar station
                aDictionary[i = 52].acronym = "CATRTB"; // 52 CATRTB Category of radar transponder beacon
                aDictionary[i = 53].acronym = "CATROS"; // 53 CATROS Category of radio station 
                aDictionary[i = 54].acronym = "CATTRK"; // 54 CATTRK Category of recommended track
                aDictionary[i = 55].acronym = "CATRSC"; // 55 CATRSC Category of rescue station 
                aDictionary[i = 56].acronym = "CATREA"; // 56 CATREA Category of restricted area 
                aDictionary[i = 57].acronym = "CATROD"; // 57 CATROD Category of road 
                aDictionary[i = 58].acronym = "CATRUN"; // 58 CATRUN Category of runway 
                aDictionary[i = 59].acronym = "CATSEA"; // 59 CATSEA Category of sea area 
                aDictionary[i = 60].acronym = "CATSLC"; // 60 CATSLC Category of shoreline construction 
                aDictionary[i = 61].acronym = "CATSIT"; // 61 CATSIT Category of signal station, traffic 
                aDictionary[i = 62].acronym = "CATSIW"; // 62 CATSIW Category of signal station, warning 
                aDictionary[i = 63].acronym = "CATSIL"; // 63 CATSIL Category of silo/tank
                aDictionary[i = 64].acronym = "CATSLO"; // 64 CATSLO Category of slope
                aDictionary[i = 65].acronym = "CATSCF"; // 65 CATSCF Category of small craft facility 
                aDictionary[i = 66].acronym = "CATSPM"; // 66 CATSPM Category of special purpose mark
                aDictionary[i = 67].acronym = "CATTSS"; // 67 CATTSS Category of Traffic Separation Scheme 
                aDictionary[i = 68].acronym = "CATVEG"; // 68 CATVEG Category of vegetation
                aDictionary[i = 69].acronym = "CATWAT"; // 69 CATWAT Category of water turbulence 
                aDictionary[i = 70].acronym = "CATWED"; // 70 CATWED Category of weed/kelp
                aDictionary[i = 71].acronym = "CATWRK"; // 71 CATWRK Category of wreck 
                aDictionary[i = 72].acronym = "CATZOC"; // 72 CATZOC Category of zone of confidence in data 
                // Acronyms beginning with $ are stored with the $ included and are matched
                // literally by every switch in this class. The corresponding a_ fields replace the
                // $ with x_; for example, GetAttributeValues stores $SPACE in a_x_space.
                aDictionary[i = 73].acronym = "$SPACE"; // 73 $SPACE Character spacing 
                aDictionary[i = 74].acronym = "$CHARS"; // 74 $CHARS Character specification 
                aDictionary[i = 75].acronym = "COLOUR"; // 75 COLOUR Colour 
                aDictionary[i = 76].acronym = "COLPAT"; // 76 COLPAT Colour pattern 
                aDictionary[i = 77].acronym = "COMCHA"; // 77 COMCHA Communication channel 
                aDictionary[i = 78].acronym = "$CSIZE"; // 78 $CSIZE Compass size 
                aDictionary[i = 79].acronym = "CPDATE"; // 79 CPDATE Compilation date 
                aDictionary[i = 80].acronym = "CSCALE"; // 80 CSCALE Compilation scale
                aDictionary[i = 81].acronym = "CONDTN"; // 81 CONDTN Condition 
                aDictionary[i = 82].acronym = "CONRAD"; // 82 CONRAD Conspicuous, radar
                aDictionary[i = 83].acronym = "CONVIS"; // 83 CONVIS Conspicuous, visually
                aDictionary[i = 84].acronym = "CURVEL"; // 84 CURVEL Current velocity
                aDictionary[i = 85].acronym = "DATEND"; // 85 DATEND Date end
                aDictionary[i = 86].acronym = "DATSTA"; // 86 DATSTA Date start 
                // DRVAL1 and DRVAL2 are a matched pair of codes, 87 and 88. Code 89 is absent from
                // the table, so the numbering resumes at ELEVAT with code 90.
                aDictionary[i = 87].acronym = "DRVAL1"; // 87 DRVAL1 Depth range value 1 
                aDictionary[i = 88].acronym = "DRVAL2"; // 88 DRVAL2 Depth range value 2
                // ELEVAT is the first code after the gap at 89. The sanity loop probes 89 with
                // ContainsKey and skips it without logging anything.
                aDictionary[i = 90].acronym = "ELEVAT"; // 90 ELEVAT Elevation
                aDictionary[i = 91].acronym = "ESTRNG"; // 91 ESTRNG Estimated range of transmission
                aDictionary[i = 92].acronym = "EXCLIT"; // 92 EXCLIT Exhibition condition of light 
                aDictionary[i = 93].acronym = "EXPSOU"; // 93 EXPSOU Exposition of sounding 
                aDictionary[i = 94].acronym = "FUNCTN"; // 94 FUNCTN Function 
                aDictionary[i = 95].acronym = "HEIGHT"; // 95 HEIGHT Height
                // HORACC is code 97; there is no entry at 96. This entry gets type 'F' from both
                // GetType overloads and a field, a_horacc, in GetAttributeValues.
                aDictionary[i = 97].acronym = "HORACC"; // 97 HORACC Horizontal accuracy 
                aDictionary[i = 98].acronym = "HORCLR"; // 98 HORCLR Horizontal clearance 
                // HORDAT lives at code 400, beside POSACC (401) and QUAPOS (402), so code order
                // and acronym order diverge. GetCode("HORDAT") returns 400 and GetAcronym(400)
                // returns "HORDAT".
                aDictionary[i = 400].acronym = "HORDAT"; // 400 HORDAT Horizontal datum
                aDictionary[i = 99].acronym = "HORLEN"; // 99 HORLEN Horizontal length
                aDictionary[i = 100].acronym = "HORWID"; // 100 HORWID Horizontal width 
                aDictionary[i = 101].acronym = "ICEFAC"; // 101 ICEFAC Ice factor 
                aDictionary[i = 102].acronym = "INFORM"; // 102 INFORM Information
                aDictionary[i = 103].acronym = "JRSDTN"; // 103 JRSDTN Jurisdiction
                // NINFOM opens the 300 range (300 to 304). Each entry there has a title naming the
                // national-language form of a lower code's attribute, for example NOBJNM (301)
                // beside OBJNAM (116). None of the 300s acronyms has a case in either GetType
                // switch, so GetType returns the null character for all five.
                aDictionary[i = 300].acronym = "NINFOM"; // 300 NINFOM Information in national language
                aDictionary[i = 104].acronym = "$JUSTH"; // 104 $JUSTH Justification - horizontal 
                aDictionary[i = 105].acronym = "$JUSTV"; // 105 $JUSTV Justification - vertical 
                aDictionary[i = 106].acronym = "LIFCAP"; // 106 LIFCAP Lifting capacity 
                aDictionary[i = 107].acronym = "LITCHR"; // 107 LITCHR Light characteristic 
                aDictionary[i = 108].acronym = "LITVIS"; // 108 LITVIS Light visibility 
                aDictionary[i = 109].acronym = "MARSYS"; // 109 MARSYS System of navigational marks 
                aDictionary[i = 110].acronym = "MLTYLT"; // 110 MLTYLT Multiplicity of lights
                aDictionary[i = 111].acronym = "NATION"; // 111 NATION Nationality
                aDictionary[i = 112].acronym = "NATCON"; // 112 NATCON Nature of construction
                aDictionary[i = 113].acronym = "NATSUR"; // 113 NATSUR Nature of surface 
                aDictionary[i = 114].acronym = "NATQUA"; // 114 NATQUA Nature of surface - qualifying terms 
                aDictionary[i = 115].acronym = "NMDATE"; // 115 NMDATE Notice to Mariners date 
                aDictionary[i = 116].acronym = "OBJNAM"; // 116 OBJNAM Object name
                aDictionary[i = 301].acronym = "NOBJNM"; // 301 NOBJNM Object name in national language
                aDictionary[i = 117].acronym = "ORIENT"; // 117 ORIENT Orientation
                aDictionary[i = 118].acronym = "PEREND"; // 118 PEREND Periodic date end 
                aDictionary[i = 119].acronym = "PERSTA"; // 119 PERSTA Periodic date start 
                aDictionary[i = 120].acronym = "PICREP"; // 120 PICREP Pictorial representation
                aDictionary[i = 121].acronym = "PILDST"; // 121 PILDST Pilot district
                aDictionary[i = 302].acronym = "NPLDST"; // 302 NPLDST Pilot district in national language
                // POSACC (401) and QUAPOS (402) both get acronyms here and fields in
                // GetAttributeValues. Neither appears in either GetType switch, so their type
                // comes back as the null character, even though QUAPOS has a domain string in
                // vDictionary.
                aDictionary[i = 401].acronym = "POSACC"; // 401 POSACC Positional Accuracy
                aDictionary[i = 122].acronym = "PRCTRY"; // 122 PRCTRY Producing country
                aDictionary[i = 123].acronym = "PRODCT"; // 123 PRODCT Product
                aDictionary[i = 124].acronym = "PUBREF"; // 124 PUBREF Publication reference
                aDictionary[i = 402].acronym = "QUAPOS"; // 402 QUAPOS Quality of position 
                aDictionary[i = 125].acronym = "QUASOU"; // 125 QUASOU Quality of sounding measurement 
                aDictionary[i = 126].acronym = "RADWAL"; // 126 RADWAL Radar wave length 
                aDictionary[i = 127].acronym = "RADIUS"; // 127 RADIUS Radius
                // RYRMGV is code 130; codes 128 and 129 are not in the table. The acronym stage
                // reaches them only if an assignment names them, and none does.
                aDictionary[i = 130].acronym = "RYRMGV"; // 130 RYRMGV Reference year for magnetic variation 
                aDictionary[i = 131].acronym = "RESTRN"; // 131 RESTRN Restriction
                // SCAMAX receives an acronym like any other entry, but GetAttributeValues has no
                // case for it and routes it to its default branch, which logs Error2211 and sets
                // no field. IsAllowed("SCAMAX") returns false. GetType("SCAMAX") gives 'I', while
                // GetType(132) gives the null character because the code overload has no SCAMAX
                // case.
                aDictionary[i = 132].acronym = "SCAMAX"; // 132 SCAMAX Scale maximum 
                // SCAMIN, code 133, is the neighbour of SCAMAX and is fully handled. It has the
                // field a_scamin, a case in GetAttributeValues and type 'I' in both GetType
                // overloads.
                aDictionary[i = 133].acronym = "SCAMIN"; // 133 SCAMIN Scale minimum 
                aDictionary[i = 134].acronym = "SCVAL1"; // 134 SCVAL1 Scale value one 
                aDictionary[i = 135].acronym = "SCVAL2"; // 135 SCVAL2 Scale value two 
                aDictionary[i = 136].acronym = "SECTR1"; // 136 SECTR1 Sector limit one
                aDictionary[i = 137].acronym = "SECTR2"; // 137 SECTR2 Sector limit two
                aDictionary[i = 138].acronym = "SHIPAM"; // 138 SHIPAM Shift parameters 
                aDictionary[i = 139].acronym = "SIGFRQ"; // 139 SIGFRQ Signal frequency 
                aDictionary[i = 140].acronym = "SIGGEN"; // 140 SIGGEN Signal generation 
                aDictionary[i = 141].acronym = "SIGGRP"; // 141 SIGGRP Signal group 
                aDictionary[i = 142].acronym = "SIGPER"; // 142 SIGPER Signal period 
                aDictionary[i = 143].acronym = "SIGSEQ"; // 143 SIGSEQ Signal sequence 
                aDictionary[i = 144].acronym = "SOUACC"; // 144 SOUACC Sounding accuracy 
                aDictionary[i = 145].acronym = "SDISMX"; // 145 SDISMX Sounding distance - maximum 
                aDictionary[i = 146].acronym = "SDISMN"; // 146 SDISMN Sounding distance - minimum 
                aDictionary[i = 147].acronym = "SORDAT"; // 147 SORDAT Source date
                aDictionary[i = 148].acronym = "SORIND"; // 148 SORIND Source indication
                aDictionary[i = 149].acronym = "STATUS"; // 149 STATUS Status
                aDictionary[i = 150].acronym = "SURATH"; // 150 SURATH Survey authority 
                aDictionary[i = 151].acronym = "SUREND"; // 151 SUREND Survey date - end 
                aDictionary[i = 152].acronym = "SURSTA"; // 152 SURSTA Survey date - start 
                aDictionary[i = 153].acronym = "SURTYP"; // 153 SURTYP Survey type 
                aDictionary[i = 154].acronym = "$SCALE"; // 154 $SCALE Symbol scaling factor
                aDictionary[i = 155].acronym = "$SCODE"; // 155 $SCODE Symbolization code 
                aDictionary[i = 156].acronym = "TECSOU"; // 156 TECSOU Technique of sounding measurement 
                aDictionary[i = 157].acronym = "$TXSTR"; // 157 $TXSTR Text string
                // $NTXST (303) is the national-language partner of $TXSTR (157), and
                // GetAttributeValues stores it in a_x_ntxst. Neither GetType switch has a $NTXST
                // case, so its type is the null character.
                aDictionary[i = 303].acronym = "$NTXST"; // 303 $NTXST Text string in national language 
                aDictionary[i = 158].acronym = "TXTDSC"; // 158 TXTDSC Textual description
                aDictionary[i = 304].acronym = "NTXTDS"; // 304 NTXTDS Textual description in national language 
                aDictionary[i = 159].acronym = "TS_TSP"; // 159 TS_TSP Tidal stream - panel values
                aDictionary[i = 160].acronym = "TS_TSV"; // 160 TS_TSV Tidal stream, current - time series values
                aDictionary[i = 161].acronym = "T_ACWL"; // 161 T_ACWL Tide - accuracy of water level 
                aDictionary[i = 162].acronym = "T_HWLW"; // 162 T_HWLW Tide - high and low water values 
                aDictionary[i = 163].acronym = "T_MTOD"; // 163 T_MTOD Tide - method of tidal prediction 
                aDictionary[i = 164].acronym = "T_THDF"; // 164 T_THDF Tide - time and height differences 
                // T_TSVL (166) and T_VAHC (167) are set before T_TINT (165), matching the order in
                // the first stage rather than code order. Each line still writes its own entry, so
                // the order affects nothing unless one of them throws.
                aDictionary[i = 166].acronym = "T_TSVL"; // 166 T_TSVL Tide - time series values
                aDictionary[i = 167].acronym = "T_VAHC"; // 167 T_VAHC Tide - value of harmonic constituents 
                aDictionary[i = 165].acronym = "T_TINT"; // 165 T_TINT Tide, current - time interval of values 
                aDictionary[i = 168].acronym = "TIMEND"; // 168 TIMEND Time end
                aDictionary[i = 169].acronym = "TIMSTA"; // 169 TIMSTA Time start 
                aDictionary[i = 170].acronym = "$TINTS"; // 170 $TINTS Tint
                aDictionary[i = 171].acronym = "TOPSHP"; // 171 TOPSHP Topmark/daymark shape 
                aDictionary[i = 172].acronym = "TRAFIC"; // 172 TRAFIC Traffic flow
                aDictionary[i = 173].acronym = "VALACM"; // 173 VALACM Value of annual change in magnetic variation 
                aDictionary[i = 174].acronym = "VALDCO"; // 174 VALDCO Value of depth contour
                aDictionary[i = 175].acronym = "VALLMA"; // 175 VALLMA Value of local magnetic anomaly 
                aDictionary[i = 176].acronym = "VALMAG"; // 176 VALMAG Value of magnetic variation 
                aDictionary[i = 177].acronym = "VALMXR"; // 177 VALMXR Value of maximum range 
                aDictionary[i = 178].acronym = "VALNMR"; // 178 VALNMR Value of nominal range
                aDictionary[i = 179].acronym = "VALSOU"; // 179 VALSOU Value of sounding
                aDictionary[i = 180].acronym = "VERACC"; // 180 VERACC Vertical accuracy 
                aDictionary[i = 181].acronym = "VERCLR"; // 181 VERCLR Vertical clearance
                aDictionary[i = 182].acronym = "VERCCL"; // 182 VERCCL Vertical clearance, closed 
                aDictionary[i = 183].acronym = "VERCOP"; // 183 VERCOP Vertical clearance, open 
                aDictionary[i = 184].acronym = "VERCSA"; // 184 VERCSA Vertical clearance, safe 
                aDictionary[i = 185].acronym = "VERDAT"; // 185 VERDAT Vertical datum 
                aDictionary[i = 186].acronym = "VERLEN"; // 186 VERLEN Vertical length
                aDictionary[i = 187].acronym = "WATLEV"; // 187 WATLEV Water level effect 

                // The three internal acronyms close the stage. vDictionary holds an entry only
                // under CLSDEF, and its value is plain text rather than the code;label pairs of
                // the other domain strings, so code that splits domain strings must treat that key
                // separately.
                aDictionary[i = 190].acronym = "CLSDEF";
                aDictionary[i = 191].acronym = "CLSNAM";
                aDictionary[i = 192].acronym = "SYMINS";
            }
            catch (Exception ex)
            {
                // Reached when an acronym is set on a code the first stage did not add; i is the
                // code being looked up. Every assignment after it in this block is skipped, which
                // leaves those entries with whatever acronym their constructor gave them. The
                // sanity loop below then reports any of them whose acronym is blank.
                ClassErrors.Write("Error0473", "ClassAttributes", String.Format(
                      ".Initialize i={0} ... {1}", i, ex.Message));
            }

            // Sanity checks

            try
            {
                // Probes every possible key from 1 to 599 with ContainsKey instead of enumerating
                // the dictionary, so gaps such as 50 are simply passed over. Keys of 600 or more
                // would not be checked; the highest key added is 402. The loop reuses the uint
                // variable i, which ends at 600.
                for (i = 1; i < 600; i++)
                {
                    // ContainsKey followed by the indexer costs two tree lookups per present key.
                    // That is acceptable for a one-time scan of a few hundred codes.
                    if (aDictionary.ContainsKey(i))
                    {
                        ClassAttribute aatt = aDictionary[i];
                        // An entry stored under a key other than its own code, for example key 75
                        // holding code 76, would make GetCode and GetAcronym disagree. The else-if
                        // chain reports at most one problem per entry, so a code mismatch hides
                        // any blank acronym or title on the same entry.
                        if (i != aatt.code)
                        {
                            ClassErrors.Write("Error0474", "ClassAttributes", String.Format(
                                  ".Initialize ... Invalid: {0} != {1} {2} {3}",
                                  i, aatt.code, aatt.acronym, aatt.title));
                        }
                        else if (String.IsNullOrWhiteSpace(aatt.acronym))
                        {
                            // An empty acronym matches the empty-string case in
                            // GetAttributeValues, and that ATTF is ignored there without a log
                            // line. A null or whitespace-only acronym falls to that switch's
                            // default branch and is logged as undefined.
                            ClassErrors.Write("Error0475", "ClassAttributes", String.Format(
                                  ".Initialize ... acronym undefined for attribute {0} {1}",
                                  i, aatt.title));
                        }
                        else if (String.IsNullOrWhiteSpace(aatt.title))
                        {
                            // Titles come from the first stage's constructor argument. A blank one
                            // would make GetTitle return a value that callers cannot tell apart
                            // from the empty string returned for an unknown code.
                            ClassErrors.Write("Error0476", "ClassAttributes", String.Format(
                                  ".Initialize ... title undefined for attribute {0} {1}",
                                  i, aatt.acronym));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Anything thrown while reading entries ends the scan at that key, so keys after
                // it go unchecked. The error is logged and AInitialize then returns normally.
                ClassErrors.Write("Error0477", "ClassAttributes", ".Initialize ... {0}", ex);
            }

        }
        // ---------------------------------------------------------------------------------------
        // ---------------------------------------------------------------------------------------
        // S-57 3.1 ChapterANNEX.pdf - Appendix A - Chapter 1 - Annex A
        // Attribute Codes in alphabetical order of acronym
        // ---------------------------------------------------------------------------------------
        // ---------------------------------------------------------------------------------------
        private static void ClearAttributeValues()
        {
            // Empties the a_ fields so that GetAttributeValues starts from a blank slate. Without
            // this, an attribute absent from the current record would still show the value from
            // the previous record. Fields are reset to empty strings, not null, so callers can
            // test them with a length check or IsNullOrEmpty. A field added to the a_ set also
            // needs a line here, or it will carry over from one record to the next.
            a_agency = "";
            a_bcnshp = "";
            a_buishp = "";
            a_boyshp = "";
            a_burdep = "";
            a_calsgn = "";
            a_catair = "";
            a_catach = "";
            a_catbrg = "";
            a_catbua = "";
            a_catcbl = "";
            a_catcan = "";
            a_catcam = "";
            a_catchp = "";
            a_catcoa = "";
            a_catctr = "";
            a_catcon = "";
            a_catcov = "";
            a_catcrn = "";
            a_catdam = "";
            a_catdis = "";
            a_catdoc = "";
            a_catdpg = "";
            a_catfnc = "";
            a_catfry = "";
            a_catfif = "";
            a_catfog = "";
            a_catfor = "";
            a_catgat = "";
            a_cathaf = "";
            a_cathlk = "";
            a_catice = "";
            a_catinb = "";
            a_catlnd = "";
            a_catlmk = "";
            a_catlam = "";
            a_catlit = "";
            a_catmfa = "";
            a_catmpa = "";
            a_catmor = "";
            a_catnav = "";
            a_catobs = "";
            a_catofp = "";
            a_catolb = "";
            a_catple = "";
            a_catpil = "";
            a_catpip = "";
            a_catpra = "";
            a_catpyl = "";
            a_catras = "";
            a_catrtb = "";
            a_catros = "";
            a_cattrk = "";
            a_catrsc = "";
            a_catrea = "";
            a_catrod = "";
            a_catrun = "";
            a_catsea = "";
            a_catslc = "";
            a_catsit = "";
            a_catsiw = "";
            a_catsil = "";
            a_catslo = "";
            a_catscf = "";
            a_catspm = "";
            // a_cat_ts is reset among the category fields although its code is 188. The reset
            // order follows the acronym list rather than the codes, and order does not matter
            // because each line clears a different field.
            a_cat_ts = "";
            a_cattss = "";
            a_catveg = "";
            a_catwat = "";
            a_catwed = "";
            a_catwrk = "";
            a_catzoc = "";
            // Fields for $-prefixed acronyms use x_ in place of the $, because $ cannot appear in
            // a C# identifier. a_x_space here matches the $SPACE case in GetAttributeValues.
            a_x_space = "";
            a_x_chars = "";
            a_colour = "";
            a_colpat = "";
            a_comcha = "";
            a_x_csize = "";
            a_cpdate = "";
            a_cscale = "";
            a_condtn = "";
            a_conrad = "";
            a_convis = "";
            a_curvel = "";
            a_datend = "";
            a_datsta = "";
            a_drval1 = "";
            a_drval2 = "";
            a_elevat = "";
            a_estrng = "";
            a_exclit = "";
            a_expsou = "";
            a_functn = "";
            a_height = "";
            a_horacc = "";
            a_horclr = "";
            a_hordat = "";
            a_horlen = "";
            a_horwid = "";
            a_icefac = "";
            a_inform = "";
            a_jrsdtn = "";
            a_ninfom = "";
            a_x_justh = "";
            a_x_justv = "";
            a_lifcap = "";
            a_litchr = "";
            a_litvis = "";
            a_marsys = "";
            a_mltylt = "";
            a_nation = "";
            a_natcon = "";
            a_natsur = "";
            a_natqua = "";
            a_nmdate = "";
            a_objnam = "";
            a_nobjnm = "";
            a_orient = "";
            a_perend = "";
            a_persta = "";
            a_picrep = "";
            a_pildst = "";
            a_npldst = "";
            a_posacc = "";
            a_prctry = "";
            a_prodct = "";
            a_pubref = "";
            a_quapos = "";
            a_quasou = "";
            a_radwal = "";
            a_radius = "";
            a_ryrmgv = "";
            a_restrn = "";
            // SCAMIN is cleared but there is no a_scamax field. SCAMAX values are never stored,
            // because GetAttributeValues sends that acronym to its default branch.
            a_scamin = "";
            a_scval1 = "";
            a_scval2 = "";
            a_sectr1 = "";
            a_sectr2 = "";
            a_shipam = "";
            a_sigfrq = "";
            a_siggen = "";
            a_siggrp = "";
            a_sigper = "";
            a_sigseq = "";
            a_souacc = "";
            a_sdismx = "";
            a_sdismn = "";
            a_sordat = "";
            a_sorind = "";
            a_status = "";
            a_surath = "";
            a_surend = "";
            a_sursta = "";
            a_surtyp = "";
            a_x_scale = "";
            a_x_scode = "";
            a_tecsou = "";
            a_x_txstr = "";
            a_x_ntxst = "";
            a_txtdsc = "";
            a_ntxtds = "";
            a_ts_tsp = "";
            a_ts_tsv = "";
            a_t_acwl = "";
            a_t_hwlw = "";
            a_t_mtod = "";
            a_t_thdf = "";
            a_t_tsvl = "";
            a_t_vahc = "";
            a_t_tint = "";
            a_timend = "";
            a_timsta = "";
            a_x_tints = "";
            a_topshp = "";
            a_trafic = "";
            a_valacm = "";
            a_valdco = "";
            a_vallma = "";
            a_valmag = "";
            a_valmxr = "";
            a_valnmr = "";
            a_valsou = "";
            a_veracc = "";
            a_verclr = "";
            a_verccl = "";
            a_vercop = "";
            a_vercsa = "";
            a_verdat = "";
            a_verlen = "";
            a_watlev = "";
            // The three internal fields are cleared with the rest, so a_clsdef, a_clsnam and
            // a_symins also describe only the record from the latest GetAttributeValues call.
            a_clsdef = "";
            a_clsnam = "";
            a_symins = "";
        }

        // ---------------------------------------------------------------------------------------
        // ---------------------------------------------------------------------------------------
        // S-57 3.1 ChapterANNEX.pdf - Appendix A - Chapter 1 - Annex A - pages 100-141
        // Attribute Values - pages 142-217
        // ---------------------------------------------------------------------------------------
        // ---------------------------------------------------------------------------------------
        private static void VInitialize()
        {
            // Fills vDictionary once; any existing entry makes this return, so a partial table
            // left by an earlier failure is never completed. Each value alternates a value code
            // and its label, separated by semicolons. For example, CATCHP's "1;custom" means code
            // 1 is labelled custom. A consumer splits on ';' and reads the tokens in pairs.
            if (vDictionary.Count > 0)
                return;

            // One try covers every Add. A duplicate key throws ArgumentException and skips every
            // Add after it, so the order of these lines decides which domains survive a failure.
            // Only acronyms added here have a domain; others, such as CONDTN or T_ACWL, have no
            // key. A lookup must use ContainsKey or TryGetValue, because the indexer throws on an
            // absent key.
            try
            {
                // LIST OF DOMAINS OF ATTRIBUTES: IEC1174_3: S-57 Appendix A: Chapter 3 Annex A

                vDictionary.Add("BCNSHP", "1;Stake. Pole. Perch. Post;2;Withy;3;BeaconTower;4;Lattice Beacon;5;Pile Beacon;6;Cairn;7;Bouyant Beacon");
                // Worked split: this string gives 18 tokens, read as nine code/label pairs. Token
                // 0, "1", goes with token 1, "no specific shape", and token 16, "9", goes with
                // token 17, "cubic".
                vDictionary.Add("BUISHP", "1;no specific shape;2;tower;3;spire;4;cupola (dome);5;high-rise building;6;pyramid;7;cylindrical;8;spherical;9;cubic");
                vDictionary.Add("BOYSHP", "1;conical (nun);2;can (cylindrical);3;spherical;4;pillar;5;spar (spindle);6;barrel (tun);7;super-buoy;8;ice buoy");
                // Value codes need not be contiguous: CATAIR jumps from 6 to 8, so code 7 has no
                // label. Looking a label up by position (code n at pair n-1) would return the
                // label for 8 when asked for 7, so match on the code token instead.
                vDictionary.Add("CATAIR", "1;military aeroplane airport;2;civil aeroplane airport;3;military heliport;4;civil heliport;5;glider arifield;6;small planes airfield;8;emergency airfield");
                // Labels can contain digits and spaces, as in the label for code 9 here. Code
                // tokens must therefore be identified by their even position in the token
                // sequence, not by whether the text looks numeric.
                vDictionary.Add("CATACH", "1;unrestricted anchorage;2;deep water anchorage;3;tanker anchorage;4;explosives anchorage;5;quarantine anchorage;6;sea-plane anchorage;7;small craft anchorage;8;small craft mooring area;9;anchorage for periods up to 24 hours;10;anchorage for a limited period of time");
                vDictionary.Add("CATBRG", "1;fixed bridge;2;opening bridge;3;swing bridge;4;lifting bridge;5;bascule bridge;6;pontoon bridge;7;draw bridge;8;transporter bridge;9;footbridge;10;viaduct;11;aqueduct;12;suspension bridge");
                vDictionary.Add("CATBUA", "1;urban area;2;settlement;3;village;4;town;5;city;6;holiday village");
                vDictionary.Add("CATCBL", "1;power line;2;telephone/telegraph;3;transmission line;4;telephone;5;telegraph;6;mooring cable/chain");
                vDictionary.Add("CATCAN", "1;transportation;2;drainage;3;irrigation");
                vDictionary.Add("CATCAM", "1;north cardinal mark;2;east cardinal mark;3;south cardinal mark;4;west cardinal mark");
                vDictionary.Add("CATCHP", "1;custom");
                vDictionary.Add("CATCOA", "1;steep coast;2;flat coast;3;sandy shore;4;stony shore;5;shingly shore;6;glacier (seaward end);7;mangrove;8;marshy shore;9;coral reef;10;ice coast;11;shelly shore");
                vDictionary.Add("CATCTR", "1;triangulation point;2;observation spot;3;fixed point;4;bench-mark;5;boundary mark;6;horizontal control: main station;7;horizontal control: secondary station");
                vDictionary.Add("CATCON", "1;aerial cableway (telepheric);2;belt conveyor");
                vDictionary.Add("CATCOV", "1;coverage available;2;no coverage available");
                vDictionary.Add("CATCRN", "1;crane without specific construction;2;container crane/gantry;3;sheerlegs;4;travelling crane;5;A-frame");
                vDictionary.Add("CATDAM", "1;weir;2;dam;3;flood barrage");
                // Labels can be whole phrases, so a caller showing a value should use the label
                // text as stored. Here code 1 resolves to the first label, which names a distance
                // mark that is not physically installed.
                vDictionary.Add("CATDIS", "1;distance mark not physically installed;2;visible mark pole;3;visible mark board;4;visible mark unknown shape");
                vDictionary.Add("CATDOC", "1;tidal;2;non-tidal (wet dock)");
                vDictionary.Add("CATDPG", "1;general dumping ground;2;chemical waste dumping ground;3;nuclear waste dumping ground;4;explosives dumping ground;5;spoil ground;6;vessel dumping ground");
                vDictionary.Add("CATFNC", "1;fence;2;muir;3;hedge;4;wall");
                vDictionary.Add("CATFRY", "1;'free moving' ferry;2;cable ferry;3;ice ferry");
                vDictionary.Add("CATFIF", "1;fishing stake;2;fish trap;3;fish weir;4;tunny net");
                vDictionary.Add("CATFOG", "1;explosive;2;diaphone;3;siren;4;nautophone;5;reed;6;tyfon;7;bell;8;whistle;9;gong;10;horn");
                vDictionary.Add("CATFOR", "1;castle;2;fort;3;battery;4;blockhouse;5;Martello tower;6;redoubt");
                vDictionary.Add("CATGAT", "1;gate in general;2;flood barrage gate;3;caisson;4;lock gate;5;dyke gate;6;sluice");
                vDictionary.Add("CATHAF", "1;RoRo-terminal;2;timber yard;3;ferry terminal;4;fishing harbour;5;yacht harbour/marina;6;naval base;7;tanker terminal;8;passenger terminal;9;shipyard;10;container terminal;11;bulk terminal;12;syncrolift;13;straddle carrier");
                vDictionary.Add("CATHLK", "1;floating restaurant;2;historic ship;3;museum;4;accommodation;5;floating breakwater");
                vDictionary.Add("CATICE", "1;fast ice;2;sea ice;3;growler area;4;pancake ice;5;glacier;6;ice peak;7;pack ice;8;polar ice");
                vDictionary.Add("CATLND", "1;fen;2;marsh;3;moor/bog;4;heathland;5;mountain range;6;lowlands;7;canyon lands;8;paddy field;9;agricultural land;10;savanna/grassland;11;parkland;12;swamp;13;landslide;14;lava flow;15;salt pan;16;moraine;17;crater;18;cave;19;rock column or pinnacle;20;cay");
                vDictionary.Add("CATLMK", "1;cairn;2;cemetery;3;chimney;4;dish aerial;5;flagstaff (flagpole);6;flare stack;7;mast;8;windsock;9;monument;10;column (pillar);11;memorial plaque;12;obelisk;13;statue;14;cross;15;dome;16;radar scanner;17;tower;18;windmill;19;windmotor;20;spire/minaret;21;large rock or boulder on land;22;large rock or boulder on land");
                vDictionary.Add("CATLAM", "1;port-hand lateral mark;2;starboard-hand lateral mark;3;preferred channel to starboard lateral mark;4;preferred channel to port lateral mark");
                vDictionary.Add("CATLIT", "1;directional function;2;rear/upper light;3;front/lower light;4;leading light;5;aero light;6;air obstruction light;7;fog detector light;8;flood light;9;strip light;10;subsidiary light;11;spotlight;12;front;13;rear;14;lower;15;upper;16;moire effect;17;emergency;18;bearing light;19;horizontally disposed;20;vertically disposed");
                vDictionary.Add("CATMFA", "1;crustaceans;2;oysters/mussels;3;fish;4;seaweed;5;pearl culture farm");
                vDictionary.Add("CATMPA", "1;practice area in general;2;torpedo exercise area;3;submarine exercise area;4;firing danger area;5;mine-laying practice area;6;small arms firing range");
                vDictionary.Add("CATMOR", "1;dolphin;2;deviation dolphin;3;bollard;4;tie-up wall;5;post or pile;6;chain/wire/cable;7;mooring buoy");
                vDictionary.Add("CATNAV", "1;clearing line;2;transit line;3;leading line bearing a recommended track");
                vDictionary.Add("CATOBS", "1;snag/stump;2;wellhead;3;diffuser;4;crib;5;fish haven;6;foul area;7;foul ground;8;ice boom;9;ground tackle;10;boom");
                // Several labels here contain colons and parentheses, for example the one for code
                // 10. Only ';' separates tokens, so parsing must not split on any other
                // punctuation.
                vDictionary.Add("CATOFP", "1;oil derrick/rig;2;production platform;3;observation/research platform;4;articulated loading platform (ALP);5;single anchor leg mooring (SALM);6;mooring tower;7;artificial island;8;floating production: storage and off-loading vessel (FPSO);9;accommodation platform;10;navigation: communication and control buoy (NCCB)");
                vDictionary.Add("CATOLB", "1;oil retention (high pressure pipe);2;floating oil barrier");
                vDictionary.Add("CATPLE", "1;stake;2;snag;3;post;4;tripodal");
                vDictionary.Add("CATPIL", "1;boarding by pilot-cruising vessel;2;boarding by helicopter;3;pilot comes out from shore");
                vDictionary.Add("CATPIP", "1;pipeline;2;outfall pipe;3;intake pipe;4;sewer;5;bubbler system;6;supply pipe");
                vDictionary.Add("CATPRA", "1;quarry;2;mine;3;stockpile;4;power station area;5;refinery area;6;timber yard;7;factory area;8;tank farm;9;wind farm;10;slag heap/spoil heap");
                vDictionary.Add("CATPYL", "1;power transmission pylon/pole;2;telephone/telegraph pylon/pole;3;aerial cableway/sky pylon;4;bridge pylon/tower;5;bridge pier");
                vDictionary.Add("CATRAS", "1;radar surveillance station");
                vDictionary.Add("CATRTB", "1;ramark: radar beacon transmitting continuously;2;racon: radar transponder beacon;3;leading racon/radar transponder beacon");
                vDictionary.Add("CATROS", "1;circular (non-directional) marine: aero-marine radiobeacon;2;directional radiobeacon;3;rotating-pattern radiobeacon;4;Consol beacon;5;radio direction-finding station;6;coast radio station providing QTG service;7;aeronautical radiobeacon;8;Decca;9;Loran C;10;Differential GPS;11;Toran;12;Omega;13;Syledis;14;Chaika (Chayka)");
                vDictionary.Add("CATTRK", "1;based on a system of fixed marks;2;not based on a system of fixed marks");
                vDictionary.Add("CATRSC", "1;rescue station with lifeboat;2;rescue station with rocket;3;rescue station with lifeboat and rocket;4;refuge for shipwrecked mariners;5;refuge for intertidal area walkers;6;lifeboat lying at a mooring;7;fid radio station;8;first fid equipment");
                vDictionary.Add("CATREA", "1;offshore safety zone;2;anchoring prohibition area;3;fishing prohibition area;4;nature reserve;5;bird sanctuary;6;game reserve;7;seal sanctuary;8;degaussing range;9;military area;10;historic wreck area;11;inshore traffic zone;12;navigational fid safety zone;13;danger of stranding area;14;minefield;15;diving prohibition area;16;area to be avoided;17;Prohibited area;18;swimming area;19;waiting area;20;research area;21;dredging area;22;fish sanctuary;23;ecological reserve;24;no wake area;25;swinging area;26;water skiing area");
                vDictionary.Add("CATROD", "1;motorway;2;major road;3;minor road;4;track/path;5;major street;6;minor street;7;crossing");
                vDictionary.Add("CATRUN", "1;aeroplane runway;2;helicopter landing pad");
                // The longest category domain, with codes 1 to 54 in order. Because it is one
                // literal, a new value is added by appending its code and label, each preceded by
                // ';', to the end of the string.
                vDictionary.Add("CATSEA", "1;sea area in general;2;gat;3;bank;4;deep;5;bay;6;trench;7;basin;8;mud flats;9;reef;10;ledge;11;canyon;12;narrows;13;shoal;14;knoll;15;ridge;16;seamount;17;pinnacle;18;abyssal plain;19;plateau;20;spur;21;shelf;22;trough;23;saddle;24;abyssal hills;25;apron;26;archipelagic apron;27;borderland;28;continental margin;29;continental rise;30;escarpment;31;fan;32;fracture zone;33;gap;34;guyot;35;hill;36;hole;37;levee;38;median valley;39;moat;40;mountains;41;peak;42;province;43;rise;44;sea channel;45;seamount chain;46;shelf-edge;47;sill;48;slope;49;terrace;50;valley;51;canal;52;lake;53;river;54;reach");
                vDictionary.Add("CATSLC", "1;breakwater;2;groyne (groin);3;mole;4;pier (jetty);5;promenade pier;6;wharf (quay);7;training wall;8;rip rap;9;revetment;10;sea wall;11;landing steps;12;ramp;13;slipway;14;fender;15;solid face wharf;16;open face wharf;17;log ramp");
                vDictionary.Add("CATSIT", "1;port control;2;port entry and departure;3;International Port Traffic;4;berthing;5;dock;6;lock;7;flood barrage;8;bridge passage;9;dredging;10;traffic control light");
                vDictionary.Add("CATSIW", "1;danger;2;maritime obstruction;3;cable;4;military practice;5;distress;6;weather;7;storm;8;ice;9;time;10;tide;11;tidal stream;12;tide gauge;13;tide scale;14;diving;15;water level gauge");
                vDictionary.Add("CATSIL", "1;silo in general;2;tank in general;3;grain elevator;4;water tower");
                vDictionary.Add("CATSLO", "1;cutting;2;embankment;3;dune;4;hill;5;pingo;6;cliff;7;scree");
                vDictionary.Add("CATSCF", "1;visitor berth;2;nautical club;3;boat hoist;4;sailmaker;5;boatyard;6;public inn;7;restaurant;8;chandler;9;provisions;10;doctor;11;pharmacy;12;water tap;13;fuel station;14;electricity;15;bottle gas;16;showers;17;launderette;18;public toilets;19;post box;20;public telephone;21;refuse bin;22;car park;23;parking for boats and trailers;24;caravan site;25;camping site;26;sewerage pump-out station;27;emergency telephone;28;landing/launching place for boats;29;visitors mooring;30;scrubbing berth;31;picnic area;32;mechanics workshop;33;guard and/or security service");
                vDictionary.Add("CATSPM", "1;firing danger area mark;2;target mark;3;marker ship mark;4;degaussing range mark;5;barge mark;6;cable mark;7;spoil ground mark;8;outfall mark;9;ODAS (Ocean-Data-Acquisition-System);10;recording mark;11;seaplane anchorage mark;12;recreation zone mark;13;private mark;14;mooring mark;15;LANBY (Large Automatic Navigational Buoy);16;leading mark;17;measured distance mark;18;notice mark;19;TSS mark (Traffic Separation Scheme);20;anchoring prohibited mark;21;berthing prohibited mark;22;overtaking prohibited mark;23;two-way traffic prohibited mark;24;reduced wake mark;25;speed limit mark;26;stop mark;27;general warning mark;28;sound ship siren mark;29;restricted vertical clearance mark;30;maximum vessel draft mark;31;restricted horizontal clearance mark;32;strong current warning mark;33;berthing permitted mark;34;overhead power cable mark;35;channel edge gradient mark;36;telephone mark;37;ferry crossing mark;38;marine traffic lights;39;pipeline mark;40;anchorage mark;41;clearing mark;42;control mark;43;diving mark;44;refuge beacon;45;foul ground mark;46;yachting mark;47;heliport mark;48;GPS mark;49;seaplane landing mark;50;entry prohibited mark;51;work in progress mark;52;mark with unknown purpose;53;wellhead mark;54;channel separation mark;55;marine farm mark;56;artificial reef mark");
                vDictionary.Add("CATTSS", "1;IMO - adopted;2;not IMO - adopted");
                vDictionary.Add("CATVEG", "1;grass;2;paddy field;3;bush;4;deciduous wood;5;coniferous wood;6;wood in general (inc mixed wood);7;mangroves;8;park;9;parkland;10;mixed crops;11;reed;12;moss;13;tree in general;14;evergreen tree;15;coniferous tree;16;palm tree;17;nipa palm tree;18;casuarina tree;19;eucalypt tree;20;deciduous tree;21;mangrove tree;22;filao tree");
                vDictionary.Add("CATWAT", "1;breakers;2;eddies;3;overfalls;4;tide rips;5;bombora");
                vDictionary.Add("CATWED", "1;kelp;2;sea weed;3;sea grass;4;saragasso");
                vDictionary.Add("CATWRK", "1;non-dangerous wreck;2;dangerous wreck;3;distributed remains of wreck;4;wreck showing mast/masts;5;wreck showing any portion of hull or superstructure");
                vDictionary.Add("CATZOC", "1;zone of confidence A1;2;zone of confidence A2;3;zone of confidence B;4;zone of confidence C;5;zone of confidence D;6;zone of confidence U (data not assessed)");
                // Keys are acronyms, so CAT_TS is found here by its text. Code-based callers first
                // need GetAcronym(188) to get the key; before AInitialize, that returns an empty
                // string, which is not a key.
                vDictionary.Add("CAT_TS", "1;flood stream;2;ebb stream;3;Other tidal flow");

                // Class attribute definition tags for internal use
                // Populated by internal methods from class information records (catalogue file)
                vDictionary.Add("CLSDEF", "Object Class Definition");

                // Worked lookup: an a_colour value of "3" is resolved by splitting this string and
                // finding token "3", whose next token is "red". The key COLOUR is also what
                // GetAcronym(75) returns, so a code from an ATTF reaches this domain in two steps.
                vDictionary.Add("COLOUR", "1;white;2;black;3;red;4;green;5;blue;6;yellow;7;gray;8;brown;9;amber;10;violet;11;orange;12;magenta;13;pink");
                vDictionary.Add("COLPAT", "1;horizontal stripes;2;vertical stripes;3;diagonal stripes;4;squared;5;stripes (direction unknown);6;border stripe");
                vDictionary.Add("CONRAD", "1;radar conspicuous;2;not radar conspicuous;3;radar conspicuous (has radar reflector)");
                vDictionary.Add("CONVIS", "1;visually conspicuous;2;not visually conspicuous");
                vDictionary.Add("EXCLIT", "1;light shown without change of character;2;daytime light;3;fog light;4;night light");
                vDictionary.Add("FUNCTN", "1;no function/service of major interest;2;harbour-master's office;3;custom office;4;health office;5;hospital;6;post office;7;hotel;8;railway station;9;police station;10;water-police station;11;pilot office;12;pilot lookout;13;bank office;14;headquarters for district control;15;transit shed/warehouse;16;factory;17;power station;18;administrative;19;educational facility;20;church;21;chapel;22;temple;23;pagoda;24;shinto shrine;25;buddhist temple;26;mosque;27;marabout;28;lookout;29;communication;30;television;31;radio;32;radar;33;light support;34;microwave;35;cooling;36;observation;37;time ball;38;clock;39;control;40;airship mooring;41;stadium;42;bus station");
                vDictionary.Add("JRSDTN", "1;international;2;national;3;national sub-division");
                vDictionary.Add("HORDAT", "1;WGS 72;2;WGS 84;3;European 1950;4;Potsdam Datum;5;Adindan;6;Afgooye;7;Ain el Abd 1970;8;Anna 1 Astro 1965;9;Antigua Island Astro 1943;10;Arc 1950;11;Arc 1960;12;Ascension Island 1958;13;Astro beacon \"E\" 1945;14;Astro DOS 71/4;15;Astro Tern Island (FRIG) 1961;16;Astronomical Station 1952;17;Australian Geodetic 1966;18;Australian Geodetic 1984;19;Ayabelle Lighthouse;20;Bellevue (IGN);21;Bermuda 1957;22;Bissau;23;Bogota Observatory;24;Bukit Rimpah;25;Camp Area Astro;26;Campo Inchauspe 1969;27;Canton Astro 1966;28;Cape;29;Cape Canaveral;30;Carthage;31;Chatam Island Astro 1971;32;Chua Astro;33;Corrego Alegre;34;Dabola;35;Djakarta (Batavia);36;DOS 1968;37;Easter Island 1967;38;European 1979;39;Fort Thomas 1955;40;Gan 1970;41;Geodetic Datum 1949;42;Graciosa Base SW 1948;43;Guam 1963;44;Gunung Segara;45;GUX 1 Astro;46;Herat North;47;Hjorsey 1955;48;Hong Kong 1963;49;Hu-Tzu-Shan;50;Indian;51;Indian 1954;52;Indian 1975;53;Ireland 1965;54;ISTS 061 Astro 1968;55;ISTS 073 Astro 1969;56;Johnston Island 1961;57;Kandawala;58;Kerguelen Island 1949;59;Kertau 1948;60;Kusaie Astro 1951;61;L. C. 5 Astro 1961;62;Leigon;63;Liberia 1964;64;Luzon;65;Mahe 1971;66;Massawa;67;Merchich;68;Midway Astro 1961;69;Minna;70;Montserrat Island Astro 1958;71;M=Poraloko;72;Nahrwan;73;Naparima, BWI;74;North American 1927;75;North American 1983;76;Observatorio Meteorologico 1939;77;Old Egyptian 1907;78;Old Hawaiian;79;Oman;80;Ordnance Survey of Great Britain 1936;81;Pico de las Nieves;82;Pitcairn Astro 1967;83;Point 58;84;Pointe Noire 1948;85;Porto Santo 1936;86;Provisional South American 1956;87;Provisional South Chilean 1963 (also known as Hito XVIII 1963);88;Puerto Rico;89;Qatar national;90;Qornoq;91;Reunion;92;Rome 1940;93;Santo (DOS) 1965;94;Sao Braz;95;Sapper Hill 1943;96;Schwarzeck;97;Selvagem Grande 1938;98;South American 1969;99;South Asia;100;Tananarive Observatory 1925;101;Timbalai 1948;102;Tokyo;103;Tristan Astro 1968;104;Viti Levu 1916;105;Wake-Eniwetok 1960;106;Wake Island Astro 1952;107;Yacare;108;Zanderij;109;American Samoa 1962;110;Deception Island;111;Indian 1960;112;Indonesian 1974;113;North Sahara 1959;114;Pulkovo 1942;115;S-42 (Pulkovo 1942);116;S-JYSK;117;Voirol 1950;118;Average Terrestrial System 1977;119;Compensation G\u00e9od\u00e9sique du Qu\u00e9bec 1977;120;Finnish (KKJ);121;Ordnance Survey of Ireland;122;Revised Kertau;123;Revised Nahrwan;124;GGRS 76 (Greece);125;Nouvelle Triangulation de France;126;RT 90 (Sweden);127;Geocentric Datum of Australia (GDA);128;BJZ54 (A954 Beijing Coordinates);129;Modified BJZ54;130;GDZ80;131;Local datum");
                // Codes jump from 20 to 25, so a value of 21 to 24 finds no label in this domain.
                // A caller should treat a missing code as unlabelled rather than assume positions
                // line up.
                vDictionary.Add("LITCHR", "1;fixed;2;flashing;3;long-flashing;4;quick flashing;5;very quick flashing;6;ultra quick flashing;7;isophased;8;occulting;9;interrupted quick flashing;10;interrupted very quick flashing;11;interrupted ultra-quick flashing;12;morse;13;fixed/flash;14;flash/long-flash;15;occulting;16;fixed/long flash;17;occulting;18;long-flash;19;flash;20;group;25;quick flash;26;very quick flash;27;ultra quick flash;28;alternating;29;fixed and alternating flashing");
                // After code 8's label, the string ends with a Remarks token that has no code in
                // front of it, giving 17 tokens. A parser that takes tokens in pairs must stop at,
                // or special-case, a final unpaired token.
                vDictionary.Add("LITVIS", "1;high intensity;2;low intensity;3;faint;4;intensified;5;unintensified;6;visibility deliberately restricted;7;obscured;8;partially obscured;Remarks: The attribute 'light visibility' encodes the specific visibility of a light, with respect to the light's intensity and ease of recognition.");
                vDictionary.Add("MARSYS", "1;International Association of Lighthouse Authorities - IALA A system;2;International Association of Lighthouse Authorities - IALA B system;9;no system;10;other system");
                vDictionary.Add("NATCON", "1;masonry;2;concreted;3;loose boulders;4;hard surfaced;5;unsurfaced;6;wooden;7;metal;8;glass reinforced plastic;9;painted");
                // This domain also ends with an unpaired Remarks token. That token contains commas
                // and periods but no semicolon, so it stays a single token. Its example 4,1,17
                // shows a value written as comma-separated codes, each resolved against the pairs
                // before it: 4 sand, 1 mud, 17 shells.
                vDictionary.Add("NATSUR", "1;mud;2;clay;3;silt;4;sand;5;stone;6;gravel;7;pebbles;8;cobbles;9;rock;10;marsh;11;lava;12;snow;13;ice;14;coral;15;swamp;16;bog/moor;17;shells;18;boulder;Remarks:The attribute 'nature of surface' encodes the general nature of the material of which the land surface or the sea bed is composed. Mixed bottom: where the seabed comprises a mixture of material, the main constituent is given first e.g. fine sand with mud and shells would be indicated as 4,1,17. Mud, sand, stone, rock are terms used for the general description. Clay, silt, gravel, pebbles, cobbles are more specific terms related to particle size.");
                vDictionary.Add("NATQUA", "1;fine;2;medium;3;coarse;4;broken;5;sticky;6;soft;7;stiff;8;volcanic;9;calcareous;10;hard");
                vDictionary.Add("PRODCT", "1;oil;2;gas;3;water;4;stone;5;coal;6;ore;7;chemicals;8;drinking water;9;milk;10;bauxite;11;coke;12;iron ingots;13;salt;14;sand;15;timber;16;sawdust/woodchips;17;scrap metal;18;liquified natural gas;19;liquified petroleum gas;20;wine;21;cement;22;grain");
                vDictionary.Add("QUAPOS", "1;surveyed;2;unsurveyed;3;inadequately surveyed;4;approximate;5;position doubtful;6;unreliable;7;reported (not surveyed);8;reported (not confirmed);9;estimated;10;precisely known;11;calculated");
                vDictionary.Add("QUASOU", "1;depth known;2;depth unknown;3;doubtful sounding;4;unreliable sounding;5;no bottom found at value shown;6;least depth known;7;least depth unknown - safe clearance at value shown;8;value reported (not surveyed);9;value reported (not confirmed);10;maintained depth;11;not regularly maintained");
                vDictionary.Add("RESTRN", "1;anchoring prohibited;2;anchoring restricted;3;fishing prohibited;4;fishing restricted;5;trawling prohibited;6;trawling restricted;7;entry prohibited;8;entry restricted;9;dredging prohibited;10;dredging restricted;11;diving prohibited;12;diving restricted;13;no wake;14;area to be avoided;15;construction prohibited;16;discharging prohibited;17;discharging restricted;18;industrial or mineral exploration/development prohibited;19;industrial or mineral exploration/development restricted;20;drilling prohibited;21;drilling rstricted;22;removal of historical artifacts prohibited;23;cargo transshipment (lightering) prohibited;24;dragging prohibited;25;stopping prohibited;26;landing prohibited;27;speed restricted");
                vDictionary.Add("SIGGEN", "1;automatically;2;by wave action");
                // Status codes are sparse (1 to 4, 8, 9, 12, 14, 16, 17), so a lookup has to scan
                // the pairs for the code token.
                vDictionary.Add("STATUS", "1;permanent;2;occasional;3;recommended;4;not in use;8;private;9;mandatory;12;illuminated;14;public;16;watched;17;un-watched");
                vDictionary.Add("SURTYP", "1;reconnaissance/sketch survey;2;controlled survey;3;unsurveyed;4;examination survey;5;passage survey;6;remotely sensed");
                vDictionary.Add("TECSOU", "1;found by echo-sounder;2;found by side-scan-sonar;3;found by multi-beam;4;found by diver;5;found by lead-line;6;swept by wire-drag;7;found by laser;8;swept by vertical acoustic system;9;found by electromagnetic sensor;10;photogrammetry;11;satellite imagery;12;found by levelling;13;swept by side-scan-sonar;14;computer generated");
                // Pairs are not in code order: 12 follows 18, and 24 comes before 20. A lookup
                // must therefore search the whole sequence rather than stop at the first code
                // larger than the one wanted.
                vDictionary.Add("TOPSHP", "1;cone. point up;2;cone. point down;3;sphere;4;2 spheres;5;cylinder (can);6;board;7;x-shape (St. Andrew's cross);8;upright cross (St George's cross);9;cube. point up;10;2 cones. point to point;11;2 cones. base to base;13;2 cones (points upward);14;2 cones (points downward);15;besom. point up (broom or perch);16;besom. point down (broom or perch);17;flag;18;sphere over rhombus;12;rhombus;19;square;24;triangle point up;20;rectangle. horizontal;21;rectangle. vertical;22;trapezium. up;23;trapezium. down;25;triangle. point down;26;circle;27;two upright crosses (one over the other);28;T-shape;29;triangle pointing up over a circle;30;upright cross over a circle;31;rhombus over a circle;32;circle over a triangle pointing up;33;other shape (see INFORM)");
                vDictionary.Add("TRAFIC", "1;inbound;2;outbbound;3;one-way;4;two-way");
                vDictionary.Add("VERDAT", "1;Mean low water springs;2;Mean lower low water springs;3;Mean sea level;4;Lowest low water;5;Mean low water;6;Lowest low water springs;7;Approximate mean low water springs;8;Indian spring low water;9;Low water springs;10;Approximate lowest astronomical tide;11;Nearly lowest low water;12;Mean lower low water;13;Low water;14;Approximate mean low water;15;Approximate mean lower low water;16;Mean high water;17;Mean high water springs;18;High water;19;Approximate mean sea level;20;High water springs;21;Mean higher high water;22;Equinoctial spring low water;23;Lowest astronomical tide;24;Local datum;25;International Great Lakes Datum 1985;26;Mean water level;27;Lower low water large tide;28;Higher high water large tide;29;Nearly highest high water;30;Highest astronomical tide (HAT)");
                vDictionary.Add("WATLEV", "1;partly submerged at high water;2;always dry;3;always under water/submerged;4;covers and uncovers;5;awash;6;subject to inundation or flooding;7;floating");

            }
            catch (Exception ex)
            {
                // Logs and swallows the failure. VInitialize then returns normally with a partial
                // vDictionary, and its count guard keeps later calls from adding the rest.
                ClassErrors.Write("Error0478", "ClassAttributes", ".Initialize {0}", ex);
            }

        }

        // ---------------------------------------------------------------------------------------

        public static SortedDictionary<uint, ClassAttribute> aDictionary = new SortedDictionary<uint, ClassAttribute>();

        // ---------------------------------------------------------------------------------------

        public static SortedDictionary<string, string> vDictionary = new SortedDictionary<string, string>();

        // ---------------------------------------------------------------------------------------

        // CAUTION!
        // NOT ALL ATTRIBUTES ARE ASSIGNED!

        // LIST OF ATTRIBUTES: IEC1174_3: S-57 Appendix A: Chapter 1 Annex A

        // Acronym Code Attribute  Type Domain
        // --------------------------------------------------------------------------------

        #region Attribute Assignments

        public static string a_agency = "";
        /// <summary>
        /// The a_ fields are the output of GetAttributeValues: one public static string per
        /// acronym, holding the raw atvl text of the latest record's attribute with that acronym,
        /// or empty when the record had none. Because they are shared statics, the next
        /// GetAttributeValues call overwrites them, so read them before processing another record.
        /// </summary>
        public static string a_bcnshp = "";
        public static string a_buishp = "";
        public static string a_boyshp = "";
        public static string a_burdep = "";
        public static string a_calsgn = "";
        public static string a_catair = "";
        public static string a_catach = "";
        public static string a_catbrg = "";
        public static string a_catbua = "";
        public static string a_catcbl = "";
        public static string a_catcan = "";
        public static string a_catcam = "";
        public static string a_catchp = "";
        public static string a_catcoa = "";
        public static string a_catctr = "";
        public static string a_catcon = "";
        public static string a_catcov = "";
        public static string a_catcrn = "";
        public static string a_catdam = "";
        public static string a_catdis = "";
        public static string a_catdoc = "";
        public static string a_catdpg = "";
        public static string a_catfnc = "";
        public static string a_catfry = "";
        public static string a_catfif = "";
        public static string a_catfog = "";
        public static string a_catfor = "";
        public static string a_catgat = "";
        public static string a_cathaf = "";
        public static string a_cathlk = "";
        public static string a_catice = "";
        public static string a_catinb = "";
        public static string a_catlnd = "";
        public static string a_catlmk = "";
        public static string a_catlam = "";
        public static string a_catlit = "";
        public static string a_catmfa = "";
        public static string a_catmpa = "";
        public static string a_catmor = "";
        public static string a_catnav = "";
        public static string a_catobs = "";
        public static string a_catofp = "";
        public static string a_catolb = "";
        public static string a_catple = "";
        public static string a_catpil = "";
        public static string a_catpip = "";
        public static string a_catpra = "";
        public static string a_catpyl = "";
        public static string a_catras = "";
        public static string a_catrtb = "";
        public static string a_catros = "";
        public static string a_cattrk = "";
        public static string a_catrsc = "";
        public static string a_catrea = "";
        public static string a_catrod = "";
        public static string a_catrun = "";
        public static string a_catsea = "";
        public static string a_catslc = "";
        public static string a_catsit = "";
        public static string a_catsiw = "";
        public static string a_catsil = "";
        public static string a_catslo = "";
        public static string a_catscf = "";
        public static string a_catspm = "";
        public static string a_cat_ts = "";
        public static string a_cattss = "";
        public static string a_catveg = "";
        public static string a_catwat = "";
        public static string a_catwed = "";
        public static string a_catwrk = "";
        public static string a_catzoc = "";
        public static string a_x_space = "";
        public static string a_x_chars = "";
        public static string a_colour = "";
        public static string a_colpat = "";
        public static string a_comcha = "";
        public static string a_x_csize = "";
        public static string a_cpdate = "";
        public static string a_cscale = "";
        public static string a_condtn = "";
        public static string a_conrad = "";
        public static string a_convis = "";
        public static string a_curvel = "";
        public static string a_datend = "";
        public static string a_datsta = "";
        public static string a_drval1 = "";
        public static string a_drval2 = "";
        public static string a_elevat = "";
        public static string a_estrng = "";
        public static string a_exclit = "";
        public static string a_expsou = "";
        public static string a_functn = "";
        public static string a_height = "";
        public static string a_horacc = "";
        public static string a_horclr = "";
        public static string a_hordat = "";
        public static string a_horlen = "";
        public static string a_horwid = "";
        public static string a_icefac = "";
        public static string a_inform = "";
        public static string a_jrsdtn = "";
        public static string a_ninfom = "";
        public static string a_x_justh = "";
        public static string a_x_justv = "";
        public static string a_lifcap = "";
        public static string a_litchr = "";
        public static string a_litvis = "";
        public static string a_marsys = "";
        public static string a_mltylt = "";
        public static string a_nation = "";
        public static string a_natcon = "";
        public static string a_natsur = "";
        public static string a_natqua = "";
        public static string a_nmdate = "";
        public static string a_objnam = "";
        public static string a_nobjnm = "";
        public static string a_orient = "";
        public static string a_perend = "";
        public static string a_persta = "";
        public static string a_picrep = "";
        public static string a_pildst = "";
        public static string a_npldst = "";
        public static string a_posacc = "";
        public static string a_prctry = "";
        public static string a_prodct = "";
        public static string a_pubref = "";
        public static string a_quapos = "";
        public static string a_quasou = "";
        public static string a_radwal = "";
        public static string a_radius = "";
        public static string a_ryrmgv = "";
        public static string a_restrn = "";
        /// <summary>
        /// a_scamin has no SCAMAX counterpart among these fields; code 132 values are logged by
        /// GetAttributeValues and not kept anywhere.
        /// </summary>
        public static string a_scamin = "";
        public static string a_scval1 = "";
        public static string a_scval2 = "";
        public static string a_sectr1 = "";
        public static string a_sectr2 = "";
        public static string a_shipam = "";
        public static string a_sigfrq = "";
        public static string a_siggen = "";
        public static string a_siggrp = "";
        public static string a_sigper = "";
        public static string a_sigseq = "";
        public static string a_souacc = "";
        public static string a_sdismx = "";
        public static string a_sdismn = "";
        public static string a_sordat = "";
        public static string a_sorind = "";
        public static string a_status = "";
        public static string a_surath = "";
        public static string a_surend = "";
        public static string a_sursta = "";
        public static string a_surtyp = "";
        public static string a_x_scale = "";
        public static string a_x_scode = "";
        public static string a_tecsou = "";
        public static string a_x_txstr = "";
        public static string a_x_ntxst = "";
        public static string a_txtdsc = "";
        public static string a_ntxtds = "";
        public static string a_ts_tsp = "";
        public static string a_ts_tsv = "";
        public static string a_t_acwl = "";
        public static string a_t_hwlw = "";
        public static string a_t_mtod = "";
        public static string a_t_thdf = "";
        public static string a_t_tsvl = "";
        public static string a_t_vahc = "";
        public static string a_t_tint = "";
        public static string a_timend = "";
        public static string a_timsta = "";
        public static string a_x_tints = "";
        public static string a_topshp = "";
        public static string a_trafic = "";
        public static string a_valacm = "";
        public static string a_valdco = "";
        public static string a_vallma = "";
        public static string a_valmag = "";
        public static string a_valmxr = "";
        public static string a_valnmr = "";
        public static string a_valsou = "";
        public static string a_veracc = "";
        public static string a_verclr = "";
        public static string a_verccl = "";
        public static string a_vercop = "";
        public static string a_vercsa = "";
        public static string a_verdat = "";
        public static string a_verlen = "";
        public static string a_watlev = "";
        /// <summary>
        /// The last three fields receive the values of codes 190 to 192. They are set and cleared
        /// in the same way as the standard attribute fields.
        /// </summary>
        public static string a_clsdef = "";
        public static string a_clsnam = "";
        public static string a_symins = "";

        #endregion

        // ---------------------------------------------------------------------------------------
        public static void GetAttributeValues(ClassFRID frid)
        {
            // Runs first so that fields for attributes absent from this record are empty rather
            // than holding the previous call's values.
            ClearAttributeValues();

            // Walks the record's ATTF entries in list order. It dereferences frid.ATTFlist with no
            // null check, so both frid and its list must be non-null. When an attribute code
            // appears twice in the list, the later value overwrites the earlier one.
            foreach (ClassATTF aatt in frid.ATTFlist)
            {
                // Codes that are not keys of aDictionary, for example 50 or any code before
                // AInitialize has run, are skipped without a log entry. With an empty table, this
                // method clears the fields and then sets none of them.
                if (aDictionary.ContainsKey(aatt.attl))
                {
                    // The entry turns the numeric attl into the acronym that selects the target
                    // field. For attl 75, the acronym is COLOUR, so this ATTF's atvl is copied
                    // into a_colour.
                    ClassAttribute adat = aDictionary[aatt.attl];
                    // A C# switch on a string compares ordinally and case-sensitively, so the
                    // acronyms set in AInitialize must match these case labels exactly. A null
                    // acronym matches no case and reaches default.
                    switch (adat.acronym)
                    {
                        // An entry whose acronym is the empty string is ignored without logging.
                        // Whitespace-only or null acronyms are not caught here and fall through to
                        // default.
                        case "": break;

                        // Values are copied as raw text, with no check against the domain strings
                        // or the type letters from GetType. For example, an atvl of "4" on a
                        // CATLAM attribute is stored in a_catlam as "4".
                        case "AGENCY": a_agency = aatt.atvl; break; // 1 Agency responsible for production 
                        case "BCNSHP": a_bcnshp = aatt.atvl; break; // 2 Beacon shape 
                        case "BUISHP": a_buishp = aatt.atvl; break; // 3 Building shape
                        case "BOYSHP": a_boyshp = aatt.atvl; break; // 4 Buoy shape 
                        case "BURDEP": a_burdep = aatt.atvl; break; // 5 Buried depth
                        case "CALSGN": a_calsgn = aatt.atvl; break; // 6 Call sign 
                        case "CATAIR": a_catair = aatt.atvl; break; // 7 Category of airport/airfield
                        case "CATACH": a_catach = aatt.atvl; break; // 8 Category of anchorage
                        case "CATBRG": a_catbrg = aatt.atvl; break; // 9 Category of bridge 
                        case "CATBUA": a_catbua = aatt.atvl; break; // 10 Category of built-up area 
                        case "CATCBL": a_catcbl = aatt.atvl; break; // 11 Category of cable 
                        case "CATCAN": a_catcan = aatt.atvl; break; // 12 Category of canal 
                        case "CATCAM": a_catcam = aatt.atvl; break; // 13 Category of cardinal mark 
                        case "CATCHP": a_catchp = aatt.atvl; break; // 14 Category of checkpoint
                        case "CATCOA": a_catcoa = aatt.atvl; break; // 15 Category of coastline
                        case "CATCTR": a_catctr = aatt.atvl; break; // 16 Category of control point 
                        case "CATCON": a_catcon = aatt.atvl; break; // 17 Category of conveyor 
                        case "CATCOV": a_catcov = aatt.atvl; break; // 18 Category of coverage
                        case "CATCRN": a_catcrn = aatt.atvl; break; // 19 Category of crane
                        case "CATDAM": a_catdam = aatt.atvl; break; // 20 Category of dam 
                        case "CATDIS": a_catdis = aatt.atvl; break; // 21 Category of distance mark 
                        case "CATDOC": a_catdoc = aatt.atvl; break; // 22 Category of dock 
                        case "CATDPG": a_catdpg = aatt.atvl; break; // 23 Category of dumping ground 
                        case "CATFNC": a_catfnc = aatt.atvl; break; // 24 Category of fence/wall
                        case "CATFRY": a_catfry = aatt.atvl; break; // 25 Category of ferry
                        case "CATFIF": a_catfif = aatt.atvl; break; // 26 Category of fishing facility 
                        case "CATFOG": a_catfog = aatt.atvl; break; // 27 Category of fog signal
                        case "CATFOR": a_catfor = aatt.atvl; break; // 28 Category of fortified structure
                        case "CATGAT": a_catgat = aatt.atvl; break; // 29 Category of gate
                        case "CATHAF": a_cathaf = aatt.atvl; break; // 30 Category of harbour facility 
                        case "CATHLK": a_cathlk = aatt.atvl; break; // 31 Category of hulk 
                        case "CATICE": a_catice = aatt.atvl; break; // 32 Category of ice 
                        case "CATINB": a_catinb = aatt.atvl; break; // 33 Category of installation buoy
                        case "CATLND": a_catlnd = aatt.atvl; break; // 34 Category of land region 
                        case "CATLMK": a_catlmk = aatt.atvl; break; // 35 Category of landmark
                        case "CATLAM": a_catlam = aatt.atvl; break; // 36 Category of lateral mark
                        case "CATLIT": a_catlit = aatt.atvl; break; // 37 Category of light
                        case "CATMFA": a_catmfa = aatt.atvl; break; // 38 Category of marine farm/culture
                        case "CATMPA": a_catmpa = aatt.atvl; break; // 39 Category of military practice area 
                        case "CATMOR": a_catmor = aatt.atvl; break; // 40 Category of mooring/warping facility 
                        case "CATNAV": a_catnav = aatt.atvl; break; // 41 Category of navigation line
                        case "CATOBS": a_catobs = aatt.atvl; break; // 42 Category of obstruction
                        case "CATOFP": a_catofp = aatt.atvl; break; // 43 Category of offshore platform 
                        case "CATOLB": a_catolb = aatt.atvl; break; // 44 Category of oil barrier 
                        case "CATPLE": a_catple = aatt.atvl; break; // 45 Category of pile
                        case "CATPIL": a_catpil = aatt.atvl; break; // 46 Category of pilot boarding place
                        case "CATPIP": a_catpip = aatt.atvl; break; // 47 Category of pipeline/pipe 
                        case "CATPRA": a_catpra = aatt.atvl; break; // 48 Category of production area 
                        case "CATPYL": a_catpyl = aatt.atvl; break; // 49 Category of pylon
                        case "CATRAS": a_catras = aatt.atvl; break; // 51 Category of radar station
                        case "CATRTB": a_catrtb = aatt.atvl; break; // 52 Category of radar transponder beacon
                        case "CATROS": a_catros = aatt.atvl; break; // 53 Category of radio station 
                        case "CATTRK": a_cattrk = aatt.atvl; break; // 54 Category of recommended track
                        case "CATRSC": a_catrsc = aatt.atvl; break; // 55 Category of rescue station 
                        case "CATREA": a_catrea = aatt.atvl; break; // 56 Category of restricted area 
                        case "CATROD": a_catrod = aatt.atvl; break; // 57 Category of road 
                        case "CATRUN": a_catrun = aatt.atvl; break; // 58 Category of runway 
                        case "CATSEA": a_catsea = aatt.atvl; break; // 59 Category of sea area 
                        case "CATSLC": a_catslc = aatt.atvl; break; // 60 Category of shoreline construction 
                        case "CATSIT": a_catsit = aatt.atvl; break; // 61 Category of signal station, traffic 
                        case "CATSIW": a_catsiw = aatt.atvl; break; // 62 Category of signal station, warning 
                        case "CATSIL": a_catsil = aatt.atvl; break; // 63 Category of silo/tank
                        case "CATSLO": a_catslo = aatt.atvl; break; // 64 Category of slope
                        case "CATSCF": a_catscf = aatt.atvl; break; // 65 Category of small craft facility 
                        case "CATSPM": a_catspm = aatt.atvl; break; // 66 Category of special purpose mark
                        // CAT_TS, code 188, is dispatched by acronym like the rest, so its
                        // out-of-sequence code has no effect on which field it fills.
                        case "CAT_TS": a_cat_ts = aatt.atvl; break; // 188 Category of Tidal Stream
                        case "CATTSS": a_cattss = aatt.atvl; break; // 67 Category of Traffic Separation Scheme 
                        case "CATVEG": a_catveg = aatt.atvl; break; // 68 Category of vegetation
                        case "CATWAT": a_catwat = aatt.atvl; break; // 69 Category of water turbulence 
                        case "CATWED": a_catwed = aatt.atvl; break; // 70 Category of weed/kelp
                        case "CATWRK": a_catwrk = aatt.atvl; break; // 71 Category of wreck 
                        case "CATZOC": a_catzoc = aatt.atvl; break; // 72 Category of zone of confidence in data 
                        // $-prefixed acronyms are matched with the $ included, and their values go
                        // to the a_x_ fields.
                        case "$SPACE": a_x_space = aatt.atvl; break; // 73 Character spacing 
                        case "$CHARS": a_x_chars = aatt.atvl; break; // 74 Character specification 
                        case "COLOUR": a_colour = aatt.atvl; break; // 75 Colour 
                        case "COLPAT": a_colpat = aatt.atvl; break; // 76 Colour pattern 
                        case "COMCHA": a_comcha = aatt.atvl; break; // 77 Communication channel 
                        case "$CSIZE": a_x_csize = aatt.atvl; break; // 78 Compass size 
                        case "CPDATE": a_cpdate = aatt.atvl; break; // 79 Compilation date 
                        case "CSCALE": a_cscale = aatt.atvl; break; // 80 Compilation scale
                        case "CONDTN": a_condtn = aatt.atvl; break; // 81 Condition 
                        case "CONRAD": a_conrad = aatt.atvl; break; // 82 Conspicuous, radar
                        case "CONVIS": a_convis = aatt.atvl; break; // 83 Conspicuous, visually
                        case "CURVEL": a_curvel = aatt.atvl; break; // 84 Current velocity
                        case "DATEND": a_datend = aatt.atvl; break; // 85 Date end
                        case "DATSTA": a_datsta = aatt.atvl; break; // 86 Date start 
                        case "DRVAL1": a_drval1 = aatt.atvl; break; // 87 Depth range value 1 
                        case "DRVAL2": a_drval2 = aatt.atvl; break; // 88 Depth range value 2
                        case "ELEVAT": a_elevat = aatt.atvl; break; // 90 Elevation
                        case "ESTRNG": a_estrng = aatt.atvl; break; // 91 Estimated range of transmission
                        case "EXCLIT": a_exclit = aatt.atvl; break; // 92 Exhibition condition of light 
                        case "EXPSOU": a_expsou = aatt.atvl; break; // 93 Exposition of sounding 
                        case "FUNCTN": a_functn = aatt.atvl; break; // 94 Function 
                        case "HEIGHT": a_height = aatt.atvl; break; // 95 Height
                        case "HORACC": a_horacc = aatt.atvl; break; // 97 Horizontal accuracy 
                        case "HORCLR": a_horclr = aatt.atvl; break; // 98 Horizontal clearance 
                        // HORDAT comes from code 400, far from its neighbours. The switch is keyed
                        // on acronym, so the field is filled no matter which code carries that
                        // acronym.
                        case "HORDAT": a_hordat = aatt.atvl; break; // 400 Horizontal datum
                        case "HORLEN": a_horlen = aatt.atvl; break; // 99 Horizontal length
                        case "HORWID": a_horwid = aatt.atvl; break; // 100 Horizontal width 
                        case "ICEFAC": a_icefac = aatt.atvl; break; // 101 Ice factor 
                        case "INFORM": a_inform = aatt.atvl; break; // 102 Information
                        case "JRSDTN": a_jrsdtn = aatt.atvl; break; // 103 Jurisdiction
                        case "NINFOM": a_ninfom = aatt.atvl; break; // 300 Information in national language
                        case "$JUSTH": a_x_justh = aatt.atvl; break; // 104 Justification - horizontal 
                        case "$JUSTV": a_x_justv = aatt.atvl; break; // 105 Justification - vertical 
                        case "LIFCAP": a_lifcap = aatt.atvl; break; // 106 Lifting capacity 
                        case "LITCHR": a_litchr = aatt.atvl; break; // 107 Light characteristic 
                        case "LITVIS": a_litvis = aatt.atvl; break; // 108 Light visibility 
                        case "MARSYS": a_marsys = aatt.atvl; break; // 109 System of navigational marks 
                        case "MLTYLT": a_mltylt = aatt.atvl; break; // 110 Multiplicity of lights
                        case "NATION": a_nation = aatt.atvl; break; // 111 Nationality
                        case "NATCON": a_natcon = aatt.atvl; break; // 112 Nature of construction
                        case "NATSUR": a_natsur = aatt.atvl; break; // 113 Nature of surface 
                        case "NATQUA": a_natqua = aatt.atvl; break; // 114 Nature of surface - qualifying terms 
                        case "NMDATE": a_nmdate = aatt.atvl; break; // 115 Notice to Mariners date 
                        case "OBJNAM": a_objnam = aatt.atvl; break; // 116 Object name
                        case "NOBJNM": a_nobjnm = aatt.atvl; break; // 301 Object name in national language
                        case "ORIENT": a_orient = aatt.atvl; break; // 117 Orientation
                        case "PEREND": a_perend = aatt.atvl; break; // 118 Periodic date end 
                        case "PERSTA": a_persta = aatt.atvl; break; // 119 Periodic date start 
                        case "PICREP": a_picrep = aatt.atvl; break; // 120 Pictorial representation
                        case "PILDST": a_pildst = aatt.atvl; break; // 121 Pilot district
                        case "NPLDST": a_npldst = aatt.atvl; break; // 302 Pilot district in national language
                        case "POSACC": a_posacc = aatt.atvl; break; // 401 Positional Accuracy
                        case "PRCTRY": a_prctry = aatt.atvl; break; // 122 Producing country
                        case "PRODCT": a_prodct = aatt.atvl; break; // 123 Product
                        case "PUBREF": a_pubref = aatt.atvl; break; // 124 Publication reference
                        case "QUAPOS": a_quapos = aatt.atvl; break; // 402 Quality of position 
                        case "QUASOU": a_quasou = aatt.atvl; break; // 125 Quality of sounding measurement 
                        case "RADWAL": a_radwal = aatt.atvl; break; // 126 Radar wave length 
                        case "RADIUS": a_radius = aatt.atvl; break; // 127 Radius
                        case "RYRMGV": a_ryrmgv = aatt.atvl; break; // 130 Reference year for magnetic variation 
                        case "RESTRN": a_restrn = aatt.atvl; break; // 131 Restriction
                        // No SCAMAX case follows SCAMIN, so a record carrying code 132 reaches
                        // default and produces only the Error2211 log entry.
                        case "SCAMIN": a_scamin = aatt.atvl; break; // 133 Scale minimum 
                        case "SCVAL1": a_scval1 = aatt.atvl; break; // 134 Scale value one 
                        case "SCVAL2": a_scval2 = aatt.atvl; break; // 135 Scale value two 
                        case "SECTR1": a_sectr1 = aatt.atvl; break; // 136 Sector limit one
                        case "SECTR2": a_sectr2 = aatt.atvl; break; // 137 Sector limit two
                        case "SHIPAM": a_shipam = aatt.atvl; break; // 138 Shift parameters 
                        case "SIGFRQ": a_sigfrq = aatt.atvl; break; // 139 Signal frequency 
                        case "SIGGEN": a_siggen = aatt.atvl; break; // 140 Signal generation 
                        case "SIGGRP": a_siggrp = aatt.atvl; break; // 141 Signal group 
                        case "SIGPER": a_sigper = aatt.atvl; break; // 142 Signal period 
                        case "SIGSEQ": a_sigseq = aatt.atvl; break; // 143 Signal sequence 
                        case "SOUACC": a_souacc = aatt.atvl; break; // 144 Sounding accuracy 
                        case "SDISMX": a_sdismx = aatt.atvl; break; // 145 Sounding distance - maximum 
                        case "SDISMN": a_sdismn = aatt.atvl; break; // 146 Sounding distance - minimum 
                        case "SORDAT": a_sordat = aatt.atvl; break; // 147 Source date
                        case "SORIND": a_sorind = aatt.atvl; break; // 148 Source indication
                        case "STATUS": a_status = aatt.atvl; break; // 149 Status
                        case "SURATH": a_surath = aatt.atvl; break; // 150 Survey authority 
                        case "SUREND": a_surend = aatt.atvl; break; // 151 Survey date - end 
                        case "SURSTA": a_sursta = aatt.atvl; break; // 152 Survey date - start 
                        case "SURTYP": a_surtyp = aatt.atvl; break; // 153 Survey type 
                        case "$SCALE": a_x_scale = aatt.atvl; break; // 154 Symbol scaling factor
                        case "$SCODE": a_x_scode = aatt.atvl; break; // 155 Symbolization code 
                        case "TECSOU": a_tecsou = aatt.atvl; break; // 156 Technique of sounding measurement 
                        case "$TXSTR": a_x_txstr = aatt.atvl; break; // 157 Text string
                        case "$NTXST": a_x_ntxst = aatt.atvl; break; // 303 Text string in national language 
                        case "TXTDSC": a_txtdsc = aatt.atvl; break; // 158 Textual description
                        case "NTXTDS": a_ntxtds = aatt.atvl; break; // 304 Textual description in national language 
                        case "TS_TSP": a_ts_tsp = aatt.atvl; break; // 159 Tidal stream - panel values
                        case "TS_TSV": a_ts_tsv = aatt.atvl; break; // 160 Tidal stream, current - time series values
                        case "T_ACWL": a_t_acwl = aatt.atvl; break; // 161 Tide - accuracy of water level 
                        case "T_HWLW": a_t_hwlw = aatt.atvl; break; // 162 Tide - high and low water values 
                        case "T_MTOD": a_t_mtod = aatt.atvl; break; // 163 Tide - method of tidal prediction 
                        case "T_THDF": a_t_thdf = aatt.atvl; break; // 164 Tide - time and height differences 
                        case "T_TSVL": a_t_tsvl = aatt.atvl; break; // 166 Tide - time series values
                        case "T_VAHC": a_t_vahc = aatt.atvl; break; // 167 Tide - value of harmonic constituents 
                        case "T_TINT": a_t_tint = aatt.atvl; break; // 165 Tide, current - time interval of values 
                        case "TIMEND": a_timend = aatt.atvl; break; // 168 Time end
                        case "TIMSTA": a_timsta = aatt.atvl; break; // 169 Time start 
                        case "$TINTS": a_x_tints = aatt.atvl; break; // 170 Tint
                        case "TOPSHP": a_topshp = aatt.atvl; break; // 171 Topmark/daymark shape 
                        case "TRAFIC": a_trafic = aatt.atvl; break; // 172 Traffic flow
                        case "VALACM": a_valacm = aatt.atvl; break; // 173 Value of annual change in magnetic variation 
                        case "VALDCO": a_valdco = aatt.atvl; break; // 174 Value of depth contour
                        case "VALLMA": a_vallma = aatt.atvl; break; // 175 Value of local magnetic anomaly 
                        case "VALMAG": a_valmag = aatt.atvl; break; // 176 Value of magnetic variation 
                        case "VALMXR": a_valmxr = aatt.atvl; break; // 177 Value of maximum range 
                        case "VALNMR": a_valnmr = aatt.atvl; break; // 178 Value of nominal range
                        case "VALSOU": a_valsou = aatt.atvl; break; // 179 Value of sounding
                        case "VERACC": a_veracc = aatt.atvl; break; // 180 Vertical accuracy 
                        case "VERCLR": a_verclr = aatt.atvl; break; // 181 Vertical clearance
                        case "VERCCL": a_verccl = aatt.atvl; break; // 182 Vertical clearance, closed 
                        case "VERCOP": a_vercop = aatt.atvl; break; // 183 Vertical clearance, open 
                        case "VERCSA": a_vercsa = aatt.atvl; break; // 184 Vertical clearance, safe 
                        case "VERDAT": a_verdat = aatt.atvl; break; // 185 Vertical datum 
                        case "VERLEN": a_verlen = aatt.atvl; break; // 186 Vertical length
                        case "WATLEV": a_watlev = aatt.atvl; break; // 187 Water level effect 

                        // The internal acronyms at codes 190 to 192 get fields like the standard
                        // ones.
                        case "CLSDEF": a_clsdef = aatt.atvl; break; // 190 Object Class Definition
                        case "CLSNAM": a_clsnam = aatt.atvl; break; // 191 Object Class Name
                        case "SYMINS": a_symins = aatt.atvl; break; // 192 Symbol Instructions

                        // Reached for an acronym that aDictionary knows but that has no case here.
                        // With the acronyms AInitialize sets, SCAMAX is the one that lands here.
                        // Any other acronym lands here only if it was changed elsewhere, left null
                        // or set to whitespace.
                        default:
                            // SCAMAX gets its own error code, so its occurrences can be told apart
                            // from other undefined acronyms in the log. In both branches,
                            // processing continues with the next ATTF.
                            if (adat.acronym == "SCAMAX")
                            {
                                // This is the only attribute defined by S-52 but NOT defined by S-57
                                ClassErrors.Write("Error2211", "ClassAttributes", String.Format(
                                      ".GetAttributeValues ... FRID {0} attribute '{1}' undefined in ENC (S57 Spec.)",
                                      frid.rcid, adat.acronym));
                            }
                            else
                            {
                                // The message includes frid.rcid so the record can be found, plus
                                // the acronym; the ATTF's value is not logged.
                                ClassErrors.Write("Error0479", "ClassAttributes", String.Format(
                                  ".GetAttributeValues ... FRID {0} attribute '{1}' undefined",
                                  frid.rcid, adat.acronym));
                            }
                            // break leaves only the switch; the foreach carries on with the next
                            // ATTF.
                            break;
                    }
                }
            }
        }

        // ---------------------------------------------------------------------------------------
        public static ClassAttribute FindAttribute(string acronym)
        {
            // A linear search that walks the keys in ascending order and does one keyed lookup per
            // entry. The first entry whose acronym matches wins. Acronyms are not checked for
            // uniqueness by the sanity loop, so if two entries shared one, the lower code would be
            // returned.
            foreach (uint code in aDictionary.Keys)
            {
                ClassAttribute adat = aDictionary[code];
                // The == comparison on strings is ordinal and case-sensitive, so "colour" does not
                // find COLOUR. A null argument matches only an entry whose acronym is null.
                if (adat.acronym == acronym)
                    return adat;
            }
            // null is the not-found signal; GetTitle turns it into an empty string and GetCode
            // turns it into 0.
            return null;
        }
        // ---------------------------------------------------------------------------------------
        public static string GetTitle(string acronym)
        {
            // Goes through the linear FindAttribute. For example, GetTitle("COLOUR") returns
            // "Colour" after scanning the keys up to 75.
            ClassAttribute adat = FindAttribute(acronym);

            // Unknown acronyms and calls made before AInitialize both give an empty string, and
            // the caller cannot tell the two apart.
            if (adat == null)
                return "";

            return adat.title;
        }
        // ---------------------------------------------------------------------------------------

        public static char GetType(string acronym)
        {
            // Answers from a fixed switch and does not read aDictionary, so it works before
            // AInitialize. The result is one of the letters E, L, F, S, A or I, or the null
            // character. The letter is fixed here and is not derived from vDictionary; for
            // example, COLOUR and STATUS both have domains there and are typed 'L'.
            switch (acronym)
            {
                // GetType("BCNSHP") returns 'E', and BCNSHP's code/label pairs are in vDictionary,
                // so a caller can pair this letter with that domain.
                case "BCNSHP": return 'E';
                case "BUISHP": return 'E';
                case "BOYSHP": return 'E';
                // 'F' is given here to BURDEP, and further down to DRVAL1, HEIGHT, VALSOU and
                // others whose titles describe depths, heights, ranges and other measured amounts.
                case "BURDEP": return 'F';
                case "CALSGN": return 'S';

                // Both 'L' and 'E' appear among the CAT acronyms that have domains in vDictionary.
                // Which letter an acronym gets comes only from this switch.
                case "CATAIR": return 'L';
                case "CATACH": return 'L';
                case "CATBRG": return 'L';
                case "CATBUA": return 'E';
                case "CATCBL": return 'E';
                case "CATCAN": return 'E';
                case "CATCAM": return 'E';
                case "CATCHP": return 'E';
                case "CATCOA": return 'E';
                case "CATCON": return 'E';
                case "CATCOV": return 'E';
                case "CATCRN": return 'E';
                case "CATCTR": return 'E';
                case "CATDAM": return 'E';
                case "CATDIS": return 'E';
                case "CATDOC": return 'E';
                case "CATDPG": return 'L';
                case "CATFNC": return 'E';
                case "CATFRY": return 'E';
                case "CATFIF": return 'E';
                case "CATFOG": return 'E';
                case "CATFOR": return 'E';
                case "CATGAT": return 'E';
                case "CATHAF": return 'L';
                case "CATHLK": return 'L';
                case "CATICE": return 'E';
                case "CATINB": return 'E';
                case "CATLND": return 'L';
                case "CATLMK": return 'L';
                case "CATLAM": return 'E';
                case "CATLIT": return 'L';
                case "CATMFA": return 'E';
                case "CATMPA": return 'L';
                case "CATMOR": return 'E';
                case "CATNAV": return 'E';
                case "CATOBS": return 'E';
                case "CATOFP": return 'L';
                case "CATOLB": return 'E';
                case "CATPLE": return 'E';
                case "CATPIL": return 'E';
                case "CATPIP": return 'L';
                case "CATPRA": return 'E';
                case "CATPYL": return 'E';
                case "CATRAS": return 'E';
                case "CATRTB": return 'E';
                case "CATROD": return 'E';
                case "CATROS": return 'L';
                case "CATRSC": return 'L';
                case "CATREA": return 'L';
                case "CATRUN": return 'E';
                case "CATSEA": return 'E';
                case "CATSLC": return 'E';
                case "CATSCF": return 'L';
                case "CATSIL": return 'E';
                case "CATSIT": return 'L';
                case "CATSIW": return 'L';
                case "CATSLO": return 'E';
                case "CATSPM": return 'L';
                case "CATTRK": return 'E';
                case "CATTSS": return 'E';
                case "CATVEG": return 'L';
                case "CATWAT": return 'E';
                case "CATWED": return 'E';
                case "CATWRK": return 'E';
                case "CATZOC": return 'E';
                // CAT_TS, code 188, is typed 'E' here and in the code overload, matching its
                // three-pair domain in vDictionary.
                case "CAT_TS": return 'E';

                case "COLOUR": return 'L';
                case "COLPAT": return 'L';
                case "COMCHA": return 'A';
                case "CONDTN": return 'E';
                case "CONRAD": return 'E';
                case "CONVIS": return 'E';
                case "CURVEL": return 'F';
                case "CPDATE": return 'A';
                case "CSCALE": return 'I';
                case "DATEND": return 'A';
                case "DATSTA": return 'A';
                case "DRVAL1": return 'F';
                case "DRVAL2": return 'F';
                case "ELEVAT": return 'F';
                case "ESTRNG": return 'F';
                case "EXCLIT": return 'E';
                case "EXPSOU": return 'E';
                case "FUNCTN": return 'L';
                case "HEIGHT": return 'F';
                case "HORACC": return 'F';
                case "HORCLR": return 'F';
                case "HORDAT": return 'E';
                case "HORLEN": return 'F';
                case "HORWID": return 'F';
                case "ICEFAC": return 'F';
                case "INFORM": return 'S';
                case "JRSDTN": return 'E';
                case "LIFCAP": return 'F';
                case "LITCHR": return 'E';
                case "LITVIS": return 'L';
                case "MARSYS": return 'E';
                case "MLTYLT": return 'I';
                case "NATION": return 'A';
                case "NATCON": return 'L';
                case "NATQUA": return 'L';
                case "NATSUR": return 'L';
                case "NMDATE": return 'A';
                case "OBJNAM": return 'S';
                case "ORIENT": return 'F';
                case "PEREND": return 'A';
                case "PERSTA": return 'A';
                case "PICREP": return 'S';
                case "PILDST": return 'S';
                case "PRCTRY": return 'A';
                case "PRODCT": return 'L';
                case "PUBREF": return 'S';
                case "QUASOU": return 'L';
                case "RADWAL": return 'A';
                case "RADIUS": return 'F';
                case "RYRMGV": return 'A';
                case "RESTRN": return 'L';
                case "SCAMIN": return 'I';
                // The code overload has no SCAMAX case, so GetType("SCAMAX") gives 'I' while
                // GetType(132) gives the null character.
                case "SCAMAX": return 'I'; // <--- known to exist in S-52, but not S-57
                case "SCVAL1": return 'I';
                case "SCVAL2": return 'I';
                case "SECTR1": return 'F';
                case "SECTR2": return 'F';
                case "SIGFRQ": return 'I';
                case "SHIPAM": return 'A';
                case "SIGGEN": return 'E';
                case "SIGGRP": return 'A';
                case "SIGPER": return 'F';
                case "SIGSEQ": return 'A';
                case "SOUACC": return 'F';
                case "SDISMX": return 'I';
                case "SDISMN": return 'I';
                case "SORDAT": return 'A';
                case "SORIND": return 'A';
                case "STATUS": return 'L';
                case "SURATH": return 'S';
                case "SUREND": return 'A';
                case "SURSTA": return 'A';
                case "SURTYP": return 'L';
                case "TECSOU": return 'L';
                case "TOPSHP": return 'E';
                case "TRAFIC": return 'E';
                case "TXTDSC": return 'S';
                case "VALACM": return 'F';
                case "VALDCO": return 'F';
                case "VALLMA": return 'F';
                case "VALMAG": return 'F';
                case "VALMXR": return 'F';
                case "VALNMR": return 'F';
                case "VALSOU": return 'F';
                case "VERACC": return 'F';
                case "TIMEND": return 'A';
                case "TIMSTA": return 'A';
                case "VERCLR": return 'F';
                case "VERCCL": return 'F';
                case "VERCOP": return 'F';
                case "VERDAT": return 'E';
                case "VERCSA": return 'F';
                case "VERLEN": return 'F';
                case "WATLEV": return 'E';
                case "TS_TSP": return 'A';
                case "TS_TSV": return 'A';
                case "T_ACWL": return 'E';
                case "T_HWLW": return 'A';
                case "T_MTOD": return 'E';
                case "T_THDF": return 'A';
                case "T_TSVL": return 'A';
                case "T_VAHC": return 'A';
                case "T_TINT": return 'I';
                case "$SPACE": return 'E';
                case "$CHARS": return 'A';
                case "$CSIZE": return 'F';
                case "$JUSTH": return 'E';
                case "$JUSTV": return 'E';
                case "$SCALE": return 'F';
                case "$SCODE": return 'A';
                case "$TXSTR": return 'S';
                case "$TINTS": return 'E';
            }
            // Returned for any acronym without a case, including AGENCY, the 300s acronyms,
            // POSACC, QUAPOS and the three internal acronyms, as well as for unknown strings and
            // null.
            return '\0';
        }

        // ---------------------------------------------------------------------------------------
        public static uint GetCode(string acronym)
        {
            // Uses the linear FindAttribute. For example, GetCode("COLOUR") returns 75 and
            // GetCode("XYZ") returns 0.
            ClassAttribute adat = FindAttribute(acronym);

            // Keys start at 1, so 0 is never a real code. It signals either an unknown acronym or
            // an uninitialized table.
            if (adat == null)
                return 0;

            return adat.code;
        }
        // ---------------------------------------------------------------------------------------
        public static string GetAcronym(uint code)
        {
            // ContainsKey followed by the indexer performs two lookups. An absent code such as 50,
            // or any code before AInitialize, gives an empty string. If the acronym stage stopped
            // partway, an entry can exist with an unset acronym, and the result is whatever its
            // constructor stored.
            if (aDictionary.ContainsKey(code))
                return aDictionary[code].acronym;

            return "";
        }
        // ---------------------------------------------------------------------------------------
        public static string GetTitle(uint code)
        {
            // A direct keyed lookup rather than a scan. For example, GetTitle(102) returns
            // "Information" once AInitialize has run.
            if (aDictionary.ContainsKey(code))
                return aDictionary[code].title;

            return "";
        }
        // ---------------------------------------------------------------------------------------
        public static char GetType(uint code)
        {
            // Converts the code to its acronym first, so it depends on AInitialize; before that,
            // every code yields an empty string and then the null character. Example: 113 gives
            // "NATSUR", which gives 'L'. This switch otherwise matches the acronym overload case
            // for case, so the two should be edited together.
            switch (GetAcronym(code))
            {
                case "BCNSHP": return 'E';
                case "BUISHP": return 'E';
                case "BOYSHP": return 'E';
                case "BURDEP": return 'F';
                case "CALSGN": return 'S';

                case "CATAIR": return 'L';
                case "CATACH": return 'L';
                case "CATBRG": return 'L';
                case "CATBUA": return 'E';
                case "CATCBL": return 'E';
                case "CATCAN": return 'E';
                case "CATCAM": return 'E';
                case "CATCHP": return 'E';
                case "CATCOA": return 'E';
                case "CATCON": return 'E';
                case "CATCOV": return 'E';
                case "CATCRN": return 'E';
                case "CATCTR": return 'E';
                case "CATDAM": return 'E';
                case "CATDIS": return 'E';
                case "CATDOC": return 'E';
                case "CATDPG": return 'L';
                case "CATFNC": return 'E';
                case "CATFRY": return 'E';
                case "CATFIF": return 'E';
                case "CATFOG": return 'E';
                case "CATFOR": return 'E';
                case "CATGAT": return 'E';
                case "CATHAF": return 'L';
                case "CATHLK": return 'L';
                case "CATICE": return 'E';
                case "CATINB": return 'E';
                case "CATLND": return 'L';
                case "CATLMK": return 'L';
                case "CATLAM": return 'E';
                case "CATLIT": return 'L';
                case "CATMFA": return 'E';
                case "CATMPA": return 'L';
                case "CATMOR": return 'E';
                case "CATNAV": return 'E';
                case "CATOBS": return 'E';
                case "CATOFP": return 'L';
                case "CATOLB": return 'E';
                case "CATPLE": return 'E';
                case "CATPIL": return 'E';
                case "CATPIP": return 'L';
                case "CATPRA": return 'E';
                case "CATPYL": return 'E';
                case "CATRAS": return 'E';
                case "CATRTB": return 'E';
                case "CATROD": return 'E';
                case "CATROS": return 'L';
                case "CATRSC": return 'L';
                case "CATREA": return 'L';
                case "CATRUN": return 'E';
                case "CATSEA": return 'E';
                case "CATSLC": return 'E';
                case "CATSCF": return 'L';
                case "CATSIL": return 'E';
                case "CATSIT": return 'L';
                case "CATSIW": return 'L';
                case "CATSLO": return 'E';
                case "CATSPM": return 'L';
                case "CATTRK": return 'E';
                case "CATTSS": return 'E';
                case "CATVEG": return 'L';
                case "CATWAT": return 'E';
                case "CATWED": return 'E';
                case "CATWRK": return 'E';
                case "CATZOC": return 'E';
                case "CAT_TS": return 'E';

                case "COLOUR": return 'L';
                case "COLPAT": return 'L';
                case "COMCHA": return 'A';
                case "CONDTN": return 'E';
                case "CONRAD": return 'E';
                case "CONVIS": return 'E';
                case "CURVEL": return 'F';
                case "CPDATE": return 'A';
                case "CSCALE": return 'I';
                case "DATEND": return 'A';
                case "DATSTA": return 'A';
                case "DRVAL1": return 'F';
                case "DRVAL2": return 'F';
                case "ELEVAT": return 'F';
                case "ESTRNG": return 'F';
                case "EXCLIT": return 'E';
                case "EXPSOU": return 'E';
                case "FUNCTN": return 'L';
                case "HEIGHT": return 'F';
                case "HORACC": return 'F';
                case "HORCLR": return 'F';
                case "HORDAT": return 'E';
                case "HORLEN": return 'F';
                case "HORWID": return 'F';
                case "ICEFAC": return 'F';
                case "INFORM": return 'S';
                case "JRSDTN": return 'E';
                case "LIFCAP": return 'F';
                case "LITCHR": return 'E';
                case "LITVIS": return 'L';
                case "MARSYS": return 'E';
                case "MLTYLT": return 'I';
                case "NATION": return 'A';
                case "NATCON": return 'L';
                case "NATQUA": return 'L';
                case "NATSUR": return 'L';
                case "NMDATE": return 'A';
                case "OBJNAM": return 'S';
                case "ORIENT": return 'F';
                case "PEREND": return 'A';
                case "PERSTA": return 'A';
                case "PICREP": return 'S';
                case "PILDST": return 'S';
                case "PRCTRY": return 'A';
                case "PRODCT": return 'L';
                case "PUBREF": return 'S';
                case "QUASOU": return 'L';
                case "RADWAL": return 'A';
                case "RADIUS": return 'F';
                case "RYRMGV": return 'A';
                case "RESTRN": return 'L';
                // Unlike GetType(string), no SCAMAX case follows SCAMIN here, so code 132 falls
                // through to the null character.
                case "SCAMIN": return 'I';
                case "SCVAL1": return 'I';
                case "SCVAL2": return 'I';
                case "SECTR1": return 'F';
                case "SECTR2": return 'F';
                case "SIGFRQ": return 'I';
                case "SHIPAM": return 'A';
                case "SIGGEN": return 'E';
                case "SIGGRP": return 'A';
                case "SIGPER": return 'F';
                case "SIGSEQ": return 'A';
                case "SOUACC": return 'F';
                case "SDISMX": return 'I';
                case "SDISMN": return 'I';
                case "SORDAT": return 'A';
                case "SORIND": return 'A';
                case "STATUS": return 'L';
                case "SURATH": return 'S';
                case "SUREND": return 'A';
                case "SURSTA": return 'A';
                case "SURTYP": return 'L';
                case "TECSOU": return 'L';
                case "TOPSHP": return 'E';
                case "TRAFIC": return 'E';
                case "TXTDSC": return 'S';
                case "VALACM": return 'F';
                case "VALDCO": return 'F';
                case "VALLMA": return 'F';
                case "VALMAG": return 'F';
                case "VALMXR": return 'F';
                case "VALNMR": return 'F';
                case "VALSOU": return 'F';
                case "VERACC": return 'F';
                case "TIMEND": return 'A';
                case "TIMSTA": return 'A';
                case "VERCLR": return 'F';
                case "VERCCL": return 'F';
                case "VERCOP": return 'F';
                case "VERDAT": return 'E';
                case "VERCSA": return 'F';
                case "VERLEN": return 'F';
                case "WATLEV": return 'E';
                case "TS_TSP": return 'A';
                case "TS_TSV": return 'A';
                case "T_ACWL": return 'E';
                case "T_HWLW": return 'A';
                case "T_MTOD": return 'E';
                case "T_THDF": return 'A';
                case "T_TSVL": return 'A';
                case "T_VAHC": return 'A';
                case "T_TINT": return 'I';
                case "$SPACE": return 'E';
                case "$CHARS": return 'A';
                case "$CSIZE": return 'F';
                case "$JUSTH": return 'E';
                case "$JUSTV": return 'E';
                case "$SCALE": return 'F';
                case "$SCODE": return 'A';
                case "$TXSTR": return 'S';
                case "$TINTS": return 'E';
            }
            // Also returned for codes whose acronym has no case; for example, GetType(1) for
            // AGENCY gives the null character.
            return '\0';
        }
        // ---------------------------------------------------------------------------------------
        public static bool IsAllowed(string acronym)
        {
            // Works only on the acronym text and never reads aDictionary. It returns false only
            // for the nine listed acronyms and true for everything else, including unknown
            // acronyms, the empty string and null.
            switch (acronym)
            {
                // Of the listed acronyms, SCAMAX is the only one AInitialize puts into
                // aDictionary. The others have no code there, so GetCode returns 0 for them.
                case "CATQUA":
                case "DUNITS":
                case "HUNITS":
                case "PUNITS":
                case "QUAVEM":
                case "RECDAT":
                case "RECIND":
                // SCAMAX is rejected here even though it has code 132 in aDictionary and a type
                // letter from GetType(string). A caller filtering with IsAllowed therefore drops
                // it even where the table knows it.
                case "SCAMAX": // S52 only MAXIMUM SCALE
                case "$ANNCH":
                    return false;
            }

            // Anything not listed passes, including acronyms that neither table knows.
            return true;
        }
    }
}
