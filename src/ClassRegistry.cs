/*
 * Stores and reads the program's per-user settings as named values under one key beneath
 * HKEY_CURRENT_USER, with a getter and a setter for each setting. Every accessor opens that key
 * fresh, read-only for getters and writable for setters, and creates the key when it is absent, so
 * the registry is the only state the methods share. Getters fall back to a default when a value is
 * missing: true for flags, an empty string for most paths, and fixed names for the vessel and the
 * backup file. Most setters do nothing when the main form reference is unset or when the form's
 * ThisIsClient check returns true for the label passed to it. A few methods build and create
 * folders beneath the stored data folder, and one may prompt the user through a message box.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
namespace MarinePlotter
{
    /// <summary>
    /// A static class that provides a consistent way of getting to the application's MarinePlotter values that have been written into the 'Registry'.
    /// </summary>
    /// <remarks>
    /// The application specific hardcoded registry data starts with
    /// Computer\HKEY_CURRENT_USER\Software\Harbourlight Labs\MarinePlotter.
    /// </remarks>
    public static class ClassRegistry
    {
        /// <summary>
        /// This 'registry' folder will be used by ALL methods to get and set 'registry' data.
        /// </summary>
        private static readonly String MarinePlotterFolder = "Software\\Harbourlight Labs\\MarinePlotter";
        /// <summary>
        /// This method will initialize the registry values used by this program to their defaults
        /// the first time this application program is run.
        /// </summary>
        /// <returns></returns>
        public static bool InitializeSettings()
        {
            // Only tests whether the key exists and, unlike every other method here, never creates
            // it. The answer stays true only until another method in this class runs, because
            // those methods create the key as a side effect. A startup check must therefore call
            // this before any other getter or setter, or it will always see false.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder);
            // OpenSubKey returns null instead of throwing when the key is absent, and this test
            // depends on that.
            if (_rk1 == null)
            {   // If the MarinePlotter 'folder' does not exist, return indicating initialization is necessary.
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the value of the 'registry' value indicating if a startup warning should be shown.
        /// </summary>
        /// <returns></returns>
        public static bool ShowWarning()
        {
            // Opened read-only, which is enough for GetValue. A missing key is created so that the
            // value lookup below has a key to read from.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder);
            if (_rk1 == null)
            {
                _rk1 = _rk.CreateSubKey(MarinePlotterFolder);
            }
            // The cast expects a string value. The setter below passes a bool to SetValue, which
            // the registry API stores as the text form of the bool, "True" or "False", so it reads
            // back here as a string.
            String _value = (String)_rk1.GetValue("bShowWarning");
            // A missing value means no choice has been saved yet, so the warning defaults to
            // shown.
            if (_value == null)
            {
                return true;
            }
            else
            {
                // The value is lowercased before the comparison, so "True" as written by the
                // setter gives true. "False", "no", "1" and an empty string all give false.
                return _value.ToLower() == "true";
            }
        }
        /// <summary>
        /// Saves the value indicating if a startup warning should be shown to the 'registry'.
        /// </summary>
        /// <param name="value"></param>
        public static void ShowWarning(bool value)
        {
            // Writing the same flag that the getter above reads. There is no main-form or
            // ThisIsClient check here, unlike the folder setters further down.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder, true);
            if (_rk1 == null)
            {
                _rk1 = _rk.CreateSubKey(MarinePlotterFolder);
            }
            // Example: ShowWarning(false) stores "False", and ShowWarning() then reads it back as
            // false. A later ShowWarning(true) stores "True", which turns the warning back on.
            _rk1.SetValue("bShowWarning", value);
        }
        /// <summary>
        /// Returns true if the new MarinePlotter version notification should be shown, if available.
        /// </summary>
        /// <returns></returns>
        public static bool NotifyVersion(string version)
        {
            // Needs write access from the start because a single call both reads the flag for this
            // version and overwrites it.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder, true);
            if (_rk1 == null)
            {
                _rk1 = _rk.CreateSubKey(MarinePlotterFolder, true);
            }
            // The version text becomes part of the value name, so each version has its own flag.
            // For example, version "2.1" reads and writes the value "bNotifyVersion2.1".
            String _value = (String)_rk1.GetValue("bNotifyVersion" + version);
            // The notification is only done once.
            _rk1.SetValue("bNotifyVersion" + version, "false");
            // The result comes from the value read before the write above. On the first call for a
            // version nothing is stored, so it returns true. The write has already stored "false",
            // so every later call for that version returns false. A blank or whitespace-only value
            // also counts as never notified.
            if (String.IsNullOrWhiteSpace(_value))
            {
                return true;
            }
            else
            {
                // A stored "True" or "true" still gives true on this call, but the write above has
                // already replaced it, so the next call gives false.
                return _value.ToLower() == "true";
            }
        }
        /// <summary>
        /// Returns the value of the 'registry' value indicating if a watermark should be
        /// shown on the main form's plot image.
        /// </summary>
        /// <returns></returns>
        public static bool ShowWatermark()
        {
            // Works like the warning flag: a read-only open, the key is created if missing, and
            // the value defaults to true when "bShowWaterMark" has never been written. The setter
            // below writes the same value name.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder);
            if (_rk1 == null)
            {
                _rk1 = _rk.CreateSubKey(MarinePlotterFolder);
            }
            // The value must be a string. The setter's bool arrives as "True" or "False" text,
            // which the comparison below handles.
            String _value = (String)_rk1.GetValue("bShowWaterMark");
            if (_value == null)
            {
                // With no saved choice, the watermark is shown.
                return true;
            }
            else
            {
                // Comparison is case-insensitive. Any text other than "true" hides the watermark.
                return _value.ToLower() == "true";
            }
        }
        /// <summary>
        /// Saves the value indicating if a watermark should be shown on the main form's plot
        /// image to the 'registry'.
        /// </summary>
        /// <param name="value"></param>
        public static void ShowWatermark(bool value)
        {
            // No main-form or ThisIsClient check guards this write. The key is opened writable,
            // and created if needed, before SetValue.
            RegistryKey _rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey _rk1 = _rk.OpenSubKey(MarinePlotterFolder, true);
            if (_rk1 == null)
            {
                _rk1 = _rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored as "True" or "False", which the getter above reads back.
            _rk1.SetValue("bShowWaterMark", value);
        }
        #region Folder and subfolder locations
        /// <summary>
        /// Sets the 'registry' value indicating where the MarinePlotterData folder is.
        /// </summary>
        /// <remarks>
        /// The default folder is \Documents\MarinePlotterData.
        /// </remarks>
        /// <param name="Folder"></param>
        public static void SetMarinePlotterDataFolder(string folder)
        {
            // Unlike the other setters, this one logs entry "Error0607" through ClassErrors before
            // giving up when the main form is unset. The others return silently. The form
            // reference is needed because ThisIsClient is called on it next.
            if (ClassForms.formMarinePlotter == null)
            {
                ClassErrors.Write("Error0607", "ClassRegistry", String.Format(".SetMarinePlotterDataFolder '{0}' failed: ClassForms.formMarinePlotter  is null.",
                    folder));
                return;
            }
            // When ThisIsClient returns true for this label, nothing is written and any stored
            // folder stays unchanged.
            if (ClassForms.formMarinePlotter.ThisIsClient("Documents folder"))
            {
                return;
            }
            // The folder text is not checked for blank or whitespace before it is stored, unlike
            // most of the later folder setters.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // "Documents" is the value that GetMarinePlotterDataFolder reads.
            // GetSettingsBackupFolder and GetNamedLocationsFolder build their subfolders on top of
            // it.
            rk1.SetValue("Documents", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the MarinePlotterData folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' should indicate no default MarinePlotterData folder.
        /// </returns>
        public static string GetMarinePlotterDataFolder()
        {
            // Read-only open. The key is created on a missing-key path so that GetValue has a key
            // to query.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _folderPath = (string)rk1.GetValue("Documents");
            // Blank and whitespace-only values both come back as "", so callers only need to test
            // for the empty string. The two folder builders below stop at that test.
            if (string.IsNullOrWhiteSpace(_folderPath))
            {
                return "";
            }
            return _folderPath;
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the charts folder is.
        /// </summary>
        /// <param name="Folder"></param>
        public static void SetMarinePlotterChartsFolder(string folder)
        {
            // Silent return when the form is unset. No error is logged, unlike
            // SetMarinePlotterDataFolder.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // The label "Charts folder" is passed to ThisIsClient. A true result skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Charts folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "Charts", with no check for blank input.
            rk1.SetValue("Charts", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the charts folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetMarinePlotterChartsFolder()
        {
            // Read-only open of the same key, creating it if it is missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("Charts");
            // Only a missing value becomes "". Whitespace-only text is returned unchanged, unlike
            // GetMarinePlotterDataFolder.
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the specified path is.
        /// </summary>
        /// <param name="Folder"></param>
        public static void SetPath(String name, String pathname)
        {
            // Writes nothing when either the value name or the path is blank or whitespace.
            if (String.IsNullOrWhiteSpace(name) || String.IsNullOrWhiteSpace(pathname))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // The ThisIsClient label is the value name followed by " pathname". For example,
            // SetPath("Logs", p) asks about "Logs pathname".
            if (ClassForms.formMarinePlotter.ThisIsClient(name + " pathname"))
            {
                return;
            }
            // The caller's name is used directly as the registry value name, so it shares the
            // namespace with the dedicated setters. SetPath("HelpFile", p) writes the same value
            // that SetHelpFile writes.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            rk1.SetValue(name, pathname);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the specified path is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will assume no '"name"'.
        /// </returns>
        public static string GetPath(String name)
        {
            // Reads whatever value the name refers to, including ones written by the dedicated
            // setters.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _value = (String)rk1.GetValue(name);
            // A missing value gives "". Any stored text, blank or not, is returned as is.
            return _value ?? "";
        }
        #endregion Folder and subfolder locations
        #region Setup related registry methods
        /// <summary>
        /// Sets the 'registry' value indicating which chart types are active.
        /// </summary>
        public static void SetConfiguration()
        {
            // Copies fifteen ClassConfiguration flags to the registry in a fixed list.
            // GetConfiguration reads the same names back, so a flag added to one list must be
            // added to the other with the identical value name.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // When ThisIsClient returns true, none of the flags are written, so the stored
            // configuration keeps its earlier values.
            if (ClassForms.formMarinePlotter.ThisIsClient("Configuration values"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Each bool is stored as the text "True" or "False", which the GetValue helper turns
            // back into a bool.
            rk1.SetValue("bAIS", ClassConfiguration.bAIS);
            rk1.SetValue("bENC", ClassConfiguration.bENC);
            rk1.SetValue("bGPS", ClassConfiguration.bGPS);
            rk1.SetValue("bIMG", ClassConfiguration.bIMG);
            rk1.SetValue("bMCG", ClassConfiguration.bMCG);
            rk1.SetValue("bRNC", ClassConfiguration.bRNC);
            rk1.SetValue("bTiles", ClassConfiguration.bTiles);
            rk1.SetValue("bTilesBasic", ClassConfiguration.bTilesBasic);
            rk1.SetValue("bTilesNCI", ClassConfiguration.bTilesNCI);
            rk1.SetValue("bTilesNCV", ClassConfiguration.bTilesNCV);
            rk1.SetValue("bTilesNCO", ClassConfiguration.bTilesNCO);
            rk1.SetValue("bAlarms", ClassConfiguration.bAlarms);
            rk1.SetValue("bRoutes", ClassConfiguration.bRoutes);
            rk1.SetValue("bWaypoints", ClassConfiguration.bWaypoints);
            rk1.SetValue("bXyzSoundings", ClassConfiguration.bXyzSoundings);
        }
        /// <summary>
        /// Gets the 'registry' value indicating which chart types are active.
        /// </summary>
        /// <returns></returns>
        public static bool GetConfiguration()
        {
            // Overwrites every ClassConfiguration flag listed below, including those the registry
            // has never held.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            // A missing key is created here. Every flag then reads as missing and defaults to
            // true.
            if (rk1 == null)
            {   // You're supposed to have one by now.
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Any flag with no stored value becomes true. On a first run with an empty key, every
            // chart type and feature listed here is switched on.
            ClassConfiguration.bAIS = GetValue(rk1, "bAIS");
            ClassConfiguration.bENC = GetValue(rk1, "bENC");
            ClassConfiguration.bGPS = GetValue(rk1, "bGPS");
            ClassConfiguration.bIMG = GetValue(rk1, "bIMG");
            ClassConfiguration.bMCG = GetValue(rk1, "bMCG");
            ClassConfiguration.bRNC = GetValue(rk1, "bRNC");
            ClassConfiguration.bTiles = GetValue(rk1, "bTiles");
            ClassConfiguration.bTilesBasic = GetValue(rk1, "bTilesBasic");
            ClassConfiguration.bTilesNCI = GetValue(rk1, "bTilesNCI");
            ClassConfiguration.bTilesNCV = GetValue(rk1, "bTilesNCV");
            ClassConfiguration.bTilesNCO = GetValue(rk1, "bTilesNCO");
            ClassConfiguration.bAlarms = GetValue(rk1, "bAlarms");
            ClassConfiguration.bRoutes = GetValue(rk1, "bRoutes");
            ClassConfiguration.bWaypoints = GetValue(rk1, "bWaypoints");
            ClassConfiguration.bXyzSoundings = GetValue(rk1, "bXyzSoundings");
            // Always returns true. A failed read surfaces as an exception from GetValue rather
            // than as a false result.
            return true;
        }
        /// <summary>
        /// Shared flag reader for GetConfiguration. A missing value gives true. Otherwise the
        /// comparison is case-insensitive against "true": "TRUE" gives true, while "False" and "1"
        /// give false. The stored value must be a string, as SetConfiguration writes it. A numeric
        /// registry value would make the cast throw.
        /// </summary>
        private static bool GetValue(RegistryKey subkey, string name)
        {
            string _value = (string)subkey.GetValue(name);
            if (_value == null)
            {
                return true;
            }
            else
            {
                return _value.ToLower() == "true";
            }
        }
        /// <summary>
        /// Sets the 'registry' value indicating what the vessel's name is.
        /// </summary>
        /// <param name="name"></param>
        public static void SetVesselName(string name)
        {
            // Silent return when the main form is unset.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result from ThisIsClient for "Vessel name" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Vessel name"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // The name is stored as given. An empty string is stored too, and GetVesselName then
            // returns "", because only a missing value triggers the "My Vessel" default.
            rk1.SetValue("VesselName", name);
        }
        /// <summary>
        /// Gets the 'registry' value indicating what the vessel's name is.
        /// </summary>
        /// <returns>
        /// Returns the string "My Vessel" if the value or key do not exist on the system.
        /// </returns>
        public static string GetVesselName()
        {
            // Read-only open. The key is created if missing, and the default applies in that case.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _value = (String)rk1.GetValue("VesselName");
            // Only null, meaning a missing value, falls back to "My Vessel".
            return _value ?? "My Vessel";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the setting files are backed up to.
        /// </summary>
        /// <param name="filename"></param>
        public static void SetSettingsBackupFileName(string filename)
        {
            // Silent return when the main form is unset.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Settings backup file name" leaves the stored name unchanged.
            if (ClassForms.formMarinePlotter.ThisIsClient("Settings backup file name"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // LastIndexOf finds ".backup" anywhere in the text, not only at the end. "settings"
            // becomes "settings.backup", while "a.backup" and "a.backup.old" are stored unchanged.
            if (filename.LastIndexOf(".backup") < 0)
            {
                // It has to have the right extension.
                filename += ".backup";
            }
            // The full text is stored, including any folder path. GetSettingsBackupFileName
            // removes the path when reading it back.
            rk1.SetValue("SettingsBackupFileName", filename);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the setting files are backed up to.
        /// </summary>
        /// <returns>
        /// Returns the filename only, strips off the pathname.
        /// </returns>
        public static string GetSettingsBackupFileName()
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _confPathname = (String)rk1.GetValue("SettingsBackupFileName");
            if (_confPathname == null)
            {
                // With no stored value, the fixed name "user.config.backup" is returned.
                return "user.config.backup";
            }
            else
            {   // Strip folder path from pathname.
                // Either separator counts: '\\' and the platform separator, which is also '\\' on
                // Windows and '/' elsewhere. For "C:\Data\nav.backup", the last backslash is at
                // index 7, and Substring(8) gives "nav.backup".
                int _last = _confPathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                if (_last > -1)
                {   // Reset it to the filename only.
                    _confPathname = _confPathname.Substring(_last + 1);
                }
                // Text with no separator is returned unchanged. Text ending in a separator gives
                // "".
                return _confPathname;
            }
        }
        /// <summary>
        /// Gets the full pathname of the current settings file backup file(s).
        /// </summary>
        /// <returns></returns>
        public static string GetSettingsBackupPathName()
        {
            // Resolving the folder first may create the "Settings backup" folder on disk as a side
            // effect.
            string _settingsFolder = GetSettingsBackupFolder();
            string _settingsFile = GetSettingsBackupFileName();
            return _settingsFolder + "\\" + _settingsFile;
        }
        /// <summary>
        /// Gets the explicit filename of the currrent 'backup' folder.
        /// </summary>
        /// <remarks>
        /// This method ensures the backup folder exists. If it cannot be created an
        /// empty string will be returned, i.e. "".
        /// </remarks>
        /// <returns>
        /// The backup folder name if it exists and/or can be created, or an empty string, i.e. "",
        /// if the MarinePlotterData folder or the backup folder within it do not exist and
        /// cannot be created.
        /// </returns>
        public static string GetSettingsBackupFolder()
        {
            // Everything depends on the "Documents" value. Without a data folder, no backup folder
            // is built or created.
            string _rootFolder = GetMarinePlotterDataFolder();
            if (string.IsNullOrWhiteSpace(_rootFolder))
            {
                return "";
            }
            // Built by string concatenation. A data folder of "D:\MPData" gives
            // "D:\MPData\Settings backup".
            string _backupFolder = _rootFolder + "\\Settings backup";
            if (Directory.Exists(_backupFolder) == false)
            {   // Go create the folder.
                try
                {
                    // CreateDirectory also creates missing parent folders, so a stored data folder
                    // that no longer exists is recreated along with the backup folder.
                    Directory.CreateDirectory(_backupFolder);
                }
                catch (Exception ex)
                {   // This should never happen, but:
                    // After logging "Error0608", this returns "" just as the missing-data-folder
                    // case does, so callers cannot tell the two apart.
                    ClassErrors.Write("Error0608", "ClassRegistry",
                        String.Format(".GetSettingsBackupFolder ... Could not create {0}\r\n{1}",
                        _backupFolder, ex.Message));
                    return "";
                }
            }
            // Returned without a trailing separator. GetSettingsBackupPathName adds one when it
            // appends the file name.
            return _backupFolder;
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the help file is.
        /// </summary>
        /// <param name="pathname"></param>
        public static void SetHelpFile(string pathname)
        {
            // Silent return when the main form is unset. The path itself is not checked for blank
            // text.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Help file pathname" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Help file pathname"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "HelpFile", the same value that GetHelpFile and GetPath("HelpFile")
            // read.
            rk1.SetValue("HelpFile", pathname);
        }
        /// <summary>
        /// Gets the 'registry' value indicating what the help file's pathname is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' should indicate it has no help file.
        /// </returns>
        public static string GetHelpFile()
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _value = (String)rk1.GetValue("HelpFile");
            // A missing value gives "". Blank text is returned as is.
            return _value ?? "";
        }
        /// <summary>
        /// Gets the folder containing the NamedLocations show in the Settings dialog methods.
        /// </summary>
        /// <remarks>
        /// This programmatically calculates the folder name and creates the folder if it does not exist.
        /// </remarks>
        /// <returns></returns>
        public static string GetNamedLocationsFolder()
        {
            // Follows the same pattern as GetSettingsBackupFolder, but with the subfolder "Named
            // locations" and error code "Error0609". Every call checks the folder and may create
            // it.
            string _root = GetMarinePlotterDataFolder();
            if (string.IsNullOrWhiteSpace(_root))
            {
                return "";
            }
            // With a data folder of "D:\MPData", the result is "D:\MPData\Named locations".
            _root += "\\Named locations";
            if (Directory.Exists(_root) == false)
            {
                try
                {
                    // Also creates any missing parent folders, including the data folder itself.
                    Directory.CreateDirectory(_root);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0609", "ClassRegistry",
                        String.Format("Could not create the \"Named locations\" 'MarinePlotterData' folder.\r\n\r\n{0}",
                        ex.Message));
                    // A creation failure is logged and gives "", the same result as having no data
                    // folder.
                    return "";
                }
            }
            return _root;
        }
        /// <summary>
        /// Sets the registry value dealing with assisting users finding NamedLocations.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetNamedLocationsCsvFolder(string folder)
        {
            // Blank or whitespace-only input is ignored, so an existing value cannot be cleared
            // through this method.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result from ThisIsClient skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Name locations CSV folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // The value name contains spaces. The getter below must use exactly the same name.
            rk1.SetValue("Named Locations CSV Folder", folder);
        }
        /// <summary>
        /// Gets the registry value dealing with assisting users finding NamedLocations.
        /// </summary>
        /// <returns></returns>
        public static string GetNamedLocationsCsvFolder()
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _value = (String)rk1.GetValue("Named Locations CSV Folder");
            // A missing value gives "".
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the coastline folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetCoastlineFolder(string folder)
        {
            // Blank input is ignored, so the stored coastline folder cannot be cleared through
            // this method.
            if (String.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Coastline folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Coastline folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "Coastline".
            rk1.SetValue("Coastline", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the coastline folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetCoastlineFolder()
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("Coastline");
            // A missing value gives "". Any stored text is returned unchanged.
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating what the currently active tile cache source is.
        /// </summary>
        /// <param name="source"></param>
        public static void SetTileCacheSource(string source)
        {
            // Blank input is ignored, so the active source can be changed but not cleared.
            if (String.IsNullOrWhiteSpace(source))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Tile Cache Source" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Tile Cache Source"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // The source text stored here is the same text callers pass to SetTileCacheFolder and
            // GetTileCacheFolder to pick that source's folder.
            rk1.SetValue("TileCacheSource", source);
        }
        /// <summary>
        /// Gets the 'registry' value indicating what the currently active tile cache source is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will revert to its "Basic" tile source.
        /// </returns>
        public static string GetTileCacheSource()
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            string _value = (String)rk1.GetValue("TileCacheSource");
            // Missing, blank and whitespace-only values all come back as "".
            if (string.IsNullOrWhiteSpace(_value))
            {
                return "";
            }
            return _value;
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the tile folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetTileCacheFolder(string source, string folder)
        {
            // Both the source and the folder must be non-blank. Otherwise nothing is written.
            if (string.IsNullOrWhiteSpace(source))
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Tile Cache folder" skips the write for every source.
            if (ClassForms.formMarinePlotter.ThisIsClient("Tile Cache folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);                
            }
            // Each source gets its own value directly in the MarinePlotter key, named "TileCache\"
            // followed by the source. For example, source "Basic" writes the value
            // "TileCache\Basic". SetValue treats the backslash as part of the value name, not as a
            // subkey path.
            rk1.SetValue("TileCache\\" + source, folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the tile folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetTileCacheFolder(string source)
        {
            // Read-only open, creating the key if missing.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Builds the same "TileCache\" plus source value name that the setter uses, so the
            // source text must match exactly.
            String _value = (String)rk1.GetValue("TileCache\\" + source);
            // A source with no saved folder gives "".
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the IMG root folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetImgRootFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "IMG Root folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("IMG Root folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "IMG".
            rk1.SetValue("IMG", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the IMG root folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetImgRootFolder()
        {
            // Read-only open, creating the key if missing. A missing "IMG" value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("IMG");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the NCI Tile Cache folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetNciTileCacheFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "NCI Tile Cache folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("NCI Tile Cache folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "NciTileCache". This is a separate value from the per-source
            // "TileCache\" values above.
            rk1.SetValue("NciTileCache", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the NCI tile cache folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetNciTileCacheFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("NciTileCache");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the NCO folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetNcoFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "NCO folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("NCO folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "NcoFolder".
            rk1.SetValue("NcoFolder", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the NCO folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetNcoFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("NcoFolder");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the NOAA Tile Cache folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetNoaaTileCacheFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "NOAA Tile Cache folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("NOAA Tile Cache folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "NOAATileCache". The getter below uses the same spelling.
            rk1.SetValue("NOAATileCache", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the NOAA tile cache folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetNoaaTileCacheFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("NOAATileCache");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the NOAA chart listing file is located.
        /// </summary>
        /// <param name="file"></param>
        public static void SetNoaaChartListingFile(string file)
        {
            // Blank input is ignored. This holds a file path, not a folder.
            if (string.IsNullOrWhiteSpace(file))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "NOAA Chart Listing File" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("NOAA Chart Listing File"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "NoaaChartListingFile".
            rk1.SetValue("NoaaChartListingFile", file);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the NOAA chart listing file is located.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system.
        /// </returns>
        public static string GetNoaaChartListingFile()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("NoaaChartListingFile");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the NOAA Vector Tile Cache folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetNcvTileCacheFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "NCV Tile Cache folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("NCV Tile Cache folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "NcvTileCache".
            rk1.SetValue("NcvTileCache", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the NOAA vector tile cache folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetNcvTileCacheFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("NcvTileCache");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the RNC root folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetRncRootFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "RNC ROOT Folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("RNC ROOT Folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "RNC".
            rk1.SetValue("RNC", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the RNC root folder is folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetRncRootFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("RNC");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the ENC root folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetEncRootFolder(string folder)
        {
            // Blank input is ignored.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "ENC Root folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("ENC Root folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "ENC".
            rk1.SetValue("ENC", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the ENC root folder is folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetEncRootFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("ENC");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the MCG root folder is.
        /// </summary>
        /// <param name="folder"></param>
        public static void SetMcgRootFolder(string folder)
        {
            // Blank input is ignored.
            if (String.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "MCG Root folder" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("MCG Root folder"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "MCG".
            rk1.SetValue("MCG", folder);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the MCG root folder is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetMcgRootFolder()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("MCG");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the Waypoints XML file is.
        /// </summary>
        /// <param name="pathname"></param>
        public static void SetWaypointsPathname(string pathname)
        {
            // Blank input is ignored. The value holds a file path.
            if (String.IsNullOrWhiteSpace(pathname))
            {
                return;
            }
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "Waypoints pathname" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("Waypoints pathname"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "Waypoints", which GetWaypointsPathName reads even though the two
            // method names differ in capitalisation.
            rk1.SetValue("Waypoints", pathname);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the Waypoints XML pathname is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system. In this
        /// case 'MarinePlotter' will create and use its MarinePlotterData folder to store the
        /// local copies of the chart files.
        /// </returns>
        public static string GetWaypointsPathName()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("Waypoints");
            return _value ?? "";
        }
        /// <summary>
        /// Sets the 'registry' value indicating where the AIS simulator CSV file is.
        /// </summary>
        /// <param name="pathname"></param>
        public static void SetAisSimulatorFile(string pathname)
        {
            // Silent return when the main form is unset. The path is not checked for blank text
            // before it is stored.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            // A true result for "AIS simulator pathname" skips the write.
            if (ClassForms.formMarinePlotter.ThisIsClient("AIS simulator pathname"))
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // Stored under "AisSimulatorFile".
            rk1.SetValue("AisSimulatorFile", pathname);
        }
        /// <summary>
        /// Gets the 'registry' value indicating where the AIS simulator file is.
        /// </summary>
        /// <returns>
        /// Returns an empty string if the value or key do not exist on the system.
        /// </returns>
        public static string GetAisSimulatorFile()
        {
            // Read-only open, creating the key if missing. A missing value gives "".
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            String _value = (String)rk1.GetValue("AisSimulatorFile");
            return _value ?? "";
        }
        #region Error reporting
        /// <summary>
        /// Sets the 'registry' value Maximum error code value.
        /// </summary>
        /// <param name="errorCode"></param>
        public static void SetMaximumErrorCode(int errorCode)
        {
            // This is the only setter with no ThisIsClient check. It still does nothing when the
            // main form is unset.
            if (ClassForms.formMarinePlotter == null)
            {
                return;
            }
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder, true);
            if (rk1 == null)
            {
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            // An int passed to SetValue is stored as a numeric DWORD, not as text. That is why the
            // getter casts the value to int instead of string.
            rk1.SetValue("Maximum error code", errorCode);
        }
        /// <summary>
        /// Gets the 'registry' value Maximum error code value.
        /// </summary>
        /// <remarks>
        /// If the 'registry' value does not exist the user is asked whether to initialize it to 0.
        /// </remarks>
        /// <returns></returns>
        public static int GetMaximumErrorCode()
        {
            // Returns the stored maximum error code, 0 after a confirmed initialisation, or -1 for
            // every failure or refusal.
            RegistryKey rk = Registry.CurrentUser;

            // Look for the subkey.
            RegistryKey rk1 = rk.OpenSubKey(MarinePlotterFolder);
            if (rk1 == null)
            {   // You're supposed to have one by now.
                rk1 = rk.CreateSubKey(MarinePlotterFolder);
            }
            int _rv;
            try
            {
                // Unboxing a missing value, which is null, throws a NullReferenceException. A
                // value stored as text throws an InvalidCastException instead.
                _rv = (int)rk1.GetValue("Maximum error code");
                if (_rv < 0)
                {   // The starting error code should be 0.
                    // A negative number is thrown deliberately so that it reaches the second
                    // message box in the catch below and gives -1.
                    throw new Exception("ERROR: The maximum error code is less than 0.");
                }
            }
            catch (Exception ex)
            {
                // A missing value is recognised by the text of the exception message that the null
                // unboxing produces.
                if (ex.Message.Contains("Object reference not set"))
                {
                    // The user decides whether to start the counter at 0. The prompt warns against
                    // resetting a counter that has already advanced.
                    if (MessageBox.Show(ClassForms.formMarinePlotter,
                        "The maximum error code value is not initialized to 0." +
                        "\r\n\r\nIf the error reporting methods have already been revised, " +
                        "do not re-initalize the value to 0. Instead, edit the value in the " +
                        "registry to the new maximum value needed." +
                        "\r\n\r\nDo you want to initialize the value now?",
                    "Could not get the maximum error code value",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Error) == DialogResult.No)
                    {
                        // When the user answers No, nothing is written and -1 is returned.
                        return -1;
                    }
                    // Proceed with the initilization to 0.
                    SetMaximumErrorCode(0);
                    // Returns 0 after asking the setter to write 0. The setter skips the write
                    // when the main form is unset, so in that case the next call finds the value
                    // still missing and asks again.
                    return 0;
                }
                // Every other failure, such as a negative number or a value of the wrong type,
                // shows its message and returns -1 without changing the registry.
                MessageBox.Show(ClassForms.formMarinePlotter,
                    String.Format("ClassRegistry.GetMaximumErrorCode {0}\r\n\r\n", ex.Message) +
                    "To update the maximum error code value, edit the registry value.",
                    "Could not get the maximum error code value");
                return -1;
            }
            // A stored value of 0 or more is returned as is.
            return _rv;
        }
        #endregion Error reporting
        #endregion Setup related registry methods
    }
}
