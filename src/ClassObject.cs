/*
 * One object type entry with a numeric code and a title given at construction, an acronym set
 * afterwards, a count field and flags for showing the object and its text.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassObject
    {
        public uint count;
        public uint code;
        public SortedDictionary<string, bool> textGroup = new SortedDictionary<string, bool>();
        public bool textVisible = true;
        public bool visible = true;
        public string acronym = "";
        public string title = "";

        public ClassObject(uint code, string title)
        {
            this.code = code;
            this.title = title;
        }
    }
}
