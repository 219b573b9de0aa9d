/*
 * Decodes the run-length compressed raster of a chart file into an 8-bit indexed bitmap. ReadKAP
 * copies the header values gathered in the ClassRncData it is given into the public bsb fields and
 * checks size and memory. It then locks a new bitmap and opens the file at data.rPos, where the
 * header's CTRL-Z should be. If that byte is not CTRL-Z, it scans from the start of the file for
 * the first one. GetRow is then called once per image row, and each decoded row of colour indexes
 * is copied into the locked bitmap in file order. The loop can end early on a decode failure, a
 * read error or bTerminate, and the partly filled bitmap is still returned.
 */
namespace MarinePlotter
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.IO;
    using static ClassForms;

    /// <summary>
    /// Holds the header values of the chart most recently passed to ReadKAP in public fields,
    /// filled before any pixel is decoded.
    /// </summary>
    public class ClassKapReader
    {
        public string bsbUnits = "";       // Depth unit FATHOMS or METERS
        /// <summary>
        /// Number of colour bits in each run byte; GetRow splits every byte with it, and it must
        /// lie in 0..7 to index Masks.
        /// </summary>
        public byte bsbBPP;
        public string bsbName = "";
        public double bsbVersion;
        public int bsbWidth;               // Chart width in pixels
        public int bsbHeight;              // Chart height in pixels
        public uint bsbScale;              // Chart scale: 1:bsbScale
        public double bsbXres;               // Easting resolution meters/pixel
        public double bsbYres;               // Northing Resolution meters/pixel
        public string readMsg = "";
        /// <summary>
        /// Indexed by bits per pixel, keeps the run-length bits left below the colour bits in the
        /// low seven bits of a run byte, e.g. depth 4 leaves three run bits, mask 0x07.
        /// </summary>
        static readonly Byte[] Masks = { 0x00, 0x3f, 0x1f, 0x0f, 0x07, 0x03, 0x01, 0x00 };
        /// <summary>
        /// Marker ending the text header, just before the raster data.
        /// </summary>
        private const char H1A = (char)0x1A;
        private const char H80 = (char)0x80;
        private const char H7F = (char)0x7f;

        // Reads an RNC-file
        public Bitmap ReadKAP(string fName, ClassRncData data, ref bool bTerminate)
        {
            // A zero image start means no raster start was recorded for this file, so nothing is
            // read.
            if (data.rPos == 0U)
            {
                ClassErrors.Write("Error1861", "ClassKapReader", ".ReadKAP ... the image start data.rPos is 0.");
                return null;
            }

            int i, j;
            uint rPos;
            Bitmap bitmap;
            uint size;
            Rectangle rect;
            BitmapData imageData;
            Byte[] row, rowData;

            try
            {
                GetBitmapData(data);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1862", "ClassKapReader", ".GetBitmapData ... " + ex.Message + "\r\n" + fName);
                return null;
            }

            // rPos may be replaced by the scan below; data.rPos itself is not changed.
            rPos = data.rPos;       // Start position of raster image data
            bsbWidth = data.bmW;
            bsbHeight = data.bmH;

            if ((bsbWidth < 1) || (bsbHeight < 1))
            {
                return null;
            }

            bitmap = null;

            // One byte per pixel, e.g. 1000 x 800 needs 800000 bytes.
            size = (uint)bsbWidth * (uint)bsbHeight;
            if (!ClassMemory.AreBytesAvailable(size))
            {
                ClassMemory.Error("ClassKapReader", size);
                return null;
            }

            try
            {
                bitmap = new Bitmap(bsbWidth, bsbHeight, PixelFormat.Format8bppIndexed);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1863", "ClassKapReader", string.Format(".ReadKAP ... could not create a bitmap[{0},{1}]: {2}\r\n{3}", bsbWidth, bsbHeight, ex.Message, fName));
                bitmap?.Dispose();
                return null;
            }

            if (bitmap == null)
            {
                ClassErrors.Write("Error1864", "ClassKapReader", string.Format(".ReadKAP ... could not create a bitmap[{0},{1}]\r\n{2}", bsbWidth, bsbHeight, fName));
                return null;
            }

            rect = new Rectangle(0, 0, bsbWidth, bsbHeight);
            // Every return after this point unlocks the bits first.
            imageData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
            row = new byte[bsbWidth];
            // Example: a width of 100 gives a stride of 100 and a 128-byte buffer; only bsbWidth
            // bytes are copied per row, so the extra bytes never reach the bitmap.
            rowData = new byte[(int)Math.Ceiling(imageData.Stride / 32.0) * 32]; //stride is DWORD aligned

            // Set up progressbar
            formMarinePlotter.ProgressBarSetMaximum(bsbHeight / 10);
            formMarinePlotter.ProgressBarShow(true);

            try
            {
                using (FileStream fs = File.OpenRead(fName))
                {
                    // Points at the first scan line and is advanced by one stride after each row.
                    IntPtr row0 = imageData.Scan0;

                    // Read raster data
                    if (Image.GetPixelFormatSize(bitmap.PixelFormat) == 8)
                    {
                        bool foundHeader2 = false;
                        try
                        {
                            // If the start lies at or past the end of the file, neither check runs
                            // and foundHeader2 stays false.
                            if (rPos < fs.Length)
                            {
                                // Start reading data at rPos
                                fs.Seek(rPos, SeekOrigin.Begin);

                                // Read the byte at rPos to check for CTRL-Z = end of header.
                                if ((fs.ReadByte() == H1A) && (data.rPos == rPos))
                                {
                                    foundHeader2 = true;
                                }
                                else
                                {
                                    // Error: No CTRL-Z found !
                                    // Possibility that the CRC is corrupt. 
                                    // The program will look for the end of header CTRL-Z found from the beginning of the file.
                                    // Search again for the Header2 CTRL-Z
                                    fs.Seek(rPos = 0, SeekOrigin.Begin);
                                    // On a match rPos holds the offset of the CTRL-Z while the
                                    // stream sits one byte past it, which the increment below
                                    // evens out; with no match rPos ends equal to the file length.
                                    for (; rPos < fs.Length; rPos++)
                                    {
                                        if (fs.ReadByte() == H1A)    // <ctrl-Z>
                                        {
                                            foundHeader2 = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error1865", "ClassKapReader", ".ReadBsb skip header ... " + ex.Message + "\r\n" + fName);
                            bitmap.UnlockBits(imageData);
                            bitmap.Dispose();
                            return null;
                        }

                        // A missing marker is only logged; decoding still proceeds and stops at
                        // the first row whose read runs past end of file.
                        if (!foundHeader2)
                        {
                            ClassErrors.Write("Error1866", "ClassKapReader", ".GetRow[0] ... header missing CTRL-Z: Image start not found!\r\n" + fName);
                        }

                        // Steps past the CTRL-Z, and the NUL and bit-depth byte that follow it
                        // before the first row; rPos now counts bytes in step with the stream
                        // position and is used only to stop at end of file.
                        rPos++;
                        fs.Seek(2, SeekOrigin.Current);
                        rPos += 2;

                        // Read each image row
                        for (i = 0; i < bsbHeight; ++i)
                        {
                            // bTerminate is tested after pending events are processed, so once it
                            // is set the loop stops before decoding another row.
                            formMarinePlotter.DoPendingEvents();      // Allow Progressbar update
                            if (bTerminate) break;

                            // Advances the progress bar once per ten rows, against the height / 10
                            // maximum set above.
                            if (i % 10 == 0) formMarinePlotter.ProgressBarIncrement();

                            // Read next row
                            try
                            {
                                // A false return ends the loop, leaving later rows undecoded but
                                // keeping the rows already copied.
                                if (!GetRow(fs, ref rPos, bsbWidth, bsbBPP, ref row, fName))
                                {
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1867", "ClassKapReader", ".ReadBsb GetRow ... " + ex.Message + "\r\n" + fName);
                                break;
                            }

                            try
                            {
                                for (j = 0; j < bsbWidth; j++)
                                {
                                    rowData[j] = row[j];
                                }
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1868", "ClassKapReader", ".ReadBsb set pixel color ... " + ex.Message + "\r\n" + fName);
                                break;
                            }

                            // Set bit-color row data in image array
                            try
                            {
                                Marshal.Copy(rowData, 0, row0, bsbWidth);
                                row0 += Math.Abs(imageData.Stride);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1869", "ClassKapReader", ".ReadBsb copy ... " + ex.Message + "\r\n" + fName);
                                break;
                            }
                        }
                    }
                    else
                    {
                        ClassErrors.Write("Error1870", "ClassKapReader", ".ReadBsb ... File is not 8-bit indexed\r\n" + fName);
                        bitmap.UnlockBits(imageData);
                        bitmap.Dispose();
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1871", "ClassKapReader", ".ReadBsb File.OpenRead " + ex.Message + "\r\n" + fName);
                bitmap.UnlockBits(imageData);
                bitmap.Dispose();
                return null;
            }

            // Reached after a full decode or any break in the row loop; the bitmap is returned
            // even when only some rows were filled.
            formMarinePlotter.ProgressBarShow(false);
            bitmap.UnlockBits(imageData);
            return bitmap;
        }

        /// <summary>
        /// Copies the header values gathered in data into this instance's public fields, where
        /// callers can read them after ReadKAP.
        /// </summary>
        private void GetBitmapData(ClassRncData data)
        {
            // Construct the KAP data class
            bsbUnits = data.depthUnits;
            bsbVersion = data.version;
            bsbName = data.title;
            bsbHeight = data.bmH;
            bsbWidth = data.bmW;
            bsbXres = data.dx;
            bsbYres = data.dy;
            bsbBPP = data.bpp;
            bsbScale = data.scale;
        }

        // Decodes one run-length compressed image row.
        private bool GetRow(FileStream fs, ref uint rPos, int bsbWidth, int bsbDepth, ref Byte[] rowData, string fName)
        {
            // A row is a row number followed by runs, both written with seven value bits per byte
            // and the high bit set when another byte follows. Pixels go into rowData from index 0
            // in order, with count holding the last index written and n the colour of the latest
            // run.
            byte b;
            int k, n = 0;
            int i, count = -1;
            int run;

            try
            {
                k = fs.ReadByte();
                rPos++;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1872", "ClassKapReader", ".GetRow read byte " + ex.Message + "\r\n" + fName);
                return false;
            }

            // End of file returns false, which makes ReadKAP stop reading rows.
            if (k < 0)
            {
                return false;
            }

            i = k;

            // The row number is gathered here, but ReadKAP places rows in the order they are read,
            // not by this value.
            while ((k >= 128) && (rPos < fs.Length))
            {
                try
                {
                    k = fs.ReadByte();
                    rPos++;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1873", "ClassKapReader", ".GetRow read byte " + ex.Message + "\r\n" + fName);
                    return false;
                }

                if (k < 0)
                {
                    return false;
                }

                i = (i << 7) + k;
            }

            try
            {
                b = (byte)fs.ReadByte();
                rPos++;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1874", "ClassKapReader", ".GetRow read byte " + ex.Message + "\r\n" + fName);
                return false;
            }

            if (b < 0)
            {
                return false;
            }

            // A zero byte ends the row; reaching end of file also ends the loop, and the row is
            // then treated as complete.
            while ((b != 0x00) && (rPos < fs.Length))
            {
                // Subtraction binds tighter than the shift, so the shift is 7 - bsbDepth: with
                // depth 4 and b = 0xB5, the colour is 0x35 >> 3 = 6 and the run starts as 0xB5 &
                // 0x07 = 5.
                n = (b & 0x7f) >> 7 - bsbDepth;
                run = b & Masks[bsbDepth];

                // Continuation bytes add seven bits each: after 0xB5, a byte 0x02 makes run (5 <<
                // 7) + 2 = 642, and since 0x02 is below 128 the loop stops.
                while ((b >= 128) && (rPos < fs.Length))
                {
                    try
                    {
                        b = (byte)fs.ReadByte();
                        rPos++;
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1875", "ClassKapReader", ".GetRow read byte " + ex.Message + "\r\n" + fName);
                        return false;
                    }

                    if (b < 0)
                    {
                        return false;
                    }

                    run = (run << 7) + (b & 0x7f);
                }

                // Runs are stored as length minus one, so 642 paints 643 pixels and a stored 0
                // paints one.
                run++;

                try
                {
                    // Pixels beyond bsbWidth are dropped, so an overlong run stops at the end of
                    // the array.
                    for (k = 0; (k < run) && ((count + 1) < bsbWidth); k++) { rowData[++count] = (Byte)n; }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2225", "ClassKapReader", ".GetRow copy color " + ex.Message + "\r\n" + fName);
                    return false;
                }

                try
                {
                    b = (byte)fs.ReadByte();
                    rPos++;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error1876", "ClassKapReader", ".GetRow read byte " + ex.Message + "\r\n" + fName);
                    return false;
                }

                if (b < 0)
                {
                    return false;
                }
            }

            // Pads a short row to full width with the last run's colour. With no pixel or a single
            // one written (count -1 or 0), no padding is done and the rest of the array, which
            // ReadKAP reuses for every row, keeps its earlier bytes.
            if ((0 < count) && (count < (bsbWidth - 1)))
            {
                try
                {
                    while (++count < bsbWidth)
                    {
                        rowData[count] = (Byte)n;
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2226", "ClassKapReader", ".GetRow extend copy color " + ex.Message + "\r\n" + fName);
                    return false;
                }
            }
            return true;
        }
    }
}
