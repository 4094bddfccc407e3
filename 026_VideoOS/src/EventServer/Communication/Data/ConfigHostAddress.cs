using System;

namespace VideoOS.EventServer.Communication.Data
{
    /// <summary>
    /// The Host Address URI for a System Configuration instance
    /// </summary>
    public class ConfigHostAddress : IEquatable<ConfigHostAddress>
    {
        /// <summary>
        /// The Uri for this configuration host.
        /// 
        /// This must be host:port format, path and parameters is not allowed.
        /// Should be assigned by constructor.
        /// </summary>
        public Uri Uri
        {
            get;
            private set;
        }

        /// <summary>
        /// Construct a ConfigHostAddress instance
        /// </summary>
        /// <param name="uri">Host with Port for the new instance</param>
        public ConfigHostAddress(Uri uri)
        {
            // The Uri is not checked here; a null Uri makes Equals, GetHashCode and ToString throw
            // later.
            Uri = uri;
        }

        /// <summary>
        /// Construct a ConfigHostAddress instance as a copy of another instance
        /// </summary>
        /// <param name="configHostAddress">Instance to copy from</param>
        public ConfigHostAddress(ConfigHostAddress configHostAddress)
        {
            // Copies the Uri reference, so the copy and the source share one Uri object.
            Uri = configHostAddress.Uri;
        }

        /// <summary>
        /// Equality comparison for the ConfigHostAddress
        /// </summary>
        /// <param name="other">Object to compare to</param>
        /// <returns>Indication of same configuration host &lt;True&gt; or not &lt;False&gt;</returns>
        public bool Equals(ConfigHostAddress other)
        {
            // Uri.Equals ignores the fragment and compares the host without regard to case, so the
            // keys in the collection follow the same rule.
            return Uri.Equals(other.Uri);
        }
        
        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>
        /// true if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            ConfigHostAddress cf = obj as ConfigHostAddress;
            if (cf == null)
                return false;

            return Equals(cf);
        }
        /// <summary>
        /// serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            return Uri.GetHashCode();
        }

        /// <summary>
        /// Returns the Uri.ToString()
        /// </summary>
        /// <returns>The Uri.ToString()</returns>
        public override string ToString()
        {
            return Uri.ToString();
        }
    }
}
