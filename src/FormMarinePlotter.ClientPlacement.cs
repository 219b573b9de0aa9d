/*
 * Saves and restores the window placement and map view of a non-host plotter instance as one XML
 * element whose attributes carry every value. SaveClientPlacement writes the position, size, map
 * center, scale and several toggle states. LoadClientPlacement reads them back, checks the size
 * and scale, and applies the toggles and window bounds itself. It then hands the center and scale
 * back to the caller through ref parameters. Both methods use the path from
 * GetClientSettingsFilePath and do nothing when it is blank. Load assigns the ref arguments only
 * on success, so on any early return the caller keeps its own defaults.
 */
using ShapefileLib;
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;

using Ionic.Zip;
using static Ionic.Zip.ZipFile;
using System.Drawing.Imaging;
using System.Linq;
using System.Globalization;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Writes the placement file. Failures to create or write the file are shown in a message
        /// box and swallowed rather than thrown.
        /// </summary>
        void SaveClientPlacement()
        {
            string settingsFile = GetClientSettingsFilePath();
            if (string.IsNullOrWhiteSpace(settingsFile))
                return;

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";

            XmlWriter writer;
            try
            {
                // XmlWriter.Create overwrites any existing file at this path.
                writer = XmlWriter.Create(settingsFile, settings);
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, $"Could not create the file:\r\n\r\n{settingsFile}\r\n\r\n{exception.Message}",
                    "Could not save the MarinePlotter COPY settings");
                return;
            }

            double clat = MP.GetCenterLat();
            double clon = MP.GetCenterLon();
            float scale = MP.GetScale();

            bool AISenabled = ClassAIS.BEnabled;
            bool GPSenabled = ClassGPS.BEnabled;
            // Following is saved as true only when both following menu items are checked, which
            // matches the loader setting both items when it reads true.
            bool bfollowing = menuDisplayFollowingVesselEnabled.Checked && menuDisplayFollowingVesselCentered.Checked;

            try
            {
                writer.WriteStartElement("MarinePlotter_COPY_Placement");
                writer.WriteAttributeString("x", Location.X.ToString());
                writer.WriteAttributeString("y", Location.Y.ToString());
                writer.WriteAttributeString("w", Size.Width.ToString());
                writer.WriteAttributeString("h", Size.Height.ToString());
                // Invariant culture with F6 keeps a period as the decimal separator, which the
                // loader's ReadContentAsDouble expects whatever the locale; for example 12.3456789
                // is stored as "12.345679".
                writer.WriteAttributeString("lat", clat.ToString("F6", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("lon", clon.ToString("F6", CultureInfo.InvariantCulture));
                writer.WriteAttributeString("scale", scale.ToString("F1", CultureInfo.InvariantCulture));
                // Booleans are written as "True" or "False"; the loader upper-cases before
                // comparing, so either spelling reads back.
                writer.WriteAttributeString("viewonly", menuViewOnly.Checked.ToString());
                writer.WriteAttributeString("topmost", menuTopMost.Checked.ToString());
                writer.WriteAttributeString("ais", AISenabled.ToString());
                writer.WriteAttributeString("gps", GPSenabled.ToString());
                writer.WriteAttributeString("following", bfollowing.ToString());
                writer.WriteEndElement();
                writer.Flush();
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, $"Could not write the file:\r\n\r\n{settingsFile}\r\n\r\n{exception.Message}",
                    "Could not save the MarinePlotter COPY settings");
            }

            // Close also runs after a write failure, so the file handle is released either way.
            writer.Close();
        }

        /// <summary>
        /// Returns true only when the file was read and passed validation; only then are the
        /// window, the toggles and the three ref values updated.
        /// </summary>
        bool LoadClientPlacement(ref double clat, ref double clon, ref float scale)
        {
            // The host instance does not restore from this file.
            if (ThisIsHost())
                return false;

            string settingsFile = GetClientSettingsFilePath();
            if (string.IsNullOrWhiteSpace(settingsFile))
                return false;

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;
            settings.IgnoreComments = true;

            XmlReader reader;
            try
            {
                reader = XmlReader.Create(settingsFile, settings);
            }
            catch (Exception exception)
            {
                // Failures whose message contains "could not find" are ignored, so a run with no
                // file returns false quietly, while other open errors are shown.
                if (!exception.Message.ToLower().Contains("could not find"))
                {
                    MessageBox.Show(this, $"MarinePlotter COPY placment file:\r\n\r\n{settingsFile}\r\n\r\n{exception.Message}",
                        "Could not open the MarinePlotter COPY settings");
                }
                return false;
            }

            // W and H start at 0, so a file missing either attribute is rejected by the check
            // below.
            int X = -1;
            int Y = -1;
            int W = 0;
            int H = 0;
            double LAT = 0.0;
            double LON = 0.0;
            float SCALE = 0.0f;

            bool VIEWONLY = false;
            bool TOPMOST = false;
            bool AIS = false;
            bool GPS = false;
            bool FOLLOWING = false;

            try
            {
            while (reader.Read())
            {
                // Any element with this name and attributes is read, and if several appear, later
                // values overwrite earlier ones.
                if ((reader.Name == "MarinePlotter_COPY_Placement") && reader.HasAttributes)
                {
                    while (reader.MoveToNextAttribute())
                    {
                        // Upper-casing the name makes matching ignore case, so "lat", "Lat" and
                        // "LAT" all fill LAT.
                        string name = reader.Name.ToUpper();
                        // ReadContentAsInt and ReadContentAsDouble parse by XML rules and throw on
                        // malformed text; the outer catch then rejects the whole file.
                        if (name == "X")
                            X = reader.ReadContentAsInt();
                        else if (name == "Y")
                            Y = reader.ReadContentAsInt();
                        else if (name == "W")
                            W = reader.ReadContentAsInt();
                        else if (name == "H")
                            H = reader.ReadContentAsInt();
                        else if (name == "LAT")
                            LAT = reader.ReadContentAsDouble();
                        else if (name == "LON")
                            LON = reader.ReadContentAsDouble();
                        else if (name == "SCALE")
                            SCALE = (float)reader.ReadContentAsDouble();
                        else if (name == "VIEWONLY")
                        {
                            try
                            {
                                // The text is compared rather than parsed, so any value other than
                                // a case-insensitive "true" counts as false instead of raising an
                                // error.
                                VIEWONLY = (reader.Value.ToUpper() == "TRUE");
                            }
                            catch (Exception) { }
                        }
                        else if (name == "TOPMOST")
                        {
                            try
                            {
                                TOPMOST = (reader.Value.ToUpper() == "TRUE");
                            }
                            catch (Exception) { }
                        }
                        else if (name == "AIS")
                        {
                            try
                            {
                                AIS = (reader.Value.ToUpper() == "TRUE");
                            }
                            catch (Exception) { }
                        }
                        else if (name == "GPS")
                        {
                            try
                            {
                                GPS = (reader.Value.ToUpper() == "TRUE");
                            }
                            catch (Exception) { }
                        }
                        else if (name == "FOLLOWING")
                        {
                            try
                            {
                                FOLLOWING = (reader.Value.ToUpper() == "TRUE");
                            }
                            catch (Exception) { }
                        }
                    }
                    // Moves the reader from the last attribute back to its element so the next
                    // Read continues from there.
                    reader.MoveToElement();
                }
            }
            }
            catch (Exception exception)
            {
                reader.Close();
                MessageBox.Show(this, $"MarinePlotter COPY placment file:\r\n\r\n{settingsFile}\r\n\r\n{exception.Message}",
                    "Could not read the MarinePlotter COPY settings");
                return false;
            }
            reader.Close();

            // Zero width or height, or a scale outside 0 to 20, rejects the file; for example
            // scale 25.0 fails while scale 0.0 passes.
            if ((W == 0) || (H == 0) || (SCALE < 0.0f) || (SCALE > 20.0f))
            {
                MessageBox.Show(this, $"Invalid MarinePlotter COPY settings:\r\n" +
                    $"Location ({X},{Y})\r\n" +
                    $"Size ({W},{H})\r\n\r\n" +
                    $"Center ({LAT:F6},{LON:F6})\r\n" +
                    $"Scale {SCALE:F1}\r\n" +
                    $"In file:\r\n\r\n{settingsFile}",
                    "Could not use the MarinePlotter COPY settings");
                return false;
            }

            // Each toggle is applied only when its value is true; a false value leaves the form's
            // current state as it is rather than switching the feature off.
            if (VIEWONLY)
            {
                menuViewOnly.Checked = VIEWONLY;
                SetViewOnly(VIEWONLY);
            }

            if (TOPMOST)
            {
                menuTopMost.Checked = TOPMOST;
                TopMost = TOPMOST;
            }

            // A saved AIS or GPS state of true calls OpenHost on the matching form.
            if (AIS)
                ClassForms.formAIS.OpenHost();

            if (GPS)
                ClassForms.formGPS.OpenHost();

            if (FOLLOWING)
            {
                menuDisplayFollowingVesselCentered.Checked = true;
                menuDisplayFollowingVesselEnabled.Checked = true;
                SetFollowing(true, false);
            }

            Size DefaultSize = new Size(W, H);
            // GetValidFormLocation can change the size through its ref argument, so Size is taken
            // from DefaultSize only after that call.
            Location = ClassForms.GetValidFormLocation(new Point(X, Y), ref DefaultSize, true);
            Size = DefaultSize;

            // The center and scale are passed back to the caller rather than applied to the map
            // here.
            clat = LAT;
            clon = LON;
            scale = SCALE;

            return true;
        }
    }
}
