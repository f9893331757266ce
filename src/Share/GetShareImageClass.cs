using System;
using System.Windows;
using System.Windows.Controls;


namespace ValvoLio.Share
{
    public class GetShareImageClass
    {
        /// <summary>
        /// One image creator is kept and reused across calls.
        /// </summary>
        static ValvoLio.Controls.CreateGEQImage image;

        /// <summary>
        /// 共有用画像の取得
        /// </summary>
        internal static string GetShareImagePath(string userName)
        {
            try
            {
                // Every call writes over the same temp file, which the windows read whole on load.
                // Any failure is shown and returns null.
                var imagePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ShareImage.png");
                if (image == null)
                {
                    image = new ValvoLio.Controls.CreateGEQImage();
                }

                image.ProfileName = userName;
                image.CreateImage(imagePath);

                return imagePath;
            }
            catch (Exception exe)
            {
                MessageBox.Show(exe.ToString());
            }

            return null;
        }
    }
}
