/*
 * Menu items that start, stop or restart the service by running an elevated action when clicked.
 * The base class holds the caption, the action and the tag, and by default is enabled only while
 * the service is running. Each subclass builds its caption from a resource format string with the
 * service name inserted, and replaces the enabled states: Stopped for start, Running for stop and
 * restart.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.Utilities;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{

    /// <summary>
    /// Menu actions for start/stop/restart service
    /// </summary>
    public class ServiceMenuItem : IMenuItem
    {
        private readonly ElevatedAction _action;

        public ServiceMenuItem(string name, ElevatedAction action, string taTag)
        {
            Name = name;
            _action = action;
            TaTag = taTag;
        }

        public string Name { get; private set; }
        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => ActionMenuItemOnClick;
        /// <summary>
        /// This class never sets it, so it stays false.
        /// </summary>
        public bool IsDefault { get; private set; }
        public bool RequiresServerConnection => false;
        public string TaTag { get; private set; }
        /// <summary>
        /// The default enabled states. Subclasses replace the whole list through the setter rather
        /// than editing it.
        /// </summary>
        private List<ServiceControllerStatus> _enabledStatuses = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };

        public List<ServiceControllerStatus> EnabledStatuses
        {
            get { return _enabledStatuses; }
            set { _enabledStatuses = value; }
        }

        /// <summary>
        /// Any exception from the action is shown to the user with its message appended and is not
        /// rethrown.
        /// </summary>
        private void ActionMenuItemOnClick(object sender, EventArgs e)
        {
            try
            {
                _action.ExecuteElevatedProcess();
            }
            catch (Exception ex)
            {
                TrayUtil.ReportError(VideoOS.Mobile.TrayController.Common.Resources.Messages.MsgErrorGettingLogInfo + ex.Message);
            }
        }
    }

    public class StartServiceMenuItem : ServiceMenuItem
    {
        public StartServiceMenuItem(string serviceName) : base(string.Format(VideoOS.Mobile.TrayController.Common.Resources.Strings.STARTSERVICE, serviceName), new StartServiceAction(), "StartService")
        {
            // Start is offered only when the service is stopped.
            EnabledStatuses = new List<ServiceControllerStatus>
            {
                ServiceControllerStatus.Stopped
            };
        }
    }

    public class StopServiceMenuItem : ServiceMenuItem
    {
        public StopServiceMenuItem(string serviceName) : base(string.Format(VideoOS.Mobile.TrayController.Common.Resources.Strings.STOPSERVICE, serviceName), new StopServiceAction(), "StopService")
        {
            EnabledStatuses = new List<ServiceControllerStatus>
            {
                ServiceControllerStatus.Running
            };
        }
    }

    public class RestartServiceMenuItem : ServiceMenuItem
    {
        public RestartServiceMenuItem(string serviceName) : base(string.Format(VideoOS.Mobile.TrayController.Common.Resources.Strings.RESTARTSERVICE, serviceName), new RestartServiceAction(), "RestartService")
        {
            EnabledStatuses = new List<ServiceControllerStatus>
            {
                ServiceControllerStatus.Running
            };
        }
    }
}
