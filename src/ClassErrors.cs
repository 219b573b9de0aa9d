/*
 * Records application error messages. The Write and Log entry points build a line from an error
 * code, a source and a text, then pass it to WriteErrorLog. WriteErrorLog drops messages the user
 * chose to silence, sends unexpected ones to App Center, skips text already in the log and appends
 * the rest to Error.log in the data folder. The Write overloads also show messages in the Errors
 * window. DoNotLog writes the silenced messages into per-identifier list files, and ShouldIgnore
 * reads them back using the same GetMessageToIgnore parse. Every Write, Log and InvokeFailed call
 * holds one shared lock, so appends from different threads cannot interleave.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter {
    /// <summary>
    /// Static, so every field below is per-process state shared by all callers.
    /// </summary>
    static class ClassErrors {
        /// <summary>
        /// Held by every Write, Log and InvokeFailed call. C# locks are reentrant, so the nested
        /// Write calls made while holding it on the same thread do not deadlock.
        /// </summary>
        private static readonly object wait = new object();

        /// <summary>
        /// Cleared for the rest of the run when the user answers Cancel on a failed-write dialog in
        /// WriteErrorLog. After that, write failures return false with no dialog and no App Center
        /// report.
        /// </summary>
        private static bool showErrorMessage = true;

        /// <summary>
        /// Set by the first message containing "unhandled MASK value". Later such messages are
        /// still written to Error.log but are no longer shown in the Errors window, and nothing in
        /// this class resets the flag.
        /// </summary>
        private static bool ignoreMASK = false;

        /// <summary>
        /// Same once-only display rule as ignoreMASK, for messages containing "chart spans 180
        /// degrees East.".
        /// </summary>
        private static bool ignore180 = false;

        /// <summary>
        /// Full path of Error.log. It stays empty until SetErrorLogPath succeeds, which
        /// WriteErrorLog calls on first use.
        /// </summary>
        public static string ErrorLog { get; private set; } = "";

        /// <summary>
        /// Heading shown once, just before the next message that Write or ErrorMsg inserts into the
        /// Errors window. It is then cleared so the messages that follow appear under it.
        /// </summary>
        public static string ReportHeader { get; set; } = "";

        public static string KapPathname { get; set; } = "";

        // NOTE: ErrorCount does not include error messages in the 'Errors' window [formErrors.cs]
        public static int ErrorCount { get; private set; } = 0;

        /// <summary>
        /// Value of ErrorCount when the user last opened or deleted the log; HasNewErrors compares
        /// the two.
        /// </summary>
        public static int PriorErrorCount { get; set; } = 0;


        // ==============================================================================
        // NOTE: Message files list the messages the user has asked not to log
        // ==============================================================================

        private static string GetMessageFile(string identifier) {

            // Builds the path of the list file holding silenced messages for one identifier,
            // creating its folder if needed. Example: identifier "ClassCM93 SetLA()" gives "<data
            // folder>\Errors not logged ClassCM93 SetLA()\ClassCM93 SetLA().list", so each
            // identifier gets a folder of its own. Every failure is thrown as an Exception whose
            // message the callers show to the user.
            if (string.IsNullOrWhiteSpace(identifier))
                throw new Exception("ClassErrors.DoNotLog: The message identifier is undefined.");

            // Same data folder that SetErrorLogPath uses for Error.log.
            string path = ClassRegistry.GetMarinePlotterDataFolder();  // Do not use SettingsFolder
            if (string.IsNullOrWhiteSpace(path))
                throw new Exception("The 'MarinePlotterData' folder is undefined.");

            if (!Directory.Exists(path))
                throw new Exception($"Could not find the 'MarinePlotterData' folder: {path}");

            path = $"{path}\\Errors not logged {identifier}";
            if (!Directory.Exists(path))
                try { Directory.CreateDirectory(path); }
                catch (Exception e) { throw new Exception($"Could not create the folder: {path}\r\n{e.Message}"); }

            return $"{path}\\{identifier}.list";
        }

        private static void ErrorMsg(string msg, Exception ex) {

            // Fallback reporter used when Write itself fails. It sends the text plus the
            // exception's message to the Errors window if one exists, and to the console with the
            // stack trace. It never touches Error.log or the counters.
            bool reportHeader = !string.IsNullOrWhiteSpace(ReportHeader);
            if (reportHeader) {
                if (ClassForms.formErrors != null) {
                    ClassForms.formErrors.Insert("\r\n");
                    ClassForms.formErrors.Insert(ReportHeader);
                }
                // The header goes to the console even when no Errors window exists, and it is
                // cleared either way so it appears only once.
                Console.WriteLine(ReportHeader);
                ReportHeader = "";
            }

            // ex must not be null here; both callers pass a caught exception.
            msg += $"\r\n{ex.Message}";

            if (ClassForms.formErrors != null)
                ClassForms.formErrors.Insert(msg);
            Console.WriteLine(msg + "\r\n" + ex.StackTrace);
        }

        private static bool ShouldTrackError(string message) {
            // Decides whether a log line is also sent to App Center: true only when the text
            // matches none of the substrings below. Matching is a plain case-sensitive Contains,
            // so a listed code or phrase anywhere in the line blocks tracking. This affects App
            // Center only; the line is still written to Error.log.
            if (string.IsNullOrWhiteSpace(message))
                return false;

            // System bookkeeping errors are useful in error.log, but they are too noisy for App Center.
            if (message.Contains("System.Threading.ThreadAbortException"))
                return false;

            // Keep the automatic stream limited to unexpected failures.
            if (message.Contains("ClassEncData.UpdateData"))
                return false;
            if (message.Contains("ClassCM93.WriteSummary"))
                return false;
            if (message.Contains("ClassDR.ReadLeader"))
                return false;

            // Routine data/conversion notices and known conversion failures
            if (message.Contains("ShouldIgnore"))
                return false;
            // Each check below keeps one code out of App Center. Write puts the error code at the
            // start of the line, so a listed code normally matches there, though a match anywhere
            // else counts too.
            if (message.Contains("ChkPnt04"))
                return false;
            if (message.Contains("ChkPnt05"))
                return false;
            if (message.Contains("ChkPnt27"))
                return false;
            if (message.Contains("ChkPnt39"))
                return false;
            if (message.Contains("ChkPnt56"))
                return false;
            if (message.Contains("Error0013"))
                return false;
            if (message.Contains("Error0020"))
                return false;
            if (message.Contains("Error0032"))
                return false;
            if (message.Contains("Error0038"))
                return false;
            if (message.Contains("Error0041"))
                return false;
            if (message.Contains("Error0043"))
                return false;
            if (message.Contains("Error0044"))
                return false;
            if (message.Contains("Error0048"))
                return false;
            if (message.Contains("Error0049"))
                return false;
            if (message.Contains("Error0058"))
                return false;
            if (message.Contains("Error0106"))
                return false;
            if (message.Contains("Error0120"))
                return false;
            if (message.Contains("Error0146"))
                return false;
            if (message.Contains("Error0183"))
                return false;
            if (message.Contains("Error0323"))
                return false;
            if (message.Contains("Error0340"))
                return false;
            if (message.Contains("Error0343"))
                return false;
            if (message.Contains("Error0344"))
                return false;
            if (message.Contains("Error0347"))
                return false;
            if (message.Contains("Error0426"))
                return false;
            if (message.Contains("Error0427"))
                return false;
            if (message.Contains("Error0429"))
                return false;
            if (message.Contains("Error0430"))
                return false;
            if (message.Contains("Error0434"))
                return false;
            if (message.Contains("Error0442"))
                return false;
            if (message.Contains("Error0455"))
                return false;
            if (message.Contains("Error0457"))
                return false;
            if (message.Contains("Error0480"))
                return false;
            if (message.Contains("Error0484"))
                return false;
            if (message.Contains("Error0485"))
                return false;
            if (message.Contains("Error0491"))
                return false;
            if (message.Contains("Error0501"))
                return false;
            if (message.Contains("Error0517"))
                return false;
            if (message.Contains("Error0533"))
                return false;
            if (message.Contains("Error0534"))
                return false;
            if (message.Contains("Error0535"))
                return false;
            if (message.Contains("Error0542"))
                return false;
            if (message.Contains("Error0559"))
                return false;
            if (message.Contains("Error0585"))
                return false;
            if (message.Contains("Error0588"))
                return false;
            if (message.Contains("Error0600"))
                return false;
            if (message.Contains("Error0605"))
                return false;
            if (message.Contains("Error0606"))
                return false;
            if (message.Contains("Error0619"))
                return false;
            if (message.Contains("Error0737"))
                return false;
            if (message.Contains("Error0738"))
                return false;
            if (message.Contains("Error0814"))
                return false;
            if (message.Contains("Error0840"))
                return false;
            if (message.Contains("Error0841"))
                return false;
            if (message.Contains("Error0870"))
                return false;
            if (message.Contains("Error0877"))
                return false;
            if (message.Contains("Error0881"))
                return false;
            if (message.Contains("Error0915"))
                return false;
            if (message.Contains("Error1011"))
                return false;
            if (message.Contains("Error1076"))
                return false;
            if (message.Contains("Error1077"))
                return false;
            if (message.Contains("Error1078"))
                return false;
            if (message.Contains("Error1099"))
                return false;
            if (message.Contains("Error1101"))
                return false;
            if (message.Contains("Error1160"))
                return false;
            if (message.Contains("Error1161"))
                return false;
            if (message.Contains("Error1185"))
                return false;
            if (message.Contains("Error1189"))
                return false;
            if (message.Contains("Error1246"))
                return false;
            if (message.Contains("Error1250"))
                return false;
            if (message.Contains("Error1293"))
                return false;
            if (message.Contains("Error1293"))
                return false;
            if (message.Contains("Error1295"))
                return false;
            if (message.Contains("Error1297"))
                return false;
            if (message.Contains("Error1300"))
                return false;
            if (message.Contains("Error1308"))
                return false;
            if (message.Contains("Error1310"))
                return false;
            if (message.Contains("Error1399"))
                return false;
            if (message.Contains("Error1433"))
                return false;
            if (message.Contains("Error1434"))
                return false;
            if (message.Contains("Error1436"))
                return false;
            if (message.Contains("Error1523"))
                return false;
            if (message.Contains("Error1598"))
                return false;
            if (message.Contains("Error1600"))
                return false;
            if (message.Contains("Error1618"))
                return false;
            if (message.Contains("Error1644"))
                return false;
            if (message.Contains("Error1745"))
                return false;
            if (message.Contains("Error1753"))
                return false;
            if (message.Contains("Error1754"))
                return false;
            if (message.Contains("Error1782"))
                return false;
            if (message.Contains("Error1877"))
                return false;
            if (message.Contains("Error1883"))
                return false;
            if (message.Contains("Error1896"))
                return false;
            if (message.Contains("Error1906"))
                return false;
            if (message.Contains("Error1911"))
                return false;
            if (message.Contains("Error1915"))
                return false;
            if (message.Contains("Error2050"))
                return false;
            if (message.Contains("Error2070"))
                return false;
            if (message.Contains("Error2071"))
                return false;
            if (message.Contains("Error2072"))
                return false;
            if (message.Contains("Error2073"))
                return false;
            if (message.Contains("Error2074"))
                return false;
            if (message.Contains("Error2075"))
                return false;
            if (message.Contains("Error2076"))
                return false;
            if (message.Contains("Error2098"))
                return false;
            if (message.Contains("Error2102"))
                return false;
            if (message.Contains("Error2103"))
                return false;
            if (message.Contains("Error2109"))
                return false;
            if (message.Contains("Error2116"))
                return false;
            if (message.Contains("Error2117"))
                return false;
            if (message.Contains("Error2118"))
                return false;
            if (message.Contains("Error2200"))
                return false;
            if (message.Contains("Error2205"))
                return false;
            if (message.Contains("Error2207"))
                return false;
            if (message.Contains("Error2208"))
                return false;
            if (message.Contains("Error2210"))
                return false;
            if (message.Contains("Error2211"))
                return false;
            if (message.Contains("Error2216"))
                return false;
            if (message.Contains("Error2222"))
                return false;
            if (message.Contains("Error2228"))
                return false;
            if (message.Contains("Error2229"))
                return false;
            if (message.Contains("Error2234"))
                return false;
            if (message.Contains("Error2241"))
                return false;
            if (message.Contains("Error2244"))
                return false;
            if (message.Contains("Error2245"))
                return false;
            if (message.Contains("Error2246"))
                return false;


            // Phrase matches for routine chart notices; these exclude a line whichever code it
            // carries.
            if (message.Contains("Missing catalogue"))
                return false;
            if (message.Contains("Assuming MERCATOR"))
                return false;
            if (message.Contains(".. expected WGS84."))
                return false;
            if (message.Contains(".. expected METERS"))
                return false;
            if (message.Contains(".. expected FATHOMS"))
                return false;
            if (message.Contains(".. expected MERCATOR"))
                return false;
            if (message.Contains(".. symbol.colors is empty"))
                return false;
            if (message.Contains(".. invalid chart boundary"))
                return false;
            if (message.Contains(".. invalid NCI source references"))
                return false;
            if (message.Contains(".. Could not save the attribution file"))
                return false;


            // Any line that mentions ClassCM93 anywhere is excluded.
            if (message.Contains("ClassCM93"))
                return false;

            if (message.Contains("ClassDDR.ReadLeader"))
                return false;
            if (message.Contains("ClassISO8211.GetUInt[3]"))
                return false;
            if (message.Contains("ClassISO8211.GetUInt[4]"))
                return false;
            if (message.Contains("ClassDDR {0}.ReadRecord"))
                return false;


            if (message.Contains("Could not find the file"))
                return false;

            // ENC is an encrypted S-63 file, so this is an expected format mismatch.
            if (message.Contains("Is the file encrypted S63?"))
                return false;

            if (message.Contains("contour depth value missing"))
                return false;

            // RNC version chart read failed
            if (message.Contains("GetHeaderData .. RNC version"))
                return false;

            // Damaged RNC chart file
            if (message.Contains("GetHeaderData.. invalid image"))
                return false;

            if (message.Contains("CopyInstallationChartFolder[TC]"))
                return false;

            if (message.Contains("ThreadMultiFileOpen[2] terminated"))
                return false;

            // For these combined checks, all three substrings must be present, in any order and
            // position, to exclude a line.
            if (message.Contains("ClassRNC") && message.Contains("GetHeaderData chart") && message.Contains("units"))
                return false;

            if (message.Contains("ClassSymbolTables") && message.Contains(".GetTableItem") && message.Contains("item is empty"))
                return false;

            if (message.Contains("ClassSymbolTables") && message.Contains(".GetItem") && message.Contains("undefined attribute"))
                return false;

            // Exact-text matches: any change of spacing or punctuation in the text that produces
            // these messages stops them from matching.
            if (message.Contains("CurrentDomain_UnhandledException: Cannot access a disposed object.Object name: 'FormMarinePlotter'."))
                return false;

            if (message.Contains("Could not save the attribution file for 'GoogleMaps'.The 'GoogleMaps' tile - cache folder is undefined."))
                return false;

            // These checks only need "CM93" somewhere in the line together with the phrase, so
            // they also catch text that does not name ClassCM93.
            if (message.Contains("CM93") && message.Contains("changed to"))
                return false;

            if (message.Contains("CM93") && message.Contains("corrected to"))
                return false;
            if (message.Contains("CM93") && message.Contains("not processed"))
                return false;
            if (message.Contains("CM93") && message.Contains("not allowed"))
                return false;
            if (message.Contains("CM93") && message.Contains("unknown object"))
                return false;

            if (message.Contains(".OpenKAP .. File not found"))
                return false;

            // No exclusion matched, so the caller tracks the line.
            return true;
        }

        private static bool WriteErrorLog(string message) {

            // The only place lines are written to Error.log; every caller holds the lock. Returns
            // false when the message is blank, silenced, has no log path or cannot be written.
            // Returns true when the line is appended or is already present.
            if (string.IsNullOrWhiteSpace(message))
                return false;

            // Silenced messages stop here, before App Center tracking and before any file access.
            if (ShouldIgnore(message))
                return false;

            // The log path is resolved lazily on the first message; if it still cannot be set, the
            // message is dropped.
            if (string.IsNullOrWhiteSpace(ErrorLog) && !SetErrorLogPath())
                return false;

            if (string.IsNullOrWhiteSpace(ErrorLog))
                return false;

            // Tracking happens before the duplicate check below, so a repeated message is sent to
            // App Center each time even though it is written to the file once.
            if (ShouldTrackError(message))
                Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception(message));

            try {
                if (File.Exists(ErrorLog)) {

                    // The whole log is read on every write to look for a repeat. A match returns
                    // true without raising ErrorCount, so HasNewErrors does not count it again.
                    // The test is a substring match, so a message contained within a longer logged
                    // line also counts as a repeat.
                    try {
                        // Ignoring the exclusive-lock exception is OK
                        string contents = null;
                        // A read failure leaves contents null, and the message is then appended
                        // without the repeat check.
                        try { contents = File.ReadAllText(ErrorLog); }
                        catch (Exception) { }

                        // Do not log a message twice
                        if ((contents != null) && contents.Contains(message))
                            return true;
                    }
                    catch (Exception e) {

                        // Once the user has chosen Cancel, later failures skip both this dialog
                        // and the App Center report.
                        if (showErrorMessage) {
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception("ClassErrors.WriteErrorLog[5] " + e.Message + ": " + message));
                            // Brings the main window forward so the modal dialog opens over it.
                            ClassForms.formMarinePlotter.Activate();

                            // NOTE: Could be called from client thread, not main thread
                            if (MessageBox.Show(ClassForms.formMarinePlotter, e.Message + "\r\n\r\nMessage:\r\n'" + message + "'\r\n\r\nTo stop showing these messages, select \"Cancel\".",
                                                "Could not write to the 'ErrorLog'", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                showErrorMessage = false;
                        }
                        // The line is not written when this branch is reached.
                        return false;
                    }
                }

                // AppendAllText: Opens the file, appends the string, and then closes the file
                try {
                    // ErrorCount rises only when a line is actually appended.
                    File.AppendAllText(ErrorLog, message + "\r\n");
                    ErrorCount++;
                }
                catch (Exception e) {

                    if (showErrorMessage) {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception("ClassErrors.WriteErrorLog[6] " + e.Message + ": " + message));
                        ClassForms.formMarinePlotter.Activate();

                        // NOTE: Could be called from client thread, not main thread
                        if (MessageBox.Show(ClassForms.formMarinePlotter, e.Message + "\r\n\r\nMessage:\r\n'" + message + "'\r\n\r\nTo stop showing these messages, select \"Cancel\".",
                            "Could not write to the 'ErrorLog'", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                            showErrorMessage = false;
                    }
                    return false;
                }
            }
            catch (Exception e) {
                // Anything that escapes the inner handlers is reported to App Center with its
                // stack, and the line is dropped.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.WriteErrorLog[0] {message}:\r\n{e.Message}\r\n{e.StackTrace}"));
                return false;
            }
            return true;
        }


        private static bool ShouldIgnore(string text) {

            // Returns true when the message must not be logged: blank text, shutdown text, or a
            // message whose error code appears in the user's list file for its identifier. The
            // text is split by GetMessageToIgnore, so only messages that carry both a code and a
            // Class or Form identifier can be silenced; all others return false and are logged.
            if (string.IsNullOrWhiteSpace(text))
                return true;
            if (text.Contains("System ShutDown"))
                return true;

            try {
                // GetMessageToIgnore may throw when "Error" occurs in the text but not as a
                // nine-character code at its start. The outer catch reports that to App Center,
                // and the message is then logged.
                GetMessageToIgnore(text, out string errorCode, out string identifier, out string message);

                try {
                    if (string.IsNullOrWhiteSpace(errorCode))
                        return false;
                    if (string.IsNullOrWhiteSpace(identifier))
                        return false;

                    string errorPath;
                    // If the list file location cannot be resolved, the user is told and the
                    // message is suppressed rather than logged.
                    try { errorPath = GetMessageFile(identifier); }
                    catch (Exception e) {
                        ClassForms.formMarinePlotter.Activate();
                        MessageBox.Show(ClassForms.formMarinePlotter, e.Message + "\r\n\r\nMessage:\r\n'" + message + "'",
                            "Could not write to the 'ErrorLog'");
                        return true;
                    }
                    if (string.IsNullOrWhiteSpace(errorPath))
                        return true;
                    // No list file means nothing has been silenced yet for this identifier.
                    if (!File.Exists(errorPath))
                        return false;

                    try {
                        // The wait indicator is hidden again before both the return true and the
                        // return false in the block below.
                        ClassForms.formMarinePlotter.ShowWait(true, "Checking the ignore error list . . . please wait", true, true);
                        ClassForms.formMarinePlotter.DoPendingEvents();
                    }
                    catch (Exception e) {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.ShouldIgnore [4] Cannot ignore: \"{text}\"\r\n{identifier}\r\n{e.Message}"));
                        ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                        return false;
                    }

                    try {
                        if (File.Exists(errorPath)) {
                            string[] contents = File.ReadAllLines(errorPath);

                            // Matching is by error code alone, so every message with that code
                            // under this identifier is silenced, whatever its text.
                            foreach (string line in contents) {
                                // Do not allow repeating of any message the user has already requested not to see
                                if (line.Contains(errorCode)) {
                                    ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                                    return true;
                                }
                            }
                        }
                        ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                        return false;
                    }
                    catch (Exception e) {
                        Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.ShouldIgnore [3] Cannot ignore: \"{text}\"\r\n{identifier}\r\n{e.Message}"));
                    }
                }
                catch (Exception e) {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.ShouldIgnore [1] Cannot ignore: \"{text}\"\r\n{identifier}\r\n{e.Message}"));
                }
            }
            catch (Exception e) {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.ShouldIgnore [2] Cannot ignore: \"{text}\"\r\n{e.Message}"));
            }
            return false;
        }

        public static bool SetErrorLogPath() {
            // Points ErrorLog at Error.log in the data folder. When the folder is missing it shows
            // a dialog and returns false. A blank folder name produces two dialogs, because
            // Directory.Exists is false for it as well.
            string path = ClassRegistry.GetMarinePlotterDataFolder();  // Do not use SettingsFolder

            if (string.IsNullOrWhiteSpace(path))
                MessageBox.Show(ClassForms.formMarinePlotter, "The 'MarinePlotterData' document folder is undefined. ",
                    "Could not define the 'Error.log' file path");

            if (Directory.Exists(path)) {
                // Only the path is set here; the file itself is created by the first append.
                ErrorLog = path + "\\Error.log";
                return true;
            }

            MessageBox.Show(ClassForms.formMarinePlotter, "Could not find the 'MarinePlotterData' document folder:\r\n\r\n'" + path + "'",
                "Could not define the 'Error.log' file path");
            return false;
        }

        // text = "<errorCode><space><file/method><object>" where <>=optional
        // text = "Error0423 ClassCM93.SetLA()[2] .. '" + settingsPartner.chart.xmlFile + "'"
        public static void GetMessageToIgnore(string text, out string errorCode, out string identifier, out string message) {

            // Splits a log line into errorCode, identifier and message, the keys used by
            // ShouldIgnore and DoNotLog. Example: "Error0423 ClassCM93.SetLA()[2] .. 'a.xml'"
            // gives "Error0423", "ClassCM93 SetLA()" and "2] .. 'a.xml'". Any part that cannot be
            // found stays "".
            message = "";
            errorCode = "";
            identifier = "";
            if (string.IsNullOrWhiteSpace(text))
                return;

            // The code is always cut from the start of the text, up to the first space after the
            // first "Error". A prefix longer than nine characters throws.
            int i = text.IndexOf("Error");
            if (i > -1) {
                i = text.IndexOf(' ', i);

                if (i > -1) {
                    // Example: "Error0423 Class..." has its space at index 9, the largest allowed;
                    // "Error04231 ..." would put it at index 10 and throw.
                    if (i > 9)
                        throw new Exception("ClassErrors.GetMessageToIgnore Expected 9-characters of 'Error####' source.object' identifier. \"" + text + "\" " + GetStackTrace() + ".");

                    string errorPrefix = text.Substring(0, i);
                    // Characters 5 to 8 must be digits. A prefix shorter than nine characters also
                    // throws here, because indexing past its end fails.
                    for (i = 5; i < 9; i++)
                        if (!char.IsDigit(errorPrefix[i]))
                            throw new Exception("Expected 4-digits of 'Error####' source.object' identifier. '" + text + "' " + GetStackTrace() + ".");
                    errorCode = errorPrefix;
                    // The loop leaves i at 9, so this drops exactly the nine-character code before
                    // trimming.
                    text = text.Substring(i).Trim();
                }
            }

            // The class name is whatever comes before the first '.', and it is kept only when it
            // contains "Class" or "Form". Otherwise identifier stays empty and ShouldIgnore will
            // not silence the message.
            i = text.IndexOf('.');
            if (i > -1) {
                string className = text.Substring(0, i);

                // Both Form and Class can have the same method name
                if (className.Contains("Class") || className.Contains("Form")) {
                    // Ignore the 'classname'
                    text = text.Substring(i + 1);

                    // The method name ends at the first of these characters; if none follows,
                    // identifier stays empty.
                    char[] chrs = { '\r', '\n', '[', ':', ';', ',', ' ' };
                    i = text.IndexOfAny(chrs);

                    if (i > -1) {
                        string method = text.Substring(0, i);
                        identifier = $"{className} {method}";
                        // Skips the delimiter itself and joins the remaining lines into one.
                        text = text.Substring(i + 1).Replace("\r\n", "").Trim();
                    }
                }
            }

            // Inner exception text, and everything from "Line" on (such as GetStackTrace output),
            // is dropped from the message. The match is case-sensitive and also cuts the text at
            // that word when it appears in ordinary prose.
            i = text.IndexOf("InnerException");
            if (i > -1)
                text = text.Substring(0, i);

            i = text.IndexOf("Line");
            if (i > -1)
                text = text.Substring(0, i);

            message = text;
        }

        public static void DoNotLog(string errorCode, string identifier, string message) {

            // Adds "errorCode message" to the identifier's list file, so ShouldIgnore will drop
            // later messages with that code. All three values must be non-blank; otherwise a
            // dialog is shown and nothing is saved.
            if (string.IsNullOrWhiteSpace(errorCode) || string.IsNullOrWhiteSpace(identifier) || string.IsNullOrWhiteSpace(message)) {
                MessageBox.Show(ClassForms.formMarinePlotter,
                    $"Insufficient data:\r\n  error code='{errorCode}',\r\n  identifier='{identifier}'\r\n  message='{message}'" +
                    "Cannot add to the 'Errors not logged' file");
                return;
            }

            // Cannot use filename 'errorCode' suffix because of different file names, especially for 'ClassSymbolTables.GetTableItem'
            string errorPath = GetMessageFile(identifier);
            // Stored line example: "Error0423 2] .. 'a.xml'". Only the code part is matched later;
            // the text is there for a person reading the file.
            string listItem = $"{errorCode} {message}";

            // If a line already contains the code, the call ends without writing, so the list
            // holds each code once. Read and write failures are rethrown with the path for the
            // caller to show.
            if (File.Exists(errorPath)) {
                try {
                    string[] contents = File.ReadAllLines(errorPath);
                    foreach (string line in contents)
                        if (line.Contains(errorCode))
                            return;

                    // Rewrites the whole file with the new line added at the end.
                    try { File.WriteAllLines(errorPath, contents.Append(listItem)); }
                    catch (Exception e) { throw new Exception($"Could not save the key: '{errorCode}' in '{errorPath}'\r\n{e.Message}"); }
                }
                catch (Exception e) { throw new Exception($"ClassErrors.DoNotLog {e.Message}\r\n{errorPath}"); }
            }
            else
                try { File.WriteAllLines(errorPath, new string[] { listItem }); }
                catch (Exception e) { throw new Exception($"Could not save the key: '{errorCode}' in '{errorPath}'\r\n{e.Message}"); }
        }

        public static bool Write(string errorCode, string source, string format, Exception e) {
            // Formats 'format' with the exception, then hands the text to the three-argument Write
            // while still holding the lock. Returns true even when that inner Write declines the
            // message. Returns false only when the form is disposed, ThisIsClient is true, or
            // formatting fails.
            lock (wait) {
                if (ClassForms.formMarinePlotter.IsDisposed)
                    return false;
                if (ClassForms.formMarinePlotter.ThisIsClient())
                    return false;

                // A blank code or source replaces the text with a note naming the missing
                // argument, plus the current stack. The mistake still reaches the log, under
                // source "ClassErrors".
                if (string.IsNullOrWhiteSpace(errorCode)) {
                    source = "ClassErrors";
                    string save = GetStackTrace();
                    format = $".Write: Undefined 'errorCode'. Format='{format}'\r\n{save}";
                }
                else
                    if (string.IsNullOrWhiteSpace(source)) {
                    source = "ClassErrors";
                    string save = GetStackTrace();
                    format = $".Write: Undefined 'source'. Format='{format}'\r\n{save}";
                }
                else
                    if (string.IsNullOrWhiteSpace(format))
                    format += ".ClassErrors Write: Undefined format.\r\n" + GetStackTrace();

                string message = "";
                if (e == null)
                    message = $"ClassErrors.Write - The Exception e is null. Called from '{source}' format '{format}'\r\n{GetStackTrace()}";
                else
                    try {
                        // The exception's message and stack trace are appended on their own lines
                        // as {0} and {1}, and 'format' may use them too. Example: ".Open {0}"
                        // yields ".Open <message>\r\n<message>\r\n<stack>". An unescaped brace or
                        // an index above 1 in 'format' makes string.Format throw.
                        message = string.Format(format + "\r\n{0}\r\n{1}", e.Message, e.StackTrace);
                    } catch (Exception m) {
                        // A format failure cannot go through Write, so ErrorMsg reports it to the
                        // Errors window and the console only.
                        ErrorMsg($"ERROR: ClassErrors.Write\r\nCould not format the error message\r\n{format}" + "\r\n{0}", m);
                        return false;
                    }

                // The caller sees true whatever this call returns.
                Write(errorCode, source, message);
                return true;
            }
        }

        public static bool Write(string errorCode, string source, string message) {
            // Logs a coded message and normally shows it in the Errors window. The steps run in
            // this order: reject when the form is disposed or ThisIsClient is true, repair missing
            // arguments, drop aborted-thread text, append to Error.log, apply the once-only rules
            // for 180-degree and MASK warnings, then display.
            lock (wait) {
                try {
                    if (ClassForms.formMarinePlotter.IsDisposed)
                        return false;
                    if (ClassForms.formMarinePlotter.ThisIsClient())
                        return false;

                    if (string.IsNullOrWhiteSpace(errorCode)) {
                        source = "ClassErrors";
                        string save = GetStackTrace();
                        message = $".Write: Undefined 'errorCode'. Message='{message}'\r\n{save}";
                    }
                    else
                        if (string.IsNullOrWhiteSpace(source)) {
                        source = "ClassErrors";
                        string save = GetStackTrace();
                        message = $".Write: Undefined 'source'. Message='{message}'\r\n{save}";
                    }
                    else
                        if (string.IsNullOrWhiteSpace(message))
                        message += ".ClassErrors Write: Undefined message.\r\n" + GetStackTrace();

                    // Checked before the line is built, so such messages never reach the log.
                    if (message.Contains("Thread was being aborted."))
                        return false;

                    // Missing 'REF/' files are skipped while 'Skip SLMs with Missing REF files' is checked
                    if (ClassForms.formTestAllCharts != null && ClassForms.formTestAllCharts.SkipNonRefs != null && ClassForms.formTestAllCharts.SkipNonRefs.Checked && message.Contains("REF/") && message.Contains("are missing")) 
                        return true;

                    // Source and message are joined without a space, so callers begin the message
                    // with ".Method". That gives "Error0423 ClassCM93.SetLA()...", which
                    // GetMessageToIgnore can split.
                    message = $"{errorCode} {source}{message}";
                    // A false result (silenced, no path, write failed) also stops the display. A
                    // message already in the log returns true and is displayed again.
                    if (!WriteErrorLog(message))
                        return false;

                    if (message.Contains("Thread was being aborted.")) {
                        return false;
                    }

                    // Error0585
                    if (message.Contains("chart spans 180 degrees East.")) {
                            // The first occurrence is shown with a note; later ones stop here
                            // after being logged, so they appear in Error.log only.
                            if (ignore180) {
                                return false;
                            }
                            ignore180 = true;
                            // The note is added only to the displayed text; the logged line was
                            // written above without it.
                            message += "\r\nAny additional chart 180 overlap warnings will appear only in the error log.";
                        }

                        // Error0836
                        if (message.Contains("unhandled MASK value")) {
                            // Same once-per-run rule, applied to MASK warnings.
                            if (ignoreMASK) {
                                return false;
                            }
                            ignoreMASK = true;
                            message += "\r\nAny additional chart MASK warnings will appear only in the error log.";
                        }


                    if (message.Contains("Thread was interrupted from a waiting state.")) {
                        return false;
                    }

                    try {
                        // This message goes to the console only; it is not shown in the Errors
                        // window and the method returns true.
                        if (message.Contains("Object is currently in use elsewhere")) {
                            Console.WriteLine("ERROR: {0}{1}{2}", errorCode, source, message);
                        } else if (ClassForms.formErrors != null) {
                            // A pending ReportHeader is written before the first message that
                            // follows it.
                            if (!string.IsNullOrWhiteSpace(ReportHeader)) {
                                ClassForms.formErrors.Insert("\r\n");
                                ClassForms.formErrors.Insert(ReportHeader);
                                ReportHeader = "";
                            }

                            // Display the messages
                            if (message.Contains("FILE:"))
                                ClassForms.formErrors.Insert("ERROR: " + message);
                            else
                                ClassForms.formErrors.Insert(message);

                            // This display path returns false. True is returned only when the
                            // message went to the console or no Errors window exists.
                            return false;
                        }
                    }
                    catch (Exception e) {
                        // Display failures fall back to ErrorMsg; the line was already written to
                        // Error.log above.
                        ErrorMsg($"ERROR: ClassErrors.Write\r\n\"{message}\"" + "\r\n{0}", e);
                        return false;
                    }
                    // Lets the UI process queued events when the Errors window did not take the
                    // message.
                    ClassForms.formMarinePlotter.DoPendingEvents();
                }
                catch (Exception e) {
                    // Outer failures go to App Center only, together with the built message.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"{message}\r\n{e.Message}\r\n{e.StackTrace}"));
                    return false;
                }
            }
            return true;
        }

        public static bool Log(string errorCode, string source, string message) {

            // Writes errorCode, source and message straight to Error.log, joined with no
            // separators, and never shows them in the Errors window. Blank arguments are replaced
            // with placeholder text before the lock is taken.
            if (ClassForms.formMarinePlotter.IsDisposed)
                return false;

            if (ClassForms.formMarinePlotter.ThisIsClient())
                return false;

            if (string.IsNullOrWhiteSpace(errorCode))
                errorCode = "ClassErrors.Log - Undefined[errorCode] ";

            if (string.IsNullOrWhiteSpace(source))
                source = "ClassErrors.Log - Undefined[source] ";

            if (string.IsNullOrWhiteSpace(message))
                message = "ClassErrors.Log - Undefined[message] ";

            lock (wait) {
                try {
                    if (ClassForms.formMarinePlotter == null || ClassForms.formMarinePlotter.ThisIsClient())
                        return false;

                    if (string.IsNullOrWhiteSpace(errorCode))
                        source = "ClassErrors.WriteErrorLog[1] - Undefined[errorCode] ";

                    if (string.IsNullOrWhiteSpace(source))
                        source = "ClassErrors.WriteErrorLog[2] - Undefined[source] ";

                    if (string.IsNullOrWhiteSpace(message))
                        message = "ClassErrors.WriteErrorLog[3] - Undefined[message] ";

                    // Returns WriteErrorLog's result, which is also true when the line was already
                    // present.
                    return WriteErrorLog(errorCode + source + message);
                }
                catch (Exception e) {
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(new Exception($"ClassErrors.WriteErrorLog[4] {errorCode} {source} {message}:\r\n{e.Message}\r\n{e.StackTrace}"));
                    return false;
                }
            }
        }

        public static bool Log(string errorCode, string message) {

            // Joins code and message with one space and logs without display. A blank errorCode is
            // kept, which leaves the line starting with a space.
            if (ClassForms.formMarinePlotter.IsDisposed)
                return false;

            if (ClassForms.formMarinePlotter.ThisIsClient())
                return false;

            if (string.IsNullOrWhiteSpace(message))
                message = "ClassErrors.Log[2] - Undefined[message] ";

            lock (wait) {
                // The lock orders this append with all other Write and Log calls.
                return WriteErrorLog($"{errorCode} {message}");
            }
        }

        public static bool Log(string message) {

            // Logs the text as is, with no code added; a blank message is dropped rather than
            // replaced.
            if (ClassForms.formMarinePlotter.IsDisposed)
                return false;

            if (ClassForms.formMarinePlotter.ThisIsClient())
                return false;

            if (string.IsNullOrWhiteSpace(message))
                return false;

            lock (wait) {
                return WriteErrorLog($"{message}");
            }
        }

        // ------------------------------------------------------------

        public static void RestoreBackupErrorLog() {
            // Example: "...\Error.log" becomes "...\Error-backup.log", the file RenameLog appends
            // coded lines to.
            string backup = ErrorLog.Replace(".log", "-backup.log");

            if (File.Exists(backup)) {
                try {
                    // The current log is deleted first, because File.Move fails when the
                    // destination exists. DeleteLog also resets both counters. If deletion fails,
                    // the backup is left in place.
                    DeleteLog();
                } catch (Exception e) {
                    Log("Error2179", "ClassCM93", ".CreateMCG @RestoreBackupErrorLog: Could not replace the error log file:\r\n'" + ErrorLog + "' with the backup log-file:\r\n'" + backup + "'\r\n" + e.Message + ".");
                    return;
                }

                try {
                    // ErrorCount stays 0 after the move even though the restored file has lines;
                    // HasErrors raises it to 1 when it sees the file.
                    File.Move(backup, ErrorLog);
                } catch (Exception e) {
                    Log("Error2180", "ClassCM93", ".CreateMCG @RestoreBackupErrorLog: Could not replace the error log file:\r\n'" + ErrorLog + "' with the backup log-file:\r\n'" + backup + "'\r\n" + e.Message + ".");
                }
            }
        }

        public static void RenameLog(string filename) {

            // Moves Error.log to 'filename' after copying every line that starts with "Error" to
            // the backup file. Any file already at 'filename' is deleted first; if that fails,
            // nothing else happens. ErrorLog still names the old path afterwards, so the next
            // write starts a new Error.log.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            if (File.Exists(ErrorLog)) {

                if (File.Exists(filename)) {
                    try { File.Delete(filename); }
                    catch (Exception e) {
                        Write("Error2056", "ClassErrors", ".RenameLog delete prior failed for " + filename + "\r\n" + e.Message);
                        return;
                    }
                }

                // Back up all Error#### lines
                List<string> lines = new List<string>();
                try {
                    string[] allLines = File.ReadAllLines(ErrorLog);
                    foreach (string line in allLines) {
                        // Length above 5 keeps Substring in range. Lines without a leading code,
                        // such as those from Log(message), are not backed up.
                        if (line.Length > 5 && line.Substring(0, 5) == "Error")
                            lines.Add(line);
                    }
                    if (lines.Count > 0) {
                        try {
                            // AppendAllLines adds to any earlier backup, so coded lines collect
                            // across renames.
                            File.AppendAllLines(ErrorLog.Replace(".log", "-backup.log"), lines);
                        } catch (Exception e) {
                            Write("Error2178", "ClassErrors", ".RenameLog: The 'error.log' backup failed. " + e.Message);
                        }
                    }
                }
                catch (Exception e) {
                    Write("Error2177", "ClassErrors", ".RenameLog @File.ReadAllLines: " + e.Message);
                }

                // The move runs even if the backup step failed; a failure here is logged with
                // Write into the log that could not be moved.
                try {
                    File.Move(ErrorLog, filename);
                }
                catch (Exception e) {
                    Write("Error2057", "ClassErrors", $".RenameLog failed for {filename}\r\n{e.Message}");
                }
            }
        }

        public static bool InvokeFailed(Exception e) {
            // Records a failed BeginInvoke, with its stack, under a fixed code; the result is
            // Write's.
            lock (wait) {
                return Write("Error2058", "ClassErrors", $".InvokeFailed: BeginInvoke FAILED\r\n{e.Message}\r\n{e.StackTrace} ");
            }
        }

        public static string GetStackTrace() {
            // Formats every frame of the current stack as File, Method and Line lines, starting
            // with this method's own frame. File names and line numbers come from debug symbols;
            // without them the file is blank and the line is 0. Returns "" if walking the stack
            // throws.
            try {
                string trace = "";
                StackTrace st = new StackTrace(true);

                for (int i = 0; i < st.FrameCount; i++) {
                    StackFrame sf = st.GetFrame(i);
                    trace += "File: " + sf.GetFileName() + "\r\n";
                    trace += "Method: " + sf.GetMethod() + "\r\n";
                    trace += "Line: " + sf.GetFileLineNumber() + "\r\n";
                }
                return trace;
            }
            catch (Exception e) {
                Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
            return "";
        }

        public static bool LogFileExists() {
            // Returns false whenever ThisIsClient is true, whether or not the file exists.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return false;

            return File.Exists(ErrorLog);
        }

        public static bool HasNewErrors() {
            // True when lines were appended since the user last opened or deleted the log, for
            // example ErrorCount 3 against PriorErrorCount 1.
            return PriorErrorCount < ErrorCount;
        }

        public static void DeleteLog() {

            // Deletes Error.log and zeroes both counters. A delete error is rethrown to the
            // caller; RestoreBackupErrorLog catches it.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            if (File.Exists(ErrorLog)) {
                try {
                    File.Delete(ErrorLog);

                    ErrorCount = 0;

                    // 'Check for new Errors marks the screen and resets all error counters
                    PriorErrorCount = ErrorCount;
                } catch (Exception) {
                    throw;
                }
            }
        }

        public static bool HasErrors() {

            // Reports whether anything is waiting for the user: ClassNcvLog.Exists, Error.log, or
            // messages in the Errors window. It also brings the counters into line with the file.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return false;

            // Cannot test (ErrorCount > 0) because custom errors are written directly to the 'Errors' window
            if (File.Exists(ErrorLog)) {
                // Example: the file exists with ErrorCount 0 and PriorErrorCount 0, so ErrorCount
                // becomes 1 and HasNewErrors returns true. Without the file, both counters go back
                // to 0.
                if (ErrorCount == 0)
                    ErrorCount++;
            }
            else
                ErrorCount = PriorErrorCount = 0;

            // Important NCV warnings are written directly to the 'Errors' window
            return ClassNcvLog.Exists() || File.Exists(ErrorLog) || ClassForms.formErrors.HasErrors();
        }

        public static void OpenLog() {

            // Opens Error.log in Notepad, quoting the path so spaces survive. It then marks the
            // current count as seen, so HasNewErrors turns false.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            try {
                System.Diagnostics.Process.Start("NotePad.exe", $"\"{ErrorLog}\"");

                // 'Check for new Errors marks the screen and resets all error counters
                PriorErrorCount = ErrorCount;
            }
            catch (Exception e) {
                // A start failure is logged with Write, and the counters are left unchanged.
                Write("Error0584", "ClassErrors", $".OpenLog Start NotePad {ErrorLog}\r\n{e.Message}");
            }
        }
    }
}
