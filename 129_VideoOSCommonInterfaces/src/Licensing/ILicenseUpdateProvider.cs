/*
 * Declares one method that accepts a new licence as raw bytes.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicenseUpdateProvider
    {
        void UpdateLicense(byte[] license);
    }
}
