/*
 * Declares one method that maps a hardware description to a CustomLicensingType.
 */
namespace VideoOS.Common.Interfaces.Licensing
{
    public interface ICustomLicenseType
    {
        CustomLicensingType CustomLicenseIsUsed(IHardwareInfo hardwareInfo);
    }
}
