/*
 * Works out the OpenStreetMap settings from two options: an enum option for service availability
 * and a string option for an alternative server address. Each option is resolved the same way.
 * When FollowServer is Disabled the user's Value is used; otherwise the ServerValue is used. From
 * these two values the class derives the flyout caption, whether the map is valid, which server
 * address to use and the tile URL template. The company service name and URL come into play only
 * when the service is Available and the alternative address is empty. A single instance is created
 * lazily and reached through Instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.Controllers.Osm
{
    internal sealed class GisMapOsmController : IGisMapOsmController
    {
        /// <summary>
        /// Gets the gis map Osm controller's instance.
        /// </summary>
        public static GisMapOsmController Instance { get { return _lazyInstance.Value; } }

        /// <summary>
        /// Lazy built from a factory delegate defaults to thread-safe creation, so concurrent first
        /// calls to Instance still produce one object.
        /// </summary>
        private static readonly Lazy<GisMapOsmController> _lazyInstance = new Lazy<GisMapOsmController>(() => { return new GisMapOsmController(); });
        private static readonly object _locker = new object();

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object of this class.
        /// </summary>
        private GisMapOsmController()
        { }

        /// <summary>
        /// Gets the caption of the Gis Map OpenStreetMap layer.
        /// </summary>
        public string GetGisMapLayerFlyoutName([NotNull] CultureInfo cultureInfo, [NotNull] IOptionManager optionManager)
        {
            cultureInfo.NullCheck("cultureInfo");
            optionManager.NullCheck("optionManager");

            // The "as" cast yields null when the option is missing or has another type. In that
            // case the method falls through to the localized resource name.
            var gisMapOpenStreetMapGeographicLayerOption = optionManager.GetOption(OptionId.GisMapOpenStreetMapGeographicLayerOption) as EnumOption;
            if (gisMapOpenStreetMapGeographicLayerOption != null)
            {
                var gisMapOpenStreetMapServiceOptionAvailable = GetGisMapOpenStreetMapServiceOptionAvailable(gisMapOpenStreetMapGeographicLayerOption);
                if (gisMapOpenStreetMapServiceOptionAvailable == OptionAvailable.Available)
                {
                    var gisMapOpenStreetMapAlternativeServerOption = optionManager.GetOption(OptionId.GisMapAlternativeOpenStreetMapServer) as StringOption;
                    if (gisMapOpenStreetMapAlternativeServerOption != null)
                    {
                        var customOpenStreetMapAddress = GetOpenStreetMapAlternativeServerAddress(gisMapOpenStreetMapAlternativeServerOption);
                        // The company service name is returned only when the service is Available
                        // and no custom address is set. For example, Available with an empty
                        // address gives the company name, while Available with a non-empty address
                        // gives the resource name.
                        if (string.IsNullOrEmpty(customOpenStreetMapAddress))
                        {
                            return OemResourceController.Instance.CompanyGisMapServiceName;
                        }
                    }
                }
            }

            // This is the fallback for every other case, looked up in the given culture.
            return Strings.ResourceManager.GetString("GeographicalBackgroundsLayerNameOpenStreetMap", cultureInfo);
        }

        /// <summary>
        /// Gets whether Osm is valid or not.
        /// </summary>
        /// <param name="optionManager">The option manager.</param>
        /// <returns>True if Osm is valid.</returns>
        public bool GetIsOpenStreetMapValid([NotNull] IOptionManager optionManager)
        {
            optionManager.NullCheck("optionManager");

            var gisMapOpenStreetMapGeographicLayerOption = optionManager.GetOption(OptionId.GisMapOpenStreetMapGeographicLayerOption) as EnumOption;
            var gisMapOpenStreetMapAlternativeServerOption = optionManager.GetOption(OptionId.GisMapAlternativeOpenStreetMapServer) as StringOption;

            // Without the alternative server option the answer is false, even if the availability
            // option says Available.
            if (gisMapOpenStreetMapAlternativeServerOption == null) return false;
            var gisMapOpenStreetMapAlternativeServerAddress = GetOpenStreetMapAlternativeServerAddress(gisMapOpenStreetMapAlternativeServerOption);

            // Without the availability option, validity rests only on the custom address.
            if (gisMapOpenStreetMapGeographicLayerOption == null)
            {
                return HasValidUrlServer(gisMapOpenStreetMapAlternativeServerAddress);
            }
            // Like the caption and address paths, this honours FollowServer and ServerValue.
            var gisMapOpenStreetMapServiceOptionAvailable = GetGisMapOpenStreetMapServiceOptionAvailable(gisMapOpenStreetMapGeographicLayerOption);

            // For example, if the option is Available and the company URL is an absolute http or
            // https URL, the result is true whatever the custom address is. Any other availability
            // value makes this part false.
            var isUservalid = gisMapOpenStreetMapServiceOptionAvailable == OptionAvailable.Available && HasValidUrlServer(OemResourceController.Instance.CompanyGisMapServiceUrl);
            var isCustomValid = HasValidUrlServer(gisMapOpenStreetMapAlternativeServerAddress);

            // Either source is enough. A valid custom address makes the result true even when the
            // service is not Available.
            return isUservalid || isCustomValid;
        }

        /// <summary>
        /// Gets Osm server address.
        /// </summary>
        public string GetOsmServerAddress([NotNull] IOptionManager optionManager)
        {
            optionManager.NullCheck("optionManager");

            // This stays empty when the alternative server option is missing, even if the service
            // is Available.
            var gisMapOsmServerAddress = string.Empty;
            var gisMapOpenStreetMapAlternativeServerOption = optionManager.GetOption(OptionId.GisMapAlternativeOpenStreetMapServer) as StringOption;
            var gisMapOpenStreetMapGeographicLayerOption = optionManager.GetOption(OptionId.GisMapOpenStreetMapGeographicLayerOption) as EnumOption;
            if (gisMapOpenStreetMapAlternativeServerOption != null)
            {
                var openStreetMapAlternativeServerAddress = GetOpenStreetMapAlternativeServerAddress(gisMapOpenStreetMapAlternativeServerOption);
                if (gisMapOpenStreetMapGeographicLayerOption == null)
                {
                    // Without the availability option, the custom address is returned as it is, so
                    // it may be empty.
                    gisMapOsmServerAddress = openStreetMapAlternativeServerAddress;
                }
                else
                {
                    var gisMapOpenStreetMapServiceOptionAvailable = GetGisMapOpenStreetMapServiceOptionAvailable(gisMapOpenStreetMapGeographicLayerOption);
                    // With the availability option present, the private overload decides whether
                    // an empty custom address is replaced by the company URL.
                    gisMapOsmServerAddress = GetOsmServerAddress(openStreetMapAlternativeServerAddress, gisMapOpenStreetMapServiceOptionAvailable);
                }
            }

            return gisMapOsmServerAddress;
        }

        /// <summary>
        /// Tries to get Osm server tile address.
        /// </summary>
        public bool TryGetOsmServerTileAddress(string osmServerAddress, out Uri osmServerTileAddress)
        {
            // A null address is treated as empty. An empty or relative string then makes the Uri
            // constructor throw UriFormatException, which leads to a false result.
            osmServerAddress = osmServerAddress ?? string.Empty;

            var result = true;

            try
            {
                var gisMapOsmServerAddress = osmServerAddress.Trim().TrimEnd('/');
                osmServerTileAddress = new Uri(gisMapOsmServerAddress);
                const string uriPostfix = @"/{0}/{1}/{2}.png";
                // An address that already ends with the template is kept as it is, so the template
                // is never appended twice.
                if (!osmServerTileAddress.OriginalString.EndsWith(uriPostfix))
                {
                    osmServerTileAddress = new Uri(gisMapOsmServerAddress + uriPostfix);
                }
            }
            catch (UriFormatException)
            {
                result = false;
                // The out parameter must be assigned on every path, so callers still get a
                // non-null Uri here. The return value, not the Uri, tells whether the address was
                // usable.
                osmServerTileAddress = new Uri(@"about:blank");
            }

            return result;
        }

        private bool HasValidUrlServer(string serverUrl)
        {
            Uri outUri;
            // Only absolute http or https URLs pass. Null, blank, relative or ftp addresses all
            // give false.
            return !string.IsNullOrWhiteSpace(serverUrl) && Uri.TryCreate(serverUrl, UriKind.Absolute, out outUri)
                && (outUri.Scheme == Uri.UriSchemeHttp || outUri.Scheme == Uri.UriSchemeHttps);
        }

        private string GetOpenStreetMapAlternativeServerAddress([NotNull] StringOption openStreetMapAlternativeServerOption)
        {
            openStreetMapAlternativeServerOption.NullCheck("openStreetMapAlternativeServerOption");

            // FollowServer set to Disabled means the user's own value wins; any other setting takes the
            // server-pushed value.
            return openStreetMapAlternativeServerOption.FollowServer == OptionBase.FollowServerType.Disabled
                ? openStreetMapAlternativeServerOption.Value
                : openStreetMapAlternativeServerOption.ServerValue;
        }

        /// <summary>
        /// Gets gis map OpenStreetMap service option availability.
        /// </summary>
        private OptionAvailable GetGisMapOpenStreetMapServiceOptionAvailable([NotNull] EnumOption gisMapOpenStreetMapGeographicLayerOption)
        {
            gisMapOpenStreetMapGeographicLayerOption.NullCheck("gisMapOpenStreetMapGeographicLayerOption");

            // Value or ServerValue is cast straight to OptionAvailable, using the same
            // FollowServer rule as the string option.
            return gisMapOpenStreetMapGeographicLayerOption.FollowServer == OptionBase.FollowServerType.Disabled
                ? (OptionAvailable)gisMapOpenStreetMapGeographicLayerOption.Value
                : (OptionAvailable)gisMapOpenStreetMapGeographicLayerOption.ServerValue;
        }

        /// <summary>
        /// Gets Osm server address.
        /// </summary>
        /// <param name="openStreetMapAlternativeServerAddress">OpenStreetMap server address.</param>
        /// <param name="gisMapOpenStreetMapServiceOptionAvailable">GIS map OpenStreetMap service option availability.</param>
        private string GetOsmServerAddress([NotNull] string openStreetMapAlternativeServerAddress, OptionAvailable gisMapOpenStreetMapServiceOptionAvailable)
        {
            openStreetMapAlternativeServerAddress.NullCheck("openStreetMapAlternativeServerAddress");

            var gisMapOsmServerAddress = openStreetMapAlternativeServerAddress;
            // For example, an empty address with Available gives the company URL. Any non-empty
            // address is kept whatever the availability is.
            if (string.IsNullOrEmpty(openStreetMapAlternativeServerAddress) && gisMapOpenStreetMapServiceOptionAvailable == OptionAvailable.Available)
            {
                gisMapOsmServerAddress = OemResourceController.Instance.CompanyGisMapServiceUrl;
            }

            return gisMapOsmServerAddress;
        }
    }
}
