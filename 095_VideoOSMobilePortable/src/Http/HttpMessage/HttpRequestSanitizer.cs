/*
 * Accepts a request for output only if all its headers pass HttpMessageValidator.
 */
namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpRequestSanitizer
    {
        public bool Sanitize(HttpMessageRequest request)
        {
            return HttpMessageValidator.ValidateHeaders(request.Headers);
        }
    }
}
