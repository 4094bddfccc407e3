/*
 * Answers the GetInternalUnitPath method, which maps an access control unit's external id to the
 * configuration path the server uses for that unit. Invoke runs in two phases. A request whose
 * item is not an InvokeInfo gets back an InvokeInfo describing the single ExternalId input. A
 * filled-in InvokeInfo is executed by InvokeMethod, whose result item carries the computed unit
 * path as a path property.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Util;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl.Methods
{
    internal class GetInternalUnitPath : IMethod
    {
        /// <summary>
        /// Proxy that loads the object named by the invoked path; that object's CustomData supplies
        /// the server id.
        /// </summary>
        private readonly IMIPObjectProxy _drarivelObjectProxy;

        /// <summary>
        /// Gets the identifier of the method.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id => ItemTypesConstants.GetInternalUnitPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetInternalUnitPath"/> class.
        /// </summary>
        public GetInternalUnitPath(IMIPObjectProxy drarivelObjectProxy)
        {
            _drarivelObjectProxy = drarivelObjectProxy;
        }

        /// <summary>
        /// Invokes the specified method.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns></returns>
        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // The comparison is ordinal, so only an exact InvokeInfo item type counts as a
            // filled-in request. Any other item is answered with the input form.
            if (!string.Equals(item.ItemType, ItemTypesConstants.InvokeInfo, StringComparison.Ordinal))
            {
                return CreateInvokeInfo(item, Id);
            }

            return InvokeMethod(requestContext, item, path);
        }

        /// <summary>
        /// The ExternalId property starts empty; the caller fills it in and sends the InvokeInfo
        /// back.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
        {
            return MethodTypesHelper.CreateInvokeInfo(
                methodId,
                ConfigurationApiResources.MethodGetInternalUnitPath,
                item,
                new[]
                {
                        // Input properties
                        GeneralPropertyDefinitions.GetStringProperty(
                            PropertyNamesAccessControl.ExternalId,
                            string.Empty,
                            ConfigurationApiResources.PropertyAccessControlExternalId,
                            NameKeys.PropertyAccessControlExternalId,
                            true),
                });
        }

        private ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            string externalId;
            // Missing and empty values are rejected alike, before any object is looked up.
            if (!item.Properties.TryGetPropertyValue(PropertyNamesAccessControl.ExternalId, out externalId) || string.IsNullOrEmpty(externalId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property not found or value not specified: {0}", PropertyNamesAccessControl.ExternalId));
            }

            DRARIVELObject parent = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, path.Id);
            // The invoked item's CustomData is parsed as an FQID, and its ServerId.Id is the first
            // input to the unit id.
            FQID parentfqid = new FQID(parent.CustomData);
            // The unit id is computed, not looked up. It comes from the parent's server id
            // together with the external id, so no unit is queried here.
            Guid newUnitId = GuidUtil.Create(parentfqid.ServerId.Id, externalId);
            // Example: a computed id G gives the access control unit item type followed by "[G]".
            string unitPath = string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", ItemTypesConstants.AccessControlUnit, newUnitId);

            // The path property lists access control units as its only allowed item type.
            Property internalPathProperty = GeneralPropertyDefinitions.GetPathProperty(
                PropertyNamesAccessControl.InternalUnitPath,
                ConfigurationApiResources.PropertyAccessControlInternalUnitPath,
                unitPath,
                new Collection<string> { ItemTypesConstants.AccessControlUnit },
                NameKeys.PropertyAccessControlInternalUnitPath,
                false);

            // Returns Success, with the internal path property added to the result item.
            return MethodTypesHelper.CreateInvokeResult(item, null, PropertyNamesAccessControl.Result, "Success", true, new[] { internalPathProperty });
        }
    }
}
