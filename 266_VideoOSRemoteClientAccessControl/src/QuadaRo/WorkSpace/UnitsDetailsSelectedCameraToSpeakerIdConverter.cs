/*
 * Multi-value converter that takes a camera FQID at index 0 and a List of CameraViewModel at index
 * 1, finds the camera whose Id has the same ObjectId and returns its SpeakerId. Null results when
 * either value has another type or no camera matches.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using VideoOS.Platform;
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    public class UnitsDetailsSelectedCameraToSpeakerIdConverter : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            CameraViewModel associatedCameraWithMicrophone = null;

            // Binding order matters: index 0 must be the FQID and index 1 exactly a
            // List<CameraViewModel>; other sequence types are not accepted.
            if (values[0] is FQID && values[1] is List<CameraViewModel> availableCameras)
            {
                // When several cameras share the ObjectId, the first one in the list wins.
                associatedCameraWithMicrophone = availableCameras.FirstOrDefault(c =>
                    c.Id.ObjectId == ((FQID)values[0]).ObjectId);
            }

            return associatedCameraWithMicrophone?.SpeakerId;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns itself so the class can be used inline in XAML.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
