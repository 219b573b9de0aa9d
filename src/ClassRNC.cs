/*
 * Loads raster nautical charts from BSB/KAP headers into the shared RncList and manages each
 * chart's side files. OpenRNC opens one .kap directly, or opens every FN= chart named in another
 * file and then sorts the list largest area first. OpenKAP parses the header through GetHeaderData
 * into a ClassRncData, reads the bitmap with the shared ClassKapReader and adds the chart. It then
 * applies any .offset and .palette files, queues their warnings in chartWarningList for background
 * threads, picks the palette for the current brightness and loads a .clippingRegion polygon. The
 * static bWarn flags decide which header warnings reach ClassErrors.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

namespace MarinePlotter
{
    /// <summary>
    /// Every member is static, so RncList, chartWarningList, the shared ClassKapReader and the
    /// bWarn flags are one state for the whole program. A chart opened anywhere becomes visible to
    /// IsLoaded, GetRncData, GetRectangles and Sort.
    /// </summary>
    public static class ClassRNC
    {
        /// <summary>
        /// Header keywords that GetHeaderData recognises. Their ToString spellings build search
        /// prefixes such as "RGB/" and "VER/", so renaming a member changes which header lines
        /// match. The current mode also decides how a line with no keyword of its own is read: only
        /// lines following BSB and KNP have their fields parsed. none is the state before the first
        /// keyword and after a '!' comment line.
        /// </summary>
        private enum MODE
        {
            ARE,
            BSB,
            CPH,
            CRR,
            DAY,
            DSK,
            DTM,
            GRY,
            IFM,
            KNP,
            KNQ,
            NGR,
            NGT,
            PLY,
            PRC,
            PRG,
            REF,
            RGB,
            VER,
            none
        }
        /// <summary>
        /// Charts opened by OpenKAP, ordered largest boundary area first after a sort. OpenRNC
        /// tests pathname with an exact, case-sensitive compare, while IsLoaded and GetRncData
        /// lower-case both sides. The same file reached with different letter case therefore counts
        /// as loaded for those two methods, yet OpenRNC can still add it again.
        /// </summary>
        public static List<ClassRncData> RncList = new List<ClassRncData>();
        /// <summary>
        /// Warning switches read by GetHeaderData and ShowChartWarningThread; true means the
        /// matching ClassErrors message is written. They only silence messages: the parsed values
        /// are stored either way.
        /// </summary>
        public static bool bWarnProjection = true;
        public static bool bWarnLambertConformalConic = true;
        public static bool bWarnTransverseMercator = true;
        public static bool bWarnPolyconic = true;
        public static bool bWarnUndefinedPR = true;
        public static bool bWarnPalette = true;
        public static bool bWarnOffset = true;
        /// <summary>
        /// When true, a GD= datum other than the WGS84 spellings is reported, unless it is NAD83 or
        /// WGS72 and that datum's own flag below has been cleared. When false, no datum message is
        /// written at all.
        /// </summary>
        public static bool bWarnUnknownDatum = true;
        /// <summary>
        /// Clearing this flag lets a NAD83 datum pass silently, as WGS84 does; bWarnWGS72 does the
        /// same for WGS72. Both take effect only while bWarnUnknownDatum is true.
        /// </summary>
        public static bool bWarnNAD83 = true;
        public static bool bWarnWGS72 = true;
        public static bool bWarnDepthUnitsUnknown = true;
        /// <summary>
        /// bWarnFeetTo30FootCurve covers "FEET TO 30FT CURVE". bWarnFathomsAndFeet covers both
        /// fathoms-and-feet spellings, including the one ending "TO 11 FATHOMS". bWarnFathoms and
        /// bWarnFeet cover the single-word units. FATHOM and METERS have no flag and raise no unit
        /// message.
        /// </summary>
        public static bool bWarnFeetTo30FootCurve = true;
        public static bool bWarnFathomsAndFeet = true;
        public static bool bWarnFathoms = true;
        public static bool bWarnFeet = true;
        /// <summary>
        /// Error1909, for a chart whose header has CPH/180., is written only when this is true and
        /// the chart's SK= skew is not zero.
        /// </summary>
        public static bool bWarnSpans = true;
        public static bool bShowReferenceMarks = true;
        public static bool bShowTextMarks = true;
        public static ClassCoordinate pReference1 = new ClassCoordinate();
        public static ClassCoordinate pReference2 = new ClassCoordinate();
        /// <summary>
        /// Warnings gathered while one chart's offset and palette files are read, keyed by chart
        /// pathname so that a chart has at most one entry. OpenKAP clears it before ChartOffsetRead
        /// and ChartPaletteRead run, then starts one thread per entry. If the offset file added an
        /// entry first, that entry is kept, because ChartPaletteRead returns when the key already
        /// exists.
        /// </summary>
        static readonly SortedDictionary<string, ClassRncChartWarning> chartWarningList = new SortedDictionary<string, ClassRncChartWarning>();
        /// <summary>
        /// One reader serves every chart. OpenKAP hands it the pathname and the parsed header,
        /// which carries rPos, the start of the image data.
        /// </summary>
        static readonly ClassKapReader classBsbReader = new ClassKapReader();
        /// <summary>
        /// The ASCII 26 byte that separates a KAP file's text header from its image data. The scans
        /// below use the same value written as (char)0x1A.
        /// </summary>
        private const char H1A = (char)26;  // ASCII 26 Substitute End-of-File
        /// <summary>
        /// Depth units accepted by the UN= check. A value is compared by exact equality after
        /// upper-casing, and METER, METRES and METRIC are first rewritten to METERS. Any other
        /// spelling raises Error1905 while bWarnDepthUnitsUnknown is true.
        /// </summary>
        private static readonly string[] Units = new string[]
        {
            "FATHOMS AND FEET TO 11 FATHOMS",
            "FATHOMS AND FEET",
            "FEET TO 30FT CURVE",
            "FATHOMS",
            "FATHOM",
            "FEET",
            "METERS",
            "METER"
        };
        /// <summary>
        /// Opens one chart or a list of charts. A path containing ".kap" goes straight to OpenKAP
        /// and that result is returned. Any other file is read as text: each FN= value outside
        /// TY=GRAPHIC lines is joined to the file's folder and opened in turn, and true is returned
        /// whether or not any chart opened. bTerminate is passed by reference down to
        /// ClassKapReader.ReadKAP.
        /// </summary>
        public static bool OpenRNC(string pathname, bool recentfile, ref bool bTerminate)
        {
            // A pathname already in RncList returns true at once, so the chart is not read twice.
            // The compare is exact, letter case included.
            if (RncList.Count > 0)
                foreach (var data in RncList)
                    if (data.pathname == pathname)
                        return true; // no error
            // The test looks for ".kap" in any letter case anywhere in the path, folder names
            // included.
            if (pathname.ToLower().Contains(".kap"))
            {
                // The catalogue window's status row is updated only while that window exists and
                // is shown; the same guard surrounds every status call.
                if (ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible)
                    ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "opening");
                if (OpenKAP(pathname, recentfile, ref bTerminate))
                {
                    if (ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible)
                        ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "opened");
                    return true;
                }

                if (ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible)
                    ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "failed");
                return false;
            }
            // folder is the text before the last backslash; for "C:\Charts\list.txt" it is
            // "C:\Charts". With no backslash, folder stays empty and each chart path built below
            // starts with "\".
            Console.WriteLine("ClassRNC.OpenRNC {0}", pathname);
            var folder = "";
            int i;
            if ((i = pathname.LastIndexOf('\\')) > -1)
                folder = pathname.Substring(0, i);

            var pathnames = new List<string>();
            string[] lines;
            // A read failure is rethrown unchanged, so the caller sees the original exception and
            // no chart is opened.
            try { lines = File.ReadAllLines(pathname); }
            catch (Exception)
            {
                throw;
            }
            // The progress bar is sized to the line count here and again to the chart count below,
            // so it runs twice during one call.
            ClassForms.formMarinePlotter.ProgressBarSetMaximum(lines.Length);
            foreach (var line in lines)
            {
                ClassForms.formMarinePlotter.ProgressBarIncrement();
                // Lines holding TY=GRAPHIC are skipped even when they also carry FN=, so those
                // entries never become chart paths.
                if ((i = line.IndexOf("TY=GRAPHIC")) < 0)
                {
                    if ((i = line.IndexOf("FN=")) > -1)
                    {
                        // The file name runs from just after "FN=" to the next comma or to the end
                        // of the line. In "C:\Charts\list.txt", the line
                        // "K/NU=1,TY=Base,FN=18744_1.KAP" adds the path "C:\Charts\18744_1.KAP".
                        i += 3;
                        int j;
                        if ((j = line.IndexOf(',', i)) < 0)
                            j = line.Length;
                        var file = line.Substring(i, j - i);
                        pathnames.Add(string.Format("{0}\\{1}", folder, file));
                    }
                }
            }

            if (pathnames.Count > 0)
            {
                ClassForms.formMarinePlotter.ProgressBarSetMaximum(pathnames.Count);
                foreach (var path in pathnames)
                {
                    ClassForms.formMarinePlotter.ProgressBarIncrement();
                    // Status is reported against the list file's own pathname, not the chart's, so
                    // that row ends up showing the result of the last chart tried.
                    if (OpenKAP(path, recentfile, ref bTerminate))
                    {
                        if (ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible && ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible )
                            ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "opened");
                    }
                    else if (ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible && ClassForms.formRncCatalogue != null && ClassForms.formRncCatalogue.Visible)
                        ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "failed");
                }

                // Only a list of charts is sorted here. A single .kap returns before this point,
                // and its chart stays at the end of RncList until Sort is called.
                RncList.Sort(RncCompareDescend);
            }

            return true;
        }
        /// <summary>
        /// Checks that the file exists before parsing, so a missing chart gives Error1877 and null
        /// rather than a read error from GetHeaderData.
        /// </summary>
        public static ClassRncData OpenKapHeader(string pathname)
        {
            if (!File.Exists(pathname))
            {
                ClassErrors.Write("Error1877", "ClassRNC", string.Format(".OpenKAP ... File not found: {0}", pathname));
                return null;
            }

            return GetHeaderData(pathname);
        }
        /// <summary>
        /// Parses a KAP or .hdr header into a new ClassRncData without touching RncList. It reads
        /// the whole file as text and, for a KAP, cuts it at the first 0x1A. It walks the lines
        /// while MODE tracks the current keyword block, and re-scans every line of an .hdr file. It
        /// then derives the pixel window and the lat/lon boundary from the REF/ points, applies the
        /// DTM/ offset, shifts charts that cross 180 degrees, adds a default outline and copies
        /// missing palettes from RGB. A null return means the chart cannot be used.
        /// </summary>
        public static ClassRncData GetHeaderData(string pathname, int bmWidth = 0, int bmHeight = 0)
        {
            // This method retrieves the control parameters from the phrases in the header; RGB/ DAY/ DSK/ NGT/ IFM/ etc.
            // Returns: (if the file has a header)    a list of the RNC-class members;
            //          (if the file lacks a header)  null

            var bWarnSkew = false;
            string data;
            try
            {
                // ReadAllText decodes the bytes as text. While the header bytes are plain ASCII,
                // each byte is one character, so the index of the 0x1A found below is also its
                // byte offset.
                data = File.ReadAllText(pathname);
            }
            catch (OutOfMemoryException ex)
            {
                // This catch is reached when the file is too large to hold as one string; the
                // whole file, image data included, is read as text.
                ClassErrors.Write("Error1878", "ClassRNC", string.Format(".GetHeaderData: Invalid header. The header-data separator might be missing.\r\n'{0}'\r\n{1}", pathname, ex.Message));
                return null;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2234", "ClassRNC", string.Format(".GetHeaderData: Invalid header.\r\n'{0}'\r\n{1}", pathname, ex.Message));
                return null;
            }

            // header keeps the complete file text, image part included. It is used only in the
            // crash report sent when the boundary is invalid.
            var header = data;
            int i;
            uint rPos; // cumulative byte index into file
            if (pathname.ToLower().Contains(".hdr"))
            {
                // An .hdr file has no separator: all of its text is parsed and rPos 0 is stored.
                rPos = 0; // Look for image data to the end of the file.
            }
            else
            {
                if ((i = data.IndexOf((char)0x1A)) < 0)
                {
                    ClassErrors.Write("Error1879", "ClassRNC", string.Format(".GetHeaderData:\r\n{0}\r\nCould not find the image data start.", pathname));
                    return null;
                }
                // A separator at index 0 means there is no header text at all, so the chart is
                // rejected.
                if (i == 0)
                {
                    ClassErrors.Write("Error1880", "ClassRNC", string.Format(".OpenKAP ... File header is empty\r\n{0}", pathname));
                    return null;
                }
                rPos = (uint)i;
                // data keeps the 0x1A as its last character. The line loop only takes text up to a
                // '\n', so a final header line with no line feed before the separator is not
                // parsed.
                data = data.Substring(0, i + 1);
            }

            float skew = 0;
            uint scale = 0;
            bool spans = false;
            PointF _datumOffset = PointF.Empty;
            var geoDatum = "";
            string title = "unknown title";
            string attribution = "";
            string projection = "";
            string depthUnits = "";
            var references = new List<ClassPixelLatLonRef>();
            var rnC = new ClassRncData();
            // col and j are only starting values; GetColor overwrites both before any palette slot
            // is written.
            var col = ClassColors.Colors.GetColor("CHBLK");
            var j = 1;

            rnC.header = data;
            rnC.rPos = rPos;

            // The file name without folder or extension, used in messages and to keep only the ARE
            // notes meant for this chart.
            var chartName = ClassRNC.GetChartName(pathname);
            MODE mode = MODE.none;
            int lineBegin = 0, lineEnd = 0;
            // lineEnd becomes -1 when no further line feed is found, which ends the loop.
            while (-1 < lineEnd && lineEnd < data.Length)
            {
                if ((lineEnd = data.IndexOf('\n', lineBegin)) > -1)
                {
                    // read the line
                    string line = data.Substring(lineBegin, lineEnd - lineBegin).Trim();
                    // A blank line moves on without changing mode, so a block's continuation lines
                    // may be separated by empty lines.
                    if (string.IsNullOrWhiteSpace(line))
                        // begin after linefeed
                        lineBegin = lineEnd + 1;
                    else
                    {
                        // begin after linefeed
                        lineBegin = lineEnd + 1;

                        // A line starting with '!' is a comment, except the "!SRC=" attribution
                        // read below. It resets the mode, so the continuation lines that follow
                        // are not read as BSB or KNP fields.
                        if (line[0] == '!' && line.IndexOf("!SRC=") != 0)
                        {
                            mode = MODE.none;
                            continue;
                        }

                        // Each match of "ARE" plus four digits, a slash and a comma yields one
                        // note, built from the whole line with that match removed. An ARE line
                        // ends with continue, so none of the later keyword tests see it.
                        if (line.ToUpper().IndexOf(MODE.ARE.ToString()) == 0)
                        {
                            // Example: ARE004/CHCKED,ADD,14-11-10<<;NGA US,CHCKED,ADD,90+,29-11-10|<<<<;LOCAL,CHKED,ADD<<;NGS,CHKED,ADD<<<;NGS,CHKED,ADD<<<<
                            mode = MODE.ARE;

                            // find lines starting with area-identification
                            var ms = new Regex(@"are\d\d\d\d/,", RegexOptions.IgnoreCase).Matches(line);
                            foreach (Match m in ms)
                            {
                                // Each note starts again from the full line and keeps only the
                                // text before the first '|'. A note containing ",DEL," is dropped.
                                var notelist = line;
                                notelist = notelist.Replace(m.Value, "");
                                if ((i = notelist.IndexOf('|')) > -1)
                                    notelist = notelist.Substring(0, i);

                                // exclude text that was deleted
                                if (notelist.Contains(",DEL,"))
                                    continue;

                                // The edit markers ADD, REV and REL are removed, and one pass of
                                // ",," to "," closes the gaps: "X,ADD,Y" becomes "X,,Y" and then
                                // "X,Y".
                                notelist = notelist.Replace(",ADD", ",");
                                notelist = notelist.Replace(",REV", ",");
                                notelist = notelist.Replace(",REL", ",");
                                notelist = notelist.Replace(",,", ",");

                                // ClassPixelLatLonText parses the note, which is added only when
                                // the chart name it reports equals this file's chartName.
                                ClassPixelLatLonText pixelLatLonNotes = new ClassPixelLatLonText(chartName, notelist);
                                if (pixelLatLonNotes != null)
                                    if (pixelLatLonNotes.chartname == chartName)
                                        rnC.textList.Add(pixelLatLonNotes);
                            }
                            continue;
                        }

                        // There is no continue here. A BSB line falls through the later tests into
                        // the final else, where mode is now BSB, so its own NA=, NU= and RA=
                        // fields are read, as are those on the lines after it.
                        if (line.ToUpper().IndexOf(MODE.BSB.ToString()) == 0)
                            mode = MODE.BSB;

                        // CPH/180. anywhere on the line, in any case, marks the chart as crossing
                        // the 180 degree meridian. The longitude shift is done after all
                        // references are read.
                        if (line.ToUpper().Contains("CPH/180."))
                        {
                            mode = MODE.CPH;
                            // Check to see if the chart spans longitude +180/-180
                            spans = true;
                            continue;
                        }

                        if (line.ToUpper().IndexOf(@"CRR") == 0)
                        {
                            mode = MODE.CRR;
                            // @"CRR/56" -Colour representation - 56 for BSB
                            continue;
                        }

                        // DTM/ gives latitude first and longitude second, both in arc-seconds.
                        // "DTM/1.8,-3.6" gives Y = 1.8/3600 = 0.0005 degrees and X = -3.6/3600 =
                        // -0.001 degrees. The offset is later added to every REF/ point and PLY/
                        // vertex; if the line has several matches, the last one wins.
                        if (line.ToUpper().Contains("DTM/"))
                        {
                            mode = MODE.DTM;
                            // Datum offset
                            var ms = new Regex(@"dtm/*(-?\d+\.?\d*),*(-?\d+\.?\d*)", RegexOptions.IgnoreCase).Matches(line);
                            try
                            {
                                foreach (Match m in ms)
                                {
                                    _datumOffset.Y = float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                                    _datumOffset.X = float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);

                                    // convert from arc-seconds to arc-degrees
                                    _datumOffset.Y /= 3600;
                                    _datumOffset.X /= 3600; // LonWest
                                }
                            }
                            catch (Exception ex)
                            {
                                // A number that fails to parse is logged, the offset keeps
                                // whatever parts were already set, and parsing goes on with the
                                // next line.
                                ClassErrors.Write("Error1881", "ClassRNC", string.Format(".GetHeaderData ... invalid 'DMT/ '{0}'\r\n{1}", line, ex.Message));
                            }
                            continue;
                        }

                        // IFM/ must start the line. The whole text after "IFM/" is tried first; if
                        // that fails, only its first character is used, so "IFM/4 x" still gives
                        // 4. The value is stored in rnC.bpp.
                        if ((i = line.IndexOf(MODE.IFM.ToString() + "/")) == 0)
                        {
                            mode = MODE.IFM;
                            var s = line.Substring(i + 4);
                            byte CompressionType = 0;
                            try
                            {
                                CompressionType = Convert.ToByte(s);
                                rnC.bpp = CompressionType;
                            }
                            catch (Exception)
                            {
                                // Variable length, such as "PLKX_2114_4_1997_1.KAP"
                                s = line.Substring(i + 4, 1);
                                try
                                {
                                    CompressionType = Convert.ToByte(s);
                                    rnC.bpp = CompressionType;
                                }
                                catch (Exception ex) { ClassErrors.Write("Error1882", "ClassRNC", string.Format(".GetHeaderData IFM/ ... '{0}'\r\n{1}\r\n{2}", line, pathname, ex.Message)); }
                            }

                            // Out-of-range values are reported but kept. A value of 0, including
                            // one left after both parses failed, is replaced by 4 once the line
                            // loop ends.
                            if (CompressionType < 1 || CompressionType > 127)
                                ClassErrors.Write("Error1883", "ClassRNC", string.Format(".GetHeaderData IFM/   ... '{0}' Compression Type {1} invalid. Expected: 1 to 127.\r\n{2}", line, CompressionType, pathname));

                            continue;
                        }

                        // KNP has no continue either, and a KNP line is not a KNQ line. It
                        // therefore reaches the final else with mode KNP, where its own DX=, DY=,
                        // GD=, SC=, SK=, PR= and UN= fields are read.
                        if (line.IndexOf(MODE.KNP.ToString() + "/") == 0)
                        {
                            mode = MODE.KNP;
                        }

                        // A KNQ line only sets the mode. This if takes the place of the whole else
                        // chain, so neither this line nor the lines after it have any fields
                        // parsed.
                        if (line.IndexOf(MODE.KNQ.ToString()+"/") == 0)
                            mode = MODE.KNQ;

                        else if ((i = line.IndexOf(MODE.PLY.ToString() + "/")) == 0)
                        {
                            // The text after "PLY/" is split at commas: the vertex number is
                            // skipped, then latitude and longitude are parsed.
                            // "PLY/3,48.5,-123.25" appends the point (48.5, -123.25). A value that
                            // fails to parse rejects the whole header with null.
                            mode = MODE.PLY;
                            // typical: PLY/1,  5.349900,- 162.570950

                            var ply = line.Substring(i + 4).Trim();
                            if ((i = ply.IndexOf(',')) > -1)
                            {
                                ply = ply.Substring(i + 1).Trim();
                                if ((i = ply.IndexOf(',')) > -1)
                                {
                                    var ssLat = ply.Substring(0, i).Trim();
                                    var ssLon = ply.Substring(i + 1).Trim();

                                    double lat;
                                    try { lat = double.Parse(ssLat, CultureInfo.InvariantCulture); } catch (Exception ex) { ClassErrors.Write("Error1884", "ClassRNC", string.Format(".GetHeaderData ... invalid 'PLY/#,lat,lon' lat '{0}' in line '{1}' as '{2}'\r\n{3}", ssLat, line, ply, ex.Message)); return null; }

                                    double lon;
                                    try { lon = double.Parse(ssLon, CultureInfo.InvariantCulture); } catch (Exception ex) { ClassErrors.Write("Error1885", "ClassRNC", string.Format(".GetHeaderData ... invalid 'PLY/#,lat,lon''lon '{0}' in '{1}' as '{2}'\r\n{3}", ssLon, line, ply, ex.Message)); return null; }
                                    rnC.polyList.Add(new ClassCoordinate(lat, lon));
                                }
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.REF.ToString() + "/"))
                        {
                            // REF/ may appear anywhere on the line. A point whose latitude or
                            // longitude is NaN is reported and left out; double.Equals treats NaN
                            // as equal to NaN, so this test does catch it.
                            mode = MODE.REF;
                            double lat = 0;
                            double lon = 0;
                            var x = 0;
                            var y = 0;

                            // Reference, Latitude, Longitude
                            if (GetRefxyLatLon(line, ref x, ref y, ref lat, ref lon))
                            {
                                if (lat.Equals(double.NaN) || lon.Equals(double.NaN))
                                    ClassErrors.Write("Error1886", "ClassRNC", ".GetHeaderData at REF boundary ... (lat,lon) (NaN)");
                                else
                                {
                                    var pixelLatLonRef = new ClassPixelLatLonRef(x, y, lat, lon);
                                    references.Add(pixelLatLonRef);
                                }
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.RGB.ToString() + "/"))
                        {
                            // GetColor returns the zero-based slot in j: "RGB/1,255,255,255" fills
                            // slot 0 with white in both the working array and the src array. iRGB
                            // counts accepted lines, not the highest slot, so a repeated index
                            // counts twice.
                            mode = MODE.RGB;
                            if (GetColor(line, MODE.RGB.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.RGB[j] = rnC.srcRGB[j] = col;
                                rnC.iRGB++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.DAY.ToString() + "/"))
                        {
                            mode = MODE.DAY;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.DAY.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.DAY[j] = rnC.srcDAY[j] = col;
                                rnC.iDAY++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.DSK.ToString() + "/"))
                        {
                            mode = MODE.DSK;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.DSK.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.DSK[j] = rnC.srcDSK[j] = col;
                                rnC.iDSK++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.NGT.ToString() + "/"))
                        {
                            mode = MODE.NGT;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.NGT.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.NGT[j] = rnC.srcNGT[j] = col;
                                rnC.iNGT++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.NGR.ToString() + "/"))
                        {
                            mode = MODE.NGR;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.NGR.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.NGR[j] = rnC.srcNGR[j] = col;
                                rnC.iNGR++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.GRY.ToString() + "/"))
                        {
                            mode = MODE.GRY;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.GRY.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.GRY[j] = rnC.srcGRY[j] = col;
                                rnC.iGRY++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.PRC.ToString() + "/"))
                        {
                            mode = MODE.PRC;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.PRC.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.PRC[j] = rnC.srcPRC[j] = col;
                                rnC.iPRC++;
                            }
                        }
                        else if (line.ToUpper().Contains(MODE.PRG.ToString() + "/"))
                        {
                            mode = MODE.PRG;
                            // Reference, Red, Green, Blue
                            if (GetColor(line, MODE.PRG.ToString().ToLower(), ref col, ref j))
                            {
                                rnC.PRG[j] = rnC.srcPRG[j] = col;
                                rnC.iPRG++;
                            }
                        }
                        else if ((i = line.IndexOf(MODE.VER.ToString() + "/")) == 0)
                        {
                            // VER/ must start the line. A version that fails to parse is logged
                            // and the line is skipped, leaving rnC.version unset. A version of 4.0
                            // or more is reported but still stored, and parsing goes on.
                            mode = MODE.VER;
                            float version;
                            var s = line.Substring(i + 4);
                            try { version = float.Parse(s, CultureInfo.InvariantCulture); } catch (Exception ex) { ClassErrors.Write("Error1887", "ClassRNC", string.Format(".GetHeaderData VER/ ... version='{0}' type='{1}' line='{2}'\r\n{3}", s, s.GetType(), line, ex.Message)); continue; }
                            if (version >= 4.0f)
                                ClassErrors.Write("Error1888", "ClassRNC", string.Format(".GetHeaderData ... RNC version [{0}] from {1}\r\nThe program might not be able to load RNC type KAP-files of versions 4 or greater.", version, line));

                            rnC.version = version;
                            continue;
                        }
                        else if ((i = line.IndexOf("!SRC=")) == 0)
                        {
                            // The text after "!SRC=" becomes the attribution, and a later !SRC=
                            // line replaces an earlier one.
                            attribution = line.Substring(i + 5);
                            continue;
                        }
                        else
                        {
                            // Mode is either Ignore (negative) or set by the first line in the header
                            if (mode == MODE.BSB)
                            {
                                // Chart Name
                                if ((i = line.IndexOf("NA=")) > -1)
                                {
                                    // A line with no recognised keyword is read according to the
                                    // block it follows, because mode persists until another
                                    // keyword line or a '!' comment line. NA= gives the title up
                                    // to the next comma, trimmed, with ';' turned into ',' and
                                    // ':', '\' and '/' turned into '-'. "NA=CAPE MAY:
                                    // INLET/APPROACH,NU=1" becomes "CAPE MAY- INLET-APPROACH". A
                                    // blank value gives an empty title rather than the "unknown
                                    // title" default.
                                    title = line.Substring(i + 3);
                                    if ((i = title.IndexOf(',')) > -1)
                                        title = title.Substring(0, i);
                                    if (!string.IsNullOrWhiteSpace(title))
                                    {
                                        title = title.Trim();
                                        title = title.Replace(";", ",");
                                        title = title.Replace(":", "-");
                                        title = title.Replace("\\", "-");
                                        title = title.Replace("/", "-");
                                    }
                                    else
                                        title = "";
                                }

                                // chart file
                                if ((i = line.IndexOf("NU=")) > -1)
                                {
                                    // The NU= text up to the next comma becomes rnC.name,
                                    // untrimmed.
                                    var ser = line.Substring(i + 3);
                                    if ((i = ser.IndexOf(',')) > -1)
                                        ser = ser.Substring(0, i);
                                    rnC.name = ser;
                                }

                                // image dimensions - Raster Definition - Width and Height in pixels
                                if ((i = line.IndexOf("RA=")) > -1)
                                {
                                    // RA= holds the width, then the height, in pixels;
                                    // "RA=1728,1720,DU=94" splits at both commas into 1728 and
                                    // 1720. With no second comma, the height is the whole rest,
                                    // taken only when it ends in a digit, so "RA=1728,1720" also
                                    // gives 1728 and 1720. Any other shape, or a value that does
                                    // not convert, rejects the header.
                                    var s = line.Substring(i + 3);
                                    if ((i = s.IndexOf(',')) > -1)
                                    {
                                        // found the comma
                                        var ssWidth = s.Substring(0, i);
                                        s = s.Substring(i + 1);
                                        if ((i = s.IndexOf(',')) > -1)
                                        {
                                            // found the second comma
                                            var ssHeight = s.Substring(0, i);
                                            try
                                            {
                                                bmWidth = Convert.ToInt32(ssWidth);
                                            }
                                            catch (Exception ex)
                                            {
                                                ClassErrors.Write("Error1889", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                                return null;
                                            }
                                            try
                                            {
                                                bmHeight = Convert.ToInt32(ssHeight);
                                            }
                                            catch (Exception ex)
                                            {
                                                ClassErrors.Write("Error1890", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                                return null;
                                            }
                                        }
                                        else
                                        {
                                            // did not find second comma
                                            var length = s.Length;
                                            var y1 = length - 1;
                                            if (length > 0 && char.IsDigit(s[y1]))
                                            {
                                                // the last character is a digit
                                                var w = s.Substring(0, length);
                                                try
                                                {
                                                    bmWidth = Convert.ToInt32(ssWidth);
                                                }
                                                catch (Exception ex)
                                                {
                                                    ClassErrors.Write("Error1891", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                                    return null;
                                                }
                                                try
                                                {
                                                    bmHeight = Convert.ToInt32(w);
                                                }
                                                catch (Exception ex)
                                                {
                                                    ClassErrors.Write("Error1892", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                                    return null;
                                                }
                                            }
                                            else
                                            {
                                                // not a digit, so it might not have a second comma
                                                ClassErrors.Write("Error1893", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}", line));
                                                return null;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // did not find the first comma
                                        ClassErrors.Write("Error1894", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}", line));
                                        return null;
                                    }
                                }
                            }
                            else if (mode == MODE.KNP)
                            {
                                float f;
                                // DX= and DY= are cut at the next comma and parsed with the
                                // invariant culture. An unparsable value quietly sets 0 rather
                                // than rejecting the chart.
                                if ((i = line.IndexOf("DX=")) > -1)
                                {
                                    //deltaX/ resolution
                                    var t = line.Substring(i + 3);
                                    if ((i = t.IndexOf(',')) > -1)
                                        t = t.Substring(0, i);
                                    try
                                    {
                                        f = float.Parse(t, CultureInfo.InvariantCulture);
                                        rnC.dx = f;
                                    }
                                    catch (Exception)
                                    {
                                        rnC.dx = 0;
                                    }
                                }

                                if ((i = line.IndexOf("DY=")) > -1)
                                {
                                    //deltaY/ resolution
                                    var t = line.Substring(i + 3);
                                    if ((i = t.IndexOf(',')) > -1)
                                        t = t.Substring(0, i);
                                    try
                                    {
                                        f = float.Parse(t, CultureInfo.InvariantCulture);
                                        rnC.dy = f;
                                    }
                                    catch (Exception)
                                    {
                                        rnC.dy = 0;
                                    }
                                }

                                // Datum
                                if ((i = line.IndexOf("GD=")) > -1)
                                {
                                    // The GD= value is cut at a comma and upper-cased. The four
                                    // WGS84 spellings set bWarnSkew, after which later GD= fields
                                    // are not checked again. Otherwise, while bWarnUnknownDatum is
                                    // true, NAD83 and WGS72 pass only when their own flag is
                                    // false, and any other datum gives Error1895. With
                                    // bWarnUnknownDatum false, nothing is written and bWarnSkew
                                    // stays false.
                                    geoDatum = line.Substring(i + 3);
                                    if ((i = geoDatum.IndexOf(',')) > -1)
                                        geoDatum = geoDatum.Substring(0, i);
                                    geoDatum = geoDatum.ToUpper();
                                    if (!bWarnSkew)
                                    {
                                        if (geoDatum == "WGS84"  ||
                                            geoDatum == "WGS_84" ||
                                            geoDatum == "WGS-84" ||
                                            geoDatum == "WGS 84"   )
                                            bWarnSkew = true;
                                        else if (bWarnUnknownDatum)
                                        {
                                            if ((geoDatum == "NAD83" && !bWarnNAD83) ||
                                                (geoDatum == "WGS72" && !bWarnWGS72))
                                                bWarnSkew = true;
                                            else
                                                ClassErrors.Write("Error1895", "ClassRNC", string.Format(".GetHeaderData chart {0} Geodetic Datum [{1}] ... expected WGS84.", chartName, geoDatum));
                                        }
                                    }
                                }

                                // SCALE
                                if ((i = line.IndexOf("SC=")) > -1)
                                {
                                    // SCALE = "1080000"
                                    var t = line.Substring(i + 3);
                                    // Both the comma and any decimal part are cut before
                                    // conversion, so "SC=1080000.5,GD=WGS84" gives 1080000. A
                                    // negative or non-numeric scale rejects the header.
                                    if ((i = t.IndexOf(',')) > -1)
                                        t = t.Substring(0, i);
                                    if ((i = t.IndexOf('.')) > -1)
                                        t = t.Substring(0, i);

                                    try
                                    {
                                        scale = Convert.ToUInt32(t);
                                        rnC.scale = scale;
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1896", "ClassRNC", string.Format(".GetHeaderData ... chart scale [{0}] invalid: {1}", t, ex.Message));
                                        return null;
                                    }
                                }

                                // Skew
                                if ((i = line.IndexOf("SK=")) > -1)
                                {
                                    // skew = "-4.999922-5.001667E"
                                    var t = line.Substring(i + 3);
                                    // The skew is made non-negative and reduced modulo 360: "-5"
                                    // gives 5 and "365" gives 5, so the sign of the rotation is
                                    // not kept and 0 stays 0. An unparsable value rejects the
                                    // header.
                                    if ((i = t.IndexOf(',')) > -1)
                                        t = t.Substring(0, i);

                                    try
                                    {
                                        skew = float.Parse(t, CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1897", "ClassRNC", string.Format(".GetHeaderData ... chart skew '{0}' '{1}' invalid: {2}", t, t.GetType(), ex.Message));
                                        return null;
                                    }

                                    // make skew positive
                                    f = Math.Abs(skew);
                                    if (0.0f < f)
                                    {
                                        skew = f % 360.0f;
                                    }
                                }

                                // projection type
                                if ((i = line.IndexOf("PR=")) > -1)
                                {
                                    // PR= is kept upper-cased whatever it holds. Anything other
                                    // than MERCATOR is reported while bWarnProjection is true, and
                                    // an empty value is later replaced by MERCATOR.
                                    projection = line.Substring(i + 3);
                                    if ((i = projection.IndexOf(',')) > -1)
                                        projection = projection.Substring(0, i);
                                    projection = projection.ToUpper();
                                    if (projection != "MERCATOR" && bWarnProjection)
                                    {
                                        if (string.IsNullOrWhiteSpace(projection))
                                            ClassErrors.Write("Error1898", "ClassRNC", string.Format(".GetHeaderData chart {0} projection (PR=) is undefined ... expected MERCATOR", chartName));
                                        else
                                            ClassErrors.Write("Error1899", "ClassRNC", string.Format(".GetHeaderData chart {0} projection {1} ... expected MERCATOR", chartName, projection));
                                    }
                                }

                                // depth units
                                if ((i = line.IndexOf("UN=")) > -1)
                                {
                                    // Unit of Depths, Metre
                                    depthUnits = line.Substring(i + 3).ToUpper();
                                    // The value is upper-cased, but it is cut and trimmed only
                                    // when a comma follows. A blank value becomes "unknown", which
                                    // is lower case and so never equals an entry of Units; it
                                    // gives Error1905 while bWarnDepthUnitsUnknown is true.
                                    if ((i = depthUnits.IndexOf(',')) > -1)
                                        depthUnits = depthUnits.Substring(0, i).Trim();
                                    if (string.IsNullOrWhiteSpace(depthUnits))
                                        depthUnits = "unknown";
                                    if (depthUnits == "METER" ||
                                        depthUnits == "METRES" ||
                                        depthUnits == "METRIC")
                                        depthUnits = "METERS";

                                    // test for unexpected depth units
                                    if (bWarnDepthUnitsUnknown)
                                    {
                                        var bFound = false;
                                        foreach (var unit in Units)
                                            if (depthUnits == unit)
                                            {
                                                bFound = true;
                                                break;
                                            }
                                        // Each recognised non-metric unit has its own switch for
                                        // the "expected METERS" message. METERS, METER and FATHOM
                                        // raise none.
                                        if (bFound)
                                        {
                                            if (depthUnits == "FEET TO 30FT CURVE" && bWarnFeetTo30FootCurve)
                                                ClassErrors.Write("Error1900", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                            else if (depthUnits == "FATHOMS AND FEET TO 11 FATHOMS" && bWarnFathomsAndFeet)
                                                ClassErrors.Write("Error1901", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                            else if (depthUnits == "FATHOMS AND FEET" && bWarnFathomsAndFeet)
                                                ClassErrors.Write("Error1902", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                            else if (depthUnits == "FATHOMS" && bWarnFathoms)
                                                ClassErrors.Write("Error1903", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                            else if (depthUnits == "FEET" && bWarnFeet)
                                                ClassErrors.Write("Error1904", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                        }
                                        else
                                            ClassErrors.Write("Error1905", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected FATHOMS, METERS, METRES, METRIC, or FEET", chartName, depthUnits));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // An .hdr file gets a second pass because its fields may stand on lines that have no
            // BSB/ or KNP/ prefix. Every non-blank line is searched for NA=, NU=, RA=, DX=, DY=,
            // GD=, SC=, SK=, PR= and UN= with the same rules as the first pass, and values found
            // here replace the first pass's.
            if (pathname.ToLower().LastIndexOf(".hdr") > -1)
            {
                // must look ahead for some variables

                int j1;
                int k;
                // j1 is the start of the current line and k is its line feed; the loop ends when
                // no further line feed is found. continue goes straight to j1 = k + 1.
                for (j1 = 0, k = 0; -1 < k && k < data.Length; j1 = k + 1)
                    if ((k = data.IndexOf('\n', j1)) > -1)
                    {
                        string line = data.Substring(j1, k - j1).Trim();
                        if (string.IsNullOrWhiteSpace(line))
                            continue;
                        if ((i = line.IndexOf("NA=")) > -1)
                        {
                            // Chart Name
                            title = line.Substring(i + 3);
                            if ((i = title.IndexOf(',')) > -1)
                                title = title.Substring(0, i);

                            if (!string.IsNullOrWhiteSpace(title))
                            {
                                title = title.Trim();
                                title = title.Replace(";", ",");
                                title = title.Replace(":", "-");
                                title = title.Replace("\\", "-");
                                title = title.Replace("/", "-");
                            }
                            else
                                title = "";
                        }

                        if ((i = line.IndexOf(@"NU=")) > -1)
                        {
                            // chart number
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                                t = t.Substring(0, i);
                            rnC.name = t;
                        }

                        // RA= is split as in the BSB branch: "RA=2000,1500" gives width 2000 from
                        // w and height 1500 from the remaining text.
                        if ((i = line.IndexOf(@"RA=")) > -1)
                        {
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                            {
                                // found comma
                                var w = t.Substring(0, i);
                                t = t.Substring(i + 1);
                                if ((i = t.IndexOf(',')) > -1)
                                {
                                    // found second comma
                                    var h = t.Substring(0, i);
                                    try
                                    {
                                        bmWidth = Convert.ToInt32(w);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1889", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                        return null;
                                    }
                                    try
                                    {
                                        bmHeight = Convert.ToInt32(h);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1890", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                        return null;
                                    }
                                }
                                else
                                {
                                    // did not find second comma
                                    var y2 = t.Length;
                                    var y1 = y2 - 1;
                                    if (y2 > 0 && char.IsDigit(t[y1]))
                                    {
                                        // last character is a digit
                                        var ssWidth = t.Substring(0, y2);
                                        try
                                        {
                                            bmWidth = Convert.ToInt32(w);
                                        }
                                        catch (Exception ex)
                                        {
                                            ClassErrors.Write("Error1891", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                            return null;
                                        }
                                        try
                                        {
                                            bmHeight = Convert.ToInt32(ssWidth);
                                        }
                                        catch (Exception ex)
                                        {
                                            ClassErrors.Write("Error1892", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}\r\n{1}", line, ex.Message));
                                            return null;
                                        }
                                    }
                                    else
                                    {
                                        ClassErrors.Write("Error1893", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}", line));
                                        return null;
                                    }
                                }
                            }
                            else
                            {
                                // did not find first comma
                                ClassErrors.Write("Error1894", "ClassRNC", string.Format(".GetHeaderData ... invalid 'RA=' in {0}", line));
                                return null;
                            }
                        }

                        if ((i = line.IndexOf("DX=")) > -1)
                        {
                            //deltaX/ resolution
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                                t = t.Substring(0, i);
                            try
                            {
                                var f = float.Parse(t, CultureInfo.InvariantCulture);
                                rnC.dx = f;
                            }
                            catch (Exception)
                            {
                                rnC.dx = 0;
                            }
                        }

                        if ((i = line.IndexOf("DY=")) > -1)
                        {
                            //deltaY/ resolution
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                                t = t.Substring(0, i);
                            try
                            {
                                var f = float.Parse(t, CultureInfo.InvariantCulture);
                                rnC.dy = f;
                            }
                            catch (Exception)
                            {
                                rnC.dy = 0;
                            }
                        }

                        if ((i = line.IndexOf(@"GD=")) > -1)
                        {
                            // Datum

                            geoDatum = line.Substring(i + 3);
                            if ((i = geoDatum.IndexOf(',')) > -1)
                                geoDatum = geoDatum.Substring(0, i);
                            geoDatum = geoDatum.ToUpper();
                            if (!bWarnSkew)
                            {
                                if (geoDatum == "WGS84"  ||
                                    geoDatum == "WGS_84" ||
                                    geoDatum == "WGS-84" ||
                                    geoDatum == "WGS 84"   )
                                    bWarnSkew = true;
                                else if (bWarnUnknownDatum)
                                {
                                    if ((geoDatum == "NAD83" && !bWarnNAD83) ||
                                        (geoDatum == "WGS72" && !bWarnWGS72))
                                        bWarnSkew = true;
                                    else
                                        ClassErrors.Write("Error1895", "ClassRNC", string.Format(".GetHeaderData chart {0} Geodetic Datum [{1}] ... expected WGS84.", chartName, geoDatum));
                                }
                            }
                        }

                        if ((i = line.IndexOf("SC=")) > -1)
                        {
                            // SCALE = "1080000"
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                                t = t.Substring(0, i);
                            if ((i = t.IndexOf('.')) > -1)
                                t = t.Substring(0, i);
                            try
                            {
                                scale = Convert.ToUInt32(t);
                                rnC.scale = scale;
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1896", "ClassRNC", string.Format(".GetHeaderData ... chart scale [{0}] invalid: {1}", t, ex.Message));
                                return null;
                            }
                        }

                        if ((i = line.IndexOf("SK=")) > -1)
                        {
                            // skew = "-4.999922-5.001667E"
                            var t = line.Substring(i + 3);
                            if ((i = t.IndexOf(',')) > -1)
                                t = t.Substring(0, i);
                            try
                            {
                                skew = float.Parse(t, CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1897", "ClassRNC", string.Format(".GetHeaderData ... chart skew '{0}' '{1}' invalid: {2}", t, t.GetType(), ex.Message));
                                return null;
                            }
                            var f = Math.Abs(skew);
                            if (0.0f < f)
                                skew = f % 360.0f;
                        }

                        // projection type
                        if ((i = line.IndexOf("PR=")) > -1)
                        {
                            projection = line.Substring(i + 3);
                            if ((i = projection.IndexOf(',')) > -1)
                                projection = projection.Substring(0, i);
                            projection = projection.ToUpper();
                            if (projection != "MERCATOR" && bWarnProjection)
                            {
                                if (string.IsNullOrWhiteSpace(projection))
                                    ClassErrors.Write("Error1898", "ClassRNC", string.Format(".GetHeaderData chart {0} projection (PR=) is undefined ... expected MERCATOR", chartName));
                                else
                                    ClassErrors.Write("Error1899", "ClassRNC", string.Format(".GetHeaderData chart {0} projection {1} ... expected MERCATOR", chartName, projection));
                            }
                        }

                        if ((i = line.IndexOf("UN=")) > -1)
                        {
                            // Unit of Depths, Metre
                            depthUnits = line.Substring(i + 3).ToUpper();
                            if ((i = depthUnits.IndexOf(',')) > -1)
                                depthUnits = depthUnits.Substring(0, i).Trim();
                            if (string.IsNullOrWhiteSpace(depthUnits))
                                depthUnits = "unknown";
                            if (depthUnits == "METER" ||
                                depthUnits == "METRES" ||
                                depthUnits == "METRIC")
                                depthUnits = "METERS";

                            // test for unexpected depth units
                            if (bWarnDepthUnitsUnknown)
                            {
                                var bFound = false;
                                foreach (var unit in Units)
                                    if (depthUnits == unit)
                                    {
                                        bFound = true;
                                        break;
                                    }
                                if (bFound)
                                {
                                    if (depthUnits == "FEET TO 30FT CURVE" && bWarnFeetTo30FootCurve)
                                        ClassErrors.Write("Error1900", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                    else if (depthUnits == "FATHOMS AND FEET TO 11 FATHOMS" && bWarnFathomsAndFeet)
                                        ClassErrors.Write("Error1901", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                    else if (depthUnits == "FATHOMS AND FEET" && bWarnFathomsAndFeet)
                                        ClassErrors.Write("Error1902", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                    else if (depthUnits == "FATHOMS" && bWarnFathoms)
                                        ClassErrors.Write("Error1903", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                    else if (depthUnits == "FEET" && bWarnFeet)
                                        ClassErrors.Write("Error1904", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected METERS", chartName, depthUnits));
                                }
                                else
                                    ClassErrors.Write("Error1905", "ClassRNC", string.Format(".GetHeaderData chart {0} units '{1}' ... expected FATHOMS, METERS, METRES, METRIC, or FEET", chartName, depthUnits));
                            }
                        }
                    }
            }

            if (rnC.bpp == 0)
                // should end up as valid bytesPerPixelValue = 1,2,4 and not 0
                rnC.bpp = 4;

            // must have width and height to continue loading
            if (bmWidth == 0 || bmHeight == 0)
            {
                // The width and height come from RA= or from the caller's arguments; a header with
                // neither is rejected here.
                ClassErrors.Write("Error1906", "ClassRNC", string.Format(".GetHeaderData ... invalid image {0} width {1} and height {2}\r\n{3}", chartName, bmWidth, bmHeight, pathname));
                references.Clear();
                return null;
            }

            // Phase: from references in the header data get the boundary (WGS84: lat,lon deg) and window (X, Y, W, H in px)

            double LatNorth = double.MinValue;
            // Each extreme starts at the far end of its range, so the first reference compared
            // replaces it.
            double LatSouth = double.MaxValue;
            double LonWest = double.MaxValue;
            double LonEast = double.MinValue;
            var winX = int.MaxValue;
            var winY = int.MaxValue;
            var winR = int.MinValue;
            var winB = int.MinValue;
            // An undefined projection is treated as MERCATOR. Error1907 is written in addition to
            // any Error1898 already written for an empty PR=.
            if (string.IsNullOrWhiteSpace(projection))
            {
                if (bWarnProjection && bWarnUndefinedPR)
                    ClassErrors.Write("Error1907", "ClassRNC", string.Format(".GetHeaderData: chart {0} projection (PR=) is undefined: Assuming MERCATOR", chartName));
                projection = @"MERCATOR";
            }

            // Without REF/ points, the window is the whole bitmap and the boundary is latitude -90
            // to 90 and longitude -179 to 179. These are stored as four corner references,
            // top-left first, then clockwise.
            if (references.Count == 0)
            {
                // use the whole image if no boundary is available
                try
                {
                    winX = 0;
                    winR = bmWidth;
                    winY = 0;
                    winB = bmHeight;

                    LatNorth = 90.0d;
                    LatSouth = -90.0d;
                    LonWest = -179.0d;
                    LonEast = 179.0d;

                    references.Clear();
                    var pixelLatLon = new ClassPixelLatLonRef(           0,             0, LatNorth, LonWest);
                    references.Add(pixelLatLon);
                    pixelLatLon     = new ClassPixelLatLonRef(      winR,             0, LatNorth, LonEast);
                    references.Add(pixelLatLon);
                    pixelLatLon     = new ClassPixelLatLonRef( winR, winB, LatSouth, LonEast);
                    references.Add(pixelLatLon);
                    pixelLatLon     = new ClassPixelLatLonRef(           0, winB, LatSouth, LonWest);
                    references.Add(pixelLatLon);
                }
                catch (Exception ex)
                {
                    ClassErrors.KapPathname = pathname;
                    ClassErrors.Write("Error1908", "ClassRNC", string.Format(".GetHeaderData ... Cannot draw this chart\r\nThe placement reference coordinates 'REF/' are missing in the header.\r\n{0}\r\n{1}", pathname, ex.Message));
                }
            }
            else
            {
                // plenty refs, figure out the corners
                foreach (var reference in references)
                {

                    // min and max the x and y
                    if (winY > reference.Y)
                        winY = reference.Y;
                    // These min/max tests make the window the bounding box of the REF pixel
                    // positions, not of the bitmap: refs at (0,0) and (1000,800) give x 0..1000
                    // and y 0..800. If every point shares an X or a Y, the window has zero size
                    // and is rejected further down.
                    if (winB < reference.Y)
                        winB = reference.Y;
                    if (winX > reference.X)
                    {
                        winX = reference.X;
                        // calculate the extreme western position
                        LonWest = reference.lon;
                    }
                    if (winR < reference.X)
                    {
                        winR = reference.X;
                        // calculate the extreme eastern position
                        LonEast = reference.lon;
                    }
                }

                // The DTM offset is added to each reference in place, and the lat/lon extremes are
                // widened. Refs at (40.0, -75.0) and (39.5, -74.2) with no offset give North 40.0,
                // South 39.5, West -75.0 and East -74.2.
                foreach (var reference in references)
                {
                    reference.lon += _datumOffset.X;
                    reference.lat += _datumOffset.Y;
                    if (LatNorth < reference.lat)
                        LatNorth = reference.lat;
                    if (LatSouth > reference.lat)
                        LatSouth = reference.lat;
                    if (LonWest > reference.lon)
                        LonWest = reference.lon;
                    if (LonEast < reference.lon)
                        LonEast = reference.lon;
                }
            }

            // PLY vertices get the same DTM offset. Each is written back by index, which keeps the
            // change whether ClassCoordinate is a class or a struct.
            j = 0;
            while (j < rnC.polyList.Count)
            {
                var p = rnC.polyList[j];
                p.lon += _datumOffset.X;
                p.lat += _datumOffset.Y;
                rnC.polyList[j] = p;
                j++;
            }

            // West and East are swapped when they are reversed, so LonWest <= LonEast holds for
            // the span handling below.
            if (LonEast < LonWest)
            {
                // swap things around to the right sides
                var lonWest = LonEast;
                var lonEast = LonWest;
                LonWest = lonWest;
                LonEast = lonEast;
            }

            // For a chart crossing 180 degrees, the west edge is moved below -180. Refs at 170 and
            // -170 give West -170 and East 170; after this, West is 170 - 360 = -190 and East is
            // -170. Every positive longitude in the references, ARE notes and PLY vertices is
            // shifted by -360, so 170 becomes -190. A West equal to East cannot be reordered and
            // gives Error1910.
            if (spans)
            {
                // Declare the chart is going to be bisected, assert LonWest references are negative

                if (bWarnSpans && skew != 0)
                    ClassErrors.Write("Error1909", "ClassRNC", string.Format(".GetHeaderData: chart {0} spans 180 from East to West", chartName));

                if (LonEast > LonWest)
                    // take care of negative west references
                {
                    var lonWest = LonWest;
                    LonWest = LonEast - 360.0;
                    LonEast = lonWest;
                }
                else
                {
                    ClassErrors.Write("Error1910", "ClassRNC", string.Format(".GetHeaderData ... unexpected span {0} west {1} east\r\nFile: {2}", LonWest, LonEast, pathname));
                }

                // fix the references that point polyList spanning the segmented mercator grid
                j = 0;
                while (j < references.Count)
                {
                    // positive LonWest references are converted, i.e. shifted -360 degrees
                    var pixelLatLonRef = references[j];
                    if (spans && pixelLatLonRef.lon > 0)
                        pixelLatLonRef.lon -= 360.0;
                    references[j] = pixelLatLonRef;
                    // spin through the references
                    j++;
                }
                // move out text markers
                foreach (var noteSet in rnC.textList)
                    // positive LonWest references are converted, i.e. shifted -360 degrees
                    if (noteSet.lon > 0)
                        noteSet.lon -= 360.0;

                j = 0;
                while (j < rnC.polyList.Count)
                {

                    var p = rnC.polyList[j];
                    if (p.lon > 0)
                        // negative LonWest references
                        p.lon -= 360.0;
                    rnC.polyList[j] = p;
                    j++;
                }
            }

            // The window is in pixels; a zero width or height means the references cannot place
            // the image.
            var win = new Rectangle(winX, winY, winR - winX, winB - winY);
            if (win.Width == 0 || win.Height == 0)
            {
                ClassErrors.Write("Error1911", "ClassRNC", string.Format(".GetHeaderData ... invalid window size {0}X, {1}Y, {2}W, {3}H\r\n{4}", win.X, win.Y, win.Width, win.Height, pathname));
                references.Clear();
                return null;
            }

            // correct all the reversals
            if (LatNorth < LatSouth)
            {
                var t = LatNorth;
                LatNorth = LatSouth;
                LatSouth = t;
            }
            if (LonWest > LonEast)
            {
                Console.WriteLine("ClassRNC.GetHeaderData ... CHECK POINT: East {0:F6} < West {1:F6}) in {2}", LonEast, LonWest, pathname);
                var t = LonWest;
                LonWest = LonEast;
                LonEast = t;
            }
            // The boundary must pass ClassRectangles.IsValidRectangle. On failure, an App Center
            // error report is sent that includes the full file text kept in header, and the chart
            // is rejected.
            var rectLatLon = new ClassRectangleLatLon(LatNorth, LonWest, LatSouth, LonEast, "");

            if (!ClassRectangles.IsValidRectangle(rectLatLon, "ChkPnt56 RNC header data"))
            {
                Crashes.TrackError(new Exception(string.Format("Error1912 ClassRNC.GetHeaderData[4] ClassRectangles.IsValidRectangle\r\n{0}\r\n{1}", pathname, header)));
                ClassErrors.Write("Error1912", "ClassRNC", string.Format(".GetHeaderData ... invalid chart boundary {0:F6}N, {1:F6}W, {2:F6}S, {3:F6}E\r\nChart: {4}", rectLatLon.North, rectLatLon.West, rectLatLon.South, rectLatLon.East, pathname));
                references.Clear();
                return null;
            }

            // With no PLY/ vertices, the outline becomes the boundary rectangle, closed by
            // repeating the north-west corner: NW, NE, SE, SW, NW.
            if (rnC.polyList.Count == 0)
            {
                rnC.polyList.Add(new ClassCoordinate(LatNorth, LonWest));
                rnC.polyList.Add(new ClassCoordinate(LatNorth, LonEast));
                rnC.polyList.Add(new ClassCoordinate(LatSouth, LonEast));
                rnC.polyList.Add(new ClassCoordinate(LatSouth, LonWest));
                rnC.polyList.Add(new ClassCoordinate(LatNorth, LonWest));
            }

            // copy all color palettes from the first color scheme found in the header
            if (rnC.iRGB > 0)
            {
                // Missing DAY, DSK and NGT palettes are filled from RGB slots 0 to iRGB-1, so an
                // RGB palette numbered 1 to n without gaps is copied whole. GRY, NGR, PRC and PRG
                // are not filled.
                if (rnC.iDAY == 0)
                {
                    j = 0;
                    while (j < rnC.iRGB)
                    {
                        rnC.DAY[j] = rnC.srcDAY[j] = rnC.RGB[j];
                        j++;
                    }
                    rnC.iDAY = rnC.iRGB;
                }
                if (rnC.iDSK == 0)
                {
                    j = 0;
                    while (j < rnC.iRGB)
                    {
                        rnC.DSK[j] = rnC.srcDSK[j] = rnC.RGB[j];
                        j++;
                    }
                    rnC.iDSK = rnC.iRGB;
                }
                if (rnC.iNGT == 0)
                {
                    j = 0;
                    while (j < rnC.iRGB)
                    {
                        rnC.NGT[j] = rnC.srcNGT[j] = rnC.RGB[j];
                        j++;
                    }
                    rnC.iNGT = rnC.iRGB;
                }
            }
            if (string.IsNullOrWhiteSpace(attribution))
                attribution = "UNKNOWN";

            // The values gathered in local variables are stored only now, after every check has
            // passed.
            rnC.boundary    = rectLatLon;
            rnC.window      = win;
            rnC.attribution = attribution;
            rnC.projection  = projection;
            rnC.references  = references;
            rnC.pathname    = pathname;
            rnC.depthUnits  = depthUnits;
            rnC.geoDatum    = geoDatum;
            rnC.angle       = skew;
            rnC.title       = title;
            rnC.spans       = spans;
            rnC.scale       = scale;

            rnC.bmW         = bmWidth;
            rnC.bmH         = bmHeight;

            return rnC;
        }
        /// <summary>
        /// Reads only the CED/ and NTM/ edition fields of a KAP header. Lines are joined into
        /// phrases: a line starting with four spaces is appended to the previous one after a comma,
        /// so "BSB/NA=X" followed by "    NU=1" becomes "BSB/NA=X,NU=1". Reading stops at a line
        /// starting with 0x1A, and the last phrase is stored only when that line is met.
        /// </summary>
        public static ClassRncVersion GetVersionData(string pathname)
        {
            StreamReader reader;
            try { reader = new StreamReader(pathname); }
            catch (Exception ex) { ClassErrors.Write("Error1913", "ClassRNC", string.Format(".OpenKAP ... Could not open: {0}\r\n{1}", pathname, ex.Message)); return null; }

            var cedDate = "";
            var cedNumr = "";
            var cedEdit = "";

            var ntmDate = "";
            var ntmNumr = "";
            var ntmAdd  = "";

            var lines = new List<string>();
            var prev  = "";
            using (reader)
                while (!reader.EndOfStream)
                {
                    var line = reader.ReadLine();
                    // Lines shorter than two characters are skipped before any test, so a 0x1A
                    // standing alone on its line is not taken as the end marker.
                    if (line.Length < 2)
                        continue;

                    // a line that begins with the end-of-file character ends the header
                    if (line[0] == (char)0x1A)
                    {
                        if (string.IsNullOrWhiteSpace(prev))
                            break; // RNC header ends here
                        else
                        {
                            lines.Add(prev); // RNC header ended before this
                            break;
                        }
                    }

                    // multiple spaces on the continuation line
                    if (line.Length > 3 &&
                        line[0] == ' ' &&
                        line[1] == ' ' &&
                        line[2] == ' ' &&
                        line[3] == ' ')
                        prev = prev + "," + line.Trim();
                    else if (string.IsNullOrWhiteSpace(prev))
                        prev = line;
                    else
                    {
                        // Store each phrase, starting with a mode value
                        // e.g. "BSB/NA=HUNTINGTON BEACH,NU=18744,RA=1728,1720,DU=94"

                        lines.Add(prev);
                        prev = line;
                    }
                }

            // A header that yields no stored phrase gives Error1914 and null.
            if (lines.Count == 0)
            {
                ClassErrors.Write("Error1914", "ClassRNC", string.Format(".OpenKAP ... File header is empty\r\n{0}", pathname));
                return null;
            }

            foreach (var linetmp in lines)
            {
                if (linetmp.Length == 1)
                    continue;

                if (linetmp.Length > 3 &&
                    linetmp[0] == ' ' &&
                    linetmp[1] == ' ' &&
                    linetmp[2] == ' ' &&
                    linetmp[3] == ' ')
                    Console.WriteLine("{0} {1} {2}", (int)linetmp[0], (int)linetmp[1], linetmp);

                // The SE, RE and ED values go to cedDate, cedNumr and cedEdit, in that order.
                // Leading zeros are stripped down to one digit, so "044" becomes "44" and "000"
                // becomes "0". ED stops at the first whitespace and is reordered by
                // ChangeDateFormat: "ED=09/12/2006" gives "2006-09-12", while "ED=12 SEP 2006"
                // keeps only "12". The last matching phrase wins.
                if (linetmp.ToUpper().Contains("CED/"))
                {
                    // ced/se=44,re=1007,ed=12 SEP 2006<<<<: 
                    var ms = new Regex(@"ced/se=(\d+),re=(\d+),ed=(\S*)", RegexOptions.IgnoreCase).Matches(linetmp);
                    foreach (Match m in ms)
                    {
                        cedDate = m.Groups[1].Value;
                        cedNumr = m.Groups[2].Value;
                        cedEdit = m.Groups[3].Value;

                        while (cedDate.Length > 1 && cedDate[0] == '0')
                            cedDate = cedDate.Substring(1);

                        while (cedNumr.Length > 1 && cedNumr[0] == '0')
                            cedNumr = cedNumr.Substring(1);

                        cedEdit = ChangeDateFormat(cedEdit);
                    }
                }

                // NE= must hold two digit runs separated by any single character, followed by
                // ",ND=". "NTM/NE=18.2,ND=03/15/2007" gives ntmDate "18", ntmNumr "2" and ntmAdd
                // "2007-03-15".
                if (linetmp.ToUpper().Contains(@"NTM/"))
                {
                    // ntm/ne=18,nd=12 SEP 2006<<<<: 
                    var ms = new Regex(@"ntm/ne=(\d+).(\d+),nd=(\S*)", RegexOptions.IgnoreCase).Matches(linetmp);
                    foreach (Match m in ms)
                    {
                        ntmDate = m.Groups[1].Value;
                        ntmNumr = m.Groups[2].Value;
                        ntmAdd = m.Groups[3].Value;

                        while (ntmDate.Length > 1 && ntmDate[0] == '0')
                            ntmDate = ntmDate.Substring(1);

                        while (ntmNumr.Length > 1 && ntmNumr[0] == '0')
                            ntmNumr = ntmNumr.Substring(1);

                        ntmAdd = ChangeDateFormat(ntmAdd);
                    }
                }
            }

            // A field left empty means the header had no matching CED/ or NTM/ phrase.
            var data = new ClassRncVersion()
            {
                cede = cedDate,
                cedn = cedNumr,
                cedd = cedEdit,

                ntme = ntmDate,
                ntmn = ntmNumr,
                ntmd = ntmAdd
            };
            return data;
        }
        /// <summary>
        /// Returns the boundary of each visible chart that has one, in RncList order, so after a
        /// sort the largest charts come first.
        /// </summary>
        public static List<ClassRectangleLatLon> GetRectangles()
        {
            var chartBoundaries = new List<ClassRectangleLatLon>();

            ClassRectangleLatLon boundary;
            foreach (var data in RncList)
                if (data.visible)
                    if ((boundary = data.boundary) != null)
                        chartBoundaries.Add(boundary);

            return chartBoundaries;
        }
        /// <summary>
        /// Returns the file name between the last '\' or platform separator and the last '.':
        /// "C:\Charts\18744_1.KAP" gives "18744_1". A path with no separator, or a file name with
        /// no dot, gives "".
        /// </summary>
        public static string GetChartName(string pathname)
        {
            int i;
            if (string.IsNullOrWhiteSpace(pathname))
                return "";
            // the last \\ denotes the filename
            if ((i = pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar })) > -1)
            {
                pathname = pathname.Substring(i + 1);
                // the last . starts the three-digit file tye
                if ((i = pathname.LastIndexOf('.')) > -1)
                    return pathname.Substring(0, i);
            }
            return "";
        }
        /// <summary>
        /// Directory.GetFiles with the pattern matched without case, as on Windows: under Mono
        /// "*.kap" would miss "A.KAP".
        /// </summary>
        public static string[] GetFilesAnyCase(string folder, string pattern, SearchOption option)
        {
            // The pattern becomes an anchored regex in which only '*' and '?' are wildcards, so
            // "*.kap" becomes "^.*\.kap$". Every file under the folder is listed and then filtered
            // by name, so a large tree is enumerated in full.
            Regex regex = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
            return Array.FindAll(Directory.GetFiles(folder, "*", option), f => regex.IsMatch(Path.GetFileName(f)));
        }
        /// <summary>
        /// Builds the chart path from the registry's RNC root, the folder with a leading '\' added
        /// when missing, and the chart name. Root "D:\RNC", folder "US" and chart "a.kap" give
        /// "D:\RNC\US\a.kap"; an empty folder gives "D:\RNC\a.kap".
        /// </summary>
        public static bool IsLoaded(string folder, string chartName)
        {
            if (!string.IsNullOrWhiteSpace(folder))
                if (folder[0] != '\\')
                    folder = "\\" + folder;
            return IsLoaded(string.Format("{0}{1}\\{2}", ClassRegistry.GetRncRootFolder(), folder, chartName));
        }
        /// <summary>
        /// Both paths are lower-cased before the compare, so letter case does not matter here.
        /// </summary>
        public static bool IsLoaded(string pathname)
        {
            // find in current list of loaded believed-to-be-kosher KaP files
            pathname = pathname.ToLower();
            foreach (var data in RncList)
            {
                string s = data.pathname.ToLower();
                if (pathname == s)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Loads one chart end to end and returns whether it was added to RncList. The header is
        /// parsed first because ReadKAP needs it; then the window and boundary are checked and the
        /// chart is added. Only then are the offset and palette files read, and the palette is
        /// chosen after the palette file is applied. Any failure before the add returns false and
        /// leaves RncList unchanged.
        /// </summary>
        private static bool OpenKAP(string pathname, bool recentFile, ref bool bTerminate)
        {
            string chartName;
            chartName = ClassRNC.GetChartName(pathname);

            // Get header data from the file
            var data = OpenKapHeader( pathname );
            if (data == null)
                return false;
            System.Drawing.Bitmap bmp = null;
            try
            {
                // An exception from ReadKAP is logged only while bTerminate is true; otherwise
                // false is returned without a message.
                bmp = classBsbReader.ReadKAP( pathname, data, ref bTerminate );
            }
            catch (Exception ex)
            {
                if ( bTerminate )
                    ClassErrors.Write("Error1915", "ClassRNC", string.Format(".OpenKAP ... Could not read the chart data.\r\n{0}", ex.Message));
                return false;
            }

            // A null bitmap from ReadKAP rejects the chart; data = null clears only the local
            // reference.
            if (bmp == null)
            {
                data = null;
                return false;
            }
            // Any bitmap already attached is disposed before the new one replaces it.
            if (data.bitmap != null)
                data.bitmap.Dispose();
            data.bitmap = bmp;

            // A chart with a zero-sized pixel window or lat/lon boundary is refused before it
            // reaches the shared list.
            if (data.window.Width == 0 || data.window.Height == 0)
            {
                ClassErrors.Write("Error1916", "ClassRNC", ".OpenKAP ... chart window (w,h) size bad!");
                data = null;
                return false;
            }
            if (data.boundary.Width == 0 || data.boundary.Height == 0)
            {
                ClassErrors.Write("Error1917", "ClassRNC", string.Format(".OpenKAP ... chart {0} boundary (lat,lon) size bad!", pathname));
                data = null;
                return false;
            }

            // From here on the chart is in the shared list, and later steps do not remove it even
            // when its side files fail.
            RncList.Add(data);

            // Check for offset file
            chartWarningList.Clear();               // Clears a buffer of messages that (so far) only include warnings on the presence of offset and palette files
            ChartOffsetRead(data);					// Reads and applies the data in an offset files
            ChartPaletteRead(data);					// Reads and applies the data in the palette files

            // Reading offset and palette files is responsible for populating this list
            if (chartWarningList.Count > 0)			// If (so far) only reading the offset and palette files generated warnings
            {
                // One thread is started per warning entry, each given its own
                // ClassRncChartWarning. The threads do not read chartWarningList, so clearing it
                // in the next OpenKAP does not affect threads already running.
                foreach ( var filename in chartWarningList.Keys )
                {
                    var paramCW    = chartWarningList[filename];
                    var threadSCW  = new ParameterizedThreadStart(ShowChartWarningThread);
                    var threadCW   = new Thread(threadSCW);
                    threadCW.Start(paramCW);
                }
            }

            // The palette follows the main form's brightness setting: Night uses NGT, Dusk DSK,
            // Day DAY, and any other value RGB. Because this runs after ChartPaletteRead, colours
            // from a palette file are the ones applied.
            if (ClassForms.formMarinePlotter.GetBrightness() == "Night")
                data.SetColorPalette(MODE.NGT.ToString());
            else if (ClassForms.formMarinePlotter.GetBrightness() == "Dusk")
                data.SetColorPalette(MODE.DSK.ToString());
            else if (ClassForms.formMarinePlotter.GetBrightness() == "Day")
                data.SetColorPalette(MODE.DAY.ToString());
            else
                data.SetColorPalette(MODE.RGB.ToString());

            // The result is not used, so a chart with no clipping file, or with an invalid one,
            // stays loaded.
            GetClippingCoordinates(data);

            return true;
        }
        /// <summary>
        /// Reads an optional clipping file named after the chart, with its extension replaced by
        /// ".clippingRegion". Point lines hold "lat,lon;". Lines containing "Chart" or "Points" are
        /// skipped, and "Exclude region" or "End" closes the polygon gathered so far. The first
        /// polygon closed is the include area and all later ones are exclusions. Returns true only
        /// when the file exists and every polygon was accepted.
        /// </summary>
        private static bool GetClippingCoordinates(ClassRncData data)
        {
            var points   = new List<ClassCoordinate>();  // ordered list of {lat,lon} degrees
            var pathname = data.pathname;
            var include = true; // first instance is include, the rest are exclude

            // read the lat,lon coordinates for the variable-defined mask boundary
            var fileMask = pathname;
            int i;
            // The extension is the text after the last '.', so "C:\Charts\18744_1.KAP" maps to
            // "C:\Charts\18744_1.clippingRegion". A path with no dot has no clipping file.
            if ((i = fileMask.LastIndexOf('.')) > -1)
            {
                fileMask = fileMask.Substring(0, i);

                fileMask += ".clippingRegion";

                if (File.Exists(fileMask))
                {
                    var error = "";
                    // Read lines from the file until the end of the file is reached.
                    try
                    {
                        using (StreamReader sr = File.OpenText(fileMask))
                        {
                            while (!sr.EndOfStream)
                            {
                                var s = sr.ReadLine().Trim();
                                if (string.IsNullOrWhiteSpace(s))
                                    continue;
                                if (s.Contains("Chart"))
                                    continue;
                                if (s.Contains("Points"))
                                    continue;
                                // The points gathered before the first "Exclude region" are passed
                                // as the include polygon. From then on include is false, so every
                                // later polygon goes to clippingExcludeList. A file that starts
                                // with "Exclude region" has no include polygon, since an empty
                                // list is accepted without storing anything.
                                if (s.Contains("Exclude region"))
                                {
                                    if (! AddPoints(1, data, points, include, fileMask))
                                        return false;
                                    points = new List<ClassCoordinate>();
                                    include = false;
                                    continue;
                                }
                                if (s.Contains("End"))
                                {
                                    if (! AddPoints(2, data, points, include, fileMask))
                                        return false;
                                    points = new List<ClassCoordinate>();
                                    include = false;
                                    continue;
                                }

                                // each line is a lat-lon pair
                                // i.e. s[232] -32.400000, 153.000000
                                if ((i = s.IndexOf(';')) < 0)
                                    continue;
                                // Only the text before ';' is read, and it must contain a comma:
                                // "-32.400000,153.000000;" gives latitude -32.4 and longitude 153.
                                // Lines without ';' or ',' are skipped silently.
                                var t = s.Substring(0, i);
                                s = s.Substring(i + 1);

                                if ((i = t.IndexOf(',')) < 0)
                                    continue;
                                var ssLon = t.Substring(i + 1);
                                var ssLat = t.Substring(0, i);

                                double latitude;
                                // A parse failure records its message and leaves the read loop.
                                try { latitude  = double.Parse(ssLat, CultureInfo.InvariantCulture); } catch (Exception ex) { error = ex.Message; break; }

                                double longitude;
                                try { longitude = double.Parse(ssLon, CultureInfo.InvariantCulture); } catch (Exception ex) { error = ex.Message; break; }

                                if (!string.IsNullOrWhiteSpace(error))
                                {
                                    ClassErrors.Write("Error1918", "ClassRNC", string.Format(".GetClippingCoordinates ... {0}\r\nFile: {1}", error, fileMask));
                                    data.clippingIncludePoints = null;
                                    data.clippingExcludeList = null;
                                    points = null;
                                    break;
                                }

                                points.Add(new ClassCoordinate(latitude, longitude));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any read error clears both clipping lists. points is set to null, so the
                        // final AddPoints call stores nothing and returns true.
                        ClassErrors.Write("Error1919", "ClassRNC", string.Format(".GetClippingCoordinates ... {0}\r\nFile: {1}", ex.Message, data.pathname));
                        data.clippingIncludePoints = null;
                        data.clippingExcludeList = null;
                        points = null;
                    }

                    // The polygon still open at the end of the file is stored here. After a
                    // closing "End" the list is empty, and the call simply succeeds.
                    if (! AddPoints(3, data, points, include, fileMask))
                        return false;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Validates one clipping polygon and stores it on the chart; m only labels the call site
        /// in messages (1 for "Exclude region", 2 for "End", 3 for end of file). Null or empty
        /// lists are accepted and store nothing, and a single point gives Error1920. The first and
        /// last points must be exactly equal, so a triangle needs four points, the last repeating
        /// the first.
        /// </summary>
        private static bool AddPoints(int m, ClassRncData data, List<ClassCoordinate> points, bool include, string clippingRegionFile)
        {
            if (points == null)
                return true;

            if (points.Count == 0)
                return true;

            var j = points.Count - 1;
            if (j <= 0)
            {
                ClassErrors.Write("Error1920", "ClassRNC", string.Format(".GetClippingCoordinates[{0}] ... No coordinates in file.\r\nFile: {1}", m, clippingRegionFile));
                return false;
            }

            if (points[0].lat != points[j].lat || points[0].lon != points[j].lon)
            {
                ClassErrors.Write("Error1921", "ClassRNC", string.Format(".GetClippingCoordinates[{0}] ... Polygon not closed.\r\nFile: {1}", m, clippingRegionFile));
                return false;
            }

            // An include polygon replaces any earlier one. Exclusions are appended to a list
            // created on first use.
            if (include)
            {
                data.clippingIncludePoints = points;
            }
            else
            {

                if (data.clippingExcludeList == null)
                    data.clippingExcludeList = new List<List<ClassCoordinate>>();

                data.clippingExcludeList.Add(points);
            }

            return true;
        }
        /// <summary>
        /// Loads a chart's optional offset file, whose first line is the latitude and second line
        /// the longitude, both in invariant-culture degrees. They are stored as yOffset and
        /// xOffset. The offsets are reset to 0 first, so a missing or unreadable file leaves the
        /// chart unshifted. An offset of 0,0 read from a file queues no warning.
        /// </summary>
        private static void ChartOffsetRead(ClassRncData data)
        {
            // Check for an offset file to fix the data with constant offset values

            data.xOffset = 0.0;
            data.yOffset = 0.0;

            var offsetFilename = GetOffsetFile(data.pathname);
            if (string.IsNullOrWhiteSpace(offsetFilename))
                return;

            if (!File.Exists(offsetFilename))
                return;

            StreamReader reader;
            try { reader = File.OpenText(offsetFilename); } catch (Exception) { reader = null; }
            if (reader != null)
            {

                string s;

                // get two strings from opening the file
                try
                {
                    // A file with fewer than two lines gives a null line, which double.Parse
                    // rejects, so the offsets stay 0 with Error1923 or Error1924.
                    s = reader.ReadLine();
                    var t = reader.ReadLine();

                    double lat;
                    try { lat = double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception ex) { ClassErrors.Write("Error1923", "ClassRNC", string.Format(".ChartOffsetRead ... invalid file line-1 lat: {0}", ex.Message)); reader.Close(); return; }

                    double lon;
                    try { lon = double.Parse(t, CultureInfo.InvariantCulture); } catch (Exception ex) { ClassErrors.Write("Error1924", "ClassRNC", string.Format(".ChartOffsetRead ... invalid file line-2 lon: {0}", ex.Message)); reader.Close(); return; }

                    reader.Close();
                    data.xOffset = lon;
                    data.yOffset = lat;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1922", "ClassRNC", string.Format(".ChartOffsetRead ... failed: {0}", ex.Message));
                    reader.Close();
                    return;
                }
            }

            // if there were no reading errors, check that there is an offset value
            if (data.yOffset == 0.0 &&
                data.xOffset == 0.0)
                return;

            // report the offset
            if (ClassForms.formRncWarningOptions.checkBoxOffset.Checked)
            {
                // This point is reached only for a nonzero offset with the offset check box
                // ticked. An existing entry for this path is kept.
                if (chartWarningList.ContainsKey(data.pathname))
                    return;
                chartWarningList.Add(data.pathname, new ClassRncChartWarning(data));
            }
        }
        /// <summary>
        /// Saves xOffset and yOffset in the two-line format that ChartOffsetRead expects, latitude
        /// first. The old file is deleted before the new one is created, so a failure in between
        /// leaves no offset file. Returns false with a logged error at any failed step and true
        /// otherwise, even when both offsets are 0.
        /// </summary>
        public static bool ChartOffsetWrite(ClassRncData data)
        {
            // NOTE: offset files are different from palette files

            var offsetFilename = GetOffsetFile(data.pathname);
            if (string.IsNullOrWhiteSpace(offsetFilename))
                return false;
            StreamWriter writer;

            if (File.Exists(offsetFilename))
                try { File.Delete(offsetFilename); }
                catch (Exception ex) { ClassErrors.Write("Error1925", "ClassRNC", string.Format(".ChartOffsetWrite ... Could not replace the chart's current offset file: \r\n{0}\r\n{1}", offsetFilename, ex.Message)); return false; }

            try { writer = File.CreateText(offsetFilename); } catch (Exception) { ClassErrors.Write("Error1926", "ClassRNC", string.Format(".ChartOffsetWrite ... Could not create the chart's new offset file: \r\n{0}", offsetFilename)); return false; }
            using (writer)
            {
                try { writer.WriteLine(data.yOffset.ToString(CultureInfo.InvariantCulture)); } catch (Exception ex) { ClassErrors.Write("Error1927", "ClassRNC", string.Format(".ChartOffsetWrite ... write error lat: {0}", ex.Message)); return false; }
                try { writer.WriteLine(data.xOffset.ToString(CultureInfo.InvariantCulture)); } catch (Exception ex) { ClassErrors.Write("Error1928", "ClassRNC", string.Format(".ChartOffsetWrite ... write error lon: {0}", ex.Message)); return false; }
            }

            return true;
        }
        /// <summary>
        /// The in-memory offsets are zeroed even when the file cannot be deleted. A redraw is
        /// requested only after a file was removed.
        /// </summary>
        public static void ChartOffsetDelete(ClassRncData data)
        {
            data.xOffset = 0.0;
            data.yOffset = 0.0;

            var filename = GetOffsetFile(data.pathname);
            if (string.IsNullOrWhiteSpace(filename))
                return;

            if (File.Exists(filename))
            {
                try { File.Delete(filename); }
                catch (Exception ex) { ClassErrors.Write("Error1929", "ClassRNC", string.Format(".ChartOffsetDelete ... Could not delete the chart's current offset file: \r\n{0}\r\n{1}", filename, ex.Message)); return; }
                ClassForms.formMarinePlotter.ShouldRedraw();
            }
        }
        /// <summary>
        /// For "C:\Charts\18744_1.KAP" the result is "C:\Charts\18744_1.offset". A path without
        /// ".kap" returns a non-blank marker text rather than "".
        /// </summary>
        public static string GetOffsetFile(string pathname)
        {
            // The offset path is the chart path, its case kept (paths are case-sensitive under
            // Mono), with ".kap" of any case replaced. Every ".kap" in the path is replaced,
            // including any in folder names.
            var filename = pathname.ToLower();

            // convert the KAP pathname extension to an offsets pathname extension
            if (filename.LastIndexOf(".kap") < 0)
                return "-- invalid RNC offset file --";

            return Regex.Replace(pathname, @"\.kap", ".offset", RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Loads a chart's optional palette file and overwrites the working DAY, DSK, NGT and RGB
        /// colours, while the src arrays keep the header's colours. The line "DAY/3,255,0,0" sets
        /// DAY slot 2 to opaque red. For each key found in the file, the count restarts at 0 and
        /// counts the accepted lines; a key absent from the file leaves that palette and its count
        /// unchanged.
        /// </summary>
        private static void ChartPaletteRead(ClassRncData data)
        {
            var filename = GetPaletteFile(data.pathname);
            if (string.IsNullOrWhiteSpace(filename))
                return;

            if (!File.Exists(filename))
                return;

            StreamReader reader;
            try { reader = File.OpenText(filename); } catch (Exception) { reader = null; }
            if (reader == null)
                return;
            var text = reader.ReadToEnd();
            reader.Close();

            // read lines from color index
            var DAY = Regex.Matches(text, @"DAY\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase);
            var DSK = Regex.Matches(text, @"DSK\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase);
            var NGT = Regex.Matches(text, @"NGT\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase);
            var RGB = Regex.Matches(text, @"RGB\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase);

            if (DAY.Count > 0)
            {
                int i;
                data.iDAY = 0;
                data.bDayModified = true;
                foreach (Match m in DAY)
                {
                    i = Convert.ToInt32(m.Groups[1].Value) - 1;
                    // Entry numbers 1 to 256 map to slots 0 to 255; other numbers are ignored and
                    // not counted.
                    if (0 <= i && i < 256)
                    {
                        var r = Convert.ToByte(m.Groups[2].Value);
                        var g = Convert.ToByte(m.Groups[3].Value);
                        var b = Convert.ToByte(m.Groups[4].Value);
                        data.DAY[i] = System.Drawing.Color.FromArgb(255, r, g, b);
                        data.iDAY++;
                    }
                }
            }
            if (DSK.Count > 0)
            {
                int i;
                data.iDSK = 0;
                data.bDskModified = true;
                foreach (Match m in DSK)
                {
                    i = Convert.ToInt32(m.Groups[1].Value) - 1;
                    if (0 <= i && i < 256)
                    {
                        var r = Convert.ToByte(m.Groups[2].Value);
                        var g = Convert.ToByte(m.Groups[3].Value);
                        var b = Convert.ToByte(m.Groups[4].Value);
                        data.DSK[i] = System.Drawing.Color.FromArgb(255, r, g, b);
                        data.iDSK++;
                    }
                }
            }
            if (NGT.Count > 0)
            {
                int i;
                data.iNGT = 0;
                data.bNgtModified = true;
                foreach (Match m in NGT)
                {
                    i = Convert.ToInt32(m.Groups[1].Value) - 1;
                    if (0 <= i && i < 256)
                    {
                        var r = Convert.ToByte(m.Groups[2].Value);
                        var g = Convert.ToByte(m.Groups[3].Value);
                        var b = Convert.ToByte(m.Groups[4].Value);
                        data.NGT[i] = System.Drawing.Color.FromArgb(255, r, g, b);
                        data.iNGT++;
                    }
                }
            }
            if (RGB.Count > 0)
            {
                int i;
                data.iRGB = 0;
                data.bRgbModified = true;
                foreach (Match m in RGB)
                {
                    i = Convert.ToInt32(m.Groups[1].Value) - 1;
                    if (0 <= i && i < 256)
                    {
                        var r = Convert.ToByte(m.Groups[2].Value);
                        var g = Convert.ToByte(m.Groups[3].Value);
                        var b = Convert.ToByte(m.Groups[4].Value);
                        data.RGB[i] = System.Drawing.Color.FromArgb(255, r, g, b);
                        data.iRGB++;
                    }
                }
            }

            if (data.bDayModified ||
                data.bDskModified ||
                data.bNgtModified ||
                data.bRgbModified)
            {
                // The modified flags are cleared once loading finishes. Only later edits in the
                // program set them again, so ChartPaletteWrite writes from the chart only the
                // palettes changed in this session and keeps the file's others.
                data.bDayModified = data.bDskModified = data.bNgtModified = data.bRgbModified = false;
                if (ClassForms.formRncWarningOptions.checkBoxPalette.Checked)
                {
                    // report reading of palette file on stack of warnings while loading a chart
                    if (chartWarningList.ContainsKey(data.pathname))
                        return;
                    chartWarningList.Add(data.pathname, new ClassRncChartWarning(data));
                }
            }
        }
        /// <summary>
        /// Saves the palettes edited since loading to the chart's palette file. The old file is
        /// read and deleted first. A palette whose modified flag is set is written from the chart
        /// as entries 1 to its count; the others are copied line by line from the old text.
        /// Palettes are written in the order DAY, DSK, NGT, RGB, and each written palette's flag is
        /// cleared. Returns false with a logged error if the old file cannot be replaced or the new
        /// one created.
        /// </summary>
        public static bool ChartPaletteWrite(ClassRncData data)
        {
            // NOTE: offset files are different from palette files
            var filename = GetPaletteFile(data.pathname);
            if (string.IsNullOrWhiteSpace(filename))
                return false;
            StreamWriter writer;
            var oldText = "";

            if (File.Exists(filename))
                try { oldText = File.ReadAllText(filename); File.Delete(filename); }
                catch (Exception ex) { ClassErrors.Write("Error1930", "ClassRNC", string.Format(".ChartPaletteWrite ... Could not replace the chart's current palette file: \r\n{0}\r\n{1}", filename, ex.Message)); return false; }

            try { writer = File.CreateText(filename); } catch (Exception) { ClassErrors.Write("Error1931", "ClassRNC", string.Format(".ChartPaletteWrite ... Could not create the chart's new palette file: \r\n{0}", filename)); return false; }
            using (writer)
            {
                // A palette is written from the chart when its modified flag is set; the lines of
                // an unmodified palette are kept from the old file.
                void KeepOldPalette(string key)
                {
                    // Copies every line of the old text that matches the key, in file order. With
                    // no old file, nothing is written for that palette.
                    foreach (Match m in Regex.Matches(oldText, key + @"\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase))
                        writer.WriteLine(m.Value);
                }
                if (data.bDayModified)
                {
                    // Slot i is written as entry i + 1, the numbering ChartPaletteRead expects.
                    // With iDAY 2, the lines "DAY/1,..." and "DAY/2,..." are written from slots 0
                    // and 1.
                    for (int i = 0; i < data.iDAY; i++)
                    {
                        var color = data.DAY[i];
                        writer.WriteLine("DAY/{0},{1},{2},{3}", i + 1, color.R, color.G, color.B);
                    }
                    data.bDayModified = false;
                }
                else
                    KeepOldPalette("DAY");
                if (data.bDskModified)
                {
                    for (int i = 0; i < data.iDSK; i++)
                    {
                        var color = data.DSK[i];
                        writer.WriteLine("DSK/{0},{1},{2},{3}", i + 1, color.R, color.G, color.B);
                    }
                    data.bDskModified = false;
                }
                else
                    KeepOldPalette("DSK");
                if (data.bNgtModified)
                {
                    for (int i = 0; i < data.iNGT; i++)
                    {
                        var color = data.NGT[i];
                        writer.WriteLine("NGT/{0},{1},{2},{3}", i + 1, color.R, color.G, color.B);
                    }
                    data.bNgtModified = false;
                }
                else
                    KeepOldPalette("NGT");
                if (data.bRgbModified)
                {
                    for (int i = 0; i < data.iRGB; i++)
                    {
                        var color = data.RGB[i];
                        writer.WriteLine("RGB/{0},{1},{2},{3}", i + 1, color.R, color.G, color.B);
                    }
                    data.bRgbModified = false;
                }
                else
                    KeepOldPalette("RGB");
            }
            return true;
        }
        /// <summary>
        /// Deletes only the palette file; the colours already in memory stay until the chart is
        /// reloaded. A redraw is requested when a file was removed.
        /// </summary>
        public static void ChartPaletteDelete(ClassRncData data)
        {
            var filename = GetPaletteFile(data.pathname);
            if (string.IsNullOrWhiteSpace(filename))
                return;

            if (File.Exists(filename))
            {
                try { File.Delete(filename); }
                catch (Exception ex) { ClassErrors.Write("Error1932", "ClassRNC", string.Format(".ChartPaletteDelete ... Could not delete the chart's current palette file: \r\n{0}\r\n{1}", filename, ex.Message)); return; }
                ClassForms.formMarinePlotter.ShouldRedraw();
            }
        }
        /// <summary>
        /// For "C:\Charts\18744_1.KAP" the result is "C:\Charts\18744_1.palette". Any other path
        /// logs Error1933 and returns "", which the callers here treat as no palette file.
        /// </summary>
        public static string GetPaletteFile(string pathname)
        {
            var filename = pathname.ToLower();

            // convert the KAP pathname extension to a palette-file pathname extension (the chart
            // path's case is kept, as for the offset file)
            if (filename.LastIndexOf(".kap") > -1)
                return Regex.Replace(pathname, @"\.kap", ".palette", RegexOptions.IgnoreCase);

            ClassErrors.Write("Error1933", "ClassRNC", string.Format(".GetPaletteFile ... Expect a '*.kap' file: {0}", pathname));
            return "";
        }
        /// <summary>
        /// Builds a catalogue entry (boundary, title, scale) for a chart file. .hdr files are
        /// handed to ClassIMG. KAP files are parsed by GetHeaderData; if that fails, a looser scan
        /// of the raw header lines for NA=, SC=, CPH/180. and REF/ is used. Any other file gives
        /// null.
        /// </summary>
        public static ClassRncCatalogueData GetCatalogueData(string pathname)
        {
            // The path keeps its case (file names are case-sensitive on Mono); only the extension
            // tests ignore it.
            // this is only used when adding new charts in the Chart Catalogue browser
            if (!File.Exists(pathname))
            {
                ClassErrors.Write("Error1934", "ClassRNC", string.Format(".GetCatalogueData: Could not find the file:\r\n{0}", pathname));
                return null;
            }

            if (pathname.ToLower().Contains(".hdr"))
            {
                var data = ClassIMG.GetCatalogueData(pathname);
                if (data != null)
                {
                    data.chartPath = pathname;
                    return new ClassRncCatalogueData()
                    {
                        latN    = data.latN,
                        lonW    = data.lonW,
                        latS    = data.latS,
                        lonE    = data.lonE,
                        title   = data.title,
                        zipFile = data.zipFile,
                        scale   = data.scale
                    };
                }
                else
                {
                    ClassErrors.Write("Error1935", "ClassRNC", string.Format(".GetCatalogueData failed:\r\n{0}", pathname));
                    return null;
                }
            }

            if (!pathname.ToLower().Contains(".kap"))
                return null;

            int i, j;

            var b = false;
            // GetHeaderData reads no offset file, so the offsets added below are the values that a
            // new ClassRncData carries.
            var data1 = GetHeaderData(pathname);
            var data2 = new ClassRncCatalogueData() { chartPath = pathname };
            if (data1 != null)
            {
                var r = data1.GetOffsetMaximumRectangle();
                if (!ClassRectangles.IsValidRectangle(r, "ChkPnt57"))
                    ClassErrors.Write("Error1937", "ClassRNC", ".GetCatalogueData invalid offset rectangle.");

                // Latitudes come from GetOffsetMaximumRectangle plus the offset. For a chart that
                // does not span 180, the longitudes come from the header boundary as it is.
                data2.latN = r.North + data1.yOffset;
                data2.latS = r.South + data1.yOffset;
                // After GetHeaderData, a spanning chart's west edge is below -180. With West -190
                // and East -170 the last branch applies, and the entry keeps -190 and -170. With
                // East below -180 and West above it, for example West -175 and East -185, East is
                // moved by +360 and the two swap, giving lonW 175 and lonE -175.
                if (data1.spans)
                {
                    var LonWest = r.West + data1.xOffset;
                    var LonEast = r.East + data1.xOffset;

                    if (LonEast < -180.0 &&     // bisected chart,
                        LonWest > -180.0   )    // spans the longitude discontinuity

                    {
                        // swap west and east references
                        var t = LonEast;  data2.lonE = LonWest;  data2.lonW = t + 360.0;
                    }
                    else if ( LonWest <  180.0 &&      // spans the longitude discontinuity with eastward references > 180
                              LonEast >  180.0   )

                    {
                        /* do nothing */
                    }
                    else if (LonWest < LonEast)
                    {
                        data2.lonE = LonEast;  data2.lonW = LonWest;
                    }
                }
                else
                {
                    data2.lonW = data1.boundary.West;
                    data2.lonE = data1.boundary.East;
                }
                data2.scale = data1.scale;
                data2.title = data1.title;
                return data2;
            }

            string[] lines;
            // A read failure is wrapped in a new exception that carries only the original message.
            try { lines = File.ReadAllLines(pathname); } catch (Exception ex) { throw new Exception(string.Format("File.ReadAllLines: {0}", ex.Message)); }

            var refs = new List<ClassPixelLatLonRef>();
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                // The header lines end at the first line starting with 0x1A; blank lines are
                // skipped before this test.
                if (line[0] == (char)0x1A)
                // ASCII 26 Substitute End-of-File
                // indicates the end of the metadata
                    break;

                // Only the first NA= sets the title, which is cleaned as in GetHeaderData.
                if (string.IsNullOrWhiteSpace(data2.title))
                    if ((i = line.IndexOf("NA=")) > -1)
                    {
                        i += 3;
                        if ((j = line.IndexOf(',', i)) < 0)
                            j = line.Length;
                        var s = line.Substring(i);
                        if ((i = s.IndexOf(',')) > -1)
                            s = s.Substring(0, i);

                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            // Chart Name
                            s = s.Trim();
                            s = s.Replace(";", ",");
                            s = s.Replace(":", "-");
                            s = s.Replace("\\", "-");
                            s = s.Replace("/", "-");
                        }
                        else
                            s = "";

                        data2.title = s;
                    }

                // SC= on any line is read up to the comma and the decimal point. A bad value logs
                // Error1938 and sets 0, and a later SC= replaces an earlier one.
                if ((i = line.IndexOf("SC=")) > -1)
                {
                    i += 3;
                    if ((j = line.IndexOf(',', i)) < 0)
                        j = line.Length;
                    var t = line.Substring(i, j - i);
                    if ((i = t.IndexOf('.')) > -1)
                        t = t.Substring(0, i);
                    try { data2.scale = Convert.ToUInt32(t); }
                    catch (Exception ex) { ClassErrors.Write("Error1938", "ClassRNC", string.Format(".GetCatalogueData ... SC={0}, {1}", t, ex.Message)); data2.scale = 0; }
                }

                if (line.ToUpper().Contains("CPH/180."))
                    b = true;
                else if (line.ToUpper().Contains(MODE.REF.ToString() + "/"))
                {
                    double lat = 0;
                    double lon = 0;
                    var x = 0;
                    var y = 0;
                    if (GetRefxyLatLon(line, ref x, ref y, ref lat, ref lon))
                    {
                        if (lat.Equals(double.NaN) || lon.Equals(double.NaN))
                            ClassErrors.Write("Error1939", "ClassRNC", ".GetCatalogueData at REF boundary ... (lat,lon) (NaN)");
                        else
                        {
                            var p = new ClassPixelLatLonRef(x, y, lat, lon);
                            refs.Add(p);
                        }
                    }
                }
            }
            // latNorth collects the smallest latitude and latSouth the largest, and they are
            // assigned crosswise, so data2.latN gets the largest. Refs at 39.5 and 40.0 give latN
            // 40.0 and latS 39.5.
            if (refs.Count > 0)
            {
                var latNorth = double.MaxValue;
                var lonWest  = double.MaxValue;
                var latSouth = double.MinValue;
                var lonEast  = double.MinValue;
                foreach (var r in refs)
                {
                    if (r.lat < latNorth)
                        latNorth = r.lat;
                    if (r.lon < lonWest)
                        lonWest = r.lon;
                    if (r.lat > latSouth)
                        latSouth = r.lat;
                    if (r.lon > lonEast)
                        lonEast = r.lon;
                }
                refs.Clear();

                data2.latN = latSouth;
                data2.lonW = lonWest;
                data2.latS = latNorth;
                data2.lonE = lonEast;
                // For a chart with CPH/180. and longitudes 170 and -170, lonWest is -170 and
                // lonEast is 170. The last branch then gives lonE -170 and lonW 170 - 360 = -190,
                // the same edges that GetHeaderData produces.
                if (b)
                {
                    // bisected chart
                    if (lonEast < -180.0 && lonWest > -180.0)
                    {
                        // the chart spans long 180
                        // swap west,east lons
                        var t = data2.lonE;
                        data2.lonE = data2.lonW;
                        data2.lonW = t - 360;
                    }
                    else if (lonWest < 180.0 && lonEast > 180.0)
                    {
                        // eastward references >180.0 mean the boundaries are already normalized
                    }
                    else
                    {
                        // swap west,east lons
                        if (lonWest < lonEast)
                        {
                            var t = data2.lonE;
                            data2.lonE = data2.lonW;
                            data2.lonW = t - 360.0;
                        }
                    }
                }

            }
            return data2;
        }
        /// <summary>
        /// A case-insensitive lookup that returns the first match, or null.
        /// </summary>
        public static ClassRncData GetRncData(string pathname)
        {
            pathname = pathname.ToLower();
            foreach (var data in ClassRNC.RncList)
                if (data.pathname.ToLower() == pathname)
                    return data;

            return null;
        }
        /// <summary>
        /// Reads the first "key/n,r,g,b" entry on the line, matching the key in any case. index is
        /// set to n - 1 before the range test, so a rejected entry still changes it; only slots 0
        /// to 255 return true. "RGB/1,255,255,255" gives index 0 and opaque white.
        /// </summary>
        public static bool GetColor(string line, string key, ref System.Drawing.Color color, ref int index)
        {
            var ms = new Regex(key + @"\/ *(\d+), *(\d+), *(\d+), *(\d+)", RegexOptions.IgnoreCase).Matches(line);
            if (ms.Count > 0)
            {
                var m = ms[0];
                index = Convert.ToInt32(m.Groups[1].Value) - 1;
                if (0 <= index && index < 256)
                {
                    var r = Convert.ToByte(m.Groups[2].Value);
                    var g = Convert.ToByte(m.Groups[3].Value);
                    var b = Convert.ToByte(m.Groups[4].Value);
                    color = System.Drawing.Color.FromArgb(255, r, g, b);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Orders charts by boundary area, largest first. Areas of 4 and 1 square degrees give -1,
        /// which puts the first chart ahead. A null chart sorts before any other and two nulls
        /// compare equal. Equal areas also compare equal, and List.Sort may reorder them.
        /// </summary>
        static int RncCompareDescend(ClassRncData d1, ClassRncData d2)
        {
            // sort the charts on display from largest to smallest
            if (d1 == null)
                if (d2 == null)
                    return 0;
                else
                    return -1;
            if (d2 == null)
                return 1;

            var d1Area = Math.Abs(d1.boundary.Width*d1.boundary.Height);
            var d2Area = Math.Abs(d2.boundary.Width*d2.boundary.Height);

            if (d1Area > d2Area)    // descending
                return -1;
            else if (d1Area < d2Area)
                return 1;

            return 0;
        }
        /// <summary>
        /// Lets the user edit a KAP header in a text editor and returns a new file image. The bytes
        /// before the first 0x1A become characters one by one, are saved to a temp file, opened in
        /// NotePad.exe and read back after the editor exits. The result is the edited bytes
        /// followed by the original bytes from the 0x1A onward; nothing is written back to the
        /// chart here.
        /// </summary>
        public static byte[] EditKapFileHeader(byte[] bytes)
        {
            int i;
            uint rPos = 0; // cumulative byte index into file
            string header = "";
            for (i = 0; i < bytes.Length; i++)
                if (bytes[i] == (char)0x1A)
                {
                    rPos = (uint)i;
                    break;
                }
                else
                    header += ((char)(bytes[i])).ToString();
            // rPos 0 covers both a file without 0x1A and one whose first byte is 0x1A.
            if (rPos == 0)
                throw new Exception(string.Format("ClassRNC.EditKapFileHeader: Could not find the image data start."));

            var tmp = Path.GetTempFileName();
            // WriteAllText saves UTF-8, so a header byte of 128 or more is read back as two bytes.
            try { File.WriteAllText(tmp, header); }
            catch (Exception ex) { throw new Exception(string.Format("ClassRNC.EditKapFileHeader: {0}\r\n{1}", tmp, ex.Message)); }
            // Every failure from here on, including the exceptions thrown by the inner blocks,
            // reaches the outer catch and is rethrown wrapped in the "NotePad open" message.
            try
            {
                var process = Process.Start("NotePad.exe", tmp);
                process.WaitForExit();
                if (process.ExitCode != 0)
                    ClassErrors.Write("Error1940", "ClassRNC", string.Format(".EditKapFileHeader: NotePad exit code {0}\r\n{1}", process.ExitCode, tmp));

                byte[] newHeader;
                try { newHeader = File.ReadAllBytes(tmp); } catch (Exception ex) { throw new Exception(string.Format("ClassRNC.EditKapFileHeader: Could not read the kap-file header text file:\r\n{0}\r\n{1}", tmp, ex.Message)); }
                try { File.Delete(tmp); }
                catch (Exception ex) { ClassErrors.Write("Error1941", "ClassRNC", string.Format(".EditKapFileHeader, could not delete the tmp-file:\r\n{0}\r\n{1}", tmp, ex.Message)); }

                try
                {
                    // The size is the edited header plus the image part. A 1000-byte header in a
                    // 5000-byte file, edited to 1010 bytes, gives 1010 + 5000 - 1000 = 5010 bytes,
                    // with the 0x1A at index 1010.
                    var newKap = new byte[newHeader.Length + bytes.Length - rPos];
                    newHeader.CopyTo(newKap, 0);
                    var k = (uint)newHeader.Length;
                    while (rPos < bytes.Length)
                    {
                        newKap[k] = bytes[rPos];
                        rPos++;
                        k++;
                    }
                    return newKap;
                }
                catch (Exception ex)
                { throw new Exception(string.Format("ClassRNC.EditKapFileHeader: Could not create the modified kap-file.\r\n{0}", ex.Message)); }
            }
            catch (Exception ex)
            { throw new Exception(string.Format("ClassRNC.EditKapFileHeader: NotePad open {0}\r\n{1}", tmp, ex.Message)); }
        }
        /// <summary>
        /// A list of one chart or none is left as it is.
        /// </summary>
        public static void Sort()
        {
            if (ClassRNC.RncList.Count > 1)
                ClassRNC.RncList.Sort(RncCompareDescend);
        }
        /// <summary>
        /// Parses "REF/n,x,y,lat,lon" with no spaces allowed, and n is ignored.
        /// "REF/1,374,8790,32.4333,-117.2333" gives x 374, y 8790, lat 32.4333 and lon -117.2333. A
        /// line without that pattern returns false silently. A part that matches but does not
        /// parse, such as a lone "-", logs Error1942 and returns false, possibly after x and y were
        /// already set.
        /// </summary>
        static bool GetRefxyLatLon(string line, ref int x, ref int y, ref double lat, ref double lon)
        {
            // Reference, X, Y, Latitude, Longitude
            var matches = Regex.Matches(line, @"REF\/(\d+),(\d+),(\d+),(-?\d*\.?\d*),(-?\d*\.?\d*)", RegexOptions.IgnoreCase);
            if (matches.Count > 0)
            {
                var match = matches[0];
                try
                {
                    x   = Int32.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
                    y   = Int32.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
                    lat = Double.Parse(match.Groups[4].Value, CultureInfo.InvariantCulture);
                    lon = Double.Parse(match.Groups[5].Value, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1942", "ClassRNC", string.Format(".GetRefxyLatLon ... {0}\r\n{1}\r\nmm.Count = {2}, m.Groups[2].Value = {3}x, m.Groups[3].Value = {4}y, m.Groups[4].value = {5}lat, m.Groups[5].value = {6}lon",
                        line, ex.Message, matches.Count, match.Groups[2].Value, match.Groups[3].Value, match.Groups[4].Value, match.Groups[5].Value));
                    return false;
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs on its own thread for one chart and writes its warnings through ClassErrors. The
        /// offset message is built while bWarnOffset is true or TestAllChartsBusy reports true, and
        /// only if the offset file exists at that moment; the palette message follows the same
        /// rule. Both are built into one msg, so the palette warning also repeats the offset lines.
        /// </summary>
        private static void ShowChartWarningThread(object data)
        {
            ClassRncChartWarning cw = (ClassRncChartWarning)data;

            var msg = "";

            string s;
            if (ClassRNC.bWarnOffset || ClassForms.formMarinePlotter.TestAllChartsBusy())
            {
                s = GetOffsetFile(cw.Pathname);
                if (!string.IsNullOrWhiteSpace(s) && File.Exists(s))
                {
                    msg += string.Format("Using: {0}\r\n", s);
                    msg += string.Format(" - Lat offset: {0:F6}\r\n", cw.yOffset);
                    msg += string.Format(" - Lon offset: {0:F6}\r\n", cw.xOffset);
                    ClassErrors.Write("Error1943", "ClassRNC", ".ShowChartWarningThread: WARNING: The chart is not displayed as published.\r\n" + msg);
                }
            }
            if (ClassRNC.bWarnPalette || ClassForms.formMarinePlotter.TestAllChartsBusy())
            {
                s = GetPaletteFile(cw.Pathname);
                if (!string.IsNullOrWhiteSpace(s) && File.Exists(s))
                {
                    msg += string.Format("Using: {0}\r\n", s);
                    msg += "Colors modified: ";
                    // The modified flags come from the warning object. The trailing comma is cut,
                    // so " Day, Dusk, " ends as " Day, Dusk" before the final period.
                    if (cw.bDayModified)
                        msg += " Day, ";
                    if (cw.bDskModified)
                        msg += "Dusk, ";
                    if (cw.bNgtModified)
                        msg += "Night, ";
                    if (cw.bRgbModified)
                        msg += "RGB,";
                    int i;
                    if ((i = msg.LastIndexOf(',')) > -1)
                        msg = msg.Substring(0, i);
                    ClassErrors.Write("Error1944", "ClassRNC", ".ShowChartWarningThread: WARNING: The chart is not displayed as published.\r\n" + msg + ".\r\n");
                }
            }
        }
        /// <summary>
        /// Turns "m/d/y" into "y-m-d", so "09/12/2006" gives "2006-09-12". Text with no slash is
        /// returned unchanged, and text with one slash returns only what follows it, so "09/2006"
        /// gives "2006".
        /// </summary>
        private static string ChangeDateFormat(string date)
        {
            var i = date.IndexOf('/');
            if (i < 0)
                return date;

            var m = date.Substring(0, i);
            date = date.Substring(i + 1);
            if ((i = date.IndexOf('/')) < 0)
                return date;

            var d = date.Substring(0, i);
            var y = date.Substring(i + 1);
            return y + "-" + m + "-" + d;
        }
    }
}
