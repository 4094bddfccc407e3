using System.IO;
using Microsoft.Installer.ProductConfig;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Prerequisite;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    public partial class CheckPrerequisistesTask
    {
        /// <summary>
        /// A prerequisite in the package format carries no install checks, so nothing is found
        /// about it: it is reported as not found, or as one the user installs.
        /// </summary>
        protected ProductInstallInfo DoPackageCheckPrerequisite()
        {
            return null;
        }

        /// <summary>
        /// RegistryFileCheck Information:
        /// The prerequisite is present when the registry value below HKLM names a file that exists
        /// (FileName, when given, is taken relative to the folder the value names).
        /// </summary>
        public ProductInstallInfo CheckPrerequisite(InstallChecksTypeRegistryFileCheck registryFileCheck)
        {
            if (registryFileCheck != null)
            {
                var key = registryFileCheck.Key.Replace("HKLM\\", string.Empty);
                var path = OpenRegistryKey(key, false)?.GetValue(registryFileCheck.Value) as string;
                if (path != null && registryFileCheck.FileName != null)
                {
                    path = Path.Combine(path, registryFileCheck.FileName);
                }
                if (path != null && File.Exists(path))
                {
                    LogManager.Write(string.Format("Registry File Check of {0} File='{1}'", registryFileCheck.Property, path));
                    return new ProductInstallInfo(registryFileCheck.Property);
                }
            }
            return null;
        }
    }
}
