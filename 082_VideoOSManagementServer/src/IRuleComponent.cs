using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Component exposing functions for working with <see cref="Rule">rules</see>.
    /// </summary>
    public interface IRuleComponent : IDisposable
    {
        /// <summary>
        /// Create a new rule
        /// </summary>
        /// <param name="id">The Rule id (optional)</param>
        /// <param name="name">The Rule name</param>
        /// <param name="description">The Rule name</param>
        /// <param name="definition">The Rule definition</param>
        /// <param name="enabled">2005-9 enabled/disabled</param>
        void CreateRule(String id, String name, String description, String definition, Boolean enabled);

        /// <summary>
        /// Query the IDs of all rules.
        /// </summary>
        /// <returns></returns>
        string[] QueryRuleIds();

        /// <summary>
        /// Query one or more rules.
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Rule[] QueryRulesByIds(String[] ids);

        /// <summary>
        /// Single-id form of QueryRulesByIds.
        /// </summary>
        Rule QueryRuleById(string id);
        

        /// <summary>
        /// Update a rule
        /// </summary>
        /// <param name="id">version detection</param>
        /// <param name="name">New Rule name or null for no change</param>
        /// <param name="description">New Rule description or null for no change</param>
        /// <param name="definition">New Rule definition or null for no change</param>
        /// <param name="enabled">2005-9 enabled/disabled</param>
        /// <param name="sessionId">The session Id</param>
        void UpdateRule(String id, String name, String description, String definition, Boolean enabled, Guid sessionId);
        
        /// <summary>
        /// Deletes a rule.
        /// </summary>
        /// <param name="id">Rules's ID.</param>
        /// <param name="sessionId">The session Id.</param>
        void DeleteRule(String id, Guid sessionId);
    }
}
