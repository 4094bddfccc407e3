using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.Common.EnvironmentServices;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI.Globalization;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace VideoOS.ServerConfigurator.CertificateConfigurator.UI
{
	/// <summary>
	/// The view model to <see cref="ServerConfiguratorControl"/>
	/// </summary>
	public class ServerConfiguratorViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// The order of additions in the constructor defines the tab indexes: 0 encryption, 1
		/// registration, 2 settings.
		/// </summary>
		private List<TabPageViewModel> _subViewModels = new List<TabPageViewModel>();
		private Int32 _selectedTabIndex;
		/// <summary>
		/// Gets the settings view model.
		/// </summary>
		/// <value>The settings view model.</value>
		public SettingsViewModel SettingsViewModel { get; }
		/// <summary>
		/// Gets the encryption view model
		/// </summary>
		/// <value>The encryption view model.</value>
		public ServerEncryptionViewModel ServerEncryptionViewModel { get; }
		/// <summary>
		/// Gets the registration view model
		/// </summary>
		/// <value>The registration view model.</value>
		public ServerRegistrationViewModel ServerRegistrationViewModel { get; }
		/// <summary>
		/// Gets the application title.
		/// </summary>
		/// <value>The application title.</value>
		public string ApplicationTitle { get; }
		/// <summary>
		/// Gets the application icon.
		/// </summary>
		/// <value>The application icon.</value>
		public ImageSource ApplicationIcon { get; }
		/// <summary>
		/// Gets the selected tab index.
		/// </summary>
		/// <value>The selected tab index.</value>
		public Int32 SelectedTabIndex
        {
			get => _selectedTabIndex;
			set
            {
				// Indexes past the last tab are clamped to the last one so SelectedTabViewModel
				// never indexes beyond the list; negative values are not clamped.
				if (value >= _subViewModels.Count)
					value = _subViewModels.Count - 1;
				if (_selectedTabIndex != value)
				{
					_selectedTabIndex = value;
					// SelectedTabViewModel is computed from the index, so both notifications must
					// be raised for bindings to refresh.
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedTabIndex)));
					PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedTabViewModel)));
				}
            }
        }

		/// <inheritdoc />
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Gets the sub view models.
		/// </summary>
		/// <value>The sub view models.</value>
		public IEnumerable<TabPageViewModel> SubViewModels => _subViewModels;

		/// <summary>
		/// Gets the selected tab view model.
		/// </summary>
		/// <value>The selected tab view model.</value>
		public TabPageViewModel SelectedTabViewModel => _subViewModels[SelectedTabIndex];

		/// <summary>
		/// Initializes a new instance of the <see cref="ServerConfiguratorViewModel" /> class.
		/// </summary>
		/// <param name="applicationSettingsQueryModel">The application settings query model.</param>
		/// <param name="certificateQueryModel">The certificate query model.</param>
		/// <param name="registrationQueryModel">The registration query model.</param>
		/// <param name="commandModel">The command model.</param>
		/// <param name="configurationProvider">The configuration provider.</param>
		/// <param name="logger">The logger.</param>
		/// <param name="applicationResources">The application resources service.</param>
		/// <param name="cultureProvider">The culture provider.</param>
		/// <exception cref="ArgumentNullException"><paramref name="applicationResources" /> is <see langword="null" />.</exception>
		public ServerConfiguratorViewModel(IApplicationSettingsQueryModel applicationSettingsQueryModel, IServerCertificateQueryModel certificateQueryModel, IClientRegistrationQueryModel registrationQueryModel, ICertificateCmdModel commandModel, ICommonConfigurationProvider configurationProvider, ILogger logger, IApplicationResources applicationResources, ICultureProvider cultureProvider)
		{
			// Only this argument is checked here; the others are passed to the tab view models
			// unchanged.
			if (applicationResources == null)
				throw new ArgumentNullException(nameof(applicationResources));

			ApplicationTitle = applicationResources.ServerConfiguratorApplicationName;
			ApplicationIcon = applicationResources.ServerConfiguratorIcon.GetImageSource(16, () => null);
			// A single synchronization service and credentials store are shared by all three tab
			// view models so they work on the same state.
			var synchronizationService = new SynchronizationService();
			var credentialsStore = new CredentialsStore(applicationResources);

			ServerEncryptionViewModel = new ServerEncryptionViewModel(certificateQueryModel, registrationQueryModel, commandModel, configurationProvider, synchronizationService, applicationResources, new Common.Activator(), logger, credentialsStore);
			// Adding in this order fixes the index of each tab, which SelectedTabIndex relies on.
			_subViewModels.Add(ServerEncryptionViewModel);
			ServerRegistrationViewModel = new ServerRegistrationViewModel(registrationQueryModel, commandModel, configurationProvider, synchronizationService, logger, credentialsStore, applicationResources);
			_subViewModels.Add(ServerRegistrationViewModel);
			SettingsViewModel = new SettingsViewModel(applicationSettingsQueryModel, commandModel, configurationProvider, synchronizationService, cultureProvider);
			_subViewModels.Add(SettingsViewModel);
		}
	}
}
