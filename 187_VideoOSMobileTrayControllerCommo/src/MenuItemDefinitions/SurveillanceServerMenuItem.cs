/*
 * Tray menu item for changing the address of the surveillance server that the service connects to.
 * A click reads the current address from a provider and shows it in a modal form. A changed
 * address is applied through one of two elevated actions, chosen by useServerConfigurator: the
 * server configurator action passes only the URL, and the other also passes the configuration file
 * path. In configurator mode the form is built without the login check callback.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Windows.Forms;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TrayController.Common.ElevatedActions;
using VideoOS.Mobile.TrayController.Common.Resources;
using VideoOS.Mobile.TrayController.Common.Utilities;
using static VideoOS.Mobile.Utilities.LoginCheck;

namespace VideoOS.Mobile.TrayController.Common.MenuItemDefinitions
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class SurveillanceServerMenuItem : IMenuItem
    {
        /// <summary>
        /// Passed to the form only when the server configurator is not used.
        /// </summary>
        private readonly Func<string, LoginCheckResult> _checkLogin;
        private readonly GetServerCredentials _serverAddressProvider;
        private SurveillanceServerForm _credentialsForm;
        private IResourceProvider _iResourcePorvider;
        private readonly bool _useServerConfigurator;
        private List<ServiceControllerStatus> _enabledStatuses = new List<ServiceControllerStatus>
        {
            ServiceControllerStatus.Running
        };

        /// <summary>
        /// The address provider is a parameter here; the public constructor passes the one from
        /// ServerConfig.
        /// </summary>
        internal SurveillanceServerMenuItem(IResourceProvider iResourceProvider, Func<string, LoginCheckResult> checkLogin, bool useServerConfigurator, GetServerCredentials serverAddressProvider)
        {
            _iResourcePorvider = iResourceProvider;
            _checkLogin = checkLogin;
            _useServerConfigurator = useServerConfigurator;
            _serverAddressProvider = serverAddressProvider;
            // This is always true for this item, as is IsAdministrativeRight.
            IsRestartNeeded = true;
        }

        public SurveillanceServerMenuItem(IResourceProvider iResourceProvider, Func<string, LoginCheckResult> checkLogin, bool useServerConfigurator) : 
            this(iResourceProvider, checkLogin, useServerConfigurator, ServerConfig.Instance.GetManagementServerAddressFromConfig)
        {
        }

        public string Name => Common.Resources.Strings.SURVEILLANCESERVER;
        public bool BeginGroup { get; set; }
        public EventHandler OnItemClick => SurveillanceServerMenuItemOnClick;
        public bool IsAdministrativeRight => true;
        public bool IsRestartNeeded { get; private set; }
        public bool IsDefault { get; private set; }
        public bool RequiresServerConnection => true;
        public string TaTag => "SurveillanceServerCredentials";
        /// <summary>
        /// By default the item is enabled only while the service is running; the setter can replace
        /// the list.
        /// </summary>
        public List<ServiceControllerStatus> EnabledStatuses
        {
            get { return _enabledStatuses; }
            set { _enabledStatuses = value; }
        }

        private void SurveillanceServerMenuItemOnClick(object sender, EventArgs e)
        {
            if (_credentialsForm != null && !_credentialsForm.IsDisposed)
            {
                _credentialsForm.Activate();
                return;
            }

            try
            {
                string exception;
                // The provider reports failure through a non-empty out string instead of throwing.
                // That case is logged and reported, and no form is opened.
                var serverUrl = _serverAddressProvider(out exception);

                if (!string.IsNullOrEmpty(exception))
                {
                    Log.Error(nameof(SurveillanceServerMenuItem) + "." + nameof(SurveillanceServerMenuItemOnClick) + "()", exception);
                    TrayUtil.ReportError(Messages.MsgAddressChangeError);
                    return;
                }

                _credentialsForm = _useServerConfigurator ? new SurveillanceServerForm(serverUrl) : new SurveillanceServerForm(serverUrl, _checkLogin);

                _credentialsForm.Init(_iResourcePorvider);
                // The address is applied only when the user confirmed, the form reports an edit,
                // and the URL differs from the one it started with; an unchanged URL does nothing.
                if (_credentialsForm.ShowDialog() == DialogResult.OK && 
                    _credentialsForm.Edited && _credentialsForm.OldServerUrl != _credentialsForm.ServerUrl)
                {
                    
                    if (_useServerConfigurator)
                    {
                        ChangeServerAddressSCAction changeServerAction = new ChangeServerAddressSCAction(new ChangeSurveillanceServerSCActionParams
                        {
                            ServerUrl = _credentialsForm.ServerUrl
                        });
                        changeServerAction.ExecuteElevatedProcess();
                    }
                    else
                    {
                        ChangeSurveillanceServerAction changeServerAction = new ChangeSurveillanceServerAction(new ChangeSurveillanceServerActionParams
                        {
                            ConfigPath = _iResourcePorvider.ConfiguratioPath,
                            ServerUrl = _credentialsForm.ServerUrl
                        });
                        changeServerAction.ExecuteElevatedProcess();
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, and the user sees the same
                // address-change error as for a provider failure.
                Log.Error(nameof(SurveillanceServerMenuItem) + "." + nameof(SurveillanceServerMenuItemOnClick) + "()", ex.Message);
                TrayUtil.ReportError(Messages.MsgAddressChangeError);
            }
            finally
            {
                // The field is disposed but not cleared; the IsDisposed check at the top still
                // lets the next click build a new form.
                if (_credentialsForm != null && !_credentialsForm.IsDisposed)
                {
                    _credentialsForm.Dispose();
                }
            }
        }
    }
}
