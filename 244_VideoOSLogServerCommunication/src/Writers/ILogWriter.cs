/*
 * Declares the asynchronous contract for writing to a log server. It covers registering source
 * types, categories and message definitions, and writing single log lines. Each operation comes as
 * a plain method and a Token variant that takes a leading token string, matching the operation
 * pairs in ILogWriterService and ILogWriterTokenService. Implementers are also disposable.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.LogServer.Communication.Writers
{
	/// <summary>
	/// Interface for classes implementing Log Writer functionality
	/// </summary>
	public interface ILogWriter : IDisposable
	{
		/// <summary>
		/// Takes a whole sequence of source types to register in one call.
		/// </summary>
		Task RegisterSourceTypesAsync(IEnumerable<LogWriterServiceReference.LogMessageSourceType> sourceTypes);
		/// <summary>
		/// Works like the plain method, with the token passed first, as the ILogWriterTokenService
		/// operations take it.
		/// </summary>
		Task RegisterSourceTypesTokenAsync(string token, IEnumerable<LogWriterServiceReference.LogMessageSourceType> sourceTypes);

		Task RegisterCategoriesAsync(IEnumerable<LogWriterServiceReference.LogMessageCategory> categories);
		Task RegisterCategoriesTokenAsync(string token, IEnumerable<LogWriterServiceReference.LogMessageCategory> categories);

		Task RegisterLogMessagesAsync(IEnumerable<LogWriterServiceReference.LogMessage> logMessages);
		Task RegisterLogMessagesTokenAsync(string token, IEnumerable<LogWriterServiceReference.LogMessage> logMessages);

		/// <summary>
		/// Legacy messages have their own element type and method, separate from
		/// RegisterLogMessagesAsync.
		/// </summary>
		Task RegisterLegacyLogMessagesAsync(IEnumerable<LogWriterServiceReference.LegacyLogMessage> logMessages);
		Task RegisterLegacyLogMessagesTokenAsync(string token, IEnumerable<LogWriterServiceReference.LegacyLogMessage> logMessages);

		/// <summary>
		/// The message id is a Guid here, whereas the legacy variants identify the message by a
		/// string.
		/// </summary>
		Task WriteLoglineAsync(
			Guid messageId,
			IDictionary<string, string> parameters,
			DateTime clientTimestamp,
			string source,
			string user,
			string userLocation,
			string serviceName,
			string ruleName,
			string eventType,
			LogWriterServiceReference.LogLevel logLevel,
			LogWriterServiceReference.PermissionType permissionType);

		Task WriteLoglineTokenAsync(
			string token,
			Guid messageId,
			IDictionary<string, string> parameters,
			DateTime clientTimestamp,
			string source,
			string user,
			string userLocation,
			string serviceName,
			string ruleName,
			string eventType,
			LogWriterServiceReference.LogLevel logLevel,
			LogWriterServiceReference.PermissionType permissionType);

		/// <summary>
		/// Takes the same fields as WriteLoglineAsync, except that messageId is a string.
		/// </summary>
		Task WriteLegacyLoglineAsync(
			string messageId,
			IDictionary<string, string> parameters,
			DateTime clientTimestamp,
			string source,
			string user,
			string userLocation,
			string serviceName,
			string ruleName,
			string eventType,
			LogWriterServiceReference.LogLevel logLevel,
			LogWriterServiceReference.PermissionType permissionType);

		Task WriteLegacyLoglineTokenAsync(
			string token,
			string messageId,
			IDictionary<string, string> parameters,
			DateTime clientTimestamp,
			string source,
			string user,
			string userLocation,
			string serviceName,
			string ruleName,
			string eventType,
			LogWriterServiceReference.LogLevel logLevel,
			LogWriterServiceReference.PermissionType permissionType);
	}
}
