/*
 * Shrinks a ResizeLabel's text horizontally and vertically so it fits the screen width. Size and
 * layout changes both call FitIt. FitIt resets the scaling, measures the text at full size, and
 * applies a scale of at most 1. It is left at 1 when the text already fits.
 */
using System;

using Android.Content.Res;
using Android.Graphics;

using Velocity;
using Velocity.Droid;

using Xamarin.Forms.Platform.Android;

using Exception = Java.Lang.Exception;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ResizeLabel), typeof(ResizeLabelRenderer))]
namespace Velocity.Droid
    {
    public class ResizeLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
        {
        // Android does not resize text, so we do it ourselves
        Android.Content.Context contextLocal;

        public ResizeLabelRenderer(Android.Content.Context context) : base(context)
            {
            Debugging.Entry();
            contextLocal = context;
            Debugging.Exit();
            }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
            {
            Debugging.Entry();
            base.OnSizeChanged(w, h, oldw, oldh);
            FitIt(w);
            Debugging.Exit();
            }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
            {
            Debugging.Entry();
            base.OnLayout(changed, l, t, r, b);

            // First we need to get the width
            int width = r - l;
            FitIt(width);
            Debugging.Exit();
            }

        /// <summary>
        /// Example: screen 1080 px with 40 px of total padding gives target 1080 − 60 = 1020. A
        /// 1200 px text gives 1020/1200 = 0.85, times 0.9 = 0.765. A 500 px text gives 1.836, which
        /// is capped at 1.
        /// </summary>
        void FitIt(int width)
            {
            // Start with the biggest value then shrink to fit
            Android.Widget.TextView tv = Control;

            // Before the view has a size there is nothing to fit.
            if (tv.Width <= 0 || tv.Height <= 0 || width <= 0)
                {
                return;
                }

            // Resetting before measuring keeps one pass's shrink from compounding into the next.
            tv.TextScaleX = 1f;
            tv.ScaleY = 1f;

            // The extra 20 px leaves a margin beyond the padding.
            int paddingWidth = tv.TotalPaddingLeft + tv.TotalPaddingRight + 20;
            int targetWidth = contextLocal.Resources.DisplayMetrics.WidthPixels - paddingWidth;
            Rect bounds = new Rect();

            tv.Paint.GetTextBounds(tv.Text, 0, tv.Text.Length, bounds);

            int textWidth = bounds.Width();
            // Float division. With empty text the width is 0, the ratio becomes infinity, and
            // Math.Min gives 1.
            float ratio = (float)targetWidth / textWidth;

            ratio = Math.Min(1f, ratio * 0.9f);

            // update the text width
            tv.TextScaleX = ratio;
            tv.ScaleY = ratio;
            }
        }
    }
