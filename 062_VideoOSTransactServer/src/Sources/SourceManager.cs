/*
 * Keeps the set of running transaction sources in step with the configured, licensed source items.
 * UpdateSources rebuilds the id-to-source map under _sourcesLock. A licensed item keeps its
 * existing source, which is reconfigured, or gets a new one built from the matching connector, and
 * any source not carried over is closed. The rebuild reruns on configuration changes, on license
 * updates and when a one-shot timer fires just after the next license expiration, so a source
 * stops once its license lapses. The other methods look up a source by id under the lock and call
 * it outside the lock; Close shuts everything down and blocks further rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Transact.Connector;
using VideoOS.Transact.Common;
using VideoOS.Transact.Common.Configuration;
using VideoOS.Transact.Server.Database;
using VideoOS.Transact.Server.Logging;
using VideoOS.Transact.Server.DRARIVEL;
using Timer = System.Timers.Timer;

namespace VideoOS.Transact.Server.Sources
{
    class SourceManager
    {
        /// <summary>
        /// One definition-item manager is shared by every source this manager creates.
        /// </summary>
        private readonly TransactDefinitionItemManager _definitionItemManager = new TransactDefinitionItemManagerServer();
        /// <summary>
        /// Replaced as a whole by each rebuild and edited in place only by DeleteSourceAsync; every
        /// read and write happens under _sourcesLock.
        /// </summary>
        private Dictionary<Guid, TransactionSource> _transactionSources = new Dictionary<Guid, TransactionSource>();
        private readonly object _sourcesLock = new object();
        /// <summary>
        /// Guards _updateSourcesTimer on its own, so the timer can be stopped or re-armed without
        /// holding the sources lock.
        /// </summary>
        private readonly object _timerLock = new object();
        private readonly ILog _log;
        private readonly TransactSourceItemManager _itemManager;
        private TransactEnvironment _transactEnvironment;
        private IDatabaseManager _databaseManager;
        private Timer _updateSourcesTimer;
        /// <summary>
        /// Set by Close under _sourcesLock. Any later UpdateSources call, such as one from a timer
        /// elapse already in progress, then returns without creating sources.
        /// </summary>
        private bool _isClosed;

        internal SourceManager(ILog log, TransactSourceItemManager itemManager)
        {
            _log = log;
            _itemManager = itemManager;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification="Disposed on close")]
        internal void Init(TransactEnvironment transactEnvironment, IDatabaseManager databaseManager)
        {
            _transactEnvironment = transactEnvironment;
            _databaseManager = databaseManager;
            // With AutoReset false, each arming gives a single elapse, and
            // UpdateSourcesAndResetTimer re-arms the timer after each run. Init itself calls only
            // UpdateSources, so the timer is first armed by a license update event.
            _updateSourcesTimer = new Timer { AutoReset = false };
            _updateSourcesTimer.Elapsed += _updateSourcesTimer_Elapsed;
            _itemManager.LicenseManager.LicenseUpdated += LicenseManager_LicenseUpdated;
            UpdateSources();
        }
            
        internal void Close()
        {
            lock(_sourcesLock)
            {
                // The sources are closed, the map is cleared and _isClosed is set inside one lock,
                // so no rebuild can interleave with shutdown.
                foreach(var src in _transactionSources.Values)
                {
                    src.Close();
                }
                _transactionSources.Clear();

                _isClosed = true;
            }            
            // A handler already running at this point still finds the timer null under _timerLock
            // below, and so skips arming it.
            _itemManager.LicenseManager.LicenseUpdated -= LicenseManager_LicenseUpdated;

            lock(_timerLock)
            {
                if (_updateSourcesTimer != null)
                {
                    _updateSourcesTimer.Elapsed -= _updateSourcesTimer_Elapsed;
                    _updateSourcesTimer.Stop();
                    _updateSourcesTimer.Dispose();
                    _updateSourcesTimer = null;
                }
            }            
            _transactEnvironment = null;
        }

        internal void ConfigurationChanged()
        {
            UpdateSources();
        }

        internal void TransactionDefinitionChanged()
        {
            lock(_sourcesLock)
            {
                foreach(var src in _transactionSources.Values)
                {
                    // Each source re-reads its definition. These calls run under _sourcesLock,
                    // which keeps the map stable while it is iterated.
                    src.UpdateTransactionDefinitionItem();
                }
            }
        }

        internal bool StartInterceptDataOnSource(Guid sourceId)
        {
            TransactionSource srcobj;
            lock(_sourcesLock)
            {
                // The source is fetched under the lock but called outside it, so a slow connector
                // call does not hold up rebuilds. The two methods below follow the same pattern.
                if (!_transactionSources.TryGetValue(sourceId, out srcobj))
                return false;                
            }
            return srcobj.StartInterception();
        }

        internal byte[] GetInterceptedDataFromSource(Guid sourceId)
        {
            TransactionSource srcobj;
            lock(_sourcesLock)
            {
                // Returns null for an unknown id. Callers can tell this apart from the empty array
                // a source returns when it has nothing queued.
                if (!_transactionSources.TryGetValue(sourceId, out srcobj))
                return null;
            }
            return srcobj.GetInterceptedData();
        }
        
        internal void StopInterceptDataOnSource(Guid sourceId)
        {
            TransactionSource srcobj;
            lock(_sourcesLock)
            {
                if (!_transactionSources.TryGetValue(sourceId, out srcobj))
                return;
            }
            srcobj.StopInterception();
        }

        internal async Task DeleteSourceAsync(Guid sourceId)
        {
            TransactionSource srcobj;
            lock(_sourcesLock)
            {
                if (!_transactionSources.TryGetValue(sourceId, out srcobj))
                    return;
            }
            // Delete is awaited outside the lock, and the entry is removed only afterwards, so the
            // source can still be found by id while it is being deleted.
            await srcobj.Delete();
            lock(_sourcesLock)
            {
                _transactionSources.Remove(sourceId);
            }
        }

        internal TransactionSource GetSource(Guid sourceId)
        {
            TransactionSource srcobj;
            lock (_sourcesLock)
            {
                _transactionSources.TryGetValue(sourceId, out srcobj);
            }
            return srcobj;
        }

        private void UpdateSourcesAndResetTimer()
        {
            // now is read before the rebuild and passed to the license query; the wait below uses
            // a fresh clock reading taken after it.
            var now = DateTime.UtcNow;
            UpdateSources();
            var nextLicenseExpiration = _itemManager.LicenseManager.NextLicenseExpiration(now);
            
            // MaxValue means there is no upcoming expiration, so the timer is left stopped.
            if (nextLicenseExpiration != DateTime.MaxValue)
            {
                // wait with the timer to have elapsed events by the time license expires
                var timeUntilNextExpiration = nextLicenseExpiration - DateTime.UtcNow;
                if (timeUntilNextExpiration >= TimeSpan.Zero)
                {
                    lock (_timerLock)
                    {
                        if (_updateSourcesTimer != null)
                        {
                            // Adding one millisecond makes the elapse land just after the license
                            // has lapsed. Timer.Interval cannot exceed int.MaxValue (about 24.8
                            // days), so a longer wait is capped, and that elapse simply rebuilds
                            // and re-arms. Example: an expiry 90 s away gives an interval of 90001
                            // ms.
                            _updateSourcesTimer.Interval = Math.Min(int.MaxValue, timeUntilNextExpiration.TotalMilliseconds + 1);
                            _updateSourcesTimer.Start();
                        }
                    }
                }
                else
                {
                    // An expiration that is already past triggers another rebuild and check at
                    // once, instead of arming the timer.
                    UpdateSourcesAndResetTimer();
                }               
            }            
        }

        private void _updateSourcesTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateSourcesAndResetTimer();
        }

        private void LicenseManager_LicenseUpdated(object sender, EventArgs e)
        {
            lock (_timerLock)
            {                
                // Stopping first drops an elapse armed for the old license state before the timer
                // is re-armed from the new one.
                _updateSourcesTimer?.Stop();
            }

            UpdateSourcesAndResetTimer();
        }

        private void UpdateSources()
        {
            lock(_sourcesLock)
            {
                if (_isClosed)
                    return;

                var newTransactionSources = new Dictionary<Guid, TransactionSource>();
                foreach (var sourceItem in _itemManager.GetItems().Cast<TransactSourceItem>())
                {
                    // Every item, licensed or not, has its expired flag written, so an unlicensed
                    // item is marked in the database even though no source runs for it.
                    _databaseManager.SetSourceExpired(sourceItem.FQID.ObjectId, !sourceItem.IsLicensed);
                    if (sourceItem.IsLicensed)
                    {
                        // Each carried-over entry is removed from the old map. Whatever remains
                        // there after the loop belongs to items that are gone or no longer
                        // licensed, and those sources are closed below.
                        if (_transactionSources.Keys.Contains(sourceItem.FQID.ObjectId))
                        {
                            var source = _transactionSources[sourceItem.FQID.ObjectId];
                            // Add throws ArgumentException if two items share an ObjectId.
                            newTransactionSources.Add(sourceItem.FQID.ObjectId, source);
                            _transactionSources.Remove(sourceItem.FQID.ObjectId);
                            source.ConfigurationChanged(sourceItem);
                        }
                        else
                        {
                            // A new source needs a connector whose Id equals the item's connector
                            // id. Without one, the item is logged and skipped, and it is tried
                            // again on the next rebuild.
                            var conenctorDefinition = _transactEnvironment.TransactConnectors.FirstOrDefault(def => def.Id == sourceItem.TransactConnectorId);
                            if (conenctorDefinition != null)
                            {
                                var source = new TransactionSource(sourceItem, conenctorDefinition, _definitionItemManager, _databaseManager, _log);
                                // Init returns at its first await, so the source is stored here
                                // while its database setup may still be running.
                                source.Init();
                                newTransactionSources.Add(sourceItem.FQID.ObjectId, source);
                                _log.Info(this, string.Format(CultureInfo.InvariantCulture, "Transaction source {0} loaded", sourceItem.Name));
                            }
                            else
                            {
                                _log.Error(this, string.Format(CultureInfo.InvariantCulture, "Unknown connector configured for source {0} - source will not be created", sourceItem.Name));
                            }
                        }
                    }
                }

                foreach (var src in _transactionSources.Values)
                {
                    src.Close();
                }
                _transactionSources = newTransactionSources;
            }
        }
    }
}
