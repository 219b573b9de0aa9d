/*
 * Keeps the loaded chart symbol library in three shared dictionaries, one per file type (SYM, LIN,
 * PAT), and draws a few special marks with it. Load() empties the dictionaries and then, for each
 * file in the common symbolization folder, calls Load(file); that call checks the file's name and
 * extension, reads the text, and passes it to ReadScript, which fills a new ClassSymbol and
 * configures it. The symbol is then added under its acronym. GetSymbol looks up one entry,
 * GetSymbols turns an object acronym into an ordered, duplicate-free list through AddSymbol, and
 * Replace swaps an entry that already exists. DrawContourDigits walks a contour's screen points
 * and places rotated depth labels through DrawDepth, while DrawBoundary traces an outline and its
 * holes with a dashed pen plus the symbol's own line. Every lookup returns null until Load() has
 * filled the dictionaries.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace MarinePlotter
{
    /// <summary>
    /// All state here is static, so every caller sees the same dictionaries, and a Load() or
    /// Replace from one place changes what every later lookup returns.
    /// </summary>
    public static class ClassSymbols
    {
        /// <summary>
        /// The larger bold font is only measured, never drawn: DrawContourDigits uses its text size
        /// to space labels, and DrawDepth uses it to size the box behind the digits.
        /// </summary>
        public static Font font10 = new System.Drawing.Font( FontFamily.GenericSerif, 12, FontStyle.Bold );
        /// <summary>
        /// The smaller font draws the depth digits themselves in DrawDepth.
        /// </summary>
        public static Font fontd  = new System.Drawing.Font( FontFamily.GenericSerif, 8 );

        public static SortedDictionary<string, ClassSymbol> defaultSymbols = new SortedDictionary<string, ClassSymbol>();
        /// <summary>
        /// Keyed by acronym with the default ordinal comparer, so lookups are case-sensitive;
        /// Load() fills these three by file type, and GetSymbol, Replace and SetSymbolTransparent
        /// read or change them.
        /// </summary>
        public static SortedDictionary<string, ClassSymbol> SymDictionary = new SortedDictionary<string, ClassSymbol>();
        public static SortedDictionary<string, ClassSymbol> LinDictionary = new SortedDictionary<string, ClassSymbol>();
        public static SortedDictionary<string, ClassSymbol> PatDictionary = new SortedDictionary<string, ClassSymbol>();

        /// <summary>
        /// These pens are created when the class is first used, so ClassColors.Colors must already
        /// answer GetColor at that moment or the type initializer fails.
        /// </summary>
        public static Pen penOrange = new Pen( ClassColors.Colors.GetColor( "UINFO" ), 3 );
        public static Pen penBlack  = new Pen( ClassColors.Colors.GetColor( "CHBLK" ) );
        public static Pen penWhite  = new Pen( ClassColors.Colors.GetColor( "CHWHT" ) );
        /// <summary>
        /// The one pen with a fixed system colour rather than a named palette colour.
        /// </summary>
        public static Pen penBlue   = new Pen( System.Drawing.Color.Blue );

        public static ClassSymbol GetNewObject()
        {
            // Returns null when NEWOBJ01 was not among the loaded SYM files.
            return GetSymbol( "NEWOBJ01", "SYM" );
        }

        public static ClassSymbol GetQuestionMark()
        {
            // Same lookup for QUESMRK1; DrawQuestionMark repeats it and logs an error when the
            // entry is missing.
            return GetSymbol( "QUESMRK1", "SYM" );
        }

        /// <summary>
        /// Only the type is case-folded, so "sym" and "SYM" both reach SymDictionary, while the
        /// acronym must match its stored key exactly; a null type throws from ToUpper.
        /// </summary>
        public static ClassSymbol GetSymbol( string acronym, string type )
        {
            switch( type.ToUpper() )
            {
                case "SYM":
                    // Checking ContainsKey before indexing turns a miss into the shared null
                    // return instead of the KeyNotFoundException the indexer would throw.
                    if( SymDictionary.ContainsKey( acronym ) )
                        return SymDictionary[ acronym ];
                    // A missing key breaks out to the null return below the switch.
                    break;

                case "LIN":
                    if( LinDictionary.ContainsKey( acronym ) )
                        return LinDictionary[ acronym ];
                    break;

                case "PAT":
                    if( PatDictionary.ContainsKey( acronym ) )
                        return PatDictionary[ acronym ];
                    break;

                default:
                    // Any type other than SYM, LIN or PAT returns null at once.
                    return null;
            }
            return null;
        }

        /// <summary>
        /// Builds the candidate list for one object acronym: each case names the library entries
        /// that may draw it, in a fixed order. AddSymbol drops any entry that is not loaded for the
        /// given type or is already in the list. An acronym with no case gives an empty list, apart
        /// from INFORM01 for SYM. For example, with type "SYM" and only ACHBRT07 and INFORM01
        /// loaded, "ACHBRT" yields [ACHBRT07, INFORM01].
        /// </summary>
        public static List<ClassSymbol> GetSymbols( string acronym, string type )
        {
            List<ClassSymbol> symbols = new List<ClassSymbol>();

            // Case labels are matched exactly, so the acronym has to be in upper case here, unlike
            // the type in GetSymbol.
            switch( acronym )
            {
                // Several cases share entries such as RESTRN01; because GetSymbol hands back the
                // stored object, the same ClassSymbol instance then sits in several returned
                // lists.
                case "ACHARE":
                    AddSymbol( symbols, "ACHARE02", type );
                    AddSymbol( symbols, "ACHARE51", type );
                    AddSymbol( symbols, "ACHRES51", type );
                    AddSymbol( symbols, "ACHRES61", type );
                    AddSymbol( symbols, "ACHRES71", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "ACHBRT":
                    AddSymbol( symbols, "ACHBRT07", type );
                    break;
                case "AIRARE":
                    AddSymbol( symbols, "AIRARE02", type );
                    break;
                case "BCNCAR":
                    AddSymbol( symbols, "BCNCAR01", type );
                    AddSymbol( symbols, "BCNCAR02", type );
                    AddSymbol( symbols, "BCNCAR03", type );
                    AddSymbol( symbols, "BCNCAR04", type );
                    AddSymbol( symbols, "BCNDEF13", type );
                    AddSymbol( symbols, "BCNGEN01", type );
                    AddSymbol( symbols, "BCNGEN03", type );
                    AddSymbol( symbols, "BCNLTC01", type );
                    AddSymbol( symbols, "BCNSTK02", type );
                    AddSymbol( symbols, "BCNTOW01", type );
                    break;
                case "BCNISD":
                    AddSymbol( symbols, "BCNISD21", type );
                    AddSymbol( symbols, "BCNGEN01", type );
                    AddSymbol( symbols, "BCNGEN03", type );
                    AddSymbol( symbols, "BCNLTC01", type );
                    AddSymbol( symbols, "BCNSTK02", type );
                    AddSymbol( symbols, "BNCTOW01", type );
                    break;
                case "BCNLAT":
                    AddSymbol( symbols, "BCNLAT15", type );
                    AddSymbol( symbols, "BCNLAT16", type );
                    AddSymbol( symbols, "BCNLAT21", type );
                    AddSymbol( symbols, "BCNLAT22", type );
                    AddSymbol( symbols, "BCNDEF13", type );
                    AddSymbol( symbols, "BCNGEN01", type );
                    AddSymbol( symbols, "BCNGEN03", type );
                    AddSymbol( symbols, "PRICKE03", type );
                    AddSymbol( symbols, "PRICKE04", type );
                    AddSymbol( symbols, "CAIRNS01", type );
                    AddSymbol( symbols, "CAIRNS11", type );
                    AddSymbol( symbols, "BCNSTK02", type );
                    AddSymbol( symbols, "BCNTOW01", type );
                    AddSymbol( symbols, "BCNLTC01", type );
                    AddSymbol( symbols, "CAIRNS01", type );
                    break;
                case "BCNSAW":
                    AddSymbol( symbols, "BCNGEN01", type );
                    AddSymbol( symbols, "BCNSAW13", type );
                    AddSymbol( symbols, "BCNSAW21", type );
                    AddSymbol( symbols, "BCNGEN03", type );
                    AddSymbol( symbols, "BCNSTK02", type );
                    AddSymbol( symbols, "BCNTOW01", type );
                    AddSymbol( symbols, "BCNLTC01", type );
                    break;
                case "BCNSPP":
                    AddSymbol( symbols, "BCNSPP13", type );
                    AddSymbol( symbols, "BCNSPP21", type );
                    AddSymbol( symbols, "BCNGEN01", type );
                    AddSymbol( symbols, "BCNGEN03", type );
                    AddSymbol( symbols, "NOTBRD11", type );
                    AddSymbol( symbols, "CAIRNS01", type );
                    AddSymbol( symbols, "CAIRNS11", type );
                    AddSymbol( symbols, "BCNSTK02", type );
                    AddSymbol( symbols, "BCNTOW01", type );
                    AddSymbol( symbols, "BCNLTC01", type );
                    AddSymbol( symbols, "CAIRNS01", type );
                    break;
                case "BERTHS":
                    AddSymbol( symbols, "BRTHNO01", type );
                    break;
                case "BOYCAR":
                    AddSymbol( symbols, "BOYDEF03", type );
                    AddSymbol( symbols, "BOYCAR01", type );
                    AddSymbol( symbols, "BOYCAR02", type );
                    AddSymbol( symbols, "BOYCAR03", type );
                    AddSymbol( symbols, "BOYCAR04", type );
                    AddSymbol( symbols, "BOYGEN01", type );
                    AddSymbol( symbols, "BOYCON01", type );
                    AddSymbol( symbols, "BOYCAN01", type );
                    AddSymbol( symbols, "BOYSPH01", type );
                    AddSymbol( symbols, "BOYPIL01", type );
                    AddSymbol( symbols, "BOYSPR01", type );
                    AddSymbol( symbols, "BOYBAR01", type );
                    AddSymbol( symbols, "BOYSUP01", type );
                    break;
                case "BOYINB":
                    AddSymbol( symbols, "BOYINB01", type );
                    AddSymbol( symbols, "BOYMOR11", type );
                    break;
                case "BOYISD":
                    AddSymbol( symbols, "BOYISD12", type );
                    AddSymbol( symbols, "BOYGEN03", type );
                    AddSymbol( symbols, "BOYCON01", type );
                    AddSymbol( symbols, "BOYCAN01", type );
                    AddSymbol( symbols, "BOYSPH01", type ); 
                    AddSymbol( symbols, "BOYPIL01", type );
                    AddSymbol( symbols, "BOYSPR01", type );
                    AddSymbol( symbols, "BOYBAR01", type );
                    AddSymbol( symbols, "BOYSUP01", type );
                    break;
                case "BOYLAT":
                    AddSymbol( symbols, "BOYDEF03", type );
                    AddSymbol( symbols, "BOYLAT13", type );
                    AddSymbol( symbols, "BOYLAT14", type );
                    AddSymbol( symbols, "BOYLAT23", type );
                    AddSymbol( symbols, "BOYLAT24", type );
                    AddSymbol( symbols, "BOYGEN03", type );
                    AddSymbol( symbols, "BOYCON01", type );
                    AddSymbol( symbols, "BOYCAN01", type );
                    AddSymbol( symbols, "BOYSPH01", type );
                    AddSymbol( symbols, "BOYPIL01", type );
                    AddSymbol( symbols, "BOYSPR01", type );
                    AddSymbol( symbols, "BOYBAR01", type );
                    AddSymbol( symbols, "BOYSUP01", type );
                    break;
                case "BOYSAW":
                    AddSymbol( symbols, "BOYSAW12", type );
                    AddSymbol( symbols, "BOYGEN03", type );
                    AddSymbol( symbols, "BOYSPH01", type );
                    AddSymbol( symbols, "BOYPIL01", type );
                    AddSymbol( symbols, "BOYSPR01", type );
                    AddSymbol( symbols, "BOYBAR01", type );
                    AddSymbol( symbols, "BOYSUP01", type );
                    break;
                case "BOYSPP":
                    AddSymbol( symbols, "BOYSPP11", type );
                    AddSymbol( symbols, "BOYSPP15", type );
                    AddSymbol( symbols, "BOYSPP25", type );
                    AddSymbol( symbols, "BOYSPP35", type );
                    AddSymbol( symbols, "BOYGEN03", type );
                    AddSymbol( symbols, "BOYCON01", type );
                    AddSymbol( symbols, "BOYCAN01", type );
                    AddSymbol( symbols, "BOYSPH01", type );
                    AddSymbol( symbols, "BOYPIL01", type );
                    AddSymbol( symbols, "BOYSPR01", type );
                    AddSymbol( symbols, "BOYBAR01", type );
                    AddSymbol( symbols, "BOYSUP01", type );
                    AddSymbol( symbols, "BOYSUP02", type );
                    AddSymbol( symbols, "BOYSUP03", type );
                    break;
                case "BUAARE":
                    AddSymbol( symbols, "BUAARE02", type );
                    break;
                case "BUISGL":
                    AddSymbol( symbols, "BUISGL01", type );
                    AddSymbol( symbols, "POSGEN03", type );
                    AddSymbol( symbols, "BUIREL01", type );
                    AddSymbol( symbols, "BUIREL04", type );
                    AddSymbol( symbols, "BUIREL05", type );
                    AddSymbol( symbols, "BUIREL13", type );
                    AddSymbol( symbols, "BUIREL14", type );
                    AddSymbol( symbols, "BUIREL15", type );
                    AddSymbol( symbols, "TNKCON02", type );
                    AddSymbol( symbols, "TNKCON12", type );
                    AddSymbol( symbols, "BUISGL11", type );
                    break;
                case "BRIDGE":
                    AddSymbol( symbols, "BRIDGE01", type );
                    break;
                case "CBLARE":
                    AddSymbol( symbols, "ABLARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "CGUSTA":
                    AddSymbol( symbols, "CGUSTA02", type );
                    break;
                case "CHKPNT":
                    AddSymbol( symbols, "POSGEN04", type );
                    break;
                case "CRANES":
                    AddSymbol( symbols, "CRANES01", type );
                    break;
                case "CONVRY":
                    AddSymbol( symbols, "RACNSP01", type );
                    break;
                case "CTNARE":
                    AddSymbol( symbols, "CTNARE51", type );
                    AddSymbol( symbols, "CHINFO06", type );
                    break;
                case "CTRPNT":
                    AddSymbol( symbols, "POSGEN04", type );
                    break;
                case "CTSARE":
                    AddSymbol( symbols, "CHINFO07", type );
                    break;
                case "CURENT":
                    AddSymbol( symbols, "CURDEF01", type );
                    AddSymbol( symbols, "CURENT01", type );
                    break;
                case "DAMCON":
                    AddSymbol( symbols, "CHINFO06", type );
                    break;
                case "DAYMAR":
                    AddSymbol( symbols, "DAYSQR01", type );
                    AddSymbol( symbols, "DAYSQR21", type );
                    AddSymbol( symbols, "DAYTRI01", type );
                    AddSymbol( symbols, "DAYTRI21", type );
                    AddSymbol( symbols, "DAYTRI05", type );
                    AddSymbol( symbols, "DAYTRI25", type );
                    break;
                case "DISMAR":
                    AddSymbol( symbols, "DISMAR03", type );
                    AddSymbol( symbols, "DISMAR04", type );
                    break;
                case "DMPGRD":
                    AddSymbol( symbols, "CHINFO07", type );
                    AddSymbol( symbols, "INFARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "DWRTPT":
                    AddSymbol( symbols, "DWRTPT51", type );
                    AddSymbol( symbols, "DWRUTE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    AddSymbol( symbols, "TSSLPT51", type );
                    break;
                case "FAIRWY":
                    AddSymbol( symbols, "FAIRWY51", type );
                    AddSymbol( symbols, "FAIRWY52", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "FERYRT":
                    AddSymbol( symbols, "FRYARE51", type );
                    AddSymbol( symbols, "FRYARE52", type );
                    break;
                case "FOGSIG":
                    AddSymbol( symbols, "FOGSIG01", type );
                    break;
                case "FORSTC":  
                    AddSymbol( symbols, "FORSTC01", type );
                    AddSymbol( symbols, "FORSTC11", type );
                    break;
                case "FSHFAC":
                    AddSymbol( symbols, "FSHHAV01", type );
                    AddSymbol( symbols, "FSHFAC02", type );
                    AddSymbol( symbols, "FSHFAC03", type );
                    break;
                case "FSHGRD":
                    AddSymbol( symbols, "FSHGRD01", type );
                    break;
                case "GATCON":
                    AddSymbol( symbols, "GATCON03", type );
                    AddSymbol( symbols, "GATCON04", type );
                    break;
                case "HRBFAC":
                    AddSymbol( symbols, "CHINO07", type );
                    AddSymbol( symbols, "HRBFAC09", type );
                    AddSymbol( symbols, "SMCFAC02", type );
                    AddSymbol( symbols, "ROLROL01", type );
                    break;
                case "HULKES":
                    AddSymbol( symbols, "HULKES01", type );
                    break;
                case "ICNARE":
                    AddSymbol( symbols, "CHINFO07", type );
                    AddSymbol( symbols, "INFARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "ISTZNE":
                    AddSymbol( symbols, "ITZARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "LIGHTS":
                    AddSymbol( symbols, "LIGHTS05", type );
                    AddSymbol( symbols, "LIGHTS11", type );
                    AddSymbol( symbols, "LIGHTS12", type );
                    AddSymbol( symbols, "LIGHTS13", type );
                    AddSymbol( symbols, "LIGHTS81", type );
                    AddSymbol( symbols, "LIGHTS82", type );
                    // QUESMRK1 here is the same stored entry that GetQuestionMark and
                    // DrawQuestionMark look up.
                    AddSymbol( symbols, "QUESMRK1", type );
                    break;
                case "LITFLT":
                    AddSymbol( symbols, "LITFLT01", type );
                    AddSymbol( symbols, "LITVEL01", type );
                    break;
                case "LNDARE":
                    AddSymbol( symbols, "LNDARE01", type );
                    break;
                case "LNDELV":
                    AddSymbol( symbols, "POSGEN04", type );
                    break;
                case "LNDMRK":
                    AddSymbol( symbols, "BUIREL13", type );
                    AddSymbol( symbols, "BUIREL15", type );
                    AddSymbol( symbols, "CAIRNS01", type );
                    AddSymbol( symbols, "CAIRNS11", type );
                    AddSymbol( symbols, "CHIMNY01", type );
                    AddSymbol( symbols, "CHIMNY11", type );
                    AddSymbol( symbols, "DOMES001", type );
                    AddSymbol( symbols, "DOMES011", type );
                    AddSymbol( symbols, "DSHAER01", type );
                    AddSymbol( symbols, "DSHAER11", type );
                    AddSymbol( symbols, "FLGSTF01", type );
                    AddSymbol( symbols, "FLASTK01", type );
                    AddSymbol( symbols, "FLASTK11", type );
                    AddSymbol( symbols, "MONUMT02", type );
                    AddSymbol( symbols, "MONUMT12", type );
                    AddSymbol( symbols, "MSTCON04", type );
                    AddSymbol( symbols, "POSGEN01", type );
                    AddSymbol( symbols, "POSGEN03", type );
                    AddSymbol( symbols, "RASCAN11", type );
                    AddSymbol( symbols, "TOWERS01", type );
                    AddSymbol( symbols, "TOWERS03", type );
                    AddSymbol( symbols, "WIMCON11", type );
                    AddSymbol( symbols, "WNDMIL12", type );
                    break;
                case "LNDRGN":
                    AddSymbol( symbols, "POSGEN04", type );
                    break;
                case "LOCMAG":
                    AddSymbol( symbols, "LOCMAG01", type );
                    AddSymbol( symbols, "LOCMAG51", type );
                    break;
                case "LOGPON":
                    AddSymbol( symbols, "FLTHAZ02", type );
                    break;
                case "M_NSYS":
                    AddSymbol( symbols, "DIRBOYA1", type );
                    AddSymbol( symbols, "DIRBOYA2", type );
                    AddSymbol( symbols, "DIRBOY01", type );
                    break;
                case "MAGVAR":
                    AddSymbol( symbols, "MAGVAR01", type );
                    AddSymbol( symbols, "MAGVAR51", type );
                    break;
                case "MIPARE":
                    AddSymbol( symbols, "CHINFO07", type );
                    AddSymbol( symbols, "CTYARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "MORFAC":
                    AddSymbol( symbols, "BOYMOR01", type );
                    AddSymbol( symbols, "BOYMOR03", type );
                    AddSymbol( symbols, "BOYMOR11", type );
                    AddSymbol( symbols, "MORFAC03", type );
                    AddSymbol( symbols, "MORFAC04", type );
                    AddSymbol( symbols, "PILPNT02", type );
                    break;
                case "NEWOBJ":
                    // The same stored entry that GetNewObject returns.
                    AddSymbol( symbols, "NEWOBJ01", type );
                    break;
                case "OBSTRN":
                    AddSymbol( symbols, "ACHARE02", type );
                    AddSymbol( symbols, "FOULGND1", type );
                    AddSymbol( symbols, "FLTHAZ02", type );
                    AddSymbol( symbols, "OBSTRN06", type );
                    break;
                case "OSPARE":
                    AddSymbol( symbols, "CTYARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "OSPPLF":
                    AddSymbol( symbols, "OFSPLF01", type );
                    break;
                case "PILBOP":
                    AddSymbol( symbols, "PILBOP02", type );
                    break;
                case "PILPNT":
                    AddSymbol( symbols, "PILPNT02", type );
                    break;
                case "PIPARE":
                    AddSymbol( symbols, "CHINFO07", type );
                    AddSymbol( symbols, "INFARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "PRCARE":
                    AddSymbol( symbols, "FLASTK01", type );
                    AddSymbol( symbols, "FLASTK11", type );
                    AddSymbol( symbols, "INFARE51", type );
                    AddSymbol( symbols, "PRDINS02", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    AddSymbol( symbols, "TMBYRD01", type );
                    AddSymbol( symbols, "TNKCON02", type );
                    AddSymbol( symbols, "TNKCON12", type );
                    AddSymbol( symbols, "WIMCON01", type );
                    AddSymbol( symbols, "WIMCON11", type );
                    break;
                case "PRDARE":
                    AddSymbol( symbols, "RFNERY11", type );
                    AddSymbol( symbols, "TNKFRM11", type );
                    AddSymbol( symbols, "WNDFRM61", type );
                    AddSymbol( symbols, "QUARRY01", type ); 
                    AddSymbol( symbols, "FRNERY01", type );
                    AddSymbol( symbols, "RFNERY01", type );
                    AddSymbol( symbols, "TMBYRD01", type );
                    AddSymbol( symbols, "TNKFRM01", type );
                    AddSymbol( symbols, "WNDFRM51", type );
                    break;
                case "PYLONS":
                    AddSymbol( symbols, "POSGEN03", type );
                    break;
                case "RADRFL":
                    AddSymbol( symbols, "RADRFL03", type );
                    break;
                case "RADSTA":
                    AddSymbol( symbols, "POSGEN01", type );
                    AddSymbol( symbols, "RDOSTA01", type );
                    break;
                case "RCTLPT":
                    AddSymbol( symbols, "RTLDEF51", type );
                    AddSymbol( symbols, "RTLLPT52", type );
                    break;
                case "RDOCAL":
                    AddSymbol( symbols, "RCLDEF01", type );
                    AddSymbol( symbols, "RDOCAL02", type );
                    AddSymbol( symbols, "RDOCAL03", type );
                    break;
                case "RDOSAT":
                    AddSymbol( symbols, "RDOSTA02", type );
                    AddSymbol( symbols, "DFRSTA01", type );
                    break;
                case "RCTRC":
                    AddSymbol( symbols, "RECTRC55", type );
                    AddSymbol( symbols, "RECTRC56", type );
                    AddSymbol( symbols, "RECTRC57", type );
                    AddSymbol( symbols, "RECTRC58", type );
                    break;
                case "RETRFL":
                    AddSymbol( symbols, "RETRFL01", type );
                    break;
                case "RESARE":
                    AddSymbol( symbols, "ESSARE01", type );
                    AddSymbol( symbols, "PSSARE01", type );
                    break;
                case "RSCSTA":
                    AddSymbol( symbols, "RSCSTA02", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    break;
                case "RTPBCN":
                    AddSymbol( symbols, "RTPBCN02", type );
                    break;
                case "SILTNK":
                    AddSymbol( symbols, "SILBUI01", type );
                    AddSymbol( symbols, "SILBUI11", type );
                    AddSymbol( symbols, "TNKCON02", type );
                    AddSymbol( symbols, "TNKCON12", type );
                    AddSymbol( symbols, "TOWERS01", type );
                    AddSymbol( symbols, "TOWERS02", type );
                    AddSymbol( symbols, "TOWERS03", type );
                    AddSymbol( symbols, "TOWERS12", type );
                    break;
                case "SISTAT":
                    AddSymbol( symbols, "SISTAT02", type );
                    break;
                case "SISTAW":
                    AddSymbol( symbols, "SISTAT02", type );
                    break;
                case "SLCONS":
                    AddSymbol( symbols, "MORFAC03", type );
                    AddSymbol( symbols, "SLCONS03", type );
                    break;
                case "SLOGRD":
                    AddSymbol( symbols, "HILTOP01", type );
                    break;
                case "SLOTOP":
                    AddSymbol( symbols, "HILTOP01", type );
                    AddSymbol( symbols, "HILTOP11", type );
                    break;
                case "SMCFAC":
                    AddSymbol( symbols, "SMCFAC02", type );
                    break;
                case "SNDWAV":
                    AddSymbol( symbols, "SNDWAV02", type );
                    break;
                case "SPRING":
                    AddSymbol( symbols, "SPRING02", type );
                    break;
                case "SPLARE":
                    AddSymbol( symbols, "CHINFO06", type );
                    AddSymbol( symbols, "CTYARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "SUBTLN":
                    AddSymbol( symbols, "CTYARE51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "SWPARE":
                    AddSymbol( symbols, "SWPARE51", type );
                    break;
                case "TOPMAR":
                    AddSymbol( symbols, "TOPMAR01", type );
                    break;
                case "TSSLPT":
                    AddSymbol( symbols, "CTNARE51", type );
                    AddSymbol( symbols, "TSSLPT51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "TSSRON":
                    AddSymbol( symbols, "TSSRON51", type );
                    AddSymbol( symbols, "RESTRN01", type );
                    break;
                case "TWRTPT":
                    AddSymbol( symbols, "TWRTPT52", type );
                    AddSymbol( symbols, "TWRTPT53", type );
                    break;
                case "VEGATN":
                    AddSymbol( symbols, "TREPNT04", type );
                    AddSymbol( symbols, "TREPNT05", type );
                    break;
                case "WATTUR":
                    AddSymbol( symbols, "WATTUR02", type );
                    break;
                case "WEDKLP":
                    AddSymbol( symbols, "WEDKLP03", type );
                    break;
                case "UWTROC":
                    AddSymbol( symbols, "DANGER01", type );
                    AddSymbol( symbols, "DANGER02", type );
                    AddSymbol( symbols, "DANGER03", type );
                    AddSymbol( symbols, "ISODGR01", type );
                    AddSymbol( symbols, "OBSTRN06", type );
                    AddSymbol( symbols, "UWTROC03", type );
                    AddSymbol( symbols, "UWTROC04", type );
                    break;
                case "WRECKS":
                    AddSymbol( symbols, "DANGER01", type );
                    AddSymbol( symbols, "DANGER02", type );
                    AddSymbol( symbols, "DANGER03", type );
                    AddSymbol( symbols, "FOULGND1", type );
                    AddSymbol( symbols, "ISODGR01", type );
                    AddSymbol( symbols, "WRECKS01", type );
                    AddSymbol( symbols, "WRECKS04", type );
                    AddSymbol( symbols, "WRECKS05", type );
                    break;
                case "":
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    AddSymbol( symbols, "", type );
                    break;
            }

            // All data sets include the INFORM01 symbol

            if( type == "SYM" )
                AddSymbol( symbols, "INFORM01", "SYM" );

            // Entries above were looked up with the caller's type through GetSymbol's
            // case-folding, but the INFORM01 step compares type to "SYM" exactly, so a caller
            // passing "sym" gets the matching entries without INFORM01.
            return symbols;
        }

        /// <summary>
        /// Labels one depth contour with the depth text along its screen polyline. Each segment
        /// from the previous point to the next is treated as vertical, horizontal or sloped. A
        /// label is considered only when the segment end has moved far enough from the last
        /// accepted point: the font10 text height, width or diagonal respectively. It is then drawn
        /// at the segment start, rotated to run along the segment.
        /// </summary>
        public static void DrawContourDigits( Graphics g, ClassVector vector, string depth )
        {
            // A null vector, a null point array or fewer than two points draw nothing and return
            // quietly.
            if( vector == null )
                return;

            int i = 0;
            int count;
            // MIN_DIST is the screen spacing used to count how many label slots a segment holds;
            // any segment shorter than 200 counts zero slots.
            float MIN_DIST = 200;

            PointF[] points = vector.GetGraphicPoints();
            if( points == null )
                return;

            count = points.Length;
            // A single point forms no segment, so there is nothing to label.
            if( count < 2 )
                return;

            // The first point seeds last and both spacing anchors; the loop starts at the second
            // point, and each label goes at the start of its segment.
            PointF last = points[ i++ ];
            float x0, y0;

            // The contour anchor is kept separately from the spacing anchor; the spacing anchor is
            // what every branch tests first.
            float xContourDrawn = last.X;
            float yContourDrawn = last.Y;
            float xLastDrawn = last.X;
            float yLastDrawn = last.Y;
            float angle;
            // Measured once per call, since the depth string and font do not change inside the
            // loop.
            SizeF size = g.MeasureString( depth, font10 );
            // The text's diagonal is the spacing threshold for sloped segments; a 30 by 18 measure
            // gives about 35.
            double lineLength = Math.Sqrt( ( size.Width * size.Width ) + ( size.Height * size.Height ) );

            for( ; i < count; i++ )
            {
                PointF p = points[ i ];
                // Signed and measured from the previous point, so their signs set the label
                // direction.
                double distx = ( p.X - last.X );
                double disty = ( p.Y - last.Y );
                // Absolute offsets from the spacing anchor, not from the previous point, so
                // spacing can build up across several short segments.
                double distxLastDrawn = Math.Abs( p.X - xLastDrawn );
                double distyLastDrawn = Math.Abs( p.Y - yLastDrawn );

                // Labels are drawn at the segment start, never at p.
                x0 = last.X;
                y0 = last.Y;

                // The test is an exact zero comparison, so a segment with any horizontal offset at
                // all goes to the sloped branch instead.
                if( distx == 0 )    // Line is vertical so rotate 90 degrees
                {
                    // The anchor moves as soon as this spacing test passes, whether or not a label
                    // is drawn below, so the next label is measured from here.
                    if( distyLastDrawn >= size.Height )
                    {
                        xLastDrawn = p.X;
                        yLastDrawn = p.Y;

                        // Slot count from segment length: disty 600 gives 3 slots and 600 / 3 =
                        // 200 per slot, so 0 < 3 < 600 and 200 > 0 hold and the label is drawn at
                        // 90 degrees.
                        int numberOfDrawnContours = ( int ) ( Math.Abs( disty ) / MIN_DIST );
                        if( numberOfDrawnContours == 0 )
                            numberOfDrawnContours = 1;
                        int numberOfContoursInLine = ( int ) ( disty / numberOfDrawnContours );
                        if( numberOfDrawnContours == 1 )
                            numberOfContoursInLine = ( int ) ( distx / 2 );

                        if( disty > 0 )
                        {
                            // Screen y grows downward and positive rotation turns clockwise, so 90
                            // degrees makes the text read downward along the segment.
                            angle = 90;
                            if( ( 0 < numberOfDrawnContours ) && ( numberOfDrawnContours < Math.Abs( disty ) ) && ( numberOfContoursInLine > 0 ) )
                                DrawDepth( g, depth, angle, x0, y0 );
                        }
                        else
                        {
                            angle = 270;
                            if( ( 0 < numberOfDrawnContours ) && ( numberOfDrawnContours < Math.Abs( disty ) ) && ( numberOfContoursInLine > 0 ) )
                                DrawDepth( g, depth, angle, x0, y0 );
                        }

                    }
                }
                else if( disty == 0 )   // Line is horizontal so rotate digits 0 degrees
                {
                    // Same anchor rule as the vertical branch, using the text width as the
                    // spacing.
                    if( distxLastDrawn >= size.Width )
                    {
                        xLastDrawn = p.X;
                        yLastDrawn = p.Y;

                        // Example: distx 300 gives 0 slots, raised to 1, so numberOfContoursInLine
                        // becomes 300 / 2 = 150; 150 < 300 and 150 > 0, so the label is drawn at 0
                        // degrees.
                        int numberOfDrawnContours = ( int ) ( Math.Abs( distx ) / MIN_DIST );
                        if( numberOfDrawnContours == 0 )
                            numberOfDrawnContours = 1;
                        int numberOfContoursInLine = ( int ) ( distx / numberOfDrawnContours );
                        if( numberOfDrawnContours == 1 )
                            numberOfContoursInLine = ( int ) ( distx / 2 );

                        if( distx > 0 )
                        {
                            angle = 0;
                            if( numberOfContoursInLine < Math.Abs( distx ) && ( numberOfContoursInLine > 0 ) )
                                DrawDepth( g, depth, angle, x0, y0 );
                        }
                        else
                        {
                            // 180 degrees turns the text over so it runs leftward along the
                            // segment.
                            angle = 180;
                            if( numberOfContoursInLine < Math.Abs( distx ) && ( numberOfContoursInLine > 0 ) )
                                DrawDepth( g, depth, angle, x0, y0 );
                        }
                    }
                }
                else if( Math.Sqrt( (distxLastDrawn * distxLastDrawn) + (distyLastDrawn * distyLastDrawn) ) >= lineLength )
                {
                    // Sloped segments use the text's diagonal as spacing, measured as the
                    // straight-line distance from the anchor.
                    xLastDrawn = p.X;
                    yLastDrawn = p.Y;

                    // Never zero here, because both distx and disty are nonzero in this branch.
                    double length = Math.Sqrt( distx * distx + disty * disty );
                    double sine = disty / length;
                    double cosine = distx / length;
                    // Asin covers only -90 to 90 degrees, the rightward directions; mirroring with
                    // 180 - angle for leftward segments covers the rest. Example: (0,0) to
                    // (-300,-400) has length 500 and sine -0.8, asin gives about -53.13, and 180 -
                    // (-53.13) = 233.13 degrees.
                    angle = ( float ) ( Math.Asin( sine ) * 180 / Math.PI );
                    // For that 500 unit segment this gives 2 slots.
                    int numberOfDrawnContours = ( int ) ( Math.Abs( length ) / MIN_DIST );
                    if( distx < 0 )
                        angle = 180 - angle;

                    // Holds for every segment of at least 200 units, because the slot count is
                    // then at least 1 and always below the length; shorter segments go to the else
                    // branch.
                    if( ( 0 < numberOfDrawnContours) && ( numberOfDrawnContours < Math.Abs( length ) ) )
                    {
                        // Step of MIN_DIST along the segment, split per axis, where either part
                        // can be negative; continuing the example, xval = -0.6 * 200 = -120 and
                        // yval = -0.8 * 200 = -160.
                        float xval = ( float ) ( cosine * MIN_DIST );
                        float yval = ( float ) ( sine * MIN_DIST );

                        // The cast truncates toward zero, so 500 / -120 = -4.17 becomes -4 and 500
                        // / -160 = -3.125 becomes -3; a zero result is raised to 1 so that the
                        // next division never divides by zero.
                        int xDistBetweenContours = ( int ) ( length / xval );
                        if( xDistBetweenContours == 0 ) 
                            xDistBetweenContours = 1; 

                        int yDistBetweenContours = ( int ) ( length / yval );
                        if( yDistBetweenContours == 0 ) 
                            yDistBetweenContours = 1; 

                        // In the example this gives 500 / -4 = -125 and 500 / -3 = -166, so the
                        // last branch below draws at 233.13 degrees.
                        int xNumberOfContoursInLine = ( int ) ( length / xDistBetweenContours );
                        if( xDistBetweenContours == 1 )
                            xNumberOfContoursInLine /= 2;

                        int yNumberOfContoursInLine = ( int ) ( length / yDistBetweenContours );
                        if( yDistBetweenContours == 1 )
                            yNumberOfContoursInLine /= 2;

                        // The four branches cover each combination of nonzero signs; when either
                        // count is zero, none of them draws.
                        if( xNumberOfContoursInLine > 0 && yNumberOfContoursInLine > 0 )
                        {
                            DrawDepth( g, depth, angle, x0, y0 );
                        }
                        else if( xNumberOfContoursInLine > 0 && yNumberOfContoursInLine < 0 )
                        {
                            DrawDepth( g, depth, angle, x0, y0 );
                        }
                        else if( xNumberOfContoursInLine < 0 && yNumberOfContoursInLine > 0 )
                        {
                            DrawDepth( g, depth, angle, x0, y0 );
                        }
                        else if( xNumberOfContoursInLine < 0 && yNumberOfContoursInLine < 0 )
                        {
                            DrawDepth( g, depth, angle, x0, y0 );
                        }
                    }
                    else
                    {
                        // If the line is really long AND the contour is too close to the previous contour I have to draw digits too

                        float currentx = x0 - xContourDrawn;
                        float currenty = y0 - yContourDrawn;
                        double currentLength = Math.Sqrt( currentx * currentx + currenty * currenty );
                        if( ( 0 < numberOfDrawnContours ) && ( numberOfDrawnContours < Math.Abs( currentLength ) ) && ( 1 < i ) && ( i < count - 2 ) )
                        {
                            // Using the points before and after the contour (and the contour itself) I get the angle
                            float xp = points[ i - 1 ].X;
                            float yp = points[ i - 1 ].Y;
                            float xc = points[ i + 1 ].X;
                            float yc = points[ i + 1 ].Y;
                            float deltax = xp - xc;
                            float deltay = yp - yc;
                            double lengthOfNewLine = Math.Sqrt( ( deltax * deltax ) + ( deltay * deltay ) );
                            angle = ( float ) ( Math.Asin( deltay / lengthOfNewLine ) * 180 / Math.PI );
                            if( deltax < 0 )
                                angle = 180 - angle;
                            angle += 180;
                            angle = angle % 360;

                            DrawDepth( g, depth, angle, x0, y0 );
                            xContourDrawn = x0;
                            yContourDrawn = y0;
                        }
                    }
                }

                // last always moves to p, even when no label was drawn, so each segment is
                // measured from its true start while spacing is measured from the anchor.
                last = p;
            }
        }

        /// <summary>
        /// Draw a Shapefile Boundary with a dashed line and a symbol using a specified symbol
        /// </summary>
        public static void DrawBoundary( Graphics g, ClassVector vector, ClassSymbol symbol )
        {
            int i = 0;

            // A missing symbol is logged before returning; a missing vector or too few points
            // return without logging.
            if( symbol == null )
            {
                ClassErrors.Write( "Error0614", "ClassSymbols", ",DrawBoundary ... symbol undefined" );
                return;
            }

            if( vector == null )
                return;

            // The points come from the vector's own List passed in explicitly, and the holes below
            // are read the same way from each hole's List.
            PointF[] points = vector.GetGraphicPoints( vector.List );

            if( points == null )
                return;

            int count = points.Length;
            if( count < 2 )
                return;

            // One dashed pen serves the outer ring and every hole, and the using block disposes it
            // on every exit, including the early return when there are no holes.
            using( Pen pen = new Pen( ClassColors.Colors.GetColor( "NODTA" ), 1 ) )
            {
                pen.DashStyle = DashStyle.Dash;

                PointF last = points[ i++ ];

                // The plot control's client size bounds the culling test, so formMarinePlotter and
                // its plot must exist before this is called.
                int Width = ClassForms.formMarinePlotter.plot.ClientRectangle.Width;
                int Height = ClassForms.formMarinePlotter.plot.ClientRectangle.Height;

                for( ; i < count; i++ )
                {
                    PointF p = points[ i ];
                    PointF v1, v2;

                    // Copies of the segment ends, handed to DrawSymbolicLine once the plain line
                    // is drawn.
                    v1 = last;
                    v2 = p;

                    // A segment is skipped only when both ends lie past the same edge: (-10,5) to
                    // (-3,50) is skipped, but (-10,5) to (20,5) is drawn and left to clipping.
                    if( last.X < 0 && p.X < 0 ||
                        last.Y < 0 && p.Y < 0 ||
                        last.X > Width && p.X > Width ||
                        last.Y > Height && p.Y > Height )
                    {
                        // last still moves on, so the next segment starts at the right point.
                        last = p;
                        continue;
                    }

                    // The dashed line is drawn first, then the symbol's own decoration over the
                    // same segment.
                    g.DrawLine( pen, last, p );

                    symbol.DrawSymbolicLine( g, v1, v2 );

                    last = p;
                }

                // Holes are optional; a vector without them ends after its outer ring.
                if( vector.holeVectors == null )
                    return;

                // Draw Holes

                foreach( ClassVector holeVector in vector.holeVectors )
                {
                    // Each hole is traced like the outer ring, with the same culling, pen and
                    // symbol; a hole with no points, or fewer than two, is skipped rather than
                    // ending the loop.
                    points = holeVector.GetGraphicPoints( holeVector.List );

                    if( points == null )
                        continue;

                    count = points.Length;
                    if( count < 2 )
                        continue;

                    // Set again for each hole, so every hole is dashed like the outer ring.
                    pen.DashStyle = DashStyle.Dash;

                    // i and last still hold the previous ring's loop state, so they are reset
                    // before each hole.
                    i = 0;
                    last = points[ i++ ];

                    for( ; i < count; i++ )
                    {
                        PointF p = points[ i ];
                        PointF v1, v2;

                        v1 = last;
                        v2 = p;

                        if( last.X < 0 && p.X < 0 ||
                            last.Y < 0 && p.Y < 0 ||
                            last.X > Width && p.X > Width ||
                            last.Y > Height && p.Y > Height )
                        {
                            last = p;
                            continue;
                        }

                        g.DrawLine( pen, last, p );

                        symbol.DrawSymbolicLine( g, v1, v2 );

                        last = p;
                    }
                }
            }
        }

        /// <summary>
        /// Draws QUESMRK1 at x, y; unlike DrawNorthArrow, a missing entry is logged.
        /// </summary>
        public static void DrawQuestionMark( Graphics g, float x, float y )
        {
            // Draw a question mark symbol

            ClassSymbol symbol = ClassSymbols.GetSymbol( "QUESMRK1", "SYM" );
            if( symbol == null )
            {
                ClassErrors.Write( "Error0615", "ClassSymbols", ",DrawQuestionMark ... symbol 'QUESMRK1' not found" );
                return;
            }
            // Unit scale in both directions, placed at x, y.
            symbol.Draw( g, 1f, 1f, x, y );
        }

        public static void DrawNorthArrow( Graphics g, float x, float y )
        {
            // Nothing is drawn or logged when NORTHAR1 is not loaded.
            ClassSymbol symbol = ClassSymbols.GetSymbol( "NORTHAR1", "SYM" );
            if( symbol != null )
            {
                // The arrow is turned by the negative of the course over ground from ClassGPS and
                // drawn at one and a half times size.
                float angle = -ClassGPS.GetCOG();
                symbol.DrawOriented( g, x, y, 1.5f, 1.5f, angle );
            }
        }

        /// <summary>
        /// Loads one library file by name and type without adding it to any dictionary; the caller
        /// decides what to do with it, for example passing it to Replace. If the folder is missing,
        /// GetPathname gives an empty path, the open fails, and this returns null after logging.
        /// </summary>
        public static ClassSymbol LoadSymbol( string name, string type, bool normalize )
        {
            return Load( GetPathname( name, type ), normalize );
        }

        /// <summary>
        /// Reads one symbol file into a new ClassSymbol, or logs and returns null. The steps run in
        /// order: open the file, split the name and extension from the path, check the extension
        /// and name length, then parse the text with ReadScript. Once the reader is open, it is
        /// closed on every exit.
        /// </summary>
        public static ClassSymbol Load( string file, bool normalize )
        {
            string fileName;
            string type;
            StreamReader reader;
            int out1;
            ClassSymbol symbol;

            try
            {
                // Opening first means a missing or unreadable file is reported before its name is
                // checked.
                reader = File.OpenText( file );
            }
            catch( Exception e )
            {
                // Nothing is open yet on this path, so there is no reader to close.
                ClassErrors.Write( "Error0616", "ClassSymbols", String.Format( ".Load, OpenText failed ... {0}", e ) );
                return null;
            }

            // Separate the file name from the type

            if( ( out1 = file.LastIndexOfAny( new[] { '\\', Path.DirectorySeparatorChar } ) ) < 0 )
            {
                // Both the backslash and the platform separator are accepted because GetPathname
                // always builds paths with a backslash; a bare name with neither is rejected here.
                ClassErrors.Write( "Error0617", "ClassSymbols", String.Format( ".Load, Invalid file name ... {0}", file ) );
                reader.Close();
                return null;
            }

            // ToUpper uses the current culture, so under some cultures the extension comes out
            // with a dotted capital I; the mapping below turns those forms back into LIN.
            fileName = file.Substring( out1 + 1 ).ToUpper();

            if( ( out1 = fileName.LastIndexOf( '.' ) ) < 0 )
            {
                ClassErrors.Write( "Error0618", "ClassSymbols", String.Format( ".Load, Invalid file name (The file type: '.sym', '.lin', or '.pat' is missing) in file: {0}", file ) );
                reader.Close();
                return null;
            }

            // Example: "...\ACHARE02.sym" gives fileName "ACHARE02" and type "SYM"; only the last
            // dot splits, so "A.B.sym" keeps "A.B" as its name.
            type = fileName.Substring( out1 + 1 ).Trim();
            fileName = fileName.Substring( 0, out1 ).Trim();

            // Make all LIN replacements consistent
            if( type == "LÏN" || type == "LÎN" || type == "LİN" )
                type = "LIN";

            // Any other extension, such as a text file in the same folder, is logged and rejected,
            // which is how Load() passes over files that are not symbols.
            if( type != "SYM" && type != "LIN" && type != "PAT" )
            {
                ClassErrors.Write( "Error0619", "ClassSymbols", String.Format( ".Load, Name '{0}', Type '{1}' is not 'sym', 'lin', or 'pat' in file path: {2}\r\nPlease check that the file name and type 'sym', 'lin', or 'pat' has no accent characters.", fileName, type, file ) );
                reader.Close();
                return null;
            }

            // Names of 6 to 9 characters pass; "ACHARE02" has 8. Longer or shorter names are
            // rejected before any parsing.
            if( fileName.Length < 6 || fileName.Length > 9 )
            {
                ClassErrors.Write( "Error0620", "ClassSymbols", String.Format( ".Load, Invalid name length \"{0}\"\r\n{1}", fileName, file ) );
                reader.Close();
                return null;
            }

            // The symbol is created before parsing so that ReadScript can fill its fields; on a
            // parse failure it is dropped and null is returned.
            symbol = new ClassSymbol( fileName, type );

            // Read the symbol file and extract the useful data

            string text = reader.ReadToEnd();
            // The whole file is read and the reader closed before parsing, so ReadScript works on
            // a string and no file stays open during it.
            reader.Close();

            if( !ReadScript( symbol, text, normalize ) )
            {
                ClassErrors.Write( "Error0621", "ClassSymbols", String.Format( ".Load ... ReadScript failed for symbol {0}, type {1}", fileName, type ) );
                // The reader was already closed above, so this failure path needs no cleanup.
                return null;
            }

            return symbol;
        }

        /// <summary>
        /// Rebuilds the whole library from the common symbolization folder; a missing folder throws
        /// rather than logging, so the caller has to handle that.
        /// </summary>
        public static void Load()
        {
            string folder = ClassFolders.GetCommonSymbolizationFolder();

            if( !Directory.Exists( folder ) )
                throw new Exception( "ClassSymbols ... Could not find:\r\n\r\n" + folder );

            // Only the top level of the folder is read; subfolders are ignored.
            string[] files = Directory.GetFiles( folder, "*.*", SearchOption.TopDirectoryOnly );

            // All three dictionaries are emptied first, so a reload drops entries whose files are
            // gone and any symbol set earlier through Replace.
            SymDictionary.Clear();
            LinDictionary.Clear();
            PatDictionary.Clear();

            if( files == null )
                throw new Exception( "ClassSymbols ... Could not find symbol files in:\r\n\r\n" + folder );

            foreach( string file in files )
            {
                // Library loading always passes normalize as true; a file that fails any check in
                // Load is skipped.
                ClassSymbol symbol = Load( file, true );

                if( symbol == null )
                    continue;

                try
                {
                    // Each successful Add continues straight to the next file, so the log call
                    // after the try is reached only when no case matched or the Add threw.
                    switch( symbol.type )
                    {
                        case "SYM":
                            // Add throws on a second file with the same acronym and type; the
                            // entry loaded first stays and the clash is logged below.
                            SymDictionary.Add( symbol.acronym, symbol );
                            continue;

                        case "LIN":
                            LinDictionary.Add( symbol.acronym, symbol );
                            continue;

                        case "PAT":
                            PatDictionary.Add( symbol.acronym, symbol );
                            continue;
                    }
                }
                catch( Exception e )
                {
                    // Only the exception message is logged here, not the full exception.
                    ClassErrors.Write( "Error0622", "ClassSymbols", String.Format( ".Load ... acronym {0}, type {1} - {2}", symbol.acronym, symbol.type, e.Message ) );
                }

                ClassErrors.Write( "Error0623", "ClassSymbols", String.Format( ".Load ... acronym {0}, type {1} - Invalid type!", symbol.acronym, symbol.type ) );
            }
        }

        /// <summary>
        /// Parses a symbol script line by line into symbol, then calls Configure. It returns false,
        /// after logging, if a line is malformed, no colour record was found, or Configure throws.
        /// The first four characters of each line choose the record. Blank lines and lines under
        /// four characters are skipped, and unknown records are written to the console.
        /// </summary>
        public static bool ReadScript( ClassSymbol symbol, string text, bool normalize )
        {
            string line;
            string line2;
            StringReader reader;
            int indexStart;

            try
            {
                reader = new StringReader( text );
            }
            catch( Exception e )
            {
                ClassErrors.Write( "Error0624", "ClassSymbols", ".FormSymbolViewer Parse, StringRead...ctor failed ... {0}", e );
                return false;
            }

            try
            {
                while( ( line = reader.ReadLine() ) != null )
                {
                    // Ignore null lines

                    if( String.IsNullOrWhiteSpace( line ) )
                        continue;

                    // Lines of one to three characters cannot hold a record tag, so they are
                    // skipped before Substring(0, 4) is reached.
                    if( line.Length < 4 )
                        continue;

                    // Determine the record type from the first four characters

                    switch( line.Substring( 0, 4 ) )
                    {
                        // Accepted but carries nothing used here.
                        case "SBTM":
                            break;

                        case "SYMB":
                        case "LNST":
                        case "PATT":
                            // The id is the five characters from position 11, so these lines must
                            // be at least 16 long; a shorter one throws, and the outer catch fails
                            // the whole script.
                            symbol.id = line.Substring( 11, 5 );
                            break;

                        case "SYMD":
                            // Everything from position 9 on is the dimension text, and
                            // GetDimensions is told the type from this record tag rather than from
                            // the file extension.
                            symbol.dimension = line.Substring( 9 );
                            symbol.GetDimensions( "SYM" );
                            break;

                        case "LIND":
                            symbol.dimension = line.Substring( 9 );
                            symbol.GetDimensions( "LIN" );
                            break;

                        case "PATD":
                            symbol.dimension = line.Substring( 9 );
                            symbol.GetDimensions( "PAT" );
                            break;

                        case "SCRF":
                        case "LCRF":
                        case "PCRF":
                            // The colour text from position 9 is cut into six-character entries,
                            // so 12 characters give two entries; a length that is not a multiple
                            // of 6 makes the last Substring throw and fails the script.
                            line2 = line.Substring( 9 );

                            for( indexStart = 0; indexStart < line2.Length; indexStart += 6 )
                                symbol.colors.Add( line2.Substring( indexStart, 6 ) );

                            break;

                        case "SXPO":
                        case "LXPO":
                        case "PXPO":
                            // A later description line replaces an earlier one, while colours and
                            // commands add up.
                            symbol.description = line.Substring( 9 );
                            break;

                        case "SVCT":
                        case "LVCT":
                        case "PVCT":
                            // Command lines are kept in file order, the order in which Configure
                            // later finds them.
                            symbol.commands.Add( line.Substring( 9 ) );
                            break;

                        default:
                            // Unknown records are reported to the console, not through
                            // ClassErrors, and do not fail the parse.
                            Console.WriteLine( "skipped {0} of {1}", line.Substring( 0, 4 ), line );
                            break;
                    }
                }
            }
            catch( Exception e )
            {
                // Any exception from a malformed line, such as a short id line or a ragged colour
                // list, ends the parse here with false.
                ClassErrors.Write( "Error0625", "ClassSymbols", ".ReadScript, ReadLine failed ... {0}", e );
                return false;
            }

            // A script without any colour record counts as invalid even if it had commands, and
            // Configure is never called for it.
            if( symbol.colors.Count == 0 )
            {
                ClassErrors.Write( "Error0626", "ClassSymbols", ".ReadScript ... symbol.colors is empty" );
                return false;
            }

            try
            {
                // Configure runs only after the whole script has been read, so it sees every
                // colour and command.
                symbol.Configure( normalize );
            }
            catch( Exception e )
            {
                // A Configure failure is logged with the acronym and type and reported as a parse
                // failure, so Load returns null for that file.
                ClassErrors.Write( "Error0627", "ClassSymbols", String.Format( ".ReadScript ... symbol.Configure failed for symbol {0} type {1}\r\n{2}", symbol.acronym, symbol.type, e.Message ) );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns "folder\name.type", or an empty string when the folder does not exist. The type
        /// is given in lower case, as the library's file extensions are (a case-sensitive file
        /// system under Mono finds "ACHARE02.sym", not "ACHARE02.SYM").
        /// </summary>
        public static string GetPathname( string name, string type )
        {
            string folder = ClassFolders.GetCommonSymbolizationFolder();

            // An empty result makes the later File.OpenText in Load fail, which is logged there.
            if( !Directory.Exists( folder ) )
                return "";

            // Built with a backslash on every platform; Load accepts that separator when it splits
            // the name back out.
            return String.Format( "{0}\\{1}.{2}", folder, name, type.ToLower() );
        }

        /// <summary>
        /// Swaps in a symbol for an acronym already loaded under the same type. An acronym that is
        /// not present, or a type other than SYM, LIN or PAT, is ignored, so this never adds
        /// entries. Lists already built by GetSymbols keep the objects they were given.
        /// </summary>
        public static void Replace( ClassSymbol newSymbol )
        {
            switch( newSymbol.type )
            {
                case "SYM":
                    // Reassigns only when the dictionary holds the acronym and the stored entry
                    // differs from newSymbol.
                    if( SymDictionary.ContainsKey( newSymbol.acronym ) && newSymbol != SymDictionary[ newSymbol.acronym ] )
                        SymDictionary[ newSymbol.acronym ] = newSymbol;
                    break;

                case "LIN":
                    if( LinDictionary.ContainsKey( newSymbol.acronym ) && newSymbol != LinDictionary[ newSymbol.acronym ] )
                        LinDictionary[ newSymbol.acronym ] = newSymbol;
                    break;

                case "PAT":
                    if( PatDictionary.ContainsKey( newSymbol.acronym ) && newSymbol != PatDictionary[ newSymbol.acronym ] )
                        PatDictionary[ newSymbol.acronym ] = newSymbol;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies only to SYM entries; LIN and PAT entries are left unchanged.
        /// </summary>
        public static void SetSymbolTransparent( bool bTransparent )
        {
            // Enumerating the keys is allowed here because only the stored symbols change, never
            // the dictionary itself.
            foreach( string key in SymDictionary.Keys )
            {
                ClassSymbol symbol = SymDictionary[ key ];
                symbol.SetSymbolTransparent( bTransparent );
            }
        }

        /// <summary>
        /// Draws one depth label with its origin at x, y, rotated by angle degrees, and restores
        /// the saved transform afterwards so later drawing is not rotated or shifted.
        /// </summary>
        static void DrawDepth( Graphics g, string depth, float angle, float x, float y )
        {
            // Save the current matrix (transform)
            //
            Matrix matrix = g.Transform;

            // Rotate the reference frame of the Graphics object for this symbol

            g.TranslateTransform( x, y ); // Set the reference frame at the point defined by the origin.X and origin.Y
            // Translation comes before rotation so that the text turns about the label point
            // rather than the page origin.
            g.RotateTransform( angle );

            // First create the rectangle as a white box behind the depth digits. This is
            // 'the ol' blank-screen' approach to cutting out a background of the symbol.

            SizeF size = g.MeasureString( depth, font10 );
            // The box is half the bold text height tall; a measured height of 18 gives yy = -5, so
            // it spans -5 to 4 across the line, starting 1 unit along it and size.Width - 7 long.
            float yy = 4 - ( size.Height / 2 );  // 4 is tuned to work nicely

            using( Brush brush = new SolidBrush( System.Drawing.Color.FromArgb( 0, ClassColors.Colors.GetColor( "DEPDW" ) ) ) )
            {
                g.FillRectangle( brush, 1, yy, size.Width - 7, size.Height / 2 );
            }

            // Now draw the digits as a string centered over the point 0,0 

            size = g.MeasureString( depth, fontd );
            // The top edge sits half the text height above the line, so the digits are centred
            // across it with their left edge at the label point.
            yy = -size.Height / 2;

            using( Brush brush = new SolidBrush( ClassColors.Colors.GetColor( "SNDG2" ) ) )
            {
                // Drawn in the translated and rotated frame, so the coordinates are relative to
                // the label point.
                g.DrawString( depth, fontd, brush, 0, yy );
            }

            // Reset the matrix (transform)

            g.Transform = matrix;
        }

        /// <summary>
        /// Appends the entry for an acronym only when GetSymbol finds it for the given type and the
        /// list does not already hold it, so lists keep first-seen order without duplicates;
        /// CAIRNS01, named twice under BCNLAT, appears once, at its first position.
        /// </summary>
        static void AddSymbol( List<ClassSymbol> symbols, string acronym, string type )
        {
            ClassSymbol symbol = GetSymbol( acronym, type );
            if( symbol != null && !symbols.Contains( symbol ) )
                symbols.Add( symbol );
        }
    }
}
