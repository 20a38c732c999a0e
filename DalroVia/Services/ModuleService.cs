/*
 * Fetches a course's modules and video addresses from the portal's ModulesAPI. Each method sends
 * one GET with the client from Helper, reads the body as a string, and deserializes it with
 * Json.NET only when the status is a success.
 */
using System;
using System.Collections.ObjectModel;
using DalroVia.Models;
using DalroVia.Utlity;
using Newtonsoft.Json;

namespace DalroVia.Services
{
    /// <summary>
    /// Every call blocks on .Result and returns null when the status is not a success.
    /// </summary>
    public class ModuleService
    {
        /// <summary>
        /// Built once, when the class is first used, so a later change to Helper.ApiUrl does not
        /// reach it.
        /// </summary>
        static string apiUrl = Helper.ApiUrl + "/api/ModulesAPI";

        public ObservableCollection<TrainingModule> GetModules(int courseId)
        {
            // Requests apiUrl plus the course id; course 7, for example, gives
            // ".../api/ModulesAPI/7".
            var response = Helper.GetClientReference().GetAsync($"{apiUrl}/{courseId}").Result;
            // If the network fails, the exception comes out of .Result wrapped in an
            // AggregateException.
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<ObservableCollection<TrainingModule>>(vals);
            }
            return null;
        }

        public string GetIntrodcutionVideoUrlWithToken(string introductionVideo)
        {
            // EscapeDataString stops spaces, ? and & in the name from breaking the query. A null
            // name throws ArgumentNullException.
            var response = Helper.GetClientReference()
                .GetAsync($"{apiUrl}/IntroductionVideo?video={Uri.EscapeDataString(introductionVideo)}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                // The reply is a JSON string literal, so it is deserialized to remove the quotes
                // rather than returned as read.
                return JsonConvert.DeserializeObject<string>(vals);
            }
            return null;
        }

        public TrainingVideos GetVideoUrlWithToken(int videoId)
        {
            var response = Helper.GetClientReference().GetAsync($"{apiUrl}/Video/{videoId}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                // The reply is a whole TrainingVideos object, and the caller reads the address
                // fields from it.
                return JsonConvert.DeserializeObject<TrainingVideos>(vals);
            }
            return null;
        }
    }
}
