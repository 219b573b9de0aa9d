/*
 * Holds one vector record with its identification fields, pointers to other vector records,
 * attributes and 2-D or 3-D coordinates. SetValue fills the numeric fields from parsed subfields,
 * and the drawing methods pass the coordinate lists to the point, sounding and line drawing code.
 * The Find methods hit-test a lat/lon box, and GetStartNode/GetEndNode resolve pointers through a
 * chart's VCdictionary. VridComparer orders records by rcid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassVRID
    {
        public uint rcnm;//  1 MNEM Record name
        public uint rcid;//  2 RCID Record identification number
        public uint rver;// 13 RVER Record version number
        public uint ruin;// 17 RUIN Record update instruction

        public bool bHasFeatureInformation;
        public ClassVRPC VRPC;
        public ClassSGCC SGCC;
        public List<ClassATTV> ATTVlist = new List<ClassATTV>();
        public List<ClassVRPT> VRPTlist = new List<ClassVRPT>();
        public List<ClassSG2D> SG2Dlist = new List<ClassSG2D>();
        public List<ClassSG3D> SG3Dlist = new List<ClassSG3D>();

        public ClassVRID()
        {
        }

        /// <summary>
        /// Every value must first parse as an int, and negatives are reinterpreted bitwise, so "-1"
        /// becomes "4294967295". Text that is not an integer, or is above int.MaxValue such as
        /// "3000000000", is logged as Error1373 and the call returns before any field is set.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            var name = DataType.name;
            var type = DataType.type;
            int tempValue;
            try
            {
                // negative values are reinterpreted as unsigned
                tempValue = Convert.ToInt32(value);
                if (tempValue < 0)
                {
                    value = ((uint)tempValue).ToString();
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1373", "ClassVRID",
                    string.Format(".SetValue: [{0}]:[{1}] to type [{2}] ... {3}", name, value, type, e.Message));
                return;
            }

            try
            {
                switch (name)
                {
                    // name                             // Descriptoin
                    case "RCNM": rcnm = Convert.ToUInt32(value); break; //1 MNEM Record name
                    case "RCID": rcid = Convert.ToUInt32(value); break;// 2 RCID Record identification number
                    case "RVER": rver = Convert.ToUInt32(value); break;//13 RVER Record version number
                    case "RUIN": ruin = Convert.ToUInt32(value); break;//17 RUIN Record update instruction
                    default:
                        ClassErrors.Write("Error1375", "ClassVRID",
                            string.Format(".SetValue: unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1376", "ClassVRID",
                    string.Format(".SetValue: [{0}]:[{1}] to type [{2}] ... {3}", name, value, type, e.Message));

            }
        }

        /// <summary>
        /// Draws only records with two or more points; single points are handled by DrawNodePoints.
        /// </summary>
        public void DrawVectorPoints(Graphics g)
        {
            if (SG2Dlist.Count > 1)
            {
                foreach (var p in SG2Dlist)
                {
                    p.Draw(g);
                }
            }
        }
        /// <summary>
        /// Draws every point whatever the count; the single-point branch has the same effect as the
        /// loop.
        /// </summary>
        public void DrawAllPoints(Graphics g)
        {
            if (SG2Dlist.Count == 0) return;
            if (SG2Dlist.Count == 1)
            {
                SG2Dlist[0].Draw(g);
                return;
            }
            foreach (var p in SG2Dlist)
            {
                p.Draw(g);
            }
        }
        /// <summary>
        /// Draws only records holding exactly one point.
        /// </summary>
        public void DrawNodePoints(Graphics g)
        {
            if (SG2Dlist.Count == 1)
            {
                SG2Dlist[0].Draw(g);
            }
        }

        public void DrawSoundingText(Graphics g)
        {
            foreach (var soundings in SG3Dlist)
            {
                soundings.DrawText(g);
            }
        }

        public void DrawSoundingDot(Graphics g)
        {
            foreach (var soundings in SG3Dlist)
            {
                soundings.DrawDot(g);
            }

        }

        /// <summary>
        /// Copies the points in list order into a ClassVector so they are drawn as one connected
        /// line, passing arrow on.
        /// </summary>
        public void DrawLine(Graphics g, bool arrow)
        {
            if (SG2Dlist.Count > 1)
            {
                var v = new ClassVector();
                foreach (var sg in SG2Dlist)
                {
                    v.List.Add(new ClassCoordinate(sg.lat, sg.lon));
                }
                v.DrawLine(g, arrow);
            }
        }

        /// <summary>
        /// Returns the first point inside the box, edges included, or null; the test needs west ≤
        /// east.
        /// </summary>
        public ClassSG2D FindPoint(double north, double west, double south, double east)
        {
            foreach (var sg in SG2Dlist)
            {
                var lat = sg.lat;
                var lon = sg.lon;
                if (west <= lon && lon <= east && south <= lat && lat <= north)
                {
                    return sg;
                }
            }
            return null;
        }

        /// <summary>
        /// Same inclusive box test, but returns this record when any of its points falls inside.
        /// </summary>
        public ClassVRID FindVRID(double north, double west, double south, double east)
        {
            foreach (var sg in SG2Dlist)
            {
                var lat = sg.lat;
                var lon = sg.lon;
                if (west <= lon && lon <= east && south <= lat && lat <= north)
                {
                    return this;
                }
            }
            return null;
        }

        /// <summary>
        /// Takes the first pointer with topology indicator 1 and record name 120 whose id is in the
        /// chart's VCdictionary, or returns null. GetEndNode does the same with indicator 2.
        /// </summary>
        public ClassVRID GetStartNode(ClassEncData chart)
        {
            foreach (var vrpt in VRPTlist)
            {
                if (vrpt.topi == 1 && vrpt.rcnm == 120 && chart.s57Data.VCdictionary.ContainsKey(vrpt.rcid))
                {
                    return chart.s57Data.VCdictionary[vrpt.rcid];
                }
            }
            return null;
        }
        
        public ClassVRID GetEndNode(ClassEncData chart)
        {
            foreach (var vrpt in VRPTlist)
            {
                if (vrpt.topi == 2 && vrpt.rcnm == 120 && chart.s57Data.VCdictionary.ContainsKey(vrpt.rcid))
                {
                    return chart.s57Data.VCdictionary[vrpt.rcid];
                }
            }
            return null;

        }

        /// <summary>
        /// Comparison for sorting: nulls come first, then ascending rcid, and equal ids compare as
        /// 0.
        /// </summary>
        public static int VridComparer(ClassVRID v1, ClassVRID v2)
        {
            if (v1 == null)
            {
                if (v2 == null) return 0;
                return -1;
            }

            if (v2 == null) return 1;

            if (v1.rcid == v2.rcid) return 0;

            return (v1.rcid < v2.rcid) ? -1 : 1;
        }

    }
}
