/*
 * Represents one line feature of a 256-pixel tile as node lists in tile coordinates, with
 * attributes keyed by code. Draw with a highlight flag maps each node list to screen points,
 * converts visible ones to lat/lon through the main form and draws them through a ClassMcgLine;
 * Draw with a colour token paints the same points directly as 3-pixel polylines. DrawText resolves
 * a label value from the symbol table, HitTest checks nodes near a tile point, and
 * GetFeatureInformation builds the information text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MarinePlotter
{
    public class ClassNcvLine
    {
        public string acronym = "";
        /// <summary>
        /// Each inner list is one polyline of nodes in tile coordinates 0 to 255.
        /// </summary>
        public List<List<ClassNcvNode>> vectors = new List<List<ClassNcvNode>>();
        public uint fid;
        private readonly ClassNcvTile tile;
        /// <summary>
        /// Passed to every ClassMcgLine and ClassMcgNode built in Draw.
        /// </summary>
        private readonly ClassMcgData mcg = new ClassMcgData();
        /// <summary>
        /// Keyed by attribute code and copied into the ClassMcgLine on each highlight-style Draw.
        /// </summary>
        public SortedDictionary<ushort, ClassAttribute> attributes = new SortedDictionary<ushort, ClassAttribute>();

        public ClassNcvLine(ClassNcvTile tile, uint fid, string acronym)
        {
            this.acronym = acronym;

            this.tile = tile;
            this.fid = fid;
        }

        /// <summary>
        /// The 3-pixel pen is created and disposed per call.
        /// </summary>
        public static void DrawLineSegment(Graphics g, int px1, int py1, int px2, int py2, Color color)
        {
            using (Pen pen = new Pen(color, 3))
            {
                g.DrawLine(pen, px1, py1, px2, py2);
            }
        }

        /// <summary>
        /// Skips tiles entirely off-screen, then draws each polyline that has at least one point
        /// inside [0, w) by [0, h), reusing one ClassMcgLine whose LineItems are cleared per
        /// polyline.
        /// </summary>
        public void Draw(Graphics g, int x, int y, int w, int h, bool highlight = false)
        {
            if (x + 256 < 0) return;
            if (x > w) return;
            if (y + 256 < 0) return;
            if (y > h) return;

            DrawText();

            ClassMcgLine mcgLine = new ClassMcgLine("ClassMcgLine", mcg, fid);
            mcgLine.acronym = acronym;
            mcgLine.attributes.Clear();
            foreach (ushort key in attributes.Keys)
                mcgLine.attributes.Add(key, attributes[key]);

            foreach (List<ClassNcvNode> nodes in vectors)
            {
                int j;
                bool visible = false;
                PointF[] points = new PointF[nodes.Count];

                for (j = 0; j < nodes.Count; j++)
                {
                    ClassNcvNode node = nodes[j];

                    // A coordinate of 255 is pushed to 256 so the line meets the neighbouring
                    // tile's column 0.
                    if (node.x == 255) points[j].X = node.x + x + 1;
                    else points[j].X = node.x + x;

                    if (node.y == 255) points[j].Y = node.y + y + 1;
                    else points[j].Y = node.y + y;

                    if (0 <= points[j].X && points[j].X < w && 0 <= points[j].Y && points[j].Y < h) visible = true;
                }

                if (visible)
                {
                    mcgLine.LineItems.Clear();
                    foreach (PointF point in points)
                    {
                        // Screen points go back to lat/lon through the main form, so they must be
                        // in that form's current screen coordinates.
                        double lat = ClassForms.formMarinePlotter.GetLatFromY(point.Y);
                        double lon = ClassForms.formMarinePlotter.GetLonFromX(point.X);
                        ClassMcgNode Node = new ClassMcgNode(mcg, lat, lon);
                        mcgLine.LineItems.Add(Node);
                    }

                    mcgLine.DrawLine(g, highlight, false, false);
                }
            }
        }

        /// <summary>
        /// Paints at full opacity with a 3-pixel pen, with no per-polyline visibility test.
        /// </summary>
        public void Draw(Graphics g, int x, int y, int w, int h, string colorToken)
        {
            if (x + 256 < 0) return;
            if (x > w) return;
            if (y + 256 < 0) return;
            if (y > h) return;

            Color color = ClassColors.Colors.GetColor(colorToken);

            foreach (List<ClassNcvNode> nodes in vectors)
            {
                PointF[] points = new PointF[nodes.Count];

                using (Pen pen = new Pen(color, 3))
                {
                    for (int j = 0; j < nodes.Count; j++)
                    {
                        ClassNcvNode node = nodes[j];

                        if (node.x == 255) points[j].X = node.x + x + 1;
                        else points[j].X = node.x + x;

                        if (node.y == 255) points[j].Y = node.y + y + 1;
                        else points[j].Y = node.y + y;
                    }

                    // An empty node list ends the whole method, so lists after it are not drawn.
                    if (points.Length == 0)
                        return;

                    // DrawLines gets two or more points; a single node is drawn as a one-pixel
                    // horizontal dash.
                    if (points.Length > 1)
                    {
                        try
                        {
                            g.DrawLines(pen, points);
                        }
                        catch (Exception err)
                        {
                            ClassNcvLog.Write(string.Format("ClassNcvLine.Draw ... {0}\r\n{1}", err.Message, err.StackTrace));
                        }
                    }
                    else
                        g.DrawLine(pen, points[0].X, points[0].Y, points[0].X + 1, points[0].Y);
                }
            }

        }

        /// <summary>
        /// Uses the point symbol table, then the first TX( or TE( command whose item acronym equals
        /// this line's; the command's first field names the attribute read. Unknown field names are
        /// logged once per matching attribute and the last matching attribute's value is kept.
        /// </summary>
        private void DrawText()
        {
            string value = "";
            ClassSymbolTableItem symbolItem = ClassSymbolTables.PointTableLookup(acronym, attributes);
            if (symbolItem == null) return;

            string command = "";
            foreach (string str in symbolItem.commands)
                if (str.Contains("TX(") || str.Contains("TE("))
                {
                    if (symbolItem.acronym == acronym)
                    {
                        command = str;
                        break;
                    }
                }

            if (string.IsNullOrWhiteSpace(command)) return;

            string[] field = ClassSymbolTables.ParseCommand(command, symbolItem);

            if (field == null) return;

            string fieldName = field[0];

            if (fieldName == null)
            {
                ClassErrors.Write("Error1773", "ClassSymbolTables", string.Format(".DrawTX ... field[0] [{0}] unknown", field[0]));
                return;
            }

            fieldName = fieldName.Replace("'", "");
            fieldName = fieldName.Replace("‟", "");

            foreach (ushort code in attributes.Keys)
            {
                ClassAttribute attribute = attributes[code];

                if (attribute.acronym != fieldName) continue;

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

                ClassErrors.Write("Error1774", "ClassSymbolTables", string.Format(".DrawTX ... attribute [{0}] unknown", fieldName));
            }

            if (string.IsNullOrWhiteSpace(value)) return;
        }

        /// <summary>
        /// With addName false the tile-position line is dropped. Only INFORM and VALDCO are printed
        /// by name; other attributes appear only through descriptions of 'L' and 'E' types.
        /// </summary>
        public string GetFeatureInformation(bool addName = true)
        {
            var z = tile.GetTileZ();
            var xy = tile.GetTilePosition();

            string text = string.Format("NCV: {0}x, {1}y, {2}z\r\n", (int)xy.X, (int)xy.Y, z);

            if (addName)
                text += string.Format("LINE {0} {1}", fid, acronym);
            else
                text = string.Format("LINE {0} {1}", fid, acronym);

            //add name/description after the feature number, if it exists in the objects ctrl file

            ClassObject Object = ClassObjects.FindObject(acronym);
            if (Object != null) text += string.Format(" {0}", Object.title);

            // Iterates a copy of the keys taken before the loop starts.
            foreach (ushort key in attributes.Keys.ToList())
            {
                ClassAttribute attribute = attributes[key];

                if (attribute.acronym == "INFORM")
                {
                    string information = attribute.value;
                    string acronymInform = "";

                    // INFORM text is split the same way as for areas: headings before '|', a
                    // repeated heading skipped, text up to the next '|' printed under it.
                    information = information.Replace("; ", ";\r\n");
                    information = information.Replace(". ", ".\r\n");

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

                if (attribute.acronym == "VALDCO")
                    text += string.Format("\r\nVALDCO: {0}", attribute.value);

                // The type is looked up once and stored on the attribute object.
                if (attribute.type == 0) attribute.type = ClassAttributes.GetType(attribute.acronym);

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
        /// x and y are tile pixel coordinates; only nodes within 2 pixels on both axes count, so
        /// points between nodes on a long segment do not hit.
        /// </summary>
        public Boolean HitTest(int x, int y)
        {
            foreach (List<ClassNcvNode> nodes in vectors)
                foreach (ClassNcvNode Node in nodes)
                {
                    if (x - 2 <= Node.x && Node.x <= x + 2)
                        if (y - 2 <= Node.y && Node.y <= y + 2)
                            return true;
                }

            return false;
        }
    }
}
