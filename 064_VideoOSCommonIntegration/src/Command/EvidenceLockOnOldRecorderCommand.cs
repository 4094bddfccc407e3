using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command class for checking if a specific edge recording is currently locked or another lock can be applied.
	/// </summary>
	public class EvidenceLockOnOldRecorderCommand : CommonCommandBase
	{
		/// <summary>
		/// The version of the server that should be contacted/asked for evidence lock.
		/// </summary>
		public Version ServerVersion { get; set; }

		/// <summary>
		/// Evidence lock operation to be performed.
		/// </summary>
		public EvidenceLockOperation Operation { get; set; }

		/// <summary>
		/// (OperationType.Create and Operation.Remove)
		/// Marked data ID for whichever lock is to be removed/updated.
		/// </summary>
		public Guid IDMarkedData { get; set; }

		/// <summary>
		/// (optional)
		/// Device ID where the recordings was done.
		/// </summary>
		public Guid IDDevice { get; set; }

		/// <summary>
		/// Edge ID where the recordings was done.
		/// </summary>
		public Guid IDEdgeTrack { get; set; }

		/// <summary>
		/// Start time of evidence lock.
		/// </summary>
		public DateTime StartTime { get; set; }

		/// <summary>
		/// End time of evidence lock. Can be in future if permitted.
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// Whether both database archive storages are to be checked for evidence lock. Should be set to 1 incase <see cref="IDDevice"/> is set to valid value, 0 otherwise.
		/// </summary>
		public bool UseDeviceTrack { get; set; }

		/// <summary>
		/// Whether tracks for edge storages are to be checked for evidence lock
		/// </summary>
		public bool UseEdgeTrack { get; set; }

		/// <summary>
		/// Same null check and double dispatch as the other commands.
		/// </summary>
		public override void Accept(ICommandVisitor visitor)
		{
			if (visitor == null)
			{
				throw new ArgumentNullException(nameof(visitor));
			}

			visitor.Visit(this);
		}

		public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
		{
	        if (visitor == null)
	        {
		        throw new ArgumentNullException(nameof(visitor));
	        }

	        await visitor.Visit(this);
        }
    }
}
