using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG
    {
        private void Form_Load(object sender, EventArgs e)
        {
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, string.Empty);

            SaveFormSettings();
            // Cancelling the close hides the window instead, so it keeps its state and can be
            // shown again.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
        }

        /// <summary>
        /// Saves the settings, then calls Close; the closing handler still runs and cancels it.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }
    }
}
