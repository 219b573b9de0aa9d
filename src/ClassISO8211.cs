/*
 * Loads ISO 8211 files (an ENC chart, a catalogue or a chart update) into in-memory record lists,
 * and converts raw field bytes into strings and numbers. Each loader opens the file, reads the
 * first record through the target's DDR, then loops creating a ClassDR per record and appending it
 * to DRlist until the stream ends or a stop is requested. A stop comes either from the caller's
 * ref bTerminate flag or from the bTerminateLoad field, which LoadTerminate sets and each loader
 * clears before its loop. The static helpers read field bytes as text or binary integers, and pack
 * bytes into comma-separated decimal text and unpack them again.
 */
using System;
using System.Globalization;
using System.IO;

namespace MarinePlotter
{
    public class ClassISO8211
    {

        /// <summary>
        /// Used with FT as stop bytes by the width-reporting GetReal and GetString overloads; a
        /// scan ends at whichever of the two it meets first.
        /// </summary>
        public const Byte UT = 0x1F;
        public const Byte FT = 0x1E;
        public ClassISO8211()
        {

        }

        #region property
        /// <summary>
        /// Stop request shared by all three loaders; set only by LoadTerminate and polled before
        /// each record is read.
        /// </summary>
        bool bTerminateLoad;
        #endregion property

        #region method

        /// <summary>
        /// Returns true only when every record was read and no stop was requested; a stop, an open
        /// failure or any read failure returns false. When bOnlyDSID or bOnlyDSPM is set, reading
        /// ends as soon as the matching DSID or DSPM on s57Data is non-null after a record is
        /// added, and the progress bar is left untouched.
        /// </summary>
        public bool LoadENC(ClassEncData EncChart,
                            bool bOnlyDSID,
                            bool bOnlyDSPM,
                            ref bool bTerminate, bool bShowProgress = true)
        {
            // Cleared before the file opens so a stop requested during an earlier load does not
            // end this one.
            bTerminateLoad = false;

            FileStream fs;

            // Open the ENC file
            string pathname = EncChart.pathname;
            try
            {
                fs = new FileStream(pathname, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1292", "ClassISO8211",
                                  String.Format(".LoadEnc\r\nCould not load the ENC\r\n{0}", e));
                return false;
            }

            // Show progress bar
            if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
            {
                // The bar's maximum is the file length in bytes, so progress values below are
                // stream positions, not record counts.
                ClassForms.formMarinePlotter.ProgressBarSetMaximum((int)fs.Length);
                ClassForms.formMarinePlotter.ProgressBarShow(true);
            }

            UInt32 recordNumber = 0;

            // Read the ENC File    
            try
            {
                UInt32 progressCount = 0;

                // Read the first record into a ClassDR.
                if (!EncChart.s57Data.DDR.ReadRecord(fs, "EncChart.s57Data.DDR"))
                {
                    // recordNumber is still 0 at this point, so a failure on the first record is
                    // reported as a possible encrypted S63 file.
                    if (recordNumber == 0)
                    {
                        ClassErrors.Write("Error1293", "ClassISO8211",
                                          string.Format(".LoadENC ... FAILED at record 0 : Is the file encrypted S63? The MarinePlotter cannot use encrypted nautical charts files."));
                    }
                    else
                    {
                        ClassErrors.Write("Error1294", "ClassISO8211",
                                          String.Format(".LoadENC ... FAILED at record {0}", recordNumber));
                    }

                    goto fail;
                }

                // Read the rest of the records
                while (true)
                {
                    // Is this the last record in the file
                    if ((fs.Position >= fs.Length) || bTerminate || bTerminateLoad)
                    {
                        break;
                    }

                    if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
                    {
                        ClassForms.formMarinePlotter.ProgressBarIncrement();
                    }

                    // Read the next record into a ClassDR.
                    ClassDR dr = new ClassDR(EncChart.s57Data);
                    try
                    {
                        if (!dr.ReadRecord(fs))
                        {
                            // Only written to the console, unlike the exception path, which goes
                            // through ClassErrors.
                            Console.WriteLine("ClassISO8211.LoadENC\r\nFAILED at record {0}", recordNumber);

                            if (fs != null)
                            {
                                // Close file
                                fs.Close();
                                fs = null;
                            }
                            goto fail;
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error1295", "ClassISO8211",
                                          String.Format(".LoadENC ... DR.ReadRecord failed at position [{0}]\r\n{1}", fs.Position,
                                                        e.Message));
                        fs.Close(); // Close file
                        fs = null;
                        goto fail;
                    }

                    // Pre-increment means the bar is updated on the 500th record, then every 500
                    // after that: progressCount goes 1…500, passes the test at 500 and resets to
                    // 0.
                    if (++progressCount > 499)
                    {
                        progressCount = 0;

                        try
                        {
                            if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
                            {
                                ClassForms.formMarinePlotter.ProgressBarSetValue((int)fs.Position);
                            }
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error1296", "ClassISO8211",
                                              String.Format(
                                                  ".LoadENC\r\nClassForms.formMarinePlotter.ProgressBarLoadingSetValue failed at position [{0}]\r\n{1}",
                                                  fs.Position,
                                                  e.Message));
                        }
                    }

                    // The record is added before the DSID/DSPM test, so the record that set either
                    // one is kept in DRlist.
                    EncChart.s57Data.DRlist.Add(dr);

                    // Early exit for the header-only modes; the file is closed below and true is
                    // returned, provided no stop was requested.
                    if ((bOnlyDSID && EncChart.s57Data.DSID != null) ||
                        (bOnlyDSPM && EncChart.s57Data.DSPM != null))
                    {
                        break;
                    }

                    recordNumber++;
                }

                if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
                {
                    // Moves the bar to the final position, which also covers the up to 499 records
                    // read since the last periodic update.
                    ClassForms.formMarinePlotter.ProgressBarSetValue((int)fs.Position);
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1297", "ClassISO8211", string.Format(".LoadENC {0}\r\n{1}", EncChart.GetChartName(), e.Message));

                // fs can already be null here if an inner handler closed it before rethrowing is
                // impossible, but the check keeps Close from being called on null.
                if (fs != null)
                {
                    fs.Close();
                }

                goto fail;
            }

            if (fs != null)
            {
                fs.Close();
            }

            // Check for Terminate
            if (bTerminate || bTerminateLoad)
            {
                Console.WriteLine("Chart load terminated.");
            }
            else
            {
                if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
                {
                    ClassForms.formMarinePlotter.ProgressBarShow(false);

                }

                return true;
            }
            fail:

            if (bShowProgress && !bOnlyDSID && !bOnlyDSPM)
            {
                ClassForms.formMarinePlotter.ProgressBarShow(false);

            }

            return false;
        }

