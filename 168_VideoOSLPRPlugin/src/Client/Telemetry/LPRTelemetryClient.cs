/*
 * Records each client LPR usage event as one line in the platform log under the "LPR.Telemetry"
 * category. The line carries an optional detail, such as the match list item type or the source of
 * an added plate. Each public method only chooses the event name and detail and passes them to
 * Track.
 */
using System.Globalization;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Client.Dialogs;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Client.Telemetry
{
    /// <summary>
    /// Usage tracking of the client's LPR features: each event is written to the platform's log
    /// under "LPR.Telemetry" (no usage-analytics service is reached from here).
    /// </summary>
    internal static class LPRTelemetryClient
    {
        public static void TrackLPRTabMatchListItemAdded(MatchListItemType matchListItemType)
        {
            Track("LPRTabMatchListItemAdded", matchListItemType.ToString());
        }

        public static void TrackLPRTabMatchListItemEdited(MatchListItemType matchListItemType)
        {
            Track("LPRTabMatchListItemEdited", matchListItemType.ToString());
        }

        public static void TrackLPRTabMatchListItemDeleted(MatchListItemType matchListItemType)
        {
            Track("LPRTabMatchListItemDeleted", matchListItemType.ToString());
        }

        public static void TrackLPRTabMatchListsImported()
        {
            Track("LPRTabMatchListsImported", null);
        }

        public static void TrackLPRTabMatchListsExported()
        {
            Track("LPRTabMatchListsExported", null);
        }

        public static void TrackLPRViewItemCreatedKey()
        {
            // The logged event name is "LPRViewItemCreated", without the method's "Key" suffix.
            Track("LPRViewItemCreated", null);
        }

        public static void TrackLicensePlateAddedToMatchList(MatchListActionSource source)
        {
            Track("LicensePlateAddedToMatchList", source.ToString());
        }

        private static void Track(string eventName, string detail)
        {
            // With a detail, the text is "name: detail" formatted with the invariant culture;
            // without one, it is the event name alone.
            EnvironmentManager.Instance.Log(false, "LPR.Telemetry", detail == null ? eventName : string.Format(CultureInfo.InvariantCulture, "{0}: {1}", eventName, detail));
        }
    }
}
