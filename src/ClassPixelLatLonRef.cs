/*
 * A reference point tying a pixel position (X, Y) in a chart to a latitude and longitude, all set
 * together by its constructor.
 */
namespace MarinePlotter
{
    public class ClassPixelLatLonRef
    {
        public int X, Y;                // Pixel in chart
        public double lat = double.NaN; // Latitude
        public double lon = double.NaN; // Longitude

        // Construct ...
        public ClassPixelLatLonRef(int x, int y, double lat, double lon)
        {
            this.lat = lat;
            this.lon = lon;
            X = x;
            Y = y;
        }
    }
}
