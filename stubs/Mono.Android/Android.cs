// Stand-in for Android's API (Mono.Android) and the support libraries' namespaces that the Android
// head uses: activities and their lifecycle, intents, notifications, the requested orientation and
// the SDK version. What the system itself does (starting an activity for a result, showing a
// notification, turning the screen) is handed to SystemHost, which the device fills in.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Lollipop = 21,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable and set to P unless changed, while on a device the value is read-only and
            /// comes from the running system.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out var value) ? value : null;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uri;

        Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uri)
        {
            return new Uri(uri);
        }

        public override string ToString()
        {
            return uri;
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public virtual Context ApplicationContext
        {
            // Returns the same object, whereas Android gives the application's context, which is
            // not the activity itself.
            get { return this; }
        }
    }

    public class Intent : Java.Lang.Object
    {
        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        /// <summary>
        /// Never null here, while Android gives null for an intent that carries no extras.
        /// </summary>
        public Bundle Extras { get; } = new Bundle();

        public Intent PutExtra(string name, string value)
        {
            Extras.PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras.GetString(name);
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    /// <summary>
    /// What the system does for the app, filled in by the device that runs it.
    /// </summary>
    public static class SystemHost
    {
        /// <summary>
        /// Runs the activity the intent asks for and gives its result and data back.
        /// </summary>
        public static Func<Intent, Tuple<Result, Intent>> ActivityForResult;
        public static Action<Notification> Notify;
        public static Action<ScreenOrientation> OrientationRequested;
    }

    public class Activity : Context
    {
        ScreenOrientation requestedOrientation = ScreenOrientation.Unspecified;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>
        /// The system's side of starting an activity: create it and run its OnCreate.
        /// </summary>
        public static Activity Launch(Type activityType)
        {
            var activity = (Activity)System.Activator.CreateInstance(activityType);
            activity.OnCreate(null);
            return activity;
        }

        public void StartActivity(Type activityType)
        {
            Launch(activityType);
        }

        /// <summary>
        /// The result comes back later on the UI thread, as on the phone.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            var result = SystemHost.ActivityForResult?.Invoke(intent) ?? Tuple.Create(Result.Canceled, (Intent)null);
            SynchronizationContext.Current.Post(s => OnActivityResult(requestCode, result.Item1, result.Item2), null);
        }

        public ScreenOrientation RequestedOrientation
        {
            get { return requestedOrientation; }
            set
            {
                requestedOrientation = value;
                SystemHost.OrientationRequested?.Invoke(value);
            }
        }
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1
    }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The arguments are dropped and the setters below do nothing, so importance, sound and
        /// vibration have no effect, and CreateNotificationChannel registers nothing.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
        }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public void EnableVibration(bool vibration)
        {
        }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
        }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }

        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Notification Build()
            {
                return notification;
            }
        }
    }

    public class NotificationManager : Java.Lang.Object
    {
        public static NotificationManager FromContext(Context context)
        {
            return new NotificationManager();
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        /// <summary>
        /// The id is ignored, so posting twice with one id yields two notifications, whereas
        /// Android replaces the earlier one.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            SystemHost.Notify?.Invoke(notification);
        }
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2
    }

    public enum AudioUsageKind
    {
        Notification = 5
    }

    public static class RingtoneManager
    {
        /// <summary>
        /// Gives the notification sound for any type, while Android picks the default by type.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public class Builder
        {
            public Builder SetUsage(AudioUsageKind usage)
            {
                return this;
            }

            public AudioAttributes Build()
            {
                return new AudioAttributes();
            }
        }
    }
}

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Android.App.Notification notification = new Android.App.Notification();

            public Builder(Context context)
            {
            }

            public Builder SetSmallIcon(int icon)
            {
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                return this;
            }

            public Builder SetVibrate(long[] pattern)
            {
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                return this;
            }

            public Android.App.Notification Build()
            {
                return notification;
            }
        }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public JSONObject Put(string name, object value)
        {
            values[name] = value;
            return this;
        }

        public bool Has(string name)
        {
            return values.ContainsKey(name);
        }

        public string GetString(string name)
        {
            // A missing name throws KeyNotFoundException here, where org.json throws
            // JSONException; GetJSONObject likewise throws KeyNotFoundException or
            // InvalidCastException instead.
            return values[name]?.ToString();
        }

        public JSONObject GetJSONObject(string name)
        {
            return (JSONObject)values[name];
        }
    }
}
