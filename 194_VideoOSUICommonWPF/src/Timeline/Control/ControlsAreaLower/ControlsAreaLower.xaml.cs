/*
 * Keeps the span picker and the setup button in step with two controllers. The time-and-span
 * controller's target span drives the picker's selection. The appearance controller's properties
 * drive the list of spans and which of the two controls is visible. Init attaches the real
 * controllers, and Close detaches the handlers it added. A span the user picks goes back to the
 * time-and-span controller, and a setup click is re-raised as SetupClicked.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.UI.Common.WPF.Timeline.Cache;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Events;

namespace VideoOS.UI.Common.WPF.Timeline.Control.ControlsAreaLower
{
    /// <summary>
    /// The controls below the timeline area: the span of the timeline and the setup button.
    /// </summary>
    public partial class ControlsAreaLower : UserControl
    {
        public event EventHandler<EventArgs> SetupClicked;

        /// <summary>
        /// Default instances used until Init replaces them; the Loaded handler reads these if Init
        /// has not run yet.
        /// </summary>
        private TimeAndSpanController _timeAndSpanController = new TimeAndSpanController();
        private AppearanceAndBehaviourController _appearanceAndBehaviourController = new AppearanceAndBehaviourController();

        public ControlsAreaLower()
        {
            InitializeComponent();
        }

        public void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, ITimelineSequenceCache timelineCache)
        {
            _timeAndSpanController = timeAndSpanController;
            _appearanceAndBehaviourController = appearanceAndBehaviourController;

            _timeAndSpanController.TargetTimelineSpanChanged += _timeAndSpanController_TargetTimelineSpanChanged;
            _appearanceAndBehaviourController.PropertyChanged += _appearanceAndBehaviourController_PropertyChanged;
        }

        public void Close()
        {
            // Removes the handlers from the controllers Init was given, which the fields still
            // hold.
            _timeAndSpanController.TargetTimelineSpanChanged -= _timeAndSpanController_TargetTimelineSpanChanged;
            _appearanceAndBehaviourController.PropertyChanged -= _appearanceAndBehaviourController_PropertyChanged;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A null name applies every property at once.
            ApplyAppearanceAndBehaviourControllerProperty(null);
        }

        private void _timeAndSpanController_TargetTimelineSpanChanged(object sender, TimeSpanEventArgs e)
        {
            // Finds the listed span with the same TimeSpan. If none matches, the picker's
            // selection becomes null and it raises no change.
            _spanControl.SelectedSpan = _appearanceAndBehaviourController.TimelineSpans.FirstOrDefault(s => s.TimeSpan == e.TimeSpan);
        }

        private void _appearanceAndBehaviourController_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyAppearanceAndBehaviourControllerProperty(e.PropertyName);
        }

        private void _spanControl_SelectedSpanChanged(object sender, EventArgs e)
        {
            // Stops an echo. When the handler above has just shown the controller's own change,
            // the spans are equal and SetSpan is not called again.
            if (_timeAndSpanController.TargetTimelineSpan != _spanControl.SelectedSpan.TimeSpan)
            {
                _timeAndSpanController.SetSpan(_spanControl.SelectedSpan.TimeSpan, true);
            }
        }

        private void _setupControl_SetupButtonClicked(object sender, EventArgs e)
        {
            SetupClicked?.Invoke(this, EventArgs.Empty);
        }

        private void ApplyAppearanceAndBehaviourControllerProperty(string propertyName)
        {
            // Each block runs for its own property name, or for all of them on a null or empty
            // name. For example, "ShowSetupControl" updates only the setup button's visibility.
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.TimelineSpans.ToString())
            {
                // The selected span is the listed one whose TimeSpan equals the controller's
                // current target, or null if none does.
                _spanControl.SetTimelineSpans(_appearanceAndBehaviourController.TimelineSpans,
                    _appearanceAndBehaviourController.TimelineSpans.FirstOrDefault(s => s.TimeSpan == _timeAndSpanController.TargetTimelineSpan));
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSpanControl.ToString())
            {
                _spanControl.Visibility = _appearanceAndBehaviourController.ShowSpanControl ? Visibility.Visible : Visibility.Collapsed;
            }
            if (string.IsNullOrEmpty(propertyName) || propertyName == AppearanceAndBehaviourController.PropertyNames.ShowSetupControl.ToString())
            {
                _setupControl.Visibility = _appearanceAndBehaviourController.ShowSetupControl ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
