using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlElements
{
    /// <summary>
    /// This class provides the common access control element type interface. All types comply with this interface.
    /// </summary>
    public abstract class AccessControlType : AccessControlElement
    {
        /// <summary>
        /// Categories come from the category mapping configuration, apart from names and icons.
        /// </summary>
        public AccessControlType(System.Guid id, AccessControlSystemManager accessControlSystemManager)
            : base(id, accessControlSystemManager)
        {
        }

        /// <summary>
        /// Get the default set of categories
        /// </summary>
        public IEnumerable<Category> DefaultCategories
        {
            // Defaults come from the configuration; Categories gives the resolved result.
            get { return AccessControlSystemManager.AccessControlCategoryMappingConfiguration.GetDefaultCategories(this); }
        }

        /// <summary>
        /// Get and set the custom set of categories. These categories are set by the user.
        /// </summary>
        public IEnumerable<Category> CustomCategories
        {
            get { return AccessControlSystemManager.AccessControlCategoryMappingConfiguration.GetCustomCategories(this); }
            // Only custom categories can be set; defaults and resolved categories are read-only
            // here.
            set { AccessControlSystemManager.AccessControlCategoryMappingConfiguration.SetCustomCategories(this, value);}
        }

        /// <summary>
        /// Get the resolved categories.
        /// </summary>
        public IEnumerable<Category> Categories
        {
            get { return AccessControlSystemManager.AccessControlCategoryMappingConfiguration.GetResolvedCategories(this); }
        }

        /// <summary>
        /// Get all possible categories by using the <see cref="CategoryHandler"/> class.
        /// </summary>
        public IEnumerable<Category> PossibleCategories
        {
            // Possible categories depend only on the plugin id and the runtime class, not on this
            // instance's id, so all types of one class share the same list.
            get { return CategoryHandler.GetCategories(AccessControlSystemManager.PluginId, GetType()); }
        }
    }
}
