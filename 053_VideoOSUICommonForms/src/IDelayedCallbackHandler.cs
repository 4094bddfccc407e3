using System.Windows.Forms;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Exposes methods for handling displaying of Write Protected notification.
    /// </summary>
    public interface IDelayedCallbackHandler
    {
        /// <summary>
        /// Sends command to open a Write Protect dialog
        /// </summary>
        void Start();

        /// <summary>
        /// Sends command to close a Write Protect dialog if it is visible
        /// </summary>
        void Finish();
    }
}
