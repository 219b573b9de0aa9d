/*
 * Stores the course to steer (CTS), course over ground (COG) and speed over ground (SOG) fed in
 * from outside, and recomputes velocity made good when they change. SetCTS, SetCOG and SetSOG each
 * store a value and may then call ComputeVMG, which reads all three fields together. When the GPS
 * fix form reports magnetic bearings, incoming bearings are converted before being stored. In the
 * true-bearing paths, the prior fields let a repeated value skip recomputation.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG : Form
    {
        protected Settings                  formSettings = new Settings();

        public ToolStrip navInfoBar;

        private double CTS;
        private double COG;
        private double SOG;
        /// <summary>
        /// Starts at -1, so GetVMG returns -1 until ComputeVMG has run once.
        /// </summary>
        private double VMG  = -1;
        private double priorCTS;
        /// <summary>
        /// Starting at -1, below any bearing or speed of zero or more, makes the first such value
        /// differ and trigger ComputeVMG.
        /// </summary>
        private double priorCOG = -1;
        private double priorSOG = -1;

        private delegate void SetCTSdelegate(double bearing);

        public FormVMG()
        {
            InitializeComponent();

            Owner = ClassForms.formMarinePlotter;

            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                // Upgrade form settings on host only
                formSettings.Upgrade();
                formSettings.Save();
            }

            LoadFormSettings();
        }

        public void SetCTS(double bearing)
        {
            // Calls from other threads are re-sent through Invoke, so the controls are only
            // touched on the UI thread.
            if (numericCTS.InvokeRequired)
            {
                var d = new SetCTSdelegate(SetCTS);
                Invoke(d, new object[] { bearing });
            }
            else
            {
                if (ClassWaypoints.NextWaypoint == null)
                    return;

                if (ClassForms.formGpsFixData.MagneticBearing())
                {
                    if (ClassForms.formGpsFixData.MagneticValid())
                        CTS = ClassForms.formGpsFixData.GetMagneticBearing(bearing);
                    // The cast truncates, so 123.7 shows as 123, and the ValueChanged handler then
                    // leaves CTS alone. The control accepts 0 to 359, so a bearing of 360 or more
                    // makes the assignment throw.
                    numericCTS.Value = (int)CTS;
                }
                else
                {
                    CTS = bearing;
                    numericCTS.Value = (int)CTS;
                    if (CTS != priorCTS)
                        ComputeVMG();
                    priorCTS = CTS;
                }
            }
        }

        public void SetCOG(string text)
        {
            // Velocity Made Good in knots. Velocity toward waypoint parrallel with CTS.

            if (string.IsNullOrWhiteSpace(text))
                return; //trap empty string, should not happen.

            double cog;
            try
            {
                // InvariantCulture parses "12.5" with a dot whatever the locale, and a bad string
                // leaves COG unchanged.
                cog = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return;
            }

            if (ClassForms.formGpsFixData.MagneticBearing())
            {
                if (ClassForms.formGpsFixData.MagneticValid())
                {
                    COG = ClassForms.formGpsFixData.GetMagneticBearing(cog);
                    ComputeVMG();
                }
            }

            else
            {
                COG = cog;

                if (COG != priorCOG)
                    ComputeVMG();
                priorCOG = COG;
            }
        }

        public void SetSOG(string text)
        {
            try
            {
                // If parsing throws, SOG keeps its previous value and nothing is recomputed.
                SOG = double.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return;
            }

            if (SOG != priorSOG)
                ComputeVMG();
            priorSOG = SOG;
        }

        public float GetVMG()
        {
            return (float)VMG;
        }
    }
}
