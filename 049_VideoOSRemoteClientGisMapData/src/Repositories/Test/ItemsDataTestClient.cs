/*
 * An in-memory IItemClient that serves a fixed set of map items grouped by layer id. The
 * constructor seeds six layers: cameras, view zones linked to those cameras through DependsOnId,
 * inputs, outputs, microphones and access control units. GetItemsByLayer and its async wrapper
 * read the per-layer lists through GetMapItemsFor, and AddItems appends to the same lists, so
 * items added are returned by later reads on the same instance. GetItemAsync returns an empty
 * response and the remaining operations throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.GisMapCommunication.Item;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.RemoteClient.GisMapData.Repositories.MapData;

namespace VideoOS.RemoteClient.GisMapData.Repositories.Test;

/// <summary>
/// Client to handle map items with test datasets.
/// </summary>
[ExcludeFromCodeCoverage]
public class ItemsDataTestClient : IItemClient
{
    #region Private fields

    /// <summary>
    /// Maps a layer id to its mutable item list; GetMapItemsFor hands out the stored list itself,
    /// so AddItems changes it in place, while GetItemsByLayer copies it to an array.
    /// </summary>
    private Dictionary<Guid, List<MapItemData>> _itemsByLayer;

    #endregion

    #region Constructor
    /// <summary>
    /// Constructor of this class
    /// </summary>
    public ItemsDataTestClient()
    {
        // Seed data: positions are plain X/Y doubles, and view zone angles are written in degrees
        // and converted to radians, e.g. 80d * Math.PI / 180 ≈ 1.396.
        _itemsByLayer = new Dictionary<Guid, List<MapItemData>>
        {
            { // Layer Cameras on Map 1: First camera layer
                Constants._layerId1_2,
                new List<MapItemData>
                {
                    new CameraMapItemData
                    {
                        // Each camera uses the same Guid for Id and DeviceId, as do the input,
                        // output and microphone items; Camera East is the only camera given no
                        // IconId.
                        Id = Constants._camId1,
                        Name = "Camera North",
                        Note = "Camera located at North (red)",
                        Position = new Position
                        {
                            X = 12.37968819234730d,
                            Y = 55.65427887966120d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._camId1
                    },
                    new CameraMapItemData
                    {
                        Id = Constants._camId2,
                        Name = "Camera Center",
                        Note = "Camera located at Center (green)",
                        Position = new Position
                        {
                            X = 12.37768819233330d,
                            Y = 55.65727887965120d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._camId2
                    },
                    new CameraMapItemData
                    {
                        Id = Constants._camId3,
                        Name = "Camera South",
                        Note = "Camera located at South (blue)",
                        Position = new Position
                        {
                            X = 12.37868819233390d,
                            Y = 55.65927887965180d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._camId3
                    },
                    new CameraMapItemData
                    {
                        Id = Constants._camId4,
                        Name = "Camera East",
                        Note = "Camera located at East (no image)",
                        Position = new Position
                        {
                            X = 12.39868819355000d,
                            Y = 55.65727880965250d,
                        },
                        DeviceId = Constants._camId4
                    },
                }
            },
            { // Layer View Zones on Map 1: First view zone layer
                Constants._layerId1_3,
                new List<MapItemData>
                {
                    new ViewZoneMapItemData
                    {
                        // View zones have no Position of their own and each points to exactly one
                        // camera through DependsOnId, e.g. FieldOfView 50° gives about 0.873
                        // radians and ViewDirection 20° about 0.349 radians.
                        Id = Constants._cam1_viewZone1,
                        Name = "",
                        Note = "View zone 1:1",
                        FieldOfView = 80d * Math.PI / 180,
                        ViewDirection = 10d * Math.PI / 180,
                        DependsOnId = Constants._camId1,
                        ViewDepth = 100,
                    },
                    new ViewZoneMapItemData
                    {
                        Id = Constants._cam2_viewZone1,
                        Name = "",
                        Note = "View zone 2:1",
                        FieldOfView = 50d * Math.PI / 180,
                        ViewDirection = 20d * Math.PI / 180,
                        DependsOnId = Constants._camId2,
                        ViewDepth = 80,
                    },
                    new ViewZoneMapItemData
                    {
                        Id = Constants._cam3_viewZone1,
                        Name = "",
                        Note = "View zone 3:1",
                        FieldOfView = 120d * Math.PI / 180,
                        ViewDirection = 45d * Math.PI / 180,
                        DependsOnId = Constants._camId3,
                        ViewDepth = 100,
                    },
                    new ViewZoneMapItemData
                    {
                        Id = Constants._cam4_viewZone1,
                        Name = "",
                        Note = "View zone 4:1",
                        FieldOfView = 60d * Math.PI / 180,
                        ViewDirection = 170d * Math.PI / 180,
                        DependsOnId = Constants._camId4,
                        ViewDepth = 70,
                    }
                }
            },
            { // Layer I/O on Map 1: First input/output layer
                Constants._layerId1_5,
                new List<MapItemData>{
                    new InputMapItemData
                    {
                        // Input positions differ from the matching camera positions only in the
                        // last given decimal (…4730 vs …4740), so they sit at nearly the same
                        // spot.
                        Id = Constants._inputId1,
                        Name = "Input North",
                        Note = "Input located at North (red)",
                        Position = new Position
                        {
                            X = 12.37968819234740d,
                            Y = 55.65427887966130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._inputId1
                    },
                    new InputMapItemData
                    {
                        Id = Constants._inputId2,
                        Name = "Input Center",
                        Note = "Input located at Center (green)",
                        Position = new Position
                        {
                            X = 12.37768819233340d,
                            Y = 55.65727887965130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._inputId2
                    },
                }
            },
            { // Layer  Output on Map 1: First output layer
                Constants._layerId1_7,
                new List<MapItemData>{
                    new OutputMapItemData
                    {
                        // Outputs reuse exactly the same coordinates as the inputs with the same
                        // North/Center names.
                        Id = Constants._outputId1,
                        Name = "Output North",
                        Note = "Output located at North (red)",
                        Position = new Position
                        {
                            X = 12.37968819234740d,
                            Y = 55.65427887966130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._outputId1
                    },
                    new OutputMapItemData
                    {
                        Id = Constants._outputId2,
                        Name = "Output Center",
                        Note = "Output located at Center (green)",
                        Position = new Position
                        {
                            X = 12.37768819233340d,
                            Y = 55.65727887965130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._outputId2
                    },
                }
            },

            { // Layer Microphone on Map 1: First microphone layer
                Constants._layerId1_6,
                new List<MapItemData>{
                    new MicrophoneMapItemData
                    {
                        // Microphones again use the input coordinates, so inputs, outputs and
                        // microphones of the same name overlap on the map.
                        Id = Constants._microphoneId1,
                        Name = "Microphone North",
                        Note = "Microphone located at North (red)",
                        Position = new Position
                        {
                            X = 12.37968819234740d,
                            Y = 55.65427887966130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._microphoneId1
                    },
                    new MicrophoneMapItemData
                    {
                        Id = Constants._microphoneId2,
                        Name = "Microphone Center",
                        Note = "Microphone located at Center (green)",
                        Position = new Position
                        {
                            X = 12.37768819233340d,
                            Y = 55.65727887965130d,
                        },
                        IconId = Constants._deviceIconId,
                        DeviceId = Constants._microphoneId2
                    },
                }
            },
            { // Layer AC unit
                Constants._layerId1_8,
                new List<MapItemData>{
                    new AccessControlUnitMapItemData
                    {
                        // Access control items carry ACUnitId and ACSystemId instead of DeviceId
                        // and IconId, share one system id, and lie far from the other items; the
                        // second has a negative Y.
                        Id = Constants._acUnitId1,
                        Name = "Door 1",
                        Note = "Door with location",
                        Position = new Position
                        {
                            X = 40.10077127377630d,
                            Y = 8.93770636539025d,
                        },
                        ACUnitId = Constants._acUnitId1,
                        ACSystemId = Constants._acSystemId,
                    },
                    new AccessControlUnitMapItemData
                    {
                        Id = Constants._acUnitId2,
                        Name = "Door 2 (in)",
                        Note = "Access point with location",
                        Position = new Position
                        {
                            X = 21.63971232760050d,
                            Y = -38.68985037680610d,
                        },
                        ACUnitId = Constants._acUnitId2,
                        ACSystemId = Constants._acSystemId,
                    },
                }
            },
        };
    }
    #endregion

    #region Implemented methods IClientBase
    /// <inheritdoc />
    public void Dispose() { }

    #endregion

    #region IItemClient

    /// <inheritdoc />
    public Task<DeleteItemsResp> DeleteItemsAsync(DeleteItemsParams parameters)
    {
        // Deletion throws in both the sync and async forms, so the seeded lists can only grow
        // through AddItems.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public AddItemResp AddItem(AddItemParams parameters)
    {
        // Single-item add throws; only the synchronous batch AddItems stores anything.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<AddItemResp> AddItemAsync(AddItemParams parameters)
    {
        // The async single-item add throws as well.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public AddItemsResp AddItems(AddItemsParams parameters)
    {
        // Each key is itself a map item whose LayerId picks the target list; an unknown layer gets
        // a new list, and no Id check is made, so adding the same item twice stores it twice.
        foreach (var key in parameters.Keys) //For all objects to add
        {
            //Find the correct layer
            var item = GetMapItemsFor(key.LayerId);
            //Add item
            item.Add(key);
        }

        // The response is returned with no fields set, so callers get no per-item result.
        return new AddItemsResp();
    }

    /// <inheritdoc />
    public Task<AddItemsResp> AddItemsAsync(AddItemsParams parameters)
    {
        // Only the synchronous AddItems is served; its async form throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public GetItemResp GetItem(GetItemParams parameters)
    {
        // Synchronous single-item lookup throws; GetItemAsync is the usable form.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<GetItemResp> GetItemAsync(GetItemParams parameters)
    {
        // Returns a completed task whose Item is null for every id, including ids present in the
        // seed data.
        return Task.FromResult(new GetItemResp { Item = null });
    }

    /// <inheritdoc />
    public GetItemsByLayerResp GetItemsByLayer(GetItemsByLayerParams parameters)
    {
        // Builds the response from the layer's current list.
        GetItemsByLayerResp resp = new GetItemsByLayerResp();
        // An unknown layer id is not an error: GetMapItemsFor stores a new empty list for it and
        // the result is an empty array. ToArray copies the list, so later AddItems calls do not
        // change this array, but the item objects are shared references with the stored ones.
        resp.Items = GetMapItemsFor(parameters.Key.Id).ToArray();
        // The response holds only Items; no other fields are set here.
        return resp;
    }

    /// <inheritdoc />
    public DeleteItemResp DeleteItem(DeleteItemParams parameters)
    {
        // Single-item delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public DeleteItemsResp DeleteItems(DeleteItemsParams parameters)
    {
        // Batch delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public async Task<GetItemsByLayerResp> GetItemsByLayerAsync(GetItemsByLayerParams parameters)
    {
        // Runs the synchronous lookup on the calling thread and awaits an already completed task,
        // so it has the same side effect of registering an unknown layer id.
        return await Task.FromResult(GetItemsByLayer(parameters));
    }

    /// <inheritdoc />
    public Task<DeleteItemResp> DeleteItemAsync(DeleteItemParams parameters)
    {
        // Async single-item delete throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public UpdateItemResp UpdateItem(UpdateItemParams parameters)
    {
        // Updates are not available in any form, so seeded items keep their values except through
        // shared references handed out by reads.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<UpdateItemResp> UpdateItemAsync(UpdateItemParams parameters)
    {
        // Async single-item update throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public UpdateItemsResp UpdateItems(UpdateItemsParams parameters)
    {
        // Batch update throws.
        throw new NotSupportedException();
    }

    /// <inheritdoc />
    public Task<UpdateItemsResp> UpdateItemsAsync(UpdateItemsParams parameters)
    {
        // Async batch update throws.
        throw new NotSupportedException();
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Get-or-create lookup shared by reads and AddItems, returning the live list stored in the
    /// dictionary rather than a copy.
    /// </summary>
    private List<MapItemData> GetMapItemsFor(Guid layerId)
    {
        //Find the correct layer
        if (!_itemsByLayer.ContainsKey(layerId))
        {
            // Reads add dictionary entries too: each new layer id queried leaves an empty list
            // behind.
            _itemsByLayer.Add(layerId, new List<MapItemData>());
        }

        // After the check above the key is always present, so this indexer cannot throw
        // KeyNotFoundException.
        return _itemsByLayer[layerId];
    }

    #endregion
}
