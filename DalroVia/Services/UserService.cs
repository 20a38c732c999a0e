using System;
using System.Net.Http;
using System.Net.Http.Headers;
using DalroVia.Models;
using DalroVia.Utlity;
using Newtonsoft.Json;

namespace DalroVia.Services
{
    /// <summary>
    /// Every call blocks on .Result. A login is answered with the '^'-separated profile.
    /// </summary>
    public class UserService
    {
        static string apiUrl = Helper.ApiUrl + "/api/UsersAPI";

        /// <summary>
        /// The password goes base64-encoded; a refused login throws ApplicationException with the
        /// portal's message. Helper.UserProfile is the signed-in user afterwards.
        /// </summary>
        public UserProfile AuthenticateUser(string email, string password)
        {
            var response = Helper.GetClientReference()
                .GetAsync($"{apiUrl}/Authenticate?email={Uri.EscapeDataString(email)}&password={Uri.EscapeDataString(Helper.ConvertStringToBase64(password))}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return Helper.ConvertStringToObject(vals);
            }
            throw new ApplicationException(vals);
        }

        public bool IsEmailExist(string email)
        {
            var response = Helper.GetClientReference()
                .GetAsync($"{apiUrl}/EmailExist?email={Uri.EscapeDataString(email)}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            return response.IsSuccessStatusCode && JsonConvert.DeserializeObject<bool>(vals);
        }

        /// <summary>
        /// Registers the user; returns the registered user, or null when the portal refuses.
        /// </summary>
        public UserProfile Post(UserProfile user)
        {
            HttpContent content = new StringContent(JsonConvert.SerializeObject(user));
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            var response = Helper.GetClientReference().PostAsync(apiUrl, content).Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserProfile>(vals);
            }
            return null;
        }

        public UserProfile SocailAuthByEmail(string email)
        {
            var response = Helper.GetClientReference()
                .GetAsync($"{apiUrl}/ByEmail?email={Uri.EscapeDataString(email)}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<UserProfile>(vals);
            }
            return null;
        }
    }
}
