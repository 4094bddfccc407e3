/*
 * MIME type strings for HTTP Content-Type values: HTML, XML, CSS and JPEG.
 */
namespace VideoOS.Platform.Mobile.Http
{
    public class HttpContentTypes
    {
        public const string TextHtml = "text/html";
        public const string TextXml = "text/xml";
        public const string TextCss = "text/css";

        public const string ImageJpeg = "image/jpeg";
    }
}
