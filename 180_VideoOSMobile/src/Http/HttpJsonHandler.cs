using System.Net;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Utilities.JsonS;

namespace VideoOS.Mobile.Http
{
    /// <summary>
    /// This handler class offers methods for handling JavaScript requests: converting a serializable object to a Js object with the content of the object.
    /// Json content is build and if the "Callback" is present in the query string, this {0} will be replaced in the contentType specified.
    /// The one-way serializer is JsonSerializer.
    /// The rectangle brackets denote the array parts of the Json object.
    /// </summary>
    public class HttpJsonHandler<T>
    {
        /// <summary>
        /// One serializer is created per handler instance for type T and reused across requests.
        /// </summary>
        private readonly JsonSerializer _serializer = new JsonSerializer(typeof(T));

        #region Public methods
        /// <summary>
        /// Process method for an HttpListenerContext and convert the content of the passed T object to a JSON object.
        /// </summary>
        /// <param name="httpContext">The HttpListenerContext.</param>
        /// <param name="objectToSerialize">The object to convert to JSON.</param>
        /// <returns>HttpStatuses requested status.</returns>
        public HttpStatuses Process(HttpListenerContext httpContext, T objectToSerialize)
        {
            // Wraps the serialized object in a callback call with JSONP content.
            return HttpJsBaseHandler.Process(httpContext, builder =>
            {
                _serializer.Serialize(builder, objectToSerialize);
            });
        }

        /// <summary>
        /// Serializes the same way but hands the output to HttpSimpleJsonHandler instead of the
        /// callback wrapper.
        /// </summary>
        public HttpStatuses ProcessSimpleJson(HttpListenerContext httpContext, T objectToSerialize)
        {
            return HttpSimpleJsonHandler.Process(httpContext, builder =>
            {
                _serializer.Serialize(builder, objectToSerialize);
            });
        }
        #endregion

    }
}
