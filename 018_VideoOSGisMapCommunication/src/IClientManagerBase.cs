using VideoOS.Platform;

namespace VideoOS.GisMapCommunication
{
    /// <summary>
    /// Interface for the client manager class.
    /// </summary>
    /// <typeparam name="T">Type to manage (of type IClientBase)</typeparam>
    public interface IClientManagerBase<T> where T : IClientBase
    {
        /// <summary>
        /// When user request a new client this method will be called from inside the client manager class.
        /// </summary>
        /// <param name="serverId"><see cref="T:VideoOS.Platform.ServerId" /> for the current selected used Management server.</param>
        /// <returns>A client of type <typeparamref name="T" />.</returns>
        T GetClient(ServerId serverId);

        /// <summary>
        /// Close all created clients.   It should be called when a new client object was recreated, and you no longer need the old client object.  It should always be called as part of clean up code for the plugin.
        /// </summary>
        void Close();
    }
}
