/*
 * Builds the timeline's rows (sequence sources) for cameras, standalone audio devices and DRARIVEL
 * platform sources, and picks the retriever that later fills each row with data. The public entry
 * points check TimelineFactory.MockLevel to choose between a layout read from the server
 * configuration and a mocked layout. The Get*Retriever helpers then choose empty, mock or real
 * retrievers. Real sequence and bookmark retrievers are cached per server id in static
 * dictionaries shared by every caller. A cached retriever is reused until it reports IsShutdown,
 * and ShutDownRetrievers disposes and forgets all cached ones. The camera and audio methods are
 * iterators, so configuration lookups and retriever creation run only when the caller enumerates
 * the result.
 */
extern alias Integration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.TimelineControl;
using VideoOS.RemoteClient.Common.API;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.Timeline.SequenceRetriever;
using VideoOS.UI.Common.WPF.Timeline;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using CommandApiIDs = Integration::VideoOS.Common.Integration.CommandApiIDs;

namespace VideoOS.RemoteClient.Application.UI.Timeline
{
    /// <summary>
    /// Holds process-wide static state: the two per-server retriever caches, the lazily created
    /// shared mock and empty retrievers, and the data-fetching switch.
    /// </summary>
    internal static class SequenceSourceFactory
    {
        /// <summary>
        /// The identifier that this playback should lookup for bookmarks.
        /// </summary>
        public static readonly Guid BookmarkGuid = new Guid("{FC24A51D-5229-4ACC-97A6-5FE980B45F48}");

        /// <summary>
        /// The identifier that should be used when retrieving data shown by another plugin solution.
        /// </summary>
        public static readonly Guid DrarivelGuid = new Guid("{505896B1-424B-4F4D-B955-3FA276F13310}");

        /// <summary>
        /// The mock identifier that should be used when retrieving recordings from mocked data.
        /// </summary>
        public static readonly Guid MockGuidRecording = new Guid("{45C1B0B7-B9D5-439C-9A99-FEF604B62758}");
        /// <summary>
        /// The mock identifier that should be used when retrieving motion from mocked data.
        /// </summary>
        public static readonly Guid MockGuidMotion = new Guid("{5BFB2BD1-3F04-4E3D-A7A9-BBBBB872CA09}");
        /// <summary>
        /// The mock identifier that should be used when retrieving outgoing audio from mocked data.
        /// </summary>
        public static readonly Guid MockGuidOutgoingAudio = new Guid("{03770E9C-3633-4AB4-AD9A-78997FA6D129}");
        /// <summary>
        /// The mock identifier that should be used when retrieving incoming audio from mocked data.
        /// </summary>
        public static readonly Guid MockGuidIncomingAudio = new Guid("{39CE1458-94EF-4CAE-AC83-58F5D165873D}");
        /// <summary>
        /// The mock identifier that should be used when retrieving bookmarks from mocked data.
        /// </summary>
        public static readonly Guid MockGuidBookmark = new Guid("{8E09EAD1-F3F8-48C7-923B-527ADFEEDCF7}");
        /// <summary>
        /// The mock identifier that should be used when retrieving drarivel sources from mocked data.
        /// </summary>
        public static readonly Guid MockGuidDrarivel = new Guid("{ED155477-3041-4221-B825-76E08D9B713D}");

        // Map a server id to a specific Bookmark Retriever
        private static IDictionary<Guid, BookmarkRetriever> _bookmarkRetrievers = new Dictionary<Guid, BookmarkRetriever>();

        // Map a server id to a specific Sequence Query Retriever
        private static IDictionary<Guid, SequenceApiRetriever> _sequenceSourceApiRetrievers = new Dictionary<Guid, SequenceApiRetriever>();

        // One single Mock query retriever for all mocked source
        private static ISequenceRetriever _mockRetriever;

        // One single Empty query retriever for all sources
        private static ISequenceRetriever _emptyRetriever;

