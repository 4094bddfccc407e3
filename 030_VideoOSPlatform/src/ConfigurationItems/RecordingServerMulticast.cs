using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains the recording server multicast configuration
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecordingServerMulticast : IConfigurationItem
    {
        /// <summary>
        /// Wraps a multicast configuration item that has already been fetched.
        /// </summary>
        public RecordingServerMulticast(ServerId serverId, ConfigurationItem recordingServerMulticast)
            : base(serverId, recordingServerMulticast)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServerMulticast"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RecordingServerMulticast(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the multicast item from a fully qualified item id.
        /// </summary>
        public RecordingServerMulticast(FQID fqid)
            : base(fqid)
        {
        }


        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RecordingServerMulticast"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get
            {
                // Read from the enable property rather than the property list, so it is not
                // subject to the string parsing the other members use.
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                // Marking the wrapper dirty is what flags the change for a later save; without it
                // the new value would not be sent.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the unique id for the multicast stream. Not displayable
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id 
        {
            get
            {
                // Read-only; there is no setter, so the id cannot be changed through this class.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Gets or sets the IP address start.
        /// </summary>
        /// <value>The IP address start.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string IPAddressStart
        {
            get
            {
                return Wrapper.GetPropertyValue("IPAddressStart");
            }
            set
            {
                // The address is stored as given, and no format or range check is done here.
                Wrapper.SetPropertyValue("IPAddressStart", value);
                Wrapper.IsDirty = true;
            }
            
        }

        /// <summary>
        /// Gets or sets the IP address end.
        /// </summary>
        /// <value>The IP address end.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string IPAddressEnd
        {
            get
            {
                return Wrapper.GetPropertyValue("IPAddressEnd");
            }
            set
            {
                Wrapper.SetPropertyValue("IPAddressEnd", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the port range start.
        /// </summary>
        /// <value>The port range start.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PortRangeStart
        {
            get
            {
                // Port values are stored as strings on the server and parsed here.
                string propertyValue = Wrapper.GetPropertyValue("PortRangeStart");
                int value = 0;
                if (Int32.TryParse(propertyValue,out value))
                {
                    return value;
                }
                // A missing or non-numeric value reads as 0, so 0 cannot be told apart from an
                // unparsable value.
                return 0;
            }
            set
            {
                // Written with the invariant culture, so 5000 is always stored as "5000" whatever
                // the local culture.
                Wrapper.SetPropertyValue("PortRangeStart", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the port range end.
        /// </summary>
        /// <value>The port range end.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int PortRangeEnd
        {
            get
            {
                string propertyValue = Wrapper.GetPropertyValue("PortRangeEnd");
                int value = 0;
                if (Int32.TryParse(propertyValue, out value))
                {
                    return value;
                }
                // Falls back to 0 like PortRangeStart; nothing here checks that the end is at
                // least the start.
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("PortRangeEnd", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the MTU.
        /// </summary>
        /// <value>The MTU.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string MTU
        {
            get
            {
                // MTU is passed through as a string, unlike the port values, which are parsed to
                // int.
                return Wrapper.GetPropertyValue("MTU");
            }
            set
            {
                Wrapper.SetPropertyValue("MTU", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the TTL.
        /// </summary>
        /// <value>The TTL.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TTL
        {
            get
            {
                // TTL is passed through as a string without any range check.
                return Wrapper.GetPropertyValue("TTL");
            }
            set
            {
                Wrapper.SetPropertyValue("TTL", value);
                Wrapper.IsDirty = true;
            }
        }
    }
}
