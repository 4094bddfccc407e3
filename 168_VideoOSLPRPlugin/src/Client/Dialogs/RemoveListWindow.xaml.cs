/*
 * Asks the user to confirm removing one plate from a named list on a given site, and deletes it on
 * the server when confirmed. The window looks up the matching ListModel in
 * ConfigurationSettingsCache. Until the list is found, or the cache says its lists are complete,
 * it shows a loading text and listens for cache changes. After the list is resolved it stops
 * listening and enables the Yes button. Removal closes the window at once; RemovePlateEvent fires
 * later on the UI thread when the server call finishes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;

namespace VideoOS.LPR.Plugin.Client.Dialogs
{
	/// <summary>
	/// Interaction logic for RemoveListWindow.xaml
	/// </summary>
	public partial class RemoveListWindow
	{
		private readonly Guid _listSiteId;
		private readonly string _listName;
		private readonly string _plate;
		/// <summary>
		/// Stays null until the list is resolved; a placeholder with empty ids marks a list that
		/// could not be found.
		/// </summary>
		private ListModel _listModel;
		private readonly ICommand _removeCommand;
		private readonly ICommand _closeCommand;
		private readonly ServerCommunication _serverCommunication;

		/// <summary>
		/// Starts with an empty delegate, so raising it needs no null check.
		/// </summary>
		public event EventHandler RemovePlateEvent = delegate{};

		public RemoveListWindow(Guid listSiteId,string listName, string plate, ServerCommunication serverCommunication,Window ownerWindow)
		{
			_serverCommunication = serverCommunication;
			_listSiteId = listSiteId;
			_listName = listName;
			_plate = plate;
			_removeCommand = new DelegateCommand(RemovePlate);
			_closeCommand = new DelegateCommand(Close);

			ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += InstanceConfigurationSettingsChangedEvent;

			VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(this);

			InitializeComponent();
			
			UpdateUI();

			// Chooses an owner in order: the given window, then the WPF main window, then the
			// first open Windows Forms form, attached through its handle with WindowInteropHelper.
			if(ownerWindow != null)
			{
				Owner = ownerWindow;
			}
			else if (System.Windows.Application.Current.MainWindow != null)
			{
				Owner = System.Windows.Application.Current.MainWindow;
			}
			else
			{
				System.Windows.Forms.Form ownerForm = System.Windows.Forms.Application.OpenForms[0];
				if (ownerForm != null)
				{
					var windowInteropHelper = new System.Windows.Interop.WindowInteropHelper(this);
					windowInteropHelper.Owner = ownerForm.Handle;
				}
			}
		}

        public ICommand RemoveCommand
		{
			get
			{
				return _removeCommand;
			}
		}

		public ICommand CloseCommand
		{
			get
			{
				return _closeCommand;
			}
		}

		/// <summary>
		/// Removes the cache subscription if the window closes before the list was resolved.
		/// </summary>
		private void RemoveListWindow_OnClosing(object sender, CancelEventArgs e)
		{
			ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
		}

		private void InstanceConfigurationSettingsChangedEvent(object sender, EventArgs e)
		{
			// Cache changes may be raised off the UI thread. The handler then re-posts itself to
			// the window's dispatcher, because UpdateUI writes to controls.
			if (System.Windows.Threading.Dispatcher.CurrentDispatcher != Dispatcher)
			{
				System.Windows.Threading.Dispatcher currentDispatcher = Dispatcher;
				currentDispatcher.BeginInvoke(new System.Threading.ThreadStart(() => InstanceConfigurationSettingsChangedEvent(sender, e)));
				return;
			}
			UpdateUI();
		}

		private void Close(object obj)
		{
			var window = obj as Window;
			if (window != null)
			{
				window.DialogResult = false;
				window.Close();
			}
		}

        private void UpdateUI()
		{
			// The lookup needs both the name and the site to match, and the first match wins.
			if(_listModel == null)
			{
				foreach (var list in ConfigurationSettingsCache.Instance.LicensePlateLists)
				{
					if(list.ListName == _listName && list.SiteId == _listSiteId)
					{
						_listModel = list;
						break;
					}
				}
			}
			// Once the cache is complete and no list matched, a placeholder with the given name
			// and empty ids lets the dialog show its text. RemovePlate then skips the server call
			// for it.
			if( _listModel == null && ConfigurationSettingsCache.Instance.LicensePlateListsComplete)
			{
				_listModel = new ListModel() {ListName = _listName, ListId = Guid.Empty, SiteId = Guid.Empty};
			}
			if (_listModel != null)
			{
				_removeTextBlock.Text = string.Format(System.Globalization.CultureInfo.InvariantCulture, ClientStrings.RemoveFromListDialogText, _plate, _listModel.ListName);
				// The list is now fixed, so further cache changes are ignored.
				ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
				_yesButton.IsEnabled = true;
			}
			else
			{
				_removeTextBlock.Text = ClientStrings.Loading;
			}
        }

		private void RemovePlate(object obj)
		{
			// Contacts the server only for a real list id; for a placeholder the window still
			// closes with a true result.
			if(_listModel != null &&_listModel.ListId != Guid.Empty)
			{
				_serverCommunication.DeleteLicensePlatesAsync(_listModel.SiteId, _listModel.ListId, _listModel.ListName, new[] { _plate })
					.ContinueWith((t) =>
					{
						Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,new Action(() =>
						{
							if (t.IsFaulted)
							{
								MessageBox messageBox = new MessageBox(ClientStrings.ManageListsErrorRemove, ClientStrings.ManageListsErrorRemoveCaption);
								VideoOS.Platform.ClientControl.Instance.RegisterUIControlForAutoTheming(messageBox);
								
								messageBox.ShowDialog();
                            
								t.Exception.Handle((x) => true);
							}
							// Raised whether or not the delete failed, after any error box is
							// dismissed.
							RemovePlateEvent(this,new EventArgs());
						}));
					});
			}

			var window = obj as Window;
			if (window != null)
			{
				window.DialogResult = true;
				window.Close();
			}
		}
	}
}
