namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// Takes raw license bytes and reports import information back as a string.
    /// </summary>
    public interface ILicenseImporter
    {
        /// <summary>
        /// Updates the license.
        /// </summary>
        /// <param name="newLicense">The new license.</param>
        /// <returns>The import information</returns>
        string UpdateLicense(byte[] newLicense);
    }
}
