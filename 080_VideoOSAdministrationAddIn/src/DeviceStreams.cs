/*
 * Pairs a device with the stream definitions parsed from its configuration, as one unit for the
 * query to join against that device's tracks.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
    internal sealed class DeviceStreams
    {
        public Device Device { get; }

        public StreamInfo[] Streams { get; }

        public DeviceStreams(Device device, StreamInfo[] streams)
        {
            Device = device;
            Streams = streams;
        }
    }
}
