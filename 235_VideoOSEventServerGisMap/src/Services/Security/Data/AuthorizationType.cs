/*
 * Authorization outcomes, where Error and Unknown are distinct from a plain NotOk.
 */
namespace VideoOS.EventServer.GisMap.Services.Security.Data
{
    public enum AuthorizationType
    {
        Ok,
        NotOk,
        Error,
        Unknown
    }
}
