using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Platform;
using VideoOS.Platform.License;
using VideoOS.Management.Common;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Server license of MeltaLio Corporate
    /// </summary>
    public class DRARIVELSystemLicense : SystemLicense
    {
        /// <summary>
        /// Until a license document is loaded these hold defaults: a 14-day grace period and an
        /// expiry 14 days from construction.
        /// </summary>
        private DateTime _expire;
        private int _gracePeriod;
        private DateTime _issued;
        private string _SLC = "";
        private Dictionary<string, DateTime> _expirationDateTime = new Dictionary<string, DateTime>();
        private string _cudaPublicKey = "";
        private string _productName = "MeltaLio Corporate";
        private string _productVersion = "";
        private string _productFamily = "XPCO";
        private string _productSku = "";
        private List<string> _featureFlags = new List<string>();

        /// <summary>
        /// constructor
        /// </summary>
        public DRARIVELSystemLicense()
        {
            _SLC = "AAA-BBBB-CCCC";
            _issued = DateTime.MinValue;
            _gracePeriod = 14;
            _expire = DateTime.Now + TimeSpan.FromDays(_gracePeriod);
            _productName = "XPCO";
            _featureFlags.Add("ManageAlarms");
            _featureFlags.Add("DRARIVELUseInternally");
            _featureFlags.Add("DRARIVELUseExternally");
            _productSku = "XPCO";

            // With a license document available the fields come from it at once; otherwise the
            // license manager is marked dirty only when it has no SLC yet.
            if (StaticApp.App != null && StaticApp.App.ServerManager != null &&
                StaticApp.App.ServerManager.OfflineConfigurationManager != null &&
                StaticApp.App.ServerManager.OfflineConfigurationManager.LicenseDocument != null)
            {
                LicenseServerLicenseChanged();
                EnvironmentManager.Instance.LicenseManager.Dirty = true;
            }
            else
            {
                if (string.IsNullOrEmpty(EnvironmentManager.Instance.LicenseManager.SLC))
                    EnvironmentManager.Instance.LicenseManager.Dirty = true;
            }
        }

        /// <summary>
        /// Update license informaton because the license changed from the license server
        /// </summary>
        internal void LicenseServerLicenseChanged()
        {
            ILicenseDocument licenseDocument = StaticApp.App.ServerManager.OfflineConfigurationManager.LicenseDocument;

            // Replaces the constructor defaults for product family, version and name before the
            // document fields are copied.
            _productFamily = "83A8680E-30B1-46d7-8FD2-CB3D0BF7DB9E";
            _productVersion = ((ApplicationResources)OemResources.Instance.App).Version;
            _productName = "XPCO";

            FillFields(licenseDocument);
        }

        /// <summary>
        /// Any exception goes to the environment exception handler, which can leave the fields
        /// partly updated.
        /// </summary>
        private void FillFields(ILicenseDocument licenseDocument)
        {
            try
            {
                _SLC = licenseDocument.SoftwareLicenseCode;
                // Year 1 (DateTime.MinValue) in the document means no expiry, stored as
                // DateTime.MaxValue.
                _expire = (licenseDocument.ExpiryDate.Year == 1) ? DateTime.MaxValue : licenseDocument.ExpiryDate;
                _gracePeriod = licenseDocument.HardwareGracePeriod;
                _issued = licenseDocument.Issued;

                _featureFlags = new List<string>();
                foreach (string featureName in licenseDocument.AllFeatureNames)
                    _featureFlags.Add(featureName);

                _expirationDateTime.Clear();
                foreach (ILicenseProperty licensePropert in licenseDocument.AllLicenseProperties)
                {
                    DateTime expirationDate;
                    // Only ExpirationDate properties that parse are kept, as UTC; a duplicate
                    // property name makes Add throw and ends the fill early.
                    if (licensePropert.PropertyType == "ExpirationDate" &&
                        DateTime.TryParse(licensePropert.Value, CultureInfo.InvariantCulture,
                            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out expirationDate))
                        _expirationDateTime.Add(licensePropert.Name, expirationDate);
                }

                _productSku = licenseDocument.ProductSku;

                foreach (ILicenseProperty licenseProperty in licenseDocument.AllLicenseProperties)
                {
                    // The first AuthKey property wins; without one the previous key stays.
                    if (licenseProperty.Name == "AuthKey")
                    {
                        _cudaPublicKey = licenseProperty.Value;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("SystemLicense", ex);
            }
        }

        /// <summary>
        /// Returns the next expire Date of the licesnse
        /// </summary>
        public override DateTime Expire
        {
            get { return _expire; }
        }

        /// <summary>
        /// Returns the grace period for the license
        /// </summary>
        public override int GracePeriod
        {
            get { return _gracePeriod; }
        }

        /// <summary>
        /// Returns true if the features has been activated...
        /// </summary>
        /// <param name="featureName">Name of feature</param>
        /// <returns>activated</returns>
        public override bool IsFeatureEnabled(string featureName)
        {
            return _featureFlags.Contains(featureName);
        }

        /// <summary>
        /// Returns the issue date of the license
        /// </summary>
        public override DateTime Issued
        {
            get { return _issued; }
        }

        /// <summary>
        /// Returns the SLC of the system
        /// </summary>
        public override string SLC
        {
            get { return _SLC; }
        }

        /// <summary>
        /// Returns the product code corresponding to the product SKU of the license
        /// </summary>
        public override int ProductCode
        {
            get
            {
                return CorporateProductCodes.GetProductCode(_productSku);
            }
            // The setter ignores the value; the getter always derives the code from the SKU.
            set
            {
                // NOP, to make the setter public in this overridden hosting object
            }
        }

        /// <summary>
        /// Cuda public key
        /// </summary>
        public override string CudaPublicKey
        {
            get
            {
                return _cudaPublicKey;
            }
            set
            {
                // NOP, to make the setter public in this overridden hosting object
            }
        }


        /// <summary>
        /// Returns the feature flags
        /// </summary>
        public override List<string> FeatureFlags
        {
            get
            {
                // Returns a copy so callers cannot change the stored flags.
                List<string> ret = new List<string>();
                foreach (string featureName in _featureFlags)
                    ret.Add(featureName);
                return ret;
            }
        }

        /// <summary>
        /// Returns expiration date time feature flags
        /// </summary>
        public override Dictionary<string, DateTime> ExpirationDateTimes
        {
            get
            {
                // Returns a copy; changing it does not affect this license.
                Dictionary<string, DateTime> ret = new Dictionary<string, DateTime>();
                foreach (string featureName in _expirationDateTime.Keys)
                    ret.Add(featureName, _expirationDateTime[featureName]);
                return ret;
            }
        }

        /// <summary>
        /// Returns the name of the product
        /// </summary>
        public string ProductName
        {
            get
            {
                return _productName;
            }
        }

        /// <summary>
        /// Returns the version of the product
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return _productVersion;
            }
        }

        /// <summary>
        /// Returns the family of the product
        /// </summary>
        public string ProductFamily
        {
            get
            {
                return _productFamily;
            }
        }
    }
}
