using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Common.Plugin
{
    /// <summary>
    /// An exporter of a plug-in whose custom settings go into a database export (the keyboard plug-in's mappings); the
    /// export job takes each settings id from the first plug-in that defines it.
    /// </summary>
    public interface ICustomSettingsExporterPlugin
    {
        bool IncludeInExport { get; }

        IDictionary<Guid, CustomSettingData> GetCustomSettingDataUser { get; }

        IDictionary<Guid, CustomSettingData> GetCustomSettingDataGlobal { get; }
    }
}
