#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.DigitalZoomController;
using VideoOS.RemoteClient.Application.Controllers.HotspotController;
using VideoOS.RemoteClient.Application.Controllers.LiveController;
using VideoOS.RemoteClient.Application.Controllers.SmartSearchController;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Managers.PtzManagers;
using VideoOS.Utilities.Validation;

// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    /// <summary>
    /// Represents a collection of controllers that work together for a Workroom.
    /// </summary>
    public abstract class Workroom : IWorkroom
                                   , ILinkedWorkroom
    {
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        private WorkSpaceController _workSpaceController;
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        private readonly IWindowManager _parent;
        private LifetimeStateHelper _lifetimeStateHelper;

        /// <summary> Gets the id of the Workroom from the creation of the Workroom </summary>
        public Guid Id { get; }

        /// <summary> Gets hash helper, a class for help keeping ILinkedWorkrooms straight </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        private LinkedWorkroomHelper LinkedWorkroomHelper { get; }

        /// <summary>
        /// The constructor builds every controller before subscribing, so handlers never fire
        /// against a half-built workroom; the workroom stays uninitialized until Initialize is
        /// called.
        /// </summary>
        protected Workroom(Guid id, [VideoOS.UI.Common.WPF.Annotations.NotNull] IWindowManager parent, [VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkSpaceItem workSpaceItem, [VideoOS.UI.Common.WPF.Annotations.CanBeNull] IList<string> viewItemStates, [VideoOS.UI.Common.WPF.Annotations.NotNull] ViewSelectionSetterBase selectionSetter)
        {
            parent.NullCheck(nameof(parent));
            workSpaceItem.NullCheck(nameof(workSpaceItem));
            selectionSetter.NullCheck(nameof(selectionSetter));

            Id = id;

            _lifetimeStateHelper = new LifetimeStateHelper(this);
            _parent = parent;

            ViewStateUID = Guid.NewGuid();
            ViewSelector = new WorkroomViewSelector(this, selectionSetter);

            // The workspace controller is created and initialized before the browse and live
            // controllers, which receive this workroom and may read its workspace during their own
            // setup.
            _workSpaceController = new WorkSpaceController(this, workSpaceItem, viewItemStates);
            _workSpaceController.Initialize();

            BrowseController = new BrowseController.BrowseController(this);
            BrowseController.Initialize();

            LiveController = new LiveController.LiveController(this);
            SmartSearchController = new SmartSearchController.SmartSearchController();
            DigitalZoomController = new DigitalZoomController.DigitalZoomController(this);

            PtzManager = new PtzManager(this);

            HotspotController = new WorkroomHotspotController(this);

            TimelineState = new TimelineState.TimelineState();
            LinkedWorkroomHelper = new LinkedWorkroomHelper(this);

            // Subscription runs last because it touches ViewSelector, SmartSearchController,
            // DigitalZoomController and LinkedWorkroomHelper, which must all exist by then; the
            // virtual SubscribeEvents hook also runs here, before a derived constructor body.
            SubscribeEventsCore();
        }


        /// <summary> This method should be overriden in order to subscribe to events for this model. </summary>
        protected virtual void SubscribeEvents() { }

        /// <summary> This should be overridden when this model is closed. Unsubscribe events here. </summary>
        protected virtual void UnsubscribeEvents() { }

        private void SubscribeEventsCore()
        {
            ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            // This handler is attached to the application controller reached through the window
            // manager, which outlives the workroom, so it must be detached in
            // UnsubscribeEventsCore or the workroom stays referenced.
            WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            SmartSearchController.ShowGridChangedEvent += SmartSearchController_ShowGridChangedEvent;
            DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent += DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
            LinkedWorkroomHelper.LinkedWorkroomParentChanged += LinkedWorkroomHelper_LinkedWorkroomParentChanged;
            LinkedWorkroomHelper.LinkedWorkroomChildrenChanged += LinkedWorkroomHelper_LinkedWorkroomChildrenChanged;
            SubscribeEvents();
        }

        /// <summary>
        /// This must remove exactly the handlers added in SubscribeEventsCore; anything added there
        /// without a matching removal here stays attached after Close.
        /// </summary>
        private void UnsubscribeEventsCore()
        {
            LinkedWorkroomHelper.LinkedWorkroomChildrenChanged -= LinkedWorkroomHelper_LinkedWorkroomChildrenChanged;
            LinkedWorkroomHelper.LinkedWorkroomParentChanged -= LinkedWorkroomHelper_LinkedWorkroomParentChanged;
            ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            WindowManager.ControllerManager.ApplicationController.ViewGroupModifiedEvent -= ApplicationController_ViewGroupModifiedEvent;
            SmartSearchController.ShowGridChangedEvent -= SmartSearchController_ShowGridChangedEvent;
            DigitalZoomController.CurrentDigitalZoomRectangleChangedEvent -= DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent;
        }

        private void ApplicationController_ViewGroupModifiedEvent(object sender, ViewGroupEventArgs e)
        {
            BrowseController.ClearBrowseImageTimes();
        }

        private void SmartSearchController_ShowGridChangedEvent(object sender, EventArgs e)
        {
            // The grid and a zoomed-in view are kept mutually exclusive: turning the grid on while
            // zoomed resets the zoom to the full camera.
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
            {
                // Start showing the full camera, and potentially clear the SmartSearch grid
                DigitalZoomController.SetCurrentDigitalZoomRectangle(ViewSelector.SelectedViewItem as Data.ContentTypes.CameraContentType.CameraViewItem, new DigitalZoomRectangle());
            }
        }

        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Switching the selected item while both are active turns the grid off, so a new
            // selection never starts with grid and zoom together.
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
            {
                // Did not want to use a separate event here. it ended up with enums for both sources and destination events. Too cumbersome.
                SmartSearchController.ShowGrid = false;
            }
        }

        private void DigitalZoomController_CurrentDigitalZoomRectangleChangedEvent(object sender, CurrentDigitalZoomRectangleChangedEventArgs e)
        {
            if (IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera())
            {
                // Did not want to use a separate event here (see SmartSearchController_ShowGridChangedEvent for details)
                SmartSearchController.ShowGrid = false;
            }
        }

        private void LinkedWorkroomHelper_LinkedWorkroomParentChanged(object sender, EventArgs e)
        {
            FireLinkedWorkroomParentChanged();
        }

        private void LinkedWorkroomHelper_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            FireLinkedWorkroomChildrenChanged(e.ChildWorkroom, e.IsAdded);
        }

        /// <summary>
        /// True only when the grid is shown, the selected item is a camera, and that camera has a
        /// zoom rectangle that is not zoomed all out; a null rectangle counts as not zoomed.
        /// </summary>
        private bool IsBothSmartSearchAndDigitalZoomEnabledForSelectedCamera()
        {
            if (SmartSearchController.ShowGrid)
            {
                if (ViewSelector.SelectedViewItem is Data.ContentTypes.CameraContentType.CameraViewItem cameraViewItem)
                {
                    DigitalZoomRectangle? rect = Controllers.DigitalZoomController.DigitalZoomController.GetCurrentDigitalZoomRectangle(cameraViewItem);
                    if (rect != null && !rect.ZoomedAllOut)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void FireLinkedWorkroomParentChanged()
        {
            LinkedWorkroomParentChanged?.Invoke(this, EventArgs.Empty);
        }

        private void FireLinkedWorkroomChildrenChanged(IWorkroom childWorkroom, bool isAdded)
        {
            LinkedWorkroomChildrenChanged?.Invoke(this, new WorkroomChildrenChangedEventArgs(childWorkroom, isAdded));
        }

        /// <summary> Event that raises when the selected state changes for this workroom. </summary>
        public event EventHandler<WorkroomSelectionChangedEventArgs>? SelectionChanged;

        /// <summary> Indicates whether the current model has been closed or not. </summary>
        public bool IsDisposed
        {
            get
            {
                return _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed;
            }
        }

        /// <summary> Gets the window manager. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWindowManager WindowManager
        {
            get
            {
                return _parent;
            }
        }

        /// <summary> Get the WorkSpaceController. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkSpaceController WorkSpaceController
        {
            get
            {
                return _workSpaceController;
            }
        }

        /// <summary> Gets the IViewSelector. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkroomViewSelector ViewSelector { get; }

        /// <summary> Gets the Browse Images Controller. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IBrowseController BrowseController { get; }

        /// <summary>
        /// get the view state UUID
        /// </summary>
        public Guid ViewStateUID { get; }

        /// <summary>
        /// Get the LiveController.
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public ILiveController LiveController { get; }

        /// <summary> Gets the SmartSearchController. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public ISmartSearchController SmartSearchController { get; }

        /// <summary>
        /// Get the DigitalZoomController.
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IDigitalZoomController DigitalZoomController { get; }

        /// <summary>
        /// Get the PtzManager.
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IPtzManager PtzManager { get; }

        /// <summary>
        /// Get the HotspotController
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkroomHotspotController HotspotController { get; }

        /// <summary>
        /// Get the TimelineState
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public ITimelineState TimelineState { get; }

        /// <summary> Gets the workspace item of the WorkSpaceController. </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkSpaceItem WorkSpaceItem
        {
            get
            {
                return WorkSpaceController.WorkSpaceItem;
            }
        }

        /// <summary> Indicates whether the workroom is currently selected for the WindowManager. </summary>
        public bool IsSelected
        {
            get
            {
                // An empty workroom list means nothing is selected, even if SelectedWorkroom still
                // holds a reference.
                return _parent.WorkroomController.Workrooms.Any() && _parent.WorkroomController.SelectedWorkroom == this;
            }
        }

        /// <summary>
        /// Forces a reload by clearing the selection and then restoring the same view, since
        /// setting an unchanged view would otherwise have nothing to change; if no view was
        /// selected, both calls pass null.
        /// </summary>
        public void ReloadView()
        {
            Data.Configuration.View? tempView = ViewSelector.SelectedView;
            ViewSelector.SetSelectedView(null, false, SelectionSetterLevel.Window);
            ViewSelector.SetSelectedView(tempView, false, SelectionSetterLevel.Window);
        }

        /// <summary> Gets the current lifetime state. </summary>
        public LifetimeState LifetimeState
        {
            get
            {
                return _lifetimeStateHelper.LifetimeState;
            }
        }

        /// <summary> Initializes the model and gets the Model ready for use. </summary>
        public virtual bool Initialize()
        {
            // Returns the result of the lifetime transition, so a repeated or out-of-order call
            // reports false instead of initializing twice.
            return _lifetimeStateHelper.Goto(LifetimeState.Initialized);
        }

        /// <inheritdoc/>
        public virtual void Close()
        {
            // The Closed transition guards against closing twice; only the first successful call
            // tears down.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Closed))
            {
                return;
            }
            
            // Links are dropped before handlers are detached, so parent and child change events
            // raised while unlinking are still forwarded to listeners of this workroom.
            LinkedWorkroomHelper.Close();
            UnsubscribeEventsCore();

            BrowseController.Close();

            _workSpaceController.Close();
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public event EventHandler? LinkedWorkroomParentChanged;

        /// <inheritdoc cref="ILinkedWorkroom" />
        public event EventHandler<WorkroomChildrenChangedEventArgs>? LinkedWorkroomChildrenChanged;

        /// <inheritdoc cref="ILinkedWorkroom" />
        public IWorkroom? LinkedWorkroomParent
        {
            get
            {
                return LinkedWorkroomHelper.LinkedWorkroom;
            }
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public IEnumerable<IWorkroom> LinkedWorkroomChildren
        {
            get
            {
                return LinkedWorkroomHelper.LinkedWorkroomChildren;
            }
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public virtual void SetLinkedWorkroomParent([VideoOS.UI.Common.WPF.Annotations.NotNull]IWorkroom linkedWorkroom)
        {
            LinkedWorkroomHelper.SetLinkedWorkroomParent(linkedWorkroom);
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public virtual bool ClearLinkedWorkroomParent()
        {
            return LinkedWorkroomHelper.ClearLinkedWorkroom();
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        /// ReSharper disable once ParameterHidesMember
        public void AddLinkedWorkroomChild([VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkroom childWorkroom)
        {
            LinkedWorkroomHelper.AddLinkedChild(childWorkroom);
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public bool RemovedLinkedWorkroomChild([VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkroom workroom)
        {
            return LinkedWorkroomHelper.RemovedLinkedChild(workroom);
        }

        /// <inheritdoc cref="ILinkedWorkroom" />
        public bool IsAncestorTo([VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkroom workroom)
        {
            return LinkedWorkroomHelper.IsWorkroomAChild(workroom);
        }

        internal void FireWorkroomSelectionChanged(bool isSelected, bool setSelectedView)
        {
            SelectionChanged?.Invoke(this, new WorkroomSelectionChangedEventArgs(isSelected, setSelectedView));
        }

        #region IDisposable Members

        /// <summary>
        /// Cleans up workroom resources
        /// </summary>
        /// <param name="disposing">Disposing</param>
        virtual protected void Dispose(bool disposing)
        {
            // Protect against disposing multiple times.
            if (disposing && _lifetimeStateHelper.Goto(LifetimeState.Disposed))
            {
                PtzManager.Dispose();
                BrowseController.Dispose();
                _workSpaceController.Dispose();
            }

        }


        /// <summary>
        /// Cleans up workroom resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable Members
    }

    public class WorkroomChildrenChangedEventArgs : EventArgs
    {   
        [VideoOS.UI.Common.WPF.Annotations.NotNull]
        public IWorkroom ChildWorkroom { get; }

        public bool IsAdded { get; }

        public WorkroomChildrenChangedEventArgs([VideoOS.UI.Common.WPF.Annotations.NotNull] IWorkroom childWorkroom, bool isAdded)
        {
            childWorkroom.NullCheck(nameof(childWorkroom));
            ChildWorkroom = childWorkroom;
            IsAdded = isAdded;
        }
    }

    public static class WorkroomExtension
    {
        /// <summary>
        /// A tab workroom is the master when its id equals the given workspace id, or its own
        /// workspace item id when none is given.
        /// </summary>
        public static bool IsMasterWorkroom([VideoOS.UI.Common.WPF.Annotations.NotNull] this ITabWorkroom workroom, Guid? workspaceId = null)
        {
            workroom.NullCheck(nameof(workroom));
            return workroom.Id == (workspaceId ?? workroom.WorkSpaceItem.Id);
        }

        /// <summary>
        /// Returns the root workroom given a linked workroom, by navigating up the parent workrooms
        /// </summary>
        /// <param name="workroom"></param>
        /// <returns></returns>
        public static IWorkroom FindRootWorkroom([VideoOS.UI.Common.WPF.Annotations.NotNull] this IWorkroom workroom)
        {
            // Recursion follows LinkedWorkroomParent until it finds a workroom without a parent; a
            // parent cycle would never end.
            if (workroom.LinkedWorkroomParent == null) 
            {
                return workroom;
            }
            return FindRootWorkroom(workroom.LinkedWorkroomParent);
        }

        /// <summary>
        /// Given a workroom, return a list of all workrooms linked to each other in the hierarchy
        /// </summary>
        /// <param name="workroom"></param>
        /// <param name="excludeLinkedWorkrooms">Only include the children in the current window manager if true.  Default at false, which will include linked workrooms from other windows</param>
        /// <returns></returns>
        public static List<IWorkroom> FindAllWorkroomsInHierarchy([VideoOS.UI.Common.WPF.Annotations.NotNull] this IWorkroom workroom, bool excludeLinkedWorkrooms = false)
        {
            List<IWorkroom> workroomsInHierarchy = new List<IWorkroom>();
            workroomsInHierarchy.Add(workroom);

            // When excludeLinkedWorkrooms is true, a child and its whole subtree are skipped
            // unless it shares this workroom's root window manager. The list is depth-first with
            // the starting workroom first.
            foreach (IWorkroom childWorkroom in workroom.LinkedWorkroomChildren.Where(x => !excludeLinkedWorkrooms || x.WindowManager.GetRootWindowManager == workroom.WindowManager.GetRootWindowManager))
            {
                workroomsInHierarchy.AddRange(FindAllWorkroomsInHierarchy(childWorkroom, excludeLinkedWorkrooms));
            }
            return workroomsInHierarchy;
        }

        /// <summary>
        /// For a workroom, determine if its a child of the selected tab or not.
        /// </summary>
        /// <param name="workroom"></param>
        /// <returns></returns>
        public static bool IsInSelectedTab([VideoOS.UI.Common.WPF.Annotations.NotNull] this IWorkroom workroom)
        {
            //find the root workroom and then check if is the selected tab
            var childWorkroom = workroom;
            // Walks up the parents to the nearest tab workroom and returns its selection; a chain
            // without any tab workroom gives false.
            while (childWorkroom != null)
            {
                if (childWorkroom is ITabWorkroom)
                {
                    return childWorkroom.IsSelected;
                }
                childWorkroom = childWorkroom.LinkedWorkroomParent;
            }

            return false;
        }
    }

    public class WorkroomSelectionChangedEventArgs : EventArgs
    {
        public bool IsSelected { get; }
        public bool SetSelectedView { get; }

        public WorkroomSelectionChangedEventArgs(bool isSelected, bool setSelectedView)
        {
            IsSelected = isSelected;
            SetSelectedView = setSelectedView;
        }
    }
}
