/*
 * Lists the event types of one access control system in a data grid, one row each, where the user
 * enables or ignores each type and picks its categories. Init first maps each event type id to the
 * operationable types that list it, then builds the row collection, and the grid binds to that
 * collection when loaded. Edits raise ConfigurationChangedByUser, and
 * ApplyConfigurationToAccessControlSystemItem writes the rows back into each event type's
 * CustomCategories. The user-defined categories dialog can change the available categories, and
 * the rows are rebuilt afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using VideoOS.AccessControl.Plugin.Resources;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.EventMappingTab
{
	/// <summary>
	/// Interaction logic for EventMappingTabUserControl.xaml
	/// </summary>
	public partial class EventMappingTabUserControl : IDetailUserControl
	{
		private AccessControlSystemManager _accessControlSystemManager;
		private VideoOS.EventServer.Communication.AccessControl.AccessControlClient _accessControlClient;
		private readonly ObservableCollection<EventMappingInfo> _eventMappingInfos = new ObservableCollection<EventMappingInfo>();
		/// <summary>
		/// Key is an event type id; value is every operationable type whose event type list
		/// contains it, so an event type listed by two operationable types gets a two-entry list.
		/// </summary>
		private readonly Dictionary<Guid, List<AccessControlOperationableType>> _sourceTypeMapping = new Dictionary<Guid, List<AccessControlOperationableType>>();

		/// <summary>
		/// Both events start with empty handlers, so they can be raised without a null check.
		/// </summary>
		public event EventHandler ConfigurationChangedByUser = (sender, args) => { };
		public event EventHandler ForceSaveConfiguration = (sender, args) => { };

		public UserControl WPFUserControl => this;

		public bool SomeConfigarationChangesPending { get; set; }

		public EventMappingTabUserControl()
		{
			InitializeComponent();
			_explanationTextBlock.Text = string.Format(CultureInfo.CurrentCulture, StringResources.EventMappingTabUserControl_Explanation, OemResources.SmartClientProductName);
		}

		public void Init(AccessControlSystemManager accessControlSystemManager, VideoOS.EventServer.Communication.AccessControl.AccessControlClient accessControlClient, VideoOS.EventServer.Communication.AccessControl.AccessControlClient accessControlClientExtendedTimeout)
		{
			// A repeat Init with the same manager returns here and keeps the current rows and
			// mapping.
			if (_accessControlSystemManager == accessControlSystemManager)
			{
				return;
			}
			if (accessControlClient == null)
			{
				throw new ArgumentNullException(nameof(accessControlClient));
			}

			_accessControlSystemManager = accessControlSystemManager;
			_accessControlClient = accessControlClient;
			// The mapping must exist before the rows are built, because each row takes its source
			// types from it.
			BuildSourceMappingDictionary();
			UpdateEventMappingInfos();
		}

		public void Close()
		{
			// With no manager, a later rebuild leaves the grid empty, and the next Init no longer
			// matches the old manager.
			_accessControlSystemManager = null;
		}

		public void ApplyConfigurationToAccessControlSystemItem()
		{
			foreach (EventMappingInfo eventMappingInfo in _eventMappingInfos)
			{
				// The list is rebuilt from scratch and replaces CustomCategories. For example, an
				// unchecked row with categories A and B selected gives [Ignore, A, B].
				List<Category> categories = new List<Category>();
				if (!eventMappingInfo.Selected)
				{
					categories.Add(CategoryHandler.CategoryEventTypeIgnore);
				}
				foreach (MultipleSelectComboBoxControl.Item item in eventMappingInfo.CategoryItems)
				{
					if (item.IsSelected)
					{
						categories.Add((Category)item.Tag);
					}
				}
				eventMappingInfo.AccessControlEventType.CustomCategories = categories;
			}
		}

		public bool ValidateConfiguration()
		{
			return true;
		}

		private void EventMappingTabUserControl_OnLoaded(object sender, RoutedEventArgs e)
		{
			_eventMappingDataGrid.ItemsSource = _eventMappingInfos;
			// Rows sort by column 1 and then by column 2, and only column 1 shows the ascending
			// arrow.
			_eventMappingDataGrid.Columns[1].SortDirection = ListSortDirection.Ascending;
			_eventMappingDataGrid.Items.SortDescriptions.Add(new SortDescription(_eventMappingDataGrid.Columns[1].SortMemberPath, ListSortDirection.Ascending));
			_eventMappingDataGrid.Items.SortDescriptions.Add(new SortDescription(_eventMappingDataGrid.Columns[2].SortMemberPath, ListSortDirection.Ascending));
		}

		private void _eventMappingDataGrid_HeaderClick(object sender, RoutedEventArgs e)
		{
			DataGridColumnHeader clickedHeader = e.Source as DataGridColumnHeader;
			if (clickedHeader != null)
			{
				// Drops any existing sort on the clicked column so it can be re-added first. The
				// other columns' sorts stay on as tie-breakers.
				SortDescription existing = _eventMappingDataGrid.Items.SortDescriptions.FirstOrDefault(sd => sd.PropertyName == clickedHeader.Column.SortMemberPath);
				_eventMappingDataGrid.Items.SortDescriptions.Remove(existing);

				// Any state other than Ascending, including no sort yet, becomes Ascending.
				ListSortDirection direction = clickedHeader.Column.SortDirection == ListSortDirection.Ascending
					? ListSortDirection.Descending
					: ListSortDirection.Ascending;
				clickedHeader.Column.SortDirection = direction;
				_eventMappingDataGrid.Items.SortDescriptions.Insert(0, new SortDescription(clickedHeader.Column.SortMemberPath, direction));
			}
		}

		private void _eventMappingDataGrid_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Clearing is deferred to Render priority so it runs after the grid finishes the
			// selection change; rows are never left selected.
			Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => _eventMappingDataGrid.UnselectAll()));
		}

		private void SelectedCheckBox_CheckedChanged(object sender, RoutedEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			if (checkBox != null)
			{
				EventMappingInfo eventMappingInfo = checkBox.DataContext as EventMappingInfo;
				if (eventMappingInfo != null)
				{
					bool ignored = eventMappingInfo.AccessControlEventType.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore);
					// Raises only when the box disagrees with the stored state. A checked box on a
					// type stored as ignored (true == true) is a real change. An indeterminate box
					// (null) never matches and never raises.
					if (ignored == checkBox.IsChecked)
					{
						ConfigurationChangedByUser(this, new EventArgs());
					}
				}
			}
		}

		private void MultipleSelectComboBox_OnSelectedItemsChanged(object sender, EventArgs e)
		{
			ConfigurationChangedByUser(this, new EventArgs());
		}

		private void EditUserDefinedCategories_OnClick(object sender, RoutedEventArgs e)
		{
			// Writes the rows' current state into the event types before the dialog opens, because
			// the rows may be rebuilt from those event types afterwards.
			ApplyConfigurationToAccessControlSystemItem();

			UserDefinedCategoriesWindow window = new UserDefinedCategoriesWindow(_accessControlClient);
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			window.AccessControlSystemManager = _accessControlSystemManager;
			AccessControlPluginItemManager.AddOwnerToModalWindow(window);
			window.ShowDialog();

			if (window.UserDefinedCategoriesUpdated)
			{
				UpdateEventMappingInfos();
				// Only removing a category that is in use counts as a change to this system's
				// configuration.
				if (window.UsedCategoryRemoved)
				{
					ConfigurationChangedByUser(this, new EventArgs());
				}
			}
		}

		private void BuildSourceMappingDictionary()
		{
			foreach (AccessControlOperationableType operationableType in _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlOperationableType)))
			{
				foreach (AccessControlEventType eventType in operationableType.AccessControlEventTypes)
				{
					if (_sourceTypeMapping.ContainsKey(eventType.Id))
					{
						_sourceTypeMapping[eventType.Id].Add(operationableType);
					}
					else
					{
						_sourceTypeMapping.Add(eventType.Id, new List<AccessControlOperationableType> { operationableType });
					}
				}
			}
		}

		private void UpdateEventMappingInfos()
		{
			// Clears the rows first, so the grid ends up empty when there is no manager.
			_eventMappingInfos.Clear();
			if (_accessControlSystemManager != null)
			{
				foreach (AccessControlEventType eventType in _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlEventType)))
				{
					List<AccessControlOperationableType> sourceTypes;
					// For an event type that no operationable type lists, sourceTypes stays null
					// and the row receives null.
					_sourceTypeMapping.TryGetValue(eventType.Id, out sourceTypes);
					EventMappingInfo eventMappingInfo = new EventMappingInfo(eventType, sourceTypes);
					_eventMappingInfos.Add(eventMappingInfo);
				}
			}
		}

		private void EnableAllButton_Click(object sender, RoutedEventArgs e)
		{
			// Sets every row, then raises a single change event for the whole batch.
			_eventMappingInfos.ForEach(emi => emi.Selected = true);
			ConfigurationChangedByUser(this, EventArgs.Empty);
		}

		private void DisableAllButton_Click(object sender, RoutedEventArgs e)
		{
			_eventMappingInfos.ForEach(emi => emi.Selected = false);
			ConfigurationChangedByUser(this, EventArgs.Empty);
		}
	}
}
