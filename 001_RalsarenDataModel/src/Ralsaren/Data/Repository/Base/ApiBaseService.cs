using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ralsaren.Data.Model;
using Ralsaren.Domain.Model;
using Splat;

namespace Ralsaren.Data.Repository.Base
{
    public enum HttpVerbMethod
    {
        Get,
        Post,
        Put,
        Delete
    }

    /// <summary>
    /// Base of the web repositories. An HTTP error comes back as a response with HasError, status
    /// and Message set; a transport failure throws.
    /// </summary>
    public class ApiBaseService
    {
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Calls the API with the session token (AppSession.AccesToken, "bearer ...") as Authorization.
        /// </summary>
        protected Task<TResp> MakeSessionHttpCall<TResp, TReq>(string url, HttpVerbMethod verb, TReq body) where TResp : BaseResponse, new()
        {
            return MakeHttpCall<TResp, TReq>(url, verb, body, Locator.Current.GetService<AppSession>()?.AccesToken);
        }

        protected async Task<TResp> MakeHttpCall<TResp, TReq>(string url, HttpVerbMethod verb, TReq body, string authorization) where TResp : BaseResponse, new()
        {
            var request = new HttpRequestMessage(new HttpMethod(verb.ToString().ToUpperInvariant()), url);
            if (authorization != null)
                request.Headers.TryAddWithoutValidation("Authorization", authorization);
            if (verb != HttpVerbMethod.Get && body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using (HttpResponseMessage answer = await client.SendAsync(request).ConfigureAwait(false))
            {
                string text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                TResp response = null;
                bool refused = false;
                try
                {
                    // Dates stay text: the mappers parse them with their own formats.
                    JObject json = JsonConvert.DeserializeObject<JObject>(text, new JsonSerializerSettings() { DateParseHandling = DateParseHandling.None });
                    response = json?.ToObject<TResp>();
                    // Only an explicit Success:false in the body counts as a refusal.
                    JToken success = json?.GetValue("Success", StringComparison.OrdinalIgnoreCase);
                    refused = success?.Type == JTokenType.Boolean && !(bool)success;
                }
                catch (JsonException)
                {
                    // A body that is not a JSON object (an error page) leaves an empty response.
                }

                response = response ?? new TResp();
                response.status = (int)answer.StatusCode;
                response.HttpResponseHeaders = answer.Headers;
                if (!answer.IsSuccessStatusCode || refused)
                {
                    response.HasError = true;
                    response.Message = response.Message ?? answer.ReasonPhrase;
                }

                return response;
            }
        }
    }
}
