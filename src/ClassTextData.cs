/*
 * Collects text to be painted later, one item per screen position. Each item owns clones of the
 * font and brush it was given, so callers can dispose their own copies. Draw paints the whole
 * list, and Clear disposes the clones before emptying it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassTextData
    {
        public string text = "";
        public Font font;
        public Brush brush;
        public float x = -1f;
        public float y = -1f;

        public ClassTextData(string text, Font font, Brush brush, int x, int y)
        {
            this.brush = (Brush)brush.Clone();
            this.font = (Font)font.Clone();
            this.text = text;
            this.x = x;
            this.y = y;
        }
    }

    public static class ClassTextDrawData
    {
        public static List<ClassTextData> TextList = new List<ClassTextData>();

        public static void AddText(string text, Font font, Brush brush, int x, int y)
        {
            text = text.Trim();
            foreach (ClassTextData s in TextList)
            {
                // Near-duplicate positions are rejected and the first item wins whatever its text.
                // For example, with an entry at (100,50), a new one at (102,48) is dropped, but
                // (103,50) is added.
                if (x - 2 <= s.x && s.x <= x + 2 && y - 2 <= s.y && s.y <= y + 2)
                    return;
            }
            TextList.Add(new ClassTextData(text, font, brush, x, y));
        }

        public static void Draw(Graphics g)
        {
            foreach (ClassTextData s in TextList)
            {
                // Blank text is skipped. Drawing errors are logged so one bad item does not stop
                // the rest from painting.
                if ((s.brush != null) && (s.font != null) && !string.IsNullOrWhiteSpace(s.text))
                {
                    try
                    {
                        g.DrawString(s.text, s.font, s.brush, s.x, s.y);
                    }
                    catch (Exception er)
                    {
                        ClassErrors.Write("Error0806", "ClassTextData", string.Format(".Draw ... {0}", er.Message));
                    }
                }
            }
        }

        public static void Clear()
        {
            // Only Clear releases the cloned GDI objects, so it must run before the list is
            // dropped or refilled.
            foreach (ClassTextData s in TextList)
            {
                if (s.brush != null)
                    s.brush.Dispose();
                if (s.font != null)
                    s.font.Dispose();
            }
            TextList.Clear();
        }
    }
}
