/*
 * A toggle toolbar button that sets which view items are included, across every workroom and view
 * that the window manager reports. It flips between select all and deselect all. _selectMode holds
 * the action the next click performs, and SetSelectMode keeps Title, Tooltip and IsChecked in step
 * with it. Incoming events do one of three things: reapply inclusion through
 * SetViewItemsSelection, recompute the mode from current inclusion through DetermineSelectMode, or
 * recompute visibility through UpdateState. The button is shown only in playback outside setup,
 * with timeline selection disabled and no linked parent workroom.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.Platform.UI.Controls;

using VideoOS.RemoteClient.Application.Controllers.TimelineState;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.UI.Common.WPF.Annotations;

using ManagerExtensions=VideoOS.RemoteClient.Application.Controllers.MultiWindowController.MultiWindowController;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    /// <summary>
    /// ToolbarItem to perform the Select All action.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class WorkspaceToolBarItemSelectAll : WorkspaceToolbarItem, IToggleToolbarItem
    {
        /// <summary>
        /// SelectAll and DeselectAll are the two actions the button toggles between. SelectSelected
        /// makes Included mirror each content holder's Selected flag. SelectPreviouslyIncluded
        /// restores the ids stored in IncludedViewItems for the view.
        /// </summary>
        private enum SelectMode
        {
            SelectAll,
            DeselectAll,
            SelectSelected,
            SelectPreviouslyIncluded
        }

        private bool _disposed;
        /// <summary>
        /// The action Execute will apply. After the constructor, it is written only through
        /// SetSelectMode.
        /// </summary>
        private SelectMode _selectMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceToolBarItemSelectAll"/> class.
        /// </summary>
        /// <param name="workroom">The workroom.</param>
        public WorkspaceToolBarItemSelectAll([NotNull] ITabWorkroom workroom)
            : base(workroom)
        {
            // Seven subscriptions, and Dispose removes each one.
            Workroom.SelectionChanged += Workroom_SelectionChanged;
            Workroom.ViewSelector.SelectedViewChanged += ViewSelector_SelectedViewChanged;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.TimelineState.ModeChangeEvent += TimelineSelection_ModeChangeEvent;
            Workroom.ViewSelector.IncludeViewItemToggledEvent += ViewSelector_IncludeViewItemToggledEvent;
            Workroom.LinkedWorkroomParentChanged += Workroom_LinkedWorkroomParentChanged;

            // Assigned directly, so Title, Tooltip and IsChecked stay unset until SetSelectMode
            // first runs.
            _selectMode = SelectMode.SelectAll;

            Action = () => { Execute(); };
            IconSource = new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.SelectAll };

            UpdateState();
        }

        protected override void Dispose(bool disposing)
        {
            // The non-short-circuit & still evaluates both operands. Handlers are removed only on
            // the first call made with disposing true.
            if (!_disposed & disposing)
            {
                _disposed = true;

                Workroom.LinkedWorkroomParentChanged -= Workroom_LinkedWorkroomParentChanged;
                Workroom.ViewSelector.SelectedViewChanged -= ViewSelector_SelectedViewChanged;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.TimelineState.ModeChangeEvent -= TimelineSelection_ModeChangeEvent;
                Workroom.ViewSelector.IncludeViewItemToggledEvent -= ViewSelector_IncludeViewItemToggledEvent;

                Workroom.SelectionChanged -= Workroom_SelectionChanged;
            }

            base.Dispose(disposing);
        }

        #region Private methods

        /// <summary>
        /// Occurs when the <see cref="ITabWorkroom"/> selection changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void Workroom_SelectionChanged(object sender, WorkroomSelectionChangedEventArgs e)
        {
            // Inclusion is restored only when the workroom becomes selected. Deselection does
            // nothing.
            if (e.IsSelected)
            {
                SetViewItemsSelection(SelectMode.SelectPreviouslyIncluded);
            }
        }

        /// <summary>
        /// Occurs when selected view changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void ViewSelector_SelectedViewChanged(object sender, Controllers.ViewSelection.SelectedViewChangedEventArgs e)
        {
            SetViewItemsSelection(SelectMode.SelectPreviouslyIncluded);
        }

        /// <summary>
        /// Occurs when the <see cref="IWorkSpaceController.WorkSpaceState"/> changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Any workspace state change clears inclusion on every eligible item.
            // SetViewItemsSelection then sets the next action to SelectAll.
            SetViewItemsSelection(SelectMode.DeselectAll);
            UpdateState();
        }

        /// <summary>
        /// Occurs when the <see cref="IWorkSpaceController.WorkSpaceMode"/> changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Entering playback restores the stored inclusion. Every other mode change only
            // recomputes visibility.
            if (e.NewWorkSpaceMode == WorkSpaceMode.Playback)
            {
                SetViewItemsSelection(SelectMode.SelectPreviouslyIncluded);
            }

            UpdateState();
        }

        /// <summary>
        /// Occurs when the <see cref="ITimelineState.Mode"/> changes.
        /// </summary>
        /// <param name="sender">The object that raised the event.</param>
        /// <param name="e">The event data.</param>
        private void TimelineSelection_ModeChangeEvent(object sender, Controllers.TimelineState.TimelineSelectionModeChangeEventArgs e)
        {
            // Visibility is updated first. With timeline selection disabled, inclusion is copied
            // from the current selection. In any other timeline mode, this workroom's stored
            // included items are cleared instead.
            UpdateState();

            if (e.TimelineSelectionMode == TimelineSelectionModeType.TimelineSelectionModeDisabled)
            {
                SetViewItemsSelection(SelectMode.SelectSelected);
            }
            else
            {
                Workroom.IncludedViewItems.Clear();
            }
        }

        private void ViewSelector_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            // While the workroom is linked to a parent, toggles do not change this button's mode.
            if (Workroom.LinkedWorkroomParent == null)
            {
                DetermineSelectMode();
            }
        }

        private void Workroom_LinkedWorkroomParentChanged(object sender, EventArgs e)
        {
            // Linking or unlinking changes visibility, since UpdateState requires no linked
            // parent, and it also refreshes the mode from current inclusion.
            DetermineSelectMode();
            UpdateState();
        }

        private void SetViewItemsSelection(SelectMode selectMode)
        {
            // Covers every workroom and view pair from the window manager, not just this workroom.
            // Pairs whose workroom is not an IContentHolderWorkroom are skipped.
            Dictionary<IWorkroom, View> workroomViewList = ManagerExtensions.GetWorkroomsAndViews(Workroom.WindowManager);

            foreach (KeyValuePair<IWorkroom, View> viewWorkroomPair in workroomViewList)
            {
                if (viewWorkroomPair.Key is IContentHolderWorkroom contentHolderWorkroom)
                {
                    // The ids stored for this view, keyed by view id. They are consulted only in
                    // SelectPreviouslyIncluded mode.
                    HashSet <Guid> includedSet = contentHolderWorkroom.IncludedViewItems.Get(viewWorkroomPair.Value.Id);

                    // Update the ContentHolders
                    ConfigurationItemList viewItems = viewWorkroomPair.Value.ViewItems;
                    if (viewItems != null)
                    {
                        foreach (ViewItemBase viewItem in viewItems)
                        {
                            if (viewItem != null)
                            {
                                var contentHolder = viewItem.GetContentHolder(contentHolderWorkroom);
                                // Items with no content holder, or whose include button is
                                // disabled, keep their current Included value.
                                if (contentHolder != null && contentHolder.IsIncludeButtonEnabled)
                                {
                                    // An empty stored set makes SelectPreviouslyIncluded fall
                                    // through to the last branch. That branch sets Included to
                                    // true only for SelectAll, so an empty set behaves like
                                    // DeselectAll and clears inclusion.
                                    if (selectMode == SelectMode.SelectSelected)
                                    {
                                        if (contentHolder.Selected)
                                        {
                                            contentHolder.Included = true;
                                        }
                                        else
                                        {
                                            contentHolder.Included = false;
                                        }
                                    }
                                    else if (selectMode == SelectMode.SelectPreviouslyIncluded && includedSet.Count > 0)
                                    {
                                        // Included becomes true exactly for the view items whose
                                        // ids are in the stored set. Example: stored {X} with
                                        // items X and Y gives X included and Y excluded.
                                        contentHolder.Included = includedSet.Contains(viewItem.Id);
                                    }
                                    else
                                    {
                                        // Select all
                                        contentHolder.Included = selectMode == SelectMode.SelectAll;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // After SelectAll the next action becomes DeselectAll and the button shows checked.
            // After any other mode it becomes SelectAll and unchecked. So each Execute alternates
            // between the two.
            SetSelectMode(selectMode == SelectMode.SelectAll ? SelectMode.DeselectAll : SelectMode.SelectAll);
            // Notifies listeners of the include toggle once, after all items have been updated.
            ViewSelector.SignalIncludeViewItemToggled();
        }

        /// <summary>
        /// Sets DeselectAll if any content holder in any workroom and view pair is included, and
        /// SelectAll otherwise. SelectAll is also the result when no ApplicationController is
        /// available.
        /// </summary>
        private void DetermineSelectMode()
        {
            if (ControllerManager?.ApplicationController != null)
            {
                Dictionary <IWorkroom, View> workroomViewList = ManagerExtensions.GetWorkroomsAndViews(Workroom.WindowManager);
                foreach (KeyValuePair<IWorkroom, View> viewWorkroomPair in workroomViewList)
                {
                    if (viewWorkroomPair.Value != null)
                    {
                        ConfigurationItemList viewItems = viewWorkroomPair.Value.ViewItems;
                        if (viewItems != null)
                        {
                            foreach (ViewItemBase viewItem in viewItems)
                            {
                                ContentHolderBase contentHolder = viewItem.GetContentHolder(viewWorkroomPair.Key);
                                if (contentHolder!=null && contentHolder.Included)
                                {
                                    SetSelectMode(SelectMode.DeselectAll);
                                    // The first included holder settles the mode, so the remaining
                                    // pairs are not examined.
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            SetSelectMode(SelectMode.SelectAll);
        }

        /// <summary>
        /// Only DeselectAll uses the deselect text and checks the button. The other three modes
        /// show the select-all text unchecked, and any unlisted value is treated as SelectAll.
        /// </summary>
        private void SetSelectMode(SelectMode selectMode)
        {
            switch (selectMode)
            {
                case SelectMode.DeselectAll:
                    _selectMode = SelectMode.DeselectAll;
                    Title = resources.Strings.ToolbarItemDeselectAllTitle;
                    Tooltip = resources.Strings.ToolbarItemDeselectAllTitle;
                    IsChecked = true;
                    break;
                case SelectMode.SelectAll:
                default:
                    _selectMode = SelectMode.SelectAll;
                    Title = resources.Strings.ToolbarItemSelectAllTitle;
                    Tooltip = resources.Strings.ToolbarItemSelectAllTitle;
                    IsChecked = false;
                    break;
                case SelectMode.SelectSelected:
                    _selectMode = SelectMode.SelectSelected;
                    Title = resources.Strings.ToolbarItemSelectAllTitle;
                    Tooltip = resources.Strings.ToolbarItemSelectAllTitle;
                    IsChecked = false;
                    break;
                case SelectMode.SelectPreviouslyIncluded:
                    _selectMode = SelectMode.SelectPreviouslyIncluded;
                    Title = resources.Strings.ToolbarItemSelectAllTitle;
                    Tooltip = resources.Strings.ToolbarItemSelectAllTitle;
                    IsChecked = false;
                    break;
            }
        }

        private void UpdateState()
        {
            // Hidden is the default. The button is never shown disabled; it is either enabled or
            // hidden.
            State state = State.Hidden;
            if (Workroom.WorkSpaceController.IsPlayback &&
                Workroom.WorkSpaceController.WorkSpaceState != WorkSpaceState.Setup &&
                Workroom.TimelineState.Mode == TimelineSelectionModeType.TimelineSelectionModeDisabled &&
                Workroom.LinkedWorkroomParent == null)
            {
                state = State.Enabled;
            }
            State = state;
        }

        private void Execute()
        {
            // Applies the pending mode. SetViewItemsSelection then toggles the mode for the next
            // click.
            SetViewItemsSelection(_selectMode);
        }
        #endregion
    }
}
