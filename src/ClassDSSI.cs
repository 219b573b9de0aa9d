using System;
using System.Collections.Generic;

namespace MarinePlotter
{

    /// <summary>
    /// Holds the counts and structure code read from a DSSI field; each value starts at zero and
    /// stays zero if its subfield is missing or fails to convert.
    /// </summary>
    public class ClassDSSI
    {
        public uint dstr;
        public uint aall;
        public uint nall;
        public uint nomr;
        public uint nocr;
        public uint nogr;
        public uint nolr;
        public uint noin;
        public uint nocn;
        public uint noed;
        public uint nofa;

        public ClassDSSI() { }

        /// <summary>
        /// Failed conversions and unknown subfield names are logged, not thrown, so one bad
        /// subfield leaves that member at its previous value and parsing goes on.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            string name = DataType.name;
            string type = DataType.type;

            try
            {
                switch (name)
                {
                    case "DSTR": dstr = Convert.ToUInt32(value); break;
                    case "AALL": aall = Convert.ToUInt32(value); break;
                    case "NALL": nall = Convert.ToUInt32(value); break;
                    case "NOMR": nomr = Convert.ToUInt32(value); break;
                    case "NOCR": nocr = Convert.ToUInt32(value); break;
                    case "NOGR": nogr = Convert.ToUInt32(value); break;
                    case "NOLR": nolr = Convert.ToUInt32(value); break;
                    case "NOIN": noin = Convert.ToUInt32(value); break;
                    case "NOCN": nocn = Convert.ToUInt32(value); break;
                    case "NOED": noed = Convert.ToUInt32(value); break;
                    case "NOFA": nofa = Convert.ToUInt32(value); break;

                    default:
                        ClassErrors.Write("Error1328", "ClassDSSI", String.Format(".SetValue: unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1329", "ClassDSSI", String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", name, value, type, e.Message));
            }
        }

        public string GetSummary()
        {
            string s;
            // Any structure code other than 1 to 4 or 255 is reported as "unknown" rather than
            // rejected.
            switch (dstr)
            {
                case 1: s = "cartographic speghetti "; break;
                case 2: s = "chain node"; break;
                case 3: s = "planar graph"; break;
                case 4: s = "full topology"; break;
                case 255: s = "not relevant"; break;
                default: s = "unknown"; break;
            }

            return String.Format("Data set structure information (DSSI)\r\n" +
                "Data structure: {0}\r\n" +
                "ATTF field lexical levels: {1}\r\n" +
                "NATF field lexical levels: {2}\r\n" +
                "Meta records: {3}\r\n" +
                "Cartographic records: {4}\r\n" +
                "Geo records: {5}\r\n" +
                "Collection records: {6}\r\n" +
                "Isolated node records: {7}\r\n" +
                "Connected node records: {8}\r\n" +
                "Edge records: {9}\r\n" +
                "Face records: {10}\r\n\r\n", s, aall, nall, nomr,
                nocr, nogr, nolr, noin, nocn, noed, nofa);
        }

    }

    public static class ClassENC 
    {

        public static List<ClassEncData> EncList = new List<ClassEncData>();

        /// <summary>
        /// Returns the file name without its extension, e.g. "C:\\enc\\US5MA22M.000" gives
        /// "US5MA22M"; a path with no backslash (or the platform's separator), or a last segment with
        /// no dot, gives "".
        /// </summary>
        public static string GetChartName(string pathname)
        {
            if (string.IsNullOrWhiteSpace(pathname)) return "";
            int pos = pathname.LastIndexOfAny(new[] { '\\', System.IO.Path.DirectorySeparatorChar });
            if (pos > -1)
            {
                pathname = pathname.Substring(pos + 1);
                if ((pos = pathname.LastIndexOf('.')) > -1)
                    return pathname.Substring(0, pos);
            }
            return "";  
        }

        public static ClassEncData GetEncData(string name)
        {
            // Only names containing a backslash are treated as paths, so a bare name is compared
            // as given and must already lack its extension.
            if (name.Contains("\\"))
            {
                name = ClassENC.GetChartName(name);
            }
            foreach (ClassEncData ced in EncList)
            {
                if (ced.GetChartName() == name)
                {
                    return ced;
                }
            }
            // Returns the first loaded chart whose name matches, or null if none does.
            return null;
        }

 

        /// <summary>
        /// Get all shown charts rectangles for refreshing
        /// </summary>
        public static List<ClassRectangleLatLon> GetRectangles()
        {
            List<ClassRectangleLatLon> list = new List<ClassRectangleLatLon>();
            ClassRectangleLatLon r;

            foreach (ClassEncData ced in EncList)
            {
                if (ced.visible)
                    if ((r = ced.GetChartRectangle()) != null)
                        list.Add(r);
            }
            return list;
        }

        /// <summary>
        /// accepts path and name with or without brackets
        /// </summary>
        public static bool IsLoaded(string folder, string chartName)
        {

            // Ensures exactly one separator between the root folder and a non-empty folder; an
            // empty folder leaves root and chart name joined by a single backslash.
            if (!string.IsNullOrWhiteSpace(folder) && folder[0] != '\\') folder = '\\' + folder;

            return IsLoaded(string.Format("{0}{1}\\{2}", ClassRegistry.GetEncRootFolder(), folder, chartName));
        }


        public static bool IsLoaded(string pathname)
        {
            // Compares against the stored path with the ".000" extension added if absent; the
            // comparison is exact and case-sensitive.
            if (pathname.Contains(".000") == false) pathname += ".000";

            foreach (ClassEncData ced in EncList)
                if (ced.pathname == pathname) return true;

            return false;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it, so repeated calls accumulate duplicate
        /// points.
        /// </summary>
        public static void GetTracerPointList(ref List<ClassCoordinate> pointList)
        {
            foreach (ClassEncData ced in EncList)
            {
                //coastlines
                if (ClassForms.formTileCacheTraceOptions.xbTraceChartCoastline.Checked)
                {
                    foreach (ClassLineData l in ced.Lines.List)
                    {
                        // Only lines whose object acronym is COALNE count as coastline.
                        if (l.item.acronym == "COALNE")
                            foreach (ClassCoordinate c in l.lineVector.List)
                                pointList.Add(c);
                    }
                }

                // depth soundings
                if (ClassForms.formTileCacheTraceOptions.xbTraceChartDepthSoundings.Checked)
                {
                    int maxDepth = (int)ClassForms.formTileCacheTraceOptions.nudMaxDepth.Value;
                    int minDepth = (int)ClassForms.formTileCacheTraceOptions.nudMinDepth.Value;

                    foreach (ClassPointData s in ced.Points.List)
                    {
                        // Both bounds are exclusive: with min 0 and max 10, soundings of exactly 0
                        // or 10 are skipped.
                        if (minDepth < s.depth && s.depth < maxDepth)
                            pointList.Add(new ClassCoordinate(s.lat, s.lon));
                    }
                }
            }
        }




        public static SortedDictionary<string, ClassAttribute> CopyAttributes(List<ClassATTF> ATTFlist, ClassObject o)
        {
            SortedDictionary<string, ClassAttribute> dict = new SortedDictionary<string, ClassAttribute>();

            foreach (ClassATTF attf in ATTFlist)
            {
                // Attribute codes absent from the dictionary are dropped silently.
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    string acronym = ClassAttributes.aDictionary[attf.attl].acronym;
                    // When an acronym repeats, the first value in list order is kept.
                    if (dict.ContainsKey(acronym)) continue;
                    ClassAttribute attribute = new ClassAttribute(acronym, attf.atvl);
                    dict.Add(acronym, attribute);
                }
            }
            return dict;
        }
    }
}
