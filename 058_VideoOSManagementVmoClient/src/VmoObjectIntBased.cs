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
    public abstract class VmoObjectIntBased : VmoObject
    {
        /// <summary>
        /// Custom properties are never available for these objects, whatever the server version.
        /// </summary>
        internal VmoObjectIntBased
            (
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relationProperties,
            IVmoRepositories repositories,
            bool isInitialized,
            string customPropertyId)
            : base(internalId, objectProperties, relationProperties, repositories, customPropertyId)
        {
        }

        internal VmoObjectIntBased
            (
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
        public Int32 Id
        {
            get
            {
                // The Id is read as Int32 from the "Id" property.
                return this.GetPropertyValue<Int32>("Id");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this VmoObject instance is custom properties supported.
        /// </summary>
        /// <value>True if custom properties are supported by the connected Recording Server. Otherwise, false.</value>
        public override bool IsCustomPropertiesSupported
        {
            get { return false; }
        }
    }
}
