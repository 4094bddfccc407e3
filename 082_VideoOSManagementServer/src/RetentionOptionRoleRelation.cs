/*
 * Reads and writes the link between a role and a retention option through an
 * IRetentionOptionRoleRelationComponent taken from the request context. Each static method opens
 * the component, performs its operation and disposes it before returning. Create and update read
 * the relation back by role id after writing it. Update also tags its write with a new session
 * Guid, which is logged afterwards together with the user's account name and remote IP. The
 * exception classes map database error codes 60461, 60464 and 60465 to resource messages.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Permissions;

using VideoOS.Utilities.Database;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
	/// <summary>
	/// Holds one role-to-retention link; its properties are internal, so only code in this assembly
	/// can read or set them.
	/// </summary>
	public class RetentionOptionRoleRelation
	{
        internal string IdRole { get; set; }
        internal string IdRetention { get; set; }
        internal string RetentionName { get; set; }

        #region Static methods
        /// <summary>
        /// Returns the relations as the component reports them, with no permission check or
        /// filtering in this method.
        /// </summary>
        internal static RetentionOptionRoleRelation[] QueryRetentionOptionRoleRelation(IGeminiRequestContext requestContext)
        {
            RetentionOptionRoleRelation[] retentionRelation;
            using (IRetentionOptionRoleRelationComponent retentionOptionComponent = requestContext.CreateRetentionOptionRoleRelationComponent())
            {
                retentionRelation = retentionOptionComponent.QueryRetentionOptionRelations();
            }

            return retentionRelation;
        }

        /// <summary>
        /// The role id is passed to the component unchanged, without being checked here.
        /// </summary>
        internal static RetentionOptionRoleRelation QueryRetentionOptionRoleRelationByRoleId(IGeminiRequestContext requestContext, string id)
        {
            RetentionOptionRoleRelation retentionRelation;
            using (IRetentionOptionRoleRelationComponent retentionOptionComponent = requestContext.CreateRetentionOptionRoleRelationComponent())
            {
                retentionRelation = retentionOptionComponent.QueryRetentionOptionByRoleId(id);
            }

            return retentionRelation;
        }

        /// <summary>
        /// After the write, the relation is read back by role id through the same component, so the
        /// caller gets what the component reports for that role rather than the arguments it passed
        /// in.
        /// </summary>
        internal static RetentionOptionRoleRelation CreateRetentionOptionRoleRelation(IGeminiRequestContext requestContext, string idRole, string idRetention)
        {
            RetentionOptionRoleRelation retentionRelation;
            using (IRetentionOptionRoleRelationComponent retentionOptionComponent = requestContext.CreateRetentionOptionRoleRelationComponent())
            {
                retentionOptionComponent.CreateRetentionRelation(idRole, idRetention);
                retentionRelation = retentionOptionComponent.QueryRetentionOptionByRoleId(idRole);
            }

            return retentionRelation;
        }

        internal static RetentionOptionRoleRelation UpdateRetentionOptionRoleRelation(IGeminiRequestContext requestContext, string idRole, string idRetention, string retentionName)
        {
            RetentionOptionRoleRelation retentionRelation;
            // A new session Guid for each update links the database change to the log session
            // recorded below.
            Guid sessionId = Guid.NewGuid();
            
            using (IRetentionOptionRoleRelationComponent retentionOptionComponent = requestContext.CreateRetentionOptionRoleRelationComponent())
            {
                retentionOptionComponent.UpdateRetentionRelation(idRole, idRetention, retentionName, sessionId);
                retentionRelation = retentionOptionComponent.QueryRetentionOptionByRoleId(idRole);
            }
            // The log session is written only after the update and re-read have returned, and the
            // component is already disposed by then; if either step throws, no session is logged.
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
            return retentionRelation;
        }

		/// <summary>
		/// Removes the relation for the role; nothing is returned and no log session is written,
		/// unlike update.
		/// </summary>
		internal static void DeleteRetentionOptionRoleRelation(IGeminiRequestContext requestContext, string idRole)
		{
			using (IRetentionOptionRoleRelationComponent retentionOptionComponent = requestContext.CreateRetentionOptionRoleRelationComponent())
			{
				retentionOptionComponent.DeleteRetentionRelation(idRole);
			}
		}
        #endregion
    }

	/// <summary>
    /// The exception that is thrown when sql operation for is used, no retention based on role is found.
	/// </summary>
    [Serializable]
	class RetentionOptionRoleRelationNotExistException : AdministrationSubsystemException
	{
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60465;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports 60465, the code the database constructor below is tagged with.
            get { return SqlErrorCode; }
        }
        /// <summary>
        /// Construct a RetentionOptionRoleRelationNotExistException.
        /// </summary>
        public RetentionOptionRoleRelationNotExistException()
            : base(VmoResources.VMO60465)
        {
        }

		/// <summary>
		/// Built from database error 60465; no details are read from the error, so the message is
		/// the default resource text.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public RetentionOptionRoleRelationNotExistException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}
        /// <summary>
        /// Construct a RetentionOptionRoleRelationNotExistException.
        /// </summary>
        protected RetentionOptionRoleRelationNotExistException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
	/// <summary>
    /// The exception that is thrown when the sql operation for creation fails,.
	/// </summary>
    [Serializable]
	class RetentionOptionRoleRelationCreationException : AdministrationSubsystemException
	{
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60461;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports 60461, shared with the database constructor.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a RetentionOptionRoleRelationCreationException.
        /// </summary>
        public RetentionOptionRoleRelationCreationException()
            : base(VmoResources.VMO60461)
        {
        }

		/// <summary>
		/// Built from database error 60461 with the default resource message; the error's details
		/// are not read.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public RetentionOptionRoleRelationCreationException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}

        /// <summary>
        /// Construct a RetentionOptionRoleRelationCreationException.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Inner exception.</param>
		public RetentionOptionRoleRelationCreationException(string message, Exception inner) : base(message, inner)
		{
		}

        /// <summary>
        /// Construct a RetentionOptionRoleRelationCreationException.
        /// </summary>
        protected RetentionOptionRoleRelationCreationException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
	/// <summary>
    /// The exception that is thrown when the sql operation for delete fails,.
	/// </summary>
    [Serializable]
    class RetentionOptionRoleRelationDeleteException : AdministrationSubsystemException
	{
        /// <summary>
        /// The SQL error code.
        /// </summary>
        public const int SqlErrorCode = 60464;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Reports 60464, shared with the database constructor.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Construct a RetentionOptionRoleRelationDeleteException.
        /// </summary>
        public RetentionOptionRoleRelationDeleteException()
            : base(VmoResources.VMO60464)
        {
        }

		/// <summary>
		/// Built from database error 60464 with the default resource message; the error's details
		/// are not read.
		/// </summary>
		[SqlError(SqlErrorCode)]
		public RetentionOptionRoleRelationDeleteException(DatabaseException ex, DatabaseError databaseError)
			: this()
		{
		}

        /// <summary>
        /// Construct a RetentionOptionRoleRelationDeleteException.
        /// </summary>
        protected RetentionOptionRoleRelationDeleteException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
