/*
 * Operations on a map model's items: selecting and deselecting, deleting, previewing and dragging
 * cameras, sending cameras to windows or a Smart Wall view, manual recording, reading positioned
 * devices from recorders, and adding buildings, locations, links and other items. The add and
 * delete members that touch the server are asynchronous and take a UI context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData
{
    public interface IGisMapModelController
    {
        void ShowPreviewOfCameras(List<CameraMapItem> cameraMapItems);
        IEnumerable<ISelectableMapItem> SelectedItems { get; }
        bool IsApplicationInSetupMode { get; }
        bool IsApplicationNotInSetupMode { get; }

        void DeselectMapItem(ISelectableMapItem mapItem);
        void DeselectAllMapItems();
        /// <summary>
        /// Deselects every selected item except the given ones; the set to keep must not be null.
        /// </summary>
        void DeselectAllMapItemsExcept([NotNull]IEnumerable<ISelectableMapItem> itemsToKeepSelected);
        bool DeleteMapItems(IEnumerable<IDeletableMapItem> itemsToDelete);
        void StopManualRecording([NotNull]CameraMapItem camera);
        void StartManualRecording([NotNull]CameraMapItem camera);
        void StartCameraDrag(System.Windows.DependencyObject dragSource, IEnumerable<CameraMapItem> items);
        bool ShowPreviewOfSelectedCameras();
        void SendSelectedCameraToWindow(IEnumerable<CameraMapItem> items, SendToTargets target);
        /// <summary>
        /// Each of these four takes the recorders and yields the devices of one kind that have a
        /// map position.
        /// </summary>
        IEnumerable<Microphone> GetMicrophonesWithPosition(ReadOnlyCollection<Recorder> recorders);
        IEnumerable<Input> GetInputsWithPosition(ReadOnlyCollection<Recorder> recorders);
        IEnumerable<Output> GetOutputsWithPosition(ReadOnlyCollection<Recorder> recorders);
        IEnumerable<Camera> GetCamerasWithPosition(ReadOnlyCollection<Recorder> recorders);
        Task DeleteBuildingsAsync([NotNull] IEnumerable<IMapBuilding> buildings, UIContext context);
        /// <summary>
        /// Sends one camera to the Smart Wall view with the given id, at the given position within
        /// that view.
        /// </summary>
        void SendSelectedCameraToSmartWall(CameraMapItem item, Guid viewId, int position);
        void HidePreviewOfCameras();
        Task<bool> AddDrarivelMapItem(DrarivelMapItem drarivelMapItem, MapLayers.DrarivelItemsMapLayer drarivelItemKindLayer);
        /// <summary>
        /// The default, CreatedByUser, is the same value that Smart Map callers pass as All,
        /// SetBuildingEntry or CreateNewItemAndAddItToOverlay.
        /// </summary>
        Task<LocationMapItem> AddLocationMapItem(string name, MapPoint worldLocation, double scale, UIContext uiContext, MapItemConstructorActions constructorAction = MapItemConstructorActions.CreatedByUser);
        /// <summary>
        /// The colour defaults to the hex string #363636, while the legacy variant below requires
        /// the caller to pass one.
        /// </summary>
        Task AddLinkMapItem(string name, MapPoint worldLocation, UIContext uiContext, string color = "#363636");
        Task AddLegacyLinkMapItem(string name, MapPoint worldLocation, UIContext uiContext, string color);
        void AddBuildings(IEnumerable<MapBuilding> buildings, UIContext context);
    }
}
