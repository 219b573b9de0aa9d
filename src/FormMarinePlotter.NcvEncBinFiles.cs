/*
 * Converts a list of ENC chart files into binary record files grouped by geometry kind (Areas,
 * Lines, Points, Soundings) and by acronym, and records each object's minimum-scale attributes in
 * the shared NCV script so they can be saved next to the bin files. A separate pair of methods
 * puts the form into a locked tile-creation mode and later restores every menu, toolbar, view and
 * size setting they saved in the ncv fields. Two tile drivers then read the bin files back level
 * by level and hand them to the per-kind tile makers. All long loops pump UI events and poll
 * bTerminate, which NcvCreateTilesStop sets, so the user can cancel midway. The expected order is
 * to make the bin files first, then call NcvTileCreateStart, one of the tile drivers, and
 * NcvTileCreateFinish.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        //==============================================================================
        // Make NCV bin-files from ENC files
        //==============================================================================

        public bool NcvMakeEncBinFiles(List<string> files, string dstFolder)
        {
            // Declared outside the loops so that every catch block can report the file being
            // written. It is reset to "" before each object so a message never shows the path of
            // the previous object.
            string tmpPathname;
            // Clears any earlier stop request before starting. Without this, a cancel left over
            // from an earlier run would end this run at the first bTerminate check.
            ShouldTerminate(false);

            // A blank destination returns false before any file is deleted or created.
            if (string.IsNullOrWhiteSpace(dstFolder))
            {
                return false;
            }

            // override base scams with higher values.
            // needs SCAMIN to be the first in each list

            ClassNcvScript chartScamins = ClassForms.formNcvTileCache.ncvScript;

            // Every record below is written with FileMode.Append, so any *.ncvBin file already
            // under the folder, in any subfolder, would have the new records added after its old
            // ones. This is why existing files must be removed before the run starts.
            if (Directory.Exists(dstFolder))
            {
                string[] binfiles = Directory.GetFiles(dstFolder, "*.ncvBin", System.IO.SearchOption.AllDirectories);
                if (binfiles.Length > 0)
                {
                    // Choosing "No" returns false with nothing deleted and nothing written.
                    if (MessageBox.Show(this, string.Format("Folder: {0}\r\n\r\n", dstFolder)
                               + string.Format("There are {0} existing *.ncvBin acronym files. The program needs to delete these files.\r\n\r\n", binfiles.Length)
                               + "If you want to save these files, select \"No\", rename the parent folder, and then restart this command.\r\n\r\n"
                               + "Do you want to delete these files now?",
                               "Warning: Need to delete existing acronym files",
                               MessageBoxButtons.YesNo,
                               MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return false;
                    }

                    // Deletion stops at the first file that cannot be removed and returns false.
                    // Files that were already deleted before that point stay deleted.
                    foreach (string fn in binfiles)
                    {
                        try
                        {
                            File.Delete(fn);
                        }
                        catch (Exception ex)
                        {
                            // Logged through ClassErrors rather than shown in a dialog. The method
                            // then returns false before any processing starts.
                            ClassErrors.Write("Error0269", "FormMarinePlotter",
                              string.Format(".NcvMakeEncBinFiles ... could not delete the prior acronym enc-file\r\nFile: {0}\r\nError: {1}", fn, ex.Message));
                            return false;
                        }
                    }
                }
            }
            else
            {
                // The folder did not exist, so there are no old bin files to clear. Only the root
                // is created here; the kind and acronym subfolders are created on demand when the
                // first record is written.
                try
                {
                    Directory.CreateDirectory(dstFolder);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0270", "FormMarinePlotter",
                      string.Format(".NcvMakeMcgBinFiles ... could not create the acronym folder\r\nFolder: {0}\r\nError: {1}", dstFolder, ex.Message));
                    return false;
                }
            }

            // Exceptions not caught by the inner handlers land in the outer catch. After it, the
            // SCAMIN save, the wait-box cleanup and the return of true still run.
            try
            {
                // Shows a wait box with the file count. The progress bar below advances once per
                // file, not once per object.
                ShowWait(true, string.Format("Processing {0} ENC files . . . please wait", files.Count), true, true);
                ProgressBarSetMaximum(files.Count);

                // Cleared once per run, before any object in any file is processed.
                acronymFIDs.Clear();

                // Declared outside all loops so the GetNewFID catch blocks can include a value in
                // their message. That value is the FID of the previous object of the same kind, or
                // 0 if there was none.
                uint aFID = 0, lFID = 0, pFID = 0;

                // A single node graph is shared by every file and every kind of object. A
                // coordinate looked up by its exact lat/lon is therefore reused, so the same
                // position gets the same nid whether it comes from an area edge, a line or a
                // point.
                ClassMcgData mcg = new ClassMcgData();
                // Scratch list of nodes for the current area or line. It is cleared before each
                // object, so it never carries nodes from one object to the next.
                List<ClassMcgNode> nodes = new List<ClassMcgNode>();

                // count1 is the 1-based number of the file being processed, used only in the
                // progress text.
                int count1 = 0;
                // Set by any fatal failure inside the four object loops. It is checked after each
                // loop so the whole file loop ends. bTerminate, by contrast, breaks each inner
                // loop in turn and then the file loop at its next check.
                bool stopProcessing = false;
                foreach (string encFilePathname in files)
                {
                    count1++;
                    DoPendingEvents();
                    // Cancellation is checked once per file here and once per object inside each
                    // loop.
                    if (bTerminate) { break; }
                    ProgressBarIncrement();

                    // make sure that the file is open
                    ClassEncData encDataNullable = ClassENC.GetEncData(encFilePathname);
                    // If the chart is not loaded yet, it is opened and fetched again. If either
                    // step fails, the break ends the file loop, so the remaining files are skipped
                    // while the method still returns true.
                    if (encDataNullable == null)
                    {
                        bool b = FileOpenENC(encFilePathname, "");
                        if (!b) { break; }
                        encDataNullable = ClassENC.GetEncData(encFilePathname);
                        if (encDataNullable == null) { break; }
                    }
                    ClassEncData encData = encDataNullable;

                    // write the acronyms to the acronym files
                    int count2 = 0;
                    // Area pass. Each area becomes one "Area" record appended to the bin file for
                    // its key under the Areas subfolder.
                    foreach (ClassAreaData areaObject in encData.Areas.List)
                    {
                        // The text is refreshed only when count2 is 0, 100, 200 and so on. The
                        // percentage is based on files, not areas: file 3 of 8 shows (100*3)/8 =
                        // 37 by integer division.
                        if ((count2 % 100) == 0)
                        {
                            ShowWait(true, string.Format("Make ENC bin-file {0} to {1} for AREA {2} to {3} {4}% . . . please wait", count1, files.Count, 
                                count2, encData.Areas.List.Count, (100 * count1) / files.Count), true, true);
                        }
                        count2++;
                        DoPendingEvents();
                        if (bTerminate) { break; }

                        // Objects with no item have no acronym, so they are skipped without
                        // writing anything.
                        if (areaObject.item != null)
                        {
                            string acronym = areaObject.item.acronym;
                            // key chooses the bin file name, while acronym is still used for the
                            // FID and for SCAMIN. The two differ only for DEPARE.
                            string key = acronym;

                            List<ClassAttribute> attributes = areaObject.GetAttributeList();

                            // make different versions of depth areas for the seven Enc Depth Shades
                            if (key == "DEPARE")
                            {
                                // Replacing "DEP" with "_" turns the colour token into a suffix. A
                                // token of, for example, "DEP2" would give the key "DEPARE_2", so
                                // each depth shade is written to its own bin file.
                                string test = ClassSoundings.GetDepthColorToken(attributes);
                                test = test.Replace("DEP", "_");
                                key += test;
                            }

                            // make mcg for the edge vector
                            nodes.Clear();
                            ClassVector areaEdge;
                            // The separate edge vector is used when the area has one; otherwise
                            // the area's own vector supplies the outline coordinates.
                            if (areaObject.areaVector.areaEdgeVector != null) { areaEdge = areaObject.areaVector.areaEdgeVector; }
                            else { areaEdge = areaObject.areaVector; }

                            foreach (ClassCoordinate cc in areaEdge.List)
                            {
                                // Looks the coordinate up by exact lat/lon and creates a node only
                                // when none exists. This keeps one nid per distinct position
                                // across the whole run.
                                ClassMcgNode nn = mcg.Nodes.GetNode(cc.lat, cc.lon);
                                if (nn == null)
                                {
                                    nn = new ClassMcgNode(mcg, cc.lat, cc.lon);
                                    mcg.Nodes.AddNode(nn, true);
                                }
                                nodes.Add(nn);
                            }

                            tmpPathname = "";
                            try
                            {
                                // The bin file path is built from the destination root, the kind
                                // subfolder and the key. Its folder is checked separately because
                                // it may not exist yet.
                                tmpPathname = GetBinFilePathname(dstFolder, "Areas", key);
                                string tmpFolder = GetFolderFromPathname(tmpPathname);
                                // A blank folder from the path shows a message and sets
                                // stopProcessing. The break leaves the area loop, and the check
                                // after the loop ends the whole run.
                                if (string.IsNullOrWhiteSpace(tmpFolder))
                                {
                                    MessageBox.Show(this, "FormMarinePlotter.NcvMakeEncBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + tmpPathname, "Un-expected error encountered");
                                    stopProcessing = true;
                                    break;
                                }

                                // The kind or acronym subfolder is created the first time a key is
                                // seen. If creation fails, the run stops the same way as for a
                                // blank folder.
                                if (!Directory.Exists(tmpFolder))
                                {
                                    try
                                    {
                                        Directory.CreateDirectory(tmpFolder);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(this,
                          "FormMarinePlotter.NcvMakeEncBinFiles\r\n" +
                          string.Format("Could not create the folder\r\n\r\n{0}\r\n\r\nError: {1}", tmpFolder, ex.Message),
                          "Un-expected error encountered");
                                        stopProcessing = true;
                                        break;
                                    }
                                }

                                try
                                {
                                    // A FID that cannot be issued stops the run. The message then
                                    // shows aFID still holding the previous area's value.
                                    aFID = GetNewFID("A", acronym);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this,
                                          string.Format("AREA {0} {1}\r\n{2}\r\n{3}\r\n{4}", acronym, aFID, encFilePathname, ex.Message, ex.StackTrace),
                                          "Un-expected error encountered");
                                    stopProcessing = true;
                                    break;
                                }

                                // scamin in base
                                chartScamins.RecordChartObjectMinScale(acronym, "A", "-1", false);

                                try
                                {
                                    // Append plus FileShare.Read means records from every object
                                    // and every file with the same key pile up in one file, in
                                    // processing order. The file is opened and closed once per
                                    // object.
                                    using (BinaryWriter writer = new BinaryWriter(File.Open(tmpPathname, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                    {
                                        // Record layout, which the tile makers must read in
                                        // exactly this order: the length-prefixed string "Area",
                                        // the uint FID, the string "attr", an int attribute count,
                                        // then code, acronym and value for each attribute, the
                                        // string "attrEnd", the string "nodes", a uint node count,
                                        // then nid, lat and lon for each node, and finally the
                                        // string "nodesEnd".
                                        writer.Write("Area");
                                        writer.Write(aFID);

                                        writer.Write("attr");
                                        writer.Write(attributes.Count);
                                        foreach (ClassAttribute atr in attributes)
                                        {
                                            writer.Write(atr.code);
                                            writer.Write(atr.acronym);
                                            writer.Write(atr.value);
                                            // Every attribute value is offered to the script, but
                                            // the last argument is true only when the attribute is
                                            // SCAMIN. The earlier call with "-1" and false
                                            // registers the acronym even when no SCAMIN is
                                            // present.
                                            chartScamins.RecordChartObjectMinScale(acronym, "A", atr.value, (atr.acronym == "SCAMIN"));
                                        }
                                        writer.Write("attrEnd");

                                        writer.Write("nodes");
                                        // Cast to uint so the node count has the same 4-byte
                                        // unsigned form as the point records, which write (uint)1.
                                        writer.Write((uint)nodes.Count);
                                        foreach (ClassMcgNode nn in nodes)
                                        {
                                            writer.Write(nn.nid);
                                            writer.Write(nn.lat);
                                            writer.Write(nn.lon);
                                        }
                                        writer.Write("nodesEnd");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A write failure is logged and stops the whole run. Any bytes
                                    // already written to the file before the exception stay in it.
                                    ClassErrors.Write("Error0271", "FormMarinePlotter",
                                      string.Format(".NcvMakeEncBinFiles ... could not write the acronym area to\r\nFile: {0}\r\nError: {1}", tmpPathname, ex.Message));
                                    stopProcessing = true;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // This outer handler only logs and lets the loop go on with the
                                // next area. It catches exceptions that no inner handler took,
                                // such as those from building the path.
                                ClassErrors.Write("Error0272", "FormMarinePlotter",
                                  string.Format(".NcvMakeEncBinFiles ... could not write the acronym area to\r\nFile: {0}\r\nError: {1}", tmpPathname, ex.Message));
                            }
                        }
                    }
                    // Stops the file loop if any area failed fatally. The line, point and sounding
                    // passes for this file are skipped as well.
                    if (stopProcessing) { break; }

                    // write the acronyms to the acronym files
                    count2 = 0;
                    // Line pass. It follows the area pass, except that the key is always the plain
                    // acronym and the nodes come from the line's own vector, with no edge vector
                    // involved.
                    foreach (ClassLineData lineObject in encData.Lines.List)
                    {
                        if ((count2 % 100) == 0)
                        {
                            ShowWait(true, string.Format("Make ENC bin-file {0} to {1} for LINE {2} to {3} lines {4}% . . . please wait", count1, files.Count, 
                                count2, encData.Lines.List.Count, (100 * count1) / files.Count), true, true);
                        }
                        count2++;
                        DoPendingEvents();
                        if (bTerminate) { break; }

                        // Lines with no item are skipped, as areas are.
                        if (lineObject.item != null)
                        {
                            string acronym = lineObject.item.acronym;
                            tmpPathname = "";

                            List<ClassAttribute> attributes = lineObject.GetAttributeList();

                            // make mcg for the edge vector
                            nodes.Clear();
                            // Vertices are turned into shared nodes in order, so the node list
                            // keeps the direction of the line.
                            foreach (ClassCoordinate cc in lineObject.lineVector.List)
                            {
                                ClassMcgNode nn = mcg.Nodes.GetNode(cc.lat, cc.lon);
                                if (nn == null)
                                {
                                    nn = new ClassMcgNode(mcg, cc.lat, cc.lon);
                                    mcg.Nodes.AddNode(nn, true);
                                }
                                nodes.Add(nn);
                            }

                            try
                            {
                                // Every line with the same acronym goes to the same file under the
                                // Lines subfolder.
                                tmpPathname = GetBinFilePathname(dstFolder, "Lines", acronym);
                                string tmpFolder = GetFolderFromPathname(tmpPathname);
                                if (string.IsNullOrWhiteSpace(tmpFolder))
                                {
                                    MessageBox.Show(this, "FormMarinePlotter.NcvMakeEncBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + tmpPathname, "Un-expected error encountered");
                                    stopProcessing = true;
                                    break;
                                }

                                if (!Directory.Exists(tmpFolder))
                                {
                                    try
                                    {
                                        Directory.CreateDirectory(tmpFolder);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(this,
                          "FormMarinePlotter.NcvMakeEncBinFiles\r\n" +
                          string.Format("Could not create the folder\r\n\r\n{0}\r\n\r\nError: {1}", tmpFolder, ex.Message),
                          "Un-expected error encountered");
                                        stopProcessing = true;
                                        break;
                                    }
                                }

                                try
                                {
                                    // lFID is kept separate from aFID and pFID. The kind letter
                                    // passed here is "L".
                                    lFID = GetNewFID("L", acronym);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(this,
                                          string.Format("LINE {0} {1}\r\n{2}\r\n{3}\r\n{4}", acronym, lFID, encFilePathname, ex.Message, ex.StackTrace),
                                          "Un-expected error encountered");
                                    stopProcessing = true;
                                    break;
                                }

                                // scamin in base
                                chartScamins.RecordChartObjectMinScale(acronym, "L", "-1", false);

                                try
                                {
                                    // Same append-and-share rule as for areas. The record layout
                                    // is identical except that the leading tag is "Line".
                                    using (BinaryWriter writer = new BinaryWriter(File.Open(tmpPathname, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                    {
                                        writer.Write("Line");
                                        writer.Write(lFID);

                                        writer.Write("attr");
                                        writer.Write(attributes.Count);
                                        foreach (ClassAttribute atr in attributes)
                                        {
                                            writer.Write(atr.code);
                                            writer.Write(atr.acronym);
                                            writer.Write(atr.value);
                                            // The SCAMIN attribute is recorded under kind "L", so
                                            // each acronym keeps its minimum scale separately per
                                            // kind.
                                            chartScamins.RecordChartObjectMinScale(acronym, "L", atr.value, (atr.acronym == "SCAMIN"));
                                        }
                                        writer.Write("attrEnd");

                                        writer.Write("nodes");
                                        writer.Write((uint)nodes.Count);
                                        foreach (ClassMcgNode nn in nodes)
                                        {
                                            writer.Write(nn.nid);
                                            writer.Write(nn.lat);
                                            writer.Write(nn.lon);
                                        }
                                        writer.Write("nodesEnd");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged, and stopProcessing ends the run after the line loop.
                                    ClassErrors.Write("Error0273", "FormMarinePlotter",
                                      string.Format(".NcvMakeEncBinFiles ... could not write the acronym line to\r\nFile: {0}\r\nError: {1}\r\n\r\n", 
                                      tmpPathname, ex.Message));
                                    stopProcessing = true;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Non-fatal: logged, and the next line is processed.
                                ClassErrors.Write("Error0274", "FormMarinePlotter",
                                  string.Format(".NcvMakeEncBinFiles ... could not write the acronym line to\r\nFile: {0}\r\nError: {1}", tmpPathname, ex.Message));
                            }
                        }
                    }
                    // Ends the file loop if any line failed fatally.
                    if (stopProcessing) { break; }

                    // write the acronyms to the acronym files
                    count2 = 0;
                    // Points do not use the scratch list; each point writes its single node
                    // directly.
                    nodes.Clear();
                    // First point pass handles every acronym except SOUNDG. Soundings are written
                    // in a second pass with their own record layout. count2 counts only the
                    // handled points, but the progress text shows the full points count as the
                    // total.
                    foreach (ClassPointData pointObject in encData.Points.List)
                    {
                        DoPendingEvents();
                        if (bTerminate) { break; }

                        if (pointObject.item != null)
                        {
                            string acronym = pointObject.item.acronym;

                            // SOUNDG points are skipped here and not counted.
                            if (acronym != "SOUNDG")
                            {
                                if ((count2 % 100) == 0)
                                {
                                    ShowWait(true, string.Format("Make ENC bin-file {0} to {1} for POINT {2} to {3} {4}% . . . please wait", count1, files.Count, 
                                        count2, encData.Points.List.Count, (100 * count1) / files.Count), true, true);
                                }
                                count2++;

                                tmpPathname = "";

                                List<ClassAttribute> attributes = pointObject.GetAttributeList();

                                // The point's own position becomes, or reuses, a node in the
                                // shared graph.
                                ClassMcgNode nn = mcg.Nodes.GetNode(pointObject.lat, pointObject.lon);
                                if (nn == null)
                                {
                                    nn = new ClassMcgNode(mcg, pointObject.lat, pointObject.lon);
                                    mcg.Nodes.AddNode(nn, true);
                                }

                                try
                                {
                                    // One bin file per point acronym under the Points subfolder.
                                    tmpPathname = GetBinFilePathname(dstFolder, "Points", acronym);
                                    string tmpFolder = GetFolderFromPathname(tmpPathname);
                                    if (string.IsNullOrWhiteSpace(tmpFolder))
                                    {
                                        MessageBox.Show(this, "FormMarinePlotter.NcvMakeEncBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + tmpPathname,
                                            "Un-expected error encountered");
                                        stopProcessing = true;
                                        break;
                                    }

                                    if (!Directory.Exists(tmpFolder))
                                    {
                                        try
                                        {
                                            Directory.CreateDirectory(tmpFolder);
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(this,
                          "FormMarinePlotter.NcvMakeEncBinFiles\r\n" +
                          string.Format("Could not create the folder\r\n\r\n{0}\r\n\r\nError: {1}", tmpFolder, ex.Message),
                          "Un-expected error encountered");
                                            stopProcessing = true;
                                            break;
                                        }
                                    }

                                    try
                                    {
                                        // Point FIDs are issued with kind letter "P".
                                        pFID = GetNewFID("P", acronym);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show(this,
                                              string.Format("POINT {0} {1}\r\n{2}\r\n{3}\r\n{4}", acronym, pFID, encFilePathname, ex.Message, ex.StackTrace),
                                              "Un-expected error encountered");
                                        stopProcessing = true;
                                        break;
                                    }

                                    // scamin in base
                                    chartScamins.RecordChartObjectMinScale(acronym, "P", "-1", false);

                                    try
                                    {
                                        // Append rule as before. The record layout matches areas
                                        // and lines, with the tag "Point" and a node count that is
                                        // always 1.
                                        using (BinaryWriter writer = new BinaryWriter(File.Open(tmpPathname, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                        {
                                            writer.Write("Point");
                                            writer.Write(pFID);

                                            writer.Write("attr");
                                            writer.Write(attributes.Count);
                                            foreach (ClassAttribute atr in attributes)
                                            {
                                                writer.Write(atr.code);
                                                writer.Write(atr.acronym);
                                                writer.Write(atr.value);
                                                chartScamins.RecordChartObjectMinScale(acronym, "P", atr.value, (atr.acronym == "SCAMIN"));
                                            }
                                            writer.Write("attrEnd");

                                            writer.Write("nodes");
                                            writer.Write((uint)1);  // a point has one node
                                            writer.Write(nn.nid);
                                            writer.Write(nn.lat);
                                            writer.Write(nn.lon);
                                            writer.Write("nodesEnd");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged and fatal for the run.
                                        ClassErrors.Write("Error0275", "FormMarinePlotter",
                                          string.Format(".NcvMakeEncBinFiles ... could not write the acronym point to\r\nFile: {0}\r\nError: {1}\r\n\r\n", 
                                          tmpPathname, ex.Message));
                                        stopProcessing = true;
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged; the next point is processed.
                                    ClassErrors.Write("Error0276", "FormMarinePlotter",
                                      string.Format(".NcvMakeEncBinFiles ... could not write the acronym point to\r\nFile: {0}\r\nError: {1}", tmpPathname, ex.Message));
                                }
                            }
                        }
                    }
                    // Ends the file loop if any point failed fatally.
                    if (stopProcessing) { break; }

                    // write the soundings to the sounding files
                    count2 = 0;
                    // Second pass over the same point list, now keeping only SOUNDG objects.
                    foreach (ClassPointData pointObject in encData.Points.List)
                    {
                        DoPendingEvents();
                        if (bTerminate) { break; }

                        if (pointObject.item != null)
                        {
                            string acronym = pointObject.item.acronym;

                            // Only soundings pass this test. count2 is restarted above, so
                            // progress counts soundings alone.
                            if (acronym == "SOUNDG")
                            {
                                // Refreshed every 100 soundings, against the full point total of
                                // the chart.
                                if ((count2 % 100) == 0)
                                {
                                    ShowWait(true, string.Format("Make ENC bin-file {0} to {1} for SOUNDING {2} to {3} {4}% . . . please wait", count1, files.Count, 
                                        count2, encData.Points.List.Count, (100 * count1) / files.Count), true, true);
                                }
                                count2++;

                                tmpPathname = "";

                                List<ClassAttribute> attributes = pointObject.GetAttributeList();

                                ClassMcgNode nn = mcg.Nodes.GetNode(pointObject.lat, pointObject.lon);
                                if (nn == null)
                                {
                                    nn = new ClassMcgNode(mcg, pointObject.lat, pointObject.lon);
                                    mcg.Nodes.AddNode(nn, true);
                                }

                                try
                                {
                                    // Because the acronym is always SOUNDG here, every sounding
                                    // from every file is appended to one bin file under the
                                    // Soundings subfolder.
                                    tmpPathname = GetBinFilePathname(dstFolder, "Soundings", acronym);
                                    string tmpFolder = GetFolderFromPathname(tmpPathname);
                                    if(string.IsNullOrWhiteSpace(tmpFolder))
                                    {
                                        MessageBox.Show(this, "FormMarinePlotter.NcvMakeEncBinFiles\r\nat GetFolderFromPathnamereturned null for\r\n\r\n" + tmpPathname, "Un-expected error encountered");
                                        stopProcessing = true;
                                        break;
                                    }

                                    if (!Directory.Exists(tmpFolder))
                                    {
                                        try
                                        {
                                            Directory.CreateDirectory(tmpFolder);
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show(this,
                          "FormMarinePlotter.NcvMakeEncBinFiles\r\n" +
                          string.Format("Could not create the folder\r\n\r\n{0}\r\n\r\nError: {1}", tmpFolder, ex.Message),
                          "Un-expected error encountered");
                                            stopProcessing = true;
                                            break;
                                        }
                                    }

                                    // scamin in base
                                    chartScamins.RecordChartObjectMinScale(acronym, "S", "-1", false);

                                    try
                                    {
                                        using (BinaryWriter writer = new BinaryWriter(File.Open(tmpPathname, FileMode.Append, FileAccess.Write, FileShare.Read)))
                                        {
                                            // Sounding records are a fixed layout with no markers
                                            // after the tag: the tag, the nid, lat, lon, then the
                                            // depth times ten cast to int. The cast truncates
                                            // toward zero, so a depth of 12.34 is stored as 123
                                            // and -1.25 as -12.
                                            writer.Write("Sounding");
                                            writer.Write(nn.nid);

                                            writer.Write(nn.lat);
                                            writer.Write(nn.lon);

                                            // Soundings store the depth as a scaled integer instead of a float to save space.
                                            writer.Write((int)(10.0f * pointObject.depth));

                                            // Attributes are not written for soundings. They are
                                            // only scanned so that a SCAMIN value, if present,
                                            // reaches the script under kind "S".
                                            foreach (ClassAttribute atr in attributes)
                                            {
                                                chartScamins.RecordChartObjectMinScale(acronym, "S", atr.value, (atr.acronym == "SCAMIN"));
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged and fatal for the run.
                                        ClassErrors.Write("Error0277", "FormMarinePlotter",
                                          string.Format(".NcvMakeEncBinFiles ... could not write the acronym sounding to\r\nFile: {0}\r\nError: {1}\r\n\r\n", 
                                          tmpPathname, ex.Message));
                                        stopProcessing = true;
                                        break;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logged; the next sounding is processed.
                                    ClassErrors.Write("Error0278", "FormMarinePlotter",
                                      string.Format(".NcvMakeEncBinFiles ... could not write the acronym sounding to\r\nFile: {0}\r\nError: {1}", tmpPathname, ex.Message));
                                }
                            }
                        }
                    }
                    // Ends the file loop after a fatal sounding error.
                    if (stopProcessing) { break; }
                }
            }
            catch (Exception ex)
            {
                // Reports an exception from anywhere in the file loop that no inner handler
                // caught. Execution then continues to the save below.
                MessageBox.Show(this,
                  string.Format("FormMarinePlotter.NcvMakeEncBinFiles[0] ... {0}", ex.Message),
                  "Could create the ENC sounding bin-files.");
            }
            // Runs after normal completion, a cancel, a fatal error or an outer exception alike.
            // The SCAMIN values gathered so far are therefore always saved to the destination
            // folder.
            chartScamins.SaveSCAMIN(dstFolder);

            // Closes the wait box opened before the file loop.
            ShowWait(false, "", true, true);

            // Empties the global MCG list if it holds anything.
            if (ClassMCG.McgList.Count > 0) { ClassMCG.McgList.Clear(); }

            // True is returned even when files were skipped, the user cancelled or a write failed.
            // False comes only from the checks made before processing starts.
            return true;
        }

        //==============================================================================
        // NcvTileCreateStart
        // NcvTileCreateFinish
        // NcvCreateTilesStop
        //==============================================================================

        public void NcvTileCreateStart(bool maximize = false)
        {
            // hide the Open Charts GUI
            ClassForms.formViewOpenCharts.VisibilitySaveAndHide();
            // Both the tile class's stop flag and the form's own stop flag are cleared, so a
            // cancel from an earlier session cannot end this one at once.
            ClassNcvTile.ShouldTerminate(false);
            ClassAIS.SetEnabled(false);
            ClassGPS.SetEnabled(false);
            ShouldTerminate(false);

            // hide plot tool bars
            ncvCreatingTiles = true;

            // The current scale and centre are saved so NcvTileCreateFinish can return the plot to
            // the same view.
            ncvPlotScale = MP.GetScale();
            ncvPlotCenter.lat = MP.GetCenterLat();
            ncvPlotCenter.lon = MP.GetCenterLon();

            // Each display option is saved into an ncv field and then switched off, and
            // NcvTileCreateFinish copies it back. Calling Start twice without Finish in between
            // would overwrite the saved values with false.
            ncvDrawTileLocations = menuTilesDrawLocations.Checked;
            menuTilesDrawLocations.Checked = false;

            ncvDrawBasicTiles = menuTilesDisplayBasic.Checked;
            menuTilesDisplayBasic.Checked = false;

            ncvDrawNciTiles = menuTilesDisplayNCI.Checked;
            menuTilesDisplayNCI.Checked = false;

            ncvDrawNcvTiles = menuTilesDisplayNCV.Checked;
            menuTilesDisplayNCV.Checked = false;

            ncvViewNavBar = viewNavigationBar.Checked;
            viewNavigationBar.Checked = false;

            ncvViewCoastline = viewCoastline.Checked;
            viewCoastline.Checked = false;

            ncvViewWorldRectangle = viewWorldRectangle.Checked;
            viewWorldRectangle.Checked = false;

            // dont show these GUI elements during tile creation
            plotInfoBar.Enabled = false;
            // The toolbars and menu are disabled as well as hidden, so they cannot be used while
            // tiles are created.
            plotButtons.Enabled = false;
            menuStrip.Enabled = false;

            plotInfoBar.Hide();
            plotButtons.Hide();
            menuStrip.Hide();

            // The normal minimum size is kept here before the lock below replaces it. Finish
            // restores it from this field.
            ncvFormMinSize = MinimumSize;

            // Maximizing happens before the size lock, so the lock uses the form size as it reads
            // after that change.
            if (maximize) { this.WindowState = FormWindowState.Maximized; }

            // lock the form size during tile creation
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ControlBox = false;
            // Setting both limits to the current Size, with no border drag or control box, keeps
            // the form at one size for the whole tile run.
            MinimumSize = Size;
            MaximumSize = Size;

            // The wait cursor stays on until NcvTileCreateFinish turns it off.
            UseWaitCursor = true;
        }

        /// <summary>
        /// Undoes NcvTileCreateStart. It copies the saved ncv fields back to the menus, re-enables
        /// and shows the toolbars, unlocks the form size and returns the plot to the saved centre
        /// and scale.
        /// </summary>
        public void NcvTileCreateFinish()
        {
            ShowWait(true, "Tile create finishing . . . please wait");

            // Each restored check state comes from the field that Start filled, so Finish is only
            // meaningful after Start has run.
            menuTilesDrawLocations.Checked = ncvDrawTileLocations;
            menuTilesDisplayBasic.Checked = ncvDrawBasicTiles;
            menuTilesDisplayNCI.Checked = ncvDrawNciTiles;
            menuTilesDisplayNCV.Checked = ncvDrawNcvTiles;
            viewNavigationBar.Checked = ncvViewNavBar;
            viewCoastline.Checked = ncvViewCoastline;
            viewWorldRectangle.Checked = ncvViewWorldRectangle;

            // Pending UI events are processed between each group of changes, letting each change
            // take effect before the next.
            DoPendingEvents();
            plotInfoBar.Enabled = true;
            plotButtons.Enabled = true;
            menuStrip.Enabled = true;

            DoPendingEvents();
            plotInfoBar.Show();
            plotButtons.Show();
            menuStrip.Show();

            DoPendingEvents();
            // The border becomes sizable, then the UI thread is blocked for 5000 ms before the
            // size limits and window buttons are restored.
            FormBorderStyle = FormBorderStyle.Sizable;
            Thread.Sleep(5000);
            MinimumSize = ncvFormMinSize;
            // In WinForms a MaximumSize of 0 by 0 removes the upper size limit.
            MaximumSize = new Size(0, 0);
            MinimizeBox = true;
            MaximizeBox = true;
            ControlBox = true;

            // restore the Open Charts GUI
            ClassForms.formViewOpenCharts.VisibilityRestore();

            // The centre is set before the scale, both from the values saved by Start.
            SetCenter(ncvPlotCenter.lat, ncvPlotCenter.lon, true);
            SetPlotScale(ncvPlotScale, true);

            // restore plot tool bars
            ncvCreatingTiles = false;

            // Clears the wait cursor set by Start and closes the wait box opened at the top of
            // this method.
            UseWaitCursor = false;
            ShowWait(false, "");
        }

        /// <summary>
        /// Only sets the stop flag. The running loops see it the next time they process pending
        /// events and check bTerminate, so the current object is finished first.
        /// </summary>
        public void NcvCreateTilesStop()
        {
            ShouldTerminate(true);
        }

        /// <summary>
        /// Reports whether the form is between NcvTileCreateStart and NcvTileCreateFinish.
        /// </summary>
        public bool NcvCreatingTiles()
        {
            return ncvCreatingTiles;
        }

        /// <summary>
        /// Builds tiles from every bin file of the kinds selected in the NCV script. The outer loop
        /// runs over levels and the inner steps over kinds: for levels 3 to 5, all area, line,
        /// point and sounding files are processed for level 3 before level 4 starts.
        /// </summary>
        public bool NcvMakeTilesFromAllBinFiles(string dstFolder, string binFolder, string type, int levelMin, int levelMax, bool logErrors = false)
        {
            // Returns false if either folder is missing, before any flag is reset or any chart is
            // closed.
            if (!Directory.Exists(dstFolder)) { return false; }
            if (!Directory.Exists(binFolder)) { return false; }

            ClassNcvTile.ShouldTerminate(false);

            // Reads which of the four kinds are selected in the script table.
            bool b1 = ClassForms.formNcvTileCache.ncvScript.GetSelectedTypes("Areas");
            bool b2 = ClassForms.formNcvTileCache.ncvScript.GetSelectedTypes("Lines");
            bool b3 = ClassForms.formNcvTileCache.ncvScript.GetSelectedTypes("Points");
            bool b4 = ClassForms.formNcvTileCache.ncvScript.GetSelectedTypes("Soundings");
            // With no kind selected, the user is told so and nothing is processed.
            if (!b1 && !b2 && !b3 && !b4)
            {
                MessageBox.Show(this, "No Area, Line, Point, or Soundings were selected in the NCV Script table for processing.", "Could not process the bin-files");
                return false;
            }

            // All open charts are closed before tiling starts.
            FileCloseAll();

            UseWaitCursor = true;

            // Both bounds are inclusive. If levelMin is greater than levelMax the loop does not
            // run, and the method still clears the script and returns true.
            for (int level = levelMin; level <= levelMax; level++)
            {
                DoPendingEvents();
                if (bTerminate) { break; }
                if (b1)
                {
                    // Each kind is read from its own subfolder of the bin folder, matching the
                    // Areas, Lines, Points and Soundings layout written by NcvMakeEncBinFiles.
                    string binSubFolderPathname = string.Format("{0}\\{1}", binFolder, "Areas");
                    if (Directory.Exists(binSubFolderPathname))
                    {
                        string[] files;
                        if (type == "ENC") { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        else { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        // A false result from the area maker skips the lines, points and soundings
                        // for this level and goes straight on to the next level.
                        if (files.Length > 0) { if (!NcvMakeTilesFromAreaBinFiles(files, level, levelMax, logErrors)) { continue; } }
                    }
                    if (bTerminate) { break; }
                }

                if (b2)
                {
                    string binSubFolderPathname = string.Format("{0}\\{1}", binFolder, "Lines");
                    if (Directory.Exists(binSubFolderPathname))
                    {
                        string[] files;
                        if (type == "ENC") { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        else { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        // A false result from the line maker skips points and soundings for this
                        // level.
                        if (files.Length > 0) { if (!NcvMakeTilesFromLineBinFiles(files, level, levelMax, logErrors)) { continue; } }
                    }
                    if (bTerminate) { break; }
                }

                if (b3)
                {
                    string binSubFolderPathname = string.Format("{0}\\{1}", binFolder, "Points");
                    if (Directory.Exists(binSubFolderPathname))
                    {
                        string[] files;
                        if (type == "ENC") { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        else { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        // A false result from the point maker skips soundings for this level.
                        if (files.Length > 0) { if (!NcvMakeTilesFromPointBinFiles(files, level, levelMax, logErrors)) { continue; } }
                    }
                    if (bTerminate) { break; }
                }

                if (b4)
                {
                    string binSubFolderPathname = string.Format("{0}\\{1}", binFolder, "Soundings");
                    if (Directory.Exists(binSubFolderPathname))
                    {
                        string[] files;
                        if (type == "ENC") { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        else { files = Directory.GetFiles(binSubFolderPathname, "*.ncvBin", System.IO.SearchOption.AllDirectories); }
                        // The result of the sounding maker is not checked, because soundings are
                        // the last step of each level.
                        if (files.Length > 0) { NcvMakeTilesFromSoundingBinFiles(files, level, levelMax, logErrors);  }
                    }
                }
            }

            // The script is cleared after the level loop whether it completed or was cancelled.
            ClassForms.formNcvTileCache.ncvScript.Clear();

            DoPendingEvents();

            UseWaitCursor = false;

            // Returns true after the level loop, including when it was stopped early.
            return true;
        }

        /// <summary>
        /// Builds tiles from an explicit list of bin files. The same list is passed to all four
        /// kind makers at each level, whatever subfolders the files came from, and the script's
        /// type selection is not consulted.
        /// </summary>
        public bool NcvMakeTilesFromSelectedBinFiles(string dstFolder, string[] files, int levelMin, int levelMax, bool logErrors = false)
        {
            if (!Directory.Exists(dstFolder)) { return false; }

            FileCloseAll();

            UseWaitCursor = true;
            // Clears the tile stop flag but not the form's own flag, which the loop below also
            // checks.
            ClassNcvTile.ShouldTerminate(false);

            for (int level = levelMin; level <= levelMax; level++)
            {
                DoPendingEvents();
                if (bTerminate) { break; }

                // An empty list skips every maker. The first maker that returns false ends the
                // method with false after clearing the wait cursor.
                if ((files.Length > 0) && (!NcvMakeTilesFromAreaBinFiles(files, level, levelMax, logErrors)))
                {
                    UseWaitCursor = false;
                    return false;
                }
                if (bTerminate) { break; }

                if ((files.Length > 0) && (!NcvMakeTilesFromLineBinFiles(files, level, levelMax, logErrors)))
                {
                    UseWaitCursor = false;
                    return false;
                }
                if (bTerminate) { break; }

                if ((files.Length > 0) && (!NcvMakeTilesFromPointBinFiles(files, level, levelMax, logErrors)))
                {
                    UseWaitCursor = false;
                    return false;
                }
                if (bTerminate) { break; }

                // Unlike the all-files driver, a false result from the sounding maker here ends
                // the method with false.
                if ((files.Length > 0) && (!NcvMakeTilesFromSoundingBinFiles(files, level, levelMax, logErrors)))
                {
                    UseWaitCursor = false;
                    return false;
                }
            }

            // Reached after every level completes or after a cancel. The script is cleared and
            // true is returned.
            ClassForms.formNcvTileCache.ncvScript.Clear();
            return true;
        }

    }
}
