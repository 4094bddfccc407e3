/*
 * Wraps an access control element as a platform Item in a tree. It keeps a link to its parent item
 * and to the system configuration, so category membership can be looked up from the element whose
 * id matches this item's ObjectId.
 */
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem
{
    using System;
    using System.Linq;

    public class AccessControlIntegrationItem : Item
    {
        internal AccessControlIntegrationItem(ServerId serverId, AccessControlIntegrationItem parentItem, Guid objectId, string name, FolderType folderType, Guid kind, AccessControlSystemConfiguration accessControlSystemConfiguration)
            : base(serverId, parentItem != null ? parentItem.FQID.ObjectId : Guid.Empty, objectId, name, folderType, kind)
        {
            _parentItem = parentItem;
            _accessControlSystemConfiguration = accessControlSystemConfiguration;
        }
        AccessControlIntegrationItem _parentItem;
        AccessControlSystemConfiguration _accessControlSystemConfiguration;
        public override VideoOS.Platform.Item GetParent()
        {
            return _parentItem;
        }

        public virtual bool ContainsAccessControlCategory(Category category)
        {
            // Returns false when the lookup yields null or an element that is not an operationable
            // instance, because the pattern match fails in both cases; otherwise it checks
            // membership in the element type's Categories.
            return _accessControlSystemConfiguration.GetAccessControlElement(this.FQID.ObjectId) is AccessControlOperationableInstance accessControlOperationableInstance
                   && accessControlOperationableInstance.AccessControlType.Categories.Contains(category);
        }
    }
}
