/*
 * Describes one attribute kind together with a value: its numeric code, type character, acronym
 * and title come from the static ClassAttributes tables. The constructors differ in what they
 * start from: an acronym, an acronym plus a raw value that is first scrubbed of unprintable
 * characters, or a numeric code. The value helpers read this attribute's text in
 * ClassAttributes.vDictionary as semicolon-separated value and description entries that may end in
 * a "Remark:" section. From it they turn coded values into words, pull out remarks or list the
 * allowed values.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassAttribute
    {
        public bool bTitle = false;
        public uint code = 0;
        public char type = ' ';
        public string acronym = "";
        public string title = "";
        public string value = "";

        public ClassAttribute()
        {
        }

        /// <summary>
        /// Resolves title, type and code from the acronym; value stays empty.
        /// </summary>
        public ClassAttribute(string acronym)
        {
            title = ClassAttributes.GetTitle(acronym);
            type = ClassAttributes.GetType(acronym);
            code = ClassAttributes.GetCode(acronym);
            this.acronym = acronym;
        }
        public ClassAttribute(string acronym, string value)
        {
            // Remove an unprintable character sequence found in some update files
            if (value.Contains("A[\u0004P"))
            {
                value = value.Replace("A[\u0004P", "");
            }

            // remove all unprintable characters appearing inside some scanned charts acknowledgement text
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                value = value.Replace('\u0004', ' ');
                if (!char.IsLetterOrDigit(c) && !char.IsPunctuation(c) && !char.IsWhiteSpace(c) && !char.IsSymbol(c))
                {
                    value = value.Replace(c, ' ');
                }
            }

            this.code = ClassAttributes.GetCode(acronym);
            this.type = ClassAttributes.GetType(acronym);
            this.acronym = acronym;
            this.value = value.Trim();
        }

        /// <summary>
        /// Builds a heading row: value is a copy of title and bTitle marks it, while acronym and
        /// type still come from the code.
        /// </summary>
        public ClassAttribute(bool bTitle, uint code, string title)
        {
            acronym = ClassAttributes.GetAcronym(code);
            type = ClassAttributes.GetType(acronym);
            this.bTitle = bTitle;
            this.title = title;
            value = title;
            this.code = code;
        }
        /// <summary>
        /// The acronym is looked up first because the title and type tables are keyed by acronym.
        /// </summary>
        public ClassAttribute(uint code, string value)
        {
            acronym = ClassAttributes.GetAcronym(code);
            title = ClassAttributes.GetTitle(acronym);
            type = ClassAttributes.GetType(acronym);
            this.value = value.Trim();
            this.code = code;
        }

        /// <summary>
        /// Whole-value, case-sensitive comparison, so a list value "1,2" does not match "1".
        /// </summary>
        public bool ContainsValue(string text)
        {
            return value == text;
        }
        /// <summary>
        /// Example: for "3,1" the pieces become "3;" and "1;", and "3;" is searched as ";3;" so it
        /// only matches a whole entry. The text from after the key to the next semicolon, or to the
        /// end, is appended, with ", " between results. Blank text, an acronym without a dictionary
        /// entry, or no matching entries all give "".
        /// </summary>
        public string GetValueDescription(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return "";

            if (ClassAttributes.vDictionary.ContainsKey(acronym))
            {
                var dic = ClassAttributes.vDictionary[acronym];
                var output = "";
                var vals = new List<string>();
                int i;
                // Empty pieces from doubled or trailing commas are dropped; each kept piece gets a
                // semicolon so the search stops at the end of an entry.
                if ((i = text.IndexOf(',')) > -1)
                {
                    var v = text.Substring(0, i);
                    if (!string.IsNullOrWhiteSpace(v)) vals.Add(v + ";");
                    text = text.Substring(i + 1);
                    while ((i = text.IndexOf(',')) > -1)
                    {
                        v = text.Substring(0, i);
                        if (!string.IsNullOrWhiteSpace(v)) vals.Add(v + ";");
                        text = text.Substring(i + 1);
                    }
                    if (!string.IsNullOrWhiteSpace(text)) vals.Add(text + ";");
                }
                else
                {
                    vals.Add(text + ";");
                }
                foreach (var val in vals)
                {
                    var v = val;
                    // Every key other than "1;" gets a leading semicolon so that, for instance,
                    // "2;" cannot match the tail of "12;"; "1;" is searched bare.
                    if (v != "1;") v = ";" + val;
                    if ((i = dic.IndexOf(v)) > -1)
                    {
                        i += v.Length;
                        var p = dic.IndexOf(';', i);
                        if (p > -1)
                        {
                            if (!string.IsNullOrWhiteSpace(output)) output += ", ";
                            output += dic.Substring(i, p - i);
                            // Periods are turned into commas across the whole output built so far,
                            // after every append.
                            output = output.Replace(".", ",");

                        }
                        else
                        {
                            if (!string.IsNullOrWhiteSpace(output)) output += ", ";
                            output += dic.Substring(i);
                            output = output.Replace(".", ",");
                        }
                    }
                }
                return output;
            }
            return "";
        }
        /// <summary>
        /// A "Remark:" in the given item wins, and the item's tail from that marker is returned.
        /// Otherwise the tail from the marker in this attribute's dictionary text is returned, or
        /// "" when neither has one.
        /// </summary>
        public string GetRemark(string item)
        {
            var remark = "";
            if(item.Contains("Remark:"))
            {
                var x = item.IndexOf("Remark:");
                if (x > -1)
                {
                    remark = item.Substring(x);
                }
                return remark;
            }
            if (ClassAttributes.vDictionary.ContainsKey(acronym))
            {
                var t = ClassAttributes.vDictionary[acronym];
                var i = t.IndexOf("Remark:");
                if (i > -1)
                {
                    remark = t.Substring(i);
                }
            }
            return remark;
        }
        /// <summary>
        /// Splits the dictionary text into items that each end in a semicolon. The search starts at
        /// index 3 so the semicolon right after a one- or two-character value is skipped:
        /// "1;Red;2;Green" gives "1;Red;" and then "2;Green" with an added ";". The acronym must
        /// have a vDictionary entry, because the indexer throws KeyNotFoundException otherwise.
        /// </summary>
        public List<string> GetValues()
        {
            var list = new List<string>();
            var x = ClassAttributes.vDictionary[acronym];
            while (!string.IsNullOrWhiteSpace(x))
            {
                int i;
                if ((i = x.IndexOf(';', 3)) < 0)
                {
                    list.Add(x + ";");
                    x = "";
                }
                else if (i > 0)
                {
                    i++;
                    var s = x.Substring(0, i);
                    x = x.Substring(i);
                    list.Add(s);
                }
            }
            return list;
        }
      }
}
