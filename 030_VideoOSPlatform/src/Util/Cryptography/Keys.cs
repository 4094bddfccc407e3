/*
 * Supplies a fixed XML text that configures a symmetric algorithm by name, key, initialization
 * vector and compression type.
 */
namespace VideoOS.Platform.Util.Cryptography
{
    internal static class Keys
    {
        public static string SymmetricAlgorithmConfigurationXml
        {
            get
            {
                return
                    @"<?xml version=""1.0"" encoding=""utf-16""?>
							<SymmetricAlgorithmConfiguration>
								<Algorithm>RC2</Algorithm>
								<Key>KEY_PLACEHOLDER</Key>
								<IV>IV_PLACEHOLDER</IV>
								<Compression>Deflate</Compression>
							</SymmetricAlgorithmConfiguration>";
            }
        }
    }
}
