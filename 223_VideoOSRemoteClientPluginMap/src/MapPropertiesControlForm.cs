/*
 * Links the map view item's settings panel to two objects: the map view item, which stores each
 * setting, and the map user control, which controls editing and map selection. The constructor
 * replaces the designer's text with localized strings. SetMapUserControl enables or hides whole
 * groups. SetMapViewItem copies the item's values into the controls, and each change handler
 * writes its control's new value back to the item. Every handler except the three buttons uses
 * _mapViewItem, so SetMapViewItem must run before any control raises a change event.
 */
using System;

using System.Windows.Forms;

using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using VideoOS.RemoteClient.Plugin.Map.Resources.Strings;

namespace VideoOS.RemoteClient.Plugin.Map
{
	/// <summary>
	/// UserControl-class - the View (GUI) for a MapViewItemPlugin.
	/// </summary>
	public partial class MapPropertiesControlForm : ContentPropertiesControlFormBase
	{
		/// <summary>
		/// Used for the three map-selection buttons and for the EditAllowed and FullFunctionality
		/// checks; it may stay null.
		/// </summary>
		private MapUserControl _mapUserControl;
		/// <summary>
		/// Target of every settings handler; assigned before the controls are filled, so the events
		/// raised during filling write back the same values.
		/// </summary>
		private MapViewItem _mapViewItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="MapPropertiesControlForm"/> class.
		/// </summary>
		public MapPropertiesControlForm()
		{
			InitializeComponent();
			//translation

            _allowZoomCheckBox.Text = MapResources.PropertiesAllowZoom;
            _autoMaximizeCheckBox.Text = MapResources.PropertiesAutoMaximize;
            _homeMapButton.Text = MapResources.PropertiesHomeMapButton;
            _homeMapGroupBox.Text = MapResources.PropertiesHomeMapGroupBox;
            _iconSizeLable.Text = MapResources.PropertiesIconSizeLabel;
            // Indexes 0 to 5 overwrite the six designer items in order from smallest to largest;
            // the SetIconSize mapping depends on this order.
            _iconSizeComboBox.Items[0] = MapResources.PropertiesIconSizeTiny;
            _iconSizeComboBox.Items[1] = MapResources.PropertiesIconSizeVerySmall;
            _iconSizeComboBox.Items[2] = MapResources.PropertiesIconSizeSmall;
            _iconSizeComboBox.Items[3] = MapResources.PropertiesIconSizeMedium;
            _iconSizeComboBox.Items[4] = MapResources.PropertiesIconSizeLarge;
            _iconSizeComboBox.Items[5] = MapResources.PropertiesIconSizeVeryLarge;
            _nameOnNewElementCheckBox.Text = MapResources.PropertiesNameOnNewElement;
            _newElementGroupBox.Text = MapResources.PropertiesNewElement;
            _onMouseOverCheckBox.Text = MapResources.PropertiesOnMouseOver;
            _secondsLabel.Text = MapResources.PropertiesSeconds;
            _showLiveIndicatorCheckBox.Text = MapResources.PropertiesShowLiveIndicator;
            _useDefaultDisplaySettingsCheckBox.Text = MapResources.PropertiesUseDefaultDisplaySettings;
            _showTitlebarCheckBox.Text = MapResources.PropertiesShowTitlebar;
            _statusCheckBox.Text = MapResources.PropertiesStatusVisualization;
            _statusDetailsCheckBox.Text = MapResources.PropertiesStatusDetails;
            _statusGroupBox.Text = MapResources.PropertiesStatusOnMap;
            _timeoutLabel.Text = MapResources.PropertiesTimeout;
            _videoPreviewGroupBox.Text = MapResources.PropertiesVideoPreview;
            _zoomGroupBox.Text = MapResources.PropertiesZoomLive;
			_alarmAutoChangeCheckBox.Text = MapResources.PropertiesAutoChangeOnAlarm;
            _changeBackgroundButton.Text = MapResources.PropertiesChangeBackgroundButton;
            _changeMapNameButton.Text = MapResources.PropertiesChangeMapNameButton;
            _currentMapGroupBox.Text = MapResources.PropertiesCurrentMapGroup;
			_showViewZonesOnHover.Text = MapResources.PropertiesShowViewZonesAndPresetsOnHover;
		}

