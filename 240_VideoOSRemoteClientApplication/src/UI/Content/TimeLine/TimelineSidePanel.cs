using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.TimeLine
{
    /// <summary>
    /// Timeline Sidepanel class.
    /// </summary>
    public class TimelineSidePanel
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so the getter below never returns
        /// null after construction.
        /// </summary>
        private TimelineSidePanelView _timelineSidePanelView;

        /// <summary>
        /// Gets the timeline side panel from wpf TimelineSidePanelView.
        /// </summary>
        internal TimelineSidePanelView WpfControl
        {
            get
            {
                return _timelineSidePanelView;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelineSidePanel"/> class.
        /// </summary>
        /// <param name="controllerManager">Controller manager used in the application.</param>
        public TimelineSidePanel(IControllerManager controllerManager)
        {
            // The view model takes the option manager so the panel can follow option changes.
            _timelineSidePanelView = new TimelineSidePanelView(new TimelineSidePanelViewModel(controllerManager, controllerManager.ApplicationController, controllerManager.ApplicationController.OptionManager));
        }

        /// <summary>
        /// Close the TimelineSidePanel.
        /// </summary>
        public void Close()
        {
            if (_timelineSidePanelView != null)
            {
                // Only the view model is disposed; the view itself stays, so Close should be the
                // last call on this panel.
                TimelineSidePanelViewModel sidePanelViewModel = _timelineSidePanelView.DataContext as TimelineSidePanelViewModel;
                if (sidePanelViewModel != null)
                {
                    sidePanelViewModel.Dispose();
                }
            }
        }
    }
}
