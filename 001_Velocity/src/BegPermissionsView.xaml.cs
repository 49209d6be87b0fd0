/*
 * Builds a modal popup that reports denied permissions: a framed, centered card with a black title
 * bar, a bold message and a single OK button. The constructor builds the whole view tree once. The
 * only interaction is OK, which removes the topmost popup from the Rg.Plugins.Popup navigation
 * stack. All visible text comes from Locale string IDs, so any change to the wording is made
 * there.
 */
using System;
using System.Text;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Velocity
{
    public class BegPermissionsView : PopupPage
    {
        public BegPermissionsView()
        {
            // Content is assigned only here, and nothing in this class rebuilds it, so the text
            // reflects the locale at construction time.
            Content = BuildPage();
        }

        View BuildPage()
        {
            return new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                BorderColor = Color.Black,
                BackgroundColor = Color.PapayaWhip,
                CornerRadius = 5,
                Padding = 8,
                Content = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Children =
                    {
                        InitTitle(),
                        new MessageLabel(Locale.GetString(Locale.STRINGID.PERMISSIONS_DENIED_BODY)),
                        InitButtons(),
                    }
                },
                HasShadow = true,
            };
        }

        AppLabel InitTitle()
        {
            // FillAndExpand stretches the title across the card so its black background spans the
            // full width, and the font uses the platform's Title named size.
            return new AppLabel
            {
                Text = Locale.GetString(Locale.STRINGID.PERMISSIONS_DENIED_TITLE),
                TextColor = Color.White,
                BackgroundColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
            };
        }

        #region LABELS

        /// <summary>
        /// Nested label style for the body text: bold, medium size, left-aligned, with a 5-unit
        /// left margin and no padding.
        /// </summary>
        class MessageLabel : AppLabel
        {
            public MessageLabel(string label)
            {
                Text = label;
                TextColor = Color.Black;
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                FontAttributes = FontAttributes.Bold;
                HorizontalOptions = LayoutOptions.Start;
                HorizontalTextAlignment = TextAlignment.Start;
                VerticalTextAlignment = TextAlignment.Center;
                Margin = new Thickness(5, 0, 0, 0);
                Padding = new Thickness(0, 0, 0, 0);
            }
        }
        #endregion

        #region BUTTONS

        Grid InitButtons()
        {
            AppButton btnOk = new AppButton()
            {
                Text = Locale.GetString(Locale.STRINGID.BUTTON_OK),
                TextColor = Color.Black
            };
            btnOk.Clicked += OnOkayButton;

            // Three equal star columns with the button placed in the middle one keep the single
            // button centered under the message.
            Grid layout = new Grid()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                RowDefinitions =
                {
                    new RowDefinition()
                    {
                        Height = new GridLength(2, GridUnitType.Auto),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    },
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    },
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Star),
                    }
                }
            };
            // Grid.Children.Add takes the column before the row, so this places the button in
            // column 1, row 0.
            layout.Children.Add(btnOk, 1, 0);
            return (layout);
        }

        #region BUTTON_CALLBACKS

        public void OnOkayButton(object sender, EventArgs e)
        {
            Debugging.Entry();
            CloseWindow();
            Debugging.Exit();
        }

        #endregion

        void CloseWindow()
        {
            Debugging.Entry();
            // Pops the topmost popup without animation; the returned task is not awaited, so Exit
            // is logged before the pop has finished.
            PopupNavigation.Instance.PopAsync(false);
            Debugging.Exit();
        }
        #endregion
    }
}
