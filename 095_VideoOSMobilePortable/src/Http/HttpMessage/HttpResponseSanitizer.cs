/*
 * Accepts a response for output only if all its headers pass HttpMessageValidator.
 */
namespace VideoOS.Mobile.Portable.Http.HttpMessage
{
    public class HttpResponseSanitizer
    {
        public bool Sanitize(HttpMessageResponse response)
        {
            return HttpMessageValidator.ValidateHeaders(response.Headers);
        }
    }
}
