/*
 * Pairs a 16-bit node id with a byte length; the constructor sets both fields.
 */
using System;
namespace MarinePlotter
{
    public class ClassNcvAreaFillVector
    {
        public UInt16 nid;
        public byte length = 1;

        public ClassNcvAreaFillVector(UInt16 nid, byte length)
        {
            this.length = length;
            this.nid = nid;
        }
    }
}
