/*
 * Signs a user in to Weibo through the OAuth 2.0 authorization-code flow in an embedded browser
 * and posts the share image with a text. Initialize opens the authorize page. WebLogin_Navigated
 * catches the redirect, trades the code for an access token and looks up the screen name by the
 * returned uid. Share sends the token, text and image in one multipart request, then closes the
 * window. Send blocks on each request and parses the JSON reply.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Script.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace ValvoLio.Share
{
    /// <summary>
    /// 
    /// Weibo操作クラス
    /// 
    /// </summary>
    public class WeiboClass : SocialMediaClass
    {
        private const string AppKey = "YOUR_WEIBO_APP_KEY";
        private const string AppSecret = "YOUR_WEIBO_APP_SECRET";
        // Weibo's page for applications with no site of their own. After sign-in the browser lands
        // on it, and its address carries the code.
        private const string RedirectUri = "https://api.weibo.com/oauth2/default.html";
        private static readonly HttpClient http = new HttpClient();

        /// <summary>
        /// Set only in WebLogin_Navigated. Calling Share before sign-in passes null to
        /// StringContent, which throws, and the catch shows it.
        /// </summary>
        private string _accessToken;


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize(WebBrowser wb)
        {
            webBrowser = wb;

            // The same redirect_uri must be sent again in the token exchange.
            webBrowser.Navigate("https://api.weibo.com/oauth2/authorize?client_id=" + AppKey
                + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri) + "&response_type=code");
        }

        /// <summary>
        /// ログイン画面ナビゲート
        /// </summary>
        public override void WebLogin_Navigated(object sender, NavigationEventArgs e)
        {
            // Runs on every navigation. Pages other than the redirect address are ignored.
            if (e.Uri == null || !e.Uri.AbsoluteUri.StartsWith(RedirectUri))
            {
                return;
            }

            var query = HttpUtility.ParseQueryString(e.Uri.Query);
            // An error redirect carries error and error_description instead of a code.
            if (query["code"] == null)
            {
                MessageBox.Show(query["error_description"] ?? query["error"]);
                return;
            }

            // Invoke runs the requests on the UI thread and waits, so the window is held until
            // they finish.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                try
                {
                    // アクセストークンに交換
                    var token = Send(new HttpRequestMessage(HttpMethod.Post, "https://api.weibo.com/oauth2/access_token")
                    {
                        Content = new FormUrlEncodedContent(new Dictionary<string, string>
                        {
                            { "client_id", AppKey },
                            { "client_secret", AppSecret },
                            { "grant_type", "authorization_code" },
                            { "code", query["code"] },
                            { "redirect_uri", RedirectUri }
                        })
                    });
                    // A reply without access_token or uid throws KeyNotFoundException, which the
                    // catch shows.
                    _accessToken = token["access_token"].ToString();

                    // uid is joined through ToString, so this works whether the JSON gave it as a
                    // number or a string.
                    var user = Send(new HttpRequestMessage(HttpMethod.Get, "https://api.weibo.com/2/users/show.json?access_token="
                        + Uri.EscapeDataString(_accessToken) + "&uid=" + token["uid"]));
                    userName = user["screen_name"].ToString();

                    imagePath = GetShareImageClass.GetShareImagePath(null);
                    // Success is reported only when the image file exists; otherwise nothing is
                    // shown.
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
                        var picture = new ByteArrayContent(System.IO.File.ReadAllBytes(imagePath));
                        picture.Headers.ContentType = new MediaTypeHeaderValue("image/png");
                        var content = new MultipartFormDataContent();
                        content.Add(new StringContent(_accessToken), "access_token");
                        content.Add(new StringContent(PostText), "status");
                        // The picture goes as a file part named pic, with a file name and the
                        // image/png type. The token travels in the body, not the address.
                        content.Add(picture, "pic", "pic.png");

                        // The reply is parsed but not used; only the status code matters.
                        Send(new HttpRequestMessage(HttpMethod.Post, "https://api.weibo.com/2/statuses/upload.json") { Content = content });
                    }
                }
                catch (Exception exe)
                {
                    MessageBox.Show(exe.ToString());
                }
            }));

            // Runs after Invoke returns, whether the post succeeded, failed or was skipped.
            CloseWindow();
        }

        /// <summary>
        /// A status outside 2xx throws HttpRequestException. A body that is not a JSON object
        /// cannot become the dictionary and throws too.
        /// </summary>
        private static Dictionary<string, object> Send(HttpRequestMessage request)
        {
            var response = http.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(response.Content.ReadAsStringAsync().Result);
        }
    }
}
