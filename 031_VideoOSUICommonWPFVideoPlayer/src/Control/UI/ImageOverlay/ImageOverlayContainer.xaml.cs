/*
 * Shows the current MainModel's overlay images as child controls of _grid and keeps them in step
 * with the model. A DataContext change moves the event handlers from the old model to the new one.
 * Any change to the item collection tears down and rebuilds every child. Each image-info change of
 * the video feed is pushed to the children that already exist.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;
using VideoOS.UI.Common.WPF.VideoPlayer.Util;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.ImageOverlay
{
    /// <summary>Interaction logic for ImageOverlayContainer.xaml</summary>
    public partial class ImageOverlayContainer : UserControl
    {
        internal ObservableCollection<ImageOverlayItemModel> ImageOverlayItems { get; set; }

        // The collection that holds the handler. The parent sets ImageOverlayItems to the new
        // model's collection before this control sees the DataContext change.
        private ObservableCollection<ImageOverlayItemModel> _subscribedImageOverlayItems;

        private MainModel Model => DataContext as MainModel;

        public ImageOverlayContainer()
        {
            InitializeComponent();
        }

        private void ImageOverlayContainer_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Handlers are moved from the old model to the new one on every DataContext change,
            // and ImageOverlayItems must be non-null here.
            var oldModel = e.OldValue as MainModel;
            if (oldModel != null)
                oldModel.VideoFeedModel.ImageInfoChanged -= VideoFeedModel_ImageInfoChanged;
            if (_subscribedImageOverlayItems != null)
                _subscribedImageOverlayItems.CollectionChanged -= ImageOverlayItems_CollectionChanged;
            _subscribedImageOverlayItems = null;
            if (Model == null)
                return;
            // The handler is attached to the collection remembered here, so the next DataContext
            // change removes it from this same collection even if ImageOverlayItems has been
            // replaced in between.
            _subscribedImageOverlayItems = ImageOverlayItems;
            ImageOverlayItems.CollectionChanged += ImageOverlayItems_CollectionChanged;
            Model.VideoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;
            UpdateOverlays();
        }

        private void ImageOverlayItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateOverlays();
        }

        private void VideoFeedModel_ImageInfoChanged(object sender, EventArgs e)
        {
            // Each child compares the new ImageInfo with its last layout and decides for itself
            // whether to relayout.
            foreach (var child in _grid.Children)
            {
                ((ImageOverlayItem) child).ImageInfo = Model.VideoFeedModel.ImageInfo;
            }
        }

        private void UpdateOverlays()
        {
            // Close detaches each old item from its model's events before the item is dropped;
            // without it, removed items would stay subscribed to their models.
            foreach (ImageOverlayItem item in _grid.Children)
                item.Close();
            _grid.Children.Clear();
            // Items are added in ascending ZOrder, so a higher ZOrder comes later in the grid and
            // is drawn above lower ones; e.g. ZOrder 2, 0, 1 is added as 0, 1, 2.
            foreach (var imageOverlayItemModel in ImageOverlayItems.OrderBy(x => x.RenderParameters.ZOrder))
            {
                ImageOverlayItem image = new ImageOverlayItem(imageOverlayItemModel, Model.VideoFeedModel.ImageInfo);
                _grid.Children.Add(image);
            }
        }
    }
}
