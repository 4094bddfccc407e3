/*
 * Immutable record of one device's place in a combined export: its view item, the device, and the
 * start and end times, all fixed at construction.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public class ExportOrderInformation : IExportOrderInformation
    {
        public Guid ViewItemId { get; }
        public Guid DeviceId { get; }
        public DateTime StartTime { get; }
        public DateTime EndTime { get; }

        public ExportOrderInformation(Guid viewItemId, Guid deviceId, DateTime startTime, DateTime endTime)
        {
            this.ViewItemId = viewItemId;
            this.DeviceId = deviceId;
            this.StartTime = startTime;
            this.EndTime = endTime;
        }
    }
}
