using System;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using DelegateCommand = VideoOS.UI.Common.WPF.Utils.MvvmHelpers.DelegateCommand;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Represents a <see cref="PanelViewModelBase">panel's view model</see> that handles events.
    /// </summary>
    public class EventPanelViewModel : PanelViewModelBase
    {
        private DelegateCommand _fireSelectedEventCommand;
        private EventPanelControl _eventPanelControl;
        private EventType _selectedEventType;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="EventPanelViewModel" /> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="workroom">The workroom.</param>
        public EventPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
            // Unsubscribed in Dispose. Until then, every change to system information re-checks
            // whether the panel has events to show.
            ControllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag is set before the cleanup runs, so a repeated Dispose call skips it;
            // base.Dispose runs on every call.
            if (!_disposed && disposing)
            {
                _disposed = true;
                ControllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                Content?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Executes when the panel is activated.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            // Refreshing on activation as well as on change keeps the panel in step with the
            // configuration that is current when it is shown.
            UpdateEventControls();
        }

        private void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            UpdateEventControls();
        }

        private void UpdateEventControls()
        {
            // Stays false when SystemInformation is null or the server reports no events, and that
            // hides the panel through IsAvailable.
            bool result = false;

            // check if there are events to display
            if (ControllerManager.ApplicationController.SystemInformation != null
                && ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.HasEvents)
            {
                var events = ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.EventTypeGroups;
                foreach (VideoOS.Shared.ServerAPI.EventTypeGroup t in events)
                {
                    // A group counts only if it holds subgroups or event types. A list of empty
                    // groups leaves the panel unavailable.
                    if ((t.EventTypeGroups != null && t.EventTypeGroups.Count > 0) ||
                        (t.EventTypes != null && t.EventTypes.Count > 0))
                    {
                        result = true;
                        break;
                    }
                }

                // The control and command are built once. Later refreshes only change IsAvailable.
                if (result && _eventPanelControl == null)
                {
                    // The command must exist before SelectedEventType is set, because that setter
                    // writes to its Enabled flag. It starts disabled until an event type is
                    // chosen.
                    FireSelectedEventCommand = new DelegateCommand(_ => FireSelectedEvent()) { Enabled = false };
                    // Setting Content assigns _eventPanelControl, which the next two lines read.
                    Content = new EventPanelControl(ControllerManager) { DataContext = this };
                    // The control's initial selection is copied first, so the two-way binding
                    // pushes that same value back to the control instead of an empty one.
                    SelectedEventType = _eventPanelControl.SelectedEventType;
                    _eventPanelControl.SetBinding(EventPanelControl.SelectedEventTypeProperty, new System.Windows.Data.Binding("SelectedEventType") { Mode = System.Windows.Data.BindingMode.TwoWay });
                }
            }

            IsAvailable = result;
        }

        /// <summary>
        /// Gets or sets the <see cref="DelegateCommand">command</see> used to fire the currently selected event.
        /// </summary>
        public DelegateCommand FireSelectedEventCommand
        {
            get
            {
                return _fireSelectedEventCommand;
            }
            set
            {
                SetProperty(ref _fireSelectedEventCommand, value, () => FireSelectedEventCommand);
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="EventPanelControl">content</see> of this panel.
        /// </summary>
        /// <value>The content.</value>
        public EventPanelControl Content
        {
            get
            {
                return _eventPanelControl;
            }
            set
            {
                SetProperty(ref _eventPanelControl, value, () => Content);
            }
        }

        /// <summary>
        /// Gets or sets the selected event type.
        /// </summary>
        /// <value>The selected event type.</value>
        public EventType SelectedEventType
        {
            get
            {
                return _selectedEventType;
            }
            set
            {
                // Enabled changes only when the selection actually changes. The command is assumed
                // to exist already.
                if (SetProperty(ref _selectedEventType, value, () => SelectedEventType))
                    _fireSelectedEventCommand.Enabled = SelectedEventType != null;
            }
        }

        private void FireSelectedEvent()
        {
            // Executing with no selection does nothing.
            if (SelectedEventType != null)
            {
                ControllerManager.ServerCommandController.AsyncEventTrigger(SelectedEventType.EventTypeId, null,
                    true, "EventPanel");
            }
        }
    }
}
