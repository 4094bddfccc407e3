using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Data.SequencePreview;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ItemRenderers;
using VideoOS.RemoteClient.Application.UI.SequencePreview.resources;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.TimePicker;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels.SequenceSearchViewModels
{
    /// <summary>
    /// ViewModel class for the sequence search tab
    /// </summary>
    public class SequencesViewModel : ISequenceSearchType, IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        private List<SplitButtonItem> _listModeItems = new List<SplitButtonItem>();

        private List<SlicingInterval> _slicingIntervals = new List<SlicingInterval>();
        private RecordingRetriever _recordingRetriever;
        private SlicingInterval _selectedSlicingInterval;
        private ISearchMode _searchMode;
        private DelegateCommand _customSlicingTimeChangedCommand;

        /// <summary>
        /// Command to be executed when the mouse pointer point to a item changes
        /// </summary>
        public ICommand MouseOverItemCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Command to be executed when the user drags something in a user interface element
        /// </summary>
        public ICommand IsUserDraggingCommand
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Command to be executed when custom slicing time is updated
        /// </summary>
        public ICommand CustomSlicingTimeChangedCommand
        {
            get
            {
                return _customSlicingTimeChangedCommand;
            }
        }

        /// <summary>
        /// Localized name of the tab
        /// </summary>
        public string Name
        {
            get
            {
                return Strings.SequencePreviewSequenceSearchTypeSequences;
            }
        }

        /// <summary>
        /// Unique ID of the tab
        /// </summary>
        public Guid Id
        {
            get
            {
                return Guid.Parse("61B9D12F-5D53-4913-AEAF-83D6D2A229F2");
            }
        }

        /// <summary>
        /// Items displayed in the dropdown in the list button
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        public List<SplitButtonItem> ListModeItems
        {
            get
            {
                return _listModeItems;
            }
        }

        /// <summary>
        /// The retriever which lets the Sequence timeline get Sequences to display
        /// </summary>
        public VideoOS.UI.Common.Data.SequenceRetriever.SequenceRetriever SequenceRetriever
        {
            get
            {
                // Each read creates a new retriever and replaces the stored one without closing
                // the previous instance, so only the last retriever read is initialized and closed
                // on dispose.
                _recordingRetriever = new RecordingRetriever(VideoOS.UI.Common.Data.Settings.Instance);
                return _recordingRetriever;
            }
        }

        /// <summary>
        /// The slicing interval that is selected by the user
        /// </summary>
        public SlicingInterval SelectedSlicingInterval
        {
            get
            {
                return _selectedSlicingInterval;
            }

            set
            {
                // Reference comparison: setting the same instance again neither notifies nor
                // restarts the search.
                if (_selectedSlicingInterval != value)
                {
                    _selectedSlicingInterval = value;
                    NotifyPropertyChanged("SelectedSlicingInterval");
                    if (_searchMode != null)
                    {
                        // A new slicing choice restarts the search with both flags true, while a
                        // custom time change passes false for the first flag.
                        _searchMode.RestartSearch(true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Items displayed in the dropdown in the slicing button
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        public List<SlicingInterval> SlicingIntervals
        {
            get
            {
                return _slicingIntervals;
            }
        }
        
        /// <summary>
        /// View model for the tab to handle playback of recordings
        /// </summary>
        /// <param name="searchMode">The search mode implementation</param>
        public SequencesViewModel(ISearchMode searchMode)
        {
            _searchMode = searchMode;
            // The command parameter is expected to be a TimePickerSpan; any other object is
            // ignored by OnCustomSlicingTimeChanged.
            _customSlicingTimeChangedCommand = new DelegateCommand(o => OnCustomSlicingTimeChanged(o));
            // The Tag holds the renderer type for each list mode, so the mode item and its
            // renderer stay paired in the list.
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImage, "SEListModeImage") { Tag = typeof(RecordingItemRendererImage) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDate, "SEListModeImageDate") { Tag = typeof(RecordingItemRendererImageTime) });
            _listModeItems.Add(new SplitButtonItem(Strings.SequencePreviewListModeImageDateCamera, "SEListModeImageDateCamera") { Tag = typeof(RecordingItemRendererImageTimeCamera) });
            // The no-slicing entry is created disabled with a zero span, so
            // InitializeSequenceRetriever falls back to event-in-sequence cursor parameters for
            // it.
            var item0 = new SlicingInterval(Strings.SlicingNoSlicing, TimeSpan.Zero, false);
            _slicingIntervals.Add(item0);
            _slicingIntervals.Add(new SlicingInterval(Strings.Slicing10Seconds, TimeSpan.FromSeconds(10)));
            _slicingIntervals.Add(new SlicingInterval(Strings.Slicing30Seconds, TimeSpan.FromSeconds(30)));
            _slicingIntervals.Add(new SlicingInterval(Strings.Slicing1Minute, TimeSpan.FromMinutes(1)));
            _slicingIntervals.Add(new SlicingInterval(Strings.Slicing10Minutes, TimeSpan.FromMinutes(10)));
            _slicingIntervals.Add(new SlicingInterval(Strings.Slicing30Minutes, TimeSpan.FromMinutes(30)));
            // The custom entry starts at 30 seconds and is the only one flagged as custom, which
            // ApplyState and OnCustomSlicingTimeChanged rely on.
            _slicingIntervals.Add(new SlicingInterval(Strings.SlicingCustom, TimeSpan.FromSeconds(30), true, true));
            // Assigned to the field, not the property, so construction neither notifies nor
            // restarts a search.
            _selectedSlicingInterval = item0;
        }

        /// <summary>
        /// Method for custom slicing time changed
        /// </summary>
        /// <param name="timeSpan">The new time span</param>
        public void OnCustomSlicingTimeChanged(object timeSpan)
        {
            var timeSpanSelection = timeSpan as TimePickerSpan;
            // Only the custom entry accepts a new span from the time picker; a preset entry keeps
            // its fixed value.
            if (SelectedSlicingInterval != null && SelectedSlicingInterval.IsCustom && timeSpanSelection != null)
            {
                // Changing the span in place leaves SelectedSlicingInterval as the same instance,
                // so its setter does not fire and the search is restarted here instead.
                SelectedSlicingInterval.SlicingTimeSpan = timeSpanSelection.Time;
                if (_searchMode != null)
                {
                    _searchMode.RestartSearch(false, true);
                }
            }
        }

        /// <summary>
        /// initializes the sequenceRetriever by given start and end indexes,
        /// and the time index for retrieving initial indexing messages.
        /// </summary>
        /// <param name="beginIndex">The begin index.</param>
        /// <param name="endIndex">The end index.</param>
        /// <param name="scopeBegin">Beginning time of retrieval of recordings</param>
        /// <param name="scopeEnd">Ending time of retrieval of recordings</param>
        /// <returns>true for successful initialization.</returns>
        public bool InitializeSequenceRetriever(int beginIndex, int endIndex, DateTime scopeBegin, DateTime scopeEnd)
        {
            if (_searchMode != null)
            {
                // With no camera list from the search mode, the retriever is initialized with an
                // empty camera array rather than null.
                Guid[] selectedItems = new Guid[0];
                var selctedCameras = _searchMode.GetSelectedCameraIds();
                if (selctedCameras != null)
                {
                    selectedItems = selctedCameras.ToArray();
                }

                // Returns false until the SequenceRetriever property has been read at least once,
                // since that read is what creates the retriever.
                if (_recordingRetriever != null)
                {
                    var centerTimeInUtc = _searchMode.GetCenterTimeInUtc(scopeBegin);
                    // Enabled intervals slice by their time span, for example every 10 seconds; a
                    // disabled or missing interval lists whole recording sequences instead.
                    if (SelectedSlicingInterval != null && SelectedSlicingInterval.IsEnabled)
                    {
                        var parameters = VideoOS.UI.Common.Data.SequenceRetriever.CursorParameters.GetTimeInterval(SelectedSlicingInterval.SlicingTimeSpan);
                        _recordingRetriever.Initialize(centerTimeInUtc, selectedItems, beginIndex, endIndex, parameters, scopeBegin, scopeEnd);
                    }
                    else
                    {
                        var parameters = VideoOS.UI.Common.Data.SequenceRetriever.CursorParameters.GetEventInRecordingSequence(TimeSpan.Zero);
                        _recordingRetriever.Initialize(centerTimeInUtc, selectedItems, beginIndex, endIndex, parameters, scopeBegin, scopeEnd);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Apply the loaded state
        /// </summary>
        /// <param name="state">The state to apply</param>
        public void ApplyState(SequencePreviewState state)
        {
            if (_slicingIntervals != null)
            {
                // Custom state matches the custom entry by flag and restores its span; otherwise a
                // preset is matched by exact span, e.g. 00:01:00 selects the 1-minute entry.
                var customIndexUsed = state.IsCustomSlicingIntervalUsed;
                foreach (var slicingInterval in _slicingIntervals)
                {
                    if (customIndexUsed)
                    {
                        if (slicingInterval.IsCustom)
                        {
                            slicingInterval.SlicingTimeSpan = state.SelectedTimeInterval;
                            // Assigned directly to the field, so restoring state raises no change
                            // notification and starts no search.
                            _selectedSlicingInterval = slicingInterval;
                            return;
                        }
                    }
                    else
                    {
                        // A span matching no preset leaves the current selection unchanged. A zero
                        // span matches the no-slicing entry first, because it comes first in the
                        // list.
                        if (slicingInterval.SlicingTimeSpan == state.SelectedTimeInterval)
                        {
                            _selectedSlicingInterval = slicingInterval;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetch the state to be saved
        /// </summary>
        /// <param name="state">Current state</param>
        public void GetState(ref SequencePreviewState state)
        {
            if (SelectedSlicingInterval != null)
            {
                // Saves the span and custom flag together, since ApplyState needs both to pick the
                // entry again.
                state.SelectedTimeInterval = SelectedSlicingInterval.SlicingTimeSpan;
                state.IsCustomSlicingIntervalUsed = SelectedSlicingInterval.IsCustom;
            }
        }

        /// <summary>
        /// This function is called when the user changes the tab item selections.
        /// </summary>
        public void Suspend()
        {
        }

        #region Disposable

        ///<summary>
        ///Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool _disposed = false;

        ///<summary>
        /// Dispose method that handles both explicit dispose as well as implicit disposal from the garbage collector.
        ///</summary>
        /// <param name="disposing">If disposing equals true, the method has been called directly or indirectly by a user's code. Managed and unmanaged resources can be disposed.
        ///If disposing equals false, the method has been called by the runtime from inside the finalizer and only unmanaged resources can be disposed.</param>
        /// <remarks>Dispose() calls Dispose(true)</remarks>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing after the first; the disposing flag is not consulted, so
            // the retriever is closed on either path.
            if (!_disposed)
            {
                if (_recordingRetriever != null)
                {
                    _recordingRetriever.Close();
                    _recordingRetriever = null;
                }

                _disposed = true;
            }
        }

        #endregion
        #region INotifyPropertyChanged members

        /// <summary>
        /// Occurred when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the property changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first keeps an unsubscribe between the null check and
            // the call from raising a null reference.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanged members
    }
}
