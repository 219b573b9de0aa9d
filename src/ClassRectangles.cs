/*
 * Holds two helpers for ClassRectangleLatLon: a size comparer for sorting and a validity check
 * that logs why a rectangle was rejected.
 */
namespace MarinePlotter
{
    public static class ClassRectangles
    {
        /// <summary>
        /// Sorts larger areas first. A null rectangle sorts before everything.
        /// </summary>
        public static int CompareRectanglesBySize(ClassRectangleLatLon r1, ClassRectangleLatLon r2)
        {
            if (r1 == null) return r2 == null ? 0 : -1;
            if (r2 == null) return 1;
            // Size is Width times Height in the rectangle's own units: 2×3 = 6 against 1×4 = 4
            // returns -1, so the larger rectangle stays first.
            double x1 = r1.Width * r1.Height;
            double x2 = r2.Width * r2.Height;
            if (x1 < x2) return 1;
            return x1 > x2 ? -1 : 0;
        }
        /// <summary>
        /// Returns false on null or on whatever R.Valid rejects, logging the bounds with the chkpnt
        /// label that identifies the call site.
        /// </summary>
        public static bool IsValidRectangle(ClassRectangleLatLon R, string chkpnt)
        {
            if (R == null)
            {
                ClassErrors.Write("Error0605", "ClassRectangles", string.Format(".IsValidRectangle '{0}': Null rectangle value.", chkpnt));
                return false;
            }
            if (!R.Valid())
            {
                ClassErrors.Write("Error0606", "ClassRectangles", string.Format(".IsValidRectangle '{0}': ({1:F6}, {2:F6}, {3:F6}, {4:F6}).", chkpnt, R.North, R.West, R.South, R.East));
                return false;
            }
            return true;
        }
    }
}
