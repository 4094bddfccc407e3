/*
 * Implements the server-management calls: license and system information, a license-filtered
 * navigation XML, chunked reads of backup files, and many configuration lookups. Most calls wrap
 * one call to a collaborator such as LicenseManager, Data, TimeProfileRole or HostingInfo. They
 * rethrow OutOfMemoryException unchanged and throw whatever HandleException returns for any other
 * exception. The navigation XML is parsed into an XmlDocument and pruned by license checks before
 * it is serialized again. ReadFile first validates a "token\name" path against the backup share,
 * then returns one slice of the file with a progress percentage.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.BackupRestore;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Management.VmoClient;
using VideoOS.Server.API;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Licensing;
using VideoOS.Server.Security;
using VideoOS.Server.Security.AccessVerification;
using VideoOS.Server.Utility;
using VideoOS.Server.Utility.Logging;
using VideoOS.Utilities;

namespace VideoOS.Server
{
    /// <summary>
    /// Main entry class for VideoServer service.
    /// </summary>
    internal sealed partial class Server : IServerServiceSupport, IServer, VideoOS.Rules.Interfaces.IRuleActionDataProvider, ISecretServerRuleActionDataProvider, IDiscoveryEngine, IServerCommandAPI, IServerEnterpriseServerConnector, IServerManagement
    {
        private static ILogger logger = DebugLoggerFactory.CreateLogger("Server");
        private static ILogger perfLogger = DebugLoggerFactory.CreateLogger("Performance");
       
        private static readonly IServerEnvironment ServerEnvironment = new ServerEnvironment();

        private static object _serverLock = new object();

        #region IServerManagement

        /// <summary>
        /// Builds a LicenseInfoXmlWriter over LicenseManager and asks it for the cache object from
        /// Data. The stop trace is in finally, so it is written on success and on failure alike.
        /// </summary>
        LicenseInformation IServerManagement.GetLicenseInformationCache()
        {
            LicensingEventTracer.Logger.TraceMethodStart("GetLicenseInformationCache");

            try
            {
                var licenseInfoXmlWriter = new LicenseInfoXmlWriter(LicenseManager);

                return licenseInfoXmlWriter.CreateLicenseInformationCache(Data);
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is rethrown untouched so that the general catch below never
                // passes it to HandleException. The same pair of catch clauses recurs in the
                // methods that follow.
                throw;
            }
            catch (Exception e)
            {
                // HandleException returns an exception rather than throwing one. The caller
                // therefore receives that returned exception in place of e.
                throw HandleException(e);
            }
            finally
            {
                LicensingEventTracer.Logger.TraceMethodStop("GetLicenseInformationCache");
            }
        }

        /// <summary>
        /// Unlike GetLicenseInformationCache, this produces an XML string. It combines the cached
        /// license information held by the service container with Data.
        /// </summary>
        string IServerManagement.GetLicenseInformation()
        {
            LicensingEventTracer.Logger.TraceMethodStart("GetLicenseInformation");

            try
            {
                var licenseInfoXmlWriter = new LicenseInfoXmlWriter(LicenseManager);
                // GetRequiredService throws InvalidOperationException when ICachedLicenseInfo is
                // not registered. That exception is then routed through HandleException like any
                // other failure.
                var cachedLicenseInfo = ServiceContainer.Instance.GetRequiredService<ICachedLicenseInfo>();
                return licenseInfoXmlWriter.CreateLicenseInformationXml(cachedLicenseInfo.CachedLicenseInfo, Data);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw HandleException(e);
            }
            finally
            {
                LicensingEventTracer.Logger.TraceMethodStop("GetLicenseInformation");
            }
        }

        /// <summary>
        /// Returns LicenseManager's system information XML, with failures converted by
        /// HandleException.
        /// </summary>
        string IServerManagement.GetSystemInformationXml()
        {
            try
            {
                return LicenseManager.SystemInformationXml;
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

        /// <summary>
        /// This method has no try/catch, so a parse error, a license lookup error or the exception
        /// below reaches the caller unconverted.
        /// </summary>
        string IServerManagement.GetNavigationXml()
        {
            string navigationXml = ConfigurationDataManager.GetNavigationXml();
            // An empty stored navigation XML is reported as NavigationXmlApplicationException
            // rather than being parsed.
            if (navigationXml.Length == 0)
            {
                throw new NavigationXmlApplicationException("Navigation XML does not exists in system settings.");
            }

            // Must remove unlicensed functionalities from the navigationXml
            var xmlDoc = new XmlDocument();
            // Malformed XML makes LoadXml throw XmlException, which propagates out of this method.
            xmlDoc.LoadXml(navigationXml);

            // The first argument is the license feature and the second is the entry ID to drop.
            // They differ in several pairs; for example, feature RemoteConnectedServices gates
            // entry RemoteConnectServers.
            RemoveNodeIfUnlicensed(xmlDoc, "AxisOneClick", "AxisOneClick");
            RemoveNodeIfUnlicensed(xmlDoc, "EvidenceLock", "EvidenceLock");
            RemoveNodeIfUnlicensed(xmlDoc, "RemoteConnectedServices", "RemoteConnectServers");
            RemoveNodeIfUnlicensed(xmlDoc, "RecordingServerFailover", "FailoverServers");
            RemoveNodeIfUnlicensed(xmlDoc, "SmartClientProfiles", "ClientProfiles");
            RemoveNodeIfUnlicensed(xmlDoc, "ManagementClientProfiles", "ManagementClientProfiles");
            RemoveNodeIfUnlicensed(xmlDoc, "ConfigurationReports", "ConfigReports");
            // The SystemMonitor feature gates two entries: SystemMonitor here and
            // SystemMonitorThreshold on the next line.
            RemoveNodeIfUnlicensed(xmlDoc, "SystemMonitor", "SystemMonitor");
            RemoveNodeIfUnlicensed(xmlDoc, "SystemMonitor", "SystemMonitorThreshold");

            // Because || short-circuits, the per-category checks run only when SearchCategories
            // itself is licensed. If any check fails, MetadataUse is removed.
            if (!LicenseManager.IsFeatureLicensed("SearchCategories") || !IsAnyMetadataCategoryLicensed())
            {
                RemoveNode(xmlDoc, "MetadataUse");
            }

            RemoveNodeIfNoChildren(xmlDoc, "RemoteConnectServers");

            // Each call opens a new connection to the management server to count video walls. A
            // failed connection counts as "none configured", so the license checks below then
            // apply.
            bool videoWallConfigured = VideoWallConfigured();

            //If there are video walls configured, don't check the licensing:
            //A customer could upgrade and had video walls, and the licensing tool not working
            if (!videoWallConfigured)
            {
                // Without a SmartWall license, the VideoWall entry is removed entirely rather than
                // redirected.
                if (!LicenseManager.IsFeatureLicensed("SmartWall"))
                {
                    RemoveNode(xmlDoc, "VideoWall");
                }
                else
                {
                    //If the feature videowall has been licensed, check the expiry date:
                    if (LicenseManager.TryGetFeatureExpiryDate("SmartWall", out DateTime expiryDate))
                    {
                        //Change data and launch to the Unlicensed.html if the date is expired:
                        if (DateTime.UtcNow.Date > expiryDate.Date)
                        {
                            // The comparison uses only the UTC date parts. On the expiry day
                            // itself the dates are equal and the entry stays unchanged; from the
                            // next UTC day on, it is redirected. When TryGetFeatureExpiryDate
                            // returns false, the entry is left as it is.
                            SetNodeUnlicensed(xmlDoc, "VideoWall");
                        }
                    }
                }
            }

            // Serializes the whole pruned document, root included, back to a string.
            return xmlDoc.OuterXml;
        }

        private static void RemoveNode(XmlDocument navigationXmlDoc, string nodeId)
        {
            XmlNode nodeToRemove = navigationXmlDoc.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//entry[@ID='{0}']", nodeId));
            if (nodeToRemove != null)
            {
                nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
            }
        }

        /// <summary>
        /// Removes the entry only when LicenseManager reports the feature as not licensed.
        /// </summary>
        private void RemoveNodeIfUnlicensed(XmlDocument navigationXmlDoc, string featureName, string nodeId)
        {
            if (!LicenseManager.IsFeatureLicensed(featureName))
            {
                RemoveNode(navigationXmlDoc, nodeId);
            }
        }

        /// <summary>
        /// Finds the first entry with the given ID anywhere in the document and removes it when it
        /// has no entry children.
        /// </summary>
        private static void RemoveNodeIfNoChildren(XmlDocument navigationXmlDoc, string nodeId)
        {
            XmlNode nodeIf = navigationXmlDoc.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//entry[@ID='{0}']", nodeId));
            if (nodeIf != null)
            {
                // Only direct children named exactly "entry" (ordinal, case-sensitive) count.
                // Text, comments or other elements do not keep the node alive.
                bool hasEntryNodes = nodeIf.ChildNodes.Cast<XmlNode>().Any(n => string.Equals(n.Name, "entry", StringComparison.Ordinal));   
                if (!hasEntryNodes)
                {
                    // remove the node
                    nodeIf.ParentNode.RemoveChild(nodeIf);
                }
            }
        }

        /// <summary>
        /// Keeps the entry in the tree but points its data at Unlicensed.html and its launch class
        /// at the help user control, so selecting it opens the unlicensed page.
        /// </summary>
        private static void SetNodeUnlicensed(XmlDocument navigationXmlDoc, string nodeId)
        {
            XmlNode nodeToSet = navigationXmlDoc.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, "//entry[@ID='{0}']", nodeId));
            if (nodeToSet != null)
            {
                // Both lookups are relative to the matched entry, so the entry must carry a data
                // element and a launch element with a classname child.
                XmlNode dataNode = nodeToSet.SelectSingleNode("data");
                dataNode.InnerText = "Unlicensed.html";

                XmlNode classnameNode = nodeToSet.SelectSingleNode("launch/classname");
                classnameNode.InnerText = "VideoOS.Administration.AddIn.UserControlHelp";
            }
        }

        /// <summary>
        /// Returns true as soon as one listed SearchCategories parameter equals "1" exactly. It
        /// returns false when none do or when every lookup throws ArgumentException.
        /// </summary>
        private bool IsAnyMetadataCategoryLicensed()
        {
            const string EnabledValue = "1";
            string[] categories = new string[]{
                "7C4765C6-BD67-45A1-9E0B-84313207379C",
                "DE799EAA-7564-4882-8E86-B0FA85919559",
                "4E22B171-B878-4751-8184-DD87B2DD65F1"};

            foreach (string category in categories)
            {
                try
                {
                    string enabled = LicenseManager.GetFeatureParameterValue("SearchCategories", category);
                    // The string comparison is ordinal, so values such as "true" or " 1" do not
                    // count as enabled.
                    if (enabled == EnabledValue)
                        return true;
                }
                catch (ArgumentException)
                {
                    // Do nothing and continue with the next category...
                }
            }

            // Reached when no category matched, including when all three lookups threw
            // ArgumentException.
            return false;
        }

        /// <summary>
        /// Reports whether the management server has at least one video wall. Any failure other
        /// than OutOfMemoryException is logged as a warning and yields false.
        /// </summary>
        private static bool VideoWallConfigured()
        {
            ServerConnection serverConnection = null;
            VmoClient vmoClient = null;
            try
            {
                // The server name and port come from the VMO communication settings in
                // ServerConfig.
                serverConnection = new ServerConnection(ServerConfig.Instance.VmoCommunicationConfiguration.ServerName) { ServerPort = ServerConfig.Instance.VmoCommunicationConfiguration.Port };
                vmoClient = new VmoClient(serverConnection);
                return vmoClient.ManagementServer.VideoWalls.Count > 0;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Logging goes through Instance.Logger, which this static method reaches through
                // the Instance member.
                Instance.Logger.LogWarning("Failed to get video walls. Error: {ExceptionMessage}", e.Message);
            }
            finally
            {
                // The null-conditional calls cover a constructor that threw before the variable
                // was assigned. The connection is disposed before the client.
                serverConnection?.Dispose();
                vmoClient?.Dispose();
            }
            // Only reached after the catch has logged a failure.
            return false;
        }

        /// <summary>
        /// Binds the generic reader to the backup share path and name from ServerConfig. The
        /// internal static helpers take both as parameters instead of reading ServerConfig
        /// themselves.
        /// </summary>
        GetFileResult IServerManagement.ReadFile(string fileName, long index, long count)
        {
            return ReadFile_Internal(fileName, index, count, ServerConfig.Instance.BackupShareFolderPath, ServerConfig.Instance.BackupShareFolderName);
        }

        /// <summary>
        /// Accepts only the form "token\name": exactly one backslash, with a first part equal to
        /// BackupRestoreContract.BackupFolderToken, ignoring case. Every shape mismatch is reported
        /// as FileNotFoundException, so a malformed name and a missing file look alike to the
        /// caller.
        /// </summary>
        internal static string ReadFile_ValidateAndDetermineFilename(string BackupShareFolderPath, string BackupShareFolderName, string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            // A name with two backslashes, such as "token\a\b", splits into three parts and is
            // rejected.
            string[] split = fileName.Split('\\');
            if (split.Length != 2)
                throw new FileNotFoundException();
            if (!string.Equals(split[0], BackupRestoreContract.BackupFolderToken, StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException();
            // The second part must equal its own Path.GetFileName. A part carrying another
            // directory separator, such as "a/b", yields "b" and is rejected.
            string requestedfile = Path.GetFileName(split[1]);
            if (!string.Equals(split[1], requestedfile, StringComparison.OrdinalIgnoreCase))
                throw new FileNotFoundException();

            // Builds BackupShareFolderPath\BackupShareFolderName\name from the validated second
            // part.
            string filename = Path.Combine(BackupShareFolderPath, BackupShareFolderName, split[1]);

            return filename;
        }

        internal static GetFileResult ReadFile_Internal(string fileName, long index, long count, string BackupShareFolderPath, string BackupShareFolderName)
        {
            // Name validation runs before the range checks, so a bad name reports
            // FileNotFoundException even when index or count is also invalid.
            string filename = ReadFile_ValidateAndDetermineFilename(BackupShareFolderPath, BackupShareFolderName, fileName);

            // Zero is allowed for both count and index. A zero count gives an empty buffer from a
            // file that exists.
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");

            // These defaults hold when index is at or past the end: the result is an empty array
            // with 100 percent.
            int readLength = 0;
            byte[] buffer = new byte[0];

            // Progress is reported as 100 unless a read starts inside the file.
            long percentCompleted = 100;
            //Open file and retrieve data
            using (FileStream fileStream = File.OpenRead(filename))
            {
                // An index equal to the length falls outside, which lets a client stop after its
                // last chunk.
                if (index < fileStream.Length)
                {
                    // Progress reflects the start offset, using integer division. For example,
                    // index 250 in a 1000-byte file gives 25.
                    percentCompleted = index * 100 / fileStream.Length;
                    fileStream.Seek(index, SeekOrigin.Begin);
                    //Allocate buffer space for data, no more than what remains of the file
                    buffer = new byte[Math.Min(count, fileStream.Length - index)];
                    // The buffer holds at most the bytes that remain. For example, a 1000-byte
                    // file with index 900 and count 500 gets a 100-byte buffer. A single Read may
                    // still return fewer bytes than requested.
                    readLength = fileStream.Read(buffer, 0, buffer.Length);
                }
            }

            //Check whether the desired (count) number of bytes was read
            if (readLength >= buffer.Length)
            {
                // A full read returns the buffer as is, including the empty case where both
                // lengths are 0.
                return new GetFileResult(buffer, (int)percentCompleted);
            }

            //Desired number of bytes was NOT returned, resize byte array
            byte[] resizedBuffer = new byte[readLength];
            // A short read is trimmed to the bytes actually read, so the caller never receives
            // trailing zero bytes.
            Array.Copy(buffer, resizedBuffer, resizedBuffer.Length);
            return new GetFileResult(resizedBuffer, (int)percentCompleted);
        }

        /// <summary>
        /// This and each lookup below load a ConfigurationDataSet from Data using the given IDs and
        /// wrap it in a ConfigurationManagerDataTransferObject. How null or empty arguments behave
        /// is left entirely to Data.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerManagement.GetLicenseByLicenseId(Guid licenseId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadLicenseByLicenseId(licenseId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareDefinitionByDigest(string digest)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareDefinitionByDigest(digest);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareByRecorderId(Guid recorderId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareByRecorderId(recorderId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareByHardwareId(Guid hardwareId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareByHardwareId(hardwareId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        /// <summary>
        /// The array is passed to Data unchanged. Duplicate or empty arrays are handled there, not
        /// here.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareByHardwareIds(Guid[] hardwareIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareByHardwareIds(hardwareIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareByHostedHardwareId(hostedHardwareId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHardwareByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHardwareByDeviceGroupId(deviceGroupId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDevicesByHardwareId(Guid hardwareId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDevicesByHardwareId(hardwareId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDevicesByRecorderId(Guid recorderId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDevicesByRecorderId(recorderId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceByDeviceId(Guid deviceId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceByDeviceId(deviceId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDevicesByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDevicesByDeviceIds(deviceIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceGroupByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceGroupByDeviceGroupId(deviceGroupId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceGroupMembersByDeviceGroupId(Guid deviceGroupId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceGroupMembersByDeviceGroupId(deviceGroupId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceGroupMembersByDeviceId(Guid deviceId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceGroupMembersByDeviceId(deviceId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceRecorderPlugin(Guid recorderPluginID, Guid deviceId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceRecorderPlugin(recorderPluginID, deviceId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceRecorderPlugins(Guid recorderPluginID, Guid[] deviceIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceRecorderPlugins(recorderPluginID, deviceIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceRecorderPluginsByDeviceId(Guid deviceId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceRecorderPluginsByDeviceId(deviceId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDevicePrivacyMaskByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDevicePrivacyMaskByDeviceIds(deviceIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceTracksByDeviceIds(Guid[] deviceIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceTracksByDeviceIds(deviceIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetDeviceGroupsByParentDeviceGroupId(Guid parentDeviceGroupId)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadDeviceGroupsByParentDeviceGroupId(parentDeviceGroupId);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHostedHardwareByIds(int[] hostedHardwareIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHostedHardwareByIds(hostedHardwareIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        ConfigurationManagerDataTransferObject IServerManagement.GetHostingServersByIds(int[] hostingServerIds)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadHostingServersByIds(hostingServerIds);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        /// <summary>
        /// Table names are forwarded as given, so the set of tables returned depends only on what
        /// Data.LoadConfigurationDataSetTables accepts.
        /// </summary>
        ConfigurationManagerDataTransferObject IServerManagement.GetConfigurationDataSetTables(string[] tableNames)
        {
            try
            {
                ConfigurationDataSet configurationDataSet = Data.LoadConfigurationDataSetTables(tableNames);
                return new ConfigurationManagerDataTransferObject(configurationDataSet);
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

        /// <summary>
        /// Returns the role IDs that TimeProfileRole reports for the given time profile, with the
        /// usual exception conversion.
        /// </summary>
        Guid[] IServerManagement.QueryRolesForDefaultTimeProfile(Guid timeProfileId)
        {
            try
            {
                return TimeProfileRole.QueryRolesForDefaultTimeProfile(timeProfileId);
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

        Guid[] IServerManagement.QueryRolesForPermissionsWithTimeProfile(Guid timeProfileId)
        {
            try
            {
                return TimeProfileRole.QueryRolesForPermissionsWithTimeProfile(timeProfileId);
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

        /// <summary>
        /// Unlike the other members here, this is a public method rather than an explicit interface
        /// implementation, so it can be called directly on Server. It forwards to HostingInfo.
        /// </summary>
        public int[] QueryHostedHardwareIdsNotAdded()
        {
            try
            {
                return HostingInfo.QueryHostedHardwareIdsNotAdded();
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

        #endregion //IServerManagement
    }
}
