/*
 * Declares what a map's building controller offers: the buildings collection and layer, the active
 * building and level, setup mode, and operations to activate or deactivate a building and to add
 * or delete buildings and levels. Changes flow out through property-change notifications and three
 * events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.MapBuildings;

namespace VideoOS.RemoteClient.GisMapData.Interfaces
{
    /// <summary>
    /// The map's buildings and their levels (<see cref="MapBuildingsController"/>): the buildings layer, the active
    /// building and level, and adding and deleting buildings and levels.
    /// </summary>
    public interface IMapBuildingsController : INotifyPropertyChanged
    {
        event EventHandler<VisibilityChangedEventArgs> ItemsVisibilityChanged;

        event EventHandler<ActiveLevelChangedEventArgs> ActiveLevelChanged;

        event EventHandler OnBuildingsLayerLoaded;

        IGisMapModel Model { get; }

        bool IsSetupMode { get; }

        IBuildingMapLayer BuildingsLayer { get; set; }

        MapBuildingsCollection Buildings { get; }

        IMapBuilding ActiveBuilding { get; }

        bool IsLayerVisible { get; set; }

        bool HasActiveBuilding { get; }

        bool IsBuildingsEnabled { get; }

        /// <summary>
        /// The On... methods and BuildingsLayerLoaded are calls into the controller from its
        /// callers; the three events go the other way.
        /// </summary>
        void OnSelectedLevelChanged(MapBuilding building, MapLevel selectedLevel);

        Task<bool> ActivateBuildingAsync(IMapBuilding building);

        void DeactivateActiveBuilding();

        Task AddLevelToBuildingAsync(IMapBuilding building, MapLevel newLevel, UIContext context);

        void DeleteBuildingAsync(IMapBuilding buildingToDelete);

        /// <summary>
        /// The UI context is optional here but required when adding a level.
        /// </summary>
        Task DeleteLevelsAsync(IMapBuilding building, IEnumerable<MapLevel> levels, UIContext context = null);

        void OnSetupModeChanged(bool isEnteringSetup);

        void OnActiveLevelChanged(MapLevel level);

        void BuildingsLayerLoaded();
    }
}
