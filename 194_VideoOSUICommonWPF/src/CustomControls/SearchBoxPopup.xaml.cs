using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.UI.Common.WPF.CustomControls
{
    public partial class SearchBoxPopup
    {
        #region DependencyProperties

        /// <summary>
        /// Appearance properties for callers to style the embedded search box; each defaults to
        /// null.
        /// </summary>
        public static readonly DependencyProperty ListViewItemSelectedUnfocusedBackgroundBrushProperty =
            DependencyProperty.Register(
                "ListViewItemSelectedUnfocusedBackgroundBrush",
                typeof (SolidColorBrush),
                typeof (SearchBoxPopup),
                new PropertyMetadata(default(SolidColorBrush)));

        /// <summary>
        /// Set this Dependecy Property to change the selected, unfocused background color of the ListViewItem.
        /// </summary>
        public SolidColorBrush ListViewItemSelectedUnfocusedBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(ListViewItemSelectedUnfocusedBackgroundBrushProperty); }
            set { SetValue(ListViewItemSelectedUnfocusedBackgroundBrushProperty, value); }
        }

        public static readonly DependencyProperty ListViewItemHoverBackgroundBrushProperty =
            DependencyProperty.Register(
                "ListViewItemHoverBackgroundBrush",
                typeof(SolidColorBrush),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(SolidColorBrush)));

        /// <summary>
        /// Set this Dependecy Property to change the hover background color of the ListViewItem.
        /// </summary>
        public SolidColorBrush ListViewItemHoverBackgroundBrush
        {
            get { return (SolidColorBrush)GetValue(ListViewItemHoverBackgroundBrushProperty); }
            set { SetValue(ListViewItemHoverBackgroundBrushProperty, value); }
        }

        public static readonly DependencyProperty ListViewStyleProperty = 
            DependencyProperty.Register(
                "ListViewStyle", 
                typeof(Style), 
                typeof(SearchBoxPopup), 
                new PropertyMetadata(default(Style)));

        /// <summary>
        /// Set the Style that shall be applied to the ListView.
        /// </summary>
        public Style ListViewStyle
        {
            get { return (Style)GetValue(ListViewStyleProperty); }
            set { SetValue(ListViewStyleProperty, value); }
        }

        public static readonly DependencyProperty SearchBoxBackgroundProperty =
            DependencyProperty.Register(
                "SearchBoxBackground",
                typeof(SolidColorBrush),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(SolidColorBrush)));

        /// <summary>
        /// Set this Dependecy Property to change the Background of the SearchBox.
        /// </summary>
        public SolidColorBrush SearchBoxBackground
        {
            get { return (SolidColorBrush)GetValue(SearchBoxBackgroundProperty); }
            set { SetValue(SearchBoxBackgroundProperty, value); }
        }

        public static readonly DependencyProperty SearchBoxBorderBrushProperty =
            DependencyProperty.Register(
                "SearchBoxBorderBrush",
                typeof(SolidColorBrush),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(SolidColorBrush)));

        /// <summary>
        /// Set this Dependecy Property to change the BorderBrush of the SearchBox.
        /// </summary>
        public SolidColorBrush SearchBoxBorderBrush
        {
            get { return (SolidColorBrush)GetValue(SearchBoxBorderBrushProperty); }
            set { SetValue(SearchBoxBorderBrushProperty, value); }
        }

        public static readonly DependencyProperty SearchBoxForegroundProperty =
            DependencyProperty.Register(
                "SearchBoxForeground",
                typeof(SolidColorBrush),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(SolidColorBrush)));

        /// <summary>
        /// Set this Dependecy Poroperty to change the Foreground for the SearchBox.
        /// </summary>
        public SolidColorBrush SearchBoxForeground
        {
            get { return (SolidColorBrush)GetValue(SearchBoxForegroundProperty); }
            set { SetValue(SearchBoxForegroundProperty, value); }
        }

        public static readonly DependencyProperty ScrollViewerTemplateProperty =
            DependencyProperty.Register(
                "ScrollViewerTemplate",
                typeof(ControlTemplate),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(ControlTemplate)));

        /// <summary>
        /// Set the ControlTemplate that shall be applied to the ScrollViewer.
        /// </summary>
        public ControlTemplate ScrollViewerTemplate
        {
            get { return (ControlTemplate)GetValue(ScrollViewerTemplateProperty); }
            set { SetValue(ScrollViewerTemplateProperty, value); }
        }

        public static readonly DependencyProperty SearchIconImageProperty =
            DependencyProperty.Register(
                "SearchIconImage",
                typeof(ImageSource),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(ImageSource)));

        /// <summary>
        /// Change the preset Search icon, i.e. magnifying glass icon, to an own icon.
        /// </summary>
        public ImageSource SearchIconImage
        {
            get { return (ImageSource)GetValue(SearchIconImageProperty); }
            set { SetValue(SearchIconImageProperty, value); }
        }

        public static readonly DependencyProperty ClearButtonImageProperty =
            DependencyProperty.Register(
                "ClearButtonImage",
                typeof(ImageSource),
                typeof(SearchBoxPopup),
                new PropertyMetadata(default(ImageSource)));

        /// <summary>
        /// Change the preset Clear button icon, i.e. x close icon, to an own icon.
        /// </summary>
        public ImageSource ClearButtonImage
        {
            get { return (ImageSource)GetValue(ClearButtonImageProperty); }
            set { SetValue(ClearButtonImageProperty, value); }
        }
        #endregion


        /// <summary>
        /// Builds the popup from its XAML, which hosts a SearchBox whose list items report focus to
        /// the handler below.
        /// </summary>
        public SearchBoxPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When a list item gets focus, the highlighted item is chosen as if Enter had been
        /// pressed.
        /// </summary>
        private void EventSetter_OnGotFocusHandler(object sender, RoutedEventArgs e)
        {
            // Only a SearchBoxModel data context is used; any other context, or none, is ignored.
            if (DataContext == null) return;

            var item = DataContext as SearchBoxModel;
            if (item?.GotFocusCommand != null && item.GotFocusCommand.CanExecute(null))
                item.GotFocusCommand.Execute(null);
        }
    }

}
