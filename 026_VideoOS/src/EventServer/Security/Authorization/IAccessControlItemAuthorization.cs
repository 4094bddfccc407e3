namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// The cached rights of the users to the items of the access control systems.
    /// </summary>
    public interface IAccessControlItemAuthorization : ICachedItemAuthorization
    {
    }
}
