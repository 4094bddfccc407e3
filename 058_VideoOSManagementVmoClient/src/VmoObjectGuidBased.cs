using System;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// An abstract base class for objects that should not be directly instantiated.  See derived objects for further documentation.
    /// </summary>
    /// <remarks>
    /// This serves as an intermediate base class between VmoObject and derived classes. It's not really critical functionality and 
    /// is only there to enable some sort of compiler feedback for certain type casts (when not only testing for "is" but for the
    /// specific derived class that should be cast to.
    /// </remarks>
    public abstract class VmoObjectGuidBased : VmoObject
    {
        /// <summary>
        /// The isInitialized flag is accepted but not used here.
        /// </summary>
        internal VmoObjectGuidBased(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relationProperties,
            IVmoRepositories repositories,
            bool isInitialized,
            string customPropertyId)
            : base(internalId, objectProperties, relationProperties, repositories, customPropertyId)
        {
        }

        /// <summary>
        /// Custom properties of these objects are keyed by the internal id.
        /// </summary>
        internal VmoObjectGuidBased(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relationProperties,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relationProperties, repositories)
        {
        }

        //
        // system-wide unique objectID
        //

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        public Guid Id
        {
            get
            {
                // A missing Id reads as Guid.Empty; a value that is not a Guid string throws
                // FormatException.
                if (this.GetPropertyValue<string>("Id") == null)
                    return Guid.Empty;
                else
                    return new Guid(this.GetPropertyValue<string>("Id"));
            }
        }
    }
}
