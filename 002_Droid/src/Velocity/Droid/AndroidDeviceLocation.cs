/*
 * Feeds the shared code's compass heading from the platform compass. StartServices (re)subscribes
 * and starts monitoring, and each reading is cached. GetHeading then returns only that cached
 * value and never waits for the sensor. StopServices undoes a successful start, which is tracked
 * by the started flag.
 */
using System;
using System.Numerics;
using Android.App;
using Android.Content;
using Android.Hardware;
using Xamarin.Forms;

using Android.Content.PM;
using Android.OS;
using Velocity;
using Java.Lang;
using Exception = System.Exception;
using Xamarin.Essentials;

namespace Velocity.Droid
    {
    public class AndroidDeviceLocation : IDeviceLocation
        {
        /// <summary>
        /// Null until the first reading arrives. StopServices keeps it, so GetHeading still returns
        /// the last heading after a stop.
        /// </summary>
        double? lastHeading;
        bool started = false;

        public void StartServices()
            {
            // Stopping first lets Start run again when monitoring is already on.
            if (Compass.IsMonitoring)
                {
                Compass.Stop();
                started = false;
                }

            try
                {
                // Any earlier handler of this object is taken off first, so repeated starts keep
                // one; StopServices takes it off again.
                Compass.ReadingChanged -= OnReadingChanged;
                Compass.ReadingChanged += OnReadingChanged;
                // Fastest rate with the low-pass filter on, which smooths the jittery raw
                // readings.
                Compass.Start(SensorSpeed.Fastest, true);
                // Reached only if Start didn't throw, so a failed start leaves started false and
                // StopServices does nothing.
                started = true;
                }
            catch (FeatureNotSupportedException fnsEx)
                {
                // Feature not supported on device
                Debugging.Out("Feature not supported exception: " + fnsEx.Message);
                }
            catch (Java.Lang.Exception ex)
                {
                Debugging.Out("Exception: " + ex.Message);
                // Other error has occurred.
                }
            }

        public void StopServices()
            {
            // Compass.Stop is only called for a start this object completed.
            if (started)
                {
                Compass.Stop();
                Compass.ReadingChanged -= OnReadingChanged;
                started = false;
                }
            }

        public bool IsStarted()
            {
            return started;
            }

        public double? GetHeading(ref Vector3 uteslas)
            {
            // No field strength is reported; the vector is zeroed so callers never read stale
            // values.
            uteslas.X = 0.0f;
            uteslas.Y = 0.0f;
            uteslas.Z = 0.0f;
            return lastHeading;
            }

        void OnReadingChanged(object sender, CompassChangedEventArgs e)
            {
            // Degrees measured from magnetic north, cached for the next GetHeading call.
            lastHeading = e.Reading.HeadingMagneticNorth;
            }
        }
    }
