/*
 * Checks that ClassMID maps the first three digits of an MMSI to a country name, and an unlisted
 * code to an empty string.
 */
using Xunit;

namespace MarinePlotter.Tests
{
    public class AisCountryTests
    {
        [Fact]
        public void VesselCountryComesFromTheFirstThreeDigitsOfItsMmsi()
        {
            // The lookup table is filled before any GetCountry call.
            ClassMID.InitializeMidDictionary();
            string mmsi = "366123456";

            // Here "366123456" gives the code "366".
            Assert.Equal("United States of America", ClassMID.GetCountry(mmsi.Substring(0, 3)));
            Assert.Equal("", ClassMID.GetCountry("999"));
        }
    }
}