		/// <summary>
		/// Shown in the read-only home map text box, which only this method changes.
		/// </summary>
		internal void SetHomeMapName(string homeMapName)
		{
			_homeMapTextBox.Text = homeMapName;
		}

		/// <summary>
		/// A null control leaves every group as the designer set it. A non-null control never makes
		/// a hidden group visible again.
		/// </summary>
		internal void SetMapUserControl(MapUserControl mapUserControl)
		{
			_mapUserControl = mapUserControl;

			if (_mapUserControl != null)
			{
				// Adding elements and changing the current map's background or name are both
				// possible only when the map allows editing.
				_newElementGroupBox.Enabled = _mapUserControl.EditAllowed;
				_currentMapGroupBox.Enabled = _mapUserControl.EditAllowed;

				if (_mapUserControl.FullFunctionality == false)
				{
					_homeMapGroupBox.Visible = false;
					_statusCheckBox.Visible = false;
					_alarmGroupBox.Visible = false;
				}
			}
		}

		/// <summary>
		/// If any assignment throws, for example an icon size outside 0–5 or a timeout outside the
		/// spinner's 1–99999 range, the error is logged and the remaining controls keep their
		/// previous values.
		/// </summary>
		internal void SetMapViewItem(MapViewItem mapViewItem)
		{
			_mapViewItem = mapViewItem;
			if (_mapViewItem != null)
			{
				try
				{
					_nameOnNewElementCheckBox.Checked = _mapViewItem.ShowName;
					// The list is reversed against SetIconSize: with six items, SetIconSize 2
					// gives index 6 - 1 - 2 = 3, which is Medium.
					_iconSizeComboBox.SelectedIndex = _iconSizeComboBox.Items.Count - 1 - _mapViewItem.SetIconSize;
					_allowZoomCheckBox.Checked = _mapViewItem.IsZoomPanAllowed;
					_autoMaximizeCheckBox.Checked = _mapViewItem.AutoMaximizeMap;
					_onMouseOverCheckBox.Checked = _mapViewItem.ShowPreview;
					_useDefaultDisplaySettingsCheckBox.Checked = _mapViewItem.UseDefaultDisplaySettingsOnLivePreview;
					// Each Enabled flag is set before its Checked value. Checking the title bar
					// also runs its handler, which recomputes the live indicator's state.
					_showTitlebarCheckBox.Enabled = !_useDefaultDisplaySettingsCheckBox.Checked;
					_showTitlebarCheckBox.Checked = _mapViewItem.ShowTitlebarOnLivePreview;
					// The live indicator can be changed only when the default display settings are
					// off and the title bar is shown.
					_showLiveIndicatorCheckBox.Enabled = (!_useDefaultDisplaySettingsCheckBox.Checked && _showTitlebarCheckBox.Checked);
					_showLiveIndicatorCheckBox.Checked = _mapViewItem.ShowLiveIndicatorOnLivePreview;
					_statusCheckBox.Checked = _mapViewItem.ShowStatus;
					_statusDetailsCheckBox.Checked = _mapViewItem.ShowStatusDetails;
					_timeoutSecondNumericUpDown.Value = _mapViewItem.TimeoutSeconds;
					// The timeout applies only to auto-maximize, so it is editable only while
					// auto-maximize is on.
					_timeoutSecondNumericUpDown.Enabled = _mapViewItem.AutoMaximizeMap;
					_alarmAutoChangeCheckBox.Checked = _mapViewItem.AlarmAutoChange;
					_showViewZonesOnHover.Checked = _mapViewItem.ShowViewZonesAndPresetsOnHover;
				}
				catch (Exception)
				{
					LogManager.GetLogger(Constants.LogClientLogName).LogError("MAP: One or more of the parameters in view : " + _mapViewItem.FullDisplayName + " was incorrect");
				}
			}
		}

		/// <summary>
		/// Prefers this form's own map user control and marks it as changing first. Otherwise it
		/// falls back to the view item's control without setting that flag.
		/// </summary>
		private void _mapSetupButton_Click(object sender, EventArgs e)
		{
			if (_mapUserControl != null)
			{
				_mapUserControl.MapChanging = true;
				_mapUserControl.MapSelection(MapChange.HomeMap);
			}
			else if (_mapViewItem != null && _mapViewItem.MapUserControl != null)
			{
				_mapViewItem.MapUserControl.MapSelection(MapChange.HomeMap);
			}
		}

