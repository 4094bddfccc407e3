/*
 * Decides which wizard page subscriptions to drop, based on bypass conditions in the installer
 * configuration and on which packages are set to be installed. The constructor indexes every
 * bypass condition by its subscription GUID and rejects conditions other than WhenExist and
 * WhenNotExist. For each subscription, GetFilteredSubscriptions asks ValidateByPassSubscription
 * whether any condition fires against the package ID list from PackageIdsToBeInstalled, which
 * derived classes can replace. With no configuration the index and the package list are empty, so
 * every subscription is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Interfaces.Content;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Filters IWizardCommonPage Subscriptions based on bypass conditions on the subscription.  Consumer of this class
    /// should be the SubscriptionPlugins class.
    /// </summary>
    public class SubscriptionBypassFilter
    {
        /// <summary>
        /// Package IDs from InstallExecuteSequence whose Condition is not Fail; rebuilt on every
        /// read, and empty when no configuration was given.
        /// </summary>
        protected virtual IEnumerable<string> PackageIdsToBeInstalled
        {
            get
            {
                List<string> packageIdsToBeInstalled = new List<string>();
                if (_installerConfig == null)
                {
                    return packageIdsToBeInstalled;
                }

                foreach (PackageRefType package in _installerConfig.InstallExecuteSequence)
                {
                    if (package.Condition != ConditionType.Fail)
                    {
                        packageIdsToBeInstalled.Add(package.ID);
                    }
                }

                return packageIdsToBeInstalled;
            }
        }

        /// <summary>
        /// Maps a subscription GUID to all bypass conditions naming it, gathered across every
        /// InstallerSubscriptions entry.
        /// </summary>
        private Dictionary<Guid, List<SubscriptionPluginTypeByPassSubscriptionIf>> _subscriptionByPassConditions { get; }

        private InstallerConfig _installerConfig { get; }

        /// <exception cref="UnsupportedSubscriptionBypassConditionException">Unsupported subscription condition exception thrown if unsupported condition is used to define a bypass subscription.</exception>
        public SubscriptionBypassFilter(InstallerConfig installerConfig)
        {
            Dictionary<Guid, List<SubscriptionPluginTypeByPassSubscriptionIf>> subscriptionByPassConditions =
                new Dictionary<Guid, List<SubscriptionPluginTypeByPassSubscriptionIf>>();
            if (installerConfig != null && installerConfig.InstallerSubscriptions != null)
            {
                foreach (SubscriptionPluginType installerSubscription in installerConfig.InstallerSubscriptions)
                {
                    if (installerSubscription.BypassConditions != null)
                    {
                        foreach (SubscriptionPluginTypeByPassSubscriptionIf bypassCondition in installerSubscription
                            .BypassConditions)
                        {
                            // Only WhenExist and WhenNotExist are evaluated by
                            // ValidateByPassSubscription; any other condition makes the
                            // constructor throw.
                            if (bypassCondition.Condition != ByPassConditionType.WhenNotExist &&
                                bypassCondition.Condition != ByPassConditionType.WhenExist)
                            {
                                throw new UnsupportedSubscriptionBypassConditionException(string.Format(
                                    CultureInfo.InvariantCulture,
                                    "Unsupported condition: {0} used with Subscription ID: {1}",
                                    bypassCondition.Condition.ToString(), bypassCondition.SubscriptionID.ToString()));
                            }

                            // The string ID is parsed into a Guid so lookups match the Guid Id of
                            // subscriptions; a malformed ID makes the Guid constructor throw.
                            Guid subscriptionId = new Guid(bypassCondition.SubscriptionID);
                            if (!subscriptionByPassConditions.ContainsKey(subscriptionId))
                            {
                                subscriptionByPassConditions.Add(subscriptionId,
                                    new List<SubscriptionPluginTypeByPassSubscriptionIf>());
                            }

                            subscriptionByPassConditions[subscriptionId].Add(bypassCondition);
                        }
                    }
                }
            }

            _subscriptionByPassConditions = subscriptionByPassConditions;
            _installerConfig = installerConfig;
        }

        public ReadOnlyCollection<IWizardCommonPageSubscription<TContent>> GetFilteredSubscriptions<TContent>(
            IEnumerable<IWizardCommonPageSubscription<TContent>> subscriptions)
        {
            List<IWizardCommonPageSubscription<TContent>> filteredSubscriptions =
                new List<IWizardCommonPageSubscription<TContent>>();
            // A null sequence gives an empty collection; otherwise input order is kept, and the
            // package list is recomputed for each subscription.
            if (subscriptions != null)
            {
                foreach (IWizardCommonPageSubscription<TContent> subscription in subscriptions)
                {
                    if (!ValidateByPassSubscription(subscription.Id, PackageIdsToBeInstalled))
                    {
                        filteredSubscriptions.Add(subscription);
                    }
                }
            }

            return new ReadOnlyCollection<IWizardCommonPageSubscription<TContent>>(filteredSubscriptions);
        }

        /// <summary>
        /// Returns true when the subscription should be dropped. Subscriptions with no conditions
        /// are kept. Otherwise conditions are checked in stored order, and the first one that fires
        /// decides, with a log entry.
        /// </summary>
        private bool ValidateByPassSubscription(Guid subscriptionId, IEnumerable<string> packagesToInstallIds)
        {
            if (!_subscriptionByPassConditions.ContainsKey(subscriptionId))
            {
                return false;
            }

            foreach (SubscriptionPluginTypeByPassSubscriptionIf bypassCondition in _subscriptionByPassConditions[
                subscriptionId])
            {
                // Package IDs compare case-insensitively, so a condition on "ABC" matches "abc" in
                // the install list.
                bool packageWillBeInstalled =
                    packagesToInstallIds.Contains(bypassCondition.PackageID, StringComparer.OrdinalIgnoreCase);

                // Example: WhenNotExist on package P drops the subscription when P is not among
                // the packages to install; WhenExist drops it when P is among them.
                if (!packageWillBeInstalled && bypassCondition.Condition == ByPassConditionType.WhenNotExist)
                {
                    LogManager.Write(
                        string.Format(CultureInfo.InvariantCulture,
                            "Bypassing subscription with Id: {0}. Reason: associated PackageId: {1} will not be installed.",
                            bypassCondition.SubscriptionID, bypassCondition.PackageID), TraceEventType.Information);
                    return true;
                }

                if (packageWillBeInstalled && bypassCondition.Condition == ByPassConditionType.WhenExist)
                {
                    LogManager.Write(
                        string.Format(CultureInfo.InvariantCulture,
                            "Bypassing subscription with Id: {0}. Reason: associated PackageId: {1} will be installed.",
                            bypassCondition.SubscriptionID, bypassCondition.PackageID), TraceEventType.Information);
                    return true;
                }
            }

            // No condition fired, so the subscription is kept.
            return false;
        }
    }
}
