using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.WorkroomController
{
    /// <summary>
    /// Base for controllers that own an ordered list of workrooms and keep exactly one selected
    /// once any enabled workroom has been added; the selection is only ever an enabled member of
    /// the list.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{WindowManager}")]
    public abstract class WorkroomControllerBase<T, TItemType> : IWorkroomController<T> where T : class, IWorkroom where TItemType : Workroom.Workroom
    {
        #region Fields

        /// <summary>
        /// Order matters: removing the selected workroom picks the next enabled one after it, or
        /// failing that the nearest enabled one before it.
        /// </summary>
        [NotNull] protected readonly List<T> _workrooms = new();

        /// <summary>
        /// Always use this field directly to check if some property value does not change - i.e. to avoid unnecessary property change events.
        /// Otherwise it is OK using Workrooms property - which internally checks _selectedWorkroom is not null.
        /// </summary>
        [NotNull] protected T _selectedWorkroom;

        /// <summary>
        /// Re-entrancy guard for the SelectedWorkroom setter; a handler that sets the selection
        /// while events from a change are still firing is silently ignored.
        /// </summary>
        protected bool _setSelectedWorkroomInProgress;
        private LifetimeStateHelper _lifetimeStateHelper;
        #endregion

        #region Constructors

        /// <summary>
        /// Throws on a null window manager, before any lifetime state exists.
        /// </summary>
        protected WorkroomControllerBase([NotNull] IWindowManager windowManager)
        {
            windowManager.NullCheck();
            _lifetimeStateHelper = new LifetimeStateHelper(this);
            WindowManager = windowManager;
        }
        #endregion

        #region Events

        public event EventHandler<WorkroomsCreatedEventArgs> WorkroomsCreated;
        public event EventHandler<WorkroomAddedEventArgs> WorkroomAdded;
        public event EventHandler<WorkroomRemovedEventArgs> WorkroomRemoved;
        public event EventHandler<SelectedWorkroomChangedEventArgs> SelectedWorkroomChanged;
        public event EventHandler<SelectedWorkroomChangingEventArgs> SelectedWorkroomChanging;

        #endregion

        #region Properties

        [NotNull]
        public IWindowManager WindowManager { get; }

        IEnumerable<T> IWorkroomController<T>.Workrooms => (IEnumerable<T>)Workrooms;
        T IWorkroomController<T>.SelectedWorkroom => (T)SelectedWorkroom;

        /// <summary>
        /// Returns enumeration of Workrooms.
        /// For instances where the Workspace is empty (deleted/disabled Views), 
        /// workroom will contain only the workspace - no view.
        /// </summary>
        [NotNull]
        public IEnumerable<IWorkroom> Workrooms => _workrooms;

        #endregion

        #region Initialization / LifetimeState

        public virtual bool InitializeWorkrooms(
            Guid initialWorkspaceId = default(Guid),
            [CanBeNull] IList<string> viewItemStates = null,
            bool setSelectedView = true
            )
        {
            // An empty set of desired workspaces is passed through, and
            // CreateWorkroomsByWorkspaceIdsCore decides what it means; this is the only overload
            // that forwards setSelectedView.
            return InitializeWorkroomsCore(new HashSet<(Guid, Guid)>(), initialWorkspaceId, viewItemStates, setSelectedView);
        }

        public virtual bool InitializeWorkrooms(
            [NotNull] ISet<Guid> desiredWorkspaceIds,
            Guid initialWorkspaceId = default(Guid),
            [CanBeNull] IList<string> viewItemStates = null)
        {
            // Each workspace id is paired with Guid.Empty as its view id, so ids A and B become
            // (A, Empty) and (B, Empty); duplicates collapse in the set.
            ISet<(Guid, Guid)> desiredWorkspaces = new HashSet<(Guid, Guid)>(desiredWorkspaceIds.Select(x => (x, Guid.Empty)));
            
            return InitializeWorkroomsCore(desiredWorkspaces, initialWorkspaceId, viewItemStates);
        }

        public virtual bool InitializeWorkrooms(
            [NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaces,
            Guid initialWorkspaceId = default(Guid),
            [CanBeNull] IList<string> viewItemStates = null)
        {
            return InitializeWorkroomsCore(desiredWorkspaces, initialWorkspaceId, viewItemStates);
        }
        #endregion
        #region Workrooms

        public IWorkroom CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates)
        {
            // A fresh id is generated on every call, so calling twice for one workspace item gives
            // two distinct workrooms.
            return CreateWorkroom(workSpaceItem, Guid.NewGuid(), viewItemStates);
        }

        public IWorkroom CreateWorkroom([NotNull] IWorkSpaceItem workSpaceItem, Guid workroomId, [CanBeNull] IList<string> viewItemStates)
        {
            workSpaceItem.NullCheck();

            if (!workSpaceItem.Enabled)
            {
                // Disabled items are refused here, because selection and removal only count
                // enabled workrooms.
                throw new InvalidOperationException("Workroom cannot be instantiated for disabled workSpaceItem (workSpaceItem.Enabled: false).");
            }

            // Adding may also make the new workroom selected, but only when it is the first one in
            // the list.
            var workroom = AddAndSelectWorkroom(WorkroomFactory(workSpaceItem, workroomId, viewItemStates));

            // Telemetry
            TrackTelemetry("Workroom created", workSpaceItem);

            return workroom;
        }

        /// <summary>
        /// Creates an enabled viewItem and adds it to the collection of existing workroomItems.
        /// To make it actually show the workroom (if this is the first and only one enabled), use <see cref="SwitchWorkroom"/>.
        /// Workroom is returned so it can be used to finish initialization of its contents - it is necessary to do so with 
        /// viewItem of unknown type.
        /// </summary>
        /// <param name="workSpaceItem">viewItem for which the workroom is created - must be enabled.</param>
        /// <param name="viewItemStates"></param>
        /// <returns>Workroom object which was added to <see cref="Workrooms"/> collection.</returns>
        T IWorkroomController<T>.CreateWorkroom(IWorkSpaceItem workSpaceItem, [CanBeNull] IList<string> viewItemStates)
        {
            return (T)CreateWorkroom(workSpaceItem, Guid.NewGuid(), viewItemStates);
        }

        /// <summary>
        /// Creates an enabled viewItem and adds it to the collection of existing workroomItems.
        /// To make it actually show the workroom (if this is the first and only one enabled), use <see cref="SwitchWorkroom"/>.
        /// Workroom is returned so it can be used to finish initialization of its contents - it is necessary to do so with 
        /// viewItem of unknown type.
        /// </summary>
        /// <param name="workSpaceItem">viewItem for which the workroom is created - must be enabled.</param>
        /// <param name="workroomId"></param>
        /// <param name="viewItemStates"></param>
        /// <returns>Workroom object which was added to <see cref="Workrooms"/> collection.</returns>
        T IWorkroomController<T>.CreateWorkroom(IWorkSpaceItem workSpaceItem, Guid workroomId, [CanBeNull] IList<string> viewItemStates)
        {
            return (T)CreateWorkroom(workSpaceItem, workroomId, viewItemStates);
        }

        /// <summary>
        /// Returns an enumeration from existing workroomsItems, for a specific viewItem.
        /// This may contain zero, one or more viewItems, depending on where this is used (Launcher, TabPane...).
        /// </summary>
        /// <param name="workSpaceItemId">The workSpaceItemId for which to retrieve the relevant workrooms.</param>
        /// <returns></returns>
        IEnumerable<T> IWorkroomController<T>.GetWorkrooms(Guid workSpaceItemId)
        {
            // Lazy query; it is evaluated each time it is enumerated, so it sees later adds and
            // removals.
            return ((IEnumerable<T>)Workrooms).Where(i => i.WorkSpaceItem.Id == workSpaceItemId);
        }

        #endregion
        #region SelectedWorkroom

        /// <summary>
        /// Returns selected workroom object based on workroom controller type.
        /// For example: LauncherController returns only 1 workroom at all times, but for TabController collection may contain one or more workroomItems.
        /// This may not be null - try to access this giving a reasonable way to check if there is something there to be accessed first - for example check .Workrooms.Any().
        /// </summary>
        [NotNull]
        public virtual IWorkroom SelectedWorkroom
        {
            get
            {
                // Disposed is checked first, so after Dispose this reports
                // ObjectDisposedException, not the empty-collection error.
                if (IsDisposed)
                    throw new ObjectDisposedException(this.ToString());

                if (_selectedWorkroom is null)
                    throw new InvalidOperationException(
                        ".Workrooms collection is empty! Normally SelectedWorkroom may not be null, unless invoked at wrong time " +
                        "(before Workrooms collection is initialized). To avoid such exception, check Workrooms.Any() first.");

                return _selectedWorkroom;
            }
            protected set
            {
                // Silently ignored when the value is already selected, not in the list, disabled,
                // or when a change is already in progress; callers detect this by comparing
                // afterwards, as SwitchWorkroom does.
                if (ReferenceEquals(_selectedWorkroom, value) || !Workrooms.Contains(value) ||
                    !value.WorkSpaceItem.Enabled || _setSelectedWorkroomInProgress)
                    return;

                _setSelectedWorkroomInProgress = true;
                try
                {
                    var oldSelectedWorkroom = _selectedWorkroom;
                    // The Changing event fires while _selectedWorkroom still holds the old value;
                    // the Changed event fires after both workrooms have been notified.
                    BeforeSelectionChangeCore(oldSelectedWorkroom, (T)value);
                    _selectedWorkroom = (T)value;
                    (oldSelectedWorkroom as Workroom.Workroom)?.FireWorkroomSelectionChanged(false, true);
                    (_selectedWorkroom as Workroom.Workroom)?.FireWorkroomSelectionChanged(true, true);
                    AfterSelectionChangeCore(oldSelectedWorkroom, _selectedWorkroom);
                }
                finally
                {
                    // Reset in finally so that a throwing handler does not leave every later
                    // selection change ignored.
                    _setSelectedWorkroomInProgress = false;
                }
            }
        }
        #endregion
        #region Helpers to manipulate workroomItems

        public IEnumerable<IWorkroom> GetWorkrooms(Guid workSpaceIteId)
        {
            return Workrooms.Where(i => i.WorkSpaceItem.Id == workSpaceIteId);
        }

        public LifetimeState LifetimeState
        {
            get { return _lifetimeStateHelper.LifetimeState; }
        }

        /// <summary>
        /// Removes non-selected workroomItem on success.
        /// </summary>
        public bool RemoveWorkroom([NotNull] IWorkroom workroom)
        {
            if (workroom == null)
            {
                throw new ArgumentNullException(nameof(workroom));
            }

            var typedWorkroom = (T)workroom;
            
            // only remove, when this was an enabled view, and there is another one available
            // cannot remove selected workroom if there would be anything else "alive" after it. Close the whole application instead
            if (!_workrooms.Contains(typedWorkroom) || _workrooms.Count(i => i.WorkSpaceItem.Enabled) < 2) return false;

            // ensure some workroom is switched into selection, which is different from the soon-to-be-removed one
            if (ReferenceEquals(_selectedWorkroom, typedWorkroom))
            {
                var index = _workrooms.IndexOf(typedWorkroom);
                var newIdx = GetNewSelectionIndex(index);

                // The switch happens before the removal, so the index from GetNewSelectionIndex is
                // still valid and the selection never points at a workroom outside the list.
                var newSelectedWorkroom = _workrooms[newIdx];
                SwitchWorkroom(newSelectedWorkroom);
            }

            _workrooms.Remove(typedWorkroom);

            // Removed is raised before Close and Dispose, so handlers still receive a live
            // workroom.
            FireWorkroomRemoved(typedWorkroom, true);

            typedWorkroom.Close();
            typedWorkroom.Dispose();

            return true;
        }

        /// <summary>
        /// Searches forward for the next enabled workroom and, if none is found, searches backward
        /// once. Example: with 3 workrooms where only 0 and 2 are enabled, index 2 first tries 3,
        /// which is out of range, then goes back to 1, which is disabled, and returns 0.
        /// </summary>
        private int GetNewSelectionIndex(int currentSelectionIndex, bool lookForward = true)
        {
            int newIndex = currentSelectionIndex + (lookForward ? 1 : -1);

            while (0 <= newIndex && newIndex < _workrooms.Count && !_workrooms[newIndex].WorkSpaceItem.Enabled)
            {
                newIndex += lookForward ? 1 : -1;
            }
            if (0 <= newIndex && newIndex < _workrooms.Count)
            {
                if (_workrooms[newIndex].WorkSpaceItem.Enabled)
                {
                    return newIndex;
                }
            }
            if (!lookForward)
            {
                // Only reached when neither direction finds an enabled workroom; RemoveWorkroom's
                // two-enabled precondition rules this out there.
                throw new InvalidOperationException(string.Format("Unable to find new valid index of the selected workroom. Original index value: {0}.", currentSelectionIndex));
            }

            return GetNewSelectionIndex(currentSelectionIndex, false);
        }

        /// <summary>
        /// Transition backward to the <see cref="LifetimeState.New"/> state is allowed, but most initialization procedures
        /// can only be executed once. That's why some operations will throw exception if reinitialization is attempted.
        /// </summary>
        public virtual bool Initialize()
        {
            return _lifetimeStateHelper.Goto(LifetimeState.Initialized);
        }

        /// <summary>
        /// Must be called before Dispose, otherwise some memory cannot be released.
        /// </summary>
        public virtual void Close()
        {
            // Goto returns false when the transition is refused, so Close does nothing on a
            // refused transition.
            if (!_lifetimeStateHelper.Goto(LifetimeState.Closed))
                return;

            _workrooms.ForEach(x => x.Close());
        }

        /// <summary>
        /// In <see cref="WorkroomControllerBase{T,TItemType}"/> this will try to change selection (without raising exception).
        /// Returns the workroom when the operation is OK, or null when the selection could not be changed.
        /// </summary>
        /// <param name="workroom">new workroom to be selected</param>
        /// <returns>The workroom after switching (current selection).</returns>
        [CanBeNull]
        public IWorkroom SwitchWorkroom([NotNull] IWorkroom workroom)
        {
            workroom.NullCheck();

            SelectedWorkroom = workroom;

            // Returns null when the setter ignored the request, for example a disabled or unknown
            // workroom or a re-entrant call.
            return ReferenceEquals(_selectedWorkroom, workroom) ? workroom : null;
        }

        [CanBeNull]
        T IWorkroomController<T>.SwitchWorkroom([NotNull] IWorkroom workroom)
        {
            return (T)SwitchWorkroom(workroom);
        }

        #endregion
        #region Abstract methods

        protected virtual void AfterSelectionChangeCore(T unselectedWorkroom, T selectedWorkroom)
        {
            FireSelectedWorkroomChangedEvent(unselectedWorkroom, selectedWorkroom);
        }

        protected virtual void BeforeSelectionChangeCore(T unselectedWorkroom, T selectedWorkroom)
        {
            FireSelectedWorkroomChangingEvent(unselectedWorkroom, selectedWorkroom);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Order: add, select the first workroom, raise WorkroomAdded, then raise the selection
        /// events, so handlers of the selection events see a workroom that has already been
        /// announced.
        /// </summary>
        protected TItemType AddAndSelectWorkroom([NotNull] TItemType workroom)
        {
            var prevSelected = _selectedWorkroom;

            // Add the actual workroom
            AddWorkroomCore(workroom);

            // Set workroom as selected if not set yet
            if (_workrooms.Count == 1)
                SetSelectedWorkroomCore(workroom);

            // Notify
            if ((workroom.WorkSpaceController as WorkSpaceController) is WorkSpaceController wsc)
                wsc.FireWorkSpaceItemChanged(true);
            FireWorkroomAdded(workroom, true);

            // set selected only AFTER the fire add event, so the workroom is initialized wih something first
            if (_workrooms.Count == 1)
            {
                // selection changes for this case... (don't raise for later addition)
                BeforeSelectionChangeCore(prevSelected, _selectedWorkroom);
                workroom.FireWorkroomSelectionChanged(true, true);
                AfterSelectionChangeCore(prevSelected, _selectedWorkroom);
            }

            return workroom;
        }

        /// <summary>
        /// Must return a new workroom for the item; the base class adds it and owns it from then
        /// on.
        /// </summary>
        protected abstract TItemType WorkroomFactory(IWorkSpaceItem workSpaceItem, Guid workroomId, IList<string> viewItemStates);
        protected abstract void AddWorkroomCore(TItemType workroom);
        protected abstract void SetSelectedWorkroomCore(TItemType workroom);
        protected abstract IList<TItemType> CreateWorkroomsByWorkspaceIdsCore([NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaces, [CanBeNull] IList<string> viewItemStates);
       
        protected virtual bool InitializeWorkroomsCore(
             [NotNull] ISet<(Guid WorkspaceId, Guid WorkroomId)> desiredWorkspaces,
             Guid initialWorkspaceId,
             [CanBeNull] IList<string> viewItemStates = null,
             bool setSelectedView = true
            )
        {
            // Create all workrooms from the available configuration items
            var prevSelected = _selectedWorkroom;

            // May contain disabled workrooms; they are added to the list but are never selected.
            var workstations = CreateWorkroomsByWorkspaceIdsCore(desiredWorkspaces, viewItemStates);

            // no workspaces are available to show to the user!
            if (!workstations.Any(x => x.WorkSpaceItem.Enabled))
            {
                // When nothing is enabled, no workroom is added and the created ones are closed
                // and disposed here, because no one else holds them.
                workstations.ForEach(x => x.Close()); // close these dangling controls
                workstations.ForEach(x => x.Dispose()); // and their children
                return false;
            }

            // Add each workroom to the collection
            foreach (var workroom in workstations)
            {
                AddWorkroomCore(workroom);
            }

            // Set one workroom as the selected one
            var selectedWorkroom = workstations.FirstOrDefault(x => x.WorkSpaceItem.Id == initialWorkspaceId && x.WorkSpaceItem.Enabled) ??
                                   workstations.FirstOrDefault(x => x.WorkSpaceItem.Enabled);

            // When a selection already exists, the new workrooms are only appended and the
            // selection and its events stay unchanged.
            if (prevSelected is null)
            {
                SetSelectedWorkroomCore(selectedWorkroom);
            }

            // Notify adding workroom
            foreach (var workroom in workstations)
            {
                (workroom.WorkSpaceController as WorkSpaceController)?.FireWorkSpaceItemChanged(true);
            }
            // Every WorkSpaceItemChanged notification is sent before any WorkroomAdded, and the
            // batch WorkroomsCreated event comes after all of them.
            foreach (var workroom in workstations)
            {
                FireWorkroomAdded(workroom, true);
            }

            // For this batch initialization scenario, fire ViewsCreated event
            FireWorkroomsCreated(workstations.Cast<IWorkroom>().ToList());

            // set selected only AFTER the fire add event, so the workroom is initialized wih something first
            if (prevSelected is null)
            {
                // selection changes for this case... (don't raise for later addition)
                BeforeSelectionChangeCore(prevSelected, _selectedWorkroom);
                // setSelectedView is passed to the workroom only here, for the initial selection.
                selectedWorkroom.FireWorkroomSelectionChanged(true, setSelectedView);
                AfterSelectionChangeCore(prevSelected, _selectedWorkroom);
            }
            return true;
        }

        protected virtual void FireWorkroomsCreated([NotNull] IList<IWorkroom> createdWorkrooms)
        {
            WorkroomsCreated?.Invoke(this, new WorkroomsCreatedEventArgs(createdWorkrooms));
        }

        protected virtual void FireWorkroomAdded([NotNull] IWorkroom addedWorkroom, bool isFromLocalSource)
        {
            WorkroomAdded?.Invoke(this, new WorkroomAddedEventArgs(addedWorkroom));
        }

        protected virtual void FireWorkroomRemoved([NotNull] IWorkroom removedWorkroom, bool isFromLocalSource)
        {
            WorkroomRemoved?.Invoke(this, new WorkroomRemovedEventArgs(removedWorkroom));
        }

        protected virtual void FireSelectedWorkroomChangedEvent(IWorkroom oldWorkroom, IWorkroom newWorkroom)
        {
            SelectedWorkroomChanged?.Invoke(this, new SelectedWorkroomChangedEventArgs(oldWorkroom, newWorkroom));
        }

        protected virtual void FireSelectedWorkroomChangingEvent(IWorkroom oldWorkroom, IWorkroom newWorkroom)
        {
            SelectedWorkroomChanging?.Invoke(this, new SelectedWorkroomChangingEventArgs(oldWorkroom, newWorkroom));
        }

        protected void TrackTelemetry(string eventName, [NotNull] IWorkSpaceItem workSpaceItem)
        {
            // The window number is formatted with the invariant culture, so the telemetry value
            // does not depend on the user's locale.
            WindowManager.ControllerManager.ApplicationController.TelemetryManager.TrackEvent(eventName, new Dictionary<string, string> { { "Window number", WindowManager.WindowNumber.ToString(System.Globalization.CultureInfo.InvariantCulture) }, { "Workspace ID", workSpaceItem.Id.ToString() } }, null);
        }
        #endregion

        #region IDisposable members
        public bool IsDisposed => _lifetimeStateHelper.LifetimeState == LifetimeState.Disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Goto to Disposed returns false when the transition is refused, so a repeated Dispose
            // does nothing.
            if (disposing && _lifetimeStateHelper.Goto(LifetimeState.Disposed))
            {
                // Clean the unselected workrooms
                foreach (var item in _workrooms.ToList())
                {
                    // The unselected workrooms go through RemoveWorkroom, so each one raises
                    // WorkroomRemoved and is closed and disposed. Removal stops once one enabled
                    // workroom is left, and the remaining unselected ones are closed and disposed here.
                    if (!ReferenceEquals(item, _selectedWorkroom) && !RemoveWorkroom(item))
                    {
                        item.Close();
                        item.Dispose();
                    }
                }

                // Dispose the selected workroom only at the end
                if (_selectedWorkroom is not null)
                {
                    // The selected workroom is disposed directly, without Close and without a
                    // WorkroomRemoved event.
                    _selectedWorkroom.Dispose();
                    _selectedWorkroom = default;
                }

                _workrooms.Clear(); // _selectedWorkroom was already set to null above
            }
        }
        #endregion
    }
}
