using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

/* This file defines a popup page that appears in response to the user tapping the menu button in the menu bar on
 * a main page.
 */

namespace Velocity
{
    /// <summary>
    /// Popup menu. Each row lays a transparent button over a label, and the button text is the
    /// entry's tag, which OnClick uses as the key into ActionTable.
    /// </summary>
    public class MenuView : PopupPage
    {
        /* This array holds the entries to be added to the menu grid. The display formatting of some entries masks
         * differences between their contents and the standard format.
         * 
         * N.B. There is some slop in the height of the display that could cause the bottom entry to be clipped. If
         * that happens, either menu item titles could be shortened or padding above and below the buttons could
         * be reduced.
         */
        private class MenuEntry
        {
            public string Tag { get; set; }
            public Locale.STRINGID TitleID { get; set; }
            /// <summary>
            /// Non-actionable rows are section headings and are drawn in bold.
            /// </summary>
            public bool Actionable { get; set; } // False means the buttons on this row are disabled.
            /// <summary>
            /// Selected rows are drawn in yellow, others in white.
            /// </summary>
            public bool Selected { get; set; } // True means the buttons are highlighted.
            public bool Indented { get; set; }
        }

        // N.B. Think carefully about the effects of timing of the construction of this table before messing around with it.
        private List<MenuEntry> MenuEntryTable = new List<MenuEntry>()
        {
            new MenuEntry() { Tag = "language", TitleID = Locale.STRINGID.MENU_LANGUAGE, Actionable = false, Selected = false, Indented = false },
            new MenuEntry() { Tag = Constants.VALUE_ENGLISH_FLAG, TitleID = Locale.STRINGID.MENU_ENGLISH, Actionable = true, Selected = false, Indented = true },
            new MenuEntry() { Tag = Constants.VALUE_SPANISH_FLAG, TitleID = Locale.STRINGID.MENU_SPANISH, Actionable = true, Selected = false, Indented = true },

            new MenuEntry() { Tag = "distance", TitleID = Locale.STRINGID.MENU_DISTANCE_UNITS, Actionable = false, Selected = false, Indented = false },
            new MenuEntry() { Tag = TAG_DISTANCE_UNITS, TitleID = Locale.STRINGID.MENU_DISTANCE_PLACEHOLDER, Actionable = true, Selected = true, Indented = true },

            new MenuEntry() { Tag = "time", TitleID = Locale.STRINGID.MENU_TIME_UNITS, Actionable = false, Selected = false, Indented = false },
            new MenuEntry() { Tag = TAG_TIME_UNITS, TitleID = Locale.STRINGID.MENU_TIME_PLACEHOLDER, Actionable = true, Selected = true, Indented = true },

            new MenuEntry() { Tag = TAG_HELP, TitleID = Locale.STRINGID.MENU_HELP, Actionable = true, Selected = false, Indented = false },
            new MenuEntry() { Tag = TAG_ABOUT, TitleID = Locale.STRINGID.MENU_ABOUT, Actionable = true, Selected = false, Indented = false },
        };

        // Map menu item tags onto action code to execute when that menu item is selected. The functions
        // should take the tag as input.
        /// <summary>
        /// Keys must match the MenuEntry tags exactly, since the clicked button's text is used for
        /// the lookup. Headings such as "language" have no entry, so clicking them only closes the
        /// menu.
        /// </summary>
        private Dictionary<string, MenuActionFunction> ActionTable = new Dictionary<string, MenuActionFunction>()
        {
            { Constants.VALUE_ENGLISH_FLAG, MenuAction.SwitchLanguageAsync },
            { Constants.VALUE_SPANISH_FLAG, MenuAction.SwitchLanguageAsync },
            { TAG_DISTANCE_UNITS, MenuAction.SwitchDistanceUnitsAsync },
            { TAG_TIME_UNITS, MenuAction.SwitchTimeUnitsAsync },
            { TAG_HELP, MenuAction.HandleHelp },
            { TAG_ABOUT, MenuAction.HandleAbout },
        };

        /// <summary>
        /// These constants are referred to by the field initializers above. Because they are const,
        /// they are usable there whatever their order in the file.
        /// </summary>
        private const string TAG_HELP = "help";
        private const string TAG_ABOUT = "about";
        private const string TAG_DISTANCE_UNITS = "distance units";
        private const string TAG_TIME_UNITS = "time units";

        private static readonly double heightGridEntryFont = Device.GetNamedSize(NamedSize.Large, typeof(Label));
        /// <summary>
        /// Each row is 1.5 times the Large font size tall; for example, a font size of 20 gives
        /// 30-unit rows.
        /// </summary>
        private static readonly double paddingGridEntryHeight = 1.5;

        /// <summary>
        /// Button sized to one third of the main page width and one row height, so a tap anywhere
        /// over the row's label hits it.
        /// </summary>
        private class GridButton : Button
        {
            bool bMeasured = false;
            bool bSelf = false;

            /// <summary>
            /// Measures with a height constraint of 0 so the button does not ask for height from
            /// its text.
            /// </summary>
            protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
            {
                if (!bSelf)
                {
                    // Setting the size requests below causes another measure; bSelf marks that one
                    // so it does not trigger the resize again.
                    bMeasured = true;
                }
                return base.OnMeasure(widthConstraint, 0);
            }

            protected override void OnSizeAllocated(double width, double height)
            {
                base.OnSizeAllocated(width, height);
                // Only resize after an outside measure; the allocation that follows our own size
                // requests clears bSelf, and the loop ends.
                if (bMeasured)
                {
                    bMeasured = false;
                    bSelf = true;
                    this.WidthRequest = Application.Current.MainPage.Width / 3;
                    this.HeightRequest = paddingGridEntryHeight * heightGridEntryFont;
                }
                else
                {
                    bSelf = false;
                }
            }
        }

