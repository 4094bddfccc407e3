using System;
using System.Data.SqlClient;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Query Execption for RecordingServerQuery.GetAllRecorders
    /// </summary>
    [Serializable()]
    public class RecordingServerQueryExecption : AdministrationSubsystemException
    {
        /// <summary>
        /// Constant of SqlErrorCode
        /// </summary>
        public const int SqlErrorCode = 60089;

        /// <summary>
        /// The default error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Every instance reports 60089, whichever constructor created it.
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerQueryExecption"/> instance.
        /// </summary>
        public RecordingServerQueryExecption():base(Server.Properties.VmoResources.VMO60089)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServerQueryExecption"/> class.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <param name="sqlError">The SQL error.</param>
        [SqlError(RecordingServerQueryExecption.SqlErrorCode)]
        public RecordingServerQueryExecption(SqlException ex, SqlError sqlError)
            : this()
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerQueryExecption"/> instance.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public RecordingServerQueryExecption(string message) : base(message)
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerQueryExecption"/> instance.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="inner">A reference to an inner exception to be included.</param>
        public RecordingServerQueryExecption(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Creates a new <see cref="RecordingServerQueryExecption"/> instance based on serialized data
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo that holds the serialized
        /// object data about the exception being thrown.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext that contains contextual
        /// information about the source or destination.</param>
        protected RecordingServerQueryExecption(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
