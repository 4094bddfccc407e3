/*
 * Copies the system license state from an ISystemLicenseInfo into settable properties. These cover
 * whether a license exists and is a trial, its license code and environment, installed SKU,
 * expiry, premium features and care plan. The parameterless constructor leaves everything at
 * defaults, with Features null and ExpiryDate at DateTime.MinValue.
 */
using System;
using System.Xml.Serialization;
using VideoOS.Shared.ServerAPI.WCF.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Information about the system license
    /// </summary>
    public class SystemLicenseInfo
    {
        #region Wrapped properties

        /// <summary>
        /// Get a indicator whether there is a license or not 
        /// </summary>
        public bool HasLicense { get; set; }

        /// <summary>
        /// Is this Boolean return if installed license is Trialor not
        /// </summary>
        public bool IsTrialLicense { get; set; }

        /// <summary>
        /// Whether the installed license has Care Plus (false: Care Basic)
        /// </summary>
        public bool HasCarePlus { get; set; }

        /// <summary>
        ///Software License Code
        /// </summary>
        public string SLC { get; set; }

        /// <summary>
        /// Software License Code Environment
        /// </summary>
        public string SLCEnvironment { get; set; }

        /// <summary>
        /// Installed SKU name 
        /// </summary>
        public string ProductSku { get; set; }

        /// <summary>
        /// Does this license expire
        /// </summary>
        public bool Expires { get; set; }

        /// <summary>
        /// If expires, then what date
        /// </summary>
        public DateTime ExpiryDate { get; set; }

        /// <summary>
        /// Get a string array of supported Premium features
        /// </summary>
        public string[] Features { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="systemLicenseInfo">system license info from admin API</param>
        public SystemLicenseInfo(ISystemLicenseInfo systemLicenseInfo)
        {
            // Flags and strings are copied once, so later changes to the source are not seen. A
            // null argument throws on this first read.
            HasLicense = systemLicenseInfo.HasLicense;
            IsTrialLicense = systemLicenseInfo.IsTrialLicense;
            SLC = systemLicenseInfo.SLC;
            SLCEnvironment = systemLicenseInfo.SLCEnvironment;
            ProductSku = systemLicenseInfo.ProductSku;
            Expires = systemLicenseInfo.Expires;
            // Copied whether or not Expires is true; nothing here links the two values.
            ExpiryDate = systemLicenseInfo.ExpiryDate;
            // Only the array reference is copied, so this object and the source share one feature
            // array, and an element changed through either is seen through both.
            Features = systemLicenseInfo.Features;
            HasCarePlus = systemLicenseInfo.HasCarePlus;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SystemLicenseInfo()

        {
        }

        #endregion
    }
}
