using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Resources;

using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.AccessControl.Domain.EventRuleActions.Provider;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;

using AccessControlEventResources = VideoOS.Event.Server.Resources.Strings.EventServerResources;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

namespace VideoOS.EventServer.AccessControl.EventServerPluginIntegration
{
    /// <summary>
    /// Item manager for items relating to the AccessControlServer kind.
    /// </summary>
    public class AccessControlServerItemManager : AccessControlItemManager
    {
        private const string FallbackCultureString = "en-US";

        /// <summary>
        /// Constructor for AccessControlServerItemManager object
        /// </summary>
        public AccessControlServerItemManager(IntegrationItemHandler integrationItemHandler)
            : base(integrationItemHandler)
        {
        }

        /// <summary>
        /// Kind handled by this ItemManager is AccessControlServerKind
        /// </summary>
        protected override Guid ItemKind => AccessControlKind.AccessControlServerKind;

        /// <summary>
        /// Defines the mapping of categories to event types for event sources residing on this AccessControlServerItemManager.
        /// This function returns a collection of event groups where the event types are associated.
        /// </summary>
        /// <param name="culture">The preferred culture.</param>
        /// <returns>Collection of known event groups.</returns>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            Collection<EventGroup> eventGroupCollection = new Collection<EventGroup>();
            // The resource set is asked for with tryParents set to true and createIfNotExists set
            // to false, so a result of null means no resources exist for this culture or its
            // parents. In that case "en-US" is used instead.
            ResourceSet rs = AccessControlEventResources.ResourceManager.GetResourceSet(culture, true, false);
            if (rs == null)
            {
                culture = new CultureInfo(FallbackCultureString);
            }

            EventGroup categoryGroup = new EventGroup();
            categoryGroup.ID = AccessControlEventTypeProvider.CategoryGroupId;
            // Only one group is returned; every event type from GetKnownEventTypes uses this same
            // group ID.
            categoryGroup.Name = AccessControlEventResources.ResourceManager.GetString("AccessControl_EventGroup_Categories", culture);
            eventGroupCollection.Add(categoryGroup);

            return eventGroupCollection;
        }

        /// <summary>
        /// Defines the mapping of event category to event type for event sources residing on this AccessControlServerItemManager.
        /// Whenever the server introduce a new event category it will send an OnEvent notification on the AccessControlCategory kind.
        /// As a response to this OnEvent notification the client will call this GetKnownEventTypes function provided the current 
        /// AccessControlServerItemManager has been defined as the item manager to receive the OnEvent notification, meaning that 
        /// the AccessControlServerKind has been defined in the EventSourceKinds collection.
        /// </summary>
        /// <param name="culture">The preferred culture.</param>
        /// <returns>Collection of known event types.</returns>        
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            Collection<EventType> knownEvents = new Collection<EventType>();
            // This checks the platform string resources, not the event server resources used in
            // GetKnownEventGroups, so the two methods can fall back to "en-US" for different
            // cultures.
            ResourceSet rs = Platform.Resources.Strings.ResourceManager.GetResourceSet(culture, true, false);
            if (rs == null)
            {
                culture = new CultureInfo(FallbackCultureString);
            }

            var categories = new List<Category>();

            // First all built in categories
            categories.AddRange(CategoryHandler.GetBuiltInCategories());

            // Now add any plugin defined categories
            foreach (var plugin in AccessControlManager.Instance.GetAccessControlPlugins())
            {
                categories.AddRange(CategoryHandler.GetAccessControlPluginCategories(plugin.Id));
            }

            // Last add all the user defined categories
            categories.AddRange(CategoryHandler.GetUserDefinedCategories());

            foreach (Category typeCategory in categories)
            {
                // The category type /'CategoryEventTypeIgnore' is maintined for internal uses
                // Categories defined as "CategoryEventTypeIgnore" will not have any corresponding event type
                // Hence we will not list these event types as known event types.
                // Any new category for internal, will follow the same pattern
                if (typeCategory.AccessControlType == typeof(AccessControlEventType) && !typeCategory.Equals(CategoryHandler.CategoryEventTypeIgnore))
                {
                    // Build/Instantiate an accesscoontrol event and add it to the known events collection
                    Platform.Data.EventType knownEvent = new Platform.Data.EventType();
                    knownEvent.GroupID = AccessControlEventTypeProvider.CategoryGroupId;
                    knownEvent.ID = typeCategory.Id;
                    string categoryNameForUi = typeCategory.Name;

                    var builtInCategory = typeCategory as BuiltInCategory;
                    if (builtInCategory != null)
                    {
                        // Built-in categories get a localized name, with the stored name passed in
                        // as the default; other categories show their stored name unchanged.
                        categoryNameForUi = DisplayTextHelper.GetBuiltInDisplayName(builtInCategory.BuiltInId, culture, typeCategory.Name);
                    }

                    knownEvent.Message = categoryNameForUi;
                    // Each event type can come from both server and unit items, and an empty
                    // default source kind leaves no preferred source kind.
                    knownEvent.SourceKinds = new List<Guid>() {AccessControlKind.AccessControlServerKind, AccessControlKind.AccessControlUnitKind};
                    knownEvent.DefaultSourceKind = Guid.Empty;
                    knownEvents.Add(knownEvent);
                }
            }

            // Return this collection of known event types to the client components that request it
            return knownEvents;
        }

    }
}
