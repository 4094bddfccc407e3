/*
 * Generic response contract pairing a reference-type payload with message text.
 */
namespace VideoOS.IdentityServer.Model.Responses
{
    public interface IBaseResponse<T>
        where T : class
    {
        T Data { get; set; }

        string Message { get; set; }
    }
}
