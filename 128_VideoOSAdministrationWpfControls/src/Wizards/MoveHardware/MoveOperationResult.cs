/*
 * Outcome of running a MoveOperation: the flags that succeeded, an error description, and a
 * Warnings list that callers fill after construction. Success is derived from the flags, not
 * stored. The two factories build the common cases: all requested flags succeeded with empty error
 * text, or none succeeded with the given message.
 */
using System.Collections.ObjectModel;

namespace VideoOS.Administration.WpfControls.Wizards.MoveHardware
{
	public class MoveOperationResult
	{
		private readonly string			m_errorDescription;
		private readonly MoveOperations m_succeededOperations;
		private readonly MoveOperation	m_operation;

		public Collection<string> Warnings { get; private set; }

		public MoveOperationResult(MoveOperation operation, MoveOperations succeededOperations, string failureDetails)
		{
			if (operation == null)
			{
				throw new System.ArgumentNullException("operation");
			}

			m_operation				= operation;
			m_succeededOperations	= succeededOperations;
			m_errorDescription		= failureDetails;
			// Warnings starts empty and is never null after construction.
			Warnings = new Collection<string>();
		}

		public MoveOperation Operation
		{
			get { return m_operation; }
		}

		public MoveOperations SucceededOperations
		{
			get { return m_succeededOperations; }
		}

		public bool Success 
		{
			// True only when every requested bit is also in the succeeded mask; extra succeeded
			// bits are ignored. Example: requested MoveHardware, succeeded None gives false.
			get { return (m_succeededOperations & m_operation.Operations) == m_operation.Operations; }
		}

		public string ErrorDescription
		{
			get { return m_errorDescription; }
		}

		public static MoveOperationResult SuccessResult(MoveOperation operation)
		{
			if (operation == null)
			{
				throw new System.ArgumentNullException("operation");
			}

			// Passing the operation's own flags as the succeeded set makes Success true.
			return new MoveOperationResult(operation, operation.Operations, string.Empty);
		}

		public static MoveOperationResult ErrorResult(MoveOperation operation, string errorMessage)
		{
			if (operation == null)
			{
				throw new System.ArgumentNullException("operation");
			}

			return new MoveOperationResult(operation, MoveOperations.None, errorMessage);
		}
	}
}
