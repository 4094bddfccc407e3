/*
 * Lazily builds one shared instance that loads and registers a certificate model container in the
 * installer manager's model repository, then exposes the repository's certificate command and
 * query models. Both properties look the models up on every read instead of caching them.
 */
using System;
using VideoOS.Installer.Manager;
using VideoOS.Installer.Manager.CertificateCommon;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.ServerConfigurator
{
    public class ServerConfigurationDataModelProvider
    {
        /// <summary>
        /// Lazy&lt;T&gt; with only a factory is thread-safe by default, so the constructor runs
        /// once even under concurrent first access.
        /// </summary>
        static readonly Lazy<ServerConfigurationDataModelProvider> lazy = new Lazy<ServerConfigurationDataModelProvider>(() => new ServerConfigurationDataModelProvider());

        public static ServerConfigurationDataModelProvider Instance { get { return lazy.Value; } }
        private ServerConfigurationDataModelProvider()
        {
            // Skips Load and registration when a container of this type is already registered.
            if (!InstallerManager.Instance.ModelRepository.ContainsModelContainer(typeof(CertificateModelContainer)))
            {
                CertificateModelContainer container = new CertificateModelContainer();
                container.Load();
                InstallerManager.Instance.ModelRepository.RegisterModel(container);
            }
        }

        public ICertificateCmdModel CertificateCmdModel
        {
            get
            {
                return InstallerManager.Instance.ModelRepository.GetModel<ICertificateCmdModel>();
            }
        }

        public ICertificateQueryModel CertificateQueryModel
        {
            get
            {
                return InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>();
            }
        }
    }
}
