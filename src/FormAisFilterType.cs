/*
 * Shows AIS vessel type labels in a grid, each row with a plot check box and a minimum separation
 * alarm in meters. Other code asks CanDraw whether a type is plotted and GetMinimumSeparation for
 * its alarm distance. Loading fills the grid with a fixed label list, then values from an XML file
 * in the data folder overwrite matching rows. Valid whole-number edits are passed to the global
 * filter form and mark the form modified, so the final close can ask to write the XML back. A user
 * close only hides the window, and the form location is saved on a host but never on a client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MarinePlotter
{
    /// <summary>
    /// Cells are read both by column name and by index: 0 is the check box, 1 the alarm text and 2
    /// the type label, matching the AddRange order in InitializeComponent.
    /// </summary>
    public class FormAisFilterType : Form
    {
        public FormAisFilterType()
        {
            InitializeComponent();
            // The owner is the main form, which Form_Closing reactivates after hiding this window.
            this.Owner = ClassForms.formMarinePlotter;
            // Restores the window location and rebuilds the grid from the fixed list and the XML
            // file.
            this.LoadFormSettings();
        }

        #region Properties and Methods
        /// <summary>
        /// Only the host upgrades and saves the stored settings. Every instance then reloads them,
        /// which also rebuilds the grid and drops any alarm edits not yet written to the XML.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }
            this.LoadFormSettings();
        }

        /// <summary>
        /// True when any checked row's type text is a substring of the given type, so a short row
        /// such as "Cargo" also enables every longer cargo label. The empty first row stands for
        /// vessels with no type only. Cells are cast directly, so a null cell value throws.
        /// </summary>
        public bool CanDraw(string type)
        {
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                string rowType = (string)row.Cells["ColumnType"].Value;
                // Unchecked rows fail before the type test. For example, with a checked "Tanker"
                // row, "Tanker, Hazardous category A" returns true. The comparison is
                // case-sensitive.
                if ((bool)row.Cells["ColumnX"].Value && (rowType == "" ? type == "" : type.Contains(rowType)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Exact, case-sensitive label match. Only the first matching row is selected, and an
        /// unknown type leaves the selection as it was.
        /// </summary>
        public void SelectType(string type)
        {
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                if ((string)row.Cells["ColumnType"].Value == type)
                {
                    row.Selected = true;
                    return;
                }
            }
        }

        public uint GetMinimumSeparation(ClassAisVesselData vd)
        {
            // Check for global separation.
            uint meters = ClassForms.formAisFilter.GetMinimumSeparation(vd);
            // For example, a global value of 500 against a vessel minimum of 1000 returns 500 at
            // once, without reading the grid. A larger global value falls through to the per-type
            // lookup.
            if (meters <= vd.minimumSeparation)
            {
                return meters;
            }

            // The vessel type and each row label are both reduced by GetTypeName, so differently
            // worded labels of one category compare equal. For example, "Cargo, Hazardous category
            // B" and "cargo, hazardous category b" both become "cargo b".
            string type = this.GetTypeName(vd.type);
            bool matched = false;

            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                string typeName = (string)row.Cells["ColumnType"].Value;
                typeName = this.GetTypeName(typeName);
                // Several rows reduce to the same key, such as "Wing in ground" and "Wing in
                // ground (WIG)", which are both "wing". The earliest such row supplies the value.
                if (type == typeName)
                {
                    matched = true;
                    // The following is needed because "System.Convert.ToUint" does not work on the selected row, which has been cast to object.
                    // The DataGridView row may have been loaded using the .Add function, which doesn't create a string object. 
                    // Or the string may be loaded from the file by cast too, again without conversion to string object. 

                    string text = row.Cells["ColumnAlarm"].Value as string;

                    // Text such as "12.5", "" or "-5" makes ToUInt32 throw, so the default
                    // distance is returned.
                    if (text != null)
                    {
                        try
                        {
                            return System.Convert.ToUInt32(text);
                        }
                        catch (Exception err)
                        {
                            Console.WriteLine("ERROR: FormAisFilterType.GetMinimumSeparation[0] {0} ... {1}", type, err.Message);
                            // Leaving the loop, rather than continuing, means a later row with the
                            // same key is never tried.
                            break;
                        }
                    }

                    try
                    {
                        // Only a boxed uint unboxes here. A boxed int throws InvalidCastException
                        // and a null value throws NullReferenceException, and both lead to the
                        // default.
                        return (uint)row.Cells["ColumnAlarm"].Value;
                    }
                    catch (Exception err)
                    {
                        Console.WriteLine("ERROR: FormAisFilterType.GetMinimumSeparation[1] {0} ... {1}", type, err.Message);
                        break;
                    }
                }
            }
            // Reached when no row matched, or when the matched row's value could not be converted.
            Console.WriteLine("FormAisFilterType.GetMinimumSeparation ... type [{0}] not found.", type);

            const uint defaultSeparation = ClassAIS.DefaultMinimumSeparation;
            // An unknown type is appended as a new checked row with the default distance, so the
            // next call for the same type finds it instead of adding again. A type whose
            // conversion failed already has a row and is not appended again.
            if (!matched)
            {
                // The new row's label is the lowercased reduced key, not the vessel's original
                // text. For example, a type "Reserved" adds the row "reserved".
                dataGridView.Rows.Add(new object[] { true, defaultSeparation.ToString(), type });
            }

            return defaultSeparation;
        }
        #endregion

        #region Events
        /// <summary>
        /// EditMode is EditProgrammatically, so the grid never starts editing by itself. This
        /// handler toggles check boxes and opens the alarm cell for editing. Clicks on the
        /// read-only type column do nothing.
        /// </summary>
        private void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header has been selected.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Checked has been selected.
            if (e.ColumnIndex == 0)
            {
                // Casts the current value, so the check cell must already hold a bool, as every
                // row added in this form does.
                this.dataGridView.Rows[e.RowIndex].Cells[0].Value = !(bool)this.dataGridView.Rows[e.RowIndex].Cells[0].Value;
                return;
            }

            // 'Alarm' field has been selected, begin edit.
            if (e.ColumnIndex == 1)
            {
                this.dataGridView.BeginEdit(true);
                return;
            }
        }

        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Header or 'Checked' field is being validated, ignore.
            if ((e.RowIndex < 0) || (e.ColumnIndex != 1))
            {
                return;
            }

            // The pending text is read instead of Value, because Value still holds the old text
            // until validation ends.
            string text = (string)this.dataGridView.Rows[e.RowIndex].Cells[1].EditedFormattedValue;
            float distance;
            try
            {
                // Parsing as a float lets "12.5" pass this check. CellValidated later refuses to
                // forward it because it is not a whole number.
                distance = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception err)
            {
                Console.WriteLine("ERROR: FormAisFilterType.DataGridView_CellValidating ... {0}", err.Message);

                // e.Cancel is left false, so the edit is still committed. The red cell and "?"
                // error text are only a visual warning.
                dataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = System.Drawing.Color.Red;
                dataGridView.Rows[e.RowIndex].Cells[1].ErrorText = "?";
                return;
            }
            // Accepts values from 0 through 44448 inclusive. Anything outside that range is marked
            // the same way as unparsable text.
            if ((distance < 0f) || (distance > 44448f))
            {
                dataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = System.Drawing.Color.Red;
                dataGridView.Rows[e.RowIndex].Cells[1].ErrorText = "?";
                return;
            }
            // A valid value clears any earlier red mark on the cell.
            this.dataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = System.Drawing.Color.White;
            this.dataGridView.Rows[e.RowIndex].Cells[1].ErrorText = "";
        }

        private void DataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Header or 'Checked' field has been validated, ignore.
            if ((e.RowIndex < 0) || (e.ColumnIndex != 1))
            {
                return;
            }

            uint value;
            // Only whole non-negative numbers pass, e.g. "250". Text like "12.5" or "" returns
            // here, without updating the global form or marking the form modified, although the
            // cell keeps that text.
            if (!uint.TryParse((string)this.dataGridView.Rows[e.RowIndex].Cells[1].EditedFormattedValue, out value))
            {
                return;
            }
            string type = (string)this.dataGridView.Rows[e.RowIndex].Cells[2].Value;
            // The global form is addressed by the row's exact type label.
            ClassForms.formAisFilter.SetMinimumSeparation(type, value);
            // Makes SaveFormSettings ask whether to write the XML file.
            this.modified = true;
        }
        #endregion

        #region User Settings AIS XML
        /// <summary>
        /// Every row starts checked with the default distance, so check box states do not survive a
        /// reload. Row order matters: the empty first row stands for vessels with no type in
        /// CanDraw, and GetMinimumSeparation takes the first row for each reduced key.
        /// </summary>
        private void LoadAisSettings()
        {
            // ITU-R M.1371-5 Annex 8
            string defaultSeparation = ClassAIS.DefaultMinimumSeparation.ToString(); // default select no < 666 meters
            this.dataGridView.Rows.Clear();
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Not available (default)" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "WIG" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG)" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG), all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG), Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG), Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG), Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Wing in ground (WIG), Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Fishing" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Towing" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Towing: length exceeds 200m or breadth exceeds 25m" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Dredging or underwater ops" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Diving ops" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Military ops" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Sailing" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Pleasure Craft" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "HSC" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC)" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "High speed craft (HSC), No additional information" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Pilot Vessel" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Search and Rescue vessel" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tug" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Port Tender" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Anti-pollution equipment" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Law Enforcement" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Spare - Local Vessel" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Medical Transport" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Noncombatant ship according to RR Resolution No. 18" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Passenger, No additional information" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Cargo, No additional information" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Tanker, No additional information" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, all ships of this type" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, Hazardous category A" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, Hazardous category B" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, Hazardous category C" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, Hazardous category D" });
            this.dataGridView.Rows.Add(new object[] { true, defaultSeparation, "Other Type, no additional information" });
            string pathname = this.GetAisSettingsPathname();
            // When the folder or the file is missing, the grid keeps only the defaults.
            if (string.IsNullOrWhiteSpace(pathname) || (!System.IO.File.Exists(pathname)))
            {
                return;
            }
            // Fragment conformance accepts several top-level "ais" elements without a root
            // element, which is the shape SaveAisSettings writes.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            try
            {
                using (XmlReader reader = XmlReader.Create(pathname, settings))
                {
                    while (reader.Read())
                    {
                        // Element names are matched case-insensitively. Text nodes and other
                        // elements are skipped.
                        if (reader.Name.ToLower() != "ais")
                        {
                            continue;
                        }

                        string type = "";
                        string value = "";
                        // An end tag named "ais" has no attributes, so this check keeps it from
                        // being treated as an entry. A missing "min" or "type" attribute stays "".
                        if (reader.HasAttributes)
                        {
                            while (reader.MoveToNextAttribute())
                            {
                                if (reader.Name.ToLower() == "min")
                                {
                                    value = reader.Value;
                                }
                                else if (reader.Name.ToLower() == "type")
                                {
                                    type = reader.Value;
                                }
                            }
                            // Returns the reader from the attributes to the element, so the next
                            // Read continues from there.
                            reader.MoveToElement();

                            // File values are stored as text without range checks. An entry whose
                            // type has no row, such as a row appended by GetMinimumSeparation, is
                            // ignored.
                            SetMinimumSeparation(type, value);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // A malformed file is logged, and the rows set before the error keep their values.
                ClassErrors.Write("Error0844", "FormAisFilterType",
                    string.Format(".ERROR: FormAisFilterType.LoadAisSettings ... \r\n{0}\r\n{1}", pathname, err.Message));
            }
        }

        /// <summary>
        /// Writes one "ais" element per grid row, in grid order, holding only the alarm text and
        /// the type label. Check box states are never written.
        /// </summary>
        private void SaveAisSettings()
        {
            string pathname = this.GetAisSettingsPathname();
            if (string.IsNullOrWhiteSpace(pathname))
            {
                return;
            }
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IndentChars = "  ",
                Indent = true,
            };
            string type;
            string value;
            // XmlWriter.Create replaces any existing file. There is no catch here, so a write
            // error reaches the caller.
            using (XmlWriter writer = XmlWriter.Create(pathname, settings))
            {
                foreach (DataGridViewRow row in this.dataGridView.Rows)
                {
                    value = (string)row.Cells[1].Value;
                    type = (string)row.Cells[2].Value;

                    writer.WriteStartElement("ais");
                    writer.WriteAttributeString("min", value);
                    writer.WriteAttributeString("type", type);
                    writer.WriteEndElement();
                }
            } // using
            this.modified = false;
        }

        /// <summary>
        /// Returns "" when the data folder is missing, so load and save both do nothing.
        /// </summary>
        private string GetAisSettingsPathname()
        {
            string folder = ClassRegistry.GetMarinePlotterDataFolder();
            if (string.IsNullOrWhiteSpace(folder) || (!System.IO.Directory.Exists(folder)))
            {
                return "";
            }
            return folder + @"\AisAlarmSettings.xml";
        }

        /// <summary>
        /// Updates only the first row whose label matches exactly and case-sensitively. An unknown
        /// type is silently ignored.
        /// </summary>
        private void SetMinimumSeparation(string type, string value)
        {
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                if (type == (string)row.Cells[2].Value)
                {
                    row.Cells[1].Value = value;
                    return;
                }
            }
        }
        /// <summary>
        /// Lowercases the label and, for six families, collapses it to a family key plus an
        /// optional subcategory. Families are tested in this order and the first hit wins, and "all
        /// ships" is tested before the categories. For example, "Cargo, Hazardous category A"
        /// becomes "cargo a". The keys are only compared with each other, so their exact spelling
        /// needs only to stay consistent. A null type throws at ToLower.
        /// </summary>
        private string GetTypeName(string type)
        {
            type = type.ToLower();

            // WIG
            if (type.Contains("wing"))
            {
                if (type.Contains("all ships"))
                {
                    return "wing all";
                }
                else if (type.Contains("category a"))
                {
                    return "wing a";
                }
                else if (type.Contains("category b"))
                {
                    return "wing b";
                }
                else if (type.Contains("category c"))
                {
                    return "wing c";
                }
                else if (type.Contains("category d"))
                {
                    return "wing d";
                }
                // The WIG family has no "no additional" case, so such a label becomes "wing".
                return "wing";
            }

            // HSC 
            if (type.Contains("high speed"))
            {
                if (type.Contains("all ships"))
                {
                    return "high all";
                }
                else if (type.Contains("category a"))
                {
                    return "high a";
                }
                else if (type.Contains("category b"))
                {
                    return "high b";
                }
                else if (type.Contains("category c"))
                {
                    return "high c";
                }
                else if (type.Contains("category d"))
                {
                    return "high d";
                }
                else if (type.Contains("no additional"))
                {
                    return "high no";
                }
                return "high";
            }

            // Passenger
            if (type.Contains("passenger"))
            {
                if (type.Contains("all ships"))
                {
                    return "passengerall";
                }
                else if (type.Contains("category a"))
                {
                    return "passengera";
                }
                else if (type.Contains("category b"))
                {
                    return "passengerb";
                }
                else if (type.Contains("category c"))
                {
                    return "passengerc";
                }
                else if (type.Contains("category d"))
                {
                    return "passengerd";
                }
                else if (type.Contains("no additional"))
                {
                    return "passengerno";
                }
                return "passenger";
            }

            // Cargo
            if (type.Contains("cargo"))
            {
                if (type.Contains("all ships"))
                {
                    return "cargo all";
                }
                else if (type.Contains("category a"))
                {
                    return "cargo a";
                }
                else if (type.Contains("category b"))
                {
                    return "cargo b";
                }
                else if (type.Contains("category c"))
                {
                    return "cargo c";
                }
                else if (type.Contains("category d"))
                {
                    return "cargo d";
                }
                else if (type.Contains("no additional"))
                {
                    return "cargo no";
                }
                return "cargo";
            }

            // Tanker
            if (type.Contains("tanker"))
            {
                if (type.Contains("all ships"))
                {
                    return "tanker all";
                }
                else if (type.Contains("category a"))
                {
                    return "tanker a";
                }
                else if (type.Contains("category b"))
                {
                    return "tanker b";
                }
                else if (type.Contains("category c"))
                {
                    return "tanker c";
                }
                else if (type.Contains("category d"))
                {
                    return "tanker d";
                }
                else if (type.Contains("no additional"))
                {
                    return "tanker no";
                }
                return "tanker";
            }

            // Other
            if (type.Contains("other type"))
            {
                if (type.Contains("all ships"))
                {
                    return "other all";
                }
                else if (type.Contains("category a"))
                {
                    return "other a";
                }
                else if (type.Contains("category b"))
                {
                    return "other b";
                }
                else if (type.Contains("category c"))
                {
                    return "other c";
                }
                else if (type.Contains("category d"))
                {
                    return "other d";
                }
                else if (type.Contains("no additional"))
                {
                    return "other no";
                }
                return "other";
            }

            // Other labels come back only lowercased, e.g. "Fishing" becomes "fishing" and "HSC"
            // becomes "hsc", because "hsc" does not contain "high speed".
            return type;
        }
        #endregion

        #region Events
        /// <summary>
        /// bChecked starts true, so the first click unchecks every row and the next checks them all
        /// again, whatever mix the rows held. The modified flag is not set, since check states are
        /// never saved.
        /// </summary>
        private void Button_Toggle(object sender, EventArgs e)
        {
            this.bChecked = !this.bChecked;
            foreach (DataGridViewRow row in this.dataGridView.Rows)
            {
                row.Cells[0].Value = this.bChecked;
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// Reload discards setting values held in memory before the location is read. The grid is
        /// then rebuilt, so unsaved grid edits are lost.
        /// </summary>
        private void LoadFormSettings()
        {
            this.formSettings.Reload();
            this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, this.Size, true);

            LoadAisSettings();
        }

        private void SaveFormSettings()
        {
            // A client returns before the prompt, so modified stays set and nothing is written.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            { // Don't save anything.
                return;
            }

            // Restoring the normal state first means the stored location is the normal window
            // position rather than a minimized or maximized one.
            this.WindowState = FormWindowState.Normal;

            if (this.modified)
            {
                // Answering No leaves the XML file unchanged, but the location is still saved
                // below.
                if (MessageBox.Show(this, "Do you want to save the changes?", "The AIS Filter Type settings have changed", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    SaveAisSettings();
                }
            }

            this.formSettings.FormLocation = this.Location;
            this.formSettings.Save();
            this.modified = false;
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // The Close button is also the CancelButton, so Escape ends up here too. Form_Closing
            // turns this close into a hide.
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The help window is closed on every close attempt, including the ones cancelled
            // below.
            ClassHelp.Close(this, "");
            // A close for any reason other than a user close proceeds without SaveFormSettings.
            if (this.finalClose || (e.CloseReason != CloseReason.UserClosing))
            {
                return;
            }
            // A user close only hides the form so its grid and settings live on; the real close goes
            // through FormFinalClose.
            e.Cancel = true;
            this.Hide();
            if (this.Owner != null)
            {
                Owner.Activate();
            }
            else
            {
                Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }
        #endregion

        #region Shutdown
        public void FormFinalClose()
        {
            // Settings are saved first, then the flag lets Form_Closing allow the close that follows.
            this.SaveFormSettings();
            this.finalClose = true;
            Close();
        }

        /// <summary>
        /// The components container owns the ToolTip, so disposing it releases the tooltip as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// The column order set here fixes the cell indexes 0, 1 and 2 used throughout the form.
        /// AllowUserToAddRows is false, so there is no new-row placeholder whose null cells would
        /// break the casts in CanDraw and the other row loops. MaxInputLength limits alarm text to
        /// 10 characters, and the type column is read-only.
        /// </summary>
        private void InitializeComponent()
        {
            this.Padding = new Padding(2);
            this.components = new Container();
            this.buttonClose = new Button();
            this.toolTip = new ToolTip(this.components);
            this.buttonToggle = new Button();
            this.label1 = new Label();
            this.dataGridView = new DataGridView();
            this.ColumnX = new DataGridViewCheckBoxColumn();
            this.ColumnAlarm = new DataGridViewTextBoxColumn();
            this.ColumnType = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            base.SuspendLayout();
            this.buttonClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(532, 548);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(51, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += this.Form_Close;
            this.buttonToggle.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this.buttonToggle.Location = new Point(12, 548);
            this.buttonToggle.Name = "buttonToggle";
            this.buttonToggle.Size = new Size(54, 23);
            this.buttonToggle.TabIndex = 3;
            this.buttonToggle.Text = @"&Toggle";
            this.toolTip.SetToolTip(this.buttonToggle, "Close the form");
            this.buttonToggle.UseVisualStyleBackColor = true;
            this.buttonToggle.Click += this.Button_Toggle;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(9, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(252, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = @"&Display checked items and type minimum separation";
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
            this.dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnAlarm,
            this.ColumnType});
            this.dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dataGridView.Location = new Point(12, 31);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dataGridView.Size = new Size(571, 508);
            this.dataGridView.TabIndex = 2;
            this.dataGridView.CellContentClick += this.DataGridView_CellContentClick;
            this.dataGridView.CellValidated += this.DataGridView_CellValidated;
            this.dataGridView.CellValidating += this.DataGridView_CellValidating;
            this.ColumnX.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25f;
            this.ColumnX.HeaderText = @" X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.Resizable = DataGridViewTriState.True;
            this.ColumnX.Resizable = DataGridViewTriState.True;
            this.ColumnX.ToolTipText = "If checked, item is plotted";
            this.ColumnX.Width = 25;
            this.ColumnAlarm.FillWeight = 45f;
            this.ColumnAlarm.HeaderText = @"Alarm";
            this.ColumnAlarm.MaxInputLength = 10;
            this.ColumnAlarm.MinimumWidth = 45;
            this.ColumnAlarm.Name = "ColumnAlarm";
            this.ColumnAlarm.Resizable = DataGridViewTriState.True;
            this.ColumnAlarm.ToolTipText = "Minimum separation in meters";
            this.ColumnAlarm.Width = 45;
            this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnType.HeaderText = @"Type";
            this.ColumnType.MinimumWidth = 512;
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.ToolTipText = "AIS target type";
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            base.CancelButton = this.buttonClose;
            base.ClientSize = new Size(595, 578);
            base.Controls.Add(this.dataGridView);
            base.Controls.Add(this.buttonToggle);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.buttonClose);
            base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 300);
            base.Name = "FormAisFilterType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = @" AIS Vessel Type Filter";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            base.FormClosing += this.Form_Closing;
            base.Load += this.Form_Load;
            base.HelpRequested += this.Help_Requested;
            ((ISupportInitialize)this.dataGridView).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        #endregion

        #region Private
        /// <summary>
        /// Holds the state that the next toggle applies to all rows. It is not updated when single
        /// rows are clicked.
        /// </summary>
        private bool bChecked = true;

        /// <summary>
        /// Set by CellValidated and cleared after a save. It decides whether closing asks to save.
        /// </summary>
        private bool modified;
        /// <summary>
        /// Set only by FormFinalClose, so that Form_Closing stops turning closes into hides.
        /// </summary>
        private bool finalClose;
        /// <summary>
        /// Holds only the form location, stored per user.
        /// </summary>
        protected FormAisFilterType.Settings formSettings = new FormAisFilterType.Settings();

        private IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private Label label1;
        private Button buttonToggle;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnAlarm;
        private DataGridViewTextBoxColumn ColumnType;
        #endregion

        #region Settings
        /// <summary>
        /// User settings, for external use.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue(@"-1, -1")]
            public Point FormLocation
            {
                // The "-1, -1" default is read on first load and passed as-is to
                // GetValidFormLocation.
                get { return ((Point)this["FormLocation"]); }
                set { this["FormLocation"] = (value); }
            }
        }
        #endregion
    }
}
