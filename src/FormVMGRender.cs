/*
 * A user close is cancelled and the form is hidden, while FormFinalClose or any other close reason
 * lets the form shut. Help is closed and settings are saved on every closing attempt.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG
    {
        private void Form_Load(object sender, EventArgs e)
        {
        }

        private bool finalClose;

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, string.Empty);

            SaveFormSettings();
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
        }

        /// <summary>
        /// Saves the settings, then calls Close; the closing handler lets this close go through.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            finalClose = true;
            Close();
        }
    }
}
