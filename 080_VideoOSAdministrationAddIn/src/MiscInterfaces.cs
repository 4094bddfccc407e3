/*
 * Groups three small contracts: a hosted scan parameter source, conversion between XML and Guids,
 * and a setting cell.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.DeviceDiscovery;

namespace VideoOS.Administration.AddIn
{
    public interface IHostingConfigurationProvider
    {
        HostedScanParameters GetHostedScanParameters();
    }

    internal interface IServerPickerXmlConverter
    {
        void ConvertFromXml(string xml, out IEnumerable<Guid> singleItems);
        string ConvertToXml(IEnumerable<Guid> singleItems);
    }

    public interface ISettingCell
    {
        string SettingValue { get; set; }
        string SettingDisplayText { get; }
        /// <summary>
        /// Tells how SettingDisplayText is to be read: as plain text or as a Base64-encoded
        /// picture.
        /// </summary>
        DisplayTextType SettingDisplayTextType { get; }
    }
}
