/*
 * Immutable description of one hardware task: the hardware id, the MoveOperations flags to run,
 * and the destination recorder and storage ids. The constructor is private, so instances come only
 * from CreateMoveHardwareTask. That factory sets just the MoveHardware flag.
 */
using System;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class MoveOperation
	{
		private readonly MoveOperations	m_operations;
		private readonly Guid			m_hardwareDestinationStorageId;
		private readonly Guid			m_hardwareDestinationRecorderId;
		private readonly Guid			m_hardwareId;

		
		private MoveOperation(Guid hardwareId, MoveOperations operations, Guid moveHardwareDestinationRecorderId, Guid moveHardwareDestinationStorageId)
		{
			m_hardwareId					= hardwareId;
			m_operations					= operations;
			m_hardwareDestinationRecorderId	= moveHardwareDestinationRecorderId;
			m_hardwareDestinationStorageId	= moveHardwareDestinationStorageId;
		}

		public Guid HardwareId
		{
			get { return m_hardwareId; }
		}

		public MoveOperations Operations
		{
			get { return m_operations; }
		}

		public bool IsMoveHardwareTask
		{
			get
			{
				// A flag test: true whenever the MoveHardware bit is set, whatever other bits are
				// also present.
				return (m_operations & MoveOperations.MoveHardware) == MoveOperations.MoveHardware;
			}
		}

		public Guid HardwareDestinationRecorderId
		{
			get { return m_hardwareDestinationRecorderId; }
		}

		public Guid HardwareDestinationStorageId
		{
			get { return m_hardwareDestinationStorageId; }
		}

		/// <summary>
		/// The ids are stored as given; Guid.Empty is not rejected.
		/// </summary>
		public static MoveOperation CreateMoveHardwareTask(Guid hardwareId, Guid destinationRecorderId, Guid destinationStorageId)
		{
			return new MoveOperation(hardwareId, MoveOperations.MoveHardware, destinationRecorderId, destinationStorageId);
		}
	}
}
