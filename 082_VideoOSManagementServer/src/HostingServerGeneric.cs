/*
 * Exposes hosting servers through the generic object interface. String ids are parsed to integers,
 * the static HostingServer operations do the work, and records are mapped to and from flat lists
 * of named properties. The class answers for two entity names but creates, updates and returns
 * objects only as AxisTunnelServer. Only records whose Type is the tunnel server hosting type are
 * converted. Bulk queries drop any record that does not convert, and collection queries ignore the
 * parent and return either all ids or none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("HostingServer")]
    [EntityName("AxisTunnelServer")]
    sealed class HostingServerGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Returns null when the record is missing, unreadable without permission, of another Type,
        /// or asked for under an unrelated entity name.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            GenericObject2 result = ConvertToGenericObject2(HostingServer.QueryHostingServerById(requestContext, Int32.Parse(id, System.Globalization.CultureInfo.InvariantCulture)), entityName);
            return result;
        }

        /// <summary>
        /// Ids are parsed with the invariant culture, so one non-numeric id throws FormatException
        /// for the whole batch.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            GenericObject2[] result = ConvertToGenericObject2s(HostingServer.QueryHostingServerByIds(requestContext,
                ids.Select(f => Int32.Parse(f, System.Globalization.CultureInfo.InvariantCulture)).ToArray()));
            return result;
        }

        /// <summary>
        /// Parent name and parent id are ignored. All hosting server ids are read and then kept or
        /// discarded as a block by entity name.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            string[] result = FilterBasedOnEntity(HostingServer.QueryHostingServerIds(requestContext), entityName);
            return result;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Only AxisTunnelServer, matched ordinally and case-insensitively, may be created, and
            // it is handed on with the tunnel server hosting type.
            if (string.Equals(entityName, "AxisTunnelServer", StringComparison.OrdinalIgnoreCase))
            {
                HostingServer newHostingServer = ConvertToHostingServer(properties);
                newHostingServer.CustomProperties = customProperties;
                newHostingServer = HostingServer.CreateHostingServer(requestContext, newHostingServer, HostingTypes.AxisTunnelServerType);
                return ConvertToGenericObject2(newHostingServer, entityName);
            }
            else
            {
                throw new HostingServerCreationException(entityName);
            }
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // The check is on the incoming object's own entity name, so an object named
            // HostingServer is rejected with the update exception carrying that name.
            if (string.Equals(genericObject.EntityName, "AxisTunnelServer", StringComparison.OrdinalIgnoreCase))
            {
                HostingServer hostingServer = ConvertToHostingServer(genericObject);
                hostingServer.CustomProperties = customProperties;
                hostingServer = HostingServer.UpdateHostingServer(requestContext, hostingServer);
                return ConvertToGenericObject2(hostingServer, genericObject.EntityName);
            }
            else
            {
                throw new HostingServerUpdateException(genericObject.EntityName);
            }
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Delete has no entity check; the parsed id alone selects the record.
            HostingServer.DeleteHostingServer(requestContext, Int32.Parse(id, System.Globalization.CultureInfo.InvariantCulture));
        }

        #region convert HostingServer to GenericObject2 and back

        /// <summary>
        /// Passes no entity name, so only the Type check applies. Records that fail it are left out
        /// rather than added as null, so two servers where one has another Type yield a one-element
        /// array.
        /// </summary>
        private static GenericObject2[] ConvertToGenericObject2s(HostingServer[] hostingServers)
        {
            List<GenericObject2> result = new List<GenericObject2>();
            foreach (var hostingServer in hostingServers)
            {
                var genericObject2 = ConvertToGenericObject2(hostingServer, null);
                if (genericObject2 != null)
                {
                    result.Add(genericObject2);
                }
            }

            return result.ToArray();
        }

        private static HostingServer ConvertToHostingServer(GenericObject2 genericObject)
        {
            return ConvertToHostingServer(genericObject.Properties);
        }

        /// <summary>
        /// Every field is copied in a fixed order, and the result never carries relations. Example:
        /// a record with Id 7 and the tunnel server Type, asked for as "hostingserver", comes back
        /// as entity AxisTunnelServer with id "7".
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(VideoOS.Management.Server.HostingServer hostingServer, string entityName)
        {
            if (hostingServer == null)
            {
                return null;
            }

            var properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", hostingServer.Id));
            properties.Add(new ObjectProperty2("Name", hostingServer.Name));
            properties.Add(new ObjectProperty2("Description", hostingServer.Description));
            properties.Add(new ObjectProperty2("CreatedDate", hostingServer.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", hostingServer.LastModified));
            properties.Add(new ObjectProperty2("Type", hostingServer.Type));
            properties.Add(new ObjectProperty2("UserName", hostingServer.UserName));
            properties.Add(new ObjectProperty2("Password", hostingServer.Password));
            properties.Add(new ObjectProperty2("InternalAddress", hostingServer.InternalAddress));
            properties.Add(new ObjectProperty2("ExternalAddress", hostingServer.ExternalAddress));

            if (string.Equals(hostingServer.Type, HostingTypes.AxisTunnelServerType, StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrEmpty(entityName) 
                    || string.Equals(entityName, "HostingServer", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(entityName, "AxisTunnelServer", StringComparison.OrdinalIgnoreCase))
                {
                    return new GenericObject2(hostingServer.Id.ToString(CultureInfo.InvariantCulture), "AxisTunnelServer", properties.ToArray(), null);
                }
            }
            
            return null;
        }

        /// <summary>
        /// Copies only the properties that are present, leaving the rest at the defaults of a new
        /// HostingServer. An incoming object without Id therefore reaches UpdateHostingServer with
        /// Id 0.
        /// </summary>
        private static HostingServer ConvertToHostingServer(ObjectProperty2[] properties)
        {
            var result = new HostingServer();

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
            if (GenericObjectHelper2.Contains(properties, "InternalAddress"))
            {
                result.InternalAddress = GenericObjectHelper2.GetProperty<string>(properties, "InternalAddress");
            }
            if (GenericObjectHelper2.Contains(properties, "ExternalAddress"))
            {
                result.ExternalAddress = GenericObjectHelper2.GetProperty<string>(properties, "ExternalAddress");
            }
            return result;
        }

        /// <summary>
        /// An empty or null entity name, or either registered name in any letter case, returns the
        /// ids unchanged. Any other name returns an empty array.
        /// </summary>
        private static string[] FilterBasedOnEntity(string[] ids, string entityName)
        {
            if (string.IsNullOrEmpty(entityName) 
                || string.Equals(entityName, "HostingServer", StringComparison.OrdinalIgnoreCase)
                || string.Equals(entityName, "AxisTunnelServer", StringComparison.OrdinalIgnoreCase))
            {
                return ids;
            }
            return new List<string>().ToArray(); // Return empty list
        }
        #endregion
    }
}
