using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using AndroidDevice;
using CoursePortal;
using DalroVia;
using DalroVia.Utlity;
using Microsoft.AspNetCore.Builder;
using Plugin.Connectivity;
using Plugin.DownloadManager;
using Rg.Plugins.Popup.Services;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DalroVia.Tests
{
    /// <summary>
    /// One portal on a free loopback port and one text device for the whole run; each test starts
    /// the app anew, signed out, on the home page.
    /// </summary>
    public class Phone
    {
        public static readonly string PortalUrl;
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "dalrovia-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly TextDevice Device;
        static int users;
        static WebApplication portal;

        static Phone()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Directory.CreateDirectory(Folder);
            StartPortal("http://127.0.0.1:0");
            PortalUrl = portal.Urls.First();
            Helper.ApiUrl = PortalUrl;
            Helper.DocumentsUrl = PortalUrl + "/documents/";
            CrossDownloadManager.Current.DownloadsFolder = Path.Combine(Folder, "Downloads");
            Device = new TextDevice();
        }

        static void StartPortal(string url)
        {
            portal = Portal.Build(new[] { "--urls", url });
            portal.StartAsync().Wait();
        }

        /// <summary>
        /// Stops the portal, so every request fails as when the connection drops; the next Start
        /// brings up a fresh one at the same address.
        /// </summary>
        public static void StopPortal()
        {
            portal.StopAsync().Wait();
            portal = null;
        }

        public static string Screen { get; private set; }

        /// <summary>
        /// Starts the app from its launcher activity, signed out unless a user is saved, with the
        /// portal up unless told otherwise.
        /// </summary>
        public static void Start(bool keepSavedUser = false, bool portalUp = true)
        {
            if (portal == null && portalUp)
            {
                StartPortal(PortalUrl);
            }
            else if (portal != null && !portalUp)
            {
                StopPortal();
            }
            PopupNavigation.PopupStack.Clear();
            CrossConnectivity.Current.IsConnected = true;
            Helper.UserProfile = null;
            if (!keepSavedUser)
            {
                Helper.UserPersistDBService.Delete();
            }
            Device.Launch(typeof(DalroVia.Droid.MainActivity).Assembly);
            Screen = Device.Screen();
        }

        /// <summary>
        /// Runs the commands; Screen is what the last one left.
        /// </summary>
        public static void Do(params string[] commands)
        {
            foreach (var command in commands)
            {
                Assert.True(Device.Run(command), command);
                Screen = Device.Screen();
            }
        }

        /// <summary>
        /// A new portal user, signed in through the login popup.
        /// </summary>
        public static string SignInNewUser()
        {
            var email = $"user{++users}-{Guid.NewGuid():N}@example.com";
            var body = new StringContent($"{{\"UserName\":\"User {users}\",\"EmailId\":\"{email}\",\"Password\":\"Pass@1234\",\"ContactNumber\":\"555\",\"IsActive\":true}}", Encoding.UTF8, "application/json");
            new HttpClient().PostAsync(PortalUrl + "/api/UsersAPI", body).Result.EnsureSuccessStatusCode();
            SignIn(email, "Pass@1234");
            return email;
        }

        public static void SignIn(string email, string password)
        {
            Do("tap Login or Register", "type Email* " + email, "type Password* " + password, "tap Login");
        }
    }
}
