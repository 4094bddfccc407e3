/*
 * Exposes trusted issuers through the generic object interface under the entity name
 * "TrustedIssuer". Incoming property arrays are converted to TrustedIssuerData, and results are
 * converted back to GenericObject2 with the properties Id, Issuer and Address. Permission checks,
 * validation and auditing are all left to the static TrustedIssuer methods. Object ids are the
 * integer Id written as an invariant-culture string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.IDP.TrustedIssuer
{
    [VideoOS.Management.Common.EntityName("TrustedIssuer")]
    internal class TrustedIssuerGeneric : IGenericObjectSupport2
    {
        public GenericObject2 QueryObject2(
            IGeminiRequestContext requestContext,
            string entityName,
            string id,
            string[] propertiesToLoad,
            int clientVersion)
        {
            // If the query yields null, ConvertToGenericObject2 passes null through.
            return ConvertToGenericObject2(TrustedIssuer.QueryById(requestContext, id));
        }

        public GenericObject2[] QueryObjects(
            IGeminiRequestContext requestContext,
            string[] ids,
            string[] propertiesToLoad,
            int clientVersion)
        {
            var data = TrustedIssuer.QueryByIds(requestContext, ids);
            // A null result from the component becomes an empty array, not null.
            if (data != null)
            {
                return data.Select(ConvertToGenericObject2).ToArray();
            }

            return Array.Empty<GenericObject2>();
        }

        public string[] QueryObjectCollectionIds(
            IGeminiRequestContext requestContext,
            string entityName,
            string parentEntityName,
            string parentId,
            string[] propertiesToLoad,
            int clientVersion)
        {
            // Trusted issuers are listed only under a ManagementServer parent. Any other parent
            // name returns null, not an empty array.
            if (parentEntityName != "ManagementServer")
            {
                return null;
            }

            return TrustedIssuer.QueryIds(requestContext);
        }

        public GenericObject2 CreateObject2(
            IGeminiRequestContext requestContext,
            string entityName, ObjectProperty2[] properties,
            CustomProperty[] customProperties,
            int clientVersion)
        {
            // Only Issuer and Address are used for creation. Any supplied Id is ignored, because
            // the returned object carries the id assigned by Create.
            var data = ConvertToTrustedIssuerData(properties);
            data = TrustedIssuer.Create(requestContext, data.Issuer, data.Address);
            return ConvertToGenericObject2(data);
        }

        public GenericObject2 UpdateObject2(
            IGeminiRequestContext requestContext,
            GenericObject2 genericObject,
            CustomProperty[] customProperties,
            int clientVersion)
        {
            // The target id comes from the Id property, not from the generic object's own id.
            // Without an Id property it stays at the int default of 0, and 0 is passed on.
            var data = ConvertToTrustedIssuerData(genericObject.Properties);
            data = TrustedIssuer.Update(requestContext, data.Id, data.Issuer, data.Address);
            return ConvertToGenericObject2(data);
        }

        public void DeleteObject2(
            IGeminiRequestContext requestContext,
            string id,
            int clientVersion)
        {
            // The id is parsed before Delete runs, so an unparseable id throws ArgumentException
            // before any permission check.
            TrustedIssuer.ConvertToInt(id, nameof(id), out var intId);
            TrustedIssuer.Delete(requestContext, intId);
        }

        private static GenericObject2 ConvertToGenericObject2(DataComponents.IDP.TrustedIssuerData data)
        {
            if (data == null)
            {
                return null;
            }

            var objectProperties = new List<ObjectProperty2>
            {
                new ObjectProperty2("Id", data.Id),
                new ObjectProperty2("Issuer", data.Issuer),
                new ObjectProperty2("Address", data.Address)
            };

            var result = new GenericObject2(
                                  data.Id.ToString(CultureInfo.InvariantCulture),
                                  "TrustedIssuer",
                                  objectProperties.ToArray(), null);

            return result;
        }

        /// <summary>
        /// Properties that are absent keep their defaults: Id 0, and Address and Issuer null. Those
        /// values then reach TrustedIssuer's validation unchanged.
        /// </summary>
        private static DataComponents.IDP.TrustedIssuerData ConvertToTrustedIssuerData(ObjectProperty2[] properties)
        {
            var result = new DataComponents.IDP.TrustedIssuerData();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                result.Id = GenericObjectHelper2.GetProperty<int>(properties, "Id");
            }
            if (GenericObjectHelper2.Contains(properties, "Address"))
            {
                result.Address = GenericObjectHelper2.GetProperty<string>(properties, "Address");
            }
            if (GenericObjectHelper2.Contains(properties, "Issuer"))
            {
                result.Issuer = GenericObjectHelper2.GetProperty<string>(properties, "Issuer");
            }

            return result;
        }
    }
}
