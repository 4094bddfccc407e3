/*
 * Exposes hosted hardware records through the generic object interface. It parses string ids to
 * integers, calls the static HostedHardware operations, and maps each record to and from a flat
 * list of named properties. The class answers for two entity names, but every object it returns is
 * labelled AxisOneClickCamera. Only records whose Type matches the one-click camera hosting type
 * are converted at all. Creation is accepted only for the AxisOneClickCamera name and is stored
 * with that hosting type. Collection queries return ids only when both the requested entity and
 * its parent entity are among the names accepted by the filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("HostedHardware")]
    [EntityName("AxisOneClickCamera")]
    sealed class HostedHardwareGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Parses the id with the invariant culture, so "42" becomes 42, and a non-numeric or
        /// out-of-range id throws before any lookup. A record that is missing, or whose Type is not
        /// the one-click camera type, yields null.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            GenericObject2 result = ConvertToGenericObject2(HostedHardware.QueryHostedHardwareById(requestContext, Int32.Parse(id, System.Globalization.CultureInfo.InvariantCulture)), entityName);
            return result;
        }

        /// <summary>
        /// Each id string is parsed the same way, so one bad id aborts the whole call. No entity
        /// name is passed on, so conversion depends only on each record's Type.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            GenericObject2[] result = ConvertToGenericObject2s(HostedHardware.QueryHostedHardwareByIds(requestContext,
                ids.Select(f => Int32.Parse(f, System.Globalization.CultureInfo.InvariantCulture)).ToArray()));
            return result;
        }

        /// <summary>
        /// The parent id selects whose hardware is listed. The ids are fetched first and then
        /// either passed through or replaced by an empty array, according to the entity and parent
        /// names.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            string[] result = 
                FilterBasedOnEntities(
                    HostedHardware.QueryHostedHardwareIds(requestContext, Int32.Parse(parentId, System.Globalization.CultureInfo.InvariantCulture)), 
                    parentEntityName, entityName);
            return result;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Matching is ordinal and case-insensitive, so "axisoneclickcamera" is accepted, while
            // "HostedHardware" is rejected even though the class is registered under it.
            if (string.Equals(entityName, "AxisOneClickCamera", StringComparison.OrdinalIgnoreCase))
            {
                HostedHardware newHostedHardware = ConvertToHostedHardware(properties);
                // Custom properties travel separately from the named properties and are attached
                // before the record is handed to CreateHostedHardware.
                newHostedHardware.CustomProperties = customProperties;
                // The variable is reassigned from the return value, so the converted result
                // reflects what CreateHostedHardware returned rather than the request object.
                newHostedHardware = HostedHardware.CreateHostedHardware(requestContext, newHostedHardware, HostingTypes.AxisOneClickCameraType);
                return ConvertToGenericObject2(newHostedHardware, entityName);
            }
            else
            {
                // The exception carries the rejected entity name.
                throw new HostedHardwareCreationException(entityName);
            }
        }

        /// <summary>
        /// All named properties present on the incoming object are copied across, including Id. The
        /// returned object is converted under the caller's entity name.
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            HostedHardware hostedHardware = ConvertToHostedHardware(genericObject);
            hostedHardware.CustomProperties = customProperties;
            hostedHardware = HostedHardware.UpdateHostedHardware(requestContext, hostedHardware);
            return ConvertToGenericObject2(hostedHardware, genericObject.EntityName);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Deletion is by integer id only, and no entity name is checked.
            HostedHardware.DeleteHostedHardware(requestContext, Int32.Parse(id, System.Globalization.CultureInfo.InvariantCulture));
        }


        #region convert HostedHardware to GenericObject2 and back

        private static GenericObject2[] ConvertToGenericObject2s(HostedHardware[] HostedHardwares)
        {
            List<GenericObject2> result = new List<GenericObject2>();
            foreach (var hostedHardware in HostedHardwares)
            {
                result.Add(ConvertToGenericObject2(hostedHardware, null));
            }

            return result.ToArray();
        }

        private static HostedHardware ConvertToHostedHardware(GenericObject2 genericObject)
        {
            return ConvertToHostedHardware(genericObject.Properties);
        }

        /// <summary>
        /// Builds the outgoing object from every field in a fixed order. It returns null for a null
        /// record, for any Type other than the one-click camera hosting type, and for an entity
        /// name outside the two handled here. Example: a matching Type with entityName
        /// "HostedHardware" gives an object whose entity name is AxisOneClickCamera and whose id is
        /// the Id written in invariant digits.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(VideoOS.Management.Server.HostedHardware hostedHardware, string entityName)
        {
            if (hostedHardware == null)
            {
                return null;
            }

            var properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", hostedHardware.Id));
            properties.Add(new ObjectProperty2("Name", hostedHardware.Name));
            properties.Add(new ObjectProperty2("Description", hostedHardware.Description));
            properties.Add(new ObjectProperty2("CreatedDate", hostedHardware.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", hostedHardware.LastModified));
            properties.Add(new ObjectProperty2("Type", hostedHardware.Type));
            properties.Add(new ObjectProperty2("UserName", hostedHardware.UserName));
            properties.Add(new ObjectProperty2("Password", hostedHardware.Password));
            properties.Add(new ObjectProperty2("HostingInfo", hostedHardware.HostingInfo));
            properties.Add(new ObjectProperty2("ManufacturerId", hostedHardware.ManufacturerId));
            properties.Add(new ObjectProperty2("HostingServerId", hostedHardware.HostingServerId));

            var relations = new List<RelationProperty>();
            // HostingServerId is also exposed as a relation under the AxisTunnelServer entity
            // name, linking the hardware to its hosting server.
            relations.Add(new RelationProperty("AxisTunnelServer", hostedHardware.HostingServerId.ToString(CultureInfo.InvariantCulture)));

            if (string.Equals(hostedHardware.Type, HostingTypes.AxisOneClickCameraType, StringComparison.OrdinalIgnoreCase))
            {
                // An empty or null entity name is treated like either registered name, which is
                // how the bulk conversion with a null name gets through.
                if (string.IsNullOrEmpty(entityName) 
                    || string.Equals(entityName, "HostedHardware", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(entityName, "AxisOneClickCamera", StringComparison.OrdinalIgnoreCase))
                {
                    return new GenericObject2(hostedHardware.Id.ToString(CultureInfo.InvariantCulture), "AxisOneClickCamera", properties.ToArray(), relations.ToArray());
                }
            }

            return null;
        }

        /// <summary>
        /// Copies only the properties that are present, and anything absent keeps the default of a
        /// new HostedHardware. A list holding just Name therefore yields Id 0 and a null
        /// Description. The generic getter reads Id and HostingServerId as int, the two dates as
        /// DateTime, and the rest as string.
        /// </summary>
        private static HostedHardware ConvertToHostedHardware(ObjectProperty2[] properties)
        {
            var result = new HostedHardware();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                result.Id = GenericObjectHelper2.GetProperty<int>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                result.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }
            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                result.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }
            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                result.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                result.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }
            if (GenericObjectHelper2.Contains(properties, "Type"))
            {
                result.Type = GenericObjectHelper2.GetProperty<string>(properties, "Type");
            }

            if (GenericObjectHelper2.Contains(properties, "UserName"))
            {
                result.UserName = GenericObjectHelper2.GetProperty<string>(properties, "UserName");
            }
            if (GenericObjectHelper2.Contains(properties, "Password"))
            {
                result.Password = GenericObjectHelper2.GetProperty<string>(properties, "Password");
            }
            if (GenericObjectHelper2.Contains(properties, "HostingInfo"))
            {
                result.HostingInfo = GenericObjectHelper2.GetProperty<string>(properties, "HostingInfo");
            }
            if (GenericObjectHelper2.Contains(properties, "ManufacturerId"))
            {
                result.ManufacturerId = GenericObjectHelper2.GetProperty<string>(properties, "ManufacturerId");
            }
            if (GenericObjectHelper2.Contains(properties, "HostingServerId"))
            {
                result.HostingServerId = GenericObjectHelper2.GetProperty<int>(properties, "HostingServerId");
            }
            return result;
        }

        /// <summary>
        /// Both names are matched ordinally and case-insensitively, and an empty or null name
        /// counts as a match. Example: entity "AxisOneClickCamera" under parent "AxisTunnelServer"
        /// returns the ids unchanged. The same entity under any other parent name returns an empty
        /// array.
        /// </summary>
        private static string[] FilterBasedOnEntities(string[] ids, string parentEntityName, string entityName)
        {
            if (string.IsNullOrEmpty(entityName) 
                || string.Equals(entityName, "HostedHardware", StringComparison.OrdinalIgnoreCase)
                || string.Equals(entityName, "AxisOneClickCamera", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(parentEntityName) 
                    || string.Equals(parentEntityName, "HostingServer", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(parentEntityName, "AxisTunnelServer", StringComparison.OrdinalIgnoreCase))
                {
                    // There are no filters for HostedHardware so we return Ids here
                    return ids;
                }
            }

            return new List<string>().ToArray(); // Return empty list
        }
        #endregion
    }
}
