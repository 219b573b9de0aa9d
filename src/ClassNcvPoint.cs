/*
 * A point feature in one tile, holding a feature id, an acronym, a node and attributes keyed by
 * 16-bit codes. Draw rebuilds the feature each time as a ClassMcgPoint at the node's latitude and
 * longitude, and that object does the rendering. GetFeatureInformation builds multi-line text from
 * the tile position, the id, the object title, the INFORM text and the descriptions of list or
 * enumerated attributes. Draw, Mark and HitTest dereference node, so it must be assigned first.
 */
using ShapefileLib;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassNcvPoint
    {
        #region Properties

        private readonly ClassNcvTile tile;
        public UInt32 fid;
        public string acronym = "";
        public ClassNcvNode node;
        public SortedDictionary<UInt16, ClassAttribute> attributes = new SortedDictionary<UInt16, ClassAttribute>();
        /// <summary>
        /// One data instance is shared by every ClassMcgPoint that this feature creates in Draw.
        /// </summary>
        private readonly ClassMcgData mcg = new ClassMcgData();

        #endregion

        #region Creator

        public ClassNcvPoint(ClassNcvTile tile, UInt32 fid, string acronym)
        {
            this.tile = tile;
            this.fid = fid;
            this.acronym = acronym;
        }

        #endregion

        #region Methods

        public void Draw(Graphics g, int x, int y, int w, int h, bool highlight = false)
        {
            // Culling treats the tile as 256 pixels square; the feature is dropped when its tile
            // is wholly off the w×h surface.
            if ((x + 256 < 0) || (x > w) || (y + 256 < 0) || (y > h)) { return; }
            if (String.IsNullOrWhiteSpace(acronym)) { return; }
            if (ClassDisplay.terminate) { return; }
            if(!ClassObjects.IsVisible(acronym)) { return; }
            // A fresh point is built on each call, and the attributes are copied in so that the
            // scale-minimum test and the drawing see the current values.
            ClassMcgPoint mcgpoint = new ClassMcgPoint(mcg, fid) { acronym = acronym };
            mcgpoint.attributes.Clear();
            foreach (UInt16 key in attributes.Keys)
            {
                mcgpoint.attributes.Add(key, attributes[key]);
            }
            // NotSCAMIN returning false means the feature is hidden at the current scale.
            if (!ClassDisplay.NotSCAMIN(mcgpoint.attributes)) { return; }
            double dx = (x + node.x);
            double dy = (y + node.y);
            double lat = ClassForms.formMarinePlotter.GetLatFromY(dy);
            double lon = ClassForms.formMarinePlotter.GetLonFromX(dx);
            // Wraps longitude into -180..180; for example, -190 becomes 170.
            if (lon < -180.0) { lon += 360.0; }
            if (lon > 180.0) { lon -= 360.0; }
            mcgpoint.node = new ClassMcgNode(mcg, lat, lon);
            if (mcgpoint.IsVisible(w,h))
            {
                mcgpoint.Draw(g, highlight, false);
            }
        }
        public void Mark(Graphics g, int x, int y, int w, int h)
        {
            if ((x + 256 < 0) || (x > w) || (y + 256 < 0) || (y > h)) { return; }
            int tx = x + node.x;
            int ty = y + node.y;
            // Marks the node with two concentric rings, of radius 5 and 2, in the UINFO color.
            using (Pen p = new Pen(ClassColors.Colors.GetColor("UINFO"), 2.0F))
            {
                g.DrawEllipse(p, tx - 5, ty - 5, 10, 10);
                g.DrawEllipse(p, tx - 2, ty - 2, 4, 4);
            }
        }
        /// <summary>
        /// With addName the "NCV:" tile header comes first; without it the header is discarded and
        /// the text starts at "POINT". For example, tile (12,34,10), fid 5 and acronym "ABC" give
        /// "NCV: 12x, 34y, 10z", a blank line, then "POINT 5 ABC".
        /// </summary>
        public string GetFeatureInformation(bool addName=true)
        {
            Int32 z = tile.GetTileZ();
            ClassTilePosition tp = tile.GetTilePosition();
            string info = String.Format("NCV: {0}x, {1}y, {2}z\r\n\r\n", (int)tp.X, (int)tp.Y, z);
            if (addName)
            {
                info += String.Format(@"POINT {0} {1}", fid, acronym);
            }
            else
            {
                info = String.Format(@"POINT {0} {1}", fid, acronym);
            }
            ClassObject obj = ClassObjects.FindObject(acronym);
            if (obj != null)
            {
                info += String.Format(" {0}", obj.title);
            }
            foreach (UInt16 key in attributes.Keys)
            {
                ClassAttribute attr = attributes[key];
                if (attr.acronym == "INFORM")
                {
                    string value = attr.value;
                    string lastKey = "";
                    // Breaks after each "; " and ". " so that long INFORM text wraps before it is
                    // split on '|'.
                    value = value.Replace("; ", ";\r\n");
                    value = value.Replace(". ", ".\r\n");
                    // Each pass takes the text before the first '|' as an upper-cased key, drops a
                    // following segment equal to that key, and emits the next segment under it.
                    // Trace "name|Name|value|rest": key NAME, "Name" dropped, "NAME:" plus "value"
                    // emitted, then "rest" emitted alone on the next pass.
                    while (!String.IsNullOrWhiteSpace(value))
                    {
                        int p = value.IndexOf('|');
                        if (p > -1)
                        {
                            if (String.IsNullOrWhiteSpace(lastKey))
                            {
                                lastKey = value.Substring(0, p).ToUpper();
                            }
                            value = value.Substring(p + 1);
                            int q = value.IndexOf('|');
                            p = q;
                            if (q > -1)
                            {
                                if (lastKey == value.Substring(0, p).ToUpper())
                                {
                                    value = value.Substring(p + 1);
                                }
                            }
                            p = value.IndexOf('|');
                            if (p > -1)
                            {
                                // A blank key, as in "|x|", makes the segment print without a
                                // label.
                                if (String.IsNullOrWhiteSpace(lastKey))
                                {
                                    info += String.Format("\r\n{0}", ClassMcgFeature.SplitText(value.Substring(0, p)));
                                }
                                else
                                {
                                    info += String.Format("\r\n{0}:\r\n{1}", lastKey, ClassMcgFeature.SplitText(value.Substring(0, p)));
                                }
                                value = value.Substring(p + 1);
                                lastKey = "";
                            }
                            else
                            {
                                info += String.Format("\r\n{0}:\r\n{1}", lastKey, ClassMcgFeature.SplitText(value));
                                lastKey = "";
                                value = "";
                            }
                        }
                        else
                        {
                            if (String.IsNullOrWhiteSpace(lastKey))
                            {
                                info += String.Format("\r\n{0}", ClassMcgFeature.SplitText(value));
                            }
                            else
                            {
                                info += String.Format("\r\n{0}:\r\n{1}", lastKey, ClassMcgFeature.SplitText(value));
                            }
                            value = "";
                        }
                    }
                }
                // Type 0 means not yet resolved; the looked-up type is stored back on the
                // attribute object, so later calls skip the lookup.
                if (attr.type == 0)
                {
                    attr.type = ClassAttributes.GetType(attr.acronym);
                }
                // Only list ('L') and enumerated ('E') attributes add their descriptions; INFORM
                // is checked here as well.
                if (attr.type == 'L' || attr.type == 'E')
                {
                    string descriptions = ClassMcgData.GetDescriptions(attr, false);
                    if (!String.IsNullOrWhiteSpace(descriptions))
                    {
                        info += descriptions;
                    }
                }
            }
            return info + "\r\n";
        }

        /// <summary>
        /// Coordinates are relative to the tile; a hit means within 2 pixels of the node on both
        /// axes.
        /// </summary>
        public bool HitTest(int x, int y)
        {
            if (x - 2 <= node.x && node.x <= x + 2 && y - 2 <= node.y && node.y <= y + 2)
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
