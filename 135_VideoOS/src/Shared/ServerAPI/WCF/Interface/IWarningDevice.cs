/*
 * Pairs a device Guid with an int error code and message text; all three are settable.
 */
#pragma warning disable 1591

namespace VideoOS.Shared.ServerAPI.WCF.Interface {
    using System;
    
    
    public partial interface IWarningDevice {
        
        System.Guid DeviceId { get; set; }
        
        int ErrorCode { get; set; }
        
        string Message { get; set; }
    }
}

#pragma warning restore 1591
