/*
 * Label subclass that adds no behavior; its constructor is empty.
 */
using Xamarin.Forms;

namespace Velocity
{
    public class ResizeLabel : Label
    {
        public ResizeLabel()
        {
        }
    }
}
