/*
 * Groups data protection options; its certificate part starts non-null.
 */
namespace VideoOS.IdentityServer.Configuration
{
    public class DataProtectionSettings
    {
        public ProtectKeysWithCertificate ProtectKeysWithCertificate { get; set; } = new();
    }
}
