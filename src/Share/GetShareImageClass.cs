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
                // Each call creates a new empty temp file that CreateImage writes into. Any
                // failure returns null.
                var imagePath = System.IO.Path.GetTempFileName();
                if (image == null)
                {
                    image = new ValvoLio.Controls.CreateGEQImage();
                }

                image.ProfileName = userName;
                image.CreateImage(imagePath);

                return imagePath;
            }
            catch (Exception) {}

            return null;
        }
    }
}
