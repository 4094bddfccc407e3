/*
 * Reads OpenStreetMap settings through the option manager: whether they are valid, the server
 * address, and the culture-specific name for the layer flyout. It also turns a server address into
 * a tile address.
 */
using System;
using System.Globalization;

using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using IOptionManager = VideoOS.RemoteClient.Application.IOptionManager;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Controllers.Osm;

public interface IGisMapOsmController
{
    [NotNull]
    string GetGisMapLayerFlyoutName(
        [NotNull] CultureInfo cultureInfo,
        [NotNull] IOptionManager optionManager);
    bool GetIsOpenStreetMapValid([NotNull] IOptionManager optionManager);
    string GetOsmServerAddress([NotNull] IOptionManager optionManager);
    /// <summary>
    /// Follows the Try pattern: false means no tile Uri could be formed from the given address.
    /// </summary>
    bool TryGetOsmServerTileAddress(string osmServerAddress, out Uri osmServerTileAddress);
}
