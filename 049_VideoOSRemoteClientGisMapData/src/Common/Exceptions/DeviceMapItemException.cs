/*
 * Distinct exception type with no added behavior; its three constructors forward nothing, a
 * message, or a message and an inner exception to Exception.
 */
using System;

namespace VideoOS.RemoteClient.GisMapData.Common.Exceptions
{
    public class DeviceMapItemException : Exception
    {
        public DeviceMapItemException()
        {
        }

        public DeviceMapItemException(string message)
            : base(message)
        {
        }

        public DeviceMapItemException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }


}
