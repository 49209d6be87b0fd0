/*
 * Closes the app by finishing the stored main activity and the activities below it that share its
 * affinity.
 */
using System.Numerics;
using Xamarin.Forms;

using Android.Content;
using Velocity;

namespace Velocity.Droid
    {
    public class AndroidDeviceLibrary : IDeviceLibrary
        {
        public void CloseApplication()
            {
            MainActivity._this.FinishAffinity();
            }
        }
    }
