/*
 * Code-behind for a report window that lists search results and previews a thumbnail of the
 * selected one. On load it copies the data context's search definitions into a dependency property
 * and puts the preview area in its loading state. Choosing a result queues a thumbnail request.
 * The callback is marshalled onto the dispatcher and switches the preview to an image, a "no
 * image" text or a failure text. The four preview states are shown through separate visibility
 * dependency properties, which ChangePreviewImageDisplayMode always sets together so that only one
 * of them is visible.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.UI.Common.WPF.Utils;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for MultiResultSearchReportView.xaml
    /// </summary>
    public partial class MultiResultSearchReportView
    {
        /// <summary>
        /// The preview area's possible states; each one maps to exactly one of the four visibility
        /// properties below.
        /// </summary>
        private enum PreviewImageDisplayMode
        {
            ImageAvailable,
            NoImage,
            Failure,
            Loading
        }

        public static readonly DependencyProperty SelectedSearchResultProperty = DependencyProperty.Register(
            nameof(SelectedSearchResult), typeof(ISearchResultDataWrapper), typeof(MultiResultSearchReportView));

        /// <summary>
        /// Holds a copy of the view model's definitions taken when the window loads, not the view
        /// model's own collection.
        /// </summary>
        internal static readonly DependencyProperty SearchDefinitionsProperty = DependencyProperty.Register(
            nameof(SearchDefinitions), typeof(ObservableCollection<ISearchDefinitionViewModel>), typeof(MultiResultSearchReportView));

        public ISearchResultDataWrapper SelectedSearchResult
        {
            get => (ISearchResultDataWrapper)GetValue(SelectedSearchResultProperty);
            set => SetValue(SelectedSearchResultProperty, value);
        }

        internal ObservableCollection<ISearchDefinitionViewModel> SearchDefinitions
        {
            get => (ObservableCollection<ISearchDefinitionViewModel>)GetValue(SearchDefinitionsProperty);
            set => SetValue(SearchDefinitionsProperty, value);
        }

        /// <summary>
        /// Replaced only when a bitmap arrives, so after a NoImage or Failure result the previous
        /// image stays set but hidden.
        /// </summary>
        public static readonly DependencyProperty PreviewImageSourceProperty =
            DependencyProperty.Register(nameof(PreviewImageSource), typeof(System.Windows.Media.ImageSource), typeof(MultiResultSearchReportView));

        /// <summary>
        /// None of the four visibility properties has default metadata, so each starts as
        /// Visibility.Visible (the enum's zero value) until Window_Loaded switches to the loading
        /// state.
        /// </summary>
        public static readonly DependencyProperty PreviewImageVisibilityProperty =
            DependencyProperty.Register(nameof(PreviewImageVisibility), typeof(Visibility), typeof(MultiResultSearchReportView));

        public static readonly DependencyProperty LoadingTextVisibilityProperty =
            DependencyProperty.Register(nameof(LoadingTextVisibility), typeof(Visibility), typeof(MultiResultSearchReportView));

        public static readonly DependencyProperty NoImageAvailableTextVisibilityProperty =
            DependencyProperty.Register(nameof(NoImageAvailableTextVisibility), typeof(Visibility), typeof(MultiResultSearchReportView));

        public static readonly DependencyProperty FailedToRetrieveImageTextVisibilityProperty =
            DependencyProperty.Register(nameof(FailedToRetrieveImageTextVisibility), typeof(Visibility), typeof(MultiResultSearchReportView));

        public System.Windows.Media.ImageSource PreviewImageSource
        {
            get => (System.Windows.Media.ImageSource)GetValue(PreviewImageSourceProperty);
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

        public MultiResultSearchReportView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Icon = OemResourceController.Instance.ApplicationIcon;

            // Shows the loading text before anything is selected, hiding the other three states.
            ChangePreviewImageDisplayMode(PreviewImageDisplayMode.Loading);

            // A direct cast, so loading throws InvalidCastException unless DataContext is already
            // a SearchReportViewModel.
            var viewModel = (SearchReportViewModel)DataContext;

            // The constructor copies the current items, so later changes to the view model's
            // sequence do not appear here.
            SearchDefinitions = new ObservableCollection<ISearchDefinitionViewModel>(viewModel.SearchDefinitions);
        }

        private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Events that only remove items, such as a cleared selection, leave the preview as it
            // is.
            if (e.AddedItems.Count == 0)
            {
                return;
            }

            ChangePreviewImageDisplayMode(PreviewImageDisplayMode.Loading);
            // Only the first added item is previewed when several arrive in one event.
            var selection = (ISearchResultDataWrapper)e.AddedItems[0];

            // Requests the item's frame at the result's trigger time, using the
            // PreviousTimeProvider strategy and default(Size) (0 by 0), with SetPreviewImage as
            // the completion callback.
            ThumbnailQueue.Instance.Enqueue(selection.Item, selection.TriggerTime, ThumbnailQueue.ThumbnailGetStrategy.PreviousTimeProvider, default(Size), SetPreviewImage);
        }

        private void SetPreviewImage(ICancelableRequest request, BitmapDataResult bitmapDataResult)
        {
            // BeginInvoke queues the update on the window's dispatcher, because dependency
            // properties can only be set from that thread and the callback may arrive elsewhere.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                // Bitmap data takes precedence. Without it, the NoImageAvailable flag separates
                // "nothing to show" from a failed retrieval, and any other outcome counts as a
                // failure.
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

        private void ChangePreviewImageDisplayMode(PreviewImageDisplayMode displayMode)
        {
            // Hidden rather than Collapsed keeps each element's layout space, so switching states
            // does not resize the preview area.
            PreviewImageVisibility = displayMode == PreviewImageDisplayMode.ImageAvailable ? Visibility.Visible : Visibility.Hidden;
            LoadingTextVisibility = displayMode == PreviewImageDisplayMode.Loading ? Visibility.Visible : Visibility.Hidden;
            FailedToRetrieveImageTextVisibility = displayMode == PreviewImageDisplayMode.Failure ? Visibility.Visible : Visibility.Hidden;
            NoImageAvailableTextVisibility = displayMode == PreviewImageDisplayMode.NoImage ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
