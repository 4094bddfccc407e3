/*
 * Routes key presses made inside a WPF ElementHost to the application controller. The static
 * Handle builds a private instance that wraps the host in FormWPFKeyboardHandling and listens to
 * its KeyDown. The caller gets nothing back, so the instance is reachable only through that event
 * subscription.
 */
using System.Windows.Forms.Integration;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    public class SCFormWPFKeyboardHandling
    {
        private IControllerManager _controllerManager;
        private FormWPFKeyboardHandling _formWpfKeyboardHandling;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "The instance of FormWPFKeyboardHandling is never used so no need to assign it to anything. But it does not mean that it is not relevant to create the FormWPFKeyboardHandling instance.")]
        public static void Handle(IControllerManager controllerManager, ElementHost elementHost)
        {
            new SCFormWPFKeyboardHandling(controllerManager, elementHost);
        }

        /// <summary>
        /// Private, so Handle is the only way to create one.
        /// </summary>
        private SCFormWPFKeyboardHandling(IControllerManager controllerManager, ElementHost elementHost)
        {
            _controllerManager = controllerManager;
            _formWpfKeyboardHandling = new FormWPFKeyboardHandling(elementHost);
            _formWpfKeyboardHandling.KeyDown += _formWpfKeyboardHandling_KeyDown;
        }

        private void _formWpfKeyboardHandling_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Every key down is passed unchanged to SignalKeyDown.
            _controllerManager.ApplicationController.SignalKeyDown(e);
        }
    }
}
