using System.Collections.Generic;
using VideoOS.Platform.Util;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// What is exported of one view item: its device, its view item and the time intervals; see <see cref="ExportSettings"/>.
    /// </summary>
    public interface IExportSettings
    {
        string Id { get; }

        IExportDeviceSetting ExportDeviceSetting { get; }

        IExportViewItemSetting ExportViewItemSetting { get; }

        IEnumerable<TimeInterval> TimeIntervals { get; }
    }
}
