/*
 * Registers the incident management plugin with the VideoOS platform. Init checks the license and,
 * in the Smart Client, a read permission, then fills the sub-plugin and node lists that the
 * overridden properties hand to the platform, according to whether it runs in the Smart Client,
 * Administration or a Service. It installs factories that build a data-access object for the
 * current ActiveUser and, in the Smart Client, the actions that start, stop and save a live
 * incident. While an incident is live, a static, locked tracker records start/stop intervals per
 * camera, which later become incident sequences. Static state reports changes through
 * StaticPropertyChanged, and Close resets it so that Init can run again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using VideoOS.IM.Common.Dto.DtoModels.Abstractions.Common;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.DraftSequence;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.Incident;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.IncidentSequence;
using VideoOS.IM.Common.Dto.DtoModels.Implementations.User;
using VideoOS.IM.Common.Dto.DtoModels.Interfaces.User;
using VideoOS.IM.Common.Dto.DtoRequestObjectModels.Paging;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.DraftSequence;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.Incident;
using VideoOS.IM.Common.Dto.DtoResponseObjectModels.IncidentSequence;
using VideoOS.IM.Common.GlobalDefinitions.Enums.Filtering;
using VideoOS.IM.Common.GlobalDefinitions.Telemetry;
using VideoOS.IM.Common.GlobalDefinitions.Utilities;
using VideoOS.IM.Common.Service.Abstractions;
using VideoOS.IM.Common.Service.Interfaces.Common;
using VideoOS.IM.Common.Service.Licensing;
using VideoOS.IM.Plugin.Admin;
using VideoOS.IM.Plugin.Background;
using VideoOS.IM.Plugin.Client;
using VideoOS.IM.Plugin.Common;
using VideoOS.IM.Plugin.Localization.Resources;
using VideoOS.IM.Plugin.WPFControls.ManagementClient.ToolsOptions;
using VideoOS.IM.Plugin.Properties;
using VideoOS.IM.Plugin.Service;
using VideoOS.IM.Plugin.Service.DALImplementation;
using VideoOS.IM.Plugin.Service.ExternalAgents;
using VideoOS.IM.Plugin.Service.Uris.IM;
using VideoOS.IM.Plugin.View.ViewModels.DynamicalData;
using VideoOS.IM.Plugin.WPFControls;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.CommonCode.OEM;
using VideoOS.IM.Plugin.WPFControls.Forms.Wpf.Incident;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using License = VideoOS.Platform.License;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.UserDefinedEvents;

namespace VideoOS.IM.Plugin
{
    /// <summary>
    ///     Main Desktop Plugin definition class:
    ///     - definition of the plugin instance within the system (application)
    /// </summary>
    public class IncidentManagerPluginDefinition : PluginDefinition, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Kind of the root node built in PopulateItemNodes; the plugin's own Id is a separate
        /// value taken from Constants.IncidentManagerPluginId.
        /// </summary>
        internal static Guid IncidentManagerPluginKind = new Guid("187e3937-7048-49d2-9ec4-0ecae0073bbf");
        internal const string PluginName = "Incident Manager";
        internal static Guid IncidentManagerPluginSidePanel = new Guid("c4a3876f-408d-48a8-a5a4-238a59512a61");
        internal static Guid IncidentManagerViewItemPlugin = new Guid("a1609950-e0a7-4e54-b883-8edad823e99c");
        internal static Guid IncidentManagerBackgroundPlugin = new Guid("a00bc78d-5c9e-4cdf-87a2-9179ab859cd2");
        internal static Guid IncidentManagerWorkSpacePluginId = new Guid("4d137a81-0c3d-4c29-8643-399c2171fdfc");
        internal static Guid IncidentManagerWorkSpaceViewItemPluginId = new Guid("138f9c4a-3ad0-47f0-80b7-9589a2c1cad4");
        internal static Guid IncidentManagerWorkSpaceToolbarPluginId = new Guid("f1404aae-b559-484f-85f5-4148b0a35bc2");
        internal static Guid IncidentManagerViewItemToolbarPluginId = new Guid("99a013b1-b24d-43c8-b0a3-c66e06430be3");
        internal static Guid IncidentManagerOptionsDialogPluginId = new Guid("17B6F658-EDC5-4618-8B08-35C31E21B15F");
        /// <summary>
        /// From here down to ReportsKind, each Guid is the kind of a node built in
        /// PopulateItemNodes and is also passed to CreateItemIfNotExists to find or create that
        /// kind's configuration item.
        /// </summary>
        internal static Guid IncidentPropertiesKind = new Guid("77FA1106-FA1D-4C52-A945-B6F87F89DEEC");
        internal static Guid IncidentProjectsKind = new Guid("743C1A10-C864-4F9F-8A56-57F31E42D1DB");
        internal static Guid IncidentCommentsKind = new Guid("567A4819-A38C-4E17-A982-45C780485C13");
        internal static Guid IncidentSequenceListKind = new Guid("77F8F2A9-9DE8-4048-8D63-26BF44DCCED1");
        internal static Guid IncidentCallsKind = new Guid("32979A29-2887-4FF5-B568-3876967F1730");
        internal static Guid IncidentActivityLogsKind = new Guid("FBFB0321-AB7E-416D-8B8D-A558D24166FB");
        internal static Guid DraftSequenceKind = new Guid("76DE2B27-DE9C-4F46-865A-E7445D47E70E");
        internal static Guid ReportsKind = new Guid("14D0E992-E258-4582-8EE3-AE8E42966C66");
        /// <summary>
        /// Backing fields for the static properties below, shared by every instance of this
        /// definition; Close resets the live flag, the active incident and the draft sequence, but
        /// not the two window fields.
        /// </summary>
        private static Window _ownerWindow;
        private static MyWindowSizeAndLocation _myOwnerWindowSizeAndLocation;
        private static bool _liveIncidentActive;
        private static DtoIncident _activeIncidentOnPlugin;
        private static DtoDraftSequence _activeDraftSequenceOnPlugin;

        public static Window OwnerWindow
        {
            get
            {
                return _ownerWindow;
            }
            set
            {
                // Changing windows first unhooks the three handlers from the old window, so only
                // the current owner window's moves, resizes and state changes reach
                // MyOwnerWindowSizeAndLocation; assigning null just unhooks the old one.
                if (!ReferenceEquals(_ownerWindow, value))
                {
                    if (!ReferenceEquals(_ownerWindow, null))
                    {
                        _ownerWindow.LocationChanged -= Window_testControl_LocationChanged;
                        _ownerWindow.SizeChanged -= Window_testControl_SizeChanged;
                        _ownerWindow.StateChanged -= Window_testControl_StateChanged;
                    }

                    _ownerWindow = value;

                    if (!ReferenceEquals(_ownerWindow, null))
                    {
                        _ownerWindow.LocationChanged += Window_testControl_LocationChanged;
                        _ownerWindow.SizeChanged += Window_testControl_SizeChanged;
                        _ownerWindow.StateChanged += Window_testControl_StateChanged;
                    }

                    // Raised only when the reference actually changes; listeners get a null sender
                    // because the property is static.
                    StaticNotifyPropertyChanged(nameof(OwnerWindow));
                }
            }
        }

        public static MyWindowSizeAndLocation MyOwnerWindowSizeAndLocation
        {
            get
            {
                return _myOwnerWindowSizeAndLocation;
            }
            set
            {
                // Reference comparison: each window event builds a new snapshot object, so every
                // event notifies even when position and size equal the previous snapshot.
                if (!ReferenceEquals(_myOwnerWindowSizeAndLocation, value))
                {
                    _myOwnerWindowSizeAndLocation = value;
                    StaticNotifyPropertyChanged(nameof(MyOwnerWindowSizeAndLocation));
                }
            }
        }

        public static bool LiveIncidentActive
        {
            get
            {
                return _liveIncidentActive;
            }
            set
            {
                // Set true by the live-incident toggle when tracking starts, and false after the
                // save dialog closes or in Close.
                if (_liveIncidentActive != value)
                {
                    _liveIncidentActive = value;
                    StaticNotifyPropertyChanged(nameof(LiveIncidentActive));
                }
            }
        }

        public static DtoIncident ActiveIncidentOnPlugin
        {
            get
            {
                return _activeIncidentOnPlugin;
            }
            set
            {
                // Reference comparison, so replacing the incident with another object holding the
                // same data still notifies, while changing fields of the current object does not.
                if (!ReferenceEquals(_activeIncidentOnPlugin, value))
                {
                    _activeIncidentOnPlugin = value;
                    StaticNotifyPropertyChanged(nameof(ActiveIncidentOnPlugin));
                }
            }
        }

        /// <summary>
        /// Set by Smart Client Init to the user's first stored draft sequence or to a newly created
        /// one, and cleared by Close.
        /// </summary>
        public static DtoDraftSequence ActiveDraftSequenceOnPlugin
        {
            get
            {
                return _activeDraftSequenceOnPlugin;
            }
            set
            {
                if (!ReferenceEquals(_activeDraftSequenceOnPlugin, value))
                {
                    _activeDraftSequenceOnPlugin = value;
                    StaticNotifyPropertyChanged(nameof(ActiveDraftSequenceOnPlugin));
                }
            }
        }

        #region tracking

        /// <summary>
        /// Guards the Smart Client part of Init so the DAL factories are installed only once per
        /// Init/Close cycle; Close sets it back to false.
        /// </summary>
        private static bool _hasSmartClientInitCalled = false;
        /// <summary>
        /// Single shared tracker for the live incident; each static wrapper below locks on this
        /// instance before calling into it.
        /// </summary>
        private static IncidentStartStopTracking_TmpClass incidentTracker = new IncidentStartStopTracking_TmpClass();

        /// <summary>
        /// Holds the start and end of one live incident and, per camera, the intervals during which
        /// that camera was tracked; it has no locking of its own, and the static wrappers below
        /// lock around its mutating calls.
        /// </summary>
        public class IncidentStartStopTracking_TmpClass
        {
            public DateTime StartOfIncident { get; set; }
            public DateTime? EndOfIncident { get; set; }
            public List<CameraActivityTracker_TmpClass> AllCameraActivities { get; set; }

            /// <summary>
            /// Begins a new incident at the given time, local DateTime.Now by default, while
            /// keeping the camera list; cameras are reset rather than removed, so a camera still
            /// open at restart carries one interval into the new incident.
            /// </summary>
            public void RestartIncidentTracking(DateTime? inStartTime = null)
            {
                var startTime = DateTime.Now;
                if (inStartTime != null)
                {
                    startTime = (DateTime)inStartTime;
                }
                StartOfIncident = startTime;

                // The list is created lazily here and in the interval methods, since a new tracker
                // starts without one.
                if (ReferenceEquals(AllCameraActivities, null))
                {
                    AllCameraActivities = new List<CameraActivityTracker_TmpClass>();
                }
                // Null camera entries are skipped in every loop over AllCameraActivities.
                if (AllCameraActivities.Any())
                {
                    foreach (var cameraActivity in AllCameraActivities)
                    {
                        if (cameraActivity == null)
                        {
                            continue;
                        }
                        cameraActivity.ResetCameraActivity();
                    }
                }
            }

            /// <summary>
            /// Stamps the incident end and closes every camera interval still open at that same
            /// stop time, so GenerateCameraVideosFromTracker afterwards treats each of them as
            /// finished.
            /// </summary>
            public void FinishIncidentTracking(DateTime? inStopTime = null)
            {
                var stopTime = DateTime.Now;
                if (inStopTime != null)
                {
                    stopTime = (DateTime)inStopTime;
                }
                EndOfIncident = stopTime;

                // Unlike the restart, this does not create the list; with no cameras only
                // EndOfIncident changes.
                if (AllCameraActivities != null && AllCameraActivities.Any())
                {
                    foreach (var cameraActivity in AllCameraActivities)
                    {
                        if (cameraActivity == null)
                        {
                            continue;
                        }
                        if (cameraActivity.IsThereActiveUnfinishedInterval())
                        {
                            cameraActivity.FinishInterval();
                        }
                    }
                }
            }

            /// <summary>
            /// Opens or extends an interval for one camera, creating that camera's tracker on first
            /// use; an empty camera Guid is ignored entirely.
            /// </summary>
            public void StartIntervalForCamera(Guid inCameraGuid, FQID inCameraFQID = null, Item inViewItemInstance = null, string inCameraName = null, DateTime? inStartTime = null)
            {
                if (inCameraGuid == Guid.Empty)
                {
                    return;
                }

                var startTime = DateTime.Now;
                if (inStartTime != null)
                {
                    startTime = (DateTime)inStartTime;
                }

                if (ReferenceEquals(AllCameraActivities, null))
                {
                    AllCameraActivities = new List<CameraActivityTracker_TmpClass>();
                }
                // Cameras are matched by Guid only, so the FQID and view item passed for an
                // already known camera are not stored again.
                var cameraActivity = AllCameraActivities.FirstOrDefault((o) => o.CameraGuid == inCameraGuid);
                if (cameraActivity == null)
                {
                    // The tracker constructor throws when no camera name can be resolved; that is
                    // logged here and cameraActivity stays null, so the null-conditional call
                    // below records no interval.
                    try
                    {
                        cameraActivity = new CameraActivityTracker_TmpClass(inCameraGuid, inCameraFQID, inViewItemInstance, inCameraName);
                        AllCameraActivities.Add(cameraActivity);
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.Log("IncidentManagerPluginDefinition", true, "StartIntervalForCamera", "Exception happened", ex);
                    }
                }
                else
                {
                    // For a known camera only a blank title is filled in from the caller's name;
                    // an existing title is kept.
                    if (String.IsNullOrWhiteSpace(cameraActivity.CameraTitle) == true)
                    {
                        cameraActivity.CameraTitle = inCameraName;
                    }
                }
                // StartInterval either opens a new interval or only moves the open one's start
                // earlier.
                cameraActivity?.StartInterval(startTime);
            }

            /// <summary>
            /// Mirror of StartIntervalForCamera that closes the camera's interval; a tracker
            /// created here has no intervals yet, so its FinishInterval records nothing.
            /// </summary>
            public void FinishIntervalForCamera(Guid inCameraGuid, FQID inCameraFQID = null, Item inViewItemInstance = null, string inCameraName = null, DateTime? inStopTime = null)
            {
                var stopTime = DateTime.Now;
                if (inStopTime != null)
                {
                    stopTime = (DateTime)inStopTime;
                }

                if (ReferenceEquals(AllCameraActivities, null))
                {
                    AllCameraActivities = new List<CameraActivityTracker_TmpClass>();
                }
                var cameraActivity = AllCameraActivities.FirstOrDefault((o) => o.CameraGuid == inCameraGuid);
                if (cameraActivity == null)
                {
                    try
                    {
                        cameraActivity = new CameraActivityTracker_TmpClass(inCameraGuid, inCameraFQID, inViewItemInstance, inCameraName);
                        AllCameraActivities.Add(cameraActivity);
                    }
                    catch (Exception ex)
                    {
                        EnvironmentManager.Instance.Log("IncidentManagerPluginDefinition", true, "FinishIntervalForCamera", "Exception happened", ex);
                    }
                }
                else
                {
                    if (String.IsNullOrWhiteSpace(cameraActivity.CameraTitle) == true)
                    {
                        cameraActivity.CameraTitle = inCameraName;
                    }
                }
                // For a known camera this closes the open interval or, with none open, adds a gap
                // interval after the last one.
                cameraActivity?.FinishInterval(stopTime);
            }
        }

        /// <summary>
        /// Per-camera record: the camera's identity, all its intervals in the order they were
        /// added, and CurrentActiveInListInterval pointing at the one still open, or null when none
        /// is.
        /// </summary>
        public class CameraActivityTracker_TmpClass
        {
            public Guid CameraGuid { get; set; }
            public string CameraTitle { get; set; }
            public FQID CameraFQID { get; set; } //may be null
            public Item ViewItemInstance { get; set; } //may be null
            public List<CameraActivityStartStopIntervals_TmpClass> ActivityIntervals { get; set; }

            public CameraActivityStartStopIntervals_TmpClass CurrentActiveInListInterval { get; set; }

            public CameraActivityTracker_TmpClass(Guid inCameraGuid, FQID inCameraFQID = null, Item inViewItemInstance = null, string inCameraName = null)
            {
                CameraGuid = inCameraGuid;
                CameraFQID = inCameraFQID;
                ViewItemInstance = inViewItemInstance;
                inCameraName = null;
                // The title comes from the Camera item that the platform configuration returns for
                // CameraGuid.
                if (String.IsNullOrWhiteSpace(inCameraName) == true)
                {
                    var camItem = VideoOS.Platform.Configuration.Instance.GetItem(CameraGuid, Kind.Camera);
                    if ((object)camItem != null)
                    {
                        inCameraName = camItem.Name;
                    }
                }
                // Construction fails without a resolved name, and both callers in
                // IncidentStartStopTracking_TmpClass catch this so that such a camera is never
                // added to the list.
                if (String.IsNullOrWhiteSpace(inCameraName) == true)
                {
                    throw new Exception("Camera undifined.");
                }
                CameraTitle = inCameraName;
                ActivityIntervals = new List<CameraActivityStartStopIntervals_TmpClass>();
                CurrentActiveInListInterval = null;
            }

            /// <summary>
            /// Starts the camera afresh for a new incident: finished intervals are dropped, and
            /// only the last interval without a stop time survives, with its start moved to now,
            /// becoming the current one again. Example: intervals 9:00–9:05 and 9:10–open, reset at
            /// 9:20, leave a single interval 9:20–open.
            /// </summary>
            public void ResetCameraActivity()
            {
                CameraActivityStartStopIntervals_TmpClass unfinishedInterviewsFromBefore = null;
                if (ActivityIntervals != null && ActivityIntervals.Any() == true)
                {
                    var lastOneIfUnfinished = ActivityIntervals.LastOrDefault((o) => o.StopTime == null);
                    if (lastOneIfUnfinished != null)
                    {
                        lastOneIfUnfinished.StartTime = DateTime.Now;
                        unfinishedInterviewsFromBefore = lastOneIfUnfinished;
                    }
                }
                // A new list replaces the old one, so earlier intervals no longer reach
                // GenerateCameraVideosFromTracker.
                ActivityIntervals = new List<CameraActivityStartStopIntervals_TmpClass>();
                CurrentActiveInListInterval = null;
                if (unfinishedInterviewsFromBefore != null)
                {
                    ActivityIntervals.Add(unfinishedInterviewsFromBefore);
                    CurrentActiveInListInterval = unfinishedInterviewsFromBefore;
                }
            }

            /// <summary>
            /// True only while CurrentActiveInListInterval is set and has no stop time; an
            /// unfinished interval that is not the current one does not count.
            /// </summary>
            public bool IsThereActiveUnfinishedInterval()
            {
                if (CurrentActiveInListInterval != null)
                {
                    if (CurrentActiveInListInterval.StopTime == null)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Opens a new interval only when none is current; otherwise it can only move the
            /// current start earlier. Example: current interval started 10:02; StartInterval(10:00)
            /// moves it to 10:00, while StartInterval(10:05) leaves it at 10:02.
            /// </summary>
            public void StartInterval(DateTime? inStartTime = null)
            {
                var startTime = DateTime.Now;
                if (inStartTime != null)
                {
                    startTime = (DateTime)inStartTime;
                }

                if (CurrentActiveInListInterval == null)
                {
                    CurrentActiveInListInterval = new CameraActivityStartStopIntervals_TmpClass(startTime);
                    ActivityIntervals.Add(CurrentActiveInListInterval);
                }
                else
                {
                    if (startTime < CurrentActiveInListInterval.StartTime)
                    {
                        CurrentActiveInListInterval.StartTime = startTime;
                    }
                }
            }

            /// <summary>
            /// Closes the current interval at the stop time, local now by default, and leaves no
            /// interval current afterwards, so the next StartInterval opens a fresh one.
            /// </summary>
            public void FinishInterval(DateTime? inStopTime = null)
            {
                var stopTime = DateTime.Now;
                if (inStopTime != null)
                {
                    stopTime = (DateTime)inStopTime;
                }

                // With nothing open, a new interval running from the last interval's stop time to
                // this stop time is added; with an empty list nothing is recorded. Example: last
                // interval 10:00–10:05 and FinishInterval(10:08) adds 10:05–10:08.
                if (CurrentActiveInListInterval == null)
                {
                    if (ActivityIntervals != null && ActivityIntervals.Any() == true)
                    {
                        var lastInterval = ActivityIntervals.Last();
                        if (lastInterval != null)
                        {
                            // If the last interval has no stop time, the constructor falls back to
                            // the current time as the start.
                            CurrentActiveInListInterval = new CameraActivityStartStopIntervals_TmpClass(lastInterval.StopTime);
                            CurrentActiveInListInterval.FinishInterval(stopTime);
                            ActivityIntervals.Add(CurrentActiveInListInterval);
                        }
                    }
                }
                else
                {
                    CurrentActiveInListInterval.FinishInterval(stopTime);
                }
                // Cleared on both paths, so a second FinishInterval in a row takes the gap branch
                // above.
                CurrentActiveInListInterval = null;
            }
        }

        /// <summary>
        /// One start/stop pair; StopTime stays null while the interval is open, which is what
        /// IsIntervalFinished and the checks above test.
        /// </summary>
        public class CameraActivityStartStopIntervals_TmpClass
        {
            public DateTime StartTime { get; set; }
            public DateTime? StopTime { get; set; }

            /// <summary>
            /// A null start means the current local time.
            /// </summary>
            public CameraActivityStartStopIntervals_TmpClass(DateTime? inStartTime = null)
            {
                if (inStartTime != null)
                {
                    StartTime = (DateTime)inStartTime;
                }
                else
                {
                    StartTime = DateTime.Now;
                }
            }

            /// <summary>
            /// A null stop likewise means the current local time; calling it again overwrites the
            /// earlier stop time.
            /// </summary>
            public void FinishInterval(DateTime? inStopTime = null)
            {
                if (inStopTime != null)
                {
                    StopTime = (DateTime)inStopTime;
                }
                else
                {
                    StopTime = DateTime.Now;
                }
            }

            public bool IsIntervalFinished()
            {
                return StopTime != null;
            }
        }

        /// <summary>
        /// Parameterless shortcut that restarts tracking at the current local time.
        /// </summary>
        public static void RestartIncidentTracker()
        {
            RestartIncidentTracking();
        }

        /// <summary>
        /// Each wrapper locks the shared tracker, so calls through these wrappers from different
        /// threads cannot interleave their list updates; a null tracker makes the call do nothing.
        /// </summary>
        public static void RestartIncidentTracking(DateTime? inStartTime = null)
        {
            if (incidentTracker != null)
            {
                lock (incidentTracker)
                {
                    incidentTracker.RestartIncidentTracking(inStartTime);
                }
            }
        }

        public static void FinishIncidentTracking(DateTime? inStopTime = null)
        {
            if (incidentTracker != null)
            {
                lock (incidentTracker)
                {
                    incidentTracker.FinishIncidentTracking(inStopTime);
                }
            }
        }

        public static void StartIntervalForCamera(Guid inCameraGuid, FQID inCameraFQID = null, Item inViewItemInstance = null, string inCameraName = null, DateTime? inStartTime = null)
        {
            if (incidentTracker != null)
            {
                lock (incidentTracker)
                {
                    incidentTracker.StartIntervalForCamera(inCameraGuid, inCameraFQID, inViewItemInstance, inCameraName, inStartTime);
                }
            }
        }

        public static void FinishIntervalForCamera(Guid inCameraGuid, FQID inCameraFQID = null, Item inViewItemInstance = null, string inCameraName = null, DateTime? inStopTime = null)
        {
            if (incidentTracker != null)
            {
                lock (incidentTracker)
                {
                    incidentTracker.FinishIntervalForCamera(inCameraGuid, inCameraFQID, inViewItemInstance, inCameraName, inStopTime);
                }
            }
        }

        /// <summary>
        /// Turns the tracked activity into unsaved DtoIncidentSequence objects, one per finished
        /// interval of each camera, linked to the given incident and draft sequence where those are
        /// non-null; open intervals are left out. Example: camera A with 10:00–10:05 and 10:07–open
        /// yields a single sequence 10:00–10:05.
        /// </summary>
        public static List<DtoIncidentSequence> GenerateCameraVideosFromTracker(DtoIncident inIncident, DtoDraftSequence inDraftSequence)
        {
            var csList = new List<DtoIncidentSequence>();

            if (incidentTracker != null && incidentTracker.AllCameraActivities != null && incidentTracker.AllCameraActivities.Any() == true)
            {
                foreach (var cameraActivity in incidentTracker.AllCameraActivities)
                {
                    if (cameraActivity == null)
                    {
                        continue;
                    }
                    if (cameraActivity.ActivityIntervals != null && cameraActivity.ActivityIntervals.Any() == true)
                    {
                        foreach (var interval in cameraActivity.ActivityIntervals)
                        {
                            if (interval == null)
                            {
                                continue;
                            }
                            if (interval.IsIntervalFinished() == true)
                            {
                                // Both the navigation objects and their Ids are set; a null
                                // incident or draft sequence leaves the matching Id null.
                                var newCsToBeSaved = new DtoIncidentSequence()
                                {
                                    CameraId = cameraActivity.CameraGuid,
                                    CameraTitle = cameraActivity.CameraTitle,
                                    DraftSequence = inDraftSequence,
                                    DraftSequenceId = inDraftSequence?.Id,
                                    StartTime = interval.StartTime,
                                    EndTime = interval.StopTime,
                                    Incident = inIncident,
                                    IncidentId = inIncident?.Id,
                                };
                                csList.Add(newCsToBeSaved);
                            }
                        }
                    }
                }
            }
            return csList;
        }

        #endregion
        /// <summary>
        /// Token returned by RegisterReceiver in Init and handed back to UnRegisterReceiver in
        /// Close.
        /// </summary>
        public object Unregister_ConfigChangeHandler
        {
            get
            {
                return _unregisterConfigChangeHandler;
            }
            set
            {
                if (_unregisterConfigChangeHandler != value)
                {
                    _unregisterConfigChangeHandler = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// User passed to DtoRemoteServiceMsUserForcedDAL; the factory lambdas read this property
        /// each time they run, so a later change affects every DAL built afterwards.
        /// </summary>
        public IDtoCalbeviaUser ActiveUser
        {
            get
            {
                return _activeUser;
            }
            set
            {
                if (!ReferenceEquals(_activeUser, value))
                {
                    _activeUser = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns null when no license info is loaded; otherwise it fills the LicenseManager's own
        /// request object in place, with a zero counter, a site license, the trial flag and the
        /// expiry converted to UTC, and wraps it in a one-element collection.
        /// </summary>
        public override Collection<License.LicenseInformation> PluginLicenseRequest
        {
            get
            {
                if (ReferenceEquals(LicenseManager.Instance.LicenseInfo, null))
                {
                    return null;
                }
                var req = LicenseManager.Instance.LicenseRequest;
                req.Name = OemResourcesController.Instance.IncidentManagerApplicationNameLong;
                req.Counter = 0;
                req.Expire = LicenseManager.Instance.LicenseInfo.Expire.ToUniversalTime();
                req.TrialMode = LicenseManager.Instance.LicenseInfo.TrialMode;
                req.IsSiteLicense = true;
                return new Collection<License.LicenseInformation> { req };
            }
        }

        /// <summary>
        /// The setter ignores assignments, so the plugin stays excluded from the about box.
        /// </summary>
        public override bool ExcludeFromAboutBox
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns a new one-element collection holding IncidentManagerOptionsDialogPluginId on
        /// each call.
        /// </summary>
        public override Collection<Guid> CustomSettingsGuids
        {
            get
            {
                return new Collection<Guid> { IncidentManagerOptionsDialogPluginId };
            }
        }

        /// <summary>
        /// Without a valid license or, in the Smart Client, without read permission, Init returns
        /// before anything is registered, so the platform sees empty lists and no receiver or DAL
        /// factory is installed. Otherwise it resolves the user, registers sub-plugins per
        /// environment, registers the configuration-change receiver, installs DAL factories and, in
        /// the Smart Client, sets up live-incident actions and the draft sequence.
        /// </summary>
        public override void Init()
        {
            #region Licence is important if not present common errors like NullReferenceException might appear
            if (ReferenceEquals(LicenseManager.Instance.LicenseInfo, null) || LicenseManager.Instance.IsLicenseExpired)
            {
                return;
            }
            #endregion

            #region check permissions (user is logged in into smart client)
            // Permissions
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient &&
                !GlobalFunctionsWPFControls.CheckPermission("743C1A10-C864-4F9F-8A56-57F31E42D1DB", "GENERIC_READ"))
            {
                // The GUID string checked above is the same as IncidentProjectsKind, so a Smart
                // Client user needs GENERIC_READ on that node to get any part of the plugin.
                return;
            }
            #endregion

            // Set only when a user identity was found and the client is not offline; it gates the
            // Smart Client UI plugins below.
            bool setupActiveUserCorrectlyAsCalbeviaUserWithClientOnly = false;

            AdminPlacementHint = AdminPlacementHint.Licenses;
            try
            {
                // Service environments skip the user lookup and leave ActiveUser unset.
                if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.Service)
                {
                    // Only the first cached login is used; its identity string, preferably
                    // UserIdentity and otherwise the Sid, becomes CalbeviaUserId.
                    var currentLoggedInUser = VideoOS.Platform.Login.LoginSettingsCache.LoginSettings?.FirstOrDefault();
                    if (currentLoggedInUser != null)
                    {
                        string usedUserIdentityAsSid = currentLoggedInUser.UserIdentity;
                        if (String.IsNullOrWhiteSpace(usedUserIdentityAsSid))
                        {
                            //fail over, according to msdn, Sid is not guaranteed to be persistent. Try only if UserIdentity not available or empty.
                            usedUserIdentityAsSid = currentLoggedInUser.UserInformation?.Sid;
                        }

                        // With neither identity available, no user is set and the Smart Client UI
                        // stays unregistered.
                        if (String.IsNullOrWhiteSpace(usedUserIdentityAsSid) == false)
                        {
                            DtoCalbeviaUser result = new DtoCalbeviaUser()
                            {
                                UserName = currentLoggedInUser.UserName,
                                CalbeviaUserId = usedUserIdentityAsSid
                            };
                            ActiveUser = result;
                            setupActiveUserCorrectlyAsCalbeviaUserWithClientOnly = true;
                        }
                    }

                    // In offline mode ActiveUser stays set but the flag is cleared, so the Smart
                    // Client UI plugins are not added.
                    if (EnvironmentManager.Instance.SmartClientInOfflineMode == true)
                    {
                        setupActiveUserCorrectlyAsCalbeviaUserWithClientOnly = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure here is only logged, and Init continues with the remaining
                // registrations.
                EnvironmentManager.Instance.Log(nameof(IncidentManagerPluginDefinition), true, nameof(Init), "Exception happened", ex);
            }

            // ItemNodes
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // Builds the node tree and ensures the configuration items exist; only the
                // Administration environment does this.
                PopulateItemNodes();

                _toolsOptionsDialogPlugins.Add(new IncidentsOptionsDialogPlugin());
            }

            // SmartClient (if user is authenticated and VideoOS is logged in)
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient && setupActiveUserCorrectlyAsCalbeviaUserWithClientOnly==true)
            {
                // The four Smart Client UI plugins are added only for an identified, online user.
                _workSpacePlugins.Add(new IncidentManagerPluginWorkSpacePlugin());
                _sidePanelPlugins.Add(new IncidentManagerPluginSidePanelPlugin());
                _viewItemPlugins.Add(new IncidentManagerPluginWorkSpaceViewItemPlugin());
                _viewItemToolbarPlugins.Add(new IncidentManagerPluginViewItemToolbarPlugin());
            }

            // Communication
            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
            {
                // Lets a Service receive the configuration-change indications that the receiver
                // registered below listens for.
                EnvironmentManager.Instance.EnableConfigurationChangedService = true;
            }

            // Background plugin
            _backgroundPlugins.Add(new IncidentManagerBackgroundPlugin());

            // The background plugin added just above is registered in every environment that
            // passed the license and permission checks. The receiver token is kept so Close can
            // unregister it; each configuration-change indication reinstalls the DAL factories.
            Unregister_ConfigChangeHandler = EnvironmentManager.Instance.RegisterReceiver(ConfigChangedHandler, new MessageIdFilter(MessageId.Server.ConfigurationChangedIndication));

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Administration)
            {
                // Each invocation builds a new DAL for the ActiveUser current at that moment; the
                // WPF controls' selector forwards to this one, so replacing it here or in
                // ConfigChangedHandler also changes what the controls receive.
                GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation =
                    () => new DtoRemoteServiceMsUserForcedDAL(WebApiUriProvider.Instance, WebApiClient.Instance, ActiveUser);

                WPFControls.GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation =
                    () => GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
            }

            if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient)
            {
                // Smart Client factories are installed once per Init/Close cycle; a repeated Init
                // keeps the existing ones.
                if (_hasSmartClientInitCalled == false)
                {
                    _hasSmartClientInitCalled = true;
                    GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation =
                        () => new DtoRemoteServiceMsUserForcedDAL(WebApiUriProvider.Instance, WebApiClient.Instance, ActiveUser);

                    WPFControls.GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation =
                        () => GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                }

                // Recreates the tracker that Close sets to null.
                if (incidentTracker == null)
                {
                    incidentTracker = new IncidentStartStopTracking_TmpClass();
                }

                // Toggle for live incidents: a call while inactive restarts tracking and sets
                // LiveIncidentActive; the next call closes all open camera intervals, asks for
                // incident details and saves them.
                Common.GlobalFunctions.Action_StartLiveIncident = () =>
                {
                    //start/stop
                    if (LiveIncidentActive == true)
                    {
                        // Closing intervals first makes every tracked interval finished, so all of
                        // them become sequences below.
                        FinishIncidentTracking();
                        //tracking finished, go to save
                        Window_NewIncidentDetailToSave win = new Window_NewIncidentDetailToSave(GlobalIncidentManagerPluginDtoDALInstanceSelector.AllAvailableDynamicalDataOptions);
                        // On Save the incident is created first, because the sequences need its
                        // server-assigned Id; a missing response, a failed one, a null value or an
                        // Id of zero or below counts as failure and nothing further is saved.
                        win.MyActionChosen += (inAction2, inNewObject) =>
                        {
                            if (inAction2 == Window_NewIncidentDetailToSave.MyFormActions.Save)
                            {
                                //start and end of incident - pick up from this plugin
                                inNewObject.Start = incidentTracker.StartOfIncident;
                                inNewObject.End = incidentTracker.EndOfIncident;

                                //create
                                var disp = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                                var incidentResp = disp?.GetIncidentDAL().Create(inNewObject);
                                if (incidentResp == null || incidentResp.Success == false || incidentResp.Value == null || incidentResp.Value.Id <= 0)
                                {
                                    GlobalFunctionsWPFControls.ShowErrorMessage(incidentResp?.Message ?? Strings.CannotCreateIncidentProject, incidentResp?.Caption);
                                    return;
                                }

                                //telemetry track
                                ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.StartIncidentProject);

                                //create sequences
                                var incidentCameraSequences = GenerateCameraVideosFromTracker(incidentResp.Value, null);
                                // Sequences are created one by one; the first failure shows an
                                // error and stops, leaving the incident and any sequences already
                                // created in place.
                                foreach (var incidentCameraSequence in incidentCameraSequences)
                                {
                                    var incidentCameraSequenceResp = disp?.GetIncidentSequenceDAL().Create(incidentCameraSequence);
                                    if (incidentCameraSequenceResp == null || incidentCameraSequenceResp.Success == false || incidentCameraSequenceResp.Value == null || incidentCameraSequenceResp.Value.Id <= 0)
                                    {
                                        GlobalFunctionsWPFControls.ShowErrorMessage(incidentCameraSequenceResp?.Message ?? Strings.CannotAddSequence, incidentCameraSequenceResp?.Caption);
                                        return;
                                    }
                                }
                            }
                        };
                        // ShowDialog blocks until the window closes, so LiveIncidentActive becomes
                        // false whether the user saved or cancelled; the tracked intervals remain
                        // until the next RestartIncidentTracking.
                        win.ShowDialog();
                        LiveIncidentActive = false;
                    }
                    else
                    {
                        //start tracking
                        RestartIncidentTracking();
                        // Tracking restarts at the current local time, and LiveIncidentActive
                        // flips so the next call takes the save branch.
                        LiveIncidentActive = true;
                    }
                };

                // Creates an incident without tracking or sequences, through the same detail
                // window.
                Common.GlobalFunctions.Action_StartLiveIncidentNoClips = () =>
                {
                    Window_NewIncidentDetailToSave win = new Window_NewIncidentDetailToSave(GlobalIncidentManagerPluginDtoDALInstanceSelector.AllAvailableDynamicalDataOptions);
                    win.MyActionChosen += (inAction2, inNewObject) =>
                    {
                        if (inAction2 == Window_NewIncidentDetailToSave.MyFormActions.Save)
                        {
                            // Start and end are both the current UTC time, giving an incident with
                            // no duration.
                            inNewObject.Start = DateTime.UtcNow;
                            inNewObject.End = DateTime.UtcNow;

                            //create
                            var disp = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                            var incidentResp = disp?.GetIncidentDAL().Create(inNewObject);
                            if (incidentResp == null || incidentResp.Success == false || incidentResp.Value == null || incidentResp.Value.Id <= 0)
                            {
                                GlobalFunctionsWPFControls.ShowErrorMessage(incidentResp?.Message ?? Strings.CannotCreateIncidentProject, incidentResp?.Caption);
                            }

                            //telemetry track
                            ClientControl.Instance.TelemetryClient.TrackEvent(TelemetryStringConstants.CreateEmptyIncidentProject);
                        }
                    };
                    win.ShowDialog();
                };

                // Loads the user's draft sequence: the first entry of a ten-item page filtered
                // with eq on the user id, or, when that yields nothing, a newly created one.
                var dal = GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                var userId = ActiveUser?.CalbeviaUserId ?? "";
                var pagingReq = new DtoPaging()
                {
                    CountPerPage = 10,
                    Filters = new Dictionary<string, string>()
                    {
                        { nameof(DtoDraftSequence.DraftSequenceIdentificationMsUSerId), userId }
                    },
                    FiltersType = new Dictionary<string, string>()
                    {
                        { nameof(DtoDraftSequence.DraftSequenceIdentificationMsUSerId), EFilterTypes.eq.ToString() }
                    }
                };
                var draftSequenceListResp = dal?.GetDraftSequenceDAL()?.GetList(pagingReq);
                if (draftSequenceListResp != null && draftSequenceListResp.Success == true && draftSequenceListResp.Value != null && draftSequenceListResp.Value.Any() == true)
                {
                    // Only the first matching draft sequence is used, even if more were returned.
                    ActiveDraftSequenceOnPlugin = draftSequenceListResp.Value.FirstOrDefault();
                }
                if (ActiveDraftSequenceOnPlugin == null)
                {
                    ActiveDraftSequenceOnPlugin = new DtoDraftSequence()
                    {
                        DraftSequenceIdentificationMsUSerId = userId
                    };
                    var draftSequenceResp = dal?.GetDraftSequenceDAL()?.Create(ActiveDraftSequenceOnPlugin);
                    // If creation fails, the unsaved local object stays as
                    // ActiveDraftSequenceOnPlugin.
                    if (draftSequenceResp != null && draftSequenceResp.Success == true && draftSequenceResp.Value != null)
                    {
                        ActiveDraftSequenceOnPlugin = draftSequenceResp.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Registers the administration tree: a root node of IncidentManagerPluginKind allowing a
        /// single item, the properties node, and the projects group with six child nodes; all
        /// except the root share one ItemManager and one security action list of Manage
        /// (GENERIC_WRITE) and View (GENERIC_READ).
        /// </summary>
        private void PopulateItemNodes()
        {
            // Security actions
            List<SecurityAction> securityActions = new List<SecurityAction>
            {
                new SecurityAction("GENERIC_WRITE", Strings.Manage),
                new SecurityAction("GENERIC_READ", Strings.View)
            };

            var itemManager = new ItemManager();

            _itemNodes.AddRange(new List<ItemNode>()
            {
                new ItemNode(IncidentManagerPluginKind, Guid.Empty,
                    Strings.IncidentProperties, Resources.IncidentProperties, Strings.IncidentProperties, Resources.IncidentProperties,
                    Category.Group, true, ItemsAllowed.Single, new IncidentManagerPluginItemManager(), null),
                new ItemNode(IncidentPropertiesKind, Guid.Empty, Strings.IncidentProperties, Resources.IncidentProperties, Strings.IncidentProperties, Resources.IncidentProperties, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions) { PlacementHint = PlacementHint.First_900 },
                new ItemNode(IncidentProjectsKind, Guid.Empty, Strings.IncidentProjects, Resources.IncidentManager, Strings.IncidentProjects, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, new List<ItemNode>()
                {
                    new ItemNode(IncidentCommentsKind, IncidentProjectsKind, Strings.CommentsRef, Resources.IncidentManager, Strings.CommentsRef, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                    new ItemNode(IncidentSequenceListKind, IncidentProjectsKind, Strings.SequenceList, Resources.IncidentManager, Strings.SequenceList, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                    new ItemNode(IncidentCallsKind, IncidentProjectsKind, Strings.Calls, Resources.IncidentManager, Strings.Calls, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                    new ItemNode(IncidentActivityLogsKind, IncidentProjectsKind, Strings.ActivityLogs, Resources.IncidentManager, Strings.ActivityLogs, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                    new ItemNode(DraftSequenceKind, IncidentProjectsKind, Strings.DraftSequence, Resources.IncidentManager, Strings.DraftSequence, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                    new ItemNode(ReportsKind, IncidentProjectsKind, Strings.Reports, Resources.IncidentManager, Strings.Reports, Resources.IncidentManager, Category.Group, true, ItemsAllowed.None, itemManager, null, securityActions),
                }, securityActions) { PlacementHint = PlacementHint.First_900 },
            });

            // Folder names are read in en-US whatever culture the Management Client runs in, so
            // the stored configuration items get the same names regardless of UI language.
            var stringManager =
                new ResourceManager(typeof(VideoOS.IM.Plugin.Localization.Resources.Strings));

            string folderPropertyName = stringManager.GetString("IncidentProperties",
                System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            string folderProjectsName = stringManager.GetString("IncidentProjects",
                System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            //auto create folders programmatically instead of needing to create them when smart client is starting.
            //Note: smart client cannot create folders (only management client can)
            CreateItemIfNotExists(IncidentPropertiesKind, folderPropertyName);
            CreateItemIfNotExists(IncidentProjectsKind, folderProjectsName);
            // The six child kinds are stored with the projects folder name, so they share that
            // name with the projects item.
            CreateItemIfNotExists(IncidentCommentsKind, folderProjectsName);
            CreateItemIfNotExists(IncidentSequenceListKind, folderProjectsName);
            CreateItemIfNotExists(IncidentCallsKind, folderProjectsName);
            CreateItemIfNotExists(IncidentActivityLogsKind, folderProjectsName);
            CreateItemIfNotExists(DraftSequenceKind, folderProjectsName);
            CreateItemIfNotExists(ReportsKind, folderProjectsName);
        }

        /// <summary>
        /// Looks up the configuration item stored under this plugin's Id for the given kind,
        /// passing kind for both lookup Guids, and when none is found saves a new item built from
        /// kind and name on the master site, so repeated calls do not duplicate it. Errors are
        /// logged and swallowed, leaving the item missing until a later call succeeds.
        /// </summary>
        private static void CreateItemIfNotExists(Guid kind, string name)
        {
            try
            {
                //Only if item configuration does not exist yet
                var buildInFolder = VideoOS.Platform.Configuration.Instance.GetItemConfiguration(Constants.IncidentManagerPluginId, kind, kind);
                // Only a null lookup result triggers creation; an existing item is left unchanged,
                // including its name.
                if (buildInFolder == null)
                {
                    //Note: Guid.Empty is correct, do not change
                    buildInFolder = new Item(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, kind, name, FolderType.No, kind);
                    VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(Constants.IncidentManagerPluginId, buildInFolder);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(nameof(IncidentManagerPluginDefinition), true, nameof(CreateItemIfNotExists), "Error trying to access item configuration", ex);
            }
        }

        private delegate object ConfigChangedHandlerDelegate(Message message, FQID dest, FQID sender);

        private static bool _communicationProcedureStarted = false;

        /// <summary>
        /// Reinstalls both DAL factories whenever the platform reports a configuration change, so
        /// DALs built afterwards use the current providers and ActiveUser, and returns null as the
        /// reply.
        /// </summary>
        private object ConfigChangedHandler(Message message, FQID dest, FQID sender)
        {
            EnvironmentManager.Instance.Log(false, "ConfigChangedHandler", "ConfigChangedHandler start...");
            if (_communicationProcedureStarted == false)
            {
                // The static flag skips a call that arrives while a previous one is still in
                // progress.
                _communicationProcedureStarted = true;
                try
                {
                    GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation =
                        () => new DtoRemoteServiceMsUserForcedDAL(WebApiUriProvider.Instance, WebApiClient.Instance, ActiveUser);

                    WPFControls.GlobalWpfControlsDALInstanceSelector.GetDtoDALImplementation =
                        () => GlobalIncidentManagerPluginDtoDALInstanceSelector.GetDtoDALImplementation?.Invoke();
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log("IncidentManagerPluginDefinition", true, "ConfigChangedHandler", "Exception happened", ex);
                }
                // Cleared after the try whether or not it failed, so one exception does not block
                // later indications.
                _communicationProcedureStarted = false;
            }
            return null;
        }

        /// <summary>
        /// Undoes Init so it can run again: unregisters the receiver, clears the login caches,
        /// resets the static incident state and the Smart Client guard, drops the active user, and
        /// empties the item nodes and every sub-plugin list the platform reads.
        /// </summary>
        public override void Close()
        {
            if (Unregister_ConfigChangeHandler != null && ReferenceEquals(EnvironmentManager.Instance, null) == false)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(Unregister_ConfigChangeHandler);
            }

            // Clearing the cache means the next Init finds no cached login until the platform
            // fills it again.
            LoginSettingsCache.Clear();
            LiveIncidentActive = false;
            ActiveIncidentOnPlugin = null;
            ActiveDraftSequenceOnPlugin = null;
            // The next Smart Client Init creates the tracker again, so tracking calls are no-ops
            // only until then.
            incidentTracker = null;
            // Reset so the next Smart Client Init installs the DAL factories again.
            _hasSmartClientInitCalled = false;
            ActiveUser = null;
            EnvironmentManager.Instance.LoginCredentialCache = null;

            // Lists are cleared in place rather than replaced, because they are readonly fields
            // returned directly by the overridden properties.
            _itemNodes.Clear();
            _sidePanelPlugins.Clear();
            _viewItemPlugins.Clear();
            _settingsPanelPlugins.Clear();
            _backgroundPlugins.Clear();
            _workSpacePlugins.Clear();
            _tabPlugins.Clear();
            _viewItemToolbarPlugins.Clear();
            _workSpaceToolbarPlugins.Clear();
            _toolsOptionsDialogPlugins.Clear();
        }

        /// <summary>
        /// Backing lists returned as-is by the overrides below; Init adds to them and Close empties
        /// them.
        /// </summary>
        private readonly List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private readonly Collection<SettingsPanelPlugin> _settingsPanelPlugins = new Collection<SettingsPanelPlugin>();
        private readonly List<ViewItemPlugin> _viewItemPlugins = new List<ViewItemPlugin>();
        private readonly List<ItemNode> _itemNodes = new List<ItemNode>();
        private readonly List<SidePanelPlugin> _sidePanelPlugins = new List<SidePanelPlugin>();
        /// <summary>
        /// Nothing in this class adds to these two lists, so PluginDefinedMessageIds and
        /// SecurityActions report them empty.
        /// </summary>
        private readonly List<string> _messageIdStrings = new List<string>();
        private readonly List<SecurityAction> _securityActions = new List<SecurityAction>();
        private readonly List<WorkSpacePlugin> _workSpacePlugins = new List<WorkSpacePlugin>();
        private readonly List<TabPlugin> _tabPlugins = new List<TabPlugin>();
        private readonly List<ViewItemToolbarPlugin> _viewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();
        private readonly List<WorkSpaceToolbarPlugin> _workSpaceToolbarPlugins = new List<WorkSpaceToolbarPlugin>();
        private readonly List<ToolsOptionsDialogPlugin> _toolsOptionsDialogPlugins = new List<ToolsOptionsDialogPlugin>();
        private object _unregisterConfigChangeHandler;
        private IDtoCalbeviaUser _activeUser;

        public IncidentManagerPluginDefinition()
        {
        }

        public override List<string> PluginDefinedMessageIds
        {
            get
            {
                return _messageIdStrings;
            }
        }

        public override List<SecurityAction> SecurityActions
        {
            get
            {
                return _securityActions;
            }
            // Assignments are ignored; the getter keeps returning the field list.
            set
            {
            }
        }

        public override Guid Id
        {
            get
            {
                // The same Id owns the configuration items saved in CreateItemIfNotExists.
                return Constants.IncidentManagerPluginId;
            }
        }

        public override Guid SharedNodeId
        {
            get
            {
                return Guid.Empty;
            }
        }

        public override string Name
        {
            get
            {
                // Name and manufacturer come from OemResourcesController rather than the
                // PluginName constant.
                return OemResourcesController.Instance.IncidentManagerApplicationName;
            }
        }

        public override string Manufacturer
        {
            get
            {
                return OemResourcesController.Instance.Manufacturer;
            }
        }

        public override string SharedNodeName
        {
            get
            {
                return Strings.Incidents;
            }
        }

        public override string RolesTabName
        {
            get
            {
                return Strings.Incidents;
            }
        }

        public override string VersionString
        {
            get
            {
                return OemResourcesController.Instance.ProductVersion;
            }
        }

        public override System.Drawing.Image Icon
        {
            get
            {
                return Resources.IncidentManager;
            }
        }

        public override List<ItemNode> ItemNodes
        {
            get
            {
                return _itemNodes;
            }
        }

        public override ICollection<TabPlugin> TabPlugins
        {
            get
            {
                return _tabPlugins;
            }
        }

        public override List<ToolsOptionsDialogPlugin> ToolsOptionsDialogPlugins
        {
            get
            {
                return _toolsOptionsDialogPlugins;
            }
        }

        /// <summary>
        /// A new HelpPage is created on each call, and UserControlFillEntirePanel asks for it to
        /// fill the panel.
        /// </summary>
        public override System.Windows.Forms.UserControl GenerateUserControl()
        {
            return new HelpPage();
        }

        public override bool UserControlFillEntirePanel
        {
            get
            {
                return true;
            }
        }

        public override List<ViewItemPlugin> ViewItemPlugins
        {
            get
            {
                return _viewItemPlugins;
            }
        }

        public override Collection<SettingsPanelPlugin> SettingsPanelPlugins
        {
            get
            {
                return _settingsPanelPlugins;
            }
        }

        public override List<SidePanelPlugin> SidePanelPlugins
        {
            get
            {
                return _sidePanelPlugins;
            }
        }

        public override List<WorkSpacePlugin> WorkSpacePlugins
        {
            get
            {
                return _workSpacePlugins;
            }
        }

        public override List<ViewItemToolbarPlugin> ViewItemToolbarPlugins
        {
            get
            {
                return _viewItemToolbarPlugins;
            }
        }

        public override List<WorkSpaceToolbarPlugin> WorkSpaceToolbarPlugins
        {
            get
            {
                return _workSpaceToolbarPlugins;
            }
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get
            {
                return _backgroundPlugins;
            }
        }

        /// <summary>
        /// The three window handlers each snapshot position, size and state into a new
        /// MyWindowSizeAndLocation; this one and the location handler take the window's RenderSize.
        /// </summary>
        private static void Window_testControl_StateChanged(object sender, EventArgs e)
        {
            var senderWindow = sender as Window;
            if (senderWindow != null)
            {
                NotifyMyOwnerWindowSizeLocationExecuted(new MyWindowSizeAndLocation(senderWindow.Left, senderWindow.Top, senderWindow.RenderSize, senderWindow.WindowState, null, senderWindow));
            }
        }
        private static void Window_testControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var senderWindow = sender as Window;
            if (senderWindow != null)
            {
                // The size-change handler takes the size from the event's NewSize instead of
                // RenderSize.
                NotifyMyOwnerWindowSizeLocationExecuted(new MyWindowSizeAndLocation(senderWindow.Left, senderWindow.Top, e.NewSize, senderWindow.WindowState, null, senderWindow));
            }
        }
        private static void Window_testControl_LocationChanged(object sender, EventArgs e)
        {
            var senderWindow = sender as Window;
            if (senderWindow != null)
            {
                NotifyMyOwnerWindowSizeLocationExecuted(new MyWindowSizeAndLocation(senderWindow.Left, senderWindow.Top, senderWindow.RenderSize, senderWindow.WindowState, null, senderWindow));
            }
        }

        /// <summary>
        /// Public entry that stores a snapshot, raising StaticPropertyChanged whenever it is a
        /// different object from the stored one.
        /// </summary>
        public static void NotifyMyOwnerWindowSizeLocationExecuted(MyWindowSizeAndLocation inSizeAndLocation)
        {
            MyOwnerWindowSizeAndLocation = inSizeAndLocation;
        }

        /// <summary>
        /// Static counterpart of PropertyChanged, raised for the static properties; handlers
        /// receive a null sender.
        /// </summary>
        public static event System.ComponentModel.PropertyChangedEventHandler StaticPropertyChanged;

        private static void StaticNotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            StaticPropertyChanged?.Invoke(null, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Instance notifications, raised in this class only by Unregister_ConfigChangeHandler and
        /// ActiveUser.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
