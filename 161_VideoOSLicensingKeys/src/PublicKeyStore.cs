namespace VideoOS.Licensing.Keys
{
    // The variables below are public keys. They do not have to protected against physical reverse engineering.
    // They are infact the keys and does not need protection.
    public class PublicKeyStore
    {
        /// <summary>
        /// Being const, this string is copied into every assembly that reads it, so changing a key
        /// means rebuilding those callers too. The XML uses the RSAKeyValue layout with only
        /// Modulus and Exponent, so it carries no private part.
        /// </summary>
        public const string DlkKeyAsXml = "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Holds the same modulus and exponent as DlkKeyAsXml; changing one leaves the others as
        /// they are.
        /// </summary>
        public const string LicKeyAsXml = "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        /// <summary>
        /// Also identical to DlkKeyAsXml.
        /// </summary>
        public const string LrqKeyAsXml = "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
    }
}
