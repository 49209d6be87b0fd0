// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): Forms.Init, the
// activity that hosts a Forms app, and the renderers that 002_Droid derives from.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new Platform.Android.PhonePlatformServices();
            Device.Info = new Platform.Android.PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, Platform.Android.PhoneResourcesProvider>();
            DependencyService.Register<IDeserializer, Platform.Android.PropertyStore>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        internal Application Application { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState) { }

        protected void LoadApplication(Application application)
        {
            Application = application;
        }

        /// <summary>Offers the back press to Forms first, and else finishes the activity.</summary>
        public override void OnBackPressed()
        {
            if (Application?.MainPage == null || !Application.MainPage.SendBackButtonPressed())
                Finish();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>What the phone knows of any renderer: its native view.</summary>
    public interface IPhoneRenderer : IRegisterable
    {
        global::Android.Views.View NativeView { get; }
        void SetElement(VisualElement element);
    }

    public class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IPhoneRenderer
        where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context) { }

        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        global::Android.Views.View IPhoneRenderer.NativeView => Control;

        void IPhoneRenderer.SetElement(VisualElement element)
        {
            TView old = Element;
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
            Element.PropertyChanged += OnElementPropertyChanged;
        }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        /// <summary>The native control fills the renderer.</summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            Control?.Layout(0, 0, r - l, b - t);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
    }

    public class LabelRenderer : ViewRenderer<Label, global::Android.Widget.TextView>
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null)
                SetNativeControl(new global::Android.Widget.TextView(Context));
            UpdateText();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == Label.TextProperty.PropertyName || e.PropertyName == Label.FontSizeProperty.PropertyName)
                UpdateText();
        }

        void UpdateText()
        {
            Control.Text = Element.Text ?? "";
            // The font size becomes pixels through the fixed density alone, while Android's sp
            // units also follow the user's font scale.
            Control.TextSize = (float)(Element.FontSize * Phone.Screen.Density);
        }
    }

    class PhonePlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Phone.Device.OnMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is fixed at light, whereas Android Forms follows the system's dark mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Phone.Device.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Phone.Device.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Android's named text sizes, in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Sizes come from TextMeasure's estimate for labels, buttons and PNG images, and are 0
            // by 0 for anything else, instead of from measuring a native view. Each side is then
            // capped by its constraint, so a label estimated 200 wide under a width constraint of
            // 150 requests 150.
            Size size = Phone.TextMeasure.NativeSize(view);
            size = new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint));
            return new SizeRequest(size);
        }

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public Ticker CreateTicker() => throw new NotSupportedException("The stand-in phone runs no animations.");

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        /// <summary>
        /// Every name gives Color.Default, whereas Android Forms looks the name up among Android's
        /// system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            throw new NotSupportedException("The stand-in phone has no network.");

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            throw new NotSupportedException("The stand-in phone keeps no isolated storage.");

        public void OpenUriAction(Uri uri) => throw new NotSupportedException("The stand-in phone opens no links.");

        public void QuitApplication() => throw new NotSupportedException("Android apps do not quit themselves.");
    }

    class PhoneDeviceInfo : Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(Phone.Screen.Width * Phone.Screen.Density, Phone.Screen.Height * Phone.Screen.Density);
        public override Size ScaledScreenSize => new Size(Phone.Screen.Width, Phone.Screen.Height);
        public override double ScalingFactor => Phone.Screen.Density;
    }

    class PhoneResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// The dictionary is empty, so Device.Styles keys find no system style here, unlike Android
        /// Forms, which fills them from the Android theme.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>
    /// Keeps Application.Properties in a file in the app's data folder, one line a value, each
    /// with its type, so that a value comes back with the type it was saved with.
    /// </summary>
    class PropertyStore : IDeserializer
    {
        static string FilePath => Path.Combine(Phone.Device.DataFolder, "properties");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            var properties = new Dictionary<string, object>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    Type type = Type.GetType(parts[1]);
                    properties[Uri.UnescapeDataString(parts[0])] =
                        Convert.ChangeType(Uri.UnescapeDataString(parts[2]), type, CultureInfo.InvariantCulture);
                }
            }
            return Task.FromResult<IDictionary<string, object>>(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Phone.Device.DataFolder);
            // Each line holds the key, the value's full type name and the value, separated by
            // tabs. Key and value are escaped, so tabs or line breaks inside them cannot split a
            // line. For example, key "best lap" holding 5.5 is written as best%20lap,
            // System.Double, 5.5 and is read back as a double. Android Forms instead keeps the
            // dictionary in isolated storage with a DataContractSerializer.
            File.WriteAllLines(FilePath, properties.Select(p => Uri.EscapeDataString(p.Key) + "\t" +
                p.Value.GetType().FullName + "\t" +
                Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
            return Task.CompletedTask;
        }
    }
}
