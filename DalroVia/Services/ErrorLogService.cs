/*
 * Posts an error record as JSON to the error endpoint and blocks until the request ends,
 * discarding any exception so logging never throws into the caller.
 */
using DalroVia.Models;
using DalroVia.Utlity;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;

namespace DalroVia.Services
{
    public class ErrorLogService
    {
        string apiUrl = Helper.ApiUrl + "/api/ErrorAPI";

        public void LogError(ErrorLogModel model)
        {
            try
            {
                var client = Helper.GetClientReference();
                HttpContent content = new StringContent(JsonConvert.SerializeObject(model));
                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                // PostAsync does not throw on an error status, so rejected logs are also ignored.
                client.PostAsync(apiUrl, content).Wait();
            }
            catch { }
        }

    }
}
