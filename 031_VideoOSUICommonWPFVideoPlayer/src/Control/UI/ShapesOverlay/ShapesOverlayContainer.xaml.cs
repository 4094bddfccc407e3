/*
 * Keeps a panel of ShapesOverlayItem children in step with the ShapesOverlayItems collection and
 * the MainModel set as DataContext. When the DataContext changes, handlers on the old model and
 * old collection are removed. If the new context is a MainModel, fresh handlers are attached and
 * the children are rebuilt. A collection change rebuilds every child, while an image info change
 * only passes the new ImageInfo to the existing children.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using VideoOS.UI.Common.WPF.VideoPlayer.Model;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Control.UI.ShapesOverlay
{
    /// <summary>
    /// Interaction logic for ShapesOverlayContainer.xaml
    /// </summary>
    public partial class ShapesOverlayContainer
    {
        public ShapesOverlayContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be set before a MainModel becomes the DataContext, because the DataContext handler
        /// subscribes to it and builds children from it.
        /// </summary>
        internal ObservableCollection<ShapesOverlayItemModel> ShapesOverlayItems { get; set; }

        /// <summary>
        /// The collection that holds the collection handler; it is another one once a new model is set.
        /// </summary>
        private ObservableCollection<ShapesOverlayItemModel> _subscribedShapesOverlayItems;

        private MainModel Model => DataContext as MainModel;

        private void ShapesOverlayContainer_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MainModel oldModel)
            {
                oldModel.VideoFeedModel.ImageInfoChanged -= VideoFeedModel_ImageInfoChanged;
            }
            if (_subscribedShapesOverlayItems != null)
            {
                _subscribedShapesOverlayItems.CollectionChanged -= ShapesOverlayItems_CollectionChanged;
                _subscribedShapesOverlayItems = null;
            }
            if (Model == null)
            {
                return;
            }
            // Kept separately so the next DataContext change unsubscribes from this same instance,
            // even if the property has been replaced in the meantime.
            _subscribedShapesOverlayItems = ShapesOverlayItems;
            ShapesOverlayItems.CollectionChanged += ShapesOverlayItems_CollectionChanged;
            Model.VideoFeedModel.ImageInfoChanged += VideoFeedModel_ImageInfoChanged;
            UpdateOverlays();
        }

        private void VideoFeedModel_ImageInfoChanged(object sender, EventArgs e)
        {
            foreach (ShapesOverlayItem child in Children)
            {
                child.ImageInfo = Model.VideoFeedModel.ImageInfo;
            }
        }

        private void ShapesOverlayItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateOverlays();
        }

        private void UpdateOverlays()
        {
            // Existing children are closed and removed, then recreated in ascending ZOrder, so an
            // item with ZOrder 1 is added before one with ZOrder 2.
            foreach (ShapesOverlayItem child in Children)
            {
                child.Close();
            }
            Children.Clear();
            foreach (ShapesOverlayItemModel shapesOverlayItemModel in ShapesOverlayItems.OrderBy(x => x.RenderParameters.ZOrder))
            {
                ShapesOverlayItem item = new ShapesOverlayItem(shapesOverlayItemModel, Model.VideoFeedModel.ImageInfo);
                Children.Add(item);
            }
        }
    }
}
