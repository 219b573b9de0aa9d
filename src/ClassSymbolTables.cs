/*
 * Loads point, line and area symbol tables from text files into shared static lists and chooses
 * the table row for a chart feature by matching its attribute values against each row's condition
 * string. It also turns TX and TE text instructions into positioned labels. At startup LoadTables
 * calls LoadDictionary once per file, and LoadDictionary calls ParseLine for each row. At draw
 * time GetItem collects the feature's attributes into a dictionary sorted by code. A type-specific
 * lookup then narrows the rows by acronym, and GetTableItem picks one. DrawTX and DrawTE split an
 * instruction with ParseCommand, take the named attribute's value, offset it from a screen point
 * and pass it to ClassTextDrawData.AddText.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
    public static class ClassSymbolTables
    {
        /// <summary>
        /// One row per table line, kept in file order. The order matters because GetTableItem
        /// returns the first row that matches. LoadDictionary fills these lists, clearing each one
        /// before it reads a file into it.
        /// </summary>
        public static List<ClassSymbolTableItem> AreaTable = new List<ClassSymbolTableItem>();
        public static List<ClassSymbolTableItem> LineTable = new List<ClassSymbolTableItem>();
        public static List<ClassSymbolTableItem> PointTable = new List<ClassSymbolTableItem>();

        #region Table Lookup

        // all of the nodes in an ENC feature share attributes, so we only need check one

        public static ClassSymbolTableItem GetItem(ClassPointData point)
        {
            // Unknown object class codes get a placeholder row from CreateItem. Known codes look
            // up the class acronym and search PointTable with the feature's attributes. Any
            // exception is logged and turned into null, so callers must handle a null row. One
            // such exception is SortedDictionary.Add throwing on a repeated attribute code.
            try
            {
                if (!ClassObjects.cDictionary.ContainsKey(point.frid.objl))
                {
                    ClassErrors.Write("Error0655", "ClassSymbolTables",
                        $".GetItem ... FRID {point.frid.rcid} point.frid.objl [{point.frid.objl}] not found.");
                    // The placeholder takes the feature's group number as its priority and has the
                    // FRID record attached.
                    var tmpItem = CreateItem(point.frid);
                    tmpItem.priority = point.frid.grup.ToString();
                    tmpItem.frid = point.frid;
                    return tmpItem;
                }

                var cObject = ClassObjects.cDictionary[point.frid.objl];
                // Attributes are keyed and sorted by code. Codes that ClassAttributes.aDictionary
                // does not know are dropped, so a row whose condition names such an attribute
                // rejects this feature.
                var attributes = new SortedDictionary<ushort, ClassAttribute>();
                foreach (var attr in point.frid.ATTFlist)
                {
                    var code = (ushort) attr.attl;
                    if (ClassAttributes.aDictionary.ContainsKey(code))
                        attributes.Add(code, new ClassAttribute(code, attr.atvl));
                }

                return PointTableLookup(cObject.acronym, attributes);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0656", "ClassSymbolTables", $".GetItem POINT {ex.Message}\r\n{ex.StackTrace}");
                return null;
            }
        }

        public static ClassSymbolTableItem GetItem(ClassLineData line)
        {
            // Same flow as the point overload, but it searches LineTable. Unknown classes get a
            // CreateItem placeholder, and exceptions become null.
            try
            {
                if (!ClassObjects.cDictionary.ContainsKey(line.frid.objl))
                {
                    ClassErrors.Write("Error0657", "ClassSymbolTables",
                        $".Tables.GetItem ... FRID {line.frid.rcid} line.frid.objl [{line.frid.objl}] not found.");
                    var tmpItem = CreateItem(line.frid);
                    tmpItem.priority = line.frid.grup.ToString();
                    tmpItem.frid = line.frid;
                    return tmpItem;
                }

                var cObject = ClassObjects.cDictionary[line.frid.objl];
                var attributes = new SortedDictionary<ushort, ClassAttribute>();
                foreach (var attr in line.frid.ATTFlist)
                {
                    if (ClassAttributes.aDictionary.ContainsKey(attr.attl))
                    {
                        var code = (ushort) attr.attl;
                        attributes.Add(code, new ClassAttribute(code, attr.atvl));
                    }
                }

                return LineTableLookup(cObject.acronym, attributes);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0658", "ClassSymbolTables", $".GetItem LINE {ex.Message}\r\n{ex.StackTrace}");
                return null;
            }
        }

        public static ClassSymbolTableItem GetItem(ClassAreaData area)
        {
            // Same flow as the point overload, but it searches AreaTable, with the same
            // placeholder and null handling.
            try
            {
                if (!ClassObjects.cDictionary.ContainsKey(area.frid.objl))
                {
                    ClassErrors.Write("Error0659", "ClassSymbolTables",
                        $".Tables.GetItem ... FRID {area.frid.rcid} area.frid.objl [{area.frid.objl}] not found.");
                    var tmpItem = CreateItem(area.frid);
                    tmpItem.priority = area.frid.grup.ToString();
                    tmpItem.frid = area.frid;
                    return tmpItem;
                }

                var cObject = ClassObjects.cDictionary[area.frid.objl];
                var attributes = new SortedDictionary<ushort, ClassAttribute>();
                foreach (var attr in area.frid.ATTFlist)
                {
                    if (ClassAttributes.aDictionary.ContainsKey(attr.attl))
                    {
                        var code = (ushort) attr.attl;
                        attributes.Add(code, new ClassAttribute(code, attr.atvl));
                    }
                }

                return AreaTableLookup(cObject.acronym, attributes);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0660", "ClassSymbolTables", $".GetItem AREA {ex.Message}\r\n{ex.StackTrace}");
                return null;
            }
        }

        public static ClassSymbolTableItem GetItem(ClassMcgFeature f, string type)
        {
            // This source keys objects by acronym in ClassObjects.aDictionary rather than by
            // numeric object code. The type letter "A", "L" or "P" chooses both the group string
            // and the table to search. A blank acronym returns null before any lookup.
            try
            {
                if (string.IsNullOrWhiteSpace(f.acronym))
                    return null;

                // Area maps to "1", line to "2" and point to "3". Any other type keeps "8". The
                // group is used only as the placeholder's priority below.
                var grup = "8"; // default group
                if (type == "A")
                    grup = "1";
                else if (type == "L")
                    grup = "2";
                else if (type == "P")
                    grup = "3";

                if (!ClassObjects.aDictionary.ContainsKey(f.acronym))
                {
                    ClassErrors.Write("Error0661", "ClassSymbolTables",
                        $".Tables.GetItem ... fid {f.fid} acronym [{f.acronym}] not found.");
                    // Only the type and acronym are set on this placeholder. This source has no
                    // FRID record, so frid is set to null.
                    var tmpItem = new ClassSymbolTableItem(type, f.acronym, "", "", "", "", "", "", "");
                    tmpItem.priority = grup;
                    tmpItem.frid = null;
                    return tmpItem;
                }

                var cObject = ClassObjects.aDictionary[f.acronym];
                var attributes = new SortedDictionary<ushort, ClassAttribute>();
                // Attribute codes arrive already resolved. Unlike the FRID overloads, nothing is
                // filtered against ClassAttributes.aDictionary here.
                foreach (var key in f.attributes.Keys)
                {
                    var attr = f.attributes[key];
                    var code = (ushort) attr.code;
                    attributes.Add(code, new ClassAttribute(code, attr.value));
                }

                // A type other than A, L or P falls through to the final null.
                if (type == "A")
                    return AreaTableLookup(cObject.acronym, attributes);
                if (type == "L")
                    return LineTableLookup(cObject.acronym, attributes);
                if (type == "P")
                    return PointTableLookup(cObject.acronym, attributes);
                return null;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0662", "ClassSymbolTables", $".GetItem AREA {ex.Message}\r\n{ex.StackTrace}");
                return null;
            }
        }

        public static string GetItemPriority(ClassMcgPoint point)
        {
            // Returns the priority of the first AreaTable row for the acronym, in file order, or
            // "" when that table has no row for it.
            var items = FindAreaItems(point.acronym); // not the techinically correct table...
            if (items.Count > 0)
                return items[0].priority;
            return "";
        }

        public static string GetItemPriority(ClassMcgLine line)
        {
            // Reads AreaTable in the same way as the point overload, taking the first row's
            // priority or "".
            var items = FindAreaItems(line.acronym); // not the techinically correct table...
            if (items.Count > 0)
                return items[0].priority;
            return "";
        }

        public static string GetItemPriority(ClassMcgArea area)
        {
            // Takes the first AreaTable row's priority for the acronym, or "" if there is none.
            var items = FindAreaItems(area.acronym); // not the techinically correct table...
            if (items.Count > 0)
                return items[0].priority;
            return "";
        }

        public static string GetItemPriority(string acronym, string type)
        {
            // Takes the lowest priority among all rows for the acronym in the AREA, LINE or POINT
            // table; any other type name gives "". Starting from "9", a row's priority replaces
            // the result when the current result sorts after it, so rows with "4" and "7" yield
            // "4". The comparison is on strings: an empty priority beats every digit, and
            // multi-digit values compare character by character.
            List<ClassSymbolTableItem> items;
            if (type == "AREA")
                items = FindAreaItems(acronym);
            else if (type == "LINE")
                items = FindLineItems(acronym);
            else if (type == "POINT")
                items = FindPointItems(acronym);
            else
                return "";
            if (items.Count > 0)
            {
                var result = "9";
                foreach (var x in items)
                    if (result.CompareTo(x.priority) > 0)
                        result = x.priority;
                return result;
            }

            return "";
        }

        public static string GetItemCategory(string acronym, string type)
        {
            // Scans the rows in table order and answers for the first one whose category is
            // DISPLAYBASE, STANDARD or OTHER, returning "B", "S" or "O". Rows with any other
            // category are passed over. The result is "" when no row qualifies or the type name is
            // not AREA, LINE or POINT.
            List<ClassSymbolTableItem> items;
            if (type == "AREA")
                items = FindAreaItems(acronym);
            else if (type == "LINE")
                items = FindLineItems(acronym);
            else if (type == "POINT")
                items = FindPointItems(acronym);
            else
                return "";
            if (items.Count > 0)
                foreach (var x in items)
                {
                    if (x.category == "DISPLAYBASE")
                        return "B";
                    if (x.category == "STANDARD")
                        return "S";
                    if (x.category == "OTHER")
                        return "O";
                }

            return "";
        }

        #endregion Table Lookup

        #region Load Table

        public static bool LoadTables()
        {
            /*
              With S-101, the AreaTable has been split into two different tables, areaPlainBoundaryTable (or "plain-edged areas") with lines that
              do not have special area border symbols and areaSymbolizedBoundaryTabe (or "symbolized-edge areas") that have symbolized borders.
              In ECDIS, the ground colored surfaces are rendered first, but not symbolized edge areas. The S-52 style black thick edges are then drawn,
              with final area boundaries rendered last.
             */
            if (!LoadLineSymbolizedTable())
                return LoadFailed();
            if (!LoadPointSymbolizedTable())
                return LoadFailed();
            if (!LoadAreaPlainBoundaryTable())
                return LoadFailed();
            if (!LoadPointPaperChartTable())
                return LoadFailed();
            if (!LoadAreaSymbolizedBoundaryTable())
                return LoadFailed();
            return true;
        }

        public static bool LoadLineSymbolizedTable()
        {
            // Each loader pairs a file name with its target list and with the type letter stamped
            // on every row parsed from that file.
            const string type = "L";
            return LoadDictionary(LineTable, lineSymbolizedTable, type);
        }

        public static bool LoadPointSymbolizedTable()
        {
            const string type = "P";
            return LoadDictionary(PointTable, pointSymbolizedTable, type);
        }

        public static bool LoadPointPaperChartTable()
        {
            const string type = "P";
            return LoadDictionary(PointTable, pointPaperChartTable, type);
        }

        public static bool LoadAreaSymbolizedBoundaryTable()
        {
            const string type = "A";
            return LoadDictionary(AreaTable, areaSymbolizedBoundaryTable, type);
        }

        public static bool LoadAreaPlainBoundaryTable()
        {
            const string type = "A";
            return LoadDictionary(AreaTable, areaPlainBoundaryTable, type);
        }

        #endregion Load Table

        #region Table Search

        public static bool HasText(string acronym)
        {
            // LIGHTS answers true without searching. For any other acronym the result is true when
            // any of its rows, in any of the three tables, has TE( or TX( in item.line. Because
            // item.line is the whole raw input line kept by ParseLine, the match can come from any
            // column of the row.
            if (acronym == "LIGHTS")
                return true;

            foreach (var item in AreaTable)
            {
                if (item.acronym != acronym)
                    continue;
                if (item.line.Contains("TE("))
                    return true;
                if (item.line.Contains("TX("))
                    return true;
            }

            foreach (var item in LineTable)
            {
                if (item.acronym != acronym)
                    continue;
                if (item.line.Contains("TE("))
                    return true;
                if (item.line.Contains("TX("))
                    return true;
            }

            foreach (var item in PointTable)
            {
                if (item.acronym != acronym)
                    continue;
                if (item.line.Contains("TE("))
                    return true;
                if (item.line.Contains("TX("))
                    return true;
            }

            return false;
        }

        public static List<ClassSymbolTableItem> FindPointItems(string acronym)
        {
            // A linear scan that returns the rows with exactly this acronym, in file order. It
            // returns a new empty list rather than null when nothing matches.
            var items = new List<ClassSymbolTableItem>();
            foreach (var item in PointTable)
                if (acronym == item.acronym)
                    items.Add(item);
            return items;
        }

        public static List<ClassSymbolTableItem> FindLineItems(string acronym)
        {
            var items = new List<ClassSymbolTableItem>();
            foreach (var item in LineTable)
                if (acronym == item.acronym)
                    items.Add(item);
            return items;
        }

        public static List<ClassSymbolTableItem> FindAreaItems(string acronym)
        {
            var items = new List<ClassSymbolTableItem>();
            foreach (var item in AreaTable)
                if (acronym == item.acronym)
                    items.Add(item);
            return items;
        }

        public static ClassSymbolTableItem PointTableLookup(string oAcronym,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // An acronym with no point rows yields null here. The line and area lookups pass an
            // empty list on, and GetTableItem makes the same test.
            var items = FindPointItems(oAcronym);
            if (items.Count == 0)
                return null;
            return GetTableItem("P", oAcronym, ref attributes, ref items);
        }

        public static ClassSymbolTableItem LineTableLookup(string oAcronym,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            var items = FindLineItems(oAcronym);
            return GetTableItem("L", oAcronym, ref attributes, ref items);
        }

        public static ClassSymbolTableItem AreaTableLookup(string oAcronym,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            var items = FindAreaItems(oAcronym);
            return GetTableItem("A", oAcronym, ref attributes, ref items);
        }

        private static ClassSymbolTableItem GetTableItem(string type, string oAcronym,
            ref SortedDictionary<ushort, ClassAttribute> attributes, ref List<ClassSymbolTableItem> items)
        {
            // Chooses one row from the candidates in three passes, each in file order. The first
            // pass looks for a row whose non-blank condition string the feature fully satisfies.
            // The second takes a row with no conditions but with instructions. The third takes any
            // row with no conditions. An empty candidate list returns null.
            if (items.Count == 0)
                return null;

            var conditions = new List<string>();
            foreach (var item in items)
            {
                // The conditions list is reused for every row, so it is cleared at the start of
                // each one. This keeps one row's conditions out of the next row's test.
                conditions.Clear();
                if (string.IsNullOrWhiteSpace(item.attributes) || item.acronym != oAcronym)
                    continue;

                // split the attribute conditions, e.g. "CATLAM1COLOUR?" into "CATLAM1" and "COLOUR?"
                var remaining = item.attributes;
                // Each condition begins with a six-letter attribute acronym. If the feature lacks
                // that attribute, the whole row is rejected without parsing the rest. A remainder
                // shorter than six characters makes Substring throw, which the GetItem callers
                // catch.
                var missing = false;
                while (remaining.Length > 0)
                {
                    var condition = remaining.Substring(0, 6);
                    var code = (ushort) ClassAttributes.GetCode(condition);
                    if (!attributes.ContainsKey(code))
                    {
                        missing = true;
                        break;
                    }

                    remaining = remaining.Substring(6);
                    // Trace of "CATLAM1COLOUR?": the first acronym "CATLAM" takes the digit to
                    // become "CATLAM1". The letter C then ends that condition without consuming
                    // anything. The next pass reads "COLOUR", and the '?' is appended to give
                    // "COLOUR?", which closes that condition.
                    while (remaining.Length > 0)
                    {
                        if (char.IsDigit(remaining[0]))
                        {
                            condition += remaining[0].ToString();
                            remaining = remaining.Substring(1);
                        }
                        else if (remaining[0] == '?')
                        {
                            condition += remaining[0].ToString();
                            remaining = remaining.Substring(1);
                            break;
                        }
                        else
                        {
                            // Any other character ends the value, and everything up to the next
                            // letter is discarded. So "CATLAM1,3COLOUR" yields the condition
                            // "CATLAM1", and ",3" is never compared.
                            while (remaining.Length > 0 && !char.IsLetter(remaining[0]))
                                remaining = remaining.Substring(1);
                            break;
                        }
                    }

                    conditions.Add(condition);
                }

                if (missing)
                    continue;

                // There are three condition forms. "ACRONM?" needs a blank value, and a bare
                // acronym needs a non-blank value. An acronym followed by digits needs an exact
                // string match, so "CATLAM1" needs the value "1" and a value of "1,3" fails. The
                // first failed condition stops the count, so matched equals the number of
                // conditions only when every one holds.
                var matched = 0;
                foreach (var condition in conditions)
                {
                    var acronym = condition.Substring(0, 6);
                    var code = (ushort) ClassAttributes.GetCode(acronym);
                    var value = attributes[code].value;
                    if (condition.Contains('?'))
                    {
                        if (!string.IsNullOrWhiteSpace(value))
                            break;
                    }
                    else if (condition == acronym)
                    {
                        if (string.IsNullOrWhiteSpace(value))
                            break;
                    }
                    else if (condition != acronym + value)
                    {
                        break;
                    }

                    matched++;
                }

                if (conditions.Count > 0 && conditions.Count == matched)
                    return item;
            }

            // A row without conditions that carries drawing instructions is preferred over one
            // with none.
            foreach (var item in items)
                if (item.acronym == oAcronym && string.IsNullOrWhiteSpace(item.attributes) &&
                    !string.IsNullOrWhiteSpace(item.instructions))
                    return item;

            foreach (var item in items)
                if (item.acronym == oAcronym && string.IsNullOrWhiteSpace(item.attributes))
                    return item;

            // When no row matches and no unconditioned row exists, a fresh item carrying only the
            // acronym is returned. The result is therefore non-null whenever the candidate list is
            // non-empty.
            return new ClassSymbolTableItem { acronym = oAcronym };
        }

        #endregion Table Search

        #region Text Drawing

        public static string[] ParseCommand(string command, ClassSymbolTableItem item)
        {
            // Splits an instruction's argument list into up to 12 strings, and unused slots stay
            // null. Text up to the first '(' is dropped, and a ')' is removed only when it is the
            // final character. For example, "TX(OBJNAM,1,2,2,'15110',0,0,CHBLK,26)" gives
            // fields[0]="OBJNAM", fields[4]="'15110'" with its quotes, fields[7]="CHBLK" and
            // fields[8]="26", and fields[9] to fields[11] are null.
            int index;
            var count = 0;
            var fields = new string[12];

            if ((index = command.IndexOf('(')) < 0)
                return null;
            command = command.Substring(index + 1);

            index = command.LastIndexOf(')');
            if (index > -1 && index == command.Length - 1)
                command = command.Substring(0, index);

            while (count < 12)
            {
                // An empty command, whether at the start or after a quoted last field, ends the
                // parse.
                if (command.Length == 0)
                    break;
                // A quoted field keeps its quotes and any commas inside them, and the comma after
                // the closing quote is consumed. If there is no closing quote, nothing is
                // consumed, so each later pass only advances count and the remaining slots stay
                // null.
                if (command[0] == '\'')
                {
                    if ((index = command.IndexOf("'", 1)) > -1)
                    {
                        fields[count] = command.Substring(0, index + 1);
                        command = command.Substring(index + 1);
                    }

                    if (command.Length > 0 && command[0] == ',')
                        command = command.Substring(1);
                }
                else
                {
                    // An unquoted field with no following comma is the last one: it takes the rest
                    // of the text and ends the parse.
                    if ((index = command.IndexOf(',')) < 0)
                    {
                        fields[count] = command;
                        break;
                    }

                    fields[count] = command.Substring(0, index);
                    command = command.Substring(index + 1);
                }

                count++;
            }

            return fields;
        }

        public static void DrawTX(Graphics g, string command, ClassSymbolTableItem item, ClassMcgNode node,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // Converts the node's longitude and latitude to plot pixels through the main form,
            // then uses the pixel overload.
            var cx = (int) ClassForms.formMarinePlotter.GetXfromLon(node.lon);
            var cy = (int) ClassForms.formMarinePlotter.GetYfromLat(node.lat);
            DrawTX(g, command, item, cx, cy, attributes);
        }

        public static void DrawTX(Graphics g, string command, ClassSymbolTableItem item, int cx, int cy,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // The label is skipped when the object's text is hidden, when the display cannot draw
            // text now, or when text drawing is turned off.
            if (!ClassObjects.IsTextVisible(item.acronym, item.group))
                return;
            if (!ClassDisplay.CanDrawText())
                return;
            if (!ClassDisplay.bDrawText)
                return;

            var fields = ParseCommand(command, item);
            if (fields == null)
                return;

            var attributeName = fields[0];
            if (attributeName == null)
            {
                ClassErrors.Write("Error0663", "ClassSymbolTables", $".DrawTX ... field[0] [{fields[0]}] unknown");
                return;
            }

            // Quote marks, including the typographic double quote, are stripped so the name can be
            // compared with attribute acronyms.
            attributeName = attributeName.Replace("'", "");
            attributeName = attributeName.Replace("‟", "");

            var text = "";
            // The text is the value of the feature attribute whose acronym equals fields[0]. Only
            // DRVAL1, INFORM, OBJNAM and ORIENT give the raw value. NATSUR gives its value
            // description, and VALMAG leaves the text empty. Any other name is logged and produces
            // no text.
            foreach (var key in attributes.Keys)
            {
                var attr = attributes[key];
                if (attr.acronym != attributeName)
                    continue;

                switch (attributeName)
                {
                    case "DRVAL1":
                    case "INFORM":
                    case "OBJNAM":
                    case "ORIENT":
                        text = attr.value;
                        break;
                    case "NATSUR":
                        text = attr.GetValueDescription(attr.value);
                        break;
                    case "VALMAG":
                        break;
                    default:
                        ClassErrors.Write("Error0664", "ClassSymbolTables",
                            $".DrawTX ... attribute [{attr.acronym}] unknown");
                        break;
                }
            }

            if (string.IsNullOrWhiteSpace(text))
                return;

            // fields[7] is the colour token resolved by ClassColors. A TX command with fewer than
            // eight arguments stops here.
            if (fields[7] == null)
            {
                ClassErrors.Write("Error0666", "ClassSymbolTables", ".DrawTX ... color field[7] undefined");
                return;
            }

            var color = ClassColors.Colors.GetColor(fields[7]);

            if (fields[8] == null)
            {
                ClassErrors.Write("Error0667", "ClassSymbolTables", ".DrawTX ... fontSize field[8] undefined");
                return;
            }

            var fontSize = 10;
            using (Brush brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSerif, fontSize))
            {
                var size = g.MeasureString(text, font);

                // A value of "-1" shifts the anchor left by the measured text width, so the text
                // ends at the point. Any other non-blank value is parsed with the invariant
                // culture as a pixel offset, and the cast truncates, so "3.5" adds 3. A parse
                // failure is logged and that offset is ignored.
                if (fields[1] == "-1")
                    cx -= (int) size.Width;
                else if (!string.IsNullOrWhiteSpace(fields[1]))
                    try
                    {
                        cx += (int) double.Parse(fields[1], CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0668", "ClassSymbolTables", $".DrawTX ... field[1], {ex.Message}");
                    }

                if (fields[2] == "-1")
                    cy -= (int) size.Height;
                else if (!string.IsNullOrWhiteSpace(fields[2]))
                    try
                    {
                        cy += (int) double.Parse(fields[2], CultureInfo.InvariantCulture);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0669", "ClassSymbolTables", $".DrawTX ... field[2], {ex.Message}");
                    }

                // Labels whose anchor falls outside the plot's client rectangle are dropped.
                // Anchors exactly at 0 or at the width or height still pass.
                if (cx < 0 || cx > ClassForms.formMarinePlotter.plot.ClientRectangle.Width)
                    return;
                if (cy < 0 || cy > ClassForms.formMarinePlotter.plot.ClientRectangle.Height)
                    return;

                ClassTextDrawData.AddText(text, font, brush, cx, cy);
            }
        }

        public static void DrawTE(Graphics g, string command, ClassSymbolTableItem item, ClassMcgNode node,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // Projects the node onto the plot, as in the DrawTX overload, before the pixel version
            // places the text.
            var cx = (int) ClassForms.formMarinePlotter.GetXfromLon(node.lon);
            var cy = (int) ClassForms.formMarinePlotter.GetYfromLat(node.lat);
            DrawTE(g, command, item, cx, cy, attributes);
        }

        public static void DrawTE(Graphics g, string command, ClassSymbolTableItem item, int cx, int cy,
            SortedDictionary<ushort, ClassAttribute> attributes)
        {
            // The same three visibility gates as DrawTX apply here. In a TE command, fields[0] is
            // a C-style format and fields[1] names the attribute. fields[6] and fields[7] set the
            // horizontal and vertical justification, and fields[8] is the colour token.
            if (!ClassObjects.IsTextVisible(item.acronym, item.group))
                return;
            if (!ClassDisplay.CanDrawText())
                return;
            if (!ClassDisplay.bDrawText)
                return;

            var fields = ParseCommand(command, item);
            if (fields == null)
                return;

            var format = fields[0];
            var text = "";
            if (string.IsNullOrWhiteSpace(format))
            {
                ClassErrors.Write("Error0670", "ClassSymbolTables", ".DrawTE ... format field[0] undefined");
                return;
            }

            format = format.Replace("'", "");
            // The C-style specifiers are rewritten as .NET composite format items. For example,
            // "'clr %4.1lf'" becomes "clr {0:F1}", and every listed numeric specifier maps to the
            // same {0:F1}. Any other '%' survives; it is logged, but drawing continues.
            format = format.Replace("%s", "{0}");
            format = format.Replace("%4.1lf", "{0:F1}");
            format = format.Replace("%03.0lf", "{0:F1}");
            format = format.Replace("%3.0lf", "{0:F1}");
            format = format.Replace("%5.1lf", "{0:F1}");
            if (format.Contains('%'))
                ClassErrors.Write("Error0671", "ClassSymbolTables",
                    $".DrawTE ... format contains C-style '%' in {format}");

            var attributeName = fields[1];
            if (attributeName == null)
            {
                ClassErrors.Write("Error0672", "ClassSymbolTables", ".DrawTE ... attribute field[1] undefined");
                return;
            }

            attributeName = attributeName.Replace("'", "");
            attributeName = attributeName.Replace("‟", "");

            // ORIENT starts from ClassAttributes.a_orient, so it has text even when the feature
            // has no ORIENT attribute. A matching ORIENT value on the feature replaces it in the
            // loop.
            if (attributeName == "ORIENT")
                text = ClassAttributes.a_orient;

            // As in DrawTX, the value comes from the attribute whose acronym equals the name. Only
            // the listed acronyms supply text, and other names are logged.
            foreach (var key in attributes.Keys)
            {
                var attr = attributes[key];
                if (attr.acronym != attributeName)
                    continue;

                switch (attr.acronym)
                {
                    case "COMCHA":
                    case "CURVEL":
                    case "DRVAL1":
                    case "ELEVAT":
                    case "VALMAG":
                    case "OBJNAM":
                    case "ORIENT":
                    case "VERCCL":
                    case "VERCLR":
                    case "VERCOP":
                    case "VERCSA":
                        text = attr.value;
                        break;
                    default:
                        ClassErrors.Write("Error0673", "ClassSymbolTables",
                            $".DrawTE ... field [{attr.acronym}] unknown");
                        break;
                }
            }

            if (string.IsNullOrWhiteSpace(text))
                return;

            // A format containing braces other than the converted placeholder can make
            // string.Format throw. The exception is logged and the label is skipped.
            try
            {
                text = string.Format(format, text);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0674", "ClassSymbolTables", $".DrawTE ... {ex.Message}");
                return;
            }

            if (fields[8] == null)
            {
                ClassErrors.Write("Error0675", "ClassSymbolTables", ".DrawTE ... font color field[8] undefined");
                return;
            }

            var color = ClassColors.Colors.GetColor(fields[8]);

            if (fields[9] == null)
            {
                ClassErrors.Write("Error0676", "ClassSymbolTables", ".DrawTE ... font size field[9] undefined");
                return;
            }

            var fontSize = 10;
            using (Brush brush = new SolidBrush(color))
            using (var font = new Font(FontFamily.GenericSerif, fontSize))
            {
                var size = g.MeasureString(text, font);

                // A value of "-1" in fields[6] moves the anchor left by the measured width, so the
                // text ends at the point.
                if (fields[6] == "-1")
                    cx -= (int) size.Width;
                else if (fields[6] == "1")
                    cx += (int) size.Height;

                // fields[7] of "-1" raises the anchor by the measured text height, and "1" lowers
                // it by the same amount.
                if (fields[7] == "-1")
                    cy -= (int) size.Height;
                else if (fields[7] == "1")
                    cy += (int) size.Height;

                if (cx < 0 || cx > ClassForms.formMarinePlotter.plot.ClientRectangle.Width)
                    return;
                if (cy < 0 || cy > ClassForms.formMarinePlotter.plot.ClientRectangle.Height)
                    return;

                ClassTextDrawData.AddText(text, font, brush, cx, cy);
            }
        }

        #endregion Text Drawing

        #region Active Tables

        /// <summary>
        /// Each name is appended directly to the symbol-tables folder path, so its leading
        /// backslash acts as the path separator.
        /// </summary>
        private static readonly string areaSymbolizedBoundaryTable = @"\areaSymbolizedBoundaryTable.txt";
        private static readonly string areaPlainBoundaryTable = @"\areaSymbolizedBoundaryTable.txt";
        private static readonly string pointPaperChartTable = @"\pointPaperChartTable.txt";
        private static readonly string pointSymbolizedTable = @"\pointSymbolizedTable.txt";
        private static readonly string lineSymbolizedTable = @"\lineSymbolizedTable.txt";

        #endregion Active Tables

        public static bool bDrawText = false;

        #region Load Table Utility Methods

        /// <summary>
        ///     LoadDictionary: Load symbol tables from files into saved memory classes
        /// </summary>
        /// <returns> true if table loaded, otherwise return falses.</returns>
        private static bool LoadDictionary(List<ClassSymbolTableItem> tableDataList, string tableName, string type)
        {
            TextReader tr;
            var inputLine = "";
            // Reads one table file into tableDataList, building a row with the given type letter
            // from each line. A missing folder is handled here: the user is told,
            // ExitMarinePlotter is called on the main form and false is returned. A missing file,
            // an unreadable file or an unparseable line shows a message and returns false, leaving
            // the exit to the caller.
            var folder = ClassFolders.GetCommonSymbolTablesFolder();
            const string msg =
                "ERROR: ClassSymbolTables.LoadDictionary {0}\r\nline {1}: {2}\r\n\r\n{3}\r\n\r\n";

            var form = ClassForms.formMarinePlotter;

            if (!Directory.Exists(folder))
            {
                MessageBox.Show(form,
                    $"The program needs to terminate.\r\n\r\nCould not find the folder\r\n\r\n{folder}\r\n\r\n",
                    "Fatal error: Could not load the symbol table");
                ClassForms.formMarinePlotter.ExitMarinePlotter();
                return false;
            }

            var fileName = folder + tableName;

            if (!File.Exists(fileName))
            {
                MessageBox.Show(form, $"Could not find the table\r\n\r\n{fileName}\r\n\r\n",
                    "Fatal error: Could not load the symbol table");
                return false;
            }

            // The list is cleared only after the file has been found, so a missing file leaves the
            // earlier contents. Any failure after this point leaves a partly filled list.
            tableDataList.Clear();
            var lineCount = 0;

            try
            {
                tr = new StreamReader(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(form, string.Format(msg, tableName, lineCount, inputLine, ex),
                    "Fatal error: Could not load the symbol table");
                return false;
            }

            // When ReadLine returns null at end of file, the continue below goes back to this
            // test, which ends the loop. lineCount counts every physical line, skipped ones
            // included, so the messages report the file's own line number.
            while (inputLine != null)
            {
                try
                {
                    inputLine = tr.ReadLine();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(form, string.Format(msg, tableName, lineCount, inputLine, ex),
                        "Fatal error: Could not load the symbol table");
                    return false;
                }

                lineCount++;

                if (inputLine == null)
                    continue;
                inputLine = inputLine.Trim();
                if (string.IsNullOrWhiteSpace(inputLine))
                    continue;
                // Lines whose first non-blank character is '*' are skipped, as are blank lines.
                if (inputLine[0] == '*')
                    continue;

                var item = ParseLine(type, inputLine);
                if (item == null)
                {
                    MessageBox.Show(form,
                        string.Format(msg, tableName, lineCount, inputLine, "Invalid line format or content."),
                        "Fatal error: Could not load the symbol table");
                    return false;
                }

                try
                {
                    tableDataList.Add(item);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(form, string.Format(msg, tableName, lineCount, inputLine, ex),
                        "Fatal error: Could not load the symbol table");
                    return false;
                }
            }

            return true;
        }

        private static ClassSymbolTableItem ParseLine(string type, string line)
        {
            // Splits a row into seven fields at each occurrence of the two-character sequence
            // quote-comma, then strips all double quotes. For example,
            // "ABCDEF","STANDARD","","SY(XYZ01)","3","O","20000" gives acronym ABCDEF and an empty
            // attribute condition. The last field, with no quote-comma after it, takes the rest of
            // the line. Commas inside an instruction, as in SY(A,B), are not preceded by a quote
            // and stay in one field.
            var fields = new string[7];
            var inputLine = line;

            int index;
            var start = 0;
            for (var i = 0; i < 7; i++)
                try
                {
                    if ((index = line.IndexOf("\",", start)) < 0)
                        fields[i] = line.Substring(start);
                    else
                        fields[i] = line.Substring(start, index - start);
                    fields[i] = fields[i].Replace("\"", "");
                    start    = index + 2;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0677", "ClassSymbolTables", ".ParseLine ... {0}", ex);
                    return null;
                }

            // The original line is passed in as the last argument. HasText later searches this raw
            // text for text instructions.
            return new ClassSymbolTableItem(
                type,
                fields[0], // acronym
                fields[1], // category
                fields[2], // attributes
                fields[3], // instructions
                fields[4], // priority
                fields[5], // displayPlane
                fields[6], // drawingPriority
                inputLine);
        }

        private static ClassSymbolTableItem CreateItem(ClassFRID frid)
        {
            // Builds a fallback row for an object class code the object catalogue does not know.
            // The priority is the group number, and the category is STANDARD for group 1 and OTHER
            // otherwise. Code 102 with value "New Object", or any code 163, marks the feature as
            // new, and code 192 supplies instructions. Unless the feature is new and has
            // instructions, NEWOBJ01 is used: SY when prim is 1, LC otherwise.
            var isNewObject = false;
            var instructions = "";

            var priority = frid.grup.ToString();
            var category = frid.grup == 1 ? "STANDARD" : "OTHER";

            var info = "";
            foreach (var attr in frid.ATTFlist)
            {
                if (attr.attl == 102 && attr.atvl == "New Object")
                    isNewObject = true;
                else if (attr.attl == 163)
                    isNewObject = true;
                else if (attr.attl == 192)
                {
                    info = "SYMINS";
                    instructions = attr.atvl;
                }
            }

            if (!isNewObject || string.IsNullOrWhiteSpace(info) || string.IsNullOrWhiteSpace(instructions))
            {
                info = "SYMINS";
                if (frid.prim == 1)
                    instructions = "SY(NEWOBJ01)";
                else
                    instructions = "LC(NEWOBJ01)";
            }

            return new ClassSymbolTableItem(
                "",
                info,
                "",
                instructions,
                priority,
                "",
                category,
                "10000",
                "");
        }

        #endregion Load Table Utility Methods

        #region Excel Table Mode Utility Methods

        /// <summary>
        ///     LoadFailed: Exit the program after giving an error message.
        /// </summary>
        private static bool LoadFailed(string tableName = "")
        {
            // The table name defaults to empty, so the message from LoadTables shows no name.
            // Application.Exit is requested, and false is returned so LoadTables can pass it
            // straight back.
            MessageBox.Show(ClassForms.formMarinePlotter,
                "Table: " + tableName + "\r\n\r\nThe program cannot continue without the symbol table\r\n\r\n",
                "Could not load the symbol table", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
            return false;
        }

        #endregion Excel Table Mode Utility Methods
    }
}
