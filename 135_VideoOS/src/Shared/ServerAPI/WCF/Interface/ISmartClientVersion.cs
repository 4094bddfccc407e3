/*
 * Version record returned by the smart client version queries. Major and Minor are ints while
 * Revision is a string, matching CheckSmartClientVersion's parameters, and UpgradeInfo nests
 * further details.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    
    
    public partial interface ISmartClientVersion {
        
        int Major { get; set; }
        
        int Minor { get; set; }
        
        string Revision { get; set; }
        
        int Beta { get; set; }
        
        bool ForceUpgrade { get; set; }
        
        string DisplayName { get; set; }
        
        IUpgradeInfo UpgradeInfo { get; set; }
    }
}

#pragma warning restore 1591
