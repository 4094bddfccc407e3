/*
 * Publishes a service state object over .NET Remoting on a TCP server channel with a binary
 * formatter. The constructor wraps the state in a RemotingServiceObject and sets defaults. Port,
 * AllowRemoteRequest and RemotingErrorMode are read only in Start, so they must be set before it
 * runs. Start registers the channel and marshals the object; Stop stops listening and unregisters
 * it.
 */
using System.Collections.Specialized;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using VideoOS.Common.Integration.ServiceController;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// StateProvider starts a TCP server to serve the service state.
	/// </summary>
	public class StateProvider
	{
		public int Port { get; set; }
		public bool AllowRemoteRequest { get; set; }
		public CustomErrorMode RemotingErrorMode { get; set; }

		RemotingServiceObject _serviceObject;
		TcpServerChannel _tc = null;

		/// <summary>
		/// Creates the object used to server remote object requests
		/// </summary>
		public StateProvider(IServiceState state)
		{
			// Default listening port, used unless changed before Start.
			Port = 8967;
			// By default only local callers are accepted.
			AllowRemoteRequest = false;
			_serviceObject = new RemotingServiceObject(state);
		}

		public void Start()
		{
			ListDictionary channelconfig = new ListDictionary();
			channelconfig.Add("name", "VideoOS.Recorder.Failover.Service.StateProvider");
			channelconfig.Add("port", Port);
			// The channel property is inverted: remote requests are rejected unless
			// AllowRemoteRequest is true.
			channelconfig.Add("rejectRemoteRequests", AllowRemoteRequest ? "false" : "true");
			channelconfig.Add("suppressChannelData", "true");			// Don't return any channel data

			switch (RemotingErrorMode)
			{
				case CustomErrorMode.On:
					// CustomErrorsMode is a process-wide remoting setting, not one scoped to this
					// channel.
					RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.On;
					break;
				case CustomErrorMode.Off:
					RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;
					break;
				case CustomErrorMode.RemoteOnly:
				default:
					RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.RemoteOnly;
					break;
			}

			// Start listener
			try
			{
				_tc = new TcpServerChannel(channelconfig, new BinaryServerFormatterSinkProvider());
				ChannelServices.RegisterChannel(_tc, false);
				// Clients reach the state object under this fixed URI on the channel.
				RemotingServices.Marshal(_serviceObject, "FailoverService.rem");
			}
			catch (System.Exception ex)
			{
				System.Diagnostics.Trace.TraceError("StateProvider failed to start on port {0}: {1}", Port, ex);
				throw;
			}
		}

		public void Stop()
		{
			// If Start never created the channel, Stop does nothing.
			if (_tc != null)
			{
				_tc.StopListening(null);
				ChannelServices.UnregisterChannel(_tc);
			}
		}
	}
}
