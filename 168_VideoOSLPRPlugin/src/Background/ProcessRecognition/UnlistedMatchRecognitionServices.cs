/*
 * Recognition service for the unlisted match list. On first use it awaits a single database lookup
 * result and caches it under the unregistered-plate key. After that load the cached dictionary
 * always holds one key, so whether a plate matches depends on whether its video source is linked
 * to the unregistered list. On a match, match-list events are triggered with a fixed English
 * message, and Process returns whether a match occurred.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.PlateLists.DB;
using VideoOS.Platform;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    internal sealed class UnlistedMatchRecognitionServices : MatchListRecognitionService
    {
        /// <summary>
        /// Resolved with the en-US culture, so the event text does not follow the current UI
        /// culture.
        /// </summary>
        private static readonly string UnregisteredMessage = ClientStrings.ResourceManager.GetString("UnregisteredPlate", new System.Globalization.CultureInfo("en-US"));
        private readonly IDatabaseLicensePlateLists _databaseLicensePlateLists;

        protected override MatchListItemType MatchListItemType => MatchListItemType.UnlistedMatch;

        public UnlistedMatchRecognitionServices(IDatabaseLicensePlateLists databaseLicensePlateLists, ConcurrentDictionary<Guid, HashSet<Guid>> videoSourceLists, ConcurrentDictionary<Guid, Item> videoSources)
            : base(videoSources, videoSourceLists)
        {
            databaseLicensePlateLists.NullCheck(nameof(databaseLicensePlateLists));
            _databaseLicensePlateLists = databaseLicensePlateLists;
        }

        public override bool Process(DetectedLicensePlate licensePlate)
        {
            var sourceId = licensePlate.VideoSourceId.ObjectId;
            var videoSourceName = GetVideoSourceName(sourceId);

            // Loaded on first use; this class sets the cache only here, and later calls reuse it.
            if (CandidateMatchedPlates == null)
            {
                GetCandidateMatchedPlates();
            }

            var hasMatch = CandidateMatchedPlates.Any()
                && GetVideoSourceMatchedList(sourceId, Constants.UnregisteredPlateId) != VideoSourceMatch.NoMatch;

            if (hasMatch)
            {
                // The first entry's first result is the single lookup result stored by
                // GetCandidateMatchedPlates.
                var matchedPlateResult = CandidateMatchedPlates.First().Value.First();
                TriggerMatchListEvents(matchedPlateResult, UnregisteredMessage, licensePlate, sourceId, Constants.UnregisteredPlateId, videoSourceName);
            }

            return hasMatch;
        }

        protected override Dictionary<string, HashSet<LookupLicensePlateResult>> GroupMatchesByRegistrationNumber(LookupLicensePlateResult[] matches)
        {
            // Registration numbers are ignored: all results go under one key, the string form of
            // the unregistered plate id.
            return new Dictionary<string, HashSet<LookupLicensePlateResult>>
            {
                {
                    Constants.UnregisteredPlateId.ToString(),
                    new HashSet<LookupLicensePlateResult>(matches)
                }
            };
        }

        private void GetCandidateMatchedPlates()
        {
            var handler = new LookupQueryHandler(_databaseLicensePlateLists.DatabaseManager);
            Task<LookupLicensePlateResult> t = handler.GetUnlistedMatchListAsync();
            // Blocks synchronously on the async lookup; a failure surfaces from Wait as an
            // AggregateException.
            t.Wait();
            LookupLicensePlateResult match = t.Result;

            CandidateMatchedPlates = GroupMatchesByRegistrationNumber(new[] { match });
        }
    }
}
