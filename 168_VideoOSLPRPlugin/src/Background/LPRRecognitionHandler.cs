/*
 * Matches license plates reported by the LPR server against the plate lists in the database, and
 * decides per video source which lists a detection should be reported for. SetVideoSourceLists
 * fills the per-source list configuration and the source name map that the first
 * ProcessRecognitionData overload reads. That overload looks up all distinct plate numbers in one
 * query, then for each plate posts an analytics event and the matched list's trigger events to the
 * platform message system. The second overload takes the allowed lists as an argument and only
 * writes the matched lists into each plate's LicensePlateListMatches. Both fall back to the
 * unregistered-plates list when no configured list matched.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using VideoOS.LPR.Common;
using VideoOS.LPR.Common.Config;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Configuration;
using VideoOS.LPR.Plugin.PlateLists;
using VideoOS.LPR.Plugin.PlateLists.DB;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;

namespace VideoOS.LPR.Plugin.Background
{
    public class LPRRecognitionHandler
    {
        /// <summary>
        /// Result of testing one list id against a source's configured lists: ListMatch means
        /// report that list, UnregistredListMatch means the list is not configured but the source
        /// has the unregistered list, NoMatch means neither.
        /// </summary>
        private enum VideoSourceMatch
        {
            ListMatch,
            UnregistredListMatch,
            NoMatch
        }
        // Used to keep track of which lists (or unregistered) should be triggered based on a detected license plate
        private ConcurrentDictionary<Guid, HashSet<Guid>> _videoSourceLists = new ConcurrentDictionary<Guid, HashSet<Guid>>();
        /// <summary>
        /// Maps a video source ObjectId to its Item and is read only by VideoSourceName to put the
        /// source name into events. Unlike _videoSourceLists it is never cleared, so an id keeps
        /// the first Item stored for it.
        /// </summary>
        private ConcurrentDictionary<Guid, Item> _videoSources = new ConcurrentDictionary<Guid, Item>();
        /// <summary>
        /// Serializes SetVideoSourceLists so that one clear and refill cannot interleave with
        /// another; the lookups in the matching methods do not take this lock.
        /// </summary>
        private object _videoSourceLock = new object();

        private GeneralSettingsManager _generalSettingsManager;
        private DBLicensePlateLists _dbLicensePlateLists;
        private LookupQueryHandler _lookupQueryHandler;
        /// <summary>
        /// Resolved once for the type with the en-US culture, so the unregistered event message
        /// does not follow the UI culture; the second ProcessRecognitionData overload uses
        /// Resources.Strings.UnregisteredPlates instead.
        /// </summary>
        private static string _unregistredMessage = ClientResources.ClientStrings.ResourceManager.GetString("UnregisteredPlate", new System.Globalization.CultureInfo("en-US"));

        /// <summary>
        /// Reports the readiness of the database list handler passed to the constructor; this class
        /// keeps no readiness state of its own.
        /// </summary>
        public bool IsInitialized => _dbLicensePlateLists.IsInitialized;

        /// <summary>
        /// Requires the list database handler. The lookup query handler used by the second
        /// ProcessRecognitionData overload is built on the same database manager, and the settings
        /// manager supplies the event expire time span.
        /// </summary>
        public LPRRecognitionHandler(DBLicensePlateLists dbLicensePlateLists)
        {
            if (dbLicensePlateLists == null)
            {
                throw new ArgumentNullException("dbLicensePlateLists");
            }

            _dbLicensePlateLists = dbLicensePlateLists;
            _lookupQueryHandler = new LookupQueryHandler(_dbLicensePlateLists.DatabaseManager);

            _generalSettingsManager = new GeneralSettingsManager();

        }

        /// <summary>
        /// Releases the general settings manager created in the constructor; the first
        /// ProcessRecognitionData overload reads the event expire span from it.
        /// </summary>
        internal void Close()
        {
            _generalSettingsManager.Close();
        }

        /// <summary>
        /// Rebuilds the per-source list configuration from the given items. Each item is cast to
        /// VideoSourceItem and its configured LicensePlateLists are copied into a new set; when two
        /// items share an ObjectId, only the first is kept.
        /// </summary>
        public void SetVideoSourceLists(Collection<Item> videoSourceItems)
        {
            lock (_videoSourceLock)
            {
                // Clearing drops sources that are no longer configured, and sources whose lists
                // changed get their new set on refill.
                _videoSourceLists.Clear();

                foreach (var item in videoSourceItems)
                {
                    var videoSource = item as VideoSourceItem;

                    if (!_videoSourceLists.ContainsKey(videoSource.FQID.ObjectId))
                    {
                        // We always want to trigger a LPR_Event on specific lists and in addition we always want to trigger a LPR_Event on unregistered because of how we take deleting/inactive Lists into account
                        _videoSourceLists.TryAdd(videoSource.FQID.ObjectId, 
                        new HashSet<Guid>(videoSource.Config.LicensePlateLists));
                    }

                    if (!_videoSources.ContainsKey(videoSource.FQID.ObjectId))
                    {
                        _videoSources.TryAdd(videoSource.FQID.ObjectId, item);
                    }
                }
            }
        }

        /// <summary>
        /// Process recognitions from the server and add listids to to the DetectedLicensePlates if there is any matching License Plates
        /// </summary>
        /// <param name="plates">List of recognitions received from the background service</param>
        public void ProcessRecognitionData(DetectedLicensePlate[] plates)
        {
            // An empty batch does nothing, and the database lookup is skipped.
            if (plates.Length > 0)
            {
                // Duplicate numbers in the batch collapse into one set so the database is queried
                // once per distinct plate. For example, three detections of the same plate from
                // two cameras produce one lookup key.
                HashSet<string> plateRegNbrSet = new HashSet<string>();
                foreach (DetectedLicensePlate plate in plates)
                {
                    plateRegNbrSet.Add(plate.LicensePlate.RegistrationNumber.Value);
                }

                // Item1 holds one result per list that contains a plate. Item2 describes the
                // unregistered list, including its trigger events, and may be null.
                var response = _dbLicensePlateLists.LookupLicensePlatesWithUnregisteredPlateList(plateRegNbrSet.ToArray());

                // Convert the db response to a dictionary
                Dictionary<string, HashSet<LookupLicensePlateResult>> lookupDictonary = new Dictionary<string, HashSet<LookupLicensePlateResult>>();
                // Grouping by registration number lets each detection fetch all lists containing
                // its plate with one dictionary lookup; a plate in lists A and B yields a set of
                // two results.
                foreach (LookupLicensePlateResult result in response.Item1)
                {
                    if (!lookupDictonary.ContainsKey(result.RegistrationNumber))
                    {
                        lookupDictonary.Add(result.RegistrationNumber, new HashSet<LookupLicensePlateResult>());
                    }

                    lookupDictonary[result.RegistrationNumber].Add(result);
                }

                var unreg = response.Item2;

                foreach (DetectedLicensePlate plate in plates)
                {
                    // A source missing from _videoSources gets an empty name in its events.
                    string deviceName = VideoSourceName(plate.VideoSourceId.ObjectId);

                    // Plates found in at least one list take this branch; plates in no list fall
                    // through to the unregistered check below.
                    if (lookupDictonary.ContainsKey(plate.LicensePlate.RegistrationNumber.Value))
                    {
                        var eventTriggered = false;
                        var hasMatch = false;
                        var results = lookupDictonary[plate.LicensePlate.RegistrationNumber.Value];

                        foreach (LookupLicensePlateResult result in results)
                        {
                            // Example: a source configured with {A, Unregistered} and a plate in
                            // lists A and B gives ListMatch for A and UnregistredListMatch for B.
                            // Only A fires, and the unregistered event below is suppressed. If the
                            // plate were only in B, hasMatch would be set and the unregistered
                            // event would fire.
                            VideoSourceMatch matchResult = VideoSourceMatchedList(plate.VideoSourceId.ObjectId, result.LicensePlateListId);

                            // Should we trigger this list?
                            if (matchResult == VideoSourceMatch.ListMatch)
                            {
                                // Set the expire timestamp to be <plate timestamp> + expire time in the settings
                                FireLPREvent(plate, result.LicensePlateListId, result.LicensePlateListName, plate.VideoSourceId.ObjectId, deviceName,
                                    plate.Time + _generalSettingsManager.LPREventsExpireTimeSpan);
                                
                                // Each trigger event configured on the matched list is posted once
                                // per matched list, addressed to its FQID with the camera as the
                                // data.
                                FireTriggerEvent(result.LicensePlateListTriggerEvents, plate.CameraId);
                                eventTriggered = true;
                            }
                            else if (matchResult == VideoSourceMatch.UnregistredListMatch)
                            {
                                hasMatch = true;
                            }

                        }
                        // If we don't have a match trigger the Unregistered list if we should according to the configration
                        if (hasMatch && !eventTriggered)
                        {
                            // Set the expire timestamp to be <plate timestamp> + expire time in the settings
                            FireLPREvent(plate, Constants.UnregisteredPlateId, _unregistredMessage, plate.VideoSourceId.ObjectId,
                                deviceName, plate.Time + _generalSettingsManager.LPREventsExpireTimeSpan);

                            // Without unregistered-list data the LPR event is still posted, but no
                            // trigger events follow.
                            if (unreg != null)
                            {
                                FireTriggerEvent(unreg.LicensePlateListTriggerEvents, plate.CameraId);
                            }
                        }
                    }
                    // Do we trigger the Unregistered list for all not matched plates
                    else if (VideoSourceMatchedUnregisteredList(plate.VideoSourceId.ObjectId))
                    {
                        // Set the expire timestamp to be <plate timestamp> + expire time in the settings
                        FireLPREvent(plate, Constants.UnregisteredPlateId, _unregistredMessage, plate.VideoSourceId.ObjectId, 
                            deviceName, plate.Time + _generalSettingsManager.LPREventsExpireTimeSpan);

                        if (unreg != null)
                        {
                            FireTriggerEvent(unreg.LicensePlateListTriggerEvents, plate.CameraId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the allowed lists as an argument instead of reading the per-source configuration,
        /// and fires nothing; it records the matched lists on each plate for the caller. It queries
        /// through the lookup query handler rather than the database list handler. The same
        /// Guid.Empty and UnregisteredPlateId rules apply to licensePlateLists.
        /// </summary>
        public void ProcessRecognitionData(DetectedLicensePlate[] plates, Guid[] licensePlateLists)
        {
            // Null or empty batches leave the plates untouched.
            if (plates != null && plates.Length > 0)
            {
                HashSet<Guid> setOfLicensePlateListGuids = new HashSet<Guid>(licensePlateLists);
                HashSet<string> plateRegNbrSet = new HashSet<string>();
                foreach (DetectedLicensePlate plate in plates)
                {
                    plateRegNbrSet.Add(plate.LicensePlate.RegistrationNumber.Value);
                }

                var response = _lookupQueryHandler.LookupLicensePlates(plateRegNbrSet.ToArray());
                // Convert the db response to a dictionary
                Dictionary<string, HashSet<LookupLicensePlateResult>> lookupDictonary = new Dictionary<string, HashSet<LookupLicensePlateResult>>();
                foreach (LookupLicensePlateResult result in response.Item1)
                {
                    if (!lookupDictonary.ContainsKey(result.RegistrationNumber))
                    {
                        lookupDictonary.Add(result.RegistrationNumber, new HashSet<LookupLicensePlateResult>());
                    }

                    lookupDictonary[result.RegistrationNumber].Add(result);
                }

                var unreg = response.Item2;

                foreach (DetectedLicensePlate plate in plates)
                {
                    // Built fresh per plate, so every plate in the batch gets its
                    // LicensePlateListMatches overwritten, with an empty array when nothing
                    // matched.
                    List<VideoOS.LPR.Common.WCF.DataContracts.LicensePlateList> matchingLists = new List<VideoOS.LPR.Common.WCF.DataContracts.LicensePlateList>();

                    if (lookupDictonary.ContainsKey(plate.LicensePlate.RegistrationNumber.Value))
                    {
                        var eventTriggered = false;
                        var hasMatch = false;

                        foreach (LookupLicensePlateResult result in lookupDictonary[plate.LicensePlate.RegistrationNumber.Value])
                        {
                            // Same decision as the per-source path, e.g. lists {A, Unregistered}
                            // and a plate only in B set hasMatch, which leads to an unregistered
                            // entry below.
                            VideoSourceMatch matchResult = VideoSourceMatchedList(setOfLicensePlateListGuids, result.LicensePlateListId);

                            // Should we trigger this list?
                            if (matchResult == VideoSourceMatch.ListMatch)
                            {

                                matchingLists.Add(
                                new VideoOS.LPR.Common.WCF.DataContracts.LicensePlateList()
                                {
                                    Id = result.LicensePlateListId,
                                    Name = result.LicensePlateListName,
                                    TriggerEvents = result.LicensePlateListTriggerEvents
                                });
                                
                                eventTriggered = true;
                            }
                            else if (matchResult == VideoSourceMatch.UnregistredListMatch)
                            {
                                hasMatch = true;
                            }

                        }
                        // If we don't have a match trigger the Unregistered list if we should according to the configration
                        if (hasMatch && !eventTriggered && unreg != null)
                        {
                            // Unlike the event path, the unregistered entry is added only when
                            // unregistered-list data exists, because its trigger events come from
                            // that data.
                            matchingLists.Add(
                                new VideoOS.LPR.Common.WCF.DataContracts.LicensePlateList()
                                {
                                    Id = Constants.UnregisteredPlateId,
                                    Name = Resources.Strings.UnregisteredPlates,
                                    TriggerEvents = unreg.LicensePlateListTriggerEvents
                                });
                        }
                    }
                    // Do we trigger the Unregistered list for all not matched plates
                    else if (VideoSourceMatchedUnregisteredList(setOfLicensePlateListGuids) && unreg != null)
                    {
                        // Item2 here is the same object as unreg, already checked for null in the
                        // condition.
                        matchingLists.Add(
                        new VideoOS.LPR.Common.WCF.DataContracts.LicensePlateList()
                        {
                            Id = Constants.UnregisteredPlateId,
                            Name = Resources.Strings.UnregisteredPlates,
                            TriggerEvents = response.Item2.LicensePlateListTriggerEvents
                        });
                    }

                    plate.LicensePlateListMatches = matchingLists.ToArray(); 
                    
                }
            }
        }

        // Do we want to trigger an event if a list has a matching plate
        private VideoSourceMatch VideoSourceMatchedList(Guid videoSourceId, Guid listId)
        {

            HashSet<Guid> matchLists = null;

            // A source absent from the configuration never matches, so in the first overload its
            // detections produce no list events.
            if (_videoSourceLists.TryGetValue(videoSourceId, out matchLists))
            {
                return VideoSourceMatchedList(matchLists, listId);
            }

            return VideoSourceMatch.NoMatch;
        }

        /// <summary>
        /// A set holding only Guid.Empty acts as a wildcard that matches every list; Guid.Empty
        /// alongside other ids is treated as an ordinary id. A direct hit on listId wins over the
        /// unregistered fallback. Examples: {Empty} with any list gives ListMatch, {A,
        /// Unregistered} with B gives UnregistredListMatch, and {A} with B gives NoMatch.
        /// </summary>
        private static VideoSourceMatch VideoSourceMatchedList(HashSet<Guid> matchLists, Guid listId)
        {

            if(((matchLists.Count == 1) && matchLists.Contains(Guid.Empty)) || matchLists.Contains(listId))
            {
                return VideoSourceMatch.ListMatch;
            }
            else if (matchLists.Contains(Constants.UnregisteredPlateId))
            {
                return VideoSourceMatch.UnregistredListMatch;
            }

            return VideoSourceMatch.NoMatch;
        }

        private bool VideoSourceMatchedUnregisteredList(Guid videoSourceId)
        {
            HashSet<Guid> matchLists = null;

            if (_videoSourceLists.TryGetValue(videoSourceId, out matchLists))
            {
                return VideoSourceMatchedUnregisteredList(matchLists);
            }

            // An unknown source never gets an unregistered event.
            return false;
        }
        /// <summary>
        /// Returns an empty string for sources that are not in _videoSources.
        /// </summary>
        private string VideoSourceName(Guid videoSourceId)
        {

            Item item = null;
            if (_videoSources.TryGetValue(videoSourceId, out item))
            {
                return item.Name;
            }

            return "";
        }
        /// <summary>
        /// True for the wildcard set {Guid.Empty} or any set containing UnregisteredPlateId, so
        /// wildcard sources also report plates that are in no list.
        /// </summary>
        private static bool VideoSourceMatchedUnregisteredList(HashSet<Guid> matchLists)
        {
            if ((matchLists != null && matchLists.Count == 1 && matchLists.Contains(Guid.Empty)) || matchLists.Contains(Constants.UnregisteredPlateId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the analytics event and posts it to the platform as a new-event command.
        /// </summary>
        private static void FireLPREvent(DetectedLicensePlate detectionInfo, Guid listId, string listName, Guid sourceId, string sourceName, DateTime expireTimestamp)
        {
            AnalyticsEvent e = CreateEvent(detectionInfo, listId, listName, sourceId, sourceName, expireTimestamp);
            EnvironmentManager.Instance.PostMessage(new Message(MessageId.Server.NewEventCommand,e));
        }

        /// <summary>
        /// Posts one trigger command per event FQID, addressed to that event with the camera FQID
        /// as the message data; an empty array posts nothing.
        /// </summary>
        private static void FireTriggerEvent(FQID[] eventFQIDs, FQID cameraFQID)
        {
            foreach (var eventFQID in eventFQIDs)
            {
                EnvironmentManager.Instance.PostMessage(new Message(MessageId.Control.TriggerCommand, cameraFQID), eventFQID, null);
            }
        }


        /// <summary>
        /// Assembles the event from the detection. The header carries the detection time, the list
        /// name as message, a new ID per event and the mapped country code as custom tag. Two rules
        /// identify the list and the video source, and one object carries the plate text, its
        /// confidence and the plate outline.
        /// </summary>
        private static AnalyticsEvent CreateEvent (DetectedLicensePlate detectionInfo, Guid listId, string listName, Guid sourceId, string sourceName, DateTime expireTimestamp)
        {
            AnalyticsEvent lprEvent = new AnalyticsEvent();

            //Header info
            lprEvent.EventHeader = new EventHeader();
            lprEvent.EventHeader.Timestamp = detectionInfo.Time;
            lprEvent.EventHeader.Message = listName;
            lprEvent.EventHeader.ID = Guid.NewGuid();   
            lprEvent.EventHeader.CustomTag = GetMappedCountryCode(detectionInfo.LicensePlate.Country.CountryCode);
            lprEvent.EventHeader.Source = new EventSource();       //(optional)
            lprEvent.EventHeader.Source.Name = detectionInfo.CameraName; //(optional)
            lprEvent.EventHeader.Source.FQID = detectionInfo.CameraId; ///(optional) (tip: if you are creating a plugin for event from a MeltaLio device for examle cameraFQID)
            lprEvent.EventHeader.Type = "LPR Event";                 //(optional) (Any text you want or Keep blank, at aminimum we need Event Name information)


            // MessageId is set by reflection, so the list id is carried only when the EventHeader
            // type exposes that property; when it does not, the step is skipped without error.
            PropertyInfo EventHeaderProperty = lprEvent.EventHeader.GetType().GetProperty("MessageId");

            if (EventHeaderProperty != null)
            {
                EventHeaderProperty.SetValue(lprEvent.EventHeader, listId, null);
            }
            // The expire timestamp, which the caller computes as detection time plus the
            // configured span, is written only when this feature flag is on.
            if (StatusMonitorES.EventExpireFeature)
            {
                SetExpireTimestamp(lprEvent, expireTimestamp);
            }
            //Rule info (Optional, more complex system setup)
            lprEvent.RuleList = new RuleList();     // (Optional, more complex system setup)
            Rule ruleInfo = new Rule();                // (Optional, more complex system setup)
            ruleInfo.ID = listId;                      // (Optional, more complex system setup)
            ruleInfo.Name = listName;                  // (Optional, more complex system setup)
            ruleInfo.Type = "LPR List";                  // (Optional, more complex system setup)
            lprEvent.RuleList.Add(ruleInfo); // (Optional, more complex system setup)

            ruleInfo = new Rule();                     // (Optional, more complex system setup)
            ruleInfo.ID = sourceId;                      // (Optional, more complex system setup)
            ruleInfo.Name = sourceName;                  // (Optional, more complex system setup)
            ruleInfo.Type = "LPR Source";                  // (Optional, more complex system setup)
            lprEvent.RuleList.Add(ruleInfo); // (Optional, more complex system setup)

            lprEvent.ObjectList = new AnalyticsObjectList();         //(optional)
            //Objects

            AnalyticsObject obj = new AnalyticsObject();          //(optional)
            obj.Name = detectionInfo.LicensePlate.RegistrationNumber.Value; //(optional);
            obj.Value = detectionInfo.LicensePlate.RegistrationNumber.Value; //(optional);
            obj.Confidence = (double)detectionInfo.LicensePlate.Confidence.Value; // 0 to 100. (optional);
            obj.Type= "LPR Plate";                    // (optional);
            obj.AlarmTrigger = true;                //(optional);
            obj.Polygon = new TPolygon();           // (Optional, more complex system setup)
            obj.Polygon.Closed = true;              // (Optional, more complex system setup)
            obj.Polygon.Color = new TColor();
            // Red
            obj.Polygon.Color.A = 255;
            obj.Polygon.Color.R = 255;
            obj.Polygon.Color.G = 0;
            obj.Polygon.Color.B = 0;
            // Location may be null, and then the polygon has a colour but no points. Corners are
            // added upper left, upper right, lower right, lower left, so the closed polygon traces
            // the plate outline in order.
            Quadrangle lp = detectionInfo.LicensePlate.Location;
            if (lp != null)
            {
                obj.Polygon.PointList = new PointList();
                obj.Polygon.PointList.Add(new TPoint { X = lp.UpperLeft.X, Y= lp.UpperLeft.Y });
                obj.Polygon.PointList.Add(new TPoint { X = lp.UpperRight.X, Y = lp.UpperRight.Y });
                obj.Polygon.PointList.Add(new TPoint { X = lp.LowerRight.X, Y = lp.LowerRight.Y });
                obj.Polygon.PointList.Add(new TPoint { X = lp.LowerLeft.X, Y = lp.LowerLeft.Y });
            }
            lprEvent.ObjectList.Add(obj);

            return lprEvent;
        }

        private static void SetExpireTimestamp(AnalyticsEvent lprEvent, DateTime expireTimestamp)
        {
            lprEvent.EventHeader.ExpireTimestamp = expireTimestamp;
        }

        /// <summary>
        /// Strips trailing digits before the mapping lookup, e.g. a code "XX12" is looked up as
        /// "XX". If the trimmed code is not mapped, the original code is returned with its digits.
        /// </summary>
        private static string GetMappedCountryCode(string code)
        {
            var newCode = code.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            if (Constants.CountryCodeMapping.ContainsKey(newCode))
            {
                return Constants.CountryCodeMapping[newCode];
            }
            return code;
        }
    }
}
