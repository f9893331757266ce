/*
 * Signs a user in to Twitter through the three-legged OAuth 1.0a flow in an embedded browser, then
 * posts the share image with a text. Initialize fetches a request token and opens the authorize
 * page. WebLogin_Navigated waits for the callback address and trades its verifier for the access
 * token and screen name. Share uploads the image, posts the status with the returned media id and
 * closes the window. Send signs every call through Sign with _token and _tokenSecret, so
 * Initialize must run before the callback arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace ValvoLio.Share
{
    /// <summary>
    /// 
    /// Twitter操作クラス
    /// 
    /// </summary>
    public class TwitterClass : SocialMediaClass
    {
        private const string ConsumerKey = "YOUR_TWITTER_CONSUMER_KEY";
        private const string ConsumerSecret = "YOUR_TWITTER_CONSUMER_SECRET";
        // The callback address registered for the application. After sign-in the browser lands on
        // this page, and its address carries the verifier.
        private const string CallbackUrl = "https://www.example.com/twitter_callback";
        /// <summary>
        /// One client serves every instance. Send blocks on its tasks with Result, so each request
        /// finishes before the caller goes on.
        /// </summary>
        private static readonly HttpClient http = new HttpClient();

        // The request token until sign-in, then the access token.
        private string _token;
        /// <summary>
        /// Null until the request token arrives, and Sign then keys with an empty token secret.
        /// </summary>
        private string _tokenSecret;


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize(WebBrowser wb)
        {
            webBrowser = wb;

            try
            {
                // リクエストトークンを取得
                var reply = HttpUtility.ParseQueryString(Send("https://api.twitter.com/oauth/request_token",
                    new Dictionary<string, string> { { "oauth_callback", CallbackUrl } }));
                // The reply is a form-encoded body, and a missing name gives null. Escaping a null
                // token below throws, and the catch shows it.
                _token = reply["oauth_token"];
                _tokenSecret = reply["oauth_token_secret"];

                webBrowser.Navigate("https://api.twitter.com/oauth/authorize?oauth_token=" + Uri.EscapeDataString(_token));
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.ToString());
            }
        }

        /// <summary>
        /// ログイン画面ナビゲート
        /// </summary>
        public override void WebLogin_Navigated(object sender, NavigationEventArgs e)
        {
            // Runs on every navigation. Pages other than the callback are ignored.
            if (e.Uri == null || !e.Uri.AbsoluteUri.StartsWith(CallbackUrl))
            {
                return;
            }

            var query = HttpUtility.ParseQueryString(e.Uri.Query);
            if (query["denied"] != null)
            {
                MessageBox.Show("Twitter sign-in was denied.");
                return;
            }

            // Invoke runs the exchange on the UI thread and waits, so the blocking requests hold
            // the window.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // アクセストークンに交換
                    var reply = HttpUtility.ParseQueryString(Send("https://api.twitter.com/oauth/access_token",
                        new Dictionary<string, string> { { "oauth_verifier", query["oauth_verifier"] } }));
                    // The exchange above had to be signed with the request token. From here on,
                    // Send signs as the user.
                    _token = reply["oauth_token"];
                    _tokenSecret = reply["oauth_token_secret"];
                    userName = reply["screen_name"];

                    imagePath = GetShareImageClass.GetShareImagePath(null);
                    if (System.IO.File.Exists(imagePath))
                    {
                        LoginSucceed(userName);
                    }
                }
                catch (Exception exe)
                {
                    MessageBox.Show(exe.ToString());
                }
            }));
        }

        /// <summary>
        /// プロファイル共有
        /// </summary>
        public override void Share(string ProfileName, string PostText)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    imagePath = GetShareImageClass.GetShareImagePath(ProfileName);
                    if (System.IO.File.Exists(imagePath))
                    {
                        // Multipart fields are not signed, so only the OAuth parameters are.
                        var media = new MultipartFormDataContent();
                        media.Add(new ByteArrayContent(System.IO.File.ReadAllBytes(imagePath)), "media");
                        // The empty dictionary leaves Send no form fields, and the image goes as
                        // the multipart body. A reply without media_id_string throws
                        // KeyNotFoundException, which is caught below.
                        var uploaded = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(
                            Send("https://upload.twitter.com/1.1/media/upload.json", new Dictionary<string, string>(), media));

                        // status and media_ids are not oauth_ names, so they go into the signed
                        // form body.
                        Send("https://api.twitter.com/1.1/statuses/update.json", new Dictionary<string, string>
                        {
                            { "status", PostText },
                            { "media_ids", uploaded["media_id_string"].ToString() }
                        });
                    }
                }
                catch (Exception exe)
                {
                    MessageBox.Show(exe.ToString());
                }
            }));

            // Runs after Invoke returns, whether the post succeeded, failed or was skipped for a
            // missing image.
            CloseWindow();
        }

        /// <summary>
        /// 署名付きPOST
        /// </summary>
        private string Send(string url, Dictionary<string, string> parameters, HttpContent content = null)
        {
            // Parameters named oauth_* go into the header, the others into the form body. All of
            // them are signed.
            var form = parameters.Where(p => !p.Key.StartsWith("oauth_")).ToList();
            // ToList above took the form fields before these are added, and a lazy query would
            // also put the oauth_ fields in the body. The caller's dictionary is changed in place.
            parameters["oauth_consumer_key"] = ConsumerKey;
            parameters["oauth_nonce"] = Guid.NewGuid().ToString("N");
            parameters["oauth_signature_method"] = "HMAC-SHA1";
            parameters["oauth_timestamp"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
            parameters["oauth_version"] = "1.0";
            // The request_token call runs with no token yet, so it is signed with the consumer
            // secret alone.
            if (_token != null)
            {
                parameters["oauth_token"] = _token;
            }

            // The signature covers every parameter added so far, form fields included. It is added
            // only afterwards, so it never signs itself.
            parameters["oauth_signature"] = Sign("POST", url, parameters, ConsumerSecret, _tokenSecret);

            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content ?? new FormUrlEncodedContent(form) };
            // Only oauth_ names reach the header, oauth_callback and oauth_verifier among them,
            // each value percent-encoded and quoted.
            request.Headers.Authorization = new AuthenticationHeaderValue("OAuth", string.Join(", ",
                parameters.Where(p => p.Key.StartsWith("oauth_")).Select(p => p.Key + "=\"" + Uri.EscapeDataString(p.Value) + "\"")));

            var response = http.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// OAuth 1.0a HMAC-SHA1署名
        /// </summary>
        internal static string Sign(string method, string url, IDictionary<string, string> parameters,
            string consumerSecret, string tokenSecret)
        {
            // Uri.EscapeDataString encodes as RFC 3986 does. Parameters are sorted by encoded name,
            // which a dictionary keeps unique.
            var normalized = string.Join("&", parameters
                .Select(p => new { Key = Uri.EscapeDataString(p.Key), Value = Uri.EscapeDataString(p.Value) })
                .OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => p.Key + "=" + p.Value));
            // Each name and value is encoded once for the sorted list, and the list is encoded
            // again as a whole. For example, a value "a b" becomes a%20b, then a%2520b in the base
            // string. Query parameters in url would stay out of the list, and Send's callers pass
            // none.
            var baseString = method + "&" + Uri.EscapeDataString(url) + "&" + Uri.EscapeDataString(normalized);
            // With no token secret, the key is the encoded consumer secret followed by '&'.
            var key = Uri.EscapeDataString(consumerSecret) + "&" + Uri.EscapeDataString(tokenSecret ?? "");

            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
        }
    }
}
