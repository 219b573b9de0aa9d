using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Picks the chart areas whose catalogue rectangles are drawn.
    /// </summary>
    public class FormChartAreas : FormChartValues
    {
        public FormChartAreas(ChartType chartType) : base(chartType, "Area") { }

        protected override uint GetValue(ClassCatalogueData data) => data.Area;

        public List<uint> AreaList => ValueList;

        public uint DrawArea => DrawValue;
    }
}
