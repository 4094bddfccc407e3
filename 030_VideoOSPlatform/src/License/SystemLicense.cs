using System;
using System.Collections.Generic;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// System license information
    /// </summary>
    public class SystemLicense
    {
        private string _SLC = "";
        private DateTime _expire = DateTime.MinValue;

        /// <summary>
        /// System Licence Code
        /// </summary>
        public virtual string SLC
        {
            get
            {
                try
                {
                    // Each read queries the licence manager; the setter's value is overwritten and
                    // only used when reading fails.
                    _SLC = EnvironmentManager.Instance.LicenseManager.SLC;
                    return _SLC;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(false, "SLC", e.Message);
                    // Errors are logged and an empty string is returned instead of throwing.
                    return "";
                }
            }
            internal set { _SLC = value; }
        }

        /// <summary>
        /// System Issued - When was the license issued, UTC time.
        /// </summary>
        public virtual DateTime Issued { get; internal set; }

        /// <summary>
        /// Product code used to understand what types of license information is in the license
        /// </summary>
        public virtual int ProductCode { get { return EnvironmentManager.Instance.LicenseManager.ProductCode; } set { } }

        /// <summary>
        /// System license expiration date, UTC format
        /// </summary>
        public virtual DateTime Expire
        {
            get
            {
                try
                {
                    return EnvironmentManager.Instance.LicenseManager.Expire;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(false, "SystemLicense.Expire", e.Message);
                    // Falls back to the value set internally, DateTime.MinValue by default.
                    return _expire;
                }
            }
            internal set { _expire = value; }
        }

        /// <summary>
        /// System license grace period
        /// </summary>
        public virtual int GracePeriod { get; internal set; }

        /// <summary>
        /// The CUDA Public Key.
        /// </summary>
        public virtual string CudaPublicKey { get; set; }

        /// <summary>
        /// Check if the license enables the feature.
        /// </summary>
        /// <param name="featureName">The feature to check, i.e. the feature key.</param>
        /// <returns>true if the license supports the feature, false otherwise.</returns>
        public virtual bool IsFeatureEnabled(string featureName)
        {
            try
            {
                // On the "XPCO" server type, or in offline Smart Client mode, an empty feature
                // list enables every feature.
                if (EnvironmentManager.Instance.MasterSite.ServerId.ServerType == "XPCO")
                {
                    if (EnvironmentManager.Instance.LicenseManager.Features.Count == 0)
                    {
                        return true;
                    }
                }
                else if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                {
                    if (EnvironmentManager.Instance.LicenseManager.Features.Count == 0)
                    {
                        return true;
                    }
                }

                if (EnvironmentManager.Instance.LicenseManager.Features.Contains(featureName))
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(false, "IsFeatureEnabled", e.Message);
                // Any error while reading features reports the feature as disabled.
                return false;
            }
        }

        /// <summary>
        /// Return list of feature flags found in the license
        /// </summary>
        public virtual List<string> FeatureFlags
        {
            get
            {
                try
                {
                    // The system licence is fetched first, presumably to refresh Features; the
                    // call's result is not used.
                    EnvironmentManager.Instance.LicenseManager.GetLicense(Guid.Empty);
                    return EnvironmentManager.Instance.LicenseManager.Features;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(false, "IsFeatureEnabled", e.Message);
                    return new List<string>();
                }
            }
        }

        /// <summary>
        /// Return the expiration date times found in the license
        /// </summary>
        public virtual Dictionary<string, DateTime> ExpirationDateTimes
        {
            get
            {
                try
                {
                    // Same refresh as FeatureFlags before reading the expiration dates.
                    EnvironmentManager.Instance.LicenseManager.GetLicense(Guid.Empty);
                    return EnvironmentManager.Instance.LicenseManager.GetExpirationDateTimes;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.Log(false, "ExpirationDateTimes", e.Message);
                    return new Dictionary<string, DateTime>();
                }
            }
        }
    }
}
