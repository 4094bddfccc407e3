using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Media;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.DeviceStates.Outputs;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.VisibilityManagement;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.resources.ContextMenu;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers.Outputs
{
    /// <summary>
    ///     Layer containing output items.
    /// </summary>
    [Datagram(typeof(OutputItemsLayerData))]
    public class OutputItemsMapLayer : DeviceSubscriptionMapItemLayer, IContextMenuAwareMapLayer, IBackgroundDiskToggleable, ITitleToggleable
    {
        /// <summary>
        ///     A cluster image identifier.
        /// </summary>
        public static Guid ClusterImageId = Guid.Parse("09EC2A10-989F-418C-AFF2-11B24C8E1085");

        /// <summary>
        /// Guards Dispose so the workspace event handlers are removed at most once.
        /// </summary>
        private bool _disposed;

        public ICommand AcivateOutputCommand { get; private set; }

        private void PrepareContextMenu()
        {
            AddResourceDictionary(@"resources/ContextMenu/OutputMapItemContextMenuItems.xaml");
            // Activating uses Single on the selection, so the command throws unless exactly one
            // item is selected and that item is an OutputMapItem.
            AcivateOutputCommand = new DelegateCommand(_ => GetSelectedSingleOutput().State = OutputState.Activated);
        }

        /// <summary>
        /// Retrieves the selected output. This may only be called in the case only a single output is selected.
        /// </summary>
        /// <returns>The single selected output item.</returns>
        private OutputMapItem GetSelectedSingleOutput()
        {
            return (OutputMapItem)SelectedItems.Single();
        }

        /// <summary>
        /// Gets a value indicating whether the output should enable the Activate item in the context menu.
        /// This property returns false if there is not only a single item selected in the SmartMap.
        /// </summary>
        public bool IsOutputDeactivated
        {
            get
            {
                // Returning false when there is not exactly one selected item avoids the Single
                // call throwing on an empty or multiple selection.
                if (!SingleSelection)
                {
                    return false;
                }
                var item = (OutputMapItem)SelectedItems.Single();
                return item.State == OutputState.Deactivated;
            }
        }

        /// <summary>
        /// Because this is only the negation, it is true when there is not exactly one selected
        /// item.
        /// </summary>
        public bool IsOutputActivated => !IsOutputDeactivated;

        /// <summary>
        /// Gets a value indicating whether the input should enable the Disable/Enable item in the context menu.
        /// This property returns false if there is not only a single item selected in the SmartMap.
        /// </summary>
        public bool IsOutputDisabled
        {
            get
            {
                if (!SingleSelection)
                {
                    return false;
                }
                var item = (OutputMapItem)SelectedItems.Single();
                return item.IsDisabled;
            }
        }

        /// <summary>
        /// Because this is only the negation, it is true when there is not exactly one selected
        /// item.
        /// </summary>
        public bool IsOutputEnabled => !IsOutputDisabled;

        /// <summary>
        /// Gets a <see cref="ContextMenuData"/> instance containing items to show in the Context menu.
        /// </summary>
        /// <param name="clickedItem">
        ///     The item being clicked
        /// </param>
        /// <param name="selectedItems">
        ///     Current selection of items
        /// </param>
        /// <param name="resourceLookup">
        ///     A function for looking up resources.
        /// </param>
        /// <returns>
        ///     A <see cref="ContextMenuData"/>
        /// </returns>
        public override ContextMenuData GetContextMenuData(ISelectableMapItem clickedItem,
            List<ISelectableMapItem> selectedItems, Func<string, object> resourceLookup)
        {
            var data = base.GetContextMenuData(clickedItem, selectedItems, resourceLookup);

            // Adds the building-level visibility entries to the context menu that the base layer
            // built.
            return AddBuildingLevelContextMenuItems(Strings.ContextMenu_BuildingOutputVisibleOnLevels, clickedItem, data);
        }

        [NotNull]
        private IWorkroom Workroom => Model.Workroom;

        /// <summary>
        /// Any window manager other than the main one counts as floating, and floating windows skip
        /// the workspace-driven enabling and disabling.
        /// </summary>
        private bool IsInFloatingWindow => !(Workroom.WindowManager is IMainWindowManager);
        
        private bool IsInBrowseMode => Workroom.WorkSpaceController.IsPlayback;
        private bool IsInSetupMode => Workroom.WorkSpaceController.WorkSpaceState == WorkSpaceState.Setup;
        private bool IsInLiveMode => Workroom.WorkSpaceController.IsLive;

        public OutputItemsMapLayer([NotNull] IGisMapModel model,
            IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber)
            : this(model, alarmsNotificationSubscriber, model.Indexer)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="OutputItemsMapLayer" /> class.
        /// </summary>
        /// <param name="model">
        ///     An <see cref="IGisMapModel" /> implementation to connect the layer to.
        /// </param>
        /// <param name="alarmsNotificationSubscriber">Notification subscriber for alarms.</param>
        /// <param name="indexer">Indexer.</param>
        public OutputItemsMapLayer([NotNull] IGisMapModel model, IObservable<IEnumerable<AlarmViewModel>> alarmsNotificationSubscriber, IBuildingsAwareIndexer indexer)
            : base(model, PredefinedLayerSeedIds.OutputLayerSeedId, alarmsNotificationSubscriber, indexer)
        {
            // Name is always resolved with the en-US culture, while OverwrittenName below follows
            // the current UI culture.
            Name = Strings.ResourceManager.GetString("OutputItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("OutputItemsMapLayerName", model.UiContext.CurrentUICulture);
            // The repository step is marked ready at construction because the items come from the
            // server configuration in LoadItemsAsync.
            RepositoryLoadState = LoadStates.DataReady; //Data is loaded when processing the message
            // These workspace subscriptions must be removed in Dispose, or the controller keeps
            // this layer alive.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            // Runs last, so AcivateOutputCommand stays null until the rest of the constructor has
            // finished.
            PrepareContextMenu();
        }

        #region [ Mvvm: Properties ]                                            

        private bool _isOutputBackgroundDiskVisible = true;
        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="OutputItemsMapLayer" /> is 'IsOutputBackgroundDiskVisible'.
        /// </summary>
        [Datafield]
        public bool IsOutputBackgroundDiskVisible
        {
            get => _isOutputBackgroundDiskVisible;
            // Sets dirty only when the value actually changes, and never clears an existing dirty
            // flag.
            set => IsDirty |= SetProperty(ref _isOutputBackgroundDiskVisible, value, nameof(IsOutputBackgroundDiskVisible));
        }

        private bool _isOutputTitleVisible = true;
        /// <summary>
        ///     Gets or sets a value indicating whether this <see cref="OutputItemsMapLayer" /> is 'IsOutputTitleVisible'.
        /// </summary>
        [Datafield]
        public bool IsOutputTitleVisible
        {
            get => _isOutputTitleVisible;
            // Sets dirty only when the value actually changes, and never clears an existing dirty
            // flag.
            set => IsDirty |= SetProperty(ref _isOutputTitleVisible, value, nameof(IsOutputTitleVisible));
        }

        #endregion

        #region [ Overwrites: DeviceSubscriptionMapItemLayer properties ]

        public override Guid ClusterIconId => ClusterImageId;

        /// <summary>
        ///     Gets the resources from the <see cref="OutputOemResourcesProvider" />.
        /// </summary>
        public override IDictionary<Guid, ImageSource> DeviceIcons => OutputOemResourcesProvider.Instance.DeviceIcons.Value;

        /// <summary>
        /// Returns dictionary of deactivated output icons.
        /// </summary>
        public IDictionary<Guid, ImageSource> DeactivatedOutputIcons => OutputOemResourcesProvider.Instance.DeactivatedOutputIcons.Value;

        /// <summary>
        ///     Gets a default device icon identifier.
        /// </summary>
        public override Guid DefaultDeviceIconId => OutputOemResourcesProvider.Instance.DeviceIcons.Value.First().Key;

        #endregion

        #region [ Overwrite: IMapLayer methods ]

        /// <summary>
        ///     Loads data and flags the internal state as ready.
        /// </summary>
        /// <param name="datagram">
        ///     An instance of <see cref="OutputItemsLayerData" />.
        /// </param>
        /// <param name="context">
        ///     An implementation of a <see cref="UIContext" />.
        /// </param>
        /// <returns>
        ///     <value>True</value> if loading was succesful, otherwise <value>false</value>.
        /// </returns>
        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            // Throws InvalidCastException if the datagram is not an OutputItemsLayerData.
            var dataGramImpl = (OutputItemsLayerData)datagram;
            // These setters can mark the layer dirty before the base load runs.
            IsOutputBackgroundDiskVisible = dataGramImpl.IsOutputBackgroundDiskVisible;
            IsOutputTitleVisible = dataGramImpl.IsOutputTitleVisible;

            var result = await base.LoadAsync(datagram, context);

            return result;
        }

        /// <summary>
        /// Save Layer and all its MapItems (even the not visible one)
        /// </summary>
        /// <param name="context">
        ///     A <see cref="UIContext"/>.
        /// </param>
        /// <returns>
        ///     This will return a <see cref="OutputItemsLayerData"/> instance.
        /// </returns>
        public override object Save(UIContext context)
        {
            // Assumes the base save produces an OutputItemsLayerData, as the Datagram attribute
            // declares.
            var datagram = (OutputItemsLayerData)base.Save(context);

            datagram.IsOutputBackgroundDiskVisible = IsOutputBackgroundDiskVisible;
            datagram.IsOutputTitleVisible = IsOutputTitleVisible;

            return datagram;
        }

        /// <summary>
        /// Delete the items in the provided collection.
        /// </summary>
        /// <param name="items">
        ///     An <see cref="IEnumerable{T}"/> of items to delete.
        /// </param>
        /// <param name="context">
        ///     An <see cref="UIContext"/> instance.
        /// </param>
        public override void DeleteItems(IEnumerable<IMapItem> items, UIContext context)
        {
            DeleteDeviceMapItems<OutputMapItem, Output>(items, context);
        }

        protected override Task<bool> LoadItemsAsync(UIContext context)
        {
            var serverOutputItems = Model.ModelController.GetOutputsWithPosition(Model.ServerConfiguration.Recorders);
            return LoadDeviceMapItemsAsync<OutputMapItem, OutputMapItemData>(context, serverOutputItems);
        }

        internal override void RollbackUnsavedData(MapLayerData datagram)
        {
            // The base layer state is rolled back first, and the layer display toggles are
            // restored after it.
            base.RollbackUnsavedData(datagram);

            var specificDatagram = (OutputItemsLayerData)datagram;

            // Restores the saved toggles through the setters, so each change raises property
            // notifications.
            IsOutputBackgroundDiskVisible = specificDatagram.IsOutputBackgroundDiskVisible;
            IsOutputTitleVisible = specificDatagram.IsOutputTitleVisible;
        }

        /// <summary>
        /// Sets the disk visible state for the entire layer.
        /// </summary>
        /// <param name="value">
        ///     True, if the disk should be visible. Otherwise false.
        /// </param>
        /// <param name="updateViewPoint">
        ///     Not used by this layer.
        /// </param>
        public void SetOutputBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            // updateViewPoint is ignored here.
            IsOutputBackgroundDiskVisible = value;
        }

        /// <summary>
        /// Sets the isVisible state of the label for the entire layer.
        /// </summary>
        /// <param name="value">
        ///     True, if the label should be visible. Otherwise false.
        /// </param>
        /// <param name="updateViewPoint">
        ///     Not used by this layer.
        /// </param>
        public void SetOutputTitleVisibility(bool value, bool updateViewPoint = true)
        {
            // updateViewPoint is ignored here.
            IsOutputTitleVisible = value;
        }

        /// <summary>
        /// Gets a value indicating whether the background disk of output items is visible.
        /// This interface method is required by the IBackgroundDiskToggleable interface in order to toggle background disk visibility
        /// from the map layer visibility context menu.
        /// </summary>
        public bool IsBackgroundDiskVisible => IsOutputBackgroundDiskVisible;

        /// <summary>
        /// This interface method is required by the IBackgroundDiskToggleable interface in order to change background disk visibility
        /// from the map layer visibility context menu.
        /// </summary>
        /// <param name="value"></param>
        public void SetBackgroundDiskVisibility(bool value, bool updateViewPoint = true)
        {
            SetOutputBackgroundDiskVisibility(value, updateViewPoint);
        }

        /// <summary>
        /// Gets a value indicating whether the title/text of output items is visible.
        /// This interface method is required by the ITitleToggleable interface in order to toggle title visibility
        /// from the map layer visibility context menu.
        /// </summary>
        public bool IsTitleVisible => IsOutputTitleVisible;

        /// <summary>
        /// This interface method is required by the ITitleToggleable interface in order to change title visibility
        /// from the map layer visibility context menu.
        /// </summary>
        /// <param name="value"></param>
        public void SetTitleVisibility(bool value, bool updateViewPoint = true)
        {
            SetOutputTitleVisibility(value, updateViewPoint);
        }

        #endregion

        /// <summary>
        /// Clear all output item outlines.
        /// </summary>
        public void ClearAllItemOutlines()
        {
            foreach (OutputMapItem item in Items.OfType<OutputMapItem>())
            {
                item.ItemOutlines = null;
            }
        }

        /// <summary>
        /// Set outputitem rectangle outlines for the output items with the given deviceId.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="itemOutlines"></param>
        public void SetOutputItemOutlines(Guid deviceId, List<ItemOutline> itemOutlines)
        {
            // Only the first item with a matching device id gets the outlines; any later duplicate
            // keeps its old outlines.
            foreach (OutputMapItem item in Items.OfType<OutputMapItem>())
            {
                if (item.DeviceId == deviceId)
                {
                    item.ItemOutlines = itemOutlines;
                    return;
                }
            }
        }

        /// <summary>
        /// Items factory method to create output map items.
        /// </summary>
        /// <param name="outputDeviceIds">
        ///     list of output device ids for which GIS items shall be created
        /// </param>
        /// <param name="gisPoint">
        ///     optional location for new GIS item (may be null)
        /// </param>
        /// <param name="postCreationAction">
        ///     action to perform after item instance has been created
        /// </param>
        /// <returns>
        ///     list of output items
        /// </returns>
        public virtual IEnumerable<OutputMapItem> ItemsFactory([NotNull] IEnumerable<Guid> outputDeviceIds,
                                                               MapPoint gisPoint,
                                                               [NotNull] Action<OutputMapItem> postCreationAction)
        {
            outputDeviceIds.NullCheck(nameof(outputDeviceIds));
            postCreationAction.NullCheck(nameof(postCreationAction));
            // The selection is lazy, so items and postCreationAction run only when the result is
            // enumerated, and run again on every further enumeration.
            return outputDeviceIds.Select(deviceId =>
            {
                // Every new item starts with the default device icon and the shared gisPoint,
                // which may be null.
                var item = new OutputMapItem(this, gisPoint, DefaultDeviceIconId, deviceId);
                postCreationAction(item);
                return item;
            });
        }

        /// <summary>
        /// Gets the delete map item caption and text used in this layer.
        /// The caption and text used by the DeleteMapItemsInternal method in MapLayer help class.
        /// </summary>
        /// <param name="multipleItems">A bool value to indicate single or multiple items to be used for caption and text.</param>
        /// <returns></returns>
        protected override (string caption, string text) GetDeleteMapItemCaptionAndText(bool multipleItems)
        {
            string managementClientName = OemResourceController.Instance.ManagementClientProductName;
            string caption = multipleItems
                ? Strings.ItemDeleteCaption_RemoveOutputMultiSelection
                : Strings.ItemDeleteCaption_RemoveOutput;
            string text = multipleItems
                ? string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_MultipleOutputs, managementClientName)
                : string.Format(CultureInfo.CurrentCulture, Strings.ItemDeleteText_SingleOutput, managementClientName);
            return (caption, text);
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            SetOutputMapItemsStateFromWorkspaceState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            SetOutputMapItemsStateFromWorkspaceState();
        }

        private void SetOutputMapItemsStateFromWorkspaceState()
        {
            // Only items in the main window follow workspace mode changes.
            if (IsInFloatingWindow)
            {
                return;
            }
            // Setup is checked before playback and live, so setup enables items whatever the other
            // flags say.
            if (IsInSetupMode)
            {
                EnableDisabledOutputMapItems();
                return;
            }
            if (IsInBrowseMode)
            {
                DisableEnabledOutputMapItems();
                return;
            }
            // A state that is none of setup, playback or live leaves the items unchanged.
            if (IsInLiveMode)
            {
                EnableDisabledOutputMapItems();
            }
        }

        private void DisableEnabledOutputMapItems()
        {
            foreach (OutputMapItem item in Items.OfType<OutputMapItem>())
            {
                item.Disable();
            }
        }

        private void EnableDisabledOutputMapItems()
        {
            foreach (OutputMapItem item in Items.OfType<OutputMapItem>())
            {
                item.Enable();
            }
        }

        /// <summary>
        /// Releases all resources used by this <see cref="OutputItemsMapLayer"/>.
        /// </summary>
        /// <param name="disposing">
        ///     <value>True</value> if managed objects should be disposed; otherwise <value>false</value>.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }
            _disposed = true;
            // Unsubscribing uses Workroom, so the model's Workroom must still be available during
            // disposal.
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
            base.Dispose(disposing);
        }
    }
}
