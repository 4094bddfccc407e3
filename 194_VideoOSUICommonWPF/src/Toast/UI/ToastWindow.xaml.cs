using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;

namespace VideoOS.UI.Common.WPF.Toast.UI
{
    /// <summary>
    /// Interaction logic for ToastWindow.xaml
    /// </summary>
    public partial class ToastWindow : Window, IToastWindow
    {
        /// <summary>
        /// Use to detect if the mouse left button was pressed before
        /// </summary>
        private bool _leftButtonWasDown;

        /// <summary>
        /// Fired when clicked
        /// </summary>
        public event EventHandler WindowClicked;

        #region DEPENDENCY PROPERTIES ----------------------------------------------------------------------------------

        /// <summary>
        /// The default hover border brush
        /// </summary>
        private static readonly SolidColorBrush _defaultHoverBorderBrush = "#77b0d6".ToSolidColorBrush();

        /// <summary>
        /// The default hover background brush
        /// </summary>
        private static readonly SolidColorBrush _defaultHoverBackgroundBrush = "#264459".ToSolidColorBrush();

        /// <summary>
        /// The default toast background brush
        /// </summary>
        private static readonly SolidColorBrush _defaultToastBackgroundBrush = "#023852".ToSolidColorBrush();

        /// <summary>
        /// The default primary text brush
        /// </summary>
        private static readonly SolidColorBrush _defaultPrimaryTextBrush = "#FFFFFF".ToSolidColorBrush();

        /// <summary>
        /// The default secondary text brush
        /// </summary>
        private static readonly SolidColorBrush _defaultSecondaryTextBrush = "#FFFFFF".ToSolidColorBrush();

        /// <summary>
        /// The default count text brush
        /// </summary>
        private static readonly SolidColorBrush _defaultCountTextBrush = "#668796".ToSolidColorBrush();

