namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// Different encryption strengths that can be used when exporting.
    /// </summary>
    public enum EncryptionStrength
    {
        /// <summary>
        /// DES 56 bit encryption.
        /// </summary>
        DES56,
        /// <summary>
        /// AES 128 bit encryption.
        /// </summary>
        AES128,
        /// <summary>
        /// AES 192 bit encryption.
        /// </summary>
        AES192,
        /// <summary>
        /// AES 256 bit encryption.
        /// </summary>
        AES256
    }
}
