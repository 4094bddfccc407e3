using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.UI.Common.WPF.ObservableCollections;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// A building on the map: its outline, its ordered floor levels, the selected level, and the
    /// items inside it.
    /// </summary>
    public interface IMapBuilding: IPersistableAsync, IPersistable, ILoadState, ISaveState, IMapItemsContainer
    {
        /// <summary>
        /// The map building controller that is hosting this building. This is the "parent" of this
        /// building. Only one building anywhere in the map may be active at any given time.
        /// </summary>
        IMapBuildingsController Host { get; }

        /// <summary>
        /// Indicates if this building is active or not. I.e. the polygon is in edit mode and the levels are
        /// active for select etc.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Indicates if the building or any of its child maps are dirty (when not in edit mode).
        /// </summary>
        bool IsDirtyRecursive { get; }

        /// <summary>
        /// Holds the error from the most recent fetch that failed.
        /// </summary>
        Exception LastFetchException { get; }

        /// <summary>
        /// The layer that this building is displayed on.
        /// </summary>
        IBuildingMapLayer Layer { get; }

        /// <summary>
        /// All the levels of the building.
        /// </summary>
        [NotNull] BulkObservableCollection<MapLevel> Levels { get; }

        /// <summary>
        /// Tracked separately from LoadState because the levels load on their own through
        /// LoadLevelsAsync.
        /// </summary>
        LoadStates LevelsLoadState { get; }

        /// <summary>
        /// The map of the levels of this building.
        /// </summary>
        IGisMapModel Model { get; }
        /// <summary>
        /// Name and Note are plain text fields of the building that can be edited.
        /// </summary>
        string Name { get; set; }
        string Note { get; set; }

        /// <summary>
        /// The polygon that defines the outer boundary of this building.
        /// </summary>
        MapPolygon Outline { get; set; }
        /// <summary>
        /// SelectedLevel is the level currently shown; DefaultLevel is the one to fall back on.
        /// </summary>
        MapLevel SelectedLevel { get; set; }
        MapLevel DefaultLevel { get; set; }

        event EventHandler IsActiveChanged;
        event PropertyChangedEventHandler PropertyChanged;
        event EventHandler<EventArgs> OutlineChanged;
        event EventHandler LevelsLoaded;

        /// <summary>
        /// When levelsData is given, the levels are built from it; when it is null they are
        /// fetched.
        /// </summary>
        Task LoadLevelsAsync(UIContext context, MapLevelData[] levelsData = null);

        /// <summary>
        /// Add a level to the building. The index printperty of the level will be set by this method
        /// </summary>
        /// <param name="newLevel"></param>
        /// <param name="context"></param>
        /// <returns>The sibling that the new map is placed above</returns>
        Task<Guid> AddLevelAsync(MapLevel newLevel, UIContext context);

        /// <summary>
        /// Saves the current order of Levels as their order on the server.
        /// </summary>
        Task UpdateLevelsOrderAsync(UIContext context);

        /// <summary>
        /// Sets the SelectedLevel finding the level with the id given by <paramref name="levelId"/>.
        /// </summary>
        /// <param name="levelId"></param>
        void SelectLevelBy(Guid levelId);

        /// <summary>
        /// Sets the SelectedLevel by the index given by <paramref name="index"/>.
        /// </summary>
        /// <param name="index"></param>
        void SelectLevelBy(int index);
        /// <summary>
        /// Called by the host to raise IsActiveChanged after the building is activated or
        /// deactivated.
        /// </summary>
        void OnIsActiveChanged();
        void OnEditPointMoveDone();
        /// <summary>
        /// Compares the outline's size with the given size, for example to decide whether the
        /// building is too small to draw.
        /// </summary>
        bool IsOutlineLargerThan(System.Windows.Size size);
        /// <summary>
        /// Gives the size of the visible extent to use when loading a level preview for the given
        /// on-screen area.
        /// </summary>
        System.Windows.Size VisibleExtentForPreviewLevelLoad(System.Windows.Rect onScreenExtent);
        IEnumerable<IPointMapItem> GetAllItems();
    }
}
