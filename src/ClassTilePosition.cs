namespace MarinePlotter
{
    /// <summary>
    /// A position in slippy-map tile units at one zoom level. The whole part of X and Y is the
    /// tile column and row; the fraction is the place inside that tile, so 10.25 is a quarter of
    /// the way across tile 10.
    /// </summary>
    public class ClassTilePosition
    {
        public double X;
        public double Y;

        public ClassTilePosition(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
