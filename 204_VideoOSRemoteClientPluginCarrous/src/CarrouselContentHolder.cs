using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.Messaging;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.UI.Common;
using AxVideoOS.RemoteViewer.ImageViewerActiveXSmartClient;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Server;
using VideoOS.Shared.ServerAPI;
using System.Xml;
using System.Reflection;
using System.Runtime.InteropServices;
using VideoOS.Shared;
using VideoOS.Shared.Internal;

namespace VideoOS.RemoteClient.Plugin.Carrousel
{
	/// <summary>
	/// Provides functionality to display multiple cameras in the same view item with live images 
	/// 
	/// Carrousel content holder is based on ImageViewer activeX component.
	/// </summary>
	public class CarrouselContentHolder : ContentHolderBase
	{
		/// <summary>
		/// Contextmenu image handler.
		/// </summary>
		private static MenuImage _staticContextMenuImageHandler;

		/// <summary>
		/// Image in contextmenu.
		/// </summary>
		private static System.Drawing.Image _staticContextMenuCopyImage;

		class ContextMenuItemTagInfo
		{
			private Point _contextMenuPosition;
			private object _tag;

			public ContextMenuItemTagInfo(Point contextMenuPosition, object tag)
			{
				_contextMenuPosition = contextMenuPosition;
				_tag = tag;
			}

			public Point ContextMenuPosition
			{
				get { return _contextMenuPosition; }
				set { _contextMenuPosition = value; }
			}

			public object Tag
			{
				get { return _tag; }
				set { _tag = value; }
			}
		}

		/// <summary>
		/// Reference to the ImageViewer activeX
		/// </summary>
		protected AxVideoOS.RemoteViewer.ImageViewerActiveXSmartClient.AxImageViewer _imageViewerActiveX;

		/// <summary>
		/// Reference to the second ImageViewer activeX.  
		/// </summary>
		protected AxVideoOS.RemoteViewer.ImageViewerActiveXSmartClient.AxImageViewer _imageViewerActiveXNext;

		/// <summary>
		/// Last known camera display name. 
		/// </summary>
		protected string _lastKnownCameraDisplayName;

		/// <summary>
		/// List of all cameras in contentholder
		/// </summary>
		protected List<Guid> _cameraIdList = new List<Guid>();

		/// <summary>
		/// Current index of the list of all cameras in contentholder
		/// </summary>
		protected int _cameraIdListIndex;

		/// <summary>
		/// Timer with for the carruosel image to the next
		/// </summary>
		protected System.Windows.Forms.Timer _intervalImageTimer = new System.Windows.Forms.Timer();

		/// <summary>
		/// Object containing information about the device currently being utilized. 
		/// </summary>
		protected VideoOS.Shared.ServerAPI.Camera _cameraDevice;

		/// <summary> 
		/// Class constructor - static section.
		/// </summary>
		static CarrouselContentHolder()
		{
			_staticContextMenuImageHandler = new MenuImage();

			//Get icon-images for context menu items.
			System.Reflection.Assembly _assembly = Assembly.GetExecutingAssembly();
			string _namespace = _assembly.GetName().Name;

			_staticContextMenuCopyImage =  System.Drawing.Image.FromStream(_assembly.GetManifestResourceStream(_namespace + ".resources." + "Copy 16 n p.png"));
			_staticContextMenuImageHandler.ImageList = new ImageList();
			_staticContextMenuImageHandler.ImageList.Images.Add(_staticContextMenuCopyImage);
		}


		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="viewItem">View item.</param>
		/// <param name="controllerManager">Control manager.</param>
		public CarrouselContentHolder(ViewItemBase viewItem, ControllerManager controllerManager)
			: base(viewItem, controllerManager, new CarrouselContentHolderForm())
		{
			// set up listeners
			SetUpApplicationEventListeners();

			(_uiComponentForm as CarrouselContentHolderForm).ClickEvent += new EventHandler(CarrouselContentHolder_ClickEvent);
			(_uiComponentForm as CarrouselContentHolderForm).DoubleClickEvent += new EventHandler(CarrouselContentHolder_DoubleClickEvent);
			((CarrouselContentHolderForm)_uiComponentForm).RightClickEvent += new EventHandler(CarrouselContentHolder_RightClickEvent);

			//initlist
			BuildCameraList();

			//init timer
			_intervalImageTimer.Interval = ((CarrouselViewItem)viewItem).Interval * 1000; //convert seconds to milliseconds
			// The interval is in milliseconds, so a view item interval of 10 seconds gives 10000;
			// the timer is started only when the tile is in live mode.
			_intervalImageTimer.Tick += new EventHandler(_intervalImageTimer_Tick);
		}

