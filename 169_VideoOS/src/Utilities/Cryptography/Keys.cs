/*
 * Holds the RSA public key, in the XML key format that XmlSignatureHelper loads, used to check
 * signatures on resource documents. The throwing private constructor keeps the class static-only.
 */
namespace VideoOS.Utilities.Cryptography
{
    using System;

    public sealed class Keys
    {
        // PRIVATE KEY NOT INCLUDED WITH THIS CLASS
        private Keys()
        {
            throw new System.Exception("Never create an instance of the VideoOS.Utilities.Cryptography.Keys class");
        }

        public static string CompanyPublicKey
        {
            get { return "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
        }
    }
}