		/// <summary>
		/// Does nothing when no map user control has been set.
		/// </summary>
		private void ChangeMap_Click(object sender, EventArgs e)
		{
            if (_mapUserControl != null)
			{
				_mapUserControl.MapSelection(MapChange.BackgroundImage);
			}
		}

		/// <summary>
		/// Like ChangeMap_Click, this does nothing unless SetMapUserControl has supplied a control.
		/// </summary>
		private void ChangeMapName_Click(object sender, EventArgs e)
		{
            if (_mapUserControl != null)
			{
				_mapUserControl.MapSelection(MapChange.Rename);
			}
		}

		private void _nameOnNewElementCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
			    _mapViewItem.ShowName = b.Checked;
			}
		}

		private void _iconSizeCombobox_SelectionChanged(object sender, EventArgs e)
		{
			ComboBox b = sender as ComboBox;
			if (b != null)
			{
                // Applies the inverse of the mapping in SetMapViewItem: index 1 (VerySmall) gives
                // 6 - 1 - 1 = 4. A cleared selection (index -1) would give 6.
                int newIconsizeInt = _iconSizeComboBox.Items.Count - 1 - b.SelectedIndex;
                _mapViewItem.SetIconSize = newIconsizeInt;
			} 
		}

		private void _allowZoomCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.IsZoomPanAllowed = b.Checked;
			}
		}

		private void _autoMaximizeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.AutoMaximizeMap = b.Checked;
				// Keeps the timeout editable only while auto-maximize is on, the same rule
				// SetMapViewItem applies.
				_timeoutSecondNumericUpDown.Enabled = b.Checked;
			}
		}

		private void _onMouseOverCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.ShowPreview = b.Checked;
			}
		}

		private void _useDefaultDisplaySettingsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				// Turning the defaults on disables both preview options. Turning them off
				// re-enables the title bar, and re-enables the live indicator only if the title
				// bar is already checked.
				_mapViewItem.UseDefaultDisplaySettingsOnLivePreview = b.Checked;
				_showTitlebarCheckBox.Enabled = !b.Checked;
				_showLiveIndicatorCheckBox.Enabled = !b.Checked && _showTitlebarCheckBox.Checked;

			}
		}

		private void _showTitlebarCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.ShowTitlebarOnLivePreview = b.Checked;
				// Keeps the same rule as the default-settings handler, from the title bar's side,
				// so either toggle leaves the live indicator correct.
				_showLiveIndicatorCheckBox.Enabled = b.Checked && !_useDefaultDisplaySettingsCheckBox.Checked;
			}
		}

		private void _showLiveIndicatorCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.ShowLiveIndicatorOnLivePreview = b.Checked;
			}
		}

		private void _statusCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.ShowStatus = b.Checked;
			}
		}

		private void _statusDetailsCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.ShowStatusDetails = b.Checked;
			}
		}

		private void _timeoutSecondNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			NumericUpDown b = sender as NumericUpDown;
			if (b != null)
			{
				// The control's DecimalPlaces is left at its default of zero, but a typed value
				// can still hold a fraction, which is dropped when converting to whole seconds.
				_mapViewItem.TimeoutSeconds = Decimal.ToInt32(b.Value);
			}
		}

		private void _timeoutSecondNumericUpDown_KeyUp(object sender, KeyEventArgs e)
		{
			NumericUpDown b = sender as NumericUpDown;
			if (b != null)
			{
				int.Parse(b.Value.ToString());
			}
		}

		/// <summary>
		/// If the user blanked the text and left the field, the text is set back to the control's
		/// current Value so the box never stays empty.
		/// </summary>
		private void _timeoutSecondNumericUpDown_Leave(object sender, EventArgs e)
		{
			NumericUpDown b = sender as NumericUpDown;
			if (b != null && b.Text.ToString().Equals(""))
			{
				b.Text = b.Value.ToString();
			}
		}

		private void _alarmAutoChangeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			CheckBox b = sender as CheckBox;
			if (b != null)
			{
				_mapViewItem.AlarmAutoChange = b.Checked;
			}

		}

		private void _showViewZonesOnHover_CheckedChanged(object sender, EventArgs e)
		{
			// Reads the checkbox field directly instead of the sender, and runs even while the
			// view item is unset.
			_mapViewItem.ShowViewZonesAndPresetsOnHover = _showViewZonesOnHover.Checked;
		}
	}
}
