/*
 * Four exception types, one each for failed create, update and rename of a time profile and for
 * removal of a missing one. Each is tied to one SQL error code, used both as its default error
 * code and in the `[SqlError]` attribute on the constructor that takes a `DatabaseException` and
 * `DatabaseError`. The create and rename types pull a "name" value from the database error and use
 * it to format the message and fill message parameter 0. The update and delete types always carry
 * a fixed resource message.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
namespace VideoOS.Management.Server;

    #region Create
    [Serializable]
    internal class TimeProfileCreationException : AdministrationSubsystemException
    {
        /// <summary>
        /// The same constant feeds both `ErrorCodeDefault` and the `SqlError` attribute, so
        /// changing it moves both together.
        /// </summary>
        public const int SqlErrorCode = 60224;
        protected override int ErrorCodeDefault => SqlErrorCode;

        /// <summary>
        /// Passes no message to the base, unlike the name-taking constructor.
        /// </summary>
        public TimeProfileCreationException()
        { }

        public TimeProfileCreationException(string name)
            : base(FormatMessage(name))
        {
            // Key 0 holds a parameter named "Name" with the raw, unformatted name, alongside the
            // formatted message text.
            MessageParameters.Add(0, new MessageParameter(0, "Name", name));
        }

        /// <summary>
        /// The `ex` argument is not used; only the "name" value extracted from `databaseError`
        /// reaches the message.
        /// </summary>
        [SqlError(SqlErrorCode)]
        public TimeProfileCreationException(DatabaseException ex, DatabaseError databaseError)
            : this(databaseError.ExtractString("name"))
        { }

        public TimeProfileCreationException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Required so the `[Serializable]` exception can be rebuilt when it is deserialized.
        /// </summary>
        protected TimeProfileCreationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        private static string FormatMessage(string name)
        {
            // Formats with the invariant culture, so the inserted name is not reshaped by the
            // server's locale.
            return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60224, name);
        }
    }
    #endregion  //  Create
	
	#region Update
	[Serializable]
	internal class TimeProfileUpdateException : AdministrationSubsystemException
	{
		public const int SqlErrorCode = 60221;
		protected override int ErrorCodeDefault => SqlErrorCode;

		public TimeProfileUpdateException()
			: base(VmoResources.VMO60221) {}

		/// <summary>
		/// Both database arguments are ignored; the message is always the fixed update text.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public TimeProfileUpdateException(DatabaseException ex, DatabaseError databaseError)
			: this() {}

		protected TimeProfileUpdateException(SerializationInfo info, StreamingContext context)
			: base(info, context) {}
	}
	#endregion  //  Update

	#region Rename

	[Serializable]
	internal class TimeProfileRenameException : AdministrationSubsystemException
	{
		public const int SqlErrorCode = 60222;
		protected override int ErrorCodeDefault => SqlErrorCode;

		public TimeProfileRenameException(string name)
			: base(FormatMessage(name))
		{
			MessageParameters.Add(0, new MessageParameter(0, "Name", name));
		}

		/// <summary>
		/// Same pattern as creation: the "name" field of the database error becomes both the
		/// message argument and parameter 0.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public TimeProfileRenameException(DatabaseException ex, DatabaseError databaseError)
			: this(databaseError.ExtractString("name")) {}

		protected TimeProfileRenameException(SerializationInfo info, StreamingContext context)
			: base(info, context) {}

		private static string FormatMessage(string name)
		{
			return string.Format(CultureInfo.InvariantCulture, VmoResources.VMO60222, name);
		}
	}
	#endregion 

	#region Delete
	[Serializable]
	internal class RemoveNonExistingTimeProfileException : AdministrationSubsystemException
	{
		public const int SqlErrorCode = 60223;

		/// <summary>
		/// Same override as the other types, written as a getter block.
		/// </summary>
		protected override int ErrorCodeDefault
		{
			get { return SqlErrorCode; }
		}

		public RemoveNonExistingTimeProfileException()
			: base(VmoResources.VMO60223) {}

		[SqlError(SqlErrorCode)]
		public RemoveNonExistingTimeProfileException(DatabaseException ex, DatabaseError databaseError)
			: this() {}

		protected RemoveNonExistingTimeProfileException(SerializationInfo info, StreamingContext context)
			: base(info, context) {}
	}
	#endregion
