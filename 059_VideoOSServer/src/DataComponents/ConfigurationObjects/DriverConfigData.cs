/*
 * Holds one hardware-driver configuration row. Its static lookup creates a driver data component
 * from the given factory, queries it by recording-server service ID and driver number, and
 * disposes the component before returning the result.
 */
using System;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    internal sealed class DriverConfigData
    {
        public Guid Id { get; set; }
        public Guid RecordingServerServiceId { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public string Version { get; set; }
        public string XmlVersion { get; set; }
        public DateTime LastModified { get; set; }

        /// <summary>
        /// The using block disposes the component even when the query throws, so callers never own
        /// it.
        /// </summary>
        public static DriverConfigData QueryByRecordingServerServiceAndNumber(IDataComponentFactory componentFactory, Guid recordingServerServiceId, int driverNumber)
        {
            using (IDriverConfigDataComponent comp = componentFactory.CreateDriverConfigDataComponent())
            {
                return comp.QueryByRecordingServerServiceAndNumber(recordingServerServiceId, driverNumber);
            }
        }
    }
}
