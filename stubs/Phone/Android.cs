// Stand-in for Android's API (Mono.Android) as 002_Droid calls it, running on the stand-in phone.
using System;
using System.Linq;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Content.PM.ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : Content.Context
    {
        public static Content.Context Context { get; } = new Application();
    }

    public class Activity : Content.Context
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults) { }

        internal void Launch()
        {
            OnCreate(null);
            OnStart();
            OnResume();
        }

        /// <summary>Takes effect on the main thread, whichever thread calls it.</summary>
        public void Finish()
        {
            Phone.Device.Post(() => Phone.Device.ActivityFinished(this));
        }

        /// <summary>Finishes this activity and every one below it.</summary>
        public void FinishAffinity()
        {
            // Unlike Android, which stops at the first activity below whose affinity differs, this
            // finishes every activity beneath this one. If this activity is not in the list at
            // all, TakeWhile keeps the whole list, so every activity is finished.
            foreach (Activity activity in Phone.Device.Activities.TakeWhile(a => a != this).Append(this).ToList())
                activity.Finish();
        }

        public Content.PM.Permission CheckSelfPermission(string permission)
        {
            return Phone.Device.Granted.Contains(permission) ? Content.PM.Permission.Granted : Content.PM.Permission.Denied;
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Phone.Device.AskPermissions(this, permissions, requestCode);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        public Context ApplicationContext => App.Application.Context;
        public Res.Resources Resources { get; } = new Res.Resources();

        public void StartActivity(Intent intent)
        {
            Phone.Device.Post(() => Phone.Device.Start(intent.Type));
        }
    }

    public class Intent
    {
        internal Type Type { get; }

        public Intent(Context packageContext, Type type)
        {
            Type = type;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, ScreenSize = 0x400 }

    public enum Permission { Denied = -1, Granted = 0 }

    public enum ScreenOrientation { SensorPortrait = 7 }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Util.DisplayMetrics DisplayMetrics => new Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int WidthPixels => (int)(Phone.Screen.Width * Phone.Screen.Density);
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Library resource ids are already final on the stand-in phone.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        }
    }
}

namespace Android.Views
{
    public class View
    {
        public Content.Context Context { get; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public float ScaleY { get; set; } = 1f;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public View(Content.Context context)
        {
            Context = context;
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnLayout(bool changed, int l, int t, int r, int b) { }

        /// <summary>Places the view at the given pixels, as Android's View.layout does.</summary>
        internal void Layout(int l, int t, int r, int b)
        {
            int oldw = Width, oldh = Height;
            Width = r - l;
            Height = b - t;
            // Here only a new width or height counts as changed, whereas Android's layout also
            // reports a move to a new position as changed. l and t are passed on but not kept, so
            // the view has no position of its own.
            bool changed = oldw != Width || oldh != Height;
            if (changed)
                OnSizeChanged(Width, Height, oldw, oldh);
            OnLayout(changed, l, t, r, b);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Content.Context context) : base(context) { }

        public class LayoutParams
        {
            public const int MatchParent = -1;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.Widget
{
    public class TextView : Views.View
    {
        public TextView(Content.Context context) : base(context) { }

        public string Text { get; set; } = "";
        /// <summary>Text size in pixels.</summary>
        public float TextSize { get; set; } = 42f;
        public float TextScaleX { get; set; } = 1f;
        /// <summary>
        /// Padding is fixed at zero, whereas Android adds the view's padding and any compound
        /// drawables.
        /// </summary>
        public int TotalPaddingLeft => 0;
        public int TotalPaddingRight => 0;
        public Text.TextPaint Paint => new Text.TextPaint(TextSize);
    }

    public class LinearLayout : Views.ViewGroup
    {
        public LinearLayout(Content.Context context) : base(context) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }
}

namespace Android.Text
{
    public class TextPaint : Graphics.Paint
    {
        public TextPaint(float textSize) : base(textSize) { }
    }
}

namespace Android.Graphics
{
    public class Paint
    {
        private readonly float textSize;

        public Paint(float textSize)
        {
            this.textSize = textSize;
        }

        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            (double width, double height) = Phone.TextMeasure.Measure(text.Substring(start, end - start), textSize);
            // Top stays 0 and the box is TextMeasure's character-count estimate rounded up, while
            // Android measures the glyphs and gives a top above the baseline. Example: "Hi" at 42
            // pixels gives 2 × 0.55 × 42 = 46.2, so Right is 47, and 1.2 × 42 = 50.4, so Bottom is
            // 51.
            bounds.Left = 0;
            bounds.Top = 0;
            bounds.Right = (int)Math.Ceiling(width);
            bounds.Bottom = (int)Math.Ceiling(height);
        }
    }

    public class Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int Width() => Right - Left;
    }
}

namespace Android.Hardware
{
    public class Sensor
    {
    }
}

namespace Java.Lang
{
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }
}

namespace Java.Util
{
    public class UUID
    {
    }
}
