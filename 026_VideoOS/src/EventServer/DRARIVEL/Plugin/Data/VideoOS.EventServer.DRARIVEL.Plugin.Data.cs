/*
 * Log levels and operational states for map plugins; Info and Ok are zero, the default values.
 */
namespace VideoOS.EventServer.DRARIVEL.Plugin.Data {
    public enum MapPluginLogType {
        
        Info,
        
        Error,
        
        Debug,
        
        Audit,
    }
    
    public enum MapPluginOperationalState {
        
        Ok,
        
        Warning,
        
        Disabled,
        
        Error,
    }
}
