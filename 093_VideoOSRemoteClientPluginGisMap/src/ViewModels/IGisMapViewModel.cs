/*
 * Declares the Smart Map view model that the UI parts program against. It exposes the child view
 * models (context menu, building outline editor, device and access unit selectors), the map
 * control and view, and the extent, buildings and interaction-state services. Navigation goes
 * through the NavigateTo overloads and NavigateAndSelectAsync. Buttons and the UI are switched on
 * and off through bool properties. Removed items and layer transform requests reach listeners
 * through two events, and implementers must be disposed because the interface extends IDisposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices;
using VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Handlers.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Buildings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.ContextMenu;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Shared;
using VideoOS.Shared.Gis;
using VideoOS.Utilities.Validation;
using ZoomLevelSet = ThinkGeo.Core.ZoomLevelSet;
using CurrentExtentChangedMapViewEventArgs = ThinkGeo.Core.CurrentExtentChangedMapViewEventArgs;
using CurrentScaleChangedMapViewEventArgs = ThinkGeo.Core.CurrentScaleChangedMapViewEventArgs;
using EnumOption = VideoOS.RemoteClient.Application.Data.Options.EnumOption;
using IApplicationOptionId = VideoOS.Common.SharedComponent.Options.OptionId;
using OptionAvailable = VideoOS.Common.SharedComponent.Options.OptionAvailable;
using SmartMapViews = VideoOS.RemoteClient.GisMapData.MapLayers.SmartMapLayers.SmartMapViews;
using WorkSpaceState = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceState;
using WorkSpaceStateEventArgs = VideoOS.RemoteClient.Application.Controllers.WorkSpace.WorkSpaceStateEventArgs;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    /// <summary>
    /// The Smart Map view model as the map control, markers, overlays, windows and the content holder use it
    /// (GisMapViewModel).
    /// </summary>
    public interface IGisMapViewModel : System.IDisposable
    {
        /// <summary>
        /// Settable, like the other child view models, so the implementer can swap a selector or
        /// editor instance at run time.
        /// </summary>
        IAccessUnitSelectorWindowViewModel AccessUnitSelectorWindowViewModel { get; set; }
        BuildingOutlineEditorViewModel BuildingOutlineEditorViewModel { get; set; }
        IBuildingsInExtentManager BuildingsInExtentManager { get; set; }
        /// <summary>
        /// The counterpart of SetItemOutlines; it removes outlines for every item at once instead
        /// of for one FQID.
        /// </summary>
        void ClearAllItemOutlines();
        ContextMenuViewModel ContextMenuViewModel { get; set; }
        IDeviceSelectorWindowViewModel DeviceSelectorWindowViewModel { get; set; }
        /// <summary>
        /// Settable flag that records whether the map migration tool's first warning has already
        /// been shown.
        /// </summary>
        bool DidShowMapMigrationToolInitialWarning { get; set; }
        /// <summary>
        /// Carries the removed item wrapped in EventArgs&lt;DrarivelMapItem&gt;;
        /// NotifyDrarivelMapItemRemoved takes an item of the same type.
        /// </summary>
        event EventHandler<EventArgs<DrarivelMapItem>> DrarivelMapItemRemoved;
        IGisMapModel GisMapModel { get; set; }
        GisMapView GisMapView { get; set; }
        /// <summary>
        /// Get-only, like MapExtentManager and Workroom, so callers can use these services but
        /// cannot replace them.
        /// </summary>
        IInteractionStateController InteractionStateController { get; }
        bool IsApplicationInSetupMode { get; set; }
        bool IsBackButtonVisible { get; set; }
        bool IsHomeButtonVisible { get; set; }
        bool IsLocationSelectionVisible { get; set; }
        bool IsReCenterButtonVisible { get; set; }
        /// <summary>
        /// One of several settable bool flags that switch parts of the map UI; the bindings read
        /// them through the implementer's property change notification.
        /// </summary>
        bool IsUiEnabled { get; set; }
        /// <summary>
        /// Carries LayerTransformRequestEventArgs; RequestLayerTransform takes the
        /// IRepositionableMapLayer that is to be moved or reshaped.
        /// </summary>
        event EventHandler<LayerTransformRequestEventArgs> LayerTransformRequested;
        void LocationsChanged(LocationMapItem location);
        IThinkGeoMapControl MapControl { get; set; }
        IMapExtentManager MapExtentManager { get; }
        /// <summary>
        /// Takes the item's FQID, its DRARIVELItem, a scale and an autoScale flag, and returns a
        /// bool that the caller awaits.
        /// </summary>
        Task<bool> NavigateAndSelectAsync(FQID itemId, DRARIVELItem drarivelItem, double scale, bool autoScale);
        /// <summary>
        /// Three overloads: one goes to a point at a given scale, one to a location item and one to
        /// a map layer.
        /// </summary>
        void NavigateTo(MapPoint position, double scale);
        /// <summary>
        /// addToHistory defaults to true, so a caller has to pass false on purpose to keep a move
        /// out of the history.
        /// </summary>
        void NavigateTo(LocationMapItem mapItem, bool addToHistory = true);
        void NavigateTo(MapLayer targetLayer);
        /// <summary>
        /// Get-only, while ReCenterCommand below can be set.
        /// </summary>
        DelegateCommand NavigateToHomeCommand { get; }
        void NotifyDrarivelMapItemRemoved(DrarivelMapItem drarivelMapItem);
        DelegateCommand ReCenterCommand { get; set; }
        void RequestLayerTransform(IRepositionableMapLayer mapLayer);
        /// <summary>
        /// Replaces the outlines of one item, keyed by its FQID, with the list given.
        /// </summary>
        void SetItemOutlines(FQID itemId, List<ItemOutline> itemOutlines);
        bool ShouldRecenterOnNavigation { get; set; }
        /// <summary>
        /// Takes the ContextMenuRequestEventArgs of a request and updates the map's context menus
        /// from it.
        /// </summary>
        void UpdateMapContextMenus(ContextMenuRequestEventArgs e);
        IWorkroom Workroom { get; }
    }
}
