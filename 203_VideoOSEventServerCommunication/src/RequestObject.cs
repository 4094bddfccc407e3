#define CODE_ANALYSIS

namespace VideoOS.EventServer.Communication
{
    /// <summary>
    /// Base for the request records that carry a caller-chosen id, so a reply raised later can be
    /// matched to the request that produced it.
    /// </summary>
    public class RequestObject
    {
        private int _requestId;

        /// <summary>
        /// Creates a new instance of a RequestObject
        /// </summary>
        /// <param name="requestId">Request Id</param>
        public RequestObject(int requestId)
        {
            // The id is never checked or made unique here; callers are responsible for keeping ids
            // distinct.
            _requestId = requestId;
        }

        /// <summary>
        /// Gets the request Id of this RequestObject.
        /// </summary>
        public int RequestId
        {
            get { return _requestId; }
        }
    }
}
