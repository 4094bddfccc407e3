/*
 * Code-behind for the jobs grid. On load it creates a fresh JobsViewModel as the data context and
 * sorts by the first column; it closes that model when the control is closed or reloaded. The
 * playback button opens the selected jobs' cameras in a floating window, switched to browse mode
 * at the earliest selected start time. The stop button asks for confirmation and then sends the
 * selected tasks to the retrieval task manager. Column sorting, and the filter that shows only the
 * current user's jobs, are applied to the grid's default collection view, with sorting done by the
 * nested JobSort comparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.MultiWindow;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.UI.Common.WPF.Utils.MessageBox;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    internal partial class JobsControl : UserControl
    {
        /// <summary>
        /// A new model is created on every Loaded event and the old one is closed first, so at most
        /// one model holds subscriptions for this control.
        /// </summary>
        private JobsViewModel _model;
        private Controllers.ControllerManager.IControllerManager _controllerManager;

        public JobsControl(Controllers.ControllerManager.IControllerManager controllerManager)
        {
            InitializeComponent();
            controllerManager.ThemeController.AddWpfControl(this, false);
            _controllerManager = controllerManager;
        }

        /// <summary>
        /// Closing the model detaches it from the retrieval task manager and every row from its
        /// task. Without a model there is nothing to release.
        /// </summary>
        public void Close()
        {
            if (_model != null)
            {
                _controllerManager = null;
                _model.Close();
            }
        }

        /// <summary>
        /// Loaded can fire again when the control is re-added to the visual tree. Any earlier model
        /// is therefore closed first so its subscriptions are not left behind.
        /// </summary>
        private void JobsControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_model != null)
            {
                _model.Close();
                _model = null;
            }
            _model = new JobsViewModel(_controllerManager);
            DataContext = _model;

            // The first column starts with no sort direction, so the first load sorts it
            // descending.
            DoCustomSort(_jobDataGrid.Columns[0]);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (_jobDataGrid.SelectedItems != null && _jobDataGrid.SelectedItems.Count > 0)
            {
                // These are starting values. The branches below replace them with the opened
                // window's id and the chosen start time.
                Guid windowId = Guid.Empty;
                DateTime startTime = DateTime.MaxValue;

                // A single job opens its camera alone at that job's start time.
                if (_jobDataGrid.SelectedItems.Count == 1)
                {
                    var data = _jobDataGrid.SelectedItems[0] as JobData;
                    if (data != null)
                    {
                        startTime = data.StartTime;
                        windowId = _controllerManager.MultiWindowController.ShowCameraInFloatingWindow(data.DeviceId, null, Guid.Empty, Controllers.WorkSpace.WorkSpaceMode.Unspecificed);
                    }
                }
                else if (_jobDataGrid.SelectedItems.Count > 1)
                {
                    // For several jobs, each camera is added once however many of its jobs are
                    // selected. Every job's start time is kept so that the earliest can be found.
                    List<Guid> cameraList = new List<Guid>();
                    List<DateTime> timeList = new List<DateTime>();
                    foreach (var item in _jobDataGrid.SelectedItems)
                    {
                        var data = item as JobData;
                        if (data != null)
                        {
                            if (!cameraList.Contains(data.DeviceId))
                            {
                                cameraList.Add(data.DeviceId);
                            }
                            timeList.Add(data.StartTime);
                        }
                    }

                    // Keeps the smallest start time. For example, jobs starting at 10:05 and 09:50
                    // give 09:50, so playback opens at the start of the earliest job.
                    foreach (var t in timeList)
                    {
                        if (t < startTime)
                        {
                            startTime = t;
                        }
                    }

                    View myView = _controllerManager.MultiWindowController.CreateView(cameraList, true);
                    windowId = _controllerManager.MultiWindowController.OpenFloatingWindow(myView, Guid.Empty, Controllers.WorkSpace.WorkSpaceMode.Unspecificed);
                }

                // The opened window has its own controller manager. It is switched to browse mode
                // before its browse time is set.
                DetachedViewWindow deatachedWindow = Application.ControllerManager.MultiWindowController.GetWindow(windowId);
                if (deatachedWindow != null)
                {
                    deatachedWindow.ControllerManager.ApplicationController.ApplicationMode = Controllers.ApplicationController.ApplicationController.ApplicationModeType.BrowseMode;
                    deatachedWindow.ControllerManager.BrowseController.SetBrowseTime(startTime, false);
                }
            }
        }

        private void StopButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Nothing is stopped unless the user answers Yes.
            var result = VideoOS.UI.Common.WPF.Utils.MessageBox.WpfMessageBox.Show(this, Data.Retrievals.Strings.MessageBoxConfirmStop, Data.Retrievals.Strings.MessageBoxConfirmStopTitle,
                                            WpfMessageBoxButton.YesNo);
            if (result == WpfMessageBoxResult.Yes)
            {
                if (_jobDataGrid.SelectedItems != null && _jobDataGrid.SelectedItems.Count > 0)
                {
                    List<Data.Retrievals.RetrievalTaskAggregation> tasks = new List<Data.Retrievals.RetrievalTaskAggregation>();
                    foreach (var item in _jobDataGrid.SelectedItems)
                    {
                        var data = item as JobData;
                        if (data != null)
                        {
                            tasks.Add(data.Task);
                        }
                    }

                    // The stop request runs as a thread-pool task with no cancellation token, and
                    // the click handler returns without waiting for it.
                    System.Threading.Tasks.Task.Run(async () => await ((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.StopRetrievalAsync(tasks, System.Threading.CancellationToken.None));
                }
            }
        }

        private void JobDataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Marking the event handled keeps the DataGrid from applying its own sort, so only the
            // custom comparer orders the rows.
            e.Handled = true;
            DoCustomSort(e.Column);
        }

        private void DoCustomSort(DataGridColumn column)
        {
            // A column with no direction yet sorts descending. After that each call flips it; for
            // example, Ascending becomes Descending.
            ListSortDirection direction = ListSortDirection.Descending;

            if (column.SortDirection != null)
            {
                direction = column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            }
            column.SortDirection = direction;

            // The comparer is applied only when the default view is a ListCollectionView, the view
            // type that offers CustomSort.
            if (CollectionViewSource.GetDefaultView(_jobDataGrid.ItemsSource) is ListCollectionView lView)
            {
                JobSort myJobSort = new JobSort(direction, column);
                // Assigning CustomSort re-sorts the view with the new comparer.
                lView.CustomSort = myJobSort;
            }
        }

        private void ShowJobsCheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            if(CollectionViewSource.GetDefaultView(_jobDataGrid.ItemsSource) is ListCollectionView lView)
            {
                // While the box is checked, the view keeps only rows for which ShowJob returns
                // true. Clearing Filter on uncheck shows every job again.
                lView.Filter = ShowJob;
            }
        }

        /// <summary>
        /// Items that are not JobData are hidden along with jobs not created by the current user.
        /// </summary>
        private bool ShowJob(object item)
        {
            if (item is JobData data && data.CurrentUserJob)
            {
                return true;
            }

            return false;
        }

        private void ShowJobsCheckBox_OnUnchecked(object sender, RoutedEventArgs e)
        {
            if (CollectionViewSource.GetDefaultView(_jobDataGrid.ItemsSource) is ListCollectionView lView)
            {
                lView.Filter = null;
            }
        }

        /// <summary>
        /// Orders JobData rows for ListCollectionView.CustomSort, using a comparer chosen from the
        /// column header. Each comparer applies the direction itself by swapping its operands.
        /// </summary>
        internal class JobSort : System.Collections.IComparer
        {
            internal delegate int SortDelegate(JobData d1, JobData d2);

            private SortDelegate _sortComparer;

            public ListSortDirection Direction { get; private set; }

            internal JobSort(ListSortDirection direction, DataGridColumn column)
            {
                // The header must be a non-null string, because it is cast and then compared with
                // Equals against the localized header texts.
                var headerText = (string)column.Header;

                if (headerText.Equals(resources.Strings.JobGridCreatedTimeHeader))
                {
                    _sortComparer = JobCreatedDateTimeComparer;
                }
                else if (headerText.Equals(resources.Strings.JobGridStartTimeHeader))
                {
                    _sortComparer = DataStartTimeDateTimeComparer;
                }
                else if (headerText.Equals(resources.Strings.JobGridCameraHeader))
                {
                    _sortComparer = CameraNameStringComparer;
                }
                else if (headerText.Equals(resources.Strings.JobGridUserHeader))
                {
                    _sortComparer = UserStringComparer;
                }
                else if (headerText.Equals(resources.Strings.JobGridStateHeader))
                {
                    // The State column is ordered by the progress value.
                    _sortComparer = ProgressIntComparer;
                }
                // A header matching none of the texts leaves _sortComparer null, so Compare
                // returns 0 for every pair.
                Direction = direction;
            }

            public int JobCreatedDateTimeComparer(JobData job1, JobData job2)
            {
                System.DateTime job1JobCreated = job1.JobCreated;
                System.DateTime job2JobCreated = job2.JobCreated;

                if (Direction == ListSortDirection.Ascending)
                    return job1JobCreated.CompareTo(job2JobCreated);
                return job2JobCreated.CompareTo(job1JobCreated);
            }

            public int DataStartTimeDateTimeComparer(JobData job1, JobData job2)
            {
                System.DateTime job1StartTime = job1.StartTime;
                System.DateTime job2StartTime = job2.StartTime;

                if (Direction == ListSortDirection.Ascending)
                    return job1StartTime.CompareTo(job2StartTime);
                return job2StartTime.CompareTo(job1StartTime);
            }

            public int CameraNameStringComparer(JobData job1, JobData job2)
            {
                string job1Camera = job1.Camera;
                string job2Camera = job2.Camera;

                // Camera and user names are compared with the rules of the current culture.
                if (Direction == ListSortDirection.Ascending)
                    return string.Compare(job1Camera, job2Camera, StringComparison.CurrentCulture);
                return string.Compare(job2Camera, job1Camera, StringComparison.CurrentCulture);
            }

            public int UserStringComparer(JobData job1, JobData job2)
            {
                string job1User = job1.User;
                string job2User = job2.User;

                if (Direction == ListSortDirection.Ascending)
                    return string.Compare(job1User, job2User, StringComparison.CurrentCulture);
                return string.Compare(job2User, job1User, StringComparison.CurrentCulture);
            }

            public int ProgressIntComparer(JobData job1, JobData job2)
            {
                int job1Progress = job1.Progress;
                int job2Progress = job2.Progress;

                if (Direction == ListSortDirection.Ascending)
                    return job1Progress.CompareTo(job2Progress);
                return job2Progress.CompareTo(job1Progress);
            }

            public int Compare(object x, object y)
            {
                JobData job1 = x as JobData;
                JobData job2 = y as JobData;
                // A pair in which either item is not a JobData, or for which no comparer was
                // chosen, compares as equal.
                if (job1 != null && job2 != null && _sortComparer != null)
                {
                    return _sortComparer(job1, job2);
                }

                return 0;
            }
        }
    }
}
