/*
 * Handles route files for the plotter form: it converts GPX track points into a route, opens and
 * saves routes and tracers as GPX-style XML, writes closed polygons out as region clipping files,
 * and attaches or removes named alternates on route points. Every path works on the shared
 * ClassRoute state: its points, alternates, IsModified, IsTracer and FileName. Closing a route
 * runs CanCloseRoute, then ShouldSaveRoute, then ClassRoute.FileClose. Saving goes from
 * RouteFileSave to RouteFileSaveAs, which either shows a dialog or hands off to the
 * clipping-polygon writer, and then to RouteFileSave(path). RouteFileOpen reads back the element
 * layout that RouteFileSave writes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region route

        /// <summary>
        /// Converts GPX files into route files one at a time in a loop: pick a file, scan its trkpt
        /// tags into ClassRoute, save the result as a route, optionally delete the GPX, then offer
        /// the next file.
        /// </summary>
        private void Route_FromGPX(object sender, EventArgs e)
        {

            // Answering No ends the method before any file dialog or route change.
            if (MessageBox.Show(this,
                "First, the program will open the file browser.\r\n" +
                "In the browser, select the GPX-file.\r\n\r\n" +
                "Then, the program will open the route file save-as dialog.\r\n" +
                "In the dialog, specify the route file-name.\r\n\r\n" +
                "Do you want to create the GPX route file now?",
                "Convert a GPX file to a Route file",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            // Each pass handles one GPX file. The loop ends in these cases: the open dialog is
            // cancelled, the read fails (break), a coordinate fails to parse, Cancel is chosen at
            // the delete prompt, or No is chosen at the empty-folder prompt.
            while(true)
            {
                // InitialDirectory persists between passes and calls, so the desktop is used only
                // while no folder has been set.
                if (string.IsNullOrWhiteSpace(gpxDlgOpen.InitialDirectory))
                {
                    gpxDlgOpen.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                }

                gpxDlgOpen.Filter = "GPX files (*.gpx)|*.gpx|All Files (*.*)|*.*";
                gpxDlgOpen.DefaultExt = "gpx";
                // Putting the filter pattern in the name box makes the dialog open listing GPX
                // files rather than a previous file name.
                gpxDlgOpen.FileName = "*.gpx";

                if (gpxDlgOpen.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The base name is offered as the default save name. For example, "track.gpx"
                // becomes "track". Replace is case-sensitive, so "Trip.GPX" keeps its extension.
                string filename = Path.GetFileName(gpxDlgOpen.FileName).Replace(".gpx", "");

                // A route already being edited is offered for saving first. If the user agrees but
                // the save-as is cancelled or fails, the whole conversion stops.
                if (ClassRoute.IsModified)
                {
                    if (MessageBox.Show(this,
                        "Do you want to save the changes?",
                        "The currently open route is changed",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        if (!RouteFileSaveAs(filename))
                        {
                            return;
                        }
                    }
                }

                // The current route is closed only after the save decision above, so the GPX
                // points parsed below are appended to ClassRoute after that point.
                ClassRoute.FileClose();

                string body;


                try
                {
                    // The whole file is lowercased so the tag and attribute searches below match
                    // any case; for example, `<TRKPT LAT="` is found as `<trkpt lat="`. On a read
                    // failure, break leaves the while(true) loop and ends the method.
                    body = File.ReadAllText(gpxDlgOpen.FileName).ToLower();
                }
                catch(Exception e2)
                {
                    MessageBox.Show(this, e2.Message + "\r\n" + gpxDlgOpen.FileName, "Could not read the GPX-file");
                    break;
                }

                ShowWait(true, "Converting the GPX track to a MarinePlotter Route . . . Please wait.",
                    showProgressBar: true, showStopButton: true);

                int pos, end;

                
                // Each iteration takes the first `<trkpt` start tag off the front of body. The
                // scan stops when no tag remains, when a tag has no closing '>', or when the rest
                // of the file is only whitespace.
                do
                {
                    pos = body.IndexOf("<trkpt");

                    if (pos < 0)
                    {
                        break;
                    }

                    // The offset of 6 skips the `<trkpt` text itself. The extracted tag excludes
                    // the '>'; for `<trkpt lat="1" lon="2">`, point is `<trkpt lat="1" lon="2"`.
                    end = body.IndexOf('>', pos + 6);

                    if (end < 0)
                    {
                        break;
                    }

                    string point = body.Substring(pos, end-pos);
                    // Dropping everything up to and including the '>' lets the next IndexOf find
                    // the following track point. A tag without a readable lat or lon is skipped
                    // without a message.
                    body = body.Substring(end + 1);

                    if ((pos = point.IndexOf("lat=\"")) >= 0)
                    {
                        // 5 is the length of `lat="`, so pos lands on the first character of the
                        // value and end on the closing quote. For `lat="52.5"`, sLat is "52.5".
                        pos += 5;

                        if ((end = point.IndexOf('"', pos)) >= 0)
                        {
                            int length = end - pos;

                            string sLat = point.Substring(pos, length);

                            double dLat, dLon;


                            try
                            {
                                // The invariant culture makes "52.5" parse the same in every
                                // locale. On failure the method returns at once, leaving the
                                // points already appended in ClassRoute.
                                dLat = double.Parse(sLat, System.Globalization.CultureInfo.InvariantCulture);
                            }
                            catch (Exception e2)
                            {
                                MessageBox.Show(this, e2.Message, "Route_FromGPX lat");
                                return;
                            }

                            if ((pos = point.IndexOf("lon=\"")) >= 0)
                            {
                                pos += 5;

                                if ((end = point.IndexOf('"', pos)) >= 0)
                                {
                                    length = end - pos;

                                    // sLat is reused here to hold the longitude text.
                                    sLat = point.Substring(pos, length);

                                    try
                                    {
                                        dLon = double.Parse(sLat, System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception e2)
                                    {
                                        MessageBox.Show(this, e2.Message, "Route_FromGPX lon");
                                        return;
                                    }

                                    // A point is appended only when both lat and lon were found
                                    // and parsed.
                                    ClassRoutePoint rtp = new ClassRoutePoint(dLat, dLon);
                                    ClassRoute.Append(rtp, false);
                                }
                            }
                        }
                    }
                } while (!string.IsNullOrWhiteSpace(body));

                // The same wait display is reused to report how many points the route now holds.
                ShowWait(true, string.Format("Found {0} GPX route points.", ClassRoute.points.Count),
                    showProgressBar: true, showStopButton: true);

                // The save-as dialog and the delete prompt appear only when ClassRoute reports a
                // change after the appends. The GPX base name is offered as the route file name.
                if (ClassRoute.IsModified)
                {
                    if(RouteFileSaveAs(filename))
                    {
                        Display_Route(null, null);

                        DialogResult dr = MessageBox.Show(this,
                            "The gpx-file has been saved as a route file.\r\n\r\n" +
                            "Do you want to delete the gpx-file now?",
                            "Delete the GPX file",
                            MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Warning);

                        // Cancel ends the conversion. No uses continue to start the next file
                        // selection immediately, bypassing the empty-folder check and the title
                        // reset below.
                        if (dr == DialogResult.Cancel)
                        {
                            return;
                        }
                        if (dr == DialogResult.No)
                        {
                            continue;
                        }

                        try
                        {
                            // A failed delete is only reported, and the loop carries on.
                            File.Delete(gpxDlgOpen.FileName);
                        }
                        catch (Exception e2)
                        {
                            MessageBox.Show(this, gpxDlgOpen.FileName + "\r\n\r\n" + e2.Message,
                                "Could not delete the GPS file");
                        }
                    }
                }


                // After a deletion the folder may have no GPX files left. The user is then asked
                // whether to keep going, and answering No ends the method.
                if(Directory.GetFiles(
                    Path.GetDirectoryName(gpxDlgOpen.FileName),
                    "*.gpx", SearchOption.TopDirectoryOnly).Length == 0)
                {
                    if (
                        MessageBox.Show(this,
                        "Do you want to select GPX-files from a different folder?",
                        "Could not find any GPX-files in the current folder",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        return;
                    }
                }

                // The title and name pattern are prepared for the next pass. ShowWait is called
                // with false before the next open dialog.
                gpxDlgOpen.Title = "Select the next input GPX-file . . .";
                gpxDlgOpen.FileName = "*.gpx";

                ShowWait(false, "",
                    showProgressBar: true, showStopButton: true);
            }


        }



        /// <summary>
        /// Starts a new empty route only if CanCloseRoute allows closing the current one. The
        /// current route is offered for saving before ClassRoute.FileNew, and append mode is then
        /// checked so clicks add points.
        /// </summary>
        public void RouteFileNew()
        {
            if (CanCloseRoute())
            {
                SetUsingTracer(false);
                ShouldSaveRoute();

                ClassRoute.FileNew();

                routeAppend.Checked = true;

                plotButtonX.Enabled = true;

            }

            // Runs whether or not the close was allowed.
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Stops the simulator and route following, then clears the next waypoint. The '&amp;' in
        /// the button text marks the Alt-key mnemonic, so the button can be triggered with Alt+S.
        /// </summary>
        private void StopFollowingRoute()
        {
            ClassForms.formGpsSimulator.Stop();
            ClassRoute.Stop();
            NextWaypointChanged();
            ClassWaypoints.NextWaypoint = null;
            routeStartStop.Text = " &Start following";
            ShouldRedraw();
        }

        /// <summary>
        /// Asks whether to save only when ClassRoute.IsModified is set, with a message that names
        /// the point count. The tracer prompt takes precedence over the clipping-polygon prompt,
        /// which in turn replaces the plain route prompt only when the flag is passed. The save
        /// result is not reported back to the caller.
        /// </summary>
        private void ShouldSaveRoute(bool MakeRegionClippingPolygon = false)
        {
            if (ClassRoute.IsModified)
            {
                string message = string.Format("The {0} contains {1} points\r\n\r\n",
                    ClassRoute.IsTracer ? "tracer" : "route",
                    ClassRoute.points.Count);

                if (ClassRoute.IsTracer)
                {
                    if (MessageBox.Show(this, message +
                        "Do you want to save the tracer?", "The tracer data has changed",
                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        RouteFileSave();
                    }
                }
                else if(MakeRegionClippingPolygon)
                {
                    if (MessageBox.Show(this, message +
                         "Do you want to save the region clipping polygon?", "The region clipping polygon has changed",
                         MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        RouteFileSave();
                    }
                }
                else if (MessageBox.Show(this, message +
                    "Do you want to save the route?", "The route data has changed",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    RouteFileSave();
                }
            }

        }


        /// <summary>
        /// Without a stored file name, this goes through the save-as dialog. Otherwise it
        /// overwrites ClassRoute.FileName. It returns false when the save does not happen.
        /// </summary>
        private bool RouteFileSave()
        {
            if (string.IsNullOrWhiteSpace(ClassRoute.FileName))
            {
                return RouteFileSaveAs();
            }

            return RouteFileSave(ClassRoute.FileName);
        }

        /// <summary>
        /// Chooses the target file and writes it through RouteFileSave(path). filename only
        /// pre-fills the dialog in the route branch. Returns false if the data folder is unset or
        /// the dialog is cancelled.
        /// </summary>
        private bool RouteFileSaveAs(string filename = "")
        {
            // While clipping is enabled on the chart-test form, a "save as" writes the region
            // clipping polygon instead, and filename is ignored.
            if(ClassForms.formTestAllCharts.checkBoxClippingEnabled.Checked)
            {
                return FileSaveRegionClippingPolygon();
            }

            string routeDataFolder = ClassRegistry.GetMarinePlotterDataFolder();

            if(string.IsNullOrWhiteSpace(routeDataFolder))
            {
                MessageBox.Show(this, "The 'MarinePlotterData' folder is undefined.", "Could not save the route");
                return false;
            }

            // Tracers default to the data folder's Tracers subfolder. FilterIndex is 1-based, so 2
            // selects the "All files" entry. The dialog's file name is left as it was.
            if (ClassRoute.IsTracer)
            {
                if (string.IsNullOrWhiteSpace(saveRouteFileDialog.InitialDirectory))
                {
                    saveRouteFileDialog.InitialDirectory = routeDataFolder + "\\Tracers";
                }


                saveRouteFileDialog.Filter = "Tracer (*.tracer)|*.tracer|All files(*.*)|*.*";
                saveRouteFileDialog.Title = "Open a tracer file . . .";
                saveRouteFileDialog.DefaultExt = "tracer";
                saveRouteFileDialog.FilterIndex = 2;
            }
            else
            {
                // The stored route directory setting wins. The data folder's Routes subfolder is
                // used only when that setting is empty.
                string tmp = formSettings.RouteDirectory;
                if (string.IsNullOrWhiteSpace(tmp))
                {
                    tmp = routeDataFolder + "\\Routes";
                }
                // Only an empty InitialDirectory is replaced, so the folder chosen in a previous
                // save stays the default.
                if (string.IsNullOrWhiteSpace(saveRouteFileDialog.InitialDirectory))
                {
                    saveRouteFileDialog.InitialDirectory = tmp;
                }

                saveRouteFileDialog.Filter = "route (*.route)|*.route|All files(*.*)|*.*";
                saveRouteFileDialog.Title = "Save a route file . . .";
                saveRouteFileDialog.DefaultExt = "route";
                saveRouteFileDialog.FileName = filename;
                saveRouteFileDialog.FilterIndex = 1;
            }

            string folder = saveRouteFileDialog.InitialDirectory;

            // Declining the folder creation, or a failed creation, still leads on to the dialog
            // below.
            if (!Directory.Exists(folder))
            {
                if (MessageBox.Show(this, $"Do you want to create the folder:\r\n\r\n{folder}\r\n\r\n", "The folder does not exist.",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {

                    try
                    {
                        Directory.CreateDirectory(folder);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(this, e.Message, "Could not create the folder");
                    }
                }
            }
            
            if(saveRouteFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // storing just the initial directory of the .route file (not the full pathname)
                saveRouteFileDialog.InitialDirectory = Path.GetDirectoryName(saveRouteFileDialog.FileName);
                // The chosen folder is saved in the settings so RouteFileSaveAs starts there next
                // time. The method's result is RouteFileSave's result.
                formSettings.RouteDirectory = saveRouteFileDialog.InitialDirectory;
                return RouteFileSave(saveRouteFileDialog.FileName);
            }
            return false;
        }

        /// <summary>
        /// Returns false if the user chooses to keep following or keep editing the route. Following
        /// is stopped before returning true. Answering Yes to the edit prompt does not uncheck the
        /// edit mode buttons.
        /// </summary>
        private bool CanCloseRoute()
        {
            if (ClassRoute.IsStarted)
            {
                if (MessageBox.Show(this, "Do you want to stop following the route?",
                    "You have started following the route",
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return false;
                }

                StopFollowingRoute();
            }
            else if(routeAppend.Checked || routeInsert.Checked || routeMove.Checked)
            {
                if (MessageBox.Show(this, "Do you want to stop editing the route?",
                    "Route edit activity check",
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Closes the route after the user's checks and an optional save. It clears the route
        /// report and the mouse mode, then redraws the overlay. bMakeRegionClippingPolygon only
        /// changes the wording of the save prompt.
        /// </summary>
        public bool RouteFileClose(bool bMakeRegionClippingPolygon = false)
        {
            if (CanCloseRoute())
            {
                // The save prompt reads IsModified and the point count, so it runs before
                // ClassRoute.FileClose.
                ShouldSaveRoute(bMakeRegionClippingPolygon);


                ClassRoute.FileClose();
                ClassForms.formRouteReport.Clear();
                ClassForms.formRouteReport.FormClose();
                ClearMouseModal();

                ShouldDrawNewOverlay();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the current route as a closed polygon into a "clippingRegion" file next to the
        /// chart file. Success and every Escape path both end by clearing the route points, the
        /// modified flag and the undo history; only the return value differs.
        /// </summary>
        private bool FileSaveRegionClippingPolygon()
        {
            if(string.IsNullOrWhiteSpace(regionClippingPolygonChartPathname))
            {
                MessageBox.Show(this, "The chart path name is undefined.", "Could not save the clipping region polygon");
                goto Escape;
            }
            if (ClassRoute.points.Count == 0)
            {
                MessageBox.Show(this, "The route does not have any points.",
                    "Could not save the region clipping polygon");
                goto Escape;
            }

            int last = ClassRoute.points.Count - 1;


            // The ring is closed by repeating the first point when the ends differ. Points A, B, C
            // become A, B, C, A, and the point count written below is 4.
            if (ClassRoute.points[0].lat != ClassRoute.points[last].lat ||
                ClassRoute.points[0].lon != ClassRoute.points[last].lon)
            {
                ClassRoute.points.Add(ClassRoute.points[0]);
            }

            string CRRPath = regionClippingPolygonChartPathname;

            // The chart name is the text after the last slash or backslash; for
            // "C:\Charts\bay.img" it is "bay.img".
            int pos = CRRPath.LastIndexOfAny(new[] { '\\', '/' });
            if (pos < 0)
            {
                MessageBox.Show(this, $"The chart path name is not valid.\r\n\r\n{regionClippingPolygonChartPathname}", "Could not save the clipping region polygon");
                goto Escape;
            }

            string chartName = CRRPath.Substring(pos + 1);

            // The last dot is kept and the extension is replaced. "C:\Charts\bay.img" becomes
            // "C:\Charts\bay.clippingRegion".
            if ((pos = CRRPath.LastIndexOf('.')) < 0)
            {
                MessageBox.Show(this,
                    $"The chart path name is not valid.\r\n\r\n{regionClippingPolygonChartPathname}",
                    "Could not save the clipping region polygon");
                goto Escape;
            }

            CRRPath = CRRPath.Substring(0, pos + 1);

            CRRPath += "clippingRegion";

            bool bInclude = true;

            // Yes means an include region and No means an exclude region. Any other answer ends
            // without writing a file.
            DialogResult dr = MessageBox.Show(this,
                "Select:\r\n\r\n Yes, to INCLUDE the chart data in the plot.\r\n\r\n No, to EXCLUDE chart data from the plot.",
                "Select the clipping mode",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch(dr)
            {
                case DialogResult.Yes:
                    bInclude = true;
                    break;
                case DialogResult.No:
                    bInclude = false;
                    break;
                case DialogResult.None:
                case DialogResult.Cancel:
                    goto Escape;
            }
            


            // An include region replaces the whole file after confirmation. An exclude region is
            // appended to the existing file.
            if (bInclude && File.Exists(CRRPath))
            {
                if (MessageBox.Show(this, "Do you want to replace the existing file now?",
                    "The region clipping polygon file already exists",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    goto Escape;
                }

                // A failed delete is only reported. File.CreateText below still truncates and
                // rewrites the file.
                try
                {
                    File.Delete(CRRPath);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, $"{e.Message}\r\n\r\n{CRRPath}", "Could not delete the old clippingRegion-file");
                }

            }


            try
            {
                if (bInclude)
                {
                    // File layout: a "Chart name" line, then "Include region", then "Points N",
                    // then N lines of "lat,lon;" with six decimals each, then "End.".
                    using (StreamWriter sw = File.CreateText(CRRPath))
                    {
                        sw.WriteLine("Chart {0}", chartName);
                        sw.WriteLine("Include region");
                        sw.WriteLine("Points {0}", ClassRoute.points.Count);

                        foreach (ClassRoutePoint rtp in ClassRoute.points)
                        {
                            sw.WriteLine("{0:F6},{1:F6};", rtp.lat, rtp.lon);
                        }
                        sw.WriteLine("End.");
                    }
                }
                else                                        // else append the cut hole
                {
                    // The Chart header is written only when the file does not exist yet, so
                    // repeated exclude regions share a single header.
                    if (!File.Exists(CRRPath))
                    {
                        using (StreamWriter sw = File.AppendText(CRRPath))
                        {
                            sw.WriteLine("Chart {0}", chartName);
                        }
                    }

                    using (StreamWriter sw = File.AppendText(CRRPath))
                    {
                        sw.WriteLine("Exclude region", chartName);
                        sw.WriteLine("Points {0}", ClassRoute.points.Count);

                        foreach (ClassRoutePoint rtp in ClassRoute.points)
                        {
                            sw.WriteLine("{0:F6},{1:F6};", rtp.lat, rtp.lon);
                        }
                        sw.WriteLine("End.");
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(this, $"{e.Message}\r\n\r\n{CRRPath}", "Could not save the region clipping polygon");
                goto Escape;
            }


            // The polygon has been written to the file, so the route's points are discarded and
            // the method reports success.
            ClassRoute.IsModified = false;
            ClassRoute.points.Clear();
            ClassRoute.IsNew = false;
            ClassRoute.ClearUndo();
            ShouldRedraw();
            return true;

            // Every validation failure or cancelled prompt lands here. The route is cleared
            // exactly as on success, but the method returns false.
            Escape:
            ClassRoute.IsModified = false;
            ClassRoute.points.Clear();
            ClassRoute.IsNew = false;
            ClassRoute.ClearUndo();
            ShouldRedraw();
            return false;
        }

        /// <summary>
        /// Loads a route or tracer saved by RouteFileSave: main rtept points first, then named
        /// alternates with their own points. Returns false if the file cannot be opened, if
        /// anything before rte is unexpected, or if the name element is not MarinePlotter.
        /// </summary>
        public bool RouteFileOpen(string pathname)
        {
            ClassRoute.FileClose();

            // Fragment conformance lets the reader accept content without full document-level
            // checks. Skipping whitespace and comments means Read only lands on meaningful nodes.
            System.Xml.XmlReaderSettings XMLSettings = new System.Xml.XmlReaderSettings();
            {
                XMLSettings.ConformanceLevel = System.Xml.ConformanceLevel.Fragment;
                XMLSettings.IgnoreWhitespace = true;
                XMLSettings.IgnoreComments = true;
            }

            System.Xml.XmlReader XMLReader;

            try
            {
                XMLReader = System.Xml.XmlReader.Create(pathname, XMLSettings);
            }
            catch (Exception e)
            {
                Console.WriteLine("Could not open the route file: " + e.Message);
                return false;
            }

            // Skips the XML declaration (its node name is "xml") and the gpx element, and stops on
            // rte. Any other node before rte rejects the file.
            while (XMLReader.Read())
            {
                if (XMLReader.Name.ToUpper() == "XML" || XMLReader.Name.ToUpper() == "GPX")
                {
                    continue;
                }

                if (XMLReader.Name.ToUpper() == "RTE")
                {
                    break;
                }

                MessageBox.Show(string.Format("Invalid route file format at '{0}'", XMLReader.Name), "Could not load the route");
                XMLReader.Close();
                return false;
            }


            // Only start elements are acted on. Text and end tags are passed over by continue.
            while (XMLReader.Read())
            {
                if (!XMLReader.IsStartElement())
                {
                    continue;
                }

                if (XMLReader.Name.ToUpper() == "NAME")
                {
                    // The reader is left on the end tag, so the loop's Read reaches the element
                    // that follows (reading past the end tag here made the loop skip it).
                    string name = XMLReader.ReadString();

                    if (name.ToUpper() != "MARINEPLOTTER")
                    {
                        ClassErrors.Write("Error0373", "FormMarinePlotter",
                            string.Format(".RouteFileOpen ... Expected 'name' element'MarinePlotter' at '{0}'.", name));
                        XMLReader.Close();
                        return false;
                    }

                }
                else if(XMLReader.Name.ToUpper() == "STARTTIME")
                {
                    try
                    {
                        // RoundtripKind reads the "O" format written by RouteFileSave and keeps
                        // the stored DateTimeKind.
                        ClassRoute.startTime = System.Xml.XmlConvert.ToDateTime(XMLReader.ReadString(), System.Xml.XmlDateTimeSerializationMode.RoundtripKind);
                        // A time the report's picker cannot show (a route saved before any start
                        // time was set has 0001-01-01) is logged like an unreadable one.
                        ClassForms.formRouteReport.SetStartTime();
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0374", "FormMarinePlotter",
                            string.Format(".RouteFileOpen ... Start time: {0}", e.Message));
                    }
                }
                else if (XMLReader.Name.ToUpper() == "ALTERNATES")
                {
                    // name is set once, outside the loop, so an alternate without a name attribute
                    // reuses the previous alternate's name.
                    string name = "";

                    // This loop reads until the reader is exhausted. Any rte content after
                    // alternates is never seen, which matches RouteFileSave writing alternates
                    // last.
                    while (XMLReader.Read())
                    {
                        if (!XMLReader.IsStartElement())
                        {
                            continue;
                        }

                        if (XMLReader.Name.ToLower() != "alternate")
                        {
                            continue;
                        }

                        if (XMLReader.HasAttributes)
                        {
                            while (XMLReader.MoveToNextAttribute())
                            {
                                if (XMLReader.Name.ToUpper() == "NAME")
                                {
                                    name = XMLReader.Value;
                                }
                            }
                            XMLReader.MoveToElement();
                        }

                        ClassRouteAlternate alt;

                        // An alternate already created by an earlier lnk attribute is reused, so
                        // its points attach to the same object that those links refer to.
                        if ((alt = ClassRoute.GetAlternate(name)) == null)
                        {
                            alt = new ClassRouteAlternate(name);
                            ClassRoute.AddAlternate(alt);
                        }

                        // An alternate without points is written self-closing: it has no end tag,
                        // and the points that follow are the next alternate's.
                        if (XMLReader.IsEmptyElement)
                        {
                            continue;
                        }

                        // Reads this alternate's points. Non-start nodes named alternate, meaning
                        // the `</alternate>` end tag, end the alternate.
                        while (XMLReader.Read())
                        {
                            if (XMLReader.IsStartElement())
                            {
                                if (XMLReader.Name.ToUpper() == "RTEPT" || XMLReader.Name.ToUpper() == "ARPNT")
                                {
                                    if (XMLReader.HasAttributes)
                                    {
                                        double lat = double.NaN;
                                        double lon = double.NaN;
                                        float speed = 0f;
                                        string note = "";
                                        ClassRouteAlternate link = null;
                                        bool enabled = false;

                                        // A parse failure stops reading the remaining attributes
                                        // of this point, so later attributes keep their defaults.
                                        while (XMLReader.MoveToNextAttribute())
                                        {
                                            if (XMLReader.Name.ToUpper() == "LAT")
                                            {
                                                try
                                                {
                                                    lat = double.Parse(XMLReader.Value,
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("Invalid route LAT: " + e.Message);
                                                    break;
                                                }

                                            }
                                            else if (XMLReader.Name.ToUpper() == "LON")
                                            {
                                                try
                                                {
                                                    lon = double.Parse(XMLReader.Value,
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("Invalid route LON: " + e.Message);
                                                    break;
                                                }
                                            }
                                            else if (XMLReader.Name.ToUpper() == "SPD")
                                            {
                                                try
                                                {
                                                    speed = float.Parse(XMLReader.Value,
                                                        System.Globalization.CultureInfo.InvariantCulture);
                                                }
                                                catch (Exception e)
                                                {
                                                    Console.WriteLine("Invalid route SPD: " + e.Message);
                                                    break;
                                                }
                                            }
                                            else if (XMLReader.Name.ToUpper() == "CMT")
                                            {
                                                note = XMLReader.Value;
                                            }
                                            else if (XMLReader.Name.ToUpper() == "LNK")
                                            {
                                                string name1 = XMLReader.Value;

                                                if ((link = ClassRoute.GetAlternate(name1)) == null)
                                                {
                                                    link = new ClassRouteAlternate(name1);
                                                    ClassRoute.AddAlternate(link);
                                                }
                                            }
                                            else if (XMLReader.Name.ToUpper() == "ENABLED")
                                            {
                                                if (XMLReader.Value.ToLower() == "true")
                                                {
                                                    enabled = true;
                                                }
                                            }
                                        }
                                        XMLReader.MoveToElement();

                                        // NaN.Equals(NaN) is true, so this block runs when at
                                        // least one coordinate was parsed. Points that fail
                                        // ClassCoordinate validation are logged and skipped.
                                        if (!lat.Equals(double.NaN) || !lon.Equals(double.NaN))
                                        {
                                            if (!ClassCoordinate.IsValidLat(lat) ||
                                                !ClassCoordinate.IsValidLon(lon))
                                            {
                                                ClassErrors.Write("Error0375", "FormMarinePlotter",
                                                    string.Format(".RouteFileOpen ... Skipped invalid route point [{0}] [{1}]",
                                                    lat.ToString("F6", System.Globalization.CultureInfo.InvariantCulture),
                                                    lon.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)));
                                                continue;
                                            }

                                            // A point for which ClassRoute.Find returns a match is
                                            // not added to the alternate.
                                            if (ClassRoute.Find(lat, lon) != null)
                                            {
                                                continue;
                                            }
                                        }

                                        ClassRoutePoint rtPoint = new ClassRoutePoint(lat, lon)
                                        {
                                            note = note.Trim(),
                                            speed = speed
                                        };
                                        if (link != null)
                                        {
                                            rtPoint.link = link;
                                            // The alternate object is shared, so setting enabled
                                            // here changes it for every point linked to that
                                            // alternate. The last point read decides the value.
                                            rtPoint.link.enabled = enabled;
                                        }

                                        alt.points.Add(rtPoint);
                                    }
                                }
                            }
                            else if (XMLReader.Name.ToLower() == "alternate")
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Main-route points get the same attribute handling as alternate points. For
                    // example, if lat fails to parse, the break leaves lon as NaN too, and the
                    // point is dropped.
                    if (XMLReader.Name.ToUpper() == "RTEPT")
                    {
                        if (XMLReader.HasAttributes)
                        {
                            double lat = double.NaN;
                            double lon = double.NaN;
                            float speed = 0f;
                            string note = "";
                            ClassRouteAlternate link = null;
                            bool enabled = false;

                            while (XMLReader.MoveToNextAttribute())
                            {
                                if (XMLReader.Name.ToUpper() == "LAT")
                                {
                                    try
                                    {
                                        lat = double.Parse(XMLReader.Value,
                                            System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine("Invalid route LAT: " + e.Message);
                                        break;
                                    }

                                }
                                else if (XMLReader.Name.ToUpper() == "LON")
                                {
                                    try
                                    {
                                        lon = double.Parse(XMLReader.Value,
                                            System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine("Invalid route LON: " + e.Message);
                                        break;
                                    }
                                }
                                else if (XMLReader.Name.ToUpper() == "SPD")
                                {
                                    try
                                    {
                                        speed = float.Parse(XMLReader.Value,
                                            System.Globalization.CultureInfo.InvariantCulture);
                                    }
                                    catch (Exception e)
                                    {
                                        Console.WriteLine("Invalid route SPD: " + e.Message);
                                        break;
                                    }
                                }
                                else if (XMLReader.Name.ToUpper() == "CMT")
                                {
                                    note = XMLReader.Value;
                                }
                                else if (XMLReader.Name.ToUpper() == "LNK")
                                {
                                    // As for the alternate points, a main-route lnk reuses the
                                    // alternate by that name, so points that share one link to it.
                                    if ((link = ClassRoute.GetAlternate(XMLReader.Value)) == null)
                                    {
                                        link = new ClassRouteAlternate(XMLReader.Value);
                                        ClassRoute.AddAlternate(link);
                                    }
                                }
                                else if (XMLReader.Name.ToUpper() == "ENABLED")
                                {
                                    if (XMLReader.Value.ToLower() == "true")
                                    {
                                        enabled = true;
                                    }
                                }
                            }
                            XMLReader.MoveToElement();

                            if (!lat.Equals(double.NaN) || !lon.Equals(double.NaN))
                            {
                                // Invalid coordinates are logged and skipped, and coordinates that
                                // ClassRoute.Find already matches are dropped.
                                if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
                                {
                                    ClassErrors.Write("Error0376", "FormMarinePlotter",
                                        string.Format(".RouteFileOpen ... Skipped invalid route point [{0}] [{1}]",
                                        lat.ToString("F6", System.Globalization.CultureInfo.InvariantCulture),
                                        lon.ToString("F6", System.Globalization.CultureInfo.InvariantCulture)));
                                }
                                else if (ClassRoute.Find(lat, lon) == null)
                                {
                                    ClassRoutePoint rtPoint = new ClassRoutePoint(lat, lon)
                                    {
                                        note = note.Trim(),
                                        speed = speed
                                    };
                                    if (link != null)
                                    {
                                        rtPoint.link = link;
                                        rtPoint.link.enabled = enabled;
                                    }

                                    // Append is given false, like the GPX conversion above, and
                                    // unlike the true passed when appending a point by mouse.
                                    ClassRoute.Append(rtPoint, false);
                                }
                            }
                        }
                    }
                }

            }

            XMLReader.Close();

            // A path containing ".tracer" anywhere, in any case, marks a tracer. The file starts
            // unmodified, and the report table is rebuilt from the loaded points.
            ClassRoute.IsTracer = pathname.ToLower().Contains(".tracer");
            ClassRoute.FileName = pathname;
            ClassRoute.IsModified = false;
            ClassRoute.IsNew = false;

            ClassForms.formRouteReport.InitializeTable(true, false);
            ShouldDrawNewOverlay();
            return true;
        }

        /// <summary>
        /// Writes gpx/rte with a name, a startTime, one rtept per main point, and an alternates
        /// block of arpnt points. Only the XmlWriter creation is guarded; a failure there shows a
        /// message and returns false.
        /// </summary>
        public bool RouteFileSave(string pathname)
        {
            System.Xml.XmlWriterSettings XMLWriterSettings = new System.Xml.XmlWriterSettings();
            {
                XMLWriterSettings.IndentChars = "  ";
                XMLWriterSettings.Indent = true;
            }

            System.Xml.XmlWriter XMLWriter;

            try
            {
                XMLWriter = System.Xml.XmlWriter.Create(pathname, XMLWriterSettings);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Could not save the route");
                return false;
            }

            // The name element must read MarinePlotter, because RouteFileOpen rejects any other
            // value.
            XMLWriter.WriteStartElement("gpx");
            XMLWriter.WriteStartElement("rte");

            XMLWriter.WriteElementString("name", "MarinePlotter");

            // The "O" round-trip format keeps the full precision and the time-zone kind, which
            // RouteFileOpen restores with RoundtripKind.
            XMLWriter.WriteElementString("startTime", ClassRoute.startTime.ToString("O"));

            foreach (ClassRoutePoint rtp in ClassRoute.points)
            {
                XMLWriter.WriteStartElement("rtept");

                XMLWriter.WriteAttributeString("lat", rtp.lat.ToString("F6", System.Globalization.CultureInfo.InvariantCulture));
                XMLWriter.WriteAttributeString("lon", rtp.lon.ToString("F6", System.Globalization.CultureInfo.InvariantCulture));
                // A speed of zero is omitted, and the reader defaults a missing spd to 0. Six
                // decimals are kept for coordinates and one for speed.
                if (rtp.speed > 0)
                {
                    XMLWriter.WriteAttributeString("spd", rtp.speed.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
                }
                if (!string.IsNullOrWhiteSpace(rtp.note))
                {
                    XMLWriter.WriteAttributeString("cmt", rtp.note);
                }
                if (rtp.link != null)
                {
                    XMLWriter.WriteAttributeString("lnk", rtp.link.name);
                    // bool.ToString writes "True" or "False". The reader lowercases the value and
                    // compares it with "true".
                    XMLWriter.WriteAttributeString("enabled", rtp.link.enabled.ToString());
                }
                XMLWriter.WriteEndElement();
            }

            // The count attributes are written but not read by RouteFileOpen.
            XMLWriter.WriteStartElement("alternates");
            XMLWriter.WriteAttributeString("count", ClassRoute.alternates.Count.ToString());
            foreach (ClassRouteAlternate alt in ClassRoute.alternates)
            {
                XMLWriter.WriteStartElement("alternate");
                XMLWriter.WriteAttributeString("name", alt.name);
                XMLWriter.WriteAttributeString("count", alt.points.Count.ToString());
                foreach (ClassRoutePoint rtp in alt.points)
                {
                    XMLWriter.WriteStartElement("arpnt");

                    XMLWriter.WriteAttributeString("lat", rtp.lat.ToString("F6", System.Globalization.CultureInfo.InvariantCulture));
                    XMLWriter.WriteAttributeString("lon", rtp.lon.ToString("F6", System.Globalization.CultureInfo.InvariantCulture));
                    if (rtp.speed > 0)
                    {
                        XMLWriter.WriteAttributeString("spd", rtp.speed.ToString("F1", System.Globalization.CultureInfo.InvariantCulture));
                    }
                    if (!string.IsNullOrWhiteSpace(rtp.note))
                    {
                        XMLWriter.WriteAttributeString("cmt", rtp.note);
                    }
                    if (rtp.link != null)
                    {
                        XMLWriter.WriteAttributeString("lnk", rtp.link.name);
                        XMLWriter.WriteAttributeString("enabled", rtp.link.enabled.ToString());
                    }
                    XMLWriter.WriteEndElement();
                }
                XMLWriter.WriteEndElement();
            }
            // The three end elements close alternates, then rte, then gpx, in that order.
            XMLWriter.WriteEndElement();

            XMLWriter.WriteEndElement();
            XMLWriter.WriteEndElement();
            XMLWriter.Flush();

            XMLWriter.Close();

            // After a save, the file name and tracer flag follow the new path, the route counts as
            // unmodified, and the undo history is dropped.
            ClassRoute.IsTracer = pathname.ToLower().Contains(".tracer");
            ClassRoute.FileName = pathname;
            ClassRoute.IsModified = false;
            ClassRoute.ClearUndo();

            return true;
        }

        /// <summary>
        /// Links the alternate named name to the route point under the plotMouseBU position. The
        /// search covers main points first and then, depth-first, the points of their linked
        /// alternates. Nothing changes if no point is there or no alternate has that name.
        /// </summary>
        public void RouteAlternateAttach(string name)
        {
            ClassRoutePoint selected = GetRoutePoint(plotMouseBU.X, plotMouseBU.Y);

            if (selected == null)
            {
                return;
            }

            foreach (ClassRoutePoint rtp in ClassRoute.points)
            {
                // Reference comparison identifies the exact picked point object, even if another
                // point has the same coordinates.
                if (ReferenceEquals(selected, rtp))     // if a root point, attach root link
                {
                    ClassRouteAlternate link;

                    if ((link = ClassRoute.GetAlternate(name)) != null)
                    {
                        rtp.link = link;
                        rtp.link.enabled = true;
                        ShouldRedraw();
                    }
                    return;
                }

                if (RouteAlternateAttach(name, selected, rtp))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Searches rtp's linked alternate for selected, recursing into each sub-point's own link.
        /// Returns true once selected is found and linked. Returns false if the name is unknown or
        /// selected is not under rtp.
        /// </summary>
        public bool RouteAlternateAttach(string name, ClassRoutePoint selected, ClassRoutePoint rtp)
        {
            if (rtp == null)
            {
                return false;
            }
            if (rtp.link == null)
            {
                return false;
            }
            if (rtp.link.points.Count == 0)
            {
                return false;
            }

            foreach (ClassRoutePoint subPoint in rtp.link.points)
            {
                if (ReferenceEquals(selected, subPoint))    // if a link point, attach sub link
                {
                    ClassRouteAlternate link;

                    if ((link = ClassRoute.GetAlternate(name)) != null)
                    {
                        subPoint.link = link;
                        subPoint.link.enabled = true;
                        ShouldRedraw();
                        return true;
                    }
                    return false;
                }

                if (RouteAlternateAttach(name, selected, subPoint))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the first alternate with this name, then clears the first link to it that the
        /// search finds. Nested links under each main point are checked before that point's own
        /// link.
        /// </summary>
        public void RouteAlternateRemove(string name)
        {

            // break right after Remove means the foreach never continues over the changed
            // collection.
            foreach (ClassRouteAlternate rtr in ClassRoute.alternates)
            {
                if (rtr.name == name)
                {
                    ClassRoute.alternates.Remove(rtr);
                    break;
                }
            }

            foreach (ClassRoutePoint rtp in ClassRoute.points)
            {
                if (rtp.link == null)
                {
                    continue;
                }
                // Nested links are searched first. Only when none matches under rtp is rtp's own
                // link compared with the name.
                if (RouteAlternateRemove(name, rtp))    // if the link was removed, done
                {
                    return;
                }
                if (name == rtp.link.name)              // if the link was root
                {
                    rtp.link = null;
                    ShouldRedraw();
                    return;
                }
            }
        }

        /// <summary>
        /// Depth-first search through rtp's linked alternate. It clears the first sub-point link
        /// with this name and returns true. It returns false when rtp has no link or the link has
        /// no points.
        /// </summary>
        public bool RouteAlternateRemove(string name, ClassRoutePoint rtp)
        {
            if (rtp == null)
            {
                return false;
            }

            if (rtp.link == null)
            {
                return false;
            }

            if (rtp.link.points.Count == 0)
            {
                return false;
            }

            foreach (ClassRoutePoint subPoint in rtp.link.points)
            {
                if (subPoint.link != null)
                {
                    if (name == subPoint.link.name)
                    {
                        subPoint.link = null;
                        ShouldRedraw();
                        return true;
                    }

                    if (RouteAlternateRemove(name, subPoint))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Handles a click in append mode. A click near an existing point selects that point
        /// instead of adding one. Otherwise a new point is appended at the drop position, the new
        /// leg is drawn, and the report table is refreshed.
        /// </summary>
        private void AppendRoutePoint()
        {
            double latMin = 0d;
            double lonMin = 0d;
            double latMax = 0d;
            double lonMax = 0d;
            GetMouseDownLatLonPickWindow(ref latMin, ref lonMin, ref latMax, ref lonMax);

            if (!ValidLatLon(latMin, lonMin)) return;

            if (!ValidLatLon(latMax, lonMax)) return;

            // Select searches the pick window around the mouse. A non-null SelectedPoint means the
            // click hit a point, so nothing is appended.
            ClassRoute.Select(latMin, lonMin, latMax, lonMax);
            if (ClassRoute.SelectedPoint != null)
            {
                return;
            }

            double latDrop = GetLatFromY(plotMouseBD.Y);
            double lonDrop = GetLonFromX(plotMouseBD.X);

            if (!ValidLatLon(latDrop, lonDrop)) return;

            // Coordinates are cast to float, which keeps about seven significant digits. A
            // latitude near 59 therefore keeps roughly five decimal places. Find uses the same
            // rounded values, so its duplicate test compares like with like.
            if (ClassRoute.Find((float)latDrop, (float)lonDrop) != null)
            {
                return;    // found an existing ClassRoutePoint at this position
            }
            ClassRoute.Append(new ClassRoutePoint((float)latDrop, (float)lonDrop), true);   // route append mode

            DrawRouteLeg();

            ClassForms.formRouteReport.InitializeTable();
        }

        /// <summary>
        /// Draws the route onto a clone of the overlay bitmap and shows that clone. The Graphics
        /// object is disposed by the using block once the image is set.
        /// </summary>
        private void DrawRouteLeg()
        {
            Bitmap bmp = ClassBitmaps.GetOverlayClone();

            using (Graphics g = ClassDisplay.GetGraphics(bmp))
            {
                DrawRoute(g);

                SetImage(bmp);
            }
        }

        #endregion
    }
}
