using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Holds the page subscriptions for each page type. The optional BypassFilter is applied each
    /// time one of the properties is read.
    /// </summary>
    public class SubscriptionPlugins
    {
        private IEnumerable<IWizardCommonPageSubscription<CertificatePageContent>> _certificateSubscriptions { get; }

        private IEnumerable<IWizardCommonPageSubscription<ServiceUserPageContent>> _serviceUserSubscriptions { get; }

        private IEnumerable<IWizardCommonPageSubscription<WarningPageContent>> _warningSubscriptions { get; }

        private IEnumerable<IWizardCommonPageSubscription<SamplePageContent>> _samplePageSubscriptions { get; }

        /// <summary>
        /// Null means no filtering. Filtering happens on every read, so setting this after
        /// construction affects the next read of any property.
        /// </summary>
        public SubscriptionBypassFilter BypassFilter
        {
            get;
            set;
        }

        /// <summary>
        /// All four lists start empty, so every property returns an empty collection.
        /// </summary>
        public SubscriptionPlugins()
            : this(Enumerable.Empty<IWizardCommonPageSubscription<CertificatePageContent>>(),
                Enumerable.Empty<IWizardCommonPageSubscription<ServiceUserPageContent>>(),
                Enumerable.Empty<IWizardCommonPageSubscription<WarningPageContent>>(),
                Enumerable.Empty<IWizardCommonPageSubscription<SamplePageContent>>())
        {
        }

        /// <summary>
        /// The sequences are stored as given and enumerated again on every property read. A
        /// deferred query is therefore re-run each time.
        /// </summary>
        public SubscriptionPlugins(IEnumerable<IWizardCommonPageSubscription<CertificatePageContent>> certificateSubscriptions,
            IEnumerable<IWizardCommonPageSubscription<ServiceUserPageContent>> serviceUserSubscriptions,
            IEnumerable<IWizardCommonPageSubscription<WarningPageContent>> warningSubscriptions,
            IEnumerable<IWizardCommonPageSubscription<SamplePageContent>> samplePageSubscriptions)
        {
            _certificateSubscriptions = certificateSubscriptions;
            _serviceUserSubscriptions = serviceUserSubscriptions;
            _warningSubscriptions = warningSubscriptions;
            _samplePageSubscriptions = samplePageSubscriptions;
        }

        /// <summary>
        /// Gets the CertificateSubscriptions.
        /// </summary>
        /// <remarks>
        /// Takes into consideration the BypassFilter when retrieving subscriptions.  If the bypass filter is set and enabled by
        /// defining bypass conditions in the InstallerConfig.xml, the returned collection will not include subscription(s)
        /// which meet the defined bypass conditions.
        /// </remarks>
        public ReadOnlyCollection<IWizardCommonPageSubscription<CertificatePageContent>> CertificateSubscriptions
        {
            get { return GetSubscriptions<CertificatePageContent>(_certificateSubscriptions); }
        }

        /// <summary>
        /// Gets the ServiceUserSubscriptions.
        /// </summary>
        /// <remarks>
        /// Takes into consideration the BypassFilter when retrieving subscriptions.  If the bypass filter is set and enabled by
        /// defining bypass conditions in the InstallerConfig.xml, the returned collection will not include subscription(s)
        /// which meet the defined bypass conditions.
        /// </remarks>
        public ReadOnlyCollection<IWizardCommonPageSubscription<ServiceUserPageContent>> ServiceUserSubscriptions
        {
            get { return GetSubscriptions<ServiceUserPageContent>(_serviceUserSubscriptions); }
        }

        /// <summary>
        /// Gets the WarningSubscriptions.
        /// </summary>
        /// <remarks>
        /// Takes into consideration the BypassFilter when retrieving subscriptions.  If the bypass filter is set and enabled by
        /// defining bypass conditions in the InstallerConfig.xml, the returned collection will not include subscription(s)
        /// which meet the defined bypass conditions.
        /// </remarks>
        public ReadOnlyCollection<IWizardCommonPageSubscription<WarningPageContent>> WarningSubscriptions
        {
            get { return GetSubscriptions<WarningPageContent>(_warningSubscriptions); }
        }

        /// <summary>
        /// Gets the SamplePageSubscriptions.
        /// </summary>
        /// <remarks>
        /// Takes into consideration the BypassFilter when retrieving subscriptions.  If the bypass filter is set and enabled by
        /// defining bypass conditions in the InstallerConfig.xml, the returned collection will not include subscription(s)
        /// which meet the defined bypass conditions.
        /// </remarks>
        public ReadOnlyCollection<IWizardCommonPageSubscription<SamplePageContent>> SamplePageSubscriptions
        {
            get { return GetSubscriptions<SamplePageContent>(_samplePageSubscriptions); }
        }

        /// <summary>
        /// Both paths return a new snapshot, so changes to the result never reach the stored
        /// sequences.
        /// </summary>
        private ReadOnlyCollection<IWizardCommonPageSubscription<TContent>> GetSubscriptions<TContent>(
            IEnumerable<IWizardCommonPageSubscription<TContent>> subscriptions)
        {
            if (BypassFilter != null)
            {
                return BypassFilter.GetFilteredSubscriptions(subscriptions);
            }

            return subscriptions.ToList().AsReadOnly();
        }
    }
}
