/*
 * Fetches the banner list with one blocking GET and deserializes it with Json.NET. Any non-success
 * status returns null instead of a list.
 */
using DalroVia.Models;
using DalroVia.Utlity;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;

namespace DalroVia.Services
{
    public class MobileBannerService
    {
        static string apiUrl = Helper.ApiUrl + "/api/MobileBannersAPI";

        public List<MobileBannerModel> GetMobileBanners()
        {
            var response = Helper.GetClientReference()
                .GetAsync(apiUrl).Result;
            if (response.IsSuccessStatusCode)
            {
                // The body is read only when the status signals success.
                string responseVals = response.Content.ReadAsStringAsync().Result;
                return JsonConvert.DeserializeObject<List<MobileBannerModel>>(responseVals);
            }

            return null;
        }
    }
}
