using System;
using System.Collections.Generic;
using System.Linq;
using static VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses.RuleConfigurationSerializeData;

namespace VideoOS.Platform.AccessControl.Internal.Data.Rule
{
    /// <summary>
    /// Default rule for access request action in access control
    /// </summary>
    public class AccessControlRule : RuleElementBase
    {
        /// <summary>
        /// Constructor from data-class
        /// </summary>
        internal AccessControlRule(AccessControlRuleData accessControlRuleData)
        {
            // Each element list is rebuilt through its Create factory; data subclasses the factory
            // does not recognise come back as null and are dropped, so round-tripping unknown
            // element types loses them.
            var ruleEvents = new List<RuleEventBase>();
            // The data-class lists are iterated without a null check, so each of them must be
            // non-null before this constructor is called.
            foreach (var r in accessControlRuleData.RuleEventBaseDatas)
            {
                var newRuleEvent = RuleEventBase.Create(r);
                if (newRuleEvent != null)
                    ruleEvents.Add(newRuleEvent);
            }

            var ruleSources = new List<RuleSourceBase>();
            foreach (var r in accessControlRuleData.RuleSourceBaseDatas)
            {
                var newRuleSource = RuleSourceBase.Create(r);
                if (newRuleSource != null)
                    ruleSources.Add(newRuleSource);
            }

            var ruleTimeProfiles = new List<RuleTimeProfileBase>();
            foreach (var r in accessControlRuleData.RuleTimeProfileDatas)
            {
                var newRtp = RuleTimeProfileBase.Create(r);
                if (newRtp != null)
                    ruleTimeProfiles.Add(newRtp);
            }

            var ruleActions = new List<RuleActionBase>();
            foreach (var r in accessControlRuleData.RuleActionBaseDatas)
            {
                var newRuleAction = RuleActionBase.Create(r);
                if (newRuleAction != null)
                    ruleActions.Add(newRuleAction);
            }

            // Scalar fields are copied only after all four lists are built, so a failing element
            // conversion leaves no partly filled rule.
            Id = accessControlRuleData.Id;
            Name = accessControlRuleData.Name;
            Enabled = accessControlRuleData.Enabled;
            ReadOnly = accessControlRuleData.ReadOnly;

            RuleEvents = ruleEvents;
            RuleSources = ruleSources;
            RuleTimeProfiles = ruleTimeProfiles;
            RuleActions = ruleActions;
        }

        /// <summary>
        /// Constructor for default rule for this feature
        /// </summary>
        /// <param name="id">Rule id. Must be set to DefaultAccessRequestRuleId, otherwise the request will fail.</param>
        /// <param name="enabled">Enable or disable the rule</param>
        /// <param name="ruleEvents">List of event definitions. The rule is triggered on any of the event. This parameter cannot be null, but can be empty.</param>
        /// <param name="ruleSources">List of result source definitions. Every source must match the triggering event. This parameter cannot be null, but can be empty.</param>
        /// <param name="ruleTimeProfiles">
        /// Time profile definition(s). Empty of null means ugly because no time profile definition is understood: the rule will run all the time, but this cannot be changed with other scheduling features. Please refer to description of time profiles for more information.
        /// This should never be an issue for rules specified by standard integrations, because always access request rules should have been specified by the plugin already.
        /// </param>
        /// <param name="ruleActions">Actions list. Should only contain a single access request action at the moment. This parameter cannot be null, but can be empty.</param>
        public AccessControlRule(Guid id, bool enabled, IEnumerable<RuleEventBase> ruleEvents, IEnumerable<RuleSourceBase> ruleSources, IEnumerable<RuleTimeProfileBase> ruleTimeProfiles,
            IEnumerable<RuleActionBase> ruleActions)
        {
            // Name is always empty and ReadOnly always false for this constructor, which is the
            // one meant for the default access request rule.
            Id = id;
            Name = "";
            Enabled = enabled;
            ReadOnly = false;

            // Null collections become empty lists, and non-null ones are copied with ToList, so
            // later changes to the caller's sequence do not affect the rule.
            RuleEvents = ruleEvents != null ? ruleEvents.ToList() : new List<RuleEventBase>();
            RuleSources = ruleSources != null ? ruleSources.ToList() : new List<RuleSourceBase>();
            RuleTimeProfiles = ruleTimeProfiles != null ? ruleTimeProfiles.ToList() : new List<RuleTimeProfileBase>();
            RuleActions = ruleActions != null ? ruleActions.ToList() : new List<RuleActionBase>();
        }

