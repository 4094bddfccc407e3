/*
 * Exports access control events on a dedicated background thread. The export pages events from the
 * event servers of the selected systems, aggregates and orders them, optionally collects one JPEG
 * snapshot per related camera, and writes each event into an ExportDocument saved to the
 * destination file. Progress is reported in thirds: 0–33 while fetching events, 33–66 for
 * snapshots, 66–99 while building the document, and 100 at the end. Every assignment to Status
 * raises StatusChanged on the thread doing the assignment, which is usually the export thread.
 * StopExport sets a volatile flag that the thread checks between steps, and the thread returns
 * early when it sees the flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Diagnostics.Logging;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.AccessControl;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    internal class EventExporter
    {
        /// <summary>
        /// The empty delegate lets Status raise the event without a null check when no one has
        /// subscribed.
        /// </summary>
        public event EventHandler StatusChanged = delegate { };

        private Thread _thread = null;

        private ExportStatus _status;

        /// <summary>
        /// The setter replaces the whole status object and notifies subscribers each time, so
        /// subscribers always see a complete State, Progress and ProgressText together.
        /// </summary>
        public ExportStatus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                StatusChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Starts as true and is set to false only by StartExport. It is volatile because
        /// StopExport writes it on the caller's thread while ExportThread reads it.
        /// </summary>
        private volatile bool _stopThread = true;

        public EventExporter()
        {
            Status = new ExportStatus
            {
                State = ExportState.NotStarted,
                Progress = 0,
                ProgressText = Strings.ExportPending
            };
        }

        private ExportSettings _exportSettings = null;

        /// <summary>
        /// The settings object is shared with the export thread, which writes DowntimeData,
        /// FaultedSystems and ExportState back into it. The thread copies the caller's culture and
        /// UI culture so that formatted progress text matches the UI.
        /// </summary>
        public void StartExport(ExportSettings exportSettings)
        {
            _exportSettings = exportSettings;

            _stopThread = false;

            _thread = new Thread(ExportThread);
            _thread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _thread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _thread.IsBackground = true;
            _thread.Name = "Access Control Events Export Thread";
            _stopThread = false;

            Status = new ExportStatus
            {
                State = ExportState.InProgress,
                Progress = 0,
                ProgressText = Strings.ExportInitializing
            };

            _thread.Start();
        }

        /// <summary>
        /// Does nothing if no export thread has been started. With join set to false, the call
        /// returns without waiting, and the thread ends on its next check of the stop flag.
        /// </summary>
        public void StopExport(bool join)
        {
            if (_thread != null)
            {
                Status = new ExportStatus
                {
                    State = ExportState.Stopping,
                    Progress = 0,
                    ProgressText = Strings.ExportCancelling
                };

                _stopThread = true;

                if (join)
                {
                    _thread.Join();
                }

                // Clearing the reference makes a second StopExport call a no-op.
                _thread = null;

                Status = new ExportStatus
                {
                    State = ExportState.Stopped,
                    Progress = 0,
                    ProgressText = Strings.ExportCancelled
                };
            }
        }

        /// <summary>
        /// The export thread fills in results such as FaultedSystems and ExportState, so these are
        /// complete only after the thread has finished.
        /// </summary>
        public ExportSettings ExportSettings
        {
            get
            {
                return _exportSettings;
            }
        }

        /// <summary>
        /// Any exception, including an AggregateException from task.Wait when a search task faults,
        /// goes to the final catch and marks the export as Failed.
        /// </summary>
        private void ExportThread()
        {
            try
            {
                var events = new List<AccessControlEventLine>();
                var faultedEventServers = new List<ServerId>();
                var totalServersRequested = 0;

                // This list shrinks as servers finish or fail. totalServersRequested keeps its
                // starting size for the final Failed-versus-CompletedWithErrors decision.
                var eventServers = AccessControlManager.Instance.GetAccessControlSystemEventServers(_exportSettings.Systems, new Version(3, 3, 0, 0));

                totalServersRequested = eventServers.Count;

                const int pageSize = 1000;
                var pageIndex = 0;
                // Downtime data is requested only with the first page, and only when ShowDowntimes
                // is set. Later pages use the plain page search.
                var useDowntimes = true;
                
                while (true)
                {
                    //We estimate that 33% of the progress is event fetching. Even though we do not have a properly defined 
                    //estimated count of events this should work as we use the previously populated time span and since we
                    //use incremental page fetching that approximates duration
                    Status = new ExportStatus
                    {
                        State = ExportState.InProgress,
                        Progress = (int)((events.Count / (double)_exportSettings.EstimatedEventCount) * 33d),
                        ProgressText = string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.ExportRetrievingEventsProcess,
                            events.Count,
                            _exportSettings.EstimatedEventCount)
                    };

                    if (_stopThread)
                    {
                        return;
                    }

                    Task<SearchEventPageResult> task;
                    // Example: with EstimatedEventCount 3000 and 1500 events fetched, the status
                    // above reports (1500 / 3000) × 33 = 16.5, truncated to 16.
                    if (useDowntimes && _exportSettings.ShowDowntimes)
                    {
                        task = AccessControlManager.Instance.SearchEventPageWithDowntimesAsync(
                            Guid.NewGuid(),
                            _exportSettings.SearchGroup,
                            _exportSettings.SearchOrders,
                            AccessControlManager.Instance.GetAccessControlSystemsOnServers(eventServers),
                            pageIndex,
                            pageSize,
                            _exportSettings.StartTime,
                            _exportSettings.EndTime);

                        task.Wait();

                        if (!task.IsCompleted)
                        {
                            Status = new ExportStatus
                            {
                                State = ExportState.Failed,
                                Progress = 0,
                                ProgressText = Strings.ExportDetailsStatusTextFailed
                            };
                            return;
                        }

                        _exportSettings.DowntimeData = task.Result.DowntimeData;
                        useDowntimes = false;
                    }
                    else
                    {
                        task = AccessControlManager.Instance.SearchEventPageAsync(
                            Guid.NewGuid(),
                            _exportSettings.SearchGroup,
                            _exportSettings.SearchOrders,
                            AccessControlManager.Instance.GetAccessControlSystemsOnServers(eventServers),
                            pageIndex,
                            pageSize);

                        task.Wait();

                        if (!task.IsCompleted)
                        {
                            Status = new ExportStatus
                            {
                                State = ExportState.Failed,
                                Progress = 0,
                                ProgressText = Strings.ExportDetailsStatusTextFailed
                            };
                            return;
                        }
                    }


                    // Finished servers are removed so that the next page queries only servers that
                    // still have events to return.
                    if (task.Result.CompletedServers != null)
                    {
                        foreach (var serverId in task.Result.CompletedServers)
                        {
                            eventServers.Remove(serverId);
                        }
                    }

                    // Faulted servers are recorded for the error report and also removed, so they
                    // are not queried again.
                    if (task.Result.FaultedServers != null)
                    {
                        faultedEventServers.AddRange(task.Result.FaultedServers);

                        foreach (var serverId in task.Result.FaultedServers)
                        {
                            eventServers.Remove(serverId);
                        }
                    }

                    events.AddRange(task.Result.AccessControlEvents);
                    // Paging stops when no server is left or a page returns no events, whichever
                    // comes first.
                    if (eventServers.Count < 1 || task.Result.AccessControlEvents.Count() < 1)
                    {
                        break;
                    }
                    pageIndex++;
                }

                // This runs before aggregation, so the faulted systems are known even if the
                // document step is stopped.
                _exportSettings.FaultedSystems = GetFaultedSystems(faultedEventServers);

                events = AccessControlAggregator.AggregateOrderAccessControlEvents(events, _exportSettings.SearchOrders).ToList();

                // Keyed by event line. Each value holds one camera-name and JPEG-bytes pair per
                // related camera; the bytes are null when no close enough frame was found.
                var snapshots = new Dictionary<AccessControlEventLine, List<Tuple<string, byte[]>>>();
                if (_exportSettings.IncludeSnapshots)
                {
                    Status = new ExportStatus
                    {
                        State = ExportState.InProgress,
                        Progress = 33,
                        ProgressText = Strings.ExportRetrievingSnapshots
                    };

                    // First pass: events are grouped by camera so that each camera's video source
                    // is opened once. Only related items of kind Camera that the configuration can
                    // resolve are counted. The counter holds the number of event-camera pairs and
                    // is the denominator of the snapshot progress.
                    var snapshotIternations = 0;
                    var cameraEvents = new Dictionary<FQID, List<AccessControlEventLine>>();
                    foreach (var eventLine in events)
                    {
                        if (_stopThread)
                        {
                            return;
                        }

                        foreach (var item in eventLine.FullEvent.RelatedSurveillanceItems.Distinct())
                        {
                            if (_stopThread)
                            {
                                return;
                            }

                            if (item.Kind == Kind.Camera)
                            {
                                var camera = VideoOS.Platform.Configuration.Instance.GetItem(item);
                                if (camera != null)
                                {
                                    if (!cameraEvents.ContainsKey(camera.FQID))
                                    {
                                        cameraEvents.Add(camera.FQID, new List<AccessControlEventLine>());
                                    }
                                    cameraEvents[camera.FQID].Add(eventLine);
                                    ++snapshotIternations;
                                }
                            }
                        }
                    }

                    var adjustSnapshotsIterator = 0;
                    foreach (var cameraFqid in cameraEvents.Keys)
                    {
                        if (_stopThread)
                        {
                            return;
                        }

                        var camera = VideoOS.Platform.Configuration.Instance.GetItem(cameraFqid);
                        var jpegVideoSource = new JPEGVideoSource(camera);
                        // Each camera source is closed after its events are processed, and also
                        // when a stop request interrupts its loop.
                        jpegVideoSource.Init(120, 90);

                        foreach (var eventLine in cameraEvents[cameraFqid])
                        {
                            if (_stopThread)
                            {
                                jpegVideoSource.Close();
                                return;
                            }

                            // GetAtOrBefore returns a frame at or before the event time. The frame
                            // is kept only if it is at most 2 seconds older. For example, an event
                            // at 5.0 s with a frame at 3.5 s gives a difference of 1.5 s, so the
                            // frame is kept; a frame at 2.0 s gives 3.0 s, so a null entry is
                            // recorded instead.
                            var item = jpegVideoSource.GetAtOrBefore(eventLine.Time) as JPEGData;
                            var snapshotFound = false;
                            if (item!=null)
                            {
                                var timeDiff = eventLine.Time - item.DateTime;
                                if (timeDiff.TotalSeconds <= 2.0)
                                {
                                    if (!snapshots.ContainsKey(eventLine))
                                    {
                                        snapshots.Add(eventLine, new List<Tuple<string, byte[]>>());
                                    }
                                    snapshots[eventLine].Add(new Tuple<string, byte[]>(camera.Name, item.Bytes));
                                    snapshotFound = true;
                                }
                            }

                            // The camera name is still recorded with null bytes, so every related
                            // camera appears for the event in the document.
                            if (!snapshotFound)
                            {
                                if (!snapshots.ContainsKey(eventLine))
                                {
                                    snapshots.Add(eventLine, new List<Tuple<string, byte[]>>());
                                }
                                snapshots[eventLine].Add(new Tuple<string, byte[]>(camera.Name, null));
                            }

                            ++adjustSnapshotsIterator;
                            //The two "last" sections need to be the last thing to assign to status so that the process
                            //correctly continues / should always be fast enough
                            Status = new ExportStatus
                            {
                                State = ExportState.InProgress,
                                Progress = (int)(33d * ((double)adjustSnapshotsIterator / (double)snapshotIternations)) + 33,
                                ProgressText = string.Format(
                                    CultureInfo.CurrentCulture,
                                    Strings.ExportRetrievingSnapshotsProcess,
                                    adjustSnapshotsIterator,
                                    snapshotIternations)
                            };
                        }
                        jpegVideoSource.Close();
                    }
                }

                // Example progress in this phase: with 100 events, after the 50th event the status
                // reports (50 / 100) × 33 = 16.5, truncated to 16, plus 66, which gives 82.
                using (var document = new ExportDocument(_exportSettings))
                {
                    document.AddFrontPage();

                    Status = new ExportStatus
                    {
                        State = ExportState.InProgress,
                        Progress = 66,
                        ProgressText = Strings.ExportCreatingPdf
                    };

                    for (var i = 0; i < events.Count; i++)
                    {
                        // On a stop request the document is closed without saving, so no output
                        // file is written.
                        if (_stopThread)
                        {
                            document.Close();
                            return;
                        }

                        var eventLine = events[i];
                        var snapshotsForEvent = new List<Tuple<string, byte[]>>();
                        if (snapshots.ContainsKey(eventLine))
                        {
                            snapshotsForEvent.AddRange(snapshots[eventLine]);
                        }
                        document.AddEvent(eventLine, snapshotsForEvent);

                        Status = new ExportStatus
                        {
                            State = ExportState.InProgress,
                            Progress = (int)((double)(i + 1) / (double)events.Count * 33d) + 66,
                            ProgressText = Strings.ExportCreatingPdf
                        };
                    }

                    Status = new ExportStatus
                    {
                        State = ExportState.InProgress,
                        Progress = 99,
                        ProgressText = Strings.ExportSavingPdf
                    };

                    document.Save(_exportSettings.DestinationFile);
                    document.Close();
                }

                // A stop requested after saving leaves the file on disk but does not report a
                // final state.
                if (_stopThread) return;

                // If any system faulted, the number of faulted system names is compared with the
                // number of servers requested at the start. Equal counts mean Failed; fewer mean
                // CompletedWithErrors.
                if (_exportSettings.FaultedSystems.Count() > 0)
                {
                    if (_exportSettings.FaultedSystems.Count() == totalServersRequested)
                    {
                        _exportSettings.ExportState = ExportState.Failed;
                        Status = new ExportStatus
                        {
                            State = ExportState.Failed,
                            Progress = 100,
                            ProgressText = Strings.ExportDetailsStatusTextFailed
                        };
                    }
                    else
                    {
                        _exportSettings.ExportState = ExportState.CompletedWithErrors;
                        Status = new ExportStatus
                        {
                            State = ExportState.CompletedWithErrors,
                            Progress = 100,
                            ProgressText = Strings.ExportDetailsStatusTextCompletedWithErrors
                        };
                    }
                }
                else
                {
                    _exportSettings.ExportState = ExportState.Complete;
                    Status = new ExportStatus
                    {
                        State = ExportState.Complete,
                        Progress = 100,
                        ProgressText = Strings.ExportDetailsStatusTextCompleted
                    };
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The settings and status are both set to
                // Failed with progress 100.
                var logger = LogManager.GetLogger("ClientLogger");
                if (logger != null)
                {
                    logger.LogError("Access Control report failed with exception: " + ex.Message);
                }

                _exportSettings.ExportState = ExportState.Failed;
                Status = new ExportStatus
                {
                    State = ExportState.Failed,
                    Progress = 100,
                    ProgressText = Strings.ExportDetailsStatusTextFailed
                };
            }
        }

        /// <summary>
        /// Maps faulted servers back to the names of the selected systems they host. Example:
        /// systems A and B sit on server S1 and C on S2; if S1 faulted, the result holds the names
        /// of A and B. Systems with no event server, or with no system manager, are left out.
        /// </summary>
        private IEnumerable<string> GetFaultedSystems(IEnumerable<ServerId> faultedServers)
        {
            var faultedSystems = new List<string>();
            if (faultedServers.Count() > 0)
            {
                var systemsByServer = new Dictionary<ServerId, List<Guid>>();
                foreach (var systemId in _exportSettings.Systems)
                {
                    var eventServer = AccessControlManager.Instance.GetAccessControlSystemEventServer(systemId);
                    if (eventServer != null)
                    {
                        List<Guid> serverSystems;
                        if (systemsByServer.TryGetValue(eventServer, out serverSystems))
                        {
                            serverSystems.Add(systemId);
                        }
                        else
                        {
                            systemsByServer.Add(eventServer, new List<Guid> { systemId });
                        }
                    }
                }

                foreach (ServerId serverId in faultedServers)
                {
                    List<Guid> serverSystems;
                    if (systemsByServer.TryGetValue(serverId, out serverSystems))
                    {
                        foreach (var systemId in serverSystems)
                        {
                            var system = AccessControlManager.Instance.GetAccessControlSystemManager(systemId);
                            if (system != null)
                            {
                                faultedSystems.Add(system.Name);
                            }
                        }
                    }
                }
            }

            return faultedSystems;
        }
    }
}
