using System;

namespace VideoOS.RemoteClient.Data.PTZ
{
	/// <summary>
	/// Patrolling profile is a collection of steps that compose patrolling logic.
	/// Each camera may have a number of profiles (not just a single one).
	/// </summary>
	public interface IPatrollingProfile
	{
		/// <summary>
		/// Profile Id - specified by user during profile configuration creation
		/// </summary>
		Guid Id { get; set; }
		/// <summary>
		/// Profile name - specified by user during profile configuration creation
		/// </summary>
		String Name { get; set; }
		/// <summary>
		/// ID of the video source (camera, device, etc.) for which the profile was created
		/// </summary>
		Guid DeviceId { get; set; }
		/// <summary>
		/// PatrollingStep array holds all the PatrollingSteps defined by the user.
		/// <para>This information can be used to properly visualize overall patrolling flow.</para>
		/// </summary>
		IPatrollingStep[] PatrollingSteps { get; set; }
		/// <summary>
		/// Preset ID of patrolling finally selected position.
		/// </summary>
		String EndPositionPresetId { get; set; }
	}
}
