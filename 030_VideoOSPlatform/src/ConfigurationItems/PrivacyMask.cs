using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The PrivacyMask configuration item class.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PrivacyMask : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMask"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="privacyMask">The privacy mask.</param>
        public PrivacyMask(ServerId serverId, ConfigurationItem privacyMask) : base (serverId, privacyMask)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMask"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public PrivacyMask (ServerId serverId, string path) : base (serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PrivacyMask"/> class.
        /// </summary>
        /// <param name="fqid">The Full Qualified ID.</param>
        public PrivacyMask (FQID fqid) : base (fqid)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PrivacyMask"/> is enabled.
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
        /// Gets the grid size values.
        /// </summary>
        /// <value>The grid size values.</value>
        public Dictionary<string, string> GridSizeValues
        {
            get
            {
                // Allowed GridSize values as supplied by the server.
                return Wrapper.GetEnumValues("GridSize");
            }
        }

        /// <summary>
        /// Gets or sets the size of the grid.
        /// </summary>
        /// <value>The size of the grid.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string GridSize
        {
            get
            {
                return Wrapper.GetPropertyValue("GridSize");
            }
            set
            {
                // Stored as given; no check against GridSizeValues is made here.
                Wrapper.SetPropertyValue("GridSize", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the privacy mask regions.
        /// </summary>
        /// <value>The privacy mask regions.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PrivacyMaskRegions
        {
            get
            {
                return Wrapper.GetPropertyValue("PrivacyMaskRegions");
            }
            set
            {
                // The region text is passed through unchanged; its format is not checked here.
                Wrapper.SetPropertyValue("PrivacyMaskRegions", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
