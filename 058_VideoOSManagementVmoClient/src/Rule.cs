using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class that represents a rule defined at a management server
    /// </summary>
    [EntityName("Rule")]
    public class Rule : VmoObjectGuidBased, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new Rule instance and all required properties.
        /// </summary>
        /// <param name="managementServer">The Management Server where the Rule belongs</param>
        /// <param name="name">The name of the new rule</param>
        /// <param name="description">The Description of the new rule</param>
        /// <param name="ruleXml">The XML for the new rule</param>
        /// <param name="enabled">Indicate the enabled state of the new rule</param>
        public Rule(ManagementServer managementServer, string name, string description, string ruleXml, bool enabled)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), managementServer.Repositories, true)
        {
            // The version check runs before the arguments are validated, so an unsupported server
            // fails first even when the arguments are bad.
            ThrowIfCheckVersionFail(ServerVersions.v13_2);

            // Empty strings are allowed here; only null is rejected.
            if (name == null) throw new ArgumentNullException("name");
            if (description == null) throw new ArgumentNullException("description");
            if (ruleXml == null) throw new ArgumentNullException("ruleXml");

            SetPropertyValue("Name", name);
            SetPropertyValue("Description", description);
            SetPropertyValue("RuleXml", ruleXml);
            // All four properties are set at construction, so Create sends a complete rule.
            SetPropertyValue("Enabled", enabled);
        }

        internal Rule(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        { }

        /// <summary>
        /// The rule name
        /// </summary>
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// A description of the rule
        /// </summary>
        public string Description
        {
            get { return GetPropertyValue<string>("Description"); }
            set { SetPropertyValue("Description", value); }
        }

        /// <summary>
        /// Time the rule was last modified
        /// </summary>
        public DateTime LastModified
        {
            get { return GetPropertyValue<DateTime>("LastModified"); }
        }

        /// <summary>
        /// The actual XML containing the rules
        /// </summary>
        public string RuleXml
        {
            get { return GetPropertyValue<string>("RuleXml"); }
            set { SetPropertyValue("RuleXml", value); }
        }

        /// <summary>
        /// State indicating if the rule is active or not
        /// </summary>
        public bool Enabled
        {
            get { return GetPropertyValue<bool>("Enabled"); }
            set { SetPropertyValue("Enabled", value); }
        }

        /// <summary>
        /// Reload the object from the server
        /// </summary>
        public void Refresh()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        #region ICreatable, IDeletable, IUpdatable Members

        /// <summary>
        /// Create this Rule instance on the server with the specified values
        /// </summary>
        public void Create()
        {
            // Rules need version 13.2 or later. Create checks this again because the object could
            // come from a path other than the public constructor.
            ThrowIfCheckVersionFail(ServerVersions.v13_2);
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Update the server with the Rule properties
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            // Updating does not repeat the version check; an existing rule implies a supported
            // server.
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Delete this Rule instance from the server
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        #endregion

        /// <inheritdoc />
        public override bool IsCustomPropertiesSupported => false;
    }

    /// <summary>
    /// A strongly typed collection for Rule instances
    /// </summary>
    public class RuleCollection : VmoObjectGuidBasedCollection<Rule>
    {
        /// <summary>
        /// The loader's base array is cast to Rule[].
        /// </summary>
        internal RuleCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base((refreshCachedObjects) => (Rule[])loadMethod(refreshCachedObjects), parent, isInitialized)
        { }
    }
}
