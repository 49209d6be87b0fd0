// Stand-in for Xamarin.Essentials' Android half: Geolocation and Compass on the phone's GPS and magnetometer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Geolocation
    {
        public static Task<Location> GetLastKnownLocationAsync()
        {
            EnsurePermission();
            return Task.FromResult(Phone.Gps.Newest == null ? null : new Location(Phone.Gps.Newest));
        }

        /// <summary>
        /// The request and its accuracy are ignored in this stub, which waits for the next fix with
        /// no time limit; Xamarin.Essentials uses the accuracy to choose how the fix is taken and
        /// gives up after the request's timeout.
        /// </summary>
        public static async Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            EnsurePermission();
            return new Location(await Phone.Gps.NextAsync());
        }

        static void EnsurePermission()
        {
            if (new Permissions.LocationWhenInUse().CheckStatusAsync().Result != PermissionStatus.Granted)
                throw new PermissionException("LocationWhenInUse permission was not granted: Denied");
        }
    }

    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
    }

    public class Location
    {
        internal Location(Phone.GpsFix fix)
        {
            Latitude = fix.Latitude;
            Longitude = fix.Longitude;
            Speed = fix.Speed;
            Timestamp = fix.Time;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }

        /// <summary>Great-circle distance by the haversine formula.</summary>
        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            const double earthRadiusKm = 6371.0;
            double dLat = Radians(locationEnd.Latitude - locationStart.Latitude);
            double dLon = Radians(locationEnd.Longitude - locationStart.Longitude);
            double a = Math.Pow(Math.Sin(dLat / 2), 2) +
                Math.Cos(Radians(locationStart.Latitude)) * Math.Cos(Radians(locationEnd.Latitude)) * Math.Pow(Math.Sin(dLon / 2), 2);
            double km = earthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? km / 1.609344 : km;
        }

        static double Radians(double degrees) => degrees * Math.PI / 180.0;
    }

    public static class LocationExtensions
    {
        public static double CalculateDistance(this Location locationStart, Location locationEnd, DistanceUnits units) =>
            Location.CalculateDistance(locationStart, locationEnd, units);
    }

    public enum DistanceUnits
    {
        Kilometers = 0,
        Miles = 1
    }

    public enum SensorSpeed
    {
        Default = 0,
        UI = 1,
        Game = 2,
        Fastest = 3
    }

    public readonly struct CompassData
    {
        public CompassData(double headingMagneticNorth)
        {
            HeadingMagneticNorth = headingMagneticNorth;
        }

        public double HeadingMagneticNorth { get; }
    }

    public class CompassChangedEventArgs : EventArgs
    {
        public CompassChangedEventArgs(CompassData reading)
        {
            Reading = reading;
        }

        public CompassData Reading { get; }
    }

    public static class Compass
    {
        static bool lowPass;
        static readonly Queue<double> recent = new Queue<double>();

        public static bool IsMonitoring { get; private set; }

        public static event EventHandler<CompassChangedEventArgs> ReadingChanged;

        /// <summary>
        /// The sensor speed is ignored in this stub, while Xamarin.Essentials uses it to set how
        /// often the magnetometer is sampled.
        /// </summary>
        public static void Start(SensorSpeed sensorSpeed, bool applyLowPassFilter)
        {
            if (IsMonitoring)
                throw new InvalidOperationException("Compass has already been started.");
            lowPass = applyLowPassFilter;
            recent.Clear();
            Phone.Magnetometer.Reading += OnReading;
            IsMonitoring = true;
        }

        public static void Stop()
        {
            Phone.Magnetometer.Reading -= OnReading;
            IsMonitoring = false;
        }

        /// <summary>The low-pass filter takes the mean direction of the last ten readings.</summary>
        static void OnReading(double degrees)
        {
            recent.Enqueue(degrees * Math.PI / 180.0);
            if (recent.Count > (lowPass ? 10 : 1))
                recent.Dequeue();
            double heading = Math.Atan2(recent.Sum(Math.Sin), recent.Sum(Math.Cos)) * 180.0 / Math.PI;
            ReadingChanged?.Invoke(null, new CompassChangedEventArgs(new CompassData((heading + 360.0) % 360.0)));
        }
    }
}
