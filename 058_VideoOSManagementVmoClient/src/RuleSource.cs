using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of <see cref="RuleSource"/>
    /// </summary>
    public sealed class RuleSourceCollection : VmoObjectGuidBasedCollection<RuleSource>
    {
        internal RuleSourceCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized) { }
    }

    /// <summary>
    /// Equality goes by Id only, so two instances loaded separately for the same server object
    /// count as equal. A null source hashes to 0.
    /// </summary>
    public class RuleSourceComparer : IEqualityComparer<RuleSource>
    {
        public bool Equals(RuleSource x, RuleSource y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return x.Id == y.Id;
        }

        public int GetHashCode(RuleSource obj)
        {
            return obj?.Id.GetHashCode() ?? 0;
        }
    }

    /// <summary>
    /// Class for rule sources used for performance monitoring.
    /// </summary>
    [EntityName("RuleSource")]
    public class RuleSource : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Stores the id as the Id property. The version check runs after all the chained
        /// constructors.
        /// </summary>
        internal RuleSource(string id, IVmoRepositories repositories)
            : this(string.Empty, id, new VmoPropertyCollection(), repositories, true)
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
        }

        internal RuleSource(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        internal RuleSource(string internalId, string id, VmoPropertyCollection objectProperties, IVmoRepositories repositories, bool isCreated) :
            base(internalId, objectProperties, new VmoRelationCollection(), repositories, isCreated)
        {
            ObjectProperties.SetPropertyValue(VmoPropertyName.Id, id);
        }

        /// <summary>
        /// Constructs a new rule source object, with id and management server given as parameters.
        /// The rule source object must be saved to the server for it to be used.
        /// </summary>
        /// <param name="managementServer">The management server that this object is isInitialized from.</param>
        /// <param name="id">The unique ID for this <see cref="RuleSource"/></param>
        public RuleSource(ManagementServer managementServer, Guid id)
            : this(id.ToString(), id.ToString(), new VmoPropertyCollection(), managementServer.Repositories, true)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("The parameter cannot be an empty guid", nameof(id));
            }
        }

        /// <summary>
        /// Gets or sets the DataCollectorId which is the counter category ID used from Performance monitoring.
        /// </summary>
        public int DataCollectorId
        {
            get { return ObjectProperties.GetPropertyValue<int>(RuleSourcesPropertyName.DataCollectorId); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.DataCollectorId, value); }
        }

        /// <summary>
        /// Gets or sets the threshold value to use to check the rule.
        /// </summary>
        public double CriticalThreshold
        {
            get { return ObjectProperties.GetPropertyValue<double>(RuleSourcesPropertyName.CriticalThreshold); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.CriticalThreshold, value); }
        }

        /// <summary>
        /// Gets or sets the threshold value to use to check the rule.
        /// </summary>
        public double WarningThreshold
        {
            get { return ObjectProperties.GetPropertyValue<double>(RuleSourcesPropertyName.WarningThreshold); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.WarningThreshold, value); }
        }

        /// <summary>
        /// How many samples to keep before the rule is deemed to be triggered
        /// </summary>
        public int TimeWindow
        {
            get { return ObjectProperties.GetPropertyValue<int>(RuleSourcesPropertyName.TimeWindow); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.TimeWindow, value); }
        }

        public string Name
        {
            get { return ObjectProperties.GetPropertyValue<string>(VmoPropertyName.Name); }
            set { ObjectProperties.SetPropertyValue(VmoPropertyName.Name, value); }
        }

        public string CounterRuleId
        {
            get { return ObjectProperties.GetPropertyValue<string>(RuleSourcesPropertyName.CounterRuleId); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.CounterRuleId, value); }
        }

        public int RuleType
        {
            get { return ObjectProperties.GetPropertyValue<int>(RuleSourcesPropertyName.RuleType); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.RuleType, value); }
        }

        public bool Configurable
        {
            get { return ObjectProperties.GetPropertyValue<bool>(RuleSourcesPropertyName.Configurable); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.Configurable, value); }
        }

        public int CounterId
        {
            get { return ObjectProperties.GetPropertyValue<int>(RuleSourcesPropertyName.CounterId); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.CounterId, value); }
        }

        public string CounterPath
        {
            get { return ObjectProperties.GetPropertyValue<string>(RuleSourcesPropertyName.CounterPath); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.CounterPath, value); }
        }

        public string ParentId
        {
            get { return ObjectProperties.GetPropertyValue<string>(RuleSourcesPropertyName.ParentId); }
            set { ObjectProperties.SetPropertyValue(RuleSourcesPropertyName.ParentId, value); }
        }

        #region VmoObject specific
        /// <summary>
        /// Reload the object properties from the underlying repository.
        /// </summary>
        public void Refresh()
        {
            // Needs an object that exists on the server and is not deleted, and a server at
            // version 10.0 or later. Create skips the existence check.
            ThrowIfNotCreatedOrDeleted();

            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.RefreshObject(InternalId, false, false);
        }
        #endregion VmoObject specific

        #region IInsertable members
        public void Create()
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.CreateObject(this);
        }
        #endregion IInertable members

        #region IUpdatable members
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();

            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.UpdateObject(this);
        }
        #endregion IUpdatable members

        #region IDeletable members
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();

            ThrowIfCheckVersionFail(ServerVersions.v10_0);
            Repository.DeleteObject(this);
        }
        #endregion IDeletable members
    }
}
