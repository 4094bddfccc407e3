/*
 * Package states with fixed values: Ready is 0, Installed is 1 and Repository is 2.
 */
namespace VideoOS.SoftwareManager.Core.Package
{
    public enum PackageStatus
    {
        Ready = 0,
        Installed = 1,
        Repository = 2
    }
}