        /// <summary>
        /// Captured once, when the class is first initialized. It is checked before the mock level
        /// in every Get*Retriever method, so when it is true every row gets the shared empty
        /// retriever, even with RealData.
        /// </summary>
        private static bool _disableDataFetchingCompletely = ClientApplicationConfiguration.Timeline_DisableDataFetchingCompletely;

        #region Camera source
        /// <summary>
        /// The returned sequence is lazy, because both branches return iterators. Nothing is looked
        /// up until the caller enumerates it, and each enumeration repeats the lookups and builds
        /// new source objects.
        /// </summary>
        internal static IEnumerable<ISequenceSource> CreateSequenceSourceFromCamera(IControllerManager controllerManager, Guid cameraId, bool includeMotion, bool includeIncomingAudio, bool includeOutgoingAudio, bool includeBookmarks, bool includeUnknownRetrivals, bool includeInProgressRetrivals)
        {
            // Partial mock (MockServerData) still builds the real source list from the server configuration. Only
            // the retriever choice then differs, because the Get*Retriever methods hand out real
            // retrievers only when mocking is Disabled (RealData). So Partial means real layout with mock or
            // empty data.
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData || TimelineFactory.MockLevel == TimelineMockLevel.MockServerData)
                return CreateRealSequenceSourceFromCamera(controllerManager, cameraId, includeMotion, includeIncomingAudio, includeOutgoingAudio, includeBookmarks, includeUnknownRetrivals, includeInProgressRetrivals);
            return CreateMockSequenceSourceFromCamera(controllerManager, cameraId, includeMotion, includeIncomingAudio, includeOutgoingAudio, includeBookmarks);
        }

