/*
 * Shows a report window for a single search result with a preview image. When the window loads, it
 * reads the SearchReportViewModel DataContext, takes its first result and copies its search
 * definitions. It then asks the shared ThumbnailQueue for that result's image at its trigger time,
 * taken from the recording server. The queue's callback marshals back to the UI thread and
 * switches among four display modes. The four visibility properties show one status element at a
 * time: image, loading text, no-image text or failure text.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for SingleResultSearchReportView.xaml
    /// </summary>
    public partial class SingleResultSearchReportView : Window
    {

        /// <summary>
        /// These registrations pass no metadata, so defaults come from the type. For the Visibility
        /// properties that default is Visible, the first enum value, so all four elements are
        /// visible until Window_Loaded sets the loading mode.
        /// </summary>
        public static readonly DependencyProperty SearchResultProperty = DependencyProperty.Register(nameof(SearchResult), typeof(ISearchResultDataWrapper), typeof(SingleResultSearchReportView));
        internal static readonly DependencyProperty SearchDefinitionsProperty = DependencyProperty.Register(nameof(SearchDefinitions), typeof(ObservableCollection<ISearchDefinitionViewModel>), typeof(SingleResultSearchReportView));
        public static readonly DependencyProperty PreviewImageSourceProperty = DependencyProperty.Register(nameof(PreviewImageSource), typeof(ImageSource), typeof(SingleResultSearchReportView));
        public static readonly DependencyProperty PreviewImageVisibilityProperty = DependencyProperty.Register(nameof(PreviewImageVisibility), typeof(Visibility), typeof(SingleResultSearchReportView));
        public static readonly DependencyProperty LoadingTextVisibilityProperty = DependencyProperty.Register(nameof(LoadingTextVisibility), typeof(Visibility), typeof(SingleResultSearchReportView));
        public static readonly DependencyProperty NoImageAvailableTextVisibilityProperty = DependencyProperty.Register(nameof(NoImageAvailableTextVisibility), typeof(Visibility), typeof(SingleResultSearchReportView));
        public static readonly DependencyProperty FailedToRetrieveImageTextVisibilityProperty = DependencyProperty.Register(nameof(FailedToRetrieveImageTextVisibility), typeof(Visibility), typeof(SingleResultSearchReportView));

        public ISearchResultDataWrapper SearchResult
        {
            get => (ISearchResultDataWrapper)GetValue(SearchResultProperty);
            set => SetValue(SearchResultProperty, value);
        }
        internal ObservableCollection<ISearchDefinitionViewModel> SearchDefinitions
        {
            get => (ObservableCollection<ISearchDefinitionViewModel>)GetValue(SearchDefinitionsProperty);
            set => SetValue(SearchDefinitionsProperty, value);
        }
        public ImageSource PreviewImageSource
        {
            get => (ImageSource)GetValue(PreviewImageSourceProperty);
            set => SetValue(PreviewImageSourceProperty, value);
        }
        public Visibility PreviewImageVisibility
        {
            get => (Visibility)GetValue(PreviewImageVisibilityProperty);
            set => SetValue(PreviewImageVisibilityProperty, value);
        }

        public Visibility LoadingTextVisibility
        {
            get => (Visibility)GetValue(LoadingTextVisibilityProperty);
            set => SetValue(LoadingTextVisibilityProperty, value);
        }
        public Visibility NoImageAvailableTextVisibility
        {
            get => (Visibility)GetValue(NoImageAvailableTextVisibilityProperty);
            set => SetValue(NoImageAvailableTextVisibilityProperty, value);
        }

        public Visibility FailedToRetrieveImageTextVisibility
        {
            get => (Visibility)GetValue(FailedToRetrieveImageTextVisibilityProperty);
            set => SetValue(FailedToRetrieveImageTextVisibilityProperty, value);
        }


        public SingleResultSearchReportView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Icon = OemResourceController.Instance.ApplicationIcon;
            // Switching to Loading first hides the image and both result texts while the request
            // is pending.
            ChangePreviewImageDisplayMode(PreviewImageDisplayMode.Loading);

            var dataContext = (SearchReportViewModel)DataContext;
            // The report data must hold at least one result: FirstOrDefault yields null on an
            // empty list, and SearchResult is dereferenced when the thumbnail is enqueued.
            SearchResult = dataContext.SearchReportData.SearchResults.FirstOrDefault();

            // Copies the view model's definitions into a new collection, so later changes to this
            // collection do not affect the view model's sequence.
            SearchDefinitions = new ObservableCollection<ISearchDefinitionViewModel>(dataContext.SearchDefinitions);

            // Requests a thumbnail of the result's item at its trigger time, fetched from the
            // recording server, with a default (0 by 0) Size. SetPreviewImage receives the
            // outcome.
            ThumbnailQueue.Instance.Enqueue(SearchResult.Item, SearchResult.TriggerTime, ThumbnailQueue.ThumbnailGetStrategy.FromRecordingServer, default(Size), SetPreviewImage);
        }

        /// <summary>
        /// Callback from the thumbnail queue; nothing here assumes it runs on the UI thread.
        /// </summary>
        private void SetPreviewImage(ICancelableRequest request, BitmapDataResult bitmapDataResult)
        {
            // All property changes are posted to the window's dispatcher, because dependency
            // properties may only be set from the UI thread.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
            {
                // Checks in order: bitmap data present means show it; otherwise the
                // NoImageAvailable flag means no image exists; anything else counts as a failed
                // retrieval.
                if (bitmapDataResult.BitmapData != null)
                {
                    PreviewImageSource = bitmapDataResult.BitmapData.ConvertToBitmapSource();
                    ChangePreviewImageDisplayMode(PreviewImageDisplayMode.ImageAvailable);
                }
                else if (bitmapDataResult.NoImageAvailable)
                {
                    ChangePreviewImageDisplayMode(PreviewImageDisplayMode.NoImage);
                }
                else
                {
                    ChangePreviewImageDisplayMode(PreviewImageDisplayMode.Failure);
                }
            }));
        }

        /// <summary>
        /// Exactly one of the four properties becomes Visible. For example, ImageAvailable makes
        /// PreviewImageVisibility Visible and the three texts Hidden. Hidden keeps each element's
        /// layout space, so switching modes does not reflow the window.
        /// </summary>
        private void ChangePreviewImageDisplayMode(PreviewImageDisplayMode displayMode)
        {
            PreviewImageVisibility = displayMode == PreviewImageDisplayMode.ImageAvailable ? Visibility.Visible : Visibility.Hidden;
            LoadingTextVisibility = displayMode == PreviewImageDisplayMode.Loading ? Visibility.Visible : Visibility.Hidden;
            FailedToRetrieveImageTextVisibility = displayMode == PreviewImageDisplayMode.Failure ? Visibility.Visible : Visibility.Hidden;
            NoImageAvailableTextVisibility = displayMode == PreviewImageDisplayMode.NoImage ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Four display states, one for each status element that ChangePreviewImageDisplayMode can
        /// show.
        /// </summary>
        private enum PreviewImageDisplayMode
        {
            ImageAvailable,
            NoImage,
            Failure,
            Loading
        }
    }
}
