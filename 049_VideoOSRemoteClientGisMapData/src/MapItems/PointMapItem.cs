/*
 * Base class for map items placed at a single point, holding position, icon, edit, dimmed and
 * selection state. Position and IconId are marked as data fields and round-trip through
 * PointMapItemData in Load and Save, each of which clears IsDirty afterwards. An item with no icon
 * shows one bitmap shared by every instance, read once from an embedded resource. Items are
 * attached to building levels by Id. Selection is kept in step with the host layer's SelectedItems
 * collection and, by default, is only allowed while the application is in setup mode.
 */
using VideoOS.RemoteClient.GisMapData.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using Image = System.Drawing.Image;
using Point = System.Windows.Point;
using UIPoint = System.Drawing.Point;

namespace VideoOS.RemoteClient.GisMapData.MapItems
{
    [Datagram(typeof(PointMapItemData))]
    public abstract class PointMapItem : MapItem, IPointMapItem
    {
        /// <summary>
        /// Static and lazy, so the embedded fallback image is decoded once, on the first IconImage
        /// read with no icon set, and shared by all point items.
        /// </summary>
        protected internal static Lazy<BitmapImage> _fallbackImage = new Lazy<BitmapImage>(() => FetchImageFromResource("fallback.png"));
        private MapPoint _position;
        private ImageSource _iconImage;
        private Guid _iconId;
        private bool _isEditMode;

        private bool __isDimmed;

        //Selection
        private bool _isSelected;

        /// <summary>
        /// Passes the construction action through unchanged and leaves position and icon id at
        /// their defaults.
        /// </summary>
        protected PointMapItem(
            IMapLayer hostLayer,
            MapItemConstructorActions constructorAction) : base(
                hostLayer,
                constructorAction)
        {}

        /// <summary>
        /// Used for items the user places, so the base is always told CreatedByUser.
        /// </summary>
        protected PointMapItem(
            IMapLayer hostLayer,
            MapPoint position, 
            Guid iconId) : 
            base(hostLayer, MapItemConstructorActions.CreatedByUser)
        {
            _position = position;
            _iconId = iconId;
        }

        /// <summary>
        /// Icon id is left at its default here.
        /// </summary>
        protected PointMapItem(
            IMapLayer layer,
            IGisMapModel model,
            MapPoint position) :
            base(layer, model)
        {
            _position = position;
        }

        #region Properties
        public int ZIndex { get; set; }

        [Datafield]
        public virtual MapPoint Position
        {
            get => _position;
            // IsDirty is or-ed with SetProperty's result, so once set it stays set until Load or
            // Save clears it.
            set => IsDirty |= SetProperty(ref _position, value, nameof(Position));
        }

        public virtual ImageSource IconImage
        {
            // Falls back to the shared fallback image whenever no icon image has been assigned.
            get => _iconImage ?? _fallbackImage.Value;
            protected set => SetProperty(ref _iconImage, value, nameof(IconImage));
        }

        [Datafield]
        public virtual Guid IconId
        {
            get => _iconId;
            set => IsDirty |= SetProperty(ref _iconId, value, nameof(IconId));
        }

        public virtual bool IsEditMode
        {
            get => _isEditMode;
            protected set
            {
                var oldMode = _isEditMode;
                SetProperty(ref _isEditMode, value, nameof(IsEditMode));
                // Only the switch from edit mode back to normal asks the layer to refresh this
                // item; entering edit mode triggers no refresh.
                if (!_isEditMode && oldMode)
                {
                    Layer.UpdateItems(new List<IMapItem> { this }, Model.UiContext);
                }
            }
        }

        /// <summary>
        /// Default does nothing and completes at once; derived items can override it.
        /// </summary>
        public virtual async Task ForceActivateAsync()
        {
            await Task.CompletedTask;
        }

        public virtual double? ZoomScale => null;
        #endregion Properties

        #region Functions

        /// <summary>
        /// The base loads first; datagram must be a PointMapItemData, since the result of the as
        /// cast is used without a null check.
        /// </summary>
        public override bool Load(object datagram, UIContext context)
        {
            var baseResult = base.Load(datagram, context);

            var pointMapItemData = datagram as PointMapItemData;
            Position = (MapPoint)pointMapItemData.Position;
            IconId = pointMapItemData.IconId;
            // Cleared after the two setters, which would otherwise leave a freshly loaded item
            // marked dirty.
            IsDirty = false;

            return baseResult;
        }

        public override object Save(UIContext context)
        {
            // Requires base.Save to return a PointMapItemData; this class then fills in position
            // and icon id.
            var pointMapItemData = base.Save(context) as PointMapItemData;

            pointMapItemData.Position = (VideoOS.GisMapSharedData.DataContracts.Position)Position;
            pointMapItemData.IconId = IconId;
            IsDirty = false;

            return pointMapItemData;
        }

