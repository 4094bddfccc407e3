using System.Drawing;
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.Resources;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using MessageResources = VideoOS.Mobile.TrayController.Common.Resources.Messages;

namespace VideoOS.Mobile.TrayController.Common
{
    /// <summary>
    /// The tray icon and its text for a service status and the server's connection state: pending
    /// states show starting/stopping, a running service shows initializing, not connected or running.
    /// </summary>
    internal class StateValuesProvider
    {
        private readonly IStateValuesProviderResource _resource;

        public StateValuesProvider(IStateValuesProviderResource resource)
        {
            _resource = resource;
        }

        public void GetTextAndIcon(ServiceControllerStatus status, MobileServerState? state, out string text, out Icon icon)
        {
            var resources = _resource.ResourceProvider;
            var prefix = resources.ApplicationName + " - ";
            switch (status)
            {
                case ServiceControllerStatus.StartPending:
                case ServiceControllerStatus.ContinuePending:
                    icon = resources.ServicePending;
                    text = prefix + Strings.NOTIFYTEXTSTARTING;
                    return;
                case ServiceControllerStatus.StopPending:
                case ServiceControllerStatus.PausePending:
                    icon = resources.ServiceStopping;
                    text = prefix + Strings.NOTIFYTEXTSTOPPING;
                    return;
                case ServiceControllerStatus.Running:
                    if (state == MobileServerState.Initializing)
                    {
                        icon = resources.ServicePending;
                        text = MessageResources.MsgServiceInitializing;
                    }
                    else if (state == MobileServerState.NotConnected)
                    {
                        icon = resources.Disconnected;
                        text = MessageResources.MsgServiceNotConnected;
                    }
                    else
                    {
                        icon = resources.ServiceRunning;
                        text = prefix + Strings.NOTIFYTEXTRUNNING;
                    }
                    return;
                default:
                    icon = resources.ServiceStopped;
                    text = prefix + Strings.NOTIFYTEXTSTOPPED;
                    return;
            }
        }
    }
}
