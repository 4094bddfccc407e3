/*
 * Wraps a view item supplied by a plugin so the workroom can handle it like any other content
 * holder. A static factory first asks the plugin's view-item manager for a WPF control and falls
 * back to a Windows Forms control. It wraps whichever control is non-null, and the base
 * constructor receives that wrapper. The instance then keeps the wrapper through
 * IPlatformContentHolderControl, re-raises its select, maximize, restore and click events as its
 * own, and forwards Init, Print and the selection, maximize and hidden state to it. Close detaches
 * those handlers and unregisters the device ids the view item carries before the base class
 * closes.
 */
namespace VideoOS.RemoteClient.Application.DRARIVEL
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows.Controls;
	using VideoOS.Platform;
	using VideoOS.Platform.Client;
	using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
	using VideoOS.RemoteClient.Application.Controllers.WindowManager;
	using VideoOS.RemoteClient.Application.Controllers.Workroom;
	using VideoOS.RemoteClient.Application.Data.Browsing;
	using VideoOS.RemoteClient.Application.Data.Configuration;
	using VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
	using VideoOS.RemoteClient.Application.Data.ContentTypes;
	using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
	using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
	using VideoOS.UI.Common.WPF.Annotations;
	using VideoOS.RemoteClient.UI.Common.WPF.Utilities;
	using VideoOS.Shared.ServerAPI;

	/// <summary>
	/// Digital zoom is reported as unavailable, and related audio devices are taken from the view
	/// item's related cameras.
	/// </summary>
	public class PlatformContentHolder : ContentHolderBase, IIndividualDigitalZoomContentHolder, IToolBarItemSendCameraToSmartWallProvider, IRelatedToAudioDevices
	{
		/// <summary>
		/// This is the same object the base class exposes as WpfControl or FormControl, typed
		/// through the shared interface so the rest of the class need not branch on WPF versus
		/// Forms.
		/// </summary>
		private IPlatformContentHolderControl _platformContentHolderControl;
		private ToolBarItemSendCameraToSmartWall _toolBarItemSendCameraToSmartWall;

		/// <summary>
		/// The control is built before the base constructor runs, because it is an argument to that
		/// constructor; if the plugin yields neither kind of control, construction fails with the
		/// factory's exception.
		/// </summary>
		public PlatformContentHolder(ViewItemBase viewItem, IWorkroom workroom) : base(viewItem, workroom, GeneratePlatformContentHolderControl((PlatformViewItem)viewItem, workroom))
		{
			this.ToolbarItemSendCameraToSmartWallProviderUpdate();
			// IsWpf selects which base property holds the wrapper; either cast works because both
			// wrapper classes implement IPlatformContentHolderControl.
			_platformContentHolderControl = IsWpf ? (IPlatformContentHolderControl)WpfControl : (IPlatformContentHolderControl)FormControl;
			// Close removes exactly this set of six handlers, so any handler added here must also
			// be removed there.
			_platformContentHolderControl.RestoreRequestEvent += _contentHolder_RestoreRequestEvent;
			_platformContentHolderControl.MaximizeRequestEvent += _contentHolder_MaximizeRequestEvent;
			_platformContentHolderControl.DeselectRequestEvent += _contentHolder_DeselectRequestEvent;
			_platformContentHolderControl.SelectRequestEvent += _contentHolder_SelectRequestEvent;
			_platformContentHolderControl.DoubleClickEvent += _contentHolder_DoubleClickEvent;
			_platformContentHolderControl.ClickEvent += _contentHolder_ClickEvent;
		}

		/// <summary>
		/// WPF is tried first. An exception from that attempt is reported and treated like a null
		/// result, so the Forms attempt still runs. For example, if the plugin returns null for WPF
		/// and a control for Forms, a PlatformContentHolderForm is returned; if both return null or
		/// throw, a NullReferenceException is thrown.
		/// </summary>
		public static IContentHolderControlBase GeneratePlatformContentHolderControl(ViewItemBase viewItem, IWorkroom workroom)
		{
			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(((PlatformViewItem)viewItem).ViewItemPlugin, "GenerateViewItemWpfUserControl");
				ViewItemWpfUserControl wpfControl = ((PlatformViewItem)viewItem).PlatformPluginViewItemManager.GenerateViewItemWpfUserControl();
				if (wpfControl != null)
				{
					return new PlatformContentHolderWpf(wpfControl, (PlatformViewItem)viewItem, workroom);
				}
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("GenerateViewItemWpfUserControl:", ex);
			}

			try
			{
				((SCEnvironmentManager)EnvironmentManager.Instance).TraceCallToPlugin(((PlatformViewItem)viewItem).ViewItemPlugin, "GenerateViewItemUserControl");
				ViewItemUserControl formControl = ((PlatformViewItem)viewItem).PlatformPluginViewItemManager.GenerateViewItemUserControl();
				if (formControl != null)
				{
					return new PlatformContentHolderForm(formControl, (PlatformViewItem)viewItem, workroom);
				}
			}
			catch (Exception ex)
			{
				EnvironmentManager.Instance.ExceptionHandler("GenerateViewItemUserControl:", ex);
			}

			throw new NullReferenceException("Both GenerateViewItemWpfUserControl and GenerateViewItemUserControl return null.");
		}

		/// <summary>
		/// All four audio properties flatten the related cameras' devices through
		/// GetRelatedDevices.
		/// </summary>
		public IReadOnlyCollection<Microphone> RelatedMicrophones => GetRelatedDevices<Microphone>();

		public IReadOnlyCollection<Speaker> RelatedSpeakers => GetRelatedDevices<Speaker>();

		public IReadOnlyCollection<Microphone> ActiveRelatedMicrophones => GetRelatedDevices<Microphone>();

		public IReadOnlyCollection<Speaker> ActiveRelatedSpeakers => this.RelatedSpeakers;

		/// <summary>
		/// The result is never null. It is empty unless the window manager is an
		/// IMainWindowManager, and also empty when ViewItem is null. No de-duplication is done:
		/// with two related cameras that both list the same microphone, the Microphone result has
		/// two entries.
		/// </summary>
		[NotNull]
		private ReadOnlyCollection<T> GetRelatedDevices<T>()
		{
			return this.Workroom.WindowManager is IMainWindowManager
				? new ReadOnlyCollection<T>(this.ViewItem?.GetRelatedCameras().SelectMany(i => i.RelatedDevices.OfType<T>()).ToList() ?? (IList<T>)new List<T>())
				: new ReadOnlyCollection<T>(new List<T>());
		}

		/// <summary>
		/// Each handler re-raises through the matching base Fire method, so listeners on this
		/// holder see the wrapper's events.
		/// </summary>
		void _contentHolder_RestoreRequestEvent(object sender, EventArgs e)
		{
			this.FireRestoreRequestEvent();
		}

		void _contentHolder_MaximizeRequestEvent(object sender, EventArgs e)
		{
			this.FireMaximizeRequestEvent();
		}

		void _contentHolder_DeselectRequestEvent(object sender, EventArgs e)
		{
			this.FireDeselectRequestEvent();
		}

		void _contentHolder_SelectRequestEvent(object sender, EventArgs e)
		{
			this.FireSelectRequestEvent();
		}

		void _contentHolder_DoubleClickEvent(object sender, EventArgs e)
		{
			this.FireDoubleClickEvent();
		}

		void _contentHolder_ClickEvent(object sender, EventArgs e)
		{
			this.FireClickEvent();
		}

		/// <summary>
		/// Handlers are detached first so that no wrapper event reaches this holder during
		/// teardown. The plugin manager's FQID object id is unregistered when present, and the
		/// embedded camera id when it is not Guid.Empty; base.Close runs last.
		/// </summary>
		public override void Close()
		{
			_platformContentHolderControl.RestoreRequestEvent -= _contentHolder_RestoreRequestEvent;
			_platformContentHolderControl.MaximizeRequestEvent -= _contentHolder_MaximizeRequestEvent;
			_platformContentHolderControl.DeselectRequestEvent -= _contentHolder_DeselectRequestEvent;
			_platformContentHolderControl.SelectRequestEvent -= _contentHolder_SelectRequestEvent;
			_platformContentHolderControl.DoubleClickEvent -= _contentHolder_DoubleClickEvent;
			_platformContentHolderControl.ClickEvent -= _contentHolder_ClickEvent;

			if (((PlatformViewItem)this.ViewItem).PlatformPluginViewItemManager.FQID != null)
			{
				this._workroom.BrowseController.UnRegisterDeviceInstance(((PlatformViewItem)this.ViewItem).PlatformPluginViewItemManager.FQID.ObjectId);
			}

			if (((PlatformViewItem)this.ViewItem).EmbeddedCameraId != Guid.Empty)
			{
				this._workroom.BrowseController.UnRegisterDeviceInstance(((PlatformViewItem)this.ViewItem).EmbeddedCameraId);
			}

			base.Close();
		}

		/// <summary>
		/// The state string is not used; the wrapper's Init does the work and may defer it, as the
		/// WPF wrapper does.
		/// </summary>
		public override void Init(string state)
		{
			_platformContentHolderControl.Init();
		}

		public override void Print()
		{
			_platformContentHolderControl.Print();
		}

		/// <summary>
		/// These state properties pass straight through to the wrapper, which passes them on to the
		/// plugin control.
		/// </summary>
		public override bool Selected { get => _platformContentHolderControl.Selected; set => _platformContentHolderControl.Selected = value; }
		public override bool Maximized { get => _platformContentHolderControl.Maximized; set => _platformContentHolderControl.Maximized = value; }
		public override bool Hidden { get => _platformContentHolderControl.ControlHidden; set => _platformContentHolderControl.ControlHidden = value; }
		public override bool Selectable => _platformContentHolderControl.Selectable;
		public override bool Maximizable => _platformContentHolderControl.Maximizable;

		/// <summary>
		/// The include button is enabled when the view item can be exported or when an embedded
		/// camera id is set.
		/// </summary>
		protected override bool EnableIncludeButton()
		{
			return this.ViewItem.CanBeExported() || ((PlatformViewItem)this.ViewItem).EmbeddedCameraId != Guid.Empty;
		}

		/// <summary>
		/// Always reports false, and the setter discards the value.
		/// </summary>
		public bool UseDigitalZoom { get => false; set { } }

		public bool UseGlobalDigitalZoomSetting => false;

		/// <summary>
		/// Stores the toolbar item that later calls use; SendCameraToSmartWallSubitemsRootShown
		/// depends on it having been set.
		/// </summary>
		public void SendCameraToSmartWallSetToolBarItem(ToolBarItemSendCameraToSmartWall toolBarItem)
		{
			_toolBarItemSendCameraToSmartWall = toolBarItem;
		}

		/// <summary>
		/// Marks the stored item Enabled only when the video wall manager reports walls and
		/// monitors; otherwise the item's state is left unchanged.
		/// </summary>
		private void ToolbarItemSendCameraToSmartWallProviderUpdate()
		{
			if (_controllerManager.ApplicationController.VideoWallManager.HasVideoWallAndMonitors)
			{
				_toolBarItemSendCameraToSmartWall.State = VideoOS.RemoteClient.Application.Data.ToolbarItem.State.Enabled;
			}
		}

		/// <summary>
		/// Builds the item's sub-items for this view item, passing null as the first argument.
		/// </summary>
		public void SendCameraToSmartWallSubitemsRootShown()
		{
			_toolBarItemSendCameraToSmartWall.BuildSubItems(null, _viewItem);
		}
	}
}
