/*
 * Builds the chart display in layers on one master bitmap: background, coastline, basic image
 * tiles, NCI tiles, NCV tiles, the charts in the configured display order, NCO features, and
 * finally the overlay and the vessel. SetImage receives the master bitmap as each layer is added.
 * RedrawStart uses bRedrawing to block re-entry and gives up early when something blocks drawing.
 * It retries the whole layer pass up to three times when a stage throws. After the re-entry check,
 * every exit goes through one label that restores the cursor, the flags and the image aligner. The
 * passes poll bTerminate and bResizing between and within layers, and RedrawStop sets termination
 * and waits for paintMode to return to None. DrawBasicTiles separately renders a grid of cached
 * basic tiles into a Graphics that the caller supplies.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using Ionic.Zip;

namespace MarinePlotter {
    ///<summary>Marine Plotter form.</summary>
    public partial class FormMarinePlotter : Form {   
        #region Display

        #region RedrawStart
        /// <summary>
        /// Conditions that block drawing jump straight to L4 without touching the bitmap. Inside
        /// the retry loop, a stage that throws stores a message in priorMessage and uses continue
        /// to start the whole pass again. A stop request or a fatal setup problem uses break, which
        /// also lands at L4.
        /// </summary>
        private void RedrawStart() {
            // A call made while a redraw is running returns at once. The flag is cleared only at
            // the common exit, so the early return here is the one path that does not pass through
            // L4.
            if (bRedrawing) { return; } bRedrawing = true;
            // Any queued paint requests are discarded before the new pass starts.
            paintQueue.Clear();
            bool bImageAligner = false;
            // The image aligner is hidden for the duration of the redraw. bImageAligner remembers
            // this so the exit path reopens it.
            if ((formImgAligner != null) && formImgAligner.Visible) { bImageAligner = true; formImgAligner.Hide(); } 
            // Pending events are processed first, so that the stop and resize checks just below
            // see flags set by input that was already queued.
            DoPendingEvents();
            if (bTerminate || bResizing) { Console.WriteLine("Redraw failed: Terminated."); goto L4; }
            if (bResizing) {
                bool bWait = true;
                for (int ii = 0; ii < 1000; ii++) {
                    DoPendingEvents();
                    if (bResizing && !bTerminate) { bWait = false; break; } 
                    Console.WriteLine("Redraw resizing wait {0}", ii);
                    Thread.Sleep(10);
                }
                if (bWait) { goto L4; }
            }
            // The wait cursor is set here. Every later exit passes L4, which turns it off again.
            UseWaitCursor = true;
            // A zero-width or zero-height client area leaves nothing to draw into, so the pass is
            // abandoned before any bitmap is created.
            if ((W == 0) || (H == 0)) { Console.WriteLine("Redraw failed: W == 0 || H == 0."); goto L4; }
            // No redraw is attempted while bDownloading is set.
            if (bDownloading) { goto L4; }
            // Waits for a pending vessel draw, for at most 200 rounds of event processing plus a
            // 10 ms sleep (at least two seconds in all), and stops waiting early on termination.
            // If bDrawVessel is still set afterwards, it is cleared and this redraw is abandoned.
            if (bDrawVessel) {
                for (int ii = 0; ii < 200; ii++) {
                    if (bDrawVessel == false) { break; }
                    if (bTerminate) { break; }
                    DoPendingEvents();
                    Thread.Sleep(10);
                }
                if (bDrawVessel) { bDrawVessel = false; goto L4; } 
            }
            // No redraw runs while a file-open thread exists.
            if (threadFileOpen != null) { goto L4; }
            // Per-pass state is reset here: the display terminate flag, the redraw timer tag, the
            // collected text draw data and dUnits. Each pass then gathers these from scratch.
            ClassDisplay.terminate = false;
            timerShouldRedraw.Tag = null;
            ClassTextDrawData.Clear();
            string priorMessage = "";
            dUnits.Clear();
            // nTries 0 is the first attempt, and 1 and 2 are retries preceded by
            // DoEventAndWait(100). When nTries reaches 3, Error0061 is logged with the last stage
            // message and the loop ends. This means a stage that throws is only reported once
            // every attempt has failed.
            for (int nTries = 0;;nTries++) {
                if (nTries > 2) { ClassErrors.Write("Error0061", "FormMarinePlotter", String.Format(".RedrawStart ... FAILED after {0} tries. {1}", nTries - 1, priorMessage)); break; }
                if (nTries > 0) { Console.WriteLine("RedrawStart RETRY {0}", nTries); DoEventAndWait(100); }
                try {
                    // The chart name and the label are cleared before the rectangles are rebuilt.
                    // ChartName is set again only by an IMG chart that overlaps the plot.
                    ChartName = "";
                    SetLabelData("", 0, 0);
                    // The plot bounds used later by the IMG and RNC overlap tests (plotWest,
                    // plotEast, plotNorth, plotSouth) are read after these two calls.
                    CreateWorldRectangle();
                    CreatePlotRectangle();
                    if (bTerminate || bResizing) { break; }
                    // The master bitmap is W by H. A null result logs Error0062, calls FormResize
                    // and moves on to the next try.
                    Bitmap bmpMaster = ClassBitmaps.CreateBitmaps(W, H);
                    if (bmpMaster == null) { ClassErrors.Write("Error0062", "FormMarinePlotter", ".RedrawStart ... ClassBitmaps.CreateMaster bitmap == null."); FormResize(); continue; }
                    float xB = bmpMaster.Width / (float)2.0;
                    float yB = bmpMaster.Height / (float)2.0;
                    float xW = W / (float)2.0;
                    float yW = H / (float)2.0;
                    if (ClassGPS.BEnabled) {
                        if ((menuDisplayFollowingVesselEnabled.Checked == false)
                        || (menuDisplayFollowingVesselCentered.Checked == false)) {
                            GetXfromLon(ClassGPS.lonFix);
                            GetYfromLat(ClassGPS.latFix);
                        }
                        double lat = ClassGPS.latFix;
                        double lon = ClassGPS.lonFix;
                        int xLon = (int)GetXfromLon(lon);
                        int yLat = (int)GetYfromLat(lat);
                        // When following the vessel centered, the view is recentred only if the
                        // vessel's whole-pixel position changed. For example, a prior point of
                        // (400,300) and a new one of (403,300) give dx = -3, which recentres; a
                        // move of under one pixel truncates to the same point and does nothing.
                        if (menuDisplayFollowingVesselEnabled.Checked && menuDisplayFollowingVesselCentered.Checked) {
                            int dx = priorFollowVesselPoint.X - xLon;
                            int dy = priorFollowVesselPoint.Y - yLat;
                            if ((dx != 0) || (dy != 0)) {
                                priorFollowVesselPoint.X = xLon;
                                priorFollowVesselPoint.Y = yLat;
                                SetCenter(lat, lon, false);
                            }
                        }
                    }
                    // The tile trace list is cleared and the tile cache manager's timeout is reset
                    // before any tiles are drawn in this pass.
                    ClassTiles.traceTileProcessed.Clear();
                    ClassForms.formTileCacheManager.ResetTimeout();
                    // The scale is truncated to an integer. This value is what DrawNCO receives
                    // later in the pass.
                    int plotScale = (int)MP.GetScale();
                    try {
                        // Every layer draws through this one Graphics on bmpMaster. The using
                        // block disposes it on any exit, including break, continue and goto L4.
                        using (Graphics g = ClassDisplay.GetGraphics(bmpMaster)) {
                            #region Erase
                            // Each stage has its own try. An exception records which stage failed
                            // in priorMessage and restarts the whole pass from the erase. Such an
                            // exception is not logged here.
                            try {
                                EraseBackground(g);
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart Erase {0}", ex.Message); continue; }
                            #endregion
                            #region DrawCoastline
                            try {
                                // The coastline is drawn only when NCI tile creation is off, the
                                // coastline selector is enabled and the view menu item is checked.
                                if ((!bNciCreateTiles) && ClassForms.formCoastlineSelector.IsEnabled()) {
                                    if (viewCoastline.Checked) { DrawCoastline(g); }
                                    if (bTerminate || bResizing) { break; }
                                }
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawCoastline {0}", ex.Message); continue; }
                            #endregion
                            #region DrawImageTiles
                            try {
                                // Basic tiles need both the configuration switch and the menu
                                // item. A blank selection falls back to a fixed default source,
                                // which is written back into the list so the list shows it.
                                if (ClassConfiguration.bTilesBasic && menuTilesDisplayBasic.Checked) {
                                    string tilesSource = (string)tilesBasicList.SelectedItem;
                                    if (String.IsNullOrWhiteSpace(tilesSource)) { tilesBasicList.SelectedItem = tilesSource = "GoogleMaps"; }
                                    float transparency = ClassDisplay.tileTransparency;
                                    // A transparency in [0, 1) draws the tiles on a separate
                                    // bitmap and blends it onto the master. For example, 0.5 is
                                    // blended, while 1.0 or a negative value draws the tiles
                                    // directly onto g.
                                    if ((0 <= transparency) && (transparency < 1)) {
                                        using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                                            if (bmp != null) {
                                                using(Graphics gTile = ClassDisplay.GetGraphics(bmp)) {
                                                    if (gTile == null) {
                                                        // This break leaves the retry loop itself, not just
                                                        // the using block. The pass therefore ends at L4
                                                        // with no later layers and no retry.
                                                        ClassErrors.Write("Error0063", "FormMarinePlotter", ".RedrawStart ... ClassDisplay.GetGraphics(bmp)"); break;
                                                    }
                                                    // The blend and SetImage happen only when DrawTiles
                                                    // reports that it drew something. Otherwise the
                                                    // offscreen bitmap is discarded.
                                                    if (DrawTiles(gTile, tilesSource)) {
                                                        ImageAttributes imgTile = GetImageAttributes(transparency);
                                                        DrawAttributes(bmp, g, imgTile);
                                                        SetImage(bmpMaster, true);
                                                    }
                                                }
                                            }
                                        }
                                    } else if (DrawTiles(g, tilesSource)) {
                                        SetImage(bmpMaster, true);
                                    }
                                    if (bTerminate || bResizing) { break; }
                                }
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawImageTiles {0}", ex.Message); continue; }
                            #endregion
                            #region DrawNciTiles
                            try {
                                if (ClassConfiguration.bTilesNCI) {
                                    // NCI tiles are drawn when their menu item is checked, or
                                    // during NCI tile creation when the merge button is pressed.
                                    if (menuTilesDisplayNCI.Checked || (bNciCreateTiles && ClassForms.formNciTileCache.buttonMerge.Checked)) {
                                        string tileGroup = ClassForms.formNciTileCacheSelector.GetSelectedGroup();
                                        string tileSource = ClassForms.formNciTileCacheSelector.GetSelectedSource();
                                        string tileFolder = ClassForms.formNciTileCacheSelector.GetSelectedFolder();
                                        // All three selections must be non-blank and the folder
                                        // must exist. Otherwise the else branch reports which
                                        // parts are missing.
                                        if (!string.IsNullOrWhiteSpace(tileGroup) && !string.IsNullOrWhiteSpace(tileSource) && !string.IsNullOrWhiteSpace(tileFolder) && Directory.Exists(tileFolder)) {
                                            float transparency = ClassDisplay.nciTileTransparency;
                                            string brightness = GetBrightness();
                                            // "Day" uses the tile pixels as they are. Any other
                                            // brightness value goes through the pixel remap below.
                                            if (brightness == "Day") {
                                                if ((0 <= transparency) && (transparency < 1)) {
                                                    using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                                                        if (bmp != null) {
                                                            using (Graphics gTile = ClassDisplay.GetGraphics(bmp)) {
                                                                if (gTile == null) {
                                                                    ClassErrors.Write("Error0064", "FormMarinePlotter", ".RedrawStart ... ClassDisplay.GetGraphics(bmp)"); break;
                                                                }
                                                                if (DrawTiles(gTile, tileSource)) {
                                                                    ImageAttributes imgTile = GetImageAttributes(transparency);
                                                                    DrawAttributes(bmp, g, imgTile);
                                                                    SetImage(bmpMaster, true);
                                                                }
                                                            }
                                                        }
                                                    }
                                                } else if (DrawTiles(g, tileSource)) {
                                                    SetImage(bmpMaster, true);
                                                }
                                            } else {
                                                // Night or Dusk
                                                byte white = ClassColors.Colors.GetColor("CHWHT").B;
                                                // The remap path always renders into an offscreen
                                                // bitmap, even when no blending is wanted, because
                                                // the pixels have to be edited before they reach the
                                                // master.
                                                using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                                                    if (bmp != null) {
                                                        using (Graphics gTile = ClassDisplay.GetGraphics(bmp)) {
                                                            if (gTile == null) {
                                                                ClassErrors.Write("Error0065", "FormMarinePlotter", ".RedrawStart ... ClassDisplay.GetGraphics(bmp)");
                                                                break;
                                                            }
                                                            if (DrawTiles(gTile, tileSource)) {
                                                                // The bitmap is locked read-write and its pixels are
                                                                // copied into a managed array. The array is edited
                                                                // there and copied back before unlocking.
                                                                BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, bmp.PixelFormat);
                                                                IntPtr ptr = bmpData.Scan0;
                                                                // The byte count is the absolute stride times the
                                                                // height. For example, an 800 by 600 bitmap at 4
                                                                // bytes per pixel has a stride of 3200, giving
                                                                // 1,920,000 bytes.
                                                                int bytes = Math.Abs(bmpData.Stride) * bmp.Height;
                                                                byte[] rgbValues = new byte[bytes];
                                                                Marshal.Copy(ptr, rgbValues, 0, bytes);
                                                                try {
                                                                    // In Format32bppArgb memory, each pixel is stored as
                                                                    // blue, green, red, alpha, so the loop steps by 4.
                                                                    // Alpha is read but never changed.
                                                                    for (int ii = 0; ii < rgbValues.Length; ii += 4) {
                                                                        // The bits are unlocked before jumping to L4,
                                                                        // because a locked bitmap must be unlocked before
                                                                        // the using block disposes it.
                                                                        if (bTerminate || bResizing) { bmp.UnlockBits(bmpData); goto L4; }
                                                                        byte B = rgbValues[ii + 0];
                                                                        byte G = rgbValues[ii + 1];
                                                                        byte R = rgbValues[ii + 2];
                                                                        byte alpha = rgbValues[ii + 3];
                                                                        // At night, near-black becomes white and near-white
                                                                        // becomes black, with every channel compared against
                                                                        // the thresholds. For example, (R3, G5, B8) becomes
                                                                        // (255, 255, 255), and (252, 251, 250) becomes (0,
                                                                        // 0, 0). Mid tones are left alone.
                                                                        if (brightness == "Night") {
                                                                            if ((B < 10) && (G < 10) && (R < 10)) { rgbValues[ii + 0] = 255;   rgbValues[ii + 1] = 255;   rgbValues[ii + 2] = 255; continue; }
                                                                            if ((B > 249) && (G > 249) && (R > 249)) { rgbValues[ii + 0] = 000;   rgbValues[ii + 1] = 000;   rgbValues[ii + 2] = 000; continue; }
                                                                            continue;
                                                                        }
                                                                        // At dusk, only near-white pixels change, to a gray
                                                                        // whose level is the blue component of the CHWHT
                                                                        // color. For example, (252, 251, 250) becomes
                                                                        // (white, white, white).
                                                                        if (brightness == "Dusk") {
                                                                            if ((B > 249) && (G > 249) && (R > 249)) { rgbValues[ii + 0] = white;   rgbValues[ii + 1] = white;   rgbValues[ii + 2] = white; continue; }
                                                                            continue;
                                                                        }
                                                                        continue;
                                                                    }
                                                                } catch (Exception ex) { ClassErrors.Write("Error0066", "FormMarinePlotter", String.Format(".NciCreateTile ... Copy pixels: {0}", ex.Message)); }
                                                                // The copy back and the unlock also run when the
                                                                // remap loop threw, because the catch above only
                                                                // logs. This way the bitmap is never left locked.
                                                                Marshal.Copy(rgbValues, 0, ptr, bytes);
                                                                bmp.UnlockBits(bmpData);
                                                                // After the remap, the same transparency rule
                                                                // applies: a value in [0, 1) is blended through
                                                                // image attributes, and any other value is drawn
                                                                // onto the master as is.
                                                                if ((0 <= transparency) && (transparency < 1)) {
                                                                    ImageAttributes imgTile = GetImageAttributes(transparency);
                                                                    DrawAttributes(bmp, g, imgTile);
                                                                } else {
                                                                    g.DrawImage(bmp, 0, 0);
                                                                }
                                                                SetImage(bmpMaster, true);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        } else {
                                            // One message is built for each missing item. For
                                            // example, a folder path that is set but does not
                                            // exist adds only "Could not find the folder."
                                            string errors = "";
                                            if (String.IsNullOrWhiteSpace(tileGroup)) { errors += "Group is undefined. "; }
                                            if (String.IsNullOrWhiteSpace(tileSource)) { errors += "Source is undefined. "; }
                                            if (String.IsNullOrWhiteSpace(tileFolder)) { errors += "Folder is undefined."; } else if (!Directory.Exists(tileFolder)) { errors += "Could not find the folder."; }
                                            ClassErrors.Write("Error0067", "FormMarineplotter", 
                                                String.Format(".RedrawStart ... invalid NCI source references:\r\nGroup: \"{0}\"\r\nSource: \"{1}\"\r\nFolder: \"{2}\"\r\n{3}"
                                            + "\r\nReference: \"Tiles\" menu, \"NCI\", \"Select tiles to view\" command.", tileGroup, tileSource, tileFolder, errors)
                                            );
                                            // Setting bTerminate turns this into a stop rather
                                            // than a retry. The break leaves the retry loop, and
                                            // L4 then calls ButtonStop.
                                            bTerminate = true;
                                            break;
                                        }
                                    }
                                    if (bTerminate || bResizing) { break; }
                                }
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawNciTiles {0}", ex.Message); continue; }
                            #endregion
                            #region DrawNcvTiles
                            try {
                                // NCV tiles need both the configuration switch and the menu item.
                                if (ClassConfiguration.bTilesNCV && menuTilesDisplayNCV.Checked) {
                                    float transparency = ClassDisplay.ncvTileTransparency;
                                    // The NCV tile cache is emptied whenever the integer scale
                                    // differs from the one used last. For example, a scale of 12.4
                                    // after 13.1 truncates to 12 versus 13 and clears the cache.
                                    // priorPlotScale keeps the value between redraws.
                                    if (priorPlotScale != (int)MP.GetScale()) {
                                        priorPlotScale = (int)MP.GetScale();
                                        ClassNcvTiles.NcvTiles.Clear();
                                    }
                                    if ((0 <= transparency) && (transparency < 1)) {
                                        using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                                            if (bmp != null) {
                                                using (Graphics gTile = ClassDisplay.GetGraphics(bmp)) {
                                                    if (gTile == null) {
                                                        ClassErrors.Write("Error0068", "FormMarinePlotter", ".RedrawStart ... ClassDisplay.GetGraphics(bmp)"); break;
                                                    }
                                                    // ClassNcvTiles.DrawTiles runs on the same surface
                                                    // only when the "NCV Local" DrawTiles call reports
                                                    // that it drew.
                                                    if (DrawTiles(gTile, "NCV Local")) {
                                                        ClassNcvTiles.DrawTiles(gTile, W, H);
                                                        ImageAttributes imgTile = GetImageAttributes(transparency);
                                                        DrawAttributes(bmp, g, imgTile);
                                                        SetImage(bmpMaster, true);
                                                    }
                                                }
                                            }
                                        }
                                    } else if (DrawTiles(g, "NCV Local")) {
                                        ClassNcvTiles.DrawTiles(g, W, H);
                                        SetImage(bmpMaster, true);
                                    }
                                }
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawNcvTiles {0}", ex.Message); continue; }
                            #endregion
                            #region Cleanup
                            try {
                                // The processed-download list is emptied once all tile layers are
                                // done.
                                ClassTiles.tileDownloadProcessed.Clear();
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart Tile processing cleanup {0}", ex.Message); continue; }
                            #endregion
                            // The attribution is shown unless bDrawSilent is set.
                            ShowAttribution(!bDrawSilent);
                            #region DrawCharts
                            try {
                                // ChartDisplaySequence holds codes in drawing order: 0 IMG, 1 RNC,
                                // 2 MCG, 3 ENC. Later entries paint over earlier ones, and an
                                // unknown code is logged and skipped.
                                if (ClassDisplay.ChartDisplaySequence.Count > 0) {
                                    foreach (int chartType in ClassDisplay.ChartDisplaySequence) {
                                        if (bTerminate || bResizing) { goto L4; }
                                        switch (chartType) {
                                            #region IMG
                                        case 0:
                                            // IMG .........................................................
                                            if (ClassIMG.ImgList.Count > 0) {
                                                try {
                                                    foreach (ClassImgData img in ClassIMG.ImgList) {
                                                        if (bTerminate || bResizing) { goto L4; }
                                                        if (img.visible) {
                                                            // A chart flagged as spanning is also drawn a second
                                                            // time, shifted right, when the twin option is on.
                                                            if (img.spans && ClassDisplay.bDrawImgSpanTwin) {
                                                                // Toggle=> view earth twice
                                                                float X = (float)(256.55 * Math.Pow(2, (double)MP.GetScale()));
                                                                // The transform is cloned and restored afterwards,
                                                                // so the normal draw that follows is not shifted.
                                                                Matrix matrix = g.Transform.Clone();
                                                                g.TranslateTransform(X, 0);
                                                                DrawIMG(g, img);
                                                                g.Transform = matrix;
                                                            }
                                                            // The chart is drawn unless it lies entirely outside
                                                            // the plot on one side. For example, with plotWest
                                                            // at -71, a chart whose East is -71.2 is skipped.
                                                            if (!(img.boundary.East <= plotWest)     // image is completely west of plot area
                                                            && !(img.boundary.West >= plotEast)      // image is completely east of plot area
                                                            && !(img.boundary.North <= plotSouth)    // image is completely South of plot area
                                                            && !(img.boundary.South >= plotNorth)) { // image is completely North of plot area
                                                                // ChartName ends up holding the name of the last
                                                                // visible IMG chart that overlaps the plot.
                                                                ChartName = GetChartName(img.pathname);
                                                                DrawIMG(g, img);
                                                                SetImage(bmpMaster, true);
                                                            }
                                                        }
                                                    }
                                                } catch (Exception ex) { ClassErrors.Write("Error0069", "FormMarinePlotter", String.Format(".RedrawStart ... DrawIMG\r\n{0}\r\n{1}", ex.Message, ex.StackTrace)); }
                                            }
                                            if (bTerminate || bResizing) { goto L4; }
                                            break;
                                            #endregion
                                            #region RNC
                                        case 1:
                                            // RNC .........................................................
                                            if (ClassRNC.RncList.Count > 0) {
                                                try {
                                                    foreach (ClassRncData rnc in ClassRNC.RncList) {
                                                        if (bTerminate || bResizing) { goto L4; }
                                                        // An RNC needs a valid offset rectangle and the
                                                        // visible flag before either of its draws is
                                                        // considered.
                                                        ClassRectangleLatLon rRNC = rnc.GetOffsetMaximumRectangle();
                                                        if (ClassRectangles.IsValidRectangle(rRNC, "ChkPnt06") && rnc.visible) {
                                                            if (rnc.spans && ClassDisplay.bDrawRncSpanTwin) {
                                                                // Toggle=> view earth twice
                                                                float X = (float)(256.55 * Math.Pow(2, (double)MP.GetScale()));
                                                                Matrix matrix = g.Transform.Clone();
                                                                g.TranslateTransform(X, 0);
                                                                DrawRNC(g, rnc, false);
                                                                g.Transform = matrix;
                                                                SetImage(bmpMaster, true);
                                                            }
                                                            if (!(rRNC.East <= plotWest)     // image is completely west of plot area
                                                            && !(rRNC.West >= plotEast)      // image is completely east of plot area
                                                            && !(rRNC.North <= plotSouth)    // image is completely South of plot area
                                                            && !(rRNC.South >= plotNorth)) { // image is completely North of plot area
                                                                float xMin = GetXfromLon(rRNC.West);
                                                                float yMin = GetYfromLat(rRNC.North);
                                                                float xMax = GetXfromLon(rRNC.East);
                                                                float yMax = GetYfromLat(rRNC.South);
                                                                // Charts smaller than 2 pixels in either dimension
                                                                // are skipped. For example, xMin 100.3 and xMax
                                                                // 101.5 span 1.2 pixels. This continue moves on to
                                                                // the next RNC, not the next try.
                                                                if ((Math.Abs(xMax - xMin) < 2) || (Math.Abs(yMax - yMin) < 2)) { continue; }
                                                                DrawRNC(g, rnc, false);
                                                                SetImage(bmpMaster, true);
                                                            }
                                                        }
                                                    }
                                                } catch (Exception ex) { ClassErrors.Write("Error0070", "FormMarinePlotter", String.Format(".RedrawStart ... DrawRNC\r\n{0}", ex.Message)); }
                                            }
                                            if (bTerminate || bResizing) { goto L4; }
                                            break;
                                            #endregion
                                            #region MCG
                                        case 2:
                                            // MCG .........................................................
                                            if (ClassMCG.McgList.Count > 0) {
                                                // Any transform still set on g is cleared before MCG
                                                // drawing.
                                                g.ResetTransform();
                                                if (ClassMCG.McgList.Count > 0) {
                                                    // "METERS" is added to dUnits only once per pass.
                                                    // dUnits was emptied at the start of the pass.
                                                    if (dUnits.Contains("METERS") == false) { dUnits.Add("METERS"); }
                                                    foreach (ClassMcgData mcg in ClassMCG.McgList) {
                                                        if (mcg.Visible) {
                                                            try {
                                                                // DrawMCG receives no list entry, so it runs once,
                                                                // for the first visible entry. The break below then
                                                                // ends the list loop.
                                                                DrawMCG(g, bmpMaster, (int)MP.GetScale());
                                                                SetImage(bmpMaster, true);
                                                            } catch (Exception ex) { ClassErrors.Write("Error0071", "FormMarinePlotter", String.Format(".RedrawStart ... DrawMCG\r\n{0}", ex.Message)); }
                                                            if (bTerminate || bResizing) { goto L4; }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            break;
                                            #endregion
                                            #region ENC
                                        case 3:
                                            // ENC .........................................................
                                            if (ClassENC.EncList.Count > 0) {
                                                try {
                                                    // DrawENC takes the whole ENC list in one call. A
                                                    // failure is logged as Error0072 and the other chart
                                                    // types still draw.
                                                    DrawENC(g);
                                                    SetImage(bmpMaster, true);
                                                } catch (Exception ex) { ClassErrors.Write("Error0072", "FormMarinePlotter", String.Format(".RedrawStart ... DrawENC\r\n{0}", ex.Message)); }
                                            }
                                            if (bTerminate || bResizing) { goto L4; }
                                            break;
                                            #endregion
                                            #region default
                                        // An unknown sequence code is logged, and the loop goes on
                                        // with the next code.
                                        default:
                                            // error
                                            ClassErrors.Write("Error0073", "FormMarinePlotter", String.Format(".RedrawStart ... invalid ChartDisplaySequence #'{0}'", chartType));
                                            break;
                                            #endregion
                                        }
                                    }
                                }
                                if (bTerminate || bResizing) { break; }
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawCharts {0}", ex.Message); continue; }
                            #endregion
                            // NCO runs only when the configuration enables it and there is
                            // something to draw. Soundings count only when drawing them is
                            // checked.
                            if (ClassConfiguration.bTilesNCO && ((NCO.AreaList.Count > 0) || (NCO.LineList.Count > 0) || (NCO.PointList.Count > 0) || ((NCO.SoundingList.Count > 0) && tilesNcoDrawSoundings.Checked))) {
                                #region DrawNCO
                                try {
                                    if (tilesNcoDraw.Checked) {
                                        float transparency = GetNcoTransparency();
                                        if ((0 <= transparency) && (transparency < 1)) {
                                            // The alpha is 256 times the transparency, truncated.
                                            // For example, 0.5 gives 128 and 0.25 gives 64.
                                            byte alpha = (byte)(256 * transparency);
                                            using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                                                if (bmp != null) {
                                                    using (Graphics gNCO = ClassDisplay.GetGraphics(bmp)) {
                                                        // The offscreen bitmap is filled with CHWHT at that
                                                        // alpha before the NCO features are drawn on it.
                                                        // Drawing the bitmap onto the master then lays a
                                                        // translucent wash over the charts beneath, with the
                                                        // features on top.
                                                        using (SolidBrush brush = new SolidBrush(Color.FromArgb(alpha, ClassColors.Colors.GetColor("CHWHT")))) {
                                                            gNCO.FillRectangle(brush, 0, 0, W, H);
                                                        }
                                                        DrawNCO(gNCO, plotScale);
                                                        g.DrawImage(bmp, 0, 0);
                                                        SetImage(bmpMaster, true);
                                                    }
                                                }
                                            }
                                        } else {
                                            // With a transparency outside [0, 1), the features are
                                            // drawn straight onto the master with no wash.
                                            DrawNCO(g, plotScale);
                                        }
                                    }
                                } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawNCO {0}", ex.Message); continue; }
                                #endregion
                            }
                            if (bTerminate || bResizing) { break; }
                            if (bTerminate || bResizing) { break; }
                            #region DrawClockAlarmLocaitons
                            try {
                                // The overlay and the vessel are drawn last so they sit above
                                // every chart layer. A throw in either one restarts the pass.
                                DrawNewOverlay();
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawNewOverlay {0}", ex.Message); continue; }
                            #endregion
                            #region DrawVessel
                            try {
                                DrawVessel();
                            } catch (Exception ex) { priorMessage = String.Format("RedrawStart DrawVessel {0}", ex.Message); continue; }
                            #endregion
                            // SetImage receives the finished master bitmap once more after the
                            // final layers.
                            SetImage(bmpMaster, true);
                        }
                    } catch (Exception ex) {
                        // Exceptions from outside the per-stage tries are logged with their stack
                        // trace and retried. These include failures in GetGraphics and in the
                        // tile-cleanup or attribution steps.
                        ClassErrors.Write("Error0074", "FormMarinePlotter", 
                            String.Format(".RedrawStart ... {0}\r\n{1}", ex.Message, ex.StackTrace)
                        );
                        continue;
                    }
                } catch (Exception ex) {
                    ClassErrors.Write("Error0075", "FormMarinePlotter", 
                        String.Format(".RedrawStart ... {0}\r\n{1}", ex.Message, ex.StackTrace)
                    );
                    continue;
                }
                // Reached only after a full pass that did not break or jump, so the loop runs no
                // further tries.
                break;       // success.
            }
// The common exit, reached by success, failure or a stop request: restores the cursor, the aligner
// and the re-entry flag, and makes a resize that came while the redraw ran.
L4:
            if (!ClassTiles.bAutomaticDownload) { ClassForms.formTileCacheManager.SetButtonNone(true); }
            // Reopens the image aligner that was hidden at the start.
            if (bImageAligner) { OpenImageAligner(); }
            UseWaitCursor = false;
            // Clearing the flag here, before any follow-up work, lets the resize and redraw
            // requests below start a new RedrawStart.
            bRedrawing = false;
            if (bResizeAfterRedraw) { bResizeAfterRedraw = false; FormResize(); }
            // After a stop or a resize, the stop handling runs and no follow-up redraw is
            // scheduled.
            if (bTerminate || bResizing) { ButtonStop(); return; }
            // Tiles downloaded during the pass trigger one more redraw request, unless the vessel
            // is being followed.
            if (bShouldDrawDownloadedTiles && !menuDisplayFollowingVesselEnabled.Checked) {
                bShouldDrawDownloadedTiles = false;
                ShouldRedraw();
            }
        }       // end of RedrawStart
        #endregion
        #region RedrawStop
        /// <summary>
        /// Forces termination, then waits for paintMode to become None, calling
        /// DoEventAndWait(1000) up to 1000 times. The termination state saved before the call is
        /// then passed back to ShouldTerminate.
        /// </summary>
        private void RedrawStop() {
            bool bSilent = bTerminate;
            ShouldTerminate(true);
            if (paintMode != PaintMode.None) { for (int ii = 0; ii < 1000 && paintMode != PaintMode.None; ii++) { DoEventAndWait(1000); } }
            ShouldTerminate(bSilent);
        }       // RedrawStop
        #endregion
        #region DrawBasicTiles
        /// <summary>
        /// Draws an nx by ny block of cached basic tiles at zoom z, starting with tile (x, y). Each
        /// tile goes at a 256-pixel step in the target. W and H are the parameters here, not the
        /// form's fields of the same names, and they size the offscreen bitmap.
        /// </summary>
        public bool DrawBasicTiles(Graphics g, int W, int H, int x, int y, int nx, int ny, int z) {
            try {
                // bTerminate is cleared at the start, so an earlier stop does not block this call.
                // A stop raised while tiles load makes it return false.
                bTerminate = false;
                if (ClassConfiguration.bTilesBasic && menuTilesDisplayBasic.Checked) {
                    string tileSource = (string)tilesBasicList.SelectedItem;
                    if (String.IsNullOrWhiteSpace(tileSource)) { tilesBasicList.SelectedItem = tileSource = "GoogleMaps"; }
                    // A blank or missing tile folder shows a message box and returns false before
                    // anything is drawn.
                    string tileFolder = ClassTiles.GetTileFolder(tileSource);
                    if (String.IsNullOrWhiteSpace(tileFolder)) {
                        System.Windows.Forms.MessageBox.Show(this, "FormMarinePlotter.DrawBasicTiles\r\n" + String.Format("The source '{0}' folder is undefined.", tileSource), "Could not find the tile folder");
                        return false;
                    }
                    if (!Directory.Exists(tileFolder)) {
                        System.Windows.Forms.MessageBox.Show(this, String.Format("FormMarinePlotter.DrawBasicTiles:\r\n{0}", tileFolder), "Could not find the tile folder");
                        return false;
                    }
                    string pathname;
                    ClassTileDownloadParameters tile;
                    float transparency = ClassDisplay.tileTransparency;
                    // Same transparency rule as the redraw: a value in [0, 1) draws into an
                    // offscreen bitmap that is blended onto g, and any other value draws directly
                    // onto g.
                    if ((0 <= transparency) && (transparency < 1)) {
                        using (Bitmap bmp = new Bitmap(W, H, PixelFormat.Format32bppArgb)) {
                            using (Graphics gTile = ClassDisplay.GetGraphics(bmp)) {
                                // xTile and yTile walk the tile indices, while X and Y track pixel
                                // offsets. For example, x = 10 and nx = 3 visit tiles 10, 11 and
                                // 12 at X = 0, 256 and 512.
                                int xTile = x;
                                int X = 0;
                                while (xTile < x + nx) {
                                    int yTile = y;
                                    int Y = 0;
                                    while (yTile < y + ny) {
                                        pathname = ClassTiles.GetNciTilePath(tileFolder, xTile, yTile, z);
                                        // Only tiles whose file exists are loaded. The bTerminate
                                        // check after each image load lets a stop end the grid
                                        // early.
                                        if (!string.IsNullOrWhiteSpace(pathname) && File.Exists(pathname)) {
                                            tile = new ClassTileDownloadParameters("", pathname, tileSource, X, Y, null, z);
                                            tile.image = GetTileImage(tile);
                                            if (bTerminate) { return false; }
                                            if ((tile != null) && (tile.image != null)) {
                                                // A failure drawing one tile is written to the
                                                // console, and the rest of the grid is still drawn.
                                                try { DrawTileData(gTile, tile, tileSource); } catch (Exception ex) { Console.WriteLine("FormMarinePlotter.DrawBasicTiles\r\n{0}\r\n{1}", ex.Message, ex.StackTrace); }
                                            }
                                        }
                                        yTile++;
                                        Y += 256;
                                    }
                                    xTile++;
                                    X += 256;
                                }
                                // A failure while blending the finished offscreen bitmap is
                                // written to the console and returns false.
                                try {
                                    ImageAttributes imgTile = GetImageAttributes(transparency);
                                    DrawAttributes(bmp, g, imgTile);
                                } catch (Exception ex) { Console.WriteLine("FormMarinePlotter.DrawBasicTiles\r\n{0}\r\n{1}", ex.Message, ex.StackTrace); return false; }
                            }
                        }
                    } else {
                        // The direct branch draws each tile onto g at its pixel offset, with the
                        // same loop order and the same per-tile error handling.
                        int xTile = x;
                        int X = 0;
                        while (xTile < x + nx) {
                            int yTile = y;
                            int Y = 0;
                            while (yTile < y + ny) {
                                pathname = ClassTiles.GetNciTilePath(tileFolder, xTile, yTile, z);
                                if (!string.IsNullOrWhiteSpace(pathname)) {
                                    tile = new ClassTileDownloadParameters("", pathname, tileSource, X, Y, null, z);
                                    tile.image = GetTileImage(tile);
                                    if (bTerminate) { return false; }
                                    if ((tile != null) && (tile.image != null)) {
                                        try { DrawTileData(g, tile, tileSource); } catch (Exception ex) { Console.WriteLine("FormMarinePlotter.DrawBasicTiles ... {0}\r\n{1}", ex.Message, ex.StackTrace); }
                                    }
                                }
                                yTile++;
                                Y += 256;
                            }
                            xTile++;
                            X += 256;
                        }
                    }
                    if (bTerminate) { return false; }
                }
                if (bTerminate) { return false; }
            } catch (Exception ex) {
                // Any other exception is shown in a message box, logged as Error0076, and returns
                // false.
                string eMsg = String.Format("FormMarinePlotter.DrawImageTiles {0}", ex.Message);
                System.Windows.Forms.MessageBox.Show(this, eMsg, "An unexpected error");
                ClassErrors.Log("Error0076", eMsg);
                return false;
            }
            // Returns true after a completed draw, and also when basic tiles are switched off and
            // nothing was drawn.
            return true;
        }       // DrawBasicTiles
        #endregion

        #endregion
	}       // class FormMarinePlotter
}       // namespace MarinePlotter
