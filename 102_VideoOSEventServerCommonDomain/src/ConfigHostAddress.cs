using System;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Configuration host address
    /// </summary>
    public class ConfigHostAddress : IEquatable<ConfigHostAddress>
    {
        /// <summary>
        /// Get URI address
        /// </summary>
        public Uri Uri {get; private set;}

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHostAddress(Uri uri)
        {
            // Uri must not be null: Equals, GetHashCode and ToString all dereference it.
            Uri = uri;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigHostAddress(ConfigHostAddress configHostAddress)
        {
            // Shares the source's Uri instance; Uri is immutable, so sharing it is enough.
            Uri = configHostAddress.Uri;
        }

        /// <summary>
        /// Equals override
        /// </summary>
        public bool Equals(ConfigHostAddress other)
        {
            // Equality and hash code both come from the Uri, which keeps them consistent for use
            // as a collection key.
            return Uri.Equals(other.Uri);
        }

        /// <summary>
        /// Equals 
        /// </summary>
        public override bool Equals(object obj)
        {
            ConfigHostAddress other = obj as ConfigHostAddress;
            if (other == null)
            {
                return false;
            }
            return Equals(other);
        }

        /// <summary>
        /// Return hash code
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return Uri.GetHashCode();
        }
 
        /// <summary>
        /// To string
        /// </summary>
        public override string ToString()
        {
            return Uri.ToString();
        }
    }
}
