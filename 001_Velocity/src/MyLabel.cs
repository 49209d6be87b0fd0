using Xamarin.Essentials;
using Xamarin.Forms;

namespace Velocity
{
    /// <summary>
    /// Base class for a consistent inherited control.
    /// </summary>
    public class AppLabel : Label
    {
        /// <summary>
        /// Sets the shared app font so every label derived from this matches.
        /// </summary>
        public AppLabel()
        {
            FontFamily = Utilities.GetAppFont();
        }
    }

    /// <summary>
    /// Base class for a consistent inherited control.
    /// </summary>
    public class AppButton : Button
    {
        /// <summary>
        /// Same shared font for buttons.
        /// </summary>
        public AppButton()
        {
            FontFamily = Utilities.GetAppFont();
        }
    }
}
