using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.BackupRestore
{
	/// <summary>
	/// Exception class for the case if SQL Server use local account on a remote
	/// computer for the SQL service.
	/// </summary>
	[Serializable]
	public class SqlServerUseLocalUserAccountException : Exception
	{
		#region Exception implementation

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.SqlServerUseLocalUserAccountException"/> class.
		/// </summary>
		public SqlServerUseLocalUserAccountException()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.SqlServerUseLocalUserAccountException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		public SqlServerUseLocalUserAccountException(string message): base(message)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.SqlServerUseLocalUserAccountException"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="inner">The inner exception.</param>
		public SqlServerUseLocalUserAccountException(string message, Exception inner): base(message, inner)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BackupRestore.SqlServerUseLocalUserAccountException"/> class.
		/// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
		protected SqlServerUseLocalUserAccountException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion
	}
}
