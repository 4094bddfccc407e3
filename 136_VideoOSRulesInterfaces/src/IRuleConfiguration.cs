using System;
using System.Collections.Generic;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// This interface used for update rule configuration.
    /// This interface provides delta modification. Can be used for update of the full configuration by implementing InitialConfiguration.
    /// <see cref="IRuleConfigurationProcessing"/>
    /// </summary>
    public interface IRuleConfiguration
    {
        /// <summary>
        /// A flag to indicate if configuration will update all changed properties. An full update may be slower and could cause a stop of all rules and performace could be degraded in the rule engine.
        /// Note this only works for SmartClient.
        /// </summary>
        bool InitialConfiguration { get; }

        /// <summary>
        /// Gets changes to the event type configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is configuration id
        /// Third tuble value is event type id
        /// </returns>
        IEnumerable<(RuleModification, Guid, string)> EventTypesChanges { get; }

        /// <summary>
        /// Gets changes to the device group configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is configuration id
        /// Third tuble value is device group id
        /// </returns>
        IEnumerable<(RuleModification, Guid, Guid)> DeviceGroupChanges { get; }

        /// <summary>
        /// Gets changes to the device group members configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is configuration id
        /// Third tuble value is device id
        /// </returns>
        IEnumerable<(RuleModification, Guid, Guid)> DeviceGroupMemberChanges { get; }

        /// <summary>
        /// Gets changes to the server groups configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is configuration id
        /// Third tuble value is server group id
        /// </returns>
        IEnumerable<(RuleModification, Guid, Guid)> ServerGroupChanges { get; }

        /// <summary>
        /// Gets changes to the server groups membership configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is target group id
        /// Third tuble value is target id
        /// </returns>
        IEnumerable<(RuleModification, Guid, Guid)> ServerGroupMembershipChanges { get; }

        /// <summary>
        /// Gets changes to the recorder configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify
        /// Second tuble value is recorder id
        /// </returns>
        IEnumerable<(RuleModification, Guid)> RecorderChanges { get; }

        /// <summary>
        /// Gets changes to the variables configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify.
        /// Second tuble value is configuration id.
        /// Third tuble value is variable id.
        /// Fourth tuble value is variable value id.
        /// Fifth tuble value is local flag.
        /// </returns>
        IEnumerable<(RuleModification, Guid, string, string, bool)> RuleVariablesChanges { get; }

        /// <summary>
        /// Gets changes to the rule configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify.
        /// Second tuble value is rule id.
        /// Third tuble value is rule name.
        /// Fourth tuble value is rule definition.
        /// Fifth tuble value is start rule defined.
        /// Sixth tuble value is stop rule defined.
        /// </returns>
        IEnumerable<(RuleModification, Guid, string, string, bool, bool)> RuleChanges { get; }

        /// <summary>
        /// Gets changes to the time profile configuration since last configuration update.
        /// </summary>
        /// <returns>
        /// First tuble value is modification type: Add/Remove/Modify.
        /// Second tuble value is configuration id.
        /// Third tuble value is time profile id.
        /// Fourth tuble value is time profile definition.
        /// </returns>
        IEnumerable<(RuleModification, Guid, string, string)> TimeProfileChanges { get; }

        /// <summary>
        /// Gets the indicator of any change in the configuration.
        /// </summary>
        /// <returns>
        /// True in case of configuration changes since last update.
        /// </returns>
        bool HasAnyChanges { get; }
    }

    /// <summary>
    /// This interface used the configuration of rules. The consumer of this interface needs to keep track of configuration id changes between configuration updates.
    /// It can handle full and delta update configuration, and the enterprise interface SetRuleConfiguration with IRule can be used for configuration of one rule.
    /// </summary>
    public interface IRuleConfigurationProcessing : IRuleConfiguration
    {
        /// <summary>
        /// Set the configuration in processor. It will remove, modify and add new configuration. New rules will be added and started, deleted rules will be stopped and unloaded and modified rules will be stopped, reconfigured and started again. Deleted resources will be deleted, modified resources will be modified and added new resources will be added.
        /// </summary>
        /// <param name="ruleConfiguration">The configuration</param>
        void ProcessConfiguration(IRuleConfiguration ruleConfiguration);
    }

    /// <summary>
    /// The rule modification type.
    /// </summary>
    public enum RuleModification
    {
        /// <summary>
        /// An new configuration.
        /// </summary>
        Add = 0,

        /// <summary>
        /// A configuration that has been removed.
        /// </summary>
        Remove = 1,

        /// <summary>
        /// The configuration has changed.
        /// </summary>
        Update = 2
    }
}
