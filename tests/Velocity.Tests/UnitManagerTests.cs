/*
 * Checks how many decimal places UnitManager.GetFormat gives, and that the global distance and
 * time tables convert speeds in metres per second.
 */
using Velocity;
using Xunit;

namespace Velocity.Tests
{
    public class UnitManagerTests
    {
        [Fact]
        public void FormatAddsPlacesOnlyForNegativeSignificance()
        {
            Assert.Equal("{0:#,##0.#}", UnitManager.GetFormat(1, 4));
            Assert.Equal("{0:#,##0.#}", UnitManager.GetFormat(-4, 4));
            Assert.Equal("{0:#,##0.###}", UnitManager.GetFormat(-2, 0));
        }

        [Fact]
        public void GlobalTablesConvertMetresPerSecond()
        {
            double hour = Globals.TimeUnits.GetConversion(Locale.STRINGID.UNIT_HOURS);
            // For 10 m/s, the result should be about 22.37 mph and exactly 36 km/h, which are
            // checked to 2 and 6 decimal places.
            double mph = 10 * Globals.DistanceUnits.GetConversion(Locale.STRINGID.UNIT_MILES) * hour;
            double kph = 10 * Globals.DistanceUnits.GetConversion(Locale.STRINGID.UNIT_KILOMETERS) * hour;
            Assert.Equal(22.37, mph, 2);
            Assert.Equal(36.0, kph, 6);
        }
    }
}
