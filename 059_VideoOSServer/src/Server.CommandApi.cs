/*
 * Implements the server's command and management entry points: SNMP startup, license updates
 * written through the configuration manager, management-server failover detection, plugin token
 * lookups, event triggering, endpoint discovery from the app config, and thin wrappers over
 * logging, security and licensing services. A license update loads and checks the license first,
 * then edits license rows in a ConfigurationManager, and finally sends only the changed rows as
 * one UpdateConfigurationManagerCommand. Event paths hand a TriggerEvent to both RuleEngine and
 * the recorder communication manager. Most interface methods rethrow OutOfMemoryException
 * unchanged and pass other exceptions through HandleException. Proxy commands and their responses
 * share ProxyResponseManager, keyed by proxyId.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Integration.Logging;
using VideoOS.Server.Libraries.LogServer.DataAccess;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.Platform;
using VideoOS.Server.Authorization;
using VideoOS.Server.DataComponents.Interfaces;
using VideoOS.Server.DRARIVEL;
using VideoOS.Server.Security;
using VideoOS.Server.ServiceChannel;
using VideoOS.WebService.Common;
using VideoOS.WebService.Common.ServerCommandService;
using LogEntryId = VideoOS.Common.Integration.LogEntryId;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Server
{
    internal sealed partial class Server : IServerServiceSupport, IServer, VideoOS.Rules.Interfaces.IRuleActionDataProvider,
        ISecretServerRuleActionDataProvider, IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector,
        IServerManagement
    {
        /// <summary>
        /// Start SNMP manager (control SNMP services)
        /// </summary>
        private void StartSnmpServer()
        {
            // OutOfMemoryException is caught first so it is rethrown without logging; missing or
            // stopped SNMP services only log warnings and let startup go on, while any other
            // failure is logged as an error and rethrown.
            try
            {
                OnStatusMessage(Properties.Resources.StatusStartSNMPManager);

                if (SNMPManager != null)
                {
                    // Port is assigned before Start() so the manager starts on the configured
                    // remoting port; when SNMPManager is null both steps are skipped, yet the
                    // started status message below is still reported.
                    SNMPManager.Port = ServerConfig.Instance.Snmp.RemotingPort;
                    SNMPManager.Start();
                }
                OnStatusMessage(Properties.Resources.StatusSNMPManagerStarted);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (SnmpServiceNotStartedException)
            {
                // A stopped SNMP service is not fatal: it is written both to the server log and to
                // the system log as a warning, and the method returns normally.
                ServerInfoCollector serverInfoCollector = new ServerInfoCollector();
                LogEntrySystem logEntry = new LogEntrySystem(LogEntryId.ServerSnmpServiceNotStarted, serverInfoCollector.ManagementServerId(), SourceType.Server, serverInfoCollector.ManagementServerName(), new[] { String.Empty });
                ServerLogManager.Instance.AddLogEntry(logEntry);
                AuditAndSystemLogger.SystemLog(
                            LogLevel.Warning,
                            LogEntryId.ServerSnmpServiceNotStarted,
                            serverInfoCollector.ManagementServerId(),
                            serverInfoCollector.ManagementServerName(),
                            SourceType.Server,
                            () => VideoOS.Common.Integration.Properties.LogDefinitions.ServerSNMPServiceNotStarted);
            }
            catch (SnmpServiceNotInstalledException)
            {
                // Same handling as the not-started case, but with the not-installed log id and
                // definition, so the two causes can be told apart in the logs.
                ServerInfoCollector serverInfoCollector = new ServerInfoCollector();
                LogEntrySystem logEntry = new LogEntrySystem(LogEntryId.ServerSnmpServiceNotInstalled, serverInfoCollector.ManagementServerId(), SourceType.Server, serverInfoCollector.ManagementServerName(), new[] { String.Empty });
                ServerLogManager.Instance.AddLogEntry(logEntry);
                AuditAndSystemLogger.SystemLog(
                            LogLevel.Warning,
                            LogEntryId.ServerSnmpServiceNotInstalled,
                            serverInfoCollector.ManagementServerId(),
                            serverInfoCollector.ManagementServerName(),
                            SourceType.Server,
                            () => VideoOS.Common.Integration.Properties.LogDefinitions.ServerSNMPServiceNotInstalled);
            }
            catch (Exception ex)
            {
                // The failure is reported three ways (status message, event log, system log)
                // before being rethrown; Guid.Empty and the machine name are used as the source
                // because no ServerInfoCollector is created on this path.
                OnStatusMessage(LogEntryId.InitializeServerSnmpManagerFailed, ex.Message);
                ServerLogManager.AddEventLogEntry(LogEntryId.InitializeServerSnmpManagerFailed, EventLogEntryType.Error, ex.Message);
                AuditAndSystemLogger.SystemLog(
                            LogLevel.Error,
                            LogEntryId.InitializeServerSnmpManagerFailed,
                            Guid.Empty,
                            Environment.MachineName,
                            SourceType.Server,
                            () => VideoOS.Common.Integration.Properties.LogDefinitions.InitializeServerSNMPManagerFailed,
                            ex.Message);
                // Rethrowing makes the caller see a general SNMP failure, unlike the two service
                // exceptions above, which are swallowed.
                throw;
            }
        }

        /// <summary>
        /// Updates all license data in the configuration manager. This includes saving the actual license and carrying out a license check.
        /// </summary>
        /// <param name="encryptedLicense">license (optional)</param>
        /// <param name="ownerXml">license owner information (optional)</param>
        /// <param name="sitesInformation">license sites information (optional)</param>
        public void UpdateLicenseThroughUpdateConfigurationManagerCommand(byte[] encryptedLicense, string ownerXml, string sitesInformation)
        {
            // Stays null when no license bytes are passed; it is only read inside blocks guarded
            // by hasLicenseToUpdate.
            VideoOS.Common.Interfaces.Licensing.ILicenseDocument document;

            // Local function so the license is parsed only when there are bytes to parse; parsing
            // or import errors from ImportLicenseFile propagate before any configuration row is
            // touched.
            VideoOS.Common.Interfaces.Licensing.ILicenseDocument LoadLicenseDocument()
            {
                VideoOS.Common.Interfaces.Licensing.ILicenseLoader documentLoader = LicenseFactory.CreateLicenseLoader();
                return documentLoader.ImportLicenseFile(encryptedLicense);
            }

            // Both null and a zero-length array count as "no new license", for example
            // encryptedLicense = new byte[0] gives false, so only owner and site data may change.
            bool hasLicenseToUpdate = encryptedLicense != null && encryptedLicense.Length > 0;
            document = hasLicenseToUpdate ? LoadLicenseDocument() : null;
            if (hasLicenseToUpdate)
            {
                // The current configuration is checked against the new license before anything is
                // written, so a license that does not fit makes the method throw with the stored
                // configuration unchanged.
                VideoOS.Server.DataComponents.ConfigurationDataManager.CheckConfigurationAgainstLicense(document);
            }

            VideoOS.Common.Interfaces.Licensing.ILicenseLoader licenseLoader = LicenseFactory.CreateLicenseLoader();
            // Conversion runs even when no license was supplied, but its result is only used when
            // hasLicenseToUpdate is true.
            byte[] encryptedSignedLicense = licenseLoader.ConvertLicenseForStorage(encryptedLicense);

            // The manager works on a dataset loaded from Instance.Data; edits below only mark rows
            // changed in memory, and nothing is stored until the command is processed, before the
            // using block disposes the manager.
            using (VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager = new VideoOS.Common.Integration.Configuration.ConfigurationManager(new VideoOS.Server.ConfigurationDataSetLoader(Instance.Data)))
            {
                if (hasLicenseToUpdate)
                {
                    // The SKU check runs before the license row is written, so a license with an
                    // unknown SKU throws a LicenseException and the license row is never updated.
                    UpdateDatabaseTypeInConfigurationManager(document, configurationManager);
                    UpdateLicenseInConfigurationManager(encryptedSignedLicense, configurationManager);
                }
                // Null means "leave unchanged"; an empty string is still written as owner data.
                if (ownerXml != null)
                {
                    UpdateOwnerInformationInConfigurationManager(ownerXml, configurationManager);
                }
                if (sitesInformation != null)
                {
                    UpdateSitesInformationInConfigurationManager(sitesInformation, configurationManager);
                }

                // GetChanges returns only the rows added or modified above; null means nothing
                // changed (for example all three inputs null or empty), and then no command is
                // sent.
                VideoOS.Common.Integration.Configuration.ConfigurationDataSet differences = configurationManager.Dataset.GetChanges();
                if (differences != null)
                {
                    VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject dto = new VideoOS.Common.Integration.Configuration.ConfigurationManagerDataTransferObject(differences);
                    VideoOS.Common.Integration.Command.UpdateConfigurationManagerCommand command = new VideoOS.Common.Integration.Command.UpdateConfigurationManagerCommand(dto);

                    // PersistChanges makes the command store the changes rather than only apply
                    // them in memory.
                    command.PersistChanges = true;
                    VideoOS.Common.Integration.ICallContextInfo callContextInfo = CreateServerServiceCallContextUserInfo();
                    // The command runs synchronously under the server's own call context, so it is
                    // processed before the using block ends; NullResponseSink discards any
                    // responses, so only exceptions report failure.
                    VideoOS.Common.Integration.Command.CommandProcessor.ProcessSync(command, callContextInfo, new VideoOS.Common.Integration.Command.NullResponseSink());
                }
            }
        }

        /// <summary>
        /// Inserts the server license row if none exists, otherwise overwrites its bytes and stamps
        /// LastModified in UTC so the change shows up in GetChanges.
        /// </summary>
        private static void UpdateLicenseInConfigurationManager(byte[] license, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            VideoOS.Common.Integration.Configuration.License serverLicense = null;
            // A missing server license may surface either as an exception or as null; both are
            // treated as "no row yet".
            try
            {
                serverLicense = configurationManager.Licenses.GetServerLicense();
            }
            catch (VideoOS.Common.Integration.Configuration.ConfigurationItemNotFoundException)
            {
            }
            if (serverLicense == null)
            {
                configurationManager.Licenses.AddServerLicense(license);
            }
            else
            {
                serverLicense.DataAsBytes = license;
                serverLicense.LastModified = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Only validates the license's product SKU against CorporateProductType; it throws on an
        /// invalid SKU and otherwise leaves configurationManager untouched.
        /// </summary>
        private static void UpdateDatabaseTypeInConfigurationManager(VideoOS.Common.Interfaces.Licensing.ILicenseDocument document, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            VideoOS.Management.Common.CorporateProductType productType;
            try
            {
                // Parsing ignores case, so a SKU in any letter case that matches an enum member
                // name is accepted.
                productType = (VideoOS.Management.Common.CorporateProductType)Enum.Parse(typeof(VideoOS.Management.Common.CorporateProductType), document.ProductSku, true);
            }
            catch (ArgumentException)
            {
                // ArgumentException covers a null, empty or unrecognised SKU; all invalid forms
                // are mapped to the same LicenseException with SkuFormatError.
                throw new VideoOS.Licensing.LicenseException("Product SKU not valid", VideoOS.Licensing.LicenseErrorNumber.SkuFormatError);
            }
            catch (OverflowException)
            {
                // OverflowException covers a numeric SKU outside the range of the enum's
                // underlying type.
                throw new VideoOS.Licensing.LicenseException("Product SKU not valid", VideoOS.Licensing.LicenseErrorNumber.SkuFormatError);
            }

            // Enum.Parse also accepts numeric strings, so a number that names no member, for
            // example "999" when no member has that value, parses but fails here.
            if (!Enum.IsDefined(typeof(VideoOS.Management.Common.CorporateProductType), productType))
            {
                throw new VideoOS.Licensing.LicenseException("Product SKU not valid", VideoOS.Licensing.LicenseErrorNumber.SkuFormatError);
            }
        }

        /// <summary>
        /// Same add-or-update pattern as the license row: insert when missing, otherwise replace
        /// the string and refresh LastModified so the row is picked up as changed.
        /// </summary>
        private static void UpdateSitesInformationInConfigurationManager(string sitesInformation, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            VideoOS.Common.Integration.Configuration.License licenseSitesInformation = null;
            try
            {
                licenseSitesInformation = configurationManager.Licenses.SitesInformation;
            }
            catch (VideoOS.Common.Integration.Configuration.ConfigurationItemNotFoundException)
            {
            }
            if (licenseSitesInformation == null)
            {
                configurationManager.Licenses.AddSitesInformation(sitesInformation);
            }
            else
            {
                licenseSitesInformation.DataAsString = sitesInformation;
                licenseSitesInformation.LastModified = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Adds or updates the license owner row, carrying over an existing EditOwnerLink when the
        /// new owner XML lacks one.
        /// </summary>
        private static void UpdateOwnerInformationInConfigurationManager(string ownerXml, VideoOS.Common.Integration.Configuration.ConfigurationManager configurationManager)
        {
            VideoOS.Common.Integration.Configuration.License licenseOwner = null;
            try
            {
                // A missing owner row, whether reported as an exception or as null, leads to
                // AddLicenseOwner below.
                licenseOwner = configurationManager.Licenses.LicenseOwner;
            }
            catch (VideoOS.Common.Integration.Configuration.ConfigurationItemNotFoundException)
            {
            }

            if (licenseOwner == null)
            {
                configurationManager.Licenses.AddLicenseOwner(ownerXml);
            }
            else
            {
                // The merge only runs when both the new and the stored owner data are non-empty;
                // an empty ownerXml simply replaces the stored data.
                if (!String.IsNullOrEmpty(ownerXml) && licenseOwner.HasData)
                {
                    // If the new license owner does not have an Edit Owner link, but the old one does, we need to preserve it.
                    // Looking for link in new owner info
                    XmlDocument ownerDocument = new XmlDocument();
                    // Malformed owner XML throws XmlException here, before the row is changed, and
                    // the exception leaves UpdateLicenseThroughUpdateConfigurationManagerCommand
                    // without persisting anything.
                    ownerDocument.LoadXml(ownerXml);
                    // The path is relative to the document node, so it only matches a Customer
                    // root element with a direct EditOwnerLink child.
                    XmlNode editOwnerLinkNode = ownerDocument.SelectSingleNode("Customer/EditOwnerLink");
                    // A present but empty link element counts as missing, so an empty element in
                    // the new XML is still filled from the stored owner.
                    if (editOwnerLinkNode == null || String.IsNullOrEmpty(editOwnerLinkNode.InnerXml))
                    {
                        // Looking for link in current owner info
                        XmlDocument currentOwnerDocument = new XmlDocument();
                        // The stored owner XML is parsed only when needed; if it is malformed,
                        // XmlException propagates.
                        currentOwnerDocument.LoadXml(licenseOwner.DataAsString);
                        XmlNode currentEditOwnerLinkNode = currentOwnerDocument.SelectSingleNode("Customer/EditOwnerLink");
                        string currentEditOwnerLink = currentEditOwnerLinkNode != null ? currentEditOwnerLinkNode.InnerXml : string.Empty;
                        // if the current link exists, move it to the new owner info
                        if (!String.IsNullOrEmpty(currentEditOwnerLink))
                        {
                            // The element is created by ownerDocument so it can be appended to
                            // that document; InnerXml copies the old link's content, including any
                            // markup.
                            XmlElement editOwnerLinkElement = ownerDocument.CreateElement("EditOwnerLink");
                            editOwnerLinkElement.InnerXml = currentEditOwnerLink;
                            XmlNode customerNode = ownerDocument.SelectSingleNode("Customer");
                            // If the new XML has no Customer root, the link is not added and
                            // ownerXml is stored as given.
                            if (customerNode != null)
                            {
                                customerNode.AppendChild(editOwnerLinkElement);
                                // ownerXml is replaced by the re-serialized document only when the
                                // link was actually appended; otherwise the caller's string is
                                // stored unchanged.
                                ownerXml = ownerDocument.OuterXml;
                            }
                        }
                    }
                }

                licenseOwner.DataAsString = ownerXml;
                licenseOwner.LastModified = DateTime.UtcNow;
            }
        }

        private void LicenseManager_AutomaticActivationFailedEventHandler(object sender, EventArgs e)
        {
            // Turns an automatic-activation failure into a built-in rule-engine event with the
            // server as its source, so rules can react to it.
            RuleEngine.AddTriggerEvent(new VideoOS.Rules.Interfaces.TriggerEvent(VideoOS.Rules.Interfaces.SourceGuid.Server, VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.AutomaticActivationFailed));
        }

        private void CheckAndFireMsFailoverStartEvent()
        {
            try
            {
                // The status command runs under the server's own call context rather than a
                // user's.
                ICallContextInfo serverCommandContext = CreateServerServiceCallContextUserInfo();

                var command = new CheckMsFailoverStatusCommand(true);
                // The command is queued on the local processor; the asynchronous result is read
                // below with a timeout.
                var result = ServerEnvironment.LocalCommandProcessor.ProcessCommandAsync<CheckMsFailoverStatusCommand>(command, serverCommandContext);

                // Waits at most 30 seconds for one response; a response of any other type becomes
                // null through the as cast and the event is not fired.
                MsFailoverStatusResponse response = result.GetNextResponse(TimeSpan.FromSeconds(30)) as MsFailoverStatusResponse;
                if (response != null && response.InvokeFailoverStartedEvent)
                {
                    ServerInfoCollector serverInfoCollector = new ServerInfoCollector();

                    // Wait, 160 seconds, (for the other LogServers to make sure that they have been offline for more than 2 minutes)
                    // The Event occurs when a MS Failover node is activated. Which is 'after' 2 minutes
                    Thread.Sleep(TimeSpan.FromSeconds(160));

                    // The event's source is the management server id, so rules can tell which node
                    // started.
                    RuleEngine.AddTriggerEvent(new VideoOS.Rules.Interfaces.TriggerEvent(serverInfoCollector.ManagementServerId(), VideoOS.Common.Integration.Definition.BuiltInEventTypes.EventIDs.ManagementServerFailoverNodeStarted));
                    LogEntrySystem logEntry = new LogEntrySystem(LogEntryId.MsFailoverNodeStartedEventFired, serverInfoCollector.ManagementServerId(), SourceType.Server, serverInfoCollector.ManagementServerName(), new[] { String.Empty });
                    ServerLogManager.Instance.AddLogEntry(logEntry);
                    // Logged only after the trigger event is queued, as an Information entry.
                    AuditAndSystemLogger.SystemLog(
                                LogLevel.Information,
                                LogEntryId.MsFailoverNodeStartedEventFired,
                                serverInfoCollector.ManagementServerId(),
                                serverInfoCollector.ManagementServerName(),
                                SourceType.Server,
                                () => VideoOS.Common.Integration.Properties.LogDefinitions.MsFailoverNodeStartedEventFired);

                }
            }
            catch (OutOfMemoryException e)
            {
                // Only these three exception types are logged and swallowed; any other exception
                // propagates to whoever runs the task.
                Logger.LogError("(CheckAndFireMsFailoverStartEvent) Error during execution of background task: {ExceptionMessage}", e.Message);
            }
            catch (TimeoutException e)
            {
                Logger.LogError("(CheckAndFireMsFailoverStartEvent) Error during execution of background task: {ExceptionMessage}", e.Message);
            }
            catch (ArgumentNullException e)
            {
                Logger.LogError("(CheckAndFireMsFailoverStartEvent) Error during execution of background task: {ExceptionMessage}", e.Message);
            }
        }
        /// <summary>
        /// Get a UserInfo object from the provided token.
        /// Used for communication with IServerCommandAPI (legacy plugins) which presently only use OS_AD_SID token types.
        /// </summary>
        /// <param name="token">Token used for communication between plugin and server.</param>
        /// <returns>Userinfo at the time the token was registered on the server.</returns>
        UserInfo IServerCommandAPI.GetUserInfo(string token)
        {
            try
            {
                // On a ServerApiException from the token lookup, a default UserInfo with unset
                // name and sid is returned instead of an error, so callers must check for empty
                // fields.
                UserInfo userInfo = new UserInfo();
                try
                {
                    // Only the account name and SID are copied from the identity; other identity
                    // data is dropped.
                    VideoOS.Management.Common.Identity identity = GetIdentityFromTokenEx(token);
                    userInfo.name = identity.DomainAccountName;
                    userInfo.sid = identity.Sid;
                }
                catch (ServerApiException)
                {
                }
                return userInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Get a Identity object from the provided token.
        /// Used for communication with IServerCommandAPI (plugins).
        /// </summary>
        /// <param name="token">Token used for communication between plugin and server.</param>
        /// <returns>Identity containing the token type, name and sid. Name and sid are empty when using basic authorization as the user remains hidden.</returns>
        VideoOS.Management.Common.Identity IServerCommandAPI.GetUserIdentity(string token)
        {
            try
            {
                // Starts from a default Identity so that an unrecognised token returns an empty
                // identity rather than throwing; exceptions other than ServerApiException still
                // reach the caller.
                var userInfo = new VideoOS.Management.Common.Identity();
                try
                {
                    userInfo = GetIdentityFromTokenEx(token);
                }
                catch (ServerApiException)
                {
                }
                return userInfo;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Send a command to the matrix view, to activate (set live) a specific camera.
        /// Used for communication with IServerCommandAPI.
        /// </summary>
        /// <param name="matrixMonitorId">Id of the matrix monitor (this may or may not match the item id of the view item)</param>
        /// <param name="deviceId">Id of the camera to activate</param>
        /// <param name="basicCallContextInfo">Context information to be used for processing the command.</param>
        void IServerCommandAPI.MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, BasicCallContextInfo basicCallContextInfo)
        {
            try
            {
                // A single-camera array is sent; the matrix view command takes a list of devices,
                // so activating one camera means replacing the view content with this one id.
                SetMatrixViewCommand command = new SetMatrixViewCommand(matrixMonitorId, new Guid[] { deviceId });

                // Send through command mechanism
                VideoOS.Common.Integration.Command.CommandProcessor.ProcessAsync(command, basicCallContextInfo, new VideoOS.Common.Integration.Command.NullResponseSink());
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fire a User-Defined Event.
        /// Used for communication with IServerCommandAPI.
        /// </summary>
        /// <param name="token">token used for communication between plugin and server</param>
        /// <param name="eventId">UDE identified by guid</param>
        /// <param name="metadata">collection of metadata items to be inserted with the UDE</param>
        /// <param name="basicCallContextInfo">Context information to be used for processing the command.</param>
        void IServerCommandAPI.EventTriggerWithMetadata(string token, Guid eventId, KeyValue[] metadata, BasicCallContextInfo basicCallContextInfo)
        {
            // Checked up front because the audit step below reads the user name and IP address
            // from the context.
            if (basicCallContextInfo == null)
                throw new ArgumentNullException("basicCallContextInfo");
            try
            {
                VideoOS.Server.DataComponents.ConfigurationObjects.UserDefinedEvent userDefinedEvent = null;
                try
                {
                    // Any lookup failure except OutOfMemoryException is swallowed, leaving
                    // userDefinedEvent null, so an unknown or failing event id makes the call
                    // return with no event fired and no error.
                    userDefinedEvent = VideoOS.Server.DataComponents.ConfigurationObjects.UserDefinedEvent.QueryUserDefinedEvent(eventId);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                if (userDefinedEvent != null)
                {
                    VideoOS.Rules.Interfaces.TriggerEvent eventData = null;

                    if (metadata != null)
                    {
                        // Convert to internal format
                        VideoOS.Rules.Interfaces.EventMetaDataCollection internalMetadata = new VideoOS.Rules.Interfaces.EventMetaDataCollection();
                        // Counted as long so the sum of many long strings cannot overflow; the id
                        // is fired only when the total stays strictly below MaxTotalMetadataChars.
                        long totalChars = 0;
                        foreach (KeyValue kv in metadata)
                        {
                            // Every pair is added to internalMetadata before the limit is checked;
                            // if the limit is reached, the collection is discarded and no event is
                            // fired.
                            internalMetadata.SetMetadataAsString(kv.Key, kv.Value);
                            // In case of string, length == number of chars;
                            totalChars += kv.Key.Length + kv.Value.Length;
                        }

                        // Example: keys "a" and "bb" with values "xyz" and "1234" give 1+3+2+4 =
                        // 10 chars; a total equal to the limit is rejected just like one above it.
                        if (totalChars < MaxTotalMetadataChars)
                        {
                            eventData = new VideoOS.Rules.Interfaces.TriggerEvent(VideoOS.Rules.Interfaces.SourceGuid.External, eventId, internalMetadata);
                        }
                        else
                        {
                            // Oversized metadata is only logged; the caller gets no exception, and
                            // eventData stays null so nothing is triggered or audited.
                            logger.LogError("ServerIServerApi.EventTriggerWithMetadata(), total chars in meta data reached upper limit of: {MaxTotalMetadataChars}", MaxTotalMetadataChars);
                        }
                    }
                    else
                    {
                        // A null metadata array fires the event without metadata; an empty array
                        // takes the branch above with a total of 0 chars.
                        eventData = new VideoOS.Rules.Interfaces.TriggerEvent(VideoOS.Rules.Interfaces.SourceGuid.External, eventId);
                    }

                    if (eventData != null)
                    {
                        // The rule engine gets the event first; the recorder call then receives
                        // whether any rule uses this event, as computed by
                        // RuleEngine.IsUsedInRule.
                        RuleEngine.AddTriggerEvent(eventData);

                        ((VideoOS.Server.RecorderCommunication.IRecorderComm)RecorderCommManager).TriggerCustomEventAsync(eventData, basicCallContextInfo, RuleEngine.IsUsedInRule(eventData));

                        try
                        {
                            // The audit entry is written after the event is dispatched, so an
                            // audit failure cannot stop the event; all such failures except
                            // OutOfMemoryException are ignored.
                            ServerLogManager.Instance.ServerLogEntryAuditLogger.AuditUserDefinedEventActivated(eventId, userDefinedEvent.Name, basicCallContextInfo.UserDomainAccountName, basicCallContextInfo.LocationIPAddress);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch
                        {
                            // Ignore...
                            // Auditlog may be full etc.
                        }
                    }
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
        /// Gets a list of VMO services supported by the plugin in the .config file. The search is made only for the &lt;services name="..."&gt; tags.
        /// </summary>
        /// <returns>A list of supported service names and service addresses for plugin in the .config file</returns>
        DictionaryEntry[] IServerCommandAPI.GetVmoServicesList()
        {
            // Reads the configuration file of the running executable, so the list shows the host
            // process's service model settings.
            var config = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);

            var group = System.ServiceModel.Configuration.ServiceModelSectionGroup.GetSectionGroup(config);

            var services = new List<DictionaryEntry>();
            // Each service contributes at most one entry, keyed by service name; services with no
            // usable address are left out, so an empty array means none qualified.
            foreach (System.ServiceModel.Configuration.ServiceElement svc in group.Services.Services)
            {
                var serviceName = svc.Name;
                var serviceAddress = GetServiceAddress(svc);

                if (!string.IsNullOrEmpty(serviceAddress))
                {
                    services.Add(new DictionaryEntry(serviceName, serviceAddress));
                }
            }

            return services.ToArray();
        }

        string IServerCommandAPI.GetVmoServerName()
        {
            // Returned straight from the loaded server configuration; the port getters below read
            // the same section.
            return ServerConfig.Instance.VmoCommunicationConfiguration.ServerName;
        }

        int IServerCommandAPI.GetVmoServerPort()
        {
            return ServerConfig.Instance.VmoCommunicationConfiguration.Port;
        }

        int IServerCommandAPI.GetVmoServerSecurePort()
        {
            return ServerConfig.Instance.VmoCommunicationConfiguration.HttpsPort;
        }

        private static string GetServiceAddress(System.ServiceModel.Configuration.ServiceElement svc)
        {
            string serviceAddress = null;
            // Endpoints are scanned in config order and the first match wins; the binding name is
            // compared ignoring case, so "WSHttpBinding" also matches.
            foreach (System.ServiceModel.Configuration.ServiceEndpointElement endpoint in svc.Endpoints)
            {
                // Support only endpoints with wsHttpBinding and an absolute addresses
                if (endpoint.Binding.ToUpperInvariant().Equals("wsHttpBinding", StringComparison.OrdinalIgnoreCase)
                    && endpoint.Address.IsAbsoluteUri && !string.IsNullOrEmpty(endpoint.Address.AbsoluteUri))
                {
                    // Relative endpoint addresses are skipped, since the caller needs a complete
                    // address to connect to.
                    serviceAddress = endpoint.Address.AbsoluteUri;
                    break;
                }
            }
            if (serviceAddress == null)
            {
                // If the service does not contain any supported endpoint, use the first absolute http base address of the service host.
                foreach (System.ServiceModel.Configuration.BaseAddressElement baseAddress in svc.Host.BaseAddresses)
                {
                    if (Uri.TryCreate(baseAddress.BaseAddress, UriKind.Absolute, out var baseUri) &&
                        baseUri.Scheme == Uri.UriSchemeHttp)
                    {
                        serviceAddress = baseUri.AbsoluteUri;
                        break;
                    }
                }
            }

            // Null when neither an endpoint nor a base address qualified; GetVmoServicesList then
            // omits the service.
            return serviceAddress;
        }

        void IServerEnterpriseServerConnector.ValidateToken(string token, string userHostAddress, out string userName, out string password)
        {
            // Resolving the token throws for an invalid token, so the out values are only set for
            // a recognised one.
            VideoOS.Management.Common.Identity i = GetIdentityFromTokenEx(token);
            userName = i.DomainAccountName;
            // The password is always returned empty; only the account name comes from the token's
            // identity.
            password = "";
        }

        void IServerManagement.SendCommand(Guid proxyId, VideoOS.Common.Integration.Command.CommandBase command, VideoOS.Common.Integration.BasicCallContextInfo basicCallContextInfo)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            try
            {
                // proxyId is stored on the command before processing so that its responses go to
                // ProxyResponseManager and can be fetched with GetResponses and released with
                // ReleaseGetResponses using the same id.
                command.InvocationInfo = proxyId;
                // Processing is asynchronous, so a call to GetResponses with the same proxyId and
                // a timeout must follow to collect the results.
                VideoOS.Common.Integration.Command.CommandProcessor.ProcessAsync(command, basicCallContextInfo, ProxyResponseManager);
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        VideoOS.Common.Integration.Command.ResponseBase[] IServerManagement.GetResponses(Guid proxyId, TimeSpan timeout)
        {
            try
            {
                // Waits up to timeout for responses queued for this proxyId by commands sent
                // through SendCommand.
                return ProxyResponseManager.GetResponses(proxyId, timeout);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        void IServerManagement.ReleaseGetResponses(Guid proxyId)
        {
            try
            {
                // Releases the pending response wait for this proxyId in the shared
                // ProxyResponseManager.
                ProxyResponseManager.ReleaseGetResponses(proxyId);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject IServerManagement.GetSecurityConfigurationDtoByRole(Guid roleId)
        {
            try
            {
                // The assembler receives this server instance as its data provider for building
                // the role's security data.
                return SecurityManagerAssembler.CreateDtoByRole(roleId, this);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        VideoOS.Common.Integration.Security.SecurityManagerDataTransferObject IServerManagement.GetSecurityConfigurationDtoByTables(string[] tableNames)
        {
            try
            {
                // Same as the role variant, but the DTO is built from the named tables.
                return SecurityManagerAssembler.CreateDtoByTabels(tableNames, this);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        public void RefreshIdentityCache()
        {
            // Clears only the in-memory identity cache, so later lookups must rebuild their
            // entries.
            VideoOS.Server.DataComponents.IdentityCache.ClearMemoryCache();
        }

        public void ServerRegistrationChanged()
        {
            // Closes DRARIVELMessageManager when server registration changes.
            DRARIVELMessageManager.Close();
        }

        public void DrarivelItemPositionChanged(string fqid, string newPosition)
        {
            // The FQID string is parsed here; only its ObjectId is sent as the event source.
            VideoOS.Platform.FQID itemFQID = new VideoOS.Platform.FQID(fqid);
            // Only the position string carries data; the three numeric arguments are passed as 0.
            PositioningInformation info = new PositioningInformation(newPosition, 0, 0, 0);
            DRARIVELMessageManager.SentEventToConsumer(new VideoOS.EventServer.Events.RestApi.Client.PostFreeFormEventBody
            {
                Source = itemFQID.ObjectId.ToString(),
                Type = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.DrarivelItemPositionChanged,
                Data = new VideoOS.Platform.EventsData.DrarivelItemPositionChangedEventData
                {
                    Position = info.IsPointDefined ? new VideoOS.Platform.EventsData.DrarivelItemPositionChangedEventDataPositionInfo
                    {
                        Latitude = info.Latitude,
                        Longitude = info.Longitude,
                    } : (VideoOS.Platform.EventsData.DrarivelItemPositionChangedEventDataPositionInfo)null
                },
                Time = DateTimeOffset.UtcNow
            });
        }

        public void DrarivelItemChanged(string fqid, int changeType)
        {
        }

        public void ResourceItemChanged(string resourceType, string id, string objectDisplayName, EventAction changeType)
        {
            // The event source is the home site id rather than the changed item's id, which goes
            // into RelatedItem below.
            DRARIVELMessageManager.SentEventToConsumer(new PostFreeFormEventBody
            {
                Source = HomeSiteId.ToString(),
                Type = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.SystemConfigurationChanged,
                Data = new VideoOS.Platform.EventsData.SystemConfigurationChangedEventData
                {
                    Action = (changeType == VideoOS.Server.ServiceChannel.EventAction.Deleted) ? "deleted" : (changeType == VideoOS.Server.ServiceChannel.EventAction.Added) ? "created" : "updated",
                    RelatedItem = new VideoOS.Platform.EventsData.SystemConfigurationChangedEventDataRelatedItem
                    {
                        RelatedItemRestResource = string.IsNullOrEmpty(id) ? resourceType : $"{resourceType}/{id}",
                        Name = objectDisplayName,
                    }
                },
                Time = DateTimeOffset.UtcNow
            });
        }

        public void LogServerChanged()
        {
            // Re-initializes the log data accessor so that later log queries use the changed log
            // server.
            LogDataAccessor.Initialize();
        }

        VideoOS.Common.Integration.AviConfig.AviCodec64[] IServerManagement.GetInstalledCodecs()
        {
            try
            {
                // Currently, only administrators are allowed to use this method.
                VmoSecurityManager.IsAdministrator(WcfCallContextInfo.Current.UserSid);
                return MailProcessor.GetInstalledCodecs();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        string IServerManagement.SendMail(VideoOS.Common.Integration.MailGeneratorData mailGeneratorData)
        {
            // Currently, only administrators are allowed to use this method. (No user check at the moment)
            try
            {
                // A test notification is sent with the caller's mail settings; an empty return
                // string means success.
                Instance.NotificationManager.SendTestEmailNotification(mailGeneratorData);
                return String.Empty;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Failures are returned as text rather than thrown, for example "Send failed
                // (Connection refused)" when there is an inner exception, otherwise only the outer
                // message.
                return ((e.InnerException) != null) ? string.Format(CultureInfo.CurrentCulture, "{0} ({1})", e.Message, e.InnerException.Message) : e.Message;
            }
        }

        void IServerManagement.FireCustomEvent(string eventName, string eventData, VideoOS.Common.Integration.BasicCallContextInfo basicCallContextInfo)
        {
            try
            {
                Guid eventId = Guid.Empty;
                try
                {
                    // The user-defined event is looked up by name; any failure except
                    // OutOfMemoryException leaves eventId as Guid.Empty, so an unknown name does
                    // nothing and raises no error.
                    eventId = VideoOS.Server.DataComponents.ConfigurationDataManager.FindUserDefinedEventTypeIdByName(eventName);
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch
                {
                }

                if (eventId != Guid.Empty)
                {
                    VideoOS.Rules.Interfaces.TriggerEvent triggerEvent = new VideoOS.Rules.Interfaces.TriggerEvent(VideoOS.Rules.Interfaces.SourceGuid.External, eventId);

                    // The rule engine receives the result of Clone() while the recorder call below
                    // gets the original instance, so the two consumers do not share the same
                    // object.
                    RuleEngine.AddTriggerEvent(triggerEvent.Clone());

                    ((VideoOS.Server.RecorderCommunication.IRecorderComm)RecorderCommManager).TriggerCustomEventAsync(triggerEvent, basicCallContextInfo, RuleEngine.IsUsedInRule(triggerEvent));
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        void IServerManagement.Log(LogEntry logEntry)
        {
            try
            {
                // Passed straight to the server log; failures other than OutOfMemoryException are
                // converted by HandleException, as in the other wrappers here.
                ServerLogManager.Instance.AddLogEntry(logEntry);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        void IServerManagement.Log(LogEntry[] logEntries)
        {
            try
            {
                // The batch overload passes the whole array to AddLogEntries in one call.
                ServerLogManager.Instance.AddLogEntries(logEntries);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        LogQueryResult IServerManagement.QueryLog(LogQuery logQuery)
        {
            try
            {
                // Query, export and filter all run in ServerLogManager; these wrappers only map
                // exceptions.
                return ServerLogManager.QueryLog(logQuery);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        byte[] IServerManagement.QueryLogExport(LogQuery logQuery, int codePage, CultureInfo cultureInfo)
        {
            try
            {
                // The export text is encoded with the given code page and formatted with the given
                // culture, so the byte result depends on both.
                return ServerLogManager.QueryLogExport(logQuery, codePage, cultureInfo);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        LogEntryField[] IServerManagement.QueryLogFilter(LogFilter logFilter)
        {
            try
            {
                return ServerLogManager.QueryLogFilter(logFilter);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        byte[] IServerManagement.GetLicenseRequestFromConfiguration()
        {
            try
            {
                // Locking on LicenseManager makes request creation exclusive with any other code
                // that locks the same instance.
                lock (LicenseManager)
                {
                    // Whether the MAC address is included follows the server configuration
                    // setting, not the caller.
                    return LicenseManager.CreateServerLicenseRequest(ServerConfig.Instance.IncludeMacAddressInLicenseRequest);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        void IServerManagement.UpdateLicense(byte[] encryptedLicense, string ownerXml, string sitesInformation)
        {
            // Unlike the other members, no exception mapping is done here, so license errors reach
            // the caller as thrown.
            UpdateLicenseThroughUpdateConfigurationManagerCommand(encryptedLicense, ownerXml, sitesInformation);
        }

        void IServerManagement.QueueAutomaticActivation()
        {
            try
            {
                // Only queues the activation; a failure shows up later through the
                // AutomaticActivationFailed handler and LastAutomaticActivationError.
                LicenseManager.QueueAutomaticActivation();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
        }

        VideoOS.Licensing.LicenseException IServerManagement.LastAutomaticActivationError
        {
            get
            {
                // The as cast returns null when there was no error or when the stored error is not
                // a LicenseException.
                return LicenseManager.LastAutomaticActivationError as VideoOS.Licensing.LicenseException;
            }
        }
    }
}
