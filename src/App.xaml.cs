/*
 * Chooses the social media class from the first command-line argument, compared in lower case so
 * any letter case matches, and opens the share window with that class.
 */
using System.Windows;
using ValvoLio.Share;


namespace ValvoLio
{
    /// <summary>
    /// 
    /// 起動処理
    /// 
    /// </summary>
    public partial class App
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The first argument names the service: facebook (the default), twitter or weibo.
            var name = e.Args.Length > 0 ? e.Args[0].ToLowerInvariant() : "facebook";
            SocialMediaClass socialMedia;
            if (name == "twitter")
            {
                socialMedia = new TwitterClass();
            }
            else if (name == "weibo")
            {
                socialMedia = new WeiboClass();
            }
            else
            {
                // Any other name, a misspelled one included, ends here, so the Facebook class is
                // used.
                socialMedia = new FacebookClass();
            }

            new ShareProfileWindow(socialMedia).Show();
        }
    }
}
