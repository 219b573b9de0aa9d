/*
 * Converts encoded CM93 chart cells into MCG chart files and keeps a coverage list of cells, which
 * can be saved to and reloaded from XML. Initialize builds the byte decode table and takes the
 * processing rectangle from the plot window. The two dictionary loaders fill the object and
 * attribute code maps that later lookups rely on. Read decodes one cell stage by stage into a
 * CellInfoBlock, and CreateMCG turns that block into nodes, chains, points, lines, areas and
 * soundings and saves them. The stages share static state: the terminate and spans180 flags, the
 * node-to-chain cross reference and the summary tallies that WriteSummary logs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace MarinePlotter
{
    /// <summary>
    /// Every field is static, so the class holds the state of one conversion at a time. A second
    /// Read started while another runs would overwrite cm93Pathname, the flags, the counters and
    /// the cross reference that the first one is using. The coverage list and the two dictionaries
    /// outlive each cell, while Read and CreateMCG reset the per-cell state.
    /// </summary>
    public static class ClassCM93
    {

        //======================================================================
        private const double CM93_semimajor_axis_meters = 6378388.0;
        /// <summary>
        /// Radians per degree. Transform divides its radian latitude by this value to get degrees;
        /// for example 0.5236 radians comes out as 30 degrees.
        /// </summary>
        private const double DEGREE = 0.017453292519943295;
        //======================================================================

        private static string GetCellName(string pathname)
        {
            // When there is no folder separator, LastIndexOf returns -1, so Substring(0) returns the
            // whole path.
            int i = pathname.LastIndexOf(Path.DirectorySeparatorChar);

            // Only Path.DirectorySeparatorChar is searched. Example: with the backslash separator,
            // 'root\sub\cell.A' gives 'cell.A'.
            return pathname.Substring(i + 1);
        }

        /// <summary>
        /// Returns the suffix after the last dot, which FileOpen stores as the coverage level and
        /// FileSave matches against Z and A to G. Example: 'root\sub\cell.C' gives 'C'. With no
        /// dot, LastIndexOf returns -1 and the whole path comes back, which matches no level.
        /// </summary>
        private static string GetCellLevel(string pathname)
        {
            int i = pathname.LastIndexOf('.');

            return pathname.Substring(i + 1);
        }
        /// <summary>
        /// Builds the log path from the MCG path by swapping '.mcg' for '.log'. An empty MCG path
        /// gives an empty log path, and Read treats that as fatal before it opens the cell.
        /// </summary>
        private static string GetLogFilepath(string cellpath)
        {
            return GetMcgPathname(cellpath).Replace(".mcg", ".log");
        }

        /// <summary>
        /// Maps a CM93 cell path to the MCG file it should produce. The layout depends on the
        /// conversion form's MakeMode. FlatLayers puts every cell of a level into one subfolder of
        /// mcgFolder named by that level; any other mode mirrors the cell's folder tree below
        /// mcgFolder. An empty return means no path could be built. Read stops on it, and CreateMCG
        /// calls this method again to name its output file.
        /// </summary>
        public static string GetMcgPathname(string cellpath)
        {
            int i; // last index

            if (ClassForms.formCM93toMCG.MakeMode == FormCM93toMCG.MAKEMODE.FlatLayers)
            {
                string s = cellpath;
                // Without a dot there is no level suffix to pick the layer folder from.
                if ((i = s.LastIndexOf('.')) < 0) return "";
                s = s.Substring(i + 1);
                // The suffix is tested with string.Contains against the level letters. Example:
                // 'root\sub\cell.C' gives mcgFolder\C\cell-C.mcg, while a suffix such as 'H' gives
                // an empty path.
                if ("ZABCDEFG".Contains(s))
                {
                    return Path.Combine(mcgFolder, s, GetMcgName(cellpath));
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // Puts mcgFolder in place of the cm93Folder part, so subfolders below cm93Folder
                // are kept. Example: with cm93Folder 'X', mcgFolder 'Y' and cell 'X\sub\cell.A',
                // the result is 'Y\sub\' plus 'cell-A.mcg'. String.Replace removes every
                // occurrence, and when cm93Folder does not occur at all the whole cell path is
                // appended to mcgFolder.
                string p = mcgFolder + cellpath.Replace(cm93Folder, "");
                if ((i = p.LastIndexOf(Path.DirectorySeparatorChar)) < 0) return "";
                // Keeps the trailing separator so the MCG name can be appended directly.
                p = p.Substring(0, i + 1);
                return p + GetMcgName(cellpath);
            }
        }

        /// <summary>
        /// Convert the CM93 cell name to an MCG name.
        /// </summary>
        /// <param name="cellpath"></param>
        /// <returns>MCG name</returns>
        public static string GetMcgName(string cellpath)
        {
            int i; // last index
            string p = cellpath;
            // Only the file-name part is converted; any folders are stripped first.
            if ((i = p.LastIndexOf(Path.DirectorySeparatorChar)) > -1) p = p.Substring(i + 1); // remove leading path entries

            // A name that already contains '.mcg' anywhere is returned unchanged, so passing an
            // MCG path through again does not add a second extension.
            if (p.Contains(".mcg")) return p;
            // Every dot becomes a dash before the extension is appended, so the level letter
            // survives in the MCG name. Example: 'cell.A' becomes 'cell-A.mcg' and 'a.b.C' becomes
            // 'a-b-C.mcg'.
            p = p.Replace('.', '-') + ".mcg";

            return p;
        }

        /// <summary>
        /// All CM93 files come encoded; the first step is to decode the data;
        /// Read() reads and decodes the data.
        /// </summary>
        /// <param name="br"></param>
        /// <param name="b"></param>
        /// <param name="nbytes"></param>
        /// <returns>True if OK</returns>
        private static bool Read(BinaryReader br, ref byte[] b, int nbytes)
        {
            int i;
            // The bytes land in a scratch buffer first. b, which ReadFeatureRecordTable allocates
            // with exactly nbytes entries, is only written after the full count has arrived, so a
            // short read leaves it untouched.
            byte[] buff = new byte[nbytes];

            try
            {
                i = br.Read(buff, 0, nbytes);
            }
            catch (Exception exception)
            {
                // errorRead is a public per-cell tally of failed reads; Read sets it to zero
                // before each cell.
                errorRead++;
                ClassErrors.Log(string.Format("ClassCM93.Read bytes ... '{0}'", 0), exception.Message);
                return false;
            }
            // Any short read fails. EOF is raised only when nothing at all arrived, so a block cut
            // off part way is logged as a short read rather than as an end of file.
            if (nbytes != i)
            {
                errorRead++;
                EOF |= (i == 0);
                try
                {
                    // PeekChar only decides which message is logged. An EndOfStreamException logs
                    // its own text; otherwise the requested and received counts are logged. Both
                    // paths return false.
                    br.PeekChar();
                }
                catch (EndOfStreamException e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.Read bytes '{0}'", 0), e.Message);
                    return false;
                }
                ClassErrors.Log(string.Format("ClassCM93.Read {0} bytes failed, read only {1} bytes", nbytes, i));
                return false;
            }

            // Each raw byte is used as an index into DecodeTable, and the looked-up byte is stored
            // in b at the same position. The loop also tests terminate on every byte and stops as
            // soon as it is set.
            for (int j = 0; j < nbytes && (j < buff.Length && !terminate); j++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                int index = buff[j];
                b[j] = DecodeTable[index];
            }
            // A stop request during decoding makes the call fail even when every byte was read, so
            // the caller abandons the record.
            if (terminate)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one 8-byte double under the same failure rules as the byte-block overload. value
        /// is set to 0 first, so every failure leaves 0 behind. ReadHeader relies on this when it
        /// logs a failed bounding value and carries on.
        /// </summary>
        private static bool Read(BinaryReader br, ref double value)
        {
            value = 0;
            int i;
            int num = 8;
            byte[] buff = new byte[num];
            try
            {
                i = br.Read(buff, 0, num);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log(string.Format("ClassCM93.Read double failed - '{0}'", 0), exception.Message);
                return false;
            }

            if (i != num)
            {
                errorRead++;
                EOF |= (i == 0);
                try
                {
                    br.PeekChar();
                }
                catch (EndOfStreamException e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.Read double '{0}'", 0), e.Message);
                    return false;
                }
                ClassErrors.Log(string.Format("ClassCM93.Read double ... size {0} error - read {1}", num, i));
                return false;
            }
            // Decodes in place. The loop runs to the end even after a stop request; terminate is
            // tested once afterwards, before the bytes are interpreted.
            for (int j = 0; j < num; j++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                int index = buff[j];
                buff[j] = DecodeTable[index];
            }
            if (terminate)
            {
                return false;
            }
            try
            {
                // BitConverter assembles the decoded bytes in the machine's byte order, so on a
                // little-endian machine the first decoded byte is the least significant.
                value = BitConverter.ToDouble(buff, 0);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log(string.Format("ClassCM93.Read double BitConverter '{0}'", 0), exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads one 2-byte unsigned value. This is the most used read in the class: counts, grid
        /// coordinates and geometry indices are all ushorts. Example: decoded bytes 0x34 then 0x12
        /// give 0x1234 (4660) on a little-endian machine.
        /// </summary>
        private static bool Read(BinaryReader br, ref ushort value)
        {

            value = 0;
            int result;
            int num = 2;
            byte[] buff = new byte[num];
            try
            {
                result = br.Read(buff, 0, num);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log("ClassCM93.Read ushort failed - '" + exception.Message + "'");
                return false;
            }
            // Zero bytes means end of file, so EOF is set outright. Unlike the other overloads,
            // this case does not add to errorRead.
            if (result == 0)
            {
                EOF = true;
                ClassErrors.Log(string.Format("ClassCM93.Read ushort size {0} error - read {1} EOF.", num, result));
                return false;
            }
            // A single byte, half a value, counts as a read error and does not set EOF.
            if (result != num)
            {
                errorRead++;
                ClassErrors.Log(string.Format("ClassCM93.Read ushort size {0} error - read {1}.", num, result));
                return false;
            }
            // This overload has no terminate test; the loops that call it test the flag between
            // values.
            for (int i = 0; i < num; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                int index = buff[i];
                buff[i] = DecodeTable[index];
            }
            try
            {
                value = BitConverter.ToUInt16(buff, 0);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log(string.Format("ClassCM93.Read ushort BitConverter '{0}'", 0), exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one decoded byte, used for type codes, geometry codes and counts. It has no
        /// decoding loop, so it makes no DoPendingEvents call and no terminate test.
        /// </summary>
        private static bool Read(BinaryReader br, ref byte value)
        {
            byte[] buff = new byte[1];
            int i;
            try
            {
                i = br.Read(buff, 0, 1);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log("ClassCM93.Read byte failed - '" + exception.Message + "'");
                return false;
            }
            // For a single byte the only short read is zero bytes, so this branch always marks EOF
            // and counts a read error.
            if (i == 0)
            {
                errorRead++;
                EOF |= (i == 0);
                try
                {
                    br.PeekChar();
                }
                catch (EndOfStreamException e)
                {
                    ClassErrors.Log("ClassCM93.Read byte '" + e.Message + "'");
                    return false;
                }
                ClassErrors.Log("ClassCM93.Read byte error - read 0.");
                return false;
            }
            int index = buff[0];
            value = DecodeTable[index];
            return true;
        }

        /// <summary>
        /// Reads a signed 32-bit value. A header count read this way comes out negative when the
        /// stored value exceeds int.MaxValue. CountFits in ReadHeader rejects negative values for
        /// every int count that sizes an array.
        /// </summary>
        private static bool Read(BinaryReader br, ref int value)
        {
            value = 0;
            int result;
            int num = 4;
            byte[] buff = new byte[num];
            try
            {
                result = br.Read(buff, 0, num);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log("ClassCM93.Read int failed - '" + exception.Message + "'");
                return false;
            }
            if (result != num)
            {
                errorRead++;
                // EOF is raised only when nothing was read; a partial value is just a read error.
                EOF |= (result == 0);
                try
                {
                    br.PeekChar();
                }
                catch (EndOfStreamException e)
                {
                    ClassErrors.Log("ClassCM93.Read int '" + e.Message + "'");
                    return false;
                }
                ClassErrors.Log(string.Format("ClassCM93.Read int size {0} error - read {1}.", num, result));
                return false;
            }
            for (int i = 0; i < num; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                int index = buff[i];
                buff[i] = DecodeTable[index];
            }
            try
            {
                value = BitConverter.ToInt32(buff, 0);
            }
            catch (Exception exception)
            {
                errorRead++;
                ClassErrors.Log("ClassCM93.Read Int32 BitConverter '" + exception.Message + "'");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reads the cell header in two phases. First it always reads the four bounding doubles and
        /// normalizes them across the antimeridian. It then tests them against selectRectangle; a
        /// cell outside sets skipCell and returns true with nothing more read, and a cell inside is
        /// recorded in CoverageList. Display-only mode draws the coverage and stops. Otherwise it
        /// reads the remaining header fields, checks the counts against the file length, sets the
        /// scale and origin that Transform uses, and allocates every table the later Read stages
        /// fill.
        /// </summary>
        private static bool ReadHeader(BinaryReader br, ref CellInfoBlock CIB)
        {
            var hd = new HeaderStruct();

            // The four bounding reads only log a failure and go on with the zeroed value, so a
            // damaged start still reaches the rectangle tests. Every read after the coverage step
            // aborts the header instead.
            if (!Read(br, ref hd.lon_min))
            {
                string s = string.Format("ClassCM93.ReadHeader: header.lon_min '{0}'", hd.lon_min);
                ClassErrors.Log(s);
            }
            if (!Read(br, ref hd.lat_min))
            {
                string s = string.Format("ClassCM93.ReadHeader: header.lat_min '{0}'", hd.lat_min);
                ClassErrors.Log(s);
            }
            if (!Read(br, ref hd.lon_max))
            {
                string s = string.Format("ClassCM93.ReadHeader: header.lon_max '{0}'", hd.lon_max);
                ClassErrors.Log(s);
            }
            if (!Read(br, ref hd.lat_max))
            {
                string s = string.Format("ClassCM93.ReadHeader: header.lat_max '{0}'", hd.lat_max);
                ClassErrors.Log(s);
            }

            double n = hd.lat_max;
            double s1 = hd.lat_min;
            double w = hd.lon_min;
            double e = hd.lon_max;

            // normalize coverage
            if (e < w)
            {
                // East below west means the cell crosses the antimeridian. An east edge just above
                // -180 moves to the +180 side and is capped at 180; any other crossing moves west
                // down by 360. Example: w = 179.5 and e = -179.99995 give e = 180.00005, capped to
                // 180. With w = 170 and e = -170, w becomes -190.
                if ((-180.0 < e) && (e < -179.9999))
                {
                    e += 360.0;
                    // limit the width
                    if (e > 180.0) e = 180.0;
                }
                else
                {
                    w -= 360.0;
                }
            }
            // cellDisplayed is reset for every header, including cells that are skipped or fail
            // further on. It is set again only when display-only mode draws the coverage.
            cellDisplayed = false;

            // With no selectRectangle every cell is accepted. Initialize sets the rectangle from
            // the plot window, and FileClose clears it.
            if (selectRectangle != null)
            {
                // skipCell starts true so that each of the four early returns reports the cell as
                // outside; it becomes false only after all four tests pass. Those returns still
                // answer true, because skipping is not a read failure, and Read checks skipCell
                // separately.
                skipCell = true;
                if (n < selectRectangle.South) return true; // cell is too far south
                if (s1 > selectRectangle.North) return true; // cell is too far north
                if (w > selectRectangle.East) return true; // cell is too far east
                if (e < selectRectangle.West) return true; // cell is too far west
                // else cell is INSIDE the plot area
                skipCell = false;
            }
            // The rectangle is built from the normalized edges, in north, west, south, east order.
            // A cell crossing the antimeridian is therefore stored with west below -180 or with
            // east capped at 180.
            var coverage = new ClassRectangleLatLon(n, w, s1, e, "");
            if (!coverage.Valid())
            {
                string s = string.Format("ClassCM93.ReadHeader: Invalid rectangle ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E) in {4}",
                    coverage.North, coverage.West, coverage.South, coverage.East, cm93Pathname);
                ClassErrors.Log(s);
                return false;
            }
            // CoverageList is keyed by cell path, so a cell read again keeps the coverage recorded
            // the first time.
            if (!CoverageList.ContainsKey(cm93Pathname))
                CoverageList.Add(cm93Pathname, new ClassCM93Coverage(coverage, cm93Pathname));

            // Display-only mode draws the coverage and stops here. Read returns true right after,
            // before any table is read.
            if (displayOnly)
            {
                ClassForms.formMarinePlotter.DrawMcgCoverage(coverage);
                cellDisplayed = true;
                return true;
            }

            // Each read consumes the next bytes of the header, so the order of these lines and the
            // declared type of each HeaderStruct field fix the layout. Reordering a line, or
            // changing a field from ushort to int, shifts every later value. From here on, any
            // failed read aborts the header.
            if (!Read(br, ref hd.easting_min)) return false;
            if (!Read(br, ref hd.northing_min)) return false;
            if (!Read(br, ref hd.easting_max)) return false;
            if (!Read(br, ref hd.northing_max)) return false;
            if (!Read(br, ref hd.n_vector_records)) return false;
            if (!Read(br, ref hd.n_vector_record_points)) return false;
            if (!Read(br, ref hd.m_46)) return false;
            if (!Read(br, ref hd.m_4a)) return false;
            if (!Read(br, ref hd.n_point3d_records)) return false;
            if (!Read(br, ref hd.m_50)) return false;
            if (!Read(br, ref hd.m_54)) return false;
            if (!Read(br, ref hd.n_point2d_records)) return false;
            if (!Read(br, ref hd.m_5a)) return false;
            if (!Read(br, ref hd.m_5c)) return false;
            if (!Read(br, ref hd.n_feature_records)) return false;
            if (!Read(br, ref hd.m_60)) return false;
            if (!Read(br, ref hd.m_64)) return false;
            if (!Read(br, ref hd.m_68)) return false;
            if (!Read(br, ref hd.m_6a)) return false;
            if (!Read(br, ref hd.m_6c)) return false;
            if (!Read(br, ref hd.n_related_object_pointers)) return false;
            if (!Read(br, ref hd.m_72)) return false;
            if (!Read(br, ref hd.m_76)) return false;
            if (!Read(br, ref hd.m_78)) return false;

            if (!Read(br, ref hd.m_7c)) return false;

            // record counts and block sizes can never exceed the size of the cell file
            long limit = br.BaseStream.Length;
            // m_46 and m_4a are added as long, so two large values cannot overflow into a small
            // sum before the check. The ushort counts need no check because they cannot exceed
            // 65535.
            if (!CountFits(hd.n_vector_record_points, limit) ||
                !CountFits(hd.m_50, limit) ||
                !CountFits(hd.m_78, limit) ||
                !CountFits((long)hd.m_46 + hd.m_4a, limit) ||
                !CountFits(hd.n_related_object_pointers, limit))
            {
                string s = string.Format("ClassCM93.ReadHeader: invalid record counts in {0}", cm93Pathname);
                ClassErrors.Log(s);
                return false;
            }

            // This is the easting span from min to max. When max is below min the span is
            // negative, and the same constant that is added to a negative origin below is added
            // here, which brings both into the same positive range.
            double num = hd.easting_max - hd.easting_min;
            if (num < 0.0)
            {
                num += 40076593.765090583;
            }
            // Grid coordinates are 16-bit, so the span is divided into 65535 steps: easting = x *
            // rate + origin. Example: a span of 131070 m gives a rate of 2, so x = 100 lies 200 m
            // east of the origin and x = 65535 lies at easting_max.
            CIB.transform_x_rate = num / 65535.0;
            CIB.transform_y_rate = (hd.northing_max - hd.northing_min) / 65535.0;
            CIB.transform_x_origin = hd.easting_min;
            if (CIB.transform_x_origin < 0.0)
            {
                CIB.transform_x_origin += 40076593.765090583;
            }
            CIB.transform_y_origin = hd.northing_min;
            CIB.n_vector_records = hd.n_vector_records;
            // There is one descriptor per vector record, in file order. ReadVectorRecordTable
            // fills them, and LINE and AREA features refer to them by index, so their positions
            // must not change.
            CIB.geometry_descriptors = new Geometry_descriptor[hd.n_vector_records];
            { // log it
                string s = string.Format("ClassCM93.ReadHeader: CIB.geometry_descriptors {0}",
                    hd.n_vector_records);
                ClassErrors.Log(s);
            }

            for (int i = 0; i < CIB.geometry_descriptors.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.geometry_descriptors[i] = new Geometry_descriptor();
            }
            CIB.vector_record_block_top = new Cm93Point[hd.n_vector_record_points];
            CIB.nFeatureObjects = hd.n_feature_records;
            // Feature objects are created up front so that ReadFeatureRecordTable can fill each
            // one in place, in record order.
            CIB.FeatureObjects = new FeatureObject[CIB.nFeatureObjects];
            {// log it
                string s = string.Format("ClassCM93.ReadHeader: CIB.nFeatureObjects {0}",
                    hd.n_feature_records);
                ClassErrors.Log(s);
            }

            for (int i = 0; i < CIB.FeatureObjects.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.FeatureObjects[i] = new FeatureObject();
            }
            CIB.attribute_block_top = new byte[hd.m_78];
            CIB.n_point2d_records = hd.n_point2d_records;
            // One entry is pre-created per 2D point record. Read2dPointTable then replaces each
            // entry with the point it reads, and POINT features pick them by index.
            CIB.p_point2d_records = new Cm93Point[CIB.n_point2d_records];
            for (int i = 0; i < CIB.p_point2d_records.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.p_point2d_records[i] = new Cm93Point();
            }
            CIB.vector_record_descriptors = new Vector_record_descriptor[hd.m_4a + hd.m_46];
            { // log it
                string s = string.Format("ClassCM93.ReadHeader: CIB.vector_record_descriptors {0}",
                    hd.m_4a + hd.m_46);
                ClassErrors.Log(s);
            }

            for (int i = 0; i < CIB.vector_record_descriptors.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.vector_record_descriptors[i] = new Vector_record_descriptor();
            }
            CIB.related_feature_objects = new FeatureObject[hd.n_related_object_pointers];
            for (int i = 0; i < CIB.related_feature_objects.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.related_feature_objects[i] = new FeatureObject();
            }
            CIB.npoint3d_descriptors = hd.n_point3d_records;
            // 3D descriptors are created with empty geometry. Read3dPointTable gives each one its
            // array of 3D points, and a 3D point feature takes one whole descriptor as its
            // geometry.
            CIB.point3d_descriptors = new Geometry_descriptor[CIB.npoint3d_descriptors];
            for (int i = 0; i < CIB.point3d_descriptors.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                CIB.point3d_descriptors[i] = new Geometry_descriptor();
            }
            CIB.p3dpoint_array = new Cm93Point3D[hd.m_50];
            return true;
        }

        /// <summary>
        /// Accepts counts from zero up to the cell file's length in bytes. Example: for a
        /// 10,000-byte file a count of 10,000 passes, while 20,000 and -1 fail. This keeps a
        /// damaged header from asking for enormous or negative array sizes.
        /// </summary>
        private static bool CountFits(long count, long limit)
        {
            return count >= 0 && count <= limit;
        }

        /// <summary>
        /// Reads the vector record table. For each descriptor made by ReadHeader it reads a ushort
        /// point count followed by that many x,y ushort pairs. A count of 0 leaves the descriptor
        /// without points; CreateMCG skips such descriptors and BuildLines adds nothing for them. A
        /// failed read or a stop request aborts the whole table.
        /// </summary>
        private static bool ReadVectorRecordTable(BinaryReader br, ref CellInfoBlock CIB)
        {

            // A cell without vector records has no table here, and no bytes are consumed.
            if (CIB.n_vector_records == 0) return true;
            for (int i = 0; i < CIB.geometry_descriptors.Length && !terminate; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                ushort n = 0;
                if (!Read(br, ref n)) return false;
                if (n != 0)
                {
                    Geometry_descriptor geoDescription = CIB.geometry_descriptors[i];
                    // Points gather in a local array and are attached only after the whole record
                    // is read, so a record cut short by a failure or a stop leaves its descriptor
                    // empty.
                    Cm93Point[] pPoints = new Cm93Point[n];
                    ushort x = 0;
                    ushort y = 0;
                    for (int j = 0; j < pPoints.Length && !terminate; j++)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        if (!Read(br, ref x)) return false;
                        if (!Read(br, ref y)) return false;
                        pPoints[j] = new Cm93Point() { x = x, y = y };
                    }
                    if (terminate)
                    {
                        return false;
                    }
                    // n_points is kept equal to the array length; BuildLines loops on n_points to
                    // index p_points.
                    geoDescription.n_points = n;
                    geoDescription.p_points = pPoints;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the 3D point table. For each descriptor it reads a ushort count followed by that
        /// many x, y, z ushort triples, which CreateMCG later turns into soundings. Each
        /// descriptor's 2D fields are cleared first, and the 3D array is attached only for a
        /// non-zero count.
        /// </summary>
        private static bool Read3dPointTable(BinaryReader br, ref CellInfoBlock CIB)
        {

            // The read 'n' is dependent on fo.geotype; if it is&15==8;
            // fo.geotype is a 3D geometry code and the 'n' is read;
            // n is an index; the pGeom is indexed from the CIB.point3d_descriptors
            if (CIB.npoint3d_descriptors == 0) return true;

            // Both the header count and the array length are tested; if either is 0, nothing is
            // read.
            if (CIB.point3d_descriptors.Length == 0) return true;


            for (int i = 0; i < CIB.point3d_descriptors.Length && !terminate; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                Geometry_descriptor g = CIB.point3d_descriptors[i];
                g.p_points = null;
                g.n_points = 0;

                ClassForms.formMarinePlotter.DoPendingEvents();
                ushort n = 0;
                // The count comes straight from the file; a count of 0 consumes only these two
                // bytes.
                if (!Read(br, ref n)) return false;
                if (n != 0)
                {
                    Cm93Point3D[] pPoints = new Cm93Point3D[n];
                    ushort x = 0;
                    ushort y = 0;
                    ushort z = 0;
                    for (int j = 0; j < n && !terminate; j++)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        if (!Read(br, ref x)) return false;
                        if (!Read(br, ref y)) return false;
                        if (!Read(br, ref z)) return false;
                        pPoints[j] = new Cm93Point3D { x = x, y = y, z = z };
                    }
                    g.n_points_3d = n;
                    g.p_points_3d = pPoints;
                }

            }
            return true;
        }

        /// <summary>
        /// Reads n_point2d_records x,y pairs in file order, replacing the entries that ReadHeader
        /// created. A POINT feature's index selects one of these, so the order must match the file.
        /// </summary>
        private static bool Read2dPointTable(BinaryReader br, ref CellInfoBlock CIB)
        {

            // The read 'n' is dependent on fo.geotype; if it is&15==1;
            // fo.geotype is a 2D geometry code and the 'n' is read;
            // n is an index; the pGeom is indexed from the CIB.p_point2d_records;
            if (CIB.n_point2d_records == 0)
            {
                return true;
            }

            if (CIB.p_point2d_records.Length == 0) return true;
            ushort x = 0;
            ushort y = 0;
            // records is the same array object as CIB.p_point2d_records, so storing into it
            // updates the cell directly.
            Cm93Point[] records = CIB.p_point2d_records;
            for (int i = 0; i < records.Length && !terminate; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (!Read(br, ref x)) return false;
                if (!Read(br, ref y)) return false;
                records[i] = new ClassCM93.Cm93Point { x = x, y = y };
                ClassForms.formMarinePlotter.DoPendingEvents();

            }
            return true;
        }

        /// <summary>
        /// ReadFeatureRecordTable
        ///     The read 'n' is dependent on fo.geotype; if it is&15==1;
        ///     fo.geotype is a 2D geometry code and the 'n' is read;
        ///     n is an index; the pGeom is indexed from the
        ///     CIB.p_point2d_records;
        ///     
        /// </summary>
        /// <param name="br"></param>
        /// <param name="CIB"></param>
        private static bool ReadFeatureRecordTable(BinaryReader br, ref CellInfoBlock CIB)
        {
            // Without feature records the stream is not read any further.
            if (CIB.nFeatureObjects == 0) return true;
            try
            {
                Vector_record_descriptor[] vector_record_descriptors;

                ushort n = 0;
                ushort n2;
                int s = 0;
                int l = 0;

                // Each record starts with an object type byte, a geometry type byte and a ushort
                // holding the record's total size in bytes. As each optional part is read, its
                // size is subtracted from n_attributes, so what remains is the length of the
                // attribute block. Example: a LINE of 3 segments with size 20 loses 8 bytes for
                // the segments and 5 for the fixed parts, leaving 7 attribute bytes.
                for (int i = 0; i < CIB.FeatureObjects.Length && !terminate; i++)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    byte otype = 0;
                    if (!Read(br, ref otype)) return false;
                    byte geotype = 0;
                    if (!Read(br, ref geotype)) return false;
                    ushort n_attributes = 0;
                    if (!Read(br, ref n_attributes)) return false;

                    FeatureObject foe = CIB.FeatureObjects[i];
                    foe.otype = otype;
                    foe.geotype = geotype;
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if (terminate) return false;

                    ushort count = 0;
                    // The low four bits give the geometry kind: 1 point, 2 line, 4 area, 8 3D
                    // point. The higher bits 16, 32, 64 and 128 flag optional parts, which are
                    // handled after the switch.
                    switch (geotype & 15)
                    {
                        // A ushort follows whose low 13 bits (mask 8191) index the 2D point table.
                        // Example: n = 0x2005 gives index 5. An index past the table is an error
                        // when the table has more than one entry; with a single entry it falls
                        // back to index 0.
                        case 1: // POINT
                            foe.n_geom_elements = 1;
                            point2dCount++;
                            // A cell with no 2D points stores no index, so none is read and
                            // nothing is subtracted.
                            if (CIB.p_point2d_records.Length != 0)
                            {
                                if (!Read(br, ref n)) return false;
                                s = n & 8191;
                                if (s >= CIB.p_point2d_records.Length)
                                {
                                    if (CIB.p_point2d_records.Length > 1)
                                    {
                                        errorPoint2dCount++;
                                        ClassErrors.Log("ClassCM93.ReadFeatureRecordTable POINT index error");
                                        break;
                                    }
                                    s = 0;
                                }
                                n_attributes -= 2;
                                foe.pGeometry = CIB.p_point2d_records[s];
                            }
                            break;
                        // A ushort segment count follows, then one ushort per segment. The low 13
                        // bits index a vector record, and the top 3 bits (n >> 13) are usage flags
                        // that BuildLines tests to reverse a segment. Example: n = 0x8003 uses
                        // vector record 3 with flags 4, so that segment is traversed backwards.
                        case 2: // LINE
                            lineCount++;
                            if (!Read(br, ref count)) return false;
                            if (count != 0)
                            {
                                l = 0;
                                vector_record_descriptors = new Vector_record_descriptor[count];
                                for (int i2 = 0; i2 < vector_record_descriptors.Length; i2++)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    vector_record_descriptors[i2] = new Vector_record_descriptor();
                                }
                                foe.n_geom_elements = count;
                                foe.pGeometry = vector_record_descriptors;
                                // The segment part takes count * 2 + 2 bytes: the count itself
                                // plus one ushort per segment. Example: 3 segments take 8 bytes.
                                n2 = (ushort)(count * 2 + 2);
                                n_attributes -= n2;
                                for (ushort j = 0; j < count && !terminate; j++)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    if (!Read(br, ref n)) return false;
                                    s = n & 8191;
                                    // A segment whose index is out of range is skipped without
                                    // advancing l. Accepted segments therefore fill the descriptor
                                    // array from the front, and unused trailing slots keep a null
                                    // geometry, which BuildLines passes over. With a single vector
                                    // record the index falls back to 0.
                                    if (s >= CIB.n_vector_records)
                                    {
                                        if (CIB.geometry_descriptors.Length > 1)
                                        {
                                            ClassErrors.Log("ClassCM93.ReadFeatureRecordTable LINE index error.");
                                            errorLineCount++;
                                            continue;
                                        }
                                        s = 0;
                                    }
                                    // l counts accepted segments only, so it is the next free slot
                                    // in the descriptor array.
                                    Vector_record_descriptor v = vector_record_descriptors[l];
                                    v.pGeom_Description = CIB.geometry_descriptors[s];
                                    v.segment_usage = (byte)(n >> 13);
                                    l++;
                                }
                            }
                            break;
                        case 4: // AREA, geometry is a LINE with implicit closing segment;
                            areaCount++;
                            if (!Read(br, ref count)) return false;
                            if (count != 0)
                            {
                                l = 0;
                                vector_record_descriptors = new Vector_record_descriptor[count];
                                for (int i2 = 0; i2 < vector_record_descriptors.Length; i2++)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    vector_record_descriptors[i2] = new Vector_record_descriptor();
                                }
                                foe.n_geom_elements = count;
                                foe.pGeometry = vector_record_descriptors;
                                n2 = (ushort)(count * 2 + 2);
                                n_attributes -= n2;
                                for (ushort j = 0; j < count && !terminate; j++)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    if (!Read(br, ref n)) return false;
                                    s = n & 8191;
                                    // For areas, an out-of-range index ends the segment loop at
                                    // once; there is no fallback to index 0.
                                    if (s >= CIB.geometry_descriptors.Length)
                                    {
                                        ClassErrors.Log("ClassCM93.ReadFeatureRecordTable AREA index error.");
                                        errorAreaCount++;
                                        break;
                                    }
                                    Vector_record_descriptor v2 = vector_record_descriptors[l];
                                    v2.pGeom_Description = CIB.geometry_descriptors[s];
                                    v2.segment_usage = (byte)(n >> 13);
                                    l++;
                                }
                            }
                            break;
                        // A ushort follows whose low 13 bits index point3d_descriptors, with the
                        // same single-entry fallback as the 2D point. The feature's geometry is
                        // the whole descriptor, so every 3D point in it becomes a sounding of this
                        // feature.
                        case 8: // POINT 3D
                            foe.n_geom_elements = 1;
                            point3dCount++;
                            if (CIB.point3d_descriptors.Length != 0)
                            {
                                if (!Read(br, ref n)) return false;
                                s = n & 8191;
                                if (s >= CIB.point3d_descriptors.Length)
                                {
                                    if (CIB.point3d_descriptors.Length > 1)
                                    {
                                        ClassErrors.Log("ClassCM93.ReadFeatureRecordTable 3D POINT index error");
                                        errorPoint3dCount++;
                                        break;
                                    }
                                    s = 0;
                                }
                                n_attributes -= 2;
                                foe.pGeometry = CIB.point3d_descriptors[s];
                            }
                            break;

                        // Kind 3 reads no geometry data, and neither does any low-bit value
                        // without a case.
                        case 3: // geometry indeterminate
                            break;
                    }
                    if (terminate)
                    {
                        return false;
                    }



                    // If contains related objects;
                    if ((foe.geotype & 16) == 16)
                    {
                        // Flag 16: a byte count of related objects, then one ushort per object,
                        // taking count * 2 + 1 bytes. The indices are read to advance the stream
                        // but are not stored. Example: 2 related objects take 5 bytes.
                        byte i2 = 0;
                        if (!Read(br, ref i2)) return false;
                        n2 = (ushort)(i2 * 2 + 1);
                        n_attributes -= n2;
                        foe.n_related_objects = i2;
                        for (int j = 0; j < i2 && !terminate; j++)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            if (!Read(br, ref n)) return false;
                            if (n >= CIB.FeatureObjects.Length) break;
                        }
                    }
                    if (terminate)
                    {
                        return false;
                    }
                    // Flag 32: a ushort whose low byte replaces n_related_objects; it takes 2
                    // bytes.
                    if ((foe.geotype & 32) == 32)
                    {
                        ushort n3 = 0;
                        if (!Read(br, ref n3)) return false;
                        n_attributes -= 2;
                        n3 = (byte)n3;
                        foe.n_related_objects = (byte)n3;
                        if (terminate)
                        {
                            return false;
                        }
                    }
                    // Flag 64 carries no data of its own here; only the stop request is tested.
                    if ((foe.geotype & 64) == 64)
                    {
                        if (terminate)
                        {
                            return false;
                        }
                    }
                    // Flag 128: a byte with the attribute count, then the attribute block. The
                    // block's length is what remains of n_attributes after removing 5 bytes for
                    // the type byte, the geometry byte, the size ushort and the count byte.
                    if ((foe.geotype & 128) == 128)
                    {
                        if (terminate)
                        {
                            return false;
                        }
                        byte value = 0;
                        if (!Read(br, ref value)) return false;
                        if (value > 0)
                        {
                            n_attributes -= 5;
                            foe.n_attributes = value;
                            // At this point n_attributes is a byte length, while foe.n_attributes
                            // holds the number of attributes. GetAttributes decodes that many and
                            // stops early if the block runs out.
                            foe.attributes_block = new byte[n_attributes];
                            if (!Read(br, ref foe.attributes_block, n_attributes)) return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as an index past an array end, abandons the remaining
                // features. Read then still builds an MCG from the records already filled.
                ClassErrors.Log(string.Format("ClassCM93.ReadFeatureRecordTable '{0}'", 0), e.Message);
                return false;
            }
            if (terminate) return false;
            return true;
        }

        /// <summary>
        /// Converts a 2D point by passing its grid coordinates to the ushort overload.
        /// </summary>
        private static void Transform(Cm93Point p, double trans_x, double trans_y, ref double lat, ref double lon,
            CellInfoBlock CIB)
        {
            Transform(p.x, p.y, trans_x, trans_y, ref lat, ref lon, CIB);
        }

        /// <summary>
        /// 3D points use the same horizontal transform. z is not used here; CreateMCG converts it
        /// to the sounding value separately.
        /// </summary>
        private static void Transform(Cm93Point3D p, double trans_x, double trans_y, ref double lat, ref double lon,
            CellInfoBlock CIB)
        {
            Transform(p.x, p.y, trans_x, trans_y, ref lat, ref lon, CIB);
        }

        /// <summary>
        /// Turns grid coordinates into latitude and longitude in degrees. The grid values are
        /// scaled into easting and northing with the rates and origins set by ReadHeader, and the
        /// trans offsets are subtracted; every caller in this class passes 0. The northing then
        /// goes through the inverse Mercator formula and the easting is divided by a fixed factor.
        /// A longitude above 180 sets spans180.
        /// </summary>
        private static void Transform(ushort x, ushort y, double trans_x, double trans_y, ref double lat, ref double lon,
            CellInfoBlock CIB)
        {

            double num = x * CIB.transform_x_rate + CIB.transform_x_origin;
            double num2 = y * CIB.transform_y_rate + CIB.transform_y_origin;
            num -= trans_x;
            num2 -= trans_y;
            // Inverse Mercator: lat = 2·atan(e^(y/R)) − π/2 in radians, then divided by DEGREE.
            // Example: y = 0 gives 2·atan(1) − π/2 = 0 degrees. Larger y gives latitudes that
            // approach 90 but never reach it.
            lat = (2.0 * System.Math.Atan(System.Math.Exp(num2 / CM93_semimajor_axis_meters)) - 1.5707963267948966) / DEGREE;
            lon = num / 111323.87156969607;
            // Only values beyond ±360 are reduced, and % keeps the sign: 370 becomes 10 and -370
            // becomes -10. A value such as 200 is left for the spans180 handling.
            if (lon < -360.0 || lon > 360.0)
            {
                lon %= 360.0;
            }
            // spans180 is set only here and cleared only by Read. Once one point lands past 180,
            // CreateMCG shifts every longitude it converts from then on by -360.
            if (lon > 180.0)
            {
                spans180 = true;
            }
        }

        /// <summary>
        /// Parses one '|'-separated object dictionary line into acronym, numeric code, type
        /// letters, count, description and attribute acronyms. It adds the entry to dicObjects by
        /// code and to dicIndexObjects by acronym. A line without any separator is rejected with
        /// false. A line that stops after the acronym, code, type or count field returns true
        /// without adding anything. A field that is not a number is logged and stored as 0.
        /// </summary>
        private static bool AddDictionaryObject(string line)
        {
            // <acronym>|<6-digit object code>|<character code O|P|L|A>|<max. coordinates record counter>|
            // <definition>|<attrib acronym #1>| …  |<attrib acronym #n>|<character code>
            // AIRARE|372506|L||Airport/Airfield|
            string Line = line;
            int index = line.IndexOf('|');
            if (index <= -1)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... no separator '|' in: '{0}'", 0), line);
                return false;
            }

            // Get the acronym
            string acronym = line.Substring(0, index);
            // Each step cuts the consumed field and its separator off line, so the next IndexOf
            // finds the following field.
            line = line.Substring(index + 1);

            // Get the code
            if ((index = line.IndexOf('|')) <= -1) return true;
            uint code = 0;
            try
            {
                // Convert.ToUInt32 fails on an empty or non-numeric field. The failure is logged,
                // the code stays 0, and parsing goes on.
                code = Convert.ToUInt32(line.Substring(0, index));
            }
            catch (Exception e)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... code: {0}\r\n{1}", 0, 1), Line, e.Message);
            }
            line = line.Substring(index + 1);

            // Get the type
            if ((index = line.IndexOf('|')) <= -1) return true;
            string s = line.Substring(0, index);
            line = line.Substring(index + 1);

            // Get the count
            if ((index = line.IndexOf('|')) <= -1) return true;
            uint count = 0;
            try
            {
                // Example from the format above: 'AIRARE|372506|L||Airport/Airfield|' has an empty
                // count field. The conversion fails, the failure is logged and count stays 0; the
                // description is 'Airport/Airfield' and there are no attributes.
                count = Convert.ToUInt32(line.Substring(0, index));
            }
            catch (Exception e)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
            }
            line = line.Substring(index + 1);

            // Get the description
            string description = "";
            List<string> attributes = new List<string>();

            // The description is taken only when another '|' follows it. Otherwise description
            // stays empty and no attributes are read.
            if ((index = line.IndexOf('|')) > -1)
            {
                description = line.Substring(0, index);
                line = line.Substring(index + 1);

                // Get the attributes
                while (!string.IsNullOrWhiteSpace(line))
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if ((index = line.IndexOf('|')) > -1)
                    {
                        string attribute = line.Substring(0, index);
                        line = line.Substring(index + 1);
                        attributes.Add(attribute);
                    }
                    else if (!string.IsNullOrWhiteSpace(line))
                    {
                        attributes.Add(line);
                        line = "";
                    }
                }

            }

            // Add the data object to the dictionaries
            ClassCM93DicDataObject dic = new ClassCM93DicDataObject()
            {
                acronym = acronym,
                code = code,
                type = s,
                count = count,
                description = description,
                attributes = attributes
            };
            // SortedDictionary.Add throws on a duplicate code or acronym. The exception is not
            // caught here; it reaches LoadObjectDictionary, which stops the whole load and returns
            // false.
            dicObjects.Add(code, dic);
            dicIndexObjects.Add(acronym, code);
            return true;
        }

        /// <summary>
        /// Parses one attribute dictionary line into acronym, code and type name, then passes the
        /// remaining text, the limits, to the handler for that type, which stores the entry. Unlike
        /// the object parser, a missing code separator is a failure here. A type name that matches
        /// no handler is logged and the line is rejected.
        /// </summary>
        private static bool AddDictionaryAttribute(string line)
        {
            // ACHARE|302501|aSTRING|
            // CATACH|302501|aBYTE|1,5|
            // CATOFP|302509|aLIST|1,9|
            // CATLAM|312527|aWORD10|0,9.9999|
            // NDAVAL|399999|aLONG|0000,999998|
            // VERDLX|313005|aFLOAT|0,99999|
            // VERDLX|313005|aFLOAT|0.0,99999.9999|

            string Line = line;

            int index = line.IndexOf('|');
            if (index <= -1)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... no separator '|' in: '{0}'", 0), line);
                return false;
            }

            // Get the acronym
            string acronym = line.Substring(0, index);
            line = line.Substring(index + 1);

            // Get the code
            if ((index = line.IndexOf('|')) <= -1)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... no separator '|' in: '{0}'", 0), line);
                return false;
            }
            uint code = 0;
            try
            {
                // A bad code is logged and left at 0, and parsing continues with it.
                code = Convert.ToUInt32(line.Substring(0, index));
            }
            catch (Exception e)
            {
                ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... code: {0}\r\n{1}", 0, 1), Line, e.Message);
            }

            // Get the type
            string s = line.Substring(index + 1);
            // The type is the field after the code; whatever follows the next '|' is the limits
            // text for the handler. Example: 'CATACH|302501|aBYTE|1,5|' gives type 'aBYTE' and
            // limits '1,5|', while 'ACHARE|302501|aSTRING|' gives 'aSTRING' and empty limits.
            if ((index = s.IndexOf('|')) > -1)
            {
                line = s.Substring(index + 1);
                s = s.Substring(0, index);
            }
            else line = "";

            // Type names are matched exactly and case-sensitively. Each handler adds the entry to
            // both dicAttributes and dicIndexAttributes and returns its own success flag.
            if (s == "aSTRING") return ProcessTypeString(acronym, code);
            else if (s == "aBYTE") return ProcessTypeByte(acronym, code, line, Line);
            else if (s == "aWORD10") return ProcessTypeWord10(acronym, code, line, Line);
            else if (s == "aLIST") return ProcessTypeList(acronym, code, line, Line);
            else if (s == "aLONG") return ProcessTypeLong(acronym, code, line, Line);
            else if (s == "aFLOAT") return ProcessTypeFloat(acronym, code, line, Line);
            else if (s == "aNotUsed") return ProcessTypeNotUsed(acronym, code, line, Line);
            else if (s == "aCMPLX") return ProcessTypeCmplx(acronym, code, line, Line);

            // Reached only for a type name that matches no handler.
            ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... no separator '|' in: '{0}'", 0), line);
            return false;
        }
        /// <summary>
        /// Joins a LINE or AREA feature's segments into lists of grid points. Each segment's points
        /// are appended in stored order, or in reverse when flag 4 of its usage bits is set, so
        /// consecutive segments chain end to start. A list is closed off, and a new one started,
        /// whenever its first and last points coincide, so an area with several rings yields one
        /// list per ring. Whatever is still open at the end becomes the final list.
        /// </summary>
        private static List<List<Cm93Point>> BuildLines(FeatureObject fo, CellInfoBlock CIB)
        {
            Vector_record_descriptor[] lines = (Vector_record_descriptor[])fo.pGeometry;
            List<List<Cm93Point>> Lines = new List<List<Cm93Point>>();
            List<Cm93Point> line = new List<Cm93Point>();
            foreach (Vector_record_descriptor vrd in lines)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                // A stop request returns the lists built so far; callers test terminate right
                // after the call.
                if (terminate) return Lines;
                Geometry_descriptor gd = vrd.pGeom_Description;
                if (gd != null)
                {
                    int s = vrd.segment_usage;
                    Cm93Point[] points = gd.p_points;
                    int i = 0;
                    // Flag 4 of the usage bits is the top bit of the index ushort read in
                    // ReadFeatureRecordTable. When it is clear, the points are appended first to
                    // last.
                    if ((s & 4) == 0)
                    {
                        try
                        {
                            for (i = 0; i < gd.n_points; i++)
                            {
                                ClassForms.formMarinePlotter.DoPendingEvents();
                                // Points are copied, so the returned lists never share objects
                                // with the CIB descriptors.
                                Cm93Point p = new Cm93Point { x = points[i].x, y = points[i].y };
                                line.Add(p);
                            }
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Log(string.Format("ClassCM93.BuildLines forward: {0}j {1}max, {2}", i, gd.n_points, e.Message));
                        }
                    }
                    else if ((s & 4) == 4)
                    {
                        try
                        {
                            // When the flag is set, the record is appended last point first, so a
                            // segment stored in the other direction still joins the end of the
                            // previous one.
                            for (i = gd.n_points - 1; i > -1; i--)
                            {
                                ClassForms.formMarinePlotter.DoPendingEvents();
                                Cm93Point p = new Cm93Point { x = points[i].x, y = points[i].y };
                                line.Add(p);
                            }
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Log(string.Format("ClassCM93.BuildLines backward: {0}j {1}max, {2}", i, gd.n_points, e.Message));
                        }
                    }
                    // The open list is closed off when its first and last grid points are equal.
                    // Example: an area whose segments trace two separate rings gives two lists,
                    // each ending where it began. The endpoint shared by two segments appears
                    // twice in a row, and CreateMCG merges those repeats when it builds node
                    // lists.
                    if (line.Count > 0)
                    {
                        int c = line.Count - 1;
                        Cm93Point p1 = line[0];
                        Cm93Point p2 = line[c];
                        if (p1.x == p2.x && p1.y == p2.y)
                        {
                            Lines.Add(line);
                            line = new List<Cm93Point>();
                        }
                    }
                }
            }
            // A list that never closed, as for most line features, is returned as the last item.
            if (line.Count > 0) Lines.Add(line);
            return Lines;
        }

        /// <summary>
        /// Turns an ordered node list into line items. Runs of nodes that follow an existing chain,
        /// forwards or backwards, are replaced by a chain reference, and other nodes stay as single
        /// items. nodeChainList, filled by CreateMCG's chain pass, lists the chains that pass
        /// through each node. The first chain that matches at least one following node wins, and i
        /// then jumps past the matched run.
        /// </summary>
        private static List<ClassMcgLineItem> BuildLineItems(ClassMcgData a, List<ClassMcgNode> Nodes)
        {
            List<ClassMcgLineItem> LIs = new List<ClassMcgLineItem>(); // line items
            if (Nodes.Count == 0) return LIs;

            ClassMcgChainReference cr = null;
            int i = 0;
            while (i < Nodes.Count)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                ClassMcgNode n = Nodes[i];
                // nodeChainList holds only nodes met in CreateMCG's chain pass. A node added later
                // for a point or a line has no entry and stays a plain item.
                if (nodeChainList.ContainsKey(n))
                {
                    // Chains are tried in the order they were linked to the node, and only the
                    // first position of the node in each chain is tried.
                    foreach (var c in nodeChainList[n])
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();

                        // find the node in the chain nodes
                        for (int j = 0; j < c.Nodes.Count; j++)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            if (n == c.Nodes[j]) // found the node/chain xref
                            {
                                // The forward match is tried first; the reverse match is tried
                                // only when the forward one finds no following node.
                                if ((cr = GetForwardChainReference(Nodes, ref i, c, j)) != null) break;

                                cr = GetReverseChainReference(Nodes, ref i, c, j);
                                break;
                            }
                        }
                        if (cr != null) break;
                    }
                }
                // With no chain matched, the node is added on its own and the index moves by one;
                // otherwise the helper has already moved i past the run. Example: nodes A, B, C,
                // D, with a chain B, C, D, E and no chain at A, give the items A and a reference
                // running from B to D.
                if (cr == null)
                {
                    LIs.Add(n);
                    i++;
                }
                else
                {
                    LIs.Add(cr);
                    cr = null;
                }
            }
            return LIs;
        }

        /// <summary>
        /// Walks Nodes from i + 1 and the chain from j + 1 in step for as long as they match. It
        /// stops at the end of either list, at a mismatch, or when the chain comes back to its
        /// start node. If at least one node matched, i moves past the matched run and the reference
        /// spans from chain node j to the last matched chain node. Example: Nodes B, C, D with i at
        /// B, and a chain B, C, D, E with j = 0, give a reference from B to D and i = 3.
        /// </summary>
        private static ClassMcgChainReference GetForwardChainReference(List<ClassMcgNode> Nodes, ref int i, ClassMcgChain chain, int j)
        {// compare nodes forward
            int f = j;
            int l = -1; // last node id
            int i1 = i + 1; // node index ahead
            int j1 = j + 1; // chain node index ahead
            int count = 0;
            while (i1 < Nodes.Count && j1 < chain.Nodes.Count)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                // The second test stops the walk when the chain returns to the node it started
                // from, so a closed chain is not followed round a second time.
                if (Nodes[i1] != chain.Nodes[j1] || chain.Nodes[f] == chain.Nodes[j1]) break;
                l = j1++;
                count++;
                i1++;
            }
            // A single shared node gives no reference and stays a plain item.
            if (count < 1) return null;

            // i is set just past the last matched node, so the caller continues with the node that
            // follows the run.
            i = i1; // new index 
            return new ClassMcgChainReference(chain, chain.Nodes[f], chain.Nodes[l]);
        }

        /// <summary>
        /// Same walk as the forward version, but along the chain toward its first node, for node
        /// paths that traverse a chain backwards. The reference then runs from chain node j down to
        /// the last matched node, so its end comes before its start in chain order.
        /// </summary>
        private static ClassMcgChainReference GetReverseChainReference(List<ClassMcgNode> Nodes, ref int i, ClassMcgChain chain, int j)
        {
            int f = j;
            int l = -1; // last node id
            int i1 = i + 1; // node index ahead
            int j1 = j - 1; // chain node index ahead
            int count = 0;
            while (i1 < Nodes.Count && -1 < j1)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (Nodes[i1] != chain.Nodes[j1] || chain.Nodes[f] == chain.Nodes[j1]) break;
                l = j1--;
                count++;
                i1++;
            }
            if (count < 1) return null;

            i = i1; // new index 
            return new ClassMcgChainReference(chain, chain.Nodes[f], chain.Nodes[l]);
        }


        /// <summary>
        /// Recording attributes that are not allowed is important for debugging.  Some
        /// attributes are not allowed because MCG is absolutely lacking a capability.
        /// </summary>
        private static void AttributeNotAllowed(string acronym, string value)
        {
            // RECDAT and RECIND are keyed by acronym alone, so all their values are counted under
            // one entry that holds the first value seen. Other attributes are keyed by acronym
            // plus value, so each distinct value gets its own count.
            if (acronym == "RECDAT" ||
                acronym == "RECIND")
            {
                if (cm93AttributesNotAllowed.ContainsKey(acronym))
                {
                    cm93AttributesNotAllowed[acronym].count++;
                    return;
                }
                cm93AttributesNotAllowed.Add(acronym, new ClassCM93AttributeNotAllowed(acronym, value));
                return;
            }
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93AttributesNotAllowed.ContainsKey(acronym + value))
            {
                cm93AttributesNotAllowed[acronym + value].count++;
                return;
            }
            cm93AttributesNotAllowed.Add(acronym + value, new ClassCM93AttributeNotAllowed(acronym, value));
        }

        /// <summary>
        /// Record attributes that are not processed are collected -- they may be of little consequence.
        /// </summary>
        /// <param name="acronym">The CM93 attribute acronyme</param>
        /// <param name="value">The CM93 attribute value</param>
        private static void AttributeNotProcessed(string acronym, string value)
        {
            // Keyed by acronym plus value, so each distinct value of an attribute is counted
            // separately. An empty acronym is not recorded.
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93AttributesNotProcessed.ContainsKey(acronym + value))
            {
                cm93AttributesNotProcessed[acronym + value].count++;
                return;
            }
            cm93AttributesNotProcessed.Add(acronym + value, new ClassCM93AttributeNotProcessed(acronym, value));
        }

        /// <summary>
        /// Record CM93 objects encountered that are not in the CM93 dictionary.
        /// </summary>
        /// <param name="code">object code</param>
        private static void UnknownObjectCode(uint code)
        {
            // Counts each object code missing from dicObjects, keyed by the code itself.
            // WriteSummaryUnknownObjectCodes reports them at the end of a cell.
            if (cm93UnknownObjectCodes.ContainsKey(code))
            {
                cm93UnknownObjectCodes[code].count++;
                return;
            }
            cm93UnknownObjectCodes.Add(code, new ClassCM93UnknownObjectCode(code));
        }

        /// <summary>
        /// Record the CM93 object not allowed by ClassObject.IsAllowed
        /// </summary>
        /// <param name="acronym">The CM93 type as an acronym</param>
        private static void ObjectNotAllowed(string acronym)
        {
            // Counts refused object acronyms, one entry per acronym; empty acronyms are not
            // recorded.
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93ObjectsNotAllowed.ContainsKey(acronym))
            {
                cm93ObjectsNotAllowed[acronym].count++;
                return;
            }
            cm93ObjectsNotAllowed.Add(acronym, new ClassCM93ObjectNotAllowed(acronym));
        }

        /// <summary>
        /// Keyed by acronym plus geometry word, so the same object is counted separately as a
        /// point, a line and an area.
        /// </summary>
        private static void ObjectNotProcessed(string type, string acronym)
        {
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93ObjectsNotProcessed.ContainsKey(acronym + type))
            {
                cm93ObjectsNotProcessed[acronym + type].count++;
                return;
            }
            cm93ObjectsNotProcessed.Add(acronym + type, new ClassCM93ObjectNotProcessed(acronym, type));
        }

        /// <summary>
        /// Keyed by old acronym plus geometry word. newName is taken from the first call for that
        /// key; later calls only raise the count.
        /// </summary>
        private static void ObjectChanged(string type, string acronym, string newName)
        {
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93ObjectsChanged.ContainsKey(acronym + type))
            {
                cm93ObjectsChanged[acronym + type].count++;
                return;
            }
            cm93ObjectsChanged.Add(acronym + type, new ClassCM93ObjectChanged(acronym, type, newName));
        }

        /// <summary>
        /// Keyed by acronym and geometry only. Later calls with a different attribute or value only
        /// raise the count, so the entry shows what the first call passed.
        /// </summary>
        private static void ObjectAttributeChanged(string type, string acronym, string newName, string attribute, string value)
        {
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93ObjectAttributesChanged.ContainsKey(acronym + type))
            {
                cm93ObjectAttributesChanged[acronym + type].count++;
                return;
            }
            cm93ObjectAttributesChanged.Add(acronym + type,
                                new ClassCM93ObjectAttributeChanged(acronym, type, newName, attribute, value));
        }

        /// <summary>
        /// Keyed by old name plus the mapped value, so each mapped value is counted separately.
        /// newName comes from the first call for that key.
        /// </summary>
        private static void AttributeChanged(string acronym, string newName, string value)
        {
            if (string.IsNullOrWhiteSpace(acronym)) return;
            if (cm93AttributesChanged.ContainsKey(acronym + value))
            {
                cm93AttributesChanged[acronym + value].count++;
                return;
            }
            cm93AttributesChanged.Add(acronym + value, new ClassCM93AttributeChanged(acronym, newName, value));
        }

        /// <summary>
        /// Logs one line per unknown object code with its count. A built-in description is added
        /// for the codes the switch lists.
        /// </summary>
        private static void WriteSummaryUnknownObjectCodes()
        {
            foreach (var acronym in cm93UnknownObjectCodes.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                ClassCM93UnknownObjectCode obj = cm93UnknownObjectCodes[acronym];
                string description = "";
                // Each description follows the object dictionary line layout that
                // AddDictionaryObject reads: acronym, code, type letters, count and name. A code
                // not listed is logged with an empty description.
                switch (obj.code)
                {
                    case 180: description = "CHAEDG|180|C|10|Channel edge"; break;
                    case 181: description = "DPWTRT|181|C|10|Deep water route"; break;
                    case 182: description = "DEFWAT|182|C|10|Defined water"; break;
                    case 183: description = "HARBOR|183|C|10|Harbour"; break;
                    case 185: description = "LITHOU|185|C|10|Lighthouse"; break;
                    case 186: description = "MORTRO|186|C|10|Mooring trot"; break;
                    case 187: description = "NAMFLO|187|C|10|Navigation markcase, afloat"; break;
                    case 188: description = "NAMFIX|188|C|10|Navigation markcase, fixed"; break;
                    case 184: description = "RANGES|184|C|10|Range system"; break;
                    case 189: description = "TSSSYS|189|C|10|Traffic Separation Scheme System"; break;
                    case 194: description = "$AREAS|194|A|5|Cartographic area"; break;
                    case 193: description = "$LINES|193|L|7|Cartographic line"; break;
                    case 192: description = "$CSYMB|192|P|8|Cartographic symbol"; break;
                    case 190: description = "$CLOLN|190|L|7|Closing line"; break;
                    case 191: description = "$COMPS|191|P|8|Compass"; break;
                    case 216: description = "$NTEXT|216|P|8|National Character Set Text"; break;
                    case 195: description = "$SHABL|195|A|5|Shallow water blue"; break;
                    case 196: description = "$TEXTS|196|P|8|Text"; break;
                    case 197: description = "_cmapl|197|L|7|Linecase, generic"; break;
                    case 198: description = "_texto|198|P|8|Text"; break;
                    case 199: description = "_slgto|199|P|8|Navigational aidcase, generic"; break;
                    case 200: description = "_boygn|200|P|8|Buoycase, generic"; break;
                    case 202: description = "_cmapa|202|LA|4|Areacase, generic"; break;
                    case 203: description = "_bcngn|203|P|8|Beaconcase, generic"; break;
                    case 217: description = "_m_sor|217|A|0|Source of data"; break;
                }

                ClassErrors.Log(string.Format("ClassCM93.ReadHeader: unknown object code {0} '{1}' [{2}]",
                    obj.code, description, obj.count));
            }

        }

        /// <summary>
        /// Logs one line per refused acronym with the number of times it was met.
        /// </summary>
        private static void WriteSummaryObjectsNotAllowed()
        {
            foreach (var acronym in cm93ObjectsNotAllowed.Keys)
            {
                ClassCM93ObjectNotAllowed obj = cm93ObjectsNotAllowed[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryObjectsNotAllowed: object {0} [{1}] not allowed",
                    obj.acronym, obj.count));
            }

        }

        /// <summary>
        /// Logs each acronym and geometry pair that was skipped as not processed, with its count.
        /// </summary>
        private static void WriteSummaryObjectsNotProcessed()
        {
            foreach (var acronym in cm93ObjectsNotProcessed.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var cm93ObjectNotProcessed = cm93ObjectsNotProcessed[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryObjectsNotProcessed: {0} object {1} [{2}] not processed",
                    cm93ObjectNotProcessed.type, cm93ObjectNotProcessed.acronym, cm93ObjectNotProcessed.count));
            }
        }

        /// <summary>
        /// Logs each refused attribute with the value or values recorded and the count.
        /// </summary>
        private static void WriteSummaryAttributesNotAllowed()
        {
            foreach (var acronym in cm93AttributesNotAllowed.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var item = cm93AttributesNotAllowed[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryAttributesNotAllowed: attribute {0} {1} [{2}] not allowed",
                    item.acronym, item.value, item.count));
            }
        }

        /// <summary>
        /// Logs each attribute and value pair that was dropped as not processed, with its count.
        /// </summary>
        private static void WriteSummaryAttributesNotProcessed()
        {
            foreach (var acronym in cm93AttributesNotProcessed.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var item = cm93AttributesNotProcessed[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryAttributesNotProcessed: attribute {0} {1} [{2}] not processed",
                    item.acronym, item.value, item.count));
            }
        }

        /// <summary>
        /// Logs each object rename that also added a category attribute, with the attribute and
        /// value from its first occurrence.
        /// </summary>
        private static void WriteSummaryObjectAttributesChanged()
        {
            foreach (var acronym in cm93ObjectAttributesChanged.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var item = cm93ObjectAttributesChanged[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryObjectAttributesChanged: {0} objects {1} changed to {2} {3} {4} [{5}]", item.type, item.acronym, item.newName, item.attribute, item.value, item.count));
            }
        }

        /// <summary>
        /// Logs each attribute rename with the mapped value and its count.
        /// </summary>
        private static void WriteSummaryAttributesChanged()
        {
            foreach (var acronym in cm93AttributesChanged.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var item = cm93AttributesChanged[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryAttributesChanged: attribute {0} changed to {1} {2} [{3}]", item.acronym, item.newName, item.value, item.count));
            }
        }

        /// <summary>
        /// Logs each plain object rename with the new acronym and its count.
        /// </summary>
        private static void WriteSummaryObjectsChanged()
        {
            foreach (var acronym in cm93ObjectsChanged.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                var item = cm93ObjectsChanged[acronym];
                ClassErrors.Log(string.Format("ClassCM93.WriteSummaryObjectsChanged: {0} objects {1} changed to {2} [{3}]", item.type, item.acronym, item.newName, item.count));
            }
        }

        /// <summary>
        /// Logs the collected tallies in a fixed order: changes first, then items not processed,
        /// then items not allowed, then unknown object codes. It only reads the dictionaries;
        /// CreateMCG clears all eight at its start.
        /// </summary>
        private static void WriteSummary()
        {
            WriteSummaryObjectAttributesChanged();
            WriteSummaryAttributesChanged();
            WriteSummaryObjectsChanged();

            WriteSummaryAttributesNotProcessed();
            WriteSummaryObjectsNotProcessed();

            WriteSummaryAttributesNotAllowed();
            WriteSummaryObjectsNotAllowed();

            WriteSummaryUnknownObjectCodes();

        }

        /// <summary>
        /// String attributes carry no limits. The entry only records the type, so that
        /// GetAttributes reads a zero-terminated string for this code.
        /// </summary>
        private static bool ProcessTypeString(string acronym, uint code)
        {
            ClassCM93AttrString type = new ClassCM93AttrString();
            ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
            {
                acronym = acronym,
                code = code,
                type = type
            };

            dicAttributes.Add(code, dic);
            dicIndexAttributes.Add(acronym, code);
            return true;
        }

        /// <summary>
        /// Reads 'min,max' byte limits. The min must be a single character before the comma, so
        /// '1,5' passes while '10,20' fails. A trailing '|' is trimmed from the max before it is
        /// converted. Without a comma no entry is added and false is returned.
        /// </summary>
        private static bool ProcessTypeByte(string acronym, uint code, string line, string Line)
        {
            // Get the min limit
            int index;
            // A comma at position 0 leaves an empty min, which Convert.ToByte rejects, so the line
            // fails.
            if ((index = line.IndexOf(',')) > -1)
            {
                if (index > 1)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... invalid byte {0} size {1}", Line, index));
                    return false;
                }

                byte min = 0;
                try
                {
                    min = Convert.ToByte(line.Substring(0, index));
                }
                catch (Exception e)
                {
                    ClassErrors.Log("ClassCM93.AddDictionaryObject ... byte min: " + Line + "\r\n" + e.Message);
                    return false;
                }
                // line now holds the max and any trailing '|', which TrimEnd removes before
                // parsing.
                line = line.Substring(index + 1);

                // Get the max limit
                if (index > 1)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... invalid byte {0} size {1}", Line, index));
                    return false;
                }
                byte max = 0;
                try
                {
                    max = Convert.ToByte(line.TrimEnd('|'));
                }
                catch (Exception e)
                {
                    ClassErrors.Log("ClassCM93.AddDictionaryObject ... byte max: " + Line + "\r\n" + e.Message);
                    return false;
                }

                // Add the limits
                ClassCM93AttrByte type = new ClassCM93AttrByte()
                {
                    min = min,
                    max = max
                };
                ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
                {
                    acronym = acronym,
                    code = code,
                    type = type
                };
                // Both maps are updated. A duplicate code or acronym makes Add throw, and that
                // ends LoadAttributeDictionary.
                dicAttributes.Add(code, dic);
                dicIndexAttributes.Add(acronym, code);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parses 'min,max' as unsigned 32-bit values and stores them as long. Example:
        /// '0000,999998|' gives min 0 and max 999998. A value that is negative or not a number
        /// fails the line.
        /// </summary>
        private static bool ProcessTypeLong(string acronym, uint code, string line, string Line)
        {
            int index;

            // Get the min limit
            if ((index = line.IndexOf(',')) > -1)
            {
                long min = 0;
                try
                {
                    min = Convert.ToUInt32(line.Substring(0, index));
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }
                line = line.Substring(index + 1);

                // Get the max limit
                long max = 0;
                try
                {
                    max = Convert.ToUInt32(line.TrimEnd('|'));
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }

                // Add the limits
                ClassCM93AttrLong type = new ClassCM93AttrLong()
                {
                    min = min,
                    max = max
                };
                ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
                {
                    acronym = acronym,
                    code = code,
                    type = type
                };
                dicAttributes.Add(code, dic);
                dicIndexAttributes.Add(acronym, code);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The trailing '|' is trimmed first. Both limits are then parsed with the invariant
        /// culture, so '0.0,99999.9999' works whatever the system's decimal separator.
        /// GetAttributes uses the max as the offset for depth values.
        /// </summary>
        private static bool ProcessTypeFloat(string acronym, uint code, string line, string Line)
        {
            int index;

            // Get the min limit
            line = line.TrimEnd('|');
            if ((index = line.IndexOf(',')) > -1)
            {
                // Get the min
                float min = 0;
                try
                {
                    min = float.Parse(line.Substring(0, index), CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }
                line = line.Substring(index + 1);

                // Get the max 
                float max = 0;
                try
                {
                    max = float.Parse(line, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }

                // Add the limits
                ClassCM93AttrFloat type = new ClassCM93AttrFloat()
                {
                    min = min,
                    max = max
                };
                ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
                {
                    acronym = acronym,
                    code = code,
                    type = type
                };
                dicAttributes.Add(code, dic);
                dicIndexAttributes.Add(acronym, code);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Parsed the same way as the float type. GetAttributes reads a WORD10 value as a plain
        /// 2-byte unsigned number and does not use these limits.
        /// </summary>
        private static bool ProcessTypeWord10(string acronym, uint code, string line, string Line)
        {
            int index;

            // Get the min limit
            line = line.TrimEnd('|');
            if ((index = line.IndexOf(',')) > -1)
            {
                // Get the min
                float min = 0;
                try
                {
                    min = float.Parse(line.Substring(0, index), CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }
                line = line.Substring(index + 1);

                // Get the max 
                float max = 0;
                try
                {
                    max = float.Parse(line, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... count: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }

                // Add the limits
                ClassCM93AttrWord10 type = new ClassCM93AttrWord10()
                {
                    min = min,
                    max = max
                };
                ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
                {
                    acronym = acronym,
                    code = code,
                    type = type
                };
                dicAttributes.Add(code, dic);
                dicIndexAttributes.Add(acronym, code);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records only the type, so that GetAttributes skips the attribute's one value byte; the
        /// limits text is ignored.
        /// </summary>
        private static bool ProcessTypeNotUsed(string acronym, uint code, string _, string __)
        {
            ClassCM93AttrNotUsed type = new ClassCM93AttrNotUsed();
            ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
            {
                acronym = acronym,
                code = code,
                type = type
            };
            dicAttributes.Add(code, dic);
            dicIndexAttributes.Add(acronym, code);
            return true;
        }

        /// <summary>
        /// Parses 'min,max' as unsigned numbers. GetAttributes reads at most max - min list bytes
        /// and stops at any byte above max. Example: '1,9|' allows up to 8 list entries.
        /// </summary>
        private static bool ProcessTypeList(string acronym, uint code, string line, string Line)
        {
            int index;

            // Get the min limit
            if ((index = line.IndexOf(',')) > -1)
            {
                // Get the min int limit
                uint min;
                try
                {
                    min = Convert.ToUInt32(line.Substring(0, index));
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... byte min: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }
                line = line.Substring(index + 1);

                // Get the max int limit
                uint max;
                try
                {
                    max = Convert.ToUInt32(line.TrimEnd('|'));
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.AddDictionaryObject ... byte max: {0}\r\n{1}", 0, 1), Line, e.Message);
                    return false;
                }

                // Add the limits
                ClassCM93AttrList t = new ClassCM93AttrList()
                {
                    min = min,
                    max = max
                };
                ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
                {
                    acronym = acronym,
                    code = code,
                    type = t
                };
                dicAttributes.Add(code, dic);
                dicIndexAttributes.Add(acronym, code);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Records only the type; GetAttributes then takes the rest of the attribute block as the
        /// complex value.
        /// </summary>
        private static bool ProcessTypeCmplx(string acronym, uint code, string _, string __)
        {
            ClassCM93AttrCmplx type = new ClassCM93AttrCmplx();
            ClassCM93DicDataAttribute dic = new ClassCM93DicDataAttribute()
            {
                acronym = acronym,
                code = code,
                type = type
            };
            dicAttributes.Add(code, dic);
            dicIndexAttributes.Add(acronym, code);
            return true;
        }

        /// <summary>
        /// Decodes fo.n_attributes attributes from the block into the sounding's attribute map. j
        /// is the shared read position that each single-attribute call advances. Each call uses at
        /// least the code byte, so the loop always moves forward. A failure in one attribute is
        /// logged and the loop goes on from wherever j was left.
        /// </summary>
        private static void GetAttributes(ClassMcgSounding sounding, FeatureObject fo)
        {
            SortedDictionary<ushort, ClassAttribute> attributes = sounding.attributes;
            for (int i = 0, j = 0; i < fo.n_attributes && j < fo.attributes_block.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    GetAttributes(fo, sounding.acronym, ref j, ref attributes);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes Sounding {0} {1}: {2}", sounding.fid,
                        sounding.acronym, e.Message));
                }
            }
        }

        /// <summary>
        /// Same loop as the sounding overload, filling the point's attribute map.
        /// </summary>
        private static void GetAttributes(ClassMcgPoint point, FeatureObject fo)
        {
            SortedDictionary<ushort, ClassAttribute> attributes = point.attributes;
            for (int i = 0, j = 0; i < fo.n_attributes && j < fo.attributes_block.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    GetAttributes(fo, point.acronym, ref j, ref attributes);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes Point {0} {1}: {2}", point.fid,
                        point.acronym, e.Message));
                }
            }
        }

        /// <summary>
        /// Same loop for one MCG line. CreateMCG calls it once for each list that BuildLines
        /// returns, so every line of a feature decodes the block from the start.
        /// </summary>
        private static void GetAttributes(ClassMcgLine line, FeatureObject fo)
        {
            SortedDictionary<ushort, ClassAttribute> attributes = line.attributes;
            for (int i = 0, j = 0; i < fo.n_attributes && j < fo.attributes_block.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    GetAttributes(fo, line.acronym, ref j, ref attributes);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes Line {0} {1}: {2}", line.fid,
                        line.acronym, e.Message));
                }
            }
        }

        /// <summary>
        /// Same loop as the other overloads. After each successfully decoded attribute, it also
        /// makes sure DRVAL1 is not greater than DRVAL2 by swapping their values.
        /// </summary>
        private static void GetAttributes(ClassMcgArea area, FeatureObject fo)
        {
            SortedDictionary<ushort, ClassAttribute> attributes = area.attributes;
            for (int i = 0, j = 0; i < fo.n_attributes && j < fo.attributes_block.Length; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                try
                {
                    // When an attribute fails, the depth check is skipped for that round.
                    if (!GetAttributes(fo, area.acronym, ref j, ref attributes))
                    {
                        continue;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes Area {0} {1}: {2}", area.fid,
                        area.acronym, e.Message));
                    continue;
                }

                // Ensure that the DRVAL1 is never greater than DRVAL2; This is a shortcoming of CM93
                // with manifests as zero-length depth contours.
                ClassAttribute drval1 = null;
                ClassAttribute drval2 = null;
                // Looks up DRVAL1 and DRVAL2 by their MCG codes; the search stops once both are
                // found.
                foreach (var key in attributes.Keys)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    ClassAttribute a = attributes[key];
                    if (key == ClassAttributes.GetCode("DRVAL1"))
                    {
                        drval1 = a;
                    }
                    else if (key == ClassAttributes.GetCode("DRVAL2"))
                    {
                        drval2 = a;
                    }
                    if (drval1 != null && drval2 != null) break;
                }
                // A missing or blank DRVAL1 is compared as -1, and a missing or blank DRVAL2 as
                // DRVAL1 + 0.01, so a lone DRVAL1 never triggers a swap. These defaults are only
                // compared and are not added to the map.
                if (drval1 == null || string.IsNullOrWhiteSpace(drval1.value))
                    drval1 = new ClassAttribute("DRVAL1", "-1");
                float v1;
                try
                {
                    v1 = float.Parse(drval1.value, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes ... v1 '{0}': {1}", 0, 1),
                       drval1.value, e.Message);
                    // A DRVAL1 that does not parse ends decoding for this area, and the remaining
                    // attributes are not read.
                    return;
                }
                if (drval2 == null || string.IsNullOrWhiteSpace(drval2.value))
                    drval2 = new ClassAttribute("DRVAL2", (v1 + 0.01f).ToString());
                float v2;
                try
                {
                    v2 = float.Parse(drval2.value, CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes ... v2 '{0}': {1}", 0, 1),
                        drval2.value, e.Message);
                    return;
                }
                // The values are swapped in the map. Example: DRVAL1 '10' and DRVAL2 '5' become
                // DRVAL1 '5' and DRVAL2 '10'.
                if (v1 > v2)
                {
                    ushort key1 = ((ushort)ClassAttributes.GetCode("DRVAL1"));
                    attributes[key1].value = drval2.value;
                    key1 = ((ushort)ClassAttributes.GetCode("DRVAL2"));
                    attributes[key1].value = drval1.value;
                }

            }
        }

        /// <summary>
        /// Decodes the attribute at index i of the feature object's attribute block.
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="acronym"></param>
        /// <param name="i"></param>
        /// <param name="attributes"></param>
        private static bool GetAttributes(FeatureObject fo, string acronym, ref int i, ref SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // i is the read position in attributes_block. Every branch advances it past the bytes
            // it uses, so the next call starts at the following attribute.
            if (i >= fo.attributes_block.Length)
            {
                ClassErrors.Log(string.Format("ClassCM93.GetAttributes index error: i {0}, length {1}",
                    i, fo.attributes_block.Length));
                return false;
            }
            // The code is a single byte, so only dictionary codes from 0 to 255 can be reached. i
            // now points at the value.
            byte code = fo.attributes_block[i++]; // next

            if (dicAttributes.ContainsKey(code))
            {
                ClassCM93DicDataAttribute cm93att = dicAttributes[code];
                string aname = cm93att.acronym;
                int n1;
                // The type object stored by the matching ProcessType method chooses the decoder.
                // Each block below tests one type and returns on a match.
                ClassCM93AttributeType cm93atttype = cm93att.type;
                byte abyte;
                try
                {
                    // BYTE
                    ClassCM93AttrByte a = cm93atttype as ClassCM93AttrByte;
                    if (a != null)
                    {
                        // BYTE: one value byte, stored as its decimal text.
                        abyte = fo.attributes_block[i++];
                        AddAttribute(ref attributes, aname, abyte.ToString());
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} BYTE i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // LIST
                    ClassCM93AttrList a = cm93atttype as ClassCM93AttrList;
                    if (a != null)
                    {
                        // LIST: each value is one byte. Collection ends at a zero byte (consumed),
                        // a byte above max (left in place), the block's end, or after max - min
                        // bytes. A value whose text already appears in the list is dropped.
                        // Example: bytes 3, 5, 3, 0 with limits 1,9 give '3,5' and consume all
                        // four bytes.
                        uint type_min = a.min;
                        uint type_max = a.max;
                        string list = "";
                        for (uint counter = type_min; counter < type_max && i < fo.attributes_block.Length; counter++)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            byte b = fo.attributes_block[i];
                            if (b == 0)
                            {
                                i++;
                                break;
                            }
                            if (b > type_max) break;
                            string s = b.ToString();
                            if (!list.Contains(s))
                            {
                                if (list.Length > 0) list += ",";
                                list += s;
                            }
                            i++;
                        }
                        AddAttribute(ref attributes, aname, list);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} LIST i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // LONG
                    ClassCM93AttrLong a = cm93atttype as ClassCM93AttrLong;
                    if (a != null)
                    {
                        // LONG: four bytes are copied and read as an unsigned 32-bit value in
                        // machine byte order. Running past the block's end throws, which the catch
                        // below logs before returning false.
                        byte[] tmax = new byte[4];
                        for (int k = 0; k < 4; k++)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            tmax[k] = fo.attributes_block[i];
                            i++;
                        }
                        uint type_max = (uint)a.min;
                        try
                        {
                            type_max = BitConverter.ToUInt32(tmax, 0);
                        }
                        catch (Exception e)
                        {
                            errorRead++;
                            ClassErrors.Log(string.Format("ClassCM93.Read long BitConverter '{0}'", 0), e.Message);
                            return false;
                        }
                        AddAttribute(ref attributes, aname, type_max.ToString());
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} LONG i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // Complex
                    ClassCM93AttrCmplx a = cm93atttype as ClassCM93AttrCmplx;
                    // CMPLX: takes every remaining byte of the block, keeping only spaces, digits
                    // and characters that char reports as uppercase letters. Any attribute after
                    // it in the same block is consumed as part of this value.
                    if (a != null)
                    {
                        string s = "";
                        for (; i < fo.attributes_block.Length; )
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            char b = (char)fo.attributes_block[i];
                            if (b == ' ' || char.IsDigit(b) || (char.IsLetter(b) && char.IsUpper(b)))
                            {
                                s += b.ToString();
                            }
                            i++;
                        }

                        // '_texta' becomes three MCG attributes: its text as $TXSTR, a fixed
                        // $CHARS value, and COLOUR '2' unless a COLOUR was already decoded.
                        if (aname == "_texta")
                        {
                            ushort key = ((ushort)ClassAttributes.GetCode("COLOUR"));
                            if (!attributes.ContainsKey(key))
                            {
                                AddAttribute(ref attributes, "COLOUR", "2");
                            }
                            AddAttribute(ref attributes, "$TXSTR", s);
                            AddAttribute(ref attributes, "$CHARS", "T4110");
                        }
                        else
                        {
                            AddAttribute(ref attributes, aname, s);
                        }
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} CMPLX i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }


                try
                {
                    // Float
                    ClassCM93AttrFloat a = cm93atttype as ClassCM93AttrFloat;
                    if (a != null)
                    {
                        // type_max is the dictionary max for this attribute, set by
                        // ProcessTypeFloat.
                        var type_max = a.max;
                        float d = 0;
                        byte[] fbytes = new byte[4];
                        for (int j = 0; j < 4 && i < fo.attributes_block.Length; j++)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            // The four bytes are read as a little-endian single.
                            fbytes[j] = fo.attributes_block[i];
                            i++;
                        }
                        // Four bytes form an IEEE single. ORIENT and the depth attributes are then
                        // adjusted. For DRVAL1, DRVAL2, VALSOU and VALDCO, a value at or above the
                        // dictionary max has that max subtracted, and a smaller value is divided
                        // by ten. Example: with a max of 12000, 12030 gives 30 and 125 gives 12.5.
                        d = BitConverter.ToSingle(fbytes, 0);
                        // ORIENT is made non-negative, then reduced modulo 360 when above 360, and
                        // any change is logged. Example: -45 becomes 45 and 400 becomes 40, while
                        // 360 stays 360.
                        if (aname == "ORIENT")
                        {
                            float d1 = d;
                            if (d < 0) d = -d;
                            if (d > 360) d = d % 360;
                            if (d != d1)
                            {
                                ClassErrors.Log(string.Format("ClassCM93.GetAttributes: object '{0}' ORIENT value '{1}' corrected to '{2}'.",
                                    acronym, (int)d1, (int)d));
                            }
                        }
                        else if (aname == "DRVAL1" || aname == "DRVAL2" || aname == "VALSOU" || aname == "VALDCO")
                        {
                            // Record values of 0.0 to 12, but the record value 
                            // is offset by 12 encoded as 12012 --> 0.0
                            if (d >= type_max) d -= type_max;
                            else d = d / 10.0f;
                        }
                        AddAttribute(ref attributes, aname, d.ToString());
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} FLOAT i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // String
                    if (cm93atttype is ClassCM93AttrString)
                    {
                        // STRING: bytes are taken as characters up to a zero terminator, which is
                        // consumed. Each byte becomes the char with the same code.
                        string as_String = "";
                        for (; i < fo.attributes_block.Length;)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            if (fo.attributes_block[i] == 0) { i++; break; }
                            as_String += ((char)fo.attributes_block[i]).ToString();
                            i++;
                        }

                        // In INFORM text, every '|' becomes a line break.
                        if (aname == "INFORM")
                        {
                            as_String = as_String.Replace("|", "\r\n");
                        }
                        AddAttribute(ref attributes, aname, as_String);
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} STRING i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // WORD10
                    ClassCM93AttrWord10 a = cm93atttype as ClassCM93AttrWord10;
                    if (a != null)
                    {
                        // WORD10: two bytes form the value in machine byte order. A block that
                        // ends part way through the value returns false without adding anything.
                        byte[] word10 = new byte[2];
                        if (i >= fo.attributes_block.Length) return false;
                        word10[0] = fo.attributes_block[i++];
                        if (i >= fo.attributes_block.Length) return false;
                        word10[1] = fo.attributes_block[i++];
                        n1 = BitConverter.ToUInt16(word10, 0);
                        AddAttribute(ref attributes, aname, n1.ToString());
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} WORD10 i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }

                try
                {
                    // NOT USED (skipped)
                    if (cm93atttype is ClassCM93AttrNotUsed)
                    {
                        i++; // the next byte is junk
                        return true;
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Log(string.Format("ClassCM93.GetAttributes {0} NOTUSED i {1}, length {2}: {3}",
                        aname, i, fo.attributes_block.Length, e.Message));
                    return false;
                }
                // A type object that matches none of the branches leaves i just past the code byte
                // and reports failure.
                ClassErrors.Log(string.Format("ClassCM93.GetAttributes ... unknown attribute '{0}' value 'type'", aname));
            }
            else
            {
                // An unknown code also leaves i just past the code byte. The caller continues from
                // there, so the following byte is taken as the next attribute code.
                ClassErrors.Log(string.Format("ClassCM93.GetAttributes ... unknown attribute code '{0}' at index '{1}' " +
                    "in fo.geotype {2}, fo.otype {3}", code, i-1, fo.geotype, fo.otype));
            }
            return false;
        }

        /// <summary>
        /// Filters and renames one decoded attribute, then stores it keyed by its MCG code.
        /// Attributes that ClassAttributes does not allow are only counted. A few are counted as
        /// not processed and dropped. Several CM93 categories are remapped to MCG attributes with
        /// translated values, and each remap is counted. Empty values, a zero code, and a second
        /// value for a code already stored are dropped, so the first value wins.
        /// </summary>
        private static void AddAttribute(ref SortedDictionary<ushort, ClassAttribute> attributes, string aname,
            string value)
        {
            // The allow test uses the CM93 name, before any renaming below.
            if (!ClassAttributes.IsAllowed(aname))
            {
                AttributeNotAllowed(aname, value);
                return;
            }

            switch (aname)
            {
                // These underscore attributes are counted as not processed and never stored.
                case "_chcod":
                    AttributeNotProcessed(aname, value); return;
                case "_dgdat":
                    AttributeNotProcessed(aname, value); return;
                case "_hvdat":
                    AttributeNotProcessed(aname, value); return;
                case "_quart":
                    AttributeNotProcessed(aname, value); return;
                case "_sorhd":
                    AttributeNotProcessed(aname, value); return;

                // _wgsox and _wgsoy are counted only when non-zero; a value of 0 is dropped
                // without a record.
                case "_wgsox":
                    if (value != "0")
                    {
                        AttributeNotProcessed(aname, value);
                    }
                    return;
                case "_wgsoy":
                    if (value != "0")
                    {
                        AttributeNotProcessed(aname, value);
                    }
                    return;
                case "CATBUI":
                    // names are from the attribute dictionary
                    switch (value)
                    {
                        case "13": value = "17"; break; // MASTAB
                        case "14": value = "13"; break; // FLRSTK
                        case "15": value = "14"; break; // MINRT
                        case "16": value = "15"; break; // MONUMT
                        case "17": value = "16"; break; // OILDK
                        case "22": value = "20"; break; // AIRWSK
                        case "23": value = "21"; break; // StMEM
                        case "24": value = "22"; break; // SMLCRFT
                        case "25": value = "23"; break; // ARCHCH
                        case "26": value = "24"; break; // CHTP
                        case "27": value = "25"; break; // ColMBW
                        case "28": value = "26"; break; // Hospt
                        case "29": value = "27"; break; // Mus
                        case "30": value = "39"; break; // Tour
                        case "31": value = "41"; break; // Other
                    }
                    AttributeChanged(aname, "FUNCTN", value);
                    aname = "FUNCTN";
                    break;
                case "CATMST":
                    // Value 3 expands to a two-value list. Example: CATMST 3 becomes CATLMK
                    // '7,16', and CATMST 4 becomes CATLMK 8.
                    switch (value)
                    {
                        case "1": value = "7"; break; // Marine
                        case "2": value = "7"; break; // Coastal
                        case "3": value = "7,16"; break;
                        case "4": value = "8"; break; // Other
                    }
                    AttributeChanged(aname, "CATLMK", value);
                    aname = "CATLMK";
                    break;
                case "CATPRI":
                    // Values 1 and 2 go to CATPRA and all others to CATOBS; the value itself is
                    // kept.
                    if (value == "1" || value == "2")
                    {
                        AttributeChanged(aname, "CATPRA", value);
                        aname = "CATPRA";
                    }
                    else
                    {
                        AttributeChanged(aname, "CATOBS", value);
                        aname = "CATOBS";
                    }
                    break;
                case "CATREB":
                    switch (value)
                    {
                        // Same table as the BUIREL conversion in CreateMCG. Unlisted values pass
                        // through, then the attribute is stored as FUNCTN.
                        case "1": value = "20"; break;
                        case "2": value = "21"; break;
                        case "3": value = "20"; break;
                        case "4": value = "22"; break;
                        case "5": value = "23"; break;
                        case "6": value = "24"; break;
                        case "7": value = "25"; break;
                        case "8": value = "26"; break;
                        case "9": value = "27"; break;
                    }
                    AttributeChanged(aname, "FUNCTN", value);
                    aname = "FUNCTN";
                    break;
                case "CATTOW":
                    // The change record keeps the decoded value, but the value stored under CATLMK
                    // is always 17.
                    AttributeChanged(aname, "CATLMK", value);
                    aname = "CATLMK";
                    value = "17"; // "Cooling"
                    break;
                case "CATTRE":
                    switch (value)
                    {
                        // Values 1 to 9 move into the CATVEG range, with 6 and 7 mapped out of
                        // sequence to 22 and 19. Example: CATTRE 3 becomes CATVEG 16.
                        case "1": value = "14"; break;
                        case "2": value = "15"; break;
                        case "3": value = "16"; break;
                        case "4": value = "17"; break;
                        case "5": value = "18"; break;
                        case "6": value = "22"; break;
                        case "7": value = "19"; break;
                        case "8": value = "20"; break;
                        case "9": value = "21"; break;
                    }
                    AttributeChanged(aname, "CATVEG", value);
                    aname = "CATVEG";
                    break;
                case "COLMAR":
                    // names are from the attribute dictionary
                    switch (value)
                    {
                        // Some values expand into ordered colour lists. Example: COLMAR 8 becomes
                        // COLOUR '2,6,2' and COLMAR 1 becomes COLOUR 4.
                        case "1": value = "4"; break;
                        case "2": value = "2"; break;
                        case "3": value = "3"; break;
                        case "4": value = "6"; break;
                        case "5": value = "1"; break;
                        case "6": value = "11"; break;
                        case "7": value = "2,6"; break;
                        case "8": value = "2,6,2"; break;
                        case "9": value = "6,2"; break;
                        case "10": value = "6,2,6"; break;
                        case "11": value = "3,1"; break;
                        case "12": value = "4,3,4"; break;
                        case "13": value = "3,4,3"; break;
                        case "14": value = "2,3,2"; break;
                        case "15": value = "6,3,6"; break;
                        case "16": value = "4,3"; break;
                        case "17": value = "3,4"; break;
                        case "18": value = "4,1"; break;
                    }
                    AttributeChanged(aname, "COLOUR", value);
                    aname = "COLOUR";
                    break;
                case "SUPLIT":
                    // 1 maps to 16 and every other value to 17, then the attribute is stored as
                    // STATUS.
                    if (value == "1") value = "16";
                    else value = "17";
                    AttributeChanged(aname, "STATUS", value);
                    aname = "STATUS";
                    break;
                case "$COLOR":
                    // $COLOR values are kept, and only the name changes to COLOUR.
                    AttributeChanged(aname, "COLOUR", value);
                    aname = "COLOUR";
                    break;
                case "$ROTAT":
                    // The change record names $ROTAT, but the value is stored under ORIENT.
                    AttributeChanged(aname, "$ROTAT", value);
                    aname = "ORIENT";
                    break;

            }

            // This is checked after mapping, so an empty LIST value, such as a list whose first
            // byte is 0, is dropped here.
            if (string.IsNullOrWhiteSpace(value)) return;

            // A code of 0 from ClassAttributes is treated as unusable and logged.
            ushort key_index = (ushort)ClassAttributes.GetCode(aname);
            if (key_index == 0)
            {
                ClassErrors.Log("ClassCM93.AddAttribute '" + aname + "' code is 0");
                return;
            }

            // The first value for a code wins. A repeat, including one produced by renaming
            // (CATBUI and CATREB both become FUNCTN), is logged and dropped.
            if (attributes.ContainsKey(key_index))
            {
                ClassErrors.Log("ClassCM93.AddAttribute '" + aname + "' already exists!");
                return;
            }

            ClassAttribute c = new ClassAttribute(aname, value);
            try
            {
                attributes.Add(key_index, c);
            }
            catch (Exception e)
            {
                ClassErrors.Log("ClassCM93.AddAttribute '" + aname + "' value '" + value + "' FAILED: " + e.Message);
            }
        }

        /// <summary>
        /// Looks up the feature's object type byte in dicObjects. An unknown code is counted and
        /// gives an empty acronym, which CreateMCG skips.
        /// </summary>
        private static string GetObjectAcronym(byte code)
        {
            uint key = code;
            if (dicObjects.ContainsKey(key))
            {
                return dicObjects[key].acronym;
            }
            UnknownObjectCode(code);
            return "";
        }

        /// <summary>
        /// Applies ClassObjects.IsAllowed first, then this class's own list. Some acronyms are
        /// listed as accepted, some are listed as refused and counted, and every other acronym is
        /// accepted.
        /// </summary>
        private static bool ObjectAllowed(string acronym)
        {
            if (!ClassObjects.IsAllowed(acronym))
            {
                ObjectNotAllowed(acronym);
                return false;
            }

            // The listed acceptances return the same result as the default; only the refused cases
            // change the outcome.
            switch (acronym)
            {
                case "ACHPNT":
                case "BRTFAC":
                case "CAIRNS":
                case "CEMTRY":
                case "CHIMNY":
                case "CHNWIR":
                case "DIFFUS":
                case "DSHAER":
                case "DUNARE":
                case "DYKARE":
                case "FLASTK":
                case "FLGSTF":
                case "FSHHAV":
                case "HILARE":
                case "LITMOI":
                case "LNDPLC":
                case "LNDSTS":
                case "MSTCON":
                case "NATARE":
                case "OFSPRD":
                case "PINGOS":
                case "PRDINS":
                case "RADDOM":
                case "ROADPT":
                case "RODCRS":
                case "SPOGRD":
                case "TNKCON":
                case "TOWERS":
                case "WNDMIL":
                case "ZEMCNT":
                case "_extgn":
                case "_m_sor":
                case "_texto":
                    return true;

                case "LITHOU":
                    ObjectNotAllowed(acronym); return false;
                case "NAMFIX":
                    ObjectNotAllowed(acronym); return false;
                case "NAMFLO":
                    ObjectNotAllowed(acronym); return false;
                case "QUAVEM":
                    ObjectNotAllowed(acronym); return false;
                case "RECDAT":
                    ObjectNotAllowed(acronym); return false;
                case "$CLOLN":
                    ObjectNotAllowed(acronym); return false;
                case "$NTEXT":
                    ObjectNotAllowed(acronym); return false;
                case "$SHABL":
                    ObjectNotAllowed(acronym); return false;
                case "_cmapl":
                    ObjectNotAllowed(acronym); return false;
                case "_slgto":
                    ObjectNotAllowed(acronym); return false;
                case "_boygn":
                    ObjectNotAllowed(acronym); return false;
                case "_cmapa":
                    ObjectNotAllowed(acronym); return false;
                case "_bcngn":
                    ObjectNotAllowed(acronym); return false;
                case "":
                    ObjectNotAllowed(acronym); return false;
                default:
                    return true;
            }

        }

        /// <summary>
        /// Initialize the CM93 tools.
        /// Must be called before any CM93 functions.
        /// </summary>
        /// <param name="cm93_folder">The local folder with CM93 data</param>
        public static async System.Threading.Tasks.Task Initialize(Form owner, string cm93_folder, string mcg_folder)
        {
            // When the plot's scale is above 1 or its centre is not at 0,0, the user chooses
            // between resetting to the whole world (Yes), keeping the current view as the
            // processing boundary (No), or stopping (Cancel). Cancel returns before the selection
            // rectangle, the decode table and the folders are set.
            if ((int)ClassForms.formMarinePlotter.MP.GetScale() > 1 ||
                ClassForms.formMarinePlotter.MP.GetCenterLat() != 0 ||
                ClassForms.formMarinePlotter.MP.GetCenterLon() != 0)
            {
                DialogResult dr = MessageBox.Show(owner, "The program will process only the CM93 cells" +
                    " in the rectangle defined by the current plot window's view of the World." +
                    "\r\n\r\nSelect:\r\n\r\n  Yes, to view the World and process all cells." +
                    "\r\n\r\n  No, to process cells in the viewed World area.",
                    "Initializing the CM93 data processing boundary",
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (dr == DialogResult.Cancel) return;
                if (dr == DialogResult.Yes)
                {
                    ClassForms.formMarinePlotter.SetCenter(0.0, 0.0, true);
                    ClassForms.formMarinePlotter.SetPlotScale(1f, true);
                    await System.Threading.Tasks.Task.Delay(500); // give time to show the World
                }
            }
            // selectRectangle is whatever the plot shows now; ReadHeader skips every cell that
            // lies entirely outside it.
            selectRectangle = ClassForms.formMarinePlotter.GetPlotRectangle();


            // EncodeTable is Table0 with each byte XORed with 8.
            for (int i = 0; i < 256; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                EncodeTable[i] = (byte)(Table0[i] ^ 8U);
            }

            // For each i, DecodeTable at position EncodeTable[i] is set to i, which makes
            // DecodeTable the reverse lookup used by every decoding Read overload.
            for (int i = 0; i < 256; i++)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                byte index = EncodeTable[i];
                DecodeTable[index] = (byte)i;
            }
            // The folders are set last, so a cancelled call leaves any earlier folders in place.
            cm93Folder = cm93_folder;
            mcgFolder = mcg_folder;
        }

        /// <summary>
        /// Clears both object maps and reloads them line by line, skipping blank lines. A parse
        /// problem on one line is logged inside AddDictionaryObject and ignored. An exception, such
        /// as a duplicate key from Add, stops the load and returns false with the dictionary partly
        /// filled.
        /// </summary>
        public static bool LoadObjectDictionary(string file)
        {
            dicObjects.Clear();
            dicIndexObjects.Clear();
            try
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    while (!sr.EndOfStream)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        string s = sr.ReadLine();
                        if (!string.IsNullOrWhiteSpace(s))
                            AddDictionaryObject(s);
                    }
                }
            }
            catch (Exception exception)
            {
                ClassErrors.Log(string.Format("ClassCM93.LoadObjectDictionary ... '{0}'", 0), exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears both attribute maps and reloads them line by line, skipping blank lines. A
        /// rejected line is logged and skipped; an exception stops the load and returns false with
        /// the dictionary partly filled.
        /// </summary>
        public static bool LoadAttributeDictionary(string file)
        {
            dicAttributes.Clear(); // start clean
            dicIndexAttributes.Clear();
            try
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    while (!sr.EndOfStream)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        string s = sr.ReadLine();
                        if (!string.IsNullOrWhiteSpace(s))
                            AddDictionaryAttribute(s);
                    }
                }
            }
            catch (Exception exception)
            {
                ClassErrors.Log(string.Format("ClassCM93.LoadAttributeDictionary ... '{0}'", 0), exception.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reports only that at least one attribute entry is present, not that the whole file
        /// loaded.
        /// </summary>
        public static bool AttributeDictionaryExists()
        {
            return (dicAttributes.Count > 0);
        }

        /// <summary>
        /// Reports only that at least one object entry is present, not that the whole file loaded.
        /// </summary>
        public static bool ObjectDictionaryExists()
        {
            return (dicObjects.Count > 0);
        }

        // Find all CM93 paths that cover the specified point
        public static List<ClassCM93Coverage> FindCells(double lat, double lon)
        {
            // A linear scan of CoverageList. Every coverage whose rectangle contains the point is
            // returned, so overlapping cells of different levels all appear.
            List<ClassCM93Coverage> list = new List<ClassCM93Coverage>();
            foreach (string key in CoverageList.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                ClassCM93Coverage cv = CoverageList[key];
                if (cv.coverage.Contains(lat, lon)) list.Add(cv);
            }
            return list;
        }

        /// <summary>
        /// Exact lookup by path key; returns null when the path is absent.
        /// </summary>
        public static ClassCM93Coverage GetCoverage(string pathname)
        {
            if (CoverageList.ContainsKey(pathname)) return CoverageList[pathname];
            return null;
        }

        /// <summary>
        /// Returns a new list of the coverages flagged as selected. The comparer orders by north
        /// edge ascending and then by west edge descending, and the list is then reversed. The
        /// result therefore starts with the northernmost cell and, among cells with the same north
        /// edge, the westernmost.
        /// </summary>
        public static List<ClassCM93Coverage> GetSortedSelectedCoverageList()
        {
            // make a copy of the list
            List<ClassCM93Coverage> list = new List<ClassCM93Coverage>();
            foreach (string key in CoverageList.Keys)
            {
                ClassCM93Coverage coverage = CoverageList[key];
                if (coverage.selected == true) list.Add(coverage);
            }
            // sort the list according to reach
            list.Sort(CoverageListCompareFromSE);
            // descending order
            list.Reverse();
            // return the copy
            return list;
        }

        /// <summary>
        /// Nulls sort first. Example: north 40 sorts before north 50, and at equal north a west of
        /// -10 sorts before a west of -20.
        /// </summary>
        public static int CoverageListCompareFromSE(ClassCM93Coverage c1, ClassCM93Coverage c2)
        {
            if (c1 == null)
            {
                if (c2 == null) return 0;
                return -1;
            }
            if (c2 == null) return 1;

            if (c1.coverage.North < c2.coverage.North) return -1;
            if (c1.coverage.North > c2.coverage.North) return 1;

            if (c1.coverage.West < c2.coverage.West) return 1;
            if (c1.coverage.West > c2.coverage.West) return -1;

            return 0;
        }

        /// <summary>
        /// A new coverage file is just an empty coverage list with no selection rectangle.
        /// </summary>
        public static void FileNew()
        {
            FileClose();
        }

        /// <summary>
        /// Loads coverages from an XML file written by FileSave, after clearing the list. For each
        /// element whose name starts with 'c' it reads the n, w, s, e and p attributes, and it adds
        /// a coverage once all five have values. A repeated path makes Add throw, which stops the
        /// load and returns false while keeping the coverages read so far.
        /// </summary>
        public static bool FileOpen(string pathname)
        {
            int rowcount = 0;
            FileClose();

            string cellpath = "";
            double coverageN = double.NaN;
            double coverageS = double.NaN;
            double coverageW = double.NaN;
            double coverageE = double.NaN;
            try
            {
                using (var reader = XmlReader.Create(pathname))
                {
                    while (reader.Read())
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        if (reader.NodeType == XmlNodeType.Whitespace) continue;
                        rowcount++;
                        if (reader.NodeType == XmlNodeType.XmlDeclaration) continue;
                        if (reader.NodeType == XmlNodeType.Comment) continue;
                        // Elements are matched case-insensitively on the first letter only, which
                        // also matches the 'CM93V2' root. The root is passed over because it has
                        // no attributes.
                        if (reader.Name.ToLower()[0] != 'c') continue;

                        if (!reader.HasAttributes) continue;

                        while ((reader.MoveToNextAttribute()))
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            string name = reader.Name.ToLower();
                            // The x attribute is read and discarded.
                            if (name == "x") reader.ReadContentAsBoolean();
                            else if (name == "n") coverageN = reader.ReadContentAsDouble();
                            else if (name == "w") coverageW = reader.ReadContentAsDouble();
                            else if (name == "s") coverageS = reader.ReadContentAsDouble();
                            else if (name == "e") coverageE = reader.ReadContentAsDouble();
                            else if (name == "p") cellpath = reader.ReadContentAsString();
                        }
                        reader.MoveToElement();
                        // double.Equals, unlike ==, treats NaN as equal to NaN, so these tests
                        // detect attributes that were never set.
                        if (!coverageN.Equals(double.NaN) &&
                            !coverageS.Equals(double.NaN) &&
                            !coverageW.Equals(double.NaN) &&
                            !coverageE.Equals(double.NaN) &&
                            !string.IsNullOrWhiteSpace(cellpath))
                        {
                            ClassRectangleLatLon coverage =
                                new ClassRectangleLatLon(coverageN, coverageW, coverageS, coverageE, "");
                            if (coverage != null)
                            {
                                ClassCM93Coverage cov = new ClassCM93Coverage(coverage, cellpath);
                                // Name and level are derived from the path; they are not stored in
                                // the file.
                                cov.cellname = GetCellName(cellpath);
                                cov.level = GetCellLevel(cellpath);
                                CoverageList.Add(cellpath, cov);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ClassErrors.Log(string.Format("ClassCM93.FileOpen: line {0} {1}\r\n{2}", rowcount, exception.Message, pathname));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes every coverage as a child of one 'CM93V2' element, grouped by level in the order
        /// Z, A to G, with coordinates to six decimals in the invariant culture. A coverage is
        /// written only when its level equals one of these letters. Errors are logged, and true is
        /// returned either way.
        /// </summary>
        public static bool FileSave(string pathname)
        {

            // https://msdn.microsoft.com/en-us/library/system.xml.xmlwritersettings.conformancelevel(v=vs.110).aspx
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IndentChars = " ",
                Indent = true
            };
            try
            {
                string[] levels = { "Z", "A", "B", "C", "D", "E", "F", "G", };
                using (XmlWriter writer = XmlWriter.Create(pathname, settings))
                {
                    int coverageNumber = 0;
                    writer.WriteStartElement("CM93V2");
                    for (int i = 0; i < levels.Length; i++)
                    {

                        foreach (string key in CoverageList.Keys)
                        {
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            ClassCM93Coverage cov = CoverageList[key];
                            if (cov.level != levels[i]) continue;

                            string s;
                            // Numbering runs across all levels, so the elements are named c1, c2
                            // and so on in output order. FileOpen looks only at the leading 'c'.
                            writer.WriteStartElement((s = "c" + (++coverageNumber).ToString()));
                            writer.WriteAttributeString("n", cov.coverage.North.ToString("F6", CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("w", cov.coverage.West.ToString("F6", CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("s", cov.coverage.South.ToString("F6", CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("e", cov.coverage.East.ToString("F6", CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("p", cov.pathname);
                            writer.WriteEndElement();
                        }
                    }
                    writer.WriteEndElement();

                }
            }
            catch (Exception e)
            {
                ClassErrors.Log(string.Format("ClassFolders.SaveTileCacheFolders ... Could not save the folder listing.\r\n'{0}'", 0), e.Message);
            }
            return true;
        }

        /// <summary>
        /// Clears the coverage list and the selection rectangle, so ReadHeader then accepts cells
        /// anywhere until Initialize runs again.
        /// </summary>
        public static void FileClose()
        {
            selectRectangle = null;
            CoverageList.Clear();
        }

        /// <summary>
        /// Sets the flag that the read loops and CreateMCG test. Read clears it at the start of
        /// each cell, so a request only affects the cell in progress.
        /// </summary>
        public static void ShouldTerminate()
        {
            terminate = true;
        }

        /// <summary>
        /// Converts one CM93 cell. It resets the per-cell state, checks three prologue values
        /// against the file size, reads the header and tables, then builds and saves the MCG. A
        /// failure in any stage jumps to end, which still builds an MCG from whatever was parsed
        /// and returns false. Display-only mode stops after the header and returns true. A cell
        /// outside selectRectangle returns false without writing anything.
        /// </summary>
        public static bool Read(string pathname, bool OverWrite = false, bool displayLocationOnly = false)
        {
            cm93Pathname = pathname;
            displayOnly = displayLocationOnly;
            CellInfoBlock CIB = new CellInfoBlock()
            {
                pathname = pathname,
                cellname = GetCellName(pathname),
            };
            // A cell path that yields no MCG path is refused before the file is opened.
            logFile = GetLogFilepath(pathname);
            if (string.IsNullOrWhiteSpace(logFile))
            {
                ClassErrors.Log("The MCG '" + CIB.cellname + "' log-file path is undefined from: '" + pathname + "' ");
                return false;
            }
            ClassErrors.ReportHeader = string.Format("ClassCM93.Read: '{0}'", CIB.cellname);

            // Get info about the CM93 file
            FileInfo fileInfo = new FileInfo(pathname);
            // The file size is the reference for the prologue check below.
            uint fileSize = (uint)fileInfo.Length;

            // Only some summary lists are cleared here; CreateMCG clears all of them again before
            // it builds anything.
            cm93ObjectAttributesChanged.Clear();
            cm93AttributesChanged.Clear();
            cm93ObjectsChanged.Clear();
            cm93AttributesNotProcessed.Clear();
            cm93ObjectsNotProcessed.Clear();
            // nodeChainList must be empty before CreateMCG's chain pass, because its keys are node
            // objects from the previous cell's data.
            nodeChainList.Clear();

            errorPoint3dCount = 0;
            errorPoint2dCount = 0;
            errorLineCount = 0;
            errorAreaCount = 0;
            errorRead = 0;
            point3dCount = 0;
            point2dCount = 0;
            lineCount = 0;
            areaCount = 0;
            // overwrite decides in CreateMCG whether an existing MCG file is replaced or the cell
            // is left alone.
            overwrite = OverWrite;
            terminate = false;
            spans180 = false;
            EOF = false;

            try
            {
                // FileShare.Read lets other readers open the cell at the same time. The using
                // block closes the file on every return inside it.
                using (BinaryReader cm93BinaryReader =
                    new BinaryReader(File.Open(pathname, FileMode.Open, FileAccess.Read, FileShare.Read),
                        ASCIIEncoding.ASCII))
                {
                    try
                    {
                        // read three header records: whole-file size, header size, chart projection header
                        ushort w0 = 0;
                        if (!Read(cm93BinaryReader, ref w0))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... 'word0' failed");
                            goto end;
                        }
                        int i0 = 0;
                        if (!Read(cm93BinaryReader, ref i0))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... 'int0' failed");
                            goto end;
                        }
                        int i1 = 0;
                        if (!Read(cm93BinaryReader, ref i1))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... 'int1' failed");
                            goto end;
                        }
                        // The three values must add up to the file size in bytes. Example: a
                        // 10,000-byte file with w0 = 10, i0 = 190 and i1 = 9,800 passes.
                        if (w0 + i0 + i1 != fileSize)
                        {
                            ClassErrors.Log(string.Format("ClassCM93.Read @ {0} ... file is bad {1}w0 + {2}i0 + {3}i1 != {4}",
                                CIB.cellname, w0, i0, i1, fileSize));
                            goto end;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... @Prologue " + e.Message);
                        goto end;
                    }

                    try
                    {
                        if (!ReadHeader(cm93BinaryReader, ref CIB))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... Header");
                            goto end;
                        }
                        // skipCell was set by ReadHeader. A skipped cell returns without building
                        // or logging a summary.
                        if (skipCell)
                        {
                            ClassErrors.Log("ClassCM93.Read: The cell '" + CIB.cellname +
                                "' was not converted to MCG because it is outside the current plot window.");
                            return false; // don't make an MCG
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... Header " + e.Message);
                        goto end;
                    }

                    // Display-only reads end here, once the coverage has been drawn.
                    if (displayOnly) return true;
                    try
                    {
                        if (!ReadVectorRecordTable(cm93BinaryReader, ref CIB))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... Vector Table");
                            goto end;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... Vector Table " + e.Message);
                        goto end;
                    }

                    try
                    {
                        if (!Read3dPointTable(cm93BinaryReader, ref CIB))
                        {
                            ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... 3D Point Table");
                            goto end;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... 3D Point Table\r\n" + e.Message);
                        goto end;
                    }

                    try
                    {
                        if (!Read2dPointTable(cm93BinaryReader, ref CIB))
                        {
                            ClassErrors.Log("ClassCM93.Read ... '" + CIB.cellname + "'");
                            goto end;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read ... 2D Point Table " + CIB.cellname + "\r\n" + e.Message);
                        goto end;
                    }

                    try
                    {
                        if (!ReadFeatureRecordTable(cm93BinaryReader, ref CIB))
                        {
                            goto end;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Log("ClassCM93.Read ... " + CIB.cellname + "\r\n" + e.Message);
                        goto end;
                    }

                }
            }
            catch (Exception e)
            {
                ClassErrors.Log("ClassCM93.Read @ " + CIB.cellname + " ... " + e.Message);
                goto end;
            }
            if (displayOnly) return true;
            try
            {
                // An exception from CreateMCG is logged with its stack trace. The summary is still
                // written, the log is still renamed, and false is returned.
                CreateMCG(CIB);
            }
            catch (Exception e)
            {
                ClassErrors.Log("ClassCM93.CreateMCG: " + e.Message + "\r\n" + e.StackTrace);
                WriteSummary();
                ClassErrors.RenameLog(logFile);
                return false;
            }
            WriteSummary();
            ClassErrors.RenameLog(logFile);
            return true;
        // Every failed stage jumps here. The end-of-file flag is reported, an MCG is still built
        // from whatever the tables hold, and false is returned. When the failure came before
        // ReadHeader allocated the tables, CreateMCG finds no geometry descriptors, logs that and
        // saves nothing.
        end:
            if (EOF)
            {
                ClassErrors.Log("ClassCM93.Read unexpected end-of-file.");
            }
            if (displayOnly) return true;
            try
            {
                CreateMCG(CIB);
            }
            catch (Exception e)
            {
                ClassErrors.Log("ClassCM93.CreateMCG: '" + e.Message + "'");
            }
            WriteSummary();
            ClassErrors.RenameLog(logFile);
            return false;
        }

        /// <summary>
        /// Builds and saves an MCG from a parsed cell in passes over the CIB. First it computes the
        /// coverage from all vector points. Next it turns each vector record into a chain of shared
        /// nodes, recording every node's chains in nodeChainList. Then it converts each allowed
        /// feature into a point, lines, an area or soundings, renaming CM93 objects and attributes
        /// to their MCG forms. Lines and areas reuse chains through BuildLineItems, so the chain
        /// pass must come first.
        /// </summary>
        private static void CreateMCG(CellInfoBlock CIB)
        {
            // A stop request before building writes nothing.
            if (terminate) return;


            // The output path is computed again from the cell path. mcgFilename keeps only the
            // part after the last backslash, for other code to show.
            string pathname = GetMcgPathname(CIB.pathname);
            mcgFilename = pathname;
            int index = mcgFilename.LastIndexOf('\\');
            if (index > -1) mcgFilename = mcgFilename.Substring(index + 1);

            // file exists?
            if (File.Exists(pathname) && !overwrite) return;

            ClassErrors.ReportHeader = string.Format("ClassCM93.CreateMCG: '{0}'", pathname);
            try
            {
                File.Delete(pathname);
            }
            catch (Exception)
            { // ignore
            }

            // All eight summary lists are cleared here, so WriteSummary reports only what this
            // build records.
            cm93AttributesNotAllowed.Clear();
            cm93AttributesNotProcessed.Clear();
            cm93ObjectsNotProcessed.Clear();
            cm93ObjectAttributesChanged.Clear();
            cm93AttributesChanged.Clear();
            cm93UnknownObjectCodes.Clear();
            cm93ObjectsNotAllowed.Clear();
            cm93ObjectsChanged.Clear();


            ClassMcgData mcgdata = new ClassMcgData() { title = "", description = "MCG version of CM93" };
            FeatureObject[] fos = CIB.FeatureObjects;
            double lat = 0;
            double lon = 0;
            // The bounds start at the opposite extremes, so the first point sets all four.
            double north = double.MinValue;
            double south = double.MaxValue;
            double west = double.MaxValue;
            double east = double.MinValue;
            ClassForms.formCM93toMCG.SetStatusWriting(" <= Coverage");

            // calculate the mcg coverage
            if (CIB.geometry_descriptors == null)
            {
                ClassErrors.Log("ClassCM93.CreateMCG ... CIB.geometry_descriptors is undefined for the '" + CIB.cellname + "' cell.");
                return;
            }
            // The coverage comes only from the 2D vector points; 2D point features and soundings
            // do not widen it.
            foreach (Geometry_descriptor gd in CIB.geometry_descriptors)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (gd == null || gd.p_points == null) continue;
                var p = gd.p_points;
                foreach (Cm93Point c in p)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if (terminate) return;

                    if (c == null) continue;

                    Transform(c, 0, 0, ref lat, ref lon, CIB);
                    if (north < lat) north = lat;
                    if (south > lat) south = lat;
                    if (west > lon) west = lon;
                    if (east < lon) east = lon;
                }
            }

            // If at any time the lon exceeds 180, then spans180 becomes true, and
            // all longitudes must be decreased by -360.
            // See Transform(...) in which spans180 becomes true when applicable.
            if (spans180 == true)
            {
                // Both edges are shifted after the scan, not per point. Example: edges of 175 and
                // 185 become -185 and -175.
                west -= 360f;
                east -= 360f;
            }

            // The edges are swapped if they end up reversed, so the rectangle is built with west
            // below east.
            if (east < west) { double t = west; west = east; east = t; }
            ClassRectangleLatLon coverage = new ClassRectangleLatLon(north, west, south, east, "");
            if (coverage.Valid())
            {
                mcgdata.coverage = coverage;
            }
            else
            {
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG The MCG coverage rectangle is invalid for ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E)",
                    coverage.North, coverage.West, coverage.South, coverage.East));
                return;
            }

            {// add the cell's bounding box to the boundary
                // The boundary is the bounding box, traced north-west, north-east, south-east,
                // south-west, then closed when CanClose allows it.
                mcgdata.Boundary.Add(north, west);
                mcgdata.Boundary.Add(north, east);
                mcgdata.Boundary.Add(south, east);
                mcgdata.Boundary.Add(south, west);
                if (mcgdata.Boundary.CanClose())
                {
                    mcgdata.Boundary.ClosePath();
                }
            }

            // create arcs
            ClassForms.formCM93toMCG.SetStatusWriting(" <= Chains");
            ClassMcgNode node;
            // One chain is made per vector record with at least two points. Its nodes are looked
            // up or created by position, so records that meet share their end nodes.
            foreach (Geometry_descriptor vregd in CIB.geometry_descriptors)
            {
                // compose nodes and arcs from vectors
                ClassForms.formMarinePlotter.DoPendingEvents();
                if (vregd == null) continue;
                uint cid = 0;
                ClassMcgChain chain;
                if (vregd.p_points == null || vregd.p_points.Length < 2) chain = null;
                else
                {
                    cid = mcgdata.Chains.GetIdentifier();
                    chain = new ClassMcgChain(mcgdata, cid);
                }
                // The status text is refreshed at every tenth chain identifier. A record without a
                // chain keeps cid 0, which also triggers a refresh.
                if (cid % 10 == 0) ClassForms.formCM93toMCG.SetStatusWriting(string.Format(" <= Chain '{0}'", cid));

                // A record with fewer than two points gets no chain and loops over an empty array.
                Cm93Point[] points = chain != null ? vregd.p_points : new Cm93Point[0];
                foreach (Cm93Point c in points)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if (terminate) return;
                    if (c == null) continue;
                    Transform(c, 0, 0, ref lat, ref lon, CIB);
                    if (spans180 == true) lon -= 360f;
                    // Nodes are shared by position: GetNode returns an existing node at this
                    // latitude and longitude. This sharing is what lets BuildLineItems recognize
                    // where a line follows a chain.
                    if ((node = mcgdata.Nodes.GetNode(lat, lon)) != null) // if this is a known node
                    {
                        // add the node/position to this arc's chain
                        if (chain.Contains(node))
                        {
                            if (node != chain.Nodes[0])
                                ClassErrors.Log(string.Format("ClassCM93.CreateMCG[1] ... Skipped duplicate node {0} in chain {1}", node.nid, chain.cid));
                        }
                        else chain.Add(node.nid);

                        // Link the node to the chain in a cross reference
                        if (nodeChainList.ContainsKey(node))
                        {
                            List<ClassMcgChain> gfcdb = nodeChainList[node];
                            if (!gfcdb.Contains(chain)) gfcdb.Add(chain);
                        }
                        else nodeChainList.Add(node, new List<ClassMcgChain>() { chain });
                    }
                    else if ((node = mcgdata.Nodes.AddNode(lat, lon, true)) != null) // this is a new node
                    {
                        // add the node/position to this arc's chain
                        if (chain.Contains(node) && node != chain.Nodes[0])
                        {
                            ClassErrors.Log(string.Format("ClassCM93.CreateMCG[2] ... Skipped duplicate node {0} in chain {1}", node.nid, chain.cid));
                        }
                        chain.Add(node.nid);

                        // Link the node to the chain in a cross reference
                        if (nodeChainList.ContainsKey(node))
                        {
                            List<ClassMcgChain> gfcdb = nodeChainList[node];
                            if (!gfcdb.Contains(chain)) gfcdb.Add(chain);
                        }
                        else nodeChainList.Add(node, new List<ClassMcgChain>() {chain });
                    }

                }
                if (chain != null)
                {
                    // A chain with fewer than two nodes, or with two nodes that are the same, is
                    // not kept, and the rest of this record is skipped.
                    int kount = chain.Nodes.Count;
                    if (kount == 0 || kount < 2 ||
                        (kount == 2 && chain.Nodes[0] == chain.Nodes[kount - 1])) continue;
                    mcgdata.Chains.list.Add(chain); // add this chain
                }

                // Add the 3D nodes to the node list;
                // But, don't add the Chain to the ChainList
                // Soundings are added in the feature geometry decoding loop.
                if (vregd.p_points_3d != null && vregd.p_points_3d.Length != 0)
                {
                    ClassForms.formCM93toMCG.SetStatusWriting(" <= Sounding nodes");
                    Cm93Point3D[] points_3d = vregd.p_points_3d;
                    foreach (Cm93Point3D c in points_3d)
                    {
                        ClassForms.formMarinePlotter.DoPendingEvents();
                        if (terminate) return;

                        if (c == null) continue;
                        Transform(c, 0, 0, ref lat, ref lon, CIB);
                        if (spans180 == true) lon -= 360f;
                        if ((node = mcgdata.Nodes.GetNode(lat, lon)) == null)
                        { // Add soundings to the node list; sounding are added by feature geometry decoder.
                            mcgdata.Nodes.AddNode(lat, lon, true);
                        }
                    }
                }
            }

            // The per-kind counters only pace the status messages. featureCounter is the feature's
            // index in fos and appears in log lines.
            uint featureCounter = 0;
            uint featurePoint2dCount = 0;
            uint featurePoint3dCount = 0;
            uint featureLineCount = 0;
            uint featureAreaCount = 0;
            ushort key;
            ushort NameKey;

            { // Instantiate the features
                // Put features into the MCG features file
                ClassForms.formCM93toMCG.SetStatusWriting(" <= Features");
                foreach (FeatureObject fo in fos)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if (terminate) return;
                    // Apart from terminate returns and exceptions, every path through a feature
                    // ends at NextFeatureObject, which keeps featureCounter equal to the feature's
                    // index.
                    if (fo == null) goto NextFeatureObject;
                    // Object type 0 is not looked up.
                    if (fo.otype == 0) goto NextFeatureObject;
                    string acronym = GetObjectAcronym(fo.otype);
                    // An unknown object code has already been counted by GetObjectAcronym.
                    if (string.IsNullOrWhiteSpace(acronym)) goto NextFeatureObject;
                    // Refused objects have already been counted by ObjectAllowed.
                    if (!ObjectAllowed(acronym)) goto NextFeatureObject;

                    // Known geometry bytes that carry flag bits are reduced to their geometry
                    // kind, and the mask below does the same for any other value. Example: 130
                    // (flag 128 plus line) becomes 2, and 50 becomes 4 even though its low bits
                    // are 2. A value of 16 stays 16, masks to 0, and ends at the final log line.
                    int objectType = fo.geotype;
                    switch (objectType)
                    {
                        case 16: objectType = 16; break; // Vectors bit value 0001 0000
                        case 24: objectType = 8; break; // Vectors bit value 0001 1000, 3d point: all soundings are in this class
                        case 33: objectType = 1; break; // Vectors bit value 0010 0001
                        case 50: objectType = 4; break; // Areas bit value 0011 0010
                        case 129: objectType = 1; break; // 2dPoints       1000 0001
                        case 130: objectType = 2; break; // Lines          1000 0010
                        case 132: objectType = 4; break; // Areas          1000 0100
                        case 161: objectType = 1; break; // ODDITY         1010 0001

                        case 1:
                        case 2:
                        case 4:
                        case 8: break;
                        default:
                            ClassErrors.Log(string.Format("ClassCM93.CreateMCG: unknown geotype {0} in foi {1} {2}", objectType, featureCounter, acronym));
                            break;
                    }
                    // From here only the geometry kind matters; the flag bits were already used in
                    // ReadFeatureRecordTable.
                    objectType &= 15;

                    // treat like a metes-and-bounds line
                    if (acronym == "DOCARE" && objectType == 2) objectType = 4;
                    // Some soundings were not processed in the features loop
                    else if (acronym == "ACHARE" && objectType == 8) objectType = 4;
                    else if (acronym == "ITDARE") objectType = 4;


                    // DOCARE lines, ACHARE soundings and every ITDARE feature are handled as
                    // areas. The switch then dispatches on the geometry kind.
                    switch (objectType)
                    {
                        case 1: // a point
                            // The status text is updated on every tenth point.
                            if ((++featurePoint2dCount) % 10 == 0)
                                ClassForms.formCM93toMCG.SetStatusWriting(string.Format(" <= Point {0}; object {1} of {2}",
                                    featurePoint2dCount, featureCounter, fos.Length));
                            // pGeometry holds a Cm93Point only when the point's index was valid;
                            // otherwise the feature is skipped.
                            Cm93Point p1 = fo.pGeometry as Cm93Point;
                            if (p1 == null) goto NextFeatureObject;

                            // Changes to accommodate CM93 dictionary versions 13 and 14
                            switch (acronym)
                            {
                                case "CHNWIR":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "DUNARE":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "DYKARE":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "HILARE":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "ITDARE":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "LNDPLC":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "NATARE":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "OFSPRD":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "ROADPT":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "ZEMCNT":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;
                                case "_m_sor":
                                    ObjectNotProcessed("point", acronym);
                                    goto NextFeatureObject;

                                default: break;
                            }
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            Transform(p1, 0, 0, ref lat, ref lon, CIB);
                            if (spans180 == true) lon -= 360f;
                            // The point reuses any existing node at the same position, or adds a
                            // new one.
                            node = mcgdata.Nodes.GetNode(lat, lon);
                            if (node == null)
                            {
                                node = new ClassMcgNode(mcgdata, lat, lon);
                                mcgdata.Nodes.AddNode(node, false);
                            }
                            if (node == null) goto NextFeatureObject;
                            uint pid = mcgdata.Points.GetIdentifier();
                            ClassMcgPoint point = new ClassMcgPoint(mcgdata, pid) { acronym = acronym, node = node };
                            mcgdata.Points.Add(point);
                            // Attributes are decoded before the renames below, so the renames see
                            // the values already mapped by AddAttribute.
                            try
                            {
                                GetAttributes(point, fo);
                            }
                            catch (Exception e)
                            {
                                ClassErrors.Log(string.Format("ClassCM93.CreateMCG Point GetAttributes foi {0}, {1}", featureCounter, e.Message));
                                goto NextFeatureObject;
                            }

                            // ACRONYM CHANGES
                            switch (acronym)
                            {
                                // Most renames follow one pattern: record the change, add the
                                // category attribute only when absent so that a decoded value
                                // takes precedence, then switch the acronym.
                                case "MSTCON": // see CATMST
                                    ObjectAttributeChanged("point", "MSTCON", "LNDMRK", "CATLMK", "7");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "7"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "PINGOS":
                                    ObjectAttributeChanged("point", "PINGOS", "SLOGRD", "CATSLO", "5");
                                    key = (ushort)ClassAttributes.GetCode("CATSLO");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATSLO", "5"));
                                    point.acronym = acronym = "SLOGRD";
                                    break;
                                case "PRDINS":
                                    ObjectAttributeChanged("point", "PRDINS", "PRDARE", "CATPRA", "3");
                                    point.acronym = acronym = "PRDARE";
                                    key = (ushort)ClassAttributes.GetCode("CATPRA");
                                    if (point.attributes.ContainsKey(key)) break;
                                    point.attributes.Add(key, new ClassAttribute("CATPRA", "3"));
                                    break;
                                case "RADDOM":
                                    ObjectAttributeChanged("point", "RADDOM", "LNDMRK", "CATLMK", "15");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "15"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "RODCRS":
                                    ObjectAttributeChanged("point", "RODCRS", "ROADWY", "CATROD", "7");
                                    key = (ushort)ClassAttributes.GetCode("CATROD");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATROD", "7"));
                                    point.acronym = acronym = "ROADWY";
                                    break;
                                case "SILBUI":
                                    ObjectAttributeChanged("point", "SILBUI", "SILTNK", "CATSIL", "1");
                                    key = (ushort)ClassAttributes.GetCode("CATSIL");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATSIL", "1"));
                                    point.acronym = acronym = "SILTNK";
                                    break;
                                case "SPOGRD":
                                    ObjectAttributeChanged("point", "SPOGRD", "DMPGRD", "CATDPG", "5");
                                    key = (ushort)ClassAttributes.GetCode("CATDPG");
                                    point.attributes.Add(key, new ClassAttribute("CATDPG", "5"));
                                    point.acronym = acronym = "DMPGRD";
                                    break;
                                case "TNKCON":
                                    ObjectAttributeChanged("point", "TNKCON", "SILTNK", "CATSIL", "2");
                                    key = (ushort)ClassAttributes.GetCode("CATSIL");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATSIL", "2"));
                                    point.acronym = acronym = "SILTNK";
                                    break;
                                case "TOWERS":
                                    ObjectAttributeChanged("point", "TOWERS", "LNDMRK", "CATLMK", "17");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "17"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "TREPNT":
                                    {
                                        // The CATTRE value is removed and used only in the change
                                        // record. CATVEG 17 is added when no CATVEG exists, and
                                        // the point becomes VEGATN.
                                        string s = "13";
                                        key = (ushort)ClassAttributes.GetCode("CATTRE");
                                        if (point.attributes.ContainsKey(key))
                                        {
                                            s = point.attributes[key].value;
                                            point.attributes.Remove(key);
                                        }
                                        else s = "";
                                        key = (ushort)ClassAttributes.GetCode("CATVEG");
                                        if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATVEG", "17"));
                                        point.acronym = acronym = "VEGATN";
                                        ObjectAttributeChanged("point", "TREPNT", "VEGATN", "CATVEG", s);
                                        break;
                                    }
                                case "VEGARE":
                                    // VEGARE points become VEGATN, keeping their attributes.
                                    ObjectChanged("point", "VEGARE", "VEGATN");
                                    point.acronym = acronym = "VEGATN";
                                    break;
                                case "WIMCON":
                                    ObjectAttributeChanged("point", "WIMCON", "LANMRK", "CATLMK", "19");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "19"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "WNDMIL":
                                    ObjectAttributeChanged("point", "WNDMIL", "LNDMRK", "CATLMK", "18");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "18"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "WIRLNE":
                                    ObjectAttributeChanged("point", "WIRLNE", "DAMCON", "CATDAM", "1");
                                    key = (ushort)ClassAttributes.GetCode("CATDAM");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATDAM", "1"));
                                    point.acronym = acronym = "DAMCON";
                                    break;
                                case "_extgn": // extended navigational aid, generic
                                    // The point becomes a BCNCAR with BCNSHP 5 unless a shape was
                                    // decoded. INFORM is created when absent, with a text naming
                                    // the CM93 origin.
                                    ObjectAttributeChanged("point", "_extgn", "BCNCAR", "BCNSHP", "5");
                                    key = (ushort)ClassAttributes.GetCode("BCNSHP");
                                    if (!point.attributes.ContainsKey(key))
                                    {
                                        point.attributes.Add(key, new ClassAttribute("BCNSHP", "5"));
                                    }
                                    NameKey = (ushort)ClassAttributes.GetCode("INFORM");
                                    if (point.attributes.ContainsKey(NameKey))
                                    {
                                        point.attributes[NameKey].value = "CM93: Extended navigational aid, generic\r\n" + point.attributes[key].value;
                                    }
                                    else
                                    {
                                        point.attributes.Add(NameKey, new ClassAttribute("INFORM", "CM93: Extended navigational aid, generic"));
                                    }
                                    point.acronym = acronym = "BCNCAR";
                                    break;
                                case "_texto":
                                    // _texto points become $TEXTS, keeping their decoded
                                    // attributes.
                                    ObjectChanged("point", "_texto", "$TEXTS");
                                    point.acronym = acronym = "$TEXTS";
                                    break;
                                case "ACHPNT":
                                    ObjectAttributeChanged("point", "ACHPNT", "OBSTRN", "CATOBJ", "9");
                                    key = (ushort)ClassAttributes.GetCode("CATOBJ");
                                    NameKey = (ushort)ClassAttributes.GetCode("OBJNAM");
                                    if (!point.attributes.ContainsKey(NameKey)) point.attributes.Add(key, new ClassAttribute("CATOBJ", "9"));
                                    point.acronym = acronym = "OBSTRN";
                                    break;
                                case "BRTFAC":
                                    ObjectChanged("point", "BRTFAC", "BERTHS");
                                    point.acronym = acronym = "BERTHS";
                                    break;
                                case "BUIREL":
                                    {
                                        // CATREB is turned into a FUNCTN value with the same table
                                        // that AddAttribute uses, and unlisted values fall back to
                                        // 20. An existing FUNCTN is kept. Example: CATREB 4 gives
                                        // FUNCTN 22.
                                        string val = "20";
                                        key = (ushort)ClassAttributes.GetCode("CATREB");
                                        if (point.attributes.ContainsKey(key))
                                        {
                                            val = point.attributes[key].value;
                                            point.attributes.Remove(key);
                                            switch (val)
                                            {
                                                case "1": val = "20"; break;
                                                case "2": val = "21"; break;
                                                case "3": val = "20"; break;
                                                case "4": val = "22"; break;
                                                case "5": val = "23"; break;
                                                case "6": val = "24"; break;
                                                case "7": val = "25"; break;
                                                case "8": val = "26"; break;
                                                case "9": val = "27"; break;
                                                default: val = "20"; break; // assign some value
                                            }
                                        }
                                        key = (ushort)ClassAttributes.GetCode("FUNCTN");
                                        if (!point.attributes.ContainsKey(key))
                                        {
                                            point.attributes.Add(key, new ClassAttribute("FUNCTN", val));
                                            ObjectAttributeChanged("point", "BUIREL", "BUISGL", "FUNCTN", val);
                                        }
                                        else
                                        {
                                            ObjectChanged("point", "BUIREL", "BUISGL");
                                        }
                                        point.acronym = acronym = "BUISGL";
                                        break;
                                    }
                                case "CAIRNS":
                                    ObjectAttributeChanged("point", "CAIRNS", "LNDMRK", "CATLMK", "1");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "1"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "CEMTRY":
                                    ObjectAttributeChanged("point", "CEMTRY", "LNDMRK", "CATLMK", "2");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "2"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "CHIMNY":
                                    // Chimneys become BUISGL with FUNCTN 2 when no FUNCTN was
                                    // decoded.
                                    point.acronym = acronym = "BUISGL";
                                    key = (ushort)ClassAttributes.GetCode("FUNCTN");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("FUNCTN", "2"));
                                    ObjectAttributeChanged("point", "CHIMNY", "BUISGL", "FUNCTN", "2");
                                    break;
                                case "DIFFUS":
                                    point.acronym = acronym = "OBSTRN";
                                    key = (ushort)ClassAttributes.GetCode("CATOBS");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATOBS", "3"));
                                    ObjectAttributeChanged("point", "DIFFUS", "OBSTRN", "CATOBS", "3");
                                    break;
                                case "DSHAER":
                                    ObjectAttributeChanged("point", "DSHARE", "LNDMRK", "CATLMK", "4");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "4"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "FLASTK":
                                    ObjectAttributeChanged("point", "FLASTK", "LNDMRK", "CATLMK", "6");
                                    NameKey = (ushort)ClassAttributes.GetCode("CATLMK");
                                    key = (ushort)ClassAttributes.GetCode("CATOBS");
                                    if (!point.attributes.ContainsKey(NameKey)) point.attributes.Add(NameKey, new ClassAttribute("CATLMK", "6"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "FLGSTF":
                                    ObjectAttributeChanged("point", "FLGSTF", "LNDMRK", "CATLMK", "5");
                                    key = (ushort)ClassAttributes.GetCode("CATLMK");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLMK", "5"));
                                    point.acronym = acronym = "LNDMRK";
                                    break;
                                case "FSHHAV":
                                    ObjectAttributeChanged("point", "FSHHAV", "OBSTRN", "CATOBS", "5");
                                    key = (ushort)ClassAttributes.GetCode("CATOBS");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATOBS", "5"));
                                    point.acronym = acronym = "OBSTRN";
                                    break;
                                case "LITMOI":
                                    ObjectAttributeChanged("point", "LITMOI", "LIGHTS", "CATLIT", "16");
                                    key = (ushort)ClassAttributes.GetCode("CATLIT");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATLIT", "16"));
                                    point.acronym = acronym = "LIGHTS";
                                    break;
                                case "LNDELV":
                                    // HEIGHT is moved to ELEVAT only when ELEVAT is absent. The
                                    // acronym stays LNDELV.
                                    key = (ushort)ClassAttributes.GetCode("HEIGHT");
                                    NameKey = (ushort)ClassAttributes.GetCode("ELEVAT");
                                    if (point.attributes.ContainsKey(key))
                                    {
                                        if (!point.attributes.ContainsKey(NameKey))
                                        {
                                            string val = point.attributes[key].value;
                                            point.attributes.Remove(key);
                                            point.attributes.Add(NameKey, new ClassAttribute("ELEVAT", val));
                                            AttributeChanged("HEIGHT", "ELEVAT", val);
                                        }
                                    }
                                    break;
                                case "LNDSTS":
                                    ObjectAttributeChanged("point", "LNDSTS", "SLCONS", "CATSLC", "11");
                                    key = (ushort)ClassAttributes.GetCode("CATSLC");
                                    if (!point.attributes.ContainsKey(key)) point.attributes.Add(key, new ClassAttribute("CATSLC", "11"));
                                    point.acronym = acronym = "SLCONS";
                                    break;
                                case "MONUMT":
                                    {
                                        // CATMNT values 1 to 5 are translated to CATLMK values and
                                        // CATMNT is removed. Without a CATMNT the value 9 is used.
                                        // Example: CATMNT 5 gives CATLMK 13.
                                        string val = "9"; // other memorial
                                        key = (ushort)ClassAttributes.GetCode("CATMNT");
                                        if (point.attributes.ContainsKey(key))
                                        {
                                            val = point.attributes[key].value;
                                            point.attributes.Remove(key);
                                            switch (val)
                                            {
                                                case "1": val = "10"; break; // memorial plaque
                                                case "2": val = "11"; break; // inscribed stone
                                                case "3": val = "12"; break; // Cairn
                                                case "4": val = "10"; break; // Obelisk
                                                case "5": val = "13"; break; // Statue
                                            }
                                        }
                                        key = (ushort)ClassAttributes.GetCode("CATLMK");
                                        if (!point.attributes.ContainsKey(key))
                                        {
                                            point.attributes.Add(key, new ClassAttribute("CATLMK", val));
                                        }
                                        else if (string.IsNullOrWhiteSpace(point.attributes[key].value))
                                        {
                                            point.attributes[key].value = val;
                                        }
                                        else
                                        {
                                            string s = "";
                                            string old = point.attributes[key].value;
                                            foreach (char c in old)
                                            {
                                                ClassForms.formMarinePlotter.DoPendingEvents();
                                                if (c == ',')
                                                {
                                                    if (s == val) break;
                                                    s = "";
                                                }
                                                else
                                                {
                                                    s += c.ToString();
                                                }
                                            }
                                            if (!string.IsNullOrWhiteSpace(s))
                                            {
                                                if (s != val)
                                                {
                                                    point.attributes[key].value = point.attributes[key].value + "," + val;
                                                }

                                            }
                                        }
                                        point.acronym = acronym = "LNDMRK";
                                        point.attributes[key].value = val;
                                        ObjectAttributeChanged("point", "MONUMT", "LNDMRK", "CATLMK", val);
                                        break;
                                    }

                                default:
                                    break;
                            }
                            // add a generic symbol
                            point.symbol = ClassMcgSymbols.GetSymbol(point);
                            // The symbol above is chosen after the renames, so it follows the MCG
                            // acronym and attributes.
                            goto NextFeatureObject;
                        case 2: // a line/chain
                            // Each line feature is split by BuildLines into point lists, and every
                            // list becomes its own MCG line.
                            if ((++featureLineCount) % 10 == 0)
                                ClassForms.formCM93toMCG.SetStatusWriting(string.Format(" <= Line {0}; object {1} of {2}",
                                    featureLineCount, featureCounter, fos.Length));
                            // Line features with these acronyms are counted as not processed and
                            // skipped.
                            switch (acronym)
                            {
                                case "ACHPNT":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "BRTFAC":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "BUIREL":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "CAIRNS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "CEMTRY":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "DIFFUS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "DOCARE":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "DSHAER":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "DYKARE":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "FLASTK":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "FLGSTF":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "HILARE":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "ITDARE":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "LITMOI":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "LNDPLC":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "LNDSTS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "MSTCON":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "OFSPRD":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "PINGOS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "RADDOM":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "RODCRS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "SPOGRD":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "TNKCON":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "TOWERS":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                                case "_m_sor":
                                    ObjectNotProcessed("line", acronym);
                                    goto NextFeatureObject;
                            }
                            // Only vector-record geometry can be drawn as a line; any other
                            // geometry is skipped without a log entry.
                            if (fo.pGeometry is Vector_record_descriptor[])
                            {
                                List<List<Cm93Point>> lines = BuildLines(fo, CIB);
                                if (terminate) return;
                                foreach (List<Cm93Point> line in lines)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    uint id = mcgdata.Lines.GetIdentifier();
                                    ClassMcgLine arc = new ClassMcgLine("ClassMcgLine", mcgdata, id) { acronym = acronym };
                                    try
                                    {
                                        // Attributes are decoded once per list, so each line of a
                                        // multi-part feature carries its own copy.
                                        GetAttributes(arc, fo);
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Log(string.Format("ClassCM93.CreateMCG Line GetAttributes foi {0}, {1}",
                                            featureCounter, e.Message));
                                        goto NextFeatureObject;
                                    }

                                    // ACRONYM CHANGES
                                    switch (acronym)
                                    {
                                        // Canal, lake and river bank or shore features all become
                                        // COALNE lines.
                                        case "CANBNK":
                                            ObjectChanged("line", "CANBNK", "COALNE");
                                            arc.acronym = acronym = "COALNE";
                                            break;
                                        case "CHNWIR":
                                            arc.acronym = acronym = "CBLSUB";
                                            key = (ushort)ClassAttributes.GetCode("FUNCTN");
                                            NameKey = (ushort)ClassAttributes.GetCode("CATCBL");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(NameKey, new ClassAttribute("CATCBL", "6"));
                                            ClassErrors.Log("ClassCM93.CreateMCG: CHIMNY changed to CBLSUB CATCBL 6");
                                            break;
                                        case "DUNARE":
                                            ClassErrors.Log("ClassCM93.CreateMCG: DUNARE changed to SLOGRD CATSLO 3.");
                                            key = (ushort)ClassAttributes.GetCode("CATSLO");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATSLO", "3"));
                                            arc.acronym = acronym = "SLOGRD";
                                            break;
                                        case "DYKCRW":
                                            ObjectChanged("line", "DYKCRW", "DAMCON");
                                            arc.acronym = acronym = "SLOTOP";
                                            break;
                                        case "FSHHAV":
                                            ClassErrors.Log("ClassCM93.CreateMCG: FSHHAV changed to OBSTRN CATOBS 5.");
                                            key = (ushort)ClassAttributes.GetCode("CATOBS");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATOBS", "5"));
                                            arc.acronym = acronym = "OBSTRN";
                                            break;
                                        case "LAKARE":
                                            ObjectChanged("line", "LAKARE", "COALNE");
                                            arc.acronym = acronym = "COALNE";
                                            break;
                                        case "LAKSHR":
                                            ObjectChanged("line", "LAKSHR", "COALNE");
                                            arc.acronym = acronym = "COALNE";
                                            break;
                                        // HEIGHT is moved to ELEVAT only when ELEVAT is absent,
                                        // and the acronym is kept.
                                        case "LNDELV":
                                            key = (ushort)ClassAttributes.GetCode("HEIGHT");
                                            NameKey = (ushort)ClassAttributes.GetCode("ELEVAT");
                                            if (arc.attributes.ContainsKey(key) && !arc.attributes.ContainsKey(NameKey))
                                            {
                                                string val = arc.attributes[key].value;
                                                arc.attributes.Remove(key);
                                                arc.attributes.Add(NameKey, new ClassAttribute("ELEVAT", val));
                                                AttributeChanged("HEIGHT", "ELEVAT", val);
                                            }
                                            break;
                                        case "NATARE":
                                            ClassErrors.Log("ClassCM93.CreateMCG: NATARE changed to ADMARE JRSDTN 2.");
                                            key = (ushort)ClassAttributes.GetCode("JRSDTN");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("JRSDTN", "2"));
                                            arc.acronym = acronym = "ADMARE";
                                            break;
                                        case "PRDINS":
                                            ObjectAttributeChanged("line", "PRDINS", "PRDARE", "CATPRA", "3");
                                            arc.acronym = acronym = "PRDARE";
                                            key = (ushort)ClassAttributes.GetCode("CATPRA");
                                            if (arc.attributes.ContainsKey(key)) break;
                                            arc.attributes.Add(key, new ClassAttribute("CATPRA", "3"));
                                            break;
                                        case "RIVBNK":
                                            ObjectChanged("line", "RIVBNK", "COALNE");
                                            arc.acronym = acronym = "COALNE";
                                            break;
                                        case "RMPARE":
                                            ObjectAttributeChanged("line", "RMPARE", "SLCONS", "CATSLC", "12");
                                            key = (ushort)ClassAttributes.GetCode("CATSLC");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATSLC", "12"));
                                            arc.acronym = acronym = "SLCONS";
                                            break;
                                        case "ROADPT":
                                            ObjectChanged("line", "ROADPT", "ROADWY");
                                            arc.acronym = acronym = "ROADWY";
                                            break;
                                        case "SLIPWY":
                                            ObjectAttributeChanged("line", "SLIPWY", "SLCONS", "CATSLC", "13");
                                            key = (ushort)ClassAttributes.GetCode("CATSLC");
                                            NameKey = (ushort)ClassAttributes.GetCode("SLCONS");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATSLC", "13"));
                                            arc.acronym = acronym = "SLCONS";
                                            break;
                                        case "WIRLNE":
                                            ObjectAttributeChanged("line", "WIRLNE", "DAMCON", "CATDAM", "1");
                                            key = (ushort)ClassAttributes.GetCode("CATDAM");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATDAM", "1"));
                                            arc.acronym = acronym = "DAMCON";
                                            break;
                                        case "VEGARE":
                                            ObjectChanged("line", "VEGARE", "VEGATN");
                                            arc.acronym = acronym = "VEGATN";
                                            break;
                                        case "TELPHC":
                                            ObjectAttributeChanged("line", "TELPHC", "CONVYR", "CATCON", "1");
                                            key = (ushort)ClassAttributes.GetCode("CATCON");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("CATCON", "1"));
                                            arc.acronym = acronym = "CONVYR";
                                            break;
                                        case "ZEMCNT":
                                            ObjectAttributeChanged("line", "ZEMCNT", "DEPCNT", "VALDCO", "0");
                                            key = (ushort)ClassAttributes.GetCode("VALDCO");
                                            if (!arc.attributes.ContainsKey(key)) arc.attributes.Add(key, new ClassAttribute("VALDCO", "0"));
                                            arc.acronym = acronym = "DEPCNT";
                                            break;
                                        case "_texto":
                                            ObjectChanged("line", "_texto", "$TEXTS");
                                            arc.acronym = acronym = "$TEXTS";
                                            break;

                                        default: break;
                                    }

                                    // add symbol 
                                    arc.symbol = ClassMcgSymbols.GetSymbol(arc);

                                    // CHAIN
                                    mcgdata.Lines.Add(arc);
                                    // LineNodes is the line's node path. Nodes are shared with
                                    // chains by position.
                                    List<ClassMcgNode> LineNodes = new List<ClassMcgNode>();
                                    for (int ii = 0; ii < line.Count; ii++)
                                    {
                                        ClassForms.formMarinePlotter.DoPendingEvents();
                                        if (terminate) return;
                                        Transform(line[ii], 0, 0, ref lat, ref lon, CIB);
                                        if (spans180 == true) lon -= 360f;
                                        node = mcgdata.Nodes.GetNode(lat, lon);
                                        if (node == null)
                                        {
                                            node = new ClassMcgNode(mcgdata, lat, lon);
                                            mcgdata.Nodes.AddNode(node, false);
                                        }
                                        // Consecutive repeats of a node are dropped, which merges
                                        // the duplicated joint points that BuildLines leaves where
                                        // segments meet.
                                        if (LineNodes.Count == 0) LineNodes.Add(node);
                                        else if (LineNodes[LineNodes.Count - 1] != node) LineNodes.Add(node);
                                    }
                                    // The node path is then compressed into chain references
                                    // wherever it follows a chain from the chain pass.
                                    List<ClassMcgLineItem> lineItems = BuildLineItems(mcgdata, LineNodes);
                                    foreach (ClassMcgLineItem item in lineItems) arc.CM93Add(item);
                                }
                                goto NextFeatureObject;
                            }
                            goto NextFeatureObject;

                        case 4: // an area
                            // The area status is updated for every area, not every tenth.
                            ClassForms.formCM93toMCG.SetStatusWriting(string.Format(" <= Area {0}; object {1} of {2}",
                                featureAreaCount + 1, featureCounter, fos.Length));
                            // Area features with these acronyms are counted as not processed and
                            // skipped.
                            switch (acronym)
                            {
                                case "ACHPNT":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "BRTFAC":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "CHNWIR":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "DSHAER":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "FLGSTF":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "LITMOI":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "MSTCON":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "RADDOM":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "TOWERS":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                                case "ZEMCNT":
                                    ObjectNotProcessed("area", acronym);
                                    goto NextFeatureObject;
                            }
                            if (fo.pGeometry is Vector_record_descriptor[])
                            {
                                List<List<Cm93Point>> lines;
                                uint id;
                                ClassMcgArea area;
                                try
                                {
                                    // An exception in BuildLines skips only this feature.
                                    lines = BuildLines(fo, CIB);
                                }
                                catch (Exception e)
                                {
                                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG foi {0}: geotype 4 AREA ... {1}",
                                        featureCounter, e.Message));
                                    goto NextFeatureObject;
                                }
                                if (terminate) return;

                                id = mcgdata.Areas.GetIdentifier();
                                area = new ClassMcgArea(mcgdata, id) { acronym = acronym };

                                try
                                {
                                    GetAttributes(area, fo);
                                }
                                catch (Exception e)
                                {
                                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG Area GetAttributes foi {0}, {1}",
                                        featureCounter, e.Message));
                                    goto NextFeatureObject;
                                }

                                // MARSYS and CSCALE from areas are copied to the MCG as a whole.
                                // Every area overwrites marsys, with an empty string when it has
                                // no MARSYS, so the last area decides it. cscale changes only when
                                // an area has CSCALE, and becomes 0 when that value is not a
                                // number.
                                key = (ushort)ClassAttributes.GetCode("MARSYS");
                                if (area.attributes.ContainsKey(key))
                                {
                                    mcgdata.marsys = area.attributes[key].value;
                                }
                                else mcgdata.marsys = "";

                                key = (ushort)ClassAttributes.GetCode("CSCALE");
                                if (area.attributes.ContainsKey(key))
                                {
                                    try
                                    {
                                        mcgdata.cscale = Convert.ToUInt32(area.attributes[key].value);
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Log("ClassCM93.CreateMCG ... " + area.attributes[key].value + "; " + e.Message +
                                            "\r\nFile: " + mcgdata.pathname);
                                        mcgdata.cscale = 0;
                                    }
                                }

                                switch (acronym) // acronym changes
                                {

                                    case "BUIREL":
                                        {
                                            string val = "20";
                                            key = (ushort)ClassAttributes.GetCode("CATREB");
                                            if (area.attributes.ContainsKey(key))
                                            {
                                                val = area.attributes[key].value;
                                                area.attributes.Remove(key);
                                                switch (val)
                                                {
                                                    case "1": val = "20"; break;
                                                    case "2": val = "21"; break;
                                                    case "3": val = "20"; break;
                                                    case "4": val = "22"; break;
                                                    case "5": val = "23"; break;
                                                    case "6": val = "24"; break;
                                                    case "7": val = "25"; break;
                                                    case "8": val = "26"; break;
                                                    case "9": val = "27"; break;
                                                    default: val = "20"; break; // assign some value
                                                }
                                            }
                                            key = (ushort)ClassAttributes.GetCode("FUNCTN");
                                            if (!area.attributes.ContainsKey(key))
                                            {
                                                area.attributes.Add(key, new ClassAttribute("FUNCTN", val));
                                                ObjectAttributeChanged("point", "BUIREL", "BUISGL", "FUNCTN", val);
                                            }
                                            else
                                            {
                                                ObjectChanged("point", "BUIREL", "BUISGL");
                                            }
                                            area.acronym = acronym = "BUISGL";
                                            break;
                                        }
                                    case "CAIRNS":
                                        ObjectAttributeChanged("area", "CAIRNS", "LNKMRK", "CATLMK", "1");
                                        key = (ushort)ClassAttributes.GetCode("CATLMK");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATLMK", "1"));
                                        area.acronym = acronym = "LNDMRK";
                                        break;
                                    case "CEMTRY":
                                        ObjectAttributeChanged("area", "CEMTRY", "LNDMRK", "CATLMK", "2");
                                        key = (ushort)ClassAttributes.GetCode("CATLMK");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATLMK", "2"));
                                        area.acronym = acronym = "LNDMRK";
                                        break;
                                    case "CHIMNY":
                                        area.acronym = acronym = "BUISGL";
                                        key = (ushort)ClassAttributes.GetCode("FUNCTN");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("FUNCTN", "2"));
                                        ObjectAttributeChanged("area", "CHIMNY", "BUISGL", "FUNCTN", "2");
                                        break;
                                    case "DIFFUS":
                                        area.acronym = acronym = "OBSTRN";
                                        key = (ushort)ClassAttributes.GetCode("CATOBS");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATOBS", "3"));
                                        ObjectAttributeChanged("area", "DIFFUS", "OBSTRN", "CATOBS", "3");
                                        break;
                                    case "DUNARE":
                                        ObjectAttributeChanged("area", "DUNARE", "SLOGRD", "CATSLO", "3");
                                        key = (ushort)ClassAttributes.GetCode("CATSLO");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSLO", "3"));
                                        area.acronym = acronym = "SLOGRD";
                                        break;
                                    case "DYKARE":
                                        ObjectChanged("area", "DYKARE", "DYKCON");
                                        area.acronym = acronym = "DYKCON";
                                        break;
                                    case "FLASTK":
                                        ObjectAttributeChanged("area", "FLASTK", "LNDMRK", "CATLMK", "6");
                                        NameKey = (ushort)ClassAttributes.GetCode("CATLMK");
                                        key = (ushort)ClassAttributes.GetCode("CATOBS");
                                        if (!area.attributes.ContainsKey(NameKey)) area.attributes.Add(NameKey, new ClassAttribute("CATLMK", "6"));
                                        area.acronym = acronym = "LNDMRK";
                                        break;
                                    case "FSHHAV":
                                        ObjectAttributeChanged("area", "FSHHAV", "OBSTRN", "CATOBS", "5");
                                        key = (ushort)ClassAttributes.GetCode("CATOBS");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATOBS", "5"));
                                        area.acronym = acronym = "OBSTRN";
                                        break;
                                    case "HILARE":
                                        ObjectAttributeChanged("area", "HILARE", "SLOGRD", "CATSLO", "4");
                                        key = (ushort)ClassAttributes.GetCode("CATSLO");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSLO", "4"));
                                        area.acronym = acronym = "SLOGRD";
                                        break;
                                    case "ITDARE":
                                        ObjectAttributeChanged("area", "ITDARE", "DEPARE", "DRVAL1 -1.0", "DRVAL2 0.0");
                                        ClassAttribute ca = new ClassAttribute("DRVAL1", "-1.0");
                                        ClassAttribute cb = new ClassAttribute("DRVAL2", "0");
                                        area.acronym = acronym = "DEPARE";
                                        key = (ushort)ClassAttributes.GetCode("DRVAL1");
                                        area.attributes.Add(key, ca);
                                        key = (ushort)ClassAttributes.GetCode("DRVAL2");
                                        area.attributes.Add(key, cb);
                                        break;
                                    case "LNDPLC":
                                        ObjectAttributeChanged("area", "LNDPLC", "SMCFAC", "CATSCF", "28");
                                        key = (ushort)ClassAttributes.GetCode("CATSCF");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSCF", "28"));
                                        area.acronym = acronym = "SMCFAC";
                                        break;
                                    case "LNDSTS":
                                        ObjectAttributeChanged("area", "LNDSTS", "SLCONS", "CATSLC", "11");
                                        key = (ushort)ClassAttributes.GetCode("CATSLC");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSLC", "11"));
                                        area.acronym = acronym = "SLCONS";
                                        break;
                                    case "NATARE":
                                        ObjectAttributeChanged("area", "NATARE", "ADMARE", "JRSDTN", "2");
                                        key = (ushort)ClassAttributes.GetCode("JRSDTN");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("JRSDTN", "2"));
                                        area.acronym = acronym = "ADMARE";
                                        break;
                                    case "OFSPRD":
                                        ObjectChanged("area", "OFSPRD", "OSPARE");
                                        area.acronym = acronym = "OSPARE";
                                        break;
                                    case "PINGOS":
                                        ObjectAttributeChanged("area", "PINGOS", "SLOGRD", "CATSLO", "5");
                                        key = (ushort)ClassAttributes.GetCode("CATSLO");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSLO", "5"));
                                        area.acronym = acronym = "SLOGRD";
                                        break;
                                    case "PRDINS":
                                        ObjectAttributeChanged("area", "PRDINS", "PRDARE", "CATPRA", "3");
                                        area.acronym = acronym = "PRDARE";
                                        key = (ushort)ClassAttributes.GetCode("CATPRA");
                                        if (area.attributes.ContainsKey(key)) break;
                                        area.attributes.Add(key, new ClassAttribute("CATPRA", "3"));
                                        break;
                                    case "RMPARE":
                                        ObjectAttributeChanged("line", "RMPARE", "SLCONS", "CATSLC", "12");
                                        NameKey = (ushort)ClassAttributes.GetCode("CATSLC");
                                        key = (ushort)ClassAttributes.GetCode("SLCONS");
                                        if (!area.attributes.ContainsKey(NameKey)) area.attributes.Add(NameKey, new ClassAttribute("CATSLC", "12"));
                                        area.acronym = acronym = "SLCONS";
                                        break;
                                    case "ROADPT":
                                        ObjectChanged("area", "ROADPT", "ROADWY");
                                        area.acronym = acronym = "ROADWY";
                                        break;
                                    case "RODCRS":
                                        ObjectAttributeChanged("area", "RODCRS", "ROADWY", "CATROD", "7");
                                        NameKey = (ushort)ClassAttributes.GetCode("CATROD");
                                        key = (ushort)ClassAttributes.GetCode("CATSLO");
                                        if (!area.attributes.ContainsKey(NameKey)) area.attributes.Add(NameKey, new ClassAttribute("CATROD", "7"));
                                        area.acronym = acronym = "ROADWY";
                                        break;
                                    case "SILBUI":
                                        ObjectAttributeChanged("area", "SILBUI", "SILTNK", "CATSIL", "1");
                                        key = (ushort)ClassAttributes.GetCode("CATSIL");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSIL", "1"));
                                        area.acronym = acronym = "SILTNK";
                                        break;
                                    case "SLTPAN":
                                        ObjectAttributeChanged("area", "SLTPAN", "LNDRGN", "CATLND", "15");
                                        key = (ushort)ClassAttributes.GetCode("CATLND");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATLND", "15"));
                                        area.acronym = acronym = "SLCONS";
                                        break;
                                    case "SLIPWY":
                                        ObjectAttributeChanged("area", "SLIPWY", "SLCONS", "CATSLC", "13");
                                        key = (ushort)ClassAttributes.GetCode("CATSLC");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSLC", "13"));
                                        area.acronym = acronym = "SLCONS";
                                        break;
                                    case "SPOGRD":
                                        ObjectAttributeChanged("area", "SPOGRD", "DMPGRD", "CATDPG", "5");
                                        key = (ushort)ClassAttributes.GetCode("CATDPG");
                                        area.attributes.Add(key, new ClassAttribute("CATDPG", "5"));
                                        area.acronym = acronym = "DMPGRD";
                                        break;
                                    case "TNKCON":
                                        ObjectAttributeChanged("area", "TNKCON", "SILTNK", "CATSIL", "2");
                                        key = (ushort)ClassAttributes.GetCode("CATSIL");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATSIL", "2"));
                                        area.acronym = acronym = "SILTNK";
                                        break;
                                    case "VEGARE":
                                        ObjectChanged("area", "VEGARE", "VEGATN");
                                        area.acronym = acronym = "VEGATN";
                                        break;
                                    case "WNDMIL":
                                        ObjectAttributeChanged("area", "WNDMIL", "LNDMRK", "CATLMK", "18");
                                        key = (ushort)ClassAttributes.GetCode("CATLMK");
                                        if (!area.attributes.ContainsKey(key)) area.attributes.Add(key, new ClassAttribute("CATLMK", "18"));
                                        area.acronym = acronym = "LNDMRK";
                                        break;
                                    case "_m_sor":
                                        // _m_sor areas become M_COVR, keeping their attributes.
                                        ObjectChanged("area", "_m_sor", "M_COVR");
                                        area.acronym = acronym = "M_COVR";
                                        break;
                                    case "_texto":
                                        ObjectChanged("area", "_texto", "$TEXTS");
                                        area.acronym = acronym = "$TEXTS";
                                        break;

                                    default: break;
                                }

                                // The first OBJNAM found, taken over areas in feature order and in
                                // key order within an area, becomes the MCG title.
                                foreach (var attributeKey in area.attributes.Keys)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    ClassAttribute attribute = area.attributes[attributeKey];
                                    if (attribute.acronym == "OBJNAM" && string.IsNullOrWhiteSpace(mcgdata.title)) mcgdata.title = attribute.value;
                                }

                                // Symbol and closure are set from the renamed acronym and
                                // attributes.
                                area.symbol = ClassMcgSymbols.GetSymbol(area);

                                area.CheckClosure();
                                mcgdata.Areas.Add(area);
                                List<ClassMcgNode> LineNodes = new List<ClassMcgNode>(); // this Area's polygon
                                // The rings from BuildLines are joined into one node path. After
                                // each ring except the last, the path's very first node is
                                // appended, so the path returns to the start before the next ring
                                // begins.
                                for (int i1 = 0; i1 < lines.Count; i1++)
                                {
                                    ClassForms.formMarinePlotter.DoPendingEvents();
                                    if (terminate) return;
                                    for (int j1 = 0; j1 < lines[i1].Count; ++j1)
                                    {
                                        ClassForms.formMarinePlotter.DoPendingEvents();
                                        Transform(lines[i1][j1], 0, 0, ref lat, ref lon, CIB);
                                        if (spans180 == true) lon -= 360f;
                                        node = mcgdata.Nodes.GetNode(lat, lon);
                                        if (node == null)
                                        {
                                            node = new ClassMcgNode(mcgdata, lat, lon);
                                            mcgdata.Nodes.AddNode(node, false);
                                        }
                                        if (LineNodes.Count == 0) LineNodes.Add(node);
                                        else if (LineNodes[LineNodes.Count - 1] != node) LineNodes.Add(node);
                                    }

                                    if (i1 + 1 >= lines.Count) break;
                                    LineNodes.Add(LineNodes[0]);
                                }
                                // The final closing node is added only when needed. An area with
                                // no points gets no closing node.
                                if (LineNodes.Count > 0 && LineNodes[0] != LineNodes[LineNodes.Count - 1])
                                    LineNodes.Add(LineNodes[0]);
                                if (LineNodes.Count > 0 && LineNodes[0] != LineNodes[LineNodes.Count - 1])
                                    LineNodes.Add(LineNodes[0]);

                                // The combined path is compressed into chain references in the
                                // same way as a line's.
                                List<ClassMcgLineItem> lineItems = BuildLineItems(mcgdata, LineNodes);

                                foreach (ClassMcgLineItem item in lineItems) area.CM93Add(item);

                                // A SILTNK area also gets a point at its centre with a fixed
                                // symbol. That point carries no attributes.
                                if (area.acronym == "SILTNK")
                                {
                                    lat = 0.0;
                                    lon = 0.0;
                                    if (area.GetCenter(ref lat, ref lon))
                                    {
                                        pid = mcgdata.Points.GetIdentifier();
                                        point = new ClassMcgPoint(mcgdata, pid);
                                        point.symbol = ClassSymbols.GetSymbol("SILBUI01", "SYM");
                                        point.node = new ClassMcgNode(mcgdata, lat, lon);
                                        mcgdata.Nodes.AddNode(point.node, false);
                                        point.acronym = acronym;
                                        mcgdata.Points.Add(point);
                                    }
                                }

                                // Closure is only checked and logged; the area is kept either way.
                                List<ClassMcgNode> areaNodes = area.GetNodeList();
                                if (areaNodes.Count > 0 && areaNodes[0] != areaNodes[areaNodes.Count - 1])
                                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG AREA {0} '{1}' Not closed!", area.fid, area.acronym));
                                goto NextFeatureObject;
                            }
                            ClassErrors.Log(string.Format("ClassCM93.CreateMCG CreateMCG AREA geometry is not a vector_record_descriptor[] at foi '{0}'",
                                featureCounter));
                            goto NextFeatureObject;

                        // Every 3D point of the feature's descriptor becomes a sounding at a
                        // shared node.
                        case 8: // sounding
                            ClassForms.formCM93toMCG.SetStatusWriting(" <= Soundings");
                            int pointCount = 0;
                            Geometry_descriptor gd = fo.pGeometry as Geometry_descriptor;
                            if (gd == null) goto NextFeatureObject;
                            // This count is used only in the status text.
                            pointCount += gd.p_points_3d.Length;
                            Cm93Point3D[] points_3d = gd.p_points_3d;
                            foreach (Cm93Point3D c3 in points_3d)
                            {
                                ClassForms.formMarinePlotter.DoPendingEvents();
                                if (terminate) return;

                                if ((++featurePoint3dCount) % 10 == 0)
                                    ClassForms.formCM93toMCG.SetStatusWriting(string.Format(" <= Soundings {0} of {1}; object {2} of {3}",
                                        featurePoint3dCount, pointCount, featureCounter, fos.Length));
                                Transform(c3, 0, 0, ref lat, ref lon, CIB);
                                if (spans180 == true) lon -= 360f;
                                // Soundings share nodes by position with everything else.
                                node = mcgdata.Nodes.GetNode(lat, lon);
                                if (node == null)
                                {
                                    node = new ClassMcgNode(mcgdata, lat, lon);
                                    mcgdata.Nodes.AddNode(node, false);
                                }
                                float zm;
                                // A z below 12000 is read in tenths; 12000 or more has 12000
                                // subtracted. Example: z = 125 gives 12.5, and z = 12030 gives 30.
                                if (c3.z < 12000) { zm = ((float)c3.z) / 10; }
                                else zm = c3.z - 12000;
                                ClassMcgSounding sounding = new ClassMcgSounding(mcgdata, node, zm);
                                // Any other acronym is logged and changed to SOUNDG. The change
                                // sticks for the rest of this feature's soundings, so it is logged
                                // once per feature.
                                if (acronym != "SOUNDG")
                                {
                                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Changed [{0}] to SOUNDG in foi {1}", acronym, featureCounter));
                                    acronym = "SOUNDG";
                                }
                                sounding.acronym = acronym;
                                try
                                {
                                    // Each sounding decodes the feature's whole attribute block
                                    // again.
                                    GetAttributes(sounding, fo);
                                }
                                catch (Exception e)
                                {
                                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG Sounding GetAttributes foi {0}, {1}", featureCounter, e.Message));
                                    goto NextFeatureObject;
                                }

                                // some soundings carry other attributes, e.g. a wreck or a buoy
                                sounding.symbol = ClassMcgSymbols.GetSymbol(sounding);
                                mcgdata.Soundings.Add(sounding); // a sounding to the list
                            }
                            goto NextFeatureObject;

                        case 3: break; // can't tell what the geometry is
                    }
                    // Reached, after this log line, for geometry kinds without a case, such as 0
                    // and 3.
                    ClassErrors.Log(string.Format("ClassCM93.CreateMCG object code? {0,3} {1,3} '{2}'", objectType, fo.otype, acronym));
                // Every feature that finishes without a return or an exception passes here, so the
                // counter advances exactly once per feature.
                NextFeatureObject:
                    featureCounter++;
                }
                // The totals are logged before the file is saved.
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Nodes '{0}'", mcgdata.Nodes.Count));
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Chains '{0}'", mcgdata.Chains.list.Count));
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Soundings '{0}'", mcgdata.Soundings.list.Count));
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Points '{0}'", mcgdata.Points.list.Count));
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Lines '{0}'", mcgdata.Lines.list.Count));
                ClassErrors.Log(string.Format("ClassCM93.CreateMCG: Areas '{0}'", mcgdata.Areas.list.Count));
                ClassForms.formCM93toMCG.SetStatusWriting(" <= Saving MCG");
                // The MCG is written to the path computed at the start of this method.
                mcgdata.FileSave(pathname, false);

                // The converted data is not kept in ClassMCG.McgList; only its coverage is drawn
                // afterwards.
                ClassMCG.McgList.Remove(mcgdata);
                mcgdata.Clear(); // no longer need the features
                ClassForms.formMarinePlotter.DrawMcgCoverage(mcgdata, false, false);
            }
        }

        //====================================================================

        private static readonly byte[] Table0 = {
			0xCD, 0xEA, 0xDC, 0x48, 0x3E, 0x6D, 0xCA, 0x7B, 0x52, 0xE1, 0xA4, 0x8E, 0xAB, 0x05, 0xA7, 0x97, 
			0xB9, 0x60, 0x39, 0x85, 0x7C, 0x56, 0x7A, 0xBA, 0x68, 0x6E, 0xF5, 0x5D, 0x02, 0x4E, 0x0F, 0xA1, 
			0x27, 0x24, 0x41, 0x34, 0x00, 0x5A, 0xFE, 0xCB, 0xD0, 0xFA, 0xF8, 0x6C, 0x74, 0x96, 0x9E, 0x0E, 
			0xC2, 0x49, 0xE3, 0xE5, 0xC0, 0x3B, 0x59, 0x18, 0xA9, 0x86, 0x8F, 0x30, 0xC3, 0xA8, 0x22, 0x0A, 
			0x14, 0x1A, 0xB2, 0xC9, 0xC7, 0xED, 0xAA, 0x29, 0x94, 0x75, 0x0D, 0xAC, 0x0C, 0xF4, 0xBB, 0xC5, 
			0x3F, 0xFD, 0xD9, 0x9C, 0x4F, 0xD5, 0x84, 0x1E, 0xB1, 0x81, 0x69, 0xB4, 0x09, 0xB8, 0x3C, 0xAF, 
			0xA3, 0x08, 0xBF, 0xE0, 0x9A, 0xD7, 0xF7, 0x8C, 0x67, 0x66, 0xAE, 0xD4, 0x4C, 0xA5, 0xEC, 0xF9, 
			0xB6, 0x64, 0x78, 0x06, 0x5B, 0x9B, 0xF2, 0x99, 0xCE, 0xDB, 0x53, 0x55, 0x65, 0x8D, 0x07, 0x33, 
			0x04, 0x37, 0x92, 0x26, 0x23, 0xB5, 0x58, 0xDA, 0x2F, 0xB3, 0x40, 0x5E, 0x7F, 0x4B, 0x62, 0x80, 
			0xE4, 0x6F, 0x73, 0x1D, 0xDF, 0x17, 0xCC, 0x28, 0x25, 0x2D, 0xEE, 0x3A, 0x98, 0xE2, 0x01, 0xEB, 
			0xDD, 0xBC, 0x90, 0xB0, 0xFC, 0x95, 0x76, 0x93, 0x46, 0x57, 0x2C, 0x2B, 0x50, 0x11, 0x0B, 0xC1, 
			0xF0, 0xE7, 0xD6, 0x21, 0x31, 0xDE, 0xFF, 0xD8, 0x12, 0xA6, 0x4D, 0x8A, 0x13, 0x43, 0x45, 0x38, 
			0xD2, 0x87, 0xA0, 0xEF, 0x82, 0xF1, 0x47, 0x89, 0x6A, 0xC8, 0x54, 0x1B, 0x16, 0x7E, 0x79, 0xBD, 
			0x6B, 0x91, 0xA2, 0x71, 0x36, 0xB7, 0x03, 0x3D, 0x72, 0xC6, 0x44, 0x8B, 0xCF, 0x15, 0x9F, 0x32, 
			0xC4, 0x77, 0x83, 0x63, 0x20, 0x88, 0xF6, 0xAD, 0xF3, 0xE8, 0x4A, 0xE9, 0x35, 0x1C, 0x5F, 0x19, 
			0x1F, 0x7D, 0x70, 0xFB, 0xD1, 0x51, 0x10, 0xD3, 0x2E, 0x61, 0x9D, 0x5C, 0x2A, 0x42, 0xBE, 0xE6
		};
        /// <summary>
        /// Filled by Initialize from Table0.
        /// </summary>
        private static readonly byte[] EncodeTable = new byte[256];
        /// <summary>
        /// Filled by Initialize. Every decoding Read overload indexes it with raw file bytes, which
        /// always fit its 256 entries.
        /// </summary>
        private static readonly byte[] DecodeTable = new byte[256];

        /// <summary>
        /// Keyed by cell path. ReadHeader and FileOpen fill it and FileClose clears it; it is
        /// public so other code can read and flag entries.
        /// </summary>
        public static Dictionary<string, ClassCM93Coverage> CoverageList = new Dictionary<string, ClassCM93Coverage>();
        /// <summary>
        /// Set by Initialize from the plot window and cleared by FileClose. When it is null,
        /// ReadHeader accepts every cell.
        /// </summary>
        private static ClassRectangleLatLon selectRectangle = null;
        public static ClassCM93Coverage selectedCM93Cell = null;
        /// <summary>
        /// Path of the cell being read; ReadHeader uses it as the CoverageList key and in its log
        /// messages.
        /// </summary>
        private static string cm93Pathname = "";
        /// <summary>
        /// True only after display-only mode has drawn the last header's coverage.
        /// </summary>
        public static bool cellDisplayed = false;
        /// <summary>
        /// Set by Initialize. GetMcgPathname replaces cm93Folder with mcgFolder when it mirrors the
        /// folder tree.
        /// </summary>
        private static string cm93Folder = "";
        private static string mcgFolder = "";

        private static bool displayOnly = false;// check location only
        /// <summary>
        /// Set by ShouldTerminate and cleared by Read. Loops test it to stop early, and most of
        /// them then report failure.
        /// </summary>
        private static bool terminate = false;
        private static bool overwrite = false;
        /// <summary>
        /// Set by Transform when a longitude exceeds 180 and cleared by Read. CreateMCG then
        /// subtracts 360 from longitudes.
        /// </summary>
        private static bool spans180 = false;
        /// <summary>
        /// Set when a read returns no bytes and cleared by Read, which logs it at end.
        /// </summary>
        private static bool EOF = false;
        /// <summary>
        /// Public tallies that Read resets per cell. The error counts grow when a feature's
        /// geometry index is out of range; the plain counts grow per feature of each geometry kind
        /// read.
        /// </summary>
        public static int errorPoint3dCount = 0;
        public static int errorPoint2dCount = 0;
        public static int errorLineCount = 0;
        public static int errorAreaCount = 0;
        public static int errorRead = 0;
        public static int point3dCount = 0;
        public static int point2dCount = 0;
        public static int lineCount = 0;
        public static int areaCount = 0;


        /// <summary>
        /// Cleared by Read, filled by CreateMCG's chain pass and read by BuildLineItems. Keys are
        /// node references, so lookups depend on nodes being shared by position.
        /// </summary>
        private static Dictionary<ClassMcgNode, List<ClassMcgChain>> nodeChainList = new Dictionary<ClassMcgNode, List<ClassMcgChain>>();
        /// <summary>
        /// Attribute dictionary by numeric code. GetAttributes looks codes up with a single byte
        /// from the block.
        /// </summary>
        private static SortedDictionary<uint, ClassCM93DicDataAttribute> dicAttributes = new SortedDictionary<uint,
                                                                            ClassCM93DicDataAttribute>();
        /// <summary>
        /// Object dictionary by numeric code. GetObjectAcronym looks up a feature's object type
        /// byte here.
        /// </summary>
        private static SortedDictionary<uint, ClassCM93DicDataObject> dicObjects = new SortedDictionary<uint,
                                                                            ClassCM93DicDataObject>();

        /// <summary>
        /// Filled alongside the code maps for lookup by acronym. Add also throws here on a
        /// duplicate acronym.
        /// </summary>
        private static SortedDictionary<string, uint> dicIndexAttributes = new SortedDictionary<string, uint>();
        private static SortedDictionary<string, uint> dicIndexObjects = new SortedDictionary<string, uint>();

        /// <summary>
        /// Summary tallies read by WriteSummary, keyed as each recorder method describes. CreateMCG
        /// clears all of them before it builds.
        /// </summary>
        private static SortedDictionary<string, ClassCM93AttributeNotAllowed> cm93AttributesNotAllowed =
            new SortedDictionary<string, ClassCM93AttributeNotAllowed>();
        private static SortedDictionary<string, ClassCM93AttributeNotProcessed> cm93AttributesNotProcessed =
            new SortedDictionary<string, ClassCM93AttributeNotProcessed>();
        private static SortedDictionary<string, ClassCM93ObjectNotProcessed> cm93ObjectsNotProcessed =
            new SortedDictionary<string, ClassCM93ObjectNotProcessed>();

        private static SortedDictionary<string, ClassCM93ObjectAttributeChanged> cm93ObjectAttributesChanged =
            new SortedDictionary<string, ClassCM93ObjectAttributeChanged>();
        private static SortedDictionary<string, ClassCM93AttributeChanged> cm93AttributesChanged =
            new SortedDictionary<string, ClassCM93AttributeChanged>();

        private static SortedDictionary<uint, ClassCM93UnknownObjectCode> cm93UnknownObjectCodes =
            new SortedDictionary<uint, ClassCM93UnknownObjectCode>();
        private static SortedDictionary<string, ClassCM93ObjectNotAllowed> cm93ObjectsNotAllowed =
            new SortedDictionary<string, ClassCM93ObjectNotAllowed>();
        private static SortedDictionary<string, ClassCM93ObjectChanged> cm93ObjectsChanged =
            new SortedDictionary<string, ClassCM93ObjectChanged>();


        /// <summary>
        /// The field types decide how many bytes each read in ReadHeader consumes: 2 for ushort, 4
        /// for int and 8 for double. Changing a type shifts every later field.
        /// </summary>
        private class HeaderStruct // was header
        {
            public double lon_min;
            public double lat_min;
            public double lon_max;
            public double lat_max;
            public double easting_min;
            public double northing_min;
            public double easting_max;
            public double northing_max;
            public ushort n_vector_records;
            public int n_vector_record_points;
            public int m_46;
            public int m_4a;
            public ushort n_point3d_records;
            public int m_50;
            public int m_54;
            public ushort n_point2d_records;
            public ushort m_5a;
            public ushort m_5c;
            public ushort n_feature_records;
            public int m_60;
            public int m_64;
            public ushort m_68;
            public ushort m_6a;
            public ushort m_6c;
            public int n_related_object_pointers;
            public int m_72;
            public ushort m_76;
            public int m_78;
            public int m_7c;
        }

        /// <summary>
        /// Holds one cell's parsed tables from ReadHeader through CreateMCG. It is a class passed
        /// by ref, so every stage fills the same instance.
        /// </summary>
        private class CellInfoBlock // was cellInfoBlock
        {
            /// <summary>
            /// Scales and origins set in ReadHeader. Transform uses them to turn 16-bit grid values
            /// into easting and northing.
            /// </summary>
            public double transform_x_rate;
            public double transform_y_rate;
            public double transform_x_origin;
            public double transform_y_origin;
            public Cm93Point[] p_point2d_records;
            public FeatureObject[] related_feature_objects;
            public byte[] attribute_block_top;
            public Geometry_descriptor[] geometry_descriptors;
            public Geometry_descriptor[] point3d_descriptors;
            public Cm93Point[] vector_record_block_top;
            public Cm93Point3D[] p3dpoint_array;
            public string pathname = "";
            public string cellname = "";
            public int n_vector_records;
            public int npoint3d_descriptors;
            public int n_point2d_records;
            public int nFeatureObjects;
            public bool b_have_offsets;
            public bool b_have_user_offsets;
            public double user_xoff;
            public double user_yoff;
            public Vector_record_descriptor[] vector_record_descriptors;
            public FeatureObject[] FeatureObjects;
        }

        /// <summary>
        /// Holds a vector record's 2D points, or a 3D descriptor's sounding points. n_points and
        /// n_points_3d mirror the lengths of their arrays.
        /// </summary>
        private class Geometry_descriptor // was geometry_descriptor
        {
            public ushort n_points;
            public Cm93Point[] p_points;
            public ushort n_points_3d;
            public Cm93Point3D[] p_points_3d;
        }

        /// <summary>
        /// One segment reference of a line or an area: the vector record it uses, and the 3 usage
        /// bits taken from the top of the index ushort. BuildLines reverses the points when bit 4
        /// is set.
        /// </summary>
        private class Vector_record_descriptor  // was vector_record_descriptor
        {
            public Geometry_descriptor pGeom_Description;
            public byte segment_usage;
        }

        /// <summary>
        /// Grid coordinates from 0 to 65535 within the cell; Transform converts them to degrees.
        /// </summary>
        private class Cm93Point // was point
        {
            public ushort x;
            public ushort y;
        }

        /// <summary>
        /// x and y are grid coordinates as for Cm93Point; z holds the sounding value that CreateMCG
        /// converts.
        /// </summary>
        private class Cm93Point3D // was point_3d
        {
            public ushort x;
            public ushort y;
            public ushort z;
        }

        /// <summary>
        /// One feature record. pGeometry is a Cm93Point for a point, a Vector_record_descriptor
        /// array for a line or an area, or a Geometry_descriptor for a 3D point; it is null when no
        /// valid geometry was read. n_attributes is the number of attributes in attributes_block.
        /// </summary>
        private class FeatureObject // was feature_object
        {
            public byte otype;
            public byte geotype;
            public ushort n_geom_elements;
            public object pGeometry;
            public byte n_related_objects;
            public object related_object_pointer_array;
            public byte n_attributes;
            public byte[] attributes_block;
        }

        /// <summary>
        /// Bare file name of the last MCG that CreateMCG started, public for other code to read.
        /// </summary>
        public static string mcgFilename = "";
        /// <summary>
        /// Set by ReadHeader when the cell lies outside selectRectangle; Read then returns without
        /// building.
        /// </summary>
        private static bool skipCell = false;
        /// <summary>
        /// Log path for the current cell. Read sets it and hands it to ClassErrors.RenameLog when
        /// the cell is finished.
        /// </summary>
        private static string logFile = "";
    }
}
