using System.Drawing;
using System.Threading;

namespace MarinePlotter
{
    /// <summary>
    /// One tile on its way to the plot: the URL it is fetched from (srcFile, filled in by the
    /// download code from the source's command), the cache file it is kept in (dstFile), its
    /// source, the plot point its top-left corner is drawn at (cx, cy), its tile position and
    /// level, what has been loaded for it (an image, or an NCV tile) and the thread that is
    /// downloading it, if any.
    /// </summary>
    public class ClassTileDownloadParameters
    {
        public string srcFile = "";
        public string dstFile = "";
        public string source = "";
        public float cx;
        public float cy;
        public ClassTilePosition tp;
        public int level;
        public Image image;
        public ClassNcvTile ncv;
        public Thread thread;

        public ClassTileDownloadParameters()
        {
        }

        public ClassTileDownloadParameters(string srcFile, string dstFile, string source, float cx, float cy, ClassTilePosition tp, int level)
        {
            this.srcFile = srcFile;
            this.dstFile = dstFile;
            this.source = source;
            this.cx = cx;
            this.cy = cy;
            this.tp = tp;
            this.level = level;
        }

        /// <summary>
        /// Replaces the tile image. The image held before is disposed, so SetImage(null) releases
        /// the bitmap of a tile that has been drawn.
        /// </summary>
        public void SetImage(Image image)
        {
            if ((this.image != null) && !ReferenceEquals(this.image, image))
            {
                this.image.Dispose();
            }
            this.image = image;
        }
    }
}
