using System;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration;

namespace VideoOS.Shared.Commands
{
	/// <summary>
	/// UpdateRecorderStatusCommand is a generic command to update a recorder status
	/// 
	/// Command: UpdateRecorderStatus
	/// Parameters: An instance of RecorderStatus
	/// </summary>
	[Serializable]
	public class UpdateRecorderStatusCommand : Command
	{
		/// <summary>
		/// Both values are fixed at construction. Because of [Serializable], RecorderStatus must
		/// also be serializable for this command to serialize.
		/// </summary>
		private Guid _recorderId;
		private RecorderStatus _recorderStatus;

		/// <summary>
		/// The ID of the recorder.
		/// </summary>
		public Guid RecorderId
		{
			get { return _recorderId; }
		}

		/// <summary>
		/// The status of the recorder. 
		/// </summary>
		public RecorderStatus Status
		{
			get { return _recorderStatus; }
		}

		/// <summary>
		/// Create the command
		/// </summary>
		/// <param name="recorderId">The ID of the recorder</param>
		/// <param name="recorderStatus">The status of the recorder</param>
		public UpdateRecorderStatusCommand(Guid recorderId, RecorderStatus recorderStatus)
		{
			_recorderId = recorderId;
			_recorderStatus = recorderStatus;
		}
	}
}
