//
// Purpose: Holds one catalogue entry.

namespace MarinePlotter
{
    /// <summary>
    /// Plain data holder; all fields are public and can be changed after construction.
    /// </summary>
    public class ClassEncCatalogues
    {
        public string folder = "";
        public string name = "";
        public string title = "";
        public double area;
        public uint scale;
        public double latN;
        public double lonW;
        public double latS;
        public double lonE;

        /// <summary>
        /// Copies each argument into its field. The argument order puts Scale before Area, while
        /// the fields declare area first.
        /// </summary>
        public ClassEncCatalogues(string Folder, string Name, string Title, uint Scale, double Area, double LatN, double LonW, double LatS, double LonE)
        {
            folder = Folder;
            name = Name;
            title = Title;
            scale = Scale;
            area = Area;
            latN = LatN;
            lonW = LonW;
            latS = LatS;
            lonE = LonE;
        }
    }
}