        /// <summary>
        /// An unknown camera id yields an empty sequence. The rows come out in this order:
        /// recording, optional motion, mapped audio devices, the optional retrieval rows, and last
        /// the optional bookmark row.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateRealSequenceSourceFromCamera(
            IControllerManager controllerManager, 
            Guid cameraSourceId, 
            bool includeMotion, 
            bool includeIncomingAudio,
            bool includeOutgoingAudio, 
            bool includeBookmarks,
            bool includeUnknownRetrivals,
            bool includeInProgressRetrivals)
        {
            // Every row of this camera shares this one object as its SourceGroup. Only its
            // identity matters, so two calls for the same camera produce two separate groups.
            var group = new object();
            var camera = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraSourceId);
            if (camera != null)
            {
                var sequenceSourcesCorporate = CreateRealSequenceSourceFromCameraCorporate(
                    controllerManager, 
                    cameraSourceId, 
                    includeMotion, 
                    includeIncomingAudio, 
                    includeOutgoingAudio, 
                    includeUnknownRetrivals,
                    includeInProgressRetrivals,
                    group, 
                    camera);

                // The corporate rows are passed through first, so the bookmark row, when present,
                // is always last.
                foreach (var source in sequenceSourcesCorporate)
                {
                    yield return source;
                }

                if (includeBookmarks)
                {
                    var serverOptions = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerOptions(camera.ServerId);
                    // A bookmark row needs both the server option and the user's bookmark view
                    // access on this camera. If either is off, no bookmark row is yielded.
                    if (serverOptions.Bookmark && camera.CameraAccess.BookmarkView)
                    {
                        var bookmarkRetriever = GetBookmarkRetriever(controllerManager, camera.ServerId);
                        // The bookmark row uses the camera's name and device id with BookmarkGuid
                        // as its information id. Its data comes from the bookmark retriever of the
                        // camera's server, not from the sequence API retriever.
                        yield return CreateSequenceSource(camera.Name, VisualAppearance.Marker, group, camera.DeviceId, BookmarkGuid, bookmarkRetriever);
                    }
                }
            }
        }

        #endregion

        #region Audio source

        /// <summary>
        /// Lazy in the same way as the camera entry point. The real path is used for RealData and
        /// MockServerData, and any other mock level gets the mock layout.
        /// </summary>
        internal static IEnumerable<ISequenceSource> CreateSequenceSourceFromAudio(IControllerManager controllerManager, Guid deviceId, bool includeIncomingAudio, bool includeOutgoingAudio)
        {
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData || TimelineFactory.MockLevel == TimelineMockLevel.MockServerData)
                return CreateRealSequenceSourceFromAudio(controllerManager, deviceId, includeIncomingAudio, includeOutgoingAudio);
            return CreateMockSequenceSourceFromAudio(controllerManager, deviceId, includeIncomingAudio, includeOutgoingAudio);
        }

        /// <summary>
        /// Yields nothing when the device id is unknown, and at most one row otherwise, since the
        /// corporate helper yields zero or one source.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateRealSequenceSourceFromAudio(IControllerManager controllerManager, Guid deviceSourceId, bool includeIncomingAudio, bool includeOutgoingAudio)
        {
            var group = new object();
            var device = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceSourceId);
            if (device != null)
            {
                var sequenceSourcesCorporate = CreateRealSequenceSourceFromAudioCorporate(controllerManager, includeIncomingAudio, includeOutgoingAudio, group, device);

                foreach (var source in sequenceSourcesCorporate)
                {
                    yield return source;
                }
            }
        }

        #endregion

        #region Drarivel source

        /// <summary>
        /// Unlike cameras and audio, a DRARIVEL source is built immediately and has no group, so it
        /// stands alone on the timeline.
        /// </summary>
        internal static ISequenceSource CreateSequenceSourceFromDrarivel(IControllerManager controllerManager, TimelineSequenceSource platformSequenceSource)
        {
            // Unlike the camera and audio entry points, this one returns a single source at once.
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData || TimelineFactory.MockLevel == TimelineMockLevel.MockServerData)
                return CreateRealSequenceSourceFromDrarivel(platformSequenceSource);
            return CreateMockSequenceSourceFromDrarivel(platformSequenceSource);
        }

        /// <summary>
        /// Ribbon sources become filled custom data lines, and every other source type becomes a
        /// custom data marker. The title is used both as Name and, through GetDisplayName, as the
        /// legend text.
        /// </summary>
        private static ISequenceSource CreateRealSequenceSourceFromDrarivel(TimelineSequenceSource platformSequenceSource)
        {
            var retriever = GetDrarivelRetriever(platformSequenceSource);
            var source = CreateSequenceSource(
                platformSequenceSource.Title,
                platformSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Ribbon
                    ? VisualAppearance.FillCustomDataLine
                    : VisualAppearance.CustomDataMarker,
                null,
                platformSequenceSource.Id,
                DrarivelGuid,
                retriever);
            if (platformSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Ribbon)
            {
                // A ribbon row is painted with the brush supplied by the platform source.
                source.CustomDataBrush = platformSequenceSource.RibbonContentColorBrush;
            }
            else if (platformSequenceSource.MarkerIconSource != null)
            {
                // A marker row uses its icon image, drawn once (no tiling), scaled uniformly and
                // aligned to the top. A marker with no icon keeps whatever CustomDataBrush
                // SequenceSource starts with.
                source.CustomDataBrush = new ImageBrush(platformSequenceSource.MarkerIconSource)
                {
                    AlignmentY = AlignmentY.Top,
                    TileMode = TileMode.None,
                    Stretch = Stretch.Uniform
                };
            }
            // Only a real DrarivelDataRetriever gets a back reference to its source. The empty and mock
            // retrievers returned by GetDrarivelRetriever are shared and are left untouched.
            var drarivelDataRetriever = retriever as DrarivelDataRetriever;
            if (drarivelDataRetriever != null)
                drarivelDataRetriever.Source = source;
            return source;
        }
        #endregion

        /// <summary>
        /// All rows for the camera share one retriever from the camera's server, obtained on the
        /// first MoveNext. Rows differ only by appearance and by the sequence type guid used as
        /// information id, for example recording versus motion for the same camera device id.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateRealSequenceSourceFromCameraCorporate(
            IControllerManager controllerManager, 
            Guid cameraSourceId, 
            bool includeMotion,
            bool includeIncomingAudio, 
            bool includeOutgoingAudio, 
            bool includeUnknownRetrivals,
            bool includeInProgressRetrivals,
            object group, 
            Camera camera)
        {

            var sequenceApiRetriever = GetSequenceApiRetriever(controllerManager, camera.ServerId);
            // The recording row is always yielded, whatever the include flags say.
            yield return CreateSequenceSource(camera.Name, VisualAppearance.FillTopLineLowZOrder, group, camera.DeviceId, CommandApiIDs.SequenceTypeGuids.RecordingSequence, sequenceApiRetriever);

            if (includeMotion)
            {
                yield return CreateSequenceSource(camera.Name, VisualAppearance.FillTopLineHighZOrder, group, camera.DeviceId, CommandApiIDs.SequenceTypeGuids.MotionSequence, sequenceApiRetriever);
            }

            // Audio rows come from device mappings, not from the camera itself. Each mapping that
            // has the camera on either side contributes the device on the other side.
            if (includeIncomingAudio || includeOutgoingAudio)
            {
                // Every mapping that matches yields its own row, so two matching mappings to
                // microphones give two incoming audio rows.
                foreach (var dm in camera.ServerConfig.AllDeviceMappings)
                {
                    Device device = null;
                    if (dm.DeviceA.DeviceId == cameraSourceId)
                    {
                        // The camera is DeviceA here, so the linked device is DeviceB. The next
                        // branch handles the reverse direction.
                        device = dm.DeviceB;
                    }
                    else if (dm.DeviceB.DeviceId == cameraSourceId)
                    {
                        device = dm.DeviceA;
                    }
                    if (device != null)
                    {
                        var speaker = device as Speaker;
                        var mic = device as Microphone;
                        // A mapped device that is neither a speaker nor a microphone, or whose
                        // kind was not requested, is skipped.
                        if ((speaker != null && includeOutgoingAudio) || 
                            (mic != null && includeIncomingAudio))
                        {
                            // Marker (the bookmark row) is only a placeholder value here. The condition above
                            // guarantees the device is a microphone or a speaker, so it is always
                            // replaced before use.
                            var appearance = VisualAppearance.Marker;
                            if (mic != null)
                            {
                                appearance = VisualAppearance.FillBottomLineLowZOrder;
                            }
                            else if (speaker != null)
                            {
                                appearance = VisualAppearance.FillBottomLineHighZOrder;
                            }
                            // Audio rows carry the audio device's own name and id but use the
                            // camera server's retriever, fetched above, with the recording
                            // sequence type.
                            yield return CreateSequenceSource(device.Name, appearance, group, device.DeviceId, CommandApiIDs.SequenceTypeGuids.RecordingSequence, sequenceApiRetriever);
                        }
                    }
                }
            }

            // The two retrieval rows reuse the camera's id and name. They are told apart only by
            // their sequence type guid and appearance.
            if (includeUnknownRetrivals)
                yield return CreateSequenceSource(camera.Name, VisualAppearance.FillExtraZOrder1, group, camera.DeviceId, CommandApiIDs.SequenceTypeGuids.CompletedRetrieval, sequenceApiRetriever);

            if (includeInProgressRetrivals)
                yield return CreateSequenceSource(camera.Name, VisualAppearance.FillExtraZOrder2, group, camera.DeviceId, CommandApiIDs.SequenceTypeGuids.InProgressRetrieval, sequenceApiRetriever);
        }

        /// <summary>
        /// Produces the single row for a standalone audio device. A microphone maps to incoming
        /// audio (low z-order) and a speaker to outgoing audio (high z-order), each only when its
        /// flag is set.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateRealSequenceSourceFromAudioCorporate(IControllerManager controllerManager, bool includeIncomingAudio, bool includeOutgoingAudio, object group, Device device)
        {
            // Marker (the bookmark row) acts as the "nothing to show" value. It stays set when the device is
            // neither a wanted microphone nor a wanted speaker, and then no source is yielded.
            var appearance = VisualAppearance.Marker;
            if (device is Microphone && includeIncomingAudio)
            {
                appearance = VisualAppearance.FillBottomLineLowZOrder;
            }
            else if (device is Speaker && includeOutgoingAudio)
            {
                appearance = VisualAppearance.FillBottomLineHighZOrder;
            }

            if (appearance != VisualAppearance.Marker)
            {
                // The retriever is requested only when a row will actually be yielded, and it
                // comes from the device's own server.
                var sequenceApiRetriever = GetSequenceApiRetriever(controllerManager, device.ServerId);
                yield return CreateSequenceSource(device.Name, appearance, group, device.DeviceId, CommandApiIDs.SequenceTypeGuids.RecordingSequence, sequenceApiRetriever);
            }
        }

        /// <summary>
        /// Unlike the real path, this still yields rows when the camera is unknown; the group label
        /// then reads "unknown". Every row uses the camera id as its source id and a distinct mock
        /// guid as its information id, all served by the one shared mock retriever.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateMockSequenceSourceFromCamera(IControllerManager controllerManager, Guid cameraId, bool includeMotion, bool includeIncomingAudio, bool includeOutgoingAudio, bool includeBookmarks)
        {
            var camera = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            var groupName = "unknown";
            if (camera != null)
            {
                // For a camera named "Lobby", the recording row is named "Recording (Group
                // :Lobby)".
                groupName = "Group :" + camera.Name;
            }
            var group = new object();
            var retriever = GetMockRetriever();
            yield return CreateSequenceSource("Recording (" + groupName + ")", VisualAppearance.FillTopLineLowZOrder, group, cameraId, MockGuidRecording, retriever);
            
            if (includeMotion)
            {
                yield return CreateSequenceSource("Motion (" + groupName + ")", VisualAppearance.FillTopLineHighZOrder, group, cameraId, MockGuidMotion, retriever);
            }

            if (includeOutgoingAudio)
            {
                yield return CreateSequenceSource("Outgoing audio (" + groupName + ")", VisualAppearance.FillBottomLineLowZOrder, group, cameraId, MockGuidOutgoingAudio, retriever);
            }

            if (includeIncomingAudio)
            {
                yield return CreateSequenceSource("Incoming audio (" + groupName + ")", VisualAppearance.FillBottomLineHighZOrder, group, cameraId, MockGuidIncomingAudio, retriever);
            }

            if (includeBookmarks)
            {
                yield return CreateSequenceSource("Bookmark (" + groupName + ")", VisualAppearance.Marker, group, cameraId, MockGuidBookmark, retriever);
            }
        }

        /// <summary>
        /// The id is looked up among cameras. When no camera has this id, the label falls back to
        /// "unknown", but the requested rows are still yielded.
        /// </summary>
        private static IEnumerable<ISequenceSource> CreateMockSequenceSourceFromAudio(IControllerManager controllerManager, Guid cameraId, bool includeIncomingAudio, bool includeOutgoingAudio)
        {
            var camera = controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            var groupName = "unknown";
            if (camera != null)
            {
                groupName = "Group :" + camera.Name;
            }
            var group = new object();
            var retriever = GetMockRetriever();
            if (includeOutgoingAudio)
            {
                yield return CreateSequenceSource("Outgoing audio (" + groupName + ")", VisualAppearance.FillBottomLineLowZOrder, group, cameraId, MockGuidOutgoingAudio, retriever);
            }

            if (includeIncomingAudio)
            {
                yield return CreateSequenceSource("Incoming audio (" + groupName + ")", VisualAppearance.FillBottomLineHighZOrder, group, cameraId, MockGuidIncomingAudio, retriever);
            }
        }

        /// <summary>
        /// Same appearance choice as the real DRARIVEL path, but with MockGuidDrarivel as
        /// information id. No brush is set and no back reference is wired, because the retriever
        /// here can only be the shared mock or empty one.
        /// </summary>
        private static ISequenceSource CreateMockSequenceSourceFromDrarivel(TimelineSequenceSource platformSequenceSource)
        {
            var retriever = GetDrarivelRetriever(platformSequenceSource);
            var source = CreateSequenceSource(
                platformSequenceSource.Title,
                platformSequenceSource.SourceType == TimelineSequenceSource.TimelineSequenceSourceType.Ribbon
                    ? VisualAppearance.FillCustomDataLine
                    : VisualAppearance.CustomDataMarker,
                null,
                platformSequenceSource.Id,
                MockGuidDrarivel,
                retriever);
            return source;
        }

        /// <summary>
        /// Used by every row builder. The legend text is derived from the appearance, so the
        /// caller's name reaches DisplayName only for the two custom data appearances.
        /// </summary>
        private static SequenceSource CreateSequenceSource(string name, VisualAppearance visualAppearance, object group, Guid sourceId, Guid informationId, ISequenceRetriever retriever)
        {
            var source = new SequenceSource
            {
                SourceId = sourceId,
                InformationId = informationId,
                Name = name,
                VisualAppearance = visualAppearance,
                SourceGroup = group,
                SequenceRetriever = retriever,
                DisplayName = GetDisplayName(visualAppearance, name),
            };
            return source;
        }

        /// <summary>
        /// Maps each appearance to a localized legend string. For example, a recording row for
        /// camera "Lobby" (FillTopLineLowZOrder) shows the recordings legend, while Name keeps
        /// "Lobby". Custom data appearances show the given name, and any appearance not listed
        /// gives an empty string.
        /// </summary>
        private static string GetDisplayName(VisualAppearance visualAppearance, string customDataName)
        {
            switch (visualAppearance)
            {
                case VisualAppearance.FillTopLineHighZOrder:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendRecordingsWithMotion;
                case VisualAppearance.FillTopLineLowZOrder:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendRecordings;
                case VisualAppearance.FillBottomLineHighZOrder:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendOutgoingAudio;
                case VisualAppearance.FillBottomLineLowZOrder:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendIncomingAudio;
                case VisualAppearance.FillCustomDataLine:
                    return customDataName;
                case VisualAppearance.FillExtraZOrder1:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendUnknown;
                case VisualAppearance.FillExtraZOrder2:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendDataRequested;
                case VisualAppearance.Marker:
                    return VideoOS.RemoteClient.Application.UI.Timeline.resources.Strings.TimelineLegendBookmark;
                case VisualAppearance.CustomDataMarker:
                    return customDataName;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Decision order: the disable switch first, then RealData gets the cached real retriever
        /// for the server, and anything else (such as MockServerData) gets the shared mock. The
        /// server id is ignored unless real data is used.
        /// </summary>
        private static ISequenceRetriever GetSequenceApiRetriever(IControllerManager controllerManager, Guid serverId)
        {
            if (_disableDataFetchingCompletely)
                return GetEmptyRetriever();
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData)
                return GetRealSequenceApiRetriever(controllerManager, serverId);
            return GetMockRetriever();
        }

        /// <summary>
        /// Same decision order as GetSequenceApiRetriever, but backed by the bookmark retriever
        /// cache.
        /// </summary>
        private static ISequenceRetriever GetBookmarkRetriever(IControllerManager controllerManager, Guid serverId)
        {
            if (_disableDataFetchingCompletely)
                return GetEmptyRetriever();
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData)
                return GetRealBookmarkRetriever(controllerManager, serverId);
            return GetMockRetriever();
        }

        /// <summary>
        /// A real DRARIVEL retriever is not cached. Each call creates a new one bound to the given
        /// platform source.
        /// </summary>
        private static ISequenceRetriever GetDrarivelRetriever(TimelineSequenceSource platformSequenceSource)
        {
            if (_disableDataFetchingCompletely)
                return GetEmptyRetriever();
            // Only under RealData is a new retriever made, bound to this platform source. The
            // caller then wires its Source back reference.
            if (TimelineFactory.MockLevel == TimelineMockLevel.RealData)
            {
                return new DrarivelDataRetriever(platformSequenceSource);
            }
            return GetMockRetriever();
        }

        /// <summary>
        /// Lazily created once and then shared by every row that gets it. It is never placed in the
        /// caches that ShutDownRetrievers clears.
        /// </summary>
        private static ISequenceRetriever GetEmptyRetriever()
        {
            if (_emptyRetriever == null)
                _emptyRetriever = new EmptySequenceRetriever();
            return _emptyRetriever;
        }

        /// <summary>
        /// Answers each query immediately by raising SequencesRetrieved on the calling thread,
        /// without any data fetch. IsShutdown is never assigned, so it stays false, and Dispose
        /// does nothing.
        /// </summary>
        private class EmptySequenceRetriever : ISequenceRetriever
        {
            public event EventHandler<SequencesEventArgs> SequencesRetrieved;

            public bool IsShutdown { get; }

            public void GetSequences(IEnumerable<SourceQuery> queries)
            {
                // Produces one SourceQueryResult per query, built from the query alone. The
                // projection is deferred until the handler enumerates it, and with no subscriber
                // the call does nothing.
                SequencesRetrieved?.Invoke(this, new SequencesEventArgs(queries.Select(x => new SourceQueryResult(x))));
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// The first call asks TimelineFactory for a dummy retriever, and every later call returns
        /// that same instance to all mocked rows.
        /// </summary>
        private static ISequenceRetriever GetMockRetriever()
        {
            if (_mockRetriever == null)
                _mockRetriever = TimelineFactory.GetDummySequenceRetriever();
            return _mockRetriever;
        }

        /// <summary>
        /// For server S, the first call creates and caches a retriever, and later calls return that
        /// same one. Once it reports IsShutdown, the entry is removed and a fresh retriever is
        /// created and cached in its place.
        /// </summary>
        private static ISequenceRetriever GetRealSequenceApiRetriever(IControllerManager controllerManager, Guid serverId)
        {
            var createRetriever = false;
            if (_sequenceSourceApiRetrievers.TryGetValue(serverId, out var retriever))
            {
                if (retriever.IsShutdown)
                {
                    createRetriever = true;
                    _sequenceSourceApiRetrievers.Remove(serverId);
                }
            }
            else
            {
                createRetriever = true;
            }

            if (createRetriever)
            {
                retriever = new SequenceApiRetriever(controllerManager, serverId);
                // Add is safe from a duplicate key here because the key was either absent or
                // removed just above.
                _sequenceSourceApiRetrievers.Add(serverId, retriever);
            }

            return retriever;
        }

        /// <summary>
        /// Same reuse-or-replace rule as GetRealSequenceApiRetriever, applied to the per-server
        /// bookmark cache.
        /// </summary>
        private static ISequenceRetriever GetRealBookmarkRetriever(IControllerManager controllerManager, Guid serverId)
        {
            var createRetriever = false;
            if (_bookmarkRetrievers.TryGetValue(serverId, out var retriever))
            {
                if (retriever.IsShutdown)
                {
                    createRetriever = true;
                    _bookmarkRetrievers.Remove(serverId);
                }
            }
            else
            {
                createRetriever = true;
            }

            if (createRetriever)
            {
                retriever = new BookmarkRetriever(controllerManager, serverId);
                _bookmarkRetrievers.Add(serverId, retriever);
            }

            return retriever;
        }
        #region Shut down

        /// <summary>
        /// Sources built earlier still hold references to the retrievers disposed here. Once the
        /// caches are emptied, the next real request for any server creates a new retriever.
        /// </summary>
        internal static void ShutDownRetrievers()
        {
            // Flattens both caches into one sequence so every cached real retriever is disposed.
            // The shared mock and empty retrievers and per-source DRARIVEL retrievers are not held in
            // these caches and are not touched.
            IEnumerable<SequenceRetrieverBase> retrievers = from retrieverGroup in new IEnumerable<SequenceRetrieverBase>[] { _bookmarkRetrievers.Values, _sequenceSourceApiRetrievers.Values } from r in retrieverGroup select r;

            foreach (var retriever in retrievers)
            {
                retriever.Dispose();
            }

            // The caches are cleared only after every cached retriever has been disposed.
            _bookmarkRetrievers.Clear();
            _sequenceSourceApiRetrievers.Clear();
        }
        #endregion
    }
}
