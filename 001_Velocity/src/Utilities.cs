using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Newtonsoft.Json;


namespace Velocity
{
  public static class Utilities
  {



    /// <summary>
    /// Prototype for a sound effect handler
    /// </summary>
    public static void PlaySoundEffect(string filename)
    {
      Debugging.Out("Sound effects disabled. Won't play " + filename);
    }

    /// <summary>
    /// Serializes a object to JSON notation.
    /// </summary>
    /// <param name="obj">The object to serialize.</param>
    /// <returns>The JSON string.</returns>
    public static string SerializeToJson(Object obj)
    {
      try
      {
        return JsonConvert.SerializeObject(obj);
      }
      catch (Exception e)
      {
        Debugging.Out(e.Message);
        // A bare throw keeps the original stack trace after logging.
        throw;
      }
    }

    /// <summary>
    /// Deserializes JSON into an object.
    /// </summary>
    /// <param name="jsonObj">The JSON string to deserialize from.</param>
    /// <returns>The deserialized object.</returns>
    /// <typeparam name="T">The object to serialize as.</typeparam>
    public static T DeserializeFromJson<T>(string jsonObj)
    {
      try
      {
        return JsonConvert.DeserializeObject<T>(jsonObj);
      }
      catch (Exception e)
      {
        Debugging.Out(e.Message);
        throw;
      }
    }

    /// <summary>
    /// Initializes the platform specific page settings.
    /// </summary>
    /// <param name="page">Page we are executing on.</param>
    public static void InitPlatformSpecificPageSettings(Xamarin.Forms.Page page)
    {
      NavigationPage.SetHasNavigationBar(page, false);
    }

    /// <summary>
    /// Return the standard app font.
    /// </summary>
    public static string GetAppFont()
    {
      // The resource must be an OnPlatform<string>. Its implicit conversion picks the value for
      // the running platform.
      return (string)(OnPlatform<string>)Application.Current.Resources["BauhausDemiBold"];
    }

    /// <summary>
    /// Return readable font.
    /// </summary>
    public static string GetReadableFont()
    {
      return (string)(OnPlatform<string>)Application.Current.Resources["OpenSansBold"];
    }

    /// <summary>
    /// Save properties, also updates in memory settings.
    /// </summary>
    public async static void SaveProperties()
    {
      Debugging.Entry();

      Debugging.DumpSettings();
      // Each entry must hold a boxed int. Another numeric type throws InvalidCastException, and a
      // missing key throws KeyNotFoundException.
      Globals.DistanceUnitsIndex = (int)Application.Current.Properties[Constants.KEY_DISTANCE_UNITS_SETTING];
      Globals.TimeUnitsIndex = (int)Application.Current.Properties[Constants.KEY_TIME_UNITS_SETTING];

      // Callers are not awaited and return before storage finishes. The in-memory globals are
      // already updated above.
      await Application.Current.SavePropertiesAsync();
      
      Debugging.Exit();
    }

    /// <summary>
    /// Test if a nullable double is null or zero, simplifies calculations for testing divide-by-zero.
    /// </summary>
    public static bool IsNullOrZero(double? value)
    {
      // The comparison is exact, so a tiny non-zero value such as 1e-300 returns false.
      return value == null || value == 0;
    }

    /// <summary>
    /// Utility conversion.
    /// </summary>
    public static double DegreesToRadians(double degrees)
    {
      // For example, 180 gives π and 90 gives about 1.5708.
      return degrees * Math.PI / 180.0;
    }
  }
}
