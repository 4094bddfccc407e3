/*
 * Rejects package or installer prerequisites whose product code starts, ignoring case, with one of
 * the prefixes in _disallowedPrerequisites. At the first match it logs the message and throws
 * InvalidOperationException. Both Check overloads return at once on a null array and skip entries
 * that lack the data needed to read a product code. They differ only in where the product code is
 * read from and in the wording of the message.
 */
using System;
using System.Globalization;

using VideoOS.Installer.Configuration;
using VideoOS.Installer.Configuration.Package;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Prerequisites
{
    /// <summary>
    /// Validator class that checks wheter a prerequisite is allowed or not
    /// </summary>
    public class PrerequisitesValidator
    {
        /// <summary>
        /// Product codes are matched by prefix, so the first entry covers any version starting v4.,
        /// such as .NETFramework,Version=v4.8, while .NETFramework,Version=v3.5 passes.
        /// </summary>
        private static readonly string[] _disallowedPrerequisites = { ".NETFramework,Version=v4.", "Microsoft.Windows.Installer" };

        /// <summary>
        /// Checks if the specified package prerequisite is allowed or not
        /// </summary>
        /// <param name="prerequisites">Package prerequisites to check</param>
        /// <param name="packageName">Package name</param>
        public void Check(PackageCollectionType[] prerequisites, string packageName)
        {
            if (prerequisites == null)
            {
                return;
            }

            foreach (var prerequisite in prerequisites)
            {
                // Entries whose manifest data is missing or is not a Product are skipped, not
                // rejected.
                if (!(prerequisite.ProductInfo?.ProductManifest?.ManifestData is Microsoft.Installer.ProductConfig.Product productManifest))
                {
                    continue;
                }

                CheckPrerequisite(packageName, productManifest.ProductCode);
            }
        }

        /// <summary>
        /// Checks if the specified package prerequisite is allowed or not
        /// </summary>
        /// <param name="prerequisites">Prerequisites to check</param>
        public void Check(InstallerPrerequisiteCollectionType[] prerequisites)
        {
            if (prerequisites == null)
            {
                return;
            }

            foreach (var prerequisite in prerequisites)
            {
                // An entry is skipped when it has no prerequisite data or when its installation
                // folder is null or empty.
                if (prerequisite.PrerequisiteInfo?.ProductManifest?.PrerequisitData == null || String.IsNullOrEmpty(prerequisite.PrerequisiteInfo.InstallationFolder))
                {
                    continue;
                }
                CheckInstallerPrerequisite(prerequisite.PrerequisiteInfo.ProductManifest.PrerequisitData.ProductCode);
            }
        }

        private static void CheckPrerequisite(string packageName, string productCode)
        {
            var errorMessage = string.Format(CultureInfo.InvariantCulture, "Prerequisites '{0}' in package '{1}' is not allowed. Global .NET and Windows Installer prerequisites are enforced by the installer framework!", productCode, packageName);
            CheckProductCode(productCode, errorMessage);
        }

        private static void CheckInstallerPrerequisite(String productCode)
        {
            var errorMessage = string.Format(CultureInfo.InvariantCulture, "Installer Prerequisites '{0}' is not allowed. Global .NET and Windows Installer prerequisites are enforced by the installer framework!", productCode);
            CheckProductCode(productCode, errorMessage);
        }

        private static void CheckProductCode(string productCode, string errorMessage)
        {
            foreach (var disallowed in _disallowedPrerequisites)
            {
                // Case-insensitive ordinal prefix test, so microsoft.windows.installer.4.5 matches
                // the second entry. The first match throws, which stops the caller's loop before
                // later prerequisites are checked.
                if (productCode.StartsWith(disallowed, StringComparison.OrdinalIgnoreCase))
                {
                    LogManager.Write(errorMessage);
                    throw new InvalidOperationException(errorMessage);
                }
            }
        }
    }
}
