/*
 * Holds the overlays a player draws over its video: bitmaps, WPF shapes and framework elements.
 * Each kind has an item class carrying its content and render parameters, and a model deriving
 * from OverlayModel<TItem> that files items into two observable collections by the item's
 * placement. Callers get a Guid from an Add method and pass it to Update or Remove; the
 * collections' change events are how additions, removals and moves reach the controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Model
{
    /// <summary>
    /// One overlay, known by its id; its placement decides which collection of its model holds it.
    /// </summary>
    public abstract class OverlayItemModel
    {
        /// <summary>
        /// Every overlay gets a fresh Guid here, and that id is the only key Update and Remove
        /// search by.
        /// </summary>
        protected OverlayItemModel()
        {
            Id = Guid.NewGuid();
        }

        public Guid Id { get; }

        /// <summary>
        /// Initialized with an empty delegate, as all events in this file are, so raising it needs
        /// no null check.
        /// </summary>
        public event EventHandler RenderParametersChanged = delegate { };

        /// <summary>
        /// Read afresh each time CollectionFor runs, so an item's collection follows its current
        /// render parameters.
        /// </summary>
        internal abstract OverlayPlacement Placement { get; }

        protected void OnRenderParametersChanged()
        {
            RenderParametersChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The overlays of one kind, in two collections that the controls show: those that follow the
    /// digital zoom and the fixed ones. Update leaves a null part as it is and moves the overlay
    /// when its placement changes; an unknown id is refused.
    /// </summary>
    public abstract class OverlayModel<TItem> where TItem : OverlayItemModel
    {
        /// <summary>
        /// Exposed to the controls through the derived models' public properties.
        /// </summary>
        protected ObservableCollection<TItem> ItemsFollowDigitalZoom { get; } = new ObservableCollection<TItem>();

        protected ObservableCollection<TItem> ItemsFixed { get; } = new ObservableCollection<TItem>();

        /// <summary>
        /// The public Add methods always pass a newly built item, so each id appears in only one
        /// collection and only once.
        /// </summary>
        protected Guid AddItem(TItem item)
        {
            CollectionFor(item).Add(item);
            return item.Id;
        }

        protected bool UpdateItem(Guid id, Action<TItem> update)
        {
            // Searches the follow-zoom collection first, then the fixed one; an unknown id returns
            // false and update is never called.
            TItem item = ItemsFollowDigitalZoom.Concat(ItemsFixed).FirstOrDefault(x => x.Id == id);
            if (item == null)
            {
                return false;
            }
            // Captured before update runs, because update may replace RenderParameters and with it
            // the placement.
            ObservableCollection<TItem> collection = CollectionFor(item);
            update(item);
            // Example: an overlay whose new parameters change its placement away from
            // FollowDigitalZoom is removed from ItemsFollowDigitalZoom and appended to the end of
            // ItemsFixed, not at its former index.
            if (CollectionFor(item) != collection)
            {
                collection.Remove(item);
                CollectionFor(item).Add(item);
            }
            return true;
        }

        /// <summary>
        /// Checks both collections and removes any match; an unknown id does nothing and nothing is
        /// returned.
        /// </summary>
        protected void RemoveItem(Guid id)
        {
            foreach (ObservableCollection<TItem> collection in new[] { ItemsFollowDigitalZoom, ItemsFixed })
            {
                TItem item = collection.FirstOrDefault(x => x.Id == id);
                if (item != null)
                {
                    collection.Remove(item);
                }
            }
        }

        /// <summary>
        /// Each Clear raises one Reset change on its collection.
        /// </summary>
        protected void RemoveAllItems()
        {
            ItemsFollowDigitalZoom.Clear();
            ItemsFixed.Clear();
        }

        /// <summary>
        /// Any placement other than FollowDigitalZoom lands in ItemsFixed.
        /// </summary>
        private ObservableCollection<TItem> CollectionFor(TItem item)
        {
            return item.Placement == OverlayPlacement.FollowDigitalZoom ? ItemsFollowDigitalZoom : ItemsFixed;
        }
    }

    /// <summary>
    /// Render parameters must not be null when the item is added, since its placement is read from
    /// them.
    /// </summary>
    public class ImageOverlayItemModel : OverlayItemModel
    {
        private System.Drawing.Bitmap _overlayImage;
        private ImageOverlayRenderParameters _renderParameters;

        public event EventHandler OverlayImageChanged = delegate { };

        public ImageOverlayItemModel(System.Drawing.Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            _overlayImage = overlayImage;
            _renderParameters = renderParameters;
        }

        public System.Drawing.Bitmap OverlayImage
        {
            get => _overlayImage;
            set
            {
                _overlayImage = value;
                // Raised on every set, even when the same bitmap is assigned again.
                OverlayImageChanged(this, EventArgs.Empty);
            }
        }

        public ImageOverlayRenderParameters RenderParameters
        {
            get => _renderParameters;
            set
            {
                _renderParameters = value;
                // When this runs inside UpdateItem, the placement of the new parameters may also
                // move the item to the other collection.
                OnRenderParametersChanged();
            }
        }

        internal override OverlayPlacement Placement => RenderParameters.Placement;
    }

    public class ImageOverlayModel : OverlayModel<ImageOverlayItemModel>
    {
        public ObservableCollection<ImageOverlayItemModel> ImageOverlaysFollowDigitalZoom => ItemsFollowDigitalZoom;

        public ObservableCollection<ImageOverlayItemModel> ImageOverlaysFixed => ItemsFixed;

        public Guid AddImageOverlay(System.Drawing.Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            return AddItem(new ImageOverlayItemModel(overlayImage, renderParameters));
        }

        /// <summary>
        /// A null argument keeps the current value, so UpdateImageOverlay(id, null, null) only
        /// reports whether the id exists.
        /// </summary>
        public bool UpdateImageOverlay(Guid id, System.Drawing.Bitmap overlayImage, ImageOverlayRenderParameters renderParameters)
        {
            return UpdateItem(id, item =>
            {
                // The image is set before the parameters, so OverlayImageChanged fires before
                // RenderParametersChanged and before any move between collections.
                if (overlayImage != null) item.OverlayImage = overlayImage;
                if (renderParameters != null) item.RenderParameters = renderParameters;
            });
        }

        /// <summary>
        /// An unknown id is ignored here, while Update reports it by returning false.
        /// </summary>
        public void RemoveImageOverlay(Guid id) => RemoveItem(id);

        public void RemoveAllImageOverlays() => RemoveAllItems();
    }

    /// <summary>
    /// The shape list is stored by reference, so changing the list in place raises no event; only
    /// assigning OverlayShapes does.
    /// </summary>
    public class ShapesOverlayItemModel : OverlayItemModel
    {
        private List<Shape> _overlayShapes;
        private ShapesOverlayRenderParameters _renderParameters;

        public event EventHandler OverlayShapesChanged = delegate { };

        public ShapesOverlayItemModel(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            _overlayShapes = overlayShapes;
            _renderParameters = renderParameters;
        }

        public List<Shape> OverlayShapes
        {
            get => _overlayShapes;
            set
            {
                _overlayShapes = value;
                OverlayShapesChanged(this, EventArgs.Empty);
            }
        }

        public ShapesOverlayRenderParameters RenderParameters
        {
            get => _renderParameters;
            set
            {
                _renderParameters = value;
                OnRenderParametersChanged();
            }
        }

        internal override OverlayPlacement Placement => RenderParameters.Placement;
    }

    public class ShapesOverlayModel : OverlayModel<ShapesOverlayItemModel>
    {
        public ObservableCollection<ShapesOverlayItemModel> ShapesOverlaysFollowDigitalZoom => ItemsFollowDigitalZoom;

        public ObservableCollection<ShapesOverlayItemModel> ShapesOverlaysFixed => ItemsFixed;

        public Guid AddShapesOverlay(List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return AddItem(new ShapesOverlayItemModel(overlayShapes, renderParameters));
        }

        /// <summary>
        /// Null keeps the current shapes or parameters; an empty list is not null and replaces the
        /// shapes.
        /// </summary>
        public bool UpdateShapesOverlay(Guid id, List<Shape> overlayShapes, ShapesOverlayRenderParameters renderParameters)
        {
            return UpdateItem(id, item =>
            {
                if (overlayShapes != null) item.OverlayShapes = overlayShapes;
                if (renderParameters != null) item.RenderParameters = renderParameters;
            });
        }

        public void RemoveShapesOverlay(Guid id) => RemoveItem(id);

        public void RemoveAllShapesOverlays() => RemoveAllItems();
    }

    /// <summary>
    /// The element sequence is stored as given and not enumerated here, so a lazy sequence is
    /// enumerated by whoever reads it.
    /// </summary>
    public class FrameworkElementsOverlayItemModel : OverlayItemModel
    {
        private IEnumerable<FrameworkElement> _overlayFrameworkElements;
        private FrameworkElementsOverlayRenderParameters _renderParameters;

        public event EventHandler OverlayFrameworkElementsChanged = delegate { };

        public FrameworkElementsOverlayItemModel(IEnumerable<FrameworkElement> overlayFrameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            _overlayFrameworkElements = overlayFrameworkElements;
            _renderParameters = renderParameters;
        }

        public IEnumerable<FrameworkElement> OverlayFrameworkElements
        {
            get => _overlayFrameworkElements;
            set
            {
                _overlayFrameworkElements = value;
                OverlayFrameworkElementsChanged(this, EventArgs.Empty);
            }
        }

        public FrameworkElementsOverlayRenderParameters RenderParameters
        {
            get => _renderParameters;
            set
            {
                _renderParameters = value;
                OnRenderParametersChanged();
            }
        }

        internal override OverlayPlacement Placement => RenderParameters.Placement;
    }

    public class FrameworkElementsOverlayModel : OverlayModel<FrameworkElementsOverlayItemModel>
    {
        public ObservableCollection<FrameworkElementsOverlayItemModel> FrameworkElementsOverlaysFollowDigitalZoom => ItemsFollowDigitalZoom;

        public ObservableCollection<FrameworkElementsOverlayItemModel> FrameworkElementsOverlaysFixed => ItemsFixed;

        public Guid AddFrameworkElementsOverlay(IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return AddItem(new FrameworkElementsOverlayItemModel(frameworkElements, renderParameters));
        }

        /// <summary>
        /// Same null-keeps-current rule as the other Update methods; new parameters may move the
        /// overlay to the other collection.
        /// </summary>
        public bool UpdateFrameworkElementsOverlay(Guid id, IEnumerable<FrameworkElement> frameworkElements, FrameworkElementsOverlayRenderParameters renderParameters)
        {
            return UpdateItem(id, item =>
            {
                if (frameworkElements != null) item.OverlayFrameworkElements = frameworkElements;
                if (renderParameters != null) item.RenderParameters = renderParameters;
            });
        }

        public void RemoveFrameworkElementsOverlay(Guid id) => RemoveItem(id);

        public void RemoveAllFrameworkElementsOverlays() => RemoveAllItems();
    }
}
