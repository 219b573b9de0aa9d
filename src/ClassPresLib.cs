/*
 * Chart features are turned into drawable symbols here, from a feature acronym and a text string
 * of attribute items. Each lookup method first fetches the symbol table rows for the acronym
 * through ClassSymbolTables.FindPointItems. It keeps the row whose attribute string equals the
 * input exactly, or else a row with blank attributes. It then cuts the name out of the first
 * SY(...) or CS(...) call in that row's instructions and fetches it from ClassSymbols under "SYM".
 * The CS procedures choose symbols directly by testing for attribute substrings in a fixed order.
 * When nothing resolves, the result is null, and unhandled instructions are logged through
 * ClassErrors.Write.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
	/// <summary>
	/// Symbolisation instructions Library V3.3 Page 30
	/// </summary>
	static class ClassPresLib
	{
		#region SY

		/// <summary>
		/// Symbolisation instructions Library V3.3 Page 30
		/// </summary>
		public static class SY
		{
			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolSounding(uint fid, string acronym, string attributeItems)
			{
				// Sounding lookups only write to the console and to the error log; every path
				// through this method ends by returning null.
				System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}]", fid, acronym, attributeItems));
				string instructions = "";
				// An acronym with no table rows gives an empty list, so instructions stays "" and
				// the method falls through to return null.
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					// The match is whole-string and case-sensitive, and the loop does not break,
					// so when several rows carry the same attribute string the last one wins.
					if (attributeItems == item.attributes)
					{
						System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}] {3}", fid, item.acronym, item.attributes, item.instructions));
						instructions = item.instructions;
					}
				}
				// The fallback runs when the exact match gave blank instructions as well as when
				// nothing matched; again the last blank-attribute row wins.
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}] {3}", fid, item.acronym, item.attributes, item.instructions));
							instructions = item.instructions;
						}
					}
				// Finding an SY( call here only produces an error entry; no symbol is built from
				// it.
				if (instructions.Contains("SY("))
				{
					ClassErrors.Write("Error0817", "ClassMcgSymbols", string.Format(".GetSymbol sounding {0} [{1}] SY not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}

			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolPoint(uint fid, string acronym, string attributeItems)
			{
				// These acronyms are handled before any table lookup. Only LNDELV, LNDMRK and
				// NEWOBJ return from this chain unconditionally.
				if (acronym == "BOYSPP")
				{
					// A BOYSPP without BOYSHP7 leaves this chain and continues to the table lookup
					// below.
					if (attributeItems.Contains("BOYSHP7"))
					{
						// These are plain substring tests, so the combined CATSPM9 and CATSPM15
						// case must come before CATSPM15 alone, or it would never be reached.
						if (attributeItems.Contains("CATSPM9") && attributeItems.Contains("CATSPM15"))
						{
							return ClassSymbols.GetSymbol("BOYSUP02", "SYM");
						}
						else if (attributeItems.Contains("CATSPM15"))
						{
							return ClassSymbols.GetSymbol("BOYSUP03", "SYM");
						}
						else
						{
							return ClassSymbols.GetSymbol("BOYSUP01", "SYM");
						}
					}
				}
				else if (acronym == "LNDELV")
				{
					return ClassSymbols.GetSymbol("POSGEN04", "SYM");
				}
				else if (acronym == "LNDMRK")
				{
					// Landmarks never consult the symbol table; without a CATLMK item the result
					// is null.
					if (attributeItems.Contains("CATLMK"))
					{
						return CS.CATLMK(attributeItems);
					}
					return null;
				}
				else if (acronym == "NEWOBJ")
				{
					// A new object gets its symbol only when it has no attributes; any attribute
					// text gives null.
					if (string.IsNullOrWhiteSpace(attributeItems))
					{
						return ClassSymbols.GetNewObject();
					}
					return null;
				}
				// This is the same row selection as the sounding method: first an exact attribute
				// match, then a blank-attribute row.
				string instructions = "";
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				if (instructions.Contains("SY("))
				{
					// Only the first SY( is used. For example, "SY(BOYLAT13);TX(OBJNAM)" leaves
					// "BOYLAT13);TX(OBJNAM)" after the three-character skip, and cutting at the
					// first ')' gives "BOYLAT13".
					int index = instructions.IndexOf("SY(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						// The LIGHTS05 test looks at everything after SY(, before the name is
						// trimmed, so it also fires when LIGHTS05 appears in a later instruction.
						if (instructionX.Contains("LIGHTS05"))
						{
							return CS.LIGHTS05(attributeItems);
						}
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							// A name unknown to ClassSymbols is replaced by the "######" entry,
							// and the result of that second lookup is returned as it is.
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					// This is reached only when no ')' follows the SY(, so no name could be cut
					// out.
					ClassErrors.Write("Error0818", "ClassMcgSymbols", string.Format("SY..GetSymbolPoint {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				// Null here means the chosen instructions had no SY( call, which includes the case
				// where no table row was chosen.
				return null;
			}

			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolLine(uint fid, string acronym, string attributeItems)
			{
				string instructions = "";
				// Line features use the same FindPointItems table and the same exact-then-blank
				// row selection as points.
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				// The name is parsed as in the point method, but without the LIGHTS05 shortcut.
				if (instructions.Contains("SY("))
				{
					int index = instructions.IndexOf("SY(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					ClassErrors.Write("Error0819", "ClassMcgSymbols", string.Format(".SY.GetSymbolLine {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}

			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolArea(uint fid, string acronym, string attributeItems)
			{
				string instructions = "";
				// Area features follow the same path as lines: point-table lookup, row selection,
				// first SY(...) name and the "######" fallback.
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				if (instructions.Contains("SY("))
				{
					int index = instructions.IndexOf("SY(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					ClassErrors.Write("Error0820", "ClassMcgSymbols", string.Format(".GetSymbolArea {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}
		}
		#endregion

		#region CS

		/// <summary>
		/// Portrayal Library CS
		/// </summary>
		public static class CS
		{
			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolSounding(uint fid, string acronym, string attributeItems)
			{
				// The CS variant selects rows like the SY variant, but it parses CS(...) and uses
				// the procedure name itself as the symbol name.
				System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}]", fid, acronym, attributeItems));
				string instructions = "";
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}] {3}", fid, item.acronym, item.attributes, item.instructions));
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							System.Console.WriteLine(string.Format("Sounding {0} [{1}] [{2}] {3}", fid, item.acronym, item.attributes, item.instructions));
							instructions = item.instructions;
						}
					}
				if (instructions.Contains("CS("))
				{
					// A check-point entry is logged for every CS hit, before the name is even
					// parsed.
					ClassErrors.Write("Error0821", "ClassPresLib", string.Format(".CS.GetSymbolSounding {0} [{1}] CHECK POINT", fid, acronym));
					int index = instructions.IndexOf("CS(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					ClassErrors.Write("Error0822", "ClassMcgSymbols", string.Format(".CS.GetSymbolSounding {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}

			/// <summary>
			/// CS(LIGHTS05)
			/// </summary>
			public static ClassSymbol GetSymbolPoint(uint fid, string acronym, string attributeItems)
			{
				// Rows are selected first, because the NEWOBJ test below needs the chosen
				// instructions.
				string instructions = "";
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				// NEWOBJ always returns the new-object symbol. The SYMINS and CS(SYMIN01)
				// combination is only noted in the error log.
				if (acronym == "NEWOBJ")
				{
					if (attributeItems.Contains("SYMINS") && instructions.Contains("CS(SYMIN01)"))
					{
						ClassErrors.Write("Error0823", "ClassPresLib", ".GetSymbolPoint CS(SYMIN01) not processed. Returned \"NEWOBJ01\" symbol.");
					}
					return ClassSymbols.GetNewObject();
				}
				if (instructions.Contains("CS("))
				{
					// Known procedures are matched anywhere in the instruction string and take
					// precedence over the generic parse below, which would otherwise look them up
					// as plain symbol names.
					if (instructions.Contains("CS(LIGHTS05)"))
					{
						return LIGHTS05(attributeItems);
					}
					else if (instructions.Contains("CS(OBSTRN06)"))
					{
						return OBSTRN06(attributeItems);
					}
					else if (instructions.Contains("CS(WRECKS04)"))
					{
						return WRECKS04();
					}
					// Any other procedure name is looked up as if it were a symbol name, with the
					// same "######" fallback.
					ClassErrors.Write("Error0824", "ClassPresLib", string.Format(".CS.GetSymbolPoint {0} [{1}] CHECK POINT", fid, acronym));
					int index = instructions.IndexOf("CS(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					ClassErrors.Write("Error0825", "ClassMcgSymbols", string.Format(".CS.GetSymbolPoint {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}

			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolLine(uint fid, string acronym, string attributeItems)
			{
				// Line CS lookups have no dedicated procedures: every CS( hit is logged as a check
				// point and then parsed generically.
				string instructions = "";
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				if (instructions.Contains("CS("))
				{
					ClassErrors.Write("Error0826", "ClassPresLib", string.Format(".CS.GetSymbolLine {0} [{1}] CHECK POINT", fid, acronym));
					int index = instructions.IndexOf("CS(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
					}
					ClassErrors.Write("Error0827", "ClassMcgSymbols", string.Format(".CS.GetSymbolLine {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
				}
				return null;
			}

			/// <summary>
			/// SY(SOUNDG11)
			/// </summary>
			public static ClassSymbol GetSymbolArea(uint fid, string acronym, string attributeItems)
			{
				string instructions = "";
				List<ClassSymbolTableItem> items = ClassSymbolTables.FindPointItems(acronym);
				foreach (ClassSymbolTableItem item in items)
				{
					if (attributeItems == item.attributes)
					{
						instructions = item.instructions;
					}
				}
				if (string.IsNullOrWhiteSpace(instructions))
					foreach (ClassSymbolTableItem item in items)
					{
						if (string.IsNullOrWhiteSpace(item.attributes))
						{
							instructions = item.instructions;
						}
					}
				if (instructions.Contains("CS("))
				{
					// Areas dispatch WRECKS04 ahead of OBSTRN06, whereas points test OBSTRN06
					// first; this matters only when both calls appear in one instruction string.
					if (instructions.Contains("CS(WRECKS04)"))
					{
						return WRECKS04();
					}
					else if (instructions.Contains("CS(OBSTRN06)"))
					{
						return OBSTRN06(attributeItems);
					}
					ClassErrors.Write("Error0828", "ClassPresLib", string.Format(".CS.GetSymbolArea {0} [{1}] CHECK POINT", fid, acronym));
					int index = instructions.IndexOf("CS(");
					if (index > -1)
					{
						string instructionX = instructions.Substring(index + 3);
						index = instructionX.IndexOf(')');
						if (index > -1)
						{
							instructionX = instructionX.Substring(0, index);
							ClassSymbol symbol = ClassSymbols.GetSymbol(instructionX, "SYM");
							if (symbol == null)
							{
								symbol = ClassSymbols.GetSymbol("######", "SYM");
							}
							return symbol;
						}
						// This is logged only when CS( was found but no ')' follows it.
						ClassErrors.Write("Error0829", "ClassMcgSymbols", string.Format(".CS.GetSymbolArea {0} [{1}] CS not processed: {2}", fid, acronym, instructions));
					}
				}
				return null;
			}

			/// <summary>
			/// Red - Yellow - Red
			/// </summary>
			public static ClassSymbol LIGHTS05(string attributeItems)
			{
				//section 6.3
				if (attributeItems.Contains("CATLIT8") || attributeItems.Contains("CATLIT11"))
				{
					// Light category items are tested before any colour, so a CATLIT8, CATLIT11 or
					// CATLIT9 light always gets these symbols, whatever its colours.
					return ClassSymbols.GetSymbol("LIGHTS82", "SYM");
				}
				if (attributeItems.Contains("CATLIT9"))
				{
					//#08 1
					return ClassSymbols.GetSymbol("LIGHTS81", "SYM");
				}
				//#01 imaginary red line 12 nm P37 mid level
				if (attributeItems.LastIndexOf("COLOUR1,3") > -1)
				{
					// LastIndexOf(...) > -1 works as a substring test here. The colour tests run
					// from the most specific to the least, because the first match returns.
					return ClassSymbols.GetSymbol("LIGHTS11", "SYM");
				}
				//#02 imaginary white line 12 nm P38 outer level
				if (attributeItems.LastIndexOf("COLOUR3") > -1)
				{
					// "COLOUR1,3" does not contain "COLOUR3", which is why the pair needs its own
					// earlier test; "COLOUR3,1" lands here with the same symbol.
					return ClassSymbols.GetSymbol("LIGHTS11", "SYM");
				}
				//#03 imaginary red line 7 nm P41 mid level
				if (attributeItems.LastIndexOf("COLOUR1,4") > -1)
				{
					return ClassSymbols.GetSymbol("LIGHTS12", "SYM");
				}
				//yellow arc
				if (attributeItems.LastIndexOf("COLOUR11") > -1)
				{
					// "COLOUR11" must be tested before "COLOUR1", since "COLOUR1" is a substring
					// of it and would otherwise claim it.
					return ClassSymbols.GetSymbol("LIGHTS13", "SYM");
				}
				if (attributeItems.LastIndexOf("COLOUR6") > -1)
				{
					return ClassSymbols.GetSymbol("LIGHTS13", "SYM");
				}
				//#04 imaginary red line 12 nm P43  4.8.8.1 symbol 2-5 colours mid level
				if (attributeItems.LastIndexOf("COLOUR1") > -1)
				{
					// Anything still containing "COLOUR1" at this point, for example "COLOUR1,2",
					// gets LIGHTS13.
					return ClassSymbols.GetSymbol("LIGHTS13", "SYM");
				}
				//#05 imaginary white line 7 nm arc P45
				if (attributeItems.LastIndexOf("COLOUR4") > -1)
				{
					// A colour string matching none of these tests falls through to LITDEF11.
					return ClassSymbols.GetSymbol("LIGHTS12", "SYM");
				}
				//Meets criteria
				return ClassSymbols.GetSymbol("LITDEF11", "SYM");
			}

			/// <summary>
			/// Conspicuous (navigational)
			/// </summary>
			public static ClassSymbol CATLMK(string attributeItems)
			{
				//section 20 - Conspicuous (navigational)
				if (attributeItems.Contains("CATLMK20"))
				{
					// Categories are tested from the highest number down, so that short items such
					// as "CATLMK1" are reached only after the longer items that contain them, like
					// "CATLMK17", have been ruled out.
					if (attributeItems.Contains("FUNCTN20"))
					{
						// Throughout this method CONVIS1 selects the conspicuous variant of a
						// symbol, and its absence selects the plain one.
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("BUIREL13", "SYM");
						}
						return ClassSymbols.GetSymbol("BUIREL01", "SYM");
					}
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("POSGEN03", "SYM");
					}
					return ClassSymbols.GetSymbol("POSGEN01", "SYM");
				}
				//section 19
				if (attributeItems.Contains("CATLMK19"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("WIMCON11", "SYM");
					}
					return ClassSymbols.GetSymbol("WIMCON01", "SYM");
				}
				//section 18
				if (attributeItems.Contains("CATLMK18"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("WNDMIL12", "SYM");
					}
					return ClassSymbols.GetSymbol("WNDMIL02", "SYM");
				}
				//section 17
				if (attributeItems.Contains("CATLMK17"))
				{
					//FUNCTN33 towers - communications not seen
					if (attributeItems.Contains("FUNCTN33"))
					{
						// FUNCTN33 wins over FUNCTN21 and FUNCTN20 when several are present,
						// because it is tested first.
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("TOWERS03", "SYM");
						}
						return ClassSymbols.GetSymbol("TOWERS01", "SYM");
					}
					if (attributeItems.Contains("FUNCTN21"))
					{
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("BUIREL13", "SYM");
						}
						return ClassSymbols.GetSymbol("BUIREL01", "SYM");
					}
					if (attributeItems.Contains("FUNCTN20"))
					{
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("BUIREL13", "SYM");
						}
						return ClassSymbols.GetSymbol("BUIREL01", "SYM");
					}
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("TOWERS03", "SYM");
					}
					return ClassSymbols.GetSymbol("TOWERS01", "SYM");
				}
				//section 16
				if (attributeItems.Contains("CATLMK16"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("RASCAN11", "SYM");
					}
					return ClassSymbols.GetSymbol("RASCAN01", "SYM");
				}
				//section 15
				if (attributeItems.Contains("CATLMK15"))
				{
					if (attributeItems.Contains("FUNCTN21"))
					{
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("BUIREL13", "SYM");
						}
						return ClassSymbols.GetSymbol("BUIREL01", "SYM");
					}
					if (attributeItems.Contains("FUNCTN20"))
					{
						if (attributeItems.Contains("CONVIS1"))
						{
							return ClassSymbols.GetSymbol("BUIREL13", "SYM");
						}
						return ClassSymbols.GetSymbol("BUIREL01", "SYM");
					}
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("DOMES011", "SYM");
					}
					return ClassSymbols.GetSymbol("DOMES001", "SYM");
				}
				//section 13
				if (attributeItems.Contains("CATLMK13"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("MONUMT12", "SYM");
					}
					return ClassSymbols.GetSymbol("MONUMT02", "SYM");
				}
				//section 12
				if (attributeItems.Contains("CATLMK12"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("MONUMT12", "SYM");
					}
					return ClassSymbols.GetSymbol("MONUMT02", "SYM");
				}
				//section 10
				if (attributeItems.Contains("CATLMK10"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("MONUMT12", "SYM");
					}
					return ClassSymbols.GetSymbol("MONUMT02", "SYM");
				}
				//section 9
				if (attributeItems.Contains("CATLMK9"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("MONUMT12", "SYM");
					}
					return ClassSymbols.GetSymbol("MONUMT02", "SYM");
				}
				//section 8
				if (attributeItems.Contains("CATLMK8"))
				{
					//#01 symbol is fuzzy
					return ClassSymbols.GetSymbol("POSGEN03", "SYM");
				}
				//section 7
				if (attributeItems.Contains("CATLMK7"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("MSTCON14", "SYM");
					}
					return ClassSymbols.GetSymbol("MSTCON04", "SYM");
				}
				//section 6
				if (attributeItems.Contains("CATLMK6"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("FLASTK11", "SYM");
					}
					return ClassSymbols.GetSymbol("FLASTK01", "SYM");
				}
				//section 5
				if (attributeItems.Contains("CATLMK5"))
				{
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("FLGSTF01", "SYM");
					}
					// A CATLMK5 landmark that is not conspicuous gets no symbol at all.
					return null;
				}
				//section 4
				if (attributeItems.Contains("CATLMK4"))
				{
					//CONRAD1 concrete-construction (all complex structures removed)
					//CONSET2 concrete-see CONRAD
					//CONSTR5 under construction
					//CONVIS1 - BUILT085 conspicuous-visuasl
					if (attributeItems.Contains("CONVIS1"))
					{
						return ClassSymbols.GetSymbol("DSHAER11", "SYM");
					}
					//VRTGUD0 vertically conspicuous land (between rocks and body of water)
					return ClassSymbols.GetSymbol("DSHAER01", "SYM");
				}
				//section 3
				if (attributeItems.Contains("CATLMK3"))
				{
					//CONRAD1 concrete-construction (all complex structures removed)
					//CONSET2 concrete-see CONRAD
					//CONSTR5 under construction
					//CONVIS11 (CONVIS) BUILT085 conspicuous-visuasl
					//PRODUC14 products
					//VRTGUD0 vertically conspicuous land (between rocks and body of water)
					return ClassSymbols.GetSymbol("CHIMNY01", "SYM");
				}
				//section 1
				if (attributeItems.Contains("CATLMK1"))
				{
					//VRTGUD0 vertically conspicuous land(between rocks and body of water)
					if (attributeItems.Contains("CONVIS1"))
					{
						// CATLMK1 is tested last because its substring test also matches CATLMK10
						// to CATLMK19 and the other longer items.
						return ClassSymbols.GetSymbol("CAIRNS11", "SYM");
					}
					return ClassSymbols.GetSymbol("CAIRNS01", "SYM");
				}
				//not processed
				//CAIRNS04 drying feature, submerged wreck, submerged rock
				return null;
			}

			/// <summary>
			/// 6.6.8 OBSTRN06 Obstruction
			/// </summary>
			static ClassSymbol OBSTRN06(string attributes)
			{
				// WATLEV2 is tested first, so a string carrying it never reaches the other
				// water-level tests.
				if (attributes.Contains("WATLEV2"))
				{
					return ClassSymbols.GetSymbol("OBSTRN11", "SYM");
				}
				else
				{
					//Dangerous limits
					//UWTROC0403 Shallower than 10 meter
					if (attributes.Contains("WATLEV3"))
					{
						return ClassSymbols.GetSymbol("UWTROC03", "SYM");
					}
					//UWTROC0404 Depth unknow
					if (attributes.Contains("WATLEV4"))
					{
						return ClassSymbols.GetSymbol("UWTROC04", "SYM");
					}
					//UWTROC0405 Underwater and dries
					if (attributes.Contains("WATLEV5"))
					{
						return ClassSymbols.GetSymbol("UWTROC04", "SYM");
					}
				}
				// Any obstruction without WATLEV2 to WATLEV5 gets DANGER02.
				return ClassSymbols.GetSymbol("DANGER02", "SYM");
			}

			/// <summary>
			/// 6.6.21 WRECKS04 Wreck, danger to surface navigation
			/// OVERRIDES ATTRIBUTES 
			/// </summary>
			static ClassSymbol WRECKS04()
			{
				// The attributes are not passed in, so every wreck gets the same symbol.
				return ClassSymbols.GetSymbol("WRECKS04", "SYM");
			}
		}

		#endregion

		/// <summary>
		/// Properties of one object
		/// </summary>
		public class ClassObject
		{
			/// <summary>
			/// OID of object
			/// </summary>
			public uint code = 0;
			/// <summary>
			/// Object clabss name 
			/// </summary>
			public string acronym = "";
			/// <summary>
			/// Object attribute list
			/// </summary>
			public SortedDictionary<string, ClassAttribute> attributes = new SortedDictionary<string, ClassAttribute>();
		}
	}
}
