namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Strength of encryption.
    /// </summary>
    public enum EncryptionStrength
    {
        /// <summary>56 bit DES.</summary>
        DES56,
        /// <summary>128 bit AES.</summary>
        AES128,
        /// <summary>192 bit AES.</summary>
        AES192,
        /// <summary>256 bit AES.</summary>
        AES256,
    }
}
