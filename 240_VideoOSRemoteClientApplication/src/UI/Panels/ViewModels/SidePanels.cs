/*
 * Defines two side-panel view models. Each one creates its own WPF panel control and makes itself
 * that control's DataContext. It then copies the control's current settings into its own
 * properties and binds the control's dependency properties two-way back to them. The panel's
 * commands are forwarded from the control. The views panel also owns a SearchViewModel and listens
 * to the application controller's SearchRequested event. Its Dispose removes that handler before
 * it tears down the search and the control.
 */
using System;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.UI.Panels.Controls;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels {
	public class SystemPanelViewModel: PanelViewModelBase {
		#region Private members

		private SystemPanelControl _systemPanelControl;
		private bool _isToolBarVisible;
		private object _systemPanelState;
		private bool _disposed;

		#endregion

		#region Constructor

		public SystemPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom):base(parentViewModel, workroom) {
			// With DataContext set to this, the relative paths in the Binding objects below
			// resolve against this view model's properties.
			_systemPanelControl = new SystemPanelControl(Workroom) { DataContext = this };
			workroom.WindowManager.ControllerManager.ThemeController.AddWpfControl(_systemPanelControl, true);
			// These values must be seeded before SetBinding. A two-way binding first pushes the
			// source value into the target, so without seeding the control's state would be reset
			// to false and null.
			IsToolBarVisible = _systemPanelControl.IsToolbarVisible;
			SystemPanelState = _systemPanelControl.SystemPanelState;
			_systemPanelControl.SetBinding(global::VideoOS.RemoteClient.Application.UI.Panels.Controls.SystemPanelControl.IsToolbarVisibleProperty, new Binding("IsToolBarVisible") { Mode = BindingMode.TwoWay });
			_systemPanelControl.SetBinding(global::VideoOS.RemoteClient.Application.UI.Panels.Controls.SystemPanelControl.SystemPanelStateProperty, new Binding("SystemPanelState") { Mode = BindingMode.TwoWay });
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Returned as object; the concrete control type stays private to this class.
		/// </summary>
		public object SystemPanelControl {
			get { return _systemPanelControl; }
		}

		/// <summary>
		/// Each command is read from the control on every access, so the control decides which
		/// commands exist and when they can run.
		/// </summary>
		public ICommand AddCommand {
			get { return _systemPanelControl.AddCommand; }
		}

		public ICommand DeleteCommand {
			get { return _systemPanelControl.DeleteCommand; }
		}

		public ICommand RelateCommand {
			get { return _systemPanelControl.RelateCommand; }
		}

		public ICommand RenameCommand {
			get { return _systemPanelControl.RenameCommand; }
		}

		public bool IsToolBarVisible {
			get { return _isToolBarVisible; }
			set { SetProperty(ref _isToolBarVisible, value, () => IsToolBarVisible); }
		}

		public object SystemPanelState {
			get { return _systemPanelState; }
			set { SetProperty(ref _systemPanelState, value, () => SystemPanelState); }
		}

		#endregion

		#region IDisposable Support

		protected override void Dispose( bool disposing ) {
			// The flag makes the control's disposal run once, even if Dispose is called
			// repeatedly. The base class is still called every time.
			if (!_disposed & disposing) {
				_disposed = true;
				_systemPanelControl.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion
	}

	public class ViewsPanelViewModel: PanelViewModelBase {
		#region Private members

		private ViewsPanelControl _viewsPanelControl;
		private bool _isToolBarVisible;
		private bool _isShortcutEditEnabled;
		private string _shortcutText;

		private bool _disposed;

		#endregion

		#region Constructor

		public ViewsPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom):base(parentViewModel, workroom) {
			var searchManager = NotRecommendedIoCUtils.ResolveDependency<ISearchManager>(true);
			Search = new SearchViewModel(searchManager, workroom, true);
			// The cast to the concrete ApplicationController gives access to SearchRequested. It
			// throws InvalidCastException if another IApplicationController implementation is
			// supplied.
			var controller = (ApplicationController) ControllerManager.ApplicationController;
			// This subscription lets the controller reach this view model until Dispose removes
			// the handler.
			controller.SearchRequested += ApplicationControllerOnSearchRequested;

			_viewsPanelControl = new ViewsPanelControl(Workroom) { DataContext = this };
			// Toolbar visibility is seeded from AllowConfigurationChanges and bound back to it, so
			// the two values always move together.
			IsToolBarVisible = _viewsPanelControl.AllowConfigurationChanges;
			IsShortcutEditEnabled = _viewsPanelControl.ShortcutEditEnabled;
			ShortcutText = _viewsPanelControl.ShortcutText;
			_viewsPanelControl.SetBinding(global::VideoOS.RemoteClient.Application.UI.Panels.Controls.ViewsPanelControl.AllowConfigurationChangesProperty, new Binding("IsToolBarVisible") { Mode = BindingMode.TwoWay });
			_viewsPanelControl.SetBinding(global::VideoOS.RemoteClient.Application.UI.Panels.Controls.ViewsPanelControl.ShortcutEditEnabledProperty, new Binding("IsShortcutEditEnabled") { Mode = BindingMode.TwoWay });
			_viewsPanelControl.SetBinding(global::VideoOS.RemoteClient.Application.UI.Panels.Controls.ViewsPanelControl.ShortcutTextProperty, new Binding("ShortcutText") { Mode = BindingMode.TwoWay });
		}

		#endregion

		#region IDisposable Support

		protected override void Dispose( bool disposing ) {
			if (!_disposed & disposing) {
				_disposed = true;

				// The handler is removed before Search is disposed, so no request reaches a search
				// that is being torn down. Setting Search to null also makes any later call to the
				// handler do nothing.
				var controller = (ApplicationController) ControllerManager.ApplicationController;
				controller.SearchRequested -= ApplicationControllerOnSearchRequested;

				if (Search != null) {
					Search.Dispose();
					Search = null;
				}
				// After this the control is null. The command getters below dereference it, so
				// they must not be read after disposal.
				if (_viewsPanelControl != null) {
					_viewsPanelControl.Dispose();
					_viewsPanelControl = null;
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Public properties

		/// <summary>
		/// The setter is public, so Search can be swapped from outside. Dispose sets it to null.
		/// </summary>
		public SearchViewModel Search { get; set; }

		public object ViewsPanelControl {
			get { return _viewsPanelControl; }
		}
		
		public bool IsToolBarVisible {
			get { return _isToolBarVisible; }
			set { SetProperty(ref _isToolBarVisible, value, () => IsToolBarVisible); }
		}

		public bool IsShortcutEditEnabled {
			get { return _isShortcutEditEnabled; }
			set { SetProperty(ref _isShortcutEditEnabled, value, () => IsShortcutEditEnabled); }
		}

		public string ShortcutText {
			get { return _shortcutText; }
			set { SetProperty(ref _shortcutText, value, () => ShortcutText); }
		}

		/// <summary>
		/// Like the other command properties, this one dereferences _viewsPanelControl, which is
		/// null once the view model is disposed.
		/// </summary>
		public ICommand NewGroupCommand {
			get { return _viewsPanelControl.NewGroupCommand; }
		}

		public ICommand NewViewCommand {
			get { return _viewsPanelControl.NewViewCommand; }
		}

		public ICommand RenameCommand {
			get { return _viewsPanelControl.RenameCommand; }
		}

		public ICommand DeleteCommand {
			get { return _viewsPanelControl.DeleteCommand; }
		}

		public ICommand CopyCommand {
			get { return _viewsPanelControl.CopyCommand; }
		}

		public ICommand PasteCommand {
			get { return _viewsPanelControl.PasteCommand; }
		}

		public ICommand ShortcutSetCommand {
			get { return _viewsPanelControl.ShortcutSetCommand; }
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Ignored after disposal (Search is null), and only the LeftPane request type triggers a
		/// search.
		/// </summary>
		private void ApplicationControllerOnSearchRequested( object sender, global::VideoOS.UI.Common.Forms.EventArgs<ViewSearchRequestType> eventArgs) {
			if (Search != null) {
				if (eventArgs.Value == ViewSearchRequestType.LeftPane) {
					Search.SearchRequested();
				}
			}
		}

		#endregion
    }
}
