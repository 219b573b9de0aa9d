/*
 * Bundles a master and an overlay bitmap with the scale and centre latitude and longitude they
 * belong to; the only constructor sets every field, so the NaN defaults never remain.
 */
using System.Drawing;

namespace MarinePlotter
{
    public class ClassZoomData
    {
        public float scale = 0.0f;
        public Bitmap overlay;
        public Bitmap master;
        public double lat = double.NaN;
        public double lon = double.NaN;

        public ClassZoomData(Bitmap master, Bitmap overlay, float scale, double lat, double lon)
        {
            this.overlay = overlay;
            this.master = master;
            this.scale = scale;
            this.lat = lat;
            this.lon = lon;
        }
    }
}
