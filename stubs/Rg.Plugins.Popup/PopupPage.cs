// Stand-in for Rg.Plugins.Popup's PopupPage: a page shown over the app by PopupNavigation.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        protected virtual void OnDisappearingAnimationEnd()
        {
        }

        internal void EndDisappearingAnimation()
        {
            OnDisappearingAnimationEnd();
        }
    }
}
