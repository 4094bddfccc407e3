/*
 * Maps a header's live state to a small coloured dot image for a WPF multi-binding. It returns red
 * when the connection is lost, green when recording in live mode, and gray otherwise. The images
 * are decoded once from embedded resources and shared by every converter instance.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Reflection;

namespace VideoOS.Platform.SDK.UI.DirectX.Header
{
    /// <summary>
    /// This class converts Live State properties to an indicator image
    /// </summary>
    internal class ImageIndicatorSourceConverter : IMultiValueConverter
    {
        /// <summary>
        /// This method uses index of values to choose the proper indicator image
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings must supply the mode, the connection-lost flag and the recording flag at
            // indexes 0, 1 and 2.
            VideoOS.UI.Common.WPF.VideoPlayer.Mode mode = (VideoOS.UI.Common.WPF.VideoPlayer.Mode)values[0];
            bool connectionLost = (bool)values[1];    // if true, we are not getting live images
            bool recording = (bool)values[2];

            // Connection loss takes precedence, so a lost camera shows red even while recording.
            if (connectionLost)
                return RedSignalImageSource;

            if (recording)
            {
                if (mode == VideoOS.UI.Common.WPF.VideoPlayer.Mode.Live)
                    return GreenSignalImageSource;
                if (mode == VideoOS.UI.Common.WPF.VideoPlayer.Mode.Live)
                    return YellowSignalImageSource;
            }

            // Reached when not recording, and also when recording outside live mode.
            return GraySignalImageSource;
        }

        public static ImageSource GraySignalImageSource;
        public static ImageSource GreenSignalImageSource;
        public static ImageSource RedSignalImageSource;
        public static ImageSource YellowSignalImageSource;

        /// <summary>
        /// Runs once before first use, so every Convert call returns the same shared ImageSource
        /// objects.
        /// </summary>
        static ImageIndicatorSourceConverter()
        {
            GraySignalImageSource = LoadImage("DirectX.Header.resources.gray_dot_small_7x7.png");
            GreenSignalImageSource = LoadImage("DirectX.Header.resources.green_dot_small_7x7.png");
            RedSignalImageSource = LoadImage("DirectX.Header.resources.red_dot_small_7x7.png");
            YellowSignalImageSource = LoadImage("DirectX.Header.resources.yellow_dot_small_7x7.png");
        }

        internal static ImageSource LoadImage(string resourceName)
        {
            return LoadImage(Assembly.GetExecutingAssembly(), resourceName);
        }

        public static ImageSource LoadImage(Assembly assembly, string resourceName)
        {
            // Manifest resource names are prefixed with the assembly's simple name. For an
            // assembly named A, the gray dot is read from
            // A.DirectX.Header.resources.gray_dot_small_7x7.png.
            using (Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + "." + resourceName))
            {
                ImageSourceConverter converter = new ImageSourceConverter();
                return converter.ConvertFrom(stream) as ImageSource;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
