/*
 * Checks location handling through a PhoneSession: a denied permission shows the
 * BegPermissionsView popup, and an allowed one shows speeds from GPS fixes or, without a GPS
 * speed, from successive positions. The last test drives AndroidDeviceLocation and the
 * magnetometer directly.
 */
using System;
using System.Linq;
using System.Numerics;
using Velocity.Droid;
using Xunit;

namespace Velocity.Tests
{
    public class LocationTests
    {
        /// <summary>
        /// Takes the line right after the first line starting with "[menu_", which on the main page
        /// is the big speed number; ElementAt throws if there is no such line.
        /// </summary>
        static string SpeedLine(string screen) =>
            screen.Split('\n').SkipWhile(l => !l.StartsWith("[menu_")).ElementAt(1);

        [Fact]
        public void DeniedPermissionShowsBegPopupThatOkCloses()
        {
            using var phone = new PhoneSession();
            string screen = phone.Type("deny");
            Assert.Contains("-- popup BegPermissionsView --\nApp Can't Run!\nThis App needs to know your location.", screen);
            Assert.EndsWith("[OK]\n", screen);
            Assert.DoesNotContain("-- popup", phone.Type("tap OK"));
        }

        [Fact]
        public void AllowedPermissionShowsEachGpsSpeedInChosenUnits()
        {
            using var phone = new PhoneSession();
            string screen = phone.Type("allow");
            Assert.DoesNotContain("(permission asked", screen);
            Assert.DoesNotContain("-- popup", screen);

            screen = phone.Type("gps 51.5 -0.12 10", "wait 2");
            // A fix with speed 10 m/s gives 10 × 3600 / 1609.344 ≈ 22.4 miles per hour and 10 ×
            // 3.6 = 36.0 km/h.
            Assert.Contains("22.4\nMiles\nPer\nHour\n[fill.png]\n22.4 MPH\n36.0 KM/H", screen);
            Assert.Equal("44.7", SpeedLine(phone.Type("gps 51.5 -0.12 20", "wait 2")));
        }

        [Fact]
        public void WithoutGpsSpeedTheSpeedIsWorkedOutFromPositions()
        {
            using var phone = new PhoneSession();
            phone.Type("allow");
            for (int i = 0; i < 12; i++)
                phone.Type(FormattableString.Invariant($"gps {51.5 + i * 0.00009} -0.12"), "wait 1");
            double moving = double.Parse(SpeedLine(phone.Screen), System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(moving, 17, 25);

            for (int i = 0; i < 6; i++)
                phone.Type("gps 51.501 -0.12", "wait 1");
            Assert.Equal("0", SpeedLine(phone.Screen));
        }

        [Fact]
        public void HeadingComesFromTheCompassOnceStarted()
        {
            var location = new AndroidDeviceLocation();
            var uteslas = new Vector3(1, 2, 3);
            Assert.Null(location.GetHeading(ref uteslas));

            location.StartServices();
            Phone.Magnetometer.Receive(90);
            Assert.Equal(90, location.GetHeading(ref uteslas).Value, 6);
            // When the heading comes from the compass, GetHeading zeroes the vector passed by ref.
            Assert.Equal(Vector3.Zero, uteslas);
            location.StopServices();
        }
    }
}