        /// <summary>
        /// Unlike LoadENC, a stop request ends the loop and still returns true with the records
        /// read so far. The bar maximum and value are set but the bar is never shown or hidden
        /// here. Any record that fails to read aborts with false.
        /// </summary>
        public bool LoadCatalogue(ClassCatalogue Catalogue, ref bool bTerminate)
        {
            FileStream fs;

            // Open the catalogue file
            string pathName = Catalogue.GetPathName();

            // A blank path returns false without logging an error.
            if (String.IsNullOrWhiteSpace(pathName))
            {
                return false;
            }

            try
            {
                fs = new FileStream(pathName, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1298", "ClassISO8211",
                                  String.Format(".LoadCatalogue\r\nCould not load the catalogue\r\n{0}", e));
                return false;
            }

            // Set Progress Bar
            ClassForms.formMarinePlotter.ProgressBarSetMaximum((int)fs.Length);

            // Read the Catalogue
            UInt32 recordNumber = 0;
            UInt32 progressCount = 0;

            // Read the first record into a ClassSD.
            if (!Catalogue.s57Data.DDR.ReadRecord(fs, "Catalogue.s57Data.DDR"))
            {
                ClassErrors.Write("Error1299", "ClassISO8211", String.Format(".LoadCatalogue\r\nFAILED at record {0}", recordNumber));
                fs.Close();
                return false;
            }

            // Read the rest of the records
            bTerminateLoad = false;
            while (true)
            {
                if (fs.Position >= fs.Length || bTerminate || bTerminateLoad)
                {
                    break;
                }

                // Read the next record into a ClassDR.
                ClassDR dr = new ClassDR(Catalogue.s57Data);
                if (!dr.ReadRecord(fs))
                {
                    ClassErrors.Write("Error1300", "ClassISO8211", String.Format(".LoadCatalogue\r\nFAILED at record {0}", recordNumber));
                    fs.Close();

                    return false;
                }

                if (++progressCount > 499)
                {
                    // Same 500-record cadence as LoadENC; the final value is not set after the
                    // loop.
                    ClassForms.formMarinePlotter.ProgressBarSetValue((int)fs.Position);
                    progressCount = 0;
                }

                Catalogue.s57Data.DRlist.Add(dr);

                ++recordNumber;
            }

            fs.Close();

            return true;
        }

