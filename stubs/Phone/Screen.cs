// The stand-in phone's screen: shows the top activity's Forms page and popups, keeps renderers
// attached and laid out, prints what is shown, and carries out typed commands on it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using Android.Gms.Ads;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Phone
{
    static class ScreenPrinter
    {
        static Page shown;
        static readonly ConditionalWeakTable<VisualElement, IPhoneRenderer> renderers = new ConditionalWeakTable<VisualElement, IPhoneRenderer>();

        static FormsAppCompatActivity FormsActivity => Device.Top as FormsAppCompatActivity;

        internal static Page VisiblePage
        {
            get
            {
                Page main = FormsActivity?.Application?.MainPage;
                return (main as NavigationPage)?.CurrentPage ?? main;
            }
        }

        /// <summary>The visible page and then each popup over it.</summary>
        static IEnumerable<Page> Layers()
        {
            if (VisiblePage == null)
                return Enumerable.Empty<Page>();
            return new[] { VisiblePage }.Concat(PopupNavigation.Instance.PopupStack);
        }

        /// <summary>What Android's renderers do after each piece of main-thread work.</summary>
        internal static void AfterMainThreadWork()
        {
            Page visible = VisiblePage;
            if (visible != shown)
            {
                Page old = shown;
                shown = visible;
                old?.SendDisappearing();
                visible?.SendAppearing();
            }
            if (visible == null)
                return;
            Page main = FormsActivity.Application.MainPage;
            List<VisualElement> shownElements = Layers().SelectMany(Walk).OfType<VisualElement>().ToList();
            // Every shown element is drawn by the phone.
            foreach (VisualElement element in shownElements.Append(main))
                ((IVisualElementController)element).IsPlatformEnabled = true;
            var screen = new Rectangle(0, 0, Screen.Width, Screen.Height);
            foreach (Page page in new[] { main }.Concat(Layers()))
            {
                if (page.Bounds != screen)
                    page.Layout(screen);
            }
            foreach (VisualElement view in shownElements)
            {
                if (!renderers.TryGetValue(view, out IPhoneRenderer renderer))
                {
                    // Only element types with an ExportRenderer registration get a renderer.
                    // Others are still laid out and printed but have no native view, whereas
                    // Android Forms supplies built-in renderers for its own views.
                    Type type = Registrar.Registered.GetHandlerType(view.GetType());
                    if (type == null)
                        continue;
                    renderer = (IPhoneRenderer)Activator.CreateInstance(type, FormsActivity);
                    renderer.SetElement(view);
                    renderers.Add(view, renderer);
                }
                double d = Screen.Density;
                ((Android.Views.View)renderer).Layout((int)(view.X * d), (int)(view.Y * d),
                    (int)((view.X + view.Width) * d), (int)((view.Y + view.Height) * d));
            }
        }

        /// <summary>The shown elements of a tree, in tree order.</summary>
        internal static IEnumerable<Element> Walk(Element element)
        {
            if (element is VisualElement view && !view.IsVisible)
                yield break;
            yield return element;
            IEnumerable<Element> children = element is ListView list
                ? Rows(list).Select(row => row.View)
                : ((IElementController)element).LogicalChildren;
            foreach (Element child in children.ToList())
                foreach (Element shownElement in Walk(child))
                    yield return shownElement;
        }

        internal static IEnumerable<ViewCell> Rows(ListView list) =>
            ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>();

        internal static string Print()
        {
            var text = new StringBuilder();
            Page visible = VisiblePage;
            if (visible != null)
            {
                text.AppendLine("== " + visible.GetType().Name + (string.IsNullOrEmpty(visible.Title) ? "" : ": " + visible.Title) + " ==");
                PrintTree(text, visible);
                foreach (Page popup in PopupNavigation.Instance.PopupStack)
                {
                    text.AppendLine("-- popup " + popup.GetType().Name + " --");
                    PrintTree(text, popup);
                }
            }
            else
            {
                text.AppendLine("== " + Device.Top.GetType().Name + " ==");
            }
            if (Device.PendingRequests.Count > 0)
            {
                string names = string.Join(", ", Device.PendingRequests.SelectMany(r => r.Names).Distinct());
                text.AppendLine("(permission asked: " + names + ") allow | deny");
            }
            text.AppendLine();
            return text.ToString();
        }

        static void PrintTree(StringBuilder text, Page page)
        {
            foreach (Element element in Walk(page))
            {
                IPhoneRenderer renderer = null;
                if (element is VisualElement view)
                    renderers.TryGetValue(view, out renderer);
                switch (element)
                {
                    case Label label when !string.IsNullOrEmpty(label.Text):
                        float scale = (renderer?.NativeView as Android.Widget.TextView)?.TextScaleX ?? 1f;
                        // One element a line: the lines of a label's text are joined.
                        text.AppendLine(Regex.Replace(label.Text, @"\s*\n\s*", " ") + (scale < 1f ? " (scale " + scale.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
                        break;
                    case Button button:
                        text.AppendLine("[" + button.Text + "]");
                        break;
                    case Image image when image.Source is FileImageSource source:
                        text.AppendLine("[" + source.File + (File.Exists(DrawablePath(source.File)) ? "" : " missing") + "]");
                        break;
                    case View _ when renderer?.NativeView is AdView ad:
                        text.AppendLine("[ad " + ad.AdUnitId + ": " + ad.Answer + "]");
                        break;
                }
            }
        }

        internal static string DrawablePath(string file) => Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", file);
    }

    /// <summary>A plain text measure: each character a little over half the text size wide.</summary>
    static class TextMeasure
    {
        internal static (double Width, double Height) Measure(string text, double size)
        {
            string[] lines = (text ?? "").Split('\n');
            // The longest line sets the width and the line count sets the height: "Hello" at size
            // 14 measures 5 × 0.55 × 14 = 38.5 wide and 1.2 × 14 = 16.8 high. Android would
            // measure the real font's glyphs instead.
            return (lines.Max(l => l.Length) * 0.55 * size, lines.Length * 1.2 * size);
        }

        internal static Size NativeSize(VisualElement view)
        {
            switch (view)
            {
                case Label label:
                    var (width, height) = Measure(label.Text, label.FontSize);
                    return new Size(width, height);
                case Button button:
                    (width, height) = Measure(button.Text, button.FontSize);
                    return new Size(width + 32, Math.Max(48, height + 16));
                case Image image when image.Source is FileImageSource source && File.Exists(ScreenPrinter.DrawablePath(source.File)):
                    // A PNG's width and height stand big-endian at bytes 16 and 20.
                    byte[] png = File.ReadAllBytes(ScreenPrinter.DrawablePath(source.File));
                    // Pixels are divided by the density, so a 96-pixel-wide image takes 32 units.
                    // Android treats a drawable folder without a density qualifier as the baseline
                    // density and would show that image 96 units wide.
                    return new Size(ReadInt(png, 16) / Screen.Density, ReadInt(png, 20) / Screen.Density);
                default:
                    return new Size(0, 0);
            }
        }

        static int ReadInt(byte[] bytes, int at) => (bytes[at] << 24) | (bytes[at + 1] << 16) | (bytes[at + 2] << 8) | bytes[at + 3];
    }

    static class Commands
    {
        internal static void Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "tap":
                    Tap(rest);
                    break;
                case "back":
                    Device.Top.OnBackPressed();
                    break;
                case "allow":
                case "deny":
                    Device.AnswerPermissions(words[0] == "allow");
                    break;
                case "gps":
                    Gps.Receive(new GpsFix(Number(words[1]), Number(words[2]),
                        words.Length > 3 ? Number(words[3]) : (double?)null, DateTimeOffset.Now));
                    break;
                case "compass":
                    Magnetometer.Receive(Number(words[1]));
                    break;
                case "rotate":
                    Screen.Rotate();
                    break;
                default:
                    Console.WriteLine("(unknown command: " + line + ")");
                    break;
            }
        }

        static double Number(string word) => double.Parse(word, CultureInfo.InvariantCulture);

        static void Tap(string text)
        {
            Page layer = PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ScreenPrinter.VisiblePage;
            List<Element> elements = ScreenPrinter.Walk(layer).ToList();
            if (elements.OfType<Button>().FirstOrDefault(b => b.Text == text) is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            foreach (ListView list in elements.OfType<ListView>())
            {
                List<ViewCell> rows = ScreenPrinter.Rows(list).ToList();
                int index = rows.FindIndex(row => ScreenPrinter.Walk(row.View).OfType<Label>().Any(l => l.Text == text));
                if (index >= 0)
                {
                    ((IListViewController)list).NotifyRowTapped(index, rows[index]);
                    return;
                }
            }
            Element target = elements.FirstOrDefault(e => (e is Label label && label.Text?.Trim() == text) ||
                (e is Image image && (image.Source as FileImageSource)?.File == text));
            for (Element e = target; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
            }
            Console.WriteLine("(nothing to tap: " + text + ")");
        }
    }
}
