/*
 * Declares a contract for asking whether a component is installed, identified by product code and
 * file name.
 */
using VideoOS.Installer.Manager;

namespace VideoOS.Installer.UI.Providers
{
    public interface IInstallationStateProvider
    {
        /// <summary>
        /// productName is passed by ref, so implementations can return a product name through it.
        /// </summary>
        ComponentInstalledHelper.InstallationState ComponentIsInstalled(string productCode, string fileName, ref string productName);
    }
}
