/*
 * Loads the retrieval jobs for the jobs grid. The constructor shows a loading message and asks the
 * edge retrieval task manager for all tasks, subscribing with a shared subscriber object. The
 * AllTasksRetrieved handler turns each task of a known device into a JobData row. The finished
 * list and the loading flags are then set on the UI dispatcher, showing either the rows or a "no
 * jobs" message. Close must be called to unsubscribe from the manager and detach every row from
 * its task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    internal class JobsViewModel : INotifyPropertyChanged
    {
        private IControllerManager _controllerManager;
        /// <summary>
        /// The list is replaced as a whole when tasks arrive and never edited in place, so the Jobs
        /// notification is what makes the grid rebind.
        /// </summary>
        private List<JobData> _jobs = new List<JobData>();
        private DelegateCommand _gotoPlaybackCommand;
        private string _loadingText;
        /// <summary>
        /// One static instance is shared by every view model and passed as the subscriber to both
        /// GetAndSubscribeAllTasksAsync and Unsubscribe.
        /// </summary>
        private static readonly SubscriberObject _subscriber = new SubscriberObject();
        private bool _showLoadingBar;
        private bool _showLoadingText;

        public List<JobData> Jobs
        {
            get { return _jobs; }
            set
            {
                if (_jobs != value)
                {
                    _jobs = value;
                    NotifyPropertyChanged("Jobs");
                }
            }
        }

        public string LoadingText
        {
            get { return _loadingText; }
            set { if (_loadingText != value)
                {
                    _loadingText = value;
                    NotifyPropertyChanged("LoadingText");
                } }
        }

        public DelegateCommand GotoPlaybackCommand
        {
            get { return _gotoPlaybackCommand; }
            set { if (_gotoPlaybackCommand != value)
                {
                    _gotoPlaybackCommand = value;
                    NotifyPropertyChanged("GotoPlaybackCommand");
                } }
        }

        public bool ShowLoadingBar
        {
            get { return _showLoadingBar; }
            set
            {
                if (_showLoadingBar != value)
                {
                    _showLoadingBar = value;
                    NotifyPropertyChanged("ShowLoadingBar");
                }
            }
        }

        public bool ShowLoadingText
        {
            get { return _showLoadingText; }
            set
            {
                if (_showLoadingText != value)
                {
                    _showLoadingText = value;
                    NotifyPropertyChanged("ShowLoadingText");
                }
            }
        }

        internal JobsViewModel(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            // Without a task manager nothing is requested and the loading flags stay false.
            // Otherwise the handler is attached before the unawaited request is made, and results
            // arrive only through AllTasksRetrieved.
            if (((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager != null)
            {
                LoadingText = resources.Strings.JobsLoading;
                ShowLoadingBar = true;
                ShowLoadingText = true;

                ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.AllTasksRetrieved += EdgeRetrievalTaskManager_AllTasksRetrieved;
                ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.GetAndSubscribeAllTasksAsync(_subscriber);
            }
        }

        private void EdgeRetrievalTaskManager_AllTasksRetrieved(object sender, AllTasksEventArgs e)
        {
            // dataAvailable separates a null task list from an empty one. Both end with the
            // no-jobs text, but only an empty list replaces Jobs.
            bool dataAvailable = false;
            List<JobData> jobDataList = new List<JobData>();
            if (e.AllTasks != null)
            {
                dataAvailable = true;
                foreach (var task in e.AllTasks)
                {
                    // Tasks whose camera is not in the server configuration are skipped, so the
                    // grid can show fewer rows than there are tasks.
                    var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(task.CameraId);
                    if (device != null)
                    {
                        string displayUserName = task.User;
                        if(!string.IsNullOrWhiteSpace(displayUserName))
                        {
                            // Keeps the part after the first backslash. For example,
                            // "DOMAIN\alice" gives "alice", a name without a backslash is kept as
                            // it is, and "a\b\c" gives "b". Null or blank names are left
                            // unchanged.
                            string[] segment = displayUserName.Split('\\');
                            if (segment.Length == 1)
                            {
                                displayUserName = segment[0];
                            }
                            else if (segment.Length > 1)
                            {
                                displayUserName = segment[1];
                            }
                        }

                        var jobData = new JobData(task.StartTime, task.Created, device.Name, task.CameraId, task.Progress, task.State, task.IsCreatedByCurrentUser,
                                                    displayUserName, task);
                        // Inserting each row at the front reverses the order in which the tasks
                        // arrived.
                        jobDataList.Insert(0, jobData);
                    }
                }
            }

            // The bound properties are changed through the application dispatcher at Loaded
            // priority, so the UI sees the changes on its own thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                ShowLoadingBar = false;
                if (dataAvailable)
                {
                    if (jobDataList.Count == 0)
                    {
                        LoadingText = resources.Strings.JobsNoJobsExist;
                    }
                    else
                    {
                        // The message stays visible only when there are no rows to show.
                        ShowLoadingText = false;
                    }
                    Jobs = jobDataList;
                }
                else
                {
                    LoadingText = resources.Strings.JobsNoJobsExist;
                }
            }));
        }

        public void Close()
        {
            if (((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager != null)
            {
                ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.AllTasksRetrieved -= EdgeRetrievalTaskManager_AllTasksRetrieved;
                ((ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.Unsubscribe(_subscriber);
            }

            // Every row is closed so that no task keeps a row alive through its PropertyChanged
            // event.
            foreach (var job in Jobs)
            {
                job.Close();
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

    }

    /// <summary>
    /// Has no members of its own. It serves as the identity passed when subscribing to and
    /// unsubscribing from the retrieval task manager.
    /// </summary>
    internal class SubscriberObject : IEdgeRetrievalTaskSubscriber
    {

    }

    /// <summary>
    /// Carries a server id together with an UnloadServer flag. Both are fixed at construction,
    /// since their setters are private.
    /// </summary>
    internal class LoadServerEventArgs : EventArgs
    {
        public Guid ServerId { get; private set; }
        public bool UnloadServer { get; private set; }

        public LoadServerEventArgs(Guid serverId, bool unloadServer)
        {
            ServerId = serverId;
            UnloadServer = unloadServer;
        }
    }
}
