using System;
using System.Collections.Generic;

/* This file holds the lists of units for distance and time that the menu option selects among, and builds the
 * number format used to show speeds for those combinations.
 */

namespace Velocity
{
    /// <summary>
    /// Holds one list of units, for distance or for time, with each unit's conversion factor and
    /// significance.
    /// </summary>
    public class UnitManager
    {
        public class UnitEntry
        {
            public Locale.STRINGID Name { get; set; } = Locale.STRINGID.EMPTY_STRING;
            public double ConvertValue { get; set; } = 1;
            public int Significance { get; set; } = 1;
        }

        public List<UnitEntry> UnitList { get; private set; }

        public UnitManager(List<UnitEntry> list)
        {
            UnitList = list;
        }

        /// <summary>
        /// Throws NullReferenceException if the name is not in the list.
        /// </summary>
        public double GetConversion(Locale.STRINGID name)
        {
            return UnitList.Find(element => element.Name == name).ConvertValue;
        }

        public int GetSignificance(Locale.STRINGID name)
        {
            return UnitList.Find(element => element.Name == name).Significance;
        }

        /// <summary>
        /// Builds a composite format with one decimal place, and adds more optional places when the
        /// combined significance is negative. For example, sigDist -2 and sigTime 0 gives
        /// "{0:#,##0.###}".
        /// </summary>
        public static string GetFormat(int sigDist, int sigTime)
        {
            string formatStat = "{0:#,##0.#";
            int compensation = sigDist + sigTime;
            if (compensation < 0)
                formatStat = formatStat.PadRight(formatStat.Length + Math.Abs(compensation), '#');
            formatStat = formatStat + "}";
            return formatStat;
        }
    }
}
