using System;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    /// <summary>
    /// One device's place in the export order, by its time span; implemented by <see cref="ExportOrderInformation"/>.
    /// </summary>
    public interface IExportOrderInformation
    {
        Guid ViewItemId { get; }

        Guid DeviceId { get; }

        DateTime StartTime { get; }

        DateTime EndTime { get; }
    }
}
