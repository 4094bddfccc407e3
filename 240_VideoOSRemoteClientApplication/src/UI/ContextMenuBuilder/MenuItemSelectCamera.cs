/*
 * Builds the context-menu entries that let the user temporarily swap the camera shown in one
 * camera view item. BuildSelectCameraMenuItems has to run first, because it stores the window and
 * controller managers that the click and submenu handlers use later. The menu lists the default
 * camera first, then one entry per top-level camera group that has a camera somewhere beneath it,
 * sorted by name. A group's submenu is filled only when it is first opened: sorted subgroups with
 * a themed site or group icon, then sorted cameras. Clicking a camera asks the grid that contains
 * the view item to replace it temporarily.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.ContextMenuBuilder.resources;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.ContextMenuBuilder {
	/// <summary>
	/// Each instance serves the one view item given to its constructor, and every menu item it
	/// creates routes its events back to this instance.
	/// </summary>
	public class MenuItemSelectCamera {
		[NotNull]
		private readonly CameraViewItem _cameraViewItem;

		/// <summary>
		/// Set only by BuildSelectCameraMenuItems; the submenu handler reads the theme through it,
		/// so it must have been assigned before any submenu opens.
		/// </summary>
		[NotNull] private IControllerManager _controllerManager;

		/// <summary>
		/// Also assigned in BuildSelectCameraMenuItems; the click handler uses it to find the
		/// workroom that is currently selected.
		/// </summary>
		[NotNull] private IWindowManager _windowManager;

		/// <summary>
		/// The four icons are static, so they are loaded once from embedded resources and shared; a
		/// light or dark variant is picked per theme each time a subgroup entry is built.
		/// </summary>
		private static readonly ImageSource _darkGroupIcon = (ImageSource) new ImageSourceConverter().ConvertFrom(Assembly
				.GetExecutingAssembly()
				.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name +
				                           ".Data.ContentHolderToolbar.resources.icn16x16_dark_group.png"))!;

		private static readonly ImageSource _lightGroupIcon = (ImageSource) new ImageSourceConverter().ConvertFrom(Assembly
				.GetExecutingAssembly()
				.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name +
				                           ".Data.ContentHolderToolbar.resources.icn16x16_light_group.png"))!;

		private static readonly ImageSource _darkSiteIcon = (ImageSource) new ImageSourceConverter().ConvertFrom(Assembly
				.GetExecutingAssembly()
				.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name +
				                           ".Data.ContentHolderToolbar.resources.icn16x16_dark_serversite.png"))!;

		private static readonly ImageSource _lightSiteIcon = (ImageSource) new ImageSourceConverter().ConvertFrom(Assembly
				.GetExecutingAssembly()
				.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name +
				                           ".Data.ContentHolderToolbar.resources.icn16x16_light_serversite.png"))!;

		public MenuItemSelectCamera(CameraViewItem cameraViewItem) {
			_cameraViewItem = cameraViewItem;
		}

		/// <summary>
		///     Creates a menu item for each camera currently in the CameraGroups list.
		/// </summary>
		/// <param name="windowManager"> </param>
		/// <returns> Menu items. </returns>
		public IList<MenuItem> BuildSelectCameraMenuItems([NotNull] IWindowManager windowManager) {
			windowManager.NullCheck();

			// Storing these here means a later call with another window manager also changes which
			// manager earlier menu items from this instance use.
			_windowManager = windowManager;
			_controllerManager = _windowManager.ControllerManager;

			IList<MenuItem> cameraMenuItems = new List<MenuItem>();

			// First, add a menu item for the default camera.
			Camera defaultCamera =
				_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(_cameraViewItem.DefaultCameraId);

			// If the default camera id doesn't resolve in the server configuration, no default
			// entry is added and the list starts with groups.
			if (defaultCamera != null) {
				MenuItem defaultCameraItem = CreateCameraMenuItem(defaultCamera);
				// The camera's display header is wrapped in a localized format string that marks
				// it as the default.
				defaultCameraItem.Header = string.Format(CultureInfo.CurrentCulture,
					Strings.ContextMenuSelectCameraDefaultCameraItemText, defaultCameraItem.Header);
				cameraMenuItems.Add(defaultCameraItem);
			}

			List<IComparableTreeItemTag> sortedCameraGroups = new List<IComparableTreeItemTag>();
			foreach (CameraGroup cameraGroup in _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.CameraGroups) {
				sortedCameraGroups.Add(new DefaultComparableTreeItemTag(cameraGroup, cameraGroup.Name));
			}

			// The sort order comes from the tag comparison on the name passed in, not from the
			// order of the server configuration.
			sortedCameraGroups.Sort();

			foreach (IComparableTreeItemTag cameraGroup in sortedCameraGroups) {
				// A group whose whole subtree holds no cameras is left out, so the user never
				// opens a menu that is empty.
				if (GroupMenuItemContainsCamera((CameraGroup) cameraGroup.Tag)) {
					cameraMenuItems.Add(CreateCameraGroupMenuItem((CameraGroup) cameraGroup.Tag));
				}
			}

			return cameraMenuItems;
		}

		private void cameraMenuItem_Click(object sender, RoutedEventArgs e) {
			MenuItem menuItem = (MenuItem) sender;
			Camera camera = (Camera) menuItem.Tag;
			// The click is ignored if the view item has no content holder in the selected workroom
			// or that holder has no grid.
			ContentHolderBase contentHolder = _cameraViewItem.GetContentHolder(_windowManager.WorkroomController.SelectedWorkroom);

			if (contentHolder == null) {
				return;
			}

			Content.Grid.ContentGrid viewItemManager = contentHolder.ContainingGrid;

			if (viewItemManager == null) {
				return;
			}

			Guid liveStreamId;
			// The default live stream is kept only when the selected camera is the default camera;
			// otherwise an empty Guid is passed as the stream id.
			if (camera.DeviceId == _cameraViewItem.DefaultCameraId) {
				liveStreamId = _cameraViewItem.DefaultLiveStreamId;
			} else {
				liveStreamId = Guid.Empty;
			}

			// For a camera other than the default, Guid.Empty is passed, so no particular live
			// stream is requested.
			viewItemManager.ReplaceCameraViewItemTemporarily(_cameraViewItem, camera.DeviceId, liveStreamId);
		}

		private void groupMenuItem_SubmenuOpened(object sender, RoutedEventArgs e) {
			MenuItem menuItem = (MenuItem) sender;

			// Clearing removes the placeholder added by CreateCameraGroupMenuItem, and
			// unsubscribing means the submenu is built only once, so a second opening keeps the
			// items built the first time.
			menuItem.Items.Clear();
			menuItem.SubmenuOpened -= groupMenuItem_SubmenuOpened;

			CameraGroup group = (CameraGroup) menuItem.Tag;

			List<IComparableTreeItemTag> sortedGroups = new List<IComparableTreeItemTag>();

			foreach (CameraGroup subGroup in group.CameraGroups) {
				sortedGroups.Add(new DefaultComparableTreeItemTag(subGroup, subGroup.Name));
			}

			sortedGroups.Sort();

			foreach (IComparableTreeItemTag subGroup in sortedGroups) {
				CameraGroup subGroupObject = (CameraGroup) subGroup.Tag;

				if (GroupMenuItemContainsCamera(subGroupObject)) {
					MenuItem subMenuItem = CreateCameraGroupMenuItem(subGroupObject);
					Image groupIcon = new Image {Width = 16, Height = 16 };
					// Groups flagged as management servers get the site icon and all others the
					// group icon, in the variant that matches the current theme.
					if (subGroupObject.IsManagementServer) {
						groupIcon.Source = _controllerManager.ThemeController!.Theme == ThemeType.Light ? _lightSiteIcon : _darkSiteIcon;
					} else {
						groupIcon.Source = _controllerManager.ThemeController!.Theme == ThemeType.Light ? _lightGroupIcon : _darkGroupIcon;
					}

					subMenuItem.Icon = groupIcon;
					menuItem.Items.Add(subMenuItem);
				}
			}

			List<IComparableTreeItemTag> sortedCameras = new List<IComparableTreeItemTag>();

			foreach (Camera camera in @group.Cameras) {
				// Cameras are sorted by name together with shortcut, and they always come after
				// the subgroups in the submenu.
				sortedCameras.Add(new DefaultComparableTreeItemTag(camera, ((Device) camera).Name, ((Device) camera).Shortcut));
			}

			sortedCameras.Sort();

			foreach (IComparableTreeItemTag camera in sortedCameras) {
				menuItem.Items.Add(CreateCameraMenuItem((Camera) camera.Tag));
			}
		}

		private MenuItem CreateCameraGroupMenuItem(CameraGroup group) {
			MenuItem ret = MenuItemSendCameraToView.CreateMenuItem();

			ret.Header = group.Name;
			ret.Tag = group;

			// The placeholder makes WPF treat the item as expandable and raise SubmenuOpened; a
			// group with no subgroups and no cameras gets neither a placeholder nor a handler.
			if (group.CameraGroups.Count > 0 || group.Cameras.Count > 0) {
				// Add an empty menu item so user can hover over this menu item and expand the menu
				// (We don't want to expand all menu items at startup because it's too much work)
				ret.Items.Add(MenuItemSendCameraToView.CreateMenuItem());
				ret.SubmenuOpened += groupMenuItem_SubmenuOpened;
			}

			return ret;
		}

		private MenuItem CreateCameraMenuItem(Camera cameraDevice) {
			string shortcut;
			

			// With no shortcut, the header is the bare name; otherwise name and shortcut are
			// combined by BuildDisplayNameWithShortcut.
			if (string.IsNullOrEmpty(((Device) cameraDevice).Shortcut)) {
				shortcut = ((Device) cameraDevice).Name;
			} else {
				shortcut = VideoOS.RemoteClient.Application.Common.Utilities.BuildDisplayNameWithShortcut(((Device) cameraDevice).Name, ((Device) cameraDevice).Shortcut);
			}

			MenuItem cameraMenuItem = MenuItemSendCameraToView.CreateMenuItem();

			cameraMenuItem.Header = shortcut;
			cameraMenuItem.Click += cameraMenuItem_Click;

			// The check mark shows the camera currently displayed (CameraId), which can differ
			// from the default camera after a temporary swap.
			if (_cameraViewItem.CameraId == ((Device) cameraDevice).DeviceId) {
				cameraMenuItem.IsChecked = true;
			}

			// The click handler reads the Camera back from Tag.
			cameraMenuItem.Tag = cameraDevice;

			return cameraMenuItem;
		}

		/// <summary>
		/// A depth-first search that returns true at the first group with any camera; for example,
		/// a group whose only subgroups are themselves empty returns false.
		/// </summary>
		private static bool GroupMenuItemContainsCamera(CameraGroup group) {
			if (group.Cameras.Count != 0) {
				return true;
			}

			foreach (CameraGroup subGroup in group.CameraGroups) {
				if (GroupMenuItemContainsCamera(subGroup)) {
					return true;
				}
			}

			return false;
		}
	}
}
