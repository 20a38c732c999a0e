/*
 * Holds the listen-access connection string and hub name used to reach the notification hub.
 */
namespace DalroVia.Droid.Hub
{
    public static class Constants
    {
        public const string ListenConnectionString = "Endpoint=sb://notifications.example/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=<LISTEN_ACCESS_KEY>";
        public const string NotificationHubName = "PRIBERELHub";
    }
}
