using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;


namespace ValvoLio.Share
{
    /// <summary>
    /// 
    /// SNS操作クラス
    /// 
    /// </summary>
    public class SocialMediaClass
    {
        /// <summary>
        /// ユーザーログイン画面用ブラウザー
        /// </summary>
        public WebBrowser webBrowser { get; set; }

        /// <summary>
        /// ユーザー名
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// 共有用画像の名称
        /// </summary>
        public string imagePath { get; set; }



        /// <summary>
        /// 初期化処理
        /// </summary>
        public virtual void Initialize(WebBrowser wb)
        {
        }

        /// <summary>
        /// ログイン画面ナビゲート
        /// </summary>
        public virtual void WebLogin_Navigated(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// ログイン画面ロード
        /// </summary>
        public virtual void WebLogin_LoadCompleted(object sender, NavigationEventArgs e)
        {
        }

        /// <summary>
        /// プロファイル共有
        /// </summary>
        public virtual void Share(string ProfileName, string PostText)
        {
        }

        /// <summary>
        /// 共有ウインドを閉じる
        /// </summary>
        protected void CloseWindow()
        {
            // Nothing happens when no browser has been set.
            if (webBrowser != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(webBrowser);
                // Walks up the visual tree from the browser until a Window is found, so the
                // browser has to sit inside a window.
                while (!(parent is Window))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }
                (parent as Window).Close();
            }
        }

        /// <summary>
        /// ユーザーログイン成功
        /// </summary>
        protected void LoginSucceed(string userName)
        {
            // Nothing happens when no browser has been set.
            if (webBrowser != null)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(webBrowser);
                while (!(parent is Window))
                {
                    parent = VisualTreeHelper.GetParent(parent);
                }

                // The hosting window is expected to be a ShareProfileWindow. It takes the name and
                // image path and switches from the login page to the post form.
                (parent as ShareProfileWindow).LoginSucceed(userName, imagePath);
            }
        }
    }
}
