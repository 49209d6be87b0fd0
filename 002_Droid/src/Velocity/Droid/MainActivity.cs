/*
 * Hosts the Forms app on Android. OnCreate sets the layout resources, initialises the popup, ads,
 * Essentials and Forms libraries, and hands the platform compass and device services to App before
 * loading it. OnStart asks for location permission when coarse location isn't granted, and
 * permission results are passed on to Essentials. Back presses go to the popup library first.
 */
using Android.App;
using Android.OS;
using Android.Content.PM;

using Xamarin.Essentials;
using Xamarin.Forms;

using Rg.Plugins.Popup;

using Velocity;
using Velocity.Droid;
using Android.Content;
using Java.Util;
using Android.Hardware;
using Android.Gms.Ads;
using Xamarin.Forms.Platform.Android;

namespace Velocity.Droid
    {
    /// <summary>
    /// Rotation and screen size changes don't recreate the activity, so OnCreate and the App load
    /// aren't repeated.
    /// </summary>
    [Activity(
	Theme = "@style/MainTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.ScreenLayout
	)]

    public class MainActivity : FormsAppCompatActivity
        {
        /// <summary>
        /// Static handle that AndroidDeviceLibrary uses to finish the app. It stays unset until the
        /// end of OnCreate.
        /// </summary>
        public static MainActivity _this;

        protected override void OnCreate(Bundle savedInstanceState)
            {
            Debugging.Entry();
            // These must be set before base.OnCreate, which uses them.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;
            base.OnCreate(savedInstanceState);

            Popup.Init(this, savedInstanceState);

            MobileAds.Initialize(ApplicationContext, "YOUR_ADMOB_APP_ID");

            Xamarin.Essentials.Platform.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // The services are installed before LoadApplication, so they exist when App is
            // constructed.
            App.InitDeviceLocation(new AndroidDeviceLocation());
            App.InitDeviceLibrary(new AndroidDeviceLibrary());
            
            LoadApplication(new App());
            // Assigned after LoadApplication, so code running during App construction can't use
            // this handle yet.
            _this = this;
            Debugging.Exit();
            }

        protected override void OnStart()
            {
            Debugging.Entry();
            base.OnStart();

            // Only coarse location is checked. If it is granted, fine location isn't requested
            // here.
            if (CheckSelfPermission(Android.Manifest.Permission.AccessCoarseLocation) != Permission.Granted)
                {
                RequestPermissions(new[] { Android.Manifest.Permission.AccessCoarseLocation,
                                           Android.Manifest.Permission.AccessFineLocation
                                         }, 0);
                }

            Debugging.Exit();
            }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
            {
            Debugging.Entry();
            // Forwarding lets Essentials finish any permission request it made itself.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            Debugging.Exit();
            }

        public override void OnBackPressed()
            {
            Debugging.Entry();
            // If no popup is open, the library calls base.OnBackPressed. Otherwise the popup
            // consumes the press.
            if (Popup.SendBackPressed(base.OnBackPressed))
                {
                Debugging.Out("Popup window is active");
                }
            else
                {
                Debugging.Out("No popup window is active");
                }

            Debugging.Exit();
            }
        }
    }
