/*
 * Holds the catalogue built by ClassDisplay.UpdateCodeGenerator: one ClassDisplayCode per object
 * class, which keys ClassPrimCode attribute lists by primitive.
 */
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassDisplayCode
    {
        public uint objl;
        public SortedDictionary<uint, ClassPrimCode> PrimCode = new SortedDictionary<uint, ClassPrimCode>();
        public ClassDisplayCode(uint objl) { this.objl = objl; }
    }
    public class ClassPrimCode
    {
        public uint prim;

        public List<ClassATTF> ATTFlist = new List<ClassATTF>();


        public List<string> codeLines = new List<string>();

        public ClassPrimCode(uint prim) { this.prim = prim; }

        /// <summary>
        /// Matches on attl alone, scanning the list from the start.
        /// </summary>
        public bool Contains(ClassATTF attf)
        {
            foreach (var item in ATTFlist)
            {
                if (item.attl == attf.attl) return true;
            }

            return false;
        }
    }
}
