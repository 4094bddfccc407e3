using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Handle State changes for the status message form
    /// </summary>
    public interface IStatusMessagesFormManager
    {
        /// <summary>
        /// The form is closing. Send info to have it Unloaded
        /// </summary>
        void FormClosing();

        /// <summary>
        /// Status changed in FormToShow. Get cached state and display it
        /// </summary>
        /// <param name="instance">The index of the current servicecontroller</param>
        /// <returns>the cached state</returns>
        CachedServiceState GetCachedState(int instance);
    }
}
