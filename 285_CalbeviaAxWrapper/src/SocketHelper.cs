using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Calbevia.AxWrapper
{
	/// <summary>
	/// Where and how to open a socket: the host and port, and the address families in the order
	/// they are tried.
	/// </summary>
	internal class SocketConnectInfo
	{
		public static readonly AddressFamily[] PreferIPv6 = { AddressFamily.InterNetworkV6, AddressFamily.InterNetwork };

		public static readonly AddressFamily[] PreferIPv4 = { AddressFamily.InterNetwork, AddressFamily.InterNetworkV6 };

		public string HostName { get; set; }

		public int Port { get; set; }

		public AddressFamily[] AddressFamilies { get; set; }

		public SocketType SocketType { get; set; }

		public ProtocolType ProtocolType { get; set; }

		public int ReceiveBufferSize { get; set; }
	}

	internal static class SocketHelper
	{
		/// <summary>
		/// Connects to the host's addresses, the preferred family first; the last failure is thrown
		/// when none answers.
		/// </summary>
		public static Socket CreateConnection(SocketConnectInfo info)
		{
			var addresses = Dns.GetHostAddresses(info.HostName)
				.Where(address => info.AddressFamilies.Contains(address.AddressFamily))
				.OrderBy(address => System.Array.IndexOf(info.AddressFamilies, address.AddressFamily));
			SocketException lastError = new SocketException((int) SocketError.HostNotFound);
			foreach (var address in addresses)
			{
				var socket = new Socket(address.AddressFamily, info.SocketType, info.ProtocolType);
				try
				{
					if (info.ReceiveBufferSize > 0) socket.ReceiveBufferSize = info.ReceiveBufferSize;
					socket.Connect(address, info.Port);
					return socket;
				}
				catch (SocketException ex)
				{
					socket.Close();
					lastError = ex;
				}
			}
			throw lastError;
		}
	}
}
