using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.Communication
{
	/// <summary>
	/// Collector for responses from commands sent using the <see cref="IServerCommandResponse"/> source.
	/// </summary>
	public class ResponseCollector : IDisposable
    {
		/// <summary>
		/// Set once in the constructor and never null; the same instance is used again in Dispose
		/// so the weak handler can be removed.
		/// </summary>
		private readonly IServerCommandResponse serverCommandResponse;
		/// <summary>
		/// Keyed by command token; a response is queued only when its token is here, and nothing
		/// removes an entry, so each token can be sent only once.
		/// </summary>
		private readonly Dictionary<Guid, CommandBase> pendingCommands = new Dictionary<Guid, CommandBase>();
		private readonly Queue<ResponseBase> responseQueue = new Queue<ResponseBase>();

		/// <summary>
		/// Create instance of <see cref="ResponseCollector"/>.
		/// </summary>
		/// <param name="serverCommandResponse">The <see cref="IServerCommandResponse"/> source.</param>
		public ResponseCollector(IServerCommandResponse serverCommandResponse)
		{
			if (serverCommandResponse == null)
				throw new ArgumentNullException("serverCommandResponse");

			this.serverCommandResponse = serverCommandResponse;
			// The weak event manager lets the source keep no strong reference to this collector,
			// so an undisposed collector can still be collected.
			ResponseReceivedWeakEventManager.AddHandler(this.serverCommandResponse, serverCommandResponse_ResponseReceived);
		}

		/// <summary>
		/// Send the <paramref name="command"/> to the <see cref="IServerCommandResponse"/> source.
		/// </summary>
		/// <param name="command">Command to send.</param>
		public void SendCommand(CommandBase command)
		{
			if (command == null)
				throw new ArgumentNullException("command");

			// Sending and registering under the same lock keeps the response handler from checking
			// the token between the two steps and dropping a fast reply.
			lock (pendingCommands)
			{
				serverCommandResponse.SendCommand(command);
				// Dictionary.Add throws on a duplicate token, but only after the command has
				// already been sent.
				pendingCommands.Add(command.Token, command);
			}
		}

		/// <summary>
		/// Wait for next response from sent commands.
		/// </summary>
		/// <param name="timeout">Timeout time-span.</param>
		/// <returns>Returns null for time-out and otherwise first pending response.</returns>
		public ResponseBase GetNextResponse(TimeSpan timeout)
		{
			lock (responseQueue)
			{
				// A response that arrived before the call is returned at once without waiting.
				if (responseQueue.Count > 0)
					return responseQueue.Dequeue();

				// Wait releases the lock while blocked; it returns true on a pulse, either from a
				// queued response or from InterruptResponse.
				if (System.Threading.Monitor.Wait(responseQueue, timeout))
				{
					// A pulse from InterruptResponse leaves the queue empty, so the count is
					// checked again and the call ends with null as for a time-out.
					if (responseQueue.Count > 0)
						return responseQueue.Dequeue();
				}
                
				return null;
			}
		}

		/// <summary>
		/// Interrupt the ongoing wait for response.
		/// </summary>
		public void InterruptResponse()
		{
			// Pulse must be called while holding the monitor, and it wakes only one waiting
			// caller.
			lock (responseQueue)
			{
				System.Threading.Monitor.Pulse(responseQueue);
			}
		}

		void serverCommandResponse_ResponseReceived(object sender, ResponseReceivedEventArgs e)
		{
			lock (pendingCommands)
			{
				// Responses to commands not sent through this collector are ignored.
				if (!pendingCommands.ContainsKey(e.Response.Token))
					return;

				// Locks are always taken pendingCommands first, then responseQueue;
				// GetNextResponse takes only the second, so no lock-order deadlock arises.
				lock (responseQueue)
				{
					responseQueue.Enqueue(e.Response);
					System.Threading.Monitor.Pulse(responseQueue);
				}
			}
        }

		#region IDisposable support

		private bool disposed;

		/// <summary>
		/// Dispose the class.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose the class.
		/// </summary>
		/// <param name="disposing"></param>
		private void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Removes only the handler; pending commands and queued responses stay as they
					// are.
					ResponseReceivedWeakEventManager.RemoveHandler(serverCommandResponse, serverCommandResponse_ResponseReceived);
				}
				disposed = true;
			}
        }

		#endregion IDisposable Support
	}
}
