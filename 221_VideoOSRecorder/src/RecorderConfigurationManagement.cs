/*
 * Applies configuration and security changes that arrive as diffgrams to the recorder.
 * UpdateConfigurationIfVersionOk gates each incoming object by version number and passes it to
 * either UpdateConfigurationDataSetFromDiffGram or UpdateSecurityDatasetFromDiffGram. The
 * configuration path preprocesses the diffgram, applies it to ConfigurationDatasetHolder, and then
 * hands a copy to each subsystem in a fixed order. ConfigurationUpdateTrace can write encrypted
 * XML snapshots of each stage when a registry switch is set.
 */
using System;
using Microsoft.Extensions.Logging;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Misc.Extensions;


namespace VideoOS.Recorder
{
    partial class Recorder
    {
        /// <summary>
        /// Captures one configuration update for optional diagnostic dumps; a new instance is made
        /// per update.
        /// </summary>
        private class ConfigurationUpdateTrace
        {
            /// <summary>
            /// Taken once at construction, so every dump of the same update gets the same time
            /// prefix in its file name.
            /// </summary>
            public DateTime Time { get; private set; }
            public bool DoDumps { get; private set; }

            private string baseDumpDirectory;
            /// <summary>
            /// Built and created on first read, then cached; instance 0 uses the common
            /// ConfigUpdates folder, and any other instance id gets its own
            /// Instances\{id}\ConfigUpdates folder.
            /// </summary>
            public string BaseDumpDirectory
            {
                get
                {
                    if (baseDumpDirectory == null)
                    {
                        baseDumpDirectory = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\ConfigUpdates\", OemResources.Instance.Recorder.CommonApplicationDataFolder);
                        if (RecorderProcessParameters.Instance.InstanceId != 0)
                        {
                            baseDumpDirectory = string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\Instances\{1}\ConfigUpdates\",
                                                              OemResources.Instance.Recorder.CommonApplicationDataFolder,
                                                              RecorderProcessParameters.Instance.InstanceId);
                        }
                        if (!System.IO.Directory.Exists(baseDumpDirectory))
                            System.IO.Directory.CreateDirectory(baseDumpDirectory);
                    }
                    return baseDumpDirectory;
                }
            }
            public ConfigurationUpdateTrace()
            {
                Time = DateTime.UtcNow;
                // Dumping is on only when the DoConfigDumps value exists and is nonzero; a missing
                // key or value leaves DoDumps false, and every dump method then does nothing.
                var recorderRegKey = Microsoft.Win32.RegistryEx.LocalMachine.OpenSubKey(@"SOFTWARE\VideoOS\Recorder", false, true);
                if (recorderRegKey != null)
                    DoDumps = recorderRegKey.GetValue("DoConfigDumps") != null && (int)recorderRegKey.GetValue("DoConfigDumps") != 0;
            }
            public void DumpDiffgram(ConfigurationDataSet diffGram, string name)
            {
                if (diffGram == null)
                    return;
                if (DoDumps)
                {
                    WriteData(diffGram, XmlWriteMode.DiffGram, name);
                }
            }
            public void DumpConfigurationDataSet(ConfigurationDataSet configurationDataSet, string name)
            {
                if (DoDumps)
                {
                    WriteData(configurationDataSet, XmlWriteMode.IgnoreSchema, name);
                }
            }

            /// <summary>
            /// Serialises the dataset to indented UTF-8 XML in memory, encrypts the text, and
            /// writes it to a file named from the update time and the stage name.
            /// </summary>
            private void WriteData(ConfigurationDataSet dataset, XmlWriteMode xmlWriteMode, string name)
            {
                string xml;
                var settings = new System.Xml.XmlWriterSettings();
                settings.OmitXmlDeclaration = false;
                // A UTF-8 encoding without a byte order mark.
                settings.Encoding = new System.Text.UTF8Encoding(false); // instead of Unicode
                settings.Indent = true;

                using (var ms = new System.IO.MemoryStream())
                using (var writer = System.Xml.XmlWriter.Create(ms, settings))
                {
                    dataset.WriteXml(writer, xmlWriteMode);
                    // Closing the writer flushes its buffered output into the memory stream;
                    // otherwise ms.ToArray could return incomplete XML.
                    writer.Close();
                    xml = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                }

                var encryptedXml = XmlEncryptionHelper.EncryptConfigurationDataSet(xml, DataSetCacheAccessor.EncryptUsingDataProtection);
                var fileName = FormatFileName(name);
                System.IO.File.WriteAllText(fileName, encryptedXml);
            }

