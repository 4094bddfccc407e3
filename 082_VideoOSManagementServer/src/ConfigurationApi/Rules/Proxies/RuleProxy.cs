using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to Rule
    /// </summary>
    internal class RuleProxy : IRuleProxy
    {
        /// <summary>
        /// Queries the list of rule ids available
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <returns>The rule guid id list</returns>
        public string[] QueryRuleIds(IGeminiRequestContext requestContext)
        {
            // Ids are returned as strings, matching the string ids the other methods take.
            return Rule.QueryRuleIds(requestContext);
        }

        /// <summary>
        /// Queries the rule with the specific id. If not exist, it will return null.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The rule guid id</param>
        /// <returns>The rule with the specific id or null</returns>
        public Rule QueryRuleById(IGeminiRequestContext requestContext, string id)
        {
            // Per the summary, a missing id gives null rather than an exception, so callers must
            // check the result.
            return Rule.QueryRuleById(requestContext, id);
        }

        /// <summary>
        /// Queries the rules with the specific ids. Missing ones are not returned.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="ids">The rule guid ids</param>
        /// <returns>The rules that exist with the specific ids. Does not return ones not found.</returns>
        public Rule[] QueryRulesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            // The result can be shorter than ids, and entries do not line up by position with the
            // requested ids.
            return Rule.QueryRulesByIds(requestContext, ids);
        }

        /// <summary>
        /// Creates a new rule.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The rule guid id</param>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="definition">The rule definition as xml</param>
        /// <param name="enabled">The enabled flag</param>
        public Rule CreateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled)
        {
            // The id must already be chosen by the caller. AddRule supplies either the model's id
            // or a new Guid.
            return Rule.CreateRule(requestContext, id, name, description, definition, enabled);
        }

        /// <summary>
        /// Updates the rule.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The rule guid id</param>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="definition">The rule definition as xml</param>
        /// <param name="enabled">The enabled flag</param>
        public Rule UpdateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled)
        {
            // Every field is replaced, including enabled, so callers must pass the current values
            // of anything they do not intend to change.
            return Rule.UpdateRule(requestContext, id, name, description, definition, enabled);
        }

        /// <summary>
        /// Deletes the rule.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="id">The rule guid id</param>
        public void DeleteRule(IGeminiRequestContext requestContext, string id)
        {
            // Deletion is forwarded by id alone. What happens for an unknown id is decided by the
            // business layer.
            Rule.DeleteRule(requestContext, id);
        }
    }
}
