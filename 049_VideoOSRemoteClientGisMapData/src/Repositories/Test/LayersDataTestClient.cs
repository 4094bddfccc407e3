/*
 * An ILayerClient that answers from the map data returned by Constants.MapsData() instead of
 * storing layers itself. GetLayersByMapAsync looks up a map by id, AddLayersAsync assigns order
 * numbers to the new layers and returns them without adding them to any map, and DeleteLayersAsync
 * echoes the requested ids. The other operations throw NotSupportedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Layer;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Layer;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test;

/// <summary>
/// Client for accessing layer properties with test datasets
/// </summary>
[ExcludeFromCodeCoverage]
public class LayersDataTestClient : ILayerClient
{
    #region ILayerClient Implementation

    /// <inheritdoc />
    public void Dispose()
    {
    }

    /// <inheritdoc />
    public Task<GetLayersByMapResp> GetLayersByMapAsync(GetLayersByMapParams parameters)
    {
        // First throws InvalidOperationException when no map has the requested id; the map's
        // Layers collection is returned as is.
        var layers = Constants.MapsData().First(i => i.Id == parameters.Key.Id).Layers;
        // Wraps the result in an already completed task.
        return Task.FromResult(new GetLayersByMapResp() { Layers = layers });
    }

    /// <inheritdoc />
    public Task<GetLayerResp> GetLayerAsync(GetLayerParams parameters)
    {
        // Single-layer lookup throws; only GetLayersByMapAsync is served.
        throw new NotSupportedException();
    }
    
    /// <inheritdoc />
    public GetLayersByMapResp GetLayersByMap(GetLayersByMapParams parameters)
    {
        // The synchronous form of GetLayersByMapAsync throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public GetLayerResp GetLayer(GetLayerParams parameters)
    {
        // Synchronous single-layer lookup throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public AddLayerResp AddLayer(AddLayerParams parameters)
    {
        // Single-layer add throws in the sync form.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<AddLayerResp> AddLayerAsync(AddLayerParams parameters)
    {
        // Single-layer add throws in the async form; AddLayersAsync is the usable path.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public AddLayersResp AddLayers(AddLayersParams parameters)
    {
        // Synchronous batch add throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<AddLayersResp> AddLayersAsync(AddLayersParams parameters)
    {
        // Each key is cast to MapLayerBrowseData, and the loop below writes Order on these
        // objects.
        var addedLayers = parameters.Keys.Select(k => (MapLayerBrowseData)k).ToArray();
        // Only the first key's MapId selects the map; empty Keys or an unknown map id makes First
        // throw InvalidOperationException.
        var existingLayers = Constants.MapsData().First(m => m.Id == parameters.Keys.First().MapId).Layers;
        // The starting number is the count of existing layers with nonzero Order, with a minimum
        // of 1: orders {0,1,2} give 2, and a map with no ordered layers gives 1.
        int maxOrder = Math.Max(existingLayers.Count(i => i.Order != 0), 1);
        foreach (var added in addedLayers)
        {
            // Layers sent with Order 0 keep 0; every other layer gets the next number in input
            // order, whatever value it came with, e.g. orders [5,0,7] with a start of 2 become
            // [2,0,3].
            added.Order = (added.Order != 0) ? maxOrder++ : 0;
        }
        // The added layers are only returned, not added to the map's Layers, so a later
        // GetLayersByMapAsync does not list them.
        return Task.FromResult(new AddLayersResp() { AddedLayers = addedLayers });
    }

    /// <inheritdoc />
    public UpdateLayerResp UpdateLayer(UpdateLayerParams parameters)
    {
        // Update throws in the sync form.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<UpdateLayerResp> UpdateLayerAsync(UpdateLayerParams parameters)
    {
        // Update throws in the async form.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public DeleteLayerResp DeleteLayer(DeleteLayerParams parameters)
    {
        // Single-layer delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<DeleteLayerResp> DeleteLayerAsync(DeleteLayerParams parameters)
    {
        // Async single-layer delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public DeleteLayersResp DeleteLayers(DeleteLayersParams parameters)
    {
        // Synchronous batch delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<DeleteLayersResp> DeleteLayersAsync(DeleteLayersParams parameters)
    {
        // Returns the requested ids as deleted without checking that they exist and without
        // removing anything.
        return Task.FromResult(new DeleteLayersResp() { Ids = parameters.Keys });
    }

    /// <inheritdoc />
    public ReorderLayersResp ReorderLayers(ReorderLayersParams parameters)
    {
        // Reordering throws in the sync form.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<ReorderLayersResp> ReorderLayersAsync(ReorderLayersParams parameters)
    {
        // Reordering throws in the async form as well.
        throw new NotSupportedException();
    }

    #endregion  
}
