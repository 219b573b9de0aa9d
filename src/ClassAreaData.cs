/*
 * Represents one area feature of a chart and paints it with fills, outlines, depth colours,
 * restriction and produce symbols, and symbol-table commands. The constructor stores the feature
 * record and its vector, computes a signed area and picks a symbol-table item. Draw(Graphics) then
 * walks the record's attributes: some fill and return early, others set flags and text. After the
 * loop it draws symbols and runs the item's command list. Geometry helpers work on the vector's
 * lat/lon list, giving point-in-polygon tests, a shoelace area, a centre point, an on-screen test
 * and a cached bounding rectangle. Screen positions come from the main form's longitude and
 * latitude conversions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace MarinePlotter
{
    /// <summary>
    /// Per-feature state such as frid, chartName, item, text and colorToken is inherited; the
    /// fields here add the geometry, its size and a cached bounding rectangle.
    /// </summary>
    public class ClassAreaData : ClassFeatureData
    {
        /// <summary>
        /// Built on the first read of Rectangle and never recomputed, so later edits to areaVector
        /// do not change it.
        /// </summary>
        private ClassRectangleLatLon rectangle;
        public ClassVector areaVector = new ClassVector();
        /// <summary>
        /// Signed area from CalculateArea, in square degrees of longitude times latitude; a
        /// counter-clockwise ring gives a negative value, and a null vector gives 0.
        /// </summary>
        public double size;

        /// <summary>
        /// Evaluated once per instance at construction, so the highlight keeps the UINFO colour of
        /// that moment, with alpha fixed at 200.
        /// </summary>
        private readonly Color colorSelectedArea = Color.FromArgb(200,ClassColors.Colors.GetColor("UINFO"));

        /// <summary>
        /// The vector is assigned before CalculateArea because that method reads areaVector, and
        /// frid and chartName are set before this object is handed to ClassSymbolTables.GetItem.
        /// With a null vector the size is 0 and areaVector stays null.
        /// </summary>
        public ClassAreaData(string chartName, ClassFRID frid, ClassVector vector)
        {
            this.frid = frid;
            this.chartName = chartName;
            areaVector = vector;
            size = vector == null ? 0 : CalculateArea();
            item = ClassSymbolTables.GetItem(this);  //  initializes area fill pattern
            GetAttributes("AREA");
        }

        /// <summary>
        /// Fills the outer ring with the colour for colorToken; an empty list draws nothing. A
        /// display transparency within 0 to 1 replaces the alpha, e.g. 0.5 gives 255 × 0.5 = 127.5,
        /// truncated to 127; a value outside that range keeps the colour's own alpha. When
        /// transparent is set and the token is UINFO, alpha 200 overrides either case.
        /// </summary>
        public void Draw(Graphics g, string colorToken, bool transparent = false)
        {
            if (areaVector.List.Count > 0)
            {
                Color c = ClassColors.Colors.GetColor(colorToken);  //  solid color = 255 = fully opaque
                var transparency = ClassDisplay.encTransparency;
                if (0f <= transparency && transparency <= 1f)
                {
                    int alpha = (byte)(255f * transparency);
                    c = Color.FromArgb(alpha, c);
                }
                if (transparent && colorToken == "UINFO") c = Color.FromArgb(200, c);
                areaVector.DrawArea(g, c);
            }
        }

        /// <summary>
        /// Strokes the outer ring and then every hole ring in the same colour and width; an empty
        /// list draws nothing.
        /// </summary>
        public void DrawOutline(Graphics g, string colorToken, int width)
        {
            if (areaVector.List.Count > 0)
            {
                Color c = ClassColors.Colors.GetColor(colorToken);
                areaVector.DrawLine(g, c, width);
                if (areaVector.holeVectors != null)
                {
                    foreach (var v in areaVector.holeVectors)  //  draw holes
                    {
                        v.DrawLine(g, c, width);
                    }
                }
            }
        }

        /// <summary>
        /// Fills with the fixed selection colour first; only when IsArea reports false are the
        /// outer outline and the hole lines added on top. Unlike the other draw methods it does not
        /// check for an empty vertex list.
        /// </summary>
        public void DrawHighlight(Graphics g)
        {
            areaVector.DrawArea(g, colorSelectedArea);
            if (!areaVector.IsArea())
            {
                areaVector.DrawAreaOutline(g, false);
                if (areaVector.holeVectors != null)
                {
                    foreach (var v in areaVector.holeVectors)  //  draw holes
                    {
                        v.DrawLine(g, true);
                    }
                }
            }
        }

        /// <summary>
        /// Hides the base Draw. Loads the attribute values for this record, then returns without
        /// drawing when the display time-frame or scale check fails. Attributes are handled in list
        /// order, so which depth attribute wins, and whether a fill happens before a return,
        /// depends on the record's order. Some depth cases return at once and skip the symbol-table
        /// commands; otherwise the later stages run. Any exception is caught at the end and logged,
        /// so a drawing failure does not leave this method.
        /// </summary>
        public new void Draw(Graphics g)
        {
            try
            {
                ClassAttributes.GetAttributeValues(frid);
                if (!ClassDisplay.ValidTimeFrame()) return;
                if (!ClassDisplay.ValidScale()) return;

                // text and colorToken are fields, so they are cleared on each call to drop values
                // from the previous draw; TXTDSC refills text for the parser.
                text = "";
                colorToken = "";
                // Taken before the loop and read after it for the missing-depth log.
                bool depare = item.acronym == "DEPARE";

                // Flags gathered in the attribute loop and read after it. useDepval1 and useDrval2
                // record that a depth colour was drawn. test marks a prohibited restriction and
                // also stops RESTRN parsing. navlneClass and restricted choose the anchoring
                // symbol, and conspicuous picks the conspicuous symbol variants.
                bool useDepval1 = false;
                bool useDrval2 = false;
                bool navlneClass = false;
                bool conspicuous = false;
                bool test = false;
                bool restricted = false;

                // Starts as the item's acronym; the RESTRN case replaces it with a symbol name,
                // and the PRDARE stage compares it with "PRDARE" before swapping in a produce
                // symbol.
                string symbolName = item.acronym;
                string landFeature = "";
                string produceFeature = "";
                string vegetationFeature = "";

                // Each attribute either hits a case below or, when its code is not in the
                // dictionary, reaches the placeholder step at the end of the loop. Inside the
                // switch, continue and break both lead to the next attribute, since break reaches
                // the continue after the switch.
                foreach (ClassATTF attf in frid.ATTFlist)
                {
                    if (ClassAttributes.aDictionary.ContainsKey( attf.attl))
                    {
                        ClassAttribute a = ClassAttributes.aDictionary[ attf.attl];
                        switch (a.acronym)
                        {
                            // Acronyms listed here are recognised but play no part in area
                            // drawing, so they are skipped without the not-processed log entry of
                            // the default case.
                            case "": continue;
                            case "BUISHP": continue;
                            case "CATACH": continue;
                            case "CATAIR": continue;
                            case "CATBRG": continue;
                            case "CATBUA": continue;
                            case "CATCAN": continue;
                            case "CATCBL": continue;
                            case "CATCON": continue;
                            case "CATCOV": continue;
                            case "CATCRN": continue;
                            case "CATDAM": continue;
                            case "CATDOC": continue;
                            case "CATDPG": continue;
                            case "CATFIF": continue;
                            case "CATFOR": continue;
                            case "CATFRY": continue;
                            case "CATGAT": continue;
                            case "CATHAF": continue;
                            case "CATHLK": continue;
                            case "CATLMK": continue;
                            case "CATMFA": continue;
                            case "CATOFP": continue;
                            case "CATPIL": continue;
                            case "CATPYL": continue;
                            case "CATSLC": continue;
                            case "CLSDEF": continue;
                            case "CATICE": continue;
                            case "CATMOR": continue;
                            case "CATMPA": continue;
                            case "CATOBS": continue;
                            case "CATPIP": continue;
                            case "CATRUN": continue;
                            case "CATSCF": continue;
                            case "CATSEA": continue;
                            case "CATSIL": continue;
                            case "CATSLO": continue;
                            case "CATTRK": continue;
                            case "CATTSS": continue;
                            case "CAT_TS": continue;
                            case "CATWAT": continue;
                            case "CATWED": continue;
                            case "CATWRK": continue;
                            case "CATZOC": continue;
                            case "CLSNAM": continue;
                            case "COLOUR": continue;
                            case "COLPAT": continue;
                            case "COMCHA": continue;
                            case "CONDTN": continue;
                            case "CONRAD": continue;
                            case "CSCALE": continue;
                            case "CURVEL": continue;
                            case "DATEND": continue;
                            case "DATSTA": continue;
                            case "ELEVAT": continue;
                            case "EXPSOU": continue;
                            case "FUNCTN": continue;
                            case "HEIGHT": continue;
                            case "HORACC": continue;
                            case "HORCLR": continue;
                            case "HORDAT": continue;
                            case "HORLEN": continue;
                            case "HORWID": continue;
                            case "INFORM": continue;
                            case "JRSDTN": continue;
                            case "LIFCAP": continue;
                            case "MARSYS": continue;
                            case "M_NSYS": continue;
                            case "NATCON": continue;
                            case "NATION": continue;
                            case "NATQUA": continue;
                            case "NATSUR": continue;
                            case "NINFOM": continue;
                            case "NOBJNM": continue;
                            case "OBJNAM": continue;
                            case "ORIENT": continue;
                            case "PEREND": continue;
                            case "PERSTA": continue;
                            case "PICREP": continue;
                            case "PILDST": continue;
                            case "POSACC": continue;
                            case "PRODCT": continue;
                            case "QUASOU": continue;
                            case "RADIUS": continue;
                            case "RYRMGV": continue;
                            case "SHIPAM": continue;
                            case "SORDAT": continue;
                            case "SORIND": continue;
                            case "SOUACC": continue;
                            case "SCAMIN": continue;
                            case "STATUS": continue;
                            case "SUREND": continue;
                            case "SURSTA": continue;
                            case "SYMINS": continue;
                            case "TECSOU": continue;
                            case "TRAFIC": continue;
                            case "TS_TSP": continue;
                            case "VALACM": continue;
                            case "VALLMA": continue;
                            case "VALMAG": continue;
                            case "VALSOU": continue;
                            case "VERCCL": continue;
                            case "VERCLR": continue;
                            case "VERCOP": continue;
                            case "VERDAT": continue;
                            case "VERLEN": continue;
                            case "WATLEV": continue;

                            // Fills with CHBRN without stopping the loop, so later attributes can
                            // paint over it.
                            case "BUAARE":

                                colorToken = "CHBRN";
                                Draw(g, colorToken);

                                break;

                            // Maps the code to a text label; only "marsh" is read later, for the
                            // LNDRGN marsh pattern, and codes outside 1 to 20 leave the label
                            // empty.
                            case "CATLND":
                                switch (attf.atvl)
                                {
                                    case "1": landFeature = "fen"; break;
                                    case "2": landFeature = "marsh"; break;
                                    case "3": landFeature = "moor/bog"; break;
                                    case "4": landFeature = "heathland"; break;
                                    case "5": landFeature = "mountain range"; break;
                                    case "6": landFeature = "lowlands"; break;
                                    case "7": landFeature = "canyon lands"; break;
                                    case "8": landFeature = "paddy field"; break;
                                    case "9": landFeature = "agricultural land"; break;
                                    case "10": landFeature = "savanna/grassland"; break;
                                    case "11": landFeature = "parkland"; break;
                                    case "12": landFeature = "swamp"; break;
                                    case "13": landFeature = "landslide"; break;
                                    case "14": landFeature = "lava flow"; break;
                                    case "15": landFeature = "salt pan"; break;
                                    case "16": landFeature = "moraine"; break;
                                    case "17": landFeature = "crater"; break;
                                    case "18": landFeature = "cave"; break;
                                    case "19": landFeature = "rock column or pinnacle"; break;
                                    case "20": landFeature = "cay"; break;
                                    default: break;
                                }

                                break;

                            // The label chosen here selects the symbol in the PRDARE stage after
                            // the loop; codes outside 1 to 10 leave it empty, and then no produce
                            // symbol is drawn.
                            case "CATPRA":
                                switch (attf.atvl)
                                {
                                    case "1": produceFeature = "quarry"; break;
                                    case "2": produceFeature = "mine"; break;
                                    case "3": produceFeature = "stockpile"; break;
                                    case "4": produceFeature = "power station area"; break;
                                    case "5": produceFeature = "refinery area"; break;
                                    case "6": produceFeature = "timber yard"; break;
                                    case "7": produceFeature = "factory area"; break;
                                    case "8": produceFeature = "tank farm"; break;
                                    case "9": produceFeature = "wind farm"; break;
                                    case "10": produceFeature = "slag heap/spoil heap"; break;
                                    default: break;
                                }

                                break;

                            case "CATREA":
                                switch (attf.atvl)
                                {
                                    case "1": break;
                                    case "2": break;
                                    case "3": break;
                                    case "4": break;
                                    case "5": break;
                                    case "6": break;
                                    case "7": break;
                                    case "8": break;
                                    case "9": break;
                                    case "10": break;
                                    case "11": break;
                                    case "12": break;
                                    case "13": break;
                                    case "14": break;
                                    case "15": break;
                                    case "16": break;
                                    case "17": break;
                                    case "18": break;
                                    case "19": break;
                                    case "20": break;
                                    case "21": break;
                                    case "22": break;
                                    case "23": break;
                                    case "24": break;
                                    case "25": break;
                                    case "26": break;

                                }

                                break;

                            // Builds a key such as "CATVEG5" that the VEGATN stage looks up in the
                            // area symbol table; codes outside 1 to 22 leave it empty.
                            case "CATVEG":
                                switch (attf.atvl)
                                {
                                    case "1": vegetationFeature = "CATVEG1"; break;
                                    case "2": vegetationFeature = "CATVEG2"; break;
                                    case "3": vegetationFeature = "CATVEG3"; break;
                                    case "4": vegetationFeature = "CATVEG4"; break;
                                    case "5": vegetationFeature = "CATVEG5"; break;
                                    case "6": vegetationFeature = "CATVEG6"; break;
                                    case "7": vegetationFeature = "CATVEG7"; break;
                                    case "8": vegetationFeature = "CATVEG8"; break;
                                    case "9": vegetationFeature = "CATVEG9"; break;
                                    case "10": vegetationFeature = "CATVEG10"; break;
                                    case "11": vegetationFeature = "CATVEG11"; break;
                                    case "12": vegetationFeature = "CATVEG12"; break;
                                    case "13": vegetationFeature = "CATVEG13"; break;
                                    case "14": vegetationFeature = "CATVEG14"; break;
                                    case "15": vegetationFeature = "CATVEG15"; break;
                                    case "16": vegetationFeature = "CATVEG16"; break;
                                    case "17": vegetationFeature = "CATVEG17"; break;
                                    case "18": vegetationFeature = "CATVEG18"; break;
                                    case "19": vegetationFeature = "CATVEG19"; break;
                                    case "20": vegetationFeature = "CATVEG20"; break;
                                    case "21": vegetationFeature = "CATVEG21"; break;
                                    case "22": vegetationFeature = "CATVEG22"; break;

                                    default: break;
                                }

                                break;

                            // Only a value whose description is "visually conspicuous" sets the
                            // flag; any other description moves on to the next attribute.
                            case "CONVIS":
                                string d0 = a.GetValueDescription( attf.atvl);
                                if (d0 != "visually conspicuous") continue;
                                conspicuous = true;
                                break;

                            case "DRVAL1":

                                // DEPARE and DRGARE take different paths; for any other item the
                                // value is ignored.
                                if (item.acronym == "DEPARE")
                                {
                                    // A blank value paints DEPIT, overlays the PRTSUR01 pattern
                                    // when that symbol exists, outlines in CHGRF and returns,
                                    // skipping every later stage including the symbol-table
                                    // commands.
                                    if (string.IsNullOrWhiteSpace(attf.atvl))
                                    {
                                        //  no depth specified
                                        Draw(g, "DEPIT");
                                        var symbol0 = ClassSymbols.GetSymbol("PRTSUR01", "PAT");
                                        if (symbol0 != null) symbol0.Draw(g, areaVector);
                                        DrawOutline(g, "CHGRF", 1);
                                        return;
                                    }

                                    float depth;
                                    try
                                    {
                                        // The invariant culture makes "3.5" parse as three and a
                                        // half on any system locale; a comma decimal such as "3,5"
                                        // fails and goes to the handler.
                                        depth = float.Parse(attf.atvl, CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        // On a bad number the area is painted UINFO and the loop
                                        // goes on, so useDepval1 stays false and a later DRVAL2
                                        // may still colour it.
                                        ClassErrors.Write("Error0529", "ClassEncArea",
                                            string.Format(".Draw DEPARE depth = float.Parse(\"{0}\")\r\n{1}", attf.atvl, ex.Message));
                                        Draw(g, "UINFO");
                                        continue;
                                    }

                                    // A parsed depth takes its colour from ClassSoundings, fills
                                    // and outlines, then returns, so no other attribute or later
                                    // stage is drawn.
                                    colorToken = ClassSoundings.GetColorToken(depth);
                                    useDepval1 = true;
                                    Draw(g, colorToken);
                                    DrawOutline(g, "CHGRF", 1);
                                    return;  //  force other attributes to be ignored
                                }

                                // For DRGARE a blank value is skipped, and a parsed depth fills
                                // and outlines without returning; useDepval1 then makes a later
                                // DRVAL2 skip.
                                if (item.acronym == "DRGARE")
                                {
                                    if (string.IsNullOrWhiteSpace(attf.atvl)) continue;
                                    float depth;
                                    try
                                    {
                                        depth = float.Parse(attf.atvl, CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error0530", "ClassEncArea",
                                            string.Format(".Draw DRGARE depth = float.Parse(\"{0}\")\r\n{1}", attf.atvl, ex));
                                        Draw(g, "UINFO");
                                        continue;
                                    }

                                    colorToken = ClassSoundings.GetColorToken(depth);
                                    useDepval1 = true;
                                    Draw(g, colorToken);
                                    DrawOutline(g, "CHGRF", 1);
                                }

                                break;


                            case "DRVAL2":
                                // Skipped once a DRVAL1 colour was drawn. For DEPARE, DRVAL1
                                // returns on success, so DRVAL2 only gets here when DRVAL1 is
                                // absent, comes later in the list, or failed to parse.
                                if (useDepval1) continue;
                                if (item.acronym == "DEPARE")
                                {
                                    // A blank value paints DEPIT with a CHGRF outline and returns
                                    // before any later stage runs.
                                    if (string.IsNullOrWhiteSpace(attf.atvl))
                                    {
                                        //  no depth specified
                                        useDepval1 = true;
                                        Draw(g, "DEPIT");
                                        DrawOutline(g, "CHGRF", 1);
                                        return; //  just draw DEPIT color
                                    }

                                    float depth;
                                    try
                                    {
                                        depth = float.Parse(attf.atvl, CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error0531", "ClassEncArea",
                                            string.Format(".Draw DEPARE depth = float.Parse(\"{0}\")\r\n{1}", attf.atvl, ex));
                                        Draw(g, "UINFO");
                                        continue;
                                    }

                                    // Same steps as DRVAL1: a colour from the parsed depth, a fill
                                    // and an outline, with useDrval2 set before the return.
                                    colorToken = ClassSoundings.GetColorToken(depth);
                                    useDrval2 = true;
                                    Draw(g, colorToken);
                                    DrawOutline(g, "CHGRF", 1);
                                    return; //  force other attributes to be ignored
                                }

                                // There is no blank check here, so an empty value fails
                                // float.Parse, is logged and skipped; a parsed depth only fills,
                                // with no outline and no flag set.
                                if (item.acronym == "DRGARE")
                                {
                                    float depth;
                                    try
                                    {
                                        depth = float.Parse(attf.atvl, CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error0532", "ClassEncArea",
                                            string.Format(".Draw DRGARE depth = float.Parse(\"{0}\")\r\n{1}", attf.atvl, ex.Message));
                                        continue;
                                    }

                                    colorToken = ClassSoundings.GetColorToken(depth);
                                    Draw(g, colorToken);
                                }

                                break;

                            // Fills with LANDA; the marsh pattern for LNDRGN items is drawn after
                            // the loop.
                            case "LNDRGN":
                                colorToken = "LANDA";
                                Draw(g, colorToken);

                                break;

                            // Reads a comma-separated list of restriction codes. For "2,7,8", code
                            // "2" sets ACHRES51 with navlneClass and restricted, then "7" sets
                            // ENTRES51 and test, and test ends the loop, so "8" is never read.
                            // symbolName ends as ENTRES51, and because navlneClass and restricted
                            // are both set, a RESARE item's centre symbol later becomes ACHRES61.
                            // Flags are never cleared between codes.
                            case "RESTRN": // restrictions
                                string attlValue = attf.atvl;

                                while (!string.IsNullOrWhiteSpace(attlValue))
                                {
                                    // Reset on each pass, so without a prohibited code the last
                                    // code read decides the symbol; a blank or unknown last code
                                    // leaves it empty.
                                    symbolName = "";
                                    string value;
                                    // Pieces split at a comma are trimmed, but a value holding no
                                    // comma is used as it stands, so " 7" on its own goes to the
                                    // default log.
                                    int index = attlValue.IndexOf(',');
                                    if (index < 0)
                                    {
                                        value = attlValue;
                                        attlValue = "";
                                    }
                                    else
                                    {
                                        value = attlValue.Substring(0, index).Trim();
                                        attlValue = attlValue.Substring(index + 1).Trim();
                                    }

                                    switch (value)
                                    {
                                        case "1":   //   Anchoring prohibited
                                            symbolName = "ACHRES51";
                                            test = true;
                                            navlneClass = true;
                                            break;

                                        case "2":   //   Anchoring restricted
                                            symbolName = "ACHRES51";
                                            navlneClass = true;
                                            restricted = true;
                                            break;

                                        case "3":   //   Fishing prohibited
                                            symbolName = "FSHRES51";
                                            test = true;
                                            break;

                                        case "4":   //   Fishing restricted
                                            symbolName = "FSHRES51";
                                            restricted = true;
                                            break;

                                        case "5":   //   Trawling prohibited
                                            symbolName = "FSHRES51";
                                            test = true;
                                            break;

                                        case "6":   //   Trawling restricted
                                            symbolName = "FSHRES51";
                                            restricted = true;
                                            break;

                                        case "7":   //   Entry prohibited
                                            symbolName = "ENTRES51";
                                            test = true;
                                            break;

                                        case "8":   //   Entry restricted
                                            symbolName = "ENTRES51";
                                            restricted = true;
                                            break;

                                        case "9":   //   Dredging prohibited
                                            symbolName = "RESARE51";
                                            break;

                                        case "10":  //   Dredging restricted
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "11":  //   Diving prohibited
                                            symbolName = "RESARE51";
                                            break;

                                        case "12":  //   Diving restricted
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "13":  //   No wake
                                            symbolName = "RESARE51";
                                            break;

                                        case "14":  //   Area to be avoided
                                            symbolName = "RESARE51";
                                            break;

                                        case "15":  //   No construction allowed
                                            symbolName = "RESARE51";
                                            break;

                                        case "16":  //   Cables, submarine (caution area)
                                            symbolName = "RESARE51";
                                            break;

                                        case "17":  //   Exercise area
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "18":  //   Nature reserve
                                            symbolName = "RESARE51";
                                            break;

                                        case "19":  //   Seaplane anchorage
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "20":  //   Pipelines, submarine
                                            symbolName = "RESARE51";
                                            break;

                                        case "21":  //   Military practice area
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "22":  //   Firing danger area
                                            symbolName = "RESARE51";
                                            break;

                                        case "23":  //   Diving area
                                            symbolName = "RESARE51";
                                            break;

                                        case "24":  //   Kiting exclusion zone
                                            symbolName = "RESARE51";
                                            break;

                                        case "25":  //   Fishing prohibited area
                                            symbolName = "RESARE51";
                                            break;

                                        case "26":  //   Dumping ground
                                            symbolName = "RESARE51";
                                            break;

                                        case "27":  //   Marine farm
                                            symbolName = "RESARE51";
                                            restricted = true;
                                            break;

                                        case "":
                                            break;

                                        default:
                                            // The log quotes the whole attribute value, not the
                                            // single code that was rejected.
                                            ClassErrors.Write("Error0533", "ClassEncArea",
                                                string.Format(".Draw ... FRID {0} RESTRN atvl '{1}' not processed", frid.rcid, attf.atvl));
                                            break;
                                    }

                                    // A prohibited code (1, 3, 5 or 7 in the cases above) sets
                                    // test and ends parsing at that code.
                                    if (test) break;
                                }

                                break;

                            // SBDARE fills CHBLK and SEAARE fills UINFO; neither stops the loop.
                            case "SBDARE":
                                Draw(g, "CHBLK");
                                break;

                            case "SEAARE":
                                Draw(g, "UINFO");
                                break;

                            case "TXTDSC":
                                // Kept for the symbol-table parser, which receives text through
                                // InitializeParser.
                                text = attf.atvl;
                                break;

                            default:
                                // Acronyms with no case are logged with the record id and left
                                // undrawn.
                                ClassErrors.Write("Error0534", "ClassEncAreas",
                                    string.Format(".Draw ... FRID {0} {1} '{2}' attribute not processed", frid.rcid, a.code, a.acronym));
                                break;
                        }

                        continue;
                    }

                    // Reached only for a code missing from the dictionary. The code is logged and
                    // a placeholder attribute named from it is added, e.g. code 42 gives "a00042",
                    // so later records find the code and reach the switch default instead.
                    ClassErrors.Write("Error0535", "ClassEncAreas", string.Format("[8] ... FRID {0} ATTL {1} undefined", frid.rcid, attf.attl));
                    symbolName = string.Format("a{0:D5}", attf.attl);
                    var a0 = new ClassAttribute(attf.attl, symbolName)
                    {
                        title = string.Format("{0} unknown attribute", symbolName)
                    };
                    // The key check keeps Add from throwing on a duplicate code.
                    if (!ClassAttributes.aDictionary.ContainsKey(attf.attl)) ClassAttributes.aDictionary.Add(attf.attl, a0);
                }

                // draw various features

                if (item.acronym == "LNDRGN" && landFeature == "marsh")
                {
                    // A LNDRGN item whose CATLND was marsh gets the MARSHES1 pattern and a CHGRD
                    // outline; a missing symbol skips both.
                    var symbol0 = ClassSymbols.GetSymbol("MARSHES1", "PAT");
                    if (symbol0 != null)
                    {
                        symbol0.Draw(g, areaVector);
                        DrawOutline(g, "CHGRD", 1);
                    }
                }

                // Set when a needed symbol or centre is missing or the produce type has no symbol;
                // it blocks the TSEZNE and VEGATN command paths below but not the default command
                // list.
                bool symbolSkip = false;

                if (item.acronym == "RESARE")
                {
                    // The line symbol is looked up by symbolName, which holds the name set by
                    // RESTRN, or still the item acronym when no RESTRN code was read.
                    var symbol0 = ClassSymbols.GetSymbol(symbolName, "LIN");
                    if (symbol0 == null) symbolSkip = true;
                    else
                    {
                        ClassSymbols.DrawBoundary(g, areaVector, symbol0);

                        //  draw symbol if restriction attribute
                        if (test)
                        {
                            // A prohibited code draws a centre symbol: ACHRES61 when the anchoring
                            // and restricted flags are both set, otherwise the SYM form of
                            // symbolName.
                            if (navlneClass && restricted) symbol0 = ClassSymbols.GetSymbol("ACHRES61", "SYM");
                            else symbol0 = ClassSymbols.GetSymbol(symbolName, "SYM");
                            if (symbol0 == null) symbolSkip = true;
                            else
                            {
                                float x1 = 0f;
                                float y1 = 0f;
                                // The draw point is moved back by half the symbol's bounding box
                                // so the symbol sits centred on it; e.g. a 20×10 box moves it 10
                                // left and 5 up.
                                ClassVector.GetAreaCenterXY(areaVector, ref x1, ref y1);
                                x1 -= symbol0.BB.Width / 2f;
                                y1 -= symbol0.BB.Height / 2f;
                                symbol0.Draw(g, 1f, 1f, x1, y1);
                            }
                        }
                    }
                }

                // Runs only when symbolName still equals "PRDARE" and a CATPRA label was read.
                // Quarry and mine share PRDINS02, and conspicuous selects the 11 or 61 variants.
                // Slag heaps and labels with no case (stockpile, power station area, factory area)
                // set symbolSkip.
                if (!symbolSkip && symbolName == "PRDARE" && !string.IsNullOrWhiteSpace(produceFeature))
                {
                    switch (produceFeature)
                    {
                        case "slag heap/spoil heap":
                            symbolSkip = true;
                            break;
                        case "quarry":
                            symbolName = "PRDINS02";
                            break;
                        case "mine":
                            symbolName = "PRDINS02";
                            break;
                        case "refinery area":
                            if (conspicuous) symbolName = "RFNERY11";
                            else symbolName = "RFNERY01";
                            break;
                        case "timber yard":
                            symbolName = "TMBYRD01";
                            break;
                        case "tank farm":
                            if (conspicuous) symbolName = "TNKFRM11";
                            else symbolName = "TNKFRM01";
                            break;
                        case "wind farm":
                            if (conspicuous) symbolName = "WNDFRM61";
                            else symbolName = "WNDFRM51";
                            break;
                        default:
                            symbolSkip = true;
                            break;
                    }

                    if (!symbolSkip)
                    {
                        var symbol0 = ClassSymbols.GetSymbol(symbolName, "SYM");
                        if (symbol0 == null)
                        {
                            ClassErrors.Write("Error0538", "ClassEncAreas",
                                string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, symbolName));
                            symbolSkip = true;
                        }
                        else
                        {
                            float x0 = 0;
                            float y0 = 0;

                            // The symbol is drawn at the centre point itself, with no bounding-box
                            // offset; if no centre can be found, symbolSkip is set.
                            if (ClassVector.GetAreaCenterXY(areaVector, ref x0, ref y0)) symbol0.Draw(g, 1f, 1f, x0, y0);
                            else symbolSkip = true;
                        }
                    }
                }

                if (!symbolSkip)
                {
                    // While the main form builds tiles, TSEZNE runs the single command
                    // AP(TSEZNE01) instead of its own list. Assigning cmdList replaces
                    // item.commands on this item, so later draws through the same item run that
                    // list too. The return skips the default commands and the RESTRN01 stage.
                    if (item.acronym == "TSEZNE" && ClassForms.formMarinePlotter.bNciCreateTiles)
                    {
                        var cmdList = new List<string> {"AP(TSEZNE01)"};
                        item.InitializeParser("Areas", frid, areaVector, 0, 0, text);
                        item.commands = cmdList;
                        foreach (string s in item.commands)
                        {
                            item.ParseCommand(g, s, item);
                        }

                        item.ResetParser();
                        return;  //  force other attributes to be ignored
                    }
                    else
                    if (item.acronym == "VEGATN" && item.attributes.Contains( vegetationFeature))
                    {
                        // item.attributes.Contains is a substring test, so an empty
                        // vegetationFeature also passes, while this search needs an exact match.
                        // The first matching entry's commands are copied onto this item and run,
                        // and the method returns; with no exact match, drawing falls through to
                        // the default commands.
                        foreach (ClassSymbolTableItem item0 in ClassSymbolTables.AreaTable)
                        {
                            if (item0.acronym == "VEGATN" && item0.attributes == vegetationFeature)
                            {
                                item.InitializeParser("Areas", frid, areaVector, 0, 0, text);
                                item.commands = item0.commands;
                                foreach (string command in item.commands)
                                {
                                    item.ParseCommand(g, command, item);
                                }
                                item.ResetParser();
                                return;
                            }
                        }
                    }
                }

                // Logged but not fatal: a DEPARE that drew no depth colour still runs its command
                // list.
                if (depare && !useDepval1 && !useDrval2)
                {
                    ClassErrors.Write("Error0539", "ClassEncAreas",
                        string.Format(".Draw ... FRID {0} contour depth value missing", frid.rcid));
                }

                // Default path, which runs every command of the item's list through the parser
                // with the TXTDSC text, bracketed by InitializeParser and ResetParser as in the
                // other parser blocks.
                item.InitializeParser("Areas", frid, areaVector, 0, 0, text);
                foreach (string s in item.commands)
                {
                    item.ParseCommand(g, s, item);
                }

                item.ResetParser();

                // RESTRN01 is inherited. When it yields a symbol, the symbol is drawn at the
                // GetCenter point converted to screen coordinates; nothing is drawn when GetCenter
                // fails on an empty or zero-area vector.
                ClassSymbol symbol1 = RESTRN01();
                if (symbol1 != null)
                {
                    double lat = 0;
                    double lon = 0;
                    if (GetCenter(ref lat, ref lon))
                    {
                        float x1 = ClassForms.formMarinePlotter.GetXfromLon(lon);
                        float y1 = ClassForms.formMarinePlotter.GetYfromLat(lat);
                        symbol1.Draw(g, 1f, 1f, x1, y1);
                    }
                }
            }

            catch (Exception ex)
            {
                // The inner exception's message and stack are appended when present, so the log
                // keeps the underlying cause.
                if (ex.InnerException == null) ClassErrors.Write("Error2115", "ClassEncAreas", ex.Message + "\r\n" + ex.StackTrace);
                else ClassErrors.Write("Error2116", "ClassEncAreas", ex.Message + "\r\n" + ex.StackTrace + "\\Inner exception: " + ex.InnerException.Message + "\r\n" + ex.InnerException.StackTrace);
            }
        }

        /// <summary>
        /// Draws INFORM01 at the first vertex of the outer ring, and only when that point lies
        /// inside the form's client area; an empty ring draws nothing.
        /// </summary>
        public void DrawInformSymbol(Graphics g)
        {
            if (areaVector.List.Count == 0) return;

            ClassSymbol symbol = ClassSymbols.GetSymbol("INFORM01", "SYM");

            ClassCoordinate coord = areaVector.List[0];

            float x = ClassForms.formMarinePlotter.GetXfromLon(coord.lon);
            float y = ClassForms.formMarinePlotter.GetYfromLat(coord.lat);

            if (x < 0) return;
            if (y < 0) return;
            if (x > ClassForms.formMarinePlotter.ClientSize.Width) return;
            if (y > ClassForms.formMarinePlotter.ClientSize.Height) return;

            symbol.Draw(g, 1, 1, x, y);
        }

        /// <summary>
        /// True when every vertex of the other area passes the point test, so vertices are checked
        /// but not edges; an area with no vertices counts as contained.
        /// </summary>
        public bool Contains(ClassAreaData area)
        {
            foreach (ClassCoordinate c in area.areaVector.List)
            {
                if (!Contains(c.lat, c.lon)) return false;
            }

            return true;
        }

        /// <summary>
        /// Ray-casting test. For each edge between consecutive points that spans the latitude, the
        /// crossing longitude is computed, and each crossing west of lon flips the result, so an
        /// odd count means inside. The half-open test t0 &lt; lat &lt;= u0 counts a shared vertex
        /// once and skips horizontal edges, so the division never sees u0 == t0. The closing side
        /// is tested only when the list repeats its first point at the end.
        /// </summary>
        public bool Contains(double lat, double lon)
        {
            if (areaVector.List.Count == 0)
                return false;

            var result = false;
            var count = areaVector.List.Count - 1;
            double t0 = areaVector.List[0].lat, t1 = areaVector.List[0].lon;
            double w0 = lon, w1 = lat;
            for (var i = 1; i <= count; i++)
            {
                double u0 = areaVector.List[i].lat, u1 = areaVector.List[i].lon;
                // Example: ring (0,0),(1,0),(1,1),(0,1),(0,0) as lat,lon with point (0.5,0.5). The
                // edge at lon 0 crosses at 0 < 0.5 and flips the result to true; the edge at lon 1
                // crosses at 1, which is not less, so the result stays true.
                if (t0 < w1 && w1 <= u0 || u0 < w1 && w1 <= t0)
                    if (t1 + (w1 - t0)/(u0 - t0)*(u1 - t1) < w0)
                        result = !result;
                t0 = u0;
                t1 = u1;
            }

            return result;
        }

        /// <summary>
        /// Delegates to the given vector; this area's own data is not used.
        /// </summary>
        public void MarkLine(ClassVector vector, Graphics g)
        {
            vector.MarkLine(g);
        }

        /// <summary>
        /// Shoelace formula with longitude as x and latitude as y, with the closing edge added
        /// after the loop. The sign is flipped, so a counter-clockwise ring is negative: square
        /// (0,0),(1,0),(1,1),(0,1) as lon,lat gives area1 = 2, area2 = 0 and a result of −1. An
        /// empty list returns 0, and a single point also gives 0.
        /// </summary>
        public double CalculateArea()
        {
            double area = 0.0;
            double area1 = 0.0;
            double area2 = 0.0;
            if (areaVector.List.Count == 0) return 0;

            double X0 = areaVector.List[0].lon;
            double Y0 = areaVector.List[0].lat;
            double X1 = 0;
            double Y1 = 0;

            for (var i = 1; i < areaVector.List.Count; i++)
            {
                X1 = areaVector.List[i].lon;
                Y1 = areaVector.List[i].lat;
                area1 += X0*Y1;
                area2 += X1*Y0;
                X0 = X1;
                Y0 = Y1;
            }

            // Closing edge from the last vertex back to the first; X1 and Y1 still hold the last
            // vertex here.
            area1 += X1*areaVector.List[0].lat;
            area2 += areaVector.List[0].lon*Y1;

            area += -(area1 - area2)/2;

            return area;
        }

        /// <summary>
        /// Works with latitude as X and longitude as Y. The first pass sums the signed shoelace
        /// area, and the second sums the centroid terms (Y0+Y1)·cross and (X0+X1)·cross. Each total
        /// is then divided by 6 times that area. For an empty list or a zero area, e.g. collinear
        /// points, it returns false and leaves lat and lon unchanged; both passes use consecutive
        /// pairs only.
        /// </summary>
        public bool GetCenter(ref double lat, ref double lon)
        {
            if (areaVector.List.Count == 0)
            {
                return false;
            }

            double area = 0.0;
            double x = lon;
            double y = lat;
            double X0 = areaVector.List[0].lat;
            double Y0 = areaVector.List[0].lon;
            double X1 = 0;
            double Y1 = 0;

            for (var i = 1; i < areaVector.List.Count; i++)
            {
                Y1 = areaVector.List[i].lon;
                X1 = areaVector.List[i].lat;

                area += Y0*X1 - Y1*X0;
                X0 = X1;
                Y0 = Y1;
            }

            area /= 2d;
            // Guards the divisions by area below against zero.
            if (area == 0d) return false;

            X0 = areaVector.List[0].lat;
            Y0 = areaVector.List[0].lon;

            for (var i = 1; i < areaVector.List.Count; i++)
            {
                Y1 = areaVector.List[i].lon;
                X1 = areaVector.List[i].lat;

                double i0 = Y0*X1 - Y1*X0;

                x += (Y0 + Y1)*i0;
                y += (X0 + X1)*i0;

                X0 = X1;
                Y0 = Y1;
            }

            y /= area;
            x /= area;
            y /= 6;
            x /= 6;
            lat = y;
            lon = x;

            return true;
        }

        /// <summary>
        /// True as soon as one vertex projects inside 0..W by 0..H. An empty list, or an area whose
        /// vertices all fall off screen, returns false even if the area covers the whole view.
        /// </summary>
        public bool IsViewable(int W, int H)
        {
            foreach (ClassCoordinate c in areaVector.List)
            {
                double x = ClassForms.formMarinePlotter.GetXfromLon(c.lon);
                double y = ClassForms.formMarinePlotter.GetYfromLat(c.lat);
                if (x < 0) continue;
                if (y < 0) continue;
                if (x > W) continue;
                if (y > H) continue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Computed on first use from the outer ring only, ignoring holes, and then cached. north
        /// takes the largest latitude and south the smallest, east takes the smallest longitude and
        /// west the largest, and they are passed in the order north, east, south, west. An empty
        /// list keeps the start values, e.g. north at double.MinValue.
        /// </summary>
        public ClassRectangleLatLon Rectangle
        {
            get
            {
                if (rectangle == null)
                {
                    var north = double.MinValue;
                    var south = double.MaxValue;
                    var east = double.MaxValue;
                    var west = double.MinValue;

                    foreach (ClassCoordinate coord in areaVector.List)
                    {
                        if (north < coord.lat) north = coord.lat;
                        if (south > coord.lat) south = coord.lat;
                        if (east > coord.lon) east = coord.lon;
                        if (west < coord.lon) west = coord.lon;
                    }

                    rectangle = new ClassRectangleLatLon(north, east, south, west, "");
                }

                return rectangle;
            }
        }
    }
}
