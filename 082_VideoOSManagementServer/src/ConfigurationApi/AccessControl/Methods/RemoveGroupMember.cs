using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl.Methods
{
    internal class RemoveGroupMember : IMethod2
    {
        private readonly IMIPObjectProxy _drarivelObjectProxy;

        /// <summary>
        /// Gets the identifier of the method.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id => ItemTypesConstants.RemoveAccessControlGroupMember;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveGroupMember"/> class.
        /// </summary>
        public RemoveGroupMember(IMIPObjectProxy drarivelObjectProxy)
        {
            _drarivelObjectProxy = drarivelObjectProxy;
        }

        /// <summary>
        /// The method is invoked.  The body.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">The MethodInfo item</param>
        /// <param name="path">The path to the item</param>
        /// <param name="parentPath">The parent path</param>
        /// <returns>The result of the Invoke (typically provides feedback to the user)</returns>
        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Only Invoke2 is supported, because listing the group's members for the selection
            // needs the service passed to it.
            throw new NotSupportedException("Use Invoke2 instead. This method is not supported in this context.");
        }

        /// <summary>
        /// The method is invoked.  The body.
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="item">The MethodInfo item</param>
        /// <param name="path">The path to the item</param>
        /// <param name="parentPath">The parent path</param>
        /// <param name="service">The service implementing IConfigurationApiSupport.</param>
        /// <returns>The result of the Invoke (typically provides feedback to the user)</returns>
        public ConfigurationItem Invoke2(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, IConfigurationApiSupport service)
        {
            if (!string.Equals(item.ItemType, ItemTypesConstants.InvokeInfo, StringComparison.Ordinal))
            {
                // The current children of the group path become the choices offered for removal.
                var members = service.GetChildItems(requestContext, path);
                return CreateInvokeInfo(item, members, Id);
            }

            return InvokeMethod(requestContext, item, path);
        }

        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // Build dictionary of members
            var upperValueDictionary = new Dictionary<string, string>();
            foreach (var member in members)
            {
                // Dictionary.Add throws on a duplicate key, so two members with the same Path make
                // building the invoke info fail.
                upperValueDictionary.Add(member.Path, member.DisplayName);
            }

            Property enumProperty = GeneralPropertyDefinitions.GetEnumProperty(PropertyNamesAccessControl.ItemSelection, string.Empty, ConfigurationApiResources.MethodRemoveAccessControlGroupMember, NameKeys.MethodRemoveAccessControlGroupMember, null, upperValueDictionary);
            return MethodTypesHelper.CreateInvokeInfo(methodId, ConfigurationApiResources.MethodRemoveAccessControlGroupMember, item, new[] { enumProperty });
        }

        private ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem configurationItem, ConfigurationItemPath folderPath)
        {
            // The path must sit under an Access Control Group and have a GUID id, or it is
            // rejected before any lookup.
            if (string.CompareOrdinal(folderPath.ParentItemType, ItemTypesConstants.AccessControlGroup) != 0 || !folderPath.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid path: " + folderPath.Text);
            }
            
            string selectedPath = null;
            // A missing property and a present but null value raise different exceptions. An empty
            // string passes both checks and fails in CreatePath.
            if (!configurationItem.Properties.TryGetPropertyValue(PropertyNamesAccessControl.ItemSelection, out selectedPath))
            {
                throw new PropertyInvalidException("No selection.", PropertyNamesAccessControl.ItemSelection);
            }
            
            if (selectedPath == null)
            {
                throw ExceptionFactory.CreateArgumentNullException(PropertyNamesAccessControl.ItemSelection);
            }
            
            ConfigurationItemPath path = ConfigurationItemPath.CreatePath(selectedPath);
            // The item type is compared by string value, and anything other than an Access Control
            // Unit is rejected.
            if (path.ItemType != ItemTypesConstants.AccessControlUnit)
            {
                throw new PropertyInvalidException("Selected item is not an Access Control Unit.", PropertyNamesAccessControl.ItemSelection);
            }

            // The queried object is not null-checked, so an unknown id fails when its Id is read.
            DRARIVELObject drarivelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, path.Id);
            List<Guid> currentMemberIds = new List<Guid> { new Guid(drarivelObject.Id) };
            // The unit is first removed from this group and then added to the fixed group.
            // Reversing the order would briefly leave it in both.
            GroupMemberUtility.RemoveMembers(requestContext, _drarivelObjectProxy, folderPath.Id, path.Id, currentMemberIds);
            
            GroupMemberUtility.AddMembers(requestContext, "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF", path.Id, currentMemberIds);
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(configurationItem);
        }
    }
}
