using System.Collections.Generic;

namespace MarinePlotter
{
    /// <summary>
    /// Picks the chart scales whose catalogue rectangles are drawn.
    /// </summary>
    public class FormChartScales : FormChartValues
    {
        public FormChartScales(ChartType chartType) : base(chartType, "Scale") { }

        protected override uint GetValue(ClassCatalogueData data) => data.Scale;

        public List<uint> ScaleList => ValueList;

        public uint DrawScale => DrawValue;
    }
}
