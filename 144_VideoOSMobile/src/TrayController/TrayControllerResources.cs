/*
 * Supplies the tray framework with the mobile server's icons, names, paths and messages, mostly
 * passed straight through from OemResources. The constructor works out two values once: the
 * service configuration path, placed next to the executing assembly, and the help link. That link
 * is used as is for OEM builds and is otherwise localized from a fixed list of supported help
 * languages.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.SDK.Portable.Version;
using VideoOS.Mobile.TrayController.Common;
using VideoOS.Mobile.TrayController.Common.Utilities;
using VideoOS.Mobile.TrayController.Resources;

namespace VideoOS.Mobile.TrayController
{
    public class TrayControllerResources : IResourceProvider
    {
        #region private fields
        /// <summary>
        /// Read once when the type is first initialized. Because TrayControllerInit creates this
        /// provider after LocalizeThis has run, the service name comes from the culture set there.
        /// </summary>
        private static readonly string _srvName = Strings.ServiceName;
        private string _helpLink;
        #endregion
        /// <summary>
        /// Help languages passed to TrayLocalization.LocalizedHelpLink; the mapping from UI culture
        /// to link is done there.
        /// </summary>
        private List<string> _supportedHelpLanguages = new List<string>
        {
            @"en-US",
            @"de-DE",
            @"fr-FR",
            @"ja-JP",
            @"ko-KR",
            @"pt-BR",
            @"zh-CN",
        };
        public TrayControllerResources()
        {
            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Assumes the service executable's configuration file sits in the same folder as this
            // assembly.
            ConfiguratioPath = path + "\\VideoOS.MobileServer.Service.exe.config";

            _helpLink = OemResources.Instance.IsOemed
                ? OemResources.Instance.ProductHelpLinkTrayManager
                : TrayLocalization.LocalizedHelpLink(OemResources.Instance.ProductHelpLinkTrayManager, _supportedHelpLanguages);
            
        }
        #region IResourceProvider
        public string ShortServiceName => _srvName;
        public Icon MainIcon => OemResources.Instance.MobileServerTrayControllerMobile16X16Icon;
        /// <summary>
        /// ToBitmap returns a new Bitmap on every read of this property.
        /// </summary>
        public Image MainImage => OemResources.Instance.MobileServerTrayControllerGatewayServerIcon.ToBitmap();
        public string CompanyFullName => OemResources.Instance.CompanyFullNameTrayManagerAboutBox;
        public string CompanyLink => OemResources.Instance.CompanyLinkTrayManagerAboutBox;
        public bool IsOemed => OemResources.Instance.IsOemed;
        public string ApplicationName => OemResources.Instance.MobileServerFullProductName;
        public Icon ServiceStopped => OemResources.Instance.MobileServerTrayControllerServiceStoppedIcon;
        public Icon ServiceRunning => OemResources.Instance.MobileServerTrayControllerServiceRunningIcon;
        public Icon ServicePending => OemResources.Instance.MobileServerTrayControllerServicePendingIcon;
        public Icon ServiceStopping => OemResources.Instance.MobileServerTrayControllerServiceStoppingIcon;
        public string ServerName => OemResources.Instance.MobileServerFullProductName;
        /// <summary>
        /// Joins the product name and version with one space between them.
        /// </summary>
        public string ServerNameWithVersion => OemResources.Instance.MobileServerFullProductName + @" " + OemResources.Instance.ProductVersion;
        public Icon Disconnected => OemResources.Instance.MobileServerTrayControllerServiceDisconnectedIcon;
        public Icon Missing => OemResources.Instance.MobileServerTrayControllerServiceMissingIcon;
        public string ManagerName => OemResources.Instance.MobileServerManagerName;
        public string RegistrySubkeyName => OemResources.Instance.MobileServerTrayControllerRegistryKey;
        public string ConfiguratioPath { get; }
        public string ExitGracefullyWindowsMessage => @"WM_ASKTRAYQUIT";
        public string CompanyLinkTrayManagerHelp => _helpLink;
        public string VersionStringTrayManagerAboutBox => Constants.ServerVersion;
        public string ServiceExeFileName => @"VideoOS.MobileServer.Service.exe";
        public string InitializedWithWarningsRegisterMessage => string.Format(Strings.InitializedWithWarningsRegisterMessage, ServerName);
        /// <summary>
        /// Re-reads the HTTPS Enabled attribute on every access and compares it case-sensitively
        /// with "True", so a value of "true" selects the HTTP message.
        /// </summary>
        public string InitializedWithWarningsCommunicationMessage =>
            ServerConfig.Instance.GetValueFromConfigFile(@"configuration/HttpSecureMetaChannel/Address", "Enabled") == bool.TrueString
                ? Strings.HttpsInitializedWithWarningsCommunicationMessage
                : Strings.HttpInitializedWithWarningsCommunicationMessage;
        public string ProgramDataOemName => OemResources.Instance.OemVendorProgramDataFolderName;
        #endregion
    }
}
