using System;
using System.Linq;
using VideoOS.Common.Definition;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// A Camera which has been registered in custom tile
    /// </summary>
    public class Camera : ViewModelBase
    {
        /// <summary>
        /// Camera id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Camera display name
        /// </summary>
        public string Name { get; set; }

        private State _liveFps;

        /// <summary>
        /// Is the actual FPS within the configured limits (or no configured limits)?
        /// </summary>
        public State LiveFps
        {
            get => _liveFps;
            set
            {
                // Setters raise PropertyChanged only on a real change, so rebinding the same state
                // causes no redraw.
                if (_liveFps == value)
                {
                    return;
                }

                _liveFps = value;
                OnPropertyChanged(nameof(LiveFps));
            }
        }

        private State _recordingFps;

        /// <summary>
        /// Is the configured frame rate for recording maintained?
        /// </summary>
        public State RecordingFps
        {
            get => _recordingFps;
            set
            {
                if (_recordingFps == value)
                {
                    return;
                }

                _recordingFps = value;
                OnPropertyChanged(nameof(RecordingFps));
            }
        }

        private State _usedSpace;

        /// <summary>
        /// Is the actually used space within the configured limits?
        /// </summary>
        public State UsedSpace
        {
            get => _usedSpace;
            set
            {
                if (_usedSpace == value)
                {
                    return;
                }

                _usedSpace = value;
                OnPropertyChanged(nameof(UsedSpace));
            }
        }

        /// <summary>
        /// Is the server online?
        /// </summary>
        private State _serverOnline;
        public State ServerOnline
        {
            get => _serverOnline;
            set
            {
                if (_serverOnline == value)
                {
                    return;
                }

                _serverOnline = value;
                OnPropertyChanged(nameof(ServerOnline));
            }
        }

        /// <summary>
        /// Is the camera online?
        /// </summary>
        private State _cameraState;
        public State CameraState

        {
            get => _cameraState;
            set
            {

                if (_cameraState == value)
                {
                    return;
                }

                _cameraState = value;
                OnPropertyChanged(nameof(CameraState));
            }
        }

        private CameraState _cameraDetailedState;
        public CameraState CameraDetailedState
        {
            get => _cameraDetailedState;
            set
            {
                if (_cameraDetailedState == value)
                {
                    return;
                }

                _cameraDetailedState = value;
                OnPropertyChanged(nameof(CameraDetailedState));
                // The tooltip text derives from the detailed state, so its change must be raised
                // too for bound tooltips to refresh.
                OnPropertyChanged(nameof(TooltipCameraState));
            }
        }

        /// <summary>
        /// Mapping between CameraState and actual error/warning text
        /// </summary>
        public string TooltipCameraState
        {
            get
            {
                switch (CameraDetailedState)
                {
                    case VideoOS.Common.Definition.CameraState.ConnectionBroken:
                        return resources.Strings.CameraState_ConnectionBroken;
                    case VideoOS.Common.Definition.CameraState.DatabaseRepair:
                        return resources.Strings.CameraState_DbRepair;
                    case VideoOS.Common.Definition.CameraState.LicenseError:
                        return resources.Strings.CameraState_LicenseError;
                    case VideoOS.Common.Definition.CameraState.Overflow:
                        return resources.Strings.CameraState_Overflow;
                    // Generating and Ok are normal states and show no tooltip text.
                    case VideoOS.Common.Definition.CameraState.Generating:
                    case VideoOS.Common.Definition.CameraState.Ok:
                        return string.Empty;
                    case VideoOS.Common.Definition.CameraState.WriteDatabaseError:
                        return resources.Strings.CameraState_WriteDatabaseError;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// When was performance data lastly updated?
        /// </summary>
        public DateTime UpdateTime { get; set; }

        /// <summary>
        /// The worst of the camera's states (Error 3 above Warning 2 above Ok 1); states above Error are not counted.
        /// The list shows the cameras with the highest priority first.
        /// </summary>
        public int GetPriority()
        {
            return new[] { LiveFps, RecordingFps, UsedSpace, ServerOnline, CameraState }
                .Where(s => s <= State.Error).Select(s => (int)s).DefaultIfEmpty().Max();
        }

        /// <summary>
        /// Text for tooltip
        /// </summary>
        public string TooltipServerWarning
        {
            get
            {
                // Only a Warning shows text; Ok, Error and other states give an empty tooltip. No
                // change notification is raised for this property, so bindings must re-read it.
                if (ServerOnline != State.Warning)
                    return string.Empty;

                // MinValue means no update time was recorded, so the short text without a
                // timestamp is used.
                if (UpdateTime != DateTime.MinValue)
                    return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        resources.Strings.TooltipSingleCameraWarningText, UpdateTime.ToLocalTime());

                return resources.Strings.TooltipSingleCameraWarningTextShort;
            }
        }
    }
}
