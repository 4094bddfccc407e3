using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
	/// <summary>
	/// Base class for command handlers.
	/// </summary>
	internal abstract class CommandHandlerBase : ICommandHandler
	{
		/// <summary>
		/// Execute command.
		/// </summary>
		/// <param name="command">Command to execute.</param>
		/// <param name="state">State object.</param>
		/// <param name="responseSink"></param>
		public abstract void Execute(CommandBase command, object state, IResponseSink responseSink);

		/// <summary>
		/// Recorder commands are all stateless, thus this method merely returns
		/// the current instance.
		/// </summary>
		/// <returns>The current instance.</returns>
		public virtual ICommandHandler Clone()
		{
			return this;
		}

		#region Protected

		/// <summary>
		/// Wait for a response that has already been collected.
		/// </summary>
		/// <param name="responseCollector">Collector that is already collecting response.</param>
		/// <param name="responseSink">Sink for responses.</param>
		/// <param name="timeout">Timeout.</param>
		protected static void WaitForResponse(AsyncResponseSink responseCollector, IResponseSink responseSink, TimeSpan timeout)
		{
			// The collector's result is mapped to a response. Abort adds nothing to the sink, and
			// an unknown result adds nothing either.
			switch (responseCollector.WaitForResponses(timeout, true))
			{
				default:
					return;		// shouldn't happen!
				case WaitResult.WaitTimeout:
					responseSink.AddResponse(new TimeoutResponse());
					return;
				case WaitResult.Shutdown:
					break;
				case WaitResult.WaitOk:
					responseSink.AddResponse(new SuccessResponse());
					break;
			}
		}
		#endregion

		/// <summary>
		/// Small utility class for passing responses from an asynch outer process
		/// into a command handler.
		/// </summary>
		protected class LocalResponseHandler : IResponseHandler
		{
			private IResponseSink ResponseSink { get; set; }

			/// <summary>
			/// Initializes a new instance of a <see cref="LocalResponseHandler"/>.
			/// </summary>
			/// <param name="responseSink">Response sink.</param>
			public LocalResponseHandler(IResponseSink responseSink)
			{
				ResponseSink = responseSink;
			}

			/// <summary>
			/// Handle response.
			/// </summary>
			/// <param name="command">Command.</param>
			/// <param name="response">Response.</param>
			public void HandleResponse(CommandBase command, ResponseBase response)
			{
				ResponseSink.AddResponse(response);
			}
		}
	}
}
