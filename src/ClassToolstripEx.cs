/*
 * Provides a ToolStrip that, when ClickThrough is true, lets a click on its inactive window both
 * activate the window and reach the button. It does this by changing the WM_MOUSEACTIVATE answer
 * from activate-and-discard to plain activate. NativeConstants supplies the Win32 message and
 * result codes.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class ToolStripEx : ToolStrip
    {
        private bool clickThrough = true;

        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        protected override void WndProc(ref Message m)
        {
            try
            {
                // The base class answers first, and only its result is then rewritten. Exceptions
                // are logged rather than thrown out of the message loop.
                base.WndProc(ref m);
                if (clickThrough && (m.Msg == NativeConstants.WM_MOUSEACTIVATE))
                {
                    if (m.Result == (IntPtr)NativeConstants.MA_ACTIVATEANDEAT)
                    {
                        m.Result = (IntPtr)NativeConstants.MA_ACTIVATE;
                    }
                }
            }
            catch (Exception er)
            {
                ClassErrors.Write("Error2068", "FormMarinePlotter", string.Format(".ClassToolStripEx ... {0}\r\n\r\n{1}", er.Message, er.StackTrace));
            }
        }

    }

    internal sealed class NativeConstants
    {
        private NativeConstants() { }
        internal const uint WM_MOUSEACTIVATE = 0x0021;
        internal const uint MA_ACTIVATE = 1;
        internal const uint MA_ACTIVATEANDEAT = 2;
        internal const uint MA_NOACTIVATE = 3;
        internal const uint MA_NOACTIVATEANDEAT = 4;
    }

}
