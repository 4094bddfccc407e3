// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.GisMapData.MapLayers.Inputs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Microsoft.Extensions.Logging;

    using VideoOS.GisMapSharedData.DataContracts.Attributes;
    using VideoOS.GisMapSharedData.DataContracts.Item;
    using VideoOS.GisMapSharedData.DataContracts.Layer;
    using VideoOS.RemoteClient.Application.UI.SmartMap;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.RemoteClient.GisMapData.Common.Indexer;
    using VideoOS.RemoteClient.GisMapData.Interfaces;
    using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
    using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
    using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
    using VideoOS.RemoteClient.GisMapData.resources;
    using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
    using VideoOS.RemoteClient.Application.Controllers;
    using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
    using VideoOS.Utilities.Validation;

    using VideoOS.Platform;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// Map layer for input devices placed on a smart map, with two persisted display flags, one for
    /// the background disk and one for the title. LoadAsync reads the flags from the datagram
    /// before base loading runs. Save writes them onto the datagram the base class produces, and
    /// RollbackUnsavedData restores them. Every flag change goes through the property setters,
    /// which feed dirty tracking. Items are built from positioned inputs across the configured
    /// recorders, and context-menu resources are registered in the constructor.
    /// </summary>
    [Datagram(typeof(InputItemsLayerData))]
    public class InputItemsMapLayer : DeviceSubscriptionMapItemLayer, IBackgroundDiskToggleable, ITitleToggleable, IContextMenuAwareMapLayer
    {
        /// <summary>
        /// Starts true, and keeps that value until LoadAsync or RollbackUnsavedData copies a stored
        /// value in.
        /// </summary>
        private bool _isInputBackgroundDiskVisible = true;

        private bool _isInputTitleVisible = true;

        /// <summary>
        /// Uses the model's own indexer; model.Indexer is read before the other constructor runs,
        /// so a null model fails here.
        /// </summary>
        public InputItemsMapLayer(
            [NotNull] IGisMapModel model, 
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
            :
            this(model, alarmsNotificationSubscriber, model.Indexer)
        {
        }

        public InputItemsMapLayer(
            [NotNull] IGisMapModel model,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber,
            IBuildingsAwareIndexer indexer) : base(
            model,
            GisMapSharedData.Constants.PredefinedLayerSeedIds.InputLayerSeedId,
            alarmsNotificationSubscriber,
            indexer)
        {
            // Name is resolved with a fixed en-US culture, so it does not vary with the UI
            // language; OverwrittenName below uses the current UI culture instead.
            Name = Strings.ResourceManager.GetString("InputItemsMapLayerName", new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("InputItemsMapLayerName", model.UiContext.CurrentUICulture);

            RepositoryLoadState = LoadStates.DataReady;

            // Registers the context-menu resources once, when the layer is constructed.
            PrepareContextMenu();
        }

        [Datafield]
        public bool IsInputBackgroundDiskVisible
        {
            get
            {
                return _isInputBackgroundDiskVisible;
            }

            set
            {
                // The or-assignment means IsDirty only ever becomes true here; setting an
                // unchanged value cannot clear an earlier dirty state.
                IsDirty |= SetProperty(ref _isInputBackgroundDiskVisible, value);
            }
        }

        [Datafield]
        public bool IsInputTitleVisible
        {
            get
            {
                return _isInputTitleVisible;
            }

            set
            {
                // Same dirty-tracking rule as IsInputBackgroundDiskVisible.
                IsDirty |= SetProperty(ref _isInputTitleVisible, value);
            }
        }

        public static Guid ClusterImageId = Guid.Parse("09EC2A10-989E-418C-AFF2-11B24C8E1085");

        public override Guid ClusterIconId => ClusterImageId;

        public override IDictionary<Guid, System.Windows.Media.ImageSource> DeviceIcons => InputOemResourcesProvider.Instance.DeviceIcons.Value;

        /// <summary>
        /// Takes the first key of the icon dictionary; First throws InvalidOperationException if
        /// that dictionary is empty.
        /// </summary>
        public override Guid DefaultDeviceIconId => InputOemResourcesProvider.Instance.DeviceIcons.Value.First().Key;

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            // The cast throws InvalidCastException for any other datagram type. The flags are
            // assigned through their setters before base loading, so a stored value that differs
            // from the current one sets IsDirty.
            var datagramCast = (InputItemsLayerData)datagram;
            IsInputBackgroundDiskVisible = datagramCast.IsInputBackgroundDiskVisible;
            IsInputTitleVisible = datagramCast.IsInputTitleVisible;
            var baseResult = await base.LoadAsync(datagram, context);
            return baseResult;
        }

        public override object Save(UIContext context)
        {
            // Relies on base.Save returning an InputItemsLayerData instance; the cast throws
            // otherwise.
            var result = (InputItemsLayerData)base.Save(context);
            result.IsInputBackgroundDiskVisible = IsInputBackgroundDiskVisible;
            result.IsInputTitleVisible = IsInputTitleVisible;
            return result;
        }

        public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
        {
            // Deletion is handled by the shared device helper, typed for input map items and Input
            // devices.
            this.DeleteDeviceMapItems<InputMapItem, Input>(items, context);
        }

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            // Collects inputs that have a position from the recorders in the server configuration.
            // These are then turned into InputMapItem instances by the generic loader.
            var inputs = Model.ModelController.GetInputsWithPosition(Model.ServerConfiguration.Recorders);
            return this.LoadDeviceMapItemsAsync<InputMapItem, InputMapItemData>(context, inputs);
        }

        internal override void RollbackUnsavedData(GisMapSharedData.DataContracts.Layer.MapLayerData datagram)
        {
            // Base rollback runs first, then the input-specific flags are restored from the same
            // datagram.
            base.RollbackUnsavedData(datagram);
            // Casting through object compiles whatever the static relationship between the types
            // is; it still throws at runtime if the datagram is not an InputItemsLayerData.
            var datagramCast = (InputItemsLayerData)(object)datagram;
            IsInputBackgroundDiskVisible = datagramCast.IsInputBackgroundDiskVisible;
            IsInputTitleVisible = datagramCast.IsInputTitleVisible;
        }

        #region IBackgroundDiskVisibility Interface

        /// <summary>
        /// Routes through the property setter, so dirty tracking applies to interface-driven
        /// changes too.
        /// </summary>
        public void SetInputBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            IsInputBackgroundDiskVisible = value;
        }

        public void SetInputTitleVisibility(bool value, bool updateViewPoint = true)
        {
            IsInputTitleVisible = value;
        }

        #endregion

        #region IBackgroundDiskToggleable & ITitleToggleable implementations

        /// <summary>
        /// These members map the generic toggle interfaces onto the input-specific properties and
        /// setters above.
        /// </summary>
        public bool IsBackgroundDiskVisible => IsInputBackgroundDiskVisible;
        public void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true) => SetInputBackgroundDiskVisibility(value, updateViewPoint);
        public bool IsTitleVisible => IsInputTitleVisible;
        public void SetTitleVisibility(bool value, bool updateViewPoint = true) => SetInputTitleVisibility(value, updateViewPoint);

        #endregion

        #region Item Outlines
        /// <summary>
        /// Resets outlines on every InputMapItem currently in Items; items of other types are
        /// skipped by OfType.
        /// </summary>
        public void ClearAllItemOutlines()
        {
            foreach (var inputMapItem in Items.OfType<InputMapItem>())
            {
                inputMapItem.ItemOutlines = null;
            }
        }

        /// <summary>
        /// Stops at the first item whose DeviceId matches, so any later item with the same device
        /// keeps its outlines. If no item matches, nothing changes.
        /// </summary>
        public void SetInputItemOutlines(Guid deviceId, List<ItemOutline> itemOutlines)
        {
            foreach (var inputMapItem in Items.OfType<InputMapItem>())
            {
                if (inputMapItem.DeviceId == deviceId)
                {
                    inputMapItem.ItemOutlines = itemOutlines;
                    return;
                }
            }
        }
        #endregion

        /// <summary>
        /// Null checks run immediately because this is not an iterator method, but Select is lazy.
        /// No item is created and postCreationAction is not called until the result is enumerated,
        /// and each new enumeration creates fresh items. For example, two device IDs enumerated
        /// once give two items at the same gisPoint, each with the default icon.
        /// </summary>
        public virtual IEnumerable<InputMapItem> ItemsFactory(
            [NotNull] IEnumerable<Guid> inputDeviceIds,
            MapPoint gisPoint,
            [NotNull] Action<InputMapItem> postCreationAction)
        {
            inputDeviceIds.NullCheck(nameof(inputDeviceIds));
            postCreationAction.NullCheck(nameof(postCreationAction));

            return inputDeviceIds.Select(deviceId =>
                {
                    var inputMapItem = new InputMapItem(
                        this,
                        gisPoint,
                        DefaultDeviceIconId,
                        deviceId);

                    postCreationAction(inputMapItem);

                    return inputMapItem;
                });
        }

        /// <inheritdoc />
        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
        {
            // The management client product name is inserted into whichever delete-confirmation
            // text is chosen.
            var productName = OemResourceController.Instance.ManagementClientProductName;

            // The caption and text are chosen by the multipleItems flag, so single and
            // multi-selection deletions get different wording.
            var caption = multipleItems
                ? Strings.ItemDeleteCaption_RemoveInputMultiSelection
                : Strings.ItemDeleteCaption_RemoveInput;

            var text = multipleItems
                ? string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.ItemDeleteText_MultipleInputs, productName)
                : string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.ItemDeleteText_SingleInput, productName);

            return (caption, text);
        }

        #region Context Menu

        /// <summary>
        /// Provides the <see cref="ContextMenuData"/> to be used in the different context menu invocations.
        /// </summary>
        private void PrepareContextMenu()
        {
            // Adds the XAML dictionary that holds the input item context-menu entries, so the menu
            // can find them.
            this.AddResourceDictionary("resources/ContextMenu/InputMapItemContextMenuItems.xaml");
        }

        public override ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem, List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
        {
            // The base class builds the menu first; building-level visibility entries are then
            // appended using the input-specific caption.
            var menuData = base.GetContextMenuData(clickedItem, selectedItems, resourceLookup);
            return AddBuildingLevelContextMenuItems(Strings.ContextMenu_BuildingInputVisibleOnLevels, clickedItem, menuData);
        }

        #endregion
    }
}
