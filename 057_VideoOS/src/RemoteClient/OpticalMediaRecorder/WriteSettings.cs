using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	/// <summary>
	/// What <see cref="Recorder.Write"/> burns: the source folder (less the excluded paths, relative
	/// to it or absolute) and how the disc is written.
	/// </summary>
	public class WriteSettings
	{
		public string SourceFolderPath { get; set; }

		public bool IncludeBaseDirectory { get; set; }

		public List<string> ExcludePaths { get; } = new List<string>();

		public string VolumeName { get; set; }

		public VerificationLevel Verification { get; set; }

		public bool RequireBlankMedia { get; set; }

		public bool CloseMedia { get; set; }

		public bool EjectAfterCompletion { get; set; }

		/// <summary>Builds the image but writes nothing to the disc.</summary>
		public bool PrepareOnly { get; set; }
	}

	public enum VerificationLevel
	{
		None,
		Quick,
		Full,
		// The value the client's (240) export sets
		ReadVerification
	}

	public enum WriteResult
	{
		Completed,
		Canceled,
		RecorderIsBusy,
		RecorderIsBecomingReady,
		NoMediaInRecorder,
		InvalidMedia,
		MediaIsNotBlank,
		InsufficientSpaceOnMedia,
		InvalidVolumeName,
		InvalidSourcePath,
		UnhandledError,
		// Values the client's (240) export reads: the disc is large enough, the image was only
		// prepared, the written data left room on the disc, the data was written without its folders
		MediaSizeOk,
		MediaPreparedButWritingIsSkipped,
		DataIsSmallerThanMedia,
		DataIsSavedWithoutDirectoryStructure
	}

	public enum WriteAction
	{
		Unknown,
		ValidatingMedia,
		FormattingMedia,
		InitializingHardware,
		CalibratingPower,
		WritingData,
		Finalizing,
		Completed,
		Verifying,
		Canceling
	}

	public class WriteProgressChangedEventArgs : EventArgs
	{
		public WriteProgressChangedEventArgs(double progress, WriteAction action)
		{
			Progress = progress;
			Action = action;
		}

		/// <summary>The share of the sectors written, from 0 to 1.</summary>
		public double Progress { get; }

		public WriteAction Action { get; }
	}

	/// <summary>A step of a write failed; carries the result that Write returns.</summary>
	public class WriteException : Exception
	{
		public WriteException(string message, WriteResult result)
			: this(message, null, result)
		{
		}

		public WriteException(string message, Exception innerException, WriteResult result)
			: base(message, innerException)
		{
			Result = result;
		}

		public WriteResult Result { get; }
	}
}
