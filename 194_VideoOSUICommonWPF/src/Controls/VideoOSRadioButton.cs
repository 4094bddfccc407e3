/*
 * A RadioButton subclass that looks up its own default style and adds one brush, BulletFillBrush,
 * for a template to use as the inner ellipse's fill.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.Controls
{
    /// <summary>
    /// Represents a VideoOSRadioButton
    /// </summary>
    public class VideoOSRadioButton : RadioButton
    {
        /// <summary>
        /// Registered with a null default, so the bullet has no fill until a style, binding or
        /// caller sets one.
        /// </summary>
        public static readonly DependencyProperty BulletFillBrushProperty =
            DependencyProperty.Register(
                nameof(BulletFillBrush),
                typeof(Brush),
                typeof(VideoOSRadioButton),
                new PropertyMetadata(default(Brush)));

        /// <summary>
        /// Set this DependecyProperty to set the inner ellipse's fill.
        /// </summary>
        public Brush BulletFillBrush
        {
            get => (Brush)GetValue(BulletFillBrushProperty);
            set => SetValue(BulletFillBrushProperty, value);
        }


        static VideoOSRadioButton()
        {
            // Makes WPF pick the theme style keyed by this type instead of the plain RadioButton
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSRadioButton), new FrameworkPropertyMetadata(typeof(VideoOSRadioButton)));
        }
    }
}
