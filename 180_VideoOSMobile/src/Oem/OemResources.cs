using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using VideoOS.Utilities.OemResource;

namespace VideoOS.Mobile.CommonUtilities
{
    /// <summary>
    /// The mobile server's OEM resources, read from the signed OEM resource package (resources.xml beside the
    /// utilities library). A package that is missing or whose signature does not verify is refused when the
    /// resources are first asked for, and every later access tries again.
    /// </summary>
    public class OemResources : OemResourceReaderBase
    {
        private static readonly object InstanceSync = new object();
        private static OemResources _instance;

        /// <summary>The package the base class has verified, read again for the items that are not strings.</summary>
        private readonly OemResourcePackage _package;

        private OemResources(IResourcesFolderLocator resourcesFolderLocator)
            : base(resourcesFolderLocator)
        {
            _package = new OemResourcePackage(VideoOS.Utilities.Xml.SafeXmlDocument.Load(resourcesFolderLocator.ResourceFilePath));
        }

        /// <summary>A non-string item (icon, integer) of the package; a missing one is refused as a missing string is.</summary>
        private T GetResource<T>([CallerMemberName] string name = "")
        {
            var value = _package.GetResourceItem(name)?.ResourceValueAsObject;
            if (value == null)
            {
                throw new MissingOemResourceException();
            }
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }

        public static OemResources Instance
        {
            get
            {
                lock (InstanceSync)
                {
                    return _instance ?? (_instance = new OemResources(new ResourcesFolderLocator()));
                }
            }
        }

        public string CompanyNameShort => GetResourceString();

        public string MobileServerApplicationNameShort => GetResourceString();

        /// <summary>The mobile server's service and product name with the company (the service's account and key).</summary>
        public string MobileServerFullProductName => GetResourceString();

        /// <summary>The product name without the company, as the folders under the vendor's folder are named.</summary>
        public string MobileServerProductNameWithoutCompany => GetResourceString();

        /// <summary>The vendor's folder under the common application data folder.</summary>
        public string OemVendorProgramDataFolderName => GetResourceString();

        /// <summary>Whether the package brands the product for another vendor.</summary>
        public bool IsOemed => GetResource<bool>();

        public string ProductVersion => GetResourceString();

        public string MobileProductName => GetResourceString();

        public string WebClientName => GetResourceString();

        public string MobileServerManagerName => GetResourceString();

        /// <summary>The mobile server's key under HKEY_LOCAL_MACHINE.</summary>
        public string MobileServerLocalMachineRegistryKey => GetResourceString();

        /// <summary>The tray controller's key under HKEY_CURRENT_USER (its language).</summary>
        public string MobileServerTrayControllerRegistryKey => GetResourceString();

        public string MobileServerTrayLogPath => GetResourceString();

        public string ProductHelpLinkTrayManager => GetResourceString();

        public string CompanyFullNameTrayManagerAboutBox => GetResourceString();

        public string CompanyLinkTrayManagerAboutBox => GetResourceString();

        /// <summary>The product name without the company, as the admin plug-in shows it.</summary>
        public string ProductNameWithoutCompany => GetResourceString();

        public string WebClientNameAdminPlugin => GetResourceString();

        public string AdminPluginLogPath => GetResourceString();

        public string CommunicationAlias => GetResourceString();

        public string CompanyShortNameUpnpDiscovery => GetResourceString();

        public string OemManifacturerProgramFilesFolderName => GetResourceString();

        /// <summary>The name of the database export format on the investigations tab.</summary>
        public string BrandNameDatabaseExportFormat => GetResourceString();

        public string PrivacyGuideUrl => GetResourceString();

        public string AbsRedirectServiceAppLink => GetResourceString();

        public string AbsRedirectServiceStoreLink => GetResourceString();

        /// <summary>Whether the product offers the reverse-proxy (ABS) connection.</summary>
        public bool AbsIsEnabled => GetResource<bool>();

        public bool PushNotificationsEnabled => GetResource<bool>();

        public bool EnableTwoStepsVerification => GetResource<bool>();

        public bool EnableUserTypesFeature => GetResource<bool>();

        public bool EnableFootagesFeature => GetResource<bool>();

        public Icon MobileServerTrayControllerMobile16X16Icon => GetResource<Icon>();

        public Icon MobileServerTrayControllerGatewayServerIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServiceStoppedIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServiceRunningIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServicePendingIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServiceStoppingIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServiceDisconnectedIcon => GetResource<Icon>();

        public Icon MobileServerTrayControllerServiceMissingIcon => GetResource<Icon>();

        public string MobileServerServiceDescription => GetResourceString();

        public string PushNotificationsAddress => GetResourceString();

        public int PushNotificationsPort => GetResource<int>();

        public string VideoPushChannelPassword => GetResourceString();

        // The web client's branding, links and images (its configuration and resource routes).
        public string WebClientProductName => GetResourceString();

        public string WebClientProductNameVersioned => GetResourceString();

        public string WebClientProductTitle => GetResourceString();

        public string WebClientProductVersion => GetResourceString();

        public string WebClientCompanyShortName => GetResourceString();

        public string WebClientCompanyFullName => GetResourceString();

        public string WebClientBrandNameDatabaseExportPackage => GetResourceString();

        public string WebClientHelpLink => GetResourceString();

        public string WebClientLegalLink => GetResourceString();

        public string WebClientBookmarkHelpLink => GetResourceString();

        public string SearchForCameraDocumentationLink => GetResourceString();

        public string WhatIsNewDocumentationLink => GetResourceString();

        public string DateTimePickerDocumentationLink => GetResourceString();

        public int WebClientAccentColorRed => GetResource<int>();

        public int WebClientAccentColorGreen => GetResource<int>();

        public int WebClientAccentColorBlue => GetResource<int>();

        public Image WebClientBackgroundImage => GetResource<Image>();

        public VectorGraphicsResource WebClientSloganImage => GetResource<VectorGraphicsResource>();

        public VectorGraphicsResource WebClientLogoImage => GetResource<VectorGraphicsResource>();

        public Icon WebClientFavicon => GetResource<Icon>();
    }
}
