/*
 * Reads the data records of an ISO 8211 encoded S-57 file one at a time and turns their fields
 * into objects held by ClassS57Data. ReadRecord reads and checks the 24-byte leader, then loads
 * the rest of the record into a static buffer that every instance shares. ProcessRecord walks the
 * record's directory and passes each field's absolute offset and length to ProcessFieldArea, which
 * chooses a handler by the four-character tag. Each handler takes the tag's subfield list from
 * s57Data.DDR.NamedTypeDictionary, so the DDR must already hold every tag met, and decodes the
 * subfields in order with GetValue. Child fields attach to the FRID or VRID read earlier in the
 * same record, and any failure is logged through ClassErrors and ends the record with false.
 */
using System;
using System.IO;

namespace MarinePlotter
{
    public class ClassDR
    {
        /// <summary>
        /// Static, so setting it turns on console tracing for every instance at once. Handlers then
        /// print each subfield's name, format, decoded text and the buffer position after that
        /// subfield.
        /// </summary>
        public static bool bConsole;

        /// <summary>
        /// Holds the 24-byte leader of the record being read. ReadLeader refills it on each call,
        /// and the bytes are only checked there, never kept past that call.
        /// </summary>
        private readonly byte[] leader = new byte[24];

        /// <summary>
        /// The target that decoded fields are written to. ProcessRecord passes this field to every
        /// handler as its s57Data argument.
        /// </summary>
        private readonly ClassS57Data s57Data;

        /// <summary>
        /// This is the feature parent of the current record. ProcessRecord clears it for each
        /// record, so FOID, ATTF and the other feature fields can only attach to an FRID read
        /// earlier in the same record. After the record it holds the record's feature, which
        /// ClassEncData.UpdateData applies from an update file.
        /// </summary>
        public ClassFRID FRID;

        /// <summary>
        /// This is the vector parent of the current record. It is cleared per record like FRID, so
        /// SG2D, ATTV and the other vector fields need a VRID earlier in the same record. After the
        /// record it holds the record's vector record, for ClassEncData.UpdateData.
        /// </summary>
        public ClassVRID VRID;

        /// <summary>
        /// ReadLeader first sets this to the total record length, leader included. ReadRecord then
        /// takes 24 off, so from then on it is the count of valid bytes in the record buffer, and
        /// every bound check in the handlers uses that reduced value.
        /// </summary>
        private int recordLength;

        /// <summary>
        /// Parsed from leader bytes 12 to 16 and rejected only when it is zero. ProcessRecord finds
        /// the field data by the directory terminator, not by this value.
        /// </summary>
        private int fieldStartAddress;

        /// <summary>
        /// Digit 1 to 9 from leader byte 20. It gives the width in characters of the length part of
        /// each directory entry.
        /// </summary>
        private int sizeOfFieldLengthField;

        /// <summary>
        /// Digit 1 to 9 from leader byte 21. It gives the width in characters of the position part
        /// of each directory entry.
        /// </summary>
        private int sizeOfFieldPositionField;

        /// <summary>
        /// Size of the buffer now allocated. It only ever grows, so the buffer ends up sized for
        /// the longest record read so far by any instance.
        /// </summary>
        private static int maxRecordLength;

        /// <summary>
        /// Shared by all instances and overwritten by each ReadRecord call. After a long record,
        /// bytes beyond recordLength still hold data from that earlier record.
        /// </summary>
        private static byte[] record;

        /// <summary>
        /// Keeps the target object; nothing is read until ReadRecord is called.
        /// </summary>
        public ClassDR(ClassS57Data s57Data)
        {
            this.s57Data = s57Data;
        }

