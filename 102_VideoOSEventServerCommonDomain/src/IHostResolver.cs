using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.Common.Domain
{
    /// <summary>
    /// Owners release it through Close or through Dispose from IDisposable. GetHostItem looks up by
    /// address string.
    /// </summary>
    public interface IHostResolver : IDisposable
    {
        /// <summary>
        /// Method to resolve a host's Guid (the Item's ID as string) by its address
        /// </summary>
        /// <param name="address">Recorder IP Address</param>
        /// <returns>The hostname / server address Item associated with the guid passed as parameter</returns>
        Item GetHostItem(string address);

        /// <summary>
        /// Cleanup method
        /// </summary>
        void Close();
    }
}
