/*
 * Validates, authorizes and carries out management requests for recording servers: creating one
 * with a default storage, looking servers up, updating general, public access, multicast and
 * failover settings, and listing or creating folders on a recorder. Most write methods run in the
 * same order: argument checks, then a permission check through the request context's security
 * manager, then the work itself, then audit logging, a configuration-changed event and, for
 * updates, an asynchronous server notification. Database work goes through a component created
 * from requestContext inside a using block, while folder operations go through
 * Integration.RecordingServer. Read paths hide servers the caller may not read, either by
 * returning null or false for a single id or by filtering arrays through the private
 * FilterRecordingServers overloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.DirectoryServices;
using System.IO;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Configuration;
using VideoOS.Management.Server.SharedServices;
using VideoOS.Utilities.Database;

using VideoOS.Management.Server.Log;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Management.Server
{
    #region RecordingServer class

    /// <summary>
    /// Holds one recording server's configuration as plain settable properties, and carries the
    /// static operations that read and change it. Setting a property on an instance persists
    /// nothing; changes go through the static Update and Create methods. WebServerUri and
    /// ActiveWebServerUriConfiguration are the only members computed from other properties.
    /// </summary>
    internal sealed class RecordingServer
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Updates accept this value only between -1 and 1439, the bounds passed to ValidateInt32
        /// in UpdateRecordingServerValidation.
        /// </summary>
        public int SynchronizationTime { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        /// Hostname on machine where the recording server software is installed.
        /// </summary>
        public string HostName { get; set; }

        /// <summary>
        /// Is disabled/enabled by server?
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Creation rejects a null or whitespace value through CheckStringNotNullOrWhiteSpace.
        /// </summary>
        public string TimeZoneName { get; set; }

        /// <summary>
        /// String containing the multicast settings (xml)
        /// </summary>
        public string MulticastSettings { get; set; }

        /// <summary>
        /// DevicePack on the recording server.Read only (may be null if no info about the recording server exist, e.g. recording server disabled)
        /// </summary>
        public string DevicePackInfo { get; set; }

        /// <summary>
        /// Is 64 bit operating system?
        /// </summary>
        public bool X64 { get; set; }

        /// <summary>
        /// Set together with SecondaryFailoverGroup and FailoverPort by
        /// UpdateRecordingServerFailoverSettings.
        /// </summary>
        public string PrimaryFailoverGroup { get; set; }

        public string SecondaryFailoverGroup { get; set; }

        public int FailoverPort { get; set; }

        public string FailoverHostName { get; set; }

        public string FailoverId { get; set; }

        /// <summary>
        /// Range of (sub)nets where to look for cameras.
        /// </summary>
        public string ScanRanges { get; set; }

        /// <summary>
        /// Threshold in days for scan range cleanup.
        /// </summary>
        public int ScanRangeWarning { get; set; }

        /// <summary>
        /// Determines whether the client | recording server communication is secured.
        /// </summary>
        public bool CertificateConfigured { get; set; }

        /// <summary>
        /// Hostname on machine to secure the client | recording server communication.
        /// </summary>
        public string WebServerHostName { get; set; }

        /// <summary>
        /// Port on the machine to secure the client | recording server communication.
        /// </summary>
        public int WebServerPort { get; set; }

        /// <summary>
        /// Uri of the local webservice for the recording server. Supports both http and https.
        /// </summary>
        public string WebServerUri { get { return CertificateConfigured ? UriHandling.CreateHttpsUri(WebServerHostName, WebServerPort).AbsoluteUri : UriHandling.CreateHttpUri(WebServerHostName, WebServerPort).AbsoluteUri; } }

        /// <summary>
        /// Is external access to the recorder enabled? (surveillance clients)
        /// </summary>
        public bool ActivePublicAccessEnabled { get; set; }

        /// <summary>
        /// Hosthame on firewalled machine which address is translated to recording server hosthname (surveillance clients)
        /// </summary>
        public string ActivePublicWebServerHostName { get; set; }

        /// <summary>
        /// Port on firewalled machine upon which real communication is made with recording server. (surveillance clients)
        /// </summary>
        public int ActivePublicWebServerPort { get; set; }

        /// <summary>
        /// Is external access to the recorder enabled? (only management and recording server information, no configuration is changed)
        /// </summary>
        public bool PublicAccessEnabled { get; set; }

        /// <summary>
        /// Hostname on firewalled machine that translates to recording server hostname (management and recording server information, no configuration is changed)
        /// </summary>
        public string PublicWebServerHostName { get; set; }

        /// <summary>
        /// Port on firewalled machine upon which real communication is made with recording server (management and recording server information, no configuration is changed)
        /// </summary>
        public int PublicWebServerPort { get; set; }

        /// <summary>
        /// Multicast IP Address of the running recording server
        /// </summary>
        public string MulticastServerAddress { get; set; }

        /// <summary>
        /// Specifies whether storage failure leads to shutdown of recording server? If false, recording server continues even though no storage is available.
        /// </summary>
        public bool ShutdownOnStorageFailure { get; set; }

        /// <summary>
        /// The recording server's active webserver uri configuration.
        /// Overridden by the active public webserver uri
        /// </summary>
        public string ActiveWebServerUriConfiguration
        {
            // Returns an empty string, never null, when active public access is off or its host
            // name is null or empty; the port plays no part in that decision. Otherwise the scheme
            // follows CertificateConfigured, just as WebServerUri does, but the public host and
            // port are used. Example: enabled with an empty host gives an empty string even if a
            // port is set.
            get
            {
                if (!ActivePublicAccessEnabled || string.IsNullOrEmpty(ActivePublicWebServerHostName))
                    return string.Empty;

                return CertificateConfigured
                    ? UriHandling.CreateHttpsUri(ActivePublicWebServerHostName, ActivePublicWebServerPort).AbsoluteUri
                    : UriHandling.CreateHttpUri(ActivePublicWebServerHostName, ActivePublicWebServerPort).AbsoluteUri;
            }
        }

        /// <summary>
        /// Custom Properties.
        ///
        /// If a given property does not have value, it is returned anyways with value = null;.
        /// </summary>
        public CustomProperty[] CustomProperties { get; set; }

        /// <summary>
        /// Returns 4 byte string that describes version of a server. Used by clients to determine the minor server version for conditional features.
        /// </summary>
        public string Version { get; set; }
        #region Recording Server CRUD

        /// <summary>
        /// Generates a new Guid string as the id and delegates to the overload that takes an id.
        /// The database record, the storage's RecordingServerId and the audit entry then all share
        /// that id.
        /// </summary>
        public static RecordingServer CreateRecordingServer(IGeminiRequestContext requestContext, string name, string hostName, string webServerAddress, string timeZoneName, string scanRanges, string defaultStorageName, string defaultStoragePath, int? defaultStorageRetainMinutes, long? defaultStorageMaxSizeInMB, int? defaultFailoverUdpPort)
        {
            string recordingServerId = Guid.NewGuid().ToString();
            return CreateRecordingServer(requestContext,
                                         recordingServerId,
                                         name,
                                         hostName,
                                         webServerAddress,
                                         timeZoneName,
                                         scanRanges,
                                         defaultStorageName,
                                         defaultStoragePath,
                                         defaultStorageRetainMinutes,
                                         defaultStorageMaxSizeInMB,
                                         defaultFailoverUdpPort);
        }

        /// <summary>
        /// Creates the recording server record and its default recording storage, then audits and
        /// raises an Added configuration event. Everything after the argument checks requires
        /// GENERIC_WRITE application permission and a license count that leaves room for one more
        /// enabled server. The returned object is read back from the component after insertion, not
        /// built from the arguments. If any step throws, the later steps, including the audit entry
        /// and the event, do not run.
        /// </summary>
        public static RecordingServer CreateRecordingServer(IGeminiRequestContext requestContext, string recordingServerId, string name, string hostName, string webServerAddress, string timeZoneName, string scanRanges, string defaultStorageName, string defaultStoragePath, int? defaultStorageRetainMinutes, long? defaultStorageMaxSizeInMB, int? defaultFailoverUdpPort)
        {
            #region parameter checking

            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(recordingServerId, "Id", false);
            Validation.CheckName(name, "Name");
            Validation.CheckHostName(hostName, "HostName");
            Validation.CheckWebAddress(webServerAddress, true, "WebServerUri");
            Validation.CheckStringNotNullOrWhiteSpace(timeZoneName, "TimeZoneName");
            Validation.CheckAddressIntervals(scanRanges, "ScanRanges", true);

            Validation.CheckName(defaultStorageName, "DefaultStorageName");
            Validation.CheckPath(defaultStoragePath, "DefaultStoragePath");
            Validation.CheckHasValue(defaultStorageRetainMinutes, "DefaultStorageRetainMinutes");
            Validation.CheckRetainMinutes(defaultStorageRetainMinutes.Value, "DefaultStorageRetainMinutes");
            Validation.CheckHasValue(defaultStorageMaxSizeInMB, "DefaultStorageMaxSizeInMB");
            Validation.CheckMaxSize(defaultStorageMaxSizeInMB.Value, "DefaultStorageMaxSizeInMB");

            // A missing or zero failover port falls back to 11000 before the positivity check
            // runs. Examples: null becomes 11000, 0 becomes 11000, and 12000 stays 12000.
            if ((defaultFailoverUdpPort == null) || (defaultFailoverUdpPort.Value == 0))
            {
                defaultFailoverUdpPort = 11000;
            }
            Validation.CheckIsPositive(defaultFailoverUdpPort.Value, "DefaultFailoverUdpPort", false);

            #endregion parameter checking

            // Permission is checked only after every argument check, so malformed input is
            // reported before an authorization failure.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // The licensed recorder count is read once, before the component opens, and compared
            // below with the number of servers currently enabled.
            int recorderLicenseCount = requestContext.FeatureCacheManager.GetRecorderLicenseCount(requestContext);
            // This Guid is separate from recordingServerId. It is passed to CreateRecordingStorage
            // and reused as the session id for LogSession.
            Guid recordingServerGuid = Guid.NewGuid();
            // A null or empty scan range is replaced with the XML of an empty AddressIntervals, so
            // the component never receives an empty string from this method.
            if (string.IsNullOrEmpty(scanRanges))
            {
                scanRanges = new AddressIntervals().ToXml();
            }

            RecordingServer recordingServer;
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                // Number of recording servers check
                int enabled = recordingServerComponent.QueryEnabledRecordingServersCount();

                // It's ok to equal because we are about to add a new one
                if (enabled >= recorderLicenseCount)
                {
                    // Reached when every license is already used by an enabled server. For
                    // example, with 5 licenses and 5 enabled servers this throws; with 4 enabled
                    // the create continues and adds the fifth.
                    throw new UnlicensedRecordersException();
                }
                Uri webServerUri = new Uri(webServerAddress);

                // add a record in recording server table
                bool multicastLicensed =
                    requestContext.FeatureCacheManager.IsFeatureLicensed(requestContext,
                                                                         "Multicast");

                // The multicast license flag and the resolved failover port are stored with the
                // record. The id the component returns, not recordingServerId, is used for the
                // read-back.
                string newRecorderId =
                    recordingServerComponent.CreateRecordingServer(recordingServerId, name, hostName, webServerUri.Host,
                                                                   webServerUri.Port, timeZoneName, scanRanges, multicastLicensed, defaultFailoverUdpPort.Value);
                recordingServer = recordingServerComponent.QueryRecordingServer(newRecorderId);
            }

            // Add default recording storage
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                // The storage is tied to the new server through RecordingServerId and is created
                // as default, with no encryption or signing. Retention and size are read with
                // .Value after the earlier CheckHasValue calls; reading .Value on a null would
                // throw InvalidOperationException.
                RecordingStorage newRecordingStorage = new RecordingStorage
                {
                    Id = Guid.NewGuid().ToString(),
                    Name = defaultStorageName,
                    Description = string.Empty,
                    Path = defaultStoragePath,
                    IsDefault = true,
                    CreatedDate = DateTime.UtcNow,
                    LastModified = DateTime.UtcNow,
                    RetainMinutes = defaultStorageRetainMinutes.Value,
                    MaxSize = defaultStorageMaxSizeInMB.Value,
                    Encryption = EncryptionMethod.None,
                    Signing = false,
                    RecordingServerId = recordingServerId
                };

                // Marking the storage as default is a second call after the insert, on the same
                // component and with the storage id generated above.
                recordingStorageComponent.CreateRecordingStorage(newRecordingStorage, recordingServerGuid);
                recordingStorageComponent.SetRecordingStorageAsDefault(newRecordingStorage.Id);
            }

            using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
            {
                // Guid.Parse throws FormatException for an id that is not Guid text. By this point
                // the server and storage writes have already been issued.
                vmoLogManager.LogEntryAuditLogger.AuditRecordingServerCreate(Guid.Parse(recordingServerId), name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
                vmoLogManager.LogSession(recordingServerGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The event is raised last, after audit logging has completed, with the server name as
            // its display text.
            Integration.FireConfigurationChanged(requestContext, nameof(RecordingServer), recordingServerId, EventAction.Added, name);

            return recordingServer;
        }

        /// <summary>
        /// Queries the recording server by its id
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="recordingServerId"></param>
        /// <returns></returns>
        public static RecordingServer QueryRecordingServer(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // The id is checked before the permission lookup, so a malformed id fails without any
            // security call.
            Validation.CheckObjectId(recordingServerId, "Id", false);

            RecordingServer recordingServer = null;

            // Security
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_READ",
                recordingServerId) == false)
            {
                // A caller without read permission gets null rather than an exception, so a null
                // result alone does not show that the server is absent.
                return null;
            }

            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServer = recordingServerComponent.QueryRecordingServer(recordingServerId);
            }

            return recordingServer;
        }

        /// <summary>
        /// Checks if recording server exists
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="recordingServerId"></param>
        /// <returns>True if recording server exists, else otherwise</returns>
        public static bool RecordingServerExists(IGeminiRequestContext requestContext, string recordingServerId)
        {
            Validation.CheckObjectId(recordingServerId, "Id", false);

            // Security
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_READ",
                recordingServerId) == false)
            {
                // Without read permission the server is reported as not existing, which matches
                // the null QueryRecordingServer returns in the same case.
                return false;
            }

            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                // Existence is decided by fetching the full record and testing it for null.
                return recordingServerComponent.QueryRecordingServer(recordingServerId) != null;
            }
        }

        /// <summary>
        /// Runs the argument checks and the GENERIC_WRITE object check that UpdateRecordingServer
        /// depends on. Being public, it can also be called on its own to vet a request without
        /// touching the database. Name, description and synchronization time are checked with a
        /// trailing true, while the id is checked with false.
        /// </summary>
        public static void UpdateRecordingServerValidation(
                                                           IGeminiRequestContext requestContext,
                                                           string recordingServerId,
                                                           string name,
                                                           string description,
                                                           int? synchronizationTime)
        {
            Validation.CheckObjectId(recordingServerId, "Id", false);
            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            Validation.ValidateInt32(synchronizationTime, "SynchronizationTime", -1, 1439, true);

            // Security
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_WRITE",
                recordingServerId);
        }

        /// <summary>
        /// Checks the public access and multicast values that
        /// UpdateRecordingServerServiceConfigurable writes, and ends with the GENERIC_WRITE object
        /// check, so bad arguments are reported before a permission failure.
        /// </summary>
        public static void UpdateRecordingServerServiceConfigurableValidation(
            IGeminiRequestContext requestContext,
            string recordingServerId,
            bool? publicAccessEnabled,
            string publicWebserverHostName,
            int? publicWebserverPort,
            bool? shutdownOnStorageFailure,
            string multicastServerAddress)
        {
            Validation.CheckPublicWebAddress(publicWebserverHostName, "PublicWebserverHostName");
            // The port must fall within IPEndPoint.MinPort to IPEndPoint.MaxPort, that is 0 to
            // 65535.
            Validation.ValidateInt32(publicWebserverPort, "PublicWebserverPort", IPEndPoint.MinPort, IPEndPoint.MaxPort, true);

            // Calling true.Equals on the nullable treats null and false alike, so the blank host
            // and zero port rules apply only when public access is explicitly switched on.
            if (true.Equals(publicAccessEnabled))
            {
                if (string.IsNullOrEmpty(publicWebserverHostName))
                {
                    throw new ArgumentException("PublicWebAddress cannot be blank when PublicAccessEnabled is true", "PublicWebserverHostName");
                }

                // Through lifted comparison a null port is not equal to 0. With access enabled, a
                // null port therefore passes this check and only an explicit 0 is rejected.
                if (publicWebserverPort == 0)
                {
                    throw new ArgumentException("PublicWebPort cannot be 0 when PublicAccessEnabled is true", "PublicWebserverPort");
                }
            }

            // The multicast address is checked whatever the value of publicAccessEnabled.
            Validation.ValidateMulticastIP(multicastServerAddress, "multicastServerAddress", true);

            // Security
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_WRITE",
                recordingServerId);
        }

        #region Update Recording Server

        /// <summary>
        /// Validates and authorizes, then updates through the component under a fresh session id
        /// and reads the record back. It then raises an Updated event, logs the session under that
        /// same id and finally notifies the server asynchronously. The returned object is the
        /// read-back record, so it shows what was stored.
        /// </summary>
        public static RecordingServer UpdateRecordingServer(IGeminiRequestContext requestContext, string recordingServerId, string name, string description, int? synchronizationTime, CustomProperty[] customProperties)
        {
            UpdateRecordingServerValidation(requestContext, recordingServerId, name, description, synchronizationTime);

            RecordingServer recordingServer = null;

            // This sessionId links the component's update to the LogSession entry written after
            // the event.
            Guid sessionId = Guid.NewGuid();
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServerComponent.UpdateRecordingServer(recordingServerId, name, description, synchronizationTime, customProperties, sessionId);
                recordingServer = recordingServerComponent.QueryRecordingServer(recordingServerId);
            }

            // Id and Name come from the read-back record, not from the arguments.
            Integration.FireConfigurationChanged(requestContext, nameof(RecordingServer), recordingServer.Id, EventAction.Updated, recordingServer.Name);
            using (VmoLogManager vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // Notification is the last step, after both the event and the session log.
            Integration.TryNotifyServerAsync();

            return recordingServer;
        }

        #endregion Update Recording Server

        #region Update Recording Server Service Configurable

        /// <summary>
        /// Validates, writes the public access, storage shutdown and multicast address settings
        /// through the component, raises an Updated event with an empty display name, and notifies
        /// the server. Nothing is read back or returned.
        /// </summary>
        public static void UpdateRecordingServerServiceConfigurable(
                                IGeminiRequestContext requestContext,
                                string recordingServerId,
                                bool? publicAccessEnabled,
                                string publicWebAddress,
                                int? publicWebPort,
                                bool? shutdownOnStorageFailure,
                                string multicastServerAddress)
        {
            UpdateRecordingServerServiceConfigurableValidation(requestContext, recordingServerId, publicAccessEnabled, publicWebAddress, publicWebPort, shutdownOnStorageFailure, multicastServerAddress);

            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServerComponent.UpdateRecordingServerServiceConfigurable(recordingServerId, publicAccessEnabled,
                                                                                     publicWebAddress, publicWebPort, shutdownOnStorageFailure, multicastServerAddress);
            }

            Integration.FireConfigurationChanged(requestContext, nameof(RecordingServer), recordingServerId, EventAction.Updated, string.Empty);

            Integration.TryNotifyServerAsync();
        }

        /// <summary>
        /// Checks the id, requires GENERIC_WRITE on that server and stores the settings text. It
        /// then raises an event under the category "RecordingServerMulticast", built by appending
        /// to nameof(RecordingServer), and notifies the server.
        /// </summary>
        public static void UpdateRecordingServerMulticastSettings(IGeminiRequestContext requestContext, string recordingServerId, string multicastSettings)
        {
            // Validation
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            // Security
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_WRITE",
                recordingServerId);

            // CheckObjectId takes the id by ref, so any change it makes to the id is what both the
            // permission check and this call receive.
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServerComponent.UpdateRecordingServerMulticastSettings(recordingServerId, multicastSettings);
            }

            Integration.FireConfigurationChanged(requestContext, nameof(RecordingServer) + "Multicast", recordingServerId, EventAction.Updated, string.Empty);
            Integration.TryNotifyServerAsync();
        }

        /// <summary>
        /// Follows the same sequence as the multicast update: both failover group ids and the port
        /// are passed to the component, and the event is raised under the plain
        /// nameof(RecordingServer) category.
        /// </summary>
        public static void UpdateRecordingServerFailoverSettings(IGeminiRequestContext requestContext, string recordingServerId, string primaryFailoverGroupId, string secondaryFailoverGroupId, int failoverPort)
        {
            // Validation
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            // Security
            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_WRITE",
                recordingServerId);

            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServerComponent.UpdateRecordingServerFailoverSettings(recordingServerId,
                                                                                  primaryFailoverGroupId,
                                                                                  secondaryFailoverGroupId,
                                                                                  failoverPort);
            }

            Integration.FireConfigurationChanged(requestContext, nameof(RecordingServer), recordingServerId, EventAction.Updated, string.Empty);
            Integration.TryNotifyServerAsync();
        }

        #endregion Update Recording Server Service Configurable

        /// <summary>
        /// Returns array of recording servers matching given ids.
        /// </summary>
        /// <param name="requestContext">Request context.</param>
        /// <param name="recordingServerIds">Array of recording server ids.</param>
        /// <returns>Array of recording servers.</returns>
        public static RecordingServer[] QueryRecordingServersByIds(IGeminiRequestContext requestContext, string[] recordingServerIds)
        {
            // The fetch runs first; access control follows by dropping each server without
            // GENERIC_READ, so the result can be shorter than the list of requested ids.
            RecordingServer[] recordingServers;
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                recordingServers = recordingServerComponent.QueryRecordingServersByIds(recordingServerIds);
            }
            return FilterRecordingServers(requestContext, recordingServers);
        }

        /// <summary>
        /// Returns all Recording Server Ids
        /// </summary>
        /// <param name="requestContext"></param>
        /// <returns>All Recording Server Id's</returns>
        public static string[] QueryRecordingServerIds(IGeminiRequestContext requestContext)
        {
            string[] recordingServers;
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                // Ids are filtered by the same per-server GENERIC_READ rule as full records.
                recordingServers = recordingServerComponent.QueryRecordingServerIds();
            }
            return FilterRecordingServers(requestContext, recordingServers);
        }

        public static string[] QueryRecordingServerIdsByServerGroupId(IGeminiRequestContext requestContext, string serverGroupId)
        {
            Validation.CheckObjectId(ref serverGroupId, "serverGroupId", false);
            string[] recordingServers;
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                // The component limits the ids to the given server group, and then the ids the
                // caller cannot read are removed.
                recordingServers = recordingServerComponent.QueryRecordingServerIds(serverGroupId);
            }
            return FilterRecordingServers(requestContext, recordingServers);
        }

        private static RecordingServer[] FilterRecordingServers(IGeminiRequestContext requestContext, IEnumerable<RecordingServer> recordingServers)
        {
            // Pairs each server with its own Id so that SecurityFilterUtilities.FilterItems can
            // check GENERIC_READ per id and return the matching server objects as an array.
            return SecurityFilterUtilities.FilterItems(requestContext,
                                                   SecurityNamespaceIdentifier.RecordingServer,
                                                   "GENERIC_READ",
                                                   recordingServers.Select(r => (item: r, id: r.Id))
                                                  ).ToArray();
        }

        private static string[] FilterRecordingServers(IGeminiRequestContext requestContext, IEnumerable<string> recordingServerIds)
        {
            // For bare ids, each string serves as both the item and the id in the tuple.
            return SecurityFilterUtilities.FilterItems(requestContext,
                                                   SecurityNamespaceIdentifier.RecordingServer,
                                                   "GENERIC_READ",
                                                   recordingServerIds.Select(r => (item: r, id: r))
                                                  ).ToArray();
        }

        #endregion Recording Server CRUD
        #region Read Normal Directories

        /// <summary>
        /// Reads the drives on to the recorder.
        /// </summary>
        /// <returns>List of drives</returns>
        public static string[] ReadDrivesOnRecorder(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Validation
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            // Security
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_READ",
                recordingServerId) == false)
            {
                throw new RecordingServerNotFoundException(); // To make SDK client recreate once server goes down
            }

            // Unlike CreateDirectoryOnRecorder, no database lookup precedes this call; the id goes
            // straight to Integration.RecordingServer.
            return Integration.RecordingServer.ReadDrivesOnRecorder(recordingServerId);
        }

        /// <summary>
        /// Reads the directories on to the recorder.
        /// </summary>
        /// <returns>List of directories</returns>
        public static string[] ReadDirectoriesOnRecorder(IGeminiRequestContext requestContext, string recordingServerId, string currentDir)
        {
            // Validation
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            // Rejects a null or empty path, and any path containing a character from
            // Path.GetInvalidPathChars such as a NUL character. This happens before permission is
            // checked.
            if (string.IsNullOrEmpty(currentDir) || currentDir.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                throw new DirectoryInvalidException();
            }

            // Security
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_READ",
                recordingServerId) == false)
            {
                throw new RecordingServerNotFoundException(); // To make SDK client recreate once server goes down
            }

            return Integration.RecordingServer.ReadDirectoriesOnRecorder(recordingServerId, currentDir);
        }

        /// <summary>
        /// Creates the directory on the recorder.
        /// </summary>
        public static void CreateDirectoryOnRecorder(IGeminiRequestContext requestContext, string recordingServerId, string newDirFullName)
        {
            // Validation
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            // Uses the same path rule as ReadDirectoriesOnRecorder, but the permission required
            // below is GENERIC_WRITE instead of GENERIC_READ.
            if (string.IsNullOrEmpty(newDirFullName) || newDirFullName.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                throw new DirectoryInvalidException();
            }

            // Security
            if (requestContext.GetSecurityManagerService().HasObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "GENERIC_WRITE",
                recordingServerId) == false)
            {
                throw new RecordingServerNotFoundException(); // To make SDK client recreate once server goes down
            }

            string recordingServerName;

            // The server name is fetched both to confirm that the record exists and to label the
            // audit entry.
            using (IRecordingServerComponent recordingServerComponent = requestContext.CreateRecordingServerComponent())
            {
                var server = recordingServerComponent.QueryRecordingServer(recordingServerId);
                recordingServerName = server?.Name;
            }

            // A missing record, or one whose name is null or empty, is treated as not found before
            // anything is sent to the recorder.
            if (string.IsNullOrEmpty(recordingServerName))
            {
                throw new RecordingServerNotFoundException(); // To make SDK client recreate once the server goes down
            }

            Integration.RecordingServer.CreateDirectoryOnRecorder(recordingServerId, newDirFullName);

            // Auditing happens only after CreateDirectoryOnRecorder returns, so a creation that
            // throws leaves no audit entry.
            using (var vmoLogManager = new VmoLogManager(requestContext))
            {
                vmoLogManager.LogEntryAuditLogger.AuditDirectoryCreatedOnRecorder(Guid.Parse(recordingServerId), recordingServerName, newDirFullName, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        #endregion Read Normal Directories
    }

    #endregion RecordingServer class
}
