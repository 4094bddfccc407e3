/*
 * Default tray menu item that opens a non-modal status window. The window gets server status
 * through a callback into the supplied provider. The form is kept in a field, so later clicks
 * bring it to the front until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    public class StatusMenuItem : IMenuItem
    {
        private readonly IResourceProvider _iResourcePorivder;
        private readonly Func<ServerStatus> _serverStautsProvider;
        private StatusForm _statusForm;
        private List<ServiceControllerStatus> _enabledStatuses = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };

        public StatusMenuItem(IResourceProvider iResourcePorivder, Func<ServerStatus> serverStautsProvider)
        {
            _serverStautsProvider = serverStautsProvider;
            _iResourcePorivder = iResourcePorivder;
            // Marks this item as the default menu entry; the setter is public, so callers can
            // change this.
            IsDefault = true;
        }

        public string Name => VideoOS.Mobile.TrayController.Common.Resources.Strings.SHOWSTATUS;
        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => StatusMenuItemOnCLick;
        public bool IsDefault { get; set; }
        public bool RequiresServerConnection => true;
        public string TaTag => "ShowStatus";


        public List<ServiceControllerStatus> EnabledStatuses
        {
            get { return _enabledStatuses; }
            set { _enabledStatuses = value; }
        }

        private void StatusMenuItemOnCLick(object sender, EventArgs e)
        {
            if (_statusForm != null && !_statusForm.IsDisposed)
            {
                _statusForm.Activate();
                return;
            }

            TrayUtil.UpdateServerStatusDelegate updateDelegate = UpdateServerStatusFunction;
            _statusForm = new StatusForm(updateDelegate);
            _statusForm.Init(_iResourcePorivder);
            // Show does not block, so the form stays referenced here. Once the user closes it and
            // it is disposed, the next click creates a new one.
            _statusForm.Show();
        }

        /// <summary>
        /// Called by the status form. Returns null when no provider was given, and otherwise
        /// whatever the provider returns.
        /// </summary>
        private ServerStatus UpdateServerStatusFunction()
        {
            ServerStatus serverStatus = null;
            if (_serverStautsProvider != null)
            {
                serverStatus = _serverStautsProvider.Invoke();
            }
            return serverStatus;
        }
    }
}
