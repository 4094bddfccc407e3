using System;

namespace VideoOS.Installer.Interfaces.Content
{
    /// <summary>
    /// The legacy encryption.
    /// </summary>
    public class LegacyEncryption
    {
        /// <summary>
        /// Defines the <see cref="Empty" /> legacy encryption.
        /// </summary>
        public static readonly LegacyEncryption Empty = new(hasValue: false);

        /// <summary>
        /// Defines the <see cref="Unencrypted" /> legacy encryption.
        /// </summary>
        public static readonly LegacyEncryption Unencrypted = new(hasValue: true);

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyEncryption"/> class. Use the <see cref="Empty" /> value.
        /// </summary>
        private LegacyEncryption()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyEncryption"/> class.
        /// </summary>
        /// <param name="hasValue">if set to <c>true</c> [has value].</param>
        private LegacyEncryption(bool hasValue)
        {
            // Empty and Unencrypted both have no thumbprint; they differ only in HasValue.
            HasValue = hasValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LegacyEncryption"/> class.
        /// </summary>
        /// <param name="thumbprint">The thumbprint.</param>
        private LegacyEncryption(string thumbprint) : this(hasValue: true)
        {
            // An encrypted state requires a real thumbprint, because IsEncrypted is derived purely
            // from Thumbprint being non-null.
            if (string.IsNullOrEmpty(thumbprint))
            {
                throw new ArgumentOutOfRangeException(nameof(thumbprint), "value cannot null or empty");
            }

            Thumbprint = thumbprint;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="LegacyEncryption" /> has value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has value; otherwise, <c>false</c>.
        /// </value>
        public bool HasValue { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is encrypted.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is encrypted; otherwise, <c>false</c>.
        /// </value>
        public bool IsEncrypted => this.Thumbprint != null;

        /// <summary>
        /// Gets the thumbprint.
        /// </summary>
        /// <value>
        /// The thumbprint.
        /// </value>
        public string Thumbprint { get; private set; }

        /// <summary>
        /// Factory method for creating a <see cref="LegacyEncryption" /> instance in an encrypted state.
        /// </summary>
        /// <param name="thumbprint">The thumbprint.</param>
        /// <returns>A LegacyEncryption object</returns>
        public static LegacyEncryption Encrypted(string thumbprint)
        {
            // The only public way to get an encrypted instance; an empty thumbprint throws
            // ArgumentOutOfRangeException.
            return new LegacyEncryption(thumbprint);
        }
    }
}
