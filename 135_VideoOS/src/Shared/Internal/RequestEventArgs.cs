using System;

namespace VideoOS.Shared.Internal
{
    /// <summary>
    /// RequestEventArgs to send with completed update thread events
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        Guid _token;
        Guid _id;
        Type _type;
        bool _hasCommandsPending;

        /// <summary>
        /// Create an instance for RequestEventArgs
        /// </summary>
        /// <param name="token">Token representing the request</param>
        /// <param name="id">The unique id that is being sent in the new configurations</param>
        /// <param name="type">Type</param>
        /// <param name="hasCommandsPending">True if there is more upload threads, for the same ID, pending</param>
        public RequestEventArgs(Guid token, Guid id, Type type, bool hasCommandsPending)
        {
            _token = token;
            _id = id;
            _type = type;
            // The caller computes hasCommandsPending when the request is added. True means another
            // pending token also covers this ID.
            _hasCommandsPending = hasCommandsPending;
        }
        /// <summary>
        /// The Device ID
        /// </summary>
        public Guid ID { get { return _id; } }
        /// <summary>
        /// The request Token
        /// </summary>
        public Guid Token { get { return _token; } }
        /// <summary>
        /// Type the recorder
        /// </summary>
        public Type Type { get { return _type; } }
        /// <summary>
        /// True if there is more pending requests for the same recorder
        /// </summary>
        public bool HasCommandsPending { get { return _hasCommandsPending; } }
    }
}
