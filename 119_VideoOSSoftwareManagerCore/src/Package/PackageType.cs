/*
 * Installer technologies a package may use; MSI is zero and Unknown is the last member.
 */
namespace VideoOS.SoftwareManager.Core.Package
{
    public enum PackageType
    {
        MSI = 0,
        InstallShield,
        InstallShieldWithMSI,
        WiseInstallMaster,
        InnoSetup,
        NSIS,
        GhostInstaller,
        MSIBootstrapper,
        CalbeviaInstallerFramework,
        Unknown
    }

}
