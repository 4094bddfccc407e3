/*
 * Wraps the generated device service client so that the rest of the client can query hardware,
 * devices and device groups and switch recording-related settings per device. Initialize builds
 * the ServiceClient held by the base class. Each later call reads that client inside a lambda
 * handed to CallWithRetry, so Initialize needs to have run before any query or enable method.
 * Failures go through ThrowConvertedExceptionIfNeeded and are otherwise rethrown unchanged.
 * Successful results are turned by the static converters into VMOWebserviceObject property bags,
 * each with an empty relation collection.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Client.Proxy;
using VideoOS.Management.VmoCore;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// DeviceProxy inherits from ProxyClientServiceBase which manages the state of the service client.
    /// </summary>
    internal sealed class DeviceProxy : ProxyClientServiceBase<DeviceServiceClient>
    {
        /// <summary>
        /// The service name that is mentioned in the service registration file for the management server service.
        /// </summary>
        public override string ServiceName => ResolveServiceName("DeviceService");

        /// <summary>
        /// The service address is the uri where the service is hosted.
        /// </summary>
        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:deviceservice");

        /// <summary>
        /// Returns the ClientService CommunicationObject which needs to be aborted if there is some issue in communication.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        /// <summary>
        /// Passes the connection to the base class; the service client itself is not created here
        /// but in Initialize.
        /// </summary>
        internal DeviceProxy(ServerConnection serverConnection) : base(serverConnection)
        {
        }

        /// <summary>
        /// Initializes the device service WCF client proxy.
        /// </summary>
        public override void Initialize()
        {
            /// Cleanup if called more than once
            if (ServiceClient != null)
            {
                // Closing the old client first keeps a repeated Initialize from leaving the
                // previous channel open; a failed Close falls back to Abort, which tears the
                // channel down without a graceful handshake.
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // OutOfMemoryException is let through rather than swallowed by the catch-all
                    // below, so a process-level failure is not hidden behind an Abort.
                    throw;
                }
                catch
                {
                    ServiceClient.Abort();
                }
            }

            // Binding and endpoint address come from the base class, so the new client talks to
            // the same server connection that was handed to the constructor.
            ServiceClient = new DeviceServiceClient(GetBinding(), GetEndpointAddress());
            // Endpoint and credential setup happen before the flag is raised, so IsInitialized
            // only becomes true once the client is fully configured; an exception in either step
            // leaves it unchanged.
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            IsInitialized = true;
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject[] QueryHardware(string recordingServerId)
        {
            HardwareInfo[] hardwareInfo;
            try
            {
                // The lambda reads ServiceClient when it runs rather than capturing it now, so a
                // retry after re-initialization uses the current client.
                hardwareInfo = CallWithRetry(() => ServiceClient.QueryHardware(recordingServerId));
            }
            catch (Exception ex)
            {
                // If the helper returns without throwing, the bare throw below rethrows the
                // original exception with its stack trace intact.
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Conversion runs outside the try block, so errors while mapping the result are not
            // passed through ThrowConvertedExceptionIfNeeded.
            return ConvertToVMOWebserviceObjects(hardwareInfo, recordingServerId);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject QueryHardwareById(string recordingServerId, string hardwareId)
        {
            HardwareInfo hardwareInfo;

            try
            {
                // The service receives both ids; recordingServerId is also stamped onto the
                // returned object as its RecordingServerId property.
                hardwareInfo = CallWithRetry(() => ServiceClient.QueryHardwareById(recordingServerId, hardwareId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(hardwareInfo, recordingServerId);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject[] QueryDevices(string recorderId, string hardwareId)
        {
            DeviceInfo[] deviceInfos;
            try
            {
                // Only hardwareId goes to the service; recorderId is used solely to label each
                // converted device with its RecordingServerId.
                deviceInfos = CallWithRetry(() => ServiceClient.QueryDevices(hardwareId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(deviceInfos, recorderId, hardwareId);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject[] QueryDevicesByType(string recordingServerId, string hardwareId, Common.DeviceTypesOld deviceType)
        {
            DeviceInfo[] deviceInfos;
            try
            {
                // The cast reinterprets the DeviceTypesOld value as DeviceTypes by its underlying
                // number, so both enums need matching values for the filter to mean the same type.
                deviceInfos = CallWithRetry(() => ServiceClient.QueryDevicesByType(hardwareId, (Common.DeviceTypes)deviceType));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(deviceInfos, recordingServerId, hardwareId);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject QueryDeviceById(string recordingServerId, string hardwareId, string deviceId)
        {
            DeviceInfo deviceInfo;
            try
            {
                // The single-device result can come back as null from the converter when the
                // device type is the enum default.
                deviceInfo = CallWithRetry(() => ServiceClient.QueryDeviceById(hardwareId, deviceId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(deviceInfo, recordingServerId, hardwareId);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        /// <returns></returns>
        internal VMOWebserviceObject[] QueryDeviceGroups(string parentGroupId, Common.DeviceTypesOld deviceType)
        {
            DeviceGroupInfo[] deviceGroupInfos;
            try
            {
                // The same type is sent to the service and later used to filter the groups it
                // returns, so groups of any other type are dropped on the client side as well.
                deviceGroupInfos = CallWithRetry(() => ServiceClient.QueryDeviceGroups(parentGroupId, (Common.DeviceTypes)deviceType));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(deviceGroupInfos, deviceType);
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        internal void EnableRecording(string deviceId, bool enable)
        {
            try
            {
                // Nothing is returned; success is only signalled by the absence of an exception.
                CallWithRetry(() => ServiceClient.EnableRecording(deviceId, enable));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        internal void EnablePrebuffer(string deviceId, bool enable)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EnablePrebuffer(deviceId, enable));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        /// <summary>
        /// Re-direct call to device service 
        /// </summary>
        internal void EnableEdgeStorage(string deviceId, bool enable)
        {
            try
            {
                CallWithRetry(() => ServiceClient.EnableEdgeStorage(deviceId, enable));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        /// <summary>
        /// Copies hardware fields into a property collection under fixed keys and tags the object
        /// with the entity name "Hardware". HardwareOptions is dereferenced for five of the keys.
        /// </summary>
        static private VMOWebserviceObject ConvertToVMOWebserviceObject(HardwareInfo hardwareInfo, string recordingServerId)
        {
            VmoPropertyCollection properties = new VmoPropertyCollection
            {
                { "Id", hardwareInfo.Id },
                { "Name", hardwareInfo.Name },
                { "Description", hardwareInfo.Description},
                { "CreatedDate", hardwareInfo.DateCreated },
                { "LastModified", hardwareInfo.LastModified },
                { "Address", hardwareInfo.Address },
                { "Enabled", hardwareInfo.HardwareOptions.Enabled },
                { "UserName", hardwareInfo.HardwareOptions.LoginId },
                { "ProductId", hardwareInfo.HardwareOptions.ProductId },
                { "DriverNumber", hardwareInfo.HardwareOptions.DriverNumber },
                { "HardwareDriverId", hardwareInfo.HardwareOptions.HardwareDriverId },
                { "RecordingServerId", recordingServerId },
            };
            VmoRelationCollection relations = new VmoRelationCollection();
            return new VMOWebserviceObject(properties, relations, hardwareInfo.Id, "Hardware");
        }

        /// <summary>
        /// Maps one-to-one with no filtering, so the result has as many entries as the service
        /// returned.
        /// </summary>
        static private VMOWebserviceObject[] ConvertToVMOWebserviceObjects(HardwareInfo[] hardwareInfo, string recordingServerId)
        {
            List<VMOWebserviceObject> list = new List<VMOWebserviceObject>();
            foreach (var hw in hardwareInfo)
            {
                list.Add(ConvertToVMOWebserviceObject(hw, recordingServerId));
            }

            return list.ToArray();
        }

        /// <summary>
        /// Unlike the hardware variant, this one drops entries whose converter returns null, so the
        /// result can be shorter than the input.
        /// </summary>
        static private VMOWebserviceObject[] ConvertToVMOWebserviceObjects(DeviceInfo[] deviceInfos, string recordingServerId,
            string hardwareId)
        {
            List<VMOWebserviceObject> list = new List<VMOWebserviceObject>();
            foreach (var d in deviceInfos)
            {
                VMOWebserviceObject o = ConvertToVMOWebserviceObject(d, recordingServerId, hardwareId);
                if (o != null)
                    list.Add(o);
            }

            return list.ToArray();
        }

        static private VMOWebserviceObject ConvertToVMOWebserviceObject(DeviceInfo deviceInfo, string recordingServerId,
            string hardwareId)
        {
            // A device whose type equals the enum default is treated as having no usable type and
            // yields null, which the array converter then skips.
            if (deviceInfo.DeviceType == default(Common.DeviceTypes))
                return null;
            // The service type is cast to DeviceTypesOld and converted to DeviceType; that value
            // drives both the entity name and the recording check below.
            Common.DeviceType dt = ((Common.DeviceTypesOld)deviceInfo.DeviceType).ToDeviceType();
            string deviceEntityName = DeviceTypeUtilities.ResolveDeviceEntityNameFromDeviceType(dt);
            var properties = new VmoPropertyCollection();
            properties.Add("Id", deviceInfo.Id);
            properties.Add("Name", deviceInfo.Name);
            properties.Add("Description", deviceInfo.Description);
            properties.Add("CreatedDate", deviceInfo.DateCreated);
            properties.Add("LastModified", deviceInfo.LastModified);
            properties.Add("DeviceType", dt);
            properties.Add("Enabled", deviceInfo.DeviceOptions.Enabled);
            properties.Add("DeviceIndex", deviceInfo.DeviceOptions.DeviceIndex);
            // Recording, prebuffer and edge storage keys are added only for recording devices, so
            // for other device types these keys are absent from the collection rather than set to
            // a default.
            if (DeviceTypeUtilities.IsRecordingDevice(dt))
            {
                properties.Add("RecordingStorageId", deviceInfo.DeviceOptions.RecordingStorage);
                properties.Add("RecordingEnabled", deviceInfo.DeviceOptions.RecordingEnabled);
                properties.Add("RecordingFramerate", deviceInfo.DeviceOptions.RecordingFramerate);
                properties.Add("PrebufferEnabled", deviceInfo.DeviceOptions.PrebufferEnabled);
                properties.Add("PrebufferSeconds", deviceInfo.DeviceOptions.PrebufferSeconds);
                properties.Add("EdgeStorageEnabled", deviceInfo.DeviceOptions.EdgeStorageEnabled);
                properties.Add("EdgeStoragePlaybackEnabled", deviceInfo.DeviceOptions.EdgeStoragePlayback);
            }
            // Both ids come from the caller's arguments, not from the service record, so the
            // caller decides which parent the device is reported under.
            properties.Add("HardwareId", hardwareId);
            properties.Add("RecordingServerId", recordingServerId);

            VmoRelationCollection relations = new VmoRelationCollection();
            return new VMOWebserviceObject(properties, relations, deviceInfo.Id, deviceEntityName);
        }

        /// <summary>
        /// Filters by the requested type through the single-group converter and keeps only the
        /// groups that match.
        /// </summary>
        static private VMOWebserviceObject[] ConvertToVMOWebserviceObjects(DeviceGroupInfo[] deviceGroupInfos, Common.DeviceTypesOld deviceType)
        {
            List<VMOWebserviceObject> list = new List<VMOWebserviceObject>();
            foreach (var d in deviceGroupInfos)
            {
                VMOWebserviceObject o = ConvertToVMOWebserviceObject(d, deviceType);
                if (o != null)
                    list.Add(o);
            }

            return list.ToArray();
        }

        static private VMOWebserviceObject ConvertToVMOWebserviceObject(DeviceGroupInfo deviceGroupInfo, Common.DeviceTypesOld deviceTypes)
        {
            // A group whose Type differs from the requested type yields null. For example, if the
            // caller asks for one device type and the service returns a group of another type,
            // that group is left out of the array.
            if (deviceGroupInfo.Type != (Common.DeviceTypes)deviceTypes)
                return null;
            // After the filter above, the requested type equals the group's own type, so the
            // entity name is resolved from the argument.
            Common.DeviceType dt = deviceTypes.ToDeviceType();
            string deviceGroupEntityName = DeviceTypeUtilities.ResolveDeviceGroupEntityNameFromDeviceType(dt);
            var properties = new VmoPropertyCollection();
            properties.Add("Id", deviceGroupInfo.Id);
            properties.Add("Name", deviceGroupInfo.Name);
            properties.Add("Description", deviceGroupInfo.Description);
            // Groups carry no CreatedDate key, unlike hardware and devices. ParentGroupId is taken
            // from the service record rather than from the parent id that was queried.
            properties.Add("LastModified", deviceGroupInfo.LastModified);
            properties.Add("BuiltIn", deviceGroupInfo.BuiltIn);
            properties.Add("ParentGroupId", deviceGroupInfo.ParentId);
            
            VmoRelationCollection relations = new VmoRelationCollection();
            // The group id doubles as the object's identity, matching how hardware and devices use
            // their own Id.
            return new VMOWebserviceObject(properties, relations, deviceGroupInfo.Id, deviceGroupEntityName);
        }
    }
}
