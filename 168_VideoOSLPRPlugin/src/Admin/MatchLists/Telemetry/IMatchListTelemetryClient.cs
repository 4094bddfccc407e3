/*
 * Reports match list actions in the LPR tab: added, edited and deleted items by item type, plus
 * list imports and exports.
 */
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Telemetry
{
    public interface IMatchListTelemetryClient
    {
        void TrackLPRTabMatchListItemAdded(MatchListItemType matchListItemType);

        void TrackLPRTabMatchListItemEdited(MatchListItemType matchListItemType);

        void TrackLPRTabMatchListItemDeleted(MatchListItemType matchListItemType);

        void TrackLPRTabMatchListsImported();

        void TrackLPRTabMatchListsExported();
    }
}
