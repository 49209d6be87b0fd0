/*
 * Hosts an AdMob banner for the shared AdmobControl element on Android. The renderer builds the
 * AdView once an element is attached, and builds a fresh one whenever the element's ad unit id
 * changes. CreateAdView reads the id from Element, so it can only run while an element is set.
 * Each new banner requests an ad as soon as it is built.
 */
using System.ComponentModel;

using Android.Content;
using Android.Gms.Ads;
using Android.Widget;

using Velocity;
using Velocity.Droid;

using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(AdmobControl), typeof(AdMobViewRenderer))]
namespace Velocity.Droid
    {
    public class AdMobViewRenderer : ViewRenderer<AdmobControl, AdView>
        {
        public AdMobViewRenderer(Context context) : base(context)
            {
            Debugging.Entry();
            Debugging.Exit();
            }

        protected override void OnElementChanged(ElementChangedEventArgs<AdmobControl> e)
            {
            Debugging.Entry();
            base.OnElementChanged(e);

            // Only an attached element with no native view yet gets a banner, so repeated element
            // changes don't stack AdViews.
            if (e.NewElement != null && Control == null)
                {
                SetNativeControl(CreateAdView());
                }
            Debugging.Exit();
            }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
            Debugging.Entry();
            base.OnElementPropertyChanged(sender, e);

            // Only the ad unit id is mirrored after creation; other element property changes leave
            // the AdView as it is. An AdView takes its ad unit id only once, so a new id gets a new
            // banner.
            if (e.PropertyName == AdmobControl.AdUnitIdProperty.PropertyName)
                {
                SetNativeControl(CreateAdView());
                }
            Debugging.Exit();
            }

        AdView CreateAdView()
            {
            Debugging.Entry();
            // SmartBanner lets the SDK choose the banner size from the screen, so the logged width
            // and height come from the SDK and not from this code.
            AdView adView = new AdView(Context)
                {
                AdSize = AdSize.SmartBanner,
                AdUnitId = Element.AdUnitId,
                };

            Debugging.Out("Ad size: " + adView.AdSize.Width + "x" + adView.AdSize.Height);
            
            // The banner fills its parent on both axes.
            adView.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                                                                                       LinearLayout.LayoutParams.MatchParent);

            // Loading starts here with a default request, before the view has been placed in the
            // layout.
            adView.LoadAd(new AdRequest.Builder().Build());

            Debugging.Exit();
            return adView;
            }
        }
    }
