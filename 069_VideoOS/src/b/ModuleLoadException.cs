/*
 * An exception type for a C++ module that failed to load, with the usual message, inner exception
 * and serialization constructors.
 */
using System;
using System.Runtime.Serialization;

namespace b
{
	[Serializable]
	internal class ModuleLoadException : Exception
	{
		/// <summary>
		/// Message text for a second exception that occurred after the first one that stopped the
		/// module from loading.
		/// </summary>
		public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

		protected ModuleLoadException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public ModuleLoadException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		public ModuleLoadException(string message)
			: base(message)
		{
		}
	}
}
