/*
 * Matches detected plates against exact license plate items in plate lists, keyed by registration
 * number. On the first `Process` call it looks up the registration numbers of the whole batch
 * given at construction in one blocking database query, and caches the grouped results. Later
 * calls only read that cache. For each plate, every candidate with the same registration number is
 * checked against the lists its video source watches, and each list that passes fires an analytics
 * event and that list's trigger events through the base class.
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
    internal sealed class LicensePlateMatchRecognitionService : MatchListRecognitionService
    {
        private readonly IEnumerable<DetectedLicensePlate> _detectedLicensePlates;
        private readonly IDatabaseLicensePlateLists _dbLicensePlateLists;

        protected override MatchListItemType MatchListItemType => MatchListItemType.LicensePlateItem;

        public LicensePlateMatchRecognitionService(IEnumerable<DetectedLicensePlate> detectedLicensePlates,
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
            var registrationNumber = licensePlate.LicensePlate.RegistrationNumber.Value;
            Guid videoSourceId = licensePlate.VideoSourceId.ObjectId;
            var videoSourceName = GetVideoSourceName(videoSourceId);

            // The cache is filled once per service instance, so plates added to the lists after
            // this point are not seen by this instance.
            if (CandidateMatchedPlates == null)
            {
                GetCandidateMatchedPlates();
            }

            var success = false;

            // A registration number with no candidates returns false without posting anything,
            // which lets the caller fall back to other recognizers.
            if (CandidateMatchedPlates.ContainsKey(registrationNumber))
            {
                foreach (var matchedPlate in CandidateMatchedPlates[registrationNumber])
                {
                    if (GetVideoSourceMatchedList(videoSourceId, matchedPlate.LicensePlateListId) == VideoSourceMatch.ListMatch)
                    {
                        // A plate found on three watched lists fires three separate events, each
                        // with its own list id and name.
                        TriggerMatchListEvents(matchedPlate, matchedPlate.LicensePlateListName, licensePlate, videoSourceId, matchedPlate.LicensePlateListId, videoSourceName);
                        success = true;
                    }
                }
            }

            return success;
        }

        protected override Dictionary<string, HashSet<LookupLicensePlateResult>> GroupMatchesByRegistrationNumber(LookupLicensePlateResult[] matches)
        {
            var platesBySourceList = new Dictionary<string, HashSet<LookupLicensePlateResult>>();

            // Keeps only exact plate items; alias results from the same lookup are left to the
            // alias recognizer.
            foreach (var matchedPlate in matches.Where(mp => mp.MatchListItemType.Equals(MatchListItemType.LicensePlateItem)))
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
            // Every registration number in the batch is sent, including repeats, as a single
            // array.
            var platesForLookup = new List<string>(_detectedLicensePlates.Select(p => p.LicensePlate.RegistrationNumber.Value));
            var result = queryHandler.LookupMatchListItemsAsync(platesForLookup.ToArray());
            // `Wait` blocks until the query finishes, and a failed query surfaces as an
            // `AggregateException`.
            result.Wait();
            var matches = result.Result;

            // Group matches by registration number
            CandidateMatchedPlates = GroupMatchesByRegistrationNumber(matches);
        }
    }
}
