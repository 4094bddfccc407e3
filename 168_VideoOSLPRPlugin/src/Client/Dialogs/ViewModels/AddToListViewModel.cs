/*
 * Backs the dialog that adds one recognised plate to a chosen license plate list. Lists come from
 * the shared configuration cache and are rebuilt whenever that cache reports a change. Only lists
 * the user can write to are offered, and the unregistered-plate list is left out. Adding starts an
 * asynchronous server call, records telemetry and closes the window at once. Failures are reported
 * later on the UI dispatcher. Close must be called to unsubscribe from the cache event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.Telemetry;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.LPR.Plugin.Client.Dialogs.ViewModels
{
    public class AddToListViewModel : ViewModelBase
    {
        private readonly ServerCommunication _serverCommunication;
        private readonly Dispatcher _dispatcher;
        private string _listsHintText;
        private IList<ListModel> _lprLists;
        private ListModel _selectedList;
        private string _toolTip;
        private readonly MatchListActionSource _source;

        public AddToListViewModel(string plate, ServerCommunication serverCommunication, Dispatcher dispatcher, MatchListActionSource source)
        {
            _serverCommunication = serverCommunication;
            Plate = plate;
            _dispatcher = dispatcher;
            _source = source;

            // The singleton cache holds a reference to this view model through the event until
            // Close removes the handler.
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent += InstanceConfigurationSettingsChangedEvent;

            UpdateLPRLists();

            CloseCommand = new DelegateCommand(CloseWindow);
            AddCommand = new DelegateCommand(AddToList);
        }

        public string Plate { get; }

        public IList<ListModel> LPRLists
        {
            get { return _lprLists; }
            private set { SetProperty(ref _lprLists, value); }
        }

        public string ListsHintText
        {
            get { return _listsHintText; }
            private set { SetProperty(ref _listsHintText, value); }
        }

        public ListModel SelectedList
        {
            get { return _selectedList; }
            set
            {
                // The tooltip follows the selected list's name; clearing the selection sets it to
                // null.
                ToolTip = value?.ListName;
                SetProperty(ref _selectedList, value);
            }
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set { SetProperty(ref _toolTip, value); }
        }

        public ICommand CloseCommand { get; }

        public ICommand AddCommand { get; }

        public void Close()
        {
            // Without this unsubscription, later cache changes would keep calling UpdateLPRLists
            // on a closed dialog.
            ConfigurationSettingsCache.Instance.ConfigurationSettingsChangedEvent -= InstanceConfigurationSettingsChangedEvent;
        }

        private void InstanceConfigurationSettingsChangedEvent(object sender, EventArgs e)
        {
            UpdateLPRLists();
        }

        /// <summary>
        /// The list is rebuilt from scratch on each call and replaced as a whole, which raises a
        /// change notification for LPRLists. The hint reads Loading only when nothing qualifies and
        /// the server has not finished delivering lists. For example, zero writable lists with
        /// loading complete shows the normal select prompt.
        /// </summary>
        private void UpdateLPRLists()
        {
            List<ListModel> lists = new List<ListModel>();
            foreach (var list in ConfigurationSettingsCache.Instance.LicensePlateLists)
            {
                if (list.ListId != Constants.UnregisteredPlateId && LPRPluginDefinition.HasListsWriteAccess(list.SiteId))
                {
                    lists.Add(list);
                }
            }

            if (lists.Count == 0 && !_serverCommunication.IsLicensePlateListsComplete)
            {
                ListsHintText = ClientStrings.Loading;
                ToolTip = ClientStrings.Loading;
            }
            else
            {
                ListsHintText = ClientStrings.ManageListsSelect;
                ToolTip = ClientStrings.ManageListsSelect;
            }

            LPRLists = lists;
        }

        /// <summary>
        /// Requires SelectedList to be set, since its site, id and name are read. The plate is sent
        /// with only its registration number and an empty property array.
        /// </summary>
        private void AddToList(object obj)
        {
            LicensePlateInfo licensePlateInfo = new LicensePlateInfo
            {
                LicensePlate = new LicensePlate
                {
                    RegistrationNumber = Plate
                },
                Properties = Array.Empty<LicensePlateProperty>()
            };
            _serverCommunication.AddLicensePlatesAsync(SelectedList.SiteId, SelectedList.ListId, SelectedList.ListName, new[] { licensePlateInfo }).ContinueWith(t =>
            {
                // The continuation runs synchronously on whatever thread completes the task, so
                // the UI work is posted to the dispatcher.
                _dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() =>
                    {
                        if (t.IsFaulted)
                        {
                            MessageBox messageBox = new MessageBox(ClientStrings.ManageListsErrorAdding, ClientStrings.ManageListsErrorAddCaption);
                            ClientControl.Instance.RegisterUIControlForAutoTheming(messageBox);
                            messageBox.ShowDialog();
                            // Handle with a predicate that always returns true marks every inner
                            // exception handled, so the faulted task's exception is not rethrown.
                            t.Exception.Handle(x => true);
                        }
                    }));
            }, TaskContinuationOptions.ExecuteSynchronously);
            // Telemetry and closing happen right away, without waiting for the server call. An
            // error box can therefore appear after the dialog is gone.
            LPRTelemetryClient.TrackLicensePlateAddedToMatchList(_source);
            CloseWindow(obj);
        }

        /// <summary>
        /// The command parameter is expected to be the window; any other value leaves the window
        /// open.
        /// </summary>
        private void CloseWindow(object obj)
        {
            if (obj is Window window)
            {
                window.Close();
            }
        }
    }
}
