using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.MethodHandling;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl.Methods
{
    /// <summary>
    /// Adds an Access Control Unit to an Access Control group
    /// </summary>
    /// <seealso cref="VideoOS.Management.Server.ConfigurationApi.MethodHandling.IMethod" />
    internal class AddGroupMember : IMethod
    {
        private readonly IMIPObjectProxy _drarivelObjectProxy;

        /// <summary>
        /// Gets the identifier of the method.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id => ItemTypesConstants.AddAccessControlGroupMember;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddGroupMember"/> class.
        /// </summary>
        public AddGroupMember(IMIPObjectProxy drarivelObjectProxy)
        {
            _drarivelObjectProxy = drarivelObjectProxy;
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <param name="parentPath">The parent path.</param>
        /// <returns></returns>
        public ConfigurationItem Invoke(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // A request whose item type is not InvokeInfo gets the input description back; only an
            // InvokeInfo item carries the selection that performs the change.
            if (!string.Equals(item.ItemType, ItemTypesConstants.InvokeInfo, StringComparison.Ordinal))
            {
                return CreateInvokeInfo(item, Id);
            }

            return InvokeMethod(requestContext, item, path);
        }

        /// <summary>
        /// Describes the single input, a path selection limited to Access Control Unit items, which
        /// InvokeMethod later reads back under the ItemSelection property name.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfo(ConfigurationItem item, string methodId)
        {
            // Add Access Control Unit
            var unitPathProp = GeneralPropertyDefinitions.GetPathSelectionProperty(ItemTypesConstants.AccessControlUnit, PropertyNamesAccessControl.ItemSelection, ConfigurationApiResources.MethodAddAccessControlGroupMember);
            return MethodTypesHelper.CreateInvokeInfo(methodId, ConfigurationApiResources.MethodAddAccessControlGroupMember, item, new[] { unitPathProp });
        }

        private ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ConfigurationItemPath selectedPath = FetchAndValidateSelectedPath(item);
            DRARIVELObject drariVelObject = _drarivelObjectProxy.QueryDRARIVELObject(requestContext, selectedPath.Id);
            // The Kind comparison is ordinal and exact, so a lookup that returns nothing and an
            // object of any other kind fail the same way, before group membership is touched.
            if (drariVelObject == null || drariVelObject.Kind != "6d3bdb33-d913-470f-8784-3dd4ee94db8c")
            {
                throw new ArgumentException("Selected item not found, or is not an Access Control object");
            }

            // At this time it is not possible to Move items from one Access Control Group to another.  We only support the case where there is one current group containing the item, and no other.
            List<Guid> currentMemberIds = new List<Guid> { new Guid(drariVelObject.Id) };
            // The unit's id is kept only if the fixed group already lists it as a member, so the
            // list below holds one id or none.
            List<Guid> groupMemberIds = GroupMemberUtility.QueryMembersInGroup(requestContext, "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF");
            List<Guid> constrainedCurrentMemberIds = new List<Guid>();
            foreach (Guid guid in currentMemberIds)
            {
                if (groupMemberIds.Contains(guid))
                {
                    constrainedCurrentMemberIds.Add(guid);
                }
            }

            // Removal from the fixed group comes first, then the same ids are added under path.Id.
            // When the unit was not in that group the list is empty and both calls get no ids.
            GroupMemberUtility.RemoveMembers(requestContext, _drarivelObjectProxy, "9EA76B67-E0FF-4A8F-A904-F4DB1DB6A9CF", selectedPath.Id, constrainedCurrentMemberIds);
            GroupMemberUtility.AddMembers(requestContext, path.Id, selectedPath.Id, constrainedCurrentMemberIds);

            return MethodTypesHelper.CreateInvokeResult(item, null, PropertyNamesAccessControl.Result, "Success", true);
        }

        private static ConfigurationItemPath FetchAndValidateSelectedPath(ConfigurationItem item)
        {
            string selectedPath;
            // A missing property and an empty string are rejected alike, before any path parsing.
            if (!item.Properties.TryGetPropertyValue(PropertyNamesAccessControl.ItemSelection, out selectedPath) || string.IsNullOrEmpty(selectedPath))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Property not found or value not specified: {0}", PropertyNamesAccessControl.ItemSelection));
            }

            try
            {
                return ConfigurationItemPath.CreatePath(selectedPath);
            }
            catch (ArgumentException e)
            {
                // A path parse failure is rethrown tied to the ItemSelection property, with the
                // original exception kept as the inner exception.
                throw new PropertyInvalidException("Invalid path. " + selectedPath, PropertyNamesAccessControl.ItemSelection, e);
            }
        }
    }
}
