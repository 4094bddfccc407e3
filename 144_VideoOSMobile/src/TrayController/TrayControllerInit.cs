/*
 * Adapts the tray controller base to the mobile server. It hands the base a resource provider, the
 * product name, a factory for the service proxy and the culture name. It supplies HTTP and HTTPS
 * port settings read from the service configuration file and builds the tray menu from base-owned
 * items and items bound to service calls. After each service restart, it asks the service for the
 * web client URL and rewrites any existing web client shortcuts on the public desktop and in the
 * Start menu to point at it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using IWshRuntimeLibrary;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.SDK.Portable.Version;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.TrayController.Common.Interfaces;
using VideoOS.Mobile.TrayController.Common.MenuItemDefinitions;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Mobile.TrayController.Properties;
using VideoOS.Mobile.TrayController.Resources;
using VideoOS.Mobile.TrayIconComm;
using File = System.IO.File;

namespace VideoOS.Mobile.TrayController
{
    public class TrayControllerInit : TrayControllerInitBase<ITrayIconServiceMobile>
    {
        /// <summary>
        /// Paths of the configuration nodes whose Port and Enabled attributes are read by the
        /// helpers below.
        /// </summary>
        internal const string HttpConfigXmlNodeName = "configuration/HttpMetaChannel/Address";
        internal const string HttpsConfigXmlNodeName = "configuration/HttpSecureMetaChannel/Address";

        /// <summary>
        /// COM class id passed to Marshal.GetTypeFromCLSID. The created object is cast to WshShell
        /// to edit shortcut files.
        /// </summary>
        private const string ShellLinkClsid = "72C24DD5-D70A-438B-8A42-98424B88AFB8";

        /// <summary>
        /// The proxy is passed as a factory, so the base decides when the service client is
        /// created.
        /// </summary>
        public TrayControllerInit(string[] args, string lang)
            : base(args, new TrayControllerResources(), OemResources.Instance.MobileServerFullProductName, true,
                () => new ServiceProxyMobile(), lang)
        {
        }
        /// <summary>
        /// Null when the base's WcfClient is not an ITrayIconServiceMobile.
        /// </summary>
        public ITrayIconServiceMobile WcfClientMobile => WcfClient as ITrayIconServiceMobile;
        public override IChangePortMenuItemResources GetChangePortMenuItemResources()
        {
            // Port0 describes HTTP and Port1 describes HTTPS. Each pairs a config node and
            // attribute with a getter that reads the current port value.
            ChangePortMenuItemResources result = new ChangePortMenuItemResources();
            result.Port0 = new ChangePortMenuItemPortResources
            {
                ConnectionType = ConnectionType.Http,
                ConfigXmlNodeName = HttpConfigXmlNodeName,
                ConfigXmlAttributeKey = "Port",
                LabelInPortChangeForm = Properties.Resources.TrayControllerInit_GetChangePortMenuItemResources_PortHttp,
                PortValueProvider = GetHttpPortFromConfig
            };

            result.Port1 = new ChangePortMenuItemPortResources
            {
                ConnectionType = ConnectionType.HttpSecured,
                ConfigXmlNodeName = HttpsConfigXmlNodeName,
                ConfigXmlAttributeKey = "Port",
                LabelInPortChangeForm = Properties.Resources.TrayControllerInit_GetChangePortMenuItemResources_SecuredPortHttps,
                PortValueProvider = GetHttpsPortFromConfig
            };
            // The confirmation text gets the mobile product name and the web client name filled
            // into its placeholders.
            result.ChangePortConfirmationMessage = string.Format(Strings.ChangePortConfirmationMessage, OemResources.Instance.MobileProductName, OemResources.Instance.WebClientName);

            return result;
        }

        private void UpdateWebClientTargets()
        {
            try
            {
                // Any return code other than Ok leaves the shortcuts as they are.
                var retCode = WcfClientMobile.GetWebClientUrl(out var currentUrl);
                if (retCode != TrayComm.CommonReturnCode.Ok)
                {
                    return;
                }
                // Only shortcuts that already exist are updated; none are created.
                var fileName = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory)}\{TrayComm.WEB_CLIENT_SHORTCUT_NAME}";
                if (File.Exists(fileName))
                {
                    // CreateShortcut on an existing path loads that shortcut, and Save writes the
                    // new target back to the same file.
                    dynamic webClientShortcut = ((WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(ShellLinkClsid)))).CreateShortcut(fileName);
                    webClientShortcut.TargetPath = currentUrl;
                    webClientShortcut.Save();
                }
                // Same update for the shortcut in the company folder of the shared Start menu.
                fileName = $@"{Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu)}\{TrayComm.START_MENU_COMPANY_FOLDER}\{TrayComm.WEB_CLIENT_SHORTCUT_NAME}";
                if (File.Exists(fileName))
                {
                    dynamic webClientShortcut = ((WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(ShellLinkClsid)))).CreateShortcut(fileName);
                    webClientShortcut.TargetPath = currentUrl;
                    webClientShortcut.Save();
                }
            }
            catch
            {
                //no log, log io interface does  not work good on win xp and win 2003
            }
        }

        private int GetHttpsPortFromConfig()
        {
            // Non-numeric attribute text makes Convert throw a FormatException.
            return Convert.ToInt32(ServerConfig.Instance.GetValueFromConfigFile(HttpsConfigXmlNodeName, @"Port"));
        }

        private int GetHttpPortFromConfig()
        {
            return Convert.ToInt32(ServerConfig.Instance.GetValueFromConfigFile(HttpConfigXmlNodeName, @"Port"));
        }

        private bool GetPortEnabledFromConfig(ConnectionType portType)
        {
            // Http selects the HTTP node; any other connection type selects the HTTPS node.
            var xmlTag = portType == ConnectionType.Http ? HttpConfigXmlNodeName : HttpsConfigXmlNodeName;
            return Convert.ToBoolean(ServerConfig.Instance.GetValueFromConfigFile(xmlTag, @"Enabled"));
        }


        /// <summary>
        /// The mobile server's tray menu: the web client, the service, its settings (management server,
        /// ports, investigations folder, key password, Server Configurator), its logs and exports, status,
        /// help and about. Runs from the base constructor, so only what the base has made is used.
        /// </summary>
        public override IEnumerable<IMenuItem> BuildMenuItems()
        {
            // Runs from the base constructor, so the proxy and the base-owned menu items already
            // exist.
            var client = WcfClientMobile;
            // These shared items are flagged to start a new group in the menu.
            SurveillanceServerMenuItem.BeginGroup = true;
            DailyLogActionMenuItem.BeginGroup = true;
            HelpActionMenuItem.BeginGroup = true;
            return new List<IMenuItem>
            {
                new WebClientActionMenuItem(OemResources.Instance.WebClientName, ResourceProvider, client.GetWebClientUrl),
                StartServiceMenuItem,
                StopServiceMenuItem,
                RestartServiceMenuItem,
                SurveillanceServerMenuItem,
                ChangePortMenuItem,
                new ChangeExportFolderMenuItem(ResourceProvider, client.GetExportOldExportsProcessingStatus, client.GetInvestigationsMoveStatus),
                new ChangePasswordMenuItem(ResourceProvider),
                ServerConfiguratorMenuItem,
                DailyLogActionMenuItem,
                LogFolderActionMenuItem,
                new ExportFolderActionMenuItem(ResourceProvider, client.GetExportDirectory),
                new StatusMenuItem(ResourceProvider, client.GetServerStatus) { BeginGroup = true },
                HelpActionMenuItem,
                AboutMenuItem
            };
        }

        public override void OnServiceRestarted(object sender, EventArgs eventArgs)
        {
            // Each restart re-reads the URL from the service, so existing shortcuts follow a port
            // or protocol change.
            UpdateWebClientTargets();
        }
    }
}
