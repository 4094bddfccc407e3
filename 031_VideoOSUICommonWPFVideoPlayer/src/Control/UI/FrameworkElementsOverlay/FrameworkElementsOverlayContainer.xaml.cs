/*
 * Shows one FrameworkElementsOverlayItem per item model in _grid. All of them are rebuilt in
 * ZOrder order whenever the item collection changes or a new MainModel becomes the DataContext.
 * Image info changes are pushed to the existing items instead of rebuilding them. The grid is
 * collapsed when there are no items.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.FrameworkElementsOverlay
{
    public partial class FrameworkElementsOverlayContainer : UserControl
    {
        public FrameworkElementsOverlayContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When a MainModel DataContext arrives, this must not be null. The handler subscribes to
        /// it, and UpdateOverlays enumerates it.
        /// </summary>
        internal ObservableCollection<FrameworkElementsOverlayItemModel> FrameworkElementsOverlayItems { get; set; }

        // The collection that holds the handler. The parent sets FrameworkElementsOverlayItems to
        // the new model's collection before this control sees the DataContext change.
        private ObservableCollection<FrameworkElementsOverlayItemModel> _subscribedFrameworkElementsOverlayItems;

        MainModel Model => DataContext as MainModel;

        /// <summary>
        /// Moves the handlers from the old model to the new one on every DataContext change.
        /// FrameworkElementsOverlayItems must be set before this fires.
        /// </summary>
        private void FrameworkElementsOverlayContainer_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The old model's image event and the previously stored collection are unhooked first,
            // so switching models never leaves two live subscriptions.
            if (e.OldValue is MainModel oldModel)
                oldModel.VideoFeedModel.ImageInfoChanged -= VideoFeedModel_ImageInfoChanged;
            if (_subscribedFrameworkElementsOverlayItems != null)
                _subscribedFrameworkElementsOverlayItems.CollectionChanged -= FrameworkElementsOverlayItems_CollectionChanged;
            _subscribedFrameworkElementsOverlayItems = null;
            if (this.Model == null)
                return;
            // The instance is remembered here so the next DataContext change unhooks this same
            // collection, even if the property has since been set to another one.
            _subscribedFrameworkElementsOverlayItems = FrameworkElementsOverlayItems;
            FrameworkElementsOverlayItems.CollectionChanged += FrameworkElementsOverlayItems_CollectionChanged;
            this.Model.VideoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;

            UpdateOverlays();
        }

        private void VideoFeedModel_ImageInfoChanged(object sender, System.EventArgs e)
        {
            // The cast holds because UpdateOverlays adds only FrameworkElementsOverlayItem objects
            // to _grid.
            foreach (var item in _grid.Children)
            {
                ((FrameworkElementsOverlayItem) item).ImageInfo = this.Model.VideoFeedModel.ImageInfo;
            }
        }

        private void FrameworkElementsOverlayItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateOverlays();
        }
        
        private void UpdateOverlays()
        {
            // Each old item is closed so it drops its handlers on its item model and the behaviour
            // model before it is discarded.
            foreach (var item in _grid.Children)
            {
                ((FrameworkElementsOverlayItem) item).Close();
            }
            _grid.Children.Clear();

            // ToList takes a snapshot, and OrderBy is stable, so equal ZOrder values keep their
            // collection order. Example: ZOrder values 2, 1, 2 give the order item1, item0, item2.
            // Later grid children draw on top, so higher ZOrder appears above lower.
            foreach (var itemModel in FrameworkElementsOverlayItems.ToList().OrderBy(x => x.RenderParameters.ZOrder))
            {
                var item = new FrameworkElementsOverlayItem(itemModel, this.Model.VideoFeedModel.ImageInfo, this.Model.BehaviourModel);
                _grid.Children.Add(item);
            }

            _grid.Visibility = FrameworkElementsOverlayItems.Any() ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
