/*
 * Signs a user in with Facebook and reports the outcome to one callback. Login keeps the callback
 * and opens the SDK's sign-in for the public_profile and email permissions. The SDK then answers
 * through OnSuccess, OnCancel or OnError on this object, which the constructor registers. The
 * callback gets either a filled SocialAuthModel with an empty string, or null with a message:
 * "Canceled!" or the exception's text.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using DalroVia.DependencyServices;
using DalroVia.Models;
using Org.Json;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;

namespace DalroVia.Droid.CustomResources
{
    /// <summary>
    /// MainActivity hands every activity result other than Google's to CallbackManager.
    /// </summary>
    public class FacebookManager : Java.Lang.Object, IFacebookManager, IFacebookCallback, GraphRequest.IGraphJSONObjectCallback
    {
        /// <summary>
        /// Static, so MainActivity can reach it without an instance. Each FacebookManager that is
        /// constructed registers itself with this same manager.
        /// </summary>
        public static ICallbackManager CallbackManager = CallbackManagerFactory.Create();
        /// <summary>
        /// Holds only the latest Login's callback. It is null before the first Login, so results
        /// that arrive then reach no one.
        /// </summary>
        public Action<SocialAuthModel, string> _onLoginComplete;

        public FacebookManager()
        {
            LoginManager.Instance.RegisterCallback(CallbackManager, this);
        }

        public void Login(Action<SocialAuthModel, string> onLoginComplete)
        {
            _onLoginComplete = onLoginComplete;
            LoginManager.Instance.LogInWithReadPermissions(MainActivity.CurrentActivity, new List<string> { "public_profile", "email" });
        }

        public void Logout()
        {
            LoginManager.Instance.LogOut();
        }

        /// <summary>
        /// The profile is read from the "me" graph request and handed on in OnCompleted.
        /// </summary>
        public void OnSuccess(Java.Lang.Object result)
        {
            var request = GraphRequest.NewMeRequest((result as LoginResult).AccessToken, this);
            var parameters = new Bundle();
            // Only these fields come back. OnCompleted reads the address from the nested
            // picture.data.url.
            parameters.PutString("fields", "first_name,last_name,email,picture");
            request.Parameters = parameters;
            // Runs asynchronously: OnCompleted is called later, after this method has returned.
            request.ExecuteAsync();
        }

        public void OnCompleted(JSONObject json, GraphResponse response)
        {
            // first_name and email are read with GetString, which throws JSONException when the
            // key is absent. last_name and picture fall back to empty strings.
            _onLoginComplete?.Invoke(new SocialAuthModel()
                                        {
                                            FirstName = json.GetString("first_name"),
                                            LastName = json.Has("last_name") ? json.GetString("last_name") : "",
                                            Email = json.GetString("email"),
                                            PicUrl = json.Has("picture") ? json.GetJSONObject("picture").GetJSONObject("data").GetString("url") : "",
                                            Provider = "Facebook"
                                        },
                                        string.Empty);
        }

        public void OnCancel()
        {
            _onLoginComplete?.Invoke(null, "Canceled!");
        }

        public void OnError(FacebookException error)
        {
            _onLoginComplete?.Invoke(null, error.Message);
        }
    }
}
