/*
 * Carries, beside the primary inner exception, a nested exception that came up while the load
 * failure was being handled. The nested exception survives serialization under the key
 * NestedException, and ToString prints both exceptions in marked blocks.
 */
using System;
using System.Runtime.Serialization;
using System.Security;

namespace b
{
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

		private Exception _NestedException;

		public Exception NestedException
		{
			get
			{
				return _NestedException;
			}
			set
			{
				_NestedException = value;
			}
		}

		protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// The key must match the one written in GetObjectData, or deserialization fails to
			// find the value.
			NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
			GC.KeepAlive(this);
		}

		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
			: base(message, innerException)
		{
			NestedException = nestedException;
		}

		public override string ToString()
		{
			string arg = ((InnerException == null) ? string.Empty : InnerException.ToString());
			string arg2 = ((NestedException == null) ? string.Empty : NestedException.ToString());
			// A null message, inner or nested exception prints as an empty string, so a missing
			// nested exception leaves its block empty rather than failing.
			string result = string.Format(formatString, GetType(), (Message == null) ? string.Empty : Message, (arg == null) ? string.Empty : arg, (arg2 == null) ? string.Empty : arg2);
			GC.KeepAlive(this);
			return result;
		}

		[SecurityCritical]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The type is given explicitly, so a null NestedException is still written and read
			// back as null.
			info.AddValue("NestedException", NestedException, typeof(Exception));
			GC.KeepAlive(this);
		}
	}
}
