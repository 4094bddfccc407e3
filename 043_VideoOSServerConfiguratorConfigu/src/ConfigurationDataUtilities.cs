/*
 * Copies settings in both directions between persisted configuration objects (ApplicationSettings,
 * ConfigurationData2 and its collections) and the certificate models. The PopulateToDataModel
 * methods read stored values and push them into an ICertificateCmdModel through its Add and Set
 * calls. The PopulateToConfiguration methods read query models or model collections and write the
 * values back into the configuration objects. Collections written back go through
 * UpdateCollection, which matches items by id and edits existing instances in place rather than
 * rebuilding the list. Server addresses are stored as a host name plus an insecure and a secure
 * port, and are expanded into an http and an https Uri when loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    public static class ConfigurationDataUtilities
	{
        internal static void PopulateToConfigurationApplicationSettings(ApplicationSettings applicationSettings, IApplicationSettingsQueryModel queryModel)
        {
            // Only the culture name is kept. A null ApplicationUICulture stores null, which
            // PopulateToDataApplicationSettings later turns into en-US.
            applicationSettings.UICulture = queryModel.ApplicationUICulture?.Name;
            
        }

        internal static void PopulateToConfigurationCertificateGroups(System.Collections.ObjectModel.Collection<CertificateGroupData> certificateGroupsData,
            IEnumerable<Interfaces.CertificateGroup> certificateGroups)
        {
            // Certificate groups are matched by Id, so stored groups whose Id no longer appears in
            // the model are removed.
            UpdateCollection(certificateGroupsData,
                certificateGroups,
                (CertificateGroupData dest, Interfaces.CertificateGroup source) => dest.Id == source.Id,
                () => new CertificateGroupData(),
                (CertificateGroupData dest, Interfaces.CertificateGroup source) =>
                {
                    // The Id is written even when it already matches, because a group just made by
                    // the create delegate starts without one.
                    dest.Id = source.Id;
                    dest.UseEncryption = source.UseEncryption;
                    // Presenter is dereferenced without a null check, so each source group needs a
                    // Presenter. Its type name and file location are stored separately and are
                    // recombined by PopulateToDataModelCertificateGroups.
                    dest.PresentationImplementationType = source.Presenter.AssemblyQualifiedName; 
                    dest.PresentationImplementationAssemblyFile = source.Presenter.FileLocation;
                    dest.TitleKey = source.TitleKey;
                    dest.SubtitleKey = source.SubtitleKey;
                    // The filter strings are copied into a new collection on every sync instead of
                    // editing the old one.
                    dest.FilterStrings = new FilterStringCollection(source.FilterStrings);
                    // A null selection in the model clears the stored certificate.
                    if (source.SelectedCertificate == null)
                    {
                        dest.SelectedCertificate = null;
                    }
                    else
                    {
                        // A new SelectedCertificate is created only when none is stored or the
                        // thumbprint differs. If the thumbprint is the same, the existing object
                        // is kept and every field below is refreshed.
                        if (dest.SelectedCertificate == null ||
                            dest.SelectedCertificate.Thumbprint != source.SelectedCertificate.Thumbprint)
                        {
                            dest.SelectedCertificate = new SelectedCertificate();
                        }

                        dest.SelectedCertificate.FriendlyName = source.SelectedCertificate.FriendlyName;
                        dest.SelectedCertificate.IssuerName = source.SelectedCertificate.IssuerName;
                        dest.SelectedCertificate.Subject = source.SelectedCertificate.Subject;
                        dest.SelectedCertificate.HasPrivateKey = source.SelectedCertificate.HasPrivateKey;
                        dest.SelectedCertificate.SubjectName = source.SelectedCertificate.SubjectName;
                        dest.SelectedCertificate.ValidFrom = source.SelectedCertificate.ValidFrom;
                        dest.SelectedCertificate.ValidUntil = source.SelectedCertificate.ValidUntil;
                        dest.SelectedCertificate.Thumbprint = source.SelectedCertificate.Thumbprint;
                        dest.SelectedCertificate.CertificateAuthority = source.SelectedCertificate.CertificateAuthority;
                        dest.SelectedCertificate.ServerAuthentication = source.SelectedCertificate.ServerAuthentication;
                        dest.SelectedCertificate.ClientAuthentication = source.SelectedCertificate.ClientAuthentication;
                    }
                }
            );

        }

        internal static void PopulateToDataModelServerEndpoints(System.Collections.ObjectModel.Collection<ServerEndpointConfiguration> serversCertificateConfigData, ICertificateCmdModel certificateCmdModel)
        {
            foreach (ServerEndpointConfiguration serverCertificateConfigData in serversCertificateConfigData)
            {
                // Each stored server endpoint is registered as already installed, in collection
                // order.
                certificateCmdModel.AddServerEndpointInstalled(ConfigurationToDataModel(serverCertificateConfigData));
            }
        }

        /// <summary>
        /// The constructor takes the stored registrar type names. The single stored file location
        /// is applied afterwards and serves all of the endpoint's registrars.
        /// </summary>
        private static Interfaces.ServerEndpointConfiguration ConfigurationToDataModel(
            ServerEndpointConfiguration serverCertificateConfigData)
        {
            Interfaces.ServerEndpointConfiguration serverEndpoint = new Interfaces.ServerEndpointConfiguration(
                serverCertificateConfigData.ServerId,
                serverCertificateConfigData.DisplayName,
                serverCertificateConfigData.CertificateGroupId,
                serverCertificateConfigData.ApplyCertificateRegistrarType,
                serverCertificateConfigData.RegisterServiceRegistrarType,
                serverCertificateConfigData.SqlServerRegistrarType
                );

            serverEndpoint.SetRegistrarFileLocation(serverCertificateConfigData.RegistrarImplementationLocation);
            return serverEndpoint;
        }

        internal static void PopulateToDataApplicationSettings(ApplicationSettings applicationSettings,
            ICertificateCmdModel certificateCmdModel)
        {
            // en-US is the fallback when the settings object or its UICulture is null, or when the
            // stored name is not a recognized culture.
            var cultureInfo = new CultureInfo("en-US");

            try
            {
                // The null-conditional lets a null applicationSettings through without throwing.
                if (applicationSettings?.UICulture != null)
                {
                    cultureInfo = new CultureInfo(applicationSettings.UICulture);
                }
            }
            catch (CultureNotFoundException)
            {
                // ignore
            }

            certificateCmdModel.SetApplicationUICulture(cultureInfo);
        }

        internal static void PopulateToDataModelCertificateGroups(
            System.Collections.ObjectModel.Collection<CertificateGroupData> certificateGroupsData,
            ICertificateCmdModel certificateCmdModel)
        {
            foreach (CertificateGroupData certificateGroupData in certificateGroupsData)
            {
                Interfaces.CertificateGroup certificateGroup = new Interfaces.CertificateGroup(
                    certificateGroupData.Id,
                    certificateGroupData.TitleKey,
                    certificateGroupData.SubtitleKey,
                    certificateGroupData.UseEncryption,
                    certificateGroupData.SelectedCertificate,
                    certificateGroupData.PresentationImplementationType,
                    certificateGroupData.FilterStrings);
                // The presenter assembly file is kept apart from the type name in configuration,
                // so it is attached after construction.
                certificateGroup.SetPresenterFileLocation(certificateGroupData.PresentationImplementationAssemblyFile);
                certificateCmdModel.AddCertificateGroup(certificateGroup);
            }
        }

        internal static void PopulateToConfigurationServerEndpoints(System.Collections.ObjectModel.Collection<ServerEndpointConfiguration> serversCertificateConfigData,
            IEnumerable<Interfaces.ServerEndpointConfiguration> serverCertificateConfigs)
        {
            // Server endpoints are matched on ServerId against the model's Id.
            UpdateCollection(serversCertificateConfigData,
                serverCertificateConfigs,
                (ServerEndpointConfiguration dest, Interfaces.ServerEndpointConfiguration source) =>
                    dest.ServerId == source.Id,
                () => new ServerEndpointConfiguration(),
                (ServerEndpointConfiguration dest, Interfaces.ServerEndpointConfiguration source) =>
                {
                    dest.ServerId = source.Id;
                    dest.DisplayName = source.DisplayName;
                    dest.CertificateGroupId = source.CertificateGroupId;
                    // A missing registrar stores a null type name instead of throwing.
                    dest.ApplyCertificateRegistrarType = source.CertificateRegistrar?.AssemblyQualifiedName;
                    dest.RegisterServiceRegistrarType = source.ThisServerRegistrar?.AssemblyQualifiedName;
                    // Only one file location is persisted. The certificate registrar's location is
                    // used first, and the this-server registrar's only when the first is null.
                    dest.RegistrarImplementationLocation = source.CertificateRegistrar?.FileLocation ??
                                                           source.ThisServerRegistrar?.FileLocation;
                    // Only the SQL server registrar's type name is stored, not its file location.
                    dest.SqlServerRegistrarType = source.SqlServerRegistrar?.AssemblyQualifiedName;
                }
            );
        }

        internal static void PopulateToDataModelClientEndpoints(System.Collections.ObjectModel.Collection<ClientEndpointConfiguration> clientsRegistrationConfigData, ICertificateCmdModel certificateCmdModel)
        {
            foreach (ClientEndpointConfiguration clientRegistrationConfigData in clientsRegistrationConfigData)
            {
                // Each stored client endpoint is registered as already installed.
                certificateCmdModel.AddClientEndpointInstalled(ConfigurationToDataModel(clientRegistrationConfigData));
            }
        }

        internal static void PopulateToDataModelVolatileItems(ConfigurationData2 configurationData, ICertificateCmdModel certificateCmdModel)
        {
            // The volatile (to be installed) lists replace the model's pending sets in one Set
            // call each, not item by item. Select is lazy, so the conversion runs only when the
            // sequence is enumerated.
            certificateCmdModel.SetClientEndpointsToBeInstalled(
                configurationData.VolatileClientsRegistrationConfigData
                    .Select(x=>ConfigurationToDataModel(x)));
            
            certificateCmdModel.SetServerEndpointsToBeInstalled(
                configurationData.VolatileServersCertificateConfigData
                    .Select(x=>ConfigurationToDataModel(x)));

            certificateCmdModel.SetConfigurationElementsToBeInstalled(configurationData.VolatileSystemConfigurationElements
                .Select(x=>ConfigurationToDataModel(x)));
        }

        /// <summary>
        /// This is the client counterpart of the server conversion. As with servers, one stored
        /// file location is applied to the endpoint after construction.
        /// </summary>
        private static Interfaces.ClientEndpointConfiguration ConfigurationToDataModel(
            ClientEndpointConfiguration clientRegistrationConfigData)
        {
            Interfaces.ClientEndpointConfiguration clientEndpoint = new Interfaces.ClientEndpointConfiguration(
                clientRegistrationConfigData.ClientId,
                clientRegistrationConfigData.DisplayName,
                clientRegistrationConfigData.CertificateGroupDependencyId,
                clientRegistrationConfigData.RegisterClientRegistrarType,
                clientRegistrationConfigData.RegisterSetServerAddressImplementationType
                );

            clientEndpoint.SetRegistrarFileLocation(clientRegistrationConfigData.RegistrarImplementationLocation);
            return clientEndpoint;
        }

        internal static void PopulateToConfigurationClientEndpoints(System.Collections.ObjectModel.Collection<ClientEndpointConfiguration> clientsRegistrationConfigData, 
            IEnumerable<Interfaces.ClientEndpointConfiguration> clientRegistrationConfigs)
        {
            // Client endpoints are matched on ClientId against the model's Id.
            UpdateCollection(clientsRegistrationConfigData,
                clientRegistrationConfigs,
                (ClientEndpointConfiguration dest, Interfaces.ClientEndpointConfiguration source) =>
                    dest.ClientId == source.Id,
                () => new ClientEndpointConfiguration(),
                (ClientEndpointConfiguration dest, Interfaces.ClientEndpointConfiguration source) =>
                {
                    dest.ClientId = source.Id;
                    dest.DisplayName = source.DisplayName;
                    // The model's ServerGroupDependency is stored under the name
                    // CertificateGroupDependencyId.
                    dest.CertificateGroupDependencyId = source.ServerGroupDependency;
                    dest.RegisterClientRegistrarType = source.ClientRegistrar?.AssemblyQualifiedName;
                    dest.RegisterSetServerAddressImplementationType = source.ServerAddressRegistrar?.AssemblyQualifiedName;
                    // The client registrar's file location wins. The server-address registrar's
                    // location is used only when the client registrar or its location is null.
                    dest.RegistrarImplementationLocation = source.ClientRegistrar?.FileLocation ??
                                                           source.ServerAddressRegistrar?.FileLocation;
                });
        }

        internal static void PopulateToDataModelPreferredSecureState(bool preferredSecureState,
            ICertificateCmdModel certificateCmdModel)
        {
            certificateCmdModel.SetPreferredSecureState(preferredSecureState);
        }

        internal static void PopulateToDataModelSystemConfigurationElements(System.Collections.ObjectModel.Collection<SystemConfigurationElement> configurationElements,
            ICertificateCmdModel certificateCmdModel)
        {
            foreach (SystemConfigurationElement systemConfigurationElement in configurationElements)
            {
                // Each stored element is converted and added to the model as installed.
                var systemConfigurationElementData = ConfigurationToDataModel(systemConfigurationElement);
                certificateCmdModel.AddConfigurationElementInstalled(systemConfigurationElementData);
            }
        }

        private static
            Interfaces.SystemConfigurationElement ConfigurationToDataModel(
            SystemConfigurationElement sourceElement)
        {
            // The stored SystemFeature and Purpose values go through ToDataModel. When writing
            // back, PopulateToConfigurationConfigurationElements uses FromDataModel.
            var destinationElement = new Interfaces.SystemConfigurationElement(
                sourceElement.ConfigurationElementId,
                sourceElement.DisplayName,
                sourceElement.SystemFeature.ToDataModel(),
                sourceElement.Purpose.ToDataModel(),
                sourceElement.ConfigurationRegistrarType
            );
            destinationElement.SetRegistrarFileLocation(sourceElement.RegistrarImplementationLocation);
            return destinationElement;
        }


        internal static void PopulateToConfigurationConfigurationElements(System.Collections.ObjectModel.Collection<SystemConfigurationElement> configurationElementsConfigData,
            IEnumerable<Interfaces.SystemConfigurationElement> configurationElementsModel)
        {
            // Elements are matched on ConfigurationElementId against the model's Id.
            UpdateCollection(configurationElementsConfigData,
                configurationElementsModel,
                (SystemConfigurationElement dest, Interfaces.SystemConfigurationElement source) =>
                    dest.ConfigurationElementId == source.Id,
                () => new SystemConfigurationElement(),
                (SystemConfigurationElement dest, Interfaces.SystemConfigurationElement source) =>
                {
                    dest.ConfigurationElementId = source.Id;
                    dest.DisplayName = source.DisplayName;
                    dest.ConfigurationRegistrarType = source.ConfigurationImplementation?.AssemblyQualifiedName;
                    // A null ConfigurationImplementation leaves both the type name and the
                    // location null.
                    dest.RegistrarImplementationLocation = source.ConfigurationImplementation?.FileLocation;
                    dest.SystemFeature = source.SystemFeature.FromDataModel();
                    dest.Purpose = source.Purpose.FromDataModel();
                });
        }

        internal static void PopulateToDataModelManagementServer(ManagementServerAddress managementServerAddress,
            ICertificateCmdModel certificateCmdModel)
        {
            // Nothing is set when no domain name is stored. Otherwise two Uris are built from the
            // same host: for example, ports 80 and 443 give an http Uri on 80 passed with false
            // and an https Uri on 443 passed with true.
            if (managementServerAddress.FullyQualifiedDomainName != null)
            {
                certificateCmdModel.SetManagementServer(
                    new UriBuilder(Uri.UriSchemeHttp,
                        managementServerAddress.FullyQualifiedDomainName,
                        managementServerAddress.UnsecurePort
                    ).Uri,
                    false);
                certificateCmdModel.SetManagementServer(
                    new UriBuilder(Uri.UriSchemeHttps,
                        managementServerAddress.FullyQualifiedDomainName,
                        managementServerAddress.SecurePort
                    ).Uri,
                    true);
            }
        }

        internal static void PopulateToDataModelAuthorizationServer(AuthorizationServerAddress authorizationServerAddress,
            ICertificateCmdModel certificateCmdModel)
        {
            // This works like the management server, but the stored Path is included in both Uris
            // and SetAuthorizationServer gets no flag. The http Uri is set first, then the https
            // one.
            if (authorizationServerAddress.FullyQualifiedDomainName != null)
            {
                certificateCmdModel.SetAuthorizationServer(
                        new UriBuilder(Uri.UriSchemeHttp, authorizationServerAddress.FullyQualifiedDomainName, authorizationServerAddress.UnsecurePort, authorizationServerAddress.Path).Uri);
                certificateCmdModel.SetAuthorizationServer(
                        new UriBuilder(Uri.UriSchemeHttps, authorizationServerAddress.FullyQualifiedDomainName, authorizationServerAddress.SecurePort, authorizationServerAddress.Path).Uri);
            }
        }

        internal static void PopulateToDataModelPersistedHostName(string persistedHostName, ICertificateCmdModel certificateCmdModel)
        {
            certificateCmdModel.SetPersistedHostName(persistedHostName);
        }

        internal static void PopulateToConfigurationManagementServer(ConfigurationData2 configurationData, INonvolatileClientRegistrationQueryModel certificateQueryModel)
        {
            // The host comes from the insecure address, or from the secure one if the insecure one
            // is absent. ManagementServerAddress must already exist on the configuration.
            configurationData.ManagementServerAddress.FullyQualifiedDomainName = certificateQueryModel.GetManagementServer(false)?.Host ?? certificateQueryModel.GetManagementServer(true)?.Host;
            // Missing ports fall back to 80 and 443. For example, if only an https server on 8443
            // is registered, this stores its host, UnsecurePort 80 and SecurePort 8443.
            configurationData.ManagementServerAddress.UnsecurePort = certificateQueryModel.GetManagementServer(false)?.Port ?? 80;
            configurationData.ManagementServerAddress.SecurePort = certificateQueryModel.GetManagementServer(true)?.Port ?? 443;
        }

        internal static void PopulateToConfigurationHostName(ConfigurationData2 configurationData, INonvolatileClientRegistrationQueryModel certificateQueryModel)
        {
            configurationData.HostName = certificateQueryModel.HostName;
        }

        internal static void PopulateToConfigurationAuthorizationServer(ConfigurationData2 configurationData, INonvolatileClientRegistrationQueryModel certificateQueryModel)
        {
            configurationData.AuthorizationServerAddress.FullyQualifiedDomainName = certificateQueryModel.GetAuthorizationServer(false)?.Host ?? certificateQueryModel.GetAuthorizationServer(true)?.Host;
            // The path is read from AbsolutePath, which is "/" for a Uri with no path, and it
            // falls back the same way as the host.
            configurationData.AuthorizationServerAddress.Path = certificateQueryModel.GetAuthorizationServer(false)?.AbsolutePath ?? certificateQueryModel.GetAuthorizationServer(true)?.AbsolutePath;
            configurationData.AuthorizationServerAddress.UnsecurePort = certificateQueryModel.GetAuthorizationServer(false)?.Port ?? 80;
            configurationData.AuthorizationServerAddress.SecurePort = certificateQueryModel.GetAuthorizationServer(true)?.Port ?? 443;
        }

        internal static void PopulateToDataModelOverrideLocalManagementServer(bool overrideLocalManagementServer, ICertificateCmdModel certificateCmdModel)
        {
            certificateCmdModel.SetOverrideLocalManagementServer(overrideLocalManagementServer);
        }

        internal static void PopulateToConfigurationOverrideLocalManagementServer(ConfigurationData2 configurationData,
            INonvolatileClientRegistrationQueryModel clientRegistrationQueryModel)
        {
            configurationData.OverrideLocalManagementServer = clientRegistrationQueryModel.OverrideLocalManagementServer;
        }

        
        /// <summary>
        /// This syncs dest to match source: matched items are updated in place, dest items with no
        /// match are removed, and unmatched source items are created and appended. For example,
        /// dest ids [1,2] and source ids [2,3] give [2,3], with 2 being the same instance as
        /// before. Source is enumerated once per dest element and again in the loop, so it must be
        /// re-enumerable.
        /// </summary>
        private static void UpdateCollection<T1, T2>(ICollection<T1> dest,
            IEnumerable<T2> source, Func<T1, T2, bool> isMatch, Func<T1> create, Action<T1, T2> update)
        {
            // ToList materializes the removals first, so dest is never modified while the Where
            // query is still enumerating it.
            var removedList = dest
                .Where(destElement => !source.Any(sourceElement => isMatch(destElement, sourceElement)))
                .ToList();

            foreach (var removed in removedList)
            {
                dest.Remove(removed);
            }

            // Two source items with the same id update the same dest element, so the later one
            // wins. If dest holds duplicates, only the first match is updated and the rest are
            // kept.
            foreach (var sourceElement in source)
            {
                var destElement = dest.FirstOrDefault(d => isMatch(d, sourceElement));
                // The null test assumes T1 is a reference type, which holds for every caller in
                // this class.
                if (destElement == null)
                {
                    destElement = create();
                    dest.Add(destElement);
                }

                update(destElement, sourceElement);
            }
        }

        internal static void PopulateToConfigurationPreferredSecureState(ConfigurationData2 configurationData,
            INonvolatileClientRegistrationQueryModel clientRegistrationQueryModel)
        {
            // This is true only when the parameterless GetManagementServer returns an https Uri. A
            // null Uri gives false.
            configurationData.PreferredSecureState = (clientRegistrationQueryModel.GetManagementServer()?.Scheme == Uri.UriSchemeHttps);
        }
    }
}
