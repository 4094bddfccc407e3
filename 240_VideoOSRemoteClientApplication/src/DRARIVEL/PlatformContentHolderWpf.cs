/*
 * Hosts a plugin's WPF view-item control inside a WPF content holder and adapts it to
 * IPlatformContentHolderControl. The constructor gives the control a window-information object,
 * subscribes to its six events and sets it as the content; each handler re-raises the event with
 * this wrapper as the sender. Init calls the plugin's Init only once the control is loaded and
 * otherwise defers the call through the Loaded event. Two flags record whether that wait is
 * pending and whether Init has succeeded. Close uses them to drop a pending wait and to call the
 * plugin's Close only after a successful Init.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
	public class PlatformContentHolderWpf : ContentHolderWpfBase, IPlatformContentHolderControl
	{
		public event EventHandler SelectRequestEvent = delegate { };
		public event EventHandler DeselectRequestEvent = delegate { };
		public event EventHandler MaximizeRequestEvent = delegate { };
        public event EventHandler RestoreRequestEvent = delegate { };

		private ViewItemWpfUserControl _viewItemWpfUserControl;
		private PlatformViewItem _viewItem;
        private IWorkroom _workroom;

		/// <summary>
		/// True while the Loaded handler is attached; both the handler and Close clear it, so the
		/// handler is removed only once.
		/// </summary>
		private bool _initPending;
		/// <summary>
		/// Set only after the plugin's Init returns without throwing.
		/// </summary>
		private bool _initCalled;

		public PlatformContentHolderWpf(ViewItemWpfUserControl viewItemWpfUserControl, PlatformViewItem viewItem, IWorkroom workroom)
		{
			_viewItemWpfUserControl = viewItemWpfUserControl;
			_viewItem = viewItem;
            _workroom = workroom;

			_viewItemWpfUserControl.WindowInformation = new PlatformWindowInformation(_workroom);
			_viewItemWpfUserControl.SelectRequestEvent += _viewItemWpfUserControl_SelectRequestEvent;
			_viewItemWpfUserControl.DeselectRequestEvent += _viewItemWpfUserControl_DeselectRequestEvent;
			_viewItemWpfUserControl.MaximizeRequestEvent += _viewItemWpfUserControl_MaximizeRequestEvent;
			_viewItemWpfUserControl.RestoreRequestEvent += _viewItemWpfUserControl_RestoreRequestEvent;
			_viewItemWpfUserControl.ClickEvent += _viewItemWpfUserControl_ClickEvent;
			_viewItemWpfUserControl.DoubleClickEvent += _viewItemWpfUserControl_DoubleClickEvent;
			SetContent(_viewItemWpfUserControl, "DrarivelViewItem");
		}

		/// <summary>
		/// Dropping a pending Loaded subscription first keeps Init from running on a closed control
		/// that loads later.
		/// </summary>
		public override void Close()
		{
			if (_initPending)
			{
				_viewItemWpfUserControl.Loaded -= _viewItemWpfUserControl_Loaded;
				_initPending = false;
			}

			_viewItemWpfUserControl.SelectRequestEvent -= _viewItemWpfUserControl_SelectRequestEvent;
			_viewItemWpfUserControl.DeselectRequestEvent -= _viewItemWpfUserControl_DeselectRequestEvent;
			_viewItemWpfUserControl.MaximizeRequestEvent -= _viewItemWpfUserControl_MaximizeRequestEvent;
		    _viewItemWpfUserControl.RestoreRequestEvent -= _viewItemWpfUserControl_RestoreRequestEvent;
			_viewItemWpfUserControl.ClickEvent -= _viewItemWpfUserControl_ClickEvent;
			_viewItemWpfUserControl.DoubleClickEvent -= _viewItemWpfUserControl_DoubleClickEvent;

            try
            {
                // The plugin's Close is skipped when Init never completed, for example when the
                // control never loaded or Init threw; unregistration is still attempted.
                if (_initCalled)
                {
                    ((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemWpfUserControl.Close");
                    _viewItemWpfUserControl.Close();
                }

                if (_viewItemWpfUserControl.WindowInformation != null && _viewItemWpfUserControl.WindowInformation.ViewAndLayoutItem != null && _viewItemWpfUserControl.WindowInformation.ViewAndLayoutItem.FQID != null)
                {
                    var id = _viewItemWpfUserControl.WindowInformation.ViewAndLayoutItem.FQID.ObjectId;
                    _workroom.BrowseController.UnRegisterDeviceInstance(id);
                }
            }
            catch (Exception ex)
			{
                EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemWpfUserControl.Close", ex);
			}

			base.Close();
		}

		public bool Selected { get => _viewItemWpfUserControl.Selected; set => _viewItemWpfUserControl.Selected = value; }
		public bool Maximized { get => _viewItemWpfUserControl.Maximized; set => _viewItemWpfUserControl.Maximized = value; }
		/// <summary>
		/// Setting the value also records it through NestedViewHiddenState.SetHiddenByParent on the
		/// plugin control.
		/// </summary>
		public bool ControlHidden
		{
			get => _viewItemWpfUserControl.Hidden;
			set
			{
				_viewItemWpfUserControl.Hidden = value;
				NestedViewHiddenState.SetHiddenByParent(_viewItemWpfUserControl, value);
			}
		}
		public bool Selectable => _viewItemWpfUserControl.Selectable;
		public bool Maximizable => _viewItemWpfUserControl.Maximizable;

		public override bool ToolBarEnabled => _viewItemWpfUserControl.ShowToolbar;

		/// <summary>
		/// Example: Init is called before the control is in the visual tree, so IsLoaded is false.
		/// _initPending becomes true and Loaded is subscribed. On Loaded, the handler calls Init
		/// again, which now takes the loaded branch. If the plugin's Init throws there, _initCalled
		/// stays false.
		/// </summary>
		public void Init()
		{
			if (_viewItemWpfUserControl.IsLoaded)
			{
				try
				{
					((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemWpfUserControl.Init()");
					_viewItemWpfUserControl.Init();
					_initCalled = true;
				}
				catch (Exception ex)
				{
					EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemWpfUserControl.Init()", ex);
				}
			}
			else
			{
				_initPending = true;
				_viewItemWpfUserControl.Loaded += _viewItemWpfUserControl_Loaded;
			}
		}

		public void Print()
		{
			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemWpfUserControl.Print");
				_viewItemWpfUserControl.Print();
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemWpfUserControl.Print()", ex);
			}
		}

		public event EventHandler DoubleClickEvent = delegate { };

		/// <summary>
		/// Listeners see this wrapper as the sender and EventArgs.Empty, not the plugin's own
		/// arguments.
		/// </summary>
		void _viewItemWpfUserControl_DoubleClickEvent(object sender, EventArgs e)
		{
			DoubleClickEvent(this, EventArgs.Empty);
		}

		public event EventHandler ClickEvent = delegate { };

		void _viewItemWpfUserControl_ClickEvent(object sender, EventArgs e)
		{
			ClickEvent(this, EventArgs.Empty);
		}

		void _viewItemWpfUserControl_RestoreRequestEvent(object sender, EventArgs e)
		{
			RestoreRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemWpfUserControl_MaximizeRequestEvent(object sender, EventArgs e)
		{
			MaximizeRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemWpfUserControl_DeselectRequestEvent(object sender, EventArgs e)
		{
			DeselectRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemWpfUserControl_SelectRequestEvent(object sender, EventArgs e)
		{
			SelectRequestEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// The _initPending guard makes a Loaded event after Close, or after the wait has already
		/// been handled, do nothing. Unsubscribing before calling Init keeps later reloads from
		/// initialising again.
		/// </summary>
		void _viewItemWpfUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (_initPending)
			{
				_viewItemWpfUserControl.Loaded -= _viewItemWpfUserControl_Loaded;
				_initPending = false;
				Init();
			}
		}
	}
}
