/*
 * Exposes device groups to the ConfigAPI2 generic object model in read-only form. Queries fetch
 * DeviceGroup records and convert each into a GenericObject2 carrying a fixed set of properties
 * and relation entries, while create, update and delete throw NotSupportedException. The handler
 * class is marked with seven device-group entity names. For id listing, the requested entity name
 * is mapped to a DeviceType; when building objects, the group's own DeviceType is mapped back to
 * an entity name.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handler for the device group EntityNames which use the generic 
    /// configuration data model of ConfigAPI2
    /// </summary>
    [EntityName("CameraDeviceGroup")]
    [EntityName("OutputDeviceGroup")]
    [EntityName("MicrophoneDeviceGroup")]
    [EntityName("SpeakerDeviceGroup")]
    [EntityName("InputDeviceGroup")]
    [EntityName("MetadataDeviceGroup")]
    [EntityName("DeviceGroup")]
    internal class DeviceGroupGeneric : IGenericObjectSupport2
    {
        #region IGenericObjectSupport2 Members

        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // Looks the group up by id with DeviceType.None, so the result's entity name comes
            // from the group's own DeviceType rather than from entityName. A null lookup result
            // becomes a null GenericObject2.
            return ConvertToGenericObject2(DeviceGroup.QueryDeviceGroupById(requestContext, id, DeviceType.None));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Groups are converted in the order returned; a null entry yields a null element in
            // the result.
            return ConvertToGenericObject2s(DeviceGroup.QueryDeviceGroups(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // If the name resolves to DeviceType.None, nothing is listed and the method falls
            // through to return null.
            DeviceType deviceType = DeviceTypeUtilities.ResolveDeviceGroupDeviceTypeFromEntityName(entityName);

            // Ids are listed only beneath the management server or beneath a group of the same
            // entity name; parentId is passed along to the query in both cases.
            if (parentEntityName == "ManagementServer" || parentEntityName == entityName)
            {
                if (deviceType != DeviceType.None)
                {
                    return DeviceGroup.QueryDeviceGroupIds(requestContext, parentId, deviceType);
                }
            }
            // Any other parent entity, or an unresolved device type, returns null rather than an
            // empty array.
            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Device groups cannot be changed through this interface: create, update and delete
            // all throw.
            throw new System.NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            throw new System.NotSupportedException();
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        #region ConvertToGenericObject2 and ConvertToGenericObject2s

        /// <summary>
        /// Returns null for a null group; otherwise the six scalar properties are always added in
        /// the same order.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(DeviceGroup deviceGroup)
        {
            GenericObject2 genericObject = null;

            if (deviceGroup != null)
            {
                List<ObjectProperty2> properties = new List<ObjectProperty2>();

                properties.Add(new ObjectProperty2("Id", deviceGroup.Id));
                properties.Add(new ObjectProperty2("Name", deviceGroup.Name));
                properties.Add(new ObjectProperty2("Description", deviceGroup.Description));
                properties.Add(new ObjectProperty2("LastModified", deviceGroup.LastModified));
                properties.Add(new ObjectProperty2("BuiltIn", deviceGroup.BuiltIn));
                properties.Add(new ObjectProperty2("ParentGroupId", deviceGroup.ParentGroupId));

                // "Manufactured" relation list 
                string entityName = DeviceTypeUtilities.ResolveDeviceGroupEntityNameFromDeviceType(deviceGroup.DeviceType);
                // Both the parent group and every member are recorded under the group's own entity
                // name, so relations have no separate member type.
                List<RelationProperty> relations = new List<RelationProperty>();
                if (!string.IsNullOrEmpty(deviceGroup.ParentGroupId))
                {
                    relations.Add(new RelationProperty(entityName, deviceGroup.ParentGroupId));
                }
                // Construct a list of all members
                if (!string.IsNullOrEmpty(deviceGroup.RelationIds))
                {
                    // RelationIds is a semicolon-separated string. For example, "a;b" adds
                    // relations a and b, while "a;" also adds one with an empty id, because Split
                    // keeps empty segments.
                    foreach (string relation in deviceGroup.RelationIds.Split(';'))
                    {
                        relations.Add(new RelationProperty(entityName, relation));
                    }
                }

                // The resulting relations list the parent first, when present, then the members in
                // stored order.
                genericObject = new GenericObject2(deviceGroup.Id, entityName, properties.ToArray(), relations.ToArray());
            }

            return genericObject;
        }

        private static GenericObject2[] ConvertToGenericObject2s(DeviceGroup[] deviceGroups)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();
            if (deviceGroups != null)
            {
                foreach (DeviceGroup deviceGroup in deviceGroups)
                {
                    genericObjects.Add(ConvertToGenericObject2(deviceGroup));
                }
            }

            // A null input array yields an empty array, not null.
            return genericObjects.ToArray();
        }
        #endregion
    }
}
