// Stand-in for Xamarin.Essentials' Android half: what the phone tells of itself and of the app.
using System;
using System.IO;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Each property returns a fixed value in this stub, unlike Xamarin.Essentials, which reads the
    /// model, maker, name and OS version of the running device.
    /// </summary>
    public static class DeviceInfo
    {
        public static string Model => "Stand-in Phone";
        public static string Manufacturer => "stubs";
        public static string Name => "stand-in";
        public static string VersionString => "10";
        public static Version Version => new Version(10, 0);
        public static DevicePlatform Platform => new DevicePlatform("Android");
        public static DeviceIdiom Idiom => new DeviceIdiom("Phone");
        public static DeviceType DeviceType => DeviceType.Virtual;
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        public DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public readonly struct DeviceIdiom
    {
        readonly string name;

        public DeviceIdiom(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                // Rotation here is only ever 0 or 90, whereas Xamarin.Essentials reports the
                // display's actual rotation, including 180 and 270.
                bool portrait = Phone.Screen.Height >= Phone.Screen.Width;
                return new DisplayInfo(Phone.Screen.Width * Phone.Screen.Density, Phone.Screen.Height * Phone.Screen.Density, Phone.Screen.Density,
                    portrait ? DisplayOrientation.Portrait : DisplayOrientation.Landscape,
                    portrait ? DisplayRotation.Rotation0 : DisplayRotation.Rotation90);
            }
        }
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation, DisplayRotation rotation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
            Rotation = rotation;
        }

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
        public DisplayOrientation Orientation { get; }
        public DisplayRotation Rotation { get; }
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    public enum DisplayRotation
    {
        Unknown = 0,
        Rotation0 = 1,
        Rotation90 = 2,
        Rotation180 = 3,
        Rotation270 = 4
    }

    /// <summary>Read from the app's AndroidManifest.xml beside the program.</summary>
    public static class AppInfo
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static XElement Manifest => XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        public static string PackageName => (string)Manifest.Attribute("package");
        public static string Name => (string)Manifest.Element("application").Attribute(android + "label");
        public static string VersionString => (string)Manifest.Attribute(android + "versionName");
        public static Version Version => Version.Parse(VersionString);
        public static string BuildString => (string)Manifest.Attribute(android + "versionCode");
        /// <summary>
        /// Always Light in this stub, whereas Xamarin.Essentials reports the device's current light
        /// or dark setting.
        /// </summary>
        public static AppTheme RequestedTheme => AppTheme.Light;
    }

    public enum AppTheme
    {
        Unspecified = 0,
        Light = 1,
        Dark = 2
    }
}
