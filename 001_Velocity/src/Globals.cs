/*
 * Process-wide mutable state shared through static properties: the ad view, the
 * location-permission and language-switch flags, the selected unit indexes and two fixed unit
 * tables. The indexes are positions in those tables, so entry order is part of their meaning.
 * Reordering or inserting entries changes which unit a stored index selects.
 */
using System.Collections.Generic;

namespace Velocity
{
    public static class Globals
    {
        public static AdmobControl AdmobView { get; set; } = null;

        public static bool HasLocationPermission { get; set; } = false;

        public static bool SwitchLanguage { get; set; } = false;

        /// <summary>
        /// The default of 0 selects the first distance entry, miles.
        /// </summary>
        public static int DistanceUnitsIndex { get; set; } = 0;
        /// <summary>
        /// Each distance ConvertValue is the amount of that unit in one meter. For example, 1500 m
        /// × 0.001 = 1.5 km, and 1 m × 3.28084 = 3.28084 ft.
        /// </summary>
        public static UnitManager DistanceUnits { get; } = new UnitManager(new List<UnitManager.UnitEntry>()
            {
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_MILES, ConvertValue = 0.000621371, Significance = -4 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_KILOMETERS, ConvertValue = 0.001, Significance = -3 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_NAUTICAL_MILES, ConvertValue = 0.000539957, Significance = -4 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_METERS, ConvertValue = 1, Significance = 1 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_FEET, ConvertValue = 3.28084, Significance = 1 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_YARDS, ConvertValue = 1.09361, Significance = 1 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_INCHES, ConvertValue = 39.3701, Significance = 2 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_CENTIMETERS, ConvertValue = 100, Significance = 3 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_FURLONGS, ConvertValue = 0.004970954545454546, Significance = -3 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_CUBITS, ConvertValue = 2.1872, Significance = 1 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_LEAGUES, ConvertValue = 0.000179986, Significance = -4 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_PARSECS, ConvertValue = 0.0000000000000000324078, Significance = -17 },
            });

        /// <summary>
        /// The default of 0 selects the first time entry, hours, not seconds.
        /// </summary>
        public static int TimeUnitsIndex { get; set; } = 0;
        /// <summary>
        /// Time entries work the other way round from distance: ConvertValue is the number of
        /// seconds in one unit, so 7200 s becomes 2 hours by dividing by 3600. A year is taken as
        /// 365 days, or 31,536,000 s.
        /// </summary>
        public static UnitManager TimeUnits { get; } = new UnitManager(new List<UnitManager.UnitEntry>()
            { 
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_HOURS, ConvertValue = 3600.0, Significance = 4 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_SECONDS, ConvertValue = 1.0, Significance = 1 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_MINUTES, ConvertValue = 60.0, Significance = 2 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_DAYS, ConvertValue = 24 * 3600.0, Significance = 5 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_WEEKS, ConvertValue = (7 * 24) * 3600.0, Significance = 6 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_FORTNIGHTS, ConvertValue = (14 * 24) * 3600.0, Significance = 7 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_YEARS, ConvertValue = (365 * 24) * 3600.0, Significance = 8 },
                new UnitManager.UnitEntry() { Name = Locale.STRINGID.UNIT_YAHRENS, ConvertValue = (250 * 24) * 3600.0, Significance = 8 },
            });
    }
}
