/*
 * Abstract WPF base control for alarm list views. It builds a FilterManager and a ColumnController
 * for the given mode, makes the FilterManager the data context of the list, grid and filter
 * panels, and passes UI events on to protected virtual On* hooks that derived views override. The
 * constructor wires handlers, registers for time-zone and theme messages, builds the context menus
 * and restores the columns from the manager's saved layout. Init then loads servers on a pool
 * thread and hands them to AddServers on the UI thread, and puts the sort arrow on the Time
 * column. Close undoes the subscriptions, writes the column layout back to the manager as XML
 * text, and then calls OnClose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Forms.Integration;
using System.ComponentModel;
using System.Timers;
using System.Windows.Markup;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Client;
using VideoOS.UI.Common.WPF.LoadAndGrowTreeView;
using VideoOS.EventServer.AlarmPlugin.Shared;
using VideoOS.UI.Common.WPF;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.Notify;
using Microsoft.Win32;
using System.Text;
using System.Threading;

#pragma warning disable 108
#pragma warning disable 1591

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
	/// <summary>
	/// This class holds the all of the visual 'Properties' columns/controls within the AlarmView class.
	/// All code present to support the control's states, commands, to visually make the control up of internal components and 
	/// external data.
	/// </summary>
	public abstract partial class View : UserControl
	{
		public ColumnController ColumnController
		{
			get { return _columnController; }
			set { _columnController = value; }
		}

		/// <summary>
		/// Backed by ModeProperty, whose default is ViewMode.Alarm.
		/// </summary>
		public ModeController.ViewMode Mode
		{
			get { return (ModeController.ViewMode)GetValue(ModeProperty); }
			set { SetValue(ModeProperty, value); }
		}

		public bool ShowReporting
		{
			get { return (bool)GetValue(ShowReportingProperty); }
			set { SetValue(ShowReportingProperty, value); }
		}

		public bool DisabledAllowed
		{
			get { return (bool)GetValue(DisabledAllowedProperty); }
			set { SetValue(DisabledAllowedProperty, value); }
		}
		
		public bool ShowDisabledAlarmsButton
		{
			get { return (bool)GetValue(ShowDisabledAlarmsButtonProperty); }
			set { SetValue(ShowDisabledAlarmsButtonProperty, value); }
		}


	    internal static Guid HotzoneKind = new Guid("fb908a91-c777-4b52-8ebc-b529b44093c4");

		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode", typeof(ModeController.ViewMode), typeof(View), new FrameworkPropertyMetadata(ModeController.ViewMode.Alarm));

		public static readonly DependencyProperty ShowReportingProperty = DependencyProperty.Register("ShowReporting", typeof(bool), typeof(View), new FrameworkPropertyMetadata(false));

		public static readonly DependencyProperty DisabledAllowedProperty = DependencyProperty.Register("DisabledAllowed", typeof(bool), typeof(View), new FrameworkPropertyMetadata(true));

		public static readonly DependencyProperty ShowDisabledAlarmsButtonProperty = DependencyProperty.Register("ShowDisabledAlarmsButton", typeof(bool), typeof(View), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// _manager supplies the column layout read in the constructor and receives the layout
		/// written by SaveConfiguration; _parent receives the click and double-click notifications
		/// from the title bar, expander and grid.
		/// </summary>
		protected AlarmViewItemManager _manager;
		protected AlarmViewItemUserControl _parent;
		protected FilterManager _filterManager;

		private ColumnController _columnController;
		private MenuItem _printMenuItem;

		private ContextMenu _alarmListContextMenu;
		private ContextMenu _alarmListHeaderContextMenu;
		private ModeController _modeController = new ModeController();

		#region Class members
		/// <summary>
		/// Together with the 300 ms timer this detects double clicks in HandleItemDoubleClick: a
		/// second click before the timer elapses counts as a double click.
		/// </summary>
		private int _clickCount;
		private System.Timers.Timer _clickCountTimer = new System.Timers.Timer(300);
		/// <summary>
		/// Tokens returned by RegisterReceiver, kept so Close can unregister the same receivers.
		/// </summary>
		private object _timeZoneReceiver;
		private object _themeChangedReceiver;

		/// <summary>
		/// Used with Dispatcher.BeginInvoke to move the server list from the pool thread in
		/// GetServers to the UI thread.
		/// </summary>
		private delegate void AddServersDelegate(List<VideoOS.Platform.Item> items);
		protected ObservableCollection<ServerStatusItemData> _statusItems = new ObservableCollection<ServerStatusItemData>();
		protected Dictionary<ServerId, ServerStatusItemData> _serverStatusItemMapping = new Dictionary<ServerId, ServerStatusItemData>();
		protected ObservableCollection<ItemData> _filterItems = new ObservableCollection<ItemData>();
		/// <summary>
		/// Keyed by filter Id; _filterManager_FilterChangedEvent walks these values to move the
		/// selection mark to the active filter.
		/// </summary>
		protected Dictionary<Guid, FilterItemData> _filters = new Dictionary<Guid, FilterItemData>();

		protected ConfigurationClientManager _configurationClientManager = new ConfigurationClientManager();

		/// <summary>
		/// Current sort arrow state: the header that shows the arrow, the adorner drawing it, and
		/// its direction, which starts Descending to match the initial Time arrow.
		/// </summary>
		protected SortAdorner _CurAdorner = null;
		protected GridViewColumnHeader _CurSortCol = null;
		protected ListSortDirection _sortDirection = ListSortDirection.Descending;
		protected object _lastSelection;
		#endregion





		#region Constructs
		/// <summary>
		/// May only be used to satisfy the designer. Do not use.
		/// </summary>
		public View()
		{
		}

		/// <summary>
		/// Initializes all of the options in the component, including the context menu items
		/// </summary>
		public View(ModeController.ViewMode mode, AlarmViewItemUserControl parent, AlarmViewItemManager manager, AlarmNotifyManager alarmNotifyManager)
		{
			AlarmNotifyManager = alarmNotifyManager;
			ClientControl.Instance.RegisterUIControlForAutoTheming(this);
			// The named controls used below (_alarmListView, _alarmFilterExpander and others) only
			// exist after InitializeComponent has run.
			InitializeComponent();
			// The timer starts disabled; HandleItemDoubleClick enables it on a first click.
			_clickCountTimer.Elapsed += new ElapsedEventHandler(_clickCountTimer_Elapsed);
			_clickCountTimer.Enabled = false;
			_manager = manager;
			_parent = parent;

			// Both are built from the same mode, so the filter and the column set match the kind
			// of view.
			_filterManager = new FilterManager(mode);
			_columnController = new ColumnController(mode);

			// The controller needs the GridView before InitializeColumns below can apply the saved
			// layout to it.
			_columnController.GridView = _alarmListView.View as GridView;
			
			// These four elements share one FilterManager as data context; TimeZoneChangeHandler
			// rebinds two of them to refresh the displayed times.
			_alarmListView.DataContext = _filterManager;
			_alarmViewGrid.DataContext = _filterManager;
			_alarmFilterExpander.DataContext = _filterManager;
			_expanderGrid.DataContext = _filterManager;
			// handledEventsToo is true, so drags on header thumbs reach Thumb_DragDelta even after
			// the header has handled the event.
			_alarmListView.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(Thumb_DragDelta), true);
			_alarmListView.KeyDown += _alarmListView_KeyDown;

			_alarmFilterExpander.MouseRightButtonDown += _alarmFilterExpander_MouseRightButtonDown;
			_treeViewTitleBar.MouseLeftButtonDown += _treeViewTitleBar_MouseLeftButtonDown;
			_treeViewTitleBar.MouseRightButtonDown += _treeViewTitleBar_MouseRightButtonDown;

			_filterManager.FilterChangedEvent += new FilterManager.FilterChangedHandler(_filterManager_FilterChangedEvent);

			_timeZoneReceiver = EnvironmentManager.Instance.RegisterReceiver(TimeZoneChangeHandler, new MessageIdFilter("SmartClient.SmartClientTimeZoneChangedIndication"));
			
			_themeChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(ThemeChangeHandler, new MessageIdFilter(VideoOS.Platform.Messaging.MessageId.SmartClient.ThemeChangedIndication));
			SetContextMenu();
			// Restores column order, width and visibility from the same XML text that
			// SaveConfiguration writes on Close, using the configuration client of the current
			// site.
			_columnController.InitializeColumns(_manager.ColumnConfiguration, _configurationClientManager.GetConfigurationClient(EnvironmentManager.Instance.CurrentSite.ServerId));
			SetThemedIcons();
		}

		/// <summary>
		/// Fires 300 ms after a first click without a second one; the count resets, so the next
		/// click is treated as a first click again.
		/// </summary>
		void _clickCountTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			_clickCount = 0;
			_clickCountTimer.Enabled = false;
		}
		#endregion

		public virtual void Init()
		{
			// Server lookup runs on a thread-pool thread so the UI is not blocked; the results
			// come back through AddServers.
			ThreadPool.QueueUserWorkItem(GetServers);
			_filterManager.SetFilter(Guid.NewGuid());
			// Needs an adorner layer; if the control is not yet in a visual tree, no sort arrow is
			// drawn.
			InitHeaders();
		}

		/// <summary>
		/// Allows the Control to perform clean up upon the close event. Unhooks the event handlers,
		/// saves the column configuration and lets derived views clean up.
		/// </summary>
		public virtual void Close()
		{
			// The steps undo the constructor's subscriptions. The column layout is saved while the
			// GridView still holds the user's columns, and OnClose runs last so derived views
			// clean up after the base has finished.
			if(_columnController != null)
			{
				_columnController.Close();
			}
			_alarmListView.KeyDown -= new KeyEventHandler(_alarmListView_KeyDown);
			_alarmFilterExpander.MouseRightButtonDown -= new MouseButtonEventHandler(_alarmFilterExpander_MouseRightButtonDown);
			_treeViewTitleBar.MouseLeftButtonDown -= new MouseButtonEventHandler(_treeViewTitleBar_MouseLeftButtonDown);
			_treeViewTitleBar.MouseRightButtonDown -= new MouseButtonEventHandler(_treeViewTitleBar_MouseRightButtonDown);
			
			if (_filterManager != null)
			{
			    _filterManager.FilterChangedEvent -= new FilterManager.FilterChangedHandler(_filterManager_FilterChangedEvent);
			}
			if(_clickCountTimer != null)
			{
				_clickCountTimer.Elapsed -= _clickCountTimer_Elapsed;
			}
			if(_alarmListContextMenu != null)
			{
				_alarmListContextMenu.Opened -= new RoutedEventHandler(_alarmListViewContextMenu_Opened);
			}
			if(_printMenuItem != null)
			{
				_printMenuItem.Click -= _printMenuItem_Click;
			}
			// The header menu items are rebuilt on every opening, so only the items of the last
			// opening still carry the Click handler.
			foreach (MenuItem item in _alarmListHeaderContextMenu.Items)
			{
				item.Click -= _columnMenuItem_Click;
			}
			EnvironmentManager.Instance.UnRegisterReceiver(_timeZoneReceiver);
			EnvironmentManager.Instance.UnRegisterReceiver(_themeChangedReceiver);
			SaveConfiguration();
			OnClose();
		}

		public abstract void SetMaxRows(int maxRows);

		/// <summary>
		/// Set once in the constructor and exposed to derived views.
		/// </summary>
		protected AlarmNotifyManager AlarmNotifyManager { get; }

		protected FilterManager FilterManager => _filterManager;
		#region Overridables

		/// <summary>
		/// Empty hooks: the private event handlers below call them, and derived views override the
		/// ones they need.
		/// </summary>
		protected virtual void OnTreeViewSelection(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			
		}

		protected virtual void OnSortClick(object sender, RoutedEventArgs e)
		{

		}

		protected virtual void OnListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		protected virtual void OnClose()
		{

		}

		protected virtual void OnItemDoubleClick(object sender, MouseButtonEventArgs e)
		{

		}

		protected virtual void OnFilterExpanderExpanded(object sender, RoutedEventArgs e)
		{

		}

		protected virtual void OnFilterExpanderCollapsed(object sender, RoutedEventArgs e)
		{

		}

		protected virtual void OnAlarmTreeItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
		{

		}

		protected virtual void OnServerTreeNodeChecked(object sender, bool check)
		{
		}

		protected virtual void OnAlarmListViewKeyDown(object sender, KeyEventArgs e)
		{

		}

		protected virtual void OnAlarmListViewContextMenuOpened(object sender, RoutedEventArgs e)
		{

		}

		protected virtual void OnPrintClick()
		{

		}

		protected virtual void OnServerDetected(VideoOS.Platform.Item server)
		{

		}

        protected virtual void OnFilterButtonClick()
        {
        }
		#endregion

		#region Function definitions
		/// <summary>
		/// Saves this views configuration. This method is called upon close in order to save the current user settings
		/// </summary>
		private void SaveConfiguration()
		{
			// Produces one Column element per tagged header, for example
			// <ColumnControllerSetup><Column><Name>Time</Name><Index>0</Index><Width>120</Width><Visible>True</Visible></Column></ColumnControllerSetup>.
			// Columns whose header is not a GridViewColumnHeader, or whose Tag is not a string,
			// are left out.
			StringBuilder s = new StringBuilder();
			s.Append("<ColumnControllerSetup>");

			var gridView = _alarmListView.View as GridView;
			if (gridView != null)
			{
				foreach (GridViewColumnEx col in gridView.Columns)
				{
					var cHeader = col.Header as GridViewColumnHeader;
					if (cHeader != null)
					{
						var colName = cHeader.Tag as String;
						if (colName != null)
						{
							s.Append("<Column>");
							s.Append("<Name>");
							s.Append(colName);
							s.Append("</Name>");

							s.Append("<Index>");
							// The index is the column's current position, so a user's drag
							// reordering is kept.
							s.Append(gridView.Columns.IndexOf(col));
							s.Append("</Index>");

							s.Append("<Width>");
							s.Append(col.ConfiguredWidth);
							s.Append("</Width>");

							s.Append("<Visible>");
							s.Append(_columnController.IsVisibleIgnoreAllowed(colName));
							s.Append("</Visible>");

							s.Append("</Column>");
						}
					}
				}
			}

			s.Append("</ColumnControllerSetup>");

			// The manager keeps the string; the constructor passes it back to InitializeColumns
			// the next time a view is built.
			_manager.ColumnConfiguration = s.ToString();
		}

		private void GetServers(object threadContext)
		{
			var serverReceiver = new ServerReceiver();
			var servers1 = serverReceiver.ServersWithEventServer(-1);
			// BeginInvoke queues AddServers on the UI thread, so overrides can touch bound
			// collections without cross-thread errors.
			Dispatcher.BeginInvoke(new AddServersDelegate(AddServers), servers1);
		}


		/// <summary>
		/// Used to control the column resize being performed. It prevents the columns from being less than 12 pixels in width 
		/// </summary>
		private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
		{
			// Thumbs that are not inside a column header are ignored. A column dragged to 5
			// pixels, for example, is set back to 12.
			Thumb t = e.OriginalSource as Thumb;
			GridViewColumnHeader header = t.TemplatedParent as GridViewColumnHeader;
			if (header == null)
				return;
			if (header.Column.ActualWidth < 12)
			{
				header.Column.Width = 12;
			}
		}

		// checking the tree for a matching ID
		protected ServerId GetServerIdFromGuid(Guid guid, List<Item> items)
		{
			// Depth-first search: folders and servers are not matched themselves but searched
			// through their children, and the first other item whose ServerId.Id equals guid wins.
			// Returns null when nothing matches, including for an empty list.
			foreach (Item item in items)
			{
				if (item.FQID.Kind == Kind.Folder || item.FQID.Kind == Kind.Server)
				{
					ServerId id = GetServerIdFromGuid(guid, item.GetChildren());
					if (id == null)
						continue;
					else
						return id;
				}
				else if (item.FQID.ServerId.Id.Equals(guid))
				{
					return item.FQID.ServerId;
				}
			}

			return null;
		}


		//set up listview header sorting
		public void InitHeaders()
		{
			var gridView = _alarmListView.View as GridView;
			if (gridView != null)
			{
				// Add a sort adorner to the time column
				foreach (GridViewColumn gvc in gridView.Columns)
				{
					var colHeader = gvc.Header as GridViewColumnHeader;
					// Only the first column tagged "Time" gets the arrow, pointing Descending.
					if (colHeader != null && (colHeader.Tag as string) == "Time")
					{
						// _CurSortCol and _CurAdorner are set even when no adorner layer is found;
						// SortClick removes them through a null-conditional call, so that case
						// does no harm.
						_CurSortCol = colHeader;
						_CurAdorner = new SortAdorner(_CurSortCol, ListSortDirection.Descending, "Time");
						var layer = AdornerLayer.GetAdornerLayer(_CurSortCol);
						if (layer == null)
						{
							return;
						}
						layer.Add(_CurAdorner);
						break;
					}
				}
			}
		}

		#endregion


		#region private mthods and event handlers

		#region Context menu handling
		private void SetContextMenu()
		{

			GridView gridView = _alarmListView.View as GridView;

			// The header menu starts empty and is filled each time it opens; the list menu holds
			// only the Print item.
			_alarmListHeaderContextMenu = new ContextMenu();
			gridView.ColumnHeaderContextMenu = _alarmListHeaderContextMenu;
			_alarmListHeaderContextMenu.Opened += _alarmListHeaderContextMenu_Opened;

			_alarmListContextMenu = new ContextMenu();
			_alarmListView.ContextMenu = _alarmListContextMenu;

			_printMenuItem = new MenuItem {Header = _filterManager.StrResCtxMenuPrint};
			_alarmListContextMenu.Items.Add(_printMenuItem);


			if (_alarmListContextMenu != null)
			{
				_alarmListContextMenu.DataContext = _filterManager;
				_alarmListContextMenu.Opened += _alarmListViewContextMenu_Opened;
				if (_printMenuItem != null)
				{
					_printMenuItem.Click += _printMenuItem_Click;
				}
			}
		}


		private void _alarmListHeaderContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Old handlers are detached before Clear so discarded items keep no subscription.
			foreach (MenuItem item in _alarmListHeaderContextMenu.Items)
			{
				item.Click -= _columnMenuItem_Click;
			}
			_alarmListHeaderContextMenu.Items.Clear();
			List<MenuItem> items = new List<MenuItem>();
			foreach (AlarmListColumn c in ColumnController.Columns.Keys)
			{
				// Only columns valid for the current mode and marked Allowed are offered. Each
				// item is checked when its column is visible, and its Tag carries the
				// AlarmListColumn for _columnMenuItem_Click.
				if (ColumnController.IsColumnValidForMode(c) && ColumnController.Columns[c].Allowed)
				{
					var item = new MenuItem();
					item.Header = TranslateColumnName.Translate(c);
					item.IsCheckable = true;
					item.Click += new RoutedEventHandler(_columnMenuItem_Click);
					item.IsChecked = ColumnController.Columns[c].Visible;
					item.Tag = c;
					items.Add(item);
				}
			}
			// Items are sorted with MenuItemComparer before they are added, so the menu order does
			// not depend on the order of the Columns dictionary.
			MenuItemComparer comparer = new MenuItemComparer();
			items.Sort(comparer);
			foreach (MenuItem item in items)
			{
				_alarmListHeaderContextMenu.Items.Add(item);
			}
		}
		#endregion
		#region Date and time ...
		/// <summary>
		/// Setting the data context to null and back forces every binding in the filter panels to
		/// be evaluated again. Items.Refresh then re-renders the alarm rows, so times appear in the
		/// new zone.
		/// </summary>
		private object TimeZoneChangeHandler(Message message, FQID dest, FQID source)
		{
			//Updates the time when changing time zone
			_alarmFilterExpander.DataContext = null;
			_expanderGrid.DataContext = null;
			_alarmFilterExpander.DataContext = _filterManager;
			_expanderGrid.DataContext = _filterManager;
			_alarmListView.UpdateLayout();
			_alarmListView.Items.Refresh();
			_alarmViewGrid.UpdateLayout();
			return null;
		}
		#endregion
		#region Loading Images
		protected BitmapImage LoadBitmap(string name)
		{
			// Pack URI into the plugin assembly's Resources/Icons folder. With OnLoad caching the
			// file is read at EndInit, and Freeze makes the image immutable so it can be shared
			// across threads.
			Uri pictureUri = new Uri("pack://application:,,,/VideoOS.EventServer.AlarmPlugin.SmartClient;component" + @"/Resources/Icons/" + name);
			BitmapImage img = new BitmapImage();
			img.BeginInit();
			img.CacheOption = BitmapCacheOption.OnLoad;
			img.UriSource = pictureUri;
			img.EndInit();
			img.Freeze();
			return img;
		}

		/// <summary>
		/// Sets icons and images of Themed controls to correct theme<br>
		/// Call will be made once at startup in constructor, <br>
		/// and then when regular system themed event indicates theme has been changed
		/// </summary>
		private void SetThemedIcons()
		{
			// Only Dark and Light are handled; for any other theme type both resource entries keep
			// their previous images.
			if (ClientControl.Instance.Theme.ThemeType == ThemeType.Dark)
			{
				Resources["WarningImage"] = LoadBitmap("icn16x16_dark_Warning.png");
				Resources["ThumbImageIcon"] = LoadBitmap("icn16x16_dark_Image.png");

			}
			if (ClientControl.Instance.Theme.ThemeType == ThemeType.Light)
			{
				Resources["WarningImage"] = LoadBitmap("icn16x16_light_Warning.png");
				Resources["ThumbImageIcon"] = LoadBitmap("icn16x16_light_Image.png");

			}
		}


		/// <summary>
		/// Swaps the view's own icons and then tells each filter tree item to update its own theme.
		/// </summary>
		private object ThemeChangeHandler(Message meassage, FQID dest, FQID source)
		{
			SetThemedIcons();

			if (_filterItems != null)
			{
				foreach (ItemData item in _filterItems)
				{
					item.ThemeChange();
				}
			}
			return null;
		}

		#endregion

		private void _columnMenuItem_Click(object sender, RoutedEventArgs e)
		{
			// A checkable MenuItem toggles IsChecked before Click is raised, so IsChecked here is
			// the new visibility of the column in Tag.
			var menuItem = sender as MenuItem;
			if (menuItem != null && menuItem.Tag != null)
			{
				if (menuItem.Tag is AlarmListColumn)
				{
					AlarmListColumn col = (AlarmListColumn)menuItem.Tag;
					ColumnController.VisibilityChanged(col, menuItem.IsChecked);
				}
			}
		}

		protected virtual void _alarmListViewContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// Print is enabled only when exactly one alarm is selected, the ManageAlarms license
			// feature is enabled and the filter manager is online; with two rows selected, for
			// example, it stays disabled.
			bool isManageAlarmLicense = EnvironmentManager.Instance.SystemLicense.IsFeatureEnabled("ManageAlarms");

			_printMenuItem.IsEnabled = _alarmListView.SelectedItems.Count == 1 && isManageAlarmLicense && _filterManager.Online;

			OnAlarmListViewContextMenuOpened(sender, e);
		}

		private void _filterManager_FilterChangedEvent(object sender, FilterChangedArgs args)
		{
			// Keeps the filter tree in step with the active filter: the entry whose Id matches is
			// selected and every other entry is deselected. IsSelected is written only when it
			// differs from the target value.
			foreach (FilterItemData o in _filters.Values)
		    {
		        if (o.Id != args.Filter.Id)
		        {
		            if (o.IsSelected)
		            {
		                o.IsSelected = false;
		            }
		        }
		        else
		        {
		            if (!o.IsSelected)
		            {
                        o.IsSelected = true;
                    }
		        }
		    }
		}

		#region Toolbar button handling
		private void _printMenuItem_Click(object sender, RoutedEventArgs e)
		{
			OnPrintClick();
		}

		private void _alarmTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			OnTreeViewSelection(sender, e);
		}

		/// <summary>
		/// When the click set a new order, the sort arrow moves to the clicked column, in its direction.
		/// </summary>
		private void SortClick(object sender, RoutedEventArgs e)
		{
			// OrderBy is captured before the derived hook runs. The arrow moves only if the sender
			// is a header and the hook left a non-null OrderBy that differs from the captured one.
			// For example, if a click on Priority sets an Ascending order, the Time arrow is
			// removed and an Ascending arrow is drawn on Priority.
			var orderBy = _filterManager.OrderBy;
			OnSortClick(sender, e);
			var column = sender as GridViewColumnHeader;
			if (column == null || _filterManager.OrderBy == null || _filterManager.OrderBy == orderBy)
			{
				return;
			}
			if (_CurSortCol != null && _CurAdorner != null)
			{
				AdornerLayer.GetAdornerLayer(_CurSortCol)?.Remove(_CurAdorner);
			}
			_sortDirection = _filterManager.OrderBy.Order == VideoOS.Platform.Proxy.Alarm.Order.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;
			_CurSortCol = column;
			_CurAdorner = new SortAdorner(column, _sortDirection, column.Tag as string);
			AdornerLayer.GetAdornerLayer(column)?.Add(_CurAdorner);
		}


		private void _alarmListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			OnListViewSelectionChanged(sender, e);
		}
		
		private void Clear_Filter_Button_Click(object sender, RoutedEventArgs e)
		{
            _filterManager.Reset();
        }

		private void Less_Button_Click(object sender, RoutedEventArgs e)
		{
			_filterManager.PreviousPage();
		}

		private void More_Button_Click(object sender, RoutedEventArgs e)
		{
			_filterManager.NextPage();
		}
		#endregion

		private void HandleItemDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Example: a click at 0 ms sets the count to 1 and starts the timer; a click at 200 ms
			// calls OnItemDoubleClick and resets. A second click at 400 ms arrives after the timer
			// has reset the count, so it starts a new pair instead.
			if (_clickCount >= 1)
			{
				OnItemDoubleClick(sender, e);
				_clickCount = 0;
				_clickCountTimer.Enabled = false;
			}
			else
			{
				_clickCountTimer.Enabled = true;
				_clickCount++;
			}
		}

		private void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
		{
			// The whole paste is cancelled if any character is not a digit.
			String text = e.DataObject.GetData(DataFormats.Text) as String;
			if (!IsDigits(text))
			{
				e.CancelCommand();
			}
		}

		private void idNumBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Marking the event handled stops a non-digit character from reaching the box.
			e.Handled = !IsDigits(e.Text);
		}

		private bool IsDigits(string text)
		{
			// An empty string yields true. char.IsDigit accepts any Unicode decimal digit, not
			// only 0–9; "12a" yields false.
			bool isDigits = true;
			int n = text.Length;
			for (int i = 0; i < n; i++)
			{
				char ch = text[i];
				isDigits &= char.IsDigit(ch);
			}
			return isDigits;
		}

		private void _alarmFilterExpander_Expanded(object sender, RoutedEventArgs e)
		{
			// The parent is notified before the derived hook runs.
			_parent.FireClickEventBase();
			OnFilterExpanderExpanded(sender, e);
		}

		private void _alarmFilterExpander_Collapsed(object sender, RoutedEventArgs e)
		{
			OnFilterExpanderCollapsed(sender, e);
		}

		private void _alarmListView_KeyDown(object sender, KeyEventArgs e)
		{
			OnAlarmListViewKeyDown(sender, e);
		}

		private void _treeViewTitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Both mouse buttons on the title bar are treated alike: ClickCount above 1 reports a
			// double click to the parent, otherwise a single click.
			if (e.ClickCount > 1)
			{
				_parent.FireDoubleClickEventBase();
			}
			else
			{
				_parent.FireClickEventBase();
			}
		}

		private void _treeViewTitleBar_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount > 1)
			{
				_parent.FireDoubleClickEventBase();
			}
			else
			{
				_parent.FireClickEventBase();
			}
		}

		private void _alarmFilterExpander_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			_parent.FireClickEventBase();
		}
		#endregion

		#region private method

		/// <summary>
		/// Receives the server list on the UI thread after GetServers; the base version does
		/// nothing.
		/// </summary>
		protected virtual void AddServers(List<Item> items)
		{

		}

		#endregion

		#region Tree view handling

		private void AlarmTree_ItemHasBeenExpandedASynchronousEvent(object sender, ItemHasBeenExpandedASynchronousArgs args)
		{
			OnAlarmTreeItemHasBeenExpandedASynchronousEvent(sender, args);
		}
		private void OnServerTreeNodeCheckEvent(object sender, RoutedEventArgs e)
		{
			OnServerTreeNodeChecked(sender, true);
		}

		private void OnServerTreeNodeUnCheckEvent(object sender, RoutedEventArgs e)
		{
			OnServerTreeNodeChecked(sender, false);
		}

		private void _filterList_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
		{
			// Selecting a saved filter applies its name, its criteria and its server list.
			if (e.NewValue != null && e.NewValue is FilterItemData)
			{
				FilterItemData fd = e.NewValue as FilterItemData;
				if (fd != null)
				{
					_filterManager.SetFilter(fd.Name, fd.Filter, fd.Filter.Servers);
				}
			}
		}

		private void ServerFilterList_ServersInFilterChangedEvent(object sender, EventArgs e)
		{
			_filterManager.ServersInFilterChanged();
		}


		#endregion

		protected virtual void ReportButton_Click(object sender, RoutedEventArgs e)
		{
		}

		protected virtual void HandleItemMouseLeftClick(object sender, MouseButtonEventArgs e)
		{
		}

		protected virtual void HandleItemMouseLeftClickEnded(object sender, MouseButtonEventArgs e)
		{
		}

		protected virtual void HandleItemMouseRightClick(object sender, RoutedEventArgs e)
		{
		}

		protected virtual void HandleItemMouseMove(object sender, MouseEventArgs e)
		{
		}

		protected virtual void ItemCacheOnUpdateObservableItemsStart()
		{
		}

		protected virtual void ItemCacheOnUpdateObservableItemsDone(bool isLatestItemNew, ObservableItem item)
		{
		}

		private void _idTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Assigning Text raises this handler again; that second pass finds no spaces to
			// remove.
			var textBox = e.Source as TextBox;
			if (textBox != null)
			{
				textBox.Text = textBox.Text.Replace(" ", "");
			}
		}

		private void _alarmViewGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			// A preview (tunnelling) event, so the parent is told of any mouse press inside the
			// grid before child controls handle it.
			_parent.FireClickEventBase();
		}
	} 
}

#pragma warning restore 1591
#pragma warning restore 108
