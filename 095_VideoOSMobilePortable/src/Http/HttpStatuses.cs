/*
 * Lists the HTTP status codes the mobile server uses, with their numeric values and their reason
 * phrases held in Description attributes.
 */
using VideoOS.Mobile.Portable.Common;

namespace VideoOS.Mobile.Portable.Http
{
    /// <summary>
    /// HTTP status codes with their reason phrases, which HttpMessageResponse takes from the
    /// description.
    /// </summary>
    public enum HttpStatuses
    {
        /// <summary>
        /// Each value is the standard HTTP number, so casting a member to int gives the status
        /// line's number; NotFound, for example, gives 404.
        /// </summary>
        [Description("OK")]
        OK = 200,
        [Description("Moved Permanently")]
        MovedPermanently = 301,
        [Description("Temporary Redirect")]
        TemporaryRedirect = 307,
        [Description("Bad Request")]
        BadRequest = 400,
        [Description("Not Found")]
        NotFound = 404,
        [Description("Method Not Allowed")]
        MethodNotAllowed = 405,
        [Description("Gone")]
        Gone = 410,
        [Description("Request Entity Too Large")]
        RequestEntityTooLarge = 413,
        [Description("Internal Server Error")]
        InternalServerError = 500,
    }
}
