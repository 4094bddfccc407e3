using System;
using System.ComponentModel;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.Export
{
    /// <summary>
    /// A line in the "Selected for export" panel of the export dialog. A line is a timeinterval mapped to specific exportsettings of a camera. 
    /// TimeInterval is the only property that is designed to be changed (directly or indirectly). Everything else is readonly after construction. 
    /// </summary>
    public class ExportLineViewModel : ViewModelBase, ISelectable
    {
        public event System.EventHandler IsSelectedChanged = delegate { };

        #region Private fields

        private readonly ExportLineCollection _parentCollection;
        private readonly string _displayName;
        private readonly ExportSettingsViewModel _exportSettings;
        private DateTime _startTime;
        private DateTime _endTime;
        private bool _startTimeAccent;
        private bool _endTimeAccent;
        private bool _isSelected;

        #endregion
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentCollection">Collection this line is part of</param>
        /// <param name="displayName">Main display name</param>
        /// <param name="exportSettings">Export settings related to this line</param>
        /// <param name="timeInterval">Line time interval</param>
        public ExportLineViewModel(ExportLineCollection parentCollection, string displayName, ExportSettingsViewModel exportSettings, Platform.Util.TimeInterval timeInterval)
        {
            _parentCollection = parentCollection;
            _displayName = displayName;
            _exportSettings = exportSettings;
            _startTime = timeInterval.StartTime;
            _endTime = timeInterval.EndTime;
        }

        /// <summary>
        /// Constructor. Use when one does not have the real time selection yet.
        /// </summary>
        public ExportLineViewModel(ExportLineCollection parentCollection, string displayName, ExportSettingsViewModel exportSettings) :
            this(parentCollection, displayName, exportSettings, Platform.Util.TimeInterval.Zero)
        {
        }

        public string DisplayName
        {
            get { return _displayName; }
        }

        public ExportLineCollection ParentCollection
        {
            get { return _parentCollection; }
        }

        /// <summary>
        /// When user selects a row in the "Selected for export" panel. Use to make a button
        /// move the export line closer to the top of the list
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // The event fires only when the value actually changes, as reported by
                // SetProperty.
                if (SetProperty(ref _isSelected, value, "IsSelected"))
                {
                    IsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set
            {
                if (SetProperty(ref _startTime, value, "StartTime"))
                {
                    // The start is never left after the end: moving the start past the end pushes
                    // the end to one minute after the new start and accents it.
                    if (StartTime > EndTime)
                    {
                        EndTime = StartTime + TimeSpan.FromMinutes(1);
                        EndTimeAccent = true;
                    }
                    // Cleared last, so a start the user sets is not accented even when it came
                    // from a split. The end's accent stays on when this setter moved the end.
                    StartTimeAccent = false;
                }
            }
        }

        public DateTime EndTime
        {
            get { return _endTime; }
            set
            {
                if (SetProperty(ref _endTime, value, "EndTime"))
                {
                    // Mirrors StartTime: an end before the start pulls the start to one minute
                    // earlier. That nested StartTime set sees start < end, so it does not bounce
                    // back.
                    if (StartTime > EndTime)
                    {
                        StartTime = EndTime - TimeSpan.FromMinutes(1);
                        StartTimeAccent = true;
                    }
                    // Runs after the nested StartTime set has cleared its own accent and then
                    // StartTimeAccent was set to true, so the moved start stays accented.
                    EndTimeAccent = false;
                }
            }
        }

        public bool StartTimeAccent
        {
            get { return _startTimeAccent; }
            set
            {
                SetProperty(ref _startTimeAccent, value, "StartTimeAccent");
            }
        }

        public bool EndTimeAccent
        {
            get { return _endTimeAccent; }
            set
            {
                SetProperty(ref _endTimeAccent, value, "EndTimeAccent");
            }
        }

        public ExportSettingsViewModel ExportSettings
        {
            get { return _exportSettings; }
        }
    }
}
