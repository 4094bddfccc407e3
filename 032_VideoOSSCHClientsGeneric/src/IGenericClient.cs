using System;
using System.Collections.Generic;
using System.Security;
using VideoOS.SCH.Base;

namespace VideoOS.SCH.Clients.Generic
{
	/// <summary>
	/// Status of an operation.
	/// </summary>
	public enum OperationStatus
	{
		/// <summary>
		/// Undefined
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// NotStarted
		/// </summary>
		NotStarted = 1,
		/// <summary>
		/// Enqueued
		/// </summary>
		Enqueued = 2,
		/// <summary>
		/// InProcess
		/// </summary>
		InProcess = 3,
		/// <summary>
		/// Completed successfully
		/// </summary>
		Completed = 4,
		/// <summary>
		/// Failed
		/// </summary>
		Failed = 5
	}

	/// <summary>
	/// Internal tag for whether a match expression change adds or removes expressions on the
	/// server.
	/// </summary>
	internal enum ExpressionUpdateType
	{
		Added,
		Removed
	}

	/// <summary>
	/// Message Client check state.
	/// </summary>
	public enum MsgChkStateEnum
	{
		/// <summary>
		/// Stopped
		/// </summary>
		Stopped,
		/// <summary>
		/// Running normal (no Exceptions)
		/// </summary>
		Running,
		/// <summary>
		/// Running with Exceptions (still running and checking for messages)
		/// </summary>
		RunningError
	}

	/// <summary>
	/// Communications security mode for services.
	/// </summary>
	public enum CommSecurityMode
	{
		/// <summary>
		/// Security based on windows authentication and service user groups
		/// </summary>
		Windows = 0,
		/// <summary>
		/// Used Message and Security based on SAML token (can be same as Windows)
		/// </summary>
		WindowsViaTransport,
		/// <summary>
		/// Uses no Transport level but Message security and SAML token (can be same as Windows)
		/// </summary>
		WindowsViaMessage
	}
	/// <summary>
	/// Interface for .Net methods that implements the Message Client interface towards the Service Channel
	/// </summary>
	public interface IGenericClient
	{
		/// <summary>
		/// Base url for 'Service Registry' (Metadata Repository) used by the loadbalancing cache for discovery of services. For example:  'http://MyServer/VideoOS/SrvRegistrationService'
		/// If none set, it will not be used.
		/// </summary>
		string ServiceRegistrationBaseUrl { get; set; }
		/// <summary>
		/// Whether the loadbalancing cache for discovery of services is enabled.
		/// </summary>
		bool ServiceRegistrationEnabled { get; set; }
		/// <summary>
		/// The Windows user Name to be used when this client connects to a server for services.
		/// This property is used on all communication (with Service Registry and Services)
		/// Default is set to the logged on users name.
		/// </summary>
		string ConnectAsUserName { get; set; }
		/// <summary>
		/// The Windows users Name Password to be used when this client connects to a server for services.
		/// This property is used on all communication (with Service Registry and Services)
		/// Default is NULL (no password). If password is null, a SAML token based on the value in 'ConnectAsUserName' will be used instead.
		/// </summary>
		SecureString ConnectAsPassword { get; set; }
		/// <summary>
		/// Base url for Service Channel, the url must start with HTTP or HTTPS and msg router will add service channel name for each service, For example 'http://MyServer/VideoOS/CSwebservice'.
		/// If none set, it is assumed the url for each service is found in the Service Registry
		/// </summary>
		string ServiceChannelBaseUrl { get; set; }
		/// <summary>
		/// Read/write communication timeout for http calls to web services
		/// </summary>
		int TimeoutInSeconds { get; set; }
		/// <summary>
		/// Maximum accepted clock skew in minutes between timestamps (used in mixed transport/message web server security mode).
		/// </summary>
		int MaxClockSkewInMinutes { get; set; }
		/// <summary>
		/// The SessionId assigned by server
		/// </summary>
		Guid SessionID { get; }
		/// <summary>
		/// TextLogger to use for serverside logging of activity.
		/// </summary>
		TextLogger TextLogger { get; }
		/// <summary>
		/// ClientName as given in call to BeginSession
		/// </summary>
		string ClientName { get; set; }
		/// <summary>
		/// Number of milliseconds to wait for messages in the server
		/// </summary>
		int MillisecsToWaitForMsgs { get; set; }

