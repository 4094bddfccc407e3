/*
 * Polls the server for configuration changes on a background thread and posts a
 * "Server.ConfigurationChangedIndication" message for each changed kind. Init starts the thread,
 * applies an optional interval override and subscribes to DrarivelKindChangedIndication, which
 * pulls the next check forward; Close undoes both and waits for the thread. Each due check builds
 * an index of kinds, from DRARIVELKind last-modified times when Configuration reports support for
 * them or else from DataVersion properties of the config service items. It compares that index
 * with the previous one kept by the loop, refreshes the changed kinds, then sends the messages.
 * The shared _tick field decides when the next check runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Class for checking MeltaLio configuration changes.
    /// Sends a MessageId.Server.ConfigurationChangedIndication message on detected changes.
    /// </summary>
    public class ConfigurationChangedService
    {
        /// <summary>
        /// Plugin id and kind used by BuildIndexViaXml to read the configuration index items.
        /// </summary>
        private static readonly Guid ConfigServiceId = new Guid("7BA35BDA-87DA-4D9B-9403-A1EDAE42DAA8");
        private static readonly Guid ConfigServiceKind = new Guid("E05DDF5B-EB39-41F3-A0EF-420277AB6C39");
        /// <summary>
        /// Kind that SendConfigurationChangedForBuiltInId handles as a license change;
        /// BuildIndexViaDRARIVEL also always adds it as the first entry of its index.
        /// </summary>
        private static readonly Guid LicenseId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        private const string DrarivelKindChangedIndication = "Server.DrarivelKindChangedIndication";
        private bool _stopNow;
        private System.Threading.Thread _thread;
        /// <summary>
        /// DateTime ticks are 100 ns, so 10,000,000 ticks is one second and 60 seconds is
        /// 600,000,000 ticks; the CheckInterval setter keeps this field in step with _seconds.
        /// </summary>
        private long _checkIntervalInTicks = 10000000 * 60 * 1; // 60 seconds
        private long _seconds = 60; // Default 60 seconds
        /// <summary>
        /// Absolute DateTime.Now.Ticks value after which Run performs the next check; written by
        /// Run, the CheckInterval setter and the message handler.
        /// </summary>
        private long _tick;
        private object _msgRef;
        /// <summary>
        /// Created on the first DRARIVEL index build for the master server at that moment and
        /// reused afterwards, so its children cache persists between checks.
        /// </summary>
        private DRARIVELKindFolder drarivelKindFolder;
        /// <summary>
        /// Last data-version sum for which an index was built; it starts at 0 and is only updated
        /// after a build completes.
        /// </summary>
        private int _dataVersionSum;
        /// <summary>
        /// Reset by Init so the first batch of changes after each Init goes through
        /// ShouldNotifyConfigurationChangeFirstTime.
        /// </summary>
        private bool _hasCheckedDrarivelConfigs;

        /// <summary>
        /// Initializes the service. Start the background thead
        /// </summary>
        public void Init()
        {
            _stopNow = false;
            _hasCheckedDrarivelConfigs = false;
            // A second Init while the thread is alive does not start another thread.
            if (_thread == null)
            {
                _thread = new System.Threading.Thread(Run);
                _thread.Name = "DRARIVEL:ConfigurationChangedService";
                _thread.IsBackground = true;
                _thread.Start();
            }

            // User/Developer setting: specific check interval
            if (EnvironmentManager.Instance.EnvironmentOptions.ContainsKey("ConfigurationChangeCheckInterval"))
            {
                string checkInterval = EnvironmentManager.Instance.EnvironmentOptions["ConfigurationChangeCheckInterval"];
                long seconds = 60;
                // An unparsable option leaves the interval unchanged; a parsed value of 3 or less
                // is dropped by the setter. For "120" the interval becomes 1,200,000,000 ticks.
                if (Int64.TryParse(checkInterval, out seconds))
                    CheckInterval = seconds;
            }

            // The returned reference is what Close needs to unregister this handler.
            _msgRef = EnvironmentManager.Instance.RegisterReceiver(DrarivelKindChangedHandler, new MessageIdFilter(DrarivelKindChangedIndication));
        }

        /// <summary>
        /// Closes the service. Stops the background thread
        /// </summary>
        public void Close()
        {
            // Run reads this flag between its 100 ms sleeps, so the Join below waits for at most
            // one sleep plus any check still in progress.
            _stopNow = true;
            if (_msgRef != null)
            {
                if (EnvironmentManager.Instance != null)
                    EnvironmentManager.Instance.UnRegisterReceiver(_msgRef);
                _msgRef = null;
            }

            if (_thread != null)
            {
                _thread.Join();
                _thread = null;
            }
        }

        /// <summary>
        /// Specifies the interval in seconds between check for configuration changes.
        /// Default: 60 seconds.
        /// </summary>
        public long CheckInterval
        {
            get
            {
                return _seconds;
            }
            set
            {
                // Values of 3 seconds or less are ignored without error; an accepted value also
                // pushes the next check one full new interval from now.
                if (value > 3)
                {
                    _seconds = value;
                    _checkIntervalInTicks = 10000000 * _seconds;
                    _tick = DateTime.Now.Ticks + _checkIntervalInTicks;
                }
            }
        }

        private object DrarivelKindChangedHandler(Message message, FQID dest, FQID sender)
        {
            // The message content is ignored; 50,000,000 ticks is 5 seconds. This can also
            // postpone a check that was already due sooner than that.
            _tick = DateTime.Now.Ticks + 10000000 * 5; // to be updated in 5 seconds
            return null;
        }

        #region Background thread
        private void Run()
        {
            try
            {
                // Prepare config index cache
                Dictionary<Guid, long> currentConfig = new Dictionary<Guid, long>();
                Dictionary<Guid, DateTime> dictDateTime = new Dictionary<Guid, DateTime>();
                // The first check only happens after one full interval.
                _tick = DateTime.Now.Ticks + _checkIntervalInTicks;
                while (!_stopNow)
                {
                    ServerId serverId = EnvironmentManager.Instance.MasterSite.ServerId;
                    // While no login is established the check is skipped without moving _tick, so
                    // it runs on the first loop pass after login.
                    if (DateTime.Now.Ticks > _tick && Factory.IsLoginEstablished(serverId))
                    {
                        //Do check
                        try
                        {
                            // The index source is chosen anew on every check, so each path keeps
                            // its own baseline dictionary.
                            if (Configuration.Instance.IsDRARIVELItemSupported)
                            {
                                Dictionary<Guid, DateTime> updatedDictDateTime = CheckForUpdatesViaDRARIVELKind(serverId, dictDateTime);
                                // Null means nothing was reported, so the previous baseline stays
                                // in place.
                                if (updatedDictDateTime != null)
                                    dictDateTime = updatedDictDateTime;
                            }
                            else
                            {
                                Dictionary<Guid, long> updatedDictionary = CheckForUpdatesViaXmlIndex(serverId, currentConfig);
                                if (updatedDictionary != null)
                                    currentConfig = updatedDictionary;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing check is logged and the loop still schedules the next one.
                            EnvironmentManager.Instance.ExceptionHandler("ConfigurationChangedServiceInner", ex);
                        }
                        _tick = DateTime.Now.Ticks + _checkIntervalInTicks;
                    }
                    // Sets the polling granularity: a due check starts within about 100 ms and
                    // Close waits at most that long for an idle thread.
                    System.Threading.Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // An exception escaping the loop ends the thread after logging.
                EnvironmentManager.Instance.ExceptionHandler("ConfigurationChangedService", ex);
            }
            // Clearing the field lets a later Init start a new thread.
            _thread = null;
        }

        /// <summary>
        /// Returns null when no change is found or the new index is empty, which includes the case
        /// where BuildIndexViaDRARIVEL skipped the read because the data-version sum was unchanged.
        /// Removed kinds are never reported here, because CompareConfigsDateTime only looks at keys
        /// of the new index.
        /// </summary>
        private Dictionary<Guid, DateTime> CheckForUpdatesViaDRARIVELKind(ServerId serverId, Dictionary<Guid, DateTime> currentConfigDateTime)
        {
            // Get new config index
            Dictionary<Guid, DateTime> newConfigDateTime = BuildIndexViaDRARIVEL(serverId);

            // Compare configs
            HashSet<FQID> changedDateTimeConfigs = CompareConfigsDateTime(currentConfigDateTime, newConfigDateTime);

            // If changes found, send message to all
            if (!changedDateTimeConfigs.Any() || !newConfigDateTime.Any())
                return null;

            // Refresh happens before sending so that receivers of the indication read the
            // refreshed configuration.
            RefreshConfigurationForDRARIVELKind(changedDateTimeConfigs);

            SendConfigurationChanged(changedDateTimeConfigs);

            return newConfigDateTime;
        }

        /// <summary>
        /// Unlike the DRARIVEL path, the new index is returned even when empty, so removals become the
        /// baseline.
        /// </summary>
        private Dictionary<Guid, long> CheckForUpdatesViaXmlIndex(ServerId serverId, Dictionary<Guid, long> currentConfig)
        {
            // Get new config index
            Dictionary<Guid, long> newConfig = LoadConfigIndex(serverId);

            // Compare configs
            HashSet<FQID> changedConfigs = CompareConfigs(serverId, currentConfig, newConfig);

            // If changes found, send message to all
            if (!changedConfigs.Any() || !newConfig.Any())
                return newConfig;

            // As on the DRARIVEL path, configuration is refreshed before any indication is posted.
            RefreshConfigurationForXmlIndex(changedConfigs);

            SendConfigurationChanged(changedConfigs);

            return newConfig;
        }

        /// <summary>
        /// Sends in passes: each pass posts for kinds whose ancestors are not in the current set
        /// and defers the others to the next pass. Example: {P, C} with C's parent kind P sends P
        /// in pass one and C in pass two.
        /// </summary>
        private void SendConfigurationChanged(HashSet<FQID> changedConfigs)
        {
            // The first call after Init is suppressed on a SmartClient; that call holds every
            // kind, since the first check compares against an empty baseline.
            if (false == ShouldSendConfigurationChanged())
                return;

            while (changedConfigs.Count > 0)
            {
                HashSet<FQID> redoHash = new HashSet<FQID>();
                EnvironmentManager.Instance.Log(false, "ConfigurationChangedCheck", changedConfigs.Count.ToString(CultureInfo.InvariantCulture) + " Changes found");

                foreach (FQID fqid in changedConfigs)
                {
                    // Kinds without an ItemNode in PluginManager are treated as built-in ids.
                    VideoOS.Platform.Admin.ItemNode itemNode = PluginManager.GetItemNode(fqid.Kind);

                    if (itemNode != null)
                    {
                        SendConfigurationChangedForItem(changedConfigs, redoHash, fqid, itemNode);
                    }
                    else
                    {
                        SendConfigurationChangedForBuiltInId(fqid);
                    }
                }

                changedConfigs = redoHash;
            }
        }

        private bool ShouldSendConfigurationChanged()
        {
            if (_hasCheckedDrarivelConfigs == false)
            {
                _hasCheckedDrarivelConfigs = true;
                // The flag is set before the decision, so only this first call can be suppressed.
                return ShouldNotifyConfigurationChangeFirstTime();
            }
            return true;
        }

        private static bool ShouldNotifyConfigurationChangeFirstTime()
        {
            return !(EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient);
        }

        /// <summary>
        /// A kind is deferred while any of its ancestor kinds is in the same set. Each posted
        /// message is followed by a one-second sleep on the polling thread, so a pass posting N
        /// messages takes at least N seconds and Close waits for it.
        /// </summary>
        private static void SendConfigurationChangedForItem(HashSet<FQID> changedConfigs, HashSet<FQID> redoHash, FQID fqid, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (IdsContainParents(changedConfigs, itemNode))
            {
                redoHash.Add(fqid);
            }
            else
            {
                EnvironmentManager.Instance.Log(false, "ConfigurationChangedCheck", "Sending ConfigurationChangedIndication for Kind:" + itemNode.Name);
                EnvironmentManager.Instance.PostMessage(new Message("Server.ConfigurationChangedIndication", fqid));

                System.Threading.Thread.Sleep(1000);
            }
        }

        private static void SendConfigurationChangedForBuiltInId(FQID fqid)
        {
            // The license kind reloads the activated license and posts LicenseChangedIndication in
            // place of a configuration indication.
            if (fqid.Kind == LicenseId)
            {
                EnvironmentManager.Instance.LicenseManager.ReloadActivatedLicense();
                EnvironmentManager.Instance.PostMessage(new Message(VideoOS.Platform.Messaging.MessageId.System.LicenseChangedIndication));
            }
            else
            {
                EnvironmentManager.Instance.PostMessage(new Message("Server.ConfigurationChangedIndication", fqid));
            }
        }

        private static void RefreshConfigurationForDRARIVELKind(IEnumerable<FQID> changedConfigs)
        {
            foreach (FQID fqid in changedConfigs)
            {
                EnvironmentManager.Instance.Log(false, "ConfigChg", "Check Kind=" + fqid.Kind + ", ObjectId=" + fqid.ObjectId);
                // This path refreshes by kind directly.
                Configuration.Instance.RefreshConfiguration(fqid.Kind);
            }
        }
        private static void RefreshConfigurationForXmlIndex(IEnumerable<FQID> changedConfigs)
        {
            foreach (FQID fqid in changedConfigs)
            {
                EnvironmentManager.Instance.Log(false, "ConfigChg", "Check Kind=" + fqid.Kind + ", ObjectId=" + fqid.ObjectId);
                // This path refreshes by the owning plugin definition's id when one is found for
                // the kind, and by the kind itself otherwise.
                PluginDefinition pluginDef = PluginManager.GetPluginDefinitionFromKind(fqid.Kind);
                if (pluginDef != null)
                    Configuration.Instance.RefreshConfiguration(pluginDef.Id);
                else
                    Configuration.Instance.RefreshConfiguration(fqid.Kind);
            }
        }

        /// <summary>
        /// Returns true when the node's parent kind, or any further ancestor reached through
        /// PluginManager.GetItemNode, is a kind in the set. The walk stops at a node with an empty
        /// ParentKind or at a parent kind with no ItemNode.
        /// </summary>
        private static bool IdsContainParents(IEnumerable<FQID> changedConfigs, VideoOS.Platform.Admin.ItemNode itemNode)
        {
            if (itemNode == null)
                return false;
            if (itemNode.ParentKind == Guid.Empty)
                return false;

            foreach (FQID id in changedConfigs)
            {
                if (itemNode.ParentKind == id.Kind)
                    return true;
                if (itemNode.ParentKind != Guid.Empty)
                    if (IdsContainParents(changedConfigs, PluginManager.GetItemNode(itemNode.ParentKind)))
                        return true;
            }
            return false;
        }

        private static Dictionary<Guid, long> LoadConfigIndex(ServerId serverId)
        {
            // An empty index here becomes the XML baseline, so the next logged-in check reports
            // every kind as new.
            if (!Factory.IsLoginEstablished(serverId))
                return new Dictionary<Guid, long>();
            return BuildIndexViaXml(serverId);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Dictionary<Guid, DateTime> BuildIndexViaDRARIVEL(ServerId serverId)
        {
            // An empty result, returned on an unchanged sum or an error, makes the caller keep its
            // previous baseline.
            Dictionary<Guid, DateTime> result = new Dictionary<Guid, DateTime>();
            try
            {
                if (drarivelKindFolder == null)
                    drarivelKindFolder = new DRARIVELKindFolder(serverId);
                int dataVersionSum = drarivelKindFolder.GetDataVersionSum();
                // Because _dataVersionSum is set only after a full build, a build that throws is
                // retried on the next check.
                if (dataVersionSum == _dataVersionSum)
                    return result;
                // Cached children are dropped so DRARIVELKinds reflects the server's current state.
                drarivelKindFolder.ClearChildrenCache();
                List<DRARIVELKind> drarivelKindsWithRoot = new List<DRARIVELKind>() { new DRARIVELKind(serverId, LicenseId) };
                drarivelKindsWithRoot.AddRange(drarivelKindFolder.DRARIVELKinds);
                foreach (DRARIVELKind kind in drarivelKindsWithRoot)
                {
                    // Kinds of type "ITEM" are keyed by their own Guid.
                    if (kind.KindType == "ITEM")
                        result.Add(kind.Guid, kind.LastModified);
                    else
                    {
                        // Other kinds also roll up into their plugin's entry, which keeps the
                        // latest LastModified of that plugin's kinds; times T1 < T2 give the
                        // plugin entry T2. A PluginId that is not a Guid string throws and ends in
                        // the catch below.
                        Guid pluginKind = new Guid(kind.PluginId);
                        if (!result.ContainsKey(pluginKind) || result[pluginKind] < kind.LastModified)
                        {
                            result[pluginKind] = kind.LastModified;
                        }
                        // The kind's own entry is only added if absent, so a plugin entry already
                        // under that Guid keeps its value.
                        if (!result.ContainsKey(kind.Guid))
                            result.Add(kind.Guid, kind.LastModified);
                    }
                }

                _dataVersionSum = dataVersionSum;
                return result;
            }
            catch (Exception e)
            {
                // The partial result built so far is returned after logging.
                EnvironmentManager.Instance.Log(true, "ConfigurationChangedService", e.Message);
                return result;
            }
        }

        private static Dictionary<Guid, long> BuildIndexViaXml(ServerId serverId)
        {
            // Refreshing first makes the item list below reflect the server's current
            // configuration.
            Configuration.Instance.RefreshConfiguration(ConfigServiceId);
            List<Item> configurations = Configuration.Instance.GetItemConfigurations(serverId, ConfigServiceId, null, ConfigServiceKind);
            Dictionary<Guid, long> result = new Dictionary<Guid, long>();
            if (configurations == null)
                return result;
            foreach (Item item in configurations)
            {
                // When several items share an ObjectId, only the first one counts.
                if (!result.ContainsKey(item.FQID.ObjectId))
                    result.Add(item.FQID.ObjectId, GetDataVersion(item.Properties));
            }
            return result;
        }

        private static long GetDataVersion(IDictionary<string, string> properties)
        {
            string data;
            long dataVersion;
            if (properties.TryGetValue("DataVersion", out data))
            {
                // A missing or unparsable DataVersion counts as 0.
                if (Int64.TryParse(data, out dataVersion))
                    return dataVersion;
            }
            return 0;
        }

        private static HashSet<FQID> CompareConfigsDateTime(Dictionary<Guid, DateTime> currentConfig, Dictionary<Guid, DateTime> newConfig)
        {
            HashSet<FQID> changedConfigs = new HashSet<FQID>();

            // New items
            foreach (Guid key in newConfig.Keys)
            {
                // Existing items
                if (currentConfig.ContainsKey(key))
                {
                    if (currentConfig[key] != newConfig[key])
                    {
                        changedConfigs.Add(BuildFQID(key));
                    }
                }
                else
                {
                    changedConfigs.Add(BuildFQID(key));
                }
            }
            return changedConfigs;
        }

        private static HashSet<FQID> CompareConfigs(ServerId serverId, Dictionary<Guid, long> currentConfig, Dictionary<Guid, long> newConfig)
        {
            HashSet<FQID> changedConfigs = new HashSet<FQID>();

            // New items
            foreach (Guid key in newConfig.Keys)
            {
                // Existing items
                if (currentConfig.ContainsKey(key))
                {
                    // Compare also After latest ReloadConfiguration in Configuration class 
                    // if not a new in configuration is added due to MasterChildPattern
                    long AfterReload = Configuration.Instance.GetItemConfigurationDataVersion(serverId, key);
                    // The kind is also changed when Configuration's stored data version is nonzero
                    // and behind the index. Example: stored 5 with index value 7 in both old and
                    // new index still reports the kind, so a lagging cache gets refreshed.
                    if ((currentConfig[key] != newConfig[key]) ||
                        ((AfterReload != 0) && (AfterReload < newConfig[key])))
                    {
                        changedConfigs.Add(BuildFQID(key));
                    }
                }
                else
                {
                    changedConfigs.Add(BuildFQID(key));
                }
            }

            // Removed items
            foreach (Guid key in currentConfig.Keys)
            {
                // Removed
                if (!newConfig.ContainsKey(key))
                {
                    // Keys present only in the old index are reported as changes so their
                    // configuration is refreshed too.
                    changedConfigs.Add(BuildFQID(key));
                }
            }

            return changedConfigs;
        }

        private static FQID BuildFQID(Guid kind)
        {
            // The Guid becomes the FQID's Kind, the field the refresh and send methods read; every
            // FQID made here gets the same ServerId and FolderType.UserDefined.
            return new FQID(new ServerId("N/A", "unknown", 80, Guid.Empty), FolderType.UserDefined, kind);
        }
        #endregion Background thread
    }
}
