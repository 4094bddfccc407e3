namespace VideoOS.IdentityServer.Configuration
{
    /// <summary>
    /// Login timing settings.
    /// </summary>
    public class LoginSettings
    {
        /// <summary>
        /// Expire invalid login after time of minutes
        /// </summary>
        public int ExpireTimeInMinutes { get; set; } = 5;
    }
}
