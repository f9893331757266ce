using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace ValvoLio.Controls
{
    /// <summary>
    /// 
    /// 共有用画像の作成
    /// 
    /// </summary>
    public class CreateGEQImage
    {
        /// <summary>
        /// 画像に描くプロファイル名
        /// </summary>
        public string ProfileName { get; set; }

        /// <summary>
        /// 画像をPNGで保存
        /// </summary>
        public void CreateImage(string imagePath)
        {
            // The same size as the content area of ImagePreviewWindow. The equalizer data is not
            // part of this program, so only the background and the name are drawn.
            const int width = 562;
            const int height = 772;

            var visual = new DrawingVisual();
            using (var dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, width, height));
                if (!string.IsNullOrEmpty(ProfileName))
                {
                    var text = new FormattedText(ProfileName, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                        new Typeface("Segoe UI"), 32, Brushes.Black, 1.0);
                    dc.DrawText(text, new Point(24, 24));
                }
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(imagePath))
            {
                encoder.Save(stream);
            }
        }
    }
}
