/*
 * Maps chart colour tokens such as CHBLK or DEPMD to System.Drawing colours for three display
 * palettes. It hands out colours, brushes and pens for the palette chosen by the static colorMode.
 * The constructor fills Day, Dusk and Night from one shared base table, with Dusk and Night then
 * overwriting a few tokens, and fills a separate token-to-text Description table. Drawing code
 * reads through the shared static Colors instance, and every lookup switches on colorMode at call
 * time, so changing that field changes what all later calls return. GetColorKey and
 * GetColorTokenFromKey translate between the five-letter tokens and their one-character codes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassColors
    {
        /// <summary>
        /// Only eNight, eDusk and eDay have palettes. For the other modes, the colour lookups below
        /// keep White, and GetPen falls back to the Day colour at width 1.
        /// </summary>
        public enum ColorMode : int
        {
            eNight = 0,
            eDusk = 1,
            eDay = 2,
            eRGB = 3,
            eNGR = 4,
            eGRY = 5,
            ePRC = 6,
            ePRG = 7
        }
        /// <summary>
        /// Maps each token to readable text. Each value starts with the colour (a name or an RGB
        /// expression) and then the token's use, separated by commas. The colour lookups in this
        /// class do not read it.
        /// </summary>
        public SortedDictionary<string, string> Description = new SortedDictionary<string, string>();
        /// <summary>
        /// Per-palette token tables. All three hold the same set of keys, because Dusk and Night
        /// only reassign tokens already added by InitColors, so a token found in one is found in
        /// the others.
        /// </summary>
        public SortedDictionary<string, Color> Night = new SortedDictionary<string, Color>();
        public SortedDictionary<string, Color> Dusk = new SortedDictionary<string, Color>();
        public SortedDictionary<string, Color> Day = new SortedDictionary<string, Color>();

        /// <summary>
        /// RGB 50,50,50, used as BKAJ2 in every palette and as the Dusk dark colour; it differs
        /// from Color.DarkGray. Instance field initializers run before the constructor body, so
        /// this is set before InitColors reads it.
        /// </summary>
        private readonly Color DarkGray = Color.FromArgb(50, 50, 50);

        /// <summary>
        /// Each Init call fills its own empty dictionary, so the order of the four calls does not
        /// change the result.
        /// </summary>
        public ClassColors()
        {
            InitColorsDay();
            InitColorsDusk();
            InitColorsNight();
            InitDescriptions();
        }
        /// <summary>
        /// Runs when the garbage collector finalizes the instance and empties the four tables.
        /// </summary>
        ~ClassColors()
        {
            // Clear memory.
            Description.Clear();
            Night.Clear();
            Dusk.Clear();
            Day.Clear();
        }
        public static List <Color> NciColorList = new List<Color>();
        /// <summary>
        /// Shared instance built during static initialization, so its tables are filled before any
        /// static member of the class is first used.
        /// </summary>
        public static ClassColors Colors = new ClassColors();
        /// <summary>
        /// Static, so one palette choice applies to every ClassColors instance; it defaults to
        /// eDay. Each lookup reads it afresh, so changing it needs no rebuild of the tables.
        /// </summary>
        public static ClassColors.ColorMode colorMode = ClassColors.ColorMode.eDay;

        /// <summary>
        /// Accepts a token optionally followed by a comma and more text; for example "CHRED,2"
        /// looks up "CHRED". An unknown token is logged and answered with the UINFO colour (orange)
        /// instead of throwing.
        /// </summary>
        public Color GetColor(string name)
        {
            Color color = Color.White;

            // IndexOf gives -1 when there is no comma, leaving the name whole. A leading comma
            // leaves an empty name, which is not a key and falls into the catch. A null name
            // throws here, before the try.
            int breakPoint = name.IndexOf(',');
            if (breakPoint > -1)    name = name.Substring(0, breakPoint);

            try
            {
                // Modes other than these three match no case and keep the initial White.
                switch (colorMode)
                {
                    case ClassColors.ColorMode.eDay: color = Day[name]; break;
                    case ClassColors.ColorMode.eNight: color = Night[name]; break;
                    case ClassColors.ColorMode.eDusk: color = Dusk[name]; break;
                }
            } catch (Exception ex)
            {
                // Sometimes the .s101 data contains a spelling mistake ("MAGD" rather than "MGND").
                ClassErrors.Write("Error0519", "ClassColors", string.Format(".GetColor {0} {1} using UINFO ... {2}", colorMode, name, ex.Message));
                // Uses the Day table in every mode; the Dusk and Night overrides do not touch
                // UINFO, so all three hold the same orange.
                return Day["UINFO"];
            }

            return color;
        }
        /// <summary>
        /// Same lookup as GetColor, but with no comma trimming and no catch, so an unknown token
        /// throws KeyNotFoundException to the caller.
        /// </summary>
        public Color GetBackColor(string name)
        {
            Color color = Color.White;

            switch (colorMode)
            {
                case ClassColors.ColorMode.eDay: color = Day[name]; break;
                case ClassColors.ColorMode.eNight: color = Night[name]; break;
                case ClassColors.ColorMode.eDusk: color = Dusk[name]; break;
            }

            return color;
        }
        /// <summary>
        /// Looks up the token like GetBackColor, so an unknown token throws, then applies
        /// ClassDisplay.encTransparency as the brush alpha. Every call returns a new brush, which
        /// the caller must dispose.
        /// </summary>
        public Brush GetSolidBrush(string name)
        {
            Color color = Color.White;

            switch (colorMode)
            {
                case ClassColors.ColorMode.eDay: color = Day[name]; break;
                case ClassColors.ColorMode.eNight: color = Night[name]; break;
                case ClassColors.ColorMode.eDusk: color = Dusk[name]; break;
            }

            // A negative encTransparency and exactly 1 both keep the colour's own alpha unchanged;
            // only values in between rescale it.
            if (ClassDisplay.encTransparency < 0)
            {
                return new SolidBrush(color);
            } 
            else if (ClassDisplay.encTransparency == 1)
            {
                return new SolidBrush(color);

            } else
            {
                // encTransparency is between 0 and 1 (0 = 100% transparent, 1 = 100% visible).
                int alpha = (byte)(ClassDisplay.encTransparency * 255);
                // Example: encTransparency 0.5 gives 0.5 × 255 = 127.5, and the byte cast
                // truncates it to 127. An encTransparency of 0 gives alpha 0, fully transparent.
                // Color.FromArgb replaces the stored alpha but keeps the red, green and blue
                // values.
                return new SolidBrush(Color.FromArgb(alpha, color));
            }
        }
        /// <summary>
        /// The alpha argument replaces the stored colour's alpha and must be 0 to 255, or
        /// Color.FromArgb throws ArgumentException. An unknown token throws KeyNotFoundException.
        /// The caller owns and disposes the returned pen.
        /// </summary>
        public Pen GetPen(string name, float width, int alpha)
        {
            switch (colorMode)
            {
                case ClassColors.ColorMode.eDay: return new Pen(Color.FromArgb(alpha, Day[name]), width);
                case ClassColors.ColorMode.eNight: return new Pen(Color.FromArgb(alpha, Night[name]), width);
                case ClassColors.ColorMode.eDusk: return new Pen(Color.FromArgb(alpha, Dusk[name]), width);
            }
            // Reached only for modes other than Day, Night and Dusk. It uses the Day colour with
            // its own alpha at width 1, ignoring both the width and alpha arguments.
            return new Pen(Day[name], 1);
        }
        /// <summary>
        /// Reverses GetColorKey by linear search: every Day token is converted and compared, so the
        /// cost grows with the table size. Codes are case-sensitive; for example "G" gives CHGRN
        /// and "g" gives CHGRF. When nothing matches, the result is an empty string.
        /// </summary>
        public string GetColorTokenFromKey(string colorKey)
        {
            /*
            Color Code    Descriptions
            0             Yellow(advertising information)
            1             Orange(planned route)
            2             Blue(passed route)
            3             Black(COL1)
            4             Dark grey(COL2)
            B             Black
            W             White
            =             Grey
            g             Light grey
            b             Brown
            G             Green
            R             Red
            Y             Yellow(to be used only to draw attention to data on LITYW)
            M             Strong magenta(to be used only to draw attention to navigational data)
            m             Pale magenta(routing)
            5             Orange(to be used only to draw attention to data)
            6             Grey, 50% transparent(coastline)
            7             Orange(cursor)
            8             Very pale blue area fill colour for deep water, deeper than deep contour
            9             Medium - deep pale blue area fill for water deeper than the safety contour
            a             Medium - shallow pale blue area fill for water shallower than the safety contour(from Amendment 5.0)
            c             Very shallow green area fill for water shallower than the shallow contour
            d             Green - brown area fill for the tidal zone
            e             Grey, pale outline(own - ship's safety contour)
            f             Grey, pale outline(other contours of the same type as the safety contour)
            &             Red, 50% transparent(highlight)
            h             Strog magenta(dangers)
            i             Cream area fill, land not built over
            j             Strong ochre(buildings etc.)
            k             Pale red
            l             Pale green
            n             Pale yellow
            o             Orange(added information)
            p             Highlight colour for missing data, with diagonal lines
            q             Black outline colour(for clarification of overwritten symbols)
            r             Brown outline colour(for clarification of overwritten symbols)
            s             Magenta(planned route)
            t             Black(past track)
            u             Bright green(for highest radar return)
            v             Dark green(for lowest radar return)
            w             Blue(AIS)
            x             Grey(future application)
            y             Grey(future application)
            z             Grey(future application)
            A             Grey(future application)
            C             Orange(0.5 mile and 1 mile bar)
            D             Faint depth numbers
            E             Black(Screen number FE)
            F             Black(Symbols, heading vectors, and scaled items)
            H             Grey(past track)
            I             Strong magenta(important features like traffic separation zones)
            J             Pale magenta(features in traffic separation zones)
            #             PNG only: Transparent(transparent pixels)
            K             White(panel background)
            L             Rimmed button colour
            N             Medium blue(pointer icons)
            O             Yellow
            P             Med.grey
            Q             Strong magenta
            S             Blue
            T             Green
            U             Red
            V             Magenta
            +             Orange
            */

            // https://s-100registry.org/metadata/dcs/colour_tokens_and_rgb_line_graphical.xml
            foreach (string key in Day.Keys)
            {
                // All tokens added by InitColors appear in GetColorKey's switch, and no two cases
                // share a code, so at most one token matches. The search logs no unknown-token
                // errors while Day holds only those tokens.
                if (GetColorKey(key) == colorKey) return key;
            }
            return "";
        }

        /// <summary>
        /// Maps a five-letter token to its one-character code from the table above; for example
        /// "DEPMD" gives "9" and "TRNSP" gives "#". Matching is exact and case-sensitive, so
        /// "chblk" is not found.
        /// </summary>
        public string GetColorKey(string colorToken)
        {
            switch(colorToken)
            {
                case "ADINF": return "0";
                case "APLRT": return "1";
                case "ARPAT": return "2";
                case "BKAJ1": return "3";
                case "BKAJ2": return "4";
                case "CHBLK": return "B";
                case "CHWHT": return "W";
                case "CHGRD": return "=";
                case "CHGRF": return "g";
                case "CHBRN": return "b";
                case "CHGRN": return "G";
                case "CHRED": return "R";
                case "CHYLW": return "Y";
                case "CHMGD": return "M";
                case "CHMGF": return "m";
                case "CHCOR": return "5";
                case "CSTLN": return "6";
                case "CURSR": return "7";
                case "DEPDW": return "8";
                case "DEPMD": return "9";
                case "DEPMS": return "a";
                case "DEPVS": return "c";
                case "DEPIT": return "d";
                case "DEPSC": return "e";
                case "DEPCN": return "f";
                case "DNGHL": return "&";
                case "ISDNG": return "h";
                case "LANDA": return "i";
                case "LANDF": return "j";
                case "LITRD": return "k";
                case "LITGN": return "l";
                case "LITYW": return "n";
                case "NINFO": return "o";
                case "NODTA": return "p";
                case "OUTLW": return "q";
                case "OUTLL": return "r";
                case "PLRTE": return "s";
                case "PSTRK": return "t";
                case "RADHI": return "u";
                case "RADLO": return "v";
                case "RESBL": return "w";
                case "RESGR": return "x";
                case "RES01": return "y";
                case "RES02": return "z";
                case "RES03": return "A";
                case "SCLBR": return "C";
                case "SNDG1": return "D";
                case "SNDG2": return "E";
                case "SHIPS": return "F";
                case "SYTRK": return "H";
                case "TRFCD": return "I";
                case "TRFCF": return "J";
                case "TRNSP": return "#";
                case "UIBCK": return "K";
                case "UIBDR": return "L";
                case "UIAFD": return "N";
                case "UIAFF": return "O";
                case "UINFD": return "P";
                case "UINFF": return "Q";
                case "UINFB": return "S";
                case "UINFG": return "T";
                case "UINFR": return "U";
                case "UINFM": return "V";
                case "UINFO": return "+";
            }
            // Unknown tokens end here; a null token also does, since a switch on a null string
            // matches no case. The empty result matches no code that the switch returns.
            ClassErrors.Write("Error0520", "ClassColors", string.Format(".GetColorKey ... colorToken '{0}' not found.", colorToken));
            return "";
        }
        /// <summary>
        /// Fills a palette with every token's base (day) colour. It uses Add, so the table must not
        /// already hold these tokens: a second call on the same table throws ArgumentException at
        /// the first duplicate.
        /// </summary>
        public void InitColors(SortedDictionary<string, Color> table)
        {
            // https://s-100registry.org/metadata/dcs/colour_tokens_and_rgb_line_graphical.xml
            table.Add("ADINF", Color.Yellow);
            table.Add("APLRT", Color.Orange);
            table.Add("ARPAT", Color.FromArgb(115, 185, 142));
            table.Add("BKAJ1", Color.Black);
            table.Add("BKAJ2", DarkGray);
            table.Add("CHBLK", Color.Black);
            table.Add("CHWHT", Color.White);
            table.Add("CHGRD", Color.FromArgb(100, 100, 100));
            table.Add("CHGRF", Color.FromArgb(150, 150, 150));
            table.Add("CHBRN", Color.FromArgb(174, 160, 82));
            table.Add("CHGRN", Color.Green);
            table.Add("CHRED", Color.Red);
            table.Add("CHYLW", Color.Yellow);
            table.Add("CHMGD", Color.DarkMagenta);
            table.Add("CHMGF", Color.Magenta);
            table.Add("CHCOR", Color.Orange);
            table.Add("CSTLN", Color.Gray);
            table.Add("CURSR", Color.Orange);
            table.Add("DEPDW", Color.White);
            table.Add("DEPMD", Color.FromArgb(184, 224, 244));
            table.Add("DEPMS", Color.FromArgb(152, 212, 236));
            table.Add("DEPVS", Color.FromArgb(168, 208, 153));
            table.Add("DEPIT", Color.FromArgb(115, 185, 142));
            table.Add("DEPSC", Color.FromArgb(100, 100, 100));
            table.Add("DEPCN", Color.FromArgb(150, 150, 150));
            table.Add("DNGHL", Color.Red);
            table.Add("ISDNG", Color.DarkMagenta);
            table.Add("LANDA", Color.FromArgb(203, 199, 131));
            table.Add("LANDF", Color.Chocolate);
            table.Add("LITRD", Color.Red);
            table.Add("LITGN", Color.Green);
            table.Add("LITYW", Color.Yellow);
            table.Add("NINFO", Color.Orange);
            table.Add("NODTA", Color.Gainsboro);
            table.Add("OUTLW", Color.Black);
            table.Add("OUTLL", Color.Brown);
            table.Add("PLRTE", Color.Red); 
            table.Add("PSTRK", Color.Black);
            table.Add("RADHI", Color.Green);
            table.Add("RADLO", Color.DarkGreen);
            table.Add("RESBL", Color.Blue);
            table.Add("RESGR", Color.Gray);
            table.Add("RES01", Color.Gray);
            table.Add("RES02", Color.Gray);
            table.Add("RES03", Color.Gray);
            table.Add("SCLBR", Color.Orange);
            table.Add("SNDG1", Color.Gray);
            table.Add("SNDG2", Color.Black);
            table.Add("SHIPS", Color.Black);
            table.Add("SYTRK", Color.Gray);
            table.Add("TRFCD", Color.DarkMagenta);
            table.Add("TRFCF", Color.Magenta);
            // Alpha 0 makes this fully transparent when drawn as stored; GetSolidBrush can replace
            // that alpha.
            table.Add("TRNSP", Color.FromArgb(0, 250, 250, 250));
            table.Add("UIBCK", Color.White);
            table.Add("UIBDR", Color.Gray);
            table.Add("UIAFD", Color.MediumBlue);
            table.Add("UIAFF", Color.Brown);
            table.Add("UINFD", Color.Gray);
            table.Add("UINFF", Color.Gray);
            table.Add("UINFB", Color.Blue);
            table.Add("UINFG", Color.Green);
            table.Add("UINFR", Color.Red);
            table.Add("UINFM", Color.Magenta);
            table.Add("UINFO", Color.Orange);
        }
        /// <summary>
        /// Must fill from InitColors first, so that the indexer assignments below replace existing
        /// base values. The listed tokens move from black to white or from white to black; every
        /// other token keeps its day colour.
        /// </summary>
        public void InitColorsNight()
        {
            InitColors(Night);

            // Override some values
            Night["CHBLK"] = Color.White;
            // CHBLK and CHWHT swap values here, and UIBCK below becomes black as well.
            Night["CHWHT"] = Color.Black;
            Night["DEPDW"] = Color.Black;
            Night["PSTRK"] = Color.White;
            Night["SCLBR"] = Color.White;
            Night["SNDG2"] = Color.White;
            Night["SHIPS"] = Color.White;
            Night["UIBCK"] = Color.Black;
        }
        /// <summary>
        /// Follows the same pattern as the Night palette, but CHWHT, DEPDW and UIBCK become the
        /// 50,50,50 grey instead of black. The tokens set to white match Night.
        /// </summary>
        public void InitColorsDusk()
        {
            InitColors(Dusk);

             // Dusk overrides
            Dusk["CHBLK"] = Color.White;
            Dusk["CHWHT"] = DarkGray;
            Dusk["DEPDW"] = DarkGray;
            Dusk["PSTRK"] = Color.White;
            Dusk["SCLBR"] = Color.White;
            Dusk["SNDG2"] = Color.White;
            Dusk["SHIPS"] = Color.White;
            Dusk["UIBCK"] = DarkGray;
        }
        /// <summary>
        /// Day is the base table with no overrides.
        /// </summary>
        public void InitColorsDay()
        {
            InitColors(Day);
        }
        /// <summary>
        /// Clearing first lets this run again without Add throwing on duplicate keys.
        /// </summary>
        public void InitDescriptions()
        {
            Description.Clear();

            Description.Add("ADINF", "Yellow, mariner's and manufacturer's added information");
            Description.Add("APLRT", "Orange, alternate planned route");
            Description.Add("ARPAT", "FromArgb(115, 185, 142), Blue-Green, ARPA target and vector");
            Description.Add("BKAJ1", "Black, black colour of black-adjust symbol");
            Description.Add("BKAJ2", "DarkGray, dark gray colour of black-adjust symbol");
            Description.Add("CHBLK", "Black, Black/White, general");
            Description.Add("CHWHT", "White, White/Black, general");
            Description.Add("CHGRD", "Grey, conspic general");
            Description.Add("CHGRF", "LightGray, faint general");
            Description.Add("CHBRN", "FromArgb(174, 160, 82), Brown, built-up land areas, etc");
            Description.Add("CHGRN", "Green, general - including buoys");
            Description.Add("CHRED", "Red, general - including buoys");
            Description.Add("CHYLW", "Yellow, general, including buoys");
            Description.Add("CHMGD", "DarkMagenta, conspic dangers, important magenta chart features");
            Description.Add("CHMGF", "Magenta, faint less important magenta chart features");
            Description.Add("CHCOR", "Orange, manual chart corrections made by the mariner");
            Description.Add("CSTLN", "Grey, conspic coastline (high water line), including wharf and dock faces");
            Description.Add("CURSR", "Orange, cursor, also mariner's EBLs and VRMs");
            Description.Add("DEPDW", "AliceBlue, Very pale blue area fill colour for deep water, depth greater than the deep contour selected by the mariner");
            Description.Add("DEPMD", "RGB(184, 224, 244), Pale-Blue, area fill for medium-deep water, deeper than the Safety Contour");
            Description.Add("DEPMS", "RGB(152, 212, 236), area fill for medium-shallow water, less than the Safety Contour");
            Description.Add("DEPVS", "RGB(168, 208, 153), area fill for very shallow water, less than the shallow contour");
            Description.Add("DEPIT", "RGB(115, 185, 142), area fill for the intertidal zone between the drying line and the high water line");
            Description.Add("DEPSC", "Grey, conspic own-ship's Safety Contour, selected by the mariner");
            Description.Add("DEPCN", "Grey, other depth contours");
            Description.Add("DNGHL", "Red, danger highlight symbol, applied by the mariner");
            Description.Add("ISDNG", "Magenta, conspic isolated danger, selected automatically by ECDIS depending on the Safety Contour selected by the mariner");
            Description.Add("LANDA", "RGB(203, 199, 131), area fill for land that is not built-over");
            Description.Add("LANDF", "Chocolate, conspic contrasting brown for land features (buildings, dykes etc.)");
            Description.Add("LITRD", "Red, light flares and sectors");
            Description.Add("LITGN", "Green, light flares and sectors");
            Description.Add("LITYW", "Yellow, light flares and sectors");
            Description.Add("NINFO", "Orange, navigator's information added to the chart by the mariner");
            Description.Add("NODTA", "LightGray, area for which there is no chart information");
            Description.Add("OUTLW", "Black, outline colour to clarify overwritten symbols on water areas");
            Description.Add("OUTLL", "Brown, outline colour to clarify overwritten symbols on land areas");
            Description.Add("PLRTE", "Red, conspic own-ship's planned route");
            Description.Add("PSTRK", "Black, Black/White, own-ship's past track from primary positioning system");
            Description.Add("RADHI", "Green, conspic high luminance radar colour for high echo intensity");
            Description.Add("RADLO", "DarkGreen, faint low luminance radar colour for low echo intensity");
            Description.Add("RESBL", "Blue, symbol, line or text colour reserved for AIS and VTS");
            Description.Add("RESGR", "Grey, symbol, line or text colour reserved for future applications");
            Description.Add("RES01", "Grey, symbol, line or text colour reserved for future applications");
            Description.Add("RES02", "Grey, symbol, line or text colour reserved for future applications");
            Description.Add("RES03", "Grey, symbol, line or text colour reserved for future applications");
            Description.Add("SCLBR", "Orange, white 1 mile vertical bar to give general impression of display scale");
            Description.Add("SNDG1", "Grey, soundings deeper than the mariner-selected Safety Depth");
            Description.Add("SNDG2", "Black, Black/White, dangerous soundings, equal to or less than the Safety Depth");
            Description.Add("SHIPS", "Black, Black/White, own-ship symbol or scaled shape, with velocity vectors");
            Description.Add("SYTRK", "Grey, own-ship's past track from secondary positioning system");
            Description.Add("TRFCD", "Magenta, conspic important traffic routeing features");
            Description.Add("TRFCF", "Magenta, less important routeing features");
            Description.Add("UIBCK", "White, White/Black, user interface background");
            Description.Add("UIBDR", "Grey, border to separate user interface from ECDIS chart display");
            Description.Add("UIAFD", "MediumBlue, area fill for use on user interface, water colour");
            Description.Add("UIAFF", "Brown, area fill for use on user interface, land colour");
            Description.Add("UINFD", "Grey, conspic conspic colour for limited amount of important text");
            Description.Add("UINFF", "Grey, normal colour for user interface text");
            Description.Add("UINFB", "Blue, colour for symbols, lines and text on the user interface");
            Description.Add("UINFG", "Green, colour for symbols, lines and text on the user interface");
            Description.Add("UINFR", "Red, colour for symbols, lines and text on the user interface");
            Description.Add("UINFM", "Magenta, colour for symbols, lines and text on the user interface");
            Description.Add("UINFO", "Orange, colour for symbols, lines and text on the user interface");
        }
    }
}