        /// <summary>
        /// Allows to define the hover border brush
        /// </summary>
        public static readonly DependencyProperty HoverBorderBrushProperty =
            DependencyProperty.Register("HoverBorderBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultHoverBorderBrush));

        /// <summary>
        /// Allows to define the hover background brush
        /// </summary>
        public static readonly DependencyProperty HoverBackgroundBrushProperty =
            DependencyProperty.Register("HoverBackgroundBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultHoverBackgroundBrush));

        /// <summary>
        /// Allows to define the toast background brush
        /// </summary>
        public static readonly DependencyProperty ToastBackgroundBrushProperty =
            DependencyProperty.Register("ToastBackgroundBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultToastBackgroundBrush));

        /// <summary>
        /// Allows to define the primary text brush
        /// </summary>
        public static readonly DependencyProperty PrimaryTextBrushProperty =
            DependencyProperty.Register("PrimaryTextBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultPrimaryTextBrush));

        /// <summary>
        /// Allows to define the secondary text brush
        /// </summary>
        public static readonly DependencyProperty SecondaryTextBrushProperty =
            DependencyProperty.Register("SecondaryTextBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultSecondaryTextBrush));

        /// <summary>
        /// Allows to define the count text brush
        /// </summary>
        public static readonly DependencyProperty CountTextBrushProperty =
            DependencyProperty.Register("CountTextBrush", typeof(Brush), typeof(ToastWindow), new PropertyMetadata(_defaultCountTextBrush));

        /// <summary>
        /// Allows to define the close button image
        /// </summary>
        public static readonly DependencyProperty CloseButtonImageProperty =
            DependencyProperty.Register("CloseButtonImage", typeof(ImageSource), typeof(ToastWindow), new PropertyMetadata(null));

        /// <summary>
        /// Allows to define the toast style
        /// </summary>
        public static readonly DependencyProperty CloseButtonStyleProperty =
            DependencyProperty.Register("CloseButtonStyle", typeof(Style), typeof(ToastWindow), new PropertyMetadata(null));

        /// <summary>
        /// Allows to define the default icon source
        /// </summary>
        public static readonly DependencyProperty DefaultIconSourceProperty =
            DependencyProperty.Register("DefaultIconSource", typeof(VideoOSIconSourceBase), typeof(ToastWindow), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the hover border brush, default is #77b0d6
        /// </summary>
        public Brush HoverBorderBrush
        {
            get => (Brush) GetValue(HoverBorderBrushProperty);
            set => SetValue(HoverBorderBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the hover background brush, default is #264459
        /// </summary>
        public Brush HoverBackgroundBrush
        {
            get => (Brush) GetValue(HoverBackgroundBrushProperty);
            set => SetValue(HoverBackgroundBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the toast background brush, default is #023852
        /// </summary>
        public Brush ToastBackgroundBrush
        {
            get => (Brush) GetValue(ToastBackgroundBrushProperty);
            set => SetValue(ToastBackgroundBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the primary text brush, default is #FFFFFF
        /// </summary>
        public Brush PrimaryTextBrush
        {
            get => (Brush) GetValue(PrimaryTextBrushProperty);
            set => SetValue(PrimaryTextBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the secondary text brush, default is #FFFFFF
        /// </summary>
        public Brush SecondaryTextBrush
        {
            get => (Brush) GetValue(SecondaryTextBrushProperty);
            set => SetValue(SecondaryTextBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the count text brush, default is #668796
        /// </summary>
        public Brush CountTextBrush
        {
            get => (Brush) GetValue(CountTextBrushProperty);
            set => SetValue(CountTextBrushProperty, value);
        }

        /// <summary>
        /// Gets or sets the close button image source
        /// </summary>
        public ImageSource CloseButtonImage
        {
            get => (ImageSource) GetValue(CloseButtonImageProperty);
            set => SetValue(CloseButtonImageProperty, value);
        }

        /// <summary>
        /// Gets or sets the close button style
        /// </summary>
        public Style CloseButtonStyle
        {
            get => (Style) GetValue(CloseButtonStyleProperty);
            set => SetValue(CloseButtonStyleProperty, value);
        }

        /// <summary>
        /// Gets or sets the default icon source
        /// </summary>
        public VideoOSIconSourceBase DefaultIconSource
        {
            get => (VideoOSIconSourceBase) GetValue(DefaultIconSourceProperty);
            set => SetValue(DefaultIconSourceProperty, value);
        }

        #endregion

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public ToastWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called when mouse left button is down
        /// </summary>
        /// <param name="sender">The window</param>
        /// <param name="e">The event argument</param>
        private void ToastWindow_OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _leftButtonWasDown = true;
        }

        /// <summary>
        /// Called when mouse left button is up
        /// </summary>
        /// <param name="sender">The window</param>
        /// <param name="e">The event argument</param>
        private void ToastWindow_OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A click is only raised when the press also started on this window, so a release
            // after dragging in from elsewhere is ignored.
            if (_leftButtonWasDown)
            {
                _leftButtonWasDown = false;
                WindowClicked?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Animates the toast update
        /// </summary>
        public void AnimateWindowUpdate()
        {
            // Opacity is reset first so the window is hidden during the update instead of showing
            // the old content.
            Opacity = 0;

            // Use animation to show the window again, from 0% opacity to 100% after one second
            var da = new DoubleAnimationUsingKeyFrames();
            // Discrete key frames keep the window fully hidden for one second and then show it at
            // once, with no fade.
            da.KeyFrames.Add(
                new DiscreteDoubleKeyFrame(0.0,
                    KeyTime.FromTimeSpan(new TimeSpan(0, 0, 0))));

            da.KeyFrames.Add(
                new DiscreteDoubleKeyFrame(1.0,
                    KeyTime.FromTimeSpan(new TimeSpan(0, 0, 1))));

            // SnapshotAndReplace stops any running update animation, so repeated updates restart
            // the one second delay.
            BeginAnimation(OpacityProperty, da, HandoffBehavior.SnapshotAndReplace);
        }

        void IToastWindow.Show()
        {
            Show();
        }

        void IToastWindow.Close()
        {
            Close();
        }

        object IToastWindow.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }

        System.Windows.Threading.Dispatcher IToastWindow.Dispatcher => Dispatcher;

        double IToastWindow.Opacity
        {
            get => Opacity;
            set => Opacity = value;
        }

        double IToastWindow.ActualHeight => ActualHeight;
    }
}
