/*
 * Exception that DeviceDiscovery.GetScanResult throws when the discovery proxy is unavailable or
 * fails in an unknown way, with the proxy error kept as the inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.IO.Drivers.Discovery
{
	[Serializable]
	public class GetScanResultException : Exception
    {
        public GetScanResultException(){}

        public GetScanResultException(string message) : base(message){}

        public GetScanResultException(string message, Exception inner) : base(message, inner){}

        protected GetScanResultException(SerializationInfo info, StreamingContext context) : base(info, context){}
	}
}
