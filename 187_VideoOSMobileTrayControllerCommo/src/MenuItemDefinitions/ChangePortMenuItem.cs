/*
 * Tray menu item that opens a modal dialog for the service's two ports and applies the new values
 * through an elevated process. For each port, the port resources provider gives the connection
 * type and its place in the XML configuration; the form gives the current and new numbers.
 * ChangePortsAction receives both, together with the configuration path, the manager name and a
 * certificate helper. The form is disposed after each attempt.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Helpers.Certificates;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.TrayIconComm.TrayComm;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    /// <summary>
    /// This class shows the change port dialog when the user chooses this menu item
    /// </summary>
    public class ChangePortMenuItem : IMenuItem
    {
        private readonly IResourceProvider _iResourceProvider;
        private readonly IChangePortMenuItemResources _iPortResourcesProvider;
        /// <summary>
        /// Enabled whether the service is running or stopped. RequiresServerConnection is false, so
        /// ports can be changed without a live connection to the service.
        /// </summary>
        public List<ServiceControllerStatus> EnabledStatuses { get; set; } = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running,
            ServiceControllerStatus.Stopped
        };
        /// <summary>
        /// Holds the open form, so a second click brings it to the front instead of opening
        /// another.
        /// </summary>
        private ShowChangePortForm _portsForm;

        public ChangePortMenuItem(IResourceProvider iResourceProvider, IChangePortMenuItemResources iPortResourcesProvider)
        {
            _iResourceProvider = iResourceProvider;
            _iPortResourcesProvider = iPortResourcesProvider;
        }

        public string Name => VideoOS.Mobile.TrayController.Common.Resources.Strings.SHOWCHANGEPORT;

        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => ChangePortMenuItemOnClick;

        public bool IsDefault => false;

        public bool RequiresServerConnection => false;

        public string TaTag => "ChangePort";

        private void ChangePortMenuItemOnClick(object sender, EventArgs e)
        {
            if (_portsForm != null && !_portsForm.IsDisposed)
            {
                _portsForm.Activate();
                return;
            }

            try
            {
                _portsForm = new ShowChangePortForm(_iPortResourcesProvider, _iResourceProvider);
                // The form is set up with the resource provider before it is shown; ShowDialog
                // blocks until the user closes it.
                _portsForm.Init(_iResourceProvider);
                if (_portsForm.ShowDialog() == DialogResult.OK)
                {
                    // Both ports are always sent with their old and new values, even when only one
                    // was edited.
                    var changePortAction = new ChangePortsAction(
                        new ChangePortsActionParams
                        {
                            ConfigPath = _iResourceProvider.ConfiguratioPath,
                            Port0 = new MetaChannelSetting<int>
                            {
                                ConnectionType = _iPortResourcesProvider.Port0.ConnectionType,
                                ConfigXmlNodeName = _iPortResourcesProvider.Port0.ConfigXmlNodeName,
                                ConfigXmlAttributeKey = _iPortResourcesProvider.Port0.ConfigXmlAttributeKey,
                                OldValue = _portsForm.CurrentPort0,
                                NewValue = _portsForm.NewPort0
                            },
                            Port1 = new MetaChannelSetting<int>
                            {
                                ConnectionType = _iPortResourcesProvider.Port1.ConnectionType,
                                ConfigXmlNodeName = _iPortResourcesProvider.Port1.ConfigXmlNodeName,
                                ConfigXmlAttributeKey = _iPortResourcesProvider.Port1.ConfigXmlAttributeKey,
                                OldValue = _portsForm.CurrentPort1,
                                NewValue = _portsForm.NewPort1
                            },
                            MobileServerManagerName = _iResourceProvider.ManagerName
                        },
                        new CertificateUtilsWrapper());
                    changePortAction.ExecuteElevatedProcess();
                }
            }
            catch (Exception readPortEx)
            {
                // Any failure, whether opening the form or running the elevated action, is
                // reported with the exception's message appended.
                TrayUtil.ReportError(VideoOS.Mobile.TrayController.Common.Resources.Messages.MsgErrorShowingPortInfo + readPortEx.Message);
            }
            finally
            {
                // Disposing the form and clearing the field lets the next click create a new form.
                if (_portsForm != null && !_portsForm.IsDisposed)
                {
                    _portsForm.Dispose();
                    _portsForm = null;
                }
            }
        }
    }
}
