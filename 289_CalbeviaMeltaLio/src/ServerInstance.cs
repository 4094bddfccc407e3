/*
 * Drives recording and user-defined events on a video management server through the VideoOS
 * Platform SDK, and answers each command with a JSON-style string. Each public command logs in
 * first, then turns the caller's object-id strings into FQIDs using cached camera and trigger
 * lists. Those lists are rebuilt by walking the configuration item tree whenever they are empty.
 * StartRecording can start one background thread per camera that waits the requested seconds and
 * then calls StopRecording, and a per-camera AutoResetEvent lets a later start or stop cancel that
 * wait. SetLogfile must be called before any command, because the commands log through _logfile
 * before doing anything else.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infinias.EAC.RuleAction.Discovery;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;
using System.Net;
using log4net;
using System.Threading;

namespace Calbevia.MeltaLio
{
    public class ServerInstance : DeviceInstance<ServerInstance>
    {
        /// <summary>
        /// Camera FQIDs filled by GetCameraNames and searched by FQIDFromCameraId; the list is only
        /// refilled when it is empty.
        /// </summary>
        private List<FQID> _cameras;
        /// <summary>
        /// Trigger FQIDs filled by GetUserDefinedEvents and searched by FQIDFromTriggerId, with the
        /// same refill-when-empty rule.
        /// </summary>
        private List<FQID> _triggers;
        /// <summary>
        /// Set once SDK Environment.Initialize has run for this instance, so Login initializes only
        /// on its first call.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// Keyed by camera id string; holds the thread that will stop recording once that camera's
        /// duration has elapsed.
        /// </summary>
        private Dictionary<string, Thread> _durationThreads;
        /// <summary>
        /// Keyed by the same camera id; setting an event wakes the matching duration thread so it
        /// exits without stopping recording.
        /// </summary>
        private Dictionary<string, AutoResetEvent> _abortEvents;
        private ILog _logfile;

        public ServerInstance() : base()
        {
            _durationThreads = new Dictionary<string, Thread>();
            _abortEvents = new Dictionary<string, AutoResetEvent>();
            _cameras = new List<FQID>();
            _triggers = new List<FQID>();
        }

        public ServerInstance(string name, string ip, bool needsCredentials, DeviceConfiguration config) : base(name, ip, "XP-R0-TE-CT-00-00", 0, config)
        {
            _durationThreads = new Dictionary<string, Thread>();
            _abortEvents = new Dictionary<string, AutoResetEvent>();
            _cameras = new List<FQID>();
            _triggers = new List<FQID>();
        }

        /// <summary>
        /// Copies IPAddress, Name and Id from the contract; the collections start empty, as in the
        /// other constructors.
        /// </summary>
        public ServerInstance(ServerInstanceContract contract)
            : base()
        {
            IPAddress = contract.IPAddress;
            Name = contract.Name;
            Id = contract.Id;
            _durationThreads = new Dictionary<string, Thread>();
            _abortEvents = new Dictionary<string, AutoResetEvent>();
            _cameras = new List<FQID>();
            _triggers = new List<FQID>();
        }

        public void SetLogfile(ILog logfile)
        {
            _logfile = logfile;
        }

        public string StartRecording(CamerasFormData input, string format)
        {
            _logfile.DebugFormat("StartRecording called");
            Login();
            // An empty list returns a failure string at once, and no command is sent.
            if (input.CameraFqids.Count == 0)
            {
                return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":No Camera FQIDs were supplied! }}");

            }
            string errors = string.Empty;
            foreach (var id in input.CameraFqids)
            {
                // An unknown id returns a failure immediately, but cameras earlier in the list
                // have already been told to start recording.
                var fqid = FQIDFromCameraId(id);
                if (fqid == null)
                {
                    return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":FQID {0} does not exist! }}", id);
                }
                // Cancels any pending timed stop for this camera. If the camera has no entry yet,
                // the indexer throws KeyNotFoundException and the empty catch moves on. Otherwise,
                // Set makes the old thread's WaitOne return true, so it exits without stopping,
                // and Join waits up to 5 seconds for it.
                try
                {
                    var oldthread = _durationThreads[id];
                    _abortEvents[id].Set();
                    _logfile.DebugFormat("Killing off previous Start Recording operation for camera Id {0}", id);
                    oldthread.Join(5000);
                }
                catch
                {
                }
                _logfile.DebugFormat("Calling StartRecording for Camera {0}", id);
                // Each item SendMessage returns is appended with a leading comma, so two items "a"
                // and "b" give ",a,b".
                var returnItems = EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.StartRecordingCommand), fqid);
                foreach (var item in returnItems)
                {
                    errors += "," + item.ToString();
                }
                // With a Duration of zero or less, no thread is started and recording runs until
                // StopRecording is called. The event is stored before the thread starts so that
                // the contract and the dictionary hold the same instance.
                if (input.Duration > 0)
                {
                    _logfile.DebugFormat("Duration for camera Id {0} is non-zero, so starting a thread to manage stopping recording", id);
                    _abortEvents[id] = new AutoResetEvent(false);
                    _durationThreads[id] = new Thread(StartRecordingElapsed);
                    _durationThreads[id].IsBackground = true;
                    _durationThreads[id].Start(new DurationElapsedContract(id, input.Duration, _abortEvents[id]));
                }

            }

            // errorList is the literal null when SendMessage returned no items for any camera.
            return string.Format("{{ \"success\":true, \"data\":null, \"errorList\":{0} }}", errors.Length > 0 ? errors : "null");

        }

        /// <summary>
        /// Validates and resolves ids the same way as StartRecording, and also cancels a pending
        /// timed stop so it cannot fire after this explicit stop.
        /// </summary>
        public string StopRecording(CamerasFormData input, string format)
        {
            _logfile.DebugFormat("StopRecording called");
            Login();
            if (input.CameraFqids.Count == 0)
            {
                return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":No Camera FQIDs were supplied! }}");

            }


            string errors = string.Empty;
            foreach (var id in input.CameraFqids)
            {
                var fqid = FQIDFromCameraId(id);
                if (fqid == null)
                {
                    return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":FQID {0} does not exist! }}", id);
                }
                try
                {
                    var oldthread = _durationThreads[id];
                    _abortEvents[id].Set();
                    _logfile.DebugFormat("Killing off previous Start Recording operation for camera Id {0}", id);
                    oldthread.Join(5000);
                }
                catch
                {
                }
                _logfile.DebugFormat("Calling StopRecording for Camera {0}", id);
                var returnItems = EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.StopRecordingCommand), fqid);
                foreach (var item in returnItems)
                {
                    errors += "," + item.ToString();
                }
            }

            return string.Format("{{ \"success\":true, \"data\":null, \"errorList\":{0} }}", errors.Length > 0 ? errors : "null");

        }


        /// <summary>
        /// Resolves ids against the trigger list instead of the camera list, and sends
        /// TriggerCommand with a default FQID as the related item. It starts no threads.
        /// </summary>
        public string SendUserDefinedEvent(CamerasFormData input, string format)
        {
            _logfile.DebugFormat("SendUserDefinedEvent called");
            Login();
            if (input.EventFqids.Count == 0)
            {
                return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":No Event FQIDs were supplied! }}");

            }

            string errors = string.Empty;
            foreach (var id in input.EventFqids)
            {
                var fqid = FQIDFromTriggerId(id);
                if (fqid == null)
                {
                    return string.Format("{{ \"success\":false, \"data\":null, \"errorList\":FQID {0} does not exist! }}", id);
                }
                _logfile.DebugFormat("Calling Send User-Defined Event for Camera {0}", id);
                var returnItems = EnvironmentManager.Instance.SendMessage(new Message(MessageId.Control.TriggerCommand, default(FQID)), fqid);
                foreach (var item in returnItems)
                {
                    errors += "," + item.ToString();
                }

            }

            return string.Format("{{ \"success\":true, \"data\":null, \"errorList\":{0} }}", errors.Length > 0 ? errors : "null");

        }


        /// <summary>
        /// Builds an http URL from IPAddress. It adds the server with the credentials from
        /// GetCredentials only when the server is not yet connected, logs in only when not yet
        /// logged in, and checks again after each step, throwing if the check still fails.
        /// </summary>
        private void Login()
        {
            var url = string.Format("http://{0}", this.IPAddress);
            System.Uri u = new System.UriBuilder(url).Uri;
            _logfile.DebugFormat("Logging into {0} using Windows credentials {1}", url, GetCredentials().Username);
            if (!_initialized)
            {
                VideoOS.Platform.SDK.Environment.Initialize();
                _initialized = true;
            }
            if (!VideoOS.Platform.SDK.Environment.IsServerConnected(u))
            {
                System.Net.NetworkCredential n = new System.Net.NetworkCredential(GetCredentials().Username, GetCredentials().Password, GetCredentials().Domain);
                VideoOS.Platform.SDK.Environment.AddServer(u, n);
                if (!VideoOS.Platform.SDK.Environment.IsServerConnected(u))
                {
                    throw new Exception(string.Format("Could not connect to {0} using your current credentials", url));
                }
            }
            if (!VideoOS.Platform.SDK.Environment.IsLoggedIn(u))
            {
                VideoOS.Platform.SDK.Environment.Login(u, true);
                if (!VideoOS.Platform.SDK.Environment.IsLoggedIn(u))
                {
                    throw new Exception(string.Format("Could not connect to {0} using your current credentials", url));
                }
            }
        }

        /// <summary>
        /// Logs out of the SDK environment and then removes every registered server from it.
        /// </summary>
        private void Logout()
        {
            VideoOS.Platform.SDK.Environment.Logout();
            VideoOS.Platform.SDK.Environment.RemoveAllServers();
        }

        /// <summary>
        /// Body of the duration thread. The argument must be a DurationElapsedContract, and
        /// anything else only logs and returns. Exceptions are swallowed, so the thread simply
        /// ends.
        /// </summary>
        private void StartRecordingElapsed(object o)
        {
            DurationElapsedContract duration = o as DurationElapsedContract;
            if (duration == null)
            {
                _logfile.DebugFormat("DurationElapsedContract is null");
                return;
            }
            try
            {
                _logfile.DebugFormat("Waiting for StopRecord duration of {0} seconds to elapse for Camera {1}", duration.DurationSeconds, duration.Id);
                // The seconds are converted to milliseconds, so 30 waits 30000 ms. A false result
                // means the time ran out and recording is stopped; true means a newer start or
                // stop set the event.
                if (!duration.Stop.WaitOne(duration.DurationSeconds * 1000))
                {
                    this.StopRecording(new CamerasFormData() { CameraFqids = new List<string>() { duration.Id } }, string.Empty);
                }
                else
                {
                    _logfile.DebugFormat("RecordingElapsed thread told to stop for Camera {0}", duration.Id);
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// A failed login is swallowed and the configuration is still read. The camera cache is
        /// rebuilt, and each pair holds the name and the ObjectId string that callers pass back as
        /// a camera id.
        /// </summary>
        public List<NameValuePair> GetCameraNames()
        {
            List<NameValuePair> returnList = new List<NameValuePair>();
            try
            {
                this.Login();
            }
            catch (Exception ex)
            {
            }
            var cameragroups = Configuration.Instance.GetItems();
            var cameras = FindAllCameras(cameragroups);
            //Load the camera list
            _cameras.Clear();
            foreach (var camera in cameras)
            {
                _cameras.Add(camera.FQID);
                returnList.Add(new NameValuePair(camera.Name, camera.FQID.ObjectId.ToString()));
            }
            return returnList;
        }

        public List<NameValuePair> GetUserDefinedEvents()
        {
            List<NameValuePair> returnList = new List<NameValuePair>();
            try
            {
                this.Login();
            }
            catch (Exception ex)
            {
            }
            // Walks the same top-level configuration items as GetCameraNames, but collects trigger
            // events into the trigger cache.
            var cameragroups = Configuration.Instance.GetItems();
            var triggers = FindAllUserDefinedEvents(cameragroups);
            //Load the trigger list
            _triggers.Clear();
            foreach (var trigger in triggers)
            {
                _triggers.Add(trigger.FQID);
                returnList.Add(new NameValuePair(trigger.Name, trigger.FQID.ObjectId.ToString()));
            }
            return returnList;
        }


        /// <summary>
        /// Descends recursively into every item whose FolderType is not No. A leaf camera is added
        /// only if it is not already among the items collected so far in this call.
        /// </summary>
        private List<Item> FindAllCameras(List<Item> folders)
        {
            var allCameras = new List<Item>();
            foreach (var folder in folders)
            {
                if (folder.FQID.FolderType != VideoOS.Platform.FolderType.No)
                {
                    allCameras.AddRange(FindAllCameras(folder.GetChildren()));
                }
                else if (folder.FQID.FolderType == VideoOS.Platform.FolderType.No && folder.FQID.Kind == VideoOS.Platform.Kind.Camera)
                {
                    if(!allCameras.Contains(folder))
                    { 
                        allCameras.Add(folder);
                    }
                }
            }
            return allCameras;
        }

        /// <summary>
        /// Same walk as FindAllCameras, but it keeps TriggerEvent leaves and makes no Contains
        /// check, so an event reached through two folders appears twice.
        /// </summary>
        private List<Item> FindAllUserDefinedEvents(List<Item> folders)
        {
            var allTriggers = new List<Item>();
            foreach (var folder in folders)
            {
                if (folder.FQID.FolderType != VideoOS.Platform.FolderType.No)
                {
                    allTriggers.AddRange(FindAllUserDefinedEvents(folder.GetChildren()));
                }
                else if (folder.FQID.FolderType == VideoOS.Platform.FolderType.No && folder.FQID.Kind == VideoOS.Platform.Kind.TriggerEvent)
                {
                    allTriggers.Add(folder);
                }
            }
            return allTriggers;
        }


        /// <summary>
        ///     Removes duplicates (can this ever happen but keeping just to be safe
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<Item> RemoveDuplicates(List<Item> list)
        {
            System.Collections.Hashtable hashTable = new System.Collections.Hashtable();
            var output = new List<Item>();
            foreach (var item in list)
            {
                if (hashTable[item.FQID.ObjectId] == null)
                {
                    hashTable[item.FQID.ObjectId] = "AlreadyAdded";
                    output.Add(item);
                }
            }
            return output;
        }

        /// <summary>
        /// Loads the cache when it is empty, then matches on the exact string form of ObjectId. A
        /// camera added on the server after the cache was filled is not found until GetCameraNames
        /// runs again.
        /// </summary>
        private FQID FQIDFromCameraId(string id)
        {
            FQID fqid = null;
            if (_cameras.Count == 0)
            {
                this.GetCameraNames();                
            }
            try
            {
                fqid = _cameras.First(t => t.ObjectId.ToString() == id);
            }
            catch(Exception ex)
            {
            }
            return fqid;
        }

        /// <summary>
        /// Works the same as FQIDFromCameraId, but over the trigger cache, which
        /// GetUserDefinedEvents fills.
        /// </summary>
        private FQID FQIDFromTriggerId(string id)
        {
            FQID fqid = null;
            if (_triggers.Count == 0)
            {
                this.GetUserDefinedEvents();
            }
            try
            {
                fqid = _triggers.First(t => t.ObjectId.ToString() == id);
            }
            catch (Exception ex)
            {
            }
            return fqid;
        }

    }

    /// <summary>
    /// Carries the camera id, the duration in seconds and the cancel event into
    /// StartRecordingElapsed through the thread's single object argument.
    /// </summary>
    internal class DurationElapsedContract
    {
        public DurationElapsedContract(string cameraId, int duration, AutoResetEvent stop)
        {
            Id = cameraId;
            Stop = stop;
            DurationSeconds = duration;
        }
        public string Id { get; set; }
        public int DurationSeconds { get; set; }
        public AutoResetEvent Stop { get; set; }

    }


}
