/*
 * Holds two coordinate pairs that stay NaN until assigned.
 */
using System;

namespace MarinePlotter
{
    public class ClassRangeRing
    {
        public double lat1 = Double.NaN;
        public double lon1 = Double.NaN;

        public double lat2 = Double.NaN;
        public double lon2 = Double.NaN;
    }
}
