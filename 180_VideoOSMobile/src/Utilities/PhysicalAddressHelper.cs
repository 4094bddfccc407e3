/*
 * Builds a PhysicalAddress from the first six bytes of a Guid's byte array. NewPhysicalAddress
 * does this with a new random Guid, giving a fresh address on each call.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;

namespace VideoOS.Mobile.Utilities
{
	public class PhysicalAddressHelper
	{
        public const int BytesCount = 6;

        public static PhysicalAddress FromGuid(Guid guid)
	    {
	        var bytes = guid.ToByteArray().Take(BytesCount).ToArray();
            return new PhysicalAddress(bytes);
	    }

	    public static PhysicalAddress NewPhysicalAddress()
	    {
	        return FromGuid(Guid.NewGuid());
	    }
	}
}
