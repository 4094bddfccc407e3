using System;
using System.Collections.Generic;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
	using System;
	using System.Collections.Generic;
	using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
	using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
	using VideoOS.Management.Server.Properties;

	/// <inheritdoc cref="IActionDefinition" />
	/// <summary>
	/// Action to trigger a SNMP trap
	/// </summary>
	public class SendSNMPTrapActionDefinition : IActionDefinition
	{
		/// <inheritdoc />
		public string ActionType => Domain.ActionType.SendSNMPTrap.ToString();

		/// <inheritdoc />
		public IDictionary<string, RuleParameterDefinition> Parameters => new Dictionary<string, RuleParameterDefinition>();

		/// <inheritdoc />
		public string CounteractionActionType => Domain.ActionType.None.ToString();

		/// <inheritdoc />
		public string DisplayName => ConfigurationApiResources.RuleActionSNMPTrap;

		/// <inheritdoc />
		public ActionPosition Position => ActionPosition.Start;

		/// <inheritdoc />
		public IEnumerable<string> RequiredFeatures => new [] { "SNMP" };

		/// <inheritdoc />
		public IEnumerable<TriggerType> ValidForTriggerTypes => new[] { TriggerType.Event };
	}
}
