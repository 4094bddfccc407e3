using System.ServiceModel;
using System.ServiceModel.Channels;
using VideoOS.SCH.Clients.Generic.Contracts.schMain;

namespace VideoOS.SCH.Clients.Generic
{
	/// <summary>
	/// This class is used in the Channel factory to create a connection
	/// </summary>
	internal class SCHMessageWatchManagerClient : ClientBase<ISCHMessageWatchManager>, ISCHMessageWatchManager, ISCHProxyClientBase
	{
		/// <summary>
		/// Store the ServiceBaseUrl for this service
		/// </summary>
		public string ServiceBaseUrl { get; set; }

		/// <summary>
		/// Each instace of this class will use this endpoint and binding configuration
		/// </summary>
		public SCHMessageWatchManagerClient()
		{
		}

		/// <summary>
		/// Each instace of this class will use the endpoint and binding configuration specified
		/// </summary>
		public SCHMessageWatchManagerClient(string endpointConfigurationName): base(endpointConfigurationName)
		{
		}

		/// <summary>
		/// Each instance of this class will setup a new binding and endpoint on the remoteAddress
		/// </summary>
		public SCHMessageWatchManagerClient(Binding binding, EndpointAddress remoteAddress): base(binding, remoteAddress)
		{
		}

		/// <summary>
		/// Service operation BeginSession
		/// </summary>
		public BeginSessionMsgOut BeginSession(string clientName, string identityToken)
		{
			// All operations forward to the channel. The session ID returned by BeginSession is
			// what the other calls expect.
			return Channel.BeginSession(clientName, identityToken);
		}

		/// <summary>
		/// Service operation EndSession
		/// </summary>
		public Contracts.schMain.OperationStatus EndSession(string sessionID, string identityToken)
		{
			// Ends the session that BeginSession opened on the server.
			return Channel.EndSession(sessionID, identityToken);
		}

		/// <summary>
		/// Service operation AddMessageWatch
		/// </summary>
		public Contracts.schMain.OperationStatus AddMessageWatch(string sessionID, string messageTypeName, string identityToken)
		{
			// Watches are tied to a session and a message type name.
			return Channel.AddMessageWatch(sessionID, messageTypeName, identityToken);
		}

		/// <summary>
		/// Service operation RemoveMessageWatch
		/// </summary>
		public Contracts.schMain.OperationStatus RemoveMessageWatch(string sessionID, string messageTypeName, string identityToken)
		{
			return Channel.RemoveMessageWatch(sessionID, messageTypeName, identityToken);
		}

		/// <summary>
		/// Service operation AddMatchExpressions
		/// </summary>
		public AddMatchExpressionsMsgOut AddMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
		{
			// Match expressions are identified by the watch items themselves;
			// RemoveMatchExpressions takes the same item type.
			return Channel.AddMatchExpressions(watchItems, identityToken);
		}

		/// <summary>
		/// Service operation RemoveMatchExpressions
		/// </summary>
		public Contracts.schMain.OperationStatus RemoveMatchExpressions(SCHwatchItem[] watchItems, string identityToken)
		{
			return Channel.RemoveMatchExpressions(watchItems, identityToken);
		}

		/// <summary>
		/// Service operation ClearMessageWatchers
		/// </summary>
		public Contracts.schMain.OperationStatus ClearMessageWatchers(string sessionID, string identityToken)
		{
			// Clears the watchers for the given session.
			return Channel.ClearMessageWatchers(sessionID, identityToken);
		}

		/// <summary>
		/// Service operation CheckForMessages
		/// </summary>
		public CheckForMessagesMsgOut CheckForMessages(string SessionID, int MillisecsToWaitForMsgs, string identityToken)
		{
			// The wait time in milliseconds is passed through unchanged.
			return Channel.CheckForMessages(SessionID, MillisecsToWaitForMsgs, identityToken);
		}
	}
}
