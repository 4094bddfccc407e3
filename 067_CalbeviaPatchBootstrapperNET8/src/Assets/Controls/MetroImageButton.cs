/*
 * Adds a bindable image source to a standard button, so its style or template can display the
 * image.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Calbevia.Patch.Bootstrapper.NET8.Assets.Controls;

public class MetroImageButton : Button
{
    #region Bindings

    public ImageSource ImageSource
    {
        get => (ImageSource)GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }

    /// <summary>
    /// Defaults to null and binds two-way unless a binding asks otherwise.
    /// </summary>
    public static readonly DependencyProperty ImageSourceProperty =
        DependencyProperty.Register(nameof(ImageSource), typeof(ImageSource),
            typeof(MetroImageButton),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
    #endregion
}
