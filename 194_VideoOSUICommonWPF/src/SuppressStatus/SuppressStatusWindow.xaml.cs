using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using VideoOS.UI.Common.WPF.Resources;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;

namespace VideoOS.UI.Common.WPF.SuppressStatus
{
    /// <summary>
    /// Suppress Status item window.
    /// </summary>
    public partial class SuppressStatusWindow : Window
    {
        /// <summary>
        /// Store the <see cref="SuppressStatusWindowCallback"/> item.
        /// </summary>
        private SuppressStatusWindowCallback _callBack;

        /// <summary>
        /// Store the <see cref="SuppressStatusWindowDeleteCallback"/> item.
        /// </summary>
        private SuppressStatusWindowDeleteCallback _deleteCallBack;

        /// <summary>
        /// Store the <see cref="SuppressStatusWindowConvertTimeCallback"/> item.
        /// </summary>
        private SuppressStatusWindowConvertTimeCallback _convertTimeCallBack;

        /// <summary>
        /// Store the modify menu item.
        /// </summary>
        private MenuItem _suppressStatusModifyMenuItem;

        /// <summary>
        /// Store the delete menu item.
        /// </summary>
        private MenuItem _suppressStatusDeleteMenuItem;

        /// <summary>
        /// Contains a list of ObservableSuppressStatusItems.
        /// </summary>
        private ObservableCollection<ObservableSuppressStatusItem> _observableSuppressStatusCollection = new ObservableCollection<ObservableSuppressStatusItem>();

        /// <summary>
        /// A redirect table for ObservableSuppressStatusItems.
        /// </summary>
        private Dictionary<Guid, ObservableSuppressStatusItem> _lookupSuppressStatusItem = new Dictionary<Guid, ObservableSuppressStatusItem>();

        /// <summary>
        /// Gets the ObservableSuppressStatusCollection.
        /// </summary>
        /// <value>
        /// The observable suppress status collection.
        /// </value>
        public ObservableCollection<ObservableSuppressStatusItem> ObservableSuppressStatusCollection
        {
            // The ListView binds to this through the window's DataContext, which is set to the
            // window itself.
            get
            {
                return _observableSuppressStatusCollection;
            }
        }

        /// <summary>
        /// Gets the string "Timeout".
        /// </summary>
        /// <value>
        /// String "Timeout".
        /// </value>
        public string StrResSuppressStatusTimeOut
        {
            // Used as a bound column header, so the text comes from the localized resources.
            get { return Strings.SuppressStatusTimeOut; }
        }

