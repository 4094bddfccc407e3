using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A layer of a map (<see cref="MapLayers.MapLayer"/>): its identity, model, items and selection, as its items
    /// and the model reach it.
    /// </summary>
    public interface IMapLayer : INotifyPropertyChanged, IPersistable
    {
        /// <summary>
        /// Raised when the layer asks the map to go to a position (and scale).
        /// </summary>
        event EventHandler<NavigateToPositionEventArgs> NavigateToPosition;

        /// <summary>
        /// Raised when the layer asks the map to show a rectangle.
        /// </summary>
        event EventHandler<ZoomToMapRectangleRequestedEventArgs> ZoomToMapRectangleRequested;

        /// <summary>
        /// The layer's selected items.
        /// </summary>
        List<ISelectableMapItem> GetSelectedItems();

        Guid Id { get; }

        string Name { get; set; }

        IGisMapModel Model { get; }

        bool IsVisible { get; set; }

        SaveStates SaveState { get; set; }

        bool IsBuildingAware { get; }

        bool IsGeographic { get; }

        MapRectangle Extent { get; set; }

        bool RejectedByMapControl { get; set; }

        BulkObservableCollection<IMapItem> Items { get; }

        BulkObservableCollection<IMapItem> SelectedItems { get; }

        void UpdateItems(IEnumerable<IMapItem> items, UIContext context);

        void DeleteItems(IEnumerable<IMapItem> items, UIContext context);

        void AddPendingItems(IEnumerable<IMapItem> items, MapItemConstructorActions constructorAction);

        bool IsBackgroundLayer();

        /// <summary>
        /// True when a failure to load or save the layer is not reported to the user.
        /// </summary>
        bool CanSuppress(Exception exception);

        (string Caption, string Text) GetDeleteItemCaptionAndText(bool multipleItems);

        bool IsMapItemLayer();
    }
}
