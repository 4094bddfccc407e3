/*
 * Shows one picker icon as a bordered image. The image follows IconImageSource through a binding
 * on the control itself. The IsSelected change callback switches the border between the system
 * highlight brush and transparent. IconId is only stored, for whoever reads the selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.IconPicker
{
    /// <summary>
    /// One icon of an icon picker: the icon's image, framed while it is the selected one, and the id of the icon that it
    /// stands for.
    /// </summary>
    public class SelectableImageControl : Border
    {
        public static readonly DependencyProperty IconIdProperty =
            DependencyProperty.Register(nameof(IconId), typeof(object), typeof(SelectableImageControl));

        public static readonly DependencyProperty IconImageSourceProperty =
            DependencyProperty.Register(nameof(IconImageSource), typeof(ImageSource), typeof(SelectableImageControl));

        /// <summary>
        /// BindsTwoWayByDefault makes a plain binding on IsSelected write changes back to its
        /// source. The callback updates the frame whenever the value actually changes.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(SelectableImageControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

        public SelectableImageControl()
        {
            // A one-pixel transparent border reserves the frame's space in advance, so selecting
            // an icon colours the border without changing the control's size.
            BorderThickness = new Thickness(1);
            BorderBrush = Brushes.Transparent;
            var image = new Image { Stretch = Stretch.Uniform };
            // The binding's Source is the control itself, so the image follows IconImageSource
            // whatever DataContext the control inherits.
            image.SetBinding(Image.SourceProperty, new Binding(nameof(IconImageSource)) { Source = this });
            Child = image;
        }

        public object IconId
        {
            get => GetValue(IconIdProperty);
            set => SetValue(IconIdProperty, value);
        }

        public ImageSource IconImageSource
        {
            get => (ImageSource)GetValue(IconImageSourceProperty);
            set => SetValue(IconImageSourceProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private static void OnIsSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (SelectableImageControl)d;
            // True shows the system highlight brush; false restores transparent, the same as the
            // constructor's starting look.
            control.BorderBrush = (bool)e.NewValue ? SystemColors.HighlightBrush : Brushes.Transparent;
        }
    }
}