            /// <summary>
            /// Overload for the live holder: it takes the holder's own XML rather than serialising
            /// a dataset here, and encrypts it the same way.
            /// </summary>
            public void DumpConfigurationDataSet(ConfigurationDatasetHolder configurationDataSetHolder, string name)
            {
                if (DoDumps)
                {
                    var encryptedXml = XmlEncryptionHelper.EncryptConfigurationDataSet(
                        configurationDataSetHolder.DataSetAsXml(),
                        DataSetCacheAccessor.EncryptUsingDataProtection);
                    var fileName = FormatFileName(name);
                    System.IO.File.WriteAllText(fileName, encryptedXml);
                }
            }

            private string FormatFileName(string name)
            {
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\{1:HH.mm.ss.fff}-{2}.xml", BaseDumpDirectory, Time, name);
            }
        }

        /// <summary>
        /// Result codes for a configuration refresh: 0 success, then not compatible, reconnect
        /// required and failed.
        /// </summary>
        private enum RefreshConfigStatus
        {
            Success = 0,
            ConfigurationNotCompatible = 1,
            ReconnectRequired = 2,
            Failed = 3,
        }
        /// <summary>
        /// Both arguments are checked for null before the lock is taken. All configuration updates
        /// are serialised on _updateConfigurationLock, and the finally block clears
        /// PossibleMoveHwInProgress on every exit, including the early return and thrown
        /// exceptions.
        /// </summary>
        public void UpdateConfigurationDataSetFromDiffGram(ConfigurationDataSet configurationDataSet, UpdateConfigurationDataSetOptions options, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            if (configurationDataSet == null)
                throw new ArgumentNullException("configurationDataSet");
            if (responseSink == null)
                throw new ArgumentNullException("responseSink");

            lock (_updateConfigurationLock)
            {
                // The three option flags are read independently, so any combination can be set at
                // once.
                var forcePersist = options.HasFlag(UpdateConfigurationDataSetOptions.ForcePersist);
                var replaceHardware = options.HasFlag(UpdateConfigurationDataSetOptions.ReplaceHardware);
                var localUpdateHardware = options.HasFlag(UpdateConfigurationDataSetOptions.LocalUpdateHardware);

                try
                {
                    OnStatusMessage(Properties.Resources.StatusUpdateConfiguration);

#region Trace changes in configuration
                    var cfgTrace = new ConfigurationUpdateTrace();
                    cfgTrace.DumpDiffgram(configurationDataSet, "DiffGram1-BeforePreprocess");
                    // Preprocessing happens before anything is applied; later steps rely on it
                    // hiding recorders that belong to other servers.
                    var preprocessedDiffGram = ConfigurationDatasetHolder.PreprocessDiffgram(configurationDataSet);
                    cfgTrace.DumpDiffgram(preprocessedDiffGram, "DiffGram2-AfterPreprocess");
                    cfgTrace.DumpConfigurationDataSet(ConfigurationDatasetHolder, "DataSet1-BeforeUpdate");

                    // Make copy of configuration before updates
                    ConfigurationDataSet diffGramcopy = preprocessedDiffGram.Copy() as ConfigurationDataSet;

                    // The copy above keeps the preprocessed diffgram as it was before this call,
                    // and every following step reads only that copy.
                    ConfigurationDatasetHolder.UpdateConfigurationDatasetFromDiffgram(preprocessedDiffGram, forcePersist, localUpdateHardware);
                    cfgTrace.DumpConfigurationDataSet(ConfigurationDatasetHolder, "DataSet2-AfterUpdate");

#endregion

                    // Commands to take care of before calling Recorder and communicating internally

                    UpdateConfigurationDataSetFromDiffGram_StatusManager(diffGramcopy);

                    // If this recorder itself was deleted, the update stops here. Licensing,
                    // subsystems and events get nothing, and the finally block still runs.
                    if (UpdateConfigurationDataSetFromDiffGram_RecorderShutdown(diffGramcopy, responseSink))
                    {
                        return; // The recorder is not to communicate at all, if it shuts down according to configuration
                    }

                    // The license step must come before Engine, because its privacy-protection
                    // flag is passed to Engine's update.
                    UpdateConfigurationDataSetFromDiffGram_License(diffGramcopy, out var licenseChanged, out var isPrivacyProtectionLicensingChanged);

                    UpdateConfigurationDataSetFromDiffGram_MediaDbManager(diffGramcopy);
                    UpdateConfigurationDataSetFromDiffGram_FailoverResponseServer(diffGramcopy);
                    SecurityProvider.CleanupAttributesBasedOnConfigurationChanges(diffGramcopy);

                    // Propagate updates
                    Engine.UpdateConfigurationFromDiffGram(diffGramcopy, replaceHardware, isPrivacyProtectionLicensingChanged, responseSink, callContextInfo);
                    RuleEngine.UpdateConfigurationFromDiffGram(new Rules.Adapters.DiffGramConfigurationAdapter(diffGramcopy, responseSink, callContextInfo));
                    AudioMessageManager.UpdateConfigurationFromDiffGram(diffGramcopy);
                    PtzProvider.UpdateConfigurationFromDiffGram(diffGramcopy);
                    ReapplyHardwareSettingsManager.UpdateConfigurationFromDiffGram(diffGramcopy);
                    LiveMulticastProcessor.UpdateConfigurationFromDiffGram(diffGramcopy);

                    // Log settings are taken from the diffgram's SystemSettings table and applied
                    // with the recorder's log manager configuration.
                    RecorderLogManager.UpdateSystemSettings(diffGramcopy.SystemSettings, RecorderConfig.Instance.LogManager);

                    // trigger (hopefully only once per retention period) a check licenses command to Event Server
                    if (licenseChanged)
                    {
                        // The license check is scheduled, not run inline, so it runs outside this
                        // lock and after the rest of the update has finished.
                        Scheduler.ScheduleTask(new ScheduledCommand(new CheckLicensesCommand()), 500);
                    }

                    // The display name is reread from the holder after the update, so a rename in
                    // this diffgram is picked up.
                    DisplayName = ConfigurationDatasetHolder.FindSourceDisplayName(RecorderId, SourceType.Recorder);

                    OnConfigurationChanged(diffGramcopy);
                    OnStatusMessage(Properties.Resources.StatusUpdateConfigurationSuccess);


                    // Only a change that turns shutdown-on-storage-failure on starts a check. The
                    // check runs on a separate task, so the storage query and any shutdown request
                    // happen outside the update lock.
                    if (UpdateConfigurationDataSetFromDiffGram_CheckShutdownOnStorageFailure(diffGramcopy))
                    {
                        System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            if (!MediaDbManager.AreAllStoragesOnline())
                                OnRequestShutdown();
                        });
                    }
                    return;
                }
                catch (OutOfMemoryException oomEx)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusUpdateConfigurationFailed, ex);
                    throw;
                }
                finally
                {
                    // This flag is cleared whether the update succeeded, returned early or failed.
                    ConfigurationDatasetHolder.PossibleMoveHwInProgress = false;
                }
            }
        }


        /// <summary>
        /// Checks for license updates, make copy of new license if they appear and update the loicense manager if necessary.
        ///
        /// Note: no actions that might trigger a diffgram update must be done in here - this will result in a deadlock.
        /// </summary>
        private void UpdateConfigurationDataSetFromDiffGram_License(ConfigurationDataSet diffGramCopy, out bool licenseChanged, out bool isPrivacyProtectionLicensingChanged)
        {
            licenseChanged = false;
            // Records the privacy masking feature state before the license changes. The XOR at the
            // end compares it with the state after the change.
            bool wasDoNotLicenseValidationFeatureLicensesPrivacyProtection = LicenseManager.IsFeatureLicensedDoNotValidateLicense("ExtendedPrivacyMasking");
            //We know that hardware does not change in a diffgram update
            //multiple hardware brands can give the same license for a device, so always handle license updates
            ConfigurationDataSet.LicenseRow newLicenseRow = diffGramCopy.License.FindByIDLicense(RecorderId);

            // A license row keyed by this recorder's id in the diffgram counts as a new license,
            // and its text is passed to the license manager as UTF-8 bytes.
            if (newLicenseRow != null)
            {
                Logger.LogInformation("New license received from server");
                licenseChanged = true;
                LicenseManager.UpdateLicense(System.Text.Encoding.UTF8.GetBytes(newLicenseRow.Data));
            }
            else
            {
                //Uninstall all devices caused the delete event
                ConfigurationDataSet.LicenseDataTable deletedLicenses = diffGramCopy.License.GetChanges(DataRowState.Deleted) as ConfigurationDataSet.LicenseDataTable;
                // GetChanges returns null when the table has no deleted rows.
                if (deletedLicenses != null)
                {
                    // Deleted rows cannot be found or read by key. RejectChanges on this separate
                    // change table restores them, so FindByIDLicense can locate this recorder's
                    // row.
                    deletedLicenses.RejectChanges();
                    ConfigurationDataSet.LicenseRow deletedLicenseRow = deletedLicenses.FindByIDLicense(RecorderId);

                    if (deletedLicenseRow != null)
                    {
                        // Only a deleted license belonging to this recorder clears the license
                        // manager; deletions for other recorders are ignored.
                        LicenseManager.UpdateLicense(null);
                    }
                }
            }

            bool isFeatureLicensedPrivacyProtection = LicenseManager.IsFeatureLicensed("ExtendedPrivacyMasking");
            // True when the two checks differ. For example, false before a new license and true
            // after gives true, and Engine is told that privacy protection licensing changed.
            isPrivacyProtectionLicensingChanged = wasDoNotLicenseValidationFeatureLicensesPrivacyProtection ^ isFeatureLicensedPrivacyProtection;
        }


        /// <summary>
        /// Returns true only when the diffgram deletes the recorder with this RecorderId; the
        /// caller then stops processing the update.
        /// </summary>
        private bool UpdateConfigurationDataSetFromDiffGram_RecorderShutdown(ConfigurationDataSet diffGramCopy, IResponseSink responseSink)
        {
            //Check if own recorder is deleted i case sm shutdown this recorder
            ConfigurationDataSet.RecordersDataTable deletedRecordersTable = diffGramCopy.Recorders.GetChanges(DataRowState.Deleted) as ConfigurationDataSet.RecordersDataTable;
            if (deletedRecordersTable != null)
            {
                // PreprocessDiffgram ensures that IsDataVisible is set to false for recorders that are not of this server - so we can get the deleted row without checking IsAllowed
                deletedRecordersTable.RejectChanges();
                ConfigurationDataSet.RecordersRow deletedThisRecorderRow = deletedRecordersTable.FindByIDRecorder(RecorderId.ToString());
                if (deletedThisRecorderRow != null)
                {
                    // The success response is added before the two-second pause and
                    // OnRecorderDeleted, so the caller is answered before deletion handling
                    // begins.
                    responseSink.AddResponse(new SuccessResponse());
                    Thread.Sleep(2000);
                    OnRecorderDeleted();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks only at modified rows and only at this service's row. It compares the Current and
        /// Original row versions of the shutdown-on-storage-failure setting.
        /// </summary>
        private bool UpdateConfigurationDataSetFromDiffGram_CheckShutdownOnStorageFailure(ConfigurationDataSet diffGramCopy)
        {
            var recorderServiceConfigurablesDataTable = diffGramCopy.RecordingServerServiceConfigurable
                .GetChanges(DataRowState.Modified) as ConfigurationDataSet.RecordingServerServiceConfigurableDataTable;
            
            if (recorderServiceConfigurablesDataTable != null)
            {
                ConfigurationDataSet.RecordingServerServiceConfigurableRow ownServiceRow =
                    recorderServiceConfigurablesDataTable.FindByPKID(ServiceId.ToString());
                if (ownServiceRow != null)
                {
                    var currentShutdownOnStorageFailure = ownServiceRow.GetShutdownOnStorageFailure(DataRowVersion.Current);
                    var originalShutdownOnStorageFailure =
                        ownServiceRow.GetShutdownOnStorageFailure(DataRowVersion.Original);

                    // True only for a false to true change. Current true with original false gives
                    // true; true to true, or any change to false, gives false.
                    return currentShutdownOnStorageFailure && (currentShutdownOnStorageFailure != originalShutdownOnStorageFailure);
                }
            }

            return false;
        }

        private void UpdateConfigurationDataSetFromDiffGram_FailoverResponseServer(ConfigurationDataSet diffGramCopy)
        {
            var service = diffGramCopy.RecordingServerService.FindById(ServiceId);
            // The failover response server is restarted only when the port in the diffgram differs
            // from the configured one; an unchanged port or a missing service row leaves it
            // running.
            if (service != null && service.failover_udp_port != RecorderConfig.Instance.FailoverServer.Port)
            {
                RecorderConfig.Instance.FailoverServer.Port = service.failover_udp_port;
                FailoverResponseServer.Restart(RecorderConfig.Instance, this);
            }
        }

        private void UpdateConfigurationDataSetFromDiffGram_StatusManager(ConfigurationDataSet diffGramCopy)
        {
            // Any EventTypes row means the whole table was sent, so event subscription state is
            // recalculated once, not per row.
            if (diffGramCopy.EventTypes.Count > 0)//event table are read at once for DataSet used to track event subscriptions. So as long as at least one row, all rows are new.
                StatusManagerRecorder.CalculateEventSubscriptionStateChanged();
        }

        private void UpdateConfigurationDataSetFromDiffGram_MediaDbManager(ConfigurationDataSet diffGramCopy)
        {
            // GetChanges with no state filter includes added, modified and deleted rows. A change
            // to the MediaDBCertificate setting is only logged, because it takes effect after a
            // restart.
            var updatedSystemSettings = diffGramCopy.SystemSettings.GetChanges() as ConfigurationDataSet.SystemSettingsDataTable;
            if (updatedSystemSettings != null)
            {
                var changedCertificate = updatedSystemSettings.FindByNameSafe("MediaDBCertificate");
                if (changedCertificate != null)
                {
                    CommunicationManager.Logger.LogInformation("The media database signing certificate was changed. Applying the certificate requires a restart of the recording server.");
                }
            }
        }
        /// <summary>
        /// Uses its own lock, separate from the configuration lock, so a security update only waits
        /// for other security updates. Failures report a status message and are rethrown.
        /// </summary>
        public void UpdateSecurityDatasetFromDiffGram(SecurityDataSet securityDataset, bool forcePersist)
        {
            lock (_updateSecurityLock)
            {
                try
                {
                    OnStatusMessage(Properties.Resources.StatusUpdateSecurityConfiguration);

                    SecurityProvider.UpdateSecurityDatasetFromDiffGram(securityDataset, forcePersist);

                    OnConfigurationChanged(securityDataset);

                    OnStatusMessage(Properties.Resources.StatusUpdateSecurityConfigurationSuccess);

                    return;
                }
                catch (OutOfMemoryException oomEx)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    OnStatusMessage(Properties.Resources.StatusUpdateSecurityConfigurationFailed, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Applies a configuration object only if it continues from the version the recorder holds.
        /// Types other than the two DTOs fall through and are only logged, with empty text and zero
        /// versions.
        /// </summary>
        public void UpdateConfigurationIfVersionOk(Object dto, Guid cmdToken, bool replaceHardware, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            if (dto == null)
                throw new ArgumentNullException("dto");

            bool versionOk = false;
            bool skip = false;
            var textId = "";
            long lastUpdateFromEvent = 0;
            long versionAktu = 0;

            // The version check, the version update and the applied update all run while this lock
            // is held, so version checks and updates happen one at a time.
            lock (_ConfigVersions)
            {
                if (dto is SystemConfigurationDto)
                {
                    SystemConfigurationDto systemConfigurationDto = dto as SystemConfigurationDto;
                    textId = "SystemConfiguration";
                    lastUpdateFromEvent = systemConfigurationDto.LastUpdate;
                    versionAktu = _ConfigVersions.ConfigVersion;
                    // Example: stored version 10 and LastUpdate 10 with NextUpdate 11 applies the
                    // update, and the stored version becomes 11. A later object with LastUpdate 10
                    // is then skipped as already applied. One with LastUpdate 12 leaves versionOk
                    // false, and nothing is applied.
                    if (systemConfigurationDto.LastUpdate == _ConfigVersions.ConfigVersion)
                    {
                        UpdateConfigurationDataSetOptions updateConfigurationDataSetOptions = UpdateConfigurationDataSetOptions.None;
                        if (replaceHardware)
                            updateConfigurationDataSetOptions = UpdateConfigurationDataSetOptions.ReplaceHardware;


                        versionOk = true;
                        // The stored version moves to NextUpdate before the diffgram is applied.
                        _ConfigVersions.ConfigVersion = (systemConfigurationDto.NextUpdate);
                        UpdateConfigurationDataSetFromDiffGram(systemConfigurationDto.DataSet, updateConfigurationDataSetOptions, responseSink, callContextInfo);
                    }
                    else if (systemConfigurationDto.LastUpdate < _ConfigVersions.ConfigVersion)
                    {
                        // Older versions count as acceptable but are not applied; only the log
                        // line records them.
                        versionOk = true;
                        skip = true;
                    }
                }
                else if (dto is SecurityConfigurationDto)
                {
                    SecurityConfigurationDto securityConfigurationDto = dto as SecurityConfigurationDto;
                    textId = "SecurityConfiguration";
                    lastUpdateFromEvent = securityConfigurationDto.LastUpdate;
                    versionAktu = _ConfigVersions.SecurityVersion;
                    if (securityConfigurationDto.LastUpdate == _ConfigVersions.SecurityVersion)
                    {
                        versionOk = true;
                        _ConfigVersions.SecurityVersion = (securityConfigurationDto.NextUpdate);
                        UpdateSecurityDatasetFromDiffGram(securityConfigurationDto.DataSet, false);
                    }
                    else if (securityConfigurationDto.LastUpdate < _ConfigVersions.SecurityVersion)
                    {
                        versionOk = true;
                        skip = true;
                    }
                }
                // The log line shows the stored version and the object's LastUpdate together, so
                // the outcome of the version check can be read from it.
                CommunicationManager.Logger.LogInformation("Update configuration ({LogText}, {CfgVer}=={CmdLast}), versionOk = {VersionOk}, skip = {Skip}, cmd-token = {CmdToken}", textId, versionAktu, lastUpdateFromEvent, versionOk, skip, cmdToken);
            }
        }

        /// <summary>
        /// A recorder counts as having failover when either a primary failover group or a hot
        /// standby service is configured, that is, when either id is not Guid.Empty.
        /// </summary>
        public bool HasFailoverServer()
        {
            var primaryFailoverGroupId = ConfigurationDatasetHolder.QueryPrimaryFailoverGroupId();
            if (primaryFailoverGroupId != Guid.Empty)
                return true;
            var hotStandbyServiceId = ConfigurationDatasetHolder.QueryHotStandbyServiceId();
            if (hotStandbyServiceId != Guid.Empty)
                return true;
            return false;
        }
    }
}
