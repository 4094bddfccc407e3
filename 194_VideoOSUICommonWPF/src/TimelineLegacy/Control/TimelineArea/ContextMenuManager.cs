/*
 * Builds and runs the right-click menu of a timeline. Init creates a fixed set of built-in items,
 * plus one submenu entry per configured span, and wires each item to a handler that either changes
 * the time-and-span controller or opens a time-picking popup. ShowContextMenu is called each time
 * the menu should open. It collapses every built-in item, shows those that suit the given mode,
 * applies the controller's feature switches, works out checked and enabled states from the current
 * times, and syncs caller-registered custom items. Init must run before the menu is shown or
 * queried, because the menu and built-in item fields stay null until then.
 */
using VideoOS.UI.Common.WPF.TimelineLegacy.Control.Controllers;
using VideoOS.UI.Common.WPF.TimelineLegacy.Control.Data;
using VideoOS.UI.Common.WPF.TimelineLegacy.Control.TimelineArea.resources;
using VideoOS.UI.Common.WPF.TimelineLegacy.Control.UIControls.SelectTimePopup;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.TimelineLegacy.Control.TimelineArea
{
  /// <summary>
  /// Manages the timeline context menu.
  /// </summary>
  internal class ContextMenuManager
  {
    #region Private fields
    private TimeAndSpanController _timeAndSpanController;
    private AppearanceAndBehaviourController _appearanceAndBehaviourController;
    /// <summary>
    /// Replaced on every Init. Its PlacementTarget, the parent passed to Init, is also the anchor
    /// for the popups opened by the select-time handlers.
    /// </summary>
    private ContextMenu _contextMenu;
    /// <summary>
    /// Built-in items created by Init. ShowContextMenu only toggles their visibility and enabled
    /// state; it never adds or removes them.
    /// </summary>
    private MenuItem _selectTimeMenuItem;
    private MenuItem _spanMenuItem;
    private MenuItem _setSelectionFromMenuItem;
    private MenuItem _setSelectionCenterMenuItem;
    private MenuItem _setSelectionToMenuItem;
    private MenuItem _selectSelectionFromTimeMenuItem;
    private MenuItem _selectSelectionCenterTimeMenuItem;
    private MenuItem _selectSelectionToTimeMenuItem;
    private MenuItem _toggleTimeSelectionStateMenuItem;
    private MenuItem _playSelectionMenuItem;
    /// <summary>
    /// Caller-registered items paired with the mode they belong to. One item may appear under
    /// several modes, and the same pair can be added more than once because nothing checks for
    /// duplicates.
    /// </summary>
    private List<KeyValuePair<ContextMenuMode, MenuItem>> _customMenuItems = new List<KeyValuePair<ContextMenuMode, MenuItem>>();
    #endregion
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="ContextMenuManager"/> class.
    /// </summary>
    public ContextMenuManager()
    {

    }
    #endregion
    #region API
    /// <summary>
    /// Initializes the timeline context menu.
    /// </summary>
    /// <param name="timeAndSpanController"><see cref="TimeAndSpanController"/>.</param>
    /// <param name="appearanceAndBehaviourController"><see cref="AppearanceAndBehaviourController"/>.</param>
    /// <param name="parent">Contexts menu parent.</param>
    public void Init(TimeAndSpanController timeAndSpanController,
      AppearanceAndBehaviourController appearanceAndBehaviourController, UIElement parent)
    {
      _timeAndSpanController = timeAndSpanController;
      _appearanceAndBehaviourController = appearanceAndBehaviourController;

      // Emptying the old menu detaches any custom items that ShowContextMenu added to it. A WPF
      // element can sit in only one items collection at a time, so they can then be added to the
      // new menu.
      if (_contextMenu != null)
      {
        _contextMenu.Items.Clear();
      }

      _contextMenu = new ContextMenu();
      _contextMenu.PlacementTarget = parent;

      // No handler is passed for the span parent item below: it only opens its submenu.
      _selectTimeMenuItem = CreateMenuItem(Strings.SelectTimeContextMenuItemText, null, selectTimeMenuItem_Click);

      _spanMenuItem = CreateMenuItem(Strings.SpanContextMenuItemText, null, null);

      // Each span's submenu item keeps its TimelineSpan in Tag. spanMenuItem_Click reads it back
      // to apply the span, and ShowContextMenu reads it to tick the current one.
      foreach (TimelineSpan timelineSpan in _appearanceAndBehaviourController.TimelineSpans)
      {
        _spanMenuItem.Items.Add(CreateMenuItem(timelineSpan.Text, timelineSpan, spanMenuItem_Click));
      }

      _setSelectionFromMenuItem = CreateMenuItem(Strings.SetSelectionFromContextMenuItemText, null,
        setSelectionFromMenuItem_Click);

      _setSelectionCenterMenuItem = CreateMenuItem(Strings.SetSelectionCenterContextMenuItemText, null,
        setSelectionCenterMenuItem_Click);

      _setSelectionToMenuItem = CreateMenuItem(Strings.SetSelectionToContextMenuItemText, null,
        setSelectionToMenuItem_Click);

      // The three select-selection-time items share one handler; the popup helper receives only
      // the controllers and anchor, not the item that was clicked.
      _selectSelectionFromTimeMenuItem = CreateMenuItem(Strings.SelectSelectionFromTimeContextMenuItemText, null,
        selectSelectionTimeMenuItem_Click);

      _selectSelectionCenterTimeMenuItem = CreateMenuItem(Strings.SelectSelectionCenterTimeContextMenuItemText, null,
        selectSelectionTimeMenuItem_Click);

      _selectSelectionToTimeMenuItem = CreateMenuItem(Strings.SelectSelectionToTimeContextMenuItemText, null,
        selectSelectionTimeMenuItem_Click);

      _playSelectionMenuItem = CreateMenuItem(Strings.PlaySelectionContextMenuItemText, null,
        playSelectionStateMenuItem_Click);

      _toggleTimeSelectionStateMenuItem = CreateMenuItem(Strings.ToggleTimeSelectionStateContextMenuItem, null,
        toggleTimeSelectionStateMenuItem_Click, isCheckable: true);

      // The order of these Adds is the display order; custom items are appended after them when
      // the menu is shown.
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

      // TryFindResource returns null when the key is missing, so the menu then keeps its default
      // style rather than failing.
      _contextMenu.Style = (Style)_appearanceAndBehaviourController.TimelineStyles.TryFindResource("TimelineContextMenuStyle");
    }

    /// <summary>
    /// Gets a value indicating whether the context menu is open.
    /// </summary>
    public bool IsContextMenuOpen
    {
      // Reads the live WPF state, so it also turns false when the user dismisses the menu.
      get { return _contextMenu.IsOpen; }
    }

    /// <summary>
    /// Shows the timeline context menu.
    /// </summary>
    public void ShowContextMenu(ContextMenuMode contextMenuMode)
    {
      // Hide everything from the start

      _selectTimeMenuItem.Visibility = Visibility.Collapsed;
      // Collapsing everything first is what lets the visibility checks further down treat Visible
      // as "chosen for this mode".
      _spanMenuItem.Visibility = Visibility.Collapsed;
      _setSelectionFromMenuItem.Visibility = Visibility.Collapsed;
      _setSelectionCenterMenuItem.Visibility = Visibility.Collapsed;
      _setSelectionToMenuItem.Visibility = Visibility.Collapsed;
      _selectSelectionFromTimeMenuItem.Visibility = Visibility.Collapsed;
      _selectSelectionCenterTimeMenuItem.Visibility = Visibility.Collapsed;
      _selectSelectionToTimeMenuItem.Visibility = Visibility.Collapsed;
      _playSelectionMenuItem.Visibility = Visibility.Collapsed;
      _toggleTimeSelectionStateMenuItem.Visibility = Visibility.Collapsed;

      // Show menu items depending on mode

      switch (contextMenuMode)
      {
        // A mode with no case here, such as TimelineAll, leaves every built-in item collapsed, so
        // only matching custom items appear.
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

          // Setting selection edges from the center marker only makes sense while a selection
          // exists. The center edge is offered only in FromCenterTo mode.
          if (_timeAndSpanController.SelectionState != SelectionState.Disabled )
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
      }

      // Feature switches override the mode: they hide the toggle or the span submenu even when the
      // switch above made them visible.
      if (!_appearanceAndBehaviourController.UserSelectionControlEnabled)
      {
        _toggleTimeSelectionStateMenuItem.Visibility = Visibility.Collapsed;
      }

      if (!_appearanceAndBehaviourController.ShowSpanContextMenuItem)
      {
        _spanMenuItem.Visibility = System.Windows.Visibility.Collapsed;
      }

      if (_spanMenuItem.Visibility == Visibility.Visible)
      {
        foreach (MenuItem menuItem in _spanMenuItem.Items)
        {
          TimelineSpan timelineSpan = (TimelineSpan)menuItem.Tag;

          // Ticks the span equal to the controller's target span and unticks the rest. If no
          // configured span matches exactly, none is ticked.
          if (timelineSpan.TimeSpan == _timeAndSpanController.TargetTimelineSpan)
          {
            menuItem.IsChecked = true;
          }
          else
          {
            menuItem.IsChecked = false;
          }
        }
      }

      // Moving From to the timeline time is refused if it would pass the center (FromCenterTo
      // only) or To, or would not change anything. Example: From 10:00, To 10:30, timeline 10:40
      // gives To < timeline, so the item is disabled.
      if (_setSelectionFromMenuItem.Visibility == Visibility.Visible)
      {
        bool isEnabled = true;

        if (_timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
        {
          if (_timeAndSpanController.SelectionCenterTime < _timeAndSpanController.TimelineTime)
          {
            isEnabled = false;
          }
        }

        if (_timeAndSpanController.SelectionToTime < _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        if (_timeAndSpanController.SelectionFromTime == _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        _setSelectionFromMenuItem.IsEnabled = isEnabled;
      }

      // Center may only move to a time inside [From, To] that differs from the current center.
      // Example: From 10:00, To 10:30, center 10:10 and timeline 10:15 is enabled; timeline 10:45
      // is disabled.
      if (_setSelectionCenterMenuItem.Visibility == Visibility.Visible)
      {
        bool isEnabled = true;

        if (_timeAndSpanController.SelectionFromTime > _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }
        else if (_timeAndSpanController.SelectionToTime < _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        if (_timeAndSpanController.SelectionCenterTime == _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        _setSelectionCenterMenuItem.IsEnabled = isEnabled;
      }

      // Mirror of the From rule: To must not drop before the center (FromCenterTo only) or before
      // From, and must actually change.
      if (_setSelectionToMenuItem.Visibility == Visibility.Visible)
      {
        bool isEnabled = true;

        if (_timeAndSpanController.SelectionMode == SelectionMode.FromCenterTo)
        {
          if (_timeAndSpanController.SelectionCenterTime > _timeAndSpanController.TimelineTime)
          {
            isEnabled = false;
          }
        }

        if (_timeAndSpanController.SelectionFromTime > _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        if (_timeAndSpanController.SelectionToTime == _timeAndSpanController.TimelineTime)
        {
          isEnabled = false;
        }

        _setSelectionToMenuItem.IsEnabled = isEnabled;
      }

      // Re-synced on every open, because clicking a checkable item flips IsChecked on its own and
      // the selection state can also change elsewhere.
      if (_toggleTimeSelectionStateMenuItem.Visibility == Visibility.Visible)
      {
        if (_timeAndSpanController.SelectionState == SelectionState.Disabled)
        {
          _toggleTimeSelectionStateMenuItem.IsChecked = false;
        }
        else
        {
          _toggleTimeSelectionStateMenuItem.IsChecked = true;
        }
      }

      // Add/Remove custome menu items

      foreach (KeyValuePair<ContextMenuMode, MenuItem> pair in _customMenuItems)
      {
        // TimelineAll matches every mode. The Contains checks keep an item from being added twice,
        // and an item is removed only when none of its registrations match the mode.
        if (pair.Key == contextMenuMode || pair.Key == ContextMenuMode.TimelineAll)
        {
          // Example: an item registered for TimelineNormal and TimelineCenterMarker, shown in
          // CenterMarker mode. The Normal pair misses, but Exists finds the CenterMarker pair, so
          // the item stays; the matching pair adds it only if absent.
          if (!_contextMenu.Items.Contains(pair.Value))
          {
            _contextMenu.Items.Add(pair.Value);
          }
        }
        else
        {
          if (_contextMenu.Items.Contains(pair.Value) && !_customMenuItems.Exists(p => p.Value == pair.Value &&
            (p.Key == contextMenuMode || p.Key == ContextMenuMode.TimelineAll)))
          {
            _contextMenu.Items.Remove(pair.Value);
          }
        }
      }

      // Opening comes last so that visibility, enabled states and custom items are all settled
      // before the menu appears.
      _contextMenu.IsOpen = true;
    }

    /// <summary>
    /// Adds custom context menu item.
    /// </summary>
    /// <param name="menuItem"><see cref="MenuItem"/>.</param>
    /// <param name="contextMenuMode"><see cref="ContextMenuMode"/>.</param>
    public void AddContextMenuItem(MenuItem menuItem, ContextMenuMode contextMenuMode)
    {
      // Only records the pair; the item reaches the menu on the next ShowContextMenu whose mode
      // matches.
      _customMenuItems.Add(new KeyValuePair<ContextMenuMode, MenuItem>(contextMenuMode, menuItem));
    }

    /// <summary>
    /// Removes custom context menu item.
    /// </summary>
    /// <param name="menuItem"><see cref="MenuItem"/>.</param>
    /// <param name="contextMenuMode"><see cref="ContextMenuMode"/>.</param>
    public void RemoveContextMenuItem(MenuItem menuItem, ContextMenuMode contextMenuMode)
    {
      // Removes only the first pair matching both mode and item, yet always takes the item out of
      // the live menu. If another registration remains, the next matching ShowContextMenu adds it
      // back.
      foreach (KeyValuePair<ContextMenuMode, MenuItem> pair in _customMenuItems)
      {
        if (pair.Key == contextMenuMode && pair.Value == menuItem)
        {
          _customMenuItems.Remove(pair);
          _contextMenu.Items.Remove(pair.Value);
          // Returning right after the list changes keeps the foreach from moving on over a
          // modified list, which would throw.
          return;
        }
      }
    }
    #endregion
    #region Event handling
    void selectTimeMenuItem_Click(object sender, RoutedEventArgs e)
    {
      // The popup is anchored at the element given to Init as the menu's parent.
      TimelineSelectTimePopupHelper.OpenAndHandleSelectTimelineTime(_timeAndSpanController,
        _appearanceAndBehaviourController, _contextMenu.PlacementTarget);
    }

    void spanMenuItem_Click(object sender, RoutedEventArgs e)
    {
      MenuItem menuItem = (MenuItem)sender;

      TimelineSpan span = (TimelineSpan)menuItem.Tag;

      // The Tag was set in Init to the span this submenu item stands for.
      _timeAndSpanController.SetSpan(span.TimeSpan, true);
    }

    void setSelectionFromMenuItem_Click(object sender, RoutedEventArgs e)
    {
      // Each set-edge handler replaces one of the three selection times with the timeline time and
      // keeps the other two. The single true flag sits in the same position as the replaced time.
      _timeAndSpanController.SetSelectionTimes(_timeAndSpanController.TimelineTime,
        _timeAndSpanController.SelectionCenterTime, _timeAndSpanController.SelectionToTime, true, false, false);
    }

    void setSelectionCenterMenuItem_Click(object sender, RoutedEventArgs e)
    {
      _timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime,
        _timeAndSpanController.TimelineTime, _timeAndSpanController.SelectionToTime, false, true, false);
    }

    void setSelectionToMenuItem_Click(object sender, RoutedEventArgs e)
    {
      _timeAndSpanController.SetSelectionTimes(_timeAndSpanController.SelectionFromTime,
        _timeAndSpanController.SelectionCenterTime, _timeAndSpanController.TimelineTime, false, false, true);
    }

    void toggleTimeSelectionStateMenuItem_Click(object sender, RoutedEventArgs e)
    {
      // Enabling starts from the controller's default From/Center/To times, set before the state
      // flips, rather than from whatever times remained from an earlier selection.
      if (_timeAndSpanController.SelectionState == SelectionState.Disabled)
      {
        DateTime selectionFromTime = _timeAndSpanController.DefaultSelectionFromTime;
        DateTime selectionCenterTime = _timeAndSpanController.DefaultSelectionCenterTime;
        DateTime selectionToTime = _timeAndSpanController.DefaultSelectionToTime;

        _timeAndSpanController.SetSelectionTimes(selectionFromTime, selectionCenterTime, selectionToTime, false, false, false);
        _timeAndSpanController.SelectionState = SelectionState.Enabled;
      }
      else
      {
        _timeAndSpanController.SelectionState = SelectionState.Disabled;
      }
    }

    void playSelectionStateMenuItem_Click(object sender, RoutedEventArgs e)
    {
      // Stops playback, moves the timeline to the selection start, then plays forward from there,
      // in that order.
      _appearanceAndBehaviourController.PlaybackState = PlaybackState.Stopped;
      _timeAndSpanController.SetTimelineTime(_timeAndSpanController.SelectionFromTime, false);
      _appearanceAndBehaviourController.PlaybackState = PlaybackState.Forward;
    }

    void selectSelectionTimeMenuItem_Click(object sender, RoutedEventArgs e)
    {
      TimelineSelectTimePopupHelper.OpenAndHandleSelectSelectionTimes(_timeAndSpanController,
        _appearanceAndBehaviourController, _contextMenu.PlacementTarget);
    }
    #endregion
    #region Helpers
    /// <summary>
    /// Every item, including span submenu entries, takes the shared item style. If TryFindResource
    /// finds no such key, the cast of null leaves the default style in place.
    /// </summary>
    MenuItem CreateMenuItem(string header, object tag, RoutedEventHandler clickHandler,
      bool isCheckable = false, bool isChecked = false, bool staysOpenOnClick = false)
    {
      MenuItem result = new MenuItem();
      result.Header = header;
      result.Tag = tag;

      if (clickHandler != null)
      {
        result.Click += clickHandler;
      }

      result.IsCheckable = isCheckable;
      result.IsChecked = isChecked;
      result.StaysOpenOnClick = staysOpenOnClick;

      result.Style = (Style)_appearanceAndBehaviourController.TimelineStyles.TryFindResource("TimelineMenuItemStyle");

      return result;
    }
    #endregion
  }
}
