/*
 * Routes every request, GET or POST, with or without a body, into SendAsync. SendAsync adds the
 * one header, sends through a single process-wide HttpClient and turns the reply text into T with
 * Json.NET.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace OrchardCore.Workflows
{
    /// <summary>
    /// Sends requests to the CRM web service with one header, a body as JSON when there is one,
    /// and reads the reply into the given type.
    /// </summary>
    public class HttpRequestClient
    {
        /// <summary>
        /// This one static client is shared by every instance and call. Nothing here sets a timeout
        /// or base address, so the client's defaults apply.
        /// </summary>
        private static readonly HttpClient _http = new HttpClient();

        public Task<T> SendGetRequestAsync<T>(string url, KeyValuePair<string, string> header)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, url), header);
        }

        public Task<T> SendPostRequestAsync<T>(string url, KeyValuePair<string, string> header)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Post, url), header);
        }

        /// <summary>
        /// The body is serialized with Json.NET's default settings, and contentType becomes the
        /// content's media type.
        /// </summary>
        public Task<T> SendPostRequestAsync<T>(string url, object body, KeyValuePair<string, string> header, string contentType)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, contentType)
            };
            return SendAsync<T>(request, header);
        }

        private static async Task<T> SendAsync<T>(HttpRequestMessage request, KeyValuePair<string, string> header)
        {
            // Disposing the request also disposes its content, and this happens even when the send
            // throws.
            using (request)
            {
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                using var response = await _http.SendAsync(request);
                // The status code is not looked at. Whatever body comes back, an error reply
                // included, is deserialized into T.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