		/// <summary>
		/// Gets whether the item is selectable
		/// </summary>
		public override bool Selectable
		{
			get { return false; }
		}

		/// <summary>
		/// Sets whether the item is presently selected or not
		/// </summary>
		public override bool Selected
		{
			set
			{
				base.Selected = value;
				ImageViewerUpdateState();
			}
		}

		/// <summary>
		/// Sets whether the item is maximized or not
		/// </summary>
		public override bool Maximized
		{
			set
			{
				if (base.Maximized != value)
				{
					base.Maximized = value;
					// Browse image times are cleared whenever the maximized state actually
					// changes.
					_controllerManager.BrowseController.ClearBrowseImageTimes();

					// On maximize the rotation is pinned to the first camera; on restore the list
					// is rebuilt and the index reset to -1, so the next tick starts again from the
					// first camera.
					if (value == true)
					{
						//only maximize first item in list now (all should really be shown)
						if (_cameraIdList.Count > 0)
						{
							_cameraIdListIndex = 0;
							((CarrouselViewItem)_viewItem).CameraId = _cameraIdList[_cameraIdListIndex];
						}
					}
					else
					{
						BuildCameraList();
					}

					ImageViewerUpdateState();
				}
			}
		}

		/// <summary>
		/// Sets whether the component should be idle
		/// </summary>
		public override bool Hidden
		{
			set
			{
				// Only real changes are handled, so repeated settings of the same value do not
				// rebuild the list or restart live.
				if (_hidden != value)
				{
					base.Hidden = value;

					if(_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live)
					{
						if (_hidden)
						{
							// While hidden the list is rebuilt, so the next tick after becoming
							// visible restarts from the first camera.
							BuildCameraList();
							ImageViewerLiveStop();
						}
						else if (_cameraDevice != null && _cameraDevice.CameraAccess.Live)
						{
							ImageViewerLiveStart();
						}
					}
				}
			}
		}

		//events
		void _intervalImageTimer_Tick(object sender, EventArgs e)
		{
			//next camera from list
			ShowNextCarruoselCamera();
		}

		void CarrouselContentHolder_ClickEvent(object sender, EventArgs e)
		{
			//trigger global event registerd
			FireClickEvent();
		}

		void CarrouselContentHolder_DoubleClickEvent(object sender, EventArgs e)
		{
			//trigger global event registerd
			FireDoubleClickEvent();
		}

		private void CarrouselContentHolder_RightClickEvent(object sender, EventArgs e)
		{
			// Displays the Context Menu for the Image Viewer.
			Point position = ((CarrouselContentHolderForm)_uiComponentForm).PointToClient(Control.MousePosition);
			ShowContextMenu(position);
		}

		//activeX events

		private void ImageViewerActiveX_onClick(object sender, EventArgs e)
		{
			CarrouselContentHolder_ClickEvent(sender, e);
		}

		private void ImageViewerActiveX_onDoubleClick(object sender, EventArgs e)
		{
			CarrouselContentHolder_DoubleClickEvent(sender, e);
		}

		private void _imageViewerActiveX_onRightClick(object sender, EventArgs e)
		{
			CarrouselContentHolder_RightClickEvent(sender, e);
		}

		/// <summary>
		/// Handles event receiving, when parent form is closing.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event argument.</param>
		private void ParentForm_Closing(Object sender, CancelEventArgs e)
		{
			ImageViewerClose();
		}

