/*
 * Launches the app in a PhoneSession and checks, as screen text, what the first screen shows and
 * what rotating and pressing back do. One test skips the session and binds an AdmobControl to its
 * AdMobViewRenderer directly, to check that a later AdUnitId change reaches the native AdView.
 */
using Android.Gms.Ads;
using Velocity.Droid;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Velocity.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void SplashOpensMainPageWithRenderersAndAsksForLocation()
        {
            using var phone = new PhoneSession();
            Assert.Contains("== MainPage", phone.Screen);
            Assert.Contains("Speed, What?\n[menu_english.png]\n<Calculating> (scale 0.83)\nMiles\nPer\nHour\n[fill.png]", phone.Screen);
            Assert.Contains("[ad ca-app-pub-0000000000000000/1111111111: no ad]", phone.Screen);
            Assert.Contains("(permission asked: android.permission.ACCESS_COARSE_LOCATION, android.permission.ACCESS_FINE_LOCATION) allow | deny", phone.Screen);

            // Landscape gives a smaller font that fits, so the label is no longer scaled.
            Assert.Contains("<Calculating>\nMiles", phone.Type("rotate"));
        }

        [Fact]
        public void BannerTakesANewAdUnitId()
        {
            var ad = new AdmobControl { AdUnitId = "ca-app-pub-0000000000000000/1111111111" };
            IPhoneRenderer renderer = new AdMobViewRenderer(Android.App.Application.Context);
            renderer.SetElement(ad);
            // Set after SetElement, so the renderer must pass property changes on, not only copy
            // the id when the element is first bound.
            ad.AdUnitId = "ca-app-pub-0000000000000000/2222222222";
            Assert.Equal("ca-app-pub-0000000000000000/2222222222", ((AdView)renderer.NativeView).AdUnitId);
        }

        [Fact]
        public void BackOnMainPageClosesTheApp()
        {
            using var phone = new PhoneSession();
            Assert.EndsWith("(app closed)", phone.Type("back"));
            Assert.Equal(0, phone.ExitCode());
        }
    }
}
