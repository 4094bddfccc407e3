/*
 * Wraps a custom search text box in a user control. It exposes watermark, corner radius, binding
 * delay and max length as dependency properties, passes SearchText through to the inner box, and
 * re-raises its text-changed event with this control as sender. Whenever the data context becomes
 * a SearchViewModel, the control registers itself as a search-requested listener. Escape clears
 * the text only when there is text to clear.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.UI.Search.resources;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.CustomControls;
using CustomControls = VideoOS.UI.Common.WPF.CustomControls;

namespace VideoOS.RemoteClient.Application.UI.Search
{
    /// <summary>
    /// Interaction logic for SearchBox.xaml
    /// </summary>
    public partial class SearchBox : UserControl, ISearchRequestedListener
    {
        /// <summary>
        /// The default watermark is read from the localized resources once, when the property is
        /// registered.
        /// </summary>
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(string), typeof(SearchBox), new PropertyMetadata(StringRes.SearchBoxWatermark));

        /// <summary>
        /// The default corner radius is 2 on all corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(SearchBox), new PropertyMetadata(new CornerRadius(2)));

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public static readonly DependencyProperty BindingDelayProperty =
            DependencyProperty.Register("BindingDelay", typeof(int), typeof(SearchBox), new PropertyMetadata(0));

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register("MaxLength", typeof(int), typeof(SearchBox), new PropertyMetadata(0));

        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public int BindingDelay
        {
            get { return (int)GetValue(BindingDelayProperty); }
            set { SetValue(BindingDelayProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        public string SearchText
        {
            // A plain pass-through to the inner box rather than a dependency property, so it
            // cannot be a binding target on this control.
            get { return _searchTextBox.SearchText; }
            set { _searchTextBox.SearchText = value; }
        }

        public event System.EventHandler<CustomControls.SearchBox.SearchTextChangedEventArgs> SearchTextChanged;

        public SearchBox()
        {
            InitializeComponent();

            DataContextChanged += OnDataContextChanged;
            _searchTextBox.SearchTextChanged += SearchTextBoxOnSearchTextChanged;
        }

        private void SearchTextBoxOnSearchTextChanged(object sender, CustomControls.SearchBox.SearchTextChangedEventArgs e)
        {
            // Re-raised with this control as sender and the inner event arguments passed on
            // unchanged.
            SearchTextChanged?.Invoke(this, e);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only the new data context is examined. Registration happens every time a
            // SearchViewModel is assigned.
            if (dependencyPropertyChangedEventArgs.NewValue is SearchViewModel searchViewModel)
            {
                searchViewModel.AddSearchRequestedListener(this);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape on an empty box is left unhandled and bubbles on. SetCurrentValue clears the
            // text without replacing any binding on SearchTextProperty.
            if (e.Key == Key.Escape && !string.IsNullOrEmpty(_searchTextBox.Text))
            {
                e.Handled = true;
                _searchTextBox.SetCurrentValue(CustomControls.SearchBox.SearchTextProperty, string.Empty);
            }

            base.OnKeyDown(e);
        }

        public void NotifySearchRequested()
        {
        }
    }
}
