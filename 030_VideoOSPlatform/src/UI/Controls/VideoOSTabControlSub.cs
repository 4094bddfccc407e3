/*
 * Extends TabControl with seven dependency properties: five foreground brushes for hover, pressed,
 * selected, disabled and disabled-selected states, a brush for a disabled content holder, and a
 * visibility for the header panel. Each brush defaults to a SolidColorBrush built from one of the
 * private static colors. Nothing in this class reads these properties; they only store values for
 * a style or template to bind to. The static constructor registers this type as its own default
 * style key.
 */
#define CODE_ANALYSIS
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// VideoOSTabControlSub
    /// </summary>
    public class VideoOSTabControlSub : TabControl
    {
        /// <summary>
        /// C# runs static field initializers in textual order, so these colors must stay above the
        /// Register calls that use them. If they were moved below, the Register calls would read
        /// default(Color), with all four channels zero. The alpha byte 0xFF makes this color, like
        /// the four after it, fully opaque.
        /// </summary>
        private static readonly Color ForegroundHoverColor = Color.FromArgb(0xFF, 0x77, 0xB0, 0xD6);
        private static readonly Color ForegroundPressedColor = Color.FromArgb(0xFF, 0x30, 0x7F, 0xB8);
        private static readonly Color ForegroundSelectedColor = Color.FromArgb(0xFF, 0x3C, 0x9F, 0xE6);
        private static readonly Color ForegroundDisabledColor = Color.FromArgb(0xFF, 0x43, 0x43, 0x43);
        private static readonly Color ForegroundDisabledSelectedColor = Color.FromArgb(0xFF, 0x31, 0x4F, 0x64);
        /// <summary>
        /// This is the only partially transparent default: its alpha of 0x19 is 25 out of 255,
        /// about 10% opacity.
        /// </summary>
        private static readonly Color ContentHolderBackgroundDisabledColor = Color.FromArgb(0x19, 0x54, 0x5C, 0x5F);

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ForegroundHoverProperty =	DependencyProperty.Register(	"ForegroundHover",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ForegroundHoverColor)));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ForegroundPressedProperty = DependencyProperty.Register(	"ForegroundPressed",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ForegroundPressedColor)));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ForegroundSelectedProperty = DependencyProperty.Register(	"ForegroundSelected",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ForegroundSelectedColor)));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ForegroundDisabledProperty = DependencyProperty.Register(	"ForegroundDisabled",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ForegroundDisabledColor)));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ForegroundDisabledSelectedProperty =	DependencyProperty.Register(	"ForegroundDisabledSelected",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ForegroundDisabledSelectedColor)));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty HeaderPanelVisibilityProperty =	DependencyProperty.Register(	"HeaderPanelVisibility",	typeof(Visibility),	typeof(VideoOSTabControlSub),	new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ContentHolderBackgroundDisabledProperty = DependencyProperty.Register(	"ContentHolderBackgroundDisabled",	typeof(Brush),	typeof(VideoOSTabControlSub),	new PropertyMetadata(new SolidColorBrush(ContentHolderBackgroundDisabledColor)));

        /// <summary>
        /// 
        /// </summary>
        public Brush ForegroundHover
        {
            // XAML and bindings call GetValue and SetValue directly and bypass this wrapper. Any
            // logic added to the getter or setter would therefore be skipped; use a
            // property-changed callback in the metadata instead. The default brush in the metadata
            // is a single object shared by every instance that does not set its own value.
            get => (Brush)GetValue(ForegroundHoverProperty);
            set => SetValue(ForegroundHoverProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush ForegroundPressed
        {
            get => (Brush)GetValue(ForegroundPressedProperty);
            set => SetValue(ForegroundPressedProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush ForegroundSelected
        {
            get => (Brush)GetValue(ForegroundSelectedProperty);
            set => SetValue(ForegroundSelectedProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush ForegroundDisabled
        {
            get => (Brush)GetValue(ForegroundDisabledProperty);
            set => SetValue(ForegroundDisabledProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush ForegroundDisabledSelected
        {
            get => (Brush)GetValue(ForegroundDisabledSelectedProperty);
            set => SetValue(ForegroundDisabledSelectedProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Visibility HeaderPanelVisibility
        {
            // Defaults to Visibility.Visible through its metadata and has no change callback, so
            // setting it has no effect until a template binds to it.
            get => (Visibility)GetValue(HeaderPanelVisibilityProperty);
            set => SetValue(HeaderPanelVisibilityProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush ContentHolderBackgroundDisabled
        {
            get => (Brush)GetValue(ContentHolderBackgroundDisabledProperty);
            set => SetValue(ContentHolderBackgroundDisabledProperty, value);
        }

        /// <summary>
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810", Justification = "Static constructor is necessary for styling from Generic.xaml.")]
        static VideoOSTabControlSub()
        {
            // Without this override the control would keep TabControl's default style key and
            // never pick up a style keyed to this type. Because the override sits in the static
            // constructor, it runs once before any instance exists.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VideoOSTabControlSub), new FrameworkPropertyMetadata(typeof(VideoOSTabControlSub)));
        }
    }
}