        /// <summary>
        /// Constructor for non-default rule for the feature or other features.
        /// </summary>
        /// <param name="id">Rule id.
        /// Id of the default access control rule (constant <see cref="DefaultAccessRequestRuleId"/>).
        /// Id of access control rules of not this type or name must also be unqiue, but there is no way to retrieve ids of rules of other types and no possible use of specifying such
        /// </param>
        /// <param name="name">User defined name. No specific meaning or used for this rule.</param>
        /// <param name="enabled">Enable or disable the rule</param>
        /// <param name="readOnly">Rule can be read only or editable</param>
        /// <param name="ruleEvents">List of event definitions. The rule is triggered on any of the event. This parameter cannot be null, but can be empty.</param>
        /// <param name="ruleSources">List of result source definitions. Every source must match the triggering event. This parameter cannot be null, but can be empty.</param>
        /// <param name="ruleTimeProfiles">
        /// Time profile definition(s). Empty of null means ugly because no time profile definition is understood: the rule will run all the time, but this cannot be changed with
        /// other scheduling features. Please refer to description of time profiles for more information. There is no meaning of time profile for this access control rule.
        /// </param>
        /// <param name="ruleActions">Actions list. Should only contain a single access request action at the moment. This parameter cannot be null, but can be empty.</param>
        public AccessControlRule(Guid id, string name, bool enabled, bool readOnly, IEnumerable<RuleEventBase> ruleEvents, IEnumerable<RuleSourceBase> ruleSources,
            IEnumerable<RuleTimeProfileBase> ruleTimeProfiles, IEnumerable<RuleActionBase> ruleActions)
        {
            // Name is stored as given, so null is kept here, unlike the default-rule constructor
            // which always sets an empty string.
            Id = id;
            Name = name;
            Enabled = enabled;
            ReadOnly = readOnly;

            // Same null handling as the other public constructor: null becomes an empty list and
            // anything else is snapshotted with ToList.
            RuleEvents = ruleEvents != null ? ruleEvents.ToList() : new List<RuleEventBase>();
            RuleSources = ruleSources != null ? ruleSources.ToList() : new List<RuleSourceBase>();
            RuleTimeProfiles = ruleTimeProfiles != null ? ruleTimeProfiles.ToList() : new List<RuleTimeProfileBase>();
            RuleActions = ruleActions != null ? ruleActions.ToList() : new List<RuleActionBase>();
        }

        /// <summary>
        /// Id of the default request rule. Used only by the access control feature when adding, editing and deleting rules.
        /// </summary>
        public static readonly Guid DefaultAccessRequestRuleId = new Guid("3ED8A2DB-EB3E-4E44-A013-4854535D8854");

        /// <summary>
        /// Id of the rule
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Name of the rule
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Enable or disable true/false the rule
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// Indication if rule is read only or can be edited (true/false)
        /// </summary>
        public bool ReadOnly { get; private set; }

        /// <summary>
        /// List of events
        /// </summary>
        public System.Collections.Generic.IEnumerable<RuleEventBase> RuleEvents { get; private set; }

        /// <summary>
        /// List of sources
        /// </summary>
        public System.Collections.Generic.IEnumerable<RuleSourceBase> RuleSources { get; private set; }

        /// <summary>
        /// List of time profiles
        /// </summary>
        public System.Collections.Generic.IEnumerable<RuleTimeProfileBase> RuleTimeProfiles { get; private set; }

        /// <summary>
        /// List of actions
        /// </summary>
        public System.Collections.Generic.IEnumerable<RuleActionBase> RuleActions { get; private set; }

        /// <summary>
        /// Convert this to its serializable data class
        /// </summary>
        /// <returns>An instance of the corresponding serializable data class</returns>
        internal override object ToDataClass()
        {
            // Elements are converted in the stored order for each list, and each result is cast to
            // the matching data base type; an element whose ToDataClass returns another type
            // throws InvalidCastException.
            var accessControlRuleData = new AccessControlRuleData();
            accessControlRuleData.Id = Id;
            accessControlRuleData.Name = Name;
            accessControlRuleData.Enabled = Enabled;
            accessControlRuleData.ReadOnly = ReadOnly;
            // The Add calls assume AccessControlRuleData creates its four lists itself, since
            // nothing here assigns them.
            foreach (var r in RuleEvents)
            {
                accessControlRuleData.RuleEventBaseDatas.Add((RuleEventBaseData)r.ToDataClass());
            }

            foreach (var r in RuleSources)
            {
                accessControlRuleData.RuleSourceBaseDatas.Add((RuleSourceBaseData)r.ToDataClass());
            }

            foreach (var r in RuleTimeProfiles)
            {
                accessControlRuleData.RuleTimeProfileDatas.Add((RuleTimeProfileBaseData)r.ToDataClass());
            }

            foreach (var r in RuleActions)
            {
                accessControlRuleData.RuleActionBaseDatas.Add((RuleActionBaseData)r.ToDataClass());
            }

            return accessControlRuleData;
        }
    }
}
