using System.Windows;
using System.Windows.Controls;

namespace VideoOS.RemoteClient.GisMapData.resources.ContextMenu
{
    /// <summary>
    /// Interaction logic for UnselectableMenuItem.xaml
    /// </summary>
    public partial class UnselectableMenuItem : MenuItem
    {
        /// <summary>
        /// Property tied to a DependencyProperty that holds the path to the icon to display.
        /// </summary>
        public static readonly DependencyProperty IconResourceProperty =
            DependencyProperty.Register("IconResource", typeof(string), typeof(UnselectableMenuItem), new PropertyMetadata(null, IconResourceChangedCallback));

        /// <summary>
        /// Property tied to a DependencyProperty that holds the outer margin of the icon.
        /// </summary>
        public static readonly DependencyProperty IconMarginProperty =
            DependencyProperty.Register("IconMargin", typeof(Thickness), typeof(UnselectableMenuItem), new PropertyMetadata(new Thickness()));

        /// <summary>
        /// This hides MenuItem content handling. The XAML binds Header to this property, so the
        /// assigned element is shown as the header.
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(FrameworkElement), typeof(UnselectableMenuItem), new PropertyMetadata(null));
        
        /// <summary>
        /// Gets or sets the path to the icon to display.
        /// </summary>
        public string IconResource
        {
            get => (string)GetValue(IconResourceProperty);
            set => SetValue(IconResourceProperty, value);
        }

        private static void IconResourceChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UnselectableMenuItem self = (UnselectableMenuItem)d;
            // A resource reference is used rather than a fixed image, so the icon follows theme
            // resource changes. The new value is used as the resource key.
            self.MenuIcon.SetResourceReference(Image.SourceProperty, e.NewValue);
        }

        /// <summary>
        /// The Image control that displays the icon at the left of the MenuItem.
        /// </summary>
        public Image MenuIcon { get; } = new Image();

        /// <summary>
        /// Gets or sets the size of the icon outer margin.
        /// </summary>
        public Thickness IconMargin
        {
            get => (Thickness)GetValue(IconMarginProperty);
            set => SetValue(IconMarginProperty, value);
        }

        public FrameworkElement Content
        {
            get => (FrameworkElement)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public UnselectableMenuItem()
        {
            InitializeComponent();
        }
    }
}
