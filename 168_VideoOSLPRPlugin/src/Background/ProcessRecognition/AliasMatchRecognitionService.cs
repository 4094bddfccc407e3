/*
 * Matches detected plates against alias items of plate lists, keyed by plate style. On the first
 * `Process` call it runs one blocking database lookup for the distinct styles of the whole batch
 * given at construction, and caches the grouped results in the base class's
 * `CandidateMatchedPlates`. Later calls reuse that cache. For each plate, the candidate group
 * whose key equals the plate's style is checked against the lists the plate's video source
 * watches, and each list that passes fires events through the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.PlateLists.DB;
using VideoOS.Utilities.Validation;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    internal sealed class AliasMatchRecognitionService : MatchListRecognitionService
    {
        private readonly IEnumerable<DetectedLicensePlate> _detectedLicensePlates;
        private readonly IDatabaseLicensePlateLists _dbLicensePlateLists;

        protected override MatchListItemType MatchListItemType => MatchListItemType.LprAliasItem;

        public AliasMatchRecognitionService(IEnumerable<DetectedLicensePlate> detectedLicensePlates,
            IDatabaseLicensePlateLists dbLicensePlateLists,
            ConcurrentDictionary<Guid, HashSet<Guid>> videoSourceLists,
            ConcurrentDictionary<Guid, Item> videoSources)
            : base(videoSources, videoSourceLists)
        {
            detectedLicensePlates.NullCheck(nameof(detectedLicensePlates));
            dbLicensePlateLists.NullCheck(nameof(dbLicensePlateLists));

            _detectedLicensePlates = detectedLicensePlates;
            _dbLicensePlateLists = dbLicensePlateLists;
        }

        public override bool Process(DetectedLicensePlate licensePlate)
        {
            Guid videoSourceId = licensePlate.VideoSourceId.ObjectId;
            var videoSourceName = GetVideoSourceName(videoSourceId);

            if (CandidateMatchedPlates == null)
            {
                GetCandidateMatchedPlates();
            }

            // Dictionary keys are unique, so this yields at most one group. Its key is the
            // result's registration number, compared here with the detected plate style.
            var aliasFilteredMatches = CandidateMatchedPlates.Where(x => x.Key.Equals(licensePlate.LicensePlate.PlateStyle.Value)).ToList();
            // Every matching list fires its own events; the loop does not stop at the first match,
            // and `success` reports whether any fired.
            bool success = false;
            foreach (var matchedPlate in aliasFilteredMatches.SelectMany(x => x.Value))
            {
                if (GetVideoSourceMatchedList(videoSourceId, matchedPlate.LicensePlateListId) == VideoSourceMatch.ListMatch)
                {
                    TriggerMatchListEvents(matchedPlate, matchedPlate.LicensePlateListName, licensePlate, videoSourceId, matchedPlate.LicensePlateListId, videoSourceName);
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Keeps only alias results. Results are grouped under their registration number, and the
        /// `HashSet` drops results its equality treats as duplicates.
        /// </summary>
        protected override Dictionary<string, HashSet<LookupLicensePlateResult>> GroupMatchesByRegistrationNumber(LookupLicensePlateResult[] matches)
        {
            var platesBySourceList = new Dictionary<string, HashSet<LookupLicensePlateResult>>();

            foreach (var matchedPlate in matches.Where(mp => mp.MatchListItemType.Equals(MatchListItemType.LprAliasItem)))
            {
                string registratonNumber = matchedPlate.RegistrationNumber;
                if (!platesBySourceList.ContainsKey(registratonNumber))
                {
                    platesBySourceList.Add(registratonNumber, new HashSet<LookupLicensePlateResult>());
                }

                platesBySourceList[registratonNumber].Add(matchedPlate);
            }

            return platesBySourceList;
        }

        private void GetCandidateMatchedPlates()
        {
            var queryHandler = new LookupQueryHandler(_dbLicensePlateLists.DatabaseManager);
            // Plates lacking a style are skipped and repeated styles are sent once. `Wait` blocks
            // the caller until the lookup finishes, and a failed task surfaces as an
            // `AggregateException`.
            var detectedPlates = _detectedLicensePlates.Where(x => x?.LicensePlate?.PlateStyle != null).Select(y => y.LicensePlate.PlateStyle.Value).Distinct();
            var result = queryHandler.LookupAliasMatchListItemsAsync(detectedPlates.ToArray());
            result.Wait();
            var matches = result.Result;

            // Group matches by registration number
            CandidateMatchedPlates = GroupMatchesByRegistrationNumber(matches);
        }
    }
}
