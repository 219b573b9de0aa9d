/*
 * Keeps two tables keyed "acronym:type", where type is A, L, P or S. ObjectMinScaleTable holds one
 * minimum scale per object, and SaveSCAMIN and OpenSCAMIN write and read it as SCAMIN.xml.
 * AcronymTypeTable holds a level and a selected flag, and GetSelectedTypes and IsObjectSelected
 * answer from it. Both record methods keep the largest value seen for a key. An empty
 * AcronymTypeTable makes everything count as selected, and Clear and IsEmpty act only on that
 * table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MarinePlotter
{
    public class ClassNcvScript
    {
        public Dictionary<String, ClassNcvScriptData> ObjectMinScaleTable = new Dictionary<String, ClassNcvScriptData>();
        public Dictionary<String, ClassNcvScriptData> AcronymTypeTable = new Dictionary<String, ClassNcvScriptData>();

        public ClassNcvScript()
        {
        }
        /// <summary>
        /// Rejects a blank acronym, a type outside A/L/P/S, or a blank value when SCAMIN is set;
        /// each rejection is logged and nothing is recorded.
        /// </summary>
        public void RecordChartObjectMinScale(string acronym, string type, String value, bool SCAMIN)
        {
            if (String.IsNullOrWhiteSpace(acronym) || (type != "A" && type != "L" && type != "P" && type != "S") || (SCAMIN && (String.IsNullOrWhiteSpace(value))))
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.RecordChartObjectMinScale ... Invalid parameters ({0}, {1}, {2})", acronym, type, value));
                return;
            }
            // Stays -1 when SCAMIN is false, so the entry records no scale minimum.
            Int32 scale = -1;

            // Cuts the acronym just after the last "DEPARE" that is followed by an underscore; for
            // example, "DEPARE_2" becomes "DEPARE".
            int p = acronym.LastIndexOf("DEPARE_");
            if (p > -1) { acronym = acronym.Substring(0, p + 6); }
            // For land and depth areas, a value of -1 is stored as 0.
            if (acronym == "LNDARE" && value == "-1") { value = "0"; }
            else if (acronym == "DEPARE" && value == "-1") { value = "0"; }

            if (SCAMIN)
            {
                try
                {
                    // Non-numeric or out-of-range text throws here; the value is logged and
                    // nothing is recorded.
                    scale = Convert.ToInt32(value);
                }
                catch (Exception Ex)
                {
                    ClassNcvLog.Write(String.Format("ClassNcvScript.RecordChartObjectMinScale[1] ... Invalid scale ({0}, {1}, {2}) {3}", acronym, type, value, Ex.Message));
                    return;
                }
            }
            String key = GetKey(acronym, type);
            // Keeps the maximum: with 20000 stored, 50000 replaces it and 10000 is ignored.
            if (ObjectMinScaleTable.ContainsKey(key))
            {
                if (ObjectMinScaleTable[key].scale < scale)
                {
                    ObjectMinScaleTable[key].scale = scale;
                }
                return;
            }
            ObjectMinScaleTable.Add(key, new ClassNcvScriptData(scale));
        }
        /// <summary>
        /// Uses the same validation and max-merge as the scale table. New entries start selected,
        /// because ClassNcvScriptData defaults selected to true.
        /// </summary>
        public void RecordAcronymTypeScale(string acronym, string type, Int32 level)
        {
            if (String.IsNullOrWhiteSpace(acronym) || (type != "A" && type != "L" && type != "P" && type != "S"))
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.RecordChartObjectMinScale ... Invalid parameters ({0}, {1}, {2})", acronym, type, level));
                return;
            }
            String key = GetKey(acronym, type);
            if (AcronymTypeTable.ContainsKey(key))
            {
                if (AcronymTypeTable[key].scale < level)
                {
                    AcronymTypeTable[key].scale = level;
                }
                return;
            }
            AcronymTypeTable.Add(key, new ClassNcvScriptData(level));
        }
        /// <summary>
        /// Needs a non-empty table and an existing folder. It writes an NCV_SCAMIN root with one
        /// element per key, such as o a="DEPARE:A" s="0", so the type suffix is saved inside the
        /// key.
        /// </summary>
        public bool SaveSCAMIN(string dstFolder)
        {
            if (ObjectMinScaleTable.Count == 0)
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.SaveSCAMIN ... the ObjectMinScaleTable is empty."));
                return false;
            }
            if (!Directory.Exists(dstFolder))
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.SaveSCAMIN ... could not find the dstFolder: {0}", dstFolder));
                return false;
            }
            String pathname = GetObjectMinScalePathName(dstFolder);
            XmlWriterSettings settings = new XmlWriterSettings { IndentChars = " ", Indent = true };
            try
            {
                using (XmlWriter writer = XmlWriter.Create(pathname, settings))
                {
                    writer.WriteStartElement("NCV_SCAMIN");
                    foreach (String key in ObjectMinScaleTable.Keys)
                    {
                        int scale = ObjectMinScaleTable[key].scale;
                        // A failure on one entry is logged and the remaining entries are still
                        // written.
                        try
                        {
                            writer.WriteStartElement("o");
                            writer.WriteAttributeString("a", key);
                            writer.WriteAttributeString("s", scale.ToString());
                            writer.WriteEndElement();
                        }
                        catch (Exception Ex)
                        {
                            ClassNcvLog.Write(String.Format("ClassNcvScript.SaveSCAMIN ... object {0} {1}, {2}\r\n{3}", key, scale, Ex.Message, pathname));
                        }
                    }
                    writer.WriteEndElement();
                }
            }
            catch (Exception Ex)
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.SaveSCAMIN ... {0}\r\n{1}", pathname, Ex.Message));
                return false;
            }
            return true;
        }
        /// <summary>
        /// The table is cleared only after the file is found. A read error is logged, yet true is
        /// still returned, and the table keeps whatever was read before the error.
        /// </summary>
        public bool OpenSCAMIN(string pathname)
        {
            if (!File.Exists(pathname))
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.OpenSCAMIN ... file not found: {0}", pathname));
                return false;
            }
            ObjectMinScaleTable.Clear();
            // Fragment conformance lets the reader accept input without a document declaration.
            XmlReaderSettings settings = new XmlReaderSettings { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, IgnoreComments = true };
            try
            {
                using (XmlReader reader = XmlReader.Create(pathname, settings))
                {
                    bool start = false;
                    // Skips everything up to the NCV_SCAMIN start element; a file without one is
                    // rejected.
                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            if (reader.Name == "NCV_SCAMIN")
                            {
                                start = true;
                                break;
                            }
                        }
                    }
                    if (!start)
                    {
                        ClassNcvLog.Write(String.Format("ClassNcvScript.OpenSCAMIN ... Invalid \"NCV_SCAMIN\" file:\r\n{0}", pathname));
                        return false;
                    }
                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            if (reader.Name == "o")
                            {
                                if (reader.HasAttributes)
                                {
                                    String acronym = "";
                                    string type = "";
                                    int scale = -1;
                                    while (reader.MoveToNextAttribute())
                                    {
                                        if (reader.Name == "a")
                                        {
                                            acronym = reader.ReadContentAsString();
                                            // Splits the key at its last colon into acronym and
                                            // type; a key with no colon leaves type empty, so the
                                            // record call below rejects it and logs it.
                                            int i = acronym.LastIndexOf(':');
                                            if (i >= 0)
                                            {
                                                type = acronym.Substring(i + 1);
                                                acronym = acronym.Substring(0, i);
                                            }
                                        }
                                        else if (reader.Name == "s")
                                        {
                                            // A non-integer value throws, and the outer catch ends
                                            // the whole read.
                                            scale = reader.ReadContentAsInt();
                                        }
                                    }
                                    // Loaded entries go through the same validation, DEPARE
                                    // truncation and max-merge as live records. A missing "s"
                                    // arrives as "-1".
                                    RecordChartObjectMinScale(acronym, type, scale.ToString(), true);
                                }
                                // Returns the reader from its last attribute to the element, so
                                // the next Read moves past it.
                                reader.MoveToElement();
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ClassNcvLog.Write(String.Format("ClassNcvScript.OpenSCAMIN ... {0}\r\n{1}", pathname, Ex.Message));
            }
            return true;
        }
        /// <summary>
        /// Maps a category name to its key suffix and reports whether any selected entry of that
        /// type exists; an empty table answers true.
        /// </summary>
        public bool GetSelectedTypes(string type)
        {
            if(IsEmpty()) { return true; }
            foreach (string key in AcronymTypeTable.Keys)
            {
                ClassNcvScriptData data = AcronymTypeTable[key];
                if (type == "Areas" && key.Contains(":A") && data.selected) { return true; }
                if (type == "Lines" && key.Contains(":L") && data.selected) { return true; }
                if (type == "Points" && key.Contains(":P") && data.selected) { return true; }
                if (type == "Soundings" && key.Contains(":S") && data.selected) { return true; }
            }
            return false;
        }
        /// <summary>
        /// A negative level, or an empty table in the script held by the tile cache form, counts as
        /// selected. Otherwise the key must exist and be selected, and level must reach the stored
        /// value; for example, with 3 stored, level 2 gives false and level 3 gives true.
        /// </summary>
        public bool IsObjectSelected(string acronym, string type, int level)
        {
            if (level < 0 || ClassForms.formNcvTileCache.ncvScript.IsEmpty()) { return true; }
            string key = GetKey(acronym, type);
            if (!AcronymTypeTable.ContainsKey(key)) { return false; }
            if (!AcronymTypeTable[key].selected) { return false; }
            return (level >= AcronymTypeTable[key].scale);
        }
        /// <summary>
        /// Looks only at AcronymTypeTable; ObjectMinScaleTable plays no part.
        /// </summary>
        public bool IsEmpty()
        {
            return AcronymTypeTable.Count == 0;
        }
        public void Clear()
        {
            AcronymTypeTable.Clear();
        }
        #region Support functions
        private string GetObjectMinScalePathName(string dstFolder)
        {
            return String.Format(@"{0}\SCAMIN.xml", dstFolder);
        }
        /// <summary>
        /// Builds keys such as "LNDARE:A".
        /// </summary>
        string GetKey(string acronym, string type)
        {
            return String.Format(@"{0}:{1}", acronym, type);
        }
        #endregion
    }
}
