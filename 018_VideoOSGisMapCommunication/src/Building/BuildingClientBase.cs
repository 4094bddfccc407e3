/*
 * Exposes each operation of the building service contract, covering buildings, levels and layers
 * per level, as both an async and a sync method, and routes every call through the shared helpers
 * of AbstractClient. Each method gives the helper a factory that takes a GisBuildingCommandClient
 * and returns a delegate calling the matching service operation with the caller's parameters.
 * Whatever the helper produces goes back to the caller. The class keeps no state of its own:
 * server id, timeout and uri go straight to the base constructor. Building the WCF client itself
 * is left to subclasses, such as BuildingClientCredentials, which override CreateClient and the
 * security settings.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Building.Client;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Building
{
	/// <inheritdoc />
	/// <summary>
	/// base class for Building
	/// </summary>
	public abstract class BuildingClientBase : AbstractClient<GisBuildingCommandClient, IGisBuildingCommand>, IBuildingClient
	{
		/// <summary>
		/// Initializes a new instance of BuildingClientBase
		/// </summary>
		/// <param name="serverId">the server id</param>
		/// <param name="requestTimeout">the request timeout</param>
		/// <param name="uri">the service uri</param>
		protected BuildingClientBase(ServerId serverId, TimeSpan requestTimeout, Uri uri)
			: base(serverId, requestTimeout, uri)
		{
		}

		/// <summary>
		/// Sealed so that every subclass reports this same service name to the base class, whatever
		/// its authentication.
		/// </summary>
		protected sealed override string Name => @"GisBuildingService";

		/// <inheritdoc />
		public async Task<AddBuildingResp> AddBuildingAsync(AddBuildingParams parameters)
		{
			// The outer lambda receives the client that the helper supplies. It returns a delegate
			// that runs only when the helper invokes it, so the service call is bound to that
			// client and not to one captured here. ConfigureAwait(false) keeps the continuation
			// off the caller's synchronization context.
			return await CallWithRetryAsync<AddBuildingResp>(
				(client) => async ()
					=> await client.AddBuildingAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<AddBuildingsResp> AddBuildingsAsync(AddBuildingsParams parameters)
		{
			// Sends the whole AddBuildingsParams in one service call. Nothing here splits or
			// checks the items, so an empty or null batch reaches the service as given.
			return await CallWithRetryAsync<AddBuildingsResp>(
				(client) => async ()
					=> await client.AddBuildingsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<UpdateBuildingResp> UpdateBuildingAsync(UpdateBuildingParams parameters)
		{
			// The closure captures the caller's parameters object rather than a copy of it. If the
			// helper runs the delegate more than once, every run sends that same object.
			return await CallWithRetryAsync<UpdateBuildingResp>(
				(client) => async ()
					=> await client.UpdateBuildingAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<UpdateBuildingsResp> UpdateBuildingsAsync(UpdateBuildingsParams parameters)
		{
			// Batch counterpart of UpdateBuildingAsync, forwarded as a single call in the same
			// way.
			return await CallWithRetryAsync<UpdateBuildingsResp>(
				(client) => async ()
					=> await client.UpdateBuildingsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<GetBuildingResp> GetBuildingAsync(GetBuildingParams parameters)
		{
			// The response from the helper is returned without a null check, so a null result
			// reaches the caller as null.
			return await CallWithRetryAsync<GetBuildingResp>(
				(client) => async ()
					=> await client.GetBuildingAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<GetBuildingsByMapResp> GetBuildingsByMapAsync(GetBuildingsByMapParams parameters)
		{
			// Only the parameters object is forwarded, so any selection of buildings is left
			// entirely to the service.
			return await CallWithRetryAsync<GetBuildingsByMapResp>(
				(client) => async ()
					=> await client.GetBuildingsByMapAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<DeleteBuildingResp> DeleteBuildingAsync(DeleteBuildingParams parameters)
		{
			// Nothing here checks whether the building exists before the delete is forwarded; such
			// rules rest with the service.
			return await CallWithRetryAsync<DeleteBuildingResp>(
				(client) => async ()
					=> await client.DeleteBuildingAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<DeleteBuildingsResp> DeleteBuildingsAsync(DeleteBuildingsParams parameters)
		{
			// Batch delete sent as one call, with the same lack of local checks as
			// DeleteBuildingAsync.
			return await CallWithRetryAsync<DeleteBuildingsResp>(
				(client) => async ()
					=> await client.DeleteBuildingsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<AddLevelResp> AddLevelAsync(AddLevelParams parameters)
		{
			// Same factory shape as the building methods, now aimed at the level operations of the
			// contract.
			return await CallWithRetryAsync<AddLevelResp>(
				(client) => async ()
					=> await client.AddLevelAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<AddLevelsResp> AddLevelsAsync(AddLevelsParams parameters)
		{
			// Batch form of AddLevelAsync: one service call for the whole AddLevelsParams.
			return await CallWithRetryAsync<AddLevelsResp>(
				(client) => async ()
					=> await client.AddLevelsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<UpdateLevelResp> UpdateLevelAsync(UpdateLevelParams parameters)
		{
			return await CallWithRetryAsync<UpdateLevelResp>(
				(client) => async ()
					=> await client.UpdateLevelAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<UpdateLevelsResp> UpdateLevelsAsync(UpdateLevelsParams parameters)
		{
			// Batch form of UpdateLevelAsync, forwarded unchanged.
			return await CallWithRetryAsync<UpdateLevelsResp>(
				(client) => async ()
					=> await client.UpdateLevelsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<GetLevelsByBuildingResp> GetLevelsByBuildingAsync(GetLevelsByBuildingParams parameters)
		{
			// Read-only query; the parameters are passed through with no local filtering.
			return await CallWithRetryAsync<GetLevelsByBuildingResp>(
				(client) => async ()
					=> await client.GetLevelsByBuildingAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<DeleteLevelResp> DeleteLevelAsync(DeleteLevelParams parameters)
		{
			return await CallWithRetryAsync<DeleteLevelResp>(
				(client) => async ()
					=> await client.DeleteLevelAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<DeleteLevelsResp> DeleteLevelsAsync(DeleteLevelsParams parameters)
		{
			// Batch form of DeleteLevelAsync, one service call.
			return await CallWithRetryAsync<DeleteLevelsResp>(
				(client) => async ()
					=> await client.DeleteLevelsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<ReorderLevelsResp> ReorderLevelsAsync(ReorderLevelsParams parameters)
		{
			// The new order travels inside ReorderLevelsParams, and this method neither inspects
			// nor validates it.
			return await CallWithRetryAsync<ReorderLevelsResp>(
				(client) => async ()
					=> await client.ReorderLevelsAsync(parameters).ConfigureAwait(false));
		}

		/// <inheritdoc />
		public async Task<GetLayersByLevelResp> GetLayersByLevelAsync(GetLayersByLevelParams parameters)
		{
			// Last of the async operations; the synchronous group below mirrors it one for one.
			return await CallWithRetryAsync<GetLayersByLevelResp>(
				(client) => async ()
					=> await client.GetLayersByLevelAsync(parameters).ConfigureAwait(false));
		}




		// Synchronous methods

		/// <inheritdoc />
		public AddBuildingResp AddBuilding(AddBuildingParams parameters)
		{
			// Synchronous twin of AddBuildingAsync. The delegate returns the response directly,
			// and CallWithRetry returns only once it has a result or has thrown, so the calling
			// thread waits for the service.
			return CallWithRetry<AddBuildingResp>(
				(client) => ()
					=> client.AddBuilding(parameters));
		}

		/// <inheritdoc />
		public AddBuildingsResp AddBuildings(AddBuildingsParams parameters)
		{
			// Batch add, sent as one synchronous call.
			return CallWithRetry<AddBuildingsResp>(
				(client) => ()
					=> client.AddBuildings(parameters));
		}

		/// <inheritdoc />
		public UpdateBuildingResp UpdateBuilding(UpdateBuildingParams parameters)
		{
			return CallWithRetry<UpdateBuildingResp>(
				(client) => ()
					=> client.UpdateBuilding(parameters));
		}

		/// <inheritdoc />
		public UpdateBuildingsResp UpdateBuildings(UpdateBuildingsParams parameters)
		{
			return CallWithRetry<UpdateBuildingsResp>(
				(client) => ()
					=> client.UpdateBuildings(parameters));
		}

		/// <inheritdoc />
		public GetBuildingResp GetBuilding(GetBuildingParams parameters)
		{
			// Read-only; the result from CallWithRetry is returned as is, with no null check.
			return CallWithRetry<GetBuildingResp>(
				(client) => ()
					=> client.GetBuilding(parameters));
		}

		/// <inheritdoc />
		public GetBuildingsByMapResp GetBuildingsByMap(GetBuildingsByMapParams parameters)
		{
			return CallWithRetry<GetBuildingsByMapResp>(
				(client) => ()
					=> client.GetBuildingsByMap(parameters));
		}

		/// <inheritdoc />
		public DeleteBuildingResp DeleteBuilding(DeleteBuildingParams parameters)
		{
			// Forwards the delete with no local existence check.
			return CallWithRetry<DeleteBuildingResp>(
				(client) => ()
					=> client.DeleteBuilding(parameters));
		}

		/// <inheritdoc />
		public DeleteBuildingsResp DeleteBuildings(DeleteBuildingsParams parameters)
		{
			return CallWithRetry<DeleteBuildingsResp>(
				(client) => ()
					=> client.DeleteBuildings(parameters));
		}

		/// <inheritdoc />
		public AddLevelResp AddLevel(AddLevelParams parameters)
		{
			// Synchronous level operations follow, with the same parameter and response types as
			// their async forms.
			return CallWithRetry<AddLevelResp>(
				(client) => ()
					=> client.AddLevel(parameters));
		}

		/// <inheritdoc />
		public AddLevelsResp AddLevels(AddLevelsParams parameters)
		{
			return CallWithRetry<AddLevelsResp>(
				(client) => ()
					=> client.AddLevels(parameters));
		}

		/// <inheritdoc />
		public UpdateLevelResp UpdateLevel(UpdateLevelParams parameters)
		{
			return CallWithRetry<UpdateLevelResp>(
				(client) => ()
					=> client.UpdateLevel(parameters));
		}

		/// <inheritdoc />
		public UpdateLevelsResp UpdateLevels(UpdateLevelsParams parameters)
		{
			return CallWithRetry<UpdateLevelsResp>(
				(client) => ()
					=> client.UpdateLevels(parameters));
		}

		/// <inheritdoc />
		public GetLevelsByBuildingResp GetLevelsByBuilding(GetLevelsByBuildingParams parameters)
		{
			return CallWithRetry<GetLevelsByBuildingResp>(
				(client) => ()
					=> client.GetLevelsByBuilding(parameters));
		}

		/// <inheritdoc />
		public DeleteLevelResp DeleteLevel(DeleteLevelParams parameters)
		{
			return CallWithRetry<DeleteLevelResp>(
				(client) => ()
					=> client.DeleteLevel(parameters));
		}

		/// <inheritdoc />
		public DeleteLevelsResp DeleteLevels(DeleteLevelsParams parameters)
		{
			return CallWithRetry<DeleteLevelsResp>(
				(client) => ()
					=> client.DeleteLevels(parameters));
		}

		/// <inheritdoc />
		public ReorderLevelsResp ReorderLevels(ReorderLevelsParams parameters)
		{
			// Forwards the caller's ReorderLevelsParams without examining it.
			return CallWithRetry<ReorderLevelsResp>(
				(client) => ()
					=> client.ReorderLevels(parameters));
		}

		/// <inheritdoc />
		public GetLayersByLevelResp GetLayersByLevel(GetLayersByLevelParams parameters)
		{
			// Each of the seventeen async methods above has exactly one synchronous counterpart in
			// this group.
			return CallWithRetry<GetLayersByLevelResp>(
				(client) => ()
					=> client.GetLayersByLevel(parameters));
		}
	}
}
