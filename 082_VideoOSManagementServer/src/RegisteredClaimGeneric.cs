/*
 * Exposes RegisteredClaim through the generic object interface under the entity name
 * "RegisteredClaim". Query calls delegate to RegisteredClaim and turn each RegisteredClaimData
 * into a GenericObject2 with five named properties. Create and update go the other way: the
 * incoming property array becomes a RegisteredClaimNotValidated, whose fields are then passed to
 * RegisteredClaim.Create or Update. Only the property names in these two converters match up for a
 * round trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    [EntityName("RegisteredClaim")]
    internal class RegisteredClaimGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// entityName, propertiesToLoad and clientVersion are ignored, so every property is
        /// returned. A null result from QueryById becomes a null object.
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(RegisteredClaim.QueryById(requestContext, id));
        }

        /// <summary>
        /// The list conversion keeps one entry per returned claim, in the order
        /// RegisteredClaim.QueryByIds gives them.
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(RegisteredClaim.QueryByIds(requestContext, ids));
        }

        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // "LoginProvider" is the only parent that is supported. Any other parent name gets
            // null, not an empty array.
            if (parentEntityName == "LoginProvider")
            {
                return RegisteredClaim.QueryIdsByLoginProvider(requestContext, parentId);
            }
            return null;
        }

        /// <summary>
        /// The Id in the properties is read but not used. Properties that are absent leave the
        /// fields of the new claim object at their defaults before Create is called.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            RegisteredClaimNotValidated claim = ConvertToRegisteredClaim(properties);

            return ConvertToGenericObject2(RegisteredClaim.Create(requestContext, claim.LoginProviderId, claim.Name, claim.DisplayName, claim.CaseSensitive));
        }

        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            RegisteredClaimNotValidated claim = ConvertToRegisteredClaim(genericObject);

            // Only Id, Name and DisplayName reach Update, so LoginProviderId and CaseSensitive
            // cannot be changed here. If the object has no "Id" property, the claim's default Id
            // is sent.
            return ConvertToGenericObject2(RegisteredClaim.Update(requestContext, claim.Id.ToString(CultureInfo.InvariantCulture), claim.Name, claim.DisplayName));
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            RegisteredClaim.Delete(requestContext, id);
        }

        /// <summary>
        /// Null maps to null, so callers and the array overload may get null entries.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(RegisteredClaimData claim)
        {
            if (claim == null)
            {
                return null;
            }
            List<ObjectProperty2> objectProperties = new List<ObjectProperty2>();
            objectProperties.Add(new ObjectProperty2("Id", claim.Id));
            objectProperties.Add(new ObjectProperty2("Name", claim.Name));
            objectProperties.Add(new ObjectProperty2("LoginProviderId", claim.LoginProviderId.ToString()));
            objectProperties.Add(new ObjectProperty2("DisplayName", claim.DisplayName));
            objectProperties.Add(new ObjectProperty2("CaseSensitive", claim.CaseSensitive));
            // The numeric Id is kept as a value in the properties, but as the object id it becomes
            // an invariant-culture string, for example 42 becomes "42".
            return new GenericObject2(claim.Id.ToString(CultureInfo.InvariantCulture), "RegisteredClaim", objectProperties.ToArray(), null);
        }

        private static GenericObject2[] ConvertToGenericObject2(IEnumerable<RegisteredClaimData> claims)
        {
            if (claims != null)
            {
                return claims.Select(c => ConvertToGenericObject2(c)).ToArray();
            }
            // A null sequence gives an empty array rather than null.
            return Array.Empty<GenericObject2>();
        }

        private static RegisteredClaimNotValidated ConvertToRegisteredClaim(GenericObject2 genericObject)
        {
            return ConvertToRegisteredClaim(genericObject.Properties);
        }

        /// <summary>
        /// Each field is set only when its property is present, so partial property sets are
        /// allowed. The result is not validated here, and the Create and Update calls receive it
        /// as-is.
        /// </summary>
        private static RegisteredClaimNotValidated ConvertToRegisteredClaim(ObjectProperty2[] properties)
        {
            RegisteredClaimNotValidated claim = new RegisteredClaimNotValidated();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                claim.Id = GenericObjectHelper2.GetProperty<int>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                claim.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "LoginProviderId"))
            {
                claim.LoginProviderId = GenericObjectHelper2.GetProperty<string>(properties, "LoginProviderId");
            }

            if (GenericObjectHelper2.Contains(properties, "DisplayName"))
            {
                claim.DisplayName = GenericObjectHelper2.GetProperty<string>(properties, "DisplayName");
            }

            if (GenericObjectHelper2.Contains(properties, "CaseSensitive"))
            {
                claim.CaseSensitive = GenericObjectHelper2.GetProperty<bool>(properties, "CaseSensitive");
            }

            return claim;
        }
    }
}
