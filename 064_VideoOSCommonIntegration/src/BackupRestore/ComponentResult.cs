/*
 * Carries the outcome of a component operation such as a backup, restore or connection test: a
 * success flag and, on failure, an English message, the parameters that message takes and an
 * optional exception. The class is abstract with a protected constructor, so results are only
 * created through derived types, which supply all four values at once.
 */
using System;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// This class represent the result of invoking IComponent.Backup() or IComponent.Restore()
	/// It could also represent the result for e.g. test connection to SQL server
	/// </summary>
	public abstract class ComponentResult
	{
		/// <summary>
		/// Indicates if the invoked functionality succeeded or not, e.g. if a backup operation succeeded or not
		/// </summary>
		public bool Success { get; set; }

		/// <summary>
		/// In case <see cref="Success"/> is false then <see cref="EnglishErrorDescription"/> should contain 
		/// a description in English of the error that occurred.
		/// </summary>
		public string EnglishErrorDescription { get; set; }

		/// <summary>
		/// In case <see cref="Success"/> is false then <see cref="ErrorParameters"/> should contain 
		/// the parameters that the English error description can take
		/// </summary>
		public string[] ErrorParameters { get; private set; }

		/// <summary>
		/// In case <see cref="Success"/> is false then <see cref="Exception"/> can contain 
		/// an exception that describes the error
		/// </summary>
		public Exception Exception { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="success">Indicates if the invoked functionality succeeded or not, e.g. if a backup operation succeeded or not</param>
		/// <param name="englishErrorDescription">Error description in English</param>
		/// <param name="errorParameters">Parameters associated with error description e.g. SQL server name, invalid database or host name</param>
		/// <param name="exception">Exception that describes the error</param>
		protected ComponentResult(bool success, string englishErrorDescription, string[] errorParameters, Exception exception)
		{
			// Only the constructor can set ErrorParameters, since its setter is private; the other
			// three properties stay writable, so a caller can still change the flag, message or
			// exception after construction.
			Success = success;
			EnglishErrorDescription = englishErrorDescription;
			// No argument is checked, so null is stored as given for the message, the parameters
			// and the exception alike.
			ErrorParameters = errorParameters;
			Exception = exception;
		}
	}
}
