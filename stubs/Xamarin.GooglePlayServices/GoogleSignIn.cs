// Stand-in for Google Play services' sign-in (a sign-in service, not rebuilt): the sign-in intent
// goes to the device, whose Google account (its settings) comes back in the result's extras; no
// account means the sign-in fails.
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.OS;

namespace Android.Gms.Common
{
    public static class Scopes
    {
        public const string Profile = "profile";
    }

    public class ConnectionResult : Java.Lang.Object
    {
        public string ErrorMessage { get; set; }
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public class Scope : Java.Lang.Object
    {
        public Scope(string scopeUri)
        {
        }
    }

    public class GoogleApiClient : Java.Lang.Object
    {
        IConnectionCallbacks callbacks;

        public interface IConnectionCallbacks
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener
        {
            void OnConnectionFailed(Android.Gms.Common.ConnectionResult result);
        }

        /// <summary>
        /// OnConnected is called at once on the caller's thread in this stub, and failure is never
        /// reported; the Play services client connects asynchronously and can call
        /// OnConnectionFailed.
        /// </summary>
        public void Connect()
        {
            callbacks?.OnConnected(null);
        }

        /// <summary>
        /// Does nothing here; the real client closes its connection.
        /// </summary>
        public void Disconnect()
        {
        }

        public class Builder
        {
            readonly GoogleApiClient client = new GoogleApiClient();

            public Builder(Context context)
            {
            }

            public Builder AddConnectionCallbacks(IConnectionCallbacks callbacks)
            {
                client.callbacks = callbacks;
                return this;
            }

            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener)
            {
                return this;
            }

            public Builder AddApi(Api api, GoogleSignInOptions options)
            {
                return this;
            }

            public Builder AddScope(Scope scope)
            {
                return this;
            }

            public GoogleApiClient Build()
            {
                return client;
            }
        }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions : Java.Lang.Object
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();

        public class Builder
        {
            public Builder(GoogleSignInOptions options)
            {
            }

            public Builder RequestEmail()
            {
                return this;
            }

            public Builder RequestProfile()
            {
                return this;
            }

            /// <summary>
            /// The email and profile requests are not kept in this stub, and the built options
            /// carry nothing, unlike the real builder.
            /// </summary>
            public GoogleSignInOptions Build()
            {
                return new GoogleSignInOptions();
            }
        }
    }

    public class GoogleSignInAccount : Java.Lang.Object
    {
        public string DisplayName { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
        public string Email { get; set; }
        public Android.Net.Uri PhotoUrl { get; set; }
    }

    public class GoogleSignInResult : Java.Lang.Object
    {
        public bool IsSuccess
        {
            get { return SignInAccount != null; }
        }

        public GoogleSignInAccount SignInAccount { get; set; }
    }
}

namespace Android.Gms.Auth.Api
{
    public static class Auth
    {
        public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api();

        public static readonly GoogleSignInApi GoogleSignInApi = new GoogleSignInApi();
    }

    public class GoogleSignInApi
    {
        /// <summary>
        /// The device answers this intent with the extras "email", "givenName", "familyName" and
        /// "displayName" of its account.
        /// </summary>
        public const string SignInAction = "com.google.android.gms.auth.GOOGLE_SIGN_IN";

        public Intent GetSignInIntent(GoogleApiClient client)
        {
            return new Intent(SignInAction);
        }

        public GoogleSignInResult GetSignInResultFromIntent(Intent data)
        {
            var email = data?.GetStringExtra("email");
            return new GoogleSignInResult
            {
                SignInAccount = email == null ? null : new GoogleSignInAccount
                {
                    Email = email,
                    GivenName = data.GetStringExtra("givenName"),
                    FamilyName = data.GetStringExtra("familyName"),
                    DisplayName = data.GetStringExtra("displayName")
                }
            };
        }
    }
}
