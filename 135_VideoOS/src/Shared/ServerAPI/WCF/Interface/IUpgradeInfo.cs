/*
 * Upgrade location details nested in ISmartClientVersion.UpgradeInfo, holding a host name, a
 * numeric port, a path and a message string.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    
    
    public partial interface IUpgradeInfo {
        
        string Hostname { get; set; }
        
        int Port { get; set; }
        
        string Path { get; set; }
        
        string Message { get; set; }
    }
}

#pragma warning restore 1591
