using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A time profile where the time constraint are defined using a time- and weekday description
    /// </summary>
    [EntityName("TimeProfile")]
    public abstract class TimeProfile : VmoObjectGuidBased
    {
        #region properties
        /// <summary>
        /// Gets or sets the name of the time profile
        /// </summary>
        /// <value>The name.</value>
        public string Name 
        { 
            get { return GetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameName); }
            set { SetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameName, value); }
        }
        /// <summary>
        /// Gets or sets the description of the time profile
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return GetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameDescription); }
            set { SetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameDescription, value); }
        }

        /// <summary>
        /// Gets or sets the definition xml.
        /// </summary>
        /// <value>The definition xml.</value>
        public string DefinitionXml
        {
            get { return GetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameDefinitionXml); }
            set { SetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameDefinitionXml, value); }
        }

        /// <summary>
        /// Last time modified
        /// </summary>
        /// <value>The last modified.</value>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.TimeProfile_PropertyNameLastModified); }
        }

        /// <summary>
        /// when the time profile is marked as created
        /// </summary>
        public DateTime CreatedDate
        {
            get { return GetPropertyValue<DateTime>(DataModelInformation.TimeProfile_PropertyNameCreatedDate); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TimeProfile"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="objectProperties">The object properties.</param>
        /// <param name="relations">The relations.</param>
        /// <param name="repositories">The repositories.</param>
        /// <param name="isInitialized">if set to <c>true</c> the TimeProfile is initialized.</param>
        internal TimeProfile(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }
        #endregion

        #region VmoObjectGuidBased Methods
        /// <summary>
        /// Refreshes this object.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception>
        public void Refresh()
        {
            // Reloads from the management server, replacing any unsaved local changes.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }
        #endregion
        #region ICreatable, IUpdatable, IDeletable Members
        /// <summary>
        /// Marks the TimeProfile as new, this will create it in the VMS database.
        /// </summary>
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Create()
        {
            // Has no created/deleted guard, because a new profile does not exist on the server
            // yet.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Saves properties to the ManagementServer.
        /// </summary>
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes this TimeProfile.
        /// </summary>
        /// <exception cref="VmoException">If whole or parts of the call fails</exception> 
        /// <exception cref="VmoNotFoundException">Object has been deleted</exception> 
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Exposes if custom properties are supported for the type
        /// </summary>
        /// <value>True if suppported, False if not (default)</value>
        /// <remarks>This feature is only supported on 7.0+ systems</remarks>
        public override bool IsCustomPropertiesSupported
        {
            // Decided per connection, from the version of the connected server.
            get { return Repositories.CheckVersion(ServerVersions.v7_0); }
        }
        #endregion
    }
    /// <summary>
    /// Typesafe collection of TimeProfile objects
    /// </summary>
    public class TimeProfileCollection : VmoObjectGuidBasedCollection<TimeProfile>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="loadMethod">The method, which can return an array of actual data in the collection</param>
        /// <param name="parent">Referenced parent object</param>
        /// <param name="isInitialized">True if the collection is initialized with the information about contents 
        /// (count and id's) from the server</param>
        internal TimeProfileCollection(VmoCollection<TimeProfile>.LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(new Func<bool, TimeProfile[]>(loadMethod), parent, isInitialized)
        {
        }
    }
}
