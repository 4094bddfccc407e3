/*
 * An Image whose Source is built from the Uri dependency property. Each change runs UriChanged,
 * which loads a new BitmapImage for a non-null Uri and clears Source for null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace VideoOS.Platform.UI.Controls
{
    internal class IconUriImage : Image
    {
        #region Dependency properties
        public static readonly DependencyProperty UriProperty
            = DependencyProperty.Register(
                "Uri",
                typeof(Uri),
                typeof(IconUriImage),
                new PropertyMetadata(null, (o, args) =>
                {
                    ((IconUriImage)o).UriChanged();
                }));
        #endregion

        #region Methods
        private void UriChanged()
        {
            if (Uri != null)
            {
                // A new BitmapImage is created on every change, so no image object is reused
                // between values or between controls.
                Source = new BitmapImage(Uri);
            }
            else
            {
                Source = null;
            }
        }
        #endregion

        #region Properties
        public Uri Uri
        {
            get => (Uri)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
        #endregion
    }
}
