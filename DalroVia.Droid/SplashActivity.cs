/*
 * Launcher activity shown with the splash theme. After a short pause it starts MainActivity, and
 * NoHistory keeps it out of the back stack.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using DalroVia.Droid;
using System.Threading;

namespace DalroVia.Droid
{
    //This is the first Initialized Page
    [Activity(Label = "PRIBEREL", MainLauncher = true, Theme = "@style/Theme.Splash", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Sleeping blocks the UI thread inside OnCreate, which keeps the splash theme on
            // screen for half a second.
            Thread.Sleep(500);
            StartActivity(typeof(MainActivity));
        }
    }
}
