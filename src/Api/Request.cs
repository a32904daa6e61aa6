/*
 * Sends every API call as a JSON POST through one shared HttpClient. The five public methods
 * differ only in name and all pass straight to post, which wraps the caller's params with the
 * method name and the current userid.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace 语音合成助手.Api
{
    /// <summary>
    /// POSTs {"method", "userid", "params"} as JSON and returns the reply as a JObject, or null
    /// when the call fails or the reply is not a JSON object.
    /// </summary>
    public class Request
    {
        private static readonly HttpClient client = new HttpClient();

        public static Task<JObject> request(string url, string method, JObject param) => post(url, method, param);

        public static Task<JObject> requestSynth(string url, string method, JObject param) => post(url, method, param);

        public static Task<JObject> requestWorks(string url, string method, JObject param) => post(url, method, param);

        public static Task<JObject> requestAdvertisement(string url, string method, JObject param) => post(url, method, param);

        public static Task<JObject> requestTimeStamp(string url, string method, JObject param) => post(url, method, param);

        private static async Task<JObject> post(string url, string method, JObject param)
        {
            // The userid is read from settings on each call, so one saved at login is sent with
            // every request after it.
            JObject body = new JObject
            {
                { "method", method },
                { "userid", Common.APP.UserId },
                { "params", param }
            };
            try
            {
                var response = await client.PostAsync(url, new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
                // The HTTP status is not checked. A body that parses to an array or a plain value
                // gives null through the as cast.
                return JToken.Parse(await response.Content.ReadAsStringAsync()) as JObject;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
