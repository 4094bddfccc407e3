using System;
using System.Collections;

using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration.DataSet;
using VideoOS.Shared.Rule;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Defines the configuration changes for rules
    /// </summary>
    /// <remarks>
    /// <para>
    /// Example on how to change data in a client is available in <see cref="VideoOS.Shared.Configuration.ConfigurationClient.ExecuteConfigurationChange(ConfigureRulesInfo)"/>
    /// </para>
    /// <para>
    /// Example on how to change data in the core server is available in <see cref="VideoOS.Shared.Rule.RuleEngine.ConfigureRules(ConfigureRulesInfo)"/>
    /// </para>
    /// </remarks>
    public class ConfigureRulesInfo
    {
        private ConfigurationDataSet.EventTypesDataTable _eventTypesChanges;
        private ConfigurationDataSet.DeviceGroupsDataTable _deviceGroupChanges;
        private ConfigurationDataSet.DeviceGroupMembersDataTable _deviceGroupMemberChanges;
        private ConfigurationDataSet.TimeProfilesDataTable _timeProfileChanges;
        private ArrayList _ruleChanges = new ArrayList();

        /// <summary>
        /// Describes what to do with a rule row in the <see cref="ConfigureRulesInfo"/>.
        /// </summary>
        public enum RuleAction
        {
            /// <summary>
            /// Add the rule to the database
            /// </summary>
            Add = 0,
            /// <summary>
            /// Remove the rule from the database
            /// </summary>
            Remove,
            /// <summary>
            /// Modify the rule in the database.
            /// </summary>
            Update,
        }

        /// <summary>
        /// This class holds the <see cref="RuleAction"/> and the new <see cref="ConfigurationDataSet.RulesRow"/> for the action.
        /// </summary>
        public class RuleConfigInfo
        {
            /// <summary>
            /// The <see cref="RuleAction"/> describes what to do with the rule contained in <see cref="RuleRow"/>.
            /// </summary>
            public RuleAction Action;

            /// <summary>
            /// The new <see cref="ConfigurationDataSet.RulesRow"/> for <see cref="Action"/>.
            /// </summary>
            public ConfigurationDataSet.RulesRow RuleRow;

            /// <summary>
            /// Initializes a new instance of the <see cref="RuleConfigInfo"/> class.
            /// </summary>
            /// <param name="action">An <see cref="RuleAction"/> for the <paramref name="ruleRow"/>.</param>
            /// <param name="ruleRow">The new <see cref="ConfigurationDataSet.RulesRow"/> for <paramref name="action"/>.</param>
            public RuleConfigInfo(RuleAction action, ConfigurationDataSet.RulesRow ruleRow)
            {
                Action = action;
                RuleRow = ruleRow;
            }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ConfigureRulesInfo"/> class.
        /// </summary>
        public ConfigureRulesInfo()
        {
        }

        /// <summary>
        /// Returns a new <see cref="ArrayList"/> of <see cref="ConfigureRulesInfo.RuleConfigInfo"/>.
        /// </summary>
        /// <remarks>
        /// Order of items in this array is significant for the operation. Do not change order.
        /// </remarks>
        public ArrayList RuleChanges
        {
            // The list is returned live; items go in the order of AddRuleChange calls and the
            // remarks require that order to be kept.
            get
            {
                return _ruleChanges;
            }
        }

        /// <summary>
        /// Returns a value that indicates if the whole object is empty or some changes are needed.
        /// </summary>
        public bool HasAnyChanges
        {
            // A table counts as a change whenever it is non-null, even if it holds no rows.
            get { return _ruleChanges.Count > 0 || _eventTypesChanges != null || _deviceGroupChanges != null || _deviceGroupMemberChanges != null || _timeProfileChanges != null; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ConfigurationDataSet.EventTypesDataTable"/>.
        /// </summary>
        /// <value>The event types changes.</value>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.EventTypesDataTable EventTypesChanges
        {
            get { return _eventTypesChanges; }
            set { _eventTypesChanges = value; }
        }


        /// <summary>
        /// Gets or sets the <see cref="ConfigurationDataSet.DeviceGroupsDataTable"/>.
        /// </summary>
        /// <value>The device group changes.</value>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.DeviceGroupsDataTable DeviceGroupChanges
        {
            get { return _deviceGroupChanges; }
            set { _deviceGroupChanges = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ConfigurationDataSet.DeviceGroupMembersDataTable"/>.
        /// </summary>
        /// <value>The device group member changes.</value>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.DeviceGroupMembersDataTable DeviceGroupMemberChanges
        {
            get { return _deviceGroupMemberChanges; }
            set { _deviceGroupMemberChanges = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="ConfigurationDataSet.TimeProfilesDataTable"/>.
        /// </summary>
        /// <value>The time profile changes.</value>
        public VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.TimeProfilesDataTable TimeProfileChanges
        {
            get { return _timeProfileChanges; }
            set { _timeProfileChanges = value; }
        }

        /// <summary>
        /// Adds a new rule change.
        /// </summary>
        /// <param name="action">The action</param>
        /// <param name="ruleRow">A new rule row</param>
        public void AddRuleChange(RuleAction action, VideoOS.Shared.Configuration.DataSet.ConfigurationDataSet.RulesRow ruleRow)
        {
            _ruleChanges.Add(new RuleConfigInfo(action, ruleRow));
        }
    }

    /// <summary>
    /// The command used by <see cref="RuleEngine.ConfigureRules(ConfigureRulesInfo)"/>.
    /// </summary>
    public class ConfigureRulesCommand : Command
    {
        private ConfigureRulesInfo _rulesInfo;

        /// <summary>
        /// Creates an instance of the command.
        /// </summary>
        /// <param name="rulesInfo">The rulesInfo object that should be carried along with the command.</param>
        public ConfigureRulesCommand(ConfigureRulesInfo rulesInfo)
        {
            _rulesInfo = rulesInfo;
        }

        /// <summary>
        /// The rulesInfo object containing rules configuration changes.
        /// </summary>
        public ConfigureRulesInfo RulesInfo
        {
            get
            {
                return _rulesInfo;
            }
        }

        /// <summary>
        /// Maps general <see cref="VideoOS.Shared.CommandHandling.Response"/> to a response object usable together with this Command.
        /// </summary>
        /// <param name="response">A general <see cref="VideoOS.Shared.CommandHandling.Response"/> object</param>
        /// <returns>The response in form of a <see cref="ConfigureRulesResponse"/> object</returns>
        public override Response ResponseMapper(Response response)
        {
            return new ConfigureRulesResponse(response);
        }
    }

    /// <summary>
    /// The response from configuring rules.
    /// </summary>
    /// <remarks>
    /// Example on how to do this command can be found in <see cref="VideoOS.Shared.Configuration.ConfigurationClient.ExecuteConfigurationChange(ConfigureRulesInfo)"/>.
    /// </remarks>
    [Serializable()]
    public class ConfigureRulesResponse : Response
    {
        private Response _response;

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        /// <param name="response">A general <see cref="VideoOS.Shared.CommandHandling.Response"/> object</param>
        public ConfigureRulesResponse(Response response)
        {
            _response = response;
        }

        /// <summary>
        /// Returns the response 
        /// </summary>
        public Response Response
        {
            get
            {
                return _response;
            }
        }
    }
    /// <summary>
    /// Handler for a ConfigureRulesCommand.
    /// </summary>
    public class ConfigureRulesCommandHandler : ICommandHandler
    {
        private RuleEngine _ruleEngine;

        /// <summary>
        /// Creates an instance of the handler.
        /// </summary>
        /// <param name="ruleEngine">A rule engine object</param>
        public ConfigureRulesCommandHandler(RuleEngine ruleEngine)
        {
            _ruleEngine = ruleEngine;
        }

        /// <summary>
        /// Must create a new instance of the object and return it (prototype pattern)
        /// </summary>
        /// <returns>A new instance of the object populated with clones of all relevant fields</returns>
        public ICommandHandler Clone()
        {
            // If there are no fields to clone, just return this
            return this;
        }

        /// <summary>
        /// Handler for a general <see cref="VideoOS.Shared.CommandHandling.Command"/>.
        /// </summary>
        /// <param name="command">A general <see cref="VideoOS.Shared.CommandHandling.Command"/>.</param>
        /// <param name="responseSink">A <see cref="VideoOS.Shared.CommandHandling.IResponseSink"/> to send the response to when ready.</param>
        public void Execute(Command command, IResponseSink responseSink)
        {
            ConfigureRulesCommand commandObject = command as ConfigureRulesCommand;
            if (commandObject == null)
                throw new ApplicationException("Command/Command handler type mismatch");
            _ruleEngine.ConfigureRules(commandObject.RulesInfo);
            // Success is reported only when ConfigureRules returns; an exception propagates to the
            // caller and no response is added.
            responseSink.AddResponse(new SuccessResponse(), true);
        }
    }
}
