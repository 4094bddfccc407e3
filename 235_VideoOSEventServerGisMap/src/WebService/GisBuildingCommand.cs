/*
 * Exposes building and level operations as a WCF service: adding, updating, fetching, deleting and
 * reordering, plus listing buildings on a map and layers on a level. Every operation hands
 * ExecuteWithUserValidation a factory for an async handler together with the operation name, and
 * the handler receives the request and the caller's user ids. Each handler opens its own
 * BuildingComponent over the shared ServiceContainer, makes one call on it, and disposes it when
 * the handler finishes. Write operations first collect unsupported data from the request, turn
 * request data into business objects through DatagramClassFactory, and return that unsupported
 * data in the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Common.Domain.Diagnostics;
using VideoOS.EventServer.GisMap.BusinessObjects;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Capabilities;
using VideoOS.EventServer.GisMap.BusinessObjects.Layers;
using VideoOS.EventServer.GisMap.DB.DataComponent;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.GisMapSharedData.Constants;
using ServerCapabilities = VideoOS.GisMapSharedData.Constants.ServerCapabilities;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;

namespace VideoOS.EventServer.GisMap.WebService {
  /// <summary>
  /// A single instance serves every call, and calls can run at the same time, so handlers keep
  /// their state in locals such as their own BuildingComponent and never in fields.
  /// UseSynchronizationContext is false, so calls are not sent back to a captured synchronization
  /// context.
  /// </summary>
  [ServiceBehavior(
    InstanceContextMode = InstanceContextMode.Single,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    UseSynchronizationContext = false)]
  public class GisBuildingCommand : GisCommandBase, IGisBuildingCommand {

    /// <summary>
    /// Both dependencies go unchanged to GisCommandBase. The handlers later reach the container
    /// through its ServiceContainer property.
    /// </summary>
    public GisBuildingCommand(IServiceContainer serviceContainer, IPerformanceCounter mapRequestsPerSec) : 
      base(serviceContainer, mapRequestsPerSec) {
    }

    /// <summary>
    /// Reports the Buildings capability with 1 as its second argument. A new array is built on each
    /// read.
    /// </summary>
    protected override IEnumerable<ServerCapability> Capabilities => 
      new[] { new ServerCapability(ServerCapabilities.Buildings, 1) };

    /// <summary>
    /// Adds one building. The handler does not wait on a result from the component, so the response
    /// holds only the unsupported data.
    /// </summary>
    public async Task<AddBuildingResp> AddBuilding(AddBuildingParams parameters) =>
      await ExecuteWithUserValidation<AddBuildingParams, AddBuildingResp>(
        parameters, () => async (param, userIds) => {

          // This runs before the business object is built, so the unsupported data is known before
          // anything is stored.
          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          // Turns the request key into an IBuilding, the object type BuildingComponent takes.
          IBuilding building = DatagramClassFactory<IBuilding>.CreateBusinessObject(param.Key);

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          await buildingComponent.AddBuilding(userIds, building);
                    
          // BuildingComponent is disposed after this return expression is evaluated, because the
          // using declaration lasts to the end of the handler.
          return new AddBuildingResp { UnsupportedData = unsupportedData.ToArray() };
        },
        nameof(AddBuilding)
      );

    /// <summary>
    /// Batch version of AddBuilding. All keys go to the component in a single call.
    /// </summary>
    public async Task<AddBuildingsResp> AddBuildings(AddBuildingsParams parameters) =>
      await ExecuteWithUserValidation<AddBuildingsParams, AddBuildingsResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          // Select is deferred, so each key becomes a business object only when the component
          // enumerates the sequence. Each further enumeration builds new objects.
          var buildings = param.Keys.Select(x => DatagramClassFactory<IBuilding>.CreateBusinessObject(x));

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          await buildingComponent.AddBuildings(userIds, buildings);

          return new AddBuildingsResp { UnsupportedData = unsupportedData.ToArray() };
        },
        nameof(AddBuildings)
      );

    /// <summary>
    /// Updates one building and returns the id the component reports for it.
    /// </summary>
    public async Task<UpdateBuildingResp> UpdateBuilding(UpdateBuildingParams parameters) =>
      await ExecuteWithUserValidation<UpdateBuildingParams, UpdateBuildingResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          IBuilding building = DatagramClassFactory<IBuilding>.CreateBusinessObject(param.Key);

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var buildingId = await buildingComponent.UpdateBuilding(userIds, building);

          // The returned id and the unsupported data both go into the response.
          var resp = new UpdateBuildingResp { Id = buildingId };
          resp.UnsupportedData = unsupportedData.ToArray();

          return resp;
        },
        nameof(UpdateBuilding)
      );

    /// <summary>
    /// Batch update. The response lists the ids that UpdateBuildings returns, materialized into an
    /// array.
    /// </summary>
    public async Task<UpdateBuildingsResp> UpdateBuildings(UpdateBuildingsParams parameters) =>
      await ExecuteWithUserValidation<UpdateBuildingsParams, UpdateBuildingsResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          // Deferred like the sequence in AddBuildings: the objects are built when the component
          // enumerates them.
          var buildings = param.Keys.Select(x => DatagramClassFactory<IBuilding>.CreateBusinessObject(x));

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var buildingIds = await buildingComponent.UpdateBuildings(userIds, buildings);

          var resp = new UpdateBuildingsResp { Ids = buildingIds.ToArray() };
          resp.UnsupportedData = unsupportedData.ToArray();

          return resp;
        },
        nameof(UpdateBuildings)
      );

    /// <summary>
    /// Looks up one building by the request key. This is a read only, so userIds goes unused.
    /// </summary>
    public async Task<GetBuildingResp> GetBuilding(GetBuildingParams parameters) =>
      await ExecuteWithUserValidation<GetBuildingParams, GetBuildingResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var building = await buildingComponent.QueryBuildingByBuildingId(param.Key);

          // If the query yields null, the response carries a null Building and no exception is
          // raised here.
          return new GetBuildingResp {
            Building = building?.WcfObject
          }; 
        },
        nameof(GetBuilding)
      );

    /// <summary>
    /// Returns the buildings for a map. Only the map's Id is passed, not the whole key object.
    /// </summary>
    public async Task<GetBuildingsByMapResp> GetBuildingsByMap(GetBuildingsByMapParams parameters) =>
      await ExecuteWithUserValidation<GetBuildingsByMapParams, GetBuildingsByMapResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var buildings = await buildingComponent.QueryBuildingsByMapId(param.Key.Id);

          // Each business object is converted to its WCF form for the wire.
          return new GetBuildingsByMapResp {
            Buildings = buildings.Select(x => x.WcfObject).ToArray()
          };
        },
        nameof(GetBuildingsByMap)
      );

    /// <summary>
    /// Deletes one building by key and returns the id reported by the component.
    /// </summary>
    public async Task<DeleteBuildingResp> DeleteBuilding(DeleteBuildingParams parameters) =>
      await ExecuteWithUserValidation<DeleteBuildingParams, DeleteBuildingResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var buildingId = await buildingComponent.DeleteBuildingByBuildingId(userIds, param.Key);

          return new DeleteBuildingResp {
            Id = buildingId
          };
        },
        nameof(DeleteBuilding)
      );

    /// <summary>
    /// Deletes several buildings in one component call. The ids the component returns are sent back
    /// as an array.
    /// </summary>
    public async Task<DeleteBuildingsResp> DeleteBuildings(DeleteBuildingsParams parameters) =>
      await ExecuteWithUserValidation<DeleteBuildingsParams, DeleteBuildingsResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var buildingIds = await buildingComponent.DeleteBuildingsByBuildingIds(userIds, param.Keys);

          return new DeleteBuildingsResp {
            Ids = buildingIds.ToArray()
          };
        },
        nameof(DeleteBuildings)
      );

    /// <summary>
    /// Adds one level. The steps match AddBuilding, with ILevel in place of IBuilding.
    /// </summary>
    public async Task<AddLevelResp> AddLevel(AddLevelParams parameters) =>
      await ExecuteWithUserValidation<AddLevelParams, AddLevelResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          ILevel level = DatagramClassFactory<ILevel>.CreateBusinessObject(param.Key);

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          await buildingComponent.AddLevel(userIds, level);

          return new AddLevelResp { UnsupportedData = unsupportedData.ToArray() };
        },
        nameof(AddLevel)
      );

    /// <summary>
    /// Batch level add. The level sequence is deferred until the component enumerates it.
    /// </summary>
    public async Task<AddLevelsResp> AddLevels(AddLevelsParams parameters) =>
      await ExecuteWithUserValidation<AddLevelsParams, AddLevelsResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          var levels = param.Keys.Select(x => DatagramClassFactory<ILevel>.CreateBusinessObject(x));

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          await buildingComponent.AddLevels(userIds, levels);

          return new AddLevelsResp { UnsupportedData = unsupportedData.ToArray() };
        },
        nameof(AddLevels)
      );

    /// <summary>
    /// Updates one level and returns the component's id together with the unsupported data.
    /// </summary>
    public async Task<UpdateLevelResp> UpdateLevel(UpdateLevelParams parameters) =>
      await ExecuteWithUserValidation<UpdateLevelParams, UpdateLevelResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          ILevel level = DatagramClassFactory<ILevel>.CreateBusinessObject(param.Key);

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var levelId = await buildingComponent.UpdateLevel(userIds, level);

          var resp = new UpdateLevelResp { Id = levelId };
          resp.UnsupportedData = unsupportedData.ToArray();

          return resp;
        },
        nameof(UpdateLevel)
      );

    /// <summary>
    /// Batch level update. The response lists the ids that UpdateLevels returns.
    /// </summary>
    public async Task<UpdateLevelsResp> UpdateLevels(UpdateLevelsParams parameters) =>
      await ExecuteWithUserValidation<UpdateLevelsParams, UpdateLevelsResp>(
        parameters, () => async (param, userIds) => {

          var unsupportedData = CheckForUnsupportedData(string.Empty, Guid.Empty, param);
          var levels = param.Keys.Select(x => DatagramClassFactory<ILevel>.CreateBusinessObject(x));

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var levelIds = await buildingComponent.UpdateLevels(userIds, levels);

          var resp = new UpdateLevelsResp { Ids = levelIds.ToArray() };
          resp.UnsupportedData = unsupportedData.ToArray();

          return resp;
        },
        nameof(UpdateLevels)
      );

    /// <summary>
    /// Lists the levels of the building named by the request key, converted to their WCF form.
    /// </summary>
    public async Task<GetLevelsByBuildingResp> GetLevelsByBuilding(GetLevelsByBuildingParams parameters) =>
      await ExecuteWithUserValidation<GetLevelsByBuildingParams, GetLevelsByBuildingResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var levels = await buildingComponent.QueryLevelsByBuildingId(param.Key);

          return new GetLevelsByBuildingResp {
            Levels = levels.Select(x => x.WcfObject).ToArray()
          };
        },
        nameof(GetLevelsByBuilding)
      );

    /// <summary>
    /// Deletes one level by key and returns the id reported by the component.
    /// </summary>
    public async Task<DeleteLevelResp> DeleteLevel(DeleteLevelParams parameters) =>
      await ExecuteWithUserValidation<DeleteLevelParams, DeleteLevelResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var levelId = await buildingComponent.DeleteLevelByLevelId(userIds, param.Key);

          return new DeleteLevelResp {
            Id = levelId
          };
        },
        nameof(DeleteLevel)
      );

    /// <summary>
    /// Deletes several levels at once and returns the resulting ids.
    /// </summary>
    public async Task<DeleteLevelsResp> DeleteLevels(DeleteLevelsParams parameters) =>
      await ExecuteWithUserValidation<DeleteLevelsParams, DeleteLevelsResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);
          var levelIds = await buildingComponent.DeleteLevelsByLevelIds(userIds, param.Keys);

          return new DeleteLevelsResp {
            Ids = levelIds.ToArray()
          };
        },
        nameof(DeleteLevels)
      );

    /// <summary>
    /// Sends the full set of levels to the component in the order the request gives them. No
    /// unsupported-data check is done here.
    /// </summary>
    public async Task<ReorderLevelsResp> ReorderLevels(ReorderLevelsParams parameters) =>
      await ExecuteWithUserValidation<ReorderLevelsParams, ReorderLevelsResp>(
        parameters, () => async (param, userIds) => {
                    
          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);

          // Created after the component, and deferred, so the objects are built while
          // ReorderLevels enumerates the sequence.
          var levels = param.Keys.Select(x => DatagramClassFactory<ILevel>.CreateBusinessObject(x));
          await buildingComponent.ReorderLevels(userIds, levels);

          // The response is empty. Success shows only in the call finishing without an exception.
          return new ReorderLevelsResp {
          };
        },
        nameof(ReorderLevels)
      );

    /// <summary>
    /// Lists the layers on one level. This is a read only, so userIds goes unused.
    /// </summary>
    public async Task<GetLayersByLevelResp> GetLayersByLevel(GetLayersByLevelParams parameters) =>
      await ExecuteWithUserValidation<GetLayersByLevelParams, GetLayersByLevelResp>(
        parameters, () => async (param, userIds) => {

          using BuildingComponent buildingComponent = new BuildingComponent(ServiceContainer);

          // Reads the key from the outer parameters argument, not from the handler's param.
          var layers = await buildingComponent.QueryLayersByLevelId(parameters.Key);

          // Each WCF object is cast to object and then through as to MapLayerData, so an entry of
          // another type becomes null in the array instead of throwing.
          return new GetLayersByLevelResp {
            Layers = (layers.Select(x => x.WcfObject)).Select(x => (object)x as MapLayerData).ToArray()
          };
        },
        nameof(GetLayersByLevel)
      );
  }
}
