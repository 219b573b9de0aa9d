namespace MarinePlotter
{
    /// <summary>
    /// One whole tile: column X, row Y and zoom level Z. Made from a tile position by dropping
    /// the fraction, so every point inside a tile gives the same location.
    /// </summary>
    public class ClassTileLocation
    {
        public int X;
        public int Y;
        public int Z;

        public ClassTileLocation(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public ClassTileLocation(ClassTilePosition tp, int z)
        {
            X = (int)tp.X;
            Y = (int)tp.Y;
            Z = z;
        }
    }
}
