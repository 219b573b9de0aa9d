/*
 * Holds the settings for drawing a line: colors, dash style, width, and flags for corners,
 * highlighting and arrows, each with a default value.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MarinePlotter
{
    public class ClassLineStyle
    {
        public Color SampleBackColor = Color.Blue;

        public DashStyle LineStyle;

        public bool bDrawCorner = false;
        public bool bHighlight = false;
        public bool bArrows = false;

        /// <summary>
        /// Looked up from the shared color table each time an instance is created.
        /// </summary>
        public Color HighlightColor = ClassColors.Colors.GetColor("CHWHT");
        public Color LineColor = Color.LimeGreen;

        public string CornerType = "Dot";

        public int LineWidth = 3;
    }
}
