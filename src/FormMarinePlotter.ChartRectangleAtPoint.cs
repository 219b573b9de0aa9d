/*
 * Finds the chart rectangle that contains a latitude/longitude point. Rectangles are built only
 * when some chart kind is enabled in the configuration and its draw-rectangles menu item is
 * checked. They are grouped by purpose, scale or area, and the first one whose bounds hold the
 * point is returned. A missed point, a failed gate or a caught exception all give null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.Speech.Synthesis;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Returns the first catalogue rectangle of chartType covering (lat, lon), or null.
        /// </summary>
        private ClassRectangleLatLon GetChartRectangle(ClassCatalogues catalogues, ChartType chartType, RectangleType rectangleType, double lat, double lon)
        {
            try
            {
                List<ClassRectangleLatLon> lRectangles = new List<ClassRectangleLatLon>();

                // This gate passes if any of the four chart kinds qualifies, whichever chartType
                // was asked for.
                if ((ClassConfiguration.bENC && this.menuEncDrawRectangles.Checked) || (ClassConfiguration.bMCG && this.menuMcgDrawRectangles.Checked) || (ClassConfiguration.bRNC && this.menuRncDrawRectangles.Checked) || (ClassConfiguration.bIMG && this.menuImgDrawRectangles.Checked))
                {
                    switch (rectangleType)
                    {
                        case RectangleType.Purpose:
                            lRectangles = catalogues.MakeChartRectanglesByPurpose(chartType);
                            break;
                        case RectangleType.Scale:
                            // The draw scale is added to the catalogue scales when it is nonzero
                            // and not already listed. For example, {50000, 100000} plus 25000
                            // gives three scales.
                            List<uint> cat = this.GetCatalogueScaleList(chartType);
                            uint DrawScale = this.GetCatalogueDrawScale(chartType);
                            if (DrawScale > 0 && !cat.Contains(DrawScale))
                            {
                                cat.Add(DrawScale);
                            }

                            // With no scales the list stays empty, so the search finds nothing and
                            // null is returned.
                            if (cat.Count > 0)
                            {
                                lRectangles = catalogues.MakeChartRectanglesByScale(chartType, cat);
                            }
                            break;
                        case RectangleType.Area:
                            // This mirrors the scale case, using area values and the draw area.
                            List<uint> catU = this.GetCatalogueAreaList(chartType);
                            uint DrawScaleU = this.GetCatalogueDrawArea(chartType);
                            if (DrawScaleU > 0 && !catU.Contains(DrawScaleU))
                            {
                                catU.Add(DrawScaleU);
                            }

                            if (catU.Count > 0)
                            {
                                lRectangles = catalogues.MakeChartRectanglesByArea(chartType, catU);
                            }
                            break;
                    }

                    foreach (ClassRectangleLatLon r in lRectangles)
                    {
                        // The bounds are inclusive, so a point on an edge matches, and list order
                        // decides among overlapping rectangles.
                        if ((lat <= r.North) && (lat >= r.South) && (lon >= r.West) && (lon <= r.East))
                        {
                            return r;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged with the chart and rectangle types, and the method then
                // falls through to return null.
                ClassErrors.Write("Error0401", "FormMarinePlotter", string.Format(".GetChartRectangle by (lat,lon) {0} {1}\r\n{2}", chartType, rectangleType, ex.Message));
            }
            return null;
        }
    }
}
