using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.Managers;
using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Forwards help requests to the application controller, passing null as its second argument.
    /// </summary>
    internal class HelpManager : IHelpManager
    {
        #region Public methods

        /// <summary>
        /// Show Help
        /// </summary>
        /// <param name="tagID">The id of the help topic to show</param>
        public void ShowHelp(int tagID)
        {
            ApplicationController.ShowHelp(tagID, null);
        }

        #endregion
    }
}
