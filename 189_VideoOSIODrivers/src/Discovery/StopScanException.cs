/*
 * Exception that DeviceDiscovery.StopScan throws when the discovery proxy is unavailable or fails
 * in an unknown way, with the proxy error kept as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.Discovery
{
	[Serializable]
	public class StopScanException : Exception
    {
        public StopScanException(){}

        public StopScanException(string message) : base(message){}

        public StopScanException(string message, Exception inner) : base(message, inner){}

        protected StopScanException(SerializationInfo info, StreamingContext context) : base(info, context){}
	}
}
