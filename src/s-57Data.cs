/*
 * Keeps chart line features and draws them. ClassEncLines holds the list, finds a line by box and
 * refreshes symbol entries, while each ClassLineData carries a vertex vector with its record and
 * symbol item. Draw loads the record's attribute values and checks the display time frame first.
 * It then reads coastline and contour attributes to pick a fixed coastline style, a depth-coloured
 * contour, or the item's own symbol commands. Other methods draw a plain coloured line, an info
 * symbol at the first vertex or vertex marks, or test whether any vertex is on screen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using ShapefileLib;
using System.Security.Cryptography;

namespace MarinePlotter
{
	/// <summary>
	/// this class manages line objects
	/// </summary>
	public class ClassEncLines
	{
		public List<ClassLineData> List = new List<ClassLineData> ();

		public ClassEncLines ()
		{
		} // ClassEncLines

		/// <summary>
		/// Parameters run west, north, east, south here, unlike the point finder. A line matches
		/// once one vertex falls inside the inclusive box, so a line crossing the box with no
		/// vertex inside it is not found.
		/// </summary>
		public ClassLineData Find (float west, float north, float east, float south)
		{
			foreach (ClassLineData lineData in List) {
				bool overlaps = false;
				foreach (ClassCoordinate coordinate in lineData.lineVector.List) {
					double lon = coordinate.lon;
					double lat = coordinate.lat;
					// Longitude is compared against west and east, and latitude against north and
					// south. The first line with any vertex in range is returned.
					if (lon < west || lon > east || lat < south || lat > north)
						continue;
					overlaps = true;
					break;
				}
				if (overlaps)
					return lineData;
			}
			return null;
		} // Find

		/// <summary>
		/// Replaces each line's item with a fresh lookup; the first constructor does the same once
		/// at creation.
		/// </summary>
		public void UpdateItems ()
		{
			foreach (ClassLineData lineData in List)
				lineData.item = ClassSymbolTables.GetItem (lineData);

		} // UpdateItems

	} // ClassEncLines

	/// <summary>
	/// this class manages line length data
	/// </summary>
	public class ClassLineData : ClassFeatureData
	{
		public ClassVector lineVector = new ClassVector ();

		public ClassLineData (string chartName, ClassFRID frid, ClassVector vector)
		{
			this.frid = frid;
			this.chartName = chartName;
			lineVector = vector;
			item = ClassSymbolTables.GetItem (this);

			GetAttributes ("LINE");
		} // ClassLineData

		/// <summary>
		/// use line data of area to create line
		/// </summary>
		/// <param name="chartName"></param>
		/// <param name="areaData"></param>
		public ClassLineData (string chartName, ClassAreaData areaData)
		{
			// Copies the area's record and symbol item instead of looking one up. lineVector is
			// not assigned here, so it keeps the empty vector from its initializer, and Draw(g,
			// colorToken), DrawInformSymbol and IsViewable find no vertices.
			this.chartName = chartName;
			frid = areaData.frid;
			item = areaData.item;

			GetAttributes ("AREA-LINE");
		} // ClassLineData

		public void DrawHighlight (Graphics g)
		{
			lineVector.Highlight (g);
		} // DrawHighlight

		public void Draw (Graphics g, string pathname)
		{
			// Any exception in this method is logged with the pathname and stack trace instead of
			// reaching the caller.
			try {
				ClassAttributes.GetAttributeValues (frid);

				// A false time-frame result ends the method before anything is drawn.
				if (!ClassDisplay.ValidTimeFrame ())
					return;

				// draw it
				string objectAcronym = item.acronym;
				string naturalType = "";
				string contourDepth = "";

				foreach (ClassATTF attf in frid.ATTFlist) {
					ClassAttribute attribute;
					// An attribute code missing from the dictionary is logged, then added with a
					// placeholder acronym, e.g. a00123 for code 123, so later records with that
					// code find an entry. It also overwrites objectAcronym, so such a record
					// cannot take the COALNE branch below, which tests objectAcronym while DEPCNT
					// tests item.acronym.
					if (!ClassAttributes.aDictionary.ContainsKey (attf.attl)) {
						ClassErrors.Write ("Error0543", "ClassEncLines",
							string.Format (".Draw: '{0}' FRID RCID {1} ATTL {2} undefined",
							pathname, frid.rcid, attf.attl));
						objectAcronym = string.Format ("a{0:D5}", attf.attl);
						ClassAttributes.aDictionary.Add (attf.attl, new ClassAttribute (attf.attl, objectAcronym) { title = string.Format ("{0} unknown attribute", objectAcronym) });
						continue;
					}
					attribute = ClassAttributes.aDictionary[attf.attl];
					// Listed acronyms are accepted without effect on drawing. Only CATCOA and
					// VALDCO feed the drawing choice, and any other acronym is logged as not
					// processed before the scan goes on.
					switch (attribute.acronym) {
						case "BURDEP":
						case "CATCAN":
						case "CATBRG":
						case "CATCBL":
						case "CATCON":
						case "CATDAM":
						case "CATFIF":
						case "CATFOR":
						case "CATFRY":
						case "CATFNC":
						case "CATGAT":
						case "CATLMK":
						case "CATMFA":
						case "CATMOR":
						case "CATNAV":
						case "CATOBS":
						case "CATOLB":
						case "CATPIP":
						case "CATROD":
						case "CATRUN":
						case "CATSLC":
						case "CATSLO":
						case "CATTRK":
						case "CATTSS":
						case "CATVEG":
						case "CATWAT":
						case "CLSDEF":
						case "CLSNAM":
						case "COLOUR":
						case "COLPAT":
						case "COMCHA":
						case "CONRAD":
						case "CONDTN":
						case "CONVIS":
						case "DATSTA":
						case "DRVAL1":
						case "DRVAL2":
						case "ELEVAT":
						case "EXPSOU":
						case "FUNCTN":
						case "HEIGHT":
						case "HORACC":
						case "HORCLR":
						case "HORLEN":
						case "INFORM":
						case "VALACM":
						case "VALMAG":
						case "NATCON":
						case "NATSUR":
						case "NATION":
						case "NATQUA":
						case "OBJNAM":
						case "ORIENT":
						case "PEREND":
						case "PERSTA":
						case "PRODCT":
						case "QUAPOS":
						case "QUASOU":
						case "RESTRN":
						case "RYRMGV":
						case "SCAMIN":
						case "SORDAT":
						case "SORIND":
						case "STATUS":
						case "SYMINS":
						case "TRAFIC":
						case "TXTDSC":
						case "VALLMA":
						case "VALSOU":
						case "VERCCL":
						case "VERCLR":
						case "VERCOP":
						case "VERCSA":
						case "VERDAT":
						case "VERLEN":
						case "WATLEV":
							continue;
						case "CATCOA":
							// Codes 1 to 11 map to a coast description, but only mangrove changes
							// the coastline style; an unlisted code leaves naturalType as it was.
							switch (attf.atvl) {
								case "1":
									naturalType = "steep coast";
									break;
								case "2":
									naturalType = "flat coast";
									break;
								case "3":
									naturalType = "sandy shore";
									break;
								case "4":
									naturalType = "stony shore";
									break;
								case "5":
									naturalType = "shingly shore";
									break;
								case "6":
									naturalType = "glacier (seaward end)";
									break;
								case "7":
									naturalType = "mangrove";
									break;
								case "8":
									naturalType = "marshy shore";
									break;
								case "9":
									naturalType = "coral reef";
									break;
								case "10":
									naturalType = "ice coast";
									break;
								case "11":
									naturalType = "shelly shore";
									break;
								default:
									continue;
							}

							continue;
						case "VALDCO":
							contourDepth = attf.atvl;
							continue;

						default:
							ClassErrors.Write ("Error0542", "ClassEncLines", string.Format (
								".Draw: '{0}' FRID RCID {1} {2} attribute not processed",
								pathname, frid.rcid, attribute.acronym));
							break;
					} // switch
				} // for each attf;

				// draw it - only once
				if (objectAcronym == "COALNE") {

					// Mangrove coasts get a dashed coastline colour at width 1, others the
					// standard coastline line.
					if (naturalType == "mangrove") {
						lineVector.DrawLine ("DASH", 1, ClassColors.Colors.GetColor ("CSTLN"), g);

					} else
						lineVector.DrawLine (g, "CSTLN");

				} else if (item.acronym == "DEPCNT") {	// DEPCNT
					// DEPCN is the colour when VALDCO is blank. With the default safety depth of
					// 8, VALDCO 5 gives DEPSC and 10 gives CHGRF, through
					// ClassSoundings.GetDepthLineColorToken.
					colorToken = "DEPCN";
					if (!string.IsNullOrWhiteSpace (contourDepth)) {
						try {
							float depth = float.Parse (contourDepth, CultureInfo.InvariantCulture);
							colorToken = ClassSoundings.GetDepthLineColorToken (depth);
						} catch (Exception e) {
							// An unparsable VALDCO is logged, and the contour is still drawn in
							// DEPCN through the other DrawLine overload before returning.
							ClassErrors.Write ("Error0544", "ClassEncLines", string.Format (".Draw ... FRID {0} 'DEPCNT' VALDCO\r\n{1}", frid.rcid, e.Message));
							lineVector.DrawLine (g, colorToken);
							return;
						}
					}
					lineVector.DrawLine ("SOLID", 1, ClassColors.Colors.GetColor (colorToken), g);

				} else {
					// Any other feature runs each of the item's commands through its parser;
					// ResetParser is called once all commands have run.
					item.InitializeParser ("Lines", frid, lineVector, 0.0f, 0.0f, text);
					foreach (string command in item.commands)
						item.ParseCommand (g, command, item);

					item.ResetParser ();
				}
			} catch (Exception e) {
				ClassErrors.Write ("Error2111", "ClassEncLines", ".Draw: '" + pathname + "' " + e.Message + "\r\n" + e.StackTrace);
			} // try
		} // Draw

		/// <summary>
		/// draw simple line using color token
		/// </summary>
		/// <param name="g"></param>
		/// <param name="colorToken"></param>
		/// <param name="width"></param>
		/// <param name="markPoints">mark original coordinates</param>
		public void Draw (Graphics g, string colorToken, int width = 1, bool markPoints = false)
		{
			// An empty vector draws nothing. Transparency strictly between 0 and 1 replaces the
			// colour's alpha: 0.5 gives 255 * 0.5 = 127.5, cast to 127. Values of 0, 1 or outside
			// that range leave the colour as resolved.
			if (lineVector.List.Count > 0) {
				System.Drawing.Color color = ClassColors.Colors.GetColor (colorToken);
				float t = ClassDisplay.encTransparency;
				if (0 < t && t < 1) {
					color = System.Drawing.Color.FromArgb ((byte)(255.0f * t), color);
				}
				lineVector.DrawLine (g, color, width, markPoints);
			}
		} // Draw

		/// <summary>
		/// draw INFORM01 symbol at start of line
		/// </summary>
		/// <param name="g"></param>
		public void DrawInformSymbol (Graphics g)
		{
			// Only the first vertex is used, converted with the form's own mapping. The symbol is
			// skipped when that point lies outside the form's client area, and y is computed only
			// after x passes.
			if (lineVector.List.Count == 0)
				return;
			ClassSymbol symbol = ClassSymbols.GetSymbol ("INFORM01", "SYM");
			ClassCoordinate start = lineVector.List[0];
			float x = ClassForms.formMarinePlotter.GetXfromLon (start.lon);
			if (x < 0) return;
			float y = ClassForms.formMarinePlotter.GetYfromLat (start.lat);
			if (y < 0) return;
			if (x > ClassForms.formMarinePlotter.ClientSize.Width) return;
			if (y > ClassForms.formMarinePlotter.ClientSize.Height) return;
			symbol.Draw (g, 1f, 1f, x, y);

		} // DrawInformSymbol

		/// <summary>
		/// mark the line dots as they are shown on map
		/// </summary>
		/// <param name="g"></param>
		public void MarkLine (Graphics g)
		{
			lineVector.MarkLine (g);

		} // MarkLine

		/// <summary>
		/// does line appear on map
		/// </summary>
		/// <param name="W"></param>
		/// <param name="H"></param>
		/// <returns></returns>
		public bool IsViewable (int W, int H)
		{
			// cannot rely on bounding box being big enough
			foreach (ClassCoordinate point in lineVector.List) {
				// Each vertex is tested against 0..W and 0..H inclusive, and the first visible one
				// ends the loop. A line whose segments cross the view while every vertex lies
				// outside returns false.
				float x = ClassForms.formMarinePlotter.GetXfromLon (point.lon);
				if (x < 0) continue;
				if (x > W) continue;
				float y = ClassForms.formMarinePlotter.GetYfromLat (point.lat);
				if (y < 0) continue;
				if (y > H) continue;
				return true;
			}
			return false;
		} // IsViewable

	} // ClassLineData

} // namespace MarinePlotter
