/*
 * Holds two RSA public keys in the RSAKeyValue XML form that FromXmlString reads. Only modulus and
 * exponent are present, so an XmlSignatureHelper built from either key can verify signatures but
 * cannot produce them.
 */
using System.Diagnostics;

namespace VideoOS.Common.XPEUtilities.Cryptography
{
	public static class Keys
	{
        public static string CompanyPublicKey
        {
            [DebuggerStepThrough]
            get
            {
                return @"<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            }
        }

        public static string DevicePackInfoPublicKey
        {
            [DebuggerStepThrough]
            get
            {
                return @"<RSAKeyValue><Modulus>xCx8buWGzDH60QHNzST0QmQVXtjJnIKva+Kq39S2vk1cTrduhIhFdJyRqOHrF1rsvlmunEPaQ1QtoimDrvXpb7wANr3Xlr9VbixuVBp8O+zTfMHElHh7QUAQVhFDoyDgbP3xCWfOu6xx9b/kby0zzIz4zw0gQPCzzUdsNgOFXHM=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
            }
        }
    }
}
