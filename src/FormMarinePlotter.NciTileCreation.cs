/*
 * Turns chart renders into 256-pixel map tiles on disk, lets the user edit or select tiles, and
 * outlines chart bounds on the plot overlay. A tile request runs from NciCreateTile to
 * NciCreatePngFile. NciCreateTile uses the option checked on the tile-cache form to skip the tile,
 * delete it and prune its folders, or render it. NciCreatePngFile crops the render into the shared
 * 32-bit bitmap, reduces it to an 8-bit palette image and saves it, writing nothing when the
 * pixels match the existing file or are all transparent. Tile selection walks every visible chart
 * list, and the draw methods paint onto a replaceable overlay clone. The bTerminate flag is polled
 * throughout to stop long work early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Builds the path as folder, type subfolder, then acronym with the ncvBin extension,
        /// joined by backslashes; for example "C:\Out", "Area", "DEPARE" gives
        /// "C:\Out\Area\DEPARE.ncvBin".
        /// </summary>
        private string GetBinFilePathname(string dstFolder, string type, string acronym)
        {
            return string.Format("{0}\\{1}\\{2}.ncvBin", dstFolder, type, acronym);
        }

        /// <summary>
        /// Hands out feature ids one acronym-and-type pair at a time, using the shared acronymFIDs
        /// dictionary as the counter. The first call for a pair returns 0 and stores it. Each later
        /// call increments the stored value and returns it, so ids for a pair run 0, 1, 2 and so
        /// on. Once the stored value reaches uint.MaxValue the method throws instead of wrapping.
        /// </summary>
        public uint GetNewFID(string type, string acronym)
        {
            uint fid;
            // DEPARE_FOO_BAR => DEPARE
            var i = acronym.IndexOf("DEPARE_");
            // Text in front of the prefix is kept, so "ABC_DEPARE_X" becomes "ABC_DEPARE". Every
            // DEPARE variant therefore shares one counter.
            if (i > -1) acronym = acronym.Substring(0, i + 6);

            // The type is part of the key, so the same acronym under two types keeps two separate
            // counters; for example "DEPARE-Area" and "DEPARE-Line".
            var key = string.Format("{0}-{1}", acronym, type);
            if (acronymFIDs.ContainsKey(key))
            {
                // The limit is checked before incrementing, because ++ at uint.MaxValue would wrap
                // to 0 and reissue ids that are already in use.
                if (acronymFIDs[key] < uint.MaxValue)
                {
                    fid = ++acronymFIDs[key];
                }
                else
                {
                    throw new Exception(string.Format(
                        "The number {0} of {1} objects exceeds the {2} limit.\r\n\r\n" +
                        "To fix the problem, you need to delete the new bin-files and then recreate them using fewer charts."
                        , acronymFIDs[key] + 1
                        , acronym
                        , uint.MaxValue));
                }
            }
            else
            {
                // A new key starts at 0 and stores it, so the next call for the same key returns
                // 1.
                fid = 0;
                acronymFIDs.Add(key, fid);
            }
            return fid;
        }

        /// <summary>
        /// Returns true only when NciCreatePngFile was reached and did not throw. Every skip,
        /// delete and error path returns false, including a successful delete. The values tx and ty
        /// are the tile's top-left corner in the bitmap, and a 256 by 256 region from there becomes
        /// the tile.
        /// </summary>
        private bool NciCreateTile(Bitmap bitmap, ClassTileLocation tl, float tx, float ty)
        {
            if (tl == null) return false;
            // A negative plot scale stops tile work before any folder or file is touched.
            if ((int) MP.GetScale() < 0) return false;
            var folder = ClassRegistry.GetNciTileCacheFolder();
            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0240", "FormMarinePlotter",
                        string.Format(".NciCreateTile ... Could not create the folder: {0}\r\n{1}", folder, ex.Message));
                    return false;
                }
            }

            // The tile's file path comes from the cache folder and the tile location; a blank path
            // means there is nothing to write.
            var dstFile = ClassTiles.GetNciTilePath(folder, tl);
            if (string.IsNullOrWhiteSpace(dstFile)) return false;
            if (File.Exists(dstFile))
            {
                // For an existing file, the none and create options leave it as it is. The delete
                // option removes it. With none of the three checked, control falls through and the
                // tile is rendered again over the old file.
                if (ClassForms.formNciTileCache.buttonNone.Checked) return false;
                if (ClassForms.formNciTileCache.buttonCreate.Checked) return false;
                if (ClassForms.formNciTileCache.buttonDelete.Checked)
                {
                    try
                    {
                        File.Delete(dstFile);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0241", "FormMarinePlotter",
                            string.Format(".NciCreateTiles Delete {0}\r\n{1}", ex.Message, dstFile));
                        return false;
                    }
                    // After the file is deleted, its folder and then that folder's parent are
                    // removed, each only when no file remains anywhere beneath it. Any error or
                    // leftover file stops the pruning and returns false.
                    var s = dstFile;
                    int i;
                    i = s.LastIndexOf('\\');
                    if (i < 0) return false;
                    s = s.Substring(0, i);
                    string[] l;
                    try
                    {
                        // GetFiles with AllDirectories counts only files, so a folder holding
                        // nothing but empty subfolders passes this check. The non-recursive
                        // Directory.Delete below then fails and logs Error0243.
                        l = Directory.GetFiles(s, "*.*", SearchOption.AllDirectories);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0242", "FormMarinePlotter",
                            string.Format(".NciCreateTile X-folders ... {0}\r\n{1}", ex.Message, s));
                        return false;
                    }

                    if (l.Length != 0) return false;
                    try
                    {
                        Directory.Delete(s);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0243", "FormMarinePlotter",
                            string.Format(".NciCreateTile[X] ... {0}\r\n{1}", ex.Message, s));
                        return false;
                    }

                    // Moves one level up from the folder just deleted, taking the text before the
                    // last backslash.
                    if ((i = s.LastIndexOf('\\')) < 0) return false;
                    s = s.Substring(0, i);
                    try
                    {
                        l = Directory.GetFiles(s, "*.*", SearchOption.AllDirectories);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0244", "FormMarinePlotter",
                            string.Format(".NciCreateTile Z-folders ... {0}\r\n{1}", ex.Message, s));
                        return false;
                    }

                    if (l.Length != 0) return false;
                    try
                    {
                        Directory.Delete(s);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0245", "FormMarinePlotter",
                            string.Format(".NciCreateTile[Z] ... {0}\r\n{1}", ex.Message, s));
                        return false;
                    }

                    // The delete option never renders a tile, so this path reports false even
                    // after the folders were pruned.
                    return false;
                }
            }
            else
            {if (ClassForms.formNciTileCache.buttonDelete.Checked) return false;}

            if (bTerminate) return false;
            // Only the top-left corner is checked against the plot size W by H, so the 256-pixel
            // square may still extend past the right or bottom edge.
            if (tx < 0 || tx >= W || ty < 0 || ty >= H) return false;

            try
            {
                var rec = new RectangleF(tx, ty, 256, 256);
                NciCreatePngFile(bitmap, rec, dstFile);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0246", "FormMarinePlotter",
                    string.Format(".ThreadCreatePngFile ... {0}\r\n{1}", dstFile, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the tile editor for one tile location, reusing a single editor instance. When the
        /// background menu option is checked, the 256-pixel screen area where the tile is plotted
        /// is captured and handed to the editor. For a missing tile the editor is shown first, and
        /// the user is then asked whether to create the tile.
        /// </summary>
        public void NciEditTile(ClassTileLocation tl)
        {
            if (formNciTileEditor == null) formNciTileEditor = new FormNciTileEditor();

            var dstFile = ClassTiles.GetNciTilePath(ClassRegistry.GetNciTileCacheFolder(), tl);
            // The tile's world position is converted to plot pixels below and used as the captured
            // square's top-left corner.
            var loc = ClassTiles.TileToWorldPos(tl.X, tl.Y, tl.Z);

            Bitmap bitmap = null;
            if (menuNciSelectAndEditTileWithBackground.Checked)
            {
                var ctrlX = (int) GetXfromLon(loc.lon);
                var ctrlY = (int) GetYfromLat(loc.lat);
                // The whole square must lie inside the plot. For example, ctrlX 900 with W 1000
                // gives 900 + 256 = 1156 > 1000, so the user is told to re-centre and nothing
                // opens.
                if (ctrlX < 0 || ctrlX + 256 > W || ctrlY < 0 || ctrlY + 256 > H)
                {
                    MessageBox.Show(this
                        , "To edit the partially plotted tile location, re-center the image so the whole tile is in the plot window."
                        , "Could not select the NCI tile");
                    return;
                }

                // CopyFromScreen works in screen coordinates, so the plot-relative corner is
                // converted first.
                var pt = plot.PointToScreen(new Point(ctrlX, ctrlY));
                var rec = new Rectangle(pt, new Size(256, 256));

                var colorBackGround = formNciTileEditor.GetSelectedBackGroundColor();
                // The bitmap is filled with the editor's chosen background colour before the
                // screen copy is drawn into it.
                bitmap = new Bitmap(256, 256, PixelFormat.Format32bppArgb);
                using (var G = Graphics.FromImage(bitmap))
                {
                    using (Brush brush = new SolidBrush(colorBackGround))
                    {
                        G.FillRectangle(brush, 0, 0, 256, 256);
                    }

                    Cursor.Hide();
                    G.CopyFromScreen(rec.X, rec.Y, 0, 0, rec.Size, CopyPixelOperation.SourceCopy);
                    Cursor.Show();
                }
            }

            // For a tile that already exists, the captured bitmap is passed only when the
            // background option is on; otherwise the editor gets null.
            if (File.Exists(dstFile))
            {
                if (menuNciSelectAndEditTileWithBackground.Checked)
                    formNciTileEditor.SetTilePath(dstFile, bitmap);
                else
                    formNciTileEditor.SetTilePath(dstFile, null);
                formNciTileEditor.Show();
                return;
            }

            formNciTileEditor.SetTilePath(dstFile, bitmap);
            formNciTileEditor.Show();

            // The file is checked again after the editor is shown. Only when it is still missing
            // is the user asked, and answering No closes the editor.
            if (File.Exists(dstFile)) return;
            var ss = "Nci tile not found.\r\n\r\n" +
                     $"{dstFile}\r\n\r\n" +
                     "Do you want to create a new tile now?";
            if (MessageBox.Show(this, ss, "Could not load the NCI tile",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                formNciTileEditor.Close();
            }
        }

        /// <summary>
        /// Matches ShowBusyWait's parameters so the method can re-invoke itself through
        /// Control.Invoke.
        /// </summary>
        delegate void ShowDeleteBusyWaitDelegate(string text, int i);

        /// <summary>
        /// Updates the busy label from any thread. A positive i shows the text followed by the
        /// number, so "BUSY[D]" and 3 give "BUSY[D] 3". Non-blank text with i at 0 or below shows
        /// the text alone. Blank text with no count hides the label. Calls from other threads are
        /// sent through Invoke, which blocks the caller until the UI thread has run them.
        /// </summary>
        private void ShowBusyWait(string text, int i = 0)
        {
            if (IsDisposed || labelBusyWait.IsDisposed) return;

            // The form is asked, not the label: under Mono a hidden label without a window
            // answers false on any thread, and a worker thread would then create its window.
            if (InvokeRequired)
            {
                // The form can be disposed between the first check and here, so disposal is tested
                // again before Invoke.
                if (!IsDisposed)
                {
                    var D = new ShowDeleteBusyWaitDelegate(ShowBusyWait);
                    Invoke(D, text, i);
                }

                return;
            }

            if (i > 0)
            {
                labelBusyWait.Text = string.Format("{0} {1}", text, i);
                labelBusyWait.Show();
                return;
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                labelBusyWait.Text = text;
                labelBusyWait.Show();
                return;
            }

            labelBusyWait.Hide();
        }

        /// <summary>
        /// Crops tileRectangle from the render into the shared 32-bit bitmap and then maps each
        /// pixel to a palette index in the shared 8-bit bitmap. Index 2 is transparent, index 3 is
        /// no-data, and new colours take 4 upward. A colour that would need index 256 or higher is
        /// drawn in the no-data colour. The file is written only when some pixel is opaque and the
        /// result differs from the existing file. Errors inside are logged rather than thrown back
        /// to NciCreateTile.
        /// </summary>
        private void NciCreatePngFile(Bitmap bitmap, RectangleF tileRectangle, string dstFile)
        {
            if (bTerminate)
                return;
            // bmp08 and bmp32 are fields created on the first call and reused afterwards. Because
            // every call draws into these same bitmaps, one call has to finish before the next
            // starts.
            if (bmp08 == null)
                bmp08 = new Bitmap(256, 256, PixelFormat.Format8bppIndexed);
            if (bmp32 == null)
                bmp32 = new Bitmap(256, 256, PixelFormat.Format32bppArgb);

            try
            {
                try
                {
                    using (var G = ClassDisplay.GetGraphics(bmp32))
                    {
                        // Clearing to the transparent colour means any part of the square outside
                        // the source ends up counted as transparent later.
                        G.Clear(ClassColors.Colors.GetColor("TRNSP"));
                        try
                        {
                            // Copies the source region to the bitmap's 0,0 corner at pixel scale,
                            // so tileRectangle's X and Y choose which part of the render becomes
                            // the tile.
                            G.DrawImage(bitmap, 0, 0, tileRectangle, GraphicsUnit.Pixel);
                        }
                        catch (Exception ex)
                        {
                            var ss = ex.Message;
                            ClassErrors.Write("Error0247", "FormMarinePlotter",
                                string.Format(".ThreadCreatePngFile ... bitmap {0}\r\n{1}", dstFile, ss));
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var ss = ex.Message;
                    ClassErrors.Write("Error0248", "FormMarinePlotter",
                        string.Format(".ThreadCreatePngFile ... {0}\r\n{1}", dstFile, ss));
                    return;
                }

                // A tile identical to the file already on disk is not rewritten. The loaded image
                // is disposed before any delete below, because Image.FromFile keeps the file open
                // until disposal.
                if (File.Exists(dstFile))
                {
                    // GDI+ opens the file itself, so the path is given with the system's separator.
                    using (var bmp = (Bitmap) Image.FromFile(dstFile.Replace('\\', Path.DirectorySeparatorChar)))
                    {
                        var b = ClassBitmaps.CompareBitmaps(bmp32, bmp);
                        if (b)
                            return;
                    }
                }


                var allTransparent = true;
                // bmp32 stays locked from here until the L0 label; every jump to L0 passes through
                // the unlock.
                var data32 = bmp32.LockBits(new Rectangle(0, 0, 256, 256), ImageLockMode.ReadOnly,
                    PixelFormat.Format32bppArgb);
                var scan32 = data32.Scan0;
                var size = Math.Abs(data32.Stride) * bmp32.Height;
                var bytes32 = new byte[size];
                // Format32bppArgb stores each pixel in memory as blue, green, red, alpha, which is
                // the byte order the loop reads.
                Marshal.Copy(scan32, bytes32, 0, size);

                var dictionaryIndex = new Dictionary<Color, int>();
                var colorNoData = ClassColors.Colors.GetColor("NODTA");
                var colorTransparent = ClassColors.Colors.GetColor("TRNSP");
                // cc holds the next free palette index and k holds the index of the pixel just
                // mapped. Transparent takes 2 and no-data takes 3, so the first new colour gets 4,
                // while indices 0 and 1 stay unused.
                var cc = 2;
                var k = 0;
                dictionaryIndex.Add(colorTransparent, cc++);
                dictionaryIndex.Add(colorNoData, cc++);


                var bmpData08 = bmp08.LockBits(new Rectangle(0, 0, 256, 256), ImageLockMode.WriteOnly,
                    PixelFormat.Format8bppIndexed);
                var scan08 = bmpData08.Scan0;
                size = Math.Abs(bmpData08.Stride) * bmp08.Height;
                var bytes08 = new byte[size];
                int numOverflowColors = 0;
                try
                {
                    // i32 steps four bytes and i08 one byte per pixel. At 256 pixels wide the
                    // strides are 1024 and 256 with no padding, so the arrays line up row by row;
                    // for example, row 1, column 0 is i32 = 1024 and i08 = 256.
                    for (int i32 = 0, i08 = 0; i32 < bytes32.Length; i32 += 4, i08++)
                    {
                        if (bTerminate) break;
                        var b = bytes32[i32 + 0];
                        var g = bytes32[i32 + 1];
                        var r = bytes32[i32 + 2];
                        var a = bytes32[i32 + 3];
                        // Partial alpha is forced to full, so a pixel with alpha 128 keeps its
                        // colour at full opacity; only alpha 0 counts as transparent.
                        if (0 < a && a < 255) a = 255;
                        Color clr;
                        if (a == 0)
                            clr = colorTransparent;
                        else
                        {
                            var c = Color.FromArgb(a, r, g, b);
                            // An opaque pixel equal to the transparent colour is still treated as
                            // transparent and does not clear allTransparent.
                            if (c == colorTransparent)
                            {
                                clr = colorTransparent;
                            }
                            else
                            {
                                clr = c;
                                allTransparent = false;
                            }
                        }

                        if (dictionaryIndex.ContainsKey(clr))
                            k = dictionaryIndex[clr];
                        else
                        {
                            // The nth new colour gets index 3 + n, so the 253rd new colour
                            // receives 256. Past that, colours are still added to the dictionary
                            // with indices of 256 and above, and they fall through to the no-data
                            // mapping below.
                            if (k < 256) dictionaryIndex.Add(clr, k = cc++);
                        }

                        if (k < 256)
                        {
                            bytes08[i08] = (byte) k;
                            continue;
                        }

                        // Each pixel whose colour has no index below 256 is written as the no-data
                        // index and counted.
                        k = dictionaryIndex[colorNoData];
                        numOverflowColors++;
                        bytes08[i08] = (byte) k;
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0249", "FormMarinePlotter",
                        string.Format(".NciCreateTile ... Copy pixels: {0}", ex.Message));
                }

                // The 8-bit bitmap is unlocked here, before its palette is replaced and it is
                // saved.
                Marshal.Copy(bytes08, 0, scan08, size);
                bmp08.UnlockBits(bmpData08);


                // A fully transparent tile is never written, and any file already at that path is
                // left in place.
                if (!allTransparent && !bTerminate)
                {
                    if (numOverflowColors > 0)
                    {
                        ClassErrors.Log("Error0250", string.Format("Color overflows {0} in {1}", numOverflowColors, dstFile));
                    }

                    var ss = dstFile;
                    int i;
                    // The path must contain a backslash; without one, no folder is made and
                    // nothing is saved.
                    if ((i = ss.LastIndexOf('\\')) > -1)
                    {
                        ss = ss.Substring(0, i);
                        if (!Directory.Exists(ss))
                        {
                            try
                            {
                                Directory.CreateDirectory(ss);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error0251", "FormMarinePlotter",
                                    string.Format(".ThreadCreatePngFile ... Could not create the folder {0}\r\nFile: {1}",
                                        ex.Message, dstFile));
                                goto L0;
                            }
                        }

                        // The old file is deleted before saving, with up to 10000 attempts. Each
                        // attempt yields the thread and processes pending events, and from the
                        // second attempt on the busy label shows the attempt count. The loop ends
                        // on success, on bTerminate, or when the file has disappeared. An
                        // exception left by the last attempt made is logged, and the save is
                        // skipped.
                        if (File.Exists(dstFile))
                        {
                            Exception exceptionDelete = null;
                            for (i = 0; i < 10000; i++)
                            {
                                if (bTerminate || !File.Exists(dstFile)) break;
                                if (i > 0) ShowBusyWait("BUSY[D]", i);
                                {
                                    exceptionDelete = null;
                                    Thread.Sleep(0);
                                    DoPendingEvents();
                                    try
                                    {
                                        File.Delete(dstFile);
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        exceptionDelete = ex;
                                    }
                                }
                            }

                            Thread.Sleep(0);
                            DoPendingEvents();
                            ShowBusyWait("");
                            // i counts failed attempts; a delete that succeeds on the third try
                            // leaves i at 2. maxDeleteWait keeps the highest such count seen and
                            // prints it when it rises.
                            if (maxDeleteWait < i)
                            {
                                Console.WriteLine("Max delete wait {0}", i);
                                maxDeleteWait = i;
                            }

                            if (exceptionDelete != null)
                            {
                                var ex = exceptionDelete;
                                ClassErrors.Write("Error0252", "FormMarinePlotter",
                                    string.Format(".NciCreateTile {0}\r\n{1}", ex.Message, dstFile));
                                goto L0;
                            }
                        }

                        try
                        {
                            // Image.Palette returns a copy, so edits to pl take effect only when
                            // it is assigned back after the loop.
                            var pl = bmp08.Palette;
                            try
                            {
                                // Every entry starts as transparent black, so unused indices such
                                // as 0 and 1, and any beyond the highest colour, render
                                // transparent.
                                for (int j = 0; j < 256; j++)
                                    pl.Entries[j] = Color.FromArgb(0, 0, 0, 0);
                                var b = true;
                                foreach (var c in dictionaryIndex.Keys)
                                {
                                    if (bTerminate) goto L0;
                                    var x = dictionaryIndex[c];
                                    if (x < 256)
                                        pl.Entries[x] = c;
                                    else
                                    {
                                        // Only the first colour indexed past 255 is reported,
                                        // however many there are.
                                        if (b)
                                        {
                                            ClassErrors.Write("Error0253", "FormMarinePlotter",
                                                ".NciCreateTile ... Palette color index exceeds 256 limit.");
                                            b = false;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error0254", "FormMarinePlotter",
                                    string.Format(".NciCreateTile ... create color palette: {0}", ex.Message));
                            }

                            bmp08.Palette = pl;
                            try
                            {
                                // GDI+ opens the file itself, so the path is given with the system's
                                // separator.
                                bmp08.Save(dstFile.Replace('\\', Path.DirectorySeparatorChar));
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error0255", "FormMarinePlotter",
                                    string.Format(".NciCreateTile ... Fail to save bmp8 tile, {0}\r\nFile: {1}", ex.Message,
                                        dstFile));
                                goto L0;
                            }
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0256", "FormMarinePlotter",
                                string.Format(".NciCreateTile ... Could not save the NCI tile: {0}\r\n{1}", dstFile,
                                    ex.Message));
                        }
                    }
                }

                // Every goto in this method lands here so that bmp32 is unlocked.
                L0:
                bmp32.UnlockBits(data32);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0257", "FormMarinePlotter",
                    string.Format(".ThreadCreatePngFile ... {0}\r\n{1}", dstFile, ex.Message));
            }
        }


        /// <summary>
        /// Replaces the overlay clone with a fresh copy and disposes the old one; a null list only
        /// refreshes the clone. Each rectangle is drawn from its west and north corner, with an
        /// absolute width and height of at least 1 pixel. For example, West at x 100 and East at x
        /// 140 give a width of 40. The image is set after every rectangle so progress shows, and
        /// pending events are processed so bTerminate can stop the loop.
        /// </summary>
        public void NciDrawChartRectangles(List<ClassRectangleLatLon> chartRectangles = null)
        {
            if (bmpOverlayClone != null) bmpOverlayClone.Dispose();
            bmpOverlayClone = ClassBitmaps.GetOverlayClone();
            if (bmpOverlayClone == null) return;


            if (chartRectangles == null) return;
            using (var G = ClassDisplay.GetGraphics(bmpOverlayClone))
            {
                foreach (var R in chartRectangles)
                {
                    DoPendingEvents();
                    if (bTerminate) return;
                    var x0 = GetXfromLon(R.West);
                    var y0 = GetYfromLat(R.North);
                    var x1 = GetXfromLon(R.East);
                    var y1 = GetYfromLat(R.South);
                    var wd = Math.Abs(x1 - x0);
                    var ht = Math.Abs(y1 - y0);
                    if (wd < 1) wd = 1;
                    if (ht < 1) ht = 1;
                    G.FillRectangle(brushA100Green, x0, y0, wd, ht);
                    G.DrawRectangle(Pens.Red, x0, y0, wd, ht);

                    try
                    {
                        SetImage(bmpOverlayClone);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        public void NciDrawChartRectangle(ClassRectangleLatLon R)
        {
            // Adds one rectangle to the existing clone without replacing it, so the clone must
            // already exist from an earlier full draw; otherwise nothing happens. The size rules
            // are the same as in the list version, and errors from SetImage are ignored.
            if (bmpOverlayClone == null) return;
            using (var G = ClassDisplay.GetGraphics(bmpOverlayClone))
            {
                var x0 = GetXfromLon(R.West);
                var y0 = GetYfromLat(R.North);
                var x1 = GetXfromLon(R.East);
                var y1 = GetYfromLat(R.South);
                var wd = Math.Abs(x1 - x0);
                var ht = Math.Abs(y1 - y0);
                if (wd < 1) wd = 1;
                if (ht < 1) ht = 1;
                G.FillRectangle(brushA100Green, x0, y0, wd, ht);
                G.DrawRectangle(Pens.Red, x0, y0, wd, ht);
            }

            try
            {
                SetImage(bmpOverlayClone, true);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Selects the level-20 tiles covered by every visible ENC, MCG, RNC and IMG chart, one
        /// list at a time. Progress shows the count of visible charts processed against the full
        /// list size, hidden charts included, so 3 visible charts out of 10 end at "3 of 10". Any
        /// exception stops the remaining charts and is logged.
        /// </summary>
        public void NcvSelectChartTileLocations(bool showProgress = true)
        {
            const int level = 20;
            var num = 0;
            try
            {
                if (ClassENC.EncList.Count > 0)
                {
                    num = 0;
                    foreach (var enc in ClassENC.EncList)
                        if (enc.visible)
                        {
                            if (showProgress)
                                SetTileProcessingCount(string.Format("Processing {0} of {1} ENCs ... ", ++num,
                                    ClassENC.EncList.Count));
                            var R = enc.GetChartRectangle();
                            if (R == null) continue;
                            var north = R.North;
                            var south = R.South;
                            var west = R.West;
                            var east = R.East;
                            // For bounds that cross east of 180, the part from west to 180 is
                            // selected first. The bounds are then shifted west by 360 and the west
                            // side is clamped. For example, west 170 and east 190 select 170..180,
                            // then become -190 and -170, and west is clamped to -180, giving
                            // -180..-170.
                            if (east > 180)
                            {
                                if (west < 180)
                                    SelectTileRangeAt(level, north, west, south, 180);
                                east -= 360;
                                west -= 360;
                            }

                            // After clamping, bounds lying wholly beyond a pole or outside
                            // -180..180 are skipped.
                            if (west < -180) west = -180;
                            if (east > 180 && west > 180) continue;
                            if (north <= -90) continue;
                            if (south >= 90) continue;
                            if (west >= 180) continue;
                            if (east <= -180) continue;
                            R = new ClassRectangleLatLon(north, west, south, east);
                            SelectTileRangeAt(level, R.North, R.West, R.South, R.East);
                            ShouldDrawNewOverlay();
                        }
                }

                if (ClassMCG.McgList.Count > 0)
                {
                    num = 0;
                    foreach (var mcg in ClassMCG.McgList)
                        if (mcg.Visible)
                        {
                            if (showProgress)
                                SetTileProcessingCount(string.Format("Processing {0} of {1} MCGs ... ", ++num,
                                    ClassMCG.McgList.Count));
                            var R = mcg.coverage;
                            if (R == null) continue;
                            var north = R.North;
                            var south = R.South;
                            var west = R.West;
                            var east = R.East;
                            // Bounds crossing 180 are split and shifted the same way as for ENCs.
                            if (east > 180)
                            {
                                if (west < 180)
                                    SelectTileRangeAt(level, north, west, south, 180);
                                east -= 360;
                                west -= 360;
                            }

                            if (west < -180) west = -180;
                            if (east > 180 && west > 180) continue;
                            if (north <= -90) continue;
                            if (south >= 90) continue;
                            if (west >= 180) continue;
                            if (east <= -180) continue;
                            R = new ClassRectangleLatLon(north, west, south, east);
                            SelectTileRangeAt(level, R.North, R.West, R.South, R.East);
                            ShouldDrawNewOverlay();
                        }
                }

                if (ClassRNC.RncList.Count > 0)
                {
                    num = 0;
                    foreach (var rnc in ClassRNC.RncList)
                        if (rnc.visible)
                        {
                            if (showProgress)
                                SetTileProcessingCount(string.Format("Processing {0} of {1} RNCs ... ", ++num,
                                    ClassRNC.RncList.Count));
                            var R = rnc.boundary;
                            if (R == null) continue;
                            var north = R.North;
                            var south = R.South;
                            var west = R.West;
                            var east = R.East;
                            // Bounds crossing 180 are split and shifted the same way as for ENCs.
                            if (east > 180)
                            {
                                if (west < 180)
                                    SelectTileRangeAt(level, north, west, south, 180);
                                east -= 360;
                                west -= 360;
                            }

                            if (west < -180) west = -180;
                            if (east > 180 && west > 180) continue;
                            if (north <= -90) continue;
                            if (south >= 90) continue;
                            if (west >= 180) continue;
                            if (east <= -180) continue;
                            R = new ClassRectangleLatLon(north, west, south, east);
                            SelectTileRangeAt(level, R.North, R.West, R.South, R.East);
                            ShouldDrawNewOverlay();
                        }
                }

                if (ClassIMG.ImgList.Count > 0)
                {
                    num = 0;
                    foreach (var img in ClassIMG.ImgList)
                        if (img.visible)
                        {
                            if (showProgress)
                                SetTileProcessingCount(string.Format("Processing {0} of {1} IMGs ... ", ++num,
                                    ClassIMG.ImgList.Count));
                            var R = img.boundary;
                            if (R == null) continue;
                            var north = R.North;
                            var south = R.South;
                            var west = R.West;
                            var east = R.East;
                            if (east > 180)
                            {
                                if (west < 180)
                                    SelectTileRangeAt(level, north, west, south, 180);
                                east -= 360;
                                west -= 360;
                            }

                            // Unlike the other lists, an IMG west edge is clamped just inside
                            // -180, and the skip test uses a threshold slightly below 180.
                            if (west < -180) west = -179.999999;
                            if (east > 180 && west > 179.99999) continue;
                            if (north <= -90) continue;
                            if (south >= 90) continue;
                            if (west >= 180) continue;
                            if (east <= -180) continue;

                            R = new ClassRectangleLatLon(north, west, south, east);
                            SelectTileRangeAt(level, R.North, R.West, R.South, R.East);
                            ShouldDrawNewOverlay();
                        }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0258", "FormMarinePlotter",
                    string.Format(".NcvSelectChartTileLocations ... {0}", ex.Message));
            }
        }

        /// <summary>
        /// Selects the tiles of the given level that the bounds cover.
        /// </summary>
        private static void SelectTileRangeAt(int level, double north, double west, double south, double east)
        {
            // The level and both corners are stored on ClassTiles before SelectTileRange runs: the
            // north-west corner goes in the first position and the south-east in the second.
            ClassTiles.tileRangeZ = level;
            ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(north, west, level, false);
            ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(south, east, level, false);
            ClassTiles.SelectTileRange();
        }

        // ReSharper disable once InconsistentNaming
        public void NcvSelectTileLocations(bool value)
        {
            // Turning selection on gives the plot the tile-selection context menu, and turning it
            // off restores the normal one; the overlay is redrawn either way.
            ShouldTerminate(false);
            if (value)
            {
                plot.ContextMenuStrip = contextNcvTileSelect;
                ShouldDrawNewOverlay();
            }
            else
            {
                plot.ContextMenuStrip = contextMenuStrip;
                ShouldDrawNewOverlay();
            }
        }

        // ReSharper disable once InconsistentNaming
        public void NcvSelectEditLocation(bool value)
        {
            // Turning editing on gives the plot the tile-edit context menu, and turning it off
            // restores the normal one; the overlay is redrawn either way.
            ShouldTerminate(false);
            if (value)
            {
                plot.ContextMenuStrip = contextNcvTileEdit;
                ShouldDrawNewOverlay();
            }
            else
            {
                plot.ContextMenuStrip = contextMenuStrip;
                ShouldDrawNewOverlay();
            }
        }


        /// <summary>
        /// Same steps as NciDrawChartRectangles. The clone is replaced, a null list stops after the
        /// refresh, each rectangle is at least 1 pixel in size, and the image is set after every
        /// rectangle.
        /// </summary>
        public void NcvDrawChartRectangles(List<ClassRectangleLatLon> chartRectangles = null)
        {
            if (bmpOverlayClone != null) bmpOverlayClone.Dispose();
            bmpOverlayClone = ClassBitmaps.GetOverlayClone();
            if (bmpOverlayClone == null) return;


            if (chartRectangles == null) return;
            using (var G = ClassDisplay.GetGraphics(bmpOverlayClone))
            {
                foreach (var R in chartRectangles)
                {
                    DoPendingEvents();
                    if (bTerminate) return;
                    var x0 = GetXfromLon(R.West);
                    var y0 = GetYfromLat(R.North);
                    var x1 = GetXfromLon(R.East);
                    var y1 = GetYfromLat(R.South);
                    var wd = Math.Abs(x1 - x0);
                    var ht = Math.Abs(y1 - y0);
                    if (wd < 1) wd = 1;
                    if (ht < 1) ht = 1;
                    G.FillRectangle(brushA100Green, x0, y0, wd, ht);
                    G.DrawRectangle(Pens.Red, x0, y0, wd, ht);

                    try
                    {
                        SetImage(bmpOverlayClone);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        public void NcvDrawChartRectangle(ClassRectangleLatLon R)
        {
            // Draws onto the current clone without recreating it and does nothing when no clone
            // exists; errors from SetImage are ignored.
            if (bmpOverlayClone == null) return;
            using (var G = ClassDisplay.GetGraphics(bmpOverlayClone))
            {
                var x0 = GetXfromLon(R.West);
                var y0 = GetYfromLat(R.North);
                var x1 = GetXfromLon(R.East);
                var y1 = GetYfromLat(R.South);
                var wd = Math.Abs(x1 - x0);
                var ht = Math.Abs(y1 - y0);
                if (wd < 1) wd = 1;
                if (ht < 1) ht = 1;
                G.FillRectangle(brushA100Green, x0, y0, wd, ht);
                G.DrawRectangle(Pens.Red, x0, y0, wd, ht);
            }

            try
            {
                SetImage(bmpOverlayClone, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
