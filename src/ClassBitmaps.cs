/*
 * Holds the program-wide master, overlay and coastline bitmaps in static fields and hands out
 * copies of them. CreateBitmaps allocates the master at a requested size and reuses it when the
 * size already matches. GetNewOverlay then copies the master into a fresh overlay, and the clone
 * methods give callers independent copies so they never draw on the stored bitmaps. Each Set
 * method disposes the bitmap it replaces, so a bitmap passed in becomes owned here. Only
 * CreateBitmaps takes masterLock; the other members read and replace the fields without it.
 * CompareBitmaps is a standalone byte-by-byte equality test.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MarinePlotter
{
    /// <summary>
    /// Provides link to both master and overlay bitmaps.
    /// </summary>
    public static class ClassBitmaps
    {
        /// <summary>
        /// Serialises CreateBitmaps, so two callers cannot dispose and reallocate the master at the
        /// same moment.
        /// </summary>
        static readonly object masterLock = new object();

        /// <summary>
        /// All three bitmaps are owned by this class: every replacement path disposes the previous
        /// instance before storing the new one, and DisposeBitmaps releases all three.
        /// </summary>
        private static Bitmap bitmapMaster = null;
        private static Bitmap bitmapOverlay = null;
        private static Bitmap coastline = null;

        /// <summary>
        /// Returns the master sized W by H. When both dimensions already match, the existing bitmap
        /// is reused, so repeated calls with an unchanged size cost nothing. Otherwise the old
        /// master is disposed and a 32-bit ARGB bitmap is allocated. If allocation fails, the error
        /// is logged and null is both stored and returned, so MasterBitmapExists then reports
        /// false.
        /// </summary>
        public static Bitmap CreateBitmaps(int W, int H)
        {
            lock (masterLock)
            {
                if(bitmapMaster != null)
                {
                    if (bitmapMaster.Width == W && bitmapMaster.Height == H)
                        return bitmapMaster;

                    // After this, any caller still holding the reference from an earlier call
                    // holds a disposed bitmap.
                    bitmapMaster.Dispose();
                }
                
                try
                {
                    bitmapMaster = new Bitmap(W, H, PixelFormat.Format32bppArgb);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0489", "ClassBitmaps", string.Format(".CreateBitmaps master ({0},{1}) {2}", W, H, e.Message));
                    bitmapMaster = null;
                }
                return bitmapMaster;
            }
        }

        /// <summary>
        /// Copies the master through the Bitmap copy constructor. Any exception, including one from
        /// a null master, is written only to the console, not to ClassErrors, and null is returned.
        /// </summary>
        public static Bitmap GetMasterClone()
        {
            try
            {
                return new Bitmap(bitmapMaster);
            }
            catch(Exception E)
            {
                Console.WriteLine("ClassBitmap.GetMasterClone bitmapMaster ... {0}", E.Message);
            }
            return null;
        }

        /// <summary>
        /// Takes ownership of bitmap after disposing the previous master; passing null leaves no
        /// master, so MasterBitmapExists returns false.
        /// </summary>
        public static void SetMaster(Bitmap bitmap)
        {
            if (bitmapMaster != null)
                bitmapMaster.Dispose();
            bitmapMaster = bitmap;
        }

        public static bool MasterBitmapExists()
        {
            return bitmapMaster != null;
        }

        /// <summary>
        /// Reference comparison, so a clone of the master never matches, only the stored instance
        /// itself.
        /// </summary>
        public static bool IsBitmapMaster(Bitmap bitmap)
        {
            return bitmapMaster == bitmap;
        }

        public static bool IsBitmapOverlay(Bitmap bitmap)
        {
            return bitmapOverlay == bitmap;
        }

        /// <summary>
        /// Replaces the overlay with a fresh copy of the master and returns the stored overlay
        /// itself, not a clone, so the caller draws directly on the bitmap that GetOverlayClone
        /// later copies. Returns null when the master is missing or the copy fails.
        /// </summary>
        public static Bitmap GetNewOverlay()
        {
            try
            {
                if (bitmapOverlay != null)
                    bitmapOverlay.Dispose();

                if(bitmapMaster == null)
                {
                    ClassErrors.Write("Error2186", "ClassBitmaps", string.Format(".GetNewOverlay: The bitmapMaster is null. {0}", ClassErrors.GetStackTrace()));
                    return null;
                }

                // Assigning and returning in one step makes the stored overlay and the returned
                // bitmap the same object.
                return bitmapOverlay = new Bitmap(bitmapMaster);
            }
            catch (OutOfMemoryException e)
            {
                ClassErrors.Write("Error2206", "ClassBitmaps", string.Format(".GetNewOverlay master bitmap [{0},{1}] {2}", bitmapMaster.Width, bitmapMaster.Height, e.Message));
                return null;
            }
            catch (Exception E)
            {
                ClassErrors.Write("Error0490", "ClassBitmaps", string.Format(".GetNewOverlay master bitmap [{0},{1}] {2}\r\n{3}", bitmapMaster.Width, bitmapMaster.Height, E.Message, E.StackTrace));
                return null;
            }
        }

        /// <summary>
        /// Takes ownership of the coastline bitmap and disposes the previous one; GetCoastline
        /// hands back this same stored instance, not a copy.
        /// </summary>
        public static void SetCoastline(Bitmap bitmap)
        {
            if (coastline != null)
                coastline.Dispose();
            coastline = bitmap;
        }

        public static Bitmap GetCoastline()
        {
            return coastline;
        }

        /// <summary>
        /// When no overlay exists yet, the master is cloned instead, so callers still get a usable
        /// base image before GetNewOverlay has run. When neither bitmap exists, a stack trace is
        /// logged and null is returned. A failure during either clone is logged, including the
        /// inner exception when there is one, and also yields null.
        /// </summary>
        public static Bitmap GetOverlayClone()
        {
            try
            {
                if (bitmapOverlay == null)
                {
                    if (bitmapMaster == null)
                    {
                        string S = ClassErrors.GetStackTrace();
                        ClassErrors.Write("Error0491", "ClassBitmap", ".GetOverlayClone: The master bitmap is undefined.\r\n\r\n" + S);
                        return null;
                    }
                    return (Bitmap)bitmapMaster.Clone();
                }
            }
            catch (Exception E)
            {
                if (E.InnerException != null)
                {
                    ClassErrors.Write("Error0492", "ClassBitmap.GetOverlayClone: Return master clone.",
                        string.Format(" ... {0}\r\n{1}\r\nInnerException: {2}\r\n{3}", E.Message, E.StackTrace, E.InnerException.Message, E.InnerException.StackTrace));
                }
                else
                {
                    ClassErrors.Write("Error0493", "ClassBitmap.GetOverlayClone: Return master clone.",
                        string.Format(" ... {0}\r\n{1}", E.Message, E.StackTrace));
                }
                return null;
            }

            // Reached only when an overlay exists, because the null case already returned inside
            // the first block.
            try
            {
                return (Bitmap)bitmapOverlay.Clone();
            }
            catch (Exception E)
            {
                if (E.InnerException != null)
                {
                    ClassErrors.Write("Error2204", "ClassBitmap.GetOverlayClone: Return overlay clone.",
                        string.Format(" ... {0}\r\n{1}\r\nInnerException: {2}\r\n{3}", E.Message, E.StackTrace, E.InnerException.Message, E.InnerException.StackTrace));
                }
                else
                {
                    ClassErrors.Write("Error2205", "ClassBitmap.GetOverlayClone: Return overlay clone.",
                        string.Format(" ... {0}\r\n{1}", E.Message, E.StackTrace));
                }
                return null;
            }
        }

        public static void SetOverlay(Bitmap bitmap)
        {
            if (bitmapOverlay != null)
                bitmapOverlay.Dispose();
            bitmapOverlay = bitmap;
        }

        // This is a general-purpose Bitmap comparison algorithm - note that it hasn't been optimized.
        //http://stackoverflow.com/questions/563094/how-can-i-compare-bitmaps-to-find-the-differences
        //http://stackoverflow.com/questions/29054900/comparing-image-pixels-not-works-using-bitmap/29055039#29055039
        public static bool CompareBitmaps(Bitmap b1, Bitmap b2)
        {
            if (object.Equals(b1, b2))
                return true;

            if (!(b1 != null && b2 != null))
                return false;

            if (!b1.Size.Equals(b2.Size) || !b1.PixelFormat.Equals(b2.PixelFormat))
                return false;

            bool result = true;
            int L = b1.Width * b1.Height * (Image.GetPixelFormatSize(b1.PixelFormat) / 8);
            var b1v = new byte[L];
            var b2v = new byte[L];
            // Both bitmaps are locked read-only in their own pixel format so that Scan0 points at
            // raw pixel data that Marshal.Copy can read.
            var bd1 = b1.LockBits(new Rectangle(0, 0, b1.Width, b1.Height), ImageLockMode.ReadOnly, b1.PixelFormat);
            var bd2 = b2.LockBits(new Rectangle(0, 0, b2.Width, b2.Height), ImageLockMode.ReadOnly, b2.PixelFormat);
            Marshal.Copy(bd1.Scan0, b1v, 0, L);
            Marshal.Copy(bd2.Scan0, b2v, 0, L);
            for (int n = 0; n <= L - 1; n++)
            {
                if (b1v[n] != b2v[n])
                {
                    result = false;
                    break;
                }
            }
            // The locks are released after the scan, whether the loop broke early or ran to the
            // end.
            b1.UnlockBits(bd1);
            b2.UnlockBits(bd2);

            return result;
        }

        /// <summary>
        /// Disposes and clears all three bitmaps. Afterwards MasterBitmapExists returns false and
        /// GetOverlayClone logs an error until CreateBitmaps or SetMaster runs again.
        /// </summary>
        public static void DisposeBitmaps()
        {
            if (bitmapMaster != null)
            {
                bitmapMaster.Dispose();
                bitmapMaster = null;
            }

            if(bitmapOverlay != null)
            {
                bitmapOverlay.Dispose();
                bitmapOverlay = null;
            }

            if(coastline != null)
            {
                coastline.Dispose();
                coastline = null;
            }
        }
    }
}
