using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common.Utilities
{
    /// <summary>
    /// Reads and writes the product compliance version.
    /// </summary>
    public static class ProductCompliance
    {
        private const string ComplianceVersionKeyName = "ComplianceVersion";

        /// <summary>
        /// Gets the product compliance version of the installed product.
        /// </summary>
        public static ProductComplianceVersion ProductComplianceVersion
        {
            get
            {
                using (var installationKey = Registry.LocalMachine.OpenSubKey(Path.Combine(GlobalData.PublisherKey, "Installation"), false))
                using (var productKey = installationKey?.OpenSubKey(GlobalData.InstallationRegistryPath.ProductId, false))
                {
                    // NA means the product key is absent, while V0 means the key exists but the
                    // value is missing or cannot be parsed.
                    ProductComplianceVersion complianceVersion = ProductComplianceVersion.NA;
                    if (productKey != null)
                    {
                        // Enum.TryParse also accepts numeric strings, which matches the integer
                        // text that SetProductComplianceVersion writes.
                        if (!Enum.TryParse<ProductComplianceVersion>(productKey.GetValue(ComplianceVersionKeyName) as string, out complianceVersion))
                        {
                            complianceVersion = ProductComplianceVersion.V0;
                        }
                    }

                    LogManager.Write(FormattableString.Invariant($"Product compliance version: {complianceVersion}"));

                    return complianceVersion;
                }
            }
        }

        /// <summary>
        /// Sets the compliance version of the specified registry key.
        /// </summary>
        /// <param name="key">The registry key in which the compliance version information should be set.</param>
        /// <param name="complianceVersion">The compliance version to set.</param>
        public static void SetProductComplianceVersion(RegistryKey key, ProductComplianceVersion complianceVersion)
        {
            // NA only stands for "not installed", so it may never be stored.
            if (complianceVersion == ProductComplianceVersion.NA)
            {
                throw new ArgumentException("Specified compliance version is not valid.", nameof(complianceVersion));
            }

            // The value is written as invariant integer text, which the getter's Enum.TryParse
            // reads back.
            key?.SetValue(ComplianceVersionKeyName, ((int)complianceVersion).ToString(NumberFormatInfo.InvariantInfo));
        }
    }
}
