/*
 * Exposes the management server's own record as a generic object and serves three named functions.
 * A read loads the record through ServerInformation, fills in the caller's private view group when
 * none is stored, and flattens it with ConvertToGenericObject2. An update reads the optional Name,
 * Description and Addresses properties and writes them back through ServerInformation. Execute
 * routes function names either to a log-on permission check for a named user or the current user,
 * or to a device search that returns a flat list of recorders, hardware and devices linked by
 * ParentId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The three FunctionHandler names are the same strings Execute switches on; a name added here
    /// without a matching case there reaches the not-supported error.
    /// </summary>
    [EntityName("ManagementServer")]
    [FunctionHandler("ClientLogOnAllowed")]
    [FunctionHandler("ClientLogOnAllowedCurrentUser")]
    [FunctionHandler("DeviceSearch")]
    internal class ServerInformationGeneric : IGenericObjectSupport2, IGenericFunction
    {
        /// <summary>
        /// QueryObject with an ID
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            var serverInformation = ServerInformation.GetServerInformation(requestContext);
            // When no private view group id is stored, the group of the authenticated caller is
            // looked up and set on this result before conversion, so PrivateUserGroupId comes back
            // filled per caller.
            if (String.IsNullOrEmpty(serverInformation.PrivateViewGroupId))
            {
                ServerGroup serverGroup = ServerGroup.QueryPrivateViewGroup(requestContext, requestContext.AuthenticatedUserSid);
                serverInformation.PrivateViewGroupId = serverGroup.Id;
            }
            return ConvertToGenericObject2(serverInformation);
        }

        /// <summary>
        /// QueryObjects
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// QueryObjectCollectionIds
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // An absent Name property and a null one both become an empty string, so
            // UpdateServerInformation always gets a non-null name and description.
            string name = String.Empty;
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Name"))
            {
                name = GenericObjectHelper2.GetProperty<string>(genericObject.Properties, "Name");
                if (name == null)
                    name = String.Empty;
            }

            string description = String.Empty;
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Description"))
            {
                description = GenericObjectHelper2.GetProperty<string>(genericObject.Properties, "Description");
                if (description == null)
                    description = String.Empty;
            }

            ServerAddress[] serverAddresses = null;
            // Unlike Name and Description, Addresses stays null when the property is absent; the
            // XML string is parsed by ServerAddresses.GetFromXml, and the cast requires that
            // result to be a List<ServerAddress>.
            if (GenericObjectHelper2.Contains(genericObject.Properties, "Addresses"))
            {
                serverAddresses = ((List<ServerAddress>)ServerAddresses.GetFromXml(GenericObjectHelper2.GetProperty<string>(genericObject.Properties, "Addresses"))).ToArray();
            }

            // Custom properties pass through unchanged, and the returned object is built from what
            // UpdateServerInformation returns rather than from the input.
            var serverInformation = ServerInformation.UpdateServerInformation(requestContext, name, description, serverAddresses, customProperties);
            return ConvertToGenericObject2(serverInformation);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public static int GetServerStatus()
        {
            return ServerInformation.GetServerStatus();
        }

        /// <summary>
        /// Two property names differ from the source fields: MasterSite is exposed as MasterSiteId
        /// and PrivateViewGroupId as PrivateUserGroupId. Addresses go out as XML from GetAsXml, the
        /// same form UpdateObject2 parses back.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(ServerInformation serverInformation)
        {
            var properties = new List<ObjectProperty2>();

            properties.Add(new ObjectProperty2("Id", serverInformation.Id));
            properties.Add(new ObjectProperty2("Addresses", ServerAddresses.GetAsXml(serverInformation.Addresses)));
            properties.Add(new ObjectProperty2("ComputerName", serverInformation.ComputerName));
            properties.Add(new ObjectProperty2("Description", serverInformation.Description));
            properties.Add(new ObjectProperty2("DomainName", serverInformation.DomainName));
            properties.Add(new ObjectProperty2("LastModified", serverInformation.LastModified));
            properties.Add(new ObjectProperty2("LastStatusHandshake", serverInformation.LastStatusHandshake));
            properties.Add(new ObjectProperty2("MasterSiteId", serverInformation.MasterSite));
            properties.Add(new ObjectProperty2("Name", serverInformation.Name));
            properties.Add(new ObjectProperty2("PhysicalMemory", serverInformation.PhysicalMemory));
            properties.Add(new ObjectProperty2("Platform", serverInformation.Platform));
            properties.Add(new ObjectProperty2("Processors", serverInformation.Processors));
            properties.Add(new ObjectProperty2("ServiceAccount", serverInformation.ServiceAccount));
            properties.Add(new ObjectProperty2("SynchronizationStatus", serverInformation.SynchronizationStatus));
            properties.Add(new ObjectProperty2("TimeZone", serverInformation.TimeZone));
            // Version is sent in its string form, so a null Version would throw
            // NullReferenceException here.
            properties.Add(new ObjectProperty2("Version", serverInformation.Version.ToString()));
            properties.Add(new ObjectProperty2("PrivateUserGroupId", serverInformation.PrivateViewGroupId));

            // The object id is this fixed constant, the same one ServerInformationOld uses, while
            // the record's own id travels in the Id property; no relations are attached.
            return new GenericObject2("909749AE-88C4-4780-A381-383D691E98FA", "ManagementServer", properties.ToArray(), new RelationProperty[0]);
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unknown name raises the VMO60311 not-supported
        /// error, and a null name is reported in that error as &lt;Null&gt;.
        /// </summary>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "ClientLogOnAllowed":
                    return ClientLogOnAllowed(requestContext, parameters, false);
                case "ClientLogOnAllowedCurrentUser":
                    return ClientLogOnAllowed(requestContext, parameters, true);
                case "DeviceSearch":
                    return DeviceSearch(requestContext, parameters);
                default:
                    throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
            }
        }

        /// <summary>
        /// Only the first parameter object is read. With current true the SID is the authenticated
        /// caller's, and DomainAccountName is not read. Otherwise DomainAccountName is resolved to
        /// a SID through IdentityAccessor. Role.AllowClientLogOn then decides for that SID and
        /// ClientApplicationType.
        /// </summary>
        private static GenericObject2[] ClientLogOnAllowed(IGeminiRequestContext requestContext, GenericObject2[] parameters, bool current)
        {
            // An empty array yields null here, which the next check rejects; FirstOrDefault itself
            // throws ArgumentNullException when parameters is null.
            GenericObject2 parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");
            ClientType clientType = GenericObjectHelper2.GetProperty<ClientType>(parameter.Properties, "ClientApplicationType");
            String userSid;
            bool allowClientLogOn;

            if (current)
            {
                userSid = requestContext.AuthenticatedUserSid;
            }
            else
            {
                string domainAccountName = GenericObjectHelper2.GetProperty<string>(parameter.Properties, "DomainAccountName");
                userSid = IdentityAccessor.GetSidBySearchFactor(requestContext, SearchFactor.AccountName, domainAccountName);
            }

            allowClientLogOn = Role.AllowClientLogOn(requestContext, userSid, clientType);

            return ConvertClientAllowedToGenericObject2s(userSid, allowClientLogOn);
        }

        /// <summary>
        /// The answer is a one-element array whose object id is the SID, with a null entity name
        /// and null relations.
        /// </summary>
        private static GenericObject2[] ConvertClientAllowedToGenericObject2s(string userSid, bool allowClientLogOn)
        {
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("ClientLogOnAllowed", allowClientLogOn));
            var result = new GenericObject2(userSid, null, properties.ToArray(), null);

            return new[] { result };
        }

        /// <summary>
        /// Filters come from the first parameter's nested properties. The hardware of the matches
        /// and the recorders of that hardware are then loaded, so each match arrives with its
        /// ancestors.
        /// </summary>
        private static GenericObject2[] DeviceSearch(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            var parameter = parameters.FirstOrDefault();
            Validation.CheckObjectReference(parameter, "parameters");
            Validation.CheckObjectReference(parameter.Properties, "properties");

            var searchCriteria = GenericObjectHelper2.DeserializeNestedProperties(parameter);
            string deviceNameFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "DeviceNameContains");
            string deviceShortNameFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "DeviceShortNameContains");
            string deviceDescriptionFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "DeviceDescriptionContains");
            string hardwareAddressFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "HardwareAddressContains");
            string exactDeviceIdFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "DeviceIdEquals");
            string exactHardwareIdFilter = GenericObjectHelper2.GetProperty<string>(searchCriteria.Properties, "HardwareIdEquals");
            bool includeDisabledDevices = GenericObjectHelper2.GetProperty<bool>(searchCriteria.Properties, "IncludeDisabledDevices");
            // Each DeviceTypes value is taken as a string; a value that is not a string becomes
            // null in the array.
            string[] deviceTypes = GenericObjectHelper2.GetNestedProperties(searchCriteria.Properties, "DeviceTypes").Select(p => p.Value as string).ToArray();


            var devices = Device.QueryDevicesInfoBySearch(requestContext, deviceNameFilter, deviceShortNameFilter,
                deviceDescriptionFilter, hardwareAddressFilter, deviceTypes, exactDeviceIdFilter, exactHardwareIdFilter, includeDisabledDevices);

            // With no matches the method returns early, skipping the hardware and recorder
            // queries.
            if (!devices.Any())
                return Array.Empty<GenericObject2>();

            // Ids are deduplicated case-insensitively. Devices sharing one hardware unit cause one
            // lookup of it, and hardware sharing a recorder causes one lookup of that recorder.
            var hardwareIds = devices.Select(d => d.HardwareId).Distinct(StringComparer.OrdinalIgnoreCase);
            var hardware = Hardware.QueryHardwareByIds(requestContext, hardwareIds);

            var recorderIds = hardware.Select(h => h.RecordingServerId).Distinct(StringComparer.OrdinalIgnoreCase);
            var recorders = RecordingServer.QueryRecordingServersByIds(requestContext, recorderIds.ToArray());

            // Output order is recorders, then hardware, then devices grouped as camera,
            // microphone, speaker, metadata, input and output; devices of any other type are left
            // out. Recorders get an empty ParentId, hardware points at its recorder and devices at
            // their hardware. Example: two cameras on one hardware unit under one recorder give
            // RecordingServer, Hardware, CameraDevice, CameraDevice.
            return ConvertToGenericObject2("RecordingServer", recorders.Select(r => (r.Id, r.Name, "")))
                .Concat(ConvertToGenericObject2("Hardware", hardware.Select(h => (h.Id, h.Name, h.RecordingServerId))))
                .Concat(ConvertToGenericObject2("CameraDevice", devices.Where(d => d.DeviceType == DeviceType.Camera).Select(d => (d.Id, d.Name, d.HardwareId))))
                .Concat(ConvertToGenericObject2("MicrophoneDevice", devices.Where(d => d.DeviceType == DeviceType.Microphone).Select(d => (d.Id, d.Name, d.HardwareId))))
                .Concat(ConvertToGenericObject2("SpeakerDevice", devices.Where(d => d.DeviceType == DeviceType.Speaker).Select(d => (d.Id, d.Name, d.HardwareId))))
                .Concat(ConvertToGenericObject2("MetadataDevice", devices.Where(d => d.DeviceType == DeviceType.Metadata).Select(d => (d.Id, d.Name, d.HardwareId))))
                .Concat(ConvertToGenericObject2("InputDevice", devices.Where(d => d.DeviceType == DeviceType.Input).Select(d => (d.Id, d.Name, d.HardwareId))))
                .Concat(ConvertToGenericObject2("OutputDevice", devices.Where(d => d.DeviceType == DeviceType.Output).Select(d => (d.Id, d.Name, d.HardwareId))))
                .ToArray();
        }

        /// <summary>
        /// Each tuple becomes an object with a null entity name; its kind travels in the ItemType
        /// property next to Name and ParentId.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2(string entityName, IEnumerable<(string id, string name, string parentId)> items)
        {
            return items.Select(i => new GenericObject2(i.id, null,
                new[] { new ObjectProperty2("ItemType", entityName), new ObjectProperty2("Name", i.name), new ObjectProperty2("ParentId", i.parentId) },
                Array.Empty<RelationProperty>()
            )).ToArray();
        }
    }
}
