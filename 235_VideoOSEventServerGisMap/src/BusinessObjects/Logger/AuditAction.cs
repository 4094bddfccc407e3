/*
 * Four audited change kinds: Added, Removed, Changed and Loaded.
 */
namespace VideoOS.EventServer.GisMap.BusinessObjects.Logger
{
    public enum AuditAction {
        Added,
        Removed,
        Changed,
        Loaded
    };
}
