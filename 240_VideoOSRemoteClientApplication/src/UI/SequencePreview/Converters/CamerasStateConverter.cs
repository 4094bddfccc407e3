using System;
using System.Windows.Media;
using VideoOS.UI.Common.WPF.Utils.Converters;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.Converters
{
    /// <summary>
    /// Converts states into image sources
    /// </summary>
    internal class CamerasStateConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Converts SequencePreviewCameraState value to an image source
        /// </summary>
        /// <param name="value">Has to be a <see cref="SequencePreviewCameraState"/> value</param>
        /// <param name="targetType">Has to be of a <see cref="ImageSource"/> type</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>An ImageSource for the correct image</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only ImageSource targets are supported; binding this converter to any other property
            // type throws instead of returning a value the target cannot use.
            if (targetType != typeof(ImageSource))
            {
                throw new InvalidOperationException("The target must be an Image.");
            }

            if (value != null)
            {
                // A non-null value that is not a SequencePreviewCameraState throws
                // InvalidCastException here; it is not caught.
                var state = (ThumbView.SequencePreviewCameraState)value;
                const string baseUri = "pack://application:,,,/VideoOS.RemoteClient.Application;component/UI/SequencePreview/resources/";
                // Any state not listed below, including values added to the enum later, keeps this
                // green checkmark as the fallback icon.
                string file = "Green Checkmark 16.png";
                switch (state)
                {
                    case ThumbView.SequencePreviewCameraState.Ok:
                    // NoSequences shows the same icon as Ok: a camera with no recordings in range
                    // is not treated as faulty.
                    case ThumbView.SequencePreviewCameraState.NoSequences:
                        file = "Green Checkmark 16.png"; break;
                    case ThumbView.SequencePreviewCameraState.PartlyFunctional:
                        file = "Checkmark disabled.png"; break;
                    case ThumbView.SequencePreviewCameraState.Broken:
                        file = "Error.png"; break;
                }

                // The file names contain spaces; the pack URI must match the resource names
                // exactly, including spaces and case.
                return BitmapConverter.ImageSourceFromUri(new Uri(baseUri + file));
            }

            // A null state returns the integer 0 rather than an ImageSource.
            return 0;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>nothing</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
