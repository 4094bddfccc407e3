/*
 * Wraps a reference-type payload with a message string; the constructor sets both, and both stay
 * writable afterward.
 */
namespace VideoOS.IdentityServer.Common
{
    public class BaseResponse<T> : IBaseResponse<T> where T : class
    {
        public BaseResponse(T value, string message)
        {
            Data = value;
            Message = message;
        }

        public T Data { get; set; }

        public string Message { get; set; }
    }
}