        /// <summary>
        /// Reads one complete record from the current stream position and decodes it. It returns
        /// false on a short read, a rejected leader or any field failure, and true only when every
        /// field was handled. After a false return the stream may be left in the middle of a
        /// record.
        /// </summary>
        public bool ReadRecord(FileStream fs)
        {
            if (!ReadLeader(fs))
            {
                return false;
            }
            // The leader has already been read, so only the directory and the field area remain.
            // For example, a leader length of 150 leaves 126 bytes to read into the buffer.
            recordLength -= 24;
            // The buffer is reallocated only when this record is longer than any before. For
            // example, after records of 126 and then 80 bytes, the 80-byte record reuses the
            // 126-byte buffer.
            if (maxRecordLength < recordLength)
            {
                record = null;
                maxRecordLength = recordLength;
                record = new byte[recordLength];
            }
            try
            {
                // A short read, for example at end of file, is treated as an error rather than as
                // a partial record.
                if (fs.Read(record, 0, recordLength) != recordLength)
                {
                    ClassErrors.Write("Error1258", "ClassDR", ".ReadRecord ... read length error");
                    return false;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1258", "ClassDR", $".ReadRecord\r\n{ex}");
                return false;
            }
            // Only reached once the whole body is in the buffer, so ProcessRecord can index
            // anything below recordLength.
            return ProcessRecord();
        }

        private bool ReadLeader(FileStream fs)
        {
            // A short read here is also what happens at the end of the input. It is logged and
            // returned as false, the same as any bad leader.
            if (fs.Read(leader, 0, leader.Length) != leader.Length)
            {
                ClassErrors.Write("Error1259", "ClassDR", ".ReadLeader ... read length error");
                return false;
            }
            // Characters 0 to 4 hold the total record length as ASCII digits. A result of zero is
            // treated as a failed parse.
            var readLength = recordLength = (int)ClassISO8211.GetUInt(leader, 0, 5);
            if (readLength == 0)
            {
                ClassErrors.Write("Error1260", "ClassDR", $".ReadLeader ... GetUInt failed for record length '{leader[0]}{leader[1]}{leader[2]}{leader[3]}{leader[4]}'");
                return false;
            }
            // The length must at least cover the leader, so that subtracting 24 in ReadRecord
            // cannot go below zero.
            if (readLength < leader.Length)
            {
                ClassErrors.Write("Error1260", "ClassDR", $".ReadLeader ... Invalid record length {readLength}, expected at least {leader.Length}");
                return false;
            }
            // Byte 5 must be a space (32).
            if (leader[5] != 32)
            {
                ClassErrors.Write("Error1261", "ClassDR", $".ReadLeader ... Invalid interchange level [{leader[5]}], expected SPACE");
                return false;
            }
            // Byte 6 is compared with 68, the ASCII code of 'D'.
            if (leader[6] != 68)
            {
                ClassErrors.Write("Error1262", "ClassDR", $".ReadLeader ... Invalid leader identifier [{leader[6]}], expected 'L'");
                return false;
            }
            // Bytes 7, 8 and 9 must each be a space (32); each is checked on its own with its own
            // error number.
            if (leader[7] != 32)
            {
                ClassErrors.Write("Error1263", "ClassDR", $".ReadLeader ... Invalid in line code extension indicator [{leader[7]}], expected SPACE");
                return false;
            }
            if (leader[8] != 32)
            {
                ClassErrors.Write("Error1264", "ClassDR", $".ReadLeader ... Invalid version number [{leader[8]}], expected SPACE");
                return false;
            }
            if (leader[9] != 32)
            {
                ClassErrors.Write("Error1265", "ClassDR", $".ReadLeader ... Invalid application indicator [{leader[9]}], expected SPACE");
                return false;
            }
            if (leader[10] != 32 && leader[11] != 32)
            {
                ClassErrors.Write("Error1266", "ClassDR", $".ReadLeader ... Invalid Extended character set indicator [{leader[10]}]  [{leader[11]}], expected SPACE SPACE");
                return false;
            }
            // Characters 12 to 16 are parsed as the field start address, and the leader is
            // rejected when the result is zero.
            if ((fieldStartAddress = ClassISO8211.GetInt(leader, 12, 5)) == 0)
            {
                ClassErrors.Write("Error1267", "ClassDR", $".ReadLeader ... Invalid field start address {fieldStartAddress}, expect 0");
                return false;
            }
            if (leader[17] != 32 && leader[18] != 32 && leader[19] != 32)
            {
                ClassErrors.Write("Error1268", "ClassDR", $".ReadLeader ... Invalid Extended character set indicator [{leader[17]}{leader[18]}{leader[19]}], expected SPACE SPACE SPACE");
                return false;
            }
            // Byte 20 must be an ASCII digit other than '0' (48). For example, '3' (51) minus 48
            // gives a length width of 3.
            if (!char.IsDigit((char)leader[20]) || leader[20] == 48)
            {
                ClassErrors.Write("Error1269", "ClassDR", $".ReadLeader ... Invalid size of field length field [{leader[20]}], expected '1' to '9'");
                return false;
            }
            sizeOfFieldLengthField = leader[20] - 48;
            // Same rule for byte 21, which gives the position width.
            if (!char.IsDigit((char)leader[21]) || leader[21] == 48)
            {
                ClassErrors.Write("Error1270", "ClassDR", $".ReadLeader ... Invalid size of field position field [{leader[21]}], expected '1' to '9'");
                return false;
            }
            sizeOfFieldPositionField = leader[21] - 48;
            // Byte 22 must be the character '0' (48).
            if (leader[22] != 48)
            {
                ClassErrors.Write("Error1271", "ClassDR", $".ReadLeader ... Invalid reserved field [{leader[22]}], expected '0'");
                return false;
            }
            // Byte 23 must be '4' (52). This matches the fixed tag width of 4 that ProcessRecord
            // and GetFieldName assume.
            if (leader[23] != 52)
            {
                ClassErrors.Write("Error1272", "ClassDR", $".ReadLeader ... Invalid size of field tag field [{leader[23]}], expected '4'");
                return false;
            }
            if (bConsole)
            {
                Console.WriteLine("fieldStartAddress {0}, size of field length {1}, field position {2}", fieldStartAddress, sizeOfFieldLengthField, sizeOfFieldPositionField);
            }
            return true;
        }

        /// <summary>
        /// Decodes the buffer filled by ReadRecord: the directory first, then each field it lists,
        /// in directory order. It stops at the first field that fails, and any fields already
        /// applied to s57Data stay applied.
        /// </summary>
        private bool ProcessRecord()
        {
            // GetDirectoryField moves i to just past the directory's terminator byte. Every field
            // position in the directory is counted from there.
            var i = 0;
            // Clearing both parents makes child fields fail unless their FRID or VRID appears
            // earlier in this same record.
            FRID = null;
            VRID = null;
            var directoryField = GetDirectoryField(ref i);
            // Each directory entry is a 4-character tag, then the length digits, then the position
            // digits. With sizes 3 and 4 an entry is 11 characters, for example FRID followed by
            // 012 and 0000.
            var entrySize = 4 + sizeOfFieldLengthField + sizeOfFieldPositionField;
            if (bConsole)
            {
                Console.WriteLine("\r\nRecord length {0} bytes", recordLength);
            }
            // Steps through whole entries only, so any trailing characters shorter than one entry
            // are ignored.
            for (var offset = 0; offset + entrySize <= directoryField.Length; offset += entrySize)
            {
                var entry = directoryField.Substring(offset, entrySize);
                var fieldName = GetFieldName(entry);
                var fieldPosition = GetFieldPosition(entry);
                // The field must parse, be at least one byte long, start at or after i, and end
                // within recordLength. The sum is done in long so that large digit values cannot
                // overflow. For example, with i 45, position 30 and length 12 the field ends at
                // 87, which must not be more than recordLength.
                if (!int.TryParse(GetFieldLength(entry), out var fieldLength) || !int.TryParse(fieldPosition, out var fieldOffset) || fieldLength < 1 || fieldOffset < 0 || (long)i + fieldOffset + fieldLength > recordLength)
                {
                    ClassErrors.Write("Error1274", "ClassDR", $".ProcessRecord ... field {fieldName} lies outside the record");
                    return false;
                }
                if (bConsole)
                {
                    Console.WriteLine($"field> {fieldName} S:{i} P:{fieldOffset} L:{fieldLength} [{i + fieldOffset + fieldLength}]");
                }
                // The handler receives the absolute buffer offset i plus fieldOffset together with
                // the length from the directory.
                if (!ProcessFieldArea(s57Data, fieldName, i + fieldOffset, fieldLength))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends one field to the handler for its tag. It returns false when that handler fails or
        /// throws, and true otherwise, including for tags it does not know.
        /// </summary>
        private bool ProcessFieldArea(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine($"Field area <<--- {keyName}");
            }
            // Takes one byte off the directory length, the field terminator that the directory
            // counts, before handing the length on as a limit for variable-width subfields.
            length--;
            try
            {
                // Each case breaks out on success and returns false when its handler fails, so a
                // handler's false ends the whole record.
                switch (keyName)
                {
                    case "0001":
                        {
                            if (ProcessClass0001(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "CATD":
                        {
                            if (ProcessClassCATD(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "DSID":
                        {
                            if (ProcessClassDSID(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "DSSI":
                        {
                            if (ProcessClassDSSI(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "DSPM":
                        {
                            if (ProcessClassDSPM(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "DSPR":
                        {
                            if (ProcessClassDSPR(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "VRID":
                        {
                            if (ProcessClassVRID(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "SG2D":
                        {
                            if (ProcessClassSG2D(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "SG3D":
                        {
                            if (ProcessClassSG3D(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "ATTV":
                        {
                            if (ProcessClassATTV(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "VRPT":
                        {
                            if (ProcessClassVRPT(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FRID":
                        {
                            if (ProcessClassFRID(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FOID":
                        {
                            if (ProcessClassFOID(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "ATTF":
                        {
                            if (ProcessClassATTF(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FFPT":
                        {
                            if (ProcessClassFFPT(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FFPC":
                        {
                            if (ProcessClassFFPC(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FSPC":
                        {
                            if (ProcessClassFSPC(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "FSPT":
                        {
                            if (ProcessClassFSPT(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "NATF":
                        {
                            if (ProcessClassNATF(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "SGCC":
                        {
                            if (ProcessClassSGCC(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    case "VRPC":
                        {
                            if (ProcessClassVRPC(s57Data, keyName, position, length))
                            {
                                break;
                            }
                            return false;
                        }
                    // An unknown tag is logged but not treated as a failure, so the remaining
                    // fields of the record are still processed.
                    default:
                        {
                            ClassErrors.Write("Error1273", "ClassDR", $".ProcessFieldArea: {keyName} undefined");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1274", "ClassDR", $".ProcessFieldArea ... keyName {keyName}\r\n{ex.Message}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the record identifier field. Its values are only printed when bConsole is set;
        /// nothing is stored.
        /// </summary>
        private bool ProcessClass0001(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("0001 <<---");
            }
            // The DDR list gives the subfield order and format codes. GetValue moves position past
            // each subfield in turn.
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            return true;
        }

        /// <summary>
        /// Builds one catalogue entry from the field and appends it. CATDlist therefore grows
        /// across records and is never replaced here.
        /// </summary>
        private bool ProcessClassCATD(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("CATD <<---");
            }
            var classCATD = new ClassCATD();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                classCATD.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            s57Data.CATDlist.Add(classCATD);
            return true;
        }

        /// <summary>
        /// Replaces any dataset identification stored earlier with the one from this field.
        /// </summary>
        private bool ProcessClassDSID(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("DSID <<---");
            }
            var classDSID = new ClassDSID();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                classDSID.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            s57Data.DSID = classDSID;
            return true;
        }

        /// <summary>
        /// Attaches the structure information to the DSID already stored in s57Data.
        /// </summary>
        private bool ProcessClassDSSI(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("DSSI <<---");
            }
            var classDSSI = new ClassDSSI();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                classDSSI.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            // Needs a DSID field to have been read first, in this record or an earlier one. If
            // s57Data.DSID is still null this line throws, and ProcessFieldArea then reports the
            // error and fails the record.
            s57Data.DSID.DSSI = classDSSI;
            return true;
        }

        /// <summary>
        /// Replaces any stored dataset parameter object. A later DSPR field attaches to the object
        /// stored here.
        /// </summary>
        private bool ProcessClassDSPM(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("DSPM <<---");
            }
            var classDSPM = new ClassDSPM();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                classDSPM.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            s57Data.DSPM = classDSPM;
            return true;
        }

        /// <summary>
        /// The projection field follows the DSPM field of the same record and is kept with it.
        /// </summary>
        private bool ProcessClassDSPR(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("DSPR <<---");
            }
            var classDSPR = new ClassDSPR();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                classDSPR.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            // A DSPR field that comes before any DSPM has been stored throws here, and the caller
            // catches and reports it.
            s57Data.DSPM.DSPR = classDSPR;
            return true;
        }

        /// <summary>
        /// Reads a run of 2-D coordinate groups and gives them to the current VRID, one ClassSG2D
        /// per group.
        /// </summary>
        private bool ProcessClassSG2D(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("SG2D <<--");
            }
            // Coordinates have no owner without a vector record from earlier in the same record.
            if (VRID == null)
            {
                ClassErrors.Write("Error1275", "ClassDR", ".ProcessClassSG2D ... missing parent VRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classSG2D = new ClassSG2D();
                foreach (ClassDataType list in dataTypes.List)
                {
                    // Passes recordLength, not the field length, as the limit for variable-width
                    // subfields.
                    var text = GetValue(keyName, list, ref position, recordLength);
                    classSG2D.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                // Each group becomes a separate point, appended in file order.
                VRID.SG2Dlist.Add(classSG2D);
                if (bConsole)
                {
                    Console.WriteLine("{0,10:F5} lat {1,10:F5} lon", classSG2D.lat, classSG2D.lon);
                }
                // Each point widens the chart's bounding rectangle in s57Data.
                s57Data.UpdateChartRectangle(classSG2D.lat, classSG2D.lon);
            }
            while (position + 1 < recordLength);
            if (bConsole)
            {
                Console.WriteLine("  -> RCNM {0,3} RCID {1,-4} Points {2}", VRID.rcnm, VRID.rcid, VRID.SG2Dlist.Count);
            }
            return true;
        }

        /// <summary>
        /// Works like ProcessClassSG2D for 3-D groups. Only the lat and lon of each group are
        /// passed on to the chart rectangle.
        /// </summary>
        private bool ProcessClassSG3D(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("SG3D <<--");
            }
            if (VRID == null)
            {
                ClassErrors.Write("Error1276", "ClassDR", ".ProcessClassSG3D ... missing parent VRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classSG3D = new ClassSG3D();
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, recordLength);
                    classSG3D.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                VRID.SG3Dlist.Add(classSG3D);
                if (bConsole)
                {
                    Console.WriteLine("{0,10:F5} lat {1,10:F5} lon", classSG3D.lat, classSG3D.lon);
                }
                s57Data.UpdateChartRectangle(classSG3D.lat, classSG3D.lon);
            }
            while (position + 1 < recordLength);
            return true;
        }

        /// <summary>
        /// Reads repeated attribute groups for the current VRID, creating one ClassATTV per group.
        /// </summary>
        private bool ProcessClassATTV(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("ATTV <<--");
            }
            if (VRID == null)
            {
                ClassErrors.Write("Error1277", "ClassDR", ".ProcessClassATTV ... missing parent VRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classATTV = new ClassATTV();
                foreach (ClassDataType list in dataTypes.List)
                {
                    // Here the limit is the field length, with the terminator already excluded by
                    // ProcessFieldArea.
                    var text = GetValue(keyName, list, ref position, length);
                    classATTV.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                VRID.ATTVlist.Add(classATTV);
                if (bConsole)
                {
                    Console.WriteLine("ATTL {0} ATVL {1}", classATTV.attl, classATTV.atvl);
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads repeated pointer groups from the current vector record to other records, one
        /// ClassVRPT per group, appended to the VRID.
        /// </summary>
        private bool ProcessClassVRPT(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("VRPT <<--");
            }
            if (VRID == null)
            {
                ClassErrors.Write("Error1278", "ClassDR", ".ProcessClassVRPT ... missing parent VRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classVRPT = new ClassVRPT();
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    classVRPT.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                VRID.VRPTlist.Add(classVRPT);
                if (bConsole)
                {
                    Console.WriteLine("  -> RCNM {0,3} RCID {1,-4} TOPI {2} ORNT {3} USAG {4} MASK {5}", classVRPT.rcnm, classVRPT.rcid, classVRPT.topi, classVRPT.ornt, classVRPT.usag, classVRPT.mask);
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Starts a new feature and makes it the parent for the FOID, ATTF, NATF, FFPT, FFPC, FSPC
        /// and FSPT fields that follow in this record.
        /// </summary>
        private bool ProcessClassFRID(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FRID <<---");
            }
            // Replaces any FRID already read in this record, so later child fields attach only to
            // the newest one.
            FRID = new ClassFRID();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                FRID.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            // ruin 1 adds the feature to FRIDlist and ruin 2 deletes the stored feature with the
            // same rcid. Any other ruin value leaves FRIDlist unchanged, though the object is
            // still kept in the FRID field.
            if (FRID.ruin == 1u)
            {
                s57Data.FRIDlist.Add(FRID);
            }
            else if (FRID.ruin == 2u)
            {
                s57Data.DeleteFRID(FRID.rcid);
            }
            if (bConsole)
            {
                Console.WriteLine("FRID RCNM {0,3} RCID {1,-4} PRIM {2} GRUP {3}", FRID.rcnm, FRID.rcid, FRID.prim, FRID.grup);
            }
            return true;
        }

        /// <summary>
        /// Reads the feature object identifier. It is a single object, so a second FOID in the same
        /// record replaces the first.
        /// </summary>
        private bool ProcessClassFOID(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FOID <<---");
            }
            if (FRID == null)
            {
                ClassErrors.Write("Error1279", "ClassDR", ".ProcessClassFOID ... missing parent FRID");
                return false;
            }
            FRID.FOID = new ClassFOID();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                FRID.FOID.SetValue(list, text);
                if (!bConsole)
                {
                    continue;
                }
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            return true;
        }

        /// <summary>
        /// Reads repeated feature attribute groups, creating one ClassATTF per group and appending
        /// each to the current FRID.
        /// </summary>
        private bool ProcessClassATTF(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("ATTF <<---");
            }
            if (FRID == null)
            {
                ClassErrors.Write("Error1280", "ClassDR", ".ProcessClassATTF ... missing parent FRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classATTF = new ClassATTF();
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    classATTF.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                FRID.ATTFlist.Add(classATTF);
                if (bConsole)
                {
                    Console.WriteLine("ATTF ATTL {0} ATVL {1}", classATTF.attl, classATTF.atvl);
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads the feature's pointers to spatial records, one ClassFSPT per group.
        /// </summary>
        private bool ProcessClassFSPT(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FSPT <<---");
            }
            if (FRID == null)
            {
                ClassErrors.Write("Error1281", "ClassDR", ".ProcessClassFSPT ... missing parent FRID");
                return false;
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                var classFSPT = new ClassFSPT();
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    classFSPT.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                FRID.FSPTlist.Add(classFSPT);
                if (bConsole)
                {
                    Console.WriteLine("  -> RCNM {0,3} RCID {1,-4} ORNT {2} USAG {3}", classFSPT.rcnm, classFSPT.rcid, classFSPT.ornt, classFSPT.usag);
                }
            }
            while (position + 1 < recordLength);
            return true;
        }

        /// <summary>
        /// Reads pointers from this feature to other features, one ClassFFPT per group.
        /// </summary>
        private bool ProcessClassFFPT(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FFPT <<---");
            }
            // The DDR lookup comes before the parent check, so a tag missing from the DDR fails
            // even when there is no FRID.
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            if (FRID == null)
            {
                ClassErrors.Write("Error1282", "ClassDR", ".ProcessClassFFPT ... missing parent FRID");
                return false;
            }
            do
            {
                var classFFPT = new ClassFFPT();
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    classFFPT.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
                FRID.FFPTlist.Add(classFFPT);
                if (bConsole)
                {
                    Console.WriteLine("  -> LNAM {0} RIND {1} COMT {2}", classFFPT.lnam, classFFPT.rind, classFFPT.comt);
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads the control field for feature-to-feature pointers into a single object on the
        /// FRID.
        /// </summary>
        private bool ProcessClassFFPC(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FFPC <<---");
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            if (FRID == null)
            {
                ClassErrors.Write("Error1283", "ClassDR", ".ProcessClassFFPC ... missing parent FRID");
                return false;
            }
            FRID.FFPC = new ClassFFPC();
            // Repeated groups all write into the same FFPC object, so only the last group's values
            // remain.
            do
            {
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    FRID.FFPC.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads the control field for feature-to-spatial pointers into a single object on the
        /// FRID.
        /// </summary>
        private bool ProcessClassFSPC(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("FSPC <<---");
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            if (FRID == null)
            {
                ClassErrors.Write("Error1284", "ClassDR", ".ProcessClassFSPC ... missing parent FRID");
                return false;
            }
            FRID.FSPC = new ClassFSPC();
            // As with FFPC, every repeat overwrites the same object.
            do
            {
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    FRID.FSPC.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads the coordinate control field into a single SGCC object on the current VRID.
        /// </summary>
        private bool ProcessClassSGCC(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("SGCC <<---");
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            if (VRID == null)
            {
                ClassErrors.Write("Error1285", "ClassDR", ".ProcessClassSGCC ... missing parent VRID");
                return false;
            }
            VRID.SGCC = new ClassSGCC();
            // Every repeat writes into the same object, so the last group's values are the ones
            // kept.
            do
            {
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    VRID.SGCC.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Reads the pointer control field into a single VRPC object on the current VRID.
        /// </summary>
        private bool ProcessClassVRPC(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("VRPC <<---");
            }
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            if (VRID == null)
            {
                ClassErrors.Write("Error1286", "ClassDR", ".ProcessClassVRPC ... missing parent VRID");
                return false;
            }
            VRID.VRPC = new ClassVRPC();
            // Every repeat overwrites the same object.
            do
            {
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    VRID.VRPC.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            return true;
        }

        /// <summary>
        /// Starts a new vector record and makes it the parent for SG2D, SG3D, ATTV, VRPT, SGCC and
        /// VRPC fields later in this record. It then applies the record's update instruction to
        /// s57Data.
        /// </summary>
        private bool ProcessClassVRID(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("VRID <<---");
            }
            VRID = new ClassVRID();
            foreach (ClassDataType list in s57Data.DDR.NamedTypeDictionary[keyName].List)
            {
                var text = GetValue(keyName, list, ref position, length);
                VRID.SetValue(list, text);
                if (bConsole)
                {
                    var name = list.name;
                    var type = list.type;
                    var currentPosition = position;
                    Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                }
            }
            // An rcid of zero goes to DeleteVRID regardless of ruin. It is never added to a
            // dictionary or to VRIDlist.
            if (VRID.rcid == 0u)
            {
                s57Data.DeleteVRID(VRID.rcnm, VRID.rcid);
            }
            else if (VRID.ruin == 1u)
            {
                try
                {
                    switch (VRID.rcnm)
                    {
                        case 110:
                            {
                                s57Data.VIdictionary.Add(VRID.rcid, VRID);
                                break;
                            }
                        case 120:
                            {
                                s57Data.VCdictionary.Add(VRID.rcid, VRID);
                                break;
                            }
                        case 130:
                            {
                                s57Data.VEdictionary.Add(VRID.rcid, VRID);
                                break;
                            }
                        // 140 and unknown rcnm values are only logged. Such a record is still
                        // added to VRIDlist below, but to no dictionary.
                        case 140:
                            {
                                ClassErrors.Write("Error1287", "ClassDR", ".ProcessClassVRID ... VF not allowed in ENC");
                                break;
                            }
                        default:
                            {
                                ClassErrors.Write("Error1288", "ClassDR", $".ProcessClassVRID ... invalid RCNM [{VRID.rcnm} {VRID.rcid}]");
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1289", "ClassDR", $".ProcessClassVRID ... RCNM {VRID.rcnm} RCID {VRID.rcid}\r\n{ex.Message}");
                    return true;
                }
                // Reached only in the branch where rcid is non-zero, so every inserted record that
                // got past the dictionary step is appended.
                if (VRID.rcid > 0u)
                {
                    s57Data.VRIDlist.Add(VRID);
                }
            }
            else if (VRID.ruin == 2u)
            {
                s57Data.DeleteVRID(VRID.rcnm, VRID.rcid);
            }
            if (bConsole)
            {
                Console.WriteLine("VRID RCNM {0,3} RCID {1,-4}", VRID.rcnm, VRID.rcid);
            }
            return true;
        }

        /// <summary>
        /// Collects every repeated group into one NATF object, so later groups overwrite earlier
        /// values. That one object is added once, after the loop ends at the field terminator or
        /// near the end of the record.
        /// </summary>
        private bool ProcessClassNATF(ClassS57Data s57Data, string keyName, int position, int length)
        {
            if (bConsole)
            {
                Console.WriteLine("NATF <<---");
            }
            if (FRID == null)
            {
                ClassErrors.Write("Error1290", "ClassDR", ".ProcessClassNATF ... missing parent FRID");
                return false;
            }
            // Created once, outside the loop, which is what lets later groups overwrite earlier
            // values in the same object.
            var classNATF = new ClassNATF();
            var dataTypes = s57Data.DDR.NamedTypeDictionary[keyName];
            do
            {
                foreach (ClassDataType list in dataTypes.List)
                {
                    var text = GetValue(keyName, list, ref position, length);
                    classNATF.SetValue(list, text);
                    if (!bConsole)
                    {
                        continue;
                    }
                    {
                        var name = list.name;
                        var type = list.type;
                        var currentPosition = position;
                        Console.WriteLine("Data {0} {1} {2} [{3}]", name, type, text, currentPosition);
                    }
                }
            }
            while (position + 1 < recordLength && record[position] != 30);
            FRID.NATFlist.Add(classNATF);
            if (bConsole)
            {
                Console.WriteLine("NATF ATTL {0} ATVL {1}", classNATF.attl, classNATF.atvl);
            }
            return true;
        }

        /// <summary>
        /// Returns the number between the parentheses of a bit-field format code. For example,
        /// B(40) gives 40. With no '(' it returns 1, and with '(' but no ')' it returns 0.
        /// Non-numeric text makes Convert.ToInt32 throw.
        /// </summary>
        private int GetTypeBitCount(string type)
        {
            var start = type.IndexOf('(');
            if (start < 0)
            {
                return 1;
            }
            start++;
            var end = type.LastIndexOf(')');
            if (end < 0)
            {
                return 0;
            }
            return Convert.ToInt32(type.Substring(start, end - start));
        }

        /// <summary>
        /// Returns the fixed width between the parentheses. For example, A(3) gives 3 and I(5)
        /// gives 5. Unlike GetTypeBitCount, a code with no parentheses gives 0.
        /// </summary>
        private int GetTypeWidth(string type)
        {
            var start = type.IndexOf('(');
            if (start < 0)
            {
                return 0;
            }
            start++;
            var end = type.LastIndexOf(')');
            if (end < 0)
            {
                return 0;
            }
            return Convert.ToInt32(type.Substring(start, end - start));
        }

        /// <summary>
        /// Copies the buffer up to the first byte 30 as ASCII characters and leaves i just past
        /// that terminator. If no terminator is found, the whole record becomes the directory and i
        /// ends at recordLength.
        /// </summary>
        private string GetDirectoryField(ref int i)
        {
            var text = "";
            while (i < recordLength)
            {
                if (record[i] == 30)
                {
                    i++;
                    break;
                }
                text += (char)record[i];
                i++;
            }
            if (bConsole)
            {
                Console.WriteLine(text);
            }
            return text;
        }

        /// <summary>
        /// The first four characters of an entry are the tag, which is why ReadLeader requires a
        /// tag size of '4'.
        /// </summary>
        private string GetFieldName(string field)
        {
            return field.Substring(0, 4);
        }

        /// <summary>
        /// The length digits follow the tag. For example, in FRID0120000 with a length width of 3
        /// this gives "012".
        /// </summary>
        private string GetFieldLength(string field)
        {
            return field.Substring(4, sizeOfFieldLengthField);
        }

        /// <summary>
        /// The position digits follow the length digits. In the same example with a position width
        /// of 4 this gives "0000".
        /// </summary>
        private string GetFieldPosition(string field)
        {
            return field.Substring(4 + sizeOfFieldLengthField, sizeOfFieldPositionField);
        }

        /// <summary>
        /// Decodes one subfield at position by the first character of its format code and returns
        /// it as text. It moves position forward by the bytes used, which is how the handlers step
        /// from one subfield to the next. Unknown codes return an empty string and leave position
        /// unchanged.
        /// </summary>
        private string GetValue(string keyName, ClassDataType DataType, ref int position, int length)
        {
            var name = DataType.name;
            var type = DataType.type;
            var value = "";
            var start = position;
            var width = 0;
            // An empty format code would throw here, and ProcessFieldArea catches and reports it.
            switch (type[0])
            {
                case 'A':
                    {
                        // A code shorter than four characters, such as a bare A, carries no width.
                        // GetString then finds the extent itself, within length, and reports it
                        // through width. A code like A(2) is read as exactly that many bytes.
                        if (type.Length < 4)
                        {
                            value = ClassISO8211.GetString(record, start, ref width, length);
                        }
                        else
                        {
                            width = GetTypeWidth(type);
                            value = ClassISO8211.GetString(record, start, width);
                        }
                        break;
                    }
                case 'b':
                    {
                        // Binary integers take their byte count from the characters after the
                        // first two. For example, b12 gives 2 and b24 gives 4.
                        width = Convert.ToInt32(type.Substring(2));
                        value = ClassISO8211.GetIntb(record, start, width).ToString();
                        break;
                    }
                case 'B':
                    {
                        // Bit fields are rounded up to whole bytes. For example, B(40) gives 40 /
                        // 8 = 5 bytes, and B(12) becomes 20 / 8 = 2 bytes.
                        var typeBitCount = GetTypeBitCount(type);
                        if (typeBitCount % 8 != 0)
                        {
                            typeBitCount += 8;
                        }
                        width = typeBitCount / 8;
                        value = ClassISO8211.PackBytesIntoString(record, start, width);
                        break;
                    }
                case 'I':
                    {
                        width = GetTypeWidth(type);
                        value = ClassISO8211.GetInt(record, start, width).ToString();
                        break;
                    }
                case 'R':
                    {
                        // Reals follow the same rule as A: a short code lets GetReal find the
                        // width, and R(n) reads n bytes.
                        if (type.Length < 4)
                        {
                            value = ClassISO8211.GetReal(record, start, ref width, length);
                        }
                        else
                        {
                            width = GetTypeWidth(type);
                            value = ClassISO8211.GetReal(record, start, width);
                        }
                        break;
                    }
                // Logged with the tag, subfield name and format code. Width stays 0, so the
                // subfields that follow are read from the same position.
                default:
                    {
                        ClassErrors.Write("Error1291", "ClassDR", $".ProcessClassSG2D ... {keyName} {name} type {type} not processed yet");
                        break;
                    }
            }
            // The caller's position moves by the width found above, including a width reported
            // back by the variable-width readers.
            position += width;
            return value;
        }
    }
}
