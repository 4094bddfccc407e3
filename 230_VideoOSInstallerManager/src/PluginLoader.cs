/*
 * Turns assembly filenames from an InstallerConfig into live plug-in objects: wizard page
 * providers, custom page setup handlers, subscriptions for four page content types, and
 * installation and uninstallation tasks. Every loader asks the injected IPluginTypeLoader, through
 * CollectSpecificTypes, for the types in each assembly that match one interface. It then builds
 * each type with its parameterless constructor and logs the load. The load methods share no state
 * besides the config and the type loader, so they can run in any order.
 * LoadInstallationTaskPlugins writes its results back into the config's package entries rather
 * than returning them. The three exception types here carry only a message and an optional inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Message-only exception; the protected constructor lets it be rebuilt from serialized data,
    /// which the Serializable attribute relies on.
    /// </summary>
    [Serializable]
    public class PrerequisitesNotInstalledException : Exception
    {
        public PrerequisitesNotInstalledException()
            : base() { }

        public PrerequisitesNotInstalledException(string message)
            : base(message) { }

        public PrerequisitesNotInstalledException(string message, Exception innerException)
            : base(message, innerException) { }

        protected PrerequisitesNotInstalledException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Exception that is thrown when we wanna break execution in RunActions
    /// </summary>
    [Serializable]
    public class RunActionException : Exception
    {
        public RunActionException()
            : base() { }

        public RunActionException(string message)
            : base(message) { }

        public RunActionException(string message, Exception innerException)
            : base(message, innerException) { }

        protected RunActionException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Exception that is thrown if a unknown component is encountered
    /// </summary>
    [Serializable]
    public class UnknownComponentException : Exception
    {
        public UnknownComponentException()
            : base() { }

        public UnknownComponentException(string message)
            : base(message) { }

        public UnknownComponentException(string message, Exception innerException)
            : base(message, innerException) { }

        protected UnknownComponentException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    public class PluginLoader
    {
        private readonly InstallerConfig _installerConfig;
        private readonly IPluginTypeLoader _typeLoader;

        /// <summary>
        /// Neither argument is checked here, so a null config or loader only fails when a Load
        /// method first uses it.
        /// </summary>
        public PluginLoader(InstallerConfig installerConfig, IPluginTypeLoader typeLoader)
        {
            _installerConfig = installerConfig;
            _typeLoader = typeLoader;
        }

        public IEnumerable<Plugin> LoadPlugins()
        {
            List<Plugin> ret = new List<Plugin>();

            // find wizard pages
            foreach (var wpPlugin in _installerConfig.InstallerPlugins)
            {
                // Plug-in entries with no assembly are skipped without logging.
                if (wpPlugin.PluginAssembly == null)
                {
                    continue;
                }

                string path = wpPlugin.PluginAssembly.Filename;

                // collect types that implement IWizardPageProvider
                List<Type> wizardPageProviderTypes = CollectSpecificTypes<IWizardPageProvider>(path);

                // loop through found types and add instance to list
                foreach (Type providerType in wizardPageProviderTypes)
                {
                    // Each matching type needs a public parameterless constructor, and an instance
                    // that is not an IWizardPageProvider is dropped silently. An assembly holding
                    // two provider types gives two Plugin entries that share the same PageFlow and
                    // WizardPages from this config entry.
                    if (Activator.CreateInstance(providerType) is IWizardPageProvider provider)
                    {
                        Plugin p = new Plugin();
                        p.WizardProvider = provider;
                        p.PageFlow = wpPlugin.PageFlow;
                        p.WizardPages = wpPlugin.WizardPages;

                        ret.Add(p);
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Plug-in {0} with type {1} was loaded.", path, providerType.ToString()), TraceEventType.Information);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Load custom pages setup provider(s) from the installer configuration
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, IPageSetupActions> LoadCustomPageSetup()
        {
            var customPageSetupProviders = new Dictionary<string, IPageSetupActions>();

            // find custom pages
            if (_installerConfig.InstallerSettings?.CustomPagesSetup != null)
            {
                var assemblyFilenames =
                    _installerConfig.InstallerSettings.CustomPagesSetup
                    .Where(i => i.PluginAssembly != null)
                    .Select(i => i.PluginAssembly.Filename);


                foreach (Type providerType in CollectSpecificTypes<IPageSetupActions>(assemblyFilenames))
                {
                    if (Activator.CreateInstance(providerType) is IPageSetupActions provider)
                    {
                        // Keyed by the provider's own PageName, not by its assembly. If two
                        // providers report the same PageName, the one built later replaces the
                        // earlier one, and only the log shows both. Assemblies are scanned in
                        // config order, so "later" means a later assembly or a later type within
                        // one assembly.
                        customPageSetupProviders[provider.PageName] = provider;
                        LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Plug-in {0} with type {1} was loaded.", 
                            providerType.Module.Name, provider.PageName), TraceEventType.Information);
                    }
                }
            }

            return customPageSetupProviders;
        }

        public SubscriptionPlugins LoadSubscriptionPlugins()
        {
            SubscriptionPlugins subscriptions;
            // With no subscriptions section, an empty SubscriptionPlugins is returned and no
            // assembly is touched.
            if (_installerConfig.InstallerSubscriptions != null)
            {
                // A deferred LINQ query, so it is evaluated again by the duplicate check and by
                // each of the four LoadPageSubscriptions calls below.
                var assemblyFilenames = _installerConfig.InstallerSubscriptions
                    .Where(i => i.PluginAssembly != null)
                    .Select(i => i.PluginAssembly.Filename);

                // Filenames are compared case-insensitively: "Sub.dll" and "SUB.DLL" form one
                // group of two. The variable then holds the first spelling, "Sub.dll", which goes
                // into the message.
                var duplicateGuid =
                    assemblyFilenames
                        .GroupBy(n => n.ToUpperInvariant())
                        .Where(g => g.Count() > 1)
                        .FirstOrDefault()?.First();

                if (duplicateGuid != null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Subscription plugin assembly defined more than once: {0}", duplicateGuid));
                }

                // Each content type is collected separately, and the duplicate Id check runs
                // within one content type only, so subscriptions for different content types may
                // share an Id.
                List<IWizardCommonPageSubscription<CertificatePageContent>> certificatePageSubscriptions = LoadPageSubscriptions<CertificatePageContent>(assemblyFilenames);
                List<IWizardCommonPageSubscription<ServiceUserPageContent>> serviceUserPagesSubscriptions = LoadPageSubscriptions<ServiceUserPageContent>(assemblyFilenames);
                List<IWizardCommonPageSubscription<WarningPageContent>> warningPageSubscriptions = LoadPageSubscriptions<WarningPageContent>(assemblyFilenames);
                List<IWizardCommonPageSubscription<SamplePageContent>> samplePageSubscriptions = LoadPageSubscriptions<SamplePageContent>(assemblyFilenames);

                subscriptions = new SubscriptionPlugins(certificatePageSubscriptions, serviceUserPagesSubscriptions, warningPageSubscriptions, samplePageSubscriptions);
            }
            else
            {
                subscriptions = new SubscriptionPlugins();
            }

            return subscriptions;
        }

        private List<IWizardCommonPageSubscription<TContent>> LoadPageSubscriptions<TContent>(IEnumerable<string> assemblyFilenames)
        {
            // collect types that implement IWizardCommonPageSubscription
            List<Type> pageSubscriptionTypes = CollectSpecificTypes<IWizardCommonPageSubscription<TContent>>(assemblyFilenames);
            var pageSubscriptions = new List<IWizardCommonPageSubscription<TContent>>();

            // loop through found types and add instance to list
            foreach (Type pageSubscriptionType in pageSubscriptionTypes)
            {
                // A direct cast, unlike the is-checks in the other loaders, so a returned type
                // that does not implement the interface throws InvalidCastException here.
                IWizardCommonPageSubscription<TContent> pageSubscription = (IWizardCommonPageSubscription<TContent>)Activator.CreateInstance(pageSubscriptionType);
                pageSubscriptions.Add(pageSubscription);

                LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Subscription {0} with type {1} was loaded.", pageSubscriptionType.Assembly.FullName, pageSubscriptionType.ToString()), TraceEventType.Information);
            }

            // Example: types A and B both return Id X, so the group for X has two members and the
            // message lists "A, B". Only the first duplicated Id is reported.
            var duplicateGroup =
                pageSubscriptions
                    .GroupBy(s => s.Id)
                    .Where(g => g.Count() > 1)
                    .FirstOrDefault();

            if (duplicateGroup != null)
            {
                var duplicateGuid = duplicateGroup.First().Id;
                var subscriptionTypeNames = duplicateGroup.Select(s => s.GetType().Name);
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Multiple subscriptions are using the same id ({0}): {1}", duplicateGuid, string.Join(", ", subscriptionTypeNames)));
            }

            return pageSubscriptions;
        }

        /// <summary>
        /// Creates the installation and uninstallation tasks that the packages' InstallationTaskPlugin
        /// entries name, from their plug-in assemblies. A task type that its assembly does not hold
        /// throws InvalidOperationException.
        /// </summary>
        public void LoadInstallationTaskPlugins()
        {
            // A null package list is treated as empty.
            foreach (var package in _installerConfig.InstallerPackages ?? new InstallerPackageType[0])
            {
                var taskPlugin = package.InstallationTaskPlugin;
                // The null-conditional covers both a package with no task plugin and a plugin with
                // no assembly.
                if (taskPlugin?.PluginAssembly == null)
                {
                    continue;
                }

                string path = taskPlugin.PluginAssembly.Filename;
                // Both task lookups below share this one type list, so each package's assembly is
                // scanned once.
                List<Type> taskTypes = CollectSpecificTypes<IInstallationAdapter>(path);
                // Results are stored on the config's plug-in entry. An exception for a later
                // package leaves earlier packages already filled in.
                taskPlugin.InstallationTask = CreateInstallationTask(taskTypes, taskPlugin.InstallationTaskType, path);
                taskPlugin.UninstallationTask = CreateInstallationTask(taskTypes, taskPlugin.UninstallationTaskType, path);
            }
        }

        private static object CreateInstallationTask(List<Type> taskTypes, string typeName, string path)
        {
            // An unset type name yields a null task and writes no log entry.
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }

            // An exact, case-sensitive match on the full type name including its namespace, e.g.
            // "My.Tasks.Setup", not "Setup".
            Type taskType = taskTypes.FirstOrDefault(t => t.FullName == typeName);
            if (taskType == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Installation task {0} was not found in plug-in {1}.", typeName, path));
            }

            LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Plug-in {0} with type {1} was loaded.", path, typeName), TraceEventType.Information);
            // A new instance on each call, so naming the same type for install and uninstall
            // yields two separate objects.
            return Activator.CreateInstance(taskType);
        }

        private List<Type> CollectSpecificTypes<TInterface>(string assemblyFilename)
        {
            return CollectSpecificTypes<TInterface>(new[] { assemblyFilename });
        }

        /// <summary>
        /// Determines all the types that compatible with the <typeparamref name="TInterface"/> type
        /// found in the <paramref name="assemblyFilenames">assemblies</paramref>.
        /// </summary>
        private List<Type> CollectSpecificTypes<TInterface>(IEnumerable<string> assemblyFilenames)
        {
            var foundTypes = new List<Type>();

            // Types are appended in filename order with no de-duplication, so a filename listed
            // twice yields its types twice.
            foreach (var assemblyFilename in assemblyFilenames)
            {
                IEnumerable<Type> pageSubscriptionTypes = _typeLoader.GetSpecificTypes(assemblyFilename, typeof(TInterface));
                foundTypes.AddRange(pageSubscriptionTypes);
            }
            return foundTypes;
        }
    }
}
