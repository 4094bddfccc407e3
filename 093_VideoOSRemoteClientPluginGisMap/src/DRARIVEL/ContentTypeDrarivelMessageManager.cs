/*
 * Ties receiver registration to login state once Init has subscribed to the application
 * controller: a login runs the registration step, and a logout unregisters every stored receiver
 * handle.
 */
namespace VideoOS.RemoteClient.Plugin.GisMap.DRARIVEL
{
    using System.Collections.Generic;

    using VideoOS.Platform;
    using VideoOS.RemoteClient.Application;

    internal class ContentTypeDrarivelMessageManager
    {
        private List<object> _registeredReceivers = new List<object>();

        internal void Init()
        {
            Application.ControllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.LoginStateChangedEventArgs e)
        {
            if (e.LoggedIn)
            {
                RegisterMessageHandlers();
            }
            else
            {
                UnregisterMessageHandlers();
            }
        }

        private void RegisterMessageHandlers()
        {
        }

        /// <summary>
        /// Clearing after unregistering lets the next login start from an empty list and makes a
        /// repeated logout harmless.
        /// </summary>
        private void UnregisterMessageHandlers()
        {
            foreach (object receiver in _registeredReceivers)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(receiver);
            }

            _registeredReceivers.Clear();
        }
    }
}
