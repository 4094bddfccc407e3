/*
 * Enums for disk status detail kinds and for status error outcomes; with no explicit values,
 * Recorder and NoError are zero.
 */
namespace VideoOS.EventServer.Communication.Data {
    public enum DiskStatusDetailType {
        
        Recorder,
        
        Archive,
    }
    
    public enum StatusDetailErrorType {
        
        NoError,
        
        Unknown,
        
        AccessDenied,
        
        ServerUnavailable,
        
        GeneralError,
    }
}
