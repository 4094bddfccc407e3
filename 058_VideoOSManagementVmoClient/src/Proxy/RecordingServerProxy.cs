/*
 * Wraps the generated WCF client for the recording server service and translates its data
 * contracts into generic VMOWebserviceObject property bags, and back again for updates. Initialize
 * builds ServiceClient, and every query calls through that client, so it must have run first;
 * calling it again closes or aborts the old client before creating a new one. Each query runs its
 * service call through CallWithRetry and hands any failure to ThrowConvertedExceptionIfNeeded. The
 * result is then mapped by one of the static converters. Those converters write the same property
 * keys that ConvertToRecordingServerInfo reads back, which lets a fetched object be edited and
 * sent to UpdateRecordingServer.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// Proxy client for RecordingServerService
    /// </summary>
    internal sealed class RecordingServerProxy : ProxyClientServiceBase<RecordingServerServiceClient>
    {
        /// <summary>
        /// Sent as the group argument by QueryRecordingServers and QueryRecordingServerById.
        /// QueryRecordingServerByName does not use it and takes its group from the caller instead.
        /// </summary>
        private const string TOPLEVELRECORDERGROUP = "909749AE-88C4-4780-A381-383D691E98FA";

        /// <summary>
        /// Service name
        /// </summary>
        public override string ServiceName => ResolveServiceName("RecordingServerService");

        /// <summary>
        /// Service address
        /// </summary>
        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:recordingserverservice");

        /// <summary>
        /// Communication object
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        /// <summary>
        /// Holds no state of its own; the server connection is handed straight to the base class,
        /// which supplies the binding, address, retry and exception helpers used below.
        /// </summary>
        internal RecordingServerProxy(ServerConnection serverConnection) : base(serverConnection)
        {
        }

        /// <summary>
        /// Initialize client to a wcf service
        /// </summary>
        public override void Initialize()
        {
            // Reinitializing first disposes the previous client, so repeated calls do not leave
            // the old channel open.
            if (ServiceClient != null)
            {
                try
                {
                    // Close is the graceful shutdown, but WCF throws from it when the channel is
                    // faulted or otherwise cannot close, which is why failures fall through to
                    // Abort below.
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown instead of being swallowed by the Abort fallback.
                    throw;
                }
                catch
                {
                    // Abort tears the channel down regardless of its state and is the fallback for
                    // every other exception from Close.
                    ServiceClient.Abort();
                }
            }

            // The binding and endpoint address come from base-class helpers, so connection
            // settings are decided there rather than in this proxy.
            ServiceClient = new RecordingServerServiceClient(GetBinding(), GetEndpointAddress());

            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            // Set only after the endpoint and credentials are configured, so if either step
            // throws, the flag is not set by this call.
            IsInitialized = true;
        }

        /// <summary>
        /// Returns every recording server the service reports under TOPLEVELRECORDERGROUP, mapped
        /// one to one and in the service's order; an empty reply gives an empty array.
        /// </summary>
        internal VMOWebserviceObject[] QueryRecordingServers()
        {
            RecordingServerInfo[] recordingServerInfo;
            try
            {
                recordingServerInfo =
                    CallWithRetry(() => ServiceClient.QueryRecordingServers(TOPLEVELRECORDERGROUP));
            }
            catch (Exception e)
            {
                // ThrowConvertedExceptionIfNeeded may throw its own exception in place of e. When
                // it returns instead, the bare throw rethrows e with its original stack trace.
                // Every query below follows this same pattern.
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObjects(recordingServerInfo);
        }

        /// <summary>
        /// Looks up one server by id, always scoped to TOPLEVELRECORDERGROUP, and maps it with the
        /// RecordingServerInfo converter.
        /// </summary>
        internal VMOWebserviceObject QueryRecordingServerById(string recordingServerId)
        {
            RecordingServerInfo recordingServerInfo;
            try
            {
                recordingServerInfo =
                    CallWithRetry(() => ServiceClient.QueryRecordingServerById(TOPLEVELRECORDERGROUP, recordingServerId));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObject(recordingServerInfo);
        }

        /// <summary>
        /// Unlike the lookup by id, the parent group is supplied by the caller, so the name is
        /// matched within whatever group parentGroupId identifies.
        /// </summary>
        internal VMOWebserviceObject QueryRecordingServerByName(string parentGroupId, string recordingServerName)
        {
            RecordingServerInfo recordingServerInfo;
            try
            {
                recordingServerInfo =
                    CallWithRetry(() => ServiceClient.QueryRecordingServerByName(parentGroupId, recordingServerName));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObject(recordingServerInfo);
        }

        /// <summary>
        /// The incoming bag is converted to a RecordingServerInfo, but only its Id, Name and
        /// Description reach the service. The record the service returns is what gets mapped back,
        /// so the caller sees the server's values for every other field rather than the ones it
        /// passed in.
        /// </summary>
        internal VMOWebserviceObject UpdateRecordingServer(VMOWebserviceObject recordingServerInfo)
        {
            RecordingServerInfo recordingServerInfoConverted = null;
            try
            {
                // The conversion sits inside the try, so any exception it raises also goes through
                // the exception conversion and rethrow.
                var serverInfo = ConvertToRecordingServerInfo(recordingServerInfo);
                recordingServerInfoConverted =
                    CallWithRetry(() => ServiceClient.UpdateRecordingServer(serverInfo.Id.ToString(), serverInfo.Name, serverInfo.Description));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObject(recordingServerInfoConverted);
        }

        /// <summary>
        /// Fetches host and disk details for one server. The id is passed on to the converter
        /// because the result's id and its relation are built from it.
        /// </summary>
        internal VMOWebserviceObject GetRecordingServerInformation(string recordingServerId)
        {
            RecordingServerInformationInfo recordingServerInformation;
            try
            {
                recordingServerInformation =
                    CallWithRetry(() => ServiceClient.GetRecordingServerInformation(recordingServerId));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObject(recordingServerInformation, recordingServerId);
        }

        /// <summary>
        /// Lists the hardware drivers the given recording server reports, each mapped by the
        /// HardwareDriverInfo overload of the converter.
        /// </summary>
        internal VMOWebserviceObject[] QueryHardwareDrivers(string recordingServerId)
        {
            HardwareDriverInfo[] recordingServerHardwareDrivers;
            try
            {
                recordingServerHardwareDrivers = CallWithRetry(() => ServiceClient.QueryRecordingServerHardwareDrivers(recordingServerId));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObjects(recordingServerHardwareDrivers);
        }

        /// <summary>
        /// Fetches a single driver by recording server id and driver id and maps it the same way as
        /// the list.
        /// </summary>
        internal VMOWebserviceObject QueryHardwareDriver(string recordingServerId, string driverId)
        {
            HardwareDriverInfo hardwareDriver;
            try
            {
                hardwareDriver = CallWithRetry(() => ServiceClient.QueryHardwareDriver(recordingServerId, driverId));
            }
            catch (Exception e)
            {
                ThrowConvertedExceptionIfNeeded(e);
                throw;
            }
            return ConvertToVMOWebserviceObject(hardwareDriver);
        }

        /// <summary>
        /// Flattens the server record and its nested FailoverOptions, Scanning and WebServer parts
        /// into one flat property bag, for example FailoverPort at the top level rather than under
        /// FailoverOptions. The server Id becomes the object's id, the type name is
        /// RecordingServer, and no relations are attached.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(RecordingServerInfo recordingServer)
        {

            return new VMOWebserviceObject(new VmoPropertyCollection()
            {
                {"Id", recordingServer.Id},
                {"Name", recordingServer.Name},
                {"Description", recordingServer.Description},
                {"LastModified", recordingServer.LastModified},
                {"HostName", recordingServer.HostName},
                {"Enabled", recordingServer.Enabled},
                {"TimeZoneName", recordingServer.TimeZoneName},
                {"MulticastSettings", recordingServer.MulticastSettings},
                {"DevicePackInfo", recordingServer.DevicePackInfo},
                {"X64", recordingServer.X64},
                {"PrimaryFailoverGroup", recordingServer.FailoverOptions.PrimaryFailoverGroup},
                {"SecondaryFailoverGroup", recordingServer.FailoverOptions.SecondaryFailoverGroup},
                {"FailoverHostName", recordingServer.FailoverOptions.FailoverHostName},
                {"FailoverPort", recordingServer.FailoverOptions.FailoverPort},
                {"FailoverId", recordingServer.FailoverOptions.FailoverId},
                {"ScanRanges", recordingServer.Scanning.ScanRanges},
                {"ScanRangeWarning", recordingServer.Scanning.ScanRangeWarning},
                {"WebServerUri", recordingServer.WebServer.WebServerUri },
                {"WebServerUriConfiguration", recordingServer.WebServer.WebServerUriConfiguration }
            }, new VmoRelationCollection(), recordingServer.Id, "RecordingServer");
        }

        /// <summary>
        /// Maps each server in array order; an empty array yields an empty result.
        /// </summary>
        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(RecordingServerInfo[] recordingServerInfo)
        {
            List<VMOWebserviceObject> recordingServerList = new List<VMOWebserviceObject>();
            foreach (var serverInfo in recordingServerInfo)
            {
                recordingServerList.Add(ConvertToVMOWebserviceObject(serverInfo));
            }

            return recordingServerList.ToArray();
        }

        /// <summary>
        /// The three nested parts are created up front so the nested keys further down can be
        /// assigned without checking for them. Each property is copied only when its key exists.
        /// For example, a bag holding only Id and Name leaves Description, HostName and every other
        /// field as the freshly constructed object has them.
        /// </summary>
        private static RecordingServerInfo ConvertToRecordingServerInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            RecordingServerInfo result = new RecordingServerInfo();
            result.FailoverOptions = new RecordingServerFailoverOptions();
            result.Scanning = new RecordingServerScanning();
            result.WebServer = new RecordingServerWebServer();
            // Values are read with the type each field needs: string for most fields, DateTime for
            // LastModified, bool for Enabled and X64, and int for FailoverPort and
            // ScanRangeWarning.
            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                result.Id = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Name"))
            {
                result.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Description"))
            {
                result.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                result.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("HostName"))
            {
                result.HostName = vmoWebserviceObject.Properties.GetPropertyValue<string>("HostName");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Enabled"))
            {
                result.Enabled = vmoWebserviceObject.Properties.GetPropertyValue<bool>("Enabled");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("TimeZoneName"))
            {
                result.TimeZoneName = vmoWebserviceObject.Properties.GetPropertyValue<string>("TimeZoneName");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("MulticastSettings"))
            {
                result.MulticastSettings = vmoWebserviceObject.Properties.GetPropertyValue<string>("MulticastSettings");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("DevicePackInfo"))
            {
                result.DevicePackInfo = vmoWebserviceObject.Properties.GetPropertyValue<string>("DevicePackInfo");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("X64"))
            {
                result.X64 = vmoWebserviceObject.Properties.GetPropertyValue<bool>("X64");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("PrimaryFailoverGroup"))
            {
                result.FailoverOptions.PrimaryFailoverGroup = vmoWebserviceObject.Properties.GetPropertyValue<string>("PrimaryFailoverGroup");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("SecondaryFailoverGroup"))
            {
                result.FailoverOptions.SecondaryFailoverGroup = vmoWebserviceObject.Properties.GetPropertyValue<string>("SecondaryFailoverGroup");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("FailoverHostName"))
            {
                result.FailoverOptions.FailoverHostName = vmoWebserviceObject.Properties.GetPropertyValue<string>("FailoverHostName");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("FailoverPort"))
            {
                result.FailoverOptions.FailoverPort = vmoWebserviceObject.Properties.GetPropertyValue<int>("FailoverPort");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("FailoverId"))
            {
                result.FailoverOptions.FailoverId = vmoWebserviceObject.Properties.GetPropertyValue<string>("FailoverId");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("ScanRanges"))
            {
                result.Scanning.ScanRanges = vmoWebserviceObject.Properties.GetPropertyValue<string>("ScanRanges");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("ScanRangeWarning"))
            {
                result.Scanning.ScanRangeWarning = vmoWebserviceObject.Properties.GetPropertyValue<int>("ScanRangeWarning");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("WebServerUri"))
            {
                result.WebServer.WebServerUri = vmoWebserviceObject.Properties.GetPropertyValue<string>("WebServerUri");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("WebServerUriConfiguration"))
            {
                result.WebServer.WebServerUriConfiguration = vmoWebserviceObject.Properties.GetPropertyValue<string>("WebServerUriConfiguration");
            }
            return result;
        }

        /// <summary>
        /// Builds a RecordingServerInformation object whose id is the recording server's id rather
        /// than anything in the returned info. A single RecordingServer relation links it back to
        /// that server.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(RecordingServerInformationInfo recordingServerInformation, string recordingServerId)
        {
            VmoPropertyCollection properties = new VmoPropertyCollection();
            properties.Add("ComputerName", recordingServerInformation.ComputerName);
            properties.Add("OSName", recordingServerInformation.OSName);
            properties.Add("OSBuild", recordingServerInformation.OSBuild);
            properties.Add("OSServicePack", recordingServerInformation.OSServicePack);
            properties.Add("Language", recordingServerInformation.Language);
            properties.Add("Processor", recordingServerInformation.Processor);
            properties.Add("Cores", recordingServerInformation.Cores);
            // PhysicalMemory is stored as a float, which keeps only about seven significant
            // digits. For example, 17179869185 would be stored as 17179869184.
            properties.Add("PhysicalMemory", (float)recordingServerInformation.PhysicalMemory);
            RecordingServerDiskUsages usages = new RecordingServerDiskUsages();
            // Each disk usage entry is copied field by field into its own
            // RecordingServerDiskUsage, in the service's order. An empty list still adds an empty
            // DiskUsage collection.
            foreach (RecordingServerDiskUsageInfo du in recordingServerInformation.DiskUsage)
            {
                RecordingServerDiskUsage usage = new RecordingServerDiskUsage();
                usage.Free = du.Free;
                usage.LastUpdated = du.LastUpdated;
                usage.MediaData = du.MediaData;
                usage.OtherData = du.OtherData;
                usage.Path = du.Path;
                usage.TotalSize = du.TotalSize;
                usages.Add(usage);
            }
            properties.Add("DiskUsage", usages);

            VmoRelationCollection relations = new VmoRelationCollection();
            relations.Add(new VmoRelation("RecordingServer", recordingServerId));
            return new VMOWebserviceObject(properties, relations, recordingServerId, "RecordingServerInformation");
        }

        /// <summary>
        /// The driver Id becomes the object's id and no relations are attached. Unlike the
        /// recording server converters, the type is passed as typeof(HardwareDriver) rather than as
        /// a name string.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(HardwareDriverInfo hardwareDriverInfo)
        {
            return new VMOWebserviceObject(new VmoPropertyCollection()
            {
                {"Id", hardwareDriverInfo.Id},
                {"Name", hardwareDriverInfo.Name},
                {"GroupName", hardwareDriverInfo.GroupName},
                {"Number", hardwareDriverInfo.Number},
                {"UseCount", hardwareDriverInfo.UseCount}
            }, new VmoRelationCollection(), hardwareDriverInfo.Id, typeof(HardwareDriver));
        }

        /// <summary>
        /// Maps drivers in array order; an empty array gives an empty result.
        /// </summary>
        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(HardwareDriverInfo[] hardwareDriverInfo)
        {
            List<VMOWebserviceObject> hardwareDriverList = new List<VMOWebserviceObject>();
            foreach (var driverInfo in hardwareDriverInfo)
            {
                hardwareDriverList.Add(ConvertToVMOWebserviceObject(driverInfo));
            }

            return hardwareDriverList.ToArray();
        }
    }
}
