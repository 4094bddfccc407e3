/*
 * Defines the event argument objects that report a restore action's progress, success, failure and
 * abort. Each takes its values in the constructor and exposes them through properties with private
 * setters, so they cannot change after the event is raised. The two success subtypes fix
 * ActionStatus through the base constructor: Validating for ValidateSucceededEventArgs and
 * WaitingForZeroActiveActions for WaitForZeroActiveActionsSucceededEventArgs. A success handler
 * can therefore tell them apart by ActionStatus. No argument is checked, so strings, lists and the
 * exception may be null.
 */
using System.Collections.Generic;

namespace VideoOS.Vms.BackupRestore
{
	/// <summary>
	/// Used to give progress on a specific restore action.
	/// </summary>
	public class RestoreActionProgressEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </summary>
		/// <value>
		/// The <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </value>
		public RestoreConfigActionStatus ActionStatus { get; private set; }

		/// <summary>
		/// Gets the component name owning the action.
		/// </summary>
		public string ComponentName { get; private set; }

		/// <summary>
		/// Gets the progress for the restore or backup action.
		/// </summary>
		public int ActionProgress { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestoreActionProgressEventArgs" /> class.
		/// </summary>
		public RestoreActionProgressEventArgs(RestoreConfigActionStatus status, string componentName, int currentActionProgress)
		{
			// ActionProgress is stored as given with no range enforced, so whatever scale the
			// raiser uses passes through unchanged.
			ActionStatus = status;
			ComponentName = componentName;
			ActionProgress = currentActionProgress;
		}
	}

	/// <summary>
	/// RestoreActionSucceededEventArgs class for event RestoreActionSucceeded.
	/// </summary>
	public class RestoreActionSucceededEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </summary>
		/// <value>
		/// The <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </value>
		public RestoreConfigActionStatus ActionStatus { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestoreActionSucceededEventArgs" /> class.
		/// </summary>
		public RestoreActionSucceededEventArgs(RestoreConfigActionStatus status)
		{
			// The status is the only data here. Subclasses add their own payload and pass a fixed
			// status to this constructor.
			ActionStatus = status;
		}
	}

	/// <summary>
	/// ValidateSucceededEventArgs class for event ValidateSucceeded.
	/// </summary>
	public class ValidateSucceededEventArgs : RestoreActionSucceededEventArgs
	{
		/// <summary>
		/// Gets the list of service users available on the machine that can be used for backup/restore actions.
		/// </summary>
		public IList<string> ServiceUsers { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ValidateSucceededEventArgs" /> class.
		/// </summary>
		public ValidateSucceededEventArgs(IList<string> serviceUsers)
			: base(RestoreConfigActionStatus.Validating)
		{
			// The list is kept by reference, not copied, so later changes to it by the raiser are
			// visible to handlers.
			ServiceUsers = serviceUsers;
		}
	}

	/// <summary>
	/// WaitForZeroActiveActionsSucceededEventArgs class for event WaitForZeroActiveActionsSucceeded.
	/// </summary>
	public class WaitForZeroActiveActionsSucceededEventArgs : RestoreActionSucceededEventArgs
	{
		/// <summary>
		/// Gets the number of backup or restore actions active at the time of ending the wait.
		/// 0 if all actions are ended.
		/// 1 if, for commodity reasons, it is the same service that backs up and restores configuration.
		/// </summary>
		public int NumberOfActiveActions { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the timeout waiting for zero active actions expired.
		/// When true we are running risk of locking at restore because we is violating the backup and restore mutex.
		/// </summary>
		public bool TimeoutElapsed { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="WaitForZeroActiveActionsSucceededEventArgs" /> class.
		/// </summary>
		public WaitForZeroActiveActionsSucceededEventArgs(int numberOfActiveActions, bool timeoutElapsed)
			: base(RestoreConfigActionStatus.WaitingForZeroActiveActions)
		{
			// Both values are stored as reported. No relation between the count and the timeout
			// flag is checked here.
			NumberOfActiveActions = numberOfActiveActions;
			TimeoutElapsed = timeoutElapsed;
		}
	}

	/// <summary>
	/// RestoreActionFailedEventArgs class for event RestoreActionFailed.
	/// </summary>
	public class RestoreActionFailedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </summary>
		/// <value>
		/// The <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </value>
		public RestoreConfigActionStatus ActionStatus { get; private set; }

		/// <summary>
		/// Gets the error code of the error.
		/// </summary>
		public RestoreConfigError ErrorCode { get; private set; }

		/// <summary>
		/// Gets an english error description.
		/// </summary>
		public string EnglishErrorDescription { get; private set; }

		/// <summary>
		/// Gets the list of error parameters that could not be resolved to markers in a language independent way.
		/// </summary>
		public IList<string> ErrorParameters { get; private set; }

		/// <summary>
		/// Gets the exception object in case the event terminated with an exception.
		/// </summary>
		public System.Exception ActionException { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestoreActionFailedEventArgs" /> class.
		/// </summary>
		public RestoreActionFailedEventArgs(RestoreConfigActionStatus status, RestoreConfigError errorCode, string englishErrorDescription, IList<string> errorParameters, System.Exception actionException)
		{
			// ErrorParameters and ActionException are stored by reference as given. Either may be
			// null, for example when a failure has no exception behind it.
			ActionStatus = status;
			ErrorCode = errorCode;
			EnglishErrorDescription = englishErrorDescription;
			ErrorParameters = errorParameters;
			ActionException = actionException;
		}
	}

	/// <summary>
	/// RestoreActionAbortedEventArgs class for event RestoreActionAborted.
	/// </summary>
	public class RestoreActionAbortedEventArgs : System.EventArgs
	{
		/// <summary>
		/// Gets the <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </summary>
		/// <value>
		/// The <see cref="RestoreConfigActionStatus"/> for the restore action.
		/// </value>
		public RestoreConfigActionStatus ActionStatus { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RestoreActionAbortedEventArgs" /> class.
		/// </summary>
		public RestoreActionAbortedEventArgs(RestoreConfigActionStatus status)
		{
			// An abort carries only the status value and no error details.
			ActionStatus = status;
		}
	}
}
