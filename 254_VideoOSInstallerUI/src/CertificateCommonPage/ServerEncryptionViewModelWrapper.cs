/*
 * Builds a ServerEncryptionViewModel from models taken from the installer's shared model
 * repository and exposes it as an INotifyPropertyChanged for data binding. Validate reports
 * whether the view model considers its server groups valid. A second constructor wraps an existing
 * view model instead.
 */
using System.ComponentModel;
using System.Net;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Manager.CertificateCommon;
using VideoOS.ServerConfigurator.CertificateConfigurator.UI;
using VideoOS.ServerConfigurator.Common;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.UI.CertificateCommonPage
{
    class ServerEncryptionViewModelWrapper
    {
        public INotifyPropertyChanged ViewModel { get; }

        public ServerEncryptionViewModelWrapper()
        {
            var serverCertificateQueryModel = InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>();
            // The client registration query model is requested through the same
            // ICertificateQueryModel interface as the server certificate query model.
            var clientRegistrationQueryModel = InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>();
            var certificateCmdModel = InstallerManager.Instance.ModelRepository.GetModel<ICertificateCmdModel>();
            // The configuration provider is passed as null. The remaining collaborators are new
            // instances created for each wrapper.
            ViewModel = new ServerEncryptionViewModel(
                serverCertificateQueryModel,
                clientRegistrationQueryModel,
                certificateCmdModel,
                configurationProvider: null,
                synchronizationService: new SynchronizationService(),
                applicationResources: new ServerConfiguratorApplicationResources(),
                new Activator(),
                new ServerConfiguratorLogWrapper(),
                new CredentialStore()
            );
        }

        /// <summary>
        /// Validate casts ViewModel to ServerEncryptionViewModel, so a view model of any other type
        /// passed here makes Validate throw InvalidCastException.
        /// </summary>
        public ServerEncryptionViewModelWrapper(INotifyPropertyChanged viewModel)
        {
            ViewModel = viewModel;
        }

        public bool Validate()
        {
            return ((ServerEncryptionViewModel)ViewModel).IsServerGroupsToBeInstalledValid;
        }

        /// <summary>
        /// Credential store that supplies null credentials and throws NotSupportedException on any
        /// prompt request.
        /// </summary>
        private class CredentialStore : ICredentialsStore
        {
            public NetworkCredential Credentials => null;

            public NetworkCredential PromptForCredentials()
            {
                throw new System.NotSupportedException();
            }
        }
    }
}
