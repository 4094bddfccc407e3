/*
 * Lets a user edit one camera's privacy mask by painting grid cells over its live preview.
 * Activate loads the camera's privacy protection and recording storage, builds a CompositeGrid and
 * PreviewImageEditor from the stored mask, then registers for the live stream; frames arrive in
 * LiveStream_DataReceivedUI and are drawn with grid, mask and pen overlays into picStreamImage.
 * Mouse presses and drags set (left) or clear (right) cells in whichever grid, permanent or
 * liftable, the radio buttons select. ValidateAndSave rebuilds the stored mask from the grid cells
 * and the two trackbars. _loadingData silences the change handlers while controls are filled from
 * code, and Deactivate unregisters the stream and drops all per-camera state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using MaskingMethod = VideoOS.Management.Common.MaskingMethod;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// User control for Privacy Mask Editor
	/// </summary>
	public class UserControlDevicePrivacyMask : TabPluginUserControlRecorder
	{
		/// <summary>
		/// Also checked against the active client profile in AcceptControls, so hiding this element
		/// there hides the tab.
		/// </summary>
		public override string ID => "CamerasPrivacyMask";
		
		/// <summary>
		/// One grid size choice for cboGridSize, which shows DisplayText through its DisplayMember
		/// binding.
		/// </summary>
		private class GridSizeItem
		{
			public string DisplayText { get; }
			public GridSize.GridSizeType Size { get; }

			public GridSizeItem(string displayText, GridSize.GridSizeType size)
			{
				DisplayText = displayText;
				Size = size;
			}
		}
		
		/// <summary>
		/// Space kept free on each side of the preview inside previewAreaPanel; the maximum image
		/// size subtracts it twice and CalculatePreviewLocation adds it once.
		/// </summary>
		private const int PreviewVerticalMargin = 16;
		private const int PreviewHorizontalMargin = 16;

		/// <summary>
		/// Working copy of the mask's Enabled flag, written back only in ValidateAndSave; painting
		/// and the pen overlay are allowed only while it is true.
		/// </summary>
		private bool _privacyMaskEnabled;
		/// <summary>
		/// Holds the cells of both masks; null until Activate has loaded the camera, and again
		/// after Deactivate.
		/// </summary>
		private CompositeGrid _grid;
		private PreviewImageEditor _previewEditor;
		private PrivacyProtection _privacyMask;
		private RecordingStorage _recordingStorage;

		private List<GridSizeItem> _gridSizeItems;

		/// <summary>
		/// While true, the control change handlers ignore events, so filling controls from stored
		/// data neither edits the grid nor marks the tab dirty.
		/// </summary>
		private bool _loadingData;
		/// <summary>
		/// Guid.Empty means no live stream registration is held.
		/// </summary>
		private Guid _registrationID = Guid.Empty;
		/// <summary>
		/// Set only after the stream registration succeeds; frame events and the UseRecStreams
		/// setter do nothing while it is false.
		/// </summary>
		private volatile bool _activated;
		/// <summary>
		/// Last hovered grid cell (0-based); -1 means none, so the next MouseMove always redraws
		/// the pen.
		/// </summary>
		private int xIdxSave = -1;
		private int yIdxSave = -1;

		/// <summary>
		/// Remember which button went down in MouseDown so MouseMove keeps setting or clearing
		/// cells during a drag.
		/// </summary>
		private bool _mouseLeftPressed;
		private bool _mouseRightPressed;

		private bool _useRecStreams;
		/// <summary>
		/// True when the stored mask's methods fail validation; drawing is then blocked until the
		/// mask is cleared.
		/// </summary>
		private bool _unsupportedMask;

		public UserControlDevicePrivacyMask()
		{
			InitializeComponent();
			// Clicking the description label or anything inside the panel selects that mask type,
			// the same as clicking its radio button.
			permanentMaskDescriptionLabel.Click += (sender, e) => permanentMaskRadioButton.Checked = true;
			SetClickHandlerRecursive(permanentMaskPanel, () => permanentMaskRadioButton.Checked = true);

			liftableMaskDescriptionLabel.Click += (sender, e) => liftableMaskRadioButton.Checked = true;
			SetClickHandlerRecursive(liftableMaskPanel, () => liftableMaskRadioButton.Checked = true);

			_activated = false;
			trbPenRadius.Value = 1; // Default - must be here for now to get the right pen size - not sure why

			// Binding the DataSource can raise SelectedIndexChanged; the flag makes that handler
			// skip its work, which would otherwise touch _grid while it is still null.
			_loadingData = true;
			_gridSizeItems = new List<GridSizeItem>
			{
				new GridSizeItem("8 x 8", GridSize.GridSizeType.Grid8X8),
				new GridSizeItem("16 x 16", GridSize.GridSizeType.Grid16X16),
				new GridSizeItem("32 x 32", GridSize.GridSizeType.Grid32X32),
				new GridSizeItem("64 x 64", GridSize.GridSizeType.Grid64X64)
			};
			cboGridSize.DisplayMember = "DisplayText";
			cboGridSize.DataSource = _gridSizeItems;
			_loadingData = false;
		}

		/// <summary>
		/// Get / set if recorded streams should be used
		/// </summary>
		public bool UseRecStreams
		{
			get => _useRecStreams;
			// The new value takes effect at once only while active and registered: the old
			// registration is dropped and a new one made with the same size; otherwise it is used
			// by the next Activate.
			set
			{
				_useRecStreams = value;
				if (_activated && !_registrationID.Equals(Guid.Empty))
				{
					StaticApp.App.LiveStream.Unregister(_registrationID);
					_registrationID = StaticApp.App.LiveStream.Register(
						LiveStreamRegistration.GetCameraRegistrationMaxFps(Devices[0], true, 
							GetMaxPreviewImageWidth(), GetMaxPreviewImageHeight(), _useRecStreams));
				}
			}
		}

		/// <summary>
		/// Determines whether the control is used for the specified devices.
		/// </summary>
		/// <param name="devices">The devices.</param>
		/// <param name="hardware">The hardware.</param>
		/// <param name="recorders">The recorders.</param>
		/// <param name="deviceGroups">Device groups.</param>
		/// <returns>
		/// true if the control is used for the devices.
		/// </returns>
		public override bool AcceptControls(VideoOS.Common.Integration.Configuration.Device[] devices, VideoOS.Common.Integration.Configuration.IPHardware[] hardware, VideoOS.Common.Integration.Configuration.Recorder[] recorders, VideoOS.Common.Integration.Configuration.DeviceGroup[] deviceGroups)
		{
			// The base result is not used; acceptance is decided only by the checks below.
			base.AcceptControls(devices, hardware, recorders, deviceGroups);

			if (!StaticApp.App.FeatureManager.IsFeatureLicensed("ExtendedPrivacyMasking"))
				return false;

			//Only do for Device's (hardware not supported)
			if (devices != null && hardware == null && recorders == null && StaticApp.App.VmoClient.ManagementServer.ClientProfileSection.ActiveManagementClientProfile.IsElementVisible(ID))
			{
				// Only a single camera is accepted; several devices or a non-camera device hide
				// the tab.
				if (devices.Length == 1 && RegisteredDeviceType.IsCamera(devices[0].DeviceType))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Activate the user control for the devices
		/// </summary>
		public override void Activate()
		{
			base.Activate();

			// Activate
			try
			{
				_grid = null;
				_privacyMask = null;
				_recordingStorage = null;
				var camera = StaticApp.App.VmoClient.Repositories.GetObjectById<CameraDevice>(Devices[0].ID, false);
				if (camera != null)
				{
					_privacyMask = camera.PrivacyProtectionSettings;
					_recordingStorage = camera.RecordingStorage;
				}

				// Any missing piece disables the whole tab and asks the user to refresh instead of
				// editing partial data.
				if (camera == null || _privacyMask == null || _recordingStorage == null)
				{
					Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxMustRefresh, this);
					Enabled = false;
					return;
				}

				// Must follow the assignments above, since it reads _privacyMask.
				InitializeControlFromVmoPrivacyMask();
			}
			catch (VmoException ex)
			{
				// Returning here skips the stream registration, so _activated stays false and no
				// frames are handled.
				Enabled = false;

				if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
					throw;

				return;
			}

			Enabled = true;

			xIdxSave = -1;
			yIdxSave = -1;

			// Refresh control with current privacy masks
			RefreshControl();

			// The handler is attached before registering, but _activated turns true only after
			// Register returns, so any frame arriving in between is ignored.
			StaticApp.App.LiveStream.DataReceivedUI += LiveStream_DataReceivedUI;

			// Frames are requested no larger than the preview area inside the margins.
			_registrationID = StaticApp.App.LiveStream.Register(
				LiveStreamRegistration.GetCameraRegistrationMaxFps(Devices[0], true,
					GetMaxPreviewImageWidth(), GetMaxPreviewImageHeight(), _useRecStreams));
			_activated = true;
		}

		/// <summary>
		/// Hooks the action onto the control and every child present at call time; controls added
		/// later do not get it.
		/// </summary>
		private void SetClickHandlerRecursive(Control control, Action clickAction)
		{
			control.Click += (sender, e) => clickAction();
			foreach (var child in control.Controls)
			{
				if (child is Control childControl)
				{
					SetClickHandlerRecursive(childControl, clickAction);
				}
			}
		}

		/// <summary>
		/// Deactivate the user control. Called before closing the control.
		/// </summary>
		public override void Deactivate()
		{
			base.Deactivate();

			// Cleared first so any frame event still delivered during teardown is ignored.
			_activated = false;

			StaticApp.App.LiveStream.DataReceivedUI -= LiveStream_DataReceivedUI;

			if (!_registrationID.Equals(Guid.Empty))
				StaticApp.App.LiveStream.Unregister(_registrationID);
			_registrationID = Guid.Empty;

			picStreamImage.Image = null;

			// The editor owns the overlay images; a new one is built by the next Activate or
			// RefreshData.
			_previewEditor?.Dispose();
			_previewEditor = null;

			_grid = null;
			_privacyMask = null;
			_recordingStorage = null;
		}

		/// <summary>
		/// Validates and saves changes
		/// </summary>
		/// <returns>
		///   <c>true</c> if save is done successfully; otherwise, <c>false</c>.
		/// </returns>
		public override bool ValidateAndSave()
		{
			try
			{
				// Rebuilds the stored mask from scratch: the enabled flag, then an empty mask of
				// the grid's size, then one method for permanent and one for liftable cells. Needs
				// a successful Activate, since _privacyMask and _grid are used without checks.
				_privacyMask.Enabled = _privacyMaskEnabled;
				_privacyMask.Mask.Initialize(_grid.MaskSize);

				AddCellsToVmoMask(true);
				AddCellsToVmoMask(false);

				_privacyMask.Update();
			}
			catch (VmoException ex)
			{
				if (StaticApp.App.ShowExceptionCheck4Rethrow(ex))
					throw;

				// After a VmoException that is not rethrown, pending changes are rolled back and
				// false is returned.
				_privacyMask.Undo();
				return false;
			}

			return true;
		}

		/// <summary>
		/// Adds one masking method holding all cells of the chosen kind; no method is added when
		/// that kind has no cells. Grid cells are 1-based and the stored points 0-based, so cell
		/// (1,1) becomes point (0,0).
		/// </summary>
		private void AddCellsToVmoMask(bool isPermanent)
		{
			var cells = isPermanent ? _grid.PermanentCells : _grid.LiftableCells;
			if (cells.Any())
			{
				var method = CreateMethod(isPermanent);
				var points = cells.Select(c => new System.Drawing.Point(c.X - 1, c.Y - 1));
				method.AddCells(points);
			}
		}

		private MaskingMethod CreateMethod(bool isPermanent)
		{
			// Permanent masks are neither removable nor active; liftable ones are both.
			var removable = !isPermanent;
			var active = !isPermanent;
			var trackBarValue = isPermanent ? permanentMaskTrackBar.Value : liftableMaskTrackBar.Value;

			// A trackbar at its maximum means a solid mask, any lower value a blur of that level.
			// Both trackbars have Maximum 11 in the designer, so the permanent bar's maximum
			// serves for either.
			return trackBarValue == permanentMaskTrackBar.Maximum
				? _privacyMask.Mask.AddSolidMethod(removable, active)
				: _privacyMask.Mask.AddBlurMethod(removable, active, trackBarValue);
		}

		/// <summary>
		/// Refresh all data to reflect the current selection
		/// </summary>
		public override void RefreshData()
		{
			InitializeControlFromVmoPrivacyMask();
			RefreshControl();
		}

		/// <summary>
		/// Refresh the control
		/// </summary>
		private void RefreshControl()
		{
			SetControlsUIState();
			UpdateGridImage();
		}

		/// <summary>
		/// Replaces the grid and preview editor with fresh ones built from the stored mask, then
		/// fills the controls; _loadingData stays set until the finally block even if something
		/// throws.
		/// </summary>
		private void InitializeControlFromVmoPrivacyMask()
		{
			_loadingData = true;
			try
			{
				_privacyMaskEnabled = _privacyMask.Enabled;
				_grid = new CompositeGrid(_privacyMask.Mask.Size);
				// The active grid follows whichever radio button is already checked, so painting
				// continues on the same mask type after a refresh.
				_grid.SetActiveGrid(permanentMaskRadioButton.Checked);
				// Both mask colours and the third colour get alpha 115 so the video stays visible
				// under the overlay.
				_previewEditor = new PreviewImageEditor(_grid, GetMaskColor(isPermanent: true, 115), GetMaskColor(isPermanent: false, 115), Color.FromArgb(115, Color.MediumBlue), 2);

				// When the stored methods fail validation, neither the trackbars nor the grid are
				// loaded from them.
				_unsupportedMask = !IsMaskSupported();
				if (!_unsupportedMask)
				{
					LoadMethods(_privacyMask.Mask.Methods);
				}
				SetControlsData();
			}
			finally
			{
				_loadingData = false;
			}
		}

		/// <summary>
		/// The first non-removable method is the permanent mask and the first removable one the
		/// liftable mask; any further methods are ignored. Without a permanent method its bar goes
		/// to maximum (solid); without a liftable one its bar goes to 6.
		/// </summary>
		private void LoadMethods(IEnumerable<MaskingMethod> methods)
		{
			var permanent = methods.FirstOrDefault(mask => !mask.Removable);
			SetTrackBarValue(permanent, permanentMaskTrackBar, permanentMaskTrackBar.Maximum);

			var liftable = methods.FirstOrDefault(mask => mask.Removable);
			SetTrackBarValue(liftable, liftableMaskTrackBar, 6);

			_grid.SetMask(permanent, liftable);
		}

		/// <summary>
		/// Null gives the default, any method that is not a blur gives the maximum (solid), and a
		/// blur gives its Level. TrackBar.Value throws ArgumentOutOfRangeException for a level
		/// outside the bar's range.
		/// </summary>
		private static void SetTrackBarValue(MaskingMethod maskingMethod, TrackBar trackBar, int defaultValue)
		{
			if (maskingMethod == null) {
				trackBar.Value = defaultValue;
				return;
			}

			if (!(maskingMethod is BlurMaskingMethod method))
			{
				trackBar.Value = trackBar.Maximum;
			}
			else
			{
				trackBar.Value = method.Level;
			}
		}

		private bool IsMaskSupported()
		{
			return PrivacyProtectionValidator.ValidateMethods(_privacyMask.Mask.Methods);
		}

		private void SetControlsData()
		{
			chkEnabled.Checked = _privacyMaskEnabled;
			// First throws when the grid's size is not one of the four listed sizes.
			cboGridSize.SelectedItem = _gridSizeItems.First(item => item.Size == _grid.Size);
			// These three come from application settings, not from the mask, so they are the same
			// for every camera.
			chkShowGrid.Checked = StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowGrid;
			chkShowPrivacyMask.Checked = StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowCells;
			trbPenRadius.Value = StaticApp.App.Settings.PrivacyMaskEditorSettings.PenSize;
		}

		/// <summary>
		/// Drawing controls need the mask enabled and supported; the clear button needs only
		/// enabled, so an unsupported mask can still be wiped.
		/// </summary>
		private void SetControlsUIState()
		{
			bool privacyMaskEnabled = chkEnabled.Checked;
			bool privacyMaskEditorUsable = privacyMaskEnabled && !_unsupportedMask;

			lblSelectClear.Enabled = privacyMaskEditorUsable;
			chkShowGrid.Enabled = privacyMaskEditorUsable;
			chkShowPrivacyMask.Enabled = privacyMaskEditorUsable;
			cboGridSize.Enabled = privacyMaskEditorUsable;
			lblPenRadius.Enabled = privacyMaskEditorUsable;
			trbPenRadius.Enabled = privacyMaskEditorUsable;
			lblPenSizeSmall.Enabled = privacyMaskEditorUsable;
			lblPenSizeLarge.Enabled = privacyMaskEditorUsable;
			maskSettingsPanel.Enabled = privacyMaskEditorUsable;

			btnClearMask.Enabled = privacyMaskEnabled;

			lblUnsupportedMask.Visible = _unsupportedMask;
		}

		/// <summary>
		/// Mask colours are taken from the designer swatches' BackColor, so preview and legend
		/// always match.
		/// </summary>
		private Color GetMaskColor(bool isPermanent, int alpha)
		{
			var color = isPermanent ? permanentMaskPirctureBox.BackColor : liftableMaskPictureBox.BackColor;
			return Color.FromArgb(alpha, color);
		}

		private Color GetActiveMaskColor(int alpha)
		{
			return GetMaskColor(permanentMaskRadioButton.Checked, alpha);
		}
		
		/// <summary>
		/// Overlays are rebuilt before rendering so the rendered image reflects the current grid
		/// and settings.
		/// </summary>
		private void UpdateGridImage()
		{
			CreateGridOverlay();
			UpdatePreviewController();
		}

		private void CreateGridOverlay()
		{
			_previewEditor.CreateGridAndMaskOverlay(
				StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowGrid,
				StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowCells);
		}

		/// <summary>
		/// Nothing is drawn until activated and a first frame has arrived; the previous rendered
		/// bitmap is disposed before it is replaced.
		/// </summary>
		private void UpdatePreviewController()
		{
			if (_activated && _previewEditor.HasPreviewImage)
			{
				picStreamImage.Image?.Dispose();
				picStreamImage.Image = _previewEditor.GetRenderedImage(_privacyMaskEnabled);
				picStreamImage.Refresh();
			}
		}

		/// <summary>
		/// Position is in 0-based grid cells, not pixels. No pen is drawn while the mask is
		/// disabled or unsupported.
		/// </summary>
		private void CreatePenImage(int hoverPosX, int hoverPosY)
		{
			if ((!_privacyMaskEnabled) || _unsupportedMask)
				return;

			_previewEditor.CreatePenImage(GetActiveMaskColor(130), new Point(hoverPosX, hoverPosY), trbPenRadius.Value);
		}

		private void SetControlDataDirty()
		{
			if (!_loadingData)
				SetDirty();
		}

		/// <summary>
		/// Enabling the mask when recording storage signing is on shows an extra warning after the
		/// state is updated.
		/// </summary>
		private void chkEnabled_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!_loadingData)
			{
				_privacyMaskEnabled = chkEnabled.Checked;
				UpdateGridImage();
				SetControlDataDirty();
				SetControlsUIState();

				if (chkEnabled.Checked && _recordingStorage.Signing)
					Utils.ShowMessageOKButton(OemResources.Instance.Manager.ApplicationName, Properties.AddInResources.MsgBoxRecordingStorageSignatureWarning, this);
			}
		}

		private void chkShowGrid_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!_loadingData)
			{
				// A display preference only, so the tab is not marked dirty.
				StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowGrid = chkShowGrid.Checked;
				UpdateGridImage();
			}
		}

		private void chkShowPrivacyMask_CheckStateChanged(object sender, System.EventArgs e)
		{
			if (!_loadingData)
			{
				StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowCells = chkShowPrivacyMask.Checked;
				UpdateGridImage();
			}
		}

		private void trbPenRadius_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_loadingData)
			{
				// Saved only in settings; the current value is read again on each stroke in
				// SetSelection.
				StaticApp.App.Settings.PrivacyMaskEditorSettings.PenSize = trbPenRadius.Value;
			}
		}

		private void cboGridSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_loadingData)
			{
				// A grid size change is part of the mask, so it marks the tab dirty.
				_grid.Size = ((GridSizeItem)cboGridSize.SelectedItem).Size;
				UpdateGridImage();
				SetControlDataDirty();
			}
		}

		private void LiveStream_DataReceivedUI(object sender, LiveStreamEventArgs e)
		{
			// Only media events for this tab's camera that carry an image are used, and only while
			// active.
			if (e is LiveStreamMediaEventArgs && _activated && e.DeviceID == Devices[0].ID && ((LiveStreamMediaEventArgs)e).Image != null)
				UpdatePreviewImage(((LiveStreamMediaEventArgs)e).Image.InternalBitmap);
		}

		private void UpdatePreviewImage(Bitmap image)
		{
			// The frame is scaled to the preview area; the overlays are then resized to match
			// before rendering.
			_previewEditor.UpdatePreviewImage(image, new SizeF(GetMaxPreviewImageWidth(), GetMaxPreviewImageHeight()));
			_previewEditor.ResizeGridAndMaskOverlay(StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowGrid, StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowCells);
			UpdatePreviewController();
		}

		private void ResizePreviewImage()
		{
			_previewEditor.ResizePreviewImage(new SizeF(GetMaxPreviewImageWidth(), GetMaxPreviewImageHeight()));
			_previewEditor.ResizeGridAndMaskOverlay(StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowGrid, StaticApp.App.Settings.PrivacyMaskEditorSettings.ShowCells);
			UpdatePreviewController();
		}

		/// <summary>
		/// Maps a pixel to a cell and paints a square of cells around it, clamped to the grid.
		/// Example: width 640 with 16 cells gives 40 px per cell; x=100 is cell 2; pen radius 2
		/// covers cells 1..3, which become 1-based 2..4, a width of 3. Radius 1 paints one cell.
		/// </summary>
		private void SetSelection(bool cellFilled, int x, int y)
		{
			var clientWidth = picStreamImage.ClientSize.Width;
			var clientHeight = picStreamImage.ClientSize.Height;

			var gridSize = GridSize.ConvertGridSizeToInt32(_grid.Size);

			var tempX = Convert.ToInt32(Math.Floor(x / (clientWidth / (double)gridSize)));
			var tempY = Convert.ToInt32(Math.Floor(y / (clientHeight / (double)gridSize)));

			var minX = TruncateToSize(gridSize, tempX - (trbPenRadius.Value - 1)) + 1;
			var minY = TruncateToSize(gridSize, tempY - (trbPenRadius.Value - 1)) + 1;
			var maxX = TruncateToSize(gridSize, tempX + (trbPenRadius.Value - 1)) + 1;
			var maxY = TruncateToSize(gridSize, tempY + (trbPenRadius.Value - 1)) + 1;

			if (cellFilled)
				_grid.SetRegion(minX, minY, (maxX - minX + 1), (maxY - minY + 1));
			else
				_grid.ClearRegion(minX, minY, (maxX - minX + 1), (maxY - minY + 1));

			UpdateGridImage();
			SetControlDataDirty();
		}

		/// <summary>
		/// Clamps to 0..size-1; with size 16, -2 becomes 0 and 17 becomes 15.
		/// </summary>
		private static int TruncateToSize(int size, int value)
		{
			return Math.Min(size - 1, Math.Max(0, value));
		}

		/// <summary>
		/// Left sets cells, right clears them; any other button leaves both flags false, so no drag
		/// follows.
		/// </summary>
		private void picStreamImage_MouseDown(object sender, MouseEventArgs e)
		{
			if(_unsupportedMask)
				return;

			if (_privacyMaskEnabled)
			{
				_mouseLeftPressed = (e.Button == MouseButtons.Left);
				_mouseRightPressed = (e.Button == MouseButtons.Right);

				if (_mouseLeftPressed || _mouseRightPressed)
				{
					SetSelection(_mouseLeftPressed, e.X, e.Y);
				}
			}
		}

		private void picStreamImage_MouseMove(object sender, MouseEventArgs e)
		{
			if (_unsupportedMask)
				return;

			// The button kind comes from MouseDown, so a drag keeps setting or clearing even if
			// another button is pressed meanwhile.
			if ((_mouseLeftPressed) || (_mouseRightPressed))
			{
				SetSelection(_mouseLeftPressed, e.X, e.Y);
			}

			var gridSize = (int)_grid.Size;

			// Same cell mapping as SetSelection, without the pen radius; gives the 0-based hover
			// cell.
			var x = Convert.ToInt32(Math.Floor(e.X / (picStreamImage.ClientSize.Width / (double)gridSize)));
			var y = Convert.ToInt32(Math.Floor(e.Y / (picStreamImage.ClientSize.Height / (double)gridSize)));
			// The pen overlay is redrawn only when the hovered cell changes, not on every pixel of
			// movement.
			if (x != xIdxSave || y != yIdxSave)
			{
				CreatePenImage(x, y);
				UpdatePreviewController();

				xIdxSave = x;
				yIdxSave = y;
			}
		}

		private void picStreamImage_MouseLeave(object sender, System.EventArgs e)
		{
			if (_unsupportedMask)
				return;

			// Reset so the pen is redrawn on the next entry even at the same cell.
			xIdxSave = -1;
			yIdxSave = -1;

			_previewEditor.ClearPenOverlay();

			UpdatePreviewController();
		}

		private void picStreamImage_MouseUp(object sender, MouseEventArgs e)
		{
			if (_unsupportedMask)
				return;

			// Releasing any button ends the drag.
			_mouseLeftPressed = false;
			_mouseRightPressed = false;
		}

		private void picStreamImage_ClientSizeChanged(object sender, EventArgs e)
		{
			// Keeps the image centred whenever its size changes.
			picStreamImage.Location = CalculatePreviewLocation(picStreamImage.Size);
		}

		private void previewAreaPanel_ClientSizeChanged(object sender, EventArgs e)
		{
			// The editor is null before the first Activate, so only the position is updated then.
			if (_previewEditor != null)
			{
				ResizePreviewImage();
			}

			picStreamImage.Location = CalculatePreviewLocation(picStreamImage.Size);
		}

		/// <summary>
		/// Centres the image inside the margins. Example: panel width 672 gives a maximum width of
		/// 640; a 480-wide image gets x = 16 + (640 - 480) / 2 = 96.
		/// </summary>
		private Point CalculatePreviewLocation(Size imageSize)
		{
			var x = PreviewHorizontalMargin + (GetMaxPreviewImageWidth() - imageSize.Width) / 2;
			var y = PreviewVerticalMargin + (GetMaxPreviewImageHeight() - imageSize.Height) / 2;
			return new Point(x, y);
		}

		/// <summary>
		/// Get the maximum image size for preview image (used by grid image)
		/// </summary>

		private int GetMaxPreviewImageWidth()
		{
			return previewAreaPanel.Width - PreviewHorizontalMargin * 2;
		}

		/// <summary>
		/// Get the maximum image size for preview image (used by grid image)
		/// </summary>

		private int GetMaxPreviewImageHeight()
		{
			return previewAreaPanel.Height - PreviewVerticalMargin * 2;
		}

		private void btnClearMask_Click(object sender, EventArgs e)
		{
			// Clearing also ends the unsupported state, so a mask that could not be edited can be
			// replaced by a new one.
			_grid.ClearAll();
			if (_unsupportedMask)
			{
				_unsupportedMask = false;
				SetControlsUIState();
			}
			UpdateGridImage();
			SetControlDataDirty();
		}

		private void permanentMaskRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires for the button losing its check too; only the newly checked one
			// changes the active grid.
			if ((sender as RadioButton).Checked)
			{
				_grid.SetActiveGrid(true);
			}
		}

		private void liftableMaskRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				_grid.SetActiveGrid(false);
			}
		}

		/// <summary>
		/// Moving a trackbar also selects its mask type. Scroll is raised only by user moves, so
		/// SetDirty is called directly without the _loadingData check.
		/// </summary>
		private void liftableMaskTrackBar_Scroll(object sender, EventArgs e)
		{
			liftableMaskRadioButton.Checked = true;
			SetDirty();
		}

		private void permanentMaskTrackBar_Scroll(object sender, EventArgs e)
		{
			permanentMaskRadioButton.Checked = true;
			SetDirty();
		}

		#region IVideoOsUserInterface Members
		/// <summary>
		/// Help Topic text
		/// </summary>
		public override string HelpTopic => "PrivacyMasking_General";

		#endregion

		#region Dispose
		/// <summary>
		/// Dispose resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Frees designer components, then the preview editor and its images.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);

			// Free our ressources
			_previewEditor?.Dispose();
		}
		#endregion

		#region Designer generated code
		///<summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		///</summary>
		[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControlDevicePrivacyMask));
			this.chkEnabled = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShowGrid = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.chkShowPrivacyMask = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.cboGridSize = new System.Windows.Forms.ComboBox();
			this.picStreamImage = new System.Windows.Forms.PictureBox();
			this.lblSelectClear = new System.Windows.Forms.Label();
			this.grpStreamImage = new Infragistics.Win.Misc.UltraGroupBox();
			this.previewAreaPanel = new System.Windows.Forms.Panel();
			this.trbPenRadius = new System.Windows.Forms.TrackBar();
			this.lblPenRadius = new System.Windows.Forms.Label();
			this.btnClearMask = new System.Windows.Forms.Button();
			this.lblPenSizeSmall = new System.Windows.Forms.Label();
			this.lblPenSizeLarge = new System.Windows.Forms.Label();
			this.lblUnsupportedMask = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.liftableMaskDescriptionLabel = new System.Windows.Forms.Label();
			this.liftableMaskPictureBox = new System.Windows.Forms.PictureBox();
			this.liftableMaskBlurringLabel = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.liftableMaskTrackBar = new System.Windows.Forms.TrackBar();
			this.liftableMaskRadioButton = new System.Windows.Forms.RadioButton();
			this.permanentMaskRadioButton = new System.Windows.Forms.RadioButton();
			this.maskSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.permanentMaskDescriptionLabel = new System.Windows.Forms.Label();
			this.permanentMaskPanel = new System.Windows.Forms.Panel();
			this.label10 = new System.Windows.Forms.Label();
			this.permanentMaskPirctureBox = new System.Windows.Forms.PictureBox();
			this.label11 = new System.Windows.Forms.Label();
			this.permanentMaskBlurringLabel = new System.Windows.Forms.Label();
			this.permanentMaskTrackBar = new System.Windows.Forms.TrackBar();
			this.liftableMaskPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.chkEnabled)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowPrivacyMask)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picStreamImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.grpStreamImage)).BeginInit();
			this.grpStreamImage.SuspendLayout();
			this.previewAreaPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbPenRadius)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.liftableMaskPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.liftableMaskTrackBar)).BeginInit();
			this.maskSettingsPanel.SuspendLayout();
			this.permanentMaskPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.permanentMaskPirctureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.permanentMaskTrackBar)).BeginInit();
			this.liftableMaskPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkEnabled
			// 
			resources.ApplyResources(this.chkEnabled, "chkEnabled");
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.CheckStateChanged += new System.EventHandler(this.chkEnabled_CheckStateChanged);
			// 
			// chkShowGrid
			// 
			resources.ApplyResources(this.chkShowGrid, "chkShowGrid");
			this.chkShowGrid.Checked = true;
			this.chkShowGrid.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowGrid.Name = "chkShowGrid";
			this.chkShowGrid.CheckStateChanged += new System.EventHandler(this.chkShowGrid_CheckStateChanged);
			// 
			// chkShowPrivacyMask
			// 
			resources.ApplyResources(this.chkShowPrivacyMask, "chkShowPrivacyMask");
			this.chkShowPrivacyMask.Checked = true;
			this.chkShowPrivacyMask.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowPrivacyMask.Name = "chkShowPrivacyMask";
			this.chkShowPrivacyMask.CheckStateChanged += new System.EventHandler(this.chkShowPrivacyMask_CheckStateChanged);
			// 
			// cboGridSize
			// 
			resources.ApplyResources(this.cboGridSize, "cboGridSize");
			this.cboGridSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGridSize.FormattingEnabled = true;
			this.cboGridSize.Name = "cboGridSize";
			this.cboGridSize.SelectedIndexChanged += new System.EventHandler(this.cboGridSize_SelectedIndexChanged);
			// 
			// picStreamImage
			// 
			this.picStreamImage.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this.picStreamImage, "picStreamImage");
			this.picStreamImage.Name = "picStreamImage";
			this.picStreamImage.TabStop = false;
			this.picStreamImage.ClientSizeChanged += new System.EventHandler(this.picStreamImage_ClientSizeChanged);
			this.picStreamImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseDown);
			this.picStreamImage.MouseLeave += new System.EventHandler(this.picStreamImage_MouseLeave);
			this.picStreamImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseMove);
			this.picStreamImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picStreamImage_MouseUp);
			// 
			// lblSelectClear
			// 
			resources.ApplyResources(this.lblSelectClear, "lblSelectClear");
			this.lblSelectClear.Name = "lblSelectClear";
			// 
			// grpStreamImage
			// 
			resources.ApplyResources(this.grpStreamImage, "grpStreamImage");
			this.grpStreamImage.Controls.Add(this.previewAreaPanel);
			this.grpStreamImage.Controls.Add(this.lblSelectClear);
			this.grpStreamImage.Name = "grpStreamImage";
			// 
			// previewAreaPanel
			// 
			resources.ApplyResources(this.previewAreaPanel, "previewAreaPanel");
			this.previewAreaPanel.Controls.Add(this.picStreamImage);
			this.previewAreaPanel.Name = "previewAreaPanel";
			this.previewAreaPanel.ClientSizeChanged += new System.EventHandler(this.previewAreaPanel_ClientSizeChanged);
			// 
			// trbPenRadius
			// 
			resources.ApplyResources(this.trbPenRadius, "trbPenRadius");
			this.trbPenRadius.LargeChange = 3;
			this.trbPenRadius.Minimum = 1;
			this.trbPenRadius.Name = "trbPenRadius";
			this.trbPenRadius.Value = 1;
			this.trbPenRadius.ValueChanged += new System.EventHandler(this.trbPenRadius_ValueChanged);
			// 
			// lblPenRadius
			// 
			resources.ApplyResources(this.lblPenRadius, "lblPenRadius");
			this.lblPenRadius.Name = "lblPenRadius";
			// 
			// btnClearMask
			// 
			resources.ApplyResources(this.btnClearMask, "btnClearMask");
			this.btnClearMask.Name = "btnClearMask";
			this.btnClearMask.UseVisualStyleBackColor = true;
			this.btnClearMask.Click += new System.EventHandler(this.btnClearMask_Click);
			// 
			// lblPenSizeSmall
			// 
			resources.ApplyResources(this.lblPenSizeSmall, "lblPenSizeSmall");
			this.lblPenSizeSmall.Name = "lblPenSizeSmall";
			// 
			// lblPenSizeLarge
			// 
			resources.ApplyResources(this.lblPenSizeLarge, "lblPenSizeLarge");
			this.lblPenSizeLarge.Name = "lblPenSizeLarge";
			// 
			// lblUnsupportedMask
			// 
			resources.ApplyResources(this.lblUnsupportedMask, "lblUnsupportedMask");
			this.lblUnsupportedMask.AutoEllipsis = true;
			this.lblUnsupportedMask.ForeColor = System.Drawing.Color.Red;
			this.lblUnsupportedMask.Name = "lblUnsupportedMask";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// liftableMaskDescriptionLabel
			// 
			resources.ApplyResources(this.liftableMaskDescriptionLabel, "liftableMaskDescriptionLabel");
			this.liftableMaskDescriptionLabel.Name = "liftableMaskDescriptionLabel";
			// 
			// liftableMaskPictureBox
			// 
			resources.ApplyResources(this.liftableMaskPictureBox, "liftableMaskPictureBox");
			this.liftableMaskPictureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
			this.liftableMaskPictureBox.Name = "liftableMaskPictureBox";
			this.liftableMaskPictureBox.TabStop = false;
			// 
			// liftableMaskBlurringLabel
			// 
			resources.ApplyResources(this.liftableMaskBlurringLabel, "liftableMaskBlurringLabel");
			this.liftableMaskBlurringLabel.Name = "liftableMaskBlurringLabel";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// liftableMaskTrackBar
			// 
			resources.ApplyResources(this.liftableMaskTrackBar, "liftableMaskTrackBar");
			this.liftableMaskTrackBar.LargeChange = 1;
			this.liftableMaskTrackBar.Maximum = 11;
			this.liftableMaskTrackBar.Minimum = 1;
			this.liftableMaskTrackBar.Name = "liftableMaskTrackBar";
			this.liftableMaskTrackBar.Value = 1;
			this.liftableMaskTrackBar.Scroll += new System.EventHandler(this.liftableMaskTrackBar_Scroll);
			// 
			// liftableMaskRadioButton
			// 
			resources.ApplyResources(this.liftableMaskRadioButton, "liftableMaskRadioButton");
			this.liftableMaskRadioButton.Name = "liftableMaskRadioButton";
			this.liftableMaskRadioButton.TabStop = true;
			this.liftableMaskRadioButton.UseVisualStyleBackColor = true;
			this.liftableMaskRadioButton.CheckedChanged += new System.EventHandler(this.liftableMaskRadioButton_CheckedChanged);
			// 
			// permanentMaskRadioButton
			// 
			resources.ApplyResources(this.permanentMaskRadioButton, "permanentMaskRadioButton");
			this.permanentMaskRadioButton.Checked = true;
			this.permanentMaskRadioButton.Name = "permanentMaskRadioButton";
			this.permanentMaskRadioButton.TabStop = true;
			this.permanentMaskRadioButton.UseVisualStyleBackColor = true;
			this.permanentMaskRadioButton.CheckedChanged += new System.EventHandler(this.permanentMaskRadioButton_CheckedChanged);
			// 
			// maskSettingsPanel
			// 
			resources.ApplyResources(this.maskSettingsPanel, "maskSettingsPanel");
			this.maskSettingsPanel.Controls.Add(this.permanentMaskRadioButton);
			this.maskSettingsPanel.Controls.Add(this.permanentMaskDescriptionLabel);
			this.maskSettingsPanel.Controls.Add(this.permanentMaskPanel);
			this.maskSettingsPanel.Controls.Add(this.liftableMaskRadioButton);
			this.maskSettingsPanel.Controls.Add(this.liftableMaskDescriptionLabel);
			this.maskSettingsPanel.Controls.Add(this.liftableMaskPanel);
			this.maskSettingsPanel.Name = "maskSettingsPanel";
			// 
			// permanentMaskDescriptionLabel
			// 
			resources.ApplyResources(this.permanentMaskDescriptionLabel, "permanentMaskDescriptionLabel");
			this.permanentMaskDescriptionLabel.Name = "permanentMaskDescriptionLabel";
			// 
			// permanentMaskPanel
			// 
			this.permanentMaskPanel.Controls.Add(this.label10);
			this.permanentMaskPanel.Controls.Add(this.permanentMaskPirctureBox);
			this.permanentMaskPanel.Controls.Add(this.label11);
			this.permanentMaskPanel.Controls.Add(this.permanentMaskBlurringLabel);
			this.permanentMaskPanel.Controls.Add(this.permanentMaskTrackBar);
			resources.ApplyResources(this.permanentMaskPanel, "permanentMaskPanel");
			this.permanentMaskPanel.Name = "permanentMaskPanel";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// permanentMaskPirctureBox
			// 
			resources.ApplyResources(this.permanentMaskPirctureBox, "permanentMaskPirctureBox");
			this.permanentMaskPirctureBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.permanentMaskPirctureBox.Name = "permanentMaskPirctureBox";
			this.permanentMaskPirctureBox.TabStop = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// permanentMaskBlurringLabel
			// 
			resources.ApplyResources(this.permanentMaskBlurringLabel, "permanentMaskBlurringLabel");
			this.permanentMaskBlurringLabel.Name = "permanentMaskBlurringLabel";
			// 
			// permanentMaskTrackBar
			// 
			resources.ApplyResources(this.permanentMaskTrackBar, "permanentMaskTrackBar");
			this.permanentMaskTrackBar.LargeChange = 1;
			this.permanentMaskTrackBar.Maximum = 11;
			this.permanentMaskTrackBar.Minimum = 1;
			this.permanentMaskTrackBar.Name = "permanentMaskTrackBar";
			this.permanentMaskTrackBar.Value = 1;
			this.permanentMaskTrackBar.Scroll += new System.EventHandler(this.permanentMaskTrackBar_Scroll);
			// 
			// liftableMaskPanel
			// 
			this.liftableMaskPanel.Controls.Add(this.liftableMaskPictureBox);
			this.liftableMaskPanel.Controls.Add(this.liftableMaskBlurringLabel);
			this.liftableMaskPanel.Controls.Add(this.label8);
			this.liftableMaskPanel.Controls.Add(this.label6);
			this.liftableMaskPanel.Controls.Add(this.liftableMaskTrackBar);
			resources.ApplyResources(this.liftableMaskPanel, "liftableMaskPanel");
			this.liftableMaskPanel.Name = "liftableMaskPanel";
			// 
			// UserControlDevicePrivacyMask
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.maskSettingsPanel);
			this.Controls.Add(this.chkShowGrid);
			this.Controls.Add(this.cboGridSize);
			this.Controls.Add(this.lblPenSizeLarge);
			this.Controls.Add(this.lblPenSizeSmall);
			this.Controls.Add(this.btnClearMask);
			this.Controls.Add(this.lblUnsupportedMask);
			this.Controls.Add(this.lblPenRadius);
			this.Controls.Add(this.trbPenRadius);
			this.Controls.Add(this.chkShowPrivacyMask);
			this.Controls.Add(this.chkEnabled);
			this.Controls.Add(this.grpStreamImage);
			this.Name = "UserControlDevicePrivacyMask";
			((System.ComponentModel.ISupportInitialize)(this.chkEnabled)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chkShowPrivacyMask)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picStreamImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.grpStreamImage)).EndInit();
			this.grpStreamImage.ResumeLayout(false);
			this.previewAreaPanel.ResumeLayout(false);
			this.previewAreaPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trbPenRadius)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.liftableMaskPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.liftableMaskTrackBar)).EndInit();
			this.maskSettingsPanel.ResumeLayout(false);
			this.maskSettingsPanel.PerformLayout();
			this.permanentMaskPanel.ResumeLayout(false);
			this.permanentMaskPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.permanentMaskPirctureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.permanentMaskTrackBar)).EndInit();
			this.liftableMaskPanel.ResumeLayout(false);
			this.liftableMaskPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Container for designer components; disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkEnabled;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowGrid;
		private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkShowPrivacyMask;
		private System.Windows.Forms.ComboBox cboGridSize;
		private System.Windows.Forms.PictureBox picStreamImage;
		private System.Windows.Forms.Label lblSelectClear;
		private Infragistics.Win.Misc.UltraGroupBox grpStreamImage;
		/// <summary>
		/// Pen radius in cells; 1 paints one cell, and each step adds one cell on every side.
		/// </summary>
		private System.Windows.Forms.TrackBar trbPenRadius;
		private System.Windows.Forms.Label lblPenRadius;
		private System.Windows.Forms.Button btnClearMask;
		private System.Windows.Forms.Label lblPenSizeSmall;
		private System.Windows.Forms.Label lblPenSizeLarge;
		private System.Windows.Forms.Label lblUnsupportedMask;
		private System.Windows.Forms.Panel previewAreaPanel;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label liftableMaskDescriptionLabel;
		private System.Windows.Forms.PictureBox liftableMaskPictureBox;
		private System.Windows.Forms.Label liftableMaskBlurringLabel;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// Range 1 to 11; 11 stands for a solid mask, lower values for blur levels.
		/// </summary>
		private System.Windows.Forms.TrackBar liftableMaskTrackBar;
		private System.Windows.Forms.RadioButton liftableMaskRadioButton;
		private System.Windows.Forms.RadioButton permanentMaskRadioButton;
		private System.Windows.Forms.FlowLayoutPanel maskSettingsPanel;
		private System.Windows.Forms.Label permanentMaskBlurringLabel;
		private System.Windows.Forms.PictureBox permanentMaskPirctureBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// Same range and meaning as the liftable trackbar; its Maximum also decides solid for both
		/// in CreateMethod.
		/// </summary>
		private System.Windows.Forms.TrackBar permanentMaskTrackBar;
		private System.Windows.Forms.Label permanentMaskDescriptionLabel;
		private System.Windows.Forms.Panel permanentMaskPanel;
		private System.Windows.Forms.Panel liftableMaskPanel;
	}
}
