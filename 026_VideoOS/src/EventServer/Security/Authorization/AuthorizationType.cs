/*
 * Lists authorization outcomes; explicit values 0 to 3 keep the numbering fixed.
 */
namespace VideoOS.EventServer.Security.Authorization
{
    public enum AuthorizationType
    {
        Ok = 0,
        NotOk = 1,
        Error = 2,
        Unknown = 3
    }
}
