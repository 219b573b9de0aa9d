/*
 * Four public methods turn binary feature files for areas, lines, points and soundings into cached
 * map tiles at one zoom level. Each one keeps only the input paths under its own folder name
 * ("/Areas/", "/Lines/", "/Points/" or "/Soundings/"), sets the plot scale for the level, and
 * empties the ClassNcvTiles cache. It then reads each file's feature list and writes the features
 * into tiles that come from the cache, from disk, or are newly made, calling SaveTiles when memory
 * or cache size runs high and before it returns true. Areas are drawn black on a white canvas one
 * screen-sized frame at a time, and each frame is cut into 256-pixel crops that are vectorized per
 * tile. Points and soundings are stored as byte pixel offsets found by re-centring the plot on
 * each tile, and lines are handed to NcvProcessLine. All four poll bTerminate after
 * DoPendingEvents, change the plot's scale and centre as a side effect, and return true when they
 * finish or find no matching files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Rasterizes every area feature of each area file into tiles at level, one screen-sized
        /// frame at a time. It returns false on a cancel, on a bad file name, on an empty list
        /// outside a script, or when the pixel scan fails. It returns true after the final save, or
        /// at once when no path contains "/Areas/".
        /// </summary>
        public bool NcvMakeTilesFromAreaBinFiles(string[] files, int level, int levelMax, bool logErrors = false )
        {
            // Only this method among the four calls ShouldTerminate(false) on entry; the line,
            // point and sounding methods start with bTerminate as it already stands.
            ShouldTerminate(false);

            // tileBmpR is the 256 by 256 crop target handed to VectorizeBitmap. After each tile it
            // is disposed and set to null, so the null check further down makes a fresh bitmap
            // before the next crop.
            Bitmap tileBmpR = new Bitmap(256, 256);
            // plotBmp is the full-window canvas that every frame of every area is drawn into and
            // scanned from. It is disposed on both the success path and the exitNOW path.
            Bitmap plotBmp = ClassBitmaps.GetOverlayClone();

            // Backslashes become forward slashes only for this test, so a Windows path such as
            // "C:\charts\Areas\x.ncvBin" matches while the stored path keeps its backslashes.
            // Having no area files counts as success.
            List <string> areaFiles = new List<string>();
            foreach (var s in files)
            {
                if (s.Replace('\\', '/').Contains("/Areas/"))
                    areaFiles.Add(s);
            }
            if( areaFiles.Count == 0 )
                return true;

            ShowWait(true, string.Format("Checking {0} area files for processing . . . please wait", areaFiles.Count), true, true);

            // These count how many whole 256-pixel tiles fit across and down the plot window, not
            // pixels; for example, W = 1100 gives 4. Each frame below covers a block of that many
            // tiles in each direction, so a window under 256 pixels on either side gives a block
            // of zero.
            int pixelsInX = W / 256;
            int pixelsInY = H / 256;
            if( pixelsInX == 0 || pixelsInY == 0 )
            {
                MessageBox.Show( this, "The MarinePlotter plot window is less than 256 pixels square.\r\n\r\nPlease maximize the MarinePlotter form size.",
                    "Could not make the area tiles");
                goto exitNOW;
            }

            // Lets queued UI events run so that a cancel can be seen before the scale is changed
            // and the cache is emptied.
            DoPendingEvents();
            if (bTerminate)
            {
                return false;
            }

            // The scale is set and the whole tile cache is cleared once per run; NcvTiles alone is
            // emptied again for every file below.
            SetPlotScale(level, true);
            ClassNcvTiles.Clear();

            // This is the 1-based number of the current file and appears only in the status text.
            uint binDataIndex = 0;
            foreach ( string file in areaFiles)
            {
                binDataIndex++;

                DoPendingEvents();
                if (bTerminate)
                {
                    break;
                }

                // The file name is cut at the last platform directory separator. When there is
                // none, the error is logged or shown in a message box depending on logErrors, and
                // the whole run ends with false rather than skipping the file.
                int lastSlash = file.LastIndexOf(Path.DirectorySeparatorChar);
                if (lastSlash < 0)
                {
                    if( logErrors )
                        ClassErrors.Write("Error0279", "FormMarinePlotter", string.Format( ".NcvMakeTilesFromAreaBinFiles ...\r\nFile: {0}\r\nError: Invalid file name.", file ));
                    else
                        MessageBox.Show( this, "Invalid MCG line object input file:\r\n\r\n" + file,
                            "Could not make the line \"object\" tile file");
                    goto exitNOW;
                }

                // A null or empty list skips only this file while
                // ClassForms.formNcvTileCache.ncvScript is not empty; otherwise it ends the whole
                // run with false.
                List<ClassMcgArea> areaList = GetObjectAcronymAreaList(file, level);
                if (areaList == null || areaList.Count == 0)
                {
                    if (!ClassForms.formNcvTileCache.ncvScript.IsEmpty())
                        continue;

                    goto exitNOW;
                }

                // The acronym name is the file name without ".ncvBin". For names that contain
                // "DEPARE_", the acronym keeps everything up to and including "DEPARE":
                // "US5DEPARE_12" finds index 3 and keeps 3 + 6 = 9 characters, giving "US5DEPARE".
                string acronymName = file.Substring(lastSlash + 1);
                acronymName = acronymName.Replace(".ncvBin", "");

                string acronym = acronymName;
                int acronymLength = acronymName.IndexOf("DEPARE_");
                if (acronymLength > -1)
                    acronym = acronymName.Substring(0, 6 + acronymLength);

                // Emptied at the start of every file. The SaveTiles call that ends each file's
                // loop runs before this clear for the next file.
                ClassNcvTiles.NcvTiles.Clear();        // save on overhead

                // NcvProcessAreaPerimeter receives the whole area list, plus the file details,
                // before any area of this file is rasterized below.
                NcvProcessAreaPerimeter(areaList, level, levelMax, acronymName, file, binDataIndex, areaFiles);

                List<ClassMcgNode> nodeList;

                ProgressBarSetMaximum(areaList.Count);


                uint arrayIndex = 0;
                foreach (ClassMcgArea area in areaList)
                {
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }

                    // Every 1000th area, starting with the first at index 0, shows a "saving"
                    // status and calls SaveTiles. Every 100th area updates the status only. The
                    // percentage uses integer division, so area 250 of 1,000 shows 25%.
                    if (arrayIndex % 1000 == 0)
                    {
                        ShowWait(true, string.Format("Read AREAS level {0} to {1}, bin-file {2} to {3}, {4} {5} to {6} {7}% . . . please wait (saving)",
                            level, levelMax, binDataIndex, areaFiles.Count,
                            acronymName, arrayIndex, areaList.Count, (int)((100 * arrayIndex) / areaList.Count)), true, true);
                        SaveTiles();
                    }

                    if (arrayIndex % 100 == 0)
                        ShowWait(true, string.Format("Read AREAS level {0} to {1}, bin-file {2} to {3}, {4} {5} to {6} {7}% . . . please wait",
                            level, levelMax, binDataIndex, areaFiles.Count,
                            acronymName, arrayIndex, areaList.Count, (int)((100 * arrayIndex) / areaList.Count)), true, true);
                    ProgressBarSetValue(arrayIndex);
                    arrayIndex++;

                    // Tiles store each area under the area's own acronym, so this overwrites the
                    // value derived from the file name whenever the two differ.
                    if (acronym != area.acronym)
                        acronym = area.acronym;

                    // Bounding-box pass. lat0 starts below -90 and rises to the northernmost
                    // latitude, while lat1 falls to the southernmost. lon0 falls to the
                    // westernmost longitude, while lon1 rises to the easternmost. Nodes whose
                    // longitude lies outside -180..180 are removed from this list in place, so i
                    // advances only when a node is kept.
                    nodeList = area.GetNodeList();

                    double lat0 = -91;
                    double lat1 = 90;
                    double lon0 = 181;
                    double lon1 = -180;

                    for (int i = 0; i < nodeList.Count;)
                    {
                        ClassMcgNode node = nodeList[i];
                        if (node.lon < -180 || node.lon > +180)
                        {
                            nodeList.RemoveAt(i);
                            continue;
                        }

                        if (lat0 < node.lat)
                            lat0 = node.lat;
                        if (lat1 > node.lat)
                            lat1 = node.lat;
                        if (lon0 > node.lon)
                            lon0 = node.lon;
                        if (lon1 < node.lon)
                            lon1 = node.lon;
                        i++;
                    }

                    // N0 is the north-west corner and N1 the south-east corner, both in tile units
                    // at level. Flooring the first and taking the ceiling of the second gives a
                    // half-open tile range: N0.X = 10.3 and N1.X = 12.7 give startX 10 and finalX
                    // 13, which is three columns.
                    ClassTilePosition N0 = ClassTiles.WorldToTilePos(lat0, lon0, level, false);
                    ClassTilePosition N1 = ClassTiles.WorldToTilePos(lat1, lon1, level, false);

                        int startX = (int)Math.Floor(N0.X);
                        int startY = (int)Math.Floor(N0.Y);
                        int finalX = (int)Math.Ceiling(N1.X);
                        int finalY = (int)Math.Ceiling(N1.Y);

                        int tileCountX = finalX - startX;
                        int tileCountY = finalY - startY;

                        // This is the number of frames per axis, each frame being a block of
                        // pixelsInX by pixelsInY tiles. With pixelsInX = 4, tileCountX = 3 gives
                        // one frame, and tileCountX = 9 gives three frames starting at startX,
                        // startX + 4 and startX + 8. The tile loop inside a frame still stops at
                        // finalX.
                        int maxCountX = 1 + (tileCountX / pixelsInX);
                        int maxCountY = 1 + (tileCountY / pixelsInY);

                        int nthCountX = 0;
                        int nthCountY;
                        int nthFrame = 0;
                        int totalFrames = maxCountX * maxCountY;

                        using (Graphics g = ClassDisplay.GetGraphics(plotBmp))
                        {
                            
                            // These start at out-of-range values and are replaced with each
                            // frame's centre before any use.
                            double lat = 91;
                            double lon = -181;
                            ClassCoordinate ctr = new ClassCoordinate(lat, lon);

                            
                            // The frame origins step by whole blocks of tiles. A break on
                            // bTerminate leaves only its own loop, and each enclosing loop stops
                            // at its own check after the next DoPendingEvents.
                            for (int nthX = startX; nthCountX < maxCountX; nthCountX++, nthX += pixelsInX)
                            {
                                DoPendingEvents();
                                if (bTerminate)
                                {
                                    break;
                                }

                                nthCountY = 0;
                                for (int nthY = startY; nthCountY < maxCountY; nthCountY++, nthY += pixelsInY)
                                {
                                    DoPendingEvents();
                                    if (bTerminate)
                                    {
                                        break;
                                    }

                                    // Frame progress is shown only when an area needs more than 10
                                    // frames, and then only on every 10th frame.
                                    if (totalFrames > 10 && nthFrame % 10 == 0)
                                        ShowWait(true, string.Format("Read AREAS level {0} to {1}, bin-file {2} to {3}, {4} {5} to {6} {7}%, frame {8} to {9} . . . please wait",
                                            level, levelMax, binDataIndex, areaFiles.Count,
                                            acronymName, arrayIndex, areaList.Count, (int)((100 * arrayIndex) / areaList.Count),
                                            nthFrame, totalFrames), true, true);
                                    nthFrame++;

                                    // Centres the plot on the middle of this frame's tile block;
                                    // for example, nthX 10 with pixelsInX 4 gives tile X 12.0.
                                    // GetMcgPlotPoints is called after each SetCenter, so every
                                    // frame draws the area against that frame's centre.
                                    ClassCoordinate pos = ClassTiles.TileToWorldPos(nthX + 0.5 * pixelsInX, nthY + 0.5 * pixelsInY, level);
                                    lat = pos.lat;
                                    lon = pos.lon;
                                    SetCenter(lat, lon, true);

                                    nodeList = area.GetNodeList();
                                    PointF[] plotPoints = GetMcgPlotPoints(nodeList);
                                    nodeList.Clear();

                                    // Each frame starts all white and draws the area in black. A
                                    // single point becomes one pixel, two or three points become
                                    // an open polyline, and four or more become a filled polygon.
                                    g.FillRectangle(Brushes.White, 0, 0, W, H);
                                    if (plotPoints.Length == 1)
                                        g.FillRectangle(Brushes.Black, plotPoints[0].X, plotPoints[0].Y, 1, 1);
                                    else if (plotPoints.Length < 4)
                                        g.DrawLines(Pens.Black, plotPoints);
                                    else
                                        g.FillPolygon(Brushes.Black, plotPoints);

                                    // When menuWatchAreas is checked, a copy of the frame is
                                    // shown, so the displayed image does not share plotBmp with
                                    // the drawing that follows.
                                    if (ClassForms.formNcvTileCache.menuWatchAreas.Checked)
                                    {
                                        SetImage(new Bitmap( plotBmp), true );
                                    }

                                    // Blank-frame test. The pixels are copied out as 32 bits each;
                                    // Stride times Height gives the byte count. For each four-byte
                                    // group the first byte is ignored and the other three are
                                    // compared with 255. The frame stays white only if none of
                                    // them differs. Any exception here logs a message and ends the
                                    // whole method with false.
                                    bool bIsWhite = true;
                                    try
                                    {
                                        Rectangle rectt = new Rectangle(0, 0, plotBmp.Width, plotBmp.Height);
                                        System.Drawing.Imaging.BitmapData bmp = plotBmp.LockBits(rectt, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
                                        IntPtr ptr = bmp.Scan0;
                                        int bytes = Math.Abs(bmp.Stride) * plotBmp.Height;
                                        byte[] plotRGBValues = new byte[bytes];
                                        Marshal.Copy(ptr, plotRGBValues, 0, bytes);
                                        byte r, g1, b;

                                        for (int i = 0; i < bytes;)
                                        {
                                            try
                                            {
                                                int aa = plotRGBValues[i++];
                                                r = plotRGBValues[i++];
                                                g1 = plotRGBValues[i++];
                                                b = plotRGBValues[i++];
                                            }
                                            catch (Exception ex)
                                            {
                                                ClassNcvLog.Write(string.Format("ClassNcvTile.VectorizeBitmap ... create array at {0}i of {1} bytes\r\nError: {2}", acronymLength, bytes, ex.Message));
                                                plotBmp.UnlockBits(bmp);

                                                return false;
                                            }

                                            if (r != 255 || g1 != 255 || b != 255)
                                            {
                                                bIsWhite = false;
                                            }
                                        }

                                        plotBmp.UnlockBits(bmp);
                                    }
                                    catch (Exception e)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.VectorizeBitmap at create working array ... {0}", e.Message));
                                        return false;
                                    }

                                    // Only frames with something drawn are cut into tiles. The
                                    // loops visit at most pixelsInX by pixelsInY tiles from the
                                    // frame origin and stop at finalX and finalY, so a frame that
                                    // passes the box's east or south edge yields fewer tiles.
                                    if (bIsWhite == false)
                                    {
                                        for (int i = 0, X = nthX; i < pixelsInX && X < finalX; i++, X++)
                                        {
                                            DoPendingEvents();
                                            if (bTerminate)
                                            {
                                                break;
                                            }

                                            for (int j = 0, Y = nthY; j < pixelsInY && Y < finalY; j++, Y++)
                                            {
                                                if (bTerminate)
                                                {
                                                    break;
                                                }

                                                // TileToWorldPos at whole tile coordinates gives
                                                // that tile's corner, which is converted to a plot
                                                // pixel where the tile's crop of plotBmp starts.
                                                // NcvMakeTileEdgeIntercepts gets the same pixel.
                                                // tileR00 is moved there, and its size is whatever
                                                // was set on it elsewhere.
                                                ClassCoordinate tPos = ClassTiles.TileToWorldPos(X, Y, level);
                                                int tileX0 = (int)GetXfromLon(tPos.lon);
                                                int tileY0 = (int)GetYfromLat(tPos.lat);
                                                NcvMakeTileEdgeIntercepts(tileX0, tileY0);

                                                tileR00.X = tileX0;
                                                tileR00.Y = tileY0;

                                                ClassNcvTile nt = null;

                                                // Before each tile lookup, the cache is saved when
                                                // physical memory use is over 90 percent or more
                                                // than 9999 tiles are cached.
                                                if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                                                    SaveTiles();

                                                // The tile comes from the cache by its position key.
                                                // Otherwise a new tile is loaded from its file when
                                                // one exists; if the file is missing or FileOpen
                                                // returns false, the tile gets only its X, Y and
                                                // level. Either way it joins the cache, so later
                                                // frames of the same file find it there.
                                                string key = ClassNcvTiles.GetTilePositionKey( X, Y, level);
                                                if (ClassNcvTiles.NcvTiles.ContainsKey(key))
                                                    nt = ClassNcvTiles.NcvTiles[key];
                                                else
                                                {
                                                    nt = new ClassNcvTile();
                                                    string path = ClassNcvTiles.GetNcvTilePath(X, Y, level);
                                                    if (File.Exists(path))
                                                    {
                                                        if (!nt.FileOpen(path))
                                                            nt.SetTilePosition(X, Y, level);
                                                    }
                                                    else
                                                        nt.SetTilePosition(X, Y, level);

                                                    ClassNcvTiles.Add(nt);
                                                }

                                                ClassNcvArea ncvArea = null;
                                                try
                                                {
                                                    // Each tile holds one ClassNcvArea per acronym and
                                                    // fid. An existing one, from an earlier frame or
                                                    // from the loaded file, is reused with its
                                                    // attributes left as they are. A new one receives
                                                    // the area's attributes whose keys it lacks. A
                                                    // failure is logged and skips only this tile.
                                                    if ((ncvArea = nt.GetArea(acronym, area.fid)) == null)
                                                    {
                                                        ncvArea = new ClassNcvArea(nt, area.fid, acronym);
                                                        foreach (ushort key2 in area.attributes.Keys)
                                                        {
                                                            ClassAttribute attribute = area.attributes[key2];

                                                            if (!ncvArea.attributes.ContainsKey(key2))
                                                                ncvArea.attributes.Add(key2, attribute);
                                                        }
                                                        nt.Areas.Add(ncvArea);
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    ClassNcvLog.Write(string.Format("FormMarinePlotter.NcvMakeTilesFromAreaBinFiles @GetNewFID ... {0}", e.Message));
                                                    continue;
                                                }

                                                try
                                                {
                                                    // The frame's pixels starting at tileR00 are drawn
                                                    // at 0,0 into a 256 by 256 bitmap, and
                                                    // VectorizeBitmap reads that crop for ncvArea. A
                                                    // failure in drawing or vectorizing is logged, and
                                                    // the loop moves on to the next tile.
                                                    if (tileBmpR == null)
                                                        tileBmpR = new Bitmap(256, 256);

                                                    using (Graphics gr = ClassDisplay.GetGraphics(tileBmpR))
                                                    {
                                                        gr.DrawImage(plotBmp, 0, 0, tileR00, GraphicsUnit.Pixel);
                                                    }

                                                    nt.VectorizeBitmap(tileBmpR, ncvArea);
                                                    tileBmpR.Dispose();
                                                    tileBmpR = null;
                                                }
                                                catch (Exception ex)
                                                {
                                                    ClassNcvLog.Write(string.Format("FormMarinePlotter.NcvMakeTilesFromAreaBinFiles @GetNewFID ... {0}", ex.Message));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                }

                // Saves the tiles this file touched before the next file's NcvTiles.Clear runs.
                SaveTiles();
            }

            // A cancel leaves through exitNOW, which disposes plotBmp and returns false. Otherwise
            // the bitmap is disposed, a last SaveTiles runs, and the method returns true.
            if (bTerminate)
                goto exitNOW;

            if (plotBmp != null)
                plotBmp.Dispose();

            SaveTiles();

            ShowWait(false, "", true, true);
            return true;

        exitNOW:
            if (plotBmp != null)
                plotBmp.Dispose();

            ShowWait(false, "", true, true);
            return false;
        }

        /// <summary>
        /// Uses the same folder filter, scale setup, cache clear and file-name handling as the area
        /// method, but hands each file's line list to NcvProcessLine. A false from NcvProcessLine
        /// ends the run with false. Unlike areas, tiles are saved only once, after all files, and
        /// only when there was no cancel.
        /// </summary>
        public bool NcvMakeTilesFromLineBinFiles(string[] files, int level, int levelMax, bool logErrors = false )
        {
            List<string> lineFiles = new List<string>();
            foreach (var s in files)
            {
                if (s.Replace('\\', '/').Contains("/Lines/"))
                    lineFiles.Add(s);
            }
            if (lineFiles.Count == 0)
                return true;

            ShowWait(true, string.Format("Checking {0} line files for processing . . . please wait", lineFiles.Count), true, true);

            DoPendingEvents();
            if (bTerminate)
            {
                return false;
            }

            SetPlotScale(level, true);
            ClassNcvTiles.Clear();

            uint binDataIndex = 0;
            foreach (string file in lineFiles)
            {
                binDataIndex++;

                DoPendingEvents();
                if (bTerminate)
                {
                    break;
                }

                // A path with no platform directory separator is logged or shown depending on
                // logErrors, and the whole run ends with false.
                int lastSlash = file.LastIndexOf(Path.DirectorySeparatorChar);
                if (lastSlash < 0)
                {
                    if (logErrors)
                        ClassErrors.Write("Error0280", "FormMarinePlotter", string.Format(".NcvMakeMcgLineTiles ...\r\nFile: {0}\r\nError: Invalid file name.", file));
                    else
                        MessageBox.Show( this, "Invalid MCG line object input file:\r\n\r\n" + file,
                            "Could not make the line \"object\" tile file");
                    goto exitNOW;
                }

                // A null or empty list skips the file only while ncvScript is not empty; otherwise
                // the run ends with false.
                List <ClassMcgLine> lineList = GetObjectAcronymLineList(file, level);
                if (lineList == null || lineList.Count == 0)
                {
                    if (!ClassForms.formNcvTileCache.ncvScript.IsEmpty())
                        continue;

                    goto exitNOW;
                }

                string acronymName = file.Substring(lastSlash + 1);
                acronymName = acronymName.Replace(".ncvBin", "");

                // acronymName is the file name without ".ncvBin", passed along with the file's
                // position in lineFiles.
                if (!NcvProcessLine(lineList, level, levelMax, acronymName, file, binDataIndex, lineFiles))
                    goto exitNOW;
            }

            // When a cancel is set, execution skips the if and falls into exitNOW, which hides the
            // wait display and returns false, the same exit every abort above takes.
            DoPendingEvents();
            if (bTerminate == false)
            {
                SaveTiles();

                ShowWait(false, "", true, true);
                return true;
            }
        exitNOW:
            ShowWait(false, "", true, true);
            return false;

        }

        /// <summary>
        /// Works in two passes per point file. The first pass groups tile positions by fid; the
        /// second writes each point into every tile listed for its fid, as a node at a byte pixel
        /// offset plus a ClassNcvPoint carrying copies of its attributes. A point already present
        /// in a tile for the same acronym and fid stops the run through ShouldTerminate(true) and
        /// returns false.
        /// </summary>
        public bool NcvMakeTilesFromPointBinFiles(string[] files, int level, int levelMax, bool logErrors = false )
        {
            List<string> pointFiles = new List<string>();
            foreach (var s in files)
            {
                if (s.Replace('\\', '/').Contains("/Points/"))
                    pointFiles.Add(s);
            }
            if (pointFiles.Count == 0)
                return true;

            ShowWait(true, string.Format("Checking {0} point files for processing . . . please wait", pointFiles.Count), true, true);

            DoPendingEvents();
            if (bTerminate)
            {
                return false;
            }

            SetPlotScale(level, true);
            ClassNcvTiles.Clear();

            uint binDataIndex = 0;
            foreach (string file in pointFiles)
            {
                binDataIndex++;

                DoPendingEvents();
                if (bTerminate)
                {
                    break;
                }

                int lastSlash = file.LastIndexOf(Path.DirectorySeparatorChar);
                if (lastSlash < 0)
                {
                    if (logErrors)
                        ClassErrors.Write("Error0281", "FormMarinePlotter", string.Format(".NcvMakeTilesFromPointBinFiles ...\r\nFile: {0}\r\nError: Invalid file name.", file));
                    else
                        MessageBox.Show( this, "Invalid MCG line object input file:\r\n\r\n" + file,
                            "Could not make the line \"object\" tile file");
                    goto exitNOW;
                }

                List <ClassMcgPoint> points = GetObjectAcronymPointList( file, level );
                if (points == null || points.Count == 0 )
                {
                    if (!ClassForms.formNcvTileCache.ncvScript.IsEmpty())
                        continue;

                    goto exitNOW;
                }

                // pointAcronym appears only in the status text; tiles use each point's own
                // acronym.
                string pointAcronym = file.Substring(lastSlash + 1);
                pointAcronym = pointAcronym.Replace(".ncvBin", "");

                int nthTileX;
                int nthTileY;

                ProgressBarSetMaximum(points.Count);
                // AttributePoints maps each fid to a sorted set of "X,Y" tile keys, such as
                // "10,5". Points that share a fid add to the same set, and repeated keys are added
                // once. The keys sort as text, so "10,5" comes before "9,5".
                SortedDictionary<string, ClassTilePosition> sd;
                SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>> AttributePoints =
                    new SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>>();

                uint arrayIndex = 0;
                foreach (ClassMcgPoint point in points)
                {
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }

                    if (arrayIndex % 100 == 0 )
                    {
                        ShowWait(true, string.Format("Read[1] POINTS level {0} to {1}, bin-file {2} to {3}, {4} {5} tp {6} {7}% . . . please wait",
                                    level, levelMax, binDataIndex, pointFiles.Count,
                                    pointAcronym, arrayIndex, points.Count, (int)((100 * arrayIndex) / points.Count)), true, true);
                        ProgressBarSetValue(arrayIndex);
                    }

                    arrayIndex++;
                    if (AttributePoints.ContainsKey(point.fid))
                        sd = AttributePoints[point.fid];
                    else
                    {
                        sd = new SortedDictionary<string, ClassTilePosition>();
                        AttributePoints.Add(point.fid, sd);
                    }

                    ClassTilePosition P = ClassTiles.WorldToTilePos(point.node.lat, point.node.lon, level, false);

                    // Casting to int truncates toward zero, giving the column and row of the tile
                    // that holds the point; for example, X = 37.8 gives column 37.
                    nthTileX = (int)P.X;
                    nthTileY = (int)P.Y;
                    string str = string.Format("{0},{1}", nthTileX, nthTileY);

                    if (!sd.ContainsKey(str))
                    {
                        P = new ClassTilePosition(nthTileX, nthTileY);
                        sd.Add(str, P);
                    }
                }

                ProgressBarSetMaximum(points.Count);

                // nt, NT and the tile origin carry over between points and keys. NT holds the key
                // of the tile the plot is centred on, so re-centring runs only when the key
                // changes.
                ClassNcvTile nt = null;
                string NT = "";
                int tileXOrigin = -1;
                int tileYOrigin = -1;

                arrayIndex = 0;
                foreach (ClassMcgPoint pt in points)
                {
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }

                    if (arrayIndex % 100 == 0)
                    {
                        ShowWait(true, string.Format("Read[2] POINTS level {0} to {1}, bin-file {2} to {3}, {4} {5} to {6} {7}% . . . please wait",
                                    level, levelMax, binDataIndex, pointFiles.Count,  
                                    pointAcronym, arrayIndex, points.Count, (int)((100 * arrayIndex) / points.Count)), true, true);
                        ProgressBarSetValue(arrayIndex);
                    }

                    arrayIndex++;
                    // A point with any attribute value equal to "not for navigation", ignoring
                    // case, is left out of every tile.
                    bool bNotForNavigation = false;
                    foreach (ushort key in pt.attributes.Keys)
                    {
                        if (pt.attributes[key].value.ToLower() == "not for navigation")
                        {
                            bNotForNavigation = true;
                            break;
                        }
                    }
                    if (bNotForNavigation)
                        continue;

                    // Every point is written into every tile recorded for its fid, not only the
                    // tile it falls in.
                    if (AttributePoints.ContainsKey(pt.fid))
                    {
                        sd = AttributePoints[pt.fid];
                        foreach( var key in sd.Keys)
                        {
                            DoPendingEvents();
                            if (bTerminate)
                            {
                                break;
                            }

                            ClassTilePosition position = sd[key];
                            nthTileX = (int)position.X;
                            nthTileY = (int)position.Y;

                            // On a new key: save when memory or cache is high, get or create the
                            // tile, centre the plot on the tile's middle (+0.5), rebuild the world
                            // and plot rectangles, and read the centre tile's pixel origin. Point
                            // offsets are measured from that origin.
                            if (NT != key)
                            {
                                NT = key;
                                
                                if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                                {
                                    SaveTiles();
                                }

                                nt = ClassNcvTiles.GetTile(nthTileX, nthTileY, level);
                                if (nt == null)
                                {
                                    nt = new ClassNcvTile(nthTileX, nthTileY, level);
                                    ClassNcvTiles.Add(nt);
                                }

                                ClassCoordinate c = ClassTiles.TileToWorldPos(nthTileX + 0.5, nthTileY + 0.5, level);
                                MP.SetCenter(c.lat, c.lon);
                                CreateWorldRectangle();
                                CreatePlotRectangle();
                                Point q = GetCenterTileOrigin();

                                tileXOrigin = q.X;
                                tileYOrigin = q.Y;
                            }
                     
                            double lat;
                            double lon;
                            int tileX0;
                            int tileY0;
                            int NX;
                            int NY;
                            bool bChanged;

                            // If the point lies left of or above the tile origin, the search steps
                            // to the tile to the west or north and tries again. At a tile index of 0
                            // the offset is clamped to 0 instead.
                            while (true)
                            {
                                lat = pt.node.lat;
                                lon = pt.node.lon;
                                tileX0 = (int)GetXfromLon(lon);
                                tileY0 = (int)GetYfromLat(lat);

                                // Example: a point at pixel 1000 with tileXOrigin 1003 gives NX =
                                // -3, so nthTileX drops by one and the plot is re-centred; if the
                                // new origin is 747, the next pass gives NX = 253 and the loop
                                // ends.
                                NX = tileX0 - tileXOrigin;
                                NY = tileY0 - tileYOrigin;

                                bChanged = false;
                                if (NX < 0)
                                {
                                    if (nthTileX > 0)
                                    {
                                        bChanged = true;
                                        nthTileX--;
                                    }
                                    else
                                        NX = 0;
                                }

                                if (NY < 0)
                                {
                                    if (nthTileY > 0)
                                    {
                                        bChanged = true;
                                        nthTileY--;
                                    }
                                    else
                                        NY = 0;
                                }

                                if (!bChanged)
                                    break;

                                // Cleared because the plot now sits on a tile that may match no
                                // key, so the next key re-centres from scratch.
                                NT = "";

                                nt = ClassNcvTiles.GetTile(nthTileX, nthTileY, level);
                                if (nt == null)
                                {
                                    nt = new ClassNcvTile(nthTileX, nthTileY, level);
                                    ClassNcvTiles.Add(nt);
                                }

                                ClassCoordinate c = ClassTiles.TileToWorldPos(nthTileX + 0.5, nthTileY + 0.5, level);
                                MP.SetCenter(c.lat, c.lon);
                                CreateWorldRectangle();
                                CreatePlotRectangle();
                                Point q = GetCenterTileOrigin();

                                tileXOrigin = q.X;
                                tileYOrigin = q.Y;
                            }

                            // Offsets above 255 are capped to fit a byte, so a point east or south
                            // of the tile lands on its last column or row.
                            if (NX > 255)
                                NX = 255;
                            if (NY > 255)
                                NY = 255;

                            // Points at the same offset in a tile share one node; otherwise a node
                            // is made with the tile's next node ID.
                            ClassNcvNode nnode = nt.GetNode((byte)NX, (byte)NY); ;
                            if (nnode == null)
                            {
                                nnode = new ClassNcvNode(nt.GetNextNodeID(), (byte)NX, (byte)NY);
                                nt.AddNode(nnode);
                            }

                            ClassNcvPoint np;

                            try
                            {
                                // Finding the same acronym and fid already in this tile requests
                                // termination and returns false from the whole method at once. Any
                                // exception is logged and skips only this tile key.
                                if (nt.PointExists(pt.acronym, pt.fid))
                                {
                                    ClassNcvLog.Write(string.Format("FormMarinePlotter.NcvAddMcgPointToTiles ... POINT file {0} {1} id {2}: already exists.", 
                                        file, pt.acronym, pt.fid));
                                    ShouldTerminate(true);
                                    return false;
                                }

                                np = new ClassNcvPoint(nt, pt.fid, pt.acronym);
                            }
                            catch (Exception e)
                            {
                                ClassNcvLog.Write(string.Format("FormMarinePlotter.NcvMakeTilesFromPointBinFiles @GetNewFID ... {0}", e.Message));
                                continue;
                            }

                            np.node = nnode;
                            // The copied attributes are keyed by each attribute's code rather than
                            // by the source dictionary key, and a code already on the point is
                            // kept.
                            foreach (ushort attributeKey in pt.attributes.Keys)
                            {
                                ClassAttribute attribute = pt.attributes[attributeKey];

                                if( !np.attributes.ContainsKey((ushort)attribute.code))
                                    np.attributes.Add((ushort)attribute.code, attribute);
                            }


                            nt.Points.Add(np);
                            nt.SetModified();
                        }
                    }
                }

                // Saves the tiles touched by this file before the next file is read.
                SaveTiles();
            }

            DoPendingEvents();
            if (bTerminate == false)
            {
                SaveTiles();

                ShowWait(false, "", true, true);
                return true;
            }
        exitNOW:
            ShowWait(false, "", true, true);
            return false;
        }

        /// <summary>
        /// Follows the same two passes and the same re-centring as points, but each sounding is
        /// stored as a ClassNcvSounding on a node. No attribute filter is applied. When several
        /// soundings land on one node, only the smallest depth is kept.
        /// </summary>
        public bool NcvMakeTilesFromSoundingBinFiles(string[] files, int level, int levelMax, bool logErrors = false )
        {
            List<string> soundingFiles = new List<string>();
            foreach (var s in files)
            {
                if (s.Replace('\\', '/').Contains("/Soundings/"))
                    soundingFiles.Add(s);
            }
            if (soundingFiles.Count == 0)
                return true;

            ShowWait(true, string.Format("Checking {0} sounding files for processing . . . please wait", soundingFiles.Count), true, true);

            DoPendingEvents();
            if (bTerminate)
            {
                return false;
            }

            SetPlotScale(level, true);
            ClassNcvTiles.Clear();

            int binDataIndex = 0;
            foreach (string file in soundingFiles)
            {
                binDataIndex++;

                DoPendingEvents();
                if (bTerminate)
                {
                    break;
                }

                int lastSlash = file.LastIndexOf(Path.DirectorySeparatorChar);
                if (lastSlash < 0)
                {
                    if (logErrors )
                        ClassErrors.Write("Error0282", "FormMarinePlotter", string.Format(".NcvMakeTilesFromSoundingBinFiles ...\r\nFile: {0}\r\nError: Invalid file name.", file));
                    else
                        MessageBox.Show( this, "Invalid MCG line object input file:\r\n\r\n" + file,
                            "Could not make the line \"object\" tile file");
                    goto exitNOW;
                }

                // A null or empty list skips the file only while ncvScript is not empty; otherwise
                // the run ends with false.
                List<ClassMcgSounding> soundings = GetObjectAcronymSoundingList(file, level);
                if (soundings == null || soundings.Count == 0)
                {
                    if (!ClassForms.formNcvTileCache.ncvScript.IsEmpty())
                        continue;

                    goto exitNOW;
                }
                ProgressBarSetMaximum(soundings.Count);

                int nthTileX;
                int nthTileY;

                SortedDictionary<string, ClassTilePosition> sd;
                SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>> SoundingPoints =
                    new SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>>();

                int arrayIndex = 0;
                foreach (ClassMcgSounding sounding in soundings)
                {
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }

                    if (arrayIndex % 100 == 0)
                    {
                        ShowWait(true, string.Format("Read[1] SOUNDINGS level {0} to {1}, bin-file to {2}, {3} {4} to {5} {6}% . . . please wait",
                                    level, levelMax, binDataIndex, soundingFiles.Count,
                                    arrayIndex, soundings.Count, 100 * arrayIndex / soundings.Count), true, true);
                        ProgressBarSetValue(arrayIndex);
                    }

                    arrayIndex++;
                    if (SoundingPoints.ContainsKey(sounding.fid))
                        sd = SoundingPoints[sounding.fid];
                    else
                    {
                        sd = new SortedDictionary<string, ClassTilePosition>();
                        SoundingPoints.Add(sounding.fid, sd);
                    }

                    // Groups the tile keys by fid exactly as the point pass does, using the
                    // truncated tile column and row.
                    ClassTilePosition P = ClassTiles.WorldToTilePos(sounding.node.lat, sounding.node.lon, level, false);
                    nthTileX = (int)P.X;
                    nthTileY = (int)P.Y;
                    string str = string.Format("{0},{1}", nthTileX, nthTileY);
                    if (!sd.ContainsKey(str))
                    {
                        P = new ClassTilePosition(nthTileX, nthTileY);
                        sd.Add(str, P);
                    }
                }

                ProgressBarSetMaximum(soundings.Count);
                ClassNcvTile nt = null;
                string NT = "";
                int tileXOrigin = -1;
                int tileYOrigin = -1;
                arrayIndex = 0;

                foreach (ClassMcgSounding sounding in soundings)
                {
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }

                    if (arrayIndex % 100 == 0)
                    {
                        ShowWait(true, string.Format("Read[2] SOUNDINGS level {0} to {1}, bin-file {2} to {3}, {4} to {5} {6}% . . . please wait",
                                    level, levelMax, binDataIndex, soundingFiles.Count,
                                    arrayIndex, soundings.Count, 100 * arrayIndex / soundings.Count), true, true);
                        ProgressBarSetValue(arrayIndex);
                    }
                    arrayIndex++;

                    if (SoundingPoints.ContainsKey(sounding.fid))
                    {
                        sd = SoundingPoints[sounding.fid];
                        foreach( var key in sd.Keys)
                        {
                            DoPendingEvents();
                            if (bTerminate)
                            {
                                break;
                            }

                            ClassTilePosition position = sd[key];
                            nthTileX = (int)position.X;
                            nthTileY = (int)position.Y;

                            // Unlike the point method, the memory and cache check runs after each
                            // sounding is written, not when the key changes.
                            if (NT != key)
                            {
                                NT = key;
                                nt = ClassNcvTiles.GetTile(nthTileX, nthTileY, level);
                                if (nt == null)
                                {
                                    nt = new ClassNcvTile(nthTileX, nthTileY, level);
                                    ClassNcvTiles.Add(nt);
                                }

                                ClassCoordinate c = ClassTiles.TileToWorldPos(nthTileX + 0.5, nthTileY + 0.5, level);
                                MP.SetCenter(c.lat, c.lon);
                                CreateWorldRectangle();
                                CreatePlotRectangle();
                                Point q = GetCenterTileOrigin();

                                tileXOrigin = q.X;
                                tileYOrigin = q.Y;
                            }

                            int NX;
                            int NY;

                            // Steps west or north while the sounding's pixel lies before the tile
                            // origin, re-centring on each new tile. At a tile index of 0 the offset
                            // is clamped to 0 instead.
                            while (true)
                            {
                                double lat = sounding.node.lat;
                                double lon = sounding.node.lon;
                                int tileX0 = (int)GetXfromLon(lon);
                                int tileY0 = (int)GetYfromLat(lat);

                                NX = tileX0 - tileXOrigin;
                                NY = tileY0 - tileYOrigin;

                                bool bChanged = false;
                                if (NX < 0)
                                {
                                    if (nthTileX > 0)
                                    {
                                        bChanged = true;
                                        nthTileX--;
                                    }
                                    else
                                        NX = 0;
                                }

                                if (NY < 0)
                                {
                                    if (nthTileY > 0)
                                    {
                                        bChanged = true;
                                        nthTileY--;
                                    }
                                    else
                                        NY = 0;
                                }

                                // After a step west or north, NT is cleared and the plot is
                                // re-centred on the new tile. When no step was needed, or the
                                // index was already 0, the loop ends.
                                if (bChanged)
                                {
                                    NT = "";
                                    nt = ClassNcvTiles.GetTile(nthTileX, nthTileY, level);
                                    if (nt == null)
                                    {
                                        nt = new ClassNcvTile(nthTileX, nthTileY, level);
                                        ClassNcvTiles.Add(nt);
                                    }

                                    ClassCoordinate c = ClassTiles.TileToWorldPos(nthTileX + 0.5, nthTileY + 0.5, level);
                                    MP.SetCenter(c.lat, c.lon);
                                    CreateWorldRectangle();
                                    CreatePlotRectangle();
                                    Point q = GetCenterTileOrigin();

                                    tileXOrigin = q.X;
                                    tileYOrigin = q.Y;
                                }
                                else
                                    break;
                            }

                            // Offsets are capped at 255 so they fit the byte node coordinates.
                            if (NX > 255)
                                NX = 255;
                            if (NY > 255)
                                NY = 255;

                            ClassNcvNode nnode = nt.GetNode((byte)NX, (byte)NY);
                            if (nnode == null)
                            {
                                nnode = new ClassNcvNode(nt.GetNextNodeID(), (byte)NX, (byte)NY);
                                nt.AddNode(nnode);
                            }

                            ClassNcvSounding ns;
                            // Each node holds at most one sounding. A new one takes this depth; an
                            // existing one keeps the smaller value, so 12.4 followed by 9.8 stores
                            // 9.8, and a later 15.0 changes nothing. SetModified runs only when
                            // something changed.
                            if ((ns = nt.GetSounding(nnode.nid)) == null)
                            {
                                ns = new ClassNcvSounding(nt, nnode.nid, sounding.depth);
                                nt.Soundings.Add(ns);
                                nt.SetModified();
                            }
                            else if (ns.depth > sounding.depth)
                            {
                                ns.depth = sounding.depth;
                                nt.SetModified();
                            }

                            // After a save, NT is cleared so the next key fetches its tile again
                            // through GetTile, creating it if it is not cached, and recomputes the
                            // origin.
                            if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                            {
                                SaveTiles();
                                NT = "";
                            }
                        }
                    }
                }

                // Saves the tiles touched by this file before the next file is read.
                SaveTiles();
            }

            // A cancel falls through to exitNOW and returns false; otherwise a final SaveTiles
            // runs and the method returns true.
            DoPendingEvents();
            if (bTerminate == false)
            {
                SaveTiles();

                ShowWait(false, "", true, true);
                return true;
            }
        exitNOW:
            ShowWait(false, "", true, true);
            return false;
        }
    }
}
