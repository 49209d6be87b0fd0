// Stand-in for the popup plug-in's Android half (Rg.Plugins.Popup.Popup).
using System;
using Android.Content;
using Android.OS;
using Rg.Plugins.Popup.Services;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static void Init(Context context, Bundle bundle)
        {
        }

        /// <summary>
        /// Closes the top popup if one is open and returns true; else runs the handler and returns false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return true;
            }
            backPressedHandler?.Invoke();
            return false;
        }
    }
}
