namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Configuration for Security Token Service (STS).
    /// </summary>
    public class KeyRolloverSettings
    {
        /// <summary>
        /// Expiration of current key
        /// </summary>
        public int ExpirationInDays { get; set; } = 1;

        /// <summary>
        /// How meny days should the old key be kept
        /// </summary>
        public int DeleteExpirationInDays { get; set; } = 3;
    }
}
