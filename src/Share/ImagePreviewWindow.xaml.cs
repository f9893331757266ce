using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace ValvoLio.Share
{
    /// <summary>
    /// 
    /// 画像プレビュー表示画面
    /// 
    /// </summary>
    public partial class ImagePreviewWindow
    {
        public ImagePreviewWindow(string imagePath)
        {
            InitializeComponent();

            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.UriSource = new Uri(imagePath, UriKind.Absolute);
            bitmap.EndInit();
            image.Source = bitmap;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The window size minus the root size is the frame and title bar. Adding it makes the
            // content area 772 by 562.
            Height = 772 + (ActualHeight - root.ActualHeight);
            Width = 562 + (ActualWidth - root.ActualWidth);
        }
    }
}
