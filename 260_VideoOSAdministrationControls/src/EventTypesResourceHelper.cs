using System;
using System.Globalization;
using System.Resources;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.Administration.Controls
{
    /// <summary>
    /// Helper to resolve localized display names of event types.
    /// </summary>
    public static class EventTypesResourceHelper
    {
        #region private fields

        private static ResourceManager resourceMan;

        #endregion

        #region Internal properties

        /// <summary>
        /// Returns the cached <see cref="ResourceManager"/> instance used by this class.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                // Lazy creation without a lock. Concurrent first calls may each build a manager,
                // and the last assignment is the one kept.
                if (ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager(
                        "VideoOS.Administration.Controls.Properties.EventTypeResources",
                        typeof(EventTypesResourceHelper).Assembly){IgnoreCase = true};
                }
                return resourceMan;
            }
        }

        #endregion

        /// <summary>
        /// Get event type localized name for current culture.
        /// </summary>
        /// <param name="eventType">Event type to get localized name</param>
        /// <param name="culture">localized culture</param>
        /// <returns>Localized Event Type name</returns>
        public static string GetEventTypeDisplayName(EventType eventType,
                                                     CultureInfo culture)
        {
            if (eventType == null)
                throw new ArgumentNullException("eventType");

            if (culture == null)
                throw new ArgumentNullException("culture");

            //Start getting LocalizedEventTypeName
            string localizedEventType = string.Empty;
            
            // A generator type that does not parse counts as System, which goes straight to the
            // resource lookup.
            if (!Enum.TryParse(eventType.GeneratorType, out EventGeneratorType generatorType))
                generatorType = EventGeneratorType.System;

            switch (generatorType)
            {
                case EventGeneratorType.Plugin:
                case EventGeneratorType.Driver:
                    localizedEventType = DefinitionUtility.ResolveDisplayName(eventType.Definition.DisplayNameReferenceId, culture);
                    break;
                case EventGeneratorType.ExternalEvent:
                case EventGeneratorType.TimerEvent:
                    localizedEventType = DRARIVELItemFormatHelper.FormatDRARIVELEventType(eventType).Name;
                    break;
            }

            // Fallback order: a generator-specific name, then this assembly's resources keyed by
            // the reference id, then the stored display name, which may itself be null.
            if (string.IsNullOrEmpty(localizedEventType))
                localizedEventType = ResourceManager.GetString(eventType.Definition.DisplayNameReferenceId, culture);

            if (string.IsNullOrEmpty(localizedEventType))
                localizedEventType = eventType.Definition.DisplayName;

            return localizedEventType;
        }

        /// <summary>
        /// Get event type localized name for current culture.
        /// </summary>
        /// <param name="eventType">Event type to get localized name</param>
        /// <returns>Localized Event Type name</returns>
        public static string GetEventTypeDisplayName(EventType eventType)
        {
            return GetEventTypeDisplayName(eventType, CultureInfo.CurrentUICulture);
        }
    }
}
