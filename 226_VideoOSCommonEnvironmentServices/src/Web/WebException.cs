using System;
using System.Net;
using System.Runtime.Serialization;

namespace VideoOS.Common.EnvironmentServices.Web
{
    /// <summary>
    /// Carries a wrapped response next to the native one, so callers can inspect the failure
    /// through IWebResponse without touching System.Net types.
    /// </summary>
    [Serializable]
    public class WebException : System.Net.WebException
    {
        /// <summary>
        /// Initializes a new instance of the WebException class using the properties on the specified SerializationInfo and StreamingContext instances that supply the serialized data for the WebException class.
        /// </summary>
        /// <param name="info">A SerializationInfo instance that contains the information required to serialize the new WebException instance.</param>
        /// <param name="context">A StreamingContext instance that contains the source and destination of the serialized stream associated with the new WebException instance.</param>
        /// <exception cref="ArgumentNullException">info is null.</exception>
        /// <exception cref="SerializationException">The class name is null or HResult is zero (0).</exception>
        protected WebException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads back the value stored under the "Response" key in GetObjectData; the two key
            // names must stay identical.
            this.Response = (WebResponse)info.GetValue("Response", typeof(WebResponse));
        }

        /// <summary>
        /// The native response is passed twice: raw to the base exception and wrapped for callers,
        /// so both Response views refer to the same object.
        /// </summary>
        public WebException(System.Net.WebException nativeException)
            : this(nativeException.Message, nativeException.InnerException, nativeException.Status,
                nativeException.Response, WebRequest.WrapResponse(nativeException.Response))
        {
        }

        /// <summary>
        /// Sets the SerializationInfo instance with information about the exception that occurred using the WebExceptionStatus specified.
        /// </summary>
        /// <param name="serializationInfo">The information that is required to serialize this exception object.</param>
        /// <param name="streamingContext">The context for the serialization.</param>
        /// <exception cref="ArgumentNullException">serializationInfo instance is null.</exception>
        public override void GetObjectData(SerializationInfo serializationInfo,
            StreamingContext streamingContext)
        {
            // The base data has to be written first so the deserializing constructor's base(info,
            // context) finds the fields it expects.
            base.GetObjectData(serializationInfo, streamingContext);
            // The wrapped response is stored as object; its runtime type decides whether it can be
            // serialized.
            serializationInfo.AddValue("Response", (object)this.Response);
        }

        /// <summary>
        /// Initializes a new instance of the WebException class with the specified error message, nested exception, status, and response.
        /// </summary>
        /// <param name="message">A string that contains the text of the error.</param>
        /// <param name="inner">A nested exception. This value can be null.</param>
        /// <param name="status">A WebExceptionStatus value, which indicates the source of the exception. When status is set to WebExceptionStatus.ProtocolError, the response received from the Internet resource can be retrieved from Response.</param>
        /// <param name="nativeResponse">The Response instance that is associated with this WebException.</param>
        public WebException(string message, Exception inner, WebExceptionStatus status,
            System.Net.WebResponse nativeResponse, IWebResponse wrappedResponse)
            : base(message, inner, status, nativeResponse)
        {
            // This hides the base Response property, so which one a caller sees depends on the
            // static type it holds the exception as.
            Response = wrappedResponse;
        }

        public IWebResponse Response { get; }
    }
}
