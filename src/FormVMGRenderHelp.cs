/*
 * Shows help for this form when F1 raises HelpRequested.
 */
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG
    {
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, string.Empty);
        }
    }
}
