/*
 * Holds one chart feature's class acronym and its attributes keyed by numeric attribute code, and
 * derives display data from them. SetFeature stores the acronym and checks it against the object
 * catalogue, leaving a validity flag that IsValid reports. GetAngle reads ORIENT as a number.
 * RESTRN01 maps RESTRN values to a restriction symbol, and the static SplitText wraps long label
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;

namespace MarinePlotter
{
    /// <summary>
    /// Equivilent to an ECDIS feature object, minus coordinates
    /// </summary>
    public class ClassMcgFeature
    {

        #region variables
        public ClassSymbolTableItem item; //feature definition
        public SortedDictionary<ushort, ClassAttribute> attributes = new SortedDictionary<ushort, ClassAttribute>(); //feature attributes

        /// <summary>
        /// This flag starts true and is only ever set to false, by Verify. Nothing in the class
        /// sets it back, so one failed acronym check sticks for the life of the feature.
        /// </summary>
        bool valid = true;
        public ClassMcgData mcg;

        public string className = "ClassMcgFeature";
        public string acronym = "";
        public bool validated = false;
        public UInt32 fid = 0; //binary record ID

        #endregion variables .....................................................
        public ClassMcgFeature(ClassMcgData mcg)
        {
            this.mcg = mcg;
        }

        private void Verify(string acronym)
        {
            // This is a linear, case-sensitive scan of the catalogue entries; the first matching
            // acronym returns without touching valid.
            foreach (uint key in ClassObjects.cDictionary.Keys)
            {
                if (ClassObjects.cDictionary[key].acronym == acronym)
                    return;
            }
            ClassErrors.Write("Error1653", "ClassMcgFeature", string.Format(".Verify ... Feature {0} acronym is not valid.", acronym));
            valid = false;
            return;
        }

        public bool SetFeature(string acronym)
        {
            // The acronym is stored even when the check fails, so callers must use the return
            // value or IsValid to know whether it was accepted.
            this.acronym = acronym;
            Verify(acronym);
            return valid;
        }

        public string GetDescription()
        {
            return string.Format("{0}", acronym);
        }

        public bool GetAngle(ref float angle)
        {
            // A missing ORIENT attribute returns false without logging, while an empty or
            // unparsable value is logged. In every case angle is written only on success.
            var code = (ushort)ClassAttributes.GetCode("ORIENT");
            if (!attributes.ContainsKey(code))
                return false;

            var value = attributes[code].value;
            if (string.IsNullOrWhiteSpace(value))
            {
                ClassErrors.Write("Error1654", "ClassMcgFeature", ".GetAngle ORIENT value empty");
                return false;
            }
            try
            {
                // Invariant culture makes "12.5" parse the same whatever the machine's regional
                // settings.
                angle = float.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1655", "ClassMcgFeature", string.Format(".GetAngle ORIENT {0} ... {1}", value, ex.Message));
                return false;
            }
            return true;
        }

        public bool IsValid()
        {
            return valid;
        }

        /// <summary>
        /// Returns null when the feature has no RESTRN attribute. RESTRN holds a comma-separated
        /// list; the first outer group that one of its values matches chooses the symbol family:
        /// entry, anchoring, fishing, caution area or information area, and the other values
        /// choose its 61 or 71 variant. Any other value falls back to RSRDEF51.
        /// </summary>
        public ClassSymbol RESTRN01()
        {
            var code = (ushort)ClassAttributes.GetCode("RESTRN");
            if (!attributes.ContainsKey(code))
                return null;

            // Values are trimmed, so "7, 3" gives "7" and "3". An empty value gives one empty
            // string, which matches no group and ends at RSRDEF51.
            var restrn = attributes[code].value.Split(',').Select(v => v.Trim()).ToArray();
            // Outer groups are tested in order and the first hit decides. For example, "1,7" lands
            // in the entry group rather than anchoring because 7 is tested first, and 1 then picks
            // ENTRES61. Inside each group the 61 list is tested before the 71 list, so "7,3,9"
            // also gives ENTRES61.
            if (restrn.Contains("7") || restrn.Contains("8") || restrn.Contains("14"))
            {
                if (restrn.Contains("1") || restrn.Contains("2") || restrn.Contains("3") || restrn.Contains("4") || restrn.Contains("5") || restrn.Contains("6") || restrn.Contains("13") || restrn.Contains("16") || restrn.Contains("17") || restrn.Contains("23") || restrn.Contains("24") || restrn.Contains("25") || restrn.Contains("26") || restrn.Contains("27"))
                    return ClassSymbols.GetSymbol("ENTRES61", "SYM");
                if (restrn.Contains("9") || restrn.Contains("10") || restrn.Contains("11") || restrn.Contains("12") || restrn.Contains("15") || restrn.Contains("18") || restrn.Contains("19") || restrn.Contains("20") || restrn.Contains("21") || restrn.Contains("22"))
                    return ClassSymbols.GetSymbol("ENTRES71", "SYM");
                return ClassSymbols.GetSymbol("ENTRES51", "SYM");
            }
            if (restrn.Contains("1") || restrn.Contains("2"))
            {
                if (restrn.Contains("3") || restrn.Contains("4") || restrn.Contains("5") || restrn.Contains("6") || restrn.Contains("13") || restrn.Contains("16") || restrn.Contains("17") || restrn.Contains("23") || restrn.Contains("24") || restrn.Contains("25") || restrn.Contains("26") || restrn.Contains("27"))
                    return ClassSymbols.GetSymbol("ACHRES61", "SYM");
                if (restrn.Contains("9") || restrn.Contains("10") || restrn.Contains("11") || restrn.Contains("12") || restrn.Contains("15") || restrn.Contains("18") || restrn.Contains("19") || restrn.Contains("20") || restrn.Contains("21") || restrn.Contains("22"))
                    return ClassSymbols.GetSymbol("ACHRES71", "SYM");
                return ClassSymbols.GetSymbol("ACHRES51", "SYM");
            }
            if (restrn.Contains("3") || restrn.Contains("4") || restrn.Contains("5") || restrn.Contains("6") || restrn.Contains("24"))
            {
                if (restrn.Contains("13") || restrn.Contains("16") || restrn.Contains("17") || restrn.Contains("23") || restrn.Contains("25") || restrn.Contains("26") || restrn.Contains("27"))
                    return ClassSymbols.GetSymbol("FSHRES61", "SYM");
                if (restrn.Contains("9") || restrn.Contains("10") || restrn.Contains("11") || restrn.Contains("12") || restrn.Contains("15") || restrn.Contains("18") || restrn.Contains("19") || restrn.Contains("20") || restrn.Contains("21") || restrn.Contains("22"))
                    return ClassSymbols.GetSymbol("FSHRES71", "SYM");
                return ClassSymbols.GetSymbol("FSHRES51", "SYM");
            }
            // Caution areas have no 61 variant: any value from the 71 list gives CTYARE71,
            // otherwise CTYARE51.
            if (restrn.Contains("13") || restrn.Contains("16") || restrn.Contains("17") || restrn.Contains("23") || restrn.Contains("25") || restrn.Contains("26") || restrn.Contains("27"))
            {
                if (restrn.Contains("9") || restrn.Contains("10") || restrn.Contains("11") || restrn.Contains("12") || restrn.Contains("15") || restrn.Contains("18") || restrn.Contains("19") || restrn.Contains("20") || restrn.Contains("21") || restrn.Contains("22"))
                    return ClassSymbols.GetSymbol("CTYARE71", "SYM");
                return ClassSymbols.GetSymbol("CTYARE51", "SYM");
            }
            // This is reached only when no earlier group matched, so values from the 71 list on
            // their own give INFARE51.
            if (restrn.Contains("9") || restrn.Contains("10") || restrn.Contains("11") || restrn.Contains("12") || restrn.Contains("15") || restrn.Contains("18") || restrn.Contains("19") || restrn.Contains("20") || restrn.Contains("21") || restrn.Contains("22"))
                return ClassSymbols.GetSymbol("INFARE51", "SYM");
            return ClassSymbols.GetSymbol("RSRDEF51", "SYM");
        }

        /// <summary>
        /// Breaks long text into lines of about ten words
        /// </summary>
        public static string SplitText(string text)
        {
            var spaces = 0;
            foreach (var ch in text)
            {
                if (char.IsWhiteSpace(ch))
                    spaces++;
            }
            // Integer division puts the cut at 14 whitespace characters: 13 gives 13/2 = 6 and the
            // text is returned unchanged, while 14 gives 7 and the text is wrapped. Line breaks
            // already in the text count toward this total too.
            if (spaces / 2 <= 6)
                return text;

            spaces = 0;
            var result = new StringBuilder();
            foreach (var ch in text)
            {
                // Existing line breaks are kept and restart the count, so a line is broken only
                // when it has ten whitespace characters of its own.
                if (ch == '\r' || ch == '\n')
                {
                    result.Append(ch);
                    spaces = 0;
                    continue;
                }
                if (char.IsWhiteSpace(ch))
                    spaces++;
                // The counter rises only on whitespace, so it reaches 10 on a whitespace
                // character, which is replaced by "\r\n". With single spaces this ends each line
                // after ten words, and tabs count the same as spaces.
                if (spaces == 10)
                {
                    result.Append("\r\n");
                    spaces = 0;
                    if (char.IsWhiteSpace(ch))
                        continue;
                }
                result.Append(ch);
            }
            return result.ToString();
        }
    }
}
