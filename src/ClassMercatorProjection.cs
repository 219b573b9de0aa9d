/*
 * Converts between latitude/longitude and screen pixels with an ellipsoidal Mercator projection
 * around a settable centre. It also offers static spherical helpers for distance, bearing, dead
 * reckoning, point-to-segment projection and great-circle paths. SetScale derives the scaled radii
 * and eccentricity that LonToX, LatToY and YToLat use; the constructor sets the minimum scale, and
 * the centre must be set before pixel conversions mean anything. The four Get*From* methods work
 * relative to the projected centre and half the viewport. Each takes its own lock, so calls of one
 * conversion are serialised, but different conversions and SetScale are not held off.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassMercatorProjection
    {
        /// <summary>
        /// Equatorial radius in km, used only by the great-circle helpers. GetDistance uses the
        /// mean Radius instead, so the two distance methods differ by about 0.1 percent.
        /// </summary>
        private static readonly double equatorialEarthRadius = 6378.137;
        private static readonly double d2r = (Math.PI / 180.0);
        private double c0Lat;
        private double c0Lon;

        private static readonly double DEG2RAD = (Math.PI / 180.0);
        private static readonly double RAD2Deg = (180.0 / Math.PI);
        private const float minScale = 0;
        private const float MaxScale = 21;
        private const double Radius = 6371;
        private const double radian = Math.PI / 180.0;

        private double ECCENT;
        private double RATIO;
        private double COM;
        private readonly object getXfromLon = new object();
        private readonly object getYfromLat = new object();
        private readonly object getLonfromX = new object();
        private readonly object getLatfromY = new object();
        private float Scale = -1;
        private double R_MINOR = 6356752.3142;
        private double R_MAJOR = 6378137.000;
        private static readonly double PI_2 = Math.PI / 2.0;
        private static readonly double pi = Math.PI;
        /// <summary>
        /// Tolerance deciding whether a projection fraction counts as exactly at a segment end.
        /// </summary>
        private static readonly double kEpsilon = 1e-14;

        public ClassMercatorProjection()
        {
            SetScale(minScale);
        }

        public void SetScale(float scale)
        {
            // Rounds down to tenths after nudging by 0.01, which absorbs float error: 7.299999
            // becomes 7.3, and 7.36 also becomes 7.3. The result is then clamped to 0..21.
            scale = (int)((scale + 0.01) * 10) / 10.0f;
            if (scale < minScale) scale = minScale;
            else if (scale > MaxScale) scale = MaxScale;

            // The tile draw cache is cleared on every call, even when the scale ends up unchanged.
            ClassTiles.TileDrawDictionaryClear();

            Scale = scale;
            // Each level below 21 halves the radii. At 21 the divisor is 1/13.425..., giving an
            // R_MAJOR of about 85.6 million, and at 0 it is 2^21 times smaller, about 40.8. RATIO
            // and ECCENT therefore do not change with scale.
            var z = MaxScale - Scale;
            var denom = Math.Pow(2.0, z);
            denom /= 13.425189710327292;
            R_MAJOR = 6378137.000 / denom;
            R_MINOR = 6356752.3142 / denom;
            RATIO = R_MINOR / R_MAJOR;
            ECCENT = Math.Sqrt(1.00 - RATIO * RATIO);
            COM = ECCENT / 2.0;
        }

        public float GetScale()
        {
            return Scale;
        }
        public float GetMinScale()
        {
            return minScale;
        }
        public float GetMaxScale()
        {
            return MaxScale;
        }
        public double GetMajorRadius()
        {
            return R_MAJOR;
        }
        public double GetMinorRadius()
        {
            return R_MINOR;
        }
        public double GetEccentricity()
        {
            return ECCENT;
        }

        /// <summary>
        /// Always returns true; distance is in kilometres from GetDistance and bearing in degrees
        /// from GetBearing.
        /// </summary>
        public static bool GetRangeAndBearing(double lat1, double lon1, double lat2, double lon2, ref double distance, ref double bearing)
        {
            distance = GetDistance(lat1, lon1, lat2, lon2);
            bearing = GetBearing(lat1, lon1, lat2, lon2);
            return true;
        }

        /// <summary>
        /// Projects P onto the segment P1–P2 using b = (v·u)/|u|², the fraction along the segment.
        /// Example: P1 (0,0), P2 (10,0) and P (4,3) give b = 0.4 and Q = (4,0), while P (12,1)
        /// gives b = 1.2 and false. Fractions within kEpsilon of 0 or 1 snap to that end point, and
        /// Q is left untouched when false is returned.
        /// </summary>
        public static bool PointToSegmentIntercept(double px, double py, double p1x, double p1y, double p2x, double p2y, ref double qx, ref double qy)
        {
            // When P is on P1, or the segment has zero length, the answer is P1; this
            // also keeps c2 from being zero in the division below.
            if ((px == p1x) && (py == p1y) || (p1x == p2x) && (p1y == p2y))
            {
                qx = p1x; qy = p1y;
                return true;
            }
            var ux = p2x - p1x;
            var uy = p2y - p1y;
            var vx = px - p1x;
            var vy = py - p1y;
            double c1, c2;
            var c2_f = ux * ux + uy * uy;
            var c1_f = ux * vx + uy * vy;
            var c1_d = c1_f;
            var c2_d = c2_f;
            c1 = c1_d;
            c2 = c2_d;
            var b = c1 / c2;
            if (b < kEpsilon)
            {
                if (b > -kEpsilon)
                {
                    qx = p1x; qy = p1y;
                    return true;
                }
                return false;
            }
            if (b > 1 - kEpsilon)
            {
                if (b < 1 + kEpsilon)
                {
                    qx = p2x; qy = p2y;
                    return true;
                }
                return false;
            }
            qx = p1x + b * ux;
            qy = p1y + b * uy;
            return true;
        }

        /// <summary>
        /// Haversine formula on a sphere of radius 6371, returning kilometres.
        /// </summary>
        public static double GetDistance(double lat1, double lon1, double lat2, double lon2)
        {
            lat1 = lat1 * radian;
            lon1 = lon1 * radian;
            lat2 = lat2 * radian;
            lon2 = lon2 * radian;

            var dLat = lat2 - lat1;
            var dLon = lon2 - lon1;

            var a = Math.Sin(dLat / 2.0) * Math.Sin(dLat / 2.0) + Math.Cos(lat1) * Math.Cos(lat2) * (Math.Sin(dLon / 2.0) * Math.Sin(dLon / 2.0));
            var c = 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
            return (Radius * c);
        }

        /// <summary>
        /// The longitude difference is taken as lon1 − lon2 and the angle is negated; together
        /// these give the usual initial bearing from point 1 to point 2, brought into 0..360.
        /// Example: (0,0) to (0,1) gives atan2 = −π/2, then 90 + 360, modulo 360 = 90, due east.
        /// </summary>
        public static double GetBearing(double lat1, double lon1, double lat2, double lon2)
        {
            lat1 = lat1 * radian;
            lon1 = lon1 * radian;
            lat2 = lat2 * radian;
            lon2 = lon2 * radian;

            var dLon = lon1 - lon2;

            var y = Math.Sin(dLon) * Math.Cos(lat2);
            var x = Math.Cos(lat1) * Math.Sin(lat2) - Math.Sin(lat1)
                * Math.Cos(lat2) * Math.Cos(dLon);

            return (Math.Atan2(y, x) * (-180.0 / Math.PI) + 360.0) % 360.0;
        }

        /// <summary>
        /// Dead reckoning on a sphere: distance is sog × hours, and π × distance / 10800 treats it
        /// as nautical miles, one per arc-minute. The course is mirrored to 360 − cog and the
        /// longitude change is subtracted, so cog 90 moves east. lat1 and lon1 are overwritten with
        /// the new position.
        /// </summary>
        public static void GetNextLatLon(double sog, double cog, double hours, ref double lat1, ref double lon1)
        {
            var angle = 360.0 - cog % 360;
            var distance = sog * hours;
            var c = pi * angle / 180.0;
            var d = pi * distance / (10800.0);
            var a = pi * lat1 / 180.0;
            var e = pi * lon1 / 180.0;
            var lat2 = Math.Asin(Math.Sin(a) * Math.Cos(d) + Math.Cos(a) * Math.Sin(d) * Math.Cos(c));
            var lon2 = Math.Atan2(Math.Sin(c) * Math.Sin(d) * Math.Cos(a)
                   , Math.Cos(d) - Math.Sin(a) * Math.Sin(lat2));
            var f = (e - lon2 + pi) % (2.0 * pi) - pi;
            lat1 = 180.0 * lat2 / pi;
            lon1 = 180.0 * f / pi;
         }

        public void SetCenter(double lat, double lon)
        {
            c0Lat = lat;
            c0Lon = lon;
        }

        public double GetCenterLat()
        {
            return c0Lat;
        }

        public double GetCenterLon()
        {
            return c0Lon;
        }

        /// <summary>
        /// Longitude is projected as an offset from the centre, so the centre lands at W / 2.
        /// </summary>
        public float GetXfromLon(double lon,int W)
        { // center horizontally
            lock (getXfromLon)
            {
                var x = LonToX(lon - c0Lon);
                return (float)((W / 2.0) + x);
            }

        }

        /// <summary>
        /// Screen y grows downward, so the point's projected y is subtracted from the centre's to
        /// keep north at the top.
        /// </summary>
        public float GetYfromLat(double lat,int H)
        { // center vertically
            lock (getYfromLat)
            {
                var c0lat = LatToY(c0Lat);
                var y = LatToY(lat);
                var dy = c0lat - y;
                return (float)((H / 2.0) + dy);
            }
        }

        /// <summary>
        /// Inverse of GetXfromLon: the pixel offset from the middle is added to the projected
        /// centre and converted back.
        /// </summary>
        public double GetLonFromX(double X, int W)
        { // center
            lock (getLonfromX)
            {
                var dx = X - (W / 2.0);
                var X2 = LonToX(c0Lon);
                X2 = X2 + dx;
                return XToLon(X2);
            }
        }

        /// <summary>
        /// Result is clamped to ±90 degrees.
        /// </summary>
        public double GetLatFromY(double Y, int H)
        { // center
            lock (getLatfromY)
            {
                var dy = Y - (H / 2.0);
                var c0lat = LatToY(c0Lat);
                var lat = YToLat(c0lat - dy);
                if (lat < -90) return -90;
                if (lat > 90) return 90;
                return lat;
            }
        }

        public double LonToX(double lon)
        {
            return R_MAJOR * DegToRad(lon);

        }

        public double LatToY(double lat)
        {
            // Clamped to ±85.0511..., the Web Mercator limit where map height equals width,
            // because y grows without bound toward the poles. At the equator both the tangent and
            // the correction are 1, so y = 0, and northern latitudes give positive y.
            lat = Math.Min(85.051128779806589, Math.Max(lat, -85.051128779806589));

            var phi = DegToRad(lat);
            var sinphi = Math.Sin(phi);
            var con = ECCENT * sinphi;
            con = Math.Pow((1.0 - con) / (1.0 + con), COM);
            var y = Math.Tan(0.5 * (Math.PI * 0.5 - phi)) / con;

            return 0.0 - R_MAJOR * Math.Log(y);

        }

        public double XToLon(double x)
        {
            // Inverse of LonToX; converting to degrees before dividing gives the same result as
            // after.
            return RadToDeg(x) / R_MAJOR;
        }

        /// <summary>
        /// Starts from the spherical inverse and refines phi with the eccentricity term. It stops
        /// when a step is under 1e-9 radians or after 15 passes.
        /// </summary>
        public double YToLat(double y)
        {
            var ts = Math.Exp(-y / R_MAJOR);
            var phi = PI_2 - 2 * Math.Atan(ts);
            double dphi = 1.0;
            for (var i = 0; Math.Abs(dphi) > 0.000000001 && i < 15; i++)
            {
                var con = ECCENT * Math.Sin(phi);
                dphi = PI_2 - 2 * Math.Atan(ts * Math.Pow((1.0 - con) / (1.0 + con), COM)) - phi;
                phi += dphi;
            }
            return RadToDeg(phi);
        }

        /// <summary>
        /// Same haversine as GetDistance but with the equatorial radius, so results are about 0.1
        /// percent larger.
        /// </summary>
        public static double GreatCircleDistance(double lat1, double lon1, double lat2, double lon2)
        {
            var a = (lon2 - lon1) * d2r;
            var c = Math.Pow(Math.Sin((lat2 - lat1) * d2r / 2.0), 2) +
                    Math.Cos(lat1 * d2r) * Math.Cos(lat2 * d2r) * Math.Pow(Math.Sin(a / 2.0), 2);
            var b = 2.0 * Math.Atan2(Math.Sqrt(c), Math.Sqrt(1.0 - c));

            var kmDistance = equatorialEarthRadius * b;
            return kmDistance;
        }

        /// <summary>
        /// Returns about 100 points along the great circle by spherical interpolation, with
        /// fraction i starting at 0 and rising in steps of 0.01 while below 1. The list is empty
        /// when the longitudes differ by more than 160 degrees, or when d + e is 0 and the
        /// longitudes differ by exactly π. For zero distance c is 0, and linear weights replace the
        /// sine ratio to avoid dividing by zero.
        /// </summary>
        public static List<ClassCoordinate> GreateCirclePoints( double lat1, double lon1, double lat2, double lon2)
        {
            var vectors = new List<ClassCoordinate>();
            if (Math.Abs(lon2 - lon1) > 160) return vectors;

            var segments = 0.01;
            var dist = GreatCircleDistance( lat1, lon1, lat2, lon2);
            var angularDistance = dist / equatorialEarthRadius;
            var c = Math.Sin(angularDistance);
            var d = lat1 * d2r;
            var e = lat2 * d2r;
            var f = lon1 * d2r;
            var g = lon2 * d2r;
            var cosd = Math.Cos(d);
            var cose = Math.Cos(e);
            if ((d + e == 0.0) && Math.Abs(f - g) == Math.PI)
                return vectors;
            for (var i = 0.0; i < 1; i += segments)
            {
                var h = c == 0.0 ? 1.0 - i : Math.Sin((1.0 - i) * angularDistance) / c;
                var j = c == 0.0 ? i : Math.Sin((i) * angularDistance) / c;
                var k = h * cosd * Math.Cos(f) + j * cose * Math.Cos(g);
                var l = h * cosd * Math.Sin(f) + j * cose * Math.Sin(g);
                var lat = Math.Atan2(h * Math.Sin(d) + j * Math.Sin(e), Math.Sqrt(k * k + l * l));
                var lon = Math.Atan2(l, k);
                lat /= d2r;
                lon /= d2r;
                vectors.Add(new ClassCoordinate(lat,lon));
            }
            return vectors;
        }

        private double RadToDeg(double rad)
        {
            return rad * RAD2Deg;
        }

        private double DegToRad(double deg)
        {
            return deg * DEG2RAD;
        }

    }
}
