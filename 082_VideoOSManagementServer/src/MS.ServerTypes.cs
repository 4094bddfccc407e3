/*
 * Exposes recording servers and their host information to the generic object layer, translating
 * between RecordingServer and RecordingServerInformation and the GenericObject2 property bags.
 * Queries, creation and updates go through RecordingServer's static methods, and the results are
 * flattened by private converters into named ObjectProperty2 entries. Update works the other way:
 * the incoming properties are rebuilt into a RecordingServer whose fields are then passed on. Host
 * information is read through a disposable recording server component after a permission check,
 * then wrapped as a generic object related to its recording server. The last two classes are plain
 * data carriers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.IdentityPlatform;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Simulator;
using VideoOS.Management.Server.WebApiExtension;
using VideoOS.Platform;


namespace VideoOS.Management.Server
{
    /// <summary>
    /// Generic object handler for the RecordingServer entity: each interface method hands off to a
    /// RecordingServer static and converts the result. Delete is not supported.
    /// </summary>
    [EntityName("RecordingServer")]
    internal class RecordingServerGeneric : IGenericObjectSupport2
    {
        #region IGenericObjectSupport2 Members

        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A query that yields null becomes a null generic object, because the converter
            // returns null for a null server.
            return ConvertToGenericObject2(RecordingServer.QueryRecordingServer(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Each server in the returned array becomes one generic object, in the same order.
            return ConvertToGenericObject2s(RecordingServer.QueryRecordingServersByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only two parent/child pairs are handled: all servers under the management server, or
            // the servers in one server group. Any other combination returns null rather than an
            // empty array.
            if (parentEntityName == "ManagementServer" && entityName == "RecordingServer")
                return RecordingServer.QueryRecordingServerIds(requestContext);
            else if (parentEntityName == "RecordingServerGroup" && entityName == "RecordingServer")
                return RecordingServer.QueryRecordingServerIdsByServerGroupId(requestContext, parentId);
            else
                return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Each value is read by name with TryGetProperty into a local, and the locals are
            // passed positionally to CreateRecordingServer. Numeric settings are read as nullable
            // types.
            properties.TryGetProperty<string>("Id", out string id);
            properties.TryGetProperty<string>("Name", out string name);
            properties.TryGetProperty<string>("HostName", out string hostname);
            properties.TryGetProperty<string>("WebServerUri", out string webserverUri);
            properties.TryGetProperty<string>("TimeZoneName", out string timeZoneName);
            properties.TryGetProperty<string>("ScanRanges", out string scanRanges);
            properties.TryGetProperty<int>("FailoverPort", out int? failoverPort);
            properties.TryGetProperty<string>("DefaultStorageName", out string defaultStorageName);
            properties.TryGetProperty<string>("DefaultStoragePath", out string defaultStoragePath);
            properties.TryGetProperty<int>("DefaultStorageRetainMinutes", out int? defaultStorageRetainMinutes);
            properties.TryGetProperty<long>("DefaultStorageMaxSizeInMB", out long? defaultStorageMaxSizeInMB);
            properties.TryGetProperty<int>("DefaultFailoverUdpPort", out int? defaultFailoverUdpPort);

            // The Id string is converted to a Guid by GetGuid before creation, and the new server
            // is converted back so the caller sees its stored values.
            return ConvertToGenericObject2(RecordingServer.CreateRecordingServer(requestContext, GeminiResourceComponent.GetGuid(id), name, 
                hostname, webserverUri, timeZoneName, scanRanges, defaultStorageName, defaultStoragePath, defaultStorageRetainMinutes, 
                defaultStorageMaxSizeInMB, defaultFailoverUdpPort));
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id, Name, Description and SynchronizationTime are taken from the incoming
            // object. Other properties it carries are not passed to the update.
            RecordingServer rs = ConvertToRecordingServer(genericObject.Properties);

            return ConvertToGenericObject2(RecordingServer.UpdateRecordingServer(requestContext, rs.Id, rs.Name, rs.Description, rs.SynchronizationTime, customProperties));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Any delete request through this handler fails with NotSupportedException.
            throw new NotSupportedException();
        }

        #endregion IGenericObjectSupport2 Members

        #region Private methods

        /// <summary>
        /// Maps a RecordingServer to a generic object with a fixed set of named properties and no
        /// relation property. A null server gives null.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(RecordingServer recordingServer)
        {
            if (recordingServer == null)
                return null;

            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", recordingServer.Id));
            properties.Add(new ObjectProperty2("Name", recordingServer.Name));
            properties.Add(new ObjectProperty2("Description", recordingServer.Description));
            properties.Add(new ObjectProperty2("SynchronizationTime", recordingServer.SynchronizationTime));
            properties.Add(new ObjectProperty2("LastModified", recordingServer.LastModified));

            properties.Add(new ObjectProperty2("HostName", recordingServer.HostName));
            properties.Add(new ObjectProperty2("Enabled", recordingServer.Enabled));
            properties.Add(new ObjectProperty2("TimeZoneName", recordingServer.TimeZoneName));
            properties.Add(new ObjectProperty2("MulticastSettings", recordingServer.MulticastSettings));
            properties.Add(new ObjectProperty2("DevicePackInfo", recordingServer.DevicePackInfo));
            properties.Add(new ObjectProperty2("X64", recordingServer.X64));
            properties.Add(new ObjectProperty2("PrimaryFailoverGroup", recordingServer.PrimaryFailoverGroup));
            properties.Add(new ObjectProperty2("SecondaryFailoverGroup", recordingServer.SecondaryFailoverGroup));
            properties.Add(new ObjectProperty2("FailoverPort", recordingServer.FailoverPort));
            properties.Add(new ObjectProperty2("FailoverHostName", recordingServer.FailoverHostName));
            properties.Add(new ObjectProperty2("FailoverId", recordingServer.FailoverId));
            properties.Add(new ObjectProperty2("ScanRanges", recordingServer.ScanRanges));
            properties.Add(new ObjectProperty2("ScanRangeWarning", recordingServer.ScanRangeWarning));
            properties.Add(new ObjectProperty2("WebServerUri", recordingServer.WebServerUri));
            // The exposed name WebServerUriConfiguration is filled from
            // ActiveWebServerUriConfiguration, so the two names differ.
            properties.Add(new ObjectProperty2("WebServerUriConfiguration", recordingServer.ActiveWebServerUriConfiguration));

            return new GenericObject2(recordingServer.Id, "RecordingServer", properties.ToArray(), null);
        }

        /// <summary>
        /// The array must not be null, because foreach would throw. Null elements come out as null
        /// entries.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2s(RecordingServer[] RecordingServers)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();

            foreach (RecordingServer recordingServer in RecordingServers)
                genericObjects.Add(ConvertToGenericObject2(recordingServer));

            return genericObjects.ToArray();
        }

        /// <summary>
        /// Builds a partial RecordingServer from a property bag. Each field is set only when its
        /// name is present, so a missing name leaves that field as a new RecordingServer holds it.
        /// </summary>
        private static RecordingServer ConvertToRecordingServer(ObjectProperty2[] properties)
        {
            RecordingServer rs = new RecordingServer();

            if (properties.Contains("Id"))
                rs.Id = properties.GetProperty<string>("Id");
            if (properties.Contains("Name"))
                rs.Name = properties.GetProperty<string>("Name");
            if (properties.Contains("Description"))
                rs.Description = properties.GetProperty<string>("Description");
            if (properties.Contains("SynchronizationTime"))
                rs.SynchronizationTime = properties.GetProperty<int>("SynchronizationTime");

            return rs;
        }
        #endregion Private methods
    }

    /// <summary>
    /// Host details for one recording server, loaded by GetRecordingServerInformation.
    /// </summary>
    internal sealed class RecordingServerInformation
    {
        public string ComputerName { get; set; }
        public string OSName { get; set; }
        public string OSBuild { get; set; }
        public string OSServicePack { get; set; }
        public string Language { get; set; }
        public string Processor { get; set; }
        public int Cores { get; set; }
        public long PhysicalMemory { get; set; }
        public string DiskUsageXml { get; set; }

        /// <summary>
        /// The id is validated, then GENERIC_READ is checked on that server, before anything is
        /// queried. Of the properties, only DiskUsageXml is filled here, so the rest keep their
        /// defaults, such as null strings and zero Cores.
        /// </summary>
        public static RecordingServerInformation GetRecordingServerInformation(IGeminiRequestContext requestContext, string recordingServerId)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "GENERIC_READ", recordingServerId);

            RecordingServerInformation recordingServerInformation = new RecordingServerInformation();
            // The using block disposes the component before the XML is parsed.
            using (IRecordingServerComponent rsc = requestContext.CreateRecordingServerComponent())
            {
                //It is a rough check that RS Id was valid
                rsc.QueryRecordingServerHostName(recordingServerId);

                recordingServerInformation.DiskUsageXml = rsc.QueryRecordingServerDiskUsage(recordingServerId);
            }

            try
            {
                // The parse is done only to validate the XML, and its result is discarded. An
                // ArgumentException from it is rethrown as RecordingServerInformationException.
                RecordingServerDiskUsages.GetFromXml(recordingServerInformation.DiskUsageXml);
            }
            catch (ArgumentException)
            {
                throw new RecordingServerInformationException();
            }
            
            return recordingServerInformation;
        }
    }

    /// <summary>
    /// Builds the generic object form of RecordingServerInformation for a given recording server.
    /// </summary>
    internal sealed class RecordingServerInformationGeneric
    {
        #region internal methods

        internal static GenericObject2 GetRecordingServerInformation(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // The recordingServerId becomes both the object's id and the target of its relation
            // property.
            return ConvertToGenericObject2(RecordingServerInformation.GetRecordingServerInformation(requestContext, recordingServerId), recordingServerId);
        }

        #endregion internal methods

        #region Private methods

        /// <summary>
        /// The information object must not be null, because its properties are read without a
        /// check.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(RecordingServerInformation recordingServerInformation, string recordingServerId)
        {
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("ComputerName", recordingServerInformation.ComputerName));
            properties.Add(new ObjectProperty2("OSName", recordingServerInformation.OSName));
            properties.Add(new ObjectProperty2("OSBuild", recordingServerInformation.OSBuild));
            properties.Add(new ObjectProperty2("OSServicePack", recordingServerInformation.OSServicePack));
            properties.Add(new ObjectProperty2("Language", recordingServerInformation.Language));
            properties.Add(new ObjectProperty2("Processor", recordingServerInformation.Processor));

            properties.Add(new ObjectProperty2("Cores", recordingServerInformation.Cores));
            // PhysicalMemory is converted from long to double before it is stored. Very large
            // values can lose precision, since double holds integers exactly only up to 2^53.
            properties.Add(new ObjectProperty2("PhysicalMemory", (double)recordingServerInformation.PhysicalMemory));

            properties.Add(new ObjectProperty2("DiskUsageXml", recordingServerInformation.DiskUsageXml));

            // The relation property links the information object to its RecordingServer, unlike
            // the recording server converter, which passes null.
            return new GenericObject2(recordingServerId, "RecordingServerInformation", properties.ToArray(),
                new RelationProperty("RecordingServer", recordingServerId));
        }
        #endregion Private methods
    }

    /// <summary>
    /// Describes a service on a recording server. ServerType says whether it is a recorder or a
    /// failover server, and ServerId holds that server's id.
    /// </summary>
    public sealed class RecordingServerServiceInfo
    {
        public string Id { get; set; }
        public ServiceServerType ServerType { get; set; }
        public string ServerId { get; set; }

        /// <summary>
        /// The two server roles a service can belong to.
        /// </summary>
        public enum ServiceServerType
        {
            Recorder,
            Failover
        }
    }
    
    /// <summary>
    /// Driver settings for one device on a piece of hardware. The device is identified by
    /// HardwareId, DeviceIndex and DeviceType, and the settings are stored as XML with a
    /// last-modified time.
    /// </summary>
    public sealed class DeviceDriverSettingsInfo
    {
        public string HardwareId { get; set; }
        public string DefinitionDigest { get; set; }
        public int DeviceIndex { get; set; }
        public DeviceType DeviceType { get; set; }
        public string SettingsXml { get; set; }
        public DateTime LastModified { get; set; }
    }
}
