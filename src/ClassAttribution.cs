/*
 * Loads and saves the per-source tile settings (map or satellite kind, tile URL, server list,
 * command string and Y-flip flag) as a small XML fragment named "<source>.attribution". FileOpen
 * prefers a copy in the source's tile folder; failing that, it reads the copy in the attribution
 * folder and then writes it into the tile folder. The public setters raise the modified flag,
 * FileSave writes only while that flag is set, and a successful read or save clears it. GetServers
 * splits the comma-separated server list that both the reader and the writer use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace MarinePlotter
{
    public class ClassAttribution
    {
        /// <summary>
        /// True when the file's kind element is "chart" and false when it is "satellite"; the
        /// writer uses it to choose which of the two elements to emit.
        /// </summary>
        public bool bChart = false;
        public bool flipY = false;
        /// <summary>
        /// Raised by SetCmd, SetUrl and SetFlipY, and cleared after a successful read or save;
        /// FileSave returns true without writing while it is false.
        /// </summary>
        public bool modified = false;
        /// <summary>
        /// Server host names from the "servers" attribute; when the array is empty, the writer
        /// emits an empty attribute.
        /// </summary>
        public string[] servers = new string[0];
        public string source = "";
        public string cmd = "";
        public string url = "";

        /// <summary>
        /// The source name is required because it is both the file name and the value that a loaded
        /// file's &lt;source&gt; element must match.
        /// </summary>
        public ClassAttribution(string source)
        {
            if (string.IsNullOrWhiteSpace(source)) { throw new Exception("ClassAttribution.ctor undefined 'source'\r\n" + ClassErrors.GetStackTrace()); }
            this.source = source;
            if (source.Contains("GoogleMaps"))
            {
                bChart = false;
            }
        }

        public void SetCmd(string cmd)
        {
            this.cmd = cmd;
            modified = true;
        }

        public void SetUrl(string url)
        {
            this.url = url;
            modified = true;
        }

        public void SetFlipY(bool flipY)
        {
            this.flipY = flipY;
            modified = true;
        }

        /// <summary>
        /// Returns true only when the fields were loaded and the tile folder holds a current copy,
        /// either read from there or just written there; after a failed create or save, the fields
        /// may still be loaded from the shipped file.
        /// </summary>
        public bool FileOpen()
        {
            string appData = ClassRegistry.GetMarinePlotterChartsFolder();
            // Both file locations depend on this folder, so nothing is attempted when it is blank
            // or absent.
            if (string.IsNullOrWhiteSpace(appData) || (!Directory.Exists(appData))) { return false; }
            string pathnameLocalAppData = ClassTiles.GetTileFolder(source);
            // For example, a tile folder "X" and source "S" give "X\S.attribution"; a blank tile
            // folder leaves this empty.
            string pathLocalAppData = string.IsNullOrWhiteSpace(pathnameLocalAppData) ? "" : string.Format("{0}\\{1}.attribution", pathnameLocalAppData, source);

            // try the tile folder first (user-updated)
            if (!string.IsNullOrWhiteSpace(pathnameLocalAppData))
            {
                // If the folder exists but has no .attribution file yet, control falls through to
                // the shipped copy, which is then saved here.
                if (Directory.Exists(pathnameLocalAppData))
                {
                    if (File.Exists(pathLocalAppData))
                    {
                        return ReadAttributionFile(pathLocalAppData);
                    }
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(pathnameLocalAppData);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0480", "ClassAttribution", string.Format(".FileOpen: Could not create the directory:\r\n{0}\r\n{1}", pathnameLocalAppData, ex.Message));
                        // Clearing the path still lets the shipped file be read below, but the
                        // method then returns false because there is nowhere to save it.
                        pathLocalAppData = "";
                    }
                }
            }

            // fall back to the shipped .attribution copy in the attribution folder
            string pathname = ClassFolders.GetAttributionFolder();
            if (!Directory.Exists(pathname))
            {
                ClassErrors.Write("Error0481", "ClassAttribution", string.Format(".FileOpen: Could not find the directory:\r\n{0}", pathname));
                return false;
            }
            string path = string.Format("{0}\\{1}.attribution", pathname, source);
            if (!File.Exists(path))
            {
                ClassErrors.Write("Error0482", "ClassAttribution", string.Format(".FileOpen: Could not find the file:\r\n{0}", path));
                return false;
            }
            // The fields are loaded even when the result is false; the copy saved to the tile
            // folder makes later calls read that folder first.
            if (ReadAttributionFile(path))
            {
                if (string.IsNullOrWhiteSpace(pathLocalAppData)) { return false; }
                return SaveAttributionFile(pathLocalAppData);
            }
            return false;
        }

        public bool FileSave()
        {
            // Nothing to write counts as success, so callers can call this after every edit
            // without checking the flag.
            if ((!modified) || string.IsNullOrWhiteSpace(source)) { return true; }

            // This path comes from a different lookup than the tile folder that FileOpen uses; the
            // value is trimmed before the blank check.
            string appData = ClassRegistry.GetTileCacheFolder(source);
            appData = appData.Trim();
            if (string.IsNullOrEmpty(appData) || string.IsNullOrWhiteSpace(appData) || appData.Length == 0)
            {
                string err = string.Format(".FileSave[1] ... Could not save the attribution file for '{0}'. The '{0}' tile-cache folder is undefined (length {1}).", source, appData.Length);
                ClassErrors.Write("Error0483", "ClassAttribution", err);
                return false;
            }

            if (!Directory.Exists(appData))
            {
                try
                {
                    Directory.CreateDirectory(appData);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0484", "ClassAttribution", string.Format(".FileSave ... Could not create the '{0}' attribution folder.\r\nFolder: '{1}'\r\n{2}", source, appData, ex.Message));
                    return false;
                }
            }
            // The file name repeats the source name, matching the name that FileOpen looks for.
            string pathname = string.Format("{0}\\{1}.attribution", appData, source);
            return SaveAttributionFile(pathname);
        }

        /// <summary>
        /// Writes &lt;source&gt;, &lt;url&gt;, then a &lt;chart&gt; or &lt;satellite&gt; element
        /// carrying the "servers" and "cmd" attributes, then &lt;flipy&gt; only when flipY is set;
        /// the flag is cleared only after every write succeeds.
        /// </summary>
        private bool SaveAttributionFile(string pathname)
        {
            XmlWriter writer;

            // Fragment conformance allows several top-level elements with no single root, which is
            // the shape ReadAttributionFile expects.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IndentChars = ("  "),
                Indent = true
            };
            try
            {
                writer = XmlWriter.Create(pathname, settings);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0485", "ClassAttribution", string.Format(".FileSave ... Could not save the source: '{0}'\r\n{1}\r\nNote: The existing file might be incorrectly marked as 'Readonly'.", pathname, ex.Message));
                return false;
            }


            try
            {
                if (string.IsNullOrWhiteSpace(source)) { return false; }
                writer.WriteElementString("source", source);
                writer.WriteElementString("url", url);
                if (bChart)
                {
                    writer.WriteStartElement("chart");
                }
                else
                {
                    writer.WriteStartElement("satellite");
                }
                if (servers.Length > 0)
                {
                    string sServers = "";
                    foreach (string server in servers)
                    {
                        // Blank entries at the start are replaced rather than joined, so ["a","b"]
                        // becomes "a,b" and ["", "a"] becomes "a".
                        if (string.IsNullOrWhiteSpace(sServers))
                        {
                            sServers = server;
                        }
                        else
                        {
                            sServers = sServers + "," + server;
                        }
                    }
                    writer.WriteAttributeString("servers", sServers);
                }
                else
                {
                    writer.WriteAttributeString("servers", ""); // no 'servers' defined by user
                }
                writer.WriteAttributeString("cmd", cmd);
                writer.WriteEndElement(); // chart or satellite
                // The element's presence alone marks the flag; the reader sets flipY to true when
                // it sees it and ignores any content.
                if (flipY)
                {
                    writer.WriteStartElement("flipy");
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0486", "ClassAttribution", string.Format(".FileSave ... write failed: '{0}'\r\n{1}", pathname, ex.Message));
                writer.Close();
                return false;
            }
            modified = false;
            writer.Close();
            return true;
        }

        /// <summary>
        /// Fields are only overwritten by elements that are present, and flipY is never reset to
        /// false here, so values set before the call stay in place when the file omits them.
        /// </summary>
        private bool ReadAttributionFile(string pathname)
        {
            // Fragment conformance matches the root-less layout that SaveAttributionFile writes;
            // ignoring whitespace and comments keeps the loop on elements.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            XmlReader reader;
            try
            {
                reader = XmlReader.Create(pathname, settings);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0487", "ClassAttribution", string.Format(".FileOpen: Could not open the file\r\n{0}\r\n{1}", pathname, ex.Message));
                return false;
            }
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    // Element names are compared in upper case, so <FlipY> and <flipy> are treated
                    // the same; attribute names are compared in lower case below.
                    string xmlKey = reader.Name.ToUpper();
                    // <source>OpenStreetMap</source>
                    if (xmlKey == "SOURCE")
                    {
                        // A file written for another source is rejected before any later element
                        // can overwrite this object's fields, though elements read earlier stay
                        // applied.
                        string sourceFile = reader.ReadString(); // source
                        if (sourceFile != source)
                        {
                            ClassErrors.Write("Error0488", "ClassAttribution", string.Format(".FileOpen: invalid source file\r\nRequested source \"{0}\" but file contains \"{1}\" in\r\nFile: {2}", source, sourceFile, pathname));
                            reader.Close();
                            return false;
                        }
                    }
                    else if (xmlKey == "FLIPY")
                    {
                        flipY = true;
                    }
                    else if (xmlKey == "URL")
                    {
                        url = reader.ReadString();
                    }
                    // <chart servers="a.tile.openstreetmap.org,b.tile.openstreetmap.org,c.tile.openstreetmap.org"/>
                    else if ((xmlKey == "CHART") || (xmlKey == "SATELLITE"))
                    {
                        if (xmlKey == "CHART") { bChart = true; }
                        else { bChart = false; }
                        if (reader.HasAttributes)
                        {
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name.ToLower() == "servers")
                                {
                                    string sServers = reader.Value;
                                    // For example, "a.x,b.x" becomes ["a.x","b.x"].
                                    servers = GetServers(sServers);
                                }
                                else if (reader.Name.ToLower() == "cmd")
                                {
                                    cmd = reader.Value;
                                }
                            }
                        }
                        // This returns the reader from the attribute nodes to the element, so the
                        // next Read continues with the following node.
                        reader.MoveToElement(); // chart or satellite
                    }
                }
            }
            // A fresh load matches the disk, so nothing is pending for FileSave.
            modified = false;
            reader.Close();
            return true;
        }

        /// <summary>
        /// Splits on every comma without trimming. "a,,b" gives ["a","","b"], "a," gives ["a"]
        /// because the loop stops once the rest is blank, and null or blank input gives an empty
        /// array.
        /// </summary>
        public static string[] GetServers(string items)
        {
            List<string> list = new List<string>();
            while (!string.IsNullOrWhiteSpace(items))
            {
                int index = items.IndexOf(',');
                if (index < 0)
                {
                    list.Add(items);
                    items = "";
                }
                else
                {
                    string part = items.Substring(0, index);
                    // The rest after the comma becomes the new input, so each pass removes exactly
                    // one entry.
                    items = items.Substring(index + 1);
                    list.Add(part);
                }
            }
            string[] retval = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                retval[i] = list[i];
            }
            return retval;
        }

    }
}
