/*
 * Holds rule settings and the static operations that read and change them. Each operation opens an
 * IRuleComponent in a using block, so the component is disposed after every call. Reads go through
 * permission checks: listings and batches are narrowed to the ids the caller can GENERIC_READ, and
 * a single lookup returns null when that right is missing. Writes check permission and validate
 * input before calling the component. They then fire a configuration-changed event, start an async
 * server notification, and write an audit entry or a log session. RuleGeneric maps these
 * operations onto the generic object interface, storing Definition under the property name
 * "RuleXml".
 */
using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.Server.BusinessObjects.ManagementServer;
using VideoOS.Management.Server.Extensions;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Rule settings.
    /// </summary>
    public sealed class Rule
    {
        #region Public Properties

        /// <summary>
        /// Rule id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Rule name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Rule description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Last modified date.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Rule definition.
        /// </summary>
        public string Definition { get; set; }

        /// <summary>
        /// Whether this rule is enabled
        /// </summary>
        public bool Enabled { get; set; }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each id is paired with itself as (id, id) for the security filter. The result is the
        /// subset of ids the caller holds GENERIC_READ on, collected into an array.
        /// </summary>
        private static string[] FilterRuleIdsBasedOnPermissions(IGeminiRequestContext requestContext, string[] ids)
        {
            return SecurityFilterUtilities.FilterItems(requestContext, SecurityNamespaceIdentifier.Rule, "GENERIC_READ", ids.Select(id => (id, id))).ToArray();
        }
        #endregion
        #region Internal Static Methods
        #region Rule
        /// <summary>
        /// All ids are fetched first. Filtering happens after the component has been disposed.
        /// </summary>
        internal static string[] QueryRuleIds(IGeminiRequestContext requestContext)
        {
            string[] ids;
            using (IRuleComponent component = requestContext.CreateRuleComponent())
            {
                ids = component.QueryRuleIds();
            }

            return FilterRuleIdsBasedOnPermissions(requestContext, ids);
        }

        internal static Rule QueryRuleById(IGeminiRequestContext requestContext, string id)
        {
            Validation.CheckObjectId(id, "id", false);

            // A caller without read permission gets null rather than an exception.
            if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "GENERIC_READ", id))
            {
                return null;
            }

            Rule rule;
            using (IRuleComponent component = requestContext.CreateRuleComponent())
            {
                rule = component.QueryRuleById(id);
            }

            return rule;
        }

        /// <summary>
        /// Every id is validated before any filtering, so a single malformed id throws for the
        /// whole batch.
        /// </summary>
        internal static Rule[] QueryRulesByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            Rule[] rules;

            foreach (string id in ids)
            {
                Validation.CheckObjectId(id, "id", false);
            }

            ids = FilterRuleIdsBasedOnPermissions(requestContext, ids);

            // If the filter leaves no ids, no component is created and an empty array is returned.
            rules = new Rule[] { };
            if (ids.Any())
            { 
                using (IRuleComponent component = requestContext.CreateRuleComponent())
                {
                    rules = component.QueryRulesByIds(ids);
                }
            }

            return rules;
        }

        /// <summary>
        /// Permission is checked against the root "/" because the new rule has no id yet. The
        /// definition is validated with CheckName, under the same rule as the name.
        /// </summary>
        internal static Rule CreateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled)
        {
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "CREATE_RULE", "/");

            // Whatever the caller passed, including null, goes through GetGuid. The result is the
            // id used for storage, the event and the audit.
            id = GeminiResourceComponent.GetGuid(id);
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description");
            Validation.CheckName(definition, "definition");

            Rule rule;
            using (IRuleComponent component = requestContext.CreateRuleComponent())
            {
                component.CreateRule(id, name, description, definition, enabled);
                // The rule is read back after creation, so the returned values and the audit entry
                // come from storage.
                rule = component.QueryRuleById(id);
            }

            // These notifications run only after the component is disposed: first the change
            // event, then the async server notification, then the audit entry.
            Integration.FireConfigurationChanged(requestContext, "Rule", id, EventAction.Added, name);
            Integration.TryNotifyServerAsync();

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogEntryAuditLogger.AuditRuleCreated(rule.Id.ToGuid(), rule.Name, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return rule;
        }

        /// <summary>
        /// The id format is validated before the write-permission check. The description check
        /// passes an extra false, unlike CreateRule.
        /// </summary>
        internal static Rule UpdateRule(IGeminiRequestContext requestContext, string id, string name, string description, string definition, bool enabled)
        {
            Validation.CheckObjectId(id, "id", false);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "GENERIC_WRITE", id);
            Validation.CheckName(name, "name");
            Validation.CheckDescription(ref description, "description", false);
            Validation.CheckName(definition, "definition");
            // This session guid links the component update to the log session written after it.
            // Both calls must receive the same value.
            var session = Guid.NewGuid();

            Rule rule;
            using (IRuleComponent component = requestContext.CreateRuleComponent())
            {
                component.UpdateRule(id, name, description, definition, enabled, session);
                rule = component.QueryRuleById(id);
            }

            Integration.FireConfigurationChanged(requestContext, "Rule", id, EventAction.Updated, name);
            Integration.TryNotifyServerAsync();

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(session, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return rule;
        }

        /// <summary>
        /// Uses the same session pattern as UpdateRule. The change event carries an empty name
        /// because the rule is no longer read.
        /// </summary>
        internal static void DeleteRule(IGeminiRequestContext requestContext, string id)
        {
            Validation.CheckObjectId(id, "id", false);
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Rule, "DELETE", id);

            var session = Guid.NewGuid();
            using (IRuleComponent component = requestContext.CreateRuleComponent())
            {
                component.DeleteRule(id, session);
            }

            Integration.FireConfigurationChanged(requestContext, "Rule", id, EventAction.Deleted, string.Empty);
            Integration.TryNotifyServerAsync();

            using (var logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(session, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }



        #endregion

        #endregion
    }

    /// <summary>
    /// Rule related updates.
    /// </summary>
    /// <remarks>
    /// GA method. Not an extension method.
    /// </remarks>
    [EntityName("Rule")]
    internal class RuleGeneric : IGenericObjectSupport2
    {
        #region IGenericObjectSupport2 memebers
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToGenericObject2(Rule.QueryRuleById(requestContext, id));
        }

        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            return ConvertToObject2s(Rule.QueryRulesByIds(requestContext, ids));
        }

        /// <summary>
        /// Only the ManagementServer parent with entity "Rule" is recognised; any other combination
        /// returns null.
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            if (parentEntityName == "ManagementServer" && entityName == "Rule")
            {
                return Rule.QueryRuleIds(requestContext);
            }

            return null;
        }

        /// <summary>
        /// If the input has no "Id", a null id reaches CreateRule, which runs it through GetGuid. A
        /// missing "Enabled" gives false, because a new Rule's bool is false.
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            Rule rule = ConvertToRule(properties);
            rule = Rule.CreateRule(requestContext, rule.Id, rule.Name, rule.Description, rule.Definition, rule.Enabled);
            return ConvertToGenericObject2(rule);
        }

        /// <summary>
        /// Any property missing from the input keeps its new-Rule default. For example, an update
        /// without "Enabled" passes false to UpdateRule.
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            Rule rule = ConvertToRule(genericObject);
            rule = Rule.UpdateRule(requestContext, rule.Id, rule.Name, rule.Description, rule.Definition, rule.Enabled);
            return ConvertToGenericObject2(rule);
        }

        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            Rule.DeleteRule(requestContext, id);
        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Definition is written under the name "RuleXml", which ConvertToRule reads back.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(VideoOS.Management.Server.Rule rule)
        {
            if (rule == null)
            {
                return null;
            }

            System.Collections.Generic.List<ObjectProperty2> properties = new System.Collections.Generic.List<ObjectProperty2>();

            properties.Add(new ObjectProperty2("Id", rule.Id));
            properties.Add(new ObjectProperty2("Name", rule.Name));
            properties.Add(new ObjectProperty2("Description", rule.Description));
            properties.Add(new ObjectProperty2("LastModified", rule.LastModified));
            properties.Add(new ObjectProperty2("RuleXml", rule.Definition));
            properties.Add(new ObjectProperty2("Enabled", rule.Enabled));
            return new GenericObject2(rule.Id, "Rule", properties.ToArray(), null);
        }

        /// <summary>
        /// Produces one output per rule, in input order. Null entries become null elements.
        /// </summary>
        private static GenericObject2[] ConvertToObject2s(Rule[] rules)
        {
            System.Collections.Generic.List<GenericObject2> GenericObjects = new System.Collections.Generic.List<GenericObject2>();

            foreach (Rule rule in rules)
            {
                GenericObjects.Add(ConvertToGenericObject2(rule));
            }

            return GenericObjects.ToArray();
        }

        private static Rule ConvertToRule(GenericObject2 genericObject)
        {
            
            return ConvertToRule(genericObject.Properties);
        }
        /// <summary>
        /// Each field is copied only when its property is present. "RuleXml" fills Definition.
        /// </summary>
        private static Rule ConvertToRule(ObjectProperty2[] properties)
        {
            Rule rule = new Rule();

            if (GenericObjectHelper2.Contains(properties, "Id"))
            {
                rule.Id = GenericObjectHelper2.GetProperty<string>(properties, "Id");
            }

            if (GenericObjectHelper2.Contains(properties, "Name"))
            {
                rule.Name = GenericObjectHelper2.GetProperty<string>(properties, "Name");
            }

            if (GenericObjectHelper2.Contains(properties, "Description"))
            {
                rule.Description = GenericObjectHelper2.GetProperty<string>(properties, "Description");
            }

            if (GenericObjectHelper2.Contains(properties, "LastModified"))
            {
                rule.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, "LastModified");
            }

            if (GenericObjectHelper2.Contains(properties, "RuleXml"))
            {
                rule.Definition = GenericObjectHelper2.GetProperty<string>(properties, "RuleXml");
            }

            if (GenericObjectHelper2.Contains(properties, "Enabled"))
            {
                rule.Enabled = GenericObjectHelper2.GetProperty<bool>(properties, "Enabled");
            }

            return rule;
        }

        #endregion
    }
}
