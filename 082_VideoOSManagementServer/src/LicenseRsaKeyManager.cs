/*
 * Stores the setting named LicenseRsaKey as a read-only string whose value is encrypted by the
 * request context's encryption service on its way into the database, and decrypted again when it
 * is read for server-internal use or for a client.
 */
namespace VideoOS.Management.Server
{
    using VideoOS.Common;
    using VideoOS.Common.Messaging;
    using VideoOS.Environment.Configuration.ConfigurationAPI;
    using VideoOS.Restricted.ConfigurationAPI;

    internal class LicenseRsaKeyManager : GenericReadonlyStringManager
    {
        public LicenseRsaKeyManager()
            : base("LicenseRsaKey")
        {
        }

        public override string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
        {
            // Null or empty values skip the encryption service and are stored as they are, so an
            // unset key round-trips unchanged; the two read paths below apply the same rule.
            if(string.IsNullOrEmpty(value))
            {
                return value;
            }

            return requestContext.GetEncryptionService().Encrypt(value);
        }

        public override string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return requestContext.GetEncryptionService().Decrypt(value);
        }

        public override string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return requestContext.GetEncryptionService().Decrypt(value);
        }
    }
}
