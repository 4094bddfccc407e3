/*
 * Decides whether a client may connect by matching its remote address against the IPv4 or IPv6
 * allow list of its data source. IsValidClient picks the rule by protocol, and IsInAllowedList
 * splits the list into entries. Each entry is matched octet by octet for IPv4 or group by group
 * for IPv6. Any octet or group can be a single value or a bracketed low-high range.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace VideoOS.Generic.Events.Background.Communication
{
	public static class ClientDetailsExtensions
	{
		/// <summary>
		/// Semicolons, pipes and whitespace all separate entries. The address passes on the first
		/// matching entry, and any family other than IPv4 or IPv6 is refused.
		/// </summary>
		private static Boolean IsInAllowedList(IPAddress addr, AddressFamily family, DataSource ds)
		{
			Boolean isAllowed = false;
			switch (family)
			{
				case AddressFamily.InterNetwork:
					Regex re = new Regex(@"[;|\s]+");
					foreach (String allowedIP in re.Replace(ds.Allowed, ";").Split(new Char[] { ';' }))
					{
						if (IsInRangeIPv4(addr, allowedIP))
						{
							isAllowed = true;
							break;
						}
					}
					break;

				case AddressFamily.InterNetworkV6:
					Regex re6 = new Regex(@"[;|\s]+");
					foreach (String allowedIP in re6.Replace(ds.Allowed6, ";").Split(new Char[] { ';' }))
					{
						if (IsInRangeIPv6(addr, allowedIP))
						{
							isAllowed = true;
							break;
						}
					}
					break;
			}

			return isAllowed;
		}

		#region IPaddress Related functions
		/// <summary>
		/// Each dotted part is compared with the matching address byte. Brackets are dropped, "a-b"
		/// gives an inclusive range and a lone number gives a single value. A part whose first
		/// bound is not a byte, such as "*", is skipped and so matches anything: "192.168.[1-5].*"
		/// accepts 192.168.3.7.
		/// </summary>
		private static Boolean IsInRangeIPv4(IPAddress addr, String rangeOrAddress)
		{
			// Decompose IP
			Byte[] IP = addr.GetAddressBytes();
			if (IP.Length != 4) return false;
			String[] range = rangeOrAddress.Split(new Char[] { '.' });
			// Entries without exactly four dotted parts never match.
			if (range.Length != 4) return false;
			for (Int32 i = 0; i < IP.Length; i++)
			{
				Int32 ip = IP[i];
				Regex reg = new Regex(@"\[|\]");
				String[] rang = reg.Replace(range[i], String.Empty).Split(new Char[] { '-' });
				if (rang.Length >= 1 && Byte.TryParse(rang[0], out Byte left))
				{
					if (rang.Length < 2 || !Byte.TryParse(rang[1], out Byte right))
					{
						right = left;
					}

					if(ip < left || ip > right)
					{
						if (left != 255) // 255.255.255.255 Some kind of brodcasts from videos or alike devices
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		// https://stackoverflow.com/questions/1499269/how-to-check-if-an-ip-address-is-within-a-particular-subnet
		private static Boolean IsInRangeIPv6(IPAddress addr, String rangeOrAddress)
		{
			// Decompose IP
			Byte[] IPbytes = addr.GetAddressBytes();

			Regex reg = new Regex(@"::");
			// Splitting at "::" gives at most two halves. Groups before it are checked against the
			// first address bytes and groups after it against the last bytes; the skipped middle
			// is not checked.
			String[] toSplit = reg.Replace(rangeOrAddress, "$").Split(new Char[] { '$' });
			if (toSplit.Length < 1 || toSplit.Length > 2) return false;
			String[] IP_left = (toSplit.Length > 1 && toSplit[0].Length == 0) ? new string[0] : toSplit[0].Split(new Char[] { ':' });

			String[] IP_right = (toSplit.Length > 1 && toSplit[1].Length > 0) ? toSplit[1].Split(new Char[] { ':' }) : new string[0];

			Int32 i = -1;
			foreach (String rang in IP_left)
			{
				Int32 ipByteHigh = IPbytes[i += 1] * 256;
				// Each group covers two bytes read high byte first; the addition binds before the
				// mask.
				if (!(IsInRangeUshort((UInt16)(ipByteHigh + IPbytes[i += 1] & 0xFFFF), rang))) return false;
			}
			// Bytes to omitt due to short notation IP1:IP2:IP3::Ip6
			i = 15 - IP_right.Length * 2;
			foreach (String rang in IP_right)
			{
				Int32 ipByteHigh = IPbytes[i += 1] * 256;
				if (!(IsInRangeUshort((UInt16)(ipByteHigh + IPbytes[i += 1] & 0xFFFF), rang))) return false;
			}

			return true;
		}

		/// <summary>
		/// Bounds are parsed as hexadecimal. An unreadable lower bound, including an empty group,
		/// refuses the match, while a missing or unreadable upper bound makes it a single value.
		/// </summary>
		private static Boolean IsInRangeUshort(UInt16 u, String rang)
		{
			Regex reg = new Regex(@"\[|\]");
			String[] rng = reg.Replace(rang, String.Empty).Split(new Char[] { '-' });
			if (rng.Length < 1 || !UInt16.TryParse(rng[0], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out UInt16 left))
			{
				return false;
			}
			if (rng.Length < 2 || !UInt16.TryParse(rng[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out UInt16 right))
			{
				right = left;
			}

			if (u < left || u > right)
			{
				return false;
			}

			return true;
		}
		#endregion IPaddress Related functions

		/// <summary>
		/// Requires a Communicator, whose endpoint is taken as the remote address. Over TCP, a
		/// client whose remote address equals the socket's local address is accepted without the
		/// list. UDP relies only on the allow list, and any other protocol is refused.
		/// </summary>
		public static Boolean IsValidClient(this ClientDetails clientDetails)
		{
			Boolean isValidClient = false;
			IPEndPoint IpEndPoint = clientDetails.Communicator.IPEndPoint;

			switch (clientDetails.DataSource.Protocol)
			{
				case ProtocolType.Tcp:
					IPEndPoint remoteIpEndPoint = IpEndPoint;
					IPEndPoint localIpEndPoint = (IPEndPoint)clientDetails.Socket.LocalEndPoint;
					if (remoteIpEndPoint.Address.Equals(localIpEndPoint.Address))
					{
						Trace.WriteLine($"[{nameof(ClientDetails)}]:[{Thread.CurrentThread.ManagedThreadId:D5}], Client: [{clientDetails.Id}] local connection allowed from IP: [{localIpEndPoint.Address}]");
						isValidClient = true;
					}
					else if (IsInAllowedList(remoteIpEndPoint.Address, remoteIpEndPoint.AddressFamily, clientDetails.DataSource))
					{
						Trace.WriteLine($"[{nameof(ClientDetails)}]:[{Thread.CurrentThread.ManagedThreadId:D5}], Client: [{clientDetails.Id}] remote connection allowed from IP: [{remoteIpEndPoint.Address}], Source: {clientDetails.DataSource.Name}");
						isValidClient = true;
					}
					break;

				case ProtocolType.Udp:
					IpEndPoint = clientDetails.Communicator.IPEndPoint;
					if (IsInAllowedList(IpEndPoint.Address, IpEndPoint.AddressFamily, clientDetails.DataSource))
					{
						Trace.WriteLine($"[{nameof(ClientDetails)}]:[{Thread.CurrentThread.ManagedThreadId:D5}], Client: [{clientDetails.Id}] remote connection allowed from IP: [{IpEndPoint.Address}], Source: {clientDetails.DataSource.Name}");
						isValidClient = true;
					}
					if (!isValidClient)
					{
						{
							Trace.WriteLine($"[{nameof(ClientDetails)}]:[{Thread.CurrentThread.ManagedThreadId:D5}], Client: [{clientDetails.Id}] connection NOT allowed from IP: [{IpEndPoint.Address}]");
						}
					}
					break;
			}
			// Refusals are written to the trace with the client id.
			if (!isValidClient)
			{
				Trace.WriteLine($"[{nameof(ClientDetails)}]:[{Thread.CurrentThread.ManagedThreadId:D5}], Client: [{clientDetails.Id}] connection NOT allowed from IP: [{IpEndPoint.Address}]");
			}

			return isValidClient;
		}
	}
}
