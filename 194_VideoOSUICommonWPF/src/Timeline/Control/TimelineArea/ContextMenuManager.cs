/*
 * Builds and drives the right-click menu of a timeline area. Init creates a fixed set of menu
 * items and wires each one to a handler that either changes the time-and-span controller or opens
 * a time-selection popup. ShowContextMenu then collapses every built-in item and shows the ones
 * that fit the requested mode and the current selection state. It also sets check marks and
 * enabled flags, merges in custom items registered through AddContextMenuItem, and opens the menu.
 * Init must run before ShowContextMenu, IsContextMenuOpen or RemoveContextMenuItem, since those
 * use the menu it creates. Both controllers are read again each time the menu is shown and on
 * every click.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Timeline.Control.Controllers;
using VideoOS.UI.Common.WPF.Timeline.Control.Data;
using VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea.resources;
using VideoOS.UI.Common.WPF.Timeline.Control.UIControls.SelectTimePopup;


namespace VideoOS.UI.Common.WPF.Timeline.Control.TimelineArea
{
	internal class ContextMenuManager
	{
		#region Private fields
		private TimeAndSpanController _timeAndSpanController;
		private AppearanceAndBehaviourController _appearanceAndBehaviourController;

		/// <summary>
		/// The menu's PlacementTarget is also the anchor that the popup handlers pass on.
		/// </summary>
		private VideoOSContextMenuLarge _contextMenu;
		private VideoOSContextMenuItem _selectTimeMenuItem;
		private VideoOSContextMenuItem _spanMenuItem;
		private VideoOSContextMenuItem _setSelectionFromMenuItem;
		private VideoOSContextMenuItem _setSelectionCenterMenuItem;
		private VideoOSContextMenuItem _setSelectionToMenuItem;
		private VideoOSContextMenuItem _selectSelectionFromTimeMenuItem;
		private VideoOSContextMenuItem _selectSelectionCenterTimeMenuItem;
		private VideoOSContextMenuItem _selectSelectionToTimeMenuItem;
		private VideoOSContextMenuItem _toggleTimeSelectionStateMenuItem;
		private VideoOSContextMenuItem _playSelectionMenuItem;
		/// <summary>
		/// Custom items paired with the mode they belong to. The same item may appear in several
		/// pairs, and duplicate pairs are allowed.
		/// </summary>
		private List<KeyValuePair<ContextMenuMode,VideoOSContextMenuItem>> _customMenuItems = new List<KeyValuePair<ContextMenuMode, VideoOSContextMenuItem>>();
		#endregion //Private fields

		#region Public methods
		/// <summary>
		/// Can be called again. The old menu's items are cleared before a new menu replaces it, but
		/// _customMenuItems is kept, so registered custom items are added to the new menu on its
		/// next ShowContextMenu.
		/// </summary>
		public void Init(TimeAndSpanController timeAndSpanController, AppearanceAndBehaviourController appearanceAndBehaviourController, UIElement parent)
		{
			_timeAndSpanController = timeAndSpanController;
			_appearanceAndBehaviourController = appearanceAndBehaviourController;
			_contextMenu?.Items.Clear();
			_contextMenu = new VideoOSContextMenuLarge();
			_contextMenu.PlacementTarget = parent;

			// Menuitems
			_selectTimeMenuItem = CreateMenuItem(Strings.SelectTimeContextMenuItemText, null, selectTimeMenuItem_Click);

			// The parent item has no click handler. Each child carries its TimelineSpan in Tag,
			// which spanMenuItem_Click and the check loop in ShowContextMenu cast back.
			_spanMenuItem = CreateMenuItem(Strings.SpanContextMenuItemText, null, null);
			foreach (var timelineSpan in _appearanceAndBehaviourController.TimelineSpans)
			{
				_spanMenuItem.Items.Add(CreateMenuItem(timelineSpan.Text, timelineSpan, spanMenuItem_Click));

			}

			_setSelectionFromMenuItem = CreateMenuItem(Strings.SetSelectionFromContextMenuItemText, null, setSelectionFromMenuItem_Click);
			_setSelectionCenterMenuItem = CreateMenuItem(Strings.SetSelectionCenterContextMenuItemText, null, setSelectionCenterMenuItem_Click);
			_setSelectionToMenuItem = CreateMenuItem(Strings.SetSelectionToContextMenuItemText, null, setSelectionToMenuItem_Click);

			_selectSelectionFromTimeMenuItem = CreateMenuItem(Strings.SelectSelectionFromTimeContextMenuItemText, null, selectSelectionTimeMenuItem_Click);
			_selectSelectionCenterTimeMenuItem = CreateMenuItem(Strings.SelectSelectionCenterTimeContextMenuItemText, null, selectSelectionTimeMenuItem_Click);
			_selectSelectionToTimeMenuItem = CreateMenuItem(Strings.SelectSelectionToTimeContextMenuItemText, null, selectSelectionTimeMenuItem_Click);

			_playSelectionMenuItem = CreateMenuItem(Strings.PlaySelectionContextMenuItemText, null, playSelectionStateMenuItem_Click);
			// Checkable. ShowContextMenu sets its check state from SelectionState each time the
			// menu opens.
			_toggleTimeSelectionStateMenuItem =
				CreateMenuItem(Strings.ToggleTimeSelectionStateContextMenuItem, null, toggleTimeSelectionStateMenuItem_Click, true);


			// Add Menuitems
			_contextMenu.Items.Add(_selectTimeMenuItem);
			_contextMenu.Items.Add(_spanMenuItem);

			_contextMenu.Items.Add(_setSelectionFromMenuItem);
			_contextMenu.Items.Add(_setSelectionCenterMenuItem);
			_contextMenu.Items.Add(_setSelectionToMenuItem);

			_contextMenu.Items.Add(_selectSelectionFromTimeMenuItem);
			_contextMenu.Items.Add(_selectSelectionCenterTimeMenuItem);
			_contextMenu.Items.Add(_selectSelectionToTimeMenuItem);

			_contextMenu.Items.Add(_playSelectionMenuItem);

			_contextMenu.Items.Add(_toggleTimeSelectionStateMenuItem);

		}

		/// <summary>
		/// Reads the menu created by Init, so Init must have run first.
		/// </summary>
		public bool IsContextMenuOpen
		{
			get
			{
				return _contextMenu.IsOpen;
			}
		}
		#region show and hide
		public void ShowContextMenu(ContextMenuMode contextMenuMode)
		{
			// Make every menu item hidden
			_selectTimeMenuItem.Visibility = Visibility.Collapsed;
			_spanMenuItem.Visibility = Visibility.Collapsed;
			_setSelectionFromMenuItem.Visibility = Visibility.Collapsed;
			_setSelectionCenterMenuItem.Visibility = Visibility.Collapsed;
			_setSelectionToMenuItem.Visibility = Visibility.Collapsed;
			_selectSelectionFromTimeMenuItem.Visibility = Visibility.Collapsed;
			_selectSelectionCenterTimeMenuItem.Visibility = Visibility.Collapsed;
			_selectSelectionToTimeMenuItem.Visibility = Visibility.Collapsed;
			_playSelectionMenuItem.Visibility = Visibility.Collapsed;
			_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Collapsed;

			switch (contextMenuMode)
			{
				case ContextMenuMode.TimelineNormal:
					_selectTimeMenuItem.Visibility = Visibility.Visible;
					_spanMenuItem.Visibility = Visibility.Visible;

					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineOutsideSelection:
					_selectTimeMenuItem.Visibility = Visibility.Visible;
					_spanMenuItem.Visibility = Visibility.Visible;
					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineInsideSelection:
					_selectTimeMenuItem.Visibility = Visibility.Visible;
					_spanMenuItem.Visibility = Visibility.Visible;
					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					_playSelectionMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineCenterMarker:
					_selectTimeMenuItem.Visibility = Visibility.Visible;
					_spanMenuItem.Visibility = Visibility.Visible;

					// The set-selection items appear only while a selection exists. The center
					// item also requires FromCenterTo mode.
					if (_timeAndSpanController.SelectionState != SelectionState.Disabled)
					{
						_setSelectionFromMenuItem.Visibility = Visibility.Visible;
						if (_timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
						{
							_setSelectionCenterMenuItem.Visibility = Visibility.Visible;
						}

						_setSelectionToMenuItem.Visibility = Visibility.Visible;
						_playSelectionMenuItem.Visibility = Visibility.Visible;
					}

					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineSelectionFromMarker:



					_selectSelectionFromTimeMenuItem.Visibility = Visibility.Visible;
					_playSelectionMenuItem.Visibility = Visibility.Visible;

					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineSelectionCenterMarker:
					_selectSelectionCenterTimeMenuItem.Visibility = Visibility.Visible;
					_playSelectionMenuItem.Visibility = Visibility.Visible;
					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				case ContextMenuMode.TimelineSelectionToMarker:
					_selectSelectionToTimeMenuItem.Visibility = Visibility.Visible;
					_playSelectionMenuItem.Visibility = Visibility.Visible;
					_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Visible;
					break;
				default:
					break;
			}

			// These checks run after the switch, so they hide the items whatever the mode enabled.
			if (_appearanceAndBehaviourController.UserSelectionControlEnabled == false)
			{
				_toggleTimeSelectionStateMenuItem.Visibility = Visibility.Collapsed;
			}
			if (_appearanceAndBehaviourController.ShowSpanContextMenuItem == false)
			{
				_spanMenuItem.Visibility = Visibility.Collapsed;
			}


			// Check
			if (_spanMenuItem.Visibility == Visibility.Visible)
			{
				// The cast relies on every child having a TimelineSpan Tag, as Init sets up. Only
				// a span equal to TargetTimelineSpan is checked, and if none matches, none is
				// checked.
				foreach (MenuItem menuItem in _spanMenuItem.Items)
				{
					if (((TimelineSpan) (menuItem.Tag)).TimeSpan == _timeAndSpanController.TargetTimelineSpan)
						menuItem.IsChecked = true;
					else
						menuItem.IsChecked = false;

				}
			}

			// Enabled
			if (_setSelectionFromMenuItem.Visibility == Visibility.Visible)
			{
				// Moving From to the timeline time is blocked if it would pass the center
				// (FromCenterTo only) or the To time, or if it equals the current From. For
				// example, with From 10:00, To 10:30 and timeline time 10:40, To is before the
				// timeline time, so the item is disabled.
				bool enable = true;

				if ((_timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo) &&
					(_timeAndSpanController.SelectionCenterTime < _timeAndSpanController.TimelineTime)) enable = false;
				if (_timeAndSpanController.SelectionToTime < _timeAndSpanController.TimelineTime) enable = false;
				if (_timeAndSpanController.SelectionFromTime == _timeAndSpanController.TimelineTime) enable = false;
				_setSelectionFromMenuItem.IsEnabled = enable;

			}

			if (_setSelectionCenterMenuItem.Visibility == Visibility.Visible)
			{
				bool enable = true;

				// Center is enabled only when the timeline time lies within From..To inclusive and
				// differs from the current center. For example, with From 10:00, To 10:30, center
				// 10:15 and timeline time 10:20, it is enabled, but at 10:15 it is not.
				if (_timeAndSpanController.SelectionFromTime > _timeAndSpanController.TimelineTime) enable = false;
				else if (_timeAndSpanController.SelectionToTime < _timeAndSpanController.TimelineTime) enable = false;
				if (_timeAndSpanController.SelectionCenterTime == _timeAndSpanController.TimelineTime) enable = false;
				_setSelectionCenterMenuItem.IsEnabled = enable;
			}

			if (_setSelectionToMenuItem.Visibility == Visibility.Visible)
			{
				bool enable = true;

				// Mirror of the From rule: To may not move before the center (FromCenterTo only)
				// or before From, and must differ from the current To.
				if ((_timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo) &&
					(_timeAndSpanController.SelectionCenterTime > _timeAndSpanController.TimelineTime)) enable = false;
				if (_timeAndSpanController.SelectionFromTime > _timeAndSpanController.TimelineTime) enable = false;
				if (_timeAndSpanController.SelectionToTime == _timeAndSpanController.TimelineTime) enable = false;
				_setSelectionToMenuItem.IsEnabled = enable;
			}

			if (_toggleTimeSelectionStateMenuItem.Visibility == Visibility.Visible)
			{
				if (_timeAndSpanController.SelectionState == SelectionState.Disabled)
					_toggleTimeSelectionStateMenuItem.IsChecked = false;
				else
					_toggleTimeSelectionStateMenuItem.IsChecked = true;
			}


			// A custom item is added if it is registered for this mode or for TimelineAll. Items
			// already in the menu keep their place, and new ones are appended in registration
			// order.
			foreach (var contextMenuItem in _customMenuItems)
			{
				if (contextMenuItem.Key == contextMenuMode || contextMenuItem.Key == ContextMenuMode.TimelineAll)
				{
					if (!_contextMenu.Items.Contains(contextMenuItem.Value))
					{
						_contextMenu.Items.Add(contextMenuItem.Value);
					}
				}
				else
				{
					// Removal also checks the other pairs, so an item registered under two modes
					// is not removed by the pair that does not match this mode.
					if (_contextMenu.Items.Contains(contextMenuItem.Value) &&
						!_customMenuItems.Exists(p => p.Value == contextMenuItem.Value && (p.Key == contextMenuMode || p.Key == ContextMenuMode.TimelineAll)))
					{
						_contextMenu.Items.Remove(contextMenuItem.Value);
					}
				}
			}

			// Opens at the PlacementTarget set in Init.
			_contextMenu.IsOpen = true;
		}

		/// <summary>
		/// Only records the pair. The item reaches the menu on the next ShowContextMenu whose mode
		/// matches.
		/// </summary>
		public void AddContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
		{
			_customMenuItems.Add(new KeyValuePair<ContextMenuMode, VideoOSContextMenuItem>(contextMenuMode, menuItem));
		}

		public void RemoveContextMenuItem(VideoOSContextMenuItem menuItem, ContextMenuMode contextMenuMode)
		{
			// Only the first matching pair is removed, and the method returns at once, so the list
			// is not enumerated after it changes. If nothing matches, nothing happens.
			foreach (var contextMenuItem in _customMenuItems)
			{
				if (contextMenuItem.Key == contextMenuMode && contextMenuItem.Value == menuItem)
				{
					_customMenuItems.Remove(contextMenuItem);
					// The item leaves the menu even if another pair still registers it. A later
					// ShowContextMenu for that pair's mode adds it again.
					_contextMenu.Items.Remove(contextMenuItem.Value);
					return;
				}
			}
		}
		#endregion //show and hide
		#endregion //Public methods

		#region Private methods

		#region Menu item event handling
		private void selectTimeMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Opens the time popup anchored to the parent element given to Init.
			TimelineSelectTimePopupHelper.OpenAndHandleSelectTimelineTime(_timeAndSpanController, _appearanceAndBehaviourController, _contextMenu.PlacementTarget);
		}

		private void spanMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// The sender is the submenu child whose Tag Init set to its TimelineSpan.
			TimelineSpan timelineSpan = (TimelineSpan)((MenuItem)sender).Tag;
			_timeAndSpanController.SetSpan(timelineSpan.TimeSpan, true);
		}

		private void setSelectionFromMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Keeps center and To and replaces From with the current timeline time. In each
			// set-selection handler the single true flag sits in the position of the time being
			// replaced.
			_timeAndSpanController.SetSelectionTimes(_timeAndSpanController.TimelineTime, _timeAndSpanController.SelectionCenterTime, _timeAndSpanController.SelectionToTime, true, false, false);
		}
		private void setSelectionCenterMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Replaces only the center time with the timeline time.
			_timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime, _timeAndSpanController.TimelineTime, _timeAndSpanController.SelectionToTime, false, true, false);
		}

		private void setSelectionToMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Replaces only the To time with the timeline time.
			_timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime, _timeAndSpanController.SelectionCenterTime, _timeAndSpanController.TimelineTime, false, false, true);
		}

		private void toggleTimeSelectionStateMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Enabling first resets all three times to the controller's defaults, so the selection
			// starts from them. Disabling leaves the stored times untouched.
			if (_timeAndSpanController.SelectionState == SelectionState.Disabled)
			{
				var selectionFromTime = _timeAndSpanController.DefaultSelectionFromTime;
				var selectionCenterTime = _timeAndSpanController.DefaultSelectionCenterTime;
				var selectionToTime = _timeAndSpanController.DefaultSelectionToTime;

				// The times are set before the state changes, so the selection is already at the
				// default times when it becomes Enabled.
				_timeAndSpanController.SetSelectionTimes(selectionFromTime, selectionCenterTime, selectionToTime, false, false, false);
				_timeAndSpanController.SelectionState = SelectionState.Enabled;
			}
			else
			{
				_timeAndSpanController.SelectionState = SelectionState.Disabled;
			}
		}

		private void playSelectionStateMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// Toggle timeline to play state by setting time stop and then fwd
			_appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
			// The jump to the selection start happens while playback is stopped. The false flag is
			// passed through unchanged.
			_timeAndSpanController.SetTimelineTime(_timeAndSpanController.SelectionFromTime, false);
			_appearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
		}

		private void selectSelectionTimeMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// The From, Center and To select-time items all share this handler. It ignores the
			// sender, so each one opens the same selection-times popup.
			TimelineSelectTimePopupHelper.OpenAndHandleSelectSelectionTimes(_timeAndSpanController, _appearanceAndBehaviourController, _contextMenu.PlacementTarget);
		}

		#endregion //Menu item event handling

		/// <summary>
		/// The header text goes into Data. A null handler leaves the item with no click action. By
		/// default an item is not checkable, is unchecked and closes the menu when clicked.
		/// </summary>
		private VideoOSContextMenuItem CreateMenuItem(string header, object tag, RoutedEventHandler clickHandler, bool isCheckable = false, bool isChecked = false, bool staysOpenOnClick = false)
		{
			VideoOSContextMenuItem menuItem = new VideoOSContextMenuItem();
			menuItem.Data = header;
			menuItem.Tag = tag;
			if (clickHandler != null)
				menuItem.Click += clickHandler;
			menuItem.IsCheckable = isCheckable;
			menuItem.IsChecked = isChecked;
			menuItem.StaysOpenOnClick = staysOpenOnClick;
			return menuItem;
		}

		#endregion //Private methods
	}
}
