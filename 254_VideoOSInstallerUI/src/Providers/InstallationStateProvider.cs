/*
 * Implements IInstallationStateProvider by passing the product code, file name and product name
 * reference unchanged to ComponentInstalledHelper.ComponentIsInstalled and returning the state it
 * reports.
 */
using VideoOS.Installer.Manager;

namespace VideoOS.Installer.UI.Providers
{
    /// <summary>
    /// Check if component is installed or not
    /// </summary>
    public class InstallationStateProvider : IInstallationStateProvider
    {
        public ComponentInstalledHelper.InstallationState ComponentIsInstalled(string productCode, string fileName, ref string productName)
        {
            return ComponentInstalledHelper.ComponentIsInstalled(productCode, fileName, ref productName);
        }
    }
}
