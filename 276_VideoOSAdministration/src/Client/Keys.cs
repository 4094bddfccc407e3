/*
 * Supplies a constant XML block that configures a symmetric cipher. It names RC2 as the algorithm,
 * carries Key and IV elements and asks for Deflate compression. The getter returns the same
 * literal on every call.
 */
using System.Security.Cryptography;
using RC2 = System.Security.Cryptography.RC2;

namespace VideoOS.Administration.Client
{
    static class Keys
    {
        public static string SymmetricAlgorithmConfigurationXml
        {
            get
            {
                return @"<?xml version=""1.0"" encoding=""utf-16""?>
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
