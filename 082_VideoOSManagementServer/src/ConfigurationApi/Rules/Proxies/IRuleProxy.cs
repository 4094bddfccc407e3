/*
 * Stores and reads rules: it lists rule ids, fetches one rule or many by id, creates or updates a
 * rule from its id, name, description, definition text and enabled flag, and deletes a rule by id.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IRuleProxy
    {
        string[] QueryRuleIds(IGeminiRequestContext requestContext);
        Rule QueryRuleById(IGeminiRequestContext requestContext, string id);
        Rule[] QueryRulesByIds(IGeminiRequestContext requestContext, string[] ids);
        Rule CreateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled);
        Rule UpdateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled);
        void DeleteRule(IGeminiRequestContext requestContext, string id);
    }
}
