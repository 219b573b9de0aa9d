/*
 * Models chart objects added over the base chart: a named coverage rectangle, soundings, point
 * features and line or area features. Point and line objects keep an editable list of
 * acronym/value attributes. Their constructors build a feature record whose object code comes from
 * ClassObjects, and every Draw copies the attribute list into that record before handing it to
 * ClassPointData or ClassLineData. Lines also hold an editable coordinate list that is rebuilt
 * into the draw vector on each draw, and restricted areas get a symbol at the mean of their
 * vertices. Both feature types build display text from their attributes and read a depth from the
 * first depth attribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PointF = System.Drawing.PointF;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime;
using Microsoft.Win32;
using System.Globalization;

namespace MarinePlotter
{
    #region NCO Coverage

    /// <summary>
    /// Pairs a name with a lat/lon rectangle; both are fixed at construction because the fields are
    /// readonly and the properties have getters only.
    /// </summary>
    public class ClassNcoCoverage
    {
        #region Fields

        readonly ClassRectangleLatLon coverage;
        readonly string name = "";

        #endregion    // Fields

        #region Constructors

        public ClassNcoCoverage(string name, ClassRectangleLatLon coverage)
        {
            this.coverage = coverage;
            this.name = name;
        }

        #endregion    // Constructors

        #region Properties

        public ClassRectangleLatLon Coverage { get => coverage; }
        public string Name { get => name; }

        #endregion    // Properties

    }

    #endregion   // NCO Coverage

    #region NCO Sounding

    /// <summary>
    /// Mutable record of one depth at a position. NaN for lat/lon and -1 for min/max are what the
    /// parameterless constructor leaves in place.
    /// </summary>
    public class ClassNcoSounding                     //from NCO part 3A, 8.4.1
    {

        #region Fields

        public float depth;
        public double lat = double.NaN;
        public double lon = double.NaN;
        public short min = -1;
        public short max = -1;

        #endregion    // Fields

        #region Constructors
        public ClassNcoSounding(double lat, double lon, float depth, short min, short max)
        {
            this.depth = depth;
            this.lat = lat;
            this.lon = lon;
            this.min = min;
            this.max = max;
        }
        public ClassNcoSounding() { }

        #endregion    // Constructors

        #region Public methods

        /// <summary>
        /// All five fields are value types, so changing the copy never affects this instance.
        /// </summary>
        public ClassNcoSounding Copy()
        {
            return new ClassNcoSounding(lat, lon, depth, min, max);
        }

        #endregion    // Public methods
    }

    #endregion    // NCO Sounding

    #region NCO Point

    public class ClassNcoPoint
    {

        #region Fields

        /// <summary>
        /// Holds the drawable point and its position; PdLat and PdLon read and write straight
        /// through to it.
        /// </summary>
        readonly ClassPointData pd;
        readonly ClassFRID frid;
        /// <summary>
        /// This list is what the feature really carries: it is written again into the drawn record
        /// on every Draw, so edits here show up on the next draw.
        /// </summary>
        public List<ClassAttribute> Attributes = new List<ClassAttribute>();
        public string acronym = "";
        public short min = -1;
        public short max = -1;

        #endregion    // Fields

        #region Constructors

        /// <summary>
        /// Builds a record with fixed values rcnm 100, grup 2 and prim 1, looks up the object code
        /// from the acronym, and loads the given attributes into the point's record.
        /// </summary>
        public ClassNcoPoint(string acronym, List<ClassAttribute> attributes, double lat, double lon, short min, short max)
        {
            // file RCNM 100
            frid = new ClassFRID();
            // The identifier comes from the new record's hash code. In C#'s default unchecked
            // context the cast to unsigned wraps negative values, so -1 becomes 4294967295.
            frid.rcid = (UInt32)frid.GetHashCode();
            frid.rcnm = 100;
            frid.grup = 2;
            frid.prim = 1;

            // feature prefix
            ClassObject obj = ClassObjects.FindObject(acronym);
            // The acronym must be known to ClassObjects, because obj.code is read with no null
            // check and an unknown acronym throws here.
            frid.objl = obj.code;

            pd = new ClassPointData("NCO point", frid, lat, lon, 0f);

            // The list is cleared before it is filled, so the record ends up holding only the
            // attributes passed in.
            pd.frid.ATTFlist.Clear();
            foreach (ClassAttribute a in attributes)
            {
                ClassATTF att = new ClassATTF
                {
                    attl = ClassAttributes.GetCode(a.acronym),
                    atvl = a.value
                };

                pd.frid.ATTFlist.Add(att);
            }

            // The caller's list object is kept, not a copy, so later changes through either
            // reference are seen by both.
            this.Attributes = attributes;
            this.acronym = acronym;
            this.min = min;
            this.max = max;

        }

        #endregion    // Constructors

        #region Public methods

        /// <summary>
        /// Builds display text: an optional heading, the object title when the acronym is known,
        /// and then lines taken from each attribute in list order. Every part begins or ends with
        /// CRLF, and the whole text ends with one.
        /// </summary>
        public string GetFeatureInformation(bool title = false)
        {
            string result;
            if (title)
                result = "NCO POINT:\r\n";
            else
                result = "";


            ClassObject obj = ClassObjects.FindObject(acronym);
            if (obj != null)
                result += $"{obj.title}\r\n";

            foreach (ClassAttribute attribute in Attributes)
            {
                // The name is added as it is, on a line of its own, with no '|' parsing.
                if (attribute.acronym == "OBJNAM")
                    result += $"{attribute.value}\r\n";
                if (attribute.acronym == "INFORM")
                {
                    // "; " and ". " become line breaks. The text is then read as '|'-separated
                    // parts, where the first part is an upper-cased header for the part after it.
                    // Example: "Note|Depth reduced|Other" gives "NOTE:" plus "Depth reduced", and
                    // then "Other" with no header.
                    string s = attribute.value;
                    string header = "";
                    s = s.Replace("; ", ";\r\n");
                    s = s.Replace(". ", ".\r\n");
                    // Each pass either cuts s past a '|' or sets it to "", so the loop always
                    // ends.
                    while (!string.IsNullOrWhiteSpace(s))
                    {
                        int i = s.IndexOf('|');
                        if (i > -1)
                        {
                            if (string.IsNullOrWhiteSpace(header))
                                header = s.Substring(0, i).ToUpper();

                            s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            // A part that repeats the header, ignoring case, is skipped. For
                            // "note|NOTE|text" only "NOTE:" and "text" are printed.
                            if ((i > -1) && header == s.Substring(0, i).ToUpper())
                                s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            if (i > -1)
                            {
                                if (string.IsNullOrWhiteSpace(header))
                                    result += $"\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                else
                                    result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                s = s.Substring(i + 1);
                                header = "";
                            }
                            else
                            {
                                // When no further '|' is found, the rest of the string is the body
                                // of the current header and parsing stops.
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                                header = "";
                                s = "";
                            }
                        }
                        else
                        {
                            // Text with no '|' at all is printed whole, under a header only if one
                            // is still pending.
                            if (string.IsNullOrWhiteSpace(header))
                                result += $"\r\n{ClassMcgFeature.SplitText(s)}";
                            else
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                            s = "";
                        }
                    }
                }

                // No line break is added here, so whatever comes next goes straight onto the same
                // line.
                if (attribute.acronym == "VALDCO")
                    result += $"{attribute.value} meter depth contour";

                // A type of 0 means it has not been looked up yet. The result is stored on the
                // shared attribute, so the lookup happens once per attribute object.
                if (attribute.type == 0)
                    attribute.type = ClassAttributes.GetType(attribute.acronym);

                // Only attributes of type 'L' or 'E' get their coded values turned into
                // descriptions by ClassMcgData.
                if (attribute.type == 'L' || attribute.type == 'E')
                {
                    string description = ClassMcgData.GetDescriptions(attribute);
                    if (!string.IsNullOrWhiteSpace(description))
                        result += description;
                }
            }

            return result + "\r\n";
        }

        /// <summary>
        /// Makes new attribute objects with the same acronym and value, so editing the copy leaves
        /// this point alone. The stored type is not carried over and is looked up again when
        /// needed. The constructor also gives the copy a new record identifier.
        /// </summary>
        public ClassNcoPoint Copy()
        {
            List<ClassAttribute> a = new List<ClassAttribute>();
            foreach (ClassAttribute attribute in Attributes)
            {
                ClassAttribute aa = new ClassAttribute(attribute.acronym, attribute.value);
                a.Add(aa);
            }

            return new ClassNcoPoint(acronym, a, PdLat, PdLon, min, max);

        }

        /// <summary>
        /// Writes Attributes into the record again before drawing, so values edited since
        /// construction are drawn.
        /// </summary>
        public void Draw(Graphics g)
        {
            pd.frid.ATTFlist.Clear();
            foreach (ClassAttribute a in Attributes)
            {
                ClassATTF att = new ClassATTF
                {
                    attl = ClassAttributes.GetCode(a.acronym),
                    atvl = a.value
                };

                pd.frid.ATTFlist.Add(att);
            }


            pd.Draw(g);
        }
        public double PdLat { get => pd.lat; set => pd.lat = value; }
        public double PdLon { get => pd.lon; set => pd.lon = value; }

        /// <summary>
        /// Returns the value of the first attribute in list order whose acronym is VALDCO, VALSOU
        /// or DRVAL1. If none is present, s stays "" and parsing it throws.
        /// </summary>
        public float GetDepthValue()
        {
            string s = "";
            float depth;

            foreach (ClassAttribute attribute in Attributes)
            {
                if (attribute.acronym == "VALDCO" || attribute.acronym == "VALSOU" || attribute.acronym == "DRVAL1")
                {
                    s = attribute.value;

                    break;
                }
            }

            try
            {
                // InvariantCulture makes "12.5" parse with a dot as the decimal separator whatever
                // the system locale is.
                depth = float.Parse(s, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                // Only the message of the parse error is kept, together with the text that failed
                // to parse.
                throw new Exception($"ClassNCO.GetDepthValue depth {s}\r\n{ex.Message}");
            }
            return depth;
        }

        /// <summary>
        /// Returns false for a fixed set of acronyms (anchorage, building, light, landmark, seabed
        /// area and similar) and true for every other acronym.
        /// </summary>
        public bool CanCauseAlarm()
        {
            if (acronym == "ACHARE")
                return false;
            if (acronym == "ACHBRT")
                return false;
            if (acronym == "BUAARE")
                return false;
            if (acronym == "BUISGL")
                return false;
            if (acronym == "FOGSIG")
                return false;
            if (acronym == "LIGHTS")
                return false;
            if (acronym == "LNDMRK")
                return false;
            if (acronym == "SBDARE")
                return false;
            if (acronym == "SILTNK")
                return false;
            if (acronym == "SMVFAC")
                return false;
            if (acronym == "WATTUR")
                return false;
            if (acronym == "WEDKLP")
                return false;

            return true;
        }

        #endregion    // Public methods

    }

    #endregion // NCO Point

    #region NCO Line

    /// <summary>
    /// Line or area feature built from an editable coordinate list and an attribute list. Draw
    /// rebuilds the line vector and the attribute record from those lists each time.
    /// </summary>
    public class ClassNcoLine
    {

        #region Fields
        /// <summary>
        /// Set the first time a restricted-area symbol is drawn and not recomputed after that. Draw
        /// itself positions the symbol from the mean it works out on each call.
        /// </summary>
        ClassCoordinate symbolCoordinate = null;
        /// <summary>
        /// Created on the first draw and cleared and refilled on later draws, so ld.lineVector
        /// keeps pointing at the same object.
        /// </summary>
        ClassVector vector;
        readonly ClassLineData ld;
        readonly ClassFRID frid;
        /// <summary>
        /// Stays null until UpdateBound is called; it does not follow changes to the coordinates by
        /// itself.
        /// </summary>
        public ClassRectangleLatLon Bounds;
        public List<ClassCoordinate> Coordinates = new List<ClassCoordinate>();
        public List<ClassAttribute> Attributes = new List<ClassAttribute>();
        public string acronym = "";
        public short min = -1;
        public short max = -1;

        #endregion    // Fields

        #region Constructors

        /// <summary>
        /// Stores the caller's attribute list itself. As with points, the acronym must be known to
        /// ClassObjects or obj.code throws.
        /// </summary>
        public ClassNcoLine(string acronym, List<ClassAttribute> attributes, short min, short max)
        {
            this.Attributes = attributes;
            this.acronym = acronym;
            this.min = min;
            this.max = max;

            // file RCNM 100
            frid = new ClassFRID();
            frid.rcid = (uint)frid.GetHashCode();
            frid.rcnm = 100;
            frid.grup = 2;
            frid.prim = 1;

            // feature prefix
            ClassObject obj = ClassObjects.FindObject(acronym);
            frid.objl = obj.code;

            // RESARE records are wrapped in ClassAreaData before going to ClassLineData; other
            // acronyms go to ClassLineData directly. Both start with a null vector, which Draw
            // fills in.
            if (acronym == "RESARE")
            {
                ClassAreaData ad = new ClassAreaData("NCO line", frid, null);
                ld = new ClassLineData("NCO line", ad);
            }
            else
                ld = new ClassLineData("NCO line", frid, null);
        }

        /// <summary>
        /// Leaves ld and frid unset, so only the public fields are usable on an instance made this
        /// way.
        /// </summary>
        public ClassNcoLine()
        {
        }

        #endregion    // Constructors

        #region Public methods

        /// <summary>
        /// Same layout as the point version, except that OBJNAM also goes through the '|' header
        /// parsing and the VALDCO text ends with a period.
        /// </summary>
        public string GetFeatureInformation(bool title = false)
        {
            string result;
            if (title)
                result = "NCO LINE:\r\n";
            else
                result = "";

            ClassObject obj = ClassObjects.FindObject(acronym);
            if (obj != null)
                result += $"{obj.title}\r\n";

            foreach (ClassAttribute attribute in Attributes)
            {
                if (attribute.acronym == "OBJNAM")
                {
                    // OBJNAM is split on '|' into header and body parts exactly as INFORM is
                    // below. Example: "Area|Closed" prints "AREA:" and then "Closed".
                    string s = attribute.value;
                    string header = "";
                    s = s.Replace("; ", ";\r\n");
                    s = s.Replace(". ", ".\r\n");
                    while (!string.IsNullOrWhiteSpace(s))
                    {
                        int i = s.IndexOf('|');
                        if (i > -1)
                        {
                            if (string.IsNullOrWhiteSpace(header))
                                header = s.Substring(0, i).ToUpper();

                            s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            if ((i > -1) && header == s.Substring(0, i).ToUpper())
                                s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            if (i > -1)
                            {
                                if (string.IsNullOrWhiteSpace(header))
                                    result += $"\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                else
                                    result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                s = s.Substring(i + 1);
                                header = "";
                            }
                            else
                            {
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                                header = "";
                                s = "";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(header))
                                result += $"\r\n{ClassMcgFeature.SplitText(s)}";
                            else
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                            s = "";
                        }
                    }
                }
                if (attribute.acronym == "INFORM")
                {
                    string s = attribute.value;
                    string header = "";
                    s = s.Replace("; ", ";\r\n");
                    s = s.Replace(". ", ".\r\n");
                    while (!string.IsNullOrWhiteSpace(s))
                    {
                        int i = s.IndexOf('|');
                        if (i > -1)
                        {
                            if (string.IsNullOrWhiteSpace(header))
                                header = s.Substring(0, i).ToUpper();

                            s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            if ((i > -1) && header == s.Substring(0, i).ToUpper())
                                s = s.Substring(i + 1);
                            i = s.IndexOf('|');
                            if (i > -1)
                            {
                                if (string.IsNullOrWhiteSpace(header))
                                    result += $"\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                else
                                    result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s.Substring(0, i))}";
                                s = s.Substring(i + 1);
                                header = "";
                            }
                            else
                            {
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                                header = "";
                                s = "";
                            }
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(header))
                                result += $"\r\n{ClassMcgFeature.SplitText(s)}";
                            else
                                result += $"\r\n{header}:\r\n{ClassMcgFeature.SplitText(s)}";
                            s = "";
                        }
                    }
                }

                // Like the point version, no line break follows, so the next attribute's text
                // joins this line.
                if (attribute.acronym == "VALDCO")
                    result += $"{attribute.value} meter depth contour.";

                if (attribute.type == 0)
                    attribute.type = ClassAttributes.GetType(attribute.acronym);

                if (attribute.type == 'L' || attribute.type == 'E')
                {
                    string description = ClassMcgData.GetDescriptions(attribute);
                    if (!string.IsNullOrWhiteSpace(description))
                        result += description;
                }
            }

            return result + "\r\n";
        }

        /// <summary>
        /// highlight picks the UINFO style and markPoints picks CHBLK with vertex marking. The
        /// markPoints choice wins over highlight in both branches.
        /// </summary>
        public void Draw(Graphics g, bool highlight = false, bool markPoints = false)
        {
            if (vector == null)
                vector = new ClassVector();
            else
                vector.List.Clear();

            // Each coordinate becomes one vector point in list order, so inserts and removals show
            // on the next draw.
            foreach (ClassCoordinate c in Coordinates)
            {
                ClassSG2D newSG = new ClassSG2D
                {
                    lat = c.lat,
                    lon = c.lon
                };
                vector.Add(newSG);
            }
            ld.lineVector = vector;

            // copy attribute from NCO list to line
            List<ClassATTF> l = ld.frid.ATTFlist;
            bool found;
            bool changed = false;
            found = false;
            changed = false;
            // The record is rebuilt from the attribute list, so edited values and removed
            // attributes show on the next draw.
            l.Clear();
            foreach (ClassAttribute a in Attributes)
            {
                found = false;
                // l was cleared just above, so this search only finds entries added earlier in
                // this same loop. When an acronym appears twice in Attributes, the first value is
                // the one kept.
                foreach (ClassATTF att in l)
                {
                    string acronym = ClassAttributes.GetAcronym(att.attl);
                    if (a.acronym == acronym)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    ClassATTF attNew = new ClassATTF
                    {
                        attl = ClassAttributes.GetCode(a.acronym),
                        atvl = a.value
                    };
                    l.Add(attNew);
                    changed = true;
                }
            }

            // l is the record's own list, so it already holds the new entries before this
            // assignment.
            if (changed)
                ld.frid.ATTFlist = l;

            // Restricted areas use CHMGF as their normal style, while the other acronyms use NCO.
            if (acronym == "RESARE")
            {
                // restricted/prohibited area with symbol at center
                if (highlight)
                {
                    if (markPoints)
                        ld.Draw(g, "CHBLK", 1, markPoints);
                    else
                        ld.Draw(g, "UINFO");
                }                
                else
                {
                    if (markPoints)
                        ld.Draw(g, "CHBLK", 1, markPoints);
                    else
                        ld.Draw(g, "CHMGF");
                }
                
                bool airProhibited = false;
                string symbol = "";
                string value = "";
                // Only the first RESTRN entry is read, by matching its attribute code.
                foreach (ClassATTF at in ld.frid.ATTFlist)
                {
                    if (at.attl == ClassAttributes.GetCode("RESTRN"))
                    {
                        value = at.atvl;
                        break;
                    }
                }
                if (value != "")
                {
                    string val;
                    // A list value uses only its first entry: "2,7" is read as "2".
                    int i = value.IndexOf(',');
                    if (i < 0)
                        val = value;
                    else
                        val = value.Substring(0, i).Trim();

                    switch (val)
                    {
                        case ("1"):     //Anchoring prohibited
                            symbol = "ACHRES51";
                            break;
                        case ("2"):     //Anchoring restricted
                            symbol = "ACHRES51";
                            // Value 2 picks ACHRES61 through airProhibited. Values 3 to 6 share
                            // FSHRES51, and any value other than 1 to 6 draws no symbol.
                            airProhibited = true;
                            break;
                        case ("3"):     //Fishing prohibited
                            symbol = "FSHRES51";
                            break;
                        case ("4"):     //Fishing restricted
                            symbol = "FSHRES51";
                            break;
                        case ("5"):     //Trawling prohibited
                            symbol = "FSHRES51";
                            break;
                        case ("6"):     //Trawling restricted
                            symbol = "FSHRES51";
                            break;
                    }
                }
                if (symbol != "")
                {
                    ClassSymbol s;
                    if (airProhibited)
                        s = ClassSymbols.GetSymbol("ACHRES61", "SYM");
                    else
                        s = ClassSymbols.GetSymbol(symbol, "SYM");

                    // A symbol name that ClassSymbols cannot find is skipped without drawing
                    // anything.
                    if (s != null)
                    {
                        // calculate middle of object
                        double lat = 0;
                        double lon = 0;
                        foreach (ClassCoordinate cc in Coordinates)
                        {
                            lat += cc.lat;
                            lon += cc.lon;
                        }
                        // This is the plain mean of the vertices: (10,20) and (12,24) give
                        // (11,22). With no coordinates both become 0/0, which is NaN.
                        lat = lat / Coordinates.Count;
                        lon = lon / Coordinates.Count;
                        if (symbolCoordinate == null)
                        {
                            symbolCoordinate = new ClassCoordinate(lat, lon);
                            symbolCoordinate.lat = ClassCoordinate.SetPrecision(symbolCoordinate.lat);
                            symbolCoordinate.lon = ClassCoordinate.SetPrecision(symbolCoordinate.lon);
                        }

                        // The position is turned into screen pixels by the main form, then moved
                        // back by half the symbol's bounding box so the symbol is centred on the
                        // mean.
                        float x = ClassForms.formMarinePlotter.GetXfromLon(lon);
                        float y = ClassForms.formMarinePlotter.GetYfromLat(lat);
                        x -= s.BB.Width / 2;
                        y -= s.BB.Height / 2;
                        s.Draw(g, 1f, 1f, x, y);
                    }
                }
            }
            else
            {
                // points, lines and area with no special symbol
                if (highlight)
                {
                    if (markPoints)
                        ld.Draw(g, "CHBLK", 1, markPoints);
                    else
                        ld.Draw(g, "UINFO");
                }
                else
                {
                    if (markPoints)
                        ld.Draw(g, "CHBLK", 1, markPoints);
                    else
                        ld.Draw(g, "NCO");
                }
            }
        }

        /// <summary>
        /// A removal is refused while the list has fewer than 3 coordinates, so a line never drops
        /// below 2 points this way. Matching uses ClassCoordinate's equality as seen by List.
        /// </summary>
        public bool Remove(ClassCoordinate coordinate)
        {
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
        /// A point with exactly the same lat and lon as an existing vertex is rejected, so the same
        /// position cannot be appended twice.
        /// </summary>
        public bool Append(ClassCoordinate coordinate)
        {
            foreach (ClassCoordinate c in Coordinates)
            {
                if ((c.lat == coordinate.lat) && (c.lon == coordinate.lon))
                    return false;
            }
            Coordinates.Add(coordinate);
            return true;
        }

        /// <summary>
        /// Puts coordinate just before atCoordinate. It returns false for a duplicate position or
        /// when atCoordinate is not in the list.
        /// </summary>
        public bool Insert(ClassCoordinate atCoordinate, ClassCoordinate coordinate)
        {
            foreach (ClassCoordinate c in Coordinates)
            {
                if ((c.lat == coordinate.lat) && (c.lon == coordinate.lon))
                    return false;
            }

            for (int i = 0; i < Coordinates.Count; i++)
            {
                // The comparison uses ==, so atCoordinate must be the same object held in the
                // list, unless ClassCoordinate overloads the operator.
                if (Coordinates[i] == atCoordinate)
                {
                    Coordinates.Insert(i, coordinate);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the last vertex whatever way it was added. It returns false only when the list
        /// is empty.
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
        /// Removes c and returns the vertex that came before it, or null when c was first. If c is
        /// not found, nothing is removed and the last vertex is returned.
        /// </summary>
        public ClassCoordinate UndoInsert(ClassCoordinate c)
        {
            ClassCoordinate result = null;
            foreach (ClassCoordinate cc in Coordinates)
            {
                if (c == cc)
                {
                    Coordinates.Remove(c);
                    // Breaking right after Remove matters, because going on with the foreach after
                    // the list has changed would throw InvalidOperationException.
                    break;
                }
                result = cc;
            }
            return result;
        }

        /// <summary>
        /// Returns false only for the route and navigation line acronyms checked here, and true for
        /// all others.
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

        /// <summary>
        /// Same lookup as the point version: the first VALDCO, VALSOU or DRVAL1 in list order,
        /// parsed with the invariant culture. It throws when none of them is present.
        /// </summary>
        public float GetDepthValue()
        {
            string s = "";
            float depth;

            foreach(ClassAttribute attribute in Attributes)
            {
                if (attribute.acronym =="VALDCO" || attribute.acronym == "VALSOU" || attribute.acronym == "DRVAL1")
                {
                    s = attribute.value;

                    break;
                }
            }

            try
            {
                depth = float.Parse(s, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new Exception($"ClassNCO.GetDepthValue depth {s}\r\n{ex.Message}");
            }
            return depth;
        }

        /// <summary>
        /// New attribute and coordinate objects are made, so edits to the copy do not reach this
        /// line. Bounds and the stored symbol position are not copied, and the constructor gives
        /// the copy a new record identifier.
        /// </summary>
        public ClassNcoLine Copy()
        {
            List<ClassAttribute> a = new List<ClassAttribute>();
            foreach (ClassAttribute attribute in Attributes)
            {
                ClassAttribute aa = new ClassAttribute(attribute.acronym, attribute.value);
                a.Add(aa);
            }

            List<ClassCoordinate> cd = new List<ClassCoordinate>();
            foreach (ClassCoordinate c in Coordinates)
            {
                ClassCoordinate cc = new ClassCoordinate(c.lat, c.lon);
                cd.Add(cc);
            }

            return new ClassNcoLine(acronym, a, min, max) { Coordinates = cd };
        }

        /// <summary>
        /// Scans every vertex for the extremes. For (10,20) and (12,24) the result is N=12, S=10,
        /// E=24, W=20. With no coordinates the starting values stay in place, so N is below S.
        /// </summary>
        public void UpdateBound()
        {
            double N = Double.MinValue;
            double S = Double.MaxValue;
            double E = Double.MinValue;
            double W = Double.MaxValue;

            foreach (ClassCoordinate c in Coordinates)
            {
                if (N < c.lat)
                    N = c.lat;
                if (S > c.lat)
                    S = c.lat;
                if (E < c.lon)
                    E = c.lon;
                if (W > c.lon)
                    W = c.lon;
            }

            // The rectangle's arguments go in the order north, west, south, east.
            Bounds = new ClassRectangleLatLon(N, W, S, E, "");
        }

        /// <summary>
        /// Null until a restricted-area symbol has been drawn once; after that it holds the mean
        /// computed then, rounded by SetPrecision.
        /// </summary>
        public ClassCoordinate SymbolCoordinate { get => symbolCoordinate; }

        #endregion    // Public methods

    }

    #endregion // NCO Line
}
