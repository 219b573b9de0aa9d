/*
 * Holds one editable area feature: its attribute list, polygon coordinates, object acronym and
 * display scale range, plus a feature record (frid) and an area data object (ad) that do the
 * drawing. The four-argument constructor builds frid and ad; the parameterless one leaves both
 * unset, and Draw dereferences ad, so only constructed instances can be drawn. The editing methods
 * change only Coordinates. Draw copies them into the shared vector and rebuilds frid's ATTF list
 * from Attributes on every call, so edits show up at the next draw. Bounds stays stale until
 * UpdateBound is called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using static MarinePlotter.ClassGeometry;

namespace MarinePlotter
{
    /// <summary>
    /// The area class
    /// </summary>
    public class ClassNcoArea
    {
        #region Members:
        /// <summary>The attribute list</summary>
        public List<ClassAttribute> Attributes = new List<ClassAttribute>();
        /// <summary>The coordinates.</summary>
        public List<ClassCoordinate> Coordinates = new List<ClassCoordinate>();
        /// <summary>The acronym/title</summary>
        public string acronym = "";
        /// <summary>The minimum display scale</summary>
        public Int16 min = -1;
        /// <summary>The maximum display scale</summary>
        public Int16 max = -1;
        /// <summary>The symbol coordinate</summary>
        ClassCoordinate symbolCoordinate = null;
        /// <summary>The vector of coordinates</summary>
        ClassVector vector = null;
        /// <summary>The area information</summary>
        readonly ClassAreaData ad;
        /// <summary>The feature record identifyer</summary>
        readonly ClassFRID frid;
        /// <summary>The bounds</summary>
        public ClassRectangleLatLon Bounds; 
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassNcoArea"/> class.
        /// </summary>
        public ClassNcoArea()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassNcoArea"/> class.
        /// </summary>
        /// <param name="acronym">The acronym.</param>
        /// <param name="attributes">The attributes.</param>
        /// <param name="min">The minimum.</param>
        /// <param name="max">The maximum.</param>
        public ClassNcoArea(string acronym, List<ClassAttribute> attributes, Int16 min, Int16 max)
        {
            // The caller's list is stored by reference, so later changes the caller makes to it
            // also change this area's attributes.
            Attributes = attributes;
            this.acronym = acronym;
            this.min = min;
            this.max = max;

            frid = new ClassFRID();

            // The record id comes from the new frid's own hash code; under C#'s default unchecked
            // conversion a negative hash becomes a large unsigned value.
            frid.rcid = (UInt32)frid.GetHashCode();
            frid.rcnm = 100;
            frid.grup = 2;
            frid.prim = 1;

            // The acronym must be one FindObject knows, because co.code is read straight away with
            // no null check.
            ClassObject co = ClassObjects.FindObject(acronym);
            frid.objl = co.code;

            // The vector field is still null here, so ad starts with no geometry; Draw supplies it
            // later by assigning ad.areaVector.
            if (acronym == "RESARE")
            {
                ad = new ClassAreaData("NCO area", frid, vector);
            }
            else
                ad = new ClassAreaData("NCO area", frid, vector);
        }
        #endregion

        #region Conversion
        /// <summary>
        /// Gets the feature information.
        /// </summary>
        /// <param name="title">if set to <c>true</c> [title].</param>
        /// <returns></returns>
        public string GetFeatureInformation(bool title = false)
        {
            // Builds the text shown for the feature: an optional header, the object title, the
            // parsed OBJNAM and INFORM texts, any VALDCO depth, and descriptions for 'L' and 'E'
            // typed attributes.
            string res;

            if (title)
                res = string.Format("NCO LINE:\r\n");
            else
                res = "";

            ClassObject object_information = ClassObjects.FindObject(acronym);

            if (object_information != null)
            {
                res += string.Format("{0}\r\n", object_information.title);
            }

            foreach (ClassAttribute attribute in Attributes)
            {
                if (attribute.acronym == "OBJNAM")
                {
                    string text = attribute.value;
                    string last_language = "";

                    // The splits after "; " and ". " break sentences onto their own lines before
                    // the language tags are parsed.
                    text = text.Replace("; ", ";\r\n");
                    text = text.Replace(". ", ".\r\n");

                    // Parses text as pairs of language tag and text separated by '|'. Example:
                    // "en|Harbour|fr|Port" gives last_language "EN" and text "Harbour|fr|Port".
                    // "Harbour" is emitted as "EN:\r\nHarbour" and text becomes "fr|Port". The
                    // next pass finds no further '|' after "FR" and emits "FR:\r\nPort" from the
                    // else branch.
                    while (!string.IsNullOrWhiteSpace(text))
                    {
                        int end = text.IndexOf('|');

                        if (end > -1)
                        {
                            if (string.IsNullOrWhiteSpace(last_language))
                                last_language = text.Substring(0, end).ToUpper();

                            text = text.Substring(end + 1);

                            // A tag repeated right after itself, as in "en|en|Harbour", is skipped
                            // so that the text rather than the second tag is printed.
                            if ((end = text.IndexOf('|')) > -1)
                            {
                                if (last_language == text.Substring(0, end).ToUpper())
                                    text = text.Substring(end + 1);
                            }

                            if ((end = text.IndexOf('|')) > -1)
                            {
                                if (string.IsNullOrWhiteSpace(last_language))
                                    res += string.Format("\r\n{0}", ClassMcgFeature.SplitText(text.Substring(0, end)));
                                else
                                    res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text.Substring(0, end)));

                                text = text.Substring(end + 1);
                                last_language = "";
                            }
                            else
                            {
                                res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text));
                                last_language = "";
                                text = "";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(last_language))
                                res += string.Format("\r\n{0}", ClassMcgFeature.SplitText(text));
                            else
                                res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text));
                            text = "";
                        }
                    }
                }

                // The INFORM value is parsed with the same tag and text rules as OBJNAM above.
                if (attribute.acronym == "INFORM")
                {
                    string text = attribute.value;
                    string last_language = "";

                    text = text.Replace("; ", ";\r\n");
                    text = text.Replace(". ", ".\r\n");

                    while (!string.IsNullOrWhiteSpace(text))
                    {
                        int end = text.IndexOf('|');

                        if (end > -1)
                        {
                            if (string.IsNullOrWhiteSpace(last_language))
                                last_language = text.Substring(0, end).ToUpper();

                            text = text.Substring(end + 1);

                            if ((end = text.IndexOf('|')) > -1)
                            {
                                if (last_language == text.Substring(0, end).ToUpper())
                                    text = text.Substring(end + 1);
                            }

                            if ((end = text.IndexOf('|')) > -1)
                            {
                                if (string.IsNullOrWhiteSpace(last_language))
                                    res += string.Format("\r\n{0}", ClassMcgFeature.SplitText(text.Substring(0, end)));
                                else
                                    res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text.Substring(0, end)));

                                text = text.Substring(end + 1);
                                last_language = "";
                            }
                            else
                            {
                                res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text));
                                last_language = "";
                                text = "";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(last_language))
                                res += string.Format("\r\n{0}", ClassMcgFeature.SplitText(text));
                            else
                                res += string.Format("\r\n{0}:\r\n{1}", last_language, ClassMcgFeature.SplitText(text));
                            text = "";
                        }
                    }
                }

                // The depth sentence is appended with no leading line break, so it runs on from
                // whatever text precedes it.
                if (attribute.acronym == "VALDCO")
                {
                    res += string.Format("{0} meter depth contour.", attribute.value);
                }

                // A type of 0 means not yet known. It is looked up once and written back into the
                // attribute object, so later calls skip the lookup.
                if (attribute.type == 0)
                    attribute.type = ClassAttributes.GetType(attribute.acronym);

                if (attribute.type == 'L' || attribute.type == 'E')
                {
                    string descriptions = ClassMcgData.GetDescriptions(attribute, false);
                    if (!string.IsNullOrWhiteSpace(descriptions))
                        res += descriptions;
                }
            }

            // The result always ends with a line break, even when nothing else was added.
            return res + "\r\n";
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draw the NCO area.
        /// </summary>
        /// <param name="g">The graphics object.</param>
        /// <param name="highlight">if set to <c>true</c> [highlight].</param>
        /// <param name="markPoints">if set to <c>true</c> [mark points].</param>
        public void Draw(Graphics g, bool highlight = false, bool markPoints = false)
        {
            // The same ClassVector is reused across draws and refilled from Coordinates each time,
            // so coordinate edits are picked up here.
            if (vector == null)
            {
                vector = new ClassVector();
            }
            else
            {
                vector.List.Clear();
            }

            foreach (ClassCoordinate coordinate in Coordinates)
            {
                ClassSG2D sG2D = new ClassSG2D() { lat = coordinate.lat, lon = coordinate.lon };
                vector.Add(sG2D);
            }

            // The record's ATTF list is rebuilt from the attributes, so edited values and removed
            // attributes reach ad.
            ad.areaVector = vector;
            // ATTFlist is the record's own list rather than a copy, so clearing it empties
            // ad.frid.ATTFlist before the list is rebuilt from Attributes.
            List<ClassATTF> ATTFlist = ad.frid.ATTFlist;
            ATTFlist.Clear();
            bool FoundIt = false, DidIt = false;

            foreach (ClassAttribute ncoattribute in  Attributes)
            {
                FoundIt = false;

                // The search runs only over entries added earlier in this same pass. If an acronym
                // appears twice in Attributes, only its first value is kept.
                foreach (ClassATTF attf in ATTFlist)
                {
                    string acronym = ClassAttributes.GetAcronym(attf.attl);

                    if (ncoattribute.acronym == ClassAttributes.GetAcronym(attf.attl))
                    {
                        FoundIt = true;
                        break;
                    }
                }

                if (!FoundIt)
                {
                    ClassATTF attf1 = new ClassATTF
                    {
                        attl = ClassAttributes.GetCode(ncoattribute.acronym),
                        atvl = ncoattribute.value
                    };
                    ATTFlist.Add(attf1);
                    DidIt = true;
                }
            }

            if (DidIt)
            {
                ad.frid.ATTFlist = ATTFlist;
            }

            // For RESARE the colour name depends on the flags: markPoints gives CHBLK with points,
            // highlight alone gives UINFO, and neither gives CHMGF. A symbol may then be added at
            // the average vertex position.
            if (acronym == "RESARE")
            {
                if (highlight)
                {
                    if (markPoints)
                        ad.Draw(g, "CHBLK", markPoints);
                    else
                        ad.Draw(g, "UINFO", false);
                }
                else if (markPoints)
                    ad.Draw(g, "CHBLK", markPoints);
                else
                    ad.Draw(g, "CHMGF", false);

                bool Allow = false;
                string symbol_name = "";
                string RESCSP = "";

                // Only the first ATTF whose attl is 131 supplies RESCSP. If none matches, RESCSP
                // stays empty and no symbol is drawn.
                foreach (ClassATTF attf2 in ad.frid.ATTFlist)
                {
                    if (attf2.attl == 131)
                    {
                        RESCSP = attf2.atvl;
                        break;
                    }
                }

                if (RESCSP != "")
                {
                    string RESCSPvalue;
                    // Only the part before the first comma is used and trimmed. For example, "2,7"
                    // becomes "2", which selects ACHRES51 and sets Allow. A value without a comma
                    // is used untrimmed.
                    int index = RESCSP.IndexOf(',');
                    if (index < 0)
                        RESCSPvalue = RESCSP;
                    else
                        RESCSPvalue = RESCSP.Substring(0, index).Trim();

                    // Values 1 and 2 select ACHRES51 and values 3 to 6 select FSHRES51. Any other
                    // value leaves symbol_name empty, so no symbol is drawn.
                    switch (RESCSPvalue)
                    {
                        case "":
                            break;

                        case "1":
                            symbol_name = "ACHRES51";
                            break;

                        case "2":
                            symbol_name = "ACHRES51";
                            Allow = true;
                            break;

                        case "3":
                            symbol_name = "FSHRES51";
                            break;

                        case "4":
                            symbol_name = "FSHRES51";
                            break;

                        case "5":
                            symbol_name = "FSHRES51";
                            break;

                        case "6":
                            symbol_name = "FSHRES51";
                            break;

                        default:
                            break;
                    }
                }

                if (symbol_name != "")
                {
                    ClassSymbol symbol;
                    // Allow, set only by value 2, replaces the chosen name with ACHRES61.
                    if (Allow)
                        symbol = ClassSymbols.GetSymbol("ACHRES61", "SYM");
                    else
                        symbol = ClassSymbols.GetSymbol(symbol_name, "SYM");

                    if (symbol != null)
                    {
                        // The symbol position is the plain mean of the vertices, not the polygon's
                        // area centroid. With no coordinates both divisions give NaN.
                        double avrLat = 0, avrLon = 0;
                        foreach (ClassCoordinate coordinate in Coordinates)
                        {
                            avrLat += coordinate.lat;
                            avrLon += coordinate.lon;
                        }
                        avrLat /= Coordinates.Count;
                        avrLon /= Coordinates.Count;

                        // symbolCoordinate is fixed by the first draw that reaches this point, and
                        // later edits do not move it. The symbol itself is still placed at the
                        // freshly computed average on every draw.
                        if (symbolCoordinate == null)
                        {
                            symbolCoordinate = new ClassCoordinate(avrLat, avrLon);
                            symbolCoordinate.lat = ClassCoordinate.SetPrecision(symbolCoordinate.lat);
                            symbolCoordinate.lon = ClassCoordinate.SetPrecision(symbolCoordinate.lon);
                        }

                        float x = ClassForms.formMarinePlotter.GetXfromLon(avrLon);
                        float y = ClassForms.formMarinePlotter.GetYfromLat(avrLat);

                        // Shifting by half the symbol's bounding box centres the symbol on the
                        // average point instead of putting its corner there.
                        x -= symbol.BB.Width / 2;
                        y -= symbol.BB.Height / 2;

                        symbol.Draw(g, 1, 1, x, y);
                    }
                }

                // Returning here keeps RESARE from being drawn a second time by the general branch
                // below.
                return;
            }

            // Other acronyms use the same flag rules, except that the plain case uses ad's default
            // drawing.
            if (highlight)
            {
                if (markPoints)
                    ad.Draw(g, "CHBLK", markPoints);
                else
                    ad.Draw(g, "UINFO", false);
            }
            else if (markPoints)
                ad.Draw(g, "CHBLK", markPoints);
            else
                ad.Draw(g);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes the specified coordinate.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns></returns>
        public bool Remove(ClassCoordinate coordinate)
        {
            // The removal is refused while fewer than three coordinates remain. A three-point area
            // may drop to two, but a two-point area cannot shrink further.
            if (Coordinates.Count < 3)
                return false;
            if (Coordinates.Contains(coordinate))
            {
                Coordinates.Remove(coordinate);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends the specified coordinate.
        /// </summary>
        /// <param name="coordinate">The coordinate.</param>
        /// <returns></returns>

        public bool Append(ClassCoordinate coordinate)
        {
            // Exact lat/lon equality rejects a duplicate vertex; no EPSILON tolerance is applied
            // here.
            foreach (ClassCoordinate c in Coordinates)
            {
                if (c.lat == coordinate.lat &&
                    c.lon == coordinate.lon)
                    return false;
            }

            Coordinates.Add(coordinate);
            return true;
        }

        /// <summary>
        /// Inserts the specified coordinate
        /// at the position of the given coordinate
        /// </summary>
        /// <param name="atCoordinate"></param>
        /// <param name="coordinate"></param>
        public bool Insert(ClassCoordinate atCoordinate, ClassCoordinate coordinate)
        {
            // The duplicate check runs before the position search, so a duplicate is rejected even
            // when atCoordinate is absent.
            foreach (ClassCoordinate c in Coordinates)
            {
                if (c.lat == coordinate.lat &&
                    c.lon == coordinate.lon)
                    return false;
            }

            for (int i = 0; i < Coordinates.Count; i++)
            {
                // atCoordinate is matched with ==, not by comparing lat and lon. Inserting at i
                // places the new point directly before it, and the method returns false if it is
                // not found.
                if (Coordinates[i] == atCoordinate)
                {
                    Coordinates.Insert(i, coordinate);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the last coordinate whatever added it, so it undoes an Append only if nothing
        /// else changed the end of the list.
        /// </summary>
        public bool UndoAppend()
        {
            if (Coordinates.Count > 0)
            {
                Coordinates.RemoveAt(Coordinates.Count - 1);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the coordinate that preceded c, or null if c was first. For [A, B, C] with c =
        /// B, B is removed and A is returned. If c is absent, nothing is removed and the last
        /// coordinate is returned.
        /// </summary>
        public ClassCoordinate UndoInsert(ClassCoordinate c)
        {
            ClassCoordinate prev = null;
            foreach (ClassCoordinate cor in Coordinates)
            {
                if (c == cor)
                {
                    // The loop breaks right after the removal, so the foreach does not continue
                    // over the changed list.
                    Coordinates.Remove(c);
                    break;
                }

                prev = cor;
            }

            return prev;
        }

        /// <summary>
        /// Only the three listed acronyms are excluded; every other acronym, including an empty
        /// one, returns true.
        /// </summary>
        public bool CanCauseAlarm()
        {
            if (acronym == "RCRTCL")
                return false;

            if (acronym == "RECTRC")
                return false;

            if (acronym == "NAVLNE")
                return false;

            return true;
        }

        #endregion

        #region Get
        /// <summary>
        /// Gets the depth value.
        /// </summary>
        /// <returns></returns>
        public float GetDepthValue()
        {
            // The first matching attribute in list order wins, whichever of the three acronyms it
            // carries.
            string depth = "";

            foreach (ClassAttribute attribute in Attributes)
            {
                if (attribute.acronym == "VALDCO" ||
                    attribute.acronym == "VALSOU" ||
                    attribute.acronym == "DRVAL1")
                {
                    depth = attribute.value;
                    break;
                }
            }

            float res;

            try
            {
                // The invariant culture makes "12.5" parse the same under any system locale. If no
                // attribute matched, depth is "" and the parse fails, so the exception below is
                // thrown.
                res = float.Parse(depth, CultureInfo.InvariantCulture);
            }
            catch (Exception exc)
            {
                throw new Exception(string.Format("ClassNCO.GetDepthValue depth {0}\r\n{1}", depth, exc.Message));
            }

            return res;
        }

        #endregion

        #region Internal copy

        /// <summary>
        /// Attributes and coordinates become new objects, so editing the copy leaves this area
        /// untouched. Only acronym and value are carried over, so attribute types are looked up
        /// again when needed.
        /// </summary>
        public ClassNcoArea Copy()
        {
            List<ClassAttribute> atts = new List<ClassAttribute>();

            foreach (ClassAttribute attr in Attributes)
            {
                ClassAttribute at = new ClassAttribute(attr.acronym, attr.value);
                atts.Add(at);
            }

            List<ClassCoordinate> coordinates = new List<ClassCoordinate>();

            foreach (ClassCoordinate c in Coordinates)
            {
                ClassCoordinate coor = new ClassCoordinate(c.lat, c.lon);
                coordinates.Add(coor);
            }

            // Building the copy through the constructor gives it a new frid and ad.
            // symbolCoordinate and Bounds are not carried over.
            ClassNcoArea copynco = new ClassNcoArea(acronym, atts, min, max)
            {
                Coordinates = coordinates
            };

            return copynco;
        }
        #endregion

        #region Calculations
        /// <summary>
        /// Updates the bound.
        /// </summary>
        public void UpdateBound()
        {
            // The start values are sentinels. With no coordinates they survive, giving a rectangle
            // whose maxima are the lowest doubles and whose minima are the highest.
            double maxLat = double.MinValue;
            double minLat = double.MaxValue;
            double maxLon = double.MinValue;
            double minLon = double.MaxValue;

            foreach (ClassCoordinate c in Coordinates)
            {
                if (maxLat < c.lat)
                    maxLat = c.lat;
                if (minLat > c.lat)
                    minLat = c.lat;
                if (maxLon < c.lon)
                    maxLon = c.lon;
                if (minLon > c.lon)
                    minLon = c.lon;
            }

            // The arguments go in the order maxLat, minLon, minLat, maxLon. For points (10, 5) and
            // (12, 3) this gives 12, 3, 10, 5.
            Bounds = new ClassRectangleLatLon(maxLat, minLon, minLat, maxLon, "");
        }

        /// <summary>
        /// Stays null until a RESARE draw has placed a symbol.
        /// </summary>
        public ClassCoordinate SymbolCoordinate => symbolCoordinate;

        #endregion
    }
}
