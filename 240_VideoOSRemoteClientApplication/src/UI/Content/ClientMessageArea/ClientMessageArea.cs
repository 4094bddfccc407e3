using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.ClientMessageArea
{
    /// <summary>
    /// The ClientMessageArea UIComponent.
    /// This is used for the client message view and resides in the client window.
    /// </summary>
    public class ClientMessageArea : UIComponentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientMessageArea"/> class.
        /// </summary>
        /// <param name="controllerManager">The controller manager.</param>
        public ClientMessageArea(ControllerManager controllerManager)
            : base(controllerManager, new ClientMessageAreaForm(controllerManager))
        {
        }
    }
}
