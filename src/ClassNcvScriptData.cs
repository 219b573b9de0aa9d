/*
 * Entry for the script tables: a scale or level, a selected flag that starts true, and a
 * feature-type enum starting at None = 0.
 */
namespace MarinePlotter
{
    public class ClassNcvScriptData
    {
        public int scale;
        public bool selected = true;

        public ClassNcvScriptData(int scale)
        {
            this.scale = scale;
        }
        public enum FEATURETYPE : int
        {
            None = 0,
            Area,
            Line,
            Point,
            Sounding
        };
    }
}
