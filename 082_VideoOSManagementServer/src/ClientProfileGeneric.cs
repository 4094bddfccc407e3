/*
 * Adapts client profile records to the generic object interface, so that generic queries, creates,
 * updates and deletes are served by ClientProfile calls. Results go back through
 * ConvertToClientProfileGenericObject2, which turns a profile into a fixed set of named
 * properties. Incoming property arrays go through ConvertToClientProfile, which rebuilds a
 * ClientProfile from them. Entity names are mapped to a ClientProfileType by GetClientProfileType,
 * which accepts only "ManagementClientProfile" and "SmartClientProfile", ignoring case. The static
 * members forward priority moves, active-profile lookups and role attachment straight to
 * ClientProfile.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The lookups by id ignore the requested entity name, so they serve all three registered
    /// names. Create, update and collection queries act only on the two typed names.
    /// </summary>
    [EntityName("ClientProfile")]
    [EntityName("SmartClientProfile")]
    [EntityName("ManagementClientProfile")]
    internal class ClientProfileGeneric : IGenericObjectSupport2
    {
        #region IGenericObjectSupport2 Members

        /// <summary>
        /// entityName and propertiesToLoad are not used, so every property is always returned. The
        /// entity name of the result comes from the stored profile type, not from the name asked
        /// for. A null profile gives a null result.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToClientProfileGenericObject2(ClientProfile.QueryClientProfileById(requestContext, id));
        }

        /// <summary>
        /// Each returned profile is converted one by one, so a null entry in the lookup result
        /// becomes a null entry here.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToClientProfileGenericObject2s(ClientProfile.QueryClientProfilesByIds(requestContext, ids));
        }

        /// <summary>
        /// Both names are compared ignoring case. A "ManagementServer" parent gives every profile
        /// id of the requested type. A "Role" parent gives that role's single profile id.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            if (parentEntityName.Equals("ManagementServer", StringComparison.OrdinalIgnoreCase) && entityName.Equals("ManagementClientProfile", StringComparison.OrdinalIgnoreCase))
                return ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.ManagementClientProfile);
            if (parentEntityName.Equals("ManagementServer", StringComparison.OrdinalIgnoreCase) && entityName.Equals("SmartClientProfile", StringComparison.OrdinalIgnoreCase))
                return ClientProfile.QueryClientProfileIds(requestContext, ClientProfileType.SmartClientProfile);
            if (parentEntityName.Equals("Role", StringComparison.OrdinalIgnoreCase) && entityName.Equals("ManagementClientProfile", StringComparison.OrdinalIgnoreCase))
            {
                string clientProfileId = ClientProfile.QueryClientProfileIdByRoleId(requestContext, ClientProfileType.ManagementClientProfile, parentId);
                // This is always a one-element array, holding whatever id the role lookup
                // returned.
                return new string[] { clientProfileId };
            }
            if (parentEntityName.Equals("Role", StringComparison.OrdinalIgnoreCase) && entityName.Equals("SmartClientProfile", StringComparison.OrdinalIgnoreCase))
            {
                string clientProfileId = ClientProfile.QueryClientProfileIdByRoleId(requestContext, ClientProfileType.SmartClientProfile, parentId);
                return new string[] { clientProfileId };
            }

            // Any other parent and entity pair gives null, not an empty array.
            return null;
        }

        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // The profile type comes from entityName, so "ClientProfile" throws
            // NotSupportedException here. Properties that are absent, including Id, stay at the
            // ClientProfile defaults and are passed on as they are.
            ClientProfile clientProfile = ConvertToClientProfile(properties, GetClientProfileType(entityName));
            // The object returned by CreateClientProfile, not the one built from the input, is
            // what gets converted and returned.
            clientProfile = ClientProfile.CreateClientProfile(requestContext, clientProfile.Id, clientProfile.Name, clientProfile.Description, clientProfile.SettingsXml, clientProfile.Profiletype);
            return ConvertToClientProfileGenericObject2(clientProfile);
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            ClientProfile clientProfile = ConvertToClientProfile(genericObject);
            // The type is read from the entity name again, the same way ConvertToClientProfile
            // derives it.
            clientProfile = ClientProfile.UpdateClientProfile(requestContext, clientProfile.Id, clientProfile.Name, clientProfile.Description, clientProfile.SettingsXml, GetClientProfileType(genericObject.EntityName));
            return ConvertToClientProfileGenericObject2(clientProfile);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            ClientProfile.DeleteClientProfile(requestContext, id);
        }

        #endregion IGenericObjectSupport2 Members

        /// <summary>
        /// This is not part of the generic interface, and it makes no permission check of its own
        /// before forwarding.
        /// </summary>
        public static void MovePriorityUp(IGeminiRequestContext requestContext, string id)
        {
            ClientProfile.UpdateClientProfileMoveUp(requestContext, id);
        }

        public static void MovePriorityDown(IGeminiRequestContext requestContext, string id)
        {
            ClientProfile.UpdateClientProfileMoveDown(requestContext, id);
        }

        internal static string QueryActiveManagementClientProfileId(GeminiRequestContext requestContext)
        {
            return ClientProfile.QueryActiveProfileId(requestContext, ClientProfileType.ManagementClientProfile);
        }

        internal static string QueryActiveSmartClientProfileId(GeminiRequestContext requestContext)
        {
            return ClientProfile.QueryActiveProfileId(requestContext, ClientProfileType.SmartClientProfile);
        }

        /// <summary>
        /// Unlike the overload above, this one takes the interface type and a sid, which it passes
        /// to the active-profile lookup.
        /// </summary>
        internal static string QueryActiveSmartClientProfileId(IGeminiRequestContext requestContext, string sid)
        {
            return ClientProfile.QueryActiveProfileId(requestContext, ClientProfileType.SmartClientProfile, sid);
        }

        internal static void AttachClientProfileToRole(IGeminiRequestContext requestContext, string id, string roleId)
        {
            ClientProfile.AttachClientProfileToRole(requestContext, id, roleId);
        }

        /// <summary>
        /// Six properties are built in a fixed order. "Settings" carries SettingsXml, and
        /// "IsDefault" is output only, because ConvertToClientProfile never reads it back.
        /// </summary>
        private static GenericObject2 ConvertToClientProfileGenericObject2(ClientProfile clientProfile)
        {
            if (clientProfile == null)
                return null;
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", clientProfile.Id));
            properties.Add(new ObjectProperty2("Name", clientProfile.Name));
            properties.Add(new ObjectProperty2("Description", clientProfile.Description));
            properties.Add(new ObjectProperty2("LastModified", clientProfile.LastModified));
            properties.Add(new ObjectProperty2("Settings", clientProfile.SettingsXml));
            properties.Add(new ObjectProperty2("IsDefault", clientProfile.IsDefaultProfile));

            GenericObject2 result;
            if (clientProfile.Profiletype == ClientProfileType.ManagementClientProfile)
            {
                result = new GenericObject2(clientProfile.Id, "ManagementClientProfile", properties.ToArray(), null);
            }
            else if (clientProfile.Profiletype == ClientProfileType.SmartClientProfile)
            {
                result = new GenericObject2(clientProfile.Id, "SmartClientProfile", properties.ToArray(), null);
            }
            else
            {
                // Any profile type other than the two handled ones makes the whole conversion
                // fail.
                throw new NotSupportedException("Unknown profile type");
            }
            return result;
        }

        /// <summary>
        /// There is one output per input, in the same order.
        /// </summary>
        private static GenericObject2[] ConvertToClientProfileGenericObject2s(ClientProfile[] clientProfiles)
        {
            List<GenericObject2> results = new List<GenericObject2>();
            foreach (ClientProfile clientProfile in clientProfiles)
            {
                results.Add(ConvertToClientProfileGenericObject2(clientProfile));
            }
            return results.ToArray();
        }

        private static ClientProfile ConvertToClientProfile(GenericObject2 genericObject)
        {
            return ConvertToClientProfile(genericObject.Properties, GetClientProfileType(genericObject.EntityName));
        }

        /// <summary>
        /// Only the keys that are present are copied, so an update that leaves out a property sends
        /// that field's default on to UpdateClientProfile. Profiletype is always taken from the
        /// argument, never from the properties.
        /// </summary>
        private static ClientProfile ConvertToClientProfile(ObjectProperty2[] properties, ClientProfileType profileType)
        {
            ClientProfile clientProfile = new ClientProfile();
            if (GenericObjectHelper2.Contains(properties, "Id"))
                clientProfile.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            if (GenericObjectHelper2.Contains(properties, "Name"))
                clientProfile.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            if (GenericObjectHelper2.Contains(properties, "Description"))
                clientProfile.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            if (GenericObjectHelper2.Contains(properties, "LastModified"))
                clientProfile.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            if (GenericObjectHelper2.Contains(properties, "Settings"))
                clientProfile.SettingsXml = GenericObjectHelper2.GetProperty<string>(properties, "Settings");
            clientProfile.Profiletype = profileType;

            return clientProfile;
        }

        /// <summary>
        /// The match ignores case. Every other name, "ClientProfile" included, throws.
        /// </summary>
        private static ClientProfileType GetClientProfileType(string entityName)
        {
            if (entityName.Equals("ManagementClientProfile", StringComparison.OrdinalIgnoreCase))
            {
                return ClientProfileType.ManagementClientProfile;
            }
            if (entityName.Equals("SmartClientProfile", StringComparison.OrdinalIgnoreCase))
            {
                return ClientProfileType.SmartClientProfile;
            }
            throw new NotSupportedException("Unknown profile type");
        }
    }
}