        private readonly Color colorBackground = Color.FromHex("#000020");
        // How much indentation per nesting level.
        private const string INDENT = "      ";

        public MenuView()
        {
            Debugging.Entry();
            this.Content = BuildMenu();
            Debugging.Exit();
        }

        public View BuildMenu()
        {
            // BuildMenu may be called again to redraw, so the previous content is dropped first.
            this.Content = null; // Reset in case this is a display update.
            // Must run before any rows are made, since MakeEntry reads Selected and TitleID.
            UpdateSelections(); // Make sure the correct units are displayed.

            StackLayout stackMenu = new StackLayout
            {
                MinimumHeightRequest = 0,
                Spacing = 0,
                Padding = 0,
                Margin = 0,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = heightGridEntryFont * paddingGridEntryHeight * MenuEntryTable.Count
            };
            
            foreach (MenuEntry entry in MenuEntryTable)
            {
                Grid entryGrid = MakeEntry(entry);
                stackMenu.Children.Add(entryGrid);
            }

            // Put a frame around the contents to delineate the menu
            Frame frameMenu = new Frame
            {
                BackgroundColor = colorBackground,
                Content = stackMenu,
                BorderColor = Color.White
            };

            // Associate all the menu elements with the overlay
            StackLayout stackOverall = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
            };
            stackOverall.Children.Add(frameMenu);

            return stackOverall;
        }

        private void UpdateSelections()
        {
            // Find returns null if a tag is missing, and the assignments below would then throw.
            MenuEntry english = MenuEntryTable.Find(element => element.Tag == Constants.VALUE_ENGLISH_FLAG);
            MenuEntry spanish = MenuEntryTable.Find(element => element.Tag == Constants.VALUE_SPANISH_FLAG);
            MenuEntry entryDistanceUnits = MenuEntryTable.Find(element => element.Tag == TAG_DISTANCE_UNITS);
            MenuEntry entryTimeUnits = MenuEntryTable.Find(element => element.Tag == TAG_TIME_UNITS);

            // Mark the appropriate language selection entries.
            if ((string) App.Current.Properties[Constants.KEY_LANGUAGE_SETTING] == Constants.VALUE_ENGLISH_FLAG)
            {
                english.Selected = true;
                spanish.Selected = false;
            }
            else
            {
                english.Selected = false;
                spanish.Selected = true;
            }

            // Get the current distance and time units
            entryDistanceUnits.TitleID = Globals.DistanceUnits.UnitList[Globals.DistanceUnitsIndex].Name;
            entryTimeUnits.TitleID = Globals.TimeUnits.UnitList[Globals.TimeUnitsIndex].Name;
        }

        // Close the menu but before doing so, make note of which selection will be made.
        private void OnClick(object sender, EventArgs e)
        {
            Debugging.Entry();

            // Close the menu.
            CloseMenu();

            // Run the action behind the selected button
            Button button = (Button)sender;
            // The tag is taken from the button text, which is invisible because TextColor is
            // transparent.
            string tag = button.Text;
            MenuActionFunction action;
            // The action runs after the pop has been started but not awaited, so a page it pushes
            // may appear while the popup is still closing.
            if (ActionTable.TryGetValue(tag, out action))
                action(tag);

            Debugging.Exit();
        }

        private void CloseMenu()
        {
            Debugging.Entry();
            PopupNavigation.Instance.PopAsync();
            Debugging.Exit();

        }

        protected override void OnDisappearingAnimationEnd()
        {
            Debugging.Entry();
            // The refresh waits until the closing animation ends, so the main page is rebuilt in
            // the new language after the popup is gone.
            if (Globals.SwitchLanguage)
            {
                // The popup's Parent is taken to be the NavigationPage whose root is MainPage; if
                // it is anything else, the casts throw.
                MainPage parent = (MainPage)((NavigationPage)Parent).RootPage; // Thanks, https://stackoverflow.com/questions/24897087/what-is-the-easiest-way-to-access-current-view-of-page-in-xamarin-forms.
                parent.Refresh();
                Globals.SwitchLanguage = false;
            }
            Debugging.Exit();
        }

        private Grid MakeEntry(MenuEntry entry)
        {
            FontAttributes fontAttributes = entry.Actionable ? FontAttributes.None : FontAttributes.Bold;
            Color color = entry.Selected ? Color.Yellow : Color.White;
            // Indented rows are prefixed with the INDENT spaces so they sit under their heading.
            string titleEntry = (entry.Indented ? INDENT : "") + Locale.GetString(entry.TitleID);

            AppLabel labelTitle = new AppLabel
            {
                Text = titleEntry,
                TextColor = color,
                BackgroundColor = colorBackground,
                FontSize = heightGridEntryFont,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Start,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                FontAttributes = fontAttributes,
                FontFamily = Utilities.GetAppFont()
            };

            GridButton button = new GridButton
            {
                BorderWidth = 0,
                CornerRadius = 0,
                BackgroundColor = Color.Transparent,
                TextColor = Color.Transparent,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Text = entry.Tag,
                HorizontalOptions = LayoutOptions.End,
                MinimumHeightRequest = 0,
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Left, 0),
                VerticalOptions = LayoutOptions.Center,
            };
            button.Clicked += OnClick;

            Grid stackedLabel = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = 0,
                Padding = 0,
                MinimumHeightRequest = 0
            };
            // The label and button share a single cell, so the button lies over the label.
            stackedLabel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto)});
            stackedLabel.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star});
            stackedLabel.Children.Add(labelTitle);
            stackedLabel.Children.Add(button);

            return stackedLabel;
        }
    }
}
