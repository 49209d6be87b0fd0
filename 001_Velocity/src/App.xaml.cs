/*
 * Bootstraps the app: the constructor logs diagnostics, seeds persisted settings into resources
 * and Globals, starts a location permission check without awaiting it, and sets a NavigationPage
 * as the root. Platform code supplies location and library implementations through the static Init
 * methods. CheckPermissions calls DeviceLocation.StartServices once permission is granted, so
 * InitDeviceLocation must have run by then.
 */
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Velocity
{
	public partial class App : Application
	{
		//////////////////////////////////////////////////////////////////////
		public static IDeviceLocation DeviceLocation { get; private set; }

		//////////////////////////////////////////////////////////////////////
		public static IDeviceLibrary DeviceLibrary { get; private set; }

		//////////////////////////////////////////////////////////////////////
		public App ()
		{
			Debugging.Entry ();
			InitializeComponent ();
			InitGlobals ();
			Debugging.DumpSystemInfo ();
			Debugging.DumpDisplayInfo ();
			Debugging.DumpAppInfo ();
			Debugging.DumpFontSizeDefaults ();
			Debugging.DumpCultureInfo ();
			// CheckPermissions is async void, so the constructor does not wait for it: MainPage is
			// assigned before the user answers any permission prompt.
			CheckPermissions ();
			MainPage = new NavigationPage (new MainPage ());
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		protected override void OnStart ()
		{
			Debugging.Entry ();
			// Handle when your app starts
			base.OnStart ();
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		protected override void OnSleep ()
		{
			Debugging.Entry ();
			// Handle when your app sleeps
			base.OnSleep ();
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		protected override void OnResume ()
		{
			Debugging.Entry ();
			// Handle when your app resumes
			base.OnResume ();
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		public static void InitDeviceLocation (IDeviceLocation userDeviceLocationImpl)
		{
			Debugging.Entry ();
			// Stored statically and read later by CheckPermissions; if it is still null when
			// permission is granted, StartServices throws.
			DeviceLocation = userDeviceLocationImpl;
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		public static void InitDeviceLibrary (IDeviceLibrary userDeviceLibraryImpl)
		{
			Debugging.Entry ();
			DeviceLibrary = userDeviceLibraryImpl;
			Debugging.Exit ();
		}

		//////////////////////////////////////////////////////////////////////
		private void InitGlobals ()
		{
			Debugging.Entry ();

			Resources.Add ("fileFill", Constants.FILE_FILL);
			Resources.Add ("fileRufus", Constants.FILE_RUFUS);

			// The language is chosen only on first run. A UI culture of "es" selects the Spanish
			// flag; any other language, such as "fr", selects English.
			if (!Current.Properties.ContainsKey (Constants.KEY_LANGUAGE_SETTING)) {
				string language = (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "es") ? Constants.VALUE_SPANISH_FLAG : Constants.VALUE_ENGLISH_FLAG;
				Current.Properties [Constants.KEY_LANGUAGE_SETTING] = language;
			}

			// On first run 0 is saved and Globals.DistanceUnitsIndex keeps its default. Otherwise
			// the saved value is unboxed, which needs a stored int; any other type throws
			// InvalidCastException.
			if (!Current.Properties.ContainsKey (Constants.KEY_DISTANCE_UNITS_SETTING)) {
				Current.Properties [Constants.KEY_DISTANCE_UNITS_SETTING] = 0;
			} else {
				Globals.DistanceUnitsIndex = (int) Current.Properties [Constants.KEY_DISTANCE_UNITS_SETTING];
			}

			if (!Current.Properties.ContainsKey (Constants.KEY_TIME_UNITS_SETTING)) {
				Current.Properties [Constants.KEY_TIME_UNITS_SETTING] = 0;
			} else {
				Globals.TimeUnitsIndex = (int) Current.Properties [Constants.KEY_TIME_UNITS_SETTING];
			}

			Debugging.DumpSettings ();

			Debugging.Exit ();
		}
		private async void CheckPermissions ()
		{
			Debugging.Entry ();

			// Only Granted starts location services. Any other status clears the flag and shows
			// the popup without animation.
			PermissionStatus statusLocation = await CheckAndRequestPermissionAsync (new Permissions.LocationWhenInUse ());
			if (statusLocation == PermissionStatus.Granted) {
				Globals.HasLocationPermission = true;
				Debugging.Out ("Permission allowed!");

				DeviceLocation.StartServices ();
			} else {
				Globals.HasLocationPermission = false;
				Debugging.Out ("Permission denied!");
				await PopupNavigation.Instance.PushAsync (new BegPermissionsView (), false);
			}

			Debugging.Exit ();
		}
		public async Task<PermissionStatus> CheckAndRequestPermissionAsync<T> (T permission) where T : Xamarin.Essentials.Permissions.BasePermission
		{
			Debugging.Entry ();

			// The request is made only when the permission is not already granted, so a user who
			// granted it earlier sees no prompt.
			var status = await permission.CheckStatusAsync ();
			if (status != PermissionStatus.Granted) {
				status = await permission.RequestAsync ();
			}

			Debugging.Exit ();

			return status;
		}
	}
}
