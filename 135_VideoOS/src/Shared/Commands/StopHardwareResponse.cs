using System;

namespace VideoOS.Shared.Commands
{
	/// <summary>
	/// Response to the StopHardwareCommand
	/// </summary>
	[Serializable]
	public class StopHardwareResponse : VideoOS.Shared.CommandHandling.Response
	{
		private Guid _hardwareId;
		private CommandHandling.Response _response;

		/// <summary>
		///  Initialize a new instance of StopHardwareResponse
		/// </summary>
		public StopHardwareResponse(Guid hardwareId, CommandHandling.Response response)
		{
			// The inner response is kept as given; it may itself report the command's failure.
			_hardwareId = hardwareId;
			_response = response;
		}
		/// <summary>
		/// Id of Hardware
		/// </summary>
		public Guid HardwareId
		{
			get
			{
				return _hardwareId;
			}
		}
		/// <summary>
		/// The response from the actual command
		/// </summary>
		public VideoOS.Shared.CommandHandling.Response Response
		{
			get
			{
				return _response;
			}
		}
	}
}
