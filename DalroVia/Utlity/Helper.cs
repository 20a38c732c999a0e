/*
 * Holds static app-wide state: the API base URLs, the signed-in profile that IsAuthenticated
 * checks, a lazily created local store for that profile, a factory for Basic-authenticated HTTP
 * clients, and background error logging. ConvertStringToObject sets and saves UserProfile, so it
 * must run before any service call that reads the user id.
 */
using DalroVia.Models;
using DalroVia.Services;
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;

namespace DalroVia.Utlity
{
    public class Helper
    {
        public static string ApiUrl = "https://www.courseportal.example";

        public static string DocumentsUrl = "https://docstore.example/documents/";

        public static UserProfile UserProfile { get; set; } = null;

        public static bool IsAuthenticated
        {
            get
            {
                return UserProfile != null;
            }
        }

        static UserPersistDBService _db;

        public static UserProfile ConvertStringToObject(string s)
        {
            // The profile is replaced before parsing, so if parsing throws, UserProfile stays a
            // new default object and IsAuthenticated already reports true.
            UserProfile = new UserProfile();

            // Fields are read by position between '^' marks. For example
            // "12^user^Student^x^mail^photo" gives id 12, role Student and email mail, and
            // position 3 is skipped. A missing field reads as "", and an empty id makes
            // Convert.ToInt32 throw.
            UserProfile.PKUserProfileId = Convert.ToInt32(GetSplitedValue(s, '^', 0));
            UserProfile.UserName = GetSplitedValue(s, '^', 1);
            UserProfile.RoleName = GetSplitedValue(s, '^', 2);
            UserProfile.EmailId = GetSplitedValue(s, '^', 4);
            UserProfile.PhotoId = GetSplitedValue(s, '^', 5);

            UserPersistDBService.Save(UserProfile);

            return UserProfile;
        }

        private static String GetSplitedValue(string s, char separator, int index)
        {
            try
            {
                return s.Split(separator)[index];
            }
            catch
            {
                return "";
            }
        }

        public static string UName = "YOUR_API_USER";
        public static string UPassword = "YOUR_API_PASSWORD";

        public static HttpClient GetClientReference()
        {
            HttpClient client = new HttpClient();
            // Each call returns a new client whose Authorization header is "Basic " followed by
            // the Base64 of the ASCII text UName:UPassword.
            byte[] cred = Encoding.ASCII.GetBytes(UName + ":" + UPassword);
            client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Basic", Convert.ToBase64String(cred));
            return client;
        }

        public static UserPersistDBService UserPersistDBService
        {
            get
            {
                // Created on first access and reused after that; the database file is kept in the
                // local application data folder.
                if (_db == null)
                {
                    _db = new UserPersistDBService(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PRIBEREL.db3"));
                }

                return _db;
            }
        }

        public static string ConvertStringToBase64(string s)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }

        public static bool IsUserSubscribed { get; set; }

        public static void Errorlog(ErrorLogModel model)
        {
            ErrorLogService errorLogService = new ErrorLogService();
            // Runs on the thread pool and is not awaited, so the caller carries on at once.
            Task.Run(() =>
            {
                errorLogService.LogError(model);
            });
        }
    }
}
