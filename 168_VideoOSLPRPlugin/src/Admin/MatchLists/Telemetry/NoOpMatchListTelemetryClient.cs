/*
 * Implements every IMatchListTelemetryClient method with an empty body, so each tracking call does
 * nothing and returns at once, letting callers report match list actions without checking whether
 * telemetry exists.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.LPR.Common.WCF.DataContracts;

namespace VideoOS.LPR.Plugin.Admin.MatchLists.Telemetry
{
    [ExcludeFromCodeCoverage]
    internal class NoOpMatchListTelemetryClient : IMatchListTelemetryClient
    {
        public void TrackLPRTabMatchListItemAdded(MatchListItemType matchListItemType)
        {
        }

        public void TrackLPRTabMatchListItemEdited(MatchListItemType matchListItemType)
        {
        }

        public void TrackLPRTabMatchListItemDeleted(MatchListItemType matchListItemType)
        {
        }

        public void TrackLPRTabMatchListsImported()
        {
        }

        public void TrackLPRTabMatchListsExported()
        {
        }
    }
}
