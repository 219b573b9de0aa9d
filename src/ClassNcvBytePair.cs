/*
 * Holds two byte values, X and Y, given to the constructor.
 */
namespace MarinePlotter
{
    public class ClassNcvBytePair
    {
        public byte X;
        public byte Y;

        public ClassNcvBytePair(byte x, byte y)
        {
            X = x;
            Y = y;
        }
    }
}
