/*
 * Builds a credits page that closes when tapped. The constructor loads the XAML, attaches one tap
 * recognizer to both `layout` and `overlord`, and then fills `layout` with labels. The first label
 * is the program name at title size. The second is the version line, which ends with
 * `AppInfo.VersionString`, at large size. After those comes one medium label per entry of
 * `tableAbout`, in array order. Any tap pops the page from the main navigation stack without
 * animation.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velocity
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : ContentPage
    {
        /// <summary>
        /// Array order is display order, and the `EMPTY_STRING` entries separate the credit groups
        /// from each other.
        /// </summary>
        private readonly Locale.STRINGID[] tableAbout = new Locale.STRINGID[]
            {   Locale.STRINGID.ABOUT_COPYRIGHT,
                Locale.STRINGID.ABOUT_ALLRIGHTS,
                Locale.STRINGID.EMPTY_STRING,
                Locale.STRINGID.ABOUT_MANAGEMENT_BY,
                Locale.STRINGID.ABOUT_WRITTEN_BY,
                Locale.STRINGID.ABOUT_ARTWORK_BY,
                Locale.STRINGID.ABOUT_TESTING_BY,
                Locale.STRINGID.ABOUT_LOCALIZATION,
                Locale.STRINGID.EMPTY_STRING,
                Locale.STRINGID.ABOUT_SPECIAL_THANKS,
                Locale.STRINGID.ABOUT_THANKS_LINE1,
                Locale.STRINGID.EMPTY_STRING,
                Locale.STRINGID.ABOUT_NO_HUMANS,
                Locale.STRINGID.EMPTY_STRING
            };

        public AboutPage()
        {
            Debugging.Entry();
            InitializeComponent();

            // One recognizer instance is shared by both views, so a tap on either one reaches
            // `OnTap`.
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnTap;
            layout.GestureRecognizers.Add(tapGestureRecognizer);
            overlord.GestureRecognizers.Add(tapGestureRecognizer);

            // This must come after `InitializeComponent`, because `layout` only exists once the
            // XAML is loaded.
            BuildAboutScreen();
            Debugging.Exit();
        }

        private void OnTap(object sender, EventArgs e)
        {
            Debugging.Entry();
            // Pops from `Application.Current.MainPage`'s navigation rather than this page's own,
            // so it assumes this page sits on top of that stack; `false` turns off the pop
            // animation.
            Application.Current.MainPage.Navigation.PopAsync(false);
            Debugging.Exit();
        }

        /// <summary>
        /// Holds the shared styling for every line; headings reuse it and override only `FontSize`
        /// after construction.
        /// </summary>
        private class AboutLabel: AppLabel
        {
            public AboutLabel(string label)
            {
                Text = label;
                TextColor = Color.White;
                FontFamily = Utilities.GetReadableFont();
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                FontAttributes = FontAttributes.Bold;
                HorizontalOptions = LayoutOptions.Start;
                HorizontalTextAlignment = TextAlignment.Start;
                VerticalTextAlignment = TextAlignment.Center;
                Margin = new Thickness(4,0,0,0);
                Padding = new Thickness(0,0,0,0);

                LineHeight = 1.2;
            }
        }
        private void BuildAboutScreen()
        {
            Debugging.Entry();
            Title = Locale.GetString(Locale.STRINGID.MENU_ABOUT);

            AboutLabel program_name = new AboutLabel(Locale.GetString(Locale.STRINGID.PROGRAM_NAME));
            program_name.FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label));
            layout.Children.Add(program_name);

            AboutLabel version = new AboutLabel(Locale.GetString(Locale.STRINGID.ABOUT_VERSION) + " " + AppInfo.VersionString);
            version.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            layout.Children.Add(version);

            // Each ID is resolved once, when the page is built, so the text follows the locale in
            // effect at that moment.
            foreach (Locale.STRINGID i in tableAbout)
            {
                AboutLabel label = new AboutLabel(Locale.GetString(i));
                layout.Children.Add(label);
            }
            Debugging.Exit();
        }

    }
}
