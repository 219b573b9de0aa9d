/*
 * Holds a snapshot of a chart image's path, x/y offsets and four palette-modified flags, taken
 * from a ClassImgData.
 */
namespace MarinePlotter
{
    class ClassRncChartWarning
    {
        public string Pathname;

        public double xOffset, yOffset;

        public bool bRgbModified = false, bDayModified = false,
                bDskModified = false, bNgtModified = false;

        /// <summary>
        /// Values are copied once here, so later changes to data do not show up in this object.
        /// </summary>
        public ClassRncChartWarning(ClassImgData data) {

            Pathname = data.pathname;
            xOffset = data.xOffset;
            yOffset = data.yOffset;
            bDayModified = data.bDayModified;
            bDskModified = data.bDskModified;
            bNgtModified = data.bNgtModified;
            bRgbModified = data.bRgbModified;
        }
    }
}
