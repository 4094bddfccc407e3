using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// Base class for subscriptions for the certificate wizard page in the installer.
    /// </summary>
    public abstract class CertificateSubscriberBase : IWizardCommonPageSubscription<CertificatePageContent>
    {
        /// <summary>
        /// Gets the unique ID of this <see cref="CertificateSubscriberBase"/>.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// Gets the content.
        /// </summary>
        public abstract CertificatePageContent GetContent();

        /// <summary>
        /// Gets the logger.
        /// </summary>
        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        protected Dictionary<string, string> Parameters { get; private set; }

        /// <summary>
        /// Create a subscriber base.
        /// </summary>
        /// <param name="logger">The logger.</param>
        protected CertificateSubscriberBase(ILogger logger)
        {
            // Logger is stored as given; a null logger is not rejected.
            Logger = logger;
        }

        /// <inheritdoc />
        public virtual bool BeforeActivate(Dictionary<string, string> parameters)
        {
            // Parameters stays null until BeforeActivate runs, so subclasses must not read it in
            // GetContent before activation.
            Parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));

            return true;
        }

        /// <inheritdoc />
        public virtual Dictionary<string, string> CollectParameters(CertificatePageContent content)
        {
            // A fresh empty dictionary each call, so callers may add to it; subclasses override to
            // contribute values.
            return new Dictionary<string, string>();
        }
    }
}
