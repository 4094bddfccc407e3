using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using Group = VideoOS.RemoteClient.Application.Data.Configuration.Group;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    /// <summary>
    /// Abstract class for observing all types of view selection events.
    /// </summary>
    public abstract class ViewSelectionObserver : IViewSelection
    {
        /// <summary>
        /// The raised when selected workroom changes.
        /// </summary>
        public event EventHandler<SelectedWorkroomChangedEventArgs> SelectedWorkroomChanged;

        /// <summary>
        /// The raised when selected view changes.
        /// </summary>
        public event EventHandler<SelectedViewChangedEventArgs> SelectedViewChanged;
        
        /// <summary>
        /// The raised when selected view item changes.
        /// </summary>
        public event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChanged;

        /// <summary>
        /// The raised when selected group changes.
        /// </summary>
        public event EventHandler<SelectedGroupChangedEventArgs> SelectedGroupChanged;

        /// <summary>
        /// Gets the selected <see cref="WorkroomBase"/>.
        /// </summary>
        [CanBeNull]
        public IWorkroom SelectedWorkroom => _selectedWorkroom;

        /// <summary>
        /// Gets the selected <see cref="View"/>.
        /// </summary>
        [CanBeNull]
        public View SelectedView => _selectedView;

        /// <summary>
        /// Lazy: evaluated against the view selected at enumeration time. Items that are not
        /// ViewItemBase are skipped. It is empty when no view is selected.
        /// </summary>
        public IEnumerable<ViewItemBase> ViewItemsInSelectedView
        {
            get
            {
                var viewItems = SelectedView?.ViewItems;
                if (viewItems != null)
                {
                    foreach (var viewItem in viewItems)
                    {
                        if (viewItem is ViewItemBase viewItemBase)
                        {
                            yield return viewItemBase;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the selected <see cref="ViewItemBase"/>.
        /// </summary>
        public ViewItemBase SelectedViewItem => _selectedViewItem;

        /// <summary>
        /// Gets the selected <see cref="Group"/>.
        /// </summary>
        public Group SelectedGroup => _selectedGroup;

        /// <summary>
        /// Gets the selected <see cref="Shared.ServerAPI.Camera"/> (in scope for a camera viewitem).
        /// </summary>
        [CanBeNull]
        public Camera SelectedCamera => SelectedViewItem is Data.ContentTypes.CameraContentType.CameraViewItem cameraViewItem
            ? ControllerManager.ApplicationController.SystemInformation?.ServerConfiguration?.GetCamera(cameraViewItem.CameraId)
            : null;

        /// <summary>
        /// Gets the view selection state object for the current view that can be used for later re-creation of the current view.
        /// </summary>
        [CanBeNull]
        public IWorkroomViewSelector SelectedViewSelector => SelectedWorkroom?.ViewSelector;


        /// <summary>
        /// Gets the ControllerManager.
        /// </summary>
        protected IControllerManager ControllerManager { get; }

        private ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewSelectionObserver"/> class.
        /// </summary>
        /// <param name="controllerManager">Controller manager.</param>
        protected ViewSelectionObserver([NotNull] IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));

            ControllerManager = controllerManager;
            _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
        }

        protected virtual void FireSelectedWorkroomChanged(IWorkroom workroom, IWorkroom oldWorkroom)
        {
            SelectedWorkroomChanged?.Invoke(this, new SelectedWorkroomChangedEventArgs(oldWorkroom, workroom));
        }

        /// <summary>
        /// Fires the selected view changed event.
        /// </summary>
        /// <param name="view">View.</param>
        /// <param name="oldView"> The previous SelectedView. </param>
        /// <param name="viewItemStates">Optional parameter with viewItem states to set after view has been loaded.</param>
        /// <param name="defaultViewItemsReinserted">Indicates that the view has been reloaded based on current ViewItemManagers or CreateDefaultViewLayout</param>
        protected virtual void FireSelectedViewChanged(View view, View oldView,
            [CanBeNull] IList<string> viewItemStates, bool defaultViewItemsReinserted)
        {
            // Logs the _selectedView field rather than the view parameter. The setter assigns the
            // field before it raises the event, so both hold the same value.
            _logger.LogDebug("{Name}[Window: {WindowId}, Workroom: {SelectedWorkroomId}].SelectedView has changed to: {DisplayName}",
                GetType().Name, SelectedWorkroom?.WindowManager.WindowId, SelectedWorkroom?.Id, _selectedView?.DisplayName);

            SelectedViewChanged?.Invoke(this, new SelectedViewChangedEventArgs(view, viewItemStates, oldView, defaultViewItemsReinserted));
        }

        /// <summary>
        /// Fires the selected view item changed event.
        /// </summary>
        /// <param name="viewItem">View item.</param>
        /// <param name="updateHotspot">Indicates whether to update the hotspot to the provided viewItem</param>
        protected virtual void FireSelectedViewItemChanged(ViewItemBase viewItem, bool updateHotspot = true)
        {
            _logger.LogDebug("{Name}[Window: {WindowId}, Workroom: {SelectedWorkroomId}].SelectedViewItem has changed to: {DisplayName}",
                GetType().Name, SelectedWorkroom?.WindowManager.WindowId, SelectedWorkroom?.Id, _selectedViewItem?.DisplayName);

            SelectedViewItemChanged?.Invoke(this, new SelectedViewItemChangedEventArgs(viewItem, updateHotspot));
        }

        /// <summary>
        /// Fires the selected group changed event.
        /// </summary>
        /// <param name="group">Group.</param>
        protected void FireSelectedGroupChanged(Group group)
        {
            _logger.LogDebug("{Name}[Window: {WindowId}, Workroom: {SelectedWorkroomId}].SelectedGroup has changed to: {DisplayName}",
                GetType().Name, SelectedWorkroom?.WindowManager.WindowId, SelectedWorkroom?.Id, _selectedGroup?.DisplayName);

            SelectedGroupChanged?.Invoke(this, new SelectedGroupChangedEventArgs(group));
        }

        /// <summary>
        /// Gets or sets the value indicating whether <see cref="View"/> is updated, i.e. whether
        /// changes and view selection will have any effect.
        /// </summary>
        public abstract bool EnableViewUpdate { get; set; }

        /// <summary>
        /// Written directly by the nested setter in ApplicationViewSelectionObserver, so these
        /// fields can change before the matching event is raised.
        /// </summary>
        protected IWorkroom _selectedWorkroom;
        protected View _selectedView;
        protected ViewItemBase _selectedViewItem;
        protected Group _selectedGroup;

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;

                // _selectedWorkroom is not cleared here.
                _selectedGroup = null;
                _selectedView = null;
                _selectedViewItem = null;
            }
        }

        #region IDispose

        public void Dispose()
        {
            Dispose(true);
            // Stops a finalizer from running for this instance, including any finalizer a derived
            // class adds.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
