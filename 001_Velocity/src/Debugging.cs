/*
 * Static diagnostics helpers that format device, app, font, culture and settings details into
 * banner-framed lines and pass each line to Out, plus Entry/Exit tracing that names the calling
 * method from the stack. Out returns without using its argument, so nothing is written anywhere.
 * Every call still does its work first: the Dump methods read platform and settings values, and
 * Entry/Exit build a StackTrace each time. DumpSettings depends on the app's stored settings and
 * on the unit tables in Globals.
 */
using System;

using Xamarin.Forms;
using Xamarin.Essentials;
using System.Globalization;
using System.Diagnostics;
using System.Reflection;


namespace Velocity
{
    public static class Debugging
    {
        public static void DumpDisplayInfo()
        {
            // Read once so that all of the lines below describe the same snapshot of the display.
            DisplayInfo display = DeviceDisplay.MainDisplayInfo;

            Out("************************* DISPLAY INFO *****************************************");
            Out("Resolution:  " + display.Width + "x" + display.Height);
            Out("Density:     " + display.Density);
            Out("Orientation: " + display.Orientation);
            Out("Rotation:    " + display.Rotation);
            Out("********************************************************************************");
        }

        /// <summary>
        /// Idiom separates phone, tablet, desktop and similar form factors, while DeviceType tells
        /// a physical device from a virtual one.
        /// </summary>
        public static void DumpSystemInfo()
        {
            Out("************************* SYSTEM INFO ******************************************");
            Out("Name:     " + DeviceInfo.Name);
            Out("Platform: " + DeviceInfo.Platform + " " + DeviceInfo.Idiom);
            Out("Version:  " + DeviceInfo.Version + " (" + DeviceInfo.VersionString + ")");
            Out("Model:    " + DeviceInfo.Manufacturer + " " + DeviceInfo.Model);
            Out("Type:     " + DeviceInfo.DeviceType);
            Out("********************************************************************************");
        }

        public static void DumpAppInfo()
        {
            Out("*************************** APP INFO *******************************************");
            Out("Name:    " + AppInfo.Name);
            Out("Package: " + AppInfo.PackageName);
            Out("Version: " + AppInfo.Version + " (" + AppInfo.VersionString + ")");
            Out("Build:   " + AppInfo.BuildString);
            Out("Theme:   " + AppInfo.RequestedTheme);
            Out("********************************************************************************");
        }

        public static void DumpFontSizeDefaults()
        {
            Out("************************** FONT SIZES ******************************************");
            // Sizes are what Xamarin.Forms reports for Label on the running platform, so this dump
            // differs from device to device.
            Out("Default:  " + Device.GetNamedSize(NamedSize.Default, typeof(Label)));
            Out("Micro:    " + Device.GetNamedSize(NamedSize.Micro, typeof(Label)));
            Out("Small:    " + Device.GetNamedSize(NamedSize.Small, typeof(Label)));
            Out("Medium:   " + Device.GetNamedSize(NamedSize.Medium, typeof(Label)));
            Out("Large:    " + Device.GetNamedSize(NamedSize.Large, typeof(Label)));
            Out("Body:     " + Device.GetNamedSize(NamedSize.Body, typeof(Label)));
            Out("Header:   " + Device.GetNamedSize(NamedSize.Header, typeof(Label)));
            Out("Title:    " + Device.GetNamedSize(NamedSize.Title, typeof(Label)));
            Out("Subtitle: " + Device.GetNamedSize(NamedSize.Subtitle, typeof(Label)));
            Out("Caption:  " + Device.GetNamedSize(NamedSize.Caption, typeof(Label)));
            Out("********************************************************************************");
        }

        public static void DumpCultureInfo()
        {
            // CurrentUICulture is the culture used for resource lookup, which can differ from
            // CurrentCulture, the one used for number and date formatting.
            CultureInfo culture = CultureInfo.CurrentUICulture;

            Out("************************** CULTURE INFO ****************************************");
            Out("EnglishName:                    " + culture.EnglishName);
            Out("NativeName:                     " + culture.NativeName);
            Out("DisplayName:                    " + culture.DisplayName);
            Out("Name:                           " + culture.Name);
            Out("TwoLetterISOLanguageName:       " + culture.TwoLetterISOLanguageName);
            Out("ThreeLetterISOLanguageName:     " + culture.ThreeLetterISOLanguageName);
            Out("ThreeLetterWindowsLanguageName: " + culture.ThreeLetterWindowsLanguageName);
            // TextInfo, NumberFormat, Calendar and DateTimeFormat are objects, so these lines show
            // whatever their ToString returns rather than their individual fields.
            Out("TextInfo:                       " + culture.TextInfo);
            Out("NumberFormat:                   " + culture.NumberFormat);
            Out("LCID:                           " + culture.LCID);
            Out("KeyboardLayoutId:               " + culture.KeyboardLayoutId);
            Out("IetfLanguageTag:                " + culture.IetfLanguageTag);
            Out("Calendar:                       " + culture.Calendar);
            Out("DateTimeFormat:                 " + culture.DateTimeFormat);
            Out("********************************************************************************");
        }

        public static void DumpSettings()
        {
            // Both settings must already exist in Application.Current.Properties as boxed ints: a
            // missing key throws KeyNotFoundException, and any other stored type throws
            // InvalidCastException.
            int distanceIndex = (int)Xamarin.Forms.Application.Current.Properties[Constants.KEY_DISTANCE_UNITS_SETTING];
            int timeIndex = (int)Xamarin.Forms.Application.Current.Properties[Constants.KEY_TIME_UNITS_SETTING];

            Out("************************** APP SETTINGS ****************************************");
            Out("Language:          " + Xamarin.Forms.Application.Current.Properties[Constants.KEY_LANGUAGE_SETTING]);
            Out("Distance Index:    " + distanceIndex);
            // The stored index is used directly as a position in each unit table's UnitList, so it
            // has to match the entry order defined in Globals.
            Out("Distance STRINGID: " + Globals.DistanceUnits.UnitList[distanceIndex].Name);
            Out("Time Index:        " + timeIndex);
            Out("Time STRINGID:     " + Globals.TimeUnits.UnitList[timeIndex].Name);
            Out("********************************************************************************");
        }

        /// <summary>
        /// Debugging output.
        /// </summary>
        /// <param name="msg"></param>
        public static void Out(string msg)
        {
            // DO NOTHING
            return;
        }

        /// <summary>
        /// Given a frame in the stack, get the method name of that frame.
        /// </summary>
        /// <param name="frame"></param>
        /// <returns></returns>
        public static string GetCurrentMethod(int frame = 1)
        {
            // Frame 0 of a new StackTrace is GetCurrentMethod itself, so the default of 1 names
            // its direct caller. A frame number past the stack's depth makes GetFrame return null,
            // and the next line then throws.
            var st = new StackTrace();
            var sf = st.GetFrame(frame);

            MethodBase method = sf.GetMethod();
            // ReflectedType is concatenated as its full type name, giving text like
            // Velocity.BegPermissionsView::OnOkayButton.
            return (method.ReflectedType + "::" + method.Name);
        }

        /// <summary>
        /// Dump an entry message.
        /// </summary>
        public static void Entry()
        {
            // Depth 2 skips GetCurrentMethod and Entry itself, naming the method that called
            // Entry.
            string entry = GetCurrentMethod(2);
            Out("Entry - " + entry);
        }

        /// <summary>
        /// Dump an exit message.
        /// </summary>
        public static void Exit()
        {
            // Uses the same depth as Entry, so the name reported is that of Exit's caller.
            Out("Exit - " + GetCurrentMethod(2));
        }
    }
}
