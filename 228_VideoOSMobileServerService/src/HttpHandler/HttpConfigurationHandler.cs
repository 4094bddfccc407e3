/*
 * Builds the settings document the web client fetches and writes it as JSONP or plain JSON. The
 * document holds branding texts, links and the accent color from OemResources, optional
 * co-branding paths, channel paths under the communication alias, feature flags and the REST
 * endpoint map. Each request builds a fresh WebClientConfiguration, so resource or flag changes
 * show up on the next call. The only per-instance state is the JSONP choice fixed at construction.
 */
using System;
using System.Linq;
using System.Net;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Http;
using VideoOS.Mobile.Oem;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Http;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Utilities;

namespace VideoOS.Mobile.Server.Service.HttpHandler
{
    public class HttpConfigurationHandler
    {
        private readonly HttpJsonHandler<WebClientConfiguration> _handler = new HttpJsonHandler<WebClientConfiguration>();
        
        /// <summary>
        /// isJsonp defaults to true; passing false makes Process answer with plain JSON.
        /// </summary>
        public HttpConfigurationHandler(bool isJsonp = true)
        {
            _isJsonp = isJsonp;
        }
        
        private bool _isJsonp;

        public HttpStatuses Process(HttpListenerContext context)
        {
            // The Oem asset paths are fixed relative names, while the texts and links come from
            // OemResources on every call.
            WebClientBranding webClientBranding = new WebClientBranding()
            {
                // Build branding object
                BookmarkHelpLink = OemResources.Instance.WebClientBookmarkHelpLink,
                CompanyShortName = OemResources.Instance.WebClientCompanyShortName,
                CompanyFullName = OemResources.Instance.WebClientCompanyFullName,
                ProductName = OemResources.Instance.WebClientProductNameVersioned,
                ProductTitle = OemResources.Instance.WebClientProductTitle,
                HelpLink = OemResources.Instance.WebClientHelpLink,
                LegalLink = OemResources.Instance.WebClientLegalLink,
                BrandNameDatabaseExportPackage = OemResources.Instance.WebClientBrandNameDatabaseExportPackage,
                WebClientProductName = OemResources.Instance.WebClientProductName,
                SearchForCameraDocumentationLink = OemResources.Instance.SearchForCameraDocumentationLink,
                WhatIsNewDocumentationLink = OemResources.Instance.WhatIsNewDocumentationLink,
                DateTimePickerDocumentationLink = OemResources.Instance.DateTimePickerDocumentationLink,
                ProductVersion = OemResources.Instance.WebClientProductVersion,
                Oem = new WebClientOem()
                {
                    LogoPath = "custom/logo.svg",
                    SloganPath = "custom/slogan.svg",
                    ImagePath = "custom/image.jpg",
                    FaviconPath = "custom/favicon.ico",
                    AccentColor = new byte[(int)WebClientOem.Rgb.Max]
                }
            };
            
            // AccentColor was allocated with Rgb.Max (3) entries and is filled by Rgb index. Each
            // channel is cast to byte, so only its low 8 bits are kept; for example, 300 becomes
            // 44.
            webClientBranding.Oem.AccentColor[(int)WebClientOem.Rgb.R] = (byte)OemResources.Instance.WebClientAccentColorRed;
            webClientBranding.Oem.AccentColor[(int)WebClientOem.Rgb.G] = (byte)OemResources.Instance.WebClientAccentColorGreen;
            webClientBranding.Oem.AccentColor[(int)WebClientOem.Rgb.B] = (byte)OemResources.Instance.WebClientAccentColorBlue;

            // Cobrand stays unset when co-branding is disabled. When it is enabled, its paths name
            // the routes HttpCoBrandingHandler serves, written without the leading slash.
            if (CoBrandingManager.Instance.CoBrandingEnabled)
            {
                webClientBranding.Cobrand = new WebClientCobrand();
                webClientBranding.Cobrand.Link = CoBrandingManager.Instance.LogoUrl;
                webClientBranding.Cobrand.LogoWebPath = "Branding/Cobranding/LogoWeb";
                webClientBranding.Cobrand.LogoSmallPath = "Branding/Cobranding/LogoSmall";
            }

            WebClientConfiguration webClientConfiguration = new WebClientConfiguration();
            webClientConfiguration.SetWebSocketSupported(OSCapabilities.IsWebSocketsSupported);
            webClientConfiguration.Branding = webClientBranding;
            webClientConfiguration.Version = VideoOS.Mobile.SDK.Version.Constants.ServerVersion;
            webClientConfiguration.Footages = OemResources.Instance.EnableFootagesFeature;
            // With a communication alias of abc, the three channels become /abc/Communication,
            // /abc/Video and /abc/Audio.
            webClientConfiguration.CommunicationChanel = $"/{OemResources.Instance.CommunicationAlias}/Communication";
            webClientConfiguration.VideoChanel = $"/{OemResources.Instance.CommunicationAlias}/Video";
            webClientConfiguration.AudioChannel = $"/{OemResources.Instance.CommunicationAlias}/Audio";
            webClientConfiguration.CollectUsageData = ManagementServer.ManagementService.Instance.ServerOptions.CollectUsageData;
            
            // Basic user management gates the change-password path; when it is off,
            // ChangePasswordRelativePath stays null.
            var idpAndBasicUsersEnabled = ServerFeaturesFlags.BasicUserManagementEnabled();
            webClientConfiguration.BasicUserManagementEnabled = idpAndBasicUsersEnabled;
            
            if (idpAndBasicUsersEnabled) 
            {
                webClientConfiguration.ChangePasswordRelativePath = $"/idp/Identity/Account/Manage/ChangePassword";
            }

            webClientConfiguration.ExternalUsersEnabled = ServerFeaturesFlags.ExternalUsersEnabled();

            // IdpRelativePath is set only when external users are enabled and stays null
            // otherwise.
            if (ServerFeaturesFlags.ExternalUsersEnabled())
            {
                webClientConfiguration.IdpRelativePath = "idp";
            }
            
            webClientConfiguration.RestApiEnabled = ServerFeaturesFlags.ProxyApiGatewayEnabled();
            if (webClientConfiguration.RestApiEnabled)
            {
                // Slashes are trimmed from both the alias and each endpoint, so every key gets a
                // single slash at each join: alias /gw/ and endpoint /cameras/ give /gw/cameras,
                // mapped to that endpoint's RequiresAuthentication flag. Two endpoints yielding
                // the same key make ToDictionary throw, and nothing in Process catches it.
                var alias = InternalConfig.Instance.ProxyApiGateway.Alias.Trim('/');
                var endpoints = InternalConfig.Instance.ProxyApiGateway.Endpoints;
                webClientConfiguration.RestApiEndpoints = endpoints.ToDictionary(x => $"/{alias}/{x.Endpoint.Trim('/')}", x => x.RequiresAuthentication);
            }

            // The constructor flag picks the writer: Process for JSONP (the default),
            // ProcessSimpleJson otherwise.
            if (!_isJsonp)
            {
                return _handler.ProcessSimpleJson(context, webClientConfiguration);
            }
            return _handler.Process(context, webClientConfiguration);
        }
    }
}
