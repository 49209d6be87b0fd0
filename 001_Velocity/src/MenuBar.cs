/*
 * Builds the bar shown at the top of a page: a dark grid with the localized program name centered
 * across its width and a menu image at the right edge. Tapping the image opens MenuView as a popup
 * through the Rg.Plugins.Popup navigation service. On iOS, a first grid row of
 * Constants.PIXELS_IPHONE_NOTCH height pushes the content below the notch; on other platforms that
 * row has zero height. The bar's allocated size is stored in Area after each layout pass.
 */
using System;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;

/* This file defines a grid element that can be placed at the top of a Page to serve as the menu bar.
 */

namespace Velocity
{
    public class MenuBar : ContentView
    {
        private readonly Color colorBackground = Color.FromHex("#000020");

        /// <summary>
        /// Stays 0x0 until the first layout pass calls OnSizeAllocated.
        /// </summary>
        public Size Area { get; set; } = new Size(0, 0);

        public MenuBar()
        {
            this.Content = BuildView();
        }

        private View BuildView()
        {
            Debugging.Entry();
            // Create a label for this page.
            string programName = Locale.GetString(Locale.STRINGID.PROGRAM_NAME);
            AppLabel labelProgramName = new AppLabel()
            {
                Text = programName,
                TextColor = Color.FromHex("#FFFFFF"),
                BackgroundColor = colorBackground,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                FontFamily = Utilities.GetAppFont()
            };

            // Create a button that will bring up the dropdown for other features.
            string menuSource = (string) Application.Current.Properties[Constants.KEY_LANGUAGE_SETTING] == Constants.VALUE_SPANISH_FLAG ? Constants.FILE_MENU_ES : Constants.FILE_MENU_EN;
            // The image file follows the saved language: only the Spanish flag value gives the
            // Spanish menu image, and any other value gives the English one.
            Image buttonMenu = new Image()
            {
                Source = menuSource,

                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                BackgroundColor = colorBackground,
                Scale = 0.65,
                Margin = new Thickness(0, 0, 0, 0),
            };

            TapGestureRecognizer tapGestureRecognizerMenu = new TapGestureRecognizer();
            tapGestureRecognizerMenu.Tapped += OnTapMenu;
            buttonMenu.GestureRecognizers.Add(tapGestureRecognizerMenu);

            // Compensate for the display area at the top of the screen in iOS.
            int heightPhoneOS = DeviceInfo.Platform.ToString() == "iOS" ? Constants.PIXELS_IPHONE_NOTCH : 0;

            // Paste the labels and button into a grid.
            Grid grid = new Grid()
            {
                BackgroundColor = colorBackground,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = heightPhoneOS },
                    new RowDefinition { Height = GridLength.Star },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star},
                    new ColumnDefinition { Width = new GridLength(
                        1, GridUnitType.Auto) },
                }
            };
            // Left 0, right 2, top 1, bottom 2: the title spans both columns of row 1, so it is
            // centered on the full bar width rather than on the space left of the image.
            grid.Children.Add(labelProgramName, 0, 2, 1, 2);
            // The image takes the Auto-width column of the same row, so that column is only as
            // wide as the image, and the image overlaps the title's right end.
            grid.Children.Add(buttonMenu, 1, 1);

            Debugging.Exit();
            return grid;
        }

        private async void OnTapMenu(object sender, EventArgs args)
        {
            Debugging.Entry();
            Debugging.Out("Menu bar menu tapped.");
            // The popup is pushed without animation; MenuView pops itself when any entry is
            // clicked.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new MenuView(), false);
            Debugging.Exit();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            Debugging.Entry();
            base.OnSizeAllocated(width, height);
            Debugging.Out("Menu bar area: " + width.ToString() + "x" + height.ToString());
            // Set after the base call, so Area matches the size just allocated to the bar.
            this.Area = new Size(width, height);
            Debugging.Exit();
        }
    }
}
