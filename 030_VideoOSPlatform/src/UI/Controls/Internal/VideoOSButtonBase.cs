#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls.Internal
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class VideoOSButtonBase : Button
    {
        /// <summary>
        /// The dependency property for <see cref="MouseOverBorderBrush"/>
        /// </summary>
        public static readonly DependencyProperty MouseOverBorderBrushProperty = DependencyProperty.Register("MouseOverBorderBrush", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="MouseOverBackground"/>.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="MouseOverForeground"/>.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="PressedBorderBrush"/>
        /// </summary>
        public static readonly DependencyProperty PressedBorderBrushProperty = DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="PressedBackground"/>.
        /// </summary>
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="PressedForeground"/>.
        /// </summary>
        public static readonly DependencyProperty PressedForegroundProperty = DependencyProperty.Register("PressedForeground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="DisabledBorderBrush"/>
        /// </summary>
        public static readonly DependencyProperty DisabledBorderBrushProperty = DependencyProperty.Register("DisabledBorderBrush", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="DisabledBackground"/>.
        /// </summary>
        public static readonly DependencyProperty DisabledBackgroundProperty = DependencyProperty.Register("DisabledBackground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="DisabledForeground"/>.
        /// </summary>
        public static readonly DependencyProperty DisabledForegroundProperty = DependencyProperty.Register("DisabledForeground", typeof(Brush), typeof(VideoOSButtonBase), new PropertyMetadata());

        /// <summary>
        /// The dependency property for <see cref="CornerRadius"/>.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(VideoOSButtonBase), new PropertyMetadata(new CornerRadius()));

        /// <summary>
        /// The Border property will change the bordoer color when the mouse is focused on the control.
        /// </summary>
        public Brush MouseOverBorderBrush
        {
            // None of the hover, pressed or disabled brushes registers a default value, so each
            // reads null until a style, template or caller sets it. The template has to cope with
            // a null brush.
            get { return (Brush)GetValue(MouseOverBorderBrushProperty); }
            // Keep the wrappers to GetValue and SetValue only. XAML, bindings, styles and triggers
            // set the dependency property directly and never run code placed here.
            set { SetValue(MouseOverBorderBrushProperty, value); }
        }

        /// <summary>
        /// The Background property will change the background color when the mouse is focused on the control.
        /// </summary>
        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        /// <summary>
        /// The Foreground property will change the foreground color when the mouse is focused on the control.
        /// </summary>
        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        /// <summary>
        /// The Border property will change the bordoer color when the button is pressed.
        /// </summary>
        public Brush PressedBorderBrush
        {
            // The pressed, mouse-over and disabled brushes are independent properties. Setting one
            // set leaves the others at their current values, which are null by default.
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        /// <summary>
        /// The Background property will change the background color when the button is pressed.
        /// </summary>
        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        /// <summary>
        /// The Foreground property will change the foreground color when the button is pressed.
        /// </summary>
        public Brush PressedForeground
        {
            get { return (Brush)GetValue(PressedForegroundProperty); }
            set { SetValue(PressedForegroundProperty, value); }
        }

        /// <summary>
        /// The Border property will change the bordoer color when the button is disabled.
        /// </summary>
        public Brush DisabledBorderBrush
        {
            // The cast cannot fail for a non-null value, because the property is registered as
            // Brush and SetValue rejects other types. Null passes through unchanged.
            get { return (Brush)GetValue(DisabledBorderBrushProperty); }
            set { SetValue(DisabledBorderBrushProperty, value); }
        }

        /// <summary>
        /// The Background property will change the background color when the button is disabled.
        /// </summary>
        public Brush DisabledBackground
        {
            get { return (Brush)GetValue(DisabledBackgroundProperty); }
            set { SetValue(DisabledBackgroundProperty, value); }
        }

        /// <summary>
        /// The Foreground property will change the foreground color when the button is disabled.
        /// </summary>
        public Brush DisabledForeground
        {
            get { return (Brush)GetValue(DisabledForegroundProperty); }
            set { SetValue(DisabledForegroundProperty, value); }
        }

        /// <summary>
        /// The CornerRadius property will change the corenr of the button to a more square or rounded corner.
        /// </summary>
        public CornerRadius CornerRadius
        {
            // The default is an empty CornerRadius with all four corners 0, so a button has square
            // corners until a style sets a radius. CornerRadius is a struct, so this never returns
            // null.
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSButtonBase()
        {
            // Registers the base type's own style key. The class is abstract, so this style is
            // used only by a subclass that does not override the key itself, since derived types
            // inherit this metadata.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSButtonBase), new FrameworkPropertyMetadata(typeof(VideoOSButtonBase)));
        }
    }
}
