/*
 * Generic response wrapper holding a reference-type payload in Data, plus a text Message.
 */
namespace VideoOS.IdentityServer.Common
{
    public interface IBaseResponse<T> where T : class
    {
        T Data { get; set; }
        string Message { get; set; }
    }
}
