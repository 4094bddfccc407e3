/*
 * Links one workroom to a parent workroom so that its playback, timeline and workspace mode follow
 * the parent, and keeps the list of workrooms linked to it as children. SetLinkedWorkroomParent
 * stores the parent and registers this workroom with it. It then subscribes to the parent's events
 * and copies the parent's current state. ClearLinkedWorkroom undoes the subscriptions and the
 * registration. Every forwarding handler first checks IsLinkedWorkroomView, so an unlinked
 * workroom, or one showing a smart wall view, ignores the parent. Separately, selecting a view
 * item here clears the selection in every other workroom under the same root. Close must be called
 * to drop all subscriptions.
 */
using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Annotations;
using System.Linq;
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using static VideoOS.RemoteClient.Application.Data.Configuration.View;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom
{
    public class LinkedWorkroomHelper
    {
        /// <summary>
        /// The workroom this helper serves; every forwarded change is applied to it.
        /// </summary>
        [NotNull] private IWorkroom _workroom;

        /// <summary>
        /// Null while unlinked; only SetLinkedWorkroomParent sets it, and that method throws if it
        /// is already set.
        /// </summary>
        [CanBeNull] private IWorkroom _linkedWorkroomParent;

        /// <summary>
        /// Children are kept in the order they were added; AddLinkedChild rejects duplicates.
        /// </summary>
        private List<IWorkroom> _linkedWorkroomChildren = new List<IWorkroom>();

        public LinkedWorkroomHelper([NotNull]IWorkroom workroom)
        {
            workroom.NullCheck();
            _workroom = workroom;
            // Close removes this subscription.
            _workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
        }

        #region Selected viewitem
        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Selecting an item in this workroom deselects the items in all other workrooms of the
            // hierarchy. For example, if A is this workroom and B holds a selected item, B is
            // cleared. If B was also the globally selected workroom, A requests its own item again
            // so that the selection moves to A.
            if (e.ViewItem != null) // Not interested in View deselect (no else)
            {
                bool isVideoWorkroomActiveInModuleTabBar = false;
                IWorkroom rootWorkroom = _workroom.FindRootWorkroom();
                List<IWorkroom> allWorkrooms = rootWorkroom.FindAllWorkroomsInHierarchy(false);
                foreach(IWorkroom workroom in allWorkrooms)
                {
                    // Only workrooms that actually hold a selection are cleared or counted.
                    if (workroom != _workroom &&  // Ignore own workroom
                        workroom.ViewSelector.SelectedViewItem != null)
                    {
                        if (workroom.ViewSelector.SelectedWorkroom == _workroom.WindowManager.ControllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom)
                        {
                            isVideoWorkroomActiveInModuleTabBar = true;
                        }
                        workroom.ViewSelector.RequestViewItemSelectionChange(null, false, false, true);
                    }
                }

                // This runs after the loop, so A re-requests its item only once, even when several
                // workrooms matched.
                if (isVideoWorkroomActiveInModuleTabBar)
                {// This forces the the selected view to be the selected module
                    _workroom.ViewSelector.RequestViewItemSelectionChange(e.ViewItem, false, true, false);
                }
            }
        }

        #endregion

        #region Properties and Events

        public event EventHandler LinkedWorkroomParentChanged;
        public event EventHandler<WorkroomChildrenChangedEventArgs> LinkedWorkroomChildrenChanged;

        [CanBeNull]
        public IWorkroom LinkedWorkroom
        {
            get
            {
                return _linkedWorkroomParent;
            }
        }

        /// <summary>
        /// Returns the live list, so enumerating it while children are added or removed makes the
        /// List enumerator throw.
        /// </summary>
        [NotNull]
        public IEnumerable<IWorkroom> LinkedWorkroomChildren
        {
            get
            {
                return _linkedWorkroomChildren;
            }
        }

        #endregion
        #region Linked Workroom Parent

        /// <summary>
        /// Precondition: the workroom must be unlinked, so a caller that wants to switch parents
        /// has to call ClearLinkedWorkroom first.
        /// </summary>
        public void SetLinkedWorkroomParent([NotNull] IWorkroom parentWorkroom)
        {
            parentWorkroom.NullCheck();
            if (_linkedWorkroomParent != null)
            {
                throw new InvalidOperationException("Linked workroom parent already set, must be cleared first");
            }

            IWorkroom rootWorkroom = parentWorkroom.FindRootWorkroom();
            List<IWorkroom> allWorkrooms = rootWorkroom.FindAllWorkroomsInHierarchy(false);
            // If any workroom under the target's root has a selected item, every selection under
            // this workroom's own root is cleared first.
            if (allWorkrooms.Any(x => x.ViewSelector.SelectedViewItem != null)) // If target has a selected viewItem then opening one will deselect it
            {
                IWorkroom rootWorkroomSource = _workroom.FindRootWorkroom();
                List<IWorkroom> allWorkroomsSource = rootWorkroomSource.FindAllWorkroomsInHierarchy(false);
                foreach (IWorkroom workroom in allWorkroomsSource)
                {
                    if (workroom.ViewSelector.SelectedViewItem != null)
                    {
                        workroom.ViewSelector.RequestViewItemSelectionChange(null, false, false, true);
                    }
                }
            }

            // The parent is stored before syncing because SynchronizeLinkedWorkroom returns early
            // through IsLinkedWorkroomView when the parent is null.
            _linkedWorkroomParent = parentWorkroom;
            _linkedWorkroomParent.AddLinkedWorkroomChild(_workroom);

            ConnectLinkedEvents(_linkedWorkroomParent);

            SynchronizeLinkedWorkroom(parentWorkroom);
            LinkedWorkroomParentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false and raises no event when no parent is set. State already copied from the
        /// parent stays as it is.
        /// </summary>
        public bool ClearLinkedWorkroom()
        {
            if (_linkedWorkroomParent == null)
            {
                return false;
            }

            // Unsubscribing comes first, so parent events raised while unlinking no longer reach
            // this workroom.
            DisconnectLinkedEvents(_linkedWorkroomParent);

            _linkedWorkroomParent.RemovedLinkedWorkroomChild(_workroom);
            _linkedWorkroomParent = null;
            LinkedWorkroomParentChanged?.Invoke(this, EventArgs.Empty);
            return true;
        }

        #endregion

        #region Linked Workroom Child

        /// <summary>
        /// Throws if the child is already present. Otherwise the child's browse controller is
        /// registered with this workroom's browse controller. The child's children-changed event is
        /// also forwarded, so changes deeper in the tree surface through this helper.
        /// </summary>
        public void AddLinkedChild([NotNull]IWorkroom childWorkroom)
        {
            childWorkroom.NullCheck();
            if (_linkedWorkroomChildren.Contains(childWorkroom))
            {
                throw new InvalidOperationException("childWorkroom already added");
            }

            _linkedWorkroomChildren.Add(childWorkroom);
            _workroom.BrowseController.RegisterBrowseController(childWorkroom.BrowseController);
            childWorkroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;

            LinkedWorkroomChildrenChanged?.Invoke(this, new WorkroomChildrenChangedEventArgs(childWorkroom, true));
        }

        /// <summary>
        /// Returns false, with no unregistration and no event, when the child was not in the list.
        /// </summary>
        public bool RemovedLinkedChild([NotNull] IWorkroom childWorkroom)
        {
            childWorkroom.NullCheck();
            if (_linkedWorkroomChildren.Remove(childWorkroom))
            {
                _workroom.BrowseController.UnregisterBrowseController(childWorkroom.BrowseController);
                childWorkroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
                LinkedWorkroomChildrenChanged?.Invoke(this, new WorkroomChildrenChangedEventArgs(childWorkroom, false));
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Walks up the parent chain recursively and returns true if this workroom is an ancestor
        /// at any depth. For example, take C whose parent is B, where B's parent is this workroom
        /// A. Checking C finds that B is not A and recurses on B; B's parent is A, so the result is
        /// true.
        /// </summary>
        public bool IsWorkroomAChild([NotNull]IWorkroom workroom)
        {
            workroom.NullCheck();
            if (workroom.LinkedWorkroomParent != null)
            {
                if (workroom.LinkedWorkroomParent == _workroom)
                {
                    return true;
                }
                else
                {
                    return IsWorkroomAChild(workroom.LinkedWorkroomParent);
                }
            }

            return false;
        }

        #region Workroom Connection

        public void Close()
        {
            // Unlinks from the parent and then from every child, leaving no event handlers
            // attached on either side.
            _workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
            ClearLinkedWorkroom();
            // The loop runs backwards because RemovedLinkedChild shrinks the list. Going forwards
            // over two children, removing index 0 drops the count to 1, the loop stops at i = 1,
            // and the second child stays linked.
            for (int i = _linkedWorkroomChildren.Count - 1; i >= 0; --i)
            {
                RemovedLinkedChild(_linkedWorkroomChildren[i]);
            }
        }

        /// <summary>
        /// Subscribes to the parent's workspace, timeline and browse events. It also subscribes to
        /// this workroom's own browse time, which flows back to the parent, and to its own view
        /// changes, which trigger a resync. Each subscription here must have a matching removal in
        /// DisconnectLinkedEvents.
        /// </summary>
        private void ConnectLinkedEvents(IWorkroom linkedWorkroomParent)
        {
            linkedWorkroomParent.WorkSpaceItem.WorkSpaceModeChangedEvent += LinkedWorkSpaceItem_WorkSpaceModeChangedEvent;
            linkedWorkroomParent.WorkSpaceController.WorkSpaceStateChangedEvent += LinkedWorkSpaceItem_WorkSpaceStateChangedEvent;

            linkedWorkroomParent.TimelineState.ModeChangeEvent += LinkedWorkroom_TimelineSelectionModeChangeEvent;
            linkedWorkroomParent.TimelineState.IntervalChangedEvent += LinkedWorkroom_TimelineSelectionIntervalChangedEvent;

            linkedWorkroomParent.BrowseController.BrowseTimeChangedEvent += LinkedBrowseController_BrowseTimeChangedEvent;
            linkedWorkroomParent.BrowseController.BrowseNextSequenceEvent += LinkedBrowseController_BrowseNextSequenceEvent;
            linkedWorkroomParent.BrowseController.BrowsePreviousSequenceEvent += LinkedBrowseController_BrowsePreviousSequenceEvent;
            linkedWorkroomParent.BrowseController.BrowseNextEvent += LinkedBrowseController_BrowseNextEvent;
            linkedWorkroomParent.BrowseController.BrowsePreviousEvent += LinkedBrowseController_BrowsePreviousEvent;
            linkedWorkroomParent.BrowseController.BrowseBeginEvent += LinkedBrowseController_BrowseBeginEvent;
            linkedWorkroomParent.BrowseController.BrowseEndEvent += LinkedBrowseController_BrowseEndEvent;
            linkedWorkroomParent.BrowseController.PlaybackModeChangedEvent += LinkedBrowseController_PlaybackModeChangedEvent;
            linkedWorkroomParent.BrowseController.PlaybackSpeedChangedEvent += LinkedBrowseController_PlaybackSpeedChangedEvent;

            _workroom.BrowseController.BrowseTimeChangedEvent += BrowseController_BrowseTimeChangedEvent;

            _workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
        }

        private void DisconnectLinkedEvents(IWorkroom linkedWorkroomParent)
        {
            linkedWorkroomParent.WorkSpaceItem.WorkSpaceModeChangedEvent -= LinkedWorkSpaceItem_WorkSpaceModeChangedEvent;
            linkedWorkroomParent.WorkSpaceController.WorkSpaceStateChangedEvent -= LinkedWorkSpaceItem_WorkSpaceStateChangedEvent;

            linkedWorkroomParent.TimelineState.ModeChangeEvent -= LinkedWorkroom_TimelineSelectionModeChangeEvent;
            linkedWorkroomParent.TimelineState.IntervalChangedEvent -= LinkedWorkroom_TimelineSelectionIntervalChangedEvent;

            linkedWorkroomParent.BrowseController.BrowseTimeChangedEvent -= LinkedBrowseController_BrowseTimeChangedEvent;
            linkedWorkroomParent.BrowseController.BrowseNextSequenceEvent -= LinkedBrowseController_BrowseNextSequenceEvent;
            linkedWorkroomParent.BrowseController.BrowsePreviousSequenceEvent -= LinkedBrowseController_BrowsePreviousSequenceEvent;
            linkedWorkroomParent.BrowseController.BrowseNextEvent -= LinkedBrowseController_BrowseNextEvent;
            linkedWorkroomParent.BrowseController.BrowsePreviousEvent -= LinkedBrowseController_BrowsePreviousEvent;
            linkedWorkroomParent.BrowseController.BrowseBeginEvent -= LinkedBrowseController_BrowseBeginEvent;
            linkedWorkroomParent.BrowseController.BrowseEndEvent -= LinkedBrowseController_BrowseEndEvent;
            linkedWorkroomParent.BrowseController.PlaybackModeChangedEvent -= LinkedBrowseController_PlaybackModeChangedEvent;
            linkedWorkroomParent.BrowseController.PlaybackSpeedChangedEvent -= LinkedBrowseController_PlaybackSpeedChangedEvent;

            _workroom.BrowseController.BrowseTimeChangedEvent -= BrowseController_BrowseTimeChangedEvent;

            _workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
        }

        /// <summary>
        /// Copies the parent's current state in one pass. It does nothing when the view is not
        /// linked, for example when a smart wall view is selected.
        /// </summary>
        private void SynchronizeLinkedWorkroom(IWorkroom linkedWorkroomParent)
        {
            if (!IsLinkedWorkroomView())
            {
                return;
            }

            _workroom.WorkSpaceItem.SwitchMode(linkedWorkroomParent.WorkSpaceItem.WorkSpaceMode, true);
            // Workspace state is copied only for embedded workrooms, the same rule the
            // state-changed handler applies.
            if (_workroom is IEmbeddedWorkroom)
            {
                _workroom.WorkSpaceController.WorkSpaceState = linkedWorkroomParent.WorkSpaceController.WorkSpaceState;
            }

            _workroom.TimelineState.Mode = linkedWorkroomParent.TimelineState.Mode;
            _workroom.TimelineState.Interval = linkedWorkroomParent.TimelineState.Interval;

            _workroom.BrowseController.PlaybackSpeed = linkedWorkroomParent.BrowseController.PlaybackSpeed;
            _workroom.BrowseController.SetBrowseTime(linkedWorkroomParent.BrowseController.BrowseTime, true, true);
            _workroom.BrowseController.SetPlaybackMode(linkedWorkroomParent.BrowseController.PlaybackMode, true);
        }
        #endregion

        #region Utilities

        /// <summary>
        /// A null SelectedView counts as a linked view, because null is not equal to SmartWall.
        /// </summary>
        private bool IsLinkedWorkroomView()
        {
            return _linkedWorkroomParent != null &&
                   _workroom.ViewSelector.SelectedView?.ViewType != ViewTypes.SmartWall;
        }
        #endregion

        #region ViewItems

        #region Timeline
        
        private void LinkedWorkroom_TimelineSelectionModeChangeEvent(object sender, TimelineSelectionModeChangeEventArgs e)
        {
            if(IsLinkedWorkroomView())
            {
                _workroom.TimelineState.Mode = e.TimelineSelectionMode;
            }
        }

        private void LinkedWorkroom_TimelineSelectionIntervalChangedEvent(object sender, TimelineSelectionIntervalChangeEventArgs e)
        {
            if(IsLinkedWorkroomView())
            {
                _workroom.TimelineState.Interval = e.Interval;
            }
        }

        #endregion

        #region Browse Controller

        private void LinkedBrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            // The local browse time follows the parent only while local playback is stopped.
            if (IsLinkedWorkroomView() &&
                _workroom.BrowseController.PlaybackMode == PlaybackModeType.Stop)
            {
                _workroom.BrowseController.SetBrowseTime(e.Time, true, true);
            }
        }

        private void LinkedBrowseController_BrowseNextSequenceEvent(object sender, EventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowseNextSequence();
            }
        }

        private void LinkedBrowseController_BrowsePreviousSequenceEvent(object sender, EventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowsePreviousSequence();
            }
        }

        private void LinkedBrowseController_BrowseNextEvent(object sender, EventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowseNext();
            }
        }

        private void LinkedBrowseController_BrowsePreviousEvent(object sender, EventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowsePrevious();
            }
        }

        private void LinkedBrowseController_BrowseBeginEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowseBegin();
            }
        }

        private void LinkedBrowseController_BrowseEndEvent(object sender, EventArgs eventArgs)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.BrowseEnd();
            }
        }

        private void LinkedBrowseController_PlaybackModeChangedEvent(object sender, PlaybackModeEventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.SetPlaybackMode(e.PlaybackMode, true);
            }
        }

        private void LinkedBrowseController_PlaybackSpeedChangedEvent(object sender, PlaybackSpeedEventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.BrowseController.SetPlaybackSpeed(e.Speed, true);
            }
        }

        private void BrowseController_BrowseTimeChangedEvent(object sender, TimeEventArgs e)
        {
            if (IsLinkedWorkroomView() &&
                _workroom.BrowseController.PlaybackMode == PlaybackModeType.Stop)
            {
                // This comparison ends the echo. The parent's time changes, the handler above sets
                // the same local time, and this handler then sees equal times, so it does not call
                // the parent again.
                if (_linkedWorkroomParent.BrowseController.BrowseTime.CompareTo(e.Time) != 0)
                {
                    _linkedWorkroomParent.BrowseController.SetBrowseTime(e.Time, true, true);
                }
            }
        }
        #endregion

        #region WorkSpaceItem

        private void LinkedWorkSpaceItem_WorkSpaceModeChangedEvent(object sender, WorkSpaceModeChangeEventArgs e)
        {
            if (IsLinkedWorkroomView())
            {
                _workroom.WorkSpaceItem.SwitchMode(e.NewWorkSpaceMode, true);
            }
        }

        /// <summary>
        /// Unlike the other forwarding handlers, this one does not check IsLinkedWorkroomView.
        /// Embedded workrooms take the parent's state even while a smart wall view is shown.
        /// </summary>
        private void LinkedWorkSpaceItem_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            if (_workroom is IEmbeddedWorkroom)
            {
                _workroom.WorkSpaceController.WorkSpaceState = e.WorkSpaceState;
            }
        }

        #endregion

        #region Workroom
        /// <summary>
        /// The event is re-raised with this helper as sender and the original arguments, so
        /// grandchild changes reach this helper's listeners.
        /// </summary>
        private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            LinkedWorkroomChildrenChanged?.Invoke(this, e);
        }

        #endregion

        #region ViewSelection

        /// <summary>
        /// Switching views re-runs the sync, so moving from a smart wall view back to a normal view
        /// pulls in the parent's current state.
        /// </summary>
        private void ViewSelector_SelectedViewChanged(object sender, SelectedViewChangedEventArgs e)
        {
            if (_linkedWorkroomParent != null)
            {
                SynchronizeLinkedWorkroom(_linkedWorkroomParent);
            }
        }

        #endregion

        #endregion
    }
}
