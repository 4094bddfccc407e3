/*
 * Wraps an IEdgeRetrievalTask so that its Progress and State become notifying properties. Update
 * refreshes them from a newer task object. TaskId, the time range and DeviceId are read live from
 * the task given at construction. Metadata is parsed once from the task's XML string and compared
 * with the current user's name to set IsCreatedByCurrentUser.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Data.EdgeRetrieval;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.RemoteClient.Application.UI.Notification;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    internal class RetrievalTaskDecorator : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor; Update does not replace it. The pass-through properties
        /// keep reading the construction-time object.
        /// </summary>
        private IEdgeRetrievalTask _task;
        private int _progress;
        private EdgeRetrievalTaskStates _state;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    FireNofityPropertyChanged(nameof(Progress));
                }
            }
        }

        public EdgeRetrievalTaskStates State
        {
            get
            {
                return _state;
            }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    FireNofityPropertyChanged(nameof(State));
                }
            }
        }

        public long TaskId
        {
            get
            {
                return _task.TaskId;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return _task.StartTime;
            }
        }

        public DateTime EndTime
        {
            get
            {
                return _task.EndTime;
            }
        }

        public Guid DeviceId
        {
            get
            {
                return _task.DeviceId;
            }
        }

        public RetrievalMetadata Metadata { get; private set; }

        public bool IsCreatedByCurrentUser { get; private set; }

        /// <summary>
        /// Starts empty, and this class never adds to it.
        /// </summary>
        public List<IEdgeRetrievalTaskSubscriber> Subscribers { get; private set; }
        

        public RetrievalTaskDecorator(IEdgeRetrievalTask task, string currentUser)
        {
            Subscribers = new List<IEdgeRetrievalTaskSubscriber>();
            _task = task;
            // Metadata must be read before UpdateIsCurrentUserTask, which compares its UserName.
            Update(task);
            this.Metadata = ReadMetadata(_task);
            UpdateIsCurrentUserTask(currentUser);
        }

        internal void Update(IEdgeRetrievalTask updatedTask)
        {
            // Each setter raises PropertyChanged only when the value differs, so repeating an
            // identical update is silent. Progress is notified before State.
            Progress = updatedTask.Progress;
            State = updatedTask.State;
        }

        private void FireNofityPropertyChanged(string propertyName)
        {
            // Copying to a local means a handler removed between the check and the call cannot
            // cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal static RetrievalMetadata ReadMetadata(IEdgeRetrievalTask task)
        {
            try
            {
                // Null or empty metadata yields a default RetrievalMetadata instead of a parse
                // attempt.
                if (string.IsNullOrEmpty(task.Metadata))
                {
                    return new RetrievalMetadata();
                }

                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // DTDs in the metadata string are skipped rather than processed.
                settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                using (System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(task.Metadata), settings))
                {
                    System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(RetrievalMetadata));
                    return (RetrievalMetadata)xmlSerializer.Deserialize(xmlReader);
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (ArgumentNullException)
            {
            }
            catch (InvalidCastException)
            {
            }
            
            // Reached after a parse failure caught above, which also yields a default instance.
            return new RetrievalMetadata();
        }

        private void UpdateIsCurrentUserTask(string currentUser)
        {
            // string.Equals here is an ordinal, case-sensitive comparison.
            if (this.Metadata != null && this.Metadata.UserName.Equals(currentUser))
			{
                IsCreatedByCurrentUser = true;
            }
            else
			{
                IsCreatedByCurrentUser = false;
            }
        }
    }
}