        internal static BitmapImage FetchImageFromResource(string resourceName)
        {
            // For example "fallback.png" becomes the GisMapModel namespace followed by
            // ".resources.fallback.png".
            var fileName = string.Format(CultureInfo.InvariantCulture, "{0}.resources.{1}",
                typeof(GisMapModel).Namespace, resourceName);
            using var istream = typeof(PointMapItem).Assembly.GetManifestResourceStream(fileName);
            if (istream == null)
            {
                // A missing resource throws instead of returning null.
                throw new ResourceReferenceKeyNotFoundException("Failed to load PointMapItem image.", fileName);
            }

            return LoadImage(istream);
        }

        private static BitmapImage LoadImage(Stream istream)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the bitmap stays usable after the
            // using block disposes the stream.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = istream;
            bitmap.EndInit();
            return bitmap;
        }

        #endregion Functions

        #region IPointMapItem implementation

        public IPointMapItem MapItem => this;

        public abstract override bool BeginEdit(MapItemEditContext context);
        
        public abstract override void EndEdit();

        public bool IsDimmed
        {
            get => __isDimmed;
            set => SetProperty(ref __isDimmed, value, nameof(IsDimmed));
        }

        /// <summary>
        /// Returns true if the item was added to the level or removed from at least one other
        /// level.
        /// </summary>
        public bool AddItemToLevel(IMapLevel level, bool removeFromOtherLevels)
        {
            bool modified = false;
            if (!level.Items.Contains(Id))
            {
                level.Items.Add(this);
                modified = true;
            }

            if (removeFromOtherLevels)
            {
                var allLevelsWithItem = GetLevelsContainingItem().ToList();   // copy the list, in case the enumerator changes it.
                // Every other level that holds this item loses it, leaving the item in the target
                // level only.
                foreach (var l in allLevelsWithItem.Where(l => l != level))
                {
                    l.Items.Remove(this);
                    modified = true;
                }
            }

            return modified;
        }

        /// <summary>
        /// Returns false when no level held the item.
        /// </summary>
        public bool RemoveFromAllLevels()
        {
            bool modified = false;
            var allLevelsWithItem = GetLevelsContainingItem();
            foreach (var l in allLevelsWithItem)
            {
                l.Items.Remove(this);
                modified = true;
            }

            return modified;
        }

        /// <summary>
        /// Searches every level of every building in the layer's model, matching by Id; the query
        /// is lazy and runs when enumerated.
        /// </summary>
        private IEnumerable<MapLevel> GetLevelsContainingItem()
        {
            return Layer.Model.BuildingsController.Buildings.SelectMany(b => b.Levels.Where(l => l.Items.Contains(Id)));
        }

        /// <summary>
        ///     Returns null where item is not attached to a
        ///     contextmenu aware maplayer.
        /// </summary>
        public IContextMenuAwareMapLayer ContextMenuAwareLayer => Layer as IContextMenuAwareMapLayer;

        #endregion IPointMapItem implementation



        #region ISelectableMapItem related members

        public virtual bool IsSelected
        {
            get => _isSelected;
            protected set => SetProperty(ref _isSelected, value, nameof(IsSelected));
        }

        /// <summary>
        /// Only an item that is currently selected is deselected, and only when leaving setup mode.
        /// </summary>
        public virtual void OnWorkspaceStateChanged(bool isApplicationInSetupMode)
        {
            // Deselect when switching out of setupmode
            if (isApplicationInSetupMode || !IsSelected)
                return;
            Deselect();
        }

        public virtual void OnSelect(SelectionOptions selectionOptions)
        {
        }

        /// <summary>
        /// Fails without side effects when CanSelect is false; otherwise marks the item selected,
        /// runs the OnSelect hook, then adds it to the layer's selection once.
        /// </summary>
        public bool Select(SelectionOptions selectionOptions)
        {
            if (!CanSelect)
                return false;
            IsSelected = true;

            OnSelect(selectionOptions);

            if (!Layer.SelectedItems.Contains(this))
                Layer.SelectedItems.Add(this);            
            return true;
        }

        /// <summary>
        /// Does nothing unless the layer's SelectedItems holds this item; otherwise it leaves the
        /// selection, ends any edit, and then clears IsSelected.
        /// </summary>
        public virtual void Deselect()
        {
            if (!Layer.SelectedItems.Contains(this))
                return;
            Layer.SelectedItems.Remove(this);
            EndEdit();
            IsSelected = false;
        }

        /// <summary>
        /// By default selection follows the model controller's setup-mode flag.
        /// </summary>
        public virtual bool CanSelect => Layer.Model.ModelController.IsApplicationInSetupMode;

        #endregion /ISelectableMapItem related members
    }
}
