/*
 * Locks the current Android activity to portrait whenever the shared code calls
 * IScreenRotation.Screen.
 */
using Android.Content.PM;
using DalroVia.DependencyServices;
using DalroVia.Droid.CustomResources;

namespace DalroVia.Droid.CustomResources
{
    public class ScreenRotationRenderer : IScreenRotation
    {       
          public void Screen()
        {
            
            // Needs MainActivity.CurrentActivity set; only that activity is locked.
            MainActivity.CurrentActivity.RequestedOrientation = ScreenOrientation.Portrait;

        }
    }
}
