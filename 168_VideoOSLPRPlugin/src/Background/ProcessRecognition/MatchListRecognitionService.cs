/*
 * Shared base for list recognizers. Subclasses fill `CandidateMatchedPlates` on first use, ask
 * `GetVideoSourceMatchedList` whether the plate's video source watches a candidate's list, and
 * call `TriggerMatchListEvents` for each list that passes. That call posts an analytics event
 * built with the subclass's item type and expiring after the configured span, then posts a trigger
 * command for each of the list's trigger events. The two maps are supplied and held by reference;
 * the settings manager and event builder are created per instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Configuration;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.Platform.Data;
using VideoOS.Utilities.Validation;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Background.ProcessRecognition
{
    internal abstract class MatchListRecognitionService : IMatchListRecognitionService
    {
        /// <summary>
        /// Null until a subclass's first lookup; null means "not loaded yet", and the cache lives
        /// only as long as this instance.
        /// </summary>
        protected Dictionary<string, HashSet<LookupLicensePlateResult>> CandidateMatchedPlates = null;
        private readonly ConcurrentDictionary<Guid, Item> _videoSources;
        /// <summary>
        /// Maps a video source id to the list ids it watches; a set holding only `Guid.Empty` means
        /// the source watches every list.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, HashSet<Guid>> _videoSourceLists;
        private readonly GeneralSettingsManager _generalSettingsManager;
        private readonly ILPRAnalyticsEventBuilder _eventBuilder;

        protected abstract MatchListItemType MatchListItemType { get; }

        public abstract bool Process(DetectedLicensePlate licensePlate);
        protected abstract Dictionary<string, HashSet<LookupLicensePlateResult>> GroupMatchesByRegistrationNumber(LookupLicensePlateResult[] matches);

        protected MatchListRecognitionService(ConcurrentDictionary<Guid, Item> videoSources, ConcurrentDictionary<Guid, HashSet<Guid>> videoSourceLists)
        {
            videoSources.NullCheck(nameof(videoSources));
            videoSourceLists.NullCheck(nameof(videoSourceLists));

            _videoSources = videoSources;
            _videoSourceLists = videoSourceLists;
            _generalSettingsManager = new GeneralSettingsManager();
            _eventBuilder = new LPRAnalyticsEventBuilder();
        }

        /// <summary>
        /// An unknown source yields an empty name, and the event is still posted with that name.
        /// </summary>
        protected string GetVideoSourceName(Guid videoSourceId)
        {
            Item videoSource;

            if(_videoSources.TryGetValue(videoSourceId, out videoSource))
            {
                return videoSource.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// A source with no entry in the map never matches any list.
        /// </summary>
        protected VideoSourceMatch GetVideoSourceMatchedList(Guid videoSourceId, Guid listId)
        {
            HashSet<Guid> matchLists;

            if (_videoSourceLists.TryGetValue(videoSourceId, out matchLists))
            {
                return GetVideoSourceMatchedList(matchLists, listId);
            }

            return VideoSourceMatch.NoMatch;
        }

        protected void TriggerMatchListEvents(LookupLicensePlateResult list, string licensePlateMatchListName, DetectedLicensePlate plate, Guid videoSourceId, Guid listId, string videoSourceName)
        {
            // The expire time is the detection time plus the configured span; a detection at
            // 10:00:00 with a 5-minute span expires at 10:05:00. The event is posted before the
            // null check, so a null result still produces an event but no triggers.
            FireLPREvent(plate, listId, licensePlateMatchListName, videoSourceId, videoSourceName, plate.Time + _generalSettingsManager.LPREventsExpireTimeSpan);

            // Check to fire trigger
            if (list == null)
            {
                return;
            }

            // Trigger action
            FireTriggerEvent(list.LicensePlateListTriggerEvents, plate.CameraId);
        }

        /// <summary>
        /// `Guid.Empty` means "all lists" only when it is the sole entry. For example, {Empty}
        /// matches any list, while {Empty, X} matches only X.
        /// </summary>
        private VideoSourceMatch GetVideoSourceMatchedList(HashSet<Guid> matchLists, Guid listId)
        {
            // Check if a match is possible - all lists or specific list
            if ((matchLists.Count == 1 && matchLists.Contains(Guid.Empty)) ||
                    matchLists.Contains(listId))
            {
                return VideoSourceMatch.ListMatch;
            }
            else
            {
                return VideoSourceMatch.NoMatch;
            }
        }

        private void FireLPREvent(DetectedLicensePlate detectionInfo, Guid listId, string listName, Guid sourceId,
            string sourceName, DateTime expireTimestamp)
        {
            // The subclass's `MatchListItemType` reaches the plate object's JSON data through the
            // builder.
            var analyticsEvent = _eventBuilder.CreateEvent(detectionInfo, listId, MatchListItemType, listName, sourceId, sourceName, expireTimestamp);
            EnvironmentManager.Instance.PostMessage(
                new VideoOS.Platform.Messaging.Message("Server.NewEventCommand", analyticsEvent)
            );
        }

        /// <summary>
        /// Posts one `TriggerCommand` addressed to each event FQID, carrying the camera FQID as
        /// data; an empty array posts nothing.
        /// </summary>
        private static void FireTriggerEvent(FQID[] eventFQIDs, FQID cameraFQID)
        {
            // Single send
            foreach (var eventFQID in eventFQIDs)
            {
                EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(VideoOS.Platform.Messaging.MessageId.Control.TriggerCommand, cameraFQID),
                eventFQID, null);
            }
        }
    }
}