        /// <summary>
        /// Each call replaces EncChart.s57Update with a fresh ClassS57Data, so records from an
        /// earlier update are dropped even if this load fails. A stop returns false, as in LoadENC.
        /// </summary>
        public bool LoadChartUpdate(ClassEncData EncChart, string update,
                                    ref bool bTerminate, bool showProgress)
        {
            FileStream fs = null;
            string pathname = update;

            // Open the ENC file
            try
            {
                fs = new FileStream(pathname, FileMode.Open, FileAccess.Read);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1301", "ClassISO8211",
                                  String.Format(".LoadEnc\r\nCould not load the ENC\r\n{0}", e));
                return false;
            }

            // Show progress bar
            if (showProgress)
            {
                // The stop button is shown along with the bar, but neither is hidden again in this
                // method.
                ClassForms.formMarinePlotter.ShowStopButton(true);
                ClassForms.formMarinePlotter.ProgressBarSetMaximum((int)fs.Length);
                ClassForms.formMarinePlotter.ProgressBarShow(true);
            }

            UInt32 recordNumber = 0;

            UInt32 progressCount = 0;

            EncChart.s57Update = new ClassS57Data();

            // Read the ENC File    
            try
            {
                // Read the first record into a ClassDR.
                if (!EncChart.s57Update.DDR.ReadRecord(fs, "EncChart.s57Update.DDR"))
                {
                    ClassErrors.Write("Error1302", "ClassISO8211",
                                      String.Format(".LoadENC ... FAILED at record {0}", recordNumber));

                    fs.Close();
                    return false;
                }

                // Read the rest of the records
                bTerminateLoad = false;
                while (true)
                {
                    if (fs.Position >= fs.Length || (bTerminate || bTerminateLoad))
                    {
                        break;
                    }

                    // Read the next record into a ClassDR.
                    ClassDR dr = new ClassDR(EncChart.s57Update);
                    try
                    {
                        // A false return here does not abort the load: the record is counted and
                        // skipped without being added to DRlist. Only an exception ends the load.
                        if (!dr.ReadRecord(fs))
                        {
                            ++recordNumber;
                            continue;  // encountered an empty record in the update - just ignore
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error1303", "ClassISO8211",
                                          String.Format(".LoadENC ... DR.ReadRecord failed at position [{0}]\r\n{1}", fs.Position,
                                                        e.Message));
                        fs.Close(); // Close file
                        fs = null;
                        return false;
                    }

                    if (++progressCount > 499)
                    {
                        progressCount = 0;
                        ClassForms.formMarinePlotter.ProgressBarSetValue((int)fs.Position);
                    }

                    EncChart.s57Update.DRlist.Add(dr);

                    ++recordNumber;
                }

                // Runs whether or not showProgress is set, unlike the periodic update above, which
                // is also unconditional.
                ClassForms.formMarinePlotter.ProgressBarSetValue((int)fs.Position);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1304", "ClassISO8211",
                                  string.Format(".LoadENC {0}\r\n{1}", EncChart.GetChartName(), e.Message));
                fs.Close();
                return false;
            }

            fs.Close();

