// Stand-in for the Facebook C# SDK (no registry serves it): only the members FacebookClass calls,
// talking to Facebook's sign-in dialog and Graph API itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Script.Serialization;

namespace Facebook
{
    public class FacebookClient
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly string accessToken;

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            this.accessToken = accessToken;
        }

        public Uri GetLoginUrl(object parameters)
        {
            var query = ToDictionary(parameters)
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value)));
            return new Uri("https://www.facebook.com/dialog/oauth?" + string.Join("&", query));
        }

        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult result)
        {
            // The token comes in the fragment, an error in the query.
            var values = HttpUtility.ParseQueryString(url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#'));
            result = null;
            if (values["access_token"] == null && values["error"] == null)
            {
                return false;
            }

            result = new FacebookOAuthResult
            {
                AccessToken = values["access_token"],
                IsSuccess = values["error"] == null,
                ErrorDescription = values["error_description"] ?? values["error"]
            };
            return true;
        }

        public object Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, GraphUrl(path)));
        }

        public object Post(string path, object parameters)
        {
            // Every parameter goes out as multipart form data here, whereas the SDK sends a
            // URL-encoded form unless a FacebookMediaObject is among the parameters.
            var content = new MultipartFormDataContent();
            foreach (var parameter in ToDictionary(parameters))
            {
                var media = parameter.Value as FacebookMediaObject;
                if (media == null)
                {
                    content.Add(new StringContent(Convert.ToString(parameter.Value)), parameter.Key);
                    continue;
                }

                var file = new ByteArrayContent(media.Value);
                file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(media.ContentType);
                content.Add(file, parameter.Key, media.FileName);
            }

            return Send(new HttpRequestMessage(HttpMethod.Post, GraphUrl(path)) { Content = content });
        }

        private string GraphUrl(string path)
        {
            return "https://graph.facebook.com/" + path + "?access_token=" + Uri.EscapeDataString(accessToken ?? "");
        }

        private static JsonObject Send(HttpRequestMessage request)
        {
            var response = http.SendAsync(request).Result;
            // An error reply throws HttpRequestException here, whereas the SDK reads the error
            // JSON and throws a FacebookApiException or one of its subclasses.
            response.EnsureSuccessStatusCode();
            var body = response.Content.ReadAsStringAsync().Result;
            return new JsonObject((IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(body));
        }

        /// <summary>
        /// The parameters as names and values: an ExpandoObject's entries, or an object's properties.
        /// </summary>
        private static IDictionary<string, object> ToDictionary(object parameters)
        {
            return parameters as IDictionary<string, object>
                ?? parameters.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(parameters));
        }
    }
}
