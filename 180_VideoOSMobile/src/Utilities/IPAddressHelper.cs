/*
 * Extension that renders an IPAddress as text without its IPv6 scope suffix.
 */
namespace VideoOS.Mobile.Utilities
{
	using System;
	using System.Net;
	using System.Net.Sockets;

	public static class IPAddressHelper {
		public static string GetIpAddress(this IPAddress address)
		{
			string ipAddress;

			if (address.AddressFamily == AddressFamily.InterNetworkV6)
			{
				// For example, "fe80::1%12" with ScopeId 12 becomes "fe80::1".
				string scopeId = string.Format("%{0}", address.ScopeId);
				ipAddress = address.ToString().Replace(scopeId, "");
			}
			else
			{
				ipAddress = address.ToString();
			}

			return ipAddress;
		}
	}
}