            // Check for Terminate
            if (bTerminate || bTerminateLoad)
            {
                Console.WriteLine("Chart load terminated.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the shared flag that the running loader checks before its next record; the loader
        /// clears it again at the start of the next load.
        /// </summary>
        public void LoadTerminate()
        {
            bTerminateLoad = true;
        }

        /// <summary>
        /// The bytes are read least significant first by GetIntb; the signed result is cast to
        /// unsigned, so a 4-byte value with the top bit set keeps its bit pattern.
        /// </summary>
        public static UInt32 GetUIntFromByteArray(byte[] bytes, int start, int count)
        {
            return (uint)GetIntb(bytes, start, count);
        }

        /// <summary>
        /// Writes each byte in decimal followed by a comma; for example, bytes {7, 255} give
        /// "7,255,". The trailing comma matters, because the parsers below only take values that
        /// have a comma after them.
        /// </summary>
        public static string PackBytesIntoString(byte[] bytes, int start, int length)
        {
            string result = "";

            int end = start + length;

            for (int i = start; i < end; ++i)
            {
                result += string.Format("{0},", bytes[i]);
            }

            return result;
        }

        /// <summary>
        /// Returns the byteIndex-th comma-terminated value, counting from 0, or 0 when the index is
        /// past the last comma or the value does not parse (that case is logged). For example,
        /// "7,255," with byteIndex 1 gives 255.
        /// </summary>
        public static Byte GetByteFromString(string text, int byteIndex)
        {
            Byte result = 0;

            int index;
            int count = 0;

            index = 0;

            while (index < text.Length)
            {
                // Text after the last comma is never read, so a value with no trailing comma is
                // treated as missing.
                int commaIndex = text.IndexOf(',', index);

                if (commaIndex < 0)
                {
                    break;
                }

                if (count == byteIndex)
                {
                    string s = text.Substring(index, commaIndex - index);

                    try
                    {
                        result = Convert.ToByte(s);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error1305", "ClassISO8211",
                                          String.Format(".GetByteFromString [{0}]\r\n{1}", s, e.Message));
                    }

                    break;

                }

                index = commaIndex + 1;
                ++count;
            }

            return result;
        }

        // Count the number of bytes fields are ','.
        public static UInt32 GetCountOfByteFields(string text)
        {
            // With the trailing-comma format, the comma count equals the number of packed values;
            // "7,255," gives 2.
            UInt32 count = 0;

            foreach (char c in text)
                if (c == ',') ++count;

            return count;
        }

        /// <summary>
        /// Returns null when there are no commas. Otherwise it returns an array sized to the comma
        /// count, filled in order until the first empty or unparsable value; slots after that stay
        /// 0.
        /// </summary>
        public static Byte[] GetBytesFromByteFields(string text)
        {
            UInt32 fieldCount = GetCountOfByteFields(text);

            if (fieldCount == 0)
            {
                return null;
            }

            Byte[] fields = new byte[fieldCount];

            for (int fieldIndex = 0, index = 0; index < text.Length && fieldIndex < fieldCount; ++fieldIndex)
            {
                int commaIndex;
                if ((commaIndex = text.IndexOf(',', index)) < 0)
                {
                    break;
                }

                string bytes = text.Substring(index, commaIndex - index);

                // An empty or whitespace value (for example from ",,") stops parsing, so later
                // values are not read even if they are valid.
                if (String.IsNullOrWhiteSpace(bytes))
                {
                    break;
                }

                try
                {
                    fields[fieldIndex] = Convert.ToByte(bytes);
                }
                catch (Exception e)
                {
                    Console.WriteLine(String.Format("ClassISO8211.GetBytesFromByteFields [{0}]\r\n{1}",
                                                    bytes,
                                                    e));
                    break;
                }

                index = commaIndex + 1;
            }

            return fields;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static string GetReal(byte[] bytes, int start, ref int width, int length)
        {
            width = 0;
            string value = "";

            // Copies at most length bytes, one char per byte value, and stops early at FT or UT.
            for (int index = start + length, i = start; i < index; ++i)
            {
                if (bytes[i] == FT || bytes[i] == UT)
                {
                    break;
                }

                value += ((char)bytes[i]).ToString();
                width++;
            }

            // width counts the copied chars plus one for the terminator, so a caller can advance
            // past it. For example, "12.5" followed by 0x1F with length 10 gives "12.5" and width
            // 5. The +1 is also added when no terminator was found within length.
            ++width;
            return value;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static string GetReal(byte[] bytes, int start, int length)
        {
            string value = "";

            // Copies exactly length bytes and does not stop at terminators, so any FT or UT in
            // range ends up in the string.
            for (int index = start + length, i = start; i < index; ++i)
            {
                value += ((char)bytes[i]).ToString();
            }

            return value;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static string GetString(byte[] bytes, int start, ref int width, int length)
        {
            width = 0;
            string value = "";

            for (int index = start + length, i = start; i < index; ++i)
            {
                if (bytes[i] == FT || bytes[i] == UT)
                {
                    break;
                }

                value += ((char)bytes[i]).ToString();
                width++;
            }

            ++width;
            return value;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static string GetString(byte[] bytes, int start, int length)
        {
            string value = "";

            for (int index = start; index < (start + length); ++index)
            {
                value += ((char)bytes[index]).ToString();
            }

            return value;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static UInt32 GetUInt(byte[] bytes, int start, int length)
        {
            if (bytes == null || bytes.Length == 0)
            {
                ClassErrors.Write("Error1306", "ClassISO8211", string.Format(".GetUInt bytes is null or empty"));
                return 0;
            }

            UInt32 value;
            string data;
            try
            {
                data = GetString(bytes, start, length);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1307", "ClassISO8211", String.Format(".GetUInt bytes={0}, start={1}, length={2}\r\n{3}", bytes.Length, start, length, e.Message));
                return 0;
            }

            if (String.IsNullOrWhiteSpace(data))
            {
                ClassErrors.Write("Error1308", "ClassISO8211", String.Format(".GetUInt GetString return an empty text."));
                return 0;
            }

            try
            {
                // NumberStyles.Integer allows leading and trailing white space and a leading sign,
                // so padded fields parse, while a minus sign on a non-zero value fails and gives
                // 0.
                value = UInt32.Parse(data, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1310", "ClassISO8211",
                                  ".GetUInt UInt32.Parse(" + data + "), expected an unsigned 32-bit integer\r\n" + e.Message);
                return 0;
            }

            return value;
        }
        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static Int32 GetInt(byte[] bytes, int start, int length)
        {
            Int32 result;
            // The call is outside the try block, so an out-of-range start or length throws to the
            // caller instead of returning 0.
            string data = GetString(bytes, start, length);

            try
            {
                // Convert.ToInt32 parses with the current culture, unlike GetUInt, which uses the
                // invariant culture.
                result = Convert.ToInt32(data);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1311", "ClassISO8211", ".GetInt\r\n{0}", e);
                return 0;
            }

            return result;
        }

        /// <summary>
        /// Decodes length bytes stored least significant first. They are reversed into bps, then
        /// accumulated most significant first. For example, {0x34, 0x12} with length 2 gives 0x1234
        /// = 4660. A length of 0 throws when bps[0] is read.
        /// </summary>
        public static Int32 GetIntb(byte[] bytes, int start, int length)
        {
            int i;
            byte[] bps = new byte[length];

            // Copy the bytes swapping the byte order
            for (i = 0; i < length; ++i)
            {
                bps[i] = bytes[start + length - 1 - i];
            }

            Int32 value = bps[0];

            for (i = 1; i < length; ++i)
            {
                // In an unchecked context, a 4-byte value whose last byte is 0x80 or higher wraps
                // to a negative Int32.
                value <<= 8;
                value += bps[i];
            }

            return value;
        }

        // Used by ClassXXX.Read functions to retrive data from the field, data byte arrays
        public static UInt32 GetUInt(string text, int start, int length)
        {
            int i;

            int commaIndex = 0;
            byte[] bts = new byte[length];

            i = 0;
            while (i < length)
            {
                // The search always starts from the beginning of text; the start parameter plays
                // no part in where values are taken from.
                int index = text.IndexOf(',', commaIndex);

                if (index < 0)
                {
                    break;
                }

                string byteAsText = text.Substring(commaIndex, index - commaIndex);
                commaIndex = index + 1;

                byte b;
                try
                {
                    b = Convert.ToByte(byteAsText);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error1312", "ClassISO8211",
                                      String.Format(".GetUInt(string,...) field [{0}]\r\n{1}", byteAsText, e.Message));
                    // One unparsable value makes the whole result 0, and the error is logged.
                    return 0;
                }

                bts[i] = b;

                ++i;
            }

            // When text holds fewer values than requested, only the parsed ones are combined, so
            // "1," with length 2 gives 1, not 256. With no values at all, bts[0] is still 0 and
            // the result is 0. A length of 0 throws.
            length = i;

            UInt32 value = bts[0];

            for (i = 1; i < length; ++i)
            {
                // Values past four bytes shift the earliest ones out of the 32-bit result.
                value <<= 8;
                value += bts[i];
            }

            return value;
        }

        #endregion method
    }
}
