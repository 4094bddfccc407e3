using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using IMAPI2.Interop;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.OpticalMediaRecorder
{
	/// <summary>
	/// Finds the optical recorders of the machine through IMAPI2's disc master, for the export.
	/// </summary>
	public class RecorderManager
	{
		private readonly ILogger _logger;
		private readonly List<Recorder> _detectedRecorders = new List<Recorder>();

		public RecorderManager(ILogger logger)
		{
			_logger = logger;
		}

		/// <summary>IMAPI2 is installed: its disc master can be created.</summary>
		public bool IsPrerequisitesSatisfied
		{
			get
			{
				try
				{
					return new MsftDiscMaster2Class() != null;
				}
				catch (COMException cex)
				{
					_logger?.LogError(cex, "OpticalMediaRecorder: IMAPI2 is not available: {ExceptionMessage}", cex.Message);
					return false;
				}
			}
		}

		public ReadOnlyCollection<Recorder> DetectedRecorders => _detectedRecorders.AsReadOnly();

		/// <summary>Replaces the detected recorders with the ones the disc master lists now.</summary>
		public void DetectRecorders()
		{
			_detectedRecorders.Clear();
			try
			{
				MsftDiscMaster2 discMaster = new MsftDiscMaster2Class();
				foreach (string recorderId in discMaster)
				{
					_detectedRecorders.Add(new Recorder(recorderId, _logger));
				}
			}
			catch (COMException cex)
			{
				_logger?.LogError(cex, "OpticalMediaRecorder: Could not list the recorders: {ExceptionMessage}", cex.Message);
			}
		}

		/// <summary>The detected recorder on the drive letter, or null.</summary>
		public Recorder FindRecorderByDriveLetter(string driveLetter)
		{
			return _detectedRecorders.FirstOrDefault(r => r.Identifier != null &&
				string.Equals(r.Identifier.DriveLetter, driveLetter, StringComparison.OrdinalIgnoreCase));
		}
	}
}
