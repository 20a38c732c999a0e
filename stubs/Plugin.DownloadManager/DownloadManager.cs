// Stand-in for the Xam.Plugins.DownloadManager plug-in (not served here): downloads the file over
// HTTP into the downloads folder and keeps the file's status as the download goes.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Plugin.DownloadManager.Abstractions;

namespace Plugin.DownloadManager.Abstractions
{
    public enum DownloadFileStatus
    {
        INITIALIZED,
        RUNNING,
        COMPLETED,
        FAILED,
        CANCELED
    }

    public class DownloadFile
    {
        volatile DownloadFileStatus _status;

        public DownloadFile(string url)
        {
            Url = url;
        }

        public string Url { get; }

        public string DestinationPath { get; set; }

        /// <summary>
        /// Setting Status raises no change notification in this stub, unlike the plug-in's download
        /// file, which implements INotifyPropertyChanged, so code here sees a finished or failed
        /// download only by reading Status again.
        /// </summary>
        public DownloadFileStatus Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}

namespace Plugin.DownloadManager
{
    public class DownloadManager
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The device's downloads folder: DOWNLOADS_DIR, else Downloads in the user's home.
        /// </summary>
        public string DownloadsFolder { get; set; } = Environment.GetEnvironmentVariable("DOWNLOADS_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

        public DownloadFile CreateDownloadFile(string url)
        {
            return new DownloadFile(url);
        }

        public void Start(DownloadFile file, bool showNotification = false)
        {
            file.Status = DownloadFileStatus.RUNNING;
            Task.Run(async () =>
            {
                try
                {
                    var response = await client.GetAsync(file.Url);
                    response.EnsureSuccessStatusCode();
                    Directory.CreateDirectory(DownloadsFolder);
                    file.DestinationPath = Path.Combine(DownloadsFolder, Uri.UnescapeDataString(Path.GetFileName(new Uri(file.Url).AbsolutePath)));
                    File.WriteAllBytes(file.DestinationPath, await response.Content.ReadAsByteArrayAsync());
                    file.Status = DownloadFileStatus.COMPLETED;
                }
                catch (Exception)
                {
                    file.Status = DownloadFileStatus.FAILED;
                }
            });
        }
    }

    public static class CrossDownloadManager
    {
        public static DownloadManager Current { get; } = new DownloadManager();
    }
}
