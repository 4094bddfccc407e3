using System;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents a registered claim that can be added to a claim folder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RegisteredClaim : IConfigurationItem
    {
        /// <summary>
        /// Wraps a registered claim item that has already been fetched.
        /// </summary>
        public RegisteredClaim(ServerId serverId, ConfigurationItem registeredClaim)
            : base(serverId, registeredClaim)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredClaim"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RegisteredClaim(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the claim from a fully qualified item id.
        /// </summary>
        public RegisteredClaim(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public int Id
        {
            get
            {
                // The id is stored as a string and parsed into an int.
                string propertyValue = Wrapper.GetPropertyValue("Id");
                int value = 0;
                if (Int32.TryParse(propertyValue, out value))
                {
                    return value;
                }
                // A missing or unparsable id reads as 0.
                return 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [case sensitive].
        /// </summary>
        /// <value><c>true</c> if [case sensitive]; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool CaseSensitive
        {
            get
            {
                // Boolean.TryParse accepts only "True" or "False", ignoring case and surrounding
                // whitespace; anything else reads as false.
                string propertyValue = Wrapper.GetPropertyValue("CaseSensitive");
                bool value = false;
                if (Boolean.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
        }
    }
}
