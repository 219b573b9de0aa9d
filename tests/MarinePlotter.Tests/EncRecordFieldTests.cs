/*
 * Checks that ClassVRPC stores each value under the subfield whose ClassDataType name it is given,
 * and that a leading asterisk on a ClassDataType name sets repeatable and is left out of the name.
 */
using Xunit;

namespace MarinePlotter.Tests
{
    public class EncRecordFieldTests
    {
        [Fact]
        public void VectorPointerControlFieldTakesItsSubfieldsByName()
        {
            var vrpc = new ClassVRPC();

            vrpc.SetValue(new ClassDataType("VPUI", "b11"), "1");
            vrpc.SetValue(new ClassDataType("VPIX", "b12"), "3");
            vrpc.SetValue(new ClassDataType("NVPT", "b12"), "2");
            // A value that does not parse keeps the one read before.
            vrpc.SetValue(new ClassDataType("NVPT", "b12"), "x");

            // NVPT holds 2, the last value that parsed, because the "x" set after it was ignored.
            Assert.Equal(1u, vrpc.vpui);
            Assert.Equal(3u, vrpc.vpix);
            Assert.Equal(2u, vrpc.nvpt);
        }

        [Fact]
        public void AnAsteriskMarksARepeatingSubfieldAndIsNotPartOfItsName()
        {
            // Only the asterisk differs between the two cases: it sets repeatable and is stripped,
            // so the name reads YCOO, while RCNM has none and stays single.
            var repeating = new ClassDataType("*YCOO", "b24");
            var single = new ClassDataType("RCNM", "b11");

            Assert.True(repeating.repeatable);
            Assert.Equal("YCOO", repeating.name);
            Assert.False(single.repeatable);
        }
    }
}
