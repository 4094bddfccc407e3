/*
 * Carries a ConfigurationManagerDataTransferObject in a serializable command and wraps the generic
 * reply in a typed response. The DTO is given to the constructor and can be replaced later through
 * the settable property. ResponseMapper keeps the received Response inside
 * UpdateConfigurationManagerResponse, which returns it unchanged and adds no data of its own.
 */
using System;

using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Commands
{
	/// <summary>
	/// Command for updating the entire ConfigurationManager collection on the server.
	/// </summary>
	[Serializable]
	public class UpdateConfigurationManagerCommand : Command
	{
		private ConfigurationManagerDataTransferObject _configurationManagerDto;

		/// <summary>
		/// Constructor.
		/// </summary>
		public UpdateConfigurationManagerCommand (ConfigurationManagerDataTransferObject configurationManagerDto)
		{
			_configurationManagerDto = configurationManagerDto;
		}

		/// <summary>
		/// The ConfigurationManagerDataTransferObject.
		/// </summary>
		public ConfigurationManagerDataTransferObject ConfigurationManagerDto
		{
			get {return _configurationManagerDto;}
			// Replacing the DTO after construction changes what the command carries; nothing here
			// checks for null.
			set {_configurationManagerDto = value;}
		}

		#region Overrides of Command

		/// <summary>
		/// ResponseMapper is used to translate the response of a command.
		/// </summary>
		/// <param name="response">The response to translate.</param>
		/// <returns>The translated response.</returns>
		public override Response ResponseMapper(Response response)
		{
			// Every call creates a new wrapper around the given response, so mapping the same
			// response twice yields two distinct wrapper objects.
			return new UpdateConfigurationManagerResponse(response);
		}

		#endregion
	}

	/// <summary>
	/// Response to UpdateConfigurationManagerCommand.
	/// </summary>
	[Serializable]	
	public class UpdateConfigurationManagerResponse : Response
	{
		private Response _response;

		/// <summary>
		/// Construct the response from a Response.
		/// </summary>
		public UpdateConfigurationManagerResponse (Response response)
		{
			_response = response;
		}

		/// <summary>
		/// The response result.
		/// </summary>
		public Response Response
		{
			get {return _response;}
		}
	}
}
