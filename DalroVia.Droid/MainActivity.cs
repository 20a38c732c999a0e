/*
 * The Android activity that hosts the app. It records itself as CurrentActivity, starts
 * Xamarin.Forms, registers the platform classes the shared code resolves through
 * DependencyService, and loads App. Sign-in results are routed back to Google or Facebook by
 * request code.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api;
using Android.OS;
using DalroVia.DependencyServices;
using DalroVia.Droid.CustomResources;
using Xamarin.Forms;

namespace DalroVia.Droid
{
    [Activity(Label = "PRIBEREL", Icon = "@drawable/app_icon", Theme = "@style/MainTheme")]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        public static MainActivity CurrentActivity { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Set before anything else: the notification, rotation and Facebook classes read
            // CurrentActivity and throw if it is still null.
            CurrentActivity = this;
            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            // Registered before LoadApplication, so the pages App creates can already resolve
            // these interfaces.
            DependencyService.Register<INotificaton, AndriodNotification>();
            DependencyService.Register<IGoogleManager, GoogleManager>();
            DependencyService.Register<IFacebookManager, FacebookManager>();
            DependencyService.Register<IScreenRotation, ScreenRotationRenderer>();
            LoadApplication(new App());
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Request code 1 is read as a Google sign-in result, so Google sign-in has to be
            // started with that code. Every other code is treated as Facebook's.
            if (requestCode == 1)
            {
                GoogleManager.Instance.OnAuthCompleted(Auth.GoogleSignInApi.GetSignInResultFromIntent(data));
            }
            else
            {
                FacebookManager.CallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
            }
        }
    }
}
