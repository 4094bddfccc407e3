/*
 * Hosts a plugin's Windows Forms view-item control inside a Forms content holder and adapts it to
 * IPlatformContentHolderControl. The constructor validates its arguments, gives the plugin control
 * a window-information object, docks it to fill, subscribes to its six events and adds it to this
 * control. Each handler re-raises the matching event with this wrapper as the sender. Init, Print
 * and Close call into the plugin under a trace and an exception handler, so a failing plugin call
 * is reported instead of propagating. Close also unregisters the layout item id and removes a
 * zero-size helper host.
 */
namespace VideoOS.RemoteClient.Application.DRARIVEL
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Controls;
	using System.Windows.Forms.Integration;
	using VideoOS.Platform;
	using VideoOS.Platform.Client;
	using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
	using VideoOS.RemoteClient.Application.Controllers.Workroom;
	using VideoOS.RemoteClient.Application.Data.Browsing;
	using VideoOS.RemoteClient.Application.Data.ContentTypes;
	using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
	using VideoOS.UI.Common.WPF.Annotations;
	using VideoOS.RemoteClient.UI.Common.WPF.Utilities;
	using VideoOS.Utilities.Validation;

	public class PlatformContentHolderForm : ContentHolderFormBase, IPlatformContentHolderControl
	{
		/// <summary>
		/// Each event starts with an empty delegate, so it can be raised without a null check even
		/// when nothing has subscribed.
		/// </summary>
		public event EventHandler SelectRequestEvent = delegate { };
		public event EventHandler DeselectRequestEvent = delegate { };
		public event EventHandler MaximizeRequestEvent = delegate { };
		public event EventHandler RestoreRequestEvent = delegate { };


		/// <summary>
		/// The constructor enforces these NotNull markers with NullCheck before assigning them.
		/// </summary>
		[NotNull] ViewItemUserControl _viewItemUserControl;
		[NotNull] PlatformViewItem _viewItem;
		[NotNull] IWorkroom _workroom;
		[NotNull] IControllerManager _controllerManager;
		/// <summary>
		/// A zero-size ElementHost placed inside the plugin control at construction; Close removes
		/// and disposes it and sets it to null, so a second Close skips that step.
		/// </summary>
		private ElementHost _dummyHost;
		private IContainer components;

		public PlatformContentHolderForm([NotNull] ViewItemUserControl viewItemUserControl,
			[NotNull] PlatformViewItem viewItem,
			[NotNull] IWorkroom workroom)
		{
			viewItemUserControl.NullCheck();
			viewItem.NullCheck();
			workroom.NullCheck();
			_viewItemUserControl = viewItemUserControl;
			_viewItem = viewItem;
			_workroom = workroom;
			_controllerManager = this._workroom.WindowManager.ControllerManager;
			// Applies only when the view item's type is exactly PlatformViewItem, not a subclass,
			// and the installed UI culture's LCID is 1041; the expander host is then moved to (0,
			// 224).
			if (viewItem.GetType() == typeof(PlatformViewItem) &&
			    System.Globalization.CultureInfo.InstalledUICulture.LCID == 1041)
			{
				this._expanderHost.Location = new Point(0, 224);
			}

			// SuspendLayout and ResumeLayout bracket the control additions, so layout runs once
			// after everything has been added.
			SuspendLayout();
			InitializeComponent();
			this._dummyHost = new ElementHost { Name = "DRARIVEL_Internal_Host", Width = 0, Height = 0 };
			_viewItemUserControl.Controls.Add(this._dummyHost);
			// SendToBack places the helper host behind the plugin's own child controls.
			this._dummyHost.SendToBack();

			_viewItemUserControl.WindowInformation = new PlatformWindowInformation(workroom);
			// Fill docking makes the plugin control take up the whole area of this holder.
			_viewItemUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			_viewItemUserControl.SelectRequestEvent += _viewItemUserControl_SelectRequestEvent;
			_viewItemUserControl.DeselectRequestEvent += _viewItemUserControl_DeselectRequestEvent;
			_viewItemUserControl.MaximizeRequestEvent += _viewItemUserControl_MaximizeRequestEvent;
			_viewItemUserControl.RestoreRequestEvent += _viewItemUserControl_RestoreRequestEvent;
			_viewItemUserControl.ClickEvent += _viewItemUserControl_ClickEvent;
			_viewItemUserControl.DoubleClickEvent += _viewItemUserControl_DoubleClickEvent;
			Controls.Add(_viewItemUserControl);

			ResumeLayout();
		}

		/// <summary>
		/// Handlers are removed before the plugin closes. The unregistration shares a try block
		/// with the plugin's Close, so if that Close throws, unregistration is skipped, but removal
		/// of the helper host and base.Close still run.
		/// </summary>
		public override void Close()
		{
			_viewItemUserControl.SelectRequestEvent -= _viewItemUserControl_SelectRequestEvent;
			_viewItemUserControl.DeselectRequestEvent -= _viewItemUserControl_DeselectRequestEvent;
			_viewItemUserControl.MaximizeRequestEvent -= _viewItemUserControl_MaximizeRequestEvent;
			_viewItemUserControl.RestoreRequestEvent -= _viewItemUserControl_RestoreRequestEvent;
			_viewItemUserControl.ClickEvent -= _viewItemUserControl_ClickEvent;
			_viewItemUserControl.DoubleClickEvent -= _viewItemUserControl_DoubleClickEvent;

			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemUserControl.Close");
				_viewItemUserControl.Close();

				// Every link of the chain is checked, and unregistration happens only when the
				// FQID is reachable.
				if (_viewItemUserControl.WindowInformation != null && _viewItemUserControl.WindowInformation.ViewAndLayoutItem != null && _viewItemUserControl.WindowInformation.ViewAndLayoutItem.FQID != null)
				{
					var id = _viewItemUserControl.WindowInformation.ViewAndLayoutItem.FQID.ObjectId;
					_workroom.BrowseController.UnRegisterDeviceInstance(id);
				}
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemUserControl.Close", ex);
			}

			if (this._dummyHost != null)
			{
				_viewItemUserControl.Controls.Remove(this._dummyHost);
				this._dummyHost.Dispose();
				this._dummyHost = null;
			}

			base.Close();
		}

		/// <summary>
		/// The toolbar follows the plugin's ShowToolbar flag.
		/// </summary>
		public override bool ToolBarEnabled => _viewItemUserControl.ShowToolbar;

		public bool Selected { get => _viewItemUserControl.Selected; set => _viewItemUserControl.Selected = value; }
		public bool Maximized { get => _viewItemUserControl.Maximized; set => _viewItemUserControl.Maximized = value; }
		public bool ControlHidden { get => _viewItemUserControl.Hidden; set => _viewItemUserControl.Hidden = value; }
		public bool Selectable => _viewItemUserControl.Selectable;
		public bool Maximizable => _viewItemUserControl.Maximizable;

		protected override void InitLayout()
		{
			base.InitLayout();

			ResumeLayout();
		}

		/// <summary>
		/// Unlike the WPF wrapper, this calls the plugin's Init at once, with no wait for loading;
		/// an exception is reported under the plugin's name.
		/// </summary>
		public void Init()
		{
			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemUserControl.Init()");
				_viewItemUserControl.Init();
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemUserControl.Init()", ex);
			}
		}

		public void Print()
		{
			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(_viewItem.ViewItemPlugin, "ViewItemUserControl.Print");
				_viewItemUserControl.Print();
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler(_viewItem.ViewItemPlugin.Name, "ViewItemUserControl.Print()", ex);
			}
		}

		public event EventHandler DoubleClickEvent = delegate { };

		/// <summary>
		/// The plugin's sender and arguments are replaced by this wrapper and EventArgs.Empty
		/// before listeners see the event.
		/// </summary>
		void _viewItemUserControl_DoubleClickEvent(object sender, EventArgs e)
		{
			DoubleClickEvent(this, EventArgs.Empty);
		}

		public event EventHandler ClickEvent = delegate { };

		void _viewItemUserControl_ClickEvent(object sender, EventArgs e)
		{
			ClickEvent(this, EventArgs.Empty);
		}

		void _viewItemUserControl_RestoreRequestEvent(object sender, EventArgs e)
		{
			RestoreRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemUserControl_MaximizeRequestEvent(object sender, EventArgs e)
		{
			MaximizeRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemUserControl_DeselectRequestEvent(object sender, EventArgs e)
		{
			DeselectRequestEvent(this, EventArgs.Empty);
		}

		void _viewItemUserControl_SelectRequestEvent(object sender, EventArgs e)
		{
			SelectRequestEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// When disposing, the designer's component container is disposed before the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
