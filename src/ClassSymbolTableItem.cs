/*
 * Turns one symbol-table row into GDI+ drawing for one chart object at a time. The constructor
 * splits the row's instructions on ';' into commands. ParseCommand relies on InitializeParser
 * having already set the current frid, vector, screen position and text. It fills the shared field
 * array from one command and dispatches on the name before '(' to AC, AP, CS, LC, LS, SY, TE or
 * TX. Those handlers combine the fields with frid attributes, shared ClassAttributes values and
 * ClassSymbols lookups to draw a fill, line, symbol or text, and return a success flag.
 * ResetParser clears the per-object state, and Dispose releases the brush and pens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml.Linq;

//============================================================================================
// Resources
//============================================================================================

namespace MarinePlotter
{
    //=========================================================================================
    // Symbol Table Item
    //=========================================================================================

    public class ClassSymbolTableItem: IDisposable
    {
        //=====================================================================================
        // Symbol Table Item class constructor
        //=====================================================================================

        public ClassSymbolTableItem
            (
            string type,
            string acronym,
            string attributes,
            string instructions,
            string priority,
            string radar,
            string category,
            string group,
            string text
            )
        {
            // load the symbol table item members
            this.acronym = acronym;
            // The nine column values are stored unchanged. The text argument goes into line, while
            // the text member stays empty until InitializeParser sets it.
            this.attributes = attributes;
            this.instructions = instructions;
            this.priority = priority;
            this.radar = radar;
            this.category = category;
            this.group = group;
            line = text;
            this.type = type;
            // Splitting happens once, here, so commands reflects the instructions given to the
            // constructor. Assigning the public instructions field later does not rebuild the
            // list, and GetSymbol reads that field directly rather than commands.
            ExtractCommands(instructions);
        }
        /// <summary>
        /// Leaves every string member empty, commands empty and frid null. GetSymbol on such an
        /// item finds no SY( in its empty instructions and returns null.
        /// </summary>
        public ClassSymbolTableItem()
        { }

        //=====================================================================================
        // Finalize and Dispose
        //=====================================================================================

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the red brush and the two black pens; a call with
            // false does nothing.
            if (disposing)
            {
                brushRed.Dispose();
                penBlack.Dispose();
                pen.Dispose();
            }
        }

        // Implement IDisposable.
        public void Dispose()
        {
            // Forwards with disposing set to true. After this the brush and pens must not be used,
            // which affects BOYSAW12, the only shown user of brushRed and the penBlack field.
            Dispose(true);
        }

        //=====================================================================================
        // Symbol Table Item data members
        //=====================================================================================

        public string acronym = "";
        public string attributes = "";
        /// <summary>
        /// One entry per ';'-separated piece of instructions, each still in the NAME(args) form
        /// that ParseCommand expects; it is filled by ExtractCommands.
        /// </summary>
        public List<string> commands = new List<string>();
        public string instructions = "";
        public string priority = "";
        public string radar = "";
        public string category = "";
        /// <summary>
        /// Set by InitializeParser and cleared by ResetParser. All eight command handlers refuse to
        /// draw while it is null, and the symbol helpers read its ATTFlist and rcid.
        /// </summary>
        public ClassFRID frid;
        public string group = "";
        public string line = "";
        public string type = "";
        /// <summary>
        /// Screen position of the current object. Point symbols are drawn here, and it is the
        /// fallback anchor for text and for the question-mark marker when a lookup fails.
        /// </summary>
        public float x;
        public float y;
        public int count;
        /// <summary>
        /// Starts as an empty ClassVector, but InitializeParser replaces it with the caller's
        /// value, which may be null. CS, LC, SY, TE, TX, BCNDEF13, BOYDEF03 and BOYSPP11 treat null
        /// as a point object drawn at x,y, while AC and LS require it to be non-null.
        /// </summary>
        public ClassVector vector = new ClassVector();
        /// <summary>
        /// Copied from InitializeParser's type argument; in this class it appears only in the
        /// unknown-command message in ParseCommand.
        /// </summary>
        public string dataType = "";
        /// <summary>
        /// Working text for TE and TX. Each of those resets it from parserText and then overwrites
        /// it with a matching attribute value, so after a call it holds whatever string that call
        /// settled on.
        /// </summary>
        public string text = "";

        //=====================================================================================
        // Symbol Table Item members
        //=====================================================================================

        private readonly string[] field = new string[12];
        /// <summary>
        /// Keeps the text passed to InitializeParser so TE and TX start from the same value on
        /// every command, because text itself is overwritten during each call. The twelve-entry
        /// field array above is cleared and refilled by each ParseCommand call, and handlers treat
        /// a null entry as an absent argument.
        /// </summary>
        private string parserText = "";

        //=====================================================================================
        // Symbol Table Item private variables
        //=====================================================================================
        private readonly Brush brushRed = new SolidBrush(Color.FromArgb(127, ClassColors.Colors.GetColor("CHRED")));
        /// <summary>
        /// The colours are fetched from ClassColors when the item is constructed and stored in
        /// these GDI+ objects, so later palette changes do not reach them. brushRed is CHRED at
        /// alpha 127, about half opaque, and penBlack is a 1-unit CHBLK pen.
        /// </summary>
        private readonly Pen penBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1);
        private readonly Pen pen = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1);

        //=====================================================================================
        // Extract symbol table instructions
        //=====================================================================================

        private void ExtractCommands(string instructions)
        {
            // Walks the string with a moving start index. Each pass takes the text up to the next
            // ';', or to the end, then continues one character past it. For
            // "AC(X);LS(SOLD,1,CHBLK)" the ';' is at 5, giving "AC(X)"; then begin is 6 and there
            // is no further ';', giving "LS(SOLD,1,CHBLK)". A trailing ';' adds no empty entry
            // because begin then equals Length. A leading ';' or ";;" inside the string does yield
            // an empty command.
            try
            {
                // Clearing first keeps a repeated call from appending to an earlier list.
                commands.Clear();
                int begin = 0;
                while (begin < instructions.Length)
                {
                    int end = instructions.IndexOf(';', begin);
                    if (end < 0)
                        end = instructions.Length;
                    int length = end - begin;
                    string command = instructions.Substring(begin, length);
                    commands.Add(command);
                    begin = end + 1;
                }
            }
            catch (Exception ex)
            {
                // A null instructions string fails on Length and lands here. The error is
                // reported, and commands keeps whatever entries were added before the failure,
                // which for null is none.
                ClassErrors.Write("Error0678", "ClassSymbolTables", String.Format(".Tables.ctor ... {0}", ex));
            }
        }

        //=====================================================================================
        // Process Area Color
        //=====================================================================================

        private bool AC(Graphics g)
        {
            // check that frid is defined
            if (frid == null)
            {
                // AC, AP, CS, LC, LS and SY all open with this guard. frid is only set by
                // InitializeParser, and without it neither attributes nor the record id for
                // messages exist, so the command reports an error and returns false.
                ClassErrors.Write("Error0679", "ClassSymbolTables", ".AC ... frid undefined");
                return false;
            }

            // get color
            if (field[0] == null)
            {
                ClassErrors.Write("Error0680", "ClassSymbolTables", String.Format(".AC ... FRID {0} color field[0] undefined", frid.rcid));
                return false;
            }
            // field[0] is passed on to DrawArea as a colour name string; it is not converted here.
            string color = field[0];
            // field[1] selects the alpha: "1" gives 64, "2" gives 128 and "3" gives 192. Anything
            // else, including an absent second argument, leaves 255, fully opaque. AC(NAME,2)
            // would therefore fill at alpha 128.
            byte alpha = 255;
            if (field[1] == "1")
                alpha = 64;  // does not work
            else if (field[1] == "2")
                alpha = 128;  // does not work
            else if (field[1] == "3")
                alpha = 192;  // does not work

            // When the vector carries an areaEdgeVector, the fill is drawn from that instead of
            // the vector itself. vector must be non-null here: a null vector throws, and
            // ParseCommand wraps and rethrows the exception.
            if (vector.areaEdgeVector == null)
                vector.DrawArea(g, color, alpha);
            else
                vector.areaEdgeVector.DrawArea(g, color, alpha);
            return true;
        }

        //=====================================================================================
        // Process Area Pattern
        //=====================================================================================

        private bool AP(Graphics g)
        {
            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0681", "ClassSymbolTables", ".AP ... frid undefined");
                return false;
            }

            // get symbol name
            if (field[0] == null)
            {
                ClassErrors.Write("Error0682", "ClassSymbolTables", String.Format(".AP ... FRID {0} symbol name field[0] undefined", frid.rcid));
                return false;
            }
            // AP tries the name as a PAT pattern first and only then falls back to the SYM table.
            // The first hit decides how it is drawn, so a name present in both tables is drawn as
            // a pattern.
            string symbolName = field[0];

            // get first PAT symbol
            ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "PAT");
            if (symbol != null)
            {
                symbol.Draw(g, vector);
                return true;
            }

            // get first SYM symbol
            symbol = ClassSymbols.GetSymbol(symbolName, "SYM");
            if (symbol != null)
            {
                // OVERSC01 is drawn once, centred on the area. Any other SYM symbol found here is
                // handed to DrawLine with the vector.
                if (symbolName == "OVERSC01")
                {
                    // center at center of area
                    float findCenterX = 0;
                    float findCenterY = 0;
                    ClassVector.GetAreaCenterXY(vector, ref findCenterX, ref findCenterY);
                    // Subtracting half the bounding box from the area centre gives the draw
                    // origin. A centre of (200,150) with a 20 by 10 box yields (190,145).
                    findCenterX -= symbol.BB.Width / 2;
                    findCenterY -= symbol.BB.Height / 2;
                    symbol.Draw(g, 1.0f, 1.0f, findCenterX, findCenterY);
                }
                else
                {
                    symbol.DrawLine(g, vector);
                }
                return true;
            }

            // symbol not found
            ClassErrors.Write("Error0683", "ClassSymbolTables", String.Format(".AP ... FRID {0} symbol {1} not found", frid.rcid, symbolName));
            // When neither table has the name, the error is reported, the marker is drawn at x,y
            // rather than at the area centre, and AP returns false.
            ClassSymbols.DrawQuestionMark(g, x, y);
            return false;
        }

        //=====================================================================================
        // Process Call Symbol
        //=====================================================================================

        private bool CS(Graphics g, ClassSymbolTableItem item)
        {
            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0684", "ClassSymbolTables", ".CS ... frid undefined");
                return false;
            }

            // find symbol name (field[0])
            if (string.IsNullOrWhiteSpace(field[0]))
            {
                ClassErrors.Write("Error0685", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol name field[0] undefined", frid.rcid));
                return false;
            }
            // Unlike the other handlers, CS also rejects a blank or whitespace-only name. What
            // follows is a chain of name tests. Each matched name either draws something specific
            // or returns true without drawing, and only names matching none of them reach the
            // generic SYM lookup at the end.
            string symbolName = field[0];
            if (symbolName == "QUAPOS01")
            {
                return true;    // draw by ClassEnc
            }
            // SYMINS01 is accepted as done without any drawing, so the caller sees success.
            if (symbolName == "SYMINS01")
            {
                return true;
            }
            
            // TOPMAR01 is replaced by a concrete topmark symbol chosen from
            // ClassAttributes.a_topshp. That is a shared value rather than this frid's attributes,
            // so it must already describe the current object when CS runs. For example, a_topshp
            // "3" draws TOPMAR10 and "28" draws TOPMAR18.
            if (symbolName == "TOPMAR01")
            {
                // select red or green buoy
                switch (ClassAttributes.a_topshp)
                {
                    // 1 cone,point up
                    case "1": // as though white diamonds
                        symbolName = "TOPMAR02"; // "TOPMAR03"; // spec is wrong
                        break;
                    // 2 cone,point down
                    case "2": // as though white diamonds
                        symbolName = "TOPMAR04"; // "TOPMAR05"; // spec is wrong
                        break;
                    // 3 sphere
                    case "3": // as though white disc
                        symbolName = "TOPMAR10";
                        break;
                    // 4 cylinder,flagpole,topmark1,2
                    case "4": // as though white X-Cross
                        symbolName = "TOPMAR12";
                        break;
                    // 5 board
                    case "5": // square crossed topmark
                        symbolName = "TOPMAR13";
                        break;
                    // 6 x-shape
                    case "6": // St Andrew's Cross
                        symbolName = "TOPMAR14";
                        break;
                    // 7 upright cross
                    case "7": // as though square topmark
                        symbolName = "TOPMAR85";
                        break;
                    // 8 diamond
                    case "8": // as though white square
                        symbolName = "TOPMAR86";
                        break;
                    // 9 rescue station buoy
                    case "9": // as though white circle
                        symbolName = "TOPMAR16";
                        break;
                    // 10 sphere,ball,topmark1
                    case "10": // as though red ball
                        symbolName = "TOPMAR08";
                        break;
                    // 11 twin cones,point up
                    case "11": // as though red 2 balls
                        symbolName = "TOPMAR07";
                        break;
                    // 12 cones,point up
                    case "12": // as though red cones
                        symbolName = "TOPMAR36";
                        break;
                    // 13 cone,point down,topmark2
                    case "13": // as though red cone
                        symbolName = "TOPMAR05";
                        break;
                    // 14 cylinder,spar,topmark2
                    case "14": // as though red cylinder
                        symbolName = "TOPMAR06";
                        break;
                    // 15 cube,point up
                    case "15": // as though red square
                        symbolName = "TOPMAR88"; // "TOPMAR15";  // spec is wrong
                        break;
                    // 16 cube,point up
                    case "16": // as though red diamond
                        symbolName = "TOPMAR87";
                        break;
                    // other shapes
                    default:
                        // The default label sits among the cases, which C# allows; its position
                        // has no effect. Null, empty and unlisted shape values end at TMARDEF2, as
                        // do the listed codes 17 to 27 and 29 to 33.
                        symbolName = "TMARDEF2";
                        break;
                    // 17 flag, as topmark
                    case "17":
                        symbolName = "TMARDEF2";
                        break;
                    // 18 unspecified shape
                    case "18":
                        symbolName = "TMARDEF2";
                        break;
                    // 19 sphere over cone
                    case "19":
                        symbolName = "TMARDEF2";
                        break;
                    // 20 lantern, adjacent to topmark
                    case "20":
                        symbolName = "TMARDEF2";
                        break;
                    // 21 moon-shape (crescent)
                    case "21":
                        symbolName = "TMARDEF2";
                        break;
                    // 22 star-shape (5/6 point star)
                    case "22":
                        symbolName = "TMARDEF2";
                        break;
                    // 23 flying H
                    case "23":
                        symbolName = "TMARDEF2";
                        break;
                    // 24 Arrow
                    case "24":
                        symbolName = "TMARDEF2";
                        break;
                    // 25 tower
                    case "25":
                        symbolName = "TMARDEF2";
                        break;
                    // 26 Wide-open
                    case "26":
                        symbolName = "TMARDEF2";
                        break;
                    // 27 totem-like
                    case "27":
                        symbolName = "TMARDEF2";
                        break;
                    // 28 Flourescent
                    case "28":
                        symbolName = "TOPMAR18";
                        break;
                    // 29 Trestle
                    case "29":
                        symbolName = "TMARDEF2";
                        break;
                    // 30 Columnar
                    case "30":
                        symbolName = "TMARDEF2";
                        break;
                    // 31 Cone with flat side down
                    case "31":
                        symbolName = "TMARDEF2";
                        break;
                    // 32 Hourglass type
                    case "32":
                        symbolName = "TMARDEF2";
                        break;
                    // 33 Two triangles with bases together
                    case "33":
                        symbolName = "TMARDEF2";
                        break;
                }

                // get symbol
                ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "SYM");
                if (symbol == null)
                {
                    ClassErrors.Write("Error0686", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }

                // use the original boy position x and y
                symbol.Draw(g, 1, 1, x, y);
                return true;
            }

            // OBSTRN06 picks one of three renderings from the geometry and the shared
            // ClassAttributes.a_catobs. A point object gets OBSTRN01; an area with a_catobs "6"
            // gets the FOULAR01 pattern; every other line or area gets LOWACC41 along its
            // boundary.
            if (symbolName == "OBSTRN06")
            {
                if (vector == null)
                {
                    // default
                    symbolName = "OBSTRN01";

                    // get symbol
                    ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "SYM");
                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0687", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                        ClassSymbols.DrawQuestionMark(g, x, y);
                        return false;
                    }
                    symbol.Draw(g, 1, 1, x, y);
                    return true;

                }
                if (vector.IsArea() && ClassAttributes.a_catobs == "6")
                {
                    // foul-ground
                    symbolName = "FOULAR01";

                    // get symbol
                    ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "PAT");
                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0688", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                        ClassSymbols.DrawQuestionMark(g, x, y);
                        return false;
                    }
                    symbol.Draw(g, vector);
                    return true;
                }
                else
                {
                    // use low accuracy line symbol
                    symbolName = "LOWACC41";
                    // LOWACC41 comes from the LIN table and is drawn with
                    // ClassSymbols.DrawBoundary, the same routine LC uses. This branch also
                    // handles areas whose a_catobs is not "6".
                    ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "LIN");
                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0689", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                        ClassSymbols.DrawQuestionMark(g, x, y);
                        return false;
                    }

                    // draw symbol along boundary
                    ClassSymbols.DrawBoundary(g, vector, symbol);
                    return true;
                }
            }
            // DATCVR02, DEPCNT03 and DRGARE are accepted without drawing anything, so their
            // commands count as successful.
            if (symbolName == "DATCVR02")
            {
                return true;
            }
            // DEPARE02 draws only when this item's acronym is DRGARE, adding the DRGARE01 pattern
            // over the vector. For any other acronym it returns true with nothing drawn.
            if (symbolName == "DEPARE02")
            {
                if (acronym == "DRGARE")
                {
                    // draw DRGARE01 pattern
                    ClassSymbol oSymbol01 = ClassSymbols.GetSymbol("DRGARE01", "PAT");
                    if (oSymbol01 == null)
                    {
                        ClassErrors.Write("Error0690", "ClassSymbolTables", String.Format(".CS ... FRID {0} 'DRGARE' symbol not found", frid.rcid));
                        // If DRGARE01 is not found, CS returns false without the question-mark
                        // marker that its other failed lookups draw.
                        return false;
                    }
                    oSymbol01.Draw(g, vector);
                }
                return true;
            }
            if (symbolName == "DEPCNT03")
            {
                return true;
            }
            if (symbolName == "DRGARE")
            {
                return true;
            }
            // SLCONS03 needs no symbol lookup. With no vector nothing is drawn and true is
            // returned.
            if (symbolName == "SLCONS03")
            {
                if (vector == null)
                    return true;
                // coastline shown as 2 pixel green line
                vector.DrawLine(g, ClassColors.Colors.GetColor("CSTLN"), 2);
                return true;
            }
            // RESTRN01 and RESARE03 are accepted without drawing. symbolName still equals field[0]
            // at this point, so both comparisons test the same argument.
            if (symbolName == "RESTRN01" || field[0] == "RESARE03")
            {
                return true;
            }
            if (symbolName == "SLCONS03")
            {
                // Slope topline
                ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "SYM");
                if (symbol == null)
                {
                    ClassErrors.Write("Error0691", "ClassSymbolTables", String.Format(".CS ... FRID. {0} symbol '{1}' not found", frid.rcid, symbolName));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }
                symbol.Draw(g, 1.0f, 1.0f, x, y);
                return true;
            }
            // Lights are built from the frid attributes by LIGHTS05, which receives the calling
            // item for its text checks. CS returns true whatever LIGHTS05 reports.
            if (symbolName == "LIGHTS05")
            {
                LIGHTS05(frid, g, x, y, item);
                return true;
            }
            // default
            {
                // get symbol
                ClassSymbol symbol;
                // Any other name is looked up in the SYM table only. Unlike SY, CS does not try
                // LIN or PAT.
                symbol = ClassSymbols.GetSymbol(symbolName, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0692", "ClassSymbolTables", String.Format(".CS ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }
                if (vector != null)
                {
                    // With a vector, a shared ClassAttributes.a_watlev of "1" or "2" first fills
                    // the area in LANDA at full alpha. The symbol is drawn afterwards, so it stays
                    // on top of that fill.
                    if(ClassAttributes.a_watlev == "1" || ClassAttributes.a_watlev == "2")
                        vector.DrawArea(g, "LANDA", 255);
                    symbol.Draw(g, vector);
                }
                else
                {
                    // A point object draws the symbol at x,y with scale factors of 1.
                    symbol.Draw(g, 1.0f, 1.0f, x, y);
                }
                return true;
            }
        }

        //=====================================================================================
        // Process Line Complex (Boundary)
        //=====================================================================================

        private bool LC(Graphics g)
        {
            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0693", "ClassSymbolTables", ".LC ... frid undefined");
                return false;
            }

            // get symbol name
            if (field[0] == null)
            {
                ClassErrors.Write("Error0694", "ClassSymbolTables", String.Format(".LC ... FRID {0} attribute field[0] undefined", frid.rcid));
                return false;
            }
            // LC takes the line symbol name from field[0] and removes every ')' character from it.
            // This covers a closing parenthesis that ParseCommand leaves in place when it is not
            // the last character of the command.
            string symbolName = field[0];

            // strip trailing ')'
            symbolName = symbolName.Replace(")", "");

            // get symbol
            ClassSymbol symbol = ClassSymbols.GetSymbol(symbolName, "LIN");
            // A name missing from the LIN table is reported, the marker is drawn at x,y, and LC
            // returns false.
            if (symbol == null)
            {
                ClassErrors.Write("Error0695", "ClassSymbolTables", String.Format(".LC ... FRID {0} symbol {1} not found", frid.rcid, symbolName));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }
            // Without a vector, the line symbol is drawn once at x,y like a point symbol. With a
            // vector, the symbol and vector are passed to ClassSymbols.DrawBoundary.
            if (vector == null)
            {
                symbol.Draw(g, 1.0f, 1.0f, x, y);
                return true;
            }
            else
            {
                ClassSymbols.DrawBoundary(g, vector, symbol);
                return true;
            }

        }

        //=====================================================================================
        // Process Line Style
        //=====================================================================================

        private bool LS(Graphics g)
        {
            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0696", "ClassSymbolTables", ".LS ... frid undefined");
                return false;
            }

            // get style
            if (field[0] == null)
            {
                ClassErrors.Write("Error0697", "ClassSymbolTables", String.Format(".LS ... FRID {0} line style field[0] undefined", frid.rcid));
                return false;
            }
            // LS needs three arguments: a style name in field[0], a width in field[1] and a colour
            // name in field[2]. If any one is absent, the command ends with false before anything
            // is drawn.
            string style = field[0];

            // get line width
            if (field[1] == null)
            {
                ClassErrors.Write("Error0698", "ClassSymbolTables", String.Format(".LS ... FRID {0} line width field[1] undefined", frid.rcid));
                return false;
            }

            // get directed line color
            if (field[2] == null)
            {
                ClassErrors.Write("Error0699", "ClassSymbolTables", String.Format(".LS ... FRID {0} line color field[2] undefined", frid.rcid));
                return false;
            }
            int width = 0;
            try
            {
                // Convert.ToInt32 accepts whole numbers only. "2" gives width 2, while "1.5" or
                // text throws, is reported and returns false.
                width = System.Convert.ToInt32(field[1]);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0700", "ClassSymbolTables", String.Format(".LS ... FRID {0}\r\r{1}", frid.rcid, ex.Message));
                return false;
            }
            // The colour token is resolved through ClassColors here, unlike AC, which passes its
            // token on as a string.
            Color color = ClassColors.Colors.GetColor(field[2]);

            // Draw line and hole lines
            vector.DrawLine(style, width, color, g);
            // Holes are stroked with the same style, width and colour as the outer line. vector
            // itself must be non-null, because DrawLine is called on it first.
            if (vector.holeVectors != null)
            {
                foreach (ClassVector holeVector in vector.holeVectors)
                {
                    holeVector.DrawLine(style, width, color, g);
                }
            }
            return true;
        }

        //=====================================================================================
        // Process Symbol
        //=====================================================================================

        private bool SY(Graphics g)
        {
            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0701", "ClassSymbolTables", ".SY ... frid undefined");
                return false;
            }

            // get symbol name (field[0])
            if (field[0] == null)
            {
                // An absent name is reported, but SY returns true here, unlike the other handlers,
                // so the caller still sees success.
                ClassErrors.Write("Error0702", "ClassSymbolTables", String.Format(".SY ... FRID {0} symbol name field[0] undefined", frid.rcid));
                return true;
            }
            string symbolName = field[0];

            // make changes from S52 Study Guide V2.0 4.2.6 for OPENCPN
            // changes are used to match S52 Color Pallet
            switch (symbolName)
            {
                // A few table names are rewritten before lookup. Several others are handed to
                // dedicated routines that choose their own symbol from frid attributes, and SY
                // returns that routine's result directly.
                case "DGPS01DRFSTA01":
                    symbolName = "DRFSTA01";
                    break;
                case "BCNDEF13":
                    return BCNDEF13(frid, g, x, y);
                case "BOYDEF03":
                    return BOYDEF03(frid, g, x, y);
                case "BOYSAW12":
                    return BOYSAW12(frid, g, x, y);
                case "BOYSPP11":
                    return BOYSPP11(frid, g, x, y);
                case "CURENT01":
                    return CURENT01(frid, g, x, y);
                case "EBBSTR01":
                    return EBBSTR01(frid, g, x, y);
                // FLDSTR01 goes to the same routine as EBBSTR01. That routine chooses flood, ebb
                // or default current from the CAT_TS attribute, so the name in the table does not
                // decide which one is drawn.
                case "FLDSTR01":
                    return EBBSTR01(frid, g, x, y);

                // The spaced name "NEWOBJ 01" is mapped to NEWOBJ01 before the lookup.
                case "NEWOBJ 01":
                    symbolName = "NEWOBJ01";
                    break;
                case "RCLDEF01":
                    return RCLDEF01(frid, g, x, y);

                default:
                    break;
            }

            // find symbol
            ClassSymbol symbol;
            // Lookup order is SYM, then LIN, then PAT, and the first table holding the name
            // supplies the symbol. When none has it, the marker is drawn, yet SY still returns
            // true.
            if ((symbol = ClassSymbols.GetSymbol(symbolName, "SYM")) == null)
                if ((symbol = ClassSymbols.GetSymbol(symbolName, "LIN")) == null)
                    if ((symbol = ClassSymbols.GetSymbol(symbolName, "PAT")) == null)
                    {
                        ClassErrors.Write("Error0703", "ClassSymbolTables", string.Format(".SY ... FRID {0} symbol {1} not found", frid.rcid, symbolName));
                        ClassSymbols.DrawQuestionMark(g, x, y);
                        return true;
                    }

            // use fixed orient for points and use orient attribute for lines and areas
            float orient = 0.0f;
            // The orientation starts from the shared ClassAttributes.a_orient. For point objects,
            // field[1] of the command is used instead, but only when that shared value is blank.
            string angle = ClassAttributes.a_orient;

            // Mtlb786
            if (vector == null)
            {
                // Point objects, those with a null vector, finish inside this block. With no
                // orientation from either source, the symbol is drawn unrotated at x,y, except
                // that LNDARE01 is skipped when the plotter's GetScale value is below 8. Once an
                // orientation exists, only the names in the list below are drawn, rotated. Any
                // other point symbol returns true without being drawn.
                if (string.IsNullOrWhiteSpace(angle))
                {
                    if (string.IsNullOrWhiteSpace(field[1]))
                    {
                        // don't draw land areas when scale is small
                        if (symbol.acronym == "LNDARE01" && ClassForms.formMarinePlotter.MP.GetScale() < 8)
                            return true;

                        // use x,y for scale factors and x,y (red cross)
                        symbol.Draw(g, 1.0f, 1.0f, x, y);
                        return true;
                    }
                    else
                        angle = field[1];
                }
                // symbols that may be oriented as a line or area feature
                 if (symbolName == "AISTRN01"
                    || symbolName == "AISTRN02"
                    || symbolName == "AISVES02"
                    || symbolName == "ARPONE01"
                    || symbolName == "ARPSIX01"
                    || symbolName == "CURDEF01"
                    || symbolName == "ERBLTIK1"
                    || symbolName == "OWNSHP05"  // user configured your boat
                    || symbolName == "RCTLPT51"
                    || symbolName == "RCTLPT52"
                    || symbolName == "RDOCAL02"
                    || symbolName == "RDOCAL03"
                    || symbolName == "VECWTR21")
                {
                    // A blank angle or the literal token ORIENT becomes "0.0". RCTLPT52 without an
                    // orientation is swapped for RTLDEF51 from the SYM table, and if RTLDEF51 is
                    // not found the command fails with false.
                    if (string.IsNullOrWhiteSpace(angle) || angle == "ORIENT")
                    {
                        angle = "0.0";

                        // SY(RCTLPT52) has 0 orientation attribute
                        if (symbolName == "RCTLPT52")
                        {
                            symbolName = "RTLDEF51";
                            if ((symbol = ClassSymbols.GetSymbol(symbolName, "SYM")) == null)
                            {
                                ClassErrors.Write("Error0704", "ClassSymbolTables", string.Format(".SY ... FRID {0} symbol {1} not found", frid.rcid, symbolName));
                                ClassSymbols.DrawQuestionMark(g, x, y);
                                return false;
                            }
                        }
                    }
                   
                    try
                    {
                        // InvariantCulture keeps '.' as the decimal separator on any machine
                        // locale, so "45.5" parses as 45.5. A value that fails to parse is
                        // reported, orient stays 0, and the symbol is still drawn.
                        orient = float.Parse(angle, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0705", "ClassSymbolTables", string.Format(".SY ... FRID {0} symbol '{1}' angle\r\n{2}", frid.rcid, symbolName, ex.Message));
                    }
                    // Listed point symbols are drawn at x,y with unit scale, rotated by orient.
                    symbol.DrawOriented(g, x, y, 1.0f, 1.0f, orient);
                }
                return true;
            }

            // Draw Explicit Orientation
            if (symbolName == "DIRBOY01"
                || symbolName == "DIRBOYA1"
                || symbolName == "DIRBOYB1"
                || symbolName == "DWRTPT51"
                || symbolName == "DWRUTE51"
                || symbolName == "ESSARE01"
                || symbolName == "FAIRWY52"
                || symbolName == "PSSARE01"
                || symbolName == "RCTLPT52"
                || symbolName == "TSSLPT51"
                || symbolName == "TWRTPT53")
            {
                // find symbol
                if ((symbol = ClassSymbols.GetSymbol(symbolName, "SYM")) == null)
                {
                    ClassErrors.Write("Error0706", "ClassSymbolTables", string.Format(".SY ... FRID {0} symbol {1} not found", frid.rcid, symbolName));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }
                // From here on, the object has a vector. Names in the explicit-orientation list
                // are looked up again in the SYM table, replacing any LIN or PAT match found
                // earlier. They take their angle only from ClassAttributes.a_orient, not from
                // field[1], and a blank or unparsable value leaves 0.
                if (!string.IsNullOrWhiteSpace(ClassAttributes.a_orient))
                {
                    try
                    {
                        orient = float.Parse(ClassAttributes.a_orient, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0708", "ClassSymbolTables", string.Format(".SY ... FRID {0} symbol '{1}' angle\r\n{2}", frid.rcid, symbolName, ex.Message));
                    }
                }
                // center direction symbol at center of area
                float centerX = 0;
                float centerY = 0;

                // The symbol is placed at the area centre. When GetAreaCenterXY returns false
                // nothing is drawn, but the command still reports true.
                if (vector.GetAreaCenterXY(ref centerX, ref centerY))
                {
                    symbol.DrawOriented(g, centerX, centerY, 1.0f, 1.0f, orient);
                }

                return true;
            }
            // PILBOP02 is placed at the area centre without rotation. When no centre is found it
            // draws nothing but still returns true.
            if (symbolName == "PILBOP02")
            {
                float posX = 0F;
                float posY = 0F;
                if (vector.GetAreaCenterXY(ref posX, ref posY))
                {
                    symbol.Draw(g, 1.0f, 1.0f, posX, posY);
                }
                return true;
            }
            // Every remaining line or area symbol is drawn from the vector by ClassSymbol.Draw.
            symbol.Draw(g, vector);
            return true;
        }

        //=====================================================================================
        // Process Text Element
        //=====================================================================================

        private bool TE(Graphics g, ClassSymbolTableItem item)
        {
            // is text visible
            if (!ClassObjects.IsTextVisible(item.acronym, item.group))
                return false;

            // draw text
            if (!ClassDisplay.CanDrawText())
                return false;
            // TE does no work unless three gates pass: text is enabled for the object's acronym
            // and group, ClassDisplay.CanDrawText allows it, and the global bDrawText switch is
            // on. Each refusal returns false.
            if (!ClassDisplay.bDrawText)    // Mtlb1424
                return false;

            // check that frid is defined
            if (frid == null)
            {
                ClassErrors.Write("Error0709", "ClassSymbolTables", ".TE ... frid undefined");
                return false;
            }
            // field[0] is the format string, field[1] the attribute name, field[6] and field[7]
            // the horizontal and vertical placement, field[8] the colour and field[9] the size.
            // ParseCommand keeps quoted fields with their quotes.
            string format = field[0];
            if (string.IsNullOrWhiteSpace(format))
            {
                ClassErrors.Write("Error0710", "ClassSymbolTables", String.Format(".TE ... FRID {0} format field[0] undefined", frid.rcid));
                return false;
            }
            // format.Replace actions should been in creating the s57 datasets
            format = format.Replace("'", "");
            // The quotes kept by ParseCommand are stripped first. Then the C-style placeholders
            // used in the table are rewritten as .NET composite-format items, so "'%s'" becomes
            // "{0}" and "%4.1lf" becomes "{0:F1}".
            format = format.Replace("%s", "{0}"); // TOPMAR01 (TE)
            // text is passed to String.Format as a string, and strings ignore the F1 specifier, so
            // a value of "12.34" is printed as 12.34.
            format = format.Replace("%4.1lf", "{0:F1}");
            format = format.Replace("%03.0lf", "{0:F1}");
            format = format.Replace("%3.0lf", "{0:F1}");
            format = format.Replace("%5.1lf", "{0:F1}");
            // A leftover '%' is only reported. Composite formatting treats it as an ordinary
            // character, so that sequence appears literally in the drawn text.
            if (format.Contains('%'))
            {
                ClassErrors.Write("Error0711", "ClassSymbolTables", string.Format(".TE ... format contains C-style '%' in {0}", format));
            }
            // The attribute name must be present. Its quotes are removed, including the
            // typographic double quote, so "'OBJNAM'" becomes OBJNAM.
            string att = field[1];
            if (att == null)
            {
                ClassErrors.Write("Error0712", "ClassSymbolTables", String.Format(".TE ... FRID {0} attribute field[1] undefined", frid.rcid));
                return false;
            }
            // field might have a quite mark at the beginning and end 2234
            // the following should have been done in ClassS57Reader
            att = att.Replace("'", "");
            att = att.Replace("‟", "");

            // text starts from the InitializeParser text on every call, so a value set by an
            // earlier command does not carry over.
            text = parserText;
            // changed from attl to atvl for simplicity
            if (att == "ORIENT")
            {
                // text is a member field. Each command starts from the text given to
                // InitializeParser until a matching attribute overwrites it.
                text = ClassAttributes.a_orient; 
            }

            // scan FRID attributes for matching name
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                // Only attributes whose attl key is in ClassAttributes.aDictionary and whose
                // acronym equals the requested name are considered; others are skipped silently.
                // If several match, the last one in ATTFlist wins, because each match overwrites
                // text.
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];
                    if (attribute.acronym != att)
                        continue;

                    switch (attribute.acronym)
                    {
                        case "COMCHA":     // communications channel
                            text = attf.atvl;
                            break;
                        case "CURVEL":     // current velocity at a stated time
                            text = attf.atvl;
                            break;
                        case "DRVAL1":     // depth range value 1
                            text = attf.atvl;
                            break;
                        case "ELEVAT":     // elevation
                            text = attf.atvl;
                            break;
                        case "OBJNAM":       // object name
                            text = attf.atvl;
                            break;
                        case "ORIENT":       // orientation
                            text = attf.atvl;
                            break;
                        case "VALMAG":       // Visable range
                            text = attf.atvl;
                            break;
                        case "VERCCL":       // clearance height (distance) of closed span
                            text = attf.atvl;
                            break;
                        case "VERCLR":       // vertical clearance fixed
                            text = attf.atvl;
                            break;
                        case "VERCOP":       // vertical clearance height open
                            text = attf.atvl;
                            break;
                        case "VERCSA":       // vertical length of closed span above marked level
                            text = attf.atvl;
                            break;
                        // A matching acronym outside the listed ones is reported and leaves text
                        // as it was. In that case the InitializeParser text, or the a_orient
                        // value, is drawn instead.
                        default:
                            ClassErrors.Write("Error0713", "ClassSymbolTables", String.Format(".TE ... FRID {0} field [{1}] unknown", frid.rcid, attribute.acronym));
                            break;
                    }
                }
            }
            // With no text from any source there is nothing to draw, and TE returns false.
            if (string.IsNullOrWhiteSpace(text))
                return false;

            // Mtlb1676
            try
            {
                // Example: format "'%s'" and attribute OBJNAM with value "Pier 3" give format
                // "{0}" and text "Pier 3". A format whose braces refer to anything other than
                // argument 0 throws FormatException, which is reported and ends the command with
                // false.
                text = String.Format(format, text);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0715", "ClassSymbolTables", String.Format(".TE ... FRID {0}\r\n{1}", frid.rcid, ex.Message));
                return false;
            }

            // get font color
            if (field[8] == null)
            {
                ClassErrors.Write("Error0716", "ClassSymbolTables", String.Format(".TE ... FRID {0} font color field[8] undefined", frid.rcid));
                return false;
            }
            // The colour token from field[8] is resolved through ClassColors.
            Color fontColor = ClassColors.Colors.GetColor(field[8]);

            // get font size
            if (field[9] == null)        // fontSize
            {
                ClassErrors.Write("Error0717", "ClassSymbolTables", String.Format(".TE ... FRID {0} font size field[9] undefined", frid.rcid));
                return false;
            }
            // field[9] must be present, but the font is created at 10 points in the generic serif
            // family whatever that field holds.
            int fontSize = 10;

            // Draw text
            using (Brush fontBrush = new SolidBrush(fontColor))
            using (Font font = new Font(FontFamily.GenericSerif, fontSize))
            {
                // The measured size drives the placement shifts below; both are in the units of g.
                SizeF textSize = g.MeasureString(text, font);
                float findX = x;
                float findY = y;
                // Area objects anchor the text at the area centre instead of x,y. If no centre can
                // be found, the text is skipped and TE returns false.
                if (vector != null)
                {
                    // center text in area
                    if (!ClassVector.GetAreaCenterXY(vector, ref findX, ref findY))
                        return false;
                }

                // adjust text
                if (field[6] == "-1")  // adjust horizontally
                    findX -= (int)textSize.Width;
                else
                {
                    // field[6] "-1" moves the anchor left by the whole text width, "1" moves it
                    // right by the text height, and any other value leaves it in place. For text
                    // measuring 40 by 12, "-1" subtracts 40 and "1" adds 12. The measured sizes
                    // are truncated to whole numbers first.
                    if (field[6] == "1")
                        findX += (int)textSize.Height;
                }
                // field[7] works the same way vertically: "-1" raises the anchor by the text
                // height and "1" lowers it by the same amount.
                if (field[7] == "-1")  // adjust vertically
                    findY -= (int)textSize.Height;
                else
                {
                    if (field[7] == "1")
                        findY += (int)textSize.Height;
                }

                // only draw needed text
                if (findX < 0 || findX > ClassForms.formMarinePlotter.plot.ClientRectangle.Width)
                {
                    // Text whose anchor lies outside the plot control's client rectangle is not
                    // drawn, and TE returns false. Only the anchor is tested, so text starting
                    // just inside the right or bottom edge can run past it.
                    return false;
                }
                if (findY < 0 || findY > ClassForms.formMarinePlotter.plot.ClientRectangle.Height)
                {
                    return false;
                }
                PointF point = PointF.Empty;
                point.X = findX;
                point.Y = findY;
                g.DrawString(text, font, fontBrush, point);
            }
            return true;
        }

        //=====================================================================================
        // Draw text element
        //=====================================================================================

        private bool TX(Graphics g, ClassSymbolTableItem item)
        {
            // is text visible
            if (!ClassObjects.IsTextVisible(item.acronym, item.group))
                return false;

            // draw text
            if (!ClassDisplay.CanDrawText())
                return false;
            // TX applies the same three visibility gates as TE, each returning false.
            if (!ClassDisplay.bDrawText)    // Mtlb1424
                return false;

            if (frid == null)
            {
                ClassErrors.Write("Error0718", "ClassSymbolTables", ".TX ... frid undefined");
                return false;
            }

            // TX uses field[0] for the attribute name, field[1] and field[2] for offsets, field[7]
            // for the colour and field[8] for the size. There is no format string, so the value is
            // drawn as it is.
            string att = field[0];
            if (att == null)
            {
                ClassErrors.Write("Error0719", "ClassSymbolTables", String.Format(".TX ... FRID {0} field[0] [{1}] unknown", frid.rcid, field[0]));
                return false;
            }
            // field might have a quite mark at the beginning and end 2234 ?
            // the following should have been done in ClassS57Reader
            att = att.Replace("'", "");
            // Quotes kept by ParseCommand are removed from the name, so "'OBJNAM'" matches OBJNAM.
            att = att.Replace("‟", "");  // fout01p
            // As in TE, text restarts from the InitializeParser text for each command. Unlike TE,
            // ORIENT has no shortcut through ClassAttributes.
            text = parserText;

            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    // Matching follows TE: only dictionary-known attributes whose acronym equals
                    // the requested name are used, and the last match in ATTFlist wins.
                    if (attribute.acronym != att)
                        continue;

                    switch (att)
                    {
                        case "DRVAL1":     // depth range value 1
                            text = attf.atvl;
                            break;
                        case "INFORM":     // information
                            text = attf.atvl;
                            break;
                        case "NATCON":       // nature of Construction
                            attribute.GetValueDescription(attf.atvl);
                            break;
                        case "NATSUR":       // nature of seabed surface
                            // NATSUR values are converted with the attribute's GetValueDescription
                            // rather than drawn raw.
                            text = attribute.GetValueDescription(attf.atvl);
                            break;
                        case "OBJNAM":       // object name
                            text = attf.atvl;
                            break;
                        case "ORIENT":       // orientation
                            text = attf.atvl;
                            break;
                        case "VALMAG":       // Visable range
                            var otemp = attf.atvl;
                            break;
                        default:
                            ClassErrors.Write("Error0720", "ClassSymbolTables", String.Format(".TX ... FRID {0} attribute [{1}] unknown", frid.rcid, attribute.acronym));
                            break;
                    }
                }
            }
            // When no text is found, TX returns true rather than false, so an object without the
            // attribute counts as handled.
            if (string.IsNullOrWhiteSpace(text))
                return true;  // preferred not to draw missing text

            // The colour in field[7] and the size in field[8] are both required; if either is
            // absent, TX returns false.
            if (field[7] == null)
            {
                ClassErrors.Write("Error0722", "ClassSymbolTables", String.Format(".TX ... FRID {0} color field[7] undefined", frid.rcid));
                return false;
            }
            Color fontColor = ClassColors.Colors.GetColor(field[7]);
            if (field[8] == null)
            {
                ClassErrors.Write("Error0723", "ClassSymbolTables", String.Format(".TX ... FRID {0} fontSize field[8] undefined", frid.rcid));
                return false;
            }
            int fontSize;
            try
            {
                // A size that does not parse as a whole number falls back to 10. NATSUR text is
                // always 10, and other sizes below 10 are raised to 10. Thus "8" gives 10, "12"
                // gives 12 and "abc" gives 10.
                fontSize = System.Convert.ToInt32(field[8]);
            }
            catch (Exception)
            {
                fontSize = 10;
            }

            if (att == "NATSUR")
                fontSize = 10;
            else
            {
                if (fontSize < 10)
                    fontSize = 10;
            }

            using (Brush fontBrush = new SolidBrush(fontColor))
            using (Font font = new Font(FontFamily.GenericSerif, fontSize))
            {
                SizeF textSize = g.MeasureString(text, font);
                float findX = x;
                float findY = y;

                // Area objects anchor the text at the centre returned by vector.GetAreaCenterXY.
                // When there is no centre, the text is skipped and TX returns false.
                if (vector != null)
                {
                    // center text in area
                    if (!vector.GetAreaCenterXY(ref findX, ref findY))
                        return false;
                }

                // move by requested amount
                if (field[1] == "-1")  // adjust horizontally
                    findX -= (int)textSize.Width;
                else
                {
                    // The exact string "-1" in field[1] moves the anchor left by the truncated
                    // text width. Any other non-blank value is parsed with InvariantCulture and
                    // added to x, so "3.5" moves it 3.5 right and "-4" moves it 4 left. A value
                    // that fails to parse is reported and ignored.
                    if (!string.IsNullOrWhiteSpace(field[1]))
                    {
                        try
                        {
                            findX += float.Parse(field[1], CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0724", "ClassSymbolTables", String.Format(".TX ... FRID {0} field[1]\r\n{1}", frid.rcid, ex.Message));
                        }
                    }
                };
                // field[2] works the same way vertically: "-1" raises the anchor by the text
                // height, and other numbers are added to y.
                if (field[2] == "-1")  // adjust vertically
                    findY -= (int)textSize.Height;
                else
                {
                    if (!string.IsNullOrWhiteSpace(field[2]))
                    {
                        try
                        {
                            findY += float.Parse(field[2], CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0725", "ClassSymbolTables", String.Format(".TX ... FRID {0} field[2]\r\n{1}", frid.rcid, ex.Message));
                        }
                    }
                };

                // do not draw text outside the display area
                if (findX < 0 || findX > ClassForms.formMarinePlotter.plot.ClientRectangle.Width)
                {
                    // As in TE, only the anchor is tested against the plot's client rectangle.
                    // Outside it, TX returns false and draws nothing.
                    return false;
                }
                if (findY < 0 || findY > ClassForms.formMarinePlotter.plot.ClientRectangle.Height)
                {
                    return false;
                }
                PointF point = PointF.Empty;
                point.X = findX;
                point.Y = findY;
                g.DrawString(text, font, fontBrush, point);
            }
            return true;
        }

        #region private methods
        //===================================================================================
        // Draw beacon
        //===================================================================================
        private bool BCNDEF13(ClassFRID frid, Graphics g, float x, float y)
        {
            // process frid attributes
            string symbol = "";
            // orientation holds the beacon shape word from BCNSHP, category the CATLAM word,
            // cardinal the CATCAM direction and color the COLOUR word. All four are filled in one
            // pass over ATTFlist and combined afterwards, so attribute order matters only when an
            // attribute repeats, in which case the last value wins.
            string orientation = "";
            string cardinal = "";
            string category = "";
            string color = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];
                    switch (attribute.acronym)
                    {
                        // These attributes are known but play no part in choosing the symbol. Any
                        // other dictionary acronym without a case is reported as not processed.
                        case "CONRAD":      // conspicuous, radar
                        case "CONVIS":      // conspicuous visually
                        case "HEIGHT":      // height
                        case "INFORM":      // information
                        case "MARSYS":      // marine systeem
                        case "NATCON":      // nature of construction
                        case "OBJNAM":      // object name
                        case "PEREND":      // period ending
                        case "PERSTA":      // period starting
                        case "SCAMIN":      // scale minimum
                        case "SORDAT":      // source date
                        case "SORIND":      // source indication
                        case "STATUS":      // status
                        case "TXTDSC":      // text description
                        case "VERLEN":      // vertical length
                            break;

                        case "BCNSHP":      // beacon shape
                            {
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        orientation = "stake"; //"BCNCON01";
                                        break;
                                    case "2":
                                        orientation = "withy"; //"BCNCON02";
                                        break;
                                    case "3":
                                        orientation = "tower"; //"BCNCON03";
                                        break;
                                    case "4":
                                        orientation = "lattice"; //"BCNCON04";
                                        break;
                                    case "5":
                                        orientation = "pile"; //"BCNCON05";
                                        break;
                                    case "6":
                                        orientation = "cairn"; //"BCNCON08";
                                        break;
                                    case "7":
                                        orientation = "bouyant"; //"BCNCON08";
                                        break;
                                    default:
                                        ClassErrors.Write("Error0726", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} BCNSHP attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        
                        // A recognised cardinal value sets both cardinal and a BCNCAR symbol. A
                        // non-blank cardinal later skips the shape and colour selection, so
                        // cardinal marks keep BCNCAR01 to BCNCAR04.
                        case "CATCAM":       // category of cardinal mark
                            {
                                switch (attf.atvl)
                                {
                                    case "1":
                                        cardinal = "north"; // "BCNCAR01";
                                        symbol = "BCNCAR01";
                                        break;
                                    case "2":
                                        cardinal = "east"; // "BCNCAR02";
                                        symbol = "BCNCAR02";
                                        break;
                                    case "3":
                                        cardinal = "south"; // "BCNCAR03";
                                        symbol = "BCNCAR03";
                                        break;
                                    case "4":
                                        cardinal = "west"; // "BCNCAR04";
                                        symbol = "BCNCAR04";
                                        break;
                                    default:
                                        // Unlisted CATCAM values pick BCNDEF13 but leave cardinal
                                        // blank, so the shape and colour selection below still
                                        // replaces that choice.
                                        symbol = "BCNDEF13";
                                        break;
                                }
                            }
                            break;
                        case "CATLAM":      // category of lateral mark
                            {
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        category = "port hand"; // "BCNLAT21";   // can
                                        break;
                                    case "2":
                                        category = "starboard hand"; // "BCNLAT22";   // conical
                                        break;
                                    case "3":
                                        category = "starboard preferred"; // "BCNSPP21"; // starboard preferred
                                        break;
                                    case "4":
                                        category = "port preferred"; // "BCNSPP22"; // port preferred
                                        break;
                                    default:
                                        ClassErrors.Write("Error0728", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} CATLAM attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        case "COLOUR":      // Mtlb1643 cannot parse color 2,3
                            {
                                // Doubled commas are collapsed first, so "3,,4" becomes "3,4".
                                // Only single codes are listed, so that value and any other
                                // multi-colour value fall to the default, Yellow.
                                string colorT = attf.atvl;
                                if (colorT.Contains(",,"))
                                {
                                    colorT = colorT.Replace(",,", ",");
                                }
                                switch (colorT)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        color = "White";
                                        break;
                                    case "2":
                                        color = "Black";
                                        break;
                                    case "3":
                                        color = "Red";
                                        break;
                                    case "4":
                                        color = "Green";
                                        break;
                                    case "5":
                                        color = "Blue";
                                        break;
                                    case "6":
                                        color = "Yellow";
                                        break;
                                    case "7":
                                        color = "gray";
                                        break;
                                    case "8":
                                        color = "Brown";
                                        break;
                                    case "9":
                                        color = "Amber";
                                        break;
                                    case "10":
                                        color = "Violet";
                                        break;
                                    case "11":
                                        color = "Orange";
                                        break;
                                    case "12":
                                        color = "Magenta";
                                        break;
                                    case "13":
                                        color = "Pink";
                                        break;
                                    default:
                                        color = "Yellow";
                                        break;

                                }
                            }
                            break;
                        // COLPAT values are accepted without effect; only unlisted ones are
                        // reported.
                        case "COLPAT":     // Color pattern
                            {
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        break;
                                    case "2":
                                        break;
                                    case "3":
                                        break;
                                    case "4":
                                        break;
                                    case "5":
                                        break;
                                    case "6":
                                        break;
                                    default:
                                        ClassErrors.Write("Error0729", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} COLPAT attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        default:
                            ClassErrors.Write("Error0730", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    // Attributes whose attl is not in the dictionary are reported and skipped.
                    ClassErrors.Write("Error0731", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                }
            }
            // Without a cardinal mark, the symbol comes from shape and colour. Every listed shape
            // uses the same colour rule: Red gives BCNLAT21, Green BCNLAT22, gray BCNDEF13, a
            // blank colour defers to GetBoySymbol, and any other colour gives BCNSPP21. With no
            // shape, GetBoySymbol decides from colour and category. For example, BCNSHP "1" with
            // COLOUR "3" is a red stake and draws BCNLAT21.
            if (string.IsNullOrWhiteSpace(cardinal))
            {
                switch (orientation)
                {
                    case "":
                        symbol = GetBoySymbol(category, color);
                        break;
                    case "stake":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "withy":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "tower":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "lattice":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "pile":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "cairn":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;
                    case "bouyant":
                        switch (color)
                        {
                            case "":
                                symbol = GetBoySymbol(category, color);
                                break;
                            case "Red":
                                symbol = "BCNLAT21";
                                break;
                            case "Green":
                                symbol = "BCNLAT22";
                                break;
                            case "gray":
                                symbol = "BCNDEF13";
                                break;
                            default:
                                symbol = "BCNSPP21";
                                break;
                        }
                        break;

                    default:
                        ClassErrors.Write("Error0732", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} bcnshp '{1}' not processed", frid.rcid, orientation));
                        symbol = "BCNDEF13";
                        break;
                }
            }

            // find symbol
            ClassSymbol s57symbol;
            // A blank name falls back to BCNDEF13 in the SYM table. If the lookup fails, the
            // marker is drawn and false is returned. Otherwise a point object is drawn at x,y and
            // anything with a vector through Draw(g, vector).
            if (string.IsNullOrWhiteSpace(symbol))
                s57symbol = ClassSymbols.GetSymbol("BCNDEF13", "SYM");
            else
                s57symbol = ClassSymbols.GetSymbol(symbol, "SYM");
            if (s57symbol == null)
            {
                ClassErrors.Write("Error0733", "ClassSymbolTables", String.Format(".SY ... FRID {0} symbol {1} not found", frid.rcid, symbol));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }

            // Draw the symbol
            if (vector == null)
                s57symbol.Draw(g, 1.0f, 1.0f, x, y);
            else
                s57symbol.Draw(g, vector);

            return true;
        }

        //=====================================================================================
        // Draw buoy
        //=====================================================================================
        private bool BOYDEF03(ClassFRID frid, Graphics g, float x, float y)
        {
            // process frid attributes
            string category = "";
            // BOYDEF03 works in two stages. It first collects shape, category, cardinal symbol and
            // colour from ATTFlist inside one try, then maps them to a symbol inside a second try.
            // An exception in either stage is reported, the marker is drawn, and false is
            // returned.
            string orientation = ""; // "BOYCON01";
            string symbol = "";
            string color = "";

            try
            {
                // Every value is collected before the mapping stage starts, so attribute order
                // does not matter; a repeated attribute keeps its last value.
                foreach (ClassATTF attf in frid.ATTFlist)
                {
                    if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                    {
                        ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];
                        switch (attribute.acronym)
                        {
                            case "CONRAD":      // conspicuous, radar
                            case "INFORM":      // information
                            case "MARSYS":      // marine systeem
                            case "NATCON":      // nature of construction
                            case "OBJNAM":      // object name
                            case "PEREND":      // period ending
                            case "PERSTA":      // period starting
                            case "SCAMIN":      // scale minimum
                            case "SORDAT":      // source date
                            case "SORIND":      // source indication
                            case "STATUS":      // status
                            case "TXTDSC":      // text description
                            case "VERLEN":      // vertical length
                                break;

                            case "BOYSHP":      // buoy shape
                                {
                                    switch (attf.atvl)
                                    {
                                        case "":
                                            break;
                                        case "1":
                                            orientation = "conical"; // "BOYCON01";
                                            break;
                                        case "2":
                                            orientation = "can"; // "BOYCON02";
                                            break;
                                        case "3":
                                            orientation = "spherical"; // "BOYCON03";
                                            break;
                                        case "4":
                                            orientation = "pillar"; // "BOYCON04";
                                            break;
                                        case "5":
                                            orientation = "spar"; // "BOYCON05";
                                            break;
                                        case "6":
                                            orientation = "barrel"; // "BOYCON08";
                                            break;
                                        case "7":
                                            orientation = "super"; // "BOYSUP01";
                                            break;
                                        case "8":
                                            orientation = "ice"; // "BOYICE01";
                                            break;
                                        default:
                                            ClassErrors.Write("Error0734", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} BCNSHP attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                            break;
                                    }
                                }
                                break;
                            // CATCAM sets a BOYCAR symbol directly, and unlisted values set
                            // BOYDEF03. A BOYCAR choice survives because the mapping stage is
                            // skipped for it.
                            case "CATCAM":       // category of cardinal mark
                                {
                                    switch (attf.atvl)
                                    {
                                        case "1":
                                            symbol = "BOYCAR01";
                                            break;
                                        case "2":
                                            symbol = "BOYCAR02";
                                            break;
                                        case "3":
                                            symbol = "BOYCAR03";
                                            break;
                                        case "4":
                                            symbol = "BOYCAR04";
                                            break;
                                        default:
                                            symbol = "BOYDEF03";
                                            break;
                                    }
                                }
                                break;
                            case "CATLAM":      // category of lateral mark
                                {
                                    switch (attf.atvl)
                                    {
                                        case "":
                                            break;
                                        case "1":
                                            category = "port hand"; // "BOYLAT23";   // can // port side of channel
                                            break;
                                        case "2":
                                            category = "starboard hand"; // "BOYLAT13";   // conical
                                            break;
                                        case "3":
                                            category = "starboard preferred"; // "BOYSPP15"; // starboard preferred channel
                                            break;
                                        case "4":
                                            category = "port preferred"; // "BOYSPP25"; // port preferred channel
                                            break;
                                        default:
                                            ClassErrors.Write("Error0736", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} CATLAM attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                            break;
                                    }
                                }
                                break;
                            case "COLOUR":      // Mtlb1658 added unused case to process conical colour
                                {
                                    // Only single codes are listed, so any multi-colour value such
                                    // as "3,4" falls to Yellow. Unlike BCNDEF13, doubled commas
                                    // are not collapsed first.
                                    switch (attf.atvl)
                                    {
                                        case "":
                                            break;
                                        case "1":
                                            color = "White";
                                            break;
                                        case "2":
                                            color = "Black";
                                            break;
                                        case "3":
                                            color = "Red";
                                            break;
                                        case "4":
                                            color = "Green";
                                            break;
                                        case "5":
                                            color = "Blue";
                                            break;
                                        case "6":
                                            color = "Yellow";
                                            break;
                                        case "7":
                                            color = "gray";
                                            break;
                                        case "8":
                                            color = "Brown";
                                            break;
                                        case "9":
                                            color = "Amber";
                                            break;
                                        case "10":
                                            color = "Violet";
                                            break;
                                        case "11":
                                            color = "Orange";
                                            break;
                                        case "12":
                                            color = "Magenta";
                                            break;
                                        case "13":
                                            color = "Pink";
                                            break;
                                        default:
                                            color = "Yellow";
                                            break;
                                    }
                                }
                                break;
                            case "COLPAT":     // Color pattern
                                {
                                    // COLPAT values are ignored. Here an empty value is not listed
                                    // and is reported, while BCNDEF13 accepts it silently.
                                    switch (attf.atvl)
                                    {
                                        case "1":
                                            break;
                                        case "2":
                                            break;
                                        case "3":
                                            break;
                                        case "4":
                                            break;
                                        case "5":
                                            break;
                                        case "6":
                                            break;
                                        default:
                                            ClassErrors.Write("Error0737", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} COLPAT attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                            break;
                                    }
                                }
                                break;
                            default:
                                ClassErrors.Write("Error0738", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                                break;
                        }
                    }
                    else
                    {
                        ClassErrors.Write("Error0739", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                    }
                }
            }
            catch(Exception ex)
            {
                // Failures while reading attributes end here, before any symbol is chosen.
                ClassErrors.Write("Error0740", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0}\r\n{1}\r\n{2}", frid, ex.Message, ex.StackTrace));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }

            try
            {
                // A known shape picks the symbol unless a cardinal BOYCAR symbol was set above.
                // Otherwise the cardinal symbol, or BOYDEF03, is used.
                if (!string.IsNullOrWhiteSpace(orientation) && !symbol.StartsWith("BOYCAR"))
                {
                    // Most shapes map Red, Green and Yellow to lateral or preferred-channel
                    // symbols and, with no colour, use the CATLAM category. A colour outside a
                    // shape's list is reported and leaves symbol as it was. That may be empty,
                    // which later becomes BOYDEF03.
                    switch (orientation)
                    {
                        case "":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":           // port hand usaully can or pole buoy
                                            symbol = "BOYSPP25";    // buoy maked as preferred
                                            break;
                                        case "starboard hand":      // starboard hand usully cone or pole buoy
                                            symbol = "BOYSPP15";    // cone buoy shape can be simulated by using preferred channel.
                                            break;
                                        case "port preferred":      // port preferred
                                            symbol = "BOYSPP25";
                                            break;
                                        case "starboard preferred": // starboard preferred
                                            symbol = "BOYSPP15";
                                            break;
                                        default:
                                            ClassErrors.Write("Error0741", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} can catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT24";
                                    break;
                                case "Green":
                                    symbol = "BOYLAT23";
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";
                                    break;
                                default:
                                    ClassErrors.Write("Error0742", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} can color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Example: BOYSHP "6" with COLOUR "3" is a red barrel and draws BOYLAT24.
                        // With no colour and CATLAM "2", it draws BOYSPP15.
                        case "barrel":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":                   // red port Mtlb1694 wrong - draw with red vertical stripes - spec is wrong
                                            symbol = "BOYSPP25";    // buoy maked as preferred
                                            break;
                                        case "starboard hand":               // green starboard Mtlb1694 wrong - draw with green vertical stripes - spec is wrong
                                            symbol = "BOYSPP15";    // cone buoy shape can be simulated by using preferred channel.
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP25"; // port preferred
                                            break;
                                        case "starboard preferred":
                                            symbol = "BOYSPP15"; // starboard preferred
                                            break;
                                        default:
                                            ClassErrors.Write("Error0743", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} barrel catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT24"; // "SY(BOYLAT24),PA(HORIZ2)";
                                    break;
                                case "Green":
                                    symbol = "BOYLAT23"; // "SY(BOYLAT23),PA(HORIZ2)";
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";    // "SY(BOYSPP35),PA(HORIZ2)";
                                    break;
                                default:
                                    ClassErrors.Write("Error0744", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} can color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Can buoys follow the barrel mapping exactly: Red BOYLAT24, Green
                        // BOYLAT23, Yellow BOYSPP35. With no colour, port categories give BOYSPP25
                        // and starboard ones BOYSPP15.
                        case "can":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":
                                            symbol = "BOYSPP25"; // buoy maked as preferred
                                            break;
                                        case "starboard hand":
                                            symbol = "BOYSPP15"; // cone buoy shape can be simulated by using preferred channel.
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP25"; // port preferred
                                            break;
                                        case "starboard preferred":
                                            symbol = "BOYSPP15"; // starboard preferred
                                            break;
                                        default:
                                            ClassErrors.Write("Error0745", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} can catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT24"; // "SY(BOYLAT24)";
                                    break;
                                case "Green":
                                    symbol = "BOYLAT23"; // "SY(BOYLAT23)";
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";    // "SY(BOYSPP35)";
                                    break;
                                default:
                                    ClassErrors.Write("Error0746", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} can color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Conical buoys use the BOYLAT14 and BOYLAT13 pair for Red and Green
                        // instead of the can pair, and a Black conical buoy gives BOYDEF03.
                        case "conical":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":
                                            symbol = "BOYSPP25"; // PA=port side of channel
                                            break;
                                        case "starboard hand":
                                            symbol = "BOYSPP15"; // PA=starboard side of channel
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP25"; // port preferred
                                            break;
                                        case "starboard preferred":
                                            symbol = "BOYSPP15"; // starboard preferred
                                            break;
                                        default:
                                            ClassErrors.Write("Error0747", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} conical catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Black":
                                    symbol = "BOYDEF03"; // needs a black conical buoy buoy.
                                    break;
                                case "Red":
                                    symbol = "BOYLAT14"; // "SY(BOYLAT14),PA(HORIZ2)";
                                    break;
                                case "Green":
                                    symbol = "BOYLAT13"; // "SY(BOYLAT13),PA(HORIZ2)";
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";    // "SY(BOYSPP35),PA(HORIZ2)"; // Use preferred symbol
                                    break;
                                default:
                                    ClassErrors.Write("Error0748", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} conical color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Ice buoys use BOYSPP35 whatever the colour or category.
                        case "ice":
                            symbol = "BOYSPP35";
                            break;
                        // Pillar buoys with no colour draw BOYSPP35 for every known category.
                        // White joins Yellow as BOYSPP35, and any unlisted colour becomes BOYDEF03
                        // without a report.
                        case "pillar":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":
                                            symbol = "BOYSPP35";    // port preferred channel
                                            break;
                                        case "starboard hand":
                                            symbol = "BOYSPP35";    // starboard preferred channel
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP35";    // port preferred channel
                                            break;
                                        case "starboard preferred":    // starboard preferred channel
                                            symbol = "BOYSPP35";
                                            break;

                                        default:
                                            ClassErrors.Write("Error0749", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} pillar catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT14"; // same as a red conical buoy
                                    break;
                                case "Green":
                                    symbol = "BOYLAT13"; // same as a green conical buoy
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";    // Same as a preferred channel converted to a diamond
                                    break;
                                case "White":
                                    symbol = "BOYSPP35";    // Same as a preferred channel converted to a diamond
                                    break;
                                default:
                                    symbol = "BOYDEF03";    // red pole buoy
                                    break;
                            }
                            break;
                        // Spar buoys use the can mapping: Red BOYLAT24, Green BOYLAT23, Yellow
                        // BOYSPP35.
                        case "spar":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":
                                            symbol = "BOYSPP25"; // port hand - preferred channel
                                            break;
                                        case "starboard hand":      // starboard hand - preferred channel
                                            symbol = "BOYSPP15";
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP25"; // port preferred channel
                                            break;
                                        case "starboard preferred": // starboard preferred channel
                                            symbol = "BOYSPP15";
                                            break;
                                        default:
                                            ClassErrors.Write("Error0751", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} spar catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT24"; // use a red can buyoy
                                    break;
                                case "Green":
                                    symbol = "BOYLAT23"; // use a green can buoy
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";    // use a preferred channel symbol
                                    break;
                                default:
                                    ClassErrors.Write("Error0752", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} spar color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Spherical buoys also use the can mapping, with the same category choices
                        // when no colour is given.
                        case "spherical":
                            switch (color)
                            {
                                case "":
                                    switch (category)
                                    {
                                        case "":
                                            symbol = "BOYDEF03";
                                            break;
                                        case "port hand":
                                            symbol = "BOYSPP25"; // red port hand - preferred channel
                                            break;
                                        case "starboard hand":      // green starboard hand - preferred channel
                                            symbol = "BOYSPP15";
                                            break;
                                        case "port preferred":
                                            symbol = "BOYSPP25"; // red port preferred channel
                                            break;
                                        case "starboard preferred": // green starboard preferred channel
                                            symbol = "BOYSPP15";
                                            break;
                                        default:
                                            ClassErrors.Write("Error0753", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} spar catlam '{1}' not processed", frid.rcid, category));
                                            break;
                                    }
                                    break;
                                case "Red":
                                    symbol = "BOYLAT24";
                                    break;
                                case "Green":
                                    symbol = "BOYLAT23";
                                    break;
                                case "Yellow":              // Mtlb1150 should be 'Y' Yellow - preferred channel
                                    symbol = "BOYSPP35";
                                    break;
                                default:
                                    ClassErrors.Write("Error0754", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} spar color '{1}' not processed", frid.rcid, color));
                                    break;
                            }
                            break;
                        // Shapes without a branch, such as super from BOYSHP "7", are reported and
                        // keep whatever symbol was set before, or BOYDEF03 if none was.
                        default:
                            ClassErrors.Write("Error0755", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} BOYSHP '{1}' not processed", frid.rcid, orientation));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0756", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0}\r\n{1}\r\n{2}", frid, ex.Message, ex.StackTrace));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;

            }
            ClassSymbol symbolInstruction;
            // A blank symbol, for example from a shape whose colour was not handled or from no
            // shape and no CATCAM, becomes BOYDEF03 before the SYM lookup.
            if (string.IsNullOrWhiteSpace(symbol))
                symbolInstruction = ClassSymbols.GetSymbol("BOYDEF03", "SYM");
            else
                symbolInstruction = ClassSymbols.GetSymbol(symbol, "SYM");

            // find symbol
            if (symbolInstruction == null)
            {
                ClassErrors.Write("Error0757", "ClassSymbolTables", String.Format(".BOYDEF03 ... FRID {0} symbol {1} not found", frid.rcid, symbol));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }

            // Draw symbol
            if (vector == null)
                symbolInstruction.Draw(g, 1.0f, 1.0f, x, y);
            else
                symbolInstruction.Draw(g, vector);
            return true;
        }

        private bool BOYSAW12(ClassFRID frid, Graphics g, float x, float y)
        {
            // Draws a fixed 10 by 10 circle centred on x,y, without any symbol lookup. The box
            // starts 5 units up and left of x,y, so for x 100 and y 50 it spans 95 to 105 across
            // and 45 to 55 down. It does not read frid or the vector.
            RectangleF bb = RectangleF.Empty;
            bb.Height = 10;
            bb.Width = 10;
            bb.X = x - 5;
            bb.Y = y - 5;

            // The half-transparent red fill goes first and the black outline second, so the
            // outline stays visible on top.
            g.FillEllipse(brushRed, bb);
            g.DrawEllipse(penBlack, bb);
            return true;
        }

        private bool BOYSPP11(ClassFRID frid, Graphics g, float x, float y)
        {
            // name collects the symbol, shape the BOYSHP word and color the COLOUR word. The shape
            // switch after the loop then sets name, so a cardinal BOYCAR name from CATCAM is kept
            // only for a barrel, can, conical, pillar, spar or spherical shape with a blank
            // colour.
            string name = "";
            string shape = "";
            string color = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    switch (attribute.acronym)
                    {
                        // These attributes, including CATLAM and CATSPM, are accepted but do not
                        // influence the choice; unlike BOYDEF03, this routine has no category
                        // mapping.
                        case "CATLAM":
                        case "CATSPM":
                        case "CONRAD":
                        case "INFORM":
                        case "MARSYS":
                        case "NATCON":
                        case "OBJNAM":
                        case "PEREND":
                        case "PERSTA":
                        case "SCAMIN":
                        case "SORDAT":
                        case "SORIND":
                        case "STATUS":
                        case "TXTDSC":
                        case "VERLEN":
                            break;

                        case "BOYSHP":      // buoy shape
                            {
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        shape = "conical"; // "BOYCON01";
                                        break;
                                    case "2":
                                        shape = "can"; // "BOYCON02";
                                        break;
                                    case "3":
                                        shape = "spherical"; // "BOYCON03";
                                        break;
                                    case "4":
                                        shape = "pillar"; // "BOYCON04";
                                        break;
                                    case "5":
                                        shape = "spar"; // "BOYCON05";
                                        break;
                                    case "6":
                                        shape = "barrel"; // "BOYCON08";
                                        break;
                                    case "7":
                                        shape = "super"; // "BOYSUP01";
                                        break;
                                    case "8":
                                        shape = "ice"; // "BOYICE01";
                                        break;
                                    default:
                                        ClassErrors.Write("Error0758", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} BCNSHP attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        case "CATCAM":       // category of cardinal mark
                            {
                                switch (attf.atvl)
                                {
                                    case "1":
                                        name = "BOYCAR01";
                                        break;
                                    case "2":
                                        name = "BOYCAR02";
                                        break;
                                    case "3":
                                        name = "BOYCAR03";
                                        break;
                                    case "4":
                                        name = "BOYCAR04";
                                        break;
                                    default:
                                        ClassErrors.Write("Error0759", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} CATCAM attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        case "COLOUR":      // Mtlb1643 cannot parse color 2,3
                            {
                                // Only single colour codes are listed, so any combination falls to
                                // Yellow.
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        color = "White";
                                        break;
                                    case "2":
                                        color = "Black";
                                        break;
                                    case "3":
                                        color = "Red";
                                        break;
                                    case "4":
                                        color = "Green";
                                        break;
                                    case "5":
                                        color = "Blue";
                                        break;
                                    case "6":
                                        color = "Yellow";
                                        break;
                                    case "7":
                                        color = "gray";
                                        break;
                                    case "8":
                                        color = "Brown";
                                        break;
                                    case "9":
                                        color = "Amber";
                                        break;
                                    case "10":
                                        color = "Violet";
                                        break;
                                    case "11":
                                        color = "Orange";
                                        break;
                                    case "12":
                                        color = "Magenta";
                                        break;
                                    case "13":
                                        color = "Pink";
                                        break;
                                    default:
                                        color = "Yellow";
                                        break;

                                }
                            }
                            break;

                        case "COLPAT":     // Color pattern
                            {
                                switch (attf.atvl)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        break;
                                    case "2":
                                        break;
                                    case "3":
                                        break;
                                    case "4":
                                        break;
                                    case "5":
                                        break;
                                    case "6":
                                        break;
                                    // This COLPAT switch also accepts the pairs "1,2" and "1,4"
                                    // without a report. All accepted values are otherwise ignored.
                                    case "1,2":
                                        break;
                                    case "1,4":
                                        break;
                                    default:
                                        ClassErrors.Write("Error0760", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} COLPAT attf.atvl '{1}' not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        default:
                            ClassErrors.Write("Error0761", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    ClassErrors.Write("Error0762", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                }
            }
            // Examples: BOYSHP "2" with COLOUR "3" is a red can and draws BOYLAT24; BOYSHP "1"
            // with COLOUR "5" draws BOYSPP15; BOYSHP "5" with COLOUR "3" gives BOYSPP11. An
            // unlisted colour is reported and gives BOYSPP11.
            switch (shape)
            {
                // With no shape, the result is BOYSPP11, replacing any cardinal name.
                case "":
                    name = "BOYSPP11";
                    break;
                case "barrel":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Black":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Brown":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Red":
                            name = "BOYLAT24"; // red can buoy
                            break;
                        case "Green":
                            name = "BOYLAT23"; // green can buoy
                            break;
                        case "gray":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Orange":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        case "White":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        case "Yellow":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        default:
                            ClassErrors.Write("Error0763", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} barrel color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                case "can":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Black":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Brown":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Red":
                            name = "BOYLAT24"; // red can buoy
                            break;
                        case "Green":
                            name = "BOYLAT23"; // green can buoy
                            break;
                        case "gray":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Orange":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        case "White":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        case "Yellow":
                            name = "BOYSPP25"; // preferred channel buoy
                            break;
                        default:
                            ClassErrors.Write("Error0764", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} can color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                case "conical":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Red":
                            name = "BOYLAT14";
                            break;
                        case "Green":
                            name = "BOYLAT13";
                            break;
                        case "Blue":
                            name = "BOYSPP15";
                            break;
                        case "White":
                            name = "BOYSPP15";
                            break;
                        case "Yellow":
                            name = "BOYSPP15";
                            break;
                        default:
                            ClassErrors.Write("Error0765", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} conical color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                case "ice":
                    name = "BOYSPP35";
                    break;
                case "pillar":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Blue":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Red":
                            name = "BOYLAT24"; // red can buoy
                            break;
                        case "Green":
                            name = "BOYLAT23"; // green can buoy
                            break;
                        case "gray":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Orange":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "White":
                            name = "BOYSPP35"; // preferred channel buoy
                            break;
                        case "Yellow":
                            name = "BOYSPP35"; // preferred channel buoy
                            break;
                        default:
                            ClassErrors.Write("Error0766", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} pillar color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                case "spar":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Black":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Green":
                            name = "BOYLAT23"; // green can buoy
                            break;
                        case "Orange":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "Red":
                            name = "BOYSPP11"; // spar buoy
                            break;
                        case "White":
                            name = "BOYSPP35"; // preferred channel buoy
                            break;
                        case "Yellow":
                            name = "BOYSPP35"; // preferred channel buoy
                            break;
                        default:
                            ClassErrors.Write("Error0767", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} spar color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                case "spherical":
                    switch (color)
                    {
                        case "":
                            break;
                        case "Orange":
                            name = "BOYSPP11";
                            break;
                        case "White":
                            name = "BOYSPP11";
                            break;
                        case "Yellow":
                            name = "BOYSPP11";
                            break;
                        default:
                            ClassErrors.Write("Error0768", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} spherical color '{1}' not processed", frid.rcid, color));
                            name = "BOYSPP11";
                            break;
                    }
                    break;
                // super needs no colour and draws BOYSUP02.
                case "super":
                    name = "BOYSUP02"; // uses BoyLat symbols
                    break;
                default:
                    ClassErrors.Write("Error0769", "ClassSymbolTables", String.Format(".BOYSPP11 ... FRID {0} BOYSHP '{1}' not processed", frid.rcid, shape));
                    name = "BOYSPP11";
                    break;
            }

            // find symbol
            ClassSymbol symbol;
            // A blank name, which comes from a listed shape with a blank colour and no CATCAM,
            // falls back to BOYSPP11 in the SYM table.
            if (string.IsNullOrWhiteSpace(name))
                symbol = ClassSymbols.GetSymbol("BOYSPP11", "SYM");
            else
                symbol = ClassSymbols.GetSymbol(name, "SYM");
            if (symbol == null)
            {
                ClassErrors.Write("Error0770", "ClassSymbolTables", String.Format(".SY ... FRID {0} symbol {1} not found", frid.rcid, name));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }

            // Draw the symbol
            if (vector == null)
                symbol.Draw(g, 1.0f, 1.0f, x, y);
            else
                symbol.Draw(g, vector);
            return true;
        }

        //=====================================================================================
        // Process type 10 current data
        //=====================================================================================

        private bool CURENT01(ClassFRID frid, Graphics g, float x, float y)
        {
            // process frid attributes
            string name = "CURENT01";
            // Only ORIENT affects the result. The other listed attributes are accepted and
            // ignored, and unknown ones are reported.
            string orient = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    switch (attribute.acronym)
                    {
                        case "CURVEL":     // current velocity
                        case "INFORM":     // information
                        case "OBJNAM":     // object name
                        case "SORDAT":     // source date
                        case "SORIND":     // source indication
                            break;

                        case "ORIENT":     // orientation
                            orient = attf.atvl;
                            break;

                        case "SCAMIN":     // scale minimum
                            var scamin = attf.atvl;
                            break;

                        default:
                            ClassErrors.Write("Error0771", "ClassSymbolTables", String.Format(".CURENT01 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    ClassErrors.Write("Error0772", "ClassSymbolTables", String.Format(".CURENT01 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                }
            }
            try
            {
                float findOrient = 0;
                // Without an orientation, the generic CURDEF01 symbol is drawn unrotated instead
                // of CURENT01.
                if (string.IsNullOrWhiteSpace(orient))
                {
                    orient = "0.0";
                    name = "CURDEF01";
                }

                try
                {
                    // ORIENT "135" rotates CURENT01 by 135. Text that fails to parse is reported
                    // and gives 0 while keeping CURENT01.
                    findOrient = float.Parse(orient, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0773", "ClassSymbolTables", String.Format(".CURENT01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                    findOrient = 0.0f;
                }

                ClassSymbol symbol;
                symbol = ClassSymbols.GetSymbol(name, "SYM");
                if (symbol == null)
                {
                    ClassErrors.Write("Error0774", "ClassSymbolTables", String.Format(".CURENT01 ... FRID {0} symbol {1} not found", frid.rcid, name));
                    ClassSymbols.DrawQuestionMark(g, x, y); // draw question mark at boy x, y bouy location.
                    return false;
                }

                // use the original boy position x and y
                symbol.DrawOriented(g, x, y, 1.0f, 1.0f, findOrient);
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions during lookup or drawing are reported, the marker is drawn, and the
                // final return yields false.
                ClassErrors.Write("Error0775", "ClassSymbolTables", String.Format(".CURENT01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                ClassSymbols.DrawQuestionMark(g, x, y);
            }
            return false;
        }

        //=====================================================================================
        // Process type 10 currents
        //=====================================================================================

        private bool EBBSTR01(ClassFRID frid, Graphics g, float x, float y)
        {
            // process frid attributes
            string name = "";
            // Both EBBSTR01 and FLDSTR01 commands arrive here. The drawn symbol is chosen by
            // CAT_TS, and ORIENT gives its rotation.
            string orient = "";

            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    switch (attribute.acronym)
                    {
                        case "CURVEL":     // current velocity
                        case "INFORM":     // information
                        case "NATCON":     // nature of construction
                        case "SORDAT":     // source date
                        case "SORIND":     // source indication
                        case "TXTDSC":     // text description
                            break;

                        // CAT_TS "1" gives FLDSTR01, "2" gives EBBSTR01 and "3" gives CURDEF01.
                        // Any other value, or no CAT_TS at all, leaves name blank, and the object
                        // gets the marker.
                        case "CAT_TS":      // category of tidal stream
                            switch (attf.atvl)
                            {
                                case "1":
                                    name = "FLDSTR01";
                                    break;
                                case "2":
                                    name = "EBBSTR01";
                                    break;
                                case "3":
                                    name = "CURDEF01";
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case "ORIENT":     // orientation
                            orient = attf.atvl;
                            break;

                        case "SCAMIN":     // scale minimum
                            var scamin = attf.atvl;
                            break;

                        default:
                            ClassErrors.Write("Error0776", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    ClassErrors.Write("Error0777", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                }
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                ClassErrors.Write("Error0778", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} acronym missing", frid.rcid));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }
            try
            {
                float findOrient = 0;

                // Unlike CURENT01, a blank orientation is an error here: it is reported, the
                // marker is drawn and false is returned, with no unrotated fallback.
                if (string.IsNullOrWhiteSpace(orient))
                {
                    ClassErrors.Write("Error0779", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} {1} orient undefined", frid.rcid, name));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }
                try
                {
                    // A value that does not parse is reported, and the symbol is drawn at 0.
                    findOrient = float.Parse(orient, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0780", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                    findOrient = 0.0f;
                }
                ClassSymbol symbol;
                symbol =ClassSymbols.GetSymbol(name, "SYM");
                if (symbol == null)
                {
                    ClassErrors.Write("Error0781", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} symbol {1} not found", frid.rcid, name));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }

                // use the original boy position x and y
                symbol.DrawOriented(g, x, y, 1.0f, 1.0f, findOrient);

                return true;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0782", "ClassSymbolTables", String.Format(".EBBSTR01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                ClassSymbols.DrawQuestionMark(g, x, y);
            }
            return false;
        }

        //=====================================================================================
        // Process Lights
        //=====================================================================================

        private bool LIGHTS05(ClassFRID frid, Graphics g, float x, float y, ClassSymbolTableItem item)
        {
            // LIGHTS05 gathers text pieces and the colour-based symbol from ATTFlist in one pass.
            // It then draws either a sector arc or the rotated light symbol with a caption.
            string catlit = "";
            string arcColor = "";
            string height = "";
            string character = "";
            string litvis = "";
            string name = "";
            string signalGroup = "";
            string period = "";
            string sector1 = "";
            string sector2 = "";
            string range = "";
            string symbol = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    switch (attribute.acronym)
                    {
                        case "BCNSHP":      // beacon shape
                        case "BOYSHP":      // buoy shape
                            break;
                        case "CATLIT":       // category of light
                            {
                                // process each comma separated value
                                string attributeA2 = attf.atvl;
                                // CATLIT may hold several comma-separated codes. Each is
                                // translated and appended with a trailing space, so "1,4" builds
                                // "Directional Leading ". Parsing stops once the remainder is
                                // blank. A token with a leading space, such as " 4", matches no
                                // case and is reported.
                                while (!string.IsNullOrWhiteSpace(attributeA2))
                                {
                                    string textA2;
                                    int positionA2 = attributeA2.IndexOf(',');
                                    if (positionA2 < 0)
                                    {
                                        textA2 = attributeA2;
                                        attributeA2 = "";
                                    }
                                    else
                                    {
                                        textA2 = attributeA2.Substring(0, positionA2);
                                        attributeA2 = attributeA2.Substring(positionA2 + 1);
                                    }
                                    switch (textA2)
                                    {
                                        case "1":
                                            catlit = catlit + "Directional ";
                                            break;
                                        case "2":
                                            catlit = catlit + "Rear upper ";
                                            break;
                                        case "3":
                                            catlit = catlit + "Front lower ";
                                            break;
                                        case "4":
                                            catlit = catlit + "Leading ";
                                            break;
                                        case "5":
                                            catlit = catlit + "Aero ";
                                            break;
                                        case "6":
                                            catlit = catlit + "Aero ";
                                            break;
                                        case "7":
                                            catlit = catlit + "Fog detector ";
                                            break;
                                        case "8":
                                            catlit = catlit + "Flood ";
                                            break;
                                        case "9":
                                            catlit = catlit + "Strip ";
                                            break;
                                        case "10":
                                            catlit = catlit + "Subsidiary ";
                                            break;
                                        case "11":
                                            catlit = catlit + "Spot ";
                                            break;
                                        case "12":
                                            catlit = catlit + "Front ";
                                            break;
                                        case "13":
                                            catlit = catlit + "Rear ";
                                            break;
                                        case "14":
                                            catlit = catlit + "Lower ";
                                            break;
                                        case "15":
                                            catlit = catlit + "Upper ";
                                            break;
                                        case "16":
                                            catlit = catlit + "Moiré ";
                                            break;
                                        case "17":
                                            catlit = catlit + "Emergency ";
                                            break;
                                        case "18":
                                            catlit = catlit + "Bearing ";
                                            break;
                                        case "19":
                                            catlit = catlit + "Horizontal ";
                                            break;
                                        case "20":
                                            catlit = catlit + "Vertical ";
                                            break;
                                        default:
                                            ClassErrors.Write("Error0783", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} CATLIT {1} not processed", frid.rcid, attf.atvl));
                                            break;
                                    }
                                }
                            }
                            break;
                        case "CATLMK":       // category of landmack
                            break;
                        // COLOUR selects both the symbol and the arc colour letter. A few two- and
                        // three-code combinations are listed explicitly, and every unlisted value
                        // gives LIGHTS13 with Y.
                        case "COLOUR":       // colour
                            switch (attf.atvl)
                            {
                                case "":
                                    break;
                                case "1":
                                    symbol = "LIGHTS13";
                                    arcColor = "W";
                                    break;
                                case "3":
                                    symbol = "LIGHTS11";
                                    arcColor = "R";
                                    break;
                                case "4":
                                    symbol = "LIGHTS12";
                                    arcColor = "G";
                                    break;
                                case "5":
                                    symbol = "LITDEF11"; // "BCNGEN01";
                                    arcColor = "B";
                                    break;
                                case "6":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "7":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "8":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "9":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "10":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "11":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "12":
                                    symbol = "LITDEF11";
                                    arcColor = "R";
                                    break;
                                case "13":
                                    symbol = "LITDEF11";
                                    arcColor = "R";
                                    break;
                                case "1,3":
                                    symbol = "LIGHTS11";
                                    arcColor = "R";
                                    break;
                                case "1,4":
                                    symbol = "LIGHTS12";
                                    arcColor = "G";
                                    break;
                                case "1,11":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "3,1":
                                    symbol = "LIGHTS11";
                                    arcColor = "R";
                                    break;
                                case "3,3":
                                    symbol = "LIGHTS11";
                                    arcColor = "R";
                                    break;
                                case "3,4":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "4,1":
                                    symbol = "LIGHTS12";
                                    arcColor = "G";
                                    break;
                                case "4,3":
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                                case "11,1,4":
                                    symbol = "LIGHTS12";
                                    arcColor = "G";
                                    break;
                                default:
                                    symbol = "LIGHTS13";
                                    arcColor = "Y";
                                    break;
                            }
                            break;
                        case "DATEND":       // date end
                        case "DATSTA":       // date start
                        case "EXCLIT":       // exhibition of light
                            break;
                        case "HEIGHT":       // height
                            height = attf.atvl;
                            break;
                        case "INFORM":       // information
                            var information = attf.atvl;
                            break;
                        case "LITCHR":       // Character of light
                            {
                                // use only the first value of the attribute
                                string textLITCHR = attf.atvl;
                                // Only the first LITCHR code counts: "4,2" is cut to "4" and gives
                                // QF.
                                int positionLITCHR = textLITCHR.IndexOf(',');
                                if (positionLITCHR > -1)
                                    textLITCHR = textLITCHR.Substring(0, positionLITCHR);

                                switch (textLITCHR)
                                {
                                    case "":
                                        break;
                                    case "1":
                                        character = "Fx";
                                        break;
                                    case "2":
                                        character = "F";
                                        break;
                                    case "3":
                                        character = "LF";
                                        break;
                                    case "4":
                                        character = "QF";
                                        break;
                                    case "5":
                                        character = "VQ";
                                        break;
                                    case "6":
                                        character = "UQ";
                                        break;
                                    case "7":
                                        character = "Iso";
                                        break;
                                    case "8":
                                        character = "Occ";
                                        break;
                                    case "9":
                                        character = "iQF";
                                        break;
                                    case "10":
                                        character = "iVQ";
                                        break;
                                    case "11":
                                        character = "iUQ";
                                        break;
                                    case "12":
                                        character = "M";
                                        break;
                                    case "13":
                                        character = "FxF";
                                        break;
                                    case "14":
                                        character = "FLF";
                                        break;
                                    case "15":
                                        character = "OcF";
                                        break;
                                    case "16":
                                        character = "FxLF";
                                        break;
                                    case "17":
                                        character = "OcA";
                                        break;
                                    case "18":
                                        character = "LFA";
                                        break;
                                    case "19":
                                        character = "FA";
                                        break;
                                    case "20":
                                        character = "GA";
                                        break;
                                    case "21":
                                        character = "2FxV";
                                        break;
                                    case "22":
                                        character = "2FxH";
                                        break;
                                    case "23":
                                        character = "3FxV";
                                        break;
                                    case "24":
                                        character = "3FxH";
                                        break;
                                    case "25":
                                        character = "QFLF";
                                        break;
                                    case "26":
                                        character = "VQFLF";
                                        break;
                                    case "27":
                                        character = "UQFLF";
                                        break;
                                    case "28":
                                        character = "A";
                                        break;
                                    case "29":
                                        character = "FxA";
                                        break;
                                    default:
                                        ClassErrors.Write("Error0785", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} LITCHR {1} not processed", frid.rcid, attf.atvl));
                                        break;
                                }
                            }
                            break;
                        // LITVIS matters only for sector lights, where a value mapped to obscured
                        // suppresses the arc. The combinations "4,7", "8,3" and "5,3,8" also map
                        // to obscured, while a single "8" gives partially obscured and does not
                        // suppress it.
                        case "LITVIS":       // Visibility of the light
                            switch (attf.atvl)
                            {
                                case "":
                                    break;
                                case "1":
                                    litvis = "high intensity";
                                    break;
                                case "2":
                                    litvis = "low intensity";
                                    break;
                                case "3":
                                    litvis = "faint";
                                    break;
                                case "4":
                                    litvis = "intensified";
                                    break;
                                case "5":
                                    litvis = "unintensified";
                                    break;
                                case "6":
                                    litvis = "visibility deliberately restricted";
                                    break;
                                case "7":
                                    litvis = "obscured";
                                    break;
                                case "8":
                                    litvis = "partially obscured";
                                    break;
                                case "4,7":
                                    litvis = "obscured";
                                    break;
                                case "8,3":
                                    litvis = "obscured";
                                    break;
                                case "5,3,8":
                                    litvis = "obscured";
                                    break;
                                default:
                                    ClassErrors.Write("Error0786", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} LITVIS {1} not processed", frid.rcid, attf.atvl));
                                    break;
                            }
                            break;
                        case "MARSYS":       // Marine Sytem
                            break;
                        case "MLTYLT":       // multiplicity of lights
                            var mlTyLt = attf.atvl;
                            break;
                        case "NATCON":       // nature of Construction
                            break;
                        case "OBJNAM":       // object name
                            name = attf.atvl;
                            break;
                        case "ORIENT":       // orientation
                            break;
                        case "PEREND":       // period ending
                        case "PERSTA":       // period starting
                            break;
                        case "SCAMIN":       // scale minimum
                            var Scamin = attf.atvl;
                            break;
                        // SECTR1 and SECTR2 are kept as strings and parsed only when both are
                        // present and sector drawing is enabled.
                        case "SECTR1":       // sector limit 1
                            sector1 = attf.atvl;
                            break;
                        case "SECTR2":       // sector limit 2
                            sector2 = attf.atvl;
                            break;
                        // SIGGRP, SIGPER, VALNMR, HEIGHT and OBJNAM are copied as raw strings for
                        // the caption, with no conversion.
                        case "SIGGRP":       //Signal Group
                            signalGroup = attf.atvl;
                            break;
                        case "SIGPER":
                            period = attf.atvl;
                            break;
                        case "SIGSEQ":
                            break;

                        case "SORDAT":       // source date
                        case "SORIND":       // source indication
                        case "STATUS":       // status
                        case "TXTDSC":       // text description
                        case "VERDAT":       // vertical datum
                            break;
                        case "VALNMR":
                            range = attf.atvl;
                            break;
                        case "$CHARS":
                        case "$TXSTR":
                            break;

                        // Found in Region 14 and 15 service 11 7130 LIGHTS04 101 SCAMAX charts 
                        case "SCAMAX":
                            // SCAMAX gets its own message but is otherwise ignored like the other
                            // skipped attributes.
                            ClassErrors.Write("Error2210", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} '{1}' attribute not allowed in ENC (S57 Spec.)", frid.rcid, attribute.acronym));
                            break;

                        default:
                            ClassErrors.Write("Error0787", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} '{1}' attribute not processed.", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    // Attributes whose attl is not in the dictionary are reported and skipped.
                    ClassErrors.Write("Error0788", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} attf.attl '{1}' not processed.", frid.rcid, attf.attl));
                }
            }

            // After trimming, a catlit of exactly Flood or Strip overrides the colour choice; a
            // combined category such as "Flood Strip" matches neither. With no colour and no
            // override, the symbol is LITDEF11.
            catlit = catlit.Trim();
            if (catlit == "Flood")
                symbol = "LIGHTS82";
            else if (catlit == "Strip")
                symbol = "LIGHTS81";
            else if(string.IsNullOrWhiteSpace(symbol))
                symbol = "LITDEF11";
            // The symbol must exist even for sector lights, because the arc is drawn through its
            // DrawLightArc.
            ClassSymbol s57symbol = ClassSymbols.GetSymbol(symbol, "SYM");
            if (s57symbol == null)
            {
                ClassErrors.Write("Error0789", "ClassSymbolTables", String.Format(".LIGHTS05 ... FRID {0} symbol '{1}' not found", frid.rcid, symbol));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }

            // Sector lights need both limits and ClassDisplay.bDrawSectorLights. In that case only
            // a small mark at x,y and possibly the arc are drawn, with neither the light symbol
            // nor a caption.
            if ((!string.IsNullOrWhiteSpace(sector1)) && (!string.IsNullOrWhiteSpace(sector2)) && ClassDisplay.bDrawSectorLights) // Mtlb2306 attribute issue LIGHTS05
            {
                // A 1 by 1 rectangle stroked with a 2-unit CHBLK pen marks the light position.
                // This local penBlack hides the class field of the same name and is disposed at
                // once.
                using (Pen penBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"), 2))
                {
                    g.DrawRectangle(penBlack, x, y, 1, 1);
                }
                {
                    if (litvis != "obscured")
                    {
                        try
                        {
                            // Limits are parsed with InvariantCulture, so "45.5" reads as 45.5 on
                            // any locale. A limit that fails to parse is reported and no arc is
                            // drawn.
                            float startAngle = float.Parse(sector1, CultureInfo.InvariantCulture);
                            float endAngle = float.Parse(sector2, CultureInfo.InvariantCulture);

                            // The arc colour follows the COLOUR letter: W and Y both use the
                            // palette's CHYLW, R uses CHRED, G uses CHGRN, and B uses Color.Blue
                            // rather than a palette entry.
                            switch (arcColor)
                            {
                                case "W":
                                    s57symbol.DrawLightArc(g, x, y, startAngle, endAngle, ClassColors.Colors.GetColor("CHYLW"));
                                    break;
                                case "R":
                                    s57symbol.DrawLightArc(g, x, y, startAngle, endAngle, ClassColors.Colors.GetColor("CHRED"));
                                    break;
                                case "G":
                                    s57symbol.DrawLightArc(g, x, y, startAngle, endAngle, ClassColors.Colors.GetColor("CHGRN"));
                                    break;
                                case "B":
                                    s57symbol.DrawLightArc(g, x, y, startAngle, endAngle, Color.Blue);
                                    break;
                                case "Y":
                                    s57symbol.DrawLightArc(g, x, y, startAngle, endAngle, ClassColors.Colors.GetColor("CHYLW"));
                                    break;
                                case "":
                                    break;
                                default:
                                    ClassErrors.Write("Error0790", "ClassSymbolTables", String.Format(".LIGHT05 ... FRID {0} arcColor {1} not processed", frid.rcid, arcColor));
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0791", "ClassSymbolTables", String.Format(".LIGHT05 ... FRID {0} sectors\r\n{1}", frid.rcid, ex.Message));
                        }
                    }
                }
            }
            else
            {
                // Non-sector lights draw the symbol rotated by 45 when it is LIGHTS13 and by 135
                // for any other symbol.
                if (s57symbol.acronym == "LIGHTS13")
                    s57symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 45.0f);
                else
                    s57symbol.DrawOriented(g, x, y, 1.0f, 1.0f, 135.0f);
                // The caption joins the pieces in a fixed order. Name, colour, period and height
                // get a trailing space, and period and height carry s and m suffixes, while
                // catlit, character and signal group are joined without separators. Example: name
                // "North Pier", LITCHR "2", SIGGRP "(1)", COLOUR "3", SIGPER "4", HEIGHT "12" and
                // VALNMR "6" give "North Pier F(1)R 4s 12m 6M".
                string findText = "";
                if (!string.IsNullOrWhiteSpace(catlit))
                    findText += catlit;
                if (!string.IsNullOrWhiteSpace(name))
                    findText = findText + name + " ";
                if (!string.IsNullOrWhiteSpace(character))
                    findText += character;
                if (!string.IsNullOrWhiteSpace(signalGroup))
                    findText += signalGroup;
                if (!string.IsNullOrWhiteSpace(arcColor))
                    findText = findText + arcColor + " ";
                if (!string.IsNullOrWhiteSpace(period))
                    findText = findText + period + "s ";
                if (!string.IsNullOrWhiteSpace(height))
                    findText = findText + height + "m ";
                if (!string.IsNullOrWhiteSpace(range))
                    findText = findText + range + "M";

                findText = findText.Trim();
                if (!string.IsNullOrWhiteSpace(findText))
                {
                    // The symbol is already drawn, so these text gates return true rather than
                    // false when text is not allowed.
                    if (!ClassDisplay.CanDrawText())
                        return true;

                    // is text visible
                    if (!ClassObjects.IsTextVisible(item.acronym, item.group))
                        return true;

                    // The caption is drawn by the symbol's DrawText, which also receives the
                    // calling item.
                    s57symbol.DrawText(g, x, y, findText, item);
                }
                return true;
            }
            return true;
        }

        private bool RCLDEF01(ClassFRID frid, Graphics g, float x, float y)
        {
            // process frid attributes
            string name = "";
            // TRAFIC chooses the drawing and ORIENT its rotation. The other listed attributes are
            // accepted and ignored.
            string orient = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    switch (attribute.acronym)
                    {
                        case "COMCHA":     // communications channel
                        case "INFORM":     // information
                        case "NATCON":     // nature of construction
                        case "SORDAT":     // source date
                        case "SORIND":     // source indication
                        case "STATUS":     // status
                        case "TXTDSC":     // text description
                            break;

                        case "OBJNAM":     // object name
                            var realName = attf.atvl;
                            break;

                        case "ORIENT":     // orientation
                            orient = attf.atvl;
                            break;

                        case "SCAMIN":     // scale minimum
                            var scamin = attf.atvl;
                            break;

                        case "TRAFIC":      // traffic flow
                            switch (attf.atvl)
                            {
                                // A TRAFIC value that is present but empty selects the plain
                                // RCLDEF01 symbol, values "1" to "3" select RDOCAL02, and "4"
                                // selects RDOCAL03. Unlisted values are reported and leave name
                                // blank.
                                case "":
                                    name = "RCLDEF01";
                                    break;
                                case "1":
                                    name = "RDOCAL02";
                                    break;
                                case "2":
                                    name = "RDOCAL02";
                                    break;
                                case "3":
                                    name = "RDOCAL02";
                                    break;
                                case "4":
                                    name = "RDOCAL03";
                                    break;
                                default:
                                    ClassErrors.Write("Error0792", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} TRAFIC '{1}' not processed", frid.rcid, attf.atvl));
                                    break;
                            }
                            break;

                        default:
                            ClassErrors.Write("Error0793", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} '{1}' attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }
                }
                else
                {
                    ClassErrors.Write("Error0794", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} attf.attl '{1}' not processed", frid.rcid, attf.attl));
                }
            }
            // With no usable TRAFIC the object cannot be drawn, so the marker goes at x,y and
            // false is returned.
            if (string.IsNullOrWhiteSpace(name))
            {
                ClassErrors.Write("Error0795", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} acronym missing", frid.rcid));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }
            // RCLDEF01 is drawn unrotated at x,y, without reading ORIENT.
            if (name == "RCLDEF01")
            {
                ClassSymbol symbol = ClassSymbols.GetSymbol(name, "SYM");
                if (symbol == null)
                {
                    ClassErrors.Write("Error0796", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} symbol {1} not found", frid.rcid, name));
                    ClassSymbols.DrawQuestionMark(g, x, y);
                    return false;
                }
                symbol.Draw(g, 1, 1, x, y);
                return true;
            }


            try
            {
                float findOrient = 0;


                // A blank orientation means 0, and an unparsable one is reported and also becomes
                // 0.
                if (string.IsNullOrWhiteSpace(orient))
                    orient = "0";

                try
                {
                    findOrient = float.Parse(orient, CultureInfo.InvariantCulture);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0798", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                    findOrient = 0.0f;
                }

                // Each of the two variants is drawn by its own helper, which rotates the symbol
                // and then adds the circle.
                if (name == "RDOCAL02")
                {
                    DrawRDOCAL02(g, x, y, findOrient);
                    return true;
                }
                if (name == "RDOCAL03")
                {
                    DrawRDOCAL03(g, x, y, findOrient);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0799", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} \r\n{1}", frid.rcid, ex.Message));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return false;
            }
            ClassErrors.Write("Error0800", "ClassSymbolTables", String.Format(".RCLDEF01 ... FRID {0} {1} acronym not processed", frid.rcid, name));
            ClassSymbols.DrawQuestionMark(g, x, y);
            return false;
        }

        private void DrawRDOCAL02(Graphics g, float x, float y, float orient)
        {
            // Looks the symbol up on every call. A miss is reported using the member frid's rcid,
            // so frid must be set, and the marker is drawn instead.
            ClassSymbol symbol = ClassSymbols.GetSymbol("RDOCAL02", "SYM");
            if (symbol == null)
            {
                ClassErrors.Write("Error0801", "ClassSymbolTables", String.Format(".DrawRDOCAL02 ... FRID {0} symbol RDOCAL02 not found", frid.rcid));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return;
            }

            symbol.DrawOriented(g, x, y, 1.0f, 1.0f, orient);
            // DrawCircle is called at the same point with 7.0, false, CHWHT and 1 after the
            // rotated symbol, so the circle is drawn over it.
            symbol.DrawCircle(g, x, y, 7.0f, false, ClassColors.Colors.GetColor("CHWHT"), 1);

        }

        private void DrawRDOCAL03(Graphics g, float x, float y, float orient)
        {
            // Follows the same steps as DrawRDOCAL02 but with the RDOCAL03 symbol: rotated draw
            // first, then the CHWHT circle at 7.0 on top.
            ClassSymbol symbol = ClassSymbols.GetSymbol("RDOCAL03", "SYM");
            if (symbol == null)
            {
                ClassErrors.Write("Error0802", "ClassSymbolTables", String.Format(".DrawRDOCAL02 ... FRID {0} symbol RDOCAL02 not found", frid.rcid));
                ClassSymbols.DrawQuestionMark(g, x, y);
                return;
            }

            symbol.DrawOriented(g, x, y, 1.0f, 1.0f, orient);
            symbol.DrawCircle(g, x, y, 7.0f, false, ClassColors.Colors.GetColor("CHWHT"), 1);
        }

        private string GetBoySymbol(string catlam, string color)
        {
            // Maps a beacon category and colour word to a beacon symbol name and returns a name on
            // every path. With no colour, every known or blank category gives BCNDEF13. Black
            // gives BCNDEF13, Red BCNLAT21, Green BCNLAT22 and Yellow BCNSPP21. Unknown categories
            // or colours are reported through the member frid and still end as BCNDEF13.
            switch (color)
            {
                case "":
                    switch (catlam)
                    {
                        case "":
                        case "port hand":
                        case "starboard hand":
                        case "port preferred":
                        case "starboard preferred":
                            return "BCNDEF13";
                    }
                    ClassErrors.Write("Error0803", "ClassSymbolTables", String.Format(".GetBoySymbol ... FRID {0} catlam '{1}' not processed", frid.rcid, catlam));
                    break;
                case "Black":
                    return "BCNDEF13";
                case "Red":
                    return "BCNLAT21";
                case "Green":
                    return "BCNLAT22";
                case "Yellow":
                    return "BCNSPP21";
                default:
                    ClassErrors.Write("Error0804", "ClassSymbolTables", String.Format(".BCNDEF13 ... FRID {0} bouyant color '{1}' not processed", frid.rcid, color));
                    break;
            }
            return "BCNDEF13";
        }

        #endregion
        #region public methods
        //=====================================================================================
        // Initialize symbol table parser
        //=====================================================================================
        public void InitializeParser(string type, ClassFRID frid, ClassVector vector, float x, float y, string text)
        {
            // Must run before ParseCommand for each object. It sets the vector, with null meaning
            // a point object, and the type, frid, position and both text copies that the handlers
            // read. Nothing is cleared here; each value is simply overwritten.
            this.vector = vector;
            dataType = type;
            this.frid = frid;
            this.text = text;
            parserText = text;
            this.x = x;
            this.y = y;
        }

        //=====================================================================================
        // Parse symbol table commands
        //=====================================================================================
        public bool ParseCommand(Graphics g, string command, ClassSymbolTableItem item)
        {
            // Splits one command such as SY(NAME,45) into its name and up to twelve
            // comma-separated fields, then hands off to the handler for that name and returns its
            // result.
            int index = 0;
            int count = 0;
            try
            {
                // initialize fields
                for (index = 0; index < 12; index++)
                    field[index] = null;

                // separate out command
                if ((index = command.IndexOf('(')) < 0)
                    return false;
                // Everything before the first '(' is the instruction name. A command with no '('
                // returns false before any handler runs.
                string name = command.Substring(0, index);
                command = command.Substring(index + 1);

                // omit first and last parenthesis
                index = command.LastIndexOf(')');
                // Only a ')' that is the very last character is removed, so "BOYCAN01,45)" becomes
                // "BOYCAN01,45". Trailing spaces keep the parenthesis in place.
                if ((index > -1) && (index == command.Length - 1))
                {
                    command = command.Substring(0, index);
                }

                // extract fields
                while (count < 12)
                {
                    // field 1 is not used may contain a quote in  TE('%s','$CHARS',2,2,1,15030,47) being 'TE' 
                    if (command[0] == '\'')
                    {
                        // A field starting with a quote runs to the next quote and keeps both
                        // quotes, which is why TE and TX strip them later; the comma after it is
                        // skipped. For "'%s','OBJNAM',2" this yields "'%s'" and then "'OBJNAM'".
                        index = command.IndexOf("'", 1);
                        if (index > -1)
                        {
                            field[count] = command.Substring(0, index + 1);
                            command = command.Substring(index + 1);
                        }
                        if (command[0] == ',')
                        {
                            command = command.Substring(1);
                        }
                    }
                    else
                    {
                        // Unquoted fields end at the next comma. With no comma left, the rest
                        // becomes the final field and the loop stops; for "BOYCAN01,45" that gives
                        // field[0] BOYCAN01 and field[1] 45.
                        index = command.IndexOf(',');
                        if (index < 0)
                        {
                            field[count] = command;
                            break;
                        }
                        field[count] = command.Substring(0, index);
                        command = command.Substring(index + 1);
                    }

                    // At most twelve fields are taken, and any text beyond them is dropped.
                    // Entries never reached stay null for the handlers to test.
                    count++;
                }

                // process symbol table instruction
                switch (name)
                {
                    // Handlers receive g and, for CS, TE and TX, the calling item, whose acronym
                    // and group drive the text visibility checks.
                    case "AC":
                        return AC(g);
                    case "AP":
                        return AP(g);
                    case "CS":
                        return CS(g, item);
                    case "LC":
                        return LC(g);
                    case "LS":
                        return LS(g);
                    case "SY":
                        return SY(g);
                    case "TE":
                        return TE(g, item);
                    case "TX":
                        return TX(g, item);
                    default:
                        // An unknown name is reported with dataType and the remaining text, and
                        // the method falls through to return false.
                        ClassErrors.Write("Error0805", "ClassSymbolTables", String.Format(".ParseCommand {0} '{1}' not processed", dataType, command));
                        break;
                }

            }
            catch (Exception exc)
            {
                // Any exception from parsing or from a handler, such as a null vector in AC or LS,
                // is rethrown as a new Exception. It carries the current command text, the item's
                // acronym, the message and the stack trace. command here is what remains after
                // parsing, not the full instruction.
                throw new System.Exception("Error2247 ClassEncLines.Draw @ParseCommand('" + command + "','" + item.acronym + "'): " + exc.Message + "\r\n" + exc.StackTrace);
            }
            return false;
        }

        //=====================================================================================
        // Reset Parser
        //=====================================================================================
        public void ResetParser()
        {
            // Clears the per-object state set by InitializeParser. vector becomes null rather than
            // a new ClassVector, and field keeps its last values until the next ParseCommand
            // clears it.
            vector = null;
            dataType = "";
            frid = null;
            text = "";
            parserText = "";
            x = 0;
            y = 0;
        }

        //=====================================================================================
        // Internal methods
        //=====================================================================================
        public string GetDepthValue(uint index)
        {
            // check that frid is defined
            if (frid == null)
                return "";

            // process frid attributes
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                // scan FRID attributes for matching name
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    // Returns the raw value of the first attribute in ATTFlist that matches the
                    // index. Index 1 accepts VALDCO, VALSOU or DRVAL1, whichever comes first, and
                    // index 2 accepts only DRVAL2. Any other index, a null frid or no match gives
                    // an empty string. For an ATTFlist of DRVAL1 "5" and DRVAL2 "10", index 1
                    // returns "5" and index 2 returns "10".
                    ClassAttribute attribute = ClassAttributes.aDictionary[attf.attl];

                    // VALSOU and VALDCO are integer tenths of meters (meters * 10)
                    // DRVAL1, DRVAL2 for depth areas are floating point meters
                    if (index == 1 && attribute.acronym == "VALDCO")
                    {
                        return attf.atvl;
                    }
                    if (index == 1 && attribute.acronym == "VALSOU")
                    {
                        return attf.atvl;
                    }
                    if (index == 1 && attribute.acronym == "DRVAL1")
                    {
                        return attf.atvl;
                    }
                    if (index == 2 && attribute.acronym == "DRVAL2")
                    {
                        return attf.atvl;
                    }
                }
            }
            return "";
        }

        // Parse symbol instructions for symbol name
        public ClassSymbol GetSymbol(string type)
        {
            // Reads the first SY( in instructions, not in the commands list, and takes everything
            // up to the next ')' as the name; null is returned when either delimiter is absent. So
            // "AC(X);SY(BOYCAN01)" looks up BOYCAN01, while "SY(BOYCAN01,45)" passes "BOYCAN01,45"
            // with its argument.
            int index = instructions.IndexOf("SY(");
            if (index < 0)
                return null;

            string instruction = instructions.Substring(index + 3);

            if ((index = instruction.IndexOf(')')) < 0)
                return null;
            instruction = instruction.Substring(0, index);

            // type names the table, as in the SYM, LIN and PAT lookups used by the handlers.
            return ClassSymbols.GetSymbol(instruction, type);
        }
        #endregion public methods
    }
}
