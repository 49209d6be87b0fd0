// Stand-in for Rg.Plugins.Popup's extensions namespace, which App.xaml.cs imports; nothing in it is called.
namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtensions
    {
    }
}
