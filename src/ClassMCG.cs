/*
 * Keeps a shared list of loaded MCG chart data and answers lookups against it: whether a chart is
 * open, which visible charts' coverage rectangles to draw, and which coastline and sounding points
 * feed the tracer. Path lookups lowercase both sides, while Add compares paths exactly.
 * GetCatalogueData reuses a loaded chart or opens the file itself. It copies the title and
 * coverage bounds into a catalogue record, then takes that chart out of the list and clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarinePlotter
{
    public static class ClassMCG
    {
        /// <summary>
        /// Every method here reads this list; in this class, entries are added only through Add and
        /// removed only by GetCatalogueData.
        /// </summary>
        public static List<ClassMcgData> McgList = new List<ClassMcgData>();

        public static ClassImgCatalogueData GetCatalogueData(string pathname)
        {
            ClassMcgData mcgData;
            // IsLoaded is true only for a listed chart whose opened flag is set, so a listed but
            // unopened chart falls through and the file is opened again into a fresh instance.
            if (IsLoaded(pathname))
            {
                mcgData = GetMcgData(pathname);
            }
            else
            {
                mcgData = new ClassMcgData();
                if (!mcgData.FileOpen(pathname, true, false))
                {
                    ClassErrors.Write("Error1482", "ClassMCG", ".GetCatalogueData ... Could not open the file: \r\n" + pathname);
                    return null;
                }
            }
            if (mcgData == null)
                return null;

            var chartData = new ClassImgCatalogueData
            {
                chartPath = pathname,
                title = mcgData.title
            };

            var rect = mcgData.coverage;
            // The coverage reference is taken first. The chart, whether it was found in the list
            // or just opened, is then removed from McgList and cleared, so after this call it is
            // no longer listed. Remove does nothing if the instance was never in the list.
            McgList.Remove(mcgData);
            mcgData.Clear();

            chartData.latN = rect.North;
            chartData.lonW = rect.West;
            chartData.latS = rect.South;
            chartData.lonE = rect.East;

            return chartData;
        }

        public static List<ClassRectangleLatLon> GetRectangles()
        {
            var rectList = new List<ClassRectangleLatLon>();
            foreach (var mcgData in McgList)
            {
                if (!mcgData.Visible)
                    continue;
                var rect = mcgData.coverage;
                if (rect != null)
                    rectList.Add(rect);
            }
            return rectList;
        }

        /// <summary>
        /// Returns the file name without its extension, e.g. "C:\\charts\\bay.mcg" gives "bay". A
        /// path with no backslash (or the platform's separator), or a file name with no dot, gives "".
        /// </summary>
        public static string GetChartName(string pathname)
        {
            if (string.IsNullOrWhiteSpace(pathname))
                return "";

            // Both the backslash and the platform separator are searched, so Windows-style paths
            // split on any platform. The dot search runs on the file name alone, so
            // "C:\\my.charts\\bay" gives "" rather than "my".
            var idx = pathname.LastIndexOfAny(new[] { '\\', System.IO.Path.DirectorySeparatorChar });
            if (idx > -1)
            {
                pathname = pathname.Substring(idx + 1);
                idx = pathname.LastIndexOf('.');
                if (idx > -1)
                    return pathname.Substring(0, idx);
            }
            return "";
        }

        public static void Add(ClassMcgData mcg)
        {
            foreach (var m in McgList)
            {
                // This match is case-sensitive, unlike GetMcgData and IsLoaded, so the same path
                // in different casing is added twice.
                if (m.pathname == mcg.pathname)
                    return;
            }
            McgList.Add(mcg);
        }

        /// <summary>
        /// Returns coastlines and soruindg points as trace points
        /// </summary>
        /// <param name="pointList">Returns a list of coordinates</param>
        public static void GetTracerPointList(ref List<ClassCoordinate> pointList)
        {
            foreach (var mcgData in McgList)
            {
                // The trace option controls are read for every chart, so the options form must
                // exist before this is called. Points are appended to pointList, which is never
                // cleared here.
                if (ClassForms.formTileCacheTraceOptions.xbTraceChartCoastline.Checked)
                    foreach (var lineItem in mcgData.Lines.list)
                    {
                        if (lineItem.acronym != "COALNE")
                            continue;
                        foreach (var node in lineItem.GetNodeList())
                        {
                            pointList.Add(new ClassCoordinate(node.lat, node.lon));
                        }
                    }

                if (ClassForms.formTileCacheTraceOptions.xbTraceChartDepthSoundings.Checked)
                {
                    // Casting the decimal control values truncates, e.g. 9.7 becomes 9. The bounds
                    // are exclusive: with min 2 and max 10, depths of 2 and 10 are skipped and 5
                    // is added.
                    var max = (int)ClassForms.formTileCacheTraceOptions.nudMaxDepth.Value;
                    var min = (int)ClassForms.formTileCacheTraceOptions.nudMinDepth.Value;

                    foreach (var mcgSounding in mcgData.Soundings.list)
                    {
                        if (min < mcgSounding.depth && mcgSounding.depth < max)
                            pointList.Add(new ClassCoordinate(mcgSounding.node.lat, mcgSounding.node.lon));
                    }
                }
            }
        }

        public static ClassMcgData GetMcgData(string pathname)
        {
            // Both sides are lowercased so the lookup ignores case; the first match wins, and null
            // means the path is not listed.
            pathname = pathname.ToLower();
            foreach (var mcgData in McgList)
            {
                if (pathname == mcgData.pathname.ToLower())
                    return mcgData;
            }
            return null;
        }

        public static bool IsLoaded(string folder, string chartName)
        {
            // A leading backslash is added when missing. If the root folder is "C:\\Mcg", folder
            // "north" and chart "bay.mcg" give "C:\\Mcg\\north\\bay.mcg", while an empty folder
            // gives the root, a backslash and the chart name.
            if (!string.IsNullOrWhiteSpace(folder))
                if (folder[0] != '\\')
                    folder = "\\" + folder;
            return IsLoaded(string.Format("{0}{1}\\{2}", ClassRegistry.GetMcgRootFolder(), folder, chartName));
        }

        public static bool IsLoaded(string pathname)
        {
            pathname = pathname.ToLower();
            foreach (var mcgData in McgList)
            {
                if (pathname == mcgData.pathname.ToLower())
                    return mcgData.opened;
            }
            return false;
        }


    }

}
