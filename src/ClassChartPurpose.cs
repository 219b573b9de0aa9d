namespace MarinePlotter
{
    /// <summary>
    /// A navigational purpose and the chart scales that belong to it, in the usage bands of the
    /// ENC scale ranges: overview smaller than 1:1,500,000, general to 1:350,000, coastal to
    /// 1:90,000, approach to 1:22,000, harbour to 1:4,000 and berthing larger.
    /// </summary>
    public class ClassChartPurpose
    {
        public PURPOSE Purpose { get; }

        public ClassChartPurpose(PURPOSE purpose)
        {
            Purpose = purpose;
        }

        /// <summary>
        /// True when a chart of this scale denominator serves the purpose. All takes every scale.
        /// </summary>
        public bool Fits(uint scale)
        {
            switch (Purpose)
            {
                case PURPOSE.Overview: return scale > 1500000;
                case PURPOSE.General: return scale > 350000 && scale <= 1500000;
                case PURPOSE.Coastal: return scale > 90000 && scale <= 350000;
                case PURPOSE.Approach: return scale > 22000 && scale <= 90000;
                case PURPOSE.Harbour: return scale > 4000 && scale <= 22000;
                case PURPOSE.Berthing: return scale <= 4000;
                default: return true;
            }
        }
    }
}
