namespace VideoOS.Installer.Common.Utilities
{
    public static partial class EncryptHelper
    {
        /// <summary>
        /// Protects a license's SLC as a password (DPAPI, current user, Unicode); an empty SLC
        /// gives an empty string.
        /// </summary>
        public static string EncryptSlcToString(string slc)
        {
            return EncryptPassword(slc, true);
        }
    }
}
