/*
 * Exposes device privacy protection settings through a generic object interface. A read looks up
 * one record by id, and an update rebuilds a partial record from the request's property array
 * before passing it to the update call. Both paths flatten the resulting record into a
 * GenericObject2 holding scalar properties plus relations to device, recording server and
 * hardware. Collection queries, batch queries, creation and deletion throw NotSupportedException,
 * so only single-object read and update are offered.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Management.Common;
    
    /// <summary>
    /// The attribute ties this handler to the entity name "DevicePrivacyProtection", the same
    /// string used as the type of each object it returns.
    /// </summary>
    [EntityName("DevicePrivacyProtection")]
    internal class DevicePrivacyProtectionGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext,
                                            string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // The entityName and propertiesToLoad arguments are not used, so every property is
            // returned whatever the caller asked for.
            DevicePrivacyProtection privacyProtection = DevicePrivacyProtection.QueryPrivacyProtectionById(requestContext, id);

            // When the lookup yields null, the caller gets null rather than an empty object.
            return ConvertToGenericObject2(privacyProtection);
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext,
                                        string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName,
                                                string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName,
                                            ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext,
                                            GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id, Enabled and MaskXml are read from the request; LastModified, the other ids
            // and customProperties have no effect on the update.
            DevicePrivacyProtection privacyProtection = ConvertToPrivacyProtection(genericObject.Properties);
            // Contains is checked here again because the rebuilt record cannot tell an absent
            // Enabled from an explicit false.
            bool? enabled = GenericObjectHelper2.Contains(genericObject.Properties, "Enabled") ? privacyProtection.Enabled : (bool?)null;

            // MaskXml is passed as it came out of the conversion, so a request without a MaskXml
            // key passes null.
            DevicePrivacyProtection updated = DevicePrivacyProtection.UpdatePrivacyProtection(requestContext, privacyProtection.Id, enabled, privacyProtection.PrivacyMaskXml);

            // The response is built from what the update call returned, not from the request.
            return ConvertToGenericObject2(updated);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            throw new NotSupportedException();
        }

        private static GenericObject2 ConvertToGenericObject2(DevicePrivacyProtection privacyProtection)
        {
            if (privacyProtection != null)
            {
                // The names Id, Enabled and MaskXml must match the keys read back in
                // ConvertToPrivacyProtection, or a read followed by an update would drop those
                // values.
                List<ObjectProperty2> properties = new List<ObjectProperty2>();
                properties.Add(new ObjectProperty2("Id", privacyProtection.Id));
                properties.Add(new ObjectProperty2("LastModified", privacyProtection.LastModified));
                properties.Add(new ObjectProperty2("Enabled", privacyProtection.Enabled));
                properties.Add(new ObjectProperty2("MaskXml", privacyProtection.PrivacyMaskXml));
                // DeviceId carries the same value as Id, so the record's id also serves as the
                // device id.
                properties.Add(new ObjectProperty2("DeviceId", privacyProtection.Id));
                properties.Add(new ObjectProperty2("HardwareId", privacyProtection.HardwareId));
                properties.Add(new ObjectProperty2("RecordingServerId", privacyProtection.RecordingServerId));

                List<RelationProperty> relations = new List<RelationProperty>();
                // The relations repeat the ids already given as the DeviceId, RecordingServerId
                // and HardwareId properties.
                relations.Add(new RelationProperty("Device", privacyProtection.Id));
                relations.Add(new RelationProperty("RecordingServer", privacyProtection.RecordingServerId));
                relations.Add(new RelationProperty("Hardware", privacyProtection.HardwareId));

                return new GenericObject2(privacyProtection.Id, "DevicePrivacyProtection", properties.ToArray(), relations.ToArray());
            }    
            return null;
        }
        /// <summary>
        /// Builds a partial record in which each value is copied only when its key is present in
        /// the request.
        /// </summary>
        private static DevicePrivacyProtection ConvertToPrivacyProtection(ObjectProperty2[] properties)
        {
            DevicePrivacyProtection privacyProtection = new DevicePrivacyProtection();
            // Properties absent from the request keep the defaults of a new instance (null Id,
            // false Enabled, null mask); an absent Enabled is passed to the update as null (unchanged).
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                privacyProtection.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Enabled"))
            {
                privacyProtection.Enabled = GenericObjectHelper2.GetProperty<bool>(properties, "Enabled");
            }
            if (GenericObjectHelper2.Contains(properties, "MaskXml"))
            {
                privacyProtection.PrivacyMaskXml = GenericObjectHelper2.GetProperty<string>(properties, "MaskXml");
            }
            return privacyProtection;
        }
    }
}
