/*
 * A WPF Button subclass that adds an ImageSource dependency property, so templates and styles can
 * bind an image onto the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication.Assets.Controls
{
    public class MetroImageButton : Button
    {
        /// <summary>
        /// Defaults to null and binds two-way unless a binding says otherwise.
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource), typeof(MetroImageButton),new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }
    }
}
