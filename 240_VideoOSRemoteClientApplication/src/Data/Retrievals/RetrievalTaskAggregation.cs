/*
 * Groups the RetrievalTaskDecorator objects of one retrieval. It exposes their averaged Progress
 * and their State resolved by StateResolver. Created, StartTime, CameraId, User and the
 * current-user flag are copied from a decorator whose device is a camera. The custom
 * PropertyChanged accessor hooks the decorators whenever a handler is attached. Any decorator
 * Progress or State change is then re-raised as both Progress and State of the aggregation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    internal class RetrievalTaskAggregation : INotifyPropertyChanged
    {
        /// <summary>
        /// The constructor replaces this with the caller's list itself, not a copy. Later changes
        /// the caller makes to that list are seen here.
        /// </summary>
        private List<RetrievalTaskDecorator> _tasks = new List<RetrievalTaskDecorator>();

        private DateTime _created;
        private DateTime _startTime;
        private Guid _camerId;
        private bool _isCreatedByCurrentUser;
        private string _user;

        /// <summary>
        /// Backing delegate for the PropertyChanged accessor; FireNofityPropertyChanged invokes it.
        /// </summary>
        public event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Each added handler also attaches task_PropertyChanged to every decorator currently
            // in the list. Decorators added to the list afterwards are not hooked by earlier adds.
            add
            {
                _propertyChanged += value;
                foreach (RetrievalTaskDecorator task in _tasks)
                {
                    task.PropertyChanged += new PropertyChangedEventHandler(task_PropertyChanged);
                }
            }

            remove
            {
                _propertyChanged -= value;
                foreach (RetrievalTaskDecorator task in _tasks)
                {
                    // A newly created delegate with the same target and method compares equal. It
                    // therefore removes one earlier attachment from each decorator.
                    task.PropertyChanged -= new PropertyChangedEventHandler(task_PropertyChanged);
                }
            }
        }

        /// <summary>
        /// Gets the date/time when this task was created.
        /// </summary>
        public DateTime Created 
        { 
            get
            {
                return _created;
            }
            set
            {
                if (_created != value)
                {
                    _created = value;
                    FireNofityPropertyChanged(nameof(Created));
                }
            }
        }

        /// <summary>
        /// Gets the start time of the video in this task.
        /// </summary>
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    FireNofityPropertyChanged(nameof(StartTime));
                }
            }
        }

        /// <summary>
        /// Gets the id of the camera whose video is to be retrieved.
        /// </summary>
        public Guid CameraId 
        { 
            get
            {
                return _camerId;
            }
            set
            {
                if (_camerId != value)
                {
                    _camerId = value;
                    FireNofityPropertyChanged(nameof(CameraId));
                }
            }
        }

        /// <summary>
        /// Gets if this task was created by the logged in user.
        /// </summary>
        public bool IsCreatedByCurrentUser 
        { 
            get
            {
                return _isCreatedByCurrentUser;
            }
            set
            {
                if (_isCreatedByCurrentUser != value)
                {
                    _isCreatedByCurrentUser = value;
                    FireNofityPropertyChanged(nameof(IsCreatedByCurrentUser));
                }
            }
        }

        /// <summary>
        /// Gets the user that created this retrieval.
        /// </summary>
        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                if (_user != value)
                {
                    _user = value;
                    FireNofityPropertyChanged(nameof(User));
                }
            }
        }

        /// <summary>
        /// Gets the progress (0-100) of the task.
        /// </summary>
        public int Progress
        {
            get
            {
                // Returns the integer mean of the task progresses, and 0 for a null or empty list.
                // For example, 50 and 75 give 125 / 2 = 62.
                if (_tasks != null && _tasks.Count > 0)
                {
                    int progress = 0;
                    foreach (RetrievalTaskDecorator task in _tasks)
                    {
                        progress += task.Progress;
                    }
                    progress = progress / _tasks.Count;
                    return progress;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets the state of this task.
        /// </summary>
        public EdgeRetrievalTaskStates State
        {
            get
            {
                if (_tasks != null)
                {
                    // An empty list still goes to the resolver; None is returned only for a null
                    // list.
                    return StateResolver.ResolveState(_tasks);
                }

                return EdgeRetrievalTaskStates.None;
            }
        }

        /// <summary>
        /// Gets the tasks belonging to this aggregation.
        /// </summary>
        internal ReadOnlyCollection<RetrievalTaskDecorator> Tasks
        {
            // Each call returns a new read-only wrapper over the live list, so it reflects later
            // changes to the list.
            get { return new ReadOnlyCollection<RetrievalTaskDecorator>(_tasks); }
        }

        public RetrievalTaskAggregation(List<RetrievalTaskDecorator> tasks, IServerConfiguration serverConfiguration)
        {
            _tasks = tasks;
            // When several decorators have a camera device, the last one's values are kept.
            // Decorators whose device is unknown or not a camera are skipped. If none qualify, the
            // properties keep their defaults.
            foreach (RetrievalTaskDecorator task in _tasks)
            {
                Device device  = serverConfiguration.GetDevice(task.DeviceId);
                if (device != null && device is Camera camera)
                {
                    // These setters raise change notifications. No handler can be attached yet
                    // during construction, so none are delivered.
                    Created = task.Metadata.CreationDate;
                    StartTime = task.StartTime;
                    CameraId = camera.DeviceId;
                    IsCreatedByCurrentUser = task.IsCreatedByCurrentUser;
                    User = task.Metadata.UserName;
                }
            }
        }

        private void FireNofityPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Both aggregation properties are computed from the list, so a change to either decorator
        /// property raises both. Other property names are ignored.
        /// </summary>
        private void task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(RetrievalTaskDecorator.Progress):
                case nameof(RetrievalTaskDecorator.State):
                    FireNofityPropertyChanged(nameof(Progress));
                    FireNofityPropertyChanged(nameof(State));
                    break;
            }
        }
    }
}
