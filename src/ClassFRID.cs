/*
 * Holds one feature record: its identification fields, the subfield objects and lists that belong
 * to it, and the display text built from its attributes. SetValue fills the numeric fields from
 * parsed subfields. When it sees an object type code absent from ClassObjects.cDictionary, it
 * registers a placeholder so later lookups by that code succeed. GetFeatureInformation and
 * GetDepthValue read ATTFlist through ClassAttributes.aDictionary, and GetRUIN and GetRCNM turn
 * codes into words for messages.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassFRID
    {
        /// <summary>
        /// Starts at 100 until an RCNM subfield is parsed, and GetRCNM reports 100 as invalid.
        /// </summary>
        public uint rcnm = 100;//  1 MNEM Record name
        public uint rcid;//  2 RCID Record identification number
        public uint prim;//  3 PRIM Primitive
        public uint grup;//  4 GRUP Group
        public uint objl;//  5 OBJL Feature object type
        public uint rver;// 13 RVER Record version number
        public uint ruin;// 17 RUIN Record update instruction
        public ClassFFPC FFPC;
        public ClassFSPC FSPC;
        public ClassFOID FOID;
        public List<ClassATTF> ATTFlist = new List<ClassATTF>();
        public List<ClassNATF> NATFlist = new List<ClassNATF>();
        public List<ClassFFPT> FFPTlist = new List<ClassFFPT>();
        public List<ClassFSPT> FSPTlist = new List<ClassFSPT>();
        public string sourceCode = "";

        public ClassFRID()
        {
        }

        public void SetValue(ClassDataType DataType, string value)
        {
            var name = DataType.name;
            var type = DataType.type;

            try
            {
                switch (name)
                {
                    // name            Code // Descriptoin
                    case "RCNM": rcnm = Convert.ToUInt32(value); break; //   0 MNEM Record name
                    case "RCID": rcid = Convert.ToUInt32(value); break; // 124 RCID Record identification number
                    case "PRIM": prim = Convert.ToUInt32(value); break; // 608 PRIM Primitive
                    case "GRUP": grup = Convert.ToUInt32(value); break; // 611 GRUP Group
                    // An unknown object type gets a placeholder entry: code 42 yields acronym
                    // "U00042" and title "U00042 unknown object". The ContainsKey check adds it
                    // only once per code. A conversion failure throws before this point, so no
                    // placeholder is made.
                    case "OBJL":
                        objl = Convert.ToUInt32(value);
                        if (!ClassObjects.cDictionary.ContainsKey(objl))
                        {
                            var acronym = String.Format("U{0:D5}", objl);
                            var cTemp = new ClassObject(objl, acronym);
                            ClassObjects.cDictionary.Add(objl, cTemp);
                            cTemp.title = String.Format("{0} unknown object", acronym);
                            cTemp.acronym = acronym;
                        }
                        break; // 612 OBJL Feature object type
                    case "RVER": rver = Convert.ToUInt32(value); break; //1425 RVER Record version number
                    case "RUIN": ruin = Convert.ToUInt32(value); break; //1846 RUIN Record update instruction
                    default:
                        ClassErrors.Write("Error1335", "ClassFRID",
                            String.Format(".SetValue: unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1336", "ClassFRID",
                        String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", name, value, type, e.Message));
            }
        }

        /// <summary>
        /// Starts with the record id and the object title, or "Unknown object #" with the code. It
        /// then adds one line per ATTF attribute whose label is in aDictionary; labels missing from
        /// it are skipped silently. Several acronyms get their own wording, and the rest fall to
        /// the default case.
        /// </summary>
        public string GetFeatureInformation()
        {
            // List any attributes
            var text = "FRID " + rcid.ToString();
            if (ClassObjects.cDictionary.ContainsKey(objl))
            {
                var c = ClassObjects.cDictionary[objl];
                text += "\r\n" + c.title;
                ClassAttributes.GetAttributeValues(this);
            }
            else
                text += "\r\nUnknown object #" + objl.ToString();
            foreach (var attribute in ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attribute.attl))
                {
                    var at = ClassAttributes.aDictionary[attribute.attl]; // possible value descriptions
                    var valueDescription = "";
                    var value = attribute.atvl;
                    valueDescription = at.GetValueDescription(value);
                    // Long values are wrapped: the counter reaches 12 at every twelfth space,
                    // which is replaced by a line break, and counting restarts. Only cases that
                    // print value get this wrapping; those printing atvl or the description do
                    // not.
                    var x = 0;
                    var y = 0;
                    for (x = 0; x < value.Length; x++)
                    {
                        if (value[x] == ' ') y++;
                        if (y > 11)
                        {
                            value = value.Remove(x, 1);
                            value = value.Insert(x, "\r\n");
                            y = 0;
                        }
                    }
                    switch (at.acronym)
                    {
                        case "NATQUA":
                            text += "\r\n" + valueDescription;
                            break;
                        // CATCOV replaces all text built so far, including the id and title lines.
                        // Value "2" gives "No Coverage" and any other value an empty string, and
                        // later attributes are appended to that.
                        case "CATCOV":
                            if (attribute.atvl == "2")
                            {
                                text = "No Coverage";
                            }
                            else
                            {
                                text = "";
                            }
                            break;
                        case "VALDCO":
                            text += "\r\n" + value + " meters";
                            break;
                        case "DEPARE":
                            text += "\r\n" + value;
                            break;
                        case "DRVAL1":
                            if (string.IsNullOrWhiteSpace(value)) break;// this object has nothing to offer
                            text += "\r\n" + "DRVAL1 " + value + " meters";
                            break;
                        case "DRVAL2":
                            if (string.IsNullOrWhiteSpace(value)) break;//this object has nothing to offer
                            text += "\r\n" + "DRVAL2 " + value + " meters";
                            break;
                        case "PICREP":
                            if (string.IsNullOrWhiteSpace(attribute.atvl)) break;//this object has nothing to offer
                            text += "\r\n" + string.Format("See: {0}", attribute.atvl);
                            break;
                        case "ORIENT":
                            text += "\r\nOrientation " + value + " degrees True";
                            break;
                        case "TXTDSC":
                            if (string.IsNullOrWhiteSpace(attribute.atvl)) break;//this object has nothing to offer
                            text += "\r\n" + string.Format("See: {0}", attribute.atvl);
                            break;
                        // When the dictionary gives a description, that alone is shown; otherwise
                        // the attribute title followed by the wrapped raw value.
                        default:
                            //put values with acronyms in context to other info
                            if (string.IsNullOrWhiteSpace(valueDescription))
                            {
                                text += "\r\n" + at.title + " " + value;
                            }
                            else
                            {
                                text += "\r\n" + valueDescription;
                            }
                            break;
                    }
                }
            }
            return text;
        }
        /// <summary>
        /// Index 1 returns whichever of VALDCO, VALSOU or DRVAL1 comes first in ATTFlist order, and
        /// index 2 the first DRVAL2. Other indexes, or no match, give "". The result is the raw
        /// attribute text with no unit.
        /// </summary>
        public string GetDepthValue(uint index)
        {
            foreach (var attribute in ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attribute.attl))
                {
                    var at = ClassAttributes.aDictionary[attribute.attl];
                    if (index == 1 && at.acronym == "VALDCO") return attribute.atvl;
                    if (index == 1 && at.acronym == "VALSOU") return attribute.atvl;
                    if (index == 1 && at.acronym == "DRVAL1") return attribute.atvl;
                    if (index == 2 && at.acronym == "DRVAL2") return attribute.atvl;
                }
            }
            return "";
        }

        /// <summary>
        /// Maps update instruction codes 1 to 3 to words; anything else gives a text naming the bad
        /// value.
        /// </summary>
        public string GetRUIN()
        {
            switch (ruin)
            {
                case 1: return "insert";
                case 2: return "delete";
                case 3: return "modify";
            }
            return string.Format("invalid RUIN [{0}]", ruin);
        }

        /// <summary>
        /// Codes 110, 120 and 130 give words; any other code, including the default 100, gives a
        /// message that also names rcid.
        /// </summary>
        public string GetRCNM()
        {
            switch (rcnm)
            {
                case 110: return "isolated node";
                case 120: return "Connected node";
                case 130: return "edge";
            }
            return string.Format("invalid RCNM [{0} {1}]", rcnm, rcid);
        }

    }
}
