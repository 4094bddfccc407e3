/*
 * Combines a settings view model and a list view model into one panel view model, built on a
 * shared UI dispatcher. Server parameters are pushed into both children, while validation,
 * filling, updating and defaults go only to the settings child. Clearing and activation reach both
 * children, and the IsActive flag records activation. A configuration change raised by the
 * settings child is passed on through the base class's own notification.
 */
using System;
using System.Windows.Threading;
using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsList;
using VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsSettings;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Admin.Mobile.MVVM;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.Investigations
{
    public class InvestigationsViewModel : AdministratorBaseViewModel
    {
        private InvestigationsListViewModel _investigationsListViewModel;
        private InvestigationsSettingsViewModel _investigationsSettingsViewModel;
        private IServerParams _serverParams;
        private bool _isActive;

        public InvestigationsViewModel(Dispatcher uiDispatcher)
            : base(uiDispatcher)
        {
            // Both children are created here so the forwarding members below can use them without
            // null checks. The subscription below attaches only to this settings instance, so
            // assigning a new one through the public setter leaves the event wired to the old one.
            InvestigationsSettingsViewModel = new InvestigationsSettingsViewModel(_uiDispatcher);
            InvestigationsListViewModel = new InvestigationsListViewModel(_uiDispatcher);
            InvestigationsSettingsViewModel.ServerConfigurationChangeOccurred += InvestigationsSettingsViewModel_ServerConfigurationChangeOccurred;
        }

        public override IServerParams ServerParams
        {
            get { return _serverParams; }
            // Stores the value and hands the same reference to both children, so all three share
            // one set of server parameters.
            set
            {
                _serverParams = value;
                InvestigationsSettingsViewModel.ServerParams = _serverParams;
                InvestigationsListViewModel.ServerParams = _serverParams;
            }
        }


        public InvestigationsSettingsViewModel InvestigationsSettingsViewModel
        {
            get { return _investigationsSettingsViewModel; }
            set { SetProperty(ref _investigationsSettingsViewModel, value); }
        }
        public InvestigationsListViewModel InvestigationsListViewModel
        {
            get { return _investigationsListViewModel; }
            set { SetProperty(ref _investigationsListViewModel, value); }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }

        public override bool ValidateData()
        {
            return _investigationsSettingsViewModel.ValidateData();
        }

        public override void FillContent(Item item)
        {
            _investigationsSettingsViewModel.FillContent(item);
        }

        public override void UpdateItem(Item item)
        {
            _investigationsSettingsViewModel.UpdateItem(item);
        }

        public override void ClearContent()
        {
            // IsActive is reset only here, because OnDeactivated leaves it true.
            IsActive = false;
            _investigationsSettingsViewModel.ClearContent();
            _investigationsListViewModel.ClearContent();
        }

        public override void InitDefaultValues()
        {
            _investigationsSettingsViewModel.InitDefaultValues();
        }

        public override void OnActivated()
        {
            IsActive = true;
            _investigationsSettingsViewModel.OnActivated();
            _investigationsListViewModel.Activate();
        }

        public override void OnDeactivated()
        {
            _investigationsSettingsViewModel.OnDeactivated();
            _investigationsListViewModel.Deactivate();
        }

        /// <summary>
        /// Relays the settings child's event so that listeners of this view model, such as a
        /// hosting control, are told of the change.
        /// </summary>
        private void InvestigationsSettingsViewModel_ServerConfigurationChangeOccurred(object sender, EventArgs e)
        {
            OnServerConfigurationChangeOccurred();
        }
    }
}
