using System;
using System.Xml;
using VideoOS.Management.VmoClient;


namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    /// <summary>
    /// State of a remote retrieval task.
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Inactive, task is not yet started
        /// </summary>
        Inactive,

        /// <summary>
        /// Task has been stopped, either manually or by the system due to error.
        /// If the server has been unavailable, for example, tasks are appointed this state on restart of system.
        /// </summary>
        Stopped,

        /// <summary>
        /// Task has failed
        /// </summary>
        Failed,

        /// <summary>
        /// Task is running
        /// </summary>
        InProgress,

        /// <summary>
        /// Task is succeeded
        /// </summary>
        Succeeded,

        /// <summary>
        /// Task try to stop.
        /// </summary>
        Stopping,

        /// <summary>
        /// Unknown state
        /// </summary>
        Unknown,

        /// <summary>
        /// The recording has been removed
        /// </summary>
        Removed
    }

    /// <summary>
    /// Represents a remote retrieval task.
    /// </summary>
    public class RetrievalTask
    {
        #region Private fields
        /// <summary>
        /// Public wrapper over a task; states, owner and creation time are derived from it.
        /// </summary>
        private readonly IRemoteRetrievalTask _task;
        /// <summary>
        /// Parsed creation time is cached, but a failed parse leaves MinValue and is retried on
        /// each read.
        /// </summary>
        private DateTime _creationTime = DateTime.MinValue; // DateTime.MinValue means value not set
        #endregion

        #region Constructors

        internal RetrievalTask(IRemoteRetrievalTask task)
        {
            _task = task;
        }

        #endregion

        #region Public instance methods

        /// <summary>
        /// Cancels the remote retrieval of remote recordings.
        /// </summary>
        /// <exception cref="UnauthorizedAccessException">Authenticated user is not allowed to cancel retrieval tasks.
        /// </exception>
        public void Stop()
        {
            _task.Stop();
        }

        /// <summary>
        /// Refreshes the remote retrieval task from the server.
        /// </summary>
        public void Refresh()
        {
            _task.Refresh();
        }

        /// <summary>
        /// Clears the result from remote retrieval task at server to save disk space.
        /// </summary>
        public void Cleanup()
        {
            _task.Cleanup();
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Task state
        /// </summary>
        public TaskState State
        {
            get
            {
                //map server states to this class
                switch (_task.Status)
                {
                    case AsyncTaskStatus.Failed:
                        return TaskState.Failed;
                    case AsyncTaskStatus.Inactive:
                        return TaskState.Inactive;
                    case AsyncTaskStatus.InProgress:
                        return TaskState.InProgress;
                    case AsyncTaskStatus.Succeeded:
                        return TaskState.Succeeded;
                    case AsyncTaskStatus.Stopped:
                        return TaskState.Stopped;
                    case AsyncTaskStatus.Stopping:
                        return TaskState.Stopping;
                    case AsyncTaskStatus.Unknown:
                        return TaskState.Unknown;
                    case AsyncTaskStatus.Removed:
                        return TaskState.Removed;
                    default:
                        // A status added on the server side that is not mapped here is logged and
                        // reported as Failed instead of throwing.
                        EnvironmentManager.Instance.Log(true, "RetrievalTask", "Unknown Exception Status:" + _task.Status.ToString());
                        return TaskState.Failed;
                }
            }
        }

        /// <summary>
        /// ID of the remote device from which recordings will be retrieved.
        /// </summary>
        public Guid DeviceId
        {
            get { return _task.DeviceId; }
        }

        /// <summary>
        /// Name of the remote device from which recordings are being retrieved.
        /// </summary>
        public string DeviceName
        {
            get { return _task.DeviceName; }
        }

        /// <summary>
        /// Time of the beginning of the portion of recordings to retrieve.
        /// </summary>
        public DateTime StartTime
        {
            get { return _task.EdgeStartTime; }
        }

        /// <summary>
        /// Time of the end of the portion of recordings to retrieve.
        /// </summary>
        public DateTime EndTime
        {
            get { return _task.EdgeEndTime; }
        }

        /// <summary>
        /// The time of the task was created.
        /// </summary>
        public DateTime CreationTime
        {
            get
            {
                if (_creationTime != DateTime.MinValue)
                {
                    return _creationTime;
                }

                // Get the creation time of the task from the task's meta data
                if (!string.IsNullOrEmpty(_task.Metadata))
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.LoadXml(_task.Metadata);
                        // Only the first child is read, so an XML declaration or comment before
                        // the root element makes the Created lookup fail and MinValue is returned.
                        if (doc.FirstChild != null)
                        {
                            XmlNode item = doc.FirstChild.Attributes.GetNamedItem("Created");
                            if (item != null && item.Value != null)
                            {
                                // Parsed as UTC to match CreateMetadata; a badly formed value
                                // throws FormatException, which is caught below.
                                _creationTime = XmlConvert.ToDateTime(item.Value, XmlDateTimeSerializationMode.Utc);
                                return _creationTime;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        // Don't care, proceed to return DateTime.MinValue
                    }
                    catch (XmlException)
                    {
                        // Don't care, proceed to return DateTime.MinValue
                    }
                }
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Name of the user who created/owns the task.
        /// </summary>
        public string User
        {
            get
            {
                // Strips the basic-user prefix added on the way in, so callers see the plain
                // account name.
                return StripBasic(Metadata.GetUser(_task.Metadata));
            }
        }

        /// <summary>
        /// Percentage of task completed.
        /// </summary>
        public int PercentCompleted
        {
            get { return _task.PercentCompleted; }
        }
        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns if the given object is equal to this object.
        /// Two retrieval tasks are equal if they are both for the same device and have the same remote identifier.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            RetrievalTask otherTask = obj as RetrievalTask;
            if (otherTask == null)
            {
                return false;
            }

            return Equals(otherTask);
        }

        /// <summary>
        /// Returns if the given retrieval task is equal to this one.
        /// </summary>
        /// <param name="task">The other retrieval task.</param>
        /// <returns>True if equal, false otherwise.</returns>
        public bool Equals(RetrievalTask task)
        {
            if (task == null)
            {
                return false;
            }

            // Equality uses only the task id and device id, so wrappers of the same server task
            // compare equal even if status or progress differ.
            return _task.Id == task._task.Id &&
                   _task.DeviceId == task.DeviceId;
        }

        /// <summary>
        /// Returns this object's hash code.
        /// </summary>
        /// <returns>This object's hash code.</returns>
        public override int GetHashCode()
        {
            // Uses the same two fields as Equals so equal tasks hash alike.
            return _task.Id.GetHashCode() ^ _task.DeviceId.GetHashCode();
        }
        #endregion

        #region Private Static Methods
        private static string StripBasic(string username)
        {
            // Removes the prefix anywhere in the name, e.g. "[BASIC]\alice" becomes "alice".
            return username.Replace("[BASIC]\\", "");
        }
        #endregion
    }
}
