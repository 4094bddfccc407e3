/*
 * Keeps a list of server retrieval jobs up to date for the jobs dialog and exposes the selected
 * job's stop permission and state. The constructor subscribes to the task manager's
 * AllTasksRetrieved event and calls Refresh, which asks the manager to fetch all tasks and
 * subscribe under one shared subscriber object. The event handler turns the tasks into JobData on
 * the raising thread, then hands the new list and status text to the UI dispatcher, which also
 * clears Refreshing. Close must be called to detach the handler, unsubscribe and close every
 * JobData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.UI.Notification;
using Strings = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.ServerJobs
{
    /// <summary>
    /// Object that identifies the job list's subscription to the retrieval task manager
    /// </summary>
    internal class SubscriberObject : IEdgeRetrievalTaskSubscriber
    {
    }

	internal class ServerJobsViewModel : ViewModelBase
	{
        private readonly IControllerManager _controllerManager;
        private List<JobData> _jobs = new List<JobData>();

        private string _loadingText;
        private bool _refreshing;
        private bool _showLoadingText;
		private object _selectedEntry;
		private bool _allowStop;
        private EdgeRetrievalTaskStates _selectedItemState;
        private bool _filtering;
        /// <summary>
        /// Static, so every view model subscribes and unsubscribes under the same identity.
        /// </summary>
        private static readonly SubscriberObject _subscriber = new SubscriberObject();

        public ServerJobsViewModel(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager ?? throw new ArgumentNullException("controllerManager");
            // Loading text, the event hookup and the first Refresh happen only for the concrete
            // ApplicationController with a task manager; otherwise Jobs stays empty and
            // LoadingText stays null.
            if (_controllerManager.ApplicationController is Controllers.ApplicationController.ApplicationController controller)
            {
                if (controller.EdgeRetrievalTaskManager != null)
                {
                    LoadingText = Strings.ServerJobsLoading;
                    ShowLoadingText = true;
                    controller.EdgeRetrievalTaskManager.AllTasksRetrieved += EdgeRetrievalTaskManager_AllTasksRetrieved;
                    Refresh();
                }
            }
		}

        public IEnumerable<JobData> Jobs
        {
            get
            {
                // The filtered result is a lazy query, so it reflects whatever _jobs holds each
                // time the view enumerates it.
                if (Filtering)
                {
                    return _jobs.Where(x => x.CurrentUserJob);
                }
                else
                {
                    return _jobs;
                }
            }
        }

        public string LoadingText { get => _loadingText; set => SetProperty(ref _loadingText, value); }
        public bool Refreshing { get => _refreshing; set => SetProperty(ref _refreshing, value); }
        public bool ShowLoadingText { get => _showLoadingText; set => SetProperty(ref _showLoadingText, value); }
		public object SelectedEntry
		{
			get => _selectedEntry;
			set
			{
				SetProperty(ref _selectedEntry, value);
				// A non-JobData selection, including null, leaves AllowStop and SelectedItemState
				// at their previous values.
				var jd = _selectedEntry as JobData;
				if (jd != null)
				{
					AllowStop = jd.AllowStop;
                    SelectedItemState = jd.State;
				}
			}
		}

        public bool AllowStop { get => _allowStop; set => SetProperty(ref _allowStop, value); }

        public EdgeRetrievalTaskStates SelectedItemState { get => _selectedItemState; set => SetProperty(ref _selectedItemState, value); }



        /// <summary>
        /// Builds the list on the raising thread and touches bound properties only inside the
        /// dispatcher call below.
        /// </summary>
        private void EdgeRetrievalTaskManager_AllTasksRetrieved(object sender, AllTasksEventArgs e)
        {
            bool dataAvailable = false;
            var jobList = new List<JobData>();
            var allTasks = e.AllTasks;
            if (allTasks != null)
            {
                dataAvailable = true;
                foreach (var task in e.AllTasks)
                {
                    var device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(task.CameraId);
                    // Tasks whose camera is not found in the server configuration are dropped from
                    // the list.
                    if (device != null)
                    {
                        string user = task.User;
                        if (!String.IsNullOrWhiteSpace(user))
                        {
                            // Shorten DOMAIN\username
                            var splitUsers = user.Split('\\');
                            // For example "CORP\alice" becomes "alice" and "alice" stays "alice";
                            // with more separators the second segment is kept, so "a\b\c" becomes
                            // "b".
                            if (splitUsers.Length == 1)
                            {
                                user = splitUsers[0];
                            }
                            else if (splitUsers.Length > 1)
                            {
                                user = splitUsers[1];
                            }
                        }

                        var jd = new JobData(task.StartTime, task.Created, device.Name, task.CameraId, task.Progress, 
                            task.State, task.IsCreatedByCurrentUser, user, task);
                        // Inserting at the front reverses the order: the last task received is
                        // listed first.
                        jobList.Insert(0, jd);
                    }
                }
            }

            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
            {
                // Clearing Refreshing here lets the next Refresh request go out.
                Refreshing = false;
                if (dataAvailable)
                {
                    // An empty result keeps the loading text visible but switches it to the
                    // no-jobs message.
                    if (jobList.Count == 0)
                    {
                        LoadingText = Strings.ServerJobsNoJobsExist;
                    }
                    else
                    {
                        ShowLoadingText = false;
                    }
                    _jobs = jobList;
                    OnPropertyChanged(nameof(Jobs));
                }
                else
                {
                    // When AllTasks is null the previous _jobs list is kept and Jobs is not
                    // re-announced.
                    LoadingText = Strings.ServerJobsNoJobsExist;
                }
            }));
        }

        /// <summary>
        /// Detaches from the task manager first so no later result replaces _jobs, then closes each
        /// JobData in the current list.
        /// </summary>
        public void Close()
        {
            if ((_controllerManager.ApplicationController as Controllers.ApplicationController.ApplicationController).EdgeRetrievalTaskManager != null)
            {
                (_controllerManager.ApplicationController as Controllers.ApplicationController.ApplicationController).EdgeRetrievalTaskManager.
                   AllTasksRetrieved -= EdgeRetrievalTaskManager_AllTasksRetrieved;
                (_controllerManager.ApplicationController as Controllers.ApplicationController.ApplicationController).EdgeRetrievalTaskManager.Unsubscribe(_subscriber);
            }
            foreach (var job in _jobs)
            {
                job.Close();
            }
        }

        public void Refresh()
        {
            var taskManager = (_controllerManager.ApplicationController as Controllers.ApplicationController.ApplicationController)?.EdgeRetrievalTaskManager;
            // While a request is outstanding, further calls, such as from window activation or
            // filter changes, are ignored until the handler clears Refreshing.
            if (!Refreshing && taskManager != null)
            {
                Refreshing = true;

                taskManager.GetAndSubscribeAllTasksAsync(_subscriber);
            }
        }

        /// <summary>
        /// Only a real change of the value triggers Refresh; the view sees the filtered list once
        /// the refresh result raises the Jobs change.
        /// </summary>
        public bool Filtering { get => _filtering; set { if (SetProperty(ref _filtering, value)) Refresh(); } }
    }
}
