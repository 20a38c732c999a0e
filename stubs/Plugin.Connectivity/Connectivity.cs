// Stand-in for the Xam.Plugin.Connectivity plug-in (not served here): IsConnected is the device's
// network state, which the device switches with `network off|on`.
namespace Plugin.Connectivity
{
    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
