/*
 * One training video, with the icon and duration text the list shows.
 */
namespace DalroVia.Models
{
    public class TrainingVideos
    {
        public int PKVideoId { get; set; }
        public bool? IsDemo { get; set; }
        public string Description { get; set; }
        public string YouTubeUrl { get; set; }
        public string VideoUrl { get; set; }
        public string VideoUrl2 { get; set; }
        public int VideoDurationInMinutes { get; set; }

        public string DemoIcon
        {
            // Comparing with == true treats null as false, so a video whose IsDemo is unknown
            // shows lock.png.
            get { return IsDemo == true ? "demo.png" : "lock.png"; }
        }

        public string VideoMinutes
        {
            get { return VideoDurationInMinutes + " min"; }
        }
    }
}
