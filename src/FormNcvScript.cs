/*
 * Builds, edits, loads and saves an NCV script. The script is a grid of rows, each giving an
 * object acronym, type, category, priority and minimum tile level, plus a check box saying whether
 * the object is recorded. FileNew fills the grid from *.???Bin files under a bin-file folder,
 * MakeNcvScript from SCAMIN values tallied across .000 ENC cells, and FileOpen from a saved XML
 * script; ComputeLevels can then overwrite levels from a SCAMIN.xml file. Grid edits raise
 * modified, loads and saves clear it, and ShouldSave runs before the grid is replaced. Long scans
 * poll bTerminate, which Abort or closing sets. Okay copies the checked rows into ncvScript.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;

namespace MarinePlotter
{
    public partial class FormNcvScript : Form
    {
        /// <summary>
        /// Set by the Abort button or by confirming a close during a scan. MakeNcvScript and
        /// FileNew check it after each DoPendingEvents call and stop early. It is also passed by
        /// ref into the ENC loader. Each scan resets it to false when it starts, not when it ends.
        /// </summary>
        private bool bTerminate = false;
        /// <summary>
        /// True once the grid differs from the last loaded or saved file. ShouldSave prompts only
        /// while it is set, and FileOpen(string), FileSave(string) and ShouldSave itself clear it.
        /// </summary>
        private bool modified = false;

        /// <summary>
        /// Shared with the caller. Form_Load clears its two tables, ComputeLevels fills
        /// ObjectMinScaleTable through OpenSCAMIN, and Button_Okay refills AcronymTypeTable from
        /// the checked rows before closing with DialogResult.OK.
        /// </summary>
        public ClassNcvScript ncvScript;

        /// <summary>
        /// Each entry is half the one before. A scale s maps to level i when scaleTable[i + 1]
        /// &lt;= s &lt; scaleTable[i]; for example 50000 lies between 36111.91 (index 14) and
        /// 72223.82 (index 13), so it maps to level 13. A scale at or above index 0, or below index
        /// 19, matches no interval and keeps the default level 0.
        /// </summary>
        private readonly float[] scaleTable = new float[]  // The index is the level
        {
            5.9165754E+08F,  //  0
            2.9582877E+08F,  //  1
            1.4791438E+08F,  //  2
            7.395719E+07F,   //  3
            3.6978596E+07F,  //  4
            1.8489298E+07F,  //  5
            9.244649E+06F,   //  6
            4.6223245E+06F,  //  7
            2.3111622E+06F,  //  8
            1.1555811E+06F,  //  9
            577790.56F,      // 10
            288895.28F,      // 11
            144447.64F,      // 12
            72223.82F,       // 13
            36111.91F,       // 14
            18055.955F,      // 15
            9027.978F,       // 16
            4513.989F,       // 17
            2256.9944F,      // 18
            1128.4972F,      // 19
        };

        /// <summary>
        /// FileSave(string) writes this as the Version attribute. FileOpen(string) refuses any file
        /// whose version differs, so changing this value makes files written with the old value
        /// unreadable.
        /// </summary>
        private readonly string version = "1.0";

        /// <summary>
        /// Holds the last script path that Form_Load reopens, the bin-file folder, and the window
        /// bounds.
        /// </summary>
        protected FormNcvScript.Settings formSettings = new FormNcvScript.Settings();

        /// <summary>
        /// Applying the saved location and size here, before the form is shown, works because the
        /// designer sets StartPosition to Manual, so Location is honoured.
        /// </summary>
        public FormNcvScript(ClassNcvScript ncvScript)
        {
            InitializeComponent();

            // The form creates no script object of its own; it fills and reads back the caller's
            // instance.
            this.ncvScript = ncvScript;
            
            modified = false;
            LoadFormSettings();
        }
        /// <summary>
        /// Only flags bad ColumnLevel text by setting ErrorText to "error". It never sets e.Cancel,
        /// so the edit still commits, and DataGridView_CellEndEdit and Button_Okay do the
        /// enforcing. Accepted values are whole numbers from 0 to 20.
        /// </summary>
        private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Other columns pass through untouched; most of them are read-only in the designer.
            DataGridViewCell cell = dataGridView.Rows[ e.RowIndex ].Cells[ e.ColumnIndex ];
            
            if (cell.OwningColumn == dataGridView.Columns["ColumnLevel"])
            {
                // Clear any earlier mark first, so a corrected value loses its error.
                cell.ErrorText = "";

                if (cell.IsInEditMode)
                {
                    // While the cell is being edited, the typed text is only in
                    // EditedFormattedValue; Value still holds the previous level.
                    string newScale = ( string ) cell.EditedFormattedValue;

                    int level;
                    
                    try
                    {
                        // Non-numeric or overflowing text, such as "abc" or "99999999999", throws
                        // here and is marked as an error.
                        level = Convert.ToInt32( newScale );
                    }
                    catch (Exception)
                    {
                        cell.ErrorText = "error";
                        
                        return;
                    }

                    if ( level < 0 || level > 20)
                    {
                        cell.ErrorText = "error";
                    }
                }
            }
        }
        /// <summary>
        /// Runs after an edit commits. Text typed into ColumnLevel arrives as a string; a valid one
        /// such as "7" is replaced by the int 7, because FileSave(string) and Button_Okay cast this
        /// cell to int. Invalid text stays a string, which Button_Okay treats as level -1 and
        /// refuses.
        /// </summary>
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            if (cell.OwningColumn == dataGridView.Columns["ColumnLevel"])
            {
                // Only a string needs converting. A cell that already holds an int from Rows.Add
                // is left alone.
                if( cell.Value is string newLevel)
                {
                    int level;

                    try
                    {
                        level = Convert.ToInt32(newLevel);
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    if (level < 0 || level > 20)
                    {
                        return;
                    }
                    // modified is set here only when a valid level was stored.
                    cell.Value = level;
                    modified = true;
                    return;
                }
            }
            else if (cell.OwningColumn == dataGridView.Columns["ColumnX"])
            {
                // Check box edits also count as changes to the script.
                modified = true;
                return;
            }
        }
        /// <summary>
        /// Any committed cell value change marks the script as changed, so ShouldSave will prompt
        /// before the grid is replaced.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            modified = true;
        }
        /// <summary>
        /// Builds a default script from ENC cells. The steps are: offer to save, choose and confirm
        /// an ENC root folder, list its subfolders, load each .000 file with ClassISO8211, and, for
        /// each feature that has geometry, count how often each SCAMIN value occurs per acronym and
        /// geometry type. Unless the run is aborted, SetObjectScales turns the counts into grid
        /// rows. objectScales maps a key such as "LIGHTS-P" to a map from SCAMIN scale to
        /// occurrence count.
        /// </summary>
        public void MakeNcvScript()
        {
            SortedDictionary<string, SortedDictionary<uint, uint>> objectScales = new SortedDictionary<string, SortedDictionary<uint, uint>>();

            // Offer to save before the grid is cleared below; ShouldSave also clears modified.
            ShouldSave();

            // The result is a new, unsaved script, so the remembered path is dropped and Form_Load
            // will not reopen the old file.
            formSettings.Pathname = "";

            dataGridView.Rows.Clear();

            bTerminate = false;

            // The registry ENC root is only the browser's starting folder. A folder already chosen
            // earlier in this session is kept instead.
            string encFolder = ClassRegistry.GetEncRootFolder();

            if (string.IsNullOrWhiteSpace(encFolderBrowserDialog.SelectedPath))
            {
                encFolderBrowserDialog.SelectedPath = encFolder;
            }

            if ( encFolderBrowserDialog.ShowDialog(this) != DialogResult.OK )
            {
                return;
            }

            // The folder the user picks is used from here on, and it is checked for existence
            // before any scanning starts.
            encFolder = encFolderBrowserDialog.SelectedPath;
            
            if (string.IsNullOrWhiteSpace(encFolder) || !Directory.Exists(encFolder))
            {
                MessageBox.Show(this, "Could not find the ENC_ROOT folder.", "Could not make the NCV script");
                
                return;
            }

            if ( MessageBox.Show(this,
                                 string.Format("The program will process all ENCs in the folder:\r\n\r\n{0}\r\n\r\n", encFolder) + 
                                               "You can modify and use the NCV script to create all ENC and MCG tiles.\r\n\r\n" +
                                               "Do you want to make the NCV script now?",
                                               "Verify: Make NCV Script from ENC objects",
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question)
                  == DialogResult.No)
            {
                return;
            }

            // Get the names of all the subfolders

            labelStatus.Text = "Get the names of all ENC folders ... please wait";

            // Lists every subfolder at any depth. The .000 search below is not recursive, so each
            // folder's own files are read once. The root's own files are read only when it has no
            // subfolders.
            string[] folderNames = Directory.GetDirectories(encFolder, "*.*", SearchOption.AllDirectories);

            labelStatus.Text = "";

            // With no subfolders, the root itself becomes the single folder to scan.
            if ( folderNames.Length == 0)
            {
                folderNames = new string[1];
                
                folderNames[0] = encFolder;
            }

            // Progress is shown on the main form's bar, one step per folder, not on this form's
            // progressBar.
            ClassForms.formMarinePlotter.ProgressBarSetMaximum(folderNames.Length);

            uint folderGoodCount = 0;

            bool aborted = false;

            // Three nested loops (folders, files, features) each poll bTerminate after
            // DoPendingEvents and set aborted. Each outer loop breaks on aborted, so a single
            // Abort click unwinds all three.
            foreach (string folderName in folderNames)
            {
                folderGoodCount++;

                ClassForms.formMarinePlotter.ProgressBarIncrement();
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate == true)
                {
                    aborted = true;

                    break;
                }

                labelStatus.Text = string.Format("Folder {0} of {1} ... getting chart list", folderGoodCount, folderNames.Length);

                ClassForms.formMarinePlotter.ShowWait(true, labelStatus.Text, true, true);
                labelStatus.Show();

                string[] fileNames = Directory.GetFiles(folderName, "*.000");

                uint fileCount = 0;

                foreach (string fileName in fileNames)
                {
                    fileCount++;

                    ClassForms.formMarinePlotter.DoPendingEvents();

                    if (bTerminate == true)
                    {
                        aborted = true;

                        break;
                    }

                    labelStatus.Text = string.Format("Folder {0} of {1} chart {2} of {3}", folderGoodCount, folderNames.Length, fileCount, fileNames.Length);

                    ClassForms.formMarinePlotter.ShowWait(true, labelStatus.Text, true, true);

                    // A listed file that no longer exists is logged and skipped.
                    if (!File.Exists(fileName))
                    {
                        ClassNcvLog.Write(string.Format("FormNcvTileCache.Tools_MakeNcvScript ... file not found:\r\nFile: {0}", fileName));
                        
                        continue;
                    }

                    ClassEncData encData = new ClassEncData(fileName);

                    ClassISO8211 iso8211 = new ClassISO8211();

                    // bTerminate is passed by ref, so the loader sees the same flag the Abort
                    // button sets. A failed load adds nothing for this file.
                    if (iso8211.LoadENC(encData, false, false, ref bTerminate, false))
                    {
                        uint fridCount = 0;

                        foreach (ClassFRID frid in encData.s57Data.FRIDlist)
                        {
                            fridCount++;

                            ClassForms.formMarinePlotter.DoPendingEvents();

                            if (bTerminate == true)
                            {
                                aborted = true;

                                break;
                            }

                            // Features skipped here never reach the tally, so an object class that
                            // has only such features gets no row.
                            if (frid.prim == 255)
                            {
                                continue;  //  No geometry; ignore
                            }

                            labelStatus.Text = string.Format("Folder {0} of {1}, chart {2} of {3}, frid {4} of {5}",
                                                             folderGoodCount, folderNames.Length, fileCount, fileNames.Length, fridCount, encData.s57Data.FRIDlist.Count);

                            ClassForms.formMarinePlotter.ShowWait(true, labelStatus.Text, true, true);

                            // Features whose object code is not in ClassObjects.cDictionary are
                            // not counted at all.
                            if (ClassObjects.cDictionary.ContainsKey(frid.objl))
                            {
                                ClassObject objectClass = ClassObjects.cDictionary[frid.objl];

                                bool found = false;

                                // Scans the feature's attributes for SCAMIN and stops at the first
                                // one. A blank value on the attribute definition stops the scan
                                // with found still false, so the feature falls to the default
                                // bucket below. A value that does not parse is logged, and because
                                // found is already true it adds no count. A good value is counted.
                                foreach (ClassATTF attf in frid.ATTFlist)
                                {
                                    if ( ClassAttributes.aDictionary.ContainsKey(attf.attl))
                                    {
                                        ClassAttribute attributeClass = ClassAttributes.aDictionary[attf.attl];

                                        if (attributeClass.acronym == "SCAMIN")
                                        {
                                            if (string.IsNullOrWhiteSpace(attributeClass.value))
                                            {
                                                break;
                                            }

                                            found = true;

                                            string acronymType;

                                            // prim 1 gives "-P", prim 2 gives "-L", and every
                                            // other value except the skipped 255 gives "-A".
                                            switch( frid.prim )
                                            {
                                                case 1: acronymType = objectClass.acronym + "-P"; break;
                                                case 2: acronymType = objectClass.acronym + "-L"; break;
                                                default: acronymType = objectClass.acronym + "-A"; break;
                                            }

                                            uint sourceScale;

                                            try
                                            {
                                                // atvl holds the attribute text. "22000" becomes
                                                // 22000, while text such as "22,000" throws.
                                                sourceScale = Convert.ToUInt32(attf.atvl);
                                            }
                                            catch (Exception e)
                                            {
                                                ClassNcvLog.Write(string.Format("FormNcvTileCache.Tools_MakeNcvScript ... invalid {0} scale {1}:\r\nFile: {2}\r\n\r\nError:{3}", acronymType, attributeClass.value, fileName, e.Message));

                                                break;
                                            }

                                            // Count one occurrence. The second time "LIGHTS-P" is
                                            // seen with 22000, its map goes from {22000: 1} to
                                            // {22000: 2}.
                                            if (objectScales.ContainsKey(acronymType))
                                            {
                                                SortedDictionary<uint, uint> scaleCounts = objectScales[acronymType];

                                                if (scaleCounts.ContainsKey(sourceScale))
                                                {
                                                    scaleCounts[sourceScale]++;
                                                }
                                                else
                                                {
                                                    objectScales[acronymType].Add(sourceScale, 1);
                                                }
                                            }
                                            else
                                            {
                                                SortedDictionary<uint, uint > scaleCounts = new SortedDictionary<uint, uint>();

                                                objectScales.Add( acronymType, scaleCounts);

                                                scaleCounts.Add(sourceScale, 1);
                                            }

                                            break;
                                        }
                                    }
                                }

                                // A feature without a usable SCAMIN is counted under 30000000. A
                                // class that mostly lacks SCAMIN therefore maps to level 4 in
                                // SetObjectScales, since 1.8489298E+07 <= 3E+07 < 3.6978596E+07.
                                if (!found)
                                {
                                    string acronymType;

                                    switch (frid.prim)
                                    {
                                        case 1: acronymType = objectClass.acronym + "-P"; break;
                                        case 2: acronymType = objectClass.acronym + "-L"; break;
                                        default: acronymType = objectClass.acronym + "-A"; break;
                                    }

                                    uint sourceScale = 30000000;

                                    if (objectScales.ContainsKey(acronymType))
                                    {
                                        SortedDictionary<uint, uint> scaleCounts = objectScales[acronymType];

                                        if (scaleCounts.ContainsKey(sourceScale))
                                        {
                                            scaleCounts[sourceScale]++;
                                        }
                                        else
                                        {
                                            objectScales[acronymType].Add(sourceScale, 1);
                                        }
                                    }
                                    else
                                    {
                                        SortedDictionary<uint, uint> scaleCounts = new SortedDictionary<uint,uint>();

                                        objectScales.Add(acronymType, scaleCounts);

                                        scaleCounts.Add(sourceScale, 1);
                                    }
                                }
                            }
                        }
                    }

                    if (aborted)
                    {
                        break;
                    }
                }

                if (aborted)
                {
                    break;
                }
            }

            // After an abort, the collected counts are discarded and the grid stays empty.
            if (!aborted)
            {
                labelStatus.Text = "Validate and save the NCV script table.";

                ClassForms.formMarinePlotter.ShowWait(true, labelStatus.Text, true, true);

                SetObjectScales(objectScales);
            }

            // Runs on both the finished and the aborted path, so the main form's wait display is
            // cleared either way.
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

            labelStatus.Text = "";
            labelStatus.Hide();
        }
        /// <summary>
        /// Turns the tallies into one grid row per acronym and type. For each key the most frequent
        /// scale wins. Keys are visited in ascending order and only a strictly larger count
        /// replaces the pick, so a tie goes to the smaller scale: {12000: 3, 22000: 3, 50000: 1}
        /// gives 12000. The chosen scale becomes a level through scaleTable, which is then adjusted
        /// by priority and by special cases for COALNE, SOUNDG and meta-data objects.
        /// </summary>
        private void SetObjectScales(SortedDictionary<string, SortedDictionary<uint, uint>> objectScales)
        {
            dataGridView.Rows.Clear();

            // The rows are generated, not loaded, so the path is dropped and the next Save goes
            // through Save As.
            formSettings.Pathname = "";
            labelFile.Text = "Unknown script file.";
            
            SortedDictionary<string, uint> objectTable = new SortedDictionary<string, uint>();

            foreach( string key in objectScales.Keys)
            {
                // Holds the scale-to-count map that MakeNcvScript built for this acronym and type.
                SortedDictionary<uint, uint> scaleCounts = objectScales[key];  // key(scale) -> number recorded at scale

                uint countMax = 0;
                uint scaleMax = 0;

                foreach (uint scale in scaleCounts.Keys)
                {
                    uint count = scaleCounts[scale];

                    if (countMax < count)
                    {
                        scaleMax = scale;
                        countMax = count;
                    }
                }

                if (objectTable.ContainsKey(key))
                {
                    if (objectTable[key] < scaleMax)
                    {
                        objectTable[key] = scaleMax;
                    }
                }
                else
                {
                    objectTable[key] = scaleMax;
                }
            }

            foreach (string key in objectTable.Keys)
            {
                uint maximumScale = objectTable[key];  // key = acronym-type

                string acronym = key;
                string type = "";
                string category;
                string description = "";

                // Split "LIGHTS-P" at its dashes: the text before the first dash is the acronym
                // and the text after the last dash is the type, giving LIGHTS and P.
                int ix = key.IndexOf('-');

                if (ix > -1)
                {
                    acronym = key.Substring(0, ix);
                }

                if ((ix = key.LastIndexOf('-')) > -1)
                {
                    type = key.Substring(ix +1);
                }

                // The empty file argument only affects log text. A failed lookup returns -1, which
                // also falls under the priority < 2 rule below.
                int priority = GetItemPriority(acronym, type, "");

                category = GetItemCategory(acronym, type, "");

                //  Find the description in the Objects table

                if (ClassObjects.aDictionary.ContainsKey(acronym))
                {
                    description = ClassObjects.aDictionary[acronym].title;
                }

                //  Compute the level index based on the scale

                int level = 0;

                // Same interval search as ComputeLevels: 30000000 gives level 4, and a scale
                // outside the table keeps level 0.
                for (int index = 0; index < scaleTable.Length - 1; index++)
                {
                    if (scaleTable[index + 1] <= maximumScale && maximumScale < scaleTable[index])
                    {
                        level = index;

                        break;
                    }
                }

                //  Set some mandatory objects

                if (priority < 2)
                {
                    // Rows with priority 0 or 1, and -1 from a failed lookup, start at level 0
                    // whatever their SCAMIN.
                    level = 0;
                }

                //  Add unless already added

                bool found = false;

                foreach (DataGridViewRow row in dataGridView.Rows)
                {
                    // Rows are matched on acronym and type together, so "BOYLAT-P" and "BOYLAT-A"
                    // each get their own row.
                    if ((string) row.Cells["ColumnAcronym"].Value == acronym && (string)row.Cells["ColumnType"].Value == type)
                    {
                        found = true;

                        break;
                    }
                }

                if (!found)
                {
                    bool recordObject;

                    // COALNE is forced on at level 0. SOUNDG is forced on with its type rewritten
                    // to S. Acronyms containing M_, ADMARE, and objects with no category or
                    // category O are added unchecked. All others are checked.
                    if ( acronym == "COALNE")
                    {
                        recordObject = true;  //  Must have a minimum detail object for Skin-of-the-earth

                        level = 0;
                    }
                    else if ( acronym == "SOUNDG")
                    {
                        recordObject = true;

                        type = "S";
                    }
                    else if ( acronym.Contains("M_" )|| (acronym == "ADMARE" ) || string.IsNullOrWhiteSpace(category) || (category == "O"))
                    {
                        recordObject = false;  //  Meta-data objects are not stored in tiles
                    }
                    else
                    {
                        recordObject = true;
                    }

                    // Cell values go in column order: check box, acronym, category, type,
                    // priority, level, description.
                    dataGridView.Rows.Add(recordObject,
                                          acronym,
                                          category,
                                          type,
                                          priority,
                                          level,
                                          description);
                }
            }
        }
        /// <summary>
        /// Builds a new script from an existing bin-file folder tree. The chosen folder is accepted
        /// on confirmation even if it lacks the Areas, Lines, Points and Soundings subfolders or
        /// has no "bin" in its path; those only add a warning line. Every *.???Bin file below it
        /// yields at most one row per acronym, with the type taken from the type folder in its
        /// path. ComputeLevels then offers to set levels from a SCAMIN.xml file.
        /// </summary>
        private void FileNew()
        {
            ShouldSave();

            formSettings.Pathname = "";
            labelFile.Text = "Unknown script file.";

            string filename = ClassRegistry.GetMarinePlotterChartsFolder();

            // Start the browser at the last bin folder used, or at the charts folder when none is
            // stored.
            if (string.IsNullOrWhiteSpace(formSettings.BinFolder))
            {
                folderBrowserDialog.SelectedPath = filename;
            }
            else
            {
                folderBrowserDialog.SelectedPath = formSettings.BinFolder;
            }

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                filename = folderBrowserDialog.SelectedPath;

                // Looks only for a top-level Areas, Lines, Points or Soundings subfolder, in that
                // order, to judge whether the folder resembles a bin-file folder.
                string[] foldernames = Directory.GetDirectories(filename, "Areas", SearchOption.TopDirectoryOnly);

                if (foldernames.Length == 0)
                {
                    foldernames = Directory.GetDirectories(filename, "Lines", SearchOption.TopDirectoryOnly);
                }

                if (foldernames.Length == 0)
                {
                    foldernames = Directory.GetDirectories(filename, "Points", SearchOption.TopDirectoryOnly);
                }

                if (foldernames.Length == 0)
                {
                    foldernames = Directory.GetDirectories(filename, "Soundings", SearchOption.TopDirectoryOnly);
                }

                string message = "";

                // ToLower makes the "bin" test case-insensitive, so a folder named "ChartBIN"
                // passes.
                if (foldernames.Length == 0 || !filename.ToLower().Contains("bin"))
                {
                    message = "This does not look like a bin-file folder.\r\n\r\n";
                }

                if (MessageBox.Show(this,
                                    string.Format("{0}{1}\r\n\r\n", message, filename) + 
                                    "Is this the correct bin-file folder?",
                                    "Verify the selected bin-file folder",
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Exclamation)
                                    == DialogResult.No)
                {
                    return;
                }

                bTerminate = false;

                // Mouse_Enter drops the wait cursor while the pointer is over Abort, so that
                // button still looks clickable.
                this.UseWaitCursor = true;
                labelStatus.Text = "Loading the table data . . . please wait.";
                labelStatus.Show();
                buttonAbort.Show();
                ClassForms.formMarinePlotter.DoPendingEvents();

                try
                {
                    // Reuses foldernames for every subfolder at any depth. The selected folder
                    // itself is not in this list.
                    foldernames = Directory.GetDirectories(filename, "*.*", SearchOption.AllDirectories);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(this, string.Format("Searcing for \"*.???Bin\" in\r\n\r\n{0}\r\n\r\n{1}", filename, exception.Message), "Could not load the NCV script table data");

                    labelStatus.Hide();
                    this.UseWaitCursor = false;

                    return;
                }

                progressBar.Value = 0;
                // The bar is sized to the folder count.
                progressBar.Maximum = foldernames.Length;
                progressBar.Show();

                List<string> filenameList = new List<string>();

                foreach (string foldername in foldernames)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();

                    if (bTerminate == true)
                    {
                        // An abort clears any rows and stops the folder walk.
                        dataGridView.Rows.Clear();

                        break;
                    }

                    string[] names;

                    try
                    {
                        // Each subfolder is searched recursively, so a file two levels down is
                        // found from both its parent and its grandparent. The acronym check below
                        // keeps such repeats from adding rows.
                        names = Directory.GetFiles(foldername, "*.???Bin", SearchOption.AllDirectories);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(this, string.Format("Searcing for \"*.???Bin\" in\r\n\r\n{0}\r\n\r\n{1}", filename, exception.Message), "Could not load the NCV script table data");

                        labelStatus.Hide();
                        this.UseWaitCursor = false;

                        return;
                    }

                    foreach( string name in names)
                    {
                        filenameList.Add(name);
                    }
                }

                labelStatus.Hide();
                this.UseWaitCursor = false;

                if (filenameList.Count == 0)
                {
                    MessageBox.Show(this, string.Format("The selected bin-file folder does not contain any bin-files.\r\n\r\n{0}", filename), "Could not create a new script table");

                    return;
                }

                // The old rows are dropped only after at least one file was found, so an empty
                // folder leaves the grid untouched.
                dataGridView.Rows.Clear();

                ClassForms.formMarinePlotter.DoPendingEvents();

                foreach (string file in filenameList)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();

                    if (bTerminate == true)
                    {
                        dataGridView.Rows.Clear();

                        break;
                    }

                    string type = "";

                    // A path with none of the four folder names is skipped.
                    if (file.Replace('\\', '/').Contains("/Areas/"))
                    {
                        type = "A";
                    }
                    else if (file.Replace('\\', '/').Contains("/Lines/"))
                    {
                        type = "L";
                    }
                    else if (file.Replace('\\', '/').Contains("/Points/"))
                    {
                        type = "P";
                    }
                    else if (file.Replace('\\', '/').Contains("/Soundings/"))
                    {
                        type = "S";
                    }

                    // Files outside the four type folders are logged and skipped.
                    if (string.IsNullOrWhiteSpace(type))
                    {
                        ClassNcvLog.Write(string.Format("FormNcvScript.FileNew object type unknown, file path not valid: {0}", file));

                        continue;
                    }

                    // Take the file name after the last directory separator, then cut it at its
                    // last dot, so the name before the extension becomes the acronym.
                    int ix = file.LastIndexOf(Path.DirectorySeparatorChar);

                    if (ix < -1)
                    {
                        ClassNcvLog.Write(string.Format("FormNcvScript.FileNew[1] object acronym unknown, file path not valid: {0}", file));

                        continue;
                    }

                    string item = file.Substring(ix + 1);

                    if ((ix = item.LastIndexOf('.')) < -1)
                    {
                        ClassNcvLog.Write(string.Format("FormNcvScript.FileNew[2] object acronym unknown, file path not valid: {0}", file));

                        continue;
                    }

                    item = item.Substring(0, ix);

                    if (string.IsNullOrWhiteSpace(item))
                    {
                        ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... acronym missing\r\nFile: {0}", file));

                        continue;
                    }

                    // Numbered depth-area files collapse to one acronym: in "DEPARE_03" the match
                    // is at 0, so the first 6 characters, "DEPARE", are kept.
                    if ((ix = item.IndexOf("DEPARE_")) > -1)
                    {
                        item = item.Substring(0, ix + 6);
                    }

                    // The type is always A, L, P or S here. A priority text that does not parse,
                    // or lies outside 0 to 9, returns -1 and the file is skipped.
                    int priority = GetItemPriority(item, type, file);

                    if (priority < 0)
                    {
                        continue;
                    }

                    ClassObject objectClass =  null;

                    // A file whose acronym has no definition in ClassObjects is logged and
                    // skipped.
                    objectClass =  ClassObjects.FindObject(item);

                    if (objectClass == null)
                    {
                        ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... could not find the definition for object {0}\r\nFile: {1}", item, file));

                        continue;
                    }

                    bool found = false;

                    // Duplicates are matched on acronym only, so only the first type found for an
                    // acronym is kept.
                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {

                        if ((string)row.Cells["ColumnAcronym"].Value == item)
                        {
                            found = true;

                            break;
                        }
                    }

                    if (found)
                    {
                        continue;
                    }

                    string description = objectClass.title;

                    string category = "";

                    // Soundings get category O directly. The other types look up only their own
                    // symbol table, without the fallback chain GetItemCategory uses.
                    switch (type)
                    {
                        case "A": category = ClassSymbolTables.GetItemCategory(item, "AREA"); break;
                        case "L": category = ClassSymbolTables.GetItemCategory(item, "LINE"); break;
                        case "P": category = ClassSymbolTables.GetItemCategory(item, "POINT"); break;
                        case "S": category = "O"; break;
                    }

                    // Starting levels: SOUNDG is recorded at 12, acronyms containing M_ and ADMARE
                    // are unrecorded at 12, uncategorised or O objects are unrecorded at 10, and
                    // everything else is recorded at 0. SOUNDG is tested first, so its category O
                    // does not uncheck it. ComputeLevels may replace these levels.
                    if (item == "SOUNDG")
                    {
                        dataGridView.Rows.Add(true,       // Force record
                                              item,
                                              category,
                                              type,
                                              priority,
                                              12,
                                              description);
                    }
                    else if (item.Contains("M_") || (item == "ADMARE"))
                    {
                        dataGridView.Rows.Add(false,      // Force not record
                                              item,
                                              category,
                                              type,
                                              priority,
                                              12,
                                              description);
                    }
                    else if( string.IsNullOrWhiteSpace(category) || (category == "O"))
                    {
                        dataGridView.Rows.Add(false,      // Force not record
                                              item,
                                              category,
                                              type,
                                              priority,
                                              10,
                                              description);
                    }
                    else
                    {
                        dataGridView.Rows.Add(true,       // Force record
                                              item,
                                              category,
                                              type,
                                              priority,
                                              0,
                                              description);
                    }

                    modified = true;
                }

                filename = folderBrowserDialog.SelectedPath;

                // Remembered so the next FileNew and ComputeLevels open their dialogs in this
                // folder.
                formSettings.BinFolder = filename;

                ComputeLevels();
            }

            buttonAbort.Hide();
        }
        /// <summary>
        /// Opens a script chosen from the "NCV scripts" folder under the data folder. It creates
        /// that folder if needed and falls back to the data folder itself if creation fails. The
        /// grid is cleared before the dialog, so cancelling leaves it empty. Only a successful load
        /// stores the path for Form_Load to reopen.
        /// </summary>
        private bool FileOpen()
        {
            // ShouldSave also clears modified, so the ShouldSave call inside FileOpen(string) does
            // not ask a second time.
            ShouldSave();

            dataGridView.Rows.Clear();

            string dir = ClassRegistry.GetMarinePlotterDataFolder();

            if (!Directory.Exists(dir))
            {
                MessageBox.Show( this, string.Format("Directory not found:\r\n\r\n{0}", dir), "Could not open the script file");

                return false;
            }

            dir += "\\NCV scripts";

            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", dir, e.Message), "Could not create the script file folder");

                    dir = ClassRegistry.GetMarinePlotterDataFolder();
                }
            }
            openFileDialog.InitialDirectory = dir;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (FileOpen(openFileDialog.FileName))
                {
                    formSettings.Pathname = openFileDialog.FileName;
                    labelFile.Text = openFileDialog.FileName;

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// With no remembered path, as for a new or generated script, Save turns into Save As.
        /// </summary>
        private bool FileSave()
        {
            if (string.IsNullOrWhiteSpace(formSettings.Pathname))
            {
                return FileSaveAs("");
            }

            return FileSave(formSettings.Pathname);
        }
        /// <summary>
        /// Shows the save dialog in the same "NCV scripts" folder that FileOpen uses, and the
        /// optional filename pre-fills it. The new path is remembered and shown only after a
        /// successful write.
        /// </summary>
        private bool FileSaveAs(string filename = "")
        {
            string dir = ClassRegistry.GetMarinePlotterDataFolder();

            if (!Directory.Exists(dir))
            {
                MessageBox.Show( this, string.Format("Directory not found:\r\n\r\n{0}", dir), "Could not save the script file");

                return false;
            }

            dir += "\\NCV scripts";

            if (!Directory.Exists(dir))
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", dir, e.Message), "Could not create the script file folder");

                    dir = ClassRegistry.GetMarinePlotterDataFolder();
                }
            }

            saveFileDialog.InitialDirectory = dir;

            if (!string.IsNullOrWhiteSpace(filename))
            {
                saveFileDialog.FileName = filename;
            }

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (FileSave(saveFileDialog.FileName))
                {
                    formSettings.Pathname = saveFileDialog.FileName;
                    labelFile.Text = saveFileDialog.FileName;

                    return true;
                }
            }

            return false;
        }
        /// <summary>
        /// Reads a script in two passes over one XmlReader. The first pass reads up to the
        /// NcvScript element, whose version must equal version and whose optional binfolder must
        /// exist. The second turns every later ncv element with attributes into a row. Rows are
        /// appended, so callers start from an empty grid. Any XML or parse error, such as a
        /// non-numeric p, shows a message and returns false, keeping the rows already added.
        /// </summary>
        private bool FileOpen(string pathname)
        {
            ShouldSave();

            labelFile.Text = "Unknown script file.";

            // Fragment conformance lets the reader accept content that is not a single well-formed
            // document. Comments and whitespace are skipped, so the comment lines that
            // FileSave(string) writes are ignored.
            XmlReaderSettings settings = new XmlReaderSettings()
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };

            try
            {
                using (XmlReader reader = XmlReader.Create(pathname, settings))
                {
                    bool versionOK = false;

                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            // Only the first NcvScript element that has attributes is read; the
                            // loop breaks after it.
                            if ((reader.Name == "NcvScript") && reader.HasAttributes)
                            {
                                while(reader.MoveToNextAttribute())
                                {
                                    // Attribute names are compared in lower case, so the "Version"
                                    // that FileSave(string) writes matches.
                                    if ( reader.Name.ToLower() == "version")
                                    {
                                        if (reader.ReadContentAsString() == version)
                                        {
                                            versionOK = true;
                                        }
                                    }
                                    else if( reader.Name.ToLower() == "binfolder")
                                    {
                                        string folder = reader.ReadContentAsString();

                                        // binfolder is optional, but when present it must name an
                                        // existing folder, which then replaces the remembered bin
                                        // folder.
                                        if (string.IsNullOrWhiteSpace(folder))
                                        {
                                            MessageBox.Show(this, "The related bin-file folder is undefined.", "Could not load the file");

                                            return false;
                                        }

                                        if (!Directory.Exists(folder))
                                        {
                                            MessageBox.Show(this, string.Format("Could not find the bin-file folder:\r\n\r\n\"{0}\"", folder), "Could not load the file");

                                            return false;
                                        }

                                        formSettings.BinFolder = folder;
                                    }
                                }

                                // Return from the attributes to the element, so the next Read
                                // continues after it.
                                reader.MoveToElement();
                                break;
                            }
                        }
                    }

                    // A file with no NcvScript element, no version attribute, or a different
                    // version is rejected before any rows are read.
                    if (!versionOK)
                    {
                        MessageBox.Show(this, string.Format("The file is not \"NcvScript\" {0}", version), "Could not load the NCV script file.");

                        return false;
                    }

                    while (reader.Read())
                    {
                        if (reader.IsStartElement())
                        {
                            // Skips elements other than ncv, and ncv elements that have no
                            // attributes.
                            if ((reader.Name != "ncv") || !reader.HasAttributes)
                            {
                                continue;
                            }

                            // Defaults for missing attributes: checked, priority 9, level 0, and
                            // empty text.
                            bool x = true;
                            string a = "";
                            string c = "";
                            string t = "";
                            int p = 9;
                            int l = 0;
                            string d = "";

                            while (reader.MoveToNextAttribute())
                            {
                                // Unlike the NcvScript attributes, these names are case-sensitive.
                                // x is true only for "true" in any case, so "yes" or "1" gives
                                // false.
                                if (reader.Name == "x")
                                {
                                    if (reader.Value.ToLower() == "true")
                                    {
                                        x = true;
                                    }
                                    else
                                    {
                                        x = false;
                                    }
                                }
                                else if (reader.Name == "a")
                                {
                                    a = reader.ReadContentAsString();
                                }
                                else if (reader.Name == "c")
                                {
                                    c = reader.ReadContentAsString();
                                }
                                else if ((reader.Name == "t") || reader.Name == "f")
                                {
                                    // f is accepted as another name for t.
                                    t = reader.ReadContentAsString();
                                }
                                else if (reader.Name == "p")
                                {
                                    // ReadContentAsInt throws on text such as "high", which ends
                                    // the whole load through the catch below.
                                    p = reader.ReadContentAsInt();
                                }
                                else if (reader.Name == "l")
                                {
                                    l = reader.ReadContentAsInt();
                                }
                                else if (reader.Name == "d")
                                {
                                    d = reader.ReadContentAsString();
                                }
                            }

                            reader.MoveToElement();

                            // A row that fails a check is logged and skipped, and the rest of the
                            // file still loads.
                            if (string.IsNullOrWhiteSpace(a))
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.FileOpen invalid acronym [{0}]\r\nFile {1}", a, pathname));

                                continue;
                            }

                            if ( (t != "A") && ( t != "L") && (t != "P") && (t != "S"))
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.FileOpen invalid type [{0}]\r\nFile {1}",t, pathname));

                                continue;
                            }

                            if (p < 0 || 9 < p)
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.FileOpen invalid priority [{0}]\r\nFile {1}", p, pathname));

                                continue;
                            }

                            // Level -1 is accepted here, but Button_Okay refuses any checked row
                            // whose level is outside 0 to 20, so such rows must be edited or
                            // unchecked before Okay.
                            if (l < -1 || 20 < l)
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.FileOpen invalid level [{0}]\r\nFile {1}", l, pathname));

                                continue;
                            }

                            // A missing description is only logged; the row is still added.
                            if (string.IsNullOrWhiteSpace(d))
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.FileOpen missing the description to {0}\r\nFile {1}", a, pathname));
                            }

                            dataGridView.Rows.Add(x, a, c, t, p, l, d);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", pathname, e.Message), "Could not open the NCV script file");

                return false;
            }

            // Reached only when no exception was thrown and both header checks passed.
            labelFile.Text = pathname;
            modified = false;

            return true;
        }
        /// <summary>
        /// Writes every grid row, checked or not, as an ncv element under an NcvScript root that
        /// carries the version; no binfolder attribute is written. The casts expect ColumnX to hold
        /// a bool and ColumnPriority and ColumnLevel to hold an int, as they do for rows added in
        /// code and for levels converted by DataGridView_CellEndEdit. Any exception is reported,
        /// returns false and leaves modified set.
        /// </summary>
        private bool FileSave(string pathname)
        {
            // Indentation puts each ncv element on its own line, indented by one space.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                IndentChars = " ",
                Indent = true
            };

            try
            {
                using (XmlWriter writer = XmlWriter.Create(pathname, settings))
                {
                    // XmlWriter needs the root's attribute written before the comments and child
                    // elements.
                    writer.WriteStartElement("NcvScript");
                    writer.WriteAttributeString("Version", version);
                    writer.WriteComment("x = if checked, add object to tiles");
                    writer.WriteComment("a = object acronym");
                    writer.WriteComment("c = object category: DisplayBase (B), Standard (S), OTHER (O)");
                    writer.WriteComment("t = object type: Area (A), Line (L), POINT (P)");
                    writer.WriteComment("p = object drawing priority 1 to 9");
                    writer.WriteComment("l = object drawing minimum plot scale (level) 0 to 20");
                    writer.WriteComment("d = object desciption");

                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        bool x = (bool)row.Cells["ColumnX"].Value;
                        string a = (string)row.Cells["ColumnAcronym"].Value;
                        string c = (string)row.Cells["ColumnCategory"].Value;
                        string t = (string)row.Cells["ColumnType"].Value;
                        int p = (int)row.Cells["ColumnPriority"].Value;
                        int l = (int)row.Cells["ColumnLevel"].Value;
                        string d = (string)row.Cells["ColumnDescription"].Value;

                        writer.WriteStartElement("ncv");
                        // bool.ToString gives "True" or "False", and FileOpen(string) lower-cases
                        // x before comparing, so both load back correctly.
                        writer.WriteAttributeString("x", x.ToString());
                        writer.WriteAttributeString("a", a);
                        writer.WriteAttributeString("c", c);
                        writer.WriteAttributeString("t", t);
                        writer.WriteAttributeString("p", p.ToString());
                        writer.WriteAttributeString("l", l.ToString());
                        writer.WriteAttributeString("d", d);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", pathname, e.Message), "Could not save the script file");

                return false;
            }

            labelFile.Text = pathname;
            modified = false;

            return true;
        }
        /// <summary>
        /// If the grid changed, asks once whether to save, then clears modified whatever the answer
        /// or the save result, so a declined or failed save is not offered again.
        /// </summary>
        private void ShouldSave()
        {
            if (modified)
            {
                if (MessageBox.Show(this, "Do you want to save the changes?", "The NCV script data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                          == DialogResult.Yes)
                {
                    // Goes through FileSave(), which falls back to Save As for an unsaved script.
                    FileSave();
                }

                modified = false;
            }
        }
        /// <summary>
        /// Looks up an object's drawing priority in the symbol table for its type; soundings use
        /// POINT. It then falls back to the AREA, LINE and POINT tables, and finally to "9".
        /// Returns 0 to 9, or -1 after logging when the type is unknown or the text does not parse
        /// or is out of range. FileNew skips -1 rows; SetObjectScales keeps them and forces level
        /// 0.
        /// </summary>
        private int GetItemPriority( string item, string type, string file)
        {
            string pr = "";

            if (type == "A")
            {
                pr = ClassSymbolTables.GetItemPriority(item, "AREA");
            }
            else if (type == "L")
            {
                pr = ClassSymbolTables.GetItemPriority(item, "LINE");
            }
            else if (type == "P")
            {
                pr = ClassSymbolTables.GetItemPriority(item, "POINT");
            }
            else if (type == "S")
            {
                pr = ClassSymbolTables.GetItemPriority(item, "POINT");
            }
            else
            {
                ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... {0} priority [{1}] invalid\r\nFile: {2}", item, pr, file));

                return -1;
            }

            // Fallback order is AREA, LINE, POINT, and the first non-blank text wins; a line-only
            // object asked for as P is found in LINE.
            if (string.IsNullOrWhiteSpace(pr))
            {
                pr = ClassSymbolTables.GetItemPriority(item, "AREA");
            }

            if (string.IsNullOrWhiteSpace(pr))
            {
                pr = ClassSymbolTables.GetItemPriority(item, "LINE");
            }

            if (string.IsNullOrWhiteSpace(pr))
            {
                pr = ClassSymbolTables.GetItemPriority(item, "POINT");
            }

            if (string.IsNullOrWhiteSpace(pr))
            {
                pr = "9";  // Default high priority
            }

            int priority = -1;
            
            try
            {
                // Text such as "5" gives 5, while "5a" throws and returns -1.
                priority = Convert.ToInt32(pr);
            }
            catch (Exception e)
            {
                ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... {0} priority {1} invalid\r\nFile: {2}\r\nError: {3}", item, priority, file, e.Message));

                return -1;
            }

            if (priority < 0 || priority > 9)
            {
                ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... {0} priority {1} [{2}] invalid\r\nFile: {3}", item, pr, priority, file));

                return -1;
            }

            return priority;
        }
        /// <summary>
        /// Uses the same lookup order as GetItemPriority, but for the category text. Returns an
        /// empty string for an unknown type or when no table has the object, and SetObjectScales
        /// adds such a row unchecked.
        /// </summary>
        private string GetItemCategory(string item, string type, string file)
        {
            string c = "";

            if (type == "A")
            {
                c = ClassSymbolTables.GetItemCategory(item, "AREA");
            }
            else if (type == "L")
            {
                c = ClassSymbolTables.GetItemCategory(item, "LINE");
            }
            else if (type == "P")
            {
                c = ClassSymbolTables.GetItemCategory(item, "POINT");
            }
            else if (type == "S")
            {
                c = ClassSymbolTables.GetItemCategory(item, "POINT");
            }
            else
            {
                ClassNcvLog.Write(string.Format("FormNcvScript.FileNew ... {0} priority [{1}] invalid\r\nFile: {2}", item, c, file));

                return "";
            }

            if (string.IsNullOrWhiteSpace(c))
            {
                c = ClassSymbolTables.GetItemCategory(item, "AREA");
            }

            if (string.IsNullOrWhiteSpace(c))
            {
                c = ClassSymbolTables.GetItemCategory(item, "LINE");
            }

            if (string.IsNullOrWhiteSpace(c))
            {
                c = ClassSymbolTables.GetItemCategory(item, "POINT");
            }

            if (string.IsNullOrWhiteSpace(c))
            {
                c = "";  // OTHER
            }

            return c;
        }
        /// <summary>
        /// Asks for a SCAMIN.xml file, loads it into ncvScript.ObjectMinScaleTable with OpenSCAMIN,
        /// and sets each row's level from that table's scale for the key "acronym:type". Rows whose
        /// key is missing keep their current level and are counted, and the count is reported in
        /// one message at the end. Cancelling the dialog or a failed OpenSCAMIN leaves every level
        /// unchanged. Any exception is only logged.
        /// </summary>
        private void ComputeLevels()
        {
            try
            {
                int level;

                int errorCount = 0;

                // Open the dialog in the remembered bin folder if it still exists, otherwise in
                // the charts folder.
                string path = formSettings.BinFolder;

                if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
                {
                    path = ClassRegistry.GetMarinePlotterChartsFolder();
                }

                openScaminFileDialog.InitialDirectory = path;
                openScaminFileDialog.FileName = "SCAMIN.xml";

                if (openScaminFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    if( !ncvScript.OpenSCAMIN(openScaminFileDialog.FileName))
                    {
                        return;
                    }

                    foreach (DataGridViewRow row in dataGridView.Rows)
                    {
                        string acronym = (string)row.Cells["ColumnAcronym"].Value;
                        string type = (string)row.Cells["ColumnType"].Value;

                        // Keys use a colon, as in "BOYLAT:P", and numbered depth areas share one
                        // entry: for "DEPARE_03:A" the match is at 0, ix becomes 6, and the key
                        // becomes "DEPARE" + ":A".
                        string key = string.Format("{0}:{1}", acronym, type);

                        int ix = key.IndexOf("DEPARE_");

                        if (ix > -1)
                        {
                            ix += 6;

                            key = key.Substring(0, ix) + key.Substring(ix + 3);  //  Drop the _nn
                        }

                        if (!ncvScript.ObjectMinScaleTable.ContainsKey(key))
                        {
                            ClassNcvLog.Write(string.Format("FormNcvScript.Options_ComputeLevels[1] ... {0} not found in SCAMIN file", key));

                            errorCount++;

                            continue;
                        }

                        // The scale maps to a level through scaleTable: 22000 lies between
                        // 18055.955 (index 15) and 36111.91 (index 14), giving level 14.
                        int scale = ncvScript.ObjectMinScaleTable[key].scale;

                        level = 0;  // Default

                        for (int i = 0; i < scaleTable.Length - 1; i++)
                        {
                            if (scaleTable[i + 1] <= scale && scale < scaleTable[i])
                            {
                                level = i;

                                break;
                            }
                        }

                        if (level > -1)
                        {
                            if (ncvScript.ObjectMinScaleTable.ContainsKey(key))
                            {
                                row.Cells["ColumnLevel"].Value = level;
                            }
                            else
                            {
                                ClassNcvLog.Write(string.Format("FormNcvScript.Options_ComputeLevels[2] ... {0} not found in SCAMIN file", key));
                            }
                        }
                        else
                        {
                            errorCount++;
                        }
                    }
                }

                // A cancelled dialog also reaches here, with errorCount 0 and no message.
                if (errorCount > 0)
                {
                    MessageBox.Show(this, string.Format("The table contains {0} invalid level values for some objects. Typically, the objects are Skin-of-the-earth objects: LNDARE and DEPARE and meta-data objects M_*****.\r\n\r\n", errorCount) +
                                    "You must change the negative (-1) value to the minimum scale (0-to-20) at which the object should be recorded in the tiles. Alternatively, you can uncheck the object so it will not be recorded.", "NCV Script level errors exist");
                }
            }
            catch (Exception e)
            {
                ClassNcvLog.Write(string.Format("FormNcvScript.Options_ComputeLevels ... {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }
        /// <summary>
        /// Marks every row for recording, so Button_Okay then requires each row to have a level
        /// from 0 to 20.
        /// </summary>
        private void Menu_SelectAll(object sender, EventArgs e)
        {
            foreach( DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells["ColumnX"].Value = true;
            }
        }
        /// <summary>
        /// Unchecked rows are still written by FileSave(string) but are skipped by Button_Okay.
        /// </summary>
        private void Menu_UnselectAll(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                row.Cells["ColumnX"].Value = false;
            }
        }
        /// <summary>
        /// Works in two passes. First, every checked row must hold an int level from 0 to 20;
        /// otherwise the user is told and the form stays open. Only then is saving offered,
        /// ncvScript.AcronymTypeTable rebuilt from the checked rows, and the form closed with
        /// DialogResult.OK. Unchecked rows are never validated or recorded.
        /// </summary>
        private void Button_Okay(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if ((bool)row.Cells["ColumnX"].Value)
                {
                    int level;

                    // A level left as text by a rejected edit, with or without an error mark,
                    // counts as -1 and fails the range check.
                    if (row.Cells["ColumnLevel"].Value is int)
                    {
                        level = (int)row.Cells["ColumnLevel"].Value;
                    }
                    else if (!string.IsNullOrWhiteSpace(row.Cells["ColumnLevel"].ErrorText))
                    {
                        level = -1;
                    }
                    else
                    {
                        level = -1;
                    }

                    if ( level < 0 || level > 20)
                    {
                        string acronym = (string)row.Cells["ColumnAcronym"].Value;

                        MessageBox.Show(this, string.Format("The {0} object tile level is not valid.\r\n\r\n", acronym) +
                                              "Please edit the value to set the minimum tile level for this object.\r\n\r\n" +
                                              "Check and fix the level value errors of any other objects.", "Could not process the script.");

                        return;
                    }
                }
            }

            // Offers to save edits before closing; the answer does not stop processing.
            ShouldSave();

            // Cleared first so that only this run's checked rows are recorded.
            ncvScript.AcronymTypeTable.Clear();

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if ((bool)row.Cells["ColumnX"].Value)
                {
                    string a = (string)row.Cells["ColumnAcronym"].Value;
                    string t = (string)row.Cells["ColumnType"].Value;
                    int l = (int)row.Cells["ColumnLevel"].Value;

                    ncvScript.RecordAcronymTypeScale(a, t, l);
                }
            }

            // When ncvScript reports itself empty, the form stays open instead of returning OK.
            if ( ncvScript.IsEmpty())
            {
                MessageBox.Show(this, "There are no objects selected to process.", "Could not close the form as Okay");

                return;
            }

            DialogResult = DialogResult.OK;

            Close();
        }
        /// <summary>
        /// Only raises the flag; the running scan stops at its next bTerminate check.
        /// </summary>
        private void Button_Abort(object sender, EventArgs e)
        {
            bTerminate = true;
        }
        /// <summary>
        /// The form shows a wait cursor during scans. It is turned off while the pointer is over
        /// Abort and back on when the pointer leaves.
        /// </summary>
        private void Mouse_Enter(object sender, EventArgs e)
        {
            this.UseWaitCursor = false;
        }
        private void Mouse_Leave(object sender, EventArgs e)
        {
            this.UseWaitCursor = true;
        }
        private void File_New(object sender, EventArgs e)
        {
            FileNew();
        }
        private void File_Open(object sender, EventArgs e)
        {
            FileOpen();
        }
        private void File_Save(object sender, EventArgs e)
        {
            FileSave();
        }
        private void File_SaveAs(object sender, EventArgs e)
        {
            FileSaveAs("");
        }
        /// <summary>
        /// Abort stays visible while MakeNcvScript runs, and Form_Closing treats a visible Abort
        /// button as a scan in progress.
        /// </summary>
        private void File_MakeDefaultScript(object sender, EventArgs e)
        {
            this.UseWaitCursor = true;
            buttonAbort.Show();

            MakeNcvScript();
            
            buttonAbort.Hide();
            this.UseWaitCursor = false;
        }
        /// <summary>
        /// ClassHelp.Close in Form_Closing closes this help again.
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
        /// <summary>
        /// Reload reads the stored values. GetValidFormLocation can change the size through its ref
        /// argument before both values are applied.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();

            Size size = formSettings.FormSize;

            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }
        /// <summary>
        /// When ThisIsClient is true nothing is stored. The window is restored to Normal first, so
        /// the saved Location and Size are its normal bounds, not those of a minimised or maximised
        /// window.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;  //  Ignore
            }

            WindowState = FormWindowState.Normal;

            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;

            formSettings.Save();
        }
        /// <summary>
        /// Both ncvScript tables start empty each time the form loads, and the last script path, if
        /// any, is reopened. modified is reset because loading rows is not an edit.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            ncvScript.ObjectMinScaleTable.Clear();
            ncvScript.AcronymTypeTable.Clear();

            if (!string.IsNullOrWhiteSpace(formSettings.Pathname))
            {
                FileOpen(formSettings.Pathname);
            }

            buttonOkay.Focus();

            modified = false;
        }
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Closing while a scan runs needs confirmation; on Yes, bTerminate stops the scan at its
        /// next check. Unsaved edits are then offered for saving, help is closed, and the settings
        /// are stored. formSettings.Save also keeps Pathname and BinFolder, which Form_Load and
        /// FileNew use next time.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            if (buttonAbort.Visible)
            {
                if (MessageBox.Show(this, "If you close the form, the program will stop making the default NCV script.\r\n\r\n" +
                                          "Do you really want to close the form now?",
                                          "Verify: Close NCV Scipt Form",
                                          MessageBoxButtons.YesNo,
                                          MessageBoxIcon.Question)
                                          == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }

                bTerminate = true;
            }

            ShouldSave();

            ClassHelp.Close(this, "");

            SaveFormSettings();
        }
    }
}