        /// <summary>
        /// Gets the string "Source".
        /// </summary>
        /// <value>
        /// String "Source".
        /// </value>
        public string StrResSuppressStatusSource
        {
            get { return Strings.SuppressStatusSource; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SuppressStatusWindow"/> class.
        /// </summary>
        /// <param name="callBack">The <see cref="SuppressStatusWindowCallback"/> call back item.</param>
        /// <param name="removeCallBack">The <see cref="SuppressStatusWindowDeleteCallback"/> call back item.</param>
        /// <param name="convertTimeCallBack">The <see cref="SuppressStatusWindowConvertTimeCallback"/> call back item.</param>
        public SuppressStatusWindow(SuppressStatusWindowCallback callBack, SuppressStatusWindowDeleteCallback removeCallBack, SuppressStatusWindowConvertTimeCallback convertTimeCallBack)
        {
            InitializeComponent();

            FlowDirection = RtlUtility.SelectedFlowDirection;

            _callBack = callBack;
            _deleteCallBack = removeCallBack;
            _convertTimeCallBack = convertTimeCallBack;

            // The menu is built in code: Modify is at index 0 and Delete at index 1, and both are
            // enabled or disabled in ContextMenuOpening.
            ContextMenu suppressStatusAlarmsContextMenu = new ContextMenu();

            _suppressStatusListView.ContextMenu = suppressStatusAlarmsContextMenu;
            _suppressStatusModifyMenuItem = new MenuItem();
            _suppressStatusModifyMenuItem.Header = Strings.SuppressStatusContextMenuModify;
            _suppressStatusListView.ContextMenu.Items.Insert(0, _suppressStatusModifyMenuItem);
            _suppressStatusDeleteMenuItem = new MenuItem();
            _suppressStatusDeleteMenuItem.Header = Strings.SuppressStatusContextMenuDelete;
            _suppressStatusListView.ContextMenu.Items.Insert(1, _suppressStatusDeleteMenuItem);
            _suppressStatusModifyMenuItem.Click += new RoutedEventHandler(_suppressStatusModifyMenuItem_Click);
            _suppressStatusDeleteMenuItem.Click += new RoutedEventHandler(_suppressStatusDeleteMenuItem_Click);
        }

        /// <summary>
        /// Event handler for Window Closing event. Unregisters events.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Detaches the handlers attached in the constructor when the window closes.
            if (_suppressStatusModifyMenuItem != null)
            {
                _suppressStatusModifyMenuItem.Click -= new RoutedEventHandler(_suppressStatusModifyMenuItem_Click);
            }

            if (_suppressStatusDeleteMenuItem != null)
            {
                _suppressStatusDeleteMenuItem.Click -= new RoutedEventHandler(_suppressStatusDeleteMenuItem_Click);
            }
        }

        /// <summary>
        /// Update list of items in suppress status window.
        /// </summary>
        /// <param name="suppressStatusAlarms">Items</param>
        /// <param name="serverId">Server ID</param>
        public void Update(SuppressStatusListItem[] suppressStatusAlarms, object serverId)
        {
            // A fresh Guid marks this refresh. Every incoming item gets it, whether it is updated
            // or newly added, and afterwards any item still carrying an older Guid is no longer
            // reported and is removed. Example: if the list holds A and B and the new array holds
            // B and C, then B is updated, C is added and A is removed.
            Guid updateId = Guid.NewGuid();

            foreach (SuppressStatusListItem suppressStatusAlarm in suppressStatusAlarms)
            {
                // Items are matched by SuppressStatusItemId, so an existing row keeps its place
                // and only its data is replaced. A repeated id in the array updates the same row
                // twice, and the last copy wins.
                if (_lookupSuppressStatusItem.ContainsKey(suppressStatusAlarm.SuppressStatusItemId))
                {
                    _lookupSuppressStatusItem[suppressStatusAlarm.SuppressStatusItemId].SuppressStatusItem = suppressStatusAlarm;
                    _lookupSuppressStatusItem[suppressStatusAlarm.SuppressStatusItemId].UpdateId = updateId;
                }
                else
                {
                    // The server id is stored only when a row is first created. Later updates of
                    // the same id keep the original server id.
                    var item = new ObservableSuppressStatusItem(suppressStatusAlarm, serverId);
                    _lookupSuppressStatusItem.Add(suppressStatusAlarm.SuppressStatusItemId, item);
                    item.UpdateId = updateId;
                    _observableSuppressStatusCollection.Add(item);
                }
            }
            // Walks backward so RemoveAt does not shift the indices not yet visited.
            for (int suppressStatusAlarmIndex = _observableSuppressStatusCollection.Count - 1; suppressStatusAlarmIndex >= 0; suppressStatusAlarmIndex--)
            {
                if (_observableSuppressStatusCollection[suppressStatusAlarmIndex].UpdateId != updateId)
                {
                    // The dictionary entry is removed first, while the index still points at the
                    // item.
                    _lookupSuppressStatusItem.Remove(_observableSuppressStatusCollection[suppressStatusAlarmIndex].SuppressStatusItem.SuppressStatusItemId);
                    _observableSuppressStatusCollection.RemoveAt(suppressStatusAlarmIndex);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the _suppressStatusModifyMenuItem control. Open modify window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void _suppressStatusModifyMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedItem is the first selected row, or null when nothing is selected.
                ObservableSuppressStatusItem observableSuppressStatusItem = _suppressStatusListView.SelectedItem as ObservableSuppressStatusItem;

                if (observableSuppressStatusItem != null)
                {
                    SuppressStatusListItem listItem = observableSuppressStatusItem.SuppressStatusItem;

                    if (listItem != null)
                    {
                        var suppressStatusSetupWindow = new SuppressStatusSetupWindow(listItem, observableSuppressStatusItem.ServerId, true, _callBack, _convertTimeCallBack);
                        // The window's merged dictionaries are shared with the dialog so it uses
                        // the same themed styles.
                        foreach (ResourceDictionary globalResourceDictionary in Resources.MergedDictionaries)
                        {
                            suppressStatusSetupWindow.Resources.MergedDictionaries.Add(globalResourceDictionary);
                        }

                        // The owner is set through the window handle. With CenterOwner the dialog
                        // opens centered over this window.
                        var interopHelper = new WindowInteropHelper(suppressStatusSetupWindow);
                        // Make this window the owner of the new window
                        interopHelper.Owner = new WindowInteropHelper(this).Handle;
                        // Modal. Changes go through the callback, and the list shows them only
                        // after Update is called again.
                        suppressStatusSetupWindow.ShowDialog();
                    }
                }
            }
            catch
            {
                // Something went wrong.
            }
        }

        /// <summary>
        /// Handles the Click event of the _suppressStatusDeleteMenuItem control. Delete selected items.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void _suppressStatusDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is swallowed, so a failing delete also skips the remaining selected
            // items.
            try
            {
                foreach (ObservableSuppressStatusItem observableSuppressStatusItem in _suppressStatusListView.SelectedItems)
                {
                    SuppressStatusListItem listItem = observableSuppressStatusItem.SuppressStatusItem;
                    if (listItem != null)
                    {
                        // Only asks the callback to delete. Rows leave the list only when a later
                        // Update no longer includes them.
                        _deleteCallBack.Invoke(listItem.SuppressStatusItemId, listItem.SourceId, observableSuppressStatusItem.ServerId);
                    }
                }
            }
            catch
            {
                // Something went wrong.
            }
        }

        /// <summary>
        /// Handles the ContextMenuOpening event of the _suppressStatusListView control. Administer menu items.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.ContextMenuEventArgs"/> instance containing the event data.</param>
        private void _suppressStatusListView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Modify is disabled for multiple selections because it opens a single item. With no
            // selection it stays enabled, but the click handler then does nothing.
            if (_suppressStatusListView.SelectedItems.Count > 1)
            {
                _suppressStatusModifyMenuItem.IsEnabled = false;
            }
            else
            {
                _suppressStatusModifyMenuItem.IsEnabled = true;
            }
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the _suppressStatusListView control. Open modify window.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void _suppressStatusListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click opens the same modify dialog as the Modify menu item, for the first
            // selected row.
            try
            {
                ObservableSuppressStatusItem observableSuppressStatusItem = _suppressStatusListView.SelectedItem as ObservableSuppressStatusItem;

                if (observableSuppressStatusItem != null)
                {
                    SuppressStatusListItem listItem = observableSuppressStatusItem.SuppressStatusItem;

                    if (listItem != null)
                    {
                        var suppressStatusSetupWindow = new SuppressStatusSetupWindow(listItem, observableSuppressStatusItem.ServerId, true, _callBack, _convertTimeCallBack);
                        foreach (ResourceDictionary globalResourceDictionary in Resources.MergedDictionaries)
                        {
                            suppressStatusSetupWindow.Resources.MergedDictionaries.Add(globalResourceDictionary);
                        }

                        var interopHelper = new WindowInteropHelper(suppressStatusSetupWindow);
                        // Make this window the owner of the new window
                        interopHelper.Owner = new WindowInteropHelper(this).Handle;
                        suppressStatusSetupWindow.ShowDialog();
                    }
                }
            }
            catch
            {
                // Something went wrong.
            }
        }
    }
}
