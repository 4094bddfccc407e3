/*
 * Icon source that carries a WPF BitmapSource and raises the base class's change notification only
 * when a different bitmap reference is assigned.
 */
using System.Windows.Media.Imaging;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSIconBitmapSource : VideoOSIconSourceBase
    {
        #region Fields
        private BitmapSource __bitmapSource;
        #endregion

        #region Properties
        public BitmapSource BitmapSource
        {
            get => __bitmapSource;
            set
            {
                // Reference comparison, so reassigning the same bitmap does not notify, while any
                // other instance does.
                if (!ReferenceEquals(__bitmapSource, value))
                {
                    __bitmapSource = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion
    }
}
