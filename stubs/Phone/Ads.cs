// Stand-in for Google Mobile Ads (Android.Gms.Ads): the stand-in ad network fills no request.
using System;
using Android.Content;

namespace Android.Gms.Ads
{
    public static class MobileAds
    {
        internal static string AppId { get; private set; }

        public static void Initialize(Context context, string applicationCode)
        {
            AppId = applicationCode;
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize(-1, -2);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : Views.ViewGroup
    {
        public AdView(Context context) : base(context) { }

        public AdSize AdSize { get; set; }
        string adUnitId;

        /// <summary>As on Android, the id can be set only once.</summary>
        public string AdUnitId
        {
            get => adUnitId;
            set => adUnitId = adUnitId == null ? value : throw new InvalidOperationException("The ad unit ID can only be set once on AdView.");
        }
        /// <summary>What the ad network answered to the last request, or null before one.</summary>
        internal string Answer { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Answer = MobileAds.AppId == null ? "not initialized" : "no ad";
        }
    }
}
