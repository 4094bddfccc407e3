/*
 * Wraps a license-upgrade web service client that acts on an encrypted SLC supplied at
 * construction. The constructor fails unless GlobalData holds the three version values. It creates
 * the UpgradeService only when the OEM upgrade URL is non-empty, taking its URL from the product's
 * registry key, or else from that OEM default, which it then tries to write back.
 * TryGetLatestMeltaLioVersionName asks the service whether a license upgrade is required.
 * GetUpgradedLicense fetches the new license bytes and turns call failures and non-success
 * statuses into LicenseUpgradeException. Dispose releases the client.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Carries the service status so callers can tell service-reported failures from InternalError.
    /// InternalError is used when the call itself threw.
    /// </summary>
    public class LicenseUpgradeException : Exception
    {
        public UpgradeStatusEnum Status { get; private set; }

        public LicenseUpgradeException(UpgradeStatusEnum status, string message)
            : base(message)
        {
            this.Status = status;
        }
    }

    public class LicenseUpgradeHelper : IDisposable
    {
        private readonly string _productId;
        private readonly string _encryptedSlc;

        /// <summary>
        /// Set from GlobalData in the constructor, which throws ArgumentNullException if any of
        /// these values is missing.
        /// </summary>
        private readonly string _major;
        private readonly string _minor;
        private readonly string _revisionletter;

        /// <summary>
        /// Stays null when upgrades are unsupported. Both service-calling methods check
        /// UpgradeSupported before touching it.
        /// </summary>
        private UpgradeService _upgradeService = null;

        public bool UpgradeSupported
        {
            get { return !string.IsNullOrEmpty(GlobalData.OemHelper.UpgradeLicenseUrl); }           
        }

        public LicenseUpgradeHelper(string productId, string encryptedSlc)
        {            
            if (!GlobalData.TryGetValue("VERSION_MAJOR", out _major))
                throw new ArgumentNullException("VERSION_MAJOR");
            if (!GlobalData.TryGetValue("VERSION_MINOR", out _minor))
                throw new ArgumentNullException("VERSION_MINOR");
            if (!GlobalData.TryGetValue("VERSION_REVISION", out _revisionletter))
                throw new ArgumentNullException("VERSION_REVISION");            

            _productId = productId;
            _encryptedSlc = encryptedSlc;

            if (this.UpgradeSupported)
            {
                _upgradeService = new UpgradeService();
                _upgradeService.Url = this.GetLicenseUpgradeServiceUrl();
                LogManager.Write("The Url for upgrading the license: " + _upgradeService.Url);
            }
        }

        /// <summary>
        /// Any {0} and {1} in the installation registry path format are replaced by the OEM company
        /// name and the product id to form the key under HKLM.
        /// </summary>
        private String GetLicenseUpgradeServiceUrl()
        {
            string value = null;

            CultureInfo ci = CultureInfo.CurrentCulture;
            string format = GlobalData.InstallationRegistryPath.InstallationRegirstryPath;

            string keyPath = String.Format(ci, format, new object[] { GlobalData.OemHelper.CompanyName, _productId });
            try
            {
                using (RegistryKey productKey = Registry.LocalMachine.OpenSubKey(keyPath))
                {
                    if (productKey != null)
                    {
                        // If the key exists but lacks the value, GetValue returns null and
                        // ToString throws. The empty catch then falls through to the OEM default.
                        value = productKey.GetValue("UpgradeLicenseUrl").ToString();
                        return value;
                    }
                }
            }
            catch
            {
            }

            // The default is written back so later runs find it in the registry. Failures such as
            // missing write access are ignored, and the default is still returned.
            value = GlobalData.OemHelper.UpgradeLicenseUrl;

            try
            {
                RegistryKey productKey = Registry.LocalMachine.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                
                if (productKey == null)
                {
                    Registry.LocalMachine.CreateSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    productKey = Registry.LocalMachine.OpenSubKey(keyPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
                productKey.SetValue("UpgradeLicenseUrl", value);
            }
            catch
            {
            }

            return value;
        }

        /// <summary>
        /// The first notification decides the result: its NewVersionName is returned through
        /// productName, and its LicenseUpgradeRequired flag is the return value. No notifications
        /// yields true with an empty name, and unsupported upgrades yield false. Service exceptions
        /// are not caught here.
        /// </summary>
        public bool TryGetLatestMeltaLioVersionName(out string productName)
        {
            productName = string.Empty;
            if (this.UpgradeSupported)
            {
                LogManager.Write("Calling GetLatestMeltalioVersionBySlc with Url for upgrading the license: " + _upgradeService.Url);
                NotificationMessage[] notifications = _upgradeService.GetLatestMeltalioVersionBySlc(_encryptedSlc);
                if (notifications != null && notifications.Length > 0)
                {
                    productName = notifications[0].NewVersionName;
                    return notifications[0].LicenseUpgradeRequired;
                }
                else
                    return true;
            }
            else
            {
                LogManager.Write("Upgrade service resulting that upgrade is not needed or call GetLatestMeltalioVersion failed at all");
                return false;
            }
        }

        /// <summary>
        /// Compares against enum names with case-sensitive ordinal equality. For example, "XPES"
        /// maps to XPES, while "xpes" or an unknown code gives NotApplicable.
        /// </summary>
        private ProductCode ToProductCode(string sku)
        {
            if (sku == ProductCode.XPE.ToString())
                return ProductCode.XPE;
            if (sku == ProductCode.XPES.ToString())
                return ProductCode.XPES;
            if (sku == ProductCode.XPCO.ToString())
                return ProductCode.XPCO;
            if (sku == ProductCode.XPET.ToString())
                return ProductCode.XPET;
            if (sku == ProductCode.XPEX.ToString())
                return ProductCode.XPEX;
            if (sku == ProductCode.XPGO.ToString())
                return ProductCode.XPGO;
            if (sku == ProductCode.XPP.ToString())
                return ProductCode.XPP;
            
            return ProductCode.NotApplicable;
        }        

        /// <summary>
        /// Returns null when upgrades are unsupported. Otherwise it returns the license bytes or
        /// throws LicenseUpgradeException, never null from the service branch.
        /// </summary>
        public byte[] GetUpgradedLicense()
        {
            if (UpgradeSupported)
            {
                UpgradeResponse result;
                try
                {
                    LogManager.Write("Calling UpgradeSlc");

                    result = _upgradeService.UpgradeSlc(_encryptedSlc);

                    LogManager.Write("Status received with " + result.UpgradeStatus);
                }
                catch (Exception ex)
                {
                    throw new LicenseUpgradeException(UpgradeStatusEnum.InternalError, ex.Message);
                }

                // The service's own status and message are passed through unchanged in the
                // exception.
                if (result.UpgradeStatus.Status == UpgradeStatusEnum.Success)
                    return result.LicFile;
                else
                    throw new LicenseUpgradeException(result.UpgradeStatus.Status, result.UpgradeStatus.StatusMessage);
            }
            else
                return null;
        }

        /// <summary>
        /// Only disposes the client when the constructor created one.
        /// </summary>
        public void Dispose()
        {
            if (_upgradeService != null)
            {
                _upgradeService.Dispose();
            }
        }
    }
}
