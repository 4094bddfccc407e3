using VideoOS.Common.Integration.Configuration.ConfigurationDataSetEncryption;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Factory creating the xml transformation that encrypts and decrypts values for a given type.
    /// </summary>
    internal static class XmlTransformationFactory
    {
        /// <summary>
        /// Creates the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The created xml transformation.</returns>
        public static IXmlTransformation Create(string type)
        {
            // Matching is exact and case-sensitive. An unknown or null type returns null, and
            // callers then leave values unchanged.
            switch (type)
            {
                case "Database.SetEncryptionPassword":
                    return new SetStoragePasswordEncryption();
                case "System.ChangeHardwarePassword":
                    return new ChangeHardwarePasswordEncryption();
                case "System.AddHardware":
                    return new AddHardwareEncryption();
                case "System.HardwareScan":
                    return new HardwareScanEncryption();
                case "System.HardwareScanExpress":
                    return new HardwareScanExpressEncryption();
                case "System.ActivateLicense":
                    return new ActivateLicenseEncryption();

                // ReSharper disable once StringLiteralTypo
                case "diffgram_update":
                case "diffgram_insert":
                case "diffgram_delete":
                    return new DiffgramEncryption();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates the diff gram.
        /// </summary>
        /// <returns>The diff gram transformation.</returns>
        public static IXmlTransformation DiffGramCreate()
        {
            return new DiffgramEncryption();
        }
    }
}
