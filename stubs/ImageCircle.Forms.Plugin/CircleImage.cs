// Stand-in for the Xam.Plugins.Forms.ImageCircle plug-in (not served here): an image drawn in a circle.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
