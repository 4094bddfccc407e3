namespace VideoOS.IdentityServer.Security
{
    /// <summary>
    /// Changing this string makes earlier protected payloads unreadable, because unprotecting
    /// requires the same purpose.
    /// </summary>
    public class DataProtectionPurposeStrings
    {
        // Data Protection
        // https://docs.microsoft.com/en-us/aspnet/core/security/data-protection/introduction?view=aspnetcore-3.1
        // Purpose argument provides isolation.
        //     Data protected by one purpose can't be unprotected by another purpose.
        // Timebound argument for additional isolation.
        //     Expire payload.
        public readonly string LoginProviderPurposeString = "LoginProviderPurposeString";
    }
}