		/// <summary>
		/// Handles event receiving, when a response is received by the client component (during attempt to logon etc.)
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event argument.</param>
		private void ImageViewerActiveX_onConnectResponseReceived(object sender, _DImageViewerEvents_onConnectResponseReceivedEvent e)
		{
			// A zero value means the connection was refused, so no mode-specific start or state
			// update is done.
			if (e.bConnectionGranted == 0)
			{
				return;
			}

			switch (_controllerManager.ApplicationController.ApplicationMode)
			{
				case ApplicationController.ApplicationModeType.Live:
					StartLive();
					break;
				case ApplicationController.ApplicationModeType.Browse:
					StartBrowse();
					break;
				case ApplicationController.ApplicationModeType.Setup:
					StartSetup();
					break;
			}
			ImageViewerUpdateState();
		}

		/// <summary>
		/// Handler for event, that indicates that application mode is about to change.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event argument.</param>
		private void ApplicationController_ApplicationModeChangingEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
		{
			// Live is only stopped when leaving live mode; switching between browse and setup has
			// nothing live to stop.
			if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live &&
				e.ApplicationMode != ApplicationController.ApplicationModeType.Live)
			{
				ImageViewerLiveStop();
			}
		}

		/// <summary>
		/// Handler for event, that indicates that application mode has been changed.
		/// </summary>
		/// <param name="sender">Sender of the event.</param>
		/// <param name="e">Event argument.</param>
		private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
		{
			// Only live mode rotates cameras; other modes stop the timer and clear the camera so
			// the tile shows the "only active in live mode" message.
			switch (e.ApplicationMode)
			{
				case ApplicationController.ApplicationModeType.Live:
					// The timer is started before the current camera is shown, so the first
					// rotation comes one full interval after that camera appears.
					_intervalImageTimer.Start();
					ShowCurrentCarruoselCamera();

					StartLive();
					break;
				case ApplicationController.ApplicationModeType.Browse:
					_intervalImageTimer.Stop();
					ShowNoCarruoselCamera();

					StartBrowse();
					break;
				case ApplicationController.ApplicationModeType.Setup:
					_intervalImageTimer.Stop();
					ShowNoCarruoselCamera();

					StartSetup();
					break;
			}
			ImageViewerUpdateState();
		}

		private void ServerCommandController_LoginTokenChangedEvent(object sender, EventArgs e)
		{
			//We'll get a notification everytime the login token is chnaged - if we already have a camera,
			//tell the Image Viewer about this new token (and URLs).
			if (_cameraDevice != null)
			{
				ImageViewerSetCameraConfiguration(_cameraDevice);
			}
		}

		private void _imageViewerActiveX_onImageReceived(object sender, _DImageViewerEvents_onImageReceivedEvent e)
		{
			// Turning the image-received event off after the first image means this handler runs
			// at most once per viewer instance; a new viewer from ImageViewerInitialize does not
			// re-enable it here.
			_imageViewerActiveX.SetOnImageReceivedEventStatus(0);
		}

		private void viewItem_PropertyChangedEvent(object sender, EventArgs e)
		{
			BuildCameraList();

			_intervalImageTimer.Interval = ((CarrouselViewItem)_viewItem).Interval * 1000; //convert seconds to milliseconds	
			ImageViewerUpdateState();
		}

		private void viewItem_CameraIdChangedEvent(object sender, EventArgs e)
		{
			// The old viewer is closed before the new camera is looked up, so each camera gets a
			// newly created and initialized viewer in Connect.
			ImageViewerClose();

			// Setting the view item's camera id raises this handler, which tears down the old
			// viewer and connects a fresh one; this is how every rotation step actually switches
			// camera.
			_cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(((CarrouselViewItem)_viewItem).CameraId);
			if (_cameraDevice != null)
			{
				_lastKnownCameraDisplayName = _cameraDevice.Name;
			}
			else
			{
				// Cleared so a later message does not name the previous camera when the new id
				// cannot be resolved.
				_lastKnownCameraDisplayName = "";
			}
			Connect();
		}

