/*
 * Routes rule-engine events and actions, triggers user-defined and device events, and moves
 * configuration, security and token data between the database and recording servers. Rule engine
 * callbacks log triggered events and remove server-targeted actions from local processing,
 * forwarding them as an ExecuteRuleActionsCommand through CommandProcessor. Configuration writes
 * go through Data while holding the write side of ConfigurationDataSetCacheLock, and lookups that
 * read the cached configuration take the read side. Recorder configuration requests share the
 * runningRequests counter guarded by runningRequestsLock and capped at
 * RecorderCommManager.MaxSimultaniousRecorderConfigRequests, so every increment needs a matching
 * decrement. Task, token and driver-number methods mostly delegate to TaskHandling, TokenHandler
 * and data components, turning failures other than OutOfMemoryException into HandleException
 * results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Config;
using VideoOS.Common.Integration.Configuration;
using static VideoOS.Common.Integration.Data;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.SyncPackage;
using VideoOS.Common.Integration.Telemetry;
using VideoOS.Common.Integration.Utilities;
using VideoOS.Common.Integration.Utilities.Assertion;
using VideoOS.Common.Interfaces.Notification;
using VideoOS.Configuration;
using VideoOS.Rules;
using VideoOS.Rules.Interfaces;
using VideoOS.Rules.Interfaces.Authorization;
using VideoOS.Server.BackupRestore;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.EventProcessing;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.ServerCommand;
using VideoOS.Server.Tasks;
using VideoOS.Server.VideoSynchronization;
using VideoOS.SmartConnect;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Rules.UserDefinedEventsPlugin.RecorderManager;
using static VideoOS.Server.DataComponents.ConfigurationDataManager;

namespace VideoOS.Server
{
    internal sealed partial class Server : IServerServiceSupport, IServer, VideoOS.Rules.Interfaces.IRuleActionDataProvider, ISecretServerRuleActionDataProvider, IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector, IServerManagement
    {
        /// <summary>
        /// Logs each triggered event at debug level with display names resolved from configuration.
        /// It returns before any lookup when the rule engine logger is missing or debug logging is
        /// off, so the lookups cost nothing in normal runs.
        /// </summary>
        private void ruleEngine_TriggerEventProcessing(object sender, VideoOS.Rules.Interfaces.TriggerEventEventArgs e)
        {
            if (RuleEngine.Logger == null || RuleEngine.Logger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug) == false)
            {
                return;
            }
            // Don't log the periodic timer event since there is a constant flow of those events
            if (e.TriggerEvent.EventTypeId == VideoOS.Rules.Interfaces.SourceGuid.PeriodicTimerEvent)
            {
                return;
            }

            // The lookups read the cached configuration data set. The read lock keeps writers that
            // take the write lock, such as UpdateSystemConfiguration and UpdateEventTypes, from
            // changing it mid-lookup. The lock is released in finally so a failing lookup cannot
            // leave it held.
            Data.ConfigurationDataSetCacheLock.EnterReadLock();
            try
            {
                // The source type is resolved first because the source display name lookup needs
                // it to know what kind of object SourceId refers to.
                var eventSource = ConfigurationLookup.FindEventSourceTypeFromEventTypeID(e.TriggerEvent.EventTypeId);
                var sourceName = ConfigurationLookup.FindSourceDisplayName(e.TriggerEvent.SourceId, eventSource);
                // Falls back to the localized unknown-name resource when the event type id has no
                // configured name.
                var eventName = ConfigurationLookup.FindEventDisplayNameFromEventTypeID(e.TriggerEvent.EventTypeId, VideoOS.Server.Properties.Resources.EventNameUnknown);
                RuleEngine.Logger.LogDebug("Event triggered. Event name: {EventName}, Source: {SourceDisplayName}", eventName, sourceName);
            }
            finally
            {
                Data.ConfigurationDataSetCacheLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Matches the name exactly and case-sensitively. "Server" gives this instance,
        /// "RuleEngine" gives the rule engine, and any other name, including null, gives null.
        /// </summary>
        public object InternalGetNamedObject(string objectName)
        {
            if (objectName == "Server")
                return this;
            if (objectName == "RuleEngine")
                return RuleEngine;

            return null;
        }

        /// <summary>
        /// Check each action and see if it should be forwardeded to the recording server or should be 
        /// handled at a higher level. Forward RecordingServerDeviceAction to the recording sever that 
        /// handles them.
        /// </summary>
        /// <param name="sender">Who generated the event.</param>
        /// <param name="e">The event data. Event can be canceled.</param>
        private void ruleEngine_RuleActionProcessing(object sender, VideoOS.Rules.Interfaces.RuleActionProcessingEventArgs e)
        {
            // Actions that handle all of their targets themselves are left entirely to the rule
            // engine, and none of their targets are removed.
            if (e.RuleAction.HandlesAllActionTargets)
            {
                return;
            }

            // if the event comes from a recording server, allow the rule engine on the recording server do the processing
            if (e.TriggerEvent.IsRemoteEvent)
            {
                return;
            }
            // Only non-global events have their server targets forwarded. For a global event the
            // loop collects nothing, so e.ExpandedTargets stays untouched.
            bool isLocalEvent = !e.TriggerEvent.IsGlobal;

            // The request is created lazily on the first matching target, so it stays null and
            // nothing is sent when no target is a server target. All server targets of one action
            // share a single request carrying the rule id, the action instance id and the trigger
            // event.
            VideoOS.Rules.Interfaces.RuleActionExecutionRequest forwardedRequest = null;
            foreach (VideoOS.Rules.Interfaces.ActionTarget target in e.ExpandedTargets)
            {
                // Only ActionTargetType.Server is handled. Other target types fall through the
                // switch and stay in e.ExpandedTargets for the rule engine.
                switch (target.TargetType)
                {
                    // Recording server action
                    case VideoOS.Rules.Interfaces.ActionTargetType.Server:
                        {
                            if (isLocalEvent)
                            {
                                if (forwardedRequest == null)
                                {
                                    forwardedRequest = new VideoOS.Rules.Interfaces.RuleActionExecutionRequest(e.Rule.ID, e.RuleAction.InstanceId, e.TriggerEvent, new VideoOS.Rules.Interfaces.ActionTargetCollection());
                                }

                                forwardedRequest.ExpandedTargets.Add(target);
                            }
                        }
                        break;
                }
            }

            if (forwardedRequest != null)
            {
                try
                {
                    // The command carries one request, which Boundary.ToOld converts from the
                    // rules type to the type the command layer accepts.
                    VideoOS.Common.Integration.Command.ExecuteRuleActionsCommand command = new VideoOS.Common.Integration.Command.ExecuteRuleActionsCommand(System.Guid.Empty, new[] { VideoOS.Rules.Boundary.ToOld(forwardedRequest) });

                    // The command runs asynchronously under a server service call context rather
                    // than the identity that raised the event. ProcessCommandCallback only logs
                    // the outcome.
                    VideoOS.Common.Integration.ICallContextInfo callContextInfo = Instance.CreateServerServiceCallContextUserInfo();
                    VideoOS.Common.Integration.Command.CommandProcessor.ProcessAsync(command, callContextInfo, ProcessCommandCallback);
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory failures propagate unchanged. Every other failure is written
                    // to the debug logger, the server log and the system log with the rule name,
                    // and the handler carries on.
                    throw;
                }
                catch (Exception ex)
                {
                    logger.LogWarning("Failed to process ExecuteRuleActionsCommand from the RuleProcessed event handler. Error: {ExceptionMessage}", ex.Message);

                    ServerLogManager.Instance.AddLogEntry(LogEntryId.FailedToDistributeRuleActions, e.Rule.Name, ex.Message);
                    AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Error, LogEntryId.FailedToDistributeRuleActions, System.Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.FailedToDistributeRuleActions, e.Rule.Name, ex.Message);
                }

                // Forwarded targets are removed from e.ExpandedTargets even when sending failed,
                // so the local rule engine does not run them a second time. Example: a local event
                // with targets server A, server B and one non-server target sends A and B in one
                // request and leaves only the non-server target.
                foreach (VideoOS.Rules.Interfaces.ActionTarget target in forwardedRequest.ExpandedTargets)
                {
                    e.ExpandedTargets.Remove(target);
                }
            }
        }
        /// <summary>
        /// Rule engine command processing callback 
        /// For commands triggered in ExecuteRuleActionsCommand this will be CommandInstance = ExecuteRuleActionsCommand
        /// and Response = ExecuteRuleActionsResponse
        /// </summary>
        /// <param name="command">Command that was sent when processing of the command ended.</param>
        /// <param name="response">Response from the processed command (Can be null if no response was expected).</param>
        public void ProcessCommandCallback(VideoOS.Common.Integration.Command.CommandBase command, VideoOS.Common.Integration.Command.ResponseBase response)
        {
            // A null command or a null response throws ArgumentNullException. Otherwise only the
            // runtime types of both objects are logged at debug level, and the response content is
            // not inspected.
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            logger.LogDebug("Command processed. Command={Command}; Response={Response}", command.GetType(), response.GetType());
        }

        /// <summary>
        /// Thin pass-through to the configuration lookup. This method takes no configuration lock
        /// itself.
        /// </summary>
        internal bool HasDeviceEvidenceLock(string deviceId)
        {
            return ConfigurationLookup.DeviceHasEvidenceLock(deviceId);
        }

        /// <summary>
        /// Raises an external user-defined event without permission checks. The event is queued in
        /// the local rule engine, sent to recorders with a flag telling whether any rule uses it,
        /// and then its activation is audited with the caller's account name and IP address.
        /// </summary>
        internal void EventTriggerNoSecurity(Guid eventId, VideoOS.Common.Integration.ICallContextInfo currentCallContextInfo)
        {
            try
            {
                VideoOS.Rules.Interfaces.TriggerEvent triggerEvent = new VideoOS.Rules.Interfaces.TriggerEvent(VideoOS.Rules.Interfaces.SourceGuid.External, eventId);
                Instance.RuleEngine.AddTriggerEvent(triggerEvent);
                RecorderCommManager.TriggerCustomEventAsync(triggerEvent, currentCallContextInfo, RuleEngine.IsUsedInRule(triggerEvent));
                
                try // Note: It must not be a requirement to configure the event...
                {
                    // The audit entry needs the event's name. Any failure in this lookup other
                    // than out-of-memory, such as an unconfigured id, skips the audit and leaves
                    // the trigger, which has already been sent, in effect.
                    VideoOS.Server.DataComponents.ConfigurationObjects.UserDefinedEvent ude = VideoOS.Server.DataComponents.ConfigurationObjects.UserDefinedEvent.QueryUserDefinedEvent(eventId);
                    string userDefinedEventName = ude.Name;
                    ServerLogManager.Instance.ServerLogEntryAuditLogger.AuditUserDefinedEventActivated(eventId, userDefinedEventName, currentCallContextInfo.UserDomainAccountName, currentCallContextInfo.LocationIPAddress);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
#pragma warning disable RS0002 // Ignoring exceptions is intentional
                catch
                {
                    // Ignore event is not configured => no name
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Triggers an event carrying metadata, without permission checks. The event is added to
        /// the local rule engine first. A device event then goes only to the active recorder
        /// service found for sourceId, and any other event goes through the overload that takes no
        /// recorder id.
        /// </summary>
        internal void EventTriggerWithMetaDataNoSecurity(System.Guid eventId, bool isDeviceEvent, Guid sourceId, EventMetaDataCollection metadata, VideoOS.Common.Integration.ICallContextInfo currentCallContextInfo)
        {
            EventTracer.Log.TraceMethodStart(nameof(EventTriggerWithMetaDataNoSecurity));

            // HasBeenProcessedByEventServer is true only when the source is SourceGuid.External
            // and false for every device or other source id.
            TriggerEvent triggerEvent = new TriggerEvent(sourceId, eventId, metadata)
            {
                HasBeenProcessedByEventServer = sourceId == VideoOS.Rules.Interfaces.SourceGuid.External
            };

            Instance.RuleEngine.AddTriggerEvent(triggerEvent);

            if (isDeviceEvent)
            {
                Guid recorderId = VideoOS.Server.DataComponents.ConfigurationDataManager.FindActiveRecorderServiceIdByDeviceId(sourceId);
                RecorderCommManager.TriggerCustomEventAsync(recorderId, triggerEvent, currentCallContextInfo, RuleEngine.IsUsedInRule(triggerEvent));
            }
            else
            {
                RecorderCommManager.TriggerCustomEventAsync(triggerEvent, currentCallContextInfo, RuleEngine.IsUsedInRule(triggerEvent));
            }
            EventTracer.Log.TraceMethodStop(nameof(EventTriggerWithMetaDataNoSecurity));
        }
        
        /// <summary>
        /// Sends a built-in device event with its own timestamp straight to the device's active
        /// recorder service. Unlike the two methods above, it does not add the event to the local
        /// rule engine. Any failure other than out-of-memory is swallowed, so the caller gets no
        /// sign that the event was not delivered.
        /// </summary>
        internal void TriggerBuiltInEventForDevice(System.Guid eventId, System.Guid deviceId, System.DateTime time, VideoOS.Common.Integration.ICallContextInfo currentCallContextInfo)
        {
            try
            {
                VideoOS.Rules.Interfaces.TriggerEvent triggerEvent = new VideoOS.Rules.Interfaces.TriggerEvent(deviceId, eventId, time);
                Guid recorderId = ConfigurationDataManager.FindActiveRecorderServiceIdByDeviceId(deviceId);
                RecorderCommManager.TriggerCustomEventAsync(recorderId, triggerEvent, currentCallContextInfo, RuleEngine.IsUsedInRule(triggerEvent));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
#pragma warning disable RS0002 // Ignoring exceptions is intentional
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Validates the changes against licensed features before writing. A null change set is
        /// still passed to the checker and then written nowhere. Failures other than out-of-memory
        /// are converted by HandleException and thrown.
        /// </summary>
        internal void UpdateSystemConfiguration(VideoOS.Common.Integration.Configuration.ConfigurationDataSet configurationChanges, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            try
            {
                LicenseFeatureChecker.CheckConfigurationDataSet(configurationChanges);
                if (configurationChanges != null)
                {
                    // The write lock keeps readers of the cached configuration, such as
                    // ruleEngine_TriggerEventProcessing, out for the whole database write. It is
                    // released in finally even if the write fails.
                    Data.ConfigurationDataSetCacheLock.EnterWriteLock();
                    try
                    {
                        Data.WriteConfigurationDataSetChangesToDatabase(configurationChanges, callContextInfo);
                    }
                    finally
                    {
                        Data.ConfigurationDataSetCacheLock.ExitWriteLock();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Same license check and write as for system configuration, but without the configuration
        /// cache lock. A ServerServiceException is rethrown as is instead of going through
        /// HandleException.
        /// </summary>
        internal void UpdateSecurityConfiguration(VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject securityConfigurationDto)
        {
            try
            {
                LicenseFeatureChecker.CheckSecurityDataSet(securityConfigurationDto.DataSet);
                Data.WriteSecurityDataSetChangesToDatabase(securityConfigurationDto.DataSet);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (ServerServiceException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Builds all three parts for one recorder (system configuration, security data set and
        /// every current token) and always reports Success. Unlike GetCompleteConfigurationDto, it
        /// does not check the request limit, look up versions or set LastUpdate and NextUpdate.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.CompleteConfigurationDto GetCompleteConfiguration(System.Guid recorderId, System.Guid recorderServiceId)
        {
            SystemConfigurationDto systemConfigurationDto = ConfigurationManagerAssembler.CreateSystemConfigurationWithVersionDto(recorderId, recorderServiceId, this);
            SecurityConfigurationDto securityManagerDto = SecurityManagerAssembler.CreateDataSetWithVersionDto(recorderId, this);
            SecurityTokenCollectionDto tokenCollectionDto = SecurityTokenCollectionDto.Create(TokenHandler.GetAllTokens());
            return new VideoOS.Common.Integration.Communication.CompleteConfigurationDto(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.Success, systemConfigurationDto, securityManagerDto, tokenCollectionDto);
        }

        #region Legacy Recorder support methods

        /// <summary>
        /// Throttled entry point. When no request slot is free, it waits a random time within the
        /// configured connect wait range and answers RetryLater with no data. The random delay
        /// spreads out the retries of recorders that are turned away at the same moment.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.CompleteConfigurationDto GetCompleteConfigurationDtoLegacy(System.Guid recorderServiceId, bool configDto, bool securityDto, bool tokensDto)
        {
            if (RequestGetCompleteConfigurationWork() == false)
            {
                // Random.Next(min, max) returns at least min and less than max, and Thread.Sleep
                // treats it as milliseconds while blocking the calling thread.
                Random rnd = new Random();
                System.Threading.Thread.Sleep(rnd.Next(ServerConfig.Instance.RecorderCommunicationConfiguration.ConnectWaitMin, ServerConfig.Instance.RecorderCommunicationConfiguration.ConnectWaitMax));
                return new VideoOS.Common.Integration.Communication.CompleteConfigurationDto(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.RetryLater,null,null,null);
            }
            // The slot taken above is released in finally, so an exception from
            // GetCompleteConfigurationDto cannot leave runningRequests counted too high.
            try
            {
                return GetCompleteConfigurationDto(recorderServiceId, configDto, securityDto, tokensDto);
            }
            finally
            {
                ReleaseGetCompleteConfigurationWork();
            }
        }
        #endregion

        /// <summary>
        /// Builds only the parts whose flags are set, leaving the others null, then stamps each
        /// built part with the recorder service's current version numbers. Failures other than
        /// out-of-memory go through HandleException.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.CompleteConfigurationDto GetCompleteConfigurationDto(System.Guid recorderServiceId, bool configDto, bool securityDto, bool tokensDto)
        {
            try
            {
                VideoOS.Common.Integration.Communication.SystemConfigurationDto systemConfigurationDto = null;
                VideoOS.Common.Integration.Communication.SecurityConfigurationDto securityManagerDto = null;
                VideoOS.Common.Integration.Communication.SecurityTokenCollectionDto tokenCollectionDto = null;
                // The assemblers take the recorder id, so it is resolved from the service id
                // before any part is built.
                Guid recorderId = RecorderCommManager.GetRecorderId(recorderServiceId);
                if (configDto)
                {
                    systemConfigurationDto = ConfigurationManagerAssembler.CreateSystemConfigurationWithVersionDto(recorderId, recorderServiceId, this);
                }
                if (securityDto)
                {
                    securityManagerDto = SecurityManagerAssembler.CreateDataSetWithVersionDto(recorderId, this);
                }
                if (tokensDto)
                {
                    tokenCollectionDto = SecurityTokenCollectionDto.Create(TokenHandler.GetAllTokens());
                }

                VideoOS.Common.Integration.Communication.ConfigurationVersionDto currentConfigurationVersions;
                try
                {
                    // Versions are fetched after the parts are built. If the recorder is unknown,
                    // either by a null result or by RecorderNotFoundException, the built parts are
                    // discarded and NotFound is returned.
                    currentConfigurationVersions = RecorderCommManager.GetCurrentConfigurationVersions(recorderServiceId);
                    if (currentConfigurationVersions == null)
                    {
                        return new VideoOS.Common.Integration.Communication.CompleteConfigurationDto(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.NotFound, null, null, null);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (RecorderNotFoundException)
                {
                    return new VideoOS.Common.Integration.Communication.CompleteConfigurationDto(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.NotFound, null, null, null);
                }

                if (systemConfigurationDto != null)
                {
                    // Each part that was built gets its matching version: the configuration part
                    // gets ConfigVersion, the security part SecurityVersion and the token part
                    // TokenVersion. Each also gets NextUpdate set to -1.
                    systemConfigurationDto.LastUpdate = currentConfigurationVersions.ConfigVersion;
                    systemConfigurationDto.NextUpdate = -1;
                }

                if (securityManagerDto != null)
                {
                    securityManagerDto.LastUpdate = currentConfigurationVersions.SecurityVersion;
                    securityManagerDto.NextUpdate = -1;
                }

                if (tokenCollectionDto != null)
                {
                    tokenCollectionDto.LastUpdate = currentConfigurationVersions.TokenVersion;
                    tokenCollectionDto.NextUpdate = -1;
                }

                // The status message is raised only when all three parts were requested, so a
                // partial request produces no message.
                if (configDto && securityDto && tokensDto)
                {
                    OnStatusMessage(VideoOS.Server.Properties.Resources.StatusSendCompleteConfiguration, recorderId);
                }
                return new VideoOS.Common.Integration.Communication.CompleteConfigurationDto(VideoOS.Common.Integration.Communication.ServerResponseStatusDto.Success, systemConfigurationDto, securityManagerDto, tokenCollectionDto);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Tries to take one configuration-request slot. When runningRequests has reached the
        /// limit, it returns false without counting. On true, the caller must call
        /// ReleaseGetCompleteConfigurationWork exactly once. Example: with a limit of 3 and 3
        /// running, a fourth caller gets false, and after one release the next caller gets true and
        /// the count returns to 3.
        /// </summary>
        internal bool RequestGetCompleteConfigurationWork()
        {
            lock (runningRequestsLock)
            {
                if (runningRequests >= RecorderCommunication.RecorderCommManager.MaxSimultaniousRecorderConfigRequests)
                {
                    return false;
                }
                runningRequests++;
            }
            return true;
        }

        /// <summary>
        /// Returns a slot. Call it only after RequestGetCompleteConfigurationWork returned true,
        /// because the counter itself has no lower bound.
        /// </summary>
        internal void ReleaseGetCompleteConfigurationWork()
        {
            lock (runningRequestsLock)
            {
                runningRequests--;
            }
        }

        /// <summary>
        /// Stores configuration sent by a recorder service and uses the same slot counter as the
        /// configuration reads. forceUpdate skips the limit but still counts the request. Example:
        /// with a limit of 3 and 3 running, a forced update raises the count to 4, and ordinary
        /// requests get RetryLater until it falls below 3 again.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.ServerResponseStatusDto SetRecorderSpecificConfiguration(Guid serviceId, RecorderSpecificConfigurationDto recorderSpecificConfiguration, bool forceUpdate, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            Logger.LogDebug("SetRecorderSpecificConfiguration. Service id: {ServiceId}", serviceId);
            lock (runningRequestsLock)
            {
                if (!forceUpdate && runningRequests >= RecorderCommunication.RecorderCommManager.MaxSimultaniousRecorderConfigRequests)
                {
                    return VideoOS.Common.Integration.Communication.ServerResponseStatusDto.RetryLater;
                }
                runningRequests++;
            }

            try
            {
                // Only the system configuration data set is written, and only when present, under
                // the configuration write lock.
                if (recorderSpecificConfiguration.SystemConfigurationDto.DataSet != null)
                {
                    Data.ConfigurationDataSetCacheLock.EnterWriteLock();
                    try
                    {
                        Data.WriteConfigurationDataSetChangesToDatabase(recorderSpecificConfiguration.SystemConfigurationDto.DataSet, callContextInfo);
                    }
                    finally
                    {
                        Data.ConfigurationDataSetCacheLock.ExitWriteLock();
                    }
                }

                // Additional entries are matched by key. Only "EventTypes" is acted on, and any
                // other key is ignored without error.
                if (recorderSpecificConfiguration.AdditionalConfiguration != null)
                {
                    foreach (VideoOS.Common.Integration.Communication.KeyValueDto keyValueDto in recorderSpecificConfiguration.AdditionalConfiguration)
                    {
                        switch (keyValueDto.Key)
                        {
                            case "EventTypes":
                                UpdateEventTypes(keyValueDto.Value, callContextInfo);
                                break;
                        }
                    }
                }

                Logger.LogDebug("SetRecorderSpecificConfiguration done. Service id: {ServiceId}", serviceId);

                // The slot is returned here on success and in the general catch below on failure,
                // so each counted request is decremented once.
                lock (runningRequestsLock)
                {
                    runningRequests--;
                }

                return VideoOS.Common.Integration.Communication.ServerResponseStatusDto.Success;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {

                // The full exception is logged with the service id before HandleException converts
                // it for the caller.
                Logger.LogWarning("SetRecorderSpecificConfiguration exception. Service id: {ServiceId}, Exception:\r\n{Exception}", serviceId, ex);
                lock (runningRequestsLock)
                {
                    runningRequests--;
                }

                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Routes recorder status by type. "ArchiveInfo" and "RepairInfo" update task records, and
        /// every other type, including null, is stored as raw status data for the recorder.
        /// </summary>
        internal static void UpdateRecorderStatusData(System.Guid recorderId, System.Guid serviceId, string type, string data)
        {
            switch (type)
            {
                case "ArchiveInfo":
                    TaskHandling.UpdateArchivingTasks(recorderId, serviceId, data);
                    break;
                case "RepairInfo":
                    TaskHandling.UpdateReparingTasks(recorderId, serviceId, data);
                    break;
                default:
                    ConfigurationDataManager.UpdateRecorderStatusData(recorderId, type, data);
                    break;
            }
        }

        /// <summary>
        /// Merges event type definitions into the configuration, writes the resulting changes and
        /// pushes them to the services of every enabled recorder. Null or empty definitions return
        /// at once.
        /// </summary>
        public void UpdateEventTypes(string eventDefinitions, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            if (string.IsNullOrEmpty(eventDefinitions))
            {
                return;
            }
            try
            {
                // The write lock is held for the whole sequence, including the calls that start
                // pushes to recorders. Readers of the cached configuration therefore wait until
                // every push has been started.
                Data.ConfigurationDataSetCacheLock.EnterWriteLock();
                try
                {
                    // A ConfigurationManager loaded from Data applies the definitions. GetChanges
                    // then yields only the changed rows, or null when the definitions change
                    // nothing, in which case nothing is written or sent.
                    using (VideoOS.Common.Integration.Configuration.ConfigurationManager configManager = new VideoOS.Common.Integration.Configuration.ConfigurationManager(new ConfigurationDataSetLoader(Data)))
                    {
                        VideoOS.Common.Integration.Configuration.ConfigurationDataSet.UpdateEventTypes(configManager, eventDefinitions);
                        VideoOS.Common.Integration.Configuration.ConfigurationDataSet changes = configManager.Dataset.GetChanges();
                        if (changes != null)
                        {
                            Data.WriteConfigurationDataSetChangesToDatabase(changes, callContextInfo);
                            // Disabled recorders are skipped. Each service of an enabled recorder
                            // receives the same change set wrapped in a new
                            // SystemConfigurationDto.
                            VideoOS.Server.DataComponents.ConfigurationObjects.RecorderConfigData[] recorders = VideoOS.Server.DataComponents.ConfigurationObjects.RecorderConfigData.QueryRecorders(DataComponentFactory);
                            foreach (VideoOS.Server.DataComponents.ConfigurationObjects.RecorderConfigData recorder in recorders)
                            {
                                if (recorder.Enabled)
                                {
                                    System.Guid[] recorderServiceIds = RecorderCommManager.QueryRecorderServiceIds(recorder.Id);
                                    foreach (System.Guid recorderServiceId in recorderServiceIds)
                                    {
                                        try
                                        {
                                            // For each service, a missing recorder is skipped
                                            // silently and a legacy recorder that cannot take
                                            // event updates is logged by recorder name. Any other
                                            // exception leaves the loops, and the remaining
                                            // services are not sent the changes.
                                            RecorderCommManager.UpdateSystemConfigurationAsync(recorderServiceId, new VideoOS.Common.Integration.Communication.SystemConfigurationDto(changes), callContextInfo);
                                        }
                                        catch (RecorderNotFoundException)
                                        {
                                        }
#pragma warning disable RS0002 // Ignoring exceptions is intentional
                                        catch (NotSupportedByLegacyRecorderException)
                                        {
                                            ServerLogManager.Instance.AddLogEntry(LogEntryId.LegacyRecorderNoEventUpdates, recorder.Name);
                                            AuditAndSystemLogger.SystemLog(Microsoft.Extensions.Logging.LogLevel.Warning, LogEntryId.LegacyRecorderNoEventUpdates, System.Guid.Empty, Environment.MachineName, SourceType.Server, () => LogDefinitions.LegacyRecorderNoEventUpdates, recorder.Name);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                finally
                {
                    Data.ConfigurationDataSetCacheLock.ExitWriteLock();
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors other than out-of-memory are only logged, so a caller such as
                // SetRecorderSpecificConfiguration still reports Success.
                logger.LogError("Server.UpdateEventTypes exception: {Exception}", ex);
            }
        }

        /// <summary>
        /// Wraps the diffgram, the response sink and the call context in an adapter, and the rule
        /// engine applies the rule configuration changes from that adapter.
        /// </summary>
        public void UpdateRuleConfigurationFromDiffGram(VideoOS.Common.Integration.Configuration.ConfigurationDataSet configurationDataSetDiff, VideoOS.Common.Integration.Command.IResponseSink responseSink, VideoOS.Common.Integration.ICallContextInfo callContextInfo)
        {
            _ruleEngine.UpdateConfigurationFromDiffGram(new VideoOS.Rules.Adapters.DiffGramConfigurationAdapter(configurationDataSetDiff, responseSink, callContextInfo));
        }

        /// <summary>
        /// Returns every current token from TokenHandler. Failures other than out-of-memory are
        /// converted by HandleException.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.SecurityTokenCollectionDto GetSecurityTokensDto()
        {
            System.Diagnostics.Trace.WriteLine("GetSecurityTokensDto");
            try
            {
                return SecurityTokenCollectionDto.Create(TokenHandler.GetAllTokens());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Looks up a single token and returns it in the SecurityTokenWithServerTimeDto2 form, with
        /// the same error conversion as GetSecurityTokensDto.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.SecurityTokenWithServerTimeDto2 GetSecurityTokenDtoWithManagementClientToken(string token)
        {
            System.Diagnostics.Trace.WriteLine("GetSecurityTokenDtoWithManagementClientToken");
            try
            {
                return SecurityTokenWithServerTimeDto2.Create(TokenHandler.GetToken(token));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }        
        
        /// <summary>
        /// Same lookup as GetSecurityTokenDtoWithManagementClientToken, returned in the
        /// SecurityTokenWithServerTimeDto form.
        /// </summary>
        internal VideoOS.Common.Integration.Communication.SecurityTokenWithServerTimeDto GetSecurityTokenDto(string token)
        {
            System.Diagnostics.Trace.WriteLine("GetSecurityTokenDto");
            try
            {
                return SecurityTokenWithServerTimeDto.Create(TokenHandler.GetToken(token));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Caches one token for the process account and renews it only when missing, expired or
        /// close to expiring. timeoutMinutes is used only at renewal, so a call with a different
        /// timeout can get the cached token with its earlier lifetime.
        /// </summary>
        internal Common.Integration.Security.SecurityToken GetLocalSecurityToken(int timeoutMinutes)
        {
            if (_serverSecurityToken == null || _serverSecurityToken.IsExpired || _serverSecurityToken.IsCloseToExpire)
            {
                // The token is issued for the SID string of the account the process runs under.
                SecurityIdentifier sid = new System.Security.Principal.SecurityIdentifier(Instance.ProcessIdentity.User.Value);
                _serverSecurityToken = TokenHandler.GetNewToken(sid.Value, new TimeSpan(0, timeoutMinutes, 0));
            }            
            return _serverSecurityToken;
        }
        /// <summary>
        /// An empty or null id, or the fixed id string compared case-insensitively, checks the
        /// local task manager. Any other id is parsed as a Guid and forwarded to that recording
        /// server, so a non-Guid string throws FormatException.
        /// </summary>
        internal void ProcessPendingTasks(string recordingServerId)
        {
            if (string.IsNullOrEmpty(recordingServerId) || recordingServerId.Equals("909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                // Process the local pending tasks
                ServerTaskManager.Instance.CheckForTasksAvailable();
            }
            else
            {
                // Forward the ProcessPendingTasks to the recording server
                RecorderCommManager.ProcessPendingTasks(new System.Guid(recordingServerId));
            }
        }

        /// <summary>
        /// The recorder manager takes the id as text, produced by Guid.ToString in its default
        /// hyphenated lowercase form.
        /// </summary>
        internal bool IsRecorderOnline(System.Guid recordingServerId)
        {
            return RecorderCommManager.IsRecorderOnline(recordingServerId.ToString());
        }

        /// <summary>
        /// This and the following task methods pass straight through to TaskHandling with no error
        /// handling, so its exceptions reach the caller unchanged.
        /// </summary>
        internal ServerTaskDto[] GetRecorderTasks(Guid serviceId, long sequenceNumber)
        {
            ServerTaskDto[] tasks;
            tasks = TaskHandling.GetPendingTasks(serviceId, sequenceNumber);
            return tasks;
        }
        internal static ServerTaskDto[] GetRecorderTasksWithPendingStop(Guid serviceId)
        {
            ServerTaskDto[] tasks = TaskHandling.GetTasksWithPendingStop(serviceId);
            return tasks;
        }
        internal void RemoveRecorderTask(long taskId)
        {
            TaskHandling.RemoveTask(taskId);
        }
        /// <summary>
        /// The meaning of the status code and of the returned string is defined by TaskHandling.
        /// </summary>
        internal string UpdateRecorderTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            return TaskHandling.UpdateTaskProgress(taskId, percentComplete, details, status, endTime);
        }
        internal static string StopRecorderTask(long taskId)
        {
            return TaskHandling.StopTask(taskId);
        }

        /// <summary>
        /// Returns the given track ids that are not listed as possibly having media on the
        /// recorder. Example: trackIds {A, B, C} with known {B} gives {A, C}. On a
        /// DatabaseException, it logs the error and returns an empty array, so no track is
        /// reported.
        /// </summary>
        internal static Guid[] FilterTrackIdsToThoseThatShouldNotHaveMediaOnRecorder(Guid recorderId, Guid[] trackIds)
        {
            Guid[] withoutMedia = Array.Empty<Guid>();
            try
            {
                Guid[] tracksKnown = VideoOS.Server.DataComponents.ConfigurationDataManager.QueryTracksWithPossibleMediaOnRecorder(recorderId);
                // Contains scans tracksKnown for every input id, so the cost grows with the
                // product of the two array lengths.
                withoutMedia = trackIds.Where(t => !tracksKnown.Contains(t)).ToArray();
            }
            catch (DatabaseException ex)
            {
                logger.LogError("Error using SQL database: {Exception}", ex);
            }
            return withoutMedia;
        }

        /// <summary>
        /// Promotes the storage's new encryption password, then asks the recorder that owns the
        /// storage to process its pending tasks. Failures other than out-of-memory are converted by
        /// HandleException.
        /// </summary>
        internal void PromoteNewEncryptionPassword(Guid recordingStorageId)
        {
            try
            {
                ConfigurationDataManager.PromoteNewEncryptionPassword(recordingStorageId);
                ProcessPendingTasks(ConfigurationDataManager.FindRecorderIdByRecordingStorageId(recordingStorageId).ToString());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Stores driver numbers through a data component that is disposed right after the update.
        /// It returns the component's result, and only a non-empty result is turned into a
        /// configuration update sent asynchronously.
        /// </summary>
        internal IDictionary<System.Guid, int> UpdateDriverNumbers(IDictionary<Guid, int> toUpdate)
        {
            try
            {
                IDictionary<Guid, int> result = null;
                using (VideoOS.Server.DataComponents.IDriverNumberComponent component = DataComponentFactory.CreateDriverNumberComponent())
                {
                    result = component.UpdateDriverNumbers(toUpdate);
                }
                // A null or empty result sends nothing and is returned as is.
                if (result != null && result.Any())
                {
                    var configurationDs = ConstructDatasetWithDriverNumbers(result);
                    UpdateConfigurationManagerCommand updateConfigurationManagerCommand = new UpdateConfigurationManagerCommand(new ConfigurationManagerDataTransferObject(configurationDs));
                    VideoOS.Common.Integration.ICallContextInfo currentCallContextInfo = Instance.CreateServerServiceCallContextUserInfo();
                    VideoOS.Common.Integration.Command.CommandProcessor.ProcessAsync(updateConfigurationManagerCommand, currentCallContextInfo, UpdateConfigurationManagerCommandCallback);
                }
                return result;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Builds a fresh data set holding one DriverNumbers row per entry, keyed by the entry's
        /// Guid with its driver number set.
        /// </summary>
        private static ConfigurationDataSet ConstructDatasetWithDriverNumbers(IDictionary<Guid, int> result)
        {
            ConfigurationDataSet result1 = new ConfigurationDataSet();
            foreach (KeyValuePair<Guid, int> keyValuePair in result)
            {
                ConfigurationDataSet.DriverNumbersRow newRow = result1.DriverNumbers.AddDriverNumbersRow(keyValuePair.Key);
                newRow.DriverNumber = keyValuePair.Value;
            }
            return result1;
        }

        /// <summary>
        /// Disposes the data set carried by an UpdateConfigurationManagerCommand once it has been
        /// processed. Other command types are ignored.
        /// </summary>
        private void UpdateConfigurationManagerCommandCallback(VideoOS.Common.Integration.Command.CommandBase command, VideoOS.Common.Integration.Command.ResponseBase response)
        {
            if (command is UpdateConfigurationManagerCommand ucmCommand)
            {
                ucmCommand.ConfigurationManagerDto.DataSet.Dispose();
            }
        }
    }
}
