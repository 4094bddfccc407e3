/*
 * Supplies the event group and event types that access control server items expose.
 * GetKnownEventGroups returns one localized category group. GetKnownEventTypes turns access
 * control event categories into event types in that group: built-in categories first, then each
 * plugin's, then user-defined ones. Both methods switch to en-US text when the requested culture
 * has no resource set of its own. The injected manager is used only to list plugins.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Domain;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.EventServer.AccessControl.Domain.Resources;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;
using VideoOS.Platform.Resources;

namespace VideoOS.EventServer.AccessControl.Plugin
{
    public class AccessControlServerItemManager : AccessControlItemManager
    {
        private readonly IAccessControlManager _accessControlManager;

        private const string FallbackCultureString = "en-US";

        public AccessControlServerItemManager(IntegrationItemHandler integrationItemHandler, IAccessControlManager accessControlManager) : base(integrationItemHandler)
        {
            _accessControlManager = accessControlManager;
        }

        protected override Guid ItemKind => AccessControlKind.AccessControlServerKind;

        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            Collection<EventGroup> collection = new Collection<EventGroup>();

            // With tryParents false, GetResourceSet looks only at this exact culture, so a culture
            // without its own resources, such as fr-CA, falls back to en-US rather than to fr.
            if (AccessControlResources.ResourceManager.GetResourceSet(culture, true, false) == null)
            {
                culture = new CultureInfo(FallbackCultureString);
            }

            EventGroup group = new EventGroup();
            group.ID = AccessControlEventTypeProvider.CategoryGroupId;
            group.Name = AccessControlResources.ResourceManager.GetString("AccessControl_EventGroup_Categories", culture);
            collection.Add(group);
            return collection;
        }

        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            var collection = new Collection<EventType>();

            // This check uses the Strings resources, not AccessControlResources, so the same
            // culture can fall back here but not in GetKnownEventGroups, or the reverse.
            if (Strings.ResourceManager.GetResourceSet(culture, true, false) == null)
            {
                culture = new CultureInfo(FallbackCultureString);
            }

            // Event types are emitted in the order categories are added below.
            var internalCategories = new System.Collections.Generic.List<Category>();

            // Built-in
            internalCategories.AddRange(CategoryHandler.GetBuiltInCategories());

            // Plugins
            foreach (var acPlugin in _accessControlManager.GetAccessControlPlugins())
            {
                internalCategories.AddRange(CategoryHandler.GetAccessControlPluginCategories(acPlugin.Id));
            }

            // User defined
            internalCategories.AddRange(CategoryHandler.GetUserDefinedCategories());

            // Add all
            foreach (var category in internalCategories)
            {
                // Only categories whose AccessControlType is AccessControlEventType become event
                // types, and the ignore category is always left out.
                if (typeof(AccessControlEventType) != category.AccessControlType || category.Equals(CategoryHandler.CategoryEventTypeIgnore))
                    continue;

                var type = new EventType();
                type.GroupID = AccessControlEventTypeProvider.CategoryGroupId;
                type.ID = category.Id;
                var categoryName = category.Name;
                // Built-in categories get a localized name looked up by BuiltInId, with the stored
                // name passed as the fallback. Other categories keep their stored name.
                if (category is BuiltInCategory builtInCategory)
                {
                    categoryName = DisplayTextHelper.GetBuiltInDisplayName(builtInCategory.BuiltInId, culture, category.Name);
                }
                type.Message = categoryName;
                // Server and unit items can both raise every event type, and no default source
                // kind is set.
                type.SourceKinds = new System.Collections.Generic.List<Guid> { AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlUnitKind };
                type.DefaultSourceKind = Guid.Empty;
                collection.Add(type);
            }

            return collection;
        }
    }
}
