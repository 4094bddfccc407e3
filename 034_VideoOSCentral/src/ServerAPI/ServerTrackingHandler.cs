/*
 * Rewrites the host, and optionally the port, in the channel URIs of every object reference the
 * process marshals, using an address taken from the RequestedServerIP call context slot.
 * ServerConnectionPoint registers the handler and sets or clears that slot. When the slot is
 * empty, references keep the URIs their channel built, so clients connect wherever the channel
 * reported.
 */
using System;
using System.Net;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Services;

namespace VideoOS.Central.ServerAPI
{
	/// <summary>
	/// Handle to define the remote IP/Machine name of the core part of the Central Server. That is
	/// used by the Connection Passport. All objects shall be allowed to "pass" it. But as the remote
	/// objects not have a direct "connect" with the server. The properties for the IPAddress are 
	/// rewritten to fit the known value. 
	/// </summary>
	sealed class ServerTrackingHandler : ITrackingHandler
	{
		/// <summary>
		/// Notification the registered object is being marshaled, allow to change the IP of
		/// the channeldata store list.
		/// </summary>
		/// <param name="obj">Not use.</param>
		/// <param name="or">The remote object instance.</param>
		public void MarshaledObject(Object obj, ObjRef or)
		{
			// Set by the ServerConnectionPoint string constructor; a missing or empty value means
			// no rewrite.
			string _requestedServerIP = CallContext.GetData("RequestedServerIP") as string;
			if (_requestedServerIP == null || _requestedServerIP.Length == 0)
			{
				return;
			}
			// References without channel information have nothing to rewrite.
			if (or.ChannelInfo == null)
			{
				return;
			}
			// Example: "srv:9000" gives host srv and port 9000. "srv" alone, or "srv:abc", leaves
			// the port at 0, which keeps each URI's own port. Text after a second colon is
			// ignored.
			string[] _adr = _requestedServerIP.Split(":".ToCharArray());
			string _ip = "";
			int _port = 0;
			if (_adr.Length > 0)
			{
				_ip = _adr[0];
			}
			if (_adr.Length > 1)
			{
				try
				{
					// A parse failure, including overflow, is swallowed and leaves _port at 0.
					_port = int.Parse(_adr[1]);
				}
				catch (Exception)
				{
				}
			}
			// Only ChannelDataStore entries hold URIs; other channel data is left as it is.
			for (int i = or.ChannelInfo.ChannelData.GetLowerBound(0); i <= or.ChannelInfo.ChannelData.GetUpperBound(0); i++)
			{
				if (or.ChannelInfo.ChannelData[i] is ChannelDataStore)
				{
					// Simple implementation of the defined property access to temper and change the Uri property
					// for the channels. Should not stop the running services (e.g. an Image Server could be halted)
					// by this definition, unless that issues occur checking the expected fields.
					// The not expected use of the properties by test mode, dont get the value as expected
					// and could cause exception threads. However, a no linear fetching of data (not required to be cuncurrent)
					// should protect the threads.
					foreach (string s in ((ChannelDataStore)or.ChannelInfo.ChannelData[i]).ChannelUris)
					{
						// Scheme and path, including the object URI, are kept; only the host and,
						// if given, the port change. Each pass replaces the store's whole list
						// with one rewritten URI, so a store with several URIs ends up holding the
						// one built from its last entry.
						Uri u = new Uri(s);
						UriBuilder b = new UriBuilder(u);
						b.Host = _ip;
						if (_port != 0)
						{
							b.Port = _port;
						}
						((ChannelDataStore)or.ChannelInfo.ChannelData[i]).ChannelUris = new string[] {b.Uri.AbsoluteUri};
					}
				}
			}
		}
		/// <summary>
		/// The element is unmarshalled on the call of this function. No action required.
		/// </summary>
		/// <param name="obj">Not use.</param>
		/// <param name="or">Not use.</param>
		public void UnmarshaledObject(Object obj, ObjRef or)
		{
		}

		/// <summary>
		/// Notification the registered object is being disconnected. No action required.
		/// </summary>
		/// <param name="obj">Not used in implementation.</param>
		public void DisconnectedObject(Object obj)
		{
		}	
	}
}
