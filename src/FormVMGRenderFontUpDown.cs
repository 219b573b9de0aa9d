/*
 * Handles the two spin boxes and does the VMG arithmetic. A font size change rebuilds the bold
 * font of labelVMG, and a course typed by hand replaces CTS and recomputes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG
    {
        /// <summary>
        /// Blocks re-entry into SetFormSize while the font is being swapped.
        /// </summary>
        private bool busy;

        private void NumericUpDown_ChangedFontSize(object sender, EventArgs e)
        {
            SetFormSize();
        }

        private void NumericUpDown_ChangedCTS(object sender, EventArgs e)
        {
            // SetCTS shows its course cut to whole degrees, so only a course typed here replaces it.
            if (numericCTS.Value == (int)CTS)
                return;
            CTS = (double)numericCTS.Value;
            ComputeVMG();
            priorCTS = CTS;
        }

        private void SetFormSize()
        {
            if (busy)
                return;
            busy = true;

            float fontSize = (float)numericFontSize.Value;
            string fontName = labelVMG.Font.Name;
            labelVMG.Font = new Font(fontName, fontSize, FontStyle.Bold);
            labelVMG.Refresh();

            Refresh();
            busy = false;
        }

        private void ComputeVMG()
        {
            const double RadiansToDegrees = 180.0 / Math.PI;      // 57.2958

            // Subtract and return to east is zero coordinates.
            double ctsRadians = CTS  / RadiansToDegrees;
            // COG minus CTS is the angle off the course. For example, SOG 6, COG 30 and CTS 90
            // give cos(-60°) = 0.5, so VMG is 3.0 and the label shows 3.0 kts. Heading away from
            // the course gives a negative VMG.
            double tempAngle = COG / RadiansToDegrees - ctsRadians;
            double cosine = Math.Cos(tempAngle);
            double vmg = SOG  * cosine;

            labelVMG.Text = string.Format("VMG\r\n{0:F1}\r\nkts", vmg );

            ClassForms.formMarinePlotter.SetVMG(vmg);
            VMG = vmg;
        }
    }
}
