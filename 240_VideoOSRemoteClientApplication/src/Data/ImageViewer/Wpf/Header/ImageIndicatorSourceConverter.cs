using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.VideoPlayer;

namespace VideoOS.RemoteClient.Application.Data.ImageViewer.Wpf.Header
{
    /// <summary>
    /// Chooses the header dot. Red means motion with images arriving, green means live, yellow
    /// means playback, and gray means no images or any other mode.
    /// </summary>
    public class ImageIndicatorSourceConverter : IMultiValueConverter
    {
        public static ImageSource GraySignalImageSource;
        public static ImageSource GreenSignalImageSource;
        public static ImageSource RedSignalImageSource;
        public static ImageSource YellowSignalImageSource;

        /// <summary>
        /// The images are loaded once per process and shared by every header.
        /// </summary>
        static ImageIndicatorSourceConverter()
        {
            GraySignalImageSource = Common.Utilities.LoadImage("Data.ImageViewer.Wpf.Header.resources.gray_dot_small_7x7.png");
            GreenSignalImageSource = Common.Utilities.LoadImage("Data.ImageViewer.Wpf.Header.resources.green_dot_small_7x7.png");
            RedSignalImageSource = Common.Utilities.LoadImage("Data.ImageViewer.Wpf.Header.resources.red_dot_small_7x7.png");
            YellowSignalImageSource = Common.Utilities.LoadImage("Data.ImageViewer.Wpf.Header.resources.yellow_dot_small_7x7.png");
        }

        /// <summary>
        /// Converts the specified values.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted object.</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Mode mode = (Mode)values[0];
            bool motionOccurredSignal = (bool)values[1];
            bool receivingImagesSignal = (bool)values[2];
            // Without images arriving the dot is gray, even when motion has been signalled.
            if (receivingImagesSignal) // The image signal has priority over the Motion signal
            {
                if (motionOccurredSignal)
                {
                    // Motion signal was sent and we are receiving images.
                    return RedSignalImageSource;
                }
                if (mode == Mode.Live)
                {
                    return GreenSignalImageSource;
                }
                if (mode == Mode.Playback)
                {
                    return YellowSignalImageSource;
                }
            }

            // Also reached for a mode other than Live or Playback while images are arriving.
            return GraySignalImageSource;
        }

        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>Converted object.</returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
