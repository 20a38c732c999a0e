/*
 * Handles Google sign-in through the GoogleApiClient API. The constructor stores itself in the
 * static Instance and builds a shared client that requests email and profile. Login saves the
 * callback, launches the sign-in screen from the current activity with request code 1, and
 * connects the client. The sign-in result must then be passed to OnAuthCompleted, which turns the
 * account into a SocialAuthModel or reports an error. Connection suspension and connection failure
 * report through the same callback with a null model, and Logout only disconnects the client.
 */
using System;
using Android.Content;
using Xamarin.Forms;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Runtime;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Gms.Auth.Api;
using Android.Support.V4.Content;
using Android.Gms.Auth;
using Android.Util;
using DalroVia.DependencyServices;
using Android.Support.V4.App;
using DalroVia;
using DalroVia.Droid;
using DalroVia.Models;

namespace DalroVia.Droid.CustomResources
{
    public class GoogleManager : Java.Lang.Object, IGoogleManager, GoogleApiClient.IConnectionCallbacks,
            GoogleApiClient.IOnConnectionFailedListener
    {
        public Action<SocialAuthModel, string> _onLoginComplete;
        /// <summary>
        /// Both this client and Instance are static, so each new GoogleManager replaces them for
        /// every caller.
        /// </summary>
        public static GoogleApiClient _googleApiClient { get; set; }
        public static GoogleManager Instance { get; private set; }

        public GoogleManager()
        {
            Instance = this;
            var op = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn).RequestEmail().RequestProfile().Build();
            _googleApiClient = new GoogleApiClient.Builder(MainActivity.CurrentActivity.ApplicationContext)
                                                   .AddConnectionCallbacks(this)
                                                   .AddOnConnectionFailedListener(this)
                                                   .AddApi(Auth.GOOGLE_SIGN_IN_API, op)
                                                   .AddScope(new Scope(Scopes.Profile))
                                                   .Build();
        }


        public void Login(Action<SocialAuthModel, string> onLoginComplete)
        {
            _onLoginComplete = onLoginComplete;

            Intent signInIntent = Auth.GoogleSignInApi.GetSignInIntent(_googleApiClient);
            // Request code 1 must match the code checked wherever the activity result is received
            // and forwarded to OnAuthCompleted.
            MainActivity.CurrentActivity.StartActivityForResult(signInIntent, 1);

            _googleApiClient.Connect();
        }

        public void Logout()
        {
            _googleApiClient.Disconnect();
        }
              
        public void OnAuthCompleted(GoogleSignInResult result)
        {

            if (result.IsSuccess)
            {                
                GoogleSignInAccount account = result.SignInAccount;
                // An empty message marks success. FirstName falls back to the display name when
                // there is no given name, LastName falls back to an empty string, and PicUrl is
                // empty when there is no photo.
                _onLoginComplete?.Invoke(new SocialAuthModel() 
                                                { 
                                                    FirstName = account?.GivenName ?? account?.DisplayName,
                                                    Email = account?.Email,
                                                    PicUrl = account.PhotoUrl != null ? new Uri(account.PhotoUrl.ToString()).AbsoluteUri:"",
                                                    Provider = "Google",
                                                    LastName = account?.FamilyName ?? ""
                                                },
                                                string.Empty);
            }
            else
            {
                // Failure is reported as a null model plus a message, the same shape used by the
                // connection callbacks below.
                _onLoginComplete?.Invoke(null, "An error occured!");
            }
        }

        /// <summary>
        /// Nothing happens here, because the sign-in outcome arrives through OnAuthCompleted rather
        /// than the connection.
        /// </summary>
        public void OnConnected(Bundle connectionHint)
        {
        }

        public void OnConnectionSuspended(int cause)
        {
            _onLoginComplete?.Invoke(null, "Canceled!");
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            _onLoginComplete?.Invoke(null, result.ErrorMessage);
        }
    }

}
