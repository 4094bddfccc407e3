/*
 * Manages the search modes of a sequence preview thumb view, keeping one selected ISearchMode and
 * forwarding time, scope, database-boundary and state calls to it. The constructor always builds a
 * sequence search mode, adds a bookmark category when the master server enables bookmarks, and
 * adds a smart search mode only for Corporate master servers with protocol version above 7.
 * Switching modes suspends and unhooks the old one, passes its list-mode index to the new one, and
 * routes the new one's start and end of database events into BeginBarState and EndBarState.
 * Privacy mask changes restart the selected search, and Dispose releases the handler and every
 * mode.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels;
using VideoOS.RemoteClient.Application.Data;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    public class SequenceExplorerViewModel : INotifyPropertyChanged, IDisposable
    {
        public static readonly Guid SESmartSearchId = new Guid("BDE5005B-B013-496F-AE62-BA77B3324B8E");
        public static readonly Guid SESequenceSearchId = new Guid("FD00E9ED-2FAA-4AE6-99F5-A7672C5C3C78");

        private ISearchMode _selectedSearchMode;
        public ISearchMode SelectedSearchMode
        {
            get
            {
                return _selectedSearchMode;
            }

            set
            {
                // Reassigning the same instance does nothing, so no events are rehooked and no
                // notification is raised.
                if (_selectedSearchMode != value)
                {
                    // Index 2 is what the new mode gets when there is no previous mode, or the
                    // previous one has no selected item or no list.
                    Int32 selectedIndex = 2;
                    if (_selectedSearchMode != null)
                    {
                        // Removing a freshly created delegate works because delegates compare
                        // equal by target and method, so the handler subscribed earlier is found.
                        _selectedSearchMode.StartOfDatabaseReached -= new EventHandler(_selectedSearchMode_StartOfDatabaseReached);
                        _selectedSearchMode.EndOfDatabaseReached -= new EventHandler(_selectedSearchMode_EndOfDatabaseReached);
                        _selectedSearchMode.Suspend();

                        if (_selectedSearchMode.SelectedListModeItem != null && _selectedSearchMode.ListModeItems != null)
                        {
                            // IndexOf returns -1 when the selected item is not in the list, and
                            // that -1 is passed on to SetListMode.
                            selectedIndex = _selectedSearchMode.ListModeItems.IndexOf(_selectedSearchMode.SelectedListModeItem);
                        }
                    }

                    _selectedSearchMode = value;
                    if (_selectedSearchMode != null)
                    {
                        _selectedSearchMode.StartOfDatabaseReached += new EventHandler(_selectedSearchMode_StartOfDatabaseReached);
                        _selectedSearchMode.EndOfDatabaseReached += new EventHandler(_selectedSearchMode_EndOfDatabaseReached);
                        // The new mode gets the list position read from the outgoing mode, so a
                        // switch keeps the same list mode index.
                        _selectedSearchMode.SetListMode(selectedIndex);
                    }

                    // Raised for null as well, as happens during Dispose.
                    NotifyPropertyChanged("SelectedSearchMode");
                }
            }
        }

        private void _selectedSearchMode_StartOfDatabaseReached(object sender, EventArgs e)
        {
            // Nothing in this class resets the bar state afterwards; the setter only notifies on a
            // real change.
            BeginBarState = SidebarState.EndOfDatabase;
        }

        private void _selectedSearchMode_EndOfDatabaseReached(object sender, EventArgs e)
        {
            EndBarState = SidebarState.EndOfDatabase;
        }

        private ObservableCollection<ISearchMode> _searchModes = new ObservableCollection<ISearchMode>();
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List needs to be used in databinding.")]
        public ObservableCollection<ISearchMode> SearchModes
        {
            get
            {
                return _searchModes;
            }

            // Replacing the collection does not touch event subscriptions of the selected mode or
            // dispose the old modes.
            set
            {
                _searchModes = value;
                NotifyPropertyChanged("SearchModes");
            }
        }

        private IControllerManager _controllerManager;
        public SequenceExplorerViewModel(ThumbViewer thumbViewer, IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            SequenceSearchViewModel sequenceViewModel = new SequenceSearchViewModel(thumbViewer, controllerManager);
            List<ISequenceSearchType> categories = new List<ISequenceSearchType>();
            SequencesViewModel sequenceMarkers = new SequencesViewModel(sequenceViewModel);
            categories.Add(sequenceMarkers);

            // Sequence markers are always the first category; bookmarks are appended only when the
            // master server options report Bookmark as true.
            if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().Bookmark == true)
            {
                BookmarksViewModel bookmarkMarkers = new BookmarksViewModel(thumbViewer, sequenceViewModel, controllerManager);
                categories.Add(bookmarkMarkers);
            }

            // Categories are attached before the mode is added and selected, so the mode already
            // has them when SetListMode runs.
            sequenceViewModel.SequenceSearchTypes = categories;
            _searchModes.Add(sequenceViewModel);

            VideoOS.Shared.ServerAPI.ServerTypes serverType = _controllerManager.ServerCommandController.GetMasterServerType();
            Int32 dataServerProtocolVersion = _controllerManager.ServerCommandController.GetMasterServerProtocolVersion();
            // For example, a Corporate server at protocol version 8 gets both modes, while version
            // 7 or any other server type gets only the sequence mode.
            if (serverType == VideoOS.Shared.ServerAPI.ServerTypes.Corporate && dataServerProtocolVersion > 7)
            {
                SmartSearchViewModel smartSearchViewModel = new SmartSearchViewModel(thumbViewer, controllerManager);
                _searchModes.Add(smartSearchViewModel);
            }

            // Assigning through the property hooks the database events and calls SetListMode(2),
            // since there is no previous mode yet.
            SelectedSearchMode = sequenceViewModel;

            // This subscription keeps the view model reachable from the privacy mask manager until
            // Dispose removes it.
            _controllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged += new EventHandler(PrivacyMaskManager_RemovableMasksLiftedChanged);
        }

        private void PrivacyMaskManager_RemovableMasksLiftedChanged(object sender, EventArgs e)
        {
            if (SelectedSearchMode != null)
            {
                // The running search is suspended first, then restarted with the same two
                // arguments every time the removable masks change.
                SelectedSearchMode.Suspend();
                SelectedSearchMode.RestartSearch(true, true);
            }
        }
        /// <summary>
        /// Linear scan: the first mode with a matching Id wins, and an unknown id leaves the
        /// selection unchanged.
        /// </summary>
        private void SetSearchMode(Guid id)
        {
            foreach (var searchMode in SearchModes)
            {
                if (searchMode.Id == id)
                {
                    SelectedSearchMode = searchMode;
                    break;
                }
            }
        }

        internal bool InitializeSequenceRetriever(int beginIndex, int endIndex)
        {
            // Without a selected mode no retriever is set up and false is returned.
            return _selectedSearchMode != null ? _selectedSearchMode.InitializeSequenceRetriever(beginIndex, endIndex) : false;
        }

        internal void ApplyState(SequencePreviewState state)
        {
            // A blank or unparsable SearchMode keeps the current selection; the other steps below
            // still run.
            string searchMode = state.SearchMode;
            if (!string.IsNullOrWhiteSpace(searchMode))
            {
                Guid id;
                if (Guid.TryParse(searchMode, out id))
                {
                    SetSearchMode(id);
                }
            }
            // Every mode receives the state, not only the selected one.
            foreach (var item in SearchModes)
            {
                item.ApplyState(state);
            }
            if (SelectedSearchMode != null)
            {
                // Runs after each mode's own ApplyState, so the saved ListModeIndex is applied
                // last to the selected mode.
                SelectedSearchMode.SetListMode(state.ListModeIndex);
            }
        }

        internal void GetState(ref SequencePreviewState state)
        {
            if (SelectedSearchMode != null)
            {
                // The saved value is the Guid text that ApplyState later parses back with
                // Guid.TryParse.
                state.SearchMode = SelectedSearchMode.Id.ToString();
            }
            if (SelectedSearchMode != null)
            {
                if (SelectedSearchMode.ListModeItems != null)
                {
                    var list = SelectedSearchMode.ListModeItems;
                    if (list != null)
                    {
                        // Gives -1 when the selected item is null or not in the list.
                        state.ListModeIndex = list.IndexOf(SelectedSearchMode.SelectedListModeItem);
                    }
                }
            }
            // Each mode then writes its own part into the same state, after the selected mode and
            // list index have been stored.
            foreach (var item in SearchModes)
            {
                item.GetState(ref state);
            }
        }

        internal string GetCameraName(Guid cameraId)
        {
            if (SelectedSearchMode != null)
            {
                return SelectedSearchMode.GetCameraName(cameraId);
            }

            // An empty name is returned when no mode is selected.
            return "";
        }

        internal void UpdateNavigateTime(DateTime time)
        {
            if (SelectedSearchMode != null)
            {
                SelectedSearchMode.UpdateNavigateTime(time);
            }
        }

        internal bool IsStartOfDatabase()
        {
            return SelectedSearchMode != null ? SelectedSearchMode.IsStartOfDatabase() : false;
        }

        internal bool IsEndOfDatabase()
        {
            return SelectedSearchMode != null ? SelectedSearchMode.IsEndOfDatabase() : false;
        }

        public DateTime StartTime
        {
            get
            {
                // Falls back to the current UTC time when no mode is selected; the setter then
                // only raises the notification.
                return SelectedSearchMode != null ? SelectedSearchMode.StartTime : System.DateTime.UtcNow;
            }

            set
            {
                if (SelectedSearchMode != null)
                {
                    SelectedSearchMode.StartTime = value;
                }
                NotifyPropertyChanged("StartTime");
            }
        }

        public DateTime NavigateTime
        {
            get
            {
                // Same fallback as StartTime: the current UTC time without a selected mode, and a
                // notification-only setter.
                return SelectedSearchMode != null ? SelectedSearchMode.NavigateTime : System.DateTime.UtcNow;
            }

            set
            {
                if (SelectedSearchMode != null)
                {
                    SelectedSearchMode.NavigateTime = value;
                }
                NotifyPropertyChanged("NavigateTime");
            }
        }

        internal bool TimeWithinScope(DateTime time)
        {
            // With no selected mode every time is reported as outside the scope.
            return SelectedSearchMode != null ? SelectedSearchMode.TimeWithinScope(time) : false;
        }

        internal void ExpandScopeToInclude(DateTime time)
        {
            if (SelectedSearchMode != null)
            {
                SelectedSearchMode.ExpandScopeToInclude(time);
            }
        }

        private SidebarState _endBarState;
        public SidebarState EndBarState
        {
            get
            {
                return _endBarState;
            }
            set
            {
                // Notification only on an actual change, so repeated EndOfDatabase events raise
                // one notification.
                if (_endBarState != value)
                {
                    _endBarState = value;
                    NotifyPropertyChanged("EndBarState");
                }
            }
        }

        private SidebarState _beginBarState;
        public SidebarState BeginBarState
        {
            get
            {
                return _beginBarState;
            }
            set
            {
                if (_beginBarState != value)
                {
                    _beginBarState = value;
                    NotifyPropertyChanged("BeginBarState");
                }
            }
        }

        private bool _disposed = false;
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The guard makes a second Dispose a no-op; the disposing flag is not consulted, so
            // the same cleanup runs either way.
            if (!_disposed)
            {
                // Must precede disposing the modes, otherwise a mask change could restart a search
                // on a disposed mode.
                _controllerManager.ApplicationController.PrivacyMaskManager.RemovableMasksLiftedChanged -= new EventHandler(PrivacyMaskManager_RemovableMasksLiftedChanged);
                // Going through the property suspends the selected mode and unhooks its database
                // events before it is disposed.
                SelectedSearchMode = null;
                foreach (var item in SearchModes)
                {
                    item.Dispose();
                }
                // Clearing raises a collection change, so bound views drop the disposed modes.
                SearchModes.Clear();
                _disposed = true;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot make it null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

}
