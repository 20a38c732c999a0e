/*
 * Wraps the course endpoints of the remote API as blocking calls. Each method builds a URL under
 * apiUrl, sends it through a new client from Helper.GetClientReference, waits on .Result, and
 * turns a success response into models with Json.NET. A non-success status gives null, or false
 * when subscribing, so callers must check the result. The category and subscribe calls take the
 * user id from Helper.UserProfile and use 0 when no one is signed in.
 */
using System.Collections.Generic;
using DalroVia.Models;
using System.Net.Http;
using DalroVia.Utlity;
using Newtonsoft.Json;

namespace DalroVia.Services
{
    public class CoursesService
    {
        /// <summary>
        /// Built once, when the type is first used, from whatever Helper.ApiUrl holds at that
        /// moment.
        /// </summary>
        static string apiUrl = Helper.ApiUrl + "/api/CoursesAPI";

        public List<TrainingCourse> GetUserSubscribedCourses(int userId)
        {
            var response = Helper.GetClientReference()
                .GetAsync($"{apiUrl}/SubscribedCourses/{userId}").Result;

            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            { 
                return JsonConvert.DeserializeObject<List<TrainingCourse>>(vals);
            }

            return null;
        }

        public List<CourseCategory> GetAllCoursesCategories()
        {

            var response = Helper.GetClientReference()
                .GetAsync(apiUrl + "/Categories").Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
               return JsonConvert.DeserializeObject<List<CourseCategory>>(vals);
            }
            return null;
        }

        public List<TrainingCourse> GetCoursesbyCategory(int categoryId)
        {
            var response = Helper.GetClientReference()
                .GetAsync(
                $"{apiUrl}/Courses/" + categoryId + "/" + (Helper.UserProfile?.PKUserProfileId ?? 0)).Result;
            var vals = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return JsonConvert.DeserializeObject<List<TrainingCourse>>(vals);
            }
            return null;
        }

        public bool SubscribeFreeCourse(int courseId)
        {
            // Both ids travel in the path, so the POST carries an empty body.
            var content = new StringContent("");
            var response = Helper.GetClientReference().PostAsync(
                $"{apiUrl}/SubscribeCourse/{(Helper.UserProfile?.PKUserProfileId ?? 0)}/{courseId}", content).Result;
            var res = response.Content.ReadAsStringAsync().Result;
            if (response.IsSuccessStatusCode)
            {
                return true;
            }
            return false;
        }
    }
}
