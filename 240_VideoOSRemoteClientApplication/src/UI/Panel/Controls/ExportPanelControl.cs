/*
 * Runs the export panel: it relays the panel form's button and selection events, keeps the list of
 * export sources in step with the selected view, and opens at most one AVI/JPEG export window and
 * one database export window at a time. Each window gets the form's start and end times, its
 * sources or camera, and the one shared ExportConfigruation. View and view-group changes rebuild
 * the camera subscriptions, then the source list, then the selection, in that order, because the
 * selection search reads the rebuilt list. ExportConfigruation reads the export destination
 * settings from the registry, and its IsValid re-reads them each time the button states are
 * computed.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using CameraViewItem = VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
	/// <summary>
	/// Export panel control.
	/// </summary>
	public class ExportPanelControl : PanelControlBase
	{
		/// <summary>
		/// Non-null only while an AVI/JPEG export window is open; its Closed handler sets it back
		/// to null, and until then a new request just focuses the open window.
		/// </summary>
		private ExportForm _exportAviJpegForm;
		/// <summary>
		/// Non-null only while a database export window is open, cleared by
		/// _exportDatabaseForm_Closed in the same way as the AVI/JPEG window.
		/// </summary>
		private ExportDatabaseForm _exportDatabaseForm;
        /// <summary>
        /// One instance is handed to every export window this control opens, so all of them see the
        /// same registry-backed settings.
        /// </summary>
        ExportConfigruation _config = new ExportConfigruation();

		/// <summary>
		/// Create a new instance of the ExportPanelControl class.
		/// </summary>
		/// <param name="controllerManager">Reference to Controllers.</param>
		public ExportPanelControl (ControllerManager controllerManager)
			: base (controllerManager, new ExportPanelControlForm())
		{
			((ExportPanelControlForm)_uiComponentForm).SetStartTimeEvent += ExportPanelControl_SetStartTimeEvent;
			((ExportPanelControlForm)_uiComponentForm).SetEndTimeEvent += ExportPanelControl_SetEndTimeEvent;
			((ExportPanelControlForm)_uiComponentForm).ExportAviJpegActivatedEvent += ExportPanelControl_ExportAviJpegActivatedEvent;
			((ExportPanelControlForm)_uiComponentForm).ExportDatabaseActivatedEvent += ExportPanelControl_ExportDatabaseActivatedEvent;
			((ExportPanelControlForm)_uiComponentForm).SelectedSourceChangedEvent += ExportPanelControl_SelectedSourceChangedEvent;

            // Changes to the selected view or its group alter which view items can be exported, so
            // they trigger a rebuild of the source list.
            _controllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
            _controllerManager.ApplicationController.ViewGroupModifiedEvent += ApplicationController_ViewGroupModifiedEvent;
            _controllerManager.ApplicationController.SelectedViewItemChangedEvent += ApplicationController_SelectedViewItemChangedEvent;
            _controllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            ((ExportPanelControlForm)_uiComponentForm).StartDateTime = _controllerManager.BrowseController.BrowseTime;
			((ExportPanelControlForm)_uiComponentForm).EndDateTime = _controllerManager.BrowseController.BrowseTime;

			((ExportPanelControlForm)_uiComponentForm).ExportSources = new object[0];
		}

		/// <summary>
		/// Detaches the mode-change and system-information handlers from the application controller
		/// when the object is finalized.
		/// </summary>
		~ExportPanelControl()
		{
			_controllerManager.ApplicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
			_controllerManager.ApplicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
		}

		#region Private methods

		/// <summary>
		/// Button states are recomputed only on entering browse mode; switching to any other mode
		/// leaves them as they are.
		/// </summary>
		private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
		{
			if (e.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
				UpdateExportButtons();
		}

		/// <summary>
		/// Copies the current browse time into the start field as it is, milliseconds included.
		/// </summary>
		void ExportPanelControl_SetStartTimeEvent(object sender, EventArgs e)
		{
			((ExportPanelControlForm)_uiComponentForm).StartDateTime = _controllerManager.BrowseController.BrowseTime;
		}

		/// <summary>
		/// A browse time with a nonzero millisecond part is moved forward by 1000 minus that part,
		/// in TimeConverter's double form; when that form counts milliseconds, 250 ms gets 750
		/// added and the end lands on the next whole second. A time with 0 ms is used unchanged.
		/// </summary>
		void ExportPanelControl_SetEndTimeEvent(object sender, EventArgs e)
		{
			DateTime browseTime = _controllerManager.BrowseController.BrowseTime;
			if (browseTime.Millisecond != 0)
				browseTime = VideoOS.RemoteClient.Application.Common.TimeConverter.FromDouble(VideoOS.RemoteClient.Application.Common.TimeConverter.ToDouble(browseTime) + (1000 - browseTime.Millisecond));
			((ExportPanelControlForm) _uiComponentForm).EndDateTime = browseTime;
		}

		void ExportPanelControl_ExportAviJpegActivatedEvent(object sender, EventArgs e)
		{
			// Only one AVI/JPEG window may exist; a second activation brings the open one to the
			// front and changes nothing else.
			if (_exportAviJpegForm != null)
			{
				_exportAviJpegForm.Focus();
				return;
			}

			// Equal start and end times are rejected along with reversed ones, so the range must
			// be at least one tick long.
			if (((ExportPanelControlForm)_uiComponentForm).StartDateTime >= ((ExportPanelControlForm)_uiComponentForm).EndDateTime)
			{
				System.Windows.Forms.MessageBox.Show(ExportPanelControlResources.ExportErrorStartAfterEnd, ExportPanelControlResources.ExportErrorMessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			TimeSpan duration = ((ExportPanelControlForm) _uiComponentForm).EndDateTime - ((ExportPanelControlForm) _uiComponentForm).StartDateTime;
			// Spans over ten minutes need a Yes before going on, and any other answer aborts. The
			// number put into the warning is half the minutes, truncated: 25 minutes gives 12.
			if (duration.TotalMinutes > 10)
			{
				string message = String.Format(ExportPanelControlResources.ExportLongTimespanWarningText, (int)(duration.TotalMinutes / 2.0));
				if (System.Windows.Forms.MessageBox.Show(message, ExportPanelControlResources.ExportLongTimespanWarningTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) != System.Windows.Forms.DialogResult.Yes)
					return;
			}

			// SelectedSource must be a non-null TaggedItem here. The all-sources entry has a null
			// Tag, so it fails the camera test below, and no window opens for it or for non-camera
			// items.
			TaggedItem selectedSource = (TaggedItem)((ExportPanelControlForm)_uiComponentForm).SelectedSource;

			if (selectedSource.Tag is CameraViewItem)
			{
				CameraViewItem cameraViewItem = (CameraViewItem)((TaggedItem)((ExportPanelControlForm)_uiComponentForm).SelectedSource).Tag;

				// Stays null unless digital zoom is enabled and the camera is actually zoomed in;
				// a rectangle that is zoomed all the way out counts as no zoom.
				DigitalZoomController.DigitalZoomRectangle ddr = null;

				if (_controllerManager.DigitalZoomController.DigitalZoomEnabled)
				{
					ddr = _controllerManager.DigitalZoomController.GetCurrentDigitalZoomRectangle(cameraViewItem);
					if (ddr != null && ddr.ZoomedAllOut)
						ddr = null;
				}

				// If the camera is missing from the server configuration, nothing opens and no
				// message is shown.
				VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
				if (cameraDevice != null)
				{
					// The camera's access rights decide which of the two formats the window
					// allows.
					bool enableAVIExport = cameraDevice.CameraAccess.ExportAvi;
					bool enableJPEGExport = cameraDevice.CameraAccess.ExportJpeg;

					_exportAviJpegForm = new ExportForm();
					// The Closed handler clears _exportAviJpegForm, which lets the next activation
					// open a fresh window.
					_exportAviJpegForm.Closed += _exportAviJpegForm_Closed;
					_exportAviJpegForm.ProductNameText = ControllerManager.OemResourceController.ProductNameString;
					_exportAviJpegForm.CompanyNameText = ControllerManager.OemResourceController.CompanyNameString;
					_exportAviJpegForm.ControllerManager = _controllerManager;
					_exportAviJpegForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
					_exportAviJpegForm.StartDateTime = ((ExportPanelControlForm) _uiComponentForm).StartDateTime;
					_exportAviJpegForm.EndDateTime = ((ExportPanelControlForm) _uiComponentForm).EndDateTime;
					_exportAviJpegForm.CameraDevice = cameraDevice;
					_exportAviJpegForm.DefaultExportPath = "c:\\";
					// The proposed file name comes from the start time, for example
					// yyyyMMdd-HHmmss.avi.
					_exportAviJpegForm.DefaultAviFilename = BuildDefaultAviFilename(((ExportPanelControlForm) _uiComponentForm).StartDateTime);
					_exportAviJpegForm.EnableAviExport = enableAVIExport;
					_exportAviJpegForm.EnableJpegExport = enableJPEGExport;
					_exportAviJpegForm.DigitalZoomRectangle = ddr;
					_exportAviJpegForm.Icon = ControllerManager.OemResourceController.ApplicationIcon;
                    _exportAviJpegForm.Config = _config;
					_exportAviJpegForm.Show();
				}
			}
		}

		/// <summary>
		/// Builds the list of view items for a database export and opens the database export window
		/// with them.
		/// </summary>
		void ExportPanelControl_ExportDatabaseActivatedEvent(object sender, EventArgs e)
		{
			if (_exportDatabaseForm != null)
			{
				_exportDatabaseForm.Focus();
				return;
			}

			// Uses the same range check as the AVI/JPEG export, but there is no warning for long
			// spans here.
			if (((ExportPanelControlForm)_uiComponentForm).StartDateTime >= ((ExportPanelControlForm)_uiComponentForm).EndDateTime)
			{
				System.Windows.Forms.MessageBox.Show(ExportPanelControlResources.ExportErrorStartAfterEnd, ExportPanelControlResources.ExportErrorMessageBoxTitle, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return;
			}

			ArrayList exportSources = new ArrayList();

			TaggedItem selectedSource = (TaggedItem)((ExportPanelControlForm)_uiComponentForm).SelectedSource;
			// A single selected view item is taken as it is, without the per-camera ExportDatabase
			// check that the all-sources branch below applies.
			if (selectedSource.Tag is ViewItemBase)
			{
				exportSources.Add(selectedSource.Tag);
			}
			else
			{
				// All-sources case: each view item in the list is included, except cameras that
				// are missing from the configuration or lack the ExportDatabase right. The header
				// entry has a null Tag, so the ViewItemBase test skips it.
				foreach (TaggedItem taggedItem in ((ExportPanelControlForm)_uiComponentForm).ExportSources)
				{
					if (taggedItem.Tag is ViewItemBase)
					{
						if (taggedItem.Tag is CameraViewItem)
						{
							CameraViewItem cameraViewItem = (CameraViewItem)taggedItem.Tag;
							VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
							if (cameraDevice != null)
							{
								bool exportDB = cameraDevice.CameraAccess.ExportDatabase;
							    if (exportDB)
							    {
							        exportSources.Add(taggedItem.Tag);
							    }
							}
						}
						else
						{
							exportSources.Add(taggedItem.Tag);
						}
					}
				}
			}
            
			// If no source is eligible, no window opens and no message is shown.
			if (exportSources.Count > 0)
			{
				// Copies the untyped list into the typed array that the Sources property takes.
				ViewItemBase[] viewItems = new ViewItemBase[exportSources.Count];
				for (int index = 0; index < exportSources.Count; index++)
					viewItems[index] = (ViewItemBase)(exportSources[index]);

				_exportDatabaseForm = new ExportDatabaseForm();
				_exportDatabaseForm.Closed += _exportDatabaseForm_Closed;
				_exportDatabaseForm.ProductNameText = ControllerManager.OemResourceController.ProductNameString;
				_exportDatabaseForm.CompanyNameText = ControllerManager.OemResourceController.CompanyNameString;
				_exportDatabaseForm.ControllerManager = _controllerManager;
				_exportDatabaseForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
				_exportDatabaseForm.StartDateTime = ((ExportPanelControlForm)_uiComponentForm).StartDateTime;
				_exportDatabaseForm.EndDateTime = ((ExportPanelControlForm)_uiComponentForm).EndDateTime;
				_exportDatabaseForm.Sources = viewItems;
				_exportDatabaseForm.DefaultExportPath = "c:\\";
				_exportDatabaseForm.Icon = ControllerManager.OemResourceController.ApplicationIcon;
                _exportDatabaseForm.Config = _config;
				_exportDatabaseForm.Show();
			}
		}

		/// <summary>
		/// Order matters: the camera subscriptions and the source list must be rebuilt before the
		/// selection step searches ExportSources.
		/// </summary>
		void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
		{
			UpdateCameraViewItemList();
			UpdateSourceItemList();
			SelectSourceItemMatchingSelectedViewItem();
		}

		/// <summary>
		/// A modified view group may have changed the view's items, so the same three-step rebuild
		/// runs.
		/// </summary>
		void ApplicationController_ViewGroupModifiedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.ViewSelection.ViewGroupEventArgs e)
		{
			UpdateCameraViewItemList();
			UpdateSourceItemList();
			SelectSourceItemMatchingSelectedViewItem();
		}

		/// <summary>
		/// The source list is unaffected, so only the highlighted entry is re-matched to the newly
		/// selected view item.
		/// </summary>
		void ApplicationController_SelectedViewItemChangedEvent(object sender, ApplicationController.SelectedViewItemChangedEventArgs e)
		{
			SelectSourceItemMatchingSelectedViewItem();
		}

		/// <summary>
		/// A changed camera id can change the de-duplication and the device names in the list, so
		/// the list is rebuilt and the selection re-matched.
		/// </summary>
		void CameraViewItem_CameraIdChangedEvent(object sender, EventArgs e)
		{
			UpdateSourceItemList();
			SelectSourceItemMatchingSelectedViewItem();
		}

		/// <summary>
		/// Unhooks itself before dropping the reference, so a closed window keeps no handler back
		/// to this control.
		/// </summary>
		void _exportAviJpegForm_Closed(object sender, EventArgs e)
		{
			_exportAviJpegForm.Closed -= _exportAviJpegForm_Closed;
			_exportAviJpegForm = null;
		}

		void _exportDatabaseForm_Closed(object sender, EventArgs e)
		{
			_exportDatabaseForm.Closed -= _exportDatabaseForm_Closed;
			_exportDatabaseForm = null;
		}

		void ExportPanelControl_SelectedSourceChangedEvent(object sender, EventArgs e)
		{
			UpdateExportButtons();
		}

		/// <summary>
		/// When the system information becomes null, any open export windows are closed, and their
		/// Closed handlers then clear the fields.
		/// </summary>
		void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
		{
			if (_controllerManager.ApplicationController.SystemInformation == null)
			{
				if (_exportAviJpegForm != null)
					_exportAviJpegForm.Close();
				if (_exportDatabaseForm != null)
					_exportDatabaseForm.Close();
			}
		}

		#endregion Private methods

		#region Internal methods

		/// <summary>
		/// Cameras whose CameraIdChangedEvent this control has subscribed to, kept so those
		/// handlers can be removed on the next rebuild.
		/// </summary>
		private readonly System.Collections.Generic.List<CameraViewItem> _cameraViewItems = new System.Collections.Generic.List<CameraViewItem>();
		/// <summary>
		/// Detaching from the previous cameras first keeps repeated rebuilds from stacking
		/// duplicate handlers on the same view item.
		/// </summary>
		private void UpdateCameraViewItemList()
		{
			foreach (CameraViewItem cameraViewItem in _cameraViewItems)
				cameraViewItem.CameraIdChangedEvent -= CameraViewItem_CameraIdChangedEvent;

			_cameraViewItems.Clear();

			// With no selected view, the list stays empty and nothing is subscribed.
			if (_controllerManager.ApplicationController.SelectedView != null)
			{
				foreach (ViewItemBase viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
				{
					if (viewItem is CameraViewItem)
					{
						((CameraViewItem)viewItem).CameraIdChangedEvent += CameraViewItem_CameraIdChangedEvent;
						_cameraViewItems.Add((CameraViewItem)viewItem);
					}
				}
			}
		}

		/// <summary>
		/// Both buttons are disabled first, so every early return below leaves them both off.
		/// </summary>
		private void UpdateExportButtons()
		{
			((ExportPanelControlForm)_uiComponentForm).ExportAviJpegButtonEnabled = false;
			((ExportPanelControlForm)_uiComponentForm).ExportDatabaseButtonEnabled = false;

			// A null or non-TaggedItem selection leaves both buttons disabled.
			object selectedSource = ((ExportPanelControlForm)_uiComponentForm).SelectedSource;
			if (!(selectedSource is TaggedItem))
				return;

			if (((TaggedItem)selectedSource).Tag is ViewItemBase)
			{
                // Reading IsValid re-reads the registry. This check applies only to a single view
                // item; the all-sources branch does not consult the configuration.
                if (!_config.IsValid) return;

                ViewItemBase viewItemBase = (ViewItemBase)((TaggedItem)selectedSource).Tag;
				// A camera enables AVI/JPEG when it has either right and enables database export
				// when it has ExportDatabase. Other view items can only be exported to a database.
				if (viewItemBase is CameraViewItem)
				{
					Guid cameraId = ((CameraViewItem)viewItemBase).CameraId;
					VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
					if ((cameraDevice.CameraAccess.ExportAvi) || (cameraDevice.CameraAccess.ExportJpeg))
						((ExportPanelControlForm)_uiComponentForm).ExportAviJpegButtonEnabled = true;
					if (cameraDevice.CameraAccess.ExportDatabase)
						((ExportPanelControlForm) _uiComponentForm).ExportDatabaseButtonEnabled = true;
				}
				else
				{
					((ExportPanelControlForm)_uiComponentForm).ExportDatabaseButtonEnabled = true;
					((ExportPanelControlForm)_uiComponentForm).ExportAviJpegButtonEnabled = false;
				}
			}
			else // dummyitem:
			{
				// For the all-sources entry, the database button turns on at the first eligible
				// source; AVI/JPEG stays off because it needs a single camera.
				foreach (TaggedItem exportSource in ((ExportPanelControlForm)_uiComponentForm).ExportSources)
				{
					if (exportSource.Tag is ViewItemBase)
					{
						if (exportSource.Tag is CameraViewItem)
						{
							CameraViewItem cameraViewItem = (CameraViewItem)exportSource.Tag;
							VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraViewItem.CameraId);
							if (cameraDevice.CameraAccess.ExportDatabase)
							{
								((ExportPanelControlForm)_uiComponentForm).ExportDatabaseButtonEnabled = true;
								break;
							}
						}
						else
						{
							((ExportPanelControlForm)_uiComponentForm).ExportDatabaseButtonEnabled = true;
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Produces TaggedItem entries (display name, view item) for the form's source list, with
		/// an optional all-sources header whose Tag is null at index 0.
		/// </summary>
		protected void UpdateSourceItemList()
		{
			// With no view, the form gets an empty array, and the selection step then finds
			// nothing to select.
			if (_controllerManager.ApplicationController.SelectedView == null)
			{
				((ExportPanelControlForm)_uiComponentForm).ExportSources = new object[0];
				return;
			}

			ArrayList exportSources = new ArrayList();

			foreach (ViewItemBase viewItem in _controllerManager.ApplicationController.SelectedView.ViewItems)
			{
				// Only view items whose content type is marked DatabaseExportable are listed at
				// all.
				ContentTypeBase contentType = ContentTypesManager.GetContentTypeUsingViewItem(viewItem);
				if ((contentType != null) && contentType.DatabaseExportable)
				{
					string sourceName = viewItem.DisplayName;

					if (viewItem is CameraViewItem)
					{
						Guid cameraId = ((CameraViewItem)viewItem).CameraId;
						VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
						// A camera is left out when it is unknown, when it lacks Browse rights, or
						// when it has none of the three export rights.
						if ((cameraDevice == null)
						    || (!cameraDevice.CameraAccess.Browse)
						    || ((!cameraDevice.CameraAccess.ExportAvi) && (!cameraDevice.CameraAccess.ExportJpeg) &&
						        (!cameraDevice.CameraAccess.ExportDatabase)))
							continue;

						// Entries are de-duplicated by CameraId, and the first view item showing a
						// camera wins; a camera placed in two slots of a view appears once.
						bool duplicateCamera = false;
						foreach (TaggedItem taggedItem in exportSources)
						{
							if (taggedItem.Tag is CameraViewItem && ((CameraViewItem)taggedItem.Tag).CameraId == ((CameraViewItem)viewItem).CameraId)
							{
								duplicateCamera = true;
								break;
							}
						}

						if (duplicateCamera)
							continue;

						// Camera entries show the device name rather than the view item's display
						// name.
						sourceName = ((VideoOS.Shared.ServerAPI.Device)cameraDevice).Name;
					}
					exportSources.Add(new TaggedItem(sourceName, viewItem));
				}
			}

			// A second pass counts the entries that qualify for database export; for a camera that
			// requires the ExportDatabase right. For example, two cameras with only AVI rights
			// give a count of 0 and no header.
			int exportableItemCount = 0;
			foreach (TaggedItem item in exportSources)
			{
				ContentTypeBase contentType = ContentTypesManager.GetContentTypeUsingViewItem((ViewItemBase)item.Tag);
				if ((contentType != null) && contentType.DatabaseExportable)
				{
					if (item.Tag is CameraViewItem)
					{
						Guid cameraId = ((CameraViewItem)item.Tag).CameraId;
						VideoOS.Shared.ServerAPI.Camera cameraDevice = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
						if (cameraDevice.CameraAccess.ExportDatabase)
							++exportableItemCount;
					}
					else
					{
						++exportableItemCount;
					}
				}
			}
			// The header's null Tag is how the rest of this class tells it apart from real view
			// items.
			if (exportableItemCount >= 1)
				exportSources.Insert(0, new TaggedItem("- " + ExportPanelControlResources.ExportFromAllSources + " -", null));

			((ExportPanelControlForm)_uiComponentForm).ExportSources = exportSources;
		}

		/// <summary>
		/// Zero-pads month, day, hour, minute and second to two digits and leaves the year
		/// unpadded, giving yyyyMMdd-HHmmss.avi; month 3 and second 9 become 03 and 09.
		/// </summary>
		protected String BuildDefaultAviFilename(DateTime dateTime)
		{
			string s;
			string filename = "";

			filename += dateTime.Year.ToString();
			s = dateTime.Month.ToString();
			if (s.Length == 1)
				s = "0" + s;
			filename += s;
			s = dateTime.Day.ToString();
			if (s.Length == 1)
				s = "0" + s;
			filename += s;
			filename += "-";
			s = dateTime.Hour.ToString();
			if (s.Length == 1)
				s = "0" + s;
			filename += s;
			s = dateTime.Minute.ToString();
			if (s.Length == 1)
				s = "0" + s;
			filename += s;
			s = dateTime.Second.ToString();
			if (s.Length == 1)
				s = "0" + s;
			filename += s;
			filename += ".avi";

			return filename;
		}

		/// <summary>
		/// Highlights the list entry for the application's selected view item, falling back to the
		/// all-sources header.
		/// </summary>
		private void SelectSourceItemMatchingSelectedViewItem()
		{
			TaggedItem bestMatch = null;

			// The first entry in list order wins: either the same view item, or any camera entry
			// with the same CameraId. The camera match is needed because de-duplication may keep a
			// different view item for that camera.
			if (_controllerManager.ApplicationController.SelectedViewItem != null)
				foreach (object sourceObject in ((ExportPanelControlForm) _uiComponentForm).ExportSources)
				{
					if (!(sourceObject is TaggedItem))
						continue;

					TaggedItem source = (TaggedItem) sourceObject;
					if (source.Tag is ViewItemBase && source.Tag == _controllerManager.ApplicationController.SelectedViewItem)
					{
						bestMatch = source;
						break;
					}

					// Special camera treatment
					CameraViewItem cv1 = source.Tag as CameraViewItem;
					CameraViewItem cv2 = _controllerManager.ApplicationController.SelectedViewItem as CameraViewItem;
					if (cv1 != null && cv2 != null && cv1.CameraId == cv2.CameraId)
					{
						bestMatch = source;
						break;
					}
				}

			// Fallback: the first entry whose Tag is not a view item, which is the all-sources
			// header.
			if (bestMatch == null)
			{
				foreach (object sourceObject in ((ExportPanelControlForm) _uiComponentForm).ExportSources)
				{
					if (!(sourceObject is TaggedItem))
						continue;

					TaggedItem source = (TaggedItem) sourceObject;
					if (source.Tag is ViewItemBase)
						continue;

					bestMatch = source;
					break;
				}
			}

			// When nothing matches, for example an empty list with no header, the current
			// selection is left unchanged.
			if (bestMatch != null)
				((ExportPanelControlForm)_uiComponentForm).SelectedSource = bestMatch;
		}
        #endregion Internal methods
    }

    /// <summary>
    /// Maintains Export configuration for drive 1 and 2
    /// Reads from the Registry
    /// </summary>
    public class ExportConfigruation
    {
        /// <summary>
        /// Names of the registry values that are read in Init.
        /// </summary>
        const string EXPORTDESTINATION1 = "ExportDestination1";
        const string EXPORTDESTINATION2 = "ExportDestination2";
        const string EXPORTLIMIT1 = "ExportLimit1";
        const string EXPORTNAME1 = "ExportName1";
        const string EXPORTNAME2 = "ExportName2";
        const string USETIMESTAMPFOLDER = "UseTimeStampFolder";

        /// <summary>
        /// A null field means the registry value was absent. A value that trims to empty stays an
        /// empty string, and the validity checks treat that differently from null.
        /// </summary>
        string _name1;
        string _destination1;
        int _limit1;
        string _name2;
        string _destination2;
        bool _useTimeStampFolder;

        /// <summary>
        /// The first Export name folder
        /// </summary>
        public string Name1
        {
            get { return _name1; }
        }
        /// <summary>
        /// The first export destination
        /// </summary>
        public string Destination1
        {
            get { return _destination1; }
        }
        /// <summary>
        /// The first export limit
        /// </summary>
        public int Limit1
        {
            get { return _limit1; }
        }
        /// <summary>
        /// The second Export name folder
        /// </summary>
        public string Name2
        {
            get { return _name2; }
        }
        /// <summary>
        /// The second Export destination
        /// </summary>
        public string Destination2
        {
            get { return _destination2; }
        }
        /// <summary>
        /// Whether to add a timestamp folder to the path as well
        /// </summary>
        public bool UseTimeStampFolder
        {
            get { return _useTimeStampFolder; }
        }
        /// <summary>
        /// Does the first row have data?
        /// </summary>
        public bool HasValuesForExport1
        {
            // True when either value exists in the registry, even if it is empty.
            get { return _name1 != null || _destination1 != null; }
        }
        /// <summary>
        /// Does the second row have data?
        /// </summary>
        public bool HasValuesForExport2
        {
            get { return _name2 != null || _destination2 != null; }
        }
        /// <summary>
        /// Does either row have data?
        /// </summary>
        public bool HasValues
        {
            get { return HasValuesForExport1 || HasValuesForExport2; }
        }
        /// <summary>
        /// Is either destination 1 or 2 valid?
        /// </summary>
        public bool IsValid
        {
            // Calls Refresh first, so the result follows registry edits, but only when something
            // was defined at the last read.
            get
            {
                Refresh();
                return IsDestination1Valid || IsDestination2Valid;
            }
        }
        /// <summary>
        /// Is destination 1 valid?
        /// </summary>
        public bool IsDestination1Valid
        {
            // Each value must be absent or non-empty after trimming. With nothing configured this
            // is true, so IsValid is true too, while a name of only spaces trims to "" and makes
            // the destination invalid.
            get { return (_name1 == null || _name1.Length > 0) && (_destination1 == null || _destination1.Length > 0); }
        }
        /// <summary>
        /// Is destination 2 valid?
        /// </summary>
        public bool IsDestination2Valid
        {
            get { return (_name2 == null || _name2.Length > 0) && (_destination2 == null || _destination2.Length > 0); }
        }

        public ExportConfigruation()
        {
            Init();
        }

        /// <summary>
        /// Reload registry setting
        /// </summary>
        public void Refresh()
        {
            // When no name or destination existed at the last read, nothing is re-read, so values
            // added to the registry later are not picked up here.
            if (HasValues) Init(); // Only re-read if one of the destinations was defined.
        }

        /// <summary>
        /// Appends the export sub folder to the path and, if enabled, a timestamp folder as well
        /// </summary>
        public string AppendExportFolder(string path, DateTime start, DateTime end, string name)
        {
            // The export subfolder name comes from a resource. With UseTimeStampFolder set,
            // another folder is added below it, named start_end_name with both times formatted as
            // yyyyMMddHHmmss.
            path = System.IO.Path.Combine(path, ExportPanelControlResources.ExportDatabaseSubFolder);

            if (UseTimeStampFolder)
            {
                string mask = "yyyyMMddHHmmss";
                path = System.IO.Path.Combine(path, start.ToString(mask) + "_" + end.ToString(mask) + "_" + name);
            }

            return path;
        }

        /// <summary>
        /// Trims the path, then removes every character listed by Path.GetInvalidPathChars; a value
        /// made only of such characters becomes "" and so counts as invalid.
        /// </summary>
        string RemoveInvalidPathChars(string path)
        {
            path = path.Trim();
            foreach (var c in System.IO.Path.GetInvalidPathChars())
            {
                path = path.Replace(c.ToString(), "");
            }
            return path;
        }

        private void Init()
        {
            // The same registry key path serves every value read below.
            string keyPath = VideoOS.RemoteClient.Application.Common.ApplicationDataPath.BuildApplicationDataRegistryPath(null);

            _destination1 = Registry.GetValue(keyPath, EXPORTDESTINATION1, null) as string;
            if (_destination1 != null) _destination1 = RemoveInvalidPathChars(_destination1);
            _name1 = Registry.GetValue(keyPath, EXPORTNAME1, null) as string;
            if (_name1 != null) _name1 = _name1.Trim();
            _limit1 = 0;
            // Defaults to the string "0" when the value is missing, and the result is null only if
            // the key itself does not exist. A value that does not parse leaves _limit1 at 0,
            // because TryParse writes 0 on failure.
            object dest1Limit = Registry.GetValue(keyPath, EXPORTLIMIT1, "0"); // Legacy support
            if (dest1Limit != null)
                Int32.TryParse(dest1Limit.ToString(), out _limit1);

            
            _destination2 = Registry.GetValue(keyPath, EXPORTDESTINATION2, null) as string;
            if (_destination2 != null) _destination2 = RemoveInvalidPathChars(_destination2);
            _name2 = Registry.GetValue(keyPath, EXPORTNAME2, null) as string;
            if (_name2 != null) _name2 = _name2.Trim();
            
            _useTimeStampFolder = false;
            // Only a binary value of exactly one byte equal to 1 turns the timestamp folder on; a
            // string or a DWORD value leaves it off.
            object useTimeStampFolder = Registry.GetValue(keyPath, USETIMESTAMPFOLDER, "0");
            if (useTimeStampFolder != null)
            {
                var b = useTimeStampFolder as Byte[];
                if (b != null && b.Length == 1)
                    _useTimeStampFolder = b[0] == 1;
            }
        }
    }
}
