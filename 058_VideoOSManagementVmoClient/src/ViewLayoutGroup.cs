using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a navigational group of <see cref="ViewLayout"/>s in the Management Client.
    /// </summary>
    [EntityName("ViewLayoutGroup")]
    public class ViewLayoutGroup : ServerGroup
    {
        /// <summary>
        /// Constructs a new instance.
        /// </summary>
        /// <param name="managementServer">Management Server</param>
        public ViewLayoutGroup(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
            // This check comes too late to help, because the chained constructor has already read
            // managementServer.Repositories and a null argument throws NullReferenceException
            // there first.
            if(managementServer == null)
                throw new ArgumentNullException(nameof(managementServer), "cannot be null");

            // Unlike public view groups, a layout group is always placed under the Smart Client
            // group, not under the management server's own id.
            SetPropertyValue<string>("ParentServerGroupId", SmartClientGroupId);
        }

        /// <summary>
        /// General constructor for internal use.
        /// </summary>
        internal ViewLayoutGroup(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        internal ViewLayoutGroup(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
             : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Layouts load lazily through LoadViewLayouts and are keyed on this group's Id.
            ViewLayouts = new ViewLayoutCollection(LoadViewLayouts, this, isInitialized);
        }

        #region Public Methods

        /// <summary>
        /// Gets the collections of <see cref="ViewLayout"/>s.
        /// </summary>
        public ViewLayoutCollection ViewLayouts { get; private set; }

        #endregion

        #region Internal Methods

        private ViewLayout[] LoadViewLayouts(bool refreshCachedObjects)
        {
            return Repositories.GetObjectsByParentId<ViewLayoutGroup, ViewLayout>(Id, refreshCachedObjects);
        }

        #endregion
    }

    #region Collection

    /// <summary>
    /// A collection of ViewLayoutGroup objects.
    /// </summary>
    public class ViewLayoutGroupCollection : VmoObjectGuidBasedCollection<ViewLayoutGroup>
    {
        internal ViewLayoutGroupCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
			: base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
    #endregion
}
