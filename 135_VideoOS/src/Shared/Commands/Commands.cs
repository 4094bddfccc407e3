using System;
using VideoOS.Shared;
using VideoOS.Shared.Log;
using VideoOS.Shared.Notification;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Rule;
using VideoOS.Shared.Security;

namespace VideoOS.Shared.Commands
{
	#region Operation Performed Command/Response

	/// <summary>
	/// Explicit values are kept because the numbers cross process boundaries; do not renumber.
	/// </summary>
	public enum DatabaseOperation
	{
		Undefined = 0,
		CreateStorage = 1,
		CreateArchive = 2,
		RemoveStorage = 3,
		RemoveArchive = 4,
		VerifyPath = 5,
		EmptyTable = 6,
		DeleteTable = 7,
		DiskUsageInformationTable = 8,
		DiskUsageInformationArchiveTable = 9,
		DiskUsageInformationDatabase = 10,
		DiskUsageInformationArchive = 11,
		ArchiveInformationTable = 12
	}

	#endregion

	#region HardwareDatabaseScan Command/Response

	/// <summary>
	/// Serializable because scan requests travel between server and recorder.
	/// </summary>
	[Serializable]
	public enum HardwareScanOperation
	{
		BeginScan = 0, // Request a scan
		CancelScan = 1, // Request cancelling of scan
	}

	#endregion

	#region RecorderStatus Enumeration

	[Serializable]
	public enum RecorderStatus
	{
		/// <summary>
		/// Zero is the default value of a new field, so it must stay meaningless.
		/// </summary>
		NoStatus = 0,       // This field has no meaning currently

		Starting = 1,	    // The recorder is starting its initialization
		RepairingDatabase = 2,  // The Recorder is repairing database
		DiskFull = 3,	    // Disk is full, and it affects the ability to work
	}

	#endregion
	
	#region Recorder Connection States

	[Serializable]
	public enum RecorderConnectionStatus
	{
		NotConnected,
		Connected,
		ConnectionBroken
	}

	/// <summary>
	/// Moves from NotAttached through AttachedPending to Attached.
	/// </summary>
	[Serializable]
	public enum RecorderAttachStatus
	{
		// Default status for recorder.
		NotAttached,

		// Pending status when recorder command server is about to try to attach the recorder.
		AttachedPending,

		//Recorder is attach and online.
		Attached
	}
	#endregion

}
