/*
 * Represents one area feature of a 256-pixel tile: attributes keyed by code, horizontal fill runs
 * anchored at tile nodes, and perimeter node lists, all in tile coordinates 0 to 255 that are
 * offset by the tile's screen origin x, y. Draw chooses a colour token from the acronym (depth
 * areas derive it from DRVAL1/DRVAL2), then either paints the whole tile square when `filled` is
 * set or paints each fill run as a horizontal line, and finally places a text label.
 * DrawAreaPerimeter turns perimeter nodes into screen points, converts them to lat/lon through the
 * main form and hands them to a ClassMcgLine. HitTest and GetFeatureInformation serve picking and
 * the information text. GetDepthColorToken writes default depth values back into `attributes`, so
 * later calls and the information text see them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace MarinePlotter
{
    public class ClassNcvArea
    {
        /// <summary>
        /// Selects the fill colour token, the symbol-table label lookup and the per-acronym drawing
        /// exceptions in Draw.
        /// </summary>
        public string acronym = "";
        /// <summary>
        /// Keyed by attribute code; GetDepthColorToken may add or overwrite the DRVAL1 and DRVAL2
        /// entries.
        /// </summary>
        public SortedDictionary<ushort, ClassAttribute> attributes = new SortedDictionary<ushort, ClassAttribute>();
        /// <summary>
        /// Each entry names a start node by id and a run length; it is drawn on the node's row from
        /// node x to node x + length + 1.
        /// </summary>
        public List<ClassNcvAreaFillVector> fillVectors = new List<ClassNcvAreaFillVector>();
        /// <summary>
        /// Each inner list is one outline of nodes in tile coordinates, drawn as a separate line.
        /// </summary>
        public List<List<ClassNcvNode>> perimeters = new List<List<ClassNcvNode>>();
        public uint fid;
        /// <summary>
        /// When true the area covers the whole tile: it is painted as a full square, its perimeters
        /// are not drawn and HitTest accepts any point.
        /// </summary>
        public bool filled;
        /// <summary>
        /// Source of node lookups by id and of the tile position and zoom shown in the information
        /// text.
        /// </summary>
        private readonly ClassNcvTile tile;
        /// <summary>
        /// Passed to every ClassMcgLine and ClassMcgNode built for perimeter drawing.
        /// </summary>
        private readonly ClassMcgData mcg = new ClassMcgData();

        /// <summary>
        /// Collections start empty; the caller fills attributes, fill vectors, perimeters and
        /// `filled` after construction.
        /// </summary>
        public ClassNcvArea(ClassNcvTile tile, uint fid, string acronym)
        {
            this.acronym = acronym;

            this.tile = tile;
            this.fid = fid;
        }

        /// <summary>
        /// Paints with the caller's pen, so colour and transparency come from whichever Draw
        /// overload calls it. Fill runs whose node id is not in tile.NodesByID are skipped; an
        /// exception is logged and ends drawing of the remaining runs.
        /// </summary>
        private void NcvDrawAreaFillVectors(Graphics g, int x, int y, int W, int H, Pen pen)
        {
            if (W != 0) {}

            if (filled)
            {
                int x1 = x;
                // The end point sits one pixel past the 256-pixel square, into the next tile's
                // first column.
                int x2 = x + 256 + 1;

                // Draws rows y through y + 256 inclusive, 257 lines in all.
                for (int iY = y; iY < y + 256 + 1; iY++) g.DrawLine(pen, x1, iY, x2, iY);
            }
            else if (fillVectors.Count > 0)
            {
                try
                {
                    // Example: origin (100, 200), node (10, 255), length 4 gives a line from (110,
                    // 455) to (115, 455), plus a second line one row lower because the node is on
                    // the bottom row.
                    foreach (ClassNcvAreaFillVector vectorFill in fillVectors)
                    {
                        if (tile.NodesByID.ContainsKey(vectorFill.nid))
                        {
                            ClassNcvNode Node = tile.NodesByID[vectorFill.nid];

                            int x1 = x + Node.x;
                            int y1 = y + Node.y;
                            // The + 1 makes the run reach one pixel beyond length, so a run of
                            // length 0 still draws a two-pixel segment.
                            int x2 = x + Node.x + vectorFill.length + 1;
                            int y2 = y + Node.y;

                            g.DrawLine(pen, x1, y1, x2, y2);

                            // Runs on the top or bottom row get an extra line outside the tile,
                            // reaching into the neighbouring tile's edge row.
                            if (Node.y == 0)
                                g.DrawLine(pen, x1, y1 - 1, x2, y2 - 1);

                            if (Node.y == 255)
                                g.DrawLine(pen, x1, y1 + 1, x2, y2 + 1);
                        }
                    }
                }
                catch (Exception err)
                {
                    ClassNcvLog.Write(string.Format("ClassNcvArea.NcvDrawAreaFillVectors ... {0}", err.Message));
                }
            }
        }

        /// <summary>
        /// Returns without drawing for filled areas, areas with no perimeters, and tiles whose
        /// square x..x+256, y..y+256 misses the 0..W, 0..H screen box.
        /// </summary>
        public void DrawAreaPerimeter(Graphics g, int x, int y, int W, int H, bool highlight = false)
        {
            if (filled)
                return;

            if (perimeters.Count == 0)
                return;

            if (x + 256 < 0) return;
            if (x > W) return;
            if (y + 256 < 0) return;
            if (y > H) return;

            // One line object carries this area's fid, acronym and attributes and is reused for
            // every perimeter; only its LineItems change per outline.
            ClassMcgLine line = new ClassMcgLine("ClassMcgLine", mcg, fid);

            line.acronym = acronym;

            // The line gets the same attribute objects as the area, so changes to an attribute's
            // fields are seen by both.
            line.attributes.Clear();
            foreach (ushort key in attributes.Keys)
                line.attributes.Add(key, attributes[key]);

            foreach (List<ClassNcvNode> nodes in perimeters)
            {
                int j;
                bool visible = false;
                // One screen point per node, in node order.
                PointF[] points = new PointF[nodes.Count];

                for (j = 0; j < nodes.Count; j++)
                {
                    ClassNcvNode node = nodes[j];

                    // A coordinate of 255 is pushed to 256 so the outline reaches the neighbouring
                    // tile's column 0; example: origin 512 and node x 255 give 768, not 767.
                    if (node.x == 255) points[j].X = node.x + x + 1;
                    else points[j].X = node.x + x;

                    if (node.y == 255) points[j].Y = node.y + y + 1;
                    else points[j].Y = node.y + y;

                    // An outline is drawn if at least one of its points lies inside [0, W) by [0,
                    // H); otherwise it is skipped entirely.
                    if (0 <= points[j].X && points[j].X < W && 0 <= points[j].Y && points[j].Y < H) visible = true;
                }

                if (visible)
                {
                    // Cleared per outline so points of an earlier outline are not joined to this
                    // one.
                    line.LineItems.Clear();
                    foreach (PointF point in points)
                    {
                        // Screen points go back to lat/lon through the main form, so these points
                        // must be in that form's current screen coordinates.
                        double lat = ClassForms.formMarinePlotter.GetLatFromY(point.Y);
                        double lon = ClassForms.formMarinePlotter.GetLonFromX(point.X);
                        ClassMcgNode Node = new ClassMcgNode(mcg, lat, lon);
                        line.LineItems.Add(Node);
                    }

                    line.DrawLine(g, highlight, false, true);
                }
            }
        }

        /// <summary>
        /// Maps the acronym to a colour token; an empty string makes Draw return before any fill or
        /// label. Unknown acronyms are logged on every call and treated as empty. DEPARE delegates
        /// to GetDepthColorToken, which may modify `attributes`.
        /// </summary>
        private string GetFillColorToken()
        {
            switch (acronym)
            {
                case "ACHARE": return "";
                case "AIRARE": return "LANDA";
                case "ARCSLN": return "";
                case "CANALS": return "";
                case "CAUSWY": return "";
                case "CBLARE": return "";
                case "CONZNE": return "";
                case "CONVYR": return "";
                case "CTNARE": return "";
                case "CTSARE": return "";
                case "BRIDGE": return "";
                case "BUAARE": return "CHBRN";
                case "BUISGL": return "CHBRN";
                case "DAMCON": return "CHBRN";
                case "DEPARE": return GetDepthColorToken();
                case "DEPARE_IT": return "DEPIT";
                case "DEPARE_VS": return "DEPVS";   //Part of Dynamic Depth Layer
                case "DEPARE_MS": return "DEPMS";   //Part of Dynamic Depth Layer
                case "DEPARE_MD": return "DEPMD";   //Part of Dynamic Depth Layer
                case "DEPARE_DW": return "DEPDW";   //Part of Dynamic Depth Layer


                case "DRGARE": return "CHGRF";
                case "DRYDOC": return "LANDA";
                case "DMPGRD": return "";
                case "DWRTPT": return "";
                case "EXEZNE": return "";
                case "FAIRWY": return "";
                case "FERYRT": return "";
                case "FLODOC": return "";
                case "FORSTC": return "CHBRN";
                case "FSHFAC": return "";
                case "FSHZNE": return "";
                case "GATCON": return "CHBRN";
                case "GRIDRN": return "";
                case "HRBARE": return "";
                case "HRBFAC": return "";
                case "HULKES": return "CHBRN";
                case "ICEARE": return "NODTA";
                case "ISTZNE": return "";
                case "LAKARE": return "DEPVS";
                case "LOGPON": return "";
                case "LOKBSN": return "DEPVS";
                case "LNDARE": return "LANDA";
                case "LNDMRK": return "CHBRN";
                case "LNDRGN": return "";
                case "LOCMAG": return "";
                case "MARCUL": return "";
                case "MIPARE": return "";
                case "MORFAC": return "CHBRN";
                case "M_ACCY": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_COVR": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_CSCL": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_NPUB": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_NSYS": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_QUAL": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_SDAT": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "M_VDAT": return "";   //Systems Quality, Accuracy, etc - Not in use or in legend
                case "OBSTRN": return "CHGRF";
                case "OFSPLF": return "CHBRN";
                case "PILBOP": return "";
                case "PIPARE": return "";
                case "PONTON": return "";
                case "PRCARE": return "";
                case "PRDARE": return "";
                case "PYLONS": return "";
                case "RCTLPT": return "";
                case "RESARE": return "";
                case "RIVERS": return "DEPVS";
                case "RUNWAY": return "CHBRN";
                case "SBDARE": return "";
                case "SEAARE": return "";
                case "SILTNK": return "CHBRN";
                case "SLCONS": return "";
                case "SLOGRD": return "";
                case "SMCFAC": return "";
                case "SWPARE": return "";
                case "TSSRON": return "";
                case "TUNNEL": return "";
                case "TWRTPT": return "";
                case "TSEZNE": return "TRFCF";
                case "TSSLPT": return "";
                case "UNSARE": return "NODTA";
                case "VEGATN": return "";
                case "WATTUR": return "";
                case "WEDKLP": return "";
                case "WRECKS": return "";

                default:
                    ClassNcvLog.Write(string.Format("ClassNcvArea.GetFillColorToken ... {0} not processed.", acronym));
                    return "";
            }
        }

        /// <summary>
        /// Fills the area in its acronym colour, or in UINFO when highlighted, then draws its text
        /// label.
        /// </summary>
        public void Draw(Graphics g, int x, int y, int W, int H, bool highlight = false)
        {
            // Skips tiles whose 256-pixel square is entirely off-screen; example: x = -300 gives
            // -300 + 256 = -44, left of the screen.
            if (x + 256 < 0) return;
            if (x > W) return;
            if (y + 256 < 0) return;
            if (y > H) return;

            string colorToken = GetFillColorToken();

            // Areas with no colour token get neither a fill nor a label.
            if (string.IsNullOrWhiteSpace(colorToken)) return;

            Color color;

            // Highlighting replaces the colour but still needs a non-empty token to reach this
            // point.
            if (highlight)
                color = ClassColors.Colors.GetColor("UINFO");
            else
                color = ClassColors.Colors.GetColor(colorToken);

            if (filled)
            {
                // Filled DRGARE and RESARE areas get no square fill but still get a label.
                if (acronym != "DRGARE" && acronym != "RESARE")
                {
                    using (Brush brush = new SolidBrush(color))
                    {
                        g.FillRectangle(brush, x, y, 256, 256);
                    }
                }
            }
            else
            { 
                // Unfilled DRGARE areas skip their fill runs; RESARE fill runs are still painted.
                if (acronym != "DRGARE")
                {
                    using (Pen pen = new Pen(color))
                    {
                        NcvDrawAreaFillVectors(g, x, y, W, H, pen);
                    }
                }
            }

            // The label is drawn after the fill, so it stays on top.
            DrawText(g, x, y);
        }
        /// <summary>
        /// Takes the first TX( or TE( command of the area symbol-table item, only if the item's
        /// acronym equals this area's; otherwise no label. The command's first field names the
        /// attribute whose value becomes the text.
        /// </summary>
        private void DrawText(Graphics g, int x, int y)
        {
            string value = "";
            ClassSymbolTableItem symbolItem = ClassSymbolTables.AreaTableLookup(acronym, attributes);
            if (symbolItem == null) return;

            string command = "";
            foreach (string str in symbolItem.commands)
                if (str.Contains("TX(") || str.Contains("TE("))
                    if (symbolItem.acronym == acronym)
                    {
                        command = str;
                        break;
                    }

            if (string.IsNullOrWhiteSpace(command)) return;

            string[] field = ClassSymbolTables.ParseCommand(command, symbolItem);

            if (field == null) return;

            string fieldName = field[0];

            if (fieldName == null)
            {
                ClassErrors.Write("Error1768", "ClassSymbolTables", string.Format(".DrawTX ... field[0] [{0}] unknown", field[0]));
                return;
            }

            // Quote characters around the field name are stripped before comparing with attribute
            // acronyms.
            fieldName = fieldName.Replace("'", "");
            fieldName = fieldName.Replace("‟", "");

            // If several attributes carry the field name, the last in key order wins.
            foreach (ushort code in attributes.Keys)
            {
                ClassAttribute attribute = attributes[code];

                if (attribute.acronym != fieldName) continue;



                // Each `continue` moves to the next attribute and so skips the error below; any
                // other field name is logged once per matching attribute.
                switch (fieldName)
                {
                    case "DRVAL1":
                        value = attribute.value;
                        continue;
                    case "INFORM":
                        value = attribute.value;
                        continue;
                    case "NATSUR":
                        value = attribute.GetValueDescription(attribute.value);
                        continue;
                    case "OBJNAM":
                        value = attribute.value;
                        continue;
                    case "ORIENT":
                        value = attribute.value;
                        continue;
                }

                ClassErrors.Write("Error1769", "ClassSymbolTables", string.Format(".DrawTX ... attribute [{0}] unknown", fieldName));
            }

            if (string.IsNullOrWhiteSpace(value)) return;

            if (command.Contains("TX(") || command.Contains("TE("))
            {
                // Text is measured in a 10-point serif font; anything wider than 255 pixels is not
                // drawn.
                int fontSize = 10;
                SizeF size;

                using (Font font = new Font(FontFamily.GenericSerif, fontSize))
                {
                    size = g.MeasureString(value, font);
                    if (255 < size.Width) return;
                }

                int nodeX = x;
                int nodeY = y;

                if (filled)
                {
                    // center in area
                    nodeX += (256 - (int)size.Width) / 2;
                    // The label is placed 112 pixels below the tile top for a full-tile area.
                    nodeY += 112;

                }
                else
                {
                    // find widest line segment at least 24 pixels from the top and bottom of the tile

                    int maxLength = 0;
                    int maxX = 0;
                    int maxY = 0;

                    // Only runs whose row lies between 24 and 231 inclusive qualify; the longest
                    // one wins, and on equal length the first one found is kept.
                    foreach (ClassNcvAreaFillVector line in fillVectors)
                    {
                        ClassNcvNode Node = tile.GetNode(line.nid);

                        if (Node.y - 24 < 0) continue;
                        if (Node.y + 24 > 255) continue;

                        if (maxLength < line.length)
                        {
                            maxLength = line.length;
                            maxX = Node.x;
                            maxY = Node.y;
                        }
                    }

                    // With no qualifying run maxLength stays 0, so any measured text returns here.
                    if (size.Width > maxLength) return;

                    // Centres the text on the run; example: run at x 40 with length 120 and text
                    // 60 wide gives start 40 + 30 = 70, ending at 130, inside the tile.
                    int start = maxX + (maxLength - (int)size.Width) / 2;
                    if (start < 0) return;

                    if (start + size.Width > 255) return;

                    nodeX += start;
                    nodeY += maxY;
                }

                // If a command contains both markers, TX( is used.
                if (command.Contains("TX("))
                {
                    ClassSymbolTables.DrawTX(g, command, symbolItem, nodeX, nodeY, attributes);
                    return;
                }
                if (command.Contains("TE("))
                {
                    ClassSymbolTables.DrawTE(g, command, symbolItem, nodeX, nodeY, attributes);
                    return;
                }
            }
        }

        /// <summary>
        /// Overlay variant: paints in the given token at alpha 128 (about half opacity), with no
        /// per-acronym exceptions, no empty-token check and no label.
        /// </summary>
        public void Draw(Graphics g, int x, int y, int W, int H, string colorToken)
        {
            if (x + 256 < 0) return;
            if (x > W) return;
            if (y + 256 < 0) return;
            if (y > H) return;

            Color color = Color.FromArgb(128, ClassColors.Colors.GetColor(colorToken));

            if (filled)
            {
                using (Brush brush = new SolidBrush(color))
                {
                    g.FillRectangle(brush, x, y, 256, 256);
                }
            }
            else
            {
                using (Pen pen = new Pen(color))
                {
                    NcvDrawAreaFillVectors(g, x, y, W, H, pen);
                }
            }
        }

        /// <summary>
        /// Same off-screen test as DrawAreaPerimeter, which repeats it; filled areas draw nothing,
        /// and highlighting is always off.
        /// </summary>
        public void DrawPerimeter(Graphics g, int x, int y, int W, int H)
        {
            if (x + 256 < 0) return;
            if (x > W) return;
            if (y + 256 < 0) return;
            if (y > H) return;

            if (filled)
                return;

            DrawAreaPerimeter(g, x, y, W, H, false);
        }

        /// <summary>
        /// With addName false the tile-position line is dropped and the text starts at the AREA
        /// line. The object title follows if ClassObjects knows the acronym, then one section per
        /// attribute in key order.
        /// </summary>
        public string GetFeatureInformation(bool addName = true)
        {
            int z = tile.GetTileZ();
            ClassTilePosition xy = tile.GetTilePosition();

            string text = string.Format("NCV: {0}x, {1}y, {2}z\r\n", (int)xy.X, (int)xy.Y, z);

            if (addName)
                text += string.Format("AREA {0} {1}", fid, acronym);
            else
                text = string.Format("AREA {0} {1}", fid, acronym);

            ClassObject Object = ClassObjects.FindObject(acronym);
            if (Object != null) text += string.Format(" {0}", Object.title);


            foreach (ushort key in attributes.Keys)
            {
                ClassAttribute attribute = attributes[key];

                if (attribute.acronym == "INFORM")
                {
                    string information = attribute.value;
                    string acronymInform = "";

                    // Sentence and clause breaks become line breaks before the pipe-separated
                    // parts are split.
                    information = information.Replace("; ", ";\r\n");
                    information = information.Replace(". ", ".\r\n");

                    // Text before a '|' becomes an upper-cased heading, a repeat of that heading
                    // in the next part is skipped, and the text up to the next '|' is printed
                    // under it. Example: "en|EN|Keep clear|rest" gives "EN:" then "Keep clear",
                    // then "rest" with no heading.
                    while (!string.IsNullOrWhiteSpace(information))
                    {
                        int i = information.IndexOf('|');

                        if (i > -1)
                        {
                            if (string.IsNullOrWhiteSpace(acronymInform))
                            {
                                acronymInform = information.Substring(0, i).ToUpper();
                            }


                            information = information.Substring(i + 1);

                            int l = information.IndexOf('|');
                            i = l;
                            if (l > -1 && acronymInform == information.Substring(0, i).ToUpper())
                            {
                                information = information.Substring(i + 1);
                            }

                            i = information.IndexOf('|');
                            if (i > -1)
                            {
                                if (string.IsNullOrWhiteSpace(acronymInform))
                                {
                                    text += string.Format("\r\n{0}", ClassMcgFeature.SplitText(information.Substring(0, i)));
                                }
                                else
                                {
                                    text += string.Format("\r\n{0}:\r\n{1}", acronymInform, ClassMcgFeature.SplitText(information.Substring(0, i)));
                                }
                                information = information.Substring(i + 1);
                                acronymInform = "";
                            }
                            else
                            {
                                text += string.Format("\r\n{0}:\r\n{1}", acronymInform, ClassMcgFeature.SplitText(information));
                                acronymInform = "";
                                information = "";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(acronymInform))
                            {
                                text += string.Format("\r\n{0}", ClassMcgFeature.SplitText(information));
                            }
                            else
                            {
                                text += string.Format("\r\n{0}:\r\n{1}", acronymInform, ClassMcgFeature.SplitText(information));
                            }

                            information = "";
                        }

                    }
                }
                else if (attribute.acronym == "DRVAL1")
                    text += string.Format("\r\nMinimum depth {0} meters", attribute.value);
                else if (attribute.acronym == "DRVAL2")
                    text += string.Format("\r\nMaximum depth {0} meters", attribute.value);
                else
                    text += string.Format("\r\n{0}: {1}", key, attribute.value);

                // The type is looked up once and stored on the attribute object, so later calls
                // reuse it.
                if (attribute.type == 0) attribute.type = ClassAttributes.GetType(attribute.acronym);

                // Types 'L' and 'E' also get their value descriptions appended, including INFORM
                // and depth attributes of those types.
                if (attribute.type == 'L' || attribute.type == 'E')
                {
                    string desc = ClassMcgData.GetDescriptions(attribute, false);
                    if (!string.IsNullOrWhiteSpace(desc))
                        text += desc;
                }
            }

            return text + "\r\n";
        }

        /// <summary>
        /// Derives the colour from DRVAL1 alone, repairing the depth attributes first. Both missing
        /// or blank gives NODTA. A missing DRVAL1 is stored as "-1"; a blank or missing DRVAL2
        /// becomes DRVAL1 + 0.01; a DRVAL2 below DRVAL1 is overwritten the same way. Example:
        /// DRVAL1 "10", DRVAL2 "3" stores DRVAL2 "10.01" and returns the token for 10.
        /// </summary>
        public string GetDepthColorToken()
        {
            ClassAttribute attributeMin = null;
            ClassAttribute attributeMax = null;

            ushort code1 = (ushort)ClassAttributes.GetCode("DRVAL1");

            if (attributes.ContainsKey(code1))
                attributeMin = attributes[code1];

            ushort code2 = (ushort)ClassAttributes.GetCode("DRVAL2");
            if (attributes.ContainsKey(code2))
                attributeMax = attributes[code2];

            try
            {
                if (attributeMin == null || string.IsNullOrWhiteSpace(attributeMin.value))
                    if (attributeMax == null || string.IsNullOrWhiteSpace(attributeMax.value))
                        return "NODTA";
            }
            catch (Exception err)
            {
                ClassErrors.Write("Error1770", "ClassMcgArea", string.Format(".DrawArea DEPARE ... {0}", err.Message));
                return "NODTA";
            }

            // Reached only when DRVAL2 has a value, so a missing DRVAL1 is written as -1 and
            // colours the area as depth -1.
            if (attributeMin == null || string.IsNullOrWhiteSpace(attributeMin.value))
                attributes[code1] = attributeMin = new ClassAttribute(code1, "-1");

            float depthMin;
            try
            {
                depthMin = float.Parse(attributeMin.value, CultureInfo.InvariantCulture);
            }
            catch (Exception err)
            {
                ClassErrors.Write("Error1771", "ClassNcvArea", string.Format(".Draw ... invalid DRVAL1 value {0}\r\n{1}", attributeMin.value, err.Message));
                // An unparsable DRVAL1 counts as -1 here but its stored text is left unchanged.
                depthMin = -1f;
            }

            // Example: DRVAL1 "5" and no DRVAL2 adds DRVAL2 "5.01".
            if (attributeMax == null)
                attributes.Add(code2, attributeMax = new ClassAttribute(code2, (depthMin + 0.01f).ToString("F2", CultureInfo.InvariantCulture)));
            else if (string.IsNullOrWhiteSpace(attributeMax.value))
                attributes[code2].value = (depthMin + 0.01f).ToString("F2", CultureInfo.InvariantCulture);

            float depthMax = 0;
            try
            {
                depthMax = float.Parse(attributeMax.value, CultureInfo.InvariantCulture);
            }
            catch (Exception err)
            {
                // An unparsable DRVAL2 leaves depthMax at 0, so any positive DRVAL1 then triggers
                // the overwrite below.
                ClassErrors.Write("Error1772", "ClassNcvArea", string.Format(".Draw ... invalid DRVAL2 value {0}\r\n{1}", attributeMax.value, err.Message));
            }

            if (depthMax < depthMin)
            {
                depthMax = depthMin + (float)0.01;
                // The DRVAL2 entry exists here, either from the start or added above, so the
                // indexer updates it.
                attributes[code2].value = depthMax.ToString("F2", CultureInfo.InvariantCulture);
            }

            return ClassSoundings.GetColorToken(depthMin);
        }

        /// <summary>
        /// x and y are tile pixel coordinates, compared directly with node coordinates, with a
        /// tolerance of 2 pixels.
        /// </summary>
        public Boolean HitTest(int x, int y)
        {
            if (filled) return true;

            try
            {
                foreach (ClassNcvAreaFillVector line in fillVectors)
                {
                    if (tile.NodesByID.ContainsKey(line.nid))
                    {
                        ClassNcvNode Node = tile.NodesByID[line.nid];

                        // A run of length 1 is tested as a point: the node must lie within 2
                        // pixels of (x, y) on both axes.
                        if (line.length == 1)
                        {
                            if (x - 2 > Node.x || Node.x > x + 2) continue;
                            if (y - 2 > Node.y || Node.y > y + 2) continue;

                            return true;
                        }

                        // Longer runs accept y within one row of the run and x from 2 pixels
                        // before its start to 2 pixels past node x + length.
                        int y1 = Node.y - 1;
                        int y2 = Node.y + 1;

                        if (y1 <= y && y <= y2)
                        {
                            int x1 = Node.x;
                            int x2 = Node.x + line.length;

                            if (x1 - 2 <= x && x <= x2 + 2)
                                return true;
                        }
                    }
                }
            }
            catch (Exception Err)
            {
                ClassNcvLog.Write(string.Format("ClassNcvArea.NcvDrawAreaFillVectors ... {0}", Err.Message));
            }

            try
            {
                // Perimeter nodes count only if their id is in tile.NodesByID and they lie within
                // 2 pixels on both axes.
                foreach (List<ClassNcvNode> nodes in perimeters)
                    foreach (ClassNcvNode Node in nodes)
                    {
                        if (tile.NodesByID.ContainsKey(Node.nid))
                            if (x - 2 <= Node.x && Node.x <= x + 2)
                                if (y - 2 <= Node.y && Node.y <= y + 2)
                                    return true;
                    }
            }
            catch (Exception Err)
            {
                ClassNcvLog.Write(string.Format("ClassNcvArea.NcvDrawAreaPerimeter ... {0}", Err.Message));
            }

            return false;
        }
    }
}
