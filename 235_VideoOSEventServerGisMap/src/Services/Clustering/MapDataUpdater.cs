/*
 * Keeps the in-memory item clustering and building indexes in step with configuration changes.
 * Init stores the shared reader-writer lock and its timeout, subscribes to item-changed messages
 * for the given kinds, and attaches six building and level event handlers; Close undoes these.
 * Handlers use the lock stored by Init, so Init must run first. Each handler makes its index
 * changes inside a write lock, then logs and rethrows any failure.
 */
using System;
using System.Threading;
using System.Globalization;
using VideoOS.Platform.Messaging;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.BusinessObjects.Events;
using VideoOS.EventServer.GisMap.BusinessObjects.Buildings;
using VideoOS.EventServer.GisMap.BusinessObjects.Indexer;

namespace VideoOS.EventServer.GisMap.Services.Clustering {

    public sealed class MapDataUpdater : IMapDataUpdater {
        /// <summary>
        /// These are the action codes carried in the message data; GetOutcomeAction also returns
        /// -1, meaning ignore.
        /// </summary>
        private const int AddAction = 0;
        private const int UpdateAction = 1;
        private const int DeleteAction = 2;

        private readonly IServiceContainer _services;
        private ReaderWriterLock _serviceLock;
        private int _lockWriteTimeout;
        /// <summary>
        /// Holds the handle returned by RegisterReceiver so Close can unregister it; it is null
        /// when nothing is registered.
        /// </summary>
        private object _itemChangedEvent;

        public MapDataUpdater(IServiceContainer services) {
            _services = services;
        }

        public void Init(
            System.Collections.Generic.ISet<Guid> gisMapKinds,
            ReaderWriterLock serviceLock,
            int lockWriteTimeout
        ) {
            _serviceLock = serviceLock;
            _lockWriteTimeout = lockWriteTimeout;
            // The filter passes only item-changed messages whose related FQID has one of the given
            // kinds.
            _itemChangedEvent = _services.EnvironmentManager.RegisterReceiver(HandleItemChanged,
                new MapItemChangedMessageFilter(gisMapKinds)
            );

            _services.EventBus.OnBuildingOutlinesUpdated += HandleBuildingOutlinesUpdated;
            _services.EventBus.OnBuildingsAdded          += HandleBuildingsAdded;
            _services.EventBus.OnBuildingsDeleted        += HandleBuildingsDeleted;
            _services.EventBus.OnLevelsUpdated           += HandleLevelsUpdated;
            _services.EventBus.OnLevelsAdded             += HandleLevelsAdded;
            _services.EventBus.OnLevelsDeleted           += HandleLevelsDeleted;
        }

        public void Close() {
            _serviceLock = null;
            // The null check lets Close run a second time without unregistering twice.
            if (_itemChangedEvent != null) {
                _services.EnvironmentManager.UnRegisterReceiver(_itemChangedEvent);
                _itemChangedEvent = null;
            }
            _services.EventBus.OnBuildingOutlinesUpdated -= HandleBuildingOutlinesUpdated;
            _services.EventBus.OnBuildingsAdded          -= HandleBuildingsAdded;
            _services.EventBus.OnBuildingsDeleted        -= HandleBuildingsDeleted;
            _services.EventBus.OnLevelsUpdated           -= HandleLevelsUpdated;
            _services.EventBus.OnLevelsAdded             -= HandleLevelsAdded;
            _services.EventBus.OnLevelsDeleted           -= HandleLevelsDeleted;
        }

        private object HandleItemChanged(Message message, VideoOS.Platform.FQID destination, VideoOS.Platform.FQID sender) {
            VideoOS.Platform.FQID id;
            int outcomeAction;
            IMapItem item;
            try {
                id = message.RelatedFQID;
                // The message data is unboxed as an int action code; data of another type throws,
                // and the exception is logged and rethrown below.
                var action = (int)message.Data;
                // The item is read from configuration outside the write lock, so the lock is held
                // only for the index update. Deletes read nothing.
                item = GetItemFromConfiguration(id, action);
                outcomeAction = GetOutcomeAction(item, action);
                // A negative outcome means an added item that is not map-enabled, and the message
                // is dropped.
                if (outcomeAction < 0) {
                    return null;
                }
                _serviceLock.DoWrite(_lockWriteTimeout, () => {
                    UpdateItemInIndexer(id, item, outcomeAction);
                });
            } catch (Exception ex) {
                throw HandleException(ex, "Error handling Server.DrarivelItemChangedIndication event");
            }
            return null;
        }