		/// <summary>
		/// Client events.
		/// </summary>
		event EventHandler<ServerErrorEventArgs> ServerError;
		/// <summary>
		/// Raised for failures on the client side, while ServerError covers errors reported by the
		/// service.
		/// </summary>
		event EventHandler<ClientErrorEventArgs> ClientError;
		event EventHandler<MessageReceivedEventArgs> MessageReceived;
		/// <summary>
		/// Raised when MsgChkState moves between Stopped, Running and RunningError.
		/// </summary>
		event EventHandler<MsgChkStateChangedEventArgs> MsgChkStateChanged;

		/// <summary>
		/// List of MessageWatchers specified for this session
		/// </summary>
		MessageWatchList MessageWatchers { get; }

		/// <summary>
		/// The interval with which the client polls the service to check for new events. 
		/// Unit is milliseconds.
		/// </summary>
		int MsgChkRunningInterval { get; set; }
		/// <summary>
		/// The interval with which the client polls the service to check for new events, in case the server returns error exceptions. 
		/// Unit is milliseconds.
		/// </summary>
		int MsgChkRunningErrorInterval { get; set; }
		/// <summary>
		/// Where use the recommended msg check interval as configured in server configuration file.
		/// </summary>
		bool UseRecommendedMsgChkInterval { get; set; }
		/// <summary>
		/// Message Client check state.
		/// </summary>
		MsgChkStateEnum MsgChkState { get; }
		/// <summary>
		/// Relates to the Windows security modes in CommSecurityMode.
		/// </summary>
		bool IsWindows { get; set; }

		/// <summary>
		/// Create ('Subscribe') a Text logger on the server Service Registry service.
		/// Can be used for debugging. 
		/// </summary>
		/// <param name="serverTextLogConfigName">The #name from the server configuration file to use as configuration for the logger. </param>
		/// <param name="serverTextLogFolder">Target folder for logging</param>
		void CreateTextLogger(string serverTextLogConfigName, string serverTextLogFolder);

		/// <summary>
		/// Write to server service registry log
		/// </summary>
		void WriteToTextLog(Exception ex, string additionalInfo, LogType logType);

		/// <summary>
		/// Write to server service registry log
		/// </summary>
		void WriteToTextLog(int errorNumber, string additionalInfo, LogType logType);

		/// <summary>
		/// Start checking for messages    
		/// </summary>
		void StartMessageCheck();

		/// <summary>
		/// Stop checking for messages
		/// </summary>
		void StopMessageCheck();

		/// <summary>
		/// Force using stop (if it hangs)
		/// </summary>
		/// <param name="closePermanently">Permanently close after done</param>
		/// <returns>closed succesfully</returns>
		bool ForceStopMessageCheck(bool closePermanently);

		/// <summary>
		/// Direct on-demand call to Server/Service 'CreateMessages' method;<br></br>
		/// Create/publish messages to the service channel
		/// </summary>
		/// <param name="messages">List of messages</param>
		/// <returns>Number of messages created</returns>
		int CreateMessages(List<Message> messages);

		/// <summary>
		/// Direct on-demand call to Server/Service 'GetConnectedClients' method;<br></br>
		/// Get list of connected clients (including this) by calling service method.
		/// </summary>
		/// <returns>List of Connected Clients (names)</returns>
		List<String> GetConnectedClientNames();

		/// <summary>
		/// Direct on-demand call to Server/Service 'GetAllMatchOperators' method;<br></br>
		/// Get list of all supported MatchOperators
		/// </summary>
		/// <returns>List of all supported MatchOperators</returns>
		List<MatchOperator> GetMatchOperators();
	}
}
