/*
 * Floating window that keeps five line styles (warning, error, alarms, suppress, disabled) in step
 * with the shared StatusVisualizationController. Initialize wires each style object's change
 * event, starts its timer, hooks the controller's update event and then pulls the stored settings
 * in; ShutDown detaches all of that and closes the window. A change in any style object pushes all
 * twenty values back to the controller, while controller updates are queued onto the window's
 * dispatcher and read back into the style objects. The window is reached through a lazily created,
 * lock-guarded singleton that ShutDown clears.
 */
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.UI.Common.WPF.ThemeAdapter;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// StatusVisualizationTool
    /// </summary>
    internal partial class StatusVisualizationTool : MapFloatingWindowBase
    {
        /// <summary>
        /// Created on first access to Instance and set back to null by ShutDown, so a later access
        /// builds a new window.
        /// </summary>
        private static StatusVisualizationTool _instance = null;
        /// <summary>
        /// Locked in Instance so that concurrent first accesses create only one window.
        /// </summary>
        private static readonly object _padlock = new object();

        /// <summary>
        /// Captured in Initialize and released in ShutDown; while it is null,
        /// ReadStatusVisualization and WriteStatusVisualization do nothing.
        /// </summary>
        private StatusVisualizationController _statusVisualization;

        /// <summary>
        /// Public accessor for the singleton instance of the StatusVisualizationTool.
        /// </summary>
        internal static StatusVisualizationTool Instance
        {
            get
            {
                lock (_padlock)
                {
                    // The window is built on whichever thread first reads Instance, and a WPF
                    // window needs that to be an STA UI thread.
                    if (_instance == null)
                    {
                        _instance = new StatusVisualizationTool();
                    }
                    return _instance;
                }
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public StatusVisualizationTool()
        {
            InitializeComponent();

            // Set after the markup is loaded, so the localized title replaces any title given in
            // the markup.
            Title = MapResources.StatusVisualization_Title;
        }

        /// <summary>
        /// initialize
        /// </summary>
        public void Initialize()
        {
            // Each style object is checked on its own: a null one is skipped here, but it also
            // makes ReadStatusVisualization and WriteStatusVisualization skip every style.
            if (_statusVisualizationWarning != null)
            {
                _statusVisualizationWarning.OnVisualizationParamsChanged += _statusVisualizationWarning_OnVisualizationParamsChanged;
                _statusVisualizationWarning.StartTimer();
            }
            if (_statusVisualizationError != null)
            {
                _statusVisualizationError.OnVisualizationParamsChanged += _statusVisualizationError_OnVisualizationParamsChanged;
                _statusVisualizationError.StartTimer();
            }
            if (_statusVisualizationAlarms != null)
            {
                _statusVisualizationAlarms.OnVisualizationParamsChanged += _statusVisualizationAlarms_OnVisualizationParamsChanged;
                _statusVisualizationAlarms.StartTimer();
            }
            if (_statusVisualizationSuppress != null)
            {
                _statusVisualizationSuppress.OnVisualizationParamsChanged += _statusVisualizationSuppress_OnVisualizationParamsChanged;
                _statusVisualizationSuppress.StartTimer();
            }
            if (_statusVisualizationDisabled != null)
            {
                _statusVisualizationDisabled.OnVisualizationParamsChanged += _statusVisualizationDisabled_OnVisualizationParamsChanged;
                _statusVisualizationDisabled.StartTimer();
            }

            // The controller is hooked after the style objects, and the read comes last so the
            // controls show the stored settings as soon as Initialize returns.
            _statusVisualization = StatusVisualizationController.Instance;
            if (_statusVisualization != null)
            {
                _statusVisualization.OnVisualisationUpdatedEvent += _statusVisualization_OnVisualisationUpdatedEvent;
            }

            ReadStatusVisualization();
        }

        /// <summary>
        /// shut down
        /// </summary>
        public void ShutDown()
        {
            if (_statusVisualizationWarning != null)
            {
                // Each timer is stopped and then the handler detached, so no further change from
                // that style object reaches WriteStatusVisualization.
                _statusVisualizationWarning.StopTimer();
                _statusVisualizationWarning.OnVisualizationParamsChanged -= _statusVisualizationWarning_OnVisualizationParamsChanged;
            }
            if (_statusVisualizationError != null)
            {
                _statusVisualizationError.StopTimer();
                _statusVisualizationError.OnVisualizationParamsChanged -= _statusVisualizationError_OnVisualizationParamsChanged;
            }
            if (_statusVisualizationAlarms != null)
            {
                _statusVisualizationAlarms.StopTimer();
                _statusVisualizationAlarms.OnVisualizationParamsChanged -= _statusVisualizationAlarms_OnVisualizationParamsChanged;
            }
            if (_statusVisualizationSuppress != null)
            {
                _statusVisualizationSuppress.StopTimer();
                _statusVisualizationSuppress.OnVisualizationParamsChanged -= _statusVisualizationSuppress_OnVisualizationParamsChanged;
            }
            if (_statusVisualizationDisabled != null)
            {
                _statusVisualizationDisabled.StopTimer();
                _statusVisualizationDisabled.OnVisualizationParamsChanged -= _statusVisualizationDisabled_OnVisualizationParamsChanged;
            }
            if (_statusVisualization != null)
            {
                _statusVisualization.OnVisualisationUpdatedEvent -= _statusVisualization_OnVisualisationUpdatedEvent;
                // With the field cleared, any ReadStatusVisualization still queued on the
                // dispatcher finds it null and does nothing.
                _statusVisualization = null;
            }

            _finalShutdown = true;
            Close();
            // A closed WPF window cannot be shown again, so the singleton is dropped and the next
            // Instance access creates a new window.
            _instance = null;
        }

        #region OnVisualizationParamsChanged

        /// <summary>
        /// Each of the five change handlers does the same thing: it sends the whole set of styles
        /// to the controller, not only the one that changed.
        /// </summary>
        private void _statusVisualizationDisabled_OnVisualizationParamsChanged(object sender)
        {
            WriteStatusVisualization();
        }

        private void _statusVisualizationSuppress_OnVisualizationParamsChanged(object sender)
        {
            WriteStatusVisualization();
        }

        private void _statusVisualizationAlarms_OnVisualizationParamsChanged(object sender)
        {
            WriteStatusVisualization();
        }

        private void _statusVisualizationError_OnVisualizationParamsChanged(object sender)
        {
            WriteStatusVisualization();
        }

        private void _statusVisualizationWarning_OnVisualizationParamsChanged(object sender)
        {
            WriteStatusVisualization();
        }

        private void _statusVisualization_OnVisualisationUpdatedEvent(object sender)
        {
            // The read is queued on this window's dispatcher at Normal priority instead of running
            // directly, because it sets properties on the window's style objects; BeginInvoke
            // returns without waiting.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(() => {ReadStatusVisualization();}));
        }

        /// <summary>
        /// Copies twenty settings from the controller into the style objects; if the controller or
        /// any one of the five style objects is null, nothing is copied.
        /// </summary>
        private void ReadStatusVisualization()
        {
            if (_statusVisualization != null && _statusVisualizationAlarms != null && _statusVisualizationError != null &&
                _statusVisualizationWarning != null && _statusVisualizationSuppress != null && _statusVisualizationDisabled != null )
            {
                _statusVisualizationDisabled.LineColor = _statusVisualization.DisabledLineColor;
                _statusVisualizationDisabled.LineType = _statusVisualization.DisabledLineType;
                _statusVisualizationDisabled.LineWidth = _statusVisualization.DisabledLineWidth;
                // The controller's blink interval goes into each style object's LineSpeed
                // property, and WriteStatusVisualization sends LineSpeed back in the blink
                // interval's slot.
                _statusVisualizationDisabled.LineSpeed = _statusVisualization.DisabledLineBlinkInterval;

                _statusVisualizationSuppress.LineColor = _statusVisualization.SuppressLineColor;
                _statusVisualizationSuppress.LineType = _statusVisualization.SuppressLineType;
                _statusVisualizationSuppress.LineWidth = _statusVisualization.SuppressLineWidth;
                _statusVisualizationSuppress.LineSpeed = _statusVisualization.SuppressLineBlinkInterval;

                _statusVisualizationAlarms.LineColor = _statusVisualization.AlarmsLineColor;
                _statusVisualizationAlarms.LineType = _statusVisualization.AlarmsLineType;
                _statusVisualizationAlarms.LineWidth = _statusVisualization.AlarmsLineWidth;
                _statusVisualizationAlarms.LineSpeed = _statusVisualization.AlarmsLineBlinkInterval;
                
                _statusVisualizationError.LineColor = _statusVisualization.ErrorLineColor;
                _statusVisualizationError.LineType = _statusVisualization.ErrorLineType;
                _statusVisualizationError.LineWidth = _statusVisualization.ErrorLineWidth;
                _statusVisualizationError.LineSpeed = _statusVisualization.ErrorLineBlinkInterval;

                _statusVisualizationWarning.LineColor = _statusVisualization.WarningLineColor;
                _statusVisualizationWarning.LineType = _statusVisualization.WarningLineType;
                _statusVisualizationWarning.LineWidth = _statusVisualization.WarningLineWidth;
                _statusVisualizationWarning.LineSpeed = _statusVisualization.WarningLineBlinkInterval;
            }
        }

        /// <summary>
        /// Sends every style to the controller in one SetVisualizationState call, in the order
        /// error, warning, alarms, suppress, disabled, each as color, type, width, speed; this
        /// order differs from the one used in ReadStatusVisualization, so the argument positions
        /// must stay matched.
        /// </summary>
        private void WriteStatusVisualization()
        {
            if (_statusVisualization != null && _statusVisualizationError != null && _statusVisualizationWarning != null &&
                _statusVisualizationAlarms != null && _statusVisualizationSuppress != null && _statusVisualizationDisabled != null)
            {
                _statusVisualization.SetVisualizationState(
                    _statusVisualizationError.LineColor, _statusVisualizationError.LineType, _statusVisualizationError.LineWidth, _statusVisualizationError.LineSpeed,
                    _statusVisualizationWarning.LineColor, _statusVisualizationWarning.LineType, _statusVisualizationWarning.LineWidth, _statusVisualizationWarning.LineSpeed,
                    _statusVisualizationAlarms.LineColor, _statusVisualizationAlarms.LineType, _statusVisualizationAlarms.LineWidth, _statusVisualizationAlarms.LineSpeed,
                    _statusVisualizationSuppress.LineColor, _statusVisualizationSuppress.LineType, _statusVisualizationSuppress.LineWidth, _statusVisualizationSuppress.LineSpeed,
                    _statusVisualizationDisabled.LineColor, _statusVisualizationDisabled.LineType, _statusVisualizationDisabled.LineWidth, _statusVisualizationDisabled.LineSpeed);
            }
        }
        #endregion
    }

}
