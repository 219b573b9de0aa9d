/*
 * Picks a chart symbol for soundings, points, lines and areas by joining each feature's attributes
 * into one string of acronym-value pairs and matching against it. Soundings, lines and areas go
 * straight to the two presentation library lookups, ClassPresLib.CS and ClassPresLib.SY. Points
 * pass first through hard-coded buoy and beacon rules, then the library lookups, then fallbacks
 * for chimneys, underwater rocks and wrecks. Matching tests substrings of the joined string, so
 * the first test that matches wins. A null result means no symbol was chosen.
 */
using System;
using System.Globalization;

namespace MarinePlotter
{
	/// <summary>
	/// This class provides symbols for sounding and objects where S-57 Appendix statements may not be defined. 
	/// </summary>
	static class ClassMcgSymbols
	{
		#region getSymbol

		/// <summary>
		/// Uses attributes of type 'L' or 'E'. Unlike the other overloads, CS is tried before SY
		/// here.
		/// </summary>
		public static ClassSymbol GetSymbol(ClassMcgSounding sounding)
		{
			// Pairs are joined with no separator, in the dictionary's key order; for example
			// acronym "BOYSHP" with value "2" adds "BOYSHP2".
			string attributes = "";
			foreach (ushort key in sounding.attributes.Keys) {
				ClassAttribute a = sounding.attributes[key];
				if (a.type == 'L' || a.type == 'E') attributes += string.Format("{0}{1}", a.acronym, a.value);
			}
			// A sounding with no 'L' or 'E' attributes gets null without any library lookup.
			if (string.IsNullOrWhiteSpace(attributes)) return null;
			ClassSymbol symbol = ClassPresLib.CS.GetSymbolSounding(sounding.fid, sounding.acronym, attributes);
			if (symbol != null) return symbol;
			symbol = ClassPresLib.SY.GetSymbolSounding(sounding.fid, sounding.acronym, attributes);
			if (symbol != null) return symbol;
			return null;
		}

