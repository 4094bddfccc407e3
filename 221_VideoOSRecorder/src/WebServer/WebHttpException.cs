using System;
using System.Net;
using System.Runtime.Serialization;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// A request that the web server refuses with an HTTP status: its code and reason.
    /// </summary>
    [Serializable]
    public class WebHttpException : Exception
    {
        public WebHttpException(int httpCode, string message)
            : base(message)
        {
            HttpCode = httpCode;
        }

        public WebHttpException(HttpStatusCode httpCode, string message)
            : this((int)httpCode, message)
        {
        }

        protected WebHttpException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            HttpCode = info.GetInt32("HttpCode");
        }

        /// <summary>
        /// The HTTP status code to answer with.
        /// </summary>
        public int HttpCode { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("HttpCode", HttpCode);
        }
    }
}
