/*
 * Describes one kind of event log entry: its ID, level, type, description text and the number of
 * extra parameters its entries carry. The ID, description and parameter count are set only by the
 * constructor, while level and type can be changed afterwards.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Shared.Log
{
    using ILogEntryDefinition = VideoOS.Common.Integration.ILogEntryDefinition;

	/// <summary>
	/// List the definition of an Event Log Entry.
	/// </summary>
	public class LogEntryDefinition : ILogEntryDefinition
	{
		/// <summary>
		/// Has no setter, so the ID that identifies this definition stays the same for the object's
		/// lifetime.
		/// </summary>
		private int					_logId;
		private LogLevel			_logLevel;
		private LogType				_logEntryType;
		private string				_description;
		/// <summary>
		/// Holds only a count; nothing here records the parameters' names or types.
		/// </summary>
		private int					_numberOfParameters;

		/// <summary>
		/// Get the ID of this type of Event Log Entry.
		/// </summary>
		public int					LogId					{ get { return _logId; } }
		/// <summary>
		/// Get or set the Log Level.
		/// </summary>
		public LogLevel				LogLevel				{ get { return _logLevel; } set { _logLevel = value; } }
		/// <summary>
		/// Get or set the Log Entry Type.
		/// </summary>
		public LogType				LogEntryType			{ get { return _logEntryType; } set { _logEntryType = value; } }
		/// <summary>
		/// Get the Descriptive Text.
		/// </summary>
		public string				Description				{ get { return _description; } }
		/// <summary>
		/// Get the number of additional data parameters for this Log Entry.
		/// </summary>
		public int					NumberOfParameters		{ get { return _numberOfParameters; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="logId">Unique ID of this Event Log code.</param>
		/// <param name="logLevel"><see cref="LogLevel">LogLevel</see> of this entry.</param>
		/// <param name="logEntryType"><see cref="LogType">LogType</see> of this entry.</param>
		/// <param name="description">Descriptive text.</param>
		/// <param name="numberOfParameters">Number of additional data parameters defined.</param>
		public LogEntryDefinition(int logId, LogLevel logLevel, LogType logEntryType, string description, int numberOfParameters)
		{
			// Values are stored as given; nothing checks that logId is unique or that
			// numberOfParameters is non-negative.
			_logId				= logId;
			_logLevel			= logLevel;
			_logEntryType		= logEntryType;
			_description		= description;
			_numberOfParameters	= numberOfParameters;
		}
	}
}
