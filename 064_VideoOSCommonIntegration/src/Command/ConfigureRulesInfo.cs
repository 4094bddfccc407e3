/*
 * Collects a batch of configuration changes for the rule engine. It holds an ordered list of
 * per-rule add, remove or update entries, plus optional tables for event types, device and server
 * groups and their memberships, time profiles, rule variables and recorders. Callers create an
 * instance, call AddRuleChange for each rule row and set whichever tables changed, and a table
 * left null means no change in that area. HasAnyChanges lets a caller see whether the batch holds
 * anything at all.
 */
using System.Collections;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Information about the configuration changes to configure the Event Server
    /// with.
    /// </summary>
    public class ConfigureRulesInfo
    {
        /// <summary>
        /// Tells the consumer what to do with the rule row carried beside it in RuleConfigInfo.
        /// </summary>
        public enum RuleAction
        {
            Add,
            Remove,
            Update
        };

        #region RuleConfigInfo class
        /// <summary>
        /// Rule configuration information.
        /// </summary>
        public class RuleConfigInfo
        {
            /// <summary>
            /// Public mutable fields, so either value can be reassigned after construction.
            /// </summary>
            public RuleAction Action;
            public ConfigurationDataSet.RulesRow RuleRow;

            public RuleConfigInfo(RuleAction action, ConfigurationDataSet.RulesRow ruleRow)
            {
                Action = action;
                RuleRow = ruleRow;
            }
        }
        #endregion

        /// <summary>
        /// Instantiates a new ConfigureRulesInfo.
        /// </summary>
        public ConfigureRulesInfo()
        {
            // Starts empty, so RuleChanges is never null and HasAnyChanges can read Count without
            // a check.
            RuleChanges = new ArrayList();
        }

        /// <summary>
        /// Will be <c>true</c> if there is anything in this info.
        /// </summary>
        public bool HasAnyChanges => RuleChanges.Count > 0 || EventTypesChanges != null ||
                                     DeviceGroupChanges != null || DeviceGroupMemberChanges != null ||
                                     ServerGroupChanges != null || ServerGroupMembershipChanges != null ||
                                     TimeProfileChanges != null || RuleVariablesChanges != null || RecorderChanges != null;

        /// <summary>
        /// An untyped list whose entries AddRuleChange creates as RuleConfigInfo objects. The
        /// setter is private, but any caller holding the list can still add or remove entries.
        /// </summary>
        public ArrayList RuleChanges { get; private set; }

        /// <summary>
        /// Changes in event types, if any.
        /// </summary>
        public ConfigurationDataSet.EventTypesDataTable EventTypesChanges { get; set; }

        /// <summary>
        /// Changes in device groups, if any.
        /// </summary>
        public ConfigurationDataSet.DeviceGroupsDataTable DeviceGroupChanges { get; set; }

        /// <summary>
        /// Changes in device groups memberships, if any.
        /// </summary>
        public ConfigurationDataSet.DeviceGroupMembersDataTable DeviceGroupMemberChanges { get; set; }

        /// <summary>
        /// Changes in server groups, if any.
        /// </summary>
        public ConfigurationDataSet.ServerGroupDataTable ServerGroupChanges { get; set; }

        /// <summary>
        /// Changes in server group memberships, if any.
        /// </summary>
        public ConfigurationDataSet.ServerGroupMembershipDataTable ServerGroupMembershipChanges { get; set; }

        /// <summary>
        /// Changes in time profiles, if any.
        /// </summary>
        public ConfigurationDataSet.TimeProfileDataTable TimeProfileChanges { get; set; }

        /// <summary>
        /// Changes in rule variables, if any.
        /// </summary>
        public ConfigurationDataSet.RuleVariablesDataTable RuleVariablesChanges { get; set; }

        /// <summary>
        /// Changes in Recorders, if any.
        /// </summary>
        public ConfigurationDataSet.RecordersDataTable RecorderChanges { get; set; }

        public void AddRuleChange(RuleAction action, ConfigurationDataSet.RulesRow ruleRow)
        {
            // Appends in call order and never merges entries, so adding and then removing the same
            // row leaves two entries.
            RuleChanges.Add(new RuleConfigInfo(action, ruleRow));
        }
    }
}
