using System;

namespace VideoOS.RemoteClient.Application.UI.StartUpScreen
{
    /// <summary>
    /// Modal screens return the dialog result, which is null when no result was set.
    /// </summary>
    public interface IStartScreen
    {
        /// <summary>
        /// Show a modal start screen after the connection is made
        /// </summary>
        /// <returns>A nullable Boolean. The return value is the value of the Modal-Result. Null if not set</returns>
        Nullable<bool> ShowStartScreen();

        /// <summary>
        /// Show a modal about box
        /// </summary>
        /// <returns>A nullable Boolean. The return value is the value of the Modal-Result. Null if not set</returns>
        Nullable<bool> ShowAboutBox();
    }
}
