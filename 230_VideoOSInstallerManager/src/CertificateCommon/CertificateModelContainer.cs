/*
 * Holds a ServerConfiguratorDataModel as installer model content and connects it to a
 * configuration provider that reads and writes certificate settings. The constructor creates the
 * model at once. The provider is built lazily, on first use by Persist, Load, SerializeModel or
 * DeserializeModel. Persist first applies the LANGUAGE installer parameter as the model's UI
 * culture and then writes the certificate configuration. SerializeModel and DeserializeModel move
 * the whole model through XML instead.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Installer.Interfaces.ModelContainer;
using VideoOS.Installer.Logging;
using VideoOS.ServerConfigurator.CertificateConfigurator;
using VideoOS.ServerConfigurator.CertificateUtilities;
using VideoOS.ServerConfigurator.ConfigurationProvider;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.Manager.CertificateCommon
{
    public class CertificateModelContainer : ModelContainerCustomSerialized<ServerConfiguratorDataModel>
    {
        /// <summary>
        /// Built on first access to ConfigurationProvider, so creating the container does not
        /// construct the provider or its file, directory and resource services.
        /// </summary>
        private readonly Lazy<ICommonConfigurationProvider> lazyConfigurationProvider =
            new Lazy<ICommonConfigurationProvider>(
                () =>
                    new CommonConfigurationProvider(new ServerConfiguratorLogWrapper(), new FileService(),
                        new DirectoryService(), new ServerConfiguratorApplicationResources()));

        public CertificateModelContainer()
        {
            Content = CreateModel();
        }

        private ICommonConfigurationProvider ConfigurationProvider
        {
            get { return lazyConfigurationProvider.Value; }
        }

        /// <summary>
        /// Static so the supported interfaces can be read without an instance; each read returns a
        /// new list.
        /// </summary>
        public static IEnumerable<Type> ImplementedInterfaces
        {
            get { return new List<Type> {typeof(ICertificateCmdModel), typeof(ICertificateQueryModel)}; }
        }

        protected override IEnumerable<Type> Interfaces
        {
            get { return ImplementedInterfaces; }
        }

        protected override void Persist()
        {
            // Runs before persisting so the culture set on the model is in place when the
            // configuration is written.
            SetApplicationLanguage();

            ConfigurationProvider.PersistCertificateConfiguration(Content);
        }

        protected override ServerConfiguratorDataModel CreateModel()
        {
            return new ServerConfiguratorDataModel(new ServerConfiguratorLogWrapper(), new CertificateProvider(), new DnsService());
        }

        protected override void SerializeModel(XmlWriter xmlWriter)
        {
            ConfigurationProvider.PersistEntireModel(Content, xmlWriter);
        }

        protected override void DeserializeModel(XmlReader xmlReader)
        {
            ConfigurationProvider.LoadEntireModel(Content, xmlReader);
        }

        /// <summary>
        /// Fills the existing Content from the stored certificate configuration rather than
        /// creating a new model.
        /// </summary>
        public void Load()
        {
            ConfigurationProvider.LoadCertificateConfiguration(Content);
        }

        private void SetApplicationLanguage()
        {
            string applicationLanguage;
            if (InstallerManager.Instance.Parameters.TryGetValue("LANGUAGE", out applicationLanguage))
            {
                try
                {
                    Content.SetApplicationUICulture(new CultureInfo(applicationLanguage));
                }
                catch (CultureNotFoundException)
                {
                    // An unknown culture name is only logged as a warning; Persist still goes on
                    // to write the configuration.
                    LogManager.Write(
                        FormattableString.Invariant($"Ignoring invalid application UI culture: {applicationLanguage}"),
                        System.Diagnostics.TraceEventType.Warning);
                }
            }
        }
    }
}
