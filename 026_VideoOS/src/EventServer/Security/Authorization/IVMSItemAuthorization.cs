namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// The cached rights of the users to the items of the VMS servers (cameras, inputs, outputs, ...).
    /// </summary>
    public interface IVMSItemAuthorization : IMultiConfigHostCachedItemAuthorization
    {
    }
}
