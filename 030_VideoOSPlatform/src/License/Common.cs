/*
 * Maps compression and encryption algorithm choices to fixed integer codes.
 */
namespace VideoOS.Platform.License
{
    internal enum CompressionTypes
    {
        None = 0,
        Deflate = 1
    }

    internal enum EncryptionAlgorithms
    {
        DES = 1,
        RC2 = 2,
        Rijndael = 3,
        TripleDES = 4
    }
}
