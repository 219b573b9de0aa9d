/*
 * Status, tracing, alarm and chart-test helpers of the main plot form that other forms and
 * background work call into. Calls from worker threads are re-sent to the UI thread through Invoke
 * or BeginInvoke before any control is touched. Tracing fills tracePointList with coordinates:
 * from lists and arrays, by straight-line interpolation, or from red boxes stepped along screen
 * lines. ClassTiles.bTracing is the shared flag that marks a running trace, and
 * ProgressBarIncrement does nothing while it is set. Redraws go through SetPaintMode, which puts
 * the newest mode at the front of paintQueue and then asks the form and plot to repaint.
 */
using Microsoft.VisualBasic.ApplicationServices;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Policy;
using System.Speech.Recognition;
using System.Speech.Synthesis;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        public void ProgressBarIncrement()
        {
            // Calls that arrive after the form is disposed are dropped, so late worker callbacks
            // cannot touch released controls.
            if (IsDisposed) return;

            try
            {
                // During a trace the progress bar is left unchanged.
                if (Tracing()) return;
                if (progressBar.InvokeRequired)
                {
                    // From a worker thread the call is re-run on the UI thread and this pass
                    // returns; a failed Invoke is logged and not retried.
                    ProgressBarIncrementDelegate d = new ProgressBarIncrementDelegate(ProgressBarIncrement);
                    try
                    {
                        Invoke(d);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0344", "FormMarinePlotter",
                            string.Format(".ProgressBarIncrement: Invoke failed ... {0}", e.Message));
                    }
                    return;
                }
                // The bar never overflows: when the next value would pass Maximum, the range grows
                // by 100. With Maximum 100 and Value 100, 100 < 101 holds, Maximum becomes 200 and
                // Value becomes 101.
                if (progressBar.Maximum < 1 + progressBar.Value)
                {
                    progressBar.Maximum = progressBar.Maximum + 100;
                }

                try
                {
                    progressBar.Value++;
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0345", "FormMarinePlotter",
                        string.Format(".ProgressBarIncrement[1] ... {0}", e));
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0346", "FormMarinePlotter",
                       string.Format(".ProgressBarIncrement[2] ... {0}", e));
            }
        }

        public void SetChartVisible(ClassEncData chart)
        {
            // The chart's own visible flag is copied to every area, line and point it holds, so
            // its items show or hide together.
            foreach (ClassAreaData area in chart.Areas.List)
            {
                area.visible = chart.visible;
            }

            foreach (ClassLineData line in chart.Lines.List)
            {
                line.visible = chart.visible;
            }

            foreach (ClassPointData point in chart.Points.List)
            {
                point.visible = chart.visible;
            }
        }

        public void ShowStopButton(bool value)
        {
            if (buttonStopActivity.InvokeRequired)
            {
                ShowStopButtonDelegate d = new ShowStopButtonDelegate(ShowStopButton);
                try
                {
                    Invoke(d, new object[] { value });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0347", "FormMarinePlotter",
                        string.Format(".ShowStopButton: Invoke failed ... {0}", e.Message));
                }
                return;
            }
            // bShowStopButton, set through CanShowStopButton, gates this call: while it is false
            // the button stays hidden whatever value is passed.
            if (bShowStopButton)
            {
                buttonStopActivity.Visible = value;
                buttonStopActivity.Refresh();
            }
            else
            {
                buttonStopActivity.Visible = false;
                buttonStopActivity.Refresh();
            }
        }

        public void CanShowStopButton(bool value)
        {
            if (buttonStopActivity.InvokeRequired)
            {
                CanShowStopButtonDelegate d = new CanShowStopButtonDelegate(CanShowStopButton);
                // Unlike ShowStopButton, a failed Invoke is not caught here, so its exception goes
                // back to the caller.
                Invoke(d, new object[] { value });
                return;
            }

            bShowStopButton = value;
        }

        public void ShowMcgModifiedOption()
        {
            if (InvokeRequired)
            {
                ShowMcgModifiedOptionDelegate d = new ShowMcgModifiedOptionDelegate(ShowMcgModifiedOption);
                // BeginInvoke queues the dialog and returns at once, so a worker thread is not
                // held up while the modal message box is open.
                BeginInvoke(d);
                return;
            }

            MessageBox.Show(this, "The loaded data is not the same as in the external file. The program has modified the MCG" +
                " to accommodate the encountered errors." +
                "\r\n\r\nPlease examine the MCG and the reported messages before making additional changes and before saving this MCG.",
                "The program has changed the loaded MCG data.");
        }

        /// <summary>
        /// Overlap test between R and the current plot bounds. R is hidden only when it lies wholly
        /// to one side of the plot; a rectangle that just touches an edge counts as visible, and
        /// null counts as hidden.
        /// </summary>
        public bool RectangleVisible(ClassRectangleLatLon R)
        {
            if (R == null) return false;
            if (R.North < plotSouth) return false;
            if (R.South > plotNorth) return false;
            if (R.West > plotEast) return false;
            if (R.East < plotWest) return false;
            return true;
        }

        public void TracerStart(bool trace)
        {
            // With trace set, the flag stays raised for the whole private TracerStart run, so
            // Tracing() returns true and progress updates are skipped until the trace ends.
            if (trace)
            {
                ClassTiles.bTracing = true;
                TracerStart();
                ClassTiles.bTracing = false;
                return;
            }

            // The non-trace path ends a trace: it clears the pending tile cache commands, stops
            // redrawing, empties the collected points and passes an empty string to SetConnected.
            ClassTiles.bTracing = false;

            try
            {
                // Failure to clear the commands is logged, and the rest of the stop sequence still
                // runs.
                ClassForms.formTileCacheManager.ClearCommands();

            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0348", "FormMarinePlotter",
                    string.Format(".TracerStart at ClassForms.formTileCacheManager.ClearCommands(): {0}", e.Message));

            }

            RedrawStop();
            tracePointList.Clear();
            ClassForms.formTileCacheManager.SetConnected("");
        }

        /// <summary>
        /// Runs one full trace. The current centre, scale and option states are saved first.
        /// Downloads, GPS and AIS are turned off while TracePointList runs, and the saved view is
        /// put back afterwards unless the user ends a stopped trace with "No".
        /// </summary>
        private void TracerStart()
        {
            ShowWait(false, "", true, true);
            // A minimized window is refused here, after the wait display has been cleared.
            if (WindowState == FormWindowState.Minimized)
            {

                MessageBox.Show(this, "The MarinePlotter window cannot be minimized.", "Could not download the tiles");
                return;
            }
            SetRefreshBackColor(Color.Red);
            RedrawStop();
            ClassDisplay.terminate = false;

            // The variation checkbox, centre, scale and the two cache-manager buttons are read
            // before anything is changed, so they can be restored once the trace finishes.
            bool computeVariation = ClassForms.formGpsFixData.checkBoxComputeVariation.Checked;
            double lat = (float)MP.GetCenterLat();
            double lon = (float)MP.GetCenterLon();
            float scale = MP.GetScale();
            bool isMissingChecked = ClassForms.formTileCacheManager.IsButtonMissingChecked();
            bool isDeleteChecked = ClassForms.formTileCacheManager.IsButtonDeleteChecked();
            // Both buttons are cleared so that neither acts during the setup steps; one of them is
            // turned back on below.
            ClassForms.formTileCacheManager.SetButtonMissing(false);
            ClassForms.formTileCacheManager.SetButtonDelete(false);
            ClassTiles.bAutomaticDownload = false;
            ClassGPS.SetEnabled(false);
            ClassAIS.SetEnabled(false);

            ShouldTerminate(false);
            ClearMouseModal();
            dUnits.Clear();

            Activate();
            Show();
            // Only one button is restored, and "missing" wins when both were checked.
            if (isMissingChecked)
            {
                ClassForms.formTileCacheManager.SetButtonMissing(isMissingChecked);
            }
            else
            if (isDeleteChecked)
            {
                ClassForms.formTileCacheManager.SetButtonDelete(isDeleteChecked);
            }

            try
            {
                // A failed trace is logged and cleanup still runs, so the checkbox, cache manager
                // and refresh colour are always reset.
                TracePointList();
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0349", "FormMarinePlotter", string.Format(".TracerStart ... TracePointList: {0}", e.Message));
            }
            ClassForms.formGpsFixData.checkBoxComputeVariation.Checked = computeVariation;
            ClassForms.formTileCacheManager.TraceEnded();

            SetRefreshBackColor(SystemColors.Control);
            // During shutdown the view is left as is.
            if (bShuttingDown) return;
            // When the trace was stopped, the terminate flag is reset and the user chooses between
            // the saved view ("Yes") and the current one ("No").
            if (bTerminate)
            {
                ShouldTerminate(false);
                if (MessageBox.Show(this, "To restore the start view, select \"Yes\".\r\nTo exit with the current view, select \"No\".",
                    "The trace was terminated",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                {
                    return;
                }
            }

            // Centre and scale go back to the values captured before the trace began.
            SetCenter(lat, lon, true);
            SetPlotScale(scale, true);
        }

        public void TraceCoastline(List<ClassCoordinate> coordinates)
        {
            // Points are appended in list order without interpolation.
            if (coordinates.Count == 0) return;
            foreach (ClassCoordinate c in coordinates)
            {
                tracePointList.Add(c);
            }
        }

        public void TraceCoastline(ClassCoordinate[] points)
        {
            if (points.Length == 0) return;

            // Every array point is added, and each one is also joined to its neighbours by 10
            // interpolated points through the four-value overload.
            for (int i = 0; i < points.Length; i++)
            {
                double lat2 = points[i].lat;
                double lon2 = points[i].lon;
                tracePointList.Add(points[i]);

                // This holds only from the third point on (i of 2 or more), so the pair made of
                // the first two points is joined only through the "next" branch.
                if (0 < i - 1)
                {
                    // connect the prior 2 points
                    double lat1 = points[i - 1].lat;
                    double lon1 = points[i - 1].lon;
                    TraceCoastline(lat1, lon1, lat2, lon2);
                }

                // The next point is passed as the start and the current point as the end, so this
                // segment's interpolated points run back toward points[i].
                if (i + 1 < points.Length)
                {
                    // connect the next 2 points
                    double lat1 = points[i + 1].lat;
                    double lon1 = points[i + 1].lon;
                    TraceCoastline(lat1, lon1, lat2, lon2);
                }
            }
        }

        public void TraceCoastline(double lat1, double lon1, double lat2, double lon2)
        {
            // connect the next 2 points

            if (lat1 == lat2 && lon1 == lon2) return;

            // The segment is cut into N equal steps. Each step point is added, including the end
            // point but not the start. From lat 0 to lat 1 with lon fixed, the points are 0.1, 0.2
            // and so on up to 1.0, with floating-point rounding.
            double N = 10.0;
            double d = lon2 - lon1;
            double h = lat2 - lat1;
            if (d == 0 && h == 0) return;

            d = d / N;
            h = h / N;
            double lon = lon1;
            double lat = lat1;
            for (int i = 0; i < N; i++)
            {
                lon = lon + d;
                lat = lat + h;
                tracePointList.Add(new ClassCoordinate(lat, lon));
            }
        }

        /// <summary>
        /// Steps a box of size R along the screen line from (x1,y1) to (x2,y2). Each box is drawn
        /// in red, and its centre is turned into a coordinate and added to tracePointList.
        /// Vertical, horizontal and diagonal lines each use their own stepping.
        /// </summary>
        public void TraceCoastline(Graphics g, int x1, int y1, int x2, int y2, Rectangle R)
        {
            float x;
            float y;

            // Ri1 and Ri2 are the half-width and half-height, used to centre each box on its step
            // point.
            int Ri1 = R.Width / 2;
            int Ri2 = R.Height / 2;

            if (x1 == x2 && y1 == y2) return;

            int dxi;
            int dyi;

            // Each centre is written into tp and a copy of it is added, so every entry keeps its
            // own centre.
            ClassCoordinate tp = new ClassCoordinate();
            if (x1 == x2)
            {
                // vertical line
                if (y2 < y1)
                {
                    int t = y1;
                    y1 = y2;
                    y2 = t;
                }

                // Step size: a span longer than the box loses one box height, and a result still
                // below the box height gives half the full span; otherwise the step is one box
                // height. With a box height of 20, a span of 100 gives 80 and so steps of 20,
                // while a span of 30 gives 10 and so steps of 15.
                dyi = y2 - y1;
                if (R.Height < dyi)
                {
                    dyi -= R.Height;
                }

                if (dyi < R.Height)
                {
                    dyi = (y2 - y1) / 2;
                }
                else
                {
                    dyi = R.Height;
                }

                // A span of 0 or 1 pixel halves to 0, and the loop could not advance, so no boxes
                // are drawn.
                if (dyi == 0) return;

                R.X = x1 - Ri1;
                for (y = y1; y < y2; y += dyi)
                {
                    // Positions before -dyi or past H are skipped without drawing, but the loop
                    // still advances through them.
                    if (y < -dyi) continue;
                    if (y > H) continue;
                    R.Y = (int)y - Ri2;
                    g.DrawRectangle(penRed, R);
                    tp.lon = GetLonFromX(R.X + R.Width / 2);
                    tp.lat = GetLatFromY(R.Y + R.Height / 2);
                    tracePointList.Add(new ClassCoordinate(tp.lat, tp.lon));
                }
                return;
            }

            if (y1 == y2)
            {
                // horizonatal line
                if (x2 < x1)
                {
                    int t = x1;
                    x1 = x2;
                    x2 = t;
                }

                dxi = x2 - x1;
                if (R.Width < dxi)
                {
                    dxi -= R.Width;
                }

                if (dxi < R.Width)
                {
                    dxi = (x2 - x1) / 2;
                }
                else
                {
                    dxi = R.Width;
                }

                if (dxi == 0) return;

                R.Y = y1 - Ri2;
                for (x = x1; x < x2; x += dxi)
                {
                    if (x < -dxi) continue;
                    if (x > W) continue;
                    R.X = (int)x - Ri1;
                    g.DrawRectangle(penRed, R);
                    tp.lon = GetLonFromX(R.X + R.Width / 2);
                    tp.lat = GetLatFromY(R.Y + R.Height / 2);
                    tracePointList.Add(new ClassCoordinate(tp.lat, tp.lon));
                }
                return;
            }

            dxi = x2 - x1;
            dyi = y2 - y1;

            x = x1;
            y = y1;

            // Diagonal case: unit direction scaled by half the box size. The loop continues only
            // while neither x nor y has reached its end value, so it stops when either end is passed.
            double d = Math.Sqrt(dxi * dxi + dyi * dyi);
            double dx = dxi / d;
            double dy = dyi / d;

            dxi = (int)(dx * Ri1);
            dyi = (int)(dy * Ri2);

            while ((x2 - x) * dx > 0 && (y2 - y) * dy > 0)
            {
                int rx = (int)x - Ri1;
                int ry = (int)y - Ri2;
                R.X = rx;
                R.Y = ry;
                g.DrawRectangle(penRed, R);
                tp.lon = GetLonFromX(R.X + R.Width / 2);
                tp.lat = GetLatFromY(R.Y + R.Height / 2);
                tracePointList.Add(new ClassCoordinate(tp.lat, tp.lon));
                x += dxi;
                y += dyi;
            }
        }

        public bool Tracing()
        {
            return ClassTiles.bTracing;
        }

        /// <summary>
        /// Requests a full redraw. It is ignored while terminating or during program start, and is
        /// sent to the UI thread when needed.
        /// </summary>
        public void ShouldRedraw()
        {
            if (bTerminate || bProgramStarting) return;
            if (plotButtons.InvokeRequired)
            {
                ShouldRedrawDelegate d = new ShouldRedrawDelegate(ShouldRedraw);
                try
                {
                    Invoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0350", "FormMarinePlotter",
                        string.Format(".ShouldRedraw: Invoke failed ... {0}", e.Message));
                }
                return;
            }

            SetPaintMode(PaintMode.StartRedraw);
        }

        private void SetPaintMode(PaintMode mode)
        {
            // PaintMode.None never enters the queue, and nothing is queued while terminating.
            if (bTerminate || mode == PaintMode.None) return;
            // An image whose pixel format reads as Undefined is removed from the plot before any
            // repaint is requested.
            if (plot.Image != null && plot.Image.PixelFormat == System.Drawing.Imaging.PixelFormat.Undefined)
            {
                plot.Image = null;
            }

            // The lock is shared with any other code that locks paintQueue. Insert(0, ...) puts
            // the newest request first, and repaint errors are ignored so that the request stays
            // queued.
            lock (paintQueue)
            {
                paintQueue.Insert(0, mode);
                try
                {
                    Refresh();
                    // Mono's Refresh invalidates direct children only; the plot sits deeper.
                    plot.Invalidate();
                }
                catch (Exception)
                { //ignore any error
                } 
            }

        }
        /// <summary>
        /// Unlike ShouldRedraw, this method and ShouldDrawCoastline do no thread marshalling, so
        /// they must be called on the UI thread because SetPaintMode calls Refresh.
        /// </summary>
        public void ShouldDrawNewOverlay()
        {
            if (bTerminate || bProgramStarting) return;
            SetPaintMode(PaintMode.DrawNewOverlay);
        }

        public void ShouldDrawCoastline()
        {
            if (bTerminate) return;
            if (bProgramStarting) return;
            SetPaintMode(PaintMode.DrawCoastline);
        }

        /// <summary>
        /// Returns "" when there is no scan list or the index is at or past its end.
        /// </summary>
        public string GetTestAllChartsFile(int index)
        {
            if (scanFiles == null) return "";
            if (scanFiles.Length <= index) return "";
            return scanFiles[index];
        }

        public void SetTextChartsScanList(string[] files)
        {
            scanFiles = files;
        }

        /// <summary>
        /// Copies into a new array, so later changes to the list do not affect scanFiles.
        /// </summary>
        public void SetTextChartsScanList(List<string> list)
        {
            scanFiles = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                scanFiles[i] = list[i];
            }
        }

        /// <summary>
        /// When no test is running, this rebuilds scanFiles from the root folder stored in the
        /// registry for the chart type. During a running test the list is kept and only the chart
        /// type is passed on. It returns false, with a message, for an unknown type, a missing
        /// folder or an empty result, and clears the wait display on every exit.
        /// </summary>
        public bool TestAllChartsReset(string type)
        {
            if (!bTestAllCharts)
            {
                // The old list is dropped first, so a failed reset leaves no stale list behind.
                scanFiles = null;

                ShowWait(true, string.Format("Scanning for {0} charts to test . . .", type), true, true);

                string folder = "";
                if (type == "ENC")
                {
                    folder = ClassRegistry.GetEncRootFolder();
                }
                else
                if (type == "MCG")
                {
                    folder = ClassRegistry.GetMcgRootFolder();
                }
                else if (type == "RNC")
                {
                    folder = ClassRegistry.GetRncRootFolder();
                }
                else if (type == "Image")
                {
                    folder = ClassRegistry.GetImgRootFolder();
                }
                else
                {
                    MessageBox.Show(this, string.Format("The chart type must be \"ENC\", \"MCG\", \"RNC\", or \"Image\"."),
                        string.Format("Could not test the {0} charts", type));
                    ShowWait(false, "", true, true);
                    return false;
                }

                if (!Directory.Exists(folder))
                {
                    MessageBox.Show(this, string.Format("Please select the {0}_ROOT chart folder.", type),
                        string.Format("Could not test the {0} charts", type));
                    ShowWait(false, "", true, true);
                    return false;
                }

                // Patterns per type: ENC takes *.000, MCG *.mcg, RNC *.kap, and Image *.hdr. RNC
                // goes through ClassRNC.GetFilesAnyCase, and every search includes subfolders.
                if (type == "ENC")
                {
                    scanFiles = Directory.GetFiles(folder, "*.000", SearchOption.AllDirectories);
                }
                else
                if (type == "MCG")
                {
                    scanFiles = Directory.GetFiles(folder, "*.mcg", SearchOption.AllDirectories);
                }
                else if (type == "RNC")
                {
                    scanFiles = ClassRNC.GetFilesAnyCase(folder, "*.kap", SearchOption.AllDirectories);
                }
                else
                {
                    scanFiles = Directory.GetFiles(folder, "*.hdr", SearchOption.AllDirectories);
                }

                if (scanFiles == null || scanFiles.Length == 0)
                {
                    MessageBox.Show(this, string.Format("The folder does not contain any {0} charts.\r\n\r\n{1}", type, folder), 
                        string.Format("Could not test the {0} charts", type));
                    ShowWait(false, "", true, true);
                    return false;
                }

                // The test form's limit is set to the number of files found.
                ClassForms.formTestAllCharts.SetLimit(scanFiles.Length);
            }

            ClassForms.formTestAllCharts.SetChartType(type);
            ShowWait(false, "", true, true);
            return true;
        }

        /// <summary>
        /// Starts or stops the chart test. Stop returns false. A call made while a test is already
        /// running returns true without starting another. AIS input is disabled, the GPS is cleared
        /// and bApplyUpdates is set before the test.
        /// </summary>
        public async Task<bool> TestAllCharts(FormTestAllCharts.MODE mode)
        {
            if (mode == FormTestAllCharts.MODE.Stop)
            {
                TestAllChartsStop();
                return false;
            }

            if (bTestAllCharts) return true;

            ShouldTerminate(false);
            if (mode == FormTestAllCharts.MODE.ParseEncFile)
            {
                // Only the ParseEncFile mode maximizes the window.
                WindowState = FormWindowState.Maximized;
            }

            ClassForms.formAIS.EnableAIS(false);
            ClassForms.formGPS.ClearGPS();
            bApplyUpdates = true;
            if (scanFiles == null || scanFiles.Length == 0)
            {
                MessageBox.Show(this, "The file scan list is empty.\r\n\r\nTry the \"Reset\" button in the \"Test All Charts\" form; then, restart the test.",
                    "Could not start the chart test.");
                return false;
            }

            // PreventSleep stays in force across the awaited run, and AllowSleep is called after
            // TestAllChartsStart completes.
            ClassNativeMethods.PreventSleep();
            await TestAllChartsStart(mode);
            ClassNativeMethods.AllowSleep();

            ShowWait(false, "", true, true);
            return true;
        }

        public bool TestAllChartsBusy()
        {
            return bTestAllCharts;
        }

        public PointF GetGraphicPoint(ClassCoordinate c)
        {
            // Converts a coordinate to plot pixels with the current lon-to-x and lat-to-y mapping.
            return new PointF((float)GetXfromLon(c.lon), (float)GetYfromLat(c.lat));
        }

        public void SetSimulationStatus()
        {
            // When both inputs are simulated, the combined message takes priority over the single
            // ones; with neither, the wait display is cleared.
            if (ClassAIS.bSimulating && ClassGPS.bSimulating)
            {
                ShowWait(true, "Simulating AIS and GPS signal inputs", false, false);
            }
            else
            if (ClassAIS.bSimulating)
            {
                ShowWait(true, "Simulating AIS signal input", false, false);
            }
            else
            if (ClassGPS.bSimulating)
            {
                ShowWait(true, "Simulating GPS signal input", false, false);
            }
            else
            {
                ShowWait(false, "", true, true);
            }
        }

        public void SetGpsMenuBackColor(Color color)
        {
            if (menuStrip.InvokeRequired)
            {
                SetGpsMenuBackColorDelegate d = new SetGpsMenuBackColorDelegate(SetGpsMenuBackColor);
                BeginInvoke(d, new object[] { color });
                return;
            }

            // Passing SystemColors.Control asks for the colour to be derived from GPS state: Lime
            // when enabled, CHYLW when the serial port box is checked but GPS is not enabled, and
            // Control otherwise. Any other colour is applied as given.
            if (color == SystemColors.Control)
            {
                if (ClassGPS.BEnabled)
                {
                    color = Color.Lime;
                }
                else
                {
                    if (ClassForms.formGPS.SerialPortEnabledCheckBox.Checked)
                    {
                        color = ClassColors.Colors.GetColor("CHYLW");
                    }
                    else
                    {
                        color = SystemColors.Control;
                    }
                }
            }
            menuGPS.BackColor = color;
            menuStrip.Refresh();
        }

        public void SetAisMenuBackColor(Color color)
        {
            if (menuStrip.InvokeRequired)
            {
                // The GPS delegate type is reused, since both methods share the same signature.
                SetGpsMenuBackColorDelegate d = new SetGpsMenuBackColorDelegate(SetAisMenuBackColor);
                BeginInvoke(d, new object[] { color });
                return;
            }

            // Same derivation as the GPS menu, using AIS state and the AIS serial port box.
            if (color == SystemColors.Control)
            {
                if (ClassAIS.BEnabled)
                {
                    color = Color.Lime;
                }
                else
                {
                    if (ClassForms.formAIS.SerialPortEnabledCheckBox.Checked)
                    {
                        color = ClassColors.Colors.GetColor("CHYLW");
                    }
                    else
                    {
                        color = SystemColors.Control;
                    }
                }
            }
            menuAIS.BackColor = color;
            menuStrip.Refresh();
        }

        /// <summary>
        /// Derives the colour from AIS state in the same way and writes it to menuAIS, but here a
        /// Control request stays Control when neither condition holds. It does no thread
        /// marshalling, so it must run on the UI thread.
        /// </summary>
        public void SetAlarmMenuBackColor(Color color)
        {
            if (color == SystemColors.Control)
            {
                if (ClassAIS.BEnabled)
                {
                    color = Color.Lime;
                }
                else
                {
                    if (ClassForms.formAIS.SerialPortEnabledCheckBox.Checked)
                    {
                        color = ClassColors.Colors.GetColor("CHYLW");
                    }
                }
            }
            menuAIS.BackColor = color;
            menuStrip.Refresh();
        }

        public void SetGpsEnabled(bool enabled)
        {
            // Enabling only refreshes the vessel symbol. Disabling stops vessel following and
            // resets the GPS menu colour, and a failure there is logged.
            if (enabled)
            {
                SetGpsVesselSymbol();
            }
            else
            {
                DisableFollowingVessel();
                try
                {
                    SetGpsMenuBackColor(SystemColors.Control);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0351", "FormMarinePlotter", string.Format(".SetGpsEnabled ... {0}", e.Message));
                }
            }

            if (ThisIsHost())
            {
                // The nav bar is shown only on the host, and only when GPS is enabled and the
                // settings allow the bar.
                ShowNavBar(enabled && formSettings.BarNavVisible);
            }
            plotButtonMOB.Enabled = enabled;
            // Calls the Display menu's opening handler directly, with no sender or event args.
            Display_DropDownOpening(null, null);
            // Resetting to double.MaxValue means the next distance compared against priorDistance
            // is always smaller.
            priorDistance = double.MaxValue;
        }

        public void SetAisEnabled()
        {
            try
            {
                SetAisMenuBackColor(SystemColors.Control);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0352", "FormMarinePlotter", string.Format(".SetAisEnabled ... {0}", e.Message));
            }
        }

        /// <summary>
        /// Chooses the own-vessel drawing from the vessel settings radio buttons. Scaled, position
        /// and constant pick a symbol. The other options clear the symbol and pick a ship icon
        /// index from 4 (Other) down to 0 (Small), or -1 when none is checked.
        /// </summary>
        public void SetGpsVesselSymbol()
        {
            if (ClassGPS.BEnabled == false) return;

            if (ClassForms.formVesselSettings.radioButtonScaled.Checked)
            {
                gpsVesselSymbol = ClassSymbols.GetSymbol("OWNSHP05", "SYM");
                if (gpsVesselSymbol != null)
                {
                    // Size grows as 2 to the power of the plot scale. For a length of 20 at scale
                    // 10, 20 × 1024 / 5.5e6 is about 0.004, below 0.5, so the constant OWNSHP01
                    // symbol is used. At scale 18, 20 × 262144 / 5.5e6 is about 0.95, so the
                    // scaled OWNSHP05 is kept.
                    double scale = Math.Pow(2, MP.GetScale());
                    double l = ClassForms.formVesselSettings.GetLength();
                    double w = ClassForms.formVesselSettings.GetBeam();
                    gpsVesselScaleY = (float)(l * scale / 5.5e6);
                    gpsVesselScaleX = (float)(w * scale / 5.5e6);

                    if (gpsVesselScaleY < 0.5f)
                    {
                        gpsVesselSymbol = ClassSymbols.GetSymbol("OWNSHP01", "SYM");
                    }
                }
                return;
            }
            else
            if (ClassForms.formVesselSettings.radioButtonPosition.Checked)
            {
                gpsVesselSymbol = ClassSymbols.GetSymbol("POSITN02", "SYM");
                return;
            }
            else
            if (ClassForms.formVesselSettings.radioButtonConstant.Checked)
            {
                gpsVesselSymbol = ClassSymbols.GetSymbol("OWNSHP01", "SYM");
                return;
            }

            // The ship-icon choices below clear the symbol, so only the icon index is used for
            // drawing.
            gpsVesselSymbol = null;

            if (ClassForms.formVesselSettings.radioButtonOther.Checked)
            {
                SetShipIndex(4);
                return;
            }
            else
            if (ClassForms.formVesselSettings.radioButtonBig.Checked)
            {
                SetShipIndex(3);
                return;
            }
            else if (ClassForms.formVesselSettings.radioButtonLarge.Checked)
            {
                SetShipIndex(2);
                return;
            }
            else
            if (ClassForms.formVesselSettings.radioButtonMedium.Checked)
            {
                SetShipIndex(1);
                return;
            }
            else
            if (ClassForms.formVesselSettings.radioButtonSmall.Checked)
            {
                SetShipIndex(0);
                return;
            }

            SetShipIndex(-1);
        }

        public void SetShipOrientation(int value)
        {
            // Any negative value is stored as -1.
            if (value < 0)
            {
                iconShipAngle = -1;
                return;
            }

            try
            {
                iconShipAngle = value;
            }
            catch (Exception)
            {
                iconShipAngle = -1;
            }
        }

        public void SetShipIndex(int value)
        {
            // Only indexes 0 to 4 are kept; anything else becomes -1.
            if (value < 0 || 4 < value)
            {
                iconShipIdx = -1;
                return;
            }

            try
            {
                iconShipIdx = value;
            }
            catch (Exception)
            {
                iconShipIdx = -1;
            }
        }

        /// <summary>
        /// Silencing clears the indicators, hides the popup, cancels any queued speech, marks the
        /// button and starts timerAlarmSilence. Re-enabling restores the button and stops the
        /// timer.
        /// </summary>
        public void AlarmSilence(bool silence)
        {
            if (silence)
            {
                ClearAlarmIndicators();
                ClassForms.formAlarmPopup.Hide();
                ClassSpeech.tts.SpeakAsyncCancelAll();
                alarmSilence.Text = "&Re-enable alarm audio";
                alarmSilence.BackColor = Color.Yellow;
                timerAlarmSilence.Start();
            }
            else
            {
                alarmSilence.BackColor = SystemColors.Control;
                alarmSilence.Text = "&Silence alarms";
                timerAlarmSilence.Stop();
            }
        }

        public bool AlarmsSilenced()
        {
            // Silence lasts exactly as long as the silence timer is running.
            return timerAlarmSilence.Enabled;
        }

        public bool CrossTrackAlarm()
        {
            return bAlarmCrossTrack;
        }

        public bool DepartureAlarm()
        {
            return bAlarmDeparture;
        }

        public bool ArrivalAlarm()
        {
            return bAlarmArrival;
        }

        public bool AnchorAlarm()
        {
            return bAlarmAnchor;
        }

        /// <summary>
        /// Brings the window forward and shows the alarm area around the GPS fix. The current view
        /// is pushed first so it can be restored later. It needs an enabled GPS with a valid fix,
        /// and afterwards it clears alarmRectangle and turns vessel following off.
        /// </summary>
        public void DisplayCurrentAlarm()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = priorWindowState;
            }
            Activate();
            Show();
            // Pending events are processed before the busy check, so a nested call made during
            // them is the one that hits busyDisplayCurrentAlarm and returns.
            DoPendingEvents();
            if (busyDisplayCurrentAlarm) return;

            if (ClassGPS.BEnabled && ClassGPS.IsValidFix())
            {
                busyDisplayCurrentAlarm = true;
                PushCurrentView();
                double lat = ClassGPS.latFix;
                double lon = ClassGPS.lonFix;
                float scale = ClassForms.formAutoScaling.scaleAlarm;
                // The rectangle is read once, so the branches below use its value as it was at
                // this point.
                var ra = alarmRectangle;
                if (ra == null)
                {
                    // With no rectangle and an active anchor alarm, the rectangle is rebuilt from
                    // the fix and the anchor position. The view is then centred on the fix at the
                    // alarm scale.
                    if (bAlarmAnchor && ClassForms.formAlarmAnchor != null && ClassForms.formAlarmAnchor.IsEnabled())
                    {
                        double alat = ClassForms.formAlarmAnchor.lat;
                        double alon = ClassForms.formAlarmAnchor.lon;
                        UpdateAlarmRectangle(lat, lon, alat, alon);
                    }
                    SetCenter(lat, lon, true);
                    SetPlotScale(scale, true);
                }
                else if (ClassRectangles.IsValidRectangle(ra, "ChkPnt24"))
                {
                    FitToView(ra);
                    // When the fitted scale value is above the alarm scale, the view is recentred
                    // on the rectangle's middle and set to the alarm scale.
                    if (scale < MP.GetScale())
                    {
                        lat = (alarmRectangle.North + alarmRectangle.South) / 2;
                        lon = (alarmRectangle.West + alarmRectangle.East) / 2;
                        SetCenter(lat, lon, true);
                        SetPlotScale(scale, true);
                    }
                }
                else
                {
                    // A rectangle that fails the validity check falls back to the vessel view
                    // handler.
                    Display_Vessel(null, null);
                }

                alarmRectangle = null;
                SetFollowing(false, true);
                busyDisplayCurrentAlarm = false;
            }
            else
            {
                MessageBox.Show(this, "The GPS is not enabled.", "Could not view the current alarm");
            }
        }

        /// <summary>
        /// Formats a distance given in kilometres in the chosen units. roundToNearest gives whole
        /// numbers and drops to feet when the value rounds down to zero in the chosen unit.
        /// Example: 0.5 km in nautical miles is 0.27, which truncates to 0, so the result is 0.5 ×
        /// 5280 / 1.609344 = 1640 feet, shown as "1640 f".
        /// </summary>
        public string GetDistanceText(double distance, bool word = false, bool roundToNearest = false)
        {
            if (roundToNearest)
            {
                switch (dimensions)
                {
                    case Dimensions.NauticalMiles:
                        if (0 < (int)(distance / 1.852))
                        {
                            return string.Format("{0} {1}", (int)Math.Round(distance / 1.852), word ? "nautical miles" : "nm");
                        }
                        break;
                    case Dimensions.Kilometers:
                        if (0 < (int)(distance))
                        {
                            return string.Format("{0} {1}", (int)Math.Round(distance), word ? "kilometers" : "km");
                        }
                        break;
                    case Dimensions.Meters:
                        if (distance < 1000.0)
                        {
                            return string.Format("{0} {1}", (int)Math.Round(distance * 1000.0), word ? "meters" : "m");
                        }
                        return string.Format("{0} {1}", (int)Math.Round(distance), word ? "kilometers" : "km");
                    case Dimensions.StatuteMiles:
                        if (0 < (int)(distance / 1.609344))
                        {
                            return string.Format("{0} {1}", (int)Math.Round(distance / 1.609344), word ? "statute miles" : "sm");
                        }
                        break;
                }
                // Reached after any case above that breaks, and for any other dimension.
                return string.Format("{0} {1}", (int)Math.Round(distance * 5280.0 / 1.609344), word ? "feet" : "f");
            }

            // Without rounding, values show three decimals, so 2.5 km in kilometres reads "2.500
            // km". Meters and feet use one decimal.
            if (dimensions == Dimensions.NauticalMiles)
            {
                return string.Format("{0:F3} {1}", distance / 1.852, word ? "nautical miles" : "nm");
            }
            else
            if (dimensions == Dimensions.StatuteMiles)
            {
                return string.Format("{0:F3} {1}", distance / 1.609344, word ? "statute miles" : "sm");
            }
            else
            if (dimensions == Dimensions.Kilometers)
            {
                return string.Format("{0:F3} {1}", distance, word ? "kilometers" : "km");
            }
            else
            if (dimensions == Dimensions.Meters)
            {
                if (distance < 1000.0)
                {
                    return string.Format("{0:F1} {1}", distance * 1000.0, word ? "meters" : "m");
                }
                return string.Format("{0:F3} {1}", distance, word ? "kilometers" : "km");
            }

            // Any other dimension uses feet below one statute mile and statute miles from one mile
            // up.
            if (distance < 1.609344)
            {
                return string.Format("{0:F1} {1}", distance * 5280.0 / 1.609344, word ? "feet" : "f");
            }

            return string.Format("{0:F3} {1}", distance / 1.609344, word ? "statute miles" : "sm");
        }

        public void UpdateItems()
        {
            // Each loaded ENC chart refreshes its items, and then one redraw is requested for all
            // of them.
            foreach (var chart in ClassENC.EncList)
            {
                chart.UpdateItems();
            }
            ShouldRedraw();
        }

        public float GetTileTransparency()
        {
            if (menuStrip.InvokeRequired)
            {
                // If Invoke throws, the error is logged and execution falls through to read the
                // menu on the calling thread.
                GetTileTransparencyDelegate d = new GetTileTransparencyDelegate(GetTileTransparency);
                try
                {
                    return (float)Invoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0353", "FormMarinePlotter",
                        string.Format(".GetTileTransparency: Invoke failed ... {0}", e.Message));
                }
            }

            // With nothing selected, the tile transparency is 1.
            if (menuBasicTileTransparency.SelectedItem == null) return 1f;

            try
            {
                // The selected item must be a boxed float for this cast; any other type is logged
                // and gives 1.
                return (float)menuBasicTileTransparency.SelectedItem;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0354", "FormMarinePlotter",
                    string.Format(".GetTileTransparency ... failed '{0}' \r\n{1}", menuBasicTileTransparency.SelectedItem, e.Message));
                return 1f;
            }
        }

        /// <summary>
        /// Selects the given value in the menu and returns it. If the selection throws, the error
        /// is logged and 1 is returned.
        /// </summary>
        public float SetTileTransparency(float transparency)
        {
            if (menuStrip.InvokeRequired)
            {
                SetTileTransparencyDelegate d = new SetTileTransparencyDelegate(SetTileTransparency);
                try
                {
                    return (float)Invoke(d, new object[] { transparency });
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0355", "FormMarinePlotter",
                        string.Format(".SetTileTransparency: Invoke failed ... {0}", e.Message));
                }
            }

            try
            {
                menuBasicTileTransparency.SelectedItem = transparency;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0356", "FormMarinePlotter",
                    string.Format(".SetTileTransparency ... failed\r\n{0}", e.Message));
                return 1f;
            }

            return transparency;
        }

        public float GetNcoTransparency()
        {
            if (menuStrip.InvokeRequired)
            {
                GetNcoTransparencyDelegate d = new GetNcoTransparencyDelegate(GetNcoTransparency);
                try
                {
                    return (float)Invoke(d);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0357", "FormMarinePlotter",
                        string.Format(".GetNcoTransparency: Invoke failed ... {0}", e.Message));
                }
            }

            // With nothing selected, the NCO transparency is 0, although a failed cast below gives
            // 1.
            if (menuNcoTransparency.SelectedItem == null) return 0;

            try
            {
                return (float)menuNcoTransparency.SelectedItem;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0358", "FormMarinePlotter",
                    string.Format(".GetNcoTransparency ... failed '{0}'\r\n{1}", menuNcoTransparency.SelectedItem, e.Message));
                return 1f;
            }
        }
    }
}
