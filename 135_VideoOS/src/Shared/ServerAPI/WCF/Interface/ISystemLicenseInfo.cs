/*
 * License summary returned by GetSystemLicenseInfo and its Task form. It holds flags, identifying
 * strings, an expiry date with an Expires flag beside it, and Features as a string array.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    using System;
    
    
    public partial interface ISystemLicenseInfo {
        
        bool HasLicense { get; set; }
        
        bool IsTrialLicense { get; set; }
        
        string SLC { get; set; }
        
		string SLCEnvironment { get; set; }

        string ProductSku { get; set; }

        bool Expires { get; set; }
        
        DateTime ExpiryDate { get; set; }
        
        string[] Features { get; set; }        

        bool HasCarePlus { get; set; }
    }
}

#pragma warning restore 1591
