/*
 * Shows a help screen whose title and texts come from Locale strings, and closes it when the user
 * taps on it. The constructor loads the XAML, attaches one shared tap handler, then fills in the
 * texts.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velocity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        public HelpPage()
        {
            Debugging.Entry();

            // Must run first, since it creates layout, overlord and the labels used below.
            InitializeComponent();

            // One recognizer serves both views, so a tap on either runs OnTap.
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnTap;
            layout.GestureRecognizers.Add(tap);
            overlord.GestureRecognizers.Add(tap);

            BuildHelpPage();

            Debugging.Exit();
        }

        /// <summary>
        /// Event for the tapping of the help page closing it.
        /// </summary>
        private void OnTap(object sender, System.EventArgs e)
        {
            Debugging.Entry();

            // Pops the top page of the main page's stack without animation; the task is not
            // awaited.
            Application.Current.MainPage.Navigation.PopAsync(false);

            Debugging.Exit();
        }

        /// <summary>
        /// Builds the help page out of preset string values.
        /// </summary>
        private void BuildHelpPage()
        {
            Debugging.Entry();

            Title = Locale.GetString(Locale.STRINGID.MENU_HELP);
            disclaimer.Text = Locale.GetString(Locale.STRINGID.HELP_DISCLAIMER);
            titleHowTo.Text = Locale.GetString(Locale.STRINGID.HELP_TITLE_HOWTO);
            bodyHowTo.Text = Locale.GetString(Locale.STRINGID.HELP_BODY_HOWTO);
            titleIssues.Text = Locale.GetString(Locale.STRINGID.HELP_TITLE_ISSUES);
            bodyIssues.Text = Locale.GetString(Locale.STRINGID.HELP_BODY_ISSUES);

            Debugging.Exit();
        }
    }
}
