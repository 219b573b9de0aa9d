/*
 * Parses one text line of the form latitude, longitude, remainder into a chart position and tidies
 * the remainder into a short label.
 */
using System;
using System.Security.Permissions;

namespace MarinePlotter
{
    public class ClassPixelLatLonText
    {
        public string chartname = "";
        public string chart = "";
        public double lat;
        public double lon;
        public string text = "";
        public int x = -1;
        public int y = -1;

        public ClassPixelLatLonText()
        {
        }

        /// <summary>
        /// On any parse failure the constructor returns early and leaves every field at its
        /// default: chartname stays "", lat and lon stay 0, and x and y stay -1. An empty chartname
        /// therefore marks a line that did not parse. For example, 51.5,-0.1,"Tower Bridge 12 gives
        /// lat 51.5, lon -0.1 and text Tower Bridge.
        /// </summary>
        public ClassPixelLatLonText(string chartname, string txt)
        {
            int i = txt.IndexOf(',');
            if (i < 0)
            {
                return;
            }

            string latS = txt.Substring(0, i);
            txt = txt.Substring(i + 1);
            double lat;
            try
            {
                // InvariantCulture requires '.' as the decimal separator, whatever the machine's
                // locale.
                lat = double.Parse(latS, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return;
            }

            i = txt.IndexOf(',');
            if (i < 0)
            {
                return;
            }

            string lonS = txt.Substring(0, i);
            txt = txt.Substring(i + 1);
            double lon;
            try
            {
                lon = double.Parse(lonS, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return;
            }

            // Only the text after the last double quote is kept, and anything before it is
            // discarded.
            if ((i = txt.LastIndexOf('\"')) > -1)
            {
                txt = txt.Substring(i + 1);
            }

            //remove a trailing 9 character
            if (txt.Length > 0)
            {
                if (txt[txt.Length - 1] == 0x39)
                {
                    txt = txt.Substring(0, txt.Length - 1);
                }
            }

            // The order matters: longer runs of spaces collapse to one space first, and any pair
            // of spaces left after that is deleted outright.
            txt = txt.Replace("    ", " ");
            txt = txt.Replace("   ", " ");
            txt = txt.Replace("  ", "");
            txt = txt.Replace(",", " ");
            txt = txt.Replace("/", " ");

            txt = txt.Trim();
            // Leading digits and then trailing digits are removed one at a time, with a trim after
            // each, so "12 Tower Bridge 34" becomes "Tower Bridge".
            while (txt.Length > 0)
            {
                if (Char.IsDigit(txt[0]) == false)
                {
                    break;
                }

                txt = txt.Substring(1).Trim();
            }

            while (txt.Length > 0)
            {
                if (Char.IsDigit(txt[txt.Length - 1]) == false)
                {
                    break;
                }

                txt = txt.Substring(0, txt.Length - 1).Trim();
            }

            this.chartname = chartname;
            this.lat = lat;
            this.lon = lon;
            this.text = txt.Trim();
        }
    }
}
