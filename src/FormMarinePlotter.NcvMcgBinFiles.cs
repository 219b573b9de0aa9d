/*
 * Converts a list of MCG chart files into a folder of append-only binary files, one file per
 * feature acronym, kept in separate Areas, Lines, Points and Soundings subfolders. Before any
 * writing it empties or creates the destination folder, because every record is appended. It then
 * loads each MCG file in turn and walks its areas, lines, points and soundings. Each object is
 * written to the file for its acronym, and every attribute value is also passed to the shared
 * ncvScript object, which saves the collected SCAMIN data into the destination folder at the end.
 * A user abort, an I/O failure or an MCG file that will not load stops the run early, but the
 * SCAMIN save and the cleanup still run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using ShapefileLib;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Build bin-files containing the Areas, Lines, Points, and Soundings in a list of MCG files.  The user
        /// will need to deploy this folder in a solid state drive for faster performance.  The program will build 
        /// the file \Common\tileaccess.xml to contain the Minimum Display Scale and the display color of each entry.
        /// 
        /// Each acronym/type appears in a separate file.  Areas with the acronym DEPARE get the depth color token
        /// appended to the acronym.
        /// 
        /// Additionally, Acronym=SOUNDG contains all of the depth soundings.
        /// 
        /// The bin-file format is:
        /// "Area"  uint GeoId  "attr"  int attributeCount  { uint attrTag  string attrAcronym  string attrValue }
        ///         "attrEnd"  "nodes" uint count { nid double latitude  double longitude }  "nodesEnd"  
        /// "Line"  uint GeoId  "attr"  int attributeCount  { uint attrTag  string attrAcronym  string attrValue }
        ///         "attrEnd"  "nodes" uint count { nid double latitude  double longitude }  "nodesEnd"  
        /// "Point" uint GeoId  "attr"  int attributeCount  { uint attrTag  string attrAcronym  string attrValue }
        ///         "attrEnd"  "nodes" int 1  nid double latitude  double longitude  "nodesEnd"  
        /// "Sounding" nid double latitude  double longitude  int depth*10
        /// 
        /// After the bin-files are made, place the folder in a solid-state drive.
        /// </summary>
        public bool NcvMakeMcgBinFiles(List<string> files, string dstFolder)
        {
            // Called with false before any work starts; every loop below polls bTerminate between
            // objects.
            ShouldTerminate(false);

            // A blank destination fails at once, before any dialog is shown or anything on disk is
            // touched.
            if (string.IsNullOrWhiteSpace(dstFolder))
                return false;

            // The script object belongs to the tile-cache form and is shared with it. It collects
            // minimum-scale data for every object written below, and SaveSCAMIN writes that data
            // out at the end.
            ClassNcvScript ncvScript = ClassForms.formNcvTileCache.ncvScript;

            // Check that the dstFolder does not already contain an ncvBin folder:
            //      \US5__ER5F0_FIA0__exchangeset__1C_11\Mcg_ed9_Bin\Areas\ACHARE\20D02EA0\A-0212233044.ncvBin

            if (Directory.Exists(dstFolder))
            {
                // Searches all subfolders, because the bin-files sit several levels below
                // dstFolder, under kind and acronym folders.
                string[] files0 = Directory.GetFiles(dstFolder, "*.ncvBin", SearchOption.AllDirectories);
                // Old files must go: every write below opens with FileMode.Append, so records from
                // an earlier run would stay in front of the new ones in the same acronym file.
                if (files0.Length > 0)
                {
                    // Answering No returns false before any file is deleted, so the user can
                    // rename the folder and keep the old output.
                    if (MessageBox.Show(this, $"Folder: {dstFolder}\r\n\r\nThere are {files0.Length} existing *.ncvBin acronym files. The program needs to delete these files.\r\n\r\n" +
                        "If you want to save these files, select \"No\", rename the parent folder, and then restart this command.\r\n\r\nDo you want to delete these files now?",
                        "Warning: Need to delete existing acronym files", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        return false;

                    // Deletion stops at the first failure. Files already removed stay removed and
                    // the method returns false, so the folder can be left half-cleared.
                    foreach (string file in files0)
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0259", "FormMarinePlotter",
                                $".NcvMakeMcgBinFiles ... could not delete the prior acronym mcg-file\r\nFile: {file}\r\nError: {ex.Message}");
                            return false;
                        }
                    }
                }
            }
            else // the folder was not there.  Make it so.
            {
                // CreateDirectory also creates any missing parent folders of dstFolder.
                try
                {
                    Directory.CreateDirectory(dstFolder);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0260", "FormMarinePlotter",
                        $".NcvMakeMcgBinFiles ... could not create the acronym folder\r\nFolder: {dstFolder}\r\nError: {ex.Message}");
                    return false;
                }
            }


            // This outer try wraps the whole conversion. An exception that escapes every inner
            // handler is only shown in a message box, and execution then continues to the SCAMIN
            // save and the cleanup, which still run.
            try
            {
                // The progress bar has one step per MCG file. Finer progress inside a file is
                // shown only through the wait-message text.
                ShowWait(true, $"Processing {files.Count} MCG files . . . please wait", true, true);
                ProgressBarSetMaximum(files.Count);

                // Record the next FID in a file for each acronym
                acronymFIDs.Clear();
                // Each variable holds the last FID returned by GetNewFID for its kind. The value
                // is written into each record and also shown in the error dialog if the next
                // GetNewFID call throws. At that point it still holds the previous object's FID,
                // or 0 for the first object.
                uint fidA = 0, fidL = 0, fidP = 0;
                // cntr is 1-based once incremented. The percentage in the wait messages is integer
                // math: for example, file 3 of 8 gives 100*3/8 = 37.
                int cntr = 0;
                // bAbort is set when a folder or FID problem occurs, or when a write fails, inside
                // an object loop. The checks after each loop turn that into a stop of the outer
                // file loop.
                bool bAbort = false;
                foreach (string file in files)
                {
                    cntr++;
                    // Pumping pending events here lets a terminate request reach bTerminate
                    // between files.
                    DoPendingEvents();
                    if (bTerminate) break;

                    ProgressBarIncrement();

                    // A file that is not yet in memory is opened through FileOpenMCG and then
                    // looked up again. If it still cannot be found, the whole run stops at this
                    // file and any files after it are not processed.
                    ClassMcgData mcgData = ClassMCG.GetMcgData(file);
                    if (mcgData == null)
                    {
                        if (!FileOpenMCG(file))
                        {
                            // The file could not be opened.  Stop processing.
                            break;
                        }
                    }
                    mcgData = ClassMCG.GetMcgData(file);
                    // The second lookup also covers a FileOpenMCG that returned true but left no
                    // data to read.
                    if (mcgData == null) break;

                    // Create or append to the bin-file for each Area acronym
                    int cntr0 = 0;
                    // Areas are written first, then lines, points and soundings. Each kind goes to
                    // its own subfolder and its own set of acronym files.
                    foreach (ClassMcgArea area in mcgData.Areas.list)
                    {
                        // The test runs before cntr0 is incremented, so the message is refreshed
                        // at objects 0, 100, 200 and so on, which always includes the first area.
                        if (cntr0 % 100 == 0)
                            ShowWait(true, $"Make MCG bin-file {cntr} to {files.Count} for AREA {cntr0} to {mcgData.Areas.list.Count} {100 * cntr / files.Count}% . . . please wait", true, true);
                        cntr0++;

                        DoPendingEvents();
                        // This break leaves only the area loop. The line, point and sounding loops
                        // check bTerminate on their first object and exit too, and the file loop
                        // then stops at its top.
                        if (bTerminate) break;

                        // Add the depth color to the DEPARE acronym
                        string acronym = area.acronym;
                        // Depth areas are split by color into separate files. Every "DEP" inside
                        // the token becomes "_", so a token such as "DEPMD" would give the acronym
                        // DEPARE_MD.
                        if (acronym == "DEPARE")
                        {
                            string token = area.GetDepthColorToken();
                            token = token.Replace("DEP", "_");
                            acronym += token;
                        }

                        // Set to empty before the try, so the outer catch can still name a path if
                        // GetBinFilePathname itself throws.
                        string path = "";
                        try
                        {
                            // The returned path decides which file this area is appended to. All
                            // areas with the same acronym, from every MCG file in the list, end up
                            // in the same file.
                            path = GetBinFilePathname(dstFolder, "Areas", acronym);
                            string folder = GetFolderFromPathname(path);

                            // A blank folder is treated as fatal for the whole run, not just for
                            // this object.
                            if (string.IsNullOrWhiteSpace(folder))
                            {
                                MessageBox.Show(this, "FormMarinePlotter.NcvMakeMcgBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + path, "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }
                            // be extra safe.  Make sure the folder exists
                            if (!Directory.Exists(folder))
                            {
                                // A failure here ends the run. Unlike the outer catch, it does not
                                // skip the object and carry on.
                                try
                                {
                                    // Make the parent folders too
                                    Directory.CreateDirectory(folder);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this, $"FormMarinePlotter.NcvMakeMcgBinFiles\r\nCould not create the folder\r\n\r\n{folder}\r\n\r\nError: {ex.Message}", "Un-expected error encountered");
                                    bAbort = true;
                                    break;
                                }
                            }
                            // Update the FID and record it in the file
                            try
                            {
                                // A failure to get an FID also ends the run, because a record
                                // without a valid FID would break the per-acronym numbering.
                                fidA = GetNewFID("A", acronym);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, $"AREA {acronym} {fidA}\r\n{file}\r\n{ex.Message}\r\n{ex.StackTrace}", "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }

                            // Called with "-1" and false for every area, even one that has no
                            // attributes, so each acronym written here reaches ncvScript at least
                            // once.
                            ncvScript.RecordChartObjectMinScale(acronym, "A", "-1", false);

                            // Now write the acronym object info
                            try
                            {
                                // The file is opened and closed again for each object. Append
                                // creates it if it is missing and writes at its end.
                                // FileShare.Read lets other readers open it while it is being
                                // written.
                                using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                {
                                    // BinaryWriter writes strings with a length prefix, so the
                                    // marker strings such as "Area", "attr" and "nodesEnd" can be
                                    // checked by a reader that walks the file record by record.
                                    bw.Write("Area");
                                    bw.Write(fidA);     // A unique feature identifier
                                    // Write the attributes
                                    bw.Write("attr");
                                    // Count is an int, written as 4 bytes. It tells a reader how
                                    // many tag, acronym and value triples follow before "attrEnd".
                                    bw.Write(area.attributes.Count);
                                    foreach (ushort attTag in area.attributes.Keys)
                                    {
                                        ClassAttribute attrib = area.attributes[attTag];
                                        // The ushort key is widened to uint, so every tag takes 4
                                        // bytes in the file.
                                        bw.Write((uint)attTag);
                                        bw.Write(attrib.acronym);
                                        bw.Write(attrib.value);

                                        // Update the min scale data
                                        ncvScript.RecordChartObjectMinScale(acronym, "A", attrib.value, attrib.acronym == "SCAMIN");
                                    }
                                    // Write the acronym shape segment 
                                    bw.Write("attrEnd");
                                    bw.Write("nodes");
                                    // The count written next comes from this same list, so the
                                    // count always matches the number of nid, latitude and
                                    // longitude entries that follow.
                                    List<ClassMcgNode> nodes = area.GetNodeList();
                                    // Written as a uint, 4 bytes, the same width as the int 1 that
                                    // point records write.
                                    bw.Write((uint)nodes.Count);
                                    foreach (ClassMcgNode node in nodes)
                                    {
                                        bw.Write(node.nid);
                                        bw.Write(node.lat);
                                        // Latitude is written before longitude in every node,
                                        // matching the layout in the summary above.
                                        bw.Write(node.lon);
                                    }
                                    bw.Write("nodesEnd");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed write ends the run. Part of this record may already
                                // have been appended to the file.
                                ClassErrors.Write("Error0261", "FormMarinePlotter",
                                    $".NcvMakeMcgBinFiles ... could not write the acronym area to\r\nFile: {path}\r\nError: {ex.Message}\r\n\r\n");
                                bAbort = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors that are not caught by the inner handlers, such as from
                            // GetBinFilePathname, GetFolderFromPathname or
                            // RecordChartObjectMinScale, are only logged here. The loop then moves
                            // on to the next area, and bAbort is not set.
                            ClassErrors.Write("Error0262", "FormMarinePlotter",
                                $".NcvMakeMcgBinFiles ... could not write the acronym area to\r\nFile: {path}\r\nError: {ex.Message}");
                        }
                    }
                    // An abort stops here so that this file's lines, points and soundings are not
                    // written.
                    if (bAbort) break;

                    // Create or append to the bin-file for each Line acronym
                    cntr0 = 0;
                    // Lines follow the same steps as areas. There is no depth-color split, the
                    // files go to the Lines subfolder, and FIDs are requested with the "L" kind.
                    foreach (ClassMcgLine line in mcgData.Lines.list)
                    {
                        if (cntr0 % 100 == 0)
                            ShowWait(true, $"Make MCG bin-file {cntr} to {files.Count} for LINE {cntr0} to {mcgData.Lines.list.Count} {100 * cntr / files.Count}% . . . please wait", true, true);
                        cntr0++;

                        DoPendingEvents();
                        if (bTerminate) break;

                        string acronym = line.acronym;
                        string path = "";
                        try
                        {
                            // Every line with the same acronym, across all input files, is
                            // appended to one file.
                            path = GetBinFilePathname(dstFolder, "Lines", acronym);
                            string folder = GetFolderFromPathname(path);

                            // A blank folder aborts the whole run, just as it does for areas.
                            if (string.IsNullOrWhiteSpace(folder))
                            {
                                MessageBox.Show(this, "FormMarinePlotter.NcvMakeMcgBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + path, "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }
                            // be extra safe.  Make sure the folder exists
                            if (!Directory.Exists(folder))
                            {
                                try
                                {
                                    // Make the parent folders too
                                    Directory.CreateDirectory(folder);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this, $"FormMarinePlotter.NcvMakeMcgBinFiles\r\nCould not create the folder\r\n\r\n{folder}\r\n\r\nError: {ex.Message}", "Un-expected error encountered");
                                    bAbort = true;
                                    break;
                                }
                            }
                            // Update the FID and record it in the file
                            try
                            {
                                // Requested after the folder checks, so a run that aborts on a
                                // folder problem does not use up an FID.
                                fidL = GetNewFID("L", acronym);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, $"Line {acronym} {fidL}\r\n{file}\r\n{ex.Message}\r\n{ex.StackTrace}", "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }

                            // Registers the acronym under kind "L" before its attribute values are
                            // passed in.
                            ncvScript.RecordChartObjectMinScale(acronym, "L", "-1", false);

                            // Now write the acronym object info
                            try
                            {
                                // Opened in append mode for every line, so that records from
                                // successive MCG files follow one another in the file.
                                using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                {
                                    bw.Write("Line");
                                    bw.Write(fidL);     // A unique feature identifier
                                    // Write the attributes
                                    bw.Write("attr");
                                    // The attribute count goes before the triples so that a reader
                                    // knows how many to read.
                                    bw.Write(line.attributes.Count);
                                    foreach (ushort attTag in line.attributes.Keys)
                                    {
                                        ClassAttribute attrib = line.attributes[attTag];
                                        bw.Write((uint)attTag);
                                        bw.Write(attrib.acronym);
                                        bw.Write(attrib.value);

                                        // Update the min scale data
                                        ncvScript.RecordChartObjectMinScale(acronym, "L", attrib.value, attrib.acronym == "SCAMIN");
                                    }
                                    // Write the acronym shape segment 
                                    bw.Write("attrEnd");
                                    bw.Write("nodes");

                                    {
                                        // The node count and the node entries come from the same
                                        // list, so they always agree.
                                        List<ClassMcgNode> nodes = line.GetNodeList();
                                        bw.Write((uint)nodes.Count);
                                        foreach (ClassMcgNode node in nodes)
                                        {
                                            bw.Write(node.nid);
                                            bw.Write(node.lat);
                                            bw.Write(node.lon);
                                        }
                                        // The marker closes the line record, so the next record's
                                        // kind string follows at once.
                                        bw.Write("nodesEnd");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed write ends the run. Part of the record may be left at
                                // the end of the file.
                                ClassErrors.Write("Error0263", "FormMarinePlotter",
                                    $".NcvMakeMcgBinFiles ... could not write the acronym line to\r\nFile: {path}\r\nError: {ex.Message}\r\n\r\n");
                                bAbort = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged only; the loop continues with the next line.
                            ClassErrors.Write("Error0264", "FormMarinePlotter",
                                $".NcvMakeMcgBinFiles ... could not write the acronym line to\r\nFile: {path}\r\nError: {ex.Message}");
                        }
                    }
                    // Stops the file loop before this file's points are written.
                    if (bAbort) break;

                    // Create or append to the bin-file for each Point acronym
                    cntr0 = 0;
                    // Points use the same attribute block as areas and lines, but have exactly one
                    // node, taken from point.node instead of a node list.
                    foreach (ClassMcgPoint point in mcgData.Points.list)
                    {
                        // The message is refreshed every 100 points, starting at the first.
                        if (cntr0 % 100 == 0)
                            ShowWait(true, $"Make MCG bin-file {cntr} to {files.Count} for POINT {cntr0} of {mcgData.Points.list.Count} {100 * cntr / files.Count}% . . . please wait", true, true);
                        cntr0++;

                        DoPendingEvents();
                        if (bTerminate) break;

                        string acronym = point.acronym;
                        string path = "";
                        try
                        {
                            // All points with the same acronym share one file in the Points
                            // subfolder.
                            path = GetBinFilePathname(dstFolder, "Points", acronym);
                            string folder = GetFolderFromPathname(path);

                            // A blank folder aborts the whole run.
                            if (string.IsNullOrWhiteSpace(folder))
                            {
                                MessageBox.Show(this, "FormMarinePlotter.NcvMakeMcgBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + path, "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }
                            // be extra safe.  Make sure the folder exists
                            if (!Directory.Exists(folder))
                            {
                                try
                                {
                                    // Make the parent folders too
                                    Directory.CreateDirectory(folder);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this, $"FormMarinePlotter.NcvMakeMcgBinFiles\r\nCould not create the folder\r\n\r\n{folder}\r\n\r\nError: {ex.Message}", "Un-expected error encountered");
                                    bAbort = true;
                                    break;
                                }
                            }
                            // Update the FID and record it in the file
                            try
                            {
                                // FIDs for points are requested with the "P" kind.
                                fidP = GetNewFID("P", acronym);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, $"POINT {acronym} {fidP}\r\n{file}\r\n{ex.Message}\r\n{ex.StackTrace}", "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }

                            // Registers the acronym under kind "P" before its attribute values are
                            // passed in.
                            ncvScript.RecordChartObjectMinScale(acronym, "P", "-1", false);

                            // Now write the acronym object info
                            try
                            {
                                // Opened in append mode for every point.
                                using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                {
                                    bw.Write("Point");
                                    bw.Write(fidP);     // A unique feature identifier
                                    // Write the attributes
                                    bw.Write("attr");
                                    // Same attribute-count layout as areas and lines.
                                    bw.Write(point.attributes.Count);
                                    foreach (ushort attTag in point.attributes.Keys)
                                    {
                                        ClassAttribute attrib = point.attributes[attTag];
                                        bw.Write((uint)attTag);
                                        bw.Write(attrib.acronym);
                                        bw.Write(attrib.value);

                                        // Update the min scale data
                                        ncvScript.RecordChartObjectMinScale(acronym, "P", attrib.value, attrib.acronym == "SCAMIN");
                                    }
                                    // Write the acronym shape segment 
                                    bw.Write("attrEnd");
                                    bw.Write("nodes");

                                    // The literal is an int, so it takes 4 bytes, the same width
                                    // as the uint count in area and line records. A reader can use
                                    // one layout for the count field.
                                    bw.Write(1);    // one node
                                    // The single node uses the same nid, latitude, longitude order
                                    // as area and line nodes.
                                    bw.Write(point.node.nid);
                                    bw.Write(point.node.lat);
                                    bw.Write(point.node.lon);
                                    bw.Write("nodesEnd");
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed write ends the run.
                                ClassErrors.Write("Error0265", "FormMarinePlotter",
                                    $".NcvMakeMcgBinFiles ... could not write the acronym point to\r\nFile: {path}\r\nError: {ex.Message}\r\n\r\n");
                                bAbort = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged only; the loop continues with the next point.
                            ClassErrors.Write("Error0266", "FormMarinePlotter",
                                $".NcvMakeMcgBinFiles ... could not write the acronym point to\r\nFile: {path}\r\nError: {ex.Message}");
                        }
                    }
                    // Stops the file loop before this file's soundings are written.
                    if (bAbort) break;


                    // Append every sounding to the single SOUNDG bin-file
                    cntr0 = 0;
                    // Soundings from every input file go into one SOUNDG file. They have no FID
                    // and no attribute block.
                    foreach (ClassMcgSounding sounding in mcgData.Soundings.list)
                    {
                        // The message is refreshed every 100 soundings, starting at the first.
                        // Unlike the other messages, it has no percent sign after the number.
                        if (cntr0 % 100 == 0)
                            ShowWait(true, $"Make MCG bin-file {cntr} to {files.Count} for SOUNDING {cntr0} of {mcgData.Soundings.list.Count} {100 * cntr / files.Count} . . . please wait", true, true);
                        cntr0++;

                        DoPendingEvents();
                        if (bTerminate) break;

                        // Put all soundings in one file.
                        string path = "";
                        // A fixed acronym, used both for the file name and for the min-scale
                        // records.
                        string acronym = "SOUNDG";
                        try
                        {
                            // The path is the same for every sounding, but it is still rebuilt,
                            // and the folder checked, on each pass.
                            path = GetBinFilePathname(dstFolder, "Soundings", "SOUNDG");
                            string folder = GetFolderFromPathname(path);

                            // A blank folder aborts the whole run.
                            if (string.IsNullOrWhiteSpace(folder))
                            {
                                MessageBox.Show(this, "FormMarinePlotter.NcvMakeMcgBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + path, "Un-expected error encountered");
                                bAbort = true;
                                break;
                            }
                            // be extra safe.  Make sure the folder exists
                            if (!Directory.Exists(folder))
                            {
                                try
                                {
                                    // Make the parent folders too
                                    Directory.CreateDirectory(folder);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this, $"FormMarinePlotter.NcvMakeMcgBinFiles\r\nCould not create the folder\r\n\r\n{folder}\r\n\r\nError: {ex.Message}", "Un-expected error encountered");
                                    bAbort = true;
                                    break;
                                }
                            }

                            // Registers SOUNDG under kind "S" once for each sounding.
                            ncvScript.RecordChartObjectMinScale(acronym, "S", "-1", false);

                            // Now write the acronym object info
                            try
                            {
                                // Opened in append mode for each sounding, so all soundings from
                                // all input files end up in one file.
                                using (BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                {
                                    // Sounding records have no "nodesEnd" or other closing marker.
                                    // A reader finds the end of a record from the fixed fields
                                    // that follow the kind string.
                                    bw.Write("Sounding");
                                    bw.Write(sounding.node.nid);
                                    bw.Write(sounding.node.lat);
                                    bw.Write(sounding.node.lon);
                                    // The depth is stored in tenths and the cast truncates toward
                                    // zero: 12.34 becomes 123.4 and then 123, and -1.27 becomes
                                    // -12.7 and then -12.
                                    bw.Write((int)(sounding.depth * 10.0f));
                                    // Update the min scale data from the attributes
                                    foreach (ushort attTag in sounding.attributes.Keys)
                                    {
                                        // Sounding attributes are not written to the file; they
                                        // only feed the min-scale data.
                                        ClassAttribute attrib = sounding.attributes[attTag];
                                        // Only a SCAMIN attribute is passed with the flag set to
                                        // true.
                                        ncvScript.RecordChartObjectMinScale(acronym, "S", attrib.value, attrib.acronym == "SCAMIN");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed write ends the run. Part of the record may be left at
                                // the end of the file.
                                ClassErrors.Write("Error0267", "FormMarinePlotter",
                                    $".NcvMakeMcgBinFiles ... could not write the acronym sounding to\r\nFile: {path}\r\nError: {ex.Message}\r\n\r\n");
                                bAbort = true;
                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logged only; the loop continues with the next sounding.
                            ClassErrors.Write("Error0268", "FormMarinePlotter",
                                $".NcvMakeMcgBinFiles ... could not write the acronym sounding to\r\nFile: {path}\r\nError: {ex.Message}");
                        }
                    }
                    // This is the last abort check in each file pass. Without it, the next MCG
                    // file would still be processed after a fatal error.
                    if (bAbort) break;
                }
            }
            catch (Exception ex)
            {
                // This only reports the error. Execution then continues to the SCAMIN save and
                // cleanup, and the method still returns true.
                MessageBox.Show(this, $"FormMarinePlotter.NcvMakeMcgBinFiles[0] ... {ex.Message}", "Could create the MCG bin-files.");
            }

            // Write the modified SCAMIN and tileaccess.xml files
            ncvScript.SaveSCAMIN(dstFolder);

            // The SCAMIN save just above and this cleanup run after a normal finish, a user
            // termination, an abort or an exception caught by the outer handler.
            ShowWait(false, "", true, true);
            // Clearing the loaded MCG list releases the chart data that was read for this
            // conversion, so later lookups will load files again through FileOpenMCG.
            if (ClassMCG.McgList.Count > 0) ClassMCG.McgList.Clear();
            // Reached on every path that gets past folder preparation, including runs that stopped
            // early. Only the checks and the cleanup at the start return false.
            return true;
        }

    }
}
