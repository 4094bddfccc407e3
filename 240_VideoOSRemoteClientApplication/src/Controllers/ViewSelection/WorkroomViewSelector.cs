using System;
using System.Collections.Generic;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// Workroom View Selector.
	/// </summary>
	public class WorkroomViewSelector : ViewSelector, IWorkroomViewSelector
	{
		/// <summary>
		/// The setter that handles the fire event to updaters.
		/// </summary>
		private readonly ViewSelectionSetterBase _selectionSetter;

		/// <summary>
		/// Number of outstanding disables. Updates are enabled only when it is zero.
		/// </summary>
		private int _viewUpdateDisabled;

		/// <summary>
		/// Constructs a View Selector that works with a workroom.
		/// </summary>
		/// <param name="workroom">The workroom that is the Host</param>
		/// <param name="selectionSetter">The setter that handles the fire event to updaters</param>
		public WorkroomViewSelector([NotNull] Workroom.IWorkroom workroom, [NotNull] ViewSelectionSetterBase selectionSetter) : base(workroom)
		{
			workroom.NullCheck();
			selectionSetter.NullCheck();

			_selectedWorkroom = workroom;
			_selectionSetter = selectionSetter;
		}

		/// <summary>
		/// Sets the view that should be selected.
		/// </summary>
		/// <param name="view">the view that should be selected</param>
		/// <param name="force">If true, the view will be set regardless of if it is already selected or not</param>
		/// <param name="selectionSetterLevel">Window when called from a window and Application if called from the global setter</param>
		/// <returns>true if the selection is updated or is already set to the requested value</returns>
		public override bool SetSelectedView([CanBeNull] View view, bool force = false, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
		{
			if (view != null)
			{
				// A plugin workspace keeps its current view items instead of reverting to the
				// defaults.
				if (Host.WorkSpaceItem?.Tag is WorkSpacePlugin)
				{
					return SetSelectedView(view, force, false, null, selectionSetterLevel);
				}
			}
			
			return base.SetSelectedView(view, force, selectionSetterLevel);
		}

		/// <summary>
		/// The actual host object
		/// </summary>
		public Workroom.IWorkroom Host => SelectedWorkroom;

		public override bool EnableViewUpdate
		{
			get => _viewUpdateDisabled == 0;
			set
			{
				// true is breaking one level
				if (value)
				{
					// Extra enables are ignored, so the count never goes below zero. For example,
					// disable, disable, enable leaves updates still disabled.
					if (_viewUpdateDisabled == 0)
					{
						// Already enabled - nothing to release
						return;
					}
					_viewUpdateDisabled--;
				} else
				{
					//increasing the count
					_viewUpdateDisabled++;
				}
			}
		}

		protected override Action<IList<string>, bool> SetSelectedViewInternal(View view, ViewItemBase viewItem,
			SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel,
			bool updateHotspot = true)
		{
			// Set the selection pairs but only if there are a change
			SelectionChangeFlags changeFlags = forceChangeFlags;
			View oldView = null;
			if (!ReferenceEquals(_selectedView, view) ||
			    changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged) ||
			    changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged) ||
                changeFlags.HasFlag(SelectionChangeFlags.WindowSelectionChanged))
			{
				changeFlags |= SelectionChangeFlags.ViewSelectionChanged;
				oldView = _selectedView;
				_selectedView = view;
			}
			if (!ReferenceEquals(_selectedViewItem, viewItem) ||
				changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged) ||
			        changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
			{
				changeFlags |= SelectionChangeFlags.ViewItemSelectionChanged;
				_selectedViewItem = viewItem;
			}
			// The current fields are passed after being updated, so the workroom-level setter sees
			// the new selection before any events fire.
			var postAction = _selectionSetter.SetSelectedInternal(Host, _selectedView, _selectedViewItem, forceChangeFlags, selectionSetterLevel, updateHotspot);

			return (viewItemStates, revertToDefaultViewItems) =>
			{
				if (changeFlags != SelectionChangeFlags.None)
					DebugTrace(string.Format(">>> [2] WorkroomViewSelector.SetSelectedViewInternal(<{0}> <{1}> <{2}>)", Host, view?.DisplayName, viewItem?.DisplayName));

				// 0. modifications to _selectedView and _selectedViewItem
				// we need to run this code last because we need to trigger the selection changed logic with the actual
				// state changed

				// 1. check for change in view
				if (changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
				{
					FireSelectedViewChanged(view, oldView, viewItemStates,
						revertToDefaultViewItems);
				}

				// 2. check for change in viewItem
				if (changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged))
				{
					FireSelectedViewItemChanged(viewItem, updateHotspot);
				}

				// 3. chain-to-downstream session view selection. Who?. which brains have control.
				postAction?.Invoke(viewItemStates,revertToDefaultViewItems);
			};
		}


		protected override Action<IList<string>, bool> ClearViewSelectionInternal(SelectionClearLevel selectionClearLevel)
		{
			View oldView = null;
			bool viewCleared = false;
			bool viewItemCleared = false;

			if (_selectedView != null && (selectionClearLevel >= SelectionClearLevel.View))
			{
				viewCleared = true;
				oldView = _selectedView;
				_selectedView = null;
			}

			if (_selectedViewItem != null && (selectionClearLevel >= SelectionClearLevel.ViewItem || viewCleared))
			{
				viewItemCleared = true;
				_selectedViewItem = null;
			}

			// Called even when nothing was cleared here, so the window-level setter can clear its
			// own selection.
			var postAction = _selectionSetter.ClearViewSelectionInternal(Host, selectionClearLevel);

			return (viewItemStates, revertToDefaultViewItems) =>
			{
				// 0. modifications to _selectedView and _selectedViewItem
				// we need to run this code last because we need to trigger the selection changed logic with the actual
				// state changed

				// 1. check for change in view
				if (viewCleared | viewItemCleared)
					DebugTrace(string.Format(">>> [2] WorkroomViewSelector.ClearViewSelectionInternal(<{0}>)", Host));
				if (viewCleared)
				{
					FireSelectedViewChanged(null, oldView, viewItemStates,
						revertToDefaultViewItems);
				}

				// 2. check for change in viewItem
				if (viewItemCleared)
				{
					FireSelectedViewItemChanged(null);
				}

				// 3. chain-to-downstream session view selection. Who?. which brains have control.
				postAction?.Invoke(viewItemStates,revertToDefaultViewItems);
			};
		}

		protected void DebugTrace(string message)
		{
		}
	}
}
