/*
 * Exposes the Role (user group) entity through the generic object and named-function interfaces.
 * It converts between GenericObject2 property arrays and Role instances, and hands every query,
 * create, update, delete and claim operation to static Role methods. Input properties pass through
 * ConvertToRole, the Role call does the work, and the result returns through
 * ConvertToRoleGenericObject2 under a fixed set of property names. RoleOld is a data-contract view
 * of the same Role results, with only Id, Name, Description, Type and LastModified. The static and
 * interface methods keep no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Principal;
using System.Xml.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Exceptions;
using VideoOS.Management.Server.BusinessObjects.ManagementServer;
using VideoOS.Management.Server.Caching;
using VideoOS.Management.Server.Extensions.ManagementServer;
using VideoOS.Utilities.Database;
using VideoOS.Vms.Utilities.SystemSettings;
using ISO8601DateTimeSerializer = VideoOS.Management.Server.Extensions.ManagementServer.ISO8601DateTimeSerializer;

namespace VideoOS.Management.Server
{
    // "Role" is the old name of the "User Group" object.  This name lives on in method names and GenericObject HandlerClasses
    // These have not been updated because we don't want to break compatibility with older clients.

    /// <summary>
    /// A role. Roles determine security rights and permissions.
    /// </summary>
    /// <remarks>
    /// GA method. Not an extension method.
    /// </remarks>
    [EntityName("Role")]
    [FunctionHandler("AddRoleClaim")]
    [FunctionHandler("RemoveRoleClaim")]
    [FunctionHandler("QueryRoleClaims")]
    internal class RoleGeneric : IGenericObjectSupport2, IGenericFunction
    {
        #region IGenericObjectSupport2 Members
        /// <summary>
        /// Only id is used for the lookup; entityName and propertiesToLoad are ignored. If
        /// Role.QueryRoleById yields null, the converter also returns null.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToRoleGenericObject2(Role.QueryRoleById(requestContext, id));
        }

        /// <summary>
        /// The full property set is produced for every role, whatever propertiesToLoad asks for.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToRoleGenericObject2s(Role.QueryRolesByIds(requestContext, ids));
        }

        /// <summary>
        /// Two parent shapes are recognised. The ManagementServer root lists every role id visible
        /// through Role.QueryRoleIds. Any of the three client-profile entity names lists the roles
        /// tied to parentId.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            if (parentEntityName == "ManagementServer" && entityName == "Role")
            {
                return Role.QueryRoleIds(requestContext);
            }
            else if(parentEntityName == "ClientProfile" || parentEntityName == "ManagementClientProfile" || parentEntityName == "SmartClientProfile")
            {
                // A client-profile parent with any entity other than "Role" falls through to the
                // null return below.
                if (entityName == "Role")
                {
                    return Role.QueryRoleIdsByClientProfileId(requestContext, parentId);
                }
            }

            // Unrecognised parent and entity combinations return null rather than an empty array.
            return null;
        }

        /// <summary>
        /// ConvertToRole also reads Id, LastModified and RoleType, but none of them reach
        /// CreateRole. Only the name, the description and the five flags are passed. The returned
        /// object is built from what CreateRole gives back, not from the input.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            Role role = ConvertToRole(properties);

            return ConvertToRoleGenericObject2(Role.CreateRole(requestContext, 
                                                role.Name, 
                                                role.Description,
                                                role.DualAuthorizationRequired,
                                                role.ShowPtzReservedNameAsAnonymous, 
                                                role.AllowMobileClientLogOn,
                                                role.AllowSmartClientLogOn, 
                                                role.AllowWebClientLogOn));
        }

        /// <summary>
        /// The role id comes from the "Id" property inside genericObject.Properties, not from a
        /// separate argument. Any property missing from the input keeps the value a new Role holds.
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            Role role = ConvertToRole(genericObject);

            return ConvertToRoleGenericObject2(Role.UpdateRole(requestContext, 
                                                role.Id, 
                                                role.Name, 
                                                role.Description, 
                                                role.DualAuthorizationRequired,
                                                role.ShowPtzReservedNameAsAnonymous, 
                                                role.AllowMobileClientLogOn,
                                                role.AllowSmartClientLogOn, 
                                                role.AllowWebClientLogOn));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            Role.DeleteRole(requestContext, id);
        }
        #endregion

        #region IGenericFunction Members
        /// <summary>
        /// Dispatch is by exact, case-sensitive string match against the names in the
        /// FunctionHandler attributes. An unknown name throws. A null name is reported as
        /// "&lt;Null&gt;" so the exception still carries text.
        /// </summary>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
        {
            switch (functionName)
            {
                case "AddRoleClaim":
                    return AddRoleClaim(requestContext, parameters);
                case "QueryRoleClaims":
                    return QueryRoleClaims(requestContext, parameters);
                case "RemoveRoleClaim":
                    return RemoveRoleClaim(requestContext, parameters);
            }
            throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
        }

        /// <summary>
        /// Only the first parameter object is read. An empty array makes FirstOrDefault return
        /// null, which the first CheckObjectReference rejects. The four values are read with
        /// GetPropertyOrDefault, so a missing one is passed on as a default and checking it is left
        /// to Role.AddClaimToRole. Returns null because the function produces no output objects.
        /// </summary>
        private static GenericObject2[] AddRoleClaim(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            GenericObject2 roleObject = parameters.FirstOrDefault();
            Validation.CheckObjectReference(roleObject, "parameters");
            Validation.CheckObjectReference(roleObject.Properties, "properties");
            string roleId = roleObject.Properties.GetPropertyOrDefault<string>("Id");
            string claimProvider = roleObject.Properties.GetPropertyOrDefault<string>("ClaimProvider");
            string claimName = roleObject.Properties.GetPropertyOrDefault<string>("ClaimName");
            string claimValue = roleObject.Properties.GetPropertyOrDefault<string>("ClaimValue");

            Role.AddClaimToRole(requestContext, roleId, claimProvider, claimName, claimValue);

            return null;
        }

        /// <summary>
        /// Needs only the "Id" property. The claims are converted by the business-objects
        /// EntityConvert, not by this class's role converter.
        /// </summary>
        private static GenericObject2[] QueryRoleClaims(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            GenericObject2 roleObject = parameters.FirstOrDefault();
            Validation.CheckObjectReference(roleObject, "parameters");
            Validation.CheckObjectReference(roleObject.Properties, "properties");
            string roleId = roleObject.Properties.GetPropertyOrDefault<string>("Id");

            return VideoOS.Management.Server.BusinessObjects.ManagementServer.EntityConvert.ConvertToGenericObject2s(Role.QueryClaimsForRole(requestContext, roleId));
        }

        /// <summary>
        /// Reads the same four properties as AddRoleClaim, so one property set can be used to add
        /// and later remove a claim.
        /// </summary>
        private static GenericObject2[] RemoveRoleClaim(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            GenericObject2 roleObject = parameters.FirstOrDefault();
            Validation.CheckObjectReference(roleObject, "parameters");
            Validation.CheckObjectReference(roleObject.Properties, "properties");
            string roleId = roleObject.Properties.GetPropertyOrDefault<string>("Id");
            string claimProvider = roleObject.Properties.GetPropertyOrDefault<string>("ClaimProvider");
            string claimName = roleObject.Properties.GetPropertyOrDefault<string>("ClaimName");
            string claimValue = roleObject.Properties.GetPropertyOrDefault<string>("ClaimValue");

            Role.RemoveClaimFromRole(requestContext, roleId, claimProvider, claimName, claimValue);

            return null;
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Property names written here must match those read in ConvertToRole so that round trips
        /// work. All ten properties are written every time.
        /// </summary>
        private static GenericObject2 ConvertToRoleGenericObject2(Role role)
        {
            if (role == null)
            {
                return null;
            }

            List<ObjectProperty2> properties = new List<ObjectProperty2>();

            properties.Add(new ObjectProperty2("Id", role.Id));
            properties.Add(new ObjectProperty2("Name", role.Name));
            properties.Add(new ObjectProperty2("Description", role.Description));
            properties.Add(new ObjectProperty2("LastModified", role.LastModified));
            // The enum is sent as its name string. ConvertToRole reads it back with
            // GetProperty<RoleType>.
            properties.Add(new ObjectProperty2("RoleType", role.Type.ToString()));
            properties.Add(new ObjectProperty2("DualAuthorizationRequired", role.DualAuthorizationRequired));
            properties.Add(new ObjectProperty2("ShowPtzReservedNameAsAnonymous", role.ShowPtzReservedNameAsAnonymous));
            properties.Add(new ObjectProperty2("AllowMobileClientLogOn", role.AllowMobileClientLogOn));
            properties.Add(new ObjectProperty2("AllowSmartClientLogOn", role.AllowSmartClientLogOn));
            properties.Add(new ObjectProperty2("AllowWebClientLogOn", role.AllowWebClientLogOn));
            // The object's own id repeats the Id property, and the entity name is fixed as "Role".
            // The last argument is null.
            return new GenericObject2(role.Id, "Role", properties.ToArray(), null);
        }

        /// <summary>
        /// Produces one output per input, in the same order. A null entry becomes a null element.
        /// </summary>
        private static GenericObject2[] ConvertToRoleGenericObject2s(Role[] roles)
        {
            List<GenericObject2> genericObjects = new List<GenericObject2>();

            foreach (Role role in roles)
            {
                genericObjects.Add(ConvertToRoleGenericObject2(role));
            }

            return genericObjects.ToArray();
        }

        private static Role ConvertToRole(GenericObject2 genericObject)
        {

            return ConvertToRole(genericObject.Properties);
        }
        /// <summary>
        /// Each field is copied only when its property is present. A partial property set therefore
        /// yields a Role whose other fields stay at their defaults; for example, the bool flags are
        /// false when absent.
        /// </summary>
        private static Role ConvertToRole(ObjectProperty2[] properties)
        {
            Role role = new Role();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                role.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                role.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                role.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                role.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "RoleType"))
            {
                role.Type = GenericObjectHelper2.GetProperty<RoleType>(properties, "RoleType");
            }

            if (GenericObjectHelper2.Contains(properties, "DualAuthorizationRequired"))
            {
                role.DualAuthorizationRequired = GenericObjectHelper2.GetProperty<bool>(properties, "DualAuthorizationRequired");
            }

            if (GenericObjectHelper2.Contains(properties, "ShowPtzReservedNameAsAnonymous"))
            {
                role.ShowPtzReservedNameAsAnonymous = GenericObjectHelper2.GetProperty<bool>(properties, "ShowPtzReservedNameAsAnonymous");
            }

            if (GenericObjectHelper2.Contains(properties, "AllowMobileClientLogOn"))
            {
                role.AllowMobileClientLogOn = GenericObjectHelper2.GetProperty<bool>(properties, "AllowMobileClientLogOn");
            }

            if (GenericObjectHelper2.Contains(properties, "AllowSmartClientLogOn"))
            {
                role.AllowSmartClientLogOn = GenericObjectHelper2.GetProperty<bool>(properties, "AllowSmartClientLogOn");
            }

            if (GenericObjectHelper2.Contains(properties, "AllowWebClientLogOn"))
            {
                role.AllowWebClientLogOn = GenericObjectHelper2.GetProperty<bool>(properties, "AllowWebClientLogOn");
            }

            return role;
        }

        #endregion
    }

    /// <summary>
    /// Basic information about a role. Roles determine security rights and permissions.
    /// </summary>
    [DataContract(Name = "RoleInfo")]
    internal sealed class RoleOld
    {
        #region Properties
        /// <summary>
        /// The class serialises under the contract name "RoleInfo". Only these five members form
        /// the contract. They are internal, but DataMember makes the data-contract serialiser
        /// include them.
        /// </summary>
        [DataMember]
        internal string Id
        {
            get;
            set;
        }

        [DataMember]
        internal string Name
        {
            get;
            set;
        }

        [DataMember]
        internal string Description
        {
            get;
            set;
        }

        [DataMember]
        internal RoleType Type
        {
            get;
            set;
        }

        [DataMember]
        internal DateTime LastModified
        {
            get;
            set;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Passes Role.QueryRoles output through ConvertToRoleOlds. A null array from Role
        /// therefore comes back as null.
        /// </summary>
        internal static RoleOld[] QueryRoles(GeminiRequestContext requestContext)
        {
            return ConvertToRoleOlds(Role.QueryRoles(requestContext));
        }

        internal static RoleOld QueryRoleById(IGeminiRequestContext requestContext, string roleId)
        {
            return ConvertToRoleOld(Role.QueryRoleById(requestContext, roleId));
        }

        internal static RoleOld QueryRoleByName(IGeminiRequestContext requestContext, string name)
        {
            return ConvertToRoleOld(Role.QueryRoleByName(requestContext, name));
        }

        /// <summary>
        /// The five flags are fixed in CreateRole's parameter order: dual authorization off, PTZ
        /// reserved name as anonymous off, and mobile, smart and web client logon all on.
        /// </summary>
        internal static RoleOld CreateRole(IGeminiRequestContext requestContext, string name, string description)
        {
            return ConvertToRoleOld(Role.CreateRole(requestContext, name, description, false, false, true, true, true));
        }

        internal static RoleOld UpdateRole(IGeminiRequestContext requestContext, string roleId, string name, string description)
        {
            // Passes null in all five flag positions, so this path supplies only name and
            // description to UpdateRole.
            return ConvertToRoleOld(Role.UpdateRole(requestContext, roleId, name, description, null, null, null, null, null));
        }

        internal static RoleOld CopyRole(IGeminiRequestContext requestContext, string sourceRoleId, string name, string description)
        {
            return ConvertToRoleOld(Role.CopyRole(requestContext, sourceRoleId, name, description));
        }

        internal static void DeleteRole(IGeminiRequestContext requestContext, string roleId)
        {
            Role.DeleteRole(requestContext, roleId);
        }

        /// <summary>
        /// Returns Role's Identity result directly; nothing is converted.
        /// </summary>
        internal static Identity AddMemberToRole(IGeminiRequestContext requestContext, string roleId, string memberSid)
        {
            return Role.AddMemberToRole(requestContext, roleId, memberSid);
        }

        internal static void RemoveMemberFromRole(IGeminiRequestContext requestContext, string roleId, string memberSid)
        {
            Role.RemoveMemberFromRole(requestContext, roleId, memberSid);
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Copies only five fields. The logon and authorization flags are not carried into RoleOld.
        /// </summary>
        private static RoleOld ConvertToRoleOld(Role role)
        {
            if (role == null)
            {
                return null;
            }

            return new RoleOld
            {
                Id = role.Id,
                Name = role.Name,
                Description = role.Description,
                LastModified = role.LastModified,
                Type = role.Type
            };
        }

        /// <summary>
        /// A null array gives null. Otherwise there is one element per role, in order, and null
        /// entries stay null.
        /// </summary>
        private static RoleOld[] ConvertToRoleOlds(Role[] roles)
        {
            if (roles == null)
            {
                return null;
            }

            List<RoleOld> roleOlds = new List<RoleOld>();

            foreach (Role role in roles)
            {
                roleOlds.Add(ConvertToRoleOld(role));
            }

            return roleOlds.ToArray();
        }
        #endregion
    }
}
