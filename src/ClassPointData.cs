/*
 * Represents one chart point feature, either a depth sounding or a single-position object, and
 * draws it onto the main plot PictureBox. The constructor passes the position through
 * ClassCoordinate.SetPrecision, resolves a symbol-table item for the feature and reads its point
 * attributes. Every drawing method projects lat/lon to pixels through the main form and returns
 * early for points outside the bounds it tests. Draw walks the record's attribute list to collect
 * category strings, picks a fixed symbol for several object classes, and otherwise hands the
 * record to the item's command parser. Soundings go through DrawSounding and DrawDepth, other
 * methods draw highlight, error, ruler and inform overlays, and CompareTo orders points by
 * longitude, latitude and depth.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// A sortable chart point with a position and a depth. The item field, set in the constructor,
    /// decides how Draw renders the point: null gives a question mark, the acronym SOUNDG routes to
    /// DrawSounding, and any other acronym goes through the symbol selection in Draw. lat, lon and
    /// depth start as NaN and are filled by the constructor; Draw may later overwrite depth with a
    /// parsed VALSOU value.
    /// </summary>
    public class ClassPointData : ClassFeatureData, IComparable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="chartName">Name of chart that FRID was read from</param>
        /// <param name="frid">The feature record to be represented</param>
        public ClassPointData(string chartName, ClassFRID frid, double lat, double lon, float depth)
        {
            // Both coordinates pass through ClassCoordinate.SetPrecision before they are stored,
            // so CompareTo and every projection below work on the adjusted values rather than on
            // the raw arguments.
            this.lat = ClassCoordinate.SetPrecision(lat);
            this.lon = ClassCoordinate.SetPrecision(lon);
            // The record, depth and chart name are assigned before this instance is handed to
            // ClassSymbolTables.GetItem, so the instance already carries them at that point. A
            // null item is tolerated by the rest of the class: Draw then shows a question mark and
            // DrawDepth draws nothing.
            this.frid = frid;
            this.depth = depth;
            this.chartName = chartName;
            item = ClassSymbolTables.GetItem(this);
            // GetAttributes runs last, after item has been resolved, with the geometry kind
            // "POINT".
            GetAttributes("POINT");
        }

        // IComparable
        public virtual int CompareTo(object o)
        {
            // A null argument returns -1, so every non-null point sorts ahead of null.
            if (o == null)
            {
                return -1;
            }

            // Reference equality returns 0 before the cast, so comparing a point with itself never
            // reaches the field tests.
            if (this == o)
            {
                return 0;
            }

            // The cast throws InvalidCastException for any argument that is not a ClassPointData;
            // only points can be compared with points.
            ClassPointData O = (ClassPointData)o;

            // Order is longitude first, then latitude, then depth. A point at lon 10.1 sorts
            // before one at lon 10.2 whatever their latitudes; two points at lon 10.1 with lat
            // 45.0 and 44.9 return 1 when the first is compared with the second.
            if (lon < O.lon)
            {
                return -1;
            }

            if (lon > O.lon)
            {
                return 1;
            }

            // Every comparison involving NaN is false, so a NaN longitude fails all three tests
            // and the method returns 0, treating the pair as equal. The same happens at the depth
            // level when either depth is NaN.
            if (lon == O.lon)
            {
                if (lat < O.lat)
                {
                    return -1;
                }

                if (lat > O.lat)
                {
                    return 1;
                }

                if (depth < O.depth)
                {
                    return -1;
                }

                if (depth > O.depth)
                {
                    return 1;
                }
            }

            // Reached when longitude, latitude and depth are all equal, or when a NaN made the
            // tests inconclusive.
            return 0;
        }

        /// <summary>
        /// Sounding quality text filled by DrawSounding from a QUASOU value "1" to "11". It is only
        /// assigned when one of those values is met and is not cleared between calls, so an earlier
        /// text stays when a later pass finds no listed value. DrawSounding searches it for
        /// "reported", "doubtful" or "unreliable" to decide on the extra SOUNDSC2 symbol.
        /// </summary>
        public string quasou = "";

        /// <summary>
        /// NaN until set. The constructor sets it, and Draw replaces it with the parsed VALSOU
        /// value for submerged UWTROC and WRECKS features, which then also changes CompareTo
        /// ordering and what DrawDepth prints on later calls.
        /// </summary>
        public float depth = float.NaN;

        /// <summary>
        /// Latitude of node
        /// </summary>
        public double lat = double.NaN;

        /// <summary>
        /// Longitude of node
        /// </summary>
        public double lon = double.NaN;

        /// <summary>
        /// Draw a point attribute
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        /// <param name="x">X coordinate to draw at</param>
        /// <param name="y">Y coordinate to draw at</param>
        /// <param name="swept">Sounding has been swept</param>
        public void DrawDepth(Graphics g, float x, float y, bool swept)
        {
            // Three guards each end the call silently: no symbol-table item, soundings switched
            // off in ClassDisplay, or the object display filter rejecting this depth. Only when
            // all three pass is anything drawn.
            if (item == null)
            {
                return;
            }

            if (!ClassDisplay.bDrawSoundings)
            {
                return;
            }

            if (!ClassForms.formObjectDisplayFilter.CanDraw(depth))
            {
                return;
            }

            // The depth text is drawn before the swept marker, so the marker lands on top and a
            // missing marker symbol still leaves the number visible.
            ClassSoundings.DrawText(g, x, y, depth);

            if (swept)
            {
                // The SOUNDGB1 marker is placed 8 pixels right of and 8 below the text position:
                // text at (200, 150) puts the marker at (208, 158).
                ClassSymbol symbol = ClassSymbols.GetSymbol("SOUNDGB1", "SYM");

                if (symbol == null)
                {
                    // A missing marker is logged with the record id; the depth text has already
                    // been drawn at this point.
                    ClassErrors.Write("Error0546", "ClassEncPoints", string.Format(".DrawDepth ... FRID {0} symbol 'SOUNDGB1' not found", frid.rcid));
                    return;
                }

                symbol.Draw(g, 1, 1, x + 8, y + 8);
            }
        }

        /// <summary>
        /// Highlight point
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void DrawHighlight(Graphics g)
        {
            // Draws two concentric rings around the point and then asks the main form to point at
            // it. The projection uses the main form's GetXfromLon/GetYfromLat, while the bounds
            // come from the plot PictureBox's client rectangle.
            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;

            // The pixel position comes from the form (the picture's size, which is the square of
            // the plot's diagonal in a rotated orientation), then is truncated to int. The bounds
            // check below is inclusive, so a point exactly on the right or bottom edge is still
            // drawn.
            int x = (int)f.GetXfromLon(lon);
            int y = (int)f.GetYfromLat(lat);

            // An off-plot point returns before any drawing, which also skips the PointAtObject
            // call at the end.
            if (x < 0 || x > p.ClientRectangle.Width || y < 0 || y > p.ClientRectangle.Height)
            {
                return;
            }

            // The pen lives in a using block, so it is disposed after both ellipses. Its colour is
            // the UINFO token of the colour table, with a width of 2 pixels.
            using (Pen p1 = new Pen(ClassColors.Colors.GetColor("UINFO"), 2))
            {
                try
                {
                    // Both rings are centred on (x, y): the small one is a 4x4 box starting at
                    // (x-2, y-2), the large one a 20x20 box starting at (x-10, y-10). With x = 100
                    // the small ring spans 98 to 102 and the large ring 90 to 110.
                    g.DrawEllipse(p1, x - 2, y - 2, 4, 4);
                    g.DrawEllipse(p1, x - 10, y - 10, 20, 20);
                }
                catch (Exception ex)
                {
                    // Drawing exceptions are only written to the console; the method still
                    // continues to PointAtObject after a failed ring.
                    Console.WriteLine("ClassEncPoints.DrawHighlight ... {0}", ex.Message);
                }
            }

            // Runs after drawing, and only for points that passed the bounds check.
            ClassForms.formMarinePlotter.PointAtObject(x, y);
        }

        /// <summary>
        /// Draw point with flagged error
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void DrawError(Graphics g)
        {
            // Repeats the highlight geometry with a fixed light pink pen instead of a colour-table
            // token. Unlike DrawHighlight it does not call PointAtObject, so flagging an error
            // leaves the form's pointer unchanged.
            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;

            int x = (int)f.GetXfromLon(lon);
            int y = (int)f.GetYfromLat(lat);

            if (x < 0 || x > p.ClientRectangle.Width || y < 0 || y > p.ClientRectangle.Height)
            {
                return;
            }

            // Same ring sizes as DrawHighlight: a 4-pixel ring and a 20-pixel ring, both centred
            // on the truncated pixel position.
            using (Pen p1 = new Pen(Color.LightPink, 2))
            {
                try
                {
                    g.DrawEllipse(p1, x - 2, y - 2, 4, 4);
                    g.DrawEllipse(p1, x - 10, y - 10, 20, 20);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ClassEncPoints.DrawError ... {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Draw point attribute on the PictureBox plot
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void Draw(Graphics g)
        {
            // GetAttributeValues runs before the two ClassDisplay checks, which take no arguments;
            // keeping this order means the time-frame and scale checks run after this record's
            // values have been loaded. Either check failing hides the point.
            ClassAttributes.GetAttributeValues(frid);

            if (!ClassDisplay.ValidTimeFrame())
            {
                return;
            }

            if (!ClassDisplay.ValidScale())
            {
                return;
            }

            PictureBox p = ClassForms.formMarinePlotter.plot;

            float X, Y;

            // Without a symbol-table item no symbol can be chosen, so an in-bounds point gets a
            // question mark. This path returns before the attribute loop, so none of the record's
            // attributes are examined or logged.
            if (this.item == null)
            {
                X = ClassForms.formMarinePlotter.GetXfromLon(lon);
                Y = ClassForms.formMarinePlotter.GetYfromLat(lat);

                if (X < 0 || X > p.ClientRectangle.Width || Y < 0 || Y > p.ClientRectangle.Height)
                {
                    return;
                }

                ClassSymbols.DrawQuestionMark(g, X, Y);

                return;
            }

            // Soundings take their own path. DrawSounding performs its own attribute load and
            // checks, and Draw returns right after so the symbol selection below never handles a
            // SOUNDG.
            if (item.acronym == "SOUNDG")
            {
                DrawSounding(g);
                return;
            }

            // Working strings filled by the attribute loop and read by the symbol selection. Each
            // starts empty, and an attribute that appears more than once keeps the last value
            // seen. coveredSeaArea is handed to the item's parser at the end; Snm starts as the
            // object acronym and is replaced by the chosen symbol name.
            string coveredSeaArea = "";

            ClassSymbol symbol;
            string Snm = item.acronym;
            string bridge = "";
            string flagpole = "";
            string cat_pra = "";
            string cat_sil = "";
            string cat_veg = "";
            string wreck = "";
            string conspic = "";
            string valsou = "";
            string watlev = "";
            string function = "";

            // Set from TECSOU and passed to DrawDepth, which then adds the swept marker next to
            // the depth.
            bool swept = false;

            // X and Y stay float here with no truncation to int, unlike the highlight methods, so
            // symbols are drawn at the exact projected position.
            X = ClassForms.formMarinePlotter.GetXfromLon(lon);
            Y = ClassForms.formMarinePlotter.GetYfromLat(lat);

            // An out-of-bounds point returns before the attribute loop, so off-plot features never
            // log unprocessed-attribute errors.
            if (X < 0 || X > p.ClientRectangle.Width || Y < 0 || Y > p.ClientRectangle.Height)
            {
                return;
            }

            #region Collect attribute values

            // One pass over the record's attributes. Each attribute code is looked up in the
            // shared ClassAttributes dictionary to get its acronym, which decides what is kept.
            // The CATHAF and CATMOR cases can draw a symbol and return from inside the loop, or
            // jump to skipTable; either way the attributes later in the list are never read.
            foreach (ClassATTF ATTFitem in frid.ATTFlist)
            {
                ClassAttribute attribute;

                if (ClassAttributes.aDictionary.ContainsKey(ATTFitem.attl))
                {
                    attribute = ClassAttributes.aDictionary[ATTFitem.attl];
                    string answer = attribute.acronym;

                    switch (answer)
                    {
                        // These acronyms are recognised but not needed to choose a point symbol.
                        // Listing them keeps them out of the default branch, which would otherwise
                        // write an error for each one on every draw.
                        case "":
                            break;

                        case "BCNSHP":
                            break;

                        case "BOYSHP":
                            break;

                        case "BUISHP":
                            break;

                        case "CALSGN":
                            break;

                        case "CATACH":
                            break;

                        case "CATAIR":
                            break;

                        case "CATBUA":
                            break;

                        case "CATCAM":
                            break;

                        case "CATCRN":
                            break;

                        case "CATCTR":
                            break;

                        case "CATDAM":
                            break;

                        case "CATDIS":
                            break;

                        case "CATDPG":
                            break;

                        case "CATFOG":
                            break;

                        case "CATFOR":
                            break;

                        case "CATHLK":
                            break;

                        case "CATINB":
                            break;

                        case "CATFIF":
                            break;

                        case "CATGAT":
                            break;

                        case "CATLAM":
                            break;

                        case "CATLND":
                            break;

                        case "CATLIT":
                            break;

                        case "CATMFA":
                            break;

                        case "CATMPA":
                            break;

                        case "CATOBS":
                            break;

                        case "CATOFP":
                            break;

                        case "CATPAT":
                            break;

                        case "CATPIL":
                            break;

                        case "CATPIP":
                            break;

                        case "CATPLE":
                            break;

                        case "CATPYL":
                            break;

                        case "CATROS":
                            break;

                        case "CATRAS":
                            break;

                        case "CATRSC":
                            break;

                        case "CATRTB":
                            break;

                        case "CATSCF":
                            break;

                        case "CATSEA":
                            break;

                        case "CATSIT":
                            break;

                        case "CATSIW":
                            break;

                        case "CATSLC":
                            break;

                        case "CATSLO":
                            break;

                        case "CATSPM":
                            break;

                        case "CATWAT":
                            break;

                        case "CATWED":
                            break;

                        case "CAT_TS":
                            break;

                        case "COLOUR":
                            break;

                        case "COLPAT":
                            break;

                        case "COMCHA":
                            break;

                        case "CONDTN":
                            break;

                        case "CONRAD":
                            break;

                        case "CLSDEF":
                            break;

                        case "CLSNAM":
                            break;

                        case "CURVEL":
                            break;

                        case "DATEND":
                            break;

                        case "DATSTA":
                            break;

                        case "DRVAL1":
                            break;

                        case "ELEVAT":
                            break;

                        case "ESTRNG":
                            break;

                        case "EXCLIT":
                            break;

                        case "EXPSOU":
                            break;

                        case "HEIGHT":
                            break;

                        case "HORACC":
                            break;

                        case "HORCLR":
                            break;

                        case "LIFCAP":
                            break;

                        case "LITCHR":
                            break;

                        case "LITVIS":
                            break;

                        case "MARSYS":
                            break;

                        case "MLTYLT":
                            break;

                        case "NATCON":
                            break;

                        case "NATQUA":
                            break;

                        case "PEREND":
                            break;

                        case "PERSTA":
                            break;

                        case "PICREP":
                            break;

                        case "PILDST":
                            break;

                        case "PRODCT":
                            break;

                        case "QUASOU":
                            break;

                        case "RADIUS":
                            break;

                        case "RADWAL":
                            break;

                        case "RESTRN":
                            break;

                        case "SCAMIN":
                            break;

                        case "SECTR1":
                            break;

                        case "SECTR2":
                            break;

                        case "SIGFRQ":
                            break;

                        case "SIGGEN":
                            break;

                        case "SIGGRP":
                            break;

                        case "SIGPER":
                            break;

                        case "SIGSEQ":
                            break;

                        case "SORDAT":
                            break;

                        case "SORIND":
                            break;

                        case "SOUACC":
                            break;

                        case "STATUS":
                            break;

                        case "SYMINS":
                            break;

                        case "TIMEND":
                            break;

                        case "TIMSTA":
                            break;

                        case "TOPSHP":
                            break;

                        case "TRAFIC":
                            break;

                        case "TS_TSP":
                            break;

                        case "TS_TSV":
                            break;

                        case "T_MTOD":
                            break;

                        case "T_TINT":
                            break;

                        case "T_VAHC":
                            break;

                        case "VALMXR":
                            break;

                        case "VALNMR":
                            break;

                        case "VERCLR":
                            break;

                        case "VERDAT":
                            break;

                        case "VERLEN":
                            break;

                        case "$CHARS":
                            break;

                        case "$TXSTR":
                            break;

                        // CATBRG values 1 to 12 become a bridge type name and other values leave
                        // bridge empty. Only these names are used later, in the BRIDGE branch of
                        // the symbol selection, so the strings must match exactly.
                        case "CATBRG":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    bridge = "fixed bridge";
                                    break;

                                case "2":
                                    bridge = "opening bridge";
                                    break;

                                case "3":
                                    bridge = "swing bridge";
                                    break;

                                case "4":
                                    bridge = "lifting bridge";
                                    break;

                                case "5":
                                    bridge = "bascule bridge";
                                    break;

                                case "6":
                                    bridge = "pontoon bridge";
                                    break;

                                case "7":
                                    bridge = "draw bridge";
                                    break;

                                case "8":
                                    bridge = "transporter bridge";
                                    break;

                                case "9":
                                    bridge = "footbridge";
                                    break;

                                case "10":
                                    bridge = "viaduct";
                                    break;

                                case "11":
                                    bridge = "aqueduct";
                                    break;

                                case "12":
                                    bridge = "suspension bridge";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // CATHAF values 6 to 13 are accepted without effect. Values 1, 4 and 5
                        // draw a symbol immediately, but only when the object is a HRBFAC; for
                        // other objects they just break. Values 2, 3 and unknown values fall to
                        // default and are ignored.
                        case "CATHAF":
                            switch (ATTFitem.atvl)
                            {
                                case "6":
                                    break;

                                case "7":
                                    break;

                                case "8":
                                    break;

                                case "9":
                                    break;

                                case "10":
                                    break;

                                case "11":
                                    break;

                                case "12":
                                    break;

                                case "13":
                                    break;

                                // For a HRBFAC with CATHAF 1 the ROLROL01 symbol is drawn and Draw
                                // returns at once, skipping the remaining attributes, the symbol
                                // selection and the parser. A missing symbol is logged and control
                                // jumps to skipTable, which also abandons the loop.
                                case "1":
                                    if (Snm != "HRBFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("ROLROL01", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0547", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'ROLROL01' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                // Value 4 follows the same pattern with HRBFAC09: drawn and
                                // returned for a HRBFAC, ignored otherwise.
                                case "4":
                                    if (Snm != "HRBFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("HRBFAC09", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0548", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'HRBFAC09' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                // Value 5 follows the same pattern with SMCFAC02.
                                case "5":
                                    if (Snm != "HRBFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("SMCFAC02", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0549", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'SMCFAC02' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                default:
                                    break;
                            }
                            break;

                        // CATLMK values 1 to 21 become a landmark kind stored in flagpole. The
                        // LNDMRK branch later compares against these exact strings, so a renamed
                        // kind here must be renamed there too.
                        case "CATLMK":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    flagpole = "cairn";
                                    break;

                                case "2":
                                    flagpole = "cemetery";
                                    break;

                                case "3":
                                    flagpole = "chimney";
                                    break;

                                case "4":
                                    flagpole = "dish aerial";
                                    break;

                                case "5":
                                    flagpole = "flagstaff (flagpole)";
                                    break;

                                case "6":
                                    flagpole = "flare stack";
                                    break;

                                case "7":
                                    flagpole = "mast";
                                    break;

                                case "8":
                                    flagpole = "windsock";
                                    break;

                                case "9":
                                    flagpole = "monument";
                                    break;

                                case "10":
                                    flagpole = "column (pillar)";
                                    break;

                                case "11":
                                    flagpole = "memorial plaque";
                                    break;

                                case "12":
                                    flagpole = "obelisk";
                                    break;

                                case "13":
                                    flagpole = "statue";
                                    break;

                                case "14":
                                    flagpole = "cross";
                                    break;

                                case "15":
                                    flagpole = "dome";
                                    break;

                                case "16":
                                    flagpole = "radar scanner";
                                    break;

                                case "17":
                                    flagpole = "tower";
                                    break;

                                case "18":
                                    flagpole = "windmill";
                                    break;

                                case "19":
                                    flagpole = "windmotor";
                                    break;

                                case "20":
                                    flagpole = "spire/minaret";
                                    break;

                                case "21":
                                    flagpole = "large rock or boulder on land";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // CATMOR only draws for MORFAC objects; each listed value maps to a fixed
                        // symbol, drawn at once with an immediate return. Values 1, 4 and 6 share
                        // MORFAC03, values 3 and 5 share PILPNT02, and value 7 uses BOYMOR11. An
                        // empty value is ignored, while any other value is logged as not
                        // processed, even when the object is not a MORFAC.
                        case "CATMOR":
                            switch (ATTFitem.atvl)
                            {
                                case "":
                                    break;

                                case "1":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("MORFAC03", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0550", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'MORFAC03' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "2":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("MORFAC04", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0551", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'BOYMOR11' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "3":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("PILPNT02", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0552", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'PILPNT02' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "4":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("MORFAC03", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0553", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'MORFAC03' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "5":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("PILPNT02", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0554", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'PILPNT02' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "6":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("MORFAC03", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0555", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'MORFAC03' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                case "7":
                                    if (Snm != "MORFAC")
                                    {
                                        break;
                                    }

                                    symbol = ClassSymbols.GetSymbol("BOYMOR11", "SYM");

                                    if (symbol == null)
                                    {
                                        ClassErrors.Write("Error0556", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'BOYMOR11' not found", frid.rcid));
                                        goto skipTable;
                                    }

                                    symbol.Draw(g, 1f, 1f, X, Y);
                                    return;

                                default:
                                    ClassErrors.Write("Error0557", "ClassEncPoints", string.Format(".Draw ... FRID {0} CATMOR ATVL {1} attribute not processed", frid.rcid, ATTFitem.atvl));
                                    break;
                            }
                            break;

                        // CATPRA values 1 to 10 set cat_pra. The PRDARE branch only runs when this
                        // is non-empty, and it maps only some of these names to symbols.
                        case "CATPRA":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    cat_pra = "quarry";
                                    break;

                                case "2":
                                    cat_pra = "mine";
                                    break;

                                case "3":
                                    cat_pra = "stockpile";
                                    break;

                                case "4":
                                    cat_pra = "power station area";
                                    break;

                                case "5":
                                    cat_pra = "refinery area";
                                    break;

                                case "6":
                                    cat_pra = "timber yard";
                                    break;

                                case "7":
                                    cat_pra = "factory area";
                                    break;

                                case "8":
                                    cat_pra = "tank farm";
                                    break;

                                case "9":
                                    cat_pra = "wind farm";
                                    break;

                                case "10":
                                    cat_pra = "slag heap/spoil heap";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // CATSIL values 1 to 4 set cat_sil, which the SILTNK branch matches by
                        // name.
                        case "CATSIL":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    cat_sil = "silo in general";
                                    break;

                                case "2":
                                    cat_sil = "tank in general";
                                    break;

                                case "3":
                                    cat_sil = "grain elevator";
                                    break;

                                case "4":
                                    cat_sil = "water tower";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // CATVEG has no case for value 1, so that value leaves cat_veg empty like
                        // any unknown value; the VEGATN branch then sends the feature to the
                        // parser.
                        case "CATVEG":
                            switch (ATTFitem.atvl)
                            {
                                case "2":
                                    cat_veg = "paddy field";
                                    break;

                                case "3":
                                    cat_veg = "bush";
                                    break;

                                case "4":
                                    cat_veg = "deciduous wood";
                                    break;

                                case "5":
                                    cat_veg = "coniferous wood";
                                    break;

                                case "6":
                                    cat_veg = "wood in general (inc mixed wood)";
                                    break;

                                case "7":
                                    cat_veg = "mangroves";
                                    break;

                                case "8":
                                    cat_veg = "park";
                                    break;

                                case "9":
                                    cat_veg = "parkland";
                                    break;

                                case "10":
                                    cat_veg = "mixed crops";
                                    break;

                                case "11":
                                    cat_veg = "reed";
                                    break;

                                case "12":
                                    cat_veg = "moss";
                                    break;

                                case "13":
                                    cat_veg = "tree in general";
                                    break;

                                case "14":
                                    cat_veg = "evergreen tree";
                                    break;

                                case "15":
                                    cat_veg = "coniferous tree";
                                    break;

                                case "16":
                                    cat_veg = "palm tree";
                                    break;

                                case "17":
                                    cat_veg = "nipa palm tree";
                                    break;

                                case "18":
                                    cat_veg = "casuarina tree";
                                    break;

                                case "19":
                                    cat_veg = "eucalypt tree";
                                    break;

                                case "20":
                                    cat_veg = "deciduous tree";
                                    break;

                                case "21":
                                    cat_veg = "mangrove tree";
                                    break;

                                case "22":
                                    cat_veg = "filao tree";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // Unlike the other categories, the wreck text comes from the attribute's
                        // own value description, so the WRECKS branch matches substrings of that
                        // description rather than fixed names.
                        case "CATWRK":
                            wreck = attribute.GetValueDescription(ATTFitem.atvl);
                            break;

                        // CONVIS chooses between the conspicuous and the plain symbol sets. Only
                        // value 1 produces "visually conspicuous", which later branches compare
                        // exactly; value 2 or no CONVIS at all selects the plain set.
                        case "CONVIS":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    conspic = "visually conspicuous";
                                    break;

                                case "2":
                                    conspic = "not visually conspicuous";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // FUNCTN values 1 to 42 become a function name. The BUISGL and LNDMRK
                        // branches only react to church, mosque, radio and temple (temple only for
                        // BUISGL); other names leave those objects to the parser.
                        case "FUNCTN":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    function = "no function/service of major interest";
                                    break;

                                case "2":
                                    function = "harbour-master's office";
                                    break;

                                case "3":
                                    function = "custom office";
                                    break;

                                case "4":
                                    function = "health office";
                                    break;

                                case "5":
                                    function = "hospital";
                                    break;

                                case "6":
                                    function = "post office";
                                    break;

                                case "7":
                                    function = "hotel";
                                    break;

                                case "8":
                                    function = "railway station";
                                    break;

                                case "9":
                                    function = "police station";
                                    break;

                                case "10":
                                    function = "water-police station";
                                    break;

                                case "11":
                                    function = "pilot office";
                                    break;

                                case "12":
                                    function = "pilot lookout";
                                    break;

                                case "13":
                                    function = "bank office";
                                    break;

                                case "14":
                                    function = "headquarters for district control";
                                    break;

                                case "15":
                                    function = "transit shed/warehouse";
                                    break;

                                case "16":
                                    function = "factory";
                                    break;

                                case "17":
                                    function = "power station";
                                    break;

                                case "18":
                                    function = "administrative";
                                    break;

                                case "19":
                                    function = "educational facility";
                                    break;

                                case "20":
                                    function = "church";
                                    break;

                                case "21":
                                    function = "chapel";
                                    break;

                                case "22":
                                    function = "temple";
                                    break;

                                case "23":
                                    function = "pagoda";
                                    break;

                                case "24":
                                    function = "shinto shrine";
                                    break;

                                case "25":
                                    function = "buddhist temple";
                                    break;

                                case "26":
                                    function = "mosque";
                                    break;

                                case "27":
                                    function = "marabout";
                                    break;

                                case "28":
                                    function = "lookout";
                                    break;

                                case "29":
                                    function = "communication";
                                    break;

                                case "30":
                                    function = "television";
                                    break;

                                case "31":
                                    function = "radio";
                                    break;

                                case "32":
                                    function = "radar";
                                    break;

                                case "33":
                                    function = "light support";
                                    break;

                                case "34":
                                    function = "microwave";
                                    break;

                                case "35":
                                    function = "cooling";
                                    break;

                                case "36":
                                    function = "observation";
                                    break;

                                case "37":
                                    function = "timeball";
                                    break;

                                case "38":
                                    function = "clock";
                                    break;

                                case "39":
                                    function = "control";
                                    break;

                                case "40":
                                    function = "airship mooring";
                                    break;

                                case "41":
                                    function = "stadium";
                                    break;

                                case "42":
                                    function = "bus station";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // The raw INFORM value is stored in the inform field without mapping.
                        case "INFORM":
                            inform = ATTFitem.atvl;
                            break;

                        // coveredSeaArea is the text handed to the parser at skipTable. NATSUR
                        // contributes only for SBDARE objects, as a value description; OBJNAM
                        // contributes for every object, so when both are present the one later in
                        // the attribute list wins.
                        case "NATSUR":
                            if (item.acronym == "SBDARE")
                            {
                                coveredSeaArea = attribute.GetValueDescription(ATTFitem.atvl);
                            }
                            break;

                        // For BCNCAR the name goes through GetValueDescription; for all other
                        // objects the raw string is used as it stands.
                        case "OBJNAM":
                            if (item.acronym == "BCNCAR")
                            {
                                coveredSeaArea = attribute.GetValueDescription(ATTFitem.atvl);
                            }
                            else
                            {
                                coveredSeaArea = ATTFitem.atvl;
                            }
                            break;

                        case "ORIENT":
                            string _orient = ATTFitem.atvl;
                            break;

                        case "RYRMGV":
                            break;

                        // A TECSOU whose description contains "swept" marks the depth as swept; a
                        // later TECSOU attribute without that word sets it back to false.
                        case "TECSOU":
                            swept =  attribute.GetValueDescription(ATTFitem.atvl).Contains("swept");
                            break;

                        case "TXTDSC":
                            break;

                        case "VALACM":
                            break;

                        // For DEPCNT objects any VALDCO attribute sets the colorToken field to
                        // OUTLW, whatever its value.
                        case "VALDCO":
                            if (item.acronym == "DEPCNT")
                            {
                                colorToken = "OUTLW";
                            }
                            break;

                        case "VALLMA":
                            break;

                        case "VALMAG":
                            break;

                        // VALSOU is kept as text; the UWTROC and WRECKS branches parse it with the
                        // invariant culture only when they need a depth.
                        case "VALSOU":
                            valsou = ATTFitem.atvl;
                            break;

                        // WATLEV is stored as its value description; the UWTROC branch looks for
                        // "submerged" and "uncovers" in it.
                        case "WATLEV":
                            watlev = attribute.GetValueDescription(ATTFitem.atvl);
                            break;

                        // Acronyms not listed above are logged with the record id and the position
                        // to six decimals. SCAMAX has its own error code and the rest share
                        // Error0559; in both cases the attribute is otherwise ignored and the loop
                        // continues.
                        default:
                            if (attribute.acronym == "SCAMAX")
                            {
                                ClassErrors.Write("Error2208", "ClassEncPoints", string.Format(".Draw ... FRID {0} '{1}' attribute not not allowed in ENC (S57 Spec.) at ({2:F6},{3:F6})", frid.rcid, attribute.acronym, lat, lon));
                            }
                            else
                            {
                                ClassErrors.Write("Error0559", "ClassEncPoints", string.Format(".Draw ... FRID {0} '{1}' attribute not processed at ({2:F6},{3:F6})", frid.rcid, attribute.acronym, lat, lon));
                            }
                            break;
                    }

                }
                else
                {
                    // An attribute code missing from the dictionary gets a placeholder named "a"
                    // plus the zero-padded five-digit code: code 42 becomes "a00042" titled
                    // "a00042 unknown attribute". Registering it in the shared dictionary means
                    // the next draw finds it, reaches the default branch and logs it as not
                    // processed.
                    string name = string.Format("a{0:D5}", ATTFitem.attl);
                    ClassAttribute a = new ClassAttribute(ATTFitem.attl, name);
                    a.title = name + " unknown attribute";

                    if (!ClassAttributes.aDictionary.ContainsKey(ATTFitem.attl))
                    {
                        ClassAttributes.aDictionary.Add(ATTFitem.attl, a);
                    }
                }
            }

            #endregion

            #region Select a symbol

            // Each branch matches the object acronym plus the values collected above, draws one
            // symbol and returns. A branch that cannot decide, or whose symbol is missing, jumps
            // to skipTable; an acronym matching no branch also reaches skipTable, where the item's
            // own command list draws the feature.
            if (Snm == "BRIDGE")
            {
                // Opening, swing, lifting and draw bridges get BRIDGE01 and a fixed bridge gets
                // QUESMRK1. Transporter, foot, viaduct, aqueduct and suspension bridges, bascule
                // and pontoon bridges and an empty type all go to the parser through default.
                switch (bridge)
                {
                    case "fixed bridge":
                        Snm = "QUESMRK1";
                        break;

                    case "opening bridge":
                        Snm = "BRIDGE01";
                        break;

                    case "swing bridge":
                        Snm = "BRIDGE01";
                        break;

                    case "lifting bridge":
                        Snm = "BRIDGE01";
                        break;

                    case "draw bridge":
                        Snm = "BRIDGE01";
                        break;

                    case "transporter bridge":
                        goto default;

                    case "footbridge":
                        goto default;

                    case "viaduct":
                        goto default;

                    case "aqueduct":
                        goto default;

                    case "suspension bridge":
                        goto default;

                    default:
                        goto skipTable;
                }

                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0561", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "BUISGL")
            {
                // Conspicuousness picks the 11-series or the 01-series symbols. With no function a
                // conspicuous building gets BUISGL11 and a plain one BUISGL01; church, mosque,
                // radio and temple each map to a religious building or tower symbol; any other
                // function leaves the drawing to the parser.
                if (conspic == "visually conspicuous")
                {
                    if (string.IsNullOrWhiteSpace(function))
                    {
                        Snm = "BUISGL11";
                    }
                    else
                        switch (function)
                        {
                            case "church":
                                Snm = "BUIREL13";
                                break;

                            case "mosque":
                                Snm = "BUIREL15";
                                break;

                            case "radio":
                                Snm = "TOWERS15";
                                break;

                            case "temple":
                                Snm = "BUIREL14";
                                break;

                            default:
                                goto skipTable;
                        }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(function))
                    {
                        Snm = "BUISGL01";
                    }
                    else
                        switch (function)
                        {
                            case "church":
                                Snm = "BUIREL01";
                                break;

                            case "mosque":
                                Snm = "BUIREL05";
                                break;

                            case "radio":
                                Snm = "TOWERS05";
                                break;

                            case "temple":
                                Snm = "BUIREL04";
                                break;

                            default:
                                goto skipTable;
                        }
                }

                // One lookup for whichever BUISGL name was chosen; a missing symbol is logged and
                // the parser draws the feature instead.
                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0562", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "PRDARE" && !string.IsNullOrWhiteSpace(cat_pra))
            {
                // Only reached when CATPRA supplied a name; a PRDARE without it matches no branch
                // and goes to skipTable. Quarry and mine share PRDINS02, while stockpile, power
                // station area, factory area and slag heap are left to the parser.
                switch (cat_pra)
                {
                    case "quarry":
                        Snm = "PRDINS02";
                        break;

                    case "mine":
                        Snm = "PRDINS02";
                        break;

                    case "refinery area":
                        Snm = "RFNERY01";
                        break;

                    case "timber yard":
                        Snm = "TMBYRD01";
                        break;

                    case "tank farm":
                        Snm = "TNKFRM01";
                        break;

                    case "wind farm":
                        Snm = "WNDFRM51";
                        break;

                    case "slag heap/spoil heap":
                        goto default;

                    default:
                        goto skipTable;
                }

                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0563", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "FORSTC")
            {
                // FORSTC always gets a symbol: FORSTC11 when conspicuous, otherwise FORSTC01,
                // including when CONVIS is absent.
                if (conspic == "visually conspicuous")
                {
                    Snm = "FORSTC11";
                }
                else
                {
                    Snm = "FORSTC01";
                }

                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0564", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "LNDMRK")
            {
                // A landmark with a CATLMK kind maps that kind to a symbol in the conspicuous or
                // plain set, and a tower also checks the function for radio. Kinds without a
                // symbol here, such as cairn, cemetery, windsock or statue, fall back on the
                // function, and only church, mosque or radio then yield a symbol.
                if (!string.IsNullOrWhiteSpace(flagpole))
                {
                    if (conspic == "visually conspicuous")
                    {
                        switch (flagpole)
                        {
                            case "chimney":
                                Snm = "CHIMNY11";
                                break;

                            case "dish aerial":
                                Snm = "DSHAER11";
                                break;

                            case "dome":
                                Snm = "DOMES011";
                                break;

                            case "flagstaff (flagpole)":
                                Snm = "FLGSTF01";
                                break;

                            case "flare stack":
                                Snm = "FLASTK11";
                                break;

                            case "mast":
                                Snm = "MSTCON14";
                                break;

                            case "monument":
                                Snm = "MONUMT12";
                                break;

                            case "radar scanner":
                                Snm = "RASCAN11";
                                break;

                            case "spire/minaret":
                                Snm = "POSGEN03";
                                break;

                            case "tower":
                                // A conspicuous tower with FUNCTN 31 (radio) gets TOWERS15, while
                                // the same tower with any other or no function gets TOWERS03.
                                if (function == "radio")
                                {
                                    Snm = "TOWERS15";
                                }
                                else
                                {
                                    Snm = "TOWERS03";
                                }

                                break;

                            case "windmill":
                                Snm = "WNDMIL12";
                                break;

                            case "windmotor":
                                Snm = "WIMCON11";
                                break;

                            // Kinds not listed above are decided by the function alone; a function
                            // other than church, mosque or radio sends the landmark to the parser.
                            default:
                                switch (function)
                                {
                                    case "church":
                                        Snm = "BUIREL13";
                                        break;

                                    case "mosque":
                                        Snm = "BUIREL15";
                                        break;

                                    case "radio":
                                        Snm = "TOWERS15";
                                        break;

                                    default:
                                        goto skipTable;
                                }

                                break;
                        }
                    }
                    else
                    {
                        // The same mapping for landmarks that are not marked conspicuous, mostly
                        // with the 01, 02, 04 and 05 variants; FLGSTF01 is used in both sets.
                        switch (flagpole)
                        {
                            case "chimney":
                                Snm = "CHIMNY01";
                                break;

                            case "dish aerial":
                                Snm = "DSHAER01";
                                break;

                            case "dome":
                                Snm = "DOMES001";
                                break;

                            case "flagstaff (flagpole)":
                                Snm = "FLGSTF01";
                                break;

                            case "flare stack":
                                Snm = "FLASTK01";
                                break;

                            case "mast":
                                Snm = "MSTCON04";
                                break;

                            case "monument":
                                Snm = "MONUMT02";
                                break;

                            case "radar scanner":
                                Snm = "RASCAN01";
                                break;

                            case "spire/minaret":
                                Snm = "POSGEN01";
                                break;

                            case "tower":
                                if (function == "radio")
                                {
                                    Snm = "TOWERS05";
                                }
                                else
                                {
                                    Snm = "TOWERS01";
                                }

                                break;

                            case "windmill":
                                Snm = "WNDMIL02";
                                break;

                            case "windmotor":
                                Snm = "WIMCON01";
                                break;

                            default:
                                switch (function)
                                {
                                    case "church":
                                        Snm = "BUIREL01";
                                        break;

                                    case "mosque":
                                        Snm = "BUIREL05";
                                        break;

                                    case "radio":
                                        Snm = "TOWERS05";
                                        break;

                                    default:
                                        goto skipTable;
                                }

                                break;
                        }
                    }

                    // One lookup for the landmark name chosen by either set; a missing symbol is
                    // logged and the parser takes over.
                    symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0565", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                        goto skipTable;
                    }

                    symbol.Draw(g, 1, 1, X, Y);
                    return;
                }
                else
                {
                    // A landmark without a CATLMK kind only gets a symbol when its function is
                    // church: BUIREL13 when conspicuous, BUIREL01 otherwise. Any other function,
                    // or none, is left to the parser.
                    if (conspic == "visually conspicuous")
                    {
                        switch (function)
                        {
                            case "church":
                                Snm = "BUIREL13";
                                break;

                            default:
                                goto skipTable;
                        }

                        symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                        if (symbol == null)
                        {
                            ClassErrors.Write("Error0566", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                            goto skipTable;
                        }

                        symbol.Draw(g, 1, 1, X, Y);
                        return;
                    }
                    else
                    {
                        switch (function)
                        {
                            case "church":
                                Snm = "BUIREL01";
                                break;

                            default:
                                goto skipTable;
                        }

                        symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                        if (symbol == null)
                        {
                            ClassErrors.Write("Error0567", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                            goto skipTable;
                        }

                        symbol.Draw(g, 1, 1, X, Y);
                        return;
                    }
                }
            }
            else if (Snm == "PILPNT")
            {
                // PILPNT always uses PILPNT02, independent of its attributes.
                Snm = "PILPNT02";

                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0569", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "SILTNK")
            {
                // With a CATSIL name the symbol comes from the conspicuous or the plain table,
                // silo and grain elevator sharing one symbol. Without one, Snm stays "SILTNK" and
                // that acronym itself is looked up as a symbol name.
                if (!string.IsNullOrWhiteSpace(cat_sil))
                {
                    if (conspic == "visually conspicuous")
                    {
                        switch (cat_sil)
                        {
                            case "silo in general":
                                Snm = "SILBUI11";
                                break;

                            case "tank in general":
                                Snm = "TNKCON12";
                                break;

                            case "grain elevator":
                                Snm = "SILBUI11";
                                break;

                            case "water tower":
                                Snm = "TOWERS12";
                                break;

                            default:
                                goto skipTable;
                        }
                    }
                    else
                    {
                        switch (cat_sil)
                        {
                            case "silo in general":
                                Snm = "SILBUI01";
                                break;

                            case "tank in general":
                                Snm = "TNKCON02";
                                break;

                            case "grain elevator":
                                Snm = "SILBUI01";
                                break;

                            case "water tower":
                                Snm = "TOWERS02";
                                break;

                            default:
                                goto skipTable;
                        }
                    }
                }

                // A missing symbol, whether the mapped one or the plain SILTNK name, falls back on
                // TNKCON12; only when that also fails is an error written and the parser used.
                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    Snm = "TNKCON12";

                    symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0570", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                        goto skipTable;
                    }
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "UWTROC")
            {
                // A submerged rock without VALSOU gets UWTROC03, one with VALSOU is drawn as a
                // danger symbol with its depth, and an uncovering rock gets UWTROC04. Any other
                // water level, including an empty WATLEV, matches neither test and ends up at
                // skipTable.
                if (watlev.Contains("submerged"))
                {
                    if (string.IsNullOrWhiteSpace(valsou))
                    {
                        symbol = ClassSymbols.GetSymbol("UWTROC03", "SYM");

                        if (symbol == null)
                        {
                            ClassErrors.Write("Error0571", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'UWTROC03' not found", frid.rcid));
                            goto skipTable;
                        }

                        symbol.Draw(g, 1, 1, X, Y);
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The parsed value is written to the depth field, not to a local, so
                            // it stays with the point for later CompareTo calls and DrawDepth.
                            // Parsing uses the invariant culture, so a decimal point is expected
                            // whatever the user's locale; a malformed value is logged and the
                            // parser draws the feature instead.
                            depth = float.Parse(valsou, CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0572", "ClassEncPoints", string.Format(".Draw ... FRID {0} 'UWTROC' 'VALSOU'\r\n{1}", frid.rcid, ex.Message));
                            goto skipTable;
                        }

                        // The threshold is strict: VALSOU "20" gives DANGER01 and "20.5" gives
                        // DANGER02. A parsed NaN also gives DANGER01 because the comparison is
                        // false.
                        if (depth > 20)
                        {
                            symbol = ClassSymbols.GetSymbol("DANGER02", "SYM");
                        }
                        else
                        {
                            symbol = ClassSymbols.GetSymbol("DANGER01", "SYM");
                        }

                        if (symbol == null)
                        {
                            ClassErrors.Write("Error0573", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'DANGER0#' not found", frid.rcid));
                            goto skipTable;
                        }

                        symbol.Draw(g, 1, 1, X, Y);

                        // The depth text is placed 2 pixels left of the symbol position, and
                        // DrawDepth applies its own sounding switch and display filter, so the
                        // danger symbol can appear without a number.
                        DrawDepth(g, X - 2, Y, swept);

                        return;
                    }
                }
                else if (watlev.Contains("uncovers"))
                {
                    symbol = ClassSymbols.GetSymbol("UWTROC04", "SYM");

                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0574", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'UWTROC04' not found", frid.rcid));
                        goto skipTable;
                    }

                    symbol.Draw(g, 1, 1, X, Y);
                    return;
                }
            }
            else if (Snm == "VEGATN")
            {
                // Categories 2 to 6 go straight to the parser. Mangroves and mangrove tree use
                // TREPNT05 and the single-tree categories use TREPNT04; park, parkland, mixed
                // crops, reed, moss and an empty category reach default and also go to the parser.
                switch (cat_veg)
                {
                    case "paddy field":
                        goto skipTable;

                    case "bush":
                        goto skipTable;

                    case "deciduous wood":
                        goto skipTable;

                    case "coniferous wood":
                        goto skipTable;

                    case "wood in general (inc mixed wood)":
                        goto skipTable;

                    case "mangroves":
                        Snm = "TREPNT05";
                        break;

                    case "tree in general":
                        Snm = "TREPNT04";
                        break;

                    case "evergreen tree":
                        Snm = "TREPNT04";
                        break;

                    case "coniferous tree":
                        Snm = "TREPNT04";
                        break;

                    case "palm tree":
                        Snm = "TREPNT04";
                        break;

                    case "nipa palm tree":
                        Snm = "TREPNT04";
                        break;

                    case "casuarina tree":
                        Snm = "TREPNT04";
                        break;

                    case "eucalypt tree":
                        Snm = "TREPNT04";
                        break;

                    case "deciduous tree":
                        Snm = "TREPNT04";
                        break;

                    case "mangrove tree":
                        Snm = "TREPNT05";
                        break;

                    case "filao tree":
                        Snm = "TREPNT04";
                        break;

                    default:
                        goto skipTable;
                }

                symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                if (symbol == null)
                {
                    ClassErrors.Write("Error0575", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    goto skipTable;
                }

                symbol.Draw(g, 1, 1, X, Y);
                return;
            }
            else if (Snm == "WRECKS")
            {
                // Tests run in order and the first matching substring wins. "non-dangerous" is
                // checked before the bare "dangerous" test, otherwise a non-dangerous wreck would
                // get WRECKS05. An empty description, as when there is no CATWRK, is treated as
                // non-dangerous.
                if (wreck.Contains("wreck showing"))
                {
                    Snm = "WRECKS01";
                }
                else if (string.IsNullOrWhiteSpace(wreck) || wreck.Contains("non-dangerous"))
                {
                    Snm = "WRECKS04";
                }
                else if (wreck.Contains("dangerous wreck"))
                {
                    Snm = "WRECKS05";
                }
                else if (wreck.Contains("dangerous"))
                {
                    Snm = "WRECKS05";
                }
                else if (wreck.Contains("distributed remains of wreck"))
                {
                    Snm = "WRECKS04";
                }
                else
                {
                    // An unrecognised description is only logged; Snm keeps the value "WRECKS",
                    // which is then looked up as a symbol name when there is no VALSOU.
                    ClassErrors.Write("Error0576", "ClassEncPoints", string.Format(".Draw ... FRID {0} catwrk '{1}' not found", frid.rcid, wreck));
                }

                // Without VALSOU the category symbol is drawn. With it the wreck is drawn like a
                // submerged rock, using the depth threshold of 20 and DrawDepth, and the category
                // symbol is not used.
                if (string.IsNullOrWhiteSpace(valsou))
                {
                    symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0577", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                        goto skipTable;
                    }

                    symbol.Draw(g, 1, 1, X, Y);
                    return;
                }
                else
                {
                    // As for rocks, the parsed depth replaces the depth field; a malformed VALSOU
                    // is logged and the parser draws the wreck.
                    try
                    {
                        depth = float.Parse(valsou, CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0578", "ClassEncPoints", string.Format(".Draw ... FRID {0} 'WRECKS' 'VALSOU'\r\n{1}", frid.rcid, ex.Message));
                        goto skipTable;
                    }

                    if (depth > 20)
                    {
                        symbol = ClassSymbols.GetSymbol("DANGER02", "SYM");
                    }
                    else
                    {
                        symbol = ClassSymbols.GetSymbol("DANGER01", "SYM");
                    }

                    if (symbol == null)
                    {
                        ClassErrors.Write("Error0579", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol 'DANGER0#' 1 or 2 not found", frid.rcid));
                        goto skipTable;
                    }

                    symbol.Draw(g, 1, 1, X, Y);

                    DrawDepth(g, X - 2, Y, swept);

                    return;
                }
            }

        // Every jump from the loop and the selection lands here, as does any object whose acronym
        // matched no branch above or whose branch ended without drawing.
        skipTable:

            #endregion
            #region Display symbol from internal table

            if (item == null)
            {
                ClassSymbols.DrawQuestionMark(g, X, Y);
                return;
            }

            // The parser is initialised with the kind "Points", the record, a null argument, the
            // projected position and the collected coveredSeaArea text. Each of the item's
            // commands is then parsed in order on the same Graphics, and ResetParser must follow
            // so that the next feature starts from reset parser state.
            item.InitializeParser("Points", frid, null, X, Y, coveredSeaArea);

            foreach (string command in item.commands)
            {
                item.ParseCommand(g, command, item);
            }

            item.ResetParser();

            #endregion
        }

        /// <summary>
        /// Draw point in indicated color
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        /// <param name="colorToken">Color to draw in</param>
        public void Draw(Graphics g, string colorToken)
        {
            // Colours the point with the given colour-table token, using the same two rings as
            // DrawHighlight, and likewise finishes with PointAtObject. The parameter hides the
            // colorToken field inside this method.
            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;

            int x = (int)f.GetXfromLon(lon);
            int y = (int)f.GetYfromLat(lat);

            if (x < 0 || x > p.ClientRectangle.Width || y < 0 || y > p.ClientRectangle.Height)
            {
                return;
            }

            using (Pen p1 = new Pen(ClassColors.Colors.GetColor(colorToken), 2))
            {
                try
                {
                    g.DrawEllipse(p1, x - 2, y - 2, 4, 4);
                    g.DrawEllipse(p1, x - 10, y - 10, 20, 20);
                }
                catch (Exception ex)
                {
                    // Only the drawing is guarded; a failure is written to the console and
                    // PointAtObject still runs.
                    Console.WriteLine("ClassEncPoints.Draw ... {0}", ex.Message);
                }
            }

            ClassForms.formMarinePlotter.PointAtObject(x, y);
        }

        /// <summary>
        /// Draw a sounding
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void DrawSounding(Graphics g)
        {
            // Only SOUNDG items are handled; any other acronym returns at once. The method repeats
            // the attribute load and the time-frame and scale checks itself, so it does not rely
            // on Draw having done them.
            if (item.acronym != "SOUNDG")
            {
                return;
            }

            ClassAttributes.GetAttributeValues(frid);

            if (!ClassDisplay.ValidTimeFrame())
            {
                return;
            }

            if (!ClassDisplay.ValidScale())
            {
                return;
            }

            ClassSymbol symbol;

            string Snm;
            // Set from TECSOU below and passed to DrawDepth for the swept marker.
            bool swept = false;

            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;

            // The projected position is truncated to whole pixels before being stored as float, so
            // soundings sit on integer pixel positions, unlike the symbols drawn by Draw.
            float X = (int)f.GetXfromLon(lon);
            float Y = (int)f.GetYfromLat(lat);

            if (X < 0 || X > p.ClientRectangle.Width || Y < 0 || Y > p.ClientRectangle.Height)
            {
                return;
            }

            #region Collect attribute values

            // Same lookup loop as in Draw, but for soundings only QUASOU and TECSOU affect the
            // drawing, while INFORM and VALDCO set fields. The other listed acronyms are accepted
            // silently; unknown ones log Error0580 without a position, and SCAMAX has no separate
            // handling here.
            foreach (ClassATTF ATTFitem in frid.ATTFlist)
            {
                ClassAttribute attribute;

                if (ClassAttributes.aDictionary.ContainsKey(ATTFitem.attl))
                {
                    attribute = ClassAttributes.aDictionary[ATTFitem.attl];
                    string answer = attribute.acronym;

                    switch (answer)
                    {
                        case "":
                            break;

                        case "BCNSHP":
                            break;

                        case "BOYSHP":
                            break;

                        case "BUISHP":
                            break;

                        case "CALSGN":
                            break;

                        case "CATACH":
                            break;

                        case "CATAIR":
                            break;

                        case "CATBRG":
                            break;

                        case "CATBUA":
                            break;

                        case "CATCAM":
                            break;

                        case "CATCRN":
                            break;

                        case "CATCTR":
                            break;

                        case "CATDAM":
                            break;

                        case "CATDIS":
                            break;

                        case "CATDPG":
                            break;

                        case "CATFOG":
                            break;

                        case "CATFOR":
                            break;

                        case "CATHAF":
                            break;

                        case "CATHLK":
                            break;

                        case "CATINB":
                            break;

                        case "CATFIF":
                            break;

                        case "CATGAT":
                            break;

                        case "CATLAM":
                            break;

                        case "CATLND":
                            break;

                        case "CATLIT":
                            break;

                        case "CATLMK":
                            break;

                        case "CATMFA":
                            break;

                        case "CATMPA":
                            break;

                        case "CATMOR":
                            break;

                        case "CATOBS":
                            break;

                        case "CATOFP":
                            break;

                        case "CATPAT":
                            break;

                        case "CATPIL":
                            break;

                        case "CATPIP":
                            break;

                        case "CATPLE":
                            break;

                        case "CATPRA":
                            break;

                        case "CATPYL":
                            break;

                        case "CATROS":
                            break;

                        case "CATRAS":
                            break;

                        case "CATRSC":
                            break;

                        case "CATRTB":
                            break;

                        case "CATSCF":
                            break;

                        case "CATSEA":
                            break;

                        case "CATSIL":
                            break;

                        case "CATSIT":
                            break;

                        case "CATSIW":
                            break;

                        case "CATSLC":
                            break;

                        case "CATSLO":
                            break;

                        case "CATSPM":
                            break;

                        case "CATVEG":
                            break;

                        case "CATWAT":
                            break;

                        case "CATWED":
                            break;

                        case "CAT_TS":
                            break;

                        case "COLOUR":
                            break;

                        case "COLPAT":
                            break;

                        case "COMCHA":
                            break;

                        case "CONDTN":
                            break;

                        case "CONRAD":
                            break;

                        case "CONVIS":
                            break;

                        case "CLSDEF":
                            break;

                        case "CLSNAM":
                            break;

                        case "CURVEL":
                            break;

                        case "DATEND":
                            break;

                        case "DATSTA":
                            break;

                        case "DRVAL1":
                            break;

                        case "ELEVAT":
                            break;

                        case "ESTRNG":
                            break;

                        case "EXCLIT":
                            break;

                        case "EXPSOU":
                            break;

                        case "FUNCTN":
                            break;

                        case "HEIGHT":
                            break;

                        case "HORACC":
                            break;

                        case "HORCLR":
                            break;

                        case "LIFCAP":
                            break;

                        case "LITCHR":
                            break;

                        case "LITVIS":
                            break;

                        case "MARSYS":
                            break;

                        case "MLTYLT":
                            break;

                        case "NATCON":
                            break;

                        case "NATQUA":
                            break;

                        case "PEREND":
                            break;

                        case "PERSTA":
                            break;

                        case "PICREP":
                            break;

                        case "PILDST":
                            break;

                        case "PRODCT":
                            break;

                        case "RADIUS":
                            break;

                        case "RADWAL":
                            break;

                        case "RESTRN":
                            break;

                        case "RYRMGV":
                            break;

                        case "SCAMIN":
                            break;

                        case "SECTR1":
                            break;

                        case "SECTR2":
                            break;

                        case "SIGFRQ":
                            break;

                        case "SIGGEN":
                            break;

                        case "SIGGRP":
                            break;

                        case "SIGPER":
                            break;

                        case "SIGSEQ":
                            break;

                        case "SORDAT":
                            break;

                        case "SORIND":
                            break;

                        case "SOUACC":
                            break;

                        case "STATUS":
                            break;

                        case "SYMINS":
                            break;

                        case "TIMEND":
                            break;

                        case "TIMSTA":
                            break;

                        case "TOPSHP":
                            break;

                        case "TRAFIC":
                            break;

                        case "TS_TSP":
                            break;

                        case "TS_TSV":
                            break;

                        case "TXTDSC":
                            break;

                        case "T_MTOD":
                            break;

                        case "T_TINT":
                            break;

                        case "T_VAHC":
                            break;

                        case "VALACM":
                            break;

                        case "VALLMA":
                            break;

                        case "VALMAG":
                            break;

                        case "VALMXR":
                            break;

                        case "VALNMR":
                            break;

                        case "VERCLR":
                            break;

                        case "VERDAT":
                            break;

                        case "VERLEN":
                            break;

                        case "CATWRK":
                            string ans = attribute.GetValueDescription(ATTFitem.atvl);
                            break;

                        case "INFORM":
                            inform = ATTFitem.atvl;
                            break;

                        case "NATSUR":
                            if (item.acronym == "SBDARE")
                            {
                                string ans2 = attribute.GetValueDescription(ATTFitem.atvl);
                            }
                            break;

                        case "OBJNAM":
                            if (item.acronym == "BCNCAR")
                            {
                                string ans3 = attribute.GetValueDescription(ATTFitem.atvl);
                            }
                            else
                            {
                                string ans4 = ATTFitem.atvl;
                            }
                            break;

                        case "ORIENT":
                            string alt3 = ATTFitem.atvl;
                            break;

                        // QUASOU values 1 to 11 become a quality text in the quasou field; other
                        // values leave the previous text in place.
                        case "QUASOU":
                            switch (ATTFitem.atvl)
                            {
                                case "1":
                                    quasou = "depth known";
                                    break;

                                case "2":
                                    quasou = "depth unknown";
                                    break;

                                case "3":
                                    quasou = "doubtful sounding";
                                    break;

                                case "4":
                                    quasou = "unreliable sounding";
                                    break;

                                case "5":
                                    quasou = "no bottom found at value shown";
                                    break;

                                case "6":
                                    quasou = "least depth known";
                                    break;

                                case "7":
                                    quasou = "least depth unknown case, safe clearance at value shown";
                                    break;

                                case "8":
                                    quasou = "value reported (not surveyed)";
                                    break;

                                case "9":
                                    quasou = "value reported (not confirmed)";
                                    break;

                                case "10":
                                    quasou = "maintained depth";
                                    break;

                                case "11":
                                    quasou = "not regularly maintained";
                                    break;

                                default:
                                    break;
                            }
                            break;

                        // Same rule as in Draw: the last TECSOU attribute decides whether the
                        // sounding is swept.
                        case "TECSOU":
                            swept = attribute.GetValueDescription(ATTFitem.atvl).Contains("swept");
                            break;

                        case "VALDCO":
                            if (item.acronym == "DEPCNT")
                            {
                                colorToken = "OUTLW";
                            }
                            break;

                        case "VALSOU":
                            string alt = ATTFitem.atvl;
                            break;

                        case "WATLEV":
                            string ans7 = attribute.GetValueDescription(ATTFitem.atvl);
                            break;

                        default:
                            ClassErrors.Write("Error0580", "ClassEncPoints", string.Format(".Draw ... FRID {0} {1} attribute not processed", frid.rcid, attribute.acronym));
                            break;
                    }

                }
                else
                {
                    // Unknown codes get the same a-prefixed placeholder attribute as in Draw. Snm
                    // serves here only as a scratch string for that name; the symbol lookup below
                    // assigns it again.
                    Snm = string.Format("a{0:D5}", ATTFitem.attl);
                    ClassAttribute a = new ClassAttribute(ATTFitem.attl, Snm);
                    a.title = Snm + " unknown attribute";

                    if (!ClassAttributes.aDictionary.ContainsKey(ATTFitem.attl))
                    {
                        ClassAttributes.aDictionary.Add(ATTFitem.attl, a);
                    }
                }
            }

            #endregion

            // Nothing is drawn when soundings are switched off. Quality values 3, 4, 8 and 9
            // contain "doubtful", "unreliable" or "reported" and add SOUNDSC2 under the number:
            // QUASOU 9, "value reported (not confirmed)", gets it, while QUASOU 1, "depth known",
            // does not.
            if (ClassDisplay.bDrawSoundings)
            {
                if (quasou.Contains("reported") || quasou.Contains("doubtful") || quasou.Contains("unreliable"))
                {
                    Snm = "SOUNDSC2";
                    symbol = ClassSymbols.GetSymbol(Snm, "SYM");

                    if (symbol == null)
                    {
                        // A missing SOUNDSC2 symbol is logged, but the depth is still drawn.
                        ClassErrors.Write("Error0582", "ClassEncPoints", string.Format(".Draw ... FRID {0} symbol '{1}' not found", frid.rcid, Snm));
                    }
                    else
                    {
                        symbol.Draw(g, 1, 1, X, Y);
                    }
                }

                // DrawDepth is called at the unshifted position, unlike the rock and wreck paths,
                // which move the text 2 pixels left.
                DrawDepth(g, X, Y, swept);
            }
        }

        /// <summary>
        /// Draw INFORM symbol just above the feature
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void DrawInformSymbol(Graphics g)
        {
            // INFORM01 is fetched before the position check. The point is projected through the
            // main form and tested against the form's client size rather than the plot rectangle
            // used by the other methods; each edge is inclusive, so a point exactly on the
            // boundary is drawn.
            ClassSymbol symbol = ClassSymbols.GetSymbol("INFORM01", "SYM");

            float X = ClassForms.formMarinePlotter.GetXfromLon(lon);
            float Y = ClassForms.formMarinePlotter.GetYfromLat(lat);

            if (X < 0)
            {
                return;
            }

            if (Y < 0)
            {
                return;
            }

            if (X > ClassForms.formMarinePlotter.ClientSize.Width)
            {
                return;
            }

            if (Y > ClassForms.formMarinePlotter.ClientSize.Height)
            {
                return;
            }

            // Drawn at scale 1 with the symbol positioned at the projected point.
            symbol.Draw(g, 1, 1, X, Y);
        }

        /// <summary>
        /// Mark a point prior to drawing a ruler
        /// </summary>
        /// <param name="g">Graphics object to draw on</param>
        public void MarkPoint(Graphics g)
        {
            // Marks a ruler end point with a filled 5x5 square in the UINFO colour. The position
            // comes from calls on f.MP that receive the plot's client width and height, truncated
            // to int before the inclusive bounds test.
            FormMarinePlotter f = ClassForms.formMarinePlotter;
            PictureBox p = f.plot;

            int x = (int)f.MP.GetXfromLon(lon, p.ClientRectangle.Width);
            int y = (int)f.MP.GetYfromLat(lat, p.ClientRectangle.Height);

            if (x < 0 || x > p.ClientRectangle.Width || y < 0 || y > p.ClientRectangle.Height)
            {
                return;
            }

            // The brush is disposed by the using block after the single fill.
            using (Brush b = new SolidBrush(ClassColors.Colors.GetColor("UINFO")))
            {
                g.FillRectangle(b, x - 3, y - 3, 5, 5);
            }
        }

        /// <summary>
        /// Reports whether the point projects inside a W by H area, edges included: with W = 800, a
        /// projected X of 800 counts as viewable and 800.5 does not. Negative coordinates are
        /// rejected first. The projection uses the main form, while the size to test against comes
        /// from the caller.
        /// </summary>
        public bool IsViewable(int W, int H)
        {
            float X = ClassForms.formMarinePlotter.GetXfromLon(lon);
            float Y = ClassForms.formMarinePlotter.GetYfromLat(lat);

            if (X < 0)
            {
                return false;
            }

            if (Y < 0)
            {
                return false;
            }

            if (X > W)
            {
                return false;
            }

            if (Y > H)
            {
                return false;
            }

            return true;
        }
    }
}
