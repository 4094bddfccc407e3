/*
 * Adapts the static LPRTelemetryClient to the IMatchListTelemetryClient interface. Each method
 * forwards its call unchanged, so callers such as the match-list windows can record events through
 * the interface.
 */
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin;
using VideoOS.LPR.Plugin.Admin.MatchLists.Telemetry;
using VideoOS.LPR.Plugin.Client.Telemetry;

namespace VideoOS.LPR.Plugin.Client.Communication.Telemetry
{
    internal class SmartClientMatchListTelemetryClient : IMatchListTelemetryClient
    {
        public void TrackLPRTabMatchListItemAdded(MatchListItemType matchListItemType)
        {
            LPRTelemetryClient.TrackLPRTabMatchListItemAdded(matchListItemType);
        }

        public void TrackLPRTabMatchListItemDeleted(MatchListItemType matchListItemType)
        {
            LPRTelemetryClient.TrackLPRTabMatchListItemDeleted(matchListItemType);
        }

        public void TrackLPRTabMatchListItemEdited(MatchListItemType matchListItemType)
        {
            LPRTelemetryClient.TrackLPRTabMatchListItemEdited(matchListItemType);
        }

        public void TrackLPRTabMatchListsExported()
        {
            LPRTelemetryClient.TrackLPRTabMatchListsExported();
        }

        public void TrackLPRTabMatchListsImported()
        {
            LPRTelemetryClient.TrackLPRTabMatchListsImported();
        }
    }
}
