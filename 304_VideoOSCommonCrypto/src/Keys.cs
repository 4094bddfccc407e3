/*
 * Holds fixed RSA public keys as key XML strings, each with a modulus and an exponent, plus one
 * settable site-specific key. The fixed keys are expression-bodied and return the same literal on
 * every read. Their root element matches the <RSAKeyValue> check that the signature helpers use to
 * choose RSA. CompanyPublicKey is marked obsolete, and its message points callers to the OEM key
 * or a licensing type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common.Crypto
{
    public static class Keys
    {
        /// <summary>
        /// Shared constant because the Obsolete attribute needs a compile-time constant argument.
        /// </summary>
        private const string ObsoleteMessage = "Use VideoOS.Licensing.Keys for license public keys or OemResourcePublicKey for OEM key instead.";

        [Obsolete(ObsoleteMessage)]
        public static string CompanyPublicKey => "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static string OemResourcePublicKey => "<RSAKeyValue><Modulus>jyGlhWrJ7LCBwqZeD/KEnra5WWQ00JCvP5vdQuAsunWRbP+rJkn2BG4Rr+QtItw3f3fTZ3Ls+jiVgUNQM6Nmg77KsLEcUUFKkVHfYd6cOVlRCGl/R5FLWUcFoVA9ZbTdWltOncrFfAT8OJsbP+9m/1D0fg7JZWNY6CR6G4K1fm3YJ4fuLGTzb5in6+JFWzGKDYziDERSrOwAPE2DKFIWRrj9gIWQxZccNwVcMOrqW1jW2i6A4Cstv63K4Pn01UnrGUO7Q02SVc/colX46y7Bz+S4Eci9/MjxUZ5A7BDBA1otjh3N0qSJyGZhqMTgzBhZjjsCwh0HtulsHsr0K22oCNNTFhAjRtlLWGahD++7yXdmGU5mHpWNG2+hHo/IU8dXfbGxHe/0nGLKsG7pqY/1opODn4NezkzibC+PTlRYOtICChBtw2/1zPclupfv78EaSy443eKfM+TNYna+UMKJhrkIqO6cnudqcY4fhj0cvRZ8JCYgmeunB2ur0UkZGU6LOdHUQCJXCARvQR6gOZUO9Z2MhYNBDg6hPr0vSS6eyilRBIFSmQBu5zikzEdMb09o/WnNkYF49RRQCEBLTBfNyqpHxbPsHN1NQk9YwujwIJl+ju2h3f1qhZFWvYbjEg6jb6SxzSPOwwJo6pRcIFXdC4z6YF0FAatFRxt4vk92p9s=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static string OemResourceDevelopmentKey => "<RSAKeyValue><Modulus>23S44OPJsQ9BhOSPaMqxd83WGzBO3ITPKP2G/NGQmMmKWgeSfSaP6Mmim0qDL3YBritGm5Zwrqa7k3tlQewq0YHdwcRYDvlyShWmh63IHqUR7bsTQ/CRwQ/0I0iIqzPFTQ2c5SKqzh+lNi7rRFet3CGtegSV7mXZRxdNkXwz/z5DnCXYkoD5qxgljQs7969QjahY5/gd5i5A7g2lBoXpplS76WGU0j5ReP77rpU7zb5x9y8IC8+dgR8SsFKf4Isxkpc83TC6zHrEKi+IU1OEbrtc6Lu3MXR4VRdCz36jL5eKbTTm9qSa5Nm2LPhq/3CZmfsbzGMGAzu/QrAyArXCUTMBma+0NnsAZw75f2U9UO5YnJ7rYY9b7wLqL781aysIpXx0lUU6gOD6LjoLF5I9dLKa0e2ahYXbM2IFXOFsSJzqHKK/PZnHhPWGU5wBc9GvdvbWKooYHfu6ixnZqRVzgrLalTZlR7+eHkUGGpWjvBLLKYPxDqCaTddhcuLShrOI/uXol7lwIY4t6206uHi72ANZmYnfuOz6+ofJACWoDpO1DlsnC1Ir8KTEdfwhLtChQy4FyQzZp5D3kc0leAsWcolzdCHe/FJXcTnGAPGubijnJ7y6c8ea7aALTFhLPngAgCN3RlaNld2xURSmcEHOXArrpnyIlLjuGAcZe1M9JQs=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        /// <summary>
        /// Process-wide static state that stays null until a caller assigns it; every later reader
        /// sees the latest assignment.
        /// </summary>
        public static string SiteSpecificPrivatePublicKey { get; set; }

    }
}
