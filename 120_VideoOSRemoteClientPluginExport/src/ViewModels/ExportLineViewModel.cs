using System;
using System.Collections.Generic;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Plugin.Export.Properties;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// ViewModel to an ExportLine.
    /// </summary>
    public class ExportLineViewModel : ViewModelBase, ISelectable
    {
        private readonly string _displayName;
        private readonly ExportSettingsViewModel _exportSettings;
        private DateTime _startTime;
        private DateTime _endTime;
        private Guid _deviceID;
        private bool _isSelected;
        private ICommand _splitCommand;
        private ICommand _deleteCommand;

        /// <summary> IsSelectedChanged Event handler. </summary>
        public event EventHandler IsSelectedChanged = delegate { };

        /// <summary>
        /// Creates an ExportLineViewModel object.
        /// </summary>
        /// <param name="splitCommand"> Command to perform a split operation. </param>
        /// <param name="deleteCommand"> Command to perform a delete operation. </param>
        /// <param name="displayName"> Name of the export line. </param>
        /// <param name="exportSettings"> Export settings data. </param>
        public ExportLineViewModel(ICommand splitCommand, ICommand deleteCommand, string displayName, ExportSettingsViewModel exportSettings)
            : this(splitCommand, deleteCommand, displayName, exportSettings, TimeInterval.Zero)
        {
        }

        /// <summary>
        /// Creates an ExportLineViewModel object.
        /// </summary>
        /// <param name="splitCommand"> Command to perform a split operation. </param>
        /// <param name="deleteCommand"> Command to perform a delete operation. </param>
        /// <param name="displayName"> Name of the export line. </param>
        /// <param name="exportSettings"> Export settings data. </param>
        /// <param name="timeInterval"> Time interval of export. </param>
        public ExportLineViewModel(ICommand splitCommand, ICommand deleteCommand, string displayName, ExportSettingsViewModel exportSettings, TimeInterval timeInterval)
        {
            _splitCommand = splitCommand;
            _deleteCommand = deleteCommand;
            _displayName = displayName;
            _exportSettings = exportSettings;
            _startTime = timeInterval.StartTime;
            _endTime = timeInterval.EndTime;
            // A settings object that wraps a view item rather than a camera has no device
            // settings, so such a line gets Guid.Empty as its device ID.
            _deviceID = exportSettings.DeviceExportSettings?.DeviceId ?? Guid.Empty;
            // Built last because the actions call CanExecute with this line, so the commands
            // should see a fully set up instance.
            Actions = CreateActions();
        }

        /// <summary> Device ID. </summary>
        public Guid DeviceID => _deviceID;

        /// <summary> The displayed name.</summary>
        public string DisplayName => _displayName;

        /// <summary> Indicates if the line is selected.</summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (SetProperty(ref _isSelected, value))
                {
                    // Raised only when the value really changes, because SetProperty returns false
                    // when the new value equals the current one.
                    IsSelectedChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary> Start time of export </summary>
        public DateTime StartTime
        {
            get => _startTime;
            set
            {
                if (SetProperty(ref _startTime, value))
                {
                    // Keeps StartTime no later than EndTime by pushing EndTime one minute past the
                    // new start, e.g. a start of 10:05 with an end of 10:00 gives an end of 10:06.
                    if (StartTime > EndTime)
                    {
                        // This goes through the EndTime setter, whose own check finds start before
                        // end, so the two setters cannot bounce back and forth.
                        EndTime = StartTime + TimeSpan.FromMinutes(1);
                    }
                }
            }
        }

        /// <summary> End time of export </summary>
        public DateTime EndTime
        {
            get => _endTime;
            set
            {
                if (SetProperty(ref _endTime, value))
                {
                    // Mirrors the StartTime rule: an end set before the start pulls the start to
                    // one minute earlier, e.g. an end of 09:00 with a start of 09:30 gives a start
                    // of 08:59.
                    if (StartTime > EndTime)
                    {
                        StartTime = EndTime - TimeSpan.FromMinutes(1);
                    }
                }
            }
        }

        /// <summary>
        /// A collection of actions to perform for the export line.
        /// </summary>
        public ICollection<VideoOSActionBase> Actions { get; private set; }

        /// <summary>
        /// Settings used for export of camera(s).
        /// </summary>
        public ExportSettingsViewModel ExportSettings => _exportSettings;

        /// <summary>
        /// Builds the row's split and delete buttons. IsEnabled is read from CanExecute once, here,
        /// so later changes in what the commands allow do not update these buttons.
        /// </summary>
        private ICollection<VideoOSActionBase> CreateActions()
        {
            var splitAction = new VideoOSActionActivate
            {
                IconSource = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.SplitWide},
                IsEnabled = _splitCommand.CanExecute(this),
                ToolTip = Strings.SplitToolTip,
                AutomationId = "RowSplitButton"
            };
            // The handler captures this line, so the command always gets the row whose button was
            // pressed.
            splitAction.Activated += (sender, args) => _splitCommand.Execute(this);

            var deleteAction = new VideoOSActionActivate
            {
                IconSource = new VideoOSIconBuiltInSource {Icon = VideoOSIconBuiltInSource.Icons.Delete},
                IsEnabled = _deleteCommand.CanExecute(this),
                ToolTip = Strings.DeleteToolTip,
                AutomationId = "RowDeleteButton"
            };
            deleteAction.Activated += (sender, args) => _deleteCommand.Execute(this);

            return new List<VideoOSActionBase>()
            {
                splitAction,
                deleteAction
            };
        }
    }
}
