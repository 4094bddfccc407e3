namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    /// <summary>
    /// Extension for <see cref="AnalyticsEvents" />
    /// </summary>
    public static class AnalyticsEventsTypeMapper
    {
        /// <summary>
        /// Convert analytics event definition to event type definition
        /// </summary>
        /// <param name="analyticsEvents">The event to convert</param>
        /// <returns><see cref="EventTypes" /></returns>
        public static EventTypes ToEventTypes(this AnalyticsEvents analyticsEvents)
        {
            // GeneratorType is always "DRARIVELDevice" for analytics events; every other field is
            // copied directly from the source definition.
            return new EventTypes
            {
                Name = analyticsEvents.Name,
                DisplayName = analyticsEvents.DisplayName,
                Id = analyticsEvents.Id,
                LastModified = analyticsEvents.LastModified,
                Description = analyticsEvents.Description,
                SourceArray = analyticsEvents.SourceArray,
                GeneratorType = "DRARIVELDevice",
            };
        }
    }
}
