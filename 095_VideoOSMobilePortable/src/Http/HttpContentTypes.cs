/*
 * Collects MIME content-type strings as compile-time constants covering markup, data, styles,
 * scripts, images, icons, video and raw binary.
 */
namespace VideoOS.Mobile.Portable.Http
{
    public class HttpContentTypes
    {
        public const string TextHtml = "text/html";
        public const string TextXml = "text/xml";
        public const string TextJson = "text/json";
        public const string TextCss = "text/css";
        /// <summary>
        /// The value here is text/plain, whatever the constant's name suggests.
        /// </summary>
        public const string TextLess = "text/plain";
        public const string TextJavaScript = "text/javascript";
        public const string ImageJpeg = "image/jpeg";
        public const string ImageSvg = "image/svg+xml";
        public const string ImagePng = "image/png";
        public const string Javascript = "application/javascript";
        public const string Icon = "image/x-icon";
        public const string VideoMp4 = "video/mp4";
        public const string Binary = "application/octet-stream";
    }
}
