/*
 * A `View` that holds an ad unit ID as a bindable string and records its own laid-out size in
 * `Area`. The minimum height is enforced in `OnSizeAllocated`.
 */
using System;
using Xamarin.Forms;

namespace Velocity
{
    public class AdmobControl : View
    {
        /// <summary>
        /// One static BindableProperty shared by every control, so markup and renderers can name it.
        /// </summary>
        public static readonly BindableProperty AdUnitIdProperty = BindableProperty.Create(
                        propertyName: "AdUnitId",
                        returnType: typeof(string),
                        declaringType: typeof(AdmobControl),
                        defaultValue: "",
                        defaultBindingMode: BindingMode.OneWay);

        public string AdUnitId
        {
            get { return (string)GetValue(AdUnitIdProperty); }
            set { SetValue(AdUnitIdProperty, value); }
        }
        /// <summary>
        /// Stays 0x0 until the first layout pass calls `OnSizeAllocated`.
        /// </summary>
        public Size Area
        {
            get;
            set;
        } = new Size(0, 0);
        protected override void OnSizeAllocated(double width, double height)
        {
            Debugging.Entry();
            // Clamps the height to at least 48 before the base call, so an allocation of 30 is
            // treated as 48; `Area` stores the clamped value.
            height = Math.Max(48, height);
            base.OnSizeAllocated(width, height);
            Debugging.Out("Ad area: " + width + "x" + height);
            Area = new Size(width, height);
            Debugging.Exit();
        }
    }
}
