/*
 * Hosts the map's buildings and registers itself as the buildings controller's layer. The layer id
 * is derived from the model and a fixed building seed. Loading asks the building client for the
 * current map's buildings, creates a MapBuilding from each datagram in Order sequence, and adds
 * the loaded ones to both Model.Buildings and Model.BuildingsDictionary. Showing or hiding the
 * layer cascades to the layers of each building's selected level, and hiding first deactivates the
 * active building. Dispose disposes every building in the model that implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.RemoteClient.Application.Accounting;
using VideoOS.RemoteClient.Application.Status;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Extensions;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(BuildingLayerData))]
    public class BuildingMapLayer : MapLayer, IBuildingMapLayer, INotifyPropertyChanged, IFixedZOrderMapLayer
    {
        #region Constructor

        /// <summary>
        /// The id comes from the seed rather than from a datagram, so it is fixed before any load.
        /// </summary>
        public BuildingMapLayer(IGisMapModel model) : base(model,
            MakeLayerIdFromSeed(model, GisMapSharedData.Constants.PredefinedLayerSeedIds.BuildingLayerSeedId))
        {
            Name = resources.Strings.ResourceManager.GetString(nameof(resources.Strings.BuildingMapLayerName),
                new System.Globalization.CultureInfo("en-US"));
            OverwrittenName = resources.Strings.ResourceManager.GetString(nameof(resources.Strings.BuildingMapLayerName),
                model.UiContext.CurrentUICulture);
            // The backing field is set directly, so construction leaves the layer not dirty.
            _isDirty = false;
            // The controller keeps this layer and is told through BuildingsLayerLoaded when
            // loading finishes.
            model.BuildingsController.BuildingsLayer = this;
        }

        #endregion
        #region Methods
        /// <summary>
        /// The half-height in degrees of a generated outline; the half-width is three times this
        /// value.
        /// </summary>
        private const double _buildingLateralDelta = 0.0002;
        /// <summary>
        /// Builds a closed rectangle around the point. For longitude 10.0 and latitude 55.0 it
        /// spans longitude 9.9994 to 10.0006 and latitude 54.9998 to 55.0002, and its fifth point
        /// repeats the first. Select is lazy, so each enumeration creates new MapBuilding objects,
        /// and all of them share the single outline instance.
        /// </summary>
        public virtual IEnumerable<MapBuilding> ItemsFactory(IEnumerable<Guid> buildingIds, MapPoint gisPoint)
        {

            var outline = new MapPolygon(new MapPoint2D[]
            {
                new MapPoint2D(gisPoint.Longitude - 3.0 * _buildingLateralDelta, gisPoint.Latitude - _buildingLateralDelta),
                new MapPoint2D(gisPoint.Longitude + 3.0 * _buildingLateralDelta, gisPoint.Latitude - _buildingLateralDelta),
                new MapPoint2D(gisPoint.Longitude + 3.0 * _buildingLateralDelta, gisPoint.Latitude + _buildingLateralDelta),
                new MapPoint2D(gisPoint.Longitude - 3.0 * _buildingLateralDelta, gisPoint.Latitude + _buildingLateralDelta),
                new MapPoint2D(gisPoint.Longitude - 3.0 * _buildingLateralDelta, gisPoint.Latitude - _buildingLateralDelta)
            });
            return buildingIds.Select(deviceId => new MapBuilding(this)
            {
                Outline = outline
            });
        }

        #endregion //Methods

        #region properties
        public override bool IsVisible
        {
            get => base.IsVisible;
            set
            {
                // Setting the current value does nothing, so the cascade below runs only on a real
                // change.
                if (value == IsVisible)
                {
                    return;
                }
                // Showing: the selected-level layers are made visible before the layer itself;
                // buildings with no selected level are skipped.
                if (value)
                {
                    foreach (var item in Model.Buildings)
                    {
                        if (item.SelectedLevel != null)
                        {
                            item.SelectedLevel.Layers.ForEach(i =>
                            {
                                i.IsVisible = true;
                            });
                        }
                    }
                    base.IsVisible = true;
                    return;
                }

                // Hiding: the active building is deactivated first, then each selected level's
                // layers are hidden, then the layer itself.
                Model.BuildingsController.DeactivateActiveBuilding();

                foreach (var item in Model.Buildings)
                {
                    if (item.SelectedLevel != null)
                    {
                        foreach (var i in item.SelectedLevel.Layers)
                        {
                            i.IsVisible = false;
                        }
                    }
                }
                base.IsVisible = false;
            }
        }
        #endregion //properties

        #region Load Data Methods
        /// <summary>
        /// Requests the buildings for the current map id and loads them as Loaded, so nothing gets
        /// selected.
        /// </summary>
        protected override async Task<bool> LoadItemsAsync(UIContext context)
        {
            var getBuildingsByMapParams = new GetBuildingsByMapParams
            {
                Key = new GisMapBrowseData { Id = Model.Id }
            };
            var resp = await Model.BuildingClient.GetBuildingsByMapAsync(getBuildingsByMapParams);
            return LoadBuildings(resp.Buildings, context, MapItemConstructorActions.Loaded);
        }
        #endregion //Load Data Methods

        #region ICanLoadAndSaveBuildings
        internal bool LoadBuildings([CanBeNull] IEnumerable<MapBuildingData> buildings, UIContext context, MapItemConstructorActions constructorAction)
        {
            // Returns false without adding buildings, setting LoadState or notifying the
            // controller.
            if (Model.IsDisposed || buildings == null)
            {
                return false;
            }
            var result = true;

            var buildingList = new List<MapBuilding>();
            // Buildings are created in ascending Order.
            foreach (var data in buildings.OrderBy(x => x.Order))
            {
                var item = DatagramClassFactory<MapBuildingData, MapBuilding>.CreateFrom(data, context, new object[] { this });
                // Once one building fails, result stays false, but later buildings that load are
                // still added.
                var loaded = item.Load(data, context);
                result &= loaded;
                if (loaded)
                {
                    buildingList.Add(item);
                    // Dictionary.Add throws ArgumentException if a building id is already present.
                    Model.BuildingsDictionary.Add(item.Id, item);
                }
            }

            // All loaded buildings are added to the model collection in one batch after the loop.
            Model.Buildings.AddRange(buildingList);

            // buildingList is checked, so nothing is selected if every load failed.
            if (constructorAction == MapItemConstructorActions.CreatedByUser && buildingList.Any())
            {
                // If we just placed the item, select it.
                Model.BuildingsController?.ActivateBuildingAsync(buildingList.First());
            }
            // The state becomes DataReady even when some buildings failed to load.
            LoadState = LoadStates.DataReady;
            Model.BuildingsController?.BuildingsLayerLoaded();

            return result;
        }

        /// <summary>
        /// Removes the given buildings from the model.
        /// </summary>
        /// <param name="deletedItems">Datagrams providing id`s of objects to remove</param>
        /// <param name="context"></param>
        public void RemoveBuildings([CanBeNull] IEnumerable<IMapBuilding> deletedItems, UIContext context)
        {
            if (deletedItems == null)
            {
                return;
            }
            // The input is copied to a list, so a lazy sequence is enumerated only once.
            var list = deletedItems.ToList();
            
            foreach (var mapBuilding in list)
            {
                Model.Buildings.Remove(mapBuilding);
                Model.BuildingsDictionary.Remove(mapBuilding.Id);
            }
        }

        public IEnumerable<IMapBuilding> Buildings => Model.Buildings;

        /// <summary>
        /// Because of Conditional("DEBUG"), both this method and any calls to it are left out of
        /// non-DEBUG builds. It throws for the first item that is not in Model.Buildings.
        /// </summary>
        [Conditional("DEBUG")]
        private void __EnsureBuildingArgsValid(List<IMapBuilding> mapBuildings)
        {
            #region Sanity Check

            mapBuildings.ForEach(i =>
            {
                if (!Model.Buildings.Contains(i))
                {
                    throw new ArgumentException($"Item does not belong to Model.Buildings collection: {i.Name}, id: {i.Id}");
                }
            });

            #endregion
        }
        #endregion //ICanLoadAndSaveBuildings

        #region IDisposable Support
        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Buildings are disposed before the base, and the collection itself is not cleared.
            Model.Buildings.OfType<IDisposable>().ForEach(i =>
            {
                i.Dispose();
            });

            base.Dispose(disposing);
        }
        #endregion //IDisposable Support
    }
}
