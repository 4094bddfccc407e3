using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Collection of <see cref="PerformanceStateRuleConfiguration"/>
    /// </summary>
    public sealed class PerformanceStateRuleConfigurationCollection : VmoObjectGuidBasedCollection<PerformanceStateRuleConfiguration>
    {
        /// <summary>
        /// Items are loaded through the given delegate.
        /// </summary>
        internal PerformanceStateRuleConfigurationCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized) : base(loadMethod.Invoke, parent, isInitialized) { }
    }

    /// <summary>
    /// Class for PerformanceStateRuleConfiguration used for performance monitoring.
    /// </summary>
    [EntityName("PerformanceStateRuleConfiguration")]
    public class PerformanceStateRuleConfiguration : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Stores the id as the Id property. The version check runs only after all the chained
        /// constructors, so the object has already been built when it throws.
        /// </summary>
        internal PerformanceStateRuleConfiguration(string id, IVmoRepositories repositories)
            : this(string.Empty, id, new VmoPropertyCollection(), repositories, true)
        {
            ThrowIfCheckVersionFail(ServerVersions.v10_0);
        }

        internal PerformanceStateRuleConfiguration(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        /// <summary>
        /// The internal id and the Id property can differ. The public constructor passes the same
        /// Guid string for both.
        /// </summary>
        internal PerformanceStateRuleConfiguration(string internalId, string id, VmoPropertyCollection objectProperties, IVmoRepositories repositories, bool isCreated) :
            base(internalId, objectProperties, new VmoRelationCollection(), repositories, isCreated)
        {
            ObjectProperties.SetPropertyValue(VmoPropertyName.Id, id);
        }

        /// <summary>
        /// Constructs a new performance state rule configuration object, with id and management server given as parameters.
        /// The object must be saved to the server for it to be used.
        /// </summary>
        /// <param name="managementServer">The management server that this object is isInitialized from.</param>
        /// <param name="id">The unique ID for this <see cref="PerformanceStateRuleConfiguration"/></param>
        public PerformanceStateRuleConfiguration(ManagementServer managementServer, Guid id)
            : this(id.ToString(), id.ToString(), new VmoPropertyCollection(), managementServer.Repositories, true)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("The parameter cannot be an empty guid", nameof(id));
            }
        }

        /// <summary>
        /// Gets or sets the threshold value to use to check the rule.
        /// </summary>
        public double CriticalThreshold
        {
            get { return ObjectProperties.GetPropertyValue<double>(PerformanceStateRuleConfigurationPropertyName.CriticalThreshold); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.CriticalThreshold, value); }
        }

        /// <summary>
        /// Gets or sets the threshold value to use to check the rule.
        /// </summary>
        public double WarningThreshold
        {
            get { return ObjectProperties.GetPropertyValue<double>(PerformanceStateRuleConfigurationPropertyName.WarningThreshold); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.WarningThreshold, value); }
        }

        /// <summary>
        /// How many samples to keep before the rule is deemed to be triggered
        /// </summary>
        public int TimeWindow
        {
            // Per the summary, this counts samples and not a time unit.
            get { return ObjectProperties.GetPropertyValue<int>(PerformanceStateRuleConfigurationPropertyName.TimeWindow); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.TimeWindow, value); }
        }

        public string Name
        {
            get { return ObjectProperties.GetPropertyValue<string>(VmoPropertyName.Name); }
            set { ObjectProperties.SetPropertyValue(VmoPropertyName.Name, value); }
        }

        /// <summary>
        /// A raw integer sent as it is. This class gives no meaning to the values.
        /// </summary>
        public int RuleType
        {
            get { return ObjectProperties.GetPropertyValue<int>(PerformanceStateRuleConfigurationPropertyName.RuleType); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.RuleType, value); }
        }

        public bool Direction
        {
            get { return ObjectProperties.GetPropertyValue<bool>(PerformanceStateRuleConfigurationPropertyName.Direction); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.Direction, value); }
        }

        public bool Disabled
        {
            get { return ObjectProperties.GetPropertyValue<bool>(PerformanceStateRuleConfigurationPropertyName.Disabled); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.Disabled, value); }
        }

        public long Unit
        {
            get { return ObjectProperties.GetPropertyValue<long>(PerformanceStateRuleConfigurationPropertyName.Unit); }
            set { ObjectProperties.SetPropertyValue(PerformanceStateRuleConfigurationPropertyName.Unit, value); }
        }

        #region VmoObject specific
        /// <summary>
        /// Reload the object properties from the underlying repository.
        /// </summary>
        public void Refresh()
        {
            // Every operation except Create needs an object that exists on the server and is not
            // deleted. All operations need a server at version 10.0 or later.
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
