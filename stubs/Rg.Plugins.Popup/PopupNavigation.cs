// Stand-in for Rg.Plugins.Popup's PopupNavigation: a stack of popups over the app's main page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        private readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            page.Parent = Application.Current.MainPage;
            stack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (stack.Count == 0)
                return Task.CompletedTask;
            PopupPage page = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            page.SendDisappearing();
            if (animate)
            {
                // The closing animation ends later on the main thread, after the pop has returned.
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.EndDisappearingAnimation();
                    page.Parent = null;
                });
            }
            else
            {
                page.Parent = null;
            }
            return Task.CompletedTask;
        }
    }
}
