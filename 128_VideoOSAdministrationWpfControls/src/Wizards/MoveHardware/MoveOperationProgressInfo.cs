/*
 * Snapshot of a move operation's progress: the flags already completed, the flags currently
 * running, and an optional numeric value. ProgressValue is stored as passed. MinProgressValue and
 * MaxProgressValue describe a 0 to 100 scale, but nothing here applies them.
 */
namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class MoveOperationProgressInfo
	{
		public const double MinProgressValue = 0;
		public const double MaxProgressValue = 100;

		private readonly MoveOperations	m_completedOperations;
		private readonly MoveOperations	m_currentOperation;
		private readonly double?		m_progressValue;
		private readonly MoveOperation	m_operation;

		public MoveOperationProgressInfo(MoveOperation operation, MoveOperations completedOperations, MoveOperations currentOperations, double? progressValue)
		{
			// Only the operation is required; the flag sets may be None and the progress may be
			// null.
			if (operation == null)
			{
				throw new System.ArgumentNullException("operation");
			}

			m_operation				= operation;
			m_progressValue			= progressValue;
			m_completedOperations	= completedOperations;
			m_currentOperation		= currentOperations;
		}

		public MoveOperation Operation
		{
			get { return m_operation; }
		}

		public double? ProgressValue
		{
			get { return m_progressValue; }
		}

		public MoveOperations CurrentOperation
		{
			get { return m_currentOperation; }
		}

		public MoveOperations CompletedOperations
		{
			get { return m_completedOperations; }
		}
	}
}
