using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Writes small test charts into a folder, as plainly as their formats allow. Every chart
    /// covers the same 0.1 by 0.1 degree box whose south-west corner is given (by default
    /// 50.00 N, 1.10 W), so charts of different kinds lie on top of one another.
    /// <list type="bullet">
    /// <item>WriteEnc: an S-57 ENC cell "name.000" (ISO 8211): DSID/DSSI, DSPM, isolated and
    /// connected nodes and edges (SG2D, SG3D, VRPT), and the features DEPARE (area, the whole
    /// box less the land), LNDARE (area), COALNE and DEPCNT (lines), BOYLAT (point) and SOUNDG (three
    /// soundings).</item>
    /// <item>WriteEncUpdate: its update "name.001": adds a LIGHTS point at a new node and renames
    /// the buoy.</item>
    /// <item>WriteCatalog031: an exchange set's catalogue "CATALOG.031" listing cells of the box.</item>
    /// <item>WriteKap: a BSB 3 raster chart "name.kap", 64 pixels wide and as high as square
    /// Mercator pixels make it (100 at 50 N), 4 bits, palettes RGB, DAY, DSK and NGT; the left half
    /// is sea (colour 1), the right half land (colour 2), with a black (colour 3) line along the
    /// middle row.</item>
    /// <item>WriteImg: an image chart "name.png" of the same size, left half blue, right half buff,
    /// with its header "name.png.hdr" (returned).</item>
    /// </list>
    /// </summary>
    public static class TestCharts
    {
        public const double Size = 0.1;

        // S-57 codes (object classes and attributes) the cell uses.
        private const int DEPARE = 42, LNDARE = 71, COALNE = 30, DEPCNT = 43, BOYLAT = 17, SOUNDG = 129, LIGHTS = 75;
        private const int BOYSHP = 4, CATLAM = 36, COLOUR = 75, DRVAL1 = 87, DRVAL2 = 88, OBJNAM = 116, VALDCO = 174;
        private const int Comf = 10000000, Somf = 10;
        private const byte UT = 0x1F, FT = 0x1E;

        #region ENC

        /// <summary>Writes the ENC cell and returns its path ("folder/name.000").</summary>
        public static string WriteEnc(string folder, string name = "TEST0001", double south = 50.0, double west = -1.1)
        {
            Func<double, double, int[]> at = (dy, dx) => new[] { Y(south + dy), X(west + dx) };
            var records = new List<byte[]>
            {
                Ddr(false),
                Dr(1, Field("DSID", DsidBytes(name + ".000", 1, "0", "20240101")),
                      Field("DSSI", B(2, 1), B(0, 1), B(1, 1), B(0, 4), B(0, 4), B(6, 4), B(0, 4), B(2, 4), B(4, 4), B(3, 4), B(0, 4))),
                Dr(2, Field("DSPM", B(20, 1), B(1, 4), B(2, 1), B(17, 1), B(23, 1), B(22000, 4), B(1, 1), B(1, 1), B(1, 1), B(1, 1), B(Comf, 4), B(Somf, 4), A(""))),
                // Isolated nodes: the buoy, and the soundings (depth in metres).
                Node(3, 110, 1, Sg2d(at(0.04, 0.07))),
                Node(4, 110, 2, Sg3d(new[] { at(0.03, 0.06), at(0.06, 0.08), at(0.02, 0.03) }, new[] { 12.3, 8.5, 15.0 })),
                // Connected nodes: the land's corner, the ends of the depth contour, the cell's corner.
                Node(5, 120, 1, Sg2d(at(0.05, 0.01))),
                Node(6, 120, 2, Sg2d(at(0.01, 0.01))),
                Node(7, 120, 3, Sg2d(at(0.01, 0.09))),
                Node(8, 120, 4, Sg2d(at(0.0, 0.0))),
                // Edges: round the land, the depth contour, round the cell.
                Edge(9, 1, 1, 1, at(0.08, 0.01), at(0.08, 0.04), at(0.05, 0.04)),
                Edge(10, 2, 2, 3, at(0.03, 0.05)),
                Edge(11, 3, 4, 4, at(Size, 0.0), at(Size, Size), at(0.0, Size)),
                Feature(12, 1, 3, 1, DEPARE, 1, new[] { Attf(DRVAL1, "5"), Attf(DRVAL2, "20") }, Pointer(130, 3, 1, 1), Pointer(130, 1, 2, 2)),
                Feature(13, 2, 3, 1, LNDARE, 1, new byte[0][], Pointer(130, 1, 1, 1)),
                Feature(14, 3, 2, 2, COALNE, 1, new byte[0][], Pointer(130, 1, 1, 255)),
                Feature(15, 4, 2, 2, DEPCNT, 1, new[] { Attf(VALDCO, "10") }, Pointer(130, 2, 1, 255)),
                Feature(16, 5, 1, 2, BOYLAT, 1, new[] { Attf(BOYSHP, "2"), Attf(CATLAM, "1"), Attf(COLOUR, "3"), Attf(OBJNAM, "Test Buoy") }, Pointer(110, 1, 255, 255)),
                Feature(17, 6, 1, 2, SOUNDG, 1, new byte[0][], Pointer(110, 2, 255, 255)),
            };
            return Write(Path.Combine(folder, name + ".000"), records);
        }

        /// <summary>
        /// Writes update 1 of the cell ("folder/name.001"): a new isolated node with a white LIGHTS
        /// feature (RUIN 1), and the buoy's OBJNAM changed to "Updated Buoy" (RUIN 3).
        /// </summary>
        public static string WriteEncUpdate(string folder, string name = "TEST0001", double south = 50.0, double west = -1.1)
        {
            var records = new List<byte[]>
            {
                Ddr(true),
                Dr(1, Field("DSID", DsidBytes(name + ".001", 2, "1", "20240201")),
                      Field("DSSI", B(2, 1), B(0, 1), B(1, 1), B(0, 4), B(0, 4), B(2, 4), B(0, 4), B(1, 4), B(0, 4), B(0, 4), B(0, 4))),
                Node(2, 110, 3, Sg2d(new[] { Y(south + 0.07), X(west + 0.06) })),
                Feature(3, 7, 1, 2, LIGHTS, 1, new[] { Attf(COLOUR, "1") }, Pointer(110, 3, 255, 255)),
                Dr(4, Field("FRID", B(100, 1), B(5, 4), B(1, 1), B(2, 1), B(BOYLAT, 2), B(2, 2), B(3, 1)),
                      Field("ATTF", Attf(OBJNAM, "Updated Buoy"))),
            };
            return Write(Path.Combine(folder, name + ".001"), records);
        }

        /// <summary>
        /// Writes an exchange set's catalogue "folder/CATALOG.031" (ISO 8211) and returns its path:
        /// a CATD record for each given file, named as the catalogue names it (relative to its
        /// folder, with backslashes, e.g. "GB5X0001\GB5X0001.000"), covering the default box.
        /// </summary>
        public static string WriteCatalog031(string folder, params string[] files)
        {
            var c = System.Globalization.CultureInfo.InvariantCulture;
            double south = 50.0, west = -1.1;
            var records = new List<byte[]>
            {
                Ddr("0001CATD", new[]
                {
                    new[] { "0001", "0100", "ISO 8211 Record Identifier", "", "(b12)" },
                    new[] { "CATD", "1600", "Catalogue directory field", "RCNM!RCID!FILE!LFIL!VOLM!IMPL!SLAT!WLON!NLAT!ELON!CRCS!COMT", "(A(2),I(10),3A,A(3),4R,2A)" },
                }),
            };
            for (int i = 0; i < files.Length; i++)
            {
                records.Add(Dr(i + 1, Field("CATD", Ascii("CD"), Ascii((i + 1).ToString("D10")), A(files[i]), A(""), A("V01X01"), Ascii("BIN"),
                    A(south.ToString(c)), A(west.ToString(c)), A((south + Size).ToString(c)), A((west + Size).ToString(c)), A(""), A(""))));
            }
            return Write(Path.Combine(folder, "CATALOG.031"), records);
        }

        private static int Y(double lat) => (int)Math.Round(lat * Comf);
        private static int X(double lon) => (int)Math.Round(lon * Comf);

        private static byte[] DsidBytes(string dsnm, int expp, string updn, string date)
        {
            return Concat(B(10, 1), B(1, 4), B(expp, 1), B(5, 1), A(dsnm), A("1"), A(updn), Ascii(date), Ascii(date),
                          Ascii("03.1"), B(1, 1), A(""), A("2.0"), B(1, 1), B(540, 2), A(""));
        }

        /// <summary>A node: VRID (RUIN insert) and its coordinates.</summary>
        private static byte[] Node(int record, int rcnm, int rcid, byte[] coordinates)
        {
            return Dr(record, Field("VRID", B(rcnm, 1), B(rcid, 4), B(1, 2), B(1, 1)), coordinates);
        }

        /// <summary>An edge from connected node start to end, through the given points.</summary>
        private static byte[] Edge(int record, int rcid, int start, int end, params int[][] points)
        {
            return Dr(record, Field("VRID", B(130, 1), B(rcid, 4), B(1, 2), B(1, 1)),
                      Field("VRPT", Name(120, start), B(255, 1), B(255, 1), B(1, 1), B(255, 1),
                                    Name(120, end), B(255, 1), B(255, 1), B(2, 1), B(255, 1)),
                      Sg2d(points));
        }

        /// <summary>A feature: FRID, FOID, its attributes (ATTF) and its spatial pointers (FSPT).</summary>
        private static byte[] Feature(int record, int rcid, int prim, int grup, int objl, int ruin, byte[][] attributes, params byte[][] pointers)
        {
            var fields = new List<byte[]>
            {
                Field("FRID", B(100, 1), B(rcid, 4), B(prim, 1), B(grup, 1), B(objl, 2), B(1, 2), B(ruin, 1)),
                Field("FOID", B(540, 2), B(rcid, 4), B(1, 2)),
            };
            if (attributes.Length > 0) fields.Add(Field("ATTF", attributes));
            fields.Add(Field("FSPT", pointers));
            return Dr(record, fields.ToArray());
        }

        private static byte[] Attf(int attl, string atvl) => Concat(B(attl, 2), A(atvl));

        /// <summary>A spatial pointer: the vector record, its orientation, usage and mask.</summary>
        private static byte[] Pointer(int rcnm, int rcid, int ornt, int usag) => Concat(Name(rcnm, rcid), B(ornt, 1), B(usag, 1), B(255, 1));

        private static byte[] Sg2d(params int[][] points) => Field("SG2D", points.SelectMany(p => new[] { B(p[0], 4), B(p[1], 4) }).ToArray());

        private static byte[] Sg3d(int[][] points, double[] depths)
        {
            return Field("SG3D", points.SelectMany((p, i) => new[] { B(p[0], 4), B(p[1], 4), B((int)Math.Round(depths[i] * Somf), 4) }).ToArray());
        }

        /// <summary>A record pointer: record name and record id (B(40)).</summary>
        private static byte[] Name(int rcnm, int rcid) => Concat(B(rcnm, 1), B(rcid, 4));

        /// <summary>The data descriptive record: the field controls, names and formats.</summary>
        private static byte[] Ddr(bool update)
        {
            var definitions = new[]
            {
                new[] { "0001", "0100", "ISO 8211 Record Identifier", "", "(b12)" },
                new[] { "DSID", "1600", "Data set identification field", "RCNM!RCID!EXPP!INTU!DSNM!EDTN!UPDN!UADT!ISDT!STED!PRSP!PSDN!PRED!PROF!AGEN!COMT", "(b11,b14,2b11,3A,2A(8),R(4),b11,2A,b11,b12,A)" },
                new[] { "DSSI", "1600", "Data set structure information field", "DSTR!AALL!NALL!NOMR!NOCR!NOGR!NOLR!NOIN!NOCN!NOED!NOFA", "(3b11,8b14)" },
                new[] { "DSPM", "1600", "Data set parameter field", "RCNM!RCID!HDAT!VDAT!SDAT!CSCL!DUNI!HUNI!PUNI!COUN!COMF!SOMF!COMT", "(b11,b14,3b11,b14,4b11,2b14,A)" },
                new[] { "VRID", "1600", "Vector record identifier field", "RCNM!RCID!RVER!RUIN", "(b11,b14,b12,b11)" },
                new[] { "VRPT", "2600", "Vector record pointer field", "*NAME!ORNT!USAG!TOPI!MASK", "(B(40),4b11)" },
                new[] { "SG2D", "2500", "2-D coordinate field", "*YCOO!XCOO", "(2b24)" },
                new[] { "SG3D", "2500", "3-D coordinate (sounding array) field", "*YCOO!XCOO!VE3D", "(3b24)" },
                new[] { "FRID", "1600", "Feature record identifier field", "RCNM!RCID!PRIM!GRUP!OBJL!RVER!RUIN", "(b11,b14,2b11,2b12,b11)" },
                new[] { "FOID", "1600", "Feature object identifier field", "AGEN!FIDN!FIDS", "(b12,b14,b12)" },
                new[] { "ATTF", "2600", "Feature record attribute field", "*ATTL!ATVL", "(b12,A)" },
                new[] { "FSPT", "2600", "Feature record to spatial record pointer field", "*NAME!ORNT!USAG!MASK", "(B(40),3b11)" },
            };
            if (update) definitions = definitions.Where(d => d[0] != "DSPM").ToArray();
            string pairs = "0001DSIDDSIDDSSI0001VRIDVRIDVRPTVRIDSG2DVRIDSG3D0001FRIDFRIDFOIDFRIDATTFFRIDFSPT" + (update ? "" : "0001DSPM");
            return Ddr(pairs, definitions);
        }

        /// <summary>A data descriptive record of the given field tag pairs and field definitions.</summary>
        private static byte[] Ddr(string pairs, string[][] definitions)
        {
            var fields = new List<KeyValuePair<string, byte[]>>
            {
                new KeyValuePair<string, byte[]>("0000", Concat(Ascii("0000;&   "), new[] { UT }, Ascii(pairs), new[] { FT })),
            };
            foreach (string[] d in definitions)
            {
                fields.Add(new KeyValuePair<string, byte[]>(d[0], Concat(Ascii(d[1] + ";&   " + d[2]), new[] { UT }, Ascii(d[3]), new[] { UT }, Ascii(d[4]), new[] { FT })));
            }
            return Record(true, fields);
        }

        /// <summary>A data record: its 0001 record identifier and the fields.</summary>
        private static byte[] Dr(int record, params byte[][] fields)
        {
            var list = new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>("0001", Concat(B(record, 2), new[] { FT })) };
            foreach (byte[] f in fields)
            {
                list.Add(new KeyValuePair<string, byte[]>(Encoding.ASCII.GetString(f, 0, 4), f.Skip(4).ToArray()));
            }
            return Record(false, list);
        }

        /// <summary>A field of a data record: its tag, then its subfields and the field terminator.</summary>
        private static byte[] Field(string tag, params byte[][] subfields) => Concat(Ascii(tag), Concat(subfields), new[] { FT });

        /// <summary>
        /// An ISO 8211 record: the 24-character leader, the directory (tag, length, position of
        /// each field) and the field area.
        /// </summary>
        private static byte[] Record(bool ddr, List<KeyValuePair<string, byte[]>> fields)
        {
            int area = fields.Sum(f => f.Value.Length);
            int sizeOfLength = fields.Max(f => f.Value.Length).ToString().Length;
            int sizeOfPosition = area.ToString().Length;
            var directory = new StringBuilder();
            int position = 0;
            foreach (var f in fields)
            {
                directory.Append(f.Key).Append(f.Value.Length.ToString().PadLeft(sizeOfLength, '0')).Append(position.ToString().PadLeft(sizeOfPosition, '0'));
                position += f.Value.Length;
            }
            directory.Append((char)FT);
            int fieldAreaStart = 24 + directory.Length;
            string leader = string.Format("{0:D5}{1}{2:D5}{3}{4}{5}04", fieldAreaStart + area, ddr ? "3LE1 09" : " D     ", fieldAreaStart, ddr ? " ! " : "   ", sizeOfLength, sizeOfPosition);
            return Concat(Ascii(leader), Ascii(directory.ToString()), Concat(fields.Select(f => f.Value).ToArray()));
        }

        /// <summary>A binary subfield: the value's low bytes, least significant first.</summary>
        private static byte[] B(int value, int bytes)
        {
            var result = new byte[bytes];
            for (int i = 0; i < bytes; i++) result[i] = (byte)(value >> (8 * i));
            return result;
        }

        /// <summary>A variable length text subfield, ended by the unit terminator.</summary>
        private static byte[] A(string text) => Concat(Ascii(text), new[] { UT });

        #endregion ENC

        #region Raster

        /// <summary>Writes the BSB raster chart and returns its path ("folder/name.kap").</summary>
        public static string WriteKap(string folder, string name = "test01", double south = 50.0, double west = -1.1)
        {
            int width = 64, height = Height(width, south);
            var header = new StringBuilder();
            header.Append("! Raster chart written by the tests\r\n");
            header.Append("VER/3.0\r\n");
            header.AppendFormat("BSB/NA=TEST RASTER CHART,NU={0},RA={1},{2},DU=254\r\n", name.ToUpper(), width, height);
            header.Append("KNP/SC=22000,GD=WGS84,PR=MERCATOR,PP=50.0,PI=UNKNOWN,SP=UNKNOWN,SK=0.0\r\n");
            header.Append("    TA=90.0,UN=METERS,SD=LOWEST ASTRONOMICAL TIDE,DX=115.0,DY=231.0\r\n");
            header.Append("CED/SE=1,RE=1,ED=01/01/2024\r\n");
            header.Append("OST/1\r\n");
            header.Append("IFM/4\r\n");
            string[] palettes = { "RGB/1,200,230,255", "RGB/2,250,230,180", "RGB/3,0,0,0",
                                  "DAY/1,200,230,255", "DAY/2,250,230,180", "DAY/3,0,0,0",
                                  "DSK/1,100,115,128", "DSK/2,125,115,90", "DSK/3,0,0,0",
                                  "NGT/1,20,23,26", "NGT/2,25,23,18", "NGT/3,60,60,60" };
            foreach (string p in palettes) header.Append(p).Append("\r\n");
            double[][] corners = { new[] { 0.0, 0.0, south + Size, west }, new[] { width, 0.0, south + Size, west + Size },
                                   new[] { width, height, south, west + Size }, new[] { 0.0, height, south, west } };
            for (int i = 0; i < corners.Length; i++)
                header.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "REF/{0},{1},{2},{3:F6},{4:F6}\r\n", i + 1, corners[i][0], corners[i][1], corners[i][2], corners[i][3]);
            for (int i = 0; i < corners.Length; i++)
                header.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "PLY/{0},{1:F6},{2:F6}\r\n", i + 1, corners[i][2], corners[i][3]);
            header.Append("DTM/0.0,0.0\r\n");

            // After the header: Ctrl-Z, NUL, the bit depth, then each row: its number (1-based, 7
            // bits a byte) and its runs, ended by 0; last an index of the rows' offsets.
            var kap = new List<byte>(Ascii(header.ToString())) { 0x1A, 0x00, 4 };
            var offsets = new List<int>();
            for (int row = 0; row < height; row++)
            {
                offsets.Add(kap.Count);
                kap.AddRange(Number(row + 1, 0, 0));
                if (row == height / 2)
                {
                    kap.AddRange(Number(width - 1, 3, 4));
                }
                else
                {
                    kap.AddRange(Number(width / 2 - 1, 1, 4));
                    kap.AddRange(Number(width / 2 - 1, 2, 4));
                }
                kap.Add(0);
            }
            offsets.Add(kap.Count);
            foreach (int offset in offsets) kap.AddRange(Enumerable.Reverse(B(offset, 4)));
            string path = Path.Combine(folder, name + ".kap");
            File.WriteAllBytes(path, kap.ToArray());
            return path;
        }

        /// <summary>
        /// The height in pixels that gives the box square pixels on a Mercator chart of this width
        /// (about 100 for 64 at 50 N), as real raster charts have.
        /// </summary>
        private static int Height(int width, double south)
        {
            Func<double, double> y = lat => Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360));
            return (int)Math.Round(width * (y(south + Size) - y(south)) / (Size * Math.PI / 180));
        }

        /// <summary>
        /// A number in 7-bit groups, most significant first, bit 7 set on all but the last byte.
        /// The first byte also holds the colour above the number's bits (a row number has none).
        /// </summary>
        private static byte[] Number(int value, int colour, int depth)
        {
            int firstBits = 7 - depth;
            var groups = new List<int>();
            while (value >= (1 << firstBits))
            {
                groups.Insert(0, value & 0x7F);
                value >>= 7;
            }
            groups.Insert(0, (colour << firstBits) | value);
            for (int i = 0; i < groups.Count - 1; i++) groups[i] |= 0x80;
            return groups.Select(g => (byte)g).ToArray();
        }

        /// <summary>
        /// Writes the image chart (a PNG, left half blue, right half buff) and its header in the
        /// form the image header editor writes, and returns the header's path
        /// ("folder/name.png.hdr").
        /// </summary>
        public static string WriteImg(string folder, string name = "test02", double south = 50.0, double west = -1.1)
        {
            int width = 64, height = Height(width, south);
            string image = Path.Combine(folder, name + ".png");
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.FromArgb(200, 230, 255));
                    using (var land = new SolidBrush(Color.FromArgb(250, 230, 180))) g.FillRectangle(land, width / 2, 0, width / 2, height);
                }
                bitmap.Save(image, ImageFormat.Png);
            }
            var header = new StringBuilder();
            header.Append("!SRC=TEST\r\n");
            header.AppendFormat("BSB/NA=TEST IMAGE CHART,RA={0},{1}\r\n", width, height);
            header.Append("KNP/GD=WGS84,PR=MERCATOR,SK=0.000000,UN=METERS,SC=22000\r\n");
            header.Append("DTM/0.0,0.0\r\n");
            header.Append("CPH=0\r\n");
            header.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "REF/1,0,0,{0:F6},{1:F6}\r\n", south + Size, west);
            header.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "REF/2,{0},{1},{2:F6},{3:F6}\r\n", width, height, south, west + Size);
            header.Append("!END\r\n");
            File.WriteAllText(image + ".hdr", header.ToString());
            return image + ".hdr";
        }

        #endregion Raster

        #region Coastline

        /// <summary>
        /// Writes a world-vector-shoreline coastline file "folder/name.dat" and returns its path.
        /// Its window is the single one-degree cell holding the box; the cell holds one shoreline
        /// of three points round the ENC's land: (south + 0.05, west + 0.01), (south + 0.08,
        /// west + 0.01), (south + 0.08, west + 0.04). The file is one 3072-byte block of 128-byte
        /// records: the header, the cell bit map and the cell's record.
        /// </summary>
        public static string WriteCoastline(string folder, string name = "test coast", double south = 50.0, double west = -1.1)
        {
            const int record = 128, unitsPerDegree = 3600;
            int lat = (int)Math.Floor(south) + 90, lon = (int)Math.Floor(west) + 180;
            var file = new byte[3072];
            // Header: the record length, one unit per arc second, the window (from 0 N / 0 E).
            file[3] = record;
            file[5] = 1;
            new[] { lat, lat + 1, lon, lon + 1 }.Select((v, i) => new { v, i }).ToList().ForEach(p => { file[6 + 2 * p.i] = (byte)(p.v >> 8); file[7 + 2 * p.i] = (byte)p.v; });
            // The bit map: the one cell holds data.
            file[record] = 0x80;
            // The cell's record: a new segment of 3 points, its first point as the offset from the
            // cell's corner, the others as steps (+128), then the record's used length + 1.
            int latOffset = (int)Math.Round((south + 0.05 - (lat - 90)) * unitsPerDegree);
            int lonOffset = (int)Math.Round((west + 0.01 - (lon - 180)) * unitsPerDegree);
            int step = (int)Math.Round(0.03 * unitsPerDegree);
            byte[] cell = { 0, 2 << 6, (byte)(latOffset >> 8), (byte)latOffset, (byte)(lonOffset >> 8), (byte)lonOffset,
                            (byte)(128 + step), 128, 128, (byte)(128 + step) };
            Array.Copy(cell, 0, file, 2 * record, cell.Length);
            file[2 * record + record - 4] = (byte)(cell.Length + 1);
            string path = Path.Combine(folder, name + ".dat");
            File.WriteAllBytes(path, file);
            return path;
        }

        #endregion Coastline

        #region MCG

        /// <summary>
        /// Writes an MCG chart (XML, in the form and section order the program writes) and returns
        /// its path ("folder/name.mcg"): nodes, a sounding of 12.3 m, a red BOYLAT point, a COALNE
        /// line and an LNDARE area (clockwise).
        /// </summary>
        public static string WriteMcg(string folder, string name = "test03", double south = 50.0, double west = -1.1, string title = "TEST MCG")
        {
            Func<int, double, double, string> node = (id, dy, dx) => string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "    <n{0} y=\"{1:F6}\" x=\"{2:F6}\" />\r\n", id, south + dy, west + dx);
            string xml = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                "<Mariners_Cruising_Guide>\r\n" +
                "  <version>1</version>\r\n" +
                "  <administration>\r\n" +
                "    <edition>1</edition>\r\n    <revision>1</revision>\r\n" +
                "    <created>01/01/2024 00:00:00</created>\r\n    <revised>01/01/2024 00:00:00</revised>\r\n" +
                "    <title>{0}</title>\r\n" +
                "    <coverage n=\"{1:F6}\" w=\"{2:F6}\" s=\"{3:F6}\" e=\"{4:F6}\" />\r\n" +
                "    <textMinScale>0</textMinScale>\r\n" +
                "  </administration>\r\n" +
                "  <nodes>\r\n{5}  </nodes>\r\n" +
                "  <chains />\r\n  <boundary />\r\n" +
                "  <soundings>\r\n    <s2 m=\"12.3\" />\r\n  </soundings>\r\n" +
                "  <points>\r\n    <p1 rn=\"1\" nm=\"BOYLAT\">\r\n      <at>\r\n        <av nm=\"COLOUR\" v=\"3\" />\r\n      </at>\r\n    </p1>\r\n  </points>\r\n" +
                "  <lines>\r\n    <l2 nm=\"COALNE\">\r\n      <ns>\r\n        <rn3 />\r\n        <rn4 />\r\n        <rn5 />\r\n      </ns>\r\n    </l2>\r\n  </lines>\r\n" +
                "  <areas>\r\n    <a3 nm=\"LNDARE\">\r\n      <ns>\r\n        <rn6 />\r\n        <rn7 />\r\n        <rn8 />\r\n        <rn9 />\r\n        <rn6 />\r\n      </ns>\r\n    </a3>\r\n  </areas>\r\n" +
                "</Mariners_Cruising_Guide>\r\n",
                title, south + Size, west, south, west + Size,
                node(1, 0.04, 0.07) + node(2, 0.03, 0.06) + node(3, 0.02, 0.02) + node(4, 0.03, 0.05) + node(5, 0.02, 0.08) +
                node(6, 0.08, 0.01) + node(7, 0.08, 0.04) + node(8, 0.05, 0.04) + node(9, 0.05, 0.01));
            string path = Path.Combine(folder, name + ".mcg");
            File.WriteAllText(path, xml);
            return path;
        }

        #endregion MCG

        private static string Write(string path, List<byte[]> records)
        {
            File.WriteAllBytes(path, Concat(records.ToArray()));
            return path;
        }

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        private static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();
    }
}
