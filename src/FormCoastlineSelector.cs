/*
 * Four private nested classes, named after the chart types the form's catalogue handlers switch
 * on, each pair a catalogue data record with a Rectangle. Each keeps both values in public fields
 * that its constructor sets and callers may change later.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
	public partial class FormCoastlineSelector
	{
        private class ClassEncRectangle
        {
            public ClassCatalogueData data;
            public Rectangle rectangle;
            /// <summary>
            /// Stores both arguments as given, with no null or size check, so null data or an empty
            /// Rectangle is kept unchanged.
            /// </summary>
            public ClassEncRectangle(ClassCatalogueData data, Rectangle rectangle)
            { this.rectangle = rectangle; this.data = data; }
        }
        /// <summary>
        /// Same layout as the class above; a change to one class does not carry over to the other
        /// three.
        /// </summary>
        private class ClassRncRectangle
        {
            public ClassCatalogueData data;
            public Rectangle rectangle;
            public ClassRncRectangle(ClassCatalogueData data, Rectangle rectangle)
            { this.rectangle = rectangle; this.data = data; }
        }
        private class ClassImgRectangle
        {
            public ClassCatalogueData data;
            public Rectangle rectangle;
            public ClassImgRectangle(ClassCatalogueData data, Rectangle rectangle)
            { this.rectangle = rectangle; this.data = data; }
        }
        private class ClassMcgRectangle
        {
            public ClassCatalogueData data;
            public Rectangle rectangle;
            public ClassMcgRectangle(ClassCatalogueData data, Rectangle rectangle)
            { this.rectangle = rectangle; this.data = data; }
        }
    }
}
