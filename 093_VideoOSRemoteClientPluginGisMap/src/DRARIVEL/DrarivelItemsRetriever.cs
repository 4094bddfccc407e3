/*
 * Fetches the DRARIVEL items for the current map view from the model's client and hands them to
 * the layer. UpdateItems asks the update strategy whether a refetch is needed. If so, it builds a
 * request from the strategy's extent, scale and buildings and stores it in a single pending slot,
 * replacing any request already waiting there. A consumer task on the model's task scheduler takes
 * that request, awaits the call, and turns positioned results into map items. It raises
 * DrarivelItemsReady, passes the items to the layer, and repeats until the slot is empty.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using ThinkGeo.Core;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Building;
using VideoOS.GisMapSharedData.DataContracts.Drarivel;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers;

namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    internal class DrarivelItemsRetriever
    {
        private readonly DrarivelItemsMapLayer _drarivelItemsMapLayer;
        private readonly IDrarivelItemsUpdateStrategy _updateDecisionService;
        private readonly double _minimumScaleToCluster;
        private readonly int _clusterLevelOffset;
        /// <summary>
        /// True from the moment a consumer takes the pending request until its results are handled;
        /// it is read and written only under _queuedRequestLock.
        /// </summary>
        private bool _requestOngoing;
        private readonly object _queuedRequestLock = new object();
        /// <summary>
        /// Single pending slot that holds only the newest request: if three updates arrive while
        /// one call is in flight, only the third is sent after it.
        /// </summary>
        private GetDrarivelItemsByKindAndAreaParams _queuedRequest;

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        internal event EventHandler<DrarivelMapItemArgs> DrarivelItemsReady = (a, b) => { };

        public DrarivelItemsRetriever(DrarivelItemsMapLayer drarivelItemsMapLayer, IDrarivelItemsUpdateStrategy updateDecisionService, double minimumScaleToCluster, int clusterLevelOffset)
        {
            _drarivelItemsMapLayer = drarivelItemsMapLayer;
            _updateDecisionService = updateDecisionService;
            _clusterLevelOffset = clusterLevelOffset;
            _minimumScaleToCluster = minimumScaleToCluster;            
        }

        internal void UpdateItems(OverlayRefreshType overlayRefreshType)
        {
             if (_updateDecisionService.IsUpdateNeeded(overlayRefreshType))
            {
                QueueRequest();
            }
        }

        /// <summary>
        /// Does not queue a request itself; a request is only sent on a later UpdateItems call that
        /// the strategy approves.
        /// </summary>
        internal void ForceUpdate()
        {
            _updateDecisionService.ForceUpdate();
        }

        private void QueueRequest()
        {
            var buildings = CreateBuildingsData();
            
            lock (_queuedRequestLock)
            {
                _queuedRequest = new GetDrarivelItemsByKindAndAreaParams
                {
                    Kind = _drarivelItemsMapLayer.Id,
                    Area = _updateDecisionService.Extent,
                    ClusteringThreshold = _updateDecisionService.Scale,
                    MinimumScaleToCluster = _minimumScaleToCluster,
                    ClusterLevelOffset = _clusterLevelOffset,
                    BuildingsInExtent = buildings
                };

                // A running consumer re-reads the slot when it finishes, so this request is picked
                // up without starting another task.
                if (_requestOngoing)
                {
                    return;
                }
            }

            ConsumeQueue();
        }

        private BuildingWithActiveLevelData[] CreateBuildingsData()
        {
            if (!_updateDecisionService.IsBuildingLayerVisible)
            {
                // With the building layer hidden, the request carries an empty array rather than
                // null.
                return new BuildingWithActiveLevelData[0];
            }
            
            return _updateDecisionService.BuildingsInExtent.Select(pair => new BuildingWithActiveLevelData
            {
                Id = pair.Key,
                ActiveLevelId = pair.Value ?? Guid.Empty
            }).ToArray();
        }

        private void ConsumeQueue()
        {
            // The consumer starts on the model's task scheduler instead of the caller's thread.
            Task.Factory.StartNew(async () =>
            {
                await ConsumeQueuedRequest();
            }, System.Threading.CancellationToken.None, TaskCreationOptions.None, _drarivelItemsMapLayer.Model.TaskScheduler);
        }

        private async Task ConsumeQueuedRequest()
        {
            GetDrarivelItemsByKindAndAreaParams requestParameter;
            lock (_queuedRequestLock)
            {
                // An empty slot ends the draining chain, leaving _requestOngoing false.
                if (_queuedRequest == null)
                {
                    return;
                }

                _requestOngoing = true;
                requestParameter = _queuedRequest;
                _queuedRequest = null;
            }

            GetDrarivelItemsByKindAndAreaResp response = null;

            try
            {
                response = await _drarivelItemsMapLayer.Model.DrarivelClient.GetDrarivelItemsByKindAndAreaAsync(requestParameter);
            }
            catch (Exception ex)
            {
                // A failed call leaves response null, so nothing is loaded, but the flag is still
                // cleared and the chain continues.
                _drarivelItemsMapLayer.Model.Logger.LogError("GetDrarivelItemsByKindAndArea call failed with exception message: {Message}", (ex.InnerException ?? ex).Message);
            }

            try
            {
                if (response != null)
                {
                    // Items without a position are dropped; each map item keeps the item's
                    // ClusterCount.
                    var data = response.Items
                                        .Where(item => item.Position != null)
                                        .Select(item =>
                                        {
                                            var mapItem = new DrarivelMapItem(_drarivelItemsMapLayer, item.Id, item.ClusterCount);
                                            mapItem.Load(item, _drarivelItemsMapLayer.Model.UiContext);

                                            return mapItem;
                                        }).ToArray();

                    // Subscribers get the items before the layer's loaded items are updated.
                    OnNewDrarivelOverlayItemsReady(data);

                    await _drarivelItemsMapLayer.LoadedItemsChangedAsync(data);
                }
            }
            catch (Exception ex)
            {
                // A failure while loading the items is logged; the ongoing flag is still cleared
                // below so the queue keeps draining.
                _drarivelItemsMapLayer.Model.Logger.LogError("Loading DRARIVEL items failed with exception message: {Message}", (ex.InnerException ?? ex).Message);
            }

            lock (_queuedRequestLock)
            {
                _requestOngoing = false;
            }

            // Each pass handles the newest queued request, so updates that arrive during a call
            // collapse into one follow-up request.
            await ConsumeQueuedRequest();
        }

        private void OnNewDrarivelOverlayItemsReady(DrarivelMapItem[] drarivelItemData)
        {
            DrarivelItemsReady(this, new DrarivelMapItemArgs { DrarivelMapItems = drarivelItemData });
        }
    }
}
