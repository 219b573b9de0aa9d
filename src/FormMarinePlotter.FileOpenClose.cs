using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        //-------------------------------------------------------------------------------------------------
        // Find the nearest area, depth contour or point that is shallower than the safe depth
        public ClassAisVesselData GetMinimumDepth(double gpsLat, double gpsLon, float safeDepth,
                                                  ref float depth, ref double distance)
        {
            // Scans every open ENC for depth areas, depth contours and point features whose parsed
            // depth is below safeDepth, and keeps the single vertex or point nearest the GPS
            // position. The ref distance is both input and output: only features closer than the
            // incoming value are taken, so it acts as a search radius. On return, distance and
            // depth describe the nearest match. If nothing qualifies, name is empty, lat and lon
            // are 0, and depth and distance come back unchanged. A stop request returns null.
            double lat1 = 0;
            double lon1 = 0;
            string s = "";
            // Each successful parse overwrites featureDepth before it is compared, so this
            // starting value is never what gets stored into depth.
            float featureDepth = depth;

            foreach (ClassEncData chart in ClassENC.EncList)
            {
                // AreaDisplayList is indexed from 0 to 9 inclusive here, so each chart must
                // provide at least ten lists, and all of them are searched in turn.
                for (int index = 0; index <= 9; index++)
                {
                    foreach (ClassAreaData area in chart.AreaDisplayList[index])
                    {
                        // bTerminate is polled at each feature and again at each vertex, so a stop
                        // request ends the search within one step. The method then returns null
                        // rather than a partial result.
                        if (bTerminate)
                            return null;
                        // Only these four area acronyms take part. Every other area is skipped
                        // before its depth is read.
                        if ((area.item.acronym != "DEPARE")
                            && (area.item.acronym != "DRGARE")
                            && (area.item.acronym != "DMPGRD")
                            && (area.item.acronym != "SWPARE")) continue;

                        double dist = double.MaxValue;
                        string ds;
                        // The text from GetDepthValue(1) is what gets parsed as the feature depth.
                        // A null-or-blank value skips the feature without a parse.
                        if (string.IsNullOrWhiteSpace(ds = area.item.GetDepthValue(1).Trim())) continue;
                        try
                        {
                            // Parsing with the invariant culture reads "2.5" as 2.5 whatever the
                            // system locale is. Text that does not parse, such as "2,5", throws
                            // and the feature is skipped.
                            featureDepth = float.Parse(ds, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        // Features at or deeper than safeDepth are not of interest. With safeDepth
                        // 5, a depth of 5 is skipped and a depth of 4.9 is kept.
                        if (featureDepth >= safeDepth) continue;
                        foreach (ClassCoordinate point in area.areaVector.List)
                        {
                            if (bTerminate)
                                return null;
                            try
                            {
                                // The value from GetDistance is multiplied by 1000 and made
                                // non-negative. The caller's distance must be in these same scaled
                                // units, or the comparison below is meaningless.
                                dist = Math.Abs(1000.0 * ClassMercatorProjection.GetDistance(point.lat, point.lon, gpsLat, gpsLon));
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(".GetMinimumDistanceObject ... {0}", ex.Message);
                                // A failed distance call abandons the rest of this area's
                                // vertices, but the search carries on with the next area.
                                break;
                            }

                            // The strict less-than means a tie keeps the earlier match. Worked
                            // case: with distance starting at 1000, a vertex at 800 on a depth-3
                            // area is taken, then a vertex at 400 on a depth-2 area replaces it.
                            // Depth ends as 2 and distance as 400, so the result is the nearest
                            // shallow feature, not the shallowest one.
                            if (!(dist < distance)) continue;
                            Console.WriteLine(@"Line {0}, depth {1}, distance {2}", area.item.acronym, featureDepth, dist);
                            s = area.item.acronym;
                            distance = dist;
                            depth = featureDepth;
                            lat1 = point.lat;
                            lon1 = point.lon;
                        }
                    }
                }

                // Depth contours are searched like areas, vertex by vertex along lineVector, and
                // they share the same running distance, so an area vertex and a contour vertex
                // compete directly.
                foreach (var line in chart.LineDisplayList)
                {
                    if (bTerminate)
                        return null;
                    // Only DEPCNT lines take part. Their depth passes through the same blank,
                    // parse and safeDepth filters as the areas.
                    if (line.item.acronym != "DEPCNT") continue;

                    double dist = double.MaxValue;
                    string ds;
                    if (string.IsNullOrWhiteSpace(ds = line.item.GetDepthValue(1).Trim())) continue;
                    try
                    {
                        featureDepth = float.Parse(ds, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (featureDepth >= safeDepth) continue;
                    foreach (ClassCoordinate point in line.lineVector.List)
                    {
                        if (bTerminate)
                            return null;
                        try
                        {
                            dist = Math.Abs(1000.0 * ClassMercatorProjection.GetDistance(point.lat, point.lon, gpsLat, gpsLon));
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(".GetMinimumDistanceObject ... {0}", ex.Message);
                            break;
                        }
                        if (!(dist < distance)) continue;
                        Console.WriteLine(@"Line {0}, depth {1}, distance {2}", line.item.acronym, featureDepth, dist);
                        s = line.item.acronym;
                        distance = dist;
                        depth = featureDepth;
                        lat1 = point.lat;
                        lon1 = point.lon;
                    }
                }

                // Point features have a single position, so each one costs one distance test
                // instead of a walk over vertices.
                foreach (var point in chart.PointDisplayList)
                {
                    if (bTerminate)
                        return null;
                    // Only these five point acronyms are considered. Any other point feature is
                    // skipped before its depth is read.
                    if ((point.item.acronym != "CBLSUB")
                        && (point.item.acronym != "HULKES")
                        && (point.item.acronym != "SOUNDG")
                        && (point.item.acronym != "UWTROC")
                        && (point.item.acronym != "WRECKS")) continue;

                    double dist = double.MaxValue;
                    string ds;
                    if (string.IsNullOrWhiteSpace(ds = point.item.GetDepthValue(1).Trim())) continue;
                    try
                    {
                        featureDepth = float.Parse(ds, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (featureDepth >= safeDepth) continue;
                    try
                    {
                        dist = Math.Abs(1000.0 * ClassMercatorProjection.GetDistance(point.lat, point.lon, gpsLat, gpsLon));
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(".GetMinimumDistanceObject ... {0}", ex.Message);
                        // Unlike the area and contour loops, a failed distance call here leaves
                        // the whole point list of this chart. The next chart is still searched.
                        break;
                    }
                    // This log line is written for every qualifying point before the distance
                    // test, so it also lists points that never become the result.
                    Console.WriteLine(@"Point {0}, depth {1}, distance {2}", point.item.acronym, featureDepth, dist);
                    if (!(dist < distance)) continue;
                    s = point.item.acronym;
                    distance = dist;
                    depth = featureDepth;
                    lat1 = point.lat;
                    lon1 = point.lon;
                }
            }
            // Only name, lat and lon are set on the returned object. Depth and distance reach the
            // caller through the ref parameters.
            return new ClassAisVesselData
            {
                name = s,
                lat = lat1,
                lon = lon1
            };
        }

        //-------------------------------------------------------------------------------------------------
        // open a single chart in the file opening thread
        public void ThreadFileOpenStart(string pathname)
        {
            // The queue is replaced with the one path before the start call. The busy check
            // happens only inside ThreadMultiFileOpenStart, which writes a console note and starts
            // nothing if a thread is already held.
            ChartPathNameList.Clear();
            ChartPathNameList.Add(pathname);
            ThreadMultiFileOpenStart();
        }

        //-------------------------------------------------------------------------------------------------
        // start the file opening thread
        public void ThreadMultiFileOpenStart()
        {
            // threadFileOpen being non-null is the busy signal shared with ThreadFileOpenBusy,
            // IsBusy and the list overload below. A start while it is set is refused, not queued.
            if (threadFileOpen == null)
            {
                try
                {
                    // The thread runs the parameterless ThreadMultiFileOpen. Every caller in this
                    // file fills ChartPathNameList before reaching this start.
                    threadFileOpen = new Thread(ThreadMultiFileOpen);
                    threadFileOpen.Start();
                }
                catch (Exception e)
                {
                    var error = string.Format("FormMarinePlotter.ThreadMultiFileOpenStart: {0}:\r\n{1}", e.Message, e.StackTrace);
                    // Creation or start failures are logged with the stack trace rather than
                    // raised, so callers get no signal that nothing was started.
                    ClassErrors.Log("Error0329", error);
                }
            }
            else
                Console.WriteLine(@"ThreadMultiFileOpenStart BUSY");
        }

        //-------------------------------------------------------------------------------------------------
        // are we busy opening more charts
        public bool ThreadFileOpenBusy()
        {
            // Reports busy for as long as a thread reference is held.
            return threadFileOpen != null;
        }

        //-------------------------------------------------------------------------------------------------
        // set the path list
        public void ThreadMultiFileOpen(List<string> pathnames, bool useThreading = true)
        {
            // While a thread is running, this overload leaves the queue untouched and asks the
            // user to retry, so an open in progress never has its list swapped. Otherwise it
            // clears bTerminate first, so an earlier stop request does not halt the new work. It
            // then copies the paths in order. With useThreading false it only fills
            // ChartPathNameList and leaves running it to the caller.
            if (threadFileOpen == null)
            {
                ShouldTerminate(false);
                ChartPathNameList.Clear();
                foreach (var path in pathnames)
                    ChartPathNameList.Add(path);
                if (useThreading) ThreadMultiFileOpenStart();
            }
            else
                MessageBox.Show(this,
                    @"The program is busy opening charts." + "\r\n\r\n" + @"Please try again when the program is ready.",
                    @"Could not open the charts");
        }

        //-------------------------------------------------------------------------------------------------
        // "Selected" closes only the selected charts, while "Open" shows all the charts
        // so the user can select individually from all the charts
        public void FileCloseSelected()
        {
            UseWaitCursor = true;
            // The current stop status is saved and then set, so the opening thread and any redraw
            // stop before the chart lists are read. The saved value is put back once the selector
            // is filled.
            var OldStatus = bTerminate;
            ShouldTerminate(true);
            ThreadFileOpenStop();
            RedrawStop();

            using var formChartCloseSelector = new FormChartCloseSelector();
            formChartCloseSelector.Initialize();
            foreach (var img in ClassIMG.ImgList)
            {
                // DoPendingEvents in each loop keeps the window responsive while a long chart list
                // is added to the selector.
                DoPendingEvents();
                var ChartName = GetChartName(img.pathname);
                formChartCloseSelector.Add("IMG", ChartName, img.title, img.pathname);
            }
            foreach (var rnc in ClassRNC.RncList)
            {
                DoPendingEvents();
                var ChartName = GetChartName(rnc.pathname);
                formChartCloseSelector.Add("RNC", ChartName, rnc.title, rnc.pathname);
            }
            foreach (var mcg in ClassMCG.McgList)
            {
                DoPendingEvents();
                var ChartName = GetChartName(mcg.pathname);
                formChartCloseSelector.Add("MCG", ChartName, mcg.title, mcg.pathname);
            }
            foreach (var enc in ClassENC.EncList)
            {
                DoPendingEvents();
                var ChartName = GetChartName(enc.pathname);
                // ENC titles are looked up in the ENC catalogue by chart name. The placeholder
                // appears only when the catalogue holds no charts at all, so a filled catalogue
                // that lacks this chart leaves the title as returned.
                var title = ClassForms.formEncCatalogue.GetChartTitle(ChartName, ChartName);
                if (string.IsNullOrWhiteSpace(title) && ClassForms.formEncCatalogue.GetChartCount() == 0)
                    title = "Unknown ... no data in the ENC catalogue";
                formChartCloseSelector.Add("ENC", ChartName, title, enc.pathname);
            }
            // The stop status and cursor are restored before the modal dialog, so the user chooses
            // under the original state.
            ShouldTerminate(OldStatus);
            UseWaitCursor = false;

            // Cancelling returns without removing anything or redrawing. The opening thread and
            // redraw stopped above are not restarted here.
            if (formChartCloseSelector.ShowDialog(this) != DialogResult.OK) return;
            UseWaitCursor = true;
            // Remove acts on the user's choices in the selector. The plot is then cleared and a
            // redraw requested so the closed charts disappear.
            formChartCloseSelector.Remove();
            ClearPlot();
            UseWaitCursor = false;
            ShouldRedraw();
        }



        //-------------------------------------------------------------------------------------------------
        // Open an IMG, return false if there is an error
        public bool FileOpenIMG(string pathname, bool fitToView = true)
        {
            // Returns false in four cases: IMG support is off in the configuration, the chart is
            // already open, ClassIMG.Open fails, or the chart boundary is not a valid rectangle. A
            // repeat open counts as a failure here, unlike in FileOpenMCG.
            var s = GetChartName(pathname);

            // make sure IMG chart overlays are enabled
            if (!ClassConfiguration.bIMG)
            {
                ClassErrors.Write("Error0330", "FormMarinePlotter", ".FileOpenIMG ... The \"Xtools - Configuration\" is not configured for IMG: " + pathname);
                return false;
            }
            if (ClassIMG.IsLoaded(pathname))
            {
                ClassErrors.Write("Error0331", "FormMarinePlotter", string.Format(".FileOpenIMG ... The {0} is already opened", s));
                UseWaitCursor = false;
                return false;
            }
            // The wait display appears only after the cheap checks pass, and every later exit path
            // that reaches it hides it again.
            ShowWait(true, "Loading IMG " + s, true, true);
            // Catalogue status is updated only when the IMG catalogue form exists and is visible.
            // The same guard is used for every catalogue in this file.
            if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                ClassForms.formImgCatalogue.SetChartOpeningStatus(pathname, "opening");
            if (!ClassIMG.Open(pathname))
            {
                if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                    ClassForms.formImgCatalogue.SetChartOpeningStatus(pathname, "failed");
                UseWaitCursor = false;
                ShowWait(false, "", true, true);
                return false;
            }
            // With fitToView the view is fitted to the chart boundary. An invalid boundary returns
            // false even though the chart itself has already been opened.
            var imgData = ClassIMG.GetImgData(pathname);
            if (imgData != null && fitToView)
            {
                var bb = imgData.boundary;
                if (!ClassRectangles.IsValidRectangle(bb, "ChkPnt23")) return false;
                FitToView(bb);
            }
            if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                ClassForms.formImgCatalogue.SetChartOpeningStatus(pathname, "opened");
            // The open-charts table is refreshed so the new IMG is listed before the wait display
            // is hidden.
            ClassForms.formViewOpenCharts.UpdateTable();
            ShowWait(false, "", true, true);
            return true;
        }

        //-------------------------------------------------------------------------------------------------
        // Open a .mcg, return false if there is an error
        public bool FileOpenMCG(string pathname)
        {
            // A pending stop request returns false before any catalogue status or file work
            // happens.
            if (bTerminate)
                return false;
            // An MCG that is already loaded is reported as success, with only an error entry
            // written. This means batch callers do not count it as a failed open.
            if (ClassMCG.IsLoaded(pathname))
            {
                ClassErrors.Write("Error0332", "FormMarinePlotter", string.Format(".FileOpenMCG ... The {0} is already opened", GetChartName(pathname)));
                UseWaitCursor = false;
                return true;
            }

            var ChartName = GetChartName(pathname);

            if ((ClassForms.formMcgCatalogue != null) && ClassForms.formMcgCatalogue.Visible)
                ClassForms.formMcgCatalogue.SetChartOpeningStatus(pathname, "opening");

            var mcgData = new ClassMcgData();

            if (mcgData == null)
            {
                ClassErrors.Write("Error0333", "FormMarinePlotter", string.Format(".FileOpenMCG ... could not create the MCG object for {0}", ChartName));
                UseWaitCursor = false;
                return false;
            }
            // On a failed open, a visible MCG catalogue shows "failed" and the full path is
            // logged.
            if (!mcgData.FileOpen(pathname, false, true))
            {
                if ((ClassForms.formMcgCatalogue != null) && ClassForms.formMcgCatalogue.Visible)
                    ClassForms.formMcgCatalogue.SetChartOpeningStatus(pathname, "failed");
                ClassErrors.Write("Error0334", "FormMarinePlotter", string.Format(".FileOpenMCG ... failed: {0}", pathname));
                return false;
            }
            // Pending UI events run once the file is read, and the stop flag is checked again. A
            // stop requested during the open therefore still returns false.
            DoPendingEvents();
            if (bTerminate)
                return false;

            // The objects form is told of the new chart under the name the MCG data itself
            // reports.
            ClassForms.formObjects.ChartOpened(mcgData.GetChartName());
            // The folder watcher is switched on once the MCG list holds at least one chart and the
            // watcher is not already raising events. Its path is the registry root folder with
            // backslashes turned into the platform separator. Both close paths switch it off when
            // the last MCG is removed.
            if (ClassMCG.McgList.Count > 0 && !mcgFileSystemWatcher.EnableRaisingEvents)
            {
                mcgFileSystemWatcher.Path = ClassRegistry.GetMcgRootFolder().Replace('\\', System.IO.Path.DirectorySeparatorChar);
                mcgFileSystemWatcher.EnableRaisingEvents = true;
            }
            return true;
        }

        //-------------------------------------------------------------------------------------------------
        // Open an RNC, return false if there is an error
        public bool FileOpenRNC(string pathname, ref bool bTerminate)
        {
            // The bTerminate parameter hides the form field of the same name, so OpenRNC gets the
            // caller's flag by reference, not the form's. The wait cursor covers only the open
            // itself.
            UseWaitCursor = true;
            var ret = ClassRNC.OpenRNC(pathname, false, ref bTerminate);
            UseWaitCursor = false;
            return ret;
        }

        //-------------------------------------------------------------------------------------------------
        // There was a problem with some MCG files that had nodes outside of the area.
        // These "Bad Nodes" had their x,y coordinate mixed up with the ReducedArea, WC coordinates.
        // It is not known how these got into the file, but the situation was caused by earlier
        // programs, so the software is here to figure out and fix the problem given the bad .mcg files.
        public bool McgMarkBadNodes()
        {
            // Draws every node of the editor's MCG whose position lies outside that MCG's area
            // onto the overlay copy, then shows the copy. Returns true when at least one such node
            // was found. Without an MCG in the editor it returns false and draws nothing.
            var mcgData = ClassForms.formMcgEditor.GetMCG();
            if (mcgData == null) return false;

            var foundBadNode = false;
            var bitmap = ClassBitmaps.GetOverlayClone();
            using (var graphics = ClassDisplay.GetGraphics(bitmap))
            {
                // Every node in NodesByID is tested against mcgData.Contains using its own lat and
                // lon.
                foreach (var key in mcgData.Nodes.NodesByID.Keys)
                {
                    var node = mcgData.Nodes.NodesByID[key];
                    if (mcgData.Contains(node.lat, node.lon)) continue;

                    node.Draw(graphics, true);
                    foundBadNode = true;
                }
            }
            // The copy is shown even when no node was drawn, so the display is refreshed either
            // way.
            SetImage(bitmap, false);
            return foundBadNode;
        }

        //-------------------------------------------------------------------------------------------------
        // remove all charts from the list
        public bool FileCloseAll()
        {
            // Required for Invoke to work.
            if (plotInfoBar.InvokeRequired)
            {
                // From another thread, the whole method is re-run on the UI thread through Invoke
                // and its result returned. If Invoke throws, the error is logged and the method
                // carries on in the calling thread.
                var d = new FileCloseAllDelegate(FileCloseAll);
                try
                {
                    return (bool)Invoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0335", "FormMarinePlotter", string.Format(".FileCloseAll: Invoke failed ... {0}", e.Message));
                }
            }

            // The caller's stop status is kept so it can be restored at the end, because the flag
            // is cleared below for the closing loops.
            var oldStatusTerminate = bTerminate;
            var didSomething = false;

            try
            {
                UseWaitCursor = true;
                DoPendingEvents();

                // The opening thread is stopped before the lists are emptied. bTerminate is then
                // cleared, because each loop below runs only while it is false.
                ThreadFileOpenStop();
                ShouldTerminate(false);

                // Each loop takes element 0 and removes it until the list is empty, so no
                // enumeration is disturbed. A stop request picked up through DoPendingEvents ends
                // the loop with the rest of that list, and the later lists, still open.
                while (ClassIMG.ImgList.Count > 0 && !bTerminate)
                {
                    ShowWait(true, string.Format("Closing IMGs {0}", ClassIMG.ImgList.Count), false, false);
                    UseWaitCursor = true;
                    DoPendingEvents();
                    var imgData = ClassIMG.ImgList[0];
                    ClassIMG.ImgList.Remove(imgData);
                    // An IMG whose clipping was changed goes through ShouldSaveIMG before its data
                    // is dropped.
                    if (imgData.bClipModified)
                        ShouldSaveIMG(imgData);
                    var ChartName = GetChartName(imgData.pathname);
                    // Every closed chart is added to recent charts and shown there, and a visible
                    // catalogue marks it "closed". The same steps repeat for each chart type
                    // below.
                    ClassForms.formRecentCharts.AddItem("IMG", ChartName, imgData.title, imgData.pathname);
                    if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                        ClassForms.formImgCatalogue.SetChartOpeningStatus(imgData.pathname, "closed");
                    ClassForms.formRecentCharts.ShowItem("IMG", ChartName, true);
                    ClassForms.formImgHeaderEditor.FileClose(imgData);
                    ChartClosedFormUpdate(ChartName);
                    // References are cleared and the bitmap disposed only after the forms have
                    // been updated, so those forms still see the chart while it is being closed.
                    imgData.references.Clear();
                    if (imgData.bitmap != null)
                        imgData.bitmap.Dispose();
                    didSomething = true;
                }

                while (ClassRNC.RncList.Count > 0 && !bTerminate)
                {
                    ShowWait(true, string.Format("Closing RNCs {0}", ClassRNC.RncList.Count), false, false);
                    UseWaitCursor = true;
                    DoPendingEvents();
                    var rncData = ClassRNC.RncList[0];
                    ClassRNC.RncList.Remove(rncData);
                    var chartName = GetChartName(rncData.pathname);
                    ClassForms.formRecentCharts.AddItem("RNC", chartName, rncData.title, rncData.pathname);
                    if ((ClassForms.formRncCatalogue != null) && ClassForms.formRncCatalogue.Visible)
                        ClassForms.formRncCatalogue.SetChartOpeningStatus(rncData.pathname, "closed");
                    ClassForms.formRecentCharts.ShowItem("RNC", chartName, true);
                    ChartClosedFormUpdate(chartName);
                    rncData.references.Clear();
                    if (rncData.bitmap != null)
                        rncData.bitmap.Dispose();
                    didSomething = true;
                }

                while (ClassMCG.McgList.Count > 0 && !bTerminate)
                {
                    ShowWait(true, string.Format("Closing MCGs {0}", ClassMCG.McgList.Count), false, false);
                    UseWaitCursor = true;
                    DoPendingEvents();
                    var mcgData = ClassMCG.McgList[0];
                    // The MCG editor closes this chart before it leaves the list. The folder
                    // watcher is turned off only when the last MCG is gone.
                    ClassForms.formMcgEditor.FileClose(mcgData);
                    ClassMCG.McgList.Remove(mcgData);
                    if (ClassMCG.McgList.Count == 0)
                        mcgFileSystemWatcher.EnableRaisingEvents = false;

                    var chartName = GetChartName(mcgData.pathname);
                    ClassForms.formRecentCharts.AddItem("MCG", chartName, mcgData.title, mcgData.pathname);
                    if ((ClassForms.formMcgCatalogue != null) && ClassForms.formMcgCatalogue.Visible)
                        ClassForms.formMcgCatalogue.SetChartOpeningStatus(mcgData.pathname, "closed");
                    ClassForms.formRecentCharts.ShowItem("MCG", chartName, true);
                    ChartClosedFormUpdate(chartName);
                    didSomething = true;
                    // mcgData.Clear runs last, after the recent-charts and catalogue updates have
                    // read its title and path.
                    mcgData.Clear();
                }

                while (ClassENC.EncList.Count > 0 && !bTerminate)
                {
                    ShowWait(true, string.Format("Closing ENCs {0}", ClassENC.EncList.Count), false, false);
                    UseWaitCursor = true;
                    DoPendingEvents();
                    var encData = ClassENC.EncList[0];
                    ClassENC.EncList.Remove(encData);
                    // ENC names come from the chart data itself, and DisplayListRemove drops that
                    // chart's display entries under that name.
                    var chartName = encData.GetChartName();
                    ClassForms.formRecentCharts.AddItem("ENC", chartName, encData.title, encData.pathname);
                    if ((ClassForms.formEncCatalogue != null) && ClassForms.formEncCatalogue.Visible)
                        ClassForms.formEncCatalogue.SetChartOpeningStatus(encData.pathname, "closed");
                    ClassForms.formRecentCharts.ShowItem("ENC", chartName, true);
                    ChartClosedFormUpdate(chartName);
                    DisplayListRemove(chartName);
                    didSomething = true;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error2069", "FormMarinePlotter", string.Format("FormMarinePlotter.FileCloseAll {0}", e.Message));
            }


            // These steps run even after an exception or a stop part-way through. The ENC display
            // lists and ENC list are cleared in any case, the tile cache, selection rectangle and
            // dUnits are reset, and the plot is cleared.
            ClassForms.formViewOpenCharts.UpdateTable();
            EncDisplayListClear();
            ClassENC.EncList.Clear();
            ClassTiles.TileDrawDictionaryClearAll();

            selectedChartRectangle = null;
            dUnits.Clear();

            ClearPlot();
            // A redraw is requested only when at least one chart was actually closed, and the
            // return value reports the same to the caller.
            if (didSomething)
                ShouldRedraw();
            // A full garbage collection is forced once all chart data and bitmaps have been
            // released.
            GC.Collect();
            // The stop status saved on entry is restored before the wait display and cursor are
            // cleared.
            ShouldTerminate(oldStatusTerminate);
            UseWaitCursor = false;
            DoPendingEvents();
            ShowWait(false, "", true, true);
            return didSomething;
        }

        //-------------------------------------------------------------------------------------------------
        // close an opened .hdr, .000, .rnc file
        public void FileClose(string pathname, bool redraw = true)
        {
            // Closes at most one chart whose path matches, searching RNC, then ENC, then MCG, then
            // IMG, and stopping at the first hit. Paths are compared lowercased on both sides, so
            // "A.RNC" matches a chart opened as "a.rnc". An empty or blank path does nothing.
            if (string.IsNullOrWhiteSpace(pathname))
                return;
            var updatePlot = false;
            pathname = pathname.ToLower();

            for (int ii = 0; ii < ClassRNC.RncList.Count; ii++)
            {
                var rnc = ClassRNC.RncList[ii];
                if (pathname != rnc.pathname.ToLower()) continue;
                if (rnc.bitmap != null)
                    rnc.bitmap.Dispose();
                // RemoveAt is followed at once by break, so the indexes shifted by the removal are
                // never read.
                ClassRNC.RncList.RemoveAt(ii);
                var chartName = rnc.GetChartName();
                // The catalogue is told the lowercased path, not the chart's own spelling of it.
                if ((ClassForms.formRncCatalogue != null) && ClassForms.formRncCatalogue.Visible)
                    ClassForms.formRncCatalogue.SetChartOpeningStatus(pathname, "closed");
                ClassForms.formRecentCharts.AddItem("RNC", chartName, rnc.title, rnc.pathname);
                ClassForms.formRecentCharts.ShowItem("RNC", chartName, true);
                ClassForms.formViewOpenCharts.UpdateTable();
                ChartClosedFormUpdate(chartName);
                updatePlot = true;
                break;
            }

            // Each foreach below removes from the list it is walking and breaks right away.
            // Carrying on would make the enumerator throw on the changed list.
            if (!updatePlot)
                foreach (var enc in ClassENC.EncList)
                {
                    if (pathname != enc.pathname.ToLower()) continue;
                    DoPendingEvents();
                    ClassENC.EncList.Remove(enc);
                    var chartName = enc.GetChartName();
                    if ((ClassForms.formEncCatalogue != null) && ClassForms.formEncCatalogue.Visible)
                        ClassForms.formEncCatalogue.SetChartOpeningStatus(pathname, "closed");
                    ClassForms.formRecentCharts.AddItem("ENC", chartName, enc.title, enc.pathname);
                    ClassForms.formRecentCharts.ShowItem("ENC", chartName, true);
                    ClassForms.formViewOpenCharts.UpdateTable();
                    ChartClosedFormUpdate(chartName);
                    // The ENC's display entries are dropped by chart name after the forms are
                    // updated, matching the close-all path.
                    DisplayListRemove(chartName);
                    updatePlot = true;
                    break;
                }

            if (!updatePlot && ClassMCG.McgList.Count > 0)
            {
                foreach (var mcg in ClassMCG.McgList)
                {
                    if (mcg.pathname.ToLower() != pathname) continue;
                    DoPendingEvents();
                    ClassMCG.McgList.Remove(mcg);
                    // The MCG editor is told after removal here, the reverse of the close-all
                    // order. The watcher stops when the list becomes empty.
                    ClassForms.formMcgEditor.FileClose(mcg);
                    if (ClassMCG.McgList.Count == 0)
                        mcgFileSystemWatcher.EnableRaisingEvents = false;

                    var chartName = mcg.GetChartName();
                    if ((ClassForms.formMcgCatalogue != null) && ClassForms.formMcgCatalogue.Visible)
                        ClassForms.formMcgCatalogue.SetChartOpeningStatus(pathname, "closed");
                    ClassForms.formRecentCharts.AddItem("MCG", chartName, mcg.title, mcg.pathname);
                    ClassForms.formRecentCharts.ShowItem("MCG", chartName, true);
                    ClassForms.formViewOpenCharts.UpdateTable();
                    ChartClosedFormUpdate(chartName);
                    DisplayListRemove(chartName);
                    // Of the four branches, only the MCG branch calls McgResetMenus.
                    McgResetMenus();
                    updatePlot = true;
                    break;
                }
            }
            // IMG entries are matched on a ".hdr" path, so a path without it gains the suffix:
            // "chart" becomes "chart.hdr", and "chart.hdr" stays as it is. This happens after the
            // other three searches, so it affects only the IMG match.
            if (!pathname.Contains(@".hdr"))
                pathname = pathname + @".hdr";
            if (!updatePlot)
                foreach (var img in ClassIMG.ImgList)
                {
                    if (pathname != img.pathname.ToLower()) continue;
                    DoPendingEvents();
                    // A changed clipping is offered for saving before the bitmap is disposed and
                    // the entry removed.
                    if (img.bClipModified)
                        ShouldSaveIMG(img);
                    // The bitmap is disposed only when loaded, as in the RNC and close-all
                    // paths.
                    if (img.bitmap != null)
                        img.bitmap.Dispose();
                    ClassIMG.ImgList.Remove(img);
                    var chartName = img.GetChartName();
                    if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                        ClassForms.formImgCatalogue.SetChartOpeningStatus(pathname, "closed");
                    ClassForms.formRecentCharts.AddItem("IMG", chartName, img.title, img.pathname);
                    ClassForms.formRecentCharts.ShowItem("IMG", chartName, true);
                    ClassForms.formImgHeaderEditor.FileClose(img);
                    ClassForms.formViewOpenCharts.UpdateTable();
                    ChartClosedFormUpdate(chartName);
                    updatePlot = true;
                    break;
                }

            // The stop flag is cleared and a redraw requested only when no all-charts test is
            // running. With redraw false, the caller must request the redraw itself.
            if (!TestAllChartsBusy())
            {
                ShouldTerminate(false);

                if (updatePlot && redraw)
                    ShouldRedraw();
            }
        }

        //-------------------------------------------------------------------------------------------------
        public void UpdateChartStatus()
        {
            // Marks every chart in the four lists as "opened" in whichever catalogue forms exist
            // and are visible. Catalogues that are hidden or absent are left untouched.
            foreach (var img in ClassIMG.ImgList)
            {
                if ((ClassForms.formImgCatalogue != null) && ClassForms.formImgCatalogue.Visible)
                    ClassForms.formImgCatalogue.SetChartOpeningStatus(img.pathname, "opened");
            }
            foreach (var rnc in ClassRNC.RncList)
            {
                if ((ClassForms.formRncCatalogue != null) && ClassForms.formRncCatalogue.Visible)
                    ClassForms.formRncCatalogue.SetChartOpeningStatus(rnc.pathname, "opened");
            }
            foreach (var enc in ClassENC.EncList)
            {
                if ((ClassForms.formEncCatalogue != null) && ClassForms.formEncCatalogue.Visible)
                    ClassForms.formEncCatalogue.SetChartOpeningStatus(enc.pathname, "opened");
            }
            foreach (var mcg in ClassMCG.McgList)
            {
                if ((ClassForms.formMcgCatalogue != null) && ClassForms.formMcgCatalogue.Visible)
                    ClassForms.formMcgCatalogue.SetChartOpeningStatus(mcg.pathname, "opened");
            }
        }

        //-------------------------------------------------------------------------------------------------
        //  If "true", then the program is busy, and should not accept more commands 
        public bool IsBusy()
        {
            // True while a vessel or overlay draw, an all-charts test, a file-opening thread or
            // any paint mode is active. All five must be clear for WhenIdle to finish.
            return bDrawVessel || bDrawOverlay || bTestAllCharts || (threadFileOpen != null)
                   || (paintMode != PaintMode.None);
        }

        /// <summary>
        /// Completes once the program is idle. A click that the events a paint pumps (a redraw does)
        /// may handle awaits it: inside that paint the plot cannot paint, and a wait for the paint
        /// to end never ends.
        /// </summary>
        public async System.Threading.Tasks.Task WhenIdle()
        {
            // Polls IsBusy every 100 ms with an awaited delay, so the UI thread keeps pumping
            // messages between checks. If the program never becomes idle, the task never
            // completes.
            while (IsBusy())
            {
                await System.Threading.Tasks.Task.Delay(100);
            }
        }

        //-------------------------------------------------------------------------------------------------
        public void BuildErrorReset(ClassEncData chart)
        {
            // Only the chart's ErrorLines list is emptied. Nothing else on the chart is reset.
            chart.ErrorLines.Clear();
        }

        //-------------------------------------------------------------------------------------------------
        public void SetCategoryMarinersDisplay(string category)
        {
            // STANDARD and OTHER give a lime label. Any other value, including null or lower-case
            // text, gives the pink "Mariner's Display" label, because the comparisons are exact.
            // The info bar is refreshed so the change paints at once.
            plotCategory.BackColor = Color.Lime;
            if (category == "STANDARD")
                plotCategory.Text = @"Standard Display";
            else if (category == "OTHER")
                plotCategory.Text = @"Standard + Other";
            else
            {
                plotCategory.BackColor = Color.LightPink;
                plotCategory.Text = @"Mariner's Display";
            }
            plotInfoBar.Refresh();
        }

        //-------------------------------------------------------------------------------------------------
        public void PointAtObject(int x, int y)
        {
            // A zero SelectedFridRcid means nothing is selected, so the label is hidden and no
            // position is computed.
            if (SelectedFridRcid == 0)
            {
                labelObject.Hide();
                return;
            }

            var label = SelectedFridRcid.ToString();
            // Off-screen positions are pinned to the plot edge, and an arrow toward the object is
            // added. With W 800 and rcid 123, x 790 gives 790 + 20 > 800, so the text becomes "123
            // >" and x becomes 778; x -5 becomes 0 with "< 123".
            if (x < 0)
            {
                label = "< " + label;
                x = 0;
            }
            else if (x + 20 > W)
            {
                label = label + " >";
                x = W - 22;
            }

            // The vertical check adds its arrow on top of the horizontal one, so an object off the
            // top-left shows "^ < 123" at 0, 0. With H 600, y 595 becomes 586 with a trailing "
            // v".
            if (y < 0)
            {
                label = "^ " + label;
                y = 0;
            }
            else if (y + 12 > H)
            {
                label = label + " v";
                y = H - 14;
            }

            var point = Point.Empty;
            point.X = x;
            point.Y = y;
            labelObject.Location = point;
            labelObject.Text = label;
            labelObject.Show();
        }

        //-------------------------------------------------------------------------------------------------
        public void SelectFRID(ClassEncData Chart, uint rcid, uint prim)
        {
            SelectedFridRcid = rcid;                    // don't draw popup text box, or it will show up on the graphics
            labelObject.Hide();

            // Drawing goes onto the bitmap from GetOverlayClone, which SetImage then shows once an
            // object has been highlighted.
            var bitmap = ClassBitmaps.GetOverlayClone();
            // if no chart data, don't draw the chart, just draw the update
            if (Chart == null) return;
            using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
            {
                // Without a graphics surface, the selection is cleared and the bitmap disposed
                // before returning.
                if (graphics == null)
                {
                    ClassErrors.Write("Error0336", "FormMarinePlotter",
                                   ".MouseMove ... ClassDisplay.GetGraphics(bitmap) failed");
                    SelectedFridRcid = 0;
                    bitmap.Dispose();
                    return;
                }
                // The FRID list is searched for a record matching both rcid and prim. prim follows
                // the S-57 geometric primitive codes (1 point, 2 line, 3 area) and picks which
                // object list is walked.
                foreach (var frid in Chart.s57Data.FRIDlist)
                {
                    if (frid.rcid != rcid || frid.prim != prim) continue;

                    switch (prim)
                    {
                        case 3:
                            foreach (var area in Chart.Areas.List)
                            {
                                // Only a visible object with the same rcid and prim is
                                // highlighted, and only the first one found. Its bitmap is shown
                                // right away.
                                if (!area.visible || area.frid.rcid != rcid || area.frid.prim != prim) continue;
                                area.DrawHighlight(graphics);
                                SetImage(bitmap, false);
                                break;
                            }
                            break;

                        case 2:
                            foreach (var line in Chart.Lines.List)
                            {
                                if (!line.visible || line.frid.rcid != rcid || line.frid.prim != prim) continue;
                                line.DrawHighlight(graphics);
                                SetImage(bitmap, false);
                                break;
                            }
                            break;

                        case 1:
                            foreach (var point in Chart.Points.List)
                            {
                                if (!point.visible || point.frid.rcid != rcid || point.frid.prim != prim) continue;
                                point.DrawHighlight(graphics);
                                SetImage(bitmap, false);
                                break;
                            }
                            break;
                    }
                }
            }
            // SelectedFridRcid is cleared once drawing is done, so PointAtObject hides its label
            // until a new selection sets it.
            SelectedFridRcid = 0;
        }

        //-------------------------------------------------------------------------------------------------
        // SelectFID must return the object because the typename is required to navigate the object for the popup.
        public object SelectFID(ClassMcgData mcg, uint rcid, uint prim)
        {
            // A null MCG returns null before any selection state or label is touched.
            if (mcg == null) return null;

            SelectedFridRcid = rcid;                    // don't draw popup text box, or it will show up on the graphics
            labelObject.Hide();

            var bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
            {
                // The full overlay is drawn onto the copy first, and the one matching object is
                // drawn on top of it.
                DrawOverlay(graphics);
                // For prim 1, soundings are searched before points, so a sounding and a point
                // sharing a fid resolve to the sounding. The matched object itself is returned.
                if (prim == 1)
                    foreach (var sounding in mcg.Soundings.list)
                    {
                        if (sounding.fid != rcid) continue;
                        sounding.Draw(graphics, true, false);
                        SetImage(bitmap, false);
                        // On a match the method returns with SelectedFridRcid still holding rcid.
                        // It is reset to 0 only when nothing matches.
                        return sounding;
                    }
                if (prim == 1)
                    foreach (var point in mcg.Points.list)
                    {
                        if (point.fid != rcid) continue;
                        point.Draw(graphics, true, true);
                        SetImage(bitmap, false);
                        return point;
                    }
                if (prim == 2)
                    foreach (var line in mcg.Lines.list)
                    {
                        if (line.fid != rcid) continue;
                        line.DrawLine(graphics, true,false,false);
                        SetImage(bitmap, false);
                        return line;
                    }
                if (prim == 3)
                    foreach (var area in mcg.Areas.list)
                    {
                        if (area.fid != rcid) continue;
                        area.DrawArea(graphics, true,false,true, false);
                        SetImage(bitmap, false);
                        return area;
                    }
            }
            SelectedFridRcid = 0;
            return null;
        }

        //-------------------------------------------------------------------------------------------------
        // set the progress bar maximum value
        public void ProgressBarSetMaximum(int maxValue)
        {

            // From another thread, the call is re-run on the UI thread through Invoke and this
            // call returns. Invoke errors are logged with the inner exception when there is one.
            if (progressBar.InvokeRequired)
            {
                var d = new ProgressBarSetMaximumDelegate(ProgressBarSetMaximum);
                try
                {
                    Invoke(d, new object[] { maxValue });
                }
                catch (Exception e)
                {
                    if (e.InnerException != null)
                        ClassErrors.Write("Error0337", "FormMarinePlotter", string.Format(".ProgressBarSetMaximum: Invoke failed ... {0}\r\n{1}\r\nInnerException: {2}\r\n{3}", e.Message, e.StackTrace, e.InnerException.Message, e.InnerException.StackTrace));
                    else
                        ClassErrors.Write("Error0338", "FormMarinePlotter", string.Format(".ProgressBarSetMaximum: Invoke failed ... {0}\r\n{1}", e.Message, e.StackTrace));
                }
                return;
            }

            // A negative maximum is replaced by int.MaxValue, so -1 becomes 2147483647.
            if (maxValue < 0)
                maxValue = int.MaxValue;
            try
            {
                // Value goes to 0 before Maximum changes, so each new maximum starts with an empty
                // bar.
                progressBar.Value = 0;
                progressBar.Maximum = maxValue;
                progressBar.Refresh();
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                    ClassErrors.Write("Error0339", "FormMarinePlotter", string.Format(".ProgressBarSetMaximum: Invoke failed ... {0}\r\n{1}\r\nInnerException: {2}\r\n{3}", e.Message, e.StackTrace, e.InnerException.Message, e.InnerException.StackTrace));
                else
                    ClassErrors.Write("Error0340", "FormMarinePlotter", string.Format(".ProgressBarSetMaximum: Invoke failed ... {0}\r\n{1}", e.Message, e.StackTrace));
                // If setting the bar fails, Maximum falls back to int.MaxValue.
                progressBar.Maximum = int.MaxValue;
                progressBar.Refresh();
            }
        }

        //-------------------------------------------------------------------------------------------------
        // increase the progress bar maximum value
        public void ProgressBarAdjustMaximum(int maxValue)
        {
            if (progressBar.InvokeRequired)
            {
                var d = new ProgressBarAdjustMaximumDelegate(ProgressBarAdjustMaximum);
                try
                {
                    Invoke(d, new object[] { maxValue });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0341", "FormMarinePlotter", string.Format(".ProgressBarAdjustMaximum: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            // Math.Abs means the maximum only grows: with Maximum 100, both 30 and -30 give 130.
            // Value is left unchanged.
            progressBar.Maximum = progressBar.Maximum + Math.Abs(maxValue);
            progressBar.Refresh();
        }

        //-------------------------------------------------------------------------------------------------
        // test if the progress bar is visible
        public bool ProgressBarVisible()
        {
            return progressBar.Visible;
        }

        //-------------------------------------------------------------------------------------------------
        // show or hide the progress bar
        public void ProgressBarShow(bool visible)
        {
            if (progressBar.InvokeRequired)
            {
                var d = new ProgressBarShowDelegate(ProgressBarShow);
                try
                {
                    Invoke(d, new object[] { visible });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0342", "FormMarinePlotter", string.Format(".ProgressBarHidden: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            // The bar is shown only when Maximum is above 1. A request to show a bar whose Maximum
            // is 0 or 1 hides it instead.
            if (visible && progressBar.Maximum > 1)
                progressBar.Show();
            else
                progressBar.Hide();
        }

        //-------------------------------------------------------------------------------------------------
        // set the progress bar value
        public void ProgressBarSetValue(long value)
        {
            if (progressBar.InvokeRequired)
            {
                var d = new ProgressBarSetValueDelegate(ProgressBarSetValue);
                try
                {
                    Invoke(d, new object[] { value });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0343", "FormMarinePlotter", string.Format(".ProgressBarSetValue: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            // Zero always resets the bar, even while it is hidden. Any other value is ignored
            // while the bar is hidden.
            if (value == 0)
            {
                progressBar.Value = 0;
                return;
            }

            if (!progressBar.Visible) return;

            // A value below Maximum is cast to int and set directly.
            if (value < progressBar.Maximum)
            {
                progressBar.Value = (int)value;
                return;
            }

            // A value at or above Maximum first raises Maximum by 100: with Maximum 500, a value
            // of 520 gives Maximum 600 and Value 520.
            progressBar.Maximum = progressBar.Maximum + 100;
            progressBar.Value = (int)value;
        }
    }
}