		/// <summary>
		/// Buoy acronyms and anything containing "BCN" always return from their own rule blocks and
		/// never reach the library lookups. Every other point tries SY, then CS, then the chimney,
		/// rock and wreck fallbacks, and ends in null.
		/// </summary>
		public static ClassSymbol GetSymbol(ClassMcgPoint point)
		{
			string attributes = "";
			foreach (ushort key in point.attributes.Keys) {
				ClassAttribute a = point.attributes[key];
				if (a.type == 'L' || a.type == 'E') attributes += string.Format("{0}{1}", a.acronym, a.value);
			}
			// The first BOYSHP value found decides the symbol. Values 5 and 8 share BOYSPR01, and
			// an empty string or no match gives BOYGEN03.
			if (point.acronym == "BOYCAR") {
				if (string.IsNullOrWhiteSpace(attributes)) return ClassSymbols.GetSymbol("BOYGEN03", "SYM");
				if (attributes.Contains("BOYSHP1")) return ClassSymbols.GetSymbol("BOYCON01", "SYM");
				if (attributes.Contains("BOYSHP2")) return ClassSymbols.GetSymbol("BOYCAN01", "SYM");
				if (attributes.Contains("BOYSHP3")) return ClassSymbols.GetSymbol("BOYSPH01", "SYM");
				if (attributes.Contains("BOYSHP4")) return ClassSymbols.GetSymbol("BOYPIL01", "SYM");
				if (attributes.Contains("BOYSHP5")) return ClassSymbols.GetSymbol("BOYSPR01", "SYM");
				if (attributes.Contains("BOYSHP6")) return ClassSymbols.GetSymbol("BOYBAR01", "SYM");
				if (attributes.Contains("BOYSHP7")) return ClassSymbols.GetSymbol("BOYSUP01", "SYM");
				if (attributes.Contains("BOYSHP8")) return ClassSymbols.GetSymbol("BOYSPR01", "SYM");
				return ClassSymbols.GetSymbol("BOYGEN03", "SYM");
			}
			// Always the same symbol, whatever the attributes hold.
			if (point.acronym == "BOYINB") {
				return ClassSymbols.GetSymbol("BOYMOR11", "SYM");
			}
			// Uses the same shape table as BOYCAR.
			if (point.acronym == "BOYISD") {
				if (string.IsNullOrWhiteSpace(attributes)) return ClassSymbols.GetSymbol("BOYGEN03", "SYM");
				if (attributes.Contains("BOYSHP1")) return ClassSymbols.GetSymbol("BOYCON01", "SYM");
				if (attributes.Contains("BOYSHP2")) return ClassSymbols.GetSymbol("BOYCAN01", "SYM");
				if (attributes.Contains("BOYSHP3")) return ClassSymbols.GetSymbol("BOYSPH01", "SYM");
				if (attributes.Contains("BOYSHP4")) return ClassSymbols.GetSymbol("BOYPIL01", "SYM");
				if (attributes.Contains("BOYSHP5")) return ClassSymbols.GetSymbol("BOYSPR01", "SYM");
				if (attributes.Contains("BOYSHP6")) return ClassSymbols.GetSymbol("BOYBAR01", "SYM");
				if (attributes.Contains("BOYSHP7")) return ClassSymbols.GetSymbol("BOYSUP01", "SYM");
				if (attributes.Contains("BOYSHP8")) return ClassSymbols.GetSymbol("BOYSPR01", "SYM");
				return ClassSymbols.GetSymbol("BOYGEN03", "SYM");
			}
			// Each combined pattern matches only when the two pairs sit next to each other in that
			// order in the joined string, which depends on key order. For example "BOYSHP2COLOUR4"
			// gives BOYLAT23. Colour 3 and colour 4 always lead to different symbols for the same
			// shape or category. An empty string or no match gives BOYDEF03.
			if (point.acronym == "BOYLAT") {
				if (string.IsNullOrWhiteSpace(attributes)) return ClassSymbols.GetSymbol("BOYDEF03", "SYM");
				if (attributes.Contains("BOYSHP1COLOUR3,4,3")) return ClassSymbols.GetSymbol("BOYLAT14", "SYM");
				if (attributes.Contains("BOYSHP1COLOUR4,3,4")) return ClassSymbols.GetSymbol("BOYLAT13", "SYM");
				if (attributes.Contains("BOYSHP2COLOUR3,4,3")) return ClassSymbols.GetSymbol("BOYLAT24", "SYM");
				if (attributes.Contains("BOYSHP2COLOUR4,3,4")) return ClassSymbols.GetSymbol("BOYLAT23", "SYM");
				if (attributes.Contains("CATLAM3COLOUR3,4,3")) return ClassSymbols.GetSymbol("BOYLAT24", "SYM");
				if (attributes.Contains("CATLAM3COLOUR4,3,4")) return ClassSymbols.GetSymbol("BOYLAT23", "SYM");
				if (attributes.Contains("CATLAM4COLOUR3,4,3")) return ClassSymbols.GetSymbol("BOYLAT14", "SYM");
				if (attributes.Contains("CATLAM4COLOUR4,3,4")) return ClassSymbols.GetSymbol("BOYLAT13", "SYM");
				if (attributes.Contains("BOYSHP1COLOUR3")) return ClassSymbols.GetSymbol("BOYLAT14", "SYM");
				if (attributes.Contains("BOYSHP1COLOUR4")) return ClassSymbols.GetSymbol("BOYLAT13", "SYM");
				if (attributes.Contains("BOYSHP2COLOUR3")) return ClassSymbols.GetSymbol("BOYLAT24", "SYM");
                if (attributes.Contains("BOYSHP2COLOUR4")) return ClassSymbols.GetSymbol("BOYLAT23", "SYM");
				if (attributes.Contains("CATLAM1COLOUR3")) return ClassSymbols.GetSymbol("BOYLAT24", "SYM");
				if (attributes.Contains("CATLAM1COLOUR4")) return ClassSymbols.GetSymbol("BOYLAT23", "SYM");
				if (attributes.Contains("CATLAM2COLOUR3")) return ClassSymbols.GetSymbol("BOYLAT14", "SYM");
				if (attributes.Contains("CATLAM2COLOUR4")) return ClassSymbols.GetSymbol("BOYLAT13", "SYM");
				return ClassSymbols.GetSymbol("BOYDEF03", "SYM");
			}
			// Always the same symbol, whatever the attributes hold.
			if (point.acronym == "BOYSAW") {
				return ClassSymbols.GetSymbol("BOYSAW12", "SYM");
			}
			// Adjacent CATSPM and BOYSHP pairs are tested first, then CATSPM 9 or 15 alone, then
			// shape alone. An empty string gives BOYSPP11, but a non-empty string with no match
			// gives BOYDEF03.
			if (point.acronym == "BOYSPP") {
				if (string.IsNullOrWhiteSpace(attributes)) return ClassSymbols.GetSymbol("BOYSPP11", "SYM");
				if (attributes.Contains("CATSPM19BOYSHP1")) return ClassSymbols.GetSymbol("BOYSPP15", "SYM");
				if (attributes.Contains("CATSPM54BOYSHP2")) return ClassSymbols.GetSymbol("BOYSPP25", "SYM");
				if (attributes.Contains("CATSPM54BOYSHP4")) return ClassSymbols.GetSymbol("BOYSPP35", "SYM");
				if (attributes.Contains("CATSPM54BOYSHP5")) return ClassSymbols.GetSymbol("BOYSPP35", "SYM");
				if (attributes.Contains("CATSPM9")) return ClassSymbols.GetSymbol("BOYSUP02", "SYM");
				if (attributes.Contains("CATSPM15")) return ClassSymbols.GetSymbol("BOYSUP02", "SYM");
				if (attributes.Contains("BOYSHP1")) return ClassSymbols.GetSymbol("BOYSPP15", "SYM");
				if (attributes.Contains("BOYSHP2")) return ClassSymbols.GetSymbol("BOYSPP25", "SYM");
				if (attributes.Contains("BOYSHP3")) return ClassSymbols.GetSymbol("BOYSPP11", "SYM");
				if (attributes.Contains("BOYSHP4")) return ClassSymbols.GetSymbol("BOYSPP35", "SYM");
				if (attributes.Contains("BOYSHP5")) return ClassSymbols.GetSymbol("BOYSPP35", "SYM");
				if (attributes.Contains("BOYSHP6")) return ClassSymbols.GetSymbol("BOYSPP11", "SYM");
				if (attributes.Contains("BOYSHP7")) return ClassSymbols.GetSymbol("BOYSUP02", "SYM");
				if (attributes.Contains("BOYSHP8")) return ClassSymbols.GetSymbol("BOYSPP35", "SYM");
				return ClassSymbols.GetSymbol("BOYDEF03", "SYM");
			}

			// This catches every acronym containing "BCN", including ones not named in the block.
			// Such an acronym can get null at the end without any library lookup.
			if (point.acronym.Contains("BCN")) {
				// With no attributes, the symbol depends only on the acronym, and BCNDEF13 covers
				// the rest.
				if (string.IsNullOrWhiteSpace(attributes)) {
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW13", "SYM");
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("BCNSPP21", "SYM");
					if (point.acronym == "BCNISD") return ClassSymbols.GetSymbol("BCNISD21", "SYM");
					return ClassSymbols.GetSymbol("BCNDEF13", "SYM");
				}
				// Shape 1 gives BCNSTK02 for every beacon acronym. The shape tests that follow let
				// BCNSAW and BCNSPP override a shared default.
				if (attributes.Contains("BCNSHP1")) return ClassSymbols.GetSymbol("BCNSTK02", "SYM");
				if (attributes.Contains("BCNSHP2")) {
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW21", "SYM");
					return ClassSymbols.GetSymbol("BCNDEF13", "SYM");
				}
				if (attributes.Contains("BCNSHP3")) {
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("BCNSPP13", "SYM");
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW13", "SYM");
					return ClassSymbols.GetSymbol("BCNLCT01", "SYM");
				}
				if (attributes.Contains("BCNSHP4")) {
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("BCNSPP13", "SYM");
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW13", "SYM");
					return ClassSymbols.GetSymbol("BCNTOW01", "SYM");
				}
				if (attributes.Contains("BCNSHP5")) {
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("BCNSPP13", "SYM");
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW13", "SYM");
					return ClassSymbols.GetSymbol("BCNGEN01", "SYM");
				}
				// With shape 6, only BCNSPP and BCNLAT get CAIRNS01.
				if (attributes.Contains("BCNSHP6")) {
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("CAIRNS01", "SYM");
					if (point.acronym == "BCNLAT") return ClassSymbols.GetSymbol("CAIRNS01", "SYM");
					return ClassSymbols.GetSymbol("BCNDEF13", "SYM");
				}
				if (attributes.Contains("BCNSHP7")) {
					if (point.acronym == "BCNSPP") return ClassSymbols.GetSymbol("BCNSPP21", "SYM");
					if (point.acronym == "BCNSAW") return ClassSymbols.GetSymbol("BCNSAW21", "SYM");
					return ClassSymbols.GetSymbol("BCNGEN01", "SYM");
				}
				// Category tests run only when no BCNSHP pair matched. A marsys of "2" swaps the
				// two symbols. For example, CATLAM1 gives BCNLAT21 unless marsys is "2", when it
				// gives BCNLAT22. CATLAM3 follows CATLAM1, and CATLAM4 follows CATLAM2.
				if (attributes.Contains("CATLAM1")) {
					if (point.mcg.marsys == "2") {
						return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
					} else {
						return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
					}
				}
				if (attributes.Contains("CATLAM2")) {
					if (point.mcg.marsys == "2") {
						return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
					} else {
						return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
					}
				}
				if (attributes.Contains("CATLAM3")) {
					if (point.mcg.marsys == "2") {
						return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
					} else {
						return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
					}
				}
				if (attributes.Contains("CATLAM4")) {
					if (point.mcg.marsys == "2") {
						return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
					} else {
						return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
					}
				}
				// Without shape or category, colour alone decides: a string starting with colour 3
				// gives BCNLAT21, and one starting with colour 4 gives BCNLAT22.
				if (attributes.Contains("COLOUR3,4,3")) {
					return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
				}
				if (attributes.Contains("COLOUR4,3,4")) {
					return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
				}
				if (attributes.Contains("COLOUR3")) {
					return ClassSymbols.GetSymbol("BCNLAT21", "SYM");
				}
				if (attributes.Contains("COLOUR4")) {
					return ClassSymbols.GetSymbol("BCNLAT22", "SYM");
				}
				// Listed beacon acronyms with none of the above get BCNGEN03. Any other acronym
				// containing "BCN" returns null.
				if (point.acronym == "BCNCAR" || point.acronym == "BCNISD" || point.acronym == "BCNLAT" || point.acronym == "BCNSAW" || point.acronym == "BCNSPP") {
					return ClassSymbols.GetSymbol("BCNGEN03", "SYM");
				}
				return null;
			}

			// Only non-buoy, non-beacon points reach here. SY is tried before CS.
			ClassSymbol symbol = ClassPresLib.SY.GetSymbolPoint(point.fid, point.acronym, attributes);
			if (symbol != null) return symbol;
			symbol = ClassPresLib.CS.GetSymbolPoint(point.fid, point.acronym, attributes);
			if (symbol != null) return symbol;

			// The test checks for an attribute keyed by the CHIMNY code, of any type. CHIMNY11
			// needs the joined string to equal "CONVIS1" exactly. Any other content, such as
			// "CONVIS1" followed by another pair, gives CHIMNY01.
			ushort code = (ushort)ClassAttributes.GetCode("CHIMNY");
			if (point.attributes.ContainsKey(code)) {
				if(attributes == "CONVIS1") return ClassSymbols.GetSymbol("CHIMNY11", "SYM");
				return ClassSymbols.GetSymbol("CHIMNY01", "SYM");
			}

			// A VALSOU attribute takes precedence. WATLEV is consulted only when VALSOU is absent.
			if (point.acronym == "UWTROC") {
				code = (ushort)ClassAttributes.GetCode("VALSOU");
				if (point.attributes.ContainsKey(code)) {
					// A present but blank VALSOU is drawn as UWTROC03 without parsing.
					if (string.IsNullOrWhiteSpace(point.attributes[code].value)) return ClassSymbols.GetSymbol("UWTROC03", "SYM");
					float v;
					// float.Parse uses the invariant culture, so a value such as "2.5" reads the
					// same under any locale; a failure is logged and the rock drawn with
					// UWTROC04 rather than dropped.
					try {
						v = float.Parse(point.attributes[code].value, NumberStyles.Float, CultureInfo.InvariantCulture);
					} catch(Exception exception) {
						ClassErrors.Write("Error1699", "ClassMcgSymbols", String.Format(".GetSymbol point {0} 'UWTROC' 'VALSOU' value {1}: {2}", point.fid, point.attributes[code].value, exception.Message));
						return ClassSymbols.GetSymbol("UWTROC04", "SYM");
					}
					// For example, 25.0 gives DANGER02. A value of exactly 20.0 is not greater
					// than 20, so it falls to the DepthMinSafe test. At or below DepthMinSafe
					// gives UWTROC03, and anything else gives UWTROC04.
					if (v > 20.0) return ClassSymbols.GetSymbol("DANGER02", "SYM");
					if (v <= ClassSoundings.DepthMinSafe) return ClassSymbols.GetSymbol("UWTROC03", "SYM");
					return ClassSymbols.GetSymbol("UWTROC04", "SYM");
				} else {
					code = (ushort)ClassAttributes.GetCode("WATLEV");
					if (point.attributes.ContainsKey(code)) {
						// Values 4 to 7 all give UWTROC04. Any other value, or a missing WATLEV,
						// falls through to the wreck test and usually to null.
						switch (point.attributes[code].value) {
							case "1": return ClassSymbols.GetSymbol("OBSTRN02", "SYM");
							case "2": return ClassSymbols.GetSymbol("OBSTRN11", "SYM");
							case "3": return ClassSymbols.GetSymbol("UWTROC03", "SYM");
							case "4": return ClassSymbols.GetSymbol("UWTROC04", "SYM");
							case "5": return ClassSymbols.GetSymbol("UWTROC04", "SYM");
							case "6": return ClassSymbols.GetSymbol("UWTROC04", "SYM");
							case "7": return ClassSymbols.GetSymbol("UWTROC04", "SYM");
						}
					}
				}
			}

			// Only category 5 wrecks are handled here: WATLEV2 gives WRECKS01 and anything else
			// gives WRECKS05. Other wrecks end in null.
			if (point.acronym == "WRECKS" && attributes.Contains("CATWRK5")) {
				if (attributes.Contains("WATLEV2")) return ClassSymbols.GetSymbol("WRECKS01", "SYM");
				return ClassSymbols.GetSymbol("WRECKS05", "SYM");
			}

			return null;
		}

