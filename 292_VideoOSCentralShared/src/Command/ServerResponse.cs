using System;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// A response to a ServerRequest
    /// </summary>
    [Serializable]
    public class ServerResponse
    {
        /// <summary>
        /// The response int <see cref="ids.Response"/> might have different meaning depending on the context
        /// </summary>
        public int response;

        /// <summary>
        /// The object being sent as the response to the request
        /// </summary>
        public object obj;

        /// <summary>
        /// Corresponding request correlationId
        /// </summary>
        public long correlation;

        /// <summary>
        /// The correlation should be copied from the request so the caller can pair the response
        /// with its request.
        /// </summary>
        public ServerResponse(int response, object obj, long correlation)
        {
            this.obj = obj;
            this.response = response;
            this.correlation = correlation;
        }
    }
}
