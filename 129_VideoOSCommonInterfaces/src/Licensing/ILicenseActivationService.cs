/*
 * Declares one call that takes credentials and request bytes and returns bytes.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ILicenseActivationService
    {
        byte[] AcquireLicense(string userName, string password, byte[] request);
    }
}
