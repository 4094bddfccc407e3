/*
 * Exception for map plug-in failures, carrying a message and optionally the exception that caused
 * it.
 */
using System;

namespace VideoOS.Central.PlugIn
{
	public class MapPlugInException : Exception
	{
		public MapPlugInException(string message) : base(message)
		{
		}

		/// <summary>
		/// Keeps the causing exception as InnerException so its details and stack trace are
		/// preserved.
		/// </summary>
		public MapPlugInException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
