using Xamarin.Forms;

/* This file contains the functions associated with the actions in the main menu.
 */

namespace Velocity
{
    public static class MenuAction
    {
        // Switch the current language to the specified language.
        public static void SwitchLanguageAsync(string language)
        {
            Debugging.Entry();
            Debugging.Out("Switching language to " + language);

            // Change the language property.
            Application.Current.Properties[Constants.KEY_LANGUAGE_SETTING] = language;

            // Re-initialize the language sensitive data.
            Locale.InitLanguage();
            // Set the flag before the menu popup finishes closing, because
            // OnDisappearingAnimationEnd in MenuView reads it to decide whether to refresh the
            // main page and then clears it.
            Globals.SwitchLanguage = true;
            // Persist the new language property so the choice survives a restart.
            Utilities.SaveProperties();
            Debugging.Exit();
        }

        // Prepare to set the distance units 
        public static void SwitchDistanceUnitsAsync(string units)
        {
            Debugging.Entry();
            // The units argument is not used; the selection page takes the distance unit list and
            // reads its title from the string ID.
            Application.Current.MainPage.Navigation.PushAsync(new UnitSelectionPage(Globals.DistanceUnits, Constants.KEY_DISTANCE_UNITS_SETTING, Locale.STRINGID.TITLE_CHOOSE_DISTANCE_UNIT), false);
            Debugging.Exit();
        }

        public static void SwitchTimeUnitsAsync(string units)
        {
            Debugging.Entry();
            // Same as the distance case, but uses the time unit list and the "time" key.
            Application.Current.MainPage.Navigation.PushAsync(new UnitSelectionPage(Globals.TimeUnits, Constants.KEY_TIME_UNITS_SETTING, Locale.STRINGID.TITLE_CHOOSE_TIME_UNIT), false);
            Debugging.Exit();
        }

        /// <summary>
        /// The tag argument is unused; it is there only to match the menu action delegate
        /// signature.
        /// </summary>
        public static void HandleAbout(string tag)
        {
            Debugging.Entry();
            Application.Current.MainPage.Navigation.PushAsync(new AboutPage(), false);
            Debugging.Exit();
        }

        // Display the help screen.
        public static void HandleHelp(string tag)
        {
            Debugging.Entry();
            Application.Current.MainPage.Navigation.PushAsync(new HelpPage(), false);
            Debugging.Exit();
        }
    }
}
