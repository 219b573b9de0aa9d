/*
 * Holds the AIS simulator scenario as a map from MMSI to target and stores it as a CSV file of 16
 * fields per line. New, Open and Close call ShouldSave first, and every file command goes through
 * the private Load, Save and Clear. Each of those commands sets fileName, IsNew, IsOpen and
 * Modified. Load parses the whole file into temporary records before it clears anything, then
 * copies each target onto the record ClassAIS.GetVesselData returns, so Items and ClassAIS share
 * the same objects. Started passes its value on to ClassAIS.bSimulating and to the main form's
 * status.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The AIS simulator scenario: its targets keyed by MMSI and the CSV file they are kept in.
    /// Each target's data is the record ClassAIS holds for that MMSI, so FormAisSimulator moves the
    /// very target that is drawn and alarmed.
    /// </summary>
    public static class ClassAisSimulator
    {
        /// <summary>
        /// Load treats any line whose first field is MMSI as this header. The column order must
        /// match the field indexes used in Save and in Load.
        /// </summary>
        private const string header = "MMSI,Name,Type,Latitude,Longitude,SOG,COG,Bow,Stern,Port,Starboard,Draft,Simulate,Route,Tail,RoutePoints";
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;
        /// <summary>
        /// Empty when no file is attached. FileReopen then returns false and FileSave falls through
        /// to the SaveAs dialog.
        /// </summary>
        private static string fileName = "";
        private static bool started = false;

        /// <summary>
        /// Keyed by the MMSI text as trimmed in Load. Save writes the lines in this key order.
        /// </summary>
        public static SortedDictionary<string, ClassAisSimulatorVessel> Items = new SortedDictionary<string, ClassAisSimulatorVessel>();

        /// <summary>
        /// A scenario made with FileNew and not saved to a file yet.
        /// </summary>
        public static bool IsNew { get; private set; } = false;

        /// <summary>
        /// A scenario read from, or saved to, a file.
        /// </summary>
        public static bool IsOpen { get; private set; } = false;

        /// <summary>
        /// Every file command that succeeds clears this flag, and so does ShouldSave, whatever the
        /// user answers.
        /// </summary>
        public static bool Modified { get; set; } = false;

        /// <summary>
        /// Running the simulator is the AIS simulation the rest of the program shows as such.
        /// </summary>
        public static bool Started
        {
            get { return started; }
            set
            {
                // Each set goes to ClassAIS and to the main form status, even when the value has
                // not changed.
                started = value;
                ClassAIS.bSimulating = value;
                ClassForms.formMarinePlotter.SetSimulationStatus();
            }
        }

        public static void FileNew()
        {
            // ShouldSave must come before Clear. Clear empties Items, so a save made after it
            // would write a file with only the header.
            ShouldSave();
            Clear();
            fileName = "";
            IsNew = true;
            IsOpen = false;
            Modified = false;
        }

        public static bool FileOpen()
        {
            // The save prompt comes before the dialog. If the user then cancels, the scenario
            // stays but Modified is already false.
            ShouldSave();
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Open an AIS simulator scenario";
                dialog.Filter = "AIS simulator scenario (*.csv)|*.csv|All files (*.*)|*.*";
                string last = ClassRegistry.GetAisSimulatorFile();
                if (!string.IsNullOrWhiteSpace(last))
                {
                    // Only the folder of the last used file is preselected.
                    dialog.InitialDirectory = Path.GetDirectoryName(last);
                }
                if (dialog.ShowDialog(ClassForms.formAisSimulator) != DialogResult.OK)
                {
                    return false;
                }
                return Load(dialog.FileName);
            }
        }

        /// <summary>
        /// Reads the scenario file again, dropping changes not saved.
        /// </summary>
        public static bool FileReopen()
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                return false;
            }
            return Load(fileName);
        }

        /// <summary>
        /// Opens the scenario used last, when its file is still there.
        /// </summary>
        public static bool FileAutoOpen()
        {
            string pathname = ClassRegistry.GetAisSimulatorFile();
            // Checking that the file exists keeps a missing file from raising Load's error box at
            // startup.
            if (string.IsNullOrWhiteSpace(pathname) || !File.Exists(pathname))
            {
                return false;
            }
            return Load(pathname);
        }

        /// <summary>
        /// Closes the scenario; its targets leave the AIS picture.
        /// </summary>
        public static void FileClose()
        {
            ShouldSave();
            Clear();
            fileName = "";
            IsNew = false;
            IsOpen = false;
            Modified = false;
        }

        public static bool FileSave()
        {
            // A scenario made with FileNew has no file yet, so it goes to the SaveAs dialog.
            // Cancelling that dialog returns false.
            if (!IsOpen || string.IsNullOrWhiteSpace(fileName))
            {
                return SaveAs();
            }
            return Save(fileName);
        }

        public static void FileSaveAs()
        {
            SaveAs();
        }

        /// <summary>
        /// Offers to save a changed scenario; declining drops the changes.
        /// </summary>
        public static void ShouldSave()
        {
            if (!Modified)
            {
                return;
            }
            if (MessageBox.Show(ClassForms.formAisSimulator, "Do you want to save the changes?", "The AIS simulator scenario has changed",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // FileSave may open the SaveAs dialog. If the user cancels it or the write fails,
                // the flag below is still cleared.
                FileSave();
            }
            Modified = false;
        }

        private static bool SaveAs()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Save the AIS simulator scenario";
                dialog.Filter = "AIS simulator scenario (*.csv)|*.csv|All files (*.*)|*.*";
                // A name typed without an extension gets .csv added.
                dialog.DefaultExt = "csv";
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(fileName);
                    dialog.FileName = Path.GetFileName(fileName);
                }
                if (dialog.ShowDialog(ClassForms.formAisSimulator) != DialogResult.OK)
                {
                    return false;
                }
                return Save(dialog.FileName);
            }
        }

        /// <summary>
        /// One line per target; the route points are "lat lon" pairs separated by ';' in the last
        /// field. Numbers are written in the invariant culture.
        /// </summary>
        private static bool Save(string pathname)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(header);
            foreach (string mmsi in Items.Keys)
            {
                ClassAisSimulatorVessel item = Items[mmsi];
                ClassAisVesselData data = item.data;
                // The start of the route is where the target starts; a running target is saved
                // there, not where it has got to.
                ClassRoutePoint start = data.route.startPoint;
                // startPoint stays null until the route has been initialized. In that case the
                // present position and speed are written instead.
                double lat = start != null ? start.lat : data.lat;
                double lon = start != null ? start.lon : data.lon;
                float sog = start != null ? start.speed : data.sog;

                List<string> points = new List<string>();
                foreach (ClassRoutePoint point in data.route.points)
                {
                    // Six decimals is about 0.1 m of latitude. Example: 52.000000 4.100000.
                    points.Add(string.Format(invariant, "{0:F6} {1:F6}", point.lat, point.lon));
                }

                // Name and type are quoted so commas inside them survive. The bools are written as
                // True or False, which bool.Parse in Load reads back.
                text.AppendLine(string.Join(",", new string[] {
                    data.mmsi, Quote(data.name), Quote(data.type),
                    lat.ToString("F6", invariant), lon.ToString("F6", invariant),
                    sog.ToString("F1", invariant), data.cog.ToString("F1", invariant),
                    data.dimBow.ToString(invariant), data.dimStern.ToString(invariant),
                    data.dimPort.ToString(invariant), data.dimStarboard.ToString(invariant),
                    data.draft.ToString("F1", invariant),
                    item.Simulate.ToString(), data.drawRoute.ToString(), data.drawTail.ToString(),
                    string.Join(";", points) }));
            }

            try
            {
                // This overwrites an existing file.
                File.WriteAllText(pathname, text.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ClassForms.formAisSimulator, pathname + "\r\n\r\n" + ex.Message, "Could not save the AIS simulator scenario");
                return false;
            }

            // The state changes only after the write has succeeded. A failed save leaves the
            // scenario unsaved and marked as modified.
            fileName = pathname;
            IsNew = false;
            IsOpen = true;
            Modified = false;
            ClassRegistry.SetAisSimulatorFile(pathname);
            return true;
        }

        /// <summary>
        /// The whole file is read and checked before the current scenario is replaced, so a bad
        /// file leaves the open scenario as it was.
        /// </summary>
        private static bool Load(string pathname)
        {
            List<ClassAisVesselData> targets = new List<ClassAisVesselData>();
            // Kept in step with targets: entry i holds the Simulate column of targets[i].
            List<bool> simulate = new List<bool>();
            // Blank lines and the header are counted too, so the number in the error message is
            // the line number in the file.
            int lineNumber = 0;
            try
            {
                foreach (string line in File.ReadAllLines(pathname))
                {
                    lineNumber++;
                    if (string.IsNullOrWhiteSpace(line) || line.StartsWith("MMSI,", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    List<string> fields = Split(line);
                    // An unquoted comma in a field gives 17 fields, so the line is rejected.
                    if (fields.Count != 16 || string.IsNullOrWhiteSpace(fields[0]))
                    {
                        throw new FormatException("16 fields expected, the first one the MMSI.");
                    }

                    // This record only carries the parsed values and is not yet known to ClassAIS.
                    // Its route is a fresh empty one from the field initializer.
                    ClassAisVesselData data = new ClassAisVesselData
                    {
                        mmsi = fields[0].Trim(),
                        name = fields[1],
                        type = fields[2],
                        lat = double.Parse(fields[3], invariant),
                        lon = double.Parse(fields[4], invariant),
                        sog = float.Parse(fields[5], invariant),
                        cog = float.Parse(fields[6], invariant),
                        dimBow = uint.Parse(fields[7], invariant),
                        dimStern = uint.Parse(fields[8], invariant),
                        dimPort = uint.Parse(fields[9], invariant),
                        dimStarboard = uint.Parse(fields[10], invariant),
                        draft = float.Parse(fields[11], invariant),
                        drawRoute = bool.Parse(fields[13]),
                        drawTail = bool.Parse(fields[14])
                    };
                    foreach (string point in fields[15].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Lat is the first token and lon the last one, so extra spaces do no harm.
                        // Example: "52.1  4.2" splits into 52.1, an empty token and 4.2.
                        string[] latlon = point.Trim().Split(' ');
                        data.route.points.Add(new ClassAisSimulatorVesselRoutePoint(double.Parse(latlon[0], invariant), double.Parse(latlon[latlon.Length - 1], invariant)));
                    }
                    targets.Add(data);
                    // Any parse error on the line lands in the catch below, together with its line
                    // number.
                    simulate.Add(bool.Parse(fields[12]));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ClassForms.formAisSimulator, string.Format("{0}\r\n\r\nLine {1}: {2}", pathname, lineNumber, ex.Message), "Could not open the AIS simulator scenario");
                return false;
            }

            // Clearing only after the whole file has parsed is what keeps the open scenario intact
            // when the file is bad.
            Clear();
            for (int i = 0; i < targets.Count; i++)
            {
                ClassAisVesselData t = targets[i];
                // A target for which GetVesselData gives null is left out of the scenario without
                // a message.
                ClassAisVesselData data = ClassAIS.GetVesselData(t.mmsi);
                if (data == null)
                {
                    continue;
                }
                // The values are copied onto the shared record rather than replacing it, so
                // ClassAIS keeps drawing and alarming the same object.
                data.simulator = true;
                data.visible = simulate[i];
                data.sog = t.sog;
                data.cog = t.cog;
                data.dimBow = t.dimBow;
                data.dimStern = t.dimStern;
                data.dimPort = t.dimPort;
                data.dimStarboard = t.dimStarboard;
                data.draft = t.draft;
                data.drawRoute = t.drawRoute;
                data.drawTail = t.drawTail;
                data.route = t.route;
                // Position, name and type go through AddVesselData. The record's existing callsign
                // is passed back unchanged.
                ClassAIS.AddVesselData(t.mmsi, t.lat, t.lon);
                ClassAIS.AddVesselData(t.mmsi, data.callsign, t.name, t.type);
                // This comes after the position is set. With reset false, the loaded position and
                // SOG become startPoint. The COG is then pointed at the first route point, which
                // overrides the loaded COG whenever the route has points.
                data.route.Initialize(data, false);
                // If two lines share an MMSI, the later one overwrites both this entry and the
                // shared record.
                Items[t.mmsi] = new ClassAisSimulatorVessel { data = data, Simulate = simulate[i] };
            }

            fileName = pathname;
            IsNew = false;
            IsOpen = true;
            Modified = false;
            ClassRegistry.SetAisSimulatorFile(pathname);
            return true;
        }

        /// <summary>
        /// Takes the scenario's targets out of the AIS picture and empties the scenario.
        /// </summary>
        private static void Clear()
        {
            foreach (string mmsi in Items.Keys)
            {
                // Items is not changed inside the loop. It is emptied only afterwards, so the
                // enumeration stays valid.
                ClassAIS.Remove(mmsi);
                ClassForms.formAisFilter.RemoveVessel(mmsi);
            }
            Items.Clear();
        }

        private static string Quote(string text)
        {
            // Quotes are doubled and the text is wrapped in quotes. Example: Ab"c becomes "Ab""c".
            // Null is written as "".
            return "\"" + (text ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// Splits one CSV line; a field in double quotes may hold commas and doubled quotes.
        /// </summary>
        private static List<string> Split(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            // This is a two-state scan. Outside quotes, a quote opens quoting and a comma ends the
            // field. Inside quotes, a doubled quote adds one quote and a single quote closes
            // quoting. Example: "A, ""B""",x gives the fields A, "B" and x.
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            // The last field is always added. So an empty line gives one empty field, and "a,"
            // gives two fields.
            fields.Add(field.ToString());
            return fields;
        }
    }

    /// <summary>
    /// One target of the AIS simulator scenario; Simulate is its X column (moved and shown).
    /// </summary>
    public class ClassAisSimulatorVessel
    {
        public ClassAisVesselData data;
        public bool Simulate;
    }
}
