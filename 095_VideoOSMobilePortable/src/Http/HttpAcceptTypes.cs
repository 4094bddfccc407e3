/*
 * Defines the application/xml media type as a constant for Accept headers.
 */
namespace VideoOS.Mobile.Portable.Http
{
    public class HttpAcceptTypes
    {
        public const string ApplicationXml = "application/xml";
    }
}
