/*
 * Static operations for querying, creating, updating and deleting trusted issuer records through
 * an IDP trusted-issuer component. Each method first checks an application permission on the
 * request context: GENERIC_READ for queries and ADMIN_SECURITY for changes. Input is then
 * validated, and a component from IdpClientService is used inside a using block so it is disposed
 * after the single call. Create, update and delete write an audit entry with the caller's domain
 * account name and remote IP only after the component work has finished. String ids are turned
 * into integers by ConvertToInt, which throws ArgumentException when parsing fails.
 */
using System;
using System.Globalization;
using System.Linq;

namespace VideoOS.Management.Server.BusinessObjects.ManagementServer.IDP.TrustedIssuer
{
    internal static class TrustedIssuer
    {
        public static DataComponents.IDP.TrustedIssuerData QueryById(
            IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            Validation.CheckName(id, nameof(id));
            // Parsing runs after name validation, and surrounding whitespace is allowed, so " 42 "
            // becomes 42.
            ConvertToInt(id, nameof(id), out var intId);

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                return idpComponent.QueryTrustedIssuerById(intId);
            }
        }

        public static DataComponents.IDP.TrustedIssuerData[] QueryByIds(
            IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            Validation.CheckNameArray(ids, nameof(ids));
            // Each string is parsed into the slot with the same index. The first one that fails
            // throws, naming the whole "ids" parameter, before any component is created.
            var intIds = new int[ids.Length];
            for (var i = 0; i < ids.Length; i++)
            {
                ConvertToInt(ids[i], nameof(ids), out intIds[i]);
            }

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                return idpComponent.QueryTrustedIssuerByIds(intIds);
            }
        }

        public static DataComponents.IDP.TrustedIssuerData[] QueryAll(
            IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                return idpComponent.QueryTrustedIssuers();
            }
        }

        public static string[] QueryIds(
            IGeminiRequestContext requestContext)
        {
            // This reuses QueryAll, so the same GENERIC_READ check applies. Ids are formatted with
            // the invariant culture, so 1234 becomes "1234" with no group separators.
            return QueryAll(requestContext)
                   .Select(lp => lp.Id.ToString(CultureInfo.InvariantCulture)).ToArray();
        }

        public static DataComponents.IDP.TrustedIssuerData Create(IGeminiRequestContext requestContext,
                                                                  string issuer,
                                                                  string address)
        {
            requestContext.GetSecurityManagerService()
                .CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckStringNotNullOrWhiteSpace(issuer, nameof(issuer));
            // The address is validated before the Uri is built from it.
            Validation.CheckWebAddress(address, checkIsLocal: true, nameof(address));
            var uri = new Uri(address);

            DataComponents.IDP.TrustedIssuerData idpData;

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                idpData = idpComponent.CreateTrustedIssuer(issuer, uri);
            }

            // The audit entry is written only after CreateTrustedIssuer has returned, and it uses
            // the id assigned in the returned data. A failed create leaves no audit entry.
            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                logManager.LogEntryAuditLogger.AuditTrustedIssuerCreated(idpData.Id, issuer, requestContext.UserDomainAccountName,
                                                                         requestContext.RemoteIPAddress);
            }

            return idpData;
        }

        public static DataComponents.IDP.TrustedIssuerData Update(IGeminiRequestContext requestContext,
                                                                  int id,
                                                                  string issuer,
                                                                  string address)
        {
            requestContext.GetSecurityManagerService()
                .CheckApplicationPermission(requestContext, "ADMIN_SECURITY");
            Validation.CheckStringNotNullOrWhiteSpace(issuer, nameof(issuer));
            Validation.CheckWebAddress(address, checkIsLocal: true, nameof(address));
            var uri = new Uri(address);

            DataComponents.IDP.TrustedIssuerData idpData;

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                // Unlike the query methods, the id arrives here already as an int, so no string
                // parsing happens. The audit entry uses the id from the returned data.
                idpData = idpComponent.UpdateTrustedIssuer(id, issuer, uri);
            }

            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                logManager.LogEntryAuditLogger.AuditTrustedIssuerUpdated(idpData.Id, issuer, requestContext.UserDomainAccountName,
                                                                         requestContext.RemoteIPAddress);
            }

            return idpData;
        }

        public static void Delete(IGeminiRequestContext requestContext,
                                  int id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "ADMIN_SECURITY");

            DataComponents.IDP.TrustedIssuerData data;

            using (var idpComponent = requestContext.GetService<IdpClientService>().CreateTrustedIssuerIdpComponent())
            {
                // The record is read before it is deleted for two reasons. A missing record is
                // reported as the VMO60411 not-found error instead of the component's exception,
                // and the issuer name is kept for the audit entry after the record is gone.
                try
                {
                    data = idpComponent.QueryTrustedIssuerById(id);
                }
                catch (ObjectNotFoundException)
                {
                    throw VmoExceptionFactory.VMO60411_ObjectNotFoundException();
                }

                idpComponent.DeleteTrustedIssuer(id);
            }

            using (var logManager = new Log.VmoLogManager(requestContext))
            {
                logManager.LogEntryAuditLogger.AuditTrustedIssuerDeleted(data.Id, data.Issuer, requestContext.UserDomainAccountName,
                                                                         requestContext.RemoteIPAddress);
            }
        }

        /// <summary>
        /// Only leading and trailing whitespace are allowed, not a sign. So "7" parses, but "-5",
        /// "abc", null and values beyond the int range all throw ArgumentException with the given
        /// parameter name.
        /// </summary>
        public static void ConvertToInt(string objectId, string parameterName, out int result)
        {
            if (!int.TryParse(objectId,
                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite,
                NumberFormatInfo.InvariantInfo,
                out result))
            {
                throw new ArgumentException(VideoOS.Management.Server.Properties.VmoResources.VMO62003, parameterName);
            }
        }
    }
}
