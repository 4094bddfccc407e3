using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.PerformanceCounters;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// A base class of a View selector. It can be installed individually per a workroom or
	/// centrally for all the windows.
	/// Normally, it takes care of view selection and relates itself with it's cousins that
	/// can also do view selection. It can tell what's global, what's local.
	/// View selection is instrumental for a number of things.
	/// </summary>
	public abstract class ViewSelector : ViewSelectionObserver, IViewSelector
	{
		private readonly IWorkroom _workroom;

		/// <summary>
		/// Actions that arrive while another selection action is running wait here, so selection
		/// changes run one after another in arrival order instead of recursing.
		/// </summary>
		private readonly Queue<ActionQueueData> _actionQueue = new Queue<ActionQueueData>();
		/// <summary>
		/// True while EnqueueOrInvokeAction is draining actions; it is reset in a finally block so
		/// an exception cannot leave the queue stuck.
		/// </summary>
		private bool _actionExecuting = false;

		/// <summary>
		/// Logger for View Selectors.
		/// </summary>
		protected readonly ILogger _logger;

		/// <summary>
		/// When the application receives request for selecting a ViewItem on a specific Workroom== the use of
		/// this event is appropriate.
		/// The alternative is to set the SelectedViewItem. If the the workspace is not selected then the
		/// SelectedViewItem is set directly. However== if the workroom is not active a SelectedViewItemChanged
		/// event is thrown when the view selector is selected.
		/// </summary>
		public event EventHandler<SelectedViewItemChangedEventArgs> SelectedViewItemChangeRequest;

		/// <summary>
		/// Internal abstract method for how to set the selected view.
		/// In this way different implementations of the ViewSelector can define how it is responsible for updating view selection.
		/// </summary>
		/// <returns>Optional action (can return null) which should be executed after the event is fired. This allows the user of ViewSelector to have the first opportunity to advise of any changes in the event handler</returns>
		protected abstract Action<IList<string>, bool> SetSelectedViewInternal([CanBeNull] View view, [CanBeNull] ViewItemBase viewItem,
			SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel, bool updateHotspot = true);

		/// <summary>
		/// Internal abstract method for how to clear the view selection.
		/// </summary>
		/// <returns>Optional action (can return null) which should be executed after the event is fired. This allows the user of ViewSelector to have the first opportunity to advise of any changes in the event handler</returns>
		protected abstract Action<IList<string>, bool> ClearViewSelectionInternal(SelectionClearLevel selectionClearLevel);

		/// <summary>
		/// The base constructor dereferences workroom.WindowManager before NullCheck runs, so a
		/// null workroom fails there with a NullReferenceException.
		/// </summary>
		protected ViewSelector([NotNull] IWorkroom workroom)
			: base(workroom.WindowManager.ControllerManager)
		{
			workroom.NullCheck();
			_workroom = workroom;
			_logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");
		}

		private void FireSelectedViewItemChangeRequestEvent(ViewItemBase viewItem, bool forceSelection, bool forceGlobalSelection, bool updateHotspot = true)
		{
			SelectedViewItemChangeRequest?.Invoke(this, new SelectedViewItemChangedEventArgs(viewItem, forceSelection, forceGlobalSelection, updateHotspot));
		}

		/// <summary>
		/// Resolved lazily on first use, so selectors built before the probes manager is registered
		/// still work as long as they measure nothing until then.
		/// </summary>
		private IPerformanceProbesManager PerformanceProbesManager => this.__performanceProbesManager ?? (this.__performanceProbesManager = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true));
		private IPerformanceProbesManager __performanceProbesManager;

		internal void ForceDefaultViewItemsInView([CanBeNull] View view)
		{
			view?.ViewItems.RemoveTemporaryViewItems();
		}

		/// <summary>
		/// Sets the view that should be selected.
		/// </summary>
		/// <param name="view">the view that should be selected</param>
		/// <param name="force">If true, the view will be set regardless of if it is already selected or not</param>
		/// <param name="selectionSetterLevel">Window when called from a window and Application if called from the global setter</param>
		/// <returns>true if the selection is updated or is already set to the requested value</returns>
		public virtual bool SetSelectedView([CanBeNull] View view, bool force = false, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
		{
			return SetSelectedView(view, force, true, null, selectionSetterLevel);
		}

		/// <summary>
		/// Sets the view that should be selected.
		/// </summary>
		/// <param name="view">the view that should be selected</param>
		/// <param name="force">If true, the view will be set regardless of if it is already selected or not</param>
		/// <param name="revertToDefaultViewItems">If false, then viewitem check existed within this method were removed. Please notice this can change which ViewItem was removed from Group.TemporaryViewItems</param>
		/// <param name="viewItemStates"></param>
		/// <param name="selectionSetterLevel">Window when called from a window and Application if called from the global setter</param>
		/// <returns>true if the selection is updated or is already set to the requested value</returns>
		public bool SetSelectedView([CanBeNull] View view, bool force, bool revertToDefaultViewItems, [CanBeNull] IList<string> viewItemStates, SelectionSetterLevel selectionSetterLevel = SelectionSetterLevel.Window)
		{
			// The same view instance without force is reported as success, and no events fire and
			// no actions are queued.
			if (ReferenceEquals(_selectedView, view) && !force)
				return true;

			// Temporary view items are removed before the selection changes, so observers of the
			// view change see only the default items.
			if (view != null && revertToDefaultViewItems)
			{
				ForceDefaultViewItemsInView(view);
			}

			// UI changes (circumventing normal binding) resulting from the selected group change must be
			//   executed after the UI changes caused by the view. This is controlled by the
			//   action, to avoid infinite recursion (because selection changes cause UI changes),
			//   execute these actions one after another in the correct sequence.

			// when we set to a new view the hotspot needs to be reset.
			var viewAction = SetSelectedViewInternal(view, null, force ? SelectionChangeFlags.ViewSelectionChanged : SelectionChangeFlags.None, selectionSetterLevel, true);

			// an action(which is triggered by SelectionSetChanged triggered by viewAction) needs to be executed after the view change
			if (viewAction != null)
				EnqueueOrInvokeAction(viewAction, true, viewItemStates, revertToDefaultViewItems);

			// and finally (after the first action) set the selected group.
			if (_selectedView != null)
			{
				// A view whose parent is not a Group sets SelectedGroup to null.
				SelectedGroup = _selectedView.Parent as Group;
			}
			//SelectedGroup should be reset only if we're actually changing view

			return true;
		}

		/// <summary>
		/// This is performed from the user interface when the "Ignore viewing context" changes.
		/// Any widgets that uses an IncludeInSelection filter should be enabled/disabled.
		/// </summary>
		public void SignalIncludeViewItemToggled()
		{
			FireIncludeViewItemToggledEvent();
		}

		/// <summary>
		/// Event that occurs when the "Ignore viewing context" has been toggled.
		/// </summary>
		public event EventHandler IncludeViewItemToggledEvent;

		/// <summary>
		/// Can be called by the DrarivelPlugin to request a ViewItem to be selected. Accepts a IViewItem instance that
		/// can be deducted from the IPluginContent instances obtained from other requests. Accepts cross workroom
		/// request by issuing a SelectWorkroom command first. Questions to answer when using forceGlobalSelection==true
		/// are:
		/// * should a default camera be selected in empty view positions.
		/// * How does a camera selected in another workroom integrate in UX/UI.
		/// * How to select view item that shows no camera like carousel.
		/// </summary>
		/// <param name="viewItem">The ViewItem to select - null will clear selection.</param>
		/// <param name="forceSelection">Will select ViewItem even if unchanged from actual.</param>
		/// <param name="forceGlobalSelection">Will reselect Global selection.</param>
		/// <param name="updateHotspot"></param>
		/// <returns></returns>
		public bool RequestViewItemSelectionChange([CanBeNull] ViewItemBase viewItem, bool forceSelection = false, bool forceGlobalSelection = false, bool updateHotspot = true)
		{
			// In a workroom that is not selected, only a clear request is applied directly, and a
			// request for a non-null item is dropped. In the selected workroom the request goes to
			// subscribers of SelectedViewItemChangeRequest.
			if (!_workroom.IsSelected)
			{
				if (viewItem == null)
				{
					// The level is Application only when this workroom is the globally selected
					// one, so only then is the change forwarded to the application setter.
					SelectionSetterLevel selectionSetterLevel = ControllerManager.ApplicationController.GlobalViewSelection.SelectedWorkroom == _workroom ? SelectionSetterLevel.Application : SelectionSetterLevel.Window;
					InternalOnlySetSelectedViewItem(null, forceSelection, selectionSetterLevel, updateHotspot);
				}
			}
			else
			{
				FireSelectedViewItemChangeRequestEvent(viewItem, forceSelection, forceGlobalSelection, updateHotspot);
			}
			// Reports whether the requested item is already selected once the call returns, which
			// handlers may or may not have done yet.
			return ReferenceEquals(_selectedViewItem, viewItem);
		}

		/// <summary>
		/// Gives access to functions that can control Setup independently of UX.
		/// </summary>
		public IViewAutomation ViewAutomation { get; }

		/// <summary>
		/// The selected group is a selection that is used to show where the world are listening
		/// if the need arises.
		/// </summary>
		public Group SelectedGroup
		{
			get { return _selectedGroup; }
			set
			{
				// Compared by reference, so setting the same group again fires no event.
				if (!ReferenceEquals(_selectedGroup, value))
				{
					_selectedGroup = value;
					_logger.LogDebug("ViewSelector.SelectedGroup for workroom {Workroom} has changed to: {DisplayName}", _workroom, _selectedGroup?.DisplayName);
					FireSelectedGroupChanged(_selectedGroup);
				}
			}
		}

		internal void InternalOnlySetSelectedViewItem(ViewItemBase viewItem, bool force, SelectionSetterLevel selectionSetterLevel, bool updateHotspot = true)
		{
			var viewAction = SetSelectedViewInternal(_selectedView, viewItem, force ? SelectionChangeFlags.ViewItemSelectionChanged : SelectionChangeFlags.None, selectionSetterLevel, updateHotspot);

			// an action(which is triggered by SelectionSetChanged triggered by viewAction) needs to be executed after the view change
			if (viewAction != null)
				EnqueueOrInvokeAction(viewAction, false, null, false);
		}

		internal void InternalOnlyClearViewSelection(SelectionClearLevel selectionClearLevel)
		{
			var viewAction = ClearViewSelectionInternal(selectionClearLevel);

			// an action(which is triggered by SelectionSetChanged triggered by viewAction) needs to be executed after the view change
			if (viewAction != null)
				EnqueueOrInvokeAction(viewAction, false, null, false);
		}

		private void FireIncludeViewItemToggledEvent()
		{
			IncludeViewItemToggledEvent?.Invoke(this, new EventArgs());
		}

		/// <summary>
		/// View actions are sometimes causing side effects. There is no problem with that, but sometimes
		/// you need to have the first event prolog before you start doing other actions. You could use this
		/// method to get a a chance to letting the GUI settle the initial change. It is up to you to make sure
		/// actions are only called once (for now).
		/// </summary>
		private void EnqueueOrInvokeAction([NotNull] Action<IList<string>, bool> action, bool viewChange, [CanBeNull] IList<string> viewItemStates, bool revertToDefaultViewItems)
		{
			// A call made from inside a running action is only queued, and the outer call drains
			// the queue after its own action returns.
			if (!_actionExecuting) // we can't call recursively
			{
				// in case of View we need to catch bigger span
				bool viewChangeTimeCounterRunning = false;
				if (viewChange)
				{
					// The outer view change starts the counter once, and queued actions run inside
					// that span instead of being timed on their own.
					PerformanceProbesManager.Counters["ViewChangeTime"].Start();
					viewChangeTimeCounterRunning = true;
				}

				_actionExecuting = true;
				try
				{
					action(viewItemStates, revertToDefaultViewItems);
					while (_actionQueue.Any())
					{
						var data = _actionQueue.Dequeue();

						// A queued view change gets its own Start/Finish pair only when the outer
						// call did not start the counter, so the same counter is never started
						// twice.
						if (data.ViewChange && !viewChangeTimeCounterRunning)// we can't start same counter again
						{
							PerformanceProbesManager.Counters["ViewChangeTime"].Start();
						}

						try
						{
							data.Action(data.ViewItemStates, data.RevertToDefaultViewItems);
						}
						finally
						{
							// if this is not the original call we need to finish this here
							if (data.ViewChange && !viewChangeTimeCounterRunning)
							{
								PerformanceProbesManager.Counters["ViewChangeTime"].Finish();
							}
						}
					}
				}
				finally
				{
					// Cleared before Finish, so a throwing Finish still leaves the selector able
					// to run later actions.
					_actionExecuting = false;

					// only finish the Begin in this call, the rest is already handled
					if (viewChange)
					{
						PerformanceProbesManager.Counters["ViewChangeTime"].Finish();
					}
				}
			}
			else
			{
				// The flags and states are stored with the action so it runs later with the
				// arguments it was given now.
				_actionQueue.Enqueue(new ActionQueueData(action, viewChange, viewItemStates, revertToDefaultViewItems));
			}
		}

		private class ActionQueueData
		{
			public ActionQueueData([NotNull] Action<IList<string>, bool> action, bool viewChange, [CanBeNull] IList<string> viewItemStates,bool revertToDefaultViewItems)
			{
				action.NullCheck();

				Action = action;
				ViewChange = viewChange;
				ViewItemStates = viewItemStates;
				RevertToDefaultViewItems = revertToDefaultViewItems;
			}

			[NotNull]
			public Action<IList<string>, bool> Action { get; }
			public bool ViewChange { get; }

			[CanBeNull]
			public IList<string> ViewItemStates { get; }
			public bool RevertToDefaultViewItems { get; }
		}
	}
}
