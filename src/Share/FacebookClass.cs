using Facebook;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;


namespace ValvoLio.Share
{
    /// <summary>
    /// 
    /// Facebook操作クラス
    /// 
    /// </summary>
    public class FacebookClass : SocialMediaClass
    {
        private const string AppID = "YOUR_FACEBOOK_APP_ID";
        private const string ExtendedPermission = "user_about_me,publish_actions";
        private readonly FacebookClient fbClient = new FacebookClient();

        private Uri _loginUrl;
        private FacebookClient fb;


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize(WebBrowser wb)
        {
            webBrowser = wb;

            // loginUrlを取得
            dynamic parameters = new System.Dynamic.ExpandoObject();
            parameters.client_id = AppID;
            // After sign-in the browser lands on this page, and its address carries the sign-in
            // result.
            parameters.redirect_uri = "https://www.facebook.com/connect/login_success.html";
            // Asks for the access token directly in the redirect address, which WebLogin_Navigated
            // parses.
            parameters.response_type = "token";
            parameters.display = "popup";

            // The user name lookup and the photo post below depend on these permissions.
            if (!string.IsNullOrWhiteSpace(ExtendedPermission))
                parameters.scope = ExtendedPermission;

            _loginUrl = fbClient.GetLoginUrl(parameters);

            webBrowser.Navigate(_loginUrl.AbsoluteUri);
        }

        /// <summary>
        /// ログイン画面ナビゲート
        /// </summary>
        public override void WebLogin_Navigated(object sender, NavigationEventArgs e)
        {
            FacebookOAuthResult oauthResult;
            // Runs on every navigation. Pages other than the sign-in callback are ignored.
            if (!fbClient.TryParseOAuthCallbackUrl(e.Uri, out oauthResult))
            {
                return;
            }

            var accessToken = oauthResult.AccessToken;
            // Share posts through this client, so a successful sign-in has to come before Share.
            fb = new FacebookClient(accessToken);

            if (oauthResult.IsSuccess)
            {
                // Runs on the UI thread because LoginSucceed changes window controls.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        userName = (fb.Get("me") as JsonObject)["name"].ToString();

                        // Builds a picture with no profile name for the preview. If none is
                        // produced, the login page stays shown.
                        imagePath = GetShareImageClass.GetShareImagePath(null);
                        if (System.IO.File.Exists(imagePath))
                        {
                            LoginSucceed(userName);
                        }
                    }
                    catch (Exception exe)
                    {
                        System.Windows.MessageBox.Show(exe.ToString());
                    }
                }));
            }
            else
            {
                System.Windows.MessageBox.Show(oauthResult.ErrorDescription);
            }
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
                    // Rebuilds the picture with the name from the text box, so the posted picture
                    // can differ from the preview.
                    imagePath = GetShareImageClass.GetShareImagePath(ProfileName);
                    if (System.IO.File.Exists(imagePath))
                    {
                        fb.Post("me/photos", new
                        {
                            message = PostText,
                            image = new FacebookMediaObject
                            {
                                ContentType = "image/png",
                                FileName = "test"
                            }.SetValue(System.IO.File.ReadAllBytes(imagePath))
                        });
                    }
                }
                catch (Exception exe)
                {
                    System.Windows.MessageBox.Show(exe.ToString());
                }
            }));

            // Closes the window after every attempt, because failures are caught and shown above.
            CloseWindow();
        }
    }
}