		/// <summary>
		/// Lines use only 'L' attributes. An empty string is still passed to the lookups, and a
		/// null from CS is returned as is.
		/// </summary>
		public static ClassSymbol GetSymbol(ClassMcgLine line)
		{
			string attributes = "";
			foreach (ushort key in line.attributes.Keys) {
				ClassAttribute a = line.attributes[key];
				if (a.type == 'L') attributes += string.Format("{0}{1}", a.acronym, a.value);
			}
			ClassSymbol symbol = ClassPresLib.SY.GetSymbolLine(line.fid, line.acronym, attributes);
			if (symbol != null) return symbol;
			return ClassPresLib.CS.GetSymbolLine(line.fid, line.acronym, attributes);
		}

		/// <summary>
		/// Areas follow the line logic: only 'L' attributes, no empty-string shortcut, SY then CS,
		/// and the CS result is returned even when null.
		/// </summary>
		public static ClassSymbol GetSymbol(ClassMcgArea area)
		{
			string attributes = "";
			foreach (ushort key in area.attributes.Keys) {
				ClassAttribute a = area.attributes[key];
				if (a.type == 'L') attributes += string.Format("{0}{1}", a.acronym, a.value);
			}
			ClassSymbol symbol = ClassPresLib.SY.GetSymbolArea(area.fid, area.acronym, attributes);
			if (symbol != null) return symbol;
			return ClassPresLib.CS.GetSymbolArea(area.fid, area.acronym, attributes);
		}
		#endregion
	}
}
