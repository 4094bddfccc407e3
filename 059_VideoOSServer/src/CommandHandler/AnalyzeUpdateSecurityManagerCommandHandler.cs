using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Common.Integration.Security;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities;
using VideoOS.Vms.Utilities.SystemSettings;
using VideoOS.WebService.Common;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Audit-logs role changes and fans each changed security row out to the recorders that must
    /// apply it.
    /// </summary>
    internal sealed class AnalyzeUpdateSecurityManagerCommandHandler : ICommandHandler
    {
        private Server _server;

        public AnalyzeUpdateSecurityManagerCommandHandler(Server server)
        {
            if (server == null)
            {
                throw new ArgumentNullException("server");
            }

            _server = server;
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            AnalyzeUpdateSecurityManagerCommand cmd = command as AnalyzeUpdateSecurityManagerCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // A null dataset means nothing changed, which is reported as success.
            if (cmd.SecurityManagerDto.DataSet == null)
            {
                responseSink.AddResponse(new SuccessResponse());
                return;
            }

            // Only added, deleted and modified rows are kept, so recorders receive a diffgram
            // rather than the full security set.
            var allChanges = cmd.SecurityManagerDto.DataSet.GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
            if (allChanges == null)
            {
                responseSink.AddResponse(new SuccessResponse());
                return;
            }

            // Separate changes by destination recorders

            // Map of recorders (embedded in diffgram) <-> list of recorders that is affected
            Dictionary<Guid, SecurityDataSet> recorderChanges = new Dictionary<Guid, SecurityDataSet>();
            if (cmd.DoAuditLog)
            {
                bool settingValue;
                using (ISystemSettingsComponent systemSettings = _server.DataComponentFactory.CreateSystemSettingsComponent())
                {
                    // A missing or unparsable setting counts as false.
                    if (!bool.TryParse(systemSettings.QuerySystemSettingByName(VideoOS.Vms.Utilities.SystemSettings.SettingList.AuditLogRoleChanges), out settingValue))
                    {
                        settingValue = false;
                    }
                }

                // Role changes are audit-logged here only when the AuditLogRoleChanges setting is
                // true.
                if (settingValue)
                {
                    AuditLogChanges(_server.AuditAndSystemLogger, allChanges, callContextInfo);
                }
            }

            try
            {
                // Device-level rows are routed before the global rows; both fill the same
                // per-recorder map, so one recorder gets a single combined dataset.
                AnalyzeChangesByRecorder(allChanges, recorderChanges);

                AnalyzeChangesForAllRecorders(allChanges, recorderChanges);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Server.Instance.Logger.LogError("Failed to analyze security update diffgram. Exception: {Exception}", ex);
                responseSink.AddResponse(new ExceptionResponse(ex));
                return;
            }

            // Do the updates
            try
            {
                // Send failures are swallowed because an offline recorder should not fail the
                // request; the caller still gets success.
                SendUpdatesToRecorders(recorderChanges, callContextInfo);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {}
            // ok even if it fails, because the recorder may be offline, no need to response back an error

            responseSink.AddResponse(new SuccessResponse());
        }

        /// <summary>
        /// Writes one audit entry per analyzed change; any failure other than out-of-memory is
        /// ignored so auditing never blocks the update.
        /// </summary>
        private static void AuditLogChanges(ILocalizedLogger auditAndSystemLogger, SecurityDataSet allChanges, ICallContextInfo callContextInfo)
        {
            if (allChanges == null)
            {
                return;
            }

            try
            {
                ServerInfoCollector serverInfo = new ServerInfoCollector();
                using (VmoCache serverList = new VmoCache(ServerConfig.Instance))
                {
                    using (ConfigurationDataComponent cdc = new ConfigurationDataComponent())
                    {
                        DataSetAuditLogAnalyzer dataSetAuditLogAnalyzer =
                            new DataSetAuditLogAnalyzer(serverList, cdc, auditAndSystemLogger);
                        var entries = dataSetAuditLogAnalyzer.AnalyzeAndCreateAuditLogs(allChanges, serverInfo.ManagementServerName(),
                            callContextInfo.UserDomainAccountName, callContextInfo.LocationIPAddress);

                        // calculate the difference between the latest audit log entry and DateTime.UtcNow
                        // that difference will be the timeKindDifference
                        DateTime maxLogTimeUtc = entries.Select(i => i.Item1).Max();
                        // Shifts all entries by one offset so the newest lands exactly at the
                        // current time and relative spacing is kept. Example: newest at 10:00:05
                        // with now 10:00:00 gives an offset of 5 s, and an entry at 10:00:03
                        // becomes 09:59:58.
                        TimeSpan timeKindDifference = maxLogTimeUtc - DateTime.UtcNow;

                        // then update the utc+local time of all entries to make it consistent with DateTime.UtcNow
                        foreach (var entry in entries)
                        {
                            entry.Item2.TimeStampUtc = entry.Item1 - timeKindDifference; // assigned to UTC 
                            entry.Item2.TimeStampLocal = entry.Item1.ToLocalTime() - timeKindDifference; // assigned to local
                            ServerLogManager.Instance.ServerLogEntryAuditLogger.LogEntryAuditLog(entry.Item2);
                        }
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {}
        }

        // Analyze the diffgram to see changes that have to be applied to device assignments
        private static void AnalyzeChangesByRecorder(SecurityDataSet allChanges, Dictionary<Guid, SecurityDataSet> recorderChanges)
        {
            // Look at device assignments
            Dictionary<string, Guid> assignedDeviceIds = new Dictionary<string, Guid>();
            // Device permission rows go only to the recorder that owns the device, unlike the
            // other tables which go to every recorder.
            if (allChanges.SecurityPermissionsDevice.Count > 0)
            {
                foreach (SecurityDataSet.SecurityPermissionsDeviceRow permissionRow in allChanges.SecurityPermissionsDevice.Rows)
                {
                    try
                    {
                        // get recorderId for the device
                        string deviceId = permissionRow.GetDeviceId();
                        Guid recorderId;
                        // Caches recorder ids per device id so repeated rows for one device cost a
                        // single database query.
                        if (!assignedDeviceIds.TryGetValue(deviceId, out recorderId))
                        {
                            // device is new
                            recorderId = ConfigurationDataManager.QueryRecorderIdByDeviceId(new Guid(deviceId));
                            assignedDeviceIds.Add(deviceId, recorderId);
                        }
                        // Devices with no recorder yield Guid.Empty and are skipped.
                        if (recorderId != Guid.Empty)
                        {
                            // add the role change to the use by recorder update
                            // using the global value to not disturb other changes
                            GetDiffgramDatasetForRecorder(recorderChanges, recorderId).SecurityPermissionsDevice.ImportRow(permissionRow);
                        }
                    }
                    catch (DatabaseException)
                    {
                    }
                }
            }
        }

        // Analyze the diffgram to see changes that has to be applied to definition of securityprofiles, timeprofiles and the rest
        // It has to go to all recorders

        // allChanges - all chanes in itemlist
        // recorderChanges - dictionary where the key is recorderId and the value is dataset which should contain all changes that we want to send to key
        private void AnalyzeChangesForAllRecorders(SecurityDataSet allChanges, Dictionary<Guid, SecurityDataSet> recorderChanges)
        {
            // Look for changes in other tables than role permissions
            if (allChanges.SecurityGroupAccessEntry.Count != 0 ||
                allChanges.SecurityPermissions.Count != 0 ||
                allChanges.TimeProfileDefaultRoleRelation.Count != 0 ||
                allChanges.SecurityRoles.Count != 0)
            {
                // query for all recorders
                RecorderConfigData[] d = RecorderConfigData.QueryRecorders(_server.DataComponentFactory);

                if (allChanges.SecurityGroupAccessEntry.Count > 0)
                {
                    foreach (SecurityDataSet.SecurityGroupAccessEntryRow originalRow in allChanges.SecurityGroupAccessEntry.Rows)
                    {
                        // add the change to use by recorder update
                        // using the global value to not disturb other changes
                        foreach (RecorderConfigData rec in d)
                            GetDiffgramDatasetForRecorder(recorderChanges, rec.Id).SecurityGroupAccessEntry.ImportRow(originalRow);
                    }
                }

                if (allChanges.SecurityPermissions.Count > 0)
                {
                    foreach (SecurityDataSet.SecurityPermissionsRow originalRow in allChanges.SecurityPermissions.Rows)
                    {
                        // add the change to use by recorder update
                        // using the global value to not disturb other changes
                        foreach (RecorderConfigData rec in d)
                            GetDiffgramDatasetForRecorder(recorderChanges, rec.Id).SecurityPermissions.ImportRow(originalRow);
                    }
                }

                if (allChanges.TimeProfileDefaultRoleRelation.Count > 0)
                {
                    foreach (SecurityDataSet.TimeProfileDefaultRoleRelationRow originalRow in allChanges.TimeProfileDefaultRoleRelation.Rows)
                    {
                        // add the change to use by recorder update
                        // using the global value to not disturb other changes
                        foreach (RecorderConfigData rec in d)
                            GetDiffgramDatasetForRecorder(recorderChanges, rec.Id).TimeProfileDefaultRoleRelation.ImportRow(originalRow);
                    }
                }

                if (allChanges.SecurityRoles.Count > 0)
                {
                    foreach (SecurityDataSet.SecurityRolesRow originalRow in allChanges.SecurityRoles.Rows)
                    {
                        // add the change to use by recorder update
                        // using the global value to not disturb other changes
                        foreach (RecorderConfigData rec in d)
                            GetDiffgramDatasetForRecorder(recorderChanges, rec.Id).SecurityRoles.ImportRow(originalRow);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the recorder's dataset, creating and registering an empty one on first use.
        /// </summary>
        private static SecurityDataSet GetDiffgramDatasetForRecorder(Dictionary<Guid, SecurityDataSet> recordersAffected, Guid recorderId)
        {
            SecurityDataSet diffgramForRecorder;
            if (!recordersAffected.TryGetValue(recorderId, out diffgramForRecorder))
            {
                diffgramForRecorder = new SecurityDataSet();
                recordersAffected.Add(recorderId, diffgramForRecorder);
            }
            return diffgramForRecorder;
        }

        private void SendUpdatesToRecorders(Dictionary<Guid, SecurityDataSet> recorderChanges, ICallContextInfo callContextInfo)
        {
            foreach (KeyValuePair<Guid, SecurityDataSet> recorderChange in recorderChanges)
            {
                Guid recorderId = recorderChange.Key;
                // no point doing this if recorder is disabled
                if (_server.ConfigurationLookup.IsRecorderEnabled(recorderId))
                {
                    // look for the recording service(s) for this recorder
                    foreach (Guid recorderServiceId in _server.RecorderCommManager.QueryRecorderServiceIds(recorderId))
                    {
                        try
                        {
                            _server.RecorderCommManager.UpdateSecurityConfigurationAsync(recorderServiceId,
                                new SecurityConfigurationDto(recorderChange.Value), callContextInfo);
                        }
                        catch (RecorderNotFoundException)
                        {
                            // no point in keep trying, need to do the next recorder (this is normal if recorder is offline)
                        }
                        catch (NotSupportedByLegacyRecorderException)
                        {
                            string recorderName = _server.ConfigurationLookup.FindRecorderDisplayName(recorderId);
                            // Issue System logentry
                            ServerLogManager.Instance.AddLogEntry(LogEntryId.LegacyRecorderNoSecurityUpdates,
                                                                   new []{recorderName});
                            _server.AuditAndSystemLogger.SystemLog(LogLevel.Warning, LogEntryId.LegacyRecorderNoSecurityUpdates, Guid.Empty, 
                                Environment.MachineName, SourceType.Server, 
                                () => LogDefinitions.LegacyRecorderNoSecurityUpdates, recorderName);
                        }
                    }
                }
            }
        }
    }
}
