/*
 * Frees the form's fonts, brushes, pens, bitmaps and single-instance helpers once, then passes
 * disposal on to the base Form. A failure while freeing these is logged and does not stop closing,
 * the components cleanup or the base disposal.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        protected override void Dispose(bool disposing)
        {
            // The flag is set only after base.Dispose returns, so repeat calls return here, but a
            // call that threw will run again.
            if (disposed)
                return;

            try
            {
                // Managed objects are freed only on an explicit dispose that has a components
                // container; otherwise only the base disposal runs.
                if (disposing && (components != null))
                {
                    try
                    {
                        unitsFont.Dispose();

                        nciTileTransparentBrush.Dispose();
                        brushA100Yellow.Dispose();
                        brushA100Green.Dispose();
                        brushA100Lime.Dispose();
                        brushA100Red.Dispose();

                        penCpaCourse.Dispose();
                        penCpaAlarm.Dispose();
                        penRB.Dispose();
                        penRed.Dispose();
                        penRed3.Dispose();
                        penRed4.Dispose();

                        fontNoImage.Dispose();

                        if (classSingleInstanceHost != null) classSingleInstanceHost.Dispose();
                        if (classSingleInstanceClient != null) classSingleInstanceClient.Dispose();

                        if (bmp08 != null) bmp08.Dispose();
                        if (bmp32 != null) bmp32.Dispose();
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write(
                            "Error0471",
                            "FormMarinePlotter",
                            string.Format(".Dispose ... {0}\r\n{1}", ex.Message, ex.StackTrace)
                        );
                    }

                    // The flag is set before Close so that any re-entry through closing skips this
                    // step.
                    if (!bShuttingDown)
                    {
                        bShuttingDown = true;
                        Close();
                    }

                    components.Dispose();
                }

                base.Dispose(disposing);
                disposed = true;
            }
            catch (Exception ex2)
            {
                // Exceptions end here and are only written to the console.
                Console.WriteLine();
                Console.WriteLine("ERROR: FormMarinePlotter.Dispose");
                Console.WriteLine(ex2.Message);
                Console.WriteLine(ex2.StackTrace);
            }
        }

        /// <summary>
        /// Reports this class's own flag, which turns true only after Dispose has fully run.
        /// </summary>
        public bool IsDisposed
        {
            get { return this.disposed; }
        }
    }
}
