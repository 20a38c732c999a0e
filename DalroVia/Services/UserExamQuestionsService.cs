/*
 * Loads a module's exam questions from the portal's UserExamQuestionsAPI as a list of
 * UserExamQuestion objects.
 */
using System.Collections.Generic;
using DalroVia.Models;
using DalroVia.Utlity;
using Newtonsoft.Json;

namespace DalroVia.Services
{
    public class UserExamQuestionsService
    {
        /// <summary>
        /// Fixed from Helper.ApiUrl when the class is first used; later changes to ApiUrl are not
        /// seen.
        /// </summary>
        static string apiUrl = Helper.ApiUrl + "/api/UserExamQuestionsAPI";

        /// <summary>
        /// Blocks on .Result; null when the status is not a success.
        /// </summary>
        public List<UserExamQuestion> GetInterviewQuestions(int moduleId)
        {
            // Requests apiUrl plus the module id. If the network fails, .Result throws an
            // AggregateException.
            var response = Helper.GetClientReference().GetAsync($"{apiUrl}/{moduleId}").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<UserExamQuestion>>(vals);
            }
            return null;
        }
    }
}
