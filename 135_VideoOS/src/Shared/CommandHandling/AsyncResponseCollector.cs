using System;
using System.Collections;
using System.Threading;

namespace VideoOS.Shared.CommandHandling
{
	/// <summary>
	/// Collects responses asynchronously. Useful for sending a batch of asynchronous commands and monitoring completion/timeout of all commands.
	/// </summary>
	public class AsyncResponseCollector
	{
		private Hashtable _pendingCommands = new Hashtable();
		/// <summary>
		/// Starts signalled, so waiting before any command is sent returns true at once.
		/// </summary>
		private ManualResetEvent _allResponsesReceivedEvent = new ManualResetEvent(true);
		private object _internalMembersLock = new object();
		private bool _stopReceiving;
		private ICommandSender _commandSender;
		private IResponseHandler _asyncResponseHandler;

		/// <summary>
		/// Allow client to continue to process responses outside the AsyncResponseCollector.
		/// </summary>
		/// <param name="commandSender">Your Command Sender implementing the ICommandSender interface.</param>
		/// <param name="asyncResponseHandler">Your response handler implementing the IResponseHandler interface. Needs to implement the HandleResponse(Command command, Response response) method</param>
		public AsyncResponseCollector(ICommandSender commandSender, IResponseHandler asyncResponseHandler)
		{
			_commandSender = commandSender;
			_asyncResponseHandler = asyncResponseHandler;
		}
	
		/// <summary>
		/// Gets a Collection of all pending command tokens
		/// </summary>
		public System.Collections.ICollection PendingCommandTokens
		{
			get
			{
				lock (_internalMembersLock)
				{
					// Keys are read from a clone so that callers can enumerate them while
					// responses keep changing the live table.
					return (System.Collections.ICollection)((Hashtable)_pendingCommands.Clone()).Keys;
				}
			}
		}

		/// <summary>
		/// Send a command asynchronously.
		/// </summary>
		/// <param name="sendingInfo">Sending info specifies the command receiver.</param>
		/// <param name="command">The command to send</param>
		/// <remarks>
		/// Returns immediately when the command has been sent.
		/// Property PendingCommandTokens contain a list of command tokens for pending responses.
		/// </remarks>
		/// <example>
		/// Example:
		/// <code>
		/// foreach (IPHardware hardware in _hardwareCache.Values)
		/// {
		///		EvictHardwareCommand evictHardwareCommand = new EvictHardwareCommand(hardware.HardwareDriverPath);
		///		_asyncResponseCollector.SendCommand(hardware.RecorderSendingInfo, evictHardwareCommand);
		/// }
		/// 
		/// // Wait for all responses
		/// _asyncResponseCollector.WaitForResponses(TimeSpan.FromSeconds(30));
		/// </code>
		/// </example>
		public void SendCommand(object sendingInfo, Command command)
		{
			lock (_internalMembersLock)
			{
				// The event is reset and the token registered before sending, so a response that
				// arrives at once on another thread still finds its token.
				_allResponsesReceivedEvent.Reset();
				_pendingCommands[command.Token] = null;
			}
			_commandSender.SendCommand(sendingInfo, command, new ResponseDelegate(this.ReceiveResponse));
		}

		/// <summary>
		/// Called by command sender when receiving a response from the command sender.
		/// </summary>
		/// <param name="command">The command sent to Command sender</param>
		/// <param name="response">The response from the command sender</param>
		/// <remarks>Don't call directly unless you are implementing your own command sender.</remarks>
		public void ReceiveResponse(Command command, Response response)
		{
			lock (_internalMembersLock)
			{
				if (_stopReceiving)
					return;

				// Removal uses the response token, and it only matches the pending entry when the
				// response carries its command's token.
				_pendingCommands.Remove(response.Token);
				if (_pendingCommands.Count == 0)
					_allResponsesReceivedEvent.Set();
			}
			// The user handler runs outside the lock so that a slow or re-entrant handler cannot
			// block other responses.
			_asyncResponseHandler.HandleResponse(command, response);
		}

		/// <summary>
		/// Wait for all pending commands to receive responses.
		/// </summary>
		/// <param name="timeout">The time to wait before timing out.</param>
		/// <returns>True if completed and no timeout occurred.</returns>
		/// <remarks>
		/// Remaining commands will not be cancelled, just ignored. 
		/// To avoid leaking memory, make all responses are received before disposing Command Sender.
		/// </remarks>
		public bool WaitForResponses(TimeSpan timeout)
		{
			bool allReceived = _allResponsesReceivedEvent.WaitOne(timeout, false);

			// Discard remaining responses
			lock (_internalMembersLock)
			{
				// After any wait, timed out or not, the collector ignores all further responses,
				// so an instance serves only one batch.
				_stopReceiving = true;
				foreach (Guid token in _pendingCommands.Keys)
					_commandSender.DiscardResponse(token);
			}
			return allReceived;
		}
	}
}
