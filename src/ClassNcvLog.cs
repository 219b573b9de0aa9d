/*
 * Appends error messages to a text log named NcvTiles.log in the data folder read from the
 * registry, or in "C:" when none is set. The static ErrorLog field caches the log path:
 * GetPathName overwrites it whenever it builds a path, and Write and Create fill it before use.
 * Write creates the file with a header line if needed and skips any message whose text is already
 * in the file. After a new line is appended, Write posts a notice that points at the file to the
 * errors form. Failures are printed to the console and not thrown, except in DeleteLog, which
 * rethrows.
 */
using System;
using System.IO;

namespace MarinePlotter
{
    public static class ClassNcvLog
    {
        #region Class Variables
        static String ErrorLog = "";
        #endregion

        #region Clear log file content, delete and recreate
        /// <summary>
        /// Deletion is handed to ClassErrors.DeleteLog; any exception is printed to the console
        /// with the cached path and not passed on.
        /// </summary>
        public static void Clear()
        {
            try
            {
                ClassErrors.DeleteLog();
            }
            catch (Exception Ex)
            {
                Console.WriteLine("ClassNcvLog.Clear ... failed\r\nLog file: \"{0}\"\r\nError: {1}", ErrorLog, Ex.Message);
            }
        }
        #endregion

        #region Exists
        /// <summary>
        /// Tests the freshly computed path, so calling this also refreshes the cached ErrorLog, as
        /// GetPathName does.
        /// </summary>
        public static bool Exists()
        {
            return File.Exists(GetPathName());
        }
        #endregion

        #region GetLogPathName
        public static String GetLogPathName()
        {
            return GetPathName();
        }
        #endregion

        #region Write errors to the log file
        /// <summary>
        /// Returns true only when the message was already in the file; a new append and any
        /// exception both end in false.
        /// </summary>
        public static bool Write(string message)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(ErrorLog))
                {
                    ErrorLog = GetPathName();
                }
                if (!File.Exists(ErrorLog))
                {
                    if (!Create())
                    {
                        return false;
                    }
                }
                // The duplicate test is a substring search over the whole file, so a message that
                // appears inside a longer logged line also counts as present; for example, "abc"
                // is skipped when "xabcx" was logged.
                using (StreamReader sr = new StreamReader(ErrorLog))
                {
                    string content = sr.ReadToEnd();
                    if (content.Contains(message))
                    {
                        return true;
                    }
                }
                using (StreamWriter sw = new StreamWriter(ErrorLog, true))
                {
                    sw.WriteLine(message);
                }
                ClassForms.formErrors.Insert(String.Format("NCV tiles has errors: To open the log, click \"FILE:\"\r\nFILE: {0}", GetPathName()));
            }
            catch (Exception Ex)
            {
                Console.WriteLine("ClassNcvLog.Write ... Failed\r\nLog file: \"{0}\"\r\nMessage: {1}\r\nError: {2}", ErrorLog, message, Ex.Message);
            }
            return false;
        }
        #endregion

        #region Query whether or not a log file exists
        /// <summary>
        /// True when the log exists at the computed path or at the cached one, or when the errors
        /// form reports errors of its own.
        /// </summary>
        public static bool HasErrors()
        {
            return Exists() || File.Exists(ErrorLog) || ClassForms.formErrors.HasErrors();
        }
        #endregion

        #region Open the log in an editor
        public static void OpenLog()
        {
        }
        #endregion

        #region Log file exists
        /// <summary>
        /// Checks only the cached path, so it is false until some call has filled ErrorLog.
        /// </summary>
        public static bool LogFileExists()
        {
            return File.Exists(ErrorLog);
        }
        #endregion

        #region Delete the log for testing 
        /// <summary>
        /// Any exception from File.Delete on the cached path is rethrown to the caller.
        /// </summary>
        public static void DeleteLog()
        {
            try
            {
                File.Delete(ErrorLog);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Get the full path name for the error log file
        /// <summary>
        /// Creates the folder when it is missing; if that fails, it returns "" and leaves the
        /// cached path unchanged. Otherwise it caches and returns folder plus file name; for
        /// example, "D:\Data" gives "D:\Data\NcvTiles.log" and the fallback gives
        /// "C:\NcvTiles.log".
        /// </summary>
        public static String GetPathName()
        {
            String folder = ClassRegistry.GetMarinePlotterDataFolder();
            if (String.IsNullOrWhiteSpace(folder))
            {
                folder = "C:";
            }
            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception Ex)
                {
                    Console.WriteLine("ClassNcvLog.GetPathName ... Failed\r\nLog file: \"{0}\"\r\nError: {1}", folder, Ex.Message);
                    return "";
                }
            }
            return ErrorLog = String.Format("{0}\\NcvTiles.log", folder);
        }
        #endregion

        #region Create the log file
        /// <summary>
        /// Returns false when no path can be built. The writer is opened without append, so an
        /// existing log would be replaced by just the header.
        /// </summary>
        private static bool Create()
        {
            ErrorLog = GetPathName();
            if (String.IsNullOrWhiteSpace(ErrorLog))
            {
                return false;
            }
            try
            {
                using (StreamWriter sw = new StreamWriter(ErrorLog))
                {
                    sw.Write(String.Format("ClassNcvTiles error log file\r\n\r\n"));
                    return true;
                }
            }
            catch (Exception Ex)
            {
                Console.WriteLine("ClassNcvLog.Create ... Failed\r\nLog file: \"{0}\"\r\nError: {1}", ErrorLog, Ex.Message);
            }
            return false;
        }
        #endregion
    }
}
