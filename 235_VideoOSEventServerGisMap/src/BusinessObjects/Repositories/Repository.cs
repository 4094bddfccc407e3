using System;
using System.Collections.ObjectModel;
using VideoOS.EventServer.GisMap.BusinessObjects.Interfaces;
using VideoOS.EventServer.GisMap.Utilities;
using VideoOS.GisMapSharedData.DataContracts.Repository;
using VideoOS.GisMapSharedData.Utilities;

namespace VideoOS.EventServer.GisMap.BusinessObjects.Repositories
{
    /// <summary>
    /// Base of all repository business objects. It converts to a data contract and exposes
    /// reflected properties for editing.
    /// </summary>
    public abstract class Repository : IRepository, IProperties, IWcfObjectConvertible<RepositoryData>
    {
        #region Constructors

        protected Repository()
        {
            // Maps and property definitions are registered per type. GetType() makes this cover
            // the concrete subclass too.
            CopyPropertyHelper.AddPropertyMap<Repository, RepositoryData>();
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        protected Repository(RepositoryData repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException(nameof(repository));
            }

            CopyPropertyHelper.AddPropertyMap<Repository, RepositoryData>();
            // Id, Name, Note and Data are filled from the contract before the subclasses copy
            // their own members.
            CopyPropertyHelper.CopyMatchingProperties<RepositoryData, Repository>(repository, this);
            PropertyDataHelper.AddPropertyDefinitions(GetType());
        }

        #endregion Constructors

        #region Repository Data

        /// <summary>
        /// The id of the repository.
        /// <para>Unique id of the repository object.</para>
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The name of the repository.
        /// <para>This is the user friendly short description of the repository.</para>
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The note that can be set on the repository.
        /// <para>Holds the long description about the repository.</para>
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Container for extra parameters that are stored in the database, not all repositories uses this
        /// </summary>
        public byte[] Data { get; set; }

        #endregion Repository Data

        #region WcfClient

        public abstract RepositoryData WcfObject { get; }

        /// <summary>
        /// Make a copy of this object data that can be sent to the client
        /// </summary>
        /// <param name="repository">The object that should be a copy of this data</param>
        protected virtual void WcfObjectCopyData(RepositoryData repository)
        {
            // Overrides must call this first so the common members are always set before the
            // subclass members.
            CopyPropertyHelper.CopyMatchingProperties<Repository, RepositoryData>(this, repository);
        }

        #endregion WcfClient

        #region IProperties

        /// <summary>
        /// Get all avaibalbe property names
        /// <para>Some are read only and may not be used by the client</para>
        /// </summary>
        public ReadOnlyCollection<PropertyName> PropertyNames => PropertyDataHelper.PropertyNames(GetType());

        /// <summary>
        /// Update write properties for this object
        /// <para>Clients should call this before sending back the object</para>
        /// </summary>
        /// <param name="propertyData">Properties to update</param>
        /// <returns>True if possible, fals on none or bad data</returns>
        public bool UpdateProperties(System.Collections.Generic.IEnumerable<PropertyData> propertyData)
        {
            // Returns false when nothing was applied or the data was bad.
            return PropertyDataHelper.UpdateProperties(this, propertyData);
        }

        /// <summary>
        /// Get all properties of this object
        /// </summary>
        public ReadOnlyCollection<PropertyData> Properties => PropertyDataHelper.Properties(this);

        #endregion IProperties
    }
}
