/*
 * Reads the data descriptive record of an ISO/IEC 8211 file. ReadRecord checks the 24-byte leader,
 * reads the rest of the record into a shared buffer, and ProcessRecord walks it field by field.
 * The first field fills IndexDictionary with each field's position and tag. The second is checked
 * and its tag pairs only echoed. Every later field is split into subfield names and formats, then
 * stored in NamedTypeDictionary under the tag found for its position. ReadLeader sets the record
 * length and entry sizes that later steps depend on, so it must run first. bConsole is only ever
 * false, so the console traces stay silent.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace MarinePlotter
{
    // Data descriptive record in ISO/IEC 8211 (D.2)
    public class ClassDDR
    {
        readonly bool bConsole;
        /// <summary>
        /// Maps a field's position within the field area to its four-character tag; ProcessRecord
        /// looks up each data descriptive field here by the running offset k.
        /// </summary>
        public SortedDictionary<int, string> IndexDictionary = new SortedDictionary<int, string>();
        /// <summary>
        /// Maps each field tag to its subfield names, each paired with its format.
        /// </summary>
        public SortedDictionary<string, ClassDataTypes> NamedTypeDictionary = new SortedDictionary<string, ClassDataTypes>();
        int recordLength;
        int fieldStartAddress;
        int sizeOfFieldLengthField;
        int sizeOfFieldPositionField;
        /// <summary>
        /// record and maxRecordLength are static, so every ClassDDR instance shares one buffer that
        /// only grows. A record no longer than the largest seen so far reuses it, and bytes beyond
        /// the current recordLength are never read.
        /// </summary>
        static int maxRecordLength;
        private static byte[] record;
        /// <summary>
        /// Fixed at 24 bytes, the leader size that ReadLeader checks against.
        /// </summary>
        readonly byte[] leader = new byte[24];

        public ClassDDR() { }

        /// <summary>
        /// The stream must be positioned at the start of the record, and on success it is left just
        /// past the record. An invalid leader, a short read or a rejected field is logged and
        /// returns false.
        /// </summary>
        public bool ReadRecord(FileStream fs, string source)
        {
            // Leader field ISO/IEC 8211 (3.1)
            try
            {
                if (!ReadLeader(fs, source))
                {
                    ClassErrors.Write("Error1245", "ClassDDR", string.Format(".ReadRecord at byte {1} in {0}", source, fs.Position));
                    return false;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1246", "ClassDDR", string.Format(".ReadRecord at byte {1} in {0}\r\n{2}\r\n{3}", source, fs.Position, e.Message, e.StackTrace));
                return false;
            }

            // The leader length counts the whole record, including the 24 leader bytes already
            // consumed, so only the remainder is read; for example, a length of 300 leaves 276
            // bytes.
            recordLength -= 24;

            // The buffer is reallocated only when this record is longer than every earlier one.
            if (maxRecordLength < recordLength)
            {
                record = null;
                maxRecordLength = recordLength;
                record = new byte[recordLength];
            }

            try
            {
                // A single Read can return fewer bytes than requested at end of file; a short
                // count is treated as an error and not retried.
                int n = fs.Read(record, 0, recordLength);
                if (n != recordLength)
                    throw new Exception(string.Format("ClassDDR.ReadRecord {0} read '{1}' bytes, expected '{2}' bytes.", source, n, recordLength));
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1247", "ClassDDR", string.Format(".ReadRecord {0}\r\n{1}\r\n{2}", source, e.Message, e.StackTrace));
                return false;
            }

            return ProcessRecord();
        }

        /// <summary>
        /// Checks the leader byte by byte and stores recordLength, fieldStartAddress and the two
        /// directory entry sizes. Any failure is rethrown with the source name added, and
        /// ReadRecord catches and logs it, so this method only ever returns true.
        /// </summary>
        bool ReadLeader(FileStream fs, string source)
        {
            try
            {
                if (leader.Length == 0)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[1] {0} recorder length is '0', expected 24-bytes.", source));

                int n = fs.Read(leader, 0, leader.Length);
                if (n != leader.Length)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[2] {0} the record length '{1}' is not the expected '{2}' bytes. ",
                        source, n, leader.Length));

                // The first five leader bytes, decoded by ClassISO8211.GetUInt, give the record
                // length; any value below 24 cannot even hold the leader.
                if ((recordLength = (int)ClassISO8211.GetUInt(leader, 0, 5)) < leader.Length)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[3] {0}\r\nInvalid record length [{1}]", source, leader[5]));

                if (leader[5] != 0x33)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[4] {0}\r\nInvalid interchange level [{1}], expected '3'", source, leader[5]));

                if (leader[6] != 0x4C)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[5] {0}\r\nInvalid leader identifier [{1}], expected 'L'", source, leader[6]));

                if (leader[7] != 0x45)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[6] {0}\r\nInvalid in line code extension indicator [{1}], expected 'E'", source, leader[7]));

                if (leader[8] != 0x31)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[7] {0}\r\nInvalid version number [{1}], expected '1'", source, leader[8]));

                if (leader[9] != 0x20)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[8] {0}\r\nInvalid application indicator [{1}], expected ' ' SPACE", source, leader[9]));

                if (leader[10] != 0x30 && leader[11] != 0x39)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[9] {0}\r\nInvalid Extended character set indicator [{1}], expected \"{2}\"",
                        source, leader[10], leader[11]));

                // Bytes 12 to 16 give the start of the field area; a value of zero is rejected.
                if ((fieldStartAddress = ClassISO8211.GetInt(leader, 12, 5)) == 0)
                {
                    string s = "";
                    for (int i = 13; i < 18; i++)
                        s += leader[i];
                    throw new Exception(string.Format("ClassDDR.ReadLeader[10] fieldStartAddress {0}\r\nInvalid Extended character set indicator [{1}], expected ' ! ' SPACE!SPACE", source, s));
                }

                if (leader[17] != 0x20 && leader[18] != 0x21 && leader[19] != 0x20)
                    throw new Exception(string.Format("ClassDDR.ReadLeader[11] {0}\r\nInvalid Extended character set indicator [{1}{2}{3}], expected ' ! ' SPACE!SPACE",
                      source, leader[17], leader[18], leader[19]));

                // Bytes 20 and 21 must be the digits 1 to 9, and their values size the length and
                // position parts of every directory entry. For example, '3' and '4' give entries
                // of 4+3+4 = 11 characters.
                if (!char.IsDigit((char)leader[20]) || leader[20] == '0')
                    throw new Exception(string.Format("ClassDDR.ReadLeader[12] {0}\r\nInvalid size of field length field [{1}], expected '1' to '9'", source, leader[20]));
                sizeOfFieldLengthField = leader[20] - '0';

                if (!char.IsDigit((char)leader[21]) || leader[21] == '0')
                    throw new Exception(string.Format("ClassDDR.ReadLeader[13] {0}\r\nInvalid size of field position field [{1}], expected '1' to '9'", source, leader[21]));
                sizeOfFieldPositionField = leader[21] - '0';

                if (leader[22] != '0')
                    throw new Exception(string.Format("ClassDDR.ReadLeader[14] {0}\r\nInvalid reserved field [{1}], expected '0'", source, leader[22]));

                // Only four-character tags are accepted, which GetFieldName and the entry length
                // in ProcessFirstControlField rely on.
                if (leader[23] != '4')
                    throw new Exception(string.Format("ClassDDR.ReadLeader[15] {0}\r\nInvalid size of field tag field [{1}], expected '4'", source, leader[23]));

                if (bConsole)
                    Console.WriteLine("{0}: fieldStartAddress {1}, size of field length {2}, field position {3}", source, fieldStartAddress, sizeOfFieldLengthField, sizeOfFieldPositionField);

                return true;
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassDDR.ReadLeader[16] {0} {1}\r\n{2}", source, e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Parses fields in order, with i as the read position in record. k is reset to 0 before
        /// the first two fields, and ConsoleWriteField then advances it by each field's length plus
        /// its terminator. After the second field, k therefore equals the next field's offset in
        /// the field area, and IndexDictionary[k] gives its tag. An offset with no entry makes the
        /// lookup throw KeyNotFoundException, which propagates out of ReadRecord.
        /// </summary>
        bool ProcessRecord()
        {
            int i = 0;
            int k = 0;
            ConsoleWriteField(ref k, i);
            string s = GetControlField(ref i);

            if(!ProcessFirstControlField(s))
                return false;

            k = 0;
            ConsoleWriteField(ref k, i);
            s = GetControlField(ref i);

            if (!ProcessSecondControlField(s))
                return false;

            // Every remaining field is a data descriptive field; the loop ends once
            // GetControlField has moved i to recordLength.
            while (i < recordLength)
            {
                string name = IndexDictionary[k];
                ConsoleWriteField(ref k, i);
                s = GetControlField(ref i);

                if(!ProcessDataDescriptiveField(name, s))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// The first field is the directory: back-to-back entries of tag, length and position. With
        /// sizes 3 and 4, the entry "00001230000" gives tag 0000, length 123 and position 0.
        /// GetFieldTag reads from record rather than from text. That works only because the
        /// directory is the first field and starts at record index 0, so i indexes both alike. A
        /// trailing partial entry fails the parse.
        /// </summary>
        bool ProcessFirstControlField(string text)
        {
            if(text.IndexOf("0000") != 0)
            {
                ClassErrors.Write("Error1248", "ClassDDR", string.Format(".ProcessFirstControlField\r\nMissing field control \"0000\" in {0}", text));
                return false;
            }

            int i = 0;
            while (i < text.Length)
            {
                int len = 4 + sizeOfFieldLengthField + sizeOfFieldPositionField;
                string fieldTag = GetFieldTag(ref i, len);
                if(fieldTag.Length < len)
                {
                    ClassErrors.Write("Error1249", "ClassDDR", string.Format(".ProcessFirstControlField\r\nInvalid field tag pair length {0}, expected {1} in [{2}]", fieldTag.Length, len, fieldTag));
                    return false;
                }
                string name = GetFieldName(fieldTag);
                string lengthText = GetFieldLength(fieldTag);
                string positionText = GetFieldPosition(fieldTag);
                if (bConsole)
                    Console.WriteLine("index> {0} {1} {2}", name, lengthText, positionText);
                // The dictionary is keyed by position, so two entries with the same position make
                // Add throw ArgumentException, and non-numeric position text makes Convert.ToInt32
                // throw FormatException.
                IndexDictionary.Add(Convert.ToInt32(positionText), name);
            }

            return true;
        }

       /// <summary>
       /// Requires the field to start with the nine-character control "0000;&amp;   " and skips its
       /// title up to the first 0x1F byte. The rest is read as pairs of four-character tags, which
       /// are only echoed. A remainder that is not a multiple of eight characters fails. If no 0x1F
       /// is found, i passes the end and the field is accepted with no pairs.
       /// </summary>
       bool ProcessSecondControlField(string text)
        {
            int i = text.IndexOf("0000;&   ");
            if (i != 0)
            {
                ClassErrors.Write("Error1250", "ClassDDR", string.Format(".ProcessSecondControlField\r\nMissing second field control \"0000;&   \" in {0}", text));
                return false;
            }
            i += 9;

            // Skip to data title field
            for (; i < text.Length; i++)
                if (text[i] == 0x1F)
                    break;
            ++i;

            // Traverse records
            while (i < text.Length)
            {
                if (i + 4 > text.Length)
                {
                    ClassErrors.Write("Error1251", "ClassDDR", string.Format(".ProcessSecondControlField\r\nInvalid traversal pair length [1]"));
                    return false;
                }

                string top = text.Substring(i, 4);
                i += 4;

                if (i + 4 > text.Length)
                {
                    ClassErrors.Write("Error1252", "ClassDDR", string.Format(".ProcessSecondControlField\r\nInvalid traversal pair length [2]"));
                    return false;
                }

                string bottom = text.Substring(i, 4);
                i += 4;

                if (bConsole)
                    Console.WriteLine("traverse> {0} {1}", top, bottom);
            }

            return true;
        }

        /// <summary>
        /// Expects four field-control characters, then ";&amp;" and three more characters, followed
        /// by the title, the subfield names and the formats, separated by 0x1F bytes. The first
        /// control character selects the structure and the second the data type, but only for
        /// console output. Missing names default to "0000". Missing formats leave every subfield
        /// with an empty type.
        /// </summary>
        bool ProcessDataDescriptiveField(string keyName, string text)
        {
            int i = text.IndexOf(";&");
            if (i != 4)
            {
                ClassErrors.Write("Error1253", "ClassDDR", string.Format(".ProcessDataDescriptiveField\r\nMissing field control \";&\" in {0}", text));
                return false;
            }

            string name = text.Substring(0, i);
            string fld2 = text.Substring(i + 2, 3);

            i = 9;
            int start = i;
            int len = 0;
            for (; i < text.Length; i++)
            {
                if (text[i] == 0x1F)
                {
                    ++i;
                    break;
                }
                else
                    ++len;
            }

            if(len == 0)
            {
                ClassErrors.Write("Error1254", "ClassDDR", ".ProcessDataDescriptiveField\r\nMissing data title");
                return false;
            }

            string dataTitle = text.Substring(start, len);

            if (bConsole)
                Console.WriteLine("data> {0};&{1} {2}", name, fld2, dataTitle);

            start = i;
            len = 0;
            for (; i < text.Length; i++)
            {
                if (text[i] == 0x1F)
                {
                    ++i;
                    break;
                }
                else
                    ++len;
            }

            string namedField = "0000";
            if (len > 0)
                namedField = text.Substring(start, len);

            start = i;
            len = 0;
            for (; i < text.Length; i++)
            {
                if (text[i] == 0x1F)
                    break;
                else
                    ++len;
            }

            string namedFormat = "";
            if (len > 0)
                namedFormat = text.Substring(start, len);

            if (bConsole)
            {
                if (name[0] == '1')
                    Console.Write(" linear structure, ");
                else if (name[0] == '2')
                    Console.Write("multi-dimensional structure, ");

                if (name[1] == '0')
                    Console.Write("character string");
                else if (name[1] == '1')
                    Console.Write("implicit pointer (integer)");
                else if (name[1] == '5')
                    Console.Write("binary form");
                else if (name[1] == '6')
                    Console.Write("mixed data types");

                Console.WriteLine();
            }

            // Names and formats are paired by index: extra names get an empty type and extra
            // formats are dropped.
            List<string> data = GetDataNames(namedField);
            List<string> type = GetDataTypes(namedFormat);

            ClassDataTypes list = new ClassDataTypes();
            for (i = 0; i < data.Count; i++)
            {
                ClassDataType dt = new ClassDataType(data[i], i < type.Count ? type[i] : "");

                if (bConsole)
                    Console.WriteLine("types> {0} {1}", dt.name, dt.type);

                list.List.Add(dt);
            }

            // A tag that is already present makes Add throw ArgumentException.
            NamedTypeDictionary.Add(keyName, list);

            return true;
        }

        /// <summary>
        /// i is taken by value, so the caller's position does not move. k grows by the field length
        /// including its 0x1E terminator; for example, a 9-byte field adds 10. ProcessRecord uses
        /// this running total as its IndexDictionary key, so the call matters even when console
        /// output is off.
        /// </summary>
        void ConsoleWriteField(ref int k, int i)
        {
            int len = 0;
            string field = "";
            for (; i < recordLength; i++)
            {
                if (record[i] == 0x1E)
                {
                    ++len;
                    break;
                }
                field += (char)record[i];
                ++len;
            }

            if (bConsole)
                Console.WriteLine("{0}+{1}: {2}", k, len, field);

            k += len;
        }

        /// <summary>
        /// Splits names at '!'. Every piece except the last is taken whole, while the last is
        /// always read as exactly four characters. For example, "RCNM!RCID!OBJL" gives RCNM, RCID
        /// and OBJL. Input shorter than four characters is logged and yields an empty list.
        /// </summary>
        List<string> GetDataNames(string names)
        {
            int i = 0;
            int start = 0;
            int len = 0;

            List<string> list = new List<string>();

            if (names.Length < 4)
            {
                ClassErrors.Write("Error1255", "ClassDDR", string.Format(".GetDataNames\r\nMissing record names <empty>"));
                return list;
            }

            for (i = 0; i < names.Length; i++)
            {
                if (names[i] == '!')
                {
                    list.Add(names.Substring(start, len));
                    start = i + 1;
                    len = 0;
                }
                else
                    ++len;
            }
            list.Add(names.Substring(start, 4));
            return list;
        }

        /// <summary>
        /// Removes one pair of outer parentheses, splits at commas and expands any leading repeat
        /// count. For example, "(A(2),2I(10))" gives "A(2)", "I(10)", "I(10)". Input shorter than
        /// three characters is logged and yields an empty list.
        /// </summary>
        List<string> GetDataTypes(string types)
        {
            int i = 0;
            int start = i;
            List<string> list = new List<string>();

            if(types.Length < 3)
            {
                ClassErrors.Write("Error1256", "ClassDDR", ".GetDataTypes\r\nMissing record types <empty>");
                return list;
            }

            // Remove outer brackets if they exist
            if (types[0] == '(')
                types = types.Substring(1);
            if (types[types.Length - 1] == ')')
                types = types.Substring(0, types.Length - 1);

            string temp = "";
            for (i = start; i < types.Length; i++)
            {
                if (types[i] == ',')
                {
                    temp = types.Substring(start, i - start);
                    int r = GetTypeCount(ref temp);
                    for (int n = 0; n < r; n++)
                        list.Add(temp);
                    start = i + 1;
                }
            }

            temp = types.Substring(start, i - start);
            int n1 = GetTypeCount(ref temp);
            for (int n = 0; n < n1; n++)
                list.Add(temp);
            return list;
        }

        /// <summary>
        /// Reads leading digits as a repeat count and strips them from type through the ref
        /// parameter. For example, "3A" returns 3 and leaves "A". With no leading digit, the count
        /// is 1 and type is unchanged.
        /// </summary>
        int GetTypeCount(ref string type)
        {
            int rpt = 1;
            if (!char.IsDigit(type[0]))
                return rpt;

            string r = "";
            int i = 0;
            for (; i < type.Length; i++)
            {
                if (!char.IsDigit(type[i]))
                    break;
                r += type[i];
            }

            type = type.Substring(i);
            return Convert.ToInt32(r);
        }

        /// <summary>
        /// Copies bytes from record starting at i up to the next 0x1E and leaves i just past it.
        /// Each byte becomes one char, so string indices match byte offsets. If the record ends
        /// first, i stops at recordLength and an empty string is returned, which every field
        /// processor rejects.
        /// </summary>
        string GetControlField(ref int i)
        {
            string t = "";
            while (i < recordLength)
            {
                if (record[i] == 0x1E)
                {
                    ++i;
                    return t;
                }

                t += (char)record[i];
                ++i;
            }

            return "";
        }

        string GetFieldName(string field)
        {
            return field.Substring(0, 4);
        }

        string GetFieldLength(string field)
        {
            return field.Substring(4, sizeOfFieldLengthField);
        }

        string GetFieldPosition(string field)
        {
            return field.Substring(4 + sizeOfFieldLengthField, sizeOfFieldPositionField);
        }

        /// <summary>
        /// Reads the next N bytes of record from i. If the record ends first, the shortfall is
        /// logged and an empty string is returned, which the caller's length check then rejects.
        /// </summary>
        string GetFieldTag(ref int i, int N)
        {
            int j = 0;
            string t = "";
            for (; j < N; j++)
            {
                if(i >= recordLength)
                {
                    break;
                }
                t += (char)record[i];
                ++i;
            }

            if(j < N)
            {
                ClassErrors.Write("Error1257", "ClassDDR", string.Format(".GetFieldTag\r\nInvalid field length {0}, expected {1}", t.Length, N));
                return "";
            }

            return t;
        }
    }
}
