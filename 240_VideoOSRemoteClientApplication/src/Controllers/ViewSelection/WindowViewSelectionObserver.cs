using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkroomController;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
	/// <summary>
	/// A window view selection observer for a window. It manages the view selection shown by a
	/// window. At all time there is a WorkroomController maintaining a number of workrooms and a
	/// single active one - shown as a dot, or a number on the screen. Be aware that dialogs will be
	/// open window for this purpose, meaning each window has its own WorkroomController which
	/// host multiple workrooms.
	///
	/// See ViewSelectionMetaBrain for a description of view selection terminology.
	/// </summary>
	public class WindowViewSelectionObserver : ViewSelectionObserver, IWindowViewSelection
	{
		/// <summary>
		/// Select the ViewSelector being installed.
		/// </summary>
		[CanBeNull]
		public IWorkroomViewSelector SelectedViewSelector => SelectedWorkroom?.ViewSelector;

		/// <summary>
		/// Get the last used Configuration.View, or null if no Configuration Views has been shown in the window.
		/// </summary>
		[CanBeNull]
		public View LastSharedView => ((ViewSelectionSetter)SelectionSetter).LastSharedView;

		/// <summary>
		/// Subclass of View selection setter that handles notification of View Selection changed to the IWindowViewSelection subscribers
		/// </summary>
		private class ViewSelectionSetter : ViewSelectionSetterBase
		{
			/// <summary>
			/// Its selection fields are written directly, so the host's stored selection changes
			/// before any event fires.
			/// </summary>
			private readonly WindowViewSelectionObserver _host;  // the WindowViewSelectionObserver
			/// <summary>
			/// When non-null, it receives Application-level sets and every clear, and its action
			/// runs last.
			/// </summary>
			private readonly ViewSelectionSetterBase _forwardSetter; // if set (non-null) overrides lower level.
			private Guid _lastSharedViewId;

			/// <summary>
			/// Construct a ViewSelectionSetter. Similar the strategy used in many other UI places
			/// the setter are given the control over the selection functionality, because
			/// there are for some functionality intertwined rules to follow but not much inside
			/// until the actual event should be fired when other responses are in place.
			/// </summary>
			/// <param name="host">host that is the WindowViewSelectionObserver, and which
			///		can listen to the event that has this level of granularity and will map it
			///		to the right designation in the role from the perspective for the window.
			///		This object does not need to be set if the host is not applicable (public interface).
			/// </param>
			/// <param name="forwardSetter">a ViewSelectionSetter which will take role in setting the
			///		ReferenceMetaBrain and letting this class just listen to the event and
			///		interpret it versus different scopes.
			/// </param>
			public ViewSelectionSetter([NotNull] WindowViewSelectionObserver host, [CanBeNull] ViewSelectionSetterBase forwardSetter)
			{
				host.NullCheck();
				_host = host;
				_forwardSetter = forwardSetter;
			}

			/// <summary>
			/// Internal implementation of selection setting. This method does not
			/// have to worry about how doing checks everything. The whole application
			/// has been mapped to handle a single workroom nested in a single window
			/// and cross workroom links was designed to give window level agility but
			/// only globally connect things when workroom selection is performed.
			/// </summary>
			/// <param name="workroom">actual workroom the selection should relate to</param>
			/// <param name="view">actual view the selection should relate to</param>
			/// <param name="viewItem">actual viewItem the selection should relate to</param>
			/// <param name="forceChangeFlags">force change according to these flags</param>
			/// <param name="updateHotspot">update the hotspot</param>
			internal override Action<IList<string>, bool> SetSelectedInternal([NotNull] Workroom.IWorkroom workroom,
				[CanBeNull] View view, [CanBeNull] ViewItemBase viewItem, SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel, bool updateHotspot = true)
			{
				// Set the selection pairs but only if there are a change
				// IMPORTANT: selection is set to all_2 when workroom changes because the view selector is changed even if the view is not.
				SelectionChangeFlags changeFlags = forceChangeFlags;
				Workroom.IWorkroom oldWorkroom = null;
				View oldView = null;
				// A change of workroom forces a view change, and a view change forces a view item
				// change, so events cascade downward even when the view instance stays the same.
				if (!ReferenceEquals(_host.SelectedWorkroom, workroom)
					|| changeFlags.HasFlag(SelectionChangeFlags.WindowSelectionChanged)
					|| changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged))
				{
					changeFlags |= SelectionChangeFlags.WorkroomSelectionChanged;
					oldWorkroom = _host._selectedWorkroom;
					_host._selectedWorkroom = workroom;
				}
				if (!ReferenceEquals(_host._selectedView, view)
					|| changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged)
					|| changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged))
				{
					changeFlags |= SelectionChangeFlags.ViewSelectionChanged;
					oldView = _host._selectedView;
					_host._selectedView = view;

					// Only configuration views are remembered, and the id is kept rather than the
					// instance so LastSharedView looks up the current object.
					if (view?.IsConfigurationView == true)
					{
						_lastSharedViewId = view.Id;
					}
				}

				if (!ReferenceEquals(_host._selectedViewItem, viewItem)
					|| changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged)
					|| changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
				{
					changeFlags |= SelectionChangeFlags.ViewItemSelectionChanged;
					_host._selectedViewItem = viewItem;
				}

				Action<IList<string>, bool> postAction = null;
				// Window-level changes stay inside this window, and only Application-level changes
				// reach the forward setter.
				if (selectionSetterLevel == SelectionSetterLevel.Application)
				{
					// The original forceChangeFlags are passed on, not the widened changeFlags, so
					// the forward setter makes its own change decisions.
					postAction = _forwardSetter?.SetSelectedInternal(workroom, view, viewItem, forceChangeFlags, selectionSetterLevel, updateHotspot);
				}

				// State is already updated at this point, and events fire only when the action
				// runs, in the order workroom, view, item, then downstream.
				return (viewItemStates, revertToDefaultViewItems) =>
				{
					if (changeFlags != SelectionChangeFlags.None)
						DebugTrace(string.Format(">>> [2] WindowViewSelectionObserver.SetSelected(<{0}> <{1}> <{2}>)", workroom, view?.DisplayName, viewItem?.DisplayName));

					// 0. modifications of the state of selection
					// The "most important" change is the view selector being changed. We must trigger the ViewSelection observers
					// after the changes has been made for the event ViewSelectionChanged.

					// 1. check for change in workroom
					if (changeFlags.HasFlag(SelectionChangeFlags.WorkroomSelectionChanged))
					{
						_host.FireSelectedWorkroomChanged(workroom, oldWorkroom);
					}

					// 2. check for change in view
					if (changeFlags.HasFlag(SelectionChangeFlags.ViewSelectionChanged))
					{
						_host.FireSelectedViewChanged(view, oldView, viewItemStates, revertToDefaultViewItems);
					}

					// 3. check for change in viewItem
					if (changeFlags.HasFlag(SelectionChangeFlags.ViewItemSelectionChanged))
					{
						_host.FireSelectedViewItemChanged(viewItem, updateHotspot);
					}

					// 4. chain-to-downstream session view selection.
					postAction?.Invoke(viewItemStates, revertToDefaultViewItems);
				};
			}

			/// <summary>
			/// Internal implementation of selection setting in the simplified version - without forcing view item selection.
			/// </summary>
			internal override Action<IList<string>, bool> SetSelectedInternal([NotNull] Workroom.IWorkroom workroom, SelectionChangeFlags forceChangeFlags, SelectionSetterLevel selectionSetterLevel)
			{
				return SetSelectedInternal(workroom, null, null, forceChangeFlags, selectionSetterLevel);
			}

			/// <summary>
			/// Internal implementation of selection setting. This method does not
			/// have to worry about how doing checks everything. The whole application
			/// has been mapped to handle a single workroom nested in a single window
			/// and cross workroom links was designed to give window level agility but
			/// only globally connect things when workroom selection is performed.
			/// </summary>
			/// <param name="workroom">actual workroom the selection should related to</param>
			/// <param name="selectionClearLevel">the actual level of selection to be cleared</param>
			internal override Action<IList<string>, bool> ClearViewSelectionInternal([NotNull] Workroom.IWorkroom workroom, SelectionClearLevel selectionClearLevel)
			{
				// A clear for a workroom other than the current one is ignored, and the no-op
				// action still lets callers invoke the result without a null check.
				if (!ReferenceEquals(_host.SelectedWorkroom, workroom))
				{
					// we are doing this check because it's likely that we're receiving this callback after the selected workroom changed
					return (viewItemStates, revertToDefaultViewItems) => { };
				}

				// Setting to null.. is the same as clearing it.. making it completely fault tolerant.
				Workroom.IWorkroom oldWorkroom = null;
				View oldView = null;
				bool workroomCleared = false;
				bool viewCleared = false;
				bool viewItemCleared = false;

				// Clear levels are cumulative: for example, Workroom also clears the view
				// and view item through the cleared flags.
				if (_host._selectedWorkroom != null && (selectionClearLevel >= SelectionClearLevel.Workroom))
				{
					workroomCleared = true;
					oldWorkroom = _host._selectedWorkroom;
					_host._selectedWorkroom = null;
				}

				if (_host._selectedView != null && (selectionClearLevel >= SelectionClearLevel.View ||  workroomCleared))
				{
					viewCleared = true;
					oldView = _host._selectedView;
					_host._selectedView = null;
				}

				if (_host._selectedViewItem != null && (selectionClearLevel >= SelectionClearLevel.ViewItem ||  viewCleared))
				{
					viewItemCleared = true;
					_host._selectedViewItem = null;
				}

				// Called even when nothing was cleared locally, so downstream setters keep their
				// own selection consistent.
				Action<IList<string>, bool> postAction = _forwardSetter?.ClearViewSelectionInternal(workroom, selectionClearLevel);

				return (viewItemStates, revertToDefaultViewItems) =>
				{
					// 0. modifications of the state of selection
					if (workroomCleared | viewCleared | viewItemCleared)
						DebugTrace(string.Format(">>> [2] WindowViewSelectionObserver.ClearViewSelectionInternal(<{0}>)", workroom));

					// 1. check for change in workroom
					if (workroomCleared)
					{
						_host.FireSelectedWorkroomChanged(null, oldWorkroom);
					}

					// 2. check for change in view
					if (viewCleared)
					{
						_host.FireSelectedViewChanged(null, oldView, viewItemStates, revertToDefaultViewItems);
					}

					// 3. check for change in viewItem
					if (viewItemCleared)
					{
						_host.FireSelectedViewItemChanged(null);
					}

					// 4. chain-to-downstream session view selection. Who?. which brains have control.
					postAction?.Invoke(viewItemStates, revertToDefaultViewItems);
				};
			}

			/// <summary>
			/// The last shown Configuration.View, looked up in the configuration or, for a detached window, in its parent window.
			/// </summary>
			[CanBeNull]
			internal View LastSharedView
			{
				get
				{
					var windowManager = _host._workroomController.WindowManager;
					// A stored id takes priority. If the configuration is gone, the lookup falls
					// through to the parent window and can return that window's view.
					if (_lastSharedViewId != Guid.Empty && windowManager.ControllerManager.ApplicationController.Configuration != null)
					{
						return windowManager.ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetView(_lastSharedViewId);
					}

					// A detached window that has shown no configuration view inherits the parent
					// window's last one.
					if (windowManager is IDetachedWindowManager detachedWindowManager)
					{
						return detachedWindowManager.Parent?.WindowViewSelection.LastSharedView;
					}

					return null;
				}
			}

			private void DebugTrace(string message)
			{
			}
		}

		/// <summary>
		/// Switch to control if view updates (from view selection) should be ignored or handled.
		/// </summary>
		public override bool EnableViewUpdate
		{
			// True only when every workroom has updates enabled. The setter pushes the value to
			// each, which adds or removes one disable level in each.
			get => _workroomController.Workrooms.All(x => x.ViewSelector.EnableViewUpdate);
			set => _workroomController.Workrooms.ForEach(x => x.ViewSelector.EnableViewUpdate = value);
		}

		/// <summary>
		/// Constructor of WindowViewSelectionObserver.
		/// </summary>
		/// <param name="controllerManager"></param>
		/// <param name="appControllerViewSelectionSetter"></param>
		public WindowViewSelectionObserver([NotNull] IControllerManager controllerManager, [CanBeNull] ViewSelectionSetterBase appControllerViewSelectionSetter) : base(controllerManager)
		{
			SelectionSetter = new ViewSelectionSetter(this, appControllerViewSelectionSetter);
		}

		[NotNull]
		private IWorkroomController _workroomController;
		internal void Initialize([NotNull] IWorkroomController workroomController)
		{
			workroomController.NullCheck();

			// Calling it again with the same controller is allowed and subscribes the handler a
			// second time.
			if (_workroomController != null && !ReferenceEquals(_workroomController, workroomController))
				throw new InvalidOperationException("Initialize() for already initialized object.");

			_workroomController = workroomController;
			_workroomController.SelectedWorkroomChanged += WorkroomController_SelectedWorkroomChanged;
		}

		public void InternalOnlyClearViewSelection(IWorkroom workroom, SelectionClearLevel selectionClearLevel)
		{
			((ViewSelectionSetter)SelectionSetter).ClearViewSelectionInternal(workroom, selectionClearLevel)?.Invoke(null, false);
		}

		#region WorkroomChanged

		/// <summary>
		/// A null NewWorkroom is ignored, so the window keeps its previous selection until
		/// something clears it.
		/// </summary>
		private void WorkroomController_SelectedWorkroomChanged(object sender, SelectedWorkroomChangedEventArgs e)
		{
			// The selection is re-applied at Application level with WorkroomSelectionChanged so
			// the new workroom's view and item are announced. The returned action is invoked
			// here.
			if (e.NewWorkroom != null)
				((ViewSelectionSetter)SelectionSetter).SetSelectedInternal(e.NewWorkroom, e.NewWorkroom.ViewSelector.SelectedView, e.NewWorkroom.ViewSelector.SelectedViewItem,
				SelectionChangeFlags.WorkroomSelectionChanged, SelectionSetterLevel.Application, true)?.Invoke(null, false);
		}

		#endregion

		/// <summary>
		/// SelectionSetter is part of the setter/getter pair for system wide View selection, and this method can be used to set view selection.
		/// </summary>
		internal IGlobalViewSelectionSetter SelectionSetter { get; }

		/// <summary>
		/// Dispose can be called when this window is going to be destroyed
		/// or when the configuration is disposed.
		/// Overriding Dispose(boolean) is the preferred way to clean up references other than your
		/// own objects. Make sure to call base.Dispose(disposing) last inside the derived class.
		/// If your derived class adds to other parts with a singleton pattern remember to remove those references
		/// when Dispose(boolean) with true is run so we don't get any hanging references which locks down objects.
		/// </summary>
		/// <param name="disposing">If this is true, call is from Dispose and we are asked to clean up external references</param>
		protected override void Dispose(bool disposing)
		{
			// Unsubscribing before the reference is dropped keeps the workroom controller from
			// holding this observer alive after disposal.
			if (disposing && !_disposed)
			{
				_disposed = true;
				_workroomController.SelectedWorkroomChanged -= WorkroomController_SelectedWorkroomChanged;
				_workroomController = null;
			}

			// base.Dispose will remove the singleton observer pattern registration
			base.Dispose(disposing);
		}

		private bool _disposed = false;
	}
}
