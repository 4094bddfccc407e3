/*
 * View model holding one key-value pair of certificate data for display in a bound view. Each
 * setter raises a property-change notification through the ViewModelBase helper only when the new
 * string differs from the stored one, so assigning the same value again triggers no update.
 */
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Input;
using System.Windows.Shapes;
using Color = System.Drawing.Color;
using Path = System.IO.Path;
using Image = System.Drawing.Image;
using System.Runtime.CompilerServices;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.Toolkit.Certificates;

namespace VideoOS.RemoteClient.Application.UI.Offline.SignatureVerification
{
    /// <summary>
    /// Displayed form of certificate key-value pair.
    /// </summary>
    internal class CertificateDataViewModel : ViewModelBase
    {
        #region Public properties

        private string _key;
        public string Key
        {
            get => _key;
            set
            {
                // Strings compare by value here, so setting null over null, or the same text
                // again, raises nothing.
                if (_key != value)
                {
                    _key = value;
                    OnPropertyChanged(nameof(Key));
                }
            }
        }

        private string _value;
        public string Value
        {
            get => _value;
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        #endregion
    }
}
