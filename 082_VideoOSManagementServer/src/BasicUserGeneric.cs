using System.Globalization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Generic object support for BasicUser
    /// </summary>
    [EntityName("BasicUser")]
    [FunctionHandler("QueryUserClaims")]
    internal class BasicUserGeneric : IGenericObjectSupport2, IGenericFunction
    {
        /// <summary>
        /// Query a BasicUser for the given type
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="id">The id of the BasicUser</param>
        /// <param name="propertiesToLoad">The properties to load</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The BasicUser generic object</returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName,
            string id, string[] propertiesToLoad, int clientVersion)
        {
            // The entity name, requested properties and client version are not used; every
            // property is returned whatever was asked for.
            return ConvertToBasicUserGenericObject2(BasicUser.QueryBasicUserById(requestContext, id));
        }

        /// <summary>
        /// Query a BasicUsers for the given ids
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="ids">The ids of the BasicUser</param>
        /// <param name="propertiesToLoad">The properties to load</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The BasicUser generic objects</returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids,
            string[] propertiesToLoad, int clientVersion)
        {
            // A null entry in the returned array becomes a null element in the result, since the
            // converter maps null to null.
            return ConvertToBasicUserGenericObject2s(BasicUser.QueryBasicUsersByIds(requestContext, ids));
        }

        /// <summary>
        /// Query BasicUser Ids
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="parentEntityName">The parent entity name</param>
        /// <param name="parentId">The parent Id</param>
        /// <param name="propertiesToLoad">The properties to load</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The BasicUser Ids</returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName,
            string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Only the ManagementServer parent yields ids; any other parent or entity name returns
            // null rather than an empty array, so callers must handle null.
            if (parentEntityName == "ManagementServer" && entityName == "BasicUser")
            {
                return BasicUser.QueryBasicUserIds(requestContext);
            }

            return null;
        }

        /// <summary>
        /// Create a new BasicUser
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="entityName">The entity name</param>
        /// <param name="properties">The object properties</param>
        /// <param name="customProperties">The object custom properties</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The created BasicUser</returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName,
            ObjectProperty2[] properties,
            CustomProperty[] customProperties, int clientVersion)
        {
            // Only properties present in the request are copied; absent ones keep the BasicUser
            // defaults before being passed to CreateBasicUser.
            var basicUser = ConvertToBasicUser(properties);
            // The password is read straight from the request properties because BasicUser carries
            // no password field to convert into.
            string password = VideoOS.Management.Server.GenericObjectHelper2.GetProperty<string>(properties, "Password");
            basicUser = BasicUser.CreateBasicUser(requestContext, basicUser.Id, basicUser.Name,
                basicUser.Description, basicUser.CanChangePassword, password,
                basicUser.ForcePasswordChange, basicUser.Status);
            return ConvertToBasicUserGenericObject2(basicUser);
        }

        /// <summary>
        /// Update an BasicUser
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="genericObject">The BasicUser generic object</param>
        /// <param name="customProperties">The object custom properties</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The updated BasicUser</returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject,
            CustomProperty[] customProperties, int clientVersion)
        {
            // Only Id, Description, CanChangePassword, ForcePasswordChange and Status from the
            // converted object reach UpdateBasicUser; any other supplied value is discarded.
            var basicUser = ConvertToBasicUser(genericObject);

            //Name, Sid, CreatedDate and LastModified are currently read-only properties which will be ignored at update
            basicUser = BasicUser.UpdateBasicUser(requestContext, basicUser.Id, basicUser.Description,
                basicUser.CanChangePassword, basicUser.ForcePasswordChange, basicUser.Status);

            return ConvertToBasicUserGenericObject2(basicUser);
        }

        /// <summary>
        /// Delete a BasicUser
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the BasicUser</param>
        /// <param name="clientVersion">The client version</param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            VideoOS.Management.Server.BasicUser.DeleteBasicUser(requestContext, id);
        }

        /// <summary>
        /// Execute function
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="functionName">The function name</param>
        /// <param name="parameters">The parameters</param>
        /// <param name="clientVersion">The client version</param>
        /// <returns>The result</returns>
        public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters,
            int clientVersion)
        {
            // The name match is ordinal and case-sensitive, so "queryuserclaims" falls through to
            // the not-supported exception.
            if (functionName == "QueryUserClaims")
            {
                return QueryUserClaims(requestContext, parameters);
            }

            // No function with this name found, throw exception
            throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? "<Null>");
        }

        /// <summary>
        /// Queries the user claims.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>GenericObject2[].</returns>
        private static GenericObject2[] QueryUserClaims(IGeminiRequestContext requestContext, GenericObject2[] parameters)
        {
            // Only the first parameter is used; any further parameters are ignored.
            GenericObject2 genericUser = parameters.FirstOrDefault();

            // An empty parameters array gives a null first element, which this check rejects
            // before Properties is touched.
            Validation.CheckObjectReference(genericUser, "parameters");
            Validation.CheckObjectReference(genericUser!.Properties, "properties");

            // A missing Id yields the default string, which is then passed on to the lookup as is.
            string basicUserId = genericUser.Properties.GetPropertyOrDefault<string>("Id");
            BasicUser basicUser = BasicUser.QueryBasicUserById(requestContext, basicUserId);

            // Claims are read from the returned user without a null check on the user.
            return VideoOS.Management.Server.BusinessObjects.ManagementServer.EntityConvert.ConvertToGenericObject2s(basicUser.Claims);
        }

        /// <summary>
        /// Change BasicUser Password
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="id">The id of the BasicUser</param>
        /// <param name="newPassword">The BasicUser new password</param>
        public static void ChangePasswordBasicUser(IGeminiRequestContext requestContext, string id, string newPassword)
        {
            VideoOS.Management.Server.BasicUser.ChangePasswordBasicUser(requestContext, id, newPassword);
        }

        /// <summary>
        /// Convert BasicUser to BasicUser generic object
        /// </summary>
        /// <param name="basicUser">A BasicUser object</param>
        /// <returns>A BasicUser generic object</returns>
        private static GenericObject2 ConvertToBasicUserGenericObject2(BasicUser basicUser)
        {
            // Null input gives null output so batch conversion can pass through missing users
            // without throwing.
            if (basicUser == null)
                return null;
            var properties = new List<ObjectProperty2>();

            //ObjectProperty2
            properties.Add(new ObjectProperty2("Id", basicUser.Id));
            properties.Add(new ObjectProperty2("Name", basicUser.Name));
            properties.Add(new ObjectProperty2("Description", basicUser.Description));
            properties.Add(new ObjectProperty2("CreatedDate", basicUser.CreatedDate));
            properties.Add(new ObjectProperty2("LastModified", basicUser.LastModified));
            properties.Add(new ObjectProperty2("Sid", basicUser.Sid));
            properties.Add(new ObjectProperty2("CanChangePassword", basicUser.CanChangePassword));
            properties.Add(new ObjectProperty2("ForcePasswordChange", basicUser.ForcePasswordChange));
            // Status is sent as its enum name, for example "Active" rather than its numeric value.
            properties.Add(new ObjectProperty2("Status", basicUser.Status.ToString()));
            // LockoutEnd is omitted entirely when unset, so clients must treat its absence as no
            // lockout.
            if (basicUser.LockoutEnd.HasValue)
                properties.Add(new ObjectProperty2("LockoutEnd", basicUser.LockoutEnd.Value.ToString("o", CultureInfo.InvariantCulture)));
            // Round-trip format "o" with invariant culture keeps the value parseable regardless of
            // server locale.
            properties.Add(new ObjectProperty2("IsExternal", basicUser.IsExternal));

            return new GenericObject2(basicUser.Id, "BasicUser", properties.ToArray(), null);
        }

        /// <summary>
        /// Convert BasicUsers to BasicUser generic objects
        /// </summary>
        /// <param name="basicUsers">An array of BasicUser</param>
        /// <returns>An array of BasicUser generic object</returns>
        private static GenericObject2[] ConvertToBasicUserGenericObject2s(BasicUser[] basicUsers)
        {
            var result = new List<GenericObject2>();
            // A null array throws here; an empty array gives an empty result.
            foreach (var basicUser in basicUsers)
            {
                result.Add(ConvertToBasicUserGenericObject2(basicUser));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Convert BasicUser generic object to BasicUser
        /// </summary>
        /// <param name="genericObject">A BasicUser generic object</param>
        /// <returns>A BasicUser object</returns>
        private static BasicUser ConvertToBasicUser(GenericObject2 genericObject)
        {
            return ConvertToBasicUser(genericObject.Properties);
        }

        /// <summary>
        /// Convert ObjectProperty2[] to BasicUser
        /// </summary>
        /// <param name="properties">An array of ObjectProperty2</param>
        /// <returns>A BasicUser object</returns>
        private static BasicUser ConvertToBasicUser(ObjectProperty2[] properties)
        {
            var basicUser = new BasicUser();

            // Each property is copied only when present so a partial property set leaves the other
            // fields at their defaults rather than overwriting them.
            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                basicUser.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                basicUser.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                basicUser.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }

            if (GenericObjectHelper2.Contains(properties, "CreatedDate"))
            {
                basicUser.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, "CreatedDate");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                basicUser.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "Sid"))
            {
                basicUser.Sid = GenericObjectHelper2.GetProperty<string>(properties, "Sid");
            }

            if (GenericObjectHelper2.Contains(properties, "CanChangePassword"))
            {
                basicUser.CanChangePassword = GenericObjectHelper2.GetProperty<bool>(properties, "CanChangePassword");
            }

            if (GenericObjectHelper2.Contains(properties, "ForcePasswordChange"))
            {
                basicUser.ForcePasswordChange = GenericObjectHelper2.GetProperty<bool>(properties, "ForcePasswordChange");
            }

            if (GenericObjectHelper2.Contains(properties, "Status"))
            {
                // Status is read as BasicUserStatus, matching the enum name written by the
                // outgoing conversion.
                basicUser.Status = GenericObjectHelper2.GetProperty<BasicUserStatus>(properties, "Status");
            }

            if (GenericObjectHelper2.Contains(properties, "LockoutEnd"))
            {
                basicUser.LockoutEnd = GenericObjectHelper2.GetProperty<DateTime>(properties, "LockoutEnd");
            }

            if (GenericObjectHelper2.Contains(properties, "IsExternal"))
            {
                basicUser.IsExternal = GenericObjectHelper2.GetProperty<bool>(properties, "IsExternal");
            }

            return basicUser;
        }
    }
}
