/*
 * Lets one click on the menu strip of an inactive window both activate the window and act on the
 * menu, by rewriting the answer to WM_MOUSEACTIVATE after the base control has handled it.
 * ClickThrough turns this on or off and starts on.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class MenuStripEx : MenuStrip
    {
        private bool clickThrough = true;

        public bool ClickThrough
        {
            get => clickThrough;
            set => clickThrough = value;
        }
        protected override void WndProc(ref Message m)
        {
            try
            {
                base.WndProc(ref m);
                if (ClickThrough)
                {
                    // In Win32, 2 is MA_ACTIVATEANDEAT, which discards the activating click, and 1
                    // is MA_ACTIVATE, which passes it on to the menu.
                    if (m.Msg == 0x21 && (int)m.Result == 2)//WM_MOUSEACTIVATE, MA_ACTIVATE
                        m.Result = (IntPtr)1/*MA_ACTIVATEANDEAT*/;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed so message handling goes on.
                ClassErrors.Write("Error2217", "ClassMenuStripEx", ".WndProc: " + e.Message);
            }
        }
    }
}
