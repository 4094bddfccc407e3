/*
 * Client-side background plug-in that acknowledges alarms on request. Init registers one receiver
 * for "Map.AlarmAcknowledge" messages and one for "Map.AlarmAcknowledgeListen", and Close
 * unregisters both. An acknowledge message is handed to the thread pool. The pool work finds the
 * ServerId for the destination's server Guid in the configuration tree, gets an alarm client for
 * that server and acknowledges by the destination's object id. A shared in-progress list, guarded
 * by a lock, keeps a second request for the same object id from starting while one is running.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;
using System.Threading;
using VideoOS.Platform.Util;
using VideoOS.Event.PlatformPlugin.Shared;

namespace VideoOS.Event.PlatformPlugin.Client
{
    public class AlarmBackgroundHandler : BackgroundPlugin
    {
        private object _acknowledgeListenReceiver;
        private object _acknowledgeReceiver;
        private AlarmCommandClientManager _alarmCommandClientManager = new AlarmCommandClientManager();
        /// <summary>
        /// Holds the object ids with an acknowledge queued or running. It is read and written only
        /// under _inProgressLock, since both the receiver and the pool threads touch it.
        /// </summary>
        private List<Guid> _inProgress = new List<Guid>();
        private readonly object _inProgressLock = new object();

        private static Guid AlarmBackgroundHandlerId = new Guid("3035e415-b8e0-474b-b1a2-68de3098f655");
            
        public override void Close()
        {
            RemoveApplicationEventListeners();
        }

        public override Guid Id
        {
            get { return AlarmBackgroundHandlerId; }
        }

        public override void Init()
        {
            SetUpApplicationEventListeners();
        }

        public override string Name
        {
            get { return "Alarm Background handler plug-in"; }
        }

        public override List<EnvironmentType> TargetEnvironments
        {
            get { return new List<EnvironmentType>() { EnvironmentType.Client }; }
        }

        private void SetUpApplicationEventListeners()
        {
            _acknowledgeListenReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(FilterListenReceiver), 
                new MessageIdFilter("Map.AlarmAcknowledgeListen"));

            _acknowledgeReceiver = EnvironmentManager.Instance.RegisterReceiver(
                new MessageReceiver(AcknowledgeAlarmsReceiver),
                new MessageIdFilter("Map.AlarmAcknowledge"));
        }

        private void RemoveApplicationEventListeners()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_acknowledgeListenReceiver);
            EnvironmentManager.Instance.UnRegisterReceiver(_acknowledgeReceiver);
            
            _acknowledgeListenReceiver = null;
            _acknowledgeReceiver = null;
        }

        private object FilterListenReceiver(Message message, FQID destination, FQID source)
        {
            // Replies with the handler itself, so the sender of the listen message gets a non-null
            // answer.
            return this;
        }

        private object AcknowledgeAlarmsReceiver(Message message, FQID destination, FQID source)
        {
            lock(_inProgressLock)
            {
                // A repeat request for an object id already in the list is dropped rather than
                // queued; the id leaves the list when its pool work finishes.
                if (!_inProgress.Contains(destination.ObjectId))
                {
                    _inProgress.Add(destination.ObjectId);
                    ThreadPool.QueueUserWorkItem(Acknowledge, new object[] { message, destination });
                }
            }
            return null;
        }

        void Acknowledge(object parameters)
        {
            object[] values = parameters as object[];
            if (values != null && values.Length == 2)
            {
                Message message = values[0] as Message;
                FQID destination = values[1] as FQID;

                // Only a destination with a non-empty server Guid is acknowledged; otherwise the
                // work just clears the in-progress entry.
                if (destination.ServerId != null && !(destination.ServerId.Id == Guid.Empty))
                {
                    try
                    {
                        ServerId serverId = GetServerIdFromGuid(destination.ServerId.Id, Configuration.Instance.GetItems());
                        IAlarmClient alarmCommandClient = _alarmCommandClientManager.GetAlarmCommandClient(serverId);
                        if (alarmCommandClient != null)
                            alarmCommandClient.AcknowledgeMultipleAlarms(destination.ObjectId);
                    }
                    catch (Exception ex)
                    {
                        // Failures are only traced, so the in-progress entry is still removed
                        // below and later requests for the id can run.
                        System.Diagnostics.Trace.WriteLine(ex.Message);
                        System.Diagnostics.Trace.Flush();
                    }
                }
                lock (_inProgressLock)
                {
                    _inProgress.Remove(destination.ObjectId);
                }
            }
        }

        /// <summary>
        /// Searches depth-first. Folders and servers are searched through their children, and any
        /// other item matches when its own server id Guid equals the one sought. Example: for
        /// Folder, then Server, then Camera with server Guid G, it returns the camera's ServerId
        /// for G; it returns null when nothing matches.
        /// </summary>
        private ServerId GetServerIdFromGuid(Guid guid, List<Item> items)
        {
            foreach (Item item in items)
            {
                if (item.FQID.Kind == Kind.Folder || item.FQID.Kind == Kind.Server)
                {
                    ServerId serverId = GetServerIdFromGuid(guid, item.GetChildren());
                    if (serverId != null)
                        return serverId;
                }
                else
                {
                    if (item.FQID.ServerId.Id.Equals(guid))
                        return item.FQID.ServerId;
                }
            }
            return null;
        }
    }
}
