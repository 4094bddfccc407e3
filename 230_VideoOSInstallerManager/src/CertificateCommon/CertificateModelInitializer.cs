/*
 * Turns the certificate page content gathered from installer components into state on the
 * certificate command model: client and server endpoints, system configuration elements,
 * certificate groups, management server address and per-group encryption choices. Initialize first
 * flattens every page, puts one built-in server-to-server group ahead of the content's groups, and
 * validates groups, endpoints and configurations, throwing ArgumentException on conflicts before
 * anything is written to the command model. It then merges groups sharing an id, adds the ones the
 * query model lacks, and pushes endpoints and configurations to the command model. Encryption
 * settings come next, taken from installer parameters or, on upgrade, from legacy providers. The
 * server-to-server encryption lock is applied last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.ServerConfigurator.Interfaces;
using ServerConfiguratorContent = VideoOS.Installer.Interfaces.Content;
using ServerConfiguratorInterfaces = VideoOS.ServerConfigurator.Interfaces;

namespace VideoOS.Installer.Manager.CertificateCommon
{
    public static class CertificateModelInitializer
    {
        /// <summary>
        /// Parse all endpoints in the content and initialize the query and command models.
        /// </summary>
        /// <param name="content">The content containing all the endpoints.</param>
        /// <param name="isQuietMode">Indicate if this should be run in quiet mode or not.</param>
        /// <param name="isUpgrade">Indicate if this is an upgrade or not.</param>
        /// <param name="parameters">The command line parameters etc from installation manager.</param>
        public static void Initialize(
            IEnumerable<ServerConfiguratorContent.CertificatePageContent> content,
            bool isQuietMode,
            bool isUpgrade,
            bool? definedSecureAddress,
            Dictionary<string, string> parameters
        )
        {
            // Resolves both models from the singleton installer manager's repository and logs
            // through a server configurator wrapper; the overload below takes these explicitly.
            var queryModel = InstallerManager.Instance.ModelRepository.GetModel<ICertificateQueryModel>();
            var commandModel = InstallerManager.Instance.ModelRepository.GetModel<ICertificateCmdModel>();
            Initialize(content, isQuietMode, isUpgrade, definedSecureAddress, queryModel, commandModel, parameters,
                new ServerConfiguratorLogWrapper());
        }

        /// <summary>
        /// Parse all endpoints in the content and initialize the query and command models.
        /// </summary>
        public static void Initialize(
            IEnumerable<ServerConfiguratorContent.CertificatePageContent> content,
            bool isQuietMode,
            bool isUpgrade,
            bool? definedSecureAddress,
            ICertificateQueryModel queryModel,
            ICertificateCmdModel commandModel,
            Dictionary<string, string> parameters,
            ILogger logger
        )
        {
            // Only content, queryModel, commandModel and parameters are checked for null; logger
            // is used without a check when client endpoints disagree on their server group.
            if (content == null)
                throw new ArgumentNullException(nameof(content));
            if (queryModel == null)
                throw new ArgumentNullException(nameof(queryModel));
            if (commandModel == null)
                throw new ArgumentNullException(nameof(commandModel));
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));

            // These SelectMany queries are deferred, so content is walked again by each validation
            // and by each Select handed to the command model; content must give the same items on
            // every enumeration.
            var clientEndPoints = content.SelectMany(pageContent => pageContent.ClientEndpoints);
            var serverEndPoints = content.SelectMany(pageContent => pageContent.ServerEndpoints);
            var systemConfigurations = content.SelectMany(pageContent => pageContent.SystemConfigurationElements);
            // The built-in server-to-server group is placed first, so when content defines a group
            // with the same id, GroupBy keeps it as that group's first element and its fields are
            // the ones kept by DistinctServerGroupCollection.
            var serverGroups = new ServerConfiguratorContent.ServerCertificateGroup[]
                {
                    new ServerConfiguratorContent.ServerToServerCommunicationCertificateGroup()
                }.Concat(content.SelectMany(pageContent => pageContent.ServerCertificateGroups));

            // Validation runs on the raw groups, before merging, so conflicting definitions of one
            // id are reported instead of silently collapsed.
            ValidateServerGroups(serverGroups);

            var serverGroupCollection = DistinctServerGroupCollection(serverGroups);

            ValidateClientEndpoints(clientEndPoints, logger);
            // Endpoints are checked against the merged collection, which includes the built-in
            // group's id as a valid target.
            ValidateServerEndpoints(serverEndPoints, serverGroupCollection);
            ValidateSystemConfiguration(systemConfigurations);

            // The ids returned are only the groups not already in the query model;
            // SetEncryptionSettings uses them to decide where legacy encryption applies on
            // upgrade.
            var newServerGroupIds = AddCertificateGroups(isQuietMode, serverGroupCollection, queryModel, commandModel);

            var serverEndPointConfiguration = serverEndPoints.Select(x =>
                new ServerEndpointConfiguration(x.Id,
                    x.DisplayNameKey,
                    x.CertificateGroupId,
                    x.ApplyCertificateImplementation,
                    x.RegisterThisServerImplementationType,
                    x.SetSqlServerImplementationType)
            );
            commandModel.SetServerEndpointsToBeInstalled(serverEndPointConfiguration);

            // The address is set after server endpoints and before client endpoints are given to
            // the command model.
            SetAddresses(commandModel, parameters);

            var clientEndpointsToInstall = clientEndPoints.Select(x =>
                new ClientEndpointConfiguration(x.Id,
                    x.DisplayNameKey,
                    x.ServerGroupDependency,
                    x.RegisterImplementationType,
                    x.SetServerAddressImplementationType)
            );
            commandModel.SetClientEndpointsToBeInstalled(clientEndpointsToInstall);

            var systemConfigurationsToPresent = systemConfigurations.Select(sc =>
                new ServerConfiguratorInterfaces.SystemConfigurationElement(
                    sc.Id,
                    sc.DisplayNameKey,
                    ConvertFeature(sc.SystemFeature),
                    ConvertConfigurationPurpose(sc.ConfigurationPurpose),
                    sc.ConfigurationImplementationType
                )
            );
            commandModel.SetConfigurationElementsToBeInstalled(systemConfigurationsToPresent);

            // Encryption is set after AddCertificateGroups so each group id it targets is already
            // known to the command model.
            SetEncryptionSettings(isUpgrade, serverGroupCollection, newServerGroupIds, commandModel, parameters);
            SetLockEncryptionSettingServerToServer(serverGroupCollection, commandModel, definedSecureAddress);
        }

        /// <summary>
        /// Reads three optional absolute URIs from the parameters; a secure application name, when
        /// present, is set after the plain one, so it is the one set last. For example, with
        /// MANAGEMENTAPPNAME and MANAGEMENTAPPNAMESECURE both present, SetManagementServer is
        /// called twice, ending with the secure value.
        /// </summary>
        private static void SetAddresses(ICertificateCmdModel commandModel, Dictionary<string, string> parameters)
        {
            var MANAGEMENTAPPNAME = GetUri("MANAGEMENTAPPNAME", parameters);
            if (MANAGEMENTAPPNAME != null)
            {
                commandModel.SetManagementServer(MANAGEMENTAPPNAME);
            }

            var MANAGEMENTAPPNAMESECURE = GetUri("MANAGEMENTAPPNAMESECURE", parameters);
            if (MANAGEMENTAPPNAMESECURE != null)
            {
                commandModel.SetManagementServer(MANAGEMENTAPPNAMESECURE);
            }

            var MANAGEMENTSERVERURI = GetUri("MANAGEMENTSERVERURI", parameters);
            // MANAGEMENTSERVERURI is a fallback address, used only when neither application name
            // parameter gave a valid URI.
            if (MANAGEMENTAPPNAME == null && MANAGEMENTAPPNAMESECURE == null && MANAGEMENTSERVERURI != null)
            {
                commandModel.SetManagementServer(MANAGEMENTSERVERURI);
            }

            if (MANAGEMENTSERVERURI != null)
            {
                commandModel.SetPreferredSecureState(MANAGEMENTSERVERURI.Scheme == Uri.UriSchemeHttps);
            }
        }

        /// <summary>
        /// Returns null when the key is missing or its value is not an absolute URI, such as
        /// "host:80" being rejected only if TryCreate fails; a relative path like "/server" always
        /// gives null.
        /// </summary>
        private static Uri GetUri(string uriParameter, Dictionary<string, string> parameters)
        {
            if (parameters.TryGetValue(uriParameter, out string uriString) && Uri.TryCreate(uriString, UriKind.Absolute, out Uri uri))
            {
                return uri;
            }
            return null;
        }

        /// <summary>
        /// Maps the content enum to the configurator enum; only Logging and Mobile are mapped,
        /// Mobile becoming MobileServer, and any other value throws ArgumentException.
        /// </summary>
        private static ServerConfiguratorInterfaces.SystemFeature ConvertFeature(
            ServerConfiguratorContent.SystemFeature feature)
        {
            switch (feature)
            {
                case ServerConfiguratorContent.SystemFeature.Logging:
                    return ServerConfiguratorInterfaces.SystemFeature.Logging;
                case ServerConfiguratorContent.SystemFeature.Mobile:
                    return ServerConfiguratorInterfaces.SystemFeature.MobileServer;
                default:
                    throw new ArgumentException($"Unexpected value of {nameof(feature)}: The value was {feature}");
            }
        }

        /// <summary>
        /// Maps the two known purposes one to one; any other value throws ArgumentException.
        /// </summary>
        private static ServerConfiguratorInterfaces.ConfigurationPurpose ConvertConfigurationPurpose(
            ServerConfiguratorContent.ConfigurationPurpose configPurpose)
        {
            switch (configPurpose)
            {
                case ServerConfiguratorContent.ConfigurationPurpose.AutoConfigure:
                    return ServerConfiguratorInterfaces.ConfigurationPurpose.AutoConfigure;
                case ServerConfiguratorContent.ConfigurationPurpose.Manual:
                    return ServerConfiguratorInterfaces.ConfigurationPurpose.Manual;
                default:
                    throw new ArgumentException(
                        $"Unexpected value of {nameof(configPurpose)}: The value was {configPurpose}");
            }
        }

        /// <summary>
        /// Adds a CertificateGroup for each merged group whose id the query model does not yet hold
        /// and returns those new ids. Groups already present are left untouched, but every group,
        /// new or not, still has its two parameter keys excluded from saved installer info.
        /// </summary>
        private static IEnumerable<Guid> AddCertificateGroups(bool isQuietMode,
            IEnumerable<ServerConfiguratorContent.ServerCertificateGroup> serverGroups,
            ICertificateQueryModel queryModel,
            ICertificateCmdModel commandModel)
        {
            var newServerGroupIds = new List<Guid>();

            foreach (var serverGroup in serverGroups)
            {
				// Check if the component already exist by looking at the model.
                if (!((INonvolatileServerCertificateQueryModel)queryModel).CertificateGroups.Any(y => y.Id == serverGroup.Id))
                {
                    newServerGroupIds.Add(serverGroup.Id);
                    // In quiet mode new groups start with the certificate disabled; otherwise it
                    // is enabled.
                    var enableCertificate = !isQuietMode;
                    var certificateGroup =
                        new CertificateGroup(
                            serverGroup.Id,
                            serverGroup.TitleKey,
                            serverGroup.SubtitleKey,
                            enableCertificate,
                            null, // The current certificate will be loaded later by SetEncryptionSettings
                            serverGroup.PresenterImplementation,
                            serverGroup.FilterStrings
                        );
                    commandModel.AddCertificateGroup(certificateGroup);
                }

                // Keeps the encryption flag and thumbprint parameters out of saved installer info,
                // for existing groups as well as new ones.
                InstallerManager.Instance.DoNotSaveParameterInInstallerInfo(
                    serverGroup.EnableEncryptionParameterKey, serverGroup.CertificateThumbprintParameterKey
                );
            }

            return newServerGroupIds;
        }

        /// <summary>
        /// An explicit enable-encryption parameter always wins and applies to any group, new or
        /// existing. Without it, only an upgrade that has just added the group falls back to legacy
        /// encryption; otherwise the group is left as the command model has it.
        /// </summary>
        private static void SetEncryptionSettings(bool isUpgrade,
            IEnumerable<ConsolidatedServerCertificateGroup> serverGroups,
            IEnumerable<Guid> newServerGroupIds,
            ICertificateCmdModel commandModel, Dictionary<string, string> parameters)
        {
            foreach (var serverGroup in serverGroups)
            {
                var enableEncryption = EnableEncryptionValue(serverGroup.EnableEncryptionParameterKey, parameters);
                if (enableEncryption != null)
                {
                    // The parameter (enable encryption) was given so use it
                    var encryptionValue = enableEncryption.Value;
                    // When encryption is off, the certificate is set to null; a thumbprint
                    // parameter is then ignored even if given.
                    var thumbprint = (string)null;
                    if (encryptionValue)
                    {
                        // A missing thumbprint parameter gives null, so encryption can be turned
                        // on with no certificate chosen.
                        thumbprint = CertificateThumbprintValue(serverGroup.CertificateThumbprintParameterKey, parameters);
                    }

                    commandModel.SetUseEncryption(encryptionValue, serverGroup.Id);
                    commandModel.SetCertificate(thumbprint, serverGroup.Id);
                }
                else if (isUpgrade && newServerGroupIds.Contains(serverGroup.Id))
                {
                    // If it is an upgrade but the encryption hasn't been given as a parameter, try to see if it
                    // is required to set the encryption settings (usually if installing an ES in an environment
                    // where some previously installed ESes used encryption)
                    var legacyEncryption =
                        serverGroup.LegacyEncryptionProviders.Select(x => x()).FirstOrDefault(y => y.HasValue);
                    if (legacyEncryption != null)
                    {
                        commandModel.SetUseEncryption(legacyEncryption.IsEncrypted, serverGroup.Id);
                        commandModel.SetCertificate(legacyEncryption.Thumbprint, serverGroup.Id);
                    }
                }
            }
        }
		
		/// <summary>
		/// Locks the encryption choice of the server-to-server group only when a secure address
		/// preference was defined; a null isSecure or no such group in the collection leaves the
		/// lock unset.
		/// </summary>
		private static void SetLockEncryptionSettingServerToServer(
            IEnumerable<ConsolidatedServerCertificateGroup> serverGroups,
            ICertificateCmdModel commandModel, bool? isSecure)
        {
            var serverToServerGroup =
                serverGroups.FirstOrDefault(y =>
                    y.Id == ServerConfiguratorContent.ServerCertificateGroup.ServerToServerCommunicationGroupId
                );
            if (serverToServerGroup != null && isSecure.HasValue)
            {
                // In this branch isSecure.HasValue is true, so the second argument is always true
                // here.
                commandModel.SetLockEncryption(isSecure.Value, isSecure.HasValue, serverToServerGroup.Id);
            }
        }

        /// <summary>
        /// Rejects groups that share an id but differ in thumbprint key, encryption key, presenter
        /// or title key; SubtitleKey and FilterStrings are not compared, and the first definition's
        /// values are the ones later kept.
        /// </summary>
        private static void ValidateServerGroups(
            IEnumerable<ServerConfiguratorContent.ServerCertificateGroup> serverGroups)
        {
            foreach (var group in serverGroups.GroupBy(x => x.Id))
            {
                ValidateServerGroupItem(group, sg => sg.CertificateThumbprintParameterKey,
                    "Group has different CertificateThumbprintParameterKey.", "Has CertificateThumbprintParameterKey");
                ValidateServerGroupItem(group, sg => sg.EnableEncryptionParameterKey,
                    "Group has different EnableEncryptionParameterKey.", "Has EnableEncryptionParameterKey");
                ValidateServerGroupItem(group, sg => sg.PresenterImplementation,
                    "Group has different PresenterImplementation.", "Has PresenterImplementation");
                ValidateServerGroupItem(group, sg => sg.TitleKey,
                    "Group has different TitleKey.", "Has TitleKey");
            }
        }

        /// <summary>
        /// Merges groups by id, keeping the first definition's fields and collecting every non-null
        /// legacy encryption provider from all definitions. For example, three definitions of id G
        /// where two supply providers yield one group with two providers.
        /// </summary>
        private static IEnumerable<ConsolidatedServerCertificateGroup> DistinctServerGroupCollection(
            IEnumerable<ServerConfiguratorContent.ServerCertificateGroup> serverGroups)
        {
            var groups = new List<ConsolidatedServerCertificateGroup>();

            foreach (var group in serverGroups.GroupBy(x => x.Id))
            {
                // This query is deferred and is stored unevaluated in the merged group, running
                // again each time SetEncryptionSettings enumerates the providers.
                var providers = group.Where(x => x.LegacyEncryptionProvider != null).Select(y => y.LegacyEncryptionProvider);
                var firstServerGroup = group.First();

                groups.Add(new ConsolidatedServerCertificateGroup(firstServerGroup, providers));
            }

            return groups;
        }

        /// <summary>
        /// Groups the same-id definitions by one selected value; more than one distinct value
        /// throws, quoting the first member of the first and of the last value group. For example,
        /// thumbprint keys "A", "A", "B" give two value groups and an error citing one "A" and the
        /// "B" definition.
        /// </summary>
        private static void ValidateServerGroupItem<T>(IEnumerable<ServerConfiguratorContent.ServerCertificateGroup> serverGroupDuplicates,
            Func<ServerConfiguratorContent.ServerCertificateGroup, T> getItem, string leadingText, string itemString)
        {
            var itemGroups = serverGroupDuplicates.GroupBy(sgd => getItem(sgd));

            // A single definition, or several with equal values, gives one value group and passes.
            if (itemGroups.Count() > 1)
            {
                var firstItemServerGroup = itemGroups.First().First();
                var lastItemServerGroup = itemGroups.Last().First();

                throw new ArgumentException(
                    $"{leadingText}{ServerGroupDefinitionString(firstItemServerGroup, itemString, getItem)}{ServerGroupDefinitionString(lastItemServerGroup, itemString, getItem)}"
                );
            }
        }

        /// <summary>
        /// Formats one line of the error message, each line starting with a newline so the two
        /// cited definitions appear on separate lines under the leading text.
        /// </summary>
        private static FormattableString ServerGroupDefinitionString<T>(
            ServerConfiguratorContent.ServerCertificateGroup certificateGroup, string itemString,
            Func<ServerConfiguratorContent.ServerCertificateGroup, T> getItem)
        {
            return
                $"{Environment.NewLine}Server group {certificateGroup.TitleKey} ({certificateGroup.Id}) {itemString} {getItem(certificateGroup)}";
        }

        /// <summary>
        /// Returns null when the parameters give no encryption choice for this key;
        /// SetEncryptionSettings treats null as not given.
        /// </summary>
        private static bool? EnableEncryptionValue(string EnableEncryptionParameterKey, Dictionary<string, string> parameters)
        {
            return parameters.GetValueAsNullableBoolean(EnableEncryptionParameterKey);
        }

        private static string CertificateThumbprintValue(string CertificateThumbprintParameterKey, Dictionary<string, string> parameters)
        {
            // Returns the raw string without trimming or format checks; a missing key gives null.
            return parameters.TryGetValue(CertificateThumbprintParameterKey, out string CertificateThumbprintValue) ? CertificateThumbprintValue : null;
        }

        /// <summary>
        /// Client endpoint ids must be unique, and all endpoints with a server group dependency
        /// must depend on the same group; endpoints without one, marked by Guid.Empty, are ignored
        /// in that second check.
        /// </summary>
        private static void ValidateClientEndpoints(IEnumerable<ClientEndpoint> clientEndPoints, ILogger logger)
        {
            // Skip(1).Any() picks an id with at least two endpoints; only the first such id is
            // reported.
            var duplicateId = clientEndPoints.GroupBy(se => se.Id)
                .Where(g => g.Skip(1).Any())
                .FirstOrDefault();

            if (duplicateId != null)
            {
                var duplicateKey = duplicateId.Key;
                var duplicateSnames = string.Join(", ", duplicateId.Select(g => g.DisplayNameKey));
                throw new ArgumentException(
                    $"Multiple client endpoints are using the same id '{duplicateKey}': {duplicateSnames}");
            }

            // With doThrow set, a second distinct dependency is logged as a warning and then
            // throws.
            ValidateClientItem(clientEndPoints.Where(x => x.ServerGroupDependency != Guid.Empty), ce => ce.ServerGroupDependency,
                "Client endpoints depends on multiple groups.", "depends on server group", logger, doThrow:true);
        }

        /// <summary>
        /// Shared by client checks: when the selected value has more than one distinct value, the
        /// message cites the first member of the first and last value groups, is always logged, and
        /// throws only when doThrow is true.
        /// </summary>
        private static void ValidateClientItem<T>(IEnumerable<ClientEndpoint> clientEndPoints,
            Func<ClientEndpoint, T> getItem, string leadingText, string itemString, ILogger logger, bool doThrow)
        {
            var itemGroups = clientEndPoints.GroupBy(ce => getItem(ce));

            if (itemGroups.Count() > 1)
            {
                var firstItemClient = itemGroups.First().First();
                var lastItemClient = itemGroups.Last().First();
                var msg = $"{leadingText}{ClientDefinitionString(firstItemClient, itemString, getItem)}{ClientDefinitionString(lastItemClient, itemString, getItem)}";
                logger.LogWarning(msg);
                if (doThrow)
                    throw new ArgumentException(msg);
            }
        }

        /// <summary>
        /// Formats one client endpoint line of the message, starting with a newline, with its
        /// display name key, id and the selected value.
        /// </summary>
        private static FormattableString ClientDefinitionString<T>(ClientEndpoint client, string itemString,
            Func<ClientEndpoint, T> getItem)
        {
            return
                $"{Environment.NewLine}Client endpoint {client.DisplayNameKey} ({client.Id}) {itemString} {getItem(client)}";
        }

        /// <summary>
        /// Server endpoint ids must be unique, and each non-empty CertificateGroupId must match a
        /// known group id; endpoints with Guid.Empty have no group and pass.
        /// </summary>
        private static void ValidateServerEndpoints(IEnumerable<ServerEndpoint> serverEndPoints,
            IEnumerable<ServerConfiguratorContent.ServerCertificateGroup> serverGroups)
        {
            var duplicateId = serverEndPoints.GroupBy(se => se.Id)
                .Where(g => g.Skip(1).Any())
                .FirstOrDefault();

            if (duplicateId != null)
            {
                var duplicateKey = duplicateId.Key;
                var duplicateSnames = string.Join(", ", duplicateId.Select(g => g.DisplayNameKey));
                throw new ArgumentException(
                    $"Multiple server endpoints are using the same id '{duplicateKey}': {duplicateSnames}");
            }

            var groupIds = new HashSet<Guid>(serverGroups.Select(g => g.Id));
            // Only the first unknown group id is reported, listing every endpoint that refers to
            // it.
            var badGroup = serverEndPoints.Where(x => x.CertificateGroupId != Guid.Empty)
                .GroupBy(se => se.CertificateGroupId)
                .Where(g => !groupIds.Contains(g.Key))
                .FirstOrDefault();

            if (badGroup != null)
            {
                var group = badGroup.Key;
                var badGroupSnames = string.Join(", ", badGroup.Select(g => $"{g.DisplayNameKey} ({g.Id})"));
                throw new ArgumentException(
                    $"Unknown server certificate group '{group}' for server endpoints: {badGroupSnames}");
            }
        }

        private static void ValidateSystemConfiguration(IEnumerable<ServerConfiguratorContent.SystemConfigurationElement> systemConfigurations)
        {
            // Every element whose purpose is AutoConfigure and that has no implementation type is
            // rejected. An empty sequence passes.
            var automatedWithoutAutomatedImplementation =
                systemConfigurations.Where(sc =>
                    sc.ConfigurationPurpose == ServerConfiguratorContent.ConfigurationPurpose.AutoConfigure
                    && string.IsNullOrEmpty(sc.ConfigurationImplementationType));
            // Count() runs the whole filter; any one offending element fails the check, and all
            // offenders are listed in the message.
            if (automatedWithoutAutomatedImplementation.Count() > 0)
            {
                var badSystemConfigurations =
                    string.Join(", ", automatedWithoutAutomatedImplementation.Select(sc => sc.DisplayNameKey));
                throw new ArgumentException(
                    $"These system configurations have an invalid configuration purpose: {badSystemConfigurations}");
            }
        }

        /// <summary>
        /// Holds one merged group plus every legacy encryption provider collected for its id; the
        /// base constructor receives null in place of a single provider, so only
        /// LegacyEncryptionProviders carries them.
        /// </summary>
        private class ConsolidatedServerCertificateGroup : ServerConfiguratorContent.ServerCertificateGroup
        {
            /// <summary>
            /// A null group gives Guid.Empty and null keys, while the providers are kept as given.
            /// </summary>
            public ConsolidatedServerCertificateGroup(
                ServerConfiguratorContent.ServerCertificateGroup group,
                IEnumerable<Func<LegacyEncryption>> legacyEncryptionProviders
            ) : base(
                group?.Id ?? Guid.Empty,
                group?.TitleKey,
                group?.SubtitleKey,
                group?.EnableEncryptionParameterKey,
                group?.CertificateThumbprintParameterKey,
                group?.PresenterImplementation,
                null,
                group?.FilterStrings
            )
            {
                LegacyEncryptionProviders = legacyEncryptionProviders;
            }

            public IEnumerable<Func<LegacyEncryption>> LegacyEncryptionProviders { get; }
        }
    }
}
