using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Represents a <see cref="PanelViewModelBase">panel's view model</see> that handles overlay buttons.
    /// </summary>
    public class OverlayButtonsPanelViewModel : PanelViewModelBase
    {
        private OverlayButtonsControl _overlayButtonsControl;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="OverlayButtonsPanelViewModel" /> class.
        /// </summary>
        /// <param name="parentViewModel">The parent view model.</param>
        /// <param name="workroom">The workroom.</param>
        public OverlayButtonsPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom)
            : base(parentViewModel, workroom)
        {
            // Unlike the event and output panels, the control is created eagerly in the
            // constructor. It is owned here and disposed in Dispose.
            _overlayButtonsControl = new OverlayButtonsControl(workroom) { DataContext = this };
            // Availability is set once, from the offline state at construction. Nothing in this
            // class updates it later.
            IsAvailable = !ControllerManager.ApplicationController.IsOffline;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///   <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The control is disposed at most once; base.Dispose runs on every call.
            if (!_disposed && disposing)
            {
                _disposed = true;
                _overlayButtonsControl.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets the content of this panel.
        /// </summary>
        /// <value>The content.</value>
        public object Content => _overlayButtonsControl;

    }
}
