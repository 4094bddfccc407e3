/*
 * Exposes the auto-detect switch as the generic entity "AutoDetectConfiguration" by translating
 * between GenericObject2 property arrays and AutoDetectConfiguration. Only single query and update
 * are served. Reads go straight to the setting query. Updates are parsed from the incoming
 * properties, passed to the update method, and converted back, so the caller sees the state that
 * was written.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using VideoOS.Management.Common;

    [EntityName("AutoDetectConfiguration")]
    internal class AutoDetectConfigurationGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad)
        {
            // When the stored setting does not parse as a boolean, the query yields null, and the
            // conversion then returns null instead of an object.
            return ConvertToAutoDetectConfigurationGenericObject2(AutoDetectConfiguration.QueryAutoDetectConfiguration(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad)
        {
            throw new NotSupportedException();
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName,
                                                 string parentEntityName, string parentId, string[] propertiesToLoad)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties)
        {
            throw new NotSupportedException();
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties)
        {
            // Properties absent from the request keep their defaults, so an update that omits
            // Enabled writes false and turns detection off.
            AutoDetectConfiguration config = ConvertToAutoDetectConfiguration(genericObject.Properties);
            config = AutoDetectConfiguration.UpdateAutoDetectConfiguration(requestContext, config.Id, config.Enabled);
            return ConvertToAutoDetectConfigurationGenericObject2(config);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id)
        {
            throw new NotSupportedException();
        }

        private static GenericObject2 ConvertToAutoDetectConfigurationGenericObject2(AutoDetectConfiguration config)
        {
            if (config == null)
            {
                return null;
            }

            List<ObjectProperty2> plist = new List<ObjectProperty2>();
            plist.Add(new ObjectProperty2("Id", config.Id));
            plist.Add(new ObjectProperty2("Enabled", config.Enabled));
            // The object id is the Id the caller supplied, so querying with "X" returns an object
            // whose id and Id property are both "X".
            return new GenericObject2(config.Id.ToString(CultureInfo.InvariantCulture), "AutoDetectConfiguration", plist.ToArray());
        }

        private static AutoDetectConfiguration ConvertToAutoDetectConfiguration(ObjectProperty2[] properties)
        {
            AutoDetectConfiguration info = new AutoDetectConfiguration();
            // Each property is copied only when it is present; missing ones stay null and false.
            if (properties.Contains("Id"))
            {
                info.Id = properties.GetProperty<string>("Id");
            }

            if (properties.Contains("Enabled"))
            {
                info.Enabled = properties.GetProperty<bool>("Enabled");
            }

            return info;
        }
    }
}
