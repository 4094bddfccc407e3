using System;
using VideoOS.EventServer.Communication.Data;

namespace VideoOS.Event.Server.Communication
{
    /// <summary>
    /// This interface is used to call several recoder ImageServer.
    /// </summary>
    public interface IPacketHandler
    {
        /// <summary>
        /// The common packet queue.
        /// </summary>
        XQueue Queue { get; }
        /// <summary>
        /// Get the connection 
        /// </summary>
        /// <param name="id">The connection id.</param>
        /// <returns></returns>
        IStatusSession GetStatusSession(System.Guid id);
        /// <summary>
        /// Start the Packet Handler
        /// </summary>
        void Start();
        /// <summary>
        /// Close the Packet Handler
        /// </summary>
        void Close();
    }
}
