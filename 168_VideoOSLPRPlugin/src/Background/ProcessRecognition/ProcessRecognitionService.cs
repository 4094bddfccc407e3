/*
 * Runs each detected plate through the exact-plate recognizer and the alias recognizer. Only when
 * neither reports a match does it run the unlisted recognizer. All three are built from the same
 * plate batch, database and source maps, so their database lookups are cached separately per
 * recognizer.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.Utilities.Validation;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    internal sealed class ProcessRecognitionService : IMatchListRecognitionService
    {
        private readonly IEnumerable<IMatchListRecognitionService> _matchListRecognitionServices;
        private readonly IMatchListRecognitionService _unlistedMatchRecognitionServices;

        internal ProcessRecognitionService(IEnumerable<DetectedLicensePlate> detectedLicensePlates,
            IDatabaseLicensePlateLists dbLicensePlateLists,
            ConcurrentDictionary<Guid, HashSet<Guid>> videoSourceLists,
            ConcurrentDictionary<Guid, Item> videoSources) 
        {
            detectedLicensePlates.NullCheck(nameof(detectedLicensePlates));
            dbLicensePlateLists.NullCheck(nameof(dbLicensePlateLists));
            videoSourceLists.NullCheck(nameof(videoSourceLists));
            videoSources.NullCheck(nameof(videoSources));

            _matchListRecognitionServices = new List<IMatchListRecognitionService>
            {
                new LicensePlateMatchRecognitionService(detectedLicensePlates, dbLicensePlateLists, 
                    videoSourceLists, videoSources),
                new AliasMatchRecognitionService(detectedLicensePlates, dbLicensePlateLists, 
                    videoSourceLists, videoSources)
            };

            _unlistedMatchRecognitionServices = new UnlistedMatchRecognitionServices(dbLicensePlateLists,
                videoSourceLists, videoSources);
        }

        public bool Process(DetectedLicensePlate licensePlate)
        {
            bool success = false;

            foreach(var matchListRecognitionSerivce in _matchListRecognitionServices)
            {
                // The non-short-circuit `|` makes the alias recognizer run even after an exact
                // match, so a plate on both kinds of lists fires events for each.
                success = matchListRecognitionSerivce.Process(licensePlate) | success;
            }

            // Do unlisted match if did not find a match
            if(!success)
            {
                // The unlisted recognizer's result becomes the return value, so false means no
                // list of any kind matched.
                success = _unlistedMatchRecognitionServices.Process(licensePlate);
            }

            return success;
        }
    }
}
