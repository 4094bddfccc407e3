using System;
using VideoOS.RemoteClient.Data.PTZ;

namespace VideoOS.RemoteClient.Data.PTZ
{
	/// <summary>
	/// One step of a patrol; the constructor takes every value, so there is no parameterless form
	/// for serializers that need one.
	/// </summary>
	public class PatrollingStep : IPatrollingStep
	{
		public PatrollingStep(int position, int waitTime, int expectedTransitionTimeToPreset, string patrollingPresetId, double speed, Guid deviceId)
		{
			Position = position;
			WaitTime = waitTime;
			ExpectedTransitionTimeToPreset = expectedTransitionTimeToPreset;
			PatrollingPresetId = patrollingPresetId;
			Speed = speed;
			DeviceId = deviceId;
		}

		public int Position { get; set; } // called "Number" in the server configuration
		/// <summary>
		/// Whole seconds only; fractional dwell times cannot be held.
		/// </summary>
		public int WaitTime { get; set; } // called "Dwell time" in the server configuration, in seconds
		public int ExpectedTransitionTimeToPreset { get; set; } // TransitionTime
		/// <summary>
		/// A percentage of the camera's travel speed, as named in the server configuration.
		/// </summary>
		public double Speed { get; set; } // TransitionSpeedPercentage
		public string PatrollingPresetId { get; set; } // cameraPreset.PresetRef
		public Guid DeviceId { get; set; }
	}
}
