/*
 * Lets the user add one license plate to a chosen license plate list, and supplies the value
 * converters the dialog's bindings use. AddToListViewModel subscribes to the shared
 * ConfigurationSettingsCache when it is built and rebuilds its list choices whenever that cache
 * reports a change. Callers must call Close to remove that subscription. The add command sends the
 * plate to the server asynchronously and closes the window at once; any failure is reported later
 * on the dispatcher thread in a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
	/// <summary>
	/// Maps a boolean to visibility: only a non-null true gives Visible, while null or false gives
	/// Collapsed. Conversion is one-way, so ConvertBack returns null.
	/// </summary>
	public class BooleanVisibilityValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null && (bool)value)
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Inverse presence test: any non-null value, such as a selected list, collapses the target,
	/// and null makes it visible.
	/// </summary>
	public class SelectedListVisibilityValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				return Visibility.Collapsed;
			}
			return Visibility.Visible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	/// <summary>
	/// Yields true only for a ListModel whose ListId is not Guid.Empty, so a null value, a value of
	/// another type or a list with an empty id all give false.
	/// </summary>
	public class SelectionBoolValueConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
				var v = value as ListModel;
				if (v != null && v.ListId != Guid.Empty)
				{
					return true;
				}

				return false;
			}

			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}

	public class AddToListViewModel : BaseViewModel
	{
		/// <summary>
		/// Dispatcher that owns the dialog; the add continuation posts to it because the server
		/// task may complete on another thread.
		/// </summary>
		private readonly Dispatcher _dispatcher;
		private string _listsTooltip;
		private ICollection<ListModel> _lprLists;
		private ListModel _selectedList;
		private readonly System.Windows.Input.ICommand _closeCommand;
		private readonly System.Windows.Input.ICommand _addCommand;
		private readonly ServerCommunication _serverCommunication;

		public AddToListViewModel(string plate, ServerCommunication serverCommunication, Dispatcher dispatcher)
		{
			_serverCommunication = serverCommunication;
			Plate = plate;
			_dispatcher = dispatcher;

			// The cache holds this handler and so keeps the view model alive until Close removes
			// the subscription.
			ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += InstanceConfigurationSettingsChangedEvent;
			UpdateLPRLists();

			_closeCommand = new DelegateCommand(CloseWindow);
			_addCommand = new DelegateCommand(AddToList);
		}

		/// <summary>
		/// Must be called when the dialog goes away; nothing else here removes the cache
		/// subscription.
		/// </summary>
		public void Close()
		{
			ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
		}

		public string Plate { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public ICollection<ListModel> LPRLists
		{
			get {
				return _lprLists;
			}
			set {
				_lprLists = value;
				OnPropertyChanged("LPRLists");
			}
		}

		public string ListsTooltip
		{
			get { return _listsTooltip; }
			set
			{
				if (_listsTooltip != value)
				{
					_listsTooltip = value;
					OnPropertyChanged("ListsTooltip");
				}
			}
		}

		public ListModel SelectedList
		{
			get {
				return _selectedList;
			}
			set {
				_selectedList = value;
				OnPropertyChanged("SelectedList");
			}
		}

		public System.Windows.Input.ICommand CloseCommand
		{
			get { return _closeCommand; }
		}

		public System.Windows.Input.ICommand AddCommand
		{
			get { return _addCommand; }
		}

		private void InstanceConfigurationSettingsChangedEvent(object sender, EventArgs e)
		{
			UpdateLPRLists();
		}

		/// <summary>
		/// Builds a fresh collection and assigns it through LPRLists, so the property change is
		/// raised and the bound list is replaced rather than edited in place.
		/// </summary>
		private void UpdateLPRLists()
		{
			ICollection<ListModel> lists = new List<ListModel>();
			foreach (var list in ConfigurationSettingsCache.Instance.LicensePlateLists)
			{
				// Leaves out the unregistered-plate list and any list on a site where the user
				// lacks write access to lists.
				if (list.ListId != Constants.UnregisteredPlateId && LPRPluginDefinition.HasListsWriteAccess(list.SiteId))
				{
					lists.Add(list);
				}
			}
			// An empty result means "still loading" only while the cache says its lists are
			// incomplete; once the lists are complete, an empty result gets the normal selection
			// tooltip.
			if(lists.Count == 0 && !ConfigurationSettingsCache.Instance.LicensePlateListsComplete)
			{
				ListsTooltip = ClientStrings.Loading;
			}
			else
			{
				ListsTooltip = ClientStrings.ManageListsSelect;
			}
			LPRLists = lists;
		}

		private void AddToList(object obj)
		{
			// Sends a single LicensePlateInfo with the plate as its registration number and an
			// empty property array. The call is not awaited; the window closes right after it is
			// started.
			_serverCommunication.AddLicensePlatesAsync(SelectedList.SiteId, SelectedList.ListId, SelectedList.ListName,
					new[] {new LicensePlateInfo() {LicensePlate = new LicensePlate() {RegistrationNumber = Plate}, Properties = new LicensePlateProperty[0]}})
				.ContinueWith((t) =>
				{
					// ExecuteSynchronously lets the continuation run on the thread that completed
					// the task, and it only posts this work to the dispatcher, where the message
					// box can be shown.
					_dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
					{
						if (t.IsFaulted)
						{
							MessageBox messageBox = new MessageBox(ClientStrings.ManageListsErrorAdding, ClientStrings.ManageListsErrorAddCaption);
							VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(messageBox);

							messageBox.ShowDialog();

							// Marks every inner exception as handled so the fault of this task is
							// observed.
							t.Exception.Handle((x) => true);
						}
					}));
				}, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);

			var window = obj as Window;
			if (window != null)
			{
				window.Close();

			}
		}

		private void CloseWindow(object obj)
		{
			var window = obj as Window;
			if (window != null)
			{
				window.Close();
            }
        }
	}
}
