using System;

namespace VideoOS.Vms.BackupRestore
{
	/// <summary>
	/// SqlServer use local user account exception class
	/// </summary>
	[Serializable]
	public class SqlServerUseLocalUserAccountException : Exception
	{
		/// <summary>
		/// Constructor method
		/// </summary>
		public SqlServerUseLocalUserAccountException()
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		public SqlServerUseLocalUserAccountException(String message)
			: base(message)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="message">Error message</param>
		/// <param name="inner">Inner Exception</param>
		public SqlServerUseLocalUserAccountException(String message, Exception inner)
			: base(message, inner)
		{
		}

		/// <summary>
		/// Constructor method
		/// </summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Streaming Context</param>
		protected SqlServerUseLocalUserAccountException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }
	}
}
