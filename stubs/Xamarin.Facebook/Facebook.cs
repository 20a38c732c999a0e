// Stand-in for the Facebook login SDK (a sign-in service, not rebuilt): the login intent goes to the
// device, whose Facebook account (its settings) comes back in the result's extras; the "me" graph
// request answers with that account. No account means the login is cancelled.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Org.Json;
using Xamarin.Facebook.Login;

namespace Xamarin.Facebook
{
    public class FacebookException : Exception
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public interface IFacebookCallback
    {
        void OnSuccess(Java.Lang.Object result);
        void OnCancel();
        void OnError(FacebookException error);
    }

    public interface ICallbackManager
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create()
        {
            return new CallbackManager();
        }
    }

    class CallbackManager : ICallbackManager
    {
        internal readonly Dictionary<int, Action<int, Intent>> Callbacks = new Dictionary<int, Action<int, Intent>>();

        public bool OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (!Callbacks.TryGetValue(requestCode, out var callback))
            {
                return false;
            }
            callback(resultCode, data);
            return true;
        }
    }

    public class AccessToken : Java.Lang.Object
    {
        internal AccessToken(Intent data)
        {
            Data = data;
        }

        internal Intent Data { get; }
    }

    public class GraphResponse : Java.Lang.Object
    {
    }

    public class GraphRequest : Java.Lang.Object
    {
        readonly AccessToken token;
        readonly IGraphJSONObjectCallback callback;

        GraphRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            this.token = token;
            this.callback = callback;
        }

        public interface IGraphJSONObjectCallback
        {
            void OnCompleted(JSONObject json, GraphResponse response);
        }

        public Bundle Parameters { get; set; }

        public static GraphRequest NewMeRequest(AccessToken token, IGraphJSONObjectCallback callback)
        {
            return new GraphRequest(token, callback);
        }

        /// <summary>
        /// Answers with the fields asked for in the "fields" parameter, later on the UI thread.
        /// </summary>
        public void ExecuteAsync()
        {
            var me = new JSONObject();
            var fields = Parameters?.GetString("fields") ?? "first_name,last_name,email";
            foreach (var field in fields.Split(','))
            {
                var value = token.Data.GetStringExtra(field);
                if (value != null)
                {
                    me.Put(field, value);
                }
            }
            // The answer is built from the login intent's extras with no network request, whereas
            // the SDK sends the request to the Graph API.
            SynchronizationContext.Current.Post(s => callback.OnCompleted(me, new GraphResponse()), null);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken)
        {
            AccessToken = accessToken;
        }

        public AccessToken AccessToken { get; }
    }

    public class LoginManager
    {
        /// <summary>
        /// The device answers this intent with the extras "email", "first_name" and "last_name" of
        /// its account.
        /// </summary>
        public const string LoginAction = "com.facebook.LOGIN";
        const int RequestCode = 64206;

        public static LoginManager Instance { get; } = new LoginManager();

        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            ((CallbackManager)callbackManager).Callbacks[RequestCode] = (resultCode, data) =>
            {
                // Only success or cancel is reported in this stub: a result that is not OK or has
                // no email extra counts as a cancel, and OnError is never called, while the SDK
                // reports login errors through OnError.
                if (resultCode == (int)Result.Ok && data?.GetStringExtra("email") != null)
                {
                    callback.OnSuccess(new LoginResult(new AccessToken(data)));
                }
                else
                {
                    callback.OnCancel();
                }
            };
        }

        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions)
        {
            activity.StartActivityForResult(new Intent(LoginAction).PutExtra("permissions", string.Join(",", permissions)), RequestCode);
        }

        /// <summary>
        /// Does nothing in this stub; the SDK's LogOut clears the current access token and profile.
        /// </summary>
        public void LogOut()
        {
        }
    }
}
