/*
 * Keeps the font size and window position between runs and applies them to the form.
 */
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG
    {
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("40")]
            public decimal FontSize
            {
                get { return (decimal)this["FontSize"]; }
                set { this["FontSize"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
        }

        private void LoadFormSettings()
        {
            // Reload discards unsaved changes. Setting numericFontSize.Value then fires
            // SetFormSize, and a stored size outside 40 to 300 makes that assignment throw.
            formSettings.Reload();

            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, true);
            numericFontSize.Value = formSettings.FontSize;
        }

        private void SaveFormSettings()
        {
            // A LAN client never writes settings, so only the host stores its values.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return; // Do not save settings if running as a lan client

            formSettings.FontSize = numericFontSize.Value;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }
    }
}
