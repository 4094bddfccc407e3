/*
 * Pairs a serializable command that carries no data with its typed response. ResponseMapper takes
 * whatever generic Response arrives for the command and wraps it in a RecorderAttachResponse. That
 * wrapper keeps the original and hands it back unchanged through its Response property.
 */
using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
	/// <summary>
	/// Command signaling that a recorder has attached to an event server.
	/// </summary>
	[Serializable]
	public class RecorderAttachCommand : Command
	{
		/// <summary>
		/// ResponseMapper is used to translate the response of a command.
		/// </summary>
		/// <param name="response">The response to translate.</param>
		/// <returns>The translated response.</returns>
		public override Response ResponseMapper(Response response)
		{
			// Each call builds a new wrapper; a null response is stored as is and comes back as
			// null.
			return new RecorderAttachResponse(response);
		}
	}

	/// <summary>
	/// Response to the RecorderAttachCommand.
	/// </summary>
	[Serializable]
	public class RecorderAttachResponse : Response
	{
		private Response _response;

		/// <summary>
		/// Construct the response from a Response.
		/// </summary>
		/// <param name="response"></param>
		public RecorderAttachResponse(Response response)
		{
			_response = response;
		}

		/// <summary>
		/// The response result.
		/// </summary>
		public Response Response
		{
			get { return _response; }
		}
	}
}