        /// <summary>
        /// Unknown ids are tolerated: an update for an unknown id adds the item, and a delete for
        /// an unknown id does nothing.
        /// </summary>
        private void UpdateItemInIndexer(VideoOS.Platform.FQID id, IMapItem item, int action) {
            var clusteringService = _services.ItemClusteringService;
            if (action == AddAction) {
                clusteringService.Add(item);

            } else if (action == DeleteAction) {
                if (clusteringService.HasItem(id)) {
                    clusteringService.Delete(id);
                }

            } else if (action == UpdateAction) {
                if (!clusteringService.HasItem(id)) {
                    clusteringService.Add(item);
                } else {
                    var itemInIndexer = clusteringService.GetItem(id);
                    itemInIndexer.Name = item.Name;
                    // Only the name is copied onto the indexed object; coordinates change through
                    // Move so the indexes re-place it. Because double.Epsilon is the smallest
                    // positive double, any nonzero difference in either coordinate triggers the
                    // move.
                    if (Math.Abs(itemInIndexer.Longitude - item.Longitude) > double.Epsilon ||
                        Math.Abs(itemInIndexer.Latitude - item.Latitude) > double.Epsilon
                    ) {
                        clusteringService.Move(itemInIndexer, item.Longitude, item.Latitude);
                    }
                }
            } else {
                // Any other code is logged and leaves the indexes unchanged.
                LogError("Unexpected action for message {0}: {1}", "Server.DrarivelItemChangedIndication", action);
            }
        }

        /// <summary>
        /// Deletes return null, since only the id is needed for them.
        /// </summary>
        private IMapItem GetItemFromConfiguration(VideoOS.Platform.FQID id, int action) {
            if (action == DeleteAction) {
                return null;
            }
            return _services.MapItemFactory.Create(id);
        }

        /// <summary>
        /// Maps the incoming action to the index action. Delete stays delete. An add of an item
        /// that is not map-enabled becomes -1, meaning ignore. An update of such an item becomes
        /// delete, so clearing the map flag removes the item. Enabled adds and updates pass
        /// through. For example, action 1 with IsMapEnabled false returns 2.
        /// </summary>
        private static int GetOutcomeAction(IMapItem item, int action) {
            if (action == DeleteAction) {
                return action;
            }
            if (action == AddAction && !item.IsMapEnabled) {
                return -1;
            }
            if (action == UpdateAction && !item.IsMapEnabled) {
                return DeleteAction;
            }
            return action;
        }

        /// <summary>
        /// Each building and level handler passes its event items one by one to the building
        /// indexer through HandleEvent.
        /// </summary>
        private void HandleBuildingOutlinesUpdated(object sender, BuildingEventArgs<IBuilding> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.ChangeBuildingGeography(item.Id, item.Outline);
            });
        }

        private void HandleBuildingsAdded(object sender, BuildingEventArgs<IBuilding> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.AddBuilding(item);
            });
        }

        private void HandleBuildingsDeleted(object sender, BuildingEventArgs<IBuilding> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.RemoveBuilding(item.Id);
            });
        }

        private void HandleLevelsUpdated(object sender, BuildingEventArgs<ILevel> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.UpdateBuildingLevel(item, item.BuildingId);
            });
        }

        private void HandleLevelsAdded(object sender, BuildingEventArgs<ILevel> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.AddBuildingLevel(item, item.BuildingId);
            });
        }

        private void HandleLevelsDeleted(object sender, BuildingEventArgs<ILevel> e) {
            this.HandleEvent(e, item => {
                _services.BuildingItemsIndexer.RemoveBuildingLevel(item.Id, item.BuildingId);
            });
        }

        /// <summary>
        /// Applies the call to every item of the event under a single write lock. An exception
        /// stops the remaining items, but items already handled stay applied; the exception is then
        /// logged and rethrown.
        /// </summary>
        private void HandleEvent<T>(BuildingEventArgs<T> e, Action<T> call) {
            try {
                _serviceLock.DoWrite(_lockWriteTimeout, () => {
                    foreach(var item in e.Items) {
                        call(item);
                    }
                });
            } catch (Exception ex) {
                throw HandleException(ex, "Error handling modification event for " + typeof(T).Name);
            }
        }

        /// <summary>
        /// Formats with the invariant culture, so logged numbers look the same on any locale.
        /// </summary>
        private void LogError(string formattedString, params object[] args) => _services.FileLogger.Error(this, string.Format(CultureInfo.InvariantCulture, formattedString, args));

        /// <summary>
        /// Logs the text, message and stack trace, then returns the same exception so callers can
        /// write throw HandleException(...).
        /// </summary>
        private Exception HandleException(Exception ex, string errorText) {
            LogError("{0}: {1} => {2}", errorText, ex.Message, ex.StackTrace);
            return ex;
        }
    }
}