		private void ContextMenuCopyToClipboard_Click(object sender, EventArgs e)
		{
			//Instruct the Image Viewer to copy current image to clipboard in BMP format.
			if (null != _imageViewerActiveX)
			{
				object bitmapPointer = null;
				long bitmapPointerSizeInBytes = 0;
				short width = 0;
				short height = 0;
				short stride = 0;

				// The two leading shorts select the output form and aspect handling; width, height
				// and stride come back by reference and describe the buffer returned in
				// bitmapPointer.
				short sResult = _imageViewerActiveX.GetCurrentDisplayedImageAsBitmap2((short)2,(short)1/*maintain aspectratio*/,
					ref bitmapPointer,
					ref bitmapPointerSizeInBytes,
					ref width,
					ref height,
					ref stride);
				// A zero result means the viewer could not produce a bitmap, so the buffer and
				// sizes must not be used.
				if (sResult != 0)
				{
					// Pinning keeps the garbage collector from moving the returned pixel buffer
					// while GDI+ reads it through a raw address.
					System.Runtime.InteropServices.GCHandle pinnedMemoryForByteArray = System.Runtime.InteropServices.GCHandle.Alloc(bitmapPointer, System.Runtime.InteropServices.GCHandleType.Pinned);
					// The bitmap wraps the pinned buffer without copying it, so the handle must
					// stay pinned until Clipboard.SetImage has taken its own copy; freeing first
					// would leave the bitmap pointing at movable memory.
					Bitmap bitmap = new Bitmap(width, height, stride, System.Drawing.Imaging.PixelFormat.Format24bppRgb, pinnedMemoryForByteArray.AddrOfPinnedObject());
					Clipboard.SetImage(bitmap);
					pinnedMemoryForByteArray.Free();
				}
				else
				{
					MessageBox.Show(_uiComponentForm.StringResourceManager.GetString("FailedToCopyImageFromActiveXText"),
													_uiComponentForm.StringResourceManager.GetString("FailedToCopyImageFromActiveXHeadline"),
													   MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		public override void Init()
		{
			((ContainerControl)_uiComponentForm).ParentForm.Closing += new CancelEventHandler(ParentForm_Closing);

			// Runs before any camera is shown, so outside live mode, or with no usable cameras,
			// the tile starts with an explanatory message instead of a blank viewer.
			UpdateInfoTextIfNessesary();

			//we start if in live mode from the start
			if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live)
			{
				// Shows the first camera at once instead of waiting one interval for the first
				// tick.
				ShowNextCarruoselCamera();
				_intervalImageTimer.Start();
			}

		}

		/// <summary>
		/// Closes/cleans up the view item.
		/// </summary>
		public override void Close()
		{
			// The parent form may already be gone when the tile is closed, so the handler is only
			// detached when it exists.
			if (((ContainerControl)_uiComponentForm).ParentForm != null)
				((ContainerControl)_uiComponentForm).ParentForm.Closing -= new CancelEventHandler(ParentForm_Closing);

			RemoveApplicationEventListeners();

			//shut down
			ImageViewerDisconnect();
			// Disconnect precedes close so the viewer drops its server connection before it is
			// disposed.
			ImageViewerClose();

			//clean up
			_intervalImageTimer.Dispose();
		}
		/// <summary>
		/// Updates the view item with a message that informs about problems.
		/// Should be called at appropriate times (when there's a possibility 
		/// that it no longer can display the images from a camera).
		/// </summary>
		private void UpdateInfoTextIfNessesary()
		{
			string infoText = String.Empty;

			//Check for Live Permissions on camera.
			if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Live)
			{
				if (_cameraDevice == null)
				{
					// No resolved camera with an empty list means no selection resolved at all;
					// with a non-empty list the chosen camera is unavailable.
					if (_cameraIdList.Count == 0)
					{
						infoText = _uiComponentForm.StringResourceManager.GetString("NoCarrouselCameras");
					}
					else
					{
						infoText = _uiComponentForm.StringResourceManager.GetString("CameraNotAvailable");
					}
				}
				else if (_cameraDevice.CameraAccess.Live == false)
				{
					infoText = String.Format(_uiComponentForm.StringResourceManager.GetString("LiveNotAllowed"), _lastKnownCameraDisplayName);
				}
			}
			else
			{
				infoText = _uiComponentForm.StringResourceManager.GetString("CarrouselOnlyActiveInLiveMode");
			}

			// An empty text means nothing is wrong; the viewer visibility is then left as it is.
			if (infoText != String.Empty)
			{
				((CarrouselContentHolderForm)_uiComponentForm).ShowImageViewer = false;
				((CarrouselContentHolderForm)_uiComponentForm).InfoText = infoText;
			}
		}

		private void ShowNoCarruoselCamera()
		{
			//disconnect from current camera, clear cameraid in viewitem
			if (_controllerManager.ApplicationController.SystemInformation != null)
				ImageViewerDisconnect();

			((CarrouselViewItem)_viewItem).CameraId = Guid.Empty;
		}

		private void ShowCurrentCarruoselCamera()
		{
			//show current camera in the list
			if (_cameraIdList.Count > 0)
			{
				// The list may have been rebuilt or shortened since the index was set, and a
				// rebuild leaves it at -1, so out-of-range values restart at the first camera.
				if (_cameraIdListIndex < 0 || _cameraIdListIndex >= _cameraIdList.Count)
				{
					_cameraIdListIndex = 0; //restart as the list was chnanged
				}

				((CarrouselViewItem)_viewItem).CameraId = _cameraIdList[_cameraIdListIndex];
			}
			else
			{
				ShowNoCarruoselCamera();
			}
		}

		private void ShowNextCarruoselCamera()
		{
			// Without system information there is no server configuration to look cameras up in,
			// so the rotation is skipped for this tick.
			if (_controllerManager.ApplicationController.SystemInformation == null)
				return;

			//disconnect from current camera
			ImageViewerDisconnect();

			//show new camera from list, if we have one (if we don't, we just keep the last camera until the user selects another or the view is closed)
			if (_cameraIdList.Count > 0)
			{
				//load next camera in list
				_cameraIdListIndex++;
				// Wraps the index, so with three cameras the sequence is 0, 1, 2, 0, and a list
				// that shrank since the last tick restarts at the first camera.
				if (_cameraIdListIndex >= _cameraIdList.Count)
				{
					_cameraIdListIndex = 0; //restart from the first in our list
				}

				//tell the viewtiem to swap active camera
				((CarrouselViewItem)_viewItem).CameraId = _cameraIdList[_cameraIdListIndex];
			}
		}

		/// <summary>
		/// Builds list of all cameras in active view
		/// </summary>
		private void BuildCameraList()
		{
			// The list is rebuilt from scratch each time, so cameras removed from the selections
			// or no longer known to the server drop out on the next rebuild.
			_cameraIdList.Clear();
			Hashtable cameraIdAndString = ((CarrouselViewItem)_viewItem).Selections;
			if (cameraIdAndString != null && cameraIdAndString.Count > 0)
			{
				List<Camera> cameraList = new List<Camera>();

				foreach (Guid cameraId in cameraIdAndString.Keys)
				{
					// Cameras the server configuration does not return are skipped, so the list
					// can be shorter than the selections; if none resolve, the list stays empty.
					Camera camera = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
					if (camera != null)
					{
						cameraList.Add(camera);
					}
				}

				// SOrt by name
				cameraList.Sort(CompareCamerasByName);

				foreach (Camera camera in cameraList)
				{
					_cameraIdList.Add(camera.DeviceId);
				}
			}

			// Starting at -1 lets ShowNextCarruoselCamera increment to 0 and show the first
			// camera; ShowCurrentCarruoselCamera also treats -1 as out of range and resets to 0.
			_cameraIdListIndex = -1; //so next call will set to 0
		}

		private static int CompareCamerasByName(Camera x, Camera y)
		{
			// Logical comparison orders embedded numbers by value, so "Cam 2" sorts before "Cam
			// 10".
			return StringLogicalComparer.Compare(x.Name, y.Name);
		}
		#region Application event listeners

		/// <summary>
		/// Sets up application event listeners, so that we are notified, when the carrousel changes.
		/// </summary>
		private void SetUpApplicationEventListeners()
		{
			_viewItem.PropertyChangedEvent += new EventHandler(viewItem_PropertyChangedEvent);
			((CarrouselViewItem)_viewItem).CameraIdChangedEvent += new EventHandler(viewItem_CameraIdChangedEvent);

			_controllerManager.ApplicationController.ApplicationModeChangedEvent +=
				new ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
			_controllerManager.ApplicationController.ApplicationModeChangingEvent +=
				new ApplicationController.ApplicationModeChangingEventHandler(ApplicationController_ApplicationModeChangingEvent);

			_controllerManager.ServerCommandController.LoginTokenChangedEvent += new EventHandler<EventArgs>(ServerCommandController_LoginTokenChangedEvent);
		}

		/// <summary>
		/// Removes application event listeners previously set up in SetupApplicationEventListeners.
		/// </summary>
		private void RemoveApplicationEventListeners()
		{
			_viewItem.PropertyChangedEvent -= new EventHandler(viewItem_PropertyChangedEvent);
			((CarrouselViewItem)_viewItem).CameraIdChangedEvent -= new EventHandler(viewItem_CameraIdChangedEvent);


			_controllerManager.ApplicationController.ApplicationModeChangedEvent -=
				new ApplicationController.ApplicationModeChangedEventHandler(ApplicationController_ApplicationModeChangedEvent);
			_controllerManager.ApplicationController.ApplicationModeChangingEvent -=
				new ApplicationController.ApplicationModeChangingEventHandler(ApplicationController_ApplicationModeChangingEvent);

			_controllerManager.ServerCommandController.LoginTokenChangedEvent -= new EventHandler<EventArgs>(ServerCommandController_LoginTokenChangedEvent);
		}

		#endregion

		#region Support methods

		/// <summary>
		/// Shows the context menu for the image viewer.
		/// </summary>
		/// <param name="position">Point where to display the context menu.</param>
		private void ShowContextMenu(Point position)
		{
			ContextMenu contextMenu = new ContextMenu();
			MenuItem menuItem = null;

			_uiComponentForm.Focus();

			//Returning here to avoid ending up with an empty contextmenu.
			if (this._controllerManager.ApplicationController.SystemInformation == null)
				return;

			if (this._controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Setup)
				return;

			if (this._imageViewerActiveX == null)
				return;

			menuItem = new MenuItem();
			menuItem.Text = _uiComponentForm.StringResourceManager.GetString("ContextMenuCopyItemText");
			// "0" refers to the copy image, the only image added to the shared list in the static
			// constructor.
			_staticContextMenuImageHandler.SetMenuImage(menuItem, "0");
			contextMenu.MenuItems.Add(menuItem);
			menuItem.Click += new EventHandler(ContextMenuCopyToClipboard_Click);
			menuItem.Enabled = true;

			//Show the context menu.
			contextMenu.Show(_uiComponentForm, position);
		}

		/// <summary>
		/// Call this method to tell the local client component (Image Viewer) that a new camera is to be viewed.
		/// </summary>
		protected void Connect()
		{
			if (_cameraDevice != null)
			{
				((CarrouselContentHolderForm)_uiComponentForm).ShowImageViewer = true;
				ImageViewerInitialize();
				ImageViewerConnect(_cameraDevice);
				ImageViewerUpdateState();
			}
			else
			{
				UpdateInfoTextIfNessesary();
			}
		}


		/// <summary>
		/// Call this method to tell the local client component (Image Viewer) to start live.
		/// </summary>
		protected void StartLive()
		{
			if (_cameraDevice != null)
			{
				if (_cameraDevice.CameraAccess.Live == true)
				{
					((CarrouselContentHolderForm)_uiComponentForm).ShowImageViewer = true;
					if (_imageViewerActiveX != null)
					{
						_imageViewerActiveX.SetShowImageHeaderStatus(1, 1, 1, 1);
						_imageViewerActiveX.SetShowNewImageSignalStatus(1);
					}
					if (!_hidden)
						ImageViewerLiveStart();
				}
				else
				{
					UpdateInfoTextIfNessesary();
				}
			}
			else
			{
				UpdateInfoTextIfNessesary();
			}
		}

		/// <summary>
		/// Call this method to tell the local client component (Image Viewer) to start browse.
		/// </summary>
		protected void StartBrowse()
		{
			UpdateInfoTextIfNessesary();
		}


		/// <summary>
		/// Call this method to tell the local client component (Image Viewer) to start setup.
		/// </summary>
		protected void StartSetup()
		{
			UpdateInfoTextIfNessesary();
		}


		/// <summary>
		/// Call this method to initialize the Image Viewer
		/// </summary>
		protected void ImageViewerInitialize()
		{

			// The control is reused if it exists, but Close always sets it to null, so in practice
			// each connect creates a new one.
			if (_imageViewerActiveX == null)
				_imageViewerActiveX = new AxImageViewer();

			((CarrouselContentHolderForm)_uiComponentForm).SetImageViewerControl(_imageViewerActiveX);

			_imageViewerActiveX.Init();

			//localize statusbar - with optional texts for different languages
			ImageViewerLocalizer.Localize((AxHost)_imageViewerActiveX);

			_imageViewerActiveX.SetOnClickEventStatus(1);
			_imageViewerActiveX.SetOnDoubleClickEventStatus(1);
			_imageViewerActiveX.SetOnRightClickEventStatus(1);
			_imageViewerActiveX.SetOnConnectResponseReceivedEventStatus(1);
			// Mouse-driven PTZ, scroll, middle click, grid and recorded-image events are switched
			// off; the tile only passes on clicks, right clicks and connect responses.
			_imageViewerActiveX.SetSendMouseControlledPtzCommandsToServerStatus(0);
			_imageViewerActiveX.SetOnMouseControlledPtzEventStatus(0);
			_imageViewerActiveX.SetOnScrollWheelEventStatus(0);
			_imageViewerActiveX.SetOnMiddleButtonClickEventStatus(0);
			_imageViewerActiveX.SetOnRecordedImageDisplayedEventStatus(0);
			_imageViewerActiveX.SetOnGridMaskChangedEventStatus(0);
			_imageViewerActiveX.SetShowGridLinesStatus(0);
			_imageViewerActiveX.SetAllowMouseControlledGridMaskSelectionStatus(0);

			ImageViewerUpdateState();

			// Handlers are attached after the event status calls and removed in ImageViewerClose
			// before disposal, so a disposed viewer never calls back into this holder.
			_imageViewerActiveX.onClick += new EventHandler(ImageViewerActiveX_onClick);
			_imageViewerActiveX.onDoubleClick += new EventHandler(ImageViewerActiveX_onDoubleClick);
			_imageViewerActiveX.onRightClick += new EventHandler(_imageViewerActiveX_onRightClick);
			_imageViewerActiveX.onConnectResponseReceived += new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewerActiveX_onConnectResponseReceived);
			_imageViewerActiveX.onImageReceived += new _DImageViewerEvents_onImageReceivedEventHandler(_imageViewerActiveX_onImageReceived);
		}


		/// <summary>
		/// Call this method to close the Image Viewer
		/// </summary>
		protected void ImageViewerClose()
		{
			if (_imageViewerActiveX == null)
				return;

			_imageViewerActiveX.onClick -= new EventHandler(ImageViewerActiveX_onClick);
			_imageViewerActiveX.onDoubleClick -= new EventHandler(ImageViewerActiveX_onDoubleClick);
			_imageViewerActiveX.onRightClick -= new EventHandler(_imageViewerActiveX_onRightClick);
			_imageViewerActiveX.onConnectResponseReceived -= new _DImageViewerEvents_onConnectResponseReceivedEventHandler(ImageViewerActiveX_onConnectResponseReceived);
			_imageViewerActiveX.onImageReceived -= new _DImageViewerEvents_onImageReceivedEventHandler(_imageViewerActiveX_onImageReceived);

			_imageViewerActiveX.Close();
			_imageViewerActiveX.Dispose();

			_imageViewerActiveX = null;
		}


		/// <summary>
		/// Connects to the specified camera
		/// </summary>
		protected void ImageViewerConnect(Camera device)
		{
			if (_imageViewerActiveX == null)
				return;

			XmlDocument cameraConfigurationXml = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(device, _controllerManager.ServerCommandController.LoginToken);
			_imageViewerActiveX.ConnectUsingCameraConfigurationXml(_controllerManager.ApplicationController.SystemInformation.LoginSettings.UserName,
																_controllerManager.ApplicationController.SystemInformation.LoginSettings.Password,
																cameraConfigurationXml.OuterXml);
		}

		/// <summary>
		/// Sets the camera configuration. After this method has been called, we should be 
		/// able to start the Image viewer on the new camera by calling ImageViewerLiveStart().
		/// </summary>
		/// <param name="device">The device.</param>
		protected void ImageViewerSetCameraConfiguration(Camera device)
		{
			if (_imageViewerActiveX == null)
				return;

			XmlDocument cameraConfigurationXml = _controllerManager.ApplicationController.SystemInformation.BuildCameraConfigurationXml(device, _controllerManager.ServerCommandController.LoginToken);
			_imageViewerActiveX.SetCameraConfigurationXml(cameraConfigurationXml.OuterXml);
		}

		/// <summary>
		/// Disconnects from connected camera/device
		/// </summary>
		protected void ImageViewerDisconnect()
		{
			if (_imageViewerActiveX == null)
				return;

			try
			{
				_imageViewerActiveX.Disconnect();
			}
			catch (Exception)
			{
				//first time called this one crashes as the camera information sent is not valid - but no more times
			}
		}

		/// <summary>
		/// Call this method to start live on the Image Viewer
		/// </summary>
		protected void ImageViewerLiveStart()
		{
			if (_imageViewerActiveX == null)
				return;

			_imageViewerActiveX.LiveStart();
		}


		/// <summary>
		/// Call this method to stop live on the Image Viewer
		/// </summary>
		protected void ImageViewerLiveStop()
		{
			if (_imageViewerActiveX == null)
				return;

			_imageViewerActiveX.LiveStop();
		}

		/// <summary>
		/// Call this method to update the Image Viewer image with an overlay
		/// </summary>
		void ImageViewerSetImageOverlay(int width, int height, string overlayMask)
		{
			if (_imageViewerActiveX == null)
				return;

			_imageViewerActiveX.SetImageOverlay((short)width, (short)height, overlayMask, 1);
			_imageViewerActiveX.SetShowImageOverlayStatus(1);
		}

		/// <summary>
		/// Call this method to hide the Image Viewer image overlay
		/// </summary>
		void ImageViewerHideImageOverlay()
		{
			if (_imageViewerActiveX == null)
				return;

			_imageViewerActiveX.SetShowImageOverlayStatus(1);
		}

		/// <summary>
		/// Updates the state of the image viewer activeX based on application settings.
		/// </summary>
		protected void ImageViewerUpdateState()
		{
			if (_imageViewerActiveX == null)
				return;

			//Select
			if (_selected)
			{
				_imageViewerActiveX.SetSelectedStatus(1);
			}
			else
			{
				_imageViewerActiveX.SetSelectedStatus(0);
			}

			//Maintain image AspectRatio
			if (((CarrouselViewItem)_viewItem).MainTainImageAspectRatio)
			{
				_imageViewerActiveX.SetMaintainImageAspectRatioStatus(1);
			}
			else
			{
				_imageViewerActiveX.SetMaintainImageAspectRatioStatus(0);
			}

			//Show Grid
			if (_selected && _controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.Browse && _controllerManager.SmartSearchController.ShowGrid)
			{
				_imageViewerActiveX.SetShowGridStatus(1);
			}
			else
			{
				_imageViewerActiveX.SetShowGridStatus(0);
			}

			// Region mask mouse selection status
			if (_controllerManager.SmartSearchController.ExcludeRegionsSelectState == SmartSearchController.ExcludeRegionsSelectStateType.Select)
			{
				_imageViewerActiveX.SetMouseControlledGridMaskSelectionSelectStatus(1);
			}
			else
			{
				_imageViewerActiveX.SetMouseControlledGridMaskSelectionSelectStatus(0);
			}

			//Adjust Imagequality if maximized.
			if (_maximized)
			{
				// A maximized tile always asks for quality 100, ignoring the view item's quality
				// setting.
				_imageViewerActiveX.SetImageQuality(100);
			}
			else
			{
				int imageQuality = ((CarrouselViewItem)_viewItem).ImageQuality;
				_imageViewerActiveX.SetImageQuality(imageQuality);
			}

			{
				//Set Framerate
				string[] frameRate = { "full", "medium", "low" };
				const string motionOnly = "no";
				// FrameRate indexes the array, so 0 is "full", 1 "medium" and 2 "low"; any other
				// value throws IndexOutOfRangeException.
				string labelValue = "framerate=\"" + frameRate[((CarrouselViewItem)_viewItem).FrameRate] + "\" motiononly=\"" + motionOnly + "\"";
				_imageViewerActiveX.SetVideoStreamAttributes(labelValue);
			}
		}


		#endregion

	}
}
