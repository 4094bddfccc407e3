using System;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// A request to the alarm directory
    /// </summary>
    [Serializable]
    public class ServerRequest
    {
        /// <summary>
        /// The object being sent as the request
        /// </summary>
        public object obj;

        /// <summary>
        /// ID in String form
        /// </summary>
        public string idString;

        /// <summary>
        /// ID in Long form
        /// </summary>
        public long idLong;

        /// <summary>
        /// The request int <see cref="ids.Request"/> might have different meaning depending on the context
        /// </summary>
        public int request;

        /// <summary>
        /// The response int <see cref="ids.Response"/> might have different meaning depending on the context
        /// </summary>
        public int response;

        /// <summary>
        /// The correlationId is specified when the request is sent, this is just to help identify the response later in case the same consumer makes multiple requests simultaneously.
        /// </summary>
        public long correlationId;

        /// <summary>
        /// The correlationId is not set here; the sender assigns it before sending.
        /// </summary>
        public ServerRequest(int request, object obj, string idString, long idLong, int response)
        {
            this.request = request;
            this.obj = obj;
            this.response = response;
            this.idString = idString;
            this.idLong = idLong;
        }
    }
}
