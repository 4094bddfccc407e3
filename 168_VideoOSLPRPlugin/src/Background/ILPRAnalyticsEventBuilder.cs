using System;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.Platform.Data;

namespace VideoOS.LPR.Plugin.Background
{
    /// <summary>
    /// Defines an interface for a service class to help with the creation of plugin's AnalyticsEvents.
    /// </summary>
    public interface ILPRAnalyticsEventBuilder
    {
        /// <summary>
        /// Serves as a means to create a plugin's AnalyticsEvent
        /// </summary>
        /// <param name="detectionInfo">The result of the detection</param>
        /// <param name="listId">Id of the matchlist to which had the detection matched an entry with</param>
        /// <param name="matchListItemType">Match list type (registered, unregistered)</param>
        /// <param name="listName">Name of the matchlist to which had the detection matched an entry with</param>
        /// <param name="sourceId">Id of the source the detection took place in</param>
        /// <param name="sourceName">Name of the source the detection took place in</param>
        /// <param name="expireTimestamp">Expiry date-time stamp for the camera's actual camera validity.</param>
        /// <returns>AnalyticsEvent containing plugin specific event data</returns>
        AnalyticsEvent CreateEvent(DetectedLicensePlate detectionInfo,
            Guid listId, MatchListItemType matchListItemType, string listName,
            Guid sourceId, string sourceName, DateTime expireTimestamp);
    }
}
