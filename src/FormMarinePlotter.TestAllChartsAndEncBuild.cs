/*
 * Runs a "test all charts" pass over the scanFiles list. For each path it closes the open charts,
 * loads the new one according to its extension, fits it to the view, and may pause or let the user
 * draw region clipping polygons before moving on. The loop shares the flags bTerminate,
 * bRedrawing, paintBusy, paintMode and bTestAllCharts with painting and with the stop path, and
 * pumps pending events between steps so the UI stays responsive. ShouldTerminate spreads the stop
 * flag to ClassDisplay, the ISO 8211 loader and every ENC chart's build flag. EncBuild draws
 * areas, then lines, then points onto a clone of the overlay bitmap, and installs that bitmap only
 * when the build was not terminated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Markup;

using Ionic.Zip;

using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;

using ShapefileLib;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Sets ChartName, empties the chart and inform lists, then picks a loader by substring:
        /// ".000" is matched on the path as given, while ".kap" and ".mcg" are matched on the
        /// lowercased path, and anything else goes to ClassIMG. Every path returns
        /// !ClassErrors.HasErrors(), so the result reflects the global error state rather than
        /// whether a chart was shown. For example, a missing .mcg file returns true when no error
        /// has been recorded.
        /// </summary>
        private bool TestAllChartsFileOpen(string pathname, string waitText)
        {
            var chartName = GetChartName(pathname);
            ChartName = chartName;

            if (!bTerminate)
            {
                // Remembered for the clipping polygon step; FitChartAndPause resets it to an empty
                // string after the user finishes drawing polygons.
                regionClippingPolygonChartPathname = pathname;

                ShowWait(true, waitText, false, false);

                chartState = ChartState.Loading;

                // These four lists are emptied before any loader runs, so they start empty for the
                // chart being opened.
                ChartDisplayList.Clear();
                PointInformList.Clear();
                LineInformList.Clear();
                AreaInformList.Clear();

                if (pathname.Contains(".000"))
                {
                    // Because of the short-circuit, a path that does not exist skips FileOpenENC,
                    // and the chart is still looked up by name among the ENC data already loaded.
                    if ((!File.Exists(pathname) || FileOpenENC(pathname, waitText)) && !bTerminate)
                    {
                        var chart = ClassENC.GetEncData(chartName);

                        if (chart != null)
                        {
                            ClassForms.formViewOpenCharts.UpdateTable();

                            var R = chart.GetChartRectangle();
                            FitChartAndPause(R);
                        }
                    }
                }
                else if (pathname.ToLower().Contains(".kap"))
                {
                    try
                    {
                        // bTerminate is passed by reference so the RNC loader sees the current
                        // stop request; a false result ends this open without fitting the chart.
                        if (!ClassRNC.OpenRNC(pathname, false, ref bTerminate))
                        {
                            return !ClassErrors.HasErrors();
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = $".TestAllChartsFileOpen ... {chartName}\r\n{ex.Message}";
                        _ = ClassErrors.Write("Error0054", "FormMarinePlotter", msg);
                        return !ClassErrors.HasErrors();
                    }

                    if (!bTerminate)
                    {
                        var rnc = ClassRNC.GetRncData(pathname);

                        if (rnc != null)
                        {
                            ClassForms.formViewOpenCharts.UpdateTable();

                            var R = rnc.GetOffsetMaximumRectangle();

                            // The rectangle is rotated only when it passes the validity check and
                            // the chart carries a non-zero angle.
                            if (ClassRectangles.IsValidRectangle(R, "ChkPnt05") && rnc.angle != 0.0f)
                            {
                                Rotate(R, rnc.angle);
                            }

                            if (ClassForms.formTestAllCharts.checkBoxClippingEnabled.Checked)
                            {
                                menuRncClipRegion.Checked = true;

                                // Builds the clipping file name by swapping the extension, for
                                // example "charts/ABC.KAP" becomes "charts/ABC.clippingRegion".
                                var clippingFile = pathname;
                                var idx = clippingFile.LastIndexOf('.');

                                if (idx > -1)
                                {
                                    clippingFile = clippingFile.Substring(0, idx);
                                    clippingFile += ".clippingRegion";
                                }

                                if (File.Exists(clippingFile))
                                {
                                    var ans = MessageBox.Show(this,
                                        "You can append EXCLUDE region clipping polygons to the existing file." +
                                        "\r\n" +
                                        "\r\nTo add an INCLUDE region clipping polygon, you need to delete the existing file." +
                                        "\r\n" +
                                        "\r\nSelect NO to append EXCLUDE type polygons to the file." +
                                        "\r\nSelect YES to delete the existing clippingRegion-file." +
                                        "\r\nSelect CANCEL to stop the chart test.",
                                        "A chart clippingRegion-file already exists", MessageBoxButtons.YesNoCancel);

                                    // Cancel leaves without fitting the chart. No falls through
                                    // and keeps the existing file, so new EXCLUDE polygons are
                                    // appended to it.
                                    if (ans == DialogResult.Cancel)
                                    {
                                        return !ClassErrors.HasErrors();
                                    }
                                    else if (ans == DialogResult.Yes)
                                    {
                                        // The in-memory include points and exclude list are
                                        // cleared before the file is deleted, so the loaded chart
                                        // no longer holds polygons from the removed file.
                                        rnc.clippingIncludePoints = null;
                                        rnc.clippingExcludeList = null;

                                        try
                                        {
                                            File.Delete(clippingFile);
                                        }
                                        catch (Exception ex)
                                        {
                                            _ = MessageBox.Show(this,
                                                $"{ex.Message}\r\n\r\n{clippingFile}",
                                                "Could not delete the old clippingRegion-file");
                                            return !ClassErrors.HasErrors();
                                        }
                                    }
                                }
                            }

                            // Runs whether or not clipping is enabled; its return value is not
                            // used here.
                            FitChartAndPause(R);
                        }
                    }
                }
                else if (pathname.ToLower().Contains(".mcg"))
                {
                    if (File.Exists(pathname))
                    {
                        var mcg = new ClassMcgData();

                        // The MCG data is added to ClassMCG only when the file opened and no stop
                        // was requested meanwhile.
                        if (mcg.FileOpen(pathname, false, false) && !bTerminate)
                        {
                            ClassMCG.Add(mcg);

                            ClassForms.formViewOpenCharts.UpdateTable();

                            if (!bTerminate)
                            {
                                _ = FitChartAndPause(mcg.coverage);
                            }
                        }
                    }
                }
                else if (!bTerminate)
                {
                    // Any extension not matched above is handed to ClassIMG; its boundary
                    // rectangle is later used for fitting.
                    try
                    {
                        if (!ClassIMG.Open(pathname))
                        {
                            return !ClassErrors.HasErrors();
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = $".TestAllChartsFileOpen ... {chartName}\r\n{ex.Message}";
                        _ = ClassErrors.Write("Error0055", "FormMarinePlotter", msg);
                        return (!ClassErrors.HasErrors());
                    }

                    if (!bTerminate)
                    {
                        var img = ClassIMG.GetImgData(pathname);

                        if (img != null)
                        {
                            ClassForms.formViewOpenCharts.UpdateTable();
                            FitChartAndPause(img.boundary);
                        }
                    }
                }
            }

            return (!ClassErrors.HasErrors());
        }

        /// <summary>
        /// Waits, pumping events every 10 ms, until any paint in progress finishes, then fits the
        /// rectangle and waits for the redraw to finish. Returns false on termination. In clipping
        /// mode it also returns false when the user skips or cancels, which a caller can treat as
        /// "do not continue with this chart".
        /// </summary>
        private bool FitChartAndPause(ClassRectangleLatLon R)
        {
            while (paintBusy && !bTerminate)
            {
                DoPendingEvents();
                Thread.Sleep(10);
            }

            if (bTerminate)
            {
                return (false);
            }

            FitChartToView(R);

            // Thread.Sleep(0) only yields the rest of the time slice, so this wait polls as fast
            // as events allow.
            while (bRedrawing && !bTerminate)
            {
                DoPendingEvents();
                Thread.Sleep(0);
            }

            if (ClassForms.formTestAllCharts.checkBoxClippingEnabled.Checked)
            {
                // DefaultDesktopOnly shows the prompt on the active desktop with no owner window.
                // Yes matches no case and falls through to polygon creation.
                switch (MessageBox.Show(
                    "Click Yes to create a region clipping polygon." +
                    "\r\n" +
                    "\r\nClick Cancel to stop testing all charts." +
                    "\r\n" +
                    "\r\nClick No to skip this chart.",
                    "Make region clipping polygon",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly))
                {
                    case DialogResult.Cancel:
                        TestAllChartsStop();
                        return (false);

                    case DialogResult.No:
                        return (false);
                }

                // RouteFileNew starts a new route, then the loop waits until ClassRoute.IsNew
                // clears or a stop is requested. The inner loop sleeps up to 100 × 10 ms, so
                // bTerminate is checked every 10 ms and pending events are pumped roughly once a
                // second.
                do
                {
                    RouteFileNew();

                    while (!bTerminate && ClassRoute.IsNew)
                    {
                        for (int i = 0; i < 100 && !bTerminate; ++i)
                        {
                            Thread.Sleep(10);
                        }

                        DoPendingEvents();
                        Thread.Sleep(0);
                    }
                }
                while (MessageBox.Show(
                    this,
                    "Do you want to create another region clipping polygon?",
                    "Create another region clipping polygon",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes);

                // Cleared once the user declines to draw another polygon.
                regionClippingPolygonChartPathname = "";

                return (!bTerminate);
            }

            return (!bTerminate);
        }

        /// <summary>
        /// Reads the start and end indexes from the test form and clamps them to scanFiles. The
        /// mode then turns the range into a single-chart test or a full run over [scanIndex,
        /// scanEnd). Any exception is logged with its stack trace.
        /// </summary>
        private async Task TestAllChartsStart(FormTestAllCharts.MODE mode)
        {
            try
            {
                int scanIndex = (int)ClassForms.formTestAllCharts.numericStart.Value;
                int scanEnd = (int)ClassForms.formTestAllCharts.numericEnd.Value;
                int ScanLength = scanFiles.Length;

                if (ScanLength == 0)
                {
                    return;
                }

                // Clamping example: with 50 files, an end of 80 becomes 50 and a start of 60
                // becomes 49.
                if (scanEnd > ScanLength)
                {
                    scanEnd = ScanLength;
                }

                if (scanIndex > ScanLength)
                {
                    scanIndex = ScanLength - 1;
                }

                bool IsSingleTest = false;

                switch (mode)
                {
                    default:
                        return;

                    // Prior steps back one chart: a start of 5 gives scanEnd 5 and scanIndex 4, so
                    // only file 4 is tested. A start of 0 does nothing.
                    case FormTestAllCharts.MODE.Prior:
                        if (scanIndex == 0)
                        {
                            return;
                        }

                        IsSingleTest = true;
                        scanEnd = scanIndex;

                        --scanIndex;
                        goto case FormTestAllCharts.MODE.Start;

                    // Test runs only the chart at the start index, and does nothing when start
                    // already equals end.
                    case FormTestAllCharts.MODE.Test:
                        if (scanIndex == scanEnd)
                        {
                            return;
                        }

                        IsSingleTest = true;
                        scanEnd = scanIndex + 1;
                        goto case FormTestAllCharts.MODE.Start;

                    // Next advances one chart: a start of 5 tests only file 6, and does nothing if
                    // 6 is at or beyond the end or the file count.
                    case FormTestAllCharts.MODE.Next:
                        ++scanIndex;

                        if (scanIndex >= ScanLength || scanIndex >= scanEnd)
                        {
                            return;
                        }

                        scanEnd = scanIndex + 1;
                        IsSingleTest = true;
                        goto case FormTestAllCharts.MODE.Start;

                    case FormTestAllCharts.MODE.Stop:
                        return;

                    case FormTestAllCharts.MODE.Start:
                    case FormTestAllCharts.MODE.Continue:
                        // Final clamp into 0..Length-1 for every mode that reaches here, including
                        // the single-test modes that jumped in via goto.
                        if (scanIndex < 0)
                        {
                            scanIndex = 0;
                        }
                        else if (scanIndex > scanFiles.Length - 1)
                        {
                            scanIndex = scanFiles.Length - 1;
                        }

                        bTestAllCharts = true;
                        chartState = ChartState.None;

                        // Clears any stop flag left over from an earlier aborted run before the
                        // loop checks bTerminate.
                        ShouldTerminate(false);

                        ShowWait(false, "", true, true);

                        DoPendingEvents();

                        var msg = "";
                        ClassForms.formTestAllCharts.TestStatus("");
                        string chartPath = "";
                        // The progress bar maximum is scanEnd and its value starts at scanIndex,
                        // so one increment per chart keeps it in step with the index.
                        ProgressBarSetMaximum(scanEnd);
                        ProgressBarSetValue(scanIndex);

                        while (scanIndex < scanEnd && !bTerminate && bTestAllCharts)
                        {
                            // Each chart is tested alone: everything is closed before the next
                            // path is loaded.
                            FileCloseAll();

                            if (bTerminate)
                            {
                                break;
                            }

                            ProgressBarIncrement();

                            // After the await, scanFiles is checked again before indexing, and the
                            // current index is stored in settings as TestStart.
                            await ClassForms.formTestAllCharts.SetChartPath(scanIndex);
                            formSettings.TestStart = scanIndex;

                            if (scanFiles.Length == 0)
                            {
                                break;
                            }

                            chartPath = scanFiles[scanIndex];
                            var edition = GetChartName(chartPath);

                            ChartPathNameList.Clear();
                            ChartPathNameList.Add(chartPath);

                            // Waits for paintMode to return to None, unless a redraw is already
                            // under way.
                            while (!bRedrawing && paintMode != PaintMode.None && !bTerminate)
                            {
                                DoPendingEvents();

                                try
                                {
                                    Thread.Sleep(0);
                                }
                                catch (Exception) { }
                            }

                            if (bTerminate)
                            {
                                break;
                            }

                            // The displayed number is the zero-based index, so the first of 50
                            // files reads "Loading chart 0 of 50".
                            var waitText = string.Format("Loading chart {0} of {1}: {2}",
                                                        scanIndex,
                                                        scanFiles.Length,
                                                        edition);

                            ClassNativeMethods.PreventSleep();

                            if (TestAllChartsFileOpen(chartPath, waitText))
                            {
                                if (bTerminate)
                                {
                                    break;
                                }

                                // With the Update Code-Generator option set, errors never stop the
                                // run. Otherwise the run stops only when errors exist, some are
                                // new, and the error-stop box is checked.
                                if (ClassDisplay.bUpdateCodeGenerator)
                                {
                                    // ignore any errors when Update Code-Generator is selected
                                }
                                else if (ClassErrors.HasErrors() && ClassErrors.HasNewErrors() && ClassForms.formTestAllCharts.checkBoxErrorStop.Checked)
                                {
                                    msg = $"The test failed at '{edition}'";
                                    ClassForms.formErrors.ShowForm(true, true);
                                    break;
                                }

                                // The pause length comes from numericPause and is waited out in
                                // 100 ms steps by DoEventAndWait.
                                if (ClassForms.formTestAllCharts.checkBoxPause.Checked)
                                {
                                    ShowWait(true, waitText + " . . . PAUSED", false, false);
                                    DoEventAndWait((int)ClassForms.formTestAllCharts.numericPause.Value);
                                }

                                // A single-test mode ends after its one successful open. After a
                                // failed open, incrementing scanIndex reaches scanEnd and the loop
                                // ends anyway.
                                if (IsSingleTest)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (ClassDisplay.bUpdateCodeGenerator)
                                {
                                    // ignore any errors when Update Code-Generator is selected
                                }
                                else if (ClassErrors.HasErrors() && ClassErrors.HasNewErrors() && ClassForms.formTestAllCharts.checkBoxErrorStop.Checked)
                                {
                                    msg = $"The test failed at '{edition}'";
                                    ClassForms.formErrors.ShowForm(true, true);
                                    break;
                                }
                            }
                            ++scanIndex;
                        }

                        // The summary and cleanup run only while the form is not disposed, since
                        // they show message boxes owned by this form.
                        if (!disposed)
                        {
                            if (ClassErrors.HasErrors() && ClassErrors.HasNewErrors() && ClassForms.formTestAllCharts.checkBoxErrorStop.Checked)
                            {
                                var edition = GetChartName(chartPath);
                                msg = $"The test failed at '{edition}'";
                                ClassForms.formErrors.ShowForm(true, true);
                            }

                            if (bTerminate)
                            {
                                _ = MessageBox.Show(this, "Test Aborted", "Test all charts");
                            }
                            else if (string.IsNullOrWhiteSpace(msg))
                            {
                                // A successful single test returns quietly with no "Test
                                // Completed" box, after resetting the same state as the full-run
                                // path below.
                                if (IsSingleTest)
                                {
                                    bTestAllCharts = false;

                                    ShouldTerminate(false);
                                    CleanupChartTest();

                                    return;
                                }
                                else
                                {
                                    _ = MessageBox.Show(this, "Test Completed", "Test all charts");
                                }
                            }
                            else
                            {
                                _ = MessageBox.Show(this, msg, "Test all charts");
                            }

                            bTestAllCharts = false;

                            ShouldTerminate(false);
                            CleanupChartTest();
                        }

                        return;
                }
            }
            catch (Exception ex)
            {
                _ = ClassErrors.Write("Error2185", "FormMarinePlotter", ".TestAllChartsStart: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops a running test. If none is running it only updates the status text. Otherwise it
        /// disables tools, raises the stop flag, signals the current ENC build and waits 100 ms.
        /// The second ShouldTerminate reapplies the flag to every chart then in ClassENC.EncList,
        /// including any listed during the wait. Tools are re-enabled in finally even when an
        /// exception occurs.
        /// </summary>
        private void TestAllChartsStop()
        {
            try
            {
                if (!bTestAllCharts)
                {
                    ClassForms.formTestAllCharts.TestStatus("Test Aborted");
                    return;
                }

                EnableTools(false);

                ShouldTerminate(true);

                if (EncChart != null)
                {
                    EncChart.bTerminateBuild = true;
                    DoEventAndWait(100);
                }

                ShouldTerminate(true);
            }
            catch (Exception ex)
            {
                Console.WriteLine(".TestAllChartsStop() ... {0}", ex.Message);
            }
            finally
            {
                EnableTools(true);
            }

            bTestAllCharts = false;
        }

        /// <summary>
        /// Waits about ms milliseconds in 100 ms steps, pumping events before each sleep and
        /// stopping early on termination. For example, 250 gives three steps (n = 0, 100, 200),
        /// about 300 ms, and 0 waits not at all.
        /// </summary>
        private void DoEventAndWait(int ms)
        {
            try
            {
                for (int n = 0; n < ms && !bTerminate; n += 100)
                {
                    DoPendingEvents();

                    try
                    {
                        Thread.Sleep(100);
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Restores the UI after a test: clears the chart state, hides the wait display and shows
        /// the plot buttons and menu.
        /// </summary>
        private void CleanupChartTest()
        {
            // may be called to cleanup NOW or sometime LATER when terminate flag is set,
            // so need to call following code in a delegate if called from a different thread

            if (InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns at once, so the calling
                // thread does not wait for the cleanup to run.
                var d = new CleanupChartTestDelegate(CleanupChartTest);

                try
                {
                    _ = BeginInvoke(d);
                }
                catch (Exception ex)
                {
                    _ = ClassErrors.Write("Error0056",
                                          "FormMarinePlotter",
                                          string.Format(".CleanupChartTest: Invoke failed ... {0}", ex.Message));
                }

                return;
            }

            chartState = ChartState.None;

            ShowWait(false, "", true, true);

            plotButtons.Show();
            menuStrip.Show();
        }

        private void EncChartDelete()
        {
            // Per-chart display lists must be cleared before EncList is emptied, because
            // EncDisplayListClear walks EncList.
            EncDisplayListClear();
            ChartDisplayList.Clear();
            ClassENC.EncList.Clear();

            if (EncChart != null)
            {
                EncChart.DeleteChart();
                EncChart = null;
            }
        }

        private void EncDisplayListClear()
        {
            foreach (var c in ClassENC.EncList)
            {
                c.DisplayListClear();
            }
        }

        private void InitializeDisplayScales()
        {
            // Each scale is half the previous one, truncated to an integer; for example 73957191 /
            // 2 = 36978595.5 gives 36978595 for index 4.
            displayScale.Clear();
            displayScale.Add(0, 591657528);
            displayScale.Add(1, 295828764);
            displayScale.Add(2, 147914382);
            displayScale.Add(3, 73957191);
            displayScale.Add(4, 36978595);
            displayScale.Add(5, 18489298);
            displayScale.Add(6, 9244649);
            displayScale.Add(7, 4622324);
            displayScale.Add(8, 2311162);
            displayScale.Add(9, 1155581);
            displayScale.Add(10, 577791);
            displayScale.Add(11, 288895);
            displayScale.Add(12, 144448);
            displayScale.Add(13, 72224);
            displayScale.Add(14, 36112);
            displayScale.Add(15, 18056);
            displayScale.Add(16, 9028);
            displayScale.Add(17, 4514);
            displayScale.Add(18, 2257);
            displayScale.Add(19, 1128);
            displayScale.Add(20, 564);
            displayScale.Add(21, 282);
        }

        private void ChartClosedFormUpdate(string chartname)
        {
            ClassForms.formObjects.ChartClosed(chartname);
        }

        /// <summary>
        /// Resets the plot to an empty state: deselects the catalogue chart, clears the chart
        /// state, drops the file-open thread reference and the saved ENC path, and hides the wait
        /// display.
        /// </summary>
        private void ClearPlot()
        {
            ClassForms.formEncCatalogue.SelectChart("");

            chartState = ChartState.None;

            threadFileOpen = null;
            formSettings.EncPath = "";

            ShowWait(false, "", true, true);
        }

        /// <summary>
        /// Sets or clears the stop request everywhere it is polled: the form, ClassDisplay, the
        /// current ENC build and each ENC chart. Setting it also stops the web browser tracer and
        /// the ISO 8211 load. Failures are logged, not thrown.
        /// </summary>
        public void ShouldTerminate(bool terminate)
        {
            try
            {
                bTerminate = terminate;
                ClassDisplay.terminate = terminate;

                if (terminate && ClassForms.formWebBrowser != null)
                {
                    ClassForms.formWebBrowser.TracerStopped();
                }

                if (terminate)
                {
                    classISO8211.LoadTerminate();
                }

                if (EncChart != null)
                {
                    EncChart.bTerminateBuild = terminate;
                }

                // EncList is copied before the loop because DoPendingEvents inside it can run
                // handlers, and changing a List during foreach over it would throw.
                var charts = new List<ClassEncData>();

                foreach (var c in ClassENC.EncList)
                {
                    charts.Add(c);
                }

                foreach (var c in charts)
                {
                    c.bTerminateBuild = terminate;

                    DoPendingEvents();
                }

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                string msg = $".ShouldTerminate ... {ex.Message}\r\n{ex.StackTrace}";
                _ = ClassErrors.Write("Error0057", "FormMarinePlotter", msg);
            }
        }

        /// <summary>
        /// Build the ENC image
        /// </summary>
        public void EncBuild(ClassEncData chart, string waitText)
        {
            // With an empty waitText the build runs with no progress bar, wait text or stop
            // button.
            if (!string.IsNullOrWhiteSpace(waitText))
            {
                ProgressBarSetMaximum(int.MaxValue);

                ShowWait(
                    true,
                    string.Format(waitText + " building . . .", Array.Empty<object>()),
                    true,
                    true);

                ShowStopButton(true);
            }

            // The build draws onto a clone of the overlay. When no clone is available, the chart
            // is marked as needing a rebuild and nothing is drawn.
            var bitmapCache = ClassBitmaps.GetOverlayClone();

            if (bitmapCache == null)
            {
                chart.bBuildRequired = true;
                string msg = $".EncBuild ... could not create the overlay bitmap for '{chart}'";
                _ = ClassErrors.Write("Error0058", "FormMarinePlotter", msg);
                return;
            }

            try
            {
                // The using declaration disposes the Graphics when the try block ends, before the
                // bitmap is handed to SetImage.
                using var gfxOverlay = ClassDisplay.GetGraphics(bitmapCache);

                if (!BuildFeatures(chart, gfxOverlay, waitText))
                {
                    chart.bBuildRequired = true;
                    goto Fail;
                }
            }
            catch (Exception ex)
            {
                chart.bBuildRequired = true;
                _ = ClassErrors.Write("Error0059",
                                      "FormMarinePlotter",
                                      string.Format(".EncBuild ... {0}", ex));

                goto Fail;
            }

            // A terminated build falls through to Fail, so its partly drawn bitmap is disposed. On
            // success the bitmap goes to SetImage and is not disposed here.
            if (chart.bTerminateBuild)
            {
                chart.bBuildRequired = true;
            }
            else
            {
                SetImage(bitmapCache, false);

                // Display lists are made only after the image is set and the chart is marked
                // visible.
                SetChartVisible(chart);
                MakeEncDisplayLists(chart, waitText);

                return;
            }

        Fail:

            bitmapCache?.Dispose();
        }

        /// <summary>
        /// Draws feature areas, then lines, then points onto gfxOverlay, pumping events after each
        /// stage. Termination or a false result from any stage jumps to Interrupted and skips the
        /// later stages. bBuildRequired ends false only when all three stages complete, and tools
        /// are re-enabled on both outcomes.
        /// </summary>
        private bool BuildFeatures(ClassEncData chart, Graphics gfxOverlay, string waitText)
        {
            ChartName = chart.GetChartName();

            try
            {
                if (bTerminate)
                {
                    goto Interrupted;
                }

                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ProgressBarSetMaximum(int.MaxValue);

                    ShowWait(
                        true,
                        $"{waitText} building areas",
                        true,
                        true);
                }

                var complete = chart.BuildFeatureAreas(gfxOverlay);
                DoPendingEvents();

                if (bTerminate || !complete)
                {
                    goto Interrupted;
                }

                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ShowWait(
                        true,
                        $"{waitText} building lines",
                        true,
                        true);
                }

                bool l = chart.BuildFeatureLines(gfxOverlay);
                DoPendingEvents();

                if (bTerminate || !l)
                {
                    goto Interrupted;
                }

                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ShowWait(
                        true,
                        $"{waitText} building points",
                        true,
                        true);
                }

                bool pt = chart.BuildFeaturePoints(gfxOverlay);
                DoPendingEvents();

                if (bTerminate || !pt)
                {
                    goto Interrupted;
                }
            }
            catch (Exception ex)
            {
                _ = ClassErrors.Write("Error0060",
                                      "FormMarinePlotter",
                                      string.Format(".BuildFeatures\r\n{0}", ex));

                goto Interrupted;
            }

            chart.bBuildRequired = false;
            EnableTools(true);

            return true;

        Interrupted:

            chart.bBuildRequired = true;
            Console.WriteLine("Incomplete build");
            EnableTools(true);

            return false;
        }

        private delegate void SetRedrawBackColorDelegate(Color color);

        /// <summary>
        /// Calls from another thread are marshalled through a synchronous Invoke, and any failure
        /// there is ignored. Red disables the Refresh button and any other color enables it.
        /// </summary>
        private void SetRefreshBackColor(Color color)
        {
            if (plotButtons.InvokeRequired)
            {
                var d = new SetRedrawBackColorDelegate(SetRefreshBackColor);

                try
                {
                    _ = Invoke(d, new object[] { color });
                }
                catch (Exception) { }

                return;
            }

            // enable or disable Refresh button
            plotButtonRefresh.Enabled = color != Color.Red;

            plotButtonRefresh.BackColor = color;
            plotButtons.Refresh();
        }

        /// <summary>
        /// Lets other code poll whether a redraw is still in progress, the same flag the test loop
        /// waits on.
        /// </summary>
        public bool IsRedrawing()
        {
            return bRedrawing;
        }
    }
}
