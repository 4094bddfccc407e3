/*
 * Holds the application-wide digital zoom on/off state and decides whether it applies to the
 * selected view item. An item whose content holder supports individual zoom settings chooses
 * through its own flag; anything else uses the global value. The state resets to true on every
 * login state change. That reset comes through a subscription made in the constructor and removed
 * on disposal.
 */
using System;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.DigitalZoomController
{
    public class GlobalDigitalZoomController : IGlobalDigitalZoomController, IDisposable
    {
        [NotNull] private IApplicationController _applicationController;
        /// <summary>
        /// Starts enabled.
        /// </summary>
        private bool _globalDigitalZoomEnabled = true;

        private bool _disposed;

        public event EventHandler GlobalDigitalZoomEnabledChangedEvent;

        public GlobalDigitalZoomController([NotNull] IApplicationController applicationController)
        {
            applicationController.NullCheck();

            _applicationController = applicationController;

            SubscribeEvents();
        }

        public bool UseGlobalDigitalZoomSettings
        {
            get
            {
                // Returns true when no item is selected or its holder in the selected workroom
                // lacks individual settings.
                var viewItem = _applicationController.GlobalViewSelection.SelectedViewItem;
                if (viewItem != null)
                {
                    var workroom = _applicationController.GlobalViewSelection.SelectedWorkroom;
                    var individualDigitalZoomContentHolder = viewItem.GetContentHolder(workroom) as IIndividualDigitalZoomContentHolder;
                    if (individualDigitalZoomContentHolder != null)
                        return individualDigitalZoomContentHolder.UseGlobalDigitalZoomSetting;
                }
                return true;
            }
        }

        public bool GlobalDigitalZoomEnabled
        {
            get { return _globalDigitalZoomEnabled; }
            set
            {
                // Raises the change event only on an actual change, with this controller as the
                // sender.
                if (_globalDigitalZoomEnabled != value)
                {
                    _globalDigitalZoomEnabled = value;
                    FireGlobalDigitalZoomEnabledChangedEvent(this);
                }
            }
        }

        private void SubscribeEvents()
        {
            _applicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
        }

        private void UnsubscribeEvents()
        {
            _applicationController.LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;
        }

        private void FireGlobalDigitalZoomEnabledChangedEvent(object sender)
        {
            GlobalDigitalZoomEnabledChangedEvent?.Invoke(sender, new EventArgs());
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            // Writes the field directly, so the reset to true raises no change event.
            _globalDigitalZoomEnabled = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribes once; later calls, and calls with disposing false, do nothing.
            if (!_disposed && disposing)
            {
                _disposed = true;
                UnsubscribeEvents();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
