namespace VideoOS.Installer.Common
{
    /// <summary>
    /// The processor architecture of the machine, or the one a package is built for (its name,
    /// upper-cased, as ProcessorArchitectureHelper.ConvertToPlatform reads it). ANY and Msi
    /// packages install on every architecture. Current names the platform of the running
    /// installer, for which a previous installation's configuration is read as 64-bit.
    /// </summary>
    public enum PlatformType
    {
        Unknown,
        X86,
        X64,
        IA64,
        ANY,
        Msi,
        Current,
    }
}
