namespace VideoOS.Common.Integration.Login
{
    /// <summary>
    /// This class provides specifically defined functions to help in data protection tasks
    /// </summary>
    public class DataProtectionService : IDataProtectionService
    {
        /// <summary>
        /// Decrypt a string that has been encrypted using the CAL data protection encryption method
        /// </summary>
        /// <param name="encrypted">The encrypted representation of the data as it shall be stored</param>
        /// <returns>a decrypted clear text of the encrypted data, or a copy of the encrypted data if it can not be decrypted. </returns>
        public string Unprotect(string encrypted)
        {
            // The return contract on failure, handing back the input unchanged, is set by
            // DataProtection.Unprotect; this wrapper adds no check or conversion of its own.
            return DataProtection.Unprotect(encrypted);
        }
    }
}
