/*
 * Contract for one loaded map identified by Id on a server. It hands out per-server clients for
 * maps, layers, items, buildings, repositories and Drarivel data, holds layers, buildings and
 * locations, and tracks load and save state for itself and its children. Items and layers come in
 * through the add and load members, which mostly take a UI context. SaveMap persists the map, and
 * RollbackUnsavedChanges takes a persisted datagram. Events report when layers are retrieved, when
 * loading or saving finishes, when a layer's selected items change, and when the model changes.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Threading;

using VideoOS.GisMapCommunication.Building;
using VideoOS.GisMapCommunication.Item;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapCommunication.Map;
using VideoOS.GisMapCommunication.Drarivel;
using VideoOS.GisMapCommunication.Repository;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.Controllers.Osm;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Shared.ServerAPI;

using UiContext = VideoOS.RemoteClient.GisMapData.Common.UIContext;
using UiLocationMapItem = VideoOS.RemoteClient.GisMapData.MapItems.LocationMapItem;
using UiMapBuilding = VideoOS.RemoteClient.GisMapData.MapBuildings.MapBuilding;
using UiMapLevel = VideoOS.RemoteClient.GisMapData.MapBuildings.MapLevel;
using UiDrarivelMapItem = VideoOS.RemoteClient.GisMapData.MapItems.DrarivelMapItem;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// Besides its own members it acts as an index host, carries load and save state, and persists
    /// both synchronously and asynchronously.
    /// </summary>
    public interface IGisMapModel : INotifyPropertyChanged, IIndexerHost, ISaveState, ILoadState, IPersistable, IPersistableAsync
    {
        IAlarmObservable<IEnumerable<AlarmViewModel>> AlarmsObservable { get; }
        IBuildingClient BuildingClient { get; }
        MapBuildingsCollection Buildings { get; }
        /// <summary>
        /// Gives buildings by Guid key, next to the Buildings collection.
        /// </summary>
        IDictionary<Guid, IMapBuilding> BuildingsDictionary { get; }
        IMapBuildingsController BuildingsController { get; }
        IGisMapAudioController GisMapAudioController { get; }
        VideoOS.UI.Common.Controllers.IDialogController DialogController { get; }
        IControllerManager ControllerManager { get; }
        IWorkroom Workroom { get; }
        Dispatcher Dispatcher { get; }
        IInteractionStateController InteractionStateController { get; }
        IItemClient ItemClient { get; }
        KeyManager KeyManager { get; }
        ILayerClient LayerClient { get; }
        LayersCollection Layers { get; }
        /// <summary>
        /// Redeclared with a setter; ILoadState, which this interface also extends, exposes only a
        /// getter of the same name.
        /// </summary>
        LoadStates LoadState { get; set; }
        ILogger Logger { get; }
        IMapClient MapClient { get; }
        IDrarivelClient DrarivelClient { get; }
        DrarivelPluginData[] QuadaRo { get; }
        IGisMapModelController ModelController { get; }
        /// <summary>
        /// Of the same GisMapData type that RollbackUnsavedChanges accepts.
        /// </summary>
        VideoOS.GisMapSharedData.DataContracts.Map.GisMapData PersistedDatagram { get; }
        IRepositoryClient RepositoryClient { get; }
        SaveStates SaveState { get; set; }
        IGisMapServerCapabilities ServerCapabilities { get; }
        IServerConfiguration ServerConfiguration { get; }
        IAccessControlConnector AccessControlConnector { get; }
        IMapSettings Settings { get; }
        TaskScheduler TaskScheduler { get; }
        UiContext UiContext { get; }
        VersionHelper VersionHelper { get; }
        ServerId ServerId { get; }
        MapAttribution Attribution { get; set; }
        bool ShowAttribution { get; set; }
        /// <summary>
        /// Marked as never null, so OpenStreetMap settings can be read without a null check.
        /// </summary>
        [NotNull]
        IGisMapOsmController GisMapOsmController { get; }
        bool LoadLayersCompleted { get; }
        /// <summary>
        /// Returns a UI context built from an optional one that defaults to null.
        /// </summary>
        UiContext LoadTokenFactory(UiContext context = null);
        /// <summary>
        /// The constructor action tells whether the items were loaded, created automatically or
        /// created by the user.
        /// </summary>
        Task AddItems([NotNull] IEnumerable<IMapItem> newItems, MapLevel toLevel, UiContext context, MapItemConstructorActions constructorAction);
        Task AddLayersAsync([NotNull] IEnumerable<IMapLayer> layersToAdd, UiContext context);
        void AddPendingItems(IEnumerable<IMapLayer> inputLayers);
        /// <summary>
        /// Records a dependent item against the id of the item it needs.
        /// </summary>
        void AddToDependentItemsWaitingList(Guid dependableItemId, IDependentItem dependentItem);
        void CheckLoadingStatus();
        void EnsureThatOnlyThisGeographicLayerIsVisible(MapLayer mapLayer);
        IEnumerable<IMapItem> GetItems();
        Task LoadMapAsync(Guid mapId, UiContext context);
        /// <summary>
        /// Builds map items from item data and returns them; the optional callback, null by
        /// default, receives a data record together with the item made from it.
        /// </summary>
        IEnumerable<IMapItem> LoadNewItems([NotNull] IEnumerable<MapItemData> itemsData, UiContext context, MapItemConstructorActions constructorAction, [CanBeNull] Action<MapItemData, IMapItem> postCreationAction = null);
        /// <summary>
        /// Overload for building data, returning a bool instead of items.
        /// </summary>
        bool LoadNewItems(IEnumerable<MapBuildingData> items, UiContext context, MapItemConstructorActions constructorAction);
        void NotifyLocationsChanged();
        void OnChildLoadStateChanged(LoadStates newLoadState, bool force);
        void OnChildSaveStateChanged();
        void ReportDataError(Exception ex);
        bool ReportIfTaskFailed(Task task);
        void RollbackUnsavedChanges(VideoOS.GisMapSharedData.DataContracts.Map.GisMapData persistedDatagram);
        void SaveMap(UiContext context);
        void AddLayers(UiContext context, List<LayerPlacement> unorderedLayers);
        Task<LocationMapItemData> LoadMapLocationByIdAsync(Guid id);
        string LastError { get; }
        bool IsDisposed { get; }
        bool IsDrarivelItemsEnabled { get; }
        /// <summary>
        /// The source exposes Cancel as well as its token, so holders of the model can cancel
        /// loading.
        /// </summary>
        System.Threading.CancellationTokenSource LoadCancellationTokenSource { get; }
        /// <summary>
        /// Marked as never null, so a map without locations yields an empty sequence.
        /// </summary>
        [NotNull]
        IEnumerable<UiLocationMapItem> Locations { get; }
        VideoOS.RemoteClient.GisMapData.Common.LoadStates HierarchyLoadState { get; }
        VideoOS.RemoteClient.GisMapData.Common.SaveStates HierarchySaveState { get; }
        Exception LastException { get; }
        Task DeleteLayerAsync([NotNull]IEnumerable<MapLayer> deletedLayers, UIContext context);
        void UpdateLastCacheUse(string repositoryPath);
        /// <summary>
        /// Per-kind layer features, the same pair that the layer features controller and handler
        /// deal in.
        /// </summary>
        Application.UI.SmartMap.ILayerFeatures GetFeatures(Guid kind);
        void SetFeatures(Guid kind, Application.UI.SmartMap.ILayerFeatures features);
        event EventHandler OnLayersRetrieved;
        event EventHandler DoneLoadingMapData;
        event EventHandler<UIContextEventArgs> DoneSavingMapData;
        /// <summary>
        /// Passes the layer whose selected items changed, wrapped in EventArgs of MapLayer.
        /// </summary>
        event EventHandler<VideoOS.UI.Common.WPF.Utils.EventArgs<MapLayers.MapLayer>> SelectedMapItemsChanged;
        event EventHandler ModelChanged;
        void RaiseModelChanged();
        /// <summary>
        /// The id of the map (the layers, buildings and settings that it saves name it).
        /// </summary>
        Guid Id { get; }
    }
}
