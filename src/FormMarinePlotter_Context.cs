/*
 * Runs the plotter's tile-cache jobs on the main form: scanning a cache folder to record and
 * outline the tiles it holds, deleting recorded tiles or blank ones inside a selected rectangle,
 * and downloading or deleting a whole-world tile set by zoom level. The scan fills
 * ClassTiles.ScannedTileLocationList, which the two delete commands then read and prune, so a scan
 * has to come before them. The long loops pump pending events and check bTerminate so a user abort
 * stops them. The scan and download runs switch off view layers and tools, then restore them on
 * every exit after that point. The rest handles the named-location context menu, the fit-to-view
 * buttons and switching off vessel following.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
        /// <summary>
        /// Works out whether this folder's tiles use flipped Y, then runs one command. Delete and
        /// DeleteBlanks act on tiles from the prior scan that fall inside the selection rectangle,
        /// and return on their own once they have run. Scan rebuilds the scan list by parsing tile
        /// file names level by level. Otherwise control reaches SCAN_EXIT, which shows the scan
        /// summary and restores the view.
        /// </summary>
        private void TileCacheProcessTiles(TileCacheCommand command, string tileCacheFolder)
        {
            // TileCacheScan must succeed first; when it fails this method changes nothing and
            // shows no message of its own.
            if (!TileCacheScan(tileCacheFolder))
            {
                return;
            }

            var bFlipY = false;
            var sourceXXX = "";
            // The first attribution whose registered cache folder equals this folder decides the
            // flip setting and becomes sourceXXX, which is later passed to GetTileCacheTileList
            // and shown in the progress text.
            foreach (var attributionKey in ClassTiles.attributions.Keys)
            {
                if (ClassRegistry.GetTileCacheFolder(attributionKey) != tileCacheFolder)
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(attributionKey))
                {
                    bFlipY = FlipY(attributionKey);
                }

                sourceXXX = attributionKey;
                break;
            }

            // When no attribution maps to the folder, the NCI group items stored in this folder
            // are tried instead; the first whose attribution file opens supplies flipY. sourceXXX
            // stays empty in this case.
            if (string.IsNullOrWhiteSpace(sourceXXX))
            {
                var success = false;
                foreach (var ngKey in ClassNciGroup.groupData.Keys)
                {
                    var group = ClassNciGroup.groupData[ngKey];
                    foreach (var itemKey in group.groupItems.Keys)
                    {
                        var item = group.groupItems[itemKey];
                        if (string.IsNullOrWhiteSpace(item.source) || item.folder != tileCacheFolder)
                        {
                            continue;
                        }

                        var attribution = new ClassAttribution(item.source);
                        if (!attribution.FileOpen())
                        {
                            continue;
                        }

                        bFlipY = attribution.flipY;
                        success = true;
                        break;
                    }
                }

                // Without a flip setting from either place the command is abandoned, since the
                // scan needs it to mirror Y indexes.
                if (!success)
                {
                    MessageBox.Show(this, "Could not find the tile-cache attribution.",
                        @"Could not scan the tile-cache");
                    return;
                }
            }

            // Clears any earlier abort request so the loops below start fresh.
            ShouldTerminate(false);
            // Keys of deleted tiles are gathered here and removed after the loop, so the list is
            // not changed while its keys are being enumerated.
            var deleteList = new List<string>();
            if (command == TileCacheCommand.Delete)
            {
                // The selection rectangle bounds the delete; an invalid one ends the command with
                // nothing changed.
                var rect = GetTileCacheSelectionRectangle();
                if (!ClassRectangles.IsValidRectangle(rect, "ChkPnt02"))
                {
                    return;
                }

                // Only tiles recorded by a prior scan are candidates, and the user must confirm
                // before any file is touched.
                if (ClassTiles.ScannedTileLocationList.Count > 0)
                {
                    var msg = $"The prior scan detected {ClassTiles.ScannedTileLocationList.Count} tiles you can delete.\r\n\r\n";

                    msg += "Do you want to delete the tiles now?";
                    var deleteResult = MessageBox.Show(this, msg, @"Verify tile delete command", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);
                    if (deleteResult == DialogResult.No)
                    {
                        return;
                    }

                    ProgressBarSetMaximum(ClassTiles.ScannedTileLocationList.Count);
                    ShowWait(true, @"Deleting tiles", true, false);
                    // Both counters are reset so the final report covers this run only.
                    ClassTiles.CountXXX = 0;
                    ClassTiles.CountDeleted = 0;
                    foreach (var key in ClassTiles.ScannedTileLocationList.Keys)
                    {
                        DoPendingEvents();
                        if (bTerminate)
                        {
                            break;
                        }

                        var item = ClassTiles.ScannedTileLocationList[key];
                        // The rectangle's north-west and south-east corners are turned into tile
                        // indexes at the tile's own level, and the tile qualifies only when its X
                        // and Y lie in that inclusive range. For example, a rectangle spanning X 1
                        // to 2 and Y 0 to 1 accepts tile (2,1) but not (3,1).
                        var start = ClassTiles.WorldToTilePos(rect.North, rect.West, item.Z);
                        var end = ClassTiles.WorldToTilePos(rect.South, rect.East, item.Z);
                        if (item.X >= (int)start.X && item.X <= (int)end.X && item.Y >= (int)start.Y && item.Y <= (int)end.Y)
                        {
                            // something to delete
                            var file = ClassTiles.GetTilePath(tileCacheFolder, item.Z, item.X, item.Y);
                            // A recorded tile already gone from disk is neither deleted nor
                            // counted, and its key stays in the list.
                            if (File.Exists(file))
                            {
                                try
                                {
                                    File.Delete(file);
                                    deleteList.Add(key);
                                    ClassTiles.CountDeleted++;
                                    TileCacheSelectionRectangle = null;
                                    ShowWait(true, $@"Deleted {ClassTiles.CountDeleted} of {ClassTiles.ScannedTileLocationList.Count} tiles", true, false);
                                }
                                catch (Exception)
                                {
                                    // A failed delete increments CountXXX and passes the new value
                                    // to the manager form; the tile's key stays in the list so it
                                    // can be tried again.
                                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                                }
                            }

                            ProgressBarIncrement();
                        }
                    }

                    // Only keys of files actually deleted are removed, so the first figure in the
                    // report below counts the tiles still listed.
                    foreach (var item in deleteList)
                    {
                        ClassTiles.ScannedTileLocationList.Remove(item);
                    }

                    ShowWait(false);
                    MessageBox.Show(this, $"Total tiles to delete {ClassTiles.ScannedTileLocationList.Count}\r\n\r\n" +
                                          $@" - Tiles deleted {ClassTiles.CountDeleted}" + "\r\n" +
                                          $@" - Delete failed {ClassTiles.CountXXX}",
                                    @"The Tile Cache Tile Delete Completed");
                    ShouldDrawNewOverlay();
                    return;
                }
            }

            if (command == TileCacheCommand.DeleteBlanks)
            {
                // Same selection check and tile range test as Delete, but a tile in range is
                // removed only when IsBlankTile finds every pixel fully transparent.
                var rect = GetTileCacheSelectionRectangle();
                if (!ClassRectangles.IsValidRectangle(rect, "ChkPnt03"))
                {
                    return;
                }

                if (ClassTiles.ScannedTileLocationList.Count > 0)
                {
                    var msg = $"The prior scan detected {ClassTiles.ScannedTileLocationList.Count} tiles.\r\n\r\n";

                    msg += "Do you want to delete the blank tile now?";
                    var deleteResult = MessageBox.Show(this, msg, @"Verify the delete blank tiles command",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (deleteResult == DialogResult.No)
                    {
                        return;
                    }

                    ProgressBarSetMaximum(ClassTiles.ScannedTileLocationList.Count);
                    ShowWait(true, @"Deleting blank tiles ... please wait", true, false);
                    ClassTiles.CountXXX = 0;
                    ClassTiles.CountDeleted = 0;
                    foreach (var key in ClassTiles.ScannedTileLocationList.Keys)
                    {
                        DoPendingEvents();
                        if (bTerminate)
                        {
                            break;
                        }

                        var item = ClassTiles.ScannedTileLocationList[key];
                        var start = ClassTiles.WorldToTilePos(rect.North, rect.West, item.Z);
                        var end = ClassTiles.WorldToTilePos(rect.South, rect.East, item.Z);
                        if (item.X >= (int)start.X && item.X <= (int)end.X && item.Y >= (int)start.Y && item.Y <= (int)end.Y)
                        {
                            // something to delete
                            var file = ClassTiles.GetTilePath(tileCacheFolder, item.Z, item.X, item.Y);
                            // Missing or unreadable files return false here, so they are skipped
                            // rather than counted as failed deletes.
                            if (IsBlankTile(file))
                            {
                                // A failed delete is counted and shown in the manager form, so one
                                // locked file does not stop the batch.
                                try
                                {
                                    File.Delete(file);
                                    deleteList.Add(key);
                                    ClassTiles.CountDeleted++;
                                    TileCacheSelectionRectangle = null;
                                    ShowWait(true, $@"Deleted {ClassTiles.CountDeleted} of {ClassTiles.ScannedTileLocationList.Count} blank tiles.", true, false);
                                }
                                catch (Exception)
                                {
                                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                                }
                            }

                            ProgressBarIncrement();
                        }
                    }

                    // As with Delete, only keys of removed blank tiles leave the list; tiles with
                    // content stay for later commands.
                    foreach (var item in deleteList)
                    {
                        ClassTiles.ScannedTileLocationList.Remove(item);
                    }

                    ShowWait(false);
                    MessageBox.Show(this, $"Total tiles to check {ClassTiles.ScannedTileLocationList.Count}\r\n\r\n" +
                                          $@" - Blank tiles deleted {ClassTiles.CountDeleted}" + "\r\n" +
                                          $@" - Failed deletes {ClassTiles.CountXXX}",
                                    @"The Tile Cache Tile Delete Completed");
                    ShouldDrawNewOverlay();
                    return;
                }
            }

            // save pref
            var savePrefWpt = menuViewWaypoints.Checked;
            // Waypoints and coastline are switched off during a scan and both are put back at
            // SCAN_EXIT.
            var savePrefEnc = viewCoastline.Checked;

            // The current map scale is the lowest level the scan draws and the base for the
            // outline size; levels below it are skipped.
            var scale = MP.GetScale();

            if (command == TileCacheCommand.Scan)
            {
                TileCacheClearTiles();
                var levels = ClassForms.formTileCacheScanner.GetSelectedLevels();
                if (levels.Count == 0)
                {
                    MessageBox.Show(this, @"No levels selected.", @"Could not scan for tiles.");
                    return;
                }

                // Outline opacity falls as more levels overlap: fewer than five levels share 255
                // by count, so three levels give alpha 85, and five or more use a fixed 52.
                if (levels.Count < 5)
                {
                    this.penRed4 = new Pen(Color.FromArgb(255 / levels.Count, Color.Red));
                }
                else
                {
                    this.penRed4 = new Pen(Color.FromArgb(52, Color.Red));
                }

                // Layers, tools, GPS and AIS are turned off before scanning; the two view toggles
                // and the tools come back at SCAN_EXIT.
                menuViewWaypoints.Checked = false;
                viewCoastline.Checked = false;
                EnableTools(false);
                DoPendingEvents();

                ClassForms.formGPS.ClearGPS();
                ClassForms.formAIS.EnableAIS(false);

                // The last selected level is treated as the highest and shown as maxLevel in the
                // status text.
                var maxLevel = levels[levels.Count - 1];
                // A maximum of 0 holds the progress bar until a level's file list sets the real
                // maximum.
                ProgressBarSetMaximum(0);
                ShowWait(true, @"Scan started . . . please wait", true, false);
                ShouldTerminate(false);

                // for caching tiles
                bDrawSilent = true;

                Match matchTile;
                var currentCountInView = 0;
                ClassTiles.CountTotal = 0;
                // Per-level counts start from zero; CountTileLevel is indexed by level further
                // down.
                ClassTiles.InitializeTileCount();
                // The scanner form receives -2 for the selected levels here and again for every
                // level 0 through 21 once the overlay is ready, 0 when a level starts, running
                // counts as tiles are found, and -1 once all levels are done.
                foreach (var level in levels)
                {
                    ClassForms.formTileCacheScanner.SetLevelCount(level, -2);
                }

                // Outlines are drawn onto a clone of the overlay bitmap, which SetImage puts on
                // screen; when no clone is available nothing is scanned and control drops straight
                // to the summary.
                var clonedOverlayBitmap = ClassBitmaps.GetOverlayClone();
                if (clonedOverlayBitmap != null)
                {
                    SetImage(clonedOverlayBitmap);
                    var graphics = ClassDisplay.GetGraphics(clonedOverlayBitmap);
                    // The finally block disposes the Graphics on every exit, including each goto
                    // SCAN_EXIT taken from inside the try.
                    try
                    {
                        for (var level = 0; level < 22; level += 1)
                        {
                            ClassForms.formTileCacheScanner.SetLevelCount(level, -2);
                        }

                        foreach (var level in levels)
                        {
                            DoPendingEvents();
                            if (bTerminate)
                            {
                                goto SCAN_EXIT;
                            }

                            // Skipping levels below the scale also keeps the shift in the outline
                            // size calculation from going negative.
                            if (level < scale)
                            {
                                continue;
                            }

                            // Tiles per row at this level, 2^level; for example 8 at level 3. It
                            // is used only to mirror Y.
                            var levelCount = 1 << level;
                            ClassForms.formTileCacheScanner.SetLevelCount(level, 0);

                            // iterate tilecache files from getTiles
                            var folder = $"{tileCacheFolder}\\{level}";
                            // Tiles are looked for under the cache folder in a subfolder named by
                            // the level; a missing level folder is skipped and leaves the form's
                            // count at 0.
                            if (!Directory.Exists(folder))
                            {
                                continue;
                            }

                            ShowWait(true, $@"Scanning level {level} of {maxLevel} ... getting tile names", true, false);
                            // On success tileCacheTileList is read as this level's files; on
                            // failure the level is skipped.
                            if (!GetTileCacheTileList(folder, sourceXXX))
                            {
                                continue;
                            }

                            ProgressBarSetMaximum(tileCacheTileList.Length);

                            var tileCounter = 0;
                            foreach (var file in tileCacheTileList)
                            {
                                DoPendingEvents();
                                if (bTerminate)
                                {
                                    goto SCAN_EXIT;
                                }

                                // CountTotal counts every file examined, whether or not it parses
                                // or falls in the rectangle.
                                ClassTiles.CountTotal += 1;

                                // Progress and status updates are skipped while the form is
                                // minimized.
                                if (WindowState != FormWindowState.Minimized)
                                {
                                    ProgressBarIncrement();
                                }

                                tileCounter += 1;
                                var partialFileName = file;
                                partialFileName = partialFileName.Replace(folder, "");

                                var tileX = 0;
                                var tileY = 0;
                                // For lists over 10,000 files the status line changes every 100th
                                // file; the percentage is integer arithmetic, so 2,500 of 20,000
                                // files shows 12%.
                                if (WindowState != FormWindowState.Minimized && tileCacheTileList.Length > 10000 && tileCounter % 100 == 0)
                                {
                                    ShowWait(true, $@"Scanning {sourceXXX} level {level} to {maxLevel} tile {tileCounter:N0} of {tileCacheTileList.Length:N0} -> total tiles found {currentCountInView:N0} of {ClassTiles.CountTotal:N0} ... {100 * tileCounter / tileCacheTileList.Length}% done", true, false);
                                }

                                // parse the filename into tile coordinates
                                try
                                {
                                    // The first two digit runs separated by one non-space
                                    // character become X and Y, so a remainder such as \5\12.png
                                    // gives X 5 and Y 12. Names without that pattern are skipped.
                                    matchTile = Regex.Match(partialFileName, @"(\d+)\S(\d+)", RegexOptions.IgnoreCase);
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error0007", nameof(FormMarinePlotter), $".PlotContext_DownloadScanDeleteTiles ... Regex.Match failed: {ex.Message}");
                                    // A regex failure is logged and ends the whole scan, not just
                                    // this file.
                                    goto SCAN_EXIT;
                                }

                                if (matchTile.Success)
                                {
                                    tileX = Convert.ToInt32(matchTile.Groups[1].Value);
                                    tileY = Convert.ToInt32(matchTile.Groups[2].Value);
                                }

                                if (!matchTile.Success)
                                {
                                    continue;
                                }

                                if (bFlipY)
                                {
                                    // For flipped sources the Y index counts from the opposite
                                    // edge, so it is mirrored. For example, at level 3 (8 rows),
                                    // Y=2 becomes 5. The result is levelCount - 1 - y.
                                    tileY = levelCount - 1 - tileY; // therefore Flip the Y
                                }

                                // create a location
                                var location = ClassTiles.TileToWorldPos(tileX, tileY, level);

                                // With no selection rectangle every parsed tile is kept; otherwise
                                // the world position from TileToWorldPos must lie inside the
                                // rectangle.
                                if (TileCacheSelectionRectangle == null || TileCacheSelectionRectangle.Contains(location.lat, location.lon))
                                {
                                    // does the tile exist
                                    if (File.Exists(file))
                                    {
                                        // Screen position of the tile, taken from its latitude and
                                        // longitude.
                                        float x = GetXfromLon(location.lon);
                                        float y = GetYfromLat(location.lat);
                                        // Outline size halves for each level above the scale: with
                                        // scale 10, level 12 gives 256 >> 2 = 64 pixels. From
                                        // level 19 on, the shift reaches 9 or more and the result
                                        // would be 0, so it is held at 1.
                                        int size = 256;
                                        size >>= level - (int)scale;
                                        if (size < 1)
                                        {
                                            size = 1;
                                        }

                                        // The key pads level to two digits and X and Y to six, so
                                        // level 3, X 5, Y 2 gives 03,000005,000002; a key already
                                        // present is not added twice.
                                        string tileKey = $"{level:D2},{tileX:D6},{tileY:D6}";
                                        if (!ClassTiles.ScannedTileLocationList.ContainsKey(tileKey))
                                        {
                                            ClassTiles.ScannedTileLocationList.Add(tileKey, new ClassTileLocation(tileX, tileY, level));
                                        }

                                        // The level count rises for every existing file in range,
                                        // including one whose key was already listed.
                                        ClassTiles.CountTileLevel[level] += 1;
                                        ClassForms.formTileCacheScanner.SetLevelCount(level, ClassTiles.CountTileLevel[level]);

                                        // draw the rectangle
                                        if (x + size >= 0 && x <= W && y + size >= 0 && y <= H)
                                        {
                                            graphics.DrawRectangle(penRed4, x, y, size, size);

                                            // The displayed image is refreshed after every 200
                                            // drawn outlines rather than after each one.
                                            if (++currentCountInView % 200 == 0)
                                            {
                                                SetImage(clonedOverlayBitmap);
                                            }
                                        }
                                    }
                                }
                            }

                            if (WindowState != FormWindowState.Minimized)
                            {
                                ShowWait(true, $@"Scanned  {sourceXXX} level {level} to {maxLevel} tile {tileCounter:N0} of {tileCacheTileList.Length:N0} -> total tiles found {currentCountInView:N0} of {ClassTiles.CountTotal:N0}", true, false);
                            }
                        }

                        // A final SetImage shows the outlines drawn since the last 200-tile
                        // refresh.
                        if (currentCountInView > 0)
                        {
                            SetImage(clonedOverlayBitmap);
                        }

                        // After all levels each selected level is set to -1 in the scanner form;
                        // totalTiles here is the file count of the last list read.
                        foreach (var level in levels)
                        {
                            DoPendingEvents();
                            if (bTerminate)
                            {
                                goto SCAN_EXIT;
                            }

                            if (WindowState != FormWindowState.Minimized)
                            {
                                uint totalTiles = 0;
                                if (tileCacheTileList != null)
                                {
                                    totalTiles = (uint)tileCacheTileList.Length;
                                }

                                ShowWait(true, $@"Scanned  {sourceXXX} level {level} to {maxLevel} tile {totalTiles} of {currentCountInView:N0} -> total tiles found {ClassTiles.CountTotal:N0}", true, false);
                            }

                            ClassForms.formTileCacheScanner.SetLevelCount(level, -1);
                        }

                        if (WindowState != FormWindowState.Minimized)
                        {
                            ShowWait(true, $@"Total tiles found {ClassTiles.CountTotal:N0}", true, false);
                        }
                    }
                    finally
                    {
                        if (graphics != null)
                        {
                            graphics.Dispose();
                        }
                    }
                }
            }

            // Reached by Scan on completion, abort or a missing overlay, and by Delete or
            // DeleteBlanks when there was no prior scan list. The summary text comes from
            // ClassTiles and is marked incomplete when bTerminate is set.
            SCAN_EXIT:
            ShowWait(false);

            var msg2 = ClassTiles.GetTileCacheScanSummary();
            if (string.IsNullOrWhiteSpace(msg2))
            {
                MessageBox.Show(this, @"No tiles found in the view.", @"Tile cache scan completed.");
            }
            else if (bTerminate)
            {
                MessageBox.Show(this, @"Incomplete results - " + msg2, @"The Tile Cache Scan Aborted");
            }
            else
            {
                MessageBox.Show(this, msg2, @"The Tile Cache Scan Completed");
            }

            // Puts back the view toggles saved before the scan and ends silent drawing so normal
            // redraws resume.
            menuViewWaypoints.Checked = savePrefWpt;
            viewCoastline.Checked = savePrefEnc;
            bDrawSilent = false;
            EnableTools(true);
            ShowWait(false);
            // The abort is reported a second time after tools are enabled again.
            if (bTerminate)
            {
                MessageBox.Show(this, $@"The scan was ABORTED.", @"The Tile Cache scan did not complete");
            }

            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Returns true only for an existing file that loads as an image and passes the pixel
        /// check; a missing or unreadable file returns false, so callers keep it.
        /// </summary>
        private bool IsBlankTile(string file)
        {
            if (File.Exists(file))
            {
                try
                {
                    // The bitmap is disposed before returning, which releases the file lock that
                    // Image.FromFile holds until disposal, so the caller can delete the file.
                    // GDI+ opens the file itself, so the path is given with the system's separator.
                    using var bitmap = (Bitmap)Image.FromFile(file.Replace('\\', Path.DirectorySeparatorChar));
                    return IsBlankTile(bitmap);
                }
                catch (Exception e)
                {
                    Console.WriteLine(@"DeleteBlankTile: {0}" + "\r\n" + @"{1}", e.Message, file);
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when every 4-byte pixel has alpha 0. The step of 4 and the B, G, R, A byte
        /// order match the 32-bit ARGB format the bits are locked in. Other formats are converted to it.
        /// </summary>
        public bool IsBlankTile(Bitmap bmp)
        {
            ShouldTerminate(false);

            // Lock the bitmap's bits.
            var rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
            var bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

            // Get the address of the first line.
            var ptr = bmpData.Scan0;

            // Declare an array to hold the bytes of the bitmap.
            var bytes = Math.Abs(bmpData.Stride) * bmp.Height;
            // With 32 bits per pixel the stride is width times four, so a 256 by 256 tile needs
            // 1024 * 256 = 262,144 bytes, and the loop visits 65,536 pixels.
            var rgbValues = new byte[bytes];

            // Copy the RGB values into the array.
            Marshal.Copy(ptr, rgbValues, 0, bytes);

            try
            {
                for (var current = 0; current < rgbValues.Length; current += 4)
                {
                    if (bTerminate)
                    {
                        bmp.UnlockBits(bmpData);
                        return true;
                    }

                    var blue = rgbValues[current];
                    var green = rgbValues[current + 1];
                    var red = rgbValues[current + 2];
                    var alpha = rgbValues[current + 3];
                    // The first pixel with any opacity ends the check as not blank; a fully
                    // transparent tile runs to the end of the buffer.
                    if (alpha <= 0)
                    {
                        continue;
                    }

                    // The lock taken above is released on this return path and on each of the
                    // others.
                    bmp.UnlockBits(bmpData);
                    return false;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0008", nameof(FormMarinePlotter), $".NciCreateTile ... Copy pixels: {ex.Message}");
            }

            bmp.UnlockBits(bmpData);
            return true;
        }

        /// <summary>
        /// Downloads, or in delete mode removes, every tile of the chosen levels for one source
        /// across the whole world. Tiles are visited level by level, column by column, row by row.
        /// Downloads run on threads started by CreateTileDownloadThread and are awaited before the
        /// summary. Every exit after the settings are saved goes through SHOWTARGA, which restores
        /// them.
        /// </summary>
        public void TileCacheDownloadBasicTiles(string source, List<int> levels, string mode)
        {
            if (!ClassInternet.IsConnected)
            {
                MessageBox.Show(this, @"The Internet is not available.", @"Could not download the tiles.");
                return;
            }

            var bMulti = false; // download multi tiles per download enabled
            if (string.IsNullOrWhiteSpace(mode))
            {
                MessageBox.Show(this, "Please select the command mode as:" + "\r\n\r\n" +
                                      $"{(char)34}Missing{(char)34}, {(char)34}Update{(char)34}, {(char)34}Replace{(char)34}, or {(char)34}Delete{(char)34}.", @"Could not start the download process.");
                return;
            }

            if (string.IsNullOrWhiteSpace(source))
            {
                MessageBox.Show(this, @"Please select the image type.", @"Could not start the download process.");
                return;
            }

            if (levels.Count == 0)
            {
                MessageBox.Show(this, @"Please select the levels to download.", @"Could not start the download process.");
                return;
            }

            // These record the level, column and row reached as the loops advance; tcz starts at
            // -1 before any level.
            tcx = 0;
            tcy = 0;
            tcz = -1;

            // calc
            var totalTiles = 0;
            // Each level has 2^level by 2^level tiles, so levels 0, 1 and 2 total 1 + 4 + 16 = 21.
            // This upper bound feeds the prompt, the time estimate and the progress bar.
            foreach (var level in levels)
            {
                var dim = 1 << level;
                totalTiles += dim * dim;
            }

            ClassTiles.CountTotal = totalTiles;
            // The estimate assumes one tile per second: 21 tiles give 0.00024 days, 0.0058 hours
            // and 0.35 minutes, so 21.0 seconds is shown, while level 10 alone, 1,048,576 tiles,
            // shows 12.1 days.
            var days = totalTiles / 86400.0F; //1 day = 86400 seconds
            var hours = (24.0F * days);
            var minutes = (60.0F * hours);
            var seconds = (60.0F * minutes);
            string timespan;
            // The largest unit that reaches 1 is shown: days first, then hours, then minutes,
            // otherwise seconds.
            if (days >= 1)
            {
                timespan = $"{days:F1} days";
            }
            else if (hours >= 1 && hours < 24)
            {
                timespan = $"{hours:F1} hours";
            }
            else
            {
                if (minutes >= 1 && minutes < 59)
                {
                    timespan = $"{minutes:F1} minutes";
                }
                else
                {
                    timespan = $"{seconds:F1} seconds";
                }
            }

            // Only the exact lower-case mode delete takes the delete prompt here and the delete
            // branch in the tile loop; any other mode downloads tiles that are missing.
            if (mode == @"delete")
            {
                if (MessageBox.Show(this, $"The program will DELETE up to {totalTiles} tiles. " +
                                          $@"This might require about {timespan} to complete." + "\r\n\r\n" +
                                          @"Do you want to DELETE the tiles now?",
                    @"Verify DELETE of basic tile set", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }
            else
            {
                if (MessageBox.Show(this, $@"The program will download up to {totalTiles} tiles. " +
                                          $@"This might require about {timespan} to complete." + "\r\n\r\n" +
                                          @"Do you want to download the tiles now?",
                    @"Verify download of basic tile set", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }

            // The maximum is the full tile count; polar tiles skipped later still advance the bar,
            // because the increment comes before that test.
            ProgressBarSetMaximum(totalTiles);

            ShowWait(true, @"Downloading tiles . . . please wait");
            // Scale, the AIS/GPS timer, waypoints and coastline are saved here and restored at
            // SHOWTARGA.
            var pref = MP.GetScale(); // store user preference for scale
            var savePrefAis = timerShouldDrawAisGps.Enabled;
            var savePrefWpt = menuViewWaypoints.Checked;
            var savePrefEnc = viewCoastline.Checked;
            menuViewWaypoints.Checked = false;
            viewCoastline.Checked = false;
            timerShouldDrawAisGps.Stop();
            EnableTools(false);
            DoPendingEvents();
            ClassForms.formGPS.ClearGPS();
            ClassForms.formAIS.EnableAIS(false);
            // The abort flag is cleared and bDownloading set before events are pumped, so a cancel
            // clicked now is seen by the check below.
            ShouldTerminate(false);
            bDownloading = true;
            var summaryMessage = @"Completed:" + "\r\n";
            var individualMessage = "";
            DoPendingEvents();
            if (!bTerminate)
            {
                // Waits for downloads still running from earlier work before new ones are queued.
                WaitForPendingTileDownloads();
                var levelsMessage = "";
                var levelsWritten = 0;
                foreach (var level in levels)
                {
                    ++levelsWritten;
                    ShowWait(true, $@"Downloading tiles z={level}, {levelsWritten} of {levels.Count} levels . . .");
                    UseWaitCursor = true;
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        goto SHOWTARGA;
                    }

                    if (bMulti && level != tcz && tcz > -1)
                    {
                        continue;
                    }

                    tcz = level;

                    // Each level's tiles go under the source's tile folder in a subfolder named by
                    // the level.
                    var folder = ClassTiles.GetTileFolder(source);
                    folder += $"\\{level}";
                    if (string.IsNullOrWhiteSpace(folder))
                        // this shouldn't happen
                    {
                        continue;
                    }

                    // The level folder is created when missing; if that fails the error is logged
                    // and the run ends through SHOWTARGA.
                    if (!Directory.Exists(folder))
                    {
                        try
                        {
                            Directory.CreateDirectory(folder);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0009", nameof(FormMarinePlotter), $".TileCacheDownloadBasicTiles ... Could not create the folder: {folder}\r\n{ex.Message}");
                            EnableTools(true);
                            goto SHOWTARGA;
                        }
                    }

                    // x runs over columns and y over rows, each from 0 to 2^level - 1; at level 3
                    // that is 8 by 8 = 64 tiles.
                    for (var x = 0; x < 1 << level; x += 1)
                    {
                        DoPendingEvents();
                        if (bTerminate)
                        {
                            goto SHOWTARGA;
                        }

                        if (bMulti && x != tcx)
                        {
                            continue;
                        }

                        tcx = x;
                        for (var y = 0; y < 1 << level; y += 1)
                        {
                            DoPendingEvents();
                            if (bTerminate)
                            {
                                goto SHOWTARGA;
                            }

                            if (bMulti && y != tcy)
                            {
                                continue;
                            }

                            if (bMulti)
                            {
                                bMulti = false;
                            }

                            tcy = y;

                            ProgressBarIncrement();

                            var tilePosition = new ClassTilePosition(x, y);

                            // Above level 7, tiles whose latitude, truncated to whole degrees,
                            // lies beyond 82 north or south are skipped; 82.9 truncates to 82 and
                            // is kept, 83.2 is skipped. Lower levels are always taken whole.
                            if (level > 7)
                            {
                                var lat = (int)ClassTiles.TileToWorldPos(x, y, level).lat;
                                if (lat > 82 || lat < -82)
                                {
                                    continue;
                                }
                            }

                            // A tile whose path cannot be built is skipped.
                            var newPath = ClassTiles.TileCoordinateToPath(folder, tilePosition);

                            if (string.IsNullOrWhiteSpace(newPath))
                            {
                                continue;
                            }

                            // Delete mode removes existing files, counting successes in
                            // CountDeleted and failures in CountXXX; absent files are passed over.
                            if (mode == "delete")
                            {
                                if (File.Exists(newPath))
                                {
                                    try
                                    {
                                        File.Delete(newPath);
                                        ClassTiles.CountDeleted++;
                                    }
                                    catch (Exception)
                                    {
                                        ClassTiles.CountXXX++;
                                    }
                                }
                            }
                            else
                            {
                                // need to download the tile
                                if (File.Exists(newPath))
                                {
                                    // Download modes leave existing files alone: one only raises
                                    // CountExists, and only absent tiles get a download thread.
                                    ClassTiles.CountExists++;
                                }
                                else
                                {
                                    var tileDownloadParameters = new ClassTileDownloadParameters("", newPath,
                                        source,
                                        0f, 0f, tilePosition, level);
                                    // When a download thread cannot be created, the run goes to
                                    // SHOWTARGA at once, so the saved settings are restored and
                                    // tools are enabled again.
                                    if (!CreateTileDownloadThread(tileDownloadParameters))
                                    {
                                        goto SHOWTARGA;
                                    }
                                }
                            }
                        }
                    }

                    // A level is listed in the summary only when its loops finish; an abort jumps
                    // past this line.
                    levelsMessage += $"{level}, ";
                }

                // The trailing separator is trimmed: levels 3 and 4 give "source: 3, 4, ." which
                // becomes "source: 3, 4."
                individualMessage += $"{source}: {levelsMessage}.\r\n";
                individualMessage = individualMessage.Replace(", .", ".");
                summaryMessage += individualMessage + "\r\n";

                // Waits for the started downloads before the closing message.
                WaitForPendingTileDownloads();

                ShowWait(false);
                UseWaitCursor = false;

                // A message is shown only after an abort; a completed run ends without one.
                if (mode == "download")
                {
                    if (bTerminate)
                    {
                        MessageBox.Show(this, summaryMessage + @"Tile downloaded terminated", @"Tile Download Completed.");
                    }
                }
                else if (bTerminate)
                {
                    MessageBox.Show(this, summaryMessage + @"Tile delete terminated", @"Tile Delete terminated.");
                }
            }

            // Reached on completion, abort or failure. An abort cancels pending downloads,
            // otherwise they are awaited; then the manager form gets the pending count and each
            // saved setting is restored before a redraw.
            SHOWTARGA:
                if (bTerminate)
                {
                    TerminatePendingTileDownloads();
                }
                else
                {
                    WaitForPendingTileDownloads();
                }
                ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);
                ClassForms.formTileCacheManager.SetButtonNone(true);
                ShowBusyWait("", 0);
                MP.SetScale(pref); // restore pref
                timerShouldDrawAisGps.Enabled = savePrefAis;
                menuViewWaypoints.Checked = savePrefWpt;
                viewCoastline.Checked = savePrefEnc;
                UseWaitCursor = false;
                bDownloading = false;
                EnableTools(true);
                ShowWait(false);
                ShouldRedraw();
        }

        /// <summary>
        /// Shows the basic-tile dialog for the levels; on OK the source and mode come from the
        /// tile-cache manager form and the run starts. The dialog is disposed on return.
        /// </summary>
        public void TileCacheDownloadBasicTilesOpen()
        {
            using var myFormTileCacheWorld = new FormTileCacheDownloadBasicTiles();
            if (myFormTileCacheWorld.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            var source = ClassForms.formTileCacheManager.GetSelectedSource();
            var levels = myFormTileCacheWorld.GetSelectedLevels();

            TileCacheDownloadBasicTiles(source, levels, ClassForms.formTileCacheManager.GetDownloadMode());
        }

        /// <summary>
        /// Named location menu
        /// </summary>
        private void NamedLocations_MenuOpening(object sender, CancelEventArgs e)
        {
            // In add mode every item is shown except those whose text contains Delete; the match
            // is a substring test, so any such item is hidden.
            if (ClassForms.formNamedLocation.buttonAdd.Checked)
            {
                foreach (ToolStripItem item in contextNamedLocations.Items)
                {
                    item.Visible = true;
                    if (item.Text.Contains(@"Delete")) // do not contain, non-localized string
                    {
                        item.Visible = false;
                    }
                }

                return;
            }

            // In mark-selection mode every item is shown except those containing Add; with neither
            // button checked the items keep their current visibility.
            if (!ClassForms.formNamedLocation.buttonSelectMarks.Checked)
            {
                return;
            }

            {
                foreach (ToolStripItem item in contextNamedLocations.Items)
                {
                    item.Visible = true;
                    if (item.Text.Contains(@"Add")) // do not contain, non-localized string
                    {
                        item.Visible = false;
                    }
                }
            }
        }

        private void NamedLocation_Add(object sender, EventArgs e)
        {
            // plotMouseBD is a plot point in pixels; Y is converted to latitude and X to longitude
            // before the location is added.
            var lat = GetLatFromY(plotMouseBD.Y);
            var lon = GetLonFromX(plotMouseBD.X);
            ClassForms.formNamedLocation.AddNamedLocation(lat, lon);
        }

        private void NamedLocation_Delete(object sender, EventArgs e)
        {
            ClassForms.formNamedLocation.DeleteLocation();
        }

        private void NameLocation_MarkAll(object sender, EventArgs e)
        {
            ClassForms.formNamedLocation.MarkAllLocations();
        }

        private void PlotToolStrip_FitChartsToView(object sender, EventArgs e)
        {
            // Clears the abort flag before fitting the charts; the world fit below does not clear
            // it.
            ShouldTerminate(false);
            FitChartsToView();
        }

        private void PlotToolStrip_FitWorldToView(object sender, EventArgs e)
        {
            FitWorldToView();
        }

        /// <summary>
        /// Turns following off in the button, its image, the menu and the not-following form
        /// together. Nothing happens during an abort, during start-up or when following is already
        /// off, and errors are logged rather than thrown.
        /// </summary>
        private void DisableFollowingVessel()
        {
            try
            {
                if (bTerminate)
                {
                    return;
                }

                if (bProgramStarting == true)
                {
                    return;
                }

                if (menuDisplayFollowingVesselEnabled.Checked == true)
                {
                    plotButtonFV.Checked = false;
                    plotButtonFV.Image = bitmapImageFSOff;
                    menuDisplayFollowingVesselEnabled.Checked = false;
                    ClassForms.formNotFollowing.FollowDisabled();
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0010", nameof(FormMarinePlotter), $".DisableFollowingVessel ... {ex.Message}\r\n{ex.StackTrace}");
            }
        }
    }
}
