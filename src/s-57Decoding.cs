/*
 * Holds record types read from S-57 chart files and draws depth soundings. ClassDSPR and ClassCATD
 * receive field values one at a time through SetValue, keyed by the data type's name, and log
 * unknown names and conversion failures instead of throwing. ClassSG2D and ClassSG3D hold
 * coordinates divided by the shared static factors comf and somf, draw marks at their mapped pixel
 * positions and widen a caller's bounding box. ClassSoundings keeps the depth thresholds that
 * choose colour tokens, fonts and colours, and renders a depth as a large whole part with a small
 * tenths digit. ClassCatalogue takes its catalogue name from a file path once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// this class manages Data Set Parameter Records
	/// DSPR (0w0x30) 4.9 PARAMETERS RECORD
	/// </summary>
	public class ClassDSPR
	{
		public int fpmf = 0;
		public string proj = "";
		public string prp1 = "";
		public string prp2 = "";
		public string prp3 = "";
		public string prp4 = "";
		public string feas = "";
		public string fnor = "";
		public string comt = "";

		public ClassDSPR ()
		{
		} // ClassDSPR

		/// <summary>
		/// Stores one field by name. A failed conversion, e.g. FPMF "x" in Convert.ToInt32, is
		/// logged as Error1327 and the field keeps its previous value; DataType.type appears only
		/// in log messages.
		/// </summary>
		public void SetValue (ClassDataType DataType, string value)
		{
			string attributeCode = DataType.name;
			string attributeValueUnitType = DataType.type;

			try {

				switch (attributeCode) {
					case "PROJ":
						proj = value;
						break;
					case "PRP1":
						prp1 = value;
						break;
					case "PRP2":
						prp2 = value;
						break;
					case "PRP3":
						prp3 = value;
						break;
					case "PRP4":
						prp4 = value;
						break;
					case "FEAS":
						feas = value;
						break;
					case "FNOR":
						fnor = value;
						break;
					case "FPMF":
						fpmf = Convert.ToInt32 (value);
						break;
					case "COMT":
						comt = value;
						break;

					default:
						ClassErrors.Write ("Error1326", "ClassDSPR", string.Format (".SetValue: unknown property [{0}]",
							attributeCode));
						break;
				} // switch

			} catch (Exception e) {
				ClassErrors.Write ("Error1327", "ClassDSPR", string.Format (".SetValue: [{0}] [{1}] to type [{2}] ... {3}",
					attributeCode, value, attributeValueUnitType, e.Message));
			} // try

		} // SetValue

		public string GetSummary ()
		{

			string projection = GetProjection (proj);

			string summary = string.Format ("Data set projection\r\nProjection: {0}\r\nParameter 1: {1}\r\nParameter 2: {2}\r\nParameter 3: {3}\r\nParameter 4: {4}\r\nFalse Easting: {5}\r\nFalse Northing: {6}\r\nParameter multiplier: {7}\r\nComment: {8}\r\n",
				projection, prp1, prp2, prp3, prp4, feas, fnor, fpmf, comt);

			return summary;

		} // GetSummary

		/// <summary>
		/// Any code not listed, including an empty proj, gives "unknown".
		/// </summary>
		private string GetProjection (string index)
		{
			switch (index) {
				case "ALA":
					return "Albert equal area";
				case "AZA":
					return "Azimuthal equal area";
				case "AZD":
					return "Azimuthal equal distance";
				case "GNO":
					return "Gnonomic";
				case "HOM":
					return "Hotine oblique Mercator";
				case "LCC":
					return "Lambert conformal conic";
				case "LEA":
					return "Lambert equal area";
				case "MER":
					return "Mercator";
				case "OME":
					return "Oblique Mercator";
				case "ORT":
					return "Orthographic";
				case "PST":
					return "Polar stereo graphic";
				case "POL":
					return "Polyconic";
				case "TME":
					return "Transverse Mercator";
				case "OST":
					return "Oblique stereographic";
				default:
					return "unknown";
			} // switch
		} // GetProjection

	} // ClassDSPR

	/// <summary>
	/// position coordinates for 2D point
	/// </summary>
	public class ClassSG2D
	{
		/// <summary>
		/// Shared divisor for every XCOO and YCOO parsed by ClassSG2D and ClassSG3D, so it has to
		/// hold the file's factor before coordinates are read. With comf 10000 the text 123456
		/// gives 12.3456; at the default 1 values pass through unchanged.
		/// </summary>
		public static uint comf = 1;
		public double lat;
		public double lon;

		public ClassSG2D ()
		{
		} // ClassSG2D

		/// <summary>
		/// A parse failure is logged and leaves the coordinate unchanged, which is 0 for a new
		/// object.
		/// </summary>
		public void SetValue (ClassDataType DataType, string value)
		{
			string attributeCode = DataType.name;
			string attributeValueUnitType = DataType.type;

			try {

				switch (attributeCode) {
					case "YCOO":
						lat = double.Parse (value, CultureInfo.InvariantCulture) / comf;
						break;
					case "XCOO":
						lon = double.Parse (value, CultureInfo.InvariantCulture) / comf;
						break;
					default:
						ClassErrors.Write ("Error1342", "ClassSG2D", string.Format (".SetValue: unknown property [{0}]",
							attributeCode));
						break;
				} // switch

			} catch (Exception e) {
				ClassErrors.Write ("Error1343", "ClassSG2D", string.Format (".SetValue: [{0}] [{1}] to type [{2}] ... {3}",
					attributeCode, value, attributeValueUnitType, e.Message));
			} // try

		} // SetValue

		/// <summary>
		/// draw 3x3 rectangle
		/// </summary>
		/// <param name="g"></param>
		public void Draw (Graphics g)
		{
			DrawMark (g);
		} // Draw

		/// <summary>
		/// draw 3x3 rectangle
		/// </summary>
		/// <param name="g"></param>
		public void DrawMark (Graphics g)
		{
			// double.Equals, unlike ==, treats NaN as equal to NaN, so this test catches NaN
			// coordinates and logs them instead of drawing.
			if (lon.Equals (double.NaN) || lat.Equals (double.NaN)) {
				ClassErrors.Write ("Error1344", "ClassSG2D", string.Format (".DrawMark ({0:F6},{1:F6})", lat, lon));
				return;
			}
			FormMarinePlotter formPlotter = ClassForms.formMarinePlotter;
			PictureBox box = formPlotter.plot;

			// Maps through the plot's projection using the picture box size. Points off the box
			// are skipped, and the outline starts at x - 1, y - 1 so it surrounds the point.
			int x = (int)formPlotter.MP.GetXfromLon (lon, box.ClientRectangle.Width);
			int y = (int)formPlotter.MP.GetYfromLat (lat, box.ClientRectangle.Height);

			if (x < 0 || x > box.ClientRectangle.Width || y < 0 || y > box.ClientRectangle.Height)
				return;

			g.DrawRectangle (Pens.Blue, x - 1, y - 1, 3, 3);

		} // DrawMark

		/// <summary>
		/// Only widens the box, so callers seed north and east below, and south and west above, any
		/// coordinate. Starting north at double.MinValue, a point at 12.5 sets north to 12.5.
		/// </summary>
		public static void GetDataLimits (ClassCoordinate point, ref double north, ref double west, ref double south, ref double east)
		{
			// set north south east west from data
			if (west > point.lon) west = point.lon;
			if (north < point.lat) north = point.lat;
			if (east < point.lon) east = point.lon;
			if (south > point.lat) south = point.lat;
		} // GetDataLimits

	} // ClassSG2D

	/// <summary>
	/// position coordinates for 3D point
	/// </summary>
	public class ClassSG3D
	{
		/// <summary>
		/// Shared divisor for VE3D depths, applied like ClassSG2D.comf; with somf 10 the text 346
		/// becomes 34.6.
		/// </summary>
		public static uint somf = 1;
		/// <summary>
		/// Draw does not read this field, because its selected parameter hides it.
		/// </summary>
		public bool selected = false;

		public float depth;

		public double lat;
		public double lon;

		private string sD = "";
		private string sd = "";

		public ClassSG3D ()
		{
		} // ClassSG3D

		public void SetValue (ClassDataType DataType, string value)
		{
			string attributeCode = DataType.name;
			string attributeValueUnitType = DataType.type;

			try {

				switch (attributeCode) {
					case "YCOO":
						lat = double.Parse (value, CultureInfo.InvariantCulture) / ClassSG2D.comf;
						break;
					case "XCOO":
						lon = double.Parse (value, CultureInfo.InvariantCulture) / ClassSG2D.comf;
						break;
					case "VE3D":
						depth = float.Parse (value, CultureInfo.InvariantCulture) / ClassSG3D.somf;
						// Rounding uses the magnitude, so halves round away from zero, and the
						// sign is then put back on the whole part.
						int iTenths = (int)(0.5 + 10f * Math.Abs (depth));
						int iDepth = depth < 0 ? -(iTenths / 10) : iTenths / 10;
						sD = iDepth.ToString ();
						// Depth rounded to tenths: depth 3.46 gives sD "3" and sd "5"; 3.96 gives
						// sD "4" and no tenths.
						sd = (iTenths % 10).ToString ();
						if (sd == "0")
							sd = "";
						// For -0.46 the whole part comes out as 0 and loses its sign, so sD
						// becomes "-0" when a tenths digit follows. -0.04 rounds to no tenths and
						// stays "0".
						if (depth < 0.0 && sD == "0" && !string.IsNullOrWhiteSpace (sd))
							sD = "-0";
						break;
					default:
						ClassErrors.Write ("Error1345", "ClassSG3D", string.Format (".SetValue: unknown property [{0}]",
							attributeCode));
						break;
				} // switch

			} catch (Exception e) {
				ClassErrors.Write ("Error1346", "ClassSG3D", string.Format (".SetValue: [{0}] [{1}] to type [{2}] ... {3}",
					attributeCode, value, attributeValueUnitType, e.Message));
			} // try

		} // SetValue

		/// <summary>
		/// Rings the sounding with a 12-pixel circle at its form position. Selected wins over
		/// highlight, and with neither nothing is drawn; it uses the form's mapping, not the
		/// plot-box mapping DrawMark uses.
		/// </summary>
		public void Draw (Graphics g, bool highlight = false, bool selected = false)
		{
			FormMarinePlotter plotter = ClassForms.formMarinePlotter;
			float x = plotter.GetXfromLon (lon);
			float y = plotter.GetYfromLat (lat);

			if (selected)
				using (Pen pen = new Pen (ClassColors.Colors.GetColor ("CHRED"), 3))
					g.DrawEllipse (pen, x - 6, y - 6, 12, 12);
			else if (highlight)
				using (Pen pen = new Pen (ClassColors.Colors.GetColor ("UINFO"), 2))
					g.DrawEllipse (pen, x - 6, y - 6, 12, 12);

		} // Draw

		public void DrawMark (Graphics g, bool highlight = false)
		{
			if (lon.Equals (double.NaN) || lat.Equals (double.NaN)) {
				ClassErrors.Write ("Error1347", "ClassSG3D", string.Format (".DrawMark ({0:F6},{1:F6}) {2}", lat, lon, depth));
				return;
			}
			FormMarinePlotter formPlotter = ClassForms.formMarinePlotter;
			PictureBox box = formPlotter.plot;

			int x = (int)formPlotter.MP.GetXfromLon (lon, box.ClientRectangle.Width);
			int y = (int)formPlotter.MP.GetYfromLat (lat, box.ClientRectangle.Height);

			if (x < 0 || x > box.ClientRectangle.Width || y < 0 || y > box.ClientRectangle.Height)
				return;

			// Highlight draws a 5x5 outline from x - 2, y - 2; otherwise one black pixel is drawn.
			if (highlight)
				using (Pen pen = new Pen (ClassColors.Colors.GetColor ("UINFO"), 2))
					g.DrawRectangle (pen, x - 2, y - 2, 5, 5);
			else
				g.FillRectangle (Brushes.Black, x, y, 1, 1);

			try {
				// The int position selects the float pixel overload of ClassSoundings.DrawText,
				// which skips the soundings flag and display filter tested by the coordinate
				// overload.
				ClassSoundings.DrawText (g, x, y, depth);
			} catch (Exception e) {
				ClassErrors.Write ("Error1348", "ClassSG3D", string.Format (".DrawMark ... sD {0}", e.Message));
			} // try

		} // DrawMark

		public void DrawDepth (Graphics g)
		{
			if (lon.Equals (double.NaN) || lat.Equals (double.NaN)) {
				ClassErrors.Write ("Error1349", "ClassSG3D", string.Format (".DrawDepth ({0:F6},{1:F6}) {2}", lat, lon, depth));
				return;
			}
			// The coordinate overload repeats the NaN test and also checks the soundings flag and
			// display filter.
			ClassSoundings.DrawText (g, lat, lon, depth);

		} // DrawDepth

		public void DrawText (Graphics g)
		{
			if (!ClassDisplay.bDrawSoundings)
				return;

			if (!ClassForms.formObjectDisplayFilter.CanDraw (depth))
				return;

			ClassSoundings.DrawText (g, lat, lon, depth);

		} // DrawText

		public void DrawDot (Graphics g)
		{
			if (lon.Equals (double.NaN) || lat.Equals (double.NaN)) {
				ClassErrors.Write ("Error1350", "ClassSG3D", string.Format (".DrawDot ({0:F6},{1:F6}) {2}", lat, lon, depth));
				return;
			}
			FormMarinePlotter formPlotter = ClassForms.formMarinePlotter;
			PictureBox box = formPlotter.plot;

			int x = (int)formPlotter.MP.GetXfromLon (lon, box.ClientRectangle.Width);
			int y = (int)formPlotter.MP.GetYfromLat (lat, box.ClientRectangle.Height);

			if (x < 0 || x > box.ClientRectangle.Width || y < 0 || y > box.ClientRectangle.Height)
				return;

			using (Brush brush = new SolidBrush (ClassColors.Colors.GetColor ("CHBLK")))
				g.FillRectangle (brush, x, y, 1, 1);

		} // DrawDot

		/// <summary>
		/// Same widening rule as ClassSG2D.GetDataLimits, applied to this point's coordinates.
		/// </summary>
		public void GetDataLimits (ref double north, ref double west, ref double south, ref double east)
		{
			if (west > lon) west = lon;
			if (north < lat) north = lat;
			if (east < lon) east = lon;
			if (south > lat) south = lat;
		} // GetDataLimits

	} // ClassSG3D

	public class ClassSoundings
	{
		public static List<ClassSG3D> XyzSoundings = new List<ClassSG3D> ();

		/// <summary>
		/// These thresholds are public and mutable, and every colour and font choice below reads
		/// their current values.
		/// </summary>
		public static float DepthVeryShallow = 0;	// very shallow 
		public static float DepthShallow = 2f;		// shallow
		public static float DepthMinSafe = 8;		// safe depth
		public static float DepthDeep = 30;			// deep

		/// <summary>
		/// Bands include their lower bound. With the defaults, 30 gives DEPDW, 8 DEPMD, 5 DEPMS, 0
		/// DEPVS and -1 DEPIT; NaN fails every comparison and also gives DEPIT.
		/// </summary>
		public static string GetColorToken (float depth)
		{
			if (depth >= DepthDeep)
				return "DEPDW";

			if (depth >= DepthMinSafe)
				return "DEPMD";

			if (depth >= DepthShallow)
				return "DEPMS";

			if (depth >= DepthVeryShallow)
				return "DEPVS";

			return "DEPIT";

		} // GetColorToken

		/// <summary>
		/// Returns a new Font that the caller disposes. Only the 12-point size underlines negative
		/// depths; the 8-point size never has a style.
		/// </summary>
		public static Font GetSoundingFont (float depth, bool big = true)
		{
			float size = big ? 12 : 8;
			if (big && depth < 0)
				return new Font (FontFamily.GenericMonospace, size, FontStyle.Underline);
			else
				return new Font (FontFamily.GenericMonospace, size);

		} // GetSoundingFont

		public static Color GetSoundingColor (float depth)
		{
			// A depth exactly at DepthMinSafe gets SNDG1 here, while GetDepthLineColorToken puts
			// the same depth in its DEPSC band.
			if (depth >= DepthMinSafe)
				return ClassColors.Colors.GetColor ("SNDG1");
			else
				return ClassColors.Colors.GetColor ("SNDG2");

		} // GetSoundingColor

		public static string GetDepthLineColorToken (float depth)
		{
			if (depth <= DepthMinSafe)
				return "DEPSC";
			else
				return "CHGRF";

		} // GetDepthLineColorToken

		/// <summary>
		/// Changes the list it reads. A missing or blank DRVAL1 gets a new entry built from "-1",
		/// appended even when a blank one exists. A missing DRVAL2 is added, and a blank one
		/// filled, with DRVAL1 + 0.01 in two decimals, and a DRVAL2 below DRVAL1 is rewritten the
		/// same way. Only DRVAL1 picks the token: DRVAL1 "5" with no DRVAL2 adds "5.01" and returns
		/// DEPMS.
		/// </summary>
		public static string GetDepthColorToken (List<ClassAttribute> attributes)
		{
			ClassAttribute d1 = GetAttribute (attributes, "DRVAL1");
			ClassAttribute d2 = GetAttribute (attributes, "DRVAL2");

			try {
				// With neither value present, nothing is added and NODTA is returned.
				if ((d1 == null || string.IsNullOrWhiteSpace (d1.value)) && (d2 == null || string.IsNullOrWhiteSpace (d2.value)))
					return "NODTA";
			} catch (Exception e) {
				ClassErrors.Write ("Error0610", "ClassMcgArea", string.Format (".GetDepthColorToken DEPARE ... {0}", e.Message));
				return "NODTA";
			}

			if (d1 == null || string.IsNullOrWhiteSpace (d1.value))
				attributes.Add (d1 = new ClassAttribute ("DRVAL1", "-1"));

			float M1;
			try {
				M1 = float.Parse (d1.value, CultureInfo.InvariantCulture);
			} catch (Exception e) {
				ClassErrors.Write ("Error0611", "ClassSoundings",
					string.Format (".GetDepthColorToken ... invalid DRVAL1 value {0}\r\n{1}", d1.value, e.Message));
				// An unparsable DRVAL1 is logged and treated as -1, which gives DEPIT under the
				// default thresholds.
				M1 = -1;
			}

			if (d2 == null)
				attributes.Add (d2 = new ClassAttribute ("DRVAL2", (M1 + 0.01f).ToString ("F2", CultureInfo.InvariantCulture)));
			else if (string.IsNullOrWhiteSpace (d2.value))
				d2.value = (M1 + 0.01f).ToString ("F2", CultureInfo.InvariantCulture);

			// An unparsable DRVAL2 is logged and leaves M2 at 0, so for a positive DRVAL1 the
			// check below replaces it with DRVAL1 + 0.01.
			float M2 = 0;
			try {
				M2 = float.Parse (d2.value, CultureInfo.InvariantCulture);
			} catch (Exception e) {
				ClassErrors.Write ("Error0612", "ClassSoundings",
					string.Format (".GetDepthColorToken ... invalid DRVAL2 value {0}\r\n{1}", d2.value, e.Message));
			}

			if (M2 < M1) {
				M2 = M1 + 0.01f;
				d2.value = M2.ToString ("F2", CultureInfo.InvariantCulture);
			}

			return ClassSoundings.GetColorToken (M1);

		} // GetDepthColorToken

		/// <summary>
		/// Linear search that returns the first entry with the acronym, or null.
		/// </summary>
		private static ClassAttribute GetAttribute (List<ClassAttribute> attributes, string acronym)
		{
			foreach (ClassAttribute a in attributes)
				if (a.acronym == acronym)
					return a;

			return null;
		} // GetAttribute

		/// <summary>
		/// Checks the soundings flag, the display filter and NaN, then maps to plot pixels. Points
		/// outside the picture box are dropped before the call to the pixel overload.
		/// </summary>
		public static void DrawText (Graphics g, double lat, double lon, float depth)
		{
			if (!ClassDisplay.bDrawSoundings)
				return;

			if (!ClassForms.formObjectDisplayFilter.CanDraw (depth))
				return;

			if (lon.Equals (double.NaN) || lat.Equals (double.NaN)) {
				ClassErrors.Write ("Error0613", "ClassSoundings", string.Format (".DrawText ({0:F6},{1:F6}) {2}", lat, lon, depth));
				return;
			}
			FormMarinePlotter formPlotter = ClassForms.formMarinePlotter;
			PictureBox box = formPlotter.plot;

			int x = (int)formPlotter.MP.GetXfromLon (lon, box.ClientRectangle.Width);
			int y = (int)formPlotter.MP.GetYfromLat (lat, box.ClientRectangle.Height);

			if (x < 0 || x > box.ClientRectangle.Width || y < 0 || y > box.ClientRectangle.Height)
				return;

			DrawText (g, x, y, depth);

		} // DrawText

		/// <summary>
		/// draw sounding text at (x,y)
		/// </summary>
		/// <param name="g"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="depth"></param>
		public static void DrawText (Graphics g, float x, float y, float depth)
		{
			// Colour and fonts come from the signed depth before the sign is dropped. A negative
			// sounding is therefore drawn as its magnitude, in the shallow colour and underlined.
			Color color = GetSoundingColor (depth);
			using (Font bigFont = GetSoundingFont (depth))
			using (Font smallFont = GetSoundingFont (depth, false)) { // small font

				if (depth < 0)
					depth = -depth;

				using (Brush brush = new SolidBrush (color)) {

					// 12.34 gives 123 tenths, drawn as a large "12" and a small "3"; 12.96 gives
					// 130 tenths, shown as "13" alone.
					int iTenths = (int)(0.5 + 10f * depth);
					int iDepth = iTenths / 10;
					string sD = iDepth.ToString ();
					string sd = (iTenths % 10).ToString ();
					if (sd == "0") sd = "";

					SizeF stringSize = g.MeasureString (sD, bigFont);
					// The whole part is centred on x, y using half its measured size.
					int ox = (int)(stringSize.Width / 2);
					int oy = (int)(stringSize.Height / 2);

					x -= ox;
					y -= oy;

					PointF point = PointF.Empty;

					point.X = x;
					point.Y = y;

					// A drawing exception is ignored, so the tenths digit is still attempted.
					try {
						g.DrawString (sD, bigFont, brush, point);
					} catch (Exception) {
					}

					if (!string.IsNullOrWhiteSpace (sd)) {
						// The tenths digit starts 4 pixels left of the whole part's right edge and
						// half a text height lower.
						int dx = (int)stringSize.Width - 4;
						int dy = (int)stringSize.Height / 2;

						point.X += dx;
						point.Y += dy;

						try {
							g.DrawString (sd, smallFont, brush, point);
						} catch (Exception) {
						}
					}
				} // using
			} // using

		} // DrawText

	} // ClassSoundings

	public class ClassSoundingRange
	{
		public ushort min;
		public ushort max;

		/// <summary>
		/// Stores both bounds as given, with no check that min is at most max.
		/// </summary>
		public ClassSoundingRange (ushort min, ushort max)
		{
			this.min = min;
			this.max = max;
		} // ClassSoundingRange

	} // ClassSoundingRange

	public class ClassCatalogue
	{
		public ClassS57Data s57Data = new ClassS57Data ();

		private string CatalogueName = "";
		private string PathName = "";

		public ClassCatalogue ()
		{
		} // ClassCatalogue

		/// <summary>
		/// Works once per instance: a later call returns false and keeps the first name. On success
		/// the name is the file name without its extension, upper-cased.
		/// </summary>
		public bool SetPathName (string pathname)
		{
			if (!string.IsNullOrWhiteSpace (PathName))
				return false;
			// The file needs both an extension and a folder (backslash, or the host's separator on
			// Mono). For
			// "C:\\charts\\ab1.000" the catalogue name is "AB1".
			int i = pathname.LastIndexOf ('.');
			if (i < 0)
				return false;
			string sP = pathname.Substring (0, i);
			i = sP.LastIndexOfAny (new[] { '\\', System.IO.Path.DirectorySeparatorChar });
			if (i < 0)
				return false;
			sP = sP.Substring (i + 1).ToUpper ();
			CatalogueName = sP;
			PathName = pathname;
			return true;
		} // SetPathName

		public string GetPathName ()
		{
			return PathName;
		} // GetPathName

		public string GetCatalogueName ()
		{
			return CatalogueName;
		} // GetCatalogueName

	} // ClassCatalogue

	/// <summary>
	/// catalog directory (0s57x0) 8.3.1 Catalogue directory files
	/// </summary>
	public class ClassCATD
	{
		public string rcnm = "";
		public uint rcid; // integer	RCID	N/A	-		Record identification number
		public string file = "";
		public string lfil = "";
		public string volm = "";
		public string impl = "";
		public double slat; //s-coordinate	SLAT	degree	M	TRGD	-180	180	Southernmost latitude
		public double wlon; //s-coordinate	WLON	degree	M	TRGD	-180	180	Westernmost longitude
		public double nlat; //s-coordinate	NLAT	degree	M	TRGD	-180	180	Northernmost latitude
		public double elon; //s-coordinate	ELON	degree	M	TRGD	-180	180	Easternmost longitude
		public string crcs = "";
		public string comt = "";

		public ClassCATD ()
		{
		} // ClassCATD

		/// <summary>
		/// Fields are set by name. Blank coordinates become 0 instead of failing, while a
		/// non-numeric or negative RCID throws in Convert.ToUInt32, is logged as Error1320 and
		/// leaves rcid unchanged.
		/// </summary>
		public void SetValue (ClassDataType DataType, string value)
		{
			string attributeCode = DataType.name;
			string attributeValueUnitType = DataType.type;

			try {

				switch (attributeCode) {
					case "RCNM":
						rcnm = value;
						break;
					case "RCID":
						rcid = Convert.ToUInt32 (value);
						break;
					case "FILE":
						file = value;
						break;
					case "LFIL":
						lfil = value;
						break;
					case "VOLM":
						volm = value;
						break;
					case "IMPL":
						impl = value;
						break;
					case "SLAT":
						if (string.IsNullOrWhiteSpace (value))
							slat = 0;
						else
							slat = double.Parse (value, CultureInfo.InvariantCulture);
						break;
					case "WLON":
						if (string.IsNullOrWhiteSpace (value))
							wlon = 0;
						else
							wlon = double.Parse (value, CultureInfo.InvariantCulture);
						break;
					case "NLAT":
						if (string.IsNullOrWhiteSpace (value))
							nlat = 0;
						else
							nlat = double.Parse (value, CultureInfo.InvariantCulture);
						break;
					case "ELON":
						if (string.IsNullOrWhiteSpace (value))
							elon = 0;
						else
							elon = double.Parse (value, CultureInfo.InvariantCulture);
						break;
					case "CRCS":
						crcs = value;
						break;
					case "COMT":
						comt = value;
						break;
					default:
						ClassErrors.Write ("Error1319", "ClassCATD", string.Format (".SetValue: unknown property [{0}]",
							attributeCode));
						break;
				} // switch

			} catch (Exception e) {
				ClassErrors.Write ("Error1320", "ClassCATD", string.Format (".SetValue: [{0}] [{1}] to type [{2}] ... {3}",
					attributeCode, value, attributeValueUnitType, e.Message));
			} // try

		} // SetValue

	} // ClassCATD

} // namespace MarinePlotter
