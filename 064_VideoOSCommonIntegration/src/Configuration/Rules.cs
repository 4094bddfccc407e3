using System;
using System.Data;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Rules for a given system
    /// </summary>
    public class Rules : CollectionBase
    {
        /// <summary>
        /// Construct collection of rules for a server
        /// </summary>
        public Rules(ConfigurationManager manager) : base(manager, manager.Dataset.Rules)
        {
        }

        /// <summary>
        /// Search for rule with a given id
        /// </summary>
        public Rule this[System.Guid id]
        {
            get 
            {
                // The cast yields null both when no row has this id and when the stored item is
                // not a Rule.
                return (base[id] as Rule); 
            }
        }

		/// <summary>
		/// Add rule to collection
		/// </summary>
		/// <param name="ruleId">Id of rule</param>
		/// <param name="name">Name of rule</param>
		/// <param name="description">Description of rule</param>
		/// <param name="ruleXml">Rule parameters in xml format</param>
		/// <param name="enabled">The state of rule</param>
		/// <returns>Added rule</returns>
		public Rule Add(Guid ruleId, string name, string description, string ruleXml, bool enabled)
        {
            // The new row gets the current UTC time and a fixed priority of 100; the id is stored
            // as its string form. Returns null if the wrapped item is not a Rule.
            return	Add(
                    _configurationManager.Dataset.Rules.AddRulesRow(
                    DateTime.UtcNow,
                    ruleId.ToString(),
                    name,
                    description,
                    ruleXml,
                    enabled,
                    100)) 
                as Rule;
        }

        /// <summary>
        /// Associate dataset row with type specific configuration object
        /// </summary>
        protected override IConfigurationItem GetInstance(DataRow row)
        {
            // Every row handed here is wrapped as a Rule; the cast gives a null row if it is not a
            // RulesRow.
            return new Rule(_configurationManager, (row as ConfigurationDataSet.RulesRow));
        }
    }
}
