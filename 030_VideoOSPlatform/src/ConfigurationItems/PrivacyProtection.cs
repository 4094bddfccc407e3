using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PrivacyProtection configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PrivacyProtection : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtection"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="privacyProtection">The privacy protection.</param>
        public PrivacyProtection(ServerId serverId, ConfigurationItem privacyProtection) : base (serverId, privacyProtection)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtection"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PrivacyProtection (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyProtection"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PrivacyProtection (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PrivacyProtection"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                // Enabled is held on the item's EnableProperty, not among the string properties.
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Only marks the item for saving; nothing is sent to the server here.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Gets or sets the privacy mask XML.
        /// </summary>
        /// <value>The privacy mask XML.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PrivacyMaskXml
        {
            get
            {
                return Wrapper.GetPropertyValue("PrivacyMaskXml");
            }
            set
            {
                // The XML is stored as a plain string; it is not parsed or validated here.
                Wrapper.SetPropertyValue("PrivacyMaskXml", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
