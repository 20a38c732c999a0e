/*
 * Posts a local notification with the given title and text. On Android 8.0 and later it first
 * registers a high-importance channel with vibration, public lock-screen visibility and the
 * default notification sound, then posts through that channel. On older versions the sound and
 * vibration are set on the notification itself through the compat builder. Both paths take their
 * context from MainActivity.CurrentActivity, so that must be set before calling.
 */
using Android.App;
using Android.Net;
using Android.Support.V4.App;
using DalroVia.DependencyServices;
using DalroVia;
using DalroVia.Droid;
using Android.Media;
using Android.OS;

namespace DalroVia.Droid.CustomResources
{
    public class AndriodNotification : INotificaton
    {
        
        private const string PRIMARY_CHANNEL = "DefaultChannel";
        private const string CHANNEL_NAME = "com.PRIBEREL";
       
       
        public void DisplayNotification(string title, string message)
        {
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                // CHANNEL_NAME is the channel id and PRIMARY_CHANNEL is the user-visible name.
                // Creating a channel whose id already exists does not add a second one, so this
                // can run on every call.
                NotificationChannel channel = new NotificationChannel(CHANNEL_NAME, PRIMARY_CHANNEL, NotificationImportance.High);
                channel.EnableVibration(true);
                channel.LockscreenVisibility = NotificationVisibility.Public;
                channel.SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification), new AudioAttributes.Builder().SetUsage(AudioUsageKind.Notification).Build());
                NotificationManager manager = NotificationManager.FromContext(MainActivity.CurrentActivity);
                manager.CreateNotificationChannel(channel);

                Notification.Builder builder = new Notification.Builder(MainActivity.CurrentActivity.ApplicationContext, CHANNEL_NAME)
                   .SetContentTitle(title)
                   .SetContentText(message)
                   .SetAutoCancel(true)
                   .SetSmallIcon(Resource.Drawable.app_icon);
                // The fixed id 1100 means each new notification replaces the previous one instead
                // of stacking.
                manager.Notify(1100, builder.Build());

            }
            else
            {
                NotificationCompat.Builder builder = new NotificationCompat.Builder(MainActivity.CurrentActivity)
                    .SetSmallIcon(Resource.Drawable.app_icon)
                    .SetContentTitle(title)
                    .SetContentText(message)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetVibrate(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 })
                    .SetAutoCancel(true);

                var manager = NotificationManager.FromContext(MainActivity.CurrentActivity);
                // Id 0 is fixed here too, so older devices show only the latest notification.
                manager.Notify(0, builder.Build());
            }
        }
        
    }
}
